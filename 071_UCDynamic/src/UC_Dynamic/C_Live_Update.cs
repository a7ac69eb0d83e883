/*
 * Turns the update definitions in DataCenter.List_Define_LU into display rows and into an install
 * queue, then drives an installation through C_Client and follows its progress. Generate_BDData
 * rebuilds both lists, AddData queues one definition at a time, and RunInstall sends the queue as
 * JSON behind an 8-byte prefix, sends a run command and starts UI_Refresh. UI_Refresh polls for
 * status on a separate thread while DataCenter.IsUpdating is true and pushes progress to the
 * pop-up control through WPF dispatchers. On completion it tears down the pop-up and refreshes the
 * screen that started the update.
 */
using CS_CommonAPI;
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Linq;
using System.Threading;
using System.Collections.Generic;

namespace UC_Dynamic
{
    class C_Live_Update
    {
        /// <summary>
        /// Rows for display, rebuilt by Generate_BDData; each row keeps the formatted size and its
        /// source position in List_Define_LU as TargetArrayIndex.
        /// </summary>
        internal List<BS_UpdateData> List_UpdateData = new List<BS_UpdateData>();
        /// <summary>
        /// Rebuilds the display rows from scratch. It also empties List_InstallData, so anything
        /// queued with AddData is discarded and must be queued again afterwards. When
        /// List_Define_LU is null, both lists are left empty.
        /// </summary>
        internal void Generate_BDData()
        {
            this.List_UpdateData.Clear();
            this.List_InstallData.Clear();

            if (DataCenter.List_Define_LU != null)
            {
                for (int i = 0; i < DataCenter.List_Define_LU.Count; i++)
                {
                    var NewData = new BS_UpdateData();

                    // The list was cleared above and each pass adds exactly one row, so Index
                    // always ends up equal to i and to TargetArrayIndex. TargetArrayIndex is the
                    // value to pass back to AddData.
                    NewData.Index = this.List_UpdateData.Count;
                    NewData.Component = DataCenter.List_Define_LU[i].Component;
                    NewData.iType = DataCenter.List_Define_LU[i].TypeID;
                    NewData.TypeName = DataCenter.List_Define_LU[i].TypeName;
                    NewData.TargetArrayIndex = i;
                    NewData.Level = DataCenter.List_Define_LU[i].Level;
                    NewData.DisplayStr = DataCenter.List_Define_LU[i].DisplayStr;
                    // [br] markers in the description become Windows line breaks. Description must
                    // not be null, because Replace is called on it directly.
                    NewData.Info_Content = DataCenter.List_Define_LU[i].Description.Replace("[br]", "\r\n");
                    // This is checked after the replacement, so a description that is only "[br]"
                    // becomes whitespace and hides the info panel.
                    NewData.Info_Visibility = string.IsNullOrWhiteSpace(NewData.Info_Content) ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
                    NewData.LocalVer = DataCenter.List_Define_LU[i].LocalVer;

                    if (string.IsNullOrWhiteSpace(NewData.LocalVer))
                    {
                        // When no local version is reported, the localized text from the
                        // application resources is shown instead. TryFindResource yields null if
                        // the key is missing, and the as cast yields null if the resource is not a
                        // string.
                        NewData.LocalVer = System.Windows.Application.Current.TryFindResource("T_Support_Not_Install") as string;
                    }

                    NewData.OnlineVer = DataCenter.List_Define_LU[i].OnlineVer;

                    // Size is formatted in three bands. Above 1048576 bytes it is shown in MB,
                    // rounded to one decimal with Math.Round's default to-even midpoint rule; for
                    // example, 1572864 gives 1.5 MB. Exactly 1048576 falls into the KB band and
                    // shows as 1024 KB.
                    if (DataCenter.List_Define_LU[i].Size > 1048576)
                    {
                        NewData.Size = Math.Round(((double)DataCenter.List_Define_LU[i].Size / (double)1048576), 1).ToString() + " MB";
                    }
                    else if (DataCenter.List_Define_LU[i].Size >= 1024)
                    {
                        // In the KB band the value is rounded up, so 1500 bytes (1.46 KB) shows as
                        // 2 KB.
                        NewData.Size = Math.Ceiling((double)DataCenter.List_Define_LU[i].Size / (double)1024).ToString() + " KB";
                    }
                    else
                    {
                        // Below 1024, including zero or negative values, the raw byte count is
                        // shown.
                        NewData.Size = DataCenter.List_Define_LU[i].Size.ToString() + " Bytes";
                    }

                    this.List_UpdateData.Add(NewData);
                }
            }
        }

