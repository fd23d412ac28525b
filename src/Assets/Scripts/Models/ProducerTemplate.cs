/*
 * Holds a producer's settings read from JSON: named resource ranges, a product size range and
 * whether the producer removes itself once empty.
 */
namespace Assets.Scripts.Models
{
    using System.Collections.Generic;
    using Assets.Scripts.Models.Base;
    using Assets.Scripts.Tools.WorkWithFiles;

    public class ProducerTemplate
    {
        public ProducerTemplate(JSONObject json)
        {
            this.Resources = MyJsonHelper.GetDictStringRange(json["resources"]);
            // The 0 and 1 passed here go to GetRange alongside the product size entry.
            this.ProductSize = MyJsonHelper.GetRange(json["product_size"], 0, 1);
            this.SelfDestroyWhenEmpty = MyJsonHelper.GetBoolField(json, "destroy_when_empty", false);
        }

        public Dictionary<string, Range> Resources {get; private set;}
        public Range ProductSize {get; private set;}
        public bool SelfDestroyWhenEmpty {get; set;}
        /// <summary>
        /// DefaultPrefab is not read from the JSON and must be set from outside.
        /// </summary>
        public string DefaultPrefab {get; set;}
    }
}
