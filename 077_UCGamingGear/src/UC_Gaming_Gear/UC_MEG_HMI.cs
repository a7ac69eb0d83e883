/*
 * Draws a custom caret as a separate border on the pop-up canvas Canvas_PopContent of
 * DataCenter._B905D, following the caret of whichever TextBox raises selection changes. Focus
 * handlers set a shared flag that decides whether the caret may be shown, and losing focus hides
 * it again. Beyond that, the class declares a native internet-state import, a registry key path,
 * and many state fields for the device panel.
 */
using Newtonsoft.Json;
using SharpDX.XInput;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Gaming_Gear
{
    public partial class UC_MEG_HMI : UserControl
    {
        /// <summary>
        /// Reads the caret rectangle for the current caret index, translates the TextBox origin
        /// into canvas coordinates, and positions Border_Caret from both.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // When either coordinate is infinite, the method does nothing, so the caret keeps its
            // last position and visibility.
            bool flag2 = double.IsInfinity(Rect_Caret.X) || double.IsInfinity(Rect_Caret.Y);
            if (!flag2)
            {
                // The caret is only made visible while GetTextBoxFocus is true, which only the
                // GotFocus handler sets.
                bool flag3 = GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible;
                if (flag3)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0.0, 0.0), DataCenter._B905D.Canvas_PopContent);
                Border_Caret.Height = Rect_Caret.Height - 8.0;
                // Example: TextBox origin at (100, 50) on the canvas and caret rect X=12, Y=0,
                // Height=30 gives margin (112, 54) and height 22, trimming 4 px at top and bottom.
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4.0, 0.0, 0.0);
            }
        }

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.GetTextBoxFocus = true;
        }

        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            this.GetTextBoxFocus = false;
            // Once hidden, ChangeCaretPos will not show the caret again until GotFocus sets the
            // flag.
            this.Border_Caret.Visibility = Visibility.Hidden;
        }

        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            this.ChangeCaretPos(sender as TextBox);
        }

        public static string PELRAVEL_Project_Path
        {
            get
            {
                // A relative registry key path under SOFTWARE\Wow6432Node, the view Windows uses
                // for 32-bit entries on 64-bit systems.
                return "SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center";
            }
        }

        /// <summary>
        /// Win32 call that returns whether a connection exists and writes connection flags into
        /// lpdwFlags; dwReserved must be 0.
        /// </summary>
        [DllImport("wininet", EntryPoint = "InternetGetConnectedState")]
        public static extern bool InternetGetConnectedState(ref uint lpdwFlags, uint dwReserved);

        private Rect Rect_Caret;

        private Point Point_Caret;

        private bool GetTextBoxFocus;

        private const string Project_Name = "MEG_HMI";

        private const string DeviceName = "MEG Trident X2 HMI";

        internal Online_GameDataV2 GameData;

        private Thread Thread_FWUpdate;

        public bool bEditCheck;

        public bool bSelectAll;

        public bool bInitial;

        public bool bInitial_image;

        public bool bToggle;

        public bool bGetNetworkStatus;

        public bool bLanguage_Update;

        public bool bEpic_game;

        public bool binit;

        public bool installed_GamingMode;

        public bool installed_AIEngine;

        private UC_MEG_HMI.LCDPage CurrentLCDPage;

        public int CurrentHWFontType;

        public int CurrentHWFontColorG;

        public int CurrentHWFontColorB;

        public int TempHWFontType;

        public int TempHWFontColorG;

        public int TempHWFontColorB;

        private bool bUpdateWeather;

        public int CurrentBannerFontLines;

        public int CurrentBannerFontSpeed;

        public int CurrentBannerFontColorG;

        public int CurrentBannerFontColorB;

        public int TempBannerFontSpeed;

        public int TempBannerFontColorG;

        public int TempBannerFontColorB;

        private bool bClockEvent;

        private bool bReplaceOldest;

    }
}
