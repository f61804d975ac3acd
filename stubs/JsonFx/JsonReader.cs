// Stand-in for JsonFx's reader (JsonFx.Json.JsonReader): hands the text on to LitJson's JsonMapper.
namespace JsonFx.Json
{
    public class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return LitJson.JsonMapper.ToObject<T>(value);
        }
    }
}
