/*
 * Declares the main window's delegate types and message/mode enums, and part of a test user
 * control. The test control holds language, style and image resource dictionaries, lets the user
 * drag the active window, and has empty lifecycle and content hooks.
 */
using CS_CommonAPI;
using GalreLio;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using NorraNor.Lib;
using Windows.System;

namespace NorraNor
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Concrete delegate types allow these method signatures to be passed to calls such as
        /// Dispatcher.Invoke, which take a Delegate.
        /// </summary>
        private delegate void UpdateUIDispatcherDelegate();
        private delegate void DrawTrafficGraphicDataDelegate(status_result_obj r_status_obj);
        private delegate void DrawWirelessSignalQualityGraphicDataDelegate(get_survey_object r_obj);

        /// <summary>
        /// Values without an initializer run 0 to 4 in order; TwoLine and Other are pinned to 98
        /// and 99, so inserting values above them leaves those two unchanged.
        /// </summary>
        public enum MsgStatus
        {
            None,
            Invalid,
            Blank,
            ValueMustOver,
            CountMax,
            TwoLine = 98,
            Other = 99
        }

        /// <summary>
        /// Explicit numbers 0 to 5 keep each mode's value fixed; None is also the default of an
        /// unset ModeIndex.
        /// </summary>
        private enum ModeIndex
        {
            None = 0,
            AI = 1,
            Gaming = 2,
            Streaming = 3,
            WFH = 4,
            QoS = 5
        }
    }
}


namespace NorraNor
{
    /// <summary>
    /// NorraNor_TestCreate.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_TestCreate : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Read once, when the control is constructed, from the platform's display LCID.
        /// </summary>
        public UInt32 iSystemDefaultLangID = CS_CommonAPI.DataCenter.PlatformInfo.DisplayLCID;

        /// <summary>
        /// 多語系對照表
        /// </summary>
        public System.Windows.ResourceDictionary resLanguageDictionary = new System.Windows.ResourceDictionary();

        /// <summary>
        /// 圖像大小DPI位置表
        /// </summary>
        public System.Windows.ResourceDictionary resCustomStyleDictionary = new System.Windows.ResourceDictionary();

        /// <summary>
        /// 圖片位置及名稱資料表
        /// </summary>
        public System.Windows.ResourceDictionary resImageDictionary = new System.Windows.ResourceDictionary();

        public NorraNor_TestCreate()
        {
            InitializeComponent();
        }

        private void UserControl_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only the active window is dragged; null when no window of this application is
            // active, and SingleOrDefault throws if more than one reports active.
            System.Windows.Window oParentWindow = System.Windows.Application.Current.Windows.OfType<System.Windows.Window>().SingleOrDefault(x => x.IsActive);
            if (oParentWindow != null)
            {
                // DragMove needs the left button held down, which this MouseLeftButtonDown handler
                // ensures.
                oParentWindow.DragMove();
            }
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void UserControl_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        /// <summary>
        /// StartContent, StopContent and Release have empty bodies, so calling them currently
        /// changes nothing.
        /// </summary>
        public void StartContent()
        {
        }

        public void StopContent()
        {
        }

        public void Release()
        {
        }
    }
}
