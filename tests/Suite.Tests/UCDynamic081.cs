extern alias UC_Service;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xunit;
using Svc = UC_Service::UC_Dynamic;

namespace Suite.Tests
{
    // 081 (UC_Service, the Service page) keeps its state in DataCenter, which holds WPF pages, so the
    // page, the hotline and service-location dialogs are read through. What runs here: the signed
    // POST of its FAQ search, against a loopback listener standing in for the vendor's web service.
    public class UCDynamic081_Tests
    {
        static string Read(WebResponse response)
        {
            using (response)
                return new StreamReader(response.GetResponseStream()).ReadToEnd();
        }

        [Fact]
        public async Task Faq_search_post_is_signed_and_carries_the_search_in_body_and_headers()
        {
            string json = "{\"product_name\":\"GS66\",\"lang\":\"global\",\"keyword\":\"fan\"}";
            using (HttpListener listener = UCDynamic045_Tests.Listen(out string url))
            {
                var served = UCDynamic045_Tests.Serve(listener, 200, "[]");
                var request = new Svc.ApiRequest_NB_FAQ(null);
                request.AwsApiGatewayRequest.RequestUrl = url;
                request.AwsApiGatewayRequest.JsonData = json;
                Assert.Equal("[]", Read(request.GetPostResponse("GS66", "global", "fan")));

                var (headers, body) = await served;
                Assert.Equal(json, body);
                Assert.Equal(new[] { "GS66", "global", "fan" }, new[] { "product_name", "lang", "keyword" }.Select(h => headers[h]));
                Assert.Matches("^AWS4-HMAC-SHA256 Credential=YOUR_ACCESS_KEY/" + DateTime.UtcNow.ToString("yyyyMMdd")
                    + "/us-west-2/execute-api/aws4_request, SignedHeaders=content-type;host;x-amz-date;x-api-key, Signature=[0-9a-f]{64}$",
                    headers["Authorization"]);
            }
        }
    }
}
