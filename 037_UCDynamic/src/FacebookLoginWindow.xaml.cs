/*
 * Runs a Facebook OAuth login inside a WebView2 window and hands the outcome back as a task.
 * ShowLoginAsync creates the TaskCompletionSource and opens the window modally; on load the
 * WebView2 gets a new temporary profile, its cookies are cleared and it navigates to the
 * authorization dialog. When a navigation starts toward the redirect URI it is cancelled, the
 * token values are read from the URL fragment, and CompleteLogin settles the task and schedules
 * the window to close. Closing the window any other way settles the task with a cancellation
 * result, and only the first result set is kept.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;

namespace UC_Dynamic
{
    public partial class FacebookLoginWindow : Window
    {
        private WebView2 webView;
        /// <summary>
        /// Created by ShowLoginAsync; every writer checks it for null and for completion, so the
        /// first result wins and a window shown some other way just closes.
        /// </summary>
        private TaskCompletionSource<FacebookLoginResult> loginTaskSource;
        private const string ClientId = "YOUR_FACEBOOK_APP_ID";
        /// <summary>
        /// Any navigation whose URL starts with this prefix is intercepted in NavigationStarting
        /// instead of being loaded.
        /// </summary>
        private const string RedirectUri = "https://www.facebook.com/connect/login_success.html";
        private const string Scope = "public_profile,email";

        public FacebookLoginWindow()
        {
            InitializeComponent();
            Title = "Facebook 登入";
            Width = 500;
            Height = 700;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ResizeMode = ResizeMode.NoResize;
            webView = new WebView2();
            Content = webView;
            Loaded += FacebookLoginWindow_Loaded;
            Closing += FacebookLoginWindow_Closing;
        }

        private async void FacebookLoginWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                CoreWebView2EnvironmentOptions options = new CoreWebView2EnvironmentOptions();
                // A new folder for every window, together with DeleteAllCookies below, keeps
                // cookies from earlier logins out of this session.
                string userDataFolder = Path.Combine(Path.GetTempPath(), "FacebookLogin_" + Guid.NewGuid().ToString());
                CoreWebView2Environment environment = await CoreWebView2Environment.CreateAsync(null, userDataFolder, options);
                await webView.EnsureCoreWebView2Async(environment);

                webView.CoreWebView2.Profile.CookieManager.DeleteAllCookies();
                // Both handlers are attached before Navigate, so the first redirect cannot start
                // before NavigationStarting is listening.
                webView.CoreWebView2.NavigationStarting += CoreWebView2_NavigationStarting;
                webView.CoreWebView2.NavigationCompleted += CoreWebView2_NavigationCompleted;

                string authUrl = BuildAuthUrl();
                webView.CoreWebView2.Navigate(authUrl);
            }
            catch (Exception ex)
            {
                MessageBox.Show("初始化失敗: " + ex.Message, "錯誤", MessageBoxButton.OK, MessageBoxImage.Hand);
                // CompleteLogin also closes the window, so an initialization failure ends the
                // dialog after the message box is dismissed.
                CompleteLogin(new FacebookLoginResult { IsSuccess = false, ErrorMessage = ex.Message });
            }
        }

        private void CoreWebView2_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            string url = e.Uri;
            if (url.StartsWith(RedirectUri))
            {
                // Cancelling keeps the browser from loading the redirect page; everything needed
                // is already in the URL.
                e.Cancel = true;
                FacebookLoginResult result = ParseCallbackUrl(url);
                CompleteLogin(result);
            }
        }

        private void CoreWebView2_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Runs on every close, including the one CompleteLogin schedules; by then the task is
        /// complete, so the earlier result is not overwritten.
        /// </summary>
        private void FacebookLoginWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (loginTaskSource != null && !loginTaskSource.Task.IsCompleted)
                {
                    loginTaskSource.SetResult(new FacebookLoginResult { IsSuccess = false, ErrorMessage = "使用者取消登入" });
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// response_type=token makes the dialog return the token in the URL fragment after '#',
        /// which is where ParseCallbackUrl reads it.
        /// </summary>
        private string BuildAuthUrl()
        {
            return "https://www.facebook.com/v3.2/dialog/oauth?client_id=" + ClientId
                + "&redirect_uri=" + Uri.EscapeDataString(RedirectUri)
                + "&scope=" + Scope
                + "&response_type=token&display=popup";
        }

        /// <summary>
        /// Example: "...login_success.html#access_token=abc&amp;expires_in=3600" gives fragment
        /// "access_token=abc&amp;expires_in=3600", so AccessToken is "abc", ExpiresIn is 3600 and
        /// IsSuccess is true.
        /// </summary>
        private FacebookLoginResult ParseCallbackUrl(string url)
        {
            FacebookLoginResult result = new FacebookLoginResult();
            try
            {
                int hashIndex = url.IndexOf('#');
                if (hashIndex == -1)
                {
                    result.ErrorMessage = "URL 中未找到 access_token";
                    return result;
                }

                string fragment = url.Substring(hashIndex + 1);
                Dictionary<string, string> parameters = ParseQueryString(fragment);

                string accessToken;
                if (parameters.TryGetValue("access_token", out accessToken))
                {
                    result.AccessToken = accessToken;
                }

                string expiresInText;
                int expiresIn;
                if (parameters.TryGetValue("expires_in", out expiresInText) && int.TryParse(expiresInText, out expiresIn))
                {
                    result.ExpiresIn = expiresIn;
                }

                string expirationText;
                long expirationTime;
                if (parameters.TryGetValue("data_access_expiration_time", out expirationText) && long.TryParse(expirationText, out expirationTime))
                {
                    result.DataAccessExpirationTime = expirationTime;
                }

                // Success depends only on the access token; missing or unparsable expiry values
                // leave ExpiresIn and DataAccessExpirationTime at 0.
                result.IsSuccess = !string.IsNullOrEmpty(result.AccessToken);
                if (!result.IsSuccess)
                {
                    result.ErrorMessage = "未找到有效的 access_token";
                }
            }
            catch (Exception ex)
            {
                result.IsSuccess = false;
                result.ErrorMessage = "解析 URL 失敗: " + ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Only pieces with exactly one '=' are kept and a repeated key keeps its last value; for
        /// "a=1&amp;b&amp;c=x=y" the result holds only a → 1.
        /// </summary>
        private Dictionary<string, string> ParseQueryString(string query)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (string pair in query.Split('&'))
            {
                string[] parts = pair.Split('=');
                if (parts.Length == 2)
                {
                    string key = Uri.UnescapeDataString(parts[0]);
                    string value = Uri.UnescapeDataString(parts[1]);
                    result[key] = value;
                }
            }
            return result;
        }

        private void CompleteLogin(FacebookLoginResult result)
        {
            try
            {
                if (loginTaskSource != null && !loginTaskSource.Task.IsCompleted)
                {
                    loginTaskSource.SetResult(result);
                }

                // Close is posted at Background priority so it runs after the current handler,
                // such as NavigationStarting, has returned.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        Close();
                    }
                    catch (Exception)
                    {
                    }
                }), DispatcherPriority.Background);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ShowDialog blocks until the window closes, and the Closing handler settles the source if
        /// nothing else did, so the returned task is normally complete already.
        /// </summary>
        public Task<FacebookLoginResult> ShowLoginAsync()
        {
            loginTaskSource = new TaskCompletionSource<FacebookLoginResult>();
            try
            {
                ShowDialog();
            }
            catch (Exception ex)
            {
                // Guards against a result already set by a handler that ran before ShowDialog
                // failed.
                if (!loginTaskSource.Task.IsCompleted)
                {
                    loginTaskSource.SetResult(new FacebookLoginResult { IsSuccess = false, ErrorMessage = "視窗顯示錯誤: " + ex.Message });
                }
            }
            return loginTaskSource.Task;
        }
    }

    public class FacebookLoginResult
    {
        public bool IsSuccess { get; set; }
        public string AccessToken { get; set; }
        public int ExpiresIn { get; set; }
        public long DataAccessExpirationTime { get; set; }
        public string ErrorMessage { get; set; }

        /// <summary>
        /// With no expiration parsed the value is 0, which converts to 1970-01-01 00:00 UTC shown
        /// in local time; 86400 would give one day later.
        /// </summary>
        public DateTime DataAccessExpirationDateTime
        {
            get { return DateTimeOffset.FromUnixTimeSeconds(DataAccessExpirationTime).LocalDateTime; }
        }

        /// <summary>
        /// On success the expiry is shown in seconds and the data-access expiration as a local
        /// timestamp; on failure only ErrorMessage is shown.
        /// </summary>
        public override string ToString()
        {
            if (IsSuccess)
            {
                return "登入成功!\nAccess Token: " + AccessToken + "\n"
                    + string.Format("Token 有效期限: {0} 秒\n", ExpiresIn)
                    + string.Format("資料存取到期時間: {0:yyyy-MM-dd HH:mm:ss}", DataAccessExpirationDateTime);
            }
            return "登入失敗: " + ErrorMessage;
        }
    }
}