        /// <summary>
        /// Definitions queued for installation. AddData fills it, ClearData and Generate_BDData
        /// empty it, and RunInstall serializes it whole.
        /// </summary>
        internal List<InstallData> List_InstallData = new List<InstallData>();
        internal void ClearData()
        {
            this.List_InstallData.Clear();
        }

        /// <summary>
        /// Copies the definition at iIndex in DataCenter.List_Define_LU (a row's TargetArrayIndex)
        /// into the install queue. Size stays the raw byte count rather than the formatted text.
        /// Nothing checks for duplicates, so adding the same index twice queues it twice, and an
        /// index outside the list throws from the List indexer.
        /// </summary>
        internal void AddData(int iIndex)
        {
            var NewData = new InstallData();
            NewData.Component = DataCenter.List_Define_LU[iIndex].Component;
            NewData.iType = DataCenter.List_Define_LU[iIndex].TypeID;
            NewData.DisplayStr = DataCenter.List_Define_LU[iIndex].DisplayStr;
            NewData.LocalVer = DataCenter.List_Define_LU[iIndex].LocalVer;
            NewData.OnlineVer = DataCenter.List_Define_LU[iIndex].OnlineVer;
            NewData.Size = DataCenter.List_Define_LU[iIndex].Size;
            NewData.FileName = DataCenter.List_Define_LU[iIndex].File;
            NewData.Parameter = DataCenter.List_Define_LU[iIndex].Parameter;
            NewData.WebPath = DataCenter.List_Define_LU[iIndex].WebPath;
            NewData.HardwareId = DataCenter.List_Define_LU[iIndex].HardwareId;
            NewData.InstallReboot = DataCenter.List_Define_LU[iIndex].InstallReboot;
            NewData.CRC = DataCenter.List_Define_LU[iIndex].CRC;
            this.List_InstallData.Add(NewData);
        }

        internal void RunInstall()
        {
            // Set before anything is sent, because the polling loop started by UI_Refresh only
            // runs while this flag is true.
            DataCenter.IsUpdating = true;

            DataCenter.Print("Run Install : Update Start.");

            // The whole queue, in AddData order, becomes UTF-8 JSON bytes.
            var CMD_LU_InstallData = System.Text.Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer<List<InstallData>>(List_InstallData));

            // Array.Resize keeps the buffer's existing leading bytes, so the first 8 bytes of
            // DataCenter.CMD_LU_InstallData remain as the prefix and the JSON is written after
            // them. For example, a 300-byte payload gives a 308-byte buffer. Resizing also trims
            // any longer payload left from an earlier call.
            Array.Resize(ref DataCenter.CMD_LU_InstallData, 8 + CMD_LU_InstallData.Length);
            Array.Copy(CMD_LU_InstallData, 0, DataCenter.CMD_LU_InstallData, 8, CMD_LU_InstallData.Length);

