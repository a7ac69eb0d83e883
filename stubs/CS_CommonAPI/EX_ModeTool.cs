// Stand-in for the host SDK's EX_ModeTool: the vendor web site the suite fetches its data files
// from (DataCenter.WebSiteTargetUrl) and whether the host runs against the vendor's test site.
// No such site is set or reached from here, so RefreshWebUrl gives "" (offline).
namespace CS_CommonAPI
{
    public static class EX_ModeTool
    {
        /// <summary>True when the host uses the vendor's test site; it never does here.</summary>
        public static bool IsTMode;

        /// <summary>The web site's base address ("" when none is set).</summary>
        public static string WebBaseUrl => DataCenter.WebSiteTargetUrl ?? "";

        /// <summary>
        /// The base address when the site answers (its BaseUrl.dat can be fetched), else "".
        /// </summary>
        public static string RefreshWebUrl()
        {
            string url = WebBaseUrl;
            string content;
            return !string.IsNullOrWhiteSpace(url) && C_Web.GetResponse(url.TrimEnd('/') + "/BaseUrl.dat", out content) ? url : "";
        }
    }
}
