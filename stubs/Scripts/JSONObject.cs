// Stand-in for the JSONObject parser: a parsed JSON value whose array items, or object values in order with
// their keys, are in `list`; ToDictionary gives an object's plain values as text. Parsing is done by
// System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
    enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    Type type;
    public List<JSONObject> list = new List<JSONObject>();
    List<string> keys = new List<string>();
    string str;

    public JSONObject(string json)
    {
        using (JsonDocument doc = JsonDocument.Parse(json))
            Read(doc.RootElement);
    }

    JSONObject(JsonElement element)
    {
        Read(element);
    }

    void Read(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                foreach (JsonProperty p in element.EnumerateObject())
                {
                    keys.Add(p.Name);
                    list.Add(new JSONObject(p.Value));
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                foreach (JsonElement e in element.EnumerateArray())
                    list.Add(new JSONObject(e));
                break;
            case JsonValueKind.String:
                type = Type.STRING;
                str = element.GetString();
                break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                str = element.GetRawText();
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                type = Type.BOOL;
                str = element.GetRawText();
                break;
            default:
                type = Type.NULL;
                break;
        }
    }

    // An object's string, number and true/false values by key, in the order they stand; nested objects,
    // arrays and nulls are left out.
    public Dictionary<string, string> ToDictionary()
    {
        Dictionary<string, string> result = new Dictionary<string, string>();
        for (int i = 0; i < keys.Count; i++)
        {
            JSONObject value = list[i];
            if (value.type == Type.STRING || value.type == Type.NUMBER || value.type == Type.BOOL)
                result[keys[i]] = value.str;
        }
        return result;
    }
}
