// Stand-in for JsonFx: hands on to Newtonsoft.Json (public fields included); what Serialize
// writes, Deserialize reads back.
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonReader
    {
        public static T Deserialize<T>(string value) => JsonConvert.DeserializeObject<T>(value);
    }

    public class JsonWriter
    {
        public static string Serialize(object value) => JsonConvert.SerializeObject(value);
    }
}
