using ixleRex;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json.Linq;
using System;
using System.Net;
using System.Text;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// Google sign-in: Google's OAuth page in the W_Oauth window (Class_Login._W_Google), the
    /// user's profile from Google's userinfo service into UserData, then the member login as the
    /// other social logins make it (UC_RegisterLogin.GetProduct, platform "google").
    /// </summary>
    internal class Class_Google
    {
        private const string ClientId = "YOUR_GOOGLE_CLIENT_ID";
        private const string RedirectUri = "http://localhost/";
        private const string UserInfoUrl = "https://www.googleapis.com/oauth2/v2/userinfo";

        public void Init()
        {
            WebView2 webView = new WebView2();
            UserControl page = new UserControl { Content = webView, Width = 500, Height = 700 };
            new W_Oauth(page, ref Class_Login._W_Google);
            webView.NavigationStarting += WebView_NavigationStarting;
            webView.Source = new Uri("https://accounts.google.com/o/oauth2/v2/auth?client_id=" + ClientId
                + "&redirect_uri=" + Uri.EscapeDataString(RedirectUri)
                + "&response_type=token&scope=" + Uri.EscapeDataString("openid email profile"));
            Class_Login._W_Google.Show();
        }

        /// <summary>The redirect is not loaded: the token is read from its URL.</summary>
        private void WebView_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            if (!e.Uri.StartsWith(RedirectUri))
                return;
            e.Cancel = true;
            Class_Login._W_Google.Close();
            string token = ReadToken(e.Uri);
            if (string.IsNullOrEmpty(token))
            {
                C_Log.Print("[Google] Return Login Account fail");
                return;
            }
            new System.Threading.Thread(() => SignIn(token)).Start();
        }

        /// <summary>access_token of a redirect URL such as "http://localhost/#access_token=ab&amp;expires_in=3599"; null without one.</summary>
        internal static string ReadToken(string url)
        {
            int start = url.IndexOf('#');
            if (start < 0)
                return null;
            foreach (string pair in url.Substring(start + 1).Split('&'))
            {
                if (pair.StartsWith("access_token="))
                    return Uri.UnescapeDataString(pair.Substring("access_token=".Length));
            }
            return null;
        }

        private void SignIn(string token)
        {
            try
            {
                string json;
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.Headers[HttpRequestHeader.Authorization] = "Bearer " + token;
                    json = client.DownloadString(UserInfoUrl);
                }
                JObject user = JObject.Parse(json);
                UserData.Id = (string)user["id"];
                UserData.Email = (string)user["email"];
                UserData.Name = (string)user["name"];
                UserData.GivenName = (string)user["given_name"];
                UserData.FamilyName = (string)user["family_name"];
                UserData.Picture = (string)user["picture"];
                UserData.Locale = (string)user["locale"];
                UserData.AccessToken = token;

                UserData.accountAuthorization = true;
                UserData.LoginPlatform = "google";

                Class_Login.UserData_To_Account();

                Class_Login.Popup_flag = true;
                DataCenter._RegisterLogin.GetProduct(UserData.Email, "", UserData.LoginPlatform, UserData.Id, null);
            }
            catch (Exception ex)
            {
                C_Log.Print("[Google] Login EX:" + ex.Message);
            }
        }
    }
}
