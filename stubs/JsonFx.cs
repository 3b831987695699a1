// Stand-in for JsonFx (namespace JsonFx.Json): reading and writing JSON, handed on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
    /// <summary>
    /// Reads JSON text into a T (public fields and properties); empty or null text gives default(T).
    /// </summary>
    public static class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(value);
        }
    }

    /// <summary>
    /// Writes an object's public fields and properties as JSON text.
    /// </summary>
    public static class JsonWriter
    {
        public static string Serialize(object data)
        {
            return JsonConvert.SerializeObject(data);
        }
    }
}
