/*
 * Drives the LED of a HID device with vendor ID 0x0DB0, product ID 0x0750, interface 3 and
 * collection 0, using 16-byte output reports. Init opens the handle that every other instance
 * method writes through, so Init must succeed first. Each public LED_Style_* method builds one
 * effect in a fixed order: stop the running effect, send a configuration (mode, color count,
 * interval), send the colors four per report, then start. The set commands share OutputReportData
 * and zero it through ClearData before filling it, so calls on one instance must not overlap.
 */
using System;
using PelravelHid;

namespace UC_Mystic_Light
{
    public class Class_GH50
    {
        #region Define
        /// <summary>
        /// The vendor ID, product ID, interface number and collection number are passed together to
        /// every HID_Basic lookup and open call in this class.
        /// </summary>
        public const int VID_GH50 = 0x0DB0;
        public const int PID_GH50 = 0x0750;

        public const int MI_GH50 = 0x3;

        public const int COL_GH50 = 0;

        // ColorArraySize
        private const UInt16 DefaultColorArraySize = 127;

        /// <summary>
        /// The values are written as byte 2 of the configuration report; each LED_Style_* method
        /// casts one member to byte for the Mode argument.
        /// </summary>
        private enum OperationMode
        {
            Static = 0,
            RepeatForward = 1,
            BackAndForth = 2,
            LookupTable = 3,
        }

        /// <summary>
        /// RGB triples, one color per row in R, G, B column order, used only as the color sequence
        /// of LED_Style_Rainbow.
        /// </summary>
        private static byte[,] AutoModeData =
        {
            {200, 10, 0}, {200, 20, 0}, {200, 30, 0}, {200, 40, 0}, {200, 50, 0}, {200, 60, 0}, {200, 70, 0}, {200, 80, 0}, {200, 90, 0}, {200, 100, 0},
            {200, 110, 0}, {200, 120, 0}, {200, 130, 0}, {200, 140, 0}, {200, 150, 0}, {200, 160, 0}, {200, 170, 0}, {200, 180, 0}, {200, 190, 0}, {200, 200, 0},
            {200, 200, 0}, {190, 200, 0}, {180, 200, 0}, {170, 200, 0}, {160, 200, 0}, {150, 200, 0}, {140, 200, 0}, {130, 200, 0}, {120, 200, 0}, {100, 200, 0},
            {90, 200, 0}, {80, 200, 0}, {70, 200, 0}, {60, 200, 0}, {50, 200, 0}, {40, 200, 0}, {30, 200, 0}, {20, 200, 0}, {10, 200, 0}, {0, 200, 0},
            {0, 200, 10}, {0, 200, 20}, {0, 200, 30}, {0, 200, 40}, {0, 200, 50}, {0, 200, 60}, {0, 200, 70}, {0, 200, 80}, {0, 200, 90}, {0, 200, 100},
            {0, 200, 110}, {0, 200, 120}, {0, 200, 130}, {0, 200, 140}, {0, 200, 150}, {0, 200, 160}, {0, 200, 170}, {0, 200, 180}, {0, 200, 190}, {0, 200, 200},
            {0, 200, 200}, {0, 190, 200}, {0, 180, 200}, {0, 170, 200}, {0, 160, 200}, {0, 150, 200}, {0, 140, 200}, {0, 130, 200}, {0, 120, 200}, {0, 100, 200},
            {0, 90, 200}, {0, 80, 200}, {0, 70, 200}, {0, 60, 200}, {0, 50, 200}, {0, 40, 200}, {0, 30, 200}, {0, 20, 200}, {0, 10, 200}, {0, 0, 200},
            {10, 0, 200}, {20, 0, 200}, {30, 0, 200}, {40, 0, 200}, {50, 0, 200}, {60, 0, 200}, {70, 0, 200}, {80, 0, 200}, {90, 0, 200}, {100, 0, 200},
            {110, 0, 200}, {120, 0, 200}, {130, 0, 200}, {140, 0, 200}, {150, 0, 200}, {160, 0, 200}, {170, 0, 200}, {180, 0, 200}, {190, 0, 200}, {200, 0, 200},
            {200, 0, 200}, {200, 0, 190}, {200, 0, 180}, {200, 0, 170}, {200, 0, 160}, {200, 0, 150}, {200, 0, 140}, {200, 0, 130}, {200, 0, 120}, {200, 0, 100},
            {200, 0, 90}, {200, 0, 80}, {200, 0, 70}, {200, 0, 60}, {200, 0, 50}, {200, 0, 40}, {200, 0, 30}, {200, 0, 20}, {200, 0, 10},
            {200, 0, 0}, {200, 0, 0}, {200, 0, 0}, {200, 0, 0}, {200, 0, 0}, {200, 0, 0}, {200, 0, 0}, {200, 0, 0}, {200, 0, 0}
        };
        #endregion

