/*
 * Handles a click on a mouse entry. For the selected MouseType it either hands off to FWUpdate,
 * shows a prompt in the firmware popup, or picks a cached device page to show. Several models read
 * their version the same way: a 65-byte request goes out with WriteDeviceOutput, replies are read
 * with ReadDeviceInput until they echo the request or a retry limit is hit, and OldVersion is
 * built from the reply. DevectNewVersion then runs and NeedUpdate is tested after it. The GM51
 * models are handed to background threads instead. A shared tail creates a per-model folder under
 * GearPath and, while bShow is still true, puts UserControl_DevicePage on Canvas_Main.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using static UC_Dynamic.HID_Advanced;
using static UC_Dynamic.HID_Basic;
using System.Management;
using System.IO.Compression;
using System.Web.Script.Serialization;
using System.Windows.Resources;
using Application = System.Windows.Application;
using static UC_Dynamic.ModeCheck;
using Control = System.Windows.Controls.Control;
using Windows.UI.Popups;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Windows.Markup;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using Windows.ApplicationModel.AppService;
using Windows.Foundation.Collections;
using Windows.ApplicationModel.Core;
using Newtonsoft.Json;
using Windows.Web.Http;
using Control_UC_User_Def_Dynamic.Properties;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    /// 

    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// As a routed event handler this runs on the dispatcher thread, so each 10 ms Thread.Sleep
        /// in the polling loops below holds the UI. Its result is the shared state it leaves
        /// behind: bShow, UserControl_DevicePage and MouseType_temp decide what the tail shows, and
        /// OldVersion and NeedUpdate carry version results between calls.
        /// </summary>
        void Mouse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only GM51W_Dongle shows the loading overlay this early. The GM51 and GM51W cases
                // set it visible again where they start their threads.
                if (MouseType == EnumMouseType.GM51W_Dongle) UI_Popup_LoadImage.Visibility = Visibility.Visible;
                Grid_Gear_Description.Visibility = Visibility.Collapsed;
                // bShow starts true on every click. Branches that put up a prompt instead of a
                // page set it to false, and the tail shows the page only while it is still true.
                bShow = true;
                // DeviceType is set before any branch runs, so it reads Mouse even when a branch
                // throws into the catch.
                DeviceType = EnumDeviceType.Mouse;                 
                             
                // A fresh DPI slider style object replaces the shared one on every click, whatever
                // the model.
                DataCenter._Slider_Style_MouseDPI = new UC_Slider_Style_MouseDPI();

                // Each case calls FWUpdate, sets a prompt, or assigns UserControl_DevicePage from
                // a DataCenter slot. A page is built only while its slot is null, so later clicks
                // reuse the same instance along with its UI state.
                switch (MouseType)
                {
                    // All five GM60/GM70 variants share one path and the single UC_GM6070 page.
                    // MouseType_temp keeps the exact variant, because it is set from MouseType
                    // itself.
                    case EnumMouseType.GM60:
                    case EnumMouseType.GM70_ND:
                    case EnumMouseType.GM70_TI:
                    case EnumMouseType.GM70_NDWL:
                    case EnumMouseType.GM70_TIWL:
                        
                        // The power flag is captured before processDeviceConnectionChanged is
                        // called with 0x8000 and 0, so GM6070_Power holds the value from before
                        // that call.
                        GM6070_Power = DataCenter._MainWindow.Device_Mouse_GM6070.bPowerOn;
                        Class_Mouse_GM6070.processDeviceConnectionChanged((IntPtr)0x8000, 0);
                        // The HwndSource is taken from the clicked element, so sender must be a
                        // Visual hosted in a window. The WndProc hook is added before
                        // monitorInfoReport receives that window's handle together with true.
                        hwndSource = PresentationSource.FromVisual(sender as Visual) as System.Windows.Interop.HwndSource;
                        hwndSource.AddHook(new HwndSourceHook(WndProc));
                        Class_Mouse_GM6070.monitorInfoReport(hwndSource.Handle, true);
                        // OldVersion is read from the main window's GM6070 object after the calls
                        // above and before DevectNewVersion. The name passed is the enum name, for
                        // example "GM70_TI" for that variant.
                        OldVersion = DataCenter._MainWindow.Device_Mouse_GM6070.Version;

                        // NeedUpdate is read right after this call. The second argument is 1 here
                        // and for the other models whose version comes from a device class. It is
                        // 3 where OldVersion is built from reply bytes.
                        DevectNewVersion(MouseType.ToString(), 1);
                        if (NeedUpdate)
                        {
                            FWUpdate(MouseType.ToString());
                        }
                        else
                        {
                            if (DataCenter._GM6070 == null) DataCenter._GM6070 = new UC_GM6070();
                            UserControl_DevicePage = DataCenter._GM6070;
                            MouseType_temp = MouseType;

                        }
                        break;
                    case EnumMouseType.GM50:
                        // The local GM50 object is created if it is missing. Data loading and the
                        // OldVersion read both go through
                        // DataCenter._MainWindow.Device_Mouse_GM50, and "GM50" is passed as the
                        // model name.
                        if (Device_Mouse_GM50 == null) Device_Mouse_GM50 = new Class_Mouse_GM50();
                        DataCenter._MainWindow.Device_Mouse_GM50.Get_Device_Data();

                        OldVersion = DataCenter._MainWindow.Device_Mouse_GM50.Version;
                        DevectNewVersion("GM50", 1);
                        if (NeedUpdate)
                        {
                            FWUpdate(MouseType.ToString());
                        }
                        else
                        {
                            if (DataCenter._GM50 == null) DataCenter._GM50 = new UC_GM50();
                            UserControl_DevicePage = DataCenter._GM50;
                            MouseType_temp = EnumMouseType.GM50;

                        }

                        break;

                    case EnumMouseType.GM30:
                        // When IsDeviceConnect returns 1 for the _1 VID/PID pair, the GM30 goes
                        // straight to FWUpdate and no version is read. Otherwise the version is
                        // queried over the regular VID/PID pair.
                        if (Device_Mouse_GM30 == null) Device_Mouse_GM30 = new Class_Mouse_GM30();
                        if (IsDeviceConnect(Device_Mouse_GM30.VID_GM30_1, Device_Mouse_GM30.PID_GM30_1, false, 0) == 1)
                        {
                            FWUpdate(MouseType.ToString());
                        }
                        else
                        {
                            IntPtr hDevicWrite;
                            // Both buffers are 65 bytes and byte 0 stays zero. The request carries
                            // 0x12 at index 1 and 0x20 at index 2, and a reply counts as an answer
                            // once it has the same two bytes in the same places.
                            byte[] szTemp = new byte[65];
                            byte[] szTemp1 = new byte[65];
                            szTemp[1] = 0x12;
                            szTemp[2] = 0x20;
                            // The one handle opened here serves every write and read in this
                            // block.
                            hDevicWrite = openMyDevice_Read(Device_Mouse_GM30.VID_GM30, Device_Mouse_GM30.PID_GM30, true, false, 1);
                            WriteDeviceOutput(hDevicWrite, szTemp, 65);
                            ReadDeviceInput(hDevicWrite, szTemp1, 65);
                            int icount = 0;
                            // Each retry clears and rebuilds the request, writes it, reads again
                            // and sleeps 10 ms. icount is checked before it is incremented, so the
                            // loop breaks on the 101st retry, after roughly one second of sleeps.
                            // On a timeout the last reply is used as it is, and no error is
                            // raised.
                            while ((!(szTemp1[1] == 0x12 && szTemp1[2] == 0x20)))
                            {
                                Array.Clear(szTemp, 0, 65);
                                szTemp[1] = 0x12;
                                szTemp[2] = 0x20;
                                WriteDeviceOutput(hDevicWrite, szTemp, 65);
                                ReadDeviceInput(hDevicWrite, szTemp1, 65);
                                System.Threading.Thread.Sleep(10);
                                if (icount >= 100)
                                {
                                    break;
                                }
                                icount++;

                            }
                            // The version string is five single reply bytes, each turned into a
                            // char, in the form a.bc.de. For example, if bytes 11, 15, 17, 21 and
                            // 23 hold the ASCII codes of '1', '0', '2', '0' and '5', the result is
                            // "1.02.05".
                            OldVersion = Convert.ToChar(szTemp1[11]).ToString() + "." + Convert.ToChar(szTemp1[15]) + Convert.ToChar(szTemp1[17]) + "." + Convert.ToChar(szTemp1[21]) + Convert.ToChar(szTemp1[23]);
                            DevectNewVersion("GM30", 3);

                            if (NeedUpdate)
                            {
                                FWUpdate(MouseType.ToString());
                            }
                            else
                            {
                                if (DataCenter._GM30 == null) DataCenter._GM30 = new UC_GM30();
                                UserControl_DevicePage = DataCenter._GM30;
                                MouseType_temp = EnumMouseType.GM30;

                            }

                        }
                        break;
                    case EnumMouseType.GM20:
                        // The GM20 path reads no version and never calls FWUpdate. It always goes
                        // to its page.
                        if (Device_Mouse_GM20 == null) Device_Mouse_GM20 = new Class_Mouse_GM20();
                
                        if (DataCenter._GM20 == null) DataCenter._GM20 = new UC_GM20();
                        UserControl_DevicePage = DataCenter._GM20;
                        MouseType_temp = EnumMouseType.GM20;

                        break;
                    case EnumMouseType.GM11:
                        if (Device_Mouse_GM11 == null) Device_Mouse_GM11 = new Class_Mouse_GM11();

                        // As with GM30, a GM11 on its _1 VID/PID pair goes straight to FWUpdate.
                        if (IsDeviceConnect(Device_Mouse_GM11.VID_GM11_1, Device_Mouse_GM11.PID_GM11_1, false, 0) == 1)
                        {
                            FWUpdate(MouseType.ToString());
                        }
                        else
                        {
                            // Init runs before GetFirmwareVersion, and OldVersion is then read
                            // from DataCenter._MainWindow.Device_Mouse_GM11.
                            Device_Mouse_GM11.Init();
                            Device_Mouse_GM11.GetFirmwareVersion();
                            OldVersion = DataCenter._MainWindow.Device_Mouse_GM11.Version;

                            DevectNewVersion("GM11", 1);
                            if (NeedUpdate)
                            {
                                FWUpdate(MouseType.ToString());
                            }
                            else
                            {
                                if (DataCenter._GM11 == null) DataCenter._GM11 = new UC_GM11();
                                UserControl_DevicePage = DataCenter._GM11;
                                MouseType_temp = EnumMouseType.GM11;

                            }
                        }
                        break;
                    case EnumMouseType.GM08:
                        // GM08 has no version check and always opens its page.
                        if (DataCenter._GM08 == null) DataCenter._GM08 = new UC_GM08();
                        UserControl_DevicePage = DataCenter._GM08;
                        MouseType_temp = EnumMouseType.GM08;
                        break;
                    // DM07 reuses the GM08 page and the same DataCenter slot. Only MouseType_temp
                    // tells the two apart afterwards.
                    case EnumMouseType.DM07:
                        if (DataCenter._GM08 == null) DataCenter._GM08 = new UC_GM08();
                        UserControl_DevicePage = DataCenter._GM08;
                        MouseType_temp = EnumMouseType.DM07;
                        break;
                    case EnumMouseType.GM20Elite:
                        if (Device_Mouse_GM20Elite == null) Device_Mouse_GM20Elite = new Class_Mouse_GM20Elite();
                        // The firmware version comes back as a 16-bit number through the out
                        // parameter and is stored as four upper-case hex digits. For example,
                        // 0x0102 becomes "0102" and 0x1A becomes "001A".
                        UInt16 FWVersion;
                        DataCenter._MainWindow.Device_Mouse_GM20Elite.ReadFWVersion_Static(out FWVersion);
                        OldVersion = FWVersion.ToString("X4");
                        DevectNewVersion("GM20Elite", 1);
                        if (NeedUpdate)
                        {
                            FWUpdate(MouseType.ToString());
                        }
                        else
                        {
                            if (DataCenter._GM20Elite == null) DataCenter._GM20Elite = new UC_GM20Elite();
                            UserControl_DevicePage = DataCenter._GM20Elite;
                            MouseType_temp = EnumMouseType.GM20Elite;

                        }
                        break;
                    case EnumMouseType.GM41:
                        // Same flow as the GM30 case, using the GM41 VID/PID pairs, the same
                        // request bytes and retry limit, and "GM41" as the model name.
                        if (Device_Mouse_GM41 == null) Device_Mouse_GM41 = new Class_Mouse_GM41();
                        if (IsDeviceConnect(Device_Mouse_GM41.VID_GM41_1, Device_Mouse_GM41.PID_GM41_1, false, 0) == 1)
                        {
                            FWUpdate(MouseType.ToString());
                        }
                        else
                        {
                            IntPtr hDevicWrite;
                            byte[] szTemp = new byte[65];
                            byte[] szTemp1 = new byte[65];
                            szTemp[1] = 0x12;
                            szTemp[2] = 0x20;
                            hDevicWrite = openMyDevice_Read(Device_Mouse_GM41.VID_GM41, Device_Mouse_GM41.PID_GM41, true, false, 1);
                            WriteDeviceOutput(hDevicWrite, szTemp, 65);
                            ReadDeviceInput(hDevicWrite, szTemp1, 65);
                            int icount = 0;
                            while ((!(szTemp1[1] == 0x12 && szTemp1[2] == 0x20)))
                            {
                                Array.Clear(szTemp, 0, 65);
                                szTemp[1] = 0x12;
                                szTemp[2] = 0x20;
                                WriteDeviceOutput(hDevicWrite, szTemp, 65);
                                ReadDeviceInput(hDevicWrite, szTemp1, 65);
                                System.Threading.Thread.Sleep(10);
                                if (icount >= 100)
                                {
                                    break;
                                }
                                icount++;

                            }
                            OldVersion = Convert.ToChar(szTemp1[11]).ToString() + "." + Convert.ToChar(szTemp1[15]) + Convert.ToChar(szTemp1[17]) + "." + Convert.ToChar(szTemp1[21]) + Convert.ToChar(szTemp1[23]);
                            DevectNewVersion("GM41", 3);
                            if (NeedUpdate)
                            {
                                FWUpdate(MouseType.ToString());
                            }
                            else
                            {
                                if (DataCenter._GM41 == null) DataCenter._GM41 = new UC_GM41();
                                UserControl_DevicePage = DataCenter._GM41;
                                MouseType_temp = EnumMouseType.GM41;

                            }

                        }
                        break;
                    case EnumMouseType.GM41Wired:
                    case EnumMouseType.GM41Wireless:
                        // GM41Wired and GM41Wireless share one path. The version is read from
                        // whichever of two PIDs opens, recorded in a small file under GearPath,
                        // and compared with the GM41W entry from DataCenter.List_FileContent. When
                        // IsDeviceConnect returns false nothing in this case runs, and the tail
                        // shows whatever UserControl_DevicePage already holds while bShow is true.
                        if (Device_Mouse_GM41W == null) Device_Mouse_GM41W = new Class_Mouse_GM41W();
                        if (Device_Mouse_GM41W.IsDeviceConnect())
                        {
                            // The flags start false and both versions start at 0. The versions are
                            // replaced from the file below when it exists.
                            bool MouseUpdate = false, DongleUpdate = false;
                            int MouseVer = 0, DongleVer = 0;
                            byte[] szTemp = new byte[65];
                            byte[] szTemp1 = new byte[65];
                            Array.Clear(szTemp, 0, 65);
                            Array.Clear(szTemp1, 0, 65);
                            // Only request byte 1 is set, to 0xf5. The loop below waits for a
                            // reply whose byte 1 is 245, which is the same value written in
                            // decimal.
                            szTemp[1] = 0xf5;
                            IntPtr hDevicWrite;
                            // PID 0x0D4B is tried first and sets MouseUpdate. PID 0x0D4C is tried
                            // only when that fails and sets DongleUpdate, so at most one flag ends
                            // up true. The later steps branch on which one it is.
                            if ((hDevicWrite = openMyDevice_Read(0x0DB0, 0x0D4B, true, false, 1)) != IntPtr.Zero)
                                MouseUpdate = true;
                            else if ((hDevicWrite = openMyDevice_Read(0x0DB0, 0x0D4C, true, false, 1)) != IntPtr.Zero)
                                DongleUpdate = true;
                            WriteDeviceOutput(hDevicWrite, szTemp, 65);
                            ReadDeviceInput(hDevicWrite, szTemp1, 65);
                            int icount = 0;
                            // Unlike the 0x12/0x20 loops, this one only reads again and does not
                            // rewrite the request. It stops after 101 extra reads, about one
                            // second of sleeps.
                            while ((!(szTemp1[1] == 245)))
                            {
                                ReadDeviceInput(hDevicWrite, szTemp1, 65);
                                System.Threading.Thread.Sleep(10);
                                if (icount >= 100)
                                {
                                    break;
                                }
                                icount++;

                            }
                            // Bytes 2 (low) and 3 (high) form a 16-bit number, whose hex digits
                            // are then parsed as a decimal int. For example, 0x01 in byte 3 and
                            // 0x05 in byte 2 give 0x0105, the text "105", and m = 105. A hex form
                            // that contains a digit A to F makes Convert.ToInt32 throw, which ends
                            // the click in the catch below.
                            int m = Convert.ToInt32($"{((szTemp1[3] << 8) + szTemp1[2]):X}");
                            int Web_FWVer = 0;
                            // Each line of List_FileContent is split on commas into the shared
                            // DataCenter.Array_StrValue. If several lines start with "GM41W", the
                            // last one's second field wins. Web_FWVer stays 0 when no line
                            // matches, and a non-numeric field throws.
                            foreach (string item in DataCenter.List_FileContent)
                            {
                                DataCenter.Array_StrValue = item.Split(new char[] { ',' });
                                if (DataCenter.Array_StrValue[0] == "GM41W") Web_FWVer = Convert.ToInt32(DataCenter.Array_StrValue[1]);
                            }
                            // The file holds two decimal lines: the stored mouse version, then the
                            // dongle version. When it is missing, its folder is created and both
                            // values stay 0.
                            if (File.Exists(GearPath + "GM41WIRELESS\\GM41WIRELESS_FwVer"))
                            {
                                using (var sr = new StreamReader(GearPath + "GM41WIRELESS\\GM41WIRELESS_FwVer"))
                                {
                                    MouseVer = Convert.ToInt32(sr.ReadLine());
                                    DongleVer = Convert.ToInt32(sr.ReadLine());
                                    sr.Close();
                                }
                            }
                            else Directory.CreateDirectory(GearPath + "GM41WIRELESS");
                            // The file is written back with the pair updated for the side that
                            // answered. When that side's stored value is above m, the other side's
                            // value is reset to 0. Example: stored mouse 106 and dongle 106, mouse
                            // now reports 105, so DongleVer becomes 0 and MouseVer becomes 105.
                            using (var fs = new FileStream(GearPath + "GM41WIRELESS\\GM41WIRELESS_FwVer", FileMode.OpenOrCreate))
                            {
                                using (var sw = new StreamWriter(fs))
                                {
                                    if (MouseUpdate)
                                    {
                                        if (MouseVer > m) DongleVer = 0;
                                        MouseVer = m;
                                    }
                                    else if (DongleUpdate)
                                    {
                                        if (DongleVer > m) MouseVer = 0;
                                        DongleVer = m;
                                    }
                                    // The line order is fixed, mouse first and dongle second,
                                    // matching the order of the reads above.
                                    sw.WriteLine(MouseVer);
                                    sw.WriteLine(DongleVer);
                                }
                                fs.Close();
                            }
                            // An update is offered only when a GM41W entry was found and its
                            // version is above m. For example, Web_FWVer 106 with m 105 calls
                            // FWUpdate for the side that answered. A Web_FWVer of 0 always skips
                            // this.
                            if ((Web_FWVer != 0) && (Web_FWVer > m))
                            {
                                if (MouseUpdate)
                                    FWUpdate("GM41W_Mouse");
                                else if (DongleUpdate)
                                    FWUpdate("GM41W_Dongle");
                            }
                            else
                            {
                                // With current firmware, the 0x0D4B side opens the shared GM41W
                                // page as GM41Wired.
                                if (MouseUpdate)
                                {
                                    if (DataCenter._GM41W == null) DataCenter._GM41W = new UC_GM41W();
                                    UserControl_DevicePage = DataCenter._GM41W;
                                    MouseType_temp = EnumMouseType.GM41Wired;
                                    // If the page was left in macro-rename mode, the text box gets
                                    // the stored name of the macro selected in
                                    // ComboBox_MacroSwitch when that name is not null, and the
                                    // check box is cleared.
                                    if ((DataCenter._GM41W.CheckBox_RenameMacro.IsChecked == true) && (DataCenter._GM41W.List_MacroName != null))
                                    {
                                        if (DataCenter._GM41W.List_MacroName[DataCenter._GM41W.ComboBox_MacroSwitch.SelectedIndex].Value != null) DataCenter._GM41W.TextBox_RenameMacro.Text = DataCenter._GM41W.List_MacroName[DataCenter._GM41W.ComboBox_MacroSwitch.SelectedIndex].Value;
                                        DataCenter._GM41W.CheckBox_RenameMacro.IsChecked = false;
                                    }
                                }
                                else
                                {
                                    // On the other side, a recorded dongle version above the
                                    // mouse's holds back the page: bShow becomes false and a
                                    // replug prompt appears. MouseVer 0, which the file step above
                                    // produces on a conflict or a first run, picks the check-mouse
                                    // text, and any other lower value picks the update-mouse text.
                                    // Example: MouseVer 105 and DongleVer 106 give the
                                    // update-mouse prompt.
                                    if (DongleVer > MouseVer)
                                    {
                                        bShow = false;
                                        if (MouseVer == 0) _content_FWUpdate.Text = this.TryFindResource("T_String_GM41WCheckMouse") as String;
                                        else _content_FWUpdate.Text = this.TryFindResource("T_String_GM41WUpdateMouse") as String;                           
                                        // The firmware popup is reused for prompts. The install
                                        // and close buttons are hidden and only the replug button
                                        // is shown.
                                        grid_PopMessageFWUpdate.Visibility = System.Windows.Visibility.Visible;
                                        Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                        Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                    }
                                    else
                                    {
                                        if (DataCenter._GM41W == null) DataCenter._GM41W = new UC_GM41W();
                                        UserControl_DevicePage = DataCenter._GM41W;
                                        // Otherwise the page opens as GM41Wireless, with the same
                                        // rename-mode cleanup as on the wired side.
                                        MouseType_temp = EnumMouseType.GM41Wireless;
                                        if ((DataCenter._GM41W.CheckBox_RenameMacro.IsChecked == true) && (DataCenter._GM41W.List_MacroName != null))
                                        {
                                            if (DataCenter._GM41W.List_MacroName[DataCenter._GM41W.ComboBox_MacroSwitch.SelectedIndex].Value != null) DataCenter._GM41W.TextBox_RenameMacro.Text = DataCenter._GM41W.List_MacroName[DataCenter._GM41W.ComboBox_MacroSwitch.SelectedIndex].Value;
                                            DataCenter._GM41W.CheckBox_RenameMacro.IsChecked = false;
                                        }
                                    }
                                }
                            }
                        }
                        break;

                    case EnumMouseType.GM31:
                    case EnumMouseType.GM31W_Mouse:
                    case EnumMouseType.GM31W_Dongle:
                        // The three GM31 types share one device object and the single
                        // UC_GM31_GM31W page. An inner switch on MouseType picks the flow.
                        if (Device_Mouse_GM31_GM31W == null) Device_Mouse_GM31_GM31W = new Class_Mouse_GM31_GM31W();
                        switch (MouseType)
                        {
                            case EnumMouseType.GM31:
                                // A wired GM31 on its _1 VID/PID pair goes to FWUpdate without a
                                // version read. The regular pair gets the same 0x12/0x20 query and
                                // 101-retry limit as GM30.
                                if (IsDeviceConnect(Device_Mouse_GM31_GM31W.VID_GM31_1, Device_Mouse_GM31_GM31W.PID_GM31_1, false, 0) == 1)
                                {
                                    FWUpdate(MouseType.ToString());
                                    break;
                                }
                                else
                                {
                                    IntPtr hDevicWrite;
                                    byte[] szTemp = new byte[65];
                                    byte[] szTemp1 = new byte[65];
                                    Array.Clear(szTemp, 0, 65);
                                    Array.Clear(szTemp1, 0, 65);
                                    szTemp[1] = 0x12;
                                    szTemp[2] = 0x20;
                                    hDevicWrite = openMyDevice_Read(Device_Mouse_GM31_GM31W.VID_GM31, Device_Mouse_GM31_GM31W.PID_GM31, true, false, 1);
                                    WriteDeviceOutput(hDevicWrite, szTemp, 65);
                                    ReadDeviceInput(hDevicWrite, szTemp1, 65);
                                    int icount = 0;
                                    while ((!(szTemp1[1] == 0x12 && szTemp1[2] == 0x20)))
                                    {
                                        Array.Clear(szTemp, 0, 65);
                                        szTemp[1] = 0x12;
                                        szTemp[2] = 0x20;
                                        WriteDeviceOutput(hDevicWrite, szTemp, 65);
                                        ReadDeviceInput(hDevicWrite, szTemp1, 65);
                                        System.Threading.Thread.Sleep(10);
                                        if (icount >= 100)
                                        {
                                            break;
                                        }
                                        icount++;

                                    }
                                    OldVersion = Convert.ToChar(szTemp1[11]).ToString() + "." + Convert.ToChar(szTemp1[15]) + Convert.ToChar(szTemp1[17]) + "." + Convert.ToChar(szTemp1[21]) + Convert.ToChar(szTemp1[23]);
                                    DevectNewVersion("GM31", 3);

                                }
                                // NeedUpdate is read here only after DevectNewVersion has run,
                                // because the _1 branch leaves the switch right after FWUpdate.
                                if (NeedUpdate)
                                {
                                    FWUpdate(MouseType.ToString());
                                }
                                else
                                {
                                    if (DataCenter._GM31_GM31W == null) DataCenter._GM31_GM31W = new UC_GM31_GM31W();
                                    UserControl_DevicePage = DataCenter._GM31_GM31W;
                                    MouseType_temp = MouseType;
                                    // Among the GM31 flows, only this one calls
                                    // DataCenter._Device.SetHook when it opens the page.
                                    DataCenter._Device.SetHook();

                                }
                                break;
                            case EnumMouseType.GM31W_Mouse:
                                // These flags record which side needs firmware. Together with
                                // NeedUpdate they choose the FWUpdate argument: one enum name, or
                                // "GM31W_Mouse/GM31W_Dongle" when both sides are updated.
                                bool isUpdateDonegle = false;
                                bool isUpdateMouse = false;
                                // The mouse is on its _1 VID/PID pair, so its update is certain.
                                // Only the dongle's state is examined in this branch.
                                if (IsDeviceConnect(Device_Mouse_GM31_GM31W.VID_GM31W_1, Device_Mouse_GM31_GM31W.PID_GM31W_1, false, 0) == 1)
                                {
                                    isUpdateMouse = true;
                                    if (IsDeviceConnect(Device_Mouse_GM31_GM31W.VID_GM31WD, Device_Mouse_GM31_GM31W.PID_GM31WD, false, 0) == 1)
                                    {                           
                                        IntPtr hDevicWrite;
                                        hDevicWrite = openMyDevice_Read(Device_Mouse_GM31_GM31W.VID_GM31WD, Device_Mouse_GM31_GM31W.PID_GM31WD, true, false, 1);
                                        // With the dongle on its regular VID/PID, one 0x0f/0x29
                                        // request is sent and its reply read, followed by a 10 ms
                                        // pause, before the retried version query.
                                        if (hDevicWrite != IntPtr.Zero)
                                        {
                                            byte[] szTemp = new byte[65];
                                            byte[] szTemp1 = new byte[65];
                                            Array.Clear(szTemp, 0, 65);
                                            Array.Clear(szTemp1, 0, 65);
                                            Array.Clear(szTemp, 0, 65);
                                            Array.Clear(szTemp1, 0, 65);
                                            szTemp[1] = 0x0f;
                                            szTemp[2] = 0x29;
                                            WriteDeviceOutput(hDevicWrite, szTemp, 65);
                                            ReadDeviceInput(hDevicWrite, szTemp1, 65);
                                            System.Threading.Thread.Sleep(10);
                                            Array.Clear(szTemp, 0, 65);
                                            Array.Clear(szTemp1, 0, 65);
                                            szTemp[1] = 0x12;
                                            szTemp[2] = 0x20;
                                            WriteDeviceOutput(hDevicWrite, szTemp, 65);
                                            ReadDeviceInput(hDevicWrite, szTemp1, 65);
                                            int icount = 0;
                                            while ((!(szTemp1[1] == 0x12 && szTemp1[2] == 0x20)))
                                            {
                                                Array.Clear(szTemp, 0, 65);
                                                szTemp[1] = 0x12;
                                                szTemp[2] = 0x20;
                                                WriteDeviceOutput(hDevicWrite, szTemp, 65);
                                                ReadDeviceInput(hDevicWrite, szTemp1, 65);
                                                System.Threading.Thread.Sleep(10);
                                                if (icount >= 100)
                                                {
                                                    break;
                                                }
                                                icount++;
                                            }
                                            // OldVersion now holds the dongle's version. Because
                                            // isUpdateMouse is true in this branch, one of the two
                                            // FWUpdate calls always runs: both sides when the
                                            // dongle also needs an update, otherwise the mouse
                                            // alone.
                                            OldVersion = Convert.ToChar(szTemp1[11]).ToString() + "." + Convert.ToChar(szTemp1[15]) + Convert.ToChar(szTemp1[17]) + "." + Convert.ToChar(szTemp1[21]) + Convert.ToChar(szTemp1[23]);
                                            DevectNewVersion("GM31W_Dongle", 3);
                                            if (NeedUpdate && isUpdateMouse) FWUpdate(MouseType.ToString() + "/" + EnumMouseType.GM31W_Dongle.ToString());
                                            else if (!NeedUpdate && isUpdateMouse) FWUpdate(MouseType.ToString());
                                            // PowerSavingMode_GM31W is cleared after either
                                            // FWUpdate call in this branch.
                                            DataCenter.PowerSavingMode_GM31W = false;
                                        }
                                        else
                                        {
                                            // When the dongle is detected but its handle does not
                                            // open, the plug-dongle prompt is shown and the page
                                            // is held back.
                                            _content_FWUpdate.Text = this.TryFindResource("T_String_GM31WPlugDongle") as System.String;
                                            grid_PopMessageFWUpdate.Visibility = System.Windows.Visibility.Visible;
                                            Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                            Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                            Grid_Gear_Description.Visibility = Visibility.Collapsed;
                                            bShow = false;
                                        }

                                    }
                                    else if (IsDeviceConnect(Device_Mouse_GM31_GM31W.VID_GM31WD_1, Device_Mouse_GM31_GM31W.PID_GM31WD_1, false, 0) == 1
                                        )
                                    {
                                        // A dongle already on its _1 pair is updated together with
                                        // the mouse.
                                        FWUpdate(MouseType.ToString() + "/" + EnumMouseType.GM31W_Dongle.ToString());
                                        DataCenter.PowerSavingMode_GM31W = false;
                                    }
                                    else
                                    {
                                        // No dongle is found in either state, so the user is asked
                                        // to plug it in.
                                        _content_FWUpdate.Text = this.TryFindResource("T_String_GM31WPlugDongle") as System.String;
                                        grid_PopMessageFWUpdate.Visibility = System.Windows.Visibility.Visible;
                                        Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                        Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                        Grid_Gear_Description.Visibility = Visibility.Collapsed;
                                        bShow = false;
                                    }
                                }
                                else
                                {                                  
                                    // The mouse is on its regular VID/PID pair. Its version is
                                    // read first, then the dongle's if the dongle is on its
                                    // regular pair.
                                    if (IsDeviceConnect(Device_Mouse_GM31_GM31W.VID_GM31WD, Device_Mouse_GM31_GM31W.PID_GM31WD, false, 0) == 1)
                                    {
                                        isUpdateDonegle = true;
                                    }
                                    IntPtr hDevicWrite;
                                    byte[] szTemp = new byte[65];
                                    byte[] szTemp1 = new byte[65];
                                    Array.Clear(szTemp, 0, 65);
                                    Array.Clear(szTemp1, 0, 65);
                                    szTemp[1] = 0x12;
                                    szTemp[2] = 0x20;
                                    // The mouse query uses the same 0x12/0x20 request and
                                    // 101-retry limit as the wired models, over the GM31W VID/PID
                                    // pair.
                                    hDevicWrite = openMyDevice_Read(Device_Mouse_GM31_GM31W.VID_GM31W, Device_Mouse_GM31_GM31W.PID_GM31W, true, false, 1);
                                    WriteDeviceOutput(hDevicWrite, szTemp, 65);
                                    ReadDeviceInput(hDevicWrite, szTemp1, 65);
                                    int icount = 0;
                                    while ((!(szTemp1[1] == 0x12 && szTemp1[2] == 0x20)))
                                    {
                                        Array.Clear(szTemp, 0, 65);
                                        szTemp[1] = 0x12;
                                        szTemp[2] = 0x20;
                                        WriteDeviceOutput(hDevicWrite, szTemp, 65);
                                        ReadDeviceInput(hDevicWrite, szTemp1, 65);
                                        System.Threading.Thread.Sleep(10);
                                        if (icount >= 100)
                                        {
                                            break;
                                        }
                                        icount++;
                                    }
                                    OldVersion = Convert.ToChar(szTemp1[11]).ToString() + "." + Convert.ToChar(szTemp1[15]) + Convert.ToChar(szTemp1[17]) + "." + Convert.ToChar(szTemp1[21]) + Convert.ToChar(szTemp1[23]);
                                    // At this point NeedUpdate belongs to the mouse.
                                    DevectNewVersion("GM31W_Mouse", 3);
                                    if (isUpdateDonegle)
                                    {
                                        // The mouse result is copied into isUpdateMouse before the
                                        // dongle check overwrites NeedUpdate.
                                        if (NeedUpdate) isUpdateMouse = true;
                                        IntPtr hDevicWrite1;
                                        // A separate handle is opened for the dongle. The dongle
                                        // then gets the same 0x0f/0x29 request followed by the
                                        // retried version query.
                                        hDevicWrite1 = openMyDevice_Read(Device_Mouse_GM31_GM31W.VID_GM31WD, Device_Mouse_GM31_GM31W.PID_GM31WD, true, false, 1);
                                        if (hDevicWrite1 != IntPtr.Zero)
                                        {
                                            Array.Clear(szTemp, 0, 65);
                                            Array.Clear(szTemp1, 0, 65);
                                            szTemp[1] = 0x0f;
                                            szTemp[2] = 0x29;
                                            WriteDeviceOutput(hDevicWrite1, szTemp, 65);
                                            ReadDeviceInput(hDevicWrite1, szTemp1, 65);
                                            System.Threading.Thread.Sleep(10);
                                            Array.Clear(szTemp, 0, 65);
                                            Array.Clear(szTemp1, 0, 65);
                                            szTemp[1] = 0x12;
                                            szTemp[2] = 0x20;
                                            WriteDeviceOutput(hDevicWrite1, szTemp, 65);
                                            ReadDeviceInput(hDevicWrite1, szTemp1, 65);
                                            icount = 0;
                                            while ((!(szTemp1[1] == 0x12 && szTemp1[2] == 0x20)))
                                            {
                                                Array.Clear(szTemp, 0, 65);
                                                szTemp[1] = 0x12;
                                                szTemp[2] = 0x20;
                                                WriteDeviceOutput(hDevicWrite1, szTemp, 65);
                                                ReadDeviceInput(hDevicWrite1, szTemp1, 65);
                                                System.Threading.Thread.Sleep(10);
                                                if (icount >= 100)
                                                {
                                                    break;
                                                }
                                                icount++;
                                            }
                                            // temp keeps the mouse version while OldVersion is
                                            // overwritten with the dongle's. temp is what the page
                                            // later gets as Device_Mouse_GM31_GM31W.Version when
                                            // neither side needs an update.
                                            string temp = OldVersion;
                                            OldVersion = Convert.ToChar(szTemp1[11]).ToString() + "." + Convert.ToChar(szTemp1[15]) + Convert.ToChar(szTemp1[17]) + "." + Convert.ToChar(szTemp1[21]) + Convert.ToChar(szTemp1[23]);
                                            DevectNewVersion("GM31W_Dongle", 3);
                                            // There are four outcomes from the mouse flag and the
                                            // dongle's NeedUpdate: both set gives
                                            // "GM31W_Mouse/GM31W_Dongle", mouse only gives
                                            // "GM31W_Mouse", dongle only gives "GM31W_Dongle", and
                                            // neither opens the page. Each update outcome also
                                            // clears PowerSavingMode_GM31W and calls USBEvent with
                                            // false for both VID/PID strings.
                                            if (NeedUpdate && isUpdateMouse)
                                            {
                                                FWUpdate(MouseType.ToString() + "/" + EnumMouseType.GM31W_Dongle.ToString());
                                                DataCenter.PowerSavingMode_GM31W = false;
                                                USBEvent("VID_0DB0&PID_0D3B", false);
                                                USBEvent("VID_0DB0&PID_0D3C", false);
                                            }
                                            else if (!NeedUpdate && isUpdateMouse)
                                            {
                                                FWUpdate(MouseType.ToString());
                                                DataCenter.PowerSavingMode_GM31W = false;
                                                USBEvent("VID_0DB0&PID_0D3B", false);
                                                USBEvent("VID_0DB0&PID_0D3C", false);
                                            }
                                            else if (NeedUpdate && !isUpdateMouse)
                                            {
                                                FWUpdate(EnumMouseType.GM31W_Dongle.ToString());
                                                DataCenter.PowerSavingMode_GM31W = false;
                                                USBEvent("VID_0DB0&PID_0D3B", false);
                                                USBEvent("VID_0DB0&PID_0D3C", false);
                                            }
                                            else
                                            {
                                                if (DataCenter._GM31_GM31W == null) DataCenter._GM31_GM31W = new UC_GM31_GM31W();
                                                Device_Mouse_GM31_GM31W.Version = temp;
                                                UserControl_DevicePage = DataCenter._GM31_GM31W;
                                                MouseType_temp = MouseType;
                                                bShow = true;
                                            }
                                        }
                                        else
                                        {
                                            _content_FWUpdate.Text = this.TryFindResource("T_String_GM31WPlugDongle") as System.String;
                                            grid_PopMessageFWUpdate.Visibility = System.Windows.Visibility.Visible;
                                            Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                            Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                            Grid_Gear_Description.Visibility = Visibility.Collapsed;
                                            bShow = false;

                                        }

                                    }
                                    else
                                    {
                                        // The dongle is not on its regular pair but is on its _1
                                        // pair, so it is always updated. The mouse is added when
                                        // its NeedUpdate is set.
                                        if (IsDeviceConnect(Device_Mouse_GM31_GM31W.VID_GM31WD_1, Device_Mouse_GM31_GM31W.PID_GM31WD_1, false, 0) == 1)
                                        {  
                                            if (NeedUpdate)
                                                FWUpdate(MouseType.ToString() + "/" + EnumMouseType.GM31W_Dongle.ToString());
                                            else
                                                FWUpdate(EnumMouseType.GM31W_Dongle.ToString());
                                            USBEvent("VID_0DB0&PID_0D3B", false);
                                            USBEvent("VID_0DB0&PID_0D3C", false);
                                        }                                      
                                        else
                                        {
                                            // No dongle at all: a mouse that needs an update gets
                                            // the plug-dongle prompt, and otherwise the page
                                            // opens.
                                            if (NeedUpdate)
                                            {
                                                _content_FWUpdate.Text = this.TryFindResource("T_String_GM31WPlugDongle") as System.String;
                                                grid_PopMessageFWUpdate.Visibility = System.Windows.Visibility.Visible;
                                                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                                Grid_Gear_Description.Visibility = Visibility.Collapsed;
                                                bShow = false;
                                            }
                                            else
                                            {
                                                if (DataCenter._GM31_GM31W == null) DataCenter._GM31_GM31W = new UC_GM31_GM31W();
                                                // OldVersion still holds the mouse's version here,
                                                // because no dongle query ran in this path.
                                                Device_Mouse_GM31_GM31W.Version = OldVersion;
                                                UserControl_DevicePage = DataCenter._GM31_GM31W;
                                                MouseType_temp = MouseType;
                                                if ((DataCenter._GM31_GM31W.CheckBox_RenameMacro.IsChecked == true) && (DataCenter._GM31_GM31W.List_MacroName != null))
                                                {
                                                    if (DataCenter._GM31_GM31W.List_MacroName[DataCenter._GM31_GM31W.ComboBox_MacroSwitch.SelectedIndex].Value != null) DataCenter._GM31_GM31W.TextBox_RenameMacro.Text = DataCenter._GM31_GM31W.List_MacroName[DataCenter._GM31_GM31W.ComboBox_MacroSwitch.SelectedIndex].Value;
                                                    DataCenter._GM31_GM31W.CheckBox_RenameMacro.IsChecked = false;
                                                }
                                                bShow = true;
                                            }
                                        }                                        

                                    }
                                }
                                break;
                            case EnumMouseType.GM31W_Dongle:
                                // A receiver in its _1 VID/PID cannot be handled from here. The
                                // user is asked to connect the mouse with its cable, and bShow is
                                // set to false.
                                if (IsDeviceConnect(Device_Mouse_GM31_GM31W.VID_GM31WD_1, Device_Mouse_GM31_GM31W.PID_GM31WD_1, false, 0) == 1)
                                {
                                    _content_FWUpdate.Text = this.TryFindResource("T_String_GM31WConnectMouseIncludeCable") as System.String;
                                    grid_PopMessageFWUpdate.Visibility = System.Windows.Visibility.Visible;
                                    Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                    Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                    Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                    Grid_Gear_Description.Visibility = Visibility.Collapsed;
                                    bShow = false;

                                }
                                else
                                {
                                    // The dongle is on its regular VID/PID. The 0x0f/0x29 request
                                    // is sent once, without a pause or retry, and then the version
                                    // query is retried.
                                    IntPtr hDevicWrite;
                                    hDevicWrite = openMyDevice_Read(Device_Mouse_GM31_GM31W.VID_GM31WD, Device_Mouse_GM31_GM31W.PID_GM31WD, true, false, 1);
                                    byte[] szTemp = new byte[65];
                                    byte[] szTemp1 = new byte[65];
                                    Array.Clear(szTemp, 0, 65);
                                    Array.Clear(szTemp1, 0, 65);
                                    szTemp[1] = 0x0f;
                                    szTemp[2] = 0x29;
                                    WriteDeviceOutput(hDevicWrite, szTemp, 65);
                                    ReadDeviceInput(hDevicWrite, szTemp1, 65);
                                    Array.Clear(szTemp, 0, 65);
                                    Array.Clear(szTemp1, 0, 65);
                                    szTemp[1] = 0x12;
                                    szTemp[2] = 0x20;
                                    WriteDeviceOutput(hDevicWrite, szTemp, 65);
                                    ReadDeviceInput(hDevicWrite, szTemp1, 65);
                                    int icount = 0;
                                    while ((!(szTemp1[1] == 0x12 && szTemp1[2] == 0x20)))
                                    {
                                        Array.Clear(szTemp, 0, 65);
                                        szTemp[1] = 0x12;
                                        szTemp[2] = 0x20;
                                        WriteDeviceOutput(hDevicWrite, szTemp, 65);
                                        ReadDeviceInput(hDevicWrite, szTemp1, 65);
                                        System.Threading.Thread.Sleep(10);
                                        // This loop gives up sooner than the others. The check
                                        // comes before the increment, so it breaks on the 11th
                                        // retry, after about 110 ms of sleeps.
                                        if (icount >= 10)
                                        {
                                            break;
                                        }
                                        icount++;
                                    }
                                    OldVersion = Convert.ToChar(szTemp1[11]).ToString() + "." + Convert.ToChar(szTemp1[15]) + Convert.ToChar(szTemp1[17]) + "." + Convert.ToChar(szTemp1[21]) + Convert.ToChar(szTemp1[23]);
                                    // A final reply with WM_INPUT in byte 0 and 0xAA in byte 1
                                    // takes the check-status path: the prompt is shown, the page
                                    // is held back, and "GM31WD DisConnect" is logged. OldVersion
                                    // has already been set from that reply, but DevectNewVersion
                                    // is skipped.
                                    if (szTemp1[0] == WM_INPUT && szTemp1[1] == 0xAA)
                                    {
                                        _content_FWUpdate.Text = this.TryFindResource("T_String_CheckDeviceStatus") as System.String;
                                        grid_PopMessageFWUpdate.Visibility = System.Windows.Visibility.Visible;
                                        Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                        Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                        Grid_Gear_Description.Visibility = Visibility.Collapsed;
                                        bShow = false;
                                        DataCenter._MainWindow.WriteLog("GM31WD DisConnect");
                                    }
                                    else
                                    {                                        
                                        DevectNewVersion("GM31W_Dongle", 3);
                                        // A receiver needing an update is sent to the cable
                                        // prompt, and bShow is set to false.
                                        if (NeedUpdate)
                                        {
                                            _content_FWUpdate.Text = this.TryFindResource("T_String_GM31WConnectMouseIncludeCable") as System.String;
                                            grid_PopMessageFWUpdate.Visibility = System.Windows.Visibility.Visible;
                                            Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                            Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                            Grid_Gear_Description.Visibility = Visibility.Collapsed;
                                            bShow = false;
                                        }
                                        else
                                        {
                                            // With current firmware, a 0x0f/0x20 request is
                                            // retried until the reply echoes those two bytes. x is
                                            // incremented before the check, so there are at most
                                            // 100 retries, about one second.
                                            Array.Clear(szTemp, 0, 65);
                                            Array.Clear(szTemp1, 0, 65);
                                            szTemp[1] = 0x0f;
                                            szTemp[2] = 0x20;
                                            WriteDeviceOutput(hDevicWrite, szTemp, 65);
                                            ReadDeviceInput(hDevicWrite, szTemp1, 65);
                                            int x = 0;
                                            while ((!(szTemp1[1] == 0x0f && szTemp1[2] == 0x20)))
                                            {
                                                Array.Clear(szTemp, 0, 65);
                                                szTemp[1] = 0x0f;
                                                szTemp[2] = 0x20;
                                                WriteDeviceOutput(hDevicWrite, szTemp, 65);
                                                ReadDeviceInput(hDevicWrite, szTemp1, 65);
                                                System.Threading.Thread.Sleep(10);
                                                x++;
                                                if (x >= 100)
                                                {
                                                    break;
                                                }
                                            }
                                            // Reply bytes 5 through 8 are copied. If all four are
                                            // zero, the same check-status prompt and log line as
                                            // the 0xAA reply are used.
                                            byte[] D_Date = new byte[5];
                                            D_Date[0] = szTemp1[5];
                                            D_Date[1] = szTemp1[6];
                                            D_Date[2] = szTemp1[7];
                                            D_Date[3] = szTemp1[8];
                                            if (D_Date[0] == 0x00 && D_Date[1] == 0x00 && D_Date[2] == 0x00 && D_Date[3] == 0x00)
                                            {
                                                _content_FWUpdate.Text = this.TryFindResource("T_String_CheckDeviceStatus") as System.String;
                                                grid_PopMessageFWUpdate.Visibility = System.Windows.Visibility.Visible;
                                                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                                Grid_Gear_Description.Visibility = Visibility.Collapsed;
                                                bShow = false;
                                                DataCenter._MainWindow.WriteLog("GM31WD DisConnect");
                                            }
                                            else
                                            {
                                                // Otherwise the four bytes go back out in the same
                                                // positions of a 0x0f/0x29 request. After a 10 ms
                                                // pause one reply is read, its contents are not
                                                // examined, and the page opens with the dongle's
                                                // version.
                                                Array.Clear(szTemp, 0, 65);
                                                Array.Clear(szTemp1, 0, 65);
                                                szTemp[1] = 0x0f;
                                                szTemp[2] = 0x29;
                                                szTemp[5] = D_Date[0];
                                                szTemp[6] = D_Date[1];
                                                szTemp[7] = D_Date[2];
                                                szTemp[8] = D_Date[3];
                                                WriteDeviceOutput(hDevicWrite, szTemp, 65);
                                                System.Threading.Thread.Sleep(10);
                                                ReadDeviceInput(hDevicWrite, szTemp1, 65);
                                                bShow = true;
                                                if (DataCenter._GM31_GM31W == null) DataCenter._GM31_GM31W = new UC_GM31_GM31W();
                                                Device_Mouse_GM31_GM31W.Version = OldVersion;
                                                UserControl_DevicePage = DataCenter._GM31_GM31W;
                                                MouseType_temp = MouseType;
                                                if ((DataCenter._GM31_GM31W.CheckBox_RenameMacro.IsChecked == true) && (DataCenter._GM31_GM31W.List_MacroName != null))
                                                {
                                                    if (DataCenter._GM31_GM31W.List_MacroName[DataCenter._GM31_GM31W.ComboBox_MacroSwitch.SelectedIndex].Value != null) DataCenter._GM31_GM31W.TextBox_RenameMacro.Text = DataCenter._GM31_GM31W.List_MacroName[DataCenter._GM31_GM31W.ComboBox_MacroSwitch.SelectedIndex].Value;
                                                    DataCenter._GM31_GM31W.CheckBox_RenameMacro.IsChecked = false;
                                                }
                                            }
                                        }
                                    }
                                }

                                break;
                        }
                        break;
                    // GM51 work runs on a background thread at above-normal priority. A thread
                    // already held in Thread_Mouse is aborted before the new one starts.
                    case EnumMouseType.GM51:
                        UI_Popup_LoadImage.Visibility = Visibility.Visible;
                        if (Thread_Mouse == null)
                        {
                            Thread_Mouse = new Thread(Mouse_Click_event_GM51);
                            Thread_Mouse.Priority = ThreadPriority.AboveNormal;
                            Thread_Mouse.Start();
                        }
                        else
                        {
                            Thread_Mouse.Abort();
                            Thread_Mouse = null;
                            Thread_Mouse = new Thread(Mouse_Click_event_GM51);
                            Thread_Mouse.Priority = ThreadPriority.AboveNormal;
                            Thread_Mouse.Start();
                        }
                        break;

                    case EnumMouseType.GM51W_Mouse:
                    case EnumMouseType.GM51W_Dongle:
                        // Each GM51W click stores a new thread for the side named by MouseType in
                        // Thread_Mouse. Only the GM51 case aborts an earlier thread.
                        UI_Popup_LoadImage.Visibility = Visibility.Visible;
                        switch (MouseType)
                        {
                            case EnumMouseType.GM51W_Mouse:
                                Thread_Mouse = new Thread(Mouse_Click_event_GM51W_Mouse);
                                Thread_Mouse.Priority = ThreadPriority.AboveNormal;
                                Thread_Mouse.Start();
                                break;
                            case EnumMouseType.GM51W_Dongle:
                                Thread_Mouse = new Thread(Mouse_Click_event_GM51W_Dongle);
                                Thread_Mouse.Priority = ThreadPriority.AboveNormal;
                                Thread_Mouse.Start();
                                break;
                        }
                        break;
                }
                // A folder named after the enum, such as GearPath + "GM50", is made for every
                // model, including ones that only showed a prompt. GearPath is joined by plain
                // concatenation, so it must end with a path separator for the folder to sit inside
                // it.
                if (!Directory.Exists(GearPath + $"{MouseType}")) Directory.CreateDirectory(GearPath + $"{MouseType}");
                // The GM51 types are left out because this method only started their threads. For
                // the others, while bShow is still true, Canvas_Main is cleared, the chosen page
                // is added and grid_pop_window is shown. Branches that only call FWUpdate do not
                // set UserControl_DevicePage in this method.
                if (bShow && MouseType != EnumMouseType.GM51W_Dongle && MouseType != EnumMouseType.GM51 && MouseType != EnumMouseType.GM51W_Mouse)
                {
                    Canvas_Main.Children.Clear();
                    Canvas_Main.Children.Add(UserControl_DevicePage);
                    grid_pop_window.Visibility = Visibility.Visible;
                }
            }
            catch (Exception e1)
            {
                // Any exception from HID I/O, a number parse or file access ends the click here
                // with a log line. Popups and bShow changes made before it stay as they were, and
                // the canvas is not updated.
                WriteLog(" Mouse Click failed - " + e1.Message);
            }
        }
    }
}
