/*
 * Copies the lighting settings of one selected part into its entry in MainData.List_PartItem and
 * writes device-specific values to the "LED" registry key. The part's chipset and its MainDevice
 * id pick the branches. Each branch takes its values from a device panel, a Multimedia device
 * object or the shared controls (cmbDirection, the sliders, the palettes). It may update RGBValue,
 * Brightness[1], Speed[1] or RGBMode, writes its own keys, and most branches then write an empty
 * "SettingData". Every check is a separate if, so one part can pass through several branches, and
 * any exception is caught and logged.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Microsoft.Win32;
using System.Diagnostics;
using System.Reflection;
using CS_CommonAPI;
using System.Xml.Serialization;
using System.Windows.Markup;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System.Xml.Schema;
using System.Security.Cryptography.X509Certificates;
using static UC_Mystic_Light.DataCenter;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : UserControl
    {
        #region " Handler & Private Methods"
        /// <summary>
        /// CurrentPartIndex must index an entry of MainData.List_PartItem. If it is out of range,
        /// the first access throws, the catch below logs it, and nothing is written. The method
        /// returns nothing; its only effects are the changed list item and the registry values.
        /// </summary>
        private void ApplyData_info(int CurrentPartIndex)
        {
            // One try covers every branch, and nothing is undone on failure. If a write throws
            // halfway through, the item changes and registry keys already written stay as they
            // are, and the later branches do not run.
            try
            {
                // Both chipset checks read only Chipest[0] and are independent of the MainDevice
                // checks below. A part can therefore run a chipset branch and a device branch in
                // the same call.
                if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.ITE10)
                {
                    // Only the first colour in gColorRGB is used. When the panel holds no colours,
                    // each channel falls back to 255, so an empty list stores 255,255,255.
                    MainData.List_PartItem[CurrentPartIndex].RGBValue[0] =  Panel_NV5000.gColorRGB.Count >0 ? (byte)Panel_NV5000.gColorRGB[0].ColorR : (byte)255;
                    MainData.List_PartItem[CurrentPartIndex].RGBValue[1] = Panel_NV5000.gColorRGB.Count > 0 ? (byte)Panel_NV5000.gColorRGB[0].ColorG : (byte)255;
                    MainData.List_PartItem[CurrentPartIndex].RGBValue[2] = Panel_NV5000.gColorRGB.Count > 0 ? (byte)Panel_NV5000.gColorRGB[0].ColorB : (byte)255;
                    // Only index 1 of Brightness and Speed is written, here and in every later
                    // branch; index 0 is left as it was.
                    MainData.List_PartItem[CurrentPartIndex].Brightness[1] = Panel_NV5000.gBrightness;
                    MainData.List_PartItem[CurrentPartIndex].Speed[1] = Panel_NV5000.gSpeed;
                    // The direction is stored as the decimal text of the panel's gDirection value.
                    MainData.SetRegKey("LED", "VGA DIRECTION", Panel_NV5000.gDirection.ToString(), RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.ITE9)
                {
                    // This branch takes the direction from the shared combo box instead of a
                    // panel. With no selection, a WPF SelectedIndex is -1, so the text "-1" is
                    // stored.
                    MainData.SetRegKey("LED", "VGA DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                }

                // These first three checks use IndexOf, so any MainDevice that contains the name
                // anywhere matches, not only an exact name. Each one only clears SettingData.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice.IndexOf("Aegis Ti5") > -1)
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice.IndexOf("Trident X2") > -1)
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice.IndexOf("Trident S") > -1)
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                // From here on, most ids are compared with ==, an exact, case-sensitive string
                // match. An id that differs in case or has extra text falls through every branch.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1562")
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1565")
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1601")
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1602")
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1604")
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1606")
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1608")
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_2633")
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                // The else ties the next check to this one: the second id is tested only when the
                // first fails. Both are exact matches on the same string and cannot both be true,
                // so the outcome equals two plain ifs.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1801")
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                else if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_2654")
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }

                // The id comes from the class's DeviceID member rather than a literal, so that
                // member decides which parts match.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == Class_26Zone.DeviceID)
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                // Colour and RGBMode come from Device_M99Pro, while brightness, speed and
                // wavelength come from the advanced sliders. Convert.ToInt32 on a double rounds to
                // the nearest integer, with halves going to the even one.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_04D9&PID_A31C")
                {
                    MainData.List_PartItem[CurrentPartIndex].RGBValue[0] = Multimedia.Device_M99Pro.single.R;
                    MainData.List_PartItem[CurrentPartIndex].RGBValue[1] = Multimedia.Device_M99Pro.single.G;
                    MainData.List_PartItem[CurrentPartIndex].RGBValue[2] = Multimedia.Device_M99Pro.single.B;
                    MainData.List_PartItem[CurrentPartIndex].Brightness[1] = Convert.ToInt32(Slider_Brightness_Advanced._slider.Value);
                    // Speed is stored one below the slider. For example, a slider at 3 stores
                    // Speed[1] = 2, and a slider at 1 stores 0.
                    MainData.List_PartItem[CurrentPartIndex].Speed[1] = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value-1);
                    MainData.List_PartItem[CurrentPartIndex].RGBMode = Multimedia.Device_M99Pro.RGBToggle;
                    // The wavelength is set on Multimedia first and then written from that same
                    // field. The registry value therefore always matches the slider as read at
                    // this moment.
                    Multimedia.M99Pro_WaveLength = Convert.ToInt32(Slider_WaveLenth_Advanced._slider.Value);
                    // The custom-colour text comes from whatever M99Pro_SetCust returns, and it is
                    // stored unchanged.
                    MainData.SetRegKey("LED", "M99Pro ColorCust", Multimedia.Device_M99Pro.M99Pro_SetCust(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "M99Pro WaveLenth", Multimedia.M99Pro_WaveLength.ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }

                // Three ids share one branch and the same "Liberator" keys, so all three read and
                // write the same registry values.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_40C1"||
                    MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_4C42"||
                    MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_EA38")
                {

                    // For any style other than 5, RGBValue is replaced by a new 6-byte array:
                    // [0..2] hold the first colour and [3..5] the second. For style 5 the existing
                    // array is kept as it is, and the writes below still read its entries 3 to 5.
                    if (MainData.List_PartItem[CurrentPartIndex].StyleSelectIndex != 5)
                    {
                        MainData.List_PartItem[CurrentPartIndex].RGBValue = new byte[6];
                        MainData.List_PartItem[CurrentPartIndex].RGBValue[0] = Multimedia.Device_Liberator.ledSetting.ColorRGB[0].R;
                        MainData.List_PartItem[CurrentPartIndex].RGBValue[1] = Multimedia.Device_Liberator.ledSetting.ColorRGB[0].G;
                        MainData.List_PartItem[CurrentPartIndex].RGBValue[2] = Multimedia.Device_Liberator.ledSetting.ColorRGB[0].B;
                        MainData.List_PartItem[CurrentPartIndex].RGBValue[3] = Multimedia.Device_Liberator.ledSetting.ColorRGB[1].R;
                        MainData.List_PartItem[CurrentPartIndex].RGBValue[4] = Multimedia.Device_Liberator.ledSetting.ColorRGB[1].G;
                        MainData.List_PartItem[CurrentPartIndex].RGBValue[5] = Multimedia.Device_Liberator.ledSetting.ColorRGB[1].B;
                    }
                    // Brightness, speed and RGBMode are copied for every style, including style 5.
                    MainData.List_PartItem[CurrentPartIndex].Brightness[1] = Multimedia.Device_Liberator.ledSetting.brightness;
                    MainData.List_PartItem[CurrentPartIndex].Speed[1] = Multimedia.Device_Liberator.ledSetting.speed;
                    MainData.List_PartItem[CurrentPartIndex].RGBMode = Multimedia.Device_Liberator.ledSetting.RGBToggle;
                    MainData.SetRegKey("LED", "Liberator DIRECTION", Multimedia.Device_Liberator.ledSetting.direction.ToString(), RegistryValueKind.String);
                    // Each channel of the second colour is written as its own decimal string. For
                    // example, a byte of 200 is written as "200".
                    MainData.SetRegKey("LED", "Liberator R2", MainData.List_PartItem[CurrentPartIndex].RGBValue[3].ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "Liberator G2", MainData.List_PartItem[CurrentPartIndex].RGBValue[4].ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "Liberator B2", MainData.List_PartItem[CurrentPartIndex].RGBValue[5].ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                // This branch follows the same two-colour pattern from Device_Gamepad. Unlike the
                // branch above, it writes no direction or second-colour keys.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_DDD1")
                {

                    if (MainData.List_PartItem[CurrentPartIndex].StyleSelectIndex != 5)
                    {
                        MainData.List_PartItem[CurrentPartIndex].RGBValue = new byte[6];
                        MainData.List_PartItem[CurrentPartIndex].RGBValue[0] = Multimedia.Device_Gamepad.ledSetting.ColorRGB[0].R;
                        MainData.List_PartItem[CurrentPartIndex].RGBValue[1] = Multimedia.Device_Gamepad.ledSetting.ColorRGB[0].G;
                        MainData.List_PartItem[CurrentPartIndex].RGBValue[2] = Multimedia.Device_Gamepad.ledSetting.ColorRGB[0].B;
                        MainData.List_PartItem[CurrentPartIndex].RGBValue[3] = Multimedia.Device_Gamepad.ledSetting.ColorRGB[1].R;
                        MainData.List_PartItem[CurrentPartIndex].RGBValue[4] = Multimedia.Device_Gamepad.ledSetting.ColorRGB[1].G;
                        MainData.List_PartItem[CurrentPartIndex].RGBValue[5] = Multimedia.Device_Gamepad.ledSetting.ColorRGB[1].B;
                    }
                    MainData.List_PartItem[CurrentPartIndex].Brightness[1] = Multimedia.Device_Gamepad.ledSetting.brightness;
                    MainData.List_PartItem[CurrentPartIndex].Speed[1] = Multimedia.Device_Gamepad.ledSetting.speed;
                    MainData.List_PartItem[CurrentPartIndex].RGBMode = Multimedia.Device_Gamepad.ledSetting.RGBToggle;
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }

                // Only the first colour, brightness and speed come from Device_Monitor here. The
                // same id is matched again further down, so both branches run for this part.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_3FA4")
                {
                    MainData.List_PartItem[CurrentPartIndex].RGBValue[0] = Multimedia.Device_Monitor.ledSetting.ColorRGB[0].R;
                    MainData.List_PartItem[CurrentPartIndex].RGBValue[1] = Multimedia.Device_Monitor.ledSetting.ColorRGB[0].G;
                    MainData.List_PartItem[CurrentPartIndex].RGBValue[2] = Multimedia.Device_Monitor.ledSetting.ColorRGB[0].B;
                    MainData.List_PartItem[CurrentPartIndex].Brightness[1] = Multimedia.Device_Monitor.ledSetting.brightness;
                    MainData.List_PartItem[CurrentPartIndex].Speed[1] = Multimedia.Device_Monitor.ledSetting.speed;
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }

                // The fade-out value is the slider value rounded and then lowered by one. For
                // example, a slider at 1 stores "0" and a slider at 4 stores "3".
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D50")
                {
                    MainData.SetRegKey("LED", "GM50 DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GM50 FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D11")
                {
                    // The comparison gives true or false on every call, so RGBMode is overwritten
                    // whatever its earlier value was.
                    MainData.List_PartItem[CurrentPartIndex].RGBMode = (ColorPalette2.GridViewSelectIndex == 7);// 點選到個人化效果則開啟呼吸燈效果。
                    MainData.SetRegKey("LED", "GM11 DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D30")
                {
                    // The pick-colour text is stored under the unprefixed "CustomColors" name, not
                    // under a device-prefixed key.
                    MainData.SetRegKey("LED", "CustomColors", Panel_GM30.GetPickColor(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GM30 DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GM30 FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D31")
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }

                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D41")
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }

                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D51") // GM51
                {
                    // InitStyleData runs before the direction and fade-out keys are written. The
                    // next two branches follow the same order for their own device objects.
                    Multimedia.Device_GM51.InitStyleData();
                    MainData.SetRegKey("LED", "GM51 DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GM51 FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D5B") // GM51W
                {
                    Multimedia.Device_GM51W.InitStyleData();
                    MainData.SetRegKey("LED", "GM51W DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GM51W FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                // Matched against a class DeviceID; the keys written use the "VERSA300Elite"
                // prefix.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == Class_VERSA300Elite.DeviceID) // VERSA300Elite
                {
                    Multimedia.Device_VERSA300Elite.InitStyleData();
                    MainData.SetRegKey("LED", "VERSA300Elite DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "VERSA300Elite FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == Class_VERSA_WIRELESS_MLG_EDITION.DeviceID) // VERSA_WIRELESS_MLG_EDITION
                {
                    Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.InitStyleData();
                    MainData.SetRegKey("LED", "VERSA_WIRELESS_MLG_EDITION DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "VERSA_WIRELESS_MLG_EDITION FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
              
                // This branch writes custom colours and direction but no fade-out key.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D2E")
                {
                    MainData.SetRegKey("LED", "GM20ELITE_CustomColors", Panel_GM20ELITE.GetPickColor(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GM20ELITE DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                // The keyboard branches from here follow one pattern: combo-box direction,
                // fade-out as slider minus one, and the text from the matching Multimedia
                // *_SetCust method. Each uses its own key prefix, so a renamed prefix writes to a
                // different value than before.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5A")
                {
                    MainData.SetRegKey("LED", "GK50LP DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GK50LP FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GK50LP CUSTCOLOR", Multimedia.GK50LP_SetCust(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B41")
                {
                    MainData.SetRegKey("LED", "GK41 DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GK41 FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GK41 CUSTCOLOR", Multimedia.GK41_SetCust(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                // Two ids share the "GK41Lite" keys, so both write to the same registry values.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B4A"|| MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_3C16")
                {
                    MainData.SetRegKey("LED", "GK41Lite DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GK41Lite FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GK41Lite CUSTCOLOR", Multimedia.GK41Lite_SetCust(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5B")
                {
                    MainData.SetRegKey("LED", "GK50ELITE DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GK50ELITE FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GK50ELITE CUSTCOLOR", Multimedia.GK50ELITE_SetCust(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5C")
                {
                    MainData.SetRegKey("LED", "GK50LP_TKL DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GK50LP_TKL FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GK50LP_TKL CUSTCOLOR", Multimedia.GK50LP_TKL_SetCust(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }

                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5D")
                {
                    MainData.SetRegKey("LED", "GK50ELITE_TKL DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GK50ELITE_TKL FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GK50ELITE_TKL CUSTCOLOR", Multimedia.GK50ELITE_TKL_SetCust(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }

                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B7A")
                {
                    MainData.SetRegKey("LED", "GK71 DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GK71 FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GK71 CUSTCOLOR", Multimedia.GK71_SetCust(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }

                // The id comes from Class_STRIKE600.DeviceID; otherwise this branch follows the
                // same keyboard pattern.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == Class_STRIKE600.DeviceID)
                {
                    MainData.SetRegKey("LED", "STRIKE600 DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "STRIKE600 FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "STRIKE600 CUSTCOLOR", Multimedia.STRIKE600_SetCust(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }

                // This branch writes no direction or fade-out. GK30_ColorDot is written as it is,
                // without a conversion call.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B30")
                {
                    MainData.SetRegKey("LED", "GK30 CUSTCOLOR", Multimedia.GK30_SetCust(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GK30 DEVICECOLOR", Multimedia.GK30_ColorDot, RegistryValueKind.String);
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }

                // FindIndex returns the first list entry with this id. The current entry has the
                // id too, so the result is at or before CurrentPartIndex and the offset is never
                // negative. For example, a first match at 2 and a current index of 4 read
                // "MAG_ModelIndex2".
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_3FA4")
                {
                    int sFirstMag = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_3FA4");
                    if (sFirstMag > -1)
                    {
                        // 53 stays the model index whenever reading or converting the registry
                        // value throws. The empty catch keeps that failure from reaching the outer
                        // handler and skipping the rest of the method.
                        int ModeIndex = 53;
                        try
                        {
                            ModeIndex = Convert.ToInt32(MainData.GetRegKey("LED", "MAG_ModelIndex" + (CurrentPartIndex - sFirstMag).ToString()));
                        }
                        catch { }

                        // Only these three model values clear SettingData; every other value,
                        // including the default, leaves it untouched.
                        switch (ModeIndex)
                        {
                            case (int)Class_Monitor.eStickList.MAG_341CQP:
                            case (int)Class_Monitor.eStickList.MAG_341CQP_QD:
                            case (int)Class_Monitor.eStickList.MAG_343CQP_QD:
                                MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                break;
                        }
                    }

                }

                // For these two ids, SettingData is cleared only when the stored "SmartRGB_Mode"
                // text contains "Enabled" anywhere. Any other text skips the write.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1038&PID_1128" ||
                    MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1038&PID_1136")
                {
                    if (MainData.GetRegKey("LED", "SmartRGB_Mode").IndexOf("Enabled") > -1)
                    {
                        MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                    }
                }

                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_905D")
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }

                // This is a substring test on the id, so every MainDevice that contains this text
                // matches, whatever follows it.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice.IndexOf("VID_1B1C") > -1)
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }

                // Here MainDevice is compared with exact device names rather than vid/pid text.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "CORSAIR VENGEANCE RGB PRO" ||
                    MainData.List_PartItem[CurrentPartIndex].MainDevice == "CORSAIR DOMINATOR PLATIUM RGB")
                {
                    // The stored direction is the combo index plus 2. With no selection it is "2",
                    // index 0 also gives "2", and index 1 gives "3". So an empty selection and the
                    // first entry store the same value.
                    if (cmbDirection.SelectedIndex < 0)
                    {
                        MainData.SetRegKey("LED", "CORSAIR DRAM DIRECTION", "2", RegistryValueKind.String);
                    }
                    else
                    {
                        MainData.SetRegKey("LED", "CORSAIR DRAM DIRECTION", (cmbDirection.SelectedIndex + 2).ToString(), RegistryValueKind.String);
                    }
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }

                // Exact name match; this branch only clears SettingData.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "GRAXE66")
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                // Same as the chipset branch at the top, but with Panel_PSU: only the first colour
                // is used, and 255 is stored per channel when the list is empty.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_C9EB")
                {
                    MainData.List_PartItem[CurrentPartIndex].RGBValue[0] = Panel_PSU.gColorRGB.Count > 0 ? (byte)Panel_PSU.gColorRGB[0].ColorR : (byte)255;
                    MainData.List_PartItem[CurrentPartIndex].RGBValue[1] = Panel_PSU.gColorRGB.Count > 0 ? (byte)Panel_PSU.gColorRGB[0].ColorG : (byte)255;
                    MainData.List_PartItem[CurrentPartIndex].RGBValue[2] = Panel_PSU.gColorRGB.Count > 0 ? (byte)Panel_PSU.gColorRGB[0].ColorB : (byte)255;
                    MainData.List_PartItem[CurrentPartIndex].Brightness[1] = Panel_PSU.gBrightness;
                    MainData.List_PartItem[CurrentPartIndex].Speed[1] = Panel_PSU.gSpeed;
                    MainData.SetRegKey("LED", "T16 DIRECTION", Panel_PSU.gDirection.ToString(), RegistryValueKind.String);
                    // The multi-colour text is written only when more than one colour is present.
                    // With a single colour, the key keeps whatever value it held before.
                    if (Panel_PSU.gColorRGB.Count > 1)
                    {
                        string MultiColors = "";
                        // Each colour adds three values, each followed by a comma, and the text is
                        // padded with zero colours up to 12. For example, the colours (255,0,0)
                        // and (0,0,255) give "255,0,0,0,0,255," followed by ten "0,0,0," groups,
                        // which is 36 numbers. With more than 12 colours no padding is added and
                        // every colour is written.
                        for (int i = 0; i < Panel_PSU.gColorRGB.Count; i++)
                        {
                            MultiColors += (Panel_PSU.gColorRGB[i].ColorR.ToString() + ",");
                            MultiColors += (Panel_PSU.gColorRGB[i].ColorG.ToString() + ",");
                            MultiColors += (Panel_PSU.gColorRGB[i].ColorB.ToString() + ",");
                        }
                        for(int i=Panel_PSU.gColorRGB.Count;i<12;i++)
                        {
                            MultiColors += "0,";
                            MultiColors += "0,";
                            MultiColors += "0,";
                        }
                        MainData.SetRegKey("LED", "MultiColorsT16", MultiColors, RegistryValueKind.String);
                    }

                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                // These four checks compare against class DeviceID members and only clear
                // SettingData.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == Class_STRIKE_PRO_WIRELESS.DeviceID)
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == Class_STRIKE_700_WIRELESS_8K_HE.DeviceID)
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == Class_VERSA_PRO_WIRELESS.DeviceID)
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == Class_VERSA_300_WIRELESS_8K.DeviceID)
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
                // Exact id match that only clears SettingData; it is the last branch.
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1188")
                {
                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                }
            }
            catch (Exception ex)
            {
                // The log line holds the source file name of the top stack frame, the method name
                // and the full exception text. The file name comes out empty when no symbols are
                // present, because Path.GetFileName(null) returns null. The exception is not
                // rethrown, so callers cannot tell the method failed.
                Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        #endregion
    }
}
