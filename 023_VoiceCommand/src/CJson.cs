/*
 * Converts objects to and from JSON text with DataContractJsonSerializer, using UTF-8 bytes in a
 * MemoryStream to bridge between the serializer's stream API and strings.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace VoiceCommand
{
    public static class CJson
    {
        /// <summary>
        /// JSON序列化
        /// </summary>
        internal static string JSONSerializer<T>(T t)
        {
            string jsonString = "";
            using (MemoryStream ms = new MemoryStream())
            {
                // The serializer is built for the static type T, not for the runtime type of t.
                new DataContractJsonSerializer(typeof(T)).WriteObject(ms, t);
                jsonString = Encoding.UTF8.GetString(ms.ToArray());
            }
            return jsonString;
        }

        /// <summary>
        /// JSON反序列化
        /// </summary>
        internal static T JSONDeSerializer<T>(string JSONString)
        {
            T obj;
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(JSONString)))
            {
                // Malformed JSON, or JSON that does not fit T, makes ReadObject throw, and nothing
                // here catches it.
                obj = (T)new DataContractJsonSerializer(typeof(T)).ReadObject(ms);
            }
            return obj;
        }
    }
}
