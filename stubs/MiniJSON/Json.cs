// Stand-in for the MiniJSON plug-in: Json.Deserialize and Json.Serialize, on System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        // Objects become Dictionary<string, object>, arrays List<object>, numbers long or double; null for bad JSON.
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                // Parse rejects trailing commas, which MiniJSON skips, so such text gives null
                // here.
                using (JsonDocument doc = JsonDocument.Parse(json))
                    return ToObject(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        // Dictionaries become objects; lists and arrays (a 2-D array as one flat list) become arrays.
        public static string Serialize(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    Write(w, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object obj)
        {
            // A float is widened to double, so 0.1f is written as 0.10000000149011612, while
            // MiniJSON writes 0.1.
            if (obj == null) w.WriteNullValue();
            else if (obj is string || obj is char) w.WriteStringValue(obj.ToString());
            else if (obj is bool) w.WriteBooleanValue((bool)obj);
            else if (obj is IDictionary)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)obj)
                {
                    w.WritePropertyName(entry.Key.ToString());
                    Write(w, entry.Value);
                }
                w.WriteEndObject();
            }
            else if (obj is IEnumerable)
            {
                w.WriteStartArray();
                foreach (object item in (IEnumerable)obj) Write(w, item);
                w.WriteEndArray();
            }
            else if (obj is float || obj is double || obj is decimal) w.WriteNumberValue(Convert.ToDouble(obj));
            else if (obj is IConvertible && obj.GetType().IsPrimitive) w.WriteNumberValue(Convert.ToInt64(obj));
            else w.WriteStringValue(obj.ToString());
        }
    }
}
