/*
 * Saves the lighting setup of one device, chosen by a device key string, into INI-style profile
 * files. It first records the current profile number in ProfileInfo.cfg, then opens
 * Profile_<n>.cfg and writes keys into a section named after the device key. For two device
 * families the values come from in-memory profile data in Class_PerKey and Class_24Zone, indexed
 * by profile number minus one and by the device's position in MainData.List_PartItem. For the
 * third family they are read directly from the checked radio buttons, check boxes and brushes of
 * the 4-zone panel and from Class_4Zone. Any exception stops the save part-way and is logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using static UC_Mystic_Light.Multimedia;
using System.Text;
using System.Globalization;
using System.Runtime.CompilerServices;

using System.Windows.Media.Animation;
using System.Security.Principal;
using System.Management;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// mainDevice does two jobs: it picks the branch of the switch, and it is the INI section
        /// name for every key written. A string that matches none of the cases still gets the
        /// profile index saved, and nothing else. The method reads the window's CurrentProfileIndex
        /// and CurrentPartIndex as they stand, so the caller must set both before saving. It
        /// returns nothing and reports failure only through the error log.
        /// </summary>
        private void PerKey_Profile_Save(string mainDevice)
        {
            // One try block covers the whole save. If a step throws, every INI write made before
            // it stays in place and the later keys are not written, so a profile can be left
            // half-updated. The device-level KeyEffect_Save calls at the end of the first and
            // third branches are skipped in that case.
            try
            {
                //儲存目前Profile名稱Index
                Class_INI ini1 = new Class_INI("ProfileInfo.cfg");
                // Writes the profile number to section CurrentProfileIndex_PerKey, key Index,
                // before the device switch. Because of that order it is stored even for an unknown
                // device key, and even when a later step throws. For example, with
                // CurrentProfileIndex 2 the value "2" is stored.
                ini1.IniWriteValue("CurrentProfileIndex_PerKey", "Index", CurrentProfileIndex.ToString());
                // The match is an exact, case-sensitive comparison against whole device key
                // strings. Two of the groups list two keys under one body, so those keys share
                // identical saving logic and differ only in the section name they write to.
                switch (mainDevice)
                {
                    // Per-key branch. Everything written here comes from
                    // Class_PerKey.List_Profile_PerKey, not from the on-screen controls. The
                    // branch ends with Device_PerKey.KeyEffect_Save once the INI keys are written.
                    case "VID_1462&PID_1565": //Set_Style       
                        {
                            // The profile file name is built from the one-based profile number, so
                            // profile 3 writes to Profile_3.cfg. All keys in this branch go into
                            // the section named by mainDevice, so several devices can share one
                            // profile file without overwriting each other's keys.
                            Class_INI ini = new Class_INI("Profile_" + CurrentProfileIndex + ".cfg");
                            //目前選擇的Tab Style式燈效, 預設isChecked
                            ini.IniWriteValue(mainDevice, "LEDEffect", "True");
                            // LEDEffect is always written as "True" and RGBMode as "False" in this
                            // branch, whatever the in-memory data holds. The stored RGBMode
                            // therefore never reflects a saved true value for this device.
                            ini.IniWriteValue(mainDevice, "RGBMode", "False"); //OSD都會重置為False, 因為沒有系統控制燈效
                            //變數強為存放此控制器所有燈效所有資料的變數, 所有燈效都是為此變數下
                            int Device_Index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
                            // Device_Index is the position of the first List_PartItem entry whose
                            // MainDevice equals that of the current part. If several parts share a
                            // MainDevice, the first one's index is used. The profile lists are
                            // zero-based while CurrentProfileIndex is one-based, so profile 1
                            // reads ProfileData[0]. A profile number of 0 gives index -1, which
                            // throws into the catch block.
                            int StyleSelectIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[Device_Index].StyleSelectIndex;
                            // deviceSetting is the same DeviceSetting entry that StyleSelectIndex
                            // was just read from. Every style case below reaches its data through
                            // deviceSetting.StyleData[StyleSelectIndex].
                            DeviceSetting deviceSetting = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[Device_Index];

                            // The selected style index is stored so that a load can restore which
                            // style was active. The same number also indexes StyleData below, so
                            // it must lie inside that list or the save stops in the catch block.
                            ini.IniWriteValue(mainDevice, "StyleSelectIndex", deviceSetting.StyleSelectIndex.ToString());
                            //儲存燈效中各燈效設定
                            switch (deviceSetting.StyleData[StyleSelectIndex].Style)
                            {
                                // Steady stores only its colour list, with one key per entry and
                                // no speed or colour-setting index. Each key is numbered from 1,
                                // so a three-colour list writes _Color1 through _Color3. An empty
                                // Color list writes no colour keys at all.
                                case EnumStyle.Steady:
                                    {
                                        //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                        //Loop存放所有LED顏色
                                        for (int j = 0; j < deviceSetting.StyleData[StyleSelectIndex].Color.Count; j++)
                                        {
                                            // Each colour is stored as R, G, B and the toggle flag
                                            // joined by commas, in that order. For example, red
                                            // 255, green 0, blue 128 with the toggle on gives
                                            // "255,0,128,True". A loader must split on commas in
                                            // the same field order.
                                            string Color_RGB = deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorR + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorG + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorB + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ToggleButton + "";
                                            // The key name is built from a fixed prefix, the
                                            // style's enum name and a one-based position. For
                                            // example, the first colour of Steady becomes
                                            // RadioButton_PerKey_Basic_Steady_Color1. Renaming an
                                            // EnumStyle member changes these keys and orphans keys
                                            // already saved under the old name.
                                            ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Color" + (j + 1).ToString(), Color_RGB);
                                        }
                                    }
                                    break;
                                // Breath stores its colour list in the same format as Steady, then
                                // one _LightSpeedIndex key holding Speed.ToString(). There is no
                                // colour-setting index for this style.
                                case EnumStyle.Breath:
                                    {
                                        //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                        //Loop存放所有LED顏色
                                        for (int j = 0; j < deviceSetting.StyleData[StyleSelectIndex].Color.Count; j++)
                                        {
                                            string Color_RGB = deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorR + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorG + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorB + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ToggleButton + "";
                                            ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Color" + (j + 1).ToString(), Color_RGB);
                                        }
                                        //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_LightSpeedIndex", deviceSetting.StyleData[StyleSelectIndex].Speed.ToString());
                                    }
                                    break;
                                // ColorCycle writes three kinds of key in order: first
                                // _ColorSettingIndex, then the colours, then _LightSpeedIndex. The
                                // colour-setting index follows the RGBMode mapping explained under
                                // Wave.
                                case EnumStyle.ColorCycle:
                                    {
                                        //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_ColorSettingIndex", deviceSetting.StyleData[StyleSelectIndex].RGBMode ? "0" : "1");
                                        //Loop存放所有LED顏色
                                        for (int j = 0; j < deviceSetting.StyleData[StyleSelectIndex].Color.Count; j++)
                                        {
                                            // The colours are written here even though a
                                            // colour-setting index was stored just before. The
                                            // saved profile therefore keeps the custom colours
                                            // whichever setting is selected.
                                            string Color_RGB = deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorR + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorG + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorB + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ToggleButton + "";
                                            ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Color" + (j + 1).ToString(), Color_RGB);
                                        }
                                        //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_LightSpeedIndex", deviceSetting.StyleData[StyleSelectIndex].Speed.ToString());
                                    }
                                    break;
                                // Wave writes the same keys as ColorCycle plus a _Direction key.
                                // The key order is colour-setting index, colours, speed,
                                // direction.
                                case EnumStyle.Wave:
                                    {
                                        // The colour-setting index is derived from RGBMode: true
                                        // is stored as "0", false as "1", which the trailing note
                                        // calls the custom setting. For example, RGBMode false on
                                        // Wave writes
                                        // RadioButton_PerKey_Basic_Wave_ColorSettingIndex = 1.
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_ColorSettingIndex", deviceSetting.StyleData[StyleSelectIndex].RGBMode ? "0" : "1"); //1代表自訂燈效
                                        //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                        //Loop存放所有LED顏色
                                        for (int j = 0; j < deviceSetting.StyleData[StyleSelectIndex].Color.Count; j++)
                                        {
                                            string Color_RGB = deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorR + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorG + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorB + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ToggleButton + "";
                                            ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Color" + (j + 1).ToString(), Color_RGB);
                                        }
                                        //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_LightSpeedIndex", deviceSetting.StyleData[StyleSelectIndex].Speed.ToString());
                                        // Direction is written with its own ToString. If it is an
                                        // enum, the stored value is the member name rather than a
                                        // number, and the loader must parse it back the same way.
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Direction", (deviceSetting.StyleData[StyleSelectIndex].Direction).ToString());
                                    }
                                    break;
                                // Disco stores only its speed, with no colour list and no
                                // colour-setting index.
                                case EnumStyle.Disco:
                                    {
                                        //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_LightSpeedIndex", deviceSetting.StyleData[StyleSelectIndex].Speed.ToString());
                                    }
                                    break;
                                // Music stores the colour-setting index and the colour list but no
                                // speed key. This differs from StarLight, Firework and the other
                                // styles that follow.
                                case EnumStyle.Music:
                                    {
                                        // The two notes aligned far to the right describe the
                                        // colour loop below. They do not describe this line.
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_ColorSettingIndex", deviceSetting.StyleData[StyleSelectIndex].RGBMode ? "0" : "1"); //1代表自訂燈效
                                                                                                                                                                                                                                     //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                                                                                                                                                                                                                     //Loop存放所有LED顏色
                                        for (int j = 0; j < deviceSetting.StyleData[StyleSelectIndex].Color.Count; j++)
                                        {
                                            string Color_RGB = deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorR + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorG + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorB + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ToggleButton + "";
                                            ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Color" + (j + 1).ToString(), Color_RGB);
                                        }
                                    }
                                    break;
                                // StarLight writes the colour-setting index, the colours and the
                                // speed. Firework, Laser, Ripple and Comet below write the same
                                // three kinds of key, each under its own style name.
                                case EnumStyle.StarLight:
                                    {
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_ColorSettingIndex", deviceSetting.StyleData[StyleSelectIndex].RGBMode ? "0" : "1"); //1代表自訂燈效
                                        //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                        //Loop存放所有LED顏色
                                        for (int j = 0; j < deviceSetting.StyleData[StyleSelectIndex].Color.Count; j++)
                                        {
                                            string Color_RGB = deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorR + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorG + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorB + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ToggleButton + "";
                                            ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Color" + (j + 1).ToString(), Color_RGB);
                                        }
                                        //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_LightSpeedIndex", deviceSetting.StyleData[StyleSelectIndex].Speed.ToString());
                                    }
                                    break;
                                // Firework writes the same key set as StarLight, so RGBMode true
                                // gives RadioButton_PerKey_Basic_Firework_ColorSettingIndex = 0.
                                case EnumStyle.Firework:
                                    {
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_ColorSettingIndex", deviceSetting.StyleData[StyleSelectIndex].RGBMode ? "0" : "1"); //1代表自訂燈效
                                        //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                        //Loop存放所有LED顏色
                                        for (int j = 0; j < deviceSetting.StyleData[StyleSelectIndex].Color.Count; j++)
                                        {
                                            string Color_RGB = deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorR + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorG + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorB + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ToggleButton + "";
                                            ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Color" + (j + 1).ToString(), Color_RGB);
                                        }
                                        //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_LightSpeedIndex", deviceSetting.StyleData[StyleSelectIndex].Speed.ToString());
                                    }
                                    break;
                                // Laser writes the same key set as StarLight. Only the enum name
                                // inside the key changes.
                                case EnumStyle.Laser:
                                    {
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_ColorSettingIndex", deviceSetting.StyleData[StyleSelectIndex].RGBMode ? "0" : "1"); //1代表自訂燈效
                                        //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                        //Loop存放所有LED顏色
                                        for (int j = 0; j < deviceSetting.StyleData[StyleSelectIndex].Color.Count; j++)
                                        {
                                            string Color_RGB = deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorR + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorG + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorB + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ToggleButton + "";
                                            ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Color" + (j + 1).ToString(), Color_RGB);
                                        }
                                        //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_LightSpeedIndex", deviceSetting.StyleData[StyleSelectIndex].Speed.ToString());
                                    }
                                    break;
                                // Reactive writes colours and speed but, unlike the other colour
                                // styles here, no _ColorSettingIndex key.
                                case EnumStyle.Reactive:
                                    {
                                        //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                        //Loop存放所有LED顏色
                                        for (int j = 0; j < deviceSetting.StyleData[StyleSelectIndex].Color.Count; j++)
                                        {
                                            string Color_RGB = deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorR + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorG + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorB + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ToggleButton + "";
                                            ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Color" + (j + 1).ToString(), Color_RGB);
                                        }
                                        //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_LightSpeedIndex", deviceSetting.StyleData[StyleSelectIndex].Speed.ToString());
                                    }
                                    break;
                                // Ripple writes the colour-setting index, the colours and the
                                // speed, like StarLight.
                                case EnumStyle.Ripple:
                                    {
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_ColorSettingIndex", deviceSetting.StyleData[StyleSelectIndex].RGBMode ? "0" : "1"); //1代表自訂燈效
                                                                                                                                                                                                                                      //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                                                                                                                                                                                                                      //Loop存放所有LED顏色
                                        for (int j = 0; j < deviceSetting.StyleData[StyleSelectIndex].Color.Count; j++)
                                        {
                                            string Color_RGB = deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorR + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorG + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorB + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ToggleButton + "";
                                            ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Color" + (j + 1).ToString(), Color_RGB);
                                        }
                                        //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_LightSpeedIndex", deviceSetting.StyleData[StyleSelectIndex].Speed.ToString());
                                    }
                                    break;
                                // Comet writes the colour-setting index, the colours and the
                                // speed, like StarLight.
                                case EnumStyle.Comet:
                                    {
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_ColorSettingIndex", deviceSetting.StyleData[StyleSelectIndex].RGBMode ? "0" : "1"); //1代表自訂燈效
                                                                                                                                                                                                                                      //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                                                                                                                                                                                                                      //Loop存放所有LED顏色
                                        for (int j = 0; j < deviceSetting.StyleData[StyleSelectIndex].Color.Count; j++)
                                        {
                                            string Color_RGB = deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorR + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorG + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorB + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ToggleButton + "";
                                            ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Color" + (j + 1).ToString(), Color_RGB);
                                        }
                                        //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_LightSpeedIndex", deviceSetting.StyleData[StyleSelectIndex].Speed.ToString());
                                    }
                                    break;
                                // Customize saves two layers. The first is one packed line per
                                // key, describing that key's own effect. The second is the option
                                // set of whichever style is chosen in the customisation combo box.
                                case EnumStyle.Customize:
                                    {
                                        // PerKey_Cust_List is reached through the same profile,
                                        // device and style indices as deviceSetting. It holds both
                                        // the per-key list and the combo selection used below.
                                        PerKey_Customized_Item PerKey_Cust_List = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[Device_Index].StyleData[StyleSelectIndex].PerKey_Cust_Item;
                                        // KeyGroup is indexed in parallel with the
                                        // language-specific radio button list below. Entry i is
                                        // saved under the Name of radio button i, so the two lists
                                        // must stay in the same order.
                                        List<Class_PerKey.PerKey_KeySetting> KeyGroup = PerKey_Cust_List.List_PerKey_KeySetting;
                                        // Cust_StypeIndex indexes List_StyleItem in the second
                                        // switch, so it must lie inside that list or the save
                                        // stops.
                                        int Cust_StypeIndex = PerKey_Cust_List.Cust_StyleSelectedIndex;
                                        //儲存"下拉式"燈效分類index, 以回復目前讀取燈效是屬於哪一分類
                                        ini.IniWriteValue(mainDevice, "ComboBox_StyleSelectIndex", PerKey_Cust_List.Cust_StyleSelectedIndex.ToString());
                                        // A single StringBuilder is reused for every key and
                                        // cleared at the start of each pass, so no text carries
                                        // over from one key's line to the next.
                                        StringBuilder stringBuilder = new StringBuilder();
                                        // The keyboard layout decides which radio button list
                                        // supplies the key names and how many keys are saved. Any
                                        // language value other than US or JP writes no per-key
                                        // lines but still continues to the combo style options.
                                        switch (Class_PerKey.Language)
                                        {
                                            // The loop count comes from PerKey_RadioButtonList_US,
                                            // not from KeyGroup, so KeyGroup must have at least
                                            // that many entries. If it has fewer, indexing throws
                                            // and the remaining keys are not saved.
                                            case Class_PerKey.EnumLanguage.US:
                                                {
                                                    //儲存"自定義燈效"中, 各燈顏色設定
                                                    for (int i = 0; i < Class_PerKey.PerKey_RadioButtonList_US.Count; i++)
                                                    {
                                                        // Clearing here, rather than creating a builder per
                                                        // key, is what keeps each key's line independent.
                                                        stringBuilder.Clear();
                                                        // The LED style is stored as its numeric byte value,
                                                        // not its name. The first field of each line is
                                                        // therefore a small integer, and the enum's numeric
                                                        // values must stay stable for saved profiles to
                                                        // load.
                                                        stringBuilder.Append(((byte)KeyGroup[i].LEDStyle) + ",");
                                                        // Invariant culture keeps the decimal separator a
                                                        // dot. Under a locale that uses a comma, a value
                                                        // like 1.5 would otherwise become "1,5" and split
                                                        // into two fields of this comma-separated line.
                                                        stringBuilder.Append(KeyGroup[i].CurrentSpeed.ToString(CultureInfo.InvariantCulture) + ",");
                                                        stringBuilder.Append(KeyGroup[i].Center_X.ToString(CultureInfo.InvariantCulture) + ",");
                                                        stringBuilder.Append(KeyGroup[i].Center_Y.ToString(CultureInfo.InvariantCulture) + ",");
                                                        stringBuilder.Append(KeyGroup[i].WaveLenth.ToString(CultureInfo.InvariantCulture) + ",");
                                                        // WaveMode and WaveDirection use plain ToString with
                                                        // no culture argument, unlike the four numeric
                                                        // fields before them.
                                                        stringBuilder.Append(KeyGroup[i].WaveMode.ToString() + ",");
                                                        stringBuilder.Append(KeyGroup[i].WaveDirection.ToString() + ",");
                                                        // Each colour ball adds four fields (R, G, B,
                                                        // toggle), so the line length depends on
                                                        // ColorBall_RGB.Count. A key with no colour balls
                                                        // goes straight from wave direction to Group.
                                                        for (int j = 0; j < KeyGroup[i].ColorBall_RGB.Count; j++)
                                                        {
                                                            stringBuilder.Append((KeyGroup[i].ColorBall_RGB[j].ColorR.ToString()) + ",");
                                                            stringBuilder.Append((KeyGroup[i].ColorBall_RGB[j].ColorG.ToString()) + ",");
                                                            stringBuilder.Append((KeyGroup[i].ColorBall_RGB[j].ColorB.ToString()) + ",");
                                                            stringBuilder.Append((KeyGroup[i].ColorBall_RGB[j].ToggleButton.ToString()) + ",");
                                                        }
                                                        // Group is always the last field, so the line always
                                                        // ends with a comma before the trim below.
                                                        stringBuilder.Append((KeyGroup[i].Group.ToString()) + ",");
                                                        // Removes the trailing comma left by the last
                                                        // append. For example, a key with two colour balls
                                                        // ends with 7 leading fields, 8 colour fields and
                                                        // Group, 16 fields in total.
                                                        stringBuilder.Remove(stringBuilder.Length - 1, 1);
                                                        // The INI key is the radio button's Name, so
                                                        // renaming a key control in the layout changes the
                                                        // key its saved line is stored under.
                                                        ini.IniWriteValue(mainDevice, Class_PerKey.PerKey_RadioButtonList_US[i].Name, stringBuilder.ToString());
                                                    }
                                                }
                                                break;
                                            // The JP layout writes exactly the same line format as
                                            // US. Only the radio button list differs, which sets
                                            // both the key names and the loop count.
                                            case Class_PerKey.EnumLanguage.JP:
                                                {
                                                    //儲存"自定義燈效"中, 各燈顏色設定
                                                    for (int i = 0; i < Class_PerKey.PerKey_RadioButtonList_JP.Count; i++)
                                                    {
                                                        stringBuilder.Clear();
                                                        stringBuilder.Append(((byte)KeyGroup[i].LEDStyle) + ",");
                                                        stringBuilder.Append(KeyGroup[i].CurrentSpeed.ToString(CultureInfo.InvariantCulture) + ",");
                                                        stringBuilder.Append(KeyGroup[i].Center_X.ToString(CultureInfo.InvariantCulture) + ",");
                                                        stringBuilder.Append(KeyGroup[i].Center_Y.ToString(CultureInfo.InvariantCulture) + ",");
                                                        stringBuilder.Append(KeyGroup[i].WaveLenth.ToString(CultureInfo.InvariantCulture) + ",");
                                                        stringBuilder.Append(KeyGroup[i].WaveMode.ToString() + ",");
                                                        stringBuilder.Append(KeyGroup[i].WaveDirection.ToString() + ",");
                                                        for (int j = 0; j < KeyGroup[i].ColorBall_RGB.Count; j++)
                                                        {
                                                            stringBuilder.Append((KeyGroup[i].ColorBall_RGB[j].ColorR.ToString()) + ",");
                                                            stringBuilder.Append((KeyGroup[i].ColorBall_RGB[j].ColorG.ToString()) + ",");
                                                            stringBuilder.Append((KeyGroup[i].ColorBall_RGB[j].ColorB.ToString()) + ",");
                                                            stringBuilder.Append((KeyGroup[i].ColorBall_RGB[j].ToggleButton.ToString()) + ",");
                                                        }
                                                        stringBuilder.Append((KeyGroup[i].Group.ToString()) + ",");
                                                        stringBuilder.Remove(stringBuilder.Length - 1, 1);
                                                        // Each JP line is stored under the Name of the
                                                        // matching JP radio button, in the same section as
                                                        // all other keys for this device.
                                                        ini.IniWriteValue(mainDevice, Class_PerKey.PerKey_RadioButtonList_JP[i].Name, stringBuilder.ToString());
                                                    }
                                                }
                                                break;
                                        }
                                        // The second switch saves the options of the style chosen
                                        // in the customisation combo. Key names are prefixed by
                                        // the style name, for example Wave_Cust_LightSpeed.
                                        switch (PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style)
                                        {
                                            // Off has no options, so nothing beyond the per-key
                                            // lines and the combo index is written.
                                            case EnumStyle.Off:
                                                {

                                                }
                                                break;
                                            // Steady stores only its colour balls, using the same
                                            // four-field format, under keys like
                                            // Steady_Cust_Color1.
                                            case EnumStyle.Steady:
                                                {
                                                    //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                                    for (int i = 0; i < PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB.Count; i++)
                                                    {
                                                        string Color_RGB = PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorR + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorG + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorB + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ToggleButton + "";
                                                        // The style enum is concatenated directly, so its
                                                        // name forms the key prefix. Colour i is saved under
                                                        // position i+1.
                                                        ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_Color" + (i + 1).ToString(), Color_RGB);
                                                    }
                                                }
                                                break;
                                            // Breath stores its colour balls and then LightSpeed,
                                            // formatted with invariant culture.
                                            case EnumStyle.Breath:
                                                {
                                                    //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                                    for (int i = 0; i < PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB.Count; i++)
                                                    {
                                                        string Color_RGB = PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorR + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorG + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorB + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ToggleButton + "";
                                                        ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_Color" + (i + 1).ToString(), Color_RGB);
                                                    }
                                                    //要儲存的項目為燈效值度, 只需要儲存LightSpeed
                                                    ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_LightSpeed", PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].LightSpeed.ToString(CultureInfo.InvariantCulture));
                                                }
                                                break;
                                            // ColorCycle writes the same keys as Breath, under the
                                            // ColorCycle prefix.
                                            case EnumStyle.ColorCycle:
                                                {
                                                    //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                                    for (int i = 0; i < PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB.Count; i++)
                                                    {
                                                        string Color_RGB = PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorR + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorG + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorB + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ToggleButton + "";
                                                        ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_Color" + (i + 1).ToString(), Color_RGB);
                                                    }
                                                    //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                                    ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_LightSpeed", PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].LightSpeed.ToString(CultureInfo.InvariantCulture));
                                                }
                                                break;
                                            // Wave writes the most keys in this switch: colours
                                            // and speed, then centre X and Y, wavelength, wave
                                            // mode and wave direction.
                                            case EnumStyle.Wave:
                                                {
                                                    //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                                    for (int i = 0; i < PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB.Count; i++)
                                                    {
                                                        string Color_RGB = PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorR + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorG + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorB + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ToggleButton + "";
                                                        ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_Color" + (i + 1).ToString(), Color_RGB);
                                                    }
                                                    //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                                    ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_LightSpeed", PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].LightSpeed.ToString(CultureInfo.InvariantCulture));
                                                    // The centre coordinates and the wavelength are
                                                    // written with invariant culture, so fractional
                                                    // values keep a dot separator regardless of the
                                                    // system locale.
                                                    ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_Center_X", PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Center_X.ToString(CultureInfo.InvariantCulture));
                                                    ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_Center_Y", PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Center_Y.ToString(CultureInfo.InvariantCulture));
                                                    ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_WaveLenth", PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].WaveLenth.ToString(CultureInfo.InvariantCulture));
                                                    // Wave mode and direction use plain ToString,
                                                    // matching how the per-key lines above store them.
                                                    ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_WaveMode", PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].WaveMode.ToString());
                                                    ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_WaveDirection", PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].WaveDirection.ToString());
                                                }
                                                break;
                                            // Disco stores only LightSpeed, with no colours.
                                            case EnumStyle.Disco:
                                                {
                                                    //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                                    ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_LightSpeed", PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].LightSpeed.ToString(CultureInfo.InvariantCulture));
                                                }
                                                break;
                                            
                                            // Reactive stores its colour balls and LightSpeed.
                                            case EnumStyle.Reactive:
                                                {
                                                    //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                                    for (int i = 0; i < PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB.Count; i++)
                                                    {
                                                        string Color_RGB = PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorR + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorG + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorB + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ToggleButton + "";
                                                        ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_Color" + (i + 1).ToString(), Color_RGB);
                                                    }
                                                    //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                                    ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_LightSpeed", PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].LightSpeed.ToString(CultureInfo.InvariantCulture));
                                                }
                                                break;
                                            // Ripple stores colours, LightSpeed and WaveLenth, but
                                            // no centre or mode keys.
                                            case EnumStyle.Ripple:
                                                {
                                                    //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                                    for (int i = 0; i < PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB.Count; i++)
                                                    {
                                                        string Color_RGB = PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorR + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorG + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorB + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ToggleButton + "";
                                                        ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_Color" + (i + 1).ToString(), Color_RGB);
                                                    }
                                                    //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                                    ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_LightSpeed", PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].LightSpeed.ToString(CultureInfo.InvariantCulture));
                                                    ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_WaveLenth", PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].WaveLenth.ToString(CultureInfo.InvariantCulture));
                                                }
                                                break;
                                            // Comet writes the same key set as Ripple, with the
                                            // Comet prefix. Styles chosen in the combo that have
                                            // no case here, such as Music, add no option keys.
                                            case EnumStyle.Comet:
                                                {
                                                    //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                                    for (int i = 0; i < PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB.Count; i++)
                                                    {
                                                        string Color_RGB = PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorR + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorG + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ColorB + "," + PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].ColorBall_RGB[i].ToggleButton + "";
                                                        ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_Color" + (i + 1).ToString(), Color_RGB);
                                                    }
                                                    //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                                    ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_LightSpeed", PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].LightSpeed.ToString(CultureInfo.InvariantCulture));
                                                    ini.IniWriteValue(mainDevice, PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].Style + "_Cust_WaveLenth", PerKey_Cust_List.List_StyleItem[Cust_StypeIndex].WaveLenth.ToString(CultureInfo.InvariantCulture));
                                                }
                                                break;
                                        }
                                    }
                                    break;
                            }
                            // Called once after the INI writes, whichever style case ran, and only
                            // when no earlier step threw.
                            Device_PerKey.KeyEffect_Save();
                        }
                        break;
                    // 4-zone branch. Unlike the other two, it reads most values straight from the
                    // panel's controls, so it saves what is on screen rather than in-memory
                    // profile data.
                    case "VID_1462&PID_1601":
                    case "VID_0DB0&PID_1602": //Set_Style_4Zone 
                        {
                            // Scans the style radio buttons on the 4-zone panel. Only the first
                            // checked one is saved, because the break at the end of the body
                            // leaves this loop.
                            foreach (RadioButton rb in Panel_4Zone.wrapPanel_PerKey_Basic.Children.OfType<RadioButton>())
                            {
                                // If no style button is checked, the profile file is never opened.
                                // No keys at all are written for this device, not even LEDEffect.
                                if (rb.IsChecked == true)
                                {
                                    // The profile file is opened inside the checked branch, so it
                                    // is opened only once, for the single button that is saved.
                                    Class_INI ini = new Class_INI("Profile_" + CurrentProfileIndex + ".cfg");
                                    //目前選擇的Tab Style式燈效, 預設isChecked
                                    ini.IniWriteValue(mainDevice, "LEDEffect", "True");
                                    // The style button's Tag is saved as the selected radio style.
                                    // The same Tag picks the case below, so the stored number and
                                    // the saved options always agree.
                                    ini.IniWriteValue(mainDevice, "RadioButton_StyleSelectIndex", rb.Tag.ToString());
                                    // ComboBox_Style.SelectedIndex is -1 when nothing is selected,
                                    // and -1 is stored as is.
                                    ini.IniWriteValue(mainDevice, "StyleSelectIndex", ComboBox_Style.SelectedIndex.ToString()); //儲存風格, 可cust
                                    ini.IniWriteValue(mainDevice, "RGBMode", "False");
                                    // The Tag must convert to an integer. For example, a tag of
                                    // "3" selects the Wave case. A non-numeric tag throws and ends
                                    // the save in the catch block after the four keys above.
                                    switch (Convert.ToInt32(rb.Tag))
                                    {
                                        // Tag 5 (Rainbow) has no options, so only the four common
                                        // keys are stored.
                                        case 5: //Rainbow
                                            break;
                                        // Steady saves the chosen colour-setting button and the
                                        // brush colour of every check box in the colour panel. Its
                                        // keys are prefixed with the style radio button's Name.
                                        case 0: //Steady
                                            {
                                                //儲存"顏色"模式選擇
                                                foreach (RadioButton rb2 in WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                                                {
                                                    // Only the first checked colour-setting button is
                                                    // saved. If none is checked, this save writes no
                                                    // _ColorSettingIndex key.
                                                    if (rb2.IsChecked == true)
                                                    {
                                                        // The key is the style button's Name plus a suffix,
                                                        // and the value is the colour-setting button's Tag.
                                                        // For example, a style button named X with tag 1
                                                        // checked writes X_ColorSettingIndex = 1.
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_ColorSettingIndex", rb2.Tag.ToString());
                                                        break;
                                                    }
                                                }
                                                //儲存LED自訂顏色值, 讓OSD不遺失自訂顏色
                                                foreach (CheckBox cb2 in WrapPanel_ColorSetting.Children.OfType<CheckBox>()) //儲存WrapPanel_ColorSetting內所有染色值
                                                {
                                                    // Only solid brushes carry a single colour. A check
                                                    // box with a gradient or null background is skipped,
                                                    // and its colour keys are not written.
                                                    SolidColorBrush currentSolidColorBrush2 = cb2.Background as SolidColorBrush;
                                                    if (currentSolidColorBrush2 != null)
                                                    {
                                                        Color currentColor2 = currentSolidColorBrush2.Color;
                                                        // Each channel is a byte from 0 to 255 stored in its
                                                        // own key. For example, a check box tagged 2 under a
                                                        // style button named X writes X_Color2_R, X_Color2_G
                                                        // and X_Color2_B.
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_Color" + cb2.Tag.ToString() + "_R", currentColor2.R.ToString());
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_Color" + cb2.Tag.ToString() + "_G", currentColor2.G.ToString());
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_Color" + cb2.Tag.ToString() + "_B", currentColor2.B.ToString());
                                                    }
                                                }
                                            }
                                            break;
                                        // Breath saves the same colour-setting and colour keys as
                                        // Steady, then the Tag of the first checked speed button.
                                        case 1: //Breath
                                            {
                                                //儲存"顏色"模式選擇
                                                foreach (RadioButton rb2 in WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                                                {
                                                    if (rb2.IsChecked == true)
                                                    {
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_ColorSettingIndex", rb2.Tag.ToString());
                                                        break;
                                                    }
                                                }
                                                //儲存LED自訂顏色值, 讓OSD不遺失自訂顏色
                                                foreach (CheckBox cb2 in WrapPanel_ColorSetting.Children.OfType<CheckBox>()) //儲存WrapPanel_ColorSetting內所有染色值
                                                {
                                                    SolidColorBrush currentSolidColorBrush2 = cb2.Background as SolidColorBrush;
                                                    if (currentSolidColorBrush2 != null)
                                                    {
                                                        Color currentColor2 = currentSolidColorBrush2.Color;
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_Color" + cb2.Tag.ToString() + "_R", currentColor2.R.ToString());
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_Color" + cb2.Tag.ToString() + "_G", currentColor2.G.ToString());
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_Color" + cb2.Tag.ToString() + "_B", currentColor2.B.ToString());
                                                    }
                                                }

                                                // If no speed button is checked, this save writes no
                                                // _LightSpeedIndex key.
                                                foreach (RadioButton rb3 in WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                                                {
                                                    if (rb3.IsChecked == true)
                                                    {
                                                        // The speed key is stored as the button's Tag, for
                                                        // example X_LightSpeedIndex = 2 for a button tagged
                                                        // 2.
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_LightSpeedIndex", rb3.Tag.ToString());
                                                        break;
                                                    }
                                                }
                                            }
                                            break;
                                        // ColorCycle writes exactly the same keys as Breath, under
                                        // its own style button's Name.
                                        case 2: //ColorCycle
                                            {
                                                //儲存"顏色"模式選擇
                                                foreach (RadioButton rb2 in WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                                                {
                                                    if (rb2.IsChecked == true)
                                                    {
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_ColorSettingIndex", rb2.Tag.ToString());
                                                        break;
                                                    }
                                                }
                                                //儲存LED自訂顏色值, 讓OSD不遺失自訂顏色
                                                foreach (CheckBox cb2 in WrapPanel_ColorSetting.Children.OfType<CheckBox>()) //儲存WrapPanel_ColorSetting內所有染色值
                                                {
                                                    SolidColorBrush currentSolidColorBrush2 = cb2.Background as SolidColorBrush;
                                                    if (currentSolidColorBrush2 != null)
                                                    {
                                                        Color currentColor2 = currentSolidColorBrush2.Color;
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_Color" + cb2.Tag.ToString() + "_R", currentColor2.R.ToString());
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_Color" + cb2.Tag.ToString() + "_G", currentColor2.G.ToString());
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_Color" + cb2.Tag.ToString() + "_B", currentColor2.B.ToString());
                                                    }
                                                }

                                                foreach (RadioButton rb3 in WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                                                {
                                                    if (rb3.IsChecked == true)
                                                    {
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_LightSpeedIndex", rb3.Tag.ToString());
                                                        break;
                                                    }
                                                }
                                            }
                                            break;
                                        // Wave writes the Breath keys plus the Tag of the first
                                        // checked direction button.
                                        case 3: //Wave
                                            {
                                                //儲存"顏色"模式選擇
                                                foreach (RadioButton rb2 in WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                                                {
                                                    if (rb2.IsChecked == true)
                                                    {
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_ColorSettingIndex", rb2.Tag.ToString());
                                                        break;
                                                    }
                                                }
                                                //儲存LED自訂顏色值, 讓OSD不遺失自訂顏色
                                                foreach (CheckBox cb2 in WrapPanel_ColorSetting.Children.OfType<CheckBox>()) //儲存WrapPanel_ColorSetting內所有染色值
                                                {
                                                    SolidColorBrush currentSolidColorBrush2 = cb2.Background as SolidColorBrush;
                                                    if (currentSolidColorBrush2 != null)
                                                    {
                                                        Color currentColor2 = currentSolidColorBrush2.Color;
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_Color" + cb2.Tag.ToString() + "_R", currentColor2.R.ToString());
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_Color" + cb2.Tag.ToString() + "_G", currentColor2.G.ToString());
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_Color" + cb2.Tag.ToString() + "_B", currentColor2.B.ToString());
                                                    }
                                                }

                                                foreach (RadioButton rb3 in WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                                                {
                                                    if (rb3.IsChecked == true)
                                                    {
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_LightSpeedIndex", rb3.Tag.ToString());
                                                        break;
                                                    }
                                                }

                                                // Direction is taken from
                                                // WrapPanel_PerKey_Basic_Direction, and only the
                                                // first checked button counts.
                                                foreach (RadioButton rb4 in WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())
                                                {
                                                    if (rb4.IsChecked == true)
                                                    {
                                                        ini.IniWriteValue(mainDevice, rb.Name + "_Direction", rb4.Tag.ToString());
                                                        break;
                                                    }
                                                }
                                            }
                                            break;
                                            
                                        // Tag 4 saves the custom zones from
                                        // Class_4Zone.List_Profile_4Zone rather than from panel
                                        // controls. Each zone's keys are prefixed Zone1, Zone2 and
                                        // so on.
                                        case 4: //Cust
                                            {
                                                //儲存目前Cust_List分頁選擇項目
                                                for (int i = 0; i < Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1].Count; i++)
                                                {
                                                    // Selection is read through
                                                    // MainData.main_window.CurrentProfileIndex, while
                                                    // the loop bound uses this window's
                                                    // CurrentProfileIndex.
                                                    if (Class_4Zone.List_Profile_4Zone[MainData.main_window.CurrentProfileIndex - 1][i].IsSelected)
                                                    {
                                                        // Every selected zone writes to the same key, so if
                                                        // several are selected the last one written is the
                                                        // value left. If none is selected, this save writes
                                                        // no Cust_Selected_Zone_Index key.
                                                        ini.IniWriteValue(mainDevice, "Cust_Selected_Zone_Index", i.ToString());
                                                    }
                                                }
                                                //用loop依序寫入各Cust_List分頁值
                                                for (int i = 0; i < Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1].Count; i++)
                                                {
                                                    // List_SelectedItem is the zone at position i. Its
                                                    // StyleSelectedIndex picks both the case below and
                                                    // the List_StyleItem entry whose colours are saved.
                                                    Class_4Zone.ZoneItem List_SelectedItem = Class_4Zone.List_Profile_4Zone[MainData.main_window.CurrentProfileIndex - 1][i];
                                                    //寫入各Cust_List分頁標籤index
                                                    ini.IniWriteValue(mainDevice, "Zone" + (i+1) + "_StyleSelectedIndex", List_SelectedItem.StyleSelectedIndex.ToString());
                                                    // Only indices 0 to 3 have cases. Any other index
                                                    // stores just Zone<n>_StyleSelectedIndex.
                                                    switch (List_SelectedItem.StyleSelectedIndex)
                                                    {
                                                        // Off stores nothing beyond the zone's style index.
                                                        case 0: //Off
                                                            break;
                                                        // Steady stores one key per colour ball, numbered
                                                        // from 1.
                                                        case 1: //Steady
                                                            {
                                                                //寫入顏色值, 包含R,G,B,Toggle
                                                                for (int j = 0; j < List_SelectedItem.List_StyleItem[List_SelectedItem.StyleSelectedIndex].ColorBall_RGB.Count; j++)
                                                                {
                                                                    Class_4Zone.ColorBall_RGB ColorList = List_SelectedItem.List_StyleItem[List_SelectedItem.StyleSelectedIndex].ColorBall_RGB[j];
                                                                    // The toggle is written as the literal text True or
                                                                    // False, so a ball with R 255, G 0, B 0 and the
                                                                    // toggle on becomes "255,0,0,True".
                                                                    string Color_RGB = ColorList.R + "," + ColorList.G + "," + ColorList.B + "," + (ColorList.ToggleButton ? "True" : "False") + "";
                                                                    // Key example: the first colour of the second zone
                                                                    // becomes Zone2_Steady_Cust_Color1.
                                                                    ini.IniWriteValue(mainDevice, "Zone" + (i + 1) + "_Steady_Cust_Color" + (j + 1), Color_RGB);
                                                                }
                                                            }
                                                            break;
                                                        // Breath stores its colours, then
                                                        // Zone<n>_Breath_Cust_LightSpeed. LightSpeed is
                                                        // formatted with the current culture here, unlike
                                                        // the invariant-culture writes in the other
                                                        // branches.
                                                        case 2: //Breath
                                                            {
                                                                //寫入顏色值, 包含R,G,B,Toggle
                                                                for (int j = 0; j < List_SelectedItem.List_StyleItem[List_SelectedItem.StyleSelectedIndex].ColorBall_RGB.Count; j++)
                                                                {
                                                                    Class_4Zone.ColorBall_RGB ColorList = List_SelectedItem.List_StyleItem[List_SelectedItem.StyleSelectedIndex].ColorBall_RGB[j];
                                                                    string Color_RGB = ColorList.R + "," + ColorList.G + "," + ColorList.B + "," + (ColorList.ToggleButton ? "True" : "False") + "";
                                                                    ini.IniWriteValue(mainDevice, "Zone" + (i + 1) + "_Breath_Cust_Color" + (j + 1), Color_RGB);
                                                                }
                                                                //寫入速度值
                                                                ini.IniWriteValue(mainDevice, "Zone" + (i + 1) + "_Breath_Cust_LightSpeed", List_SelectedItem.List_StyleItem[List_SelectedItem.StyleSelectedIndex].LightSpeed.ToString());
                                                            }
                                                            break;
                                                        // ColorCycle stores its colours and a
                                                        // Zone<n>_ColorCycle_Cust_LightSpeed key, in the
                                                        // same way as Breath.
                                                        case 3: //ColorCycle
                                                            {
                                                                //寫入顏色值, 包含R,G,B,Toggle
                                                                for (int j = 0; j < List_SelectedItem.List_StyleItem[List_SelectedItem.StyleSelectedIndex].ColorBall_RGB.Count; j++)
                                                                {
                                                                    Class_4Zone.ColorBall_RGB ColorList = List_SelectedItem.List_StyleItem[List_SelectedItem.StyleSelectedIndex].ColorBall_RGB[j];
                                                                    string Color_RGB = ColorList.R + "," + ColorList.G + "," + ColorList.B + "," + (ColorList.ToggleButton ? "True" : "False") + "";
                                                                    ini.IniWriteValue(mainDevice, "Zone" + (i + 1) + "_ColorCycle_Cust_Color" + (j + 1), Color_RGB);
                                                                }
                                                                //寫入速度值
                                                                ini.IniWriteValue(mainDevice, "Zone" + (i + 1) + "_ColorCycle_Cust_LightSpeed", List_SelectedItem.List_StyleItem[List_SelectedItem.StyleSelectedIndex].LightSpeed.ToString());
                                                            }
                                                            break;
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                    // Leaves the radio button scan after the first checked style
                                    // button has been saved.
                                    break;
                                }
                            }
                        }
                        break;


                    // 24-zone branch. It follows the per-key branch's layout but reads
                    // Class_24Zone.List_Profile_24Zone, indexed directly by profile number minus
                    // one.
                    case "VID_1462&PID_1603":
                    case "VID_0DB0&PID_1607":
                        {
                            // Opens the same Profile_<n>.cfg naming as the per-key branch, with
                            // the same section-per-device layout.
                            Class_INI ini = new Class_INI("Profile_" + CurrentProfileIndex + ".cfg");
                            //目前選擇的Tab Style式燈效, 預設isChecked
                            ini.IniWriteValue(mainDevice, "LEDEffect", "True");
                            ini.IniWriteValue(mainDevice, "RGBMode", "False");
                            //變數強為存放此控制器所有燈效所有資料的變數, 所有燈效都是為此變數下
                            int Device_Index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
                            // Device_Index uses the same first-matching-MainDevice lookup as the
                            // per-key branch. Profile 1 reads List_Profile_24Zone[0].
                            int StyleSelectIndex = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[Device_Index].StyleSelectIndex;
                            DeviceSetting deviceSetting = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[Device_Index];

                            // StyleSelectIndex both records the active style and indexes StyleData
                            // below, so it must lie inside that list.
                            ini.IniWriteValue(mainDevice, "StyleSelectIndex", deviceSetting.StyleSelectIndex.ToString());

                            switch (deviceSetting.StyleData[StyleSelectIndex].Style)
                            {
                                // Unlike per-key Steady, the 24-zone Steady also stores
                                // _ColorSettingIndex, with RGBMode true as "0" and false as "1".
                                case EnumStyle.Steady:
                                    {
                                        //要儲存的項目為顏色分類Index, 只需要儲存RGB/User_Cust_RGB
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_ColorSettingIndex", deviceSetting.StyleData[StyleSelectIndex].RGBMode ? "0" : "1");
                                        //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                        //Loop存放所有LED顏色
                                        for (int j = 0; j < deviceSetting.StyleData[StyleSelectIndex].Color.Count; j++)
                                        {
                                            string Color_RGB = deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorR + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorG + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorB + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ToggleButton + "";
                                            ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Color" + (j + 1).ToString(), Color_RGB);
                                        }
                                    }
                                    break;
                                // Breath stores the colour-setting index, colours and speed.
                                case EnumStyle.Breath:
                                    {
                                        //要儲存的項目為顏色分類Index, 只需要儲存RGB/User_Cust_RGB
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_ColorSettingIndex", deviceSetting.StyleData[StyleSelectIndex].RGBMode ? "0" : "1");
                                        //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                        //Loop存放所有LED顏色
                                        for (int j = 0; j < deviceSetting.StyleData[StyleSelectIndex].Color.Count; j++)
                                        {
                                            string Color_RGB = deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorR + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorG + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorB + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ToggleButton + "";
                                            ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Color" + (j + 1).ToString(), Color_RGB);
                                        }
                                        //要儲存的項目為燈效值度, 只需要儲存LightSpeed
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_LightSpeedIndex", deviceSetting.StyleData[StyleSelectIndex].Speed.ToString());
                                    }
                                    break;
                                // ColorCycle writes the same three kinds of key as Breath.
                                case EnumStyle.ColorCycle:
                                    {
                                        //要儲存的項目為顏色分類Index, 只需要儲存RGB/User_Cust_RGB
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_ColorSettingIndex", deviceSetting.StyleData[StyleSelectIndex].RGBMode ? "0" : "1");
                                        //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                        //Loop存放所有LED顏色
                                        for (int j = 0; j < deviceSetting.StyleData[StyleSelectIndex].Color.Count; j++)
                                        {
                                            string Color_RGB = deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorR + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorG + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorB + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ToggleButton + "";
                                            ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Color" + (j + 1).ToString(), Color_RGB);

                                        }
                                        //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_LightSpeedIndex", deviceSetting.StyleData[StyleSelectIndex].Speed.ToString());
                                    }
                                    break;
                                // Wave adds _Direction after the colour-setting index, colours and
                                // speed.
                                case EnumStyle.Wave:
                                    {
                                        //要儲存的項目為顏色分類Index, 只需要儲存RGB/User_Cust_RGB 
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_ColorSettingIndex", deviceSetting.StyleData[StyleSelectIndex].RGBMode ? "0" : "1");

                                        //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                        //Loop存放所有LED顏色
                                        for (int j = 0; j < deviceSetting.StyleData[StyleSelectIndex].Color.Count; j++)
                                        {
                                            string Color_RGB = deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorR + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorG + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorB + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ToggleButton + "";
                                            ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Color" + (j + 1).ToString(), Color_RGB);
                                        }
                                        //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_LightSpeedIndex", deviceSetting.StyleData[StyleSelectIndex].Speed.ToString());

                                        //要儲存的項目為方向, 只需要儲存Direction
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Direction", (deviceSetting.StyleData[StyleSelectIndex].Direction).ToString());
                                    }
                                    break;
                                // Dance stores only its speed.
                                case EnumStyle.Dance:
                                    {
                                        //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_LightSpeedIndex", deviceSetting.StyleData[StyleSelectIndex].Speed.ToString());
                                    }
                                    break;
                                // BouncyBall stores the colour-setting index and colours but no
                                // speed.
                                case EnumStyle.BouncyBall:
                                    {
                                        //要儲存的項目為顏色分類Index, 只需要儲存RGB/User_Cust_RGB 
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_ColorSettingIndex", deviceSetting.StyleData[StyleSelectIndex].RGBMode ? "0" : "1");

                                        //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                        //Loop存放所有LED顏色
                                        for (int j = 0; j < deviceSetting.StyleData[StyleSelectIndex].Color.Count; j++)
                                        {
                                            string Color_RGB = deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorR + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorG + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorB + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ToggleButton + "";
                                            ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Color" + (j + 1).ToString(), Color_RGB);
                                        }
                                    }
                                    break;
                                // Wheel stores the colour-setting index, colours, speed and
                                // direction, the same keys as Wave.
                                case EnumStyle.Wheel:
                                    {
                                        //要儲存的項目為顏色分類Index, 只需要儲存RGB/User_Cust_RGB
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_ColorSettingIndex", deviceSetting.StyleData[StyleSelectIndex].RGBMode ? "0" : "1");
                                        //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                        //Loop存放所有LED顏色
                                        for (int j = 0; j < deviceSetting.StyleData[StyleSelectIndex].Color.Count; j++)
                                        {
                                            string Color_RGB = deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorR + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorG + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ColorB + "," + deviceSetting.StyleData[StyleSelectIndex].Color[j].ToggleButton + "";
                                            ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Color" + (j + 1).ToString(), Color_RGB);
                                        }

                                        //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_LightSpeedIndex", deviceSetting.StyleData[StyleSelectIndex].Speed.ToString());

                                        //要儲存的項目為方向, 只需要儲存Direction
                                        ini.IniWriteValue(mainDevice, "RadioButton_PerKey_Basic_" + deviceSetting.StyleData[StyleSelectIndex].Style.ToString() + "_Direction", (deviceSetting.StyleData[StyleSelectIndex].Direction).ToString());

                                    }
                                    break;
                                // Customize saves one packed line per zone, then the options of
                                // the style chosen in the customisation combo, in the same two
                                // layers as the per-key branch.
                                case EnumStyle.Customize:
                                    {
                                        //讀取目前裝置自定義資料
                                        Device_Customized_Setting CustomizedSetting = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[Device_Index].StyleData[StyleSelectIndex].Device_Customized_Setting;
                                        //讀取目前裝置自定義所有Key燈效設定
                                        List<Class_KeySetting> KeyGroup = CustomizedSetting.List_KeySetting;
                                        //讀取目前自定義燈效中燈效Index
                                        int Cust_StyleIndex = CustomizedSetting.Cust_StyleSelectedIndex;
                                        // The combo selection is stored so a load can restore the
                                        // chosen style. It also indexes List_StyleItem below, so
                                        // it must lie inside that list.
                                        ini.IniWriteValue(mainDevice, "ComboBox_StyleSelectIndex", CustomizedSetting.Cust_StyleSelectedIndex.ToString());
                                        StringBuilder stringBuilder = new StringBuilder();

                                        //用來儲存 24燈分區的自訂義設定
                                        for (int i = 0; i < KeyGroup.Count; i++)
                                        {
                                            stringBuilder.Clear();
                                            // The LED style is converted by matching enum member
                                            // names against Enum_ComboBox_LED_Style, then stored
                                            // as that member's byte value. If no name matches, no
                                            // style field is written and the line starts with the
                                            // speed.
                                            foreach (Class_24Zone.Enum_ComboBox_LED_Style item in Enum.GetValues(typeof(Class_24Zone.Enum_ComboBox_LED_Style)))
                                            {
                                                if (KeyGroup[i].LEDStyle.ToString() == item.ToString())
                                                {
                                                    stringBuilder.Append(((byte)item) + ",");
                                                    break;
                                                }
                                            }
                                            // This branch stores LightSpeed where the per-key
                                            // lines store CurrentSpeed, with invariant culture so
                                            // the comma stays a pure field separator.
                                            stringBuilder.Append(KeyGroup[i].LightSpeed.ToString(CultureInfo.InvariantCulture) + ",");
                                            stringBuilder.Append(KeyGroup[i].Center_X.ToString(CultureInfo.InvariantCulture) + ",");
                                            stringBuilder.Append(KeyGroup[i].Center_Y.ToString(CultureInfo.InvariantCulture) + ",");
                                            stringBuilder.Append(KeyGroup[i].WaveLenth.ToString(CultureInfo.InvariantCulture) + ",");
                                            stringBuilder.Append(KeyGroup[i].WaveMode.ToString() + ",");
                                            stringBuilder.Append(KeyGroup[i].WaveDirection.ToString() + ",");
                                            for (int j = 0; j < KeyGroup[i].ColorBall_RGB.Count; j++)
                                            {
                                                stringBuilder.Append((KeyGroup[i].ColorBall_RGB[j].ColorR.ToString()) + ",");
                                                stringBuilder.Append((KeyGroup[i].ColorBall_RGB[j].ColorG.ToString()) + ",");
                                                stringBuilder.Append((KeyGroup[i].ColorBall_RGB[j].ColorB.ToString()) + ",");
                                                stringBuilder.Append((KeyGroup[i].ColorBall_RGB[j].ToggleButton.ToString()) + ",");
                                            }
                                            // Group is the last field, followed by a trailing
                                            // comma.
                                            stringBuilder.Append((KeyGroup[i].Group.ToString()) + ",");
                                            // Trims that final comma so the line ends with Group.
                                            stringBuilder.Remove(stringBuilder.Length - 1, 1);

                                            // The key is the Name of the zone's path element at
                                            // the same position, so List_24Zone_Path must have at
                                            // least KeyGroup.Count entries or the loop throws.
                                            ini.IniWriteValue(mainDevice, Panel_24Zone.List_24Zone_Path[i].Name, stringBuilder.ToString());
                                        }

                                        // Writes the options of the combo-selected style under
                                        // keys prefixed with its enum name, for example
                                        // Breath_Cust_LightSpeed.
                                        switch (CustomizedSetting.List_StyleItem[Cust_StyleIndex].Style)
                                        {
                                            // Off adds no option keys.
                                            case EnumStyle.Off:
                                                {

                                                }
                                                break;
                                            // Steady stores only its colour balls, under keys like
                                            // Steady_Cust_Color1.
                                            case EnumStyle.Steady:
                                                {
                                                    //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                                    for (int i = 0; i < CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB.Count; i++)
                                                    {
                                                        string Color_RGB = CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB[i].ColorR + "," + CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB[i].ColorG + "," + CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB[i].ColorB + "," + CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB[i].ToggleButton + "";
                                                        ini.IniWriteValue(mainDevice, CustomizedSetting.List_StyleItem[Cust_StyleIndex].Style + "_Cust_Color" + (i + 1).ToString(), Color_RGB);
                                                    }
                                                }
                                                break;
                                            // Breath stores its colour balls and LightSpeed, with
                                            // invariant culture.
                                            case EnumStyle.Breath:
                                                {
                                                    //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                                    for (int i = 0; i < CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB.Count; i++)
                                                    {
                                                        string Color_RGB = CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB[i].ColorR + "," + CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB[i].ColorG + "," + CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB[i].ColorB + "," + CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB[i].ToggleButton + "";
                                                        ini.IniWriteValue(mainDevice, CustomizedSetting.List_StyleItem[Cust_StyleIndex].Style + "_Cust_Color" + (i + 1).ToString(), Color_RGB);
                                                    }
                                                    //要儲存的項目為燈效值度, 只需要儲存LightSpeed
                                                    ini.IniWriteValue(mainDevice, CustomizedSetting.List_StyleItem[Cust_StyleIndex].Style + "_Cust_LightSpeed", CustomizedSetting.List_StyleItem[Cust_StyleIndex].LightSpeed.ToString(CultureInfo.InvariantCulture));
                                                }
                                                break;
                                            // ColorCycle writes the same key set as Breath.
                                            case EnumStyle.ColorCycle:
                                                {
                                                    //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                                    for (int i = 0; i < CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB.Count; i++)
                                                    {
                                                        string Color_RGB = CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB[i].ColorR + "," + CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB[i].ColorG + "," + CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB[i].ColorB + "," + CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB[i].ToggleButton + "";
                                                        ini.IniWriteValue(mainDevice, CustomizedSetting.List_StyleItem[Cust_StyleIndex].Style + "_Cust_Color" + (i + 1).ToString(), Color_RGB);
                                                    }
                                                    //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                                    ini.IniWriteValue(mainDevice, CustomizedSetting.List_StyleItem[Cust_StyleIndex].Style + "_Cust_LightSpeed", CustomizedSetting.List_StyleItem[Cust_StyleIndex].LightSpeed.ToString(CultureInfo.InvariantCulture));
                                                }
                                                break;
                                            // 24-zone Wave stores colours, speed, wavelength, mode
                                            // and direction. Unlike the per-key Wave, it writes no
                                            // centre X or Y keys.
                                            case EnumStyle.Wave:
                                                {
                                                    //要儲存的項目為所有LED Color設定, 只需要儲存ColorR、ColorG、ColorB、ToggleButton
                                                    for (int i = 0; i < CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB.Count; i++)
                                                    {
                                                        string Color_RGB = CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB[i].ColorR + "," + CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB[i].ColorG + "," + CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB[i].ColorB + "," + CustomizedSetting.List_StyleItem[Cust_StyleIndex].ColorBall_RGB[i].ToggleButton + "";
                                                        ini.IniWriteValue(mainDevice, CustomizedSetting.List_StyleItem[Cust_StyleIndex].Style + "_Cust_Color" + (i + 1).ToString(), Color_RGB);
                                                    }
                                                    //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                                    ini.IniWriteValue(mainDevice, CustomizedSetting.List_StyleItem[Cust_StyleIndex].Style + "_Cust_LightSpeed", CustomizedSetting.List_StyleItem[Cust_StyleIndex].LightSpeed.ToString(CultureInfo.InvariantCulture));
                                                    ini.IniWriteValue(mainDevice, CustomizedSetting.List_StyleItem[Cust_StyleIndex].Style + "_Cust_WaveLenth", CustomizedSetting.List_StyleItem[Cust_StyleIndex].WaveLenth.ToString(CultureInfo.InvariantCulture));
                                                    ini.IniWriteValue(mainDevice, CustomizedSetting.List_StyleItem[Cust_StyleIndex].Style + "_Cust_WaveMode", CustomizedSetting.List_StyleItem[Cust_StyleIndex].WaveMode.ToString());
                                                    ini.IniWriteValue(mainDevice, CustomizedSetting.List_StyleItem[Cust_StyleIndex].Style + "_Cust_WaveDirection", CustomizedSetting.List_StyleItem[Cust_StyleIndex].WaveDirection.ToString());
                                                }
                                                break;
                                            // Dance stores only LightSpeed. Combo styles without a
                                            // case here add no option keys.
                                            case EnumStyle.Dance:
                                                {
                                                    //要儲存的項目為燈效速度, 只需要儲存LightSpeed
                                                    ini.IniWriteValue(mainDevice, CustomizedSetting.List_StyleItem[Cust_StyleIndex].Style + "_Cust_LightSpeed", CustomizedSetting.List_StyleItem[Cust_StyleIndex].LightSpeed.ToString(CultureInfo.InvariantCulture));
                                                }
                                                break;
                                        }
                                    }
                                    break;

                            }
                            // Called once after the 24-zone INI writes, whichever style case ran,
                            // and only if nothing before it threw.
                            Device_24Zone.KeyEffect_Save();
                        }
                        break;
                }
            }
            catch(Exception ex)
            {
                // Logs the full exception text, including the stack trace, and does not rethrow.
                // The caller cannot tell that the save stopped part-way.
                MainData.LogMessage.WriteErrLog("Perkey_Profile_Save Error : " + ex.ToString());
            }
        }


    }
}
