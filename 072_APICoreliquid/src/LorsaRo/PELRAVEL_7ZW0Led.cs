/*
 * Drives a family of USB HID devices that share vendor ID VID_7ZW0. It finds a connected product
 * by walking per-series product-ID enums, opens an overlapped handle, and then exchanges
 * fixed-size reports for firmware queries, an OLED display, fan curves and LED lighting. LED
 * settings are staged in the instance array FeatureData by the Set_/Get_ setting methods and reach
 * the device only when the whole 185-byte feature report is sent through Set_AllBoard; per-LED
 * colors travel in separate 725-byte reports. An Init method must succeed first, because the
 * report methods use the handle it stores; the series Init methods also share that handle with the
 * nested fan-control object and start a 5-second timer that reopens the handle when it stops
 * matching. The static series flags set by the Is7ZW0Connected_ probes decide which product list
 * the timer and IsHandleAvailable consult.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace LorsaRo
{
    /// <summary>
    /// Holds one device handle, the staged LED settings, the per-LED color caches and a fan-control
    /// helper. Until an Init method runs, the handle is zero and PID holds the class default.
    /// </summary>
    public class PELRAVEL_7ZW0Led
    {
        /// <summary>
        /// Vendor ID used for every open and presence check in this class; the product IDs below
        /// pick a model within it.
        /// </summary>
        public const int VID_7ZW0 = 0xDB0;
        /// <summary>
        /// Default for the PID field before any Init call. It is in none of the three series lists,
        /// so Init_K, Init_S and Init_X never accept it.
        /// </summary>
        public const int PID_7ZW0 = 0xCA00;
        public const int PID_7ZW2 = 0xCA02;
        /// <summary>
        /// PID_7ZW3 and PID_7ZW4 make up the S-series list, and PID_7ZW5 and PID_7ZW6 make up the
        /// X-series list.
        /// </summary>
        public const int PID_7ZW3 = 0x6A04;
        public const int PID_7ZW4 = 0x6A05;
        public const int PID_7ZW5 = 0x6A10;
        public const int PID_7ZW6 = 0x6A11;
        public const int VID_7ZW0_Boot = 0x416;
        public const int PID_7ZW0_Boot = 0x3F00;

        /// <summary>
        /// Size of the LED settings feature report. FeatureData and DefaultFeatureData are both
        /// exactly this long, so offset 0xB8 (184) is their last byte, the one the save flag uses.
        /// </summary>
        private const int MaxDataLength = 185;
        /// <summary>
        /// Size of one per-LED report: a 5-byte header (bytes 0 to 4) followed by 720 color bytes,
        /// which is 240 LEDs at 3 bytes each.
        /// </summary>
        private const int PerLedDataLength = 725;
        /// <summary>
        /// Length of the 64-byte output and input reports; the literals 0x40 and 64 used elsewhere
        /// in this class give the same length.
        /// </summary>
        private const int OLEDDataLength = 64;
        /// <summary>
        /// Size of ByteArray_OLED_HWMonitorData.
        /// </summary>
        private const int HWMonitorDataLength = 64;

        // Single PELRAVEL Mode Index
        public static int ModelIndex = -1;

        /// <summary>
        /// Series flags shared by all instances. Each Is7ZW0Connected_ probe sets only its own
        /// flag, to whether it found a device. The reconnect timer and IsHandleAvailable test the
        /// flags in K, S, X order, so the first true flag decides which list is used.
        /// </summary>
        private static bool bK_Series = false;
        private static bool bS_Series = false;
        private static bool bX_Series = false;

        /// <summary>
        /// Last model byte accepted by GetCurrentModelIndex, or 0 when the read failed or the reply
        /// was rejected. SupportModelIndex gives names for the values it may hold.
        /// </summary>
        public byte Current_ModelIndex = 0x00;

        /// <summary>
        /// Names for the model bytes 0x30 through 0x37 that GetCurrentModelIndex can report.
        /// </summary>
        public enum SupportModelIndex
        {
            A240 = 0x30,
            A360 = 0x31,
            A240_RGB_FAN = 0x32,
            A360_RGB_FAN = 0x33,
            D240 = 0x34,
            D360 = 0x35,
            D240_RGB_FAN = 0x36,
            D360_RGB_FAN = 0x37,
        }

        /// <summary>
        /// Product IDs accepted for the K series. Is7ZW0Connected_K, IsDeviceConnect_K and Init_K
        /// each walk this enum, so adding a member extends all three at once.
        /// </summary>
        public enum SupportList_K
        {
            MS_B130 = 0xB130,
        }

        /// <summary>
        /// Product IDs accepted for the S series, walked by Is7ZW0Connected_S, IsDeviceConnect_S
        /// and Init_S.
        /// </summary>
        public enum SupportList_S
        {
            MS_7ZW3 = PID_7ZW3,
            MS_7ZW4 = PID_7ZW4,
        }

        /// <summary>
        /// Product IDs accepted for the X series, walked by Is7ZW0Connected_X, IsDeviceConnect_X
        /// and Init_X.
        /// </summary>
        public enum SupportList_X
        {
            MS_7ZW5 = PID_7ZW5,
            MS_7ZW6 = PID_7ZW6,
        }

        /// <summary>
        /// Tries each K-series product ID in enum order and returns the first one the HID layer
        /// reports as present, setting bK_Series. When none answers, it returns 0 and clears the
        /// flag. With a single member, the loop makes at most one presence check.
        /// </summary>
        public static ushort Is7ZW0Connected_K()
        {
            // Enum.GetValues returns members sorted by value, so if several IDs were connected the
            // lowest one would be returned.
            foreach (int item in Enum.GetValues(typeof(SupportList_K)))
            {
                // Only a return of exactly 1 counts as present; any other value moves on to the
                // next ID.
                if (HID_Basic.IsDeviceConnect(VID_7ZW0, (ushort)item, 0, 0) == 1)
                {
                    bK_Series = true;
                    return ((ushort)item);
                }
            }

            bK_Series = false;
            return (ushort)0;
        }

        /// <summary>
        /// Same probe as Is7ZW0Connected_K over the S list, setting bS_Series. If both 0x6A04 and
        /// 0x6A05 are connected, 0x6A04 is returned because it sorts first.
        /// </summary>
        public static ushort Is7ZW0Connected_S()
        {
            foreach (int item in Enum.GetValues(typeof(SupportList_S)))
            {
                if (HID_Basic.IsDeviceConnect(VID_7ZW0, (ushort)item, 0, 0) == 1)
                {
                    bS_Series = true;
                    return ((ushort)item);
                }
            }

            // Reached only after every S-series ID failed, so the flag is cleared and the
            // reconnect logic will skip this series.
            bS_Series = false;
            return (ushort)0;
        }

        /// <summary>
        /// Same probe over the X list, setting bX_Series. If both 0x6A10 and 0x6A11 are connected,
        /// 0x6A10 is returned.
        /// </summary>
        public static ushort Is7ZW0Connected_X()
        {
            foreach (int item in Enum.GetValues(typeof(SupportList_X)))
            {
                if (HID_Basic.IsDeviceConnect(VID_7ZW0, (ushort)item, 0, 0) == 1)
                {
                    bX_Series = true;
                    return ((ushort)item);
                }
            }

            bX_Series = false;
            return (ushort)0;
        }

        /// <summary>
        /// Checks presence only when pid is one of the K-series IDs. For any other pid no HID call
        /// is made, result stays 0 and the answer is false.
        /// </summary>
        public static bool IsDeviceConnect_K(ushort pid)
        {
            int result = 0;
            foreach (SupportList_K item in Enum.GetValues(typeof(SupportList_K)))
            {
                // The enum is cast to ushort, so the comparison is on the numeric product ID.
                if ((ushort)item == pid)
                    result = HID_Basic.IsDeviceConnect(VID_7ZW0, pid, 0, 0);
            }

            if (result == 1)
                return true;

            return false;
        }
        /// <summary>
        /// Same gate as IsDeviceConnect_K, using the S-series list.
        /// </summary>
        public static bool IsDeviceConnect_S(ushort pid)
        {
            int result = 0;
            foreach (SupportList_S item in Enum.GetValues(typeof(SupportList_S)))
            {
                if ((ushort)item == pid)
                    result = HID_Basic.IsDeviceConnect(VID_7ZW0, pid, 0, 0);
            }

            if (result == 1)
                return true;

            return false;
        }

        /// <summary>
        /// Same gate as IsDeviceConnect_K, using the X-series list.
        /// </summary>
        public static bool IsDeviceConnect_X(ushort pid)
        {
            int result = 0;
            foreach (SupportList_X item in Enum.GetValues(typeof(SupportList_X)))
            {
                if ((ushort)item == pid)
                    result = HID_Basic.IsDeviceConnect(VID_7ZW0, pid, 0, 0);
            }

            if (result == 1)
                return true;

            return false;
        }

        /// <summary>
        /// Handle for the open device. It is IntPtr.Zero until an Init method opens one, and again
        /// after a successful CloseDevice. The report methods pass it straight to HID_Basic, and
        /// FanControl keeps its own copy through FanControl.Init.
        /// </summary>
        private IntPtr device = new IntPtr(0);
        /// <summary>
        /// Product ID this instance opened or last tried to open. The reconnect timer and
        /// IsHandleAvailable compare the handle's reported PID against it, and Set_PerLed_720byte
        /// uses it to choose the strip-type numbering.
        /// </summary>
        public UInt16 PID = PID_7ZW0;
        /// <summary>
        /// Becomes true when the first open attempt fails and the second form is tried. Nothing in
        /// this class sets it back to false. It routes Set_OLED_UploadGIF and Set_OLED_UploadBanner
        /// to the external uploader.
        /// </summary>
        public bool IsSupportHighSpeedImageUpdate = false;

        /// <summary>
        /// Opens a K-series device. pid must be in SupportList_K, or the method returns false
        /// without touching any field. On success it can poll the model byte, shares the handle
        /// with FanControl and starts the reconnect timer.
        /// </summary>
        public bool Init_K(UInt16 pid, bool init = true)
        {
            foreach (SupportList_K item in Enum.GetValues(typeof(SupportList_K)))
            {
                if ((ushort)item == pid)
                {
                    // PID is stored before the open, so it stays set even when the open fails; the
                    // reconnect timer relies on this value.
                    PID = pid;
                    // The first attempt passes 0 as the fourth argument. Only if that yields
                    // IntPtr.Zero is the form with 1 tried, and that also marks the device for the
                    // external image uploader.
                    device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0, 0, 1);

                    if (device == IntPtr.Zero)
                    {
                        IsSupportHighSpeedImageUpdate = true;
                        device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 1, 0, 1);
                    }

                    if (device != IntPtr.Zero)
                    {
                        int timeout = 0;
                        byte ModelIndex = 0;

                        if (init)
                        {
                            // Polls the model byte up to five times. Call 1 runs with timeout 0,
                            // and each failure increments timeout and sleeps 200 ms; after call 5
                            // fails, ++timeout reaches 5 and the loop stops. Since each
                            // GetCurrentModelIndex call sleeps 400 ms itself, a silent device
                            // costs 5 × 400 + 4 × 200 = 2800 ms.
                            while ((!GetCurrentModelIndex(out ModelIndex)) && (++timeout < 5)) { Thread.Sleep(200); }
                            // The static ModelIndex receives the last polled value, which is 0 if
                            // every attempt failed and replaces its initial -1. With init false,
                            // the static keeps whatever an earlier Init stored.
                            PELRAVEL_7ZW0Led.ModelIndex = ModelIndex;
                        }

                        // FanControl holds its own copy of the handle, so every place that reopens
                        // device must call FanControl.Init again, as the reconnect timer does.
                        FanControl.Init(device);
                        // Each successful Init starts a new 5-second timer in place of an earlier
                        // one.
                        Timer_ReConnect_Start();
                        return true;
                    }
                    // Returned when both open attempts fail. By this point PID has already been
                    // overwritten, and IsSupportHighSpeedImageUpdate may have become true.
                    return false;
                }
            }
            // Reached only when pid matches no K-series member.
            return false;
        }

        /// <summary>
        /// Same sequence as Init_K, checked against SupportList_S; the model poll takes the same
        /// 2800 ms worst case.
        /// </summary>
        public bool Init_S(UInt16 pid, bool init = true)
        {
            foreach (SupportList_S item in Enum.GetValues(typeof(SupportList_S)))
            {
                if ((ushort)item == pid)
                {
                    // As in Init_K, PID is set before opening, so the reconnect timer targets this
                    // ID even if the open fails.
                    PID = pid;
                    device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0, 0, 1);

                    if (device == IntPtr.Zero)
                    {
                        IsSupportHighSpeedImageUpdate = true;
                        device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 1, 0, 1);
                    }

                    if (device != IntPtr.Zero)
                    {
                        int timeout = 0;
                        byte ModelIndex = 0;

                        if (init)
                        {
                            // Five attempts at most, with 200 ms between them, exactly as in
                            // Init_K.
                            while ((!GetCurrentModelIndex(out ModelIndex)) && (++timeout < 5)) { Thread.Sleep(200); }
                            PELRAVEL_7ZW0Led.ModelIndex = ModelIndex;
                        }

                        FanControl.Init(device);
                        // Replaces any earlier reconnect timer for this instance with a fresh
                        // 5-second one.
                        Timer_ReConnect_Start();
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Same sequence as Init_K, checked against SupportList_X.
        /// </summary>
        public bool Init_X(UInt16 pid, bool init = true)
        {
            foreach (SupportList_X item in Enum.GetValues(typeof(SupportList_X)))
            {
                if ((ushort)item == pid)
                {
                    PID = pid;
                    device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0, 0, 1);

                    if (device == IntPtr.Zero)
                    {
                        IsSupportHighSpeedImageUpdate = true;
                        device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 1, 0, 1);
                    }

                    if (device != IntPtr.Zero)
                    {
                        int timeout = 0;
                        byte ModelIndex = 0;

                        if (init)
                        {
                            // Five attempts at most, with 200 ms between them, exactly as in
                            // Init_K.
                            while ((!GetCurrentModelIndex(out ModelIndex)) && (++timeout < 5)) { Thread.Sleep(200); }
                            PELRAVEL_7ZW0Led.ModelIndex = ModelIndex;
                        }

                        FanControl.Init(device);
                        Timer_ReConnect_Start();
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Opens any product ID under VID_7ZW0 without consulting a series list. It does not read
        /// the model byte and does not start the reconnect timer. For pid 0x7C35, it reads the
        /// APROM firmware version first and refuses a device that reports high 0x0A and low 0x01,
        /// closing it and returning false.
        /// </summary>
        public bool Init_WithOutCheckSupportList(UInt16 pid)
        {
            PID = pid;
            device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0, 0, 1);

            // Unlike the series Init methods, this fallback open leaves
            // IsSupportHighSpeedImageUpdate unchanged.
            if (device == IntPtr.Zero)
                device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 1, 0, 1);

            if (pid == 0x7C35)
            {
                byte HighVersion = 0;
                byte LowVersion = 0;
                Get_FwVersion_APROM(ref HighVersion, ref LowVersion);
                // A reply byte of 0xA1 splits into high nibble 0x0A and low nibble 0x01, the
                // combination rejected here.
                if (HighVersion == 0x0A && LowVersion == 0x01)
                {
                    CloseDevice();
                    // CloseDevice already zeroes device when the HID close returns 1; this
                    // assignment also covers a close that returned something else.
                    device = IntPtr.Zero;
                    return false;
                }
            }
            if (device != IntPtr.Zero)
            {
                // Only the handle is shared here; no timer is started, so a lost handle is not
                // reopened automatically.
                FanControl.Init(device);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends the 0x01 0xB1 request padded with 0xCC and reads one 64-byte reply. The reply is
        /// accepted only if it starts 0x01 0x5A, byte 2 is not 0xCC, and every byte from 3 to 63 is
        /// still 0xCC. The accepted byte 2 goes to Current_ModelIndex and modelIndex; any other
        /// outcome leaves both 0. The return value is whether the stored byte is nonzero, so a
        /// reply byte 2 of 0x00 also reports failure.
        /// </summary>
        public bool GetCurrentModelIndex(out byte modelIndex)
        {
            int result = 1;

            byte[] tempFeatureData = new byte[OLEDDataLength];
            byte[] ReceiveData = new byte[tempFeatureData.Length];
            // Both outputs are cleared first, so an exception or a rejected reply reports 0 rather
            // than a value left from an earlier call.
            Current_ModelIndex = 0;
            modelIndex = 0;

            try
            {
                // Unused request bytes are 0xCC; the reply check below treats any byte past index
                // 2 that is not 0xCC as a malformed reply.
                for (int i = 0; i < tempFeatureData.Length; i++) { tempFeatureData[i] = 0xCC; }
                tempFeatureData[0] = 0x01;
                tempFeatureData[1] = 0xB1;

                result &= HID_Basic.WriteDeviceOutput_Overlapped(device, tempFeatureData, (ushort)tempFeatureData.Length);
                // The 200 ms pauses before and after the read are part of every poll, so one call
                // takes at least 400 ms.
                Thread.Sleep(200);
                ReceiveData[0] = 0x1;
                result &= HID_Basic.ReadDeviceInput_Overlapped(device, ReceiveData, (ushort)ReceiveData.Length);
                Thread.Sleep(200);

                if (result == 1)
                {
                    // For example, a reply 01 5A 31 CC CC … is accepted and yields 0x31, while 01
                    // 5A 31 00 CC … is rejected because byte 3 is not padding.
                    if (ReceiveData[0] == 0x01 && ReceiveData[1] == 0x5A && ReceiveData[2] != 0xCC)
                    {
                        Current_ModelIndex = ReceiveData[2];
                        // The scan does not stop at the first bad byte, but any single bad byte
                        // forces the value back to 0.
                        for (int i = 3; i < ReceiveData.Length; i++)
                        {
                            if (ReceiveData[i] != 0xCC)
                            {
                                Current_ModelIndex = 0;
                            }
                        }
                    }
                    modelIndex = Current_ModelIndex;
                }
                else
                {
                    Current_ModelIndex = 0;
                    modelIndex = 0;
                }
            }
            catch
            {

            }
            return Current_ModelIndex != 0;
        }

        /// <summary>
        /// Classifies a product by how it answers two feature reads of report 0x52, one 185 bytes
        /// long and one 162 bytes long. If both succeed the result is 0x7B12; if only the first
        /// succeeds it is 0x7B10; anything else, including a failed open, gives 0. It opens its own
        /// read handle in a local that shadows the device field, so the instance's handle is
        /// untouched.
        /// </summary>
        public static int CheckSupportMethod(UInt16 pid)
        {
            int result = 1;
            int result1 = 1;
            IntPtr device = new IntPtr(0);
            device = HID_Basic.openMyDevice_Read(VID_7ZW0, pid, 0, 0, 1);
            if (device == IntPtr.Zero)
                return 0;
            byte[] FeatureData = new byte[MaxDataLength];
            // Byte 0 carries the report ID for the feature read, the same 0x52 that FeatureData
            // begins with.
            FeatureData[0] = 0x52;
            byte[] FeatureData1 = new byte[162];
            FeatureData1[0] = 0x52;

            result &= HID_Basic.GetFeature(device, FeatureData, (ulong)MaxDataLength);
            // The second read uses a 162-byte buffer; whether this shorter read succeeds is what
            // separates the two product codes.
            result1 &= HID_Basic.GetFeature(device, FeatureData1, (ulong)FeatureData1.Length);

            if (result == 1 && result1 == 0)
            {
                return 0x7B10;
            }
            else if (result == 1 && result1 == 1)
            {
                return 0x7B12;
            }
            return 0;
        }

        /// <summary>
        /// Stops the reconnect timer and clears the handle only when the HID close returns 1. On
        /// any other result, the timer keeps running and device keeps its old value.
        /// </summary>
        public bool CloseDevice()
        {
            if (HID_Basic.CloseDevice(device) == 1)
            {
                Timer_ReConnect_Stop();
                device = IntPtr.Zero;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends the 0x01 0xB0 query and splits reply byte 2 into nibbles: the high nibble goes to
        /// highVersion and the low one to lowVersion, so 0x23 gives 2 and 3. Both outputs are
        /// written whether or not the exchange succeeded, so check the return value before using
        /// them.
        /// </summary>
        public bool Get_FwVersion_APROM(ref byte highVersion, ref byte lowVersion)
        {
            int result = 1;

            byte[] tempFeatureData = new byte[OLEDDataLength];
            byte[] ReceiveData = new byte[tempFeatureData.Length];
            for (int i = 0; i < tempFeatureData.Length; i++) { tempFeatureData[i] = 0xCC; }
            tempFeatureData[0] = 0x01;
            tempFeatureData[1] = 0xB0;

            result &= HID_Basic.WriteDeviceOutput_Overlapped(device, tempFeatureData, (ulong)tempFeatureData.Length);
            // Waits 10 ms between the write and the read; the LDROM version and checksum queries
            // wait only 1 ms.
            Thread.Sleep(10);

            result &= HID_Basic.ReadDeviceInput_Overlapped(device, ReceiveData, (ulong)ReceiveData.Length);

            highVersion = (byte)(ReceiveData[2] >> 4);
            lowVersion = (byte)(ReceiveData[2] & 0x0F);

            tempFeatureData = null;
            ReceiveData = null;

            if (result == 1)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Same exchange and nibble split as Get_FwVersion_APROM, with command byte 0xB6 and a 1 ms
        /// gap.
        /// </summary>
        public bool Get_FwVersion_LDROM(ref byte highVersion, ref byte lowVersion)
        {
            int result = 1;

            byte[] tempFeatureData = new byte[OLEDDataLength];
            byte[] ReceiveData = new byte[tempFeatureData.Length];

            for (int i = 0; i < tempFeatureData.Length; i++) { tempFeatureData[i] = 0xCC; }
            tempFeatureData[0] = 0x01;
            tempFeatureData[1] = 0xB6;

            result &= HID_Basic.WriteDeviceOutput_Overlapped(device, tempFeatureData, (ulong)tempFeatureData.Length);
            Thread.Sleep(1);

            result &= HID_Basic.ReadDeviceInput_Overlapped(device, ReceiveData, (ulong)ReceiveData.Length);

            highVersion = (byte)(ReceiveData[2] >> 4);
            lowVersion = (byte)(ReceiveData[2] & 0x0F);

            tempFeatureData = null;
            ReceiveData = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends 0x01 0xB4 and returns reply bytes 8 and 9 as the high and low checksum bytes. As
        /// with the version queries, the outputs are set before the return value is decided.
        /// </summary>
        public bool Get_FwCheckSum_APROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int result = 1;

            byte[] tempFeatureData = new byte[OLEDDataLength];
            byte[] ReceiveData = new byte[tempFeatureData.Length];

            for (int i = 0; i < tempFeatureData.Length; i++) { tempFeatureData[i] = 0xCC; }
            tempFeatureData[0] = 0x01;
            tempFeatureData[1] = 0xB4;

            result &= HID_Basic.WriteDeviceOutput_Overlapped(device, tempFeatureData, (ulong)tempFeatureData.Length);
            Thread.Sleep(1);

            result &= HID_Basic.ReadDeviceInput_Overlapped(device, ReceiveData, (ulong)ReceiveData.Length);

            highCheckSum = ReceiveData[8];
            lowCheckSum = ReceiveData[9];

            tempFeatureData = null;
            ReceiveData = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Same exchange as Get_FwCheckSum_APROM with command byte 0xB8; reply bytes 8 and 9 hold
        /// the result.
        /// </summary>
        public bool Get_FwCheckSum_LDROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int result = 1;

            byte[] tempFeatureData = new byte[OLEDDataLength];
            byte[] ReceiveData = new byte[tempFeatureData.Length];

            for (int i = 0; i < tempFeatureData.Length; i++) { tempFeatureData[i] = 0xCC; }
            tempFeatureData[0] = 0x01;
            tempFeatureData[1] = 0xB8;

            result &= HID_Basic.WriteDeviceOutput_Overlapped(device, tempFeatureData, (ulong)tempFeatureData.Length);
            Thread.Sleep(1);

            result &= HID_Basic.ReadDeviceInput_Overlapped(device, ReceiveData, (ulong)ReceiveData.Length);

            highCheckSum = ReceiveData[8];
            lowCheckSum = ReceiveData[9];

            tempFeatureData = null;
            ReceiveData = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Writes the 0x01 0xD0 command and reads no reply; success means only that the write call
        /// returned 1.
        /// </summary>
        public bool Set_ResetMCU()
        {
            int result = 1;

            byte[] tempFeatureData = new byte[OLEDDataLength];
            for (int i = 0; i < tempFeatureData.Length; i++) { tempFeatureData[i] = 0xCC; }
            tempFeatureData[0] = 0x01;
            tempFeatureData[1] = 0xD0;

            result &= HID_Basic.WriteDeviceOutput_Overlapped(device, tempFeatureData, (ulong)tempFeatureData.Length);

            tempFeatureData = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Reads the 64-byte feature report with ID 0xD0 and copies all 64 bytes into data. The
        /// caller must size data to at least 64, and the copy happens whether or not the read
        /// succeeded.
        /// </summary>
        public bool GetAll_HWMonitor(ref byte[] data)
        {
            byte[] Feature_Data = new byte[0x40];
            int result = 1;

            Feature_Data[0] = 0xD0;

            result &= HID_Basic.GetFeature(device, Feature_Data, (ulong)Feature_Data.Length);

            for (int i = 0; i < 0x40; i++)
            {
                data[i] = Feature_Data[i];
            }

            Feature_Data = null;

            return result == 1;
        }

        /// <summary>
        /// Puts type at byte 7 and Frequency at bytes 8 and 9 as a little-endian 16-bit value, so
        /// the default 650 (0x028A) is sent as 0x8A then 0x02. Bits above 16 are dropped, so 66186
        /// sends the same bytes as 650. Unlike the padded 0x01 queries, the other bytes stay 0, and
        /// no reply is read.
        /// </summary>
        public bool Set_Buzzer(byte type, int Frequency = 650)
        {
            int result = 1;

            byte[] tempFeatureData = new byte[0x40];
            byte[] ReceiveData = new byte[tempFeatureData.Length];

            tempFeatureData[0x00] = 0x01;
            tempFeatureData[0x01] = 0xC2;
            tempFeatureData[0x07] = type;

            tempFeatureData[0x08] = (byte)((Frequency >> 0) & 0xFF);
            tempFeatureData[0x09] = (byte)((Frequency >> 8) & 0xFF);

            result &= HID_Basic.WriteDeviceOutput_Overlapped(device, tempFeatureData, (ulong)tempFeatureData.Length);

            Thread.Sleep(1);

            tempFeatureData = null;
            ReceiveData = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends 0x01 0xBB with byte 6 set to 1 for on or 0 for off, then reads one reply and
        /// discards its contents. The result is true only if both the write and the read returned
        /// 1.
        /// </summary>
        public bool Set_LEDGlobal(Boolean OnOff)
        {
            int result = 1;

            byte[] tempFeatureData = new byte[0x40];
            byte[] ReceiveData = new byte[tempFeatureData.Length];

            tempFeatureData[0] = 0x01;
            tempFeatureData[1] = 0xBB;
            if (OnOff) tempFeatureData[0x06] = 0x01;
            else tempFeatureData[0x06] = 0x00;

            result &= HID_Basic.WriteDeviceOutput_Overlapped(device, tempFeatureData, (ulong)tempFeatureData.Length);

            Thread.Sleep(1);

            result &= HID_Basic.ReadDeviceInput_Overlapped(device, ReceiveData, (ulong)ReceiveData.Length);

            tempFeatureData = null;
            ReceiveData = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends 0x01 0xBA and checks the whole 64-byte reply: byte 0 must be 0x01, byte 1 0x5A,
        /// byte 6 either 0 or 1, and every other byte 0xCC. OnOff is updated only when the reply
        /// passes; otherwise it keeps the caller's value and false is returned. For example, 01 5A
        /// CC CC CC CC 01 CC … gives true with OnOff true.
        /// </summary>
        public bool Get_LEDGlobal(ref bool OnOff)
        {
            int result = 1;

            byte[] tempFeatureData = new byte[OLEDDataLength];
            byte[] ReceiveData = new byte[tempFeatureData.Length];
            for (int i = 0; i < tempFeatureData.Length; i++) { tempFeatureData[i] = 0xCC; }
            tempFeatureData[0] = 0x01;
            tempFeatureData[1] = 0xBA;

            result &= HID_Basic.WriteDeviceOutput_Overlapped(device, tempFeatureData, (ulong)tempFeatureData.Length);
            Thread.Sleep(1);

            result &= HID_Basic.ReadDeviceInput_Overlapped(device, ReceiveData, (ulong)ReceiveData.Length);

            // A failed read has already set result to 0, and this loop can only lower it, so
            // validation cannot turn a failed transfer into success.
            for (int i = 0; i < ReceiveData.Length; i++)
            {
                if (i == 0x00)
                {
                    if (ReceiveData[i] != 0x01)
                        result = 0;
                }
                else if (i == 0x01)
                {
                    if (ReceiveData[i] != 0x5A)
                        result = 0;
                }
                else if (i == 0x06)
                {
                    if (ReceiveData[i] != 0x01 && ReceiveData[i] != 0x00)
                        result = 0;
                }
                else
                {
                    if (ReceiveData[i] != 0xCC)
                        result = 0;
                }
            }

            if (result == 1)
            {
                if (ReceiveData[0x06] == 0x01)
                    OnOff = true;
                else
                    OnOff = false;
                tempFeatureData = null;
                ReceiveData = null;
                return true;
            }
            else
            {
                tempFeatureData = null;
                ReceiveData = null;
                return false;
            }
        }
        /// <summary>
        /// Same request-and-validate pattern as Get_LEDGlobal with a different frame. The request
        /// carries 0xFA 0xA0 at bytes 0 and 1 and 0x01 0xF2 at bytes 9 and 10. The reply must echo
        /// those four bytes, hold 0xCD at byte 2, 0 or 1 at byte 11, zeros at bytes 23 to 29 and
        /// 0xCC everywhere else. Byte 11 then gives OnOff.
        /// </summary>
        public bool Get_LEDPE0(ref bool OnOff)
        {
            int result = 1;

            byte[] tempFeatureData = new byte[OLEDDataLength];
            byte[] ReceiveData = new byte[tempFeatureData.Length];
            for (int i = 0; i < tempFeatureData.Length; i++) { tempFeatureData[i] = 0xCC; }
            tempFeatureData[0] = 0xFA;
            tempFeatureData[1] = 0xA0;
            tempFeatureData[9] = 0x01;
            tempFeatureData[10] = 0xF2;
            result &= HID_Basic.WriteDeviceOutput_Overlapped(device, tempFeatureData, (ulong)tempFeatureData.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput_Overlapped(device, ReceiveData, (ulong)ReceiveData.Length);

            for (int i = 0; i < ReceiveData.Length; i++)
            {
                if (i == 0x00)
                {
                    if (ReceiveData[i] != 0xFA)
                        result = 0;
                }
                else if (i == 0x01)
                {
                    if (ReceiveData[i] != 0xA0)
                        result = 0;
                }
                else if (i == 2)
                {
                    if (ReceiveData[i] != 0xCD)
                        result = 0;
                }
                else if (i == 9)
                {
                    if (ReceiveData[i] != 0x01)
                        result = 0;
                }
                else if (i == 10)
                {
                    if (ReceiveData[i] != 0xF2)
                        result = 0;
                }
                else if (i == 11)
                {
                    if (ReceiveData[i] != 0x01 && ReceiveData[i] != 0x00)
                        result = 0;
                }
                else if (i >= 23 && i <= 29)
                {
                    if (ReceiveData[i] != 0x00)
                        result = 0;
                }
                else
                {
                    if (ReceiveData[i] != 0xCC)
                        result = 0;
                }
            }

            if (result == 1)
            {
                // Reached only for a reply that passed every position check, so byte 0x0B is known
                // to be 0 or 1.
                if (ReceiveData[0x0B] == 0x01)
                    OnOff = true;
                else
                    OnOff = false;
                tempFeatureData = null;
                ReceiveData = null;
                return true;
            }
            else
            {
                tempFeatureData = null;
                ReceiveData = null;
                return false;
            }
        }

        /// <summary>
        /// Overwrites the staged FeatureData with the 185 bytes of DefaultFeatureData, sets the
        /// save byte 0xB8 to 1 as Set_SendLedSetting(true) does, and sends the result. Any staged
        /// changes that were not yet sent are lost.
        /// </summary>
        public bool Set_ReturnToDefault()
        {
            Array.Copy(DefaultFeatureData, 0, FeatureData, 0, MaxDataLength);
            FeatureData[0xB8] = 0x01;
            return Set_AllBoard(FeatureData);
        }

        /// <summary>
        /// Stores CycleNum in the staged FeatureData for one connector chosen by Enum_CycleNum:
        /// values 0 to 4 write index 41, 52, 63, 20 and 30 respectively. Any other StripeType
        /// changes nothing, and nothing is sent to the device.
        /// </summary>
        public void Set_CycleNum(byte StripeType, byte CycleNum)
        {
            switch (StripeType)
            {
                case (byte)Enum_CycleNum.JRAINBOW1:
                    FeatureData[41] = CycleNum;
                    break;
                case (byte)Enum_CycleNum.JRAINBOW2:
                    FeatureData[52] = CycleNum;
                    break;
                case (byte)Enum_CycleNum.JCORSAIR_Stripe:
                    FeatureData[63] = CycleNum;
                    break;
                case (byte)Enum_CycleNum.JPIPE1:
                    FeatureData[20] = CycleNum;
                    break;
                case (byte)Enum_CycleNum.JPIPE2:
                    FeatureData[30] = CycleNum;
                    break;
            }
        }
        /// <summary>
        /// Writes the same five bytes as Set_CycleNum, keyed by Enum_LEDArea offset instead. Area
        /// 0x0B writes index 20, 0x15 index 30, 0x1F index 41, 0x2A index 52 and 0x35 index 63. Any
        /// other area is ignored.
        /// </summary>
        public void Set_CycleNum_ByLEDArea(int LEDArea, byte CycleNum)
        {
            switch (LEDArea)
            {
                case 0x0B:
                    FeatureData[20] = CycleNum; break;
                case 0x15:
                    FeatureData[30] = CycleNum; break;
                case 0x1F:
                    FeatureData[41] = CycleNum; break;
                case 0x2A:
                    FeatureData[52] = CycleNum; break;
                case 0x35:
                    FeatureData[63] = CycleNum; break;
                default: break;
            }
        }

        /// <summary>
        /// Packs device settings into staged byte 0x3D: bit 7 is kept, FanType is shifted left by
        /// 1, and StripeOrFan sits in bit 0. So StripeOrFan 1 with FanType 2 gives 0x05 plus the
        /// kept bit 7. Neither input is masked, so callers must keep StripeOrFan to 0 or 1 and
        /// FanType to 0 to 7, or the values spill into neighbouring bits.
        /// </summary>
        public void Set_DeviceSetting(byte StripeOrFan, byte FanType, byte CorsairDeviceQuantity, byte LL120OuterIndividual)
        {
            byte tt = 0;
            byte ss = StripeOrFan;
            byte fanType = FanType;
            byte deviceQuantity = CorsairDeviceQuantity;
            byte ll120OuterIndividual = LL120OuterIndividual;
            // 63 is the largest value whose shift by 2 still fits in a byte (63 << 2 = 252); the
            // shift also leaves the low two bits of byte 0x3E at 0.
            if (deviceQuantity > 63) { deviceQuantity = 63; }
            tt = (byte)((FeatureData[0x3D] & 0x80) | (fanType << 1) | (ss));
            FeatureData[0x3D] = tt;
            FeatureData[0x3E] = (byte)(deviceQuantity << 2);
            SetBitValue(ref FeatureData[0x48], 0, ll120OuterIndividual);
        }
        /// <summary>
        /// Maps seven flags onto staged bits. OnboardSync is bit 0 of byte 0x52. The last three
        /// parameters, in order, go to bits 1 to 3 of that byte, and CombineJPIPE1 and
        /// CombineJPIPE2 go to bits 4 and 5. CombineJRGB is bit 7 of byte 0x4E. Other bits of both
        /// bytes are kept, and Get_BoardSyncSetting reads the same positions.
        /// </summary>
        public void Set_BoardSyncSetting(bool OnboardSync, bool CombineJRGB, bool CombineJPIPE1, bool CombineJPIPE2, bool CombineJRAINBOW1
            , bool CombineJRAINBOW2, bool CombineJCORSAIR)
        {
            byte onboardSync = OnboardSync ? (byte)1 : (byte)0;
            byte combineJRGB = CombineJRGB ? (byte)1 : (byte)0;

            byte combineJPIPE1 = CombineJPIPE1 ? (byte)1 : (byte)0;
            byte combineJPIPE2 = CombineJPIPE2 ? (byte)1 : (byte)0;
            byte combineJRAINBOW1 = CombineJRAINBOW1 ? (byte)1 : (byte)0;
            byte combineJRAINBOW2 = CombineJRAINBOW2 ? (byte)1 : (byte)0;
            byte combineJCORSAIR = CombineJCORSAIR ? (byte)1 : (byte)0;

            SetBitValue(ref FeatureData[0x52], 0, onboardSync);
            SetBitValue(ref FeatureData[0x4E], 7, combineJRGB);

            SetBitValue(ref FeatureData[0x52], 4, combineJPIPE1);
            SetBitValue(ref FeatureData[0x52], 5, combineJPIPE2);
            SetBitValue(ref FeatureData[0x52], 1, combineJRAINBOW1);
            SetBitValue(ref FeatureData[0x52], 2, combineJRAINBOW2);
            SetBitValue(ref FeatureData[0x52], 3, combineJCORSAIR);
        }

        /// <summary>
        /// Writes one area's style into the block starting at LEDArea. The lighting mode goes at
        /// offset 0. Offset 4 holds brightness shifted left by 2, with speed in the low two bits
        /// and bit 7 kept. Color selection goes in bit 7 of offset 8. Out-of-range inputs are
        /// clamped, so brightness 10 with speed 1 gives 0x29 plus the kept bit 7. LEDArea itself is
        /// not checked; the Enum_LEDArea offsets keep all writes inside the 185 bytes.
        /// </summary>
        public void Set_StyleSetting(byte LEDArea, byte LightingMode, byte Speed, byte Brightness, byte ColorSelection)
        {
            byte ss = 0;
            byte ledArea = LEDArea;
            byte lightingMode = LightingMode;
            byte speed = Speed;
            byte brightness = Brightness;
            byte colorSelection = ColorSelection;
            // 40 is Enum_LightingMode.End (0x28), so End and anything above it fall back to mode
            // 0, Disable.
            if (LightingMode >= 40) { lightingMode = 0; }
            if (Speed > 2) { speed = 2; }
            if (Brightness > 10) { brightness = 10; }
            if (ColorSelection > 1) { colorSelection = 1; }
            FeatureData[LEDArea + 0] = lightingMode;
            ss = (byte)((FeatureData[LEDArea + 4 + 0] & 0x80) | (brightness << 2) | speed);
            FeatureData[LEDArea + 4 + 0] = ss;
            SetBitValue(ref FeatureData[LEDArea + 8 + 0], 7, colorSelection);
        }

        /// <summary>
        /// Stores two RGB colors for an area: color 1 at offsets 1 to 3 and color 2 at offsets 5 to
        /// 7. Offset 4, which holds speed and brightness, is left alone.
        /// </summary>
        public void Set_ColorSetting(byte LEDArea, byte Color1_R, byte Color1_G, byte Color1_B, byte Color2_R, byte Color2_G, byte Color2_B)
        {
            byte area = LEDArea;
            byte color1_R = Color1_R;
            byte color1_G = Color1_G;
            byte color1_B = Color1_B;
            byte color2_R = Color2_R;
            byte color2_G = Color2_G;
            byte color2_B = Color2_B;
            // Capping the area at 174 keeps the last write, area + 7, at index 181 inside the
            // 185-byte array; 174 is also the offset of the last Enum_LEDArea block.
            if (area > 174) { area = 174; }
            if (color1_R > 255) { color1_R = 255; }
            if (color1_G > 255) { color1_G = 255; }
            if (color1_B > 255) { color1_B = 255; }
            if (color2_R > 255) { color2_R = 255; }
            if (color2_G > 255) { color2_G = 255; }
            if (color2_B > 255) { color2_B = 255; }
            FeatureData[area + 1] = color1_R;
            FeatureData[area + 2] = color1_G;
            FeatureData[area + 3] = color1_B;
            FeatureData[area + 5] = color2_R;
            FeatureData[area + 6] = color2_G;
            FeatureData[area + 7] = color2_B;
        }

        /// <summary>
        /// Sends the staged FeatureData through Set_AllBoard after setting byte 0xB8 to 1 when Save
        /// is true and to 0 otherwise. This is the usual step that makes the staged Set_*Setting
        /// changes reach the device.
        /// </summary>
        public bool Set_SendLedSetting(bool Save)
        {
            if (Save)
                FeatureData[0xB8] = 0x01;
            else
                FeatureData[0xB8] = 0x00;
            return Set_AllBoard(FeatureData);
        }

        /// <summary>
        /// Decodes the staged copy, not the device. It reverses Set_DeviceSetting's packing and
        /// returns the raw bytes at indexes 41, 52 and 63. Call Get_CurrentLedSetting first if the
        /// values must reflect the device.
        /// </summary>
        public void Get_DeviceSetting(ref byte StripeOrFan, ref byte FanType, ref byte CorsairDeviceQuantity, ref byte LL120OuterIndividual
            , ref byte LEDNum_JRAINBOW1, ref byte LEDNum_JRAINBOW2, ref byte LEDNum_JCORSAIR)
        {
            StripeOrFan = (byte)((FeatureData[0x3D]) & 0x01);
            FanType = (byte)((FeatureData[0x3D] & 0x0E) >> 1);
            // Masking with 0xFC and shifting right by 2 undoes Set_DeviceSetting, so 0x14 gives
            // quantity 5.
            CorsairDeviceQuantity = (byte)((FeatureData[0x3E] & 0xFC) >> 2);
            LL120OuterIndividual = (byte)((FeatureData[0x48] & 0x01));

            LEDNum_JRAINBOW1 = FeatureData[41];
            LEDNum_JRAINBOW2 = FeatureData[52];
            LEDNum_JCORSAIR = FeatureData[63];
        }

        /// <summary>
        /// Reads back, from staged bytes 0x52 and 0x4E, the bits written by Set_BoardSyncSetting.
        /// </summary>
        public void Get_BoardSyncSetting(ref bool OnboardSync, ref bool CombineJRGB, ref bool CombineJPIPE1, ref bool CombineJPIPE2, ref bool CombineJRAINBOW1, ref bool CombineJRAINBOW2, ref bool CombineJCORSAIR)
        {
            OnboardSync = ((FeatureData[0x52] & 0x01) == 1);
            CombineJRGB = (((FeatureData[0x4E] & 0x80) >> 7) == 1);

            CombineJPIPE1 = (((FeatureData[0x52] >> 4) & 0x01) == 1);
            CombineJPIPE2 = (((FeatureData[0x52] >> 5) & 0x01) == 1);
            CombineJRAINBOW1 = (((FeatureData[0x52] >> 1) & 0x01) == 1);
            CombineJRAINBOW2 = (((FeatureData[0x52] >> 2) & 0x01) == 1);
            CombineJCORSAIR = (((FeatureData[0x52] >> 3) & 0x01) == 1);
        }

        /// <summary>
        /// Reverses Set_StyleSetting from the staged block. Speed is the low two bits of offset 4
        /// and brightness the next five bits, so 0xA9 gives speed 1 and brightness 10, with bit 7
        /// ignored.
        /// </summary>
        public void Get_StyleSetting(byte LEDArea, ref byte LightingMode, ref byte Speed, ref byte Brightness, ref byte ColorSelection)
        {
            LightingMode = FeatureData[LEDArea + 0];
            Speed = (byte)(FeatureData[LEDArea + 4] & 0x03);
            Brightness = (byte)((FeatureData[LEDArea + 4] >> 2) & 0x1F);
            ColorSelection = (byte)((FeatureData[LEDArea + 8] & 0x80) >> 7);
        }

        /// <summary>
        /// Reads the two colors from offsets 1 to 3 and 5 to 7 of the staged block, matching
        /// Set_ColorSetting's layout.
        /// </summary>
        public void Get_ColorSetting(byte LEDArea, ref byte Color1_R, ref byte Color1_G, ref byte Color1_B, ref byte Color2_R, ref byte Color2_G, ref byte Color2_B)
        {
            Color1_R = FeatureData[LEDArea + 1];
            Color1_G = FeatureData[LEDArea + 2];
            Color1_B = FeatureData[LEDArea + 3];
            Color2_R = FeatureData[LEDArea + 5];
            Color2_G = FeatureData[LEDArea + 6];
            Color2_B = FeatureData[LEDArea + 7];
        }
        /// <summary>
        /// Refreshes the staged FeatureData from the device with a feature read of the whole array;
        /// this relies on byte 0 still being the 0x52 report ID. Afterwards byte 0x3E is reduced by
        /// 4, which lowers the quantity field in its upper six bits by one, so 0x14 (5) becomes
        /// 0x10 (4).
        /// </summary>
        public bool Get_CurrentLedSetting()
        {
            int res = HID_Basic.GetFeature(device, FeatureData, (ulong)FeatureData.Length);
            FeatureData[0x3E] -= 4;
            if (res == 1)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Sends the first 185 bytes of data as a feature report after adjusting counts in place.
        /// Byte 41 above 200 and byte 52 above 240 are reset to 100. If (quantity + 1) × byte 63
        /// exceeds 240, the quantity becomes 5 and byte 63 becomes 12. Byte 0 must be the report ID
        /// 0x52. The caller's array is modified even when the send is refused.
        /// </summary>
        public bool Set_AllBoard(byte[] data)
        {
            if (data[41] > 200) { data[41] = 100; }
            if (data[52] > 240) { data[52] = 100; }
            byte deviceQuantity = (byte)((data[0x3E] & 0xFC) >> 2);
            // For example, quantity 19 with byte 63 = 12 gives 20 × 12 = 240, which passes, while
            // quantity 20 gives 252 and is reset to 5 × 12; that reset gives 6 × 12 = 72.
            if ((deviceQuantity + 1) * data[63] > 240)
            {
                deviceQuantity = 5;
                data[0x3E] = (byte)(deviceQuantity << 2);
                data[63] = 12;
            }
            if (data.Length < MaxDataLength) { return false; }
            if (data[0] != 0x52 || data.Length < MaxDataLength) { return false; }
            if (HID_Basic.SetFeature(device, data, (ulong)MaxDataLength) == 1)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Reads the 185-byte LED settings report into data. data must be at least 185 bytes and
        /// already hold 0x52 in byte 0 to select the report; otherwise nothing is read and false is
        /// returned.
        /// </summary>
        public bool Get_AllBoard(byte[] data)
        {
            if (data.Length < MaxDataLength) { return false; }
            if (data[0] != 0x52 || data.Length < MaxDataLength) { return false; }
            if (HID_Basic.GetFeature(device, data, (ulong)MaxDataLength) == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends 0x01 0xC0 with the main, left and right levels at bytes 3, 4 and 5, each capped at
        /// 100, so 150 is sent as 100. Byte 2 and the remaining bytes stay 0xCC padding, and no
        /// reply is read.
        /// </summary>
        public bool Set_Volume(byte main, byte left, byte right)
        {
            int result = 1;

            byte[] tempFeatureData = new byte[OLEDDataLength];
            for (int i = 0; i < tempFeatureData.Length; i++) { tempFeatureData[i] = 0xCC; }
            byte volume = main;
            byte volume_L = left;
            byte volume_R = right;
            if (volume > 100) { volume = 100; }
            if (volume_L > 100) { volume_L = 100; }
            if (volume_R > 100) { volume_R = 100; }

            tempFeatureData[0] = 0x01;
            tempFeatureData[1] = 0xC0;

            tempFeatureData[3] = volume;
            tempFeatureData[4] = volume_L;
            tempFeatureData[5] = volume_R;

            result &= HID_Basic.WriteDeviceOutput_Overlapped(device, tempFeatureData, (ulong)tempFeatureData.Length);

            tempFeatureData = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sets bit 0 of six staged bytes: BoardSync in byte 83 and the five JRAINBOW flags in
        /// bytes 39, 61, 50, 19 and 29. The JRAINBOW bytes are offset 8 of the JRAINBOW1 to
        /// JRAINBOW5 blocks in Enum_LEDArea_B931 (0x1F + 8 = 39, and so on), the same byte whose
        /// bit 7 Set_StyleSetting uses. Nothing is sent.
        /// </summary>
        public void Set_DirectionSetting_B931Only(
            bool BoardSync,
            bool JRAINBOW1,
            bool JRAINBOW2,
            bool JRAINBOW3,
            bool JRAINBOW4,
            bool JRAINBOW5)
        {
            byte dtemp = BoardSync ? (byte)1 : (byte)0;
            byte d1 = JRAINBOW1 ? (byte)1 : (byte)0;
            byte d2 = JRAINBOW2 ? (byte)1 : (byte)0;
            byte d3 = JRAINBOW3 ? (byte)1 : (byte)0;
            byte d4 = JRAINBOW4 ? (byte)1 : (byte)0;
            byte d5 = JRAINBOW5 ? (byte)1 : (byte)0;

            SetBitValue(ref FeatureData[83], 0, dtemp);

            SetBitValue(ref FeatureData[39], 0, d1);
            SetBitValue(ref FeatureData[61], 0, d2);
            SetBitValue(ref FeatureData[50], 0, d3);
            SetBitValue(ref FeatureData[19], 0, d4);
            SetBitValue(ref FeatureData[29], 0, d5);
        }

        /// <summary>
        /// Sends text in a single 64-byte report: 0xD0 0x90 followed by the message from byte 2,
        /// with no reply read. The limit counts characters, and the copy takes that many bytes of
        /// the UTF-8 encoding, so 60 ASCII characters fill bytes 2 to 61. For text beyond ASCII,
        /// only the first Message.Length bytes of its UTF-8 form are copied.
        /// </summary>
        public bool Set_OLED_CPU_Message(string Message)
        {
            if (Message.Length > 60) { return false; }

            int result = 1;
            byte[] permission;
            permission = new byte[OLEDDataLength];

            permission[0] = 0xD0;
            permission[1] = 0x90;
            byte[] bb = System.Text.Encoding.UTF8.GetBytes(Message);
            Array.Copy(System.Text.Encoding.UTF8.GetBytes(Message), 0, permission, 2, Message.Length);

            result &= HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);
            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Same layout and limits as Set_OLED_CPU_Message, with command byte 0x91.
        /// </summary>
        public bool Set_OLED_Memory_Message(string Message)
        {
            if (Message.Length > 60) { return false; }

            int result = 1;
            byte[] permission;
            permission = new byte[OLEDDataLength];

            permission[0] = 0xD0;
            permission[1] = 0x91;
            byte[] bb = System.Text.Encoding.UTF8.GetBytes(Message);
            Array.Copy(System.Text.Encoding.UTF8.GetBytes(Message), 0, permission, 2, Message.Length);

            result &= HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);
            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Same layout and limits as Set_OLED_CPU_Message, with command byte 0x92.
        /// </summary>
        public bool Set_OLED_VGA_Message(string Message)
        {
            if (Message.Length > 60) { return false; }

            int result = 1;
            byte[] permission;
            permission = new byte[OLEDDataLength];

            permission[0] = 0xD0;
            permission[1] = 0x92;
            byte[] bb = System.Text.Encoding.UTF8.GetBytes(Message);
            Array.Copy(System.Text.Encoding.UTF8.GetBytes(Message), 0, permission, 2, Message.Length);

            result &= HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);
            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Same layout with command byte 0x93, but it allows 62 characters, which fill bytes 2
        /// through 63, the whole report.
        /// </summary>
        public bool Set_OLED_USER_Message(string Message)
        {
            if (Message.Length > 62) { return false; }

            int result = 1;
            byte[] permission;
            permission = new byte[OLEDDataLength];

            permission[0] = 0xD0;
            permission[1] = 0x93;
            byte[] bb = System.Text.Encoding.UTF8.GetBytes(Message);
            Array.Copy(System.Text.Encoding.UTF8.GetBytes(Message), 0, permission, 2, Message.Length);

            result &= HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);
            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends only the two-byte command 0xD0 0x72, with the rest of the report zero, and reads
        /// no reply.
        /// </summary>
        public bool Set_OLED_ShowSystemMessage()
        {
            int result;

            byte[] permission;
            permission = new byte[OLEDDataLength];

            permission[0] = 0xD0;
            permission[1] = 0x72;

            result = HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends only the command 0xD0 0x74 with the rest zero; like the other display-mode
        /// commands, it reports only whether the write returned 1.
        /// </summary>
        public bool Set_OLED_ShowUserMessage()
        {
            int result;

            byte[] permission;
            permission = new byte[OLEDDataLength];

            permission[0] = 0xD0;
            permission[1] = 0x74;

            result = HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Builds a 0xD0 0x71 report with one byte per monitor item. For each
        /// Enum_OLED_HWMonitorOffset value below Enum_Maximum whose showArea entry is true, byte
        /// value + 2 is set to 1, so items 0 to 6 map to bytes 2 to 8. showArea needs at least 7
        /// entries, or the call returns false.
        /// </summary>
        public bool Set_OLED_ShowHWMonitor(bool[] showArea, bool RadiatorFanSmartModeOnOff = true)
        {
            if (showArea.Length < (int)Enum_OLED_HWMonitorOffset.Enum_Maximum) { return false; }

            int result;

            byte[] permission;
            permission = new byte[OLEDDataLength];

            permission[0] = 0xD0;
            permission[1] = 0x71;

            foreach (Enum_OLED_HWMonitorOffset item in Enum.GetValues(typeof(Enum_OLED_HWMonitorOffset)))
            {
                if (item != Enum_OLED_HWMonitorOffset.Enum_Maximum)
                {
                    if (showArea[(int)(byte)item])
                    {
                        permission[(byte)item + 2] = 0x01;
                    }
                }
            }

            // When the radiator fan item is shown, byte 9 gets an extra flag as well as item byte
            // 7: 3 with smart mode and 1 without.
            if (showArea[(int)(byte)Enum_OLED_HWMonitorOffset.FAN_RADIATOR])
            {
                if (RadiatorFanSmartModeOnOff)
                    permission[0x09] = 0x03;
                else
                    permission[0x09] = 0x01;
            }

            result = HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);

            permission = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends 0xD0 0x73 with the selection at byte 2, capped at 0x10, and the text from byte 3.
        /// The 60-character limit keeps ASCII text within bytes 3 to 62, and the same UTF-8
        /// byte-count rule as the message methods applies.
        /// </summary>
        public bool Set_OLED_ShowGAMEBOOT(byte Selection, string Message)
        {
            if (Message.Length > 60) { return false; }

            int result;

            byte[] permission;
            permission = new byte[OLEDDataLength];

            byte SelectionByte = Selection;
            if (Selection > 0x10) { SelectionByte = 0x10; }

            permission[0] = 0xD0;
            permission[1] = 0x73;
            permission[2] = SelectionByte;
            byte[] bb = System.Text.Encoding.UTF8.GetBytes(Message);
            Array.Copy(System.Text.Encoding.UTF8.GetBytes(Message), 0, permission, 3, Message.Length);

            result = HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);

            permission = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends 0xD0 0x70 with Profile_Type and GIF_No at bytes 2 and 3; Enum_OLED_ProfileType
        /// names the two Profile_Type values.
        /// </summary>
        public bool Set_OLED_ShowProfile(byte Profile_Type = (byte)0, byte GIF_No = 0)
        {
            int result;

            byte[] permission;
            permission = new byte[OLEDDataLength];

            permission[0] = 0xD0;
            permission[1] = 0x70;
            permission[2] = Profile_Type;
            permission[3] = GIF_No;
            result = HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);
            // The 300 ms pause runs before returning, whether or not the write succeeded.
            Thread.Sleep(300);

            permission = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends two 0xD0 0x79 reports 300 ms apart. The first has byte 2 set to 0 and the chosen
        /// BMP_No; the second is the same report with byte 2 set to Banner_Type. Only the second
        /// write's result decides the return value.
        /// </summary>
        public bool Set_OLED_ShowBanner(byte Banner_Type = 0, byte BMP_No = 0)
        {
            int result;

            byte[] permission;
            permission = new byte[OLEDDataLength];

            permission[0] = 0xD0;
            permission[1] = 0x79;
            permission[2] = 0x00;
            permission[3] = BMP_No;
            HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);
            Thread.Sleep(300);


            permission[2] = Banner_Type;

            result = HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);

            permission = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends 0xD0 0x77 with 0xFF at byte 2 and reports only whether the write returned 1.
        /// </summary>
        public bool Set_OLED_ShowDEMOMode()
        {
            int result;

            byte[] permission;
            permission = new byte[OLEDDataLength];

            permission[0] = 0xD0;
            permission[1] = 0x77;
            permission[2] = 0xFF;

            result = HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);

            permission = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends the command 0xD0 0x7F with the rest zero, and reads no reply.
        /// </summary>
        public bool Set_OLED_ShowDisable()
        {
            int result;

            byte[] permission;
            permission = new byte[OLEDDataLength];

            permission[0] = 0xD0;
            permission[1] = 0x7F;

            result = HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);

            permission = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends 0xD0 0xFA with the rest zero and reads no reply; success means only that the write
        /// returned 1.
        /// </summary>
        public bool Set_OLED_StartISPProcess()
        {
            int result;

            byte[] permission;
            permission = new byte[OLEDDataLength];

            permission[0] = 0xD0;
            permission[1] = 0xFA;

            result = HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);

            permission = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends 0xD0 0xF0, waits 10 ms, reads the reply into the same buffer, and returns reply
        /// byte 2 as version. version is assigned whether or not the transfer succeeded.
        /// </summary>
        public bool Get_OLED_FwVersion(ref byte version)
        {
            int result = 1;

            byte[] permission;
            permission = new byte[OLEDDataLength];

            permission[0] = 0xD0;
            permission[1] = 0xF0;
            result &= HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);
            Thread.Sleep(10);
            result &= HID_Basic.ReadDeviceInput_Overlapped(device, permission, (ulong)permission.Length);

            version = permission[2];

            permission = null;

            if (result == 1)
                return true;
            return false;
        }
        /// <summary>
        /// Sends 0xD0 0xC2 and takes reply byte 3 as the high checksum byte and byte 2 as the low
        /// one. If the first write/read pair does not both return 1, the exchange is retried once
        /// with a fresh reply buffer, and the return value reflects only that second attempt.
        /// </summary>
        public bool Get_OLED_GIFChecksum(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int result = 1;

            byte[] send;
            byte[] tempFeatureData;

            send = new byte[OLEDDataLength];
            tempFeatureData = new byte[OLEDDataLength];

            send[0] = 0xD0;
            send[1] = 0xC2;
            result &= HID_Basic.WriteDeviceOutput_Overlapped(device, send, (ulong)send.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput_Overlapped(device, tempFeatureData, (ulong)tempFeatureData.Length);

            highCheckSum = tempFeatureData[3];
            lowCheckSum = tempFeatureData[2];
            if (result != 1)
            {
                // The retry starts from a zeroed reply buffer, so no byte from the failed first
                // read can leak into the result.
                tempFeatureData = new byte[OLEDDataLength];
                result = HID_Basic.WriteDeviceOutput_Overlapped(device, send, (ulong)send.Length);
                Thread.Sleep(1);
                result &= HID_Basic.ReadDeviceInput_Overlapped(device, tempFeatureData, (ulong)tempFeatureData.Length);
                highCheckSum = tempFeatureData[3];
                lowCheckSum = tempFeatureData[2];
            }

            send = null;
            tempFeatureData = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Same exchange and retry as Get_OLED_GIFChecksum with command 0xD2, except there is no
        /// pause before the first read; the retry waits 1 ms.
        /// </summary>
        public bool Get_OLED_BannerChecksum(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int result = 1;

            byte[] send;
            byte[] tempFeatureData;

            send = new byte[OLEDDataLength];
            tempFeatureData = new byte[OLEDDataLength];

            send[0] = 0xD0;
            send[1] = 0xD2;

            result &= HID_Basic.WriteDeviceOutput_Overlapped(device, send, (ulong)send.Length);
            result &= HID_Basic.ReadDeviceInput_Overlapped(device, tempFeatureData, (ulong)tempFeatureData.Length);

            highCheckSum = tempFeatureData[3];
            lowCheckSum = tempFeatureData[2];
            if (result != 1)
            {
                tempFeatureData = null;
                tempFeatureData = new byte[OLEDDataLength];
                result = HID_Basic.WriteDeviceOutput_Overlapped(device, send, (ulong)send.Length);
                Thread.Sleep(1);
                result &= HID_Basic.ReadDeviceInput_Overlapped(device, tempFeatureData, (ulong)tempFeatureData.Length);
                highCheckSum = tempFeatureData[3];
                lowCheckSum = tempFeatureData[2];
            }

            send = null;
            tempFeatureData = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends 0xD0 0xF1 and reads the reply into the same buffer with no pause and no retry;
        /// reply bytes 3 and 2 give the high and low checksum bytes.
        /// </summary>
        public bool Get_OLED_M481Checksum(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int result = 1;

            byte[] permission;
            permission = new byte[OLEDDataLength];

            permission[0] = 0xD0;
            permission[1] = 0xF1;
            result = result & HID_Basic.WriteDeviceOutput_Overlapped(device,
                permission, (ulong)permission.Length);

            result = result & HID_Basic.ReadDeviceInput_Overlapped(device,
                permission, (ulong)permission.Length);
            highCheckSum = permission[3];
            lowCheckSum = permission[2];

            permission = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Chooses the upload path from IsSupportHighSpeedImageUpdate. When it is set, the file
        /// goes through the external uploader; otherwise it is streamed in 64-byte reports by
        /// _Set_OLED_UploadGIF.
        /// </summary>
        public bool Set_OLED_UploadGIF(string fileName, byte GIFNumber = 0)
        {
            bool result = false;
            if (IsSupportHighSpeedImageUpdate)
            {
                result = _Set_OLED_UploadGIF_SDK(fileName, GIFNumber);
            }
            else
            {
                result = _Set_OLED_UploadGIF(fileName, GIFNumber);
            }
            return result;
        }
        /// <summary>
        /// Hands the file name and slot number to a new uploader object. When its DllPath is empty,
        /// no upload is attempted and false is returned.
        /// </summary>
        public bool _Set_OLED_UploadGIF_SDK(string fileName, byte GIFNumber = 0)
        {
            int result = 0;
            IntPtr status = new IntPtr(0);
            C_Nu_MSIDTOLEDDll_0DB0_B130 tempDLL = new C_Nu_MSIDTOLEDDll_0DB0_B130();
            if (tempDLL.DllPath != "")
            {
                result = tempDLL._UploadTargetFile_CSharp(status,
                    fileName, GIFNumber, C_Nu_MSIDTOLEDDll_0DB0_B130.FileType.GIF_File);
            }
            // Any positive result from the uploader counts as success; zero or a negative value is
            // failure.
            return result > 0;
        }
        /// <summary>
        /// Uploads a file smaller than 1 MiB in four steps. It reads the file whole and sums its
        /// bytes, then sends a 0xD0 0xC0 header with the little-endian length at bytes 2 to 5 and
        /// the slot at byte 6. Next it streams the data as 0xD0 0xC1 reports of up to 60 bytes.
        /// Finally it compares the device's GIF checksum with the low 16 bits of the byte sum. It
        /// fails on a file that cannot be opened, is too large or reads short, and on any failed
        /// write.
        /// </summary>
        public bool _Set_OLED_UploadGIF(string fileName, byte GIFNumber = 0)
        {
            int result = 1;
            int FileLen = 0;
            int checkSum = 0;

            byte[] permission;
            byte[] info;
            permission = new byte[OLEDDataLength];
            // This allocation is replaced by the array ReadBytes returns, so afterwards
            // info.Length is the number of bytes actually read.
            info = new byte[1048576];

            byte Check0;
            byte Check1;

            // load file
            try
            {
                System.IO.FileStream fs = System.IO.File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read,
                    System.IO.FileShare.Read);
                System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
                FileLen = Convert.ToInt32(fs.Length);
                // A file of exactly 1048576 bytes is rejected too, so the largest accepted file is
                // 1048575 bytes.
                if (FileLen >= 1048576)
                {
                    permission = null;
                    info = null;
                    return false;
                }
                info = br.ReadBytes(Convert.ToInt32(fs.Length));
                // A plain int sum of unsigned bytes: even the largest file gives at most 1048575 ×
                // 255 = 267386625, well inside int, and only its low 16 bits are compared later.
                for (int i = 0; i < info.Length; i++) { checkSum += info[i]; }
                br.Close();
                fs.Close();
            }
            catch
            {
                permission = null;
                info = null;
                return false;
            }
            // ReadBytes returns fewer bytes than requested when the stream ends early; such a
            // short read aborts the upload before anything is sent.
            if (info.Length != FileLen)
            {
                permission = null;
                info = null;
                return false;
            }
            permission[0] = 0xD0;
            permission[1] = 0xC0;
            // The length goes out little-endian, so a 10000-byte file (0x2710) sends 0x10, 0x27,
            // 0x00, 0x00.
            permission[2] = (byte)(FileLen & 0xFF);
            permission[3] = (byte)((FileLen >> 8) & 0xFF);
            permission[4] = (byte)((FileLen >> 16) & 0xFF);
            permission[5] = (byte)((FileLen >> 24) & 0xFF);
            permission[6] = GIFNumber;

            result &= HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);
            if (result != 1)
            {
                permission = null;
                info = null;
                return false;
            }
            // Waits 100 ms per full 4096 bytes plus 300 ms, and then a further second, before
            // streaming; a 10000-byte file gives (2 + 3) × 100 = 500 ms plus 1000 ms.
            Thread.Sleep((int)(FileLen / (4096) + 3) * 100);
            Thread.Sleep(1000);
            int index = 0;
            while (index < FileLen)
            {
                // The buffer is cleared each round, so the final short chunk is followed by zeros
                // rather than bytes left over from the previous chunk.
                Array.Clear(permission, 0, permission.Length);
                // Each chunk is at most 0x3C = 60 bytes, placed at bytes 2 to 61; a 10000-byte
                // file needs 166 full chunks and one 40-byte chunk, 167 reports in all.
                int length = FileLen - index;
                if (length > 0x3C)
                {
                    length = 0x3C;
                }
                permission[0] = 0xD0;
                permission[1] = 0xC1;
                Array.Copy(info, index, permission, 2, length);
                index += length;
                // result accumulates with &=, so the first failed write makes it 0 and the method
                // returns at that point.
                result &= HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);
                if (result != 1)
                {
                    return false;
                }
                else
                {
                    // Upload_Sleep_Time sets the pause in milliseconds after each chunk; it is 0
                    // unless a caller has set it.
                    Thread.Sleep(Upload_Sleep_Time);
                }
            }
            Thread.Sleep(1000);
            Check0 = 0x00;
            Check1 = 0x00;
            // The checksum query's own return value is ignored; the comparison below alone decides
            // the result.
            Get_OLED_GIFChecksum(ref Check0, ref Check1);

            permission = null;
            info = null;

            // Check1 must equal the low byte and Check0 the high byte of the sum: a sum of 0x12345
            // must come back as 0x45 and 0x23.
            if (Check1 != (checkSum & 0xFF))
            {
                return false;
            }
            if (Check0 != ((checkSum >> 8) & 0xFF))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same routing as Set_OLED_UploadGIF: external uploader when IsSupportHighSpeedImageUpdate
        /// is set, report streaming otherwise.
        /// </summary>
        public bool Set_OLED_UploadBanner(string fileName, byte BannerNumber = 0)
        {
            bool result = false;
            if (IsSupportHighSpeedImageUpdate)
            {
                result = _Set_OLED_UploadBanner_SDK(fileName, BannerNumber);
            }
            else
            {
                result = _Set_OLED_UploadBanner(fileName, BannerNumber);
            }
            return result;
        }
        /// <summary>
        /// Same as _Set_OLED_UploadGIF_SDK but tags the file as a banner; the slot argument is
        /// passed through unchanged.
        /// </summary>
        public bool _Set_OLED_UploadBanner_SDK(string fileName, byte GIFNumber = 0)
        {
            int result = 0;
            IntPtr status = new IntPtr(0);
            C_Nu_MSIDTOLEDDll_0DB0_B130 tempDLL = new C_Nu_MSIDTOLEDDll_0DB0_B130();
            if (tempDLL.DllPath != "")
            {
                result = tempDLL._UploadTargetFile_CSharp(status,
                    fileName, GIFNumber, C_Nu_MSIDTOLEDDll_0DB0_B130.FileType.Banner_File);
            }
            return result > 0;
        }
        /// <summary>
        /// Same protocol as _Set_OLED_UploadGIF, using 0xD0 0xD0 for the header and 0xD0 0xD1 for
        /// data chunks, and verified by Get_OLED_BannerChecksum. It pauses only 100 ms before that
        /// check instead of a full second.
        /// </summary>
        public bool _Set_OLED_UploadBanner(string fileName, byte BannerNumber = 0)
        {
            int result = 1;
            int FileLen = 0;
            int checkSum = 0;

            byte[] permission;
            byte[] info;
            permission = new byte[OLEDDataLength];
            info = new byte[1048576];

            byte Check0;
            byte Check1;

            // load file
            try
            {
                System.IO.FileStream fs = System.IO.File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read,
                    System.IO.FileShare.Read);
                System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
                FileLen = Convert.ToInt32(fs.Length);
                // Same 1048575-byte ceiling as the GIF upload.
                if (FileLen >= 1048576)
                {
                    return false;
                }
                info = br.ReadBytes(Convert.ToInt32(fs.Length));
                for (int i = 0; i < info.Length; i++) { checkSum += info[i]; }
                br.Close();
                fs.Close();
            }
            catch
            {
                permission = null;
                info = null;
                return false;
            }
            if (info.Length != FileLen)
            {
                return false;
            }
            permission[0] = 0xD0;
            permission[1] = 0xD0;
            // Little-endian length, as in the GIF header: 10000 bytes goes out as 0x10, 0x27,
            // 0x00, 0x00.
            permission[2] = (byte)(FileLen & 0xFF);
            permission[3] = (byte)((FileLen >> 8) & 0xFF);
            permission[4] = (byte)((FileLen >> 16) & 0xFF);
            permission[5] = (byte)((FileLen >> 24) & 0xFF);
            permission[6] = BannerNumber;

            result &= HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);
            if (result != 1)
            {
                return false;
            }
            // Same pre-stream wait as the GIF upload: 100 ms per full 4096 bytes, plus 300 ms,
            // plus one second.
            Thread.Sleep((int)(FileLen / (4096) + 3) * 100);
            Thread.Sleep(1000);
            int index = 0;
            while (index < FileLen)
            {
                Array.Clear(permission, 0, permission.Length);
                int length = FileLen - index;
                // Chunks are capped at 60 bytes, exactly as in the GIF upload.
                if (length > 0x3C)
                {
                    length = 0x3C;
                }
                permission[0] = 0xD0;
                permission[1] = 0xD1;
                Array.Copy(info, index, permission, 2, length);
                index += length;
                result &= HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);
                if (result != 1)
                {
                    return false;
                }
                else
                {
                    Thread.Sleep(Upload_Sleep_Time);
                }
            }
            Thread.Sleep(100);
            Check0 = 0x00;
            Check1 = 0x00;
            Get_OLED_BannerChecksum(ref Check0, ref Check1);

            permission = null;
            info = null;

            // Same check as the GIF upload: the low byte of the sum must match Check1 and the next
            // byte must match Check0.
            if (Check1 != (checkSum & 0xFF))
            {
                return false;
            }
            if (Check0 != ((checkSum >> 8) & 0xFF))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends 0xD0 0x83 with the time as single bytes: the year modulo 100, month, day, day of
        /// week (DayOfWeek counts Sunday as 0), hour, minute and second.
        /// </summary>
        public bool Set_OLED_Clock(DateTime time)
        {
            byte[] FeatureData = new byte[64];

            FeatureData[0x00] = 0xD0;
            FeatureData[0x01] = 0x83;

            FeatureData[0x02] = Convert.ToByte(time.Year % 100);
            FeatureData[0x03] = Convert.ToByte(time.Month);
            FeatureData[0x04] = Convert.ToByte(time.Day);
            FeatureData[0x05] = Convert.ToByte((int)time.DayOfWeek);
            FeatureData[0x06] = Convert.ToByte(time.Hour);
            FeatureData[0x07] = Convert.ToByte(time.Minute);
            FeatureData[0x08] = Convert.ToByte(time.Second);

            bool result = (HID_Basic.WriteDeviceOutput_Overlapped(device, FeatureData, 64) == 1);

            FeatureData = null;

            return result;
        }

        /// <summary>
        /// Sends 0xD0 0x7A with the style byte unchecked at byte 2, and reads no reply.
        /// </summary>
        public bool Set_OLED_ShowClock(byte style)
        {
            int result;

            byte[] permission;
            permission = new byte[OLEDDataLength];

            permission[0] = 0xD0;
            permission[1] = 0x7A;
            permission[2] = style;

            result = HID_Basic.WriteDeviceOutput_Overlapped(device, permission, (ulong)permission.Length);

            permission = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends 0xD0 0x85 with Freq and Temp as 16-bit little-endian values at bytes 2 and 3 and
        /// bytes 4 and 5, so 4500 (0x1194) goes out as 0x94, 0x11. Only the low 16 bits survive,
        /// and a negative int keeps its two's-complement low bytes, so -1 sends 0xFF 0xFF.
        /// </summary>
        public bool Set_OLED_CPUStatus(int Freq, int Temp)
        {
            byte[] FeatureData = new byte[64];

            FeatureData[0x00] = 0xD0;
            FeatureData[0x01] = 0x85;

            FeatureData[0x02] = GetLowByte(Freq);
            FeatureData[0x03] = GetHighByte(Freq);
            FeatureData[0x04] = GetLowByte(Temp);
            FeatureData[0x05] = GetHighByte(Temp);

            bool result = (HID_Basic.WriteDeviceOutput_Overlapped(device, FeatureData, 64) == 1);

            FeatureData = null;

            return result;
        }

        /// <summary>
        /// Same encoding as Set_OLED_CPUStatus with command byte 0x86, for MemFreq and Usage.
        /// </summary>
        public bool Set_OLED_GPUStatus(int MemFreq, int Usage)
        {
            byte[] FeatureData = new byte[64];

            FeatureData[0x00] = 0xD0;
            FeatureData[0x01] = 0x86;

            FeatureData[0x02] = GetLowByte(MemFreq);
            FeatureData[0x03] = GetHighByte(MemFreq);
            FeatureData[0x04] = GetLowByte(Usage);
            FeatureData[0x05] = GetHighByte(Usage);

            bool result = (HID_Basic.WriteDeviceOutput_Overlapped(device, FeatureData, 64) == 1);

            FeatureData = null;

            return result;
        }

        /// <summary>
        /// Brightness above 100 is capped at 100, but Direction above 3 is reset to 0 rather than
        /// capped, so 5 is sent as 0.
        /// </summary>
        public bool Set_OLED_BrightnessAndDirection(byte Brightness = 100, byte Direction = 0)
        {
            byte[] FeatureData = new byte[64];

            if (Brightness > 100)
                Brightness = 100;

            if (Direction > 3)
                Direction = 0;

            FeatureData[0x00] = 0xD0;
            FeatureData[0x01] = 0x7E;
            FeatureData[0x02] = Brightness;
            FeatureData[0x03] = Direction;

            bool result = (HID_Basic.WriteDeviceOutput_Overlapped(device, FeatureData, 64) == 1);

            FeatureData = null;

            return result;
        }
        #region BitWise API

        /// <summary>
        /// With nValue 0 or 1, it clears or sets bit nPos. With a larger nValue, it copies the low
        /// ValueLength bits of nValue into bits from nPos upward: nPos 2, nValue 5 and ValueLength
        /// 3 write 1, 0, 1 into bits 2, 3 and 4. With the default length 1, only bit 0 of nValue is
        /// used, so nValue 2 clears the bit. nPos outside 0 to 7 or a negative nValue leaves the
        /// byte unchanged, and bits shifted above bit 7 are dropped by the byte cast.
        /// </summary>
        private void SetBitValue(ref byte szTemp, int nPos, int nValue, int ValueLength = 1)
        {
            if (nPos < 8 && nPos >= 0)
            {
                if (nValue == 1) // SetBit
                {
                    szTemp = (byte)(szTemp | (1 << nPos));
                }
                else if (nValue == 0) // ClearBit
                {
                    szTemp = (byte)(szTemp & ~(1 << nPos));
                }
                else if (nValue > 1)
                {
                    for (byte i = 0; i < ValueLength; i++)
                    {
                        byte temp = (byte)(1 << i);
                        if ((nValue & temp) >= 1)
                        {
                            szTemp = (byte)(szTemp | (1 << (nPos + i))); // SetBit
                        }
                        else if ((nValue & temp) == 0)
                        {
                            szTemp = (byte)(szTemp & ~(1 << (nPos + i))); // ClearBit            
                        }
                    }
                }



            }
        }

        #endregion

        #region Helper

        /// <summary>
        /// Creates an object of a named type through its parameterless constructor, first with
        /// Type.GetType and then by asking each loaded assembly in turn. It returns null when no
        /// type matches or when construction throws.
        /// </summary>
        private object GetInstance(string strFullyQualifiedName)
        {
            try
            {
                Type type = Type.GetType(strFullyQualifiedName);
                if (type != null)
                {
                    return Activator.CreateInstance(type);
                }

                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = asm.GetType(strFullyQualifiedName);
                    if (type != null)
                    {
                        return Activator.CreateInstance(type);
                    }
                }
            }
            catch (Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// Converts the value with Convert.ToInt32 and keeps bits 0 to 7; a value Convert cannot
        /// turn into an int throws.
        /// </summary>
        private byte GetLowByte(object value)
        {
            return Convert.ToByte(Convert.ToInt32(value) & 0xFF);
        }

        /// <summary>
        /// Keeps bits 8 to 15 of the converted value; the arithmetic shift and the 0xFF mask make
        /// -1 give 0xFF.
        /// </summary>
        private byte GetHighByte(object value)
        {
            return Convert.ToByte((Convert.ToInt32(value) >> 8) & 0xFF);
        }
        #endregion

        #region PerLED
        /// <summary>
        /// Shared buffer for every per-LED report. Set_PerLed_720byte and IsPerLEDSupport clear and
        /// refill it on each call.
        /// </summary>
        public byte[] FeatureData_PerLED = new byte[PerLedDataLength];
        public byte[] ByteArray_OLED_HWMonitorData = new byte[HWMonitorDataLength];
        /// <summary>
        /// Last colors written for each strip, 720 bytes each (240 LEDs × RGB). Set_PerLed_Index
        /// edits these in place, so LEDs it does not touch keep their previous color;
        /// Set_SwitchToPerLEDMode replaces them with zeroed arrays.
        /// </summary>
        private byte[] PerLedRGB_JONBOARD = new byte[720];
        private byte[] PerLedRGB_JRAINBOW1 = new byte[720];
        private byte[] PerLedRGB_JRAINBOW2 = new byte[720];
        private byte[] PerLedRGB_JCORSAIR = new byte[720];
        /// <summary>
        /// Sends one 725-byte per-LED feature report: 0x53 0x25, the strip type, the area, a zero
        /// byte, then RgbData from byte 5. An array shorter than 3 bytes is replaced by 3 zero
        /// bytes, and one longer than 720 is refused.
        /// </summary>
        public bool Set_PerLed_720byte(byte Jtype, byte Area, byte[] RgbData)
        {
            int result = 1;
            byte temp = Jtype;
            // Except for PID 0x7B10 and 0x7C34, the strip type is incremented, which turns the
            // Enum_Jtype values 3, 4 and 5 into the Enum_Jtype_7C70 values 4, 5 and 6.
            if (PID != 0x7B10 && PID != 0x7C34) { temp++; }
            if (RgbData.Length < 3) { RgbData = new byte[3]; }
            if (RgbData.Length > 720) { return false; }

            Array.Clear(FeatureData_PerLED, 0, FeatureData_PerLED.Length);

            FeatureData_PerLED[0] = 0x53;
            FeatureData_PerLED[1] = 0x25;
            FeatureData_PerLED[2] = temp;
            FeatureData_PerLED[3] = Area;

            Array.Copy(RgbData, 0, FeatureData_PerLED, 5, RgbData.Length);

            result &= HID_Basic.SetFeature(device, FeatureData_PerLED, (ulong)FeatureData_PerLED.Length);
            // The 13 ms pause follows every send, successful or not.
            System.Threading.Thread.Sleep(13);

            return result == 1;
        }

        /// <summary>
        /// Set JRAINBOW/ JCORSAIR / JONBOARD
        /// </summary>
        /// <param name="Jtype">Enum_Jtype, Enum_Jtype_7C70</param>
        /// <param name="Area">(JRAINBOW1/JRAINBOW2) = (0/1), Others N/A</param>
        /// <param name="IndexAndRGB">1d: LED index 0~, 2d:Index/R/G/B</param>
        /// <param name="show">省略則自動show</param>
        /// <returns></returns>
        public bool Set_PerLed_Index(byte Jtype, byte Area, byte[,] IndexAndRGB, bool show = true, int LedCount = 0)
        {
            // Each row of IndexAndRGB is index, R, G, B. A positive LedCount limits how many rows
            // are used and must not exceed the number of rows; otherwise every row is processed.
            bool result = true;
            // If the Jtype/Area pair matches no strip, back stays this one-byte array: every row
            // is skipped, and with show true the send pads it to 3 zero bytes.
            byte[] back = new byte[1];

            // At least one row and four columns are required; columns past the fourth are ignored.
            if (IndexAndRGB.GetLength(1) < 4 || IndexAndRGB.GetLength(0) < 1 || IndexAndRGB.Rank != 2) { return false; }

            if (Jtype == (int)Enum_Jtype.JONBOARD)
            {
                back = PerLedRGB_JONBOARD;
            }
            else if (Jtype == (int)Enum_Jtype.JRAINBOW)
            {
                if (Area == 0)
                    back = PerLedRGB_JRAINBOW1;
                else if (Area == 1)
                    back = PerLedRGB_JRAINBOW2;
            }
            else if (Jtype == (int)Enum_Jtype.JCORSAIR)
            {
                back = PerLedRGB_JCORSAIR;
            }


            // For example, a row {5, 255, 0, 0} writes bytes 15, 16 and 17. Rows whose index × 3 +
            // 2 falls outside the array are skipped, so with 720 bytes only indexes 0 to 239 are
            // used.
            for (int i = 0; i < ((LedCount > 0) ? LedCount : IndexAndRGB.GetLength(0)); i++)
            {
                if (((IndexAndRGB[i, 0] * 3) + 2) < back.Length)
                {
                    back[IndexAndRGB[i, 0] * 3] = IndexAndRGB[i, 1];
                    back[IndexAndRGB[i, 0] * 3 + 1] = IndexAndRGB[i, 2];
                    back[IndexAndRGB[i, 0] * 3 + 2] = IndexAndRGB[i, 3];
                }
            }
            // With show false, the colors are only stored in the strip's array and go out with the
            // next call for that strip that has show true.
            if (show) { result &= Set_PerLed_720byte(Jtype, Area, back); }
            return result;
        }

        public bool IsPerLEDSupport()
        {
            // Sends a per-LED report with header 0x53 0x00 0x00 0x00 and zeros elsewhere, then
            // pauses 20 ms. The result is only whether the feature write returned 1.
            int result = 1;
            // Stop PerLED Feature Packet
            Array.Clear(FeatureData_PerLED, 0, FeatureData_PerLED.Length);

            FeatureData_PerLED[0] = 0x53;
            FeatureData_PerLED[1] = 0x00;
            FeatureData_PerLED[2] = 0x00;
            FeatureData_PerLED[3] = 0x00;
            result &= HID_Basic.SetFeature(device, FeatureData_PerLED, (ulong)FeatureData_PerLED.Length);

            Thread.Sleep(20);

            return result == 1;
        }

        /// <summary>
        /// 切換到 PerLED相容模式
        /// </summary>
        /// <param name="Jtype">Enum_Jtype, Enum_Jtype_7C70</param>
        /// <param name="Area">(JRAINBOW1/JRAINBOW2) = (0/1), Others N/A</param>
        /// <returns></returns>
        public bool Set_SwitchToPerLEDMode(byte Jtype, byte Area, bool show = false)
        {
            // Stages a strip for per-LED control. It resets that strip's color array, sets the
            // strip's style to one fixed mode at medium speed, full brightness and user colors,
            // and adjusts its counts. It then stages board sync with the last three combine flags
            // off. With show true, it also sends the staged settings without saving and, after 100
            // ms, sends an all-zero color report for the strip.
            bool result = true;

            switch (Jtype)
            {
                // The onboard strip gets no count change; only its style block and color array are
                // reset.
                case (byte)Enum_Jtype.JONBOARD:
                    Set_StyleSetting((byte)Enum_LEDArea.OnboardLED, (byte)Enum_LightingMode.CorsairiQUE, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
                    PerLedRGB_JONBOARD = new byte[720];
                    break;
                case (byte)Enum_Jtype.JRAINBOW:
                    if (Area == 0)
                    {
                        PerLedRGB_JRAINBOW1 = new byte[720];
                        // 200 and 240 are exactly the ceilings Set_AllBoard enforces for bytes 41
                        // and 52, so these values pass through unchanged.
                        Set_CycleNum((byte)Enum_CycleNum.JRAINBOW1, 200);
                        Set_StyleSetting((byte)Enum_LEDArea.JRAINBOW1, (byte)Enum_LightingMode.CorsairiQUE, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
                    }
                    else if (Area == 1)
                    {
                        PerLedRGB_JRAINBOW2 = new byte[720];
                        Set_CycleNum((byte)Enum_CycleNum.JRAINBOW2, 240);
                        Set_StyleSetting((byte)Enum_LEDArea.JRAINBOW2, (byte)Enum_LightingMode.CorsairiQUE, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
                    }
                    break;
                case (byte)Enum_Jtype.JCORSAIR:
                    PerLedRGB_JCORSAIR = new byte[720];
                    Set_StyleSetting((byte)Enum_LEDArea.JCORSAIR, (byte)Enum_LightingMode.CorsairiQUE, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
                    byte StripeOrFan = 0;
                    byte FanType = 0;
                    byte d120Quantity = 0;
                    byte LLOutuer = 0;
                    byte LEDNum_JRAINBOW1 = 0;
                    byte LEDNum_JRAINBOW2 = 0;
                    byte LEDNum_JCORSAIR = 0;
                    // Reads the staged fan settings, not the device, to decide the layout. A fan
                    // of type SP stays a fan with quantity 5; anything else becomes a stripe of
                    // type HD with quantity 0 and byte 63 set to 240.
                    Get_DeviceSetting(ref StripeOrFan, ref FanType, ref d120Quantity, ref LLOutuer, ref LEDNum_JRAINBOW1, ref LEDNum_JRAINBOW2, ref LEDNum_JCORSAIR);
                    if (FanType == (byte)Enum_FanType.SP && StripeOrFan == (byte)Enum_StripeOrFan.Fan)
                    {
                        Set_DeviceSetting((byte)Enum_StripeOrFan.Fan, (byte)Enum_FanType.SP, 5, (byte)Enum_LL120OuterIndividual.UnIndividual);
                    }
                    else
                    {
                        Set_CycleNum((byte)Enum_CycleNum.JCORSAIR_Stripe, 240);
                        // Quantity 0 with byte 63 at 240 gives (0 + 1) × 240 = 240, exactly the
                        // most Set_AllBoard accepts without resetting.
                        Set_DeviceSetting((byte)Enum_StripeOrFan.Stripe, (byte)Enum_FanType.HD, 0, (byte)Enum_LL120OuterIndividual.UnIndividual);
                    }
                    break;
            }

            // Only the last three combine flags are turned off; onboard sync and the JRGB and
            // JPIPE combine flags are turned on.
            Set_BoardSyncSetting(
                OnboardSync: true,
                CombineJRGB: true,
                CombineJPIPE1: true,
                CombineJPIPE2: true,
                CombineJRAINBOW1: false,
                CombineJRAINBOW2: false,
                CombineJCORSAIR: false);
            if (show)
            {
                // Sent with the save byte 0xB8 at 0. The clear step's result is not folded into
                // the return value.
                result &= Set_SendLedSetting(false);
                Thread.Sleep(100);
                Set_ClearPerLed(Jtype, Area);
                Thread.Sleep(100);
            }
            return result;
        }

        /// <summary>
        /// Sends a 3-byte zero array. Because Set_PerLed_720byte clears its whole report first, all
        /// 720 color bytes go out as zero. The strip's cached color array is left as it was.
        /// </summary>
        public bool Set_ClearPerLed(byte Jtype, byte Area)
        {
            bool result = true;
            byte[] z = new byte[3];
            result &= Set_PerLed_720byte(Jtype, Area, z);
            return result;
        }

        /// <summary>
        /// Turns on every combine flag, gives the onboard block the Disable mode and black for both
        /// colors, then sends without saving. The send result is not returned.
        /// </summary>
        public void Set_AllDisable()
        {
            Set_BoardSyncSetting(
                OnboardSync: true,
                CombineJRGB: true,
                CombineJPIPE1: true,
                CombineJPIPE2: true,
                CombineJRAINBOW1: true,
                CombineJRAINBOW2: true,
                CombineJCORSAIR: true);

            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED, (byte)Enum_LightingMode.Disable, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_ColorSetting((byte)Enum_LEDArea.OnboardLED, 0, 0, 0, 0, 0, 0);
            Set_SendLedSetting(false);
        }

        /// <summary>
        /// Same as Set_AllDisable but with the no-animation mode and the given color as both color
        /// 1 and color 2.
        /// </summary>
        public void Set_AllStatic(byte R, byte G, byte B)
        {
            Set_BoardSyncSetting(
                OnboardSync: true,
                CombineJRGB: true,
                CombineJPIPE1: true,
                CombineJPIPE2: true,
                CombineJRAINBOW1: true,
                CombineJRAINBOW2: true,
                CombineJCORSAIR: true);

            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED, (byte)Enum_LightingMode.NoAnimation, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_ColorSetting((byte)Enum_LEDArea.OnboardLED, R, G, B, R, G, B);
            Set_SendLedSetting(false);
        }

        /// <summary>
        /// Same as Set_AllStatic but with the Flashing mode.
        /// </summary>
        public void Set_AllFlashing(byte R, byte G, byte B)
        {
            Set_BoardSyncSetting(
                OnboardSync: true,
                CombineJRGB: true,
                CombineJPIPE1: true,
                CombineJPIPE2: true,
                CombineJRAINBOW1: true,
                CombineJRAINBOW2: true,
                CombineJCORSAIR: true);

            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED, (byte)Enum_LightingMode.Flashing, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_ColorSetting((byte)Enum_LEDArea.OnboardLED, R, G, B, R, G, B);
            Set_SendLedSetting(false);
        }

        /// <summary>
        /// Same as Set_AllStatic but with the Breathing mode.
        /// </summary>
        public void Set_AllBreathing(byte R, byte G, byte B)
        {
            Set_BoardSyncSetting(
                OnboardSync: true,
                CombineJRGB: true,
                CombineJPIPE1: true,
                CombineJPIPE2: true,
                CombineJRAINBOW1: true,
                CombineJRAINBOW2: true,
                CombineJCORSAIR: true);

            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED, (byte)Enum_LightingMode.Breathing, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_ColorSetting((byte)Enum_LEDArea.OnboardLED, R, G, B, R, G, B);
            Set_SendLedSetting(false);
        }

        /// <summary>
        /// Same board-wide setup with the RainbowWave mode and both colors black; the send is not
        /// saved.
        /// </summary>
        public void Set_AllRainbowWave()
        {
            Set_BoardSyncSetting(
                OnboardSync: true,
                CombineJRGB: true,
                CombineJPIPE1: true,
                CombineJPIPE2: true,
                CombineJRAINBOW1: true,
                CombineJRAINBOW2: true,
                CombineJCORSAIR: true);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED, (byte)Enum_LightingMode.RainbowWave, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_ColorSetting((byte)Enum_LEDArea.OnboardLED, 0, 0, 0, 0, 0, 0);
            Set_SendLedSetting(false);
        }

        #endregion PerLED API

        /// <summary>
        /// Mode bytes for offset 0 of an LED area block. Set_StyleSetting turns End (0x28) and
        /// anything above it into Disable.
        /// </summary>
        public enum Enum_LightingMode
        {
            Disable = 0x00,
            NoAnimation = 0x01,
            Breathing = 0x02,
            Flashing = 0x03,
            DoubleFlashing = 0x04,
            Lighting = 0x05,
            PELRAVELMarquee = 0x06,
            Meteor = 0x07,
            WaterDrop = 0x08,
            PELRAVELRainbow = 0x09,
            POP = 0x0A,
            RAP = 0x0B,
            JAZZ = 0x0C,
            Play = 0x0D,
            Movie = 0x0E,
            ColorRing = 0x0F,
            Planetary = 0x10,
            DoubleMeteor = 0x11,
            Energy = 0x12,
            Blink = 0x13,
            Clock = 0x14,
            ColorPulse = 0x15,
            ColorShift = 0x16,
            ColorWave = 0x17,
            Marquee = 0x18,
            Rainbow = 0x19,
            RainbowWave = 0x1A,
            Visor = 0x1B,
            JRainbow = 0x1C,
            RainbowFlahing = 0x1D,
            RainbowDoubleFlashing = 0x1E,
            Random = 0x1F,
            FANControl = 0x20,
            Disable2 = 0x21,
            ColorRingFlashing = 0x22,
            ColorRingDoubleFlashing = 0x23,
            Stack = 0x24,
            CorsairiQUE = 0x25,
            Fire = 0x26,
            Lava = 0x27,
            End = 0x28,
        }

        /// <summary>
        /// Two-bit speed values for the low bits of offset 4; Set_StyleSetting caps anything above
        /// High at High.
        /// </summary>
        public enum Enum_Speed
        {
            Low = 0x00,
            Medium = 0x01,
            High = 0x02,
        }

        /// <summary>
        /// Brightness steps 0 to 10, stored in bits 2 to 6 of offset 4; Set_StyleSetting caps
        /// anything above Level_100 at 10.
        /// </summary>
        public enum Enum_Brightness
        {
            Off = 0x00,
            Level_10 = 0x01,
            Level_20 = 0x02,
            Level_30 = 0x03,
            Level_40 = 0x04,
            Level_50 = 0x05,
            Level_60 = 0x06,
            Level_70 = 0x07,
            Level_80 = 0x08,
            Level_90 = 0x09,
            Level_100 = 0x0A,
        }

        /// <summary>
        /// Value for bit 7 of offset 8 in an area block; Set_StyleSetting caps anything above 1 at
        /// 1.
        /// </summary>
        public enum Enum_ColorSelection
        {
            RainbowColor = 0x00,
            UserDefined = 0x01,
        }

        public enum Enum_OnboardSync
        {
            UnSync = 0x00,
            Sync = 0x01,
        }

        public enum Enum_CombineJRGB
        {
            UnCombine = 0x00,
            Combine = 0x01,
        }

        /// <summary>
        /// Value for bit 0 of staged byte 0x3D, as packed by Set_DeviceSetting.
        /// </summary>
        public enum Enum_StripeOrFan
        {
            Stripe = 0x00,
            Fan = 0x01,
        }

        /// <summary>
        /// 控制PerLED 時指定哪一個Stripe
        /// </summary>
        public enum Enum_Jtype
        {
            /// <summary>
            /// Sent unchanged as the strip type only for PID 0x7B10 and 0x7C34; other products
            /// receive these values plus one.
            /// </summary>
            JRAINBOW = 0x03,
            JCORSAIR = 0x04,
            JONBOARD = 0x05,
        }

        /// <summary>
        /// Each value is one more than its Enum_Jtype counterpart, which matches what
        /// Set_PerLed_720byte sends for products other than 0x7B10 and 0x7C34.
        /// </summary>
        public enum Enum_Jtype_7C70
        {
            JRAINBOW = 0x04,
            JCORSAIR = 0x05,
            JONBOARD = 0x06,
        }

        /// <summary>
        /// Start offsets of the area blocks inside FeatureData, 10 or 11 bytes apart and exactly 10
        /// apart from 0x4A on. OnBoardLED10 and JRGB2 share 0xAE, the last block, whose color 2
        /// ends at index 181.
        /// </summary>
        public enum Enum_LEDArea
        {
            JRGB1 = 0x01,
            JPIPE1 = 0x0B,
            JPIPE2 = 0x15,
            JRAINBOW1 = 0x1F,
            JRAINBOW2 = 0x2A,
            JCORSAIR = 0x35,
            JCORSAIR_OuterLL120 = 0x40,
            OnboardLED = 0x4A,
            OnBoardLED1 = 0x54,
            OnBoardLED2 = 0x5E,
            OnBoardLED3 = 0x68,
            OnBoardLED4 = 0x72,
            OnBoardLED5 = 0x7C,
            OnBoardLED6 = 0x86,
            OnBoardLED7 = 0x90,
            OnBoardLED8 = 0x9A,
            OnBoardLED9 = 0xA4,
            OnBoardLED10 = 0xAE,
            JRGB2 = 0xAE,
        }

        /// <summary>
        /// Area offsets for another board layout; JRAINBOW2 uses the 0x35 block and JRAINBOW3 the
        /// 0x2A block.
        /// </summary>
        public enum Enum_LEDArea_4459
        {
            JRAINBOW1 = 0x1F,
            JRAINBOW2 = 0x35,
            JRAINBOW3 = 0x2A,
            OnboardLED = 0x4A,
        }

        /// <summary>
        /// Area offsets used with Set_DirectionSetting_B931Only, which sets bit 0 at offset 8 of
        /// each JRAINBOW block listed here.
        /// </summary>
        public enum Enum_LEDArea_B931
        {
            JRAINBOW1 = 0x1F,
            JRAINBOW2 = 0x35,
            JRAINBOW3 = 0x2A,
            JRAINBOW4 = 0x0B,
            JRAINBOW5 = 0x15,
            OnboardLED = 0x4A,
        }

        /// <summary>
        /// Selector values for Set_CycleNum, not offsets; 0 to 4 choose indexes 41, 52, 63, 20 and
        /// 30.
        /// </summary>
        public enum Enum_CycleNum
        {
            JRAINBOW1 = 0x00,
            JRAINBOW2 = 0x01,
            JCORSAIR_Stripe = 0x02,
            JPIPE1 = 0x03,
            JPIPE2 = 0x04,
        }

        /// <summary>
        /// Values for bits 1 to 3 of staged byte 0x3D, as packed by Set_DeviceSetting.
        /// </summary>
        public enum Enum_FanType
        {
            SP = 0x00,
            HD = 0x01,
            LL = 0x02,
        }

        public enum Enum_LL120OuterIndividual
        {
            UnIndividual = 0x00,
            Individual = 0x01,
        }

        public enum Enum_OLED_ProfileType
        {
            Default = 0x00,
            UserProfile = 0x01,
        }

        /// <summary>
        /// Item positions for Set_OLED_ShowHWMonitor: value n is showArea index n and report byte n
        /// + 2. Enum_Maximum is the count, 7, not an item.
        /// </summary>
        public enum Enum_OLED_HWMonitorOffset
        {
            CPU_Freq = 0x00,
            CPU_Temp = 0x01,
            GPU_MemoryFrequency = 0x02,
            GPU_Usage = 0x03,
            FAN_PUMP = 0x04,
            FAN_RADIATOR = 0x05,
            FAN_CPUMOS = 0x06,
            Enum_Maximum = 0x07,
        }

        #region Fan
        /// <summary>
        /// Values for FanData.Mode; Default (4) is what a new FanData holds until Get_FanConfigure
        /// or Get_FanTemperatureConfigure fills it.
        /// </summary>
        public enum FanMode
        {
            Silent = 0,
            Balance = 1,
            Game = 2,
            Customize = 3,
            Default = 4,
            Smart = 5
        }

        /// <summary>
        /// Created with the instance but usable only after an Init method or the reconnect timer
        /// has passed it a handle.
        /// </summary>
        public PELRAVEL_7ZW0_FanControl FanControl = new PELRAVEL_7ZW0_FanControl();
        /// <summary>
        /// Fan and coolant interface on the same device handle. The Get_ methods decode reply bytes
        /// into the five FanData objects and the temperature fields, and the Set_ methods encode
        /// those objects back, so a change is Get_, edit fields, Set_. It opens nothing itself and
        /// depends on the outer class calling Init with a live handle.
        /// </summary>
        public class PELRAVEL_7ZW0_FanControl
        {
            /// <summary>
            /// Copy of the outer handle, replaced on each Init call; it is not updated when the
            /// outer class closes its handle.
            /// </summary>
            private IntPtr device = new IntPtr(0);
            public FanData Fan1 = new FanData();
            public FanData Fan2 = new FanData();
            public FanData Fan3 = new FanData();
            public FanData Fan4 = new FanData();
            public FanData Fan5 = new FanData();
            public int Temperature_Inlet;
            public int Temperature_Outlet;
            public int Temperature_Sensor_1;
            public int Temperature_Sensor_2;
            /// <summary>
            /// Per-fan state. Speed and Duty come from Get_CoolerStatus; Mode plus seven duty
            /// points and seven temperature points form the curve exchanged by the configure
            /// methods.
            /// </summary>
            public class FanData
            {
                public int Speed;
                public int Duty;
                public byte Mode = (byte)FanMode.Default;

                public byte Configure_Duty_0;
                public byte Configure_Duty_1;
                public byte Configure_Duty_2;
                public byte Configure_Duty_3;
                public byte Configure_Duty_4;
                public byte Configure_Duty_5;
                public byte Configure_Duty_6;

                public byte Configure_Temp_0;
                public byte Configure_Temp_1;
                public byte Configure_Temp_2;
                public byte Configure_Temp_3;
                public byte Configure_Temp_4;
                public byte Configure_Temp_5;
                public byte Configure_Temp_6;
            }

            /// <summary>
            /// Stores the handle and reports whether it is nonzero.
            /// </summary>
            public bool Init(IntPtr _device)
            {
                device = _device;
                return !(device == IntPtr.Zero);
            }
            /// <summary>
            /// Sends 0xD0 0x40 with one 8-byte block per fan. Fan n (1 to 5) has its mode at 2 + 8
            /// × (n − 1) and duty points 0 to 6 in the next seven bytes, so fan 2 spans 0x0A to
            /// 0x11. Get_FanConfigure reads the same layout.
            /// </summary>
            public bool Set_FanConfigure()
            {
                int result = 1;
                byte[] tempFeatureData = new byte[0x40];
                tempFeatureData[0x00] = 0xD0;
                tempFeatureData[0x01] = 0x40;
                tempFeatureData[0x02] = Fan1.Mode;
                tempFeatureData[0x0A] = Fan2.Mode;
                tempFeatureData[0x12] = Fan3.Mode;
                tempFeatureData[0x1A] = Fan4.Mode;
                tempFeatureData[0x22] = Fan5.Mode;

                tempFeatureData[0x03] = Fan1.Configure_Duty_0;
                tempFeatureData[0x04] = Fan1.Configure_Duty_1;
                tempFeatureData[0x05] = Fan1.Configure_Duty_2;
                tempFeatureData[0x06] = Fan1.Configure_Duty_3;
                tempFeatureData[0x07] = Fan1.Configure_Duty_4;
                tempFeatureData[0x08] = Fan1.Configure_Duty_5;
                tempFeatureData[0x09] = Fan1.Configure_Duty_6;

                tempFeatureData[0x0B] = Fan2.Configure_Duty_0;
                tempFeatureData[0x0C] = Fan2.Configure_Duty_1;
                tempFeatureData[0x0D] = Fan2.Configure_Duty_2;
                tempFeatureData[0x0E] = Fan2.Configure_Duty_3;
                tempFeatureData[0x0F] = Fan2.Configure_Duty_4;
                tempFeatureData[0x10] = Fan2.Configure_Duty_5;
                tempFeatureData[0x11] = Fan2.Configure_Duty_6;

                tempFeatureData[0x13] = Fan3.Configure_Duty_0;
                tempFeatureData[0x14] = Fan3.Configure_Duty_1;
                tempFeatureData[0x15] = Fan3.Configure_Duty_2;
                tempFeatureData[0x16] = Fan3.Configure_Duty_3;
                tempFeatureData[0x17] = Fan3.Configure_Duty_4;
                tempFeatureData[0x18] = Fan3.Configure_Duty_5;
                tempFeatureData[0x19] = Fan3.Configure_Duty_6;

                tempFeatureData[0x1B] = Fan4.Configure_Duty_0;
                tempFeatureData[0x1C] = Fan4.Configure_Duty_1;
                tempFeatureData[0x1D] = Fan4.Configure_Duty_2;
                tempFeatureData[0x1E] = Fan4.Configure_Duty_3;
                tempFeatureData[0x1F] = Fan4.Configure_Duty_4;
                tempFeatureData[0x20] = Fan4.Configure_Duty_5;
                tempFeatureData[0x21] = Fan4.Configure_Duty_6;

                tempFeatureData[0x23] = Fan5.Configure_Duty_0;
                tempFeatureData[0x24] = Fan5.Configure_Duty_1;
                tempFeatureData[0x25] = Fan5.Configure_Duty_2;
                tempFeatureData[0x26] = Fan5.Configure_Duty_3;
                tempFeatureData[0x27] = Fan5.Configure_Duty_4;
                tempFeatureData[0x28] = Fan5.Configure_Duty_5;
                tempFeatureData[0x29] = Fan5.Configure_Duty_6;

                result &= HID_Basic.WriteDeviceOutput_Overlapped(device, tempFeatureData, (ulong)tempFeatureData.Length);

                tempFeatureData = null;

                if (result == 1)
                    return true;
                else
                    return false;
            }
            /// <summary>
            /// Same block layout as Set_FanConfigure with command 0x41 and the temperature points.
            /// Both Set_ methods send the mode bytes, so the latest FanData.Mode values go out with
            /// either call.
            /// </summary>
            public bool Set_FanTemperatureConfigure()
            {
                int result = 1;
                byte[] tempFeatureData = new byte[0x40];
                tempFeatureData[0x00] = 0xD0;
                tempFeatureData[0x01] = 0x41;
                tempFeatureData[0x02] = Fan1.Mode;
                tempFeatureData[0x0A] = Fan2.Mode;
                tempFeatureData[0x12] = Fan3.Mode;
                tempFeatureData[0x1A] = Fan4.Mode;
                tempFeatureData[0x22] = Fan5.Mode;

                tempFeatureData[0x03] = Fan1.Configure_Temp_0;
                tempFeatureData[0x04] = Fan1.Configure_Temp_1;
                tempFeatureData[0x05] = Fan1.Configure_Temp_2;
                tempFeatureData[0x06] = Fan1.Configure_Temp_3;
                tempFeatureData[0x07] = Fan1.Configure_Temp_4;
                tempFeatureData[0x08] = Fan1.Configure_Temp_5;
                tempFeatureData[0x09] = Fan1.Configure_Temp_6;

                tempFeatureData[0x0B] = Fan2.Configure_Temp_0;
                tempFeatureData[0x0C] = Fan2.Configure_Temp_1;
                tempFeatureData[0x0D] = Fan2.Configure_Temp_2;
                tempFeatureData[0x0E] = Fan2.Configure_Temp_3;
                tempFeatureData[0x0F] = Fan2.Configure_Temp_4;
                tempFeatureData[0x10] = Fan2.Configure_Temp_5;
                tempFeatureData[0x11] = Fan2.Configure_Temp_6;

                tempFeatureData[0x13] = Fan3.Configure_Temp_0;
                tempFeatureData[0x14] = Fan3.Configure_Temp_1;
                tempFeatureData[0x15] = Fan3.Configure_Temp_2;
                tempFeatureData[0x16] = Fan3.Configure_Temp_3;
                tempFeatureData[0x17] = Fan3.Configure_Temp_4;
                tempFeatureData[0x18] = Fan3.Configure_Temp_5;
                tempFeatureData[0x19] = Fan3.Configure_Temp_6;

                tempFeatureData[0x1B] = Fan4.Configure_Temp_0;
                tempFeatureData[0x1C] = Fan4.Configure_Temp_1;
                tempFeatureData[0x1D] = Fan4.Configure_Temp_2;
                tempFeatureData[0x1E] = Fan4.Configure_Temp_3;
                tempFeatureData[0x1F] = Fan4.Configure_Temp_4;
                tempFeatureData[0x20] = Fan4.Configure_Temp_5;
                tempFeatureData[0x21] = Fan4.Configure_Temp_6;

                tempFeatureData[0x23] = Fan5.Configure_Temp_0;
                tempFeatureData[0x24] = Fan5.Configure_Temp_1;
                tempFeatureData[0x25] = Fan5.Configure_Temp_2;
                tempFeatureData[0x26] = Fan5.Configure_Temp_3;
                tempFeatureData[0x27] = Fan5.Configure_Temp_4;
                tempFeatureData[0x28] = Fan5.Configure_Temp_5;
                tempFeatureData[0x29] = Fan5.Configure_Temp_6;

                result &= HID_Basic.WriteDeviceOutput_Overlapped(device, tempFeatureData, (ulong)tempFeatureData.Length);

                tempFeatureData = null;

                if (result == 1)
                    return true;
                else
                    return false;
            }
            /// <summary>
            /// Sends 0xD0 0x31 and reuses the buffer for the reply. It decodes little-endian 16-bit
            /// speeds at 0x02 to 0x0B, single-byte inlet and outlet temperatures at 0x0C and 0x0E,
            /// 16-bit sensor values at 0x10 to 0x13 and duties at 0x16 to 0x1F.
            /// </summary>
            public bool Get_CoolerStatus()
            {
                int result = 1;

                byte[] send = new byte[0x40];
                send[0x00] = 0xD0;
                send[0x01] = 0x31;

                result &= HID_Basic.WriteDeviceOutput_Overlapped(device, send, (ulong)send.Length);
                Thread.Sleep(10);
                result &= HID_Basic.ReadDeviceInput_Overlapped(device, send, (ulong)send.Length);

                // A failed read, or a reply that does not echo the command, is rejected before any
                // field is updated, so the earlier readings are kept.
                if (result != 1 || send[0x01] != 0x31)
                {
                    send = null;
                    return false;
                }

                // For example, bytes 0x02 = 0xDC and 0x03 = 0x05 give Fan1.Speed 0x05DC = 1500.
                Fan1.Speed = (int)(send[0x02] + (send[0x03] << 8));
                Fan2.Speed = (int)(send[0x04] + (send[0x05] << 8));
                Fan3.Speed = (int)(send[0x06] + (send[0x07] << 8));
                Fan4.Speed = (int)(send[0x08] + (send[0x09] << 8));
                Fan5.Speed = (int)(send[0x0A] + (send[0x0B] << 8));
                Temperature_Inlet = (int)(send[0x0C]);
                Temperature_Outlet = (int)(send[0x0E]);
                Temperature_Sensor_1 = (int)(send[0x10] + (send[0x11] << 8));
                Temperature_Sensor_2 = (int)(send[0x12] + (send[0x13] << 8));

                Fan1.Duty = (int)(send[0x16] + (send[0x17] << 8));
                Fan2.Duty = (int)(send[0x18] + (send[0x19] << 8));
                Fan3.Duty = (int)(send[0x1A] + (send[0x1B] << 8));
                Fan4.Duty = (int)(send[0x1C] + (send[0x1D] << 8));
                Fan5.Duty = (int)(send[0x1E] + (send[0x1F] << 8));

                send = null;

                return true;
            }
            /// <summary>
            /// Sends 0xD0 0x32 and decodes the reply with the same block layout Set_FanConfigure
            /// writes. A failed read, or a reply without 0x32 at byte 1, leaves every field
            /// unchanged.
            /// </summary>
            public bool Get_FanConfigure()
            {
                int result = 1;

                byte[] send = new byte[0x40];
                send[0x00] = 0xD0;
                send[0x01] = 0x32;

                result &= HID_Basic.WriteDeviceOutput_Overlapped(device, send, (ulong)send.Length);
                Thread.Sleep(10);
                result &= HID_Basic.ReadDeviceInput_Overlapped(device, send, (ulong)send.Length);

                if (result != 1 || send[0x01] != 0x32)
                {
                    send = null;
                    return false;
                }

                Fan1.Mode = send[0x02];
                Fan2.Mode = send[0x0A];
                Fan3.Mode = send[0x12];
                Fan4.Mode = send[0x1A];
                Fan5.Mode = send[0x22];

                Fan1.Configure_Duty_0 = send[0x03];
                Fan1.Configure_Duty_1 = send[0x04];
                Fan1.Configure_Duty_2 = send[0x05];
                Fan1.Configure_Duty_3 = send[0x06];
                Fan1.Configure_Duty_4 = send[0x07];
                Fan1.Configure_Duty_5 = send[0x08];
                Fan1.Configure_Duty_6 = send[0x09];

                Fan2.Configure_Duty_0 = send[0x0B];
                Fan2.Configure_Duty_1 = send[0x0C];
                Fan2.Configure_Duty_2 = send[0x0D];
                Fan2.Configure_Duty_3 = send[0x0E];
                Fan2.Configure_Duty_4 = send[0x0F];
                Fan2.Configure_Duty_5 = send[0x10];
                Fan2.Configure_Duty_6 = send[0x11];

                Fan3.Configure_Duty_0 = send[0x13];
                Fan3.Configure_Duty_1 = send[0x14];
                Fan3.Configure_Duty_2 = send[0x15];
                Fan3.Configure_Duty_3 = send[0x16];
                Fan3.Configure_Duty_4 = send[0x17];
                Fan3.Configure_Duty_5 = send[0x18];
                Fan3.Configure_Duty_6 = send[0x19];

                Fan4.Configure_Duty_0 = send[0x1B];
                Fan4.Configure_Duty_1 = send[0x1C];
                Fan4.Configure_Duty_2 = send[0x1D];
                Fan4.Configure_Duty_3 = send[0x1E];
                Fan4.Configure_Duty_4 = send[0x1F];
                Fan4.Configure_Duty_5 = send[0x20];
                Fan4.Configure_Duty_6 = send[0x21];

                Fan5.Configure_Duty_0 = send[0x23];
                Fan5.Configure_Duty_1 = send[0x24];
                Fan5.Configure_Duty_2 = send[0x25];
                Fan5.Configure_Duty_3 = send[0x26];
                Fan5.Configure_Duty_4 = send[0x27];
                Fan5.Configure_Duty_5 = send[0x28];
                Fan5.Configure_Duty_6 = send[0x29];

                send = null;

                return true;
            }
            /// <summary>
            /// Sends 0xD0 0x33 and decodes the modes and temperature points with the same block
            /// layout. A reply echoing 0x32 is accepted here as well as 0x33.
            /// </summary>
            public bool Get_FanTemperatureConfigure()
            {
                int result = 1;

                byte[] send = new byte[0x40];
                send[0x00] = 0xD0;
                send[0x01] = 0x33;

                result &= HID_Basic.WriteDeviceOutput_Overlapped(device, send, (ulong)send.Length);
                Thread.Sleep(10);
                result &= HID_Basic.ReadDeviceInput_Overlapped(device, send, (ulong)send.Length);

                if (result != 1 || (send[0x01] != 0x33 && send[0x01] != 0x32))
                {
                    send = null;
                    return false;
                }

                Fan1.Mode = send[0x02];
                Fan2.Mode = send[0x0A];
                Fan3.Mode = send[0x12];
                Fan4.Mode = send[0x1A];
                Fan5.Mode = send[0x22];

                Fan1.Configure_Temp_0 = send[0x03];
                Fan1.Configure_Temp_1 = send[0x04];
                Fan1.Configure_Temp_2 = send[0x05];
                Fan1.Configure_Temp_3 = send[0x06];
                Fan1.Configure_Temp_4 = send[0x07];
                Fan1.Configure_Temp_5 = send[0x08];
                Fan1.Configure_Temp_6 = send[0x09];

                Fan2.Configure_Temp_0 = send[0x0B];
                Fan2.Configure_Temp_1 = send[0x0C];
                Fan2.Configure_Temp_2 = send[0x0D];
                Fan2.Configure_Temp_3 = send[0x0E];
                Fan2.Configure_Temp_4 = send[0x0F];
                Fan2.Configure_Temp_5 = send[0x10];
                Fan2.Configure_Temp_6 = send[0x11];

                Fan3.Configure_Temp_0 = send[0x13];
                Fan3.Configure_Temp_1 = send[0x14];
                Fan3.Configure_Temp_2 = send[0x15];
                Fan3.Configure_Temp_3 = send[0x16];
                Fan3.Configure_Temp_4 = send[0x17];
                Fan3.Configure_Temp_5 = send[0x18];
                Fan3.Configure_Temp_6 = send[0x19];

                Fan4.Configure_Temp_0 = send[0x1B];
                Fan4.Configure_Temp_1 = send[0x1C];
                Fan4.Configure_Temp_2 = send[0x1D];
                Fan4.Configure_Temp_3 = send[0x1E];
                Fan4.Configure_Temp_4 = send[0x1F];
                Fan4.Configure_Temp_5 = send[0x20];
                Fan4.Configure_Temp_6 = send[0x21];

                Fan5.Configure_Temp_0 = send[0x23];
                Fan5.Configure_Temp_1 = send[0x24];
                Fan5.Configure_Temp_2 = send[0x25];
                Fan5.Configure_Temp_3 = send[0x26];
                Fan5.Configure_Temp_4 = send[0x27];
                Fan5.Configure_Temp_5 = send[0x28];
                Fan5.Configure_Temp_6 = send[0x29];

                send = null;

                return true;
            }
        }

        #endregion

        #region Support RGB Fan
        /// <summary>
        /// Reference copy of the 185-byte LED settings report, starting with report ID 0x52, used
        /// by Set_ReturnToDefault. It is a public array, so any change to it alters what a reset
        /// sends.
        /// </summary>
        public byte[] DefaultFeatureData = new byte[] {
            0x52, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80,
            0x00, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80,
            0x00, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80,
            0x00, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80,
            0x00, 0x14, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00,
            0x80, 0x00, 0x14, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF,
            0x00, 0x82, 0x4C, 0x0A, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x1A, 0xFF, 0x00, 0x00, 0xA8, 0x00,
            0xFF, 0x00, 0xBF, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x00
        };

        /// <summary>
        /// Staged LED settings, starting with the same bytes as the defaults. The Set_/Get_ setting
        /// methods edit and read this array, Get_CurrentLedSetting refills it from the device, and
        /// byte 0 must stay 0x52 for Set_AllBoard to accept it.
        /// </summary>
        public byte[] FeatureData = new byte[] {
            0x52, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80,
            0x00, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80,
            0x00, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80,
            0x00, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80,
            0x00, 0x14, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00,
            0x80, 0x00, 0x14, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF,
            0x00, 0x82, 0x4C, 0x0A, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x1A, 0xFF, 0x00, 0x00, 0xA8, 0x00,
            0xFF, 0x00, 0xBF, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x20, 0xFF, 0x00, 0x00, 0x28, 0x00,
            0xFF, 0x00, 0x80, 0x00, 0x00
        };
        #endregion
        #region Timer Reconnect
        /// <summary>
        /// Timer callback, run every 5 s on a thread-pool thread. If the handle's attributes cannot
        /// be read, or no longer show VID_7ZW0 and this.PID, it checks presence through the first
        /// series flag that is set. If the device is present, it reopens it with the same two-step
        /// open as Init and shares the new handle with FanControl. A healthy handle, an absent
        /// device or no series flag leaves everything unchanged.
        /// </summary>
        public void Timer_ReConnect_Task(object obj)
        {
            int result = 1;

            ushort vid = 0;
            ushort pid = 0;
            ushort version = 0;
            // result is 1 here, so the & passes through GetAttributes' own return value unchanged.
            if ((result & HID_Basic.GetAttributes(device, ref vid, ref pid, ref version)) != 1 || vid != VID_7ZW0 || pid != this.PID)
            {
                if (bK_Series)
                {
                    if (!IsDeviceConnect_K(this.PID))
                        return;
                    // Reopens with the same two-step open as Init_K, but does not poll the model
                    // byte or restart the timer, which is still running.
                    device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0, 0, 1);
                    if (device == IntPtr.Zero)
                    {
                        IsSupportHighSpeedImageUpdate = true;
                        device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 1, 0, 1);
                    }

                    if (device != IntPtr.Zero)
                    {
                        FanControl.Init(device);
                    }
                    return;
                }
                else if (bS_Series)
                {
                    if (!IsDeviceConnect_S(this.PID))
                        return;
                    // Same reopen path as the K branch, used only when the K flag is clear and the
                    // S flag is set.
                    device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0, 0, 1);
                    if (device == IntPtr.Zero)
                    {
                        IsSupportHighSpeedImageUpdate = true;
                        device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 1, 0, 1);
                    }

                    if (device != IntPtr.Zero)
                    {
                        FanControl.Init(device);
                    }
                    return;
                }
                else if (bX_Series)
                {
                    if (!IsDeviceConnect_X(this.PID))
                        return;
                    // Same reopen path, used only when both the K and S flags are clear.
                    device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0, 0, 1);
                    if (device == IntPtr.Zero)
                    {
                        IsSupportHighSpeedImageUpdate = true;
                        device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 1, 0, 1);
                    }

                    if (device != IntPtr.Zero)
                    {
                        FanControl.Init(device);
                    }
                    return;
                }
            }
        }
        /// <summary>
        /// Stops any previous timer first, so an instance has at most one. The first tick comes
        /// 5000 ms after this call, then one every 5000 ms.
        /// </summary>
        public void Timer_ReConnect_Start()
        {
            Timer_ReConnect_Stop();
            callback = new TimerCallback(Timer_ReConnect_Task);
            Timer_5s = new Timer(callback, null, 5000, 5000);
        }
        /// <summary>
        /// Does nothing when no timer exists. Otherwise it halts further ticks and disposes the
        /// timer; a tick already running may still finish.
        /// </summary>
        public void Timer_ReConnect_Stop()
        {
            if (Timer_5s != null)
            {
                Timer_5s.Change(Timeout.Infinite, Timeout.Infinite);
                Timer_5s.Dispose();
                Timer_5s = null;
            }
        }
        /// <summary>
        /// Returns true while the handle still reports VID_7ZW0 and this.PID. Otherwise it falls
        /// back to a presence check through the first set series flag, so it can return true for a
        /// connected device whose handle is stale. With no series flag set, the fallback gives
        /// false.
        /// </summary>
        public bool IsHandleAvailable()
        {
            int result = 1;

            ushort vid = 0;
            ushort pid = 0;
            ushort version = 0;
            if ((result & HID_Basic.GetAttributes(device, ref vid, ref pid, ref version)) != 1 || vid != VID_7ZW0 || pid != this.PID)
            {
                if (bK_Series)
                {
                    return IsDeviceConnect_K(this.PID);
                }
                else if (bS_Series)
                {
                    return IsDeviceConnect_S(this.PID);
                }
                else if (bX_Series)
                {
                    return IsDeviceConnect_X(this.PID);
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Pause in milliseconds after each 60-byte upload chunk; it is 0 until a caller sets it.
        /// </summary>
        public Int32 Upload_Sleep_Time;
        TimerCallback callback;
        /// <summary>
        /// Null whenever no reconnect timer is active; Timer_ReConnect_Start and
        /// Timer_ReConnect_Stop are the only places that set it.
        /// </summary>
        Timer Timer_5s;
        #endregion

    }
}
