// Stand-in for MiniJSON: Json.Deserialize to plain types, with the parsing handed to Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        // Returns Dictionary<string, object>, List<object>, string, long, double, bool or null;
        // null also when the text is empty or not valid JSON.
        public static object Deserialize(string json)
        {
            // An empty or null text gives null here, as it does in MiniJSON.
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }

            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    JToken token = JToken.Load(reader);
                    // If anything other than comments follows the first value, the result is null
                    // here, while MiniJSON parses the first value and leaves the rest unread.
                    while (reader.Read())
                    {
                        if (reader.TokenType != JsonToken.Comment)
                        {
                            return null;
                        }
                    }
                    return ToPlain(token);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        dict[property.Name] = ToPlain(property.Value);
                    }
                    return dict;
                case JTokenType.Array:
                    List<object> list = new List<object>();
                    foreach (JToken item in (JArray)token)
                    {
                        list.Add(ToPlain(item));
                    }
                    return list;
                case JTokenType.Integer:
                    object value = ((JValue)token).Value;
                    // Integers too large for a long become doubles here, while MiniJSON's
                    // Int64.TryParse turns them into 0.
                    if (value is BigInteger)
                    {
                        return (double)(BigInteger)value;
                    }
                    return System.Convert.ToInt64(value);
                case JTokenType.Float:
                    return System.Convert.ToDouble(((JValue)token).Value);
                case JTokenType.Boolean:
                    return (bool)((JValue)token).Value;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return (string)token;
            }
        }
    }
}
