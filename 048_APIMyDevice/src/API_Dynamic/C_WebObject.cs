/*
 * Base class for web calls. WebClientRequest sends an empty POST to the given URL and keeps three
 * things in protected fields for subclasses to read: the escaped URL, the HTML-decoded reply, and
 * a text name for any WebException. The static helpers turn objects into JSON text and back with
 * DataContractJsonSerializer. All three fields are cleared at the start of each request, so after
 * a call they describe only that call.
 */
using ixleRex;
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;

namespace API_My_Device
{
    internal class C_WebObject
    {
        /// <summary>
        /// Holds the escaped URL that was actually sent, not the caller's original string.
        /// </summary>
        protected string sRequestData = "";
        protected string sResponseData = "";
        protected string sWebException = "";

        public C_WebObject()
        {
            sRequestData = "";
            sResponseData = "";
            sWebException = "";
        }

        /// <summary>
        /// Returns true only when the whole response was read; callers then use sResponseData, or
        /// sWebException after a false result.
        /// </summary>
        public bool WebClientRequest(string sConnectString)
        {
            C_Log.Print("Userbuy Web:" + sConnectString);
            sRequestData = "";
            sResponseData = "";
            sWebException = "";


            // EscapeUriString percent-encodes characters not allowed in a URI, so a space becomes
            // %20. It leaves reserved characters such as ? and & alone, so query separators
            // survive.
            sRequestData = Uri.EscapeUriString(sConnectString);
            try
            {
                WebRequest req = WebRequest.Create(sRequestData);
                // Set values for the request back
                req.Method = "POST";
                // The body is empty, so ContentLength is 0 and only the URL carries data.
                string postData = "";
                byte[] byteArray = Encoding.UTF8.GetBytes(postData);
                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = byteArray.Length;

                //// Get the request stream.
                Stream dataStream = req.GetRequestStream();

                // Write the data to the request stream.
                dataStream.Write(byteArray, 0, byteArray.Length);

                // Close the Stream object.
                dataStream.Close();



                // GetResponse completes the request and throws WebException on network failures
                // and on HTTP error replies.
                WebResponse result = req.GetResponse();

                // Get the stream containing content returned by the server.
                dataStream = result.GetResponseStream();
                // Open the stream using a StreamReader for easy access.
                StreamReader reader = new StreamReader(dataStream);
                // Read the content.
                string responseFromServer = reader.ReadToEnd();
                // Clean up the streams.
                reader.Close();
                dataStream.Close();
                result.Close();
                // HtmlDecode turns entities in the reply back into characters, for example &amp;
                // into &.
                sResponseData = WebUtility.HtmlDecode(responseFromServer);
            }
            catch (WebException ex)
            {
                // Each status is stored under its own enum name; HTTP error replies such as 404
                // arrive here as ProtocolError.
                switch (ex.Status)
                {
                    case WebExceptionStatus.CacheEntryNotFound:
                        sWebException = "CacheEntryNotFound";
                        break;
                    case WebExceptionStatus.ConnectFailure:
                        sWebException = "ConnectFailure";
                        break;
                    case WebExceptionStatus.ConnectionClosed:
                        sWebException = "ConnectionClosed";
                        break;
                    case WebExceptionStatus.KeepAliveFailure:
                        sWebException = "KeepAliveFailure";
                        break;
                    case WebExceptionStatus.MessageLengthLimitExceeded:
                        sWebException = "MessageLengthLimitExceeded";
                        break;
                    case WebExceptionStatus.NameResolutionFailure:
                        sWebException = "NameResolutionFailure";
                        break;
                    case WebExceptionStatus.Pending:
                        sWebException = "Pending";
                        break;
                    case WebExceptionStatus.PipelineFailure:
                        sWebException = "PipelineFailure";
                        break;
                    case WebExceptionStatus.ProtocolError:
                        sWebException = "ProtocolError";
                        break;
                    case WebExceptionStatus.ProxyNameResolutionFailure:
                        sWebException = "ProxyNameResolutionFailure";
                        break;
                    case WebExceptionStatus.ReceiveFailure:
                        sWebException = "ReceiveFailure";
                        break;
                    case WebExceptionStatus.RequestCanceled:
                        sWebException = "RequestCanceled";
                        break;
                    case WebExceptionStatus.RequestProhibitedByCachePolicy:
                        sWebException = "RequestProhibitedByCachePolicy";
                        break;
                    case WebExceptionStatus.RequestProhibitedByProxy:
                        sWebException = "RequestProhibitedByProxy";
                        break;
                    case WebExceptionStatus.SecureChannelFailure:
                        sWebException = "SecureChannelFailure";
                        break;
                    case WebExceptionStatus.SendFailure:
                        sWebException = "SendFailure";
                        break;
                    case WebExceptionStatus.ServerProtocolViolation:
                        sWebException = "ServerProtocolViolation";
                        break;
                    case WebExceptionStatus.Success:
                        sWebException = "Success";
                        break;
                    case WebExceptionStatus.Timeout:
                        sWebException = "Timeout";
                        break;
                    case WebExceptionStatus.TrustFailure:
                        sWebException = "TrustFailure";
                        break;
                    case WebExceptionStatus.UnknownError:
                        sWebException = "UnknownError";
                        break;
                }
                C_Log.Print("Userbuy Ex:" + sWebException);

                return false;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes into a MemoryStream and decodes its bytes as UTF-8; T must be a type
        /// DataContractJsonSerializer accepts, or WriteObject throws.
        /// </summary>
        protected static string JsonSerializer<T>(T t)
        {
            var ser = new DataContractJsonSerializer(typeof(T));
            var ms = new MemoryStream();
            ser.WriteObject(ms, t);
            string jsonString = Encoding.UTF8.GetString(ms.ToArray());
            ms.Close();
            return jsonString;
        }

        /// <summary>
        /// Reverse of JsonSerializer: the text is encoded to UTF-8 and read back as T, and
        /// malformed JSON makes ReadObject throw SerializationException.
        /// </summary>
        protected static T JsonDeserialize<T>(string jsonString)
        {
            var ser = new DataContractJsonSerializer(typeof(T));
            var ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            T obj = (T)ser.ReadObject(ms);
            return obj;
        }
    }
}
