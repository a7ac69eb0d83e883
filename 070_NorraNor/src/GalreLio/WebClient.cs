/*
 * Static helpers that send HTTP GET, POST, PUT and DELETE requests and a multipart file upload
 * through WebRequest, read the reply into a string or byte array, and convert objects to and from
 * JSON text. Each request method clears the shared IsException flag on entry and sets it when a
 * WebException is caught. A caller must therefore read the flag right after the call to tell an
 * error result from a real reply. On failure most string methods return the exception message, the
 * download method returns null, and the byte method returns an empty array. FormatJson re-indents
 * JSON text without parsing it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Security.Principal;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Security.AccessControl;
using System.Windows;
using Microsoft.Win32;

namespace GalreLio
{
    #region PELRAVEL RouterAPI
    public class WebClient
    {
        /// <summary>
        /// Shared by every request method and every thread. Each call resets it to false first and
        /// sets it true only in its WebException handler, so it reflects the latest request made
        /// through this class.
        /// </summary>
        public static bool IsException = false;
        #region Conver
        /// <summary>
        /// WebRequest
        /// </summary>
        /// <param name="url"></param>
        /// <param name="iTimeout"></param>
        /// <returns></returns>
        public static string WebRequestDownloadContent(string url, int iTimeout = 10000)
        {
            IsException = false;
            string strcontent = "";
            try
            {
                // Setting the process-wide callback to null before adding the handler leaves
                // exactly one handler in place. That handler accepts a server certificate only
                // when SslPolicyErrors is None, and it stays in force for every later request in
                // the process, including those from the other methods here.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = null;
                System.Net.ServicePointManager.ServerCertificateValidationCallback += (sender, cert, chain, sslPolicyErrors) =>
                {
                    return sslPolicyErrors == SslPolicyErrors.None;
                };

                System.Net.WebRequest request = System.Net.WebRequest.Create(url);
                // Timeout is in milliseconds, so the default 10000 allows ten seconds for
                // GetResponse.
                request.Timeout = iTimeout;
                System.Net.WebResponse response = request.GetResponse();
                System.IO.Stream dataStream = response.GetResponseStream();
                // The whole body is decoded as UTF-8 by the reader, so a character split across
                // network reads is joined correctly. A leading byte order mark is kept as U+FEFF,
                // as no preamble is given and none is looked for.
                System.IO.StreamReader reader = new System.IO.StreamReader(dataStream, new UTF8Encoding(false), false);
                strcontent = reader.ReadToEnd();
                dataStream.Close();
                response.Close();
            }
            catch (System.Net.WebException)
            {
                IsException = true;
                // Unlike the other string methods, a failure here yields null rather than the
                // exception text. Only WebException is caught, so other errors, such as a
                // malformed URL rejected by WebRequest.Create, reach the caller.
                return null;
            }
            return strcontent;
        }

        /// <summary>
        /// WebRequest GET
        /// </summary>
        /// <param name="url"></param>
        /// <param name="iTimeout"></param>
        /// <returns></returns>
        public static string WebRequestGet(string url, int iTimeout = 3000)
        {
            IsException = false;
            string result = "";
            try
            {
                System.Net.WebRequest request = System.Net.WebRequest.Create(url);
                request.Timeout = iTimeout;
                request.Method = "GET";
                System.Net.WebResponse response = request.GetResponse();
                System.IO.Stream dataStream = response.GetResponseStream();
                // This reader defaults to UTF-8 but switches encoding when the body starts with a
                // byte order mark, unlike the download method, which keeps any mark as a
                // character.
                System.IO.StreamReader reader = new System.IO.StreamReader(dataStream);
                string responseFromServer = reader.ReadToEnd();
                reader.Close();
                dataStream.Close();
                response.Close();

                // The decoded body may still be JSON, so HTML entities such as &amp; are turned
                // back into their characters before callers parse it.
                result = System.Net.WebUtility.HtmlDecode(responseFromServer);//Response Json to string
                responseFromServer = "";
            }
            catch (System.Net.WebException ex)
            {
                IsException = true;
                // The exception message is returned in place of the body, so an error text and a
                // reply look alike to a caller that does not check IsException.
                return ex.Message;
            }
            return result;
        }
        /// <summary>
        /// WebRequest GET byte[]
        /// </summary>
        /// <param name="url"></param>
        /// <param name="iTimeout"></param>
        /// <returns></returns>
        public static byte[] WebRequestGetByte(string url, int iTimeout = 3000)
        {
            IsException = false;
            try
            {
                System.Net.WebRequest request = System.Net.WebRequest.Create(url);
                request.Timeout = iTimeout;
                request.Method = "GET";
                System.Net.WebResponse response = request.GetResponse();
                System.IO.Stream dataStream = response.GetResponseStream();
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                // CopyTo reads the whole body into memory before returning, so the array holds
                // every byte the server sent, with no text decoding.
                dataStream.CopyTo(ms);
                dataStream.Close();
                response.Close();

                return ms.ToArray();
            }
            catch (System.Net.WebException)
            {
                IsException = true;
                // An empty array rather than null marks failure. Since an empty body also gives an
                // empty array, only IsException tells the two apart.
                return new byte[0];
            }
        }
        #endregion Conver

        #region http client method
        /// <summary>
        /// WebRequest
        /// </summary>
        /// <param name="url"></param>
        /// <param name="sData"></param>
        /// <param name="iTimeOut"></param>
        /// <returns></returns>
        public static string WebRequestPost(string url, string sData, int iTimeOut = 30000)
        {
            IsException = false;
            // The thread culture is switched to en-US for this request and restored afterwards.
            System.Globalization.CultureInfo prevCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Globalization.CultureInfo prevUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");

            string result = "";
            try
            {
                System.Net.WebRequest request = System.Net.WebRequest.Create(url);
                request.Timeout = iTimeOut;
                request.Method = "POST";
                // ContentLength must be the UTF-8 byte count, not the character count: for
                // example, an sData of "é" is one character but two bytes, so the header reads 2.
                // A null sData makes GetBytes throw ArgumentNullException, which is not caught
                // here.
                byte[] bs = System.Text.Encoding.UTF8.GetBytes(sData);
                request.ContentType = "application/json; charset=utf-8";
                request.ContentLength = bs.Length;
                System.IO.Stream reqStream = request.GetRequestStream();
                reqStream.Write(bs, 0, bs.Length);
                reqStream.Close();
                System.Net.WebResponse response = request.GetResponse();
                System.IO.Stream dataStream = response.GetResponseStream();
                System.IO.StreamReader reader = new System.IO.StreamReader(dataStream);
                string responseFromServer = reader.ReadToEnd();
                reader.Close();
                dataStream.Close();
                response.Close();

                result = System.Net.WebUtility.HtmlDecode(responseFromServer);//Response Json to string
                responseFromServer = "";
            }
            catch (System.Net.WebException ex)
            {
                IsException = true;
                return ex.Message;
            }
            finally
            {
                // The finally block puts the caller's cultures back whether the request succeeds,
                // fails with a WebException, or throws anything else.
                System.Threading.Thread.CurrentThread.CurrentCulture = prevCulture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = prevUICulture;
            }
            return result;

        }
        public static string WebRequestPostFileByte(string url, byte[] sData, string fileName, int iTimeOut = 30000)
        {
            IsException = false;

            string result = "";
            try
            {
                MemoryStream requestStream = new MemoryStream();
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

                // The body is written by hand as a single multipart part: the line --boundary,
                // part headers naming the field "file" and the given file name, a blank line, the
                // raw bytes, then CRLF and the closing --boundary--. Because the boundary is
                // fixed, it must not occur within sData.
                string strBoundary = "----WebKitFormBoundarymPkYynS5xrNJyHgd";
                byte[] boundaryBytes = Encoding.UTF8.GetBytes("--" + strBoundary + "\r\n");
                byte[] endBytes = Encoding.UTF8.GetBytes("\r\n--" + strBoundary + "--\r\n");

                request.Method = "POST";
                request.ContentType = "multipart/form-data; boundary=" + strBoundary;

                string formdataTemplate = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\";\r\nContent-Type: application/octet-stream\r\n\r\n";
                string strfiledata = string.Format(formdataTemplate, "file", fileName);
                byte[] data = Encoding.UTF8.GetBytes(strfiledata);

                Stream newStream = request.GetRequestStream();
                newStream.Write(boundaryBytes, 0, boundaryBytes.Length);
                newStream.Write(data, 0, data.Length);
                newStream.Write(sData, 0, sData.Length);
                newStream.Write(endBytes, 0, endBytes.Length);
                newStream.Close();

                System.Net.WebResponse response = request.GetResponse();
                System.IO.Stream dataStream = response.GetResponseStream();
                System.IO.StreamReader reader = new System.IO.StreamReader(dataStream);
                string responseFromServer = reader.ReadToEnd();
                reader.Close();
                dataStream.Close();
                response.Close();

                result = System.Net.WebUtility.HtmlDecode(responseFromServer);//Response Json to string
                responseFromServer = "";
            }
            catch (System.Net.WebException ex)
            {
                IsException = true;
                return ex.Message;
            }
            return result;
        }
        public static string WebRequestPut(string url, string sData)
        {
            IsException = false;

            string result = "";
            try
            {
                System.Net.WebRequest request = System.Net.WebRequest.Create(url);
                // 1 * 1 * 1000 evaluates to 1000 ms, so a PUT gets one second for sending and for
                // the reply, against a 30000 ms default for POST.
                request.Timeout = 1 * 1 * 1000;
                request.Method = "PUT";
                byte[] bs = System.Text.Encoding.UTF8.GetBytes(sData);
                request.ContentType = "application/json; charset=utf-8";
                request.ContentLength = bs.Length;
                System.IO.Stream reqStream = request.GetRequestStream();
                reqStream.Write(bs, 0, bs.Length);
                reqStream.Close();
                System.Net.WebResponse response = request.GetResponse();
                System.IO.Stream dataStream = response.GetResponseStream();
                System.IO.StreamReader reader = new System.IO.StreamReader(dataStream);
                string responseFromServer = reader.ReadToEnd();
                reader.Close();
                dataStream.Close();
                response.Close();

                result = System.Net.WebUtility.HtmlDecode(responseFromServer);//Response Json to string
                responseFromServer = "";
            }
            catch (System.Net.WebException ex)
            {
                IsException = true;
                return ex.Message;
            }
            return result;

        }
        public static string WebRequestDelete(string url, string sData)
        {
            IsException = false;

            string result = "";
            try
            {
                System.Net.WebRequest request = System.Net.WebRequest.Create(url);
                // DELETE also carries a JSON body here, with the same one-second timeout and the
                // same error handling as WebRequestPut.
                request.Timeout = 1 * 1 * 1000;
                request.Method = "DELETE";
                byte[] bs = System.Text.Encoding.UTF8.GetBytes(sData);
                request.ContentType = "application/json; charset=utf-8";
                request.ContentLength = bs.Length;
                System.IO.Stream reqStream = request.GetRequestStream();
                reqStream.Write(bs, 0, bs.Length);
                reqStream.Close();
                System.Net.WebResponse response = request.GetResponse();
                System.IO.Stream dataStream = response.GetResponseStream();
                System.IO.StreamReader reader = new System.IO.StreamReader(dataStream);
                string responseFromServer = reader.ReadToEnd();
                reader.Close();
                dataStream.Close();
                response.Close();

                result = System.Net.WebUtility.HtmlDecode(responseFromServer);//Response Json to string
                responseFromServer = "";
            }
            catch (System.Net.WebException ex)
            {
                IsException = true;
                return ex.Message;
            }
            return result;

        }
        #endregion http client method

        #region JSON
        /// <summary>
        /// Returns the JSON text of t. On any serialization error it instead returns a string
        /// starting "JavaScriptSerializer Error : " followed by the stack trace, which callers can
        /// tell from JSON only by that prefix.
        /// </summary>
        public static string JavaScriptSerializer<T>(T t)
        {
            try
            {
                System.Web.Script.Serialization.JavaScriptSerializer jsonserializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                return jsonserializer.Serialize(t);
            }
            catch (Exception ex)
            {
                return "JavaScriptSerializer Error : " + ex.StackTrace;
            }
        }
        /// <summary>
        /// Any failure, including malformed or null input, returns default(T): null for reference
        /// types and zero or false for value types. A valid JSON value equal to that default
        /// therefore cannot be told from an error.
        /// </summary>
        public static T JavaScriptDeserialize<T>(string jsonString)
        {
            try
            {
                System.Web.Script.Serialization.JavaScriptSerializer jsonserializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                return jsonserializer.Deserialize<T>(jsonString);
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// Formats the given JSON string by adding line breaks and indents.
        /// </summary>
        /// <param name="json">The raw JSON string to format.</param>
        /// <param name="indent">The indent string to use (default is two spaces).</param>
        /// <returns>The formatted JSON string.</returns>
        public static string FormatJson(string json, string indent = "  ")
        {
            // These counters live outside the query and are changed by its let clauses, so they
            // carry state from one character to the next. escapeCount is 1 just after a backslash,
            // quoteCount counts the unescaped quotes seen so far, and indentation is the current
            // nesting depth.
            var indentation = 0;
            var quoteCount = 0;
            var escapeCount = 0;

            // After a backslash, the next character is escaped. An unescaped quote bumps
            // quoteCount, but the post-increment returns the old value, so the opening quote still
            // counts as outside a string and the closing one as inside; both are copied unchanged.
            // Outside strings, whitespace is dropped, ':' becomes ": ", ',' adds a line break and
            // the current indent, '{' or '[' raises the depth before its break, and '}' or ']'
            // lowers it first. For {"a":[1,2]}, "a": [ sits at two spaces, 1 and 2 at four, ] at
            // two, and } at the line start.
            var result =
                from ch in json ?? string.Empty
                let escaped = (escapeCount > 0 ? escapeCount-- : ch == '\\' ? escapeCount++ : escapeCount) > 0
                let quotes = ch == '"' && !escaped ? quoteCount++ : quoteCount
                let unquoted = quotes % 2 == 0
                let colon = ch == ':' && unquoted ? ": " : null
                let nospace = char.IsWhiteSpace(ch) && unquoted ? string.Empty : null
                let lineBreak = ch == ',' && unquoted ? ch + Environment.NewLine + string.Concat(Enumerable.Repeat(indent, indentation)) : null
                let openChar = (ch == '{' || ch == '[') && unquoted ? ch + Environment.NewLine + string.Concat(Enumerable.Repeat(indent, ++indentation)) : ch.ToString()
                let closeChar = (ch == '}' || ch == ']') && unquoted ? Environment.NewLine + string.Concat(Enumerable.Repeat(indent, --indentation)) + ch : ch.ToString()
                select colon ?? nospace ?? lineBreak ?? (
                    openChar.Length > 1 ? openChar : closeChar
                );

            // string.Concat walks the query exactly once and in order, which is what drives the
            // counters. Null or empty input gives an empty string.
            return string.Concat(result);
        }

        #endregion
    }
    #endregion PELRAVEL RouterAPI
}
