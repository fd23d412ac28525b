/*
 * Reads the items reference file through Resources and checks that each item type's GetModel maps
 * its JSON fields. It also checks that recipes name only known items and that absent or unreadable
 * fields give defaults. The file is parsed into a fresh JSONObject in each test.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ItemsReferenceTests
    {
        private static JSONObject Items()
        {
            // If the file is absent, Load returns null and reading text throws, failing the test.
            return new JSONObject(Resources.Load<TextAsset>("References/Items").text);
        }

        [Fact]
        public void ItemModelsAreReadFromTheItemsReference()
        {
            var items = Items();

            var knife = ItemTool.GetModel(items["tools"]["knife"]);
            Assert.Equal("knife", knife.Names[0]);
            Assert.Equal(CraftCategory.Tools, knife.CraftCategory);
            Assert.Equal(50, knife.ShopPrice.Value);
            Assert.Equal(2, knife.Recipe["stone"]);
            Assert.Equal("knife_in_hand", knife.InHandPrefab);
            Assert.Equal("item_type-mining_instrument_descr", knife.Description);
            // Tools and firearms read the description from the same minimal record.
            Assert.Equal("d", ItemTool.GetModel(new JSONObject("{\"names\":[\"x\"],\"description\":\"d\"}")).Description);
            Assert.Equal("d", ItemFirearm.GetModel(new JSONObject("{\"names\":[\"x\"],\"description\":\"d\"}")).Description);

            var fish = ItemFood.GetModel(items["food"]["canned_food_fish"]);
            Assert.Equal(35, fish.HungerEffect);
            Assert.Equal(-5, fish.ThirstEffect);
            Assert.True(fish.IsStackable);

            var pack = ItemShopPackageOfItems.GetModel(items["shop_items"]["starter_pack"]);
            Assert.True(pack.IsPackage);
            Assert.Equal(5, pack.ItemsInPackage["water_bottle"]);
        }

        [Fact]
        public void EveryRecipeIngredientIsAnItem()
        {
            var items = Items();
            var names = new System.Collections.Generic.HashSet<string>();
            // The first pass collects every name of every item, so an ingredient can match any of
            // an item's names.
            foreach (var category in items.keys)
            {
                foreach (var item in items[category].list)
                {
                    names.UnionWith(item.GetListStringField("names"));
                }
            }

            foreach (var category in items.keys)
            {
                foreach (var item in items[category].list)
                {
                    foreach (var ingredient in item.GetDictStringInt("recipe").Keys)
                    {
                        Assert.Contains(ingredient, names);
                    }
                }
            }
        }

        [Fact]
        public void MissingFieldsReadAsDefaults()
        {
            // "free" is not a number, so the price reads as 0.
            var food = ItemFood.GetModel(new JSONObject("{\"names\":[\"x\"],\"shop_price\":\"free\"}"));

            Assert.Equal(0, food.ShopPrice.Value);
            Assert.Empty(food.Effects);
            Assert.Empty(food.Recipe);
            Assert.Null(food.Conversion);
        }
    }
}
