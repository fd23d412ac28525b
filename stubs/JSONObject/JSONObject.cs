// Stand-in for the "JSONObject" Unity asset (a JSON tree), written on .NET's System.Text.Json; not the asset's code.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
    public enum Type
    {
        NULL,
        STRING,
        NUMBER,
        OBJECT,
        ARRAY,
        BOOL
    }

    private static readonly JsonDocumentOptions ParseOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

    // Only '"', '\' and control characters are escaped, so JSON text kept inside a string stays readable as is.
    private static readonly JsonWriterOptions WriteOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public Type type;
    public List<JSONObject> list;
    public List<string> keys;
    public string str;
    public bool b;
    private double _number;

    // An empty JSON object, ready for AddField.
    public JSONObject() : this(Type.OBJECT)
    {
    }

    public JSONObject(Type t)
    {
        type = t;
        if (t == Type.OBJECT || t == Type.ARRAY)
        {
            list = new List<JSONObject>();
            keys = new List<string>();
        }
    }

    // Parses JSON text; null or blank text gives a NULL object.
    public JSONObject(string json) : this(Type.NULL)
    {
        if (string.IsNullOrWhiteSpace(json))
        {
            return;
        }

        using (JsonDocument doc = JsonDocument.Parse(json, ParseOptions))
        {
            Read(doc.RootElement);
        }
    }

    public JSONObject(bool value) : this(Type.BOOL)
    {
        b = value;
    }

    public JSONObject(Dictionary<string, JSONObject> dict) : this(Type.OBJECT)
    {
        foreach (KeyValuePair<string, JSONObject> pair in dict)
        {
            AddField(pair.Key, pair.Value);
        }
    }

    public float n
    {
        get { return (float)_number; }
    }

    public long i
    {
        get { return (long)_number; }
    }

    public bool IsNull
    {
        get { return type == Type.NULL; }
    }

    public JSONObject this[string key]
    {
        get { return GetField(key); }
    }

    public static JSONObject StringObject(string value)
    {
        return value == null ? new JSONObject(Type.NULL) : new JSONObject(Type.STRING) { str = value };
    }

    public JSONObject GetField(string key)
    {
        int index = keys != null ? keys.IndexOf(key) : -1;
        return index < 0 ? null : list[index];
    }

    public bool HasField(string key)
    {
        return type == Type.OBJECT && keys.Contains(key);
    }

    /// <summary>
    /// Here a null value is stored as a NULL object, while the asset's Add skips it. On an object
    /// that is neither OBJECT nor ARRAY, list is null and this throws, where the asset first turns
    /// the object into an array.
    /// </summary>
    public void Add(JSONObject value)
    {
        list.Add(value ?? new JSONObject(Type.NULL));
    }

    /// <summary>
    /// A null value is likewise stored as a NULL object, which the asset skips. A NULL object is
    /// not turned into an OBJECT as it is in the asset; its keys are null, so this throws.
    /// </summary>
    public void AddField(string key, JSONObject value)
    {
        keys.Add(key);
        list.Add(value ?? new JSONObject(Type.NULL));
    }

    public void AddField(string key, string value)
    {
        AddField(key, StringObject(value));
    }

    public void AddField(string key, bool value)
    {
        AddField(key, new JSONObject(value));
    }

    public void AddField(string key, int value)
    {
        AddField(key, new JSONObject(Type.NUMBER) { _number = value });
    }

    public void AddField(string key, float value)
    {
        // Through the float's shortest text, so 0.1f is kept (and printed) as 0.1.
        AddField(key, new JSONObject(Type.NUMBER) { _number = double.Parse(value.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) });
    }

    public override string ToString()
    {
        using (var stream = new MemoryStream())
        {
            using (var writer = new Utf8JsonWriter(stream, WriteOptions))
            {
                Write(writer);
            }

            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    private void Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                list = new List<JSONObject>();
                keys = new List<string>();
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    var child = new JSONObject(Type.NULL);
                    child.Read(p.Value);
                    AddField(p.Name, child);
                }

                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                list = new List<JSONObject>();
                keys = new List<string>();
                foreach (JsonElement item in e.EnumerateArray())
                {
                    var child = new JSONObject(Type.NULL);
                    child.Read(item);
                    list.Add(child);
                }

                break;
            case JsonValueKind.String:
                type = Type.STRING;
                str = e.GetString();
                break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                _number = e.GetDouble();
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                type = Type.BOOL;
                b = e.GetBoolean();
                break;
            default:
                type = Type.NULL;
                break;
        }
    }

    private void Write(Utf8JsonWriter w)
    {
        switch (type)
        {
            case Type.OBJECT:
                w.WriteStartObject();
                for (int k = 0; k < list.Count; k++)
                {
                    w.WritePropertyName(keys[k]);
                    list[k].Write(w);
                }

                w.WriteEndObject();
                break;
            case Type.ARRAY:
                w.WriteStartArray();
                foreach (JSONObject item in list)
                {
                    item.Write(w);
                }

                w.WriteEndArray();
                break;
            case Type.STRING:
                w.WriteStringValue(str);
                break;
            case Type.NUMBER:
                w.WriteNumberValue(_number);
                break;
            case Type.BOOL:
                w.WriteBooleanValue(b);
                break;
            default:
                w.WriteNullValue();
                break;
        }
    }
}
