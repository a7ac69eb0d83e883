/*
 * A modal dialog applies a Dark or Light skin, reports the user's choice to its caller through
 * DialogResult, and opens hyperlinks in the system's default handler. The constructor calls
 * ApplySkin only after InitializeComponent, merging the skin dictionary named by the keyword. A
 * missing keyword becomes Light, and any failure to load the chosen skin falls back to Light.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace UC_Live_Update
{
    // W_ChromeLicense.xaml 的互動邏輯
    public partial class W_ChromeLicense : Window
    {
        /// <summary>
        /// W_ChromeLicense window
        /// </summary>
        /// <param name="skinKeyword">皮膚樣式: Dark/Light</param>
        public W_ChromeLicense(string skinKeyword = "Light")
        {
            //初始化
            InitializeComponent();
            // 套用皮膚樣式
            ApplySkin(skinKeyword);
        }
        /// <summary>
        /// 套用指定的樣式資源（外部XAML合併字典）
        /// </summary>
        private void ApplySkin(string skinKeyword)
        {
            // 確保入參不會為空
            string skinKeywordSafe = string.IsNullOrEmpty(skinKeyword) ? "Light" : skinKeyword;
            // 構建URI
            string skinResourceUri = $"pack://application:,,,/UC_NB_Live Update;Component/Resources/Resource_Skin_{skinKeywordSafe}.xaml";

            // 嘗試載入並套用樣式資源
            try
            {
                // Setting Source loads the dictionary at once, so a keyword with no matching
                // resource (for example "Blue") throws here and is handled by the catch.
                ResourceDictionary skinDictionary = new ResourceDictionary { Source = new Uri(skinResourceUri) };
                // Merging into this window's own Resources limits the skin to this dialog.
                this.Resources.MergedDictionaries.Add(skinDictionary);
            }
            // 載入失敗
            catch
            {
                // 後備路徑：再載入一次 Light.xaml
                ResourceDictionary fallbackDict = new ResourceDictionary
                {
                    Source = new Uri("pack://application:,,,/UC_NB_Live Update;Component/Resources/Resource_Skin_Light.xaml")
                };
                // The fallback is not wrapped in a try, so if Light also fails to load, the
                // exception leaves the constructor.
                this.Resources.MergedDictionaries.Add(fallbackDict);
            }
        }

        /// <summary>
        /// Setting DialogResult requires the window to have been opened with ShowDialog, and the
        /// caller receives false as a refusal.
        /// </summary>
        private void Btn_close_Click(object sender, RoutedEventArgs e)
        {
            // 設定返回值為 false（取消/拒絕）
            DialogResult = false;
            // 關閉視窗
            Close();
        }

        /// <summary>
        /// ShowDialog returns true to the caller, which signals agreement to download and install.
        /// </summary>
        private void Btn_download_install_Click(object sender, RoutedEventArgs e)
        {
            // 設定返回值為 true（同意/下載）
            DialogResult = true;
            // 關閉視窗
            Close();
        }

        /// <summary>
        /// UseShellExecute lets the operating system open the URL in its default browser. Handled
        /// stops WPF from trying to navigate to the URL itself.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // 開啟連結網頁
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri)
            {
                // 使用 Shell 執行
                UseShellExecute = true
            });
            // 標記即處理
            e.Handled = true;
        }
    }
}
