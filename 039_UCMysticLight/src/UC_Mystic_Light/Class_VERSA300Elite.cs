/*
 * Controls the lighting of a HID device, reached through a wired ID or a dongle ID, by writing
 * 65-byte reports whose offsets 1 and 2 carry a command pair and reading replies that should echo
 * that pair. Many operations run as a session: EnableRemoteControl opens the shared static handle,
 * the command is retried up to ten times until the echo matches, and DisableRemoteControl closes
 * it. Lighting parameters live in instance fields that level setters, profile loaders and the
 * SetLED_* helpers fill before SetIntoStyle sends them. Switch* helpers translate between device
 * style codes, combo-box item codes and UI levels, and Customize mode assigns per-group parameter
 * blocks to three zones.
 */
namespace UC_Mystic_Light {
    using PelravelHid;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows.Shapes;

    /// <summary>
    /// The four 65-byte buffers and the lighting fields belong to each instance, while the device
    /// handle, version strings, connection status and zone data are static and so shared by every
    /// instance.
    /// </summary>
    public class Class_VERSA300Elite : HID_Base {
        /// <summary>
        /// Outgoing report for every command. Each command clears all 65 bytes first so no byte
        /// from the previous command survives, then sets the command pair at offsets 1 and 2 and
        /// any arguments from offset 3 on. Offset 0 is never written and stays zero.
        /// </summary>
        private byte[] SetFeatureData = new byte[0x41];

        /// <summary>
        /// Reply buffer. Retry loops accept a reply only when offsets 1 and 2 echo the command pair
        /// just sent; values are then taken from offset 5 onward.
        /// </summary>
        private byte[] GetFeatureData = new byte[0x41];

        private byte[] OutData = new byte[0x41];

        private byte[] InData = new byte[0x41];

        /// <summary>
        /// Same text as DeviceID_87CF. ReSetProfileStyle matches it against MainDevice of the part
        /// items and DeviceName of the profile device entries, so a different value makes both
        /// lookups fail and the method returns or falls back early.
        /// </summary>
        internal static string DeviceID = "VID_0DB0&PID_87CF";

        /// <summary>
        /// Firmware version strings written by GetFWVersion; which of the two gets filled depends
        /// on enum_Mouse_ConnectedStatus, and both are reset to empty on every call.
        /// </summary>
        public static string Version = "";

        public static string Version_Dongle = "";

        public static List<Path> List_Zone_Path = new List<Path>();

        /// <summary>
        /// Static connection state read by GetFWVersion: Wire fills Version, Wifi fills
        /// Version_Dongle, and Null or BlueTooth leave both empty.
        /// </summary>
        public static Enum_Mouse_ConnectedStatus enum_Mouse_ConnectedStatus = Enum_Mouse_ConnectedStatus.Null;

        public static List<List<ZoneItem>> List_Profile_Zone = new List<List<ZoneItem>>();

        /// <summary>
        /// Zone assignment and per-zone custom data of the current profile. SetInitStyle passes its
        /// three zone style bytes to SetCustomize for Customize mode, and SetProfileStyle_Customize
        /// copies its three data references into LED_Custom_Group slots 9 to 11.
        /// </summary>
        public static ZoneData List_ZoneData = new ZoneData();

        public byte[] Selected_Key = new byte[0x20];

        /// <summary>
        /// Stays -1 until InitStyleData first records a style. ReSetProfileStyle uses -1 to decide
        /// between reading the device and restoring the InitData snapshot.
        /// </summary>
        public int init_Style = -1;

        /// <summary>
        /// Red starts at 255 while Color_G and Color_B start at 0, so a colored style sent before
        /// any color is set uses full red.
        /// </summary>
        public byte Color_R = byte.MaxValue;

        /// <summary>
        /// Twelve slots indexed by group number. Elements start null; SetProfileStyle_Customize
        /// fills all twelve, and every Customize helper below dereferences a slot, so that method
        /// has to run first or those helpers throw.
        /// </summary>
        public LED_CustomData[] LED_Custom_Group = new LED_CustomData[12];

        /// <summary>
        /// Pause in milliseconds between write and read in the retry loops of GetFWVersion,
        /// EnableRemoteControl, DisableRemoteControl and GetStyle.
        /// </summary>
        private int Timesleep = 10;

        /// <summary>
        /// Snapshot of the parameters found on the device the first time ReSetProfileStyle runs
        /// without a saved profile entry. InitStyleData fills it, and later calls copy it back into
        /// the fields instead of querying the device again.
        /// </summary>
        public LED_Style_CustomData InitData = new LED_Style_CustomData {
            Speed = 0,
            Dir = 0,
            R = byte.MaxValue,
            G = byte.MaxValue,
            B = byte.MaxValue,
            RGB = 0,
            Brightness = byte.MaxValue,
            fadeout = 0
        };

        /// <summary>
        /// String forms of the two IDs. 87CF is the wired ID that Init tries first and
        /// IsDeviceConnect_Wired checks alone; 9E22 is the dongle ID used as fallback.
        /// </summary>
        internal const string DeviceID_87CF = "VID_0DB0&PID_87CF";

        internal const string DeviceID_9E22 = "VID_0DB0&PID_9E22";

        /// <summary>
        /// Numeric forms passed to the HID_Basic connect and open calls; both pairs share vendor
        /// 0x0DB0 and differ only in product ID.
        /// </summary>
        public const ushort VID_VERSA300Elite = 0xDB0;
        public const ushort PID_VERSA300Elite = 0x87CF;

        public const ushort VID_VERSA300Elite_Dongle = 0xDB0;
        public const ushort PID_VERSA300Elite_Dongle = 0x9E22;

        /// <summary>
        /// Current style in LED_Effect numbering (0 to 7, 254 for Off). SetSpeed, SetBrightness,
        /// SetFadeOut and SetColor branch on it, so it has to be set before those are called or
        /// they convert for the wrong style.
        /// </summary>
        public byte Style;

        public byte Color_G;

        public byte Color_B;

        /// <summary>
        /// Color mode byte sent at offset 9. SetColor and GetProfileStyle use 0 for a single color,
        /// 1 for the RGB flag and 8 for the RGB flag under Reactive; the SetLED_* helpers for
        /// Steady, Breath, Color Cycle, Wave and Dance write 255.
        /// </summary>
        public byte Color_RGB;

        /// <summary>
        /// Input to SetColor that decides whether Color_RGB receives the RGB flag value or 0.
        /// </summary>
        public bool bColorRGB;

        /// <summary>
        /// Speed, FadeOutSpeed, Brightness and Direction hold raw device bytes, not UI levels; the
        /// Set* level methods and the Switch*to* helpers convert between the two forms.
        /// </summary>
        public byte Speed;

        public byte FadeOutSpeed;

        public byte Brightness;

        public byte Direction;

        /// <summary>
        /// Zone style bytes last sent by SetCustomize. The _init trio holds the profile's zone
        /// styles that ReSetCustomize restores, and the _Style trio holds the reading of
        /// GetCustomize converted to customize item numbering.
        /// </summary>
        public byte LED_Zone_Middle;

        public byte LED_Zone_Left;

        public byte LED_Zone_Right;

        public byte LED_Zone_Middle_init;

        public byte LED_Zone_Left_init;

        public byte LED_Zone_Right_init;

        public byte LED_Zone_Middle_Style;

        public byte LED_Zone_Left_Style;

        public byte LED_Zone_Right_Style;

        /// <summary>
        /// Reports a connection when the query for either the wired ID or the dongle ID returns
        /// exactly 1; any other return value counts as absent. The wired ID is queried first.
        /// </summary>
        public bool IsDeviceConnect() {
            if (HID_Basic_IsDeviceConnect(VID_VERSA300Elite, PID_VERSA300Elite, 0, 0) == 1) {
                return true;
            }
            if (HID_Basic_IsDeviceConnect(VID_VERSA300Elite_Dongle, PID_VERSA300Elite_Dongle, 0, 0) == 1) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same check restricted to the wired ID, so a device reached only through the dongle
        /// reports false here and true in IsDeviceConnect.
        /// </summary>
        public bool IsDeviceConnect_Wired() {
            if (HID_Basic_IsDeviceConnect(VID_VERSA300Elite, PID_VERSA300Elite, 0, 0) == 1) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Single HID handle shared by all instances. Init stores it, CloseDevice clears it only
        /// when the close returns 1, and every read and write uses whatever value it holds,
        /// including zero when opening failed.
        /// </summary>
        private static nint device = IntPtr.Zero;

        /// <summary>
        /// Opens the wired ID first and tries the dongle only when that open returns zero. Returns
        /// true when either open produced a nonzero handle. The hotkey device flag is set on every
        /// call, whatever the outcome.
        /// </summary>
        public bool Init() {
            MainData.main_window.bMouseHotkey_Device = true;
            device = HID_Basic.openMyDevice_Overlapped(VID_VERSA300Elite, PID_VERSA300Elite, 1, 0, 1);
            if (device == IntPtr.Zero) {
                device = HID_Basic.openMyDevice_Overlapped(VID_VERSA300Elite_Dongle, PID_VERSA300Elite_Dongle, 1, 0, 1);
            }
            else {
                // Cleared only when the wired open succeeds; the dongle path leaves this flag as
                // it was.
                MainData.main_window.bMouseHotkey_F22_PopWindows = false;
            }

            if (device != IntPtr.Zero) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs a two-step exchange in its own open and close cycle and returns 1 on success, 0
        /// otherwise. Step one sends command 15/32 and keeps reply bytes 5 to 8; step two sends
        /// command 15/41 carrying those same four bytes. It ends with CloseDevice, so the retry
        /// loops that call it mid-session follow it with EnableRemoteControl to reopen the handle.
        /// </summary>
        public int GetMACNumber() {
            Init();
            Array.Clear(SetFeatureData, 0, 0x41);
            Array.Clear(GetFeatureData, 0, 0x41);
            SetFeatureData[1] = 15;
            SetFeatureData[2] = 32;
            int b_Close = 1;
            // The int & keeps only bit 0 of each result, so b_Close stays 1 only when both the
            // write and the read return odd values, such as 1 and 1; a return of 2 would count as
            // failure.
            b_Close &= HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 0x41);
            b_Close &= HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 0x41);
            Thread.Sleep(10);
            // Four zero bytes count as a failed read even when both calls succeeded, and the
            // second step is then skipped.
            if (GetFeatureData[5].Equals((byte)0) && GetFeatureData[6].Equals((byte)0) && GetFeatureData[7].Equals((byte)0) && GetFeatureData[8].Equals((byte)0)) {
                b_Close = 0;
            }

            // Second step: send the four bytes just read back with command 15/41.
            if (b_Close != 0) {
                Array.Clear(SetFeatureData, 0, 0x41);
                SetFeatureData[1] = 15;
                SetFeatureData[2] = 41;
                SetFeatureData[5] = GetFeatureData[5];
                SetFeatureData[6] = GetFeatureData[6];
                SetFeatureData[7] = GetFeatureData[7];
                SetFeatureData[8] = GetFeatureData[8];
                // The results of this second exchange are not checked; the returned value reflects
                // only the first step.
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 0x41);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 0x41);
                Thread.Sleep(10);
            }
            // The handle is closed on both success and failure, so a session opened before this
            // call is ended here.
            CloseDevice();
            return b_Close;
        }

