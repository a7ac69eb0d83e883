/*
 * Drives the lighting of one HID mouse, reached through either a wired product ID or a dongle
 * product ID. It sends 65-byte command buffers and treats an exchange as done when the reply
 * echoes the command bytes at indexes 1 and 2, retrying most commands up to ten times. Device
 * traffic is bracketed: EnableRemoteControl opens the static handle through Init and sends the
 * enable command, the style, customize or query calls run in between, and DisableRemoteControl
 * sends the disable command and closes the handle. The public byte fields (Style, Speed,
 * Brightness, Direction, colors) are the working state: the Set* level methods, GetStyle and
 * GetProfileStyle fill them, and SetIntoStyle writes them out. The lookups at the end convert
 * between slider levels and raw bytes and between LED_Effect codes and item numbers, and
 * ReSetProfileStyle combines all of this to reapply the current profile.
 */
using PelravelHid;
using System;
using System.Collections.Generic;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Instances share the static handle and the static profile and zone data. Each instance has
    /// its own working style fields, its own command and reply buffers and its own custom groups,
    /// so two instances can disagree about the current style while using the same open device.
    /// </summary>
    public class Class_VERSA_WIRELESS_MLG_EDITION : HID_Base
    {
        /// <summary>
        /// The wired and dongle IDs as strings in VID/PID form. The numeric VID and PID constants
        /// further down hold the same values for the connect and open calls.
        /// </summary>
        internal const string DeviceID_BB4B = "VID_0DB0&PID_BB4B";
        internal const string DeviceID_E52E = "VID_0DB0&PID_E52E";
        /// <summary>
        /// Static, so every instance uses one handle. Init stores a new handle here and CloseDevice
        /// puts zero back only when the close call reports success. Every read and write below uses
        /// whatever handle is stored at that moment, so an instance that closes the handle also
        /// closes it for all the others.
        /// </summary>
        private static System.IntPtr device = System.IntPtr.Zero;
        /// <summary>
        /// Key for the profile lookups in ReSetProfileStyle. It is matched against MainDevice in
        /// the part item list and against DeviceName in the current profile's DeviceData. It
        /// defaults to the wired ID string.
        /// </summary>
        internal static string DeviceID = DeviceID_BB4B;
        /// <summary>
        /// Filled by GetFWVersion: Version for a wired connection and Version_Dongle for the
        /// dongle. Each call empties both strings first, so afterwards only the one that matches
        /// the connection kind holds text.
        /// </summary>
        public static string Version = "";
        public static string Version_Dongle = "";
        public static List<System.Windows.Shapes.Path> List_Zone_Path = new List<System.Windows.Shapes.Path>();
        /// <summary>
        /// Connection kind that GetFWVersion uses to choose which version string to fill. Nothing
        /// in this class assigns it, so it stays Null unless other code sets it, and with Null both
        /// version strings stay empty.
        /// </summary>
        public static Enum_Mouse_ConnectedStatus enum_Mouse_ConnectedStatus = Enum_Mouse_ConnectedStatus.Null;
        public static List<List<ZoneItem>> List_Profile_Zone = new List<List<ZoneItem>>();
        /// <summary>
        /// Zone map and per-zone custom data for the current profile. SetProfileStyle_Customize
        /// copies the zone bytes into the *_init fields and places the three data objects into
        /// LED_Custom_Group slots 9 to 11. The Customize branch of SetInitStyle sends its zone
        /// bytes directly.
        /// </summary>
        public static ZoneData List_ZoneData = new ZoneData();
        /// <summary>
        /// Numeric vendor and product IDs for the connect and open calls. Init and IsDeviceConnect
        /// try PID_Mouse first and fall back to PID_Mouse_Dongle.
        /// </summary>
        public const ushort VID_Mouse = 0x0DB0;
        public const ushort PID_Mouse = 0xBB4B;
        public const ushort VID_Mouse_Dongle = 0x0DB0;
        public const ushort PID_Mouse_Dongle = 0xE52E;

        /// <summary>
        /// Command and reply buffers, 65 bytes each, reused by every exchange in this instance. The
        /// code never writes index 0. Command bytes go at indexes 1 and 2 and the payload starts at
        /// index 3 or 5. Nested calls such as GetMACNumber inside a retry loop clear and overwrite
        /// these same buffers, so a reply must be read out before calling anything else that talks
        /// to the device.
        /// </summary>
        private byte[] SetFeatureData = new byte[65];
        private byte[] GetFeatureData = new byte[65];
        private byte[] OutData = new byte[65];
        private byte[] InData = new byte[65];
        public byte[] Selected_Key = new byte[32];
        /// <summary>
        /// Current style as an LED_Effect code, with Off as 0xFE. SetSpeed, SetBrightness,
        /// SetFadeOut and SetColor pick their tables by this field, so it must hold the target
        /// style before they are called.
        /// </summary>
        public byte Style;
        public byte Color_R = 0xFF;
        public byte Color_G;
        public byte Color_B;
        /// <summary>
        /// RGB flag sent at byte 9. SetColor and GetProfileStyle use 0x00 for a fixed color, 0x01
        /// for RGB mode and 0x08 for RGB mode on Reactive. The Steady, Breath, ColorCycle, Wave and
        /// Dance setters write 0xFF. bColorRGB is the switch SetColor reads to choose between these
        /// values.
        /// </summary>
        public byte Color_RGB;
        public bool bColorRGB;
        /// <summary>
        /// Speed, FadeOutSpeed, Brightness and Direction hold raw device bytes, not slider levels.
        /// The Set* level methods and the SwitchInto* lookups turn levels such as 1 to 3 or 1 to 5
        /// into these bytes, and GetStyle copies them straight from a reply.
        /// </summary>
        public byte Speed;
        public byte FadeOutSpeed;
        public byte Brightness;
        public byte Direction;
        /// <summary>
        /// Zone style bytes last written by SetCustomize. The *_init copies are set by
        /// SetProfileStyle_Customize and sent again by ReSetCustomize. The *_Style fields hold
        /// per-zone item numbers read back by GetCustomize.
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
        /// -1 means no snapshot of the device's own style has been taken yet. InitStyleData
        /// replaces it with the current Style. From then on ReSetProfileStyle restores from
        /// InitData instead of reading the device.
        /// </summary>
        public int init_Style = -1;
        /// <summary>
        /// Twelve custom-data slots indexed by group number. Array elements start as null, so
        /// SetProfileStyle_Customize must run before any SetLED_Customize_* method or
        /// GetLED_Customize_Data reaches a slot. Slots 9, 10 and 11 hold the middle, left and right
        /// zone data that ReSetCustomize sends. A group number of 12 or more is out of range.
        /// </summary>
        public LED_CustomData[] LED_Custom_Group = new LED_CustomData[12];
        /// <summary>
        /// Wait in milliseconds between write and read in the loops that use it. Other loops
        /// hard-code 10 ms after the read, and Save waits 100 ms.
        /// </summary>
        private readonly int Timesleep = 10;

        /// <summary>
        /// Snapshot of the style parameters first read from the device. InitStyleData fills it.
        /// ReSetProfileStyle copies it back into the working fields when the current profile has no
        /// entry for this device.
        /// </summary>
        public LED_Style_CustomData InitData = new LED_Style_CustomData
        {
            Speed = 0x00,
            Dir = 0x00,
            R = 0xFF,
            G = 0xFF,
            B = 0xFF,
            RGB = 0x00,
            Brightness = 0xFF,
            fadeout = 0x00
        };


        public class ZoneItem
        {
            public int Index { get; set; }
            public string ShowName { get; set; }
            public bool IsSelected { get; set; }
            public int StyleSelectedIndex { get; set; }
            public List<StyleItem> List_StyleItem { get; set; }
        }
        public class StyleItem
        {
            public EnumStyle Style { get; set; }
            public double Brightness { get; set; }
            public double LightSpeed { get; set; }
            public double WaveLenth { get; set; }
            public byte WaveMode { get; set; }

            public byte Direction { get; set; }

            public List<ColorBall_RGB> ColorBall_RGB { get; set; }
        }
        public class ColorBall_RGB
        {
            public byte R { get; set; }
            public byte G { get; set; }
            public byte B { get; set; }
            public bool ToggleButton { get; set; }
        }

        /// <summary>
        /// Zone_Left, Zone_Middle and Zone_Right are zone style bytes that SetInitStyle passes to
        /// SetCustomize. The *_Data objects are the parameter sets placed in LED_Custom_Group slots
        /// 9 to 11. SetProfileStyle_Customize treats a null Zone_Left_Data as "no zone data at
        /// all".
        /// </summary>
        public class ZoneData
        {
            public byte Zone_Left { get; set; }
            public byte Zone_Middle { get; set; }
            public byte Zone_Right { get; set; }
            public LED_CustomData Zone_Left_Data { get; set; }
            public LED_CustomData Zone_Middle_Data { get; set; }
            public LED_CustomData Zone_Right_Data { get; set; }
        }

        public struct ColorBlock
        {
            public byte Position;
            public byte R;
            public byte G;
            public byte B;
        }

        /// <summary>
        /// One effect's parameter set. Each field maps to one byte of the 8-byte blocks in the
        /// 0x51/0x91 and 0x52/0x91 group payloads, which are laid out as speed, direction,
        /// fade-out, RGB flag, brightness, R, G, B. That byte order differs from the field order
        /// declared here.
        /// </summary>
        public class LED_Style_CustomData
        {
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
        /// A complete set of parameters for one custom group, with one LED_Style_CustomData per
        /// effect. A new instance starts with the values below, so a slot created by
        /// SetProfileStyle_Customize and not replaced later carries exactly these defaults.
        /// </summary>
        public class LED_CustomData
        {
            public LED_Style_CustomData SteadyData = new LED_Style_CustomData
            {
                Speed = 0x00,
                Dir = 0x00,
                R = 0xFF,
                G = 0x00,
                B = 0x7E,
                RGB = 0xFF,
                Brightness = 0x99,
                fadeout = 0xFF
            };
            public LED_Style_CustomData BreathData = new LED_Style_CustomData
            {
                Speed = 103,
                Dir = 0x00,
                R = 0xFF,
                G = 0x00,
                B = 0x00,
                RGB = 0xFF,
                Brightness = 0xFF,
                fadeout = 34
            };
            public LED_Style_CustomData ColorCycleData = new LED_Style_CustomData
            {
                Speed = 99,
                Dir = 0x00,
                R = 0xFF,
                G = 0xFF,
                B = 0xFF,
                RGB = 0xFF,
                Brightness = 0x4D,
                fadeout = 0xFF
            };
            public LED_Style_CustomData WaveData = new LED_Style_CustomData
            {
                Speed = 98,
                Dir = 0x00,
                R = 0xFF,
                G = 0xFF,
                B = 0xFF,
                RGB = 0xFF,
                Brightness = 0x4D,
                fadeout = 10
            };
            public LED_Style_CustomData ReactiveData = new LED_Style_CustomData
            {
                Speed = 99,
                Dir = 0x00,
                R = 0xFF,
                G = 0xFF,
                B = 0xFF,
                RGB = 0x08,
                Brightness = 0x99,
                fadeout = 0x04
            };
            public LED_Style_CustomData DanceData = new LED_Style_CustomData
            {
                Speed = 45,
                Dir = 0x80,
                R = 255,
                G = 255,
                B = 255,
                RGB = 255,
                Brightness = 255,
                fadeout = 10
            };
            public LED_Style_CustomData RadarData = new LED_Style_CustomData
            {
                Speed = 46,
                Dir = 3,
                R = 255,
                G = 255,
                B = 255,
                RGB = 1,
                Brightness = 77,
                fadeout = 20
            };
        }

        public enum Enum_Mouse_ConnectedStatus
        {
            Null,
            Wire,
            Wifi,
            BlueTooth
        }

        /// <summary>
        /// Item numbering, with Off at 0 and Radar at 7. SwitchStyleToItem and SwitchItemToStyle
        /// convert between this numbering and LED_Effect. The style cases in SwitchFadeOuttoInt,
        /// SwitchSpeedtoInt and SwitchBrightnesstoInt line up with this numbering rather than with
        /// LED_Effect.
        /// </summary>
        public enum Enum_ComboBox_LED_Style : byte
        {
            Off = 0x00,
            Steady = 0x01,
            Breath = 0x02,
            ColorCycle = 0x03,
            Wave = 0x04,
            Reactive = 0x05,
            Dance = 0x06,
            Radar = 0x07,
        }


        /// <summary>
        /// Style codes as sent at byte 5 of the 0x51/0x28 and 0x51/0x2B commands. The order Steady
        /// 0 through Reactive 6 is also the block order of the group payload, where the block for
        /// code n starts at byte 5 + 8n. Customize is 7, which SetIntoCustomize sends, and Off is
        /// 0xFE, outside the block range.
        /// </summary>
        public enum LED_Effect : byte
        {
            Steady,
            ColorCycle,
            Dance,
            Radar,
            Breath,
            Wave,
            Reactive,
            Customize,
            Off = 0xFE
        }

        /// <summary>
        /// True when either product answers the connect check with exactly 1, trying the wired ID
        /// first. Unlike Init, this does not open or store a handle.
        /// </summary>
        public bool IsDeviceConnect()
        {
            if (HID_Basic_IsDeviceConnect(VID_Mouse, PID_Mouse) == 1)
            {
                return true;
            }
            if (HID_Basic_IsDeviceConnect(VID_Mouse, PID_Mouse_Dongle) == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same check for the wired product ID only, so a dongle-only connection returns false.
        /// </summary>
        public bool IsDeviceConnect_Wired()
        {
            if (HID_Basic_IsDeviceConnect(VID_Mouse, PID_Mouse) == 1)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Opens the static handle, trying the wired product first and the dongle only when the
        /// wired attempt gives a zero handle. Returns whether either attempt gave a nonzero handle.
        /// The handle stays open until CloseDevice runs, either directly or through
        /// DisableRemoteControl.
        /// </summary>
        public bool Init()
        {

            // Set on the main window on every call, before the open result is known.
            MainData.main_window.bMouseHotkey_Device = true;

            device = HID_Basic.openMyDevice_Overlapped(VID_Mouse, PID_Mouse, 1, 0, 1);
            if (device == System.IntPtr.Zero)
            {
                device = HID_Basic.openMyDevice_Overlapped(VID_Mouse, PID_Mouse_Dongle, 1, 0, 1);
            }
            else
            {
                // Cleared only when the wired product opened. A dongle-only connection leaves the
                // flag unchanged.
                MainData.main_window.bMouseHotkey_F22_PopWindows = false;
            }
            if (device != System.IntPtr.Zero)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs a two-step exchange and returns 1 on success, 0 otherwise. It asks with command
        /// 0x0F/0x20, and if both transfers report success and reply bytes 5 to 8 are not all zero,
        /// it sends those four bytes back with command 0x0F/0x29. It opens the handle itself and
        /// calls CloseDevice at the end. A caller inside an EnableRemoteControl bracket must
        /// therefore reopen afterwards, which is why the retry loops call EnableRemoteControl right
        /// after it.
        /// </summary>
        public int GetMACNumber()
        {
            Init();
            // Both buffers are cleared so that the zero test at bytes 5 to 8 cannot pass on bytes
            // left over from an earlier command.
            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
            Array.Clear(GetFeatureData, 0, GetFeatureData.Length);

            SetFeatureData[1] = 0x0F;
            SetFeatureData[2] = 0x20;
            // c starts at 1 and is ANDed with each transfer result, so it stays 1 only when both
            // results have their lowest bit set. For example, 1 & 1 gives 1, while 1 & 1 & 0 gives
            // 0.
            int c = 1;
            c &= HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            c &= HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
            Thread.Sleep(10);
            // A reply with zero in all of bytes 5 to 8 counts as a failure even when both
            // transfers succeeded, so the second step is skipped and 0 is returned.
            if (GetFeatureData[5] == 0x00 && GetFeatureData[6] == 0x00 && GetFeatureData[7] == 0x00 && GetFeatureData[8] == 0x00)
            {
                c = 0;
            }
            if (c != 0)
            {
                // Only the command buffer is cleared here. GetFeatureData still holds the first
                // reply, which is what lets bytes 5 to 8 be copied out of it before the second
                // read overwrites it.
                Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                SetFeatureData[1] = 0x0F;
                SetFeatureData[2] = 0x29;
                SetFeatureData[5] = GetFeatureData[5];
                SetFeatureData[6] = GetFeatureData[6];
                SetFeatureData[7] = GetFeatureData[7];
                SetFeatureData[8] = GetFeatureData[8];
                // This second exchange is not folded into c, so the return value reflects only the
                // first step and the zero test.
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                Thread.Sleep(10);
            }

            CloseDevice();
            return c;
        }

        /// <summary>
        /// Resets the static handle to zero only when the close call returns exactly 1. On any
        /// other result the old handle stays stored and false is returned.
        /// </summary>
        public bool CloseDevice()
        {
            if (HID_Basic_CloseDevice(device) == 1)
            {
                device = System.IntPtr.Zero;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens the handle and sends command 0x12/0x20 until the reply echoes it, up to ten tries
        /// with Timesleep between write and read. It then builds a version string from reply bytes
        /// 11, 15 and 23 read as characters, in the form first, dot, second, third: bytes holding
        /// '1', '0' and '5' give "1.05". If no try was echoed, the string is still built from the
        /// last reply.
        /// </summary>
        public void GetFWVersion()
        {
            Init();

            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                Array.Clear(GetFeatureData, 0, GetFeatureData.Length);

                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;
                HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                Thread.Sleep(Timesleep);
                HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                if (GetFeatureData[1] == 0x12 && GetFeatureData[2] == 0x20)
                {
                    break;
                }
            }
            // Both strings are emptied before the switch. For Null or BlueTooth status both
            // therefore end up empty, and otherwise only the one for the current connection kind
            // gets text.
            Version = string.Empty;
            Version_Dongle = string.Empty;
            switch (enum_Mouse_ConnectedStatus)
            {
                case Enum_Mouse_ConnectedStatus.Null:
                    break;
                case Enum_Mouse_ConnectedStatus.Wire:
                    Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." + Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
                    break;
                case Enum_Mouse_ConnectedStatus.Wifi:
                    Version_Dongle = Convert.ToChar(GetFeatureData[11]).ToString() + "." + Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
                    break;
                case Enum_Mouse_ConnectedStatus.BlueTooth:
                    break;
            }

            CloseDevice();
        }

        /// <summary>
        /// Opens the handle through Init and sends 0x41/0x80 until it is echoed, up to ten tries.
        /// It leaves the handle open on purpose. DisableRemoteControl is the matching end of the
        /// bracket that the style and customize methods put around their exchanges.
        /// </summary>
        public void EnableRemoteControl()
        {
            Init();
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                Array.Clear(GetFeatureData, 0, GetFeatureData.Length);

                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x80;
                HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                Thread.Sleep(Timesleep);
                HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                if (GetFeatureData[1] == 0x41 && GetFeatureData[2] == 0x80)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Sends 0x41/0x00 until it is echoed, up to ten tries, then closes the handle. It does not
        /// open the handle, so it must follow EnableRemoteControl or Init. The close at the end
        /// runs even when none of the tries was echoed.
        /// </summary>
        public void DisableRemoteControl()
        {
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                Array.Clear(GetFeatureData, 0, GetFeatureData.Length);

                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x00;
                HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                Thread.Sleep(Timesleep);
                HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                if (GetFeatureData[1] == 0x41 && GetFeatureData[2] == 0x00)
                {
                    break;
                }
            }
            CloseDevice();
        }

        /// <summary>
        /// Copies the working fields into InitData and records Style in init_Style, which ends the
        /// -1 "no snapshot" state. ReSetProfileStyle calls this right after reading the device's
        /// style and parameters, so later resets can restore them without another device read.
        /// </summary>
        public void InitStyleData()
        {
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
        /// Selects the style held in the Style field with command 0x51/0x28, without sending that
        /// style's parameters. SetIntoStyle, by contrast, writes the parameters with 0x51/0x2B
        /// before selecting.
        /// </summary>
        public void SetStyle()
        {
            EnableRemoteControl();

            // Success needs the style byte echoed at byte 5 as well, so a reply that names a
            // different style counts as a failed try.
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                Array.Clear(GetFeatureData, 0, GetFeatureData.Length);

                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x28;
                SetFeatureData[5] = Style;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                Thread.Sleep(10);
                if (GetFeatureData[1] == 0x51 && GetFeatureData[2] == 0x28 && GetFeatureData[5] == Style)
                {
                    break;
                }
            }
            // Closes the handle that EnableRemoteControl opened at the start of this method.
            DisableRemoteControl();
        }

        /// <summary>
        /// Reads the active style with command 0x40/0x63 and stores reply byte 10 into Style. When
        /// a try is not echoed, it calls GetMACNumber, which ends by closing the handle, and then
        /// EnableRemoteControl to reopen it before the next try.
        /// </summary>
        public void GetCurrentStyle()
        {
            EnableRemoteControl();
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                Array.Clear(GetFeatureData, 0, GetFeatureData.Length);

                SetFeatureData[1] = 0x40;
                SetFeatureData[2] = 0x63;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                Thread.Sleep(10);
                if (GetFeatureData[1] == 0x40 && GetFeatureData[2] == 0x63)
                {
                    break;
                }
                // GetMACNumber closes the handle, so this EnableRemoteControl call must come next
                // or the following try would write to a closed handle.
                GetMACNumber();
                EnableRemoteControl();
            }
            // If all ten tries fail, GetFeatureData here holds the reply left by the
            // EnableRemoteControl call at the end of the last try, because that call clears and
            // refills the same buffer.
            Style = GetFeatureData[10];
            DisableRemoteControl();
        }


        /// <summary>
        /// Asks with command 0x52/0x2B for the stored parameters of the given style, recovering
        /// between tries the same way as GetCurrentStyle. The parameter shadows the Style field, so
        /// this.Style is used to assign the field.
        /// </summary>
        public void GetStyle(byte Style)
        {
            EnableRemoteControl();
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                Array.Clear(GetFeatureData, 0, GetFeatureData.Length);

                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x2B;
                SetFeatureData[5] = Style;
                HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                Thread.Sleep(Timesleep);
                HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                if (GetFeatureData[1] == 0x52 && GetFeatureData[2] == 0x2B)
                {
                    break;
                }
                GetMACNumber();
                EnableRemoteControl();
            }
            // Reply bytes 5 to 13 are style, speed, direction, fade-out, RGB flag, brightness, R,
            // G and B, the same layout that SetIntoStyle writes with 0x51/0x2B.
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
        /// Builds the fields from the stored part item and the Multimedia fade-out and direction
        /// values without talking to the device. Style must be an LED_Effect code, because the
        /// SwitchInto... tables are keyed that way. Speed[1] and Brightness[1] are used as slider
        /// levels. RGB mode maps to the flag 0x08 for Reactive and 0x01 for the other styles, as in
        /// SetColor.
        /// </summary>
        public void GetProfileStyle(int PartItem, byte Style)
        {
            // These are levels, not raw bytes. For example, with Style Breath (4) and Speed[1] of
            // 2, SwitchInttoSpeed gives 103.
            int speed = MainData.List_PartItem[PartItem].Speed[1];
            int brightness = MainData.List_PartItem[PartItem].Brightness[1];
            // Fade-out comes from the shared Multimedia level, not from the part item.
            // SwitchInttoFadeOut uses it only for Radar; every other style gets 10.
            int fadeout = Multimedia.VERSA_WIRELESS_MLG_EDITION_Fadeout;
            this.Style = Style;
            Speed = SwitchInttoSpeed(Style, speed);
            // Direction also comes from the Multimedia value, truncated to its low byte by the
            // cast.
            Direction = (byte)Multimedia.VERSA_WIRELESS_MLG_EDITION_Direction;
            FadeOutSpeed = SwitchInttoFadeOut(Style, fadeout);
            if (MainData.List_PartItem[PartItem].RGBMode)
            {
                Color_RGB = (byte)(Style == 0x06 ? 0x08 : 0x01);
            }
            else
            {
                Color_RGB = 0x00;
            }
            // For Off (0xFE) and Customize (7) the lookups fall through to their defaults, so
            // Speed and Brightness become 0 and FadeOutSpeed becomes 10. SetIntoStyle later raises
            // a brightness of 0 to 51.
            Brightness = SwitchInttoBright(Style, brightness);
            Color_R = MainData.List_PartItem[PartItem].RGBValue[0];
            Color_G = MainData.List_PartItem[PartItem].RGBValue[1];
            Color_B = MainData.List_PartItem[PartItem].RGBValue[2];
        }

        /// <summary>
        /// Sends 0x50/0x55 up to ten times, waiting 100 ms after each read. It neither opens nor
        /// closes the handle, so it must run inside an open bracket, as it does when
        /// SetIntoCustomize is called with bSave set.
        /// </summary>
        public void Save()
        {
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                Array.Clear(GetFeatureData, 0, GetFeatureData.Length);

                SetFeatureData[1] = 0x50;
                SetFeatureData[2] = 0x55;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                Thread.Sleep(100);
                if (GetFeatureData[1] == 0x50 && GetFeatureData[2] == 0x55)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Writes the working fields as the parameters of the given style with 0x51/0x2B, then
        /// selects that style with 0x51/0x28, retrying each step up to ten times. Finally it stores
        /// reply byte 5 in Style and closes the bracket. The parameters are sent before the select,
        /// so the style is selected only after its values have been written.
        /// </summary>
        public void SetIntoStyle(byte style)
        {
            EnableRemoteControl();
            // A brightness of 0 is replaced by 51 in the field itself, so the change persists
            // after the call. This also covers the 0 that the lookups return for Off, Customize or
            // an unmapped level.
            if (Brightness == 0)
            {
                Brightness = 51;
            }

            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                Array.Clear(GetFeatureData, 0, GetFeatureData.Length);

                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x2B;
                // Bytes 5 to 13 carry style, speed, direction, fade-out, RGB flag, brightness and
                // R, G, B, the layout that GetStyle reads back.
                SetFeatureData[5] = style;
                SetFeatureData[6] = Speed;
                SetFeatureData[7] = Direction;
                SetFeatureData[8] = FadeOutSpeed;
                SetFeatureData[9] = Color_RGB;
                SetFeatureData[10] = Brightness;
                SetFeatureData[11] = Color_R;
                SetFeatureData[12] = Color_G;
                SetFeatureData[13] = Color_B;
                HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                Thread.Sleep(10);
                HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                // The parameter step checks only the echoed command bytes, not the payload.
                if (GetFeatureData[1] == 0x51 && GetFeatureData[2] == 0x2B)
                {
                    break;
                }
            }
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                Array.Clear(GetFeatureData, 0, GetFeatureData.Length);

                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x28;
                SetFeatureData[5] = style;
                HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                Thread.Sleep(10);
                HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                // The select step also requires the echoed style byte to match the requested one.
                if (GetFeatureData[1] == 0x51 && GetFeatureData[2] == 0x28 && GetFeatureData[5] == style)
                {
                    break;
                }
            }
            // Equals the requested style when the select succeeded. After ten failed tries it is
            // whatever byte 5 of the last reply held.
            Style = GetFeatureData[5];
            DisableRemoteControl();
        }
        /// <summary>
        /// Sends code 0xFE together with the current speed, colors and other fields. A brightness
        /// of 0 is still raised to 51 by SetIntoStyle.
        /// </summary>
        public void SetLED_Off()
        {
            Style = Convert.ToByte(LED_Effect.Off);

            SetIntoStyle(Style);
        }

        /// <summary>
        /// Sets Color_RGB to 0xFF and keeps the current Speed, Direction and FadeOutSpeed, which
        /// SetIntoStyle sends unchanged alongside the color and brightness.
        /// </summary>
        public void SetLED_Steady(byte Brightness, byte R, byte G, byte B)
        {
            // Set Color and brightness
            Style = Convert.ToByte(LED_Effect.Steady);
            this.Brightness = Brightness;
            Color_RGB = 0xFF;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Sets speed, brightness and color with the RGB flag at 0xFF. Direction and FadeOutSpeed
        /// keep their current values.
        /// </summary>
        public void SetLED_Breath(byte Speed, byte Brightness, byte R, byte G, byte B)
        {
            // Set Color and brightness
            Style = Convert.ToByte(LED_Effect.Breath);
            this.Speed = Speed;
            this.Brightness = Brightness;
            Color_RGB = 0xFF;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Fade-out is forced to 10 here, so any FadeOutSpeed set earlier is replaced.
        /// </summary>
        public void SetLED_ColorCycle(byte Speed, byte Brightness, byte R, byte G, byte B)
        {
            // Set Color and brightness
            Style = Convert.ToByte(LED_Effect.ColorCycle);
            this.Speed = Speed;
            this.Brightness = Brightness;
            Color_RGB = 0xFF;
            FadeOutSpeed = 10;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);


        }

        /// <summary>
        /// Takes direction from the caller, forces fade-out to 10 and sets the RGB flag to 0xFF.
        /// </summary>
        public void SetLED_Wave(byte Speed, byte Dir, byte Brightness, byte R, byte G, byte B)
        {
            Style = Convert.ToByte(LED_Effect.Wave);
            this.Speed = Speed;
            Direction = Dir;
            this.Brightness = Brightness;
            FadeOutSpeed = 10;
            Color_RGB = 0xFF;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Reactive always sends fade-out 16, replacing any FadeOutSpeed chosen by SetFadeOut.
        /// Direction follows the RGB flag: it is 0x80 when RGBColor is 0x01 or 0x08 and 0x00
        /// otherwise, the same rule SetColor applies for Reactive.
        /// </summary>
        public void SetLED_Reactive(byte Speed, byte RGBColor, byte Brightness, byte R, byte G, byte B)
        {
            Style = Convert.ToByte(LED_Effect.Reactive);
            this.Speed = Speed;
            this.Brightness = Brightness;
            FadeOutSpeed = 16;
            if ((RGBColor == 0x01) || (RGBColor == 0x08))
            {
                Direction = 0x80;
            }
            else
            {
                Direction = 0x00;
            }
            Color_RGB = RGBColor;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Dance fixes the RGB flag at 0xFF, direction at 0x80 and fade-out at 10, replacing any
        /// FadeOutSpeed set by SetFadeOut. The color fields are left as they are and sent
        /// unchanged.
        /// </summary>
        public void SetLED_Dance(byte Speed, byte Brightness)
        {
            // Set Color and brightness
            Style = Convert.ToByte(LED_Effect.Dance);
            Color_RGB = 0xFF;
            this.Speed = Speed;
            Direction = 0x80;
            this.Brightness = Brightness;
            FadeOutSpeed = 10;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Radar is the only preset that takes fade-out, direction and the RGB flag from the caller
        /// instead of fixing them.
        /// </summary>
        public void SetLED_Radar(byte Speed, byte Dir, byte Brightness, byte fadeout, byte RGBColor, byte R, byte G, byte B)
        {
            // Set Color and brightness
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
        /// Dispatches on an LED_Effect code to the matching SetLED_* call, feeding it the current
        /// working fields. Those fields must already hold the wanted values, as ReSetProfileStyle
        /// arranges before calling this. A code that is not listed does nothing and sends nothing.
        /// </summary>
        public void SetInitStyle(byte Style)
        {
            switch (Style)
            {
                case (byte)LED_Effect.Off:
                    SetLED_Off();
                    break;
                case (byte)LED_Effect.Steady:
                    // Each branch passes the current fields back into its setter. The setter
                    // applies that style's fixed values, such as Color_RGB 0xFF or fade-out 10,
                    // and then calls SetIntoStyle.
                    SetLED_Steady(Brightness, Color_R, Color_G, Color_B);
                    break;
                case (byte)LED_Effect.Breath:
                    SetLED_Breath(Speed, Brightness, Color_R, Color_G, Color_B);
                    break;
                case (byte)LED_Effect.ColorCycle:
                    SetLED_ColorCycle(Speed, Brightness, Color_R, Color_G, Color_B);
                    break;
                case (byte)LED_Effect.Wave:
                    SetLED_Wave(Speed, Direction, Brightness, Color_R, Color_G, Color_B);
                    break;
                case (byte)LED_Effect.Reactive:
                    SetLED_Reactive(Speed, Color_RGB, Brightness, Color_R, Color_G, Color_B);
                    break;
                case (byte)LED_Effect.Dance:
                    SetLED_Dance(Speed, Brightness);
                    break;
                case (byte)LED_Effect.Radar:
                    SetLED_Radar(Speed, Direction, Brightness, FadeOutSpeed, Color_RGB, Color_R, Color_G, Color_B);
                    break;
                case (byte)LED_Effect.Customize:
                    // The Customize branch brackets its own exchange. It writes the zone map taken
                    // from List_ZoneData and then selects style 7, without re-sending the
                    // per-group parameter blocks.
                    EnableRemoteControl();
                    // The group base is (CurrentProfileIndex - 1) * 3; for profile 2 that gives 3.
                    // The byte cast is unchecked, so a profile index of 0 would wrap -3 to 253.
                    SetCustomize(Class_VERSA_WIRELESS_MLG_EDITION.List_ZoneData.Zone_Middle, Class_VERSA_WIRELESS_MLG_EDITION.List_ZoneData.Zone_Left, Class_VERSA_WIRELESS_MLG_EDITION.List_ZoneData.Zone_Right, (byte)(((MainData.main_window.CurrentProfileIndex - 1) * 3)));
                    // SetIntoCustomize does not open the handle and relies on the
                    // EnableRemoteControl call just above.
                    SetIntoCustomize();
                    DisableRemoteControl();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Turns a speed level of 1 to 3 into the raw Speed byte for the current Style. Off,
        /// Steady, Customize and any level outside 1 to 3 leave Speed unchanged. Only the field
        /// changes; nothing is sent until SetIntoStyle or SetInitStyle runs.
        /// </summary>
        public void SetSpeed(int Speed)
        {
            switch (Style)
            {
                case (byte)LED_Effect.Off:
                    break;
                case (byte)LED_Effect.Breath:
                    switch (Speed)
                    {
                        case 1:
                            this.Speed = 99;
                            break;
                        case 2:
                            this.Speed = 103;
                            break;
                        case 3:
                            this.Speed = 111;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Reactive:
                    switch (Speed)
                    {
                        case 1:
                            this.Speed = 97;
                            break;
                        case 2:
                            this.Speed = 99;
                            break;
                        case 3:
                            this.Speed = 101;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.ColorCycle://ColorCycle
                    switch (Speed)
                    {
                        case 1:
                            this.Speed = 96;
                            break;
                        case 2:
                            this.Speed = 99;
                            break;
                        case 3:
                            this.Speed = 102;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Wave://Wave
                    switch (Speed)
                    {
                        case 1:
                            this.Speed = 96;
                            break;
                        case 2:
                            this.Speed = 98;
                            break;
                        case 3:
                            this.Speed = 100;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Radar:
                    // Radar's speed byte also depends on the fade-out slider on the main window.
                    // For example, fade level 2 with speed level 3 gives 50. The slider value is
                    // rounded by Convert.ToInt32, and a fade level outside 1 to 3 leaves Speed
                    // unchanged.
                    switch (Convert.ToInt32(MainData.main_window.Slider_FadeOut._slider.Value))
                    {
                        case 1:
                            if (Speed == 1)
                            {
                                this.Speed = 36;
                            }
                            else if (Speed == 2)
                            {
                                this.Speed = 42;
                            }
                            else if (Speed == 3)
                            {
                                this.Speed = 52;
                            }
                            break;
                        case 2:
                            if (Speed == 1)
                            {
                                this.Speed = 40;
                            }
                            else if (Speed == 2)
                            {
                                this.Speed = 46;
                            }
                            else if (Speed == 3)
                            {
                                this.Speed = 50;
                            }

                            break;
                        case 3:
                            switch (Speed)
                            {
                                case 1:
                                    this.Speed = 48;
                                    break;
                                case 2:
                                    this.Speed = 54;
                                    break;
                                case 3:
                                    this.Speed = 60;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Dance:
                    switch (Speed)
                    {
                        case 1:
                            this.Speed = 36;
                            break;
                        case 2:
                            this.Speed = 45;
                            break;
                        case 3:
                            this.Speed = 54;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps a level of 1 to 5 onto the raw Brightness byte for the current Style. ColorCycle,
        /// Wave and Radar use the lower scale 26, 51, 76, 106, 128, while Steady, Breath, Reactive
        /// and Dance step by 51 up to 255. Off and out-of-range levels leave the field unchanged.
        /// </summary>
        public void SetBrightness(int Brightness)
        {
            switch (Style)
            {
                case (byte)LED_Effect.Off:
                    break;
                case (byte)LED_Effect.ColorCycle:
                    switch (Brightness)
                    {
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
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Wave:
                    switch (Brightness)
                    {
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
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Radar:
                    switch (Brightness)
                    {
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
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Steady:
                    switch (Brightness)
                    {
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
                            this.Brightness = 255;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Breath:
                    switch (Brightness)
                    {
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
                            this.Brightness = 255;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Reactive:
                    switch (Brightness)
                    {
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
                            this.Brightness = 255;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Dance:
                    switch (Brightness)
                    {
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
                            this.Brightness = 255;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets FadeOutSpeed from a level of 1 to 3. Off, Steady, ColorCycle, Breath and Wave
        /// always get 10 whatever the level. Dance maps levels 1, 2, 3 to 64, 32, 16, and Reactive
        /// maps them to 4, 8, 16.
        /// </summary>
        public void SetFadeOut(int FadeOut)
        {
            switch (Style)
            {
                case (byte)LED_Effect.Off:
                    FadeOutSpeed = 10;
                    break;
                case (byte)LED_Effect.Steady:
                    FadeOutSpeed = 10;
                    break;
                case (byte)LED_Effect.ColorCycle:
                    FadeOutSpeed = 10;
                    break;
                case (byte)LED_Effect.Breath:
                    FadeOutSpeed = 10;
                    break;
                case (byte)LED_Effect.Wave:
                    FadeOutSpeed = 10;
                    break;
                case (byte)LED_Effect.Dance:
                    switch (FadeOut)
                    {
                        case 1:
                            FadeOutSpeed = 64;
                            break;
                        case 2:
                            FadeOutSpeed = 32;
                            break;
                        case 3:
                            FadeOutSpeed = 16;
                            break;
                        default:
                            break;
                    }
                    break;
                // For Radar, the fade level also rewrites Speed from the main window's speed
                // slider, because each fade level has its own Radar speed bytes. For example, fade
                // level 2 with speed slider 3 gives FadeOutSpeed 20 and Speed 40. A slider value
                // outside 1 to 3 leaves Speed as it was.
                case (byte)LED_Effect.Radar:
                    switch (FadeOut)
                    {
                        case 1:
                            FadeOutSpeed = 30;
                            switch (Convert.ToInt32(MainData.main_window.Slider_Speed._slider.Value))
                            {
                                case 1:
                                    this.Speed = 52;
                                    break;
                                case 2:
                                    this.Speed = 42;
                                    break;
                                case 3:
                                    this.Speed = 36;
                                    break;
                            }
                            break;
                        case 2:
                            FadeOutSpeed = 20;
                            switch (Convert.ToInt32(MainData.main_window.Slider_Speed._slider.Value))
                            {
                                case 1:
                                    this.Speed = 50;
                                    break;
                                case 2:
                                    this.Speed = 46;
                                    break;
                                case 3:
                                    this.Speed = 40;
                                    break;
                            }
                            break;
                        case 3:
                            FadeOutSpeed = 10;
                            switch (Convert.ToInt32(MainData.main_window.Slider_Speed._slider.Value))
                            {
                                case 1:
                                    this.Speed = 60;
                                    break;
                                case 2:
                                    this.Speed = 54;
                                    break;
                                case 3:
                                    this.Speed = 48;
                                    break;
                            }
                            break;

                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Reactive:
                    switch (FadeOut)
                    {
                        case 1:
                            FadeOutSpeed = 4;
                            break;
                        case 2:
                            FadeOutSpeed = 8;
                            break;
                        case 3:
                            FadeOutSpeed = 16;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Stores the color and sets the RGB flag from bColorRGB. When the flag is set, the value
        /// is 0x08 for Reactive (code 0x06) and 0x01 for other styles; when it is clear, the value
        /// is 0x00. Only for Reactive does Direction also change, to 0x80 or 0x00. Style must
        /// already be set.
        /// </summary>
        public void SetColor(byte ColorR, byte ColorG, byte ColorB)
        {
            if (bColorRGB)
            {
                if (Style == 0x06)
                {
                    Color_RGB = 0x08;
                    Direction = 0x80;
                }
                else
                {
                    Color_RGB = 0x01;
                }

            }
            else
            {
                if (Style == 0x06)
                {
                    Color_RGB = 0x00;
                    Direction = 0x00;
                }
                else
                {
                    Color_RGB = 0x00;
                }

            }
            Color_R = ColorR;
            Color_G = ColorG;
            Color_B = ColorB;
        }


        /// <summary>
        /// Reapplies the lighting for the current profile. With no profile selected (index 0) or no
        /// part item for DeviceID it returns without sending anything. If the profile has no entry
        /// for this device, the device's own style is read once and snapshotted, or the snapshot is
        /// restored. If it has an entry, the selected style's saved data is loaded and converted
        /// into fields. Every path that reaches the end sends the result through SetInitStyle, and
        /// any exception is logged rather than rethrown.
        /// </summary>
        public void ReSetProfileStyle()
        {
            try
            {
                int style_index = -1;
                int style_selectindex = -1;
                int device_index = -1;
                int part_index = -1;
                part_index = MainData.List_PartItem.FindIndex(x => x.MainDevice == DeviceID);

                // Profile indexes are 1-based here: index 0 means no profile, and profile n lives
                // at ProfileData[n - 1].
                if (MainData.main_window.CurrentProfileIndex == 0)
                {
                    return;
                }
                if (part_index == -1)
                {
                    return;
                }

                // A null DeviceData list is treated the same as a list that has no entry for this
                // device.
                if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData == null)
                {
                    device_index = -1;
                }
                else
                {
                    device_index = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DeviceID));
                }

                if (device_index.Equals(-1))
                {
                    // First time only: read the active style and then its parameters from the
                    // device, and keep them as the snapshot. Later calls reuse the snapshot and do
                    // not touch the device until SetInitStyle runs.
                    if (init_Style == -1)
                    {
                        GetCurrentStyle();
                        GetStyle(this.Style);
                        InitStyleData();
                    }
                    else
                    {
                        Speed = InitData.Speed;
                        Direction = InitData.Dir;
                        FadeOutSpeed = InitData.fadeout;
                        Color_RGB = InitData.RGB;
                        Brightness = InitData.Brightness;
                        Color_R = InitData.R;
                        Color_G = InitData.G;
                        Color_B = InitData.B;
                        this.Style = (byte)init_Style;
                        // The per-key modified flag is cleared only on this restore path.
                        DataCenter.bModified_PerKey = false;
                    }
                }
                else
                {
                    // StyleSelectIndex is an item number, from Off 0 up to Customize 8. It is
                    // matched against each StyleData entry's StyleIndex, and SwitchItemToStyle
                    // converts the same number below.
                    style_selectindex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[device_index].StyleSelectIndex;
                    style_index = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[device_index].StyleData.FindIndex(x => x.StyleIndex.Equals(style_selectindex));

                    if (style_index.Equals(-1))
                    {
                        // The profile has no saved data for the selected item, so this falls back
                        // to the device's current style and parameters without updating the
                        // snapshot.
                        GetCurrentStyle();
                        GetStyle(this.Style);
                    }
                    else
                    {
                        // Runs before GetProfileStyle, which then reads Speed[1], Brightness[1],
                        // RGBMode and RGBValue from the same part item.
                        MainData.main_window.profileFunction.LoadProfileData(part_index, MainData.main_window.CurrentProfileIndex - 1, device_index, style_index);
                        // For example, saved item 2 becomes LED_Effect.Breath, code 4, which is
                        // the numbering the SwitchInto* tables in GetProfileStyle expect.
                        Style = SwitchItemToStyle((byte)style_selectindex);
                        GetProfileStyle(part_index, Style);
                        Class_INI ini_ProfileInfo = new Class_INI("ProfileInfo.cfg");

                        // The per-key UI is locked only when the stored per-key index (read with
                        // "-1" as its fallback) is not "-1" and differs from the current profile
                        // index.
                        if (MainData.main_window.CurrentProfileIndex.ToString() != ini_ProfileInfo.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") && ini_ProfileInfo.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1" && MainData.main_window.CurrentProfileIndex != 0)
                        {
                            MainData.main_window.PerKey_UI_Lock();
                        }
                    }
                }
                // SetInitStyle dispatches on LED_Effect codes, so a Style outside those codes
                // reaches this call but sends nothing.
                SetInitStyle(Style);
            }
            catch
            {
                // Fields changed before an exception keep their new values, and the handle may be
                // left as the failing call left it.
                MainData.LogMessage.WriteErrLog("-VERSA_WIRELESS_MLG_EDITION ReSetProfileStyle Fail");
            }
        }

        /// <summary>
        /// Selects the Customize style with command 0x51/0x28 and saves when bSave is true. It does
        /// not open the handle, so it must run inside an EnableRemoteControl/DisableRemoteControl
        /// bracket, as in SetInitStyle. A try that is not echoed runs GetMACNumber and
        /// EnableRemoteControl, which closes and reopens the handle.
        /// </summary>
        public void SetIntoCustomize(bool bSave = false)
        {

            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                Array.Clear(GetFeatureData, 0, GetFeatureData.Length);

                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x28;
                // 0x07 is the LED_Effect.Customize code.
                SetFeatureData[5] = 0x07;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                Thread.Sleep(10);
                if (GetFeatureData[1] == 0x51 && GetFeatureData[2] == 0x28)
                {
                    break;
                }
                GetMACNumber();
                EnableRemoteControl();
            }
            // The save runs inside the same open bracket, after the select loop has finished.
            if (bSave)
            {
                Save();
            }
        }
        /// <summary>
        /// Writes the zone map with command 0x51/0x91 and 0xFF in byte 3; SetLED_Customize_Data
        /// puts a group number in that byte instead. The payload is style/group byte pairs: one
        /// pair for the middle zone with Group + 1, four for the left zone with Group, and four for
        /// the right zone with Group + 2. With Group 3, middle uses group 4, left uses 3 and right
        /// uses 5. It is sent once without retry and needs the handle already open.
        /// </summary>
        public void SetCustomize(byte middle, byte left, byte right, byte Group)
        {
            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
            Array.Clear(GetFeatureData, 0, GetFeatureData.Length);

            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x91;
            SetFeatureData[3] = 0xFF;
            SetFeatureData[5] = middle; ;//Zone Middle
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
            // The zone fields are recorded before the write, so they change even if the device
            // does not accept it.
            LED_Zone_Middle = middle;
            LED_Zone_Left = left;
            LED_Zone_Right = right;
            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
            Thread.Sleep(10);
        }

        /// <summary>
        /// Reads the zone map with command 0x52/0x91 and 0xFF in byte 3. It converts bytes 5, 7 and
        /// 15, the first style byte of the middle, left and right sections as SetCustomize lays
        /// them out, from LED_Effect codes into per-zone item numbers 0 to 6.
        /// </summary>
        public void GetCustomize()
        {

            EnableRemoteControl();
            // Unlike most loops, this one has no wait between write and read.
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                Array.Clear(GetFeatureData, 0, GetFeatureData.Length);

                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x91;
                SetFeatureData[3] = 0xFF;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                if (GetFeatureData[1] == 0x52 && GetFeatureData[2] == 0x91)
                {
                    break;
                }
                GetMACNumber();
                EnableRemoteControl();
            }
            // CustomizeStyleToItem passes unknown bytes through unchanged, so a zone byte that is
            // not an effect code is stored as is.
            LED_Zone_Middle_Style = CustomizeStyleToItem(GetFeatureData[5]);
            LED_Zone_Left_Style = CustomizeStyleToItem(GetFeatureData[7]);
            LED_Zone_Right_Style = CustomizeStyleToItem(GetFeatureData[15]);
            Thread.Sleep(10);
            DisableRemoteControl();
        }

        /// <summary>
        /// Writes one group's full parameter set with command 0x51/0x91 and the group number in
        /// byte 3, and needs the handle already open. From byte 5 on, the payload holds seven
        /// 8-byte blocks in LED_Effect order: Steady, ColorCycle, Dance, Radar, Breath, Wave,
        /// Reactive. Each block is speed, direction, fade-out, RGB flag, brightness, R, G, B, and
        /// the block for code n starts at 5 + 8n, so Radar (3) starts at 29. Several bytes are
        /// fixed rather than taken from data.
        /// </summary>
        public void SetLED_Customize_Data(byte Group, LED_CustomData data)
        {
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, SetFeatureData.Length);

                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x91;
                SetFeatureData[3] = Group;
                // Steady block: speed and direction are sent as 0 and fade-out and RGB flag as
                // 0xFF, whatever SteadyData holds. Only brightness and color come from data.
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0xFF;
                SetFeatureData[8] = 0xFF;
                SetFeatureData[9] = data.SteadyData.Brightness;
                SetFeatureData[10] = data.SteadyData.R;
                SetFeatureData[11] = data.SteadyData.G;
                SetFeatureData[12] = data.SteadyData.B;
                // ColorCycle block: only speed and brightness come from data. Direction is 0,
                // fade-out and RGB flag are 0xFF, and the color is fixed at 255, 255, 255.
                SetFeatureData[13] = data.ColorCycleData.Speed;
                SetFeatureData[14] = 0x00;
                SetFeatureData[15] = 0xFF;
                SetFeatureData[16] = 0xFF;
                SetFeatureData[17] = data.ColorCycleData.Brightness;
                SetFeatureData[18] = 255;
                SetFeatureData[19] = 255;
                SetFeatureData[20] = 255;
                // Dance block: only speed and brightness come from data. Direction 0x80, fade-out
                // 10, RGB flag 255 and a 255, 255, 255 color are fixed, matching what SetLED_Dance
                // sends.
                SetFeatureData[21] = data.DanceData.Speed;
                SetFeatureData[22] = 0x80;
                SetFeatureData[23] = 10;
                SetFeatureData[24] = 255;
                SetFeatureData[25] = data.DanceData.Brightness;
                SetFeatureData[26] = 255;
                SetFeatureData[27] = 255;
                SetFeatureData[28] = 255;
                // The Radar block is the only one sent entirely from data, including its RGB flag.
                SetFeatureData[29] = data.RadarData.Speed;
                SetFeatureData[30] = data.RadarData.Dir;
                SetFeatureData[31] = data.RadarData.fadeout;
                SetFeatureData[32] = data.RadarData.RGB;
                SetFeatureData[33] = data.RadarData.Brightness;
                SetFeatureData[34] = data.RadarData.R;
                SetFeatureData[35] = data.RadarData.G;
                SetFeatureData[36] = data.RadarData.B;
                // Breath block: direction 0, fade-out 0x22 and RGB flag 255 are fixed. Speed,
                // brightness and color come from data.
                SetFeatureData[37] = data.BreathData.Speed;
                SetFeatureData[38] = 0x00;
                SetFeatureData[39] = 0x22;
                SetFeatureData[40] = 255;
                SetFeatureData[41] = data.BreathData.Brightness;
                SetFeatureData[42] = data.BreathData.R;
                SetFeatureData[43] = data.BreathData.G;
                SetFeatureData[44] = data.BreathData.B;
                // Wave block: speed, direction, fade-out and brightness come from data. The RGB
                // flag 255 and the color 0, 0, 0 are fixed.
                SetFeatureData[45] = data.WaveData.Speed;
                SetFeatureData[46] = data.WaveData.Dir;
                SetFeatureData[47] = data.WaveData.fadeout;
                SetFeatureData[48] = 255;
                SetFeatureData[49] = data.WaveData.Brightness;
                SetFeatureData[50] = 0;
                SetFeatureData[51] = 0;
                SetFeatureData[52] = 0;
                // Reactive block: fade-out is fixed at 0x04, and the rest, including direction and
                // RGB flag, comes from data.
                SetFeatureData[53] = data.ReactiveData.Speed;
                SetFeatureData[54] = data.ReactiveData.Dir;
                SetFeatureData[55] = 0x04;
                SetFeatureData[56] = data.ReactiveData.RGB;
                SetFeatureData[57] = data.ReactiveData.Brightness;
                SetFeatureData[58] = data.ReactiveData.R;
                SetFeatureData[59] = data.ReactiveData.G;
                SetFeatureData[60] = data.ReactiveData.B;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                // Only the echoed command bytes are checked, and the 10 ms wait runs only after a
                // failed try.
                if (GetFeatureData[1] == 0x51 && GetFeatureData[2] == 0x91)
                {
                    break;
                }
                Thread.Sleep(10);
            }
        }
        /// <summary>
        /// Reads one group's parameter set with command 0x52/0x91 and the group in byte 3, sent
        /// once without retry, and unpacks the same 8-byte block layout into
        /// LED_Custom_Group[Group]. The slot must already exist and Group must be below 12. The
        /// handle must be open.
        /// </summary>
        public void GetLED_Customize_Data(byte Group)
        {
            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);

            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x91;
            SetFeatureData[3] = Group;
            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
            Thread.Sleep(10);

            // The RGB byte of each block is skipped except for Radar and Reactive, so the other
            // effects keep the RGB values they already had in the slot.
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
        /// Updates only the stored group data, not the device. style is an LED_Effect code. Steady,
        /// Breath, Reactive and Radar take the color, while ColorCycle (1), Dance (2) and Wave (5)
        /// are ignored. For Reactive, b_RGB sets Dir to 0x80 or 0x00; for Radar, it sets RGB to
        /// 0x01 or 0x00. The change reaches the device only through a later SetLED_Customize_Data.
        /// </summary>
        public void SetLED_Customize_Color_Data(byte Group, int style, byte R, byte G, byte B, bool b_RGB)
        {
            switch (style)
            {
                case 0:
                    LED_Custom_Group[Group].SteadyData.R = R;
                    LED_Custom_Group[Group].SteadyData.G = G;
                    LED_Custom_Group[Group].SteadyData.B = B;
                    break;
                case 4:
                    LED_Custom_Group[Group].BreathData.R = R;
                    LED_Custom_Group[Group].BreathData.G = G;
                    LED_Custom_Group[Group].BreathData.B = B;
                    break;
                case 6:
                    LED_Custom_Group[Group].ReactiveData.R = R;
                    LED_Custom_Group[Group].ReactiveData.G = G;
                    LED_Custom_Group[Group].ReactiveData.B = B;
                    if (b_RGB)
                    {
                        LED_Custom_Group[Group].ReactiveData.Dir = 0x80;
                    }
                    else
                    {
                        LED_Custom_Group[Group].ReactiveData.Dir = 0x00;
                    }
                    break;
                case 3:
                    LED_Custom_Group[Group].RadarData.R = R;
                    LED_Custom_Group[Group].RadarData.G = G;
                    LED_Custom_Group[Group].RadarData.B = B;
                    if (b_RGB)
                    {
                        LED_Custom_Group[Group].RadarData.RGB = 0x01;
                    }
                    else
                    {
                        LED_Custom_Group[Group].RadarData.RGB = 0x00;
                    }
                    break;
                case 1:
                    break;
                case 2:
                    break;
                case 5:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Applies the same RGB switch as SetLED_Customize_Color_Data without touching the color,
        /// so only Reactive (6) and Radar (3) change.
        /// </summary>
        public void SetLED_Customize_RGB_Data(byte Group, int style, bool b_RGB)
        {
            switch (style)
            {
                case 0:
                    break;
                case 4:
                    break;
                case 6:

                    if (b_RGB)
                    {
                        LED_Custom_Group[Group].ReactiveData.Dir = 0x80;
                    }
                    else
                    {
                        LED_Custom_Group[Group].ReactiveData.Dir = 0x00;
                    }
                    break;
                case 3:

                    if (b_RGB)
                    {
                        LED_Custom_Group[Group].RadarData.RGB = 0x01;
                    }
                    else
                    {
                        LED_Custom_Group[Group].RadarData.RGB = 0x00;
                    }
                    break;
                case 1:
                    break;
                case 2:
                    break;
                case 5:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only Radar's fade-out is stored per group: levels 1, 2, 3 give 30, 20, 10, and other
        /// levels change nothing. Call this before SetLED_Customize_Speed_Data for Radar, which
        /// picks its speed table from this stored value.
        /// </summary>
        public void SetLED_Customize_FadeOut_Data(byte Group, int FadeOut)
        {
            switch (FadeOut)
            {
                case 1:
                    LED_Custom_Group[Group].RadarData.fadeout = 30;
                    break;
                case 2:
                    LED_Custom_Group[Group].RadarData.fadeout = 20;
                    break;
                case 3:
                    LED_Custom_Group[Group].RadarData.fadeout = 10;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Turns a speed level into the group's raw speed byte for the LED_Effect code given as
        /// Style. The level ranges differ: Dance 1 to 5, Breath and ColorCycle 1 to 15, Wave 1 to
        /// 6, Reactive 1 to 8, Radar 1 to 3. Steady and out-of-range levels change nothing. Every
        /// Wave level also sets fade-out to 10.
        /// </summary>
        public void SetLED_Customize_Speed_Data(byte Group, int Speed, int Style)
        {
            switch (Style)
            {
                case 0:
                    break;
                case 2:
                    switch (Speed)
                    {
                        case 5:
                            LED_Custom_Group[Group].DanceData.Speed = 64;
                            break;
                        case 4:
                            LED_Custom_Group[Group].DanceData.Speed = 50;
                            break;
                        case 3:
                            LED_Custom_Group[Group].DanceData.Speed = 36;
                            break;
                        case 2:
                            LED_Custom_Group[Group].DanceData.Speed = 22;
                            break;
                        case 1:
                            LED_Custom_Group[Group].DanceData.Speed = 8;
                            break;
                        default:
                            break;
                    }
                    break;
                case 4://Breath
                    switch (Speed)
                    {
                        case 15:
                            LED_Custom_Group[Group].BreathData.Speed = 126;
                            break;
                        case 14:
                            LED_Custom_Group[Group].BreathData.Speed = 124;
                            break;
                        case 13:
                            LED_Custom_Group[Group].BreathData.Speed = 122;
                            break;
                        case 12:
                            LED_Custom_Group[Group].BreathData.Speed = 120;
                            break;
                        case 11:
                            LED_Custom_Group[Group].BreathData.Speed = 118;
                            break;
                        case 10:
                            LED_Custom_Group[Group].BreathData.Speed = 116;
                            break;
                        case 9:
                            LED_Custom_Group[Group].BreathData.Speed = 114;
                            break;
                        case 8:
                            LED_Custom_Group[Group].BreathData.Speed = 112;
                            break;
                        case 7:
                            LED_Custom_Group[Group].BreathData.Speed = 110;
                            break;
                        case 6:
                            LED_Custom_Group[Group].BreathData.Speed = 108;
                            break;
                        case 5:
                            LED_Custom_Group[Group].BreathData.Speed = 106;
                            break;
                        case 4:
                            LED_Custom_Group[Group].BreathData.Speed = 104;
                            break;
                        case 3:
                            LED_Custom_Group[Group].BreathData.Speed = 102;
                            break;
                        case 2:
                            LED_Custom_Group[Group].BreathData.Speed = 100;
                            break;
                        case 1:
                            LED_Custom_Group[Group].BreathData.Speed = 98;
                            break;
                        default:
                            break;
                    }
                    break;
                case 1:
                    switch (Speed)
                    {
                        case 15:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 65;
                            break;
                        case 14:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 64;
                            break;
                        case 13:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 63;
                            break;
                        case 12:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 62;
                            break;
                        case 11:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 61;
                            break;
                        case 10:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 60;
                            break;
                        case 9:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 59;
                            break;
                        case 8:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 58;
                            break;
                        case 7:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 57;
                            break;
                        case 6:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 55;
                            break;
                        case 5:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 53;
                            break;
                        case 4:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 51;
                            break;
                        case 3:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 46;
                            break;
                        case 2:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 41;
                            break;
                        case 1:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 36;
                            break;
                        default:
                            break;
                    }
                    break;
                case 5:
                    switch (Speed)
                    {
                        case 6:
                            LED_Custom_Group[Group].WaveData.Speed = 102;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            break;
                        case 5:
                            LED_Custom_Group[Group].WaveData.Speed = 101;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            break;

                        case 4:
                            LED_Custom_Group[Group].WaveData.Speed = 100;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            break;
                        case 3:
                            LED_Custom_Group[Group].WaveData.Speed = 99;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            break;
                        case 2:
                            LED_Custom_Group[Group].WaveData.Speed = 98;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            break;
                        case 1:
                            LED_Custom_Group[Group].WaveData.Speed = 97;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            break;
                        default:
                            break;
                    }
                    break;
                case 6:
                    switch (Speed)
                    {
                        case 8:
                            LED_Custom_Group[Group].ReactiveData.Speed = 136;
                            break;
                        case 7:
                            LED_Custom_Group[Group].ReactiveData.Speed = 131;
                            break;
                        case 6:
                            LED_Custom_Group[Group].ReactiveData.Speed = 126;
                            break;
                        case 5:
                            LED_Custom_Group[Group].ReactiveData.Speed = 121;
                            break;
                        case 4:
                            LED_Custom_Group[Group].ReactiveData.Speed = 116;
                            break;
                        case 3:
                            LED_Custom_Group[Group].ReactiveData.Speed = 111;
                            break;
                        case 2:
                            LED_Custom_Group[Group].ReactiveData.Speed = 106;
                            break;
                        case 1:
                            LED_Custom_Group[Group].ReactiveData.Speed = 101;
                            break;
                        default:
                            break;
                    }
                    break;
                case 3:
                    // Radar picks its table from the stored fade-out byte, so a fade-out other
                    // than 10, 20 or 30 leaves the speed unchanged. For example, fade-out 20 with
                    // level 3 gives 40.
                    switch (LED_Custom_Group[Group].RadarData.fadeout)
                    {
                        case 10:
                            switch (Speed)
                            {
                                case 1:
                                    LED_Custom_Group[Group].RadarData.Speed = 60;
                                    break;
                                case 2:
                                    LED_Custom_Group[Group].RadarData.Speed = 54;
                                    break;
                                case 3:
                                    LED_Custom_Group[Group].RadarData.Speed = 48;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 20:
                            switch (Speed)
                            {
                                case 1:
                                    LED_Custom_Group[Group].RadarData.Speed = 50;
                                    break;
                                case 2:
                                    LED_Custom_Group[Group].RadarData.Speed = 46;
                                    break;
                                case 3:
                                    LED_Custom_Group[Group].RadarData.Speed = 40;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 30:
                            switch (Speed)
                            {
                                case 1:
                                    LED_Custom_Group[Group].RadarData.Speed = 52;
                                    break;
                                case 2:
                                    LED_Custom_Group[Group].RadarData.Speed = 42;
                                    break;
                                case 3:
                                    LED_Custom_Group[Group].RadarData.Speed = 36;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        default:
                            break;
                    }


                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Turns a level of 1 to 5 into the group's brightness byte for the LED_Effect code given
        /// as Style. Steady, Breath, Dance and Reactive use 52, 102, 153, 204, 255, while
        /// ColorCycle, Wave and Radar use 26, 51, 76, 106, 128. Other levels change nothing.
        /// </summary>
        public void SetLED_Customize_Brightness_Data(byte Group, int Brightness, int Style)
        {
            switch (Style)
            {
                case 0:
                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].SteadyData.Brightness = 52;
                            break;
                        case 2:
                            LED_Custom_Group[Group].SteadyData.Brightness = 102;
                            break;
                        case 3:
                            LED_Custom_Group[Group].SteadyData.Brightness = 153;
                            break;
                        case 4:
                            LED_Custom_Group[Group].SteadyData.Brightness = 204;
                            break;
                        case 5:
                            LED_Custom_Group[Group].SteadyData.Brightness = 255;
                            break;
                        default:
                            break;
                    }
                    break;
                case 4:
                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].BreathData.Brightness = 52;
                            break;
                        case 2:
                            LED_Custom_Group[Group].BreathData.Brightness = 102;
                            break;
                        case 3:
                            LED_Custom_Group[Group].BreathData.Brightness = 153;
                            break;
                        case 4:
                            LED_Custom_Group[Group].BreathData.Brightness = 204;
                            break;
                        case 5:
                            LED_Custom_Group[Group].BreathData.Brightness = 255;
                            break;
                        default:
                            break;
                    }
                    break;
                case 2:
                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].DanceData.Brightness = 52;
                            break;
                        case 2:
                            LED_Custom_Group[Group].DanceData.Brightness = 102;
                            break;
                        case 3:
                            LED_Custom_Group[Group].DanceData.Brightness = 153;
                            break;
                        case 4:
                            LED_Custom_Group[Group].DanceData.Brightness = 204;
                            break;
                        case 5:
                            LED_Custom_Group[Group].DanceData.Brightness = 255;
                            break;
                        default:
                            break;
                    }
                    break;
                case 6:
                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 52;
                            break;
                        case 2:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 102;
                            break;
                        case 3:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 153;
                            break;
                        case 4:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 204;
                            break;
                        case 5:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 255;
                            break;
                        default:
                            break;
                    }
                    break;
                case 1:
                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 26;
                            break;
                        case 2:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 51;
                            break;
                        case 3:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 76;
                            break;
                        case 4:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 106;
                            break;
                        case 5:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 128;
                            break;
                        default:
                            break;
                    }
                    break;
                case 5:
                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].WaveData.Brightness = 26;
                            break;
                        case 2:
                            LED_Custom_Group[Group].WaveData.Brightness = 51;
                            break;
                        case 3:
                            LED_Custom_Group[Group].WaveData.Brightness = 76;
                            break;
                        case 4:
                            LED_Custom_Group[Group].WaveData.Brightness = 106;
                            break;
                        case 5:
                            LED_Custom_Group[Group].WaveData.Brightness = 128;
                            break;
                        default:
                            break;
                    }
                    break;
                case 3:
                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].RadarData.Brightness = 26;
                            break;
                        case 2:
                            LED_Custom_Group[Group].RadarData.Brightness = 51;
                            break;
                        case 3:
                            LED_Custom_Group[Group].RadarData.Brightness = 76;
                            break;
                        case 4:
                            LED_Custom_Group[Group].RadarData.Brightness = 106;
                            break;
                        case 5:
                            LED_Custom_Group[Group].RadarData.Brightness = 128;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Restores the customize state for the current profile from the slots set up by
        /// SetProfileStyle_Customize, inside its own Enable/Disable bracket. It does not select the
        /// Customize style.
        /// </summary>
        public void ReSetCustomize()
        {

            EnableRemoteControl();

            // Slots 9, 10 and 11 go to group base, base + 1 and base + 2, where the base is
            // (CurrentProfileIndex - 1) * 3. For profile 1 that means groups 0, 1 and 2.
            SetLED_Customize_Data((byte)((MainData.main_window.CurrentProfileIndex - 1) * 3), LED_Custom_Group[9]);
            SetLED_Customize_Data((byte)(((MainData.main_window.CurrentProfileIndex - 1) * 3) + 1), LED_Custom_Group[10]);
            SetLED_Customize_Data((byte)(((MainData.main_window.CurrentProfileIndex - 1) * 3) + 2), LED_Custom_Group[11]);

            // Then the init zone map is written for the same base, using SetCustomize's
            // middle/left/right group pairing.
            SetCustomize(LED_Zone_Middle_init, LED_Zone_Left_init, LED_Zone_Right_init, (byte)(((MainData.main_window.CurrentProfileIndex - 1) * 3)));
            DisableRemoteControl();

        }

        /// <summary>
        /// Prepares LED_Custom_Group and the init zone bytes from List_ZoneData without talking to
        /// the device.
        /// </summary>
        public void SetProfileStyle_Customize()
        {
            Class_INI ini = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");
            string strDeviceID = DeviceID;
            // All twelve slots get fresh default objects, which discards any edits made through
            // the previous objects.
            for (int i = 0; i < 12; i++)
            {
                LED_Custom_Group[i] = new LED_CustomData();
            }


            // Without zone data the init zones become 0 and the slots keep their defaults.
            if (List_ZoneData.Zone_Left_Data == null)
            {
                LED_Zone_Middle_init = 0;
                LED_Zone_Left_init = 0;
                LED_Zone_Right_init = 0;
                return;
            }
            int profileindex = MainData.main_window.CurrentProfileIndex;
            LED_Zone_Middle_init = List_ZoneData.Zone_Middle;
            LED_Zone_Left_init = List_ZoneData.Zone_Left;
            LED_Zone_Right_init = List_ZoneData.Zone_Right;

            // The slots become references to List_ZoneData's own objects, not copies, so later
            // SetLED_Customize_* edits to slots 9 to 11 also change List_ZoneData.
            LED_Custom_Group[9] = List_ZoneData.Zone_Middle_Data;
            LED_Custom_Group[10] = List_ZoneData.Zone_Left_Data;
            LED_Custom_Group[11] = List_ZoneData.Zone_Right_Data;

        }

        /// <summary>
        /// Reverse of the fade-out tables: turns a raw fade-out byte into a level. The style cases
        /// follow item numbering: 0x06 carries Dance's 64/32/16 and 0x07 carries Radar's 30/20/10.
        /// For example, item 7 with byte 20 gives 2. Unknown bytes and styles without fade-out give
        /// 1.
        /// </summary>
        public int SwitchFadeOuttoInt(byte style, byte FadeOut)
        {
            int index = 1;
            switch (style)
            {
                case 0x00:
                    break;
                case 0x01:
                    break;
                case 0x02:
                    break;
                case 0x03:
                    break;
                case 0x04:
                    break;
                case 0x05:
                    break;
                case 0x06:
                    switch (FadeOut)
                    {
                        case 64:
                            index = 1;
                            break;
                        case 32:
                            index = 2;
                            break;
                        case 16:
                            index = 3;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x07:
                    switch (FadeOut)
                    {
                        case 30:
                            index = 1;
                            break;
                        case 20:
                            index = 2;
                            break;
                        case 10:
                            index = 3;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0xFE:
                    break;
                default:
                    break;
            }
            return index;
        }
        /// <summary>
        /// Turns a raw speed byte into a level, keyed by item numbering. The value sets match the
        /// per-group tables in SetLED_Customize_Speed_Data; for example, Breath (item 2) with byte
        /// 110 gives 7. Some levels accept several bytes: for Radar, each level lists its byte from
        /// all three fade-out tables, so 46 gives 2 whatever the fade-out. Unknown bytes and styles
        /// give 1.
        /// </summary>
        public int SwitchSpeedtoInt(byte style, byte Speed)
        {
            int index = 1;
            switch (style)
            {

                case 0x00:
                    break;
                case 0x01:
                    break;
                case 0x02:
                    switch (Speed)
                    {
                        case 98:
                            index = 1;
                            break;
                        case 100:
                            index = 2;
                            break;
                        case 102:
                        case 103:
                            index = 3;
                            break;
                        case 104:
                            index = 4;
                            break;
                        case 106:
                            index = 5;
                            break;
                        case 108:
                            index = 6;
                            break;
                        case 110:
                            index = 7;
                            break;
                        case 112:
                            index = 8;
                            break;
                        case 114:
                            index = 9;
                            break;
                        case 116:
                            index = 10;
                            break;
                        case 118:
                            index = 11;
                            break;
                        case 120:
                            index = 12;
                            break;
                        case 122:
                            index = 13;
                            break;
                        case 124:
                            index = 14;
                            break;
                        case 126:
                            index = 15;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x03:
                    switch (Speed)
                    {
                        // Besides the per-group ColorCycle values, this list also maps bytes such
                        // as 42 to 45 to level 1, and 99 to level 7.
                        case 36:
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
                            index = 1;
                            break;
                        case 41:
                            index = 2;
                            break;
                        case 46:
                            index = 3;
                            break;
                        case 51:
                            index = 4;
                            break;
                        case 53:
                            index = 5;
                            break;
                        case 55:
                            index = 6;
                            break;
                        case 57:
                        case 99:
                            index = 7;
                            break;
                        case 58:
                            index = 8;
                            break;
                        case 59:
                            index = 9;
                            break;
                        case 60:
                            index = 10;
                            break;
                        case 61:
                            index = 11;
                            break;
                        case 62:
                            index = 12;
                            break;
                        case 63:
                            index = 13;
                            break;
                        case 64:
                            index = 14;
                            break;
                        case 65:
                            index = 15;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x04:
                    switch (Speed)
                    {
                        case 97:
                            index = 1;
                            break;
                        case 98:
                            index = 2;
                            break;
                        case 99:
                            index = 3;
                            break;
                        case 100:
                            index = 4;
                            break;
                        case 101:
                            index = 5;
                            break;
                        case 102:
                            index = 6;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x05:
                    switch (Speed)
                    {
                        case 101:
                            index = 1;
                            break;
                        case 106:
                            index = 2;
                            break;
                        case 111:
                            index = 3;
                            break;
                        case 116:
                            index = 4;
                            break;
                        case 121:
                            index = 5;
                            break;
                        case 126:
                            index = 6;
                            break;
                        case 131:
                            index = 7;
                            break;
                        case 136:
                            index = 8;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x06:
                    switch (Speed)
                    {
                        case 64:
                            index = 5;
                            break;
                        case 50:
                            index = 4;
                            break;
                        case 36:
                        case 45:
                            index = 3;
                            break;
                        case 22:
                            index = 2;
                            break;
                        case 8:
                            index = 1;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x07://Radar
                    switch (Speed)
                    {
                        case 50:
                        case 52:
                        case 60:
                            index = 1;
                            break;
                        case 42:
                        case 46:
                        case 54:
                            index = 2;
                            break;
                        case 36:
                        case 40:
                        case 48:
                            index = 3;
                            break;
                        default:
                            break;
                    }
                    break;

                case 0xFE:
                    break;
                default:
                    break;
            }
            return index;
        }

        /// <summary>
        /// Turns a raw brightness byte into a level of 1 to 5, keyed by item numbering. Steady,
        /// Breath, Reactive and Dance use steps of 51. ColorCycle, Wave and Radar use the 26-to-128
        /// scale, where both 76 and 77 count as level 3: SetBrightness writes 76 and
        /// SwitchInttoBright writes 77 for that level. Unknown values give 1.
        /// </summary>
        public int SwitchBrightnesstoInt(byte style, byte Brightness)
        {
            int index = 1;
            switch (style)
            {

                case 0x00:
                    break;
                case 0x01:
                    switch (Brightness)
                    {
                        case 51:
                            index = 1;
                            break;
                        case 102:
                            index = 2;
                            break;
                        case 153:
                            index = 3;
                            break;
                        case 204:
                            index = 4;
                            break;
                        case 255:
                            index = 5;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x02:
                    switch (Brightness)
                    {
                        case 51:
                            index = 1;
                            break;
                        case 102:
                            index = 2;
                            break;
                        case 153:
                        case 166:
                            index = 3;
                            break;
                        case 204:
                            index = 4;
                            break;
                        case 255:
                            index = 5;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x03:
                    switch (Brightness)
                    {
                        case 26:
                            index = 1;
                            break;
                        case 51:
                            index = 2;
                            break;
                        case 76:
                        case 77:
                            index = 3;
                            break;
                        case 106:
                            index = 4;
                            break;
                        case 128:
                            index = 5;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x04:
                    switch (Brightness)
                    {
                        case 26:
                            index = 1;
                            break;
                        case 51:
                            index = 2;
                            break;
                        case 76:
                        case 77:
                            index = 3;
                            break;
                        case 106:
                            index = 4;
                            break;
                        case 128:
                            index = 5;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x05:
                    switch (Brightness)
                    {
                        case 51:
                            index = 1;
                            break;
                        case 102:
                            index = 2;
                            break;
                        case 153:
                            index = 3;
                            break;
                        case 204:
                            index = 4;
                            break;
                        case 255:
                            index = 5;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x06:
                    switch (Brightness)
                    {
                        case 51:
                            index = 1;
                            break;
                        case 102:
                            index = 2;
                            break;
                        case 153:
                            index = 3;
                            break;
                        case 204:
                            index = 4;
                            break;
                        case 255:
                            index = 5;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x07:
                    switch (Brightness)
                    {
                        case 26:
                            index = 1;
                            break;
                        case 51:
                            index = 2;
                            break;
                        case 76:
                        case 77:
                            index = 3;
                            break;
                        case 106:
                            index = 4;
                            break;
                        case 128:
                            index = 5;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0xFE:
                    break;
                default:
                    break;
            }
            return index;
        }

        /// <summary>
        /// Turns a level into a fade-out byte, keyed by LED_Effect codes. Only Radar (3) has a
        /// table, giving 30, 20, 10 for levels 1 to 3; every other case, including unknown levels,
        /// returns 10.
        /// </summary>
        public byte SwitchInttoFadeOut(byte style, int index)
        {
            byte Fadeout = 10;
            switch (style)
            {

                case 0x00:
                    break;
                case 0x01:
                    break;
                case 0x02:
                    break;
                case 0x03://Radar
                    switch (index)
                    {
                        case 1:
                            Fadeout = 30;
                            break;
                        case 2:
                            Fadeout = 20;
                            break;
                        case 3:
                            Fadeout = 10;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x04:
                    break;
                case 0x05:
                    break;
                case 0x06:
                    break;
                case 0x07:
                    break;
                case 0xFE:
                    break;
                default:
                    break;
            }
            return Fadeout;
        }
        /// <summary>
        /// Turns a level of 1 to 3 into a raw speed byte, keyed by LED_Effect codes. Steady,
        /// Customize, Off and unknown levels return 0. For Radar, the table is chosen by the shared
        /// Multimedia fade-out level rather than by an argument.
        /// </summary>
        public byte SwitchInttoSpeed(byte style, int index)
        {
            byte Speed = 0;
            switch (style)
            {

                case 0x00:
                    break;
                case 0x01:
                    switch (index)
                    {
                        case 1:
                            Speed = 102;
                            break;
                        case 2:
                            Speed = 99;
                            break;
                        case 3:
                            Speed = 96;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x02:
                    switch (index)
                    {
                        case 1:
                            Speed = 54;
                            break;
                        case 2:
                            Speed = 45;
                            break;
                        case 3:
                            Speed = 36;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x03://Radar
                    // For example, fade level 2 with speed level 1 gives 50. A fade level other
                    // than 1, 2 or 3 leaves 0.
                    switch (Multimedia.VERSA_WIRELESS_MLG_EDITION_Fadeout)
                    {
                        case 3:
                            switch (index)
                            {
                                case 1:
                                    Speed = 60;
                                    break;
                                case 2:
                                    Speed = 54;
                                    break;
                                case 3:
                                    Speed = 48;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 2:
                            switch (index)
                            {
                                case 1:
                                    Speed = 50;
                                    break;
                                case 2:
                                    Speed = 46;
                                    break;
                                case 3:
                                    Speed = 40;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 1:
                            switch (index)
                            {
                                case 1:
                                    Speed = 52;
                                    break;
                                case 2:
                                    Speed = 42;
                                    break;
                                case 3:
                                    Speed = 36;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x04://Breath
                    switch (index)
                    {
                        case 1:
                            Speed = 111;
                            break;
                        case 2:
                            Speed = 103;
                            break;
                        case 3:
                            Speed = 99;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x05://Wave
                    switch (index)
                    {
                        case 1:
                            Speed = 100;
                            break;
                        case 2:
                            Speed = 98;
                            break;
                        case 3:
                            Speed = 96;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x06://Reactive
                    switch (index)
                    {
                        case 1:
                            Speed = 101;
                            break;
                        case 2:
                            Speed = 99;
                            break;
                        case 3:
                            Speed = 97;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x07:
                    break;
                case 0xFE:
                    break;
                default:
                    break;
            }
            return Speed;
        }

        /// <summary>
        /// Turns a level of 1 to 5 into a brightness byte, keyed by LED_Effect codes. Steady,
        /// Dance, Breath and Reactive step by 51 up to 255, while ColorCycle, Radar and Wave use
        /// 26, 51, 77, 102, 128. Customize, Off and unknown levels give 0, which SetIntoStyle later
        /// raises to 51.
        /// </summary>
        public byte SwitchInttoBright(byte style, int index)
        {
            byte Brightness = 0;
            switch (style)
            {

                case 0x00:
                    switch (index)
                    {
                        case 1:
                            Brightness = 51;
                            break;
                        case 2:
                            Brightness = 102;
                            break;
                        case 3:
                            Brightness = 153;
                            break;
                        case 4:
                            Brightness = 204;
                            break;
                        case 5:
                            Brightness = 255;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x01:
                    switch (index)
                    {
                        case 1:
                            Brightness = 26;
                            break;
                        case 2:
                            Brightness = 51;
                            break;
                        case 3:
                            Brightness = 77;
                            break;
                        case 4:
                            Brightness = 102;
                            break;
                        case 5:
                            Brightness = 128;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x02:
                    switch (index)
                    {
                        case 1:
                            Brightness = 51;
                            break;
                        case 2:
                            Brightness = 102;
                            break;
                        case 3:
                            Brightness = 153;
                            break;
                        case 4:
                            Brightness = 204;
                            break;
                        case 5:
                            Brightness = 255;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x03://Radar
                    switch (index)
                    {
                        case 1:
                            Brightness = 26;
                            break;
                        case 2:
                            Brightness = 51;
                            break;
                        case 3:
                            Brightness = 77;
                            break;
                        case 4:
                            Brightness = 102;
                            break;
                        case 5:
                            Brightness = 128;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x04://Breath
                    switch (index)
                    {
                        case 1:
                            Brightness = 51;
                            break;
                        case 2:
                            Brightness = 102;
                            break;
                        case 3:
                            Brightness = 153;
                            break;
                        case 4:
                            Brightness = 204;
                            break;
                        case 5:
                            Brightness = 255;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x05://Wave
                    switch (index)
                    {
                        case 1:
                            Brightness = 26;
                            break;
                        case 2:
                            Brightness = 51;
                            break;
                        case 3:
                            Brightness = 77;
                            break;
                        case 4:
                            Brightness = 102;
                            break;
                        case 5:
                            Brightness = 128;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x06://Reactive
                    switch (index)
                    {
                        case 1:
                            Brightness = 51;
                            break;
                        case 2:
                            Brightness = 102;
                            break;
                        case 3:
                            Brightness = 153;
                            break;
                        case 4:
                            Brightness = 204;
                            break;
                        case 5:
                            Brightness = 255;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x07:
                    break;
                case 0xFE:
                    break;
                default:
                    break;
            }
            return Brightness;
        }

        /// <summary>
        /// Converts an LED_Effect code into an item number in Enum_ComboBox_LED_Style order; for
        /// example, Breath 4 becomes 2 and Off 0xFE becomes 0. Codes that are not listed, including
        /// Customize 7, come back unchanged.
        /// </summary>
        public byte SwitchStyleToItem(byte style)
        {
            switch (style)
            {
                case (byte)LED_Effect.Off:
                    style = 0x00;
                    break;
                case (byte)LED_Effect.Steady:
                    style = 0x01;
                    break;
                case (byte)LED_Effect.Breath:
                    style = 0x02;
                    break;
                case (byte)LED_Effect.ColorCycle:
                    style = 0x03;
                    break;
                case (byte)LED_Effect.Wave:
                    style = 0x04;
                    break;
                case (byte)LED_Effect.Reactive:
                    style = 0x05;
                    break;
                case (byte)LED_Effect.Dance:
                    style = 0x06;
                    break;
                case (byte)LED_Effect.Radar:
                    style = 0x07;
                    break;

                default:
                    break;
            }
            return style;
        }
        /// <summary>
        /// Inverse of SwitchStyleToItem, plus item 8 to Customize 7; for example, item 0 becomes
        /// 0xFE. Values that are not listed pass through unchanged.
        /// </summary>
        public byte SwitchItemToStyle(byte style)
        {
            switch (style)
            {
                case 0x00:
                    style = (byte)LED_Effect.Off;
                    break;
                case 0x01:
                    style = (byte)LED_Effect.Steady;
                    break;
                case 0x02:
                    style = (byte)LED_Effect.Breath;
                    break;
                case 0x03:
                    style = (byte)LED_Effect.ColorCycle;
                    break;
                case 0x04:
                    style = (byte)LED_Effect.Wave;
                    break;
                case 0x05:
                    style = (byte)LED_Effect.Reactive;
                    break;
                case 0x06:
                    style = (byte)LED_Effect.Dance;
                    break;
                case 0x07:
                    style = (byte)LED_Effect.Radar;
                    break;
                case 0x08:
                    style = (byte)LED_Effect.Customize;
                    break;
                default:
                    break;
            }
            return style;
        }
        /// <summary>
        /// Converts a per-zone item number of 0 to 6 into an LED_Effect code. Zone items have no
        /// Off, so item 0 is Steady and item 6 is Radar; for example, item 3 becomes Wave 5. Other
        /// values pass through unchanged.
        /// </summary>
        public int CustomizeItemToStyle(int style)
        {
            switch (style)
            {
                case 0x00:
                    style = (byte)LED_Effect.Steady;
                    break;
                case 0x01:
                    style = (byte)LED_Effect.Breath;
                    break;
                case 0x02:
                    style = (byte)LED_Effect.ColorCycle;
                    break;
                case 0x03:
                    style = (byte)LED_Effect.Wave;
                    break;
                case 0x04:
                    style = (byte)LED_Effect.Reactive;
                    break;
                case 0x05:
                    style = (byte)LED_Effect.Dance;
                    break;
                case 0x06:
                    style = (byte)LED_Effect.Radar;
                    break;
                default:
                    break;
            }
            return style;
        }
        /// <summary>
        /// Inverse of CustomizeItemToStyle for the seven effect codes, used by GetCustomize on the
        /// zone bytes read back; for example, Radar 3 becomes item 6. Off, Customize and other
        /// bytes pass through unchanged.
        /// </summary>
        public byte CustomizeStyleToItem(byte style)
        {
            switch (style)
            {
                case (byte)LED_Effect.Steady:
                    style = (byte)0x00;
                    break;
                case (byte)LED_Effect.ColorCycle:
                    style = (byte)0x02;
                    break;
                case (byte)LED_Effect.Dance:
                    style = (byte)0x05;
                    break;
                case (byte)LED_Effect.Radar:
                    style = (byte)0x06;
                    break;
                case (byte)LED_Effect.Breath:
                    style = (byte)0x01;
                    break;
                case (byte)LED_Effect.Wave:
                    style = (byte)0x03;
                    break;
                case (byte)LED_Effect.Reactive:
                    style = (byte)0x04;
                    break;
                default:
                    break;
            }
            return style;
        }
    }
}
