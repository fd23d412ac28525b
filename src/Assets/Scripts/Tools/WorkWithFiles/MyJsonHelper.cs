/*
 * Reads typed values out of parsed JSONObject trees and writes a few shapes back, turning absent
 * or mistyped data into defaults instead of errors. Every typed getter goes through the private
 * Field lookup, which gives null for a null object, a missing key or a field of another type, and
 * each getter turns that null into its default or an empty collection. The dictionary, range and
 * vector readers build on the same getters, so a missing nested object also falls back to
 * defaults. The Add methods write vectors, string lists and string-to-float dictionaries in the
 * shapes the readers expect.
 */
namespace Assets.Scripts.Tools.WorkWithFiles
{
    using System.Collections.Generic;
    using Assets.Scripts.Models.Base;
    using UnityEngine;

    // Reads fields of a JSONObject with defaults: a missing field (or one of another kind) gives the default,
    // a missing list or dictionary gives an empty one.
    public static class MyJsonHelper
    {
        public static string GetStringField(this JSONObject json, string key, string defaultValue = "")
        {
            JSONObject field = Field(json, key, JSONObject.Type.STRING);
            return field != null ? field.str : defaultValue;
        }

        public static int GetIntField(this JSONObject json, string key, int defaultValue = 0)
        {
            JSONObject field = Field(json, key, JSONObject.Type.NUMBER);
            // The number is read through the field's i member and cast to int. The field must be
            // of type NUMBER, so a numeric string such as "5" gives the default.
            return field != null ? (int)field.i : defaultValue;
        }

        public static float GetFloatField(this JSONObject json, string key, float defaultValue = 0f)
        {
            JSONObject field = Field(json, key, JSONObject.Type.NUMBER);
            return field != null ? field.n : defaultValue;
        }

        public static bool GetBoolField(this JSONObject json, string key, bool defaultValue = false)
        {
            JSONObject field = Field(json, key, JSONObject.Type.BOOL);
            return field != null ? field.b : defaultValue;
        }

        public static List<string> GetListStringField(this JSONObject json, string key)
        {
            var result = new List<string>();
            JSONObject field = Field(json, key, JSONObject.Type.ARRAY);
            if (field != null)
            {
                // List elements are not checked for type: each element adds its str, whatever its
                // kind.
                foreach (JSONObject item in field.list)
                {
                    result.Add(item.str);
                }
            }

            return result;
        }

        public static List<float> GetListFloatField(this JSONObject json, string key)
        {
            var result = new List<float>();
            JSONObject field = Field(json, key, JSONObject.Type.ARRAY);
            if (field != null)
            {
                foreach (JSONObject item in field.list)
                {
                    result.Add(item.n);
                }
            }

            return result;
        }

        public static Dictionary<string, JSONObject> GetDictStringObject(this JSONObject json, string key)
        {
            return ConvertToDictStringObject(Field(json, key, JSONObject.Type.OBJECT));
        }

        public static Dictionary<string, int> GetDictStringInt(this JSONObject json, string key)
        {
            return ConvertToDictStringInt(Field(json, key, JSONObject.Type.OBJECT));
        }

        public static Dictionary<string, float> GetDictStringFloat(this JSONObject json, string key)
        {
            var result = new Dictionary<string, float>();
            foreach (KeyValuePair<string, JSONObject> pair in GetDictStringObject(json, key))
            {
                // Values are read from n without a type check, so there is one entry for each key
                // of the nested object.
                result[pair.Key] = pair.Value.n;
            }

            return result;
        }

        public static Dictionary<string, JSONObject> ConvertToDictStringObject(this JSONObject json)
        {
            var result = new Dictionary<string, JSONObject>();
            // A null or non-object argument gives an empty dictionary, which is what the
            // dictionary readers return for a missing field.
            if (json != null && json.type == JSONObject.Type.OBJECT)
            {
                // Keys and values are paired by index in keys and list. A repeated key keeps its
                // last value, because the indexer overwrites the earlier one.
                for (int i = 0; i < json.keys.Count; i++)
                {
                    result[json.keys[i]] = json.list[i];
                }
            }

            return result;
        }

        public static Dictionary<string, int> ConvertToDictStringInt(this JSONObject json)
        {
            var result = new Dictionary<string, int>();
            foreach (KeyValuePair<string, JSONObject> pair in ConvertToDictStringObject(json))
            {
                result[pair.Key] = (int)pair.Value.i;
            }

            return result;
        }

        // A range is written as {"min": a, "max": b}; a missing bound (or range) takes the given default.
        public static Range GetRange(this JSONObject json, int defaultMin, int defaultMax)
        {
            // Each bound falls back on its own: for {"min": 2} with defaults 0 and 5 the range is
            // Min 2, Max 5. A null json gives both defaults.
            return new Range { Min = GetIntField(json, "min", defaultMin), Max = GetIntField(json, "max", defaultMax) };
        }

        public static Dictionary<string, Range> GetDictStringRange(this JSONObject json)
        {
            var result = new Dictionary<string, Range>();
            foreach (KeyValuePair<string, JSONObject> pair in ConvertToDictStringObject(json))
            {
                // An entry that lacks a bound gets 0 for it.
                result[pair.Key] = GetRange(pair.Value, 0, 0);
            }

            return result;
        }

        // A vector is written as {"x": .., "y": .., "z": ..}; a missing one reads as zero.
        public static Vector3 GetVector3Field(this JSONObject json, string key)
        {
            JSONObject field = Field(json, key, JSONObject.Type.OBJECT);
            // When the vector field is missing, field is null and each GetFloatField call returns
            // 0, which gives (0, 0, 0). A missing single axis is also 0.
            return new Vector3(GetFloatField(field, "x"), GetFloatField(field, "y"), GetFloatField(field, "z"));
        }

        public static void AddVector3(this JSONObject json, Vector3 value, string key)
        {
            var field = new JSONObject();
            field.AddField("x", value.x);
            field.AddField("y", value.y);
            field.AddField("z", value.z);
            // Writes the same x/y/z object shape that GetVector3Field reads.
            json.AddField(key, field);
        }

        public static void AddListString(this JSONObject json, List<string> values, string key)
        {
            var field = new JSONObject(JSONObject.Type.ARRAY);
            foreach (string value in values)
            {
                field.Add(JSONObject.StringObject(value));
            }

            json.AddField(key, field);
        }

        public static void AddDictionaryStringFloat(this JSONObject json, Dictionary<string, float> values, string key)
        {
            var field = new JSONObject();
            foreach (KeyValuePair<string, float> pair in values)
            {
                // GetDictStringFloat reads this shape back.
                field.AddField(pair.Key, pair.Value);
            }

            json.AddField(key, field);
        }

        private static JSONObject Field(JSONObject json, string key, JSONObject.Type type)
        {
            JSONObject field = json != null ? json[key] : null;
            // Returning null on a type mismatch lets callers treat a wrongly typed field the same
            // way as a missing one.
            return field != null && field.type == type ? field : null;
        }
    }
}
