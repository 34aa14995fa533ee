// Stand-in for SimpleJSON's JSONNode (src/SimpleJSON/JSON.cs, the game's copy, forwards JSON.Parse here): a node of
// parsed JSON, backed by Newtonsoft.Json. A key or index that is absent gives an empty node (Value "", string null).
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        private readonly JToken token; // null: the node of an absent key or index

        private JSONNode(JToken token)
        {
            this.token = token;
        }

        public static JSONNode Parse(string aJSON)
        {
            using (var reader = new JsonTextReader(new System.IO.StringReader(aJSON ?? "")))
            {
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                return new JSONNode(JToken.ReadFrom(reader));
            }
        }

        public virtual JSONNode this[string aKey]
        {
            get
            {
                var obj = token as JObject;
                JToken child;
                if (obj != null && aKey != null && obj.TryGetValue(aKey, out child))
                {
                    return new JSONNode(child);
                }
                return new JSONNode(null);
            }
            set
            {
                var obj = token as JObject;
                if (obj != null && aKey != null)
                {
                    obj[aKey] = value == null || value.token == null ? JValue.CreateNull() : value.token;
                }
            }
        }

        public virtual JSONNode this[int aIndex]
        {
            get
            {
                var arr = token as JArray;
                if (arr != null && aIndex >= 0 && aIndex < arr.Count)
                {
                    return new JSONNode(arr[aIndex]);
                }
                var obj = token as JObject;
                if (obj != null && aIndex >= 0 && aIndex < obj.Count)
                {
                    int i = 0;
                    foreach (var prop in obj.Properties())
                    {
                        if (i++ == aIndex) return new JSONNode(prop.Value);
                    }
                }
                return new JSONNode(null);
            }
        }

        public virtual int Count
        {
            get
            {
                var container = token as JContainer;
                return container == null ? 0 : container.Count;
            }
        }

        // The text of a string, number or boolean; "" for objects, arrays, null and absent nodes.
        public virtual string Value
        {
            get
            {
                var v = token as JValue;
                if (v == null || v.Type == JTokenType.Null) return "";
                if (v.Type == JTokenType.Boolean) return (bool)v.Value ? "true" : "false";
                if (v.Value is double d) return d.ToString("R", CultureInfo.InvariantCulture);
                return System.Convert.ToString(v.Value, CultureInfo.InvariantCulture);
            }
        }

        // Compact JSON text of the node (strings quoted); "" for an absent node.
        public override string ToString()
        {
            return token == null ? "" : token.ToString(Formatting.None);
        }

        public static implicit operator string(JSONNode d)
        {
            if (d == null || d.token == null || d.token.Type == JTokenType.Null) return null;
            return d.Value;
        }
    }
}
