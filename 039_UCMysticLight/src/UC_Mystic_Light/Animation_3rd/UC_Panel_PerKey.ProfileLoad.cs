/*
 * Rebuilds the per-key lighting settings for the device named by MainDeviceName from the current
 * profile's .cfg file, and copies part of them onto the on-screen key shapes.
 * Array_PerKey_ColorBall_Init replaces Class_PerKey.List_Profile_PerKey.ProfileData with three new
 * profiles. For each profile it builds a DeviceSetting holding one StyleSetting per style listed
 * for the device in MainData.List_PartItem. Each style reads its colors, speed and options from
 * INI keys in the device's section, using the hard-coded lists and strings as defaults. The
 * Customize style also loads a record for every key of the active US or JP layout, tints each key
 * shape, loads one style item per LED style enum value and updates controls on
 * MainData.main_window, so the method must run on the UI thread once those controls exist.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_PerKey.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_PerKey : UserControl
    {
        /// <summary>
        /// Every setting is read from the profile file each time this runs and nothing is cached,
        /// so calling it again after the file or CurrentProfileIndex changes reloads everything. It
        /// returns early, leaving the existing ProfileData untouched, when the device has no part
        /// item. Exceptions from malformed basic or custom color entries, or from Convert calls
        /// outside the per-key try blocks, reach the caller. By then ProfileData may already hold
        /// the new, partly filled profiles.
        /// </summary>
        public void Array_PerKey_ColorBall_Init()
        {
            // The file name comes from the main window's current profile index, so index 2 gives
            // "Profile_2.cfg". Every later read uses MainDeviceName as the section, so all three
            // profiles built below draw from this one file.
            Class_INI MyIni = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex + ".cfg");
            //初始化
            int Index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
            // This return happens before ProfileData is replaced, so a device with no part item
            // keeps whatever profiles were loaded earlier.
            if (Index < 0 || Index >= MainData.List_PartItem.Count)
                return;
            // Drops any previous profile data and starts from exactly three empty profiles. The
            // loop below adds one DeviceSetting to each, so after a full run every profile holds
            // one device.
            Class_PerKey.List_Profile_PerKey.ProfileData = new List<ProfileSetting>(){
                new ProfileSetting() { DeviceData = new List<DeviceSetting>()},
                new ProfileSetting() { DeviceData = new List<DeviceSetting>()},
                new ProfileSetting() { DeviceData = new List<DeviceSetting>()}
            };
            //for No.0 ~ 2
            for (int i = 0; i < Class_PerKey.List_Profile_PerKey.ProfileData.Count; i++)
            {
                // A new DeviceSetting and new style objects are created on each of the three
                // passes, so the profiles share no lists even though every pass reads the same
                // file and section. StyleSelectIndex falls back to the Uid text of the basic Disco
                // radio button, so that Uid must parse as an integer or Convert.ToInt32 throws.
                DeviceSetting device = new DeviceSetting() 
                { 
                    DeviceName = MainDeviceName, 
                    StyleSelectIndex = Convert.ToInt32(MyIni.IniReadValue(MainDeviceName, "StyleSelectIndex", RadioButton_PerKey_Basic_Disco.Uid)),
                    StyleData = new List<StyleSetting>()
                };
                // One StyleSetting is made per entry of the part item's Style list, in the same
                // order, so StyleData[j] matches Style[j]. StyleText is indexed with the same j,
                // so it needs at least as many entries as Style.
                for (int j = 0; j < MainData.List_PartItem[Index].Style.Count; j++)
                {
                    // LEDEffect is always true here, and each style gets its own empty key-setting
                    // and style-item lists. Only the Customize case fills those lists; every other
                    // case leaves them empty.
                    StyleSetting ss = new StyleSetting()
                    {
                        Style = MainData.List_PartItem[Index].Style[j],
                        LEDEffect = true,
                        PerKey_Cust_Item = new PerKey_Customized_Item()
                        { 
                            List_PerKey_KeySetting = new List<Class_PerKey.PerKey_KeySetting>(),
                            List_StyleItem = new List<PerKey_StyleItem>()
                        }
                    };
                    // Each case reads only the options its style uses, and fields a case does not
                    // set keep what StyleSetting gives them on construction. A style with no case
                    // here is still added to StyleData with only the initializer values.
                    switch (MainData.List_PartItem[Index].Style[j])
                    {
                        // Steady fixes RGBMode to false and reads a single color, with no speed.
                        case EnumStyle.Steady:
                        {
                            ss.RGBMode = false;
                            // The default list does two jobs. Its length sets how many Color keys
                            // are read (one here), and each entry becomes the default text for its
                            // key in the form R,G,B,True or False, which for this entry is
                            // "0,255,255,True".
                            List<ColorSetting> Steady = new List<ColorSetting>() { new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true }};
                            List<ColorSetting> Steady_List = new List<ColorSetting>();
                            // k walks the default list and key numbers are k + 1, so the first
                            // color is stored under a key ending in _Color1.
                            for (int k = 0; k < Steady.Count; k++)
                            {
                                // The key joins the basic prefix, the style's StyleText entry and
                                // the color number; for a StyleText entry of "Steady" the first
                                // key would be RadioButton_PerKey_Basic_Steady_Color1. The text
                                // read back is split on commas into the four fields parsed on the
                                // next line.
                                string[] strt = MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_Color" + (k + 1), Steady[k].ColorR + "," + Steady[k].ColorG + ","
                                + Steady[k].ColorB + "," + (Steady[k].ToggleButton ? "True" : "False")).Split(',');
                                // Fields 0 to 2 go through Convert.ToByte, so a number outside 0
                                // to 255 or non-numeric text throws. A stored value with fewer
                                // than four fields makes the strt[3] lookup throw. Neither case is
                                // caught anywhere in this method. The toggle is true only for the
                                // exact text "True", so "true" or "1" reads as false.
                                ColorSetting cs = new ColorSetting() { ColorR = Convert.ToByte(strt[0]), ColorG = Convert.ToByte(strt[1]), ColorB = Convert.ToByte(strt[2]), ToggleButton = strt[3] == "True" };
                                Steady_List.Add(cs);
                            }
                            // The list read from the file is stored. The default list only
                            // supplied key count and fallback text and is not kept.
                            ss.Color = Steady_List;
                            break;
                        }
                        // Breath keeps RGBMode false and reads two colors and a speed index.
                        case EnumStyle.Breath:
                        {
                            ss.RGBMode = false;
                            // Two default colors, so keys _Color1 and _Color2 are read, each
                            // falling back to its own entry here.
                            List<ColorSetting> Breath = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 255, ColorB = 255, ToggleButton = true },
                                new ColorSetting() { ColorR = 255, ColorG = 185, ColorB = 15, ToggleButton = true }
                            };
                            List<ColorSetting> Breath_List = new List<ColorSetting>();
                            for (int k = 0; k < Breath.Count; k++)
                            {
                                string[] strt = MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_Color" + (k + 1), Breath[k].ColorR + "," + Breath[k].ColorG + "," 
                                    + Breath[k].ColorB + "," + (Breath[k].ToggleButton ? "True" : "False")).Split(',');
                                ColorSetting cs = new ColorSetting() { ColorR = Convert.ToByte(strt[0]), ColorG = Convert.ToByte(strt[1]), ColorB = Convert.ToByte(strt[2]), ToggleButton = strt[3] == "True" };
                                Breath_List.Add(cs);
                            }
                            ss.Color = Breath_List;
                            // The speed index defaults to "1" and is parsed with Convert.ToInt32,
                            // which throws on text that is not an integer. Disco and StarLight
                            // below use "2" as their default instead.
                            ss.Speed = Convert.ToInt32(MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_LightSpeedIndex", "1"));
                            break;
                        }
                        // ColorCycle, like most cases below, lets the file choose between RGB mode
                        // and the stored color list.
                        case EnumStyle.ColorCycle:
                        {
                            // RGBMode is true only when the _ColorSettingIndex text is exactly
                            // "0". Since the default is also "0", falling back gives RGB mode,
                            // while "1" or any other text turns it off.
                            ss.RGBMode = MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_ColorSettingIndex", "0") == "0";
                            // Three default colors, so keys _Color1 to _Color3 are read.
                            List<ColorSetting> ColorCycle = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = true },
                                new ColorSetting() { ColorR = 255, ColorG = 255, ColorB = 0, ToggleButton = true } ,
                                new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true }
                            };
                            List<ColorSetting> ColorCycle_List = new List<ColorSetting>();
                            for (int k = 0; k < ColorCycle.Count; k++)
                            {
                                string[] strt = MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_Color" + (k + 1), ColorCycle[k].ColorR + "," + ColorCycle[k].ColorG 
                                    + "," + ColorCycle[k].ColorB + "," + (ColorCycle[k].ToggleButton ? "True" : "False")).Split(',');
                                ColorSetting cs = new ColorSetting() { ColorR = Convert.ToByte(strt[0]), ColorG = Convert.ToByte(strt[1]), ColorB = Convert.ToByte(strt[2]), ToggleButton = strt[3] == "True" };
                                ColorCycle_List.Add(cs);
                            }
                            ss.Color = ColorCycle_List;
                            ss.Speed = Convert.ToInt32(MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_LightSpeedIndex", "1"));
                            break;
                        }
                        // Wave reads the same color-mode switch, three colors and speed as
                        // ColorCycle, plus a direction.
                        case EnumStyle.Wave:
                        {
                            // As in ColorCycle, the text "0" or the "0" default selects RGB mode.
                            ss.RGBMode = MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_ColorSettingIndex", "0") == "0";
                            List<ColorSetting> Wave = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 255, ColorB = 255, ToggleButton = true },
                                new ColorSetting() { ColorR = 255, ColorG = 185, ColorB = 15, ToggleButton = true } ,
                                new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true }
                            };
                            List<ColorSetting> Wave_List = new List<ColorSetting>();
                            for (int k = 0; k < Wave.Count; k++)
                            {
                                string[] strt = MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_Color" + (k + 1), Wave[k].ColorR + "," + Wave[k].ColorG + ","
                                    + Wave[k].ColorB + "," + (Wave[k].ToggleButton ? "True" : "False")).Split(',');
                                ColorSetting cs = new ColorSetting() { ColorR = Convert.ToByte(strt[0]), ColorG = Convert.ToByte(strt[1]), ColorB = Convert.ToByte(strt[2]), ToggleButton = strt[3] == "True" };
                                Wave_List.Add(cs);
                            }
                            ss.Color = Wave_List;
                            ss.Speed = Convert.ToInt32(MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_LightSpeedIndex", "1"));
                            // Direction is read as an integer with "3" as its default, and the
                            // value is not checked against any range here.
                            ss.Direction = Convert.ToInt32(MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_Direction", "3"));
                            break;
                        }
                        // Disco stores only a speed index; its color list and RGBMode are left as
                        // constructed.
                        case EnumStyle.Disco:
                            // The speed default here is "2", not "1".
                            ss.Speed = Convert.ToInt32(MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_LightSpeedIndex", "2"));
                            break;
                        // Music has the color-mode switch and four default colors, so keys _Color1
                        // to _Color4 are read, but it reads no speed key.
                        case EnumStyle.Music:
                        {
                            ss.RGBMode = MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_ColorSettingIndex", "0") == "0";
                            List<ColorSetting> Music = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                new ColorSetting() { ColorR = 255, ColorG = 255, ColorB = 0, ToggleButton = true } ,
                                new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 0, ToggleButton = true },
                                new ColorSetting() { ColorR = 128, ColorG = 255, ColorB = 255, ToggleButton = true }
                            };
                            List<ColorSetting> Music_List = new List<ColorSetting>();
                            for (int k = 0; k < Music.Count; k++)
                            {
                                string[] strt = MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_Color" + (k + 1), Music[k].ColorR + "," + Music[k].ColorG + ","
                                    + Music[k].ColorB + "," + (Music[k].ToggleButton ? "True" : "False")).Split(',');
                                ColorSetting cs = new ColorSetting() { ColorR = Convert.ToByte(strt[0]), ColorG = Convert.ToByte(strt[1]), ColorB = Convert.ToByte(strt[2]), ToggleButton = strt[3] == "True" };
                                Music_List.Add(cs);
                            }
                            ss.Color = Music_List;
                            break;
                        }
                        // StarLight reads the color-mode switch, one color and a speed index.
                        case EnumStyle.StarLight:
                        {
                            ss.RGBMode = MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_ColorSettingIndex", "0") == "0";
                            List<ColorSetting> StarLight = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 185, ColorB = 0, ToggleButton = true } };
                            List<ColorSetting> StarLight_List = new List<ColorSetting>();
                            for (int k = 0; k < StarLight.Count; k++)
                            {
                                string[] strt = MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_Color" + (k + 1), StarLight[k].ColorR + "," + StarLight[k].ColorG + ","
                                    + StarLight[k].ColorB + "," + (StarLight[k].ToggleButton ? "True" : "False")).Split(',');
                                ColorSetting cs = new ColorSetting() { ColorR = Convert.ToByte(strt[0]), ColorG = Convert.ToByte(strt[1]), ColorB = Convert.ToByte(strt[2]), ToggleButton = strt[3] == "True" };
                                StarLight_List.Add(cs);
                            }
                            ss.Color = StarLight_List;
                            // StarLight's speed default is "2", like Disco's.
                            ss.Speed = Convert.ToInt32(MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_LightSpeedIndex", "2"));
                            break;
                        }
                        // Firework, Laser, Ripple and Comet follow the same shape: color-mode
                        // switch, one color and a speed index with default "1". They differ only
                        // in their default color text.
                        case EnumStyle.Firework:
                        {
                            ss.RGBMode = MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_ColorSettingIndex", "0") == "0";
                            List<ColorSetting> Firework = new List<ColorSetting>() { new ColorSetting() { ColorR = 128, ColorG = 255, ColorB = 255, ToggleButton = true } };
                            List<ColorSetting> Firework_List = new List<ColorSetting>();
                            for (int k = 0; k < Firework.Count; k++)
                            {
                                string[] strt = MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_Color" + (k + 1), Firework[k].ColorR + "," + Firework[k].ColorG + ","
                                    + Firework[k].ColorB + "," + (Firework[k].ToggleButton ? "True" : "False")).Split(',');
                                ColorSetting cs = new ColorSetting() { ColorR = Convert.ToByte(strt[0]), ColorG = Convert.ToByte(strt[1]), ColorB = Convert.ToByte(strt[2]), ToggleButton = strt[3] == "True" };
                                Firework_List.Add(cs);
                            }
                            ss.Color = Firework_List;
                            ss.Speed = Convert.ToInt32(MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_LightSpeedIndex", "1"));
                            break;
                        }
                        // Laser's default color text is the same as StarLight's and Comet's.
                        case EnumStyle.Laser:
                        {
                            ss.RGBMode = MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_ColorSettingIndex", "0") == "0";
                            List<ColorSetting> Laser = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 185, ColorB = 0, ToggleButton = true } };
                            List<ColorSetting> Laser_List = new List<ColorSetting>();
                            for (int k = 0; k < Laser.Count; k++)
                            {
                                string[] strt = MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_Color" + (k + 1), Laser[k].ColorR + "," + Laser[k].ColorG + ","
                                    + Laser[k].ColorB + "," + (Laser[k].ToggleButton ? "True" : "False")).Split(',');
                                ColorSetting cs = new ColorSetting() { ColorR = Convert.ToByte(strt[0]), ColorG = Convert.ToByte(strt[1]), ColorB = Convert.ToByte(strt[2]), ToggleButton = strt[3] == "True" };
                                Laser_List.Add(cs);
                            }
                            ss.Color = Laser_List;
                            ss.Speed = Convert.ToInt32(MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_LightSpeedIndex", "1"));
                            break;
                        }
                        // Reactive reads one color and a speed like its neighbours, but it fixes
                        // RGBMode to false instead of reading _ColorSettingIndex.
                        case EnumStyle.Reactive:
                        {
                            ss.RGBMode = false;
                            List<ColorSetting> Reactive = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 255, ColorB = 255, ToggleButton = true } };
                            List<ColorSetting> Reactive_List = new List<ColorSetting>();
                            for (int k = 0; k < Reactive.Count; k++)
                            {
                                string[] strt = MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_Color" + (k + 1), Reactive[k].ColorR + "," + Reactive[k].ColorG + ","
                                    + Reactive[k].ColorB + "," + (Reactive[k].ToggleButton ? "True" : "False")).Split(',');
                                ColorSetting cs = new ColorSetting() { ColorR = Convert.ToByte(strt[0]), ColorG = Convert.ToByte(strt[1]), ColorB = Convert.ToByte(strt[2]), ToggleButton = strt[3] == "True" };
                                Reactive_List.Add(cs);
                            }
                            ss.Color = Reactive_List;
                            ss.Speed = Convert.ToInt32(MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_LightSpeedIndex", "1"));
                            break;
                        }
                        // Ripple's default color text is the same as Firework's.
                        case EnumStyle.Ripple:
                        {
                            ss.RGBMode = MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_ColorSettingIndex", "0") == "0";
                            List<ColorSetting> Ripple = new List<ColorSetting>() { new ColorSetting() { ColorR = 128, ColorG = 255, ColorB = 255, ToggleButton = true } };
                            List<ColorSetting> Ripple_List = new List<ColorSetting>();
                            for (int k = 0; k < Ripple.Count; k++)
                            {
                                string[] strt = MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_Color" + (k + 1), Ripple[k].ColorR + "," + Ripple[k].ColorG + ","
                                    + Ripple[k].ColorB + "," + (Ripple[k].ToggleButton ? "True" : "False")).Split(',');
                                ColorSetting cs = new ColorSetting() { ColorR = Convert.ToByte(strt[0]), ColorG = Convert.ToByte(strt[1]), ColorB = Convert.ToByte(strt[2]), ToggleButton = strt[3] == "True" };
                                Ripple_List.Add(cs);
                            }
                            ss.Color = Ripple_List;
                            ss.Speed = Convert.ToInt32(MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_LightSpeedIndex", "1"));
                            break;
                        }
                        // Comet reads the same keys as Laser with the same defaults.
                        case EnumStyle.Comet:
                        {
                            ss.RGBMode = MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_ColorSettingIndex", "0") == "0";
                            List<ColorSetting> Comet = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 185, ColorB = 0, ToggleButton = true } };
                            List<ColorSetting> Comet_List = new List<ColorSetting>();
                            for (int k = 0; k < Comet.Count; k++)
                            {
                                string[] strt = MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_Color" + (k + 1), Comet[k].ColorR + "," + Comet[k].ColorG + ","
                                    + Comet[k].ColorB + "," + (Comet[k].ToggleButton ? "True" : "False")).Split(',');
                                ColorSetting cs = new ColorSetting() { ColorR = Convert.ToByte(strt[0]), ColorG = Convert.ToByte(strt[1]), ColorB = Convert.ToByte(strt[2]), ToggleButton = strt[3] == "True" };
                                Comet_List.Add(cs);
                            }
                            ss.Color = Comet_List;
                            ss.Speed = Convert.ToInt32(MyIni.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[Index].StyleText[j] + "_LightSpeedIndex", "1"));
                            break;
                        }
                        // Customize ignores the basic color keys. It loads the per-key layout and
                        // the custom style items into ss.PerKey_Cust_Item and updates several
                        // controls. Because the outer loop runs three times, this UI work is
                        // repeated once per profile with the same values.
                        case EnumStyle.Customize:
                            // RGBMode is forced to true for Customize, whatever the file holds.
                            ss.RGBMode = true;
                            // The selected custom style comes from the ComboBox_StyleSelectIndex
                            // key with default "5". It is parsed with Convert.ToInt32, which
                            // throws on non-integer text.
                            ss.PerKey_Cust_Item.Cust_StyleSelectedIndex = Convert.ToInt32(MyIni.IniReadValue(MainDeviceName, "ComboBox_StyleSelectIndex", "5"));
                            // The main window's style combo box is moved only when the current
                            // part tag contains this device name. Loading any other device leaves
                            // the combo box as it was.
                            if (MainData.main_window.CurrentPartTag.Contains(MainDeviceName))
                                MainData.main_window.ComboBox_Style.SelectedIndex = ss.PerKey_Cust_Item.Cust_StyleSelectedIndex;
                            #region Init PerKey_KeySetting
                            // Both layouts are hidden first so that exactly one is visible after
                            // the switch. If Class_PerKey.Language is neither US nor JP, both stay
                            // hidden and no key settings are added.
                            PerKey_LayoutRoot_US.Visibility = Visibility.Collapsed;
                            PerKey_LayoutRoot_JP.Visibility = Visibility.Collapsed;
                            switch (Class_PerKey.Language)
                            {
                                // Shows the US layout and builds its key settings.
                                case Class_PerKey.EnumLanguage.US:
                                    PerKey_LayoutRoot_US.Visibility = Visibility.Visible;
                                    // Every shape in the US list gets one PerKey_KeySetting whose
                                    // index n matches its position in PerKey_RadioButtonList_US,
                                    // so the key-setting list lines up with the shape list.
                                    for (int n = 0; n < Class_PerKey.PerKey_RadioButtonList_US.Count; n++)
                                    {
                                        // The initializer holds the defaults used when a key has
                                        // no stored record: Disco style, speed 1, center 50/50,
                                        // wave length 1, wave mode 0, direction 1, group 0 and
                                        // seven color balls, the last with its toggle off.
                                        // KeyIndex is the shape's Tag read as hexadecimal, so a
                                        // Tag of "1A" gives 26. A Tag that is not hex or is above
                                        // FF throws here, outside the try.
                                        Class_PerKey.PerKey_KeySetting PKS = new Class_PerKey.PerKey_KeySetting()
                                        {
                                            index = n,
                                            KeyIndex = Convert.ToByte(Class_PerKey.PerKey_RadioButtonList_US[n].Tag.ToString(), 16),
                                            LEDStyle = Class_PerKey.Enum_ComboBox_LED_Style_V6.Disco,
                                            CurrentSpeed = 1,
                                            Center_X = 50,
                                            Center_Y = 50,
                                            WaveLenth = 1,
                                            WaveMode = 0,
                                            WaveDirection = 1,
                                            Group = 0,
                                            ColorBall_RGB = new List<ColorSetting>() {
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = false }
                                            }
                                        };
                                        // Any exception while parsing the stored record goes to
                                        // the catch below, which sets every field back to its
                                        // default. A bad record therefore never leaves a key
                                        // half-loaded.
                                        try
                                        {
                                            // Each key's record is stored under the shape's Name.
                                            // The layout is 36 comma-separated fields: 0 is the
                                            // style number, 1 the speed, 2 and 3 the center X and
                                            // Y, 4 the wave length, 5 the wave mode and 6 the wave
                                            // direction. Fields 7 to 34 hold seven colors of four
                                            // fields each, and field 35 holds the group.
                                            string[] strs = MyIni.IniReadValue(MainDeviceName, Class_PerKey.PerKey_RadioButtonList_US[n].Name, "null").Split(',');
                                            // The "null" default splits into one field and fails
                                            // this test, so the initializer defaults stay as they
                                            // are. A record with 2 to 34 fields passes the test
                                            // but then reads past the end of the array, and the
                                            // catch restores the defaults.
                                            if (strs.Length > 1)
                                            {
                                                // The stored number is compared with each defined
                                                // value of the enum. If none matches, LEDStyle keeps
                                                // its Disco default. Non-numeric text in field 0
                                                // throws on the first comparison and goes to the
                                                // catch.
                                                foreach (Class_PerKey.Enum_ComboBox_LED_Style_V6 value in Enum.GetValues(typeof(Class_PerKey.Enum_ComboBox_LED_Style_V6)))
                                                {
                                                    if (Convert.ToInt32(strs[0]) == (int)value)
                                                    {
                                                        PKS.LEDStyle = value;
                                                        break;
                                                    }
                                                }
                                                // These doubles are parsed with the invariant
                                                // culture, so "1.5" reads the same under any system
                                                // locale. AllowDecimalPoint alone rejects signs and
                                                // surrounding spaces, so text such as "-1" or " 2"
                                                // falls back to the default instead of throwing.
                                                PKS.CurrentSpeed = double.TryParse(strs[1], System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double CurrentSpeed) ? CurrentSpeed : 1;
                                                PKS.Center_X = double.TryParse(strs[2], System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double Center_X) ? Center_X : 50;
                                                PKS.Center_Y = double.TryParse(strs[3], System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double Center_Y) ? Center_Y : 50;
                                                PKS.WaveLenth = double.TryParse(strs[4], System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double WaveLenth) ? WaveLenth : 1;
                                                // Wave mode and direction must be whole numbers from
                                                // 0 to 255. Anything else, including a value over
                                                // 255, falls back to 0 and 1.
                                                PKS.WaveMode = byte.TryParse(strs[5], out byte WaveMode) ? WaveMode : (byte)0;
                                                PKS.WaveDirection = byte.TryParse(strs[6], out byte WaveDirection) ? WaveDirection : (byte)1;
                                                // All seven color balls are overwritten, so the
                                                // record must carry all 28 color fields. The
                                                // defaults' list is reused and its elements are
                                                // changed in place.
                                                for (int k = 0; k < 7; k++)
                                                {
                                                    // Color k starts at field 4k + 7, so k = 0 uses
                                                    // fields 7 to 10 and k = 6 uses fields 31 to 34.
                                                    // Convert.ToByte throws on text outside 0 to 255,
                                                    // which sends the key to the catch.
                                                    PKS.ColorBall_RGB[k].ColorR = Convert.ToByte(strs[4 * k + 7]);
                                                    PKS.ColorBall_RGB[k].ColorG = Convert.ToByte(strs[4 * k + 8]);
                                                    PKS.ColorBall_RGB[k].ColorB = Convert.ToByte(strs[4 * k + 9]);
                                                    // Only the exact text "True" turns the toggle on.
                                                    PKS.ColorBall_RGB[k].ToggleButton = strs[4 * k + 10] == "True";
                                                }
                                                //2022/12/04 新增群組的功能
                                                try
                                                {
                                                    // The group is the 36th field and has its own try. A
                                                    // 35-field record without a group therefore keeps
                                                    // the colors and other values it just loaded and
                                                    // gets group 0.
                                                    PKS.Group = Convert.ToInt32(strs[35]);
                                                }
                                                catch (Exception)
                                                {
                                                    PKS.Group = 0;
                                                }
                                                //End
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            // Restores the same values as the initializer.
                                            // ColorBall_RGB gets a fresh list because the color
                                            // loop may already have changed some elements of the
                                            // old list before failing.
                                            PKS.index = n;
                                            PKS.KeyIndex = Convert.ToByte(Class_PerKey.PerKey_RadioButtonList_US[n].Tag.ToString(), 16);
                                            PKS.LEDStyle = Class_PerKey.Enum_ComboBox_LED_Style_V6.Disco;
                                            PKS.CurrentSpeed = 1;
                                            PKS.Center_X = 50;
                                            PKS.Center_Y = 50;
                                            PKS.WaveLenth = 1;
                                            PKS.WaveMode = 0;
                                            PKS.WaveDirection = 1;
                                            PKS.Group = 0;
                                            PKS.ColorBall_RGB = new List<ColorSetting>()
                                            {
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = false }
                                            };
                                        }
                                        // The key setting is added whether it was loaded or
                                        // defaulted, so List_PerKey_KeySetting ends with one entry
                                        // per US shape.
                                        ss.PerKey_Cust_Item.List_PerKey_KeySetting.Add(PKS);
                                        // 0x66 is 102 out of 255, so the fill shows the first
                                        // color at about 40 percent opacity.
                                        byte alpha = 0x66;
                                        // Keys with style Off, or with a first color of 0,0,0, get
                                        // alpha 0 and so a fully transparent fill. Only color ball
                                        // 0 decides the tint.
                                        if (PKS.LEDStyle == Class_PerKey.Enum_ComboBox_LED_Style_V6.Off || (PKS.ColorBall_RGB[0].ColorR == 0 && PKS.ColorBall_RGB[0].ColorG == 0 && PKS.ColorBall_RGB[0].ColorB == 0))
                                            alpha = 0;
                                        // The brush combines color ball 0 with the chosen alpha. A
                                        // key loaded with a non-Off style and first color 255,0,0
                                        // gets ARGB 102,255,0,0.
                                        Class_PerKey.PerKey_RadioButtonList_US[n].Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, (byte)PKS.ColorBall_RGB[0].ColorR, (byte)PKS.ColorBall_RGB[0].ColorG, (byte)PKS.ColorBall_RGB[0].ColorB));
                                        // A white stroke is assigned, but its thickness is set to
                                        // 0 on the next line, so no outline is drawn after
                                        // loading.
                                        Class_PerKey.PerKey_RadioButtonList_US[n].Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
                                        Class_PerKey.PerKey_RadioButtonList_US[n].StrokeThickness = 0;
                                    }
                                    break;
                                // The JP branch repeats the US branch step for step on
                                // PerKey_RadioButtonList_JP, with the same record layout, defaults
                                // and tinting rules.
                                case Class_PerKey.EnumLanguage.JP:
                                    PerKey_LayoutRoot_JP.Visibility = Visibility.Visible;
                                    // One key setting per JP shape, with index n matching the
                                    // shape's position in that list.
                                    for (int n = 0; n < Class_PerKey.PerKey_RadioButtonList_JP.Count; n++)
                                    {
                                        Class_PerKey.PerKey_KeySetting PKS = new Class_PerKey.PerKey_KeySetting()
                                        {
                                            index = n,
                                            KeyIndex = Convert.ToByte(Class_PerKey.PerKey_RadioButtonList_JP[n].Tag.ToString(), 16),
                                            LEDStyle = Class_PerKey.Enum_ComboBox_LED_Style_V6.Disco,
                                            CurrentSpeed = 1,
                                            Center_X = 50,
                                            Center_Y = 50,
                                            WaveLenth = 1,
                                            WaveMode = 0,
                                            WaveDirection = 1,
                                            Group = 0,
                                            ColorBall_RGB = new List<ColorSetting>() {
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = false }
                                            }
                                        };
                                        try
                                        {
                                            // Records are looked up by the JP shape's Name in the
                                            // same device section.
                                            string[] strs = MyIni.IniReadValue(MainDeviceName, Class_PerKey.PerKey_RadioButtonList_JP[n].Name, "null").Split(',');
                                            // As in the US branch, the one-field "null" default
                                            // keeps the initializer values, and a short record
                                            // ends in the catch.
                                            if (strs.Length > 1)
                                            {
                                                // Unmatched style numbers leave LEDStyle at Disco
                                                // here too.
                                                foreach (Class_PerKey.Enum_ComboBox_LED_Style_V6 value in Enum.GetValues(typeof(Class_PerKey.Enum_ComboBox_LED_Style_V6)))
                                                {
                                                    if (Convert.ToInt32(strs[0]) == (int)value)
                                                    {
                                                        PKS.LEDStyle = value;
                                                        break;
                                                    }
                                                }
                                                PKS.CurrentSpeed = double.TryParse(strs[1], System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double CurrentSpeed) ? CurrentSpeed : 1;
                                                PKS.Center_X = double.TryParse(strs[2], System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double Center_X) ? Center_X : 50;
                                                PKS.Center_Y = double.TryParse(strs[3], System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double Center_Y) ? Center_Y : 50;
                                                PKS.WaveLenth = double.TryParse(strs[4], System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double WaveLenth) ? WaveLenth : 1;
                                                PKS.WaveMode = byte.TryParse(strs[5], out byte WaveMode) ? WaveMode : (byte)0;
                                                PKS.WaveDirection = byte.TryParse(strs[6], out byte WaveDirection) ? WaveDirection : (byte)1;
                                                // Color k again spans fields 4k + 7 to 4k + 10, for
                                                // 28 color fields in all.
                                                for (int k = 0; k < 7; k++)
                                                {
                                                    PKS.ColorBall_RGB[k].ColorR = Convert.ToByte(strs[4 * k + 7]);
                                                    PKS.ColorBall_RGB[k].ColorG = Convert.ToByte(strs[4 * k + 8]);
                                                    PKS.ColorBall_RGB[k].ColorB = Convert.ToByte(strs[4 * k + 9]);
                                                    PKS.ColorBall_RGB[k].ToggleButton = strs[4 * k + 10] == "True";
                                                }
                                                //2022/12/04 新增群組的功能
                                                try
                                                {
                                                    // Field 35 is optional, just as in the US branch, so
                                                    // older 35-field records still load with group 0.
                                                    PKS.Group = Convert.ToInt32(strs[35]);
                                                }
                                                catch (Exception)
                                                {
                                                    PKS.Group = 0;
                                                }
                                                //End
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            // Every field is restored, including a fresh color
                                            // list, matching the JP initializer.
                                            PKS.index = n;
                                            PKS.KeyIndex = Convert.ToByte(Class_PerKey.PerKey_RadioButtonList_JP[n].Tag.ToString(), 16);
                                            PKS.LEDStyle = Class_PerKey.Enum_ComboBox_LED_Style_V6.Disco;
                                            PKS.CurrentSpeed = 1;
                                            PKS.Center_X = 50;
                                            PKS.Center_Y = 50;
                                            PKS.WaveLenth = 1;
                                            PKS.WaveMode = 0;
                                            PKS.WaveDirection = 1;
                                            PKS.Group = 0;
                                            PKS.ColorBall_RGB = new List<ColorSetting>()
                                            {
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = false }
                                            };
                                        }
                                        // Added whether loaded or defaulted, so the JP key-setting
                                        // list has one entry per JP shape.
                                        ss.PerKey_Cust_Item.List_PerKey_KeySetting.Add(PKS);
                                        byte alpha = 0x66;
                                        // Off style or a first color of 0,0,0 gives a transparent
                                        // fill, as for US keys.
                                        if (PKS.LEDStyle == Class_PerKey.Enum_ComboBox_LED_Style_V6.Off || (PKS.ColorBall_RGB[0].ColorR == 0 && PKS.ColorBall_RGB[0].ColorG == 0 && PKS.ColorBall_RGB[0].ColorB == 0))
                                            alpha = 0;
                                        // The tint uses color ball 0 with the chosen alpha, as for
                                        // US keys.
                                        Class_PerKey.PerKey_RadioButtonList_JP[n].Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, (byte)PKS.ColorBall_RGB[0].ColorR, (byte)PKS.ColorBall_RGB[0].ColorG, (byte)PKS.ColorBall_RGB[0].ColorB));
                                        Class_PerKey.PerKey_RadioButtonList_JP[n].Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
                                        Class_PerKey.PerKey_RadioButtonList_JP[n].StrokeThickness = 0;
                                    }
                                    break;
                            }
                            #endregion Init PerKey_KeySetting END
                            // Selects the main window's advanced per-key radio button whenever a
                            // Customize style is loaded.
                            MainData.main_window.RadioButton_PerKey_Advanced_Select.IsChecked = true;
                            if (Index > -1)
                            {
                                // Builds one PerKey_StyleItem for each value of the LED style
                                // enum, in the order Enum.GetValues returns them (sorted by
                                // underlying value), and appends it after the switch.
                                // List_StyleItem therefore gets one entry per enum value, and
                                // values with no case below are added as constructed.
                                foreach (Class_PerKey.Enum_ComboBox_LED_Style_V6 value in Enum.GetValues(typeof(Class_PerKey.Enum_ComboBox_LED_Style_V6)))
                                {
                                    // A new item for each value keeps the color lists of different
                                    // styles independent.
                                    PerKey_StyleItem item = new PerKey_StyleItem();
                                    switch (value)
                                    {
                                        // Off maps to EnumStyle.Off and reads nothing from the
                                        // file.
                                        case Class_PerKey.Enum_ComboBox_LED_Style_V6.Off:
                                            item.Style = EnumStyle.Off;
                                            break;
                                        // Custom colors use keys named after the enum value, for
                                        // example Steady_Cust_Color1, so renaming an enum member
                                        // changes which keys are read.
                                        case Class_PerKey.Enum_ComboBox_LED_Style_V6.Steady:
                                        {
                                            item.Style = EnumStyle.Steady;
                                            // One default color, so only Steady_Cust_Color1 is
                                            // read.
                                            List<ColorSetting> Steady = new List<ColorSetting> { new ColorSetting() { ColorR = 255, ColorG = 255, ColorB = 255, ToggleButton = true } };
                                            List<ColorSetting> Steady_List = new List<ColorSetting>();
                                            for (int k = 0; k < Steady.Count; k++)
                                            {
                                                // As with the basic colors, a stored value needs
                                                // four comma-separated fields with bytes in the
                                                // first three, or this throws outside any try.
                                                string[] strt = MyIni.IniReadValue(MainDeviceName, value.ToString() + "_Cust_Color" + (k + 1), Steady[k].ColorR + "," + Steady[k].ColorG + ","
                                                + Steady[k].ColorB + "," + (Steady[k].ToggleButton ? "True" : "False")).Split(',');
                                                ColorSetting cs = new ColorSetting() { ColorR = Convert.ToByte(strt[0]), ColorG = Convert.ToByte(strt[1]), ColorB = Convert.ToByte(strt[2]), ToggleButton = strt[3] == "True" };
                                                Steady_List.Add(cs);
                                            }
                                            item.ColorBall_RGB = Steady_List;
                                            break;
                                        }
                                        // Breath reads four colors, the last two off by default,
                                        // and a speed.
                                        case Class_PerKey.Enum_ComboBox_LED_Style_V6.Breath:
                                        {
                                            item.Style = EnumStyle.Breath;
                                            // Four defaults, so Breath_Cust_Color1 to
                                            // Breath_Cust_Color4 are read.
                                            List<ColorSetting> Breath = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 255, ColorB = 255, ToggleButton = true },
                                            new ColorSetting() { ColorR = 255, ColorG = 185, ColorB = 15, ToggleButton = true },
                                            new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = false }, new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = false } };
                                            List<ColorSetting> Breath_List = new List<ColorSetting>();
                                            for (int k = 0; k < Breath.Count; k++)
                                            {
                                                string[] strt = MyIni.IniReadValue(MainDeviceName, value.ToString()+ "_Cust_Color" + (k + 1), Breath[k].ColorR + "," + Breath[k].ColorG + "," 
                                                    + Breath[k].ColorB + "," + (Breath[k].ToggleButton ? "True" : "False")).Split(',');
                                                ColorSetting cs = new ColorSetting() { ColorR = Convert.ToByte(strt[0]), ColorG = Convert.ToByte(strt[1]), ColorB = Convert.ToByte(strt[2]), ToggleButton = strt[3] == "True" };
                                                Breath_List.Add(cs);
                                            }
                                            item.ColorBall_RGB = Breath_List;
                                            // LightSpeed uses TryParse with the invariant culture,
                                            // so bad or signed text falls back to 8 instead of
                                            // throwing. The default text and the fallback are the
                                            // same number.
                                            item.LightSpeed = double.TryParse(MyIni.IniReadValue(MainDeviceName, value.ToString() + "_Cust_LightSpeed", "8"), System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double LightSpeed) ? LightSpeed : 8;
                                            break;
                                        }
                                        // ColorCycle reads seven colors, six on and the seventh
                                        // off by default, and a speed with default 8.
                                        case Class_PerKey.Enum_ComboBox_LED_Style_V6.ColorCycle:
                                        {
                                            item.Style = EnumStyle.ColorCycle;
                                            // Seven defaults, so ColorCycle_Cust_Color1 to
                                            // ColorCycle_Cust_Color7 are read.
                                            List<ColorSetting> ColorCycle = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                            new ColorSetting() { ColorR = 255, ColorG = 255, ColorB = 0, ToggleButton = true },
                                            new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 0, ToggleButton = true },
                                            new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true },
                                            new ColorSetting() { ColorR = 0, ColorG = 0, ColorB = 255, ToggleButton = true },
                                            new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = true }, new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = false }
                                            };
                                            List<ColorSetting> ColorCycle_List = new List<ColorSetting>();
                                            for (int k = 0; k < ColorCycle.Count; k++)
                                            {
                                                string[] strt = MyIni.IniReadValue(MainDeviceName, value.ToString() + "_Cust_Color" + (k + 1), ColorCycle[k].ColorR + "," + ColorCycle[k].ColorG + "," 
                                                    + ColorCycle[k].ColorB + "," + (ColorCycle[k].ToggleButton ? "True" : "False")).Split(',');
                                                ColorSetting cs = new ColorSetting() { ColorR = Convert.ToByte(strt[0]), ColorG = Convert.ToByte(strt[1]), ColorB = Convert.ToByte(strt[2]), ToggleButton = strt[3] == "True" };
                                                ColorCycle_List.Add(cs);
                                            }
                                            item.ColorBall_RGB = ColorCycle_List;
                                            // Same fallback rule as Breath: 8 on unparsable text.
                                            item.LightSpeed = double.TryParse(MyIni.IniReadValue(MainDeviceName, value.ToString() + "_Cust_LightSpeed", "8"), System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double LightSpeed) ? LightSpeed : 8;
                                            break;
                                        }
                                        // Wave reads seven colors, a speed (default 5), wave
                                        // length, mode, direction and a center point, then moves
                                        // the main window's center marker to match.
                                        case Class_PerKey.Enum_ComboBox_LED_Style_V6.Wave:
                                        {
                                            item.Style = EnumStyle.Wave;
                                            // Seven defaults, the last one off, so keys
                                            // _Cust_Color1 to _Cust_Color7 are read.
                                            List<ColorSetting> Wave = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                            new ColorSetting() { ColorR = 255, ColorG = 255, ColorB = 0, ToggleButton = true },
                                            new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 0, ToggleButton = true },
                                            new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true },
                                            new ColorSetting() { ColorR = 0, ColorG = 0, ColorB = 255, ToggleButton = true },
                                            new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = true }, new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = false }
                                            };
                                            List<ColorSetting> Wave_List = new List<ColorSetting>();
                                            for (int k = 0; k < Wave.Count; k++)
                                            {
                                                string[] strt = MyIni.IniReadValue(MainDeviceName, value.ToString() + "_Cust_Color" + (k + 1), Wave[k].ColorR + "," + Wave[k].ColorG + "," 
                                                    + Wave[k].ColorB + "," + (Wave[k].ToggleButton ? "True" : "False")).Split(',');
                                                ColorSetting cs = new ColorSetting() { ColorR = Convert.ToByte(strt[0]), ColorG = Convert.ToByte(strt[1]), ColorB = Convert.ToByte(strt[2]), ToggleButton = strt[3] == "True" };
                                                Wave_List.Add(cs);
                                            }
                                            item.ColorBall_RGB = Wave_List;
                                            item.LightSpeed = double.TryParse(MyIni.IniReadValue(MainDeviceName, value.ToString() + "_Cust_LightSpeed", "5"), System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double LightSpeed) ? LightSpeed : 5;
                                            // Wave length falls back to 1 on text that is not an
                                            // unsigned decimal number.
                                            item.WaveLenth = double.TryParse(MyIni.IniReadValue(MainDeviceName, value.ToString() + "_Cust_WaveLenth", "1"), System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double WaveLenth) ? WaveLenth : 1;
                                            // Mode and direction go through Convert.ToByte. Unlike
                                            // the TryParse reads around them, text that is not a
                                            // whole number from 0 to 255 throws and is not caught
                                            // here.
                                            item.WaveMode = Convert.ToByte(MyIni.IniReadValue(MainDeviceName, value.ToString() + "_Cust_WaveMode", "0"));
                                            item.WaveDirection = Convert.ToByte(MyIni.IniReadValue(MainDeviceName, value.ToString() + "_Cust_WaveDirection", "1"));
                                            // The center is stored as a percentage of the
                                            // selection area, with 50 meaning the middle, and it
                                            // falls back to 50 on unparsable text.
                                            item.Center_X = double.TryParse(MyIni.IniReadValue(MainDeviceName, value.ToString() + "_Cust_Center_X", "50"), System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double Center_X) ? Center_X : 50;
                                            item.Center_Y = double.TryParse(MyIni.IniReadValue(MainDeviceName, value.ToString() + "_Cust_Center_Y", "50"), System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double Center_Y) ? Center_Y : 50;
                                            // The percentage becomes pixels inside
                                            // Border_PerKey_SelectCenter. With a border 200 wide
                                            // and Center_X 50, Image_Center_X becomes 100.
                                            MainData.main_window.Image_Center_X = MainData.main_window.Border_PerKey_SelectCenter.Width * item.Center_X / 100;
                                            MainData.main_window.Image_Center_Y = MainData.main_window.Border_PerKey_SelectCenter.Height * item.Center_Y / 100;
                                            // The pixel center becomes the marker's left edge,
                                            // clamped to the border. With a marker 20 wide in a
                                            // 200-wide border, center 100 gives 100 - 10 = 90.
                                            // Center 0 puts the left edge at or below 0, so it
                                            // becomes 0. Center 200 puts the right edge at 210, at
                                            // or past 195, so it becomes 200 - 20 - 5 = 175,
                                            // leaving a 5-pixel margin.
                                            if (MainData.main_window.Image_Center_X - MainData.main_window.Image_Center.Width / 2 <= 0)
                                                MainData.main_window.Image_Center_X = 0;
                                            else if (MainData.main_window.Image_Center_X + MainData.main_window.Image_Center.Width / 2 >= MainData.main_window.Border_PerKey_SelectCenter.Width - 5)
                                                MainData.main_window.Image_Center_X = MainData.main_window.Border_PerKey_SelectCenter.Width - MainData.main_window.Image_Center.Width - 5;
                                            else
                                                MainData.main_window.Image_Center_X -= MainData.main_window.Image_Center.Width / 2;
                                            // The vertical coordinate goes through the same
                                            // three-way clamp against the border's height. It pins
                                            // to 0 at the top and to height minus marker height
                                            // minus 5 at the bottom.
                                            if (MainData.main_window.Image_Center_Y - MainData.main_window.Image_Center.Height / 2 <= 0)
                                                MainData.main_window.Image_Center_Y = 0;
                                            else if (MainData.main_window.Image_Center_Y + MainData.main_window.Image_Center.Height / 2 >= MainData.main_window.Border_PerKey_SelectCenter.Height - 5)
                                                MainData.main_window.Image_Center_Y = MainData.main_window.Border_PerKey_SelectCenter.Height - MainData.main_window.Image_Center.Height - 5;
                                            else
                                                MainData.main_window.Image_Center_Y -= MainData.main_window.Image_Center.Width / 2;
                                            // The clamped values are applied as the marker's left
                                            // and top margins.
                                            MainData.main_window.Image_Center.Margin = new Thickness(MainData.main_window.Image_Center_X, MainData.main_window.Image_Center_Y, 0, 0);
                                            break;
                                        }
                                        // Disco has no custom colors, only a speed.
                                        case Class_PerKey.Enum_ComboBox_LED_Style_V6.Disco:
                                        {
                                            item.Style = EnumStyle.Disco;
                                            // Speed defaults to 1 and falls back to 1 on
                                            // unparsable text.
                                            item.LightSpeed = double.TryParse(MyIni.IniReadValue(MainDeviceName, value.ToString() +"_Cust_LightSpeed", "1"), System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double LightSpeed) ? LightSpeed : 1;
                                            break;
                                        }
                                        // Reactive reads two colors, the second with default 0,0,0
                                        // and its toggle on, and a speed.
                                        case Class_PerKey.Enum_ComboBox_LED_Style_V6.Reactive:
                                        {
                                            item.Style = EnumStyle.Reactive;
                                            List<ColorSetting> Reactive = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 255, ColorB = 255, ToggleButton = true },
                                            new ColorSetting() { ColorR = 0, ColorG = 0, ColorB = 0, ToggleButton = true }
                                            };
                                            List<ColorSetting> Reactive_List = new List<ColorSetting>();
                                            for (int k = 0; k < Reactive.Count; k++)
                                            {
                                                string[] strt = MyIni.IniReadValue(MainDeviceName, value.ToString() + "_Cust_Color" + (k + 1), Reactive[k].ColorR + "," + Reactive[k].ColorG + "," 
                                                    + Reactive[k].ColorB + "," + (Reactive[k].ToggleButton ? "True" : "False")).Split(',');
                                                ColorSetting cs = new ColorSetting() { ColorR = Convert.ToByte(strt[0]), ColorG = Convert.ToByte(strt[1]), ColorB = Convert.ToByte(strt[2]), ToggleButton = strt[3] == "True" };
                                                Reactive_List.Add(cs);
                                            }
                                            item.ColorBall_RGB = Reactive_List;
                                            // Speed defaults to 3, with the same TryParse
                                            // fallback.
                                            item.LightSpeed = double.TryParse(MyIni.IniReadValue(MainDeviceName, value.ToString() + "_Cust_LightSpeed", "3"), System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double LightSpeed) ? LightSpeed : 3;
                                            break;
                                        }
                                        // Ripple reads seven colors with only the first on by
                                        // default, a speed with default 3 and a wave length with
                                        // default 1.
                                        case Class_PerKey.Enum_ComboBox_LED_Style_V6.Ripple:
                                        {
                                            item.Style = EnumStyle.Ripple;
                                            // Seven defaults, so keys _Cust_Color1 to _Cust_Color7
                                            // are read.
                                            List<ColorSetting> Ripple = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                            new ColorSetting() { ColorR = 255, ColorG = 255, ColorB = 0, ToggleButton = false },
                                            new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 0, ToggleButton = false },
                                            new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = false },
                                            new ColorSetting() { ColorR = 0, ColorG = 0, ColorB = 255, ToggleButton = false },
                                            new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = false }, new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = false }
                                            };
                                            List<ColorSetting> Ripple_List = new List<ColorSetting>();
                                            for (int k = 0; k < Ripple.Count; k++)
                                            {
                                                string[] strt = MyIni.IniReadValue(MainDeviceName, value.ToString() + "_Cust_Color" + (k + 1), Ripple[k].ColorR + "," + Ripple[k].ColorG + "," 
                                                    + Ripple[k].ColorB + "," + (Ripple[k].ToggleButton ? "True" : "False")).Split(',');
                                                ColorSetting cs = new ColorSetting() { ColorR = Convert.ToByte(strt[0]), ColorG = Convert.ToByte(strt[1]), ColorB = Convert.ToByte(strt[2]), ToggleButton = strt[3] == "True" };
                                                Ripple_List.Add(cs);
                                            }
                                            item.ColorBall_RGB = Ripple_List;
                                            // Both values use TryParse, so bad text falls back to
                                            // 3 and 1 instead of throwing.
                                            item.LightSpeed = double.TryParse(MyIni.IniReadValue(MainDeviceName, value.ToString() + "_Cust_LightSpeed", "3"), System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double LightSpeed) ? LightSpeed : 3;
                                            item.WaveLenth = double.TryParse(MyIni.IniReadValue(MainDeviceName, value.ToString() + "_Cust_WaveLenth", "1"), System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double WaveLenth) ? WaveLenth : 1;
                                            break;
                                        }
                                        // Comet reads seven colors (first on, the rest off by
                                        // default), a speed with default 1.5 and a wave length
                                        // with default 5.
                                        case Class_PerKey.Enum_ComboBox_LED_Style_V6.Comet:
                                        {
                                            item.Style = EnumStyle.Comet;
                                            // Seven defaults, so Comet_Cust_Color1 to
                                            // Comet_Cust_Color7 are read.
                                            List<ColorSetting> Comet = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true }, new ColorSetting() { ColorR = 255, ColorG = 255, ColorB = 0, ToggleButton = false },
                                            new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 0, ToggleButton = false }, new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = false },
                                            new ColorSetting() { ColorR = 0, ColorG = 0, ColorB = 255, ToggleButton = false }, new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = false },
                                            new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = false }
                                            };
                                            List<ColorSetting> Comet_List = new List<ColorSetting>();
                                            for (int k = 0; k < Comet.Count; k++)
                                            {
                                                string[] strt = MyIni.IniReadValue(MainDeviceName, value.ToString()+ "_Cust_Color" + (k + 1), Comet[k].ColorR + "," + Comet[k].ColorG + "," 
                                                    + Comet[k].ColorB + "," + (Comet[k].ToggleButton ? "True" : "False")).Split(',');
                                                ColorSetting cs = new ColorSetting() { ColorR = Convert.ToByte(strt[0]), ColorG = Convert.ToByte(strt[1]), ColorB = Convert.ToByte(strt[2]), ToggleButton = strt[3] == "True" };
                                                Comet_List.Add(cs);
                                            }
                                            item.ColorBall_RGB = Comet_List;
                                            // The default text "1.5" parses under the invariant
                                            // culture, so the decimal point works even on locales
                                            // that write decimals with a comma.
                                            item.LightSpeed = double.TryParse(MyIni.IniReadValue(MainDeviceName, value.ToString() + "_Cust_LightSpeed", "1.5"), System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double LightSpeed) ? LightSpeed : 1.5;
                                            item.WaveLenth = double.TryParse(MyIni.IniReadValue(MainDeviceName, value.ToString() + "_Cust_WaveLenth", "5"), System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double WaveLenth) ? WaveLenth : 5;
                                            break;
                                        }
                                    }
                                    // Appended after the switch, so every enum value adds exactly
                                    // one item, including values the switch does not handle.
                                    ss.PerKey_Cust_Item.List_StyleItem.Add(item);
                                }
                            }
                            break;
                        // Off adds a StyleSetting with only the initializer values.
                        case EnumStyle.Off:
                            break;
                    }
                    // The style is appended at the same position as its entry in the part item's
                    // Style list.
                    device.StyleData.Add(ss);
                }
                // Each profile gets exactly one device, because its DeviceData list was created
                // empty at the start of this call.
                Class_PerKey.List_Profile_PerKey.ProfileData[i].DeviceData.Add(device);
            }
        }
    }
}
