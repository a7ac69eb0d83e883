/*
 * Handles a click on the keyboard entry. It branches on KeyboardType, prepares the device object
 * and settings page for that model, and then either shows the page in Canvas_Main or hands the
 * keyboard to FWUpdate. The GK models driven through Class_Keyboard_GK50LP_All first probe a
 * second VID/PID pair and go straight to FWUpdate if it answers; otherwise they send a 0x12 0x20
 * report, wait for the echo, build OldVersion from the reply and let DevectNewVersion decide
 * NeedUpdate. Device objects and most pages are created once and kept in fields or on DataCenter,
 * so later clicks reuse them, while STRIKE700 pages are rebuilt every time. The STRIKEPRO types
 * move their work to a worker thread; every other branch runs on the calling thread and relies on
 * bShow, which the error popups clear, to decide whether the page is attached at the end.
 */
using HidSharp.Reports.Encodings;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows;
using Newtonsoft.Json;
using System;
using System.Management;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    public partial class MainWindow : UserControl
    {
        #region ---- Keyboard ----
        #region ---- Keyboard Click ----
        /// <summary>
        /// The result is not returned but written to shared state: DeviceType, KeyboardType_temp,
        /// OldVersion, UserControl_DevicePage and, through DevectNewVersion, NeedUpdate.
        /// KeyboardType must already hold the model to open, because it alone selects the branch.
        /// </summary>
        public void Keyboard_Click(object sender, RoutedEventArgs e)
        {
            // An exception from any branch or from the final page swap is caught below and logged.
            // When that happens the page attach at the end is skipped.
            try
            {
                // bShow starts true on every click. Only the branches that open an error or replug
                // popup set it false, and that is what stops the page from being attached at the
                // end.
                bShow = true;
                // DeviceType is set before the branch, so it reads Keyboard even when the branch
                // ends in FWUpdate or a popup.
                DeviceType = EnumDeviceType.Keyboard;
                // Each case sets UserControl_DevicePage and KeyboardType_temp only when the device
                // is opened normally. Branches that call FWUpdate or show a popup do not set them
                // in this method, so they keep the values from an earlier click.
                switch (KeyboardType)
                {
                    // GK80 and GK70 share one device class and one page instance, and only the
                    // value written to KeyboardType_temp differs between the two cases. No
                    // firmware version check is made for them here.
                    case EnumKeyboardType.GK80:
                        // The device object is created lazily and kept in the field, so repeated
                        // clicks reuse the same instance.
                        if (Device_Keyboard_GK7080 == null)
                        {
                            Device_Keyboard_GK7080 = new Class_Keyboard_GK7080();
                        }
                        // The page is kept on DataCenter and built only on the first click; every
                        // later click shows the same instance.
                        if (DataCenter._GK7080 == null)
                        {
                            DataCenter._GK7080 = new UC_GK7080();
                        }
                        // UserControl_DevicePage is what the block at the end of the method adds
                        // to Canvas_Main.
                        UserControl_DevicePage = DataCenter._GK7080;
                        KeyboardType_temp = EnumKeyboardType.GK80;
                        break;
                    // This case matches the GK80 case except for the model recorded in
                    // KeyboardType_temp.
                    case EnumKeyboardType.GK70:
                        if (Device_Keyboard_GK7080 == null)
                        {
                            Device_Keyboard_GK7080 = new Class_Keyboard_GK7080();
                        }
                        if (DataCenter._GK7080 == null)
                        {
                            DataCenter._GK7080 = new UC_GK7080();
                        }
                        UserControl_DevicePage = DataCenter._GK7080;
                        KeyboardType_temp = EnumKeyboardType.GK70;
                        break;
                    // GK50_Elite is the first of the models driven through
                    // Class_Keyboard_GK50LP_All. All of them share the Device_Keyboard_GK50LP_All
                    // object and the DataCenter._GK50LP_All page, so switching between these
                    // models reuses both.
                    case EnumKeyboardType.GK50_Elite:
                        if (Device_Keyboard_GK50LP_All == null)
                        {
                            // The device object has to exist before the next line, because the
                            // probe reads its VID and PID properties.
                            Device_Keyboard_GK50LP_All = new Class_Keyboard_GK50LP_All();
                        }
                        #region ---- Download ----
                        // The _1 VID/PID pair is probed first. A return of exactly 1 skips the
                        // whole version query and calls FWUpdate; any other value falls through to
                        // the normal path.
                        if (HID_Basic.IsDeviceConnect(Device_Keyboard_GK50LP_All.VID_GK50Elite_1, Device_Keyboard_GK50LP_All.PID_GK50Elite_1, 0, 0) == 1)
                        {//Download mode
                            // KeyboardType.ToString() yields the enum member name, here
                            // GK50_Elite, so FWUpdate receives the same name that DevectNewVersion
                            // is given further down.
                            FWUpdate(KeyboardType.ToString());
                        }
                        #endregion ---- Download ----
                        else
                        {
                            // Sync is switched on with this model's own argument before the HID
                            // exchange. Both exits that call FWUpdate later switch it off first,
                            // while the page path leaves it on.
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0B5B");//open sync control, lock phy LED
                            // The handle is opened on the normal VID/PID pair, not on the _1 pair
                            // probed above, and every write and read below goes through it.
                            IntPtr GenericHandle_I = HID_Basic.openMyDevice_Read(Device_Keyboard_GK50LP_All.VID_GK50Elite, Device_Keyboard_GK50LP_All.PID_GK50Elite, 1, 0, 1);
                            // Both reports are 65 bytes long. Byte 0 is left zero, and bytes 1 and
                            // 2 carry the 0x12 0x20 request.
                            byte[] Write_Report_Buf = new byte[65];
                            byte[] Read_Report_Buf = new byte[65];
                            Array.Clear(Write_Report_Buf, 0, 65);
                            Array.Clear(Read_Report_Buf, 0, 65);
                            Write_Report_Buf[1] = (byte)(0x12);
                            Write_Report_Buf[2] = (byte)(0x20);
                            // One write is followed by one read. The reply counts as an answer
                            // only when it echoes 0x12 and 0x20 back in bytes 1 and 2.
                            HID_Basic.WriteDeviceOutput(GenericHandle_I, Write_Report_Buf, 65);
                            HID_Basic.ReadDeviceInput(GenericHandle_I, Read_Report_Buf, 65);
                            // retry_cnt caps the resend loop. The cap is checked after each resend
                            // and before the increment, so the loop ends at the latest on its
                            // 101st pass. That makes up to 102 exchanges in total, with 101 sleeps
                            // of 10 ms, about 1010 ms.
                            int retry_cnt = 0;
                            // The loop leaves as soon as a reply echoes the request. If the cap is
                            // reached first, the loop simply ends and the code below parses
                            // whatever the last read left in the buffer.
                            while (Read_Report_Buf[1] != (byte)(0x12) || Read_Report_Buf[2] != (byte)(0x20))
                            {
                                // The request is rebuilt from a cleared buffer, so each resend has
                                // exactly the same bytes as the first write.
                                Array.Clear(Write_Report_Buf, 0, 65);
                                Write_Report_Buf[1] = (byte)(0x12);
                                Write_Report_Buf[2] = (byte)(0x20);
                                HID_Basic.WriteDeviceOutput(GenericHandle_I, Write_Report_Buf, 65);
                                HID_Basic.ReadDeviceInput(GenericHandle_I, Read_Report_Buf, 65);
                                // The pause comes after each exchange inside the loop, so the
                                // first resend follows the initial read without any delay.
                                Thread.Sleep(10);
                                if (retry_cnt >= 100)
                                {
                                    break;
                                }
                                retry_cnt++;
                            }
                            // Each chosen byte becomes the character with that code, and five of
                            // them form an a.bc.de string. For example, bytes 0x31, 0x30, 0x32,
                            // 0x30, 0x35 at positions 11, 15, 17, 21 and 23 give "1.02.05"; the
                            // bytes in between are not read.
                            OldVersion = Convert.ToChar(Read_Report_Buf[11]).ToString()
                                 + "." + Convert.ToChar(Read_Report_Buf[15]).ToString()
                                 + Convert.ToChar(Read_Report_Buf[17]).ToString()
                                 + "." + Convert.ToChar(Read_Report_Buf[21]).ToString()
                                 + Convert.ToChar(Read_Report_Buf[23]).ToString();
                            // OldVersion is already set when DevectNewVersion runs, and the next
                            // line reads NeedUpdate straight after it, so the call must stay
                            // between the two. The HID-queried GK models pass 3 as the second
                            // argument.
                            DevectNewVersion("GK50_Elite", 3);
                            // When an update is needed the page is not prepared at all, and
                            // FWUpdate takes over with the model name.
                            if (NeedUpdate == true)
                            {
                                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");//close sync control, unlock phy LED
                                FWUpdate(KeyboardType.ToString());
                            }
                            else
                            {
                                // Otherwise the shared page is built once and selected, and
                                // KeyboardType_temp records GK50_Elite as the model it now serves.
                                if (DataCenter._GK50LP_All == null)
                                {
                                    DataCenter._GK50LP_All = new UC_GK50LP_All();
                                }
                                UserControl_DevicePage = DataCenter._GK50LP_All;
                                KeyboardType_temp = EnumKeyboardType.GK50_Elite;
                            }
                        }
                        break;
                    // GK50_LP follows the same flow as GK50_Elite, using the GK50LP VID/PID pairs,
                    // sync argument 0B5A and the model name GK50_LP.
                    case EnumKeyboardType.GK50_LP:
                        if (Device_Keyboard_GK50LP_All == null)
                        {
                            Device_Keyboard_GK50LP_All = new Class_Keyboard_GK50LP_All();
                        }
                        #region ---- Download ----
                        // The probe again uses the _1 pair, VID_GK50LP_1 and PID_GK50LP_1, and a
                        // return of 1 sends the click to FWUpdate.
                        if (HID_Basic.IsDeviceConnect(Device_Keyboard_GK50LP_All.VID_GK50LP_1, Device_Keyboard_GK50LP_All.PID_GK50LP_1, 0, 0) == 1)
                        {//Download mode
                            FWUpdate(KeyboardType.ToString());
                        }
                        #endregion ---- Download ----
                        else
                        {
                            // Sync is switched on before the exchange and switched off only on the
                            // update path below.
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0B5A");//open sync control, lock phy LED
                            // The version query goes to the normal GK50LP pair through this
                            // handle.
                            IntPtr GenericHandle_I = HID_Basic.openMyDevice_Read(Device_Keyboard_GK50LP_All.VID_GK50LP, Device_Keyboard_GK50LP_All.PID_GK50LP, 1, 0, 1);
                            byte[] Write_Report_Buf = new byte[65];
                            byte[] Read_Report_Buf = new byte[65];
                            Array.Clear(Write_Report_Buf, 0, 65);
                            Array.Clear(Read_Report_Buf, 0, 65);
                            Write_Report_Buf[1] = (byte)(0x12);
                            Write_Report_Buf[2] = (byte)(0x20);
                            HID_Basic.WriteDeviceOutput(GenericHandle_I, Write_Report_Buf, 65);
                            HID_Basic.ReadDeviceInput(GenericHandle_I, Read_Report_Buf, 65);
                            int retry_cnt = 0;
                            // The loop is the same as in the GK50_Elite case: at most 101 resends,
                            // each followed by a 10 ms pause.
                            while (Read_Report_Buf[1] != (byte)(0x12) || Read_Report_Buf[2] != (byte)(0x20))
                            {
                                Array.Clear(Write_Report_Buf, 0, 65);
                                Write_Report_Buf[1] = (byte)(0x12);
                                Write_Report_Buf[2] = (byte)(0x20);
                                HID_Basic.WriteDeviceOutput(GenericHandle_I, Write_Report_Buf, 65);
                                HID_Basic.ReadDeviceInput(GenericHandle_I, Read_Report_Buf, 65);
                                Thread.Sleep(10);
                                if (retry_cnt >= 100)
                                {
                                    break;
                                }
                                retry_cnt++;
                            }
                            // OldVersion is assembled from the same five reply positions as for
                            // GK50_Elite.
                            OldVersion = Convert.ToChar(Read_Report_Buf[11]).ToString()
                                 + "." + Convert.ToChar(Read_Report_Buf[15]).ToString()
                                 + Convert.ToChar(Read_Report_Buf[17]).ToString()
                                 + "." + Convert.ToChar(Read_Report_Buf[21]).ToString()
                                 + Convert.ToChar(Read_Report_Buf[23]).ToString();
                            // The model name passed here matches KeyboardType.ToString() for this
                            // case, so the version check and FWUpdate refer to the same name.
                            DevectNewVersion("GK50_LP", 3);
                            if (NeedUpdate == true)
                            {
                                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");//close sync control, unlock phy LED
                                FWUpdate(KeyboardType.ToString());
                            }
                            else
                            {
                                // The shared page is reused if an earlier GK50LP-family click
                                // already created it.
                                if (DataCenter._GK50LP_All == null)
                                {
                                    DataCenter._GK50LP_All = new UC_GK50LP_All();
                                }
                                UserControl_DevicePage = DataCenter._GK50LP_All;
                                KeyboardType_temp = EnumKeyboardType.GK50_LP;
                            }
                        }
                        break;
                    // GK50_LPTKL follows the same flow, with the GK50LPTKL VID/PID pairs, sync
                    // argument 0B5C and the model name GK50_LPTKL.
                    case EnumKeyboardType.GK50_LPTKL:
                        if (Device_Keyboard_GK50LP_All == null)
                        {
                            Device_Keyboard_GK50LP_All = new Class_Keyboard_GK50LP_All();
                        }
                        #region ---- Download ----
                        // The download-mode probe checks the _1 pair for the TKL variant.
                        if (HID_Basic.IsDeviceConnect(Device_Keyboard_GK50LP_All.VID_GK50LPTKL_1, Device_Keyboard_GK50LP_All.PID_GK50LPTKL_1, 0, 0) == 1)
                        {//Download mode
                            FWUpdate(KeyboardType.ToString());
                        }
                        #endregion ---- Download ----
                        else
                        {
                            // Sync is switched on for this variant before its HID exchange.
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0B5C");//open sync control, lock phy LED
                            IntPtr GenericHandle_I = HID_Basic.openMyDevice_Read(Device_Keyboard_GK50LP_All.VID_GK50LPTKL, Device_Keyboard_GK50LP_All.PID_GK50LPTKL, 1, 0, 1);
                            byte[] Write_Report_Buf = new byte[65];
                            byte[] Read_Report_Buf = new byte[65];
                            Array.Clear(Write_Report_Buf, 0, 65);
                            Array.Clear(Read_Report_Buf, 0, 65);
                            Write_Report_Buf[1] = (byte)(0x12);
                            Write_Report_Buf[2] = (byte)(0x20);
                            HID_Basic.WriteDeviceOutput(GenericHandle_I, Write_Report_Buf, 65);
                            HID_Basic.ReadDeviceInput(GenericHandle_I, Read_Report_Buf, 65);
                            int retry_cnt = 0;
                            // If the device never echoes 0x12 0x20, this loop still ends after its
                            // capped number of resends.
                            while (Read_Report_Buf[1] != (byte)(0x12) || Read_Report_Buf[2] != (byte)(0x20))
                            {
                                Array.Clear(Write_Report_Buf, 0, 65);
                                Write_Report_Buf[1] = (byte)(0x12);
                                Write_Report_Buf[2] = (byte)(0x20);
                                HID_Basic.WriteDeviceOutput(GenericHandle_I, Write_Report_Buf, 65);
                                HID_Basic.ReadDeviceInput(GenericHandle_I, Read_Report_Buf, 65);
                                Thread.Sleep(10);
                                if (retry_cnt >= 100)
                                {
                                    break;
                                }
                                retry_cnt++;
                            }
                            OldVersion = Convert.ToChar(Read_Report_Buf[11]).ToString()
                                 + "." + Convert.ToChar(Read_Report_Buf[15]).ToString()
                                 + Convert.ToChar(Read_Report_Buf[17]).ToString()
                                 + "." + Convert.ToChar(Read_Report_Buf[21]).ToString()
                                 + Convert.ToChar(Read_Report_Buf[23]).ToString();
                            // NeedUpdate, read on the next line, decides between FWUpdate and the
                            // shared page.
                            DevectNewVersion("GK50_LPTKL", 3);
                            if (NeedUpdate == true)
                            {
                                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");//close sync control, unlock phy LED
                                FWUpdate(KeyboardType.ToString());
                            }
                            else
                            {
                                // The page is shared with the other GK50LP-family models, and
                                // KeyboardType_temp is what distinguishes GK50_LPTKL.
                                if (DataCenter._GK50LP_All == null)
                                {
                                    DataCenter._GK50LP_All = new UC_GK50LP_All();
                                }
                                UserControl_DevicePage = DataCenter._GK50LP_All;
                                KeyboardType_temp = EnumKeyboardType.GK50_LPTKL;
                            }
                        }
                        break;
                    // GK71_Sonic is handled through the GK50LP-family class as well, with its own
                    // VID/PID pairs, sync argument 0B7A and the model name GK71_Sonic.
                    case EnumKeyboardType.GK71_Sonic:
                        if (Device_Keyboard_GK50LP_All == null)
                        {
                            Device_Keyboard_GK50LP_All = new Class_Keyboard_GK50LP_All();
                        }
                        #region ---- Download ----
                        // A return of 1 from the _1 pair skips the version query and goes straight
                        // to FWUpdate.
                        if (HID_Basic.IsDeviceConnect(Device_Keyboard_GK50LP_All.VID_GK71Sonic_1, Device_Keyboard_GK50LP_All.PID_GK71Sonic_1, 0, 0) == 1)
                        {//Download mode
                            FWUpdate(KeyboardType.ToString());
                        }
                        #endregion ---- Download ----
                        else
                        {
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0B7A");//open sync control, lock phy LED
                            // This handle is opened on the normal GK71Sonic pair and carries the
                            // version request.
                            IntPtr GenericHandle_I = HID_Basic.openMyDevice_Read(Device_Keyboard_GK50LP_All.VID_GK71Sonic, Device_Keyboard_GK50LP_All.PID_GK71Sonic, 1, 0, 1);
                            byte[] Write_Report_Buf = new byte[65];
                            byte[] Read_Report_Buf = new byte[65];
                            Array.Clear(Write_Report_Buf, 0, 65);
                            Array.Clear(Read_Report_Buf, 0, 65);
                            Write_Report_Buf[1] = (byte)(0x12);
                            Write_Report_Buf[2] = (byte)(0x20);
                            HID_Basic.WriteDeviceOutput(GenericHandle_I, Write_Report_Buf, 65);
                            HID_Basic.ReadDeviceInput(GenericHandle_I, Read_Report_Buf, 65);
                            int retry_cnt = 0;
                            while (Read_Report_Buf[1] != (byte)(0x12) || Read_Report_Buf[2] != (byte)(0x20))
                            {
                                Array.Clear(Write_Report_Buf, 0, 65);
                                Write_Report_Buf[1] = (byte)(0x12);
                                Write_Report_Buf[2] = (byte)(0x20);
                                HID_Basic.WriteDeviceOutput(GenericHandle_I, Write_Report_Buf, 65);
                                HID_Basic.ReadDeviceInput(GenericHandle_I, Read_Report_Buf, 65);
                                Thread.Sleep(10);
                                if (retry_cnt >= 100)
                                {
                                    break;
                                }
                                retry_cnt++;
                            }
                            // The version string is built the same way, so a reply cut short by
                            // the retry cap yields characters from whatever the last read left.
                            OldVersion = Convert.ToChar(Read_Report_Buf[11]).ToString()
                                 + "." + Convert.ToChar(Read_Report_Buf[15]).ToString()
                                 + Convert.ToChar(Read_Report_Buf[17]).ToString()
                                 + "." + Convert.ToChar(Read_Report_Buf[21]).ToString()
                                 + Convert.ToChar(Read_Report_Buf[23]).ToString();
                            // After this call, NeedUpdate decides whether the keyboard goes to
                            // FWUpdate or to the shared page.
                            DevectNewVersion("GK71_Sonic", 3);
                            if (NeedUpdate == true)
                            {
                                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");//close sync control, unlock phy LED
                                FWUpdate(KeyboardType.ToString());
                            }
                            else
                            {
                                if (DataCenter._GK50LP_All == null)
                                {
                                    DataCenter._GK50LP_All = new UC_GK50LP_All();
                                }
                                UserControl_DevicePage = DataCenter._GK50LP_All;
                                KeyboardType_temp = EnumKeyboardType.GK71_Sonic;
                            }
                        }
                        break;
                    // GK50 uses its own device class and page and, like GK80 and GK70, opens
                    // without any firmware check.
                    case EnumKeyboardType.GK50:
                        if (Device_Keyboard_GK50 == null)
                        {
                            Device_Keyboard_GK50 = new Class_Keyboard_GK50();
                        }
                        if (DataCenter._GK50 == null)
                        {
                            // The page is created once on DataCenter and reused on later clicks.
                            DataCenter._GK50 = new UC_GK50();
                        }
                        UserControl_DevicePage = DataCenter._GK50;
                        KeyboardType_temp = EnumKeyboardType.GK50;
                        break;
                    // GK41 follows the GK50LP-family flow with the GK41 VID/PID pairs, sync
                    // argument 0B41 and the model name GK41.
                    case EnumKeyboardType.GK41:
                        if (Device_Keyboard_GK50LP_All == null)
                        {
                            Device_Keyboard_GK50LP_All = new Class_Keyboard_GK50LP_All();
                        }
                        #region ---- Download ----
                        // The probe uses VID_GK41_1 and PID_GK41_1.
                        if (HID_Basic.IsDeviceConnect(Device_Keyboard_GK50LP_All.VID_GK41_1, Device_Keyboard_GK50LP_All.PID_GK41_1, 0, 0) == 1)
                        {//Download mode
                            FWUpdate(KeyboardType.ToString());
                        }
                        #endregion ---- Download ----
                        else
                        {
                            // Sync is switched on here and switched off again only before
                            // FWUpdate.
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0B41");//open sync control, lock phy LED
                            IntPtr GenericHandle_I = HID_Basic.openMyDevice_Read(Device_Keyboard_GK50LP_All.VID_GK41, Device_Keyboard_GK50LP_All.PID_GK41, 1, 0, 1);
                            byte[] Write_Report_Buf = new byte[65];
                            byte[] Read_Report_Buf = new byte[65];
                            Array.Clear(Write_Report_Buf, 0, 65);
                            Array.Clear(Read_Report_Buf, 0, 65);
                            Write_Report_Buf[1] = (byte)(0x12);
                            Write_Report_Buf[2] = (byte)(0x20);
                            HID_Basic.WriteDeviceOutput(GenericHandle_I, Write_Report_Buf, 65);
                            HID_Basic.ReadDeviceInput(GenericHandle_I, Read_Report_Buf, 65);
                            int retry_cnt = 0;
                            // This loop waits for the echo of bytes 1 and 2, bounded by retry_cnt.
                            while (Read_Report_Buf[1] != (byte)(0x12) || Read_Report_Buf[2] != (byte)(0x20))
                            {
                                Array.Clear(Write_Report_Buf, 0, 65);
                                Write_Report_Buf[1] = (byte)(0x12);
                                Write_Report_Buf[2] = (byte)(0x20);
                                HID_Basic.WriteDeviceOutput(GenericHandle_I, Write_Report_Buf, 65);
                                HID_Basic.ReadDeviceInput(GenericHandle_I, Read_Report_Buf, 65);
                                Thread.Sleep(10);
                                if (retry_cnt >= 100)
                                {
                                    break;
                                }
                                retry_cnt++;
                            }
                            OldVersion = Convert.ToChar(Read_Report_Buf[11]).ToString()
                                 + "." + Convert.ToChar(Read_Report_Buf[15]).ToString()
                                 + Convert.ToChar(Read_Report_Buf[17]).ToString()
                                 + "." + Convert.ToChar(Read_Report_Buf[21]).ToString()
                                 + Convert.ToChar(Read_Report_Buf[23]).ToString();
                            // The model name matches KeyboardType.ToString(), which FWUpdate
                            // receives on the next lines.
                            DevectNewVersion("GK41", 3);
                            if (NeedUpdate == true)
                            {
                                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");//close sync control, unlock phy LED
                                FWUpdate(KeyboardType.ToString());
                            }
                            else
                            {
                                if (DataCenter._GK50LP_All == null)
                                {
                                    DataCenter._GK50LP_All = new UC_GK50LP_All();
                                }
                                UserControl_DevicePage = DataCenter._GK50LP_All;
                                KeyboardType_temp = EnumKeyboardType.GK41;
                            }
                        }
                        break;
                    // GK41_Lite follows the GK41 flow but makes no sync call: nothing is switched
                    // on before the exchange, and nothing is switched off before FWUpdate.
                    case EnumKeyboardType.GK41_Lite:
                        if (Device_Keyboard_GK50LP_All == null)
                        {
                            Device_Keyboard_GK50LP_All = new Class_Keyboard_GK50LP_All();
                        }
                        #region ---- Download ----
                        // The probe uses the Lite variant's _1 pair, and a return of 1 goes
                        // straight to FWUpdate.
                        if (HID_Basic.IsDeviceConnect(Device_Keyboard_GK50LP_All.VID_GK41Lite_1, Device_Keyboard_GK50LP_All.PID_GK41Lite_1, 0, 0) == 1)
                        {//Download mode
                            FWUpdate(KeyboardType.ToString());
                        }
                        #endregion ---- Download ----
                        else
                        {
                            // With no sync call first, the report exchange starts right after the
                            // download-mode probe.
                            IntPtr GenericHandle_I = HID_Basic.openMyDevice_Read(Device_Keyboard_GK50LP_All.VID_GK41Lite, Device_Keyboard_GK50LP_All.PID_GK41Lite, 1, 0, 1);
                            byte[] Write_Report_Buf = new byte[65];
                            byte[] Read_Report_Buf = new byte[65];
                            Array.Clear(Write_Report_Buf, 0, 65);
                            Array.Clear(Read_Report_Buf, 0, 65);
                            Write_Report_Buf[1] = (byte)(0x12);
                            Write_Report_Buf[2] = (byte)(0x20);
                            HID_Basic.WriteDeviceOutput(GenericHandle_I, Write_Report_Buf, 65);
                            HID_Basic.ReadDeviceInput(GenericHandle_I, Read_Report_Buf, 65);
                            int retry_cnt = 0;
                            // This loop has the same echo condition and the same cap as the other
                            // GK models.
                            while (Read_Report_Buf[1] != (byte)(0x12) || Read_Report_Buf[2] != (byte)(0x20))
                            {
                                Array.Clear(Write_Report_Buf, 0, 65);
                                Write_Report_Buf[1] = (byte)(0x12);
                                Write_Report_Buf[2] = (byte)(0x20);
                                HID_Basic.WriteDeviceOutput(GenericHandle_I, Write_Report_Buf, 65);
                                HID_Basic.ReadDeviceInput(GenericHandle_I, Read_Report_Buf, 65);
                                Thread.Sleep(10);
                                if (retry_cnt >= 100)
                                {
                                    break;
                                }
                                retry_cnt++;
                            }
                            OldVersion = Convert.ToChar(Read_Report_Buf[11]).ToString()
                                 + "." + Convert.ToChar(Read_Report_Buf[15]).ToString()
                                 + Convert.ToChar(Read_Report_Buf[17]).ToString()
                                 + "." + Convert.ToChar(Read_Report_Buf[21]).ToString()
                                 + Convert.ToChar(Read_Report_Buf[23]).ToString();
                            // The model name GK41_Lite selects the firmware that DevectNewVersion
                            // compares OldVersion against.
                            DevectNewVersion("GK41_Lite", 3);
                            if (NeedUpdate == true)
                            {
                                // FWUpdate is called directly, because this case set up no sync
                                // state that would need undoing.
                                FWUpdate(KeyboardType.ToString());
                            }
                            else
                            {
                                // The shared GK50LP-family page is reused, and KeyboardType_temp
                                // records GK41_Lite.
                                if (DataCenter._GK50LP_All == null)
                                {
                                    DataCenter._GK50LP_All = new UC_GK50LP_All();
                                }
                                UserControl_DevicePage = DataCenter._GK50LP_All;
                                KeyboardType_temp = EnumKeyboardType.GK41_Lite;
                            }
                        }
                        break;
                    // GK41_STALKER2 queries the version like the other GK models and, like
                    // GK41_Lite, makes no sync call. After the version check it never calls
                    // FWUpdate; an outdated firmware ends in a popup instead.
                    case EnumKeyboardType.GK41_STALKER2:
                        if (Device_Keyboard_GK50LP_All == null)
                        {
                            Device_Keyboard_GK50LP_All = new Class_Keyboard_GK50LP_All();
                        }
                        #region ---- Download ----
                        // Only the download-mode probe on the _1 pair can still lead to FWUpdate
                        // for this model.
                        if (HID_Basic.IsDeviceConnect(Device_Keyboard_GK50LP_All.VID_GK41_1_STALKER2, Device_Keyboard_GK50LP_All.PID_GK41_1_STALKER2, 0, 0) == 1)
                        {//Download mode
                            FWUpdate(KeyboardType.ToString());
                        }
                        #endregion ---- Download ----
                        else
                        {
                            // The version query goes to the normal STALKER2 pair.
                            IntPtr GenericHandle_I = HID_Basic.openMyDevice_Read(Device_Keyboard_GK50LP_All.VID_GK41_STALKER2, Device_Keyboard_GK50LP_All.PID_GK41_STALKER2, 1, 0, 1);
                            byte[] Write_Report_Buf = new byte[65];
                            byte[] Read_Report_Buf = new byte[65];
                            Array.Clear(Write_Report_Buf, 0, 65);
                            Array.Clear(Read_Report_Buf, 0, 65);
                            Write_Report_Buf[1] = (byte)(0x12);
                            Write_Report_Buf[2] = (byte)(0x20);
                            HID_Basic.WriteDeviceOutput(GenericHandle_I, Write_Report_Buf, 65);
                            HID_Basic.ReadDeviceInput(GenericHandle_I, Read_Report_Buf, 65);
                            int retry_cnt = 0;
                            while (Read_Report_Buf[1] != (byte)(0x12) || Read_Report_Buf[2] != (byte)(0x20))
                            {
                                Array.Clear(Write_Report_Buf, 0, 65);
                                Write_Report_Buf[1] = (byte)(0x12);
                                Write_Report_Buf[2] = (byte)(0x20);
                                HID_Basic.WriteDeviceOutput(GenericHandle_I, Write_Report_Buf, 65);
                                HID_Basic.ReadDeviceInput(GenericHandle_I, Read_Report_Buf, 65);
                                Thread.Sleep(10);
                                if (retry_cnt >= 100)
                                {
                                    break;
                                }
                                retry_cnt++;
                            }
                            OldVersion = Convert.ToChar(Read_Report_Buf[11]).ToString()
                                 + "." + Convert.ToChar(Read_Report_Buf[15]).ToString()
                                 + Convert.ToChar(Read_Report_Buf[17]).ToString()
                                 + "." + Convert.ToChar(Read_Report_Buf[21]).ToString()
                                 + Convert.ToChar(Read_Report_Buf[23]).ToString();
                            // NeedUpdate after this call chooses between the refusal popup and the
                            // shared page.
                            DevectNewVersion("GK41_STALKER2", 3);
                            if (NeedUpdate == true)
                            {
                                // When the method runs on the UI thread, Dispatcher.Invoke
                                // executes this delegate at once. bShow is therefore already false
                                // when the end of the method checks it, and no page is attached.
                                Dispatcher.Invoke(new Action(() =>
                                {
                                    UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                                    // The popup text comes from this resource key. The as cast
                                    // leaves it null if the key is missing or does not hold a
                                    // string.
                                    string font_string = TryFindResource("T_String_CheckDeviceStatus") as string;
                                    _content_FWUpdate.Text = font_string;
                                    grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                    // Of the four popup buttons, only the replug button stays
                                    // visible.
                                    Button_Install_FWUpdate.Visibility = Visibility.Hidden;//disable
                                    Button_Close_FWUpdate.Visibility = Visibility.Hidden;//disable
                                    Button_Replug_FWUpdate.Visibility = Visibility.Visible;//enable
                                    Button_Install_LiveUpdate.Visibility = Visibility.Hidden;//disable
                                    // The update flags are reset, so this refused check leaves
                                    // NeedUpdate, bUpdate and bUpdateDevice cleared rather than
                                    // pointing at the skipped update.
                                    bUpdate = NeedUpdate = false;
                                    bUpdateDevice = "";
                                    bShow = false;
                                    DataCenter._MainWindow.ProgramLogMessagePrint("GK41_STALKER2 FW Not Support!");
                                }));
                            }
                            else
                            {
                                // With current firmware, STALKER2 opens the same shared page as
                                // the other GK50LP-family models.
                                if (DataCenter._GK50LP_All == null)
                                {
                                    DataCenter._GK50LP_All = new UC_GK50LP_All();
                                }
                                UserControl_DevicePage = DataCenter._GK50LP_All;
                                KeyboardType_temp = EnumKeyboardType.GK41_STALKER2;
                            }
                        }
                        break;
                    // GK50_EliteTKL follows the GK50_Elite flow with its TKL VID/PID pairs, sync
                    // argument 0B5D and the model name GK50_EliteTKL.
                    case EnumKeyboardType.GK50_EliteTKL:
                        if (Device_Keyboard_GK50LP_All == null)
                        {
                            Device_Keyboard_GK50LP_All = new Class_Keyboard_GK50LP_All();
                        }
                        #region ---- Download ----
                        // A return of 1 from the _1 pair goes straight to FWUpdate.
                        if (HID_Basic.IsDeviceConnect(Device_Keyboard_GK50LP_All.VID_GK50EliteTKL_1, Device_Keyboard_GK50LP_All.PID_GK50EliteTKL_1, 0, 0) == 1)
                        {//Download mode
                            FWUpdate(KeyboardType.ToString());
                        }
                        #endregion ---- Download ----
                        else
                        {
                            // Sync is switched on before the exchange and switched off only on the
                            // update path.
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0B5D");//open sync control, lock phy LED
                            IntPtr GenericHandle_I = HID_Basic.openMyDevice_Read(Device_Keyboard_GK50LP_All.VID_GK50EliteTKL, Device_Keyboard_GK50LP_All.PID_GK50EliteTKL, 1, 0, 1);
                            byte[] Write_Report_Buf = new byte[65];
                            byte[] Read_Report_Buf = new byte[65];
                            Array.Clear(Write_Report_Buf, 0, 65);
                            Array.Clear(Read_Report_Buf, 0, 65);
                            Write_Report_Buf[1] = (byte)(0x12);
                            Write_Report_Buf[2] = (byte)(0x20);
                            HID_Basic.WriteDeviceOutput(GenericHandle_I, Write_Report_Buf, 65);
                            HID_Basic.ReadDeviceInput(GenericHandle_I, Read_Report_Buf, 65);
                            int retry_cnt = 0;
                            // The echo wait here is bounded in the same way as for the other GK
                            // models.
                            while (Read_Report_Buf[1] != (byte)(0x12) || Read_Report_Buf[2] != (byte)(0x20))
                            {
                                Array.Clear(Write_Report_Buf, 0, 65);
                                Write_Report_Buf[1] = (byte)(0x12);
                                Write_Report_Buf[2] = (byte)(0x20);
                                HID_Basic.WriteDeviceOutput(GenericHandle_I, Write_Report_Buf, 65);
                                HID_Basic.ReadDeviceInput(GenericHandle_I, Read_Report_Buf, 65);
                                Thread.Sleep(10);
                                if (retry_cnt >= 100)
                                {
                                    break;
                                }
                                retry_cnt++;
                            }
                            OldVersion = Convert.ToChar(Read_Report_Buf[11]).ToString()
                                 + "." + Convert.ToChar(Read_Report_Buf[15]).ToString()
                                 + Convert.ToChar(Read_Report_Buf[17]).ToString()
                                 + "." + Convert.ToChar(Read_Report_Buf[21]).ToString()
                                 + Convert.ToChar(Read_Report_Buf[23]).ToString();
                            // DevectNewVersion compares the firmware for GK50_EliteTKL using the
                            // OldVersion set just above.
                            DevectNewVersion("GK50_EliteTKL", 3);
                            if (NeedUpdate == true)
                            {
                                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");//close sync control, unlock phy LED
                                FWUpdate(KeyboardType.ToString());
                            }
                            else
                            {
                                if (DataCenter._GK50LP_All == null)
                                {
                                    DataCenter._GK50LP_All = new UC_GK50LP_All();
                                }
                                // The shared page is selected, and KeyboardType_temp records
                                // GK50_EliteTKL.
                                UserControl_DevicePage = DataCenter._GK50LP_All;
                                KeyboardType_temp = EnumKeyboardType.GK50_EliteTKL;
                            }
                        }
                        break;
                    // STRIKE600 has no download-mode probe. Its version comes from ReadREV, called
                    // with the same argument given to the sync call, instead of the raw 0x12 0x20
                    // exchange.
                    case EnumKeyboardType.STRIKE600:
                        if (Device_Keyboard_GK50LP_All == null)
                        {
                            Device_Keyboard_GK50LP_All = new Class_Keyboard_GK50LP_All();
                        }
                        #region ---- Not Download ----
                        // The sync call runs before ReadREV, matching the order used by the GK
                        // models.
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "CBB6");//open sync control, lock phy LED
                        OldVersion = Device_Keyboard_GK50LP_All.ReadREV("CBB6");
                        // The second argument here is 1, where the HID-queried GK models pass 3.
                        DevectNewVersion("STRIKE600", 1);
                        // An outdated firmware switches sync off and goes to FWUpdate; otherwise
                        // the shared GK50LP-family page opens with STRIKE600 recorded.
                        if (NeedUpdate == true)
                        {
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");//close sync control, unlock phy LED
                            FWUpdate(KeyboardType.ToString());
                        }
                        else
                        {
                            if (DataCenter._GK50LP_All == null)
                            {
                                DataCenter._GK50LP_All = new UC_GK50LP_All();
                            }
                            UserControl_DevicePage = DataCenter._GK50LP_All;
                            KeyboardType_temp = EnumKeyboardType.STRIKE600;
                        }
                        #endregion
                        break;
                    // The device object is prepared here, then the work moves to a worker thread
                    // so the click returns at once. The loading image is shown first, and this
                    // method never attaches a page for this type.
                    case EnumKeyboardType.STRIKEPRO_Keyboard:
                        if (Device_Keyboard_Strike == null)
                        {
                            Device_Keyboard_Strike = new Class_Keyboard_PELRAVELProtocol();
                        }
                        #region ---- Download ----
                        this.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                        // Each click replaces Thread_Keyboard with a new thread started at
                        // AboveNormal priority, so the field only holds the latest one.
                        this.Thread_Keyboard = new Thread(new ThreadStart(this.keyboard_Click_event_StrikePro))
                        {
                            Priority = ThreadPriority.AboveNormal
                        };
                        this.Thread_Keyboard.Start();
                        #endregion
                        break;
                    // STRIKEPRO_Dongle works like STRIKEPRO_Keyboard but runs
                    // keyboard_Click_event_StrikePro_Dongle, and it does not create
                    // Device_Keyboard_Strike in this case.
                    case EnumKeyboardType.STRIKEPRO_Dongle:
                        #region ---- Download ----
                        this.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                        this.Thread_Keyboard = new Thread(new ThreadStart(this.keyboard_Click_event_StrikePro_Dongle))
                        {
                            Priority = ThreadPriority.AboveNormal
                        };
                        this.Thread_Keyboard.Start();
                        #endregion
                        break;
                    // The STRIKE700 object is reached through DataCenter._MainWindow rather than
                    // through this instance. OpenDevice and GetFWVersion are called first, so
                    // CurrentVersion and the version bytes are read afterwards.
                    case EnumKeyboardType.STRIKE700_Keyboard:
                        DataCenter._MainWindow.Device_Keyboard_Strike700.OpenDevice();
                        DataCenter._MainWindow.Device_Keyboard_Strike700.GetFWVersion();
                        // OldVersion is copied before any check, so it is set even when the
                        // connection test below fails.
                        OldVersion = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentVersion;
                        ProgramLogMessagePrint("current FW version : " + DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentVersion);
                        // The firmware is refused when the device is not connected or both version
                        // bytes are zero. A single zero byte is accepted, so Cur_Version_L = 5
                        // with Cur_Version_H = 0 passes here.
                        if (DataCenter._MainWindow.Device_Keyboard_Strike700._is_connected == false
                            || (DataCenter._MainWindow.Device_Keyboard_Strike700.Cur_Version_L == 0 && DataCenter._MainWindow.Device_Keyboard_Strike700.Cur_Version_H == 0))
                        {
                            {//Not support this FW.
                                // This shows the same refusal popup as the GK41_STALKER2 case with
                                // a STRIKE700 log line, and it clears bShow so that no page is
                                // shown.
                                Dispatcher.Invoke(new Action(() =>
                                {
                                    UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                                    string font_string = TryFindResource("T_String_CheckDeviceStatus") as string;
                                    _content_FWUpdate.Text = font_string;
                                    grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                    Button_Install_FWUpdate.Visibility = Visibility.Hidden;//disable
                                    Button_Close_FWUpdate.Visibility = Visibility.Hidden;//disable
                                    Button_Replug_FWUpdate.Visibility = Visibility.Visible;//enable
                                    Button_Install_LiveUpdate.Visibility = Visibility.Hidden;//disable
                                    bUpdate = NeedUpdate = false;
                                    bUpdateDevice = "";
                                    bShow = false;
                                    DataCenter._MainWindow.ProgramLogMessagePrint("STRIKE700 FW Not Support!");
                                }));
                            }
                        }
                        else
                        {
                            // The layout flag selects the firmware name, US or UK, that
                            // DevectNewVersion compares against.
                            if (DataCenter._MainWindow.Device_Keyboard_Strike700._is_UK == false)
                            {
                                DevectNewVersion("STRIKE700_US", 1);
                            }
                            if (DataCenter._MainWindow.Device_Keyboard_Strike700._is_UK == true)
                            {
                                DevectNewVersion("STRIKE700_UK", 1);
                            }
                            // An outdated STRIKE700 is not sent to FWUpdate; a popup shows the
                            // text stored under its resource key, with only the replug button
                            // visible. Unlike the refusal popup, it leaves NeedUpdate, bUpdate and
                            // bUpdateDevice as DevectNewVersion left them, and it does not touch
                            // Button_Install_LiveUpdate.
                            if (NeedUpdate == true)
                            {
                                Dispatcher.Invoke(new Action(() =>
                                {
                                    UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                                    string font_string = TryFindResource("T_String_DeviceWConnectMouseIncludeCable") as string;
                                    _content_FWUpdate.Text = font_string;
                                    grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                    Button_Install_FWUpdate.Visibility = Visibility.Hidden;//disable
                                    Button_Close_FWUpdate.Visibility = Visibility.Hidden;//disable
                                    Button_Replug_FWUpdate.Visibility = Visibility.Visible;//enable
                                    bShow = false;
                                }));
                            }
                            else
                            {
                                // Each click builds a fresh page for the detected layout instead
                                // of reusing a cached one. Both layouts record STRIKE700_Keyboard
                                // in KeyboardType_temp.
                                if (DataCenter._MainWindow.Device_Keyboard_Strike700._is_UK == false)
                                {
                                    DataCenter._STRIKE700 = new UC_Keyboard_STRIKE700();
                                    UserControl_DevicePage = DataCenter._STRIKE700;
                                    KeyboardType_temp = EnumKeyboardType.STRIKE700_Keyboard;
                                }
                                if (DataCenter._MainWindow.Device_Keyboard_Strike700._is_UK == true)
                                {
                                    DataCenter._STRIKE700_UK = new UC_Keyboard_STRIKE700_UK();
                                    UserControl_DevicePage = DataCenter._STRIKE700_UK;
                                    KeyboardType_temp = EnumKeyboardType.STRIKE700_Keyboard;
                                }
                            }
                            // Battery polling is switched off on every connected path, whichever
                            // of the page or the update popup was chosen.
                            DataCenter._MainWindow.bIsSTRIKE700_BatteryPolling = false;
                        }
                        break;
                    // The dongle variant opens the dongle first, then the device, then reads the
                    // version and logs it.
                    case EnumKeyboardType.STRIKE700_Dongle:
                        DataCenter._MainWindow.Device_Keyboard_Strike700.OpenDongle_Keyboard();
                        DataCenter._MainWindow.Device_Keyboard_Strike700.OpenDevice();
                        DataCenter._MainWindow.Device_Keyboard_Strike700.GetFWVersion();
                        ProgramLogMessagePrint("current FW version : " + DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentVersion);
                        // This check is stricter than the keyboard case: both version bytes must
                        // be non-zero. Cur_Version_L = 5 with Cur_Version_H = 0 is accepted for
                        // the keyboard but refused here. No OldVersion is set and no
                        // DevectNewVersion comparison is made.
                        if (DataCenter._MainWindow.Device_Keyboard_Strike700._is_connected == true
                            && DataCenter._MainWindow.Device_Keyboard_Strike700.Cur_Version_L != 0 && DataCenter._MainWindow.Device_Keyboard_Strike700.Cur_Version_H != 0)
                        {
                            // A fresh STRIKE700 page is used without checking the layout flag, and
                            // battery polling is switched off only when the page opens.
                            DataCenter._STRIKE700 = new UC_Keyboard_STRIKE700();
                            UserControl_DevicePage = DataCenter._STRIKE700;
                            KeyboardType_temp = EnumKeyboardType.STRIKE700_Dongle;
                            DataCenter._MainWindow.bIsSTRIKE700_BatteryPolling = false;
                        }
                        else
                        {
                            {//Not support this FW.
                                // The refusal popup clears bShow and the update flags just as in
                                // the keyboard case.
                                Dispatcher.Invoke(new Action(() =>
                                {
                                    UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                                    string font_string = TryFindResource("T_String_CheckDeviceStatus") as string;
                                    _content_FWUpdate.Text = font_string;
                                    grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                    Button_Install_FWUpdate.Visibility = Visibility.Hidden;//disable
                                    Button_Close_FWUpdate.Visibility = Visibility.Hidden;//disable
                                    Button_Replug_FWUpdate.Visibility = Visibility.Visible;//enable
                                    Button_Install_LiveUpdate.Visibility = Visibility.Hidden;//disable
                                    bUpdate = NeedUpdate = false;
                                    bUpdateDevice = "";
                                    bShow = false;
                                    DataCenter._MainWindow.ProgramLogMessagePrint("STRIKE700 FW Not Support!");
                                }));
                            }
                        }
                        break;
                }
                // The page swap runs only when no popup has cleared bShow, and never for the
                // STRIKEPRO types, which were handed to worker threads.
                if (bShow == true && KeyboardType != EnumKeyboardType.STRIKEPRO_Keyboard && KeyboardType != EnumKeyboardType.STRIKEPRO_Dongle)
                {
                    // Clearing first leaves exactly one device page in Canvas_Main. It also
                    // detaches a cached page before it is added again, since WPF throws when an
                    // element that already has a parent is added.
                    Canvas_Main.Children.Clear();
                    Canvas_Main.Children.Add(UserControl_DevicePage);
                    // The popup grid is made visible only after the page is in place.
                    grid_pop_window.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                // The error is logged with the method name and nothing is rethrown, so the handler
                // returns normally.
                ErrorLogMessagePrint("Keyboard_Click", ex);
            }
        }
        #endregion
        #endregion ---- Keyboard ----
    }
}
