/*
 * Shows a page of voltage rows, one UC_VoltageItem per ID. Each ID indexes
 * DataCenter.AList_CC_BD_Voltage, and list 0 holds the working values. Loaded syncs profile data
 * and builds the rows once. Default rewrites CurIndex in list 0. The Apply button sorts the page
 * as DRAM or plain voltage, then either shows a reboot message or raises the wait state; on
 * non-Intel boards with SupportMB it waits on a worker thread first. Apply sends one framed
 * SetVoltage command per row, copies the applied values into the active profile's list, reads back
 * engine state and clears the wait cursor. Back and Close slide the panels back and set the
 * current feature to Main.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CS_CommonAPI;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_CC_Voltage.xaml 的互動邏輯
    /// </summary>
    public partial class UC_CC_Voltage
    {
        /// <summary>
        /// GetArrayIndex is scratch space for the TargetArrayIndex of the row being examined;
        /// Default, the Apply button and Apply each overwrite it.
        /// </summary>
        int CurPageIndex, TotalPages, TotalDataSize, GetArrayIndex;
        /// <summary>
        /// Set by Button_Apply_Click and read again by Process_Timer's dispatched action to choose
        /// the kind of wait.
        /// </summary>
        Boolean bDRAMpage;

        /// <summary>
        /// Each ID is a position in DataCenter.AList_CC_BD_Voltage lists: list 0 for editing, list
        /// ProfileIndex for the applied profile.
        /// </summary>
        List<Int32> List_VoltageID;
        /// <summary>
        /// Stays null until the first Loaded, which is what stops a second Loaded from adding the
        /// rows twice.
        /// </summary>
        List<UC_VoltageItem> List_UIElement;
        /// <summary>
        /// Created only on the non-Intel SupportMB path of Button_Apply_Click.
        /// </summary>
        Thread Thread_Timer;

        public UC_CC_Voltage(List<Int32> _List_VoltageID)
        {
            InitializeComponent();
            List_VoltageID = _List_VoltageID;
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Hides the profile setting grid before the slide back.
            DataCenter.User_Scenario.Grid_UC_Profile_Setting.Visibility = Visibility.Collapsed;
            DataCenter._CC_CurFeatures = EnumFeatures.Main;

            BeginAnimateContentReplacement_BackToOriginal(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
        }

        /// <summary>
        /// Gives both controls fresh transforms and animates X from minus the popup width to 0.
        /// With ActualWidth 800, both slide from -800 back to 0, which reverses the slide-out done
        /// when the page was opened.
        /// </summary>
        private void BeginAnimateContentReplacement_BackToOriginal(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {
            var xfrom = new TranslateTransform();
            var xto = new TranslateTransform();

            _uc_profile_setting.RenderTransform = xto;
            _pop_content.RenderTransform = xfrom;

            xto.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(-(DataCenter.User_Scenario.Canvas_PopContent.ActualWidth), 0));
            xfrom.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(-(DataCenter.User_Scenario.Canvas_PopContent.ActualWidth), 0));
            // Must follow the CreateAnimation calls, because each of them sets the feature to
            // Voltage; without this line the feature would remain Voltage after closing.
            DataCenter._CC_CurFeatures = EnumFeatures.Main;
        }

        private AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {
            // Every animation built here marks the current feature as Voltage; the slide back
            // used by Back and Close sets Main again once its animations are started.
            DataCenter._CC_CurFeatures = EnumFeatures.Voltage; // Add for CrazyCoder, remark for double touch back button

            // EaseOut BackEase with amplitude 0.1 overshoots the target slightly at the end and
            // then settles.
            var easingFunction = new BackEase
            {
                Amplitude = 0.1,
                EasingMode = EasingMode.EaseOut
            };
            var duration = new Duration(TimeSpan.FromSeconds(0.5));
            var anim = new DoubleAnimation(from, to, duration)
            {
                EasingFunction = easingFunction
            };
            if (whenDone != null)
                anim.Completed += whenDone;
            // Completed is attached before Freeze because a frozen animation can no longer be
            // changed.
            anim.Freeze();
            return anim;
        }        

        private void Button_Back_Click(object sender, RoutedEventArgs e) // Add for CrazyCoder
        {
            // Profile data is synced before leaving, as on Loaded.
            DataCenter._Profile_Setting.SyncProfileData();
            DataCenter._CC_CurFeatures = EnumFeatures.Main;
            BeginAnimateContentReplacement_BackToOriginal(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
        }

        private void Button_Increase_Click(object sender, RoutedEventArgs e)
        {
            return;
        }

        private void Button_Decrease_Click(object sender, RoutedEventArgs e)
        {
            return;
        }

        #region " TextBox Control "
        /// <summary>
        /// Focus, blur and selection handling is delegated to DataCenter._Profile_Setting.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            DataCenter._Profile_Setting.TextBox_GotFocus(sender, e);
        }
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            DataCenter._Profile_Setting.TextBox_LostFocus(sender, e);
        }
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Any held modifier (Ctrl, Shift or Alt) swallows the key, which also stops Ctrl+V and
            // shifted characters.
            if (!Keyboard.Modifiers.Equals(ModifierKeys.None))
            {
                e.Handled = true;
                return;
            }

            // A second decimal point is refused: with "1.2" in the box, pressing '.' is handled
            // and dropped.
            if (e.Key.Equals(Key.Decimal) || e.Key.Equals(Key.OemPeriod))
                if ((sender as TextBox).Text.Contains(".")) e.Handled = true;

            // Allows only top-row and numpad digits, '.', Back, Delete, Left, Right, Home and End;
            // every other key is marked handled and never reaches the box.
            if ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) && !e.Key.Equals(Key.Decimal)
                && (!e.Key.Equals(Key.OemPeriod)) && !e.Key.Equals(Key.Back) && !e.Key.Equals(Key.Left) && !e.Key.Equals(Key.Right) && !e.Key.Equals(Key.Home) && !e.Key.Equals(Key.End)
                && !e.Key.Equals(Key.Delete))
                e.Handled = true;
        }
        // Disable right click to prevent using copy & paste.
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Blocks the Paste command itself, so pasting fails whether it comes from a key or from
        /// the context menu.
        /// </summary>
        private void TextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
                e.Handled = true;
        }
        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            DataCenter._Profile_Setting.TextBox_SelectionChanged(sender, e);
        }
        private void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// SyncProfileData runs on every load, but the rows are built only the first time.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._Profile_Setting.SyncProfileData(); // Add for CrazyCoder

            if(List_UIElement==null)
            {
                List_UIElement = new List<UC_VoltageItem>();
                UC_VoltageItem UC_TempVI = null;
                for (int i = 0; i < List_VoltageID.Count; i++)
                {
                    UC_TempVI = new UC_VoltageItem(List_VoltageID[i]);
                    // Only the last row is made 150 tall; with 4 IDs, the row at i = 3.
                    if (i == List_VoltageID.Count - 1) UC_TempVI.Height = 150;
                    List_UIElement.Add(UC_TempVI);
                    // List_UIElement[i] is the row just added, since both lists grow in step.
                    Stack_Panel.Children.Add(List_UIElement[i]);
                }
            }
        }

        /// <summary>
        /// Sets each row's CurIndex in list 0 to its DefIndex, with one exception. Rows with
        /// TargetArrayIndex 33 to 38, 51 to 54 or 58 instead take half of the default voltage of
        /// the first row in list 0 whose TargetArrayIndex is 8, 29 or 30, converted into their own
        /// index. If no such row exists, DefIndex is kept.
        /// </summary>
        private void Button_Default_Click(object sender, RoutedEventArgs e)
        {
            int DefaultIndex;
            for (int i = 0; i < List_VoltageID.Count; i++)
            {
                DefaultIndex = DataCenter.AList_CC_BD_Voltage[0][List_VoltageID[i]].DefIndex;
                GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][List_VoltageID[i]].TargetArrayIndex;                
                if (GetArrayIndex == 37 || GetArrayIndex == 38 ||
                    GetArrayIndex == 33 || GetArrayIndex == 34 || GetArrayIndex == 35 || GetArrayIndex == 36 ||
                    GetArrayIndex == 51 || GetArrayIndex == 52 || GetArrayIndex == 53 || GetArrayIndex == 54 || GetArrayIndex == 58)
                {
                    foreach (BindingStruct_Voltage BD_V in DataCenter.AList_CC_BD_Voltage[0])
                    {
                        if (BD_V.TargetArrayIndex == 8 || BD_V.TargetArrayIndex == 29 || BD_V.TargetArrayIndex == 30)
                        {
                            // Source volt = StartVol + DefIndex × VolOffset. Example: source 1.0 +
                            // 16 × 0.0625 = 2.0, halved to 1.0; target StartVol 0.5 and VolOffset
                            // 0.125 give (1.0 − 0.5) / 0.125 = 4. The int cast truncates any
                            // fraction.
                            DefaultIndex = (int)(((BD_V.StartVol + BD_V.DefIndex * BD_V.VolOffset) / 2d - DataCenter.AList_CC_BD_Voltage[0][List_VoltageID[i]].StartVol) / DataCenter.AList_CC_BD_Voltage[0][List_VoltageID[i]].VolOffset);
                            break;
                        }
                    }
                }
                // Only list 0 changes here; the profile list is updated when Apply sends the
                // values.
                DataCenter.AList_CC_BD_Voltage[0][List_VoltageID[i]].CurIndex = DefaultIndex;
            }   
        }

        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._CC_CurFeatures = EnumFeatures.Voltage; // Add for CrazyCoder, remark for double touch back button

            bDRAMpage = false;
            // bDRAMpage becomes true if any row's TargetArrayIndex is 8, 33 to 38, 51 to 54, 58 or
            // 63 to 66; the loop stops at the first match.
            for (int i = 0; i < List_VoltageID.Count; i++)
            {
                GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][List_VoltageID[i]].TargetArrayIndex;
                if (GetArrayIndex == 8 || GetArrayIndex == 37 || GetArrayIndex == 38 ||
                    GetArrayIndex == 33 || GetArrayIndex == 34 || GetArrayIndex == 35 || GetArrayIndex == 36 ||
                    GetArrayIndex == 51 || GetArrayIndex == 52 || GetArrayIndex == 53 || GetArrayIndex == 54 || GetArrayIndex == 58 ||
                    GetArrayIndex == 63 || GetArrayIndex == 64 || GetArrayIndex == 65 || GetArrayIndex == 66)
                {
                    bDRAMpage = true;
                    break;
                }
            }

            // With OCStatus set and no DRAM row, the reboot message is shown and nothing is
            // applied or put into a waiting state.
            if (DataCenter.OCStatus && !bDRAMpage)
            {
                DataCenter.User_Scenario.ShowRebootMsg_DisableGameBoost();
                return;
            }

            DataCenter.User_Scenario.SyncModeButton();

            // Both branches reset ApplyStatus, pick ApplyDRAMVoltage or ApplyVoltage from
            // bDRAMpage, show Grid_Wait and set the wait cursor; the non-Intel SupportMB branch
            // does this only after the worker thread's wait.
            if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB) // AMD Platform need delay to let Mb process complete.
            {
                Thread_Timer = new Thread(Process_Timer);
                Thread_Timer.Start();
            }
            else // Intel Platform
            {
                DataCenter.SM_CC_Engine.ApplyStatus = 0;
                DataCenter.WaitUIApply = (bDRAMpage) ? EnumWaitUIApply.ApplyDRAMVoltage : EnumWaitUIApply.ApplyVoltage;
                DataCenter.User_Scenario.Grid_Wait.Visibility = Visibility.Visible;
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            }
        }

        
        private void Process_Timer()
        {
            // Blocks the worker thread, not the UI thread, until _AutoWati is signalled; the UI
            // changes are then marshalled back through the Dispatcher, since WPF elements must be
            // touched on their own thread.
            DataCenter.User_Scenario._AutoWati.WaitOne();
            this.Dispatcher.BeginInvoke(new Action(() =>
            {

                DataCenter.SM_CC_Engine.ApplyStatus = 0;
                DataCenter.WaitUIApply = (bDRAMpage) ? EnumWaitUIApply.ApplyDRAMVoltage : EnumWaitUIApply.ApplyVoltage;
                DataCenter.User_Scenario.Grid_Wait.Visibility = Visibility.Visible;
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            }), null);

        }

        /// <summary>
        /// Each command is the UTF-8 text "SetVoltage;&lt;TargetArrayIndex&gt;;&lt;CurIndex&gt;",
        /// formatted with DataCenter.TheCulture and written after the first 8 bytes of the shared
        /// buffer DataCenter.CMD_CC_Engine_TransferCMD.
        /// </summary>
        internal void Apply()
        {
            Byte[] By_Temp, ByReturn;

            for (int i = 0; i < List_VoltageID.Count; i++)
            {
                GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][List_VoltageID[i]].TargetArrayIndex;
                By_Temp = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetVoltage;{0};{1}", GetArrayIndex, DataCenter.AList_CC_BD_Voltage[0][List_VoltageID[i]].CurIndex));

                // Array.Resize keeps the existing leading bytes, so the 8-byte header survives
                // while the payload length varies. "SetVoltage;8;20" is 15 bytes, giving a 23-byte
                // buffer.
                Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + By_Temp.Length);

                Array.Copy(By_Temp, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, By_Temp.Length);
                ByReturn = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

                // Records the applied value in the active profile's list by copying it from list
                // 0.
                DataCenter.AList_CC_BD_Voltage[DataCenter.ProfileIndex][List_VoltageID[i]].CurIndex = DataCenter.AList_CC_BD_Voltage[0][List_VoltageID[i]].CurIndex;

                // On bAM5, applying the row with index 8 also sends, with the same framing, the
                // first list-0 row whose TargetArrayIndex is 77, and copies that row into the
                // profile too.
                if ((DataCenter.bAM5) && (GetArrayIndex == 8)) // if am5, write by feature 
                {
                    for (int j = 0; j < DataCenter.AList_CC_BD_Voltage[0].Count; j++) 
                    {
                        int X = DataCenter.AList_CC_BD_Voltage[0][j].TargetArrayIndex;
                        if (X == 77) // TargetArrayIndex = 77
                        {
                            By_Temp = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetVoltage;{0};{1}", X, DataCenter.AList_CC_BD_Voltage[0][j].CurIndex));

                            Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + By_Temp.Length);

                            Array.Copy(By_Temp, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, By_Temp.Length);
                            ByReturn = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

                            DataCenter.AList_CC_BD_Voltage[DataCenter.ProfileIndex][j].CurIndex = DataCenter.AList_CC_BD_Voltage[0][j].CurIndex;
                            break;
                        }
                    }
                }
            }
            // After all rows, a fixed 8-byte command is sent; a reply longer than one byte is
            // parsed as UTF-8 JSON into SM_CC_Engine_Set.
            ByReturn = CS_CommonAPI.C_Client.SendData(9999, new Byte[] { 5, 3, 1, 8, 1, 0, 0, 2 });

            if (ByReturn.Length > 1)
                DataCenter.SM_CC_Engine_Set = CS_CommonAPI.EX_JSON.JSONDeSerializer<CS_CommonAPI.Struct_CC_Engine>(System.Text.Encoding.UTF8.GetString(ByReturn));

            // Clears the wait cursor that Button_Apply_Click or Process_Timer set.
            Mouse.OverrideCursor = null;
        }
    }
}