        public bool CloseDevice() {
            if (HID_Basic_CloseDevice(device) == 1) {
                device = IntPtr.Zero;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens the device, sends command 18/32 up to ten times with a Timesleep pause before each
        /// read, and builds a version string from reply characters at offsets 11, 15 and 23. If no
        /// reply echoes the command, the characters come from the last reply. It closes the device
        /// at the end rather than using the remote control session.
        /// </summary>
        public void GetFWVersion() {
            Init();
            for (int i = 0; i < 10; i++) {
                Array.Clear(SetFeatureData, 0, 0x41);
                Array.Clear(GetFeatureData, 0, 0x41);
                SetFeatureData[1] = 18;
                SetFeatureData[2] = 32;
                HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 0x41);
                Thread.Sleep(Timesleep);
                HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 0x41);
                if (GetFeatureData[1] == 18 && GetFeatureData[2] == 32) {
                    break;
                }
            }

            // Both strings are emptied before the switch, so a call under Null or BlueTooth status
            // leaves both empty.
            Version = string.Empty;
            Version_Dongle = string.Empty;
            switch (enum_Mouse_ConnectedStatus) {
                case Enum_Mouse_ConnectedStatus.Wire:
                    // Each byte is taken as a character and joined as X.YZ: reply bytes '1', '0'
                    // and '5' at the three offsets give "1.05".
                    Version = string.Concat(Convert.ToChar(GetFeatureData[11]).ToString(), ".", Convert.ToChar(GetFeatureData[15]).ToString(), Convert.ToChar(GetFeatureData[23]).ToString());
                    break;

                case Enum_Mouse_ConnectedStatus.Wifi:
                    Version_Dongle = string.Concat(Convert.ToChar(GetFeatureData[11]).ToString(), ".", Convert.ToChar(GetFeatureData[15]).ToString(), Convert.ToChar(GetFeatureData[23]).ToString());
                    break;
            }
            CloseDevice();
        }

