/*
 * Declares one untyped field for each top-level player save entry and has no behaviour of its own;
 * many of the names match keys that PlayerSaveModel writes, such as LogoutTs, SavedCraft and
 * PlayerInventory.
 */
namespace Assets.Scripts.Models.SaveModels
{
    public class PlayerSaveItemModelDummy
    {
        public object LogoutTs;

        public object CurrentCycleTime;

        public object TotalSecondsPlayed;

        public object LastAirDropDay;

        public object SaveVersion;

        public object OnBed;

        public object CurrentScene;

        public object Position;

        public object Rotation;

        public object Stats;

        public object UpgradableStats;

        public object RatingsValues;

        public object SavedCraft;

        public object PlayerInventory;

        public object LearnedRecipes;

        public object Conditions;

        public object ScenesData;

        public PlayerSaveItemModelDummy()
        {
        }
    }
}
