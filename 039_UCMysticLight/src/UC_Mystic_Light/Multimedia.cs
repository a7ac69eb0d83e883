/*
 * Reads the current lighting state back from attached peripherals and copies it into the shared
 * part list `MainData.List_PartItem`, so the UI shows what each device is actually doing. Every
 * loader talks to its device in its own way: raw HID feature reports, a command/response exchange,
 * or a helper object. Each loader decodes style, colour, speed and brightness from the reply,
 * finds the list entry whose `MainDevice` string matches, and writes the values only when that
 * entry's `LEDEffect` flag is set. The two `LoadProfile` overloads pick which loaders to run,
 * either by probing every known ID pair or from one list index. Each overload then persists the
 * list through `MainData.SaveData(true)`.
 */
using Newtonsoft.Json;
using Microsoft.Win32;
using System;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        /// <summary>
        /// Probes each known vendor/product pair in turn and runs the loader for every one that
        /// reports as connected, so several loaders can run in one call. Devices that are not
        /// present are skipped silently.
        /// </summary>
        public static void LoadProfile()
        {
            // A device counts as present only when `IsDeviceConnect` returns exactly 1; any other
            // return value skips that loader.
            if (PelravelHid.HID_Basic.IsDeviceConnect(0x0DB0, 0x0D20, 0, 0) == 1)
                GM20_UILoadDataFromProfile();
            // Two product IDs share the same loader, which is told which device to address through
            // the `GK7080` constant passed in.
            if (PelravelHid.HID_Basic.IsDeviceConnect(0x0D22, 0x0B70, 0, 0) == 1)
                GK70_UILoadDataFromProfile(GK7080.GK70);
            if (PelravelHid.HID_Basic.IsDeviceConnect(0x0D22, 0x0B80, 0, 0) == 1)
                GK70_UILoadDataFromProfile(GK7080.GK80);
            if (PelravelHid.HID_Basic.IsDeviceConnect(0x0D22, 0x2871, 0, 0) == 1)
                UiLoadDataFromProfile_GH70();
            // The GM70 loader takes the device string so it can find the matching list entry. This
            // probe pass only covers two of the IDs that the index-based overload sends to the
            // same loader.
            if (PelravelHid.HID_Basic.IsDeviceConnect(0x0D22, 0x0D7B, 0, 0) == 1)
                GM70_UILoadDataFromProfile("VID_0D22&PID_0D7B");
            if (PelravelHid.HID_Basic.IsDeviceConnect(0x0D22, 0x0D7C, 0, 0) == 1)
                GM70_UILoadDataFromProfile("VID_0D22&PID_0D7C");
            if (PelravelHid.HID_Basic.IsDeviceConnect(0x0DB0, 0x0B40, 0, 0) == 1)
                GK40_UILoadDataFromProfile();
            if (PelravelHid.HID_Basic.IsDeviceConnect(0x0DB0, 0x0B50, 0, 0) == 1)
                GK50_UILoadDataFromProfile();
            if (PelravelHid.HID_Basic.IsDeviceConnect(0x0DB0, 0x0B60, 0, 0) == 1)
                GK60_UILoadDataFromProfile();
            if (PelravelHid.HID_Basic.IsDeviceConnect(0x0DB0, 0x0D50, 0, 0) == 1)
                GM50_UILoadDataFromProfile_LED();
            if (PelravelHid.HID_Basic.IsDeviceConnect(0x0DB0, 0x0D11, 0, 0) == 1)
                GM11_LoadDataFromProfile();
            if (PelravelHid.HID_Basic.IsDeviceConnect(0x0DB0, 0x0D30, 0, 0) == 1)
                GM30_LoadDataFromProfile();
            if (PelravelHid.HID_Basic.IsDeviceConnect(0x0DB0, 0x0B30, 0, 0) == 1)
                GK30_LoadDataFromProfile();
            if (PelravelHid.HID_Basic.IsDeviceConnect(0x0DB0, 0x0B5A, 0, 0) == 1)
                GK50LP_LoadDataFromProfile();
            if (PelravelHid.HID_Basic.IsDeviceConnect(0x0DB0, 0x0B5B, 0, 0) == 1)
                GK50E_LoadDataFromProfile();
            // Saves unconditionally, even when no device answered, so the current list is always
            // written back.
            MainData.SaveData(true);
        }
        /// <summary>
        /// Refreshes a single part from its device, choosing the loader from the `MainDevice`
        /// string of the list entry at the index given in `tags[2]`. Saves afterwards only when a
        /// case set `loaded` and `Save` is true.
        /// </summary>
        public static void LoadProfile(string[] tags, bool Save = true)
        {
            bool loaded = false;
            int index = -1;
            // A missing element, a null or a non-numeric string makes `Convert` throw. The
            // exception is swallowed, so `index` stays -1 and the whole method does nothing.
            try { index = Convert.ToInt32(tags[2]); } catch { }
            // The index must lie inside the list, and the entry must have `LEDEffect` set;
            // otherwise no loader runs and nothing is saved.
            if (index > -1 && index < MainData.List_PartItem.Count && MainData.List_PartItem[index].LEDEffect)
            {
                switch (MainData.List_PartItem[index].MainDevice)
                {
                    // These IDs are recognised but have no loader here. They break without setting
                    // `loaded`, so they also never trigger a save.
                    case "VID_1462&PID_1565":
                    case "VID_1462&PID_1601":
                    case "VID_0DB0&PID_1602":
                    case "VID_0DB0&PID_1604":
                    case "VID_0DB0&PID_1606":
                    case "VID_0DB0&PID_1608":
                    case "VID_0DB0&PID_2633":
                    case "VID_1462&PID_1603":
                    case "VID_0DB0&PID_1607":
                    case "VID_0DB0&PID_1801":
                    case "VID_0DB0&PID_2654":
                    case "VID_0DB0&PID_1605":
                        break;
                    // Each case that has a loader sets `loaded`, which is the only thing that lets
                    // the save at the end run.
                    case "VID_0DB0&PID_0D20":
                        GM20_UILoadDataFromProfile();
                        loaded = true;
                        break;
                    // Five IDs share one loader, which receives the entry's own device string so
                    // it updates the right entry.
                    case "VID_0D22&PID_0D60":
                    case "VID_0D22&PID_0D70":
                    case "VID_0D22&PID_0D7A":
                    case "VID_0D22&PID_0D7B":
                    case "VID_0D22&PID_0D7C":
                        GM70_UILoadDataFromProfile(MainData.List_PartItem[index].MainDevice);
                        loaded = true;
                        break;
                    case "VID_0D22&PID_0B70":
                        GK70_UILoadDataFromProfile(GK7080.GK70);
                        loaded = true;
                        break;
                    case "VID_0D22&PID_0B80":
                        GK70_UILoadDataFromProfile(GK7080.GK80);
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0B40":
                        GK40_UILoadDataFromProfile();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0B50":
                        GK50_UILoadDataFromProfile();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0B60":
                        GK60_UILoadDataFromProfile();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0B30":
                        GK30_LoadDataFromProfile();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0B5A":
                        GK50LP_LoadDataFromProfile();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0B41":
                        GK41_LoadDataFromProfile();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0B4A":
                        GK41Lite_LoadDataFromProfile("VID_0DB0&PID_0B4A");
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_3C16":
                        GK41Lite_LoadDataFromProfile("VID_0DB0&PID_3C16");
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0B5B":
                        GK50E_LoadDataFromProfile();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0B5C":
                        GK50LP_TKL_LoadDataFromProfile();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0B5D":
                        GK50E_TKL_LoadDataFromProfile();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0B7A":
                        GK71_LoadDataFromProfile();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_CBB6":
                        STRIKE600_LoadDataFromProfile();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0D50":
                        GM50_UILoadDataFromProfile_LED();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0D11":
                        GM11_LoadDataFromProfile();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0D30":
                        GM30_LoadDataFromProfile();
                        loaded = true;
                        break;
                    // These two IDs read nothing from the device but still mark `loaded`, so
                    // selecting them only causes the list to be saved.
                    case "VID_0DB0&PID_0D31":
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0D3B":
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0D41":
                        GM41_LoadDataFromProfile();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0D4B":
                        GM41W_LoadDataFromProfile();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0D51":
                        GM51_LoadDataFromProfile();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0D5B":
                        GM51W_LoadDataFromProfile();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_87CF":
                        VERSA300Elite_LoadDataFromProfile();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_BB4B":
                        VERSA_WIRELESS_MLG_EDITION_LoadDataFromProfile();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0D2E":
                        GM20Eilte_LoadDataFromProfile();
                        loaded = true;
                        break;
                    case "VID_0D22&PID_2871":
                        UiLoadDataFromProfile_GH70();
                        loaded = true;
                        break;
                    case "VID_0DB0&PID_0750":
                        UiLoadDataFromProfile_GH50();
                        loaded = true;
                        break;
                }
            }
            // With `Save` false the caller gets the updated list entries without a disk write, for
            // example when batching several refreshes.
            if (loaded)
            {
                if (Save)
                    MainData.SaveData(true);
            }
        }
        /// <summary>
        /// Reads the active profile number from the device, works out where that profile's LED
        /// block sits, reads the block, and decodes it into style, colour, speed and brightness for
        /// the list entry whose device string matches the 0x0DB0/0x0D20 pair. Each read is a
        /// SetFeature carrying command byte 0xA1, followed by a GetFeature into the same buffer
        /// with 0xA2 in place of 0xA1.
        /// </summary>
        public static void GM20_UILoadDataFromProfile()
        {
            // This first exchange fetches a 256-byte block whose byte 52 is taken below as the
            // profile index.
            GM20_ProfileData.GK50_profile_data[0] = 0x04;
            GM20_ProfileData.GK50_profile_data[1] = 0xA1;
            GM20_ProfileData.GK50_profile_data[2] = 0x00;
            GM20_ProfileData.GK50_profile_data[3] = 0x00;
            GM20_ProfileData.GK50_profile_data[4] = 0x40;
            GM20_ProfileData.GK50_profile_data[5] = 0x00;
            GM20_ProfileData.GK50_profile_data[6] = 0x00;
            GM20_ProfileData.GK50_profile_data[7] = 0x00;
            PelravelHid.HID_Basic.SetFeature(PelravelHid.HID_Basic.openMyDevice(0x0DB0, 0x0D20, 0x02, 0x02, 1), GM20_ProfileData.GK50_profile_data, 256);
            GM20_ProfileData.GK50_profile_data[0] = 0x04;
            GM20_ProfileData.GK50_profile_data[1] = 0xA2;
            GM20_ProfileData.GK50_profile_data[2] = 0x00;
            GM20_ProfileData.GK50_profile_data[3] = 0x00;
            GM20_ProfileData.GK50_profile_data[4] = 0x40;
            GM20_ProfileData.GK50_profile_data[5] = 0x00;
            GM20_ProfileData.GK50_profile_data[6] = 0x00;
            GM20_ProfileData.GK50_profile_data[7] = 0x00;
            // A fresh handle is opened here and reused for the rest of the exchanges in this
            // method.
            IntPtr device_handle = PelravelHid.HID_Basic.openMyDevice(0x0DB0, 0x0D20, 0x02, 0x02, 1);
            PelravelHid.HID_Basic.GetFeature(device_handle, GM20_ProfileData.GK50_profile_data, 256);
            // The LED block address is `ProfileIndex * 8 + 0x448`, split into low and high bytes.
            // Example: profile 2 gives 16 + 0x448 = 0x458, so the low byte is 0x58 and the high
            // byte is 0x04.
            GM20_ProfileData.ProfileIndex = Convert.ToInt32(GM20_ProfileData.GK50_profile_data[52]);
            GM20_ProfileData.LED_StartIndex = GM20_ProfileData.ProfileIndex * 8;
            GM20_ProfileData.LEDData_StartIndex_Low = Convert.ToByte((GM20_ProfileData.LED_StartIndex + 0x448) % 256);
            GM20_ProfileData.LEDData_StartIndex_High = Convert.ToByte((GM20_ProfileData.LED_StartIndex + 0x448) / 256);
            // Same request layout as the first exchange, but with the computed address in bytes
            // 2–3 and 0x30 in byte 4 where the first request had 0x40.
            GM20_ProfileData.LED_Data[0] = 0x04;
            GM20_ProfileData.LED_Data[1] = 0xA1;
            GM20_ProfileData.LED_Data[2] = GM20_ProfileData.LEDData_StartIndex_Low;
            GM20_ProfileData.LED_Data[3] = GM20_ProfileData.LEDData_StartIndex_High;
            GM20_ProfileData.LED_Data[4] = 0x30;
            GM20_ProfileData.LED_Data[5] = 0x00;
            GM20_ProfileData.LED_Data[6] = 0x00;
            GM20_ProfileData.LED_Data[7] = 0x00;
            PelravelHid.HID_Basic.SetFeature(device_handle, GM20_ProfileData.LED_Data, 256);
            GM20_ProfileData.LED_Data[0] = 0x04;
            GM20_ProfileData.LED_Data[1] = 0xA2;
            GM20_ProfileData.LED_Data[2] = GM20_ProfileData.LEDData_StartIndex_Low;
            GM20_ProfileData.LED_Data[3] = GM20_ProfileData.LEDData_StartIndex_High;
            GM20_ProfileData.LED_Data[4] = 0x30;
            GM20_ProfileData.LED_Data[5] = 0x00;
            GM20_ProfileData.LED_Data[6] = 0x00;
            GM20_ProfileData.LED_Data[7] = 0x00;
            PelravelHid.HID_Basic.GetFeature(device_handle, GM20_ProfileData.LED_Data, 256);
            byte R;
            byte G;
            byte B;
            byte Speed = 3;
            byte Brightness;
            int Style = 0;
            // Colour comes from bytes 9–11 of the reply, in R, G, B order.
            R = GM20_ProfileData.LED_Data[9];
            G = GM20_ProfileData.LED_Data[10];
            B = GM20_ProfileData.LED_Data[11];
            // Byte 12 selects the main mode, and only mode 0x01 looks at a sub-mode in byte 14.
            // Any value not listed here leaves `Style` at its initial 0.
            if (GM20_ProfileData.LED_Data[12] == 0x00)
            {
                Style = (int)Dev_GM20_ALL.Gaming_Off;
            }
            else if (GM20_ProfileData.LED_Data[12] == 0x01)
            {
                // The sub-mode values 0x01, 0x02, 0x04, 0x08 and 0x10 are single bits, each mapped
                // to its own style. A combined or other value keeps `Style` at 0.
                if (GM20_ProfileData.LED_Data[14] == 0x01)
                {
                    Style = (int)Dev_GM20_ALL.Gaming_Static;
                }
                else if (GM20_ProfileData.LED_Data[14] == 0x02)
                {
                    Style = (int)Dev_GM20_ALL.Gaming_Breathing;
                }
                else if (GM20_ProfileData.LED_Data[14] == 0x04)
                {
                    Style = (int)Dev_GM20_ALL.Gaming_Flashing;
                }
                else if (GM20_ProfileData.LED_Data[14] == 0x08)
                {
                    Style = (int)Dev_GM20_ALL.Gaming_Double;
                }
                else if (GM20_ProfileData.LED_Data[14] == 0x10)
                {
                    Style = (int)Dev_GM20_ALL.Gaming_Meteor;
                }
            }
            else if (GM20_ProfileData.LED_Data[12] == 0x02)
            {
                Style = (int)Dev_GM20_ALL.Gaming_ColorCycle;
            }
            else if (GM20_ProfileData.LED_Data[12] == 0x06)
            {
                Style = (int)Dev_GM20_ALL.Gaming_Music;
            }
            else if (GM20_ProfileData.LED_Data[12] == 0x07)
            {
                Style = (int)Dev_GM20_ALL.Gaming_Smart;
            }
            // Byte 13 holds eight raw speed steps that are folded into five UI levels. For
            // example, 0x03 and 0x04 both become `Speed_MID`. A value outside 1–8 keeps the
            // default of 3.
            switch (GM20_ProfileData.LED_Data[13])
            {
                case 0x01:
                case 0x02:
                    Speed = (int)Dev_GM20_ALL.Speed_LOW;
                    break;
                case 0x03:
                case 0x04:
                    Speed = (int)Dev_GM20_ALL.Speed_MID;
                    break;
                case 0x05:
                    Speed = (int)Dev_GM20_ALL.Speed_HIGH;
                    break;
                case 0x06:
                case 0x07:
                    Speed = (int)Dev_GM20_ALL.Speed_MHIGH;
                    break;
                case 0x08:
                    Speed = (int)Dev_GM20_ALL.Speed_UHIGH;
                    break;
            }
            // Brightness is copied raw from byte 15, with no range check or clamping, unlike the
            // GK60 and GM50 loaders.
            Brightness = GM20_ProfileData.LED_Data[15];
            // The list is only touched when an entry for this device exists and has `LEDEffect`
            // set. Element 1 of `Speed` and `Brightness` receives the current value.
            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_0D20");
            if (index > -1 && MainData.List_PartItem[index].LEDEffect)
            {
                MainData.List_PartItem[index].StyleSelectIndex = Style;
                MainData.List_PartItem[index].RGBValue[0] = R;
                MainData.List_PartItem[index].RGBValue[1] = G;
                MainData.List_PartItem[index].RGBValue[2] = B;
                MainData.List_PartItem[index].Speed[1] = Speed;
                MainData.List_PartItem[index].Brightness[1] = Brightness;
            }
        }
        /// <summary>
        /// Sends one fixed query through the `GK7080` helper for the device selected by
        /// `nProductID`, then decodes the 20-byte reply. The reply gives style in byte 0, RGB in
        /// bytes 1–3, brightness in byte 4 and speed in byte 5.
        /// </summary>
        public static void GK70_UILoadDataFromProfile(int nProductID)
        {
            GK7080.HY_InitHID(nProductID);
            // The last byte is an XOR of the first three, filled in by the loop below. For 0xEA,
            // 0x02, 0x4B it works out to 0xA3.
            byte[] abyteSndBuf = { 0xEA, 0x2, 0x4B, 0x00 };
            for (int i = 0; i < 3; i++)
                abyteSndBuf[3] ^= abyteSndBuf[i];
            byte[] abyteRcvBuf = new byte[20];
            byte[] abyteFeatureRcvBuf = new byte[20];
            byte sendLength = 4;
            // `HY_InitHID` must run first so this exchange reaches the device chosen by
            // `nProductID`.
            GK7080.HY_HidCommunicate(abyteSndBuf, sendLength, abyteRcvBuf, abyteFeatureRcvBuf);
            byte R;
            byte G;
            byte B;
            byte Speed = 3;
            byte Brightness = 1;

            int Style = 0;
            string device = "";
            // Any `nProductID` other than the two constants leaves `device` empty, so no list
            // entry matches and nothing is written.
            if (nProductID == GK7080.GK70)
                device = "VID_0D22&PID_0B70";
            else if (nProductID == GK7080.GK80)
                device = "VID_0D22&PID_0B80";
            // A zero in byte 4 leaves `Style` at 0 and `Brightness` at 1. Otherwise the style is
            // the reply's byte 0 shifted up by one.
            if (abyteRcvBuf[4] > 0)
            {
                Style = abyteRcvBuf[0] + 1;
                int brightnessLevel = abyteRcvBuf[4] - 5;
                // The unsigned cast turns the check into a single range test: only
                // `brightnessLevel` 2 through 5 (byte 4 values 7–10) pass. Example: byte 4 = 8
                // gives level 3 and brightness 3, while byte 4 = 6 gives level 1, which wraps to a
                // huge unsigned value and falls back to 1.
                if ((uint)(brightnessLevel - 2) <= 3U)
                    Brightness = (byte)(abyteRcvBuf[4] - 5);
                else
                    Brightness = 1;
            }
            // Values 128–130 map the same as 0–2, so the top bit of byte 5 does not affect speed.
            // Any other value keeps the default of 3.
            switch (abyteRcvBuf[5])
            {
                case 0:
                case 128:
                    Speed = 1;
                    break;
                case 1:
                case 129:
                    Speed = 2;
                    break;
                case 2:
                case 130:
                    Speed = 3;
                    break;
            }
            R = abyteRcvBuf[1];
            G = abyteRcvBuf[2];
            B = abyteRcvBuf[3];
            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (index > -1 && MainData.List_PartItem[index].LEDEffect)
            {
                // A decoded style past the end of the entry's style list falls back to index 3.
                if (Style < MainData.List_PartItem[index].Style.Count)
                    MainData.List_PartItem[index].StyleSelectIndex = Style;
                else
                    MainData.List_PartItem[index].StyleSelectIndex = 3;
                MainData.List_PartItem[index].RGBValue[0] = R;
                MainData.List_PartItem[index].RGBValue[1] = G;
                MainData.List_PartItem[index].RGBValue[2] = B;
                MainData.List_PartItem[index].Speed[1] = Speed;
                MainData.List_PartItem[index].Brightness[1] = Brightness;
            }
        }
        /// <summary>
        /// Reads one 8-byte feature report from the 0x0DB0/0x0B40 device and decodes it. Byte 2
        /// selects the effect, and that choice decides which of bytes 3–6 carry colour, speed and
        /// brightness. Unrecognised effects keep the defaults: red, style 0, speed 3, brightness 1.
        /// </summary>
        public static void GK40_UILoadDataFromProfile()
        {
            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte Speed = 3;
            byte Brightness = 1;
            int Style = 0;
            string device = "VID_0DB0&PID_0B40";
            // The same buffer is cleared and reused for the request and the reply. Bytes 0–1
            // (0x07, 0xFD) are set identically for both the SetFeature and the GetFeature.
            Array.Clear(GK40_FeatureData, 0, 8);
            GK40_FeatureData[0] = 0x07;
            GK40_FeatureData[1] = 0xFD;
            PelravelHid.HID_Basic.SetFeature(PelravelHid.HID_Basic.openMyDevice(0x0DB0, 0x0B40, 0x01, 0x07, 1), GK40_FeatureData, 8);
            // A 100 ms pause follows each report, so one call to this loader blocks for at least
            // 200 ms.
            System.Threading.Thread.Sleep(100);
            Array.Clear(GK40_FeatureData, 0, 8);
            GK40_FeatureData[0] = 0x07;
            GK40_FeatureData[1] = 0xFD;
            PelravelHid.HID_Basic.GetFeature(PelravelHid.HID_Basic.openMyDevice(0x0DB0, 0x0B40, 0x01, 0x07, 1), GK40_FeatureData, 8);
            System.Threading.Thread.Sleep(100);
            // For effects 0x01 to 0x04 and 0x06, brightness is in byte 4 and speed in byte 6.
            // Effects 0x05 and 0x07 pack brightness into byte 3 and carry RGB in bytes 4–6.
            switch (GK40_FeatureData[2])
            {
                case 0x07:
                    Style = 8;
                    // Byte 3 holds brightness in sixteens and speed in the remainder, after
                    // subtracting 127. Example: 0xA5 (165) gives 38, so brightness is 38 / 16 = 2
                    // and speed is (38 − 32) / 2 = 3.
                    Brightness = (byte)((GK40_FeatureData[3] - 128 + 1) / 16);
                    Speed = (byte)((GK40_FeatureData[3] - 128 + 1 - (Brightness * 16)) / 2);
                    R = GK40_FeatureData[4];
                    G = GK40_FeatureData[5];
                    B = GK40_FeatureData[6];
                    break;
                case 0x06:
                    // Sub-value 1 or 2 in byte 5 picks style 7 or 6. Any other value leaves
                    // `Style` at 0.
                    if (GK40_FeatureData[5] == 0x01)
                    {
                        Style = 7;
                    }
                    else if (GK40_FeatureData[5] == 0x02)
                    {
                        Style = 6;
                    }
                    // Raw speed steps are halved, rounding up. For example, byte 6 = 5 gives (5 +
                    // 1) / 2 = 3.
                    Speed = (byte)((GK40_FeatureData[6] + 1) / 2);
                    Brightness = GK40_FeatureData[4];
                    break;
                case 0x05:
                    Style = 1;
                    // Brightness is byte 3 minus 0x80, and anything at or below 0x80 counts as
                    // off.
                    if (GK40_FeatureData[3] > 0x80)
                    {
                        Brightness = (byte)(GK40_FeatureData[3] - 128);
                    }
                    else
                    {
                        Brightness = 0;
                    }
                    R = GK40_FeatureData[4];
                    G = GK40_FeatureData[5];
                    B = GK40_FeatureData[6];
                    break;
                case 0x04:
                    Style = 3;
                    Speed = (byte)((GK40_FeatureData[6] + 1) / 2);
                    Brightness = GK40_FeatureData[4];
                    break;
                case 0x03:
                    Style = 2;
                    Brightness = GK40_FeatureData[4];
                    Speed = (byte)((GK40_FeatureData[6] + 1) / 2);
                    break;
                case 0x02:
                    Style = 5;
                    Speed = (byte)((GK40_FeatureData[6] + 1) / 2);
                    Brightness = GK40_FeatureData[4];
                    break;
                case 0x01:
                    Style = 4;
                    Brightness = GK40_FeatureData[4];
                    Speed = (byte)((GK40_FeatureData[6] + 1) / 2);
                    break;
            }
            // A brightness of 0 forces the off style whatever effect was reported. Brightness is
            // then capped at 3.
            if (Brightness == 0)
                Style = 0;
            if (Brightness >= 3)
                Brightness = 3;
            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (index > -1 && MainData.List_PartItem[index].LEDEffect)
            {
                // Unlike the GK70 loader, an out-of-range style falls back to index 1 here.
                if (Style < MainData.List_PartItem[index].Style.Count)
                    MainData.List_PartItem[index].StyleSelectIndex = Style;
                else
                    MainData.List_PartItem[index].StyleSelectIndex = 1;
                MainData.List_PartItem[index].RGBValue[0] = R;
                MainData.List_PartItem[index].RGBValue[1] = G;
                MainData.List_PartItem[index].RGBValue[2] = B;
                MainData.List_PartItem[index].Speed[1] = Speed;
                MainData.List_PartItem[index].Brightness[1] = Brightness;
            }
        }
        /// <summary>
        /// Reads the active effect number and then a table of per-effect colours from the
        /// 0x0DB0/0x0B50 device. Short 8-byte command reports go out on the first handle, and
        /// 1032-byte replies are read on the second handle. Both handles are closed before the list
        /// entry is updated.
        /// </summary>
        public static void GK50_UILoadDataFromProfile()
        {
            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte Speed = 3;
            byte Brightness = 1;
            byte index_temp = 0;
            int Style = 0;
            string device = "VID_0DB0&PID_0B50";
            // The two opens differ only in their last-but-one argument. Commands are always sent
            // on `handle1` and data always read on `handle2`.
            IntPtr handle1 = PelravelHid.HID_Basic.openMyDevice(0x0DB0, 0x0B50, 0x01, 0x05, 1);
            IntPtr handle2 = PelravelHid.HID_Basic.openMyDevice(0x0DB0, 0x0B50, 0x01, 0x06, 1);
            byte[] byte1 = new byte[8];
            // The first command carries fixed bytes 0x01, 0xAA, 0xBB, 0x1C, 0x1D and is sent
            // before any read.
            byte1[0] = 0x05;
            byte1[1] = 0x01;
            byte1[2] = 0xAA;
            byte1[3] = 0xBB;
            byte1[4] = 0x1C;
            byte1[5] = 0x1D;
            PelravelHid.HID_Basic.SetFeature(handle1, byte1, 8);
            System.Threading.Thread.Sleep(100);
            Array.Clear(byte1, 0, 8);
            // Command 0x83 is sent first, and the profile block is then read with the same 0x83 in
            // byte 1.
            byte1[0] = 0x05;
            byte1[1] = 0x83;
            PelravelHid.HID_Basic.SetFeature(handle1, byte1, 8);
            System.Threading.Thread.Sleep(100);
            // `GK50_profile_data` is reused between calls and not cleared. Only bytes 0–1 are set
            // before the read.
            GK50_profile_data[0] = 0x08;
            GK50_profile_data[1] = 0x83;
            PelravelHid.HID_Basic.GetFeature(handle2, GK50_profile_data, 1032);
            System.Threading.Thread.Sleep(100);
            // Byte 0x15 (21) of the profile block is the active effect number, which selects both
            // the colour slot and the speed/brightness byte below.
            index_temp = GK50_profile_data[0x15];
            Array.Clear(byte1, 0, 8);
            // Command 0x88/0xA8 is sent first, and the colour table is then read with the same
            // bytes 1–2.
            byte1[0] = 0x05;
            byte1[1] = 0x88;
            byte1[2] = 0xA8;
            PelravelHid.HID_Basic.SetFeature(handle1, byte1, 8);
            System.Threading.Thread.Sleep(100);
            // A new buffer is allocated on each call, so any earlier reference to the old table
            // keeps the old contents.
            GK50_led_rgb_table = new byte[1032];
            GK50_led_rgb_table[0] = 0x08;
            GK50_led_rgb_table[1] = 0x88;
            GK50_led_rgb_table[2] = 0xA8;
            PelravelHid.HID_Basic.GetFeature(handle2, GK50_led_rgb_table, 1032);
            System.Threading.Thread.Sleep(100);
            // Each effect has a 21-byte slot holding colour at offsets 8–10 in B, G, R order.
            // Example: effect 2 gives B at byte 50, G at 51 and R at 52.
            R = GK50_led_rgb_table[10 + 21 * index_temp];
            G = GK50_led_rgb_table[9 + 21 * index_temp];
            B = GK50_led_rgb_table[8 + 21 * index_temp];
            // One byte per effect, two bytes apart from offset 33, packs speed in the high nibble
            // and brightness in the low nibble. Example: 0x34 gives speed 3 and brightness 4.
            Speed = (byte)(GK50_profile_data[33 + (index_temp * 2)] / 16);
            Brightness = (byte)(GK50_profile_data[33 + (index_temp * 2)] - (Speed * 16));
            // Both values are floored at 1, so a zero nibble never reaches the UI.
            if (Speed <= 1)
                Speed = 1;
            if (Brightness <= 1)
                Brightness = 1;
            // The device's effect numbers are remapped to UI style indexes: 0 stays 0, 1–4 shift
            // up by one, 5 becomes 1, and 6 or above are kept as they are.
            if (index_temp >= 6)
                Style = Convert.ToInt32(index_temp);
            else if (index_temp == 5)
                Style = 1;
            else if (index_temp > 0)
                Style = Convert.ToInt32(index_temp + 1);
            // Handles are closed only here, after all reads. An exception thrown before this point
            // leaves both handles open.
            PelravelHid.HID_Basic.CloseDevice(handle1);
            PelravelHid.HID_Basic.CloseDevice(handle2);
            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (index > -1 && MainData.List_PartItem[index].LEDEffect)
            {
                // An out-of-range style leaves `StyleSelectIndex` unchanged rather than falling
                // back to a fixed index.
                if (Style < MainData.List_PartItem[index].Style.Count)
                    MainData.List_PartItem[index].StyleSelectIndex = Style;
                MainData.List_PartItem[index].RGBValue[0] = R;
                MainData.List_PartItem[index].RGBValue[1] = G;
                MainData.List_PartItem[index].RGBValue[2] = B;
                MainData.List_PartItem[index].Speed[1] = Speed;
                MainData.List_PartItem[index].Brightness[1] = Brightness;
            }
        }
        /// <summary>
        /// Uses the `Device_GK60` helper to read the current effect, speed and brightness. These
        /// are converted to UI values and clamped to the limits held in element 0 of the entry's
        /// `Speed` and `Brightness` arrays. Colour is not read; the entry is always set to red.
        /// </summary>
        public static void GK60_UILoadDataFromProfile()
        {
            byte Speed = 3;
            byte Brightness = 1;
            int Style = 0;
            string device = "VID_0DB0&PID_0B60";
            // `Init` must run before `Get_Device_Lighting_Effect`, which fills the `Current*`
            // fields used below.
            Device_GK60.Init();
            Device_GK60.Get_Device_Lighting_Effect();
            // The device counts speed from 0 and the UI from 1. Brightness is taken as reported.
            Speed = (byte)(Device_GK60.CurrentSpeed + 1);
            Brightness = Device_GK60.CurrentBrightness;
            // Zero brightness or the off effect maps to style 0. Other effects shift up by one,
            // while the user-profile effect leaves `Style` at 0.
            if ((Device_GK60.CurrentBrightness == 0) || (Device_GK60.CurrentStyle == (byte)Class_GK60.GK60_LightingEffect_Type.LED_Off))
            {
                Style = 0;
            }
            else if (Device_GK60.CurrentStyle != (byte)Class_GK60.GK60_LightingEffect_Type.UserProfile)
            {
                Style = Device_GK60.CurrentStyle + 1;
            }

            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (index > -1 && MainData.List_PartItem[index].LEDEffect)
            {
                // When the device reports the user-profile effect, the entry's style selection is
                // left as it was.
                if (Style < MainData.List_PartItem[index].Style.Count && (Device_GK60.CurrentStyle != (byte)Class_GK60.GK60_LightingEffect_Type.UserProfile))
                    MainData.List_PartItem[index].StyleSelectIndex = Style;
                // Colour is reset to red on every load, whatever the device is showing.
                MainData.List_PartItem[index].RGBValue[0] = (byte)255;
                MainData.List_PartItem[index].RGBValue[1] = (byte)0;
                MainData.List_PartItem[index].RGBValue[2] = (byte)0;
                // Speed and brightness are clamped to the range 1 through the maximum stored in
                // element 0. Example: a reported brightness of 9 with a maximum of 5 is stored as
                // 5.
                if (Speed < 1)
                    Speed = 1;
                if (Speed > MainData.List_PartItem[index].Speed[0])
                    Speed = (byte)MainData.List_PartItem[index].Speed[0];
                if (Brightness < 1)
                    Brightness = 1;
                if (Brightness > MainData.List_PartItem[index].Brightness[0])
                    Brightness = (byte)MainData.List_PartItem[index].Brightness[0];
                MainData.List_PartItem[index].Speed[1] = Speed;
                MainData.List_PartItem[index].Brightness[1] = Brightness;
            }
        }
        /// <summary>
        /// Reads device data, then the current profile, then the LED data for that profile's active
        /// style through `Device_GM50`. The result is turned into UI values, and the helper's
        /// device is closed at the end. Along the way it also records fade-out and direction in the
        /// `GM50_Fadeout` and `GM50_Direction` fields.
        /// </summary>
        public static void GM50_UILoadDataFromProfile_LED()
        {
            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte Speed = 3;
            byte Brightness = 1;
            int Style = 0;
            string device = "VID_0DB0&PID_0D50";
            // Order matters: `Get_Profile_Data` needs the `CurrentProfileIndex` filled by
            // `Get_Device_Data`, and `Get_LED_Data` needs the `CurrentStyle` filled by the profile
            // read.
            Device_GM50.Get_Device_Data();
            Device_GM50.Get_Profile_Data(Device_GM50.CurrentProfileIndex);
            // The style wraps modulo 10, so a device style of 9 becomes UI style 0. The LED data
            // is requested for that same wrapped value.
            Style = (Device_GM50.CurrentStyle + 1) % 10;
            Device_GM50.Get_LED_Data(Device_GM50.CurrentProfileIndex, (byte)((Device_GM50.CurrentStyle + 1) % 10));
            // Both values are zero-based on the device and one-based in the UI. They are clamped
            // further below.
            Brightness = (byte)(Device_GM50.CurrentBrightness + 1);
            Speed = (byte)(Device_GM50.CurrentSpeed + 1);
            // Fade-out and direction are stored in fields even when no list entry is updated.
            GM50_Fadeout = Convert.ToInt32(Device_GM50.CurrentFadeOutSpeed);
            // Only a single-colour setting is turned into RGB from the named palette. Mixed
            // colour, or a colour not in the switch, keeps the default red.
            if (Device_GM50.CurrentRGBMix != (byte)Class_GM51.RGBMix.Mix)
            {
                switch (Device_GM50.CurrentColor)
                {
                    case (byte)Class_GM51.Color.Red:
                        R = 255;
                        G = 0;
                        B = 0;
                        break;
                    case (byte)Class_GM51.Color.Yellow:
                        R = 255;
                        G = 255;
                        B = 0;
                        break;
                    case (byte)Class_GM51.Color.Green:
                        R = 0;
                        G = 255;
                        B = 0;
                        break;
                    case (byte)Class_GM51.Color.Cyan:
                        R = 0;
                        G = 255;
                        B = 255;
                        break;
                    case (byte)Class_GM51.Color.Blue:
                        R = 0;
                        G = 0;
                        B = 255;
                        break;
                    case (byte)Class_GM51.Color.Violet:
                        R = 255;
                        G = 0;
                        B = 255;
                        break;
                    case (byte)Class_GM51.Color.White:
                        R = 255;
                        G = 255;
                        B = 255;
                        break;
                }
            }
            GM50_Direction = Convert.ToInt32(Device_GM50.CurrentDirection);
            // Speed and brightness are clamped the same way as in the GK60 loader. An out-of-range
            // style leaves the selection unchanged.
            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (index > -1 && MainData.List_PartItem[index].LEDEffect)
            {
                if (Style < MainData.List_PartItem[index].Style.Count)
                    MainData.List_PartItem[index].StyleSelectIndex = Style;
                MainData.List_PartItem[index].RGBValue[0] = R;
                MainData.List_PartItem[index].RGBValue[1] = G;
                MainData.List_PartItem[index].RGBValue[2] = B;
                if (Speed < 1)
                    Speed = 1;
                if (Speed > MainData.List_PartItem[index].Speed[0])
                    Speed = (byte)MainData.List_PartItem[index].Speed[0];
                if (Brightness < 1)
                    Brightness = 1;
                if (Brightness > MainData.List_PartItem[index].Brightness[0])
                    Brightness = (byte)MainData.List_PartItem[index].Brightness[0];
                MainData.List_PartItem[index].Speed[1] = Speed;
                MainData.List_PartItem[index].Brightness[1] = Brightness;
            }
            // The helper's device is closed even when no list entry matched.
            Device_GM50.CloseDevice();
        }
        /// <summary>
        /// Same as the GM50 LED loader, except the LED data is read for the caller's `style` rather
        /// than the device's current one. That `style` is also used directly as the UI index,
        /// without the modulo-10 wrap.
        /// </summary>
        public static void GM50_UILoadDataFromProfile_LED2(int style)
        {
            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte Speed = 3;
            byte Brightness = 1;
            string device = "VID_0DB0&PID_0D50";
            Device_GM50.Get_Device_Data();
            Device_GM50.Get_Profile_Data(Device_GM50.CurrentProfileIndex);
            // Passing `style` here means the colour, speed and brightness shown belong to that
            // style's stored settings.
            Device_GM50.Get_LED_Data(Device_GM50.CurrentProfileIndex, (byte)style);
            Brightness = (byte)(Device_GM50.CurrentBrightness + 1);
            Speed = (byte)(Device_GM50.CurrentSpeed + 1);
            GM50_Fadeout = Convert.ToInt32(Device_GM50.CurrentFadeOutSpeed);
            if (Device_GM50.CurrentRGBMix != (byte)Class_GM51.RGBMix.Mix)
            {
                switch (Device_GM50.CurrentColor)
                {
                    case (byte)Class_GM51.Color.Red:
                        R = 255;
                        G = 0;
                        B = 0;
                        break;
                    case (byte)Class_GM51.Color.Yellow:
                        R = 255;
                        G = 255;
                        B = 0;
                        break;
                    case (byte)Class_GM51.Color.Green:
                        R = 0;
                        G = 255;
                        B = 0;
                        break;
                    case (byte)Class_GM51.Color.Cyan:
                        R = 0;
                        G = 255;
                        B = 255;
                        break;
                    case (byte)Class_GM51.Color.Blue:
                        R = 0;
                        G = 0;
                        B = 255;
                        break;
                    case (byte)Class_GM51.Color.Violet:
                        R = 255;
                        G = 0;
                        B = 255;
                        break;
                    case (byte)Class_GM51.Color.White:
                        R = 255;
                        G = 255;
                        B = 255;
                        break;
                }
            }
            GM50_Direction = Convert.ToInt32(Device_GM50.CurrentDirection);
            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (index > -1 && MainData.List_PartItem[index].LEDEffect)
            {
                if (style < MainData.List_PartItem[index].Style.Count)
                    MainData.List_PartItem[index].StyleSelectIndex = style;
                MainData.List_PartItem[index].RGBValue[0] = R;
                MainData.List_PartItem[index].RGBValue[1] = G;
                MainData.List_PartItem[index].RGBValue[2] = B;
                if (Speed < 1)
                    Speed = 1;
                if (Speed > MainData.List_PartItem[index].Speed[0])
                    Speed = (byte)MainData.List_PartItem[index].Speed[0];
                if (Brightness < 1)
                    Brightness = 1;
                if (Brightness > MainData.List_PartItem[index].Brightness[0])
                    Brightness = (byte)MainData.List_PartItem[index].Brightness[0];
                MainData.List_PartItem[index].Speed[1] = Speed;
                MainData.List_PartItem[index].Brightness[1] = Brightness;
            }
            Device_GM50.CloseDevice();
        }
        /// <summary>
        /// Reads the current lighting of a GM70-family device through `MainData.GetGM6070Current`.
        /// A registry value names the target device only while that read runs, and the result is
        /// copied into the entry whose `MainDevice` equals `main_device`.
        /// </summary>
        public static void GM70_UILoadDataFromProfile(string main_device)
        {
            // The device string is written to the `LED_DPISync` value under `MultiDeviceKey`
            // before the read and cleared right after it. The value therefore names this device
            // only for the duration of the read.
            MainData.SetExternalKeyValue(MainData.main_window.MultiDeviceKey, "LED_DPISync", main_device, RegistryValueKind.String);
            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte Speed = 3;
            byte Brightness = 5;
            int Style = 1;
            string device = main_device;
            // The locals passed by reference start at style 1, red, brightness 5 and speed 3.
            // Whatever the call does not overwrite keeps these defaults.
            MainData.GetGM6070Current(ref Style, ref R, ref G, ref B, ref Brightness, ref Speed);
            // Clearing back to an empty string happens unconditionally, but only if the read above
            // returns normally.
            MainData.SetExternalKeyValue(MainData.main_window.MultiDeviceKey, "LED_DPISync", "", RegistryValueKind.String);
            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (index > -1 && MainData.List_PartItem[index].LEDEffect)
            {
                // This is the only loader that also rejects a negative style. Out-of-range values
                // leave the selection unchanged, while colour, speed and brightness are still
                // written without clamping.
                if (Style < MainData.List_PartItem[index].Style.Count && Style >= 0)
                    MainData.List_PartItem[index].StyleSelectIndex = Style;
                MainData.List_PartItem[index].RGBValue[0] = R;
                MainData.List_PartItem[index].RGBValue[1] = G;
                MainData.List_PartItem[index].RGBValue[2] = B;
                MainData.List_PartItem[index].Speed[1] = Speed;
                MainData.List_PartItem[index].Brightness[1] = Brightness;
            }
        }
    }
}
