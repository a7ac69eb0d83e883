/*
 * Bundles the inputs for one signed call to an API Gateway endpoint: host, credentials, region,
 * service, path, full URL, HTTP method and the names of three request parameters, plus an optional
 * body, query string, headers, session token and timeout. Each value is a settable property with a
 * default, so a caller overrides only what differs.
 */
using System;
using System.Net;
using System.Security.Cryptography;

namespace AWS_Query
{
    // AWS Signature Version 4 for API Gateway
    // https://learn.microsoft.com/en-us/dotnet/framework/network-programming/sdk-for-authenticating-aws-api-gateway-requests
    // https://docs.aws.amazon.com/apigateway/latest/developerguide/create-api-resources-and-methods.html
    // https://docs.aws.amazon.com/apigateway/latest/developerguide/aws-api-gateway.html
    internal class AwsApiGatewayRequestParameters
    {
        internal string Host { get; set; } = "webservice.example";
        internal string AccessKey { get; set; } = "<ACCESS_KEY>";
        internal string SecretKey { get; set; } = "<SECRET_KEY>";
        /// <summary>
        /// Region and Service make up the credential scope in the Signature Version 4 string to
        /// sign, so they must match the endpoint.
        /// </summary>
        internal string Region { get; set; } = "us-west-2";
        internal string Service { get; set; } = "execute-api";
        internal string AbsolutePath { get; set; } = "/production/download";
        /// <summary>
        /// This URL must stay consistent with Host and AbsolutePath, because the signature covers
        /// the host header and the canonical path.
        /// </summary>
        internal string RequestUrl { get; set; } = "https://webservice.example/production/download";
        internal string RequestMethod { get; set; } = WebRequestMethods.Http.Post;
        internal string Param1_product_title { get; set; } = "product_title";
        internal string Param2_country_code { get; set; } = "country_code";
        internal string Param3_type { get; set; } = "type";

        internal string ApiKey { get; set; } = "";
        internal string xApiKey { get; set; } = "";
        internal string JsonData { get; set; } = "";
        internal string QueryString { get; set; } = "";
        /// <summary>
        /// The value is in milliseconds, so 20000 is 20 seconds.
        /// </summary>
        internal int? RequestTimeout { get; set; } = 20000;
        internal string AdditionalHeaders { get; set; } = "";
        internal string SessionToken { get; set; } = "";// Session token, if required (does not apply to all service endpoints).
        internal string Algorithm { get; set; } = "AWS4-HMAC-SHA256";
    }
}
