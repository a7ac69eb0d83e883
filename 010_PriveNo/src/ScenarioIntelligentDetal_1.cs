/*
 * Settings panel for battery mode, the on-screen display switch and the intelligent power level,
 * all kept as registry values. The constructor reads the current values, selects the matching
 * controls and only then sets init. This keeps the Checked events raised during loading from
 * writing back. After that, each handler writes its value under HKLM through the named-pipe
 * client, using the same codes the constructor reads. An AI_Item pop-up is shown inside uxPopGrid,
 * and host-level requests such as hiding the mask go through the DataCenter.Transfer_ToUI
 * callback.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Media.Animation;
using System.ServiceProcess;
using System.Threading;

namespace PriveNo
{
    /// <summary>
    /// ScenarioIntelligentDetal_1.xaml 的互動邏輯
    /// </summary>
    public partial class ScenarioIntelligentDetal_1 : UserControl
    {
        private bool uc_isDark = true;
        private bool isGamingExist = true, isCreatorExist = true;
        public bool IsDark
        {
            set
            {
                isDark = value;
            }
            get
            {
                return isDark;
            }
        }
        private bool isDark = true;
        private string SafeFileName;
        private string FileName;
        private string delateAPPname;
        private AI_Item AI_uc;


        public ScenarioIntelligentDetal_1()
        {
            InitializeComponent();
            // A BatteryMode of 2 selects uxPowerRB and any other value selects the battery radio
            // button, matching the "2" and "1" the two radio handlers write.
            if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "BatteryMode") == 2)
                uxPowerRB.IsChecked = true;
            else
                uxLevalBatteryRB.IsChecked = true;
            // A SmartAuoOSD of 2 means shown, the same code CheckBox_Checked writes.
            if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "SmartAuoOSD") == 2)
            {
                uxShowOSD.IsChecked = true;
            }
            else
            {
                uxShowOSD.IsChecked = false;
            }       
            // Stored values 0–4 map to levels 10–50 and then to indexes 0–4, so the index equals
            // the stored value. Any other value keeps the default 30 and selects index 2, e.g.
            // stored 3 gives level 40 and SelectedIndex 3, while stored -1 gives index 2.
            int level = 30;
           switch (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "IntelligentPower"))
            {
                case 0:
                    level = 10;
                    break;
                case 1:
                    level = 20;
                    break;
                case 2:
                    level = 30;
                    break;
                case 3:
                    level = 40;
                    break;
                case 4:
                    level = 50;
                    break;
            }            
            switch (level)
            {
                case 10:
                    this.uxPower.SelectedIndex = 0;
                    break;
                case 20:
                    this.uxPower.SelectedIndex = 1;
                    break;
                case 30:
                    this.uxPower.SelectedIndex = 2;
                    break;
                case 40:
                    this.uxPower.SelectedIndex = 3;
                    break;
                case 50:
                    this.uxPower.SelectedIndex = 4;
                    break;
            }
            // Set last because the IsChecked assignments above raise Checked events. Every write
            // handler returns early while init is false, so loading never rewrites the registry.
            init = true;
        }
        public void ChengeUI_Color(bool isDarkUI)
        {
            IsDark = isDarkUI;
            return;
        }
        public void ChengeUI_NORDEVEX_Color(bool isDarkUI)
        {
            IsDark = isDarkUI;
            return;
        }

        /// <summary>
        /// Reapplies localized strings and colors to this control, then passes the change on to the
        /// AI_Item pop-up if it has been created.
        /// </summary>
        public void Change_UI_Language()
        {
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            C_Localization.ChangeUI_Color(true, this);
            if (AI_uc != null)
            {
                AI_uc.Change_UI_Language();
            }

        }
        /// <summary>
        /// Clears a flag when the Gaming Mode or Creator Mode component has no Version value; both
        /// flags start true and this class never sets them back.
        /// </summary>
        public void ShowUI()
        {
            if (string.IsNullOrWhiteSpace(CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Gaming Mode", "Version")))
            {
                isGamingExist = false;
            }
            if (string.IsNullOrWhiteSpace(CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Creator Mode", "Version")))
            {
                isCreatorExist = false;
            }
            LoadIsv();
        }

        private void UxPopGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            return;
        }
        private void LoadCreatorItem()
        {
            return;
        }
        private void LoadGamingItem()
        {
            return;
        }
        private void LoadIsv()
        {
            return;
        }

        private void DelateAPP(bool isCancelGaminMode= false)
        {
            return;
        }
        /// <summary>
        /// Blocks the calling thread for 1.5 s and reloads the list, then asks the main UI to hide
        /// through DataCenter.Transfer_ToUI, which throws if the plugin never stored that callback.
        /// </summary>
        public void LoadingStoreBoard()
        {
            System.Threading.SpinWait.SpinUntil(() => { return false; }, 1500);
            LoadIsv();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
            return;
        }

        /// <summary>
        /// Hides the pop-up grid on any visibility change of the window, whether it is shown or
        /// hidden.
        /// </summary>
        private void Delate_Win_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            uxPopGrid.Visibility = Visibility.Hidden;
        }
        bool init = false;
        internal System.Threading.Thread Thread_Init;

        /// <summary>
        /// The app name is read from the clicked button's Tag, so a button with no Tag throws here.
        /// </summary>
        private void UxDefaultBtn_Click(object sender, RoutedEventArgs e)
        {
           Button btn = sender as Button;
            delateAPPname = btn.Tag.ToString();
            DelateAPP();
            return;
        }

        private void UxAddBtn_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Collapses the enclosing Grid rather than this control, so the control has to sit
        /// directly in a Grid. It then tells the main UI to remove its mask.
        /// </summary>
        public void UxClose_Click(object sender, RoutedEventArgs e)
        {
            ((Parent as Grid)).Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void Run_MouseDown(object sender, MouseButtonEventArgs e)
        {
            CC_Display();
        }

        /// <summary>
        /// Opens the Windows Settings display page through the WinRT launcher. As an async void
        /// method, it gives the caller nothing to wait on.
        /// </summary>
        private async void launchDisplay()
        {
            await Windows.System.Launcher.LaunchUriAsync(new Uri(@"ms-settings:display"));
        }

        /// <summary>
        /// Queues the launch on this control's dispatcher, so it returns at once and can be called
        /// from any thread.
        /// </summary>
        public void CC_Display()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                launchDisplay();
            }));
        }
        private void UxCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            uxCategoryGrid.Visibility = Visibility.Collapsed;
        }

        private void UxDelBtn_Click(object sender, RoutedEventArgs e)
        {
        }

        private void UxAddBtn_Click_1(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Writes "1", which the constructor reads back as "not power mode" and turns into the
        /// battery button being selected.
        /// </summary>
        private void UxLevalBatteryRB_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
                return;
            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "BatteryMode", "1");
        }

        /// <summary>
        /// Writes "2", which the constructor reads back as uxPowerRB being selected.
        /// </summary>
        private void UxPowerRB_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
                return;
            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "BatteryMode", "2");
        }

        /// <summary>
        /// ObnenexSet is written as "1" on check and "2" on uncheck; the constructor does not read
        /// it back.
        /// </summary>
        private void UxObnenexCB_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
                return;
            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "ObnenexSet", "1");
        }

        private void UxObnenexCB_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
                return;
            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "ObnenexSet", "2");
        }
        /// <summary>
        /// Sends an 8-byte fixed header followed by the UTF-8 bytes of key through
        /// C_Client.SendData on 9999. For example, "AI Engine_Switch_OSD_On" has 23 bytes, so 31
        /// bytes are sent.
        /// </summary>
        private static void setRecordForPELRAVELCenter(string key)
        {
            byte[] data = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };
            byte[] dataPath = System.Text.Encoding.UTF8.GetBytes(key);
            // Resize keeps the header and grows the array, and the key is then copied in starting
            // at offset 8.
            Array.Resize<byte>(ref data, 8 + dataPath.Length);
            Array.Copy(dataPath, 0, data, 8, dataPath.Length);
            var tt = CS_CommonAPI.C_Client.SendData(9999, data);
            if (tt.Length == 1)
            {
                byte result = tt[0];
            }
        }
        /// <summary>
        /// Records the switch before writing SmartAuoOSD "2", the value the constructor reads as
        /// shown; the Unchecked handler mirrors this with the off key and "1".
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
                return;
            setRecordForPELRAVELCenter("AI Engine_Switch_OSD_On");
            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "SmartAuoOSD", "2");
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
                return;
            setRecordForPELRAVELCenter("AI Engine_Switch_OSD_Off");
            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "SmartAuoOSD", "1");
        }

        /// <summary>
        /// The AI_Item pop-up is created once and reused, so its state survives between openings.
        /// Clearing the grid first keeps it as the only child.
        /// </summary>
        private void UxSaveBtn_Click(object sender, RoutedEventArgs e)
        {
            if (AI_uc == null)
            {
                AI_uc = new AI_Item();
            }
            AI_uc.Change_UI_Language();
            uxPopGrid.Children.Clear();
            uxPopGrid.Children.Add(AI_uc);
            uxPopGrid.Visibility = Visibility.Visible;

          }

        /// <summary>
        /// Saves the combo index as IntelligentPower, the same 0–4 value the constructor maps back
        /// to an index, and does so on visibility changes rather than selection changes. For
        /// example, index 3 is written as "3" and reloads as index 3, while no selection writes
        /// "-1", which reloads as index 2.
        /// </summary>
        private void UxPower_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!init)
                return;
            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "IntelligentPower", (uxPower.SelectedIndex).ToString());
        }

        /// <summary>
        /// Chains wheel scrolling between nested viewers. While the inner viewer can still move in
        /// the wheel's direction, it returns and leaves the scroll to that viewer. At the top or
        /// bottom edge, it moves the nearest outer ScrollViewer instead.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                var scrollViewer = sender as ScrollViewer;
                if (scrollViewer != null)
                {
                    var myVer = scrollViewer.VerticalOffset;
                    //当 myVer为0且鼠标滚轮向上滑动、或者myVer为最大（即ScrollableHeight）且鼠标滚轮向下滑动 时，
                    //将滚动事件交由父容器处理。否则直接处理。
                    if ((e.Delta < 0 && myVer < scrollViewer.ScrollableHeight) || (e.Delta > 0 && myVer > 0))
                        return;
                    // The parent's offset drops by Delta/3 with integer division, so one notch
                    // down (Delta -120) at the bottom moves the parent 40 units further down.
                    var scrollViewerParent = FindParent<ScrollViewer>(scrollViewer);
                    if (scrollViewerParent != null)
                        scrollViewerParent.ScrollToVerticalOffset(scrollViewerParent.VerticalOffset - e.Delta / 3);
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Walks up the visual tree one parent at a time until it finds a T, and returns null at
        /// the root. GetParent throws for an element that is not a Visual, which ends in
        /// default(T), which is null here because T is a reference type.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            try
            {
                //取得父项对象  
                var parentObject = VisualTreeHelper.GetParent(child);
                //判断是否父项对象为空  
                if (parentObject == null)
                    return null;
                //判断父项对象是否是所查找的父项类型  
                if (parentObject is T)
                    return (T)parentObject;
                //重复查找，按照对象树，一层一层往上查找，查到为止。  
                return FindParent<T>(parentObject);
            }
            catch (Exception)
            {
                return default(T);
            }

        }
    }
}
