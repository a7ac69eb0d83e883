/*
 * Drives a WPF panel that edits the lighting of one device, writing each choice into a shared
 * settings object and the Windows registry. The constructor loads the panel images and then queues
 * UI_Loaded on the dispatcher. UI_Loaded draws the basic view and then re-checks the style radio
 * button saved in the profile's INI file, which re-enters RadioButton_Style_Checked while bLoadUI
 * is true. A basic style goes through Load_Style_UI_Default. Customize rebuilds a per-zone model
 * with Array_ColorBall_Advanced_Init, and the zone combo boxes and zone radio buttons then edit
 * that model through Load_Advanced_Style_UI_Default. Every preview is JSON from
 * Multimedia.Device_Liberator.ledSetting, written as ML_DATA between a cleared ML_CMD and a
 * preview ML_CMD.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Path = System.IO.Path;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_Liberator.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_Liberator : UserControl
    {
        /// <summary>
        /// Key matched against MainData.List_PartItem[].MainDevice to find this device's part
        /// entry. It is also the prefix of MainDeviceName_Num, and its literal text appears inside
        /// the preview command this panel writes to the registry.
        /// </summary>
        public string MainDeviceName = "VID_0DB0&PID_40C1";
        /// <summary>
        /// Set to true only around UI_Loaded's replay of the saved style button.
        /// RadioButton_Style_Checked reads it to choose between the profile replay branch and the
        /// combo-box branch for Customize, and clears it once the handler's try block finishes.
        /// UI_Loaded's early returns leave it true until that handler next runs.
        /// </summary>
        public bool bLoadUI = false;

        /// <summary>
        /// INI section name and profile device name for this unit. UI_Loaded rebuilds it as
        /// MainDeviceName plus "_" plus Device_Num minus 1, so Device_Num 1 gives the same "_0"
        /// suffix this field starts with, and Device_Num 2 gives "_1".
        /// </summary>
        public string MainDeviceName_Num = "VID_0DB0&PID_40C1_0";
        ImageSource LEDBG_Source;

        /// <summary>
        /// Current style, compared with Class_Liberator.enum_Style values and matched against the
        /// Uid of the style radio buttons. RadioButton_Style_Checked sets it from the checked
        /// button's Uid. Load_Style_UI_Default can replace it with the saved StyleSelectIndex.
        /// UI_Loaded uses the same 4 as its INI fallback.
        /// </summary>
        public int index_style = 4;//UI Select Basic & Advanced index

        /// <summary>
        /// Values line up with the Tag of the two colour-mode radio buttons, Rainbow 0 and
        /// Customized 1. Every style branch converts a RGBToggle of true into Rainbow and false
        /// into Customized, and then checks the button whose Tag equals that number.
        /// </summary>
        public enum Enum_RadioButton_ColorSetting : byte
        {
            Rainbow,
            Customized,
        }


        /// <summary>
        /// Builds the XAML tree before any named element is touched. The image loading that follows
        /// depends on Liberator_Image and LED_zone1_rainbow, which exist only after
        /// InitializeComponent.
        /// </summary>
        public UC_Panel_Liberator()
        {
            InitializeComponent();

            #region UI 資源套用            

            // A missing or unreadable image file throws inside EndInit. The empty catch keeps
            // construction going, so the control is still created and UI_Loaded is still queued.
            // The affected image is simply left empty.
            try
            {
                //取用 UI路徑
                var img = new BitmapImage();
                // BitmapImage properties such as CacheOption and UriSource only take effect when
                // they are set between BeginInit and EndInit. Decoding happens at EndInit.
                img.BeginInit();
                // OnLoad decodes the whole file during EndInit and then releases the stream, so
                // the image file on disk is not kept open while the panel is shown.
                img.CacheOption = BitmapCacheOption.OnLoad;

                // Chooses the device picture by platform skin. The Stealth platform gets the
                // variant file and any other platform gets the plain one. Both come from the same
                // folder under the Program Files (x86) special folder.
                if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumPlatform.Stealth)
                {
                    img.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Liberator", "liberator_stalker.png"));
                }
                else
                {
                    img.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Liberator", "liberator.png"));
                }
                img.EndInit();

                Liberator_Image.Source = img;

                // The rainbow picture is wrapped in an ImageBrush so it can fill the
                // LED_zone1_rainbow shape. SyncSettingtoUI shows that shape in place of zone 1's
                // outline path when zone 1 is in rainbow mode.
                ImageBrush ib = new ImageBrush();
                var img2 = new BitmapImage();
                img2.BeginInit();

                //取用 UI路徑
                img2.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Liberator", "liberator_rainbow.png"));
                img2.CacheOption = BitmapCacheOption.OnLoad;
                img2.EndInit();
                ib.ImageSource = img2;

                LED_zone1_rainbow.Fill = ib;
            }
            catch
            {

            }
            #endregion

            // Only queues work on the dispatcher. The real loading happens after the constructor
            // returns and the current dispatcher work has finished.
            UI_Loaded();
        }

        public void UI_Loaded()
        {
            // BeginInvoke returns at once. The lambda then runs on the UI thread, so fields
            // assigned after construction are already visible by the time it reads MainDeviceName.
            // The outer try logs any failure rather than letting it escape the dispatcher
            // callback.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Draws the basic view first with whatever index_style holds, which is 4 on
                    // first load. The saved style is read only afterwards, and checking its button
                    // can redraw the panel.
                    Load_Style_UI_Default();

                    // Raised before the saved button is checked. The Checked event that follows
                    // then takes the profile-replay branch in RadioButton_Style_Checked instead of
                    // re-initialising the zone combo boxes.
                    bLoadUI = true;

                    // Returns -1 when no part entry has this device name. In that case the method
                    // returns before reading the profile, and bLoadUI stays true.
                    int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);

                    // Device_Num counts from 1 and the suffix counts from 0. For example,
                    // Device_Num 3 yields MainDeviceName plus "_2".
                    MainDeviceName_Num = MainDeviceName + "_" + (Multimedia.Device_Liberator.Device_Num - 1).ToString();
                    int tmp_Int_StyleSelect = 4;
                    // Profile numbers start at 1, so 0 or below means no profile is loaded. The
                    // method leaves here without reading the INI file or checking any style
                    // button.
                    if (MainData.main_window.CurrentProfileIndex <= 0) return;

                    if (index < 0) return;

                    try
                    {
                        // The INI file name is built from the profile number, for example
                        // "Profile_2.cfg" for profile 2. How the path is resolved is left to
                        // Class_INI.
                        Class_INI AP = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");

                        // Both branches read the same StyleSelectIndex key with fallback "4". When
                        // CheckProfile returns true, the else branch also moves index to this
                        // unit's position in the profile's DeviceData list.
                        if (!MainData.main_window.profileFunction.CheckProfile(MainDeviceName_Num, false))
                        {
                            // int.Parse throws on a non-numeric stored value. The inner catch logs
                            // it and tmp_Int_StyleSelect keeps 4, so the button whose Uid is "4"
                            // is chosen.
                            tmp_Int_StyleSelect = int.Parse(AP.IniReadValue(MainDeviceName_Num, "StyleSelectIndex", "4"));
                        }                   
                        else
                        {
                            index = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(MainDeviceName_Num));
                            tmp_Int_StyleSelect = int.Parse(AP.IniReadValue(MainDeviceName_Num , "StyleSelectIndex", "4"));
                        }
                    }
                    catch (Exception ex)
                    {
                        MainData.LogMessage.WriteErrLog("UI_Loaded Liberator 1:" + ex.ToString());
                    }

                    // Matches the saved number against each style button's Uid as text. Setting
                    // IsChecked raises Checked, which runs RadioButton_Style_Checked
                    // synchronously. A button that is already checked raises nothing, which is why
                    // only an unchecked match is changed.
                    foreach (RadioButton btn in wrapPanel_RadioButton.Children.OfType<RadioButton>())
                    {
                        if (tmp_Int_StyleSelect.ToString() == btn.Uid)
                        {
                            if (btn.IsChecked == false)
                            {
                                btn.IsChecked = true;
                            }
                            break;
                        }
                    }

                    // Cleared after the synchronous Checked handler has finished. Later clicks by
                    // the user therefore take the combo-box branch for Customize.
                    bLoadUI = false;
                }
                catch (Exception ex)
                {
                    MainData.LogMessage.WriteErrLog("UI_Loaded Liberator 2:" + ex.ToString());
                }
            }
            ));
        } 

        /// <summary>
        /// Rebuilds Class_Liberator.List_Profile_Zone, the per-zone Customize model, from the
        /// current profile's INI file. If ledSetting has no colour list yet, it first gives it four
        /// alternating colours, because the advanced editor writes ColorRGB by index up to the
        /// fourth entry. Zone outlines are painted as each zone is read.
        /// </summary>
        public void Array_ColorBall_Advanced_Init()
        {
            if (Multimedia.Device_Liberator.ledSetting.ColorRGB == null)
            {
                Class_Liberator.ColorSetting C1_Setting = new Class_Liberator.ColorSetting() { R = 0, G = 255, B = 255 };//Cyan
                Class_Liberator.ColorSetting C2_Setting = new Class_Liberator.ColorSetting() { R = 255, G = 0, B = 255 };//Magenta
                Class_Liberator.ColorSetting C3_Setting = new Class_Liberator.ColorSetting() { R = 0, G = 255, B = 255 };//Cyan
                Class_Liberator.ColorSetting C4_Setting = new Class_Liberator.ColorSetting() { R = 255, G = 0, B = 255 };//Magenta

                Multimedia.Device_Liberator.ledSetting.ColorRGB = new List<Class_Liberator.ColorSetting>();
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(C1_Setting);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(C2_Setting);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(C3_Setting);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(C4_Setting);
            }

            // Only one INI file is opened, the one for the current profile. All three model slots
            // built below read the same keys from it.
            Class_INI AP = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");
            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
            // If the part entry is missing, List_Profile_Zone is neither cleared nor rebuilt and
            // keeps whatever it held before. The deep copies at the end are still attempted.
            if (index > -1 && index < MainData.List_PartItem.Count)
            {
                // Cleared before rebuilding so that repeated calls replace the three slots instead
                // of appending more. Later code indexes slots with CurrentProfileIndex minus 1.
                Class_Liberator.List_Profile_Zone.Clear();

                // Three passes give slots 0 to 2, which covers profile numbers 1 to 3 when indexed
                // by CurrentProfileIndex minus 1. Because every pass reads identical keys, the
                // slots start with equal content.
                for (int i = 0; i < 3; i++) //目前先取三個Profile, 最後兩個複製第一個profile, 使用舊的profile
                {
                    List<Class_Liberator.ZoneItem> List_ZoneItem = new List<Class_Liberator.ZoneItem>();

                    // One ZoneItem for each outline shape in Class_Liberator.List_Zone_Path. Zone
                    // position ii uses the INI key prefix "Zone" plus ii plus 1, so position 0
                    // reads "Zone1_…" keys.
                    for (int ii = 0; ii < Class_Liberator.List_Zone_Path.Count; ii++)
                    {
                        Class_Liberator.ZoneItem tmp_ZoneItem = new Class_Liberator.ZoneItem();
                        tmp_ZoneItem.Index = ii;
                        // Load_Advanced_Style_UI_Default tests ShowName against "Zone1" to decide
                        // whether the zone gets the rainbow choice. The text built here has to
                        // keep that form.
                        tmp_ZoneItem.ShowName = "Zone" + (ii + 1).ToString();

                        // The saved selection is compared as a string with the zone position. With
                        // the default "0", the first zone is selected and the others are not, and
                        // a stored "1" selects the second zone.
                        tmp_ZoneItem.IsSelected = AP.IniReadValue(MainDeviceName_Num, "Cust_Selected_Zone_Index", "0") == ii.ToString();
                        // StyleSelectedIndex indexes List_StyleItem below. A saved value other than
                        // Off at or above the style count makes the fill lookup at the end of the
                        // zone loop throw.
                        tmp_ZoneItem.StyleSelectedIndex = Convert.ToInt32(AP.IniReadValue(MainDeviceName_Num, "Zone" + (ii + 1).ToString() + "_StyleSelectedIndex", "0"));

                        if (index > -1)
                        {
                            // Holds Style.Count minus 2 entries, and entry j takes style j plus 1.
                            // Entries 0 to 3 are steady, breath, colour cycle and wave, which are
                            // the positions Load_Advanced_Style_UI_Default reads. For example, a
                            // Style.Count of 6 gives exactly those four entries.
                            List<Class_Liberator.StyleItem> List_StyleItem = new List<Class_Liberator.StyleItem>();

                            for (int j = 0; j < MainData.List_PartItem[index].Style.Count - 2; j++)
                            {
                                Class_Liberator.StyleItem tmp_ListItem = new Class_Liberator.StyleItem();
                                // These defaults apply to every entry, including any entry past
                                // the four handled cases. Such an entry keeps them and gets no
                                // colour list.
                                tmp_ListItem.Brightness = 3;
                                tmp_ListItem.LightSpeed = 6;

                                switch (j + 1)
                                {
                                    case 0:

                                        tmp_ListItem.Style = EnumStyle.Off;
                                        break;
                                    case 1:

                                        tmp_ListItem.Style = EnumStyle.NoAnimation;
                                        List<Class_Liberator.ColorBall_RGB> tmp_SteadyRGBSetting = new List<Class_Liberator.ColorBall_RGB>();
                                        // Steady keeps a single colour. Its key is "Zone" plus n
                                        // plus "_Steady_Cust_Color1", and its default is cyan with
                                        // the rainbow toggle on.
                                        tmp_SteadyRGBSetting.Add(new Class_Liberator.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = true });

                                        List<Class_Liberator.ColorBall_RGB> listSteady = new List<Class_Liberator.ColorBall_RGB>();
                                        for (int k = 0; k < tmp_SteadyRGBSetting.Count; k++)
                                        {
                                            // Stored values have the form "R,G,B,True" or
                                            // "R,G,B,False". The fallback is built from the
                                            // hard-coded entry, for example "0,255,255,True". A
                                            // component above 255 makes Convert.ToByte throw, and
                                            // fewer than four fields make the array index throw.
                                            // Neither is caught in this method, so the exception
                                            // reaches the caller.
                                            string[] strSteady = AP.IniReadValue(MainDeviceName_Num, "Zone" + (ii + 1).ToString() + "_Steady_Cust_Color" + (k + 1).ToString(), tmp_SteadyRGBSetting[k].R.ToString() + "," + tmp_SteadyRGBSetting[k].G.ToString() + "," + tmp_SteadyRGBSetting[k].B.ToString() + "," + (tmp_SteadyRGBSetting[k].ToggleButton ? "True" : "False").ToString()).Split(',');

                                            Class_Liberator.ColorBall_RGB tmp_ColorBallRGB = new Class_Liberator.ColorBall_RGB();
                                            tmp_ColorBallRGB.R = Convert.ToByte(strSteady[0]);
                                            tmp_ColorBallRGB.G = Convert.ToByte(strSteady[1]);
                                            tmp_ColorBallRGB.B = Convert.ToByte(strSteady[2]);
                                            // The comparison is exact and case-sensitive. Anything
                                            // other than "True", including "true", turns the
                                            // rainbow toggle off.
                                            tmp_ColorBallRGB.ToggleButton = (strSteady[3] == "True");

                                            listSteady.Add(tmp_ColorBallRGB);
                                        }

                                        tmp_ListItem.ColorBall_RGB = listSteady;

                                        tmp_ListItem.Brightness = 3;

                                        break;
                                    case 2:

                                        tmp_ListItem.Style = EnumStyle.Breath;

                                        List<Class_Liberator.ColorBall_RGB> tmp_BreathRGBSetting = new List<Class_Liberator.ColorBall_RGB>();
                                        // Default breath colours exist only for zones 1 and 2. A
                                        // third zone or beyond keeps an empty list, so no breath
                                        // key is read and its ColorBall_RGB is empty.
                                        switch (ii + 1)
                                        {
                                            case 1:
                                                tmp_BreathRGBSetting.Add(new Class_Liberator.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = true });
                                                tmp_BreathRGBSetting.Add(new Class_Liberator.ColorBall_RGB() { R = 255, G = 0, B = 255, ToggleButton = true });
                                                tmp_BreathRGBSetting.Add(new Class_Liberator.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = true });
                                                tmp_BreathRGBSetting.Add(new Class_Liberator.ColorBall_RGB() { R = 255, G = 0, B = 255, ToggleButton = true });
                                                break;
                                            case 2:
                                                tmp_BreathRGBSetting.Add(new Class_Liberator.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = true });
                                                tmp_BreathRGBSetting.Add(new Class_Liberator.ColorBall_RGB() { R = 255, G = 0, B = 255, ToggleButton = true });
                                                tmp_BreathRGBSetting.Add(new Class_Liberator.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = true });
                                                tmp_BreathRGBSetting.Add(new Class_Liberator.ColorBall_RGB() { R = 255, G = 0, B = 255, ToggleButton = true });
                                                break;
                                        }

                                        List<Class_Liberator.ColorBall_RGB> listBreath = new List<Class_Liberator.ColorBall_RGB>();
                                        // Reads four keys, "Zone" plus n plus
                                        // "_Breath_Cust_Color1" through "…4". Each key falls back
                                        // to the matching default, alternating cyan and magenta.
                                        for (int k = 0; k < tmp_BreathRGBSetting.Count; k++)
                                        {
                                            string[] strBreath = AP.IniReadValue(MainDeviceName_Num, "Zone" + (ii + 1).ToString() + "_Breath_Cust_Color" + (k + 1).ToString(), tmp_BreathRGBSetting[k].R.ToString() + "," + tmp_BreathRGBSetting[k].G.ToString() + "," + tmp_BreathRGBSetting[k].B.ToString() + "," + (tmp_BreathRGBSetting[k].ToggleButton ? "True" : "False").ToString()).Split(',');

                                            Class_Liberator.ColorBall_RGB tmp_ColorBallRGB = new Class_Liberator.ColorBall_RGB();
                                            tmp_ColorBallRGB.R = Convert.ToByte(strBreath[0]);
                                            tmp_ColorBallRGB.G = Convert.ToByte(strBreath[1]);
                                            tmp_ColorBallRGB.B = Convert.ToByte(strBreath[2]);
                                            tmp_ColorBallRGB.ToggleButton = (strBreath[3] == "True");

                                            listBreath.Add(tmp_ColorBallRGB);
                                        }

                                        tmp_ListItem.ColorBall_RGB = listBreath;

                                        tmp_ListItem.LightSpeed = 6;

                                        tmp_ListItem.Brightness = 3;

                                        break;
                                    case 3:

                                        tmp_ListItem.Style = EnumStyle.ColorCycle;

                                        List<Class_Liberator.ColorBall_RGB> tmp_ColorCycleRGBSetting = new List<Class_Liberator.ColorBall_RGB>();
                                        // The colour cycle defaults are ordered cyan, cyan,
                                        // magenta, magenta, which differs from breath's
                                        // alternating order. The same four-field parse and the
                                        // same exceptions apply as for breath.
                                        tmp_ColorCycleRGBSetting.Add(new Class_Liberator.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = true });
                                        tmp_ColorCycleRGBSetting.Add(new Class_Liberator.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = true });
                                        tmp_ColorCycleRGBSetting.Add(new Class_Liberator.ColorBall_RGB() { R = 255, G = 0, B = 255, ToggleButton = true });
                                        tmp_ColorCycleRGBSetting.Add(new Class_Liberator.ColorBall_RGB() { R = 255, G = 0, B = 255, ToggleButton = true });

                                        List<Class_Liberator.ColorBall_RGB> listColorCycle = new List<Class_Liberator.ColorBall_RGB>();
                                        for (int k = 0; k < tmp_ColorCycleRGBSetting.Count; k++)
                                        {
                                            // ColorCycle colours are read from the
                                            // MainDeviceName_Num section, like the other styles.
                                            string[] strColorCycle = AP.IniReadValue(MainDeviceName_Num, "Zone" + (ii + 1).ToString() + "_ColorCycle_Cust_Color" + (k + 1).ToString(), tmp_ColorCycleRGBSetting[k].R.ToString() + "," + tmp_ColorCycleRGBSetting[k].G.ToString() + "," + tmp_ColorCycleRGBSetting[k].B.ToString() + "," + (tmp_ColorCycleRGBSetting[k].ToggleButton ? "True" : "False").ToString()).Split(',');

                                            Class_Liberator.ColorBall_RGB tmp_ColorBallRGB = new Class_Liberator.ColorBall_RGB();
                                            tmp_ColorBallRGB.R = Convert.ToByte(strColorCycle[0]);
                                            tmp_ColorBallRGB.G = Convert.ToByte(strColorCycle[1]);
                                            tmp_ColorBallRGB.B = Convert.ToByte(strColorCycle[2]);
                                            tmp_ColorBallRGB.ToggleButton = (strColorCycle[3] == "True");

                                            listColorCycle.Add(tmp_ColorBallRGB);
                                        }

                                        tmp_ListItem.ColorBall_RGB = listColorCycle;

                                        tmp_ListItem.LightSpeed = 6;

                                        tmp_ListItem.Brightness = 3;

                                        break;
                                    case 4:

                                        tmp_ListItem.Style = EnumStyle.Wave;

                                        List<Class_Liberator.ColorBall_RGB> tmp_WaveRGBSetting = new List<Class_Liberator.ColorBall_RGB>();
                                        // Wave uses the same default order as colour cycle and
                                        // reads "Zone" plus n plus "_Wave_Cust_Color1" through
                                        // "…4".
                                        tmp_WaveRGBSetting.Add(new Class_Liberator.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = true });
                                        tmp_WaveRGBSetting.Add(new Class_Liberator.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = true });
                                        tmp_WaveRGBSetting.Add(new Class_Liberator.ColorBall_RGB() { R = 255, G = 0, B = 255, ToggleButton = true });
                                        tmp_WaveRGBSetting.Add(new Class_Liberator.ColorBall_RGB() { R = 255, G = 0, B = 255, ToggleButton = true });

                                        List<Class_Liberator.ColorBall_RGB> listWave = new List<Class_Liberator.ColorBall_RGB>();
                                        for (int k = 0; k < tmp_WaveRGBSetting.Count; k++)
                                        {
                                            string[] strWave = AP.IniReadValue(MainDeviceName_Num, "Zone" + (ii + 1).ToString() + "_Wave_Cust_Color" + (k + 1).ToString(), tmp_WaveRGBSetting[k].R.ToString() + "," + tmp_WaveRGBSetting[k].G.ToString() + "," + tmp_WaveRGBSetting[k].B.ToString() + "," + (tmp_WaveRGBSetting[k].ToggleButton ? "True" : "False").ToString()).Split(',');

                                            Class_Liberator.ColorBall_RGB tmp_ColorBallRGB = new Class_Liberator.ColorBall_RGB();
                                            tmp_ColorBallRGB.R = Convert.ToByte(strWave[0]);
                                            tmp_ColorBallRGB.G = Convert.ToByte(strWave[1]);
                                            tmp_ColorBallRGB.B = Convert.ToByte(strWave[2]);
                                            tmp_ColorBallRGB.ToggleButton = (strWave[3] == "True");

                                            listWave.Add(tmp_ColorBallRGB);
                                        }

                                        tmp_ListItem.ColorBall_RGB = listWave;

                                        tmp_ListItem.LightSpeed = 6;

                                        tmp_ListItem.Brightness = 3;

                                        // The wave direction is not read from the INI file and
                                        // starts at 1. The advanced editor later matches this
                                        // value against the Tag of its direction radio buttons.
                                        tmp_ListItem.Direction = 1;

                                        break;
                                }

                                List_StyleItem.Add(tmp_ListItem);
                            }

                            tmp_ZoneItem.List_StyleItem = List_StyleItem;
                        }

                        List_ZoneItem.Add(tmp_ZoneItem);

                        // The zone outline is painted with the first colour of the selected style,
                        // at alpha 102 of 255, which is about 40 % opacity. This needs at least
                        // one colour in that style item. Off has no style item and is drawn fully
                        // transparent.
                        if (tmp_ZoneItem.StyleSelectedIndex == (int)Class_Liberator.LED_Style.Off)
                            Class_Liberator.List_Zone_Path[ii].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        else
                            Class_Liberator.List_Zone_Path[ii].Fill = new SolidColorBrush(Color.FromArgb(102, tmp_ZoneItem.List_StyleItem[tmp_ZoneItem.StyleSelectedIndex].ColorBall_RGB[0].R,
                                                       tmp_ZoneItem.List_StyleItem[tmp_ZoneItem.StyleSelectedIndex].ColorBall_RGB[0].G,
                                                       tmp_ZoneItem.List_StyleItem[tmp_ZoneItem.StyleSelectedIndex].ColorBall_RGB[0].B));
                        // Stroke colour is set, but a thickness of 0 keeps the outline from being
                        // drawn. SyncSettingtoUI applies the same pair.
                        Class_Liberator.List_Zone_Path[ii].Stroke = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                        Class_Liberator.List_Zone_Path[ii].StrokeThickness = 0;
                    }

                    // One slot is added per outer pass, so after a successful run
                    // List_Profile_Zone holds exactly three slots.
                    Class_Liberator.List_Profile_Zone.Add(List_ZoneItem);
                }
            }

            // Made only while List_Profile1 is null, so only the first call fills these two
            // copies. Later calls rebuild List_Profile_Zone but leave List_Profile1 and
            // List_Profile2 as they were.
            if (Class_Liberator.List_Profile1 == null)
            {
                Class_Liberator.List_Profile1 = new List<List<Class_Liberator.ZoneItem>>();
                Class_Liberator.List_Profile2 = new List<List<Class_Liberator.ZoneItem>>();
                Class_Liberator.List_Profile1 = Class_Liberator.DeepCopy(Class_Liberator.List_Profile_Zone);
                Class_Liberator.List_Profile2 = Class_Liberator.DeepCopy(Class_Liberator.List_Profile_Zone);
            }
        }

        /// <summary>
        /// Sets up the basic (non-Customize) view on the main window and reloads the unit's
        /// lighting values. Values come from factory defaults when CheckProfile_noLoadProfile
        /// returns false, and otherwise from the part entry. The style switch then shows only the
        /// controls that style uses and colours the colour balls. Finally it stores everything in
        /// the shared ledSetting and sends it as a registry preview. Customize only shows the
        /// introduction and repaints the zones.
        /// </summary>
        public void Load_Style_UI_Default()
        {
            #region UI 取值

            // Placeholder colours. Both profile branches below overwrite all six bytes before any
            // of them is used.
            byte Red_B = 255;
            byte Green_B = 0;
            byte Blue_B = 0;

            byte Red_G = 255;
            byte Green_G = 0;
            byte Blue_G = 0;

            byte direction = 0;
            bool RGBToggle = false;

            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
            // Steps from the first matching part entry to this unit's entry, which the code
            // expects to follow it. For example, FindIndex 4 with Device_Num 2 gives 5. When no
            // entry matches and Device_Num is 1, the result is -2 and indexing List_PartItem
            // throws.
            index += Multimedia.Device_Liberator.Device_Num - 1;

            int lightspeed_index = 2;
            int lightspeed = 4;
            int brightness = 5;
            #endregion

            // Puts the main window into a known basic state: shows the basic per-key grid and
            // hides the unrelated panels. Each style case below then turns back on only the grids
            // it needs.
            MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
            MainData.main_window.tbLED.Visibility = Visibility.Hidden;
            MainData.main_window.Border_tbDevice.Visibility = Visibility.Hidden;
            MainData.main_window.rectMainStyleLine.Visibility = Visibility.Hidden;
            MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Hidden;
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Hidden;
            MainData.main_window.ColorPalette.Visibility = Visibility.Hidden;
            MainData.main_window.tbFavoriteColor.Visibility = Visibility.Hidden;
            MainData.main_window.canFavoriteColors.Visibility = Visibility.Hidden;

            MainData.main_window.Canvas_DevicePanel.Visibility = Visibility.Hidden;
            MainData.main_window.Customize_Tip.Visibility = Visibility.Hidden;

            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Visible;
            MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Hidden;
            MainData.main_window.tbxLEDStyle.Visibility = Visibility.Hidden;

            MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Hidden;

            wrapPanel_Zone_SelectArea.Visibility = Visibility.Hidden;
            wrapPanel_Zone_ComboBox.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Hidden;
            MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
            MainData.main_window.Grid_Brightness.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Hidden;
            MainData.main_window.TextBlock_PerKey_Basic_LightSpeed.Text = TryFindResource("StringLabelLIGHTSPEED") as string;
            MainData.main_window.Grid_Direction.Visibility = Visibility.Hidden;
            // Both colour-mode buttons are unchecked first. Only the one matching RGBToggle is
            // checked again, so stale state from the previous style is not left behind.
            MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
            MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;
            MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Hidden;
            // The colour radio buttons, rainbow image and colour checkboxes are shared main-window
            // elements. A WPF element can have only one parent, so both panels are emptied before
            // a case re-adds them to WrapPanel_ColorSetting.
            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();
            // The basic scroll area is shown and the advanced zone layout hidden.
            // Load_Advanced_Style_UI_Default swaps these two.
            scrollViewer.Visibility = Visibility.Visible;
            Border_Advanced_LayoutRoot.Visibility = Visibility.Hidden;

            // Checked before the saved style is read. A Customize selection therefore only shows
            // the introduction and repaints the zone outlines, with no profile write and no
            // registry preview.
            if (index_style == (int)Class_Liberator.enum_Style.Customize)
            {
                MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Hidden;
                MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Visible;
                SyncSettingtoUI();
                return;
            }

            int index_RGB = 0;

            string ledString = "";

            // A false result is treated as "no saved data for this unit". The factory values are
            // written into the part entry and the registry, and the profile is saved. The true
            // branch reads those same part-entry fields back.
            if (MainData.main_window.profileFunction.CheckProfile_noLoadProfile(MainDeviceName_Num) == false)
            {
                RGBToggle = true;
                lightspeed = 6;
                brightness = 3;
                Red_B = 0;
                Green_B = 255;
                Blue_B = 255;
                Red_G = 255;
                Green_G = 0;
                Blue_G = 255;
                direction = 1;
                // Replaces the shared settings object, so any previous colours, direction or zone
                // data in ledSetting are discarded.
                Multimedia.Device_Liberator.ledSetting = new Class_Liberator.LedSettingData();

                Class_Liberator.ColorSetting C1_Setting = new Class_Liberator.ColorSetting() { R = Red_B, G = Green_B, B = Blue_B };//Cyan
                Class_Liberator.ColorSetting C2_Setting = new Class_Liberator.ColorSetting() { R = Red_G, G = Green_G, B = Blue_G };//Magenta
                Class_Liberator.ColorSetting C3_Setting = new Class_Liberator.ColorSetting() { R = 0, G = 255, B = 255 };//Cyan
                Class_Liberator.ColorSetting C4_Setting = new Class_Liberator.ColorSetting() { R = 255, G = 0, B = 255 };//Magenta

                Multimedia.Device_Liberator.ledSetting.ColorRGB = new List<Class_Liberator.ColorSetting>();
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(C1_Setting);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(C2_Setting);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(C3_Setting);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(C4_Setting);

                MainData.List_PartItem[index].StyleSelectIndex = index_style;
                // Six bytes hold two colours, the first in bytes 0 to 2 and the second in bytes 3
                // to 5. The else branch reads them back in the same layout.
                MainData.List_PartItem[index].RGBValue = new byte[6];
                MainData.List_PartItem[index].RGBValue[0] = Multimedia.Device_Liberator.ledSetting.ColorRGB[0].R;
                MainData.List_PartItem[index].RGBValue[1] = Multimedia.Device_Liberator.ledSetting.ColorRGB[0].G;
                MainData.List_PartItem[index].RGBValue[2] = Multimedia.Device_Liberator.ledSetting.ColorRGB[0].B;
                MainData.List_PartItem[index].RGBValue[3] = Multimedia.Device_Liberator.ledSetting.ColorRGB[1].R;
                MainData.List_PartItem[index].RGBValue[4] = Multimedia.Device_Liberator.ledSetting.ColorRGB[1].G;
                MainData.List_PartItem[index].RGBValue[5] = Multimedia.Device_Liberator.ledSetting.ColorRGB[1].B;
                // These copy the factory values set in the locals above.
                MainData.List_PartItem[index].Brightness[1] = brightness;
                // Slot 1 of the Speed and Brightness arrays holds this panel's values. The else
                // branch reads the same slot.
                MainData.List_PartItem[index].Speed[1] = lightspeed;
                MainData.List_PartItem[index].RGBMode = RGBToggle;
                // Only the direction and the second colour go to these registry values. The first
                // colour is kept in the part entry and the profile.
                MainData.SetRegKey("LED", "Liberator DIRECTION", direction.ToString(), RegistryValueKind.String);

                MainData.SetRegKey("LED", "Liberator R2", MainData.List_PartItem[index].RGBValue[3].ToString(), RegistryValueKind.String);
                MainData.SetRegKey("LED", "Liberator G2", MainData.List_PartItem[index].RGBValue[4].ToString(), RegistryValueKind.String);
                MainData.SetRegKey("LED", "Liberator B2", MainData.List_PartItem[index].RGBValue[5].ToString(), RegistryValueKind.String);

                // Saves the profile after the part entry is filled. The next
                // CheckProfile_noLoadProfile call can then find data for this unit.
                MainData.main_window.profileFunction.SaveProfile(MainData.main_window.CurrentProfileIndex, false);
            }                
            else
            {
                RGBToggle = MainData.List_PartItem[index].RGBMode;
                lightspeed = MainData.List_PartItem[index].Speed[1];
                brightness = MainData.List_PartItem[index].Brightness[1];
                Red_B = MainData.List_PartItem[index].RGBValue[0];
                Green_B = MainData.List_PartItem[index].RGBValue[1];
                Blue_B = MainData.List_PartItem[index].RGBValue[2];
                // A short RGBValue array is allowed. Below four bytes the second colour falls back
                // to magenta, while four or more bytes are read through byte 5.
                if (MainData.List_PartItem[index].RGBValue.Length < 4)
                {
                    Red_G = 255;
                    Green_G = 0;
                    Blue_G = 255;
                }
                else
                {
                    Red_G = MainData.List_PartItem[index].RGBValue[3];
                    Green_G = MainData.List_PartItem[index].RGBValue[4];
                    Blue_G = MainData.List_PartItem[index].RGBValue[5];
                }

                // The direction is taken from the existing ledSetting, not from the part entry, so
                // it keeps the value the last preview used.
                direction = (byte)Multimedia.Device_Liberator.ledSetting.direction;
                // Replaces index_style with the stored style, so the switch below follows
                // StyleSelectIndex rather than the value index_style had on entry. This is also
                // how a stored Customize reaches the Customize case after the early check above
                // has passed.
                index_style = MainData.List_PartItem[index].StyleSelectIndex;

                Class_Liberator.ColorSetting C1_Setting = new Class_Liberator.ColorSetting() { R = Red_B, G = Green_B, B = Blue_B };
                Class_Liberator.ColorSetting C2_Setting = new Class_Liberator.ColorSetting() { R = Red_G, G = Green_G, B = Blue_G };
                // In this branch the third and fourth colours are red and blue. These two entries
                // are only placeholders so that ColorRGB keeps four slots.
                Class_Liberator.ColorSetting C3_Setting = new Class_Liberator.ColorSetting() { R = 255, G = 0, B = 0 };//Red
                Class_Liberator.ColorSetting C4_Setting = new Class_Liberator.ColorSetting() { R = 0, G = 0, B = 255 };//Blue

                Multimedia.Device_Liberator.ledSetting.ColorRGB = new List<Class_Liberator.ColorSetting>();
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(C1_Setting);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(C2_Setting);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(C3_Setting);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(C4_Setting);

                Multimedia.Device_Liberator.ledSetting.ColorRGB = new List<Class_Liberator.ColorSetting>();
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(C1_Setting);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(C2_Setting);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(C3_Setting);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(C4_Setting);

            }

            // Counts the colour checkboxes visited inside a case. The Breathing, Wave and Colour
            // Cycle cases read ColorRGB at this position.
            index_RGB = 0;

            switch (index_style)
            {
                // Steady shows brightness and a single colour ball. In rainbow mode the ball is
                // drawn at alpha 51 of 255, about 20 % opacity, with the disabled style. In
                // customized mode it is opaque and editable.
                case (int)Class_Liberator.enum_Style.Steady:

                    //亮度
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                    //顏色選擇
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                    int tmp_Int_SteadyRadionButtonCheckedIndex = 0;

                    if (RGBToggle == true)
                        tmp_Int_SteadyRadionButtonCheckedIndex = (int)Enum_RadioButton_ColorSetting.Rainbow;
                    else
                        tmp_Int_SteadyRadionButtonCheckedIndex = (int)Enum_RadioButton_ColorSetting.Customized;

                    // Only the colour-mode button whose Tag equals the chosen mode is checked. The
                    // checkbox colouring runs inside that match, so it happens once.
                    foreach (RadioButton btn in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(btn.Tag) == tmp_Int_SteadyRadionButtonCheckedIndex)
                        {
                            btn.IsChecked = true;

                            foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                if (Convert.ToInt32(btn.Tag) == (int)Enum_RadioButton_ColorSetting.Rainbow)
                                {
                                    if (index_RGB == 0)
                                    {
                                        // Steady has one checkbox, so index_RGB is 0 here and the
                                        // ball shows the first colour from the locals set above.
                                        checkbox.Background = new SolidColorBrush(Color.FromArgb(51, Red_B, Green_B, Blue_B));
                                        checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    else
                                    {
                                        Red_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB - 1].R;
                                        Green_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB - 1].G;
                                        Blue_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB - 1].B;
                                        checkbox.Background = new SolidColorBrush(Color.FromArgb(255, Red_B, Green_B, Blue_B));
                                        checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                }
                                else
                                {
                                    if (index_RGB == 0)
                                    {
                                        checkbox.Background = new SolidColorBrush(Color.FromArgb(255, Red_B, Green_B, Blue_B));
                                        checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    else
                                    {
                                        Red_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB - 1].R;
                                        Green_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB - 1].G;
                                        Blue_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB - 1].B;
                                        checkbox.Background = new SolidColorBrush(Color.FromArgb(51, Red_B, Green_B, Blue_B));
                                        checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }


                                index_RGB++;
                            }
                        }
                    }

                    //Brightness //Slider設定
                    MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
                    MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 5;
                    MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(brightness);
                    break;
                // Breathing adds light speed and a second colour ball. Ball 0 takes ColorRGB[0]
                // and ball 1 takes ColorRGB[1], each dimmed to alpha 51 in rainbow mode.
                case (int)Class_Liberator.enum_Style.Breathing:

                    //閃爍速度
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;

                    //亮度
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                    //顏色選擇
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                    int tmp_Int_BreathRadionButtonCheckedIndex = 0;

                    if (RGBToggle == true)
                        tmp_Int_BreathRadionButtonCheckedIndex = (int)Enum_RadioButton_ColorSetting.Rainbow;
                    else
                        tmp_Int_BreathRadionButtonCheckedIndex = (int)Enum_RadioButton_ColorSetting.Customized;

                    foreach (RadioButton btn in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(btn.Tag) == tmp_Int_BreathRadionButtonCheckedIndex)
                        {
                            btn.IsChecked = true;

                            foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                if (Convert.ToInt32(btn.Tag) == (int)Enum_RadioButton_ColorSetting.Rainbow)
                                {
                                    if (index_RGB == 0)
                                    {
                                        Red_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].R;
                                        Green_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].G;
                                        Blue_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].B;
                                        checkbox.Background = new SolidColorBrush(Color.FromArgb(51, Red_B, Green_B, Blue_B));
                                        checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    else if (index_RGB == 1)
                                    {
                                        Red_G = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].R;
                                        Green_G = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].G;
                                        Blue_G = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].B;
                                        checkbox.Background = new SolidColorBrush(Color.FromArgb(51, Red_G, Green_G, Blue_G));
                                        checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                }
                                else
                                {
                                    if (index_RGB == 0)
                                    {
                                        Red_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].R;
                                        Green_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].G;
                                        Blue_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].B;
                                        checkbox.Background = new SolidColorBrush(Color.FromArgb(255, Red_B, Green_B, Blue_B));
                                        checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    else if (index_RGB == 1)
                                    {
                                        Red_G = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].R;
                                        Green_G = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].G;
                                        Blue_G = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].B;
                                        checkbox.Background = new SolidColorBrush(Color.FromArgb(255, Red_G, Green_G, Blue_G));
                                        checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }


                                index_RGB++;
                            }
                        }
                    }

                    //LightSpeed
                    lightspeed_index = 0;
                    // Maps the stored speed to the Uid of a speed button: 8 gives 0, 6 gives 1 and
                    // 4 gives 2. Any other value keeps 0. The factory speed of 6 therefore checks
                    // the button with Uid "1".
                    switch (lightspeed)
                    {
                        case 4:
                            lightspeed_index = 2;
                            break;
                        case 6:
                            lightspeed_index = 1;
                            break;
                        case 8:
                            lightspeed_index = 0;
                            break;
                    }

                    // Stops at the first button whose numeric Uid matches. A non-numeric Uid makes
                    // Convert.ToInt32 throw, and nothing in this method catches it.
                    foreach (RadioButton btn in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(btn.Uid) == lightspeed_index)
                        {
                            btn.IsChecked = true;
                            break;
                        }
                    }

                    //Brightness //Slider設定
                    MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
                    MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 5;
                    MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(brightness);

                    break;

                // Wave has the same controls as Breathing plus direction. Of the direction
                // buttons, only clockwise and counter-clockwise are made visible.
                case (int)Class_Liberator.enum_Style.Wave:

                    //閃爍速度
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;

                    //亮度
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                    //方向
                    MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                    MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Visible;
                    MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Visible;

                    //顏色選擇
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                    int tmp_Int_WaveRadionButtonCheckedIndex = 0;

                    if (RGBToggle == true)
                        tmp_Int_WaveRadionButtonCheckedIndex = (int)Enum_RadioButton_ColorSetting.Rainbow;
                    else
                        tmp_Int_WaveRadionButtonCheckedIndex = (int)Enum_RadioButton_ColorSetting.Customized;

                    foreach (RadioButton btn in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(btn.Tag) == tmp_Int_WaveRadionButtonCheckedIndex)
                        {
                            btn.IsChecked = true;

                            foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                if (Convert.ToInt32(btn.Tag) == (int)Enum_RadioButton_ColorSetting.Rainbow)
                                {
                                    if (index_RGB == 0)
                                    {
                                        Red_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].R;
                                        Green_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].G;
                                        Blue_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].B;
                                        checkbox.Background = new SolidColorBrush(Color.FromArgb(51, Red_B, Green_B, Blue_B));
                                        checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    else if (index_RGB == 1)
                                    {
                                        Red_G = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].R;
                                        Green_G = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].G;
                                        Blue_G = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].B;
                                        checkbox.Background = new SolidColorBrush(Color.FromArgb(51, Red_G, Green_G, Blue_G));
                                        checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                }
                                else
                                {
                                    if (index_RGB == 0)
                                    {
                                        Red_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].R;
                                        Green_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].G;
                                        Blue_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].B;
                                        checkbox.Background = new SolidColorBrush(Color.FromArgb(255, Red_B, Green_B, Blue_B));
                                        checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    else if (index_RGB == 1)
                                    {
                                        Red_G = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].R;
                                        Green_G = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].G;
                                        Blue_G = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].B;
                                        checkbox.Background = new SolidColorBrush(Color.FromArgb(255, Red_G, Green_G, Blue_G));
                                        checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }


                                index_RGB++;
                            }
                        }
                    }

                    //LightSpeed
                    lightspeed_index = 0;
                    switch (lightspeed)
                    {
                        case 4:
                            lightspeed_index = 2;
                            break;
                        case 6:
                            lightspeed_index = 1;
                            break;
                        case 8:
                            lightspeed_index = 0;
                            break;
                    }

                    foreach (RadioButton btn in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(btn.Uid) == lightspeed_index)
                        {
                            btn.IsChecked = true;
                            break;
                        }
                    }

                    //Brightness //Slider設定
                    MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
                    MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 5;
                    MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(brightness);

                    //Direction
                    int tmp_Int_DirectionUid = 0;

                    // Direction 1 checks the button with Uid 5 and any other value checks Uid 4.
                    // The factory direction of 1 therefore picks Uid 5. This loop has no break, so
                    // every button with that Uid is checked.
                    if (direction == 1)
                        tmp_Int_DirectionUid = 5;
                    else
                        tmp_Int_DirectionUid = 4;

                    foreach (RadioButton btn in MainData.main_window.WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(btn.Uid) == tmp_Int_DirectionUid)
                        {
                            btn.IsChecked = true;
                        }
                    }

                    break;

                // Colour Cycle fills the same two balls from ColorRGB[0] and ColorRGB[1] and uses
                // the same speed mapping as Breathing, but has no direction control.
                case (int)Class_Liberator.enum_Style.ColorCycle:

                    //閃爍速度
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;

                    //亮度
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                    //顏色選擇
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);

                    int tmp_Int_ColorCycleRadionButtonCheckedIndex = 0;

                    if (RGBToggle == true)
                        tmp_Int_ColorCycleRadionButtonCheckedIndex = (int)Enum_RadioButton_ColorSetting.Rainbow;
                    else
                        tmp_Int_ColorCycleRadionButtonCheckedIndex = (int)Enum_RadioButton_ColorSetting.Customized;

                    foreach (RadioButton btn in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(btn.Tag) == tmp_Int_ColorCycleRadionButtonCheckedIndex)
                        {
                            btn.IsChecked = true;

                            foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                if (Convert.ToInt32(btn.Tag) == (int)Enum_RadioButton_ColorSetting.Rainbow)
                                {
                                    if (index_RGB == 0)
                                    {
                                        Red_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].R;
                                        Green_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].G;
                                        Blue_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].B;
                                        checkbox.Background = new SolidColorBrush(Color.FromArgb(51, Red_B, Green_B, Blue_B));
                                        checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    else if (index_RGB == 1)
                                    {
                                        Red_G = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].R;
                                        Green_G = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].G;
                                        Blue_G = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].B;
                                        checkbox.Background = new SolidColorBrush(Color.FromArgb(51, Red_G, Green_G, Blue_G));
                                        checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                }
                                else
                                {
                                    if (index_RGB == 0)
                                    {
                                        Red_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].R;
                                        Green_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].G;
                                        Blue_B = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].B;
                                        checkbox.Background = new SolidColorBrush(Color.FromArgb(255, Red_B, Green_B, Blue_B));
                                        checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    else if (index_RGB == 1)
                                    {
                                        Red_G = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].R;
                                        Green_G = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].G;
                                        Blue_G = Multimedia.Device_Liberator.ledSetting.ColorRGB[index_RGB].B;
                                        checkbox.Background = new SolidColorBrush(Color.FromArgb(255, Red_G, Green_G, Blue_G));
                                        checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }


                                index_RGB++;
                            }
                        }
                    }

                    //LightSpeed
                    lightspeed_index = 0;
                    switch (lightspeed)
                    {
                        case 4:
                            lightspeed_index = 2;
                            break;
                        case 6:
                            lightspeed_index = 1;
                            break;
                        case 8:
                            lightspeed_index = 0;
                            break;
                    }

                    foreach (RadioButton btn in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(btn.Uid) == lightspeed_index)
                        {
                            btn.IsChecked = true;
                            break;
                        }
                    }

                    //Brightness //Slider設定
                    MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
                    MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 5;
                    MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(brightness);
                    break;

                // Reached only when the stored style read from the part entry is Customize. It
                // ends like the early check: the introduction is shown, the zones are repainted,
                // and no preview is sent.
                case (int)Class_Liberator.enum_Style.Customize:

                    MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Hidden;
                    MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Visible;
                    SyncSettingtoUI();
                    return;

                // Off hides the whole colour area but still falls through, so the Off setting is
                // stored and sent as a preview.
                case (int)Class_Liberator.enum_Style.Off:

                    MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Hidden;

                    break;
            }

            //存Registry              

            Multimedia.Device_Liberator.ledSetting.brightness = brightness;
            // Copies the locals into the shared settings object just before it is serialised. Only
            // the serialised ledSetting, not the on-screen controls, is what gets sent.
            Multimedia.Device_Liberator.ledSetting.RGBToggle = RGBToggle;
            Multimedia.Device_Liberator.ledSetting.style = index_style;
            Multimedia.Device_Liberator.ledSetting.speed = lightspeed;
            Multimedia.Device_Liberator.ledSetting.direction = direction;
            Multimedia.Device_Liberator.ledSetting.DeviceNum = Multimedia.Device_Liberator.Device_Num;

            ledString = "";
            ledString = EX_JSON.JSONSerializer<Class_Liberator.LedSettingData>(Multimedia.Device_Liberator.ledSetting);

            // Clearing ML_CMD first and setting it again only after ML_DATA is written means the
            // preview command is placed after its data. The 10 ms sleep between them blocks the UI
            // thread.
            MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
            Thread.Sleep(10);
            MainData.SetRegKey("LED", "ML_DATA", ledString, RegistryValueKind.String);
            MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_VID_0DB0&PID_40C1", RegistryValueKind.String);

            // Repaints the zone outlines from the Customize model for the current profile slot,
            // even though a basic style is shown.
            SyncSettingtoUI();
        }

        /// <summary>
        /// Sets up the advanced Customize editor for the first selected zone in the current profile
        /// slot. It shows the controls that zone's style needs and copies the zone's colours into
        /// ledSetting.ColorRGB. ledSetting.style is set to Customize. It sends nothing itself, so
        /// ComboBox_Style_ZoneArea_Changed serialises and sends after calling it.
        /// </summary>
        public void Load_Advanced_Style_UI_Default()
        {
            if (MainData.main_window.CurrentProfileIndex <= 0) return;

            #region UI 取值

            byte Red_B = 255;
            byte Green_B = 0;
            byte Blue_B = 0;

            byte direction = 0;
            bool RGBToggle = false;

            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);

            int lightspeed = 4;

            int brightness = 5;
            // A shared running index into both the zone's colour list and ledSetting.ColorRGB. It
            // starts at 0 and each colour checkbox filled advances it by one. With four checkboxes
            // it ends at 4, which needs four ColorRGB entries.
            MainData.main_window.ColorBall_Count = 0;
            #endregion

            MainData.main_window.tbLED.Visibility = Visibility.Hidden;
            MainData.main_window.Border_tbDevice.Visibility = Visibility.Hidden;
            MainData.main_window.rectMainStyleLine.Visibility = Visibility.Hidden;
            MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Hidden;
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Hidden;
            MainData.main_window.ColorPalette.Visibility = Visibility.Hidden;
            MainData.main_window.tbFavoriteColor.Visibility = Visibility.Hidden;
            MainData.main_window.canFavoriteColors.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_DevicePanel.Visibility = Visibility.Hidden;
            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Visible;
            MainData.main_window.tbxLEDStyle.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Hidden;

            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Visible;
            // Moves the advanced grid up by 123 units once it is visible. Load_Style_UI_Default
            // does not reset this margin.
            MainData.main_window.grid_PerKeySetting_Advanced.Margin = new Thickness(0, -123, 0, 0);
            MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Hidden;

            MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Hidden;

            MainData.main_window.Canvas_PerKey_Advanced_WaveMode.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_PerKey_Advanced_WaveDirection.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_PerKey_Advanced_Center.Visibility = Visibility.Hidden;

            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Visible;
            MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Visible;
            MainData.main_window.TextBlock_ColorSetting_Advanced_TriggerColor.Visibility = Visibility.Hidden;
            MainData.main_window.TextBlock_ColorSetting_Advanced_BackgroundColor.Visibility = Visibility.Hidden;

            MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Hidden;

            MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);

            MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_Direction_Advanced.Visibility = Visibility.Hidden;

            MainData.main_window.Grid_Direction_Advanced_Wave_UserControl.Visibility = Visibility.Hidden;

            // The opposite of the basic view: the basic scroll area is hidden and the advanced
            // zone layout, zone selectors and zone combos are shown.
            scrollViewer.Visibility = Visibility.Hidden;
            Border_Advanced_LayoutRoot.Visibility = Visibility.Visible;

            wrapPanel_Zone_SelectArea.Visibility = Visibility.Visible;
            wrapPanel_Zone_ComboBox.Visibility = Visibility.Visible;
            // Both colour panels are emptied first because the same shared controls are re-added
            // to WrapPanel_ColorSetting_Advanced below, and a WPF element can have only one
            // parent.
            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();
            //計算選中的Zone
            for (int i = 0; i < Class_Liberator.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1].Count; i++)
            {
                // Slots are indexed by CurrentProfileIndex minus 1, so profile 1 uses slot 0. The
                // early return above keeps this index from going negative.
                Class_Liberator.ZoneItem tmp_ZoneItem = Class_Liberator.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i];
                // Only a selected zone configures the editor. The break after the switch stops at
                // the first one, so any later selected zone is ignored.
                if (tmp_ZoneItem.IsSelected)
                {
                    //取出Style決定UI
                    switch (tmp_ZoneItem.StyleSelectedIndex)
                    {
                        // Steady stores its style in Customize_style and shows brightness. Zone 1
                        // gets the rainbow/custom choice with one ball. Any other zone gets one
                        // plain ball, and its rainbow toggle is forced off in the model.
                        case (int)Class_Liberator.LED_Style.Steady:

                            Multimedia.Device_Liberator.ledSetting.Customize_style = (int)Class_Liberator.enum_Style.Steady;

                            //亮度
                            MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;

                            //顏色選擇
                            if (tmp_ZoneItem.ShowName == "Zone1")
                            {
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                                // The rainbow mode is taken from the first colour of the zone's
                                // steady entry, since ColorBall_Count is still 0 here.
                                RGBToggle = tmp_ZoneItem.List_StyleItem[(int)Class_Liberator.LED_Style.Steady].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
                                int tmp_Int_RadionButtonCheckedIndex = 0;

                                if (RGBToggle == true)
                                    tmp_Int_RadionButtonCheckedIndex = (int)Enum_RadioButton_ColorSetting.Rainbow;                                
                                else
                                    tmp_Int_RadionButtonCheckedIndex = (int)Enum_RadioButton_ColorSetting.Customized;

                                foreach (RadioButton btn in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                                {
                                    if (Convert.ToInt32(btn.Tag) == tmp_Int_RadionButtonCheckedIndex)
                                    {
                                        btn.IsChecked = true;

                                        //图标及颜色
                                        foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                        {
                                            // Reads the zone's steady entry at position 0 of
                                            // List_StyleItem, which holds one colour. That matches
                                            // the single checkbox added above.
                                            Red_B = tmp_ZoneItem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                            Green_B = tmp_ZoneItem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                            Blue_B = tmp_ZoneItem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;

                                            if (Convert.ToInt32(btn.Tag) == (int)Enum_RadioButton_ColorSetting.Rainbow)
                                            {
                                                checkbox.Background = new SolidColorBrush(Color.FromArgb(51, Red_B, Green_B, Blue_B));
                                                checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                            }
                                            else
                                            {
                                                checkbox.Background = new SolidColorBrush(Color.FromArgb(255, Red_B, Green_B, Blue_B));
                                                checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                            }

                                            // Overwrites the shared colour slot in place with the
                                            // zone's colour, so the next serialisation of
                                            // ledSetting carries it.
                                            Multimedia.Device_Liberator.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].R = Red_B;
                                            Multimedia.Device_Liberator.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].G = Green_B;
                                            Multimedia.Device_Liberator.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].B = Blue_B;

                                            MainData.main_window.ColorBall_Count += 1;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                                foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                {
                                    Red_B = tmp_ZoneItem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                    Green_B = tmp_ZoneItem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                    Blue_B = tmp_ZoneItem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;

                                    // Writes into the shared model, not a copy, so SyncSettingtoUI
                                    // afterwards paints this zone with its solid colour rather
                                    // than treating it as rainbow.
                                    Class_Liberator.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i].List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton = false;
                                    checkbox.Background = new SolidColorBrush(Color.FromArgb(255, Red_B, Green_B, Blue_B));
                                    checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;

                                    Multimedia.Device_Liberator.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].R = Red_B;
                                    Multimedia.Device_Liberator.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].G = Green_B;
                                    Multimedia.Device_Liberator.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].B = Blue_B;
                                    MainData.main_window.ColorBall_Count += 1;
                                }
                            }

                            //Brightness                            
                            MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                            MainData.main_window.TextBlock_Brightness_Max.Text = "Max";

                            //Slider設定
                            MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                            // The slider shows the zone's own brightness. The ledSetting
                            // brightness written at the end of this method stays at the local 5
                            // instead.
                            MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)tmp_ZoneItem.List_StyleItem[0].Brightness);

                            break;
                        // Breath shows speed and brightness and lays out four colour balls for
                        // every zone. Balls 0 to 3 read colours 0 to 3 of the zone's breath entry
                        // at List_StyleItem position 1.
                        case (int)Class_Liberator.LED_Style.Breath:

                            Multimedia.Device_Liberator.ledSetting.Customize_style = (int)Class_Liberator.enum_Style.Breathing;

                            //閃爍速度
                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                            //亮度
                            MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;

                            //顏色選擇
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);

                            // Like the other cases, the mode follows the first colour's toggle.
                            // The four balls are then dimmed to alpha 51 in rainbow mode and
                            // opaque otherwise.
                            RGBToggle = tmp_ZoneItem.List_StyleItem[(int)Class_Liberator.LED_Style.Breath].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
                            int tmp_Int_RadionButtonCheckedIndex1 = 0;

                            if (RGBToggle == true)
                                tmp_Int_RadionButtonCheckedIndex1 = (int)Enum_RadioButton_ColorSetting.Rainbow;
                            else
                                tmp_Int_RadionButtonCheckedIndex1 = (int)Enum_RadioButton_ColorSetting.Customized;
                            foreach (RadioButton btn in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                            {
                                if (Convert.ToInt32(btn.Tag) == tmp_Int_RadionButtonCheckedIndex1)
                                {
                                    btn.IsChecked = true;

                                    //图标及颜色
                                    foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                    {
                                        Red_B = tmp_ZoneItem.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                        Green_B = tmp_ZoneItem.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                        Blue_B = tmp_ZoneItem.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;

                                        if (Convert.ToInt32(btn.Tag) == (int)Enum_RadioButton_ColorSetting.Rainbow)
                                        {
                                            checkbox.Background = new SolidColorBrush(Color.FromArgb(51, Red_B, Green_B, Blue_B));
                                            checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                        }
                                        else
                                        {
                                            checkbox.Background = new SolidColorBrush(Color.FromArgb(255, Red_B, Green_B, Blue_B));
                                            checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        }

                                        Multimedia.Device_Liberator.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].R = Red_B;
                                        Multimedia.Device_Liberator.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].G = Green_B;
                                        Multimedia.Device_Liberator.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].B = Blue_B;

                                        MainData.main_window.ColorBall_Count += 1;
                                    }
                                }
                            }

                            //Brightness
                            MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                            MainData.main_window.TextBlock_Brightness_Max.Text = "Max";

                            //Slider設定
                            MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                            MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)tmp_ZoneItem.List_StyleItem[1].Brightness);

                            //LightSpeed
                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "3s";
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "12s";

                            //Slider設定
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 3;
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 12;
                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)tmp_ZoneItem.List_StyleItem[1].LightSpeed);

                            break;
                        // Colour Cycle lays out exactly like Breath, reading List_StyleItem
                        // position 2. It does not force the rainbow toggle off for zones other
                        // than zone 1.
                        case (int)Class_Liberator.LED_Style.ColorCycle:

                            Multimedia.Device_Liberator.ledSetting.Customize_style = (int)Class_Liberator.enum_Style.ColorCycle;
                            //閃爍速度
                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                            //亮度
                            MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;

                            //顏色選擇
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);

                            RGBToggle = tmp_ZoneItem.List_StyleItem[(int)Class_Liberator.LED_Style.ColorCycle].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
                            int tmp_Int_RadionButtonCheckedIndex2 = 0;

                            if (RGBToggle == true)
                                tmp_Int_RadionButtonCheckedIndex2 = (int)Enum_RadioButton_ColorSetting.Rainbow;
                            else
                                tmp_Int_RadionButtonCheckedIndex2 = (int)Enum_RadioButton_ColorSetting.Customized;

                            foreach (RadioButton btn in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                            {
                                if (Convert.ToInt32(btn.Tag) == tmp_Int_RadionButtonCheckedIndex2)
                                {
                                    btn.IsChecked = true;
                                    //图标及颜色
                                    foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                    {
                                        Red_B = tmp_ZoneItem.List_StyleItem[2].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                        Green_B = tmp_ZoneItem.List_StyleItem[2].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                        Blue_B = tmp_ZoneItem.List_StyleItem[2].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;

                                        if (Convert.ToInt32(btn.Tag) == (int)Enum_RadioButton_ColorSetting.Rainbow)
                                        {
                                            checkbox.Background = new SolidColorBrush(Color.FromArgb(51, Red_B, Green_B, Blue_B));
                                            checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                        }
                                        else
                                        {
                                            checkbox.Background = new SolidColorBrush(Color.FromArgb(255, Red_B, Green_B, Blue_B));
                                            checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        }

                                        Multimedia.Device_Liberator.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].R = Red_B;
                                        Multimedia.Device_Liberator.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].G = Green_B;
                                        Multimedia.Device_Liberator.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].B = Blue_B;

                                        MainData.main_window.ColorBall_Count += 1;
                                    }
                                }
                            }

                            //Brightness
                            MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                            MainData.main_window.TextBlock_Brightness_Max.Text = "Max";

                            //Slider設定
                            MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                            MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)tmp_ZoneItem.List_StyleItem[2].Brightness);

                            //LightSpeed
                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "3s";
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "12s";

                            //Slider設定
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 3;
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 12;
                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)tmp_ZoneItem.List_StyleItem[2].LightSpeed);

                            break;
                        // Wave adds the clockwise and counter-clockwise direction buttons. Zone 1
                        // gets the rainbow choice plus four balls. Other zones get four plain
                        // balls with their rainbow toggles forced off in the model, all from
                        // List_StyleItem position 3.
                        case (int)Class_Liberator.LED_Style.Wave:

                            Multimedia.Device_Liberator.ledSetting.Customize_style = (int)Class_Liberator.enum_Style.Wave;

                            //閃爍速度
                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                            //亮度
                            MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;

                            //方向
                            MainData.main_window.Grid_Direction_Advanced_Wave_UserControl.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_clockwise.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_counterclockwise.Visibility = Visibility.Visible;

                            //顏色選擇
                            if (tmp_ZoneItem.ShowName == "Zone1")
                            {
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);

                                RGBToggle = tmp_ZoneItem.List_StyleItem[(int)Class_Liberator.LED_Style.Wave].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
                                int tmp_Int_RadionButtonCheckedIndex3 = 0;

                                if (RGBToggle == true)
                                    tmp_Int_RadionButtonCheckedIndex3 = (int)Enum_RadioButton_ColorSetting.Rainbow;
                                else
                                    tmp_Int_RadionButtonCheckedIndex3 = (int)Enum_RadioButton_ColorSetting.Customized;

                                foreach (RadioButton btn in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                                {
                                    if (Convert.ToInt32(btn.Tag) == tmp_Int_RadionButtonCheckedIndex3)
                                    {
                                        btn.IsChecked = true;
                                        //图标及颜色
                                        foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                        {
                                            Red_B = tmp_ZoneItem.List_StyleItem[3].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                            Green_B = tmp_ZoneItem.List_StyleItem[3].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                            Blue_B = tmp_ZoneItem.List_StyleItem[3].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;

                                            if (Convert.ToInt32(btn.Tag) == (int)Enum_RadioButton_ColorSetting.Rainbow)
                                            {
                                                checkbox.Background = new SolidColorBrush(Color.FromArgb(51, Red_B, Green_B, Blue_B));
                                                checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                            }
                                            else
                                            {
                                                checkbox.Background = new SolidColorBrush(Color.FromArgb(255, Red_B, Green_B, Blue_B));
                                                checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                            }

                                            Multimedia.Device_Liberator.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].R = Red_B;
                                            Multimedia.Device_Liberator.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].G = Green_B;
                                            Multimedia.Device_Liberator.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].B = Blue_B;

                                            MainData.main_window.ColorBall_Count += 1;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);

                                foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                {
                                    Red_B = tmp_ZoneItem.List_StyleItem[3].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                    Green_B = tmp_ZoneItem.List_StyleItem[3].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                    Blue_B = tmp_ZoneItem.List_StyleItem[3].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;

                                    checkbox.Background = new SolidColorBrush(Color.FromArgb(255, Red_B, Green_B, Blue_B));
                                    checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;

                                    Class_Liberator.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i].List_StyleItem[3].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton = false;

                                    Multimedia.Device_Liberator.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].R = Red_B;
                                    Multimedia.Device_Liberator.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].G = Green_B;
                                    Multimedia.Device_Liberator.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].B = Blue_B;

                                    MainData.main_window.ColorBall_Count += 1;
                                }
                            }

                            //Brightness
                            MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                            MainData.main_window.TextBlock_Brightness_Max.Text = "Max";

                            //Slider設定
                            MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                            MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)tmp_ZoneItem.List_StyleItem[3].Brightness);

                            //LightSpeed
                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "3s";
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "12s";

                            //Slider設定
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 3;
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 12;
                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)tmp_ZoneItem.List_StyleItem[3].LightSpeed);

                            // Position 1 in the zone list is the second zone. For that zone,
                            // Grid_Direction_Advanced_Wave is hidden.
                            if (i == 1)
                            {
                                MainData.main_window.Grid_Direction_Advanced_Wave.Visibility = Visibility.Hidden;
                            }

                            //Direction        
                            foreach (RadioButton btn in MainData.main_window.WrapPanel_Advanced_UserControl.Children.OfType<RadioButton>())
                            {
                                // Checks the direction button whose numeric Tag equals the zone's
                                // stored Direction, which starts at 1, and copies that Tag into
                                // the local direction sent with ledSetting.
                                if (Convert.ToInt32(btn.Tag) == Convert.ToInt32(tmp_ZoneItem.List_StyleItem[(int)Class_Liberator.LED_Style.Wave].Direction))
                                {
                                    btn.IsChecked = true;
                                    direction = Convert.ToByte(btn.Tag);
                                }
                            }
                            break;
                        // Off has no style entry to read, so only Customize_style is set and the
                        // colour label is hidden. No colours are copied into ledSetting.
                        case (int)Class_Liberator.LED_Style.Off:

                            Multimedia.Device_Liberator.ledSetting.Customize_style = (int)Class_Liberator.enum_Style.Off;

                            MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Hidden;

                            break;
                    }

                    break;
                }
            }

            //存Registry
            
            Multimedia.Device_Liberator.ledSetting.brightness = brightness;
            // The brightness and speed locals are not changed anywhere in this method, so
            // ledSetting gets 5 and 4 here. The zone's own values appear only on the sliders.
            // RGBToggle and direction do follow the selected zone.
            Multimedia.Device_Liberator.ledSetting.RGBToggle = RGBToggle;
            Multimedia.Device_Liberator.ledSetting.style = (byte)Class_Liberator.enum_Style.Customize;
            Multimedia.Device_Liberator.ledSetting.speed = lightspeed;
            Multimedia.Device_Liberator.ledSetting.direction = direction;
            Multimedia.Device_Liberator.ledSetting.DeviceNum = Multimedia.Device_Liberator.Device_Num;

            // Repaints every zone outline. Changes made above, such as a forced-off rainbow
            // toggle, show up right away.
            SyncSettingtoUI(); 
        }

        /// <summary>
        /// Handles a change of the style radio buttons. It records the checked button's Uid as the
        /// current style. A basic style is simply redrawn through Load_Style_UI_Default. Customize
        /// sets up the device and zone model and then sends two previews, zone 2 first and zone 1
        /// second, each with its own DeviceZone.
        /// </summary>
        private void RadioButton_Style_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);

                // The slot index is clamped at 0, so with no profile loaded the Customize previews
                // read slot 0.
                int Customize_Count = MainData.main_window.CurrentProfileIndex - 1;
                if (Customize_Count < 0) Customize_Count = 0;

                string ledString = "";

                // Inside a radio group at most one button is checked. The body therefore runs for
                // the single selected style, and index_style keeps its Uid.
                foreach (RadioButton btn in wrapPanel_RadioButton.Children.OfType<RadioButton>())
                {
                    // index_style takes the checked button's Uid, so after the loop it holds the
                    // chosen style.

                    if (btn.IsChecked == true)
                    {
                        index_style = Convert.ToInt32(btn.Uid);
                        MainData.main_window.CurrentStyleIndex = index_style;

                        // The Customize branch is chosen by the name of the button that raised the
                        // event, not by the checked button found in the loop.
                        if ((sender as RadioButton).Name == "RadioButton_Customize")
                        {
                            // The order matters. The device is switched to Customize and its
                            // colours refreshed before Array_ColorBall_Advanced_Init rebuilds the
                            // zone model from the INI file that the rest of the branch reads.
                            Multimedia.Device_Liberator.SetProfileStyle_Customize();
                            Multimedia.List_Liberator(); //更新L2顏色

                            Array_ColorBall_Advanced_Init();

                            MainData.main_window.profileFunction.CheckProfile(MainDeviceName_Num, false);

                            if (bLoadUI == true)
                            {
                                // Runs with index_style already set to Customize, so it only
                                // resets the basic area, shows the introduction and repaints the
                                // zones. No basic preview is sent.
                                Load_Style_UI_Default();

                                // Position 1 is zone 2. Its values are loaded into ledSetting and
                                // sent before zone 1 because the code that follows reuses the same
                                // settings object for zone 1.
                                Class_Liberator.ZoneItem tmp_ZoneItem1 = Class_Liberator.List_Profile_Zone[Customize_Count][1];

                                // For an Off zone, brightness, speed, direction and colours are
                                // left as they were. Only the style and DeviceZone below change.
                                if (tmp_ZoneItem1.StyleSelectedIndex != (int)Class_Liberator.LED_Style.Off)
                                {
                                    Multimedia.Device_Liberator.ledSetting.brightness = (int)tmp_ZoneItem1.List_StyleItem[tmp_ZoneItem1.StyleSelectedIndex].Brightness;
                                    Multimedia.Device_Liberator.ledSetting.RGBToggle = tmp_ZoneItem1.List_StyleItem[tmp_ZoneItem1.StyleSelectedIndex].ColorBall_RGB[0].ToggleButton;
                                    Multimedia.Device_Liberator.ledSetting.speed = (int)tmp_ZoneItem1.List_StyleItem[tmp_ZoneItem1.StyleSelectedIndex].LightSpeed;
                                    Multimedia.Device_Liberator.ledSetting.direction = tmp_ZoneItem1.List_StyleItem[tmp_ZoneItem1.StyleSelectedIndex].Direction;
                                    Multimedia.Device_Liberator.ledSetting.DeviceNum = Multimedia.Device_Liberator.Device_Num;

                                    try
                                    {
                                        // Copies up to four colours from the zone's style entry.
                                        // For steady, which holds one colour, reading the second
                                        // one throws, and the empty catch ends the copy with the
                                        // remaining ColorRGB entries unchanged.
                                        for (int i = 0; i < Multimedia.Device_Liberator.ledSetting.ColorRGB.Count; i++)
                                        {
                                            Multimedia.Device_Liberator.ledSetting.ColorRGB[i].R = tmp_ZoneItem1.List_StyleItem[tmp_ZoneItem1.StyleSelectedIndex].ColorBall_RGB[i].R;
                                            Multimedia.Device_Liberator.ledSetting.ColorRGB[i].G = tmp_ZoneItem1.List_StyleItem[tmp_ZoneItem1.StyleSelectedIndex].ColorBall_RGB[i].G;
                                            Multimedia.Device_Liberator.ledSetting.ColorRGB[i].B = tmp_ZoneItem1.List_StyleItem[tmp_ZoneItem1.StyleSelectedIndex].ColorBall_RGB[i].B;
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }

                                Multimedia.Device_Liberator.ledSetting.style = (int)Class_Liberator.enum_Style.Customize;
                                // Converts the stored combo position into a style number by adding
                                // 1, so position 0 becomes 1. Anything above LED_Style.Off is
                                // replaced with enum_Style.Off.
                                Multimedia.Device_Liberator.ledSetting.Customize_style = Multimedia.Device_Liberator.LED_Zone2_Style + 1;
                                if (Multimedia.Device_Liberator.ledSetting.Customize_style > (int)Class_Liberator.LED_Style.Off)
                                    Multimedia.Device_Liberator.ledSetting.Customize_style = (int)Class_Liberator.enum_Style.Off;
                                Multimedia.Device_Liberator.ledSetting.DeviceZone = (int)Class_Liberator.EnumDeviceZone.Zone2;

                                ledString = "";

                                ledString = EX_JSON.JSONSerializer<Class_Liberator.LedSettingData>(Multimedia.Device_Liberator.ledSetting);

                                // The same three-step registry sequence as the basic preview.
                                // ML_CMD is cleared, the zone 2 data is written, and then the
                                // preview command is set.
                                MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
                                Thread.Sleep(10);
                                MainData.SetRegKey("LED", "ML_DATA", ledString, RegistryValueKind.String);
                                MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_VID_0DB0&PID_40C1", RegistryValueKind.String);

                                // Reuses the same ledSetting for zone 1 at position 0. Its preview
                                // overwrites ML_DATA after zone 2's has been sent.
                                tmp_ZoneItem1 = Class_Liberator.List_Profile_Zone[Customize_Count][0];

                                if (tmp_ZoneItem1.StyleSelectedIndex != (int)Class_Liberator.LED_Style.Off)
                                {
                                    Multimedia.Device_Liberator.ledSetting.brightness = (int)tmp_ZoneItem1.List_StyleItem[tmp_ZoneItem1.StyleSelectedIndex].Brightness;
                                    Multimedia.Device_Liberator.ledSetting.RGBToggle = tmp_ZoneItem1.List_StyleItem[tmp_ZoneItem1.StyleSelectedIndex].ColorBall_RGB[0].ToggleButton;
                                    Multimedia.Device_Liberator.ledSetting.speed = (int)tmp_ZoneItem1.List_StyleItem[tmp_ZoneItem1.StyleSelectedIndex].LightSpeed;
                                    Multimedia.Device_Liberator.ledSetting.direction = tmp_ZoneItem1.List_StyleItem[tmp_ZoneItem1.StyleSelectedIndex].Direction;
                                    Multimedia.Device_Liberator.ledSetting.DeviceNum = Multimedia.Device_Liberator.Device_Num;

                                    try
                                    {
                                        for (int i = 0; i < Multimedia.Device_Liberator.ledSetting.ColorRGB.Count; i++)
                                        {
                                            Multimedia.Device_Liberator.ledSetting.ColorRGB[i].R = tmp_ZoneItem1.List_StyleItem[tmp_ZoneItem1.StyleSelectedIndex].ColorBall_RGB[i].R;
                                            Multimedia.Device_Liberator.ledSetting.ColorRGB[i].G = tmp_ZoneItem1.List_StyleItem[tmp_ZoneItem1.StyleSelectedIndex].ColorBall_RGB[i].G;
                                            Multimedia.Device_Liberator.ledSetting.ColorRGB[i].B = tmp_ZoneItem1.List_StyleItem[tmp_ZoneItem1.StyleSelectedIndex].ColorBall_RGB[i].B;
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }

                                Multimedia.Device_Liberator.ledSetting.style = (int)Class_Liberator.enum_Style.Customize;
                                Multimedia.Device_Liberator.ledSetting.Customize_style = Multimedia.Device_Liberator.LED_Zone1_Style + 1;
                                if (Multimedia.Device_Liberator.ledSetting.Customize_style > (int)Class_Liberator.LED_Style.Off)
                                    Multimedia.Device_Liberator.ledSetting.Customize_style = (int)Class_Liberator.enum_Style.Off;
                                Multimedia.Device_Liberator.ledSetting.DeviceZone = (int)Class_Liberator.EnumDeviceZone.Zone1;

                                ledString = "";

                                ledString = EX_JSON.JSONSerializer<Class_Liberator.LedSettingData>(Multimedia.Device_Liberator.ledSetting);

                                MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
                                Thread.Sleep(10);
                                MainData.SetRegKey("LED", "ML_DATA", ledString, RegistryValueKind.String);
                                MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_VID_0DB0&PID_40C1", RegistryValueKind.String);
                            }
                            else
                            {
                                // Taken when the user picks Customize. The combos are refilled and
                                // set to the device's zone styles, zone 1 is selected, and the
                                // advanced editor is loaded before the two previews.
                                ComboBox_Zone_Init(MainData.main_window.CurrentPartIndex);
                                ZoneArea_Checked();

                                // The model's zone style is taken from the combo selection.
                                // ComboBox_Zone_Init has just set that selection from
                                // LED_Zone2_Style, so both hold the same value.
                                Class_Liberator.List_Profile_Zone[Customize_Count][1].StyleSelectedIndex = ComboBox_Style_Zone2.SelectedIndex;
                                Multimedia.Device_Liberator.ledSetting.Customize_style = ComboBox_Style_Zone2.SelectedIndex + 1;
                                if (Multimedia.Device_Liberator.ledSetting.Customize_style > (int)Class_Liberator.LED_Style.Off)
                                    Multimedia.Device_Liberator.ledSetting.Customize_style = (int)Class_Liberator.enum_Style.Off;
                                Multimedia.Device_Liberator.ledSetting.DeviceZone = (int)Class_Liberator.EnumDeviceZone.Zone2;

                                ledString = "";

                                ledString = EX_JSON.JSONSerializer<Class_Liberator.LedSettingData>(Multimedia.Device_Liberator.ledSetting);

                                MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
                                Thread.Sleep(10);
                                MainData.SetRegKey("LED", "ML_DATA", ledString, RegistryValueKind.String);
                                MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_VID_0DB0&PID_40C1", RegistryValueKind.String);

                                Class_Liberator.List_Profile_Zone[Customize_Count][0].StyleSelectedIndex = ComboBox_Style_Zone1.SelectedIndex;
                                Multimedia.Device_Liberator.ledSetting.Customize_style = ComboBox_Style_Zone1.SelectedIndex + 1;
                                if (Multimedia.Device_Liberator.ledSetting.Customize_style > (int)Class_Liberator.LED_Style.Off)
                                    Multimedia.Device_Liberator.ledSetting.Customize_style = (int)Class_Liberator.enum_Style.Off;
                                Multimedia.Device_Liberator.ledSetting.DeviceZone = (int)Class_Liberator.EnumDeviceZone.Zone1;

                                ledString = "";

                                ledString = EX_JSON.JSONSerializer<Class_Liberator.LedSettingData>(Multimedia.Device_Liberator.ledSetting);

                                MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
                                Thread.Sleep(10);
                                MainData.SetRegKey("LED", "ML_DATA", ledString, RegistryValueKind.String);
                                MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_VID_0DB0&PID_40C1", RegistryValueKind.String);
                            }
                        }
                        else
                        {
                            // Any basic style goes through the shared loader. Its stored-data
                            // branch may draw a different style than the button just checked.
                            Load_Style_UI_Default();
                        }
                    }
                }

                // Cleared only when the try block completes. If an exception is logged below,
                // bLoadUI keeps its previous value.
                bLoadUI = false;
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog("Liberator RadioButton_Basic_Style:" + ex.ToString()); 
            }
        }

        /// <summary>
        /// Mouse-up on a style button. Pressing an unchecked button locks the per-key UI through
        /// the main window. Clicking Customize when it is already checked re-initialises the zone
        /// editor, since Checked is not raised again in that case.
        /// </summary>
        private void RadioButton_Basic_Style_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if ((sender as RadioButton).IsChecked == false && (sender as RadioButton).IsMouseOver && (sender as RadioButton).IsPressed)
            {
                MainData.main_window.PerKey_UI_Lock();
            }

            if ((sender as RadioButton).IsChecked == true && (sender as RadioButton).Name == "RadioButton_Customize")
            {
                ComboBox_Zone_Init(MainData.main_window.CurrentPartIndex);
                ZoneArea_Checked();
            }
        }

        #region Customize

        /// <summary>
        /// Fills both zone combo boxes from the part entry at index, which callers take from
        /// CurrentPartIndex. Every style except Off is added in list order, then Off is added last.
        /// Each entry's text is the resource "StringStyle" plus the style name, and a missing
        /// resource adds a null item.
        /// </summary>
        public void ComboBox_Zone_Init(int index)
        {
            // Checking zone 1 raises Checked if it was not already checked, which runs
            // ZoneArea_Checked and loads the advanced editor before the combo selections below are
            // set.
            RadioButton_Zone1.IsChecked = true;

            // Provisional colours for the two zone pictures. ZoneArea_Checked repaints both
            // according to platform and selection.
            path_zone1.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            path_zone2.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));

            foreach (ComboBox comboBox in wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
            {
                comboBox.Items.Clear();

                string str1 = "";
                string sttr2 = "";

                // Iterates Style.Count minus 1 entries, so the last entry of the part's style list
                // never gets a combo item of its own.
                for (int i = 0; i < MainData.List_PartItem[index].Style.Count - 1; i++)
                {
                    str1 = MainData.List_PartItem[index].Style[i].ToString();
                    if (str1 != EnumStyle.Off.ToString())
                    {
                        sttr2 = MainData.main_entry.TryFindResource("StringStyle" + str1) as string;

                        comboBox.Items.Add(sttr2);
                    }
                }

                sttr2 = MainData.main_entry.TryFindResource("StringStyle" + EnumStyle.Off.ToString()) as string;

                comboBox.Items.Add(sttr2);
            }

            // Setting SelectedIndex here raises SelectionChanged. That handler acts only while the
            // drop-down is open or the combo has focus, so this start-up selection sends nothing.
            // A profile index of 0 or less falls back to slot 0.
            int Customize_Count = MainData.main_window.CurrentProfileIndex - 1;
            if (Customize_Count < 0) Customize_Count = 0;
            // Zone 2 is set before zone 1. Each combo's selection and the matching model entry
            // take the same stored value, so the screen and the model agree.
            ComboBox_Style_Zone2.SelectedIndex = Multimedia.Device_Liberator.LED_Zone2_Style;
            Class_Liberator.List_Profile_Zone[Customize_Count][1].StyleSelectedIndex = Multimedia.Device_Liberator.LED_Zone2_Style;
            ComboBox_Style_Zone1.SelectedIndex = Multimedia.Device_Liberator.LED_Zone1_Style;
            Class_Liberator.List_Profile_Zone[Customize_Count][0].StyleSelectedIndex = Multimedia.Device_Liberator.LED_Zone1_Style;
        }

        /// <summary>
        /// Acts only when the change comes from the user, with the drop-down open or the combo
        /// focused. The combo's Uid is its 1-based zone number. The new style goes into the model,
        /// the editor reloads so ledSetting matches, and then a preview is sent.
        /// </summary>
        private void ComboBox_Style_ZoneArea_Changed(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cmb = sender as ComboBox;

            if (cmb.IsDropDownOpen || cmb.IsFocused)
            {
                if (cmb.SelectedIndex > -1)
                {
                    try
                    {
                        // Not clamped here. With no profile loaded the slot index is -1, indexing
                        // throws, and the empty catch drops the change without a preview.
                        int Customize_Count = MainData.main_window.CurrentProfileIndex - 1;
                        int index = Convert.ToInt32(cmb.Uid) - 1;

                        Class_Liberator.List_Profile_Zone[Customize_Count][index].StyleSelectedIndex = cmb.SelectedIndex;

                        MainData.main_window.PerKey_UI_Lock();
                        Load_Advanced_Style_UI_Default();

                        string ledString = "";

                        ledString = EX_JSON.JSONSerializer<Class_Liberator.LedSettingData>(Multimedia.Device_Liberator.ledSetting);

                        MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
                        Thread.Sleep(10);
                        MainData.SetRegKey("LED", "ML_DATA", ledString, RegistryValueKind.String);
                        MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_VID_0DB0&PID_40C1", RegistryValueKind.String);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Focusing a zone combo checks the zone radio button with the same Uid. The zone being
        /// edited then becomes the selected one, and its Checked handler reloads the editor.
        /// </summary>
        private void ComboBox_Style_ZoneArea_GotFocus(object sender, RoutedEventArgs e)
        {
            ComboBox cmb = sender as ComboBox;

            foreach (RadioButton btn in wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
            {
                if (btn.Uid == cmb.Uid)
                {
                    btn.IsChecked = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Checked handler for the zone radio buttons. It wraps ZoneArea_Checked so that a failure
        /// in the shared model is logged instead of escaping the event.
        /// </summary>
        private void RadioButton_ZoneArea_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                ZoneArea_Checked();
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog(" Class_Liberator Customize RadioButton_ZoneArea_Checked:" + ex.ToString());
            }
        }

        /// <summary>
        /// Copies the zone radio states into the model's IsSelected flags for the current slot and
        /// highlights the selected zone in the skin's colour. The unselected zone gets a muted
        /// colour. DeviceZone is set to the selected zone, and then the advanced editor is
        /// reloaded.
        /// </summary>
        public void ZoneArea_Checked()
        {
            int Customize_Count = MainData.main_window.CurrentProfileIndex - 1;
            if (Customize_Count < 0) Customize_Count = 0;

            foreach (RadioButton btn in wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
            {
                // The radio Uid is the 1-based zone number, so Uid "2" maps to model position 1. A
                // Uid other than "1" is treated as zone 2 for painting and DeviceZone.
                int index = Convert.ToInt32(btn.Uid) - 1;

                if (btn.IsChecked == true)
                {
                    Class_Liberator.List_Profile_Zone[Customize_Count][index].IsSelected = true;

                    if (btn.Uid == "1")
                    {
                        // The highlight colour follows the platform skin: one colour for Stealth,
                        // one for Vigor, and red for any other platform.
                        if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumPlatform.Stealth)
                        {
                            path_zone1.Fill = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumPlatform.Vigor)
                        {
                            path_zone1.Fill = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                        }
                        else
                        {
                            path_zone1.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                        }                          

                        Multimedia.Device_Liberator.ledSetting.DeviceZone = (int)Class_Liberator.EnumDeviceZone.Zone1;
                    }
                    else
                    {
                        if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumPlatform.Stealth)
                        {
                            path_zone2.Fill = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumPlatform.Vigor)
                        {
                            path_zone2.Fill = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                        }
                        else
                        {
                            path_zone2.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                        }                            
                        Multimedia.Device_Liberator.ledSetting.DeviceZone = (int)Class_Liberator.EnumDeviceZone.Zone2;
                    }
                }
                else
                {
                    Class_Liberator.List_Profile_Zone[Customize_Count][index].IsSelected = false;

                    if (btn.Uid == "1")
                    {
                        // The Stealth skin has its own muted colour for an unselected zone. All
                        // other platforms share one grey.
                        if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumPlatform.Stealth)
                        {
                            path_zone1.Fill = new SolidColorBrush(Color.FromRgb(167, 157, 125));
                        }
                        else
                        {
                            path_zone1.Fill = new SolidColorBrush(Color.FromRgb(84, 93, 106));
                        }                            
                    }
                    else
                    {
                        if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumPlatform.Stealth)
                        {
                            path_zone2.Fill = new SolidColorBrush(Color.FromRgb(167, 157, 125));
                        }
                        else
                        {
                            path_zone2.Fill = new SolidColorBrush(Color.FromRgb(84, 93, 106));
                        }                            
                    }
                }
            }

            // Called after every IsSelected flag is updated, so the editor finds the newly
            // selected zone as its first selected one.
            Load_Advanced_Style_UI_Default();
        }        

        /// <summary>
        /// Repaints each zone outline of the current profile slot from that zone's selected style.
        /// Any exception, including one from a profile index of 0 or below, is logged and stops the
        /// repaint.
        /// </summary>
        public void SyncSettingtoUI()
        {
            try
            {
                for (int i = 0; i < Class_Liberator.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1].Count; i++)
                {
                    Class_Liberator.ZoneItem tmp_ListZoneCollect = Class_Liberator.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i];

                    // Off draws the outline fully transparent. Zone 1 also hides its rainbow
                    // picture and shows the outline shape.
                    if (tmp_ListZoneCollect.StyleSelectedIndex == (int)Class_Liberator.LED_Style.Off)
                    {
                        Class_Liberator.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                        //w classic
                        if (i == 0)
                        {
                            Class_Liberator.List_Zone_Path[i].Visibility = Visibility.Visible;
                            LED_zone1_rainbow.Visibility = Visibility.Hidden;
                        }
                    }
                    else if (tmp_ListZoneCollect.List_StyleItem[tmp_ListZoneCollect.StyleSelectedIndex].ColorBall_RGB[0].ToggleButton)
                    {
                        //w classic
                        if (i == 0)
                        {
                            Class_Liberator.List_Zone_Path[i].Visibility = Visibility.Hidden;
                            LED_zone1_rainbow.Visibility = Visibility.Visible;
                        }

                        // Model positions 1 and 2 are breath and colour cycle. In rainbow mode
                        // these draw a red tint at alpha 102, about 40 % opacity, and zone 1 keeps
                        // its outline instead of the rainbow picture. Steady and wave in rainbow
                        // mode tint with the first colour, and zone 1 shows the rainbow picture.
                        if (tmp_ListZoneCollect.StyleSelectedIndex == 1 || tmp_ListZoneCollect.StyleSelectedIndex == 2)
                        {
                            Class_Liberator.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(102, 255, 0, 0));

                            //w classic
                            if (i == 0)
                            {
                                Class_Liberator.List_Zone_Path[i].Visibility = Visibility.Visible;
                                LED_zone1_rainbow.Visibility = Visibility.Hidden;
                            }
                        }
                        else
                        {
                            Class_Liberator.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(102, tmp_ListZoneCollect.List_StyleItem[tmp_ListZoneCollect.StyleSelectedIndex].ColorBall_RGB[0].R,
                                                                        tmp_ListZoneCollect.List_StyleItem[tmp_ListZoneCollect.StyleSelectedIndex].ColorBall_RGB[0].G,
                                                                        tmp_ListZoneCollect.List_StyleItem[tmp_ListZoneCollect.StyleSelectedIndex].ColorBall_RGB[0].B));
                        }


                    }
                    else
                    {
                        //w classic
                        if (i == 0)
                        {
                            Class_Liberator.List_Zone_Path[i].Visibility = Visibility.Visible;
                            LED_zone1_rainbow.Visibility = Visibility.Hidden;
                        }
                        // A non-rainbow zone is tinted with its first colour at alpha 102. This
                        // needs at least one colour in its style entry.
                        Class_Liberator.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(102, tmp_ListZoneCollect.List_StyleItem[tmp_ListZoneCollect.StyleSelectedIndex].ColorBall_RGB[0].R,
                                                                        tmp_ListZoneCollect.List_StyleItem[tmp_ListZoneCollect.StyleSelectedIndex].ColorBall_RGB[0].G,
                                                                        tmp_ListZoneCollect.List_StyleItem[tmp_ListZoneCollect.StyleSelectedIndex].ColorBall_RGB[0].B));
                    }

                    // Stroke thickness 0 keeps the outline invisible, the same pair
                    // Array_ColorBall_Advanced_Init applies.
                    Class_Liberator.List_Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                    Class_Liberator.List_Zone_Path[i].StrokeThickness = 0;
                }
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog("Liberator Customize SyncSettingtoUI:" + ex.ToString());
            }           
        }
        #endregion
    }
}
