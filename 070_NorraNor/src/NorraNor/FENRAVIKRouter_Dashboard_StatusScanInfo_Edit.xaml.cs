/*
 * Edits the computer name and IP address of one scanned device, and draws a custom caret in its
 * text boxes. The edit button checks the IP with MainWindow.IsIPAddress and limits the name to 15
 * characters; if both pass, it asks MainWindow to run the query tagged with the button's handler
 * name. Clear writes defaultname and defaultIP back into the boxes, and Close hides the control
 * and sends the hide-mask command through DataCenter. For the caret, GotFocus picks a white or
 * black Border for the platform, SelectionChanged and GotFocus move it through ChangeCaretPos, and
 * LostFocus hides it. ChangeCaretPos does nothing until a GotFocus has chosen Border_Caret.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Automation.Peers;
using System.Windows.Threading;
using System.Net.NetworkInformation;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_Dashboard_StatusScanInfo_Edit.xaml 的互動邏輯
    /// </summary>
    public partial class FENRAVIKRouter_Dashboard_StatusScanInfo_Edit : UserControl
    {
        public NorraNor_MainWindow MainWindow;
        /// <summary>
        /// Clear writes these two values back into the boxes. Both start empty, so clearing before
        /// anything assigns them empties both fields.
        /// </summary>
        public string defaultname = "";
        public string defaultIP = "";

        public FENRAVIKRouter_Dashboard_StatusScanInfo_Edit(NorraNor_MainWindow _MainWindow)
        {
            MainWindow = _MainWindow;
            InitializeComponent();
        }
        /// <summary>
        /// Puts the caret after the last character with nothing selected. Any exception is
        /// swallowed, so focus still moves.
        /// </summary>
        private void tbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (null != sender)
            {

                try
                {
                    (sender as TextBox).Select((sender as TextBox).Text.Length, 0);

                }
                catch (Exception ex)
                {

                }

            }
        }
        private void bt_PELRAVELRouter_StatusScanInfo_Edit_Click(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                // The empty check short-circuits, so IsIPAddress is only called on non-empty text.
                // Either failure shows the message and stops before any query is sent.
                if (string.IsNullOrEmpty(tbx_PELRAVELRouter_StatusScanInfo_Edit_IP.Text) || !MainWindow.IsIPAddress(tbx_PELRAVELRouter_StatusScanInfo_Edit_IP.Text))
                {
                    MainWindow.InvalidMessageShow((string)TryFindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_IP"), 1, "");

                    return;
                }
                else if (tbx_PELRAVELRouter_StatusScanInfo_Edit_ComputerName.Text.Length > 15)
                {
                    MainWindow.InvalidMessageShow((string)TryFindResource("STR_tb_PELRAVELRouter_StatusScanInfo_ComputerName_title"), 4, "");

                    return;
                }
                // Reached only when both checks pass. MainWindow chooses the work by this tag
                // string, so it must match the handler name it expects.
                MainWindow.API_Query_Loading("bt_PELRAVELRouter_StatusScanInfo_Edit_Click");
            }
        }
        private void bt_PELRAVELRouter_StatusScanInfo_Clear_Click(object sender, RoutedEventArgs e)
        {
            if (null != sender)
            {
                try
                {
                    tbx_PELRAVELRouter_StatusScanInfo_Edit_ComputerName.Text = defaultname;
                    tbx_PELRAVELRouter_StatusScanInfo_Edit_IP.Text = defaultIP;
                }
                catch (Exception ex)
                {

                }
            }
        }
    
        private void bt_PELRAVELRouter_StatusScanInfo_Close_Click(object sender, RoutedEventArgs e)
        {
            // Hidden keeps the control in the layout so it can be shown again. The mask command
            // removes the overlay that covers the rest of the UI.
            this.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }
        public void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            TextBox TextBoxBuffer = sender as TextBox;
            ChangeCaretPos(TextBoxBuffer);
        }
        /// <summary>
        /// Caret state shared by the focus and selection handlers: GetTextBoxFocus says whether a
        /// box holds focus, and Border_Caret is the border drawn as the caret.
        /// </summary>
        Rect Rect_Caret;
        Point Point_Caret;
        bool GetTextBoxFocus = false;
        Border Border_Caret;
        bool PassFocusOnce;
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // Border_Caret is null until the first GotFocus, so selection changes before then are
            // ignored.
            if (TextBoxBuffer == null || Border_Caret == null) { return; }
            try
            {
                Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
                // An empty Rect has infinite coordinates, for example when layout is not ready, so
                // the caret stays where it is instead of being placed at an infinite margin.
                if (Double.IsInfinity(Rect_Caret.X) || Double.IsInfinity(Rect_Caret.Y))
                {
                    return;
                }
                // Only makes the caret visible while a box has focus. The position below is
                // updated either way.
                if (GetTextBoxFocus)
                {
                    if (Border_Caret.Visibility != System.Windows.Visibility.Visible)
                    {
                        Border_Caret.Visibility = System.Windows.Visibility.Visible;
                    }
                }
                // The margin is measured in the coordinates of the text box's grandparent, so the
                // box's parent and grandparent must both be Grids. Otherwise the cast throws and
                // the error is logged.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), (Grid)((Grid)TextBoxBuffer.Parent).Parent);
                // The caret is drawn 8 shorter than the character rect and moved down 4, so it is
                // centred. For example, a rect with height 24 at Y 2 gives a border 16 high, 6
                // below the box's top edge.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
                TextBoxBuffer.Focus();
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(@"Dashboard CaretPos:" + ex.StackTrace, false);
            }
        }

        public void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender == null) { return; }
            try
            {
                GetTextBoxFocus = true;
                // Platforms in this first group use the white caret. Any platform not listed falls
                // through to black.
                if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MSIR3 ||
                    DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MSIR3P ||
                    DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MAG_RipPro ||
                    DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.RPR304 ||
                    DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.RPR404)
                {
                    Border_Caret = Border_Caret_white;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MSIR3Pv2 ||
                    DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MAG_RipCruise ||
                    DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MAG_E271 ||
                    DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.RPR433 ||
                    DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.RPR433_mu)
                {
                    Border_Caret = Border_Caret_black;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MAG_EAP_1)
                {
                    Border_Caret = Border_Caret_black;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MAG_EAP_2)
                {
                    Border_Caret = Border_Caret_white;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MAG_EAP_3)
                {
                    Border_Caret = Border_Caret_black;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MAG_EAP_4)
                {
                    Border_Caret = Border_Caret_black;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MAG_EAP_5)
                {
                    Border_Caret = Border_Caret_white;
                }
                else
                {
                    Border_Caret = Border_Caret_black;
                }

                ChangeCaretPos(sender as TextBox);
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(ex.StackTrace, false);
            }
        }
        public void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender == null) { return; }
            try
            {
                GetTextBoxFocus = false;
                // Throws if no GotFocus has set Border_Caret yet; the exception is caught and
                // logged.
                Border_Caret.Visibility = System.Windows.Visibility.Hidden;
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(ex.StackTrace, false);
            }
        }


    }

}
