/*
 * Loads one device's saved lighting settings from the active Profile_N.cfg into shared state.
 * LoadProfile_DeviceByMainDevice finds the part item whose MainDevice matches the given ID and
 * fills that item from the INI file. For several keyboards and mice it also copies direction,
 * fade-out and per-key custom colours into "LED" registry values, Multimedia fields and static
 * per-layout colour tables. The work is queued on the application dispatcher and finishes by
 * updating the style combo box. UpdateCurrentProfileIndexWhenNonInit sets CurrentProfileIndex,
 * which the loader reads to pick its file, so an index left at 0 points the loader at
 * Profile_0.cfg. Parse failures are caught and dropped, so a bad value stops part of a load
 * without any error reaching the caller.
 */
using CommonAPI;
using System;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using UC_Mystic_Light.Animation_3rd;
using System.IO;
using static UC_Mystic_Light.MainData;
using System.Drawing;
using System.Runtime.InteropServices.ComTypes;
using System.Drawing.Imaging;
using Rectangle = System.Windows.Shapes.Rectangle;
using System.Windows.Media.TextFormatting;
using System.Security.Policy;
using System.Runtime.Serialization.Json;

namespace UC_Mystic_Light
{
    public partial class MainWindow : UserControl
    {
        #region Public method
        /// <summary>
        /// Works in two stages. The file check and the Class_INI creation happen now, using
        /// CurrentProfileIndex at call time. The lookup and every read run later through
        /// BeginInvoke, so the method returns before anything is loaded. ID must equal MainDevice
        /// exactly. When no part item has it, FindIndex gives -1, the first list access throws, and
        /// the outer catch ends the load with nothing changed.
        /// </summary>
        public void LoadProfile_DeviceByMainDevice(string ID)
        {
            // A missing file means no load at all: the part item, the registry values and the
            // style selection keep whatever they held.
            if (!File.Exists($@"{MainData.DirPath}Profile_{CurrentProfileIndex}.cfg"))
                return;
            Class_INI cfg_ini = new Class_INI($@"Profile_{CurrentProfileIndex}.cfg");
            // Only the Side, Top and generic branches set main_section. Branches that hand off to
            // a Multimedia loader leave it empty.
            string main_section = "";
            // The lambda reads CurrentPartIndex, the part list and the device flags when the
            // dispatcher runs it, not when this method was called.
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                try
                {
                    // x starts as the first match. The check after it moves x to CurrentPartIndex
                    // only when that index is later in the list and holds the same ID. For
                    // example, Top at 2, Side at 3 and CurrentPartIndex 3 give x = 3. With
                    // CurrentPartIndex 1, x stays 2.
                    int x = MainData.List_PartItem.FindIndex(item => item.MainDevice == ID);
                    // The Top and Side parts of the GK41 share one ID, so the part shown now is
                    // taken when it has this ID, not always the first one.
                    if (CurrentPartIndex > x && CurrentPartIndex < MainData.List_PartItem.Count && MainData.List_PartItem[CurrentPartIndex].MainDevice == ID) x = CurrentPartIndex;
                    // The GK41 keeps Top and Side settings in separate sections, ID plus "_0" and
                    // ID plus "_1". A part whose ShowName is neither of the two names leaves
                    // main_section empty and reads nothing here.
                    if (MainData.List_PartItem[x].MainDevice == "VID_0DB0&PID_0B41")
                    {
                        if (MainData.List_PartItem[x].ShowName == Multimedia.GK41_ShowName_Top)//Top
                        {
                            // The Multimedia loader runs only when CheckProfile returns false for
                            // the ID-plus-ShowName key. The custom colours below are read in
                            // either case.
                            if (!profileFunction.CheckProfile($"VID_0DB0&PID_0B41_{MainData.List_PartItem[x].ShowName}", true))
                                Multimedia.GM41_LoadDataFromProfile();
                            main_section = MainData.List_PartItem[x].MainDevice + "_0";
                            // The value is a flat comma list with four numbers per key. They go
                            // into columns 1 to 4 of that key's row, and column 0 of each row is
                            // never written here.
                            var tempColors = cfg_ini.IniReadValue(main_section, "GK41 CUSTCOLOR", "");
                            if (!string.IsNullOrEmpty(tempColors))
                            {
                                string[] ary = tempColors.Split(',');
                                try
                                {
                                    // Row counts follow the keyboard layout. US and KR fill 104
                                    // rows and need at least 416 values, EU fills 105 rows (420
                                    // values) and JP fills 109 rows (436 values). A layout other
                                    // than these three skips the copy.
                                    if (Class_GK41.Language == Class_GK41.EnumLanguage.US || Class_GK41.Language == Class_GK41.EnumLanguage.KR)
                                    {
                                        for (UInt32 k = 0; k < 104; k++)
                                        {
                                            // Row k reads entries 4k to 4k+3, so row 2 takes
                                            // entries 8, 9, 10 and 11. A short list or a
                                            // non-numeric entry throws partway, and the inner
                                            // catch drops it. Rows before the bad one keep their
                                            // new values, later rows keep the old ones, and the
                                            // rest of the load continues.
                                            Class_GK41.GK41LP_US[k, 1] = Convert.ToUInt32(ary[k * 4]);
                                            Class_GK41.GK41LP_US[k, 2] = Convert.ToUInt32(ary[k * 4 + 1]);
                                            Class_GK41.GK41LP_US[k, 3] = Convert.ToUInt32(ary[k * 4 + 2]);
                                            Class_GK41.GK41LP_US[k, 4] = Convert.ToUInt32(ary[k * 4 + 3]);
                                        }
                                    }
                                    else if (Class_GK41.Language == Class_GK41.EnumLanguage.EU)
                                    {
                                        for (UInt32 k = 0; k < 105; k++)
                                        {
                                            Class_GK41.GK41LP_EU[k, 1] = Convert.ToUInt32(ary[k * 4]);
                                            Class_GK41.GK41LP_EU[k, 2] = Convert.ToUInt32(ary[k * 4 + 1]);
                                            Class_GK41.GK41LP_EU[k, 3] = Convert.ToUInt32(ary[k * 4 + 2]);
                                            Class_GK41.GK41LP_EU[k, 4] = Convert.ToUInt32(ary[k * 4 + 3]);
                                        }
                                    }
                                    else if (Class_GK41.Language == Class_GK41.EnumLanguage.JP)
                                    {
                                        for (UInt32 k = 0; k < 109; k++)
                                        {
                                            Class_GK41.GK41LP_JP[k, 1] = Convert.ToUInt32(ary[k * 4]);
                                            Class_GK41.GK41LP_JP[k, 2] = Convert.ToUInt32(ary[k * 4 + 1]);
                                            Class_GK41.GK41LP_JP[k, 3] = Convert.ToUInt32(ary[k * 4 + 2]);
                                            Class_GK41.GK41LP_JP[k, 4] = Convert.ToUInt32(ary[k * 4 + 3]);
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        else if (MainData.List_PartItem[x].ShowName == Multimedia.GK41_ShowName_Side)//Side
                        {
                            // The Side part is loaded like a plain device, from its own "_1"
                            // section. Its Top-style colour table is not touched.
                            main_section = MainData.List_PartItem[x].MainDevice + "_1";
                            // Booleans become true only for the exact text "True". Any other text,
                            // including "true", gives false.
                            MainData.List_PartItem[x].LEDEffect = cfg_ini.IniReadValue(main_section, "LEDEffect", "True") == "True" ? true : false;
                            // A value that does not parse, or a colour such as "300" that
                            // overflows a byte, throws here. The outer catch then ends the whole
                            // load: fields already set stay changed and the style combo box is not
                            // updated.
                            MainData.List_PartItem[x].StyleSelectIndex = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "StyleSelectIndex", "1"));
                            MainData.List_PartItem[x].RGBValue[0] = Convert.ToByte(cfg_ini.IniReadValue(main_section, "ColorR", "255"));
                            MainData.List_PartItem[x].RGBValue[1] = Convert.ToByte(cfg_ini.IniReadValue(main_section, "ColorG", "0"));
                            MainData.List_PartItem[x].RGBValue[2] = Convert.ToByte(cfg_ini.IniReadValue(main_section, "ColorB", "0"));
                            MainData.List_PartItem[x].RGBMode = cfg_ini.IniReadValue(main_section, "RGBMode", "False") == "True" ? true : false;
                            // Only index 1 of Speed and Brightness is written. Other slots of
                            // those arrays keep their current values.
                            MainData.List_PartItem[x].Speed[1] = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "Speed", "0"));
                            MainData.List_PartItem[x].Brightness[1] = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "Brightness", "0"));
                        }
                    }
                    else if (MainData.List_PartItem[x].MainDevice == "VID_0DB0&PID_0D30")
                    {
                        // Each of these devices is handled by its own Multimedia loader, called
                        // only when CheckProfile returns false for the device ID. main_section
                        // stays empty for them.
                        if (!profileFunction.CheckProfile("VID_0DB0&PID_0D30", true))
                            Multimedia.GM30_LoadDataFromProfile();
                    }
                    else if (MainData.List_PartItem[x].MainDevice == "VID_0DB0&PID_0D31")
                    {
                        if (!profileFunction.CheckProfile("VID_0DB0&PID_0D31", true))
                            Multimedia.GM31_LoadDataFromProfile();
                    }
                    else if (MainData.List_PartItem[x].MainDevice == "VID_0DB0&PID_0D3B")
                    {
                        if (!profileFunction.CheckProfile("VID_0DB0&PID_0D3B", true))
                            Multimedia.GM31W_LoadDataFromProfile();
                    }
                    else if (MainData.List_PartItem[x].MainDevice == "VID_0DB0&PID_0D41")
                    {
                        if (!profileFunction.CheckProfile("VID_0DB0&PID_0D41", true))
                            Multimedia.GM41_LoadDataFromProfile();
                    }
                    else if (MainData.List_PartItem[x].MainDevice == "VID_0DB0&PID_0D50")
                    {
                        if (!profileFunction.CheckProfile("VID_0DB0&PID_0D50", true))
                            Multimedia.GM50_UILoadDataFromProfile_LED();
                    }
                    else if (MainData.List_PartItem[x].MainDevice == "VID_0DB0&PID_0D51")
                    {
                        // bGM51_RGB is set before the profile check and again after the style
                        // update below, so it ends true whichever way CheckProfile answers.
                        bGM51_RGB = true;
                        if (!profileFunction.CheckProfile("VID_0DB0&PID_0D51", true))
                            Multimedia.GM51_LoadDataFromProfile();
                    }
                    else if (MainData.List_PartItem[x].MainDevice == "VID_0DB0&PID_0D5B")
                    {
                        bGM51_RGB = true;
                        if (!profileFunction.CheckProfile("VID_0DB0&PID_0D5B", true))
                            Multimedia.GM51W_LoadDataFromProfile();
                    }
                    else if (MainData.List_PartItem[x].MainDevice == Class_VERSA300Elite.DeviceID)
                    {
                        // The VERSA devices follow the GM51 pattern: their RGB flag is set before
                        // their loader is considered, and set again after the style update.
                        bVERSA300Elite_RGB = true;
                        if (!profileFunction.CheckProfile(Class_VERSA300Elite.DeviceID, true))
                            Multimedia.VERSA300Elite_LoadDataFromProfile();
                    }
                    else if (MainData.List_PartItem[x].MainDevice == Class_VERSA_WIRELESS_MLG_EDITION.DeviceID)
                    {
                        bVERSA_WIRELESS_MLG_EDITION_RGB = true;
                        if (!profileFunction.CheckProfile(Class_VERSA_WIRELESS_MLG_EDITION.DeviceID, true))
                            Multimedia.VERSA_WIRELESS_MLG_EDITION_LoadDataFromProfile();
                    }
                    else
                    {
                        // Every other device reads a single section named by its ID. For the
                        // literal keyboard and mouse IDs in the direction block below, this is
                        // also the section their extra values come from.
                        main_section = MainData.List_PartItem[x].MainDevice;
                        // Missing keys give an enabled effect, style 1, colour 255,0,0, RGBMode
                        // false, and speed and brightness 0.
                        MainData.List_PartItem[x].LEDEffect = cfg_ini.IniReadValue(main_section, "LEDEffect", "True") == "True" ? true : false;
                        MainData.List_PartItem[x].StyleSelectIndex = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "StyleSelectIndex", "1"));
                        MainData.List_PartItem[x].RGBValue[0] = Convert.ToByte(cfg_ini.IniReadValue(main_section, "ColorR", "255"));
                        MainData.List_PartItem[x].RGBValue[1] = Convert.ToByte(cfg_ini.IniReadValue(main_section, "ColorG", "0"));
                        MainData.List_PartItem[x].RGBValue[2] = Convert.ToByte(cfg_ini.IniReadValue(main_section, "ColorB", "0"));
                        MainData.List_PartItem[x].RGBMode = cfg_ini.IniReadValue(main_section, "RGBMode", "False") == "True" ? true : false;
                        MainData.List_PartItem[x].Speed[1] = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "Speed", "0"));
                        MainData.List_PartItem[x].Brightness[1] = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "Brightness", "0"));
                    }

                    #region --- LED DIRECTION ---
                    // This is a second check on the same part. The literal IDs here match none of
                    // the earlier branches, so they took the generic path and main_section holds
                    // their ID. Each value is stored as text under the "LED" registry key and also
                    // parsed into a Multimedia field.
                    if (MainData.List_PartItem[x].MainDevice == "VID_0DB0&PID_0D11")
                    {
                        // The registry write comes first. A non-numeric direction is therefore
                        // stored as text, and then Convert.ToInt32 throws and the outer catch ends
                        // the load.
                        MainData.SetRegKey("LED", "GM11 DIRECTION", cfg_ini.IniReadValue(main_section, "GM11 Direction", "0"), RegistryValueKind.String);
                        Multimedia.GM11_Direction = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "GM11 Direction", "0"));
                    }
                    else if (MainData.List_PartItem[x].MainDevice == "VID_0DB0&PID_0D2E")
                    {
                        MainData.SetRegKey("LED", "GM20ELITE DIRECTION", cfg_ini.IniReadValue(main_section, "GM20ELITE Direction", "0"), RegistryValueKind.String);
                        Multimedia.GM20E_Direction = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "GM20ELITE Direction", "0"));
                        // CustomColors is copied to the registry even when it is empty. Only a
                        // non-empty value is parsed.
                        string GM20ELITE_customColorsValue = cfg_ini.IniReadValue(main_section, "CustomColors", "");
                        MainData.SetRegKey("LED", "GM20ELITE_CustomColors", GM20ELITE_customColorsValue, RegistryValueKind.String);
                        if (GM20ELITE_customColorsValue != "")
                        {
                            string[] strings = GM20ELITE_customColorsValue.Split(',');
                            byte[] temp = new byte[strings.Length];
                            for (var i = 0; i < strings.Length; i++)
                            {
                                try
                                {
                                    // Entries are converted one at a time, and a bad entry becomes
                                    // 255 instead of stopping the loop. For example, "10,abc,300"
                                    // gives 10, 255, 255: "abc" fails to parse and 300 overflows a
                                    // byte.
                                    temp[i] = Convert.ToByte(strings[i]);
                                }
                                catch
                                {
                                    temp[i] = 255;
                                }
                            }
                            // Only lists with more than 20 entries reach the panel. A shorter
                            // list, like the three-entry example, is stored in the registry but
                            // not applied. The panel is created here when it does not exist yet,
                            // so SetPickColor always has an instance to call.
                            if (temp.Length > 20)
                            {
                                if (Panel_GM20ELITE == null)
                                    Panel_GM20ELITE = new UC_Mystic_Light.Animation_3rd.UC_Panel_GM20ELITE();
                                Panel_GM20ELITE.SetPickColor(temp);
                            }

                        }

                    }
                    else if (MainData.List_PartItem[x].MainDevice == "VID_0DB0&PID_0B5A")
                    {
                        // Direction defaults to 0 and fade-out to 1 when missing. Both registry
                        // writes come before the int conversions, so a bad value is stored as text
                        // before its conversion throws.
                        MainData.SetRegKey("LED", "GK50LP DIRECTION", cfg_ini.IniReadValue(main_section, "GK50LP Direction", "0"), RegistryValueKind.String);
                        MainData.SetRegKey("LED", "GK50LP FADEOUT", cfg_ini.IniReadValue(main_section, "GK50LP Fadeout", "1"), RegistryValueKind.String);
                        Multimedia.GK50LP_Fadeout = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "GK50LP Fadeout", "1"));
                        Multimedia.GK50LP_Direction = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "GK50LP Direction", "0"));
                        var GK50LP_CUSTCOLOR = cfg_ini.IniReadValue(main_section, "GK50LP CUSTCOLOR", "");
                        MainData.SetRegKey("LED", "GK50LP CUSTCOLOR", GK50LP_CUSTCOLOR, RegistryValueKind.String);
                        // Unlike the GK41 path, this list is split even when empty. An empty value
                        // splits into one empty entry, Convert.ToUInt32 throws on it, and the
                        // catch leaves the colour tables as they were.
                        string[] ary = GK50LP_CUSTCOLOR.Split(',');
                        try
                        {
                            // The layout is the same as the GK41 tables: four values per key in
                            // columns 1 to 4, with 104, 105 or 109 rows for US/KR, EU and JP. A
                            // failure partway keeps the rows already written.
                            if (((Class_GK50LP.Language == Class_GK50LP.EnumLanguage.US) || (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.KR)))
                            {
                                for (UInt32 k = 0; k < 104; k++)
                                {
                                    Class_GK50LP.GK50LP_US[k, 1] = Convert.ToUInt32(ary[k * 4]);
                                    Class_GK50LP.GK50LP_US[k, 2] = Convert.ToUInt32(ary[k * 4 + 1]);
                                    Class_GK50LP.GK50LP_US[k, 3] = Convert.ToUInt32(ary[k * 4 + 2]);
                                    Class_GK50LP.GK50LP_US[k, 4] = Convert.ToUInt32(ary[k * 4 + 3]);
                                }
                            }
                            else if ((Class_GK50LP.Language == Class_GK50LP.EnumLanguage.EU))
                            {
                                for (UInt32 k = 0; k < 105; k++)
                                {
                                    Class_GK50LP.GK50LP_EU[k, 1] = Convert.ToUInt32(ary[k * 4]);
                                    Class_GK50LP.GK50LP_EU[k, 2] = Convert.ToUInt32(ary[k * 4 + 1]);
                                    Class_GK50LP.GK50LP_EU[k, 3] = Convert.ToUInt32(ary[k * 4 + 2]);
                                    Class_GK50LP.GK50LP_EU[k, 4] = Convert.ToUInt32(ary[k * 4 + 3]);
                                }
                            }
                            else if ((Class_GK50LP.Language == Class_GK50LP.EnumLanguage.JP))
                            {
                                for (UInt32 k = 0; k < 109; k++)
                                {
                                    Class_GK50LP.GK50LP_JP[k, 1] = Convert.ToUInt32(ary[k * 4]);
                                    Class_GK50LP.GK50LP_JP[k, 2] = Convert.ToUInt32(ary[k * 4 + 1]);
                                    Class_GK50LP.GK50LP_JP[k, 3] = Convert.ToUInt32(ary[k * 4 + 2]);
                                    Class_GK50LP.GK50LP_JP[k, 4] = Convert.ToUInt32(ary[k * 4 + 3]);
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                    else if (MainData.List_PartItem[x].MainDevice == "VID_0DB0&PID_0B5B")//GK50ELITE 自訂顏色
                    {
                        // GK50ELITE uses its own registry names and Multimedia fields, but its
                        // colour tables are the GK50LP_ fields of Class_GK50ELITE. They have the
                        // same row counts as the GK50LP.
                        MainData.SetRegKey("LED", "GK50ELITE DIRECTION", cfg_ini.IniReadValue(main_section, "GK50ELITE Direction", "0"), RegistryValueKind.String);
                        MainData.SetRegKey("LED", "GK50ELITE FADEOUT", cfg_ini.IniReadValue(main_section, "GK50ELITE Fadeout", "1"), RegistryValueKind.String);
                        Multimedia.GK50E_Fadeout = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "GK50ELITE Fadeout", "1"));
                        Multimedia.GK50E_Direction = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "GK50ELITE Direction", "0"));
                        var GK50LPTKL_CUSTCOLOR = cfg_ini.IniReadValue(main_section, "GK50ELITE CUSTCOLOR", "");
                        MainData.SetRegKey("LED", "GK50ELITE CUSTCOLOR", GK50LPTKL_CUSTCOLOR, RegistryValueKind.String);
                        string[] ary = GK50LPTKL_CUSTCOLOR.Split(',');
                        try
                        {
                            if (((Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.US) || (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.KR)))
                            {
                                for (UInt32 k = 0; k < 104; k++)
                                {
                                    Class_GK50ELITE.GK50LP_US[k, 1] = Convert.ToUInt32(ary[k * 4]);
                                    Class_GK50ELITE.GK50LP_US[k, 2] = Convert.ToUInt32(ary[k * 4 + 1]);
                                    Class_GK50ELITE.GK50LP_US[k, 3] = Convert.ToUInt32(ary[k * 4 + 2]);
                                    Class_GK50ELITE.GK50LP_US[k, 4] = Convert.ToUInt32(ary[k * 4 + 3]);
                                }
                            }
                            else if ((Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.EU))
                            {
                                for (UInt32 k = 0; k < 105; k++)
                                {
                                    Class_GK50ELITE.GK50LP_EU[k, 1] = Convert.ToUInt32(ary[k * 4]);
                                    Class_GK50ELITE.GK50LP_EU[k, 2] = Convert.ToUInt32(ary[k * 4 + 1]);
                                    Class_GK50ELITE.GK50LP_EU[k, 3] = Convert.ToUInt32(ary[k * 4 + 2]);
                                    Class_GK50ELITE.GK50LP_EU[k, 4] = Convert.ToUInt32(ary[k * 4 + 3]);
                                }
                            }
                            else if ((Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.JP))
                            {
                                for (UInt32 k = 0; k < 109; k++)
                                {
                                    Class_GK50ELITE.GK50LP_JP[k, 1] = Convert.ToUInt32(ary[k * 4]);
                                    Class_GK50ELITE.GK50LP_JP[k, 2] = Convert.ToUInt32(ary[k * 4 + 1]);
                                    Class_GK50ELITE.GK50LP_JP[k, 3] = Convert.ToUInt32(ary[k * 4 + 2]);
                                    Class_GK50ELITE.GK50LP_JP[k, 4] = Convert.ToUInt32(ary[k * 4 + 3]);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if (MainData.List_PartItem[x].MainDevice == "VID_0DB0&PID_0B5C")//GK50LP_TKL 自訂顏色
                    {
                        // The TKL board has fewer rows: 87 for US/KR (348 values), 88 for EU (352)
                        // and 92 for JP (368).
                        MainData.SetRegKey("LED", "GK50LP_TKL DIRECTION", cfg_ini.IniReadValue(main_section, "GK50LP_TKL Direction", "0"), RegistryValueKind.String);
                        MainData.SetRegKey("LED", "GK50LP_TKL FADEOUT", cfg_ini.IniReadValue(main_section, "GK50LP_TKL Fadeout", "1"), RegistryValueKind.String);
                        Multimedia.GK50LP_TKL_Fadeout = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "GK50LP_TKL Fadeout", "1"));
                        Multimedia.GK50LP_TKL_Direction = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "GK50LP_TKL Direction", "0"));
                        var GK50LP_TKL_CUSTCOLOR = cfg_ini.IniReadValue(main_section, "GK50LP_TKL CUSTCOLOR", "");
                        MainData.SetRegKey("LED", "GK50LP_TKL CUSTCOLOR", GK50LP_TKL_CUSTCOLOR, RegistryValueKind.String);
                        string[] ary = GK50LP_TKL_CUSTCOLOR.Split(',');
                        try
                        {
                            if (((Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.US) || (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.KR)))
                            {
                                for (UInt32 k = 0; k < 87; k++)
                                {
                                    Class_GK50LP_TKL.GK50LP_TKL_US[k, 1] = Convert.ToUInt32(ary[k * 4]);
                                    Class_GK50LP_TKL.GK50LP_TKL_US[k, 2] = Convert.ToUInt32(ary[k * 4 + 1]);
                                    Class_GK50LP_TKL.GK50LP_TKL_US[k, 3] = Convert.ToUInt32(ary[k * 4 + 2]);
                                    Class_GK50LP_TKL.GK50LP_TKL_US[k, 4] = Convert.ToUInt32(ary[k * 4 + 3]);
                                }
                            }
                            else if ((Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.EU))
                            {
                                for (UInt32 k = 0; k < 88; k++)
                                {
                                    Class_GK50LP_TKL.GK50LP_TKL_EU[k, 1] = Convert.ToUInt32(ary[k * 4]);
                                    Class_GK50LP_TKL.GK50LP_TKL_EU[k, 2] = Convert.ToUInt32(ary[k * 4 + 1]);
                                    Class_GK50LP_TKL.GK50LP_TKL_EU[k, 3] = Convert.ToUInt32(ary[k * 4 + 2]);
                                    Class_GK50LP_TKL.GK50LP_TKL_EU[k, 4] = Convert.ToUInt32(ary[k * 4 + 3]);
                                }
                            }
                            else if ((Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.JP))
                            {
                                for (UInt32 k = 0; k < 92; k++)
                                {
                                    Class_GK50LP_TKL.GK50LP_TKL_JP[k, 1] = Convert.ToUInt32(ary[k * 4]);
                                    Class_GK50LP_TKL.GK50LP_TKL_JP[k, 2] = Convert.ToUInt32(ary[k * 4 + 1]);
                                    Class_GK50LP_TKL.GK50LP_TKL_JP[k, 3] = Convert.ToUInt32(ary[k * 4 + 2]);
                                    Class_GK50LP_TKL.GK50LP_TKL_JP[k, 4] = Convert.ToUInt32(ary[k * 4 + 3]);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if (MainData.List_PartItem[x].MainDevice == "VID_0DB0&PID_0B5D")
                    {
                        // This device stores only direction and fade-out. No custom colour list is
                        // read for it.
                        MainData.SetRegKey("LED", "GK50ELITE_TKL DIRECTION", cfg_ini.IniReadValue(main_section, "GK50ELITE_TKL Direction", "0"), RegistryValueKind.String);
                        MainData.SetRegKey("LED", "GK50ELITE_TKL FADEOUT", cfg_ini.IniReadValue(main_section, "GK50ELITE_TKL Fadeout", "1"), RegistryValueKind.String);
                        Multimedia.GK50E_TKL_Fadeout = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "GK50ELITE_TKL Fadeout", "1"));
                        Multimedia.GK50E_TKL_Direction = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "GK50ELITE_TKL Direction", "0"));
                    }
                    else if (MainData.List_PartItem[x].MainDevice == "VID_0DB0&PID_0B7A")
                    {
                        // GK71 uses larger tables of 108, 109 and 112 rows, so a full JP list
                        // needs 448 values.
                        MainData.SetRegKey("LED", "GK71 DIRECTION", cfg_ini.IniReadValue(main_section, "GK71 Direction", "0"), RegistryValueKind.String);
                        MainData.SetRegKey("LED", "GK71 FADEOUT", cfg_ini.IniReadValue(main_section, "GK71 Fadeout", "1"), RegistryValueKind.String);
                        Multimedia.GK71_Fadeout = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "GK71 Fadeout", "1"));
                        Multimedia.GK71_Direction = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "GK71 Direction", "0"));
                        string GK71_CUSTCOLOR = cfg_ini.IniReadValue(main_section, "GK71 CUSTCOLOR", "");
                        MainData.SetRegKey("LED", "GK71 CUSTCOLOR", GK71_CUSTCOLOR, RegistryValueKind.String);
                        string[] ary = GK71_CUSTCOLOR.Split(',');
                        try
                        {
                            if (((Class_GK71.Language == Class_GK71.EnumLanguage.US) || (Class_GK71.Language == Class_GK71.EnumLanguage.KR)))
                            {
                                for (UInt32 k = 0; k < 108; k++)
                                {
                                    Class_GK71.GK71_US[k, 1] = Convert.ToUInt32(ary[k * 4]);
                                    Class_GK71.GK71_US[k, 2] = Convert.ToUInt32(ary[k * 4 + 1]);
                                    Class_GK71.GK71_US[k, 3] = Convert.ToUInt32(ary[k * 4 + 2]);
                                    Class_GK71.GK71_US[k, 4] = Convert.ToUInt32(ary[k * 4 + 3]);
                                }
                            }
                            else if ((Class_GK71.Language == Class_GK71.EnumLanguage.EU))
                            {
                                for (UInt32 k = 0; k < 109; k++)
                                {
                                    Class_GK71.GK71_EU[k, 1] = Convert.ToUInt32(ary[k * 4]);
                                    Class_GK71.GK71_EU[k, 2] = Convert.ToUInt32(ary[k * 4 + 1]);
                                    Class_GK71.GK71_EU[k, 3] = Convert.ToUInt32(ary[k * 4 + 2]);
                                    Class_GK71.GK71_EU[k, 4] = Convert.ToUInt32(ary[k * 4 + 3]);
                                }
                            }
                            else if ((Class_GK71.Language == Class_GK71.EnumLanguage.JP))
                            {
                                for (UInt32 k = 0; k < 112; k++)
                                {
                                    Class_GK71.GK71_JP[k, 1] = Convert.ToUInt32(ary[k * 4]);
                                    Class_GK71.GK71_JP[k, 2] = Convert.ToUInt32(ary[k * 4 + 1]);
                                    Class_GK71.GK71_JP[k, 3] = Convert.ToUInt32(ary[k * 4 + 2]);
                                    Class_GK71.GK71_JP[k, 4] = Convert.ToUInt32(ary[k * 4 + 3]);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if (MainData.List_PartItem[x].MainDevice == Class_STRIKE600.DeviceID)//STRIKE600 自訂顏色
                    {
                        // STRIKE600 is matched by Class_STRIKE600.DeviceID rather than a literal
                        // ID. It follows the GK71 row counts and the same registry-then-Multimedia
                        // order.
                        MainData.SetRegKey("LED", "STRIKE600 DIRECTION", cfg_ini.IniReadValue(main_section, "STRIKE600 Direction", "0"), RegistryValueKind.String);
                        MainData.SetRegKey("LED", "STRIKE600 FADEOUT", cfg_ini.IniReadValue(main_section, "STRIKE600 Fadeout", "1"), RegistryValueKind.String);
                        Multimedia.STRIKE600_Fadeout = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "STRIKE600 Fadeout", "1"));
                        Multimedia.STRIKE600_Direction = Convert.ToInt32(cfg_ini.IniReadValue(main_section, "STRIKE600 Direction", "0"));
                        string STRIKE600_CUSTCOLOR = cfg_ini.IniReadValue(main_section, "STRIKE600 CUSTCOLOR", "");
                        MainData.SetRegKey("LED", "STRIKE600 CUSTCOLOR", STRIKE600_CUSTCOLOR, RegistryValueKind.String);
                        string[] ary = STRIKE600_CUSTCOLOR.Split(',');
                        try
                        {
                            if (((Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.US) || (Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.KR)))
                            {
                                for (UInt32 k = 0; k < 108; k++)
                                {
                                    Class_STRIKE600.STRIKE600_US[k, 1] = Convert.ToUInt32(ary[k * 4]);
                                    Class_STRIKE600.STRIKE600_US[k, 2] = Convert.ToUInt32(ary[k * 4 + 1]);
                                    Class_STRIKE600.STRIKE600_US[k, 3] = Convert.ToUInt32(ary[k * 4 + 2]);
                                    Class_STRIKE600.STRIKE600_US[k, 4] = Convert.ToUInt32(ary[k * 4 + 3]);
                                }
                            }
                            else if ((Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.EU))
                            {
                                for (UInt32 k = 0; k < 109; k++)
                                {
                                    Class_STRIKE600.STRIKE600_EU[k, 1] = Convert.ToUInt32(ary[k * 4]);
                                    Class_STRIKE600.STRIKE600_EU[k, 2] = Convert.ToUInt32(ary[k * 4 + 1]);
                                    Class_STRIKE600.STRIKE600_EU[k, 3] = Convert.ToUInt32(ary[k * 4 + 2]);
                                    Class_STRIKE600.STRIKE600_EU[k, 4] = Convert.ToUInt32(ary[k * 4 + 3]);
                                }
                            }
                            else if ((Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.JP))
                            {
                                for (UInt32 k = 0; k < 112; k++)
                                {
                                    Class_STRIKE600.STRIKE600_JP[k, 1] = Convert.ToUInt32(ary[k * 4]);
                                    Class_STRIKE600.STRIKE600_JP[k, 2] = Convert.ToUInt32(ary[k * 4 + 1]);
                                    Class_STRIKE600.STRIKE600_JP[k, 3] = Convert.ToUInt32(ary[k * 4 + 2]);
                                    Class_STRIKE600.STRIKE600_JP[k, 4] = Convert.ToUInt32(ary[k * 4 + 3]);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    #endregion
                    // The flag is raised only while the style combo box is being set and is
                    // lowered at the end. Code that checks it can therefore tell these selection
                    // changes come from a profile load.
                    bRdbProfileLoadFlag = true;
                    // Clearing the selection to -1 first makes the next assignment a real change,
                    // even when the stored index equals the current one, so SelectionChanged is
                    // raised either way. CurrentStyleIndex is set in between, so it already holds
                    // the new value when that event runs.
                    ComboBox_Style.SelectedIndex = -1;
                    CurrentStyleIndex = MainData.List_PartItem[x].StyleSelectIndex;
                    ComboBox_Style.SelectedIndex = MainData.List_PartItem[x].StyleSelectIndex;
                    // The GM51 and VERSA RGB flags are set again after the style change.
                    if (MainData.List_PartItem[x].MainDevice == "VID_0DB0&PID_0D51" || MainData.List_PartItem[x].MainDevice == "VID_0DB0&PID_0D5B")
                    {
                        bGM51_RGB = true;
                    }
                    // bHotkey is cleared after the style update. The two later checks then find it
                    // already false, so it ends false on every path that reaches here.
                    if (bHotkey)
                    {
                        bHotkey = false;
                    }
                    if (MainData.List_PartItem[x].MainDevice == Class_VERSA300Elite.DeviceID)
                    {
                        bVERSA300Elite_RGB = true;
                    }
                    if (bHotkey)
                    {
                        bHotkey = false;
                    }
                    if (MainData.List_PartItem[x].MainDevice == Class_VERSA_WIRELESS_MLG_EDITION.DeviceID)
                    {
                        bVERSA_WIRELESS_MLG_EDITION_RGB = true;
                    }
                    if (bHotkey)
                    {
                        bHotkey = false;
                    }
                    bRdbProfileLoadFlag = false;
                }
                catch
                {
                }
            }));
        }

        /// <summary>
        /// Reads the active profile number only when none is set yet (0) or when reload is true.
        /// Otherwise CurrentProfileIndex is left alone.
        /// </summary>
        public void UpdateCurrentProfileIndexWhenNonInit(bool reload = false)
        {
            if ((CurrentProfileIndex.Equals(0)) || reload)
            {
                Class_INI Ini = new Class_INI("ProfileInfo.cfg");
                try
                {
                    // A missing key gives the default "1". A read of 0, or of 4 and above, is
                    // logged and replaced by 1, so Index=5 becomes 1.
                    CurrentProfileIndex = Convert.ToInt32(Ini.IniReadValue("CurrentProfileIndex", "Index", "1"));
                    if ((CurrentProfileIndex == 0) || (CurrentProfileIndex >= 4))
                    {
                        MainData.LogMessage.WriteErrLog($"-LoadProfileData_DeviceByMainDevice: CurrentProfileIndex={CurrentProfileIndex}");
                        CurrentProfileIndex = 1;
                    }
                }
                catch (Exception UpdateCurrentProfileIndexERROR)
                {
                    MainData.LogMessage.WriteErrLog($"-LoadProfileData_DeviceByMainDevice Error:{UpdateCurrentProfileIndexERROR}");
                    CurrentProfileIndex = 1;
                }
            }
        }



        #endregion

    }
}
