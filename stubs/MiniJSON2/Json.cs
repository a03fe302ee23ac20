// Stands in for MiniJSON2's Json (dictionaries, lists, strings, numbers, bools), handing on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON2
{
    public static class Json
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj, options);
        }

        // Like MiniJSON: text that is not JSON gives null.
        public static object Deserialize(string json)
        {
            try
            {
                // A null string throws ArgumentNullException here, unlike MiniJSON, which returns
                // null.
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    return Convert(doc.RootElement, () => new Dictionary<string, object>(), () => new List<object>());
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        // The value of a JSON element, objects and arrays made by newObject and newArray; SimpleJson uses it too.
        internal static object Convert(JsonElement e, Func<IDictionary<string, object>> newObject, Func<IList<object>> newArray)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    IDictionary<string, object> obj = newObject();
                    foreach (JsonProperty p in e.EnumerateObject())
                        obj[p.Name] = Convert(p.Value, newObject, newArray);
                    return obj;
                case JsonValueKind.Array:
                    IList<object> arr = newArray();
                    foreach (JsonElement v in e.EnumerateArray())
                        arr.Add(Convert(v, newObject, newArray));
                    return arr;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
