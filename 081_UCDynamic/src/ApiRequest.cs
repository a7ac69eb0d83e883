using System;
using System.Globalization;
using System.Net;
using System.Text;

namespace UC_Dynamic
{
    /// <summary>
    /// The signed POST of the FAQ search (Query_NBFAQ): the settings of
    /// AwsApiGatewayRequestParameters_NBFAQ, the JSON body in JsonData, and product name, language
    /// and keyword as headers named by Param1 to Param3.
    /// </summary>
    class ApiRequest_NB_FAQ
    {
        internal AwsApiGatewayRequestParameters_NBFAQ AwsApiGatewayRequest;

        /// <summary>A null argument gets the default settings.</summary>
        internal ApiRequest_NB_FAQ(AwsApiGatewayRequestParameters_NBFAQ request = null)
        {
            AwsApiGatewayRequest = request ?? new AwsApiGatewayRequestParameters_NBFAQ();
        }

        /// <summary>Sends the request; GetResponse throws WebException on a non-success status or a timeout.</summary>
        internal WebResponse GetPostResponse(string product_name, string lang, string keyword)
        {
            var p = AwsApiGatewayRequest;
            return AwsApiGatewayPost.Create(p.Host, p.AccessKey, p.SecretKey, p.Region, p.Service, p.AbsolutePath, p.QueryString,
                p.RequestUrl, p.RequestMethod, p.xApiKey, p.Algorithm, p.SessionToken, p.AdditionalHeaders, p.RequestTimeout, p.JsonData,
                new[] { p.Param1, p.Param2, p.Param3 }, new[] { product_name, lang, keyword }).GetResponse();
        }
    }

    /// <summary>
    /// A POST to the support web service's gateway, signed by 045's ApiRequest_ServiceLocation
    /// (Sign over the SHA-256 of the JSON body). The body is written as UTF-8, the bytes it hashes.
    /// The request headers named in HeaderNames carry the non-empty HeaderValues; they are not signed.
    /// </summary>
    static class AwsApiGatewayPost
    {
        private const string ContentType = "application/json";
        private const int Timeout = 30000;

        internal static WebRequest Create(string Host, string AccessKey, string SecretKey, string Region, string Service,
            string AbsolutePath, string QueryString, string RequestUrl, string RequestMethod, string xApiKey, string Algorithm,
            string SessionToken, string AdditionalHeaders, int? RequestTimeout, string JsonData, string[] HeaderNames, string[] HeaderValues)
        {
            string method = string.IsNullOrEmpty(RequestMethod) ? "POST" : RequestMethod;
            string body = JsonData ?? "";
            var signer = new ApiRequest_ServiceLocation(new AwsApiGatewayRequestParameters_ServiceLoaction
            {
                Host = Host ?? "", AccessKey = AccessKey, SecretKey = SecretKey, Region = Region, Service = Service,
                xApiKey = xApiKey ?? "", Algorithm = Algorithm
            });
            DateTime now = DateTime.UtcNow;
            string payloadHash = signer.CreateRequestPayload(body);
            string authorization = signer.Sign(payloadHash, method, AbsolutePath, QueryString, now);
            string timestamp = now.ToString("yyyyMMddTHHmmssZ", CultureInfo.InvariantCulture);

            var request = WebRequest.Create(RequestUrl);
            request.Timeout = RequestTimeout ?? Timeout;
            request.Method = method;
            request.ContentType = ContentType;
            request.Headers.Add("X-Amz-date", timestamp);
            request.Headers.Add("Authorization", authorization);
            request.Headers.Add("x-amz-content-sha256", payloadHash);
            for (int i = 0; i < HeaderNames.Length; i++)
            {
                if (!string.IsNullOrEmpty(HeaderNames[i]) && !string.IsNullOrEmpty(HeaderValues[i]))
                    request.Headers.Add(HeaderNames[i], HeaderValues[i]);
            }
            // "name=value;name=value"; a pair without exactly one '=' is skipped.
            if (!string.IsNullOrEmpty(AdditionalHeaders))
            {
                foreach (string pair in AdditionalHeaders.Split(';'))
                {
                    string[] nameValue = pair.Split('=');
                    if (nameValue.Length == 2)
                        request.Headers.Add(nameValue[0], nameValue[1]);
                }
            }
            if (!string.IsNullOrEmpty(SessionToken))
                request.Headers.Add("X-Amz-Security-Token", SessionToken);

            byte[] bytes = Encoding.UTF8.GetBytes(body);
            request.ContentLength = bytes.Length;
            using (var stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            return request;
        }
    }
}
