using System;
using System.Collections;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

namespace Suite.Tests
{
    // 022's plug-in (UC_Knowledge Base) shares the namespace UC_Dynamic with other parts and its
    // AssemblyName has a space: types by reflection. The page and PluginClass need WPF, which Mono
    // lacks; they are read through. What runs here is the page's search: the language code, the signed
    // FAQ query and the title clean-up.
    public class UCDynamic022_Tests
    {
        static readonly Assembly Asm = Assembly.Load("UC_Knowledge Base");
        const BindingFlags Any = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        static object Call(string name, params object[] args)
        {
            return Asm.GetType("UC_Dynamic.Cfunction", true).GetMethod(name, Any).Invoke(null, args);
        }

        static void SetUrl(string url)
        {
            Asm.GetType("UC_Dynamic.DataCenter", true).GetField("FAQ_Url", Any).SetValue(null, url);
        }

        [Fact]
        public async Task Search_sends_a_signed_get_in_the_display_language_and_lists_the_articles()
        {
            using (HttpListener listener = UCDynamic045_Tests.Listen(out string url))
            {
                SetUrl(url);
                var served = UCDynamic045_Tests.Serve(listener, 200,
                    "[{\"title\":\"<b>Wi-Fi</b> drops\",\"publishdate\":\"2024-01-02\",\"url\":\"https://faq.example/1\"}]");
                string lang = (string)Call("ChangeToSelectedLanguage", 1028u);
                IList faqs = (IList)Call("QueryServer", "common", lang, "wi fi");

                Assert.StartsWith("AWS4-HMAC-SHA256 Credential=", (await served).Item1["Authorization"]);
                dynamic faq = Assert.Single(faqs);
                Assert.Equal("Wi-Fi drops", Call("StripHTML", (string)faq.title));
                Assert.Equal("2024-01-02", faq.publishdate);
                Assert.Equal("https://faq.example/1", faq.url);
            }
        }

        [Fact]
        public async Task Search_query_names_product_language_and_keyword_and_a_refusal_gives_no_list()
        {
            Assert.Equal("cn", Call("ChangeToSelectedLanguage", 2052u));
            Assert.Equal("global", Call("ChangeToSelectedLanguage", 1033u));
            using (HttpListener listener = UCDynamic045_Tests.Listen(out string url))
            {
                SetUrl(url);
                Task<HttpListenerContext> request = listener.GetContextAsync();
                Task<object> query = Task.Run(() => Call("QueryServer", "common", "global", "a&b"));
                HttpListenerContext context = await request;
                Assert.Equal("?product_name=common&lang=global&keyword=a%26b", context.Request.Url.Query);
                context.Response.StatusCode = 403;
                context.Response.Close();
                Assert.Null(await query);
            }
        }
    }
}
