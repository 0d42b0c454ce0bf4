// Stand-in for the SimpleJSON library, over System.Text.Json: node[i] is the i-th element of an array
// or the i-th value of an object; AsBool, AsInt, Count and the conversion to string.
using System.Linq;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonNode node;

        internal JSONNode(JsonNode node)
        {
            this.node = node;
        }

        public JSONNode this[int index]
        {
            get
            {
                JsonNode child = null;
                if (node is JsonArray array && index < array.Count) child = array[index];
                else if (node is JsonObject obj && index < obj.Count) child = obj.ElementAt(index).Value;
                return new JSONNode(child);
            }
        }

        public int Count
        {
            get { return node is JsonArray a ? a.Count : node is JsonObject o ? o.Count : 0; }
        }

        string Value
        {
            get
            {
                if (node == null) return null;
                if (node is JsonValue v && v.TryGetValue(out string s)) return s;
                return node.ToJsonString();
            }
        }

        public bool AsBool
        {
            get
            {
                bool b;
                return bool.TryParse(Value, out b) ? b : !string.IsNullOrEmpty(Value) && Value != "0" && Value != "null";
            }
        }

        public int AsInt
        {
            get
            {
                double d;
                return double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? (int)d : 0;
            }
        }

        public static implicit operator string(JSONNode n)
        {
            return n == null ? null : n.Value;
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            return new JSONNode(JsonNode.Parse(json));
        }
    }
}
