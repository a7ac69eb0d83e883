/*
 * Runs the Apply and Customize buttons of the lighting control. Apply locks the button and shows
 * the loading animation on the UI thread, then reads the cycle count. A background task saves the
 * profile if the selection changed, waits for a registry flag to clear and calls
 * SynchronizeApplyData. A dispatcher callback then restores the button, flags and animation.
 * Customize puts a per-device panel into the per-key canvas.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace UC_Dynamic
{
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        #region Button Event
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            MainData.LogMessage.WriteErrLog("Button_Apply Trigger!");

            // When the glow-sync border is visible and UpdateMonitorGlowSyncStatus returns true,
            // apply stops here, before anything is locked, so nothing has to be restored.
            if (MainData.main_window.Border_Monitor_GlowSync.Visibility.Equals(Visibility.Visible))
            {
                if (UpdateMonitorGlowSyncStatus().Equals(true))
                {
                    return;
                }
            }

            // bButtonApply_Click stays true for the whole apply and is cleared only in the
            // dispatcher callback queued from the finally block.
            Button_Apply.IsEnabled = false;
            bButtonApply_Click = true;

            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
            MainData.main_window.story.Begin();
            // The bounds check keeps a negative or stale CurrentPartIndex from indexing
            // List_PartItem.
            if ((CurrentPartIndex >= 0) && (CurrentPartIndex < MainData.List_PartItem.Count))
            {
                if (!bAllSyncSwitchChecked)
                {
                    // For these four MainDevice values, with all-sync off, pending per-key edits
                    // are treated as committed: the modified flag is cleared, Cancel is disabled
                    // and an unlock command is sent to the main UI.
                    if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1565" || MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1601" || MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D51" || MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D5B")
                    {
                        if (Button_Apply.IsFocused)
                        {
                            // bPerKeySave is set only when the Apply button itself holds focus.
                            bPerKeySave = true;
                        }
                        PerKey_Button_Cancel.IsEnabled = false;
                        DataCenter.bModified_PerKey = false;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI_ML);
                        if (!bleaveallsync)
                        {
                            Canvas_Loading.Visibility = Visibility.Visible;
                            story.Begin();
                        }
                    }
                }
            }
            try
            {
                //2021.12.08 out of range protection
                if (JargbV2_SettingPage_Basic.Visibility.Equals(Visibility.Visible))
                {
                    // Convert.ToInt32 throws on empty, non-numeric or overflowing text, and the
                    // catch then uses 100. Which text box is read depends on which settings page
                    // is visible.
                    Apply_CycleNumber = Convert.ToInt32(JargbV2_tbxCycleNumber.Text);
                }
                else
                    Apply_CycleNumber = Convert.ToInt32(tbxCycleNumber.Text);

            }
            catch
            {
                Apply_CycleNumber = 100;
            }
            // From here on the work runs off the UI thread, so controls are touched only through
            // Dispatcher.BeginInvoke.
            Task.Factory.StartNew(() =>
            {
                #region Synchronize MS ML system - Thread()
                try
                {
                    if (bProfileSelectChanged == true)
                    {
                        // The value is cleared first and then rewritten as comma-joined part
                        // indices. For example, indices 0, 2 and 5 give "0,2,5" once the trailing
                        // comma is cut off. An empty list leaves it as "".
                        MainData.SetRegKey("LED", "ML_UI_ApplyProfile", "", RegistryValueKind.String);
                        string _AllIndex = "";
                        for (int i = 0; i < MainData.List_PartItem.Count; i++)
                        {
                            _AllIndex += MainData.List_PartItem[i].Index.ToString() + ",";
                        }
                        if (_AllIndex.Length > 0)
                            _AllIndex = _AllIndex.Substring(0, _AllIndex.Length - 1);

                        MainData.SetRegKey("LED", "ML_UI_ApplyProfile", _AllIndex, RegistryValueKind.String);
                        // The sync threads are stopped while ML3.cfg is saved and restarted
                        // afterwards. The task then sleeps for AllDelayTime before applying.
                        StopAllSyncThread();
                        SaveProfile("ML3.cfg", false);
                        StartAllSyncThread();

                        Thread.Sleep(AllDelayTime);
                    }

                    if (bRazerSwitchChecked == true)
                    {
                        // The checkbox is cleared on the UI thread. The task then polls the
                        // RazerGameSense registry value every 50 ms until it is empty and gives up
                        // after 141 polls, about 7 seconds.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            CheckBox_EnableSwitch.IsChecked = false;
                            bRazerSwitchChecked = false;
                        }));

                        int _Count = 0;
                        while (MainData.GetRegKey("LED", "RazerGameSense") != "")
                        {
                            Thread.Sleep(50);
                            _Count++;
                            if (_Count > 140)
                                break;
                        }
                    }

                    // Any exception here or above is swallowed. The finally block still restores
                    // the UI.
                    SynchronizeApplyData();

                    return;
                }
                catch
                {
                    return;
                }
                finally
                {
                    // This runs on success and on failure alike, so the button is never left
                    // locked.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        //2021.08.24 WR11: When switch to other page - should not lock apply button.
                        Button_Apply.IsEnabled = true;
                        if ((CurrentPartIndex >= 0) && (CurrentPartIndex < MainData.List_PartItem.Count))
                        {
                            // For these two device tags, the button stays disabled when the
                            // current part has LEDEffect set.
                            if ((CurrentPartTag.Contains("VID_1462&PID_1565")) || (CurrentPartTag.Contains("VID_1462&PID_1601")))
                            {
                                if (MainData.List_PartItem[CurrentPartIndex].LEDEffect)
                                {
                                    Button_Apply.IsEnabled = false;
                                }
                            }
                        }
                        // Resetting bProfileSelectChanged keeps the next Apply from saving the
                        // profile again unless the selection changes.
                        bButtonApply_Click = false;
                        bProfileSelectChanged = false;
                        MainData.main_window.story.Stop();
                        MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;

                    }));
                }
                #endregion
            });
        }

        /// <summary>
        /// Each panel is created once and then reused. The canvas is cleared first so only one
        /// panel is shown. Init runs before UI_Loaded, and other device names leave the canvas
        /// unchanged.
        /// </summary>
        private void Button_Customize_Click(object sender, RoutedEventArgs e)
        {
            string _DeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
            switch (_DeviceName)
            {
                case "VID_0DB0&PID_0D51":
                    if (Panel_GM51_Customize == null)
                        Panel_GM51_Customize = new Animation_3rd.UC_Panel_GM51_Customize();
                    Multimedia.Device_GM51.Init();
                    Canvas_DevicePanel_PerKey.Children.Clear();
                    Canvas_DevicePanel_PerKey.Children.Add(Panel_GM51_Customize);
                    Panel_GM51_Customize.UI_Loaded();
                    break;
                case "VID_0DB0&PID_0D5B":
                    if (Panel_GM51W_Customize == null)
                        Panel_GM51W_Customize = new Animation_3rd.UC_Panel_GM51W_Customize();
                    Multimedia.Device_GM51W.Init();
                    Canvas_DevicePanel_PerKey.Children.Clear();
                    Canvas_DevicePanel_PerKey.Children.Add(Panel_GM51W_Customize);
                    Panel_GM51W_Customize.UI_Loaded();
                    break;
            }

        }
        #endregion
    }
}
