// Replacement of the maker's framework XFrame: XFrame.Json.JsonUtil, handing on to Newtonsoft.Json (member set taken from the callers).
// ObjectToJson is also the callers' extension form (value.ObjectToJson()).
using Newtonsoft.Json;

namespace XFrame.Json
{
    public static class JsonUtil
    {
        public static string ObjectToJson(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T JsonToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
