using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;

namespace API_My_Device
{
    /// <summary>
    /// Represents a response received via the Simple Service Discovery Protocol.
    /// </summary>
    public class SsdpResponse
    {
        /// <summary>
        /// A list rather than a dictionary keeps the arrival order and allows repeated header
        /// names.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Instances come only from Parse.
        /// </summary>
        private SsdpResponse()
        {
        }

        /// <summary>
        /// Gets the version of the HTTP protocol used in the response.
        /// </summary>
        public string HttpVersion { get;private set; }

        /// <summary>
        /// Gets the HTTP status code of the response.
        /// </summary>
        public int StatusCode { get;private set; }

        /// <summary>
        /// Gets the text describing the reason for the <see cref="StatusCode">status code</see>.
        /// </summary>
        public string ReasonPhrase { get;private set; }

        /// <summary>
        /// Gets the response headers.
        /// </summary>
        public ReadOnlyCollection<KeyValuePair<string, string>> Headers => headers.AsReadOnly();

        /// <summary>
        /// Gets the endpoint from which the response was received.
        /// </summary>
        public IPEndPoint RemoteEndPoint { get; private set; }

        public override string ToString()
        {
            // The "st" name matches in any case. When it is missing, the default pair's Value is
            // null, hence the fallback text.
            string serviceType = headers.FirstOrDefault(h => h.Key.ToLowerInvariant() == "st").Value ?? "Unknown service type";
            return (RemoteEndPoint?.Address.ToString() ?? "Unknown endpoint") + " -> " + serviceType;
        }

        /// <summary>
        /// Parses the specified data as an SSDP response.
        /// </summary>
        /// <param name="data">The string containing the SSDP response received from the device.</param>
        /// <returns>The parsed response as an instance of the <see cref="SsdpResponse"/> class.</returns>
        public static SsdpResponse Parse(string data)
        {
            SsdpResponse response = new SsdpResponse();

            // Any malformed input returns null instead of throwing: null data, a status line with
            // fewer than three parts, a non-numeric code, or a header line without a colon.
            try
            {
                // Only CRLF separates lines; bare LF endings are not split.
                var rawMessage = new List<string>(data.Split(new[] { "\r\n" }, StringSplitOptions.None));

                var httpStatus = rawMessage[0].Split(' ');
                response.HttpVersion = httpStatus[0];
                response.StatusCode = int.Parse(httpStatus[1]);
                // Only the third word is kept, so "HTTP/1.1 404 Not Found" gives "Not".
                response.ReasonPhrase = httpStatus[2];

                for (int i = 1; i < rawMessage.Count; i++)
                {
                    // A blank line ends the headers; anything after it is ignored.
                    if (rawMessage[i].Length == 0)
                    {
                        break;
                    }

                    // Split at the first colon only, so values that contain colons, such as URLs
                    // with ports, stay whole.
                    var header = rawMessage[i].Split(new[] { ':' }, 2);
                    response.headers.Add(new KeyValuePair<string, string>(header[0].Trim(), header[1].Trim()));
                }
            }
            catch (Exception)
            {
                return null;
            }

            return response;
        }
    }
}
