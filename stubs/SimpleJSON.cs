// Stand-in for the SimpleJSON reader: a never-throwing node view that hands parsing on to System.Text.Json.
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        // Malformed or null text gives an empty node.
        public static JSONNode Parse(string aJSON)
        {
            try
            {
                return new JSONNode(JsonSerializer.Deserialize<JsonElement>(aJSON));
            }
            catch (Exception)
            {
                return new JSONNode(default);
            }
        }
    }

    public class JSONNode
    {
        private readonly JsonElement element; // default (Undefined) is the empty node

        internal JSONNode(JsonElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// A missing key or index gives an empty node never equal to null; SimpleJSON's equals
        /// null.
        /// </summary>
        public JSONNode this[string aKey] => new JSONNode(element.ValueKind == JsonValueKind.Object && aKey != null && element.TryGetProperty(aKey, out JsonElement v) ? v : default);
        public JSONNode this[int aIndex] => new JSONNode(element.ValueKind == JsonValueKind.Array && aIndex >= 0 && aIndex < element.GetArrayLength() ? element[aIndex] : default);

        public string Value => element.ValueKind switch
        {
            JsonValueKind.String => element.GetString(),
            JsonValueKind.Number or JsonValueKind.True or JsonValueKind.False => element.GetRawText(),
            _ => "",
        };

        public int AsInt => int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;

        public int Count => element.ValueKind switch
        {
            JsonValueKind.Array => element.GetArrayLength(),
            JsonValueKind.Object => element.EnumerateObject().Count(),
            _ => 0,
        };

        public override string ToString() => Value;
        public static implicit operator string(JSONNode node) => node?.Value;
    }
}
