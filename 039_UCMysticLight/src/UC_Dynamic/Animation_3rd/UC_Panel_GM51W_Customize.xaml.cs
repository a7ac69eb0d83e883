/*
 * Drives a per-zone lighting customization panel for the device whose key is MainDeviceName, with
 * up to three profiles and, for each, one entry per zone path in List_Zone_Path. When the panel
 * loads, it reads each profile's zone data from the device and the profile .cfg file into
 * Class_GM51W.List_Profile_Zone. It then sets each zone's style combo box from the device and
 * reshapes the main window so only the controls for the selected zone's style are shown. Zone
 * radio buttons and style combo boxes write into that shared list, rebuild the controls, and for a
 * style change send all three zone styles back to the device. SyncSettingtoUI recolors the zone
 * outlines after each rebuild or write. List_Profile_Zone is indexed by profile number minus one,
 * and device data in LED_Custom_Group by profile times three plus zone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Media.Animation;
using static Class_GM51W;

namespace UC_Dynamic.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GM51W_Customize.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GM51W_Customize : UserControl
    {
        /// <summary>
        /// Two-value choice stored as a byte; Customized has no explicit value, so it takes 1, the
        /// next after Rainbow.
        /// </summary>
        public enum Enum_RadioButton_ColorSetting : byte
        {
            Rainbow = 0,
            Customized
        };
        /// <summary>
        /// Key used twice below: to find this device's entry in MainData.List_PartItem, and as the
        /// section name for every value read from the profile .cfg file.
        /// </summary>
        public static string MainDeviceName = "VID_0DB0&PID_0D5B";
        /// <summary>
        /// Effect code picked by Advanced_Style_UI_Default from the selected zone's style index,
        /// one value per case from 0 to 6; it starts at 5 until a zone is shown.
        /// </summary>
        public byte GM51W_Effect = 5;
        public double Slider_Period = 1;
        public double Slider_WaveLenth = 1;
        public List<ColorBlock> list_Color = new List<ColorBlock>();
        public List<ColorBlock> list_Color_Zone1 = new List<ColorBlock>();
        public List<ColorBlock> list_Color_Zone2 = new List<ColorBlock>();
        public List<ColorBlock> list_Color_Zone3 = new List<ColorBlock>();
        /// <summary>
        /// Loads the panel's picture after the XAML controls exist, since GM51W_Image is one of
        /// them.
        /// </summary>
        public UC_Panel_GM51W_Customize()
        {
            InitializeComponent();
            try
            {
                // With CacheOption set to OnLoad, the file is read fully during EndInit and is not
                // kept open afterwards. If the path is missing or unreadable, the empty catch
                // swallows the error and the image stays blank instead of stopping construction.
                BitmapImage logo = new BitmapImage();
                logo.BeginInit();
                logo.CacheOption = BitmapCacheOption.OnLoad;
                // The folder is resolved from the 32-bit Program Files special folder, so the
                // image has to sit under that fixed subfolder with this exact file name.
                logo.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Mouse", "GM51W_Customize.png"));
                logo.EndInit();
                GM51W_Image.Source = logo;
            }
            catch { }
        }
        /// <summary>
        /// Entry point when the panel is shown: all device and UI setup is queued on the
        /// application dispatcher, so it runs after the current UI work finishes and on the UI
        /// thread.
        /// </summary>
        public void UI_Loaded()
        {
            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The device is put into its customize profile style and listed before any data is
                // read, so the reads below see the device in that state.
                Multimedia.Device_GM51W.SetProfileStyle_Customize();
                Multimedia.Device_GM51W.SetIntoCustomize(false);
                Multimedia.List_GM51W();
                // Must run before ComboBox_Zone_Init, which writes StyleSelectedIndex into
                // List_Profile_Zone for the current profile and would fail on an empty list.
                Array_ColorBall_Advanced_Init();

                // The current part index picks which part's style list fills the combo boxes; this
                // also overwrites each zone's stored style index with the style the device
                // reports.
                ComboBox_Zone_Init((int)MainData.main_window.CurrentPartIndex);
                // Apply and Cancel are enabled here, because once this panel is open there is
                // already a device state that can be applied or discarded.
                MainData.main_window.Button_Apply.IsEnabled = true;
                MainData.main_window.PerKey_Button_Cancel.IsEnabled = true;
                // Runs last, so the controls it builds reflect the style indexes just taken from
                // the device.
                Advanced_Style_UI_Default();
            }));
        }
        /// <summary>
        /// Rebuilds List_Profile_Zone: for each of three profiles and each zone path, it makes a
        /// ZoneItem holding one StyleItem per style. Colors come from the device's LED_Custom_Group
        /// or from the .cfg file, depending on the style. If the device key is not in
        /// List_PartItem, nothing is cleared or read, and the previous list stays.
        /// </summary>
        public void Array_ColorBall_Advanced_Init()
        {
            // The file name follows the current profile number, e.g. profile 2 reads
            // "Profile_2.cfg". Only the selection and toggle flags below are taken from this one
            // file for all three profiles.
            Class_INI CFG = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");

            // FindIndex returns -1 when no part has this key, which the range check below turns
            // into a no-op.
            int CurDeviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);

            if (CurDeviceIndex > -1 && CurDeviceIndex < MainData.List_PartItem.Count)
            {
                // Cleared only after the device is confirmed, so each call replaces the data
                // rather than adding a second copy of the three profiles.
                List_Profile_Zone.Clear();
                //We need to in RGB mode to fetch color data
                Multimedia.Device_GM51W.EnableRemoteControl();
                //1.3 Profile Total Count.
                for (int i_Profile = 0; i_Profile < 3; i_Profile++)
                {
                    // Zones for one profile, appended in the same order as List_Zone_Path so zone
                    // i matches path i.
                    List<ZoneItem> list_ZoneItem = new List<ZoneItem>();

                    //1.2 Zone Count
                    for (int i = 0; i < List_Zone_Path.Count; i++)
                    {
                        // The group index packs profile and zone: profile slot 1 (the second
                        // profile), zone 2 gives 1*3+2 = 5. The call fills LED_Custom_Group[5],
                        // which the style cases below read.
                        Multimedia.Device_GM51W.GetLED_Customize_Data((byte)(i_Profile * 3 + i));
                        ZoneItem zoneitem = new ZoneItem();
                        // ShowName is 1-based, e.g. index 0 becomes "Zone1".
                        zoneitem.Index = i;
                        zoneitem.ShowName = "Zone" + (i + 1).ToString();
                        // The stored selection defaults to "0", so with no saved value only the
                        // first zone starts selected. The same stored index applies to every
                        // profile.
                        zoneitem.IsSelected = CFG.IniReadValue(MainDeviceName, "Cust_Selected_Zone_Index", "0") == i.ToString() ? true : false;
                        // The stored style index defaults to 1; ComboBox_Zone_Init later replaces
                        // it with the device's value for the current profile only. A non-numeric
                        // value makes Convert.ToInt32 throw.
                        zoneitem.StyleSelectedIndex = Convert.ToInt32(CFG.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_StyleSelectedIndex", "1"));

                        if (CurDeviceIndex > -1)
                        {
                            // One StyleItem per style, numbered from 0, with the part's style
                            // count minus two entries. List_StyleItem[n] is the entry for
                            // StyleSelectedIndex n.
                            List<StyleItem> list_styleitem = new List<StyleItem>();
                            //1.4.1 Each Style
                            for (int i_style = 0; i_style < MainData.List_PartItem[CurDeviceIndex].Style.Count - 2; i_style++)
                            {
                                // Speed 6 and wavelength 1.5 are the values kept by any style
                                // whose case does not set them from device data.
                                StyleItem styleitem = new StyleItem();
                                styleitem.LightSpeed = 6;
                                styleitem.WaveLenth = 1.5;
                                // Position i_style maps to case i_style + 1: position 0 is
                                // NoAnimation, 1 Breath, 2 ColorCycle, 3 Wave, 4 Reactive, 5 Dance
                                // and 6 Radar.
                                switch (i_style + 1)
                                {
                                    case 0:
                                        styleitem.Style = EnumStyle.Off;
                                        break;
                                    case 1:
                                        {
                                            styleitem.Style = EnumStyle.NoAnimation;
                                            List<ColorBall_RGB> list_colors_default = new List<ColorBall_RGB>();
                                            list_colors_default.Add(new ColorBall_RGB { R = 255, G = 0, B = 126, ToggleButton = true });

                                            // The .cfg value has the form "R,G,B,True" and falls
                                            // back to the default ball written in the same form.
                                            // Here only its fourth field, the toggle flag, is
                                            // used, while the color comes from the device's steady
                                            // data.
                                            List<ColorBall_RGB> list_colors = new List<ColorBall_RGB>();
                                            for (int j = 0; j < list_colors_default.Count(); j++)
                                            {
                                                string[] str_for_color = CFG.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Steady_Cust_Color" + (j + 1).ToString(), list_colors_default[j].R.ToString() + "," + list_colors_default[j].G.ToString() + "," + list_colors_default[j].B.ToString() + "," + (list_colors_default[j].ToggleButton ? "True" : "False").ToString()).Split(new char[] { ',' });
                                                ColorBall_RGB colorball = new ColorBall_RGB();
                                                // Each ball in this loop takes the same group color,
                                                // since the index does not depend on j.
                                                colorball.R = Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].SteadyData.R;
                                                colorball.G = Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].SteadyData.G;
                                                colorball.B = Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].SteadyData.B;
                                                colorball.ToggleButton = str_for_color[3] == "True";
                                                list_colors.Add(colorball);
                                            }

                                            styleitem.ColorBall_RGB = list_colors;
                                        }
                                        break;
                                    case 2:
                                        {
                                            styleitem.Style = EnumStyle.Breath;
                                            List<ColorBall_RGB> list_colors_default = new List<ColorBall_RGB>();
                                            // The first default ball differs by zone, red for zone
                                            // 1, green for zone 2 and blue for zone 3. The other
                                            // three defaults are the same in every zone, and a
                                            // zone index past 3 adds no defaults, so no balls are
                                            // built.
                                            switch (i + 1)
                                            {
                                                case 1:
                                                    list_colors_default.Add(new ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                                    list_colors_default.Add(new ColorBall_RGB { R = 255, G = 185, B = 15, ToggleButton = true });
                                                    list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                    list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                    break;
                                                case 2:
                                                    list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                                    list_colors_default.Add(new ColorBall_RGB { R = 255, G = 185, B = 15, ToggleButton = true });
                                                    list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                    list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                    break;
                                                case 3:
                                                    list_colors_default.Add(new ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                                    list_colors_default.Add(new ColorBall_RGB { R = 255, G = 185, B = 15, ToggleButton = true });
                                                    list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                    list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                    break;
                                            }

                                            List<ColorBall_RGB> list_colors = new List<ColorBall_RGB>();
                                            for (int j = 0; j < list_colors_default.Count; j++)
                                            {
                                                // Keys follow "Zone{zone}_Breath_Cust_Color{ball}",
                                                // e.g. zone 2, ball 3 gives
                                                // "Zone2_Breath_Cust_Color3".
                                                string[] str_for_color = CFG.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Breath_Cust_Color" + (j + 1).ToString(), list_colors_default[j].R.ToString() + "," + list_colors_default[j].G.ToString() + "," + list_colors_default[j].B.ToString() + "," + (list_colors_default[j].ToggleButton ? "True" : "False").ToString()).Split(new char[] { ',' });
                                                ColorBall_RGB colorball = new ColorBall_RGB();

                                                // All four balls take the device's single breath
                                                // color; the file supplies only each ball's toggle
                                                // flag.
                                                colorball.R = Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].BreathData.R;
                                                colorball.G = Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].BreathData.G;
                                                colorball.B = Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].BreathData.B;
                                                colorball.ToggleButton = str_for_color[3] == "True";
                                                list_colors.Add(colorball);
                                            }

                                            styleitem.ColorBall_RGB = list_colors;
                                            // The device speed byte is turned into the slider's
                                            // integer scale by SwitchSpeedtoInt, with 2 as the
                                            // first argument in this case.
                                            styleitem.LightSpeed = Multimedia.Device_GM51W.SwitchSpeedtoInt(2, Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].BreathData.Speed);
                                        }
                                        break;
                                    case 3:
                                        {
                                            styleitem.Style = EnumStyle.ColorCycle;
                                            List<ColorBall_RGB> list_colors_default = new List<ColorBall_RGB>();
                                            list_colors_default.Add(new ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });

                                            List<ColorBall_RGB> list_colors = new List<ColorBall_RGB>();
                                            for (int j = 0; j < list_colors_default.Count(); j++)
                                            {
                                                // For this style the color itself comes from the
                                                // .cfg file, not the device: seven balls, the last
                                                // one off by default.
                                                string[] str_for_color = CFG.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_ColorCycle_Cust_Color" + (j + 1).ToString(), list_colors_default[j].R.ToString() + "," + list_colors_default[j].G.ToString() + "," + list_colors_default[j].B.ToString() + "," + (list_colors_default[j].ToggleButton ? "True" : "False").ToString()).Split(new char[] { ',' });
                                                ColorBall_RGB colorball = new ColorBall_RGB();
                                                // Each field must parse as 0–255; a missing file
                                                // value falls back to the default text, but a stored
                                                // value that is non-numeric or out of range makes
                                                // Convert.ToByte throw.
                                                colorball.R = Convert.ToByte(str_for_color[0]);
                                                colorball.G = Convert.ToByte(str_for_color[1]);
                                                colorball.B = Convert.ToByte(str_for_color[2]);
                                                colorball.ToggleButton = str_for_color[3] == "True";
                                                list_colors.Add(colorball);
                                            }

                                            styleitem.ColorBall_RGB = list_colors;

                                            // Only the speed is read from the device for this
                                            // style; the colors stay as loaded from the file.
                                            styleitem.LightSpeed = Multimedia.Device_GM51W.SwitchSpeedtoInt(3, Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].ColorCycleData.Speed);
                                        }
                                        break;
                                    case 4:
                                        {
                                            styleitem.Style = EnumStyle.Wave;
                                            List<ColorBall_RGB> list_colors_default = new List<ColorBall_RGB>();
                                            list_colors_default.Add(new ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });

                                            List<ColorBall_RGB> list_colors = new List<ColorBall_RGB>();
                                            for (int j = 0; j < list_colors_default.Count(); j++)
                                            {
                                                // Same file-based color loading as the previous
                                                // case, under "_Wave_Cust_Color" keys.
                                                string[] str_for_color = CFG.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Wave_Cust_Color" + (j + 1).ToString(), list_colors_default[j].R.ToString() + "," + list_colors_default[j].G.ToString() + "," + list_colors_default[j].B.ToString() + "," + (list_colors_default[j].ToggleButton ? "True" : "False").ToString()).Split(new char[] { ',' });
                                                ColorBall_RGB colorball = new ColorBall_RGB();
                                                colorball.R = Convert.ToByte(str_for_color[0]);
                                                colorball.G = Convert.ToByte(str_for_color[1]);
                                                colorball.B = Convert.ToByte(str_for_color[2]);
                                                colorball.ToggleButton = str_for_color[3] == "True";
                                                list_colors.Add(colorball);
                                            }

                                            styleitem.ColorBall_RGB = list_colors;
                                            // The break sits inside the braces here, which ends
                                            // the case the same way as a break after them.
                                            styleitem.LightSpeed = Multimedia.Device_GM51W.SwitchSpeedtoInt(4, Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].WaveData.Speed);
                                            break;
                                        }
                                    case 5:
                                        {
                                            styleitem.Style = EnumStyle.Reactive;
                                            List<ColorBall_RGB> list_colors_default = new List<ColorBall_RGB>();
                                            list_colors_default.Add(new ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });

                                            List<ColorBall_RGB> list_colors = new List<ColorBall_RGB>();
                                            for (int j = 0; j < list_colors_default.Count(); j++)
                                            {
                                                // Reactive balls take the device's reactive color,
                                                // while the file gives a flag whose meaning depends
                                                // on the device's RGB value below.
                                                string[] str_for_color = CFG.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Reactive_Cust_Color" + (j + 1).ToString(), list_colors_default[j].R.ToString() + "," + list_colors_default[j].G.ToString() + "," + list_colors_default[j].B.ToString() + "," + (list_colors_default[j].ToggleButton ? "True" : "False").ToString()).Split(new char[] { ',' });
                                                ColorBall_RGB colorball = new ColorBall_RGB();

                                                colorball.R = Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].ReactiveData.R;
                                                colorball.G = Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].ReactiveData.G;
                                                colorball.B = Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].ReactiveData.B;

                                                // When the device's RGB field equals 8, the stored
                                                // flag is used as written; for any other value the
                                                // flag is inverted. For example, a stored "True"
                                                // gives false, and a stored "False" gives true.
                                                if (Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].ReactiveData.RGB == 8)
                                                    colorball.ToggleButton = str_for_color[3] == "True";
                                                else
                                                    colorball.ToggleButton = str_for_color[3] == "False";

                                                list_colors.Add(colorball);
                                            }

                                            styleitem.ColorBall_RGB = list_colors;
                                            // Speed conversion is keyed by 5 for this style.
                                            styleitem.LightSpeed = Multimedia.Device_GM51W.SwitchSpeedtoInt(5, Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].ReactiveData.Speed);
                                        }
                                        break;
                                    case 6:
                                        {
                                            styleitem.Style = EnumStyle.Dance;
                                            List<ColorBall_RGB> list_colors_default = new List<ColorBall_RGB>();
                                            list_colors_default.Add(new ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });

                                            List<ColorBall_RGB> list_colors = new List<ColorBall_RGB>();
                                            for (int j = 0; j < list_colors_default.Count(); j++)
                                            {
                                                // Colors and flags come only from the file, under
                                                // "_Dance_Cust_Color" keys.
                                                string[] str_for_color = CFG.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Dance_Cust_Color" + (j + 1).ToString(), list_colors_default[j].R.ToString() + "," + list_colors_default[j].G.ToString() + "," + list_colors_default[j].B.ToString() + "," + (list_colors_default[j].ToggleButton ? "True" : "False").ToString()).Split(new char[] { ',' });
                                                ColorBall_RGB colorball = new ColorBall_RGB();
                                                colorball.R = Convert.ToByte(str_for_color[0]);
                                                colorball.G = Convert.ToByte(str_for_color[1]);
                                                colorball.B = Convert.ToByte(str_for_color[2]);
                                                colorball.ToggleButton = str_for_color[3] == "True";
                                                list_colors.Add(colorball);
                                            }

                                            styleitem.ColorBall_RGB = list_colors;
                                            // For this style the slider value is the device's
                                            // fade-out, converted by SwitchFadeOuttoInt, instead
                                            // of a speed.
                                            styleitem.LightSpeed = Multimedia.Device_GM51W.SwitchFadeOuttoInt(6, Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].DanceData.fadeout);
                                        }
                                        break;
                                    case 7:
                                        {
                                            styleitem.Style = EnumStyle.Radar;
                                            List<ColorBall_RGB> list_colors_default = new List<ColorBall_RGB>();
                                            list_colors_default.Add(new ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                            list_colors_default.Add(new ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });

                                            List<ColorBall_RGB> list_colors = new List<ColorBall_RGB>();
                                            for (int j = 0; j < list_colors_default.Count(); j++)
                                            {
                                                string[] str_for_color = CFG.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Radar_Cust_Color" + (j + 1).ToString(), list_colors_default[j].R.ToString() + "," + list_colors_default[j].G.ToString() + "," + list_colors_default[j].B.ToString() + "," + (list_colors_default[j].ToggleButton ? "True" : "False").ToString()).Split(new char[] { ',' });
                                                ColorBall_RGB colorball = new ColorBall_RGB();

                                                // Radar balls take the device's radar color; as in
                                                // the reactive case, the file supplies only the
                                                // toggle flag.
                                                colorball.R = Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].RadarData.R;
                                                colorball.G = Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].RadarData.G;
                                                colorball.B = Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].RadarData.B;

                                                // The comparison value here is 1: when RGB equals 1
                                                // the stored flag is kept, otherwise it is inverted.
                                                if (Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].RadarData.RGB == 1)
                                                    colorball.ToggleButton = str_for_color[3] == "True";
                                                else
                                                    colorball.ToggleButton = str_for_color[3] == "False";

                                                list_colors.Add(colorball);
                                            }

                                            styleitem.ColorBall_RGB = list_colors;
                                            // Radar is the only style that sets both fields from
                                            // the device: speed into LightSpeed and fade-out into
                                            // WaveLenth, which later feeds the wavelength slider.
                                            styleitem.LightSpeed = Multimedia.Device_GM51W.SwitchSpeedtoInt(7, Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].RadarData.Speed);
                                            styleitem.WaveLenth = Multimedia.Device_GM51W.SwitchFadeOuttoInt(7, Multimedia.Device_GM51W.LED_Custom_Group[i_Profile * 3 + i].RadarData.fadeout);

                                            break;
                                        }
                                }
                                // Added in loop order, so the list position equals i_style.
                                list_styleitem.Add(styleitem);
                            }

                            // Assigned only when the device index is valid, which the outer check
                            // already ensures, so each zone gets a style list.
                            zoneitem.List_StyleItem = list_styleitem;
                        }

                        list_ZoneItem.Add(zoneitem);

                        // The zone outline is filled with the first ball of the zone's selected
                        // style at alpha 102 of 255, about 40% opacity. The selected index must be
                        // within List_StyleItem and that style must have at least one ball, or the
                        // indexing throws.
                        List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb((byte)102, zoneitem.List_StyleItem[zoneitem.StyleSelectedIndex].ColorBall_RGB[0].R, zoneitem.List_StyleItem[zoneitem.StyleSelectedIndex].ColorBall_RGB[0].G, zoneitem.List_StyleItem[zoneitem.StyleSelectedIndex].ColorBall_RGB[0].B));
                        List_Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)255, (byte)255, (byte)255));
                        List_Zone_Path[i].StrokeThickness = 0;
                    }
                    // Profiles are appended in order 0, 1, 2, so
                    // List_Profile_Zone[CurrentProfileIndex - 1] is the current profile.
                    List_Profile_Zone.Add(list_ZoneItem);
                }

                // Closes the remote-control period opened before the reads, once every profile and
                // zone has been read.
                Multimedia.Device_GM51W.DisableRemoteControl();
            }
        }
        /// <summary>
        /// Hides the main window's normal style controls and shows the advanced per-zone layout.
        /// For the first selected zone of the current profile, it shows only that style's color
        /// balls, sliders and direction choices, filled from the zone's StyleItem. It ends by
        /// recoloring all zone outlines.
        /// </summary>
        public void Advanced_Style_UI_Default()
        {
            // ColorBall_Count is the running position into the style's ColorBall_RGB list as each
            // checkbox is colored, so it must start at 0 before any checkbox is added.
            MainData.main_window.ColorBall_Count = 0;
            // Both wrap panels are emptied because checkboxes and radio buttons are moved into the
            // advanced panel per style; leftover children would be counted and colored again.
            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

            // Main-window controls for the normal style view are hidden; UI_GoBack_Setting makes
            // these visible again.
            MainData.main_window.tbLED.Visibility = Visibility.Hidden;
            MainData.main_window.Border_tbDevice.Visibility = Visibility.Hidden;
            MainData.main_window.rectMainStyleLine.Visibility = Visibility.Hidden;
            MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Hidden;
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Hidden;
            MainData.main_window.ColorPalette.Visibility = Visibility.Hidden;
            MainData.main_window.tbFavoriteColor.Visibility = Visibility.Hidden;
            MainData.main_window.canFavoriteColors.Visibility = Visibility.Hidden;
            MainData.main_window.Button_Customize.Visibility = Visibility.Hidden;
            MainData.main_window.Customize_Tip.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_DevicePanel.Visibility = Visibility.Hidden;

            // Split line, Apply, Cancel and the customize title are shown; UI_GoBack_Setting hides
            // them again.
            MainData.main_window.rect_PerKeySplit.Visibility = Visibility.Visible;
            MainData.main_window.Button_Apply.Visibility = Visibility.Visible;
            MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Visible;

            MainData.main_window.grid_PerKeySetting.Visibility = Visibility.Visible;
            // The settings grid is moved and made 800 high to fit the advanced layout; these
            // values are not restored by UI_GoBack_Setting.
            MainData.main_window.grid_PerKeySetting.Margin = new Thickness(367, 200, 0, 0);
            MainData.main_window.grid_PerKeySetting.Height = 800;
            MainData.main_window.grid_PerKeySetting_Advanced.Height = 800;
            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Visible;
            GM51W_Image.Visibility = Visibility.Visible;

            // Color, speed, wavelength and direction groups start hidden or in their default
            // state, and each style case below turns on only what it needs.
            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Visible;
            MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Visible;
            MainData.main_window.TextBlock_ColorSetting_Advanced_TriggerColor.Visibility = Visibility.Hidden;
            MainData.main_window.TextBlock_ColorSetting_Advanced_BackgroundColor.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Hidden;

            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_Direction_Advanced_Radar.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_Direction_Advanced_Wave.Visibility = Visibility.Hidden;

            // This panel's own zone picker and combo boxes are shown alongside the main-window
            // changes.
            Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Visible;
            wrapPanel_Zone_SelectArea.Visibility = Visibility.Visible;
            wrapPanel_Zone_ComboBox.Visibility = Visibility.Visible;

            //颜色选择栏初始化
            for (int i = 0; i < List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1].Count; i++)
            {
                // The profile number is 1-based, so profile 1 reads List_Profile_Zone[0]; a
                // profile number of 0 would throw here.
                ZoneItem zoneitem = List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i];
                // Only the first selected zone is drawn, because the break after the switch leaves
                // the loop.
                if (zoneitem.IsSelected)
                {
                    // Cases follow the zone's StyleSelectedIndex, and each case reads
                    // List_StyleItem at that same index.
                    switch (zoneitem.StyleSelectedIndex)
                    {
                        case 0://off
                            {
                                // Each case stores its own effect code in GM51W_Effect; the codes
                                // are not equal to the case numbers, e.g. case 1 stores 4.
                                GM51W_Effect = 0;//ACPI_Cmd_Off;
                                // One checkbox is added, so the loop runs once and colors it from
                                // ball 0.
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                                foreach (CheckBox _CheckBox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                {
                                    // ColorBall_Count is 0 on the first pass, so the first
                                    // checkbox takes ball 0, the next ball 1 and so on.
                                    byte byte_R = zoneitem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                    byte byte_G = zoneitem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                    byte byte_B = zoneitem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
                                    bool toggleBUtton = zoneitem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;

                                    // A ball that is switched on is drawn fully opaque (alpha
                                    // 255); one that is off is drawn at alpha 38 with the disabled
                                    // style.
                                    _CheckBox.Background = new SolidColorBrush(Color.FromArgb(toggleBUtton ? (byte)255 : (byte)38, byte_R, byte_G, byte_B));
                                    _CheckBox.Style = TryFindResource(toggleBUtton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    // Advanced after each checkbox, so a style with more
                                    // checkboxes than balls would index past the list.
                                    MainData.main_window.ColorBall_Count++;
                                }
                            }
                            break;
                        case 1://No Animation
                            {
                                GM51W_Effect = 4;//Steady
                                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                                foreach (CheckBox _CheckBox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                {
                                    byte byte_R = zoneitem.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                    byte byte_G = zoneitem.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                    byte byte_B = zoneitem.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
                                    bool toggleBUtton = zoneitem.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;

                                    _CheckBox.Background = new SolidColorBrush(Color.FromArgb(toggleBUtton ? (byte)255 : (byte)38, byte_R, byte_G, byte_B));
                                    _CheckBox.Style = TryFindResource(toggleBUtton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    MainData.main_window.ColorBall_Count++;
                                }
                                // Labels show 1s to 15s and the slider range is 1 to 15. The
                                // slider is reset to 0 before its range is set, then given the
                                // stored speed.
                                MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                                MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
                                MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                                // The stored speed is cast to int, dropping any fraction, e.g. the
                                // default 1.5 would become 1.
                                MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)zoneitem.List_StyleItem[1].LightSpeed);
                            }
                            break;
                        case 2://Flashing
                            {
                                GM51W_Effect = 1;//Flash
                                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                // For this style the random-color canvas replaces the color-ball
                                // canvas, so no balls are drawn.
                                MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
                                MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Hidden;

                                MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                                MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
                                MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                                MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)zoneitem.List_StyleItem[2].LightSpeed);

                            }
                            break;
                        case 3://Wave
                            {
                                GM51W_Effect = 5;//Wave
                                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
                                MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Hidden;

                                // Direction choices are shown only for this style and the radar
                                // case below.
                                MainData.main_window.Grid_Direction_Advanced_Wave.Visibility = Visibility.Visible;

                                MainData.main_window.TextBlock_LightSpeed_Min.Text = "2s";
                                MainData.main_window.TextBlock_LightSpeed_Max.Text = "12s";
                                MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                // The labels read 2s to 12s while the slider runs from 1 to 6, so
                                // each slider step spans two seconds of label range.
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 6;
                                MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)zoneitem.List_StyleItem[3].LightSpeed);

                                // The radio button whose Tag equals the stored wave direction is
                                // checked; the RadioButton_ZoneArea_Checked and
                                // ComboBox_Style_ZoneArea_Changed handlers update that stored
                                // index before this panel is rebuilt.
                                foreach (RadioButton _RadioButton in MainData.main_window.WrapPanel_Advanced_Direction_Wave.Children.OfType<RadioButton>())
                                {
                                    if (Convert.ToInt32(_RadioButton.Tag) == MainData.main_window.Advanced_WaveDirection_CurrentIndex)
                                    {
                                        _RadioButton.IsChecked = true;
                                    }
                                }
                            }
                            break;
                        case 4://Dance
                            {
                                GM51W_Effect = 6;//Dance
                                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                                // Two radio buttons, a rainbow image and one checkbox are added,
                                // and the radio buttons are told apart by their Tag values 0 and
                                // 1.
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);


                                // The first ball's flag picks the radio button: on selects Tag 0,
                                // off selects Tag 1.
                                bool toggleBUtton_RGB = zoneitem.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
                                int index_rgb = 0;
                                if (toggleBUtton_RGB)
                                    index_rgb = 0;
                                else
                                    index_rgb = 1;
                                // Only the radio button matching index_rgb enters the inner loop,
                                // so the single checkbox is colored once.
                                foreach (RadioButton _RadioButton in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                                {
                                    if (Convert.ToInt32(_RadioButton.Tag) == index_rgb)
                                    {
                                        _RadioButton.IsChecked = true;

                                        foreach (CheckBox _CheckBox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                        {
                                            byte byte_R = zoneitem.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                            byte byte_G = zoneitem.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                            byte byte_B = zoneitem.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;

                                            // With Tag 0 chosen, the color ball is shown dimmed at
                                            // alpha 51 with the disabled style. With Tag 1 chosen,
                                            // it is fully opaque and active.
                                            if (Convert.ToInt32(_RadioButton.Tag) == 0)
                                            {
                                                _CheckBox.Background = new SolidColorBrush(Color.FromArgb((byte)(51), byte_R, byte_G, byte_B));
                                                _CheckBox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                            }
                                            else
                                            {
                                                _CheckBox.Background = new SolidColorBrush(Color.FromArgb((byte)(255), byte_R, byte_G, byte_B));
                                                _CheckBox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                            }

                                            // ColorBall_Count is advanced here too, so it ends at
                                            // 1 after the single checkbox.
                                            MainData.main_window.ColorBall_Count++;
                                        }
                                    }
                                }

                                MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                                MainData.main_window.TextBlock_LightSpeed_Max.Text = "8s";
                                MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                // Range 1 to 8 matches the 1s to 8s labels set just above.
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 8;
                                MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)zoneitem.List_StyleItem[4].LightSpeed);
                            }
                            break;
                        case 5://Breath
                            {
                                GM51W_Effect = 2;//Breath
                                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
                                MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Hidden;

                                MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                                MainData.main_window.TextBlock_LightSpeed_Max.Text = "5s";
                                MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 5;
                                MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)zoneitem.List_StyleItem[5].LightSpeed);
                            }
                            break;
                        case 6://Radar
                            {
                                GM51W_Effect = 3;//Radar
                                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                // Speed, wavelength and radar direction are all shown for this
                                // style.
                                MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Grid_Direction_Advanced_Radar.Visibility = Visibility.Visible;

                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                                // Same flag-to-radio mapping as the earlier two-radio case: first
                                // ball on selects Tag 0, off selects Tag 1.
                                bool toggleBUtton_RGB = zoneitem.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
                                int index_rgb = 0;
                                if (toggleBUtton_RGB)
                                    index_rgb = 0;
                                else
                                    index_rgb = 1;
                                foreach (RadioButton _RadioButton in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                                {
                                    if (Convert.ToInt32(_RadioButton.Tag) == index_rgb)
                                    {
                                        _RadioButton.IsChecked = true;
                                        foreach (CheckBox _CheckBox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                        {
                                            byte byte_R = zoneitem.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                            byte byte_G = zoneitem.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                            byte byte_B = zoneitem.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;

                                            if (Convert.ToInt32(_RadioButton.Tag) == 0)
                                            {
                                                _CheckBox.Background = new SolidColorBrush(Color.FromArgb((byte)(51), byte_R, byte_G, byte_B));
                                                _CheckBox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                            }
                                            else
                                            {
                                                _CheckBox.Background = new SolidColorBrush(Color.FromArgb((byte)(255), byte_R, byte_G, byte_B));
                                                _CheckBox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                            }
                                            MainData.main_window.ColorBall_Count++;
                                        }
                                    }
                                }

                                MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                                MainData.main_window.TextBlock_LightSpeed_Max.Text = "5s";
                                MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                // Both sliders are reset to 0 before their ranges are set to 1 to
                                // 3.
                                MainData.main_window.Slider_WaveLenth_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 3;
                                MainData.main_window.Slider_WaveLenth_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_WaveLenth_Advanced._slider.Maximum = 3;
                                // The wavelength slider takes the value loaded from the device's
                                // radar fade-out, cast to int.
                                MainData.main_window.Slider_WaveLenth_Advanced.SetFeedBackValue((int)zoneitem.List_StyleItem[6].WaveLenth);
                                MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)zoneitem.List_StyleItem[6].LightSpeed);
                                // The radar direction is restored the same way as the wave
                                // direction, by matching each radio button's Tag to the stored
                                // index.
                                foreach (RadioButton _RadioButton in MainData.main_window.WrapPanel_Advanced_Direction_Radar.Children.OfType<RadioButton>())
                                {
                                    if (Convert.ToInt32(_RadioButton.Tag) == MainData.main_window.Advanced_RadarDirection_CurrentIndex)
                                    {
                                        _RadioButton.IsChecked = true;
                                    }
                                }
                            }
                            break;
                    }

                    // Leaves the zone loop after the first selected zone, so a later zone that is
                    // still marked selected is not drawn.
                    break;
                }
            }
            // Zone outlines are recolored after every rebuild so they match the data just shown.
            SyncSettingtoUI();
        }
        /// <summary>
        /// Restores the main window's normal layout and then clears the main window's flag for this
        /// customize mode.
        /// </summary>
        public void Advanced_Style_UI_GoBack()
        {
            UI_GoBack_Setting();
            MainData.main_window.bGM51W_Customize = false;
        }
        /// <summary>
        /// Reverses the visibility changes that Advanced_Style_UI_Default made to the main window
        /// and to this panel's zone controls.
        /// </summary>
        public void UI_GoBack_Setting()
        {
            // Normal style controls become visible again.
            MainData.main_window.tbLED.Visibility = Visibility.Visible;
            MainData.main_window.Border_tbDevice.Visibility = Visibility.Visible;
            MainData.main_window.rectMainStyleLine.Visibility = Visibility.Visible;
            MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Visible;
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Visible;
            MainData.main_window.ColorPalette.Visibility = Visibility.Visible;
            MainData.main_window.tbFavoriteColor.Visibility = Visibility.Visible;
            MainData.main_window.canFavoriteColors.Visibility = Visibility.Visible;
            MainData.main_window.Button_Customize.Visibility = Visibility.Visible;
            MainData.main_window.Customize_Tip.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_DevicePanel.Visibility = Visibility.Visible;

            // Advanced controls, Apply, Cancel and the customize title are hidden again.
            MainData.main_window.rect_PerKeySplit.Visibility = Visibility.Hidden;
            MainData.main_window.Button_Apply.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Hidden;
            MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.grid_PerKeySetting.Visibility = Visibility.Hidden;
            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Hidden;

            // This panel's zone picker and style combo boxes are hidden last.
            Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Hidden;
            wrapPanel_Zone_SelectArea.Visibility = Visibility.Hidden;
            wrapPanel_Zone_ComboBox.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Fills each zone's style combo box from the part at index, sets each box to the style the
        /// device reports, and copies that style into List_Profile_Zone for the current profile.
        /// List_Profile_Zone must already hold at least three zones for this profile.
        /// </summary>
        public void ComboBox_Zone_Init(int index)
        {
            // Zone 1 is checked first, which selects it before the combo boxes are filled.
            RadioButton_Zone1.IsChecked = true;

            //有很多设备存储的序列是乱掉的，需要先Capture读取配置文件，按Customized模式把三个Style设置到底层，先把自定义模式完全遍历了以同步协议中的序列。
            Multimedia.Device_GM51W.GetCustomize();
            // Every combo box gets the same items: the part's styles except the last one and any
            // named "Off".
            foreach (ComboBox _cb in wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
            {
                _cb.Items.Clear();

                string str_styleName = "";
                string str = "";
                // The loop stops one short of the style count, so the final style in the part's
                // list is never offered.
                for (int i = 0; i < MainData.List_PartItem[index].Style.Count - 1; i++)
                {
                    str_styleName = MainData.List_PartItem[index].Style[i].ToString();
                    if (str_styleName != "Off")
                    {
                        // Each style name is shown as a resource string with key "StringStyle"
                        // followed by the name; if the resource is missing, TryFindResource
                        // returns null and a null item is added.
                        str = (string)MainData.main_entry.TryFindResource("StringStyle" + str_styleName);
                        _cb.Items.Add(str);
                    }
                }
            }

            // Zone 1 mirrors the device's left style, zone 2 the middle and zone 3 the right. Each
            // index is also stored in the profile data so the rest of the panel reads the same
            // value.
            ComboBox_Style_Zone1.SelectedIndex = (int)Multimedia.Device_GM51W.LED_Zone_Left_Style;
            Class_GM51W.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][0].StyleSelectedIndex = (int)Multimedia.Device_GM51W.LED_Zone_Left_Style;
            ComboBox_Style_Zone2.SelectedIndex = (int)Multimedia.Device_GM51W.LED_Zone_Middle_Style;
            Class_GM51W.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][1].StyleSelectedIndex = (int)Multimedia.Device_GM51W.LED_Zone_Middle_Style;
            ComboBox_Style_Zone3.SelectedIndex = (int)Multimedia.Device_GM51W.LED_Zone_Right_Style;
            Class_GM51W.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][2].StyleSelectedIndex = (int)Multimedia.Device_GM51W.LED_Zone_Right_Style;
        }
        /// <summary>
        /// When a style box gains focus, the zone radio button with the same Uid is checked, so the
        /// zone being edited becomes the selected zone. This raises that radio button's Checked
        /// event.
        /// </summary>
        private void ComboBox_Style_ZoneArea_GotFocus(object sender, RoutedEventArgs e)
        {
            ComboBox _cb = sender as ComboBox;
            // Combo boxes and radio buttons are paired only by equal Uid strings.
            foreach (RadioButton _RadioButton in wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
            {
                if (_RadioButton.Uid == _cb.Uid)
                {
                    _RadioButton.IsChecked = true;
                    break;
                }
            }
        }
        /// <summary>
        /// Runs when a zone radio button is checked. It marks the checked zone as selected and
        /// every other zone as not selected, loads its direction from the device, and rebuilds the
        /// controls for that zone. Any exception is caught and dropped.
        /// </summary>
        private void RadioButton_ZoneArea_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The profile number is 1-based; a value of 0 or less is clamped to slot 0 instead
                // of producing -1.
                int profileIndex = MainData.main_window.CurrentProfileIndex - 1;
                if (profileIndex < 0)
                    profileIndex = 0;

                // Every zone radio button is visited, so each zone's IsSelected flag is rewritten,
                // not only the one that changed.
                foreach (RadioButton _RadioButton in wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                {
                    // Uid holds the 1-based zone number, e.g. "2" gives zone index 1; a
                    // non-numeric Uid throws and ends the loop through the catch.
                    int _zoneIndex = Convert.ToInt32(_RadioButton.Uid) - 1;
                    if (_RadioButton.IsChecked == true)
                    {
                        // Advanced_Style_UI_Default is called while later zones may still hold
                        // their old IsSelected; it stops at the first selected zone in order,
                        // which is this one or an earlier one already cleared.
                        Class_GM51W.List_Profile_Zone[profileIndex][_zoneIndex].IsSelected = true;
                        //Zone临时数据更新
                        switch (Class_GM51W.List_Profile_Zone[profileIndex][_zoneIndex].StyleSelectedIndex)
                        {
                            // Radar (index 6) and wave (index 3) are the styles whose direction is
                            // shown, so the stored direction is refreshed from the device group
                            // profileIndex*3 + zone before redrawing.
                            case 6://Radar
                                {
                                    MainData.main_window.Advanced_RadarDirection_CurrentIndex = Multimedia.Device_GM51W.LED_Custom_Group[profileIndex * 3 + _zoneIndex].RadarData.Dir;
                                }
                                break;
                            case 3://Wave
                                {
                                    MainData.main_window.Advanced_WaveDirection_CurrentIndex = Multimedia.Device_GM51W.LED_Custom_Group[profileIndex * 3 + _zoneIndex].WaveData.Dir;
                                }
                                break;
                        }
                        // Controls are rebuilt for each radio button that reads as checked during
                        // this pass.
                        Advanced_Style_UI_Default();
                    }
                    else
                        Class_GM51W.List_Profile_Zone[profileIndex][_zoneIndex].IsSelected = false;
                }

            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Handles a style choice in a zone combo box. It stores the new index, refreshes the
        /// stored direction for radar and wave, rebuilds the controls and writes all three zone
        /// styles to the device.
        /// </summary>
        private void ComboBox_Style_ZoneArea_Changed(object sender, SelectionChangedEventArgs e)
        {
            ComboBox _cb = sender as ComboBox;
            // Only changes made while the box is open or focused are handled, so selections set
            // from code, as in ComboBox_Zone_Init, do not write to the device here.
            if (_cb.IsDropDownOpen || _cb.IsFocused)
            {

                // SelectedIndex is -1 while the box has no selection, for example right after its
                // items are cleared.
                if (_cb.SelectedIndex > -1)
                {
                    try
                    {
                        // Unlike the radio handler, this value is not clamped, so a profile number
                        // of 0 gives -1 and the list access throws into the catch.
                        int profileIndex = MainData.main_window.CurrentProfileIndex - 1;
                        int zoneIndex = Convert.ToInt32(_cb.Uid) - 1;
                        // The main window's per-key UI lock is taken before the zone data changes.
                        MainData.main_window.PerKey_UI_Lock();
                        // The combo index is stored directly as StyleSelectedIndex, so item order
                        // in the box must match the order of List_StyleItem.
                        Class_GM51W.List_Profile_Zone[profileIndex][zoneIndex].StyleSelectedIndex = _cb.SelectedIndex;


                        //Zone临时数据更新
                        switch (_cb.SelectedIndex)
                        {
                            // The direction index for radar or wave is read from the device group
                            // for this profile and zone, e.g. profile slot 0, zone 2 uses group 2.
                            case 6://Radar
                                {
                                    MainData.main_window.Advanced_RadarDirection_CurrentIndex = Multimedia.Device_GM51W.LED_Custom_Group[profileIndex * 3 + zoneIndex].RadarData.Dir;
                                }
                                break;
                            case 3://Wave
                                {
                                    MainData.main_window.Advanced_WaveDirection_CurrentIndex = Multimedia.Device_GM51W.LED_Custom_Group[profileIndex * 3 + zoneIndex].WaveData.Dir;
                                }
                                break;
                        }

                        // Rebuilding first updates GM51W_Effect and the visible controls for the
                        // selected zone before the styles are sent.
                        Advanced_Style_UI_Default();
                        // Device write happens last, after the stored style index has changed.
                        SetEffect();
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Converts the current profile's three zone style indexes into device style values and
        /// sends them in one SetCustomize call, then recolors the zone outlines.
        /// </summary>
        public void SetEffect()
        {
            // Zones 0, 1 and 2 are read as left, middle and right, the same mapping
            // ComboBox_Zone_Init uses when loading from the device.
            int style_Zone_Left = Class_GM51W.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][0].StyleSelectedIndex;
            int style_Zone_Middle = Class_GM51W.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][1].StyleSelectedIndex;
            int style_Zone_Right = Class_GM51W.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][2].StyleSelectedIndex;
            // Each combo index is mapped by CustomizeItemToStyle before sending, so the device
            // never receives raw combo positions.
            style_Zone_Left = Multimedia.Device_GM51W.CustomizeItemToStyle(style_Zone_Left);
            style_Zone_Middle = Multimedia.Device_GM51W.CustomizeItemToStyle(style_Zone_Middle);
            style_Zone_Right = Multimedia.Device_GM51W.CustomizeItemToStyle(style_Zone_Right);

            // Argument order is middle, left, right, followed by the profile's first group index:
            // profile 2 gives (2 - 1) * 3 = 3. Each style value is cast to byte.
            Multimedia.Device_GM51W.SetCustomize((byte)style_Zone_Middle, (byte)style_Zone_Left, (byte)style_Zone_Right, (byte)((MainData.main_window.CurrentProfileIndex - 1) * 3));
            // Outlines are recolored after the write so they follow the styles just sent.
            SyncSettingtoUI();
        }

        private void ComboBox_Style_ZoneArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Recolors each zone outline of the current profile from that zone's selected style, at
        /// alpha 102, with a white stroke of zero thickness.
        /// </summary>
        public void SyncSettingtoUI()
        {
            // Zone i colors List_Zone_Path[i], so the profile must not have more zones than there
            // are paths.
            for (int i = 0; i < Class_GM51W.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1].Count; i++)
            {
                ZoneItem zoneitem = Class_GM51W.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i];

                // When the selected index is 4 or 6 and the first ball's flag is on, the outline
                // is drawn red (255, 0, 0) no matter what the stored color is. For example, index
                // 6 with ball 0 on gives a red fill at alpha 102. In every other case the fill
                // uses the first ball's color.
                if ((zoneitem.StyleSelectedIndex == 4 || zoneitem.StyleSelectedIndex == 6) && zoneitem.List_StyleItem[zoneitem.StyleSelectedIndex].ColorBall_RGB[0].ToggleButton)
                    Class_GM51W.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb((byte)102, 255, 0, 0));
                else
                    Class_GM51W.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb((byte)102, zoneitem.List_StyleItem[zoneitem.StyleSelectedIndex].ColorBall_RGB[0].R, zoneitem.List_StyleItem[zoneitem.StyleSelectedIndex].ColorBall_RGB[0].G, zoneitem.List_StyleItem[zoneitem.StyleSelectedIndex].ColorBall_RGB[0].B));

                // The stroke is set to white but given zero thickness, so only the fill is
                // visible.
                Class_GM51W.List_Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)255, (byte)255, (byte)255));
                Class_GM51W.List_Zone_Path[i].StrokeThickness = 0;
            }
        }
    }
}
