using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace cfos_obj
{
    /// <summary>
    /// The base of the library's objects: each sends "spd?..." commands to the service's local web
    /// server (cfos_webserver) and reads the reply left in sResponseData, mostly "name = value"
    /// lines.
    /// </summary>
    public partial class cfos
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
        /// The text after the first "=" of a reply line, trimmed; null when the line has none.
        /// </summary>
        protected static string ValueOf(string sLine)
        {
            int iEqual = sLine.IndexOf('=');
            return iEqual < 0 ? null : sLine.Substring(iEqual + 1).Trim();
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
