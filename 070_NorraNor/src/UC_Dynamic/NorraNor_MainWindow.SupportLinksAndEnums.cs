/*
 * Extends the main window's user control with three click handlers that open the same support page
 * in the default browser through the Windows launcher. It also adds delegate types for marshalled
 * UI updates and the enums for modes and message states.
 */
namespace UC_Dynamic
{
    using System;
    using System.Windows.Media.Animation;
    using Windows.Security.Cryptography.Core;
    using GalreLio;
    using System.Net.NetworkInformation;
    using System.Net.Http;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using PowerTool_Lib;
    using UC_Dynamic.Lib;
    using System.Collections.Concurrent;
    using DataCenter;
    using System.Windows.Threading;

    public partial class NorraNor_MainWindow : UserControl
    {
        private delegate void UpdateUIDispatcherDelegate();
        private delegate void DrawTrafficGraphicDataDelegate(GalreLio.status_result_obj r_status_obj);
        private delegate void DrawWirelessSignalQualityGraphicDataDelegate(GalreLio.get_survey_object r_obj);

        /// <summary>
        /// Being async void, any launch failure is caught and ignored, so the user gets no feedback
        /// if the browser cannot open.
        /// </summary>
        async void TroubleShootingResult_Click(object obj, RoutedEventArgs e)
        {
            try
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri("https://account.example/services/tickets"));
            }
            catch
            {
            }
        }
        async void ServiceTicks_Click(object obj, RoutedEventArgs e)
        {
            try
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri("https://account.example/services/tickets"));
            }
            catch
            {
            }
        }
        async void ButtonRepairGoSupport_Click(object obj, RoutedEventArgs e)
        {
            try
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri("https://account.example/services/tickets"));
            }
            catch
            {
            }
        }

        /// <summary>
        /// The explicit numbers fix each mode's value, so reordering members does not change stored
        /// or compared values.
        /// </summary>
        private enum ModeIndex
        {
            None = 0,
            AI = 1,
            Gaming = 2,
            Streaming = 3,
            WFH = 4,
            QoS = 5,
        }

        /// <summary>
        /// Invalid through CountMax take 1 to 4 implicitly, while TwoLine and Other stay pinned at
        /// 98 and 99 whatever is inserted before them.
        /// </summary>
        public enum MsgStatus
        {
            None = 0,
            Invalid,
            Blank,
            ValueMustOver,
            CountMax,
            TwoLine = 98,
            Other = 99
        }
    }
}
