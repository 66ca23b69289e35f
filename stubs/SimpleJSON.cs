// Stand-in for SimpleJSON (JSON parser), handing on to System.Text.Json; a missing key or invalid text reads as an empty node.
using System;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement? element;

        internal JSONNode(JsonElement? element) { this.element = element; }

        public virtual JSONNode this[string aKey] =>
            element is JsonElement e && e.ValueKind == JsonValueKind.Object && e.TryGetProperty(aKey, out var child) ? new JSONNode(child) : new JSONNode(null);

        /// <summary>
        /// Here only JSON true, or a string that parses as true, gives true. SimpleJSON also treats
        /// other non-empty values, such as 1, as true.
        /// </summary>
        public virtual bool AsBool =>
            element is JsonElement e && (e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.String && bool.TryParse(e.GetString(), out var b) && b));
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            try
            {
                using (var document = JsonDocument.Parse(aJSON ?? ""))
                    return new JSONNode(document.RootElement.Clone());
            }
            catch (JsonException)
            {
                return new JSONNode(null);
            }
        }
    }
}
