// Small replacement for the SimpleJSON plug-in: parsing is handed to System.Text.Json. A node's
// ToString() is its JSON text, so a string value keeps its quotes; the string conversion drops them.
using System.Collections;
using System.Linq;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text) => new JSONNode(JsonNode.Parse(text));
    }

    public class JSONNode
    {
        internal readonly JsonNode node;

        internal JSONNode(JsonNode node)
        {
            this.node = node;
        }

        public JSONNode this[string key] => new JSONNode(node?[key]);

        public JSONArray AsArray => new JSONArray(node as JsonArray);

        public override string ToString() => node?.ToJsonString() ?? "null";

        public static implicit operator string(JSONNode d) =>
            d.node is JsonValue value && value.TryGetValue(out string text) ? text : d.node?.ToJsonString();
    }

    public class JSONArray : JSONNode, IEnumerable
    {
        public JSONArray() : this(new JsonArray())
        {
        }

        internal JSONArray(JsonArray array) : base(array)
        {
        }

        public void Add(JSONNode item) => ((JsonArray)node).Add(item.node?.DeepClone());

        public IEnumerator GetEnumerator() =>
            (((JsonArray)node)?.Select(item => new JSONNode(item)) ?? Enumerable.Empty<JSONNode>()).GetEnumerator();
    }
}
