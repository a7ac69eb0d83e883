/*
 * Holds the settings for one signed POST to an API Gateway endpoint as internal properties with
 * defaults: host, region, signing service, path, full URL, five parameter names, timeout and
 * signing algorithm. The class has no logic, so each value is read exactly as its creator last set
 * it.
 */
namespace UC_Dynamic
{
    class AwsApiGatewayRequestParameters_HotLine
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
        internal string ApiKey { get; set; } = "";
        internal string xApiKey { get; set; } = "";
        internal string JsonData { get; set; } = "";
        internal string QueryString { get; set; } = "";
        internal int? RequestTimeout { get; set; } = 20000;
        internal string AdditionalHeaders { get; set; } = "";
        internal string SessionToken { get; set; } = "";
        internal string Algorithm { get; set; } = "AWS4-HMAC-SHA256";     //Use SHA256 and not SHA1:
    }
}
