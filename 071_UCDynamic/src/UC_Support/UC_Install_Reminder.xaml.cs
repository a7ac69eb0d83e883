/*
 * A pop-up reminder control that confirms or cancels an install. It can be hosted in the live
 * update panel, the advanced live update panel or the system info panel, and it reaches all of
 * them through the static DataCenter. Close cancels: it drops the suggested items and pending
 * install data, turns the host's controls back on and removes the reminder. Install works in two
 * stages. The first click rebuilds the install list, sets the LED, Device and eSIO flags from its
 * contents and starts RunInstall or restores the UI. Those flags stay in DataCenter, so if one is
 * still set when Install is clicked again, that click shuts down or restarts Windows instead.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using Application = System.Windows.Application;


namespace UC_Support
{
    public partial class UC_Install_Reminder : UserControl
    {
        public UC_Install_Reminder()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Cancel handler. Which host panel gets restored depends on whether the advanced panel is
        /// currently a child of the live update pop grid.
        /// </summary>
        private void Btn_Close_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.List_Suggested_Item != null)
            {
                DataCenter.List_Suggested_Item.Clear();
                // The list is set to null, not only emptied, because Btn_Install_Click checks it
                // for null to decide whether to rebuild the install list and set
                // LED_FW_MessagePage.
                DataCenter.List_Suggested_Item = null;
            }

            // Empties the pending install list so that a later Install click cannot act on items
            // from this session.
            DataCenter._Live_Update.ClearData();
            // In the advanced branch, UI changes are queued with Dispatcher.BeginInvoke, so they
            // run on that control's dispatcher after this handler returns, not in line with it.
            if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update))
            {
                //close advance window and cancel all device update
                DataCenter._UC_Advanced_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (DataCenter._UC_Advanced_Live_Update.List_CheckBox != null)
                    {
                        for (int num = 0; num < DataCenter._UC_Advanced_Live_Update.List_CheckBox.Count; num++)
                        {
                            // Unchecks only the firmware entries whose DisplayStr contains one of
                            // these phrases. For example, an "MCU FW Update" entry is unchecked,
                            // while an entry matching none of them keeps its check state.
                            if (((BS_UpdateData)DataCenter._UC_Advanced_Live_Update.List_CheckBox[num].DataContext).DisplayStr.Contains("LED FW Update") ||
                                ((BS_UpdateData)DataCenter._UC_Advanced_Live_Update.List_CheckBox[num].DataContext).DisplayStr.Contains("MCU FW Update") ||
                                ((BS_UpdateData)DataCenter._UC_Advanced_Live_Update.List_CheckBox[num].DataContext).DisplayStr.Contains("eSIO FW Update") ||
                                ((BS_UpdateData)DataCenter._UC_Advanced_Live_Update.List_CheckBox[num].DataContext).DisplayStr.Contains("eSIO Firmware Update") ||
                                ((BS_UpdateData)DataCenter._UC_Advanced_Live_Update.List_CheckBox[num].DataContext).DisplayStr.Contains("PD FW Update") ||
                                ((BS_UpdateData)DataCenter._UC_Advanced_Live_Update.List_CheckBox[num].DataContext).DisplayStr.Contains("USB 4 PD FW Update"))
                            {
                                DataCenter._UC_Advanced_Live_Update.List_CheckBox[num].IsChecked = false;

                            }
                            // Every checkbox becomes focusable again, whether or not it was
                            // unchecked above.
                            DataCenter._UC_Advanced_Live_Update.List_CheckBox[num].Focusable = true;
                        }
                    }

                    DataCenter._UC_Advanced_Live_Update.Button_Close.IsEnabled = true;
                    DataCenter._UC_Advanced_Live_Update.Button_Scan.IsEnabled = true;
                    // Install is re-enabled only if at least one checkbox is still checked after
                    // the firmware entries were unchecked, since FindIndex returns -1 when none
                    // match.
                    DataCenter._UC_Advanced_Live_Update.Button_Install.IsEnabled =
                        DataCenter._UC_Advanced_Live_Update.List_CheckBox.FindIndex(x => x.IsChecked.Value) > -1;
                    DataCenter._UC_Advanced_Live_Update.scrollviewer.IsEnabled = true;
                    // 115 is the same height both Install paths set on this border, so every path
                    // leaves the mask the same size.
                    DataCenter._UC_Advanced_Live_Update.Border_Mask_Pop.Height = 115;

                    if (DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder))
                    {
                        DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Remove(DataCenter._UC_Install_Reminder);
                        DataCenter._UC_Advanced_Live_Update.grid_pop_window.Visibility = Visibility.Collapsed;
                    }


                }));

                // Clearing all three flags means the next Install click takes the list-building
                // path, not the shutdown or restart one.
                if (DataCenter.LED_FW_MessagePage || DataCenter.Device_FW_MessagePage || DataCenter.eSIO_FW_MessagePage)
                {
                    DataCenter.LED_FW_MessagePage = false;
                    DataCenter.Device_FW_MessagePage = false;
                    DataCenter.eSIO_FW_MessagePage = false;
                    DataCenter._UC_Advanced_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DataCenter._UC_Advanced_Live_Update.Canvas_Mask_Pop.Visibility = Visibility.Collapsed;
                    }));
                    DataCenter._Common.ParseData(2);
                }
            }
            else
            {
                // This branch clears only the LED and Device flags; eSIO_FW_MessagePage keeps its
                // value here.
                DataCenter.LED_FW_MessagePage = false;
                DataCenter.Device_FW_MessagePage = false;
                if (DataCenter._UC_Live_Update.List_CheckBox != null)
                {
                    for (int num = 0; num < DataCenter._UC_Live_Update.List_CheckBox.Count; num++)
                    {
                        DataCenter._UC_Live_Update.List_CheckBox[num].Focusable = true;
                    }
                }

                DataCenter._UC_Live_Update.rb_LiveUpdate.IsEnabled = true;
                DataCenter._UC_Live_Update.rb_MicrosoftApp.IsEnabled = true;
                DataCenter._UC_Live_Update.Btn_Advanced.IsEnabled = true;
                DataCenter._UC_Live_Update.Btn_Scan.IsEnabled = true;
                // Same rule as the advanced branch: Install is enabled only when some checkbox is
                // still checked.
                DataCenter._UC_Live_Update.Btn_Install.IsEnabled =
                    DataCenter._UC_Live_Update.List_CheckBox.FindIndex(x => x.IsChecked.Value) > -1;
                DataCenter._UC_Live_Update.Line_base.Visibility = Visibility.Visible;

                if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder))
                {
                    DataCenter._UC_Live_Update.grid_pop_window.Children.Remove(DataCenter._UC_Install_Reminder);
                    DataCenter._UC_Live_Update.Canvas_Mask.Visibility = Visibility.Collapsed;
                    // The hide-mask command is sent to "MainUI" only when the reminder was
                    // actually in this grid.
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }
                // The whole pop grid is cleared, so any other child it held is removed as well,
                // then the main window is shown again.
                DataCenter._UC_Live_Update.grid_pop_window.Children.Clear();
                DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Collapsed;
                DataCenter._UC_Live_Update.grid_main_window.Visibility = Visibility.Visible;
            }

            // Runs after either branch above. Value 2 with the reminder hosted in the system info
            // pop grid restores that panel's buttons and hides its masks.
            if (DataCenter.NVIDIA_MessagePage > 0)
            {
                if (2 == DataCenter.NVIDIA_MessagePage && DataCenter._UC_System_Info.grid_pop_Message.Children.Contains(DataCenter._UC_Install_Reminder))
                {
                    DataCenter._UC_System_Info.Btn_Export.IsEnabled = true;
                    DataCenter._UC_System_Info.Btn_Scan.IsEnabled = true;
                    DataCenter._UC_System_Info.grid_pop_Message.Children.Remove(DataCenter._UC_Install_Reminder);
                    DataCenter._UC_System_Info.grid_pop_Message.Visibility = Visibility.Collapsed;
                    DataCenter._UC_System_Info.Canvas_Mask.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }

                // The page value is reset only while NVIDIA_Message_Done is false. Install's
                // empty-list path sets Done to true, after which a close keeps the page value.
                if (!DataCenter.NVIDIA_Message_Done)
                {
                    DataCenter.NVIDIA_MessagePage = 0;
                }
            }
        }

        /// <summary>
        /// Install handler. The first branch is the second stage, reached only while a flag set by
        /// an earlier click is still true.
        /// </summary>
        private void Btn_Install_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.LED_FW_MessagePage || DataCenter.Device_FW_MessagePage)
            {
                // With the Windows shutdown tool, /s shuts down and /r restarts, /f forces apps
                // closed and /t 0 removes the delay. If both flags are set, the LED flag wins and
                // the machine shuts down.
                string shutown = DataCenter.LED_FW_MessagePage ? "/s /f /t 0" : "/r /f /t 0";
                ProcessStartInfo run_cmd = new ProcessStartInfo()
                {
                    FileName = "shutdown",
                    Arguments = shutown,
                    CreateNoWindow = true,
                    UseShellExecute = false
                };
                // The process is started with no window, and the handler neither waits for it nor
                // checks its result.
                Process.Start(run_cmd);
            }
            else
            {
                // When suggested items exist, they replace the install list: it is cleared, then
                // each int is added. LED_FW_MessagePage becomes true whenever the list is
                // non-null, even if it is empty.
                if (DataCenter.List_Suggested_Item != null)
                {
                    DataCenter.LED_FW_MessagePage = true;
                    DataCenter._Live_Update.ClearData();
                    foreach (int num in DataCenter.List_Suggested_Item)
                    {
                        DataCenter._Live_Update.AddData(num);
                    }
                }
                else
                {
                    DataCenter.LED_FW_MessagePage = false;
                }

                if (DataCenter._Live_Update.List_InstallData.Any())
                {
                    // True only if every install item's DisplayStr contains "Device FW Update"; a
                    // null DisplayStr counts as no match. With one such item plus any other item,
                    // the flag is false. The Any check is needed because All returns true on an
                    // empty list.
                    if (DataCenter._Live_Update.List_InstallData.All(x => x.DisplayStr?.Contains("Device FW Update") ?? false))
                    {
                        DataCenter.Device_FW_MessagePage = true;
                    }
                    else
                    {
                        DataCenter.Device_FW_MessagePage = false;
                    }
                }
                else
                {
                    DataCenter.Device_FW_MessagePage = false;
                }

                if (DataCenter._Live_Update.List_InstallData.Any())
                {
                    // Same all-items rule as the Device flag, here for "eSIO Firmware Update",
                    // with the empty list again forced to false.
                    if (DataCenter._Live_Update.List_InstallData.All(x => x.DisplayStr?.Contains("eSIO Firmware Update") ?? false))
                    {
                        DataCenter.eSIO_FW_MessagePage = true;
                    }
                    else
                    {
                        DataCenter.eSIO_FW_MessagePage = false;
                    }
                }
                else
                {
                    DataCenter.eSIO_FW_MessagePage = false;
                }

                //Close messge Panel
                if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update))
                {
                    // The reminder is removed from whichever host grid holds it, advanced first.
                    if (DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder))
                    {
                        DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Remove(DataCenter._UC_Install_Reminder);
                        DataCenter._UC_Advanced_Live_Update.grid_pop_window.Visibility = Visibility.Collapsed;
                    }
                }
                else if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder))
                {
                    DataCenter._UC_Live_Update.grid_pop_window.Children.Remove(DataCenter._UC_Install_Reminder);
                    DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Collapsed;
                }

                // A non-empty list starts the install. An empty one only restores the host UI and
                // handles the NVIDIA page.
                if (DataCenter._Live_Update.List_InstallData.Count > 0)
                {
                    if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update))
                    {
                        // On the advanced host, its whole pop grid is cleared and its mask
                        // collapsed before the install view is shown.
                        DataCenter._UC_Advanced_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            DataCenter._UC_Advanced_Live_Update.Line_base.Visibility = Visibility.Collapsed;
                            DataCenter._UC_Advanced_Live_Update.scrollviewer.IsEnabled = true;
                            DataCenter._UC_Advanced_Live_Update.Border_Mask_Pop.Height = 115;
                            DataCenter._UC_Advanced_Live_Update.Canvas_Mask_Pop.Visibility = Visibility.Collapsed;
                            DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Clear();
                        }));
                    }
                    else
                    {
                        DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            DataCenter._UC_Live_Update.Line_base.Visibility = Visibility.Collapsed;
                            DataCenter._UC_Live_Update.Canvas_Mask.Visibility = Visibility.Collapsed;
                        }));
                    }

                    // A new UC_UpdateContent is created only when DataCenter holds none, so an
                    // existing instance is reused. It is added through the dispatcher, so it
                    // appears after this handler, while RunInstall below is called at once.
                    if (!DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_UpdateContent) && DataCenter._UC_UpdateContent == null)
                    {
                        DataCenter._UC_UpdateContent = new UC_UpdateContent();
                        // Puts the control's Txt_ShowStr into row 2 of its own grid before it is
                        // shown.
                        Grid.SetRow(DataCenter._UC_UpdateContent.Txt_ShowStr, 2);
                        DataCenter._UC_UpdateContent.SetTemplate(true, true);
                        DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_UpdateContent);
                            DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Visible;
                        }));
                    }
                    DataCenter._Live_Update.RunInstall();
                }
                else
                {
                    // Nothing to install, so the checkboxes are made focusable again.
                    for (int num = 0; num < DataCenter._UC_Live_Update.List_CheckBox.Count; num++)
                    {
                        DataCenter._UC_Live_Update.List_CheckBox[num].Focusable = true;
                    }

                    if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update))
                    {
                        DataCenter._UC_Live_Update.Canvas_Mask.Visibility = Visibility.Collapsed;
                        DataCenter._UC_Advanced_Live_Update.scrollviewer.IsEnabled = true;
                        DataCenter._UC_Advanced_Live_Update.Border_Mask_Pop.Height = 115;
                        // Unlike the install path, which collapses Canvas_Mask_Pop, this path
                        // leaves it visible.
                        DataCenter._UC_Advanced_Live_Update.Canvas_Mask_Pop.Visibility = Visibility.Visible;
                        DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Clear();
                    }
                    else
                    {
                        DataCenter._UC_Live_Update.Canvas_Mask.Visibility = Visibility.Collapsed;
                        DataCenter._UC_Live_Update.Line_base.Visibility = Visibility.Visible;
                        DataCenter._UC_Live_Update.grid_pop_window.Children.Clear();
                        DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Collapsed;
                        DataCenter._UC_Live_Update.grid_main_window.Visibility = Visibility.Visible;
                    }

                    // Setting Done to true keeps Btn_Close_Click from later resetting
                    // NVIDIA_MessagePage to 0.
                    if (DataCenter.NVIDIA_MessagePage > 0)
                    {
                        DataCenter.NVIDIA_Message_Done = true;
                        if (DataCenter.NVIDIA_MessagePage == 1)
                        {
                            // For value 1, the advanced panel is opened in the live update pop
                            // grid in place of the main window if it isn't there yet; otherwise
                            // ParseData(2) is called.
                            if (!DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update))
                            {
                                DataCenter._UC_Live_Update.Canvas_Mask.Visibility = Visibility.Collapsed;
                                DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Advanced_Live_Update);
                                DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Visible;
                                DataCenter._UC_Live_Update.grid_main_window.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                DataCenter._Common.ParseData(2);
                            }
                        }
                        else if (2 == DataCenter.NVIDIA_MessagePage)
                        {
                            // For value 2, the system info panel is restored if it hosts the
                            // reminder. ParseData(3) runs in either case.
                            if (DataCenter._UC_System_Info.grid_pop_Message.Children.Contains(DataCenter._UC_Install_Reminder))
                            {
                                DataCenter._UC_System_Info.Btn_Export.IsEnabled = true;
                                DataCenter._UC_System_Info.Btn_Scan.IsEnabled = true;
                                DataCenter._UC_System_Info.grid_pop_Message.Children.Remove(DataCenter._UC_Install_Reminder);
                                DataCenter._UC_System_Info.grid_pop_Message.Visibility = Visibility.Collapsed;
                                DataCenter._UC_System_Info.Canvas_Mask.Visibility = Visibility.Collapsed;
                            }
                            DataCenter._Common.ParseData(3);
                        }
                    }
                }
            }
        }
    }
}
