using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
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
    /// A POST to the support web service's gateway signed with AWS Signature Version 4 the way
    /// ApiRequest_ServiceLocation (045) signs it: signed headers content-type, host, x-amz-date and
    /// x-api-key over the SHA-256 of the JSON body. The request headers named in HeaderNames carry
    /// the non-empty HeaderValues; they are not signed.
    /// </summary>
    static class AwsApiGatewayPost
    {
        private const string ContentType = "application/json";
        private const string SignedHeaders = "content-type;host;x-amz-date;x-api-key";
        private const int Timeout = 30000;

        internal static WebRequest Create(string Host, string AccessKey, string SecretKey, string Region, string Service,
            string AbsolutePath, string QueryString, string RequestUrl, string RequestMethod, string xApiKey, string Algorithm,
            string SessionToken, string AdditionalHeaders, int? RequestTimeout, string JsonData, string[] HeaderNames, string[] HeaderValues)
        {
            string method = string.IsNullOrEmpty(RequestMethod) ? "POST" : RequestMethod;
            string body = JsonData ?? "";
            DateTime now = DateTime.UtcNow;
            string datestamp = now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            string timestamp = now.ToString("yyyyMMddTHHmmssZ", CultureInfo.InvariantCulture);
            string payloadHash = HexEncode(Sha256(Encoding.UTF8.GetBytes(body)));

            var headers = new SortedDictionary<string, string>
            {
                { "content-type", ContentType },
                { "host", Host ?? "" },
                { "x-amz-date", timestamp },
                { "x-api-key", xApiKey ?? "" }
            };
            string canonicalHeaders = string.Join("\n", headers.Select(x => x.Key + ":" + x.Value.Trim())) + "\n";
            string canonicalRequest = method + "\n" + AbsolutePath + "\n" + QueryString + "\n" + canonicalHeaders + "\n" + SignedHeaders + "\n" + payloadHash;
            string credentialScope = datestamp + "/" + Region + "/" + Service + "/aws4_request";
            string stringToSign = Algorithm + "\n" + timestamp + "\n" + credentialScope + "\n" + HexEncode(Sha256(Encoding.UTF8.GetBytes(canonicalRequest)));

            byte[] key = HmacSha256(Encoding.UTF8.GetBytes("AWS4" + SecretKey), datestamp);
            key = HmacSha256(key, Region);
            key = HmacSha256(key, Service);
            key = HmacSha256(key, "aws4_request");
            string signature = HexEncode(HmacSha256(key, stringToSign));

            var request = WebRequest.Create(RequestUrl);
            request.Timeout = RequestTimeout ?? Timeout;
            request.Method = method;
            request.ContentType = ContentType;
            request.Headers.Add("X-Amz-date", timestamp);
            request.Headers.Add("Authorization", Algorithm + " Credential=" + AccessKey + "/" + credentialScope +
                ", SignedHeaders=" + SignedHeaders + ", Signature=" + signature);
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

        private static byte[] Sha256(byte[] Data)
        {
            using (var sha = SHA256.Create())
                return sha.ComputeHash(Data);
        }

        private static byte[] HmacSha256(byte[] Key, string Data)
        {
            using (var hmac = new HMACSHA256(Key))
                return hmac.ComputeHash(Encoding.UTF8.GetBytes(Data));
        }

        private static string HexEncode(byte[] Bytes)
        {
            return BitConverter.ToString(Bytes).Replace("-", string.Empty).ToLowerInvariant();
        }
    }
}
