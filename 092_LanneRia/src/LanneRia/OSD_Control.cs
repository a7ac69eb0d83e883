/*
 * Finds monitors with one USB HID vendor and product ID, opens each one, and exchanges
 * fixed-format 64-byte GET and SET reports with them to read and change display settings. The
 * Detect thread counts connected devices every 100 ms. When the count changes, DeviceListInit
 * rebuilds DeviceList. CheckisMonitorConnected then matches each device's model index against
 * MonitorInfo to build List_MonitorItem, writes the joined names to the registry and sets the OSD
 * feature flag. GetCommand and SetCommand encode values as three characters offset from 0x30 and
 * share the static Tx and Rx buffers, so device I/O holds Lock.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows;
using Microsoft.Win32;
using PelravelHid;
using C_API;

namespace LanneRia
{

    /// <summary>
    /// Every member is static, so one device list, one monitor list and one pair of report buffers
    /// serve the whole process.
    /// </summary>
    public class OSDControl
    {

        #region 運用項
        // Lock
        private static object Lock = new object();

        // DLL路徑
        private const string DllPath = "Lib\\MSILedDll.dll";

        // DLL
        [DllImport(DllPath, EntryPoint = "_Initial")]
        static extern bool _Initial(int index);

        [DllImport(DllPath, EntryPoint = "_GetICNumber")]
        static extern bool _GetICNumber(out int num);

        [DllImport(DllPath, EntryPoint = "_GetID")]
        static extern bool _GetID(int index, out int id);
        #endregion 運用項

        #region 預設值
        // VID
        private const UInt16 VID = 0x1462;

        // PID
        private const UInt16 PID = 0x3FA4;

        // Report ID
        private const byte CMD_ReportID = 0x01;

        // Header
        private const byte CMD_Header = 0x35;

        // GET
        private const byte CMD_Get = 0x38;

        // SET
        private const byte CMD_Set = 0x62;

        // End
        private const byte CMD_End = 0x0D;

        /// <summary>
        /// Each member is only a key into Dict_CMD, which supplies the three code bytes placed at
        /// report offsets 5 to 7; the numeric values of the members are never sent.
        /// </summary>
        public enum CMD
        {
            Brightness = 0,
            OSDCurrentMode,
            GameMode,
            ProMode,
            ProMode_Creator,
            InputSource,
            Assistance,
            /// <summary>
            /// Maps to the same code bytes as Assistance, but GetCommand decodes the two
            /// differently, since only Assistance gets the per-model single-digit decoding.
            /// </summary>
            Crosshair,
            Crosshair_Color,
            NightVision,
            ResponseTime,
            OptixScope,
            OptixScope_Size,
            OptixScope_Ratio,
            PIPPBP,
            HDR,
            HDCR,
            ECOMode,
            FirmWare,
            // The mode command of type-0 monitors and the M271UPV: the bytes the knob (033) sends them.
            ComfortView,
        }
        #endregion 預設值

        #region 雜項
        // CMD Dictionary
        private static Dictionary<CMD, byte[]> Dict_CMD = new Dictionary<CMD, byte[]>()
        {
             {CMD.Brightness,                 new byte[]{ 0x34, 0x30, 0x30 }},
             {CMD.OSDCurrentMode,             new byte[]{ 0x31, 0x32, 0x30 }},
             {CMD.GameMode,                   new byte[]{ 0x32, 0x30, 0x30 }},
             {CMD.ProMode,                    new byte[]{ 0x33, 0x30, 0x30 }},
             {CMD.ProMode_Creator,            new byte[]{ 0x33, 0x35, 0x30 }},
             {CMD.InputSource,                new byte[]{ 0x35, 0x30, 0x30 }},
             {CMD.Assistance,                 new byte[]{ 0x32, 0x37, 0x30 }},
             {CMD.Crosshair,                  new byte[]{ 0x32, 0x37, 0x30 }},
             {CMD.Crosshair_Color,            new byte[]{ 0x32, 0x37, 0x31 }},
             {CMD.NightVision,                new byte[]{ 0x32, 0x3B, 0x30 }},
             {CMD.ResponseTime,               new byte[]{ 0x32, 0x32, 0x30 }},
             {CMD.OptixScope,                 new byte[]{ 0x32, 0x41, 0x30 }},
             {CMD.OptixScope_Size,            new byte[]{ 0x32, 0x41, 0x31 }},
             {CMD.OptixScope_Ratio,           new byte[]{ 0x32, 0x41, 0x32 }},
             {CMD.PIPPBP,                     new byte[]{ 0x36, 0x30, 0x30 }},
             {CMD.HDR,                        new byte[]{ 0x31, 0x39, 0x30 }},
             {CMD.HDCR,                       new byte[]{ 0x32, 0x34, 0x30 }},
             {CMD.ECOMode,                    new byte[]{ 0x38, 0x3F, 0x30 }},
             {CMD.FirmWare,                   new byte[]{ 0x31, 0x3C, 0x30 }},
             {CMD.ComfortView,                new byte[]{ 0x33, 0x30, 0x30 }},



        };


        /// <summary>
        /// Polling period of Detect; a detected count change adds the 5 s wait inside
        /// DeviceListInit on top of it.
        /// </summary>
        private static int Interval_ms = 100;
        /// <summary>
        /// Count at the last rebuild in which every counted device initialized; while it differs
        /// from DevNum_New, Detect rebuilds on every poll.
        /// </summary>
        public static int DevNum = 0;
        public static int DevNum_New = 0;
        /// <summary>
        /// Only constructed here with Detect as its body; no polling happens until the thread is
        /// started.
        /// </summary>
        public static Thread Thread_Detect = new Thread(Detect);
        /// <summary>
        /// Loops forever: counts devices, and only when the count differs from DevNum rebuilds
        /// DeviceList and List_MonitorItem and updates the OSD feature flag on the main window.
        /// </summary>
        public static void Detect()
        {
            while (true)
            {
                try
                {
                    DevNum_New = DetectDeviceNum();

                    if (DevNum != DevNum_New)
                    {
                        DeviceListInit();
                        // DevNum advances only if every counted device opened and answered; e.g. 2
                        // counted but 1 initialized keeps the old DevNum, so the next poll sees a
                        // mismatch and rebuilds again, 5 s wait included.
                        if (DevNum_New == DeviceList.Count)
                        {
                            DevNum = DevNum_New;
                        }

                        // 判斷是否有螢幕連線
                        CheckisMonitorConnected();

                        // The flag turns on only when at least one device matched a MonitorInfo
                        // row, not merely when a device is connected.
                        if (List_MonitorItem.Count > 0)
                        {
                            App.mainWindow.device_B922.Feature_OsdControl = 1;
                        }
                        else
                        {
                            App.mainWindow.device_B922.Feature_OsdControl = 0;
                        }
                    }
                    // The sleep sits inside the try, so an exception from any step skips it and
                    // the next poll starts at once; the empty catch keeps the thread alive.
                    Thread.Sleep(Interval_ms);
                }
                catch { }
            }
        }
        /// <summary>
        /// Returns the count HID_Basic reports for VID and PID, taken under Lock so it never
        /// overlaps an open or a transfer.
        /// </summary>
        public static int DetectDeviceNum()
        {
            lock (Lock)
            {
                // 偵測設備數量
                return HID_Basic.IsDeviceConnect_Number(VID, PID, 0x00, 0x00);
            }
        }
        /// <summary>
        /// Holds only devices whose open and all three setup steps succeeded, so a position in this
        /// list can differ from the device's Index when an earlier device failed; GetCommand and
        /// SetCommand index by position.
        /// </summary>
        public static List<MonitorDevice> DeviceList = new List<MonitorDevice>();
        public static void DeviceListInit()
        {
            lock (Lock)
            {
                // Cleared before anything else, so a rebuild with DevNum_New of 0 leaves the list
                // empty.
                DeviceList.Clear();

                // 延遲Init時間5s，執行偵測設備功能可能會導致InitFile失敗
                if (DevNum_New > 0)
                    // Sleep 不能拿掉
                    Thread.Sleep(5000);
                // An exception ends the loop quietly and keeps the devices added so far.
                try
                {
                    // Instances are opened by 1-based number while Index stays 0-based; e.g. i = 0
                    // opens instance 1, and _Initial receives 0.
                    for (int i = 0; i < DevNum_New; i++)
                    {
                        MonitorDevice temp = new MonitorDevice();
                        temp.Index = i;
                        // 開啟設備    
                        temp.Handle = HID_Basic.openMyDevice_Overlapped(VID, PID, 0x00, 0x00, (UInt16)(i + 1));

                        // A zero handle means the open failed, and the setup queries are skipped.
                        temp.InitStatus = temp.Handle != IntPtr.Zero;

                        if (temp.InitStatus)
                        {
                            //設備初始化
                            temp.InitStatus &= GetDeviceModelIndex(temp.Handle, out temp.ModelIndex);
                            // The bool &= operator does not short-circuit, so the ID query and
                            // _Initial still run after an earlier step fails; InitStatus stays
                            // true only if all three return true.
                            temp.InitStatus &= GetDeviceID(temp.Handle, out temp.ID);
                            temp.InitStatus &= _Initial(temp.Index);
                        }

                        if (temp.InitStatus)
                        {
                            DeviceList.Add(temp);
                        }
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Sends a GET whose code bytes are fixed here rather than taken from Dict_CMD, then reads
        /// one reply and takes its byte 10 raw, without the 0x30 offset GetCommand removes. On a
        /// failed transfer ModelIndex stays 0 and false is returned.
        /// </summary>
        static private bool GetDeviceModelIndex(IntPtr Handle, out byte ModelIndex)
        {
            ModelIndex = 0x00;
            int flag = 1;

            byte[] tx = new byte[64];
            tx[0] = CMD_ReportID;
            tx[1] = CMD_Header;
            tx[2] = CMD_Get;
            tx[3] = (byte)0x30;
            tx[4] = (byte)0x30;
            tx[5] = (byte)0x31;
            tx[6] = (byte)0x34;
            tx[7] = (byte)0x30;
            tx[8] = CMD_End;

            // The flag stays 1 only if both transfers report 1; the read still runs after a failed
            // write.
            flag &= HID_Basic.WriteDeviceOutput_Overlapped(Handle, tx, (ushort)tx.Length) == 1 ? 1 : 0;
            // 刷新顯存
            Array.Clear(tx, 0, tx.Length);
            flag &= HID_Basic.ReadDeviceInput_Overlapped(Handle, tx, (ushort)tx.Length) == 1 ? 1 : 0;



            if (flag == 1)
            {
                ModelIndex = tx[10];
            }

            return flag == 1;
        }
        /// <summary>
        /// Sends a bare two-byte request (report ID plus 0xB4) and builds a 32-bit ID from the
        /// reply; false, with ID 0, if either transfer fails.
        /// </summary>
        static private bool GetDeviceID(IntPtr Handle, out int ID)
        {
            ID = 0x00;
            int flag = 1;

            byte[] tx = new byte[64];
            tx[0] = CMD_ReportID;
            tx[1] = 0xB4;

            flag &= HID_Basic.WriteDeviceOutput_Overlapped(Handle, tx, (ushort)tx.Length) == 1 ? 1 : 0;
            // 刷新顯存
            Array.Clear(tx, 0, tx.Length);
            flag &= HID_Basic.ReadDeviceInput_Overlapped(Handle, tx, (ushort)tx.Length) == 1 ? 1 : 0;

            if (flag == 1)
            {
                // Bytes 2 to 5 are little-endian, byte 2 lowest: e.g. 0x78, 0x56, 0x34, 0x12 give
                // 0x12345678.
                ID = (tx[5] << 24) | (tx[4] << 16) | (tx[3] << 8) | tx[2];
            }

            return flag == 1;

        }


        /// <summary>
        /// Shared by GetCommand and SetCommand and reused on every call; touch them only while
        /// holding Lock, since another call would overwrite a request or reply mid-exchange.
        /// </summary>
        static byte[] Rx = new byte[64];
        static byte[] Tx = new byte[64];
        /// <summary>
        /// Reads one setting from the device at position index in DeviceList: retries the write and
        /// read, then turns the three value characters at Rx[8..10] into an int according to cmd
        /// and the device's model.
        /// </summary>
        public static bool GetCommand(CMD cmd, out int value, int index = 0)
        {
            lock (Lock)
            {
                bool flag = false;
                int cycle = 0;
                // At most 61 attempts (cycle 0 through 60), 50 ms apart. An index outside
                // DeviceList throws inside the try and counts as a failed attempt.
                while (!flag && cycle <= 60)
                {
                    try
                    {
                        value = 0;
                        // Zeroing the whole buffer keeps bytes 9 to 63 free of a previous SET's
                        // value characters.
                        Array.Clear(Tx, 0, Tx.Count());
                        // 填入資料
                        Tx[0] = CMD_ReportID;
                        Tx[1] = CMD_Header;
                        Tx[2] = CMD_Get;
                        Tx[3] = (byte)0x30;
                        Tx[4] = (byte)0x30;
                        Tx[5] = Dict_CMD[cmd][0];
                        Tx[6] = Dict_CMD[cmd][1];
                        Tx[7] = Dict_CMD[cmd][2];
                        // GET carries no value characters, so its end marker sits at offset 8; SET
                        // puts it at 11.
                        Tx[8] = CMD_End;

                        // 發送GET指令
                        flag = HID_Basic.WriteDeviceOutput_Overlapped(DeviceList[index].Handle, Tx, (ushort)Tx.Length) == 1;

                        // 刷新顯存
                        Array.Clear(Rx, 0, Rx.Length);
                        // 從設備讀取資料
                        flag &= HID_Basic.ReadDeviceInput_Overlapped(DeviceList[index].Handle, Rx, (ushort)Rx.Length) == 1;

                        // Success needs both transfers only; the reply's header byte is not
                        // checked, unlike in SetCommand.
                        if (flag)
                            break;


                        Thread.Sleep(50);
                        cycle++;
                    }
                    catch (Exception)
                    {
                        Thread.Sleep(50);
                        cycle++;
                    }
                }

                // 讀取結果換算十進位數值
                try
                {
                    // Decoding also runs after every attempt failed, using whatever Rx then holds,
                    // while false is returned; check the return before using value.
                    switch (cmd)
                    {
                        case CMD.Brightness:
                        case CMD.FirmWare:
                            // Decimal digits: reply characters 0x30, 0x37, 0x35 give 0 + 70 + 5 =
                            // 75.
                            value = 100 * (Rx[8] - 0x30) + 10 * (Rx[9] - 0x30) + (Rx[10] - 0x30);
                            break;
                        case CMD.Assistance:
                            // These model indices send Assistance as one digit in the last
                            // character; the other models use the three base-16 digits.
                            switch (DeviceList[index].ModelIndex)
                            {
                                case 0x3E:
                                case 0x4D:
                                case 0x56:
                                case 0x62:
                                case 0x66:
                                case 0x67:
                                    value = Rx[10] - 0x30;
                                    break;
                                default:
                                    value = 256 * (Rx[8] - 0x30) + 16 * (Rx[9] - 0x30) + (Rx[10] - 0x30);
                                    break;
                            }
                            break;
                        default:
                            // Three base-16 digits offset from 0x30, with 10 to 15 arriving as
                            // 0x3A to 0x3F: 0x30, 0x31, 0x32 give 0 + 16 + 2 = 18.
                            value = 256 * (Rx[8] - 0x30) + 16 * (Rx[9] - 0x30) + (Rx[10] - 0x30);
                            break;
                    }

                    return flag;
                }
                catch (Exception)
                {
                    value = 0;
                    return false;
                }
            }
        }
        /// <summary>
        /// Writes one setting to the device at position index in DeviceList, encoding value as
        /// three characters offset from 0x30. It then reads until a reply with header byte 0x35
        /// arrives.
        /// </summary>
        public static bool SetCommand(CMD cmd, int value, int index = 0)
        {
            lock (Lock)
            {
                bool flag = false;
                try
                {
                    Array.Clear(Tx, 0, Tx.Count());
                    // 填入資料
                    Tx[0] = CMD_ReportID;
                    Tx[1] = CMD_Header;
                    Tx[2] = CMD_Set;
                    Tx[3] = (byte)0x30;
                    Tx[4] = (byte)0x30;
                    Tx[5] = Dict_CMD[cmd][0];
                    Tx[6] = Dict_CMD[cmd][1];
                    Tx[7] = Dict_CMD[cmd][2];
                    if (cmd == CMD.Brightness)
                    {
                        // Decimal digits, so only 0 to 999 fit: 75 becomes 0x30, 0x37, 0x35; 1075
                        // would also send 075.
                        Tx[8] = (byte)((value / 100) % 10 + 0x30);
                        Tx[9] = (byte)((value / 10) % 10 + 0x30);
                        Tx[10] = (byte)(value % 10 + 0x30);
                    }
                    else
                    {
                        // Base-16 digits, so only 0 to 4095 fit: 18 becomes 0x30 (18/256 = 0),
                        // 0x31 (18/16 = 1), 0x32 (18 % 16 = 2).
                        Tx[8] = (byte)((value / 256) % 16 + 0x30);
                        Tx[9] = (byte)((value / 16) % 16 + 0x30);
                        Tx[10] = (byte)(value % 16 + 0x30);
                    }
                    Tx[11] = CMD_End;
                    // 發送SET指令
                    flag = HID_Basic.WriteDeviceOutput_Overlapped(DeviceList[index].Handle, Tx, (ushort)Tx.Length) == 1;

                    // 刷新顯存
                    Array.Clear(Rx, 0, Rx.Length);
                    // Allows up to 100 reads, 5 ms apart; Rx was just cleared, so Rx[1] is 0 and
                    // the first read always happens.
                    int cycle = 100;
                    // 從設備讀取資料Aimpoint
                    if (flag)
                        while (Rx[1] != 0x35 && (cycle--) > 0)
                        {
                            // Reads until the reply header byte 0x35 appears or the retry count
                            // runs out.
                            flag = HID_Basic.ReadDeviceInput_Overlapped(DeviceList[index].Handle, Rx, (ushort)Rx.Length) == 1;
                            Thread.Sleep(5);
                        }

                    // The flag holds the outcome of the last transfer, so it can be true even when
                    // no reply with header 0x35 arrived within the 100 reads.
                    return flag;
                }
                catch (Exception)
                {
                    // Covers an index outside DeviceList and a cmd missing from Dict_CMD.
                    return false;
                }
            }
        }

        /// <summary>
        /// Rebuilds List_MonitorItem from DeviceList by looking up each model index in MonitorInfo,
        /// then stores the matched names, comma-joined, under Monitor_Device in the registry.
        /// Returns true whenever DeviceList is non-empty, even if no model matched.
        /// </summary>
        public static bool CheckisMonitorConnected()
        {
            bool result = false;
            // Cleared on every call, even with no devices. Nothing here takes Lock, so readers on
            // other threads can see a partly rebuilt list.
            List_MonitorItem.Clear();
            if (DeviceList.Count > 0)
            {
                string names = "";
                for (int i = 0; i < DeviceList.Count; i++)
                {
                    MonitorItem item = new MonitorItem();
                    item.Index = DeviceList[i].Index;
                    item.ModelIndex = DeviceList[i].ModelIndex;
                    // Row layout by field: 0 model index in hex, 1 name, 2 HDR, 3 OSD mode, 4
                    // style pairs, 5 input pairs, 6 and 7 assistance and crosshair, 8 aim type, 9
                    // to 11 more flags. A flag reads true only for "T".
                    foreach (string info in MonitorInfo)
                    {
                        string[] fields = info.Split('|');
                        // Int32Converter accepts the 0x prefix, so "0x5C" becomes 92. A malformed
                        // row throws out of this method.
                        if (Convert.ToInt32(new Int32Converter().ConvertFromString(fields[0])) == item.ModelIndex)
                        {
                            item.ShowName = fields[1];
                            item.isHDRSupport = fields[2] == "T";
                            // Enum.Parse also takes numeric text, so "0" gives Gaming, the mode
                            // every row in MonitorInfo uses.
                            item.OSDModeType = (int)(EnumOSDMode)Enum.Parse(typeof(EnumOSDMode), fields[3]);
                            item.ModeStyle = new List<EnumOSDModeStyle>();
                            item.StyleID = new List<int>();
                            item.StyleText = new List<string>();

                            // 依韌體版本判斷是否支援PremiumColor
                            if (item.ModelIndex == 0x65 || item.ModelIndex == 0x76 || item.ModelIndex == 0x77 || item.ModelIndex == 0x83)
                            {
                                int firmware;
                                if (GetCommand(CMD.FirmWare, out firmware, DeviceList[i].Index))
                                {
                                    // Firmware is decoded as decimal digits: reply '0','3','7'
                                    // gives 37, which meets the 0x76 threshold; a failed read adds
                                    // nothing.
                                    if ((item.ModelIndex == 0x65 && firmware >= 17) ||
                                        (item.ModelIndex == 0x76 && firmware >= 37) ||
                                        (item.ModelIndex == 0x77 && firmware >= 24) ||
                                        (item.ModelIndex == 0x83 && firmware >= 105))
                                    {
                                        // PremiumColor goes in ahead of the table's styles;
                                        // ModeStyle, StyleID and StyleText stay index-aligned, one
                                        // entry each per style.
                                        item.ModeStyle.Add(EnumOSDModeStyle.PremiumColor);
                                        item.StyleID.Add(1);
                                        item.StyleText.Add("PremiumColor");
                                    }
                                }
                            }

                            // Reads two hex characters per style: "0102" gives 1 and 2
                            // (PremiumColor, User); an odd trailing character is ignored.
                            for (int j = 0; j < fields[4].Length / 2; j++)
                            {
                                int style = Convert.ToInt32(fields[4].Substring(j * 2, 2), 16);
                                // Parses the decimal text of the value: 0x11 becomes "17", giving
                                // User_Pro. A number with no member still parses as a bare value,
                                // and GetName then adds null to StyleText.
                                item.ModeStyle.Add((EnumOSDModeStyle)Enum.Parse(typeof(EnumOSDModeStyle), style.ToString()));
                                item.StyleID.Add(style);
                                item.StyleText.Add(Enum.GetName(typeof(EnumOSDModeStyle), style));
                            }

                            item.InputSource = new List<EnumInputSource_CMD>();
                            // Same hex-pair scheme: "00010203" yields HDMI1, HDMI2, DP and TypeC.
                            for (int j = 0; j < fields[5].Length / 2; j++)
                            {
                                int source = Convert.ToInt32(fields[5].Substring(j * 2, 2), 16);
                                item.InputSource.Add((EnumInputSource_CMD)Enum.Parse(typeof(EnumInputSource_CMD), source.ToString()));
                            }

                            item.isScreenAssistanceSupport = fields[6] == "T";
                            item.isSmartCrosshairSupport = fields[7] == "T";
                            item.AimType = Convert.ToInt32(fields[8]);
                            item.isNightVersionSupport = fields[9] == "T";
                            item.isOptixScopeSupport = fields[10] == "T";
                            item.isPIPPBPSupport = fields[11] == "T";
                            // The first matching row wins.
                            break;
                        }
                    }

                    // A device with no matching row keeps a null ShowName and is left out of both
                    // the list and the registry value.
                    if (item.ShowName != null)
                    {
                        names = names + item.ShowName + ",";
                        List_MonitorItem.Add(item);
                    }
                }

                if (!string.IsNullOrEmpty(names))
                {
                    // Drops the trailing comma: "A,B," becomes "A,B".
                    names = names.Remove(names.Length - 1, 1);
                    C_Registry.SetKeyValue(C_Registry.B922_Path, "Monitor_Device", names, RegistryValueKind.String);
                }
                else
                {
                    C_Registry.SetKeyValue(C_Registry.B922_Path, "Monitor_Device", "", RegistryValueKind.String);
                }
                result = true;
            }
            else
            {
                C_Registry.SetKeyValue(C_Registry.B922_Path, "Monitor_Device", "", RegistryValueKind.String);
            }
            return result;
        }
        #endregion 雜項

        #region 根據機種屬性定義
        /// <summary>
        /// Parsed from field 3 of MonitorInfo and stored as an int in MonitorItem.OSDModeType.
        /// </summary>
        public enum EnumOSDMode
        {
            Gaming = 0,
            Creator,
            Commercial,
        }
        /// <summary>
        /// The values are the two-character hex codes listed in field 4 of MonitorInfo, so changing
        /// one breaks the table parse.
        /// </summary>
        public enum EnumOSDModeStyle  // 請與CMD對應
        {
            PremiumColor = 0x01,
            User = 0x02,
            

            // Gaming
            FPS = 0x03,
            RTS = 0x04,
            RPG = 0x05,
            Racing = 0x06,

            // Creator or Commercial
            User_Pro = 0x11,
            AntiBlue = 0x12,
            Movie = 0x13,
            Office = 0x14,
            
            sRGB = 0x15,
            AdobeRGB = 0x16,
            DisplayP3 = 0x17,

            //Creator only 
            Reader = 0x18,
            Cinema = 0x19,
            Designer= 0x1A,
        }
        #endregion 根據機種屬性定義

        #region 以下為採用IC慣用的Command編碼
        // 0x30 ASCII Code
        // 先定義再換算回十進位

        public class MonitorItem
        {
            /// <summary>
            /// Holds the device's own Index, copied from MonitorDevice, not its position in
            /// DeviceList.
            /// </summary>
            public int Index { get; set; }
            public int ModelIndex { get; set; }
            public string ShowName { get; set; }
            public bool isHDRSupport { get; set; }
            public int OSDModeType { get; set; }
            /// <summary>
            /// ModeStyle, StyleID and StyleText are parallel lists filled together, one entry per
            /// style.
            /// </summary>
            public List<EnumOSDModeStyle> ModeStyle { get; set; }
            public List<int> StyleID { get; set; }
            public List<string> StyleText { get; set; }


            // If (Gaming Mode)
            // GameMode => {User		= 0x00,FPS	= 0x01, Racing = 0x02, RTS		= 0x03, RPG		= 0x04 }

            // 亮度 Brightness
            // Brightness MAX           = 0x64(100)
            // Brightness MIN           = 0x00(0)
            // Brightness Initial Value = 0x64(100)
            public int Brightness { get; set; }

            // 輸入訊號
            public List<EnumInputSource_CMD> InputSource { get; set; }

            public bool isScreenAssistanceSupport { get; set; }
            public bool isSmartCrosshairSupport { get; set; }
            public int AimType { get; set; }  // 0:無瞄準器, 1:10種瞄準器, 2:6種瞄準器
            public bool isNightVersionSupport { get; set; }
            public bool isOptixScopeSupport { get; set; }
            public bool isPIPPBPSupport { get; set; }
        }
        // 目前OSD UX的定義[來源:Z:\Re-Build OSD\Development\GAMING LCD RE-BUILD UX FLOW V7.vsdx]
        // OSD UX v7+V4(20230111第二版)
        // OSD DFU Final(20230111第二版)
        // 目前MCU 韌體設計[依照當前OSD Flow 產生的CMD設計]
        public static string[] MonitorInfo =
        {
              "0x5C|MPG ARTYMIS 273CQRX-QD|T|0|01020304050611121314151617|00010203|F|T|0|T|T|T",
              "0x76|Optix MPG321QRF-QD|T|0|020304050611121314151617|00010203|F|T|2|T|T|T",
              "0x77|Optix MPG321UR-QD|T|0|020304050611121314151617|00010203|F|T|2|T|T|T",
              "0x71|Optix MPG341QR|T|0|02030405061112131415|00010203|F|T|2|T|T|T",
              "0x80|Optix MAG281URF|T|0|0203040506111213141517|00010203|F|T|2|T|T|T",
              "0x7C|Optix MAG274QRX|T|0|020304050611121314151617|00010203|F|T|2|T|T|T",
              "0x83|Optix MPG321UR-Q Xbox Edition|T|0|020304050611121314151617|00010203|F|T|2|T|T|T",
              "0x90|MEG 342C QD-OLED|T|0|01020304050611121314151617|00010203|F|T|2|T|T|T",
              "0x8F|MAG 275CQRX|T|0|0102030405061112131415|00010203|F|T|2|T|T|T",
              "0x91|MAG 325CQRX|T|0|0102030405061112131415|00010203|F|T|2|T|T|T"
        };

        /// <summary>
        /// Rebuilt in place by CheckisMonitorConnected on the Detect thread.
        /// </summary>
        public static List<MonitorItem> List_MonitorItem = new List<MonitorItem>();

        /// <summary>
        /// If passed to SetCommand, 10 is sent as base-16 digits: 0x30, 0x30, 0x3A.
        /// </summary>
        public enum EnumOSDCurrentMode_CMD
        {
            GameMode = 0,
            ProMode = 10,
        }

        /// <summary>
        /// Numbered independently of EnumOSDModeStyle (FPS is 1 here, 3 there), so the two cannot
        /// be cast into each other.
        /// </summary>
        public enum EnumGameMode_CMD
        {
            User = 0,
            FPS = 1,
            Racing = 2,
            RTS = 3,
            RPG = 4,
            PremiumColor = 5,
        }

        /// <summary>
        /// Values are not in declaration order; each name carries its own explicit number.
        /// </summary>
        public enum EnumProMode_Creator_CMD
        {
            User = 0,
            //OLED Only
            AntiBlue = 8,
            Movie = 4,
            //Merge to Cinema
            OfficeOrCinema = 5,
            sRGB = 3,
            //OLED Only
            AdobeRGB = 1,
            //OLED Only
            DisplayP3 = 2,
            //OLED Only
            Reader = 6,
        }

        public enum EnumProMode_Gaming_CMD
        {
            User = 0,
            AntiBlueOrReader = 1,
            MovieOrCinema = 2,
            OfficeOrDesigner = 3,
            sRGB = 4,
            AdobeRGB = 5,
            DisplayP3 = 6,
        }
        public enum EnumProMode_Commercial_CMD
        {
            User = 0,
            AntiBlue = 9,
            Movie = 5,
            Office = 6,
            sRGB = 3,
            //OLED Only
            AdobeRGB = 1,
            //OLED Only
            DisplayP3 = 2,
        }


        /// <summary>
        /// Implicit values 0 to 3, matching the hex pairs in field 5 of MonitorInfo.
        /// </summary>
        public enum EnumInputSource_CMD
        {
            HDMI1,
            HDMI2,
            DP,
            TypeC
        }

        // [VA only]
        public enum EnumScreenAssistance_CMD
        {
            Off,
            TypeRed1,
            TypeRed2,
            TypeRed3,
            TypeRed4,
            TypeRed5,
            TypeRed6,
            TypeWhite1,
            TypeWhite2,
            TypeWhite3,
            TypeWhite4,
            TypeWhite5,
            TypeWhite6
        }

        // [IPS only]
        public enum EnumSmartCroshair_CMD
        {
            Off,
            Type1,
            Type2,
            Type3,
            Type4,
            Type5,
            Type6,
        }
        /// <summary>
        /// Implicit values 0 to 2 in declaration order.
        /// </summary>
        public enum EnumSmartCroshair_Color_CMD
        {
            White,
            Red,
            Auto,
        }

        // [Green only]
        public enum EnumNightVersion_CMD
        {
            Off,
            Normal,
            Strong,
            Strongest,
            AI,
        }

        // [Blue only]
        public enum EnumResponseTime_CMD
        {
            Normal,
            Fast,
            Fastest
        }

        // [Blue only]
        public enum EnumOptixScope_CMD
        {
            Off,
            On
        }

        // [White or PPP only]
        public enum EnumPIPPBP_CMD
        {
            Off,
            PIPOn,
            PBPOn
        }

        // [White only]
        public enum EnumHDR_CMD
        {
            Off,
            On
        }

        // [Magenta only]
        public enum EnumHDCR_CMD
        {
            Off,
            On
        }

        #endregion 以下為採用IC慣用的Command編碼
    }
    /// <summary>
    /// Must stay fields: DeviceListInit passes ModelIndex and ID as out arguments, which C# does
    /// not allow for properties.
    /// </summary>
    public class MonitorDevice
    {
        public bool InitStatus;
        public IntPtr Handle;
        public byte ModelIndex;
        public int ID;
        public int Index;

        public MonitorDevice()
        {
            InitStatus = false;
            Handle = IntPtr.Zero;
            ModelIndex = 0;
            ID = 0;
            Index = 0;
        }

        /// <summary>
        /// Marks the device initialized without running any of the setup queries.
        /// </summary>
        public MonitorDevice(
                IntPtr Handle,
                byte ModelIndex,
                int ID,
                int Index
                )
        {
            InitStatus = true;
            this.Handle = Handle;
            this.ModelIndex = ModelIndex;
            this.ID = ID;
            this.Index = Index;
        }
    }

}
