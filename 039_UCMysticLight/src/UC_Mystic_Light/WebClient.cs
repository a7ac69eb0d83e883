/*
 * Wraps WebRequest for GET, POST, PUT and DELETE calls that return the response body as text, and
 * adds helpers that convert objects to and from JSON. Each request method builds the request,
 * sends any UTF-8 JSON body, reads the whole response, HTML-decodes it and returns it. Any
 * exception, including a timeout or an error status from the server, is swallowed and yields an
 * empty string. Callers therefore cannot tell a failed call from an empty reply.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Runtime.Serialization.Json;
using System.Web.Script.Serialization;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Inside this namespace, the name WebClient resolves to this class rather than to
    /// System.Net.WebClient.
    /// </summary>
    public class WebClient
    {           
        /// <summary>
        /// iTimeout is in milliseconds, so the default gives the server half a second to answer.
        /// </summary>
        public static string WebRequestGet(string url, int iTimeout = 500)
        {
            string result = "";
            try
            {
                WebRequest request = WebRequest.Create(url);
                request.Timeout = iTimeout;
                request.Method = "GET";

                // Throws when the timeout passes or the server returns an error status, and both
                // cases end in the empty result.
                WebResponse response = request.GetResponse();

                Stream stream = response.GetResponseStream();
                StreamReader sr = new StreamReader(stream);
                string strJSON = sr.ReadToEnd();

                sr.Close();
                stream.Close();
                response.Close();

                // The response is HTML-decoded, so entities such as "&amp;" turn into "&" before
                // the JSON is parsed.
                result = WebUtility.HtmlDecode(strJSON);
                strJSON = "";
            }
            catch
            { }
            
            return result;
        }

        /// <summary>
        /// Uses a fixed 200 ms timeout, shorter than the GET default.
        /// </summary>
        public static string WebRequestPost(string url, string sData)
        {
            string result = "";

            try
            {
                WebRequest request = WebRequest.Create(url);
                request.Timeout = 200;
                request.Method = "POST";

                byte[] byteArray = Encoding.UTF8.GetBytes(sData);
                request.ContentType = "application/json; charset=utf-8";
                // ContentLength is the byte count of the UTF-8 encoding, not the character count,
                // so each non-ASCII character counts as all of its encoded bytes.
                request.ContentLength = byteArray.Length;

                Stream dataStream = request.GetRequestStream();
                dataStream.Write(byteArray, 0, byteArray.Length);
                dataStream.Close();

                WebResponse response = request.GetResponse();

                Stream stream = response.GetResponseStream();
                StreamReader sr = new StreamReader(stream);
                string strJSON = sr.ReadToEnd();

                sr.Close();
                stream.Close();
                response.Close();

                result = WebUtility.HtmlDecode(strJSON);
                strJSON = "";
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Same flow as POST, but with the PUT verb and a 1000 ms timeout.
        /// </summary>
        public static string WebRequestPut(string url, string sData)
        {
            string result = "";
            try
            {
                WebRequest request = WebRequest.Create(url);
                request.Timeout = 1000;
                request.Method = "PUT";

                byte[] byteArray = Encoding.UTF8.GetBytes(sData);
                request.ContentType = "application/json; charset=utf-8";
                request.ContentLength = byteArray.Length;

                Stream dataStream = request.GetRequestStream();
                dataStream.Write(byteArray, 0, byteArray.Length);
                dataStream.Close();

                WebResponse response = request.GetResponse();

                Stream stream = response.GetResponseStream();
                StreamReader sr = new StreamReader(stream);
                string strJSON = sr.ReadToEnd();
                

                sr.Close();
                stream.Close();
                response.Close();


                result = WebUtility.HtmlDecode(strJSON);
                strJSON = "";
            }
            catch(Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Also sends a JSON body with DELETE, with a 1000 ms timeout.
        /// </summary>
        public static string WebRequestDelete(string url, string sData)
        {
            string result = "";
            try
            {
                WebRequest request = WebRequest.Create(url);
                request.Timeout = 1000;
                request.Method = "DELETE";

                byte[] byteArray = Encoding.UTF8.GetBytes(sData);
                request.ContentType = "application/json; charset=utf-8";
                request.ContentLength = byteArray.Length;

                Stream dataStream = request.GetRequestStream();
                dataStream.Write(byteArray, 0, byteArray.Length);
                dataStream.Close();

                WebResponse response = request.GetResponse();

                Stream stream = response.GetResponseStream();
                StreamReader sr = new StreamReader(stream);
                string strJSON = sr.ReadToEnd();


                sr.Close();
                stream.Close();
                response.Close();


                result = WebUtility.HtmlDecode(strJSON);
                strJSON = "";
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Serializes t with DataContractJsonSerializer using its static type T, then decodes the
        /// buffered bytes as UTF-8.
        /// </summary>
        protected static string JsonSerializer<T>(T t)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            MemoryStream ms = new MemoryStream();
            ser.WriteObject(ms, t);
            string jsonString = UTF8Encoding.UTF8.GetString(ms.ToArray());
            ms.Close();

            return jsonString;
        }
        /// <summary>
        /// Parses the UTF-8 bytes of jsonString into a T with the data-contract serializer; unlike
        /// the request methods, malformed input throws to the caller.
        /// </summary>
        protected static T JsonDeserialize<T>(string jsonString)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            return (T)ser.ReadObject(stream);
        }

        /// <summary>
        /// An alternative to JsonDeserialize built on JavaScriptSerializer; its errors also reach
        /// the caller.
        /// </summary>
        protected static T JavaScriptDeserialize<T>(string jsonString)
        {

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Deserialize<T>(jsonString);   // Json字串轉物件
        }
    }
}
