/*
 * Finds monitors with a fixed USB vendor and product ID over HID and reads or writes their
 * on-screen-display settings with 64-byte reports. Callers set DevNum, call DeviceListInit to open
 * the devices and fill DeviceList, then address a device by its position in that list. A request
 * holds the report ID, a header, a get or set byte, two fixed bytes, the setting's three code
 * bytes from Dict_CMD, an encoded value for sets, and an end byte. Every public method holds the
 * one static Lock, because all requests share the static Tx and Rx buffers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PelravelHid;

namespace KnobController
{
    public class OSDControl
    {
        /// <summary>
        /// Keys into Dict_CMD; these numbers are only indexes and are not the bytes sent.
        /// </summary>
        public enum CMD
        {
            Brightness = 0,
            OSDCurrentMode = 1,
            GameMode = 2,
            ProMode = 3,
            ProMode_Creator = 4,
            InputSource = 5,
            Assistance = 6,
            Crosshair = 7,
            Crosshair_Color = 8,
            NightVision = 9,
            ResponseTime = 10,
            OptixScope = 11,
            OptixScope_Size = 12,
            OptixScope_Ratio = 13,
            PIPPBP = 14,
            HDR = 15,
            HDCR = 16,
            ECOMode = 17,
            FirmWare = 18,
        }

        public enum EnumOSDCurrentMode_CMD
        {
            GameMode = 0,
            ProMode = 10,
        }

        #region Gaming & Creator SKU
        /// <summary>
        /// Command values for game modes, ordered differently from EnumOSDControl_GameMode, e.g.
        /// FPS is 1 here but 3 there.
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

        //Gaming
        public enum EnumProMode_Gaming_CMD
        {
            /// <summary>
            /// Each of 1, 2 and 3 stands for two mode names, so a value read back cannot tell, for
            /// example, AntiBlue from Reader.
            /// </summary>
            User = 0,

            AntiBlueOrReader = 1,
            MovieOrCinema = 2,
            OfficeOrDesigner = 3,

            sRGB = 4,
            AdobeRGB = 5,
            DisplayP3 = 6,
        }

        //Creator
        public enum EnumProMode_Creator_CMD
        {
            /// <summary>
            /// Creator-SKU values are not in menu order, e.g. AdobeRGB is 1 and AntiBlue 8, and
            /// OfficeOrCinema 5 serves two names.
            /// </summary>
            User = 0,

            AntiBlue = 8,
            Movie = 4,
            OfficeOrCinema = 5,

            sRGB = 3,
            AdobeRGB = 1,
            DisplayP3 = 2,
            Reader = 6,
        }
        #endregion

        #region Commercial SKU
        /// <summary>
        /// Shares the AdobeRGB, DisplayP3 and sRGB numbers with the Creator set but uses different
        /// numbers for AntiBlue, Movie and Office.
        /// </summary>
        public enum EnumProMode_Commercial_CMD
        {
            User = 0,

            AntiBlue = 9,
            Movie = 5,
            Office = 6,

            sRGB = 3,
            AdobeRGB = 1,
            DisplayP3 = 2,
        }
        #endregion

        #region MPG271QR X24
        public enum EnumInputSource_CMD
        {
            HDMI1 = 0,
            HDMI2 = 1,
            DP = 2,
            TypeC = 3,
        }

        /// <summary>
        /// Red types come first here, as 1 to 6, and white types follow as 7 to 12.
        /// </summary>
        public enum EnumScreenAssistance_CMD
        {
            Off = 0,
            TypeRed1 = 1,
            TypeRed2 = 2,
            TypeRed3 = 3,
            TypeRed4 = 4,
            TypeRed5 = 5,
            TypeRed6 = 6,
            TypeWhite1 = 7,
            TypeWhite2 = 8,
            TypeWhite3 = 9,
            TypeWhite4 = 10,
            TypeWhite5 = 11,
            TypeWhite6 = 12,
        }

        /// <summary>
        /// The crosshair set a monitor takes (field 8 of its row in MonitorInfo): type 0 or type 1
        /// screen-assistance images.
        /// </summary>
        public enum EnumAimType
        {
            Small_round = 0,
            Big_round = 1,
        }

        public enum EnumSmartCroshair_CMD
        {
            Off = 0,
            Type1 = 1,
            Type2 = 2,
            Type3 = 3,
            Type4 = 4,
            Type5 = 5,
            Type6 = 6,
        }

        public enum EnumSmartCroshair_Color_CMD
        {
            White = 0,
            Red = 1,
            Auto = 2,
        }

        public enum EnumNightVersion_CMD
        {
            Off = 0,
            Normal = 1,
            Strong = 2,
            Strongest = 3,
            AI = 4,
        }

        public enum EnumResponseTime_CMD
        {
            Normal = 0,
            Fast = 1,
            Fastest = 2,
        }

        public enum EnumOptixScope_CMD
        {
            Off = 0,
            On = 1,
        }

        public enum EnumPIPPBP_CMD
        {
            Off = 0,
            PIPOn = 1,
            PBPOn = 2,
        }

        public enum EnumHDR_CMD
        {
            Off = 0,
            On = 1,
        }

        public enum EnumHDCR_CMD
        {
            Off = 0,
            On = 1,
        }
        #endregion

        /// <summary>
        /// Used both to count matching devices and to open them.
        /// </summary>
        private const ushort VID = 5218;
        private const ushort PID = 16292;

        private const byte CMD_ReportID = 0x01;
        private const byte CMD_Header = 0x35;
        private const byte CMD_Get = 0x38;
        private const byte CMD_Set = 0x62;
        private const byte CMD_End = 0x0D;

        /// <summary>
        /// Serializes every HID exchange, since Tx, Rx and DeviceList are shared static state.
        /// </summary>
        private static object Lock = new object();

        public static bool isODSControlInit = false;
        /// <summary>
        /// Number of devices DeviceListInit tries to open; DetectDeviceNum returns a count but does
        /// not store it here.
        /// </summary>
        public static int DevNum = 0;
        public static int DevNum_New = 0;
        /// <summary>
        /// Holds only devices that opened and answered both queries, so list positions can differ
        /// from MonitorDevice.Index when a device fails.
        /// </summary>
        public static List<MonitorDevice> DeviceList = new List<MonitorDevice>();

        private static byte[] Rx = new byte[64];
        private static byte[] Tx = new byte[64];

        /// <summary>
        /// The three bytes of each entry go into Tx[5] to Tx[7] of get and set requests; Assistance
        /// and Crosshair map to the same bytes.
        /// </summary>
        private static Dictionary<CMD, byte[]> Dict_CMD = new Dictionary<CMD, byte[]>()
        {
            {CMD.Brightness, new byte[] {0x34,0x30,0x30}},
            {CMD.OSDCurrentMode, new byte[] {0x31,0x32,0x30} },
            {CMD.GameMode, new byte[] {0x32,0x30,0x30} },
            {CMD.ProMode, new byte[] {0x33,0x30,0x30} },
            {CMD.ProMode_Creator, new byte[] {0x33,0x35,0x30} },
            {CMD.InputSource, new byte[] {0x35,0x30,0x30} },
            {CMD.Assistance, new byte[] {0x32,0x37,0x30} },
            {CMD.Crosshair, new byte[] {0x32,0x37,0x30} },
            {CMD.Crosshair_Color, new byte[] {0x32,0x37,0x31} },
            {CMD.NightVision, new byte[] {0x32,0x3B,0x30} },
            {CMD.ResponseTime, new byte[] {0x32,0x32,0x30} },
            {CMD.OptixScope, new byte[] {0x32,0x41,0x30} },
            {CMD.OptixScope_Size, new byte[] {0x32,0x41,0x31} },
            {CMD.OptixScope_Ratio, new byte[] {0x32,0x41,0x32} },
            {CMD.PIPPBP, new byte[] {0x36,0x30,0x30} },
            {CMD.HDR, new byte[] {0x31,0x39,0x30} },
            {CMD.HDCR, new byte[] {0x32,0x34,0x30} },
            {CMD.ECOMode, new byte[] {0x38,0x3F,0x30} },
            {CMD.FirmWare, new byte[] {0x31,0x3C,0x30} },
        };

        public static int DetectDeviceNum()       //偵測對應裝置的數量
        {
            lock (Lock)
            {
                return HID_Basic.IsDeviceConnect_Number(VID, PID, 0, 0);
            }
        }

        /// <summary>
        /// Rebuilds DeviceList from scratch for DevNum devices, opening each by its 1-based
        /// instance number; if any device is expected it first waits 5 seconds. An exception ends
        /// the scan early and keeps the entries added so far.
        /// </summary>
        public static void DeviceListInit()     //開啟裝置的裝置數量，並取得裝置的ModelIndex
        {
            lock (Lock)
            {
                try
                {
                    DeviceList.Clear();
                    if (DevNum > 0)
                    {
                        Thread.Sleep(5000);
                    }
                    for (int i = 0; i < DevNum; i++)
                    {
                        MonitorDevice device = new MonitorDevice();
                        device.Index = i;
                        device.Handle = HID_Basic.openMyDevice_Overlapped(VID, PID, 0, 0, (ushort)(i + 1));
                        device.InitStatus = device.Handle != IntPtr.Zero;
                        if (device.InitStatus)
                        {
                            // The ID query runs even when the model query failed, but a failure in
                            // either keeps the device out of the list.
                            device.InitStatus &= GetDeviceModelIndex(device.Handle, out device.ModelIndex);
                            device.InitStatus &= GetDeviceID(device.Handle, out device.ID);
                        }
                        if (device.InitStatus)
                        {
                            DeviceList.Add(device);
                        }
                    }
                    return;
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Sends a fixed get request and takes the model index from byte 10 of the reply;
        /// ModelIndex stays 0 when the write or the read fails.
        /// </summary>
        private static bool GetDeviceModelIndex(IntPtr Handle, out byte ModelIndex)     //取得裝置的 ModelIndex
        {
            ModelIndex = 0;
            bool isSucess = true;

            byte[] Data = new byte[64];
            Data[0] = CMD_ReportID;
            Data[1] = CMD_Header;
            Data[2] = CMD_Get;
            Data[3] = 0x30;
            Data[4] = 0x30;
            Data[5] = 0x31;
            Data[6] = 0x34;
            Data[7] = 0x30;
            Data[8] = CMD_End;

            isSucess &= (HID_Basic.WriteDeviceOutput_Overlapped(Handle, Data, (ushort)Data.Length) == 1);

            Array.Clear(Data, 0, Data.Length);
            isSucess &= (HID_Basic.ReadDeviceInput_Overlapped(Handle, Data, (ushort)Data.Length) == 1);
            if (isSucess)
            {
                ModelIndex = Data[10];
            }
            return isSucess;
        }

        /// <summary>
        /// Sends a two-byte request and builds the ID little-endian from reply bytes 2 to 5, e.g.
        /// bytes 0x10, 0x20, 0, 0 give 0x2010, which is 8208.
        /// </summary>
        private static bool GetDeviceID(IntPtr Handle, out int ID)
        {
            ID = 0;
            bool isSucess = true;

            byte[] Data = new byte[64];
            Data[0] = 0x01;
            Data[1] = 0xB4;

            isSucess &= (HID_Basic.WriteDeviceOutput_Overlapped(Handle, Data, (ushort)Data.Length) == 1);

            Array.Clear(Data, 0, Data.Length);
            isSucess &= (HID_Basic.ReadDeviceInput_Overlapped(Handle, Data, (ushort)Data.Length) == 1);
            if (isSucess)
            {
                ID = (Data[5] << 24 | Data[4] << 16 | Data[3] << 8 | Data[2]);
            }
            return isSucess;
        }

        /// <summary>
        /// Sends a get request for cmd to DeviceList[index] and retries until both the write and
        /// the read succeed, up to 61 attempts 50 ms apart; an index outside the list throws inside
        /// the loop and counts as a failed attempt. The value is parsed from Rx even when every
        /// attempt failed, and the return value tells the caller whether to trust it.
        /// </summary>
        public static bool GetCommand(CMD cmd, out int value, int index = 0)       //根據不同裝置讀取當前設定值
        {
            lock (Lock)
            {
                bool isSucess = false;

                int tryCount = 0;
                while (!isSucess && tryCount <= 60)
                {
                    try
                    {
                        value = 0;
                        Array.Clear(Tx, 0, Tx.Count());
                        Tx[0] = CMD_ReportID;
                        Tx[1] = CMD_Header;
                        Tx[2] = CMD_Get;
                        Tx[3] = 0x30;
                        Tx[4] = 0x30;
                        Tx[5] = Dict_CMD[cmd][0];
                        Tx[6] = Dict_CMD[cmd][1];
                        Tx[7] = Dict_CMD[cmd][2];
                        Tx[8] = CMD_End;

                        isSucess = (HID_Basic.WriteDeviceOutput_Overlapped(DeviceList[index].Handle, Tx, (ushort)Tx.Length) == 1);

                        Array.Clear(Rx, 0, Rx.Length);
                        
                        isSucess &= (HID_Basic.ReadDeviceInput_Overlapped(DeviceList[index].Handle, Rx, (ushort)Rx.Length) == 1);
                        if (isSucess)
                        {
                            break;
                        }
                        Thread.Sleep(50);
                        tryCount++;
                        continue;
                    }
                    catch (Exception)
                    {
                        Thread.Sleep(50);
                        tryCount++;
                        continue;
                    }
                }

                try
                {
                    switch (cmd)
                    {
                        case CMD.Brightness:
                        case CMD.FirmWare:
                            // Brightness and firmware come back as three decimal digit characters,
                            // each offset by 0x30, e.g. 0x30, 0x37, 0x35 gives 75.
                            value = (Rx[8] - 0x30) * 100 + (Rx[9] - 0x30) * 10 + (Rx[10] - 0x30);
                            break;
                        case CMD.Assistance:
                            switch (DeviceList[index].ModelIndex)
                            {
                                // For these model indexes only the last character carries the
                                // assistance value.
                                case 0x3E:
                                case 0x4D:
                                case 0x56:
                                case 0x62:
                                case 0x66:
                                case 0x67:
                                    value = (Rx[10] - 0x30);
                                    break;
                                default:
                                    value = (Rx[8] - 0x30) * 256 + (Rx[9] - 0x30) * 16 + (Rx[10] - 0x30);
                                    break;
                            }
                            break;

                        default:
                            // Other settings use the same three characters as base-16 places, e.g.
                            // 0x30, 0x31, 0x32 gives 0*256 + 1*16 + 2 = 18.
                            value = (Rx[8] - 0x30) * 256 + (Rx[9] - 0x30) * 16 + (Rx[10] - 0x30);
                            break;
                    }
                    return isSucess;
                    
                }
                catch (Exception)
                {
                    value = 0;
                    return false;
                }
            }
        }

        /// <summary>
        /// Builds a set request with the value in Tx[8] to Tx[10] and the end byte at Tx[11],
        /// writes it once, then reads the reply; it returns true only when the write and a read
        /// succeed, and the write is never retried.
        /// </summary>
        public static bool SetCommand(CMD cmd, int value, int index = 0)           //根據不同裝置寫入設定值
        {
            lock (Lock)
            {
                bool isSucess = false;
                try
                {
                    Array.Clear(Tx, 0, Tx.Count());
                    Tx[0] = CMD_ReportID;
                    Tx[1] = CMD_Header;
                    Tx[2] = CMD_Set;
                    Tx[3] = 0x30;
                    Tx[4] = 0x30;
                    Tx[5] = Dict_CMD[cmd][0];
                    Tx[6] = Dict_CMD[cmd][1];
                    Tx[7] = Dict_CMD[cmd][2];
                    if (cmd == CMD.Brightness)
                    {
                        // Brightness is sent as three decimal digits, e.g. 75 becomes 0x30, 0x37,
                        // 0x35; values over 999 lose their higher digits.
                        Tx[8] = (byte)((value / 100) % 10 + 0x30);
                        Tx[9] = (byte)((value / 10) % 10 + 0x30);
                        Tx[10] = (byte)(value % 10 + 0x30);
                    }
                    else
                    {
                        // Other values use base-16 places over 0x30, the inverse of GetCommand,
                        // e.g. 18 becomes 0x30, 0x31, 0x32; from 4096 upward the higher places are
                        // lost.
                        Tx[8] = (byte)((value / 256) % 16 + 0x30);
                        Tx[9] = (byte)((value / 16) % 16 + 0x30);
                        Tx[10] = (byte)(value % 16 + 0x30);
                    }
                    Tx[11] = CMD_End;

                    isSucess = (HID_Basic.WriteDeviceOutput_Overlapped(DeviceList[index].Handle, Tx, (ushort)Tx.Length) == 1);

                    Array.Clear(Rx, 0, Rx.Length);

                    if (isSucess)
                    {
                        int tryCount = 10;
                        // Rx was just cleared, so Rx[1] differs from the header and the loop runs;
                        // it makes at most 10 reads 5 ms apart and exits at the first successful
                        // one, whatever that reply contains.
                        while (Rx[1] != CMD_Header || (tryCount > 0 && !isSucess))
                        {
                            isSucess = (HID_Basic.ReadDeviceInput_Overlapped(DeviceList[index].Handle, Rx, (ushort)Rx.Length) == 1);
                            if (isSucess)
                            {
                                break;
                            }

                            tryCount--;
                            if (tryCount <= 0)
                            {
                                break;
                            }

                            Thread.Sleep(5);
                        }
                    }
                    return isSucess;
                }
                catch (Exception)
                {
                    // Reached when an exception is thrown, for example by an index outside
                    // DeviceList; the result is then false.
                    return false;
                }
            }
        }
    }
}
