// Stand-in for the host SDK's JSON helper, on Newtonsoft.Json (which honours the callers'
// DataContract/DataMember names). Text that does not parse gives default(T).
using System;
using System.Text;
using Newtonsoft.Json;

namespace CS_CommonAPI
{
    public static class EX_JSON
    {
        public static string JSONSerializer<T>(T Data)
        {
            return JsonConvert.SerializeObject(Data);
        }

        public static T JSONDeSerializer<T>(string Content)
        {
            try
            {
                return string.IsNullOrWhiteSpace(Content) ? default(T) : JsonConvert.DeserializeObject<T>(Content);
            }
            catch (JsonException ex)
            {
                C_Log.Print($"EX_JSON: {typeof(T).Name}: {ex.Message}");
                return default(T);
            }
        }

        public static T JSONDeSerializer<T>(byte[] Content)
        {
            return JSONDeSerializer<T>(Content == null ? null : Encoding.UTF8.GetString(Content));
        }
    }
}
