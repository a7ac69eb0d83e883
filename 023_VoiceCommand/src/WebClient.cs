/*
 * Sends blocking HTTP GET, POST, PUT and DELETE requests through WebRequest and returns the
 * response body as an HTML-decoded string; POST, PUT and DELETE send their data as a UTF-8 JSON
 * body. Every failure, including timeouts, bad URLs and HTTP error statuses, is caught, written to
 * the console and turned into an empty string. Callers therefore cannot tell a failure from an
 * empty response.
 */
using System;
using System.Net;
using System.Text;
using System.IO;

namespace VoiceCommand
{
    /// <summary>
    /// The instance constructor does nothing; every request goes through the static methods.
    /// </summary>
    public class WebClient
    {
        public WebClient()
        {
        }

        /// <summary>
        /// 使用 Http Get
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string WebRequestGet(string url, int iTimeout = 200)
        {
            string result = "";
            try
            {
                WebRequest RequestGet = WebRequest.Create(url);
                // Timeout is in milliseconds, so the default 200 gives the request a fifth of a
                // second before a WebException.
                RequestGet.Timeout = iTimeout;
                RequestGet.Method = "GET";
                // GetResponse throws on a connection failure, a timeout or an HTTP error status,
                // which leads to the catch below with result still empty.
                var response = RequestGet.GetResponse();
                Stream On = response.GetResponseStream();
                StreamReader readStream = new StreamReader(On);
                String CITmp = readStream.ReadToEnd();
                readStream.Close();
                On.Close();
                response.Close();
                // The response is HTML-entity decoded, so a JSON body containing "&amp;" comes
                // back as "&".
                result = WebUtility.HtmlDecode(CITmp);
                CITmp = "";
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 使用 Http POST
        /// </summary>
        /// <param name="url"></param>
        /// <param name="sData"></param>
        /// <returns></returns>
        public static string WebRequestPost(string url, string sData)
        {
            string result = "";
            try
            {
                WebRequest RequestPost = WebRequest.Create(url);
                // POST has a fixed 200 ms limit, while PUT and DELETE allow 1000 ms; none of the
                // three takes a timeout argument.
                RequestPost.Timeout = 200;
                RequestPost.Method = "POST";

                // A null sData makes GetBytes throw, and the catch turns that into an empty
                // result.
                byte[] bs = Encoding.UTF8.GetBytes(sData);
                RequestPost.ContentType = "application/json; charset=utf-8";
                // ContentLength must be set before GetRequestStream is called. It counts UTF-8
                // bytes, not characters, so "é" is one character but two bytes.
                RequestPost.ContentLength = bs.Length;

                Stream reqStream = RequestPost.GetRequestStream();
                reqStream.Write(bs, 0, bs.Length);
                // Closing the request stream finishes the body, and the reply is then read through
                // GetResponse.
                reqStream.Close();

                var response = RequestPost.GetResponse();
                Stream On = response.GetResponseStream();
                StreamReader readStream = new StreamReader(On);
                String RTmp = readStream.ReadToEnd();
                readStream.Close();
                On.Close();
                response.Close();

                result = WebUtility.HtmlDecode(RTmp);
                RTmp = "";
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 使用 Http PUT
        /// </summary>
        /// <param name="url"></param>
        /// <param name="sData"></param>
        /// <returns></returns>
        public static string WebRequestPut(string url, string sData)
        {
            string result = "";
            try
            {
                WebRequest RequestPost = WebRequest.Create(url);
                // Apart from the method and the 1000 ms timeout, PUT sends its request the same
                // way as POST.
                RequestPost.Timeout = 1000;
                RequestPost.Method = "PUT";

                byte[] bs = Encoding.UTF8.GetBytes(sData);
                RequestPost.ContentType = "application/json; charset=utf-8";
                RequestPost.ContentLength = bs.Length;

                Stream reqStream = RequestPost.GetRequestStream();
                reqStream.Write(bs, 0, bs.Length);
                reqStream.Close();

                var response = RequestPost.GetResponse();
                Stream On = response.GetResponseStream();
                StreamReader readStream = new StreamReader(On);
                String RTmp = readStream.ReadToEnd();
                readStream.Close();
                On.Close();
                response.Close();

                result = WebUtility.HtmlDecode(RTmp);
                RTmp = "";
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 使用 Http DELETE
        /// </summary>
        /// <param name="url"></param>
        /// <param name="sData"></param>
        /// <returns></returns>
        public static string WebRequestDelete(string url, string sData)
        {
            string result = "";
            try
            {
                WebRequest RequestPost = WebRequest.Create(url);
                RequestPost.Timeout = 1000;
                // DELETE also carries a JSON body here, with the same content headers as PUT.
                RequestPost.Method = "DELETE";

                byte[] bs = Encoding.UTF8.GetBytes(sData);
                RequestPost.ContentType = "application/json; charset=utf-8";
                RequestPost.ContentLength = bs.Length;

                Stream reqStream = RequestPost.GetRequestStream();
                reqStream.Write(bs, 0, bs.Length);
                reqStream.Close();

                var response = RequestPost.GetResponse();
                Stream On = response.GetResponseStream();
                StreamReader readStream = new StreamReader(On);
                String RTmp = readStream.ReadToEnd();
                readStream.Close();
                On.Close();
                response.Close();

                result = WebUtility.HtmlDecode(RTmp);
                RTmp = "";
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return result;
        }


    }
}
