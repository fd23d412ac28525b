/*
 * Fills a fixed set of row views with a recipe's ingredients, one row for each dictionary entry in
 * enumeration order. Each row is given the per-item amount scaled by the craft count and the
 * amount found in the player's inventory.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.GameUi.HUD;

namespace Assets.Scripts.UI.GameUi.Craft
{
    public class CraftRecipeView : UiBaseWidget
    {
        public List<CraftRecipeItemView> RecipeItemViewList;

        protected override void OnInitialize()
        {
            foreach (var item in RecipeItemViewList)
            {
                item.gameObject.SetActive(false);
            }
        }

        public void SetItemRecipe(Dictionary<string, int> recipeDictionary, int itemCraftAmount)
        {
            var elementIndex = 0;

            // All rows are hidden first, so rows left over from a longer recipe disappear.
            foreach (var element in RecipeItemViewList)
            {
                element.gameObject.SetActive(false);
            }

            foreach (var element in recipeDictionary)
            {
                var amountInInventory = GameManager.LevelManager.Player.InventoryController.PlayerInventory.GetAmountResourceByName(element.Key);
                var item = FactoryManager.ItemBasePool.GetItem(element.Key);
                // Ingredients beyond the number of rows are not shown, though the inventory and
                // pool lookups still run for them.
                if (RecipeItemViewList.Count > elementIndex)
                {
                    // Example: an ingredient needing 3 per item, with an amount of 4, shows x12.
                    RecipeItemViewList[elementIndex].SetItem(item, element.Value * itemCraftAmount, amountInInventory);
                    RecipeItemViewList[elementIndex].gameObject.SetActive(true);
                    
                }
                elementIndex++;
            }
        }
    }

}
