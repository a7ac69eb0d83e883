/*
 * Handles a click on a mouse entry: it reads the currently selected MouseType, decides whether
 * that device needs a firmware update, and either starts the update, shows a message popup, or
 * prepares the device's settings page. Most branches talk to the device directly over HID. They
 * send a 65-byte request, retry until the reply echoes it, build OldVersion from reply bytes, call
 * DevectNewVersion, and then branch on NeedUpdate. Settings pages are created once and cached in
 * DataCenter fields so later clicks reuse them. Some models instead hand their work to a
 * background thread held in Thread_Mouse. The shared fields bShow and UserControl_DevicePage
 * decide, in the block at the end, whether the chosen page is placed into Canvas_Main and the
 * pop-up window shown.
 */
using CS_CommonAPI;
using RawInput_dll;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.IO;
using System.Threading;
using System.Windows.Input;
using Newtonsoft.Json;
using System.Windows.Interop;
using GongSolutions.Wpf.DragDrop;
namespace UC_Gaming_Gear
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Works from the MouseType field, not from sender. The only use of sender is in the
        /// GM60/GM70 branch, which needs it to find the hosting window handle. Each model branch
        /// ends in one of four states: FWUpdate was called, a message popup was shown with bShow
        /// set to false, UserControl_DevicePage and MouseType_temp were set for the page, or a
        /// thread was started. Every branch leaves OldVersion and NeedUpdate holding the last
        /// values it computed.
        /// </summary>
        public void Mouse_Click(object sender, RoutedEventArgs e)
        {
            // This outer try catches what the per-branch try blocks do not cover. That includes
            // the thread-starting branches, the shared setup above the switch, and the canvas
            // update at the end. Any of these failures is logged under the plain "Mouse_Click"
            // tag.
            try
            {
                ProgramLogMessagePrint(" Mouse_Click   : " + MouseType.ToString());
                // The GM51W dongle shows its loading image here, before any setup runs. Its branch
                // below sets the same visibility again before starting its worker thread.
                if (MouseType == EnumMouseType.GM51W_Dongle)
                {
                    this.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                }
                #region Slider
                // Reset on every click. Branches that replace the page with a message popup set it
                // to false, and the final block adds the page only while it is still true. A
                // branch that starts an update or a thread leaves it as set here.
                bShow = true;
                // Marks the current device category as a mouse before the model-specific work
                // begins.
                DeviceType = EnumDeviceType.Mouse;
                // A fresh DPI slider style object replaces the previous one in DataCenter on every
                // click. This happens whichever model is chosen and before any device is
                // contacted.
                DataCenter._Slider_Style_MouseDPI = new UC_Slider_Style_MouseDPI();

                switch (MouseType)
                {
                    // The five GM60/GM70 variants share one code path, one device object
                    // (Device_Mouse_GM6070) and one cached page (UC_GM6070). MouseType_temp
                    // records which of the five was actually chosen.
                    case EnumMouseType.GM60:
                    case EnumMouseType.GM70_ND:
                    case EnumMouseType.GM70_TI:
                    case EnumMouseType.GM70_NDWL:
                    case EnumMouseType.GM70_TIWL:
                        {
                            try
                            {
                                // The power flag is copied from the device object before
                                // processDeviceConnectionChanged runs. GM6070_Power therefore
                                // holds the state from before the simulated arrival below.
                                GM6070_Power = DataCenter._MainWindow.Device_Mouse_GM6070.bPowerOn;
                                // Feeds the static GM6070 class the DBCC_DEVICEARRIVAL event code,
                                // as if a device had just arrived. This lets it rescan and refresh
                                // its state before the version is read.
                                Class_Mouse_GM6070.processDeviceConnectionChanged(new IntPtr(DataCenter.DBCC_DEVICEARRIVAL), 0);
                                // Finds the Win32 window behind the clicked element. If sender is
                                // not a Visual inside an HwndSource-backed window, hwndSource is
                                // null, and the AddHook call throws into the catch below.
                                hwndSource = PresentationSource.FromVisual(sender as Visual) as HwndSource;
                                // Installs this window's WndProc as a message hook on that source,
                                // so window messages reach WndProc from here on.
                                hwndSource.AddHook(new HwndSourceHook(this.WndProc));
                                // Report monitoring is turned on only after the hook is installed.
                                // WndProc is therefore already in place for the handle passed
                                // here.
                                Class_Mouse_GM6070.monitorInfoReport(hwndSource.Handle, true);
                                // OldVersion must be assigned before DevectNewVersion runs, and
                                // NeedUpdate is read only after it. The same order applies in
                                // every branch that checks versions.
                                OldVersion = DataCenter._MainWindow.Device_Mouse_GM6070.Version;
                                DevectNewVersion(MouseType.ToString(), 1);
                                if (NeedUpdate)
                                {
                                    FWUpdate(MouseType.ToString());
                                }
                                else
                                {
                                    // The page is built on the first visit only. Later clicks
                                    // reuse the same UC_GM6070 instance from DataCenter, so
                                    // whatever state that control holds carries over.
                                    if (DataCenter._GM6070 == null)
                                    {
                                        DataCenter._GM6070 = new UC_GM6070();
                                    }

                                    UserControl_DevicePage = DataCenter._GM6070;
                                    // MouseType_temp is set only on the page path. When an update
                                    // is started instead, it keeps the value from the previous
                                    // click.
                                    MouseType_temp = MouseType;
                                }
                            }
                            catch (Exception ex)
                            {
                                ErrorLogMessagePrint("Mouse_Click - GM6070", ex);
                            }
                            break;
                        }
                    case EnumMouseType.GM50:
                        try
                        {
                            // The device object is created lazily on this instance, but the data
                            // read below goes through DataCenter._MainWindow. Both refer to the
                            // same object only when DataCenter._MainWindow points at this window.
                            if (Device_Mouse_GM50 == null)
                            {
                                Device_Mouse_GM50 = new Class_Mouse_GM50();
                            }

                            // Get_Device_Data runs first so that the Version property read on the
                            // next line is filled in from the device.
                            DataCenter._MainWindow.Device_Mouse_GM50.Get_Device_Data();
                            OldVersion = DataCenter._MainWindow.Device_Mouse_GM50.Version;
                            DevectNewVersion("GM50", 1);
                            if (NeedUpdate)
                            {
                                FWUpdate(MouseType.ToString());
                            }
                            else
                            {
                                if (DataCenter._GM50 == null)
                                {
                                    DataCenter._GM50 = new UC_GM50();
                                }
                                UserControl_DevicePage = DataCenter._GM50;
                                MouseType_temp = EnumMouseType.GM50;
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLogMessagePrint("Mouse_Click - GM50", ex);
                        }
                        break;
                    // GM30 reads its version with the raw HID request/echo protocol also used by
                    // GM41 and GM31. It does not call a device-class method for this.
                    case EnumMouseType.GM30:
                        try
                        {
                            if (Device_Mouse_GM30 == null)
                            {
                                Device_Mouse_GM30 = new Class_Mouse_GM30();
                            }

                            // A return value of 1 for the alternate VID/PID pair (the _1 fields)
                            // sends the flow straight to FWUpdate. No version is read in that
                            // case.
                            if (HID_Basic.IsDeviceConnect(Device_Mouse_GM30.VID_GM30_1, Device_Mouse_GM30.PID_GM30_1, 0, 0) == 1)
                            {
                                FWUpdate(MouseType.ToString());
                            }
                            else
                            {
                                // The request and reply buffers are 65 bytes. Index 0 stays zero,
                                // and the request code sits in bytes 1 and 2.
                                IntPtr Dev_1;
                                byte[] byteArray_OUT = new byte[65];
                                byte[] byteArray_IN = new byte[65];
                                Array.Clear(byteArray_OUT, 0x00, 65);
                                Array.Clear(byteArray_IN, 0x00, 65);
                                byteArray_OUT[0x01] = 0x12;
                                byteArray_OUT[0x02] = 0x20;

                                // Opens the device by its normal VID/PID with the fixed arguments
                                // 0x01, 0, 0x01. The handle is then used for one write and at
                                // least one read.
                                Dev_1 = HID_Basic.openMyDevice_Read(Device_Mouse_GM30.VID_GM30, Device_Mouse_GM30.PID_GM30, 0x01, 0, 0x01);
                                HID_Basic.WriteDeviceOutput(Dev_1, byteArray_OUT, 65);
                                HID_Basic.ReadDeviceInput(Dev_1, byteArray_IN, 65);

                                // Retries until reply bytes 1 and 2 echo the request, 0x12 and
                                // 0x20. Each retry resends, reads and sleeps 10 ms. UpdateCount is
                                // tested before it is incremented, so up to 101 retries happen,
                                // about a second of sleeping alone. If no echo arrives, the loop
                                // gives up and the version below is built from whatever the last
                                // read left.
                                int UpdateCount = 0;
                                while ((byteArray_IN[0x01] != 0x12) || (byteArray_IN[0x02] != 0x20))
                                {
                                    Array.Clear(byteArray_OUT, 0x00, 65);
                                    byteArray_OUT[0x01] = 0x12;
                                    byteArray_OUT[0x02] = 0x20;
                                    HID_Basic.WriteDeviceOutput(Dev_1, byteArray_OUT, 65);
                                    HID_Basic.ReadDeviceInput(Dev_1, byteArray_IN, 65);
                                    Thread.Sleep(10);
                                    if (UpdateCount >= 100) break;
                                    UpdateCount++;
                                }
                                // Each of the five reply bytes is turned into one character and
                                // joined as X.YY.ZZ. For example, if bytes 0x0b, 0x0f, 0x11, 0x15
                                // and 0x17 hold the characters '1','2','3','4','5', OldVersion
                                // becomes "1.23.45".
                                OldVersion = Convert.ToChar(byteArray_IN[0x0b]).ToString() + "."
                                           + Convert.ToChar(byteArray_IN[0x0f]).ToString() + Convert.ToChar(byteArray_IN[0x11]).ToString() + "."
                                           + Convert.ToChar(byteArray_IN[0x15]).ToString() + Convert.ToChar(byteArray_IN[0x17]).ToString();
                                // Passes the model key "GM30" with the second argument 3. That is
                                // the same value used by the other models whose version string is
                                // built this way.
                                DevectNewVersion("GM30", 3);
                                if (NeedUpdate)
                                {
                                    FWUpdate(MouseType.ToString());
                                }
                                else
                                {
                                    if (DataCenter._GM30 == null)
                                    {
                                        DataCenter._GM30 = new UC_GM30();
                                    }
                                    UserControl_DevicePage = DataCenter._GM30;
                                    MouseType_temp = EnumMouseType.GM30;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLogMessagePrint("Mouse_Click - GM30", ex);
                        }
                        break;
                    // GM20 does no version check at all. It only makes sure the device object and
                    // the cached page exist, then selects the page.
                    case EnumMouseType.GM20:
                        {
                            try
                            {
                                if (Device_Mouse_GM20 == null)
                                {
                                    Device_Mouse_GM20 = new Class_Mouse_GM20();
                                }

                                if (DataCenter._GM20 == null)
                                {
                                    DataCenter._GM20 = new UC_GM20();
                                }
                                UserControl_DevicePage = DataCenter._GM20;
                                MouseType_temp = EnumMouseType.GM20;
                            }
                            catch (Exception ex)
                            {
                                ErrorLogMessagePrint("Mouse_Click - GM20", ex);
                            }
                        }
                        break;
                    case EnumMouseType.GM11:
                        {
                            try
                            {
                                if (Device_Mouse_GM11 == null)
                                {
                                    Device_Mouse_GM11 = new Class_Mouse_GM11();
                                }

                                if (HID_Basic.IsDeviceConnect(Device_Mouse_GM11.VID_GM11_1, Device_Mouse_GM11.PID_GM11_1, 0, 0) == 1)
                                {
                                    FWUpdate(MouseType.ToString());
                                }
                                else
                                {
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
                                        if (DataCenter._GM11 == null)
                                        {
                                            DataCenter._GM11 = new UC_GM11();
                                        }
                                        UserControl_DevicePage = DataCenter._GM11;
                                        MouseType_temp = EnumMouseType.GM11;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                ErrorLogMessagePrint("Mouse_Click - GM11", ex);
                            }
                        }
                        break;
                    // GM08 has no device object here. Only the page is created and selected.
                    case EnumMouseType.GM08:
                        {
                            try
                            {
                                if (DataCenter._GM08 == null)
                                {
                                    DataCenter._GM08 = new UC_GM08();
                                }

                                UserControl_DevicePage = DataCenter._GM08;
                                MouseType_temp = EnumMouseType.GM08;
                            }
                            catch (Exception ex)
                            {
                                ErrorLogMessagePrint("Mouse_Click - GM08", ex);
                            }
                        }
                        break;
                    // DM07 reuses the GM08 page instance, and only MouseType_temp records that
                    // DM07 was chosen. Code that needs to tell the two apart must read
                    // MouseType_temp rather than check the page type.
                    case EnumMouseType.DM07:
                        {
                            try
                            {
                                if (DataCenter._GM08 == null)
                                {
                                    DataCenter._GM08 = new UC_GM08();
                                }

                                UserControl_DevicePage = DataCenter._GM08;
                                MouseType_temp = EnumMouseType.DM07;
                            }
                            catch (Exception ex)
                            {
                                ErrorLogMessagePrint("Mouse_Click - DM07", ex);
                            }
                        }
                        break;
                    case EnumMouseType.GM20Elite:
                        {
                            try
                            {
                                if (Device_Mouse_GM20Elite == null)
                                {
                                    Device_Mouse_GM20Elite = new Class_Mouse_GM20Elite();
                                }
                                // The firmware version arrives as a 16-bit value through the out
                                // parameter.
                                DataCenter._MainWindow.Device_Mouse_GM20Elite.ReadFWVersion_Static(out ushort Value);
                                // Formatted as four uppercase hex digits with leading zeros. For
                                // example, 0x0123 becomes "0123" and 0xAB becomes "00AB".
                                OldVersion = Value.ToString("X4");
                                DevectNewVersion("GM20Elite", 1);

                                if (NeedUpdate)
                                {
                                    // 確保裝置 Close後才Open, 避免Invalidhandle
                                    Device_Mouse_GM20Elite = null;
                                    FWUpdate(MouseType.ToString());
                                }
                                else
                                {
                                    if (DataCenter._GM20Elite == null)
                                    {
                                        DataCenter._GM20Elite = new UC_GM20Elite();
                                    }
                                    UserControl_DevicePage = DataCenter._GM20Elite;
                                    MouseType_temp = EnumMouseType.GM20Elite;
                                }

                            }
                            catch (Exception ex)
                            {
                                ErrorLogMessagePrint("Mouse_Click - GM20Elite", ex);
                            }

                        }
                        break;
                    // GM41 uses the same request/echo version protocol and the same X.YY.ZZ string
                    // layout as GM30. It differs only in its VID/PID fields and its page type,
                    // UC_GM41_New.
                    case EnumMouseType.GM41:
                        {
                            try
                            {
                                if (Device_Mouse_GM41 == null)
                                {
                                    Device_Mouse_GM41 = new Class_Mouse_GM41();
                                }

                                // As with GM30, the alternate VID/PID pair (_1) means the device
                                // should go straight to FWUpdate without a version read.
                                if (HID_Basic.IsDeviceConnect(Device_Mouse_GM41.VID_GM41_1, Device_Mouse_GM41.PID_GM41_1, 0, 0) == 1)
                                {
                                    FWUpdate(MouseType.ToString());
                                }
                                else
                                {
                                    IntPtr Dev_1;
                                    byte[] byteArray_OUT = new byte[65];
                                    byte[] byteArray_IN = new byte[65];
                                    Array.Clear(byteArray_OUT, 0x00, 65);
                                    Array.Clear(byteArray_IN, 0x00, 65);
                                    byteArray_OUT[0x01] = 0x12;
                                    byteArray_OUT[0x02] = 0x20;

                                    // Same open arguments as the GM30 branch, using the GM41
                                    // normal IDs.
                                    Dev_1 = HID_Basic.openMyDevice_Read(Device_Mouse_GM41.VID_GM41, Device_Mouse_GM41.PID_GM41, 0x01, 0, 0x01);
                                    HID_Basic.WriteDeviceOutput(Dev_1, byteArray_OUT, 65);
                                    HID_Basic.ReadDeviceInput(Dev_1, byteArray_IN, 65);

                                    int UpdateCount = 0;
                                    // Same retry rule as GM30: up to 101 resends 10 ms apart,
                                    // waiting for 0x12 0x20 in bytes 1 and 2.
                                    while ((byteArray_IN[0x01] != 0x12) || (byteArray_IN[0x02] != 0x20))
                                    {
                                        Array.Clear(byteArray_OUT, 0x00, 65);
                                        byteArray_OUT[0x01] = 0x12;
                                        byteArray_OUT[0x02] = 0x20;
                                        HID_Basic.WriteDeviceOutput(Dev_1, byteArray_OUT, 65);
                                        HID_Basic.ReadDeviceInput(Dev_1, byteArray_IN, 65);
                                        Thread.Sleep(10);
                                        if (UpdateCount >= 100) break;
                                        UpdateCount++;
                                    }

                                    OldVersion = Convert.ToChar(byteArray_IN[0x0b]).ToString() + "."
                                            + Convert.ToChar(byteArray_IN[0x0f]).ToString() + Convert.ToChar(byteArray_IN[0x11]).ToString() + "."
                                            + Convert.ToChar(byteArray_IN[0x15]).ToString() + Convert.ToChar(byteArray_IN[0x17]).ToString();
                                    DevectNewVersion("GM41", 3);
                                    if (NeedUpdate)
                                    {
                                        FWUpdate(MouseType.ToString());
                                    }
                                    else
                                    {
                                        if (DataCenter._GM41 == null)
                                        {
                                            DataCenter._GM41 = new UC_GM41_New();
                                        }
                                        UserControl_DevicePage = DataCenter._GM41;
                                        MouseType_temp = EnumMouseType.GM41;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                ErrorLogMessagePrint("Mouse_Click - GM41", ex);
                            }
                        }
                        break;
                    // The wired and wireless GM41W variants share one path. The connected ID, not
                    // MouseType, picks the page variant. A small file under GearPath remembers the
                    // last seen mouse and dongle versions, so the two can be compared across
                    // clicks and replugs.
                    case EnumMouseType.GM41Wired:
                    case EnumMouseType.GM41Wireless:
                        {
                            try
                            {
                                if (Device_Mouse_GM41W == null)
                                {
                                    Device_Mouse_GM41W = new Class_Mouse_GM41W();
                                }
                                bool mouseFW_Status = false; //true->mouse FW
                                bool dongle_Status = false; //true-->有dongle FW
                                int GM41W_FW_Status = 0; //紀錄 Mouse FW & Dongle FW
                                int tempDongleFW = 0;
                                int tempMouseFw = 0;
                                if (Device_Mouse_GM41W.IsDeviceConnect() == true)//只有hid有連接才會操作到以下的功能
                                {
                                    // Both buffers are 65 bytes. The request code sits in byte 1.
                                    IntPtr device;
                                    byte[] byteArray_OUT = new byte[65];
                                    byte[] byteArray_IN = new byte[65];
                                    Array.Clear(byteArray_OUT, 0x00, 65);
                                    Array.Clear(byteArray_IN, 0x00, 65);
                                    byteArray_OUT[0x01] = 0xF5;     //發送指令 0xF5 取得是滑鼠還是 Dongle 的 FW
                                    // The mouse ID is tried first and the dongle ID second. At
                                    // most one status flag becomes true. If neither opens, device
                                    // stays IntPtr.Zero and both flags stay false.
                                    if ((device = HID_Basic.openMyDevice_Read(0x0DB0, 0x0D4B, 0x01, 0x0000, 0x01)) != IntPtr.Zero)
                                    {
                                        mouseFW_Status = true;
                                    }
                                    else if ((device = HID_Basic.openMyDevice_Read(0x0DB0, 0x0D4C, 0x01, 0x0000, 0x01)) != IntPtr.Zero)
                                    {
                                        dongle_Status = true;
                                    }

                                    HID_Basic.WriteDeviceOutput(device, byteArray_OUT, 65);     //發送指令
                                    HID_Basic.ReadDeviceInput(device, byteArray_IN, 65);        //讀取回傳
                                    int UpdateCount = 0;
                                    // Unlike the 0x12/0x20 loops, this one only reads again
                                    // without resending. It waits for byte 1 to echo 0xF5, for at
                                    // most 101 extra reads, 10 ms apart.
                                    while (byteArray_IN[1] != 0xF5)//開始發送指令與接收回傳
                                    {
                                        HID_Basic.ReadDeviceInput(device, byteArray_IN, 65);
                                        Thread.Sleep(10);
                                        if (UpdateCount >= 100) break;
                                        UpdateCount++;
                                    }
                                    // The 16-bit value from bytes 3 (high) and 2 (low) is printed
                                    // in hex and then parsed as decimal. For example, bytes 0x01,
                                    // 0x23 give 0x0123, then "123", then 123. If the hex text
                                    // contains a letter A–F, Convert.ToInt32 throws, and the catch
                                    // below logs "Mouse_Click - GM41W".
                                    int showDongleFwBin = Convert.ToInt32(string.Format("{0:X}", (byteArray_IN[3] << 8) + byteArray_IN[2]));
                                    // Scans every line of DataCenter.List_FileContent as
                                    // comma-separated fields. The last line whose first field is
                                    // "GM41W" sets GM41W_FW_Status, and it stays 0 when no line
                                    // matches. DataCenter.Array_StrValue is overwritten on each
                                    // line, so it ends holding the last line's fields.
                                    foreach (string sLine in DataCenter.List_FileContent)
                                    {
                                        DataCenter.Array_StrValue = sLine.Split(',');
                                        if (DataCenter.Array_StrValue[0] == "GM41W")
                                        {
                                            GM41W_FW_Status = Convert.ToInt32(DataCenter.Array_StrValue[1]);
                                        }
                                    }
                                    if (File.Exists(GearPath + @"GM41WIRELESS\GM41WIRELESS_FwVer"))
                                    {
                                        using (StreamReader sr = new StreamReader(GearPath + @"GM41WIRELESS\GM41WIRELESS_FwVer"))
                                        {
                                            tempMouseFw = Convert.ToInt32(sr.ReadLine());
                                            tempDongleFW = Convert.ToInt32(sr.ReadLine());
                                            sr.Close();
                                        }
                                    }
                                    else//檔案不存在,創建資料夾,建立
                                    {
                                        // Only the folder is created here. The file itself is
                                        // created by the OpenOrCreate stream that follows.
                                        Directory.CreateDirectory(GearPath + "GM41WIRELESS");
                                    }
                                    // Writes back both stored versions after updating the one for
                                    // the side that is connected now. Neither value changes when
                                    // neither device opened.
                                    using (FileStream fs = new FileStream(GearPath + @"GM41WIRELESS\GM41WIRELESS_FwVer", FileMode.OpenOrCreate))
                                    {
                                        using (StreamWriter sw = new StreamWriter(fs))
                                        {
                                            if (mouseFW_Status == true)
                                            {
                                                // Example: the file holds mouse=120, dongle=110, and
                                                // the mouse now reports 115. Because 120 > 115, the
                                                // dongle entry is reset to 0, and the file becomes
                                                // 115 then 0.
                                                if (tempMouseFw > showDongleFwBin)//檔案存在 MOUSE判斷過去檔案與此次判斷大小,查看此次是dongle or MOUSE比較新,將dongle檔案清零
                                                {
                                                    tempDongleFW = 0;
                                                }
                                                tempMouseFw = showDongleFwBin;
                                            }
                                            else if (dongle_Status == true)
                                            {
                                                // Mirror of the mouse case. If the stored dongle
                                                // value is newer than what the dongle reports now,
                                                // the stored mouse value is reset to 0 before the
                                                // dongle value is replaced.
                                                if (tempDongleFW > showDongleFwBin)//檔案存在 DONGLE判斷過去檔案與此次判斷大小,查看此次是dongle or MOUSE比較新,將MOUSE檔案清零
                                                {
                                                    tempMouseFw = 0;
                                                }
                                                tempDongleFW = showDongleFwBin;
                                            }
                                            sw.WriteLine(tempMouseFw);
                                            sw.WriteLine(tempDongleFW);
                                        }
                                        fs.Close();
                                    }
                                    // A listed target version of 0 means no entry. Example: the
                                    // list holds GM41W,130 and the device reports 120, so 130 >
                                    // 120 starts the update for whichever side is connected. A
                                    // reported 130 or higher falls through to the page checks.
                                    if (GM41W_FW_Status != 0 && GM41W_FW_Status > showDongleFwBin) //有 Maximum FW ver, mouse & dongle use same FW
                                    {
                                        if (mouseFW_Status == true)
                                        {
                                            FWUpdate("GM41W_Mouse");
                                        }
                                        else if (dongle_Status == true)
                                        {
                                            FWUpdate("GM41W_Dongle");
                                        }
                                    }
                                    else if (mouseFW_Status == true)
                                    {
                                        if (DataCenter._GM41W == null)
                                        {
                                            DataCenter._GM41W = new UC_GM41W_New();
                                        }

                                        UserControl_DevicePage = DataCenter._GM41W;
                                        MouseType_temp = EnumMouseType.GM41Wired;
                                    }
                                    else if (tempDongleFW > tempMouseFw)
                                    {
                                        bShow = false;
                                        // tempMouseFw is 0 when no mouse value was ever stored or
                                        // when the dongle branch above just reset it.
                                        if (tempMouseFw == 0)
                                        {
                                            _content_FWUpdate.Text = (string)TryFindResource("T_String_GM41WCheckMouse");
                                        }
                                        else
                                        {
                                            _content_FWUpdate.Text = (string)TryFindResource("T_String_GM41WUpdateMouse");
                                        }
                                        // Only the replug button stays usable on this popup. The
                                        // install and close buttons are hidden.
                                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                    }
                                    else
                                    {
                                        // Dongle connected and not older than the stored mouse
                                        // version: the same page is opened, but tagged as the
                                        // wireless variant.
                                        if (DataCenter._GM41W == null)
                                        {
                                            DataCenter._GM41W = new UC_GM41W_New();
                                        }
                                        UserControl_DevicePage = DataCenter._GM41W;
                                        MouseType_temp = EnumMouseType.GM41Wireless;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                ErrorLogMessagePrint("Mouse_Click - GM41W", ex);
                            }
                        }
                        break;
                    // Same flow as GM41W, but with its own mouse and dongle IDs, its own line key
                    // "GM41W_STALKER2" and its own version file. It also differs in how the target
                    // version is compared, below.
                    case EnumMouseType.GM41Wired_STALKER2:
                    case EnumMouseType.GM41Wireless_STALKER2:
                        {
                            try
                            {
                                if (Device_Mouse_GM41W_STALKER2 == null)
                                {
                                    Device_Mouse_GM41W_STALKER2 = new Class_Mouse_GM41W_STALKER2();
                                }
                                bool mouseFW_Status = false; //true->mouse FW
                                bool dongle_Status = false; //true-->有dongle FW
                                int GM41W_FW_Status = 0; //紀錄 Mouse FW & Dongle FW
                                int tempDongleFW = 0;
                                int tempMouseFw = 0;

                                if (Device_Mouse_GM41W_STALKER2.IsDeviceConnect() == true)
                                {
                                    IntPtr device;
                                    byte[] byteArray_OUT = new byte[65];
                                    byte[] byteArray_IN = new byte[65];
                                    Array.Clear(byteArray_OUT, 0x00, 65);
                                    Array.Clear(byteArray_IN, 0x00, 65);
                                    byteArray_OUT[0x01] = 0xF5;
                                    // The mouse ID is again tried before the dongle ID, so a mouse
                                    // that opens wins even if the dongle is also present.
                                    if ((device = HID_Basic.openMyDevice_Read(0x0DB0, 0x04E2, 0x01, 0x0000, 0x01)) != IntPtr.Zero)
                                    {
                                        mouseFW_Status = true;
                                    }
                                    else if ((device = HID_Basic.openMyDevice_Read(0x0DB0, 0x4518, 0x01, 0x0000, 0x01)) != IntPtr.Zero)
                                    {
                                        dongle_Status = true;
                                    }
                                    HID_Basic.WriteDeviceOutput(device, byteArray_OUT, 65);
                                    HID_Basic.ReadDeviceInput(device, byteArray_IN, 65);
                                    int UpdateCount = 0;
                                    while (byteArray_IN[1] != 0xF5)
                                    {
                                        HID_Basic.ReadDeviceInput(device, byteArray_IN, 65);
                                        Thread.Sleep(10);
                                        if (UpdateCount >= 100) break;
                                        UpdateCount++;
                                    }
                                    // Same hex-digits-read-as-decimal conversion as the GM41W
                                    // branch. For example, bytes 0x10, 0x02 give 0x0210 and so
                                    // 210.
                                    int showDongleFwBin = Convert.ToInt32(string.Format("{0:X}", (byteArray_IN[3] << 8) + byteArray_IN[2]));
                                    foreach (string sLine in DataCenter.List_FileContent)
                                    {
                                        DataCenter.Array_StrValue = sLine.Split(',');
                                        if (DataCenter.Array_StrValue[0] == "GM41W_STALKER2")
                                        {
                                            GM41W_FW_Status = Convert.ToInt32(DataCenter.Array_StrValue[1]);
                                        }
                                    }
                                    if (File.Exists(GearPath + @"GM41WIRELESS\GM41WIRELESS_STALKER2_FwVer"))
                                    {
                                        using (StreamReader sr = new StreamReader(GearPath + @"GM41WIRELESS\GM41WIRELESS_STALKER2_FwVer"))
                                        {
                                            tempMouseFw = Convert.ToInt32(sr.ReadLine());
                                            tempDongleFW = Convert.ToInt32(sr.ReadLine());
                                            sr.Close();
                                        }
                                    }
                                    else//檔案不存在,創建資料夾,建立
                                    {
                                        Directory.CreateDirectory(GearPath + "GM41WIRELESS");
                                    }
                                    // The stored mouse and dongle values are updated with exactly
                                    // the same rules as the GM41W file.
                                    using (FileStream fs = new FileStream(GearPath + @"GM41WIRELESS\GM41WIRELESS_STALKER2_FwVer", FileMode.OpenOrCreate))
                                    {
                                        using (StreamWriter sw = new StreamWriter(fs))
                                        {
                                            if (mouseFW_Status == true)
                                            {
                                                if (tempMouseFw > showDongleFwBin)
                                                {
                                                    tempDongleFW = 0;
                                                }
                                                tempMouseFw = showDongleFwBin;
                                            }
                                            else if (dongle_Status == true)
                                            {
                                                if (tempDongleFW > showDongleFwBin)
                                                {
                                                    tempMouseFw = 0;
                                                }
                                                tempDongleFW = showDongleFwBin;
                                            }
                                            sw.WriteLine(tempMouseFw);
                                            sw.WriteLine(tempDongleFW);
                                        }
                                        fs.Close();
                                    }
                                    // This uses != where GM41W uses >, so any difference from a
                                    // nonzero listed version, higher or lower, leads to the
                                    // device-status popup instead of an update. Because the click
                                    // handler already runs on the UI thread, Dispatcher.Invoke
                                    // runs the lambda at once.
                                    if (GM41W_FW_Status != 0 && GM41W_FW_Status != showDongleFwBin)
                                    {
                                        this.Dispatcher.Invoke(new Action(() =>
                                        {
                                            // The loading image is hidden here and the live-update
                                            // button is hidden too. Without this, the loading
                                            // image would stay on top of the message.
                                            UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                                            _content_FWUpdate.Text = (string)TryFindResource("T_String_CheckDeviceStatus");
                                            grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                            Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                                            Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                            Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                                            bShow = false;
                                            DataCenter._MainWindow.ProgramLogMessagePrint("GM41W_STALKER2 FW Support!");
                                        }));
                                    }
                                    else if (mouseFW_Status == true)
                                    {
                                        if (DataCenter._GM41W_STALKER2 == null)
                                        {
                                            DataCenter._GM41W_STALKER2 = new UC_GM41W_New_STALKER2();
                                        }

                                        UserControl_DevicePage = DataCenter._GM41W_STALKER2;
                                        MouseType_temp = EnumMouseType.GM41Wired_STALKER2;
                                    }
                                    else if (tempDongleFW > tempMouseFw)
                                    {
                                        bShow = false;
                                        if (tempMouseFw == 0)
                                        {
                                            _content_FWUpdate.Text = (string)TryFindResource("T_String_GM41WCheckMouse");
                                        }
                                        else
                                        {
                                            _content_FWUpdate.Text = (string)TryFindResource("T_String_GM41WUpdateMouse");
                                        }
                                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                        Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                                    }
                                    else
                                    {
                                        if (DataCenter._GM41W_STALKER2 == null)
                                        {
                                            DataCenter._GM41W_STALKER2 = new UC_GM41W_New_STALKER2();
                                        }
                                        UserControl_DevicePage = DataCenter._GM41W_STALKER2;
                                        MouseType_temp = EnumMouseType.GM41Wireless_STALKER2;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                ErrorLogMessagePrint("Mouse_Click - GM41W_STALKER2", ex);
                            }
                        }
                        break;
                    // The three GM31 variants share the device object, the page instance and one
                    // try/catch. The inner switch separates the wired mouse, the wireless mouse
                    // and the dongle. Each variant first calls SetMysticLightSync with its own
                    // code and waits 200 ms before opening HID handles. Most exits call it again
                    // with an empty string.
                    case EnumMouseType.GM31:
                    case EnumMouseType.GM31W_Mouse:
                    case EnumMouseType.GM31W_Dongle:
                        {
                            try
                            {
                                if (Device_Mouse_GM31_GM31W == null)
                                {
                                    Device_Mouse_GM31_GM31W = new Class_Mouse_GM31_GM31W();
                                }
                                switch (MouseType)
                                {
                                    case EnumMouseType.GM31:
                                        // When the alternate ID is present, FWUpdate runs and
                                        // break leaves the inner switch. The NeedUpdate check
                                        // below is therefore skipped.
                                        if (HID_Basic.IsDeviceConnect(Device_Mouse_GM31_GM31W.VID_GM31_1, Device_Mouse_GM31_GM31W.PID_GM31_1, 0, 0) == 1)
                                        {
                                            FWUpdate(MouseType.ToString());
                                            break;
                                        }
                                        else
                                        {
                                            // The light-sync call is made before any HID traffic,
                                            // followed by a 200 ms pause. The update path below
                                            // calls it again with an empty string before FWUpdate.
                                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D31");
                                            Thread.Sleep(200);
                                            IntPtr Dev_1;
                                            byte[] byteArray_OUT = new byte[65];
                                            byte[] byteArray_IN = new byte[65];
                                            Array.Clear(byteArray_OUT, 0x00, 65);
                                            Array.Clear(byteArray_IN, 0x00, 65);
                                            byteArray_OUT[0x01] = 0x12;
                                            byteArray_OUT[0x02] = 0x20;

                                            Dev_1 = HID_Basic.openMyDevice_Read(Device_Mouse_GM31_GM31W.VID_GM31, Device_Mouse_GM31_GM31W.PID_GM31, 0x01, 0, 0x01);
                                            HID_Basic.WriteDeviceOutput(Dev_1, byteArray_OUT, 65);
                                            HID_Basic.ReadDeviceInput(Dev_1, byteArray_IN, 65);

                                            int UpdateCount = 0;
                                            // Same 0x12/0x20 echo loop as GM30, with up to 101
                                            // retries 10 ms apart.
                                            while ((byteArray_IN[0x01] != 0x12) || (byteArray_IN[0x02] != 0x20))
                                            {
                                                Array.Clear(byteArray_OUT, 0x00, 65);
                                                byteArray_OUT[0x01] = 0x12;
                                                byteArray_OUT[0x02] = 0x20;
                                                HID_Basic.WriteDeviceOutput(Dev_1, byteArray_OUT, 65);
                                                HID_Basic.ReadDeviceInput(Dev_1, byteArray_IN, 65);
                                                Thread.Sleep(10);
                                                if (UpdateCount >= 100) break;
                                                UpdateCount++;
                                            }
                                            OldVersion = Convert.ToChar(byteArray_IN[0x0b]).ToString() + "."
                                                       + Convert.ToChar(byteArray_IN[0x0f]).ToString() + Convert.ToChar(byteArray_IN[0x11]).ToString() + "."
                                                       + Convert.ToChar(byteArray_IN[0x15]).ToString() + Convert.ToChar(byteArray_IN[0x17]).ToString();
                                            DevectNewVersion("GM31", 3);
                                        }

                                        // NeedUpdate is read here only after DevectNewVersion has
                                        // run, because the alternate pair leaves the switch right
                                        // after FWUpdate.
                                        if (NeedUpdate)
                                        {
                                            // Light sync is cleared only on the update path. The
                                            // page path leaves the value set before the version
                                            // read.
                                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                                            FWUpdate(MouseType.ToString());
                                        }
                                        else
                                        {
                                            if (DataCenter._GM31_GM31W == null)
                                            {
                                                DataCenter._GM31_GM31W = new UC_GM31_GM31W_New();
                                            }
                                            UserControl_DevicePage = DataCenter._GM31_GM31W;
                                            MouseType_temp = MouseType;
                                        }
                                        break;
                                    // Six outcomes depend on whether the mouse shows its alternate
                                    // ID and which dongle ID is present. A mouse with the
                                    // alternate ID always goes to FWUpdate. Otherwise the mouse
                                    // and dongle versions are both read, and the page opens only
                                    // when neither needs an update.
                                    case EnumMouseType.GM31W_Mouse:
                                        {
                                            // Despite the inline note, the code sets this to true
                                            // at the first step of the normal-mouse path when the
                                            // dongle's main ID (VID_GM31WD) is connected.
                                            // cmdStatus becomes true when the mouse shows its
                                            // alternate ID, or when its version check sets
                                            // NeedUpdate.
                                            bool mouseFW_Status = false;//false->Dongle FW, true->mouse FW
                                            bool cmdStatus = false;
                                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D3B");
                                            Thread.Sleep(200);
                                            // With the mouse on its alternate ID, cmdStatus is set
                                            // to true before anything else. Every outcome in this
                                            // branch therefore either calls FWUpdate or shows the
                                            // plug-dongle popup.
                                            if (HID_Basic.IsDeviceConnect(Device_Mouse_GM31_GM31W.VID_GM31W_1, Device_Mouse_GM31_GM31W.PID_GM31W_1, 0, 0) == 1)
                                            {
                                                cmdStatus = true;
                                                if (HID_Basic.IsDeviceConnect(Device_Mouse_GM31_GM31W.VID_GM31WD, Device_Mouse_GM31_GM31W.PID_GM31WD, 0, 0) == 1)
                                                {
                                                    #region GM31WD 狀態確認
                                                    // The dongle is opened on its main ID. A zero handle
                                                    // leads to the plug-dongle popup in the else below.
                                                    IntPtr Dev = HID_Basic.openMyDevice_Read(Device_Mouse_GM31_GM31W.VID_GM31WD, Device_Mouse_GM31_GM31W.PID_GM31WD, 0x01, 0x00, 0x01);
                                                    if (Dev != IntPtr.Zero)
                                                    {
                                                        byte[] byteArray_OUT = new byte[65];
                                                        byte[] byteArray_IN = new byte[65];
                                                        Array.Clear(byteArray_OUT, 0x00, 65);
                                                        Array.Clear(byteArray_IN, 0x00, 65);
                                                        // A one-off 0x0f 0x29 request is written and its
                                                        // reply read, then a 10 ms pause follows before the
                                                        // version query. That reply is cleared without being
                                                        // used.
                                                        byteArray_OUT[0x01] = 0x0f;
                                                        byteArray_OUT[0x02] = 0x29;
                                                        HID_Basic.WriteDeviceOutput(Dev, byteArray_OUT, 65);
                                                        HID_Basic.ReadDeviceInput(Dev, byteArray_IN, 65);
                                                        Thread.Sleep(10);
                                                        Array.Clear(byteArray_OUT, 0x00, 65);
                                                        Array.Clear(byteArray_IN, 0x00, 65);
                                                        byteArray_OUT[0x01] = 0x12;
                                                        byteArray_OUT[0x02] = 0x20;
                                                        HID_Basic.WriteDeviceOutput(Dev, byteArray_OUT, 65);
                                                        HID_Basic.ReadDeviceInput(Dev, byteArray_IN, 65);
                                                        int UpdateCount = 0;
                                                        // Same echo loop as elsewhere: up to 101 resends of
                                                        // 0x12 0x20 waiting for the echo in bytes 1 and 2.
                                                        while ((byteArray_IN[0x01] != 0x12) || (byteArray_IN[0x02] != 0x20))
                                                        {
                                                            Array.Clear(byteArray_OUT, 0x00, 65);
                                                            byteArray_OUT[0x01] = 0x12;
                                                            byteArray_OUT[0x02] = 0x20;
                                                            HID_Basic.WriteDeviceOutput(Dev, byteArray_OUT, 65);
                                                            HID_Basic.ReadDeviceInput(Dev, byteArray_IN, 65);
                                                            Thread.Sleep(10);
                                                            if (UpdateCount >= 100) break;
                                                            UpdateCount++;
                                                        }
                                                        OldVersion = Convert.ToChar(byteArray_IN[0x0b]).ToString() + "."
                                                                   + Convert.ToChar(byteArray_IN[0x0f]).ToString() + Convert.ToChar(byteArray_IN[0x11]).ToString() + "."
                                                                   + Convert.ToChar(byteArray_IN[0x15]).ToString() + Convert.ToChar(byteArray_IN[0x17]).ToString();
                                                        DevectNewVersion("GM31W_Dongle", 3);
                                                        // Because cmdStatus is already true, exactly one
                                                        // FWUpdate runs here. If the dongle also needs an
                                                        // update, the target is "GM31W_Mouse/GM31W_Dongle".
                                                        // Otherwise it is the mouse type name alone.
                                                        if (NeedUpdate == true && cmdStatus != false)
                                                        {
                                                            FWUpdate(MouseType.ToString() + "/" + EnumMouseType.GM31W_Dongle.ToString());
                                                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                                                        }
                                                        else if (NeedUpdate == false)
                                                        {
                                                            if (cmdStatus == true)
                                                            {
                                                                FWUpdate(MouseType.ToString());
                                                                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                                                            }
                                                        }
                                                        // PowerSavingMode_GM31W is cleared whenever the
                                                        // dongle handle opened, after the update call above.
                                                        DataCenter.PowerSavingMode_GM31W = false;
                                                    }
                                                    else
                                                    {
                                                        // Shown when the dongle reports connected but its
                                                        // handle cannot be opened. The replug button is the
                                                        // only one left visible.
                                                        _content_FWUpdate.Text = (string)TryFindResource("T_String_GM31WPlugDongle");
                                                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                                                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                                                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                                        Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                                                        bShow = false;
                                                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                                                    }
                                                    #endregion
                                                }
                                                else if (HID_Basic.IsDeviceConnect(Device_Mouse_GM31_GM31W.VID_GM31WD_1, Device_Mouse_GM31_GM31W.PID_GM31WD_1, 0, 0) == 1)
                                                {
                                                    FWUpdate(MouseType.ToString() + "/" + EnumMouseType.GM31W_Dongle.ToString());
                                                    DataCenter.PowerSavingMode_GM31W = false;
                                                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                                                }
                                                else
                                                {
                                                    _content_FWUpdate.Text = (string)TryFindResource("T_String_GM31WPlugDongle");
                                                    grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                                    Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                                                    Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                                                    Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                                    Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                                                    bShow = false;
                                                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                                                }
                                            }
                                            else
                                            {
                                                // Normal mouse mode. Whether the dongle's main ID is
                                                // present decides which path runs after the mouse
                                                // version is read.
                                                if (HID_Basic.IsDeviceConnect(Device_Mouse_GM31_GM31W.VID_GM31WD, Device_Mouse_GM31_GM31W.PID_GM31WD, 0, 0) == 1)
                                                {
                                                    mouseFW_Status = true;
                                                }
                                                IntPtr Dev_1;
                                                byte[] byteArray_OUT = new byte[65];
                                                byte[] byteArray_IN = new byte[65];
                                                Array.Clear(byteArray_OUT, 0x00, 65);
                                                Array.Clear(byteArray_IN, 0x00, 65);
                                                byteArray_OUT[0x01] = 0x12;
                                                byteArray_OUT[0x02] = 0x20;

                                                // The mouse is opened on its normal ID, and its
                                                // version is read with the same echo loop as the
                                                // other GM31 paths.
                                                Dev_1 = HID_Basic.openMyDevice_Read(Device_Mouse_GM31_GM31W.VID_GM31W, Device_Mouse_GM31_GM31W.PID_GM31W, 0x01, 0, 0x01);
                                                HID_Basic.WriteDeviceOutput(Dev_1, byteArray_OUT, 65);
                                                HID_Basic.ReadDeviceInput(Dev_1, byteArray_IN, 65);

                                                int UpdateCount = 0;
                                                while ((byteArray_IN[0x01] != 0x12) || (byteArray_IN[0x02] != 0x20))
                                                {
                                                    Array.Clear(byteArray_OUT, 0x00, 65);
                                                    byteArray_OUT[0x01] = 0x12;
                                                    byteArray_OUT[0x02] = 0x20;
                                                    HID_Basic.WriteDeviceOutput(Dev_1, byteArray_OUT, 65);
                                                    HID_Basic.ReadDeviceInput(Dev_1, byteArray_IN, 65);
                                                    Thread.Sleep(10);
                                                    if (UpdateCount >= 100) break;
                                                    UpdateCount++;
                                                }

                                                OldVersion = Convert.ToChar(byteArray_IN[0x0b]).ToString() + "."
                                                           + Convert.ToChar(byteArray_IN[0x0f]).ToString() + Convert.ToChar(byteArray_IN[0x11]).ToString() + "."
                                                           + Convert.ToChar(byteArray_IN[0x15]).ToString() + Convert.ToChar(byteArray_IN[0x17]).ToString();
                                                DevectNewVersion("GM31W_Mouse", 3);
                                                if (mouseFW_Status)
                                                {
                                                    // Here cmdStatus records that the mouse itself needs
                                                    // an update, because NeedUpdate still holds the
                                                    // mouse result at this point.
                                                    if (NeedUpdate)
                                                    {
                                                        cmdStatus = true;
                                                    }
                                                    IntPtr Dev_1_G;
                                                    Dev_1_G = HID_Basic.openMyDevice_Read(Device_Mouse_GM31_GM31W.VID_GM31WD, Device_Mouse_GM31_GM31W.PID_GM31WD, 0x01, 0, 0x01);
                                                    if (Dev_1_G != IntPtr.Zero)
                                                    {
                                                        Array.Clear(byteArray_OUT, 0x00, 65);
                                                        Array.Clear(byteArray_IN, 0x00, 65);
                                                        byteArray_OUT[0x01] = 0x0f;
                                                        byteArray_OUT[0x02] = 0x29;
                                                        HID_Basic.WriteDeviceOutput(Dev_1_G, byteArray_OUT, 65);
                                                        HID_Basic.ReadDeviceInput(Dev_1_G, byteArray_IN, 65);
                                                        Thread.Sleep(10);
                                                        Array.Clear(byteArray_OUT, 0x00, 65);
                                                        Array.Clear(byteArray_IN, 0x00, 65);
                                                        byteArray_OUT[0x01] = 0x12;
                                                        byteArray_OUT[0x02] = 0x20;
                                                        HID_Basic.WriteDeviceOutput(Dev_1_G, byteArray_OUT, 65);
                                                        HID_Basic.ReadDeviceInput(Dev_1_G, byteArray_IN, 65);
                                                        UpdateCount = 0;
                                                        while (byteArray_IN[0x01] != 0x12 || byteArray_IN[0x02] != 0x20)
                                                        {
                                                            Array.Clear(byteArray_OUT, 0x00, 65);
                                                            byteArray_OUT[0x01] = 0x12;
                                                            byteArray_OUT[0x02] = 0x20;
                                                            HID_Basic.WriteDeviceOutput(Dev_1_G, byteArray_OUT, 65);
                                                            HID_Basic.ReadDeviceInput(Dev_1_G, byteArray_IN, 65);
                                                            Thread.Sleep(10);
                                                            if (UpdateCount >= 100) break;
                                                            UpdateCount++;
                                                        }
                                                        // OldVersion is about to be overwritten with the
                                                        // dongle's version. Temp keeps the mouse version so
                                                        // the page can show it if no update is needed.
                                                        string Temp = OldVersion;
                                                        OldVersion = Convert.ToChar(byteArray_IN[0x0b]).ToString() + "."
                                                                   + Convert.ToChar(byteArray_IN[0x0f]).ToString() + Convert.ToChar(byteArray_IN[0x11]).ToString() + "."
                                                                   + Convert.ToChar(byteArray_IN[0x15]).ToString() + Convert.ToChar(byteArray_IN[0x17]).ToString();
                                                        DevectNewVersion("GM31W_Dongle", 3);
                                                        // Combines the mouse need (cmdStatus) with the
                                                        // dongle need (NeedUpdate). Both true gives the
                                                        // "mouse/dongle" target. Mouse only gives the mouse
                                                        // type name. Dongle only gives "GM31W_Dongle".
                                                        // Neither opens the page. Every update path also
                                                        // clears PowerSavingMode_GM31W and calls USBEvent
                                                        // with false for both IDs.
                                                        if (NeedUpdate == true && cmdStatus != false)
                                                        {
                                                            FWUpdate(MouseType.ToString() + "/" + EnumMouseType.GM31W_Dongle.ToString());
                                                            DataCenter.PowerSavingMode_GM31W = false;//GM31W和GM31WD都可用一樣的reboot, usb linsten也可以同時用,不需要區分linsten
                                                            DataCenter._MainWindow.USBEvent("VID_0DB0&PID_0D3B", false);//GM31W
                                                            DataCenter._MainWindow.USBEvent("VID_0DB0&PID_0D3C", false);//GM31WD
                                                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                                                        }
                                                        else if (NeedUpdate == false && cmdStatus != false)
                                                        {
                                                            FWUpdate(MouseType.ToString());
                                                            DataCenter.PowerSavingMode_GM31W = false;
                                                            DataCenter._MainWindow.USBEvent("VID_0DB0&PID_0D3B", false);
                                                            DataCenter._MainWindow.USBEvent("VID_0DB0&PID_0D3C", false);
                                                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                                                        }
                                                        else if (NeedUpdate == true && cmdStatus == false)
                                                        {
                                                            FWUpdate(EnumMouseType.GM31W_Dongle.ToString());
                                                            DataCenter.PowerSavingMode_GM31W = false;
                                                            DataCenter._MainWindow.USBEvent("VID_0DB0&PID_0D3B", false);
                                                            DataCenter._MainWindow.USBEvent("VID_0DB0&PID_0D3C", false);
                                                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                                                        }
                                                        else
                                                        {
                                                            if (DataCenter._GM31_GM31W == null)
                                                            {
                                                                DataCenter._GM31_GM31W = new UC_GM31_GM31W_New();
                                                            }
                                                            // The device object is given the mouse version saved
                                                            // in Temp, not the dongle version now in OldVersion.
                                                            Device_Mouse_GM31_GM31W.Version = Temp;
                                                            UserControl_DevicePage = DataCenter._GM31_GM31W;
                                                            MouseType_temp = MouseType;
                                                            // Set again here because this is the only outcome of
                                                            // this path that shows the page.
                                                            bShow = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        _content_FWUpdate.Text = (string)TryFindResource("T_String_GM31WPlugDongle");
                                                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                                                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                                                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                                        Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                                                        bShow = false;
                                                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                                                    }
                                                }
                                                else if (HID_Basic.IsDeviceConnect(Device_Mouse_GM31_GM31W.VID_GM31WD_1, Device_Mouse_GM31_GM31W.PID_GM31WD_1, 0, 0) == 1)
                                                {
                                                    // The dongle is on its alternate ID. If the mouse
                                                    // also needs an update, both go to FWUpdate;
                                                    // otherwise only the dongle does.
                                                    if (NeedUpdate)
                                                    {
                                                        FWUpdate(MouseType.ToString() + "/" + EnumMouseType.GM31W_Dongle.ToString());
                                                    }
                                                    else
                                                    {
                                                        FWUpdate(EnumMouseType.GM31W_Dongle.ToString());
                                                    }
                                                    DataCenter._MainWindow.USBEvent("VID_0DB0&PID_0D3B", false);
                                                    DataCenter._MainWindow.USBEvent("VID_0DB0&PID_0D3C", false);
                                                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                                                }
                                                else
                                                {
                                                    // No dongle is present. An outdated mouse gets the
                                                    // plug-dongle popup, and an up-to-date mouse opens
                                                    // the page with its own version.
                                                    if (NeedUpdate)
                                                    {
                                                        _content_FWUpdate.Text = (string)TryFindResource("T_String_GM31WPlugDongle");
                                                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                                                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                                                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                                        Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                                                        bShow = false;
                                                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                                                    }
                                                    else
                                                    {
                                                        if (DataCenter._GM31_GM31W == null)
                                                        {
                                                            DataCenter._GM31_GM31W = new UC_GM31_GM31W_New();
                                                        }
                                                        Device_Mouse_GM31_GM31W.Version = OldVersion;
                                                        UserControl_DevicePage = DataCenter._GM31_GM31W;
                                                        MouseType_temp = MouseType;
                                                        // If a macro rename was in progress, the text box is
                                                        // reset from List_MacroName at the macro combo box's
                                                        // current index, when that entry has a value. The
                                                        // checkbox is then cleared. Nothing changes when
                                                        // List_MacroName is null.
                                                        if (DataCenter._GM31_GM31W.CheckBox_RenameMacro.IsChecked == true)
                                                        {
                                                            if (DataCenter._GM31_GM31W.List_MacroName != null)
                                                            {
                                                                if (DataCenter._GM31_GM31W.List_MacroName[DataCenter._GM31_GM31W.ComboBox_MacroSwitch.SelectedIndex].Value != null)
                                                                {
                                                                    DataCenter._GM31_GM31W.TextBox_RenameMacro.Text = DataCenter._GM31_GM31W.List_MacroName[DataCenter._GM31_GM31W.ComboBox_MacroSwitch.SelectedIndex].Value;
                                                                }
                                                                DataCenter._GM31_GM31W.CheckBox_RenameMacro.IsChecked = false;
                                                            }

                                                        }
                                                        bShow = true;
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    case EnumMouseType.GM31W_Dongle:
                                        // When the dongle shows its alternate ID, the user is
                                        // asked to connect the mouse with its cable. No HID
                                        // traffic happens and the page is not opened.
                                        if (HID_Basic.IsDeviceConnect(Device_Mouse_GM31_GM31W.VID_GM31WD_1, Device_Mouse_GM31_GM31W.PID_GM31WD_1, 0, 0) == 1)
                                        {
                                            _content_FWUpdate.Text = (string)TryFindResource("T_String_GM31WConnectMouseIncludeCable");
                                            grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                            Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                                            Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                            Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                                            bShow = false;
                                        }
                                        else
                                        {
                                            // The dongle's light-sync code is set and a 200 ms
                                            // pause runs before the dongle is opened on its main
                                            // ID.
                                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D3C");
                                            Thread.Sleep(200);
                                            IntPtr Dev = HID_Basic.openMyDevice_Read(Device_Mouse_GM31_GM31W.VID_GM31WD, Device_Mouse_GM31_GM31W.PID_GM31WD, 0x01, 0x00, 0x01);
                                            byte[] byteArray_OUT = new byte[65];
                                            byte[] byteArray_IN = new byte[65];
                                            Array.Clear(byteArray_OUT, 0x00, 65);
                                            Array.Clear(byteArray_IN, 0x00, 65);
                                            // The 0x0f 0x29 request is sent once and its reply
                                            // discarded, as on the GM31W_Mouse path. This time
                                            // there is no pause before the version query.
                                            byteArray_OUT[0x01] = 0x0f;
                                            byteArray_OUT[0x02] = 0x29;
                                            HID_Basic.WriteDeviceOutput(Dev, byteArray_OUT, 65);
                                            HID_Basic.ReadDeviceInput(Dev, byteArray_IN, 65);
                                            Array.Clear(byteArray_OUT, 0x00, 65);
                                            Array.Clear(byteArray_IN, 0x00, 65);
                                            byteArray_OUT[0x01] = 0x12;
                                            byteArray_OUT[0x02] = 0x20;
                                            HID_Basic.WriteDeviceOutput(Dev, byteArray_OUT, 65);
                                            HID_Basic.ReadDeviceInput(Dev, byteArray_IN, 65);
                                            int UpdateCount = 0;
                                            // This loop is limited to 10, so at most 11 retries,
                                            // about 110 ms of sleeping. The other echo loops in
                                            // this method allow up to 101.
                                            while ((byteArray_IN[0x01] != 0x12) || (byteArray_IN[0x02] != 0x20))
                                            {
                                                Array.Clear(byteArray_OUT, 0x00, 65);
                                                byteArray_OUT[0x01] = 0x12;
                                                byteArray_OUT[0x02] = 0x20;
                                                HID_Basic.WriteDeviceOutput(Dev, byteArray_OUT, 65);
                                                HID_Basic.ReadDeviceInput(Dev, byteArray_IN, 65);
                                                Thread.Sleep(10);
                                                if (UpdateCount >= 10) break;
                                                UpdateCount++;
                                            }
                                            OldVersion = Convert.ToChar(byteArray_IN[0x0b]).ToString() + "."
                                                       + Convert.ToChar(byteArray_IN[0x0f]).ToString() + Convert.ToChar(byteArray_IN[0x11]).ToString() + "."
                                                       + Convert.ToChar(byteArray_IN[0x15]).ToString() + Convert.ToChar(byteArray_IN[0x17]).ToString();
                                            // A reply with 0xAA in byte 1 cannot have matched the
                                            // 0x12 echo, so this is reached only after the loop
                                            // ran out. The first byte must also equal the WM_INPUT
                                            // constant. This case shows the device-status popup
                                            // and logs "GM31WD DisConnect".
                                            if (byteArray_IN[0x00] == WM_INPUT && byteArray_IN[0x01] == 0xAA)
                                            {
                                                _content_FWUpdate.Text = (string)TryFindResource("T_String_CheckDeviceStatus");
                                                grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                                Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                                                Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                                                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                                Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                                                bShow = false;
                                                DataCenter._MainWindow.ProgramLogMessagePrint("GM31WD DisConnect");
                                                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                                            }
                                            else
                                            {
                                                DevectNewVersion("GM31W_Dongle", 3);
                                                // An outdated dongle shows the cable message rather
                                                // than calling FWUpdate from this path.
                                                if (NeedUpdate)
                                                {
                                                    _content_FWUpdate.Text = (string)TryFindResource("T_String_GM31WConnectMouseIncludeCable");
                                                    grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                                    Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                                                    Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                                                    Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                                    Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                                                    bShow = false;
                                                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                                                }
                                                else

                                                {
                                                    // Fresh buffers carry the 0x0f 0x20 query.
                                                    // UpdateCount_1 is incremented before the test, so
                                                    // at most 100 retries run, 10 ms apart, until bytes
                                                    // 1 and 2 echo 0x0f 0x20.
                                                    byte[] byteArray_OUT_1 = new byte[65];
                                                    byte[] byteArray_IN_1 = new byte[65];
                                                    Array.Clear(byteArray_OUT_1, 0x00, 65);
                                                    Array.Clear(byteArray_IN_1, 0x00, 65);
                                                    byteArray_OUT_1[0x01] = 0x0f;
                                                    byteArray_OUT_1[0x02] = 0x20;
                                                    HID_Basic.WriteDeviceOutput(Dev, byteArray_OUT_1, 65);
                                                    HID_Basic.ReadDeviceInput(Dev, byteArray_IN_1, 65);
                                                    int UpdateCount_1 = 0;
                                                    while (byteArray_IN_1[1] != 0x0f || byteArray_IN_1[2] != 0x20)
                                                    {
                                                        Array.Clear(byteArray_OUT_1, 0x00, 65);
                                                        byteArray_OUT_1[0x01] = 0x0f;
                                                        byteArray_OUT_1[0x02] = 0x20;
                                                        HID_Basic.WriteDeviceOutput(Dev, byteArray_OUT_1, 65);
                                                        HID_Basic.ReadDeviceInput(Dev, byteArray_IN_1, 65);
                                                        Thread.Sleep(10);
                                                        UpdateCount_1 += 1;
                                                        if (UpdateCount_1 >= 100) break;
                                                    }

                                                    // Reply bytes 5 to 8 are kept as four status bytes.
                                                    // Their values decide between the disconnect popup
                                                    // and opening the page.
                                                    byte PowerStatus_Wil = byteArray_IN_1[0x05];
                                                    byte PowerStatus_BT1 = byteArray_IN_1[0x06];
                                                    byte PowerStatus_BT2 = byteArray_IN_1[0x07];
                                                    byte PowerStatus_BT3 = byteArray_IN_1[0x08];
                                                    // All four bytes being zero is treated as a
                                                    // disconnected device: the status popup is shown and
                                                    // "GM31WD DisConnect" is logged. Any nonzero byte
                                                    // lets the page open.
                                                    if (PowerStatus_Wil == 0 && PowerStatus_BT1 == 0 && PowerStatus_BT2 == 0 && PowerStatus_BT3 == 0)
                                                    {
                                                        _content_FWUpdate.Text = (string)TryFindResource("T_String_CheckDeviceStatus");
                                                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                                                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                                                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                                        Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                                                        bShow = false;
                                                        DataCenter._MainWindow.ProgramLogMessagePrint("GM31WD DisConnect");
                                                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                                                    }
                                                    else
                                                    {
                                                        // The same four bytes are written back unchanged
                                                        // with the 0x0f 0x29 request. The reply is read
                                                        // after a 10 ms pause, and its contents are not
                                                        // checked.
                                                        byte[] byteArray_OUT_2 = new byte[65];
                                                        byte[] byteArray_IN_2 = new byte[65];
                                                        Array.Clear(byteArray_OUT_2, 0x00, 65);
                                                        Array.Clear(byteArray_IN_2, 0x00, 65);
                                                        byteArray_OUT_2[0x01] = 0x0f;
                                                        byteArray_OUT_2[0x02] = 0x29;
                                                        byteArray_OUT_2[0x05] = PowerStatus_Wil;
                                                        byteArray_OUT_2[0x06] = PowerStatus_BT1;
                                                        byteArray_OUT_2[0x07] = PowerStatus_BT2;
                                                        byteArray_OUT_2[0x08] = PowerStatus_BT3;
                                                        HID_Basic.WriteDeviceOutput(Dev, byteArray_OUT_2, 65);
                                                        Thread.Sleep(10);
                                                        HID_Basic.ReadDeviceInput(Dev, byteArray_IN_2, 65);

                                                        bShow = true;
                                                        if (DataCenter._GM31_GM31W == null)
                                                        {
                                                            DataCenter._GM31_GM31W = new UC_GM31_GM31W_New();
                                                        }
                                                        // The device object takes the dongle version read
                                                        // above. On this path OldVersion holds the dongle's
                                                        // version, since no mouse version was read.
                                                        Device_Mouse_GM31_GM31W.Version = OldVersion;
                                                        UserControl_DevicePage = DataCenter._GM31_GM31W;
                                                        MouseType_temp = MouseType;
                                                        if (DataCenter._GM31_GM31W.CheckBox_RenameMacro.IsChecked == true)
                                                        {
                                                            if (DataCenter._GM31_GM31W.List_MacroName != null)
                                                            {
                                                                if (DataCenter._GM31_GM31W.List_MacroName[DataCenter._GM31_GM31W.ComboBox_MacroSwitch.SelectedIndex].Value != null)
                                                                {
                                                                    DataCenter._GM31_GM31W.TextBox_RenameMacro.Text = DataCenter._GM31_GM31W.List_MacroName[DataCenter._GM31_GM31W.ComboBox_MacroSwitch.SelectedIndex].Value;
                                                                }
                                                                DataCenter._GM31_GM31W.CheckBox_RenameMacro.IsChecked = false;
                                                            }

                                                        }
                                                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                                                    }

                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                ErrorLogMessagePrint("Mouse_Click - GM31", ex);
                            }
                        }
                        break;
                    // GM51's work runs on its own thread at above-normal priority. The canvas is
                    // not touched here, because the final block excludes GM51, so the thread
                    // method must do it.
                    case EnumMouseType.GM51:
                        {
                            this.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                            if (Thread_Mouse == null)
                            {
                                Thread_Mouse = new Thread(new ThreadStart(Mouse_Click_event_GM51))
                                {
                                    Priority = ThreadPriority.AboveNormal
                                };
                                Thread_Mouse.Start();
                            }
                            else
                            {
                                // A previous GM51 thread that is still running is aborted before
                                // the new one starts. A finished thread is simply replaced.
                                if (Thread_Mouse.IsAlive)
                                {
                                    Thread_Mouse.Abort();
                                    Thread_Mouse = null;
                                }
                                Thread_Mouse = new Thread(new ThreadStart(Mouse_Click_event_GM51))
                                {
                                    Priority = ThreadPriority.AboveNormal
                                };
                                Thread_Mouse.Start();
                            }
                        }
                        break;
                    // Unlike GM51, any existing Thread_Mouse is overwritten without checking or
                    // aborting it. The choice between the mouse and dongle thread methods follows
                    // MouseType.
                    case EnumMouseType.GM51W_Mouse:
                    case EnumMouseType.GM51W_Dongle:
                        {
                            this.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                            switch (MouseType)
                            {
                                case EnumMouseType.GM51W_Mouse:
                                    Thread_Mouse = new Thread(new ThreadStart(Mouse_Click_event_GM51W_Mouse))
                                    {
                                        Priority = ThreadPriority.AboveNormal
                                    };
                                    Thread_Mouse.Start();
                                    break;
                                case EnumMouseType.GM51W_Dongle:
                                    Thread_Mouse = new Thread(new ThreadStart(Mouse_Click_event_GM51W_Dongle))
                                    {
                                        Priority = ThreadPriority.AboveNormal
                                    };
                                    Thread_Mouse.Start();
                                    break;

                            }

                        }
                        break;
                    case EnumMouseType.VERSA3008K_Mouse:
                        {
                            try
                            {
                                if (Device_Mouse_VERSA3008K == null)
                                {
                                    Device_Mouse_VERSA3008K = new Class_Mouse_VERSA3008K();
                                }
                                // The HID handle is opened only while it is IntPtr.Zero. A handle
                                // from an earlier click is reused, with the arguments 0x02 and
                                // 0x0001 used for both VERSA 8K models.
                                if (Device_Mouse_VERSA3008K.device == IntPtr.Zero)
                                {
                                    Device_Mouse_VERSA3008K.device = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA3008K.VID_VERSA300_8K, Device_Mouse_VERSA3008K.PID_VERSA300_8K, 0x02, 0x0001, 0x01);
                                }
                                Device_Mouse_VERSA3008K.GetBatteryandFWVersion(false);
                                OldVersion = Device_Mouse_VERSA3008K.MouseVersion;
                                // When Mouse_is_Draco is true, DevectNewVersion is skipped.
                                // NeedUpdate then keeps the value left by the last call that set
                                // it, and the check below reads that value.
                                if(!Device_Mouse_VERSA3008K.Mouse_is_Draco)
                                {
                                    DevectNewVersion("VERSA3008K_Mouse", 4);

                                }
                                if (NeedUpdate )
                                {
                                    // Both VERSA 8K mouse models pass "LiveUpdate" to FWUpdate
                                    // rather than their model name.
                                    FWUpdate("LiveUpdate");
                                }
                                else
                                {
                                    if (DataCenter._VERSA300_8K == null)
                                    {
                                        DataCenter._VERSA300_8K = new UC_VERSA3008K();
                                    }
                                    UserControl_DevicePage = DataCenter._VERSA300_8K;
                                    MouseType_temp = EnumMouseType.VERSA3008K_Mouse;
                                }

                            }
                            catch (Exception ex)
                            {
                                ErrorLogMessagePrint("Mouse_Click - VERSA3008K_Mouse", ex);
                            }
                        }
                        break;
                    // The dongle variant creates the device object if needed, then hands
                    // everything to a worker thread. The return below skips the final canvas
                    // block.
                    case EnumMouseType.VERSA3008K_Dongle:
                        {
                            this.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                            if (Device_Mouse_VERSA3008K == null)
                            {
                                Device_Mouse_VERSA3008K = new Class_Mouse_VERSA3008K();
                            }
                            Thread_Mouse = new Thread(new ThreadStart(Mouse_Click_event_VERSA3008K_Dongle))
                            {
                                Priority = ThreadPriority.AboveNormal
                            };
                            Thread_Mouse.Start();
                        }
                        // Returning here means neither bShow nor UserControl_DevicePage is acted
                        // on in this method for this model.
                        return;
                    case EnumMouseType.VERSA5008K_Mouse:
                        {
                            try
                            {
                                if (Device_Mouse_VERSA5008K == null)
                                {
                                    Device_Mouse_VERSA5008K = new Class_Mouse_VERSA5008K();
                                }
                                if (Device_Mouse_VERSA5008K.device == IntPtr.Zero)
                                {
                                    Device_Mouse_VERSA5008K.device = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA5008K.VID_VERSA500_8K, Device_Mouse_VERSA5008K.PID_VERSA500_8K, 0x02, 0x0001, 0x01);
                                }
                                Device_Mouse_VERSA5008K.GetBatteryandFWVersion(false);
                                OldVersion = Device_Mouse_VERSA5008K.MouseVersion;
                                // Unlike VERSA3008K, there is no Draco check, so DevectNewVersion
                                // always runs for this model before NeedUpdate is read.
                                DevectNewVersion("VERSA5008K_Mouse", 4);
                                if (NeedUpdate)
                                {
                                    FWUpdate("LiveUpdate");
                                }
                                else
                                {
                                    if (DataCenter._VERSA500_8K == null)
                                    {
                                        DataCenter._VERSA500_8K = new UC_VERSA5008K();
                                    }
                                    UserControl_DevicePage = DataCenter._VERSA500_8K;
                                    MouseType_temp = EnumMouseType.VERSA5008K_Mouse;
                                }
                            }
                            catch (Exception ex)
                            {
                                ErrorLogMessagePrint("Mouse_Click - VERSA5008K_Mouse", ex);
                            }
                        }
                        break;
                    // Mirrors the VERSA3008K dongle: a lazy device object, a worker thread, and a
                    // return that skips the canvas block.
                    case EnumMouseType.VERSA5008K_Dongle:
                        {
                            this.UI_Popup_LoadImage.Visibility = Visibility.Visible;

                            if (Device_Mouse_VERSA5008K == null)
                            {
                                Device_Mouse_VERSA5008K = new Class_Mouse_VERSA5008K();
                            }
                            Thread_Mouse = new Thread(new ThreadStart(Mouse_Click_event_VERSA5008K_Dongle))
                            {
                                Priority = ThreadPriority.AboveNormal
                            };
                            Thread_Mouse.Start();
                        }
                        return;
                    // Either mouse ID, main or _1, starts the mouse thread, and either dongle ID
                    // starts the dongle thread. Each then returns. If neither is connected, break
                    // is reached with the loading image still visible, and both VERSA300Elite
                    // types are in the final block's exclusion list.
                    case EnumMouseType.VERSA300Elite_Mouse:
                    case EnumMouseType.VERSA300Elite_Dongle:
                        {
                            this.UI_Popup_LoadImage.Visibility = Visibility.Visible;

                            if (Device_Mouse_VERSA300Elite == null)
                            {
                                Device_Mouse_VERSA300Elite = new Class_Mouse_VERSA300Elite();
                            }
                            if (HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite.VID_VERSA300Elite, Device_Mouse_VERSA300Elite.PID_VERSA300Elite, 0, 0) == 1 || HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite.VID_VERSA300Elite_1, Device_Mouse_VERSA300Elite.PID_VERSA300Elite_1, 0, 0) == 1)
                            {
                                Thread_Mouse = new Thread(new ThreadStart(Mouse_Click_event_VERSA300ELITE_Mouse))
                                {
                                    Priority = ThreadPriority.AboveNormal
                                };
                                Thread_Mouse.Start();
                                return;
                            }
                            else if (HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite.VID_VERSA300EliteWD, Device_Mouse_VERSA300Elite.PID_VERSA300EliteWD, 0, 0) == 1 || HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite.VID_VERSA300EliteWD_1, Device_Mouse_VERSA300Elite.PID_VERSA300EliteWD_1, 0, 0) == 1)
                            {
                                Thread_Mouse = new Thread(new ThreadStart(Mouse_Click_event_VERSA300Elite_Dongle))
                                {
                                    Priority = ThreadPriority.AboveNormal
                                };
                                Thread_Mouse.Start();
                                return;
                            }

                        }
                        break;
                    // The same connection rules as VERSA300Elite, using the MLG device class and
                    // thread methods. These two MLG types are not in the final block's exclusion
                    // list.
                    case EnumMouseType.VERSA300Elite_MLG_Mouse:
                    case EnumMouseType.VERSA300Elite_MLG_Dongle:
                        {
                            this.UI_Popup_LoadImage.Visibility = Visibility.Visible;

                            if (Device_Mouse_VERSA300Elite_MLG == null)
                            {
                                Device_Mouse_VERSA300Elite_MLG = new Class_Mouse_VERSA300Elite_MLG();
                            }
                            if (HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite_MLG.VID_VERSA300Elite, Device_Mouse_VERSA300Elite_MLG.PID_VERSA300Elite, 0, 0) == 1 || HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite_MLG.VID_VERSA300Elite_1, Device_Mouse_VERSA300Elite_MLG.PID_VERSA300Elite_1, 0, 0) == 1)
                            {
                                Thread_Mouse = new Thread(new ThreadStart(Mouse_Click_event_VERSA300ELITE_MLG_Mouse))
                                {
                                    Priority = ThreadPriority.AboveNormal
                                };
                                Thread_Mouse.Start();
                                return;
                            }
                            else if (HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite_MLG.VID_VERSA300EliteWD, Device_Mouse_VERSA300Elite_MLG.PID_VERSA300EliteWD, 0, 0) == 1 || HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite_MLG.VID_VERSA300EliteWD_1, Device_Mouse_VERSA300Elite_MLG.PID_VERSA300EliteWD_1, 0, 0) == 1)
                            {
                                Thread_Mouse = new Thread(new ThreadStart(Mouse_Click_event_VERSA300Elite_MLG_Dongle))
                                {
                                    Priority = ThreadPriority.AboveNormal
                                };
                                Thread_Mouse.Start();
                                return;
                            }

                        }
                        break;
                    // The device object is a Class_Mouse_PELRAVELProtocol. Only one mouse ID and
                    // one dongle ID are checked, and a match starts the matching thread and
                    // returns.
                    case EnumMouseType.VERSAPRO_WIRELESS_Mouse:
                    case EnumMouseType.VERSAPRO_WIRELESS_Dongle:
                        {
                            this.UI_Popup_LoadImage.Visibility = Visibility.Visible;

                            if (Device_Mouse_VERSAPROW == null)
                            {
                                Device_Mouse_VERSAPROW = new Class_Mouse_PELRAVELProtocol();
                            }
                            if (HID_Basic.IsDeviceConnect(Device_Mouse_VERSAPROW.VID_VERSAPROW, Device_Mouse_VERSAPROW.PID_VERSAPROW, 0, 0) == 1)
                            {
                                Thread_Mouse = new Thread(new ThreadStart(Mouse_Click_event_VERSAPRO_Mouse))
                                {
                                    Priority = ThreadPriority.AboveNormal
                                };
                                Thread_Mouse.Start();
                                return;
                            }
                            else if (HID_Basic.IsDeviceConnect(Device_Mouse_VERSAPROW.VID_VERSAPROWD, Device_Mouse_VERSAPROW.PID_VERSAPROWD, 0, 0) == 1)
                            {
                                Thread_Mouse = new Thread(new ThreadStart(Mouse_Click_event_VERSAPRO_Dongle))
                                {
                                    Priority = ThreadPriority.AboveNormal
                                };
                                Thread_Mouse.Start();
                                return;
                            }
                        }
                        break;
                    // An unlisted MouseType changes nothing in the switch. bShow stays true from
                    // the top, so the final block runs with whatever UserControl_DevicePage
                    // already holds.
                    default:
                        break;
                }
                // Reached after every branch that used break rather than return. The page is
                // placed only when no branch switched bShow off for a popup.
                if (bShow == true)
                {
                    // The GM51 models and the two plain VERSA300Elite types are left out here.
                    // Their pages are not placed by this block.
                    if ((MouseType != EnumMouseType.GM51W_Dongle) &&
                        (MouseType != EnumMouseType.GM51) &&
                        (MouseType != EnumMouseType.GM51W_Mouse) &&
                        (MouseType != EnumMouseType.VERSA300Elite_Dongle) &&
                        (MouseType != EnumMouseType.VERSA300Elite_Mouse))
                    {
                        // Clearing first detaches the previously shown page. A WPF element can
                        // have only one parent, so this lets a cached page instance be added to
                        // the canvas again on a later click.
                        Canvas_Main.Children.Clear();
                        Canvas_Main.Children.Add(UserControl_DevicePage);
                        // The surrounding pop-up grid becomes visible only after the page has been
                        // placed inside Canvas_Main.
                        grid_pop_window.Visibility = Visibility.Visible;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Errors from the shared setup, the thread-starting branches and the canvas update
                // are logged here. The click then ends with the UI in whatever state it had
                // reached.
                ErrorLogMessagePrint("Mouse_Click", ex);
            }
        }
    }
}
