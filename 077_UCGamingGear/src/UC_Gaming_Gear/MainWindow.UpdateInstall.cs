/*
 * Runs the firmware-update popup: it starts a device-specific update for the gear named in
 * bUpdateDevice, asks for a language for B922, and re-detects devices when the popup closes. The
 * install handler fills the shared byte buffers DataCenter.CMD_ExeZip and DataCenter.CMD_UpdateFW,
 * then starts background threads kept in Thread_ExeZip and Thread_Update that work from those
 * buffers. B922 does not start here; it shows a language popup, and the install button there
 * starts Thread_B922_Update, which calls B922_Update. The close and replug handlers drop the
 * thread references, restore the description panel and, if an update was started, rescan USB
 * devices through DetectAllUsbDevice, Detect_MultipleDevice or USBEvent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Security.Policy;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using CS_CommonAPI;
using GongSolutions.Wpf.DragDrop;
using HidSharp;
using Newtonsoft.Json;
using RawInput_dll;
using SharpDX.XInput;
using Action = System.Action;
using Application = System.Windows.Application;
using Color = System.Windows.Media.Color;
using ComboBox = System.Windows.Controls.ComboBox;
using DataObject = System.Windows.DataObject;
using Point = System.Drawing.Point;
using System.IO.Compression;
using Windows.Web.Http;
using System.Management;
using System.Numerics;
using System.Text;
using System.Xml.Serialization;
using ListBox = System.Windows.Controls.ListBox;
using Microsoft.Win32;
using System.Windows.Interop;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        #region Update

        /// <summary>
        /// Starts a firmware update for the device named by bUpdateDevice, and only when
        /// GetNetworkStatus reports a connection. The switch sets the PID text and sizes CMD_ExeZip
        /// for each single device. The chain of ifs after it then chooses which worker threads to
        /// start. Combined names such as "GM31W_Mouse/GM31W_Dongle" match no switch case, so their
        /// buffers are left as they were and only one paired thread starts. Any exception is logged
        /// under this method's name and is not rethrown.
        /// </summary>
        private void Button_Install_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no network none of the update state below is touched, and the else branch
                // shows the check-internet message and the replug button instead.
                if (GetNetworkStatus())
                {
                    // This flag is read later by the close and replug handlers to decide whether
                    // to rescan devices or just clear bUpdateDevice. Nothing in this file sets it
                    // back to false.
                    bUpdate = true;
                    // The default length of 4 stays in force for the cases that never reassign it
                    // (GH50, GM11, GM30, GM50, GM41, GM31, GM51). Each of these names is four
                    // characters long, so the seven-byte CMD_ExeZip made from it has room for the
                    // name.
                    byte[] StringDesc = new byte[4];
                    // Each case replaces this with the UTF-8 bytes of a six-character text such as
                    // "0x0750", so DevicePID is six bytes long for every device that matches a
                    // case.
                    byte[] DevicePID = new byte[6];
                    ProgramLogMessagePrint(" FW Update - " + bUpdateDevice);
                    // Each case uses the same pattern: PID text into DevicePID, StringDesc sized
                    // to the device name, and CMD_ExeZip resized to 3 plus that size. This leaves
                    // bytes 0 to 2 for header data and puts the name from index 3 on. Array.Resize
                    // keeps the existing leading bytes, so bytes 0 and 1 keep the values already
                    // in the shared buffer.
                    switch (bUpdateDevice)
                    {
                        case "GH50":
                            DevicePID = Encoding.UTF8.GetBytes("0x0750");
                            // For GH50, 3 + 4 gives a seven-byte buffer; the four name bytes are
                            // copied to indexes 3 to 6 further down.
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM11":
                            DevicePID = Encoding.UTF8.GetBytes("0x0D11");
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM30":
                            DevicePID = Encoding.UTF8.GetBytes("0x0D30");
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM50":
                            DevicePID = Encoding.UTF8.GetBytes("0x0D50");
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GK41":
                            DevicePID = Encoding.UTF8.GetBytes("0x0B41");
                            // Sizing StringDesc from the name makes room for longer names. For
                            // example, "GK41_Lite" is 9 characters, so CMD_ExeZip becomes 12 bytes
                            // with the name at indexes 3 to 11.
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GK41_Lite":
                            DevicePID = Encoding.UTF8.GetBytes("0x0B4A");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GK41_STALKER2":
                            DevicePID = Encoding.UTF8.GetBytes("0x3C16");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "Strike_ProZero_Wired":
                            DevicePID = Encoding.UTF8.GetBytes("0xB231");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "Strike_ProZero_Wireless":
                            DevicePID = Encoding.UTF8.GetBytes("0x1620");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GK50_LP":
                            DevicePID = Encoding.UTF8.GetBytes("0x0B5A");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GK50_LPTKL":
                            DevicePID = Encoding.UTF8.GetBytes("0x0B5C");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GK71_Sonic":
                            DevicePID = Encoding.UTF8.GetBytes("0x0B7A");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "STRIKE600":
                            DevicePID = Encoding.UTF8.GetBytes("0xCBB6");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GK50_Elite":
                            DevicePID = Encoding.UTF8.GetBytes("0x0B5B");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GK50_EliteTKL":
                            DevicePID = Encoding.UTF8.GetBytes("0x0B5D");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM20Elite":
                            DevicePID = Encoding.UTF8.GetBytes("0x0D2E");
                            // The name is rewritten before it is measured and before it is encoded
                            // below, so CMD_ExeZip carries "GM20_Elite" (10 bytes, a 13-byte
                            // buffer). The replug handler also matches on this rewritten spelling.
                            bUpdateDevice = "GM20_Elite";
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM41":
                            DevicePID = Encoding.UTF8.GetBytes("0x0D41");
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM41W_Mouse":
                            DevicePID = Encoding.UTF8.GetBytes("0x0D4B");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM41W_Dongle":
                            DevicePID = Encoding.UTF8.GetBytes("0x0D4C");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM41W_STALKER2_Mouse":
                            DevicePID = Encoding.UTF8.GetBytes("0x04E2");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM41W_STALKER2_Dongle":
                            DevicePID = Encoding.UTF8.GetBytes("0x4518");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM31":
                            DevicePID = Encoding.UTF8.GetBytes("0x0D31");
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM31W_Mouse":
                            DevicePID = Encoding.UTF8.GetBytes("0x0D3B");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM31W_Dongle":
                            DevicePID = Encoding.UTF8.GetBytes("0x0D3C");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM51":
                            DevicePID = Encoding.UTF8.GetBytes("0x0D51");
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM51W_Mouse":
                            DevicePID = Encoding.UTF8.GetBytes("0x0D5B");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM51W_Dongle":
                            DevicePID = Encoding.UTF8.GetBytes("0x0D5C");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM60":
                            DevicePID = Encoding.UTF8.GetBytes("0x0D60");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM70_TI":
                            DevicePID = Encoding.UTF8.GetBytes("0x0D7C");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM70_TIWL":
                            DevicePID = Encoding.UTF8.GetBytes("0x0D7B");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM70_ND":
                            DevicePID = Encoding.UTF8.GetBytes("0x0D7A");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GM70_NDWL":
                            DevicePID = Encoding.UTF8.GetBytes("0x0D70");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "VERSA300Elite_Mouse":
                            DevicePID = Encoding.UTF8.GetBytes("0x87CF");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "VERSA300Elite_Dongle":
                            DevicePID = Encoding.UTF8.GetBytes("0x9E22");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        // B922 takes a different route. It builds no buffers and starts no thread
                        // here, because it is excluded from every branch after the switch. It
                        // preselects a language and swaps the update popup for the language popup,
                        // and the language install button then starts the update.
                        case "B922":
                            // Tells Button_Install_LangFWUpdate_Click to read the language back
                            // from the combo box. The B922 close handler clears the flag again.
                            UpdateByMainwindow = true;
                            try
                            {
                                // Maps the stored language code to a combo box index. This table
                                // is the inverse of the one in Button_Install_LangFWUpdate_Click,
                                // so the two must be changed together to keep the same order of 13
                                // entries.
                                switch (B922_Language)
                                {
                                    case "1033":
                                        Combobox_HMI_Language.SelectedIndex = 0;
                                        break;
                                    case "1028":
                                        Combobox_HMI_Language.SelectedIndex = 1;
                                        break;
                                    case "2052":
                                        Combobox_HMI_Language.SelectedIndex = 2;
                                        break;
                                    case "1041":
                                        Combobox_HMI_Language.SelectedIndex = 3;
                                        break;
                                    case "1031":
                                        Combobox_HMI_Language.SelectedIndex = 4;
                                        break;
                                    case "1036":
                                        Combobox_HMI_Language.SelectedIndex = 5;
                                        break;
                                    case "1055":
                                        Combobox_HMI_Language.SelectedIndex = 6;
                                        break;
                                    case "1040":
                                        Combobox_HMI_Language.SelectedIndex = 7;
                                        break;
                                    case "1045":
                                        Combobox_HMI_Language.SelectedIndex = 8;
                                        break;
                                    case "3082":
                                        Combobox_HMI_Language.SelectedIndex = 9;
                                        break;
                                    case "1042":
                                        Combobox_HMI_Language.SelectedIndex = 10;
                                        break;
                                    case "1049":
                                        Combobox_HMI_Language.SelectedIndex = 11;
                                        break;
                                    case "2070":
                                        Combobox_HMI_Language.SelectedIndex = 12;
                                        break;
                                    // Any code not in the table, including an empty one, selects
                                    // index 0, the same entry as "1033".
                                    default:
                                        Combobox_HMI_Language.SelectedIndex = 0;
                                        break;
                                }
                            }
                            catch
                            {

                            }
                            grid_PopMessageFWUpdate.Visibility = Visibility.Hidden;
                            grid_PopMessageLangFWUpdate.Visibility = Visibility.Visible;
                            break;
                        // The gamepad cases fill the buffers like the single-device cases do, but
                        // each one gets its own branch below with its own worker method.
                        case "GamePad_Force_Pro":
                            DevicePID = Encoding.UTF8.GetBytes("0xDDD1");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GamePad_Force_GC300W_Wired":
                            DevicePID = Encoding.UTF8.GetBytes("0x0126");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                        case "GamePad_Force_GC300W_Wireless":
                            DevicePID = Encoding.UTF8.GetBytes("0xC0F0");
                            StringDesc = new byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + StringDesc.Length);
                            break;
                    }

                    // The single-device path. It covers every name that is neither B922 nor one of
                    // the paired or gamepad names. It fills CMD_ExeZip, starts the ExeZip worker,
                    // hides the popup buttons, fills CMD_UpdateFW and starts Illumination.
                    if (bUpdateDevice != "B922" && bUpdateDevice != "GM31W_Mouse/GM31W_Dongle" &&
                        bUpdateDevice != "GM51W_Mouse/GM51W_Dongle" &&
                        bUpdateDevice != "Strike_ProZero_Wired/Strike_ProZero_Wireless" &&
                        bUpdateDevice != "GamePad_Force_Pro" && bUpdateDevice != "GamePad_Force_GC300W_Wired" &&
                        bUpdateDevice != "GamePad_Force_GC300W_Wireless" &&
                        bUpdateDevice != "VERSA300Elite_Mouse/VERSA300Elite_Dongle")
                    {
                        // The name is encoded again here, after any rename in the switch. Its byte
                        // count equals the StringDesc length used for the resize, so the copy
                        // fills the buffer exactly from index 3 to the end.
                        StringDesc = Encoding.UTF8.GetBytes(bUpdateDevice);
                        Array.Copy(StringDesc, 0, DataCenter.CMD_ExeZip, 3, StringDesc.Length);
                        // Byte 2 is a flag: 1 when the system default language ID is 2052, and 0
                        // otherwise.
                        if (Define_Dll.GetSystemDefaultLangID() == 2052)
                        {
                            DataCenter.CMD_ExeZip[2] = 1;
                        }
                        else
                        {
                            DataCenter.CMD_ExeZip[2] = 0;
                        }

                        // CMD_ExeZip is fully written before this thread starts.
                        Thread_ExeZip = new System.Threading.Thread(Illumination_ExeZip);
                        Thread_ExeZip.Start();
                        // The buttons are hidden while the update runs, so the popup cannot be
                        // closed, replugged or reinstalled from here until other code shows them
                        // again.
                        _content_FWUpdate.Text = TryFindResource("T_FWUpdate") as string;
                        Button_Replug_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                        // Makes CMD_UpdateFW two bytes plus the six PID bytes. For GH50 that is 8
                        // bytes, with the text "0x0750" at indexes 2 to 7. The buffer is complete
                        // before Thread_Update starts below.
                        Array.Resize(ref DataCenter.CMD_UpdateFW, 2 + DevicePID.Length);
                        Array.Copy(DevicePID, 0, DataCenter.CMD_UpdateFW, 2, DevicePID.Length);
                        Thread_Update = new System.Threading.Thread(Illumination);
                        Thread_Update.Start();
                    }
                    else if (bUpdateDevice == "GM31W_Mouse/GM31W_Dongle")
                    {
                        // The paired mouse and dongle entries only hide the buttons and start one
                        // combined worker. CMD_ExeZip and CMD_UpdateFW are not written for them.
                        _content_FWUpdate.Text = TryFindResource("T_FWUpdate") as string;
                        Button_Replug_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                        Thread_Update = new System.Threading.Thread(Illumination_GM31W_Both);
                        Thread_Update.Start();
                    }
                    else if (bUpdateDevice == "GM51W_Mouse/GM51W_Dongle")
                    {
                        _content_FWUpdate.Text = TryFindResource("T_FWUpdate") as string;
                        Button_Replug_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                        Thread_Update = new System.Threading.Thread(Illumination_GM51W_Both);
                        Thread_Update.Start();
                    }
                    else if (bUpdateDevice == "VERSA300Elite_Mouse/VERSA300Elite_Dongle")
                    {
                        _content_FWUpdate.Text = TryFindResource("T_FWUpdate") as string;
                        Button_Replug_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                        Thread_Update = new System.Threading.Thread(Illumination_VERSA300ELITE_Both);
                        Thread_Update.Start();
                    }
                    else if (bUpdateDevice == "Strike_ProZero_Wired/Strike_ProZero_Wireless")
                    {
                        _content_FWUpdate.Text = TryFindResource("T_FWUpdate") as string;
                        Button_Replug_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                        Thread_Update = new System.Threading.Thread(Illumination_Strike_Both);
                        Thread_Update.Start();
                    }
                    else if (bUpdateDevice == "GamePad_Force_Pro")
                    {
                        // The same buffer setup as the single-device path, with the gamepad's own
                        // worker.
                        StringDesc = Encoding.UTF8.GetBytes(bUpdateDevice);
                        Array.Copy(StringDesc, 0, DataCenter.CMD_ExeZip, 3, StringDesc.Length);
                        if (Define_Dll.GetSystemDefaultLangID() == 2052)
                        {

                            DataCenter.CMD_ExeZip[2] = 1;
                        }
                        else
                        {
                            DataCenter.CMD_ExeZip[2] = 0;
                        }

                        Thread_ExeZip = new System.Threading.Thread(Illumination_ExeZip);
                        Thread_ExeZip.Start();
                        _content_FWUpdate.Text = TryFindResource("T_FWUpdate") as string;
                        // Unlike the other branches, the text area is hidden here and
                        // GamePad_Update_Hint is moved to row 0 and shown in its place.
                        _content_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Replug_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                        Grid.SetRow(GamePad_Update_Hint, 0);
                        GamePad_Update_Hint.Visibility = Visibility.Visible;
                        Array.Resize(ref DataCenter.CMD_UpdateFW, 2 + DevicePID.Length);
                        Array.Copy(DevicePID, 0, DataCenter.CMD_UpdateFW, 2, DevicePID.Length);
                        Thread_Update = new System.Threading.Thread(Illumination_GamepadForce);
                        Thread_Update.Start();
                    }
                    else if (bUpdateDevice == "GamePad_Force_GC300W_Wired")
                    {
                        // The wired and wireless GC300W share Illumination_GC300W and differ only
                        // in the PID text placed in CMD_UpdateFW ("0x0126" or "0xC0F0").
                        StringDesc = Encoding.UTF8.GetBytes(bUpdateDevice);
                        Array.Copy(StringDesc, 0, DataCenter.CMD_ExeZip, 3, StringDesc.Length);
                        if (Define_Dll.GetSystemDefaultLangID() == 2052)
                        {
                            DataCenter.CMD_ExeZip[2] = 1;
                        }
                        else
                        {
                            DataCenter.CMD_ExeZip[2] = 0;
                        }

                        Thread_ExeZip = new System.Threading.Thread(Illumination_ExeZip);
                        Thread_ExeZip.Start();
                        _content_FWUpdate.Text = TryFindResource("T_FWUpdate") as string;
                        Button_Replug_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                        Array.Resize(ref DataCenter.CMD_UpdateFW, 2 + DevicePID.Length);
                        Array.Copy(DevicePID, 0, DataCenter.CMD_UpdateFW, 2, DevicePID.Length);
                        Thread_Update = new System.Threading.Thread(Illumination_GC300W);
                        Thread_Update.Start();
                    }
                    else if (bUpdateDevice == "GamePad_Force_GC300W_Wireless")
                    {
                        StringDesc = Encoding.UTF8.GetBytes(bUpdateDevice);
                        Array.Copy(StringDesc, 0, DataCenter.CMD_ExeZip, 3, StringDesc.Length);
                        if (Define_Dll.GetSystemDefaultLangID() == 2052)
                        {
                            DataCenter.CMD_ExeZip[2] = 1;
                        }
                        else
                        {
                            DataCenter.CMD_ExeZip[2] = 0;
                        }

                        Thread_ExeZip = new System.Threading.Thread(Illumination_ExeZip);
                        Thread_ExeZip.Start();
                        _content_FWUpdate.Text = TryFindResource("T_FWUpdate") as string;
                        Button_Replug_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                        Array.Resize(ref DataCenter.CMD_UpdateFW, 2 + DevicePID.Length);
                        Array.Copy(DevicePID, 0, DataCenter.CMD_UpdateFW, 2, DevicePID.Length);
                        Thread_Update = new System.Threading.Thread(Illumination_GC300W);
                        Thread_Update.Start();
                    }
                }
                else
                {
                    // Offline state: the close button is hidden and replug is shown. bUpdate keeps
                    // its earlier value, so the replug handler's rescan depends on whether a
                    // previous update set it.
                    _content_FWUpdate.Text = TryFindResource("T_CheckInternet") as string;
                    Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                    Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                    Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                    Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception Description)
            {
                // Logging here means a failure part way through can leave the buttons hidden and a
                // worker thread already started.
                ErrorLogMessagePrint("Button_Install_Click", Description);
            }
        }

        /// <summary>
        /// Hands control to Open_PELRAVELCenter with the mode string "Live Update-Advanced" and
        /// closes the update popup. Any exception is logged.
        /// </summary>
        private void Button_Install_LiveUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Open_PELRAVELCenter("Live Update-Advanced");
                grid_PopMessageFWUpdate.Visibility = Visibility.Hidden;
            }
            catch (Exception Description)
            {
                ErrorLogMessagePrint("Button_Install_LiveUpdate_Click", Description);
            }
        }

        /// <summary>
        /// Hides only the language popup. UpdateByMainwindow stays set and no update starts.
        /// </summary>
        private void Button_Close_LangFWUpdate_Click(object sender, RoutedEventArgs e)
        {
            grid_PopMessageLangFWUpdate.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// Hides the user-account popup and touches no other state.
        /// </summary>
        private void Button_Close_UserAccount_Click(object sender, RoutedEventArgs e)
        {
            grid_PopMessageUserAccount.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Closes the B922 popup, restores the description panel and rescans devices if an update
        /// was started. The order matters: the rescan reads bUpdate and bUpdateDevice before
        /// UpdateByMainwindow is cleared at the end.
        /// </summary>
        private void Button_Close_B922FWUpdate_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the field only drops the reference. It does not stop a thread that is still
            // running.
            Thread_Update = null;
            grid_PopMessageB922FWUpdate.Visibility = Visibility.Hidden;
            // The panel's Tag text acts as a flag: "1" shows Grid_Gear_Description, and any other
            // value hides it. Dispatcher.Invoke runs the delegate synchronously, so it finishes
            // before the rescan block below.
            this.Dispatcher.Invoke((System.Action)(() =>
            {
                if (Grid_Gear_Description.Tag.ToString().Equals("1"))
                {
                    Grid_Gear_Description.Visibility = Visibility.Visible;
                }
                else
                {
                    Grid_Gear_Description.Visibility = Visibility.Hidden;
                }
            }));
            // After an update, a non-empty bUpdateDevice leads to a scan of all USB devices, and
            // an empty one to Detect_MultipleDevice(false). Without an update, the pending device
            // name is just cleared.
            this.Dispatcher.Invoke((System.Action)(() =>
            {
                if (bUpdate == true)
                {
                    if (bUpdateDevice != "")
                    {
                        DetectAllUsbDevice();
                    }
                    else
                    {
                        Detect_MultipleDevice(false);
                    }
                }
                else
                   bUpdateDevice = "";
            }));
            // Resets the flag set for B922, so a later language install click will not read the
            // combo box unless B922 install sets the flag again.
            UpdateByMainwindow = false;
        }

        /// <summary>
        /// Handles the replug button from the offline or update popup. It drops both worker thread
        /// references, hides the popup, restores the description panel from its Tag and, if an
        /// update was started, rescans devices.
        /// </summary>
        private void Button_Replug_Click(object sender, RoutedEventArgs e)
        {
            // Nulling these references does not end the threads; it only releases the fields.
            Thread_Update = null;
            Thread_ExeZip = null;
            grid_PopMessageFWUpdate.Visibility = Visibility.Hidden;
            this.Dispatcher.Invoke((System.Action)(() =>
            {
                if (Grid_Gear_Description.Tag.ToString().Equals("1"))
                {
                    Grid_Gear_Description.Visibility = Visibility.Visible;
                }
                else
                {
                    Grid_Gear_Description.Visibility = Visibility.Hidden;
                }
            }));
            this.Dispatcher.Invoke((System.Action)(() =>
            {
                if(bUpdate == true)
                {
                    if (bUpdateDevice != "")
                    {
                        DetectAllUsbDevice();
                        // After the full scan, some devices also get a USBEvent call with a VID
                        // and PID string and false. The PIDs match the PID text set at install
                        // time; GH50 uses "0x0750" and PID_0750. Devices not listed here get only
                        // the full scan.
                        switch (bUpdateDevice)
                        {
                            case "GH50":
                                {
                                    USBEvent("VID_0DB0&PID_0750", false);
                                    break;
                                }
                            // Matches "GM20_Elite", the spelling Button_Install_Click writes into
                            // bUpdateDevice, not the original "GM20Elite".
                            case "GM20_Elite":
                                {
                                    USBEvent("VID_0DB0&PID_0D2E", false);
                                    break;
                                }
                            case "GM60":
                                {
                                    USBEvent("VID_0D22&PID_0D60", false);
                                    break;
                                }
                            case "GM70_TI":
                                {
                                    USBEvent("VID_0D22&PID_0D7C", false);
                                    break;
                                }
                            case "GM70_TIWL":
                                {
                                    USBEvent("VID_0D22&PID_0D7B", false);
                                    break;
                                }
                            case "GM70_ND":
                                {
                                    USBEvent("VID_0D22&PID_0D7A", false);
                                    break;
                                }
                            case "GM70_NDWL":
                                {
                                    USBEvent("VID_0D22&PID_0D70", false);
                                    break;
                                }
                        }
                    }
                    else
                    {
                        Detect_MultipleDevice(false);
                    }
                }
                else
                    bUpdateDevice = "";
            }));
        }

        /// <summary>
        /// Starts the B922 firmware update from the language popup. When the popup was opened from
        /// the main window, it first turns the chosen combo box index back into a language code. It
        /// then starts the update thread whether or not the network check passes; the check only
        /// decides whether the popups change.
        /// </summary>
        private void Button_Install_LangFWUpdate_Click(object sender, RoutedEventArgs e)
        {
            // When the flag is false, B922_Language keeps its earlier value and the combo box is
            // not read.
            if (UpdateByMainwindow)
            {
                // This is the inverse of the table in Button_Install_Click, with index 0 giving
                // "1033" through index 12 giving "2070". An index outside 0 to 12, such as -1 with
                // nothing selected, matches no case and leaves B922_Language unchanged.
                switch (Combobox_HMI_Language.SelectedIndex)
                {
                    case 0:
                        B922_Language = "1033";
                        break;
                    case 1:
                        B922_Language = "1028";
                        break;
                    case 2:
                        B922_Language = "2052";
                        break;
                    case 3:
                        B922_Language = "1041";
                        break;
                    case 4:
                        B922_Language = "1031";
                        break;
                    case 5:
                        B922_Language = "1036";
                        break;
                    case 6:
                        B922_Language = "1055";
                        break;
                    case 7:
                        B922_Language = "1040";
                        break;
                    case 8:
                        B922_Language = "1045";
                        break;
                    case 9:
                        B922_Language = "3082";
                        break;
                    case 10:
                        B922_Language = "1042";
                        break;
                    case 11:
                        B922_Language = "1049";
                        break;
                    case 12:
                        B922_Language = "2070";
                        break;
                }
            }
            if (GetNetworkStatus())
            {
                // Hides the language popup and any open pop window, and shows the loading image
                // before the worker starts. Invoke runs synchronously, so the UI changes happen
                // before the thread below begins.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    grid_PopMessageLangFWUpdate.Visibility = Visibility.Hidden;
                    if (grid_pop_window.Visibility == Visibility.Visible)
                    {
                        grid_pop_window.Visibility = Visibility.Hidden;
                    }

                    UI_Popup_LoadImage.Visibility = Visibility.Visible;
                }));
                // The update runs on its own thread, so the handler returns and the UI thread
                // stays free while B922_Update works.
                Thread_B922_Update = new System.Threading.Thread(B922_FWUpdate);
                Thread_B922_Update.Start();
            }
            else
            {

                // Offline, the same worker starts, but the language popup stays open and no
                // loading image is shown.
                Thread_B922_Update = new System.Threading.Thread(B922_FWUpdate);
                Thread_B922_Update.Start();
            }
        }

        /// <summary>
        /// The thread entry point for the B922 update. It runs on Thread_B922_Update, not the UI
        /// thread, and passes null to B922_Update on the main window held in
        /// DataCenter._MainWindow.
        /// </summary>
        private void B922_FWUpdate()
        {
            DataCenter._MainWindow.B922_Update(null);
        }

        #endregion
    }
}
