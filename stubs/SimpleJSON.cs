// Stands in for the SimpleJSON library (JSON.Parse and JSONNode), over System.Text.Json.
using System;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>Returns the root node, or null when the text is empty or not valid JSON.</summary>
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON)) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(aJSON))
                    return new JSONNode(doc.RootElement.Clone());
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }

    public class JSONNode
    {
        readonly JsonElement element;

        internal JSONNode(JsonElement element) { this.element = element; }

        /// <summary>Object member, or null when missing or this is not an object.</summary>
        public JSONNode this[string key]
        {
            get
            {
                if (element.ValueKind == JsonValueKind.Object && key != null && element.TryGetProperty(key, out JsonElement e))
                    return new JSONNode(e);
                return null;
            }
        }

        /// <summary>Array element, or null when out of range or this is not an array.</summary>
        public JSONNode this[int index]
        {
            get
            {
                if (element.ValueKind == JsonValueKind.Array && index >= 0 && index < element.GetArrayLength())
                    return new JSONNode(element[index]);
                return null;
            }
        }

        /// <summary>Array length; 0 for other kinds.</summary>
        public int Count
        {
            get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0; }
        }

        /// <summary>The node's JSON text, so a string node keeps its quotes.</summary>
        public override string ToString() { return element.GetRawText(); }

        /// <summary>A string node's value without quotes; other kinds their JSON text; null for null.</summary>
        public static implicit operator string(JSONNode n)
        {
            if (n == null) return null;
            return n.element.ValueKind == JsonValueKind.String ? n.element.GetString() : n.element.GetRawText();
        }
    }
}
