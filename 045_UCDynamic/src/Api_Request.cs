/*
 * Builds HTTP requests to an API Gateway endpoint and signs them with AWS Signature Version 4. The
 * constructor fills defaults into one shared parameter object, and every later step reads from it.
 * GetPostResponse calls GetPostRequest, which hashes the JSON body, signs it with one captured UTC
 * time, adds the headers, writes the body and returns the request. Calling GetResponse on that
 * request then sends it. Sign builds the canonical request and the string to sign, then chains
 * HMAC-SHA256 to derive the signing key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace UC_Dynamic
{
    class ApiRequest_ServiceLocation
    {
        private const string ContentType = "application/json";
        private const string SignedHeaders = "content-type;host;x-amz-date;x-api-key";
        private const string DateTimeFormat = "yyyyMMddTHHmmssZ"; // ISO 8601
        private const string DateFormat     = "yyyyMMdd";

        private const int Timeout           = 30000;

        /// <summary>
        /// Shared by every method here. The constructor changes it in place, so a caller's object
        /// gets the defaults written into it.
        /// </summary>
        internal AwsApiGatewayRequestParameters_ServiceLoaction AwsApiGatewayRequest;

        /// <summary>
        /// A null argument gets a new default object. A null or empty RequestMethod becomes "POST",
        /// and a null or empty ApiKey becomes an empty string.
        /// </summary>
        internal ApiRequest_ServiceLocation(AwsApiGatewayRequestParameters_ServiceLoaction request = null)
        {
            if (request != null)
            {
                AwsApiGatewayRequest = request;
            }
            else
            {
                AwsApiGatewayRequest = new AwsApiGatewayRequestParameters_ServiceLoaction();
            }

            if (string.IsNullOrEmpty(AwsApiGatewayRequest.RequestMethod))
            {
                AwsApiGatewayRequest.RequestMethod = "POST";
            }

            if (string.IsNullOrEmpty(AwsApiGatewayRequest.ApiKey))
            {
                AwsApiGatewayRequest.ApiKey = "";
            }
        }

        internal WebResponse GetPostResponse(string type = null, string action = null, string state = null, string country = null, string city = null)
        {
            // Passes null as the category, so no category header is added.
            return GetPostRequest(type, action, null, state, country, city).GetResponse();
        }

        /// <summary>
        /// The service-location and hotline pages also pass the product category (Param6).
        /// </summary>
        internal WebResponse GetPostResponse(string type, string action, string category, string state, string country, string city)
        {
            return GetPostRequest(type, action, category, state, country, city).GetResponse();
        }

        internal WebRequest GetPostRequest(string type , string action, string category, string state, string country, string city )
        {
                // Hex SHA-256 of the UTF-8 body. The same string goes into the canonical request
                // and the x-amz-content-sha256 header, so both describe the same bytes.
                string RequestPayload = CreateRequestPayload(AwsApiGatewayRequest.JsonData);

                // Captured once so that the signed timestamp and the X-Amz-date header match to
                // the second.
                DateTime now = DateTime.UtcNow;

                string authorization = Sign(RequestPayload,
                    AwsApiGatewayRequest.RequestMethod, AwsApiGatewayRequest.AbsolutePath, AwsApiGatewayRequest.QueryString, now);

                var timestamp = now.ToString(DateTimeFormat, CultureInfo.InvariantCulture);


                var request = WebRequest.Create(AwsApiGatewayRequest.RequestUrl);

                // Timeout is in milliseconds. A null RequestTimeout falls back to 30 seconds.
                request.Timeout       = AwsApiGatewayRequest.RequestTimeout ?? Timeout;

                request.Method        = AwsApiGatewayRequest.RequestMethod;
                request.ContentType   = ContentType;

                // Headers
                request.Headers.Add("X-Amz-date", timestamp);
                request.Headers.Add("Authorization", authorization);
                request.Headers.Add("x-amz-content-sha256", RequestPayload);

                // type && action
                if (!string.IsNullOrEmpty(type) && !string.IsNullOrEmpty(action))
                {
                    // Sent only when both are non-empty. These headers and state, category, country and city
                    // are not in SignedHeaders, so they stay outside the signature.
                    request.Headers.Add("type", type);
                    request.Headers.Add("action", action);

                }

                if (!string.IsNullOrEmpty(category))
                    request.Headers.Add("category", category);

                if (!string.IsNullOrEmpty(state))
                    request.Headers.Add("state", state);

                if (!string.IsNullOrEmpty(country))
                    request.Headers.Add("country", country);

                if (!string.IsNullOrEmpty(city))
                    request.Headers.Add("city", city);

                if (!string.IsNullOrEmpty(AwsApiGatewayRequest.AdditionalHeaders))
                {
                    // For example, "a=1;b=2" adds two headers. An item such as "a=1=2" or an empty
                    // item from a trailing ';' does not split into exactly two parts, so it is
                    // skipped.
                    foreach (string headerPairString in AwsApiGatewayRequest.AdditionalHeaders.Split(';'))
                    {
                        var headerPairArray = headerPairString.Split('=');
                        if (headerPairArray.Count() == 2)
                        { // sanity check
                            request.Headers.Add(headerPairArray[0], headerPairArray[1]);
                        }
                    }
                }

                if (!string.IsNullOrEmpty(AwsApiGatewayRequest.SessionToken))
                {
                    request.Headers.Add("X-Amz-Security-Token", AwsApiGatewayRequest.SessionToken);
                }

                var bytes = ToBytes(AwsApiGatewayRequest.JsonData);
                // ContentLength must be set before GetRequestStream is called. The body is written
                // here, so the returned request is ready for GetResponse. A null JsonData throws
                // in ToBytes.
                request.ContentLength = bytes.Length;
                using (var requestStream = request.GetRequestStream())
                {
                    requestStream.Write(bytes, 0, bytes.Length);
                    requestStream.Close();
                }

               return request;
        }

        internal string CreateRequestPayload(string jsonString)
        {
            return HexEncode(Hash(ToBytes(jsonString)));
        }

        internal string Sign(string hashedRequestPayload,
            string requestMethod, string canonicalUri, string canonicalQueryString, DateTime now)
        {
            // now is also the request's X-Amz-date, so the signed time and the sent one agree.
            var datestamp = now.ToString(DateFormat, CultureInfo.InvariantCulture);
            var requestTimeStamp = now.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
            // Gives "date/region/service/aws4_request". It must match the Credential part of the
            // header built below.
            var credentialScope = datestamp + "/" + AwsApiGatewayRequest.Region + "/"
                                  + AwsApiGatewayRequest.Service + "/" + "aws4_request";
            // Sorting the keys gives content-type, host, x-amz-date, x-api-key, the same order as
            // SignedHeaders. The canonical headers and the signed list must agree.
            var headers = new SortedDictionary<string, string> {
            { "content-type", ContentType },
            { "host", AwsApiGatewayRequest.Host },
            { "x-amz-date", requestTimeStamp },
            { "x-api-key", AwsApiGatewayRequest.xApiKey }
            };

            // Each header becomes "name:trimmed-value" on its own line, ending with a newline. The
            // extra "\n" in the canonical request then leaves a blank line. A null Host or xApiKey
            // throws on Trim.
            var canonicalHeaders = string.Join("\n", headers.Select(x => x.Key.ToLowerInvariant() + ":" + x.Value.Trim())) + "\n";

            var canonicalRequest = requestMethod + "\n" + canonicalUri + "\n" + canonicalQueryString + "\n" +
                canonicalHeaders + "\n" + SignedHeaders + "\n" + hashedRequestPayload;

            // The canonical request is hashed and hex-encoded before it is placed in the string to
            // sign.
            var hashedCanonicalRequest = HexEncode(Hash(ToBytes(canonicalRequest)));

            var stringToSign = AwsApiGatewayRequest.Algorithm + "\n" + requestTimeStamp + "\n" + credentialScope + "\n" + hashedCanonicalRequest;

            // The secret key never goes into the request. Only the HMAC chain derived from it is
            // used.
            var signingKey = GetSignatureKey(AwsApiGatewayRequest.SecretKey, datestamp, AwsApiGatewayRequest.Region, AwsApiGatewayRequest.Service);

            var signature = HexEncode(HmacSha256(stringToSign, signingKey));

            var authorizationHeader = AwsApiGatewayRequest.Algorithm + " "
                + "Credential=" + AwsApiGatewayRequest.AccessKey + "/" + datestamp + "/"
                + AwsApiGatewayRequest.Region + "/" + AwsApiGatewayRequest.Service + "/" + "aws4_request, "
                  + "SignedHeaders=" + SignedHeaders + ", "
                + "Signature=" + signature;

            return authorizationHeader;
        }

        private byte[] GetSignatureKey(string key, string dateStamp, string regionName, string serviceName)
        {
            // Each HMAC output becomes the key for the next step: date, then region, then service,
            // then the fixed "aws4_request". The result is only valid for that day, region and
            // service.
            byte[] kDate    = HmacSha256(dateStamp, ToBytes("AWS4" + key));
            byte[] kRegion  = HmacSha256(regionName, kDate);
            byte[] kService = HmacSha256(serviceName, kRegion);
            byte[] kSigning = HmacSha256("aws4_request", kService);

            return kSigning;
        }

        private byte[] ToBytes(string str)
        {
            return System.Text.Encoding.UTF8.GetBytes(str.ToCharArray());
        }

        private string HexEncode(byte[] bytes)
        {
            // For example, bytes 0xAB,0x01 give "AB-01", which becomes "ab01". Signature V4
            // expects lowercase hex.
            return BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
        }

        private byte[] Hash(byte[] bytes)
        {
            return SHA256.Create().ComputeHash(bytes);
        }

        private byte[] HmacSha256(string data, byte[] key)
        {
            return new HMACSHA256(key).ComputeHash(ToBytes(data));
        }
    }
}
