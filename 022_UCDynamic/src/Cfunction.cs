using CS_CommonAPI;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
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
        /// Signed GET of the FAQ search. The articles the service returns, or null when it refuses
        /// the request or cannot be reached.
        /// </summary>
        internal static List<cs_Struct._stKnowledgeBase> QueryServer(string product_name, string lang, string keyword)
        {
            string url = string.Format("{0}?product_name={1}&lang={2}&keyword={3}", DataCenter.FAQ_Url, product_name, lang, Uri.EscapeDataString(keyword ?? ""));
            cs_Struct.HttpStatus status = Cs_Get_List.Getsign(url);
            if (status.StatusCode < 200 || status.StatusCode > 299)
            {
                return null;
            }
            return JsonConvert.DeserializeObject<List<cs_Struct._stKnowledgeBase>>(status.Message);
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
