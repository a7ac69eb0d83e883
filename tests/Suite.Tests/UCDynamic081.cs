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
    // POSTs its queries send (FAQ search, top support articles, hotline/service location), against a
    // loopback listener standing in for the vendor's web service.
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

        [Fact]
        public async Task Top_articles_post_sends_type_language_and_product_line()
        {
            using (HttpListener listener = UCDynamic045_Tests.Listen(out string url))
            {
                var served = UCDynamic045_Tests.Serve(listener, 200, "[{\"title\":\"t\"}]");
                var request = new Svc.ApiRequest_TrobleShooting(null);
                request.AwsApiGatewayRequest.RequestUrl = url;
                request.AwsApiGatewayRequest.JsonData = "{\"jsonAPI\":\"Top6\"}";
                Assert.Equal("[{\"title\":\"t\"}]", Read(request.GetPostResponse("Top6", "tw", "nb")));
                var (headers, _) = await served;
                Assert.Equal(new[] { "Top6", "tw", "nb" }, new[] { "type", "lang", "product_line" }.Select(h => headers[h]));
            }
        }

        [Fact]
        public async Task Hotline_and_service_location_posts_put_language_country_and_city_in_their_own_headers()
        {
            string[] names = { "type", "action", "category", "state", "lang", "country", "city" };
            using (HttpListener listener = UCDynamic045_Tests.Listen(out string url))
            {
                var request = new Svc.ApiRequest_ServiceLocation_CU();
                request.AwsApiGatewayRequest.RequestUrl = url;
                request.AwsApiGatewayRequest.JsonData = "{}";

                var served = UCDynamic045_Tests.Serve(listener, 200, "[]");
                Read(request.GetPostResponse("Hotline", "get_list", "nb", "Asia", "cn"));
                var (hotline, _) = await served;
                Assert.Equal(new[] { "Hotline", "get_list", "nb", "Asia", "cn", null, null }, names.Select(h => hotline[h]));

                served = UCDynamic045_Tests.Serve(listener, 200, "[]");
                Read(request.GetPostResponse("Service Location", "get_list", "nb", "Asia", "1", "Taipei"));
                var (location, _) = await served;
                Assert.Equal(new[] { "Service Location", "get_list", "nb", "Asia", null, "1", "Taipei" }, names.Select(h => location[h]));
            }
        }
    }
}