        #region Input_data
        /// <summary>
        /// This is static, so it can be checked before any instance exists. It is true when
        /// HID_Basic reports a count above zero of matching devices.
        /// </summary>
        public static bool IsGH50Connected()
        {
            return HID_Basic.IsDeviceConnect_Number(VID_GH50, PID_GH50, MI_GH50, COL_GH50) > 0;
        }
        #endregion

        #region Member
        /// <summary>
        /// Set by Init and reset to zero by a successful CloseDevice; every LED command is written
        /// through this handle.
        /// </summary>
        IntPtr device = IntPtr.Zero;
        /// <summary>
        /// These buffers are reused by every command. GetLEDStyle reads its fields starting at
        /// index 1 of the 17-byte input buffer.
        /// </summary>
        byte[] OutputReportData = new byte[16];
        byte[] InputReportData = new byte[17];
        #endregion

        #region Function

        #region Connect device
        /// <summary>
        /// Opens through the read variant of the open call with the same four identifiers. It
        /// returns false, and leaves the handle zero, when the open fails.
        /// </summary>
        public bool Init()
        {
            device = HID_Basic.openMyDevice_Read(VID_GH50, PID_GH50, MI_GH50, COL_GH50, 1);
            if (device != IntPtr.Zero)
                return true;
            else
                return false;
        }
        /// <summary>
        /// The handle is cleared only when HID_Basic returns 1, so after a failed close the old
        /// handle is kept.
        /// </summary>
        public bool CloseDevice()
        {
            if (HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;
            }
            else
                return false;
        }
        #endregion Connect device

