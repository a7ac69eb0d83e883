using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Suite.Tests
{
    // 045's classes are built into 059's plug-in (UC_Contact Us). Its AssemblyName has a space, so the
    // test project cannot alias it (other parts share the namespace UC_Dynamic): types by reflection.
    // The tiles (UC_Top4/Top6_Component) and Define_KnowledgeBase need WPF, which Mono lacks.
    public class UCDynamic045_Tests
    {
        internal static readonly Assembly Asm = Assembly.Load("UC_Contact Us");
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>A listener on a free loopback port standing in for the vendor's web service.</summary>
        internal static HttpListener Listen(out string url)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            url = $"http://127.0.0.1:{port}/production/service-location";
            return listener;
        }

        /// <summary>Answers one request with the status and body given; returns its headers and body.</summary>
        internal static async Task<(NameValueCollection, string)> Serve(HttpListener listener, int status, string reply)
        {
            HttpListenerContext context = await listener.GetContextAsync();
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            context.Response.StatusCode = status;
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
            return (context.Request.Headers, body);
        }

        static object Request(string url, string json)
        {
            Type type = Asm.GetType("UC_Dynamic.ApiRequest_ServiceLocation", true);
            object request = Activator.CreateInstance(type, Any, null, new object[] { null }, null);
            object parameters = type.GetField("AwsApiGatewayRequest", Any).GetValue(request);
            parameters.GetType().GetProperty("RequestUrl", Any).SetValue(parameters, url);
            parameters.GetType().GetProperty("JsonData", Any).SetValue(parameters, json);
            return request;
        }

        static WebResponse Post(object request, params string[] args)
        {
            MethodInfo method = request.GetType().GetMethods(Any).Single(m => m.Name == "GetPostResponse" && m.GetParameters().Length == args.Length);
            try
            {
                return (WebResponse)method.Invoke(request, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        [Fact]
        public async Task Service_location_post_is_signed_and_carries_the_query_in_body_and_headers()
        {
            string json = "{\"type\":\"Service Location\",\"action\":\"get_country\",\"category\":\"nb\",\"state\":\"Asia\"}";
            using (HttpListener listener = Listen(out string url))
            {
                var served = Serve(listener, 200, "[{\"9\":\"Australia\"}]");
                using (WebResponse response = Post(Request(url, json), "Service Location", "get_country", "nb", "Asia", null, null))
                {
                    Assert.Equal("[{\"9\":\"Australia\"}]", new StreamReader(response.GetResponseStream()).ReadToEnd());
                }
                var (headers, body) = await served;
                Assert.Equal(json, body);
                Assert.Equal(new[] { "Service Location", "get_country", "nb", "Asia", null },
                    new[] { "type", "action", "category", "state", "country" }.Select(h => headers[h]));
                string hash = BitConverter.ToString(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(json))).Replace("-", "").ToLowerInvariant();
                Assert.Equal(hash, headers["x-amz-content-sha256"]);
                Assert.Matches("^AWS4-HMAC-SHA256 Credential=YOUR_ACCESS_KEY/" + DateTime.UtcNow.ToString("yyyyMMdd")
                    + "/us-west-2/execute-api/aws4_request, SignedHeaders=content-type;host;x-amz-date;x-api-key, Signature=[0-9a-f]{64}$",
                    headers["Authorization"]);
            }
        }

        [Fact]
        public async Task Service_location_body_with_accents_goes_as_the_utf8_that_was_hashed()
        {
            string json = "{\"type\":\"Service Location\",\"action\":\"get_country\",\"state\":\"Zürich\"}";
            using (HttpListener listener = Listen(out string url))
            {
                var served = Serve(listener, 200, "[]");
                Post(Request(url, json), "Service Location", "get_country", null, null, null).Close();
                var (headers, body) = await served;
                Assert.Equal(json, body);
                Assert.Equal(BitConverter.ToString(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(body))).Replace("-", "").ToLowerInvariant(), headers["x-amz-content-sha256"]);
            }
        }

        [Fact]
        public async Task Hotline_query_refused_for_the_clock_throws_with_the_403_and_its_message_readable()
        {
            string refusal = "{\"message\":\"Signature expired: 20240101T000000Z is now earlier than 20240101T000500Z\"}";
            using (HttpListener listener = Listen(out string url))
            {
                var served = Serve(listener, 403, refusal);
                object request = Request(url, "{\"type\":\"Hotline\",\"action\":\"get_state\"}");
                var ex = Assert.Throws<WebException>(() => Post(request, "Hotline", "get_state", null, null, null));
                Assert.Contains("403", ex.Message);
                Assert.Equal(refusal, new StreamReader(ex.Response.GetResponseStream()).ReadToEnd());
                var (headers, _) = await served;
                Assert.Equal("get_state", headers["action"]);
                Assert.Null(headers["state"]);
            }
        }
    }
}
