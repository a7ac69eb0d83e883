/*
 * Declares two types nested in MainWindow: a value pair holding a fan's speed and duty, and a
 * private list of LCD page kinds.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media.TextFormatting;
using System.Management;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Diagnostics.Eventing.Reader;
using Windows.UI.Xaml.Media.Imaging;
using System.Security.Policy;

namespace UC_Coreliquid
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {

        public struct FanMonitor
        {
            public int Speed;
            /// <summary>
            /// As a byte, the duty can hold only 0 to 255.
            /// </summary>
            public byte Duty;
        }

        #region Parameter
        /// <summary>
        /// Each page has an explicit number from 0 to 3, so reordering the entries does not change
        /// their values.
        /// </summary>
        private enum LCDPage
        {
            HW_Monitor = 0,
            GifImg = 1,
            Banner = 2,
            Clock = 3,
        }
        #endregion
    }
}
