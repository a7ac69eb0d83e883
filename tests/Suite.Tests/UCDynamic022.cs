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
    // lacks; they are read through. What runs here is the page's search: the language code, the FAQ
    // query (081's signed request, tested there) and the title clean-up.
    public class UCDynamic022_Tests
    {
        static readonly Assembly Asm = Assembly.Load("UC_Knowledge Base");
        const BindingFlags Any = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        static object Call(string name, params object[] args)
        {
            return Asm.GetType("UC_Dynamic.Cfunction", true).GetMethod(name, Any).Invoke(null, args);
        }

        /// <summary>081's FAQ request settings, pointed at the test's listener.</summary>
        static object Settings(string url)
        {
            object settings = Activator.CreateInstance(Asm.GetType("UC_Dynamic.AwsApiGatewayRequestParameters_NBFAQ", true), true);
            settings.GetType().GetProperty("RequestUrl", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(settings, url);
            return settings;
        }

        [Fact]
        public async Task Search_lists_the_articles_the_FAQ_service_answers_with_their_titles_cleaned()
        {
            using (HttpListener listener = UCDynamic045_Tests.Listen(out string url))
            {
                var served = UCDynamic045_Tests.Serve(listener, 200,
                    "[{\"title\":\"<b>Wi-Fi</b> drops\",\"publishdate\":\"2024-01-02\",\"url\":\"https://faq.example/1\"}]");
                string lang = (string)Call("ChangeToSelectedLanguage", 1028u);
                IList faqs = (IList)Call("QueryServer", "common", lang, "wi fi", Settings(url));

                await served;
                dynamic faq = Assert.Single(faqs);
                Assert.Equal("Wi-Fi drops", Call("StripHTML", (string)faq.title));
                Assert.Equal("2024-01-02", faq.publishdate);
                Assert.Equal("https://faq.example/1", faq.url);
            }
        }

        [Fact]
        public async Task A_refused_search_gives_no_list()
        {
            Assert.Equal("cn", Call("ChangeToSelectedLanguage", 2052u));
            Assert.Equal("global", Call("ChangeToSelectedLanguage", 1033u));
            using (HttpListener listener = UCDynamic045_Tests.Listen(out string url))
            {
                var served = UCDynamic045_Tests.Serve(listener, 403, "{}");
                Assert.Null(Call("QueryServer", "common", "global", "a&b", Settings(url)));
                await served;
            }
        }
    }
}
