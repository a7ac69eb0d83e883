using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

namespace Suite.Tests
{
    // The plug-in's AssemblyName (UC_Contact Us) has a space, so the test project cannot alias it (other
    // parts share the namespace UC_Dynamic): types by reflection. PluginClass, DataCenter and the pages
    // (main menu, hotline, service location, Quick Assist) need WPF, which Mono lacks; they are read
    // through. What runs here is the signed GET of the service-location search and the log.
    public class UCDynamic059_Tests
    {
        static Type T(string name)
        {
            return UCDynamic045_Tests.Asm.GetType(name, true);
        }

        static dynamic Getsign(string url)
        {
            return T("UC_Dynamic.Cs_Get_List").GetMethod("Getsign").Invoke(null, new object[] { url });
        }

        [Fact]
        public async Task Signed_get_gives_the_body_or_the_refusal_message_with_the_status()
        {
            using (HttpListener listener = UCDynamic045_Tests.Listen(out string url))
            {
                var served = UCDynamic045_Tests.Serve(listener, 200, "[{\"1\":\"Taiwan\"}]");
                dynamic status = Getsign(url + "?type=Service Location&action=get_countries");
                Assert.Equal(200, status.StatusCode);
                Assert.Equal("[{\"1\":\"Taiwan\"}]", status.Message);
                Assert.Matches("^AWS4-HMAC-SHA256 Credential=<ACCESS_KEY_ID>/" + DateTime.UtcNow.ToString("yyyyMMdd")
                    + "/us-west-2/execute-api/aws4_request, SignedHeaders=host;x-amz-date, Signature=[0-9a-f]{64}$",
                    (await served).Item1["Authorization"]);

                served = UCDynamic045_Tests.Serve(listener, 403, "{\"message\":\"Signature is now earlier than allowed\"}");
                status = Getsign(url + "?type=Service Location&action=get_list&category=nb&state=Asia&country=1&city=Taipei");
                Assert.Equal(403, status.StatusCode);
                Assert.Equal("Signature is now earlier than allowed", status.Message);
            }
        }
    }
}
