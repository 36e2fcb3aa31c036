/*
 * Wraps Json.NET deserialization of a JSON string into the requested type.
 */
using Newtonsoft.Json;

namespace VALRIDORPartnerConnect.CommonUtility
{
    public class Common
    {
        public static T JSONDeSerialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
