/*
 * Builds the plug-in's panel. The constructor merges the string dictionary for the display
 * language, relabels the channel button for users whose home region is CN, and shows or hides the
 * tile image according to the UI platform. Each button click and each Loaded event first sends a
 * usage report: the action name is written after the eight-byte header in
 * DataCenter.CMD_ActionData. The buttons then open a web page chosen by language or region. The
 * constructor relies on DataCenter.PlatformInfo being set before it runs.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        ResourceDictionary MultiLang;
        ResourceDictionary rStyleDictionary;

        public MainWindow()
        {
            InitializeComponent();

            #region Initial MulitLang
            MultiLang = new ResourceDictionary();
            // The dictionary file is named by the numeric LCID, so 2052 loads MultiLang/2052.xaml.
            // If loading that file throws, the 1033 file is used instead.
            string aLanguageCode = DataCenter.PlatformInfo.DisplayLCID.ToString();
            try
            {
                MultiLang.Source = new Uri(string.Format(@"pack://application:,,,/UC_Forum Channel;Component/MultiLang/{0}.xaml", aLanguageCode), UriKind.RelativeOrAbsolute);
            }
            catch (Exception Ex)
            {
                MultiLang.Source = new Uri(string.Format(@"pack://application:,,,/UC_Forum Channel;Component/MultiLang/1033.xaml"), UriKind.RelativeOrAbsolute);
            }
            // Merged into application-wide resources, so it outlives this control.
            // PluginClass.Release removes it by its pack URI prefix, and Transfer_Command swaps it
            // when the language changes.
            Application.Current.Resources.MergedDictionaries.Add(MultiLang);
            #endregion

            #region 制作給CN使用者的判斷
            // The home region decides this, not the display language. A CN region gets the
            // relabelled button here and the other video page in Channel_Click.
            string aCountry = Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion;
            if (aCountry == "CN")
            {
                try
                {
                    btn_Channel.Content = "官方B站";
                    btn_Channel.Tag = "我们提供相关操作教学影片，以帮助您使用MSI产品更得心应手。";
                }
                catch { ixleRex.C_Log.Print("MainWindow CN btn setting exception!"); }
            }

            try
            {
                ixleRex.C_Log.Print("OS region : " + aCountry.ToString());
            }
            catch { }
            #endregion

            #region Initial Theme
            // UI platforms 1 and 2 hide the tile image and 3 and 4 show it. Any other value leaves
            // the visibility set in XAML. Transfer_StructData repeats this rule for a window that
            // already exists.
            if (DataCenter.PlatformInfo.UI_Platform == 1)
            {
                EVATile_Image.Visibility = System.Windows.Visibility.Collapsed; ;
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 2)
            {
                EVATile_Image.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 3)
            {
                EVATile_Image.Visibility = System.Windows.Visibility.Visible;
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 4)
            {
                EVATile_Image.Visibility = System.Windows.Visibility.Visible;
            }
            #endregion
        }

        // forum button
        private void Forum_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] aUDM = Encoding.UTF8.GetBytes("Forum Forum_Click");
                // Array.Resize keeps the eight header bytes and makes the length fit exactly this
                // text, so a longer earlier action name leaves no trailing bytes. 'Forum
                // Forum_Click' is 17 UTF-8 bytes, giving a 25-byte array.
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + aUDM.Length);
                Array.Copy(aUDM, 0, DataCenter.CMD_ActionData, 8, aUDM.Length);
                // A failed report is only logged, so the page still opens.
                try { CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData); }
                catch { ixleRex.C_Log.Print("Forum click report exception!"); }

                // LCIDs not listed here, such as 1036, get the English forum, the same page as
                // 1033.
                switch (DataCenter.PlatformInfo.DisplayLCID.ToString())
                {
                    case "1028":
                        System.Diagnostics.Process.Start("https://forum-tc.example/index.php");
                        break;
                    case "1031":
                        System.Diagnostics.Process.Start("https://forum-de.example/index.php");
                        break;
                    case "1033":
                        System.Diagnostics.Process.Start("https://forum-en.example/index.php");
                        break;
                    case "1040":
                        System.Diagnostics.Process.Start("https://forum-it.example/index.php");
                        break;
                    case "1045":
                        System.Diagnostics.Process.Start("https://forum-pl.example/index.php");
                        break;
                    case "1049":
                        System.Diagnostics.Process.Start("https://forum-ru.example/index.php");
                        break;
                    case "2052":
                        System.Diagnostics.Process.Start("https://forum-sc.example/index.php");
                        break;
                    case "3082":
                        System.Diagnostics.Process.Start("https://forum-es.example/index.php");
                        break;
                    default:
                        System.Diagnostics.Process.Start("https://forum-en.example/index.php");
                        break;
                }
            }
            catch { ixleRex.C_Log.Print("Forum click exception!"); }

        }

        // channel button
        private void Channel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] aUDM = Encoding.UTF8.GetBytes("Forum Channel_Click");
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + aUDM.Length);
                Array.Copy(aUDM, 0, DataCenter.CMD_ActionData, 8, aUDM.Length);
                try { CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData); }
                catch { ixleRex.C_Log.Print("Channel click report exception!"); }

                //setting for CN user 
                string aCountry = Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion;
                if (aCountry == "CN")
                {
                    try
                    {
                        System.Diagnostics.Process.Start("https://space.bilibili.com/123456789");
                    }
                    catch { ixleRex.C_Log.Print(" CN - Channel click exception!"); }
                }
                else
                {
                    try
                    {
                        System.Diagnostics.Process.Start("https://www.youtube.com/user/examplechannel");
                    }
                    catch { ixleRex.C_Log.Print(" Non CN - Channel click exception!"); }
                }
            }
            catch { ixleRex.C_Log.Print(" Channel click exception!"); }
        }

        /// <summary>
        /// Sends a report each time the control is loaded, which includes each time MapToContent
        /// adds it to a new grid. Unlike the click handlers, this send has no try/catch.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            byte[] aUDM = Encoding.UTF8.GetBytes("Forum MainPage_Click");
            Array.Resize(ref DataCenter.CMD_ActionData, 8 + aUDM.Length);
            Array.Copy(aUDM, 0, DataCenter.CMD_ActionData, 8, aUDM.Length);
            CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
        }
    }
}
