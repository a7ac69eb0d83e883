using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace AWS_Query
{
    /// <summary>
    /// A POST to the update service's API Gateway, signed with AWS Signature Version 4 from the
    /// parameters in AwsApiGatewayRequest.
    /// </summary>
    internal class ApiRequest
    {
        internal AwsApiGatewayRequestParameters AwsApiGatewayRequest { get; }

        internal ApiRequest(AwsApiGatewayRequestParameters parameters)
        {
            AwsApiGatewayRequest = parameters ?? new AwsApiGatewayRequestParameters();
        }

        /// <summary>
        /// Sends JsonData with product title, country code and type also in the query string (under
        /// the parameter names Param1..3) and returns the service's response.
        /// </summary>
        internal WebResponse GetPostResponse(string product_title, string country_code, string type, string os)
        {
            AwsApiGatewayRequestParameters p = AwsApiGatewayRequest;
            p.QueryString = string.Join("&", new[]
            {
                Uri.EscapeDataString(p.Param1_product_title) + "=" + Uri.EscapeDataString(product_title ?? ""),
                Uri.EscapeDataString(p.Param2_country_code) + "=" + Uri.EscapeDataString(country_code ?? ""),
                Uri.EscapeDataString(p.Param3_type) + "=" + Uri.EscapeDataString(type ?? ""),
            }.OrderBy(x => x, StringComparer.Ordinal));

            byte[] body = Encoding.UTF8.GetBytes(p.JsonData ?? "");
            DateTime now = DateTime.UtcNow;
            string amzDate = now.ToString("yyyyMMdd'T'HHmmss'Z'", System.Globalization.CultureInfo.InvariantCulture);
            string dateStamp = now.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(p.RequestUrl + "?" + p.QueryString);
            request.Method = p.RequestMethod;
            request.ContentType = "application/json";
            if (p.RequestTimeout.HasValue)
                request.Timeout = p.RequestTimeout.Value;
            request.Headers["X-Amz-Date"] = amzDate;
            if (!string.IsNullOrEmpty(p.SessionToken))
                request.Headers["X-Amz-Security-Token"] = p.SessionToken;
            if (!string.IsNullOrEmpty(p.xApiKey))
                request.Headers["x-api-key"] = p.xApiKey;
            request.Headers["Authorization"] = Authorization(p, body, amzDate, dateStamp);

            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            return request.GetResponse();
        }

        /// <summary>
        /// The Authorization header of Signature Version 4 over method, path, query, the signed
        /// headers (content-type, host, x-amz-date) and the body's hash.
        /// </summary>
        internal static string Authorization(AwsApiGatewayRequestParameters p, byte[] body, string amzDate, string dateStamp)
        {
            const string signedHeaders = "content-type;host;x-amz-date";
            string canonicalRequest = string.Join("\n",
                p.RequestMethod,
                p.AbsolutePath,
                p.QueryString,
                "content-type:application/json",
                "host:" + p.Host,
                "x-amz-date:" + amzDate,
                "",
                signedHeaders,
                Hex(Sha256(body)));
            string scope = $"{dateStamp}/{p.Region}/{p.Service}/aws4_request";
            string stringToSign = string.Join("\n", p.Algorithm, amzDate, scope, Hex(Sha256(Encoding.UTF8.GetBytes(canonicalRequest))));

            byte[] key = Hmac(Encoding.UTF8.GetBytes("AWS4" + p.SecretKey), dateStamp);
            key = Hmac(key, p.Region);
            key = Hmac(key, p.Service);
            key = Hmac(key, "aws4_request");
            string signature = Hex(Hmac(key, stringToSign));

            return $"{p.Algorithm} Credential={p.AccessKey}/{scope}, SignedHeaders={signedHeaders}, Signature={signature}";
        }

        private static byte[] Sha256(byte[] data)
        {
            using (SHA256 sha = SHA256.Create())
                return sha.ComputeHash(data);
        }

        private static byte[] Hmac(byte[] key, string data)
        {
            using (HMACSHA256 hmac = new HMACSHA256(key))
                return hmac.ComputeHash(Encoding.UTF8.GetBytes(data));
        }

        private static string Hex(byte[] data)
        {
            return string.Concat(data.Select(b => b.ToString("x2")));
        }
    }
}
