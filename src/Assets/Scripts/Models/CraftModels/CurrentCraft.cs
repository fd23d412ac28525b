using System;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.CraftModels
{
    // The craft in progress: ItemAmount copies of Item, Item.CraftTime seconds each, SpeedCoeff times faster at a workbench.
    public class CurrentCraft
    {
        // As the campfire's: the skip of the whole craft costs this much, the rest of it its share.
        private const float FULL_SKIP_PRICE = 10f;

        public string ItemName;
        public ItemBase Item;
        public int ItemAmount;
        public float SpeedCoeff = 1f;

        private float _passedTime;

        // The moment the craft would have started at normal speed to stand where it stands now.
        public DateTime StartTime
        {
            get { return DateTime.Now.AddSeconds(-_passedTime); }
        }

        public void SetData(string itemName, int itemAmount)
        {
            ItemName = itemName;
            Item = FactoryManager.ItemBasePool.GetItem(itemName);
            ItemAmount = itemAmount;
            _passedTime = 0f;
        }

        // A resumed craft: the time since startTime, gone at speedCoeff, counts as done.
        public void SetStartTime(DateTime startTime, float speedCoeff)
        {
            _passedTime = (float)DateTime.Now.Subtract(startTime).TotalSeconds * speedCoeff;
        }

        public void Update(float deltaTime)
        {
            _passedTime += deltaTime * SpeedCoeff;
        }

        public float GetTotalProgress()
        {
            var fullTime = GetFullTime();
            return fullTime > 0f ? Math.Min(1f, _passedTime / fullTime) : 1f;
        }

        public TimeSpan GetRemainingTime()
        {
            return TimeSpan.FromSeconds(Math.Max(0f, GetFullTime() - _passedTime) / SpeedCoeff);
        }

        public int GetSkipPrice()
        {
            return Mathf.CeilToInt(FULL_SKIP_PRICE * (1f - GetTotalProgress()));
        }

        public void SkipTimeFull()
        {
            _passedTime = GetFullTime();
        }

        private float GetFullTime()
        {
            return Item.CraftTime * ItemAmount;
        }
    }
}
