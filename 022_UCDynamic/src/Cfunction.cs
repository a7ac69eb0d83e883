using CS_CommonAPI;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;

namespace UC_Dynamic
{
    /// <summary>
    /// What the Knowledge Base page asks of its plug-in: theme, the connection check, and the FAQ
    /// search of the support web service with its language code and text clean-up.
    /// </summary>
    internal static class Cfunction
    {
        internal static void ChangeUI_Color(bool IsDark, FrameworkElement frameworkElement)
        {
            C_Localization.ChangeUI_Color(IsDark, frameworkElement);
        }

        internal static bool IsConnectedToInternet()
        {
            return EX_Network.DetectLinkStatus();
        }

        /// <summary>
        /// The service's language region for a display LCID: "tw" for 1028, "cn" for 2052, and
        /// "global" for every other language, as the Service page maps it.
        /// </summary>
        internal static string ChangeToSelectedLanguage(uint LCID)
        {
            switch (LCID)
            {
                case 1028:
                    return "tw";
                case 2052:
                    return "cn";
                default:
                    return "global";
            }
        }

        /// <summary>
        /// The FAQ search as the Service page sends it (081 Query_NBFAQ): the signed POST of
        /// ApiRequest_NB_FAQ. The articles the service returns, or null when it refuses the request
        /// or cannot be reached.
        /// </summary>
        internal static List<cs_Struct._stKnowledgeBase> QueryServer(string product_name, string lang, string keyword, AwsApiGatewayRequestParameters_NBFAQ settings = null)
        {
            var request = new ApiRequest_NB_FAQ(settings);
            request.AwsApiGatewayRequest.JsonData = JsonConvert.SerializeObject(new { product_name, lang, keyword });
            try
            {
                using (WebResponse response = request.GetPostResponse(product_name, lang, keyword))
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    return JsonConvert.DeserializeObject<List<cs_Struct._stKnowledgeBase>>(reader.ReadToEnd());
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The text without its HTML tags.
        /// </summary>
        internal static string StripHTML(string input)
        {
            return input == null ? null : Regex.Replace(input, "<.*?>", string.Empty);
        }
    }
}
