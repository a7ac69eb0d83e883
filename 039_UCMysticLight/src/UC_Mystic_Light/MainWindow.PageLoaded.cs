/*
 * Handles the Loaded event of this user control: it shows the main UI's loading page, waits on a
 * pool thread for a session-change flag to clear, then splits on whether the current user is an
 * administrator. Non-administrators get a reduced view and the handler returns. For administrators
 * it restores the firmware reminder, profile names and selection, style combo texts, sync
 * checkboxes and temperature thresholds from the LED registry section and INI files. It may also
 * poll C_Client for the part list, starts three registry watchers and applies a layout chosen by
 * UI_Platform. State flows through the static MainData and DataCenter holders and this partial
 * class's fields.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Windows.Graphics.Capture;
using System.Threading;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.TextFormatting;
using System.Runtime.Remoting.Messaging;
using System.Text;
using System.Linq;
using System.Threading.Tasks;
using Point = System.Windows.Point;
using System.Management;
using System.Runtime.InteropServices.ComTypes;
using Newtonsoft.Json;
using System.IO.Compression;
using System.Windows.Media.Animation;
using System.Net.Http;
using System.Windows.Interop;
using Newtonsoft.Json.Linq;

namespace UC_Mystic_Light
{
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// 切換頁面後的初始程序
        /// </summary>
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            // The start and end log lines bracket the handler. The closing "End" line at the
            // bottom is written only on the administrator path; non-administrators log their own
            // end line inside the dispatched action instead.
            MainData.LogMessage.WriteErrLog("UserControl_Loaded_1 Start");

            // Per-key colour UI setup runs first, before the admin check, so it happens for every
            // user, including those who later get the reduced view.
            PerKey_ColorSetting_UI_Init();
            // Writes "1" to the "UC loaded" value in the LED registry section before any waiting,
            // so the value is recorded even when the handler later returns early for a
            // non-administrator.
            MainData.SetRegKey("LED", "UC loaded", "1");

            // Turns the main UI's loading page on. The matching CMD_LoadingPage_Off is sent at the
            // end of the task below, after its try/catch, so the page is switched off even when
            // the admin check throws.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_LoadingPage_On);

            // The session wait and the admin check run on a pool thread. Every control change from
            // there is posted back through Application.Current.Dispatcher, because WPF controls
            // may only be touched on the thread that owns them.
            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    MainData.LogMessage.WriteErrLog("Check and wait SDK session change status");
                    {
                        // Waits while IsWTSSESSION_CHANGE is set, for at most 30 rounds of about
                        // one second each, so roughly 30 seconds in the worst case. If the flag is
                        // still set after that, the handler carries on anyway. If the flag is
                        // already clear, the loop body never runs and there is no delay.
                        for (int i = 30; DataCenter.PlatformInfo.IsWTSSESSION_CHANGE && (i > 0); i--)
                        {
                            MainData.LogMessage.WriteErrLog("Waiting for WTSSESSION_CHANGE");
                            // SpinUntil with a predicate that is never true simply returns after
                            // its 1000 ms timeout, so this acts as a one-second pause between
                            // checks of the flag.
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                    }
                    // Written both when the flag cleared and when the 30 rounds ran out, so the
                    // log alone does not tell which of the two ended the wait.
                    MainData.LogMessage.WriteErrLog("Check and wait SDK session change status done");

                    // The admin flag is read after the session wait has finished. The same flag is
                    // read again after task.Wait to decide whether the handler stops early.
                    if (DataCenter.PlatformInfo.CurUserIsAdmin.Equals(false))
                    {
                        // BeginInvoke queues the action and does not wait for it. The task can
                        // therefore finish, and task.Wait can return, before these visibility
                        // changes have been applied.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                // Non-administrators get a stripped view: the device area is
                                // collapsed, message style 3 is shown, and the profile row, both
                                // background rectangles, the main canvas, the game sync controls
                                // and the ambient canvas are hidden.
                                Main_ML_Devices.Visibility = Visibility.Collapsed;
                                Show_Message_Style_3(3);
                                StackPanel_ProfileLine.Visibility = Visibility.Hidden;
                                bg_lv1.Visibility = Visibility.Hidden;
                                bg_lv2.Visibility = Visibility.Hidden;
                                CanvasMain.Visibility = Visibility.Hidden;
                                Img_GameSync.Visibility = Visibility.Hidden;
                                GameSyncCheck.Visibility = Visibility.Hidden;
                                CanvasAmbi.Visibility = Visibility.Hidden;
                                // str_device is rebuilt from scratch as a semicolon list. With the
                                // resource present it becomes "ML_1;" plus the localized label
                                // plus ";AB_1". If the lookup finds nothing, the null-conditional
                                // yields null, which concatenation treats as empty, giving
                                // "ML_1;;AB_1".
                                DataCenter.str_device = "ML_1;" + DataCenter._Mystic_Light.TryFindResource("StringLabelMysticLight")?.ToString();
                                DataCenter.str_device += ";AB_1";
                                MainData.LogMessage.WriteErrLog("UserControl_Loaded_1 End (Non Admin)");
                            }
                            catch (Exception) { }
                        }));
                    }
                    else
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                // Administrators see the profile row and both background
                                // rectangles. The message style 3 grid is collapsed and the main
                                // UI is told to hide its pop-up mask.
                                StackPanel_ProfileLine.Visibility = Visibility.Visible;
                                bg_lv1.Visibility = Visibility.Visible;
                                bg_lv2.Visibility = Visibility.Visible;
                                grid_Message_Style3.Visibility = Visibility.Collapsed;
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                            }
                            catch (Exception) { }
                        }));
                    }


                }
                catch (Exception ex)
                {
                    // Only exceptions thrown on the pool thread end up here. Exceptions inside the
                    // dispatched actions are swallowed by their own empty catches and never reach
                    // this log.
                    MainData.LogMessage.WriteErrLog("Check user admin Error : " + ex.ToString());
                }

                // Sent from the pool thread once the admin branch has queued its UI work. That
                // work may not have run yet, so the loading page can go off before the visibility
                // changes appear.
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_LoadingPage_Off);
            });

            // Blocks the UI thread until the session wait and the admin check have finished, which
            // can take about 30 seconds while the session flag stays set. Everything below
            // therefore runs only after that wait has ended or timed out.
            task.Wait();
            // Non-administrators stop here. They get no firmware reminder, part-list query,
            // registry watchers or theme layout, and the closing "End" log line is not written for
            // them.
            if (DataCenter.PlatformInfo.CurUserIsAdmin.Equals(false))
            {
                MainData.LogMessage.WriteErrLog("UserControl_Loaded_1 Check Admin Finish break");
                return;
            }

            // The firmware check result comes from the LED registry section. The comparison
            // upper-cases it first, so "fail", "Fail" and "FAIL" all show the reminder, and any
            // other text leaves it hidden.
            string str_MCUFW_Check_Err = MainData.GetRegKey("LED", "MCU FW Check Error");
            if (str_MCUFW_Check_Err.ToUpperInvariant() == "FAIL")
            {
                // The reminder control is created once and kept in MainData, so later loads of
                // this control reuse the same instance instead of building a new one.
                if (MainData.mb_fw_reminder == null)
                {
                    MainData.mb_fw_reminder = new UC_MB_FW_Reminder();
                }

                // Clearing the canvas before adding keeps a reused reminder instance from being
                // added to the same canvas twice on a later load; a WPF element can have only one
                // visual parent.
                Canvas_Reminder.Children.Clear();
                Canvas_Reminder.Children.Add(MainData.mb_fw_reminder);

                // The reminder grid is shown together with the main UI's pop-up mask, so the rest
                // of the main window is covered while the reminder is up.
                grid_reminder.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }

            // The button is visible when either of the two Ambi_ info values in the LED section
            // holds anything other than an empty string or "{}". Example: both values "{}", or one
            // "{}" and the other empty, collapse the button, while any other text in either value
            // shows it.
            if ((MainData.GetRegKey("LED", "Ambi_HueInfos") != "" && MainData.GetRegKey("LED", "Ambi_HueInfos") != "{}") || 
                (MainData.GetRegKey("LED", "Ambi_NanoleafInfos") != "" && MainData.GetRegKey("LED", "Ambi_NanoleafInfos") != "{}"))
            {
                Style_Button_ABLdevice.Visibility = Visibility.Visible;
            }
            else
            {
                Style_Button_ABLdevice.Visibility = Visibility.Collapsed;
            }
            // Called with the current IconCount and StackButtonArray before the profile task and
            // the part-list query run. The same button array is used again further down to restore
            // the current part and the sync checkboxes.
            ChangeZone(IconCount, StackButtonArray);

            // Initial profile ui
            Task task_InitProfileUI = Task.Factory.StartNew(() =>
            {
                // Polls every 50 ms until the radio button's template has been applied and exposes
                // its "_Label" text block. The label writes below would fail on a null before
                // that. The template is applied and read on the dispatcher, as this runs on a pool
                // thread, so a button that has not been laid out yet does not keep the loop waiting.
                while ((bool)Application.Current.Dispatcher.Invoke((Func<bool>)(() => { RadioButton_MainDevicesProfile1.ApplyTemplate(); return RadioButton_MainDevicesProfile1.Template.FindName("_Label", RadioButton_MainDevicesProfile1) as TextBlock == null; })))
                {
                    // The loop has no attempt limit and ends only when the label is found. Each
                    // round sleeps 50 ms on the pool thread, so the dispatcher is free between the
                    // synchronous Invoke polls.
                    Thread.Sleep(50);
                }

                // Once the label exists, the reads of ProfileInfo.cfg and all label and checkbox
                // writes happen inside one queued action on the UI thread. This task does not wait
                // for that action to run.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // ProfileInfo.cfg holds one section per profile, "Profile_1" to
                        // "Profile_3", each with a ProfileName key, plus the "CurrentProfileIndex"
                        // section that is read further down.
                        Class_INI ini_ProfileData = new Class_INI("ProfileInfo.cfg");
                        string data = string.Empty;
                        // The loop and switch map i to one of the three radio buttons. An empty or
                        // missing ProfileName falls back to the localized StringLabelProfileN
                        // resource, and any other text is shown as it is. Example: Profile_2 with
                        // an empty name shows the StringLabelProfile2 text, while Profile_3 named
                        // "Work" shows "Work".
                        for (int i = 1; i <= 3; i++)
                        {
                            switch (i)
                            {
                                case 1:
                                    data = ini_ProfileData.IniReadValue("Profile_" + i.ToString(), "ProfileName", "");
                                    if (data.Equals(""))
                                    {
                                        (RadioButton_MainDevicesProfile1.Template.FindName("_Label", RadioButton_MainDevicesProfile1) as TextBlock).Text = this.TryFindResource("StringLabelProfile1") as String;
                                    }
                                    else
                                    {
                                        (RadioButton_MainDevicesProfile1.Template.FindName("_Label", RadioButton_MainDevicesProfile1) as TextBlock).Text = data;
                                    }
                                    break;
                                case 2:
                                    data = ini_ProfileData.IniReadValue("Profile_" + i.ToString(), "ProfileName", "");
                                    if (data.Equals(""))
                                    {
                                        (RadioButton_MainDevicesProfile2.Template.FindName("_Label", RadioButton_MainDevicesProfile2) as TextBlock).Text = this.TryFindResource("StringLabelProfile2") as String;
                                    }
                                    else
                                    {
                                        (RadioButton_MainDevicesProfile2.Template.FindName("_Label", RadioButton_MainDevicesProfile2) as TextBlock).Text = data;
                                    }
                                    break;
                                case 3:
                                    data = ini_ProfileData.IniReadValue("Profile_" + i.ToString(), "ProfileName", "");
                                    if (data.Equals(""))
                                    {
                                        (RadioButton_MainDevicesProfile3.Template.FindName("_Label", RadioButton_MainDevicesProfile3) as TextBlock).Text = this.TryFindResource("StringLabelProfile3") as String;
                                    }
                                    else
                                    {
                                        (RadioButton_MainDevicesProfile3.Template.FindName("_Label", RadioButton_MainDevicesProfile3) as TextBlock).Text = data;
                                    }
                                    break;
                            }
                        }

                        try
                        {
                            // Index defaults to "1" when the key is absent. A value that is not an
                            // integer makes Convert.ToInt32 throw, and the catch falls back to 1.
                            // A numeric value outside 1 to 3, such as 4, is kept in
                            // CurrentProfileIndex but matches no case below, so no profile button
                            // is checked.
                            CurrentProfileIndex = Convert.ToInt32(ini_ProfileData.IniReadValue("CurrentProfileIndex", "Index", "1"));
                        }
                        catch
                        {
                            CurrentProfileIndex = 1;
                        }

                        // A profile button is checked only when MainData.List_PartItem exists and
                        // holds at least one part. With no parts, CurrentProfileIndex is still
                        // updated but the radio buttons stay as they were.
                        if ((MainData.List_PartItem != null) && (MainData.List_PartItem.Count > 0))
                        {
                            switch (CurrentProfileIndex)
                            {
                                case (1):
                                    RadioButton_MainDevicesProfile1.IsChecked = true;
                                    break;
                                case (2):
                                    RadioButton_MainDevicesProfile2.IsChecked = true;
                                    break;
                                case (3):
                                    RadioButton_MainDevicesProfile3.IsChecked = true;
                                    break;
                            }
                        }


                    }
                    catch (Exception ex) { Console.WriteLine(ex.Message); }
                }));
            });
            // GetVerify_Support_Flag reports through its ref argument. When bleffective stays
            // false, the part list is fetched here directly from C_Client and the control is
            // initialised from it. When it is true, this whole block is skipped.
            bool bleffective = false;
            MainData.GetVerify_Support_Flag(ref bleffective);
            if (!bleffective)
            {
                //用獲取PartItem資訊方式  
                byte[] bCMD_GetMysticLightInfoULT = new byte[2] { 0x1, 0x1 };
                byte[] bData;
                int index = 0;

                // The shared list is created if needed and then cleared. Parts from an earlier
                // load are therefore dropped even when every query below fails.
                if (DataCenter.List_Struct_PartItem == null)
                {
                    DataCenter.List_Struct_PartItem = new List<Struct_PartItem>();
                }

                DataCenter.List_Struct_PartItem.Clear();

                // Polls at most 60 times, one second apart, on the UI thread, so the window can be
                // unresponsive for about a minute if no usable reply comes. A reply of two bytes
                // or fewer counts as not ready. The first longer reply is decoded as UTF-8 JSON
                // into a new list that replaces the cleared one, and the loop ends.
                while (index < 60)
                {
                    // Leaves the polling loop at once whenever the admin flag reads false, without
                    // another query or sleep.
                    if (DataCenter.PlatformInfo.CurUserIsAdmin.Equals(false))
                    {
                        break;
                    }

                    bData = C_Client.SendData(DataCenter.ComponentID, bCMD_GetMysticLightInfoULT);

                    if (bData.Length > 2)
                    {
                        DataCenter.List_Struct_PartItem = EX_JSON.JSONDeSerializer<List<Struct_PartItem>>(Encoding.UTF8.GetString(bData));
                        break;
                    }
                    else
                    {
                        index++;
                        MainData.LogMessage.WriteErrLog("UserControl_Loaded_1 Waiting 1s");
                        Thread.Sleep(1000);
                    }
                }


                // Runs whether or not a reply arrived. After 60 failed attempts it works from the
                // empty list left by the Clear above. Initial follows it, so it sees whatever
                // StructPartItemToPartItem produced.
                PluginClass.StructPartItemToPartItem();
                Initial();

                // UpdateLayout call - force complete rebuild - layout problem fix
                this.UpdateLayout();
            }

            // The three registry watchers, each with its own event handler, are started only on
            // the administrator path and only after the part-list block above has run or been
            // skipped.
            StartWatcher(RegEvent_LEDWatcher_EventArrived);
            StartWatcher(RegEvent_HueInfoWatcher_EventArrived);
            StartWatcher(RegEvent_NanoInfoWatcher_EventArrived);

            // All remaining UI restoration runs only when bInited is true. Otherwise the handler
            // goes straight to its closing console and log lines.
            if (bInited)
            {
                // In all-sync mode the dynamic light status takes precedence over the AI engine
                // status: when it is on, its mask is shown and the AI mask collapsed, and only
                // when it is off is the AI engine checked. Either one disables both the game sync
                // checkbox and CheckBox_EnableSwitch. With neither, both are enabled and both
                // masks are collapsed.
                if (bAllSyncSwitchChecked == true)
                {

                    if (GetDynamicLightStatus())
                    {
                        GameSyncCheck.IsEnabled = false;
                        CheckBox_EnableSwitch.IsEnabled = false;
                        Grid_DynamicLight_Mask.Visibility = Visibility.Visible;
                        Grid_AIengine_Mask.Visibility = Visibility.Collapsed;
                    }
                    else if (Check_AIEngine_Status() == true)
                    {
                        GameSyncCheck.IsEnabled = false;
                        CheckBox_EnableSwitch.IsEnabled = false;
                        Grid_AIengine_Mask.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        GameSyncCheck.IsEnabled = true;
                        CheckBox_EnableSwitch.IsEnabled = true;
                        Grid_DynamicLight_Mask.Visibility = Visibility.Collapsed;
                        Grid_AIengine_Mask.Visibility = Visibility.Collapsed;
                    }

                    // The combo keeps its item count, and each item is replaced by the localized
                    // "StringStyle" + name text for the same index in listAllSyncStyles. That list
                    // must therefore have at least as many entries as the combo has items, or the
                    // indexing throws. A name with no matching resource leaves a null item.
                    for (int i = 0; i < ComboBox_Style.Items.Count; i++)
                    {
                        ComboBox_Style.Foreground = (this.TryFindResource("Cb_forground_default") as SolidColorBrush);
                        string key = listAllSyncStyles[i];
                        string str_style = MainData.main_entry.TryFindResource("StringStyle" + key) as string;
                        ComboBox_Style.Items[i] = str_style;
                    }
                    // The selection is set only after all item texts are in place, taken from
                    // CurrentAllSyncStyleIndex.
                    ComboBox_Style.SelectedIndex = CurrentAllSyncStyleIndex;
                }
                else
                {
                    try
                    {
                        // Finds the first zone button whose whole Tag string equals CurrentPartTag
                        // and replays its click handler with a null event argument, which restores
                        // the selected part. For tags containing "Style_Button_Gamepad" the loop
                        // exits before UpdateLayout; for all others the layout is refreshed first.
                        // Any exception, such as one from a button with a null Tag, is swallowed.
                        for (int i = 0; i < StackButtonArray.Length; i++)
                        {
                            if (StackButtonArray[i] != null && StackButtonArray[i].stack_button.Tag.ToString() == CurrentPartTag)
                            {
                                stack_button_Click(StackButtonArray[i].stack_button, null);
                                if (CurrentPartTag.Contains("Style_Button_Gamepad") == true) break;
                                this.UpdateLayout();
                                break;
                            }
                        }
                    }
                    catch { }

                    try
                    {
                        for (int i = 0; i < ComboBox_Style.Items.Count; i++)
                        {
                            ComboBox_Style.Foreground = (this.TryFindResource("Cb_forground_default") as SolidColorBrush);
                            // If CurrentPartIndex does not point into MainData.List_PartItem, the
                            // loop stops at the first item and the combo keeps its previous texts.
                            if(CurrentPartIndex<0  || CurrentPartIndex >= MainData.List_PartItem.Count)
                            {
                                break;
                            }

                            string key = "";
                            string str_style = "";

                            // Each combo index falls into one of three cases against the current
                            // part's Style list. Below its count the item gets that style's name;
                            // exactly at its count it may get the extra Director entry; beyond
                            // that it is set to an empty string. Example: a part with 4 styles and
                            // a combo of 6 items gives names at 0 to 3, Director or empty at 4,
                            // and empty at 5.
                            if (i < MainData.List_PartItem[CurrentPartIndex].Style.Count)
                            {
                                // For parts whose MainDevice is exactly this string, names come
                                // from one of the two per-key style enums instead of the part's
                                // Style list. Get_FWVer runs for every such index before
                                // FW_Version is read, and a version of 6 or more selects the V6
                                // enum. The enum member whose byte value equals i supplies the
                                // name; if none matches, the item stays empty.
                                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1565")
                                {
                                    Multimedia.Device_PerKey.Get_FWVer();
                                    if (Class_PerKey.FW_Version >= 6)
                                    {
                                        foreach (Class_PerKey.Enum_ComboBox_LED_Style_V6 x in Enum.GetValues(typeof(Class_PerKey.Enum_ComboBox_LED_Style_V6)))
                                        {
                                            if ((byte)x == i)
                                            {
                                                key = x.ToString();
                                                str_style = MainData.main_entry.TryFindResource("StringStyle" + key) as string;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        foreach (Class_PerKey.Enum_ComboBox_LED_Style x in Enum.GetValues(typeof(Class_PerKey.Enum_ComboBox_LED_Style)))
                                        {
                                            if ((byte)x == i)
                                            {
                                                key = x.ToString();
                                                str_style = MainData.main_entry.TryFindResource("StringStyle" + key) as string;
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Other devices use the part's own Style list: the EnumStyle
                                    // at index i is turned into its member name and looked up as
                                    // "StringStyle" + name.
                                    EnumStyle key_Enum = MainData.List_PartItem[CurrentPartIndex].Style[i];
                                    key = key_Enum.ToString();
                                    str_style = MainData.main_entry.TryFindResource("StringStyle" + key) as string;
                                }

                            }
                            else if (i == MainData.List_PartItem[CurrentPartIndex].Style.Count)
                            {
                                // The Director entry needs CheckIsI600 or CheckIsI700 to return
                                // true, or a MKT string containing "X670" or "B650", and also
                                // MainData.SupportMixEffect. Otherwise the item at this index is
                                // set to an empty string.
                                if (CheckIsI600() == true || 
                                    CheckIsI700() == true ||
                                    DataCenter.PlatformInfo.MKT.IndexOf("X670") > -1 ||
                                    DataCenter.PlatformInfo.MKT.IndexOf("B650") > -1) 
                                {
                                    if(MainData.SupportMixEffect)
                                    {
                                        str_style = MainData.main_entry.TryFindResource("StringLabelDirector") as string;
                                    }
                                }
                            }
                            ComboBox_Style.Items[i] = str_style;
                        }

                        // The selection comes from CurrentStyleIndex once the texts are in place.
                        // An exception anywhere in this block is swallowed and leaves the combo as
                        // far as it got.
                        ComboBox_Style.SelectedIndex = CurrentStyleIndex;
                    }
                    catch
                    {
                    }
                }

                // Runs after both combo branches, so it comes after the item texts set above.
                LanguageRefresh();

                // The radio button follows the support check: it is visible when the check returns
                // true and collapsed otherwise.
                if (IsSupportVoicemod())
                {
                    RadioButton_MainVoicemod.Visibility = Visibility.Visible;
                }
                else
                {
                    RadioButton_MainVoicemod.Visibility = Visibility.Collapsed;
                }

                // All four mask canvases are reset to full opacity on every load. Only the branch
                // for UI_Platform 11 lowers them to 0.80 afterwards, so without this reset that
                // value would carry over into a later load that takes another branch.
                Canvas_AIengine_Mask.Opacity = 1;
                Canvas_DynamicLight_Mask.Opacity = 1;
                Canvas_SignalRGB_Mask.Opacity = 1;
                Canvas_RazerSync_Mask.Opacity = 1;

                // Values 5, 6 and 8 to 14 get a themed layout with a background image, and any
                // other value gets the plain layout in the final else branch. Inside this block,
                // 8, 10, 11 and 12 each have their own resources, while 5, 6, 9, 13 and 14 share
                // the last inner else branch. Example: UI_Platform 13 uses the _Pink resources,
                // while 7 gets the plain layout.
                if (DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 8 || 
                    DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 10 || DataCenter.PlatformInfo.UI_Platform == 11 ||
                    DataCenter.PlatformInfo.UI_Platform == 12 || DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 14)
                {
                    // The cast yields null when the resource is missing or is not a BitmapImage,
                    // which leaves the control with no background image.
                    bg.Source = Application.Current.TryFindResource("PNG_DCv2_bg_nothing") as System.Windows.Media.Imaging.BitmapImage;
                    if (DataCenter.PlatformInfo.UI_Platform == 8)
                    {
                        // For value 8, bg_lv1 is only 210 high instead of 1176. Both rectangles
                        // and all masks keep the 90 left margin and 2624 width, and the masks use
                        // solid brush resources.
                        bg_lv1.Margin = new Thickness(90, 357, 0, 0);
                        bg_lv1.Width = 2624;
                        bg_lv1.Height = 210;
                        bg_lv1.Fill = this.TryFindResource("ML_Option_Main_Background_NORDEVEX") as SolidColorBrush;

                        bg_lv2.Margin = new Thickness(90, 567, 0, 0);
                        bg_lv2.Width = 2624;
                        bg_lv2.Fill = this.TryFindResource("ML_Main_NewButton_Background_default_NORDEVEX") as SolidColorBrush;

                        // Three of the masks sit at top 742, while the fourth mask canvas sits at
                        // 532. The same split appears in every branch, and in each branch the
                        // masks share its left margin and width.
                        Canvas_AIengine_Mask.Margin = new Thickness(90, 742, 0, 0);
                        Canvas_AIengine_Mask.Width = 2624;
                        Canvas_AIengine_Mask.Background = this.TryFindResource("ML_Style_Color_AIEngine_Mask_Background") as SolidColorBrush;

                        Canvas_DynamicLight_Mask.Margin = new Thickness(90, 742, 0, 0);
                        Canvas_DynamicLight_Mask.Width = 2624;
                        Canvas_DynamicLight_Mask.Background = this.TryFindResource("ML_Style_Color_AIEngine_Mask_Background") as SolidColorBrush;

                        Canvas_SignalRGB_Mask.Margin = new Thickness(90, 742, 0, 0);
                        Canvas_SignalRGB_Mask.Width = 2624;
                        Canvas_SignalRGB_Mask.Background = this.TryFindResource("ML_Style_Color_AIEngine_Mask_Background") as SolidColorBrush;

                        Canvas_RazerSync_Mask.Margin = new Thickness(90, 532, 0, 0);
                        Canvas_RazerSync_Mask.Width = 2624;
                        Canvas_RazerSync_Mask.Background = this.TryFindResource("ML_Style_Color_AIEngine_Mask_Background") as SolidColorBrush;

                        // All three profile buttons share one style, and the other tab buttons get
                        // styles matching this value. The same eight buttons are restyled in every
                        // branch, so no style from an earlier theme is left behind.
                        RadioButton_MainDevicesProfile1.Style = (this.TryFindResource("Style_RadioButtonMainDevicesP1_NORDEVEX") as Style);
                        RadioButton_MainDevicesProfile2.Style = (this.TryFindResource("Style_RadioButtonMainDevicesP1_NORDEVEX") as Style);
                        RadioButton_MainDevicesProfile3.Style = (this.TryFindResource("Style_RadioButtonMainDevicesP1_NORDEVEX") as Style);
                        RadioButton_MainAmbientMode.Style = (this.TryFindResource("Style_MainRadioButtonAmbientMode_NORDEVEX") as Style);
                        RadioButton_MainGameSync.Style = (this.TryFindResource("Style_RadioButtonGameMode_NORDEVEX") as Style);
                        RadioButton_MainAmbientLink.Style = (this.TryFindResource("Style_RadioButtonAmbientLink_NORDEVEX") as Style);
                        RadioButton_MainMysticLightSetting.Style = (this.TryFindResource("Style_RadioButtonMainMysticLightSetting_NORDEVEX") as Style);
                        RadioButton_MainVoicemod.Style = (this.TryFindResource("Style_RadioButtonMainVoicemod_NORDEVEX") as Style);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 10)
                    {
                        // Value 10 uses the full 1176 height and a 4-pixel inset for bg_lv2 and
                        // the masks (left 94, width 2616). The bg_lv2 fill is fully transparent:
                        // alpha 0 with white channels draws nothing.
                        bg_lv1.Margin = new Thickness(90, 357, 0, 0);
                        bg_lv1.Width = 2624;
                        bg_lv1.Height = 1176;
                        bg_lv1.Fill = this.TryFindResource("ML_Option_Main_Background_Pink") as SolidColorBrush;

                        bg_lv2.Margin = new Thickness(94, 567, 0, 0);
                        bg_lv2.Width = 2616;
                        bg_lv2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0xFF, 0xFF, 0xFF));

                        Canvas_AIengine_Mask.Margin = new Thickness(94, 742, 0, 0);
                        Canvas_AIengine_Mask.Width = 2616;
                        // These mask brushes are read as ImageBrush. A resource of any other brush
                        // type gives a null background.
                        Canvas_AIengine_Mask.Background = this.TryFindResource("ML_Main_NewButton_Background_default_MH") as ImageBrush;

                        Canvas_DynamicLight_Mask.Margin = new Thickness(94, 742, 0, 0);
                        Canvas_DynamicLight_Mask.Width = 2616;
                        Canvas_DynamicLight_Mask.Background = this.TryFindResource("ML_Main_NewButton_Background_default_MH") as ImageBrush;

                        Canvas_SignalRGB_Mask.Margin = new Thickness(94, 742, 0, 0);
                        Canvas_SignalRGB_Mask.Width = 2616;
                        Canvas_SignalRGB_Mask.Background = this.TryFindResource("ML_Main_NewButton_Background_default_MH") as ImageBrush;

                        Canvas_RazerSync_Mask.Margin = new Thickness(94, 532, 0, 0);
                        Canvas_RazerSync_Mask.Width = 2616;
                        Canvas_RazerSync_Mask.Background = this.TryFindResource("ML_Main_NewButton_Background_default_MH") as ImageBrush;

                        RadioButton_MainDevicesProfile1.Style = (this.TryFindResource("Style_RadioButtonMainDevicesP1_Pink") as Style);
                        RadioButton_MainDevicesProfile2.Style = (this.TryFindResource("Style_RadioButtonMainDevicesP1_Pink") as Style);
                        RadioButton_MainDevicesProfile3.Style = (this.TryFindResource("Style_RadioButtonMainDevicesP1_Pink") as Style);
                        RadioButton_MainAmbientMode.Style = (this.TryFindResource("Style_MainRadioButtonAmbientMode_Pink") as Style);
                        RadioButton_MainGameSync.Style = (this.TryFindResource("Style_RadioButtonGameMode_Pink") as Style);
                        RadioButton_MainAmbientLink.Style = (this.TryFindResource("Style_RadioButtonAmbientLink_Pink") as Style);
                        RadioButton_MainMysticLightSetting.Style = (this.TryFindResource("Style_RadioButtonMainMysticLightSetting_Pink") as Style);
                        RadioButton_MainVoicemod.Style = (this.TryFindResource("Style_RadioButtonMainVoicemod_Pink") as Style);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 11)
                    {
                        bg_lv1.Margin = new Thickness(90, 357, 0, 0);
                        bg_lv1.Width = 2624;
                        bg_lv1.Height = 1176;
                        bg_lv1.Fill = this.TryFindResource("ML_Option_Main_Background") as SolidColorBrush;

                        bg_lv2.Margin = new Thickness(94, 567, 0, 0);
                        bg_lv2.Width = 2616;
                        bg_lv2.Fill = this.TryFindResource("ML_ImageBrush_Background_Stalker") as ImageBrush;

                        // For value 11, bg_lv2 keeps the 94/2616 inset while the masks use
                        // 90/2624. Each mask is set to 0.80 opacity, which the reset before this
                        // block undoes on the next load.
                        Canvas_AIengine_Mask.Margin = new Thickness(90, 742, 0, 0);
                        Canvas_AIengine_Mask.Width = 2624;
                        Canvas_AIengine_Mask.Background = this.TryFindResource("ML_ImageBrush_Background_Stalker") as ImageBrush;
                        Canvas_AIengine_Mask.Opacity = 0.80;

                        Canvas_DynamicLight_Mask.Margin = new Thickness(90, 742, 0, 0);
                        Canvas_DynamicLight_Mask.Width = 2624;
                        Canvas_DynamicLight_Mask.Background = this.TryFindResource("ML_ImageBrush_Background_Stalker") as ImageBrush;
                        Canvas_DynamicLight_Mask.Opacity = 0.80;

                        Canvas_SignalRGB_Mask.Margin = new Thickness(90, 742, 0, 0);
                        Canvas_SignalRGB_Mask.Width = 2624;
                        Canvas_SignalRGB_Mask.Background = this.TryFindResource("ML_ImageBrush_Background_Stalker") as ImageBrush;
                        Canvas_SignalRGB_Mask.Opacity = 0.80;


                        Canvas_RazerSync_Mask.Margin = new Thickness(90, 532, 0, 0);
                        Canvas_RazerSync_Mask.Width = 2624;
                        Canvas_RazerSync_Mask.Background = this.TryFindResource("ML_ImageBrush_Background_Stalker") as ImageBrush;
                        Canvas_RazerSync_Mask.Opacity = 0.80;

                        RadioButton_MainDevicesProfile1.Style = (this.TryFindResource("Style_RadioButton_MainTab") as Style);
                        RadioButton_MainDevicesProfile2.Style = (this.TryFindResource("Style_RadioButton_MainTab") as Style);
                        RadioButton_MainDevicesProfile3.Style = (this.TryFindResource("Style_RadioButton_MainTab") as Style);
                        RadioButton_MainAmbientMode.Style = (this.TryFindResource("Style_MainRadioButtonAmbientMode") as Style);
                        RadioButton_MainGameSync.Style = (this.TryFindResource("Style_RadioButtonGameMode") as Style);
                        RadioButton_MainAmbientLink.Style = (this.TryFindResource("Style_RadioButtonAmbientLink") as Style);
                        RadioButton_MainMysticLightSetting.Style = (this.TryFindResource("Style_RadioButtonMainMysticLightSetting") as Style);
                        RadioButton_MainVoicemod.Style = (this.TryFindResource("Style_RadioButtonMainVoicemod") as Style);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 12)
                    {
                        bg_lv1.Margin = new Thickness(90, 357, 0, 0);
                        bg_lv1.Width = 2624;
                        bg_lv1.Height = 1176;
                        // Value 12 follows the same geometry as value 11 but keeps the masks at
                        // full opacity and uses its own image brushes.
                        bg_lv1.Fill = this.TryFindResource("ML_Option_Main_Background_ToyStory") as SolidColorBrush;

                        bg_lv2.Margin = new Thickness(94, 567, 0, 0);
                        bg_lv2.Width = 2616;
                        bg_lv2.Fill = this.TryFindResource("ML_Main_NewButton_Background_default_ToyStory") as ImageBrush;

                        Canvas_AIengine_Mask.Margin = new Thickness(90, 742, 0, 0);
                        Canvas_AIengine_Mask.Width = 2624;
                        Canvas_AIengine_Mask.Background = this.TryFindResource("ML_Main_NewButton_Background_default_ToyStory") as ImageBrush;

                        Canvas_DynamicLight_Mask.Margin = new Thickness(90, 742, 0, 0);
                        Canvas_DynamicLight_Mask.Width = 2624;
                        Canvas_DynamicLight_Mask.Background = this.TryFindResource("ML_Main_NewButton_Background_default_ToyStory") as ImageBrush;

                        Canvas_SignalRGB_Mask.Margin = new Thickness(90, 742, 0, 0);
                        Canvas_SignalRGB_Mask.Width = 2624;
                        Canvas_SignalRGB_Mask.Background = this.TryFindResource("ML_Main_NewButton_Background_default_ToyStory") as ImageBrush;

                        Canvas_RazerSync_Mask.Margin = new Thickness(90, 532, 0, 0);
                        Canvas_RazerSync_Mask.Width = 2624;
                        Canvas_RazerSync_Mask.Background = this.TryFindResource("ML_Main_NewButton_Background_default_ToyStory") as ImageBrush;



                        RadioButton_MainDevicesProfile1.Style = (this.TryFindResource("Style_RadioButton_MainTab") as Style);
                        RadioButton_MainDevicesProfile2.Style = (this.TryFindResource("Style_RadioButton_MainTab") as Style);
                        RadioButton_MainDevicesProfile3.Style = (this.TryFindResource("Style_RadioButton_MainTab") as Style);
                        RadioButton_MainAmbientMode.Style = (this.TryFindResource("Style_MainRadioButtonAmbientMode") as Style);
                        RadioButton_MainGameSync.Style = (this.TryFindResource("Style_RadioButtonGameMode") as Style);
                        RadioButton_MainAmbientLink.Style = (this.TryFindResource("Style_RadioButtonAmbientLink") as Style);
                        RadioButton_MainMysticLightSetting.Style = (this.TryFindResource("Style_RadioButtonMainMysticLightSetting") as Style);
                        RadioButton_MainVoicemod.Style = (this.TryFindResource("Style_RadioButtonMainVoicemod") as Style);
                    }
                    else
                    {
                        // Shared by values 5, 6, 9, 13 and 14: the short 210-high bg_lv1, solid
                        // _Pink brushes for both rectangles, and the common mask brush.
                        bg_lv1.Margin = new Thickness(90, 357, 0, 0);
                        bg_lv1.Width = 2624;
                        bg_lv1.Height = 210;
                        bg_lv1.Fill = this.TryFindResource("ML_Option_Main_Background_Pink") as SolidColorBrush;

                        bg_lv2.Margin = new Thickness(90, 567, 0, 0);
                        bg_lv2.Width = 2624;
                        bg_lv2.Fill = this.TryFindResource("ML_Main_NewButton_Background_default_Pink") as SolidColorBrush;

                        Canvas_AIengine_Mask.Margin = new Thickness(90, 742, 0, 0);
                        Canvas_AIengine_Mask.Width = 2624;
                        Canvas_AIengine_Mask.Background = this.TryFindResource("ML_Style_Color_AIEngine_Mask_Background") as SolidColorBrush;

                        Canvas_DynamicLight_Mask.Margin = new Thickness(90, 742, 0, 0);
                        Canvas_DynamicLight_Mask.Width = 2624;
                        Canvas_DynamicLight_Mask.Background = this.TryFindResource("ML_Style_Color_AIEngine_Mask_Background") as SolidColorBrush;

                        Canvas_SignalRGB_Mask.Margin = new Thickness(90, 742, 0, 0);
                        Canvas_SignalRGB_Mask.Width = 2624;
                        Canvas_SignalRGB_Mask.Background = this.TryFindResource("ML_Style_Color_AIEngine_Mask_Background") as SolidColorBrush;


                        Canvas_RazerSync_Mask.Margin = new Thickness(90, 532, 0, 0);
                        Canvas_RazerSync_Mask.Width = 2624;
                        Canvas_RazerSync_Mask.Background = this.TryFindResource("ML_Style_Color_AIEngine_Mask_Background") as SolidColorBrush;


                        RadioButton_MainDevicesProfile1.Style = (this.TryFindResource("Style_RadioButtonMainDevicesP1_Pink") as Style);
                        RadioButton_MainDevicesProfile2.Style = (this.TryFindResource("Style_RadioButtonMainDevicesP1_Pink") as Style);
                        RadioButton_MainDevicesProfile3.Style = (this.TryFindResource("Style_RadioButtonMainDevicesP1_Pink") as Style);
                        RadioButton_MainAmbientMode.Style = (this.TryFindResource("Style_MainRadioButtonAmbientMode_Pink") as Style);
                        RadioButton_MainGameSync.Style = (this.TryFindResource("Style_RadioButtonGameMode_Pink") as Style);
                        RadioButton_MainAmbientLink.Style = (this.TryFindResource("Style_RadioButtonAmbientLink_Pink") as Style);
                        RadioButton_MainMysticLightSetting.Style = (this.TryFindResource("Style_RadioButtonMainMysticLightSetting_Pink") as Style);
                        RadioButton_MainVoicemod.Style = (this.TryFindResource("Style_RadioButtonMainVoicemod_Pink") as Style);
                    }

                    // The settings panel may be absent. When it exists, the themed layout hides
                    // its plain bg and shows a theme image instead. Each listed value loads its
                    // own MLsetting_middle_bg_s.png from this assembly's resources through a pack
                    // URI. Value 11 has no image assigned here.
                    if (MainData.Panel_Settings != null)
                    {
                        MainData.Panel_Settings.bg.Visibility = Visibility.Collapsed;
                        if (DataCenter.PlatformInfo.UI_Platform.Equals(5))
                        {
                            MainData.Panel_Settings.bgImage.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/Pink/MLsetting_middle_bg_s.png"));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform.Equals(6))
                        {
                            MainData.Panel_Settings.bgImage.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/Star/MLsetting_middle_bg_s.png"));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform.Equals(8))
                        {
                            MainData.Panel_Settings.bgImage.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/NORDEVEX/MLsetting_middle_bg_s.png"));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform.Equals(9))
                        {
                            MainData.Panel_Settings.bgImage.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MLG/MLsetting_middle_bg_s.png"));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform.Equals(10))
                        {
                            MainData.Panel_Settings.bgImage.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MH/MLsetting_middle_bg_s.png"));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform.Equals(12))
                        {
                            MainData.Panel_Settings.bgImage.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/ToyStory/MLsetting_middle_bg_s.png"));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform.Equals(13))
                        {
                            MainData.Panel_Settings.bgImage.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MLG_S_Light/MLsetting_middle_bg_s.png"));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform.Equals(14))
                        {
                            MainData.Panel_Settings.bgImage.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MLG_S_Dark/MLsetting_middle_bg_s.png"));
                        }

                        // Only value 11 hides the settings image. Every other themed value shows
                        // the image just assigned to it.
                        if (DataCenter.PlatformInfo.UI_Platform == 11)
                        {
                            MainData.Panel_Settings.bgImage.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            MainData.Panel_Settings.bgImage.Visibility = Visibility.Visible;
                        }
                    }
                }
                else
                {
                    // Plain layout: no background image, the tall 1176 bg_lv1, and the default
                    // brushes and styles. The settings panel shows its bg and hides bgImage, the
                    // reverse of the themed case.
                    bg.Source = null;
                    bg_lv1.Margin = new Thickness(90, 357, 0, 0);
                    bg_lv1.Width = 2624;
                    bg_lv1.Height = 1176;
                    bg_lv1.Fill = this.TryFindResource("ML_Option_Main_Background") as SolidColorBrush;

                    bg_lv2.Margin = new Thickness(94, 567, 0, 0);
                    bg_lv2.Width = 2616;
                    bg_lv2.Fill = this.TryFindResource("ML_Main_NewButton_Background_default") as SolidColorBrush;

                    Canvas_AIengine_Mask.Margin = new Thickness(90, 742, 0, 0);
                    Canvas_AIengine_Mask.Width = 2624;
                    Canvas_AIengine_Mask.Background = this.TryFindResource("ML_Style_Color_AIEngine_Mask_Background") as SolidColorBrush;

                    Canvas_DynamicLight_Mask.Margin = new Thickness(90, 742, 0, 0);
                    Canvas_DynamicLight_Mask.Width = 2624;
                    Canvas_DynamicLight_Mask.Background = this.TryFindResource("ML_Style_Color_AIEngine_Mask_Background") as SolidColorBrush;

                    Canvas_SignalRGB_Mask.Margin = new Thickness(90, 742, 0, 0);
                    Canvas_SignalRGB_Mask.Width = 2624;
                    Canvas_SignalRGB_Mask.Background = this.TryFindResource("ML_Style_Color_AIEngine_Mask_Background") as SolidColorBrush;


                    Canvas_RazerSync_Mask.Margin = new Thickness(90, 532, 0, 0);
                    Canvas_RazerSync_Mask.Width = 2624;
                    Canvas_RazerSync_Mask.Background = this.TryFindResource("ML_Style_Color_AIEngine_Mask_Background") as SolidColorBrush;


                    RadioButton_MainDevicesProfile1.Style = (this.TryFindResource("Style_RadioButton_MainTab") as Style);
                    RadioButton_MainDevicesProfile2.Style = (this.TryFindResource("Style_RadioButton_MainTab") as Style);
                    RadioButton_MainDevicesProfile3.Style = (this.TryFindResource("Style_RadioButton_MainTab") as Style);
                    RadioButton_MainAmbientMode.Style = (this.TryFindResource("Style_MainRadioButtonAmbientMode") as Style);
                    RadioButton_MainGameSync.Style = (this.TryFindResource("Style_RadioButtonGameMode") as Style);
                    RadioButton_MainAmbientLink.Style = (this.TryFindResource("Style_RadioButtonAmbientLink") as Style);
                    RadioButton_MainMysticLightSetting.Style = (this.TryFindResource("Style_RadioButtonMainMysticLightSetting") as Style);
                    RadioButton_MainVoicemod.Style = (this.TryFindResource("Style_RadioButtonMainVoicemod") as Style);

                    if (MainData.Panel_Settings != null)
                    {
                        MainData.Panel_Settings.bg.Visibility = Visibility.Visible;
                        MainData.Panel_Settings.bgImage.Visibility = Visibility.Collapsed;
                    }
                }

                {
                    try
                    {
                        string v_list = "";
                        // The sync list comes from the per-profile file Profile_N.cfg, where N is
                        // CurrentProfileIndex at this moment, under key CurrentSyncList in section
                        // SyncList. An empty value leaves every checkbox untouched.
                        Class_INI ini_ProfileData = new Class_INI($"Profile_{CurrentProfileIndex.ToString()}.cfg");
                        v_list = ini_ProfileData.IniReadValue("SyncList", "CurrentSyncList", "");
                        if (v_list != "")
                        {
                            // Entries are comma separated, and each entry is compared with every
                            // button, so a button is ticked when any entry matches it. Checkboxes
                            // of buttons with no matching entry are not cleared here.
                            string[] syncList = v_list.Split(',');
                            for (int i = 0; i < syncList.Length; i++)
                            {
                                for (int j = 0; j < StackButtonArray.Length; j++)
                                {
                                    if (StackButtonArray[j] != null)
                                    {
                                        string[] buttonInfo = StackButtonArray[j].stack_button.Tag.ToString().Split('|');

                                        // Buttons for this MainDevice get a status check before
                                        // matching, but only while their checkbox is already
                                        // ticked. An unticked one is skipped, so this loop never
                                        // ticks it. The check is repeated once per sync entry.
                                        if (buttonInfo[1] == "VID_1462&PID_3FA4")
                                        {
                                            if (StackButtonArray[j].SyncCheck.IsChecked == false)
                                            {
                                                continue;
                                            }

                                            string mag_model = "";
                                            // FindIndex returns the list position of the first
                                            // part with this MainDevice, not a count. The third
                                            // Tag field minus that position gives the per-device
                                            // number used in the registry key names. Example: a
                                            // first such part at index 2 and a Tag ending in "|4"
                                            // give 2, so "MAG_HighVersion2" is read.
                                            int monitorCount = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_3FA4");
                                            if (monitorCount > -1)
                                            {
                                                int monitorIndex = 0;
                                                monitorIndex = Convert.ToInt32(buttonInfo[2]) - monitorCount;
                                                MainData.GetRegKey("LED", "MAG_ModelIndex" + monitorIndex.ToString());

                                                monitorIndex = Convert.ToInt32(buttonInfo[2]) - monitorCount;
                                                mag_model = MainData.GetRegKey("LED", "MAG_HighVersion" + monitorIndex.ToString());
                                                bool bEffect = false;

                                                // For the three listed model values the status
                                                // counts as good without a query. For other models,
                                                // a part with LEDEffect false also counts as good,
                                                // and only one with LEDEffect true calls
                                                // UpdateMonitorStatus. A bad status unticks the
                                                // checkbox and skips the match, and bMonitorStatus
                                                // keeps the last result.
                                                if (!(mag_model == "14" || mag_model == "02" || mag_model == "45"))
                                                {
                                                    bEffect = MainData.List_PartItem[Convert.ToInt32(buttonInfo[2])].LEDEffect;
                                                    if (bEffect.Equals(false))
                                                    {
                                                        bMonitorStatus = true;
                                                    }
                                                    else
                                                    {
                                                        bMonitorStatus = UpdateMonitorStatus();
                                                    }
                                                }
                                                else
                                                {
                                                    bMonitorStatus = true;
                                                }

                                                if (!bMonitorStatus)
                                                {
                                                    StackButtonArray[j].SyncCheck.IsChecked = false;
                                                    continue;
                                                }
                                            }



                                        }

                                        // Only the first two Tag fields are compared and the third
                                        // is ignored. Example: Tag "A|B|3" matches the entry
                                        // "A|B", and every button sharing "A|B" is ticked by that
                                        // one entry.
                                        if (syncList[i] == (buttonInfo[0] + "|" + buttonInfo[1]))
                                        {
                                            StackButtonArray[j].SyncCheck.IsChecked = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure, such as a Tag with too few '|' fields or a non-numeric
                        // third field, abandons the rest of the sync restore. Ticks already set
                        // stay as they are.
                        MainData.LogMessage.WriteErrLog("UserControl_Loaded_1 UpdateMonitorStatus Error");
                    }

                    try
                    {
                        // Three thresholds each for the MB_ and DRAM_ keys come from the LED
                        // section, and an empty value falls back to 50, 70 and 90. The working
                        // value and its _Catch copy receive the same number. A non-numeric value
                        // throws, and the empty catch below then also skips the unit labels and
                        // temperature texts.
                        string Temp0 = MainData.GetRegKey("LED", "MB_CPUTemp0");
                        string Temp1 = MainData.GetRegKey("LED", "MB_CPUTemp1");
                        string Temp2 = MainData.GetRegKey("LED", "MB_CPUTemp2");

                        string TempD0 = MainData.GetRegKey("LED", "DRAM_CPUTemp0");
                        string TempD1 = MainData.GetRegKey("LED", "DRAM_CPUTemp1");
                        string TempD2 = MainData.GetRegKey("LED", "DRAM_CPUTemp2");

                        iMB_CPUTemp0_Catch = iMB_CPUTemp0 = (string.IsNullOrEmpty(Temp0)) ? 50 : Convert.ToInt32(Temp0);
                        iMB_CPUTemp1_Catch = iMB_CPUTemp1 = (string.IsNullOrEmpty(Temp1)) ? 70 : Convert.ToInt32(Temp1);
                        iMB_CPUTemp2_Catch = iMB_CPUTemp2 = (string.IsNullOrEmpty(Temp2)) ? 90 : Convert.ToInt32(Temp2);

                        iDRAM_CPUTemp0_Catch = iDRAM_CPUTemp0 = (string.IsNullOrEmpty(TempD0)) ? 50 : Convert.ToInt32(TempD0);
                        iDRAM_CPUTemp1_Catch = iDRAM_CPUTemp1 = (string.IsNullOrEmpty(TempD1)) ? 70 : Convert.ToInt32(TempD1);
                        iDRAM_CPUTemp2_Catch = iDRAM_CPUTemp2 = (string.IsNullOrEmpty(TempD2)) ? 90 : Convert.ToInt32(TempD2);

                        // CurrentPartPage decides which set is displayed. A value containing
                        // "Style_Button_DRAM" shows the DRAM_ thresholds and loads their colours;
                        // anything else shows the MB_ thresholds.
                        string value = MainData.GetRegKey("LED", "CurrentPartPage");
                        // TempUnit 1 means Fahrenheit: stored values are converted with F = C × 9
                        // / 5 + 32 and truncated by the int cast. Example: 50, 70 and 90 show as
                        // 122, 158 and 194, and 37 gives 98.6, shown as 98. Any other TempUnit
                        // shows the stored numbers with a °C label.
                        if (MainData.TempUnit == 1)
                        {
                            MainData.main_window.Txb_MB800_Unit0.Text = "°F";
                            MainData.main_window.Txb_MB800_Unit1.Text = "°F";
                            MainData.main_window.Txb_MB800_Unit2.Text = "°F";
                            if (value.IndexOf("Style_Button_DRAM") > -1)
                            {
                                try
                                {
                                    // MultiColorsDRAM_CPUTemp holds nine comma-separated byte
                                    // values, split into three 3-byte entries and copied into both
                                    // the working and the _Catch arrays. Example:
                                    // "1,2,3,4,5,6,7,8,9" gives {1,2,3}, {4,5,6}, {7,8,9}. Fewer
                                    // than nine values, or one above 255, throws into the empty
                                    // catch, possibly after some entries were written. An empty
                                    // value leaves both arrays as they were.
                                    string v_list = MainData.GetRegKey("LED", "MultiColorsDRAM_CPUTemp");
                                    if (v_list != "")
                                    {
                                        string[] valueArr = v_list.Split(',');
                                        Array_CPUTempMultiColorValue[0] = new byte[3] { Convert.ToByte(valueArr[0]), Convert.ToByte(valueArr[1]), Convert.ToByte(valueArr[2]) };
                                        Array_CPUTempMultiColorValue[1] = new byte[3] { Convert.ToByte(valueArr[3]), Convert.ToByte(valueArr[4]), Convert.ToByte(valueArr[5]) };
                                        Array_CPUTempMultiColorValue[2] = new byte[3] { Convert.ToByte(valueArr[6]), Convert.ToByte(valueArr[7]), Convert.ToByte(valueArr[8]) };

                                        Array_CPUTempMultiColorValue_Catch[0] = new byte[3] { Convert.ToByte(valueArr[0]), Convert.ToByte(valueArr[1]), Convert.ToByte(valueArr[2]) };
                                        Array_CPUTempMultiColorValue_Catch[1] = new byte[3] { Convert.ToByte(valueArr[3]), Convert.ToByte(valueArr[4]), Convert.ToByte(valueArr[5]) };
                                        Array_CPUTempMultiColorValue_Catch[2] = new byte[3] { Convert.ToByte(valueArr[6]), Convert.ToByte(valueArr[7]), Convert.ToByte(valueArr[8]) };
                                    }
                                }
                                catch
                                {
                                }

                                MainData.main_window.Text_MB800_CPUTemp0.Text = ((int)(iDRAM_CPUTemp0 * 9.0 / 5.0 + 32)).ToString();
                                MainData.main_window.Text_MB800_CPUTemp1.Text = ((int)(iDRAM_CPUTemp1 * 9.0 / 5.0 + 32)).ToString();
                                MainData.main_window.Text_MB800_CPUTemp2.Text = ((int)(iDRAM_CPUTemp2 * 9.0 / 5.0 + 32)).ToString();
                            }
                            else
                            {
                                MainData.main_window.Text_MB800_CPUTemp0.Text = ((int)(iMB_CPUTemp0 * 9.0 / 5.0 + 32)).ToString();
                                MainData.main_window.Text_MB800_CPUTemp1.Text = ((int)(iMB_CPUTemp1 * 9.0 / 5.0 + 32)).ToString();
                                MainData.main_window.Text_MB800_CPUTemp2.Text = ((int)(iMB_CPUTemp2 * 9.0 / 5.0 + 32)).ToString();
                            }
                        }
                        else
                        {
                            MainData.main_window.Txb_MB800_Unit0.Text = "°C";
                            MainData.main_window.Txb_MB800_Unit1.Text = "°C";
                            MainData.main_window.Txb_MB800_Unit2.Text = "°C";
                            if (value.IndexOf("Style_Button_DRAM") > -1)
                            {
                                try
                                {
                                    // Same colour loading as in the Fahrenheit branch; only the
                                    // displayed numbers and unit labels differ.
                                    string v_list = MainData.GetRegKey("LED", "MultiColorsDRAM_CPUTemp");
                                    if (v_list != "")
                                    {
                                        string[] valueArr = v_list.Split(',');
                                        Array_CPUTempMultiColorValue[0] = new byte[3] { Convert.ToByte(valueArr[0]), Convert.ToByte(valueArr[1]), Convert.ToByte(valueArr[2]) };
                                        Array_CPUTempMultiColorValue[1] = new byte[3] { Convert.ToByte(valueArr[3]), Convert.ToByte(valueArr[4]), Convert.ToByte(valueArr[5]) };
                                        Array_CPUTempMultiColorValue[2] = new byte[3] { Convert.ToByte(valueArr[6]), Convert.ToByte(valueArr[7]), Convert.ToByte(valueArr[8]) };

                                        Array_CPUTempMultiColorValue_Catch[0] = new byte[3] { Convert.ToByte(valueArr[0]), Convert.ToByte(valueArr[1]), Convert.ToByte(valueArr[2]) };
                                        Array_CPUTempMultiColorValue_Catch[1] = new byte[3] { Convert.ToByte(valueArr[3]), Convert.ToByte(valueArr[4]), Convert.ToByte(valueArr[5]) };
                                        Array_CPUTempMultiColorValue_Catch[2] = new byte[3] { Convert.ToByte(valueArr[6]), Convert.ToByte(valueArr[7]), Convert.ToByte(valueArr[8]) };
                                    }
                                }
                                catch
                                {
                                }

                                MainData.main_window.Text_MB800_CPUTemp0.Text = iDRAM_CPUTemp0.ToString();
                                MainData.main_window.Text_MB800_CPUTemp1.Text = iDRAM_CPUTemp1.ToString();
                                MainData.main_window.Text_MB800_CPUTemp2.Text = iDRAM_CPUTemp2.ToString();
                            }
                            else
                            {
                                MainData.main_window.Text_MB800_CPUTemp0.Text = iMB_CPUTemp0.ToString();
                                MainData.main_window.Text_MB800_CPUTemp1.Text = iMB_CPUTemp1.ToString();
                                MainData.main_window.Text_MB800_CPUTemp2.Text = iMB_CPUTemp2.ToString();
                            }
                        }

                    }
                    catch
                    { }

                    // Both check threads and the animation start after the temperature block,
                    // whose errors are swallowed, so they run even when the thresholds could not
                    // be read.
                    StartRazerCheckThread();
                    StartSignalRGBCheckThread();

                    SetAnimationOn();

                    // UpdateLayout call - force complete rebuild - layout problem fix
                    this.UpdateLayout();
                }

            }

            // Prints the time of day to the console, prefixed with "F". The log line after it
            // marks the end of the full administrator path.
            Console.WriteLine("F" + DateTime.Now.TimeOfDay.ToString());
            MainData.LogMessage.WriteErrLog("UserControl_Loaded_1 End");
        }


    }
}
