/*
 * A borderless dialog that asks whether to download a component and exposes the answer as an
 * awaitable Task<bool>. The start button sets the confirm flag and completes the task with true
 * before closing. Every other way of closing goes through the Closed handler, which completes it
 * with false. Because TrySetResult only keeps the first result, the task completes exactly once.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace EldeTix
{
    /// <summary>
    /// DownloadWindow.xaml 的互動邏輯
    /// </summary>
    public partial class DownloadWindow : Window
    {
        /// <summary>
        /// Set just before Close on confirm, so the Closed handler does not report a refusal.
        /// </summary>
        private bool _confrimDownload;
        /// <summary>
        /// Callers await this; true means download, false means the window closed any other way.
        /// </summary>
        public Task<bool> UserDecisionTask => _tcs.Task;
        private readonly TaskCompletionSource<bool> _tcs = new();

        public DownloadWindow()
        {
            InitializeComponent();
            // Style resources are added right after the XAML loads, so window styles can use them.
            ApplyUiStyleResources(App.UiStyle);

            //下載此元件沒點
            this.Closed += (s, e) => { if (!_confrimDownload) _tcs.TrySetResult(false); };
        }
        private void ApplyUiStyleResources(uint uiStyle)
        {
            string? themeUri = null;

            switch (uiStyle)
            {
                // Only this style value loads an extra window-level dictionary; any other value
                // leaves the XAML defaults.
                case 0x00000011:                                                                // 0x00000011 AOT 樣式
                    themeUri = "Resources/Styles/AOTTheme.xaml";
                    break;
                default:                                                                        // 其他樣式：不注入成功樣式資源
                    break;
            }

            if (string.IsNullOrEmpty(themeUri))
                return;                                                // 沒有對應樣式 → 直接跳過

            Resources.MergedDictionaries.Add(new ResourceDictionary
            {
                Source = new Uri(themeUri, UriKind.Relative)
            });
        }
        private void StartDownload_Click(object sender, RoutedEventArgs e)
        {
            _confrimDownload = true;
            _tcs.TrySetResult(true);      // 回傳 true 表示要下載
            this.Close();
        }
        private void Hyperlink_RequestNavigate(object sender,
                                       System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Shell execute opens the link with the system's default handler instead of inside the
            // window.
            System.Diagnostics.Process.Start(
                new System.Diagnostics.ProcessStartInfo
                {
                    FileName = e.Uri.AbsoluteUri,
                    UseShellExecute = true
                });
        }

        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // 按住左鍵拖動 → 讓使用者移動無框視窗
            DragMove();
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            // Closing here completes the decision task with false through the Closed handler.
            this.Close();
        }
    }
}
