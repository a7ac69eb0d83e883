/*
 * Fetches a country list from a web service whose address and login come from Define_Dll.
 * Get_Countries first loads the base URL and credentials into shared static fields via
 * Check_WebInfo. WebPost then downloads the reply with those credentials, retrying while a
 * connectivity probe fails. JsonDeserialize turns the reply into Struct types, and on success the
 * raw reply text is kept in Country. WebPost reads the static credential fields, which stay empty
 * strings until Check_WebInfo has run.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Text;

namespace API_Dynamic
{
    public class C_WebPost
    {
        internal static string inter_URL = "";
        public static string sWebUser = "";
        public static string sWebPassword = "";
        public static List<string> vec_Country = new List<string>();
        public static string Country = "";
        public static int iWait = 0;
        public const int Infinite = -1;

        /// <summary>
        /// Shadows System.Net.WebClient inside C_WebPost so each request uses Timeout, in
        /// milliseconds, as both the response timeout and the stream read/write timeout; WebPost
        /// sets 20000.
        /// </summary>
        class WebClient : System.Net.WebClient
        {
            public int Timeout { get; set; }

            protected override WebRequest GetWebRequest(Uri uri)
            {
                WebRequest w = base.GetWebRequest(uri);
                w.Timeout = this.Timeout;
                ((HttpWebRequest)w).ReadWriteTimeout = Timeout;
                return w;
            }
        }
        [DllImport("sensapi.dll")]
        private extern static bool IsNetworkAlive(ref int flags);

        public static bool Get_Countries()
        {
            Check_WebInfo();

            string sWebUrl = string.Format("action=list&list=countries");
            string sWebCommand = string.Format("{0}{1}", inter_URL, sWebUrl);

            string sResponse = string.Empty;
            sResponse = WebPost(sWebCommand);

            List<Struct.list_country> getCode;
            // The reply is a single JSON object; wrapping it in brackets lets it parse as a
            // one-element list, so getCode[0] is that object.
            getCode = JsonDeserialize<List<Struct.list_country>>("[" + sResponse + "]");

            try
            {
                // If parsing failed, getCode is null, and an empty reply parses as an empty list;
                // indexing either one throws here inside the try, so the method returns false.
                if (getCode[0].status == "success")
                {
                    vec_Country.Clear();
                    // Country keeps the unparsed reply text, not the deserialized list.
                    Country = sResponse;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

        }
        public static void Check_WebInfo()
        {
            inter_URL = Define_Dll.Return_URL();
            Define_Dll.Return_WebInfo(out sWebUser, out sWebPassword);
        }
        /// <summary>
        /// When the text does not parse, this returns default(T) instead of throwing; that is null
        /// for the list types used here.
        /// </summary>
        public static T JsonDeserialize<T>(string jsonString)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(jsonString));
            try
            {
                T obj = (T)ser.ReadObject(ms);
                return obj;
            }
            catch
            {
                return default(T);
            }
        }
        public static string WebPost(string command)
        {
            WebClient w = new WebClient();
            w.Timeout = 20000;
            w.Credentials = new NetworkCredential(sWebUser, sWebPassword);
            string sResponse = string.Empty;
            // Up to three attempts are made, and an attempt downloads only if the connectivity
            // probe succeeds; otherwise it sleeps 500 ms and tries again. An offline machine
            // therefore gets an empty string after three probes plus 1.5 s of sleeping. A download
            // exception also ends the loop with an empty string.
            for (int iIdx = 0; iIdx < 3; iIdx++)
            {
                try
                {
                    if (Check_Internet_Conn())
                    {
                        sResponse = w.DownloadString(command);
                        break;
                    }
                }
                catch (Exception)
                {
                    break;
                }
                System.Threading.Thread.Sleep(500);
            }

            return sResponse;
        }
        private static bool IsNetworkAlive()
        {
            int myFlags = 1;
            return IsNetworkAlive(ref myFlags);
        }
        /// <summary>
        /// The network counts as up only when the download of a fixed file into the local
        /// application data folder reports success; any exception counts as down.
        /// </summary>
        public static bool Check_Internet_Conn()
        {
            bool bAlive = false;
            string URL = "http://updates.example/autobios/OneDC";
            string targetFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
            try
            {
                bAlive = C_Web.Download(URL + "/BaseUrl.dat", targetFolder, "BaseUrl.dat");
            }
            catch
            {
                bAlive = false;
            }

            if (bAlive)
            {
                iWait = 0;
                return true;
            }
            else
            {
                iWait = 0;
                return false;
            }
        }
    }
}