            // The install list is sent before the run command, and both use the same component ID.
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_LU_InstallData); //Send_InstallData
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_LU_RunInstall); //Send_Run_Install

            DataCenter.Print("Run Install : UI Refresh.");

            // Returns as soon as the polling thread is started, so RunInstall does not wait for
            // the installation to finish.
            UI_Refresh();
        }

        /// <summary>
        /// Each reply is decoded as a JSON EventStatus, and the matching UI change is queued for
        /// the UI thread. The thread is created as a foreground thread, so it keeps the process
        /// alive while it loops.
        /// </summary>
        internal void UI_Refresh()
        {
            new System.Threading.Thread(delegate ()
            {
                // Counts polls whose non-empty reply yields no status object, or whose handling
                // throws. It is never reset, so after 1501 such polls the process exits. Empty
                // replies do not count. Exceptions thrown while sending or deserializing do not
                // count either, because they land in the outer catch.
                int iCount = 0;

                byte[] TargetData = null;

                while (DataCenter.IsUpdating)
                {
                    try
                    {
                        // If SendData returns null, GetString throws and the outer catch logs it,
                        // so the loop keeps polling.
                        TargetData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_LU_UpdateStatus); //Send_Get_Update_Status

                        // Empty or whitespace replies are skipped silently and do not count toward
                        // iCount.
                        if (!string.IsNullOrWhiteSpace(System.Text.Encoding.UTF8.GetString(TargetData)))
                        {
                            var NewEventStatus = CS_CommonAPI.EX_JSON.JSONDeSerializer<CS_CommonAPI.EventStatus>(System.Text.Encoding.UTF8.GetString(TargetData));

                            if (NewEventStatus != null)
                            {
                                Console.WriteLine("NewEventStatus.ID_1=" + NewEventStatus.ID_1);
                                Console.WriteLine("NewEventStatus.ID_2=" + NewEventStatus.ID_2);

                                try
                                {
                                    // Only ID_1 901 is acted on. Any other ID_1, or an ID_2 other
                                    // than 1003, 1004 and 1005, is ignored without counting.
                                    if (NewEventStatus.ID_1 == 901)
                                    {
                                        if (NewEventStatus.ID_2 == 1003)
                                        {
                                            #region DataCenter.ID_1002_1002
                                            // WPF controls belong to the UI thread, so each change
                                            // is queued there with BeginInvoke, which returns
                                            // without waiting.
                                            DataCenter._UC_UpdateContent.Dispatcher.BeginInvoke(new System.Action(delegate
                                            {
                                                // Both percentage arguments are "4", the same floor
                                                // that the 1004 branch applies.
                                                DataCenter._UC_UpdateContent.Update("4", "4", System.Windows.Application.Current.TryFindResource("T_Support_Wait_1003") as string);
                                            }), new object[0]);
                                            #endregion
                                        }
                                        else if (NewEventStatus.ID_2 == 1004)
                                        {
                                            #region DataCenter.ID_1002_1004
                                            // Each value stays empty when its matching field is
                                            // empty, and is then passed on as an empty string.
                                            string sDownload_Percent = "";
                                            string sInstall_Percent = "";

                                            if (!string.IsNullOrEmpty(NewEventStatus.Content[0][2]))
                                            {
                                                double Download_Percent = Convert.ToDouble(NewEventStatus.Content[0][2]);

                                                if (Download_Percent <= 4)
                                                {
                                                    sDownload_Percent = "4";
                                                }
                                                else if (Download_Percent >= 100)
                                                {
                                                    sDownload_Percent = "99";
                                                }
                                                else
                                                {
                                                    sDownload_Percent = NewEventStatus.Content[0][2];
                                                }
                                            }

                                            if (!string.IsNullOrEmpty(NewEventStatus.Content[0][3]))
                                            {
                                                // Same clamping as the download value, so a full bar
                                                // appears only from the explicit "100" values passed
                                                // for stage 0005 and on completion.
                                                double Install_Percent = Convert.ToDouble(NewEventStatus.Content[0][3]);

                                                if (Install_Percent <= 4)
                                                {
                                                    sInstall_Percent = "4";
                                                }
                                                else if (Install_Percent >= 100)
                                                {
                                                    sInstall_Percent = "99";
                                                }
                                                else
                                                {
                                                    sInstall_Percent = NewEventStatus.Content[0][3];
                                                }
                                            }

                                            DataCenter._UC_UpdateContent.Dispatcher.BeginInvoke(new System.Action(delegate
                                            {
                                                // This runs later on the UI thread, outside the
                                                // worker's try blocks, and reads Content there. The
                                                // stage code picks the localized text, and an
                                                // unlisted code queues no update at all.
                                                if (NewEventStatus.Content[0][1] == "0000")
                                                {
                                                    DataCenter._UC_UpdateContent.Update(sDownload_Percent, sInstall_Percent, string.Format("{0} : {1}", NewEventStatus.Content[0][0], System.Windows.Application.Current.TryFindResource("T_Support_Wait_1004_0000") as string));
                                                }
                                                else if (NewEventStatus.Content[0][1] == "0001")
                                                {
                                                    DataCenter._UC_UpdateContent.Update(sDownload_Percent, sInstall_Percent, string.Format("{0} : {1}", NewEventStatus.Content[0][0], System.Windows.Application.Current.TryFindResource("T_Support_Wait_1004_0001") as string));
                                                }
                                                else if (NewEventStatus.Content[0][1] == "0002")
                                                {
                                                    DataCenter._UC_UpdateContent.Update(sDownload_Percent, sInstall_Percent, string.Format("{0} : {1}", NewEventStatus.Content[0][0], System.Windows.Application.Current.TryFindResource("T_Support_Wait_1004_0002") as string));
                                                }
                                                else if (NewEventStatus.Content[0][1] == "0003")
                                                {
                                                    DataCenter._UC_UpdateContent.Update(sDownload_Percent, sInstall_Percent, string.Format("{0} : {1}", NewEventStatus.Content[0][0], System.Windows.Application.Current.TryFindResource("T_Support_Wait_1004_0003") as string));
                                                }
                                                else if (NewEventStatus.Content[0][1] == "0004")
                                                {
                                                    DataCenter._UC_UpdateContent.Update(sDownload_Percent, sInstall_Percent, string.Format("{0} : {1}", NewEventStatus.Content[0][0], System.Windows.Application.Current.TryFindResource("T_Support_Wait_1004_0004") as string));
                                                }
                                                else if (NewEventStatus.Content[0][1] == "0005")
                                                {
                                                    // Stage 0005 forces the download bar to 100,
                                                    // whatever download value was reported.
                                                    DataCenter._UC_UpdateContent.Update("100", sInstall_Percent, string.Format("{0} : {1}", NewEventStatus.Content[0][0], System.Windows.Application.Current.TryFindResource("T_Support_Wait_1004_0005") as string));
                                                }
                                                else if (NewEventStatus.Content[0][1] == "7001")
                                                {
                                                    DataCenter._UC_UpdateContent.Update(sDownload_Percent, sInstall_Percent, string.Format("{0} : {1}", NewEventStatus.Content[0][0], System.Windows.Application.Current.TryFindResource("T_Support_Wait_1004_7001") as string));
                                                }
                                                else if (NewEventStatus.Content[0][1] == "7003")
                                                {
                                                    DataCenter._UC_UpdateContent.Update(sDownload_Percent, sInstall_Percent, string.Format("{0} : {1}", NewEventStatus.Content[0][0], System.Windows.Application.Current.TryFindResource("T_Support_Wait_1004_7003") as string));
                                                }
                                            }), new object[0]);
                                            #endregion
                                        }
                                        else if (NewEventStatus.ID_2 == 1005)
                                        {
                                            #region DataCenter.ID_1002_1005
                                            // Cleared first so the while condition fails; the
                                            // break below leaves the loop regardless.
                                            DataCenter.IsUpdating = false;
                                            DataCenter.Print("Run Install : Update Completed.");

                                            // The completion text is queued, then the worker
                                            // sleeps 2 s so the text stays visible before the
                                            // pop-up is torn down.
                                            DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new System.Action(delegate
                                            {
                                                DataCenter._UC_UpdateContent.Update("100", "100", System.Windows.Application.Current.TryFindResource("T_Support_Wait_1005") as string);
                                            }), new object[0]);

                                            Thread.Sleep(2000);

                                            DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new System.Action(delegate
                                            {
                                                // The shared reference is nulled after removal, so
                                                // it must be set again before the next update,
                                                // because the status branches above dereference it.
                                                DataCenter._UC_Live_Update.grid_pop_window.Children.Remove(DataCenter._UC_UpdateContent);
                                                DataCenter._UC_UpdateContent = null;

                                                // Whether the advanced panel is in the pop-up grid
                                                // decides which screen is reset: the advanced one
                                                // here, the main one in the else branch.
                                                if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update))
                                                {
                                                    DataCenter._UC_Advanced_Live_Update.Dispatcher.BeginInvoke(new System.Action(delegate
                                                    {
                                                        DataCenter._UC_Advanced_Live_Update.Stack_ScanData_Content.Children.Clear();
                                                        DataCenter._UC_Advanced_Live_Update.Grid_ScanData.Visibility = System.Windows.Visibility.Visible;
                                                        DataCenter._UC_Advanced_Live_Update.Grid_NoData.Visibility = System.Windows.Visibility.Collapsed;
                                                        DataCenter._UC_Advanced_Live_Update.Line_base.Visibility = System.Windows.Visibility.Visible;
                                                    }), new object[0]);

                                                    // With DataCenter.LED_FW_MessagePage set, a reminder
                                                    // is shown instead of a rescan. Only the CMOS and
                                                    // power-supply notes and images are visible, the
                                                    // buttons get the T_Support_Cancel and
                                                    // T_Support_Shutdown texts, and the advanced panel's
                                                    // own buttons are disabled under its visible mask.
                                                    if (DataCenter.LED_FW_MessagePage)
                                                    {
                                                        //Message
                                                        DataCenter._UC_Install_Reminder.Dispatcher.BeginInvoke(new System.Action(delegate
                                                        {
                                                            DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Text = System.Windows.Application.Current.TryFindResource("T_Support_Completion_Reminder") as string;
                                                            DataCenter._UC_Install_Reminder.br_Install_Reminder.Visibility = System.Windows.Visibility.Collapsed;
                                                            DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = System.Windows.Visibility.Collapsed;
                                                            DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = System.Windows.Visibility.Collapsed;
                                                            DataCenter._UC_Install_Reminder.br_Install_Reminder_CMOS.Visibility = System.Windows.Visibility.Visible;
                                                            DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Visibility = System.Windows.Visibility.Visible;

                                                            DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = System.Windows.Visibility.Collapsed;
                                                            DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = System.Windows.Visibility.Collapsed;
                                                            DataCenter._UC_Install_Reminder.Image_CMOS.Visibility = System.Windows.Visibility.Visible;
                                                            DataCenter._UC_Install_Reminder.Image_PowerSupply.Visibility = System.Windows.Visibility.Visible;

                                                            DataCenter._UC_Install_Reminder.btn_Close.Content = System.Windows.Application.Current.TryFindResource("T_Support_Cancel") as string;
                                                            DataCenter._UC_Install_Reminder.btn_Install.Content = System.Windows.Application.Current.TryFindResource("T_Support_Shutdown") as string;
                                                        }), new object[0]);

                                                        DataCenter._UC_Advanced_Live_Update.Dispatcher.BeginInvoke(new System.Action(delegate
                                                        {
                                                            DataCenter._UC_Advanced_Live_Update.Button_Close.IsEnabled = false;
                                                            DataCenter._UC_Advanced_Live_Update.Button_Scan.IsEnabled = false;
                                                            DataCenter._UC_Advanced_Live_Update.Button_Install.IsEnabled = false;
                                                            DataCenter._UC_Advanced_Live_Update.Border_Mask_Pop.Height = 1650;
                                                            DataCenter._UC_Advanced_Live_Update.Canvas_Mask_Pop.Visibility = System.Windows.Visibility.Visible;

                                                            DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Install_Reminder);
                                                            DataCenter._UC_Advanced_Live_Update.grid_pop_window.Visibility = System.Windows.Visibility.Visible;
                                                        }), new object[0]);

                                                        // The main screen's mask is hidden, leaving only the
                                                        // advanced panel's mask over the reminder.
                                                        DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new System.Action(delegate
                                                        {
                                                            DataCenter._UC_Live_Update.Canvas_Mask.Visibility = System.Windows.Visibility.Collapsed;
                                                        }), new object[0]);
                                                    }
                                                    else
                                                    {
                                                        // Without the reminder, the advanced path calls
                                                        // ParseData with 2, after queuing the advanced
                                                        // scan-list reset above. That queued reset runs only
                                                        // after this callback ends.
                                                        DataCenter._Common.ParseData(2);
                                                    }
                                                }
                                                else
                                                {
                                                    // These main-screen resets are queued, so they run
                                                    // after ParseData(1) below, which executes at once
                                                    // inside the current UI callback.
                                                    DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new System.Action(delegate
                                                    {
                                                        DataCenter._UC_Live_Update.grid_pop_window.Children.Clear();
                                                        DataCenter._UC_Live_Update.grid_pop_window.Visibility = System.Windows.Visibility.Collapsed;

                                                        DataCenter._UC_Live_Update.Stack_ScanData_Content.Children.Clear();
                                                        DataCenter._UC_Live_Update.Grid_ScanData.Visibility = System.Windows.Visibility.Visible;
                                                        DataCenter._UC_Live_Update.Grid_NoData.Visibility = System.Windows.Visibility.Collapsed;
                                                        DataCenter._UC_Live_Update.Line_base.Visibility = System.Windows.Visibility.Visible;
                                                    }), new object[0]);

                                                    DataCenter._Common.ParseData(1);
                                                }
                                            }), new object[0]);
                                            #endregion

                                            // Ends the loop, and with it the thread, right after
                                            // the completion work is queued.
                                            break;
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    iCount++;
                                }
                            }
                            else
                            {
                                iCount++;
                            }
                        }

                        // Checked after every send that did not throw. Once more than 1500
                        // failures have been counted, the process waits 2 s and terminates with
                        // exit code 0.
                        if (iCount > 1500)
                        {
                            System.Threading.Thread.Sleep(2000);
                            System.Environment.Exit(0);
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from sending or deserializing is only logged, and the loop
                        // keeps going while IsUpdating stays true.
                        DataCenter.Print("Run Install : Exception - " + ex.Message);
                    }

                    // At this 200 ms interval, 1501 counted failures take at least about five
                    // minutes.
                    System.Threading.Thread.Sleep(200);
                }

            }).Start();
        }
    }
}
