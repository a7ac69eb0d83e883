using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
    /// <summary>
    /// The gamepad's two lighting zones on its per-zone page: the zones, their styles and colours of
    /// each profile, kept the way the Liberator keeps its own (same item types and copy), in lists of
    /// the gamepad's own.
    /// </summary>
    public class Class_Gamepad : Class_Liberator
    {
        public static new List<List<ZoneItem>> List_Profile1 = null;
        public static new List<List<ZoneItem>> List_Profile2 = null;
        public static new List<List<ZoneItem>> List_Profile_Zone = new List<List<ZoneItem>>();
        public static new List<Path> List_Zone_Path = new List<Path>();

        /// <summary>The Liberator's settings plus the speed of the customized effect.</summary>
        public new class LedSettingData : Class_Liberator.LedSettingData
        {
            public int customize_speed = 3;
        }
    }

    /// <summary>The gamepad page's styles, in the order of its style list.</summary>
    public enum EnumStyle_Gamepad
    {
        Steady = 0,
        Breath,
        ColorCycle,
        Wave,
        Off,
    }

    public static partial class Multimedia
    {
        /// <summary>
        /// Rebuilds the gamepad's zone list from its page: LED_zone1 at index 0 and LED_zone2 at
        /// index 1, as the Liberator's list is built.
        /// </summary>
        public static void List_Gamepad()
        {
            Class_Gamepad.List_Zone_Path.Clear();
            Class_Gamepad.List_Zone_Path.Add(MainData.main_window.Panel_Gamepad.LED_zone1);
            Class_Gamepad.List_Zone_Path.Add(MainData.main_window.Panel_Gamepad.LED_zone2);
        }

        /// <summary>
        /// The gamepad (VID_0DB0&amp;PID_DDD1), a device stand-in: the lighting settings its page
        /// sets (ledSetting, the two zones' styles) are kept here for the page and the profile; the
        /// gamepad is found among the HID devices by its own IDs, and each command to it (and its
        /// input reports, whose layout is not given) is refused and logged once (DeviceStandIn):
        /// no file of the repo gives their bytes.
        /// </summary>
        public static class Device_Gamepad
        {
            public const ushort VID = 0x0DB0;
            public const ushort PID = 0xDDD1;

            public enum LED_STYLE
            {
                LED_OFF = 0,
                LED_STEADY,
                LED_BREATHING,
                LED_COLORCYCLE,
                LED_WAVE,
                LED_CUSTOMIZE,
            }

            /// <summary>The gamepad's fixed colours.</summary>
            public enum Style_COLOR
            {
                COLOR_RED = 1,
                COLOR_ORANGE,
                COLOR_YELLOW,
                COLOR_GREEN,
                COLOR_CYAN,
                COLOR_BLUE,
                COLOR_PURPLE,
                COLOR_WHITE,
            }

            public static Class_Gamepad.LedSettingData ledSetting = new Class_Gamepad.LedSettingData();
            public static byte LED_Zone1_Style = 0;
            public static byte LED_Zone2_Style = 0;
            /// <summary>"VID_0DB0&amp;PID_DDD1" while the gamepad is connected, "" otherwise.</summary>
            public static string DeviceID = "";
            public static Thread ReadInput_Thread = null;

            /// <summary>Looks the gamepad up over HID and keeps its ID.</summary>
            public static void GetDeviceID()
            {
                DeviceID = UC_Gaming_Gear.DeviceStandIn.IsPresent(VID, PID) ? string.Format("VID_{0:X4}&PID_{1:X4}", VID, PID) : "";
            }

            /// <summary>The input reader's loop: the layout of the gamepad's reports is not given.</summary>
            public static void ReadData()
            {
                DeviceStandIn.Refuse("Device_Gamepad", nameof(ReadData));
            }

            public static void SetLedOn()
            {
                DeviceStandIn.Refuse("Device_Gamepad", nameof(SetLedOn));
            }

            public static void SetLedOff()
            {
                DeviceStandIn.Refuse("Device_Gamepad", nameof(SetLedOff));
            }

            public static void SetLedEffects(byte Style, byte Brightness, byte Speed, byte Direction)
            {
                DeviceStandIn.Refuse("Device_Gamepad", nameof(SetLedEffects));
            }

            public static void SetLedData(byte Style, byte Toggle, byte Color1, byte Color2, byte Direction)
            {
                DeviceStandIn.Refuse("Device_Gamepad", nameof(SetLedData));
            }

            public static void SetLedCustomizeData(byte Style, byte Toggle, byte Color1, byte Color2, byte Color3, byte Color4, int DeviceZone, byte Direction)
            {
                DeviceStandIn.Refuse("Device_Gamepad", nameof(SetLedCustomizeData));
            }

            public static void SetLedEffectsCustomizeSpeedBrightness(byte Speed1, byte Brightness1, byte Speed2, byte Brightness2)
            {
                DeviceStandIn.Refuse("Device_Gamepad", nameof(SetLedEffectsCustomizeSpeedBrightness));
            }

            /// <summary>Starts the customize effect of each zone from its stored style.</summary>
            public static void SetProfileStyle_Customize()
            {
                ledSetting.style = (int)LED_STYLE.LED_CUSTOMIZE;
            }

            public static void Save()
            {
                DeviceStandIn.Refuse("Device_Gamepad", nameof(Save));
            }
        }
    }
}
