/*
 * Drives a HID mouse and its receiver through 61-byte feature reports, and keeps a host-side copy
 * of three profiles of settings plus lists of macro steps. Each exchange fills a request with a
 * fixed six-byte prefix whose last byte selects the request, sends it with HID_Basic.SetFeature,
 * and waits a jittered delay. It then reads the reply into a buffer primed with the same prefix
 * and checks an echoed, ranged or header byte. Init fills the device handle that every other call
 * uses, and Profile picks which MouseData record the per-profile methods read and write. Macros
 * pass from GetMacro's four reply packets through FillMacroStepsFromPackets into HookHandle's
 * shared lists on the UI thread, and SetMacroData pushes a 184-byte image back in four packets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using RawInput_dll;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;

namespace RalleRix
{
    /// <summary>
    /// One instance holds one open handle and all cached state. Every request method is synchronous
    /// and blocks its calling thread in Thread.Sleep between the write, the read and any retry, so
    /// code calling from the UI thread waits for the whole exchange. Most methods retry a fixed
    /// number of times, swallow exceptions in an empty catch, and then either store a fixed default
    /// or return without reporting failure. SetMacroData is the one request method that throws when
    /// the device never acknowledges.
    /// </summary>
    public class Class_Mouse_VERSA5008K
    {

        /// <summary>
        /// RaiseBatteryEvent raises this with EventArgs.Empty at the end of every
        /// GetBatteryandFWVersion call, whether the read succeeded, was rejected or threw. Handlers
        /// therefore get no data in the arguments. They have to read Battery_cur, MouseVersion,
        /// DongleVersion and IsCharging from the sender, and those values may be unchanged or
        /// cleared.
        /// </summary>
        public event EventHandler Handler_Battery;
        /// <summary>
        /// Event argument type that carries a single button number in its settable ButtonNum
        /// property and adds no other behaviour.
        /// </summary>
        public class ButtonDataEventArgs : EventArgs
        {
            public byte ButtonNum
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Shared by all instances to add random jitter to each sleep between a write and its read
        /// and between retries. Random.Next excludes its upper bound, so for example 100 +
        /// rnd.Next(20, 60) waits 120 to 159 ms.
        /// </summary>
        private static readonly Random rnd = new Random();
        /// <summary>
        /// Six-byte prefix used only by SetMacroData. Its last byte, 0x06, is the same selector
        /// GetMacro writes by hand at index 5, so the macro read and the macro write share one
        /// request type.
        /// </summary>
        private static readonly byte[] MacroHeader = new byte[] { 0x2B, 0xAA, 0x55, 0xCC, 0x33, 0x06 };

        /// <summary>
        /// Native HID handle passed to every SetFeature and GetFeature call, where zero means
        /// nothing is open. Only Init assigns it from HID_Basic.openMyDevice_Read, and only a
        /// CloseDevice that gets 1 back resets it to zero.
        /// </summary>
        public IntPtr device = (IntPtr)0;


        /// <summary>
        /// The first identifier pair is opened directly when MouseType is VERSA5008K_Mouse. The WD
        /// pair below is scanned across its numbered instances when MouseType is VERSA5008K_Dongle.
        /// IsDeviceConnect accepts either pair.
        /// </summary>
        public ushort VID_VERSA500_8K = 0x0DB0;
        public ushort PID_VERSA500_8K = 0x8785;

        public ushort VID_VERSA500_8KWD = 0x0DB0;
        public ushort PID_VERSA500_8KWD = 0xE796;

        public string MouseVersion = "";

        /// <summary>
        /// Filled from reply bytes 12 to 15 only when GetBatteryandFWVersion runs with IsDongle
        /// true and at least one of those bytes is non-zero. Otherwise it keeps whatever it held
        /// before.
        /// </summary>
        public string DongleVersion = "";

        /// <summary>
        /// Decimal text of reply byte 16. GetBatteryandFWVersion reaches that assignment only after
        /// checking the byte equals 2, so this field is either "2" or empty. Init's dongle scan
        /// stops on the first instance that leaves it as "2".
        /// </summary>
        public string ModelType = "";
        /// <summary>
        /// Holds one settings record per profile, indexed by the zero-based Profile field. The
        /// entries stay null until Init's background task or Reset creates them. Most Get methods
        /// write both the live field and its _Temp twin, so the two start equal after a read.
        /// GetDPIValue writes only the live values.
        /// </summary>
        public GM51W_Strust[] MouseData = new GM51W_Strust[3];
        public bool Remotecontrol = false;
        /// <summary>
        /// Zero-based index of the active profile, set by GetProfile to the device's 1-based reply
        /// minus one, giving 0 to 2. SetButton and SetMacroIndex add one back when they send it.
        /// Every per-profile method indexes MouseData with it, so it must be in range before those
        /// run.
        /// </summary>
        public byte Profile = 0;

        public DeviceNameData_Struct DeviceNameData = new DeviceNameData_Struct();
        public DeviceNameData_Struct DeviceNameData_Show = new DeviceNameData_Struct();

        public string GM51WMacroKey = "";
        public string GM51WMacroData = "";
        /// <summary>
        /// Chooses the macro slot that GetMacro reads (request byte 7) and that SetMacroIndex binds
        /// (request byte 6). Neither method takes the slot as a parameter, so callers set this
        /// field first.
        /// </summary>
        public byte MacroIndex = 0;
        public byte GM51WMacroLength = 0;
        public byte MaxMacroNumber = 60;
        public byte ButtonNumber = 0;
        public byte Temp_ButtonNumber = 0;
        /// <summary>
        /// Starts at 0xFF and is replaced only by a reply byte 7 of 100 or less. So 0xFF means no
        /// valid reading has arrived yet, and an out-of-range reading keeps the last good value.
        /// </summary>
        public byte Battery_cur = 0xFF;
        public string MacroName = "";
        /// <summary>
        /// True only when byte 17 of a reply that passed GetBatteryandFWVersion's checks equals 1.
        /// Any other value reads as false.
        /// </summary>
        public bool IsCharging = false;

        /// <summary>
        /// After MacroDataToList runs, this list holds references to the thirty MacroData_N arrays.
        /// Writing through a list element therefore changes the named field, and the reverse. The
        /// five temp lists do the same for the _temp1 to _temp5 sets.
        /// </summary>
        public List<byte[]> MacroData = new List<byte[]>();
        public List<byte[]> MacroData_temp1 = new List<byte[]>();
        public List<byte[]> MacroData_temp2 = new List<byte[]>();
        public List<byte[]> MacroData_temp3 = new List<byte[]>();
        public List<byte[]> MacroData_temp4 = new List<byte[]>();
        public List<byte[]> MacroData_temp5 = new List<byte[]>();
        /// <summary>
        /// Each of these 40-byte buffers starts zeroed. Indexed access goes through the matching
        /// list once MacroDataToList has added it.
        /// </summary>
        public byte[] MacroData_1 = new byte[40];
        public byte[] MacroData_2 = new byte[40];
        public byte[] MacroData_3 = new byte[40];
        public byte[] MacroData_4 = new byte[40];
        public byte[] MacroData_5 = new byte[40];
        public byte[] MacroData_6 = new byte[40];
        public byte[] MacroData_7 = new byte[40];
        public byte[] MacroData_8 = new byte[40];
        public byte[] MacroData_9 = new byte[40];
        public byte[] MacroData_10 = new byte[40];
        public byte[] MacroData_11 = new byte[40];
        public byte[] MacroData_12 = new byte[40];
        public byte[] MacroData_13 = new byte[40];
        public byte[] MacroData_14 = new byte[40];
        public byte[] MacroData_15 = new byte[40];
        public byte[] MacroData_16 = new byte[40];
        public byte[] MacroData_17 = new byte[40];
        public byte[] MacroData_18 = new byte[40];
        public byte[] MacroData_19 = new byte[40];
        public byte[] MacroData_20 = new byte[40];
        public byte[] MacroData_21 = new byte[40];
        public byte[] MacroData_22 = new byte[40];
        public byte[] MacroData_23 = new byte[40];
        public byte[] MacroData_24 = new byte[40];
        public byte[] MacroData_25 = new byte[40];
        public byte[] MacroData_26 = new byte[40];
        public byte[] MacroData_27 = new byte[40];
        public byte[] MacroData_28 = new byte[40];
        public byte[] MacroData_29 = new byte[40];
        public byte[] MacroData_30 = new byte[40];

        public byte[] MacroData_1_temp1 = new byte[40];
        public byte[] MacroData_2_temp1 = new byte[40];
        public byte[] MacroData_3_temp1 = new byte[40];
        public byte[] MacroData_4_temp1 = new byte[40];
        public byte[] MacroData_5_temp1 = new byte[40];
        public byte[] MacroData_6_temp1 = new byte[40];
        public byte[] MacroData_7_temp1 = new byte[40];
        public byte[] MacroData_8_temp1 = new byte[40];
        public byte[] MacroData_9_temp1 = new byte[40];
        public byte[] MacroData_10_temp1 = new byte[40];
        public byte[] MacroData_11_temp1 = new byte[40];
        public byte[] MacroData_12_temp1 = new byte[40];
        public byte[] MacroData_13_temp1 = new byte[40];
        public byte[] MacroData_14_temp1 = new byte[40];
        public byte[] MacroData_15_temp1 = new byte[40];
        public byte[] MacroData_16_temp1 = new byte[40];
        public byte[] MacroData_17_temp1 = new byte[40];
        public byte[] MacroData_18_temp1 = new byte[40];
        public byte[] MacroData_19_temp1 = new byte[40];
        public byte[] MacroData_20_temp1 = new byte[40];
        public byte[] MacroData_21_temp1 = new byte[40];
        public byte[] MacroData_22_temp1 = new byte[40];
        public byte[] MacroData_23_temp1 = new byte[40];
        public byte[] MacroData_24_temp1 = new byte[40];
        public byte[] MacroData_25_temp1 = new byte[40];
        public byte[] MacroData_26_temp1 = new byte[40];
        public byte[] MacroData_27_temp1 = new byte[40];
        public byte[] MacroData_28_temp1 = new byte[40];
        public byte[] MacroData_29_temp1 = new byte[40];
        public byte[] MacroData_30_temp1 = new byte[40];

        public byte[] MacroData_1_temp2 = new byte[40];
        public byte[] MacroData_2_temp2 = new byte[40];
        public byte[] MacroData_3_temp2 = new byte[40];
        public byte[] MacroData_4_temp2 = new byte[40];
        public byte[] MacroData_5_temp2 = new byte[40];
        public byte[] MacroData_6_temp2 = new byte[40];
        public byte[] MacroData_7_temp2 = new byte[40];
        public byte[] MacroData_8_temp2 = new byte[40];
        public byte[] MacroData_9_temp2 = new byte[40];
        public byte[] MacroData_10_temp2 = new byte[40];
        public byte[] MacroData_11_temp2 = new byte[40];
        public byte[] MacroData_12_temp2 = new byte[40];
        public byte[] MacroData_13_temp2 = new byte[40];
        public byte[] MacroData_14_temp2 = new byte[40];
        public byte[] MacroData_15_temp2 = new byte[40];
        public byte[] MacroData_16_temp2 = new byte[40];
        public byte[] MacroData_17_temp2 = new byte[40];
        public byte[] MacroData_18_temp2 = new byte[40];
        public byte[] MacroData_19_temp2 = new byte[40];
        public byte[] MacroData_20_temp2 = new byte[40];
        public byte[] MacroData_21_temp2 = new byte[40];
        public byte[] MacroData_22_temp2 = new byte[40];
        public byte[] MacroData_23_temp2 = new byte[40];
        public byte[] MacroData_24_temp2 = new byte[40];
        public byte[] MacroData_25_temp2 = new byte[40];
        public byte[] MacroData_26_temp2 = new byte[40];
        public byte[] MacroData_27_temp2 = new byte[40];
        public byte[] MacroData_28_temp2 = new byte[40];
        public byte[] MacroData_29_temp2 = new byte[40];
        public byte[] MacroData_30_temp2 = new byte[40];

        public byte[] MacroData_1_temp3 = new byte[40];
        public byte[] MacroData_2_temp3 = new byte[40];
        public byte[] MacroData_3_temp3 = new byte[40];
        public byte[] MacroData_4_temp3 = new byte[40];
        public byte[] MacroData_5_temp3 = new byte[40];
        public byte[] MacroData_6_temp3 = new byte[40];
        public byte[] MacroData_7_temp3 = new byte[40];
        public byte[] MacroData_8_temp3 = new byte[40];
        public byte[] MacroData_9_temp3 = new byte[40];
        public byte[] MacroData_10_temp3 = new byte[40];
        public byte[] MacroData_11_temp3 = new byte[40];
        public byte[] MacroData_12_temp3 = new byte[40];
        public byte[] MacroData_13_temp3 = new byte[40];
        public byte[] MacroData_14_temp3 = new byte[40];
        public byte[] MacroData_15_temp3 = new byte[40];
        public byte[] MacroData_16_temp3 = new byte[40];
        public byte[] MacroData_17_temp3 = new byte[40];
        public byte[] MacroData_18_temp3 = new byte[40];
        public byte[] MacroData_19_temp3 = new byte[40];
        public byte[] MacroData_20_temp3 = new byte[40];
        public byte[] MacroData_21_temp3 = new byte[40];
        public byte[] MacroData_22_temp3 = new byte[40];
        public byte[] MacroData_23_temp3 = new byte[40];
        public byte[] MacroData_24_temp3 = new byte[40];
        public byte[] MacroData_25_temp3 = new byte[40];
        public byte[] MacroData_26_temp3 = new byte[40];
        public byte[] MacroData_27_temp3 = new byte[40];
        public byte[] MacroData_28_temp3 = new byte[40];
        public byte[] MacroData_29_temp3 = new byte[40];
        public byte[] MacroData_30_temp3 = new byte[40];

        public byte[] MacroData_1_temp4 = new byte[40];
        public byte[] MacroData_2_temp4 = new byte[40];
        public byte[] MacroData_3_temp4 = new byte[40];
        public byte[] MacroData_4_temp4 = new byte[40];
        public byte[] MacroData_5_temp4 = new byte[40];
        public byte[] MacroData_6_temp4 = new byte[40];
        public byte[] MacroData_7_temp4 = new byte[40];
        public byte[] MacroData_8_temp4 = new byte[40];
        public byte[] MacroData_9_temp4 = new byte[40];
        public byte[] MacroData_10_temp4 = new byte[40];
        public byte[] MacroData_11_temp4 = new byte[40];
        public byte[] MacroData_12_temp4 = new byte[40];
        public byte[] MacroData_13_temp4 = new byte[40];
        public byte[] MacroData_14_temp4 = new byte[40];
        public byte[] MacroData_15_temp4 = new byte[40];
        public byte[] MacroData_16_temp4 = new byte[40];
        public byte[] MacroData_17_temp4 = new byte[40];
        public byte[] MacroData_18_temp4 = new byte[40];
        public byte[] MacroData_19_temp4 = new byte[40];
        public byte[] MacroData_20_temp4 = new byte[40];
        public byte[] MacroData_21_temp4 = new byte[40];
        public byte[] MacroData_22_temp4 = new byte[40];
        public byte[] MacroData_23_temp4 = new byte[40];
        public byte[] MacroData_24_temp4 = new byte[40];
        public byte[] MacroData_25_temp4 = new byte[40];
        public byte[] MacroData_26_temp4 = new byte[40];
        public byte[] MacroData_27_temp4 = new byte[40];
        public byte[] MacroData_28_temp4 = new byte[40];
        public byte[] MacroData_29_temp4 = new byte[40];
        public byte[] MacroData_30_temp4 = new byte[40];


        public byte[] MacroData_1_temp5 = new byte[40];
        public byte[] MacroData_2_temp5 = new byte[40];
        public byte[] MacroData_3_temp5 = new byte[40];
        public byte[] MacroData_4_temp5 = new byte[40];
        public byte[] MacroData_5_temp5 = new byte[40];
        public byte[] MacroData_6_temp5 = new byte[40];
        public byte[] MacroData_7_temp5 = new byte[40];
        public byte[] MacroData_8_temp5 = new byte[40];
        public byte[] MacroData_9_temp5 = new byte[40];
        public byte[] MacroData_10_temp5 = new byte[40];
        public byte[] MacroData_11_temp5 = new byte[40];
        public byte[] MacroData_12_temp5 = new byte[40];
        public byte[] MacroData_13_temp5 = new byte[40];
        public byte[] MacroData_14_temp5 = new byte[40];
        public byte[] MacroData_15_temp5 = new byte[40];
        public byte[] MacroData_16_temp5 = new byte[40];
        public byte[] MacroData_17_temp5 = new byte[40];
        public byte[] MacroData_18_temp5 = new byte[40];
        public byte[] MacroData_19_temp5 = new byte[40];
        public byte[] MacroData_20_temp5 = new byte[40];
        public byte[] MacroData_21_temp5 = new byte[40];
        public byte[] MacroData_22_temp5 = new byte[40];
        public byte[] MacroData_23_temp5 = new byte[40];
        public byte[] MacroData_24_temp5 = new byte[40];
        public byte[] MacroData_25_temp5 = new byte[40];
        public byte[] MacroData_26_temp5 = new byte[40];
        public byte[] MacroData_27_temp5 = new byte[40];
        public byte[] MacroData_28_temp5 = new byte[40];
        public byte[] MacroData_29_temp5 = new byte[40];
        public byte[] MacroData_30_temp5 = new byte[40];

        /// <summary>
        /// Checks the Mouse identifiers first and the dongle identifiers second, and returns true
        /// as soon as HID_Basic reports exactly 1 for either. Any other return value from both
        /// checks gives false. It neither reads nor opens the device handle.
        /// </summary>
        public bool IsDeviceConnect()
        {
            if (HID_Basic.IsDeviceConnect(VID_VERSA500_8K, PID_VERSA500_8K, 0, 0) == 1)
            {
                return true;
            }
            else if (HID_Basic.IsDeviceConnect(VID_VERSA500_8KWD, PID_VERSA500_8KWD, 0, 0) == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Appends rather than replaces, so each call adds another thirty entries to all six lists.
        /// Init's background task calls it once after a handle opens. Position N-1 in a list then
        /// refers to field N of the same set, for example MacroData[0] is MacroData_1.
        /// </summary>
        public void MacroDataToList()
        {
            MacroData.Add(this.MacroData_1);
            MacroData.Add(this.MacroData_2);
            MacroData.Add(this.MacroData_3);
            MacroData.Add(this.MacroData_4);
            MacroData.Add(this.MacroData_5);
            MacroData.Add(this.MacroData_6);
            MacroData.Add(this.MacroData_7);
            MacroData.Add(this.MacroData_8);
            MacroData.Add(this.MacroData_9);
            MacroData.Add(this.MacroData_10);
            MacroData.Add(this.MacroData_11);
            MacroData.Add(this.MacroData_12);
            MacroData.Add(this.MacroData_13);
            MacroData.Add(this.MacroData_14);
            MacroData.Add(this.MacroData_15);
            MacroData.Add(this.MacroData_16);
            MacroData.Add(this.MacroData_17);
            MacroData.Add(this.MacroData_18);
            MacroData.Add(this.MacroData_19);
            MacroData.Add(this.MacroData_20);
            MacroData.Add(this.MacroData_21);
            MacroData.Add(this.MacroData_22);
            MacroData.Add(this.MacroData_23);
            MacroData.Add(this.MacroData_24);
            MacroData.Add(this.MacroData_25);
            MacroData.Add(this.MacroData_26);
            MacroData.Add(this.MacroData_27);
            MacroData.Add(this.MacroData_28);
            MacroData.Add(this.MacroData_29);
            MacroData.Add(this.MacroData_30);

            MacroData_temp1.Add(this.MacroData_1_temp1);
            MacroData_temp1.Add(this.MacroData_2_temp1);
            MacroData_temp1.Add(this.MacroData_3_temp1);
            MacroData_temp1.Add(this.MacroData_4_temp1);
            MacroData_temp1.Add(this.MacroData_5_temp1);
            MacroData_temp1.Add(this.MacroData_6_temp1);
            MacroData_temp1.Add(this.MacroData_7_temp1);
            MacroData_temp1.Add(this.MacroData_8_temp1);
            MacroData_temp1.Add(this.MacroData_9_temp1);
            MacroData_temp1.Add(this.MacroData_10_temp1);
            MacroData_temp1.Add(this.MacroData_11_temp1);
            MacroData_temp1.Add(this.MacroData_12_temp1);
            MacroData_temp1.Add(this.MacroData_13_temp1);
            MacroData_temp1.Add(this.MacroData_14_temp1);
            MacroData_temp1.Add(this.MacroData_15_temp1);
            MacroData_temp1.Add(this.MacroData_16_temp1);
            MacroData_temp1.Add(this.MacroData_17_temp1);
            MacroData_temp1.Add(this.MacroData_18_temp1);
            MacroData_temp1.Add(this.MacroData_19_temp1);
            MacroData_temp1.Add(this.MacroData_20_temp1);
            MacroData_temp1.Add(this.MacroData_21_temp1);
            MacroData_temp1.Add(this.MacroData_22_temp1);
            MacroData_temp1.Add(this.MacroData_23_temp1);
            MacroData_temp1.Add(this.MacroData_24_temp1);
            MacroData_temp1.Add(this.MacroData_25_temp1);
            MacroData_temp1.Add(this.MacroData_26_temp1);
            MacroData_temp1.Add(this.MacroData_27_temp1);
            MacroData_temp1.Add(this.MacroData_28_temp1);
            MacroData_temp1.Add(this.MacroData_29_temp1);
            MacroData_temp1.Add(this.MacroData_30_temp1);

            MacroData_temp2.Add(this.MacroData_1_temp2);
            MacroData_temp2.Add(this.MacroData_2_temp2);
            MacroData_temp2.Add(this.MacroData_3_temp2);
            MacroData_temp2.Add(this.MacroData_4_temp2);
            MacroData_temp2.Add(this.MacroData_5_temp2);
            MacroData_temp2.Add(this.MacroData_6_temp2);
            MacroData_temp2.Add(this.MacroData_7_temp2);
            MacroData_temp2.Add(this.MacroData_8_temp2);
            MacroData_temp2.Add(this.MacroData_9_temp2);
            MacroData_temp2.Add(this.MacroData_10_temp2);
            MacroData_temp2.Add(this.MacroData_11_temp2);
            MacroData_temp2.Add(this.MacroData_12_temp2);
            MacroData_temp2.Add(this.MacroData_13_temp2);
            MacroData_temp2.Add(this.MacroData_14_temp2);
            MacroData_temp2.Add(this.MacroData_15_temp2);
            MacroData_temp2.Add(this.MacroData_16_temp2);
            MacroData_temp2.Add(this.MacroData_17_temp2);
            MacroData_temp2.Add(this.MacroData_18_temp2);
            MacroData_temp2.Add(this.MacroData_19_temp2);
            MacroData_temp2.Add(this.MacroData_20_temp2);
            MacroData_temp2.Add(this.MacroData_21_temp2);
            MacroData_temp2.Add(this.MacroData_22_temp2);
            MacroData_temp2.Add(this.MacroData_23_temp2);
            MacroData_temp2.Add(this.MacroData_24_temp2);
            MacroData_temp2.Add(this.MacroData_25_temp2);
            MacroData_temp2.Add(this.MacroData_26_temp2);
            MacroData_temp2.Add(this.MacroData_27_temp2);
            MacroData_temp2.Add(this.MacroData_28_temp2);
            MacroData_temp2.Add(this.MacroData_29_temp2);
            MacroData_temp2.Add(this.MacroData_30_temp2);

            MacroData_temp3.Add(this.MacroData_1_temp3);
            MacroData_temp3.Add(this.MacroData_2_temp3);
            MacroData_temp3.Add(this.MacroData_3_temp3);
            MacroData_temp3.Add(this.MacroData_4_temp3);
            MacroData_temp3.Add(this.MacroData_5_temp3);
            MacroData_temp3.Add(this.MacroData_6_temp3);
            MacroData_temp3.Add(this.MacroData_7_temp3);
            MacroData_temp3.Add(this.MacroData_8_temp3);
            MacroData_temp3.Add(this.MacroData_9_temp3);
            MacroData_temp3.Add(this.MacroData_10_temp3);
            MacroData_temp3.Add(this.MacroData_11_temp3);
            MacroData_temp3.Add(this.MacroData_12_temp3);
            MacroData_temp3.Add(this.MacroData_13_temp3);
            MacroData_temp3.Add(this.MacroData_14_temp3);
            MacroData_temp3.Add(this.MacroData_15_temp3);
            MacroData_temp3.Add(this.MacroData_16_temp3);
            MacroData_temp3.Add(this.MacroData_17_temp3);
            MacroData_temp3.Add(this.MacroData_18_temp3);
            MacroData_temp3.Add(this.MacroData_19_temp3);
            MacroData_temp3.Add(this.MacroData_20_temp3);
            MacroData_temp3.Add(this.MacroData_21_temp3);
            MacroData_temp3.Add(this.MacroData_22_temp3);
            MacroData_temp3.Add(this.MacroData_23_temp3);
            MacroData_temp3.Add(this.MacroData_24_temp3);
            MacroData_temp3.Add(this.MacroData_25_temp3);
            MacroData_temp3.Add(this.MacroData_26_temp3);
            MacroData_temp3.Add(this.MacroData_27_temp3);
            MacroData_temp3.Add(this.MacroData_28_temp3);
            MacroData_temp3.Add(this.MacroData_29_temp3);
            MacroData_temp3.Add(this.MacroData_30_temp3);

            MacroData_temp4.Add(this.MacroData_1_temp4);
            MacroData_temp4.Add(this.MacroData_2_temp4);
            MacroData_temp4.Add(this.MacroData_3_temp4);
            MacroData_temp4.Add(this.MacroData_4_temp4);
            MacroData_temp4.Add(this.MacroData_5_temp4);
            MacroData_temp4.Add(this.MacroData_6_temp4);
            MacroData_temp4.Add(this.MacroData_7_temp4);
            MacroData_temp4.Add(this.MacroData_8_temp4);
            MacroData_temp4.Add(this.MacroData_9_temp4);
            MacroData_temp4.Add(this.MacroData_10_temp4);
            MacroData_temp4.Add(this.MacroData_11_temp4);
            MacroData_temp4.Add(this.MacroData_12_temp4);
            MacroData_temp4.Add(this.MacroData_13_temp4);
            MacroData_temp4.Add(this.MacroData_14_temp4);
            MacroData_temp4.Add(this.MacroData_15_temp4);
            MacroData_temp4.Add(this.MacroData_16_temp4);
            MacroData_temp4.Add(this.MacroData_17_temp4);
            MacroData_temp4.Add(this.MacroData_18_temp4);
            MacroData_temp4.Add(this.MacroData_19_temp4);
            MacroData_temp4.Add(this.MacroData_20_temp4);
            MacroData_temp4.Add(this.MacroData_21_temp4);
            MacroData_temp4.Add(this.MacroData_22_temp4);
            MacroData_temp4.Add(this.MacroData_23_temp4);
            MacroData_temp4.Add(this.MacroData_24_temp4);
            MacroData_temp4.Add(this.MacroData_25_temp4);
            MacroData_temp4.Add(this.MacroData_26_temp4);
            MacroData_temp4.Add(this.MacroData_27_temp4);
            MacroData_temp4.Add(this.MacroData_28_temp4);
            MacroData_temp4.Add(this.MacroData_29_temp4);
            MacroData_temp4.Add(this.MacroData_30_temp4);

            MacroData_temp5.Add(this.MacroData_1_temp5);
            MacroData_temp5.Add(this.MacroData_2_temp5);
            MacroData_temp5.Add(this.MacroData_3_temp5);
            MacroData_temp5.Add(this.MacroData_4_temp5);
            MacroData_temp5.Add(this.MacroData_5_temp5);
            MacroData_temp5.Add(this.MacroData_6_temp5);
            MacroData_temp5.Add(this.MacroData_7_temp5);
            MacroData_temp5.Add(this.MacroData_8_temp5);
            MacroData_temp5.Add(this.MacroData_9_temp5);
            MacroData_temp5.Add(this.MacroData_10_temp5);
            MacroData_temp5.Add(this.MacroData_11_temp5);
            MacroData_temp5.Add(this.MacroData_12_temp5);
            MacroData_temp5.Add(this.MacroData_13_temp5);
            MacroData_temp5.Add(this.MacroData_14_temp5);
            MacroData_temp5.Add(this.MacroData_15_temp5);
            MacroData_temp5.Add(this.MacroData_16_temp5);
            MacroData_temp5.Add(this.MacroData_17_temp5);
            MacroData_temp5.Add(this.MacroData_18_temp5);
            MacroData_temp5.Add(this.MacroData_19_temp5);
            MacroData_temp5.Add(this.MacroData_20_temp5);
            MacroData_temp5.Add(this.MacroData_21_temp5);
            MacroData_temp5.Add(this.MacroData_22_temp5);
            MacroData_temp5.Add(this.MacroData_23_temp5);
            MacroData_temp5.Add(this.MacroData_24_temp5);
            MacroData_temp5.Add(this.MacroData_25_temp5);
            MacroData_temp5.Add(this.MacroData_26_temp5);
            MacroData_temp5.Add(this.MacroData_27_temp5);
            MacroData_temp5.Add(this.MacroData_28_temp5);
            MacroData_temp5.Add(this.MacroData_29_temp5);
            MacroData_temp5.Add(this.MacroData_30_temp5);
        }

        /// <summary>
        /// Chooses how to open the device from DataCenter._MainWindow.MouseType and returns whether
        /// device ends up non-zero. When MouseType matches neither case, device keeps its previous
        /// value and that value alone decides the result.
        /// </summary>
        public bool Init()
        {
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA5008K_Mouse)
            {
                // Opens the Mouse identifiers with a fixed last argument of 1, which is the
                // argument the dongle branch below varies per instance.
                device = HID_Basic.openMyDevice_Read(VID_VERSA500_8K, PID_VERSA500_8K, 2, 1, 1);
            }
            else if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA5008K_Dongle)
            {
                // Counts the matching dongle instances and opens them one by one, numbered from 1,
                // keeping the first whose battery and version reply passes the model check. For
                // example, with three matches where instance 2 answers with byte 16 equal to 2,
                // the loop stops at 2 and never opens instance 3.
                int devicenumber = HID_Basic.IsDeviceConnect_Number(VID_VERSA500_8KWD, PID_VERSA500_8KWD, 2, 1);
                for (int i = 1; i <= devicenumber; i++)
                {
                    device = (IntPtr)0;
                    device = HID_Basic.openMyDevice_Read(VID_VERSA500_8KWD, PID_VERSA500_8KWD, 2, 1, (ushort)i);

                    if (device != (IntPtr)0x0)
                    {
                        // Runs the full ten-attempt battery and version exchange on this handle,
                        // which also raises Handler_Battery once per instance tried. If no
                        // instance leaves ModelType as "2", device keeps whatever the last open
                        // returned.
                        GetBatteryandFWVersion(true);
                        if(ModelType == "2")
                        {
                            break;
                        }
                    }
                }

            }

            if (device != (IntPtr)0x0)
            {

                // The default setup runs on a thread-pool task, and Init returns true without
                // waiting for it. Right after Init returns, MouseData entries can still be null
                // and the macro lists can still be empty.
                Task.Run(() =>
                {

                    MouseData[0] = new GM51W_Strust();
                    MouseData[1] = new GM51W_Strust();
                    MouseData[2] = new GM51W_Strust();
                    for (int ProfileNo = 0; ProfileNo < 3; ProfileNo++)
                    {
                        // Seeds five DPI slots per profile with 7, 15, 31, 63 and 127 in both
                        // arrays. GetDPIValue later overwrites the live values with device
                        // readings or its defaults, and Reset overwrites both arrays.
                        MouseData[ProfileNo].DPIData_Int_temp[0] = 7;
                        MouseData[ProfileNo].DPIData_Int_temp[1] = 15;
                        MouseData[ProfileNo].DPIData_Int_temp[2] = 31;
                        MouseData[ProfileNo].DPIData_Int_temp[3] = 63;
                        MouseData[ProfileNo].DPIData_Int_temp[4] = 127;
                        MouseData[ProfileNo].DPIData_Int[0] = 7;
                        MouseData[ProfileNo].DPIData_Int[1] = 15;
                        MouseData[ProfileNo].DPIData_Int[2] = 31;
                        MouseData[ProfileNo].DPIData_Int[3] = 63;
                        MouseData[ProfileNo].DPIData_Int[4] = 127;
                    }
                    MacroDataToList();
                    
                });
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Clears device only when HID_Basic.CloseDevice returns 1. On any other result the handle
        /// stays stored and false is returned, so the caller can try the close again.
        /// </summary>
        public bool CloseDevice()
        {
            if (HID_Basic.CloseDevice(device) == 1)
            {
                device = (IntPtr)0;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends the 0x0A request up to ten times. It stops at the first reply whose byte 16 is 2
        /// and whose version bytes 8 to 11 are not all zero, and copies battery level, version
        /// text, model and charging state from that reply. IsDongle adds DongleVersion from bytes
        /// 12 to 15. Handler_Battery fires once at the end in every case.
        /// </summary>
        public void GetBatteryandFWVersion(bool IsDongle = false)
        {

            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];

            // The post-decrement test gives exactly ten attempts: the counter is checked at 10
            // down to 1, and the test fails when it reaches 0.
            int Timeout_Count = 10;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    // Both buffers are cleared and re-primed on every attempt, so bytes from an
                    // earlier failed reply cannot satisfy the checks on the next attempt.
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x0A;
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x0A;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    // Waits 250 ms before reading, longer than the 120 to 159 ms most other
                    // requests use. A reply rejected by the byte 16 check takes the continue path
                    // and skips the pause at the end of the loop. Each rejected attempt therefore
                    // sleeps 250 plus 20 to 59 ms, about 2.7 to 3.1 s over ten attempts.
                    Thread.Sleep(250);
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(10, 50));

                    // A byte 16 other than 2 rejects the reply and empties MouseVersion and
                    // ModelType. Code that checks ModelType after a failed read, such as Init's
                    // dongle scan, then sees an empty string.
                    if (ReadReport[16] != 2)
                    {
                        MouseVersion = "";
                        ModelType = "";
                        continue;
                    }



                    if (ReadReport[5] == 0x0A)
                    {
                        if (ReadReport[8] > 0 || ReadReport[9] > 0 || ReadReport[10] > 0 || ReadReport[11] > 0)
                        {
                            // Readings above 100 are ignored, so for example a reply byte 7 of
                            // 0xFF leaves an earlier 80 in Battery_cur while the version fields
                            // still update from the same reply.
                            if (ReadReport[7] <= 100)
                            {
                                Battery_cur = ReadReport[7];
                            }

                            MouseVersion = ReadReport[8].ToString() + "." + ReadReport[9].ToString() + "." + ReadReport[10].ToString() + "." + ReadReport[11].ToString();


                            if (IsDongle)
                            {
                                if (ReadReport[12] > 0 || ReadReport[13] > 0 || ReadReport[14] > 0 || ReadReport[15] > 0)
                                {
                                    DongleVersion = ReadReport[12].ToString() + "." + ReadReport[13].ToString() + "." + ReadReport[14].ToString() + "." + ReadReport[15].ToString();
                                }
                            }

                            
                            // This assignment runs only after the byte 16 check, so it always
                            // stores "2".
                            ModelType = ReadReport[16].ToString();

                            IsCharging = ReadReport[17] == 1;
                            break;
                        }
                    }
                }
                catch (Exception)
                {

                }
                // Pause of 100 to 149 ms between attempts. Attempts whose HID calls threw land in
                // the empty catch and also reach this pause.
                Thread.Sleep(100 + rnd.Next(0,50));
            }

            // Runs after the loop whether it stopped on a good reply, used up all ten attempts or
            // caught exceptions, so subscribers are notified exactly once per call.
            RaiseBatteryEvent();

        }

        /// <summary>
        /// Public so other code can announce the cached battery state again without talking to the
        /// device. The null-conditional invoke does nothing when no handler is attached.
        /// </summary>
        public void RaiseBatteryEvent()
        {
            EventArgs e = System.EventArgs.Empty;
            Handler_Battery?.Invoke(this, e);
        }

        /// <summary>
        /// Queries with 0xFF in byte 6 and accepts a reply byte 6 of 1, 2 or 3, storing it minus
        /// one in Profile. For example, a reply of 3 sets Profile to 2. It gives ten attempts
        /// instead of the usual three.
        /// </summary>
        public void GetProfile()
        {
            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];
            byte TempData = 0xFF;

            int Timeout_Count = 10;
            bool isValidResponse = false;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x05;
                    WriteReport[6] = 0xFF;

                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x05;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 40));

                    // Byte 6 is copied before the range check. When the range check fails, the
                    // value is overwritten on the next attempt or replaced by the fallback below.
                    TempData = ReadReport[6];

                    // Check if this is a valid response (1, 2, or 3)
                    if (TempData >= 1 && TempData <= 3)
                    {
                        isValidResponse = true;
                        break;
                    }
                }
                catch (Exception)
                {
                    TempData = 0xFF;
                }

                // Retry delay
                Thread.Sleep(50 + rnd.Next(0, 30));
            }

            // If no valid response after all retries, default to the first profile
            if (!isValidResponse)
            {
                TempData = 1;  // Default to first profile
            }

            // The 1-based device number becomes the zero-based MouseData index. The fallback of 1
            // therefore gives Profile 0.
            Profile = (byte)(Convert.ToInt32(TempData) - 1);
        }

        /// <summary>
        /// Writes the zero-based profile plus one and stops when reply byte 6 echoes it, trying at
        /// most three times. It does not change the Profile field. Per-profile calls made
        /// afterwards still target the old index until Profile is set or GetProfile runs.
        /// </summary>
        public void SetProfile(byte profile)
        {
            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];

            int Timeout_Count = 3;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x05;
                    // Profile 0 goes out as 1 and profile 2 as 3, the range GetProfile accepts. An
                    // argument of 255 becomes 256, which the byte cast wraps to 0.
                    WriteReport[6] = (byte)(Convert.ToInt32(profile) + 1);

                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x05;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 40));

                    if (ReadReport[6] == (byte)(Convert.ToInt32(profile) + 1))
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                }

                Thread.Sleep(50 + rnd.Next(0, 50));
            }
        }

        /// <summary>
        /// Sends the 0x04 request and treats a reply carrying the full six-byte prefix as done,
        /// trying at most three times. It then always rebuilds all three MouseData records with
        /// fixed defaults, even when no attempt was acknowledged.
        /// </summary>
        public void Reset(bool IsDongle = false)
        {
            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];

            int Timeout_Count = 3;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x04;

                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x04;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 40));

                    if (ReadReport[0] == 0x2B && ReadReport[1] == 0xAA && ReadReport[2] == 0x55 && ReadReport[3] == 0xCC && ReadReport[4] == 0x33 && ReadReport[5] == 0x04)
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                }

                Thread.Sleep(50 + rnd.Next(0, 50));
            }

            // These defaults match the fallbacks used elsewhere: DPI 400 to 6400 with level 3 as
            // in GetDPIValue, polling 3, sleep times 2 and 10 as in GetLEDSleepMode, and
            // debouncing 10. A reset and a failed read therefore leave the same numbers in the
            // cache.
            MouseData[0] = new GM51W_Strust();
            MouseData[1] = new GM51W_Strust();
            MouseData[2] = new GM51W_Strust();
            for (int ProfileNo = 0; ProfileNo < 3; ProfileNo++)
            {
                MouseData[ProfileNo].Data_Init = true;
                // The chained assignment sets DPILevel, DPILevel_temp and DPILevel_cur to 3 at
                // once. The DPI, toggle and timing lines below set each live field and its temp
                // twin together in the same way.
                MouseData[ProfileNo].DPILevel = MouseData[ProfileNo].DPILevel_temp = MouseData[ProfileNo].DPILevel_cur = 3;
                MouseData[ProfileNo].DPIData_Int[0] = MouseData[ProfileNo].DPIData_Int_temp[0] = 400;
                MouseData[ProfileNo].DPIData_Int[1] = MouseData[ProfileNo].DPIData_Int_temp[1] = 800;
                MouseData[ProfileNo].DPIData_Int[2] = MouseData[ProfileNo].DPIData_Int_temp[2] = 1600;
                MouseData[ProfileNo].DPIData_Int[3] = MouseData[ProfileNo].DPIData_Int_temp[3] = 3200;
                MouseData[ProfileNo].DPIData_Int[4] = MouseData[ProfileNo].DPIData_Int_temp[4] = 6400;
                MouseData[ProfileNo].AngleSnap = MouseData[ProfileNo].AngleSnap_temp = 0;
                MouseData[ProfileNo].Lift = MouseData[ProfileNo].Lift_temp = 1;
                MouseData[ProfileNo].MotionSync = MouseData[ProfileNo].MotionSync_Temp = 1;
                MouseData[ProfileNo].PollingRate = MouseData[ProfileNo].PollingRate_Temp = 3;
                MouseData[ProfileNo].LEDOffTime = MouseData[ProfileNo].LEDOffTime_Temp = 2;
                MouseData[ProfileNo].DeepSleepTime = MouseData[ProfileNo].DeepSleepTime_Temp = 10;
                MouseData[ProfileNo].DebouncingTime = MouseData[ProfileNo].DebouncingTime_Temp = 10;
                // Button defaults run 0xD0 to 0xD5, then 0xD7 and 0xD8, skipping 0xD6. This
                // matches the slot order GetButtonData parses, so entry 6 pairs with the reply
                // slot at offset 28 and entry 7 with offset 31.
                MouseData[ProfileNo].ButtonData[0] = MouseData[ProfileNo].ButtonData_Temp[0] = 0xD0;
                MouseData[ProfileNo].ButtonData[1] = MouseData[ProfileNo].ButtonData_Temp[1] = 0xD1;
                MouseData[ProfileNo].ButtonData[2] = MouseData[ProfileNo].ButtonData_Temp[2] = 0xD2;
                MouseData[ProfileNo].ButtonData[3] = MouseData[ProfileNo].ButtonData_Temp[3] = 0xD3;
                MouseData[ProfileNo].ButtonData[4] = MouseData[ProfileNo].ButtonData_Temp[4] = 0xD4;
                MouseData[ProfileNo].ButtonData[5] = MouseData[ProfileNo].ButtonData_Temp[5] = 0xD5;
                MouseData[ProfileNo].ButtonData[6] = MouseData[ProfileNo].ButtonData_Temp[6] = 0xD7;
                MouseData[ProfileNo].ButtonData[7] = MouseData[ProfileNo].ButtonData_Temp[7] = 0xD8;

            }
        }

        /// <summary>
        /// Marks all eight button entries of the current profile as 0xFF, then reads the button
        /// table up to ten times. Replies hold three-byte slots starting at offset 7: a marker
        /// code, a mode byte and a value. A slot is taken only when its marker matches the expected
        /// code, so an entry whose slot never matches stays 0xFF.
        /// </summary>
        public void GetButtonData()
        {
            for (int i = 0; i < 8; i++)
            {
                MouseData[Profile].ButtonData[i] = MouseData[Profile].ButtonData_Temp[i] = 0xff;
            }

            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];

            int Timeout_Count = 10;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x07;
                    WriteReport[6] = 0xFF;

                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x07;
                    ReadReport[6] = 0xFF;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 50));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 40));

                    // Mode 0 keeps the slot's own marker code as the binding, and modes 1 and 2
                    // both take the third byte; any other mode leaves the entry unchanged. For
                    // example, bytes D2 01 F0 at offsets 13 to 15 set entry 2 to 0xF0, which is
                    // the value of MediaFunction.PLAY_PAUSE.
                    if (ReadReport[7] == 0xD0)
                    {
                        if(ReadReport[8]== 0x00)
                        {
                            MouseData[Profile].ButtonData_Temp[0] = 0xD0;
                        }
                        else if (ReadReport[8] == 0x01)
                        {
                            MouseData[Profile].ButtonData_Temp[0] = ReadReport[9];
                        }
                        else if (ReadReport[8] == 0x02)
                        {
                            MouseData[Profile].ButtonData_Temp[0] = ReadReport[9];
                        }
                    }
                    if (ReadReport[10] == 0xD1)
                    {
                        if (ReadReport[11] == 0x00)
                        {
                            MouseData[Profile].ButtonData_Temp[1] = 0xD1;
                        }
                        else if (ReadReport[11] == 0x01)
                        {
                            MouseData[Profile].ButtonData_Temp[1] = ReadReport[12];
                        }
                        else if (ReadReport[11] == 0x02)
                        {
                            MouseData[Profile].ButtonData_Temp[1] = ReadReport[12];
                        }
                    }
                    if (ReadReport[13] == 0xD2)
                    {
                        if (ReadReport[14] == 0x00)
                        {
                            MouseData[Profile].ButtonData_Temp[2] = 0xD2;
                        }
                        else if (ReadReport[14] == 0x01)
                        {
                            MouseData[Profile].ButtonData_Temp[2] = ReadReport[15];
                        }
                        else if (ReadReport[14] == 0x02)
                        {
                            MouseData[Profile].ButtonData_Temp[2] = ReadReport[15];
                        }
                    }
                    if (ReadReport[16] == 0xD3)
                    {
                        if (ReadReport[17] == 0x00)
                        {
                            MouseData[Profile].ButtonData_Temp[3] = 0xD3;
                        }
                        else if (ReadReport[17] == 0x01)
                        {
                            MouseData[Profile].ButtonData_Temp[3] = ReadReport[18];
                        }
                        else if (ReadReport[17] == 0x02)
                        {
                            MouseData[Profile].ButtonData_Temp[3] = ReadReport[18];
                        }
                    }
                    if (ReadReport[19] == 0xD4)
                    {
                        if (ReadReport[20] == 0x00)
                        {
                            MouseData[Profile].ButtonData_Temp[4] = 0xD4;
                        }
                        else if (ReadReport[20] == 0x01)
                        {
                            MouseData[Profile].ButtonData_Temp[4] = ReadReport[21];
                        }
                        else if (ReadReport[20] == 0x02)
                        {
                            MouseData[Profile].ButtonData_Temp[4] = ReadReport[21];
                        }
                    }
                    if (ReadReport[22] == 0xD5)
                    {
                        if (ReadReport[23] == 0x00)
                        {
                            MouseData[Profile].ButtonData_Temp[5] = 0xD5;
                        }
                        else if (ReadReport[23] == 0x01)
                        {
                            MouseData[Profile].ButtonData_Temp[5] = ReadReport[24];
                        }
                        else if (ReadReport[23] == 0x02)
                        {
                            MouseData[Profile].ButtonData_Temp[5] = ReadReport[24];
                        }
                    }

                    // The slot at offset 25, marked 0xD6, has no entry of its own. Parsing jumps
                    // to offset 28 for entry 6 and offset 31 for entry 7.
                    if (ReadReport[28] == 0xD7)
                    {
                        if (ReadReport[29] == 0x00)
                        {
                            MouseData[Profile].ButtonData_Temp[6] = 0xD7;
                        }
                        else if (ReadReport[29] == 0x01)
                        {
                            MouseData[Profile].ButtonData_Temp[6] = ReadReport[30];
                        }
                        else if (ReadReport[29] == 0x02)
                        {
                            MouseData[Profile].ButtonData_Temp[6] = ReadReport[30];
                        }
                    }

                    if (ReadReport[31] == 0xD8)
                    {
                        if (ReadReport[32] == 0x00)
                        {
                            MouseData[Profile].ButtonData_Temp[7] = 0xD8;
                        }
                        else if (ReadReport[32] == 0x01)
                        {
                            MouseData[Profile].ButtonData_Temp[7] = ReadReport[33];
                        }
                        else if (ReadReport[32] == 0x02)
                        {
                            MouseData[Profile].ButtonData_Temp[7] = ReadReport[33];
                        }
                    }

                    // Retrying stops only when all nine markers, including 0xD6 at offset 25, are
                    // present. Values parsed from earlier partial replies stay in ButtonData_Temp
                    // because the array is not reset between attempts.
                    if (ReadReport[7] == 0xD0 && ReadReport[10] == 0xD1 && ReadReport[13] == 0xD2 && ReadReport[16] == 0xD3 && ReadReport[19] == 0xD4 && ReadReport[22] == 0xD5 && ReadReport[25] == 0xD6 && ReadReport[28] == 0xD7 && ReadReport[31] == 0xD8)
                    {
                        break;
                    }
                }

                catch (Exception)
                {

                }

                Thread.Sleep(50 + rnd.Next(0,50));
            }
            // Copies the parsed values into the live array even when no attempt was complete.
            // ButtonData and ButtonData_Temp end equal for this profile, with 0xFF wherever
            // nothing was read.
            for (int i = 0; i < 8; i++)
            {
                MouseData[Profile].ButtonData[i] = MouseData[Profile].ButtonData_Temp[i];
            }
        }

        /// <summary>
        /// Binds the button code Source to Target in the current profile, sent as Profile plus one.
        /// It retries at most three times until the reply echoes both bytes at offsets 7 and 8.
        /// MouseData is not updated, so the cache shows the new binding only after GetButtonData
        /// runs or the caller updates it.
        /// </summary>
        public void SetButton(byte Source, byte Target)
        {
            // 0xFF is the placeholder GetButtonData leaves in unread entries. It is sent as 0x00
            // instead, and the echo check then also expects 0x00.
            if (Target == 0xff)
            {
                Target = 0x00;
            }

            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];

            int Timeout_Count = 3;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x07;
                    WriteReport[6] = (byte)(Profile + 1);
                    WriteReport[7] = Source;
                    WriteReport[8] = Target;

                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x07;
                    ReadReport[6] = 0x01;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 40));

                    if (ReadReport[7] == Source && ReadReport[8] == Target)
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                }

                Thread.Sleep(50 + rnd.Next(0, 30));
            }

        }

        /// <summary>
        /// Rebuilds one macro from four reply packets into HookHandle's step list and string list,
        /// clearing both first so an empty macro leaves them empty. It blocks on
        /// Application.Current.Dispatcher.Invoke, so it needs a running WPF application and waits
        /// until the UI thread has run the body. It is static and reads nothing from an instance.
        /// </summary>
        public static void FillMacroStepsFromPackets(byte[] pkt0, byte[] pkt1, byte[] pkt2, byte[] pkt3)
        {
            // Reassemble the 184-byte payload: each packet carries a 7-byte header followed by its payload slice.
            byte[] payload = new byte[184];
            // Packets 0 to 2 supply 54 bytes each and packet 3 the remaining 22: 54 + 54 + 54 + 22
            // = 184. Packets 0 to 2 must therefore hold at least 61 bytes and packet 3 at least
            // 29, or BlockCopy throws.
            Buffer.BlockCopy(pkt0, 7, payload, 0, 54);
            Buffer.BlockCopy(pkt1, 7, payload, 54, 54);
            Buffer.BlockCopy(pkt2, 7, payload, 108, 54);
            Buffer.BlockCopy(pkt3, 7, payload, 162, 22);

            // Payload byte 3 is the step count, and steps start at byte 4 with three bytes each.
            // The 60-step cap ends at 4 + 60 × 3 = 184, exactly the payload size, so any declared
            // count up to 255 stays in bounds; a declared 200 is read as 60.
            byte declaredLength = payload[3];
            int count = Math.Min((int)declaredLength, 60);

            // Detect empty/unbound macro: no opcode other than 0x00/0xFF, or all delay fields after index 0 are 0x7FFF.
            bool isEmptyMacro = false;
            if (count == 0)
            {
                isEmptyMacro = true;
            }
            else
            {
                // Worked case: count 3 with codes 0x00, 0xFF and 0x00 leaves hasNoKnownOpcode true
                // and the macro is treated as empty, while a single step with code 0x10 clears the
                // flag.
                bool hasNoKnownOpcode = true;
                bool allDelaysAtSentinel = true;
                for (int i = 0; i < count; i++)
                {
                    int off = 4 + i * 3;
                    if (off >= payload.Length) break;
                    byte code = payload[off];
                    // A fresh/unbound macro has payload bytes of 0x00 (empty step) or 0xFF (cleared slot).
                    // Any other opcode means the macro has been configured and must not be dropped.
                    if (code != 0x00 && code != 0xFF)
                    {
                        hasNoKnownOpcode = false;
                    }
                    if (i > 0 && off + 2 < payload.Length)
                    {
                        byte delayHi2 = payload[off + 1];
                        byte delayLo2 = payload[off + 2];
                        // Only steps after the first are checked. The high bit is masked off
                        // before the compare, so delay bytes 7F FF and FF FF both count as 0x7FFF,
                        // whichever press or release bit they carry.
                        int delay2 = ((delayHi2 & 0x7F) << 8) | delayLo2;
                        if (delay2 != 0x7FFF)
                        {
                            allDelaysAtSentinel = false;
                        }
                    }
                }
                if (hasNoKnownOpcode)
                {
                    isEmptyMacro = true;
                }
                else if (count > 1 && allDelaysAtSentinel)
                {
                    // Example: two steps where step 0 has code 0x10 and step 1 has delay bytes 7F
                    // FF pass the opcode test but meet this rule, so the macro lists nothing.
                    isEmptyMacro = true;
                }
                else if (count == 1)
                {
                    int off0 = 4;
                    if (off0 < payload.Length)
                    {
                        byte code0 = payload[off0];
                        if (code0 == 0x00 || code0 == 0xFF)
                        {
                            isEmptyMacro = true;
                        }
                    }
                }
            }

            // Clearing and refilling happen in one dispatcher call, so other code running on the
            // UI thread cannot see the lists part way through. The early return below leaves them
            // cleared.
            Application.Current.Dispatcher.Invoke(() =>
            {
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();

                if (isEmptyMacro)
                {
                    return;
                }

                // Each step is shown with the delay decoded from the step before it, and the first
                // step gets 2. For example, steps whose stored delays are 300 and 50 list with
                // delays 2 and 300, and the final 50 does not appear.
                int DelayTemp = 2;
                for (int i = 0; i < count; i++)
                {
                    int offset = 4 + i * 3;
                    byte Code = payload[offset];
                    byte DelayHi = payload[offset + 1];
                    byte DelayLo = payload[offset + 2];
                    // Bit 7 of the high delay byte marks a release, and the remaining 15 bits are
                    // the delay. High 0x81 with low 0x2C gives a release with delay 0x012C = 300,
                    // while high 0x01 with the same low byte gives a press with the same delay.
                    bool IsPress = (DelayHi & 0x80) == 0;
                    int Delay = ((DelayHi & 0x7F) << 8) | DelayLo;

                    // Labels come from application resources, with the English literal used when
                    // the key is missing or its value is not a string.
                    string actionPrefix = IsPress
                        ? (Application.Current.Resources["T_String_Press"] as string ?? "Press")
                        : (Application.Current.Resources["T_String_Release"] as string ?? "Release");
                    string action = actionPrefix + " ";
                    string keyName;
                    // Codes 0xD0 to 0xD4 get the L, R, M, X1 and X2 button labels. Any other code
                    // goes to Scan2Hid.GetKeyNameFromHid on DataCenter._MainWindow, so this static
                    // method also depends on the main window existing.
                    switch (Code)
                    {
                        case 0xD0:
                            keyName = Application.Current.Resources["T_String_ButtonL"] as string ?? "Button L";
                            break;
                        case 0xD1:
                            keyName = Application.Current.Resources["T_String_ButtonR"] as string ?? "Button R";
                            break;
                        case 0xD2:
                            keyName = Application.Current.Resources["T_String_ButtonM"] as string ?? "Button M";
                            break;
                        case 0xD3:
                            keyName = Application.Current.Resources["T_String_ButtonX1"] as string ?? "Button X1";
                            break;
                        case 0xD4:
                            keyName = Application.Current.Resources["T_String_ButtonX2"] as string ?? "Button X2";
                            break;
                        default:
                            keyName = DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(Code);
                            break;
                    }

                    var step = new HookHandle.MacroOneStep
                    {
                        index = i + 1,
                        MouseHIDCode = Code,
                        _delaytime = DelayTemp,
                        instruction = action + keyName
                    };
                    HookHandle.Mouse_MacroAllStepList.Add(step);

                    // Adds four strings per step in a fixed order: index, instruction, delay,
                    // code. The flat list is four times the step count, for example 12 entries for
                    // three steps, and readers must step through it in groups of four.
                    HookHandle.Mouse_myStringLists.Add(step.index.ToString());
                    HookHandle.Mouse_myStringLists.Add(step.instruction);
                    HookHandle.Mouse_myStringLists.Add(step._delaytime.ToString());
                    HookHandle.Mouse_myStringLists.Add(step.MouseHIDCode.ToString());

                    // Clamped to at least 2, so a stored delay of 0 or 1 appears as 2 on the
                    // following step.
                    DelayTemp = Math.Max(2, Delay);
                }

                if (HookHandle.Mouse_MacroAllStepList.Count > 0)
                {
                    var last = HookHandle.Mouse_MacroAllStepList[HookHandle.Mouse_MacroAllStepList.Count - 1];
                    if (last._delaytime < 2)
                    {
                        last._delaytime = 2;
                    }
                }
            });
        }

        /// <summary>
        /// Binds macro slot MacroIndex to Button in the current profile. It retries at most three
        /// times until reply bytes 6 to 8 echo the slot, Profile plus one, and the button.
        /// </summary>
        public void SetMacroIndex(byte Button)
        {
            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];

            int Timeout_Count = 3;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x08;
                    WriteReport[6] = MacroIndex;
                    WriteReport[7] = (byte)(Profile + 1);
                    WriteReport[8] = Button;

                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x08;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 40));

                    if (ReadReport[6] == MacroIndex && ReadReport[7] == (byte)(Profile + 1) && ReadReport[8] == Button)
                    {
                        break;
                    }
                }
                catch (Exception)
                {

                }

                Thread.Sleep(50 + rnd.Next(0, 50));
            }
        }

        /// <summary>
        /// Writes a 184-byte macro image as four packets. Each packet carries the shared header,
        /// its packet number in byte 6 and up to 54 payload bytes from offset 7. Every packet gets
        /// three tries, and the method throws InvalidOperationException when one is never
        /// acknowledged; the packets before it have already been sent by then. Nothing here catches
        /// exceptions from the HID calls, so they reach the caller.
        /// </summary>
        public void SetMacroData(byte[] payload184)
        {
            // Rejects null or any length other than 184 before anything is sent, so a wrong-sized
            // buffer never causes a partial write.
            if (payload184 == null)
                throw new ArgumentNullException(nameof(payload184));
            if (payload184.Length != 184)
                throw new ArgumentException("Macro payload must be exactly 184 bytes.", nameof(payload184));

            byte[] ReadReport = new byte[61];

            int PacketIndex = 0;
            const int RetryPerPacket = 3;

            while (PacketIndex < 4)
            {
                bool Is_Acked = false;
                for (int Attempt = 0; Attempt < RetryPerPacket && !Is_Acked; Attempt++)
                {
                    byte[] WriteReport = new byte[61];
                    // A new request buffer is built for each attempt, so the bytes after the
                    // copied slice stay zero. For packet 3, payload offsets 162 to 183 land in
                    // bytes 7 to 28, and bytes 29 to 60 remain zero.
                    Buffer.BlockCopy(MacroHeader, 0, WriteReport, 0, 6);
                    WriteReport[6] = (byte)PacketIndex;
                    int offset = PacketIndex * 54;
                    int BytesToCopy = Math.Min(54, payload184.Length - offset);
                    if (BytesToCopy > 0)
                    {
                        Buffer.BlockCopy(payload184, offset, WriteReport, 7, BytesToCopy);
                    }
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    // Waits only 10 ms between write and read, and 5 ms before a retry, far
                    // shorter than the 120 ms and more used by the other requests.
                    Thread.Sleep(10);

                    Array.Clear(ReadReport, 0, 61);
                    Buffer.BlockCopy(MacroHeader, 0, ReadReport, 0, 6);
                    ReadReport[6] = (byte)PacketIndex;
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);

                    // A packet counts as acknowledged when reply byte 6 equals its number.
                    // PacketIndex advances only after that, so packets always go out in order 0,
                    // 1, 2, 3.
                    if (ReadReport[6] == PacketIndex)
                    {
                        Is_Acked = true;
                    }
                    else
                    {
                        Thread.Sleep(5);
                    }
                }

                if (!Is_Acked)
                {
                    throw new InvalidOperationException(
                        $"SetMacroData failed at packet {PacketIndex} after {RetryPerPacket} retries.");
                }
                PacketIndex++;
            }
        }

        /// <summary>
        /// Reads macro slot MacroIndex as four packets numbered 0 to 3 in byte 8. Each packet is a
        /// write, a 120 to 159 ms wait and a read, and the whole set of four is retried up to three
        /// times until every reply starts with 2B AA. FillMacroStepsFromPackets then runs on the
        /// last set of buffers whether or not that check ever passed.
        /// </summary>
        public void GetMacro()
        {
            byte[] ReadReport0 = new byte[61];
            byte[] ReadReport1 = new byte[61];
            byte[] ReadReport2 = new byte[61];
            byte[] ReadReport3 = new byte[61];
            byte[] WriteReport0 = new byte[61];
            byte[] WriteReport1 = new byte[61];
            byte[] WriteReport2 = new byte[61];
            byte[] WriteReport3 = new byte[61];

            bool Is_Acked = false;
            int Timeout_Count = 3;
            while (Timeout_Count-- > 0 && !Is_Acked)
            {
                try
                {
                    Array.Clear(ReadReport0, 0, ReadReport0.Length);
                    Array.Clear(ReadReport1, 0, ReadReport1.Length);
                    Array.Clear(ReadReport2, 0, ReadReport2.Length);
                    Array.Clear(ReadReport3, 0, ReadReport3.Length);
                    Array.Clear(WriteReport0, 0, WriteReport0.Length);
                    Array.Clear(WriteReport1, 0, WriteReport1.Length);
                    Array.Clear(WriteReport2, 0, WriteReport2.Length);
                    Array.Clear(WriteReport3, 0, WriteReport3.Length);

                    // All eight buffers share the same seven leading bytes and the slot number in
                    // byte 7. Only byte 8 differs, naming which quarter of the payload to return.
                    WriteReport0[0] = ReadReport0[0] = WriteReport1[0] = ReadReport1[0] = WriteReport2[0] = ReadReport2[0] = WriteReport3[0] = ReadReport3[0] = 0x2B;
                    WriteReport0[1] = ReadReport0[1] = WriteReport1[1] = ReadReport1[1] = WriteReport2[1] = ReadReport2[1] = WriteReport3[1] = ReadReport3[1] = 0xAA;
                    WriteReport0[2] = ReadReport0[2] = WriteReport1[2] = ReadReport1[2] = WriteReport2[2] = ReadReport2[2] = WriteReport3[2] = ReadReport3[2] = 0x55;
                    WriteReport0[3] = ReadReport0[3] = WriteReport1[3] = ReadReport1[3] = WriteReport2[3] = ReadReport2[3] = WriteReport3[3] = ReadReport3[3] = 0xCC;
                    WriteReport0[4] = ReadReport0[4] = WriteReport1[4] = ReadReport1[4] = WriteReport2[4] = ReadReport2[4] = WriteReport3[4] = ReadReport3[4] = 0x33;
                    WriteReport0[5] = ReadReport0[5] = WriteReport1[5] = ReadReport1[5] = WriteReport2[5] = ReadReport2[5] = WriteReport3[5] = ReadReport3[5] = 0x06;
                    WriteReport0[6] = ReadReport0[6] = WriteReport1[6] = ReadReport1[6] = WriteReport2[6] = ReadReport2[6] = WriteReport3[6] = ReadReport3[6] = 0xFF;

                    WriteReport0[7] = WriteReport1[7] = WriteReport2[7] = WriteReport3[7] = ReadReport0[7] = ReadReport1[7] = ReadReport2[7] = ReadReport3[7] = MacroIndex;
                    WriteReport0[8] = ReadReport0[8] = 0x00;
                    WriteReport1[8] = ReadReport1[8] = 0x01;
                    WriteReport2[8] = ReadReport2[8] = 0x02;
                    WriteReport3[8] = ReadReport3[8] = 0x03;

                    HID_Basic.SetFeature(device, WriteReport0, (ulong)WriteReport0.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport0, (ulong)ReadReport0.Length);
                    HID_Basic.SetFeature(device, WriteReport1, (ulong)WriteReport1.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport1, (ulong)ReadReport1.Length);
                    HID_Basic.SetFeature(device, WriteReport2, (ulong)WriteReport2.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport2, (ulong)ReadReport2.Length);
                    HID_Basic.SetFeature(device, WriteReport3, (ulong)WriteReport3.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport3, (ulong)ReadReport3.Length);

                    // Only the first two bytes of each reply are compared, not the packet number
                    // or the rest of the prefix.
                    if(ReadReport0[0] == 0x2B && ReadReport0[1] == 0xAA && ReadReport1[0] == 0x2B && ReadReport1[1] == 0xAA && ReadReport2[0] == 0x2B && ReadReport2[1] == 0xAA && ReadReport3[0] == 0x2B && ReadReport3[1] == 0xAA)
                    {
                        Is_Acked = true;
                    }
                }
                catch (Exception)
                {

                }
                // Skips the pause after a success and after the final attempt, so the call returns
                // straight away in both cases.
                if (!Is_Acked && Timeout_Count > 0)
                {
                    Thread.Sleep(50 + rnd.Next(0, 50));
                }
            }

            FillMacroStepsFromPackets(ReadReport0, ReadReport1, ReadReport2, ReadReport3);
        }

        /// <summary>
        /// Writes Level with 0xFE in byte 6 and takes reply byte 7, accepting 1 to 5. The accepted
        /// reply value, not the Level argument, goes into DPILevel_cur, and after three failed
        /// attempts 3 is stored. DPILevel and DPILevel_temp are left unchanged.
        /// </summary>
        public void SetDPILevel(byte Level)
        {

            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];
            byte TempData = 0xFF;

            int Timeout_Count = 3;
            bool isValidResponse = false;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x01;
                    WriteReport[6] = 0xFE;
                    WriteReport[7] = Level;
                    Array.Clear(ReadReport, 0, ReadReport.Length);
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x01;
                    ReadReport[6] = 0xFE;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 40));

                    TempData = ReadReport[7];

                    if (TempData >= 1 && TempData <= 5)
                    {
                        isValidResponse = true;
                        break;
                    }
                }
                catch (Exception)
                {
                }
                Thread.Sleep(50 + rnd.Next(0, 50));
            }
            if (!isValidResponse)
            {
                TempData = 3;
            }
            MouseData[Profile].DPILevel_cur = TempData;
        }

        /// <summary>
        /// Encodes the current profile's five DPI values into five 5-byte groups at offsets 7, 12,
        /// 17, 22 and 27. Each group is three fixed bytes followed by the value as DPI / 50 - 1,
        /// low byte first. It retries at most three times until the reply prefix matches and bytes
        /// 7 to 31 echo the request.
        /// </summary>
        public void SetDPIValue()
        {

            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];

            int Timeout_Count = 3;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x01;

                    // The write uses 0x00 in byte 6, while GetDPIValue queries with 0xFF and
                    // SetDPILevel writes with 0xFE under the same selector, 0x01.
                    WriteReport[6] = 0x00;

                    WriteReport[7] = 0x00;
                    WriteReport[8] = 0x00;
                    WriteReport[9] = 0xFF;
                    // Example: 1600 / 50 - 1 = 31 gives low 31 and high 0, and 26000 gives 519,
                    // that is low 7 and high 2. Integer division drops remainders, so 1625 encodes
                    // the same as 1600. A value below 50 makes the expression -1, Convert.ToByte
                    // throws OverflowException, and that attempt ends in the catch.
                    WriteReport[10] = Convert.ToByte((MouseData[Profile].DPIData_Int[0] / 50 - 1) % 256);
                    WriteReport[11] = Convert.ToByte((MouseData[Profile].DPIData_Int[0] / 50 - 1) / 256);

                    WriteReport[12] = 0xFF;
                    WriteReport[13] = 0x00;
                    WriteReport[14] = 0xFF;
                    WriteReport[15] = Convert.ToByte((MouseData[Profile].DPIData_Int[1] / 50 - 1) % 256);
                    WriteReport[16] = Convert.ToByte((MouseData[Profile].DPIData_Int[1] / 50 - 1) / 256);

                    WriteReport[17] = 0xFF;
                    WriteReport[18] = 0x00;
                    WriteReport[19] = 0x00;
                    WriteReport[20] = Convert.ToByte((MouseData[Profile].DPIData_Int[2] / 50 - 1) % 256);
                    WriteReport[21] = Convert.ToByte((MouseData[Profile].DPIData_Int[2] / 50 - 1) / 256);

                    WriteReport[22] = 0xFF;
                    WriteReport[23] = 0xFF;
                    WriteReport[24] = 0x00;
                    WriteReport[25] = Convert.ToByte((MouseData[Profile].DPIData_Int[3] / 50 - 1) % 256);
                    WriteReport[26] = Convert.ToByte((MouseData[Profile].DPIData_Int[3] / 50 - 1) / 256);

                    WriteReport[27] = 0x00;
                    WriteReport[28] = 0xFF;
                    WriteReport[29] = 0x00;
                    WriteReport[30] = Convert.ToByte((MouseData[Profile].DPIData_Int[4] / 50 - 1) % 256);
                    WriteReport[31] = Convert.ToByte((MouseData[Profile].DPIData_Int[4] / 50 - 1) / 256);


                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x01;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 40));

                    bool reportHeaderOk = ReadReport[0] == 0x2B && ReadReport[1] == 0xAA && ReadReport[2] == 0x55 &&
                                           ReadReport[3] == 0xCC && ReadReport[4] == 0x33 && ReadReport[5] == 0x01;
                    bool payloadMatch = true;
                    // Byte 6 is left out of the echo comparison; only the group bytes 7 to 31 must
                    // match what was written.
                    for(int i = 7; i <= 31; i++)
                    {
                        if (ReadReport[i] != WriteReport[i])
                        {
                            payloadMatch = false;
                            break;
                        }
                    }
                    if (reportHeaderOk && payloadMatch)
                    {
                        break;
                    }
                }
                catch (Exception)
                {

                }

                Thread.Sleep(50 + rnd.Next(0, 50));
            }
        }

        /// <summary>
        /// Queries with 0xFF in byte 6 and accepts a reply whose byte 5 is 0x01 and byte 6 is 1 to
        /// 5, then decodes the active level and the five values. After three failures it writes
        /// level 3 and DPI 400, 800, 1600, 3200 and 6400 into the live fields. The _temp arrays are
        /// not touched in either case.
        /// </summary>
        public void GetDPIValue()
        {
            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];
            byte TempData = 0xFF;

            int Timeout_Count = 3;
            bool isValidResponse = false;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x01;
                    WriteReport[6] = 0xFF;

                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x01;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 40));

                    TempData = ReadReport[6];

                    if (ReadReport[5] == 0x01)
                    {
                        if (TempData >= 1 && TempData <= 5)
                        {
                            isValidResponse = true;
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    TempData = 0xFF;
                }
                Thread.Sleep(50 + rnd.Next(0, 30));
            }
            if (!isValidResponse)
            {
                MouseData[Profile].DPILevel_cur = 3;
                MouseData[Profile].DPIData_Int[0] = 400;
                MouseData[Profile].DPIData_Int[1] = 800;
                MouseData[Profile].DPIData_Int[2] = 1600;
                MouseData[Profile].DPIData_Int[3] = 3200;
                MouseData[Profile].DPIData_Int[4] = 6400;
            }
            else
            {
                MouseData[Profile].DPILevel_cur = ReadReport[6];
                // This reverses SetDPIValue's encoding: (high × 256 + low + 1) × 50. Low 31 with
                // high 0 gives 1600, and low 7 with high 2 gives 26000.
                MouseData[Profile].DPIData_Int[0] = ((ReadReport[11] * 256) + ReadReport[10] + 1) * 50;
                MouseData[Profile].DPIData_Int[1] = ((ReadReport[16] * 256) + ReadReport[15] + 1) * 50;
                MouseData[Profile].DPIData_Int[2] = ((ReadReport[21] * 256) + ReadReport[20] + 1) * 50;
                MouseData[Profile].DPIData_Int[3] = ((ReadReport[26] * 256) + ReadReport[25] + 1) * 50;
                MouseData[Profile].DPIData_Int[4] = ((ReadReport[31] * 256) + ReadReport[30] + 1) * 50;


            }
        }

        /// <summary>
        /// Reads byte 6 of the 0x0C reply, accepting 1 or 2, and stores it in both Lift and
        /// Lift_temp. After three failures it stores 1. The query also puts 0xFF in byte 7, which
        /// the other single-value queries leave at zero.
        /// </summary>
        public void GetLift()
        {
            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];
            byte TempData = 0xFF;

            int Timeout_Count = 3;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x0C;
                    WriteReport[6] = 0xFF;
                    WriteReport[7] = 0xFF;

                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x0C;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 40));

                    TempData = ReadReport[6];

                    if (TempData == 0x01 || TempData == 0x02)
                    {
                        break;
                    }
                    
                }
                catch (Exception)
                {
                    TempData = 0xFF;
                }
                Thread.Sleep(50 + rnd.Next(0, 30));
            }
            // A thrown attempt sets TempData to 0xFF, and an in-range reply exits the loop early,
            // so this test catches both failure paths.
            if (TempData <1 || TempData >2)
            {
                TempData = 1;
            }
            MouseData[Profile].Lift = MouseData[Profile].Lift_temp = TempData;
        }

        /// <summary>
        /// Writes Input to byte 6 and stops once the reply echoes it, trying at most three times.
        /// MouseData is not updated here; GetLift refreshes it.
        /// </summary>
        public void SetLift(byte Input)
        {
            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];

            int Timeout_Count = 3;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x0C;
                    WriteReport[6] = Input;
                    


                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x0C;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 40));

                    if (ReadReport[6] == Input)
                    {
                        break;
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Accepts reply byte 6 from 0 to 6 and stores it in both PollingRate and PollingRate_Temp,
        /// substituting 3 for anything above 6.
        /// </summary>
        public void GetPollingRate()
        {
            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];
            byte TempData = 0xFF;

            int Timeout_Count = 3;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x02;
                    WriteReport[6] = 0xFF;

                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x02;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 40));

                    TempData = ReadReport[6];

                    if (TempData >= 0 && TempData <= 6)
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    TempData = 0xff;
                }
                Thread.Sleep(50 + rnd.Next(0, 30));
            }
            if (TempData > 6)
            {
                TempData = 3; // Default for invalid responses
            }
            MouseData[Profile].PollingRate = MouseData[Profile].PollingRate_Temp = TempData;
        }

        /// <summary>
        /// Writes the new rate, then confirms it by a path that depends on MouseType. In the dongle
        /// case each attempt refreshes battery and version state through the instance held by
        /// DataCenter._MainWindow and then runs GetPollingRate. One attempt thus runs two full
        /// retry loops of its own and can take several seconds. It stops once the refreshed cache
        /// equals the requested rate.
        /// </summary>
        public void SetPollingRate(byte PollingRate)
        {
            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];

            int Timeout_Count = 3;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x02;
                    WriteReport[6] = PollingRate;

                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x02;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    if(DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA5008K_Dongle)
                    {

                        // Raises Handler_Battery as a side effect on every attempt. GetPollingRate
                        // then reads through this instance's handle and overwrites both
                        // PollingRate and PollingRate_Temp with what it reads, or with its default
                        // of 3.
                        DataCenter._MainWindow.Device_Mouse_VERSA5008K.GetBatteryandFWVersion(true);
                        GetPollingRate();
                        if (MouseData[Profile].PollingRate == PollingRate)
                        {
                            break;
                        }

                    }
                    else
                    {
                        // Mouse-type path: reads the echo directly, and on a match updates only
                        // PollingRate, leaving PollingRate_Temp at its old value.
                        HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                        Thread.Sleep(10 + rnd.Next(0, 40));

                        if (ReadReport[6] == PollingRate)
                        {
                            MouseData[Profile].PollingRate = PollingRate;
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                }

                Thread.Sleep(50 + rnd.Next(0, 50));
            }
        }

        /// <summary>
        /// Accepts 0 or 1 from reply byte 6 of the 0x0E request and falls back to 0, storing the
        /// result in both AngleSnap and AngleSnap_temp.
        /// </summary>
        public void GetAngleSnap()
        {
            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];
            byte TempData = 0xFF;

            int Timeout_Count = 3;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x0E;
                    WriteReport[6] = 0xFF;

                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x0E;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 40));

                    TempData = ReadReport[6];

                    if (TempData <= 1)
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    TempData = 0xFF;
                }
                Thread.Sleep(50 + rnd.Next(0, 30));
            }
            if (TempData > 1)
            {
                TempData = 0;
            }
            MouseData[Profile].AngleSnap = MouseData[Profile].AngleSnap_temp = TempData;
        }

        /// <summary>
        /// Writes Input to byte 6 with an echo check, at most three attempts. The cached AngleSnap
        /// is left for GetAngleSnap to refresh.
        /// </summary>
        public void SetAngleSnap(byte Input)
        {
            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];

            int Timeout_Count = 3;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x0E;
                    WriteReport[6] = Input;

                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x0E;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 40));

                    if (ReadReport[6] == Input)
                    {
                        break;
                    }
                }
                catch (Exception)
                {

                }
            }

        }

        /// <summary>
        /// Same shape as GetAngleSnap under selector 0x0F, but a failed read falls back to 1
        /// instead of 0, the same value Reset uses for MotionSync.
        /// </summary>
        public void GetMotionSync()
        {
            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];
            byte TempData = 0xFF;

            int Timeout_Count = 3;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x0F;
                    WriteReport[6] = 0xFF;

                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x0F;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 40));

                    TempData = ReadReport[6];

                    if (TempData <= 1)
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    TempData = 0xFF;
                }
                Thread.Sleep(50 + rnd.Next(0, 30));
            }
            if (TempData > 1)
            {
                TempData = 1;
            }
            MouseData[Profile].MotionSync = MouseData[Profile].MotionSync_Temp = TempData;
        }

        /// <summary>
        /// Writes Input to byte 6 with an echo check and a 100 to 149 ms pause between attempts.
        /// MouseData is not changed.
        /// </summary>
        public void SetMotionSync(byte Input)
        {
            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];

            int Timeout_Count = 3;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x0F;
                    WriteReport[6] = Input;

                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x0F;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 40));

                    if (ReadReport[6] == Input)
                    {
                        break;
                    }
                }
                catch (Exception)
                {

                }
                Thread.Sleep(50 + rnd.Next(0, 50));
            }
        }
        /// <summary>
        /// Writes the LED-off time to byte 6 and the deep-sleep time to byte 7 of one request, and
        /// stops only when both are echoed. GetLEDSleepMode accepts only 1 to 16 and 1 to 48 when
        /// reading, so values written outside those ranges come back as its defaults.
        /// </summary>
        public void SetLEDSleepMode(byte CurrentLEDOffTime, byte CurrentDeepSleepTime)
        {
            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];

            int Timeout_Count = 3;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x0B;
                    WriteReport[6] = CurrentLEDOffTime;
                    WriteReport[7] = CurrentDeepSleepTime;

                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x0B;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 40));

                    if (ReadReport[6] == CurrentLEDOffTime && ReadReport[7] == CurrentDeepSleepTime)
                    {
                        break;
                    }
                }
                catch (Exception)
                {

                }
                Thread.Sleep(50 + rnd.Next(0, 50));
            }
        }

        /// <summary>
        /// Tries up to ten times and accepts a reply only when both bytes are in range; a reply
        /// with one good byte and one bad byte is retried. On failure it uses 2 and 10.
        /// LEDSleepMode and its _Temp twin are set to 1 in every case.
        /// </summary>
        public void GetLEDSleepMode()
        {
            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];
            byte TempData1 = 0xFF;
            byte TempData2 = 0xFF;

            bool isValidResponse = false;
            int i;
            for (i = 1; i <= 10; i++)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x0B;
                    WriteReport[6] = 0xFF;

                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x0B;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 20));

                    TempData1 = ReadReport[6];
                    TempData2 = ReadReport[7];

                    // Check if this is a valid response (both LEDOffTime and DeepSleepTime in valid ranges)
                    if (TempData1 >= 1 && TempData1 <= 16 && TempData2 >= 1 && TempData2 <= 48)
                    {
                        isValidResponse = true;
                        break;
                    }
                }
                catch (Exception)
                {
                    TempData1 = 0xFF;
                }

                // Retry delay
                Thread.Sleep(50 + rnd.Next(0, 50));
            }

            // If no valid response after all retries, use default values
            if (!isValidResponse)
            {
                TempData1 = 2;  // Default LEDOffTime
                TempData2 = 10; // Default DeepSleepTime
            }

            MouseData[Profile].LEDSleepMode = MouseData[Profile].LEDSleepMode_Temp = 1;
            MouseData[Profile].LEDOffTime = MouseData[Profile].LEDOffTime_Temp = TempData1;
            MouseData[Profile].DeepSleepTime = MouseData[Profile].DeepSleepTime_Temp = TempData2;
        }

        public void GetDebouncingTime()
        {
            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];
            byte TempData = 0xFF;

            int Timeout_Count = 3;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x03;
                    WriteReport[6] = 0xFF;

                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x03;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 40));

                    TempData = ReadReport[6];

                    // Any reply byte from 0 to 30 is accepted, including 0.
                    if (TempData <= 30)
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    TempData = 0xFF;
                }
                Thread.Sleep(50 + rnd.Next(0, 30));
            }
            // A reply above 30, or a thrown final attempt, falls back to 10 for both
            // DebouncingTime fields.
            if (TempData > 30)
            {
                TempData = 10; // Default for invalid responses
            }
            MouseData[Profile].DebouncingTime = MouseData[Profile].DebouncingTime_Temp = TempData;
        }

        /// <summary>
        /// On an echoed reply it updates DebouncingTime but not DebouncingTime_Temp. After three
        /// misses neither field changes.
        /// </summary>
        public void SetDebouncingTime(byte DebouncingTime)
        {
            byte[] ReadReport = new byte[61];
            byte[] WriteReport = new byte[61];

            int Timeout_Count = 3;
            while (Timeout_Count-- > 0)
            {
                try
                {
                    Array.Clear(WriteReport, 0, WriteReport.Length);
                    Array.Clear(ReadReport, 0, ReadReport.Length);

                    // Write Report
                    WriteReport[0] = 0x2B;
                    WriteReport[1] = 0xAA;
                    WriteReport[2] = 0x55;
                    WriteReport[3] = 0xCC;
                    WriteReport[4] = 0x33;
                    WriteReport[5] = 0x03;
                    WriteReport[6] = DebouncingTime;

                    // Read Report
                    ReadReport[0] = 0x2B;
                    ReadReport[1] = 0xAA;
                    ReadReport[2] = 0x55;
                    ReadReport[3] = 0xCC;
                    ReadReport[4] = 0x33;
                    ReadReport[5] = 0x03;
                    HID_Basic.SetFeature(device, WriteReport, (ulong)WriteReport.Length);
                    Thread.Sleep(100 + rnd.Next(20, 60));
                    HID_Basic.GetFeature(device, ReadReport, (ulong)ReadReport.Length);
                    Thread.Sleep(10 + rnd.Next(0, 40));

                    if (ReadReport[6] == DebouncingTime)
                    {
                        MouseData[Profile].DebouncingTime = DebouncingTime;
                        break;
                    }
                }
                catch (Exception)
                {
                }
                Thread.Sleep(50 + rnd.Next(0, 50));
            }

        }

        /// <summary>
        /// Byte-backed, so a member casts straight to the byte Target that SetButton sends and
        /// compares directly with the entries GetButtonData stores.
        /// </summary>
        public enum DPIFunction : byte
        {
            DPI_INC = 0xE8,
            DPI_DEC = 0xE9,
            DPI_INC_Cycle = 0xEA,
            DPI_DEC_Cycle = 0xEB,
        }


        /// <summary>
        /// Byte-backed codes from 0xF0 to 0xF6 that cast to the button value byte in the same way
        /// as DPIFunction. PLAY_PAUSE, for example, is the 0xF0 that GetButtonData would store from
        /// a slot's value byte.
        /// </summary>
        public enum MediaFunction : byte
        {
            PLAY_PAUSE = 0xf0,
            STOP = 0xf1,
            PRE_TRACK = 0xf2,
            NEXT_TRACK = 0xf3,
            MUTE = 0xf4,
            VOL_DEC = 0xf5,
            VOL_INC = 0xf6,
        }

    }
}