        /// <summary>
        /// Opens the handle through Init and sends command 65/128, retrying up to ten times until
        /// the reply echoes both bytes. It leaves the handle open; each session started here is
        /// expected to end with DisableRemoteControl.
        /// </summary>
        public void EnableRemoteControl() {
            Init();
            for (int i = 0; i < 10; i++) {
                Array.Clear(SetFeatureData, 0, 0x41);
                Array.Clear(GetFeatureData, 0, 0x41);
                SetFeatureData[1] = 65;
                SetFeatureData[2] = 128;
                HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 0x41);
                Thread.Sleep(Timesleep);
                HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 0x41);
                if (GetFeatureData[1] == 65 && GetFeatureData[2] == 128) {
                    break;
                }
            }
        }

        /// <summary>
        /// Sends command 65/0 with the same ten-try echo check and then closes the shared handle.
        /// It does not open the device, so it relies on a handle still open from
        /// EnableRemoteControl or from a recovery step.
        /// </summary>
        public void DisableRemoteControl() {
            for (int i = 0; i < 10; i++) {
                Array.Clear(SetFeatureData, 0, 0x41);
                Array.Clear(GetFeatureData, 0, 0x41);
                SetFeatureData[1] = 65;
                SetFeatureData[2] = 0;
                HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 0x41);
                Thread.Sleep(Timesleep);
                HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 0x41);
                if (GetFeatureData[1] == 65 && GetFeatureData[2] == 0) {
                    break;
                }
            }
            CloseDevice();
        }

        /// <summary>
        /// Copies the current instance fields into InitData and records Style in init_Style, which
        /// also switches ReSetProfileStyle to its restore path on later calls.
        /// </summary>
        public void InitStyleData() {
            InitData.Speed = Speed;
            InitData.Dir = Direction;
            InitData.fadeout = FadeOutSpeed;
            InitData.RGB = Color_RGB;
            InitData.Brightness = Brightness;
            InitData.R = Color_R;
            InitData.G = Color_G;
            InitData.B = Color_B;
            init_Style = Style;
        }

        /// <summary>
        /// Selects a style with command 81/40 carrying only the style code at offset 5, inside an
        /// Enable/Disable session; unlike SetIntoStyle it sends no parameters. A try counts only if
        /// the reply also echoes the style code.
        /// </summary>
        public void SetStyle() {
            EnableRemoteControl();
            for (int i = 0; i < 10; i++) {
                Array.Clear(SetFeatureData, 0, 0x41);
                Array.Clear(GetFeatureData, 0, 0x41);
                SetFeatureData[1] = 81;
                SetFeatureData[2] = 40;
                SetFeatureData[5] = Style;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 0x41);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 0x41);
                Thread.Sleep(10);
                if (GetFeatureData[1] == 81 && GetFeatureData[2] == 40 && GetFeatureData[5] == Style) {
                    break;
                }
            }
            DisableRemoteControl();
        }

        /// <summary>
        /// Reads the active style code from offset 10 of the reply to command 64/99, inside its own
        /// session. After a failed try it runs the GetMACNumber exchange and reopens before trying
        /// again.
        /// </summary>
        public void GetCurrentStyle() {
            EnableRemoteControl();
            for (int i = 0; i < 10; i++) {
                Array.Clear(SetFeatureData, 0, 0x41);
                Array.Clear(GetFeatureData, 0, 0x41);
                SetFeatureData[1] = 64;
                SetFeatureData[2] = 99;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 0x41);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 0x41);
                Thread.Sleep(10);
                if (GetFeatureData[1] == 64 && GetFeatureData[2] == 99) {
                    break;
                }
                // GetMACNumber ends by closing the shared handle, so EnableRemoteControl has to
                // follow before the next try writes to it.
                GetMACNumber();
                EnableRemoteControl();
            }
            // Taken whether or not a try succeeded; after ten failures it is byte 10 of the last
            // reply.
            Style = GetFeatureData[10];
            DisableRemoteControl();
        }

        /// <summary>
        /// Reads the stored parameters of one style with command 82/43 and the style code at offset
        /// 5. Reply offsets 5 to 13 hold the fields in the same order SetIntoStyle writes them:
        /// style, speed, direction, fade-out, color mode, brightness, red, green, blue. The
        /// parameter shadows the Style field, hence this.Style below.
        /// </summary>
        public void GetStyle(byte Style) {
            EnableRemoteControl();
            for (int i = 0; i < 10; i++) {
                Array.Clear(SetFeatureData, 0, 0x41);
                Array.Clear(GetFeatureData, 0, 0x41);
                SetFeatureData[1] = 82;
                SetFeatureData[2] = 43;
                SetFeatureData[5] = Style;
                HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 0x41);
                Thread.Sleep(Timesleep);
                HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 0x41);
                if (GetFeatureData[1] == 82 && GetFeatureData[2] == 43) {
                    break;
                }
                // Same recovery as in GetCurrentStyle: GetMACNumber closes the handle and
                // EnableRemoteControl reopens it.
                GetMACNumber();
                EnableRemoteControl();
            }
            // After ten failed tries these fields take the bytes of the last reply as they are.
            this.Style = GetFeatureData[5];
            Speed = GetFeatureData[6];
            Direction = GetFeatureData[7];
            FadeOutSpeed = GetFeatureData[8];
            Color_RGB = GetFeatureData[9];
            Brightness = GetFeatureData[10];
            Color_R = GetFeatureData[11];
            Color_G = GetFeatureData[12];
            Color_B = GetFeatureData[13];
            DisableRemoteControl();
        }

        /// <summary>
        /// Fills the lighting fields from a part item's saved settings without touching the device.
        /// Speed and brightness levels come from the second entry of the item's Speed and
        /// Brightness arrays and are converted to raw bytes for the given style by SwitchInttoSpeed
        /// and SwitchInttoBright; fade-out and direction come from static values in Multimedia.
        /// Style has to be in LED_Effect numbering.
        /// </summary>
        public void GetProfileStyle(int PartItem, byte Style) {
            int speedIndex = MainData.List_PartItem[PartItem].Speed[1];
            int brightnessIndex = MainData.List_PartItem[PartItem].Brightness[1];
            int fadeOutIndex = Multimedia.VERSA300Elite_Fadeout;
            this.Style = Style;
            // For Breath (4) with speed level 2 and brightness level 3, Speed becomes 103 and
            // Brightness 153; for Steady the speed table gives 0.
            Speed = SwitchInttoSpeed(Style, speedIndex);
            Direction = (byte)Multimedia.VERSA300Elite_Direction;
            FadeOutSpeed = SwitchInttoFadeOut(Style, fadeOutIndex);
            // The profile's RGB mode is set as SetColor does: 8 for Reactive and 1 for the other
            // styles.
            if (MainData.List_PartItem[PartItem].RGBMode) {
                Color_RGB = (byte)(Style == 6 ? 8 : 1);
            }
            else {
                Color_RGB = 0;
            }
            Brightness = SwitchInttoBright(Style, brightnessIndex);
            Color_R = MainData.List_PartItem[PartItem].RGBValue[0];
            Color_G = MainData.List_PartItem[PartItem].RGBValue[1];
            Color_B = MainData.List_PartItem[PartItem].RGBValue[2];
        }

        /// <summary>
        /// Sends command 80/85 up to ten times with a 100 ms pause per try and a console line each
        /// time. It neither opens nor closes the handle, so it works on whatever the shared handle
        /// holds, as when SetIntoCustomize calls it with bSave true.
        /// </summary>
        public void Save() {
            for (int i = 0; i < 10; i++) {
                Array.Clear(SetFeatureData, 0, 0x41);
                Array.Clear(GetFeatureData, 0, 0x41);
                SetFeatureData[1] = 80;
                SetFeatureData[2] = 85;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 0x41);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 0x41);
                Thread.Sleep(100);
                Console.WriteLine("87CF Save");
                if (GetFeatureData[1] == 80 && GetFeatureData[2] == 85) {
                    break;
                }
            }
        }

        /// <summary>
        /// Writes a full style in two commands inside one session: first 81/43 with the style and
        /// all eight parameter bytes at offsets 5 to 13, then 81/40 with only the style code to
        /// make it active. Every SetLED_* helper ends here.
        /// </summary>
        public void SetIntoStyle(byte style) {
            EnableRemoteControl();
            // A zero brightness is replaced by 51 before sending, and the field itself keeps 51
            // afterwards.
            if (Brightness == 0) {
                Brightness = 51;
            }
            // Each try pauses 10 ms between write and read and counts when the reply echoes 81/43.
            for (int i = 0; i < 10; i++) {
                Array.Clear(SetFeatureData, 0, 0x41);
                Array.Clear(GetFeatureData, 0, 0x41);
                SetFeatureData[1] = 81;
                SetFeatureData[2] = 43;
                SetFeatureData[5] = style;
                SetFeatureData[6] = Speed;
                SetFeatureData[7] = Direction;
                SetFeatureData[8] = FadeOutSpeed;
                SetFeatureData[9] = Color_RGB;
                SetFeatureData[10] = Brightness;
                SetFeatureData[11] = Color_R;
                SetFeatureData[12] = Color_G;
                SetFeatureData[13] = Color_B;
                HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 0x41);
                Thread.Sleep(10);
                HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 0x41);
                if (GetFeatureData[1] == 81 && GetFeatureData[2] == 43) {
                    break;
                }
            }

            // The activating command also requires the reply to echo the style code at offset 5.
            for (int j = 0; j < 10; j++) {
                Array.Clear(SetFeatureData, 0, 0x41);
                Array.Clear(GetFeatureData, 0, 0x41);
                SetFeatureData[1] = 81;
                SetFeatureData[2] = 40;
                SetFeatureData[5] = style;
                HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 0x41);
                Thread.Sleep(10);
                HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 0x41);
                if (GetFeatureData[1] == 81 && GetFeatureData[2] == 40 && GetFeatureData[5] == style) {
                    break;
                }
            }
            // If all ten tries of the activating command fail, Style takes offset 5 of the last
            // reply, which can differ from the requested style.
            Style = GetFeatureData[5];
            DisableRemoteControl();
        }

        /// <summary>
        /// Off is code 254; the other parameter fields are sent as they stand.
        /// </summary>
        public void SetLED_Off() {
            Style = Convert.ToByte(LED_Effect.Off);
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Each SetLED_* helper sets only the fields its style uses, leaves the rest as they were,
        /// and then calls SetIntoStyle, which sends all of them. Steady also forces Color_RGB to
        /// 255.
        /// </summary>
        public void SetLED_Steady(byte Brightness, byte R, byte G, byte B) {
            Style = Convert.ToByte(LED_Effect.Steady);
            this.Brightness = Brightness;
            Color_RGB = byte.MaxValue;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        public void SetLED_Breath(byte Speed, byte Brightness, byte R, byte G, byte B) {
            Style = Convert.ToByte(LED_Effect.Breath);
            this.Speed = Speed;
            this.Brightness = Brightness;
            Color_RGB = byte.MaxValue;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Color Cycle pins FadeOutSpeed to 10, the same value SetFadeOut assigns for this style.
        /// </summary>
        public void SetLED_ColorCycle(byte Speed, byte Brightness, byte R, byte G, byte B) {
            Style = Convert.ToByte(LED_Effect.ColorCycle);
            this.Speed = Speed;
            this.Brightness = Brightness;
            Color_RGB = byte.MaxValue;
            FadeOutSpeed = 10;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Wave also pins FadeOutSpeed to 10 and is one of two helpers that take a direction from
        /// the caller.
        /// </summary>
        public void SetLED_Wave(byte Speed, byte Dir, byte Brightness, byte R, byte G, byte B) {
            Style = Convert.ToByte(LED_Effect.Wave);
            this.Speed = Speed;
            Direction = Dir;
            this.Brightness = Brightness;
            FadeOutSpeed = 10;
            Color_RGB = byte.MaxValue;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Reactive pins FadeOutSpeed to 16 and derives Direction from the color mode: 1 or 8 sets
        /// 128, any other value 0, the same pairing SetColor uses for Reactive.
        /// </summary>
        public void SetLED_Reactive(byte Speed, byte RGBColor, byte Brightness, byte R, byte G, byte B) {
            Style = Convert.ToByte(LED_Effect.Reactive);
            this.Speed = Speed;
            this.Brightness = Brightness;
            FadeOutSpeed = 16;
            if (RGBColor == 1 || RGBColor == 8) {
                Direction = 128;
            }
            else {
                Direction = 0;
            }
            Color_RGB = RGBColor;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Dance fixes Direction at 128 and FadeOutSpeed at 10 and takes no color, so the previous
        /// Color_R, Color_G and Color_B are sent as they are.
        /// </summary>
        public void SetLED_Dance(byte Speed, byte Brightness) {
            Style = Convert.ToByte(LED_Effect.Dance);
            Color_RGB = byte.MaxValue;
            this.Speed = Speed;
            Direction = 128;
            this.Brightness = Brightness;
            FadeOutSpeed = 10;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Radar is the only helper that takes both fade-out and color mode from the caller.
        /// </summary>
        public void SetLED_Radar(byte Speed, byte Dir, byte Brightness, byte fadeout, byte RGBColor, byte R, byte G, byte B) {
            Style = Convert.ToByte(LED_Effect.Radar);
            this.Speed = Speed;
            Direction = Dir;
            this.Brightness = Brightness;
            FadeOutSpeed = fadeout;
            Color_RGB = RGBColor;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Applies a style given in LED_Effect numbering by passing the current fields to the
        /// matching SetLED_* helper, so the fields have to hold the intended parameters already.
        /// Codes other than 0 to 7 and 254 do nothing.
        /// </summary>
        public void SetInitStyle(byte Style) {
            switch (Style) {
                case 0:
                    SetLED_Steady(Brightness, Color_R, Color_G, Color_B);
                    break;

                case 1:
                    SetLED_ColorCycle(Speed, Brightness, Color_R, Color_G, Color_B);
                    break;

                case 2:
                    SetLED_Dance(Speed, Brightness);
                    break;

                case 3:
                    SetLED_Radar(Speed, Direction, Brightness, FadeOutSpeed, Color_RGB, Color_R, Color_G, Color_B);
                    break;

                case 4:
                    SetLED_Breath(Speed, Brightness, Color_R, Color_G, Color_B);
                    break;

                case 5:
                    SetLED_Wave(Speed, Direction, Brightness, Color_R, Color_G, Color_B);
                    break;

                case 6:
                    SetLED_Reactive(Speed, Color_RGB, Brightness, Color_R, Color_G, Color_B);
                    break;

                case 7:
                    EnableRemoteControl();
                    // Customize opens its own session, assigns the three zone styles from
                    // List_ZoneData to the groups of the current profile, and selects style 7.
                    // Profile 1 uses base group 0, profile 3 base group 6.
                    SetCustomize(List_ZoneData.Zone_Middle, List_ZoneData.Zone_Left, List_ZoneData.Zone_Right, (byte)((MainData.main_window.CurrentProfileIndex - 1) * 3));
                    SetIntoCustomize();
                    DisableRemoteControl();
                    break;

                case 254:
                    SetLED_Off();
                    break;
            }
        }

        /// <summary>
        /// Converts a UI speed level 1 to 3 into the raw Speed byte for the current Style; for
        /// Dance (2), level 2 gives 45. Levels outside 1 to 3, and styles 0, 7 and 254, leave Speed
        /// unchanged.
        /// </summary>
        public void SetSpeed(int Speed) {
            switch (Style) {
                case 3:
                    // Radar speed also depends on the fade-out slider read from the main window:
                    // with fade-out level 2, speed levels 1, 2 and 3 give 40, 46 and 50.
                    switch (Convert.ToInt32(MainData.main_window.Slider_FadeOut._slider.Value)) {
                        case 1:
                            switch (Speed) {
                                case 1:
                                    this.Speed = 36;
                                    break;

                                case 2:
                                    this.Speed = 42;
                                    break;

                                case 3:
                                    this.Speed = 52;
                                    break;
                            }
                            break;

                        case 2:
                            switch (Speed) {
                                case 1:
                                    this.Speed = 40;
                                    break;

                                case 2:
                                    this.Speed = 46;
                                    break;

                                case 3:
                                    this.Speed = 50;
                                    break;
                            }
                            break;

                        case 3:
                            switch (Speed) {
                                case 1:
                                    this.Speed = 48;
                                    break;

                                case 2:
                                    this.Speed = 54;
                                    break;

                                case 3:
                                    this.Speed = 60;
                                    break;
                            }
                            break;
                    }
                    break;

                case 1:
                    switch (Speed) {
                        case 1:
                            this.Speed = 96;
                            break;

                        case 2:
                            this.Speed = 99;
                            break;

                        case 3:
                            this.Speed = 102;
                            break;
                    }
                    break;

                case 2:
                    switch (Speed) {
                        case 1:
                            this.Speed = 36;
                            break;

                        case 2:
                            this.Speed = 45;
                            break;

                        case 3:
                            this.Speed = 54;
                            break;
                    }
                    break;

                case 4:
                    switch (Speed) {
                        case 1:
                            this.Speed = 99;
                            break;

                        case 2:
                            this.Speed = 103;
                            break;

                        case 3:
                            this.Speed = 111;
                            break;
                    }
                    break;

                case 5:
                    switch (Speed) {
                        case 1:
                            this.Speed = 96;
                            break;

                        case 2:
                            this.Speed = 98;
                            break;

                        case 3:
                            this.Speed = 100;
                            break;
                    }
                    break;

                case 6:
                    switch (Speed) {
                        case 1:
                            this.Speed = 97;
                            break;

                        case 2:
                            this.Speed = 99;
                            break;

                        case 3:
                            this.Speed = 101;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Converts a UI brightness level 1 to 5 into a raw byte. Steady, Dance, Breath and
        /// Reactive use steps of 51 up to 255; Color Cycle, Radar and Wave use a lower scale ending
        /// at 128. Breath at level 3 gives 153, Wave at level 3 gives 76. Other levels or styles
        /// leave Brightness unchanged.
        /// </summary>
        public void SetBrightness(int Brightness) {
            switch (Style) {
                case 0:
                case 2:
                case 4:
                case 6:
                    switch (Brightness) {
                        case 1:
                            this.Brightness = 51;
                            break;

                        case 2:
                            this.Brightness = 102;
                            break;

                        case 3:
                            this.Brightness = 153;
                            break;

                        case 4:
                            this.Brightness = 204;
                            break;

                        case 5:
                            this.Brightness = byte.MaxValue;
                            break;
                    }
                    break;

                case 1:
                case 3:
                case 5:
                    switch (Brightness) {
                        case 1:
                            this.Brightness = 26;
                            break;

                        case 2:
                            this.Brightness = 51;
                            break;

                        case 3:
                            this.Brightness = 76;
                            break;

                        case 4:
                            this.Brightness = 106;
                            break;

                        case 5:
                            this.Brightness = 128;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Converts a UI fade-out level into the raw FadeOutSpeed byte for the current Style.
        /// Steady, Color Cycle, Breath, Wave and Off always get 10 whatever the level. Reactive
        /// levels 1 to 3 give 4, 8 and 16, while Dance gives 64, 32 and 16, so there a higher level
        /// means a smaller byte.
        /// </summary>
        public void SetFadeOut(int FadeOut) {
            switch (Style) {
                case 0:
                case 1:
                case 4:
                case 5:
                case 254:
                    FadeOutSpeed = 10;
                    break;

                case 6:
                    switch (FadeOut) {
                        case 1:
                            FadeOutSpeed = 4;
                            break;

                        case 2:
                            FadeOutSpeed = 8;
                            break;

                        case 3:
                            FadeOutSpeed = 16;
                            break;
                    }
                    break;

                case 2:
                    switch (FadeOut) {
                        case 1:
                            FadeOutSpeed = 64;
                            break;

                        case 2:
                            FadeOutSpeed = 32;
                            break;

                        case 3:
                            FadeOutSpeed = 16;
                            break;
                    }
                    break;

                // For Radar the fade-out choice also rewrites Speed from the speed slider, since
                // the Radar speed table depends on fade-out. Level 2 with the speed slider at 3
                // sets FadeOutSpeed 20 and Speed 40. Each path returns at once, and a slider value
                // outside 1 to 3 leaves Speed as it was.
                case 3:
                    switch (FadeOut) {
                        case 1:
                            FadeOutSpeed = 30;
                            switch (Convert.ToInt32(MainData.main_window.Slider_Speed._slider.Value)) {
                                case 1:
                                    Speed = 52;
                                    return;
                                case 2:
                                    Speed = 42;
                                    return;
                                case 3:
                                    Speed = 36;
                                    return;
                                default:
                                    return;
                            }

                        case 2:
                            FadeOutSpeed = 20;
                            switch (Convert.ToInt32(MainData.main_window.Slider_Speed._slider.Value)) {
                                case 1:
                                    Speed = 50;
                                    return;
                                case 2:
                                    Speed = 46;
                                    return;
                                case 3:
                                    Speed = 40;
                                    return;
                                default:
                                    return;
                            }

                        case 3:
                            FadeOutSpeed = 10;
                            switch (Convert.ToInt32(MainData.main_window.Slider_Speed._slider.Value)) {
                                case 1:
                                    Speed = 60;
                                    return;
                                case 2:
                                    Speed = 54;
                                    return;
                                case 3:
                                    Speed = 48;
                                    return;
                                default:
                                    return;
                            }
                    }
                    break;
            }
        }

        /// <summary>
        /// Stores the color and derives the color mode from bColorRGB and Style: RGB on gives 1, or
        /// 8 together with Direction 128 under Reactive; RGB off gives 0, and under Reactive also
        /// resets Direction to 0. Nothing is sent to the device.
        /// </summary>
        public void SetColor(byte ColorR, byte ColorG, byte ColorB) {
            if (bColorRGB) {
                if (Style == 6) {
                    Color_RGB = 8;
                    Direction = 128;
                }
                else {
                    Color_RGB = 1;
                }
            }
            else if (Style == 6) {
                Color_RGB = 0;
                Direction = 0;
            }
            else {
                Color_RGB = 0;
            }
            Color_R = ColorR;
            Color_G = ColorG;
            Color_B = ColorB;
        }

        /// <summary>
        /// Brings the device in line with the current profile. It finds this device's part item and
        /// the profile's entry for it; with no entry it either reads the device on the first visit
        /// or restores the InitData snapshot, and with an entry it loads the saved style into the
        /// fields. Every path that reaches the end sends the result through SetInitStyle. Any
        /// exception is caught and only logged.
        /// </summary>
        public void ReSetProfileStyle() {

            try {
                int styleDataIndex = -1;
                int style_select_index = -1;
                int deviceDataIndex = -1;
                int partItemIndex = -1;
                // Looked up before the profile check, but both a zero profile index and a missing
                // part item end the method without touching the device.
                partItemIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == DeviceID);
                if (MainData.main_window.CurrentProfileIndex == 0) {
                    return;
                }
                if (partItemIndex == -1) {
                    return;
                }
                // Profiles are counted from 1 in the UI and from 0 in ProfileData, so profile 2
                // reads ProfileData[1]. A null DeviceData list is treated the same as a missing
                // entry.
                if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData == null) {
                    deviceDataIndex = -1;
                }
                else {
                    deviceDataIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DeviceID));
                }
                if (deviceDataIndex.Equals(-1)) {
                    // First visit: read the active style, then that style's parameters, then
                    // snapshot them into InitData, which also sets init_Style so later visits take
                    // the restore branch.
                    if (init_Style == -1) {
                        GetCurrentStyle();
                        GetStyle(Style);
                        InitStyleData();
                    }
                    else {
                        // Later visits restore the snapshot without querying the device and clear
                        // the per-key modified flag.
                        Speed = InitData.Speed;
                        Direction = InitData.Dir;
                        FadeOutSpeed = InitData.fadeout;
                        Color_RGB = InitData.RGB;
                        Brightness = InitData.Brightness;
                        Color_R = InitData.R;
                        Color_G = InitData.G;
                        Color_B = InitData.B;
                        Style = (byte)init_Style;
                        DataCenter.bModified_PerKey = false;
                    }
                }
                else {
                    // StyleSelectIndex is a combo-box item number in Enum_ComboBox_LED_Style, and
                    // the style data entry is found by matching its StyleIndex to that number.
                    style_select_index = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleSelectIndex;

                    styleDataIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(style_select_index));
                    // No saved data for the selected style: fall back to the device's current
                    // style and parameters, without taking a snapshot.
                    if (styleDataIndex.Equals(-1)) {
                        GetCurrentStyle();
                        GetStyle(Style);
                    }
                    else {
                        MainData.main_window.profileFunction.LoadProfileData(partItemIndex, MainData.main_window.CurrentProfileIndex - 1, deviceDataIndex, styleDataIndex);
                        // The selected item is converted to LED_Effect numbering before
                        // GetProfileStyle turns the part item's saved levels into raw fields; item
                        // 2 (Breath) becomes 4 and item 0 becomes Off, 254.
                        Style = SwitchItemToStyle((byte)style_select_index);
                        GetProfileStyle(partItemIndex, Style);
                        Class_INI profileInfo = new Class_INI("ProfileInfo.cfg");
                        // The per-key UI is locked when ProfileInfo.cfg records a per-key profile
                        // index that is set, meaning not "-1", and differs as text from the
                        // current profile index.
                        if (MainData.main_window.CurrentProfileIndex.ToString() != profileInfo.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") && profileInfo.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1" && MainData.main_window.CurrentProfileIndex != 0) {
                            MainData.main_window.PerKey_UI_Lock();
                        }
                    }
                }
                // Sends whatever Style and fields the branch above produced.
                SetInitStyle(Style);
            }
            catch {
                MainData.LogMessage.WriteErrLog("-VERSA300Elite ReSetProfileStyle Fail");
            }
        }

        /// <summary>
        /// Selects style 7 (Customize) with command 81/40, counting a try when the reply echoes the
        /// command pair. It neither opens nor closes the handle on its own, but its recovery path
        /// runs GetMACNumber and EnableRemoteControl, which leave a new session open. With bSave
        /// true it then issues Save on that handle.
        /// </summary>
        public void SetIntoCustomize(bool bSave = false) {
            for (int i = 0; i < 10; i++) {
                Array.Clear(SetFeatureData, 0, 0x41);
                Array.Clear(GetFeatureData, 0, 0x41);
                SetFeatureData[1] = 81;
                SetFeatureData[2] = 40;
                SetFeatureData[5] = 7;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 0x41);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 0x41);
                Thread.Sleep(10);
                if (GetFeatureData[1] == 81 && GetFeatureData[2] == 40) {
                    break;
                }
                GetMACNumber();
                EnableRemoteControl();
            }
            if (bSave) {
                Save();
            }
        }

        /// <summary>
        /// Assigns zone styles to groups in one 81/145 report. Offsets 5 to 22 form nine pairs of
        /// zone style and group: one pair for the middle zone, four for the left and four for the
        /// right. It sends once without checking the reply, records the three styles in the
        /// LED_Zone_* fields, and needs the handle already open.
        /// </summary>
        public void SetCustomize(byte middle, byte left, byte right, byte Group) {
            Array.Clear(SetFeatureData, 0, 0x41);
            Array.Clear(GetFeatureData, 0, 0x41);
            SetFeatureData[1] = 81;
            SetFeatureData[2] = 145;
            // SetLED_Customize_Data uses the same command pair with a group number at offset 3;
            // here 255 takes that place.
            SetFeatureData[3] = byte.MaxValue;
            SetFeatureData[5] = middle;
            // Group is the profile's base group: with base 3, the middle pair points at group 4,
            // the four left pairs at 3 and the four right pairs at 5. The byte additions wrap for
            // a base above 253.
            SetFeatureData[6] = (byte)(Group + 1);
            SetFeatureData[7] = left;
            SetFeatureData[8] = Group;
            SetFeatureData[9] = left;
            SetFeatureData[10] = Group;
            SetFeatureData[11] = left;
            SetFeatureData[12] = Group;
            SetFeatureData[13] = left;
            SetFeatureData[14] = Group;
            SetFeatureData[15] = right;
            SetFeatureData[16] = (byte)(Group + 2);
            SetFeatureData[17] = right;
            SetFeatureData[18] = (byte)(Group + 2);
            SetFeatureData[19] = right;
            SetFeatureData[20] = (byte)(Group + 2);
            SetFeatureData[21] = right;
            SetFeatureData[22] = (byte)(Group + 2);
            // These record the styles sent even when the device does not answer, since the reply
            // is not checked.
            LED_Zone_Middle = middle;
            LED_Zone_Left = left;
            LED_Zone_Right = right;
            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 0x41);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 0x41);
            Thread.Sleep(10);
        }

        /// <summary>
        /// Reads the zone assignment with command 82/145 and 255 at offset 3, the read form of
        /// SetCustomize, inside its own session. No pause separates write and read inside the loop.
        /// </summary>
        public void GetCustomize() {
            EnableRemoteControl();
            for (int i = 0; i < 10; i++) {
                Array.Clear(SetFeatureData, 0, 0x41);
                Array.Clear(GetFeatureData, 0, 0x41);
                SetFeatureData[1] = 82;
                SetFeatureData[2] = 145;
                SetFeatureData[3] = byte.MaxValue;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 0x41);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 0x41);
                if (GetFeatureData[1] == 82 && GetFeatureData[2] == 145) {
                    break;
                }
                GetMACNumber();
                EnableRemoteControl();
            }
            // Zone styles come from offsets 5, 7 and 15, the first pair of each zone; the repeated
            // left and right pairs that SetCustomize writes are not read. Each is converted to
            // customize item numbering.
            LED_Zone_Middle_Style = CustomizeStyleToItem(GetFeatureData[5]);
            LED_Zone_Left_Style = CustomizeStyleToItem(GetFeatureData[7]);
            LED_Zone_Right_Style = CustomizeStyleToItem(GetFeatureData[15]);
            Thread.Sleep(10);
            DisableRemoteControl();
        }

        /// <summary>
        /// Writes one group's full parameter set in a single 81/145 report with the group number at
        /// offset 3. From offset 5 the report holds seven 8-byte blocks, one per style in
        /// LED_Effect order, so the block for code n starts at offset 5 + 8n and Radar (3) starts
        /// at 29. Each block is speed, direction, fade-out, color mode, brightness, red, green,
        /// blue.
        /// </summary>
        public void SetLED_Customize_Data(byte Group, LED_CustomData data) {
            for (int i = 0; i < 10; i++) {
                Array.Clear(SetFeatureData, 0, 0x41);
                SetFeatureData[1] = 81;
                SetFeatureData[2] = 145;
                SetFeatureData[3] = Group;
                // Steady block: speed and direction 0, fade-out and color mode 255; only
                // brightness and color come from the data.
                SetFeatureData[5] = 0;
                SetFeatureData[6] = 0;
                SetFeatureData[7] = byte.MaxValue;
                SetFeatureData[8] = byte.MaxValue;
                SetFeatureData[9] = data.SteadyData.Brightness;
                SetFeatureData[10] = data.SteadyData.R;
                SetFeatureData[11] = data.SteadyData.G;
                SetFeatureData[12] = data.SteadyData.B;
                // Color Cycle takes only speed and brightness from the data; direction is 0 and
                // the other bytes 255.
                SetFeatureData[13] = data.ColorCycleData.Speed;
                SetFeatureData[14] = 0;
                SetFeatureData[15] = byte.MaxValue;
                SetFeatureData[16] = byte.MaxValue;
                SetFeatureData[17] = data.ColorCycleData.Brightness;
                SetFeatureData[18] = byte.MaxValue;
                SetFeatureData[19] = byte.MaxValue;
                SetFeatureData[20] = byte.MaxValue;
                // Dance takes speed and brightness from the data and fixes direction 128 and
                // fade-out 10.
                SetFeatureData[21] = data.DanceData.Speed;
                SetFeatureData[22] = 128;
                SetFeatureData[23] = 10;
                SetFeatureData[24] = byte.MaxValue;
                SetFeatureData[25] = data.DanceData.Brightness;
                SetFeatureData[26] = byte.MaxValue;
                SetFeatureData[27] = byte.MaxValue;
                SetFeatureData[28] = byte.MaxValue;
                // Radar is the only block sent entirely from the data.
                SetFeatureData[29] = data.RadarData.Speed;
                SetFeatureData[30] = data.RadarData.Dir;
                SetFeatureData[31] = data.RadarData.fadeout;
                SetFeatureData[32] = data.RadarData.RGB;
                SetFeatureData[33] = data.RadarData.Brightness;
                SetFeatureData[34] = data.RadarData.R;
                SetFeatureData[35] = data.RadarData.G;
                SetFeatureData[36] = data.RadarData.B;
                // Breath fixes direction 0, fade-out 34 and color mode 255, taking speed,
                // brightness and color from the data.
                SetFeatureData[37] = data.BreathData.Speed;
                SetFeatureData[38] = 0;
                SetFeatureData[39] = 34;
                SetFeatureData[40] = byte.MaxValue;
                SetFeatureData[41] = data.BreathData.Brightness;
                SetFeatureData[42] = data.BreathData.R;
                SetFeatureData[43] = data.BreathData.G;
                SetFeatureData[44] = data.BreathData.B;
                // Wave takes speed, direction, fade-out and brightness from the data and sends its
                // color bytes as 0.
                SetFeatureData[45] = data.WaveData.Speed;
                SetFeatureData[46] = data.WaveData.Dir;
                SetFeatureData[47] = data.WaveData.fadeout;
                SetFeatureData[48] = byte.MaxValue;
                SetFeatureData[49] = data.WaveData.Brightness;
                SetFeatureData[50] = 0;
                SetFeatureData[51] = 0;
                SetFeatureData[52] = 0;
                // Reactive fixes fade-out at 4 and takes the remaining bytes, including direction
                // and color mode, from the data.
                SetFeatureData[53] = data.ReactiveData.Speed;
                SetFeatureData[54] = data.ReactiveData.Dir;
                SetFeatureData[55] = 4;
                SetFeatureData[56] = data.ReactiveData.RGB;
                SetFeatureData[57] = data.ReactiveData.Brightness;
                SetFeatureData[58] = data.ReactiveData.R;
                SetFeatureData[59] = data.ReactiveData.G;
                SetFeatureData[60] = data.ReactiveData.B;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 0x41);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 0x41);
                // The reply is read straight after the write, and the 10 ms pause comes only after
                // a try whose reply does not echo 81/145.
                if (GetFeatureData[1] == 81 && GetFeatureData[2] == 145) {
                    break;
                }
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Reads one group back with command 82/145 and the group at offset 3, in the block layout
        /// that SetLED_Customize_Data writes, into LED_Custom_Group[Group]. There is no retry and
        /// no echo check. Group has to be below 12 and its slot filled by
        /// SetProfileStyle_Customize, or the indexing throws.
        /// </summary>
        public void GetLED_Customize_Data(byte Group) {
            Array.Clear(SetFeatureData, 0, 0x41);
            SetFeatureData[1] = 82;
            SetFeatureData[2] = 145;
            SetFeatureData[3] = Group;
            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 0x41);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 0x41);
            Thread.Sleep(10);
            // Color mode bytes are read back only for Radar and Reactive; the other blocks keep
            // the RGB value they already held.
            LED_Custom_Group[Group].SteadyData.Speed = GetFeatureData[5];
            LED_Custom_Group[Group].SteadyData.Dir = GetFeatureData[6];
            LED_Custom_Group[Group].SteadyData.fadeout = GetFeatureData[7];
            LED_Custom_Group[Group].SteadyData.Brightness = GetFeatureData[9];
            LED_Custom_Group[Group].SteadyData.R = GetFeatureData[10];
            LED_Custom_Group[Group].SteadyData.G = GetFeatureData[11];
            LED_Custom_Group[Group].SteadyData.B = GetFeatureData[12];
            LED_Custom_Group[Group].ColorCycleData.Speed = GetFeatureData[13];
            LED_Custom_Group[Group].ColorCycleData.Dir = GetFeatureData[14];
            LED_Custom_Group[Group].ColorCycleData.fadeout = GetFeatureData[15];
            LED_Custom_Group[Group].ColorCycleData.Brightness = GetFeatureData[17];
            LED_Custom_Group[Group].ColorCycleData.R = GetFeatureData[18];
            LED_Custom_Group[Group].ColorCycleData.G = GetFeatureData[19];
            LED_Custom_Group[Group].ColorCycleData.B = GetFeatureData[20];
            LED_Custom_Group[Group].DanceData.Speed = GetFeatureData[21];
            LED_Custom_Group[Group].DanceData.Dir = GetFeatureData[22];
            LED_Custom_Group[Group].DanceData.fadeout = GetFeatureData[23];
            LED_Custom_Group[Group].DanceData.Brightness = GetFeatureData[25];
            LED_Custom_Group[Group].DanceData.R = GetFeatureData[26];
            LED_Custom_Group[Group].DanceData.G = GetFeatureData[27];
            LED_Custom_Group[Group].DanceData.B = GetFeatureData[28];
            LED_Custom_Group[Group].RadarData.Speed = GetFeatureData[29];
            LED_Custom_Group[Group].RadarData.Dir = GetFeatureData[30];
            LED_Custom_Group[Group].RadarData.fadeout = GetFeatureData[31];
            LED_Custom_Group[Group].RadarData.RGB = GetFeatureData[32];
            LED_Custom_Group[Group].RadarData.Brightness = GetFeatureData[33];
            LED_Custom_Group[Group].RadarData.R = GetFeatureData[34];
            LED_Custom_Group[Group].RadarData.G = GetFeatureData[35];
            LED_Custom_Group[Group].RadarData.B = GetFeatureData[36];
            LED_Custom_Group[Group].BreathData.Speed = GetFeatureData[37];
            LED_Custom_Group[Group].BreathData.Dir = GetFeatureData[38];
            LED_Custom_Group[Group].BreathData.fadeout = GetFeatureData[39];
            LED_Custom_Group[Group].BreathData.Brightness = GetFeatureData[41];
            LED_Custom_Group[Group].BreathData.R = GetFeatureData[42];
            LED_Custom_Group[Group].BreathData.G = GetFeatureData[43];
            LED_Custom_Group[Group].BreathData.B = GetFeatureData[44];
            LED_Custom_Group[Group].WaveData.Speed = GetFeatureData[45];
            LED_Custom_Group[Group].WaveData.Dir = GetFeatureData[46];
            LED_Custom_Group[Group].WaveData.fadeout = GetFeatureData[47];
            LED_Custom_Group[Group].WaveData.Brightness = GetFeatureData[49];
            LED_Custom_Group[Group].WaveData.R = GetFeatureData[50];
            LED_Custom_Group[Group].WaveData.G = GetFeatureData[51];
            LED_Custom_Group[Group].WaveData.B = GetFeatureData[52];
            LED_Custom_Group[Group].ReactiveData.Speed = GetFeatureData[53];
            LED_Custom_Group[Group].ReactiveData.Dir = GetFeatureData[54];
            LED_Custom_Group[Group].ReactiveData.fadeout = GetFeatureData[55];
            LED_Custom_Group[Group].ReactiveData.RGB = GetFeatureData[56];
            LED_Custom_Group[Group].ReactiveData.Brightness = GetFeatureData[57];
            LED_Custom_Group[Group].ReactiveData.R = GetFeatureData[58];
            LED_Custom_Group[Group].ReactiveData.G = GetFeatureData[59];
            LED_Custom_Group[Group].ReactiveData.B = GetFeatureData[60];
        }

        /// <summary>
        /// Updates the color in one style's block of a group's local copy; nothing is sent until
        /// SetLED_Customize_Data. style uses LED_Effect numbering. Color Cycle, Dance, Wave and
        /// other codes are ignored.
        /// </summary>
        public void SetLED_Customize_Color_Data(byte Group, int style, byte R, byte G, byte B, bool b_RGB) {
            switch (style) {
                case 0:
                    LED_Custom_Group[Group].SteadyData.R = R;
                    LED_Custom_Group[Group].SteadyData.G = G;
                    LED_Custom_Group[Group].SteadyData.B = B;
                    return;

                case 3:
                    LED_Custom_Group[Group].RadarData.R = R;
                    LED_Custom_Group[Group].RadarData.G = G;
                    LED_Custom_Group[Group].RadarData.B = B;
                    // Radar records the RGB choice in its color mode byte as 1 or 0.
                    if (b_RGB) {
                        LED_Custom_Group[Group].RadarData.RGB = 1;
                        return;
                    }
                    LED_Custom_Group[Group].RadarData.RGB = 0;
                    return;

                case 4:
                    LED_Custom_Group[Group].BreathData.R = R;
                    LED_Custom_Group[Group].BreathData.G = G;
                    LED_Custom_Group[Group].BreathData.B = B;
                    break;

                case 6:
                    LED_Custom_Group[Group].ReactiveData.R = R;
                    LED_Custom_Group[Group].ReactiveData.G = G;
                    LED_Custom_Group[Group].ReactiveData.B = B;
                    // Reactive records it in Direction instead, as 128 or 0, the same pairing
                    // SetLED_Reactive uses.
                    if (b_RGB) {
                        LED_Custom_Group[Group].ReactiveData.Dir = 128;
                        return;
                    }
                    LED_Custom_Group[Group].ReactiveData.Dir = 0;
                    break;

                default:
                    return;
            }
        }

        /// <summary>
        /// Same RGB flag handling as SetLED_Customize_Color_Data, without changing the color;
        /// styles other than Radar and Reactive are ignored.
        /// </summary>
        public void SetLED_Customize_RGB_Data(byte Group, int style, bool b_RGB) {
            switch (style) {
                case 3:
                    if (b_RGB) {
                        LED_Custom_Group[Group].RadarData.RGB = 1;
                        return;
                    }
                    LED_Custom_Group[Group].RadarData.RGB = 0;
                    return;

                case 6:
                    if (b_RGB) {
                        LED_Custom_Group[Group].ReactiveData.Dir = 128;
                        return;
                    }
                    LED_Custom_Group[Group].ReactiveData.Dir = 0;
                    return;
            }
        }

        /// <summary>
        /// Sets the Radar fade-out of a group from a level: 1, 2 and 3 give 30, 20 and 10, and
        /// other levels change nothing. Call it before SetLED_Customize_Speed_Data, whose Radar
        /// table is chosen by this value.
        /// </summary>
        public void SetLED_Customize_FadeOut_Data(byte Group, int FadeOut) {
            switch (FadeOut) {
                case 1:
                    LED_Custom_Group[Group].RadarData.fadeout = 30;
                    return;

                case 2:
                    LED_Custom_Group[Group].RadarData.fadeout = 20;
                    return;

                case 3:
                    LED_Custom_Group[Group].RadarData.fadeout = 10;
                    return;
            }
        }

        /// <summary>
        /// Converts a speed level into the raw byte in one style's block of a group, in LED_Effect
        /// numbering. Level ranges differ per style: Color Cycle and Breath take 1 to 15, Reactive
        /// 1 to 8, Wave 1 to 6, Dance 1 to 5 and Radar 1 to 3. Unlisted levels or styles leave the
        /// byte unchanged.
        /// </summary>
        public void SetLED_Customize_Speed_Data(byte Group, int Speed, int Style) {
            switch (Style) {
                case 3:
                    // Radar picks the table by the stored fade-out: with fade-out 20, level 2
                    // gives 46. A fade-out other than 10, 20 or 30 leaves Speed unchanged.
                    switch (LED_Custom_Group[Group].RadarData.fadeout) {
                        case 10:
                            switch (Speed) {
                                case 1:
                                    LED_Custom_Group[Group].RadarData.Speed = 60;
                                    return;

                                case 2:
                                    LED_Custom_Group[Group].RadarData.Speed = 54;
                                    return;

                                case 3:
                                    LED_Custom_Group[Group].RadarData.Speed = 48;
                                    return;
                            }
                            break;

                        case 20:
                            switch (Speed) {
                                case 1:
                                    LED_Custom_Group[Group].RadarData.Speed = 50;
                                    return;

                                case 2:
                                    LED_Custom_Group[Group].RadarData.Speed = 46;
                                    return;

                                case 3:
                                    LED_Custom_Group[Group].RadarData.Speed = 40;
                                    return;
                            }
                            break;

                        case 30:
                            switch (Speed) {
                                case 1:
                                    LED_Custom_Group[Group].RadarData.Speed = 52;
                                    return;

                                case 2:
                                    LED_Custom_Group[Group].RadarData.Speed = 42;
                                    return;

                                case 3:
                                    LED_Custom_Group[Group].RadarData.Speed = 36;
                                    return;
                            }
                            break;
                    }
                    break;

                // Color Cycle rises by 5 up to level 4 (51), then by 2 up to level 7 (57), then by
                // 1 up to 65; level 5 gives 53.
                case 1:
                    switch (Speed) {
                        case 1:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 36;
                            return;

                        case 2:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 41;
                            return;

                        case 3:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 46;
                            return;

                        case 4:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 51;
                            return;

                        case 5:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 53;
                            return;

                        case 6:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 55;
                            return;

                        case 7:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 57;
                            return;

                        case 8:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 58;
                            return;

                        case 9:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 59;
                            return;

                        case 10:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 60;
                            return;

                        case 11:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 61;
                            return;

                        case 12:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 62;
                            return;

                        case 13:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 63;
                            return;

                        case 14:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 64;
                            return;

                        case 15:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 65;
                            return;
                    }
                    break;

                // Dance steps by 14 from 8, so level 3 gives 36.
                case 2:
                    switch (Speed) {
                        case 1:
                            LED_Custom_Group[Group].DanceData.Speed = 8;
                            return;

                        case 2:
                            LED_Custom_Group[Group].DanceData.Speed = 22;
                            return;

                        case 3:
                            LED_Custom_Group[Group].DanceData.Speed = 36;
                            return;

                        case 4:
                            LED_Custom_Group[Group].DanceData.Speed = 50;
                            return;

                        case 5:
                            LED_Custom_Group[Group].DanceData.Speed = 64;
                            return;
                    }
                    break;

                // Breath steps by 2 from 98, so level 4 gives 104 and level 15 gives 126.
                case 4:
                    switch (Speed) {
                        case 1:
                            LED_Custom_Group[Group].BreathData.Speed = 98;
                            return;

                        case 2:
                            LED_Custom_Group[Group].BreathData.Speed = 100;
                            return;

                        case 3:
                            LED_Custom_Group[Group].BreathData.Speed = 102;
                            return;

                        case 4:
                            LED_Custom_Group[Group].BreathData.Speed = 104;
                            return;

                        case 5:
                            LED_Custom_Group[Group].BreathData.Speed = 106;
                            return;

                        case 6:
                            LED_Custom_Group[Group].BreathData.Speed = 108;
                            return;

                        case 7:
                            LED_Custom_Group[Group].BreathData.Speed = 110;
                            return;

                        case 8:
                            LED_Custom_Group[Group].BreathData.Speed = 112;
                            return;

                        case 9:
                            LED_Custom_Group[Group].BreathData.Speed = 114;
                            return;

                        case 10:
                            LED_Custom_Group[Group].BreathData.Speed = 116;
                            return;

                        case 11:
                            LED_Custom_Group[Group].BreathData.Speed = 118;
                            return;

                        case 12:
                            LED_Custom_Group[Group].BreathData.Speed = 120;
                            return;

                        case 13:
                            LED_Custom_Group[Group].BreathData.Speed = 122;
                            return;

                        case 14:
                            LED_Custom_Group[Group].BreathData.Speed = 124;
                            return;

                        case 15:
                            LED_Custom_Group[Group].BreathData.Speed = 126;
                            return;
                    }
                    break;

                // Wave also resets its fade-out to 10 with each speed.
                case 5:
                    switch (Speed) {
                        case 1:
                            LED_Custom_Group[Group].WaveData.Speed = 97;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            return;

                        case 2:
                            LED_Custom_Group[Group].WaveData.Speed = 98;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            return;

                        case 3:
                            LED_Custom_Group[Group].WaveData.Speed = 99;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            return;

                        case 4:
                            LED_Custom_Group[Group].WaveData.Speed = 100;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            return;

                        case 5:
                            LED_Custom_Group[Group].WaveData.Speed = 101;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            return;

                        case 6:
                            LED_Custom_Group[Group].WaveData.Speed = 102;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            return;
                    }
                    break;

                // Reactive steps by 5 from 101, so level 8 gives 136.
                case 6:
                    switch (Speed) {
                        case 1:
                            LED_Custom_Group[Group].ReactiveData.Speed = 101;
                            return;

                        case 2:
                            LED_Custom_Group[Group].ReactiveData.Speed = 106;
                            return;

                        case 3:
                            LED_Custom_Group[Group].ReactiveData.Speed = 111;
                            return;

                        case 4:
                            LED_Custom_Group[Group].ReactiveData.Speed = 116;
                            return;

                        case 5:
                            LED_Custom_Group[Group].ReactiveData.Speed = 121;
                            return;

                        case 6:
                            LED_Custom_Group[Group].ReactiveData.Speed = 126;
                            return;

                        case 7:
                            LED_Custom_Group[Group].ReactiveData.Speed = 131;
                            return;

                        case 8:
                            LED_Custom_Group[Group].ReactiveData.Speed = 136;
                            return;
                    }
                    break;
            }
        }

        /// <summary>
        /// Converts a brightness level 1 to 5 into the raw byte in one style's block of a group.
        /// Steady, Dance, Breath and Reactive use 52, 102, 153, 204 and 255; Color Cycle, Radar and
        /// Wave use 26, 51, 76, 106 and 128. Unlisted levels or styles change nothing.
        /// </summary>
        public void SetLED_Customize_Brightness_Data(byte Group, int Brightness, int Style) {
            switch (Style) {
                case 0:
                    switch (Brightness) {
                        case 1:
                            LED_Custom_Group[Group].SteadyData.Brightness = 52;
                            return;

                        case 2:
                            LED_Custom_Group[Group].SteadyData.Brightness = 102;
                            return;

                        case 3:
                            LED_Custom_Group[Group].SteadyData.Brightness = 153;
                            return;

                        case 4:
                            LED_Custom_Group[Group].SteadyData.Brightness = 204;
                            return;

                        case 5:
                            LED_Custom_Group[Group].SteadyData.Brightness = 255;
                            return;
                    }
                    break;

                case 1:
                    switch (Brightness) {
                        case 1:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 26;
                            return;

                        case 2:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 51;
                            return;

                        case 3:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 76;
                            return;

                        case 4:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 106;
                            return;

                        case 5:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 128;
                            return;
                    }
                    break;

                case 2:
                    switch (Brightness) {
                        case 1:
                            LED_Custom_Group[Group].DanceData.Brightness = 52;
                            return;

                        case 2:
                            LED_Custom_Group[Group].DanceData.Brightness = 102;
                            return;

                        case 3:
                            LED_Custom_Group[Group].DanceData.Brightness = 153;
                            return;

                        case 4:
                            LED_Custom_Group[Group].DanceData.Brightness = 204;
                            return;

                        case 5:
                            LED_Custom_Group[Group].DanceData.Brightness = 255;
                            return;
                    }
                    break;

                case 3:
                    switch (Brightness) {
                        case 1:
                            LED_Custom_Group[Group].RadarData.Brightness = 26;
                            return;

                        case 2:
                            LED_Custom_Group[Group].RadarData.Brightness = 51;
                            return;

                        case 3:
                            LED_Custom_Group[Group].RadarData.Brightness = 76;
                            return;

                        case 4:
                            LED_Custom_Group[Group].RadarData.Brightness = 106;
                            return;

                        case 5:
                            LED_Custom_Group[Group].RadarData.Brightness = 128;
                            return;
                    }
                    break;

                case 4:
                    switch (Brightness) {
                        case 1:
                            LED_Custom_Group[Group].BreathData.Brightness = 52;
                            return;

                        case 2:
                            LED_Custom_Group[Group].BreathData.Brightness = 102;
                            return;

                        case 3:
                            LED_Custom_Group[Group].BreathData.Brightness = 153;
                            return;

                        case 4:
                            LED_Custom_Group[Group].BreathData.Brightness = 204;
                            return;

                        case 5:
                            LED_Custom_Group[Group].BreathData.Brightness = 255;
                            return;
                    }
                    break;

                case 5:
                    switch (Brightness) {
                        case 1:
                            LED_Custom_Group[Group].WaveData.Brightness = 26;
                            return;

                        case 2:
                            LED_Custom_Group[Group].WaveData.Brightness = 51;
                            return;

                        case 3:
                            LED_Custom_Group[Group].WaveData.Brightness = 76;
                            return;

                        case 4:
                            LED_Custom_Group[Group].WaveData.Brightness = 106;
                            return;

                        case 5:
                            LED_Custom_Group[Group].WaveData.Brightness = 128;
                            return;
                    }
                    break;

                case 6:
                    switch (Brightness) {
                        case 1:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 52;
                            return;

                        case 2:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 102;
                            return;

                        case 3:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 153;
                            return;

                        case 4:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 204;
                            return;

                        case 5:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 255;
                            return;
                    }
                    break;
            }
        }

        /// <summary>
        /// Rewrites the current profile's three groups and its zone assignment from the values that
        /// SetProfileStyle_Customize took, inside its own session. It dereferences slots 9 to 11,
        /// so that method has to run first.
        /// </summary>
        public void ReSetCustomize() {
            EnableRemoteControl();
            // The three custom groups for a profile start at (profile index - 1) * 3. Profile 2,
            // for example, writes groups 3, 4 and 5. Slots 9, 10 and 11 of LED_Custom_Group hold
            // the Zone_Middle, Zone_Left and Zone_Right data that SetProfileStyle_Customize loaded.
            // The profile save stores groups 0, 1 and 2 under those names, so each slot goes back
            // to the group it was saved from.
            SetLED_Customize_Data((byte)((MainData.main_window.CurrentProfileIndex - 1) * 3), LED_Custom_Group[9]);
            SetLED_Customize_Data((byte)((MainData.main_window.CurrentProfileIndex - 1) * 3 + 1), LED_Custom_Group[10]);
            SetLED_Customize_Data((byte)((MainData.main_window.CurrentProfileIndex - 1) * 3 + 2), LED_Custom_Group[11]);
            // Zone styles go back to the _init values that SetProfileStyle_Customize took from
            // List_ZoneData, or to 0 when that method found no zone data.
            SetCustomize(LED_Zone_Middle_init, LED_Zone_Left_init, LED_Zone_Right_init, (byte)((MainData.main_window.CurrentProfileIndex - 1) * 3));
            DisableRemoteControl();
        }

        /// <summary>
        /// Prepares the Customize state from List_ZoneData without touching the device.
        /// </summary>
        public void SetProfileStyle_Customize() {
            new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");

            // Every slot is replaced with a new LED_CustomData holding the class defaults,
            // discarding earlier reads.
            for (int i = 0; i < 12; i++) {
                LED_Custom_Group[i] = new LED_CustomData();
            }
            // No left-zone data is taken as no saved customization: the zone styles reset to 0 and
            // slots 9 to 11 keep the defaults.
            if (List_ZoneData.Zone_Left_Data == null) {
                LED_Zone_Middle_init = 0;
                LED_Zone_Left_init = 0;
                LED_Zone_Right_init = 0;
                return;
            }

            LED_Zone_Middle_init = List_ZoneData.Zone_Middle;
            LED_Zone_Left_init = List_ZoneData.Zone_Left;
            LED_Zone_Right_init = List_ZoneData.Zone_Right;
            // Slots 9 to 11 receive the same objects List_ZoneData holds, not copies, so later
            // edits through these slots also change the data in List_ZoneData.
            LED_Custom_Group[9] = List_ZoneData.Zone_Middle_Data;
            LED_Custom_Group[10] = List_ZoneData.Zone_Left_Data;
            LED_Custom_Group[11] = List_ZoneData.Zone_Right_Data;
        }

        /// <summary>
        /// Converts a raw fade-out back into a UI level for a style in combo-box item numbering:
        /// Dance (6) maps 64, 32 and 16 to 1, 2 and 3, and Radar (7) maps 30, 20 and 10 to 1, 2 and
        /// 3. Anything else gives 1.
        /// </summary>
        public int SwitchFadeOuttoInt(byte style, byte FadeOut) {
            int result = 1;
            switch (style) {
                case 6:
                    switch (FadeOut) {
                        case 16:
                            result = 3;
                            break;

                        case 32:
                            result = 2;
                            break;

                        case 64:
                            result = 1;
                            break;
                    }
                    break;

                case 7:
                    switch (FadeOut) {
                        case 10:
                            result = 3;
                            break;

                        case 20:
                            result = 2;
                            break;

                        case 30:
                            result = 1;
                            break;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Converts a raw speed back into a UI level for a style in combo-box item numbering, using
        /// the values of the customize speed tables: Breath (2), Color Cycle (3), Wave (4),
        /// Reactive (5), Dance (6) and Radar (7). Unmatched speeds give 1. Breath speed 110 gives
        /// level 7.
        /// </summary>
        public int SwitchSpeedtoInt(byte style, byte Speed) {
            int result = 1;
            switch (style) {
                case 2:
                    switch (Speed) {
                        case 98:
                            result = 1;
                            break;

                        case 100:
                            result = 2;
                            break;

                        case 102:
                        case 103:
                            result = 3;
                            break;

                        case 104:
                            result = 4;
                            break;

                        case 106:
                            result = 5;
                            break;

                        case 108:
                            result = 6;
                            break;

                        case 110:
                            result = 7;
                            break;

                        case 112:
                            result = 8;
                            break;

                        case 114:
                            result = 9;
                            break;

                        case 116:
                            result = 10;
                            break;

                        case 118:
                            result = 11;
                            break;

                        case 120:
                            result = 12;
                            break;

                        case 122:
                            result = 13;
                            break;

                        case 124:
                            result = 14;
                            break;

                        case 126:
                            result = 15;
                            break;
                    }
                    break;

                case 3:
                    switch (Speed) {
                        case 36:
                            result = 1;
                            break;

                        case 41:
                            result = 2;
                            break;

                        case 42:
                        case 43:
                        case 44:
                        case 45:
                        case 47:
                        case 48:
                        case 49:
                        case 50:
                        case 52:
                        case 54:
                        case 56:
                            result = 1;
                            break;

                        case 46:
                            result = 3;
                            break;

                        case 51:
                            result = 4;
                            break;

                        case 53:
                            result = 5;
                            break;

                        case 55:
                            result = 6;
                            break;

                        case 57:
                        case 99:
                            result = 7;
                            break;

                        case 58:
                            result = 8;
                            break;

                        case 59:
                            result = 9;
                            break;

                        case 60:
                            result = 10;
                            break;

                        case 61:
                            result = 11;
                            break;

                        case 62:
                            result = 12;
                            break;

                        case 63:
                            result = 13;
                            break;

                        case 64:
                            result = 14;
                            break;

                        case 65:
                            result = 15;
                            break;
                    }
                    break;

                case 4:
                    switch (Speed) {
                        case 97:
                            result = 1;
                            break;

                        case 98:
                            result = 2;
                            break;

                        case 99:
                            result = 3;
                            break;

                        case 100:
                            result = 4;
                            break;

                        case 101:
                            result = 5;
                            break;

                        case 102:
                            result = 6;
                            break;
                    }
                    break;

                case 5:
                    switch (Speed) {
                        case 101:
                            result = 1;
                            break;

                        case 106:
                            result = 2;
                            break;

                        case 111:
                            result = 3;
                            break;

                        case 116:
                            result = 4;
                            break;

                        case 121:
                            result = 5;
                            break;

                        case 126:
                            result = 6;
                            break;

                        case 131:
                            result = 7;
                            break;

                        case 136:
                            result = 8;
                            break;
                    }
                    break;

                case 6:
                    switch (Speed) {
                        case 8:
                            result = 1;
                            break;

                        case 22:
                            result = 2;
                            break;

                        case 36:
                        case 45:
                            result = 3;
                            break;

                        case 50:
                            result = 4;
                            break;

                        case 64:
                            result = 5;
                            break;
                    }
                    break;

                // Radar inverts the three fade-out-dependent tables of
                // SetLED_Customize_Speed_Data: 50, 52 and 60 are level 1, 42, 46 and 54 level 2,
                // and 36, 40 and 48 level 3.
                case 7:
                    switch (Speed) {
                        case 36:
                            result = 3;
                            break;

                        case 40:
                            result = 3;
                            break;

                        case 42:
                            result = 2;
                            break;

                        case 46:
                            result = 2;
                            break;

                        case 48:
                            result = 3;
                            break;

                        case 50:
                            result = 1;
                            break;

                        case 52:
                            result = 1;
                            break;

                        case 54:
                            result = 2;
                            break;

                        case 60:
                            result = 1;
                            break;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Converts a raw brightness back into a UI level 1 to 5 for a style in combo-box item
        /// numbering. Steady (1), Breath (2), Reactive (5) and Dance (6) use the 51-step scale;
        /// Color Cycle (3), Wave (4) and Radar (7) use the scale ending at 128, where 76 and 77 are
        /// both level 3. Unmatched values give 1.
        /// </summary>
        public int SwitchBrightnesstoInt(byte style, byte Brightness) {
            int result = 1;
            switch (style) {
                case 1:
                    switch (Brightness) {
                        case 51:
                            result = 1;
                            break;

                        case 102:
                            result = 2;
                            break;

                        case 153:
                            result = 3;
                            break;

                        case 204:
                            result = 4;
                            break;

                        case 255:
                            result = 5;
                            break;
                    }
                    break;

                case 2:
                    switch (Brightness) {
                        case 51:
                            result = 1;
                            break;

                        case 102:
                            result = 2;
                            break;

                        case 153:
                        case 166:
                            result = 3;
                            break;

                        case 204:
                            result = 4;
                            break;

                        case 255:
                            result = 5;
                            break;
                    }
                    break;

                case 3:
                    switch (Brightness) {
                        case 26:
                            result = 1;
                            break;

                        case 51:
                            result = 2;
                            break;

                        case 76:
                        case 77:
                            result = 3;
                            break;

                        case 106:
                            result = 4;
                            break;

                        case 128:
                            result = 5;
                            break;
                    }
                    break;

                case 4:
                    switch (Brightness) {
                        case 26:
                            result = 1;
                            break;

                        case 51:
                            result = 2;
                            break;

                        case 76:
                        case 77:
                            result = 3;
                            break;

                        case 106:
                            result = 4;
                            break;

                        case 128:
                            result = 5;
                            break;
                    }
                    break;

                case 5:
                    switch (Brightness) {
                        case 51:
                            result = 1;
                            break;

                        case 102:
                            result = 2;
                            break;

                        case 153:
                            result = 3;
                            break;

                        case 204:
                            result = 4;
                            break;

                        case 255:
                            result = 5;
                            break;
                    }
                    break;

                case 6:
                    switch (Brightness) {
                        case 51:
                            result = 1;
                            break;

                        case 102:
                            result = 2;
                            break;

                        case 153:
                            result = 3;
                            break;

                        case 204:
                            result = 4;
                            break;

                        case 255:
                            result = 5;
                            break;
                    }
                    break;

                case 7:
                    switch (Brightness) {
                        case 26:
                            result = 1;
                            break;

                        case 51:
                            result = 2;
                            break;

                        case 76:
                        case 77:
                            result = 3;
                            break;

                        case 106:
                            result = 4;
                            break;

                        case 128:
                            result = 5;
                            break;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Converts a fade-out level into a raw byte for a style in LED_Effect numbering. Only
        /// Radar (3) varies, giving 30, 20 and 10 for levels 1 to 3; every other style or level
        /// gives 10.
        /// </summary>
        public byte SwitchInttoFadeOut(byte style, int index) {
            byte result = 10;
            if (style == 3) {
                switch (index) {
                    case 1:
                        result = 30;
                        break;

                    case 2:
                        result = 20;
                        break;

                    case 3:
                        result = 10;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Converts a speed level 1 to 3 into a raw byte for a style in LED_Effect numbering. Level
        /// 1 is the highest byte in each table, so Breath (4) gives 111, 103 and 99. Steady,
        /// Customize, Off and unlisted levels give 0.
        /// </summary>
        public byte SwitchInttoSpeed(byte style, int index) {
            byte result = 0;
            switch (style) {
                case 1:
                    switch (index) {
                        case 1:
                            result = 102;
                            break;

                        case 2:
                            result = 99;
                            break;

                        case 3:
                            result = 96;
                            break;
                    }
                    break;

                case 2:
                    switch (index) {
                        case 1:
                            result = 54;
                            break;

                        case 2:
                            result = 45;
                            break;

                        case 3:
                            result = 36;
                            break;
                    }
                    break;

                case 3:
                    // Radar reads the fade-out level from Multimedia.VERSA300Elite_Fadeout, not
                    // from a parameter: fade-out level 2 with index 3 gives 40, and a fade-out
                    // level outside 1 to 3 gives 0.
                    switch (Multimedia.VERSA300Elite_Fadeout) {
                        case 1:
                            switch (index) {
                                case 1:
                                    result = 52;
                                    break;

                                case 2:
                                    result = 42;
                                    break;

                                case 3:
                                    result = 36;
                                    break;
                            }
                            break;

                        case 2:
                            switch (index) {
                                case 1:
                                    result = 50;
                                    break;

                                case 2:
                                    result = 46;
                                    break;

                                case 3:
                                    result = 40;
                                    break;
                            }
                            break;

                        case 3:
                            switch (index) {
                                case 1:
                                    result = 60;
                                    break;

                                case 2:
                                    result = 54;
                                    break;

                                case 3:
                                    result = 48;
                                    break;
                            }
                            break;
                    }
                    break;

                case 4:
                    switch (index) {
                        case 1:
                            result = 111;
                            break;

                        case 2:
                            result = 103;
                            break;

                        case 3:
                            result = 99;
                            break;
                    }
                    break;

                case 5:
                    switch (index) {
                        case 1:
                            result = 100;
                            break;

                        case 2:
                            result = 98;
                            break;

                        case 3:
                            result = 96;
                            break;
                    }
                    break;

                case 6:
                    switch (index) {
                        case 1:
                            result = 101;
                            break;

                        case 2:
                            result = 99;
                            break;

                        case 3:
                            result = 97;
                            break;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Converts a brightness level 1 to 5 into a raw byte for a style in LED_Effect numbering:
        /// Steady, Dance, Breath and Reactive give 51 to 255, Color Cycle, Radar and Wave give 26
        /// to 128. Unlisted styles and levels give 0.
        /// </summary>
        public byte SwitchInttoBright(byte style, int index) {
            byte result = 0;
            switch (style) {
                case 0:
                    switch (index) {
                        case 1:
                            result = 51;
                            break;

                        case 2:
                            result = 102;
                            break;

                        // The default label catches only values that no case lists, wherever it
                        // sits, so 3 and 4 still reach their cases below; level 5 gives 255 and
                        // any other stray level keeps 0.
                        default:
                            if (index == 5) {
                                result = byte.MaxValue;
                            }
                            break;

                        case 3:
                            result = 153;
                            break;

                        case 4:
                            result = 204;
                            break;
                    }
                    break;

                case 1:
                    switch (index) {
                        case 1:
                            result = 26;
                            break;

                        case 2:
                            result = 51;
                            break;

                        case 3:
                            result = 77;
                            break;

                        case 4:
                            result = 102;
                            break;

                        case 5:
                            result = 128;
                            break;
                    }
                    break;

                case 2:
                    switch (index) {
                        case 1:
                            result = 51;
                            break;

                        case 2:
                            result = 102;
                            break;

                        default:
                            if (index == 5) {
                                result = byte.MaxValue;
                            }
                            break;

                        case 3:
                            result = 153;
                            break;

                        case 4:
                            result = 204;
                            break;
                    }
                    break;

                case 3:
                    switch (index) {
                        case 1:
                            result = 26;
                            break;

                        case 2:
                            result = 51;
                            break;

                        case 3:
                            result = 77;
                            break;

                        case 4:
                            result = 102;
                            break;

                        case 5:
                            result = 128;
                            break;
                    }
                    break;

                case 4:
                    switch (index) {
                        case 1:
                            result = 51;
                            break;

                        case 2:
                            result = 102;
                            break;

                        default:
                            if (index == 5) {
                                result = byte.MaxValue;
                            }
                            break;

                        case 3:
                            result = 153;
                            break;

                        case 4:
                            result = 204;
                            break;
                    }
                    break;

                case 5:
                    switch (index) {
                        case 1:
                            result = 26;
                            break;

                        case 2:
                            result = 51;
                            break;

                        case 3:
                            result = 77;
                            break;

                        case 4:
                            result = 102;
                            break;

                        case 5:
                            result = 128;
                            break;
                    }
                    break;

                case 6:
                    switch (index) {
                        case 1:
                            result = 51;
                            break;

                        case 2:
                            result = 102;
                            break;

                        default:
                            if (index == 5) {
                                result = byte.MaxValue;
                            }
                            break;

                        case 3:
                            result = 153;
                            break;

                        case 4:
                            result = 204;
                            break;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Converts LED_Effect numbering into combo-box item numbering, for example Breath 4 into
        /// item 2 and Off 254 into item 0. Customize (7) and other unlisted codes pass through
        /// unchanged.
        /// </summary>
        public byte SwitchStyleToItem(byte style) {
            switch (style) {
                case 0:
                    style = 1;
                    break;

                case 1:
                    style = 3;
                    break;

                case 2:
                    style = 6;
                    break;

                case 3:
                    style = 7;
                    break;

                case 4:
                    style = 2;
                    break;

                case 5:
                    style = 4;
                    break;

                case 6:
                    style = 5;
                    break;

                default:
                    if (style == 254) {
                        style = 0;
                    }
                    break;
            }
            return style;
        }

        /// <summary>
        /// Inverse conversion from combo-box item to LED_Effect code; item 8, which
        /// Enum_ComboBox_LED_Style does not name, becomes Customize (7). Values above 8 pass
        /// through unchanged.
        /// </summary>
        public byte SwitchItemToStyle(byte style) {
            switch (style) {
                case 0:
                    style = 254;
                    break;

                case 1:
                    style = 0;
                    break;

                case 2:
                    style = 4;
                    break;

                case 3:
                    style = 1;
                    break;

                case 4:
                    style = 5;
                    break;

                case 5:
                    style = 6;
                    break;

                case 6:
                    style = 2;
                    break;

                case 7:
                    style = 3;
                    break;

                case 8:
                    style = 7;
                    break;
            }
            return style;
        }

        /// <summary>
        /// Customize item numbering lists the seven styles without Off, so item n matches combo-box
        /// item n + 1. This maps it to the LED_Effect code, for example item 1 (Breath) to 4;
        /// values outside 0 to 6 pass through.
        /// </summary>
        public int CustomizeItemToStyle(int style) {
            switch (style) {
                case 0:
                    style = 0;
                    break;

                case 1:
                    style = 4;
                    break;

                case 2:
                    style = 1;
                    break;

                case 3:
                    style = 5;
                    break;

                case 4:
                    style = 6;
                    break;

                case 5:
                    style = 2;
                    break;

                case 6:
                    style = 3;
                    break;
            }
            return style;
        }

        /// <summary>
        /// Inverse of CustomizeItemToStyle over 0 to 6, for example LED_Effect 4 back to item 1;
        /// GetCustomize applies it to the zone style bytes.
        /// </summary>
        public byte CustomizeStyleToItem(byte style) {
            switch (style) {
                case 0:
                    style = 0;
                    break;

                case 1:
                    style = 2;
                    break;

                case 2:
                    style = 5;
                    break;

                case 3:
                    style = 6;
                    break;

                case 4:
                    style = 1;
                    break;

                case 5:
                    style = 3;
                    break;

                case 6:
                    style = 4;
                    break;
            }
            return style;
        }

        /// <summary>
        /// Data holder pairing an index and display name with a selection flag, a selected style
        /// index and a list of StyleItem settings.
        /// </summary>
        public class ZoneItem {
            public int Index {
                get;
                set;
            }

            public string ShowName {
                get;
                set;
            }

            public bool IsSelected {
                get;
                set;
            }

            public int StyleSelectedIndex {
                get;
                set;
            }

            public List<StyleItem> List_StyleItem {
                get;
                set;
            }
        }

        /// <summary>
        /// Combo-box item numbering, used by profile style data and by the SwitchFadeOuttoInt,
        /// SwitchSpeedtoInt and SwitchBrightnesstoInt helpers. It differs from LED_Effect, so
        /// values cross between the two only through SwitchStyleToItem and SwitchItemToStyle.
        /// </summary>
        public enum Enum_ComboBox_LED_Style : byte {
            Off = 0,
            Steady = 1,
            Breath = 2,
            ColorCycle = 3,
            Wave = 4,
            Reactive = 5,
            Dance = 6,
            Radar = 7
        }

        public enum Enum_Mouse_ConnectedStatus {
            Null,
            Wire,
            Wifi,
            BlueTooth
        }

        /// <summary>
        /// Device style codes sent at offset 5. Their order 0 to 6 also fixes the block order in
        /// the per-group customize report.
        /// </summary>
        public enum LED_Effect : byte {
            Steady = 0,
            ColorCycle = 1,
            Dance = 2,
            Radar = 3,
            Breath = 4,
            Wave = 5,
            Reactive = 6,
            Customize = 7,
            Off = 0xFE
        }

        public class StyleItem {
            public EnumStyle Style {
                get;
                set;
            }

            public double Brightness {
                get;
                set;
            }

            public double LightSpeed {
                get;
                set;
            }

            public double WaveLenth {
                get;
                set;
            }

            public byte WaveMode {
                get;
                set;
            }

            public byte Direction {
                get;
                set;
            }

            public List<ColorBall_RGB> ColorBall_RGB {
                get;
                set;
            }
        }

        /// <summary>
        /// Position plus red, green and blue in four bytes; as a struct it is copied on assignment.
        /// </summary>
        public struct ColorBlock {
            public byte Position;
            public byte R;
            public byte G;
            public byte B;
        }

        public class ColorBall_RGB {
            public byte R {
                get;
                set;
            }

            public byte G {
                get;
                set;
            }

            public byte B {
                get;
                set;
            }

            public bool ToggleButton {
                get;
                set;
            }
        }

        /// <summary>
        /// Zone assignment read by SetInitStyle and SetProfileStyle_Customize: the three bytes are
        /// zone styles handed to SetCustomize, and the three data objects are group parameter sets.
        /// A null Zone_Left_Data marks the whole set as absent.
        /// </summary>
        public class ZoneData {
            public byte Zone_Left {
                get;
                set;
            }

            public byte Zone_Middle {
                get;
                set;
            }

            public byte Zone_Right {
                get;
                set;
            }

            public LED_CustomData Zone_Left_Data {
                get;
                set;
            }

            public LED_CustomData Zone_Middle_Data {
                get;
                set;
            }

            public LED_CustomData Zone_Right_Data {
                get;
                set;
            }
        }

        /// <summary>
        /// One block of the per-group customize report, field for field: speed, direction,
        /// fade-out, color mode, brightness, red, green, blue. InitData reuses it for the style
        /// snapshot.
        /// </summary>
        public class LED_Style_CustomData {
            public byte Speed;

            public byte Dir;

            public byte R;

            public byte G;

            public byte B;

            public byte RGB;

            public byte Brightness;

            public byte fadeout;
        }

        /// <summary>
        /// Default parameter blocks for one group, one per style; SetProfileStyle_Customize creates
        /// a fresh instance per slot so every group starts from these values.
        /// </summary>
        public class LED_CustomData {
            public LED_Style_CustomData SteadyData = new LED_Style_CustomData {
                Speed = 0,
                Dir = 0,
                R = byte.MaxValue,
                G = 0,
                B = 126,
                RGB = byte.MaxValue,
                Brightness = 153,
                fadeout = byte.MaxValue
            };

            public LED_Style_CustomData BreathData = new LED_Style_CustomData {
                Speed = 103,
                Dir = 0,
                R = byte.MaxValue,
                G = 0,
                B = 0,
                RGB = byte.MaxValue,
                Brightness = byte.MaxValue,
                fadeout = 34
            };

            public LED_Style_CustomData ColorCycleData = new LED_Style_CustomData {
                Speed = 99,
                Dir = 0,
                R = byte.MaxValue,
                G = byte.MaxValue,
                B = byte.MaxValue,
                RGB = byte.MaxValue,
                Brightness = 77,
                fadeout = byte.MaxValue
            };

            /// <summary>
            /// Wave speed 98 is level 2 of the Wave table in SetLED_Customize_Speed_Data.
            /// </summary>
            public LED_Style_CustomData WaveData = new LED_Style_CustomData {
                Speed = 98,
                Dir = 0,
                R = byte.MaxValue,
                G = byte.MaxValue,
                B = byte.MaxValue,
                RGB = byte.MaxValue,
                Brightness = 77,
                fadeout = 10
            };

            public LED_Style_CustomData ReactiveData = new LED_Style_CustomData {
                Speed = 99,
                Dir = 0,
                R = byte.MaxValue,
                G = byte.MaxValue,
                B = byte.MaxValue,
                RGB = 8,
                Brightness = 153,
                fadeout = 4
            };

            public LED_Style_CustomData DanceData = new LED_Style_CustomData {
                Speed = 45,
                Dir = 128,
                R = byte.MaxValue,
                G = byte.MaxValue,
                B = byte.MaxValue,
                RGB = byte.MaxValue,
                Brightness = byte.MaxValue,
                fadeout = 10
            };

            /// <summary>
            /// Radar defaults of fade-out 20 and speed 46 are level 2 of both the fade-out table
            /// and the matching speed table.
            /// </summary>
            public LED_Style_CustomData RadarData = new LED_Style_CustomData {
                Speed = 46,
                Dir = 3,
                R = byte.MaxValue,
                G = byte.MaxValue,
                B = byte.MaxValue,
                RGB = 1,
                Brightness = 77,
                fadeout = 20
            };
        }
    }
}
