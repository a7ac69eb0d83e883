/*
 * Fetches a country list from a web service and keeps the raw JSON reply. Get_Countries first
 * calls Check_WebInfo, which fills the static URL and credential fields from the ARM64 or
 * non-ARM64 DLL wrapper, chosen by DataCenter.isArm64. It then builds a URL and calls WebPost,
 * which downloads only after Check_Internet_Conn succeeds. The reply is parsed with
 * JsonDeserialize into the contracts in Struct, and Country receives the raw text only when the
 * reply's status is "success".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;

namespace API_My_Device
{
    public class C_WebPost
    {
        public const int Infinite = -1;
        internal static string inter_URL = "";
        public static string sWebUser = "";
        public static string sWebPassword = "";

        private class WebClient : System.Net.WebClient
        {
            /// <summary>
            /// Milliseconds; GetWebRequest copies it to both the connect timeout and the read/write
            /// timeout, so a stalled transfer also ends after this long.
            /// </summary>
            public int Timeout { get; set; }

            protected override WebRequest GetWebRequest(Uri uri)
            {
                WebRequest lWebRequest = base.GetWebRequest(uri);
                lWebRequest.Timeout = Timeout;
                ((HttpWebRequest)lWebRequest).ReadWriteTimeout = Timeout;
                return lWebRequest;
            }
        }
        
        public static List<string> vec_Country = new List<string>();

        public static string Country = "";

        [DllImport("sensapi.dll")]
        private static extern bool IsNetworkAlive(ref int flags);
        public static int iWait = 0;
        public static bool Get_Countries()
        {
            Check_WebInfo();
            var Command = string.Format("action=list&list=countries");

            // No separator is inserted, so the command text is appended directly to the end of
            // inter_URL.
            var uri = string.Format("{0}{1}", inter_URL, Command);
            string sResult = string.Empty;

            sResult = WebPost(uri);

            List<Struct.list_country> list_infos = new List<Struct.list_country>();
            // Brackets turn the single reply object into a one-element array. An empty reply
            // becomes "[]", so list_infos[0] throws and the catch returns false. Unparsable text
            // makes JsonDeserialize return null, which also lands in the catch.
            list_infos = JsonDeserialize<List<Struct.list_country>>("[" + sResult + "]");
            try
            {
                if (list_infos[0].status == "success")
                {
                    vec_Country.Clear();
                    // Country holds the raw reply without the added brackets.
                    Country = sResult;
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
            // DataCenter.isArm64 is set in PluginClass.MainEntry, so this call picks the right
            // wrapper only after MainEntry has run.
            if (DataCenter.isArm64)
            {
                inter_URL = Define_Dll_ARM64.Return_URL();
                Define_Dll_ARM64.Return_WebInfo(out sWebUser, out sWebPassword);
            }
            else
            {
                inter_URL = Define_Dll.Return_URL();
                Define_Dll.Return_WebInfo(out sWebUser, out sWebPassword);
            }
        }

        public static T JsonDeserialize<T>(string jsonString)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            // Bytes are UTF-16; DataContractJsonSerializer detects that encoding when it reads the
            // stream.
            var ms = new MemoryStream(Encoding.Unicode.GetBytes(jsonString));
            try
            {
                return (T)ser.ReadObject(ms);
            }
            catch
            {
                // Any parse failure yields default(T), which is null for the list type used here,
                // so callers must check for it.
                return default(T);
            }
        }

        public static string WebPost(string command)
        {
            WebClient getter = new WebClient();
            getter.Timeout = 20000;
            getter.Credentials = new NetworkCredential(sWebUser, sWebPassword);

            string data = string.Empty;

            // Up to three reachability checks, 500 ms apart. The first success downloads once and
            // stops. A download exception also stops the loop, so data stays empty. Example:
            // checks fail, fail, succeed, giving one download after about 1 s of sleep.
            for (int i = 0; i < 3; i++)
            {

                try
                {
                    if (Check_Internet_Conn())
                    {
                        data = getter.DownloadString(command);
                        break;
                    }
                }
                catch (Exception)
                {
                    break;
                }
                Thread.Sleep(500);
            }
            return data;
        }

        private static bool IsNetworkAlive()
        {
            int flags = 1; // LOCAL_CONNECTION
            return IsNetworkAlive(ref flags);
        }

        public static bool Check_Internet_Conn()
        {
            bool bRet = false;
            // The connection counts as up only when BaseUrl.dat downloads from this host into the
            // LocalApplicationData folder. The single-argument Combine just returns that folder
            // path.
            string url = @"http://update.example/autobios/OneDC";
            string tempPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
            try
            {
                bRet = CS_CommonAPI.C_Web.Download(url + @"/BaseUrl.dat", tempPath, "BaseUrl.dat");
            }
            catch
            {
                bRet = false;
            }

            if (bRet)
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
