/*
 * Drives the interactive side of the update panel. It counts drivers checked for install, shows
 * hover pop-ups with a driver's description or an upgrade notice, and opens store or landing
 * pages. It also sets status-grid visibility when the tab changes, passes mouse-wheel scrolling
 * between nested viewers, and runs the recommended-app buttons. The two pop-ups are Popup fields
 * created on first use and reused across hovers; each hover places a shared RichTextBox into a
 * fresh Border, so closing must detach it before the next open. Recommended-app actions send
 * semicolon-separated commands through SendData and read UTF-8 replies, while the presentation
 * tool's install state is read from the registry and polled after a download request.
 */
using System;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using System.Xml.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;

namespace UC_Live_Update
{
    /// <summary>
    /// Interaction logic for UC_NB_Update.xaml
    /// </summary>
    public partial class UC_NB_Update : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Raises the change notification for the bound property, re-reads ItemsSource from its
        /// binding and rebuilds the item views, so in-place edits to existing Driver objects appear
        /// even when the collection reference is unchanged. A null list view skips all three steps,
        /// including the notification.
        /// </summary>
        private void UpdateListView(System.Windows.Controls.ListView lv, string propertyName)
        {
            if (lv != null)
            {
                OnPropertyChanged(propertyName);
                lv.GetBindingExpression(System.Windows.Controls.ItemsControl.ItemsSourceProperty)?.UpdateTarget();
                lv.Items.Refresh();// 強制刷新 UI

            }
        }
        /// <summary>
        /// Each wheel handler passes its own inner ScrollViewer field to
        /// ListView_PreviewMouseWheel; the four differ only in which viewer they start from.
        /// </summary>
        private void ListViewScrollViewer_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            ListView_PreviewMouseWheel(sender, e, scrollViewer);
        }
        private void ListViewScrollViewer_PreviewMouseWheel_win10(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            ListView_PreviewMouseWheel(sender, e, scrollViewer_win10);
        }
        private void ListViewScrollViewer_PreviewMouseWheel_UWP(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            ListView_PreviewMouseWheel(sender, e, scrollViewer1);
        }
        private void ListViewScrollViewer_PreviewMouseWheel_recommand(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            ListView_PreviewMouseWheel(sender, e, scrollViewer2);
        }
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {


        }
        /// <summary>
        /// Only drivers with a newer server version count toward the install list: the item is
        /// marked as waiting, the counter grows and the install button turns on. Checking an item
        /// that is already current changes nothing, so the counter tracks only installable
        /// selections.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            Driver SelectedItem = (Driver)((System.Windows.Controls.CheckBox)sender).DataContext;
            if (SelectedItem.ServerHasNewerVersion)
            {
                SelectedItem.InstallStatus = Driver.ProcessStatus.InWaitingList.ToString();
                InstallListCounter += 1;
                IsEnable_InstallButton = true;
            }
        }

        /// <summary>
        /// Mirrors CheckBox_Checked for drivers with a newer version: the waiting mark is cleared
        /// and the counter drops, and the button turns off once the counter is zero or below. Two
        /// checked and one unchecked leaves 1, so the button stays enabled.
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            Driver SelectedItem = (Driver)((System.Windows.Controls.CheckBox)sender).DataContext;
            if (SelectedItem.ServerHasNewerVersion)
            {
                SelectedItem.InstallStatus = null;
                InstallListCounter -= 1;
                if (InstallListCounter <= 0)
                {
                    IsEnable_InstallButton = false;
                }
            }

        }

        private void Grid_Main_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }

        #region ToolTip

        private void UC_NB_Update1_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {

        }

        /// <summary>
        /// Applies the control's shared ScaleTransform on each size change so tooltips scale with
        /// the rest of the panel.
        /// </summary>
        private void ToolTip_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            ((System.Windows.Controls.ToolTip)sender).LayoutTransform = ScaleTransform;
        }

        /// <summary>
        /// Shows the driver's description in the shared custom Popup. An empty description closes
        /// any open pop-up and stops there. Otherwise an open pop-up is closed first, which
        /// detaches the description RichTextBox from its old Border; a WPF element can have only
        /// one parent, so wrapping it in the new Border without that step would fail.
        /// </summary>
        private void ToolTip_Sensor_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {

            System.Windows.FrameworkElement GridSensor = (System.Windows.FrameworkElement)sender;
            Driver DriverInfo = (Driver)GridSensor.DataContext;
            var Content = DriverInfo.Description;
            if (string.IsNullOrEmpty(Content))
            {
                if (m_customToolTip != null && m_customToolTip.IsOpen)
                {
                    CloseCustomTooTip();
                }
                return;
            }
            else
            {
                CreateCustomToolTipInstance();

                if (m_customToolTip.IsOpen)
                {
                    CloseCustomTooTip();
                }
                // The pop-up is anchored to the hovered element, and the text colour is looked up
                // from resources on every hover so the current resource value is used.
                m_customToolTip.PlacementTarget = (System.Windows.UIElement)sender;
                //Adjust Related Format
                DriverInfo.Description_RichTextBox.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("ToolTip_FontColor");
                System.Windows.Controls.Border border = new System.Windows.Controls.Border
                {
                    Width = ToolTip_Width,
                    Background = (System.Windows.Media.SolidColorBrush)TryFindResource("ToolTip_Background"),
                    BorderThickness = (Thickness)TryFindResource("ToolTip_BorderThickness"),
                    BorderBrush = (System.Windows.Media.SolidColorBrush)TryFindResource("ToolTip_BorderColor"),
                    CornerRadius = new System.Windows.CornerRadius(16),
                    Child = DriverInfo.Description_RichTextBox
                };


                // Descriptions holding a link use Relative placement, fixed to the hovered
                // element, so the pop-up stays put while the mouse moves onto it to click the
                // link; plain text follows the mouse.
                if (DriverInfo.Description.Contains("http"))
                {
                    m_customToolTip.Placement = System.Windows.Controls.Primitives.PlacementMode.Relative;
                }
                else
                {
                    m_customToolTip.Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse;
                }
                m_customToolTip.Child = border;
                m_customToolTip.IsOpen = true;
            }
        }
        /// <summary>
        /// Leaves the pop-up open only when the description contains a link and the mouse is now
        /// over the pop-up itself, so the user can reach the link; the pop-up's own MouseLeave
        /// closes it afterwards. Items without a description return early because no pop-up was
        /// opened for them.
        /// </summary>
        private void ToolTip_Sensor_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.FrameworkElement GridSensor = (System.Windows.FrameworkElement)sender;
            Driver DriverInfo = (Driver)GridSensor.DataContext;
            if (string.IsNullOrEmpty(DriverInfo.Description))
            {
                return;
            }
            if (m_customToolTip != null && m_customToolTip.IsOpen)
            {
                //滑鼠不再連結上...
                if ((NB_Support.StringExtensions.IgnoreCaseContains(DriverInfo.Description, "http") && m_customToolTip.IsMouseOver) == false)
                    CloseCustomTooTip();
            }
        }
        /// <summary>
        /// Marking the event handled cancels the standard tooltip for items with no description, so
        /// an empty tooltip never shows.
        /// </summary>
        private void Tblk_name_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var header = sender as System.Windows.Controls.TextBlock;
            if (string.IsNullOrEmpty(((Driver)header.DataContext).Description))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Builds the shared Popup once; later calls reuse it. The size handler is called once by
        /// hand with null args so the scale applies before any size change, then subscribed for
        /// later ones. AllowsTransparency lets the Border's rounded corners show without a square
        /// backdrop.
        /// </summary>
        private void CreateCustomToolTipInstance()
        {
            if (m_customToolTip == null)
            {
                m_customToolTip = new System.Windows.Controls.Primitives.Popup
                {
                    Width = ToolTip_Width,
                    Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse,
                    AllowsTransparency = true,
                };

                m_customToolTip.MouseLeave += CustomTooltip_MouseLeave;
                CustomTooltip_SizeChanged(m_customToolTip, null);
                m_customToolTip.SizeChanged += CustomTooltip_SizeChanged;
            }
        }

        /// <summary>
        /// Closes the pop-up and breaks the Popup, Border, RichTextBox chain so the description box
        /// is free to go into a new Border on the next hover. Assumes the pop-up exists and that
        /// its child, if any, is a Border; the callers check or create it first.
        /// </summary>
        private void CloseCustomTooTip()
        {
            m_customToolTip.IsOpen = false;
            if (m_customToolTip.Child != null)
            {
                if (((System.Windows.Controls.Border)m_customToolTip.Child).Child != null)
                {
                    ((System.Windows.Controls.Border)m_customToolTip.Child).Child = null;
                }
                m_customToolTip.Child = null;
            }
        }
        private void CustomTooltip_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            ((System.Windows.Controls.Primitives.Popup)sender).LayoutTransform = ScaleTransform;
        }
        /// <summary>
        /// Fires when the mouse leaves the pop-up itself, which is how a link-bearing pop-up kept
        /// open by ToolTip_Sensor_MouseLeave finally closes; any error while closing is swallowed.
        /// </summary>
        private void CustomTooltip_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {

            try
            {
                CloseCustomTooTip();

            }
            catch (Exception)
            {
            }

        }
        #endregion

        #region WinUpdate_ToolTip Setting
        /// <summary>
        /// Holds the upgrade notice built by Create_ToolTip_UpgradedWin11_Content; every hover
        /// reuses it and places it in a new Border.
        /// </summary>
        public System.Windows.Controls.RichTextBox ToolTip_UpgradedWin11_RichTextBox { get; set; }
        /// <summary>
        /// Builds the read-only upgrade notice: two resource text lines, then a hyperlink whose
        /// text and target also come from resources. IsDocumentEnabled lets the hyperlink respond
        /// to clicks inside the RichTextBox, and RequestNavigate opens the target through the
        /// shell. This must run before ToolTip_UpgradedWin11_Sensor_MouseEnter, which wraps this
        /// box; a missing or malformed URL resource makes the Uri constructor throw here.
        /// </summary>
        public void Create_ToolTip_UpgradedWin11_Content()
        {
            ToolTip_UpgradedWin11_RichTextBox = new System.Windows.Controls.RichTextBox();
            ToolTip_UpgradedWin11_RichTextBox.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("ToolTip_FontColor");
            ToolTip_UpgradedWin11_RichTextBox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
            ToolTip_UpgradedWin11_RichTextBox.BorderThickness = new System.Windows.Thickness(0);
            ToolTip_UpgradedWin11_RichTextBox.Margin = new System.Windows.Thickness(30);
            ToolTip_UpgradedWin11_RichTextBox.FontFamily = new System.Windows.Media.FontFamily("Segoe UI");
            ToolTip_UpgradedWin11_RichTextBox.FontSize = 32;
            ToolTip_UpgradedWin11_RichTextBox.IsDocumentEnabled = true;
            ToolTip_UpgradedWin11_RichTextBox.IsReadOnly = true;

            var paragraph = new System.Windows.Documents.Paragraph();
            paragraph.Margin = new System.Windows.Thickness(0);

            // Each double line break leaves one blank line between the two message lines, and the
            // triple break leaves two blank lines before the link.
            string PlainText = (string)TryFindResource("Tab_LiveUpdate_UpgradeWin11_Message_Line1") + "\r\n\r\n" + (string)TryFindResource("Tab_LiveUpdate_UpgradeWin11_Message_Line2") + "\r\n\r\n\r\n";
            paragraph.Inlines.Add(PlainText);

            string HyperLinkText = (string)TryFindResource("Tab_LiveUpdate_UpgradeWin11_HyperLinkText_Line1");
            string HyperLinkURL = (string)TryFindResource("Tab_LiveUpdate_UpgradeWin11_HyperLink_URL");
            var hyperlink = new System.Windows.Documents.Hyperlink();

            hyperlink.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("ToolTip_HyperLinkFontColor");
            hyperlink.IsEnabled = true;
            hyperlink.Inlines.Add(HyperLinkText);
            hyperlink.NavigateUri = new Uri(HyperLinkURL);
            hyperlink.RequestNavigate += (sender, args) =>
            {
                System.Diagnostics.Process.Start(args.Uri.ToString());
            };
            paragraph.Inlines.Add(hyperlink);
            //添加段落并设置样式
            if (ToolTip_UpgradedWin11_RichTextBox.Document.Blocks.Count > 0)
            {
                // Removes any blocks the new box's document already holds so the notice paragraph
                // is its only content.
                ToolTip_UpgradedWin11_RichTextBox.Document.Blocks.Clear();
            }
            ToolTip_UpgradedWin11_RichTextBox.Document.Blocks.Add(paragraph);


        }

        /// <summary>
        /// Same create-once pattern as CreateCustomToolTipInstance, sized with the upgrade notice
        /// width, and it also subscribes MouseEnter on the pop-up.
        /// </summary>
        private void CreateCustomToolTipInstance_UpgradedWin11()
        {
            if (m_customToolTip_UpgradedWin11 == null)
            {
                m_customToolTip_UpgradedWin11 = new System.Windows.Controls.Primitives.Popup
                {
                    Width = ToolTip_Width_UpgradedWin11,
                    Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse,
                    AllowsTransparency = true,
                };

                m_customToolTip_UpgradedWin11.MouseEnter += CustomTooltip_UpgradedWin11_MouseEnter;
                m_customToolTip_UpgradedWin11.MouseLeave += CustomTooltip_UpgradedWin11_MouseLeave;
                CustomTooltip_UpgradedWin11_SizeChanged(m_customToolTip_UpgradedWin11, null);
                m_customToolTip_UpgradedWin11.SizeChanged += CustomTooltip_UpgradedWin11_SizeChanged;
            }
        }

        /// <summary>
        /// Closes the upgrade pop-up and detaches the shared notice RichTextBox from its Border,
        /// for the same one-parent reason as CloseCustomTooTip.
        /// </summary>
        private void CloseCustomTooTip_UpgradedWin11()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
            }));
            m_customToolTip_UpgradedWin11.IsOpen = false;
            if (m_customToolTip_UpgradedWin11.Child != null)
            {
                if (((System.Windows.Controls.Border)m_customToolTip_UpgradedWin11.Child).Child != null)
                {
                    ((System.Windows.Controls.Border)m_customToolTip_UpgradedWin11.Child).Child = null;
                }
                m_customToolTip_UpgradedWin11.Child = null;
            }
        }
        /// <summary>
        /// Same scaling as the description pop-up, applied on each size change.
        /// </summary>
        private void CustomTooltip_UpgradedWin11_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            ((System.Windows.Controls.Primitives.Popup)sender).LayoutTransform = ScaleTransform;
        }
        private void CustomTooltip_UpgradedWin11_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {

            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                }));
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Leaving the upgrade pop-up itself closes it, completing the hand-off from the sensor's
        /// MouseLeave.
        /// </summary>
        private void CustomTooltip_UpgradedWin11_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {

            try
            {
                CloseCustomTooTip_UpgradedWin11();
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Opens the upgrade notice anchored to the hovered element, with Relative placement in
        /// every case because the notice carries a link the user must be able to reach. Any
        /// failure, such as the notice box not having been built yet, is swallowed and nothing
        /// opens.
        /// </summary>
        private void ToolTip_UpgradedWin11_Sensor_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                CreateCustomToolTipInstance_UpgradedWin11();
                if (m_customToolTip_UpgradedWin11.IsOpen)
                {
                    CloseCustomTooTip_UpgradedWin11();
                }
                m_customToolTip_UpgradedWin11.PlacementTarget = (System.Windows.UIElement)sender;
                //Adjust Related Format
                ToolTip_UpgradedWin11_RichTextBox.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("ToolTip_FontColor");
                System.Windows.Controls.Border border = new System.Windows.Controls.Border
                {
                    Width = ToolTip_Width_UpgradedWin11,
                    Background = (System.Windows.Media.SolidColorBrush)TryFindResource("ToolTip_Background"),
                    BorderThickness = (Thickness)TryFindResource("ToolTip_BorderThickness"),
                    BorderBrush = (System.Windows.Media.SolidColorBrush)TryFindResource("ToolTip_BorderColor"),
                    CornerRadius = new System.Windows.CornerRadius(16),
                    Child = ToolTip_UpgradedWin11_RichTextBox
                };
                m_customToolTip_UpgradedWin11.Placement = System.Windows.Controls.Primitives.PlacementMode.Relative;

                m_customToolTip_UpgradedWin11.Child = border;
                m_customToolTip_UpgradedWin11.IsOpen = true;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Closes only when the mouse has not moved onto the pop-up; otherwise the pop-up's own
        /// MouseLeave closes it.
        /// </summary>
        private void ToolTip_UpgradedWin11_Sensor_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if (m_customToolTip_UpgradedWin11 != null && m_customToolTip_UpgradedWin11.IsOpen && (m_customToolTip_UpgradedWin11.IsMouseOver == false))
                    CloseCustomTooTip_UpgradedWin11();
            }
            catch
            {
            }
        }

        #endregion  WinUpdate_ToolTip Setting



        #region NamePanel(Score System) related action

        /// <summary>
        /// Clicking a name cell opens the driver's store or web page; errors, including a
        /// DataContext that is not a Driver, are logged.
        /// </summary>
        private void NameCellGrid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                System.Windows.Controls.Grid GridSender = (System.Windows.Controls.Grid)sender;
                Driver Driver = (Driver)GridSender.DataContext;
                OpenToMicrosoftStore(Driver);

            }
            catch (Exception ex)
            {
                Helpers.Log("Exception : " + ex.Message);
            }


        }

        /// <summary>
        /// Forces a layout pass on the cell grid each time it resizes.
        /// </summary>
        private void NameCellGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            System.Windows.Controls.Grid GridSender = (System.Windows.Controls.Grid)sender;
            GridSender.UpdateLayout();


        }
        /// <summary>
        /// Rewrites a store address to use the locale-free "store" path segment. The query is cut
        /// at the first '?', everything up to and including the base address is removed, and a
        /// first segment other than "store" is replaced by it. Example: a remainder
        /// en-us/p/app/9abc splits into four segments, "en-us" becomes "store", and the base plus
        /// store/p/app/9abc is returned.
        /// </summary>
        private string ProcessAddress(string address)
        {
            string maturity = "";
            string microsoftStoreUrl = "https://www.microsoft.com/";
            if (address.Contains('?'))
                address = address.Remove(address.IndexOf('?'));
            string[] arr = address.Remove(0, address.IndexOf(microsoftStoreUrl) + microsoftStoreUrl.Length).Split('/');
            if (!arr[0].Equals("store"))
            {
                try
                {
                    var cinfo = System.Globalization.CultureInfo.GetCultureInfo(arr[0]);
                }
                catch (Exception ex)
                {
                    Helpers.Log("Exception : " + ex.Message);
                }
                arr[0] = "store";
            }
            maturity = microsoftStoreUrl + string.Join("/", arr);
            Helpers.Log("Open Microsoft Store : " + maturity);
            return maturity;
        }

        /// <summary>
        /// Store addresses in File go through ProcessAddress; any other item opens its Link. A null
        /// item does nothing, and a null File throws, which each caller shown here catches and
        /// logs.
        /// </summary>
        private void OpenToMicrosoftStore(Driver SelectedItem)
        {
            if (SelectedItem == null)
            {
                return;
            }
            if (SelectedItem.File.Contains("www.microsoft.com"))
            {
                System.Diagnostics.Process.Start(ProcessAddress(SelectedItem.File));
            }
            else
            {
                System.Diagnostics.Process.Start(SelectedItem.Link);
            }
        }

        /// <summary>
        /// Enter or Space on the list opens the selected driver's page; with nothing selected the
        /// item is null and OpenToMicrosoftStore returns.
        /// </summary>
        private void Lv_uwp_KeyDown(object sender, KeyEventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            if (e.Key == Key.Return || e.Key == Key.Return || e.Key == Key.Space)
            {
                try
                {
                    System.Windows.Controls.ListView lv = (System.Windows.Controls.ListView)sender;
                    Driver SelectedItem = (Driver)lv.SelectedItem;
                    OpenToMicrosoftStore(SelectedItem);
                }
                catch (Exception ex)
                {
                    Helpers.Log("Exception : " + ex.Message);
                }
            }
        }
        /// <summary>
        /// The button's DataContext is the Driver of its row.
        /// </summary>
        private void Btn_openMicrosoftStore_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Controls.Button btn = (System.Windows.Controls.Button)sender;
                Driver SelectedItem = (Driver)btn.DataContext;
                OpenToMicrosoftStore(SelectedItem);
            }
            catch (Exception ex)
            {
                Helpers.Log("Exception : " + ex.Message);
            }
        }

        #endregion NamePanel(Score System) related action

        #region Tab Switch
        /// <summary>
        /// SelectionChanged is a bubbling routed event, so selection changes in lists inside the
        /// tabs also arrive here; comparing against CurrentSelectdTabIndex makes only a real tab
        /// change reapply visibility. Tab 0 shows the BIOS group and sets the status grids from the
        /// connection, no-update and waiting flags. Tab 2 hides the message and status grids and
        /// the BIOS recommendation button, then refreshes the presentation tool's buttons. Any
        /// other tab hides the BIOS group and keeps only the waiting grid driven by its flag.
        /// </summary>
        private void TabCtrl_Main_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {

                // IsInitialized keeps the handler from acting while the control tree is still
                // loading, and a SelectedIndex of -1 means no tab is selected.
                if (TabCtrl_Main != null && TabCtrl_Main.IsInitialized == true && TabCtrl_Main.SelectedIndex >= 0)
                {

                    if (TabCtrl_Main.SelectedIndex != CurrentSelectdTabIndex)
                    {
                        CurrentSelectdTabIndex = TabCtrl_Main.SelectedIndex;
                        switch (TabCtrl_Main.SelectedIndex)
                        {
                            case 0:
                                {
                                    this.bios_group.Visibility = Visibility.Visible;
                                    this.btn_recommend_biosUpdate.Visibility = Visibility.Visible;
                                    Grid_noConnection.Visibility = IsNotConnected == true ? Visibility.Visible : Visibility.Collapsed;
                                    Grid_noUpdates.Visibility = IsNoUpdate == true ? Visibility.Visible : Visibility.Collapsed;
                                    Grid_waitUpdates.Visibility = IsWaitForUpdate == true ? Visibility.Visible : Visibility.Collapsed;

                                    break;
                                }
                            case 2:
                                {
                                    this.btn_recommend_biosUpdate.Visibility = Visibility.Collapsed;
                                    Grid_Messages.Visibility = Visibility.Collapsed;
                                    Grid_noConnection.Visibility = Visibility.Collapsed;
                                    Grid_noUpdates.Visibility = Visibility.Collapsed;
                                    Grid_waitUpdates.Visibility = Visibility.Collapsed;
                                    RefreshAiPPTButtonState();
                                    break;
                                }
                            default:
                                {
                                    this.bios_group.Visibility = Visibility.Collapsed;
                                    Grid_noConnection.Visibility = Visibility.Collapsed;
                                    Grid_noUpdates.Visibility = Visibility.Collapsed;
                                    Grid_waitUpdates.Visibility = IsWaitForUpdate == true ? Visibility.Visible : Visibility.Collapsed;
                                    break;
                                }

                        }
                    }
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only an https link is used as given; anything else, including null, falls back to the
        /// default landing page. When the chosen address contains the keyword checked below, the
        /// China-site page is used instead if the OEM log file holds the checked marker or the UI
        /// language resource is zh-CN. File read errors are logged and treated as no marker, and a
        /// failed launch is logged.
        /// </summary>
        private void OpenLandingPage(string link)
        {
            try
            {
                string landingPageURL = "";
                if (!string.IsNullOrEmpty(link) && link.StartsWith("https://"))
                {
                    landingPageURL = link;
                }
                else
                {
                    landingPageURL = "https://www.vendor.example/Landing/Animaze?utm_source=Center&utm_medium=Live+update&utm_campaign=Animaze";

                }
                if (NB_Support.StringExtensions.IgnoreCaseContains(landingPageURL, "Animaze") == true)
                {
                    //Read HDD SN..

                    string hdd_image_sn = "";
                    try
                    {
                        if (File.Exists(@"C:\Windows\System32\oobe\OEM\Log\HddImageSN.txt"))
                        {
                            hdd_image_sn = File.ReadAllText(@"C:\Windows\System32\oobe\OEM\Log\HddImageSN.txt");
                        }
                    }
                    catch (Exception Msg)
                    {
                        Helpers.Log("Exception : " + Msg.Message);
                    }

                    if ((string.IsNullOrEmpty(hdd_image_sn) == false && NB_Support.StringExtensions.IgnoreCaseContains(hdd_image_sn, "M5-Z")) ||
                        NB_Support.StringExtensions.IgnoreCaseContains(NB_Support.Localization.GetCurrentUILanguageResourceName(), "zh-CN")) //Current Language is Chinese..
                    {
                        //China..
                        landingPageURL = "https://cn.vendor.example/Landing/animaze/nb";
                    }

                }

                System.Diagnostics.Process.Start(landingPageURL);
            }
            catch (Exception Msg)
            {
                Helpers.Log("Exception : " + Msg.Message);
            }
        }
        #region RecommendAction
        /// <summary>
        /// The row's Link goes to OpenLandingPage, which supplies the default page when it is empty
        /// or not https.
        /// </summary>
        private void RecommendAppCell_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                System.Windows.Controls.Grid GridSender = (System.Windows.Controls.Grid)sender;
                var Link = ((Driver)GridSender.DataContext).Link;
                OpenLandingPage(Link);

            }
            catch (Exception ex)
            {

                Helpers.Log("Exception : " + ex.Message);
            }


        }
        /// <summary>
        /// The button's Content text is taken as the link, so content that is not an https address
        /// opens the default landing page.
        /// </summary>
        private void Btn_openLandingPage_1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Controls.Button btn = (System.Windows.Controls.Button)sender;
                var Link = (btn.Content).ToString();
                OpenLandingPage(Link);
            }
            catch (Exception ex)
            {
                Helpers.Log("Exception : " + ex.Message);
            }
        }
        #endregion RecommendAction

        #endregion Tab Switch

        #region ListViewScrollViewer Init

        /// <summary>
        /// Scrolls the inner viewer while it still has room in the wheel's direction, and hands the
        /// wheel to the nearest outer ScrollViewer once it reaches the top or bottom. Subtracting
        /// Delta moves down for negative deltas: offset 300 with Delta -120 goes to 420. At offset
        /// 0 with Delta 120 the outer viewer moves instead, by the same amount. A zero Delta
        /// matches neither direction and falls to the outer branch, which then scrolls by zero.
        /// </summary>
        private void ListView_PreviewMouseWheel(object sender, MouseWheelEventArgs e, System.Windows.Controls.ScrollViewer scrollViewer)
        {
            try
            {
                if (scrollViewer != null)
                {
                    double offset_1 = scrollViewer.VerticalOffset;
                    double scrollable_1 = scrollViewer.ScrollableHeight;
                    bool isScrollingDown = e.Delta < 0;
                    bool isScrollingUp = e.Delta > 0;
                    // Check if the inner scrollviewer has reached its scrolling limits.
                    if ((isScrollingDown && offset_1 < scrollable_1) || (isScrollingUp && offset_1 > 0))
                    {

                        scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
                    }
                    else
                    {
                        // Otherwise, scroll the parent ScrollViewer instead.
                        ScrollViewer parentScrollViewer = FindParent<ScrollViewer>(scrollViewer);
                        if (parentScrollViewer != null)
                        {
                            parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - e.Delta);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helpers.Log("Exception on PreviewMouseWheel: " + ex.Message);
            }
        }

        /// <summary>
        /// Walks up the visual tree from the child's parent until it meets a T, so the child itself
        /// is never returned, and it returns null at the root. A child that is not a visual makes
        /// GetParent throw, which is logged and yields null.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            try
            {
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);

                // If we've reached the top of the visual tree, return null.
                while (parentObject != null && !(parentObject is T))
                {
                    parentObject = VisualTreeHelper.GetParent(parentObject);
                }

                return parentObject as T;
            }
            catch (Exception ex)
            {
                Helpers.Log("Exception on FindParent: " + ex.Message);
                return default(T);
            }
        }

        #endregion ListViewScrollViewer Init

        /// <summary>
        /// Reads the install folder from the machine-wide uninstall entry. Registry.GetValue
        /// returns null for a missing key and the empty default for a missing value;
        /// Directory.Exists is false for both, so either case reports not installed with an empty
        /// path.
        /// </summary>
        private bool IsInstalled_GPG(out string installedExePath)
        {
            var mainPath = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\GooglePlayGames",
                                        "InstallLocation", string.Empty);

            var str = mainPath?.ToString();

            if (System.IO.Directory.Exists(str) &&
                System.IO.File.Exists(Path.Combine(str, "Bootstrapper.exe")))
            {
                installedExePath = Path.Combine(str, "Bootstrapper.exe");
                return true;
            }

            installedExePath = "";
            return false;
        }
        /// <summary>
        /// Starts the installed launcher when one is found; otherwise opens the fixed web page
        /// through the shell.
        /// </summary>
        private void Btn_recommend_GPG_Click(object sender, RoutedEventArgs e)
        {
            string installedExePath;
            if (IsInstalled_GPG(out installedExePath))
            {
                System.Diagnostics.Process.Start(installedExePath);
            }
            else
            {
                System.Diagnostics.Process.Start("https://play.google.com/googleplaygames?brand=MSIW&pc_campaign=pelravel_msiw&pcampaignid=oem_pelravel_msiw");
            }
        }
        /// <summary>
        /// Treats the app as installed when its package folder exists under the user's local
        /// Packages directory; the folder name is used exactly as written.
        /// </summary>
        private bool IsInstalled_PelravelAiRobot()
        {
            string localPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            // 將子路徑組合起來
            string pathToCheck = System.IO.Path.Combine(localPath, "Packages", "9426SYVANOINTERNATION.MSIAIArtist_kzh8wxbdkxb8p");
            if (Directory.Exists(pathToCheck))
            {
                return true;  // App is installed as a UWP
            }
            return false;
        }
        private async void Btn_recommend_PelravelAiRobot_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Btn_recommend_PelravelAiRobot1_Click(object sender, RoutedEventArgs e)
        {

        }
        private void Btn_recommend_PelravelAiRobot2_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Asks the service to download and run the presentation tool's installer, then waits for
        /// the install. The flag and the disabled button block a second request while one runs, and
        /// the finally block restores both even on failure. The reply must be "OK" after trimming,
        /// in any letter case; "No Response" and "Command Failed" never match, so no waiting
        /// happens then. On OK the registry is polled about every 2000 ms for up to 120000 ms; once
        /// the tool appears, Open replaces Download and the tool is started.
        /// </summary>
        private async void Btn_recommend_AiPPT_Download(object sender, RoutedEventArgs e)
        {
            if (_isAiPPTDownloadInProgress)
            {
                Helpers.Log("[AiPPT] Download request ignored because a previous request is still running.");
                return;
            }

            _isAiPPTDownloadInProgress = true;
            btn_recommend_AiPPT_Download.IsEnabled = false;
            try
            {
                string chinaUrl = "https://download.vendor-cn.example/uti_exe/DT-AiPPT-2.0.1-x64.zip";
                string globalUrl = "https://download.vendor.example/uti_exe/AiPPT-NB-2.0.1-x64.zip";

                // The mirror follows IsChinaUser, and the command is the verb and the URL joined
                // by a semicolon.
                string resource_Url = IsChinaUser() ? chinaUrl : globalUrl;
                Helpers.Log("[AiPPT] Detected region: " + (IsChinaUser() ? "China" : "Global"));
                Helpers.Log("[AiPPT] Download URL: " + resource_Url);
                var Command = "DownloadAndRunAIPPT;" + resource_Url;
                string response = string.Empty;
                var returnData = SendData(Command);
                if (returnData != null && returnData.Length > 0)
                {
                    try
                    {
                        response = Encoding.UTF8.GetString(returnData);
                    }
                    catch (Exception ex)
                    {
                        Helpers.Log("[AiPPT] Failed to parse response: " + ex.Message);
                        response = "Command Failed";
                    }
                }
                else
                {
                    response = "No Response";
                }

                Helpers.Log("[AiPPT] Server response status: " + response);

                if (string.Equals(response?.Trim(), "OK", StringComparison.OrdinalIgnoreCase))
                {
                    // The await keeps the UI responsive during the wait; a timeout returns false
                    // and leaves the buttons unchanged.
                    var isInstalled = await WaitForAiPPTReadyAsync(120000, 2000);
                    Helpers.Log("[AiPPT] Installation completed: " + isInstalled);
                    if (isInstalled)
                    {
                        UpdateAiPPTButtonState(true);
                    }
                    if (isInstalled && !LaunchAiPPT())
                    {
                        Helpers.Log("[AiPPT] Installation completed, but failed to launch AiPPT.");
                    }
                }
            }
            finally
            {
                _isAiPPTDownloadInProgress = false;
                btn_recommend_AiPPT_Download.IsEnabled = true;
            }
        }
        /// <summary>
        /// 判斷是否為中國使用者
        /// </summary>
        /// <returns></returns>
        public bool IsChinaUser()
        {
            // 第一層：依區域判斷
            try
            {
                // The resolved region code is checked first. The registry Nation value is compared
                // with the fixed value below only when the code is not "CN" or the check throws;
                // errors in either step are swallowed, leaving false.
                if (ResolveRegion() == "CN")
                    return true;
            }
            catch { }

            // 第二層：原本的 Nation 邏輯作為最終 fallback
            try
            {
                // The key is opened under the current user; a missing key or value gives null
                // through the ?. chain, which never equals the expected value.
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Control Panel\International\Geo"))
                {
                    if (key?.GetValue("Nation")?.ToString() == "45")
                        return true;
                }
            }
            catch { }

            return false;
        }
        /// <summary>
        /// Tries LaunchAiPPT first, which checks the per-user key and then the machine key. Only if
        /// that fails does it read the machine key alone and report a missing path or file in a
        /// message box; launch errors are shown the same way. Both paths set the working directory
        /// to the install folder.
        /// </summary>
        private void Btn_recommend_AiPPT_Open(object sender, RoutedEventArgs e)
        {
            if (LaunchAiPPT())
            {
                return;
            }

            try
            {
                string appKey = @"SOFTWARE\d2721277-ff6d-576f-94ef-b3feede1c75b";
                string installDir = "";

                // 1. 第一步：從註冊表取得正確的路徑
                using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(appKey))
                {
                    if (key != null)
                    {
                        installDir = key.GetValue("InstallLocation")?.ToString();
                    }
                }

                // 2. 第二步：確認路徑有效且存在
                if (!string.IsNullOrEmpty(installDir))
                {
                    string targetExe = System.IO.Path.Combine(installDir, "AiPPT.exe");

                    if (System.IO.File.Exists(targetExe))
                    {
                        // 3. 第三步：指定 WorkingDirectory 啟動
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                        {
                            FileName = targetExe,
                            UseShellExecute = true,
                            WorkingDirectory = installDir // 關鍵：強制工作目錄為安裝根目錄
                        });
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("找不到主程式檔案：" + targetExe);
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show("無法從註冊表取得安裝路徑。");
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("啟動失敗：" + ex.Message);
            }
        }

        /// <summary>
        /// Accepts exactly two letters other than "XX" and "ZZ": "DE" passes, while "ZZ", "419", ""
        /// and null fail. Letters of either case pass the letter test, and ResolveRegion
        /// upper-cases its values before calling this.
        /// </summary>
        private static bool IsRealCountry(string s)
        {
            return !string.IsNullOrEmpty(s)
                   && s.Length == 2
                   && char.IsLetter(s[0])
                   && char.IsLetter(s[1])
                   && s != "XX"
                   && s != "ZZ";
        }

        #region Recommended apps: region and install state

        /// <summary>
        /// The AI presentation tool's setup records its folder under this key (HKLM, or HKCU for a
        /// per-user install); the program is AiPPT.exe in it.
        /// </summary>
        private const string AiPPTRegistryKey = @"SOFTWARE\d2721277-ff6d-576f-94ef-b3feede1c75b";

        /// <summary>
        /// Checks the per-user hive first, then the machine hive, and returns the first AiPPT.exe
        /// that exists in a recorded InstallLocation. A missing key or value gives null through the
        /// ?. chain and moves on to the next hive; failure returns an empty path.
        /// </summary>
        private static bool TryGetAiPPTExe(out string exePath)
        {
            foreach (Microsoft.Win32.RegistryKey root in new[] { Microsoft.Win32.Registry.CurrentUser, Microsoft.Win32.Registry.LocalMachine })
            {
                using (Microsoft.Win32.RegistryKey key = root.OpenSubKey(AiPPTRegistryKey))
                {
                    string installDir = key?.GetValue("InstallLocation")?.ToString();
                    if (!string.IsNullOrEmpty(installDir) && File.Exists(Path.Combine(installDir, "AiPPT.exe")))
                    {
                        exePath = Path.Combine(installDir, "AiPPT.exe");
                        return true;
                    }
                }
            }
            exePath = "";
            return false;
        }

        /// <summary>
        /// Starts the installed AI presentation tool in its folder; false when it is not installed
        /// or does not start.
        /// </summary>
        private bool LaunchAiPPT()
        {
            // Any failure from the lookup or from Process.Start is logged and reported as false,
            // so callers can fall back.
            try
            {
                if (!TryGetAiPPTExe(out string exePath))
                {
                    return false;
                }
                Process.Start(new ProcessStartInfo { FileName = exePath, UseShellExecute = true, WorkingDirectory = Path.GetDirectoryName(exePath) });
                return true;
            }
            catch (Exception ex)
            {
                Helpers.Log("[AiPPT] Launch failed: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Checks every intervalMilliseconds whether the tool's setup has finished, up to
        /// timeoutMilliseconds; true once it is installed.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> WaitForAiPPTReadyAsync(int timeoutMilliseconds, int intervalMilliseconds)
        {
            // The Stopwatch measures real elapsed time, so time spent in each check counts toward
            // the timeout. After the loop, one last check catches an install that finished during
            // the final delay; with 120000 and 2000 that is up to about 61 checks.
            Stopwatch stopwatch = Stopwatch.StartNew();
            while (stopwatch.ElapsedMilliseconds < timeoutMilliseconds)
            {
                if (TryGetAiPPTExe(out _))
                {
                    return true;
                }
                await System.Threading.Tasks.Task.Delay(intervalMilliseconds);
            }
            return TryGetAiPPTExe(out _);
        }

        /// <summary>
        /// Shows the Open button once the tool is installed, the Download button before.
        /// </summary>
        private void UpdateAiPPTButtonState(bool isInstalled)
        {
            btn_recommend_AiPPT_Download.Visibility = isInstalled ? Visibility.Collapsed : Visibility.Visible;
            btn_recommend_AiPPT_Open.Visibility = isInstalled ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Reads the registry on every call, so the buttons reflect installs or removals made
        /// outside this control.
        /// </summary>
        private void RefreshAiPPTButtonState()
        {
            UpdateAiPPTButtonState(TryGetAiPPTExe(out _));
        }

        /// <summary>
        /// Delegates to RefreshAiPPTButtonState, so both make the same visibility decision.
        /// </summary>
        private void IsShowAiPPT()
        {
            RefreshAiPPTButtonState();
        }

        /// <summary>
        /// The AI robot app is offered on machines with an RTX 50 series graphics card, as the
        /// service reads it ("IsRTX50Series").
        /// </summary>
        private void IsRTX50SeriesShowAIRobot()
        {
            // A null reply or any text other than exactly "True", with case mattering, hides the
            // button.
            byte[] reply = SendData("IsRTX50Series");
            bool isRtx50 = reply != null && Encoding.UTF8.GetString(reply).Equals("True");
            btn_recommend_PelravelAiRobot.Visibility = isRtx50 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// No serial-number list for this offer ships with the page, so the button is shown.
        /// </summary>
        private void IsRightSNShowGPG()
        {
            btn_recommend_GPG.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Asks the service whether the browser is installed; for a machine without it the
        /// service records that the recommendation was due.
        /// </summary>
        private void IsShowGoogleChrome()
        {
            // The region goes after the semicolon, and when ResolveRegion finds no real country
            // the command ends with an empty field. The reply is only logged; no control changes
            // here.
            byte[] reply = SendData("CheckChromeInstalled;" + ResolveRegion());
            Helpers.Log("[GoogleChrome] Installed: " + (reply == null ? "" : Encoding.UTF8.GetString(reply)));
        }

        /// <summary>
        /// The user's country as two capital letters: the Windows location setting, else the
        /// current region; "" when neither names a real country.
        /// </summary>
        private string ResolveRegion()
        {
            // The Windows location setting comes first: the user's geo ID is asked for its ISO
            // two-letter name in an 8-character buffer, and a positive return means text was
            // written. For example, a setting giving "de" becomes "DE" and is returned. If that
            // step fails, throws or gives no real country, the current culture's region name is
            // used, and a value such as "ZZ" yields "".
            try
            {
                StringBuilder geoData = new StringBuilder(8);
                if (GetGeoInfo(GetUserGeoID(GEOCLASS_NATION), GEO_ISO2, geoData, geoData.Capacity, 0) > 0)
                {
                    string nation = geoData.ToString().ToUpperInvariant();
                    if (IsRealCountry(nation))
                    {
                        return nation;
                    }
                }
            }
            catch (Exception ex)
            {
                Helpers.Log("ResolveRegion : " + ex.Message);
            }
            string region = System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName.ToUpperInvariant();
            return IsRealCountry(region) ? region : "";
        }

        #endregion

    }


}
