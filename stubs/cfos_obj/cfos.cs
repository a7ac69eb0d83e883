// Stand-in for the traffic-shaping service's client library (namespace cfos_obj): the base class of its
// objects. The library sends "spd?..." commands to the service's local web server and leaves the answer
// in sResponseData; that service is not here, so every command gets an empty answer. JsonDeserialize
// does the real work. Compiled into 035_ALRODEXManager beside the library's classes that are in the repo
// (cfos_gset, cfos_transmission_data, stat_info).
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace cfos_obj
{
    public class cfos
    {
        /// <summary>
        /// Direction of a class filter limit: transmit or receive.
        /// </summary>
        public const string cTX = "tx";
        public const string cRX = "rx";

        /// <summary>
        /// Filter type that matches a program by its module name.
        /// </summary>
        public const string cType_PROG = "prog";

        protected string sResponseData = "";

        public cfos()
        {
        }

        /// <summary>
        /// Sends one command to the service; no service answers, so the response is empty.
        /// </summary>
        protected void cfos_webserver(string sCommand)
        {
            sResponseData = "";
        }

        /// <summary>
        /// Reads a JSON text into T (data contracts, and JSON objects as dictionaries).
        /// </summary>
        public static T JsonDeserialize<T>(string sJson)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(sJson)))
            {
                return (T)serializer.ReadObject(ms);
            }
        }
    }
}
