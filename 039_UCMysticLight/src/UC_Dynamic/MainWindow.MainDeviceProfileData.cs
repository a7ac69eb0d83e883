/*
 * Restores one device's saved lighting settings from the active profile file into shared state,
 * the registry and colour panels. The profile number comes from CurrentProfileIndex, which is read
 * from ProfileInfo.cfg on first use, and it names the Profile_N.cfg file; if that file is missing,
 * nothing is loaded. The code finds the list entry whose MainDevice equals the given ID and fills
 * its common LED fields from an INI section keyed by that ID, using the suffixes _0 and _1 for the
 * two zones that share one ID. It then runs an extra block for the few IDs that have their own
 * keys, which copies direction, fade-out and custom colour strings into registry values under
 * "LED", parses them into static fields and per-layout key tables, or passes them to lazily
 * created panels. Failures are swallowed, so a bad value stops loading at that point and keeps
 * every assignment made before it.
 */
using System;
using System.Globalization; //CultureInfo
using System.IO;
using System.Web.Script.Serialization;//JavaScriptSerializer
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {

        /// <summary>
        /// Nothing is returned; the method's whole effect is writing into the List_PartItem entry,
        /// UI controls, static Multimedia and Class_* fields, registry values and panel objects.
        /// Because it assigns to cmbDirection and Slider_FadeOut, it has to run on the thread that
        /// owns this control.
        /// </summary>
        public void LoadProfileData_DeviceByMainDevice(string ID)
        {
            // Zero marks an index that has not been read yet. A stored "0" therefore leaves it at
            // zero, and the next call reads the file again.
            if (CurrentProfileIndex.Equals(0))
            {
                Class_INI MyProfileInfo_INI = new Class_INI("ProfileInfo.cfg");

                try
                {
                    // For example, Index=3 in section CurrentProfileIndex selects Profile_3.cfg; a
                    // missing key gives the default "1".
                    CurrentProfileIndex = Convert.ToInt32(MyProfileInfo_INI.IniReadValue("CurrentProfileIndex", "Index", "1"));
                }
                catch
                {
                    // Text that does not parse as an int falls back to profile 1 instead of
                    // leaving the index at zero.
                    CurrentProfileIndex = 1;
                }
            }

            // Existence is checked under MainData.DirPath, and returning here leaves every field
            // as it was.
            if (!File.Exists(MainData.DirPath + "Profile_" + CurrentProfileIndex.ToString() + ".cfg"))
            {
                return;
            }

            // The same file name is rebuilt from CurrentProfileIndex, so it matches the one whose
            // existence was just checked.
            Class_INI MyProfile_INI = new Class_INI("Profile_" + CurrentProfileIndex.ToString() + ".cfg");
            // SubSection stays empty only on the shared-ID path when ShowName matches neither zone
            // name. No later block reads it then, because none of them tests that ID.
            string SubSection = "";

            // Everything below sits in one try with an empty catch, so the first exception ends
            // loading. Values assigned before it stay in place and later ones are not read at all.
            try
            {
                // FindIndex returns -1 when no entry has this MainDevice. The indexer on the next
                // line then throws, and the outer catch ends the method with nothing changed.
                int SelectedComboBoxIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == ID);

                // The two zones under this one ID are told apart by ShowName, and each zone keeps
                // its own INI section.
                if (MainData.List_PartItem[SelectedComboBoxIndex].MainDevice == "VID_0DB0&PID_0B41") //0DB0&0B41為GM4.1共用VIDPID
                {
                    // Only the top zone also restores the direction, the fade-out and the per-key
                    // custom colours shown below.
                    if (MainData.List_PartItem[SelectedComboBoxIndex].ShowName == Multimedia.GK41_ShowName_Top) //GM4.1頂部LED效果
                    {
                        // For example, an ID X gives section "X_0" for the top zone and "X_1" for
                        // the side zone.
                        SubSection = MainData.List_PartItem[SelectedComboBoxIndex].MainDevice + "_0";

                        // A missing key counts as true, but any stored text other than exactly
                        // "True" gives false, so "true" or "1" turns the effect off.
                        MainData.List_PartItem[SelectedComboBoxIndex].LEDEffect = (MyProfile_INI.IniReadValue(SubSection, "LEDEffect", "True") == "True");
                        MainData.List_PartItem[SelectedComboBoxIndex].StyleSelectIndex = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "StyleSelectIndex", "1"));
                        // Convert.ToByte throws OverflowException for values outside 0..255 (such
                        // as "256") and FormatException for non-numbers. Either one ends the whole
                        // method through the outer catch, and the later fields keep their old
                        // values.
                        MainData.List_PartItem[SelectedComboBoxIndex].RGBValue[0] = Convert.ToByte(MyProfile_INI.IniReadValue(SubSection, "ColorR", "255"));
                        MainData.List_PartItem[SelectedComboBoxIndex].RGBValue[1] = Convert.ToByte(MyProfile_INI.IniReadValue(SubSection, "ColorG", "0"));
                        MainData.List_PartItem[SelectedComboBoxIndex].RGBValue[2] = Convert.ToByte(MyProfile_INI.IniReadValue(SubSection, "ColorB", "0"));
                        MainData.List_PartItem[SelectedComboBoxIndex].RGBMode = (MyProfile_INI.IniReadValue(SubSection, "RGBMode", "False") == "True");
                        // Only element 1 of Speed and Brightness is written here; other elements
                        // are left as they were.
                        MainData.List_PartItem[SelectedComboBoxIndex].Speed[1] = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "Speed", "0"));
                        MainData.List_PartItem[SelectedComboBoxIndex].Brightness[1] = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "Brightness", "0"));

                        //GM4.1共用
                        cmbDirection.SelectedIndex = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "GK41 Direction", "0"));
                        // The stored fade-out, like the direction index above, is pushed into a UI
                        // control rather than into a static field.
                        Slider_FadeOut.SetFeedBackValue(Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "GK41 Fadeout", "1")));

                        //自訂色彩
                        string CUSTCOLOR = MyProfile_INI.IniReadValue(SubSection, "GK41 CUSTCOLOR", "");
                        // An empty string skips the custom colour tables completely, so they keep
                        // their current contents.
                        if (!string.IsNullOrEmpty(CUSTCOLOR))
                        {
                            int i = 0;
                            string[] RGB;
                            // The string is a flat comma list holding four numbers per key, which
                            // fill columns 1 through 4 of that key's row; column 0 is never
                            // written here.
                            RGB = CUSTCOLOR.Split(',');

                            // A short list, a non-numeric item or a negative number throws inside
                            // the loop. This inner catch stops filling only the table, so rows
                            // already filled keep their new values, and the rest of the method
                            // still runs.
                            try
                            {
                                // The layout chosen in Class_GK41.Language decides which table is
                                // filled and how many rows. US and KR share one table, and a
                                // language not tested here fills no table.
                                if (Class_GK41.Language == Class_GK41.EnumLanguage.US || Class_GK41.Language == Class_GK41.EnumLanguage.KR)
                                {
                                    // 104 rows need at least 416 values; any extra values are
                                    // ignored.
                                    for (i = 0; i < 104; i++)
                                    {
                                        // Row i reads items i*4 to i*4+3; for example, row 2 reads
                                        // RGB[8], RGB[9], RGB[10] and RGB[11].
                                        Class_GK41.GK41LP_US[i, 1] = Convert.ToUInt32(RGB[i * 4]);
                                        Class_GK41.GK41LP_US[i, 2] = Convert.ToUInt32(RGB[i * 4 + 1]);
                                        Class_GK41.GK41LP_US[i, 3] = Convert.ToUInt32(RGB[i * 4 + 2]);
                                        Class_GK41.GK41LP_US[i, 4] = Convert.ToUInt32(RGB[i * 4 + 3]);
                                    }
                                }
                                else if (Class_GK41.Language == Class_GK41.EnumLanguage.EU)
                                {
                                    // The EU table has 105 rows, so it needs at least 420 values.
                                    for (i = 0; i < 105; i++)
                                    {
                                        Class_GK41.GK41LP_EU[i, 1] = Convert.ToUInt32(RGB[i * 4]);
                                        Class_GK41.GK41LP_EU[i, 2] = Convert.ToUInt32(RGB[i * 4 + 1]);
                                        Class_GK41.GK41LP_EU[i, 3] = Convert.ToUInt32(RGB[i * 4 + 2]);
                                        Class_GK41.GK41LP_EU[i, 4] = Convert.ToUInt32(RGB[i * 4 + 3]);
                                    }
                                }
                                else if (Class_GK41.Language == Class_GK41.EnumLanguage.JP)
                                {
                                    // The JP table has 109 rows, so it needs at least 436 values.
                                    for (i = 0; i < 109; i++)
                                    {
                                        Class_GK41.GK41LP_JP[i, 1] = Convert.ToUInt32(RGB[i * 4]);
                                        Class_GK41.GK41LP_JP[i, 2] = Convert.ToUInt32(RGB[i * 4 + 1]);
                                        Class_GK41.GK41LP_JP[i, 3] = Convert.ToUInt32(RGB[i * 4 + 2]);
                                        Class_GK41.GK41LP_JP[i, 4] = Convert.ToUInt32(RGB[i * 4 + 3]);
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }

                    }
                    else if (MainData.List_PartItem[SelectedComboBoxIndex].ShowName == Multimedia.GK41_ShowName_Side) //GM4.1側面LED效果
                    {
                        // The side zone restores only the common fields and has no direction,
                        // fade-out or custom colour keys of its own.
                        SubSection = MainData.List_PartItem[SelectedComboBoxIndex].MainDevice + "_1";

                        // The keys and defaults match the top zone; only the section name differs.
                        MainData.List_PartItem[SelectedComboBoxIndex].LEDEffect = (MyProfile_INI.IniReadValue(SubSection, "LEDEffect", "True") == "True");
                        MainData.List_PartItem[SelectedComboBoxIndex].StyleSelectIndex = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "StyleSelectIndex", "1"));
                        MainData.List_PartItem[SelectedComboBoxIndex].RGBValue[0] = Convert.ToByte(MyProfile_INI.IniReadValue(SubSection, "ColorR", "255"));
                        MainData.List_PartItem[SelectedComboBoxIndex].RGBValue[1] = Convert.ToByte(MyProfile_INI.IniReadValue(SubSection, "ColorG", "0"));
                        MainData.List_PartItem[SelectedComboBoxIndex].RGBValue[2] = Convert.ToByte(MyProfile_INI.IniReadValue(SubSection, "ColorB", "0"));
                        MainData.List_PartItem[SelectedComboBoxIndex].RGBMode = (MyProfile_INI.IniReadValue(SubSection, "RGBMode", "False") == "True");
                        MainData.List_PartItem[SelectedComboBoxIndex].Speed[1] = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "Speed", "0"));
                        MainData.List_PartItem[SelectedComboBoxIndex].Brightness[1] = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "Brightness", "0"));
                    }
                }
                else
                {
                    // For every other ID the section name is the ID itself, so the device blocks
                    // below read from this same section.
                    SubSection = MainData.List_PartItem[SelectedComboBoxIndex].MainDevice;

                    MainData.List_PartItem[SelectedComboBoxIndex].LEDEffect = (MyProfile_INI.IniReadValue(SubSection, "LEDEffect", "True") == "True");
                    MainData.List_PartItem[SelectedComboBoxIndex].StyleSelectIndex = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "StyleSelectIndex", "1"));
                    MainData.List_PartItem[SelectedComboBoxIndex].RGBValue[0] = Convert.ToByte(MyProfile_INI.IniReadValue(SubSection, "ColorR", "255"));
                    MainData.List_PartItem[SelectedComboBoxIndex].RGBValue[1] = Convert.ToByte(MyProfile_INI.IniReadValue(SubSection, "ColorG", "0"));
                    MainData.List_PartItem[SelectedComboBoxIndex].RGBValue[2] = Convert.ToByte(MyProfile_INI.IniReadValue(SubSection, "ColorB", "0"));
                    MainData.List_PartItem[SelectedComboBoxIndex].RGBMode = (MyProfile_INI.IniReadValue(SubSection, "RGBMode", "False") == "True");
                    MainData.List_PartItem[SelectedComboBoxIndex].Speed[1] = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "Speed", "0"));
                    MainData.List_PartItem[SelectedComboBoxIndex].Brightness[1] = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "Brightness", "0"));
                }


                // MainDevice is a single value compared with different literals, so at most one of
                // these blocks runs on each call.
                if (MainData.List_PartItem[SelectedComboBoxIndex].MainDevice == "VID_0DB0&PID_0D50") //0DB0&0D50
                {
                    // The raw INI text is written to the registry before it is parsed. A value
                    // that is not a number is stored there first, and then the parse below throws
                    // and ends the method.
                    MainData.SetRegKey("LED", "GM50 DIRECTION", MyProfile_INI.IniReadValue(SubSection, "GM50 Direction", "0"), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GM50 FADEOUT", MyProfile_INI.IniReadValue(SubSection, "GM50 Fadeout", "1"), RegistryValueKind.String);
                    // Fade-out defaults to 1 and direction to 0, the same defaults used for the
                    // registry copies above.
                    Multimedia.GM50_Fadeout = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "GM50 Fadeout", "1"));
                    Multimedia.GM50_Direction = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "GM50 Direction", "0"));
                }
                // This device has only a direction key; no fade-out or colour list is restored for
                // it.
                if (MainData.List_PartItem[SelectedComboBoxIndex].MainDevice == "VID_0DB0&PID_0D11") //0DB0&0D11
                {
                    MainData.SetRegKey("LED", "GM11 DIRECTION", MyProfile_INI.IniReadValue(SubSection, "GM11 Direction", "0"), RegistryValueKind.String);
                    Multimedia.GM11_Direction = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "GM11 Direction", "0"));
                }
                // Direction and fade-out follow the same order as the block above: first the
                // registry write, then the parse into Multimedia.
                if (MainData.List_PartItem[SelectedComboBoxIndex].MainDevice == "VID_0DB0&PID_0D30") //0DB0&0D30
                {
                    MainData.SetRegKey("LED", "GM30 DIRECTION", MyProfile_INI.IniReadValue(SubSection, "GM30 Direction", "0"), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GM30 FADEOUT", MyProfile_INI.IniReadValue(SubSection, "GM30 Fadeout", "1"), RegistryValueKind.String);
                    Multimedia.GM30_Fadeout = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "GM30 Fadeout", "1"));
                    Multimedia.GM30_Direction = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "GM30 Direction", "0"));

                    // The colour list is copied to the registry as it was read, even when it is
                    // empty or holds items that are not numbers.
                    string clrstr = MyProfile_INI.IniReadValue(SubSection, "CustomColors", "");
                    MainData.SetRegKey("LED", "CustomColors", clrstr, RegistryValueKind.String);
                    string[] CC;
                    // Splitting an empty string gives one empty item, so CC1 ends up with one
                    // element and the panel check below is skipped.
                    CC = clrstr.Split(',');
                    byte[] CC1 = new byte[CC.Length];
                    // Each item is parsed separately, so one bad item changes only its own slot
                    // and does not stop the loop.
                    for (int i = 0; i < CC.Length; i++)
                    {
                        try
                        {
                            CC1[i] = Convert.ToByte(CC[i]);
                        }
                        catch
                        {
                            // Here a bad or out-of-range item becomes 0, while the similar block
                            // below uses 255.
                            CC1[i] = 0;
                        }
                    }
                    // The panel receives colours only when the list has at least 28 values;
                    // shorter lists are written to the registry but not applied.
                    if (CC1.Length > 27)
                    {
                        if (Panel_GM30 == null)
                        {
                            // The panel is created on first use so the colours have a target even
                            // if it has not been opened; later calls reuse that same instance.
                            Panel_GM30 = new Animation_3rd.UC_Panel_GM30();
                        }
                        // The whole parsed array is passed on, including any values after the
                        // 28th.
                        Panel_GM30.SetPickColor(CC1);
                    }
                }
                // This device stores its colour list in the registry under a separate name,
                // GM20ELITE_CustomColors, not under CustomColors.
                if (MainData.List_PartItem[SelectedComboBoxIndex].MainDevice == "VID_0DB0&PID_0D2E") //0DB0&0D2E
                {
                    MainData.SetRegKey("LED", "GM20ELITE DIRECTION", MyProfile_INI.IniReadValue(SubSection, "GM20ELITE Direction", "0"), RegistryValueKind.String);
                    Multimedia.GM20E_Direction = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "GM20ELITE Direction", "0"));

                    // It reads the same INI key name, CustomColors, as the block above, but from
                    // this device's own section.
                    string clrstr = MyProfile_INI.IniReadValue(SubSection, "CustomColors", "");
                    MainData.SetRegKey("LED", "GM20ELITE_CustomColors", clrstr, RegistryValueKind.String);

                    // An empty list is still written to the registry above but is not parsed, so
                    // the panel keeps its current colours.
                    if (clrstr != "")
                    {
                        string[] CC;
                        CC = clrstr.Split(',');
                        byte[] CC1 = new byte[CC.Length];
                        for (int i = 0; i < CC.Length; i++)
                        {
                            try
                            {
                                CC1[i] = Convert.ToByte(CC[i]);
                            }
                            catch
                            {
                                // Items that are bad or out of range become 255 here instead of 0.
                                CC1[i] = 255;
                            }
                        }
                        // The panel needs at least 21 values before it is created on first use and
                        // given the colours.
                        if (CC1.Length > 20)
                        {
                            if (Panel_GM20ELITE == null)
                            {
                                Panel_GM20ELITE = new Animation_3rd.UC_Panel_GM20ELITE();
                            }
                            Panel_GM20ELITE.SetPickColor(CC1);
                        }
                    }


                }
                // Like the shared-ID top zone, this device fills per-layout key tables, but it
                // also copies each value to the registry first.
                if (MainData.List_PartItem[SelectedComboBoxIndex].MainDevice == "VID_0DB0&PID_0B5A") //0DB0&0B5A
                {
                    MainData.SetRegKey("LED", "GK50LP DIRECTION", MyProfile_INI.IniReadValue(SubSection, "GK50LP Direction", "0"), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GK50LP FADEOUT", MyProfile_INI.IniReadValue(SubSection, "GK50LP Fadeout", "1"), RegistryValueKind.String);
                    Multimedia.GK50LP_Fadeout = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "GK50LP Fadeout", "1"));
                    Multimedia.GK50LP_Direction = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "GK50LP Direction", "0"));

                    // The colour list goes to the registry even when it is empty or would fail to
                    // parse.
                    string CUSTCOLOR = MyProfile_INI.IniReadValue(SubSection, "GK50LP CUSTCOLOR", "");
                    MainData.SetRegKey("LED", "GK50LP CUSTCOLOR", CUSTCOLOR, RegistryValueKind.String);
                    int i = 0;
                    string[] RGB;
                    // This list is not checked for empty: splitting "" gives one empty item,
                    // Convert.ToUInt32 throws FormatException on it, and the catch leaves the
                    // tables unchanged.
                    RGB = CUSTCOLOR.Split(',');

                    // Any failure while filling a table stops only that table, so rows already
                    // filled keep their new values.
                    try
                    {
                        // US and KR share one 104-row table, as in the shared-ID zone above, and
                        // each row takes four values from the list.
                        if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.US || Class_GK50LP.Language == Class_GK50LP.EnumLanguage.KR)
                        {
                            for (i = 0; i < 104; i++)
                            {
                                Class_GK50LP.GK50LP_US[i, 1] = Convert.ToUInt32(RGB[i * 4]);
                                Class_GK50LP.GK50LP_US[i, 2] = Convert.ToUInt32(RGB[i * 4 + 1]);
                                Class_GK50LP.GK50LP_US[i, 3] = Convert.ToUInt32(RGB[i * 4 + 2]);
                                Class_GK50LP.GK50LP_US[i, 4] = Convert.ToUInt32(RGB[i * 4 + 3]);
                            }
                        }
                        else if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.EU)
                        {
                            // The EU table has 105 rows and needs at least 420 values.
                            for (i = 0; i < 105; i++)
                            {
                                Class_GK50LP.GK50LP_EU[i, 1] = Convert.ToUInt32(RGB[i * 4]);
                                Class_GK50LP.GK50LP_EU[i, 2] = Convert.ToUInt32(RGB[i * 4 + 1]);
                                Class_GK50LP.GK50LP_EU[i, 3] = Convert.ToUInt32(RGB[i * 4 + 2]);
                                Class_GK50LP.GK50LP_EU[i, 4] = Convert.ToUInt32(RGB[i * 4 + 3]);
                            }
                        }
                        else if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.JP)
                        {
                            // The JP table has 109 rows and needs at least 436 values.
                            for (i = 0; i < 109; i++)
                            {
                                Class_GK50LP.GK50LP_JP[i, 1] = Convert.ToUInt32(RGB[i * 4]);
                                Class_GK50LP.GK50LP_JP[i, 2] = Convert.ToUInt32(RGB[i * 4 + 1]);
                                Class_GK50LP.GK50LP_JP[i, 3] = Convert.ToUInt32(RGB[i * 4 + 2]);
                                Class_GK50LP.GK50LP_JP[i, 4] = Convert.ToUInt32(RGB[i * 4 + 3]);
                            }
                        }
                    }
                    catch
                    {

                    }
                }
                // The direction and fade-out handling follows the same registry-then-parse order
                // as the other keyboard blocks.
                if (MainData.List_PartItem[SelectedComboBoxIndex].MainDevice == "VID_0DB0&PID_0B5B") //0DB0&0B5B
                {
                    MainData.SetRegKey("LED", "GK50ELITE DIRECTION", MyProfile_INI.IniReadValue(SubSection, "GK50ELITE Direction", "0"), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GK50ELITE FADEOUT", MyProfile_INI.IniReadValue(SubSection, "GK50ELITE Fadeout", "1"), RegistryValueKind.String);
                    Multimedia.GK50E_Fadeout = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "GK50ELITE Fadeout", "1"));
                    Multimedia.GK50E_Direction = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "GK50ELITE Direction", "0"));

                    string CUSTCOLOR = MyProfile_INI.IniReadValue(SubSection, "GK50ELITE CUSTCOLOR", "");
                    MainData.SetRegKey("LED", "GK50ELITE CUSTCOLOR", CUSTCOLOR, RegistryValueKind.String);
                    string[] RGB;
                    // An empty list gives one empty item, which throws at the first parse, so the
                    // tables keep their old contents.
                    RGB = CUSTCOLOR.Split(',');

                    try
                    {
                        // Here KR is tested in its own branch further down, but that branch writes
                        // the same US table with the same 104 rows.
                        if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.US)
                        {
                            // The loop counter is unsigned, so i * 4 is a uint index; row 1, for
                            // example, reads items 4 to 7.
                            for (uint i = 0; i < 104; i++)
                            {
                                Class_GK50ELITE.GK50LP_US[i, 1] = Convert.ToUInt32(RGB[i * 4]);
                                Class_GK50ELITE.GK50LP_US[i, 2] = Convert.ToUInt32(RGB[i * 4 + 1]);
                                Class_GK50ELITE.GK50LP_US[i, 3] = Convert.ToUInt32(RGB[i * 4 + 2]);
                                Class_GK50ELITE.GK50LP_US[i, 4] = Convert.ToUInt32(RGB[i * 4 + 3]);
                            }
                        }
                        else if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.EU)
                        {
                            for (uint i = 0; i < 105; i++)
                            {
                                Class_GK50ELITE.GK50LP_EU[i, 1] = Convert.ToUInt32(RGB[i * 4]);
                                Class_GK50ELITE.GK50LP_EU[i, 2] = Convert.ToUInt32(RGB[i * 4 + 1]);
                                Class_GK50ELITE.GK50LP_EU[i, 3] = Convert.ToUInt32(RGB[i * 4 + 2]);
                                Class_GK50ELITE.GK50LP_EU[i, 4] = Convert.ToUInt32(RGB[i * 4 + 3]);
                            }
                        }
                        else if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.JP)
                        {
                            for (uint i = 0; i < 109; i++)
                            {
                                Class_GK50ELITE.GK50LP_JP[i, 1] = Convert.ToUInt32(RGB[i * 4]);
                                Class_GK50ELITE.GK50LP_JP[i, 2] = Convert.ToUInt32(RGB[i * 4 + 1]);
                                Class_GK50ELITE.GK50LP_JP[i, 3] = Convert.ToUInt32(RGB[i * 4 + 2]);
                                Class_GK50ELITE.GK50LP_JP[i, 4] = Convert.ToUInt32(RGB[i * 4 + 3]);
                            }
                        }
                        else if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.KR)
                        {
                            // KR fills the US table, so the KR and US layouts end up sharing one
                            // table, just as in the combined checks used elsewhere.
                            for (uint i = 0; i < 104; i++)
                            {
                                Class_GK50ELITE.GK50LP_US[i, 1] = Convert.ToUInt32(RGB[i * 4]);
                                Class_GK50ELITE.GK50LP_US[i, 2] = Convert.ToUInt32(RGB[i * 4 + 1]);
                                Class_GK50ELITE.GK50LP_US[i, 3] = Convert.ToUInt32(RGB[i * 4 + 2]);
                                Class_GK50ELITE.GK50LP_US[i, 4] = Convert.ToUInt32(RGB[i * 4 + 3]);
                            }
                        }
                    }
                    catch
                    {

                    }
                }
                // The shorter layout uses smaller tables, but the four-values-per-row format is
                // the same.
                if (MainData.List_PartItem[SelectedComboBoxIndex].MainDevice == "VID_0DB0&PID_0B5C") //0DB0&0B5C
                {
                    MainData.SetRegKey("LED", "GK50LP_TKL DIRECTION", MyProfile_INI.IniReadValue(SubSection, "GK50LP_TKL Direction", "0"), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GK50LP_TKL FADEOUT", MyProfile_INI.IniReadValue(SubSection, "GK50LP_TKL Fadeout", "1"), RegistryValueKind.String);
                    Multimedia.GK50LP_TKL_Fadeout = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "GK50LP_TKL Fadeout", "1"));
                    Multimedia.GK50LP_TKL_Direction = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "GK50LP_TKL Direction", "0"));

                    string CUSTCOLOR = MyProfile_INI.IniReadValue(SubSection, "GK50LP_TKL CUSTCOLOR", "");
                    MainData.SetRegKey("LED", "GK50LP_TKL CUSTCOLOR", CUSTCOLOR, RegistryValueKind.String);
                    string[] RGB;
                    // Splitting an empty list gives one empty item, which throws at the first
                    // parse and leaves the tables untouched.
                    RGB = CUSTCOLOR.Split(',');

                    try
                    {
                        // US and KR share one table; a language not tested here fills no table.
                        if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.US || Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.KR)
                        {
                            // 87 rows need at least 348 values; EU needs 88 rows (352 values) and
                            // JP needs 92 rows (368 values).
                            for (uint i = 0; i < 87; i++)
                            {
                                Class_GK50LP_TKL.GK50LP_TKL_US[i, 1] = Convert.ToUInt32(RGB[i * 4]);
                                Class_GK50LP_TKL.GK50LP_TKL_US[i, 2] = Convert.ToUInt32(RGB[i * 4 + 1]);
                                Class_GK50LP_TKL.GK50LP_TKL_US[i, 3] = Convert.ToUInt32(RGB[i * 4 + 2]);
                                Class_GK50LP_TKL.GK50LP_TKL_US[i, 4] = Convert.ToUInt32(RGB[i * 4 + 3]);
                            }
                        }
                        else if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.EU)
                        {
                            for (uint i = 0; i < 88; i++)
                            {
                                Class_GK50LP_TKL.GK50LP_TKL_EU[i, 1] = Convert.ToUInt32(RGB[i * 4]);
                                Class_GK50LP_TKL.GK50LP_TKL_EU[i, 2] = Convert.ToUInt32(RGB[i * 4 + 1]);
                                Class_GK50LP_TKL.GK50LP_TKL_EU[i, 3] = Convert.ToUInt32(RGB[i * 4 + 2]);
                                Class_GK50LP_TKL.GK50LP_TKL_EU[i, 4] = Convert.ToUInt32(RGB[i * 4 + 3]);
                            }
                        }
                        else if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.JP)
                        {
                            for (uint i = 0; i < 92; i++)
                            {
                                Class_GK50LP_TKL.GK50LP_TKL_JP[i, 1] = Convert.ToUInt32(RGB[i * 4]);
                                Class_GK50LP_TKL.GK50LP_TKL_JP[i, 2] = Convert.ToUInt32(RGB[i * 4 + 1]);
                                Class_GK50LP_TKL.GK50LP_TKL_JP[i, 3] = Convert.ToUInt32(RGB[i * 4 + 2]);
                                Class_GK50LP_TKL.GK50LP_TKL_JP[i, 4] = Convert.ToUInt32(RGB[i * 4 + 3]);
                            }
                        }
                    }
                    catch
                    {

                    }
                }
                // This block copies the direction, fade-out and colour list to the registry and
                // Multimedia in the same order as the other keyboard blocks.
                if (MainData.List_PartItem[SelectedComboBoxIndex].MainDevice == "VID_0DB0&PID_0B7A") //0DB0&0B7A
                {
                    MainData.SetRegKey("LED", "GK71 DIRECTION", MyProfile_INI.IniReadValue(SubSection, "GK71 Direction", "0"), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "GK71 FADEOUT", MyProfile_INI.IniReadValue(SubSection, "GK71 Fadeout", "1"), RegistryValueKind.String);
                    Multimedia.GK71_Fadeout = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "GK71 Fadeout", "1"));
                    Multimedia.GK71_Direction = Convert.ToInt32(MyProfile_INI.IniReadValue(SubSection, "GK71 Direction", "0"));

                    string CUSTCOLOR = MyProfile_INI.IniReadValue(SubSection, "GK71 CUSTCOLOR", "");
                    MainData.SetRegKey("LED", "GK71 CUSTCOLOR", CUSTCOLOR, RegistryValueKind.String);
                    string[] RGB;
                    RGB = CUSTCOLOR.Split(',');

                    try
                    {
                        // US and KR share a 104-row table and EU uses 105 rows, the same counts as
                        // above, while JP uses one row fewer.
                        if (Class_GK71.Language == Class_GK71.EnumLanguage.US || Class_GK71.Language == Class_GK71.EnumLanguage.KR)
                        {
                            for (uint i = 0; i < 104; i++)
                            {
                                Class_GK71.GK71_US[i, 1] = Convert.ToUInt32(RGB[i * 4]);
                                Class_GK71.GK71_US[i, 2] = Convert.ToUInt32(RGB[i * 4 + 1]);
                                Class_GK71.GK71_US[i, 3] = Convert.ToUInt32(RGB[i * 4 + 2]);
                                Class_GK71.GK71_US[i, 4] = Convert.ToUInt32(RGB[i * 4 + 3]);
                            }
                        }
                        else if (Class_GK71.Language == Class_GK71.EnumLanguage.EU)
                        {
                            for (uint i = 0; i < 105; i++)
                            {
                                Class_GK71.GK71_EU[i, 1] = Convert.ToUInt32(RGB[i * 4]);
                                Class_GK71.GK71_EU[i, 2] = Convert.ToUInt32(RGB[i * 4 + 1]);
                                Class_GK71.GK71_EU[i, 3] = Convert.ToUInt32(RGB[i * 4 + 2]);
                                Class_GK71.GK71_EU[i, 4] = Convert.ToUInt32(RGB[i * 4 + 3]);
                            }
                        }
                        else if (Class_GK71.Language == Class_GK71.EnumLanguage.JP)
                        {
                            // 108 rows need at least 432 values. A shorter list fills only the
                            // complete rows before the missing item, and the catch then stops that
                            // table.
                            for (uint i = 0; i < 108; i++)
                            {
                                Class_GK71.GK71_JP[i, 1] = Convert.ToUInt32(RGB[i * 4]);
                                Class_GK71.GK71_JP[i, 2] = Convert.ToUInt32(RGB[i * 4 + 1]);
                                Class_GK71.GK71_JP[i, 3] = Convert.ToUInt32(RGB[i * 4 + 2]);
                                Class_GK71.GK71_JP[i, 4] = Convert.ToUInt32(RGB[i * 4 + 3]);
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {
            }
        }

    }
}
