// Stand-in for MiniJSON (JSON decoder), handing on to System.Text.Json: Hashtable, ArrayList, string, double, bool or null; invalid JSON gives null.
using System.Collections;
using System.Text.Json;

public class MiniJSON
{
    public static object jsonDecode(string json)
    {
        try
        {
            using (var document = JsonDocument.Parse(json ?? ""))
                return Decode(document.RootElement);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object Decode(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var table = new Hashtable();
                foreach (var p in e.EnumerateObject())
                    table[p.Name] = Decode(p.Value);
                return table;
            case JsonValueKind.Array:
                var list = new ArrayList();
                foreach (var item in e.EnumerateArray())
                    list.Add(Decode(item));
                return list;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }
}
