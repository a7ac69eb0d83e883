/*
 * Loads one device's lighting settings from the current profile's .cfg file into the shared part
 * list and the UI, on the WPF dispatcher. It finds the part in MainData.List_PartItem whose
 * MainDevice equals the given ID, reads that part's INI section into its fields, and for some
 * devices also copies direction, fade-out and per-key or custom colour values into static tables,
 * Multimedia fields and registry values under "LED". The style combo box is then re-selected while
 * bRdbProfileLoadFlag is raised. Any exception inside the queued work is swallowed, so a bad value
 * stops loading at that point and leaves the earlier values already applied.
 */
using CommonAPI;
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using UC_Dynamic.Animation_2nd;
using UC_Dynamic.Animation_3rd;
using UC_UserControl;

namespace UC_Dynamic {
    public partial class MainWindow : UserControl, IComponentConnector {

        /// <summary>
        /// ID is compared as a plain string against MainData.List_PartItem[..].MainDevice and
        /// against hard-coded "VID_...&amp;PID_..." strings, so it must match them exactly, case
        /// included. The method returns before any value is loaded, because the work is queued with
        /// BeginInvoke.
        /// </summary>
        public void LoadProfile_DeviceByMainDevice(string ID) {
            // A missing profile file leaves every part and control as it is; nothing is queued.
            if (!File.Exists(MainData.DirPath + "Profile_" + CurrentProfileIndex + ".cfg")) return;
            // The INI reader is created here on the caller's thread and captured by the queued
            // lambda, which does all of the reading later.
            var ini = new Class_INI("Profile_" + this.CurrentProfileIndex + ".cfg");
            // Stays empty only if a GK41 part has neither the top nor the side show name; then no
            // section is read for it and later reads use this empty section name.
            var main_section = "";
            // BeginInvoke runs the lambda later on the UI thread, so the ComboBox, slider and
            // panel members below can be set from there. A caller cannot rely on the values being
            // loaded when this method returns.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                try
                {
                    // FindIndex returns -1 when no part has this ID. Indexing the list with -1
                    // then throws, and the outer catch ends the load with nothing changed.
                    var num = MainData.List_PartItem.FindIndex(x => x.MainDevice == ID);
                    // The top and side parts of the GK41 share one ID, so the part shown now is
                    // taken when it has this ID, not always the first one.
                    if (CurrentPartIndex > num && CurrentPartIndex < MainData.List_PartItem.Count && MainData.List_PartItem[CurrentPartIndex].MainDevice == ID) num = CurrentPartIndex;
                    // The if/else chain picks how the part's own section is named and which
                    // defaults apply. The GK41 uses the ID plus a suffix, and the other devices
                    // use the bare ID as the section name.
                    if (MainData.List_PartItem[num].MainDevice == "VID_0DB0&PID_0B41")
                    {
                        // Example: parts 3 and 4 both carry the GK41 ID and CurrentPartIndex is 4.
                        // FindIndex gives 3, the check above moves num to 4, and the ShowName of
                        // part 4 chooses between the top ("_0") and side ("_1") sections.
                        if (MainData.List_PartItem[num].ShowName == Multimedia.GK41_ShowName_Top)
                        {
                            // Only the top section also carries direction, fade-out and the
                            // per-key colour table.
                            main_section = MainData.List_PartItem[num].MainDevice + "_0";
                            // Booleans are stored as the text "True"; any other text, including
                            // "true" in lower case, reads as false.
                            MainData.List_PartItem[num].LEDEffect = ini.IniReadValue(main_section, "LEDEffect", "True") == "True";
                            // A value that is not a whole number makes Convert throw; the outer
                            // catch then skips everything after this point, including the style
                            // re-selection at the end.
                            MainData.List_PartItem[num].StyleSelectIndex = Convert.ToInt32(ini.IniReadValue(main_section, "StyleSelectIndex", "1"));
                            // ColorR/G/B must each be 0–255, because Convert.ToByte throws on
                            // larger values. The default colour is pure red (255, 0, 0).
                            MainData.List_PartItem[num].RGBValue[0] = Convert.ToByte(ini.IniReadValue(main_section, "ColorR", "255"));
                            MainData.List_PartItem[num].RGBValue[1] = Convert.ToByte(ini.IniReadValue(main_section, "ColorG", "0"));
                            MainData.List_PartItem[num].RGBValue[2] = Convert.ToByte(ini.IniReadValue(main_section, "ColorB", "0"));
                            MainData.List_PartItem[num].RGBMode = ini.IniReadValue(main_section, "RGBMode", "False") == "True";
                            // Only element 1 of the Speed and Brightness arrays is loaded from the
                            // profile; other elements keep their current values.
                            MainData.List_PartItem[num].Speed[1] = Convert.ToInt32(ini.IniReadValue(main_section, "Speed", "0"));
                            MainData.List_PartItem[num].Brightness[1] = Convert.ToInt32(ini.IniReadValue(main_section, "Brightness", "0"));
                            // The GK41 direction and fade-out go straight to the on-screen
                            // controls, unlike the other keyboards below, which store them in the
                            // registry and in Multimedia fields.
                            this.cmbDirection.SelectedIndex = Convert.ToInt32(ini.IniReadValue(main_section, "GK41 Direction", "0"));
                            this.Slider_FadeOut.SetFeedBackValue(Convert.ToInt32(ini.IniReadValue(main_section, "GK41 Fadeout", "1")));
                            // An empty or missing CUSTCOLOR entry leaves the current per-key table
                            // unchanged.
                            var text = ini.IniReadValue(main_section, "GK41 CUSTCOLOR", "");
                            if (!string.IsNullOrEmpty(text))
                            {
                                // The list holds four numbers per key, written in key order. Key b
                                // reads elements b*4 to b*4+3 into columns 1–4 of its row, and
                                // column 0 is never written. Example: key 2 reads elements 8, 9,
                                // 10 and 11.
                                var array = text.Split(',');
                                // A short list throws IndexOutOfRange, and a non-numeric entry
                                // throws FormatException. This catch stops the copy at that key,
                                // so rows already copied keep their new values and the rest keep
                                // their old ones.
                                try
                                {
                                    // US and KR share one table of 104 rows, which needs at least
                                    // 416 numbers.
                                    if (Class_GK41.Language == Class_GK41.EnumLanguage.US || Class_GK41.Language == Class_GK41.EnumLanguage.KR)
                                    {
                                        var b = 0U;
                                        while (b < 104U)
                                        {
                                            Class_GK41.GK41LP_US[(int)b, 1] = Convert.ToUInt32(array[(int)b * 4]);
                                            Class_GK41.GK41LP_US[(int)b, 2] = Convert.ToUInt32(array[(int)b * 4 + 1]);
                                            Class_GK41.GK41LP_US[(int)b, 3] = Convert.ToUInt32(array[(int)b * 4 + 2]);
                                            Class_GK41.GK41LP_US[(int)b, 4] = Convert.ToUInt32(array[(int)b * 4 + 3]);
                                            b += 1U;
                                        }
                                    }
                                    else if (Class_GK41.Language == Class_GK41.EnumLanguage.EU)
                                    {
                                        // The EU table has 105 rows and needs at least 420
                                        // numbers.
                                        var b = 0U;
                                        while (b < 105U)
                                        {
                                            Class_GK41.GK41LP_EU[(int)b, 1] = Convert.ToUInt32(array[(int)b * 4]);
                                            Class_GK41.GK41LP_EU[(int)b, 2] = Convert.ToUInt32(array[(int)b * 4 + 1]);
                                            Class_GK41.GK41LP_EU[(int)b, 3] = Convert.ToUInt32(array[(int)b * 4 + 2]);
                                            Class_GK41.GK41LP_EU[(int)b, 4] = Convert.ToUInt32(array[(int)b * 4 + 3]);
                                            b += 1U;
                                        }
                                    }
                                    else if (Class_GK41.Language == Class_GK41.EnumLanguage.JP)
                                    {
                                        // The JP table has 109 rows and needs at least 436
                                        // numbers.
                                        var b = 0U;
                                        while (b < 109U)
                                        {
                                            Class_GK41.GK41LP_JP[(int)b, 1] = Convert.ToUInt32(array[(int)b * 4]);
                                            Class_GK41.GK41LP_JP[(int)b, 2] = Convert.ToUInt32(array[(int)b * 4 + 1]);
                                            Class_GK41.GK41LP_JP[(int)b, 3] = Convert.ToUInt32(array[(int)b * 4 + 2]);
                                            Class_GK41.GK41LP_JP[(int)b, 4] = Convert.ToUInt32(array[(int)b * 4 + 3]);
                                            b += 1U;
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        else if (MainData.List_PartItem[num].ShowName == Multimedia.GK41_ShowName_Side)
                        {
                            // The side part reads only the common fields from its own "_1"
                            // section; it has no direction, fade-out or key table here.
                            main_section = MainData.List_PartItem[num].MainDevice + "_1";
                            MainData.List_PartItem[num].LEDEffect = ini.IniReadValue(main_section, "LEDEffect", "True") == "True";
                            MainData.List_PartItem[num].StyleSelectIndex = Convert.ToInt32(ini.IniReadValue(main_section, "StyleSelectIndex", "1"));
                            MainData.List_PartItem[num].RGBValue[0] = Convert.ToByte(ini.IniReadValue(main_section, "ColorR", "255"));
                            MainData.List_PartItem[num].RGBValue[1] = Convert.ToByte(ini.IniReadValue(main_section, "ColorG", "0"));
                            MainData.List_PartItem[num].RGBValue[2] = Convert.ToByte(ini.IniReadValue(main_section, "ColorB", "0"));
                            MainData.List_PartItem[num].RGBMode = ini.IniReadValue(main_section, "RGBMode", "False") == "True";
                            MainData.List_PartItem[num].Speed[1] = Convert.ToInt32(ini.IniReadValue(main_section, "Speed", "0"));
                            MainData.List_PartItem[num].Brightness[1] = Convert.ToInt32(ini.IniReadValue(main_section, "Brightness", "0"));
                        }
                    }
                    else if (MainData.List_PartItem[num].MainDevice == "VID_0DB0&PID_0D51")
                    {
                        // The defaults for this ID differ from the generic ones: style 4, speed 2
                        // and brightness 3 instead of 1, 0 and 0.
                        main_section = MainData.List_PartItem[num].MainDevice;
                        MainData.List_PartItem[num].LEDEffect = ini.IniReadValue(main_section, "LEDEffect", "True") == "True";
                        MainData.List_PartItem[num].StyleSelectIndex = Convert.ToInt32(ini.IniReadValue(main_section, "StyleSelectIndex", "4"));
                        MainData.List_PartItem[num].RGBValue[0] = Convert.ToByte(ini.IniReadValue(main_section, "ColorR", "255"));
                        MainData.List_PartItem[num].RGBValue[1] = Convert.ToByte(ini.IniReadValue(main_section, "ColorG", "0"));
                        MainData.List_PartItem[num].RGBValue[2] = Convert.ToByte(ini.IniReadValue(main_section, "ColorB", "0"));
                        MainData.List_PartItem[num].RGBMode = ini.IniReadValue(main_section, "RGBMode", "False") == "True";
                        MainData.List_PartItem[num].Speed[1] = Convert.ToInt32(ini.IniReadValue(main_section, "Speed", "2"));
                        MainData.List_PartItem[num].Brightness[1] = Convert.ToInt32(ini.IniReadValue(main_section, "Brightness", "3"));
                        // The direction key name is specific to this device, but it is applied to
                        // the same cmbDirection control that the GK41 top uses.
                        this.cmbDirection.SelectedIndex = Convert.ToInt32(ini.IniReadValue(main_section, "GM51 Direction", "0"));
                    }
                    else if (MainData.List_PartItem[num].MainDevice == "VID_0DB0&PID_0D5B")
                    {
                        // Same defaults as the branch above; only the direction key name differs.
                        main_section = MainData.List_PartItem[num].MainDevice;
                        MainData.List_PartItem[num].LEDEffect = ini.IniReadValue(main_section, "LEDEffect", "True") == "True";
                        MainData.List_PartItem[num].StyleSelectIndex = Convert.ToInt32(ini.IniReadValue(main_section, "StyleSelectIndex", "4"));
                        MainData.List_PartItem[num].RGBValue[0] = Convert.ToByte(ini.IniReadValue(main_section, "ColorR", "255"));
                        MainData.List_PartItem[num].RGBValue[1] = Convert.ToByte(ini.IniReadValue(main_section, "ColorG", "0"));
                        MainData.List_PartItem[num].RGBValue[2] = Convert.ToByte(ini.IniReadValue(main_section, "ColorB", "0"));
                        MainData.List_PartItem[num].RGBMode = ini.IniReadValue(main_section, "RGBMode", "False") == "True";
                        MainData.List_PartItem[num].Speed[1] = Convert.ToInt32(ini.IniReadValue(main_section, "Speed", "2"));
                        MainData.List_PartItem[num].Brightness[1] = Convert.ToInt32(ini.IniReadValue(main_section, "Brightness", "3"));
                        this.cmbDirection.SelectedIndex = Convert.ToInt32(ini.IniReadValue(main_section, "GM51W Direction", "0"));
                    }
                    else
                    {
                        // Every other device, including all IDs handled by the blocks below, reads
                        // the common fields from a section named exactly after its ID with the
                        // generic defaults.
                        main_section = MainData.List_PartItem[num].MainDevice;
                        MainData.List_PartItem[num].LEDEffect = ini.IniReadValue(main_section, "LEDEffect", "True") == "True";
                        MainData.List_PartItem[num].StyleSelectIndex = Convert.ToInt32(ini.IniReadValue(main_section, "StyleSelectIndex", "1"));
                        MainData.List_PartItem[num].RGBValue[0] = Convert.ToByte(ini.IniReadValue(main_section, "ColorR", "255"));
                        MainData.List_PartItem[num].RGBValue[1] = Convert.ToByte(ini.IniReadValue(main_section, "ColorG", "0"));
                        MainData.List_PartItem[num].RGBValue[2] = Convert.ToByte(ini.IniReadValue(main_section, "ColorB", "0"));
                        MainData.List_PartItem[num].RGBMode = ini.IniReadValue(main_section, "RGBMode", "False") == "True";
                        MainData.List_PartItem[num].Speed[1] = Convert.ToInt32(ini.IniReadValue(main_section, "Speed", "0"));
                        MainData.List_PartItem[num].Brightness[1] = Convert.ToInt32(ini.IniReadValue(main_section, "Brightness", "0"));
                    }

                    // The blocks below are separate ifs on distinct ID strings, so at most one of
                    // them runs. Each reuses main_section, which for these IDs is the bare ID set
                    // in the else branch above.
                    if (MainData.List_PartItem[num].MainDevice == "VID_0DB0&PID_0D50")
                    {
                        // Each value is written to the registry as the raw profile text and then
                        // also parsed into Multimedia. If the parse throws, the registry already
                        // holds the new text while the static field keeps its old value.
                        MainData.SetRegKey("LED", "GM50 DIRECTION", ini.IniReadValue(main_section, "GM50 Direction", "0"), Microsoft.Win32.RegistryValueKind.String);
                        MainData.SetRegKey("LED", "GM50 FADEOUT", ini.IniReadValue(main_section, "GM50 Fadeout", "1"), Microsoft.Win32.RegistryValueKind.String);
                        Multimedia.GM50_Fadeout = Convert.ToInt32(ini.IniReadValue(main_section, "GM50 Fadeout", "1"));
                        Multimedia.GM50_Direction = Convert.ToInt32(ini.IniReadValue(main_section, "GM50 Direction", "0"));
                    }

                    // This device has only a direction value and no fade-out or colour list.
                    if (MainData.List_PartItem[num].MainDevice == "VID_0DB0&PID_0D11")
                    {
                        MainData.SetRegKey("LED", "GM11 DIRECTION", ini.IniReadValue(main_section, "GM11 Direction", "0"), Microsoft.Win32.RegistryValueKind.String);
                        Multimedia.GM11_Direction = Convert.ToInt32(ini.IniReadValue(main_section, "GM11 Direction", "0"));
                    }

                    // After direction and fade-out, this device also carries a comma-separated
                    // byte list that goes both to the registry and to the GM30 panel.
                    if (MainData.List_PartItem[num].MainDevice == "VID_0DB0&PID_0D30")
                    {
                        MainData.SetRegKey("LED", "GM30 DIRECTION", ini.IniReadValue(main_section, "GM30 Direction", "0"), Microsoft.Win32.RegistryValueKind.String);
                        MainData.SetRegKey("LED", "GM30 FADEOUT", ini.IniReadValue(main_section, "GM30 Fadeout", "1"), Microsoft.Win32.RegistryValueKind.String);
                        Multimedia.GM30_Fadeout = Convert.ToInt32(ini.IniReadValue(main_section, "GM30 Fadeout", "1"));
                        Multimedia.GM30_Direction = Convert.ToInt32(ini.IniReadValue(main_section, "GM30 Direction", "0"));
                        // The text is copied to the registry unparsed, even when it is empty or
                        // malformed.
                        var text2 = ini.IniReadValue(main_section, "CustomColors", "");
                        MainData.SetRegKey("LED", "CustomColors", text2, Microsoft.Win32.RegistryValueKind.String);
                        // Splitting an empty string gives one empty element, so an empty entry
                        // produces a one-byte array that the length check below rejects.
                        var array2 = text2.Split(',');
                        var array3 = new byte[array2.Length];
                        for (var i = 0; i < array2.Length; i++)
                        {
                            try
                            {
                                // Each element is parsed on its own, so one bad entry does not
                                // stop the others.
                                array3[i] = Convert.ToByte(array2[i]);
                            }
                            catch
                            {
                                // An entry that does not parse or is outside 0–255 becomes 0.
                                array3[i] = 0;
                            }
                        }
                        // The panel gets the colours only when the list has at least 28 entries.
                        if (array3.Length > 27)
                        {
                            // The panel is created on demand so the colours can be stored even if
                            // the panel has not been shown yet.
                            if (this.Panel_GM30 == null)
                            {
                                this.Panel_GM30 = new UC_Panel_GM30();
                            }
                            // The whole parsed array is passed, including any entries past the
                            // first 28.
                            this.Panel_GM30.SetPickColor(array3);
                        }
                    }

                    // Works like the GM30 block, but with a different registry value name for the
                    // colours, an explicit empty check and a different fill value for bad entries.
                    if (MainData.List_PartItem[num].MainDevice == "VID_0DB0&PID_0D2E")
                    {
                        MainData.SetRegKey("LED", "GM20ELITE DIRECTION", ini.IniReadValue(main_section, "GM20ELITE Direction", "0"), Microsoft.Win32.RegistryValueKind.String);
                        Multimedia.GM20E_Direction = Convert.ToInt32(ini.IniReadValue(main_section, "GM20ELITE Direction", "0"));
                        // This reads the same key name, "CustomColors", as the GM30 block, but
                        // from this device's own section.
                        var text3 = ini.IniReadValue(main_section, "CustomColors", "");
                        MainData.SetRegKey("LED", "GM20ELITE_CustomColors", text3, Microsoft.Win32.RegistryValueKind.String);
                        // The text still goes to the registry when empty; only the panel update is
                        // skipped.
                        if (text3 != "")
                        {
                            var array4 = text3.Split(',');
                            var array5 = new byte[array4.Length];
                            for (var i = 0; i < array4.Length; i++)
                            {
                                try
                                {
                                    array5[i] = Convert.ToByte(array4[i]);
                                }
                                catch
                                {
                                    // A bad entry here becomes 255, whereas the GM30 block above
                                    // uses 0.
                                    array5[i] = byte.MaxValue;
                                }
                            }
                            // At least 21 entries are needed before the GM20ELITE panel is given
                            // the colours.
                            if (array5.Length > 20)
                            {
                                // As with GM30, the panel is created if it does not exist yet so
                                // that it can hold the loaded colours.
                                if (this.Panel_GM20ELITE == null)
                                {
                                    this.Panel_GM20ELITE = new UC_Panel_GM20ELITE();
                                }
                                this.Panel_GM20ELITE.SetPickColor(array5);
                            }
                        }
                    }

                    // Same per-key layout as the GK41 top, but the settings go to the registry and
                    // Multimedia, and the table is in Class_GK50LP.
                    if (MainData.List_PartItem[num].MainDevice == "VID_0DB0&PID_0B5A")
                    {
                        MainData.SetRegKey("LED", "GK50LP DIRECTION", ini.IniReadValue(main_section, "GK50LP Direction", "0"), Microsoft.Win32.RegistryValueKind.String);
                        MainData.SetRegKey("LED", "GK50LP FADEOUT", ini.IniReadValue(main_section, "GK50LP Fadeout", "1"), Microsoft.Win32.RegistryValueKind.String);
                        Multimedia.GK50LP_Fadeout = Convert.ToInt32(ini.IniReadValue(main_section, "GK50LP Fadeout", "1"));
                        Multimedia.GK50LP_Direction = Convert.ToInt32(ini.IniReadValue(main_section, "GK50LP Direction", "0"));
                        // The CUSTCOLOR text goes to the registry before it is parsed, so the
                        // registry gets it even if the table copy below fails.
                        var text4 = ini.IniReadValue(main_section, "GK50LP CUSTCOLOR", "");
                        MainData.SetRegKey("LED", "GK50LP CUSTCOLOR", text4, Microsoft.Win32.RegistryValueKind.String);
                        // There is no empty check here. An empty entry splits into one empty
                        // string, the first Convert throws, and the table keeps its old values.
                        var array6 = text4.Split(',');
                        // This catch is separate from the outer one, so a short or bad list only
                        // stops the table copy.
                        try
                        {
                            // Row counts per layout match the GK41 ones: 104 for US/KR, 105 for EU
                            // and 109 for JP, with four numbers per row.
                            if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.US || Class_GK50LP.Language == Class_GK50LP.EnumLanguage.KR)
                            {
                                for (var j = 0U; j < 104U; j += 1U)
                                {
                                    Class_GK50LP.GK50LP_US[(int)j, 1] = Convert.ToUInt32(array6[(int)j * 4]);
                                    Class_GK50LP.GK50LP_US[(int)j, 2] = Convert.ToUInt32(array6[(int)j * 4 + 1]);
                                    Class_GK50LP.GK50LP_US[(int)j, 3] = Convert.ToUInt32(array6[(int)j * 4 + 2]);
                                    Class_GK50LP.GK50LP_US[(int)j, 4] = Convert.ToUInt32(array6[(int)j * 4 + 3]);
                                }
                            }
                            else if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.EU)
                            {
                                for (var j = 0U; j < 105U; j += 1U)
                                {
                                    Class_GK50LP.GK50LP_EU[(int)j, 1] = Convert.ToUInt32(array6[(int)j * 4]);
                                    Class_GK50LP.GK50LP_EU[(int)j, 2] = Convert.ToUInt32(array6[(int)j * 4 + 1]);
                                    Class_GK50LP.GK50LP_EU[(int)j, 3] = Convert.ToUInt32(array6[(int)j * 4 + 2]);
                                    Class_GK50LP.GK50LP_EU[(int)j, 4] = Convert.ToUInt32(array6[(int)j * 4 + 3]);
                                }
                            }
                            else if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.JP)
                            {
                                var j = 0U;
                                while (j < 109U)
                                {
                                    Class_GK50LP.GK50LP_JP[(int)j, 1] = Convert.ToUInt32(array6[(int)j * 4]);
                                    Class_GK50LP.GK50LP_JP[(int)j, 2] = Convert.ToUInt32(array6[(int)j * 4 + 1]);
                                    Class_GK50LP.GK50LP_JP[(int)j, 3] = Convert.ToUInt32(array6[(int)j * 4 + 2]);
                                    Class_GK50LP.GK50LP_JP[(int)j, 4] = Convert.ToUInt32(array6[(int)j * 4 + 3]);
                                    j += 1U;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Same layout and flow as the block above, using the GK50ELITE key names and
                    // Class_GK50ELITE's own tables.
                    if (MainData.List_PartItem[num].MainDevice == "VID_0DB0&PID_0B5B")
                    {
                        MainData.SetRegKey("LED", "GK50ELITE DIRECTION", ini.IniReadValue(main_section, "GK50ELITE Direction", "0"), Microsoft.Win32.RegistryValueKind.String);
                        MainData.SetRegKey("LED", "GK50ELITE FADEOUT", ini.IniReadValue(main_section, "GK50ELITE Fadeout", "1"), Microsoft.Win32.RegistryValueKind.String);
                        Multimedia.GK50E_Fadeout = Convert.ToInt32(ini.IniReadValue(main_section, "GK50ELITE Fadeout", "1"));
                        Multimedia.GK50E_Direction = Convert.ToInt32(ini.IniReadValue(main_section, "GK50ELITE Direction", "0"));
                        // The registry value name is the same as the INI key name.
                        var text5 = ini.IniReadValue(main_section, "GK50ELITE CUSTCOLOR", "");
                        MainData.SetRegKey("LED", "GK50ELITE CUSTCOLOR", text5, Microsoft.Win32.RegistryValueKind.String);
                        var array7 = text5.Split(',');
                        try
                        {
                            // Row counts are again 104, 105 and 109 for the three layouts.
                            if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.US || Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.KR)
                            {
                                for (var k = 0U; k < 104U; k += 1U)
                                {
                                    Class_GK50ELITE.GK50LP_US[(int)k, 1] = Convert.ToUInt32(array7[(int)k * 4]);
                                    Class_GK50ELITE.GK50LP_US[(int)k, 2] = Convert.ToUInt32(array7[(int)k * 4 + 1]);
                                    Class_GK50ELITE.GK50LP_US[(int)k, 3] = Convert.ToUInt32(array7[(int)k * 4 + 2]);
                                    Class_GK50ELITE.GK50LP_US[(int)k, 4] = Convert.ToUInt32(array7[(int)k * 4 + 3]);
                                }
                            }
                            else if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.EU)
                            {
                                var keyIndex = 0U;
                                while (keyIndex < 105U)
                                {
                                    Class_GK50ELITE.GK50LP_EU[(int)keyIndex, 1] = Convert.ToUInt32(array7[(int)keyIndex * 4]);
                                    Class_GK50ELITE.GK50LP_EU[(int)keyIndex, 2] = Convert.ToUInt32(array7[(int)keyIndex * 4 + 1]);
                                    Class_GK50ELITE.GK50LP_EU[(int)keyIndex, 3] = Convert.ToUInt32(array7[(int)keyIndex * 4 + 2]);
                                    Class_GK50ELITE.GK50LP_EU[(int)keyIndex, 4] = Convert.ToUInt32(array7[(int)keyIndex * 4 + 3]);
                                    keyIndex += 1U;
                                }
                            }
                            else if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.JP)
                            {
                                for (var l = 0U; l < 109U; l += 1U)
                                {
                                    Class_GK50ELITE.GK50LP_JP[(int)l, 1] = Convert.ToUInt32(array7[(int)l * 4]);
                                    Class_GK50ELITE.GK50LP_JP[(int)l, 2] = Convert.ToUInt32(array7[(int)l * 4 + 1]);
                                    Class_GK50ELITE.GK50LP_JP[(int)l, 3] = Convert.ToUInt32(array7[(int)l * 4 + 2]);
                                    Class_GK50ELITE.GK50LP_JP[(int)l, 4] = Convert.ToUInt32(array7[(int)l * 4 + 3]);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Same flow with smaller tables: 87 rows for US/KR, 88 for EU and 92 for JP.
                    if (MainData.List_PartItem[num].MainDevice == "VID_0DB0&PID_0B5C")
                    {
                        MainData.SetRegKey("LED", "GK50LP_TKL DIRECTION", ini.IniReadValue(main_section, "GK50LP_TKL Direction", "0"), Microsoft.Win32.RegistryValueKind.String);
                        MainData.SetRegKey("LED", "GK50LP_TKL FADEOUT", ini.IniReadValue(main_section, "GK50LP_TKL Fadeout", "1"), Microsoft.Win32.RegistryValueKind.String);
                        Multimedia.GK50LP_TKL_Fadeout = Convert.ToInt32(ini.IniReadValue(main_section, "GK50LP_TKL Fadeout", "1"));
                        Multimedia.GK50LP_TKL_Direction = Convert.ToInt32(ini.IniReadValue(main_section, "GK50LP_TKL Direction", "0"));
                        var text6 = ini.IniReadValue(main_section, "GK50LP_TKL CUSTCOLOR", "");
                        MainData.SetRegKey("LED", "GK50LP_TKL CUSTCOLOR", text6, Microsoft.Win32.RegistryValueKind.String);
                        var array8 = text6.Split(',');
                        try
                        {
                            // US/KR needs at least 348 numbers (87 × 4), EU 352 and JP 368.
                            if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.US || Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.KR)
                            {
                                for (var m = 0U; m < 87U; m += 1U)
                                {
                                    Class_GK50LP_TKL.GK50LP_TKL_US[(int)m, 1] = Convert.ToUInt32(array8[(int)m * 4]);
                                    Class_GK50LP_TKL.GK50LP_TKL_US[(int)m, 2] = Convert.ToUInt32(array8[(int)m * 4 + 1]);
                                    Class_GK50LP_TKL.GK50LP_TKL_US[(int)m, 3] = Convert.ToUInt32(array8[(int)m * 4 + 2]);
                                    Class_GK50LP_TKL.GK50LP_TKL_US[(int)m, 4] = Convert.ToUInt32(array8[(int)m * 4 + 3]);
                                }
                            }
                            else if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.EU)
                            {
                                for (var n = 0U; n < 88U; n += 1U)
                                {
                                    Class_GK50LP_TKL.GK50LP_TKL_EU[(int)n, 1] = Convert.ToUInt32(array8[(int)n * 4]);
                                    Class_GK50LP_TKL.GK50LP_TKL_EU[(int)n, 2] = Convert.ToUInt32(array8[(int)n * 4 + 1]);
                                    Class_GK50LP_TKL.GK50LP_TKL_EU[(int)n, 3] = Convert.ToUInt32(array8[(int)n * 4 + 2]);
                                    Class_GK50LP_TKL.GK50LP_TKL_EU[(int)n, 4] = Convert.ToUInt32(array8[(int)n * 4 + 3]);
                                }
                            }
                            else if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.JP)
                            {
                                for (var keyIndex = 0U; keyIndex < 92U; keyIndex += 1U)
                                {
                                    Class_GK50LP_TKL.GK50LP_TKL_JP[(int)keyIndex, 1] = Convert.ToUInt32(array8[(int)keyIndex * 4]);
                                    Class_GK50LP_TKL.GK50LP_TKL_JP[(int)keyIndex, 2] = Convert.ToUInt32(array8[(int)keyIndex * 4 + 1]);
                                    Class_GK50LP_TKL.GK50LP_TKL_JP[(int)keyIndex, 3] = Convert.ToUInt32(array8[(int)keyIndex * 4 + 2]);
                                    Class_GK50LP_TKL.GK50LP_TKL_JP[(int)keyIndex, 4] = Convert.ToUInt32(array8[(int)keyIndex * 4 + 3]);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Same flow for Class_GK71, whose JP table has 108 rows instead of 109.
                    if (MainData.List_PartItem[num].MainDevice == "VID_0DB0&PID_0B7A")
                    {
                        MainData.SetRegKey("LED", "GK71 DIRECTION", ini.IniReadValue(main_section, "GK71 Direction", "0"), Microsoft.Win32.RegistryValueKind.String);
                        MainData.SetRegKey("LED", "GK71 FADEOUT", ini.IniReadValue(main_section, "GK71 Fadeout", "1"), Microsoft.Win32.RegistryValueKind.String);
                        Multimedia.GK71_Fadeout = Convert.ToInt32(ini.IniReadValue(main_section, "GK71 Fadeout", "1"));
                        Multimedia.GK71_Direction = Convert.ToInt32(ini.IniReadValue(main_section, "GK71 Direction", "0"));
                        var text7 = ini.IniReadValue(main_section, "GK71 CUSTCOLOR", "");
                        MainData.SetRegKey("LED", "GK71 CUSTCOLOR", text7, Microsoft.Win32.RegistryValueKind.String);
                        var array9 = text7.Split(',');
                        try
                        {
                            // US/KR read 104 rows, EU 105 and JP 108, four numbers per row.
                            if (Class_GK71.Language == Class_GK71.EnumLanguage.US || Class_GK71.Language == Class_GK71.EnumLanguage.KR)
                            {
                                for (var keyIndex = 0U; keyIndex < 104U; keyIndex += 1U)
                                {
                                    Class_GK71.GK71_US[(int)keyIndex, 1] = Convert.ToUInt32(array9[(int)keyIndex * 4]);
                                    Class_GK71.GK71_US[(int)keyIndex, 2] = Convert.ToUInt32(array9[(int)keyIndex * 4 + 1]);
                                    Class_GK71.GK71_US[(int)keyIndex, 3] = Convert.ToUInt32(array9[(int)keyIndex * 4 + 2]);
                                    Class_GK71.GK71_US[(int)keyIndex, 4] = Convert.ToUInt32(array9[(int)keyIndex * 4 + 3]);
                                }
                            }
                            else if (Class_GK71.Language == Class_GK71.EnumLanguage.EU)
                            {
                                for (var keyIndex = 0U; keyIndex < 105U; keyIndex += 1U)
                                {
                                    Class_GK71.GK71_EU[(int)keyIndex, 1] = Convert.ToUInt32(array9[(int)keyIndex * 4]);
                                    Class_GK71.GK71_EU[(int)keyIndex, 2] = Convert.ToUInt32(array9[(int)keyIndex * 4 + 1]);
                                    Class_GK71.GK71_EU[(int)keyIndex, 3] = Convert.ToUInt32(array9[(int)keyIndex * 4 + 2]);
                                    Class_GK71.GK71_EU[(int)keyIndex, 4] = Convert.ToUInt32(array9[(int)keyIndex * 4 + 3]);
                                }
                            }
                            else if (Class_GK71.Language == Class_GK71.EnumLanguage.JP)
                            {
                                // The JP layout needs at least 432 numbers (108 × 4).
                                var keyIndex = 0U;
                                while (keyIndex < 108U)
                                {
                                    Class_GK71.GK71_JP[(int)keyIndex, 1] = Convert.ToUInt32(array9[(int)keyIndex * 4]);
                                    Class_GK71.GK71_JP[(int)keyIndex, 2] = Convert.ToUInt32(array9[(int)keyIndex * 4 + 1]);
                                    Class_GK71.GK71_JP[(int)keyIndex, 3] = Convert.ToUInt32(array9[(int)keyIndex * 4 + 2]);
                                    Class_GK71.GK71_JP[(int)keyIndex, 4] = Convert.ToUInt32(array9[(int)keyIndex * 4 + 3]);
                                    keyIndex += 1U;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    // The flag is raised only while the style combo box is changed below, so code
                    // that reads it sees these changes as coming from a profile load.
                    bRdbProfileLoadFlag = true;
                    // WPF raises SelectionChanged only when the index changes. Going through -1
                    // first makes the next line raise it even when the loaded style equals the
                    // current one.
                    this.ComboBox_Style.SelectedIndex = -1;
                    // CurrentStyleIndex is set before the combo box, so it already holds the
                    // loaded style when the selection change is handled.
                    CurrentStyleIndex = MainData.List_PartItem[num].StyleSelectIndex;
                    // An index outside the combo box's item range can throw; the catch below would
                    // then leave the flag raised.
                    this.ComboBox_Style.SelectedIndex = MainData.List_PartItem[num].StyleSelectIndex;
                    // The flag is lowered only on this path; any earlier exception skips these
                    // lines.
                    bRdbProfileLoadFlag = false;
                }
                catch
                {
                }
            }));
        }
    }
}
