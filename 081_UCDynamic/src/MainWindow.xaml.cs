/*
 * Hosts the after-sales service panel as a WPF user control. The constructor builds a spinning
 * loading indicator and starts two background threads that show or hide it when their events are
 * signalled. It also merges a language resource dictionary chosen from the platform's display LCID
 * and adjusts texts and menus for locale, region and platform type. When the control loads, it
 * restyles tiles and backgrounds by the UI_Platform number on the main window's dispatcher. It
 * then sends a show command to the main UI, runs UsLoaded on a background task and sends the hide
 * command once that returns.
 */
using CS_CommonAPI;
using ixleRex;
using C_Log = ixleRex.C_Log;
using Newtonsoft.Json;
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Windows.System.UserProfile;
using Windows.UI.Core;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Net.Http;
using System.Net.Http.Headers;
using System.CodeDom;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Dictionary loaded from the language-specific XAML in the constructor and merged into the
        /// application resources.
        /// </summary>
        private ResourceDictionary MultiLang = null;
        private bool bSearch = false;
        private bool bFirst = false;
        private bool bSearchFlag = false;

        private bool bServiceQuestion_internet = false;
        private bool bSupportArticle_internet = false;
        private bool bKnowledgeBase_internet = false;

        private string keyword = "";
        private int Page = 1;

        /// <summary>
        /// Starts as "ServiceQuestion", but the constructor resets it to an empty string, so no
        /// page is current once construction finishes.
        /// </summary>
        private string NowPage = "ServiceQuestion";

        /// <summary>
        /// Ten separate knowledge-base holders, each created with its parameterless constructor
        /// when the control is constructed.
        /// </summary>
        private Define_KnowledgeBase _knowledgeBase1 = new Define_KnowledgeBase();
        private Define_KnowledgeBase _knowledgeBase2 = new Define_KnowledgeBase();
        private Define_KnowledgeBase _knowledgeBase3 = new Define_KnowledgeBase();
        private Define_KnowledgeBase _knowledgeBase4 = new Define_KnowledgeBase();
        private Define_KnowledgeBase _knowledgeBase5 = new Define_KnowledgeBase();
        private Define_KnowledgeBase _knowledgeBase6 = new Define_KnowledgeBase();
        private Define_KnowledgeBase _knowledgeBase7 = new Define_KnowledgeBase();
        private Define_KnowledgeBase _knowledgeBase8 = new Define_KnowledgeBase();
        private Define_KnowledgeBase _knowledgeBase9 = new Define_KnowledgeBase();
        private Define_KnowledgeBase _knowledgeBase10 = new Define_KnowledgeBase();

        private bool bCheckNet = false;
        private int tabControlMenuSelectIndex;

        /// <summary>
        /// Holds the rotation animation built in the constructor; ShowRun begins it and HiddenRun
        /// stops it, both through the dispatcher.
        /// </summary>
        Storyboard story = new Storyboard();
        /// <summary>
        /// Auto-reset events that wake ShowRun and HiddenRun: each Set releases one waiting pass
        /// and the event resets itself, so several Sets made before the thread waits again count as
        /// a single pass.
        /// </summary>
        private AutoResetEvent mShowResetEvnt = new AutoResetEvent(false);
        private AutoResetEvent mHiddenResetEvnt = new AutoResetEvent(false);
        Thread HiddenDisablePanelRun;
        Thread ShowDisablePanelRun;
        bool buserLoadBusy = true;

        private const string request_url = "https://account.vendor.example";

        public MainWindow()
        {
            InitializeComponent();

            // Spins from 0 to 3600 degrees in 20 seconds, which is ten full turns at 180 degrees
            // per second; because 3600 is a multiple of 360, restarting at 0 under
            // RepeatBehavior.Forever shows no jump.
            da = new DoubleAnimation(0, 3600,
                new Duration(TimeSpan.FromSeconds(20)));
            rotate = new RotateTransform();
            // A fresh RotateTransform is assigned so the property path RenderTransform.Angle set
            // below resolves on this element.
            this.PNG_SC_LCD_Loading.RenderTransform = rotate;
            Storyboard.SetTarget(da, PNG_SC_LCD_Loading);
            Storyboard.SetTargetProperty(da, new
            PropertyPath("RenderTransform.Angle"));
            da.RepeatBehavior = RepeatBehavior.Forever;
            // The storyboard is only assembled here; it starts running when ShowRun calls Begin.
            story.Children.Add(da);

            // Both loops are background threads (IsBackground = true) that run forever, so they
            // do not keep the process alive when the application closes.
            if (ShowDisablePanelRun == null)
            {
                ShowDisablePanelRun = new Thread(ShowRun);
                ShowDisablePanelRun.IsBackground = true;
                ShowDisablePanelRun.Start();
            }
            if (HiddenDisablePanelRun == null)
            {
                HiddenDisablePanelRun = new Thread(HiddenRun);
                HiddenDisablePanelRun.IsBackground = true;
                HiddenDisablePanelRun.Start();
            }

            MultiLang = new ResourceDictionary();
            string lang = DataCenter.PlatformInfo.DisplayLCID.ToString();//1028TW 1033 en 2052CN

            try
            {
                // The file name is the LCID number, so 1028 gives MultiLang/1028.xaml inside the
                // UC_Service assembly; setting Source loads the dictionary at once, so a missing
                // file raises here and lands in the catch.
                MultiLang.Source = new Uri(string.Format("pack://application:,,,/UC_Service;Component/MultiLang/{0}.xaml", lang), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                ixleRex.C_Log.Print("Init load language resource exception :" + lang.ToString());
                // Falls back to the 1033 dictionary; this assignment is outside the try, so an
                // exception here leaves the constructor.
                MultiLang.Source = new Uri(string.Format("pack://application:,,,/UC_Service;Component/MultiLang/1033.xaml"), UriKind.RelativeOrAbsolute);
            }

            // Each constructed instance adds its own dictionary to the application-wide merged
            // list, so its keys are visible to every element; for duplicate keys, the dictionary
            // added last wins.
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(MultiLang);
            DateTime startTime = DateTime.UtcNow;
            // Maps the LCID to the code stored in DataCenter.lang: 1028 gives "tw", 2052 gives
            // "cn", and every other value, such as 1033 or 1045, gives "global".
            if (lang == "1028")
            {
                DataCenter.lang = "tw";
            }
            else if (lang == "2052")
            {

                DataCenter.lang = "cn";
            }
            else
            {
                DataCenter.lang = "global";
            }
            
            ixleRex.C_Log.Print("Lang:" + DataCenter.lang);

            ixleRex.C_Log.Print("Trouble Shooting Initial Done");
            if (lang == "1045")//Polish
            {
                // Only LCID 1045 changes the after-sales title size, setting it to 34.
                TB_AfterSales.FontSize = 34;
            }
            // Reads the Windows home region as a two-letter code; the channel button text and tag
            // are replaced only when it equals "CN".
            DataCenter.homeGeographicRegion = GlobalizationPreferences.HomeGeographicRegion;
            if (DataCenter.homeGeographicRegion == "CN")
            {
                try
                {
                    btn_Channel.Content = "官方B站";
                    btn_Channel.Tag = "我们提供相关操作教学影片，以帮助您使用MSI产品更得心应手。";
                }
                catch
                {
                    C_Log.Print("MainWindow CN btn setting exception!");
                }
            }

            try
            {
                // Wrapped in try so that a null region, whose ToString would throw, cannot stop
                // construction.
                C_Log.Print("OS region : " + DataCenter.homeGeographicRegion.ToString());
            }
            catch { }
            // The knowledge menu is shown only on the Pro_Intel platform type and collapsed on
            // every other.
            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Pro_Intel)
            {
                Menu_Knowledge.Visibility = Visibility.Visible;
            }
            else
            {
                Menu_Knowledge.Visibility = Visibility.Collapsed;
            }

            NowPage = string.Empty;
        }

        /// <summary>
        /// Queries Cs_Web.Check_Internet_Conn once and copies the answer into both IsInternetConn
        /// and bCheckNet, so both fields hold the latest result; it returns that same value.
        /// </summary>
        private bool Check_Internet()
        {

            IsInternetConn = Cs_Web.Check_Internet_Conn();
            if (IsInternetConn)
            {
                bCheckNet = true;

            }
            else
            {
                bCheckNet = false;
            }
            return bCheckNet;
        }

        private bool IsInternetConn = false;

        /// <summary>
        /// Runs forever on its background thread. Each wake-up queues a dispatcher action that
        /// makes the loading canvas visible and starts the storyboard, then loops back to wait
        /// without waiting for that action to run.
        /// </summary>
        public void ShowRun()
        {
            while (true)
            {
                this.mShowResetEvnt.WaitOne();
                // Posts to DataCenter._mainWindow's dispatcher rather than this control's own; UI
                // elements may only be touched on their dispatcher thread, so the change cannot be
                // made directly here.
                DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    PNG_SC_Canvas_Loading.Visibility = Visibility.Visible;
                    story.Begin();


                }));
            }
        }
        /// <summary>
        /// Mirror of ShowRun that stops the storyboard before collapsing the canvas. The two
        /// threads post independently, so show and hide actions reach the dispatcher in the order
        /// their BeginInvoke calls happen.
        /// </summary>
        public void HiddenRun()
        {
            while (true)
            {
                this.mHiddenResetEvnt.WaitOne();
                DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    story.Stop();
                    PNG_SC_Canvas_Loading.Visibility = Visibility.Collapsed;
                }));
            }
        }

        DoubleAnimation da;

        RotateTransform rotate;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Invoke blocks until the action has run on DataCenter._mainWindow's dispatcher, so
            // every style change below is applied before the show command is sent and the
            // background task starts.
            DataCenter._mainWindow.Dispatcher.Invoke(() =>
            {
                
                //Tile
                if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    // Platforms 3 and 4 show the EVA tile; #19485A87 is an ARGB colour whose alpha
                    // 0x19 gives about 10% opacity.
                    EVATile_Image.Visibility = Visibility.Visible;
                    MLGTile_Image.Visibility = Visibility.Collapsed;
                    MainTitle.Margin = new Thickness(10, -2, 0, 0);
                    Grid_Right_TabControl_Block.Background = new BrushConverter().ConvertFromString("#19485A87") as SolidColorBrush;
                    Menu_AfterSales.Background = new BrushConverter().ConvertFromString("#19485A87") as SolidColorBrush;
                    Menu_Knowledge.Background = new BrushConverter().ConvertFromString("#19485A87") as SolidColorBrush;
                    Grid.SetRowSpan(Grid_Service_Tab, 1);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 8)
                {
                    MainTitle.Margin = new Thickness(0, -2, 0, 0);
                    // Platform 8 also darkens each service grid; alpha 0xCC makes the colour about
                    // 80% opaque.
                    Grid_Forum.Background = new BrushConverter().ConvertFromString("#CC21242C") as SolidColorBrush;
                    Grid_Channel.Background = new BrushConverter().ConvertFromString("#CC21242C") as SolidColorBrush;
                    Grid_WebTicket.Background = new BrushConverter().ConvertFromString("#CC21242C") as SolidColorBrush;
                    Grid_Hotline.Background = new BrushConverter().ConvertFromString("#CC21242C") as SolidColorBrush;
                    Grid_ServiceLocation.Background = new BrushConverter().ConvertFromString("#CC21242C") as SolidColorBrush;
                    Grid_Right_TabControl_Block.Background = new BrushConverter().ConvertFromString("#CC21242C") as SolidColorBrush;
                    Menu_AfterSales.Background = new BrushConverter().ConvertFromString("#CC21242C") as SolidColorBrush;
                    Menu_Knowledge.Background = new BrushConverter().ConvertFromString("#CC21242C") as SolidColorBrush;
                    Grid.SetRowSpan(Grid_Service_Tab, 1);

                }
                else if (DataCenter.PlatformInfo.UI_Platform == 9)
                {
                    // Platform 9 shows a 145 by 145 MLG tile, lifted 52 pixels by its negative top
                    // margin.
                    MLGTile_Image.Width = 145;
                    MLGTile_Image.Height = 145;
                    MLGTile_Image.Margin = new Thickness(0, -52, 0, 0);
                    EVATile_Image.Visibility = Visibility.Collapsed;
                    MLGTile_Image.Visibility = Visibility.Visible;
                    MainTitle.Margin = new Thickness(10, -2, 0, 0);
                    Grid_Right_TabControl_Block.Background = new BrushConverter().ConvertFromString("#19485A87") as SolidColorBrush;
                    Menu_AfterSales.Background = new BrushConverter().ConvertFromString("#19485A87") as SolidColorBrush;
                    Menu_Knowledge.Background = new BrushConverter().ConvertFromString("#19485A87") as SolidColorBrush;
                    Grid.SetRowSpan(Grid_Service_Tab, 1);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    // Platform 10 uses a larger 200 by 180 tile and opaque six-digit colours, and
                    // lets Grid_Service_Tab span two rows instead of one.
                    MLGTile_Image.Width = 200;
                    MLGTile_Image.Height = 180;
                    MLGTile_Image.Margin = new Thickness(0, -62, 0, 0);
                    EVATile_Image.Visibility = Visibility.Collapsed;
                    MLGTile_Image.Visibility = Visibility.Visible;
                    MainTitle.Margin = new Thickness(10, -2, 0, 0);
                    Grid_Right_TabControl_Block.Background = new BrushConverter().ConvertFromString("#5A4B43") as SolidColorBrush;
                    Menu_AfterSales.Background = new BrushConverter().ConvertFromString("#5A4B43") as SolidColorBrush;
                    Menu_Knowledge.Background = new BrushConverter().ConvertFromString("#5A4B43") as SolidColorBrush;
                    Grid.SetRowSpan(Grid_Service_Tab, 2);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    // Platform 11 also spans two rows and uses a darker opaque colour, leaving the
                    // visibility of both tiles unchanged.
                    MainTitle.Margin = new Thickness(0, -2, 0, 0);
                    Grid_Right_TabControl_Block.Background = new BrushConverter().ConvertFromString("#2D2723") as SolidColorBrush;
                    Menu_AfterSales.Background = new BrushConverter().ConvertFromString("#2D2723") as SolidColorBrush;
                    Menu_Knowledge.Background = new BrushConverter().ConvertFromString("#2D2723") as SolidColorBrush;
                    Grid.SetRowSpan(Grid_Service_Tab, 2);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    // Platform 12 hides both tiles and uses a light colour at alpha 0x99, about
                    // 60% opacity.
                    EVATile_Image.Visibility = Visibility.Collapsed;
                    MLGTile_Image.Visibility = Visibility.Collapsed;
                    MainTitle.Margin = new Thickness(0, -2, 0, 0);
                    Grid_Right_TabControl_Block.Background = new BrushConverter().ConvertFromString("#99CCE9F5") as SolidColorBrush;
                    Menu_AfterSales.Background = new BrushConverter().ConvertFromString("#99CCE9F5") as SolidColorBrush;
                    Menu_Knowledge.Background = new BrushConverter().ConvertFromString("#99CCE9F5") as SolidColorBrush;
                    Grid.SetRowSpan(Grid_Service_Tab, 1);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 15)
                {
                    // Platforms 13 and 15 place a 200 by 200 tile shifted 50 pixels left and 100
                    // up; platforms 14 and 16 receive the same values in the next branch.
                    MLGTile_Image.Width = 200;
                    MLGTile_Image.Height = 200;
                    MLGTile_Image.Margin = new Thickness(-50, -100, 0, 0);
                    EVATile_Image.Visibility = Visibility.Collapsed;
                    MLGTile_Image.Visibility = Visibility.Visible;
                    MainTitle.Margin = new Thickness(10, -2, 0, 0);
                    Grid_Right_TabControl_Block.Background = new BrushConverter().ConvertFromString("#19485A87") as SolidColorBrush;
                    Menu_AfterSales.Background = new BrushConverter().ConvertFromString("#19485A87") as SolidColorBrush;
                    Menu_Knowledge.Background = new BrushConverter().ConvertFromString("#19485A87") as SolidColorBrush;
                    Grid.SetRowSpan(Grid_Service_Tab, 1);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 16)
                {
                    MLGTile_Image.Width = 200;
                    MLGTile_Image.Height = 200;
                    MLGTile_Image.Margin = new Thickness(-50, -100, 0, 0);
                    EVATile_Image.Visibility = Visibility.Collapsed;
                    MLGTile_Image.Visibility = Visibility.Visible;
                    MainTitle.Margin = new Thickness(10, -2, 0, 0);
                    Grid_Right_TabControl_Block.Background = new BrushConverter().ConvertFromString("#19485A87") as SolidColorBrush;
                    Menu_AfterSales.Background = new BrushConverter().ConvertFromString("#19485A87") as SolidColorBrush;
                    Menu_Knowledge.Background = new BrushConverter().ConvertFromString("#19485A87") as SolidColorBrush;
                    Grid.SetRowSpan(Grid_Service_Tab, 1);
                }
                else
                {
                    // Any other UI_Platform value, including 0 or an unlisted number, hides both
                    // tiles and keeps the translucent default colour with a single-row span.
                    EVATile_Image.Visibility = Visibility.Collapsed;
                    MLGTile_Image.Visibility = Visibility.Collapsed;
                    MainTitle.Margin = new Thickness(0, -2, 0, 0);
                    Grid_Right_TabControl_Block.Background = new BrushConverter().ConvertFromString("#19485A87") as SolidColorBrush;
                    Menu_AfterSales.Background = new BrushConverter().ConvertFromString("#19485A87") as SolidColorBrush;
                    Menu_Knowledge.Background = new BrushConverter().ConvertFromString("#19485A87") as SolidColorBrush;
                    Grid.SetRowSpan(Grid_Service_Tab, 1);
                }


            });

            // Sent after the synchronous styling above and before the task starts, so the show
            // command is issued before UsLoaded begins.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);

            // UsLoaded runs on a thread-pool task, so the Loaded handler returns without waiting.
            // The hide command follows only when UsLoaded returns normally, since an exception
            // would end the task before that line.
            Task.Factory.StartNew(() =>
            {
                UsLoaded();
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
            });
        }

        private void UserControl_UnLoaded(object sender, RoutedEventArgs e)
        {
            // Clears both first-time flags; bfirst and bFirst are separate fields that differ only
            // in letter case.
            bfirst = false;
            bFirst = false;
        }
        private bool bfirst = false;
    }
}
