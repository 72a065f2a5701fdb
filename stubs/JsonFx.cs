// Stand-in for JsonFx.Json (not the real JsonFx): the reader and writer hand the work on to
// System.Text.Json with public fields included; members missing from the text keep the class defaults.
using System.Text.Json;

namespace JsonFx.Json
{
    public static class JsonReader
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T Deserialize<T>(string text)
        {
            return JsonSerializer.Deserialize<T>(text, options);
        }
    }

    public static class JsonWriter
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string Serialize(object value)
        {
            return value == null ? "null" : JsonSerializer.Serialize(value, value.GetType(), options);
        }
    }
}
