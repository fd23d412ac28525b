/*
 * Holds shop items as a map from a string key to a list of strings and has no logic of its own.
 */
namespace Assets.Scripts.Models.ShopModels
{
    using System.Collections.Generic;
    using Assets.Scripts.Controllers;

    public class ShopDataModel
    {
        public Dictionary<string, List<string>> Items;

        public ShopDataModel()
        {
        }
    }
}
