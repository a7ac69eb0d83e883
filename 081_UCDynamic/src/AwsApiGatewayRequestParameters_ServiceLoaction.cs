/*
 * Carries request settings for the /production/service-location path, with the same path and first
 * five parameter names as the HotLine class plus a sixth, category. Each property can be set on
 * its own with no checks.
 */
namespace UC_Dynamic
{
    class AwsApiGatewayRequestParameters_ServiceLoaction
    {
        internal string Host { get; set; } = "webservice.vendor.example";
        internal string AccessKey { get; set; } = "YOUR_ACCESS_KEY";
        internal string SecretKey { get; set; } = "YOUR_SECRET_KEY";
        internal string Region { get; set; } = "us-west-2";
        internal string Service { get; set; } = "execute-api";
        internal string AbsolutePath { get; set; } = "/production/service-location";
        internal string RequestUrl { get; set; } = "https://webservice.vendor.example/production/service-location";
        internal string RequestMethod { get; set; } = "POST";
        internal string Param1 { get; set; } = "type";
        internal string Param2 { get; set; } = "action";
        internal string Param3 { get; set; } = "state";
        internal string Param4 { get; set; } = "country";
        internal string Param5 { get; set; } = "city";
        internal string Param6 { get; set; } = "category";
        internal string ApiKey { get; set; } = "";
        internal string xApiKey { get; set; } = "";
        internal string JsonData { get; set; } = "";
        internal string QueryString { get; set; } = "";
        /// <summary>
        /// Nullable, so a caller can clear it; the class gives no unit or meaning to 20000 itself.
        /// </summary>
        internal int? RequestTimeout { get; set; } = 20000;
        internal string AdditionalHeaders { get; set; } = "";
        internal string SessionToken { get; set; } = "";
        /// <summary>
        /// AWS4-HMAC-SHA256 names AWS Signature Version 4, whose credential scope is built from a
        /// region and a service such as execute-api.
        /// </summary>
        internal string Algorithm { get; set; } = "AWS4-HMAC-SHA256";     //Use SHA256 and not SHA1:
    }
}
