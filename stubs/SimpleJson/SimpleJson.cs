// Stands in for SimpleJson (SerializeObject, DeserializeObject, JsonObject, JsonArray), handing on to System.Text.Json.
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object>
    {
    }

    public class JsonArray : List<object>
    {
    }

    public static class SimpleJson
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string SerializeObject(object json)
        {
            return JsonSerializer.Serialize(json, json.GetType(), options);
        }

        public static object DeserializeObject(string json)
        {
            // Bad JSON throws JsonException here, not SimpleJson's SerializationException.
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return MiniJSON2.Json.Convert(doc.RootElement, () => new JsonObject(), () => new JsonArray());
            }
        }

        public static T DeserializeObject<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}
