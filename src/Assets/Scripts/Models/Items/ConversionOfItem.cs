/*
 * Pairs a ConverterType string with a ConvertResult map from strings to integer counts.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items
{
    public class ConversionOfItem
    {
        public string ConverterType;
        public Dictionary<string, int> ConvertResult;
    }
}
