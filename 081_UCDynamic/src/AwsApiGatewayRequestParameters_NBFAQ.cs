/*
 * Holds the same kind of request settings as the HotLine class, but for the /production/helpdesk
 * path and with three parameter names instead of five. All members are plain auto-properties, so
 * nothing here checks a value or ties one value to another.
 */
namespace UC_Dynamic
{
    class AwsApiGatewayRequestParameters_NBFAQ
    {
        internal string Host { get; set; } = "webservice.vendor.example";
        internal string AccessKey { get; set; } = "YOUR_ACCESS_KEY";
        internal string SecretKey { get; set; } = "YOUR_SECRET_KEY";
        internal string Region { get; set; } = "us-west-2";
        internal string Service { get; set; } = "execute-api";
        internal string AbsolutePath { get; set; } = "/production/helpdesk";
        internal string RequestUrl { get; set; } = "https://webservice.vendor.example/production/helpdesk";
        internal string RequestMethod { get; set; } = "POST";
        internal string Param1 { get; set; } = "product_name";
        internal string Param2 { get; set; } = "lang";
        internal string Param3 { get; set; } = "keyword";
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
