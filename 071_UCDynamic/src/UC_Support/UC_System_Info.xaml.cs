/*
 * Shows a support page with two lists: the machine's hardware, and scanned system components.
 * Users can export the data to a file or start a scan. The constructor re-requests platform info
 * through C_Client and appends a display name for each GPU to DataCenter.List_VGA_Name. On load,
 * GenerateUI queues dispatcher work that fills the hardware list from WMI, the registry and
 * DataCenter.PlatformInfo, and fills the component list from DataCenter.StrJSON_SysInfo. A worker
 * thread then waits for the session-change flag to clear and, back on the UI thread, leaves
 * scanning enabled only for admin users. Scan can first show the shared
 * DataCenter._UC_Install_Reminder popup, whose state in DataCenter is reset on unload.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Timers;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections;
using static CS_CommonAPI.EX_Language;
using Microsoft.Win32;
using System.Runtime.Serialization.Formatters;
using CS_CommonAPI;

namespace UC_Support
{
    /// <summary>
    /// UC_System_Info.xaml 的互動邏輯
    /// </summary>
    /// 
    public partial class UC_System_Info : UserControl
    {     
        private byte[] CMD_SystemInfo_Data_Get = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x01, 0x01, 0x01 };

        /// <summary>
        /// Besides building the XAML, the constructor rebuilds the GPU name list that GenerateUI
        /// later turns into GPU rows.
        /// </summary>
        public UC_System_Info()
        {
            InitializeComponent();
#region Get VGA name
            // Skipped when PlatformInfo is null, because the null-conditional makes the comparison
            // false, and also skipped when there are no VGA entries. In that case List_VGA_Name is
            // left as it was.
            if (DataCenter.PlatformInfo?.VGAInfo.Count > 0)
            {
                // A synchronous request to component 9999. Its UTF-8 JSON reply replaces
                // DataCenter.PlatformInfo, so the loop below reads the refreshed VGA and
                // card-settings lists, not the ones checked above.
                byte[] NewResult = C_Client.SendData(9999, DataCenter.CMD_PlatformInfo);
                DataCenter.PlatformInfo = EX_JSON.JSONDeSerializer<Struct_PlatformInfo>(System.Text.Encoding.UTF8.GetString(NewResult));

                for (int i = 0; i < DataCenter.PlatformInfo.VGAInfo.Count; i++)
                {
                    // The raw chipset string is the fallback name; it is replaced by the MKT of
                    // the first Graphics_CardSettings entry whose HWID is found in this card's
                    // trimmed hardware ID.
                    string Chipset = DataCenter.PlatformInfo.VGAInfo[i].Chipset;
                    for (int Index = 0; Index < DataCenter.PlatformInfo.Graphics_CardSettings.Count; Index++)
                    {
                        // Strips the ID prefixes and the ampersands so it can be compared against
                        // HWID. For example, "PCI\VEN_1234&DEV_5678&SUBSYS_9ABC" becomes
                        // "PCI\123456789ABC", which contains an HWID of "12345678".
                        string HWID = DataCenter.PlatformInfo.VGAInfo[i].HardwareID.Replace("VEN_", "").Replace("DEV_", "").Replace("DEV_", "").Replace("SUBSYS_", "").Replace("&", "");
                        string MixHWID = DataCenter.PlatformInfo.Graphics_CardSettings[Index].HWID;
                        if (HWID.Contains(MixHWID))
                        {
                            Chipset = DataCenter.PlatformInfo.Graphics_CardSettings[Index].MKT;
                            break;
                        }
                    }
                    // The list is created lazily and only ever appended to here, so names already
                    // in it are kept.
                    if (DataCenter.List_VGA_Name == null)
                        DataCenter.List_VGA_Name = new List<string>();
                    DataCenter.List_VGA_Name.Add(Chipset);
                }
            }
#endregion
        }

        /// <summary>
        /// Sizes, positions and shows the title icon for the UI_Platform values 3, 4, 9, 10, 13 and
        /// 14, and hides it for every other value.
        /// </summary>
        private void Change_Title_Icon_Style(UInt32 UI_Platform)
        {
        #region Change Title Icon Style
            switch (UI_Platform)
            {
                case 9:
                    {
                        Systeminfo_ic_title.Width = 145;
                        Systeminfo_ic_title.Height = 145;
                        Systeminfo_ic_title.Margin = new Thickness(0, -52, 10, 0);
                        Systeminfo_ic_title.Visibility = Visibility.Visible;
                        Systeminfo_ic_title.Source = TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        Systeminfo_ic_title.VerticalAlignment = VerticalAlignment.Top;
                        break;
                    }
                case 10:
                    {
                        Systeminfo_ic_title.Width = 200;
                        Systeminfo_ic_title.Height = 180;
                        Systeminfo_ic_title.Margin = new Thickness(0, -62, 10, 0);
                        Systeminfo_ic_title.Visibility = Visibility.Visible;
                        Systeminfo_ic_title.Source = TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        Systeminfo_ic_title.VerticalAlignment = VerticalAlignment.Top;
                        break;
                    }
                // Unlike the other visible cases, this one leaves VerticalAlignment as it was.
                case 3:
                case 4:
                    {
                        Systeminfo_ic_title.Width = 50;
                        Systeminfo_ic_title.Height = 50;
                        Systeminfo_ic_title.Visibility = Visibility.Visible;
                        Systeminfo_ic_title.Source = TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        Systeminfo_ic_title.Margin = new Thickness(0,7,10,0);
                        break;
                    }
                case 13:
                case 14:
                    {
                        Systeminfo_ic_title.Width = 200;
                        Systeminfo_ic_title.Height = 200;
                        Systeminfo_ic_title.Margin = new Thickness(-50, -100, 10, 0);
                        Systeminfo_ic_title.Visibility = Visibility.Visible;
                        Systeminfo_ic_title.Source = TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        Systeminfo_ic_title.VerticalAlignment = VerticalAlignment.Top;
                        break;
                    }
                default:
                    {
                        // Hidden rather than Collapsed, so the image still takes its layout space.
                        Systeminfo_ic_title.Visibility = Visibility.Hidden;
                        break;
                    }
            }
        #endregion
        }

        /// <summary>
        /// Builds the lists first, then hands the wait for the session change to a worker thread so
        /// the UI thread is not blocked.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        #region UI Loaded
            DataCenter.Print("Load System Info UI.");
            Change_Title_Icon_Style(DataCenter.UI_Platform);
            GenerateUI();
            // Caps the wait at 30 polls of about one second each, so the follow-up UI work runs
            // within roughly 30 seconds even if the flag never clears.
            int iBreakCounts = 30;
            // Paired with the CMD_UPDATE_UI_HIDE sent from the dispatcher callback after the wait
            // ends.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
            Thread UC_LoadedTask = new Thread(new ThreadStart(() =>
            {
                while (DataCenter.PlatformInfo.IsWTSSESSION_CHANGE && iBreakCounts > 0)
                {
                    DataCenter.Print("Waiting for WTSSESSION_CHANGE.");
                    // The condition is never true, so this simply blocks the worker for the 1000
                    // ms timeout.
                    SpinWait.SpinUntil(() => false, 1000);
                    iBreakCounts--;
                }
                // Controls belong to the UI thread, so the final state is applied through the
                // dispatcher. This post is queued after the ones GenerateUI made, so it runs after
                // them.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
                    Change_Title_Icon_Style(DataCenter.UI_Platform);
                    // For non-admin users, this disables the Scan button that GenerateUI's earlier
                    // queued action had enabled, and shows the warning border instead of the scan
                    // data.
                    if (DataCenter.PlatformInfo.CurUserIsAdmin)
                    {
                        sv_ScanData.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Btn_Scan.IsEnabled = false;
                        border_warning.Visibility = Visibility.Visible;
                    }
                }));
            }));
            UC_LoadedTask.Start();
            #endregion
        }

        /// <summary>
        /// Tears down the reminder popup if Btn_Scan_Click left it in this control, restoring the
        /// buttons and hiding the mask.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        #region UI Unloaded
            DataCenter.Print("Unload System Info UI.");
            if (grid_pop_Message.Children.Contains(DataCenter._UC_Install_Reminder))
            {
                Btn_Export.IsEnabled = true;
                Btn_Scan.IsEnabled = true;
                grid_pop_Message.Children.Remove(DataCenter._UC_Install_Reminder);
                grid_pop_Message.Visibility = Visibility.Hidden;
                Canvas_Mask.Visibility = Visibility.Hidden;
            }
            // Resetting the page to 0 lets the next Btn_Scan_Click show the reminder again when it
            // was opened but not completed.
            if (DataCenter.NVIDIA_MessagePage > 0 && DataCenter.NVIDIA_Message_Done == false)
            {
                DataCenter.NVIDIA_MessagePage = 0;
            }
        #endregion
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
        #region Move Window
            // Relies on exactly one active window: SingleOrDefault throws when several are active
            // and returns null when none is.
            var ParentW = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            ParentW.DragMove();
        #endregion
        }

        /// <summary>
        /// Clearing is posted to the dispatcher, so this may be called from any thread and takes
        /// effect asynchronously.
        /// </summary>
        internal void ClearUI()
        {
        #region Clear UI
            Stack_SystemData_Content.Dispatcher.BeginInvoke(new Action(() =>
            {
                Stack_SystemData_Content.Children.Clear();
            }));
        #endregion
        }

        /// <summary>
        /// Appends one striped row holding Text to the hardware list. The work is posted to the
        /// dispatcher, so rows appear in call order after any action already running on the UI
        /// thread finishes.
        /// </summary>
        internal void AddHardwareInfo(string Text)
        {
        #region Add Hardware Info
            Stack_HardwareInfo_Content.Dispatcher.BeginInvoke(new Action(() =>
            {
                #region Border
                Border Border_Content = new Border
                {
                    Width = 1000,
                    Height = 100,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    CornerRadius = new CornerRadius(3),
                    Focusable = false,
                };
                // The parity is read when the posted action runs, so rows alternate by position.
                // The first row (count 0) is transparent, the second (count 1) is tinted, and so
                // on.
                if (Stack_HardwareInfo_Content.Children.Count % 2 == 0)
                {
                    Border_Content.Background = Brushes.Transparent;
                }
                else
                {
                    Brush MyBrushes;
                    // Tint colour and opacity depend on DataCenter.UI_Platform; values other than
                    // 10, 11 and 12 get the default tint.
                    if (DataCenter.UI_Platform == 10)
                    {//U14
                        MyBrushes = (Brush)new BrushConverter().ConvertFromString("#C7B299");
                        MyBrushes.Opacity = 0.6;
                    }
                    else if (DataCenter.UI_Platform == 11)
                    {//U14-acrylic
                        MyBrushes = (Brush)new BrushConverter().ConvertFromString("#181512");
                        MyBrushes.Opacity = 0.5;
                    }
                    else if (DataCenter.UI_Platform == 12)
                    {//U14-Dragon
                        MyBrushes = (Brush)new BrushConverter().ConvertFromString("#CCE9F5");
                        MyBrushes.Opacity = 0.6;
                    }
                    else
                    {
                        MyBrushes = (Brush)new BrushConverter().ConvertFromString("#485A87");
                        MyBrushes.Opacity = 0.1;
                    }
                    // A frozen brush is immutable and can be shared without further change
                    // notifications.
                    MyBrushes.Freeze();
                    Border_Content.Background = MyBrushes;
                }
                #endregion
                #region TextBlock
                TextBlock TextBlock_Content = new TextBlock
                {
                    Width = 970,
                    Text = Text,
                    TextAlignment = TextAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Padding = new Thickness(30, 0, 0, 0),
                    Focusable = false,
                };
                // A resource reference, so the row restyles if that resource is replaced later.
                TextBlock_Content.SetResourceReference(StyleProperty, "Style_Support_UIElement_content");
                #endregion
                Border_Content.Child = TextBlock_Content;
                Stack_HardwareInfo_Content.Children.Add(Border_Content);
            }));
        #endregion
        }

        /// <summary>
        /// Rebuilds both lists. Every part is posted to the dispatcher, so a caller on another
        /// thread returns before any control changes.
        /// </summary>
        internal void GenerateUI()
        {
        #region Generate UI
            #region Stack_HardwareInfo_Content
            // Re-enables the buttons on each rebuild; the Loaded worker may disable Scan again
            // afterwards.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Btn_Export.IsEnabled = true;
                Btn_Scan.IsEnabled = true;
            }));
            Stack_HardwareInfo_Content.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Clearing happens inside this action, but the AddHardwareInfo calls below only
                // queue their rows, so the new rows land after the clear.
                Stack_HardwareInfo_Content.Children.Clear();
                //OS
                using (ManagementClass myMangmtCls = new ManagementClass("Win32_OperatingSystem"))
                {
                    myMangmtCls.Get();
                    myMangmtCls.Scope.Options.EnablePrivileges = true;
                    using (ManagementObjectCollection moc = myMangmtCls.GetInstances())
                    {
                        foreach (ManagementObject objItem in moc)
                        {
                            // One row per OS instance, showing the WMI Caption plus a bitness
                            // suffix taken from PlatformInfo.Is64Bit rather than from WMI.
                            AddHardwareInfo((TryFindResource("T_Support_OS") as string) + " : " + objItem["Caption"]?.ToString() + ((DataCenter.PlatformInfo.Is64Bit) ? (" 64-bit") : (" 32-bit")));
                            objItem.Dispose();
                        }
                    }
                }
                //MB
                if (!string.IsNullOrEmpty(DataCenter.PlatformInfo.MKT))
                    AddHardwareInfo((TryFindResource("T_Support_MB_Model") as string) + " : " + DataCenter.PlatformInfo.MKT.Trim());
                //SN
                if (!string.IsNullOrEmpty(DataCenter.PlatformInfo.SN))
                    AddHardwareInfo((TryFindResource("T_Support_MB_SN") as string) + " : " + DataCenter.PlatformInfo.SN.Trim());
                //BIOS Ver
                if (!string.IsNullOrEmpty(DataCenter.PlatformInfo.BIOS_Ver))
                    AddHardwareInfo((TryFindResource("T_Support_BIOS_Ver") as string) + " : " + DataCenter.PlatformInfo.BIOS_Ver.Trim());
                //BIOS Date
                if (!string.IsNullOrEmpty(DataCenter.PlatformInfo.BIOS_BuildDate))
                    AddHardwareInfo((TryFindResource("T_Support_BIOS_Release") as string) + " : " + DataCenter.PlatformInfo.BIOS_BuildDate.Trim());
                //CPU
                if (!string.IsNullOrEmpty(DataCenter.PlatformInfo.CPUInfo.Name))
                    AddHardwareInfo((TryFindResource("T_Support_CPU") as string) + " : " + DataCenter.PlatformInfo.CPUInfo.Name.Trim());
                //Memory
                bool GetMemory = false;
                // Memory rows come first from registry values under the MB subkey. Any exception
                // thrown here is swallowed, leaving GetMemory as it was when the exception
                // occurred.
                try
                {
                    var Counts = 0;
                    // The 64-bit registry view is tried first; the 32-bit view is only opened when
                    // the subkey is missing there.
                    RegistryKey rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                    rk = rk.OpenSubKey(@"SOFTWARE\PELRAVEL\PELRAVEL Center\MB");
                    if (rk != null)
                    {
                        Counts = Convert.ToInt32(rk.GetValue("DRAM_Counts"));
                    }
                    else
                    {
                        rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                        rk = rk.OpenSubKey(@"SOFTWARE\PELRAVEL\PELRAVEL Center\MB");
                        if (rk != null)
                            Counts = Convert.ToInt32(rk.GetValue("DRAM_Counts"));
                    }
                    //get memory infos
                    if (Counts > 0)
                    {
                        // DRAM_Counts sets how many slots are read. Each field is read under its
                        // own try, so a missing or bad value only drops that part of the row.
                        for (int Index = 0; Index < Counts; Index++)
                        {
                            string MemoryInfo = string.Empty;           
                            try
                            {
                                // The name is fully built by interpolation. For Index 0 this reads
                                // DRAM_Manufacturer_0.
                                var Memory_Manufacturer = Convert.ToString(rk.GetValue(string.Format($"DRAM_Manufacturer_{Index}", Index))).Trim();
                                if (!string.IsNullOrEmpty(Memory_Manufacturer))
                                {
                                    // Cuts the text at the first NUL character and trims again.
                                    // For example, "ABC\0\0" becomes "ABC".
                                    if (Memory_Manufacturer.IndexOf('\0') != -1) Memory_Manufacturer = Memory_Manufacturer.Remove(Memory_Manufacturer.IndexOf('\0')).Trim();
                                    MemoryInfo += string.Format($"{Memory_Manufacturer}");
                                }
                            }
                            catch (Exception e)
                            {
                            }
                            try
                            {
                                var Memory_Model = Convert.ToString(rk.GetValue(string.Format($"DRAM_Model_{Index}"))).Trim();
                                if (!string.IsNullOrEmpty(Memory_Model))
                                {
                                    if (Memory_Model.IndexOf('\0') != -1) Memory_Model = Memory_Model.Remove(Memory_Model.IndexOf('\0')).Trim();
                                    MemoryInfo += string.Format($" {Memory_Model}");
                                }
                            }
                            catch(Exception e) 
                            { 
                            }
                            try
                            {
                                var Memory_Type = Convert.ToString(rk.GetValue(string.Format($"DRAM_Type_{Index}", Index))).Trim();
                                if (!string.IsNullOrEmpty(Memory_Type))
                                {
                                    if (Memory_Type.IndexOf('\0') != -1) Memory_Type = Memory_Type.Remove(Memory_Type.IndexOf('\0')).Trim();
                                    MemoryInfo += string.Format($" {Memory_Type}");
                                    // Speed is only read when a type was found, and it is joined
                                    // with a dash. Example: "DDR5" followed by "4800" gives
                                    // "DDR5-4800".
                                    try
                                    {
                                        var Memory_Speed = Convert.ToString(rk.GetValue(string.Format($"DRAM_Speed_{Index}", Index))).Trim();
                                        if (!string.IsNullOrEmpty(Memory_Speed))
                                        {
                                            if (Memory_Speed.IndexOf('\0') != -1) Memory_Speed = Memory_Speed.Remove(Memory_Speed.IndexOf('\0')).Trim();
                                            MemoryInfo += string.Format($"-{Memory_Speed}");
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                            }
                            try
                            {
                                var Memory_Size = Convert.ToString(rk.GetValue(string.Format($"DRAM_Size_{Index}"))).Trim();
                                if (!string.IsNullOrEmpty(Memory_Size))
                                {
                                    if (Memory_Size.IndexOf('\0') != -1) Memory_Size = Memory_Size.Remove(Memory_Size.IndexOf('\0')).Trim();
                                    MemoryInfo += string.Format($" {Memory_Size}GB");
                                }
                            }
                            catch (Exception e)
                            {
                            }
                            // The label is followed by a 1-based slot number. Example:
                            // "<T_Support_Memory> 1 : Vendor Model DDR5-4800 16GB".
                            AddHardwareInfo(string.Format((TryFindResource("T_Support_Memory") as string) + " " + (Index + 1).ToString() + " : " + MemoryInfo.Trim()));
                            // Set after the first written row, so the WMI fallback below runs only
                            // when no registry row was added.
                            GetMemory = true;
                        }
                    }
                }
                catch (Exception e)
                {
                }
                // Fallback that reads the same details from Win32_PhysicalMemory, one row per
                // returned module.
                if (!GetMemory)
                {
                    //get memory infos by wmi
                    long capacity = 0;
                    List<Struct_WMIData> wmi_memory = null;
                    wmi_memory = EX_WMI.QueryCIMV2("select Capacity, Manufacturer, Speed, PartNumber, SMBIOSMemoryType from win32_PhysicalMemory");

                    for (int index = 0; index < wmi_memory.Count; index++)
                    {
                        string MemoryInfo = string.Empty;
                        try
                        {
                            // DictData is cast to a dictionary and indexed by property name. A
                            // missing key or a null value throws, and the surrounding catch drops
                            // that part.
                            string field_Manufacturer = ((Dictionary<string, object>)wmi_memory[index].DictData)["Manufacturer"].ToString().Trim();
                            if (!string.IsNullOrEmpty(field_Manufacturer))
                            {
                                MemoryInfo += string.Format($"{field_Manufacturer}");
                            }
                        }
                        catch (Exception e)
                        {
                        }
                        try
                        {
                            string field_Manufacturer = ((Dictionary<string, object>)wmi_memory[index].DictData)["PartNumber"].ToString().Trim();
                            if (!string.IsNullOrEmpty(field_Manufacturer))
                            {
                                MemoryInfo += string.Format($" {field_Manufacturer}");
                            }
                        }
                        catch (Exception e)
                        {
                        }
                        try
                        {
                            string MemoryType = string.Empty;
                            // Maps only the SMBIOSMemoryType codes listed here; any other code
                            // adds no type text.
                            switch (Convert.ToString(((Dictionary<string, object>)wmi_memory[index].DictData)["SMBIOSMemoryType"]))
                            {
                                case "24":
                                case "29":
                                    {
                                        MemoryType = "DDR3";
                                        break;
                                    }
                                case "26":
                                case "30":
                                    {
                                        MemoryType = "DDR4";
                                        break;
                                    }
                                case "34":
                                case "35":
                                    {
                                        MemoryType = "DDR5";
                                        break;
                                    }
                            }
                            if (!string.IsNullOrEmpty(MemoryType))
                            {
                                MemoryInfo += string.Format($" {MemoryType}");
                            }
                        }
                        catch (Exception e)
                        {
                        }
                        try
                        {
                            string field_Manufacturer = ((Dictionary<string, object>)wmi_memory[index].DictData)["Speed"].ToString().Trim();
                            if (!string.IsNullOrEmpty(field_Manufacturer))
                            {
                                MemoryInfo += string.Format($"-{field_Manufacturer}");
                            }
                        }
                        catch (Exception e)
                        {
                        }
                        try
                        {
                            // Dividing by 1073741824 (2^30) converts bytes to GiB, and integer
                            // division truncates. 17179869184 gives 16, shown as " 16GB".
                            capacity = Convert.ToInt64(((Dictionary<string, object>)wmi_memory[index].DictData)["Capacity"]) / 1073741824;
                            MemoryInfo += string.Format($" {capacity}GB");
                        }
                        catch (Exception e)
                        {
                        }
                        AddHardwareInfo(string.Format((TryFindResource("T_Support_Memory") as string) + " " + (index + 1).ToString() + " : " + MemoryInfo.Trim()));
                    }
                }
                //Disk
                if (!string.IsNullOrEmpty(DataCenter.PlatformInfo.DISKModels))
                {
                    // DISKModels is a comma-separated list. Items are trimmed, and empty items are
                    // dropped before numbering, so "A, ,B" yields two disks.
                    IEnumerable<string> processed = DataCenter.PlatformInfo.DISKModels
                        .Split(',')
                        .Select(s => s.Trim())
                        .Where(s => !string.IsNullOrEmpty(s)); // 去空白 + 去空字串

                    // Falls back to "Disk" when the label resource is missing.
                    string diskLabel = (TryFindResource("T_Support_Storage") as string) ?? "Disk";
                    int diskIndex = 1;

                    foreach (string rawDisk in processed)
                    {
                        string diskType = string.Empty;

                        // The type text is whatever follows "NO_" or "SSD_", matched ignoring
                        // case. Because the SSD_ check runs second, it wins when both are present,
                        // and an entry with neither shows an empty type.
                        if (rawDisk.IndexOf("NO_", StringComparison.OrdinalIgnoreCase) >= 0)
                            diskType = rawDisk.Substring(rawDisk.IndexOf("NO_", StringComparison.OrdinalIgnoreCase) + 3).Trim();

                        if (rawDisk.IndexOf("SSD_", StringComparison.OrdinalIgnoreCase) >= 0)
                            diskType = rawDisk.Substring(rawDisk.IndexOf("SSD_", StringComparison.OrdinalIgnoreCase) + 4).Trim();

                        string diskSize = string.Empty;

                        // Example: "NO_ModelA,SSD_ModelB" gives "<label> 1 : ModelA" and "<label>
                        // 2 : ModelB".
                        AddHardwareInfo(
                            $"{diskLabel} {diskIndex} : {diskType}" +
                            (string.IsNullOrEmpty(diskSize) ? "" : $" {diskSize}GB"));
                        diskIndex++;
                    }
                }
                //VGA
                try
                {
                    // A null List_VGA_Name throws here, and the catch means no GPU rows are added.
                    if (DataCenter.List_VGA_Name.Count > 0)
                    {
                        for (int Index = 0; Index < DataCenter.List_VGA_Name.Count; Index++)
                        {               
                            AddHardwareInfo(string.Format((TryFindResource("T_Support_GPU") as string) + " " + (Index + 1).ToString() + " : " + DataCenter.List_VGA_Name[Index]));
                        }
                    }   
                }
                catch (Exception e)
                {
                }
            }));
            #endregion
            #region Stack_SystemData_Content
            // Rebuilds the component list from the JSON in DataCenter.StrJSON_SysInfo. It is
            // deserialized afresh each time, so TypeName changes from earlier runs are discarded.
            Stack_SystemData_Content.Dispatcher.BeginInvoke(new Action(() =>
            {
                Stack_SystemData_Content.Children.Clear();
                DataCenter.List_Define_SysInfo = EX_JSON.JSONDeSerializer<List<Define_Package>>(DataCenter.StrJSON_SysInfo);
                if (DataCenter.List_Define_SysInfo != null)
                {
                    // Ordered by TypeID. List.Sort is not stable, so items with equal TypeIDs may
                    // change relative order.
                    DataCenter.List_Define_SysInfo.Sort((x, y) => x.TypeID.CompareTo(y.TypeID));
                    // The whole section collapses when the JSON holds no items; when it fails to
                    // parse, this line is skipped and the grid keeps its current visibility.
                    Grid_ScanData.Visibility = (DataCenter.List_Define_SysInfo.Count > 0) ? Visibility.Visible : Visibility.Collapsed;
                    string Str = "";
                    for (int i = 0; i < DataCenter.List_Define_SysInfo.Count; i++)
                    {
                        // Items with TypeID 99 stay in the list but get no row.
                        if (DataCenter.List_Define_SysInfo[i].TypeID != 99)
                        {
                            // Such items get TypeName "FW MCU", so their resource key below
                            // becomes "T_Support_FW_MCU".
                            if (DataCenter.List_Define_SysInfo[i].DisplayStr.Contains("MCU FW Update"))
                            {
                                DataCenter.List_Define_SysInfo[i].TypeName = "FW MCU";
                            }

                            //locaization
                            Str = TryFindResource("T_Support_" + DataCenter.List_Define_SysInfo[i].TypeName.Replace(" ", "_")) as string;
                            // Resource keys are "T_Support_" plus TypeName with spaces turned into
                            // underscores. When a non-blank string is found, it overwrites
                            // TypeName on the shared item; otherwise the raw name stays.
                            if (!string.IsNullOrWhiteSpace(Str))
                            {
                                //UI show
                                DataCenter.List_Define_SysInfo[i].TypeName = Str;
                            }

                            ContentControl obj = new ContentControl();
                            // Only TypeID 81 items carry their Component in Tag, for use by
                            // whatever the item style binds to it.
                            if (DataCenter.List_Define_SysInfo[i].TypeID == 81)   //BIOS
                            {
                                obj.Tag = DataCenter.List_Define_SysInfo[i].Component;
                            }
                            // Without the style resource, the ContentControl is added unstyled.
                            if (TryFindResource("Style_ContentControl_SystemInfoItem") != null)
                            {
                                obj.SetResourceReference(StyleProperty, "Style_ContentControl_SystemInfoItem");
                            }
                            // The item itself is the DataContext, so the style's template binds to
                            // the Define_Package fields.
                            obj.DataContext = DataCenter.List_Define_SysInfo[i];
                            obj.Focusable = false;
                            Stack_SystemData_Content.Children.Add(obj);
                        }
                    }
                }
            }));
            #endregion
        }
        #endregion

        /// <summary>
        /// Asks for a target path and, if one is chosen, sends it to the component as an export
        /// command.
        /// </summary>
        private void Btn_Export_Click(object sender, RoutedEventArgs e)
        {
#region Export log
            SaveFileDialog save = new SaveFileDialog();
            save.Filter = "Text Files | *.txt";
            save.DefaultExt = "txt";
            save.Title = TryFindResource("T_Support_Export") as string;
            save.ShowDialog();
            // A cancelled dialog leaves FileName empty, so nothing is sent.
            if (save.FileName != "")
            {
                byte[] FileName = Encoding.UTF8.GetBytes(save.FileName);
                // The first 8 bytes of the shared command are kept as the header, and the UTF-8
                // path replaces whatever followed. A 20-byte path gives a 28-byte command.
                // Array.Resize swaps the DataCenter field for a new array.
                Array.Resize(ref DataCenter.CMD_SystemInfo_OutToFile, 8 + FileName.Length);
                Array.Copy(FileName, 0, DataCenter.CMD_SystemInfo_OutToFile, 8, FileName.Length);
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SystemInfo_OutToFile);
            }
#endregion
        }

        /// <summary>
        /// Starts a scan through DataCenter._Common. When a VGA entry matches and the reminder has
        /// not run, it shows the reminder popup instead and returns without scanning.
        /// </summary>
        private void Btn_Scan_Click(object sender, RoutedEventArgs e)
        {
#region Scan
            // The mask and the disabled buttons stay as set here in both paths; the popup path
            // sets them again on the shared instance.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            Btn_Export.IsEnabled = false;
            Btn_Scan.IsEnabled = false;
            for (int i = 0; i < DataCenter.PlatformInfo.VGAInfo.Count; i++)
            {
                // Checked per VGA entry against the raw hardware ID. The first match shows the
                // popup and returns, so later entries are not checked.
                if(DataCenter.PlatformInfo.VGAInfo[i].HardwareID.Contains("VEN_10DE") && DataCenter.NVIDIA_MessagePage == 0 && DataCenter.NVIDIA_Message_Done == false)
                {
                    // These shared values are what the reminder flow reads. Unloaded resets
                    // NVIDIA_MessagePage to 0 if Done was never set.
                    DataCenter.ScanPage = 3;
                    DataCenter.NVIDIA_MessagePage = 2;
                    // The popup control is shared through DataCenter, so each of its parts is
                    // reset here: the title and text are set, and every unrelated reminder border
                    // and image is hidden.
                    DataCenter._UC_Install_Reminder.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DataCenter._UC_Install_Reminder.Canvas_PopContent.Width = 1500;
                        DataCenter._UC_Install_Reminder.br_PopContent.Width = 1500;
                        if (TryFindResource("br_Install_Reminder_title_pop") != null)
                        {
                            DataCenter._UC_Install_Reminder.br_Install_Reminder_title_pop.SetResourceReference(StyleProperty, "br_Install_Reminder_title_pop");
                        }
                        if (TryFindResource("tb_Install_Reminder_title") != null)
                        {
                            DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.SetResourceReference(System.Windows.Controls.TextBlock.StyleProperty, "tb_Install_Reminder_title");
                        }
                        DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Text = TryFindResource("T_Support_SystemInfo") as string;
                        DataCenter._UC_Install_Reminder.tb_Install_Reminder.Text = TryFindResource("T_Support_ReminderNVIDIA_Str") as string;

                        DataCenter._UC_Install_Reminder.br_Install_Reminder.Visibility = Visibility.Visible;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_CMOS.Visibility = Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Visibility = Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_RemoveUSB_PD.Visibility = Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_RemoveUSB_4_PD.Visibility = Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_ForceRestart.Visibility = Visibility.Hidden;

                        DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.Image_CMOS.Visibility = Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.Image_PowerSupply.Visibility = Visibility.Hidden;

                        // Close is labelled No and Install is labelled Yes, placed side by side at
                        // fixed margins.
                        DataCenter._UC_Install_Reminder.btn_Close.Content = TryFindResource("T_Support_No") as string;
                        DataCenter._UC_Install_Reminder.btn_Close.Margin = new Thickness(429, 471, 0, 0);
                        DataCenter._UC_Install_Reminder.btn_Close.Width = 280;
                        DataCenter._UC_Install_Reminder.btn_Close.Visibility = Visibility.Visible;
                        DataCenter._UC_Install_Reminder.btn_Install.Content = TryFindResource("T_Support_Yes") as string;
                        DataCenter._UC_Install_Reminder.btn_Install.Margin = new Thickness(789, 471, 0, 0);
                        DataCenter._UC_Install_Reminder.btn_Install.Width = 280;
                    }));
                    // Works on DataCenter._UC_System_Info rather than this, so the popup goes into
                    // whichever instance is registered there. The grid must not already contain
                    // the reminder, or Add throws.
                    DataCenter._UC_System_Info.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DataCenter._UC_System_Info.Btn_Export.IsEnabled = false;
                        DataCenter._UC_System_Info.Btn_Scan.IsEnabled = false;
                        DataCenter._UC_System_Info.grid_pop_Message.Children.Add(DataCenter._UC_Install_Reminder);
                        DataCenter._UC_System_Info.grid_pop_Message.Visibility = Visibility.Visible;
                        DataCenter._UC_System_Info.Canvas_Mask.Visibility = Visibility.Visible;
                    }));
                    return;
                }
            }
            // Reached only when no entry triggered the popup, or the reminder is already at a
            // non-zero page or done.
            DataCenter._Common.ParseData(3);
#endregion
        }

        #region Nested scrolling
        /// <summary>
        /// Walks up the visual tree, starting at the parent so the start element itself never
        /// matches. Returns the nearest ancestor of type T, or null at the root.
        /// </summary>
        private static T FindParent<T>(DependencyObject current) where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(current);
            while (parent != null && !(parent is T)) parent = VisualTreeHelper.GetParent(parent);
            return parent as T;
        }

        /// <summary>
        /// Lets a nested ScrollViewer scroll itself until it reaches an end, then moves the nearest
        /// outer ScrollViewer instead.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = sender as ScrollViewer;
            if (scrollViewer == null)
                return;
            double verticalOffset = scrollViewer.VerticalOffset;
            double scrollableHeight = scrollViewer.ScrollableHeight;

            bool scrollFromTop, scrollToBottom;
            // A negative Delta means wheel down, toward the bottom; a positive Delta means wheel
            // up. A Delta of 0 sets neither flag and falls through to the outer scroll, which then
            // moves by 0.
            scrollFromTop = e.Delta < 0;
            scrollToBottom = e.Delta > 0;

            // While the inner viewer can still move in the wheel's direction, the event is left
            // unhandled so it scrolls normally.
            if ((scrollFromTop && verticalOffset < scrollableHeight) || (scrollToBottom && verticalOffset > 0))
            {
                e.Handled = false;
                return;
            }

            var target = FindParent<ScrollViewer>(scrollViewer);
            if (target != null)
            {
                double mouse_multiplier = 3.0;

                try
                {
                    // Uses the user's lines-per-notch setting as the divisor. Zero or negative
                    // values fall back to 3.
                    mouse_multiplier = (SystemParameters.WheelScrollLines > 0) ? SystemParameters.WheelScrollLines : 3;
                }
                catch (Exception) { }

                try
                {
                    // Example: Delta -120 with 3 lines moves the outer offset down by 40 pixels.
                    target.ScrollToVerticalOffset(target.VerticalOffset - e.Delta / mouse_multiplier);
                }
                catch (Exception) { }
            }
        }
        #endregion
    }
}
