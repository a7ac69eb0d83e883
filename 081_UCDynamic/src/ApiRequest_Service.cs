using System.Net;

namespace UC_Dynamic
{
    /// <summary>
    /// The signed POST of the top support articles (Query_TrobleShooting): the settings of
    /// AwsApiGatewayRequestParameters_Trobleshooting, the JSON body in JsonData, and type, language
    /// and product line as headers named by Param1 to Param3.
    /// </summary>
    class ApiRequest_TrobleShooting
    {
        internal AwsApiGatewayRequestParameters_Trobleshooting AwsApiGatewayRequest;

        /// <summary>A null argument gets the default settings.</summary>
        internal ApiRequest_TrobleShooting(AwsApiGatewayRequestParameters_Trobleshooting request = null)
        {
            AwsApiGatewayRequest = request ?? new AwsApiGatewayRequestParameters_Trobleshooting();
        }

        /// <summary>Sends the request; GetResponse throws WebException on a non-success status or a timeout.</summary>
        internal WebResponse GetPostResponse(string type, string lang, string product_line)
        {
            var p = AwsApiGatewayRequest;
            return AwsApiGatewayPost.Create(p.Host, p.AccessKey, p.SecretKey, p.Region, p.Service, p.AbsolutePath, p.QueryString,
                p.RequestUrl, p.RequestMethod, p.xApiKey, p.Algorithm, p.SessionToken, p.AdditionalHeaders, p.RequestTimeout, p.JsonData,
                new[] { p.Param1, p.Param2, p.Param3 }, new[] { type, lang, product_line }).GetResponse();
        }
    }

    /// <summary>
    /// The signed POST of the hotline and service-location queries (UC_Hotline, UC_ServiceLocation):
    /// the settings of AwsApiGatewayRequestParameters_ServiceLoaction, the JSON body in JsonData,
    /// and the query's type, action, category, state, lang, country and city as headers of those
    /// names, each only when not empty (as 045's ApiRequest_ServiceLocation sends them, with lang).
    /// </summary>
    class ApiRequest_ServiceLocation_CU
    {
        internal AwsApiGatewayRequestParameters_ServiceLoaction AwsApiGatewayRequest;

        /// <summary>A null argument gets the default settings.</summary>
        internal ApiRequest_ServiceLocation_CU(AwsApiGatewayRequestParameters_ServiceLoaction request = null)
        {
            AwsApiGatewayRequest = request ?? new AwsApiGatewayRequestParameters_ServiceLoaction();
        }

        internal WebResponse GetPostResponse(string type, string action, string category, string state, string lang)
        {
            return GetPostResponse(type, action, category, state, lang, null, null);
        }

        internal WebResponse GetPostResponse(string type, string action, string category, string state, string country, string city)
        {
            return GetPostResponse(type, action, category, state, null, country, city);
        }

        /// <summary>Sends the request; GetResponse throws WebException on a non-success status or a timeout.</summary>
        internal WebResponse GetPostResponse(string type, string action, string category, string state, string lang, string country, string city)
        {
            var p = AwsApiGatewayRequest;
            return AwsApiGatewayPost.Create(p.Host, p.AccessKey, p.SecretKey, p.Region, p.Service, p.AbsolutePath, p.QueryString,
                p.RequestUrl, p.RequestMethod, p.xApiKey, p.Algorithm, p.SessionToken, p.AdditionalHeaders, p.RequestTimeout, p.JsonData,
                new[] { "type", "action", "category", "state", "lang", "country", "city" },
                new[] { type, action, category, state, lang, country, city }).GetResponse();
        }
    }
}
