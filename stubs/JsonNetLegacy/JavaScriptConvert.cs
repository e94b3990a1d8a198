// Stand-in for the Json.NET 1.x API (JavaScriptArray, JavaScriptObject, JavaScriptConvert), which
// no served Json.NET version holds: the macro JSON code calls it. It hands on to the served
// Newtonsoft.Json: arrays become JavaScriptArray lists, objects JavaScriptObject dictionaries, and
// other values the plain .NET values Json.NET reads (strings, longs, doubles, booleans, null).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Newtonsoft.Json
{
    public class JavaScriptArray : List<object>
    {
        public JavaScriptArray()
        {
        }

        public JavaScriptArray(IEnumerable<object> items)
            : base(items)
        {
        }
    }

    public class JavaScriptObject : Dictionary<string, object>
    {
    }

    public static class JavaScriptConvert
    {
        public static string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static object DeserializeObject(string value)
        {
            return FromToken(JToken.Parse(value));
        }

        private static object FromToken(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Array:
                    return new JavaScriptArray(token.Select(FromToken));
                case JTokenType.Object:
                    var result = new JavaScriptObject();
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        result[property.Name] = FromToken(property.Value);
                    }
                    return result;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
