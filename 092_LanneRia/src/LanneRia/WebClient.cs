/*
 * Static helpers for JSON conversion and for blocking HTTP requests that exchange text. The
 * serializing methods wrap JavaScriptSerializer and DataContractJsonSerializer and are protected,
 * so only this class and subclasses use them. Each request method builds a WebRequest, for DELETE,
 * POST and PUT writes sData as a UTF-8 JSON body, reads the whole response as text and returns it
 * HTML-decoded. Any exception, including a timeout or an error status, yields an empty string, so
 * callers cannot tell a failure from an empty reply.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web.Script.Serialization;

namespace LanneRia
{
    /// <summary>
    /// Inside the LanneRia namespace this name means this class, not System.Net.WebClient, because
    /// types of the enclosing namespace take precedence over using directives.
    /// </summary>
    public class WebClient
    {
        public WebClient()
        {
        }

        protected static T JavaScriptDeserialize<T>(string jsonString)
        {
            JavaScriptSerializer javaScriptSerializer = new JavaScriptSerializer();
            return javaScriptSerializer.Deserialize<T>(jsonString);
        }

        protected static T JsonDeserialize<T>(string jsonString)
        {
            // DataContractJsonSerializer reads from a stream, so the string is wrapped as UTF-8
            // bytes and the result cast to T.
            DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(T));
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            return (T)dataContractJsonSerializer.ReadObject(memoryStream);
        }

        protected static string JsonSerializer<T>(T t)
        {
            // Writes the object to an in-memory stream and decodes the bytes back as UTF-8 text.
            DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(T));
            MemoryStream memoryStream = new MemoryStream();
            dataContractJsonSerializer.WriteObject(memoryStream, t);
            string result = Encoding.UTF8.GetString(memoryStream.ToArray());
            memoryStream.Close();
            return result;
        }

        public static string WebRequestDelete(string url, string sData)
        {
            string result = "";
            try
            {
                WebRequest webRequest = WebRequest.Create(url);
                // The 1000 ms limit covers getting the request stream and the response; exceeding
                // it throws and the method returns an empty string.
                webRequest.Timeout = 1000;
                webRequest.Method = "DELETE";
                byte[] bytes = Encoding.UTF8.GetBytes(sData);
                webRequest.ContentType = "application/json; charset=utf-8";
                // ContentLength is the byte count, not the character count: "é" is one character
                // but two UTF-8 bytes.
                webRequest.ContentLength = bytes.Length;
                Stream requestStream = webRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
                WebResponse response = webRequest.GetResponse();
                Stream responseStream = response.GetResponseStream();
                StreamReader streamReader = new StreamReader(responseStream);
                string responseText = streamReader.ReadToEnd();
                streamReader.Close();
                responseStream.Close();
                response.Close();
                // Decoding turns entities such as "&amp;" into "&" before returning, and this
                // applies to JSON bodies as well.
                result = WebUtility.HtmlDecode(responseText);
                responseText = "";
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// iTimeout is in milliseconds, 200 by default; a server slower than that yields an empty
        /// string.
        /// </summary>
        public static string WebRequestGet(string url, int iTimeout = 200)
        {
            string result = "";
            try
            {
                WebRequest webRequest = WebRequest.Create(url);
                webRequest.Timeout = iTimeout;
                webRequest.Method = "GET";
                WebResponse response = webRequest.GetResponse();
                Stream responseStream = response.GetResponseStream();
                StreamReader streamReader = new StreamReader(responseStream);
                string responseText = streamReader.ReadToEnd();
                streamReader.Close();
                responseStream.Close();
                response.Close();
                // HTML entities in the body are decoded here too, e.g. "&lt;" becomes "<".
                result = WebUtility.HtmlDecode(responseText);
                responseText = "";
            }
            catch
            {
            }
            return result;
        }

        public static string WebRequestPost(string url, string sData)
        {
            string result = "";
            try
            {
                WebRequest webRequest = WebRequest.Create(url);
                // POST uses a fixed 200 ms timeout, unlike the 1000 ms of PUT and DELETE.
                webRequest.Timeout = 200;
                webRequest.Method = "POST";
                byte[] bytes = Encoding.UTF8.GetBytes(sData);
                webRequest.ContentType = "application/json; charset=utf-8";
                webRequest.ContentLength = bytes.Length;
                Stream requestStream = webRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
                WebResponse response = webRequest.GetResponse();
                Stream responseStream = response.GetResponseStream();
                StreamReader streamReader = new StreamReader(responseStream);
                string responseText = streamReader.ReadToEnd();
                streamReader.Close();
                responseStream.Close();
                response.Close();
                result = WebUtility.HtmlDecode(responseText);
                responseText = "";
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Same flow as WebRequestDelete, with method PUT and a 1000 ms timeout.
        /// </summary>
        public static string WebRequestPut(string url, string sData)
        {
            string result = "";
            try
            {
                WebRequest webRequest = WebRequest.Create(url);
                webRequest.Timeout = 1000;
                webRequest.Method = "PUT";
                byte[] bytes = Encoding.UTF8.GetBytes(sData);
                webRequest.ContentType = "application/json; charset=utf-8";
                webRequest.ContentLength = bytes.Length;
                Stream requestStream = webRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
                WebResponse response = webRequest.GetResponse();
                Stream responseStream = response.GetResponseStream();
                StreamReader streamReader = new StreamReader(responseStream);
                string responseText = streamReader.ReadToEnd();
                streamReader.Close();
                responseStream.Close();
                response.Close();
                result = WebUtility.HtmlDecode(responseText);
                responseText = "";
            }
            catch (Exception)
            {
            }
            return result;
        }
    }
}
