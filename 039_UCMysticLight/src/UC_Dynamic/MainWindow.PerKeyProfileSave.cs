/*
 * Saves the settings of the current lighting profile for two specific device IDs into INI-style
 * config files. The profile number goes into ProfileInfo.cfg, and the device's settings go into
 * Profile_<n>.cfg under mainDevice. For the first device, the values come from the in-memory
 * Class_PerKey profile model. The data used is the style picked by StyleSelectIndex, and for the
 * Customize style also every key and the chosen custom sub-style. For the second device, the
 * values are read directly from the checked WPF controls, and from Class_4Zone for the custom zone
 * mode. CurrentProfileIndex is 1-based and picks both the file name and the list slot, so it must
 * be at least 1.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Dynamic
{
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Writes the current profile's lighting state for mainDevice to disk and returns nothing.
        /// Only the two device IDs tested below get device settings. Any other mainDevice value
        /// only updates the saved profile index. The method reads CurrentProfileIndex,
        /// CurrentPartIndex and the UI controls but changes none of them, so the in-memory model
        /// and the controls must already hold the values to save.
        /// </summary>
        private void PerKey_Profile_Save(string mainDevice) { // 20211020 - add for per key
            // Holds the profile index in its own file, separate from the per-profile files that
            // follow.
            Class_INI PerKey_PartIndex_INI = new Class_INI("ProfileInfo.cfg");
            // Runs before the device check, so the index is stored even when mainDevice matches
            // neither branch below.
            PerKey_PartIndex_INI.IniWriteValue("CurrentProfileIndex_PerKey", "Index", CurrentProfileIndex.ToString()); // saving; store

            // Both device IDs share the profile-index write above, but each one then takes a
            // different save path. The first reads the model and the second reads the controls.
            if (mainDevice == "VID_1462&PID_1565" || mainDevice == "VID_1462&PID_1601") {
#region LEDEffect-OffAll
                // Model-driven path: every value written here comes from
                // Class_PerKey.List_Profile_PerKey, not from the controls.
                if (mainDevice == "VID_1462&PID_1565") {
                    // The file name uses the 1-based index directly, so profile 1 writes to
                    // Profile_1.cfg, while the model lookups below use index 0 for that same
                    // profile.
                    Class_INI PerKey_Device_INI = new Class_INI("Profile_" + CurrentProfileIndex + ".cfg");
                    PerKey_Device_INI.IniWriteValue(mainDevice, "LEDEffect", "True"); // Checked for isAnyRgbFeature()

                    //20210916 - for per key
                    PerKey_Device_INI.IniWriteValue(mainDevice, "RGBMode", "False");

                    // Position of the device within the per-profile DeviceData list.
                    int PerKey_Page;
                    // The search matches on the MainDevice of the currently selected part, not on
                    // the mainDevice argument. It returns the first part sharing that device.
                    // Because the part at CurrentPartIndex matches itself, the result is never
                    // greater than CurrentPartIndex. For example, if parts 0 and 2 share a device
                    // and the current part is 2, the page is 0.
                    PerKey_Page = MainData.List_PartItem.FindIndex(delegate (PartItem x) { return x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice; });

                    // j picks which StyleData entry is saved. Only the selected style is written,
                    // and settings kept in the other styles are not touched in the file.
                    int j = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[PerKey_Page].StyleSelectIndex;
                    DeviceSetting PerKey_DeviceSetting;
                    // Kept as a shorthand for the device's settings so that the long index chain
                    // is not repeated in each case below.
                    PerKey_DeviceSetting = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[PerKey_Page];
                    // Writes the same value as j, so a later load can find the style that these
                    // keys belong to.
                    PerKey_Device_INI.IniWriteValue(mainDevice, "StyleSelectIndex", PerKey_DeviceSetting.StyleSelectIndex.ToString());

                    // Each style writes its own group of keys, and each key name includes the
                    // style's enum name. Saving one style therefore does not overwrite the keys
                    // another style saved earlier in the same file.
                    switch (PerKey_DeviceSetting.StyleData[j].Style)
                    {
                        // Steady saves only colours: no speed, direction or colour-setting mode.
                        case EnumStyle.Steady:

                            // Writes one key per colour in the list, and the keys are numbered
                            // from 1. An empty list writes no colour keys.
                            for (int i = 0; i < PerKey_DeviceSetting.StyleData[j].Color.Count; i++)
                                {
                                    // Packs one colour as "R,G,B,toggle", for example
                                    // "255,0,0,True" if the toggle formats as a bool.
                                    string strPerKey_Light =
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ColorR + "," +
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ColorG + "," +
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ColorB + "," +
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ToggleButton;
                                    // The key is built from the style name and a 1-based position.
                                    // For example, the second Steady colour becomes
                                    // RadioButton_PerKey_Basic_Steady_Color2.
                                    PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() +
                                            "_Color" + (i + 1),
                                        strPerKey_Light);
                                }
                                break;
                        // Breath saves its colours plus a speed, but no colour-setting mode key.
                        case EnumStyle.Breath:

                                // Same colour format and key numbering as Steady, but under the
                                // Breath style name.
                                for (int i = 0; i < PerKey_DeviceSetting.StyleData[j].Color.Count; i++)
                                {
                                    string strPerKey_Light =
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ColorR + "," +
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ColorG + "," +
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ColorB + "," +
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ToggleButton;
                                    PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() +
                                            "_Color" + (i + 1),
                                        strPerKey_Light);
                                }
                                {
                                    // The speed's plain ToString form is saved under a key named
                                    // LightSpeedIndex.
                                    PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() + "_LightSpeedIndex",
                                        PerKey_DeviceSetting.StyleData[j].Speed.ToString());
                                }
                                break;

                        // ColorCycle adds a colour-setting mode to the colours and speed.
                        case EnumStyle.ColorCycle:

                                // The flag is stored inverted as a digit: RGBMode true writes "0"
                                // and false writes "1". Code that reads this key back must use the
                                // same mapping.
                                PerKey_Device_INI.IniWriteValue(
                                    mainDevice,
                                    "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() + "_ColorSettingIndex",
                                    PerKey_DeviceSetting.StyleData[j].RGBMode ? "0" : "1");

                                // The colours are written even when RGBMode is set, so the mode
                                // key alone decides whether a reader uses them.
                                for (int i = 0; i < PerKey_DeviceSetting.StyleData[j].Color.Count; i++)
                                {
                                    string strPerKey_Light =
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ColorR + "," +
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ColorG + "," +
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ColorB + "," +
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ToggleButton;
                                    PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() +
                                            "_Color" + (i + 1),
                                        strPerKey_Light);
                                }
                                {
                                    PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() + "_LightSpeedIndex",
                                        PerKey_DeviceSetting.StyleData[j].Speed.ToString());
                                }
                                break;

                        // Wave is the only basic style that also saves a direction.
                        case EnumStyle.Wave:

                                // Same inverted RGBMode-to-digit mapping as ColorCycle.
                                PerKey_Device_INI.IniWriteValue(
                                    mainDevice,
                                    "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() + "_ColorSettingIndex",
                                    PerKey_DeviceSetting.StyleData[j].RGBMode ? "0" : "1");

                                for (int i = 0; i < PerKey_DeviceSetting.StyleData[j].Color.Count; i++)
                                {
                                    string strPerKey_Light =
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ColorR + "," +
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ColorG + "," +
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ColorB + "," +
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ToggleButton;
                                    PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() +
                                            "_Color" + (i + 1),
                                        strPerKey_Light);
                                }
                                {
                                    PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() + "_LightSpeedIndex",
                                        PerKey_DeviceSetting.StyleData[j].Speed.ToString());

                                    // Direction is saved in its default ToString form, after the
                                    // speed, in the same block.
                                    PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() + "_Direction",
                                        PerKey_DeviceSetting.StyleData[j].Direction.ToString());
                                }
                                break;

                        // Disco saves only a speed, with no colours and no mode key.
                        case EnumStyle.Disco:

                                // The speed key follows the same name pattern as the other styles,
                                // with Disco in the middle.
                                PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() + "_LightSpeedIndex",
                                        PerKey_DeviceSetting.StyleData[j].Speed.ToString());
                                break;

                        // Music saves the mode and colours but has no speed key.
                        case EnumStyle.Music:
                                 // RGBMode true writes "0", as in the other styles that save a
                                 // mode.
                                 PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() + "_ColorSettingIndex",
                                            PerKey_DeviceSetting.StyleData[j].RGBMode ? "0" : "1");

                                for (int i = 0; i < PerKey_DeviceSetting.StyleData[j].Color.Count; i++)
                                {
                                    string strPerKey_Light =
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ColorR + "," +
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ColorG + "," +
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ColorB + "," +
                                        PerKey_DeviceSetting.StyleData[j].Color[i].ToggleButton;
                                    PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() +
                                            "_Color" + (i + 1),
                                        strPerKey_Light);
                                }
                                break;

                        // StarLight saves mode, colours and speed, the same key set as ColorCycle.
                        case EnumStyle.StarLight:

                                    // Written first so that the mode key comes before the colour
                                    // keys for this style.
                                    PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() + "_ColorSettingIndex",
                                            PerKey_DeviceSetting.StyleData[j].RGBMode ? "0" : "1");

                                    for (int i = 0; i < PerKey_DeviceSetting.StyleData[j].Color.Count; i++)
                                    {
                                        string strPerKey_Light =
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ColorR + "," +
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ColorG + "," +
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ColorB + "," +
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ToggleButton;
                                        PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() +
                                                "_Color" + (i + 1),
                                            strPerKey_Light);
                                    }
                                    {
                                        PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() + "_LightSpeedIndex",
                                            PerKey_DeviceSetting.StyleData[j].Speed.ToString());
                                    }
                                    break;

                        // Firework uses the same key set as StarLight: mode, colours and speed.
                        case EnumStyle.Firework:
                                    PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() + "_ColorSettingIndex",
                                            PerKey_DeviceSetting.StyleData[j].RGBMode ? "0" : "1");

                                    for (int i = 0; i < PerKey_DeviceSetting.StyleData[j].Color.Count; i++)
                                    {
                                        string strPerKey_Light =
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ColorR + "," +
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ColorG + "," +
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ColorB + "," +
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ToggleButton;
                                        PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() +
                                                "_Color" + (i + 1),
                                            strPerKey_Light);
                                    }
                                    {
                                        PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() + "_LightSpeedIndex",
                                            PerKey_DeviceSetting.StyleData[j].Speed.ToString());
                                    }
                                    break;
                        // Laser also writes mode, colours and speed, under its own style name.
                        case EnumStyle.Laser:
                                    PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() + "_ColorSettingIndex",
                                            PerKey_DeviceSetting.StyleData[j].RGBMode ? "0" : "1");

                                    for (int i = 0; i < PerKey_DeviceSetting.StyleData[j].Color.Count; i++)
                                    {
                                        string strPerKey_Light =
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ColorR + "," +
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ColorG + "," +
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ColorB + "," +
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ToggleButton;
                                        PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() +
                                                "_Color" + (i + 1),
                                            strPerKey_Light);
                                    }
                                    {
                                        PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() + "_LightSpeedIndex",
                                            PerKey_DeviceSetting.StyleData[j].Speed.ToString());
                                    }
                                    break;
                        // Reactive saves colours and speed but no mode key.
                        case EnumStyle.Reactive:

                                    // Each colour is written as R,G,B plus the toggle, numbered
                                    // from 1 under the Reactive name.
                                    for (int i = 0; i < PerKey_DeviceSetting.StyleData[j].Color.Count; i++)
                                    {
                                        string strPerKey_Light =
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ColorR + "," +
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ColorG + "," +
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ColorB + "," +
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ToggleButton;
                                        PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() +
                                                "_Color" + (i + 1),
                                            strPerKey_Light);
                                    }
                                    {
                                        PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() + "_LightSpeedIndex",
                                            PerKey_DeviceSetting.StyleData[j].Speed.ToString());
                                    }
                                    break;
                        // Ripple writes mode, colours and speed, the same as Laser.
                        case EnumStyle.Ripple:

                                    PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() + "_ColorSettingIndex",
                                            PerKey_DeviceSetting.StyleData[j].RGBMode ? "0" : "1");

                                    for (int i = 0; i < PerKey_DeviceSetting.StyleData[j].Color.Count; i++)
                                    {
                                        string strPerKey_Light =
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ColorR + "," +
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ColorG + "," +
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ColorB + "," +
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ToggleButton;
                                        PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() +
                                                "_Color" + (i + 1),
                                            strPerKey_Light);
                                    }
                                    {
                                        PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() + "_LightSpeedIndex",
                                            PerKey_DeviceSetting.StyleData[j].Speed.ToString());
                                    }
                                    break;

                        // Comet writes the same three groups of keys as Ripple.
                        case EnumStyle.Comet:
                                    PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() + "_ColorSettingIndex",
                                            PerKey_DeviceSetting.StyleData[j].RGBMode ? "0" : "1");

                                    for (int i = 0; i < PerKey_DeviceSetting.StyleData[j].Color.Count; i++)
                                    {
                                        string strPerKey_Light =
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ColorR + "," +
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ColorG + "," +
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ColorB + "," +
                                            PerKey_DeviceSetting.StyleData[j].Color[i].ToggleButton;
                                        PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() +
                                                "_Color" + (i + 1),
                                            strPerKey_Light);
                                    }
                                    {
                                        PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            "RadioButton_PerKey_Basic_" + PerKey_DeviceSetting.StyleData[j].Style.ToString() + "_LightSpeedIndex",
                                            PerKey_DeviceSetting.StyleData[j].Speed.ToString());
                                    }
                                    break;
                        // Customize saves three layers: the chosen custom sub-style index, one
                        // packed line per key, and the settings of the chosen sub-style.
                        case EnumStyle.Customize:

                            // Reaches the same StyleData entry as
                            // PerKey_DeviceSetting.StyleData[j], but through the full index chain.
                            PerKey_Customized_Item List_PerKeyCustomizeItem = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[PerKey_Page].StyleData[j].PerKey_Cust_Item;
                            List<Class_PerKey.PerKey_KeySetting> PerKey_KeySetting = List_PerKeyCustomizeItem.List_PerKey_KeySetting;
                            // Selects which List_StyleItem entry the second switch below writes
                            // out.
                            int PerKey_i = List_PerKeyCustomizeItem.Cust_StyleSelectedIndex;

                            // The key name here has no style or device-mode prefix, unlike the
                            // basic-style keys.
                            PerKey_Device_INI.IniWriteValue(
                                    mainDevice,
                                    "ComboBox_StyleSelectIndex",
                                    List_PerKeyCustomizeItem.Cust_StyleSelectedIndex.ToString());

                            // One buffer is reused for every key's line and cleared at the start
                            // of each pass.
                            StringBuilder info = new StringBuilder();
                            // The layout list whose control names become the INI keys depends on
                            // the language. If Language is neither US nor JP, no per-key lines are
                            // written, but the sub-style settings below are still saved.
                            switch (Class_PerKey.Language)
                            {
                                case Class_PerKey.EnumLanguage.US:
                                    // The loop count comes from the layout's radio-button list.
                                    // PerKey_KeySetting is indexed with the same i, so it must
                                    // have at least as many entries as the layout list.
                                    for (int i = 0; i < Class_PerKey.PerKey_RadioButtonList_US.Count; i++)
                                    {
                                        // Without this, each key's line would start with the
                                        // fields of the keys before it.
                                        info.Clear();
                                        // The enum is cast to byte, so the style is stored as its
                                        // number rather than its name.
                                        info.Append((byte)PerKey_KeySetting[i].LEDStyle + ",");
                                        // InvariantCulture keeps the decimal mark as "." for
                                        // fractional values. A culture that uses "," would
                                        // otherwise split one number into two comma-separated
                                        // fields.
                                        info.Append(PerKey_KeySetting[i].CurrentSpeed.ToString(CultureInfo.InvariantCulture) + ",");
                                        info.Append(PerKey_KeySetting[i].Center_X.ToString(CultureInfo.InvariantCulture) + ",");
                                        info.Append(PerKey_KeySetting[i].Center_Y.ToString(CultureInfo.InvariantCulture) + ",");
                                        info.Append(PerKey_KeySetting[i].WaveLenth.ToString(CultureInfo.InvariantCulture) + ",");
                                        // Mode and direction use their default ToString, with no
                                        // culture argument.
                                        info.Append(PerKey_KeySetting[i].WaveMode + ",");
                                        info.Append(PerKey_KeySetting[i].WaveDirection + ",");
                                        // Each colour ball adds four fields, so a key with n balls
                                        // gets 7 + 4n + 1 fields. For example, 2 balls give 16
                                        // values.
                                        for (int k = 0; k < PerKey_KeySetting[i].ColorBall_RGB.Count; k++)
                                        {
                                            info.Append((PerKey_KeySetting[i].ColorBall_RGB[k].ColorR) + ",");
                                            info.Append((PerKey_KeySetting[i].ColorBall_RGB[k].ColorG) + ",");
                                            info.Append((PerKey_KeySetting[i].ColorBall_RGB[k].ColorB) + ",");
                                            info.Append((PerKey_KeySetting[i].ColorBall_RGB[k].ToggleButton) + ",");
                                        }

                                        // Group is always the last field, after all the colour
                                        // balls, so a reader finds it at the end whatever the ball
                                        // count.
                                        info.Append((PerKey_KeySetting[i].Group) + ",");

                                        // Every Append ends in a comma, so this drops the one
                                        // trailing comma. The line always has at least eight
                                        // fields, so Length is never 0 here.
                                        info.Remove(info.Length - 1, 1);
                                        // Each key's line is stored under the Name of its radio
                                        // button, so the same key setting index can map to
                                        // different key names per language.
                                        PerKey_Device_INI.IniWriteValue(mainDevice, Class_PerKey.PerKey_RadioButtonList_US[i].Name, info.ToString());
                                    }
                                    break;
                                // JP uses the same field layout as US. Only the source of the key
                                // count and the key names differs.
                                case Class_PerKey.EnumLanguage.JP:
                                    // The JP list sets the count here, and the same rule applies:
                                    // PerKey_KeySetting needs at least this many entries.
                                    for (int i = 0; i < Class_PerKey.PerKey_RadioButtonList_JP.Count; i++)
                                    {
                                        info.Clear();
                                        info.Append((byte)PerKey_KeySetting[i].LEDStyle + ",");
                                        info.Append(PerKey_KeySetting[i].CurrentSpeed.ToString(CultureInfo.InvariantCulture) + ",");
                                        info.Append(PerKey_KeySetting[i].Center_X.ToString(CultureInfo.InvariantCulture) + ",");
                                        info.Append(PerKey_KeySetting[i].Center_Y.ToString(CultureInfo.InvariantCulture) + ",");
                                        info.Append(PerKey_KeySetting[i].WaveLenth.ToString(CultureInfo.InvariantCulture) + ",");
                                        info.Append(PerKey_KeySetting[i].WaveMode + ",");
                                        info.Append(PerKey_KeySetting[i].WaveDirection + ",");
                                        for (int k = 0; k < PerKey_KeySetting[i].ColorBall_RGB.Count; k++)
                                        {
                                            info.Append((PerKey_KeySetting[i].ColorBall_RGB[k].ColorR) + ",");
                                            info.Append((PerKey_KeySetting[i].ColorBall_RGB[k].ColorG) + ",");
                                            info.Append((PerKey_KeySetting[i].ColorBall_RGB[k].ColorB) + ",");
                                            info.Append((PerKey_KeySetting[i].ColorBall_RGB[k].ToggleButton) + ",");
                                        }
                                        info.Append((PerKey_KeySetting[i].Group) + ",");

                                        info.Remove(info.Length - 1, 1);
                                        PerKey_Device_INI.IniWriteValue(mainDevice, Class_PerKey.PerKey_RadioButtonList_JP[i].Name, info.ToString());
                                    }
                                    break;
                            }
                            // Saves the parameters of only the sub-style picked by
                            // Cust_StyleSelectedIndex. Each key name starts with that style's enum
                            // name followed by "_Cust_".
                            switch (List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style)
                            {
                                // Off has no parameters to save.
                                case EnumStyle.Off:
                                    break;
                                // Steady saves only colours, for example Steady_Cust_Color1, in
                                // the same R,G,B,toggle format as the basic styles.
                                case EnumStyle.Steady:
                                    for (int i = 0; i < List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB.Count; i++)
                                    {
                                        string strPerKey_Light =
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorR + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorG + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorB + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ToggleButton;
                                        // The style enum is joined directly to the string, so its
                                        // name starts the key.
                                        PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_Color" + (i + 1),
                                            strPerKey_Light);
                                    }
                                    break;
                                // Breath adds a speed to its colours.
                                case EnumStyle.Breath:
                                    for (int i = 0; i < List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB.Count; i++)
                                    {
                                        string strPerKey_Light =
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorR + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorG + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorB + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ToggleButton;
                                        PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_Color" + (i + 1),
                                            strPerKey_Light);
                                    }
                                    // Unlike the basic-style speed, this one is formatted with
                                    // InvariantCulture and stored under LightSpeed, not
                                    // LightSpeedIndex.
                                    PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_LightSpeed",
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].LightSpeed.ToString(CultureInfo.InvariantCulture));
                                    break;

                                // ColorCycle saves the same keys as Breath under its own name.
                                case EnumStyle.ColorCycle:
                                    for (int i = 0; i < List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB.Count; i++)
                                    {
                                        string strPerKey_Light =
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorR + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorG + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorB + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ToggleButton;
                                        PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_Color" + (i + 1),
                                            strPerKey_Light);
                                    }
                                    PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_LightSpeed",
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].LightSpeed.ToString(CultureInfo.InvariantCulture));
                                    break;

                                // Wave saves the most custom keys: colours, speed, centre X and Y,
                                // wave length, mode and direction.
                                case EnumStyle.Wave:
                                    for (int i = 0; i < List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB.Count; i++)
                                    {
                                        string strPerKey_Light =
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorR + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorG + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorB + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ToggleButton;
                                        PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_Color" + (i + 1),
                                            strPerKey_Light);
                                    }
                                    // The speed, centre and length below are written with
                                    // InvariantCulture, while mode and direction use their default
                                    // ToString.
                                    PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_LightSpeed",
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].LightSpeed.ToString(CultureInfo.InvariantCulture));
                                    // The centre point is stored as two separate keys, X and Y.
                                    PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_Center_X",
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Center_X.ToString(CultureInfo.InvariantCulture));
                                    PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_Center_Y",
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Center_Y.ToString(CultureInfo.InvariantCulture));
                                    PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_WaveLenth",
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].WaveLenth.ToString(CultureInfo.InvariantCulture));
                                    // WaveMode and WaveDirection are written after the numeric
                                    // values, each under its own key.
                                    PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_WaveMode",
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].WaveMode.ToString());
                                    PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_WaveDirection",
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].WaveDirection.ToString());
                                    break;

                                // Disco saves only a speed, matching the basic Disco style.
                                case EnumStyle.Disco:
                                    PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_LightSpeed",
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].LightSpeed.ToString(CultureInfo.InvariantCulture));

                                    break;

                                // Reactive saves colours and speed.
                                case EnumStyle.Reactive:
                                    for (int i = 0; i < List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB.Count; i++)
                                    {
                                        string strPerKey_Light =
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorR + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorG + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorB + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ToggleButton;
                                        PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_Color" + (i + 1),
                                            strPerKey_Light);
                                    }
                                    PerKey_Device_INI.IniWriteValue(
                                        mainDevice,
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_LightSpeed",
                                        List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].LightSpeed.ToString(CultureInfo.InvariantCulture));

                                    break;

                                // Ripple adds a wave length to its colours and speed, but saves no
                                // centre or direction.
                                case EnumStyle.Ripple:
                                    for (int i = 0; i < List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB.Count; i++)
                                    {
                                        string strPerKey_Light =
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorR + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorG + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorB + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ToggleButton;
                                        PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_Color" + (i + 1),
                                            strPerKey_Light);
                                    }
                                    PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_LightSpeed",
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].LightSpeed.ToString(CultureInfo.InvariantCulture));
                                    // Ripple's wave length uses the same key suffix as Wave,
                                    // _Cust_WaveLenth.
                                    PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_WaveLenth",
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].WaveLenth.ToString(CultureInfo.InvariantCulture));
                                    break;

                                // Comet saves the same key set as Ripple.
                                case EnumStyle.Comet:
                                    for (int i = 0; i < List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB.Count; i++)
                                    {
                                        string strPerKey_Light =
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorR + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorG + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ColorB + "," +
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].ColorBall_RGB[i].ToggleButton;
                                        PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_Color" + (i + 1),
                                            strPerKey_Light);
                                    }
                                    PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_LightSpeed",
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].LightSpeed.ToString(CultureInfo.InvariantCulture));
                                    PerKey_Device_INI.IniWriteValue(
                                            mainDevice,
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].Style + "_Cust_WaveLenth",
                                            List_PerKeyCustomizeItem.List_StyleItem[PerKey_i].WaveLenth.ToString(CultureInfo.InvariantCulture));
                                    break;
                            }

                            // Ends the Customize case after the per-key lines and the sub-style
                            // settings have been written. Sub-styles with no case, such as
                            // StarLight, write only the per-key lines.
                            break;
                        // Styles not listed write only LEDEffect, RGBMode and StyleSelectIndex.
                        default:
                            break;
                    }

                }
#endregion LEDEffect-OffAll
#region UC_4Zone
                else if (mainDevice == "VID_1462&PID_1601") {
                    // Control-driven path: the values come from the radio buttons, check boxes and
                    // panels currently shown, so they must match the profile being saved.
                    foreach (RadioButton child in Panel_4Zone.wrapPanel_PerKey_Basic.Children.OfType<RadioButton>()) {
                        // Only the first checked style button is saved, because the return at the
                        // end of this block stops the loop. If no button is checked, nothing
                        // device-specific is written.
                        if (child.IsChecked == true) {
                            #region <Model>
                            // Same Profile_<n>.cfg naming as the first device, using the 1-based
                            // index.
                            Class_INI Model_INI = new Class_INI("Profile_" + CurrentProfileIndex + ".cfg");
                            Model_INI.IniWriteValue(mainDevice, "LEDEffect", "True"); // Checked for isAnyRgbFeature()
                            // The button's Tag is both saved and used below as the style number,
                            // so it must hold an integer text from 0 to 4 for one of the cases to
                            // run.
                            Model_INI.IniWriteValue(mainDevice, "RadioButton_StyleSelectIndex", child.Tag.ToString());
                            // Saved from the shared style combo box, separately from the radio
                            // button's own Tag index.
                            Model_INI.IniWriteValue(mainDevice, "StyleSelectIndex", ComboBox_Style.SelectedIndex.ToString());
                            #endregion <Model>

                            // Written before the style-specific keys, as on the first device's
                            // path.
                            Model_INI.IniWriteValue(mainDevice, "RGBMode", "False");
                            // A Tag that does not convert to an integer throws here, after the
                            // keys above have already been written.
                            switch (Convert.ToInt32(child.Tag)) {
                                // Style 0 saves a colour-setting mode and colours but no speed.
                                case 0: {
                                        // The Tag of the first checked mode button is saved. If
                                        // none is checked, no mode key is written.
                                        foreach (RadioButton childstyle in WrapPanel_ColorSetting.Children.OfType<RadioButton>()) {
                                            if (childstyle.IsChecked == true) {
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_ColorSettingIndex", childstyle.Tag.ToString());
                                                break;
                                            }
                                        }
                                        // Reads the colours straight from each check box's
                                        // background.
                                        foreach (CheckBox child_SelectColor in WrapPanel_ColorSetting.Children.OfType<CheckBox>()) {
                                            // Only a solid background carries one colour. A
                                            // gradient or null background fails the cast and is
                                            // skipped with no key written.
                                            SolidColorBrush brush = child_SelectColor.Background as SolidColorBrush;
                                            if (brush != null) {
                                                Color color = brush.Color;
                                                // R, G and B go into three separate keys named by
                                                // button name, colour tag and channel. For example,
                                                // a check box with tag 2 writes <Name>_Color2_R, _G
                                                // and _B.
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_Color" + child_SelectColor.Tag.ToString() + "_R", color.R.ToString());
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_Color" + child_SelectColor.Tag.ToString() + "_G", color.G.ToString());
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_Color" + child_SelectColor.Tag.ToString() + "_B", color.B.ToString());
                                            }
                                        }
                                        break;
                                    }
                                // Style 1 saves a speed as well as the mode and colours of style
                                // 0.
                                case 1: {
                                        foreach (RadioButton childstyle in WrapPanel_ColorSetting.Children.OfType<RadioButton>()) {
                                            if (childstyle.IsChecked == true) {
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_ColorSettingIndex", childstyle.Tag.ToString());
                                                break;
                                            }
                                        }
                                        foreach (CheckBox child_SelectColor in WrapPanel_ColorSetting.Children.OfType<CheckBox>()) {
                                            SolidColorBrush brush = child_SelectColor.Background as SolidColorBrush;
                                            if (brush != null) {
                                                Color color = brush.Color;
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_Color" + child_SelectColor.Tag.ToString() + "_R", color.R.ToString());
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_Color" + child_SelectColor.Tag.ToString() + "_G", color.G.ToString());
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_Color" + child_SelectColor.Tag.ToString() + "_B", color.B.ToString());
                                            }
                                        }
                                        // Saves the Tag of the first checked speed button.
                                        foreach (RadioButton childstyle in WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>()) {
                                            if (childstyle.IsChecked == true) {
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_LightSpeedIndex", childstyle.Tag.ToString());
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                // Style 2 saves the same keys as style 1, under its own button
                                // name.
                                case 2: {
                                        foreach (RadioButton childstyle in WrapPanel_ColorSetting.Children.OfType<RadioButton>()) {
                                            if (childstyle.IsChecked == true) {
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_ColorSettingIndex", childstyle.Tag.ToString());
                                                break;
                                            }
                                        }
                                        foreach (CheckBox child_SelectColor in WrapPanel_ColorSetting.Children.OfType<CheckBox>()) {
                                            SolidColorBrush brush = child_SelectColor.Background as SolidColorBrush;
                                            if (brush != null) {
                                                Color color = brush.Color;
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_Color" + child_SelectColor.Tag.ToString() + "_R", color.R.ToString());
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_Color" + child_SelectColor.Tag.ToString() + "_G", color.G.ToString());
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_Color" + child_SelectColor.Tag.ToString() + "_B", color.B.ToString());
                                            }
                                        }
                                        foreach (RadioButton childstyle in WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>()) {
                                            if (childstyle.IsChecked == true) {
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_LightSpeedIndex", childstyle.Tag.ToString());
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                // Style 3 adds the checked direction to everything saved for style
                                // 1.
                                case 3: {
                                        foreach (RadioButton childstyle in WrapPanel_ColorSetting.Children.OfType<RadioButton>()) {
                                            if (childstyle.IsChecked == true) {
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_ColorSettingIndex", childstyle.Tag.ToString());
                                                break;
                                            }
                                        }
                                        foreach (CheckBox child_SelectColor in WrapPanel_ColorSetting.Children.OfType<CheckBox>()) {
                                            SolidColorBrush brush = child_SelectColor.Background as SolidColorBrush;
                                            if (brush != null) {
                                                Color color = brush.Color;
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_Color" + child_SelectColor.Tag.ToString() + "_R", color.R.ToString());
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_Color" + child_SelectColor.Tag.ToString() + "_G", color.G.ToString());
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_Color" + child_SelectColor.Tag.ToString() + "_B", color.B.ToString());
                                            }
                                        }
                                        foreach (RadioButton childstyle in WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>()) {
                                            if (childstyle.IsChecked == true) {
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_LightSpeedIndex", childstyle.Tag.ToString());
                                                break;
                                            }
                                        }
                                        // The direction also comes from the first checked button's
                                        // Tag.
                                        foreach (RadioButton childstyle in WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>()) {
                                            if (childstyle.IsChecked == true) {
                                                Model_INI.IniWriteValue(mainDevice, child.Name + "_Direction", childstyle.Tag.ToString());
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                // Style 4 is the custom zone mode. Its data comes from the
                                // Class_4Zone profile model, not from the colour panels.
                                case 4: {
                                        // Writes the index of a selected zone. If more than one
                                        // zone is selected, the key is written once for each of
                                        // them with the same name. If none is selected, the key is
                                        // not written.
                                        for (int j = 0; j < Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1].Count; j++)
                                            if (Class_4Zone.List_Profile_4Zone[MainData.main_window.CurrentProfileIndex - 1][j].IsSelected)
                                                Model_INI.IniWriteValue(mainDevice, "Cust_Selected_Zone_Index", j.ToString());

                                        // Each zone's settings go under a 1-based "Zone<n>_"
                                        // prefix, so zone index 0 becomes Zone1.
                                        for (int j = 0; j < Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1].Count; j++) {
                                            Class_4Zone.ZoneItem m_ZoneItem = Class_4Zone.List_Profile_4Zone[MainData.main_window.CurrentProfileIndex - 1][j];
                                            // Saved for every zone, including zones whose style
                                            // writes no other keys.
                                            Model_INI.IniWriteValue(mainDevice, "Zone" + (j + 1) + "_StyleSelectedIndex", m_ZoneItem.StyleSelectedIndex.ToString());
                                            // The selected index picks both the entry in
                                            // List_StyleItem and which keys are written. The keys
                                            // for 1, 2 and 3 are named Steady, Breath and
                                            // ColorCycle. Any other value, including 0, saves only
                                            // the index.
                                            switch (m_ZoneItem.StyleSelectedIndex) {
                                                case 0: {
                                                        break;
                                                    }
                                                // Steady writes colours only, numbered from 1 for
                                                // each zone.
                                                case 1: {
                                                        for (int k = 0; k < m_ZoneItem.List_StyleItem[m_ZoneItem.StyleSelectedIndex].ColorBall_RGB.Count; k++) {
                                                            Class_4Zone.ColorBall_RGB m_ColorBall = m_ZoneItem.List_StyleItem[m_ZoneItem.StyleSelectedIndex].ColorBall_RGB[k];
                                                            // The toggle is spelled out as "True" or "False",
                                                            // giving the same four-field layout as the per-key
                                                            // device.
                                                            string strData = m_ColorBall.R.ToString() + "," + m_ColorBall.G.ToString() + "," + m_ColorBall.B.ToString() + "," + (m_ColorBall.ToggleButton ? "True" : "False");
                                                            Model_INI.IniWriteValue(mainDevice, "Zone" + (j + 1) + "_Steady_Cust_Color" + (k + 1), strData);
                                                        }

                                                        break;
                                                    }
                                                // Breath writes the colours plus one speed key for
                                                // each zone.
                                                case 2: {
                                                        for (int k = 0; k < m_ZoneItem.List_StyleItem[m_ZoneItem.StyleSelectedIndex].ColorBall_RGB.Count; k++) {
                                                            Class_4Zone.ColorBall_RGB m_ColorBall = m_ZoneItem.List_StyleItem[m_ZoneItem.StyleSelectedIndex].ColorBall_RGB[k];
                                                            string strData = m_ColorBall.R.ToString() + "," + m_ColorBall.G.ToString() + "," + m_ColorBall.B.ToString() + "," + (m_ColorBall.ToggleButton ? "True" : "False");
                                                            Model_INI.IniWriteValue(mainDevice, "Zone" + (j + 1) + "_Breath_Cust_Color" + (k + 1), strData);
                                                        }
                                                        // The speed is written with plain ToString, with no
                                                        // culture argument.
                                                        Model_INI.IniWriteValue(mainDevice, "Zone" + (j + 1) + "_Breath_Cust_LightSpeed", m_ZoneItem.List_StyleItem[m_ZoneItem.StyleSelectedIndex].LightSpeed.ToString());

                                                        break;
                                                    }
                                                // ColorCycle writes the same two kinds of keys as
                                                // Breath.
                                                case 3: {
                                                        for (int k = 0; k < m_ZoneItem.List_StyleItem[m_ZoneItem.StyleSelectedIndex].ColorBall_RGB.Count; k++) {
                                                            Class_4Zone.ColorBall_RGB m_ColorBall = m_ZoneItem.List_StyleItem[m_ZoneItem.StyleSelectedIndex].ColorBall_RGB[k];
                                                            string strData = m_ColorBall.R.ToString() + "," + m_ColorBall.G.ToString() + "," + m_ColorBall.B.ToString() + "," + (m_ColorBall.ToggleButton ? "True" : "False");
                                                            Model_INI.IniWriteValue(mainDevice, "Zone" + (j + 1) + "_ColorCycle_Cust_Color" + (k + 1), strData);
                                                        }
                                                        // Saved after all of the zone's colours, under a
                                                        // ColorCycle-specific key.
                                                        Model_INI.IniWriteValue(mainDevice, "Zone" + (j + 1) + "_ColorCycle_Cust_LightSpeed", m_ZoneItem.List_StyleItem[m_ZoneItem.StyleSelectedIndex].LightSpeed.ToString());
                                                        break;
                                                    }
                                            }
                                        }
                                        break;
                                    }
                                // Other Tag values save only the common keys written before this
                                // switch.
                                default: {
                                        break;
                                    }
                            }
                            // Ends the method after the first checked style button, so no other
                            // button in the panel is saved.
                            return;
                        }
                    }
                }
#endregion UC_4Zone
            }
        }
    }
}