        #region Get Attribute
        /// <summary>
        /// Get FW Version
        /// </summary>
        public bool Get_FwVersion(ref UInt16 version)
        {
            // Reads the attributes of the handle opened by Init, so Init must have succeeded
            // first. Only the version number is passed back, and on failure version is left
            // untouched.
            UInt16 vendorID = 0;
            UInt16 productID = 0;
            UInt16 versionNumber = 0;

            if (HID_Basic.GetAttributes(device, ref vendorID, ref productID, ref versionNumber) == 1)
            {
                version = versionNumber;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Static, so the last string read by any instance is kept here.
        /// </summary>
        public static string Version = "";
        /// <summary>
        /// Opens its own handle instead of using the one from Init. It converts the version number
        /// to lowercase hexadecimal with no padding, so 0x0105 becomes "105".
        /// </summary>
        public string Read_FW_Version()
        {
            IntPtr temp = IntPtr.Zero;
            UInt16 vendorID = 0;
            UInt16 productID = 0;
            UInt16 versionNumber = 0;

            // This blocks until the device opens, checking every 50 ms. If the device is not
            // connected, the call returns an empty string.
            while (temp == IntPtr.Zero)
            {
                if (!IsGH50Connected())
                    return string.Empty;
                temp = HID_Basic.openMyDevice(VID_GH50, PID_GH50, MI_GH50, COL_GH50, 1);
                System.Threading.Thread.Sleep(50);
            }

            // The result of GetAttributes is not checked; if the call fails, the version number
            // stays 0 and the method returns "0".
            HID_Basic.GetAttributes(temp, ref vendorID, ref productID, ref versionNumber);

            Version = Convert.ToString(versionNumber, 16);
            return Version;
        }
        #endregion Get Attribute

        #region Function - LED - SetFeature

        /// <summary>
        /// The single &amp; operator does not short-circuit, so all four steps are sent even after
        /// one fails, and the result is true only if every step succeeded. The configuration asks
        /// for one color, which is sent at index 0 with the other three slots of the report zeroed.
        /// </summary>
        public bool LED_Style_Static(byte R, byte G, byte B)
        {
            bool ret = true;
            return ret & LED_Stop() & LED_SendLEDConfiguration((byte)OperationMode.Static, 1) & LED_SendColorArray(0, R, G, B) & LED_Start();
        }

        /// <summary>
        /// Sends no stop or configuration, so the device keeps whatever mode and color count were
        /// last configured. Only the first color slot and the start command are written.
        /// </summary>
        public bool LED_Style_SyncStatic(byte R, byte G, byte B)
        {
            bool ret = true;
            return ret & LED_SendColorArray(0, R, G, B) & LED_Start();
        }

        /// <summary>
        /// Speed must be 1 to 10 and becomes an interval of 10 to 100, so speed 3 sends 30.
        /// realSpeed is computed before the check, but it is only used after the check passes.
        /// </summary>
        public bool LED_Style_Breathe(byte R, byte G, byte B, byte speed)
        {
            bool ret = true;
            byte realSpeed = (byte)(speed * 10);
            if (speed <= 0 || speed > 10)
            {
                return false;
            }
            ret &= LED_Stop();
            ret &= LED_SendLEDConfiguration((byte)OperationMode.BackAndForth, DefaultColorArraySize, realSpeed);
            // Builds a ramp from the full color down to 1/127 of it. Entry i is color * (127 - i)
            // / 127 rounded to the nearest byte, so with R = 200 entry 0 is 200, entry 63 is 101
            // and entry 126 is 2.
            byte[,] RGBData = new byte[DefaultColorArraySize, 3];
            for (int i = 0; i < DefaultColorArraySize; ++i)
            {
                float fR = R * (DefaultColorArraySize - i) / (float)DefaultColorArraySize;
                float fG = G * (DefaultColorArraySize - i) / (float)DefaultColorArraySize;
                float fB = B * (DefaultColorArraySize - i) / (float)DefaultColorArraySize;
                RGBData[i, 0] = Convert.ToByte(fR);
                RGBData[i, 1] = Convert.ToByte(fG);
                RGBData[i, 2] = Convert.ToByte(fB);
            }
            ret &= LED_SendColorArrays(DefaultColorArraySize, RGBData);
            ret &= LED_Start();
            return ret;
        }

        public bool LED_Style_Flashing(byte R, byte G, byte B, byte speed)
        {
            const byte BrTable = 4;                 // brightness Table size for breathing
            const byte ColorArraySize = 40;
            bool ret = true;
            byte realSpeed = (byte)(speed * 10);
            if (speed <= 0 || speed > 10)
            {
                return false;
            }
            ret &= LED_Stop();
            ret &= LED_SendLEDConfiguration((byte)OperationMode.RepeatForward, ColorArraySize, realSpeed);
            byte[,] RGBData = new byte[ColorArraySize, 3];
            // A new array starts at zero, so entries 0 to 35 stay zero and only the last four, 36
            // to 39, carry the color. This gives one short lit block in each pass of the 40-entry
            // sequence.
            for (int i = ColorArraySize - BrTable; i < ColorArraySize; ++i)
            {
                RGBData[i, 0] = R;
                RGBData[i, 1] = G;
                RGBData[i, 2] = B;
            }
            ret &= LED_SendColorArrays(ColorArraySize, RGBData);
            ret &= LED_Start();
            return ret;
        }

        public bool LED_Style_DoubleFlashing(byte R, byte G, byte B, byte speed)
        {
            const byte BrTable = 4;           // brightness Table size for breathing
            const byte ColorArraySize = 40;
            bool ret = true;
            byte realSpeed = (byte)(speed * 10);
            if (speed <= 0 || speed > 10)
            {
                return false;
            }
            ret &= LED_Stop();
            ret &= LED_SendLEDConfiguration((byte)OperationMode.RepeatForward, ColorArraySize, realSpeed);
            byte[,] RGBData = new byte[ColorArraySize, 3];
            // With 40 entries and blocks of four, Location1 is 36 and Location2 is 28. Entries 28
            // to 31 and 36 to 39 are lit, and all other entries stay zero.
            byte Location1 = (byte)(ColorArraySize - BrTable);
            byte Location2 = (byte)(ColorArraySize - 3 * BrTable);// double flashing point
            for (int i = Location1; i < ColorArraySize; ++i)
            {
                RGBData[i, 0] = R;
                RGBData[i, 1] = G;
                RGBData[i, 2] = B;
            }
            for (int i = Location2; i < (Location2 + BrTable); ++i)
            {
                RGBData[i, 0] = R;
                RGBData[i, 1] = G;
                RGBData[i, 2] = B;
            }
            ret &= LED_SendColorArrays(ColorArraySize, RGBData);
            ret &= LED_Start();
            return ret;
        }

        /// <summary>
        /// Builds the same fading ramp as LED_Style_Breathe, but in lookup-table mode and with no
        /// speed argument, so the configuration sends an interval of 0.
        /// </summary>
        public bool LED_Style_DancingColor(byte R, byte G, byte B)
        {
            bool ret = true;
            ret &= LED_Stop();
            ret &= LED_SendLEDConfiguration((byte)OperationMode.LookupTable, DefaultColorArraySize);
            byte[,] RGBData = new byte[DefaultColorArraySize, 3];
            for (int i = 0; i < DefaultColorArraySize; ++i)
            {
                float fR = R * (DefaultColorArraySize - i) / (float)DefaultColorArraySize;
                float fG = G * (DefaultColorArraySize - i) / (float)DefaultColorArraySize;
                float fB = B * (DefaultColorArraySize - i) / (float)DefaultColorArraySize;
                RGBData[i, 0] = Convert.ToByte(fR);
                RGBData[i, 1] = Convert.ToByte(fG);
                RGBData[i, 2] = Convert.ToByte(fB);
            }
            ret &= LED_SendColorArrays(DefaultColorArraySize, RGBData);
            ret &= LED_Start();
            return ret;
        }

        public bool LED_Style_Lightning(byte R, byte G, byte B, byte speed)
        {
            bool ret = true;
            byte realSpeed = (byte)(speed * 10);
            Random rand = new Random();

            if (speed <= 0 || speed > 10)
            {
                return false;
            }

            ret &= LED_Stop();
            ret &= LED_SendLEDConfiguration((byte)OperationMode.BackAndForth, DefaultColorArraySize, realSpeed);
            byte[,] RGBData = new byte[DefaultColorArraySize, 3];
            for (int i = 0; i < DefaultColorArraySize; ++i)
            {
                RGBData[i, 0] = R;
                RGBData[i, 1] = G;
                RGBData[i, 2] = B;
            }

            // Twelve random entries from 0 to 126 are set to full white. Next can return the same
            // index more than once, so fewer than twelve distinct entries may change.
            for (int i = 0; i < 12; ++i)
            {
                int Index = rand.Next(127);
                RGBData[Index, 0] = 255;
                RGBData[Index, 1] = 255;
                RGBData[Index, 2] = 255;
            }
            ret &= LED_SendColorArrays(DefaultColorArraySize, RGBData);
            ret &= LED_Start();
            return ret;
        }

        /// <summary>
        /// Follows the same speed rule of 1 to 10 as the other animated styles, and repeats the
        /// table in forward mode.
        /// </summary>
        public bool LED_Style_Rainbow(byte speed)
        {
            bool ret = true;
            byte realSpeed = (byte)(speed * 10);
            if (speed <= 0 || speed > 10)
            {
                return false;
            }

            ret &= LED_Stop();
            // 127 equals DefaultColorArraySize, and AutoModeData has 128 rows, so only the first
            // 127 rows are sent.
            ret &= LED_SendLEDConfiguration((byte)OperationMode.RepeatForward, 127, realSpeed);
            ret &= LED_SendColorArrays(127, AutoModeData);
            ret &= LED_Start();
            return ret;
        }


        /// <summary>
        /// LED static mode
        /// These functions are dispatch functions for doing same operations with same flow direction.
        /// Please call the LED_Style_* functions instead of dispatch functions, except you know what you are doing.
        /// Format:
        /// STOP --> Configuration --> ColorArray --> START
        /// </summary>
        bool LED_Stop()
        {
            // ret starts at 1 and is ANDed with the call's result, so the method returns true when
            // that result has its lowest bit set, as a return of 1 does. The configuration, color
            // and start commands follow the same pattern.
            int ret = 1;

            ClearData();
            OutputReportData[0] = 0xFF;             // CMD ID 0xFF
            OutputReportData[1] = 0x02;             // STOP

            return (ret & HID_Basic.SetOutputReport(device, OutputReportData,
                (ushort)OutputReportData.Length)) == 1;
        }

        /// <summary>
        /// Configuration with LED Static
        /// </summary>
        /// <param name="Mode">
        /// Define LED style, please refer to "OperationMode"
        /// </param>
        /// <param name="RGBNumbers">
        /// Tell device how many colors will be used
        /// </param>
        /// <param name="Interval">
        /// Tell device made LED display time
        /// </param>
        bool LED_SendLEDConfiguration(byte Mode, int RGBNumbers = 1, int Interval = 0)
        {
            int ret = 1;

            ClearData();
            OutputReportData[0] = 0xFF;                         // CMD ID 0xFF
            OutputReportData[1] = 0x03;                         // Config
            OutputReportData[2] = Mode;                         // Operation mode
            // Both counts are sent low byte first: 127 colors give 0x7F then 0x00, and an interval
            // of 100 gives 0x64 then 0x00. Values above 65535 lose their upper bits.
            OutputReportData[3] = (byte)(RGBNumbers & 0xff);    // RGB numbers, low byte
            OutputReportData[4] = (byte)((RGBNumbers >> 8) & 0xff); // RGB numbers, high byte
            OutputReportData[5] = (byte)(Interval & 0xff);      // Interval, low byte
            OutputReportData[6] = (byte)((Interval >> 8) & 0xff);   // Interval, high byte

            return (ret & HID_Basic.SetOutputReport(device, OutputReportData,
                (ushort)OutputReportData.Length)) == 1;
        }

        /// <summary>
        /// Send color array of RGB numbers, at most 4 items.
        /// </summary>
        /// <param name="Index">
        /// Sequence number, unit is 4
        /// </param>
        /// <param name="R1"> 2 3 4</param>
        bool LED_SendColorArray(Int32 Index,
            byte R1, byte G1, byte B1, byte R2 = 0, byte G2 = 0, byte B2 = 0,
            byte R3 = 0, byte G3 = 0, byte B3 = 0, byte R4 = 0, byte G4 = 0, byte B4 = 0)
        {
            int ret = 1;

            ClearData();
            OutputReportData[0] = 0xFF;             // CMD ID 0xFF
            OutputReportData[1] = 0x04;             // Color Array
            // Index is the position of the first of the four colors, and LED_SendColorArrays
            // passes 0, 4, 8 and so on. Slots that are not passed default to zero.
            OutputReportData[2] = (byte)(Index & 0xff);
            OutputReportData[3] = (byte)((Index >> 8) & 0xff);
            OutputReportData[4] = R1;
            OutputReportData[5] = G1;
            OutputReportData[6] = B1;
            OutputReportData[7] = R2;
            OutputReportData[8] = G2;
            OutputReportData[9] = B2;
            OutputReportData[10] = R3;
            OutputReportData[11] = G3;
            OutputReportData[12] = B3;
            OutputReportData[13] = R4;
            OutputReportData[14] = G4;
            OutputReportData[15] = B4;

            return (ret & HID_Basic.SetOutputReport(device, OutputReportData,
                (ushort)OutputReportData.Length)) == 1;
        }

        /// <summary>
        /// RGBNumbers is the length of RGBData which contains all colors.
        /// </summary>
        bool LED_SendColorArrays(int RGBNumbers, byte[,] RGBData)
        {
            bool ret = true;
            ClearData();
            // Returns false, before any report is sent, when the array has fewer than three
            // columns or fewer than RGBNumbers rows.
            if (RGBData.GetLength(1) < 3 || RGBData.GetLength(0) < RGBNumbers || RGBData.Rank != 2)
            {
                return false;
            }

            // Four spare rows let the loop read up to three rows past RGBNumbers without going out
            // of range. These rows stay zero, so a count that is not a multiple of four pads the
            // last report with zero colors. Array.Copy treats both arrays as flat row-major
            // sequences, so with exactly three source columns, RGBNumbers * 3 bytes fill the first
            // RGBNumbers rows of buff.
            byte[,] buff = new byte[RGBNumbers + 4, 3];
            Array.Copy(RGBData, buff, RGBNumbers * 3);

            // For example, 127 colors take 32 reports at indices 0, 4, ... 124, and the last
            // report carries colors 124 to 126 plus one zero entry. Failures are accumulated in
            // ret, but the loop keeps sending.
            for (int i = 0; i < RGBNumbers; i += 4)
            {
                ret &= LED_SendColorArray(i, buff[i, 0], buff[i, 1], buff[i, 2],
                    buff[i + 1, 0], buff[i + 1, 1], buff[i + 1, 2],
                    buff[i + 2, 0], buff[i + 2, 1], buff[i + 2, 2],
                    buff[i + 3, 0], buff[i + 3, 1], buff[i + 3, 2]);
            }
            return ret;
        }

        /// <summary>
        /// Command 0x01 is sent after the colors in each LED_Style_* sequence.
        /// </summary>
        bool LED_Start()
        {
            int ret = 1;

            ClearData();
            OutputReportData[0] = 0xFF;             // CMD ID 0xFF
            OutputReportData[1] = 0x01;             // START

            return (ret & HID_Basic.SetOutputReport(device, OutputReportData,
                (ushort)OutputReportData.Length)) == 1;
        }
        #endregion Function - LED - SetFeature

        #region Function - LED - GetFeature
        /// <summary>
        /// Filled by GetLEDStyle from the last input report it read.
        /// </summary>
        public byte CurrentStyle;
        public byte CurrentR;
        public byte CurrentG;
        public byte CurrentB;
        public byte CurrentSpeed;

        /// <summary>
        /// Sends the 0xF1 request, then reads one 17-byte input report and copies bytes 1 to 5 into
        /// the Current fields. Both call results are ANDed into ret, but the fields are overwritten
        /// even when the read fails, so callers should check the return value before using them.
        /// </summary>
        public bool GetLEDStyle()
        {
            int ret = 1;

            OutputReportData[0] = 0xF1;             // CMD ID 0xF1
            OutputReportData[1] = 0x01;             // GET

            ret &= HID_Basic.SetOutputReport(device, OutputReportData,
                (ushort)OutputReportData.Length);

            ret &= HID_Basic.ReadDeviceInput(device, InputReportData,
                (ushort)InputReportData.Length);

            CurrentStyle = InputReportData[1];
            CurrentR = InputReportData[2];
            CurrentG = InputReportData[3];
            CurrentB = InputReportData[4];
            CurrentSpeed = InputReportData[5];

            return ret == 1;
        }
        #endregion Function - LED - GetFeature

        /// <summary>
        /// Clear Data
        /// </summary>
        private void ClearData()
        {
            // Zeroes both buffers in full. Every set command calls it first, including each report
            // sent from LED_SendColorArrays.
            Array.Clear(OutputReportData, 0, OutputReportData.Length); // Clear array
            Array.Clear(InputReportData, 0, InputReportData.Length); // Clear array
        }
        #endregion Function
    }
}
