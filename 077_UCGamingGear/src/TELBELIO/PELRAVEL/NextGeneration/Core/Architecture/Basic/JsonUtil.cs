/*
 * Thin wrappers over Newtonsoft JsonConvert that use its default settings and accept only
 * reference types.
 */
using Newtonsoft.Json;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Basic
{
    public class JsonUtil
    {
        public static T Deserialize<T>(string content) where T : class => JsonConvert.DeserializeObject<T>(content);

        public static string Serialize<T>(T obj) where T : class => JsonConvert.SerializeObject(obj);
    }
}
