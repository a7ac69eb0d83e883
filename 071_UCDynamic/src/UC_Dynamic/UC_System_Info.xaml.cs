/*
 * Runs the system information page, which shows hardware rows taken from WMI, the registry and
 * DataCenter.PlatformInfo, plus package items deserialized from DataCenter.StrJSON_SysInfo.
 * GenerateUI queues separate dispatcher work items: one enables the Export and Scan buttons, one
 * rebuilds the hardware rows through AddHardwareInfo, and one rebuilds the package items sorted by
 * TypeID. Export appends the chosen path to the shared DataCenter.CMD_SystemInfo_OutToFile buffer
 * and sends it through the client. Scan disables both buttons, then either places the shared
 * DataCenter._UC_Install_Reminder pop-up in grid_pop_Message or hands off to
 * DataCenter._Common.ParseData. Unloading detaches that pop-up again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using UC_Support;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_System_Info.xaml
    /// </summary>
    public partial class UC_System_Info : UserControl
    {
        private byte[] CMD_SystemInfo_Data_Get = new byte[] { (byte)Command.GetInformation, 3, 0x01, 0x08, 0x01, 0x01, 0x01, 0x01 };

        public UC_System_Info()
        {
            InitializeComponent();
        }

        #region "Function"
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Print("Load System Info UI.");

            // UI_Platform values 3 and 4 show the title icon, and any other value collapses it.
            if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
                Systeminfo_ic_title.Visibility = Visibility.Visible;
            else
                Systeminfo_ic_title.Visibility = Visibility.Collapsed;

            GenerateUI();
        }

        /// <summary>
        /// Detaches the shared reminder pop-up if this page holds it, and re-enables the buttons
        /// that Btn_Scan_Click disabled. It also clears a pending message page when the message was
        /// not marked done, so the next scan can show it again.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Print("Unload System Info UI.");

            // The reminder is one shared element, and a WPF element can have only one logical
            // parent. It must be removed here, because the next scan adds it to a grid again.
            if (grid_pop_Message.Children.Contains(DataCenter._UC_Install_Reminder))
            {
                this.Btn_Export.IsEnabled = true;
                this.Btn_Scan.IsEnabled = true;
                grid_pop_Message.Children.Remove(DataCenter._UC_Install_Reminder);
                grid_pop_Message.Visibility = Visibility.Hidden;
                this.Canvas_Mask.Visibility = Visibility.Hidden;
            }

            // Initial value.
            if (DataCenter.NVIDIA_MessagePage > 0 && !DataCenter.NVIDIA_Message_Done)
                DataCenter.NVIDIA_MessagePage = 0;
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the active window only while the primary mouse button is pressed, so
            // this handler fits a mouse-down event.
            Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
        }
        #endregion

        #region "Generate UI"
        internal void ClearUI()
        {
            // The clear is queued with BeginInvoke, so callers on any thread can use it. It runs
            // later on the UI thread, not before this method returns.
            Stack_SystemData_Content.Dispatcher.BeginInvoke((Action)(() =>
            {
                Stack_SystemData_Content.Children.Clear();
            }));
        }

        internal void AddHardwareInfo(string Text)
        {
            // Each row is added only when its own queued work item runs. Children.Count then
            // counts the rows added before it, even when GenerateUI queued the rows right after
            // its own Clear.
            Stack_HardwareInfo_Content.Dispatcher.BeginInvoke((Action)(() =>
            {
                Border _Border = new Border();
                _Border.Width = 1000;
                _Border.Height = 100;
                _Border.HorizontalAlignment = HorizontalAlignment.Left;
                _Border.CornerRadius = new CornerRadius(3);
                _Border.Focusable = false;

                // Rows at even positions (0, 2, 4...) have no fill, and odd positions get the
                // color at 10% opacity, which gives striped rows.
                if (Stack_HardwareInfo_Content.Children.Count % 2 == 0)
                {
                    _Border.Background = Brushes.Transparent;
                }
                else
                {
                    Brush _Brush = (new BrushConverter()).ConvertFromString("#485A87") as Brush;
                    _Brush.Opacity = 0.1;
                    // Freezing makes the brush read-only once its opacity is set.
                    _Brush.Freeze();
                    _Border.Background = _Brush;
                }

                TextBlock _TextBlock = new TextBlock()
                {
                    Text = Text,
                    TextAlignment = TextAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Padding = new Thickness(30, 0, 0, 0),
                    Style = this.TryFindResource("Style_Support_UIElement_content") as Style,
                    Focusable = false
                };
                _Border.Child = _TextBlock;

                Stack_HardwareInfo_Content.Children.Add(_Border);
            }));
        }

        internal void GenerateUI()
        {
            // The three work items are queued in this order on the UI dispatcher and run in that
            // order: buttons first, then hardware rows, then package items.
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                this.Btn_Export.IsEnabled = true;
                this.Btn_Scan.IsEnabled = true;
            }));

            Stack_HardwareInfo_Content.Dispatcher.BeginInvoke((Action)(() =>
            {
                // Clearing first makes each call, such as one on every Loaded, rebuild the list
                // instead of appending to it.
                Stack_HardwareInfo_Content.Children.Clear();

                // OS.
                using (System.Management.ManagementClass managementClass = new System.Management.ManagementClass("Win32_OperatingSystem"))
                {
                    managementClass.Get();
                    managementClass.Scope.Options.EnablePrivileges = true;
                    using (System.Management.ManagementObjectCollection managementObjectCollection = managementClass.GetInstances())
                    {
                        foreach (System.Management.ManagementObject managementObject in managementObjectCollection)
                        {
                            // WMI gives one row per operating-system instance. The 64-bit or
                            // 32-bit suffix comes from PlatformInfo.Is64Bit, not from WMI.
                            AddHardwareInfo((this.TryFindResource("T_Support_OS") as string) + " : " + managementObject["Caption"] + (DataCenter.PlatformInfo.Is64Bit ? " 64-bit" : " 32-bit"));
                            managementObject.Dispose();
                        }
                    }
                }

                // Mainboard.
                if (!string.IsNullOrEmpty(DataCenter.PlatformInfo.MKT))
                {
                    // Each PlatformInfo field in this block is shown only when it is non-empty,
                    // and it is trimmed before display.
                    AddHardwareInfo((this.TryFindResource("T_Support_MB_Model") as string) + " : " + DataCenter.PlatformInfo.MKT.Trim());
                }

                // Mainboard SN.
                if (!string.IsNullOrEmpty(DataCenter.PlatformInfo.SN))
                {
                    AddHardwareInfo((this.TryFindResource("T_Support_MB_SN") as string) + " : " + DataCenter.PlatformInfo.SN.Trim());
                }

                // BIOS Version.
                if (!string.IsNullOrEmpty(DataCenter.PlatformInfo.BIOS_Ver))
                {
                    AddHardwareInfo((this.TryFindResource("T_Support_BIOS_Ver") as string) + " : " + DataCenter.PlatformInfo.BIOS_Ver.Trim());
                }

                // BIOS Release Date.
                if (!string.IsNullOrEmpty(DataCenter.PlatformInfo.BIOS_BuildDate))
                {
                    AddHardwareInfo((this.TryFindResource("T_Support_BIOS_Release") as string) + " : " + DataCenter.PlatformInfo.BIOS_BuildDate.Trim());
                }

                // CPU Name.
                if (!string.IsNullOrEmpty(DataCenter.PlatformInfo.CPUInfo.Name))
                {
                    AddHardwareInfo((this.TryFindResource("T_Support_CPU") as string) + " : " + DataCenter.PlatformInfo.CPUInfo.Name.Trim());
                }

                // Memory Name.
                try
                {
                    // Any exception in this block drops the remaining memory rows without a
                    // message. The disk and GPU sections still run.
                    Int32 DRAM_Counts = 0;
                    // The 64-bit registry view is tried first, and the 32-bit view is opened only
                    // when the subkey is missing there. _RegistryKey ends up as whichever subkey
                    // was found, and the loop below reads the model values from it.
                    Microsoft.Win32.RegistryKey _RegistryKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
                    _RegistryKey = _RegistryKey.OpenSubKey(@"SOFTWARE\PELRAVEL\PELRAVEL Center\MB");
                    if (_RegistryKey != null)
                    {
                        // A missing DRAM_Counts value comes back as null, which Convert.ToInt32
                        // turns into 0, so no memory rows are added.
                        DRAM_Counts = Convert.ToInt32(_RegistryKey.GetValue("DRAM_Counts"));
                    }
                    else
                    {
                        _RegistryKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32);
                        _RegistryKey = _RegistryKey.OpenSubKey(@"SOFTWARE\PELRAVEL\PELRAVEL Center\MB");
                        if (_RegistryKey != null)
                        {
                            DRAM_Counts = Convert.ToInt32(_RegistryKey.GetValue("DRAM_Counts"));
                        }
                    }

                    if (DRAM_Counts > 0)
                    {
                        for (int i = 0; i < DRAM_Counts; i++)
                        {
                            String M = Convert.ToString(_RegistryKey.GetValue(string.Format(@"DRAM_Model_{0}", i))).Trim();
                            // Everything from the first NUL character onward is dropped, e.g.
                            // "ABC\0xyz" becomes "ABC".
                            if (M.IndexOf('\0') != -1)
                                M = M.Remove(M.IndexOf('\0'));
                            if (!string.IsNullOrEmpty(M))
                            {
                                // Rows are numbered by registry index plus one, so an empty slot
                                // leaves a gap: with models at 0 and 2, the rows read Memory 1 and
                                // Memory 3.
                                AddHardwareInfo(string.Format((this.TryFindResource("T_Support_Memory") as string) + " " + (i + 1).ToString() + " : " + M));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }

                //// Disk Model.
                if (!string.IsNullOrEmpty(DataCenter.PlatformInfo.DISKModels))
                {
                    // DISKModels is comma-separated, and each non-blank entry becomes a numbered
                    // row, e.g. "A, ,B" gives Storage 1 : A and Storage 3 : B.
                    String[] lm = DataCenter.PlatformInfo.DISKModels.Split(',');

                    for (int i = 0; i < lm.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(lm[i].Trim()))
                        {
                            AddHardwareInfo(string.Format((this.TryFindResource("T_Support_Storage") as string) + " " + (i + 1).ToString() + " : " + lm[i].Trim()));
                        }
                    }
                }

                // Ganeration VGA Name.
                try
                {
                    // As with memory, any exception skips the rest of the GPU rows silently.
                    Int32 Counts = 0;
                    // This uses the same 64-bit then 32-bit lookup as the memory section, under
                    // the HWInfo\VGA subkey.
                    Microsoft.Win32.RegistryKey _RegistryKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
                    _RegistryKey = _RegistryKey.OpenSubKey(@"SOFTWARE\PELRAVEL\PELRAVEL Center\HWInfo\VGA");
                    if(_RegistryKey != null)
                    {
                        Counts = Convert.ToInt32(_RegistryKey.GetValue("Counts"));
                    }
                    else
                    {
                        _RegistryKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32);
                        _RegistryKey = _RegistryKey.OpenSubKey(@"SOFTWARE\PELRAVEL\PELRAVEL Center\HWInfo\VGA");
                        if (_RegistryKey != null)
                        {
                            Counts = Convert.ToInt32(_RegistryKey.GetValue("Counts"));
                        }
                    }

                    if (Counts > 0)
                    {
                        for (int i = 0; i < Counts; i++)
                        {
                            // AdapterName_ is preferred for each index. When it is empty after
                            // trimming and the NUL cut, Chipset_ at the same index is used
                            // instead, and the index is skipped if both are empty.
                            String N = Convert.ToString(_RegistryKey.GetValue(string.Format(@"AdapterName_{0}", i))).Trim();
                            if (N.IndexOf('\0') != -1)
                                N = N.Remove(N.IndexOf('\0'));
                            if (!string.IsNullOrEmpty(N))
                            {
                                AddHardwareInfo(string.Format((this.TryFindResource("T_Support_GPU") as string) + " " + (i + 1).ToString() + " : " + N));
                            }
                            else
                            {
                                N = Convert.ToString(_RegistryKey.GetValue(string.Format(@"Chipset_{0}", i))).Trim();
                                if (N.IndexOf('\0') != -1)
                                    N = N.Remove(N.IndexOf('\0'));
                                if (!string.IsNullOrEmpty(N))
                                {
                                    AddHardwareInfo(string.Format((this.TryFindResource("T_Support_GPU") as string) + " " + (i + 1).ToString() + " : " + N));
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }));

            Stack_SystemData_Content.Dispatcher.BeginInvoke((Action)(() =>
            {
                Stack_SystemData_Content.Children.Clear();
                // The JSON is deserialized again on every call and replaces the shared
                // DataCenter.List_Define_SysInfo, so the sort and TypeName rewrites below act on a
                // fresh list.
                DataCenter.List_Define_SysInfo = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<Define_Package>>(DataCenter.StrJSON_SysInfo);
                if (DataCenter.List_Define_SysInfo != null)
                {
                    // The sort by TypeID sets the on-screen order. List.Sort is not stable, so
                    // packages with equal TypeID may appear in any order.
                    DataCenter.List_Define_SysInfo.Sort((x, y) => { return x.TypeID.CompareTo(y.TypeID); });
                    // The scan area is shown when the list has any entry, even if every entry is
                    // OTHER and no item ends up added.
                    Grid_ScanData.Visibility = DataCenter.List_Define_SysInfo.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    string CheckString;

                    for (int i = 0; i < DataCenter.List_Define_SysInfo.Count; i++)
                    {
                        if (DataCenter.List_Define_SysInfo[i].TypeID != (int)definePackageType.OTHER)
                        {
                            // Looks up the key "T_Support_" plus TypeName with spaces turned into
                            // underscores, e.g. "Audio Driver" tries T_Support_Audio_Driver. A
                            // missing or blank resource keeps the original TypeName.
                            CheckString = this.TryFindResource("T_Support_" + DataCenter.List_Define_SysInfo[i].TypeName.Replace(" ", "_")) as string;
                            if (!string.IsNullOrWhiteSpace(CheckString))
                                DataCenter.List_Define_SysInfo[i].TypeName = CheckString;

                            ContentControl ContentControl_item = new ContentControl();
                            if (DataCenter.List_Define_SysInfo[i].TypeID == (int)definePackageType.SMARTSENSE)
                            {
                                // Only SMARTSENSE packages put their Component in Tag; other items
                                // leave Tag unset.
                                ContentControl_item.Tag = DataCenter.List_Define_SysInfo[i].Component;
                            }
                            ContentControl_item.Style = this.TryFindResource("Style_ContentControl_SystemInfoItem") as Style;
                            // The item style binds to the package set as DataContext.
                            ContentControl_item.DataContext = DataCenter.List_Define_SysInfo[i];
                            ContentControl_item.Focusable = false;
                            Stack_SystemData_Content.Children.Add(ContentControl_item);
                        }
                    }
                }
            }));
        }
        #endregion

        #region "Button of System Info"
        private void Btn_Export_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling leaves FileName empty, so the check below, not the dialog result, decides
            // whether anything is sent.
            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.Filter = "Text Files | *.txt";
            sfd.DefaultExt = "txt";
            sfd.Title = this.TryFindResource("T_Support_Export") as string;
            sfd.ShowDialog();

            if (sfd.FileName != "")
            {
                byte[] Data = Encoding.UTF8.GetBytes(sfd.FileName);
                // The shared buffer keeps its first 8 bytes and receives the UTF-8 path from
                // offset 8. It is resized to exactly 8 plus the path length each time, e.g. a
                // 20-byte path gives a 28-byte command.
                Array.Resize<Byte>(ref DataCenter.CMD_SystemInfo_OutToFile, 8 + Data.Length);
                Array.Copy(Data, 0, DataCenter.CMD_SystemInfo_OutToFile, 8, Data.Length);
                // The path travels inside the command; this method itself writes no file.
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SystemInfo_OutToFile);
            }
        }

        private void Btn_Scan_Click(object sender, RoutedEventArgs e)
        {
            // Both buttons stay disabled until GenerateUI runs or the page unloads.
            this.Btn_Export.IsEnabled = false;
            this.Btn_Scan.IsEnabled = false;

            // Checks each adapter for a hardware ID containing VEN_10DE, and shows the reminder
            // only while no message page is active and the message is not marked done. The first
            // match returns before ParseData, so in that case the scan is not started here.
            for (int i = 0; i < DataCenter.PlatformInfo.VGAInfo.Count; i++)
            {
                if (DataCenter.PlatformInfo.VGAInfo[i].HardwareID.Contains("VEN_10DE") && DataCenter.NVIDIA_MessagePage == 0 && !DataCenter.NVIDIA_Message_Done)
                {
                    DataCenter.ScanPage = 3;
                    // Page value 2 is what UserControl_Unloaded resets to 0 when the page is left
                    // before the message is done.
                    DataCenter.NVIDIA_MessagePage = 2;

                    // Reset Install reminder.
                    DataCenter._UC_Install_Reminder.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // The shared reminder is fully set up for this message: width, title, text
                        // and the main panel are set, the other panels and images are hidden, and
                        // the two buttons get new labels and positions.
                        DataCenter._UC_Install_Reminder.Canvas_PopContent.Width = 1500;
                        DataCenter._UC_Install_Reminder.br_PopContent.Width = 1500;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_title_pop.Style = this.TryFindResource("br_Install_Reminder_title_pop") as Style;
                        DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Style = this.TryFindResource("tb_Install_Reminder_title") as Style;
                        DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Text = this.TryFindResource("T_Support_SystemInfo") as string;
                        DataCenter._UC_Install_Reminder.tb_Install_Reminder.Text = this.TryFindResource("T_Support_ReminderNVIDIA_Str") as string;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder.Visibility = Visibility.Visible;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_CMOS.Visibility = Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Visibility = Visibility.Hidden;

                        DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.Image_CMOS.Visibility = Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.Image_PowerSupply.Visibility = Visibility.Hidden;

                        DataCenter._UC_Install_Reminder.btn_Close.Content = this.TryFindResource("T_Support_No") as string;
                        DataCenter._UC_Install_Reminder.btn_Install.Content = this.TryFindResource("T_Support_Yes") as string;
                        DataCenter._UC_Install_Reminder.btn_Close.Visibility = Visibility.Visible;
                        DataCenter._UC_Install_Reminder.btn_Close.Margin = new System.Windows.Thickness(429, 471, 0, 0);
                        DataCenter._UC_Install_Reminder.btn_Install.Margin = new System.Windows.Thickness(789, 471, 0, 0);
                    }));

                    // This work goes through the shared DataCenter._UC_System_Info instance, not
                    // this, so the pop-up lands in that instance's grid and that instance's
                    // buttons are disabled.
                    DataCenter._UC_System_Info.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        DataCenter._UC_System_Info.Btn_Export.IsEnabled = false;
                        DataCenter._UC_System_Info.Btn_Scan.IsEnabled = false;

                        // Show Install reminder.
                        DataCenter._UC_System_Info.grid_pop_Message.Children.Add(DataCenter._UC_Install_Reminder);
                        DataCenter._UC_System_Info.grid_pop_Message.Visibility = Visibility.Visible;
                        DataCenter._UC_System_Info.Canvas_Mask.Visibility = Visibility.Visible;
                    }));
                    return;
                };
            };

            // With no matching adapter, or once the message is done, the scan continues through
            // the common handler with the GetComponent status.
            DataCenter._Common.ParseData((Int32)DataCenter.Status.GetComponent);
        }
        #endregion

        /// <summary>First byte of the system-info request (DataCenter.CMD_SystemInfo_Data_Get starts with it too).</summary>
        private enum Command : byte
        {
            GetInformation = 0x05
        }

        /// <summary>Package TypeIDs the list treats apart: 81 carries its component in Tag, 99 is never shown.</summary>
        private enum definePackageType
        {
            SMARTSENSE = 81,
            OTHER = 99
        }
    }
}
