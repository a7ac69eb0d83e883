/*
 * Runs the two buttons of an install-reminder popup that is hosted inside other pages and works
 * almost entirely through the static DataCenter state. Close dismisses the reminder, drops the
 * suggested items and queued install data, and restores whichever page was hosting it: the
 * advanced live-update popup, the main live-update page or the system-info page. Install either
 * shuts the machine down through WMI, when LED_FW_MessagePage is already set, or reloads the
 * suggested items into the install queue. It then starts the install, or resumes the pending
 * NVIDIA or AMD VbFlash flow. Many UI changes go through Dispatcher.BeginInvoke, so they run later
 * on each control's own thread rather than inline.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    public partial class UC_Install_Reminder : UserControl
    {
        public UC_Install_Reminder()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Undoes the reminder in the opposite order to how a caller opens it: data first, then the
        /// host page, then the NVIDIA page state.
        /// </summary>
        private void Btn_Close_Click(object sender, RoutedEventArgs e)
        {
            // Setting the list to null, not just clearing it, is what a later Install click checks
            // to decide whether to re-queue suggested items or to clear LED_FW_MessagePage.
            if (DataCenter.List_Suggested_Item != null)
            {
                DataCenter.List_Suggested_Item.Clear();
                DataCenter.List_Suggested_Item = null;
            }
            DataCenter._Live_Update.ClearData();

            // The advanced live-update page counts as open when it sits in the main page's popup
            // grid; in that case the reminder is hosted in the advanced page's own popup grid
            // instead.
            if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update))
            {
                DataCenter._UC_Advanced_Live_Update.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    if (DataCenter._UC_Advanced_Live_Update.List_CheckBox != null)
                    {
                        for (int i = 0; i < DataCenter._UC_Advanced_Live_Update.List_CheckBox.Count; i++)
                        {
                            // Any row whose display text contains "LED FW Update" is unchecked on
                            // close. The flag for that path is cleared further down, so the item
                            // does not stay selected.
                            if (((BS_UpdateData)DataCenter._UC_Advanced_Live_Update.List_CheckBox[i].DataContext).DisplayStr.Contains("LED FW Update"))
                            {
                                DataCenter._UC_Advanced_Live_Update.List_CheckBox[i].IsChecked = false;
                            }
                            DataCenter._UC_Advanced_Live_Update.List_CheckBox[i].Focusable = true;
                        }
                    }
                    
                    DataCenter._UC_Advanced_Live_Update.Button_Close.IsEnabled = true;
                    DataCenter._UC_Advanced_Live_Update.Button_Scan.IsEnabled = true;
                    // FindIndex returns -1 when no checkbox is checked, so Install is enabled only
                    // if at least one row is still ticked.
                    DataCenter._UC_Advanced_Live_Update.Button_Install.IsEnabled = DataCenter._UC_Advanced_Live_Update.List_CheckBox.FindIndex((CheckBox x) => x.IsChecked.Value) > -1;
                    DataCenter._UC_Advanced_Live_Update.scrollviewer.IsEnabled = true;
                    // 115.0 is the height the advanced page's popup mask uses when no dialog is
                    // shown; the Install path sets the same value.
                    DataCenter._UC_Advanced_Live_Update.Border_Mask_Pop.Height = 115.0;
                    if (DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder))
                    {
                        DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Remove(DataCenter._UC_Install_Reminder);
                        DataCenter._UC_Advanced_Live_Update.grid_pop_window.Visibility = Visibility.Collapsed;
                    }
                }), Array.Empty<object>());

                // Puts the shared reminder back to its default variant (the plain reminder
                // border). Every other border and image is collapsed, so the next caller starts
                // from a known layout.
                DataCenter._UC_Install_Reminder.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    DataCenter._UC_Install_Reminder.br_Install_Reminder.Visibility = Visibility.Visible;
                    DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = Visibility.Collapsed;
                    DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = Visibility.Collapsed;
                    DataCenter._UC_Install_Reminder.br_Install_Reminder_CMOS.Visibility = Visibility.Collapsed;
                    DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Visibility = Visibility.Collapsed;
                    DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = Visibility.Collapsed;
                    DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = Visibility.Collapsed;
                    DataCenter._UC_Install_Reminder.Image_CMOS.Visibility = Visibility.Collapsed;
                    DataCenter._UC_Install_Reminder.Image_PowerSupply.Visibility = Visibility.Collapsed;
                })
                , Array.Empty<object>());


                // Only reached inside the advanced-page branch. The mask is hidden and
                // ParseData(2) is called, so that flow continues once the LED firmware prompt is
                // dismissed.
                if (DataCenter.LED_FW_MessagePage == true) 
                {
                    DataCenter.LED_FW_MessagePage = false;
                    DataCenter._UC_Advanced_Live_Update.Dispatcher.BeginInvoke(new Action(delegate ()
                    {
                        DataCenter._UC_Advanced_Live_Update.Canvas_Mask_Pop.Visibility = Visibility.Collapsed;
                    })
                    , Array.Empty<object>());
                    DataCenter._Common.ParseData(2);
                }
                
            }
            else
            {
                // With no advanced page open, the main live-update page is restored directly on
                // this thread. Its radio buttons, Advanced, Scan and Install buttons are
                // re-enabled, and its popup grid is emptied.
                DataCenter.LED_FW_MessagePage = false;
                if (DataCenter._UC_Live_Update.List_CheckBox != null)
                {
                    for (int i = 0; i < DataCenter._UC_Live_Update.List_CheckBox.Count; i++)
                    {
                        DataCenter._UC_Live_Update.List_CheckBox[i].Focusable = true;
                    }
                }
                DataCenter._UC_Live_Update.rb_LiveUpdate.IsEnabled = true;
                DataCenter._UC_Live_Update.rb_MicrosoftApp.IsEnabled = true;
                DataCenter._UC_Live_Update.Btn_Advanced.IsEnabled = true;
                DataCenter._UC_Live_Update.Btn_Scan.IsEnabled = true;
                DataCenter._UC_Live_Update.Btn_Install.IsEnabled = DataCenter._UC_Live_Update.List_CheckBox.FindIndex((CheckBox x) => x.IsChecked.Value) > -1;

                DataCenter._UC_Live_Update.Line_base.Visibility = Visibility.Visible;
                DataCenter._UC_Live_Update.grid_pop_window.Children.Clear();
                DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Collapsed;
                DataCenter._UC_Live_Update.grid_main_window.Visibility = Visibility.Visible;
                DataCenter._UC_Live_Update.Canvas_Mask.Visibility = Visibility.Collapsed;
                if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder))
                {
                    DataCenter._UC_Live_Update.grid_pop_window.Children.Remove(DataCenter._UC_Install_Reminder);
                }
            }

            // NVIDIA_MessagePage selects where the NVIDIA prompt came from. Here only page 2, the
            // system-info page, needs its own host cleaned up; page 1 is covered by the
            // live-update branches above.
            if (DataCenter.NVIDIA_MessagePage > 0)
            {
                if (DataCenter.NVIDIA_MessagePage == 2)
                {
                    if (DataCenter._UC_System_Info.grid_pop_Message.Children.Contains(DataCenter._UC_Install_Reminder))
                    {
                        DataCenter._UC_System_Info.Btn_Export.IsEnabled = true;
                        DataCenter._UC_System_Info.Btn_Scan.IsEnabled = true;

                        DataCenter._UC_System_Info.grid_pop_Message.Children.Remove(DataCenter._UC_Install_Reminder);
                        DataCenter._UC_System_Info.grid_pop_Message.Visibility = Visibility.Collapsed;
                        DataCenter._UC_System_Info.Canvas_Mask.Visibility = Visibility.Collapsed;
                    }
                }

                // The page number is kept only when Install has already marked the NVIDIA message
                // done. Otherwise closing resets it to 0, so later clicks skip the NVIDIA
                // branches.
                if (DataCenter.NVIDIA_Message_Done == false)
                {
                    DataCenter.NVIDIA_MessagePage = 0;
                }
            }
        }

        /// <summary>
        /// Shared handler for the reminder's Install button. The first matching branch returns, so
        /// the order of the checks decides which flow runs.
        /// </summary>
        private void Btn_Install_Click(object sender, RoutedEventArgs e)
        {
            // LED_FW_MessagePage is set further down in this same method whenever suggested items
            // exist. A later Install click while it is still set takes this branch instead of
            // installing again.
            if (DataCenter.LED_FW_MessagePage == true)
            {
                ManagementClass managementClass = new ManagementClass("Win32_OperatingSystem");
                managementClass.Get();

                // EnablePrivileges must be on before the method call, because Win32Shutdown needs
                // the caller's shutdown privilege enabled on the WMI connection.
                managementClass.Scope.Options.EnablePrivileges = true;
                ManagementBaseObject methodParameters = managementClass.GetMethodParameters("Win32Shutdown");
                methodParameters["Flags"] = "1";
                methodParameters["Reserved"] = "0";
                // Invokes Win32Shutdown, with the flags set above, on each Win32_OperatingSystem
                // instance that WMI returns. The method then returns without touching the UI.
                foreach (ManagementBaseObject managementBaseObject in managementClass.GetInstances())
                {
                    ManagementObject managementObject = (ManagementObject)managementBaseObject;
                    managementObject.InvokeMethod("Win32Shutdown", methodParameters, null);
                }

                return;
            }

            // The suggested item numbers replace whatever was queued: ClearData runs first, then
            // each number is passed to AddData in list order.
            if (DataCenter.List_Suggested_Item != null)
            {
                DataCenter.LED_FW_MessagePage = true;
                DataCenter._Live_Update.ClearData();

                foreach (int i in DataCenter.List_Suggested_Item)
                {
                    DataCenter._Live_Update.AddData(i);
                }
            }
            else 
            {
                // With no suggestions there is nothing pending, so the flag is cleared and the
                // next Install click will not take the shutdown branch.
                DataCenter.LED_FW_MessagePage = false;
            }
            

            // The reminder is removed from whichever grid hosts it. In the advanced-page case it
            // is also reset to its default variant so it can be reused.
            if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update))
            {
                if (DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder))
                {
                    DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Remove(DataCenter._UC_Install_Reminder);
                    DataCenter._UC_Advanced_Live_Update.grid_pop_window.Visibility = Visibility.Collapsed;
                }

                DataCenter._UC_Install_Reminder.br_Install_Reminder.Visibility = Visibility.Visible;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_CMOS.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.Image_CMOS.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.Image_PowerSupply.Visibility = Visibility.Collapsed;
            }
            else if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder))
            {
                DataCenter._UC_Live_Update.grid_pop_window.Children.Remove(DataCenter._UC_Install_Reminder);
                DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Collapsed;
            }

            // A non-empty queue means an install can start. The masks are hidden and a progress
            // panel is shown, then RunInstall is called; the rest of the method is skipped.
            if (DataCenter._Live_Update.List_InstallData.Count > 0)
            {
                if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update))
                {
                    DataCenter._UC_Advanced_Live_Update.Dispatcher.BeginInvoke(new Action(delegate ()
                    {
                        DataCenter._UC_Advanced_Live_Update.Line_base.Visibility = Visibility.Collapsed;
                        DataCenter._UC_Advanced_Live_Update.scrollviewer.IsEnabled = true;
                        DataCenter._UC_Advanced_Live_Update.Border_Mask_Pop.Height = 115.0;
                        DataCenter._UC_Advanced_Live_Update.Canvas_Mask_Pop.Visibility = Visibility.Collapsed;
                        // Clearing the advanced page's popup grid also removes any dialog still
                        // left in it before the install progress is shown.
                        DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Clear();
                    }), Array.Empty<object>());
                }
                else
                {
                    DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(delegate ()
                    {
                        DataCenter._UC_Live_Update.Line_base.Visibility = Visibility.Collapsed;
                        DataCenter._UC_Live_Update.Canvas_Mask.Visibility = Visibility.Collapsed;
                    }), Array.Empty<object>());
                }

                // The progress panel is created at most once, while DataCenter._UC_UpdateContent
                // is null. Here its text goes in grid row 2 and SetTemplate(true, true) is used,
                // while the AMD path below uses row 1 and (true, false).
                if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_UpdateContent) == false && DataCenter._UC_UpdateContent == null)
                {
                    DataCenter._UC_UpdateContent = new UC_UpdateContent();
                    Grid.SetRow(DataCenter._UC_UpdateContent.Txt_ShowStr, 2);
                    DataCenter._UC_UpdateContent.SetTemplate(true, true);

                    DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(delegate ()
                    {
                        DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_UpdateContent);
                        DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Visible;
                    }), Array.Empty<object>());
                }

                // RunInstall is called right away, while the Dispatcher work queued above has not
                // run yet if this handler is on the UI thread.
                DataCenter._Live_Update.RunInstall();
                return;
            }

            // The queue is empty from here on. The main page's checkboxes become focusable again
            // before the host view is restored.
            for (int i = 0; i < DataCenter._UC_Live_Update.List_CheckBox.Count; i++)
            {
                DataCenter._UC_Live_Update.List_CheckBox[i].Focusable = true;
            }

            if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update))
            {
                DataCenter._UC_Live_Update.Canvas_Mask.Visibility = Visibility.Collapsed;

                DataCenter._UC_Advanced_Live_Update.scrollviewer.IsEnabled = true;
                DataCenter._UC_Advanced_Live_Update.Border_Mask_Pop.Height = 115.0;
                // While an AMD VbFlash prompt is pending, the advanced page's mask stays hidden;
                // otherwise it is shown over that page.
                if (DataCenter.AMDVbFlash_MessagePage > 0)
                {
                    DataCenter._UC_Advanced_Live_Update.Canvas_Mask_Pop.Visibility = Visibility.Collapsed;
                }
                else
                {
                    DataCenter._UC_Advanced_Live_Update.Canvas_Mask_Pop.Visibility = Visibility.Visible;
                }

                DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Clear();
            }
            else 
            {
                DataCenter._UC_Live_Update.Line_base.Visibility = Visibility.Visible;

                DataCenter._UC_Live_Update.grid_pop_window.Children.Clear();
                DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Collapsed;
                DataCenter._UC_Live_Update.grid_main_window.Visibility = Visibility.Visible;
                DataCenter._UC_Live_Update.Canvas_Mask.Visibility = Visibility.Collapsed;
            }

            // Setting NVIDIA_Message_Done makes a later Close keep NVIDIA_MessagePage instead of
            // resetting it to 0.
            if (DataCenter.NVIDIA_MessagePage > 0)
            {
                DataCenter.NVIDIA_Message_Done = true;
                // For page 1, the first pass only opens the advanced live-update page and returns.
                // ParseData(2) runs only when that page is already hosted.
                if (DataCenter.NVIDIA_MessagePage == 1)
                {
                    if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update) == false)
                    {
                        DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Advanced_Live_Update);

                        DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Visible;
                        DataCenter._UC_Live_Update.Canvas_Mask.Visibility = Visibility.Collapsed;
                        DataCenter._UC_Live_Update.grid_main_window.Visibility = Visibility.Collapsed;
                        return; 
                    }
                    DataCenter._Common.ParseData(2);
                    return;
                }
                else if (DataCenter.NVIDIA_MessagePage == 2)
                {
                    // Page 2 came from the system-info page, so its Export and Scan buttons are
                    // re-enabled and its popup and mask are hidden before ParseData(3) continues
                    // the flow.
                    if(DataCenter._UC_System_Info.grid_pop_Message.Children.Contains(DataCenter._UC_Install_Reminder))
                    {
                        DataCenter._UC_System_Info.Btn_Export.IsEnabled = true;
                        DataCenter._UC_System_Info.Btn_Scan.IsEnabled = true;

                        DataCenter._UC_System_Info.grid_pop_Message.Children.Remove(DataCenter._UC_Install_Reminder);
                        DataCenter._UC_System_Info.grid_pop_Message.Visibility = Visibility.Collapsed;
                        DataCenter._UC_System_Info.Canvas_Mask.Visibility = Visibility.Collapsed;
                    }
                    DataCenter._Common.ParseData(3);
                    return;
                }
            }
            else if (DataCenter.AMDVbFlash_MessagePage > 0)
            {
                // The Close button is shown again and Install is moved to a fixed position. This
                // happens only when no NVIDIA page is pending, because that branch comes first.
                btn_Close.Visibility = Visibility.Visible;
                btn_Install.Margin = new Thickness(789.0, 471.0, 0.0, 0.0);
                if (DataCenter.AMDVbFlash_MessagePage == 2)
                {
                    // This removal is queued through the Dispatcher, unlike the NVIDIA path, which
                    // removes the reminder from the system-info grid inline.
                    DataCenter._UC_System_Info.Dispatcher.BeginInvoke(new Action(delegate ()
                    {
                        DataCenter._UC_System_Info.grid_pop_Message.Children.Remove(DataCenter._UC_Install_Reminder);
                        DataCenter._UC_System_Info.grid_pop_Message.Visibility = Visibility.Collapsed;
                        DataCenter._UC_System_Info.Canvas_Mask.Visibility = Visibility.Collapsed;
                    })
                    , Array.Empty<object>());
                }

                if (DataCenter._UC_UpdateContent == null)
                {
                    DataCenter._UC_UpdateContent = new UC_UpdateContent();
                    Grid.SetRow(DataCenter._UC_UpdateContent.Txt_ShowStr, 1);
                    DataCenter._UC_UpdateContent.SetTemplate(true, false);
                    // The status text is the "T_Support_Scan" resource string plus " ...". If that
                    // resource is missing, the cast gives null and the text is just " ...".
                    DataCenter._UC_UpdateContent.Update("", "", (Application.Current.TryFindResource("T_Support_Scan") as string) + " ...");

                    // ScanPage 3 hosts the progress panel on the system-info page; any other value
                    // hosts it in the live-update popup grid. Either add is skipped if the panel
                    // is already a child there.
                    if (DataCenter.ScanPage == 3)
                    {
                        if (DataCenter._UC_System_Info.grid_pop_Message.Children.Contains(DataCenter._UC_UpdateContent) == false)
                        {
                            DataCenter._UC_System_Info.Dispatcher.BeginInvoke(new Action(delegate ()
                            {
                                DataCenter._UC_System_Info.grid_pop_Message.Children.Add(DataCenter._UC_UpdateContent);
                                DataCenter._UC_System_Info.grid_pop_Message.Visibility = Visibility.Visible;
                            })
                            , Array.Empty<object>());
                        }
                    }
                    else if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_UpdateContent) == false)
                    {
                        DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(delegate ()
                        {
                            DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_UpdateContent);
                            DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Visible;
                        })
                        , Array.Empty<object>());
                    }
                }
                // Install_AMDVbFlash is started immediately after the panel is queued, and the
                // handler ends. Nothing after the AMD branch runs for this case.
                DataCenter._Common.Install_AMDVbFlash();
                return;
            }
        }
    }
}
