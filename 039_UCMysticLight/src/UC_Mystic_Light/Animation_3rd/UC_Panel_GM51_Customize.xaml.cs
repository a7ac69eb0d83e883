/*
 * Loads, shows and applies per-zone lighting styles for one device. When the panel loads, it reads
 * stored customize data for three profiles of zones from the device and from a per-profile INI
 * file into the shared Class_GM51.List_Profile_Zone array, then copies the device's current zone
 * styles into the zone combo boxes. Advanced_Style_UI_Default switches the main window to the
 * per-zone layout and fills colour balls and sliders from the first selected zone of the current
 * profile; SyncSettingtoUI paints each zone path with that zone's colour. Zone radio buttons and
 * combo boxes are paired by Uid: checking a radio changes which zone is shown, and choosing a
 * style in a combo stores it, redraws the panel and sends all three zone styles to the device
 * inside an enable/disable remote-control pair. Device slots are addressed as profile index * 3 +
 * zone index, and CurrentProfileIndex is treated as 1-based throughout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// Interaction logic for UC_Panel_GM51_Customize.xaml
    /// </summary>
    public partial class UC_Panel_GM51_Customize : UserControl
    {
        /// <summary>
        /// Used both as the MainDevice value searched for in MainData.List_PartItem, to find this
        /// device's style list, and as the INI section name for every zone key read and
        /// selected-zone index. Being static, it is shared by all instances of the panel.
        /// </summary>
        public static string MainDeviceName = "VID_0DB0&PID_0D51"; // Only for Dragon Section
        /// <summary>
        /// Effect code set by Advanced_Style_UI_Default from the selected zone's style position:
        /// positions 0 to 6 give 0, 4, 1, 5, 6, 2 and 3 in that order. A position with no case
        /// leaves the previous value, so before the first selection it stays 5.
        /// </summary>
        public Byte GM51_Effect = 5;
        public double Slider_Period = 1;
        public double Slider_WaveLenth = 1;

        public List<Class_GM51.ColorBlock> list_Color = new List<Class_GM51.ColorBlock>();

        public List<Class_GM51.ColorBlock> list_Color_Zone1 = new List<Class_GM51.ColorBlock>();
        public List<Class_GM51.ColorBlock> list_Color_Zone2 = new List<Class_GM51.ColorBlock>();
        public List<Class_GM51.ColorBlock> list_Color_Zone3 = new List<Class_GM51.ColorBlock>();


        /// <summary>
        /// Loads the preview picture once at construction. Any failure, such as a missing file or a
        /// bad path, is swallowed so the control still builds and GM51_Image simply has no source.
        /// </summary>
        public UC_Panel_GM51_Customize()
        {
            InitializeComponent();
            try
            {
                BitmapImage btm = new BitmapImage();
                btm.BeginInit();
                // OnLoad makes EndInit read the whole file into memory, so the bitmap is complete
                // here and the file is not kept open afterwards.
                btm.CacheOption = BitmapCacheOption.OnLoad;
                // The folder is built by appending a fixed relative path to the 32-bit Program
                // Files directory, and Path.Combine then adds the file name.
                btm.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\MSI\\MSI Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Mouse", "GM51W_Customize.png"));
                btm.EndInit();
                GM51_Image.Source = btm;
            }
            catch
            {
            }
        }

        // ---------------------
        // Advanced PerKey Customized
        // ---------------------

        // Start Init
        public void UI_Loaded()
        {
            // BeginInvoke returns at once and the lambda runs later on the UI thread. Inside it
            // the order matters: the profile array must exist before ComboBox_Zone_Init writes
            // StyleSelectedIndex into it, and Advanced_Style_UI_Default reads that array, so it
            // runs last.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Multimedia.Device_GM51.SetProfileStyle_Customize();
                Multimedia.List_GM51();

                // Fills Class_GM51.List_Profile_Zone with three profiles of zones; both calls
                // after it index that list, and it is cleared and refilled on every load.
                Array_ColorBall_Advanced_Init();
                // CurrentPartIndex is passed as a position in MainData.List_PartItem; its style
                // list supplies the names shown in the zone combo boxes.
                ComboBox_Zone_Init(MainData.main_window.CurrentPartIndex);

                // Apply and Cancel are enabled before the layout switch below makes them visible.
                MainData.main_window.Button_Apply.IsEnabled = true;
                MainData.main_window.PerKey_Button_Cancel.IsEnabled = true;
                Advanced_Style_UI_Default();

            }), null);
        }

        /// <summary>
        /// Get Profile Setting from INI, and Save in Array[Profile][Zone][StyleItem]
        /// </summary>
        public void Array_ColorBall_Advanced_Init()
        {
            // The file name uses the 1-based current profile, so profile 2 reads Profile_2.cfg.
            // Every zone key read while building all three profiles comes from this one file.
            Class_INI ini = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");

            // FindIndex returns -1 when no part item has this MainDevice. Then nothing below runs
            // and List_Profile_Zone keeps whatever it held before.
            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
            if (index > -1 && index < MainData.List_PartItem.Count)
            {
                // Cleared because profiles are appended with Add. Without it a second load would
                // push new profiles after the old ones, and index CurrentProfileIndex - 1 would
                // still find the old data.
                Class_GM51.List_Profile_Zone.Clear();
                // Remote control is enabled before any per-slot device read in the loop and
                // disabled again after the last profile is added.
                Multimedia.Device_GM51.EnableRemoteControl();
                Multimedia.Device_GM51.SetIntoCustomize(false);

                // Three profiles are built, each with one ZoneItem per entry in List_Zone_Path.
                // Each zone first asks the device for slot profileNo * 3 + zoneNo; for example
                // profile 1, zone 2 loads slot 5. It then reads its selected flag and style
                // position from the INI: Cust_Selected_Zone_Index defaults to "0", so zone index 0
                // is selected, and ZoneN_StyleSelectedIndex defaults to 1.
                for (int profileNo = 0; profileNo < 3; profileNo++)
                {
                    // Add blank profile into array
                    List<Class_GM51.ZoneItem> profileItem = new List<Class_GM51.ZoneItem>();

                    // Loop List_Zone_Path to fill Profile Item
                    for (int zoneNo = 0; zoneNo < Class_GM51.List_Zone_Path.Count; zoneNo++)
                    {
                        #region Set Zone Profiles

                        // Read Zone Style Profile
                        Multimedia.Device_GM51.GetLED_Customize_Data((byte)(profileNo * 3 + zoneNo));

                        // ---------------------------- //
                        // init Zone Profile
                        Class_GM51.ZoneItem z = new Class_GM51.ZoneItem();

                        // Zone Index
                        z.Index = zoneNo;

                        // Zone Show Name
                        z.ShowName = "Zone" + (zoneNo + 1).ToString();

                        // Zone Select Index
                        z.IsSelected = (ini.IniReadValue(MainDeviceName, "Cust_Selected_Zone_Index", "0") == zoneNo.ToString()) ? true : false;

                        // Zone Style Index
                        z.StyleSelectedIndex = Convert.ToInt32(ini.IniReadValue(MainDeviceName, "Zone" + (zoneNo + 1).ToString() + "_StyleSelectedIndex", "1"));


                        // ---------------------------- //
                        #endregion

                        #region Fill Style Item

                        if (index > -1)
                        {
                            // Style Item
                            List<Class_GM51.StyleItem> style_list = new List<Class_GM51.StyleItem>();

                            // From MainData.List_PartItem, read Style, skip (-2=custom) (-1=none)
                            for (int styleNo = 0; styleNo < MainData.List_PartItem[index].Style.Count - 2; styleNo++)
                            {
                                // init Style
                                Class_GM51.StyleItem x = new Class_GM51.StyleItem();
                                // Defaults for fields a case does not overwrite. The steady case
                                // keeps LightSpeed 6 and WaveLenth 1.5, and only the Radar case
                                // replaces WaveLenth.
                                x.Brightness = 3;
                                x.LightSpeed = 6;
                                x.WaveLenth = 1.5;

                                // set ColorBall, SteadyColorBall, BreathColorBall, CycleColorBall, WaveColorBall, ReactiveColorBall, DanceColorBall, RadarColorBall
                                switch (styleNo + 1)
                                {
                                    // The switch is on styleNo + 1, so list position n holds the
                                    // style of case n + 1: position 0 is NoAnimation, 1 Breath, 2
                                    // ColorCycle, 3 Wave, 4 Reactive, 5 Dance and 6 Radar. The
                                    // loop runs Style.Count - 2 times, so a style list of 9
                                    // entries builds exactly these seven positions.
                                    case 0:
                                        x.Style = EnumStyle.Off;
                                        // No parameter

                                        break;
                                    case 1:
                                        x.Style = EnumStyle.NoAnimation;
                                        // Steady ColorBall
                                        List<Class_GM51.ColorBall_RGB> list_color_ballItem_Steady = new List<Class_GM51.ColorBall_RGB>();
                                        // This default ball only supplies the INI fallback text
                                        // "255,0,126,True". The steady colour itself is taken from
                                        // the device data loaded for this slot.
                                        list_color_ballItem_Steady.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 126, ToggleButton = true });

                                        // Rebuilt ball list; one ball is added per default ball,
                                        // so the steady style always holds one ball.
                                        List<Class_GM51.ColorBall_RGB> list_ball_Steady = new List<Class_GM51.ColorBall_RGB>();
                                        for (int ballNo = 0; ballNo < list_color_ballItem_Steady.Count; ballNo++)
                                        {
                                            // Get Ball Data
                                            string[] rgbs = ini.IniReadValue(MainDeviceName, "Zone" + (zoneNo + 1).ToString() + "_Steady_Cust_Color" + (ballNo + 1).ToString(),
                                                list_color_ballItem_Steady[ballNo].R.ToString() + "," + list_color_ballItem_Steady[ballNo].G.ToString() + "," + list_color_ballItem_Steady[ballNo].B.ToString() + "," + (list_color_ballItem_Steady[ballNo].ToggleButton ? "True" : "False").ToString()).Split(',');

                                            // Set Ball Data
                                            Class_GM51.ColorBall_RGB ball = new Class_GM51.ColorBall_RGB();
                                            // Slot index profileNo * 3 + zoneNo is the same one
                                            // passed to GetLED_Customize_Data for this zone, so
                                            // the colour comes from the read just made.
                                            ball.R = Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].SteadyData.R;
                                            ball.G = Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].SteadyData.G;
                                            ball.B = Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].SteadyData.B;
                                            // Only the on/off flag comes from the INI. The fourth
                                            // comma field is compared case-sensitively with
                                            // "True", so "true" or any other text turns the ball
                                            // off, and a stored value with fewer than four fields
                                            // throws IndexOutOfRangeException.
                                            ball.ToggleButton = (rgbs[3] == "True") ? true : false;
                                            // ----- Add to List --- //
                                            list_ball_Steady.Add(ball);
                                        }
                                        // Steady ColorBall - Assign To Item
                                        x.ColorBall_RGB = list_ball_Steady;

                                        // Converts the device's raw steady brightness to the
                                        // slider value. The first argument is this style's case
                                        // number; each later case passes its own number to these
                                        // conversions.
                                        x.Brightness = Multimedia.Device_GM51.SwitchBrightnesstoInt(1, Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].SteadyData.Brightness);

                                        break;
                                    case 2:
                                        x.Style = EnumStyle.Breath;
                                        // Breath ColorBall
                                        List<Class_GM51.ColorBall_RGB> list_color_ballItem_Breath = new List<Class_GM51.ColorBall_RGB>();
                                        // Each zone gets its own first default colour, followed by
                                        // a shared yellow and two disabled cyan balls. A zone
                                        // number above 3 adds no defaults, so the loop below adds
                                        // nothing and Breath ends with an empty ball list.
                                        switch (zoneNo + 1)
                                        {
                                            case 1: // 1st zone ==> [red][yellow][cyan][cyan]
                                                list_color_ballItem_Breath.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                                list_color_ballItem_Breath.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 185, B = 15, ToggleButton = true });
                                                list_color_ballItem_Breath.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                list_color_ballItem_Breath.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                break;
                                            case 2:// 2nd zone ==> [lime][yellow][cyan][cyan]
                                                list_color_ballItem_Breath.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                                list_color_ballItem_Breath.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 185, B = 15, ToggleButton = true });
                                                list_color_ballItem_Breath.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                list_color_ballItem_Breath.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                break;
                                            case 3:// 3rd zone ==> [blue][yellow][cyan][cyan]
                                                list_color_ballItem_Breath.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                                list_color_ballItem_Breath.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 185, B = 15, ToggleButton = true });
                                                list_color_ballItem_Breath.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                list_color_ballItem_Breath.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                break;
                                        }

                                        // All balls built here receive the same device BreathData
                                        // colour. They differ only in their on/off flags, which
                                        // come from the INI or from the true, true, false, false
                                        // defaults.
                                        List<Class_GM51.ColorBall_RGB> list_ball_Breath = new List<Class_GM51.ColorBall_RGB>();
                                        for (int ballNo = 0; ballNo < list_color_ballItem_Breath.Count; ballNo++)
                                        {
                                            // Get Ball Data
                                            string[] rgbs = ini.IniReadValue(MainDeviceName, "Zone" + (zoneNo + 1).ToString() + "_Breath_Cust_Color" + (ballNo + 1).ToString(),
                                                   list_color_ballItem_Breath[ballNo].R.ToString() + "," + list_color_ballItem_Breath[ballNo].G.ToString() + "," + list_color_ballItem_Breath[ballNo].B.ToString() + "," + (list_color_ballItem_Breath[ballNo].ToggleButton ? "True" : "False").ToString()).Split(',');

                                            // Set Ball Data
                                            Class_GM51.ColorBall_RGB ball = new Class_GM51.ColorBall_RGB();
                                            ball.R = Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].BreathData.R;
                                            ball.G = Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].BreathData.G;
                                            ball.B = Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].BreathData.B;
                                            ball.ToggleButton = (rgbs[3] == "True") ? true : false;
                                            // ----- Add to List --- //
                                            list_ball_Breath.Add(ball);
                                        }
                                        // Breath ColorBall - Assign To Item
                                        x.ColorBall_RGB = list_ball_Breath;
                                        // LightSpeed
                                        x.LightSpeed = Multimedia.Device_GM51.SwitchSpeedtoInt(2, Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].BreathData.Speed);
                                        // Brightness
                                        x.Brightness = Multimedia.Device_GM51.SwitchBrightnesstoInt(2, Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].BreathData.Brightness);

                                        break;
                                    case 3: // ColorCycle
                                        // ColorCycle, Wave and Dance differ from the
                                        // device-coloured styles: their ball colours come entirely
                                        // from the INI strings.
                                        x.Style = EnumStyle.ColorCycle;
                                        // ColorCycle ColorBall
                                        List<Class_GM51.ColorBall_RGB> list_color_ballItem_ColorCycle = new List<Class_GM51.ColorBall_RGB>();
                                        // Seven defaults: six enabled colours and a disabled
                                        // seventh. They are written as fallback strings; for
                                        // example, ball 2 becomes "255,255,0,True" under key
                                        // ZoneN_ColorCycle_Cust_Color2.
                                        list_color_ballItem_ColorCycle.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                        list_color_ballItem_ColorCycle.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                        list_color_ballItem_ColorCycle.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                        list_color_ballItem_ColorCycle.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                        list_color_ballItem_ColorCycle.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                        list_color_ballItem_ColorCycle.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                        list_color_ballItem_ColorCycle.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });


                                        List<Class_GM51.ColorBall_RGB> list_ball_ColorCycle = new List<Class_GM51.ColorBall_RGB>();
                                        for (int ballNo = 0; ballNo < list_color_ballItem_ColorCycle.Count; ballNo++)
                                        {
                                            // Get Ball Data
                                            string[] rgbs = ini.IniReadValue(MainDeviceName, "Zone" + (zoneNo + 1).ToString() + "_ColorCycle_Cust_Color" + (ballNo + 1).ToString(),
                                                   list_color_ballItem_ColorCycle[ballNo].R.ToString() + "," + list_color_ballItem_ColorCycle[ballNo].G.ToString() + "," + list_color_ballItem_ColorCycle[ballNo].B.ToString() + "," + (list_color_ballItem_ColorCycle[ballNo].ToggleButton ? "True" : "False").ToString()).Split(',');

                                            // Set Ball Data
                                            Class_GM51.ColorBall_RGB ball = new Class_GM51.ColorBall_RGB();
                                            // Convert.ToByte accepts only 0 to 255. A stored "300"
                                            // throws OverflowException and non-numeric text throws
                                            // FormatException, and this method has no catch, so
                                            // the error leaves the build part-way.
                                            ball.R = Convert.ToByte(rgbs[0]);
                                            ball.G = Convert.ToByte(rgbs[1]);
                                            ball.B = Convert.ToByte(rgbs[2]);
                                            ball.ToggleButton = (rgbs[3] == "True") ? true : false;

                                            // ----- Add to List --- //
                                            list_ball_ColorCycle.Add(ball);
                                        }
                                        // Cycle ColorBall - Assign To Item
                                        x.ColorBall_RGB = list_ball_ColorCycle;

                                        // LightSpeed
                                        x.LightSpeed = Multimedia.Device_GM51.SwitchSpeedtoInt(3, Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].ColorCycleData.Speed);
                                        // Brightness
                                        x.Brightness = Multimedia.Device_GM51.SwitchBrightnesstoInt(3, Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].ColorCycleData.Brightness);

                                        break;
                                    case 4:
                                        // Same seven-ball default set as ColorCycle. The ball 0
                                        // flag later decides between the rainbow and customised
                                        // colour modes in Advanced_Style_UI_Default and
                                        // SyncSettingtoUI.
                                        x.Style = EnumStyle.Wave;
                                        // Wave ColorBall
                                        List<Class_GM51.ColorBall_RGB> list_color_ballItem_Wave = new List<Class_GM51.ColorBall_RGB>();
                                        list_color_ballItem_Wave.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                        list_color_ballItem_Wave.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                        list_color_ballItem_Wave.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                        list_color_ballItem_Wave.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                        list_color_ballItem_Wave.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                        list_color_ballItem_Wave.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                        list_color_ballItem_Wave.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });


                                        List<Class_GM51.ColorBall_RGB> list_ball_Wave = new List<Class_GM51.ColorBall_RGB>();
                                        for (int ballNo = 0; ballNo < list_color_ballItem_Wave.Count; ballNo++)
                                        {
                                            // Get Ball Data
                                            string[] rgbs = ini.IniReadValue(MainDeviceName, "Zone" + (zoneNo + 1).ToString() + "_Wave_Cust_Color" + (ballNo + 1).ToString(),
                                                   list_color_ballItem_Wave[ballNo].R.ToString() + "," + list_color_ballItem_Wave[ballNo].G.ToString() + "," + list_color_ballItem_Wave[ballNo].B.ToString() + "," + (list_color_ballItem_Wave[ballNo].ToggleButton ? "True" : "False").ToString()).Split(',');

                                            // Set Ball Data
                                            Class_GM51.ColorBall_RGB ball = new Class_GM51.ColorBall_RGB();
                                            // Colour read from the INI with the same 0 to 255
                                            // parsing as ColorCycle.
                                            ball.R = Convert.ToByte(rgbs[0]);
                                            ball.G = Convert.ToByte(rgbs[1]);
                                            ball.B = Convert.ToByte(rgbs[2]);
                                            ball.ToggleButton = (rgbs[3] == "True") ? true : false;

                                            // ----- Add to List --- //
                                            list_ball_Wave.Add(ball);
                                        }
                                        // Wave ColorBall - Assign To Item
                                        x.ColorBall_RGB = list_ball_Wave;

                                        // LightSpeed
                                        x.LightSpeed = Multimedia.Device_GM51.SwitchSpeedtoInt(4, Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].WaveData.Speed);

                                        // Brightness
                                        x.Brightness = Multimedia.Device_GM51.SwitchBrightnesstoInt(4, Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].WaveData.Brightness);

                                        break;
                                    case 5:
                                        // Reactive takes its colour from the device and uses the
                                        // device's direction byte to decide whether the INI flag
                                        // is used as stored or inverted.
                                        x.Style = EnumStyle.Reactive;
                                        // Reactive ColorBall
                                        List<Class_GM51.ColorBall_RGB> list_color_ballItem_Reactive = new List<Class_GM51.ColorBall_RGB>();
                                        list_color_ballItem_Reactive.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                        list_color_ballItem_Reactive.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                        list_color_ballItem_Reactive.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                        list_color_ballItem_Reactive.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                        list_color_ballItem_Reactive.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                        list_color_ballItem_Reactive.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                        list_color_ballItem_Reactive.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });

                                        List<Class_GM51.ColorBall_RGB> list_ball_Reactive = new List<Class_GM51.ColorBall_RGB>();
                                        for (int ballNo = 0; ballNo < list_color_ballItem_Reactive.Count; ballNo++)
                                        {
                                            // Get Ball Data
                                            string[] rgbs = ini.IniReadValue(MainDeviceName, "Zone" + (zoneNo + 1).ToString() + "_Reactive_Cust_Color" + (ballNo + 1).ToString(),
                                                   list_color_ballItem_Reactive[ballNo].R.ToString() + "," + list_color_ballItem_Reactive[ballNo].G.ToString() + "," + list_color_ballItem_Reactive[ballNo].B.ToString() + "," + (list_color_ballItem_Reactive[ballNo].ToggleButton ? "True" : "False").ToString()).Split(',');

                                            // Set Ball Data
                                            Class_GM51.ColorBall_RGB ball = new Class_GM51.ColorBall_RGB();
                                            // Every Reactive ball gets the slot's single
                                            // ReactiveData colour.
                                            ball.R = Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].ReactiveData.R;
                                            ball.G = Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].ReactiveData.G;
                                            ball.B = Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].ReactiveData.B;

                                            // When ReactiveData.Dir is exactly 128 the stored flag
                                            // is used as is; any other value inverts it. With Dir
                                            // 0, a stored "True" gives false and "False" gives
                                            // true, and a missing key for the first six balls,
                                            // which defaults to "True", also gives false.
                                            if (Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].ReactiveData.Dir == (byte)128)
                                            {
                                                ball.ToggleButton = (rgbs[3] == "True") ? true : false;
                                            }
                                            else
                                            {
                                                ball.ToggleButton = (rgbs[3] == "False") ? true : false;
                                            }


                                            // ----- Add to List --- //
                                            list_ball_Reactive.Add(ball);
                                        }
                                        // Reactive ColorBall - Assign To Item
                                        x.ColorBall_RGB = list_ball_Reactive;
                                        // LightSpeed
                                        x.LightSpeed = Multimedia.Device_GM51.SwitchSpeedtoInt(5, Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].ReactiveData.Speed);
                                        // Brightness
                                        x.Brightness = Multimedia.Device_GM51.SwitchBrightnesstoInt(5, Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].ReactiveData.Brightness);
                                        break;
                                    case 6:
                                        // Dance colours and flags come from the INI like
                                        // ColorCycle; only speed and brightness are read from the
                                        // slot's DanceData.
                                        x.Style = EnumStyle.Dance;
                                        // Dance ColorBall
                                        List<Class_GM51.ColorBall_RGB> list_color_ballItem_Dance = new List<Class_GM51.ColorBall_RGB>();
                                        list_color_ballItem_Dance.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                        list_color_ballItem_Dance.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                        list_color_ballItem_Dance.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                        list_color_ballItem_Dance.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                        list_color_ballItem_Dance.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                        list_color_ballItem_Dance.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                        list_color_ballItem_Dance.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });

                                        List<Class_GM51.ColorBall_RGB> list_ball_Dance = new List<Class_GM51.ColorBall_RGB>();
                                        for (int ballNo = 0; ballNo < list_color_ballItem_Dance.Count; ballNo++)
                                        {
                                            // Get Ball Data
                                            string[] rgbs = ini.IniReadValue(MainDeviceName, "Zone" + (zoneNo + 1).ToString() + "_Dance_Cust_Color" + (ballNo + 1).ToString(),
                                                   list_color_ballItem_Dance[ballNo].R.ToString() + "," + list_color_ballItem_Dance[ballNo].G.ToString() + "," + list_color_ballItem_Dance[ballNo].B.ToString() + "," + (list_color_ballItem_Dance[ballNo].ToggleButton ? "True" : "False").ToString()).Split(',');

                                            // Set Ball Data
                                            Class_GM51.ColorBall_RGB ball = new Class_GM51.ColorBall_RGB();
                                            // Parsed as bytes like the other INI-coloured styles,
                                            // so an out-of-range or non-numeric entry throws here.
                                            ball.R = Convert.ToByte(rgbs[0]);
                                            ball.G = Convert.ToByte(rgbs[1]);
                                            ball.B = Convert.ToByte(rgbs[2]);
                                            ball.ToggleButton = (rgbs[3] == "True") ? true : false;

                                            // ----- Add to List --- //
                                            list_ball_Dance.Add(ball);
                                        }
                                        // Dance ColorBall - Assign To Item
                                        x.ColorBall_RGB = list_ball_Dance;
                                        // LightSpeed
                                        x.LightSpeed = Multimedia.Device_GM51.SwitchSpeedtoInt(6, Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].DanceData.Speed);
                                        // Brightness
                                        x.Brightness = Multimedia.Device_GM51.SwitchBrightnesstoInt(6, Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].DanceData.Brightness);

                                        break;
                                    case 7:
                                        // Radar is the seventh position and the only one that also
                                        // fills WaveLenth.
                                        x.Style = EnumStyle.Radar;
                                        // Radar ColorBall
                                        List<Class_GM51.ColorBall_RGB> list_color_ballItem_Radar = new List<Class_GM51.ColorBall_RGB>();
                                        list_color_ballItem_Radar.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                        list_color_ballItem_Radar.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                        list_color_ballItem_Radar.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                        list_color_ballItem_Radar.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                        list_color_ballItem_Radar.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                        list_color_ballItem_Radar.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                        list_color_ballItem_Radar.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });

                                        List<Class_GM51.ColorBall_RGB> list_ball_Radar = new List<Class_GM51.ColorBall_RGB>();
                                        for (int ballNo = 0; ballNo < list_color_ballItem_Radar.Count; ballNo++)
                                        {
                                            // Get Ball Data
                                            string[] rgbs = ini.IniReadValue(MainDeviceName, "Zone" + (zoneNo + 1).ToString() + "_Radar_Cust_Color" + (ballNo + 1).ToString(),
                                                   list_color_ballItem_Radar[ballNo].R.ToString() + "," + list_color_ballItem_Radar[ballNo].G.ToString() + "," + list_color_ballItem_Radar[ballNo].B.ToString() + "," + (list_color_ballItem_Radar[ballNo].ToggleButton ? "True" : "False").ToString()).Split(',');

                                            // Set Ball Data
                                            Class_GM51.ColorBall_RGB ball = new Class_GM51.ColorBall_RGB();
                                            // Every Radar ball gets the slot's single RadarData
                                            // colour.
                                            ball.R = Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].RadarData.R;
                                            ball.G = Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].RadarData.G;
                                            ball.B = Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].RadarData.B;

                                            // Same inversion rule as Reactive, but keyed on
                                            // RadarData.RGB being exactly 1: 1 keeps the stored
                                            // flag and anything else inverts it.
                                            if (Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].RadarData.RGB == (byte)1)
                                            {
                                                ball.ToggleButton = (rgbs[3] == "True") ? true : false;
                                            }
                                            else
                                            {
                                                ball.ToggleButton = (rgbs[3] == "False") ? true : false;
                                            }

                                            // ----- Add to List --- //
                                            list_ball_Radar.Add(ball);
                                        }
                                        // Radar ColorBall - Assign To Item
                                        x.ColorBall_RGB = list_ball_Radar;

                                        x.Brightness = Multimedia.Device_GM51.SwitchBrightnesstoInt(7, Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].RadarData.Brightness);
                                        // LightSpeed
                                        x.LightSpeed = Multimedia.Device_GM51.SwitchSpeedtoInt(7, Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].RadarData.Speed);
                                        // The only assignment that replaces the 1.5 WaveLenth
                                        // default, converting the device fade-out value with case
                                        // number 7.
                                        x.WaveLenth = Multimedia.Device_GM51.SwitchFadeOuttoInt(7, Multimedia.Device_GM51.LED_Custom_Group[(profileNo) * 3 + (zoneNo)].RadarData.fadeout);


                                        break;
                                }

                                // A styleNo + 1 with no case, such as 8, is still added, with only
                                // the three defaults set above.
                                style_list.Add(x);
                            }

                            z.List_StyleItem = style_list;
                        }
                        #endregion
                        // ------------------------------ //
                        // add zone
                        profileItem.Add(z);

                        // Paints the zone path with ball 0 of the selected style at alpha
                        // (byte)(255 * 0.4) = 102. StyleSelectedIndex comes straight from the INI
                        // with default 1, so it must be a valid position in List_StyleItem and
                        // that style needs at least one ball, or this read throws.
                        Class_GM51.List_Zone_Path[zoneNo].Fill =
                            new SolidColorBrush(Color.FromArgb((byte)(255 * 0.4),
                                z.List_StyleItem[z.StyleSelectedIndex].ColorBall_RGB[0].R,
                                z.List_StyleItem[z.StyleSelectedIndex].ColorBall_RGB[0].G,
                                z.List_StyleItem[z.StyleSelectedIndex].ColorBall_RGB[0].B
                                ));

                        // White stroke with zero thickness, so the path shows no outline after
                        // loading.
                        Class_GM51.List_Zone_Path[zoneNo].Stroke = new SolidColorBrush(Color.FromRgb((byte)(255), (byte)(255), (byte)(255)));
                        Class_GM51.List_Zone_Path[zoneNo].StrokeThickness = 0;
                    }
                    // add profile
                    Class_GM51.List_Profile_Zone.Add(profileItem);
                }
                // Closes the remote-control window opened before the profile loop.
                Multimedia.Device_GM51.DisableRemoteControl();
            }
        }

        /// <summary>
        /// Customized UI Set Boss
        /// </summary>
        public void Advanced_Style_UI_Default()
        {
            // ColorBall_Count is both the index of the next ball to read and the count of balls
            // drawn, so it must be zero before any checkbox is filled. The panels are emptied
            // because the same shared checkbox, radio and image controls are added again below,
            // and WPF refuses to add an element that already has a parent.
            MainData.main_window.ColorBall_Count = 0;
            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();


            // Hides the normal style editor and shows the per-zone area. Every option grid is
            // hidden here, and the switch below turns back on only the ones the selected style
            // uses.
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
            MainData.main_window.rect_PerKeySplit.Visibility = Visibility.Visible;
            MainData.main_window.Button_Apply.Visibility = Visibility.Visible;
            MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Visible;

            MainData.main_window.grid_PerKeySetting.Visibility = Visibility.Visible;
            // A negative top margin of 123 pulls the advanced grid upward over the space left by
            // the hidden editor.
            MainData.main_window.grid_PerKeySetting_Advanced.Margin = new Thickness(0, -123, 0, 0);
            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Visible;
            GM51_Image.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Visible;
            MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Visible;
            MainData.main_window.TextBlock_ColorSetting_Advanced_TriggerColor.Visibility = Visibility.Hidden;
            MainData.main_window.TextBlock_ColorSetting_Advanced_BackgroundColor.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_Direction_Advanced_Radar.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_Direction_Advanced_Wave.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_Direction_Advanced_Wave_UserControl.Visibility = Visibility.Hidden;

            // GM51
            Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Visible;
            // The zone radios and combo boxes belong to this control and are shown together with
            // its layout root.
            wrapPanel_Zone_SelectArea.Visibility = Visibility.Visible;
            wrapPanel_Zone_ComboBox.Visibility = Visibility.Visible;

            //--- Set & Start Animation ---//
            for (int zoneNo = 0; zoneNo < Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1].Count; zoneNo++)
            {
                // Step1 : Find & Set Selected Zone
                Class_GM51.ZoneItem zone = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo];

                // Only the first zone in list order with IsSelected true is shown; the break at
                // the end of this block stops the scan. If no zone is selected, the colour and
                // slider panels stay empty and hidden.
                if (zone.IsSelected)
                {
                    // for : trace which zone is selected
                    int colorball_index = zone.StyleSelectedIndex;

                    // Each case number equals the style position it reads from List_StyleItem; for
                    // example, case 4 reads List_StyleItem[4]. A position above 6 falls to
                    // default, leaving all option grids hidden.
                    switch (colorball_index)
                    {
                        // Off
                        case 0: //Off
                            // Position 0 shows one colour ball and a brightness slider.
                            GM51_Effect = 0;

                            // Set Brightness
                            MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;

                            // Set UI ColorBall
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            // Exactly one checkbox was just added, so this loop runs once: it
                            // reads ball 0 and leaves ColorBall_Count at 1.
                            foreach (var cb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                // Fill Color and enable checkbox
                                byte r = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                byte g = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                byte b = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
                                bool check = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;

                                // An enabled ball is drawn opaque. A disabled one gets alpha
                                // (byte)(255 * 0.15) = 38 and the disabled style; TryFindResource
                                // returns null for a missing key, which leaves the checkbox with
                                // no explicit style.
                                cb.Background = new SolidColorBrush(Color.FromArgb((byte)(check ? 255 : 255 * 0.15), r, g, b));
                                cb.Style = this.TryFindResource(check ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;

                                // next Ball
                                MainData.main_window.ColorBall_Count++;
                            }

                            // Set Brightness Slider
                            MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                            MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                            // The current feedback value is reset to 0 before the range changes,
                            // then the stored brightness is applied inside the new 1 to 5 range.
                            MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                            MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[0].Brightness);

                            break;

                        // Steady
                        case 1:
                            // Position 1 draws the same single ball as position 0, reading from
                            // its own entry, and also shows a speed slider.
                            GM51_Effect = 4;

                            // Set Brightness
                            MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                            // Set UI ColorBall
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            foreach (var cb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                // Fill Color and enable checkbox
                                byte r = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                byte g = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                byte b = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
                                bool check = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;

                                cb.Background = new SolidColorBrush(Color.FromArgb((byte)(check ? 255 : 255 * 0.15), r, g, b));
                                cb.Style = this.TryFindResource(check ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;

                                // next Ball
                                MainData.main_window.ColorBall_Count++;
                            }

                            // Set Brightness Slider
                            MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                            MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                            MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                            MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[1].Brightness);

                            // Set LightSpeed
                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                            // Speed range 1 to 15, labelled 1s to 15s, filled from this position's
                            // stored LightSpeed.
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[1].LightSpeed);

                            break;

                        // Breath
                        case 2:
                            // Position 2 adds no colour balls: the random-colour canvas replaces
                            // the colour canvas, and only brightness and speed are offered.
                            GM51_Effect = 1;

                            // Set Brightness
                            MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
                            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Hidden;
                            MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                            // Set Brightness Slider
                            MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                            MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                            MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                            MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[2].Brightness);

                            // Set LightSpeed
                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                            // Same 1 to 15 speed range as position 1.
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[2].LightSpeed);

                            break;

                        // ColorCycle
                        case 3:
                            // Position 3 also hides the colour canvas in favour of the
                            // random-colour canvas and shows a direction choice.
                            GM51_Effect = 5;

                            // Set Brightness
                            MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                            MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
                            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Hidden;

                            // Set Direction
                            MainData.main_window.Grid_Direction_Advanced_Wave.Visibility = Visibility.Visible;

                            // Set Brightness Slider
                            MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                            MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                            MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                            MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[3].Brightness);

                            // Set LightSpeed
                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "2s";
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "12s";
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;

                            // The slider runs 1 to 6 while its labels read 2s and 12s; the stored
                            // LightSpeed is applied in that 1 to 6 range.
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 6;
                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[3].LightSpeed);

                            // The direction grid made visible above is hidden again when the
                            // selected zone is the second one (index 1).
                            if (zoneNo == 1)
                            {
                                MainData.main_window.Grid_Direction_Advanced_Wave.Visibility = Visibility.Hidden;
                            }

                            // The radio whose Tag equals the slot's WaveData.Dir is checked, using
                            // slot (CurrentProfileIndex - 1) * 3 + zoneNo; for example profile 1,
                            // zone index 2 gives slot 2. Radios are only checked here, never
                            // unchecked.
                            foreach (var rb in MainData.main_window.WrapPanel_Advanced_Direction_Wave.Children.OfType<System.Windows.Controls.RadioButton>())
                            {
                                if (Convert.ToInt32(rb.Tag) == Convert.ToInt32(Multimedia.Device_GM51.LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + zoneNo].WaveData.Dir))
                                {
                                    rb.IsChecked = true;
                                }
                            }

                            break;

                        // Wave
                        case 4:
                            {
                                GM51_Effect = 6;

                                MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                                // Set UI ColorBall
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                                // Two radios, a rainbow image and one colour checkbox are added in
                                // this order; the radios' Tag values are matched against
                                // Enum_RadioButton_ColorSetting.
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                                // Radio选择用Check获取ToggleButton值
                                bool ToggleButton = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
                                // The mode comes from ball 0, since ColorBall_Count is still 0
                                // here. A set flag picks Rainbow (0) and a cleared one Customized
                                // (1).
                                int RadioSelectedIndex = 0;
                                if (ToggleButton)
                                {
                                    RadioSelectedIndex = (int)Enum_RadioButton_ColorSetting.Rainbow;
                                }
                                else
                                {
                                    RadioSelectedIndex = (int)Enum_RadioButton_ColorSetting.Customized;
                                }

                                // 选定
                                foreach (var rb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                                {
                                    // Only the radio with the matching Tag is handled, so the
                                    // checkbox loop inside runs once, reading ball 0 and moving
                                    // ColorBall_Count to 1.
                                    if (Convert.ToInt32(rb.Tag) == RadioSelectedIndex)
                                    {
                                        rb.IsChecked = true;
                                        // Set Color
                                        foreach (var cb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                        {
                                            // Fill Color and enable checkbox
                                            byte r = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                            byte g = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                            byte b = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
                                            // In Rainbow mode the custom ball is drawn faded at
                                            // alpha (byte)(255 * 0.2) = 51 with the disabled
                                            // style; in Customized mode it is opaque and enabled.
                                            if (Convert.ToInt32(rb.Tag) == 0)
                                            {
                                                cb.Background = new SolidColorBrush(Color.FromArgb((byte)(255 * 0.2), r, g, b));
                                                cb.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                            }
                                            else
                                            {
                                                cb.Background = new SolidColorBrush(Color.FromArgb((byte)(255 * 1), r, g, b));
                                                cb.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                            }

                                            // next Ball
                                            MainData.main_window.ColorBall_Count++;
                                        }
                                    }
                                }

                                // Set Brightness Slider
                                MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                                MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                                MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                                MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[4].Brightness);

                                // Set LightSpeed
                                MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                                MainData.main_window.TextBlock_LightSpeed_Max.Text = "8s";
                                MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                // Speed range 1 to 8, labelled 1s to 8s.
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 8;
                                MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[4].LightSpeed);

                                break;
                            }


                        // Cycle
                        case 5:
                            // Position 5 behaves like Breath: random-colour canvas instead of
                            // colour balls, with a speed slider of 1 to 5.
                            GM51_Effect = 2;

                            // Set Brightness
                            MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                            MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
                            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Hidden;

                            // Set Brightness Slider
                            MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                            MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                            MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                            MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[5].Brightness);

                            // Set LightSpeed
                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "5s";
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 5;
                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[5].LightSpeed);
                            break;

                        // Dance
                        case 6:
                            {
                                // Position 6 combines the rainbow/custom colour choice of position
                                // 4 with speed, wavelength and radar direction controls.
                                GM51_Effect = 3;

                                MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Grid_Direction_Advanced_Radar.Visibility = Visibility.Visible;

                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);

                                // The colour checkbox comes after the two radios and the image,
                                // and only CheckBox children are filled below.
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                                // Radio选择用Check获取ToggleButton值
                                bool ToggleButton = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
                                // Ball 0 of position 6 decides the mode: a set flag is Rainbow
                                // (0), a cleared one Customized (1).
                                int RadioSelectedIndex = 0;
                                if (ToggleButton)
                                {
                                    RadioSelectedIndex = (int)Enum_RadioButton_ColorSetting.Rainbow;
                                }
                                else
                                {
                                    RadioSelectedIndex = (int)Enum_RadioButton_ColorSetting.Customized;
                                }

                                foreach (var rb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                                {
                                    if (Convert.ToInt32(rb.Tag) == RadioSelectedIndex)
                                    {
                                        rb.IsChecked = true;
                                        // Set Color
                                        foreach (var cb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                        {
                                            // Fill Color and enable checkbox
                                            byte r = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                            byte g = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                            byte b = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;

                                            // Rainbow draws the custom ball faded at alpha 51 with
                                            // the disabled style; Customized draws it opaque and
                                            // enabled.
                                            if (Convert.ToInt32(rb.Tag) == 0)
                                            {
                                                cb.Background = new SolidColorBrush(Color.FromArgb((byte)(255 * 0.2), r, g, b));
                                                cb.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                            }
                                            else
                                            {
                                                cb.Background = new SolidColorBrush(Color.FromArgb((byte)(255 * 1), r, g, b));
                                                cb.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                            }

                                            // next Ball
                                            MainData.main_window.ColorBall_Count++;
                                        }
                                    }
                                }

                                // Set Brightness Slider
                                MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                                MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                                MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                                MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[6].Brightness);

                                // Set LightSpeed
                                MainData.main_window.TextBlock_LightSpeed_Min.Text = "Slow";
                                MainData.main_window.TextBlock_LightSpeed_Max.Text = "Fast";
                                MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                // Both the speed and the wavelength sliders are reset to 0 before
                                // their ranges change, and both then get a range of 1 to 3.
                                MainData.main_window.Slider_WaveLenth_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 3;

                                MainData.main_window.Slider_WaveLenth_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_WaveLenth_Advanced._slider.Maximum = 3;
                                // WaveLenth is a double but is truncated to int for the slider;
                                // for example, the 1.5 default shows as 1.
                                MainData.main_window.Slider_WaveLenth_Advanced.SetFeedBackValue((int)Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[6].WaveLenth);

                                MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo].List_StyleItem[6].LightSpeed);

                                // A RadarData.Dir of 3 is rewritten to 0 in the shared device
                                // array before the radios are matched, so this and any later read
                                // of the slot see 0.
                                if (Multimedia.Device_GM51.LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + zoneNo].RadarData.Dir == 3)
                                    Multimedia.Device_GM51.LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + zoneNo].RadarData.Dir = 0;

                                // As with position 3, the direction grid is hidden again when the
                                // selected zone is index 1.
                                if (zoneNo == 1)
                                {
                                    MainData.main_window.Grid_Direction_Advanced_Radar.Visibility = Visibility.Hidden;
                                }

                                // Checks the radar direction radio whose Tag equals the slot's
                                // RadarData.Dir; other radios keep their current state.
                                foreach (var rb in MainData.main_window.WrapPanel_Advanced_Direction_Radar.Children.OfType<System.Windows.Controls.RadioButton>())
                                {
                                    if (Convert.ToInt32(rb.Tag) == Convert.ToInt32(Multimedia.Device_GM51.LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + zoneNo].RadarData.Dir))
                                    {
                                        rb.IsChecked = true;
                                    }
                                }
                                break;
                            }
                        default:
                            break;
                    }
                    // Find & Set Selected Zone End //
                    break;
                }
            }
            //--- Set & Start Animation OVER ---//

            // Sync Setting to UI
            SyncSettingtoUI();
        }

        /// <summary>
        /// Go Back Only
        /// </summary>
        public void Advanced_Style_UI_GoBack()
        {
            // Returns to the normal editor without sending anything to the device.
            UI_GoBack_Setting();
        }


        public void UI_GoBack_Setting()
        {
            // Restores the normal style editor and hides Apply, Cancel, the per-key grids and this
            // control's zone area, reversing the layout switch in Advanced_Style_UI_Default.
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
            MainData.main_window.rect_PerKeySplit.Visibility = Visibility.Hidden;
            MainData.main_window.Button_Apply.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Hidden;
            MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.grid_PerKeySetting.Visibility = Visibility.Hidden;
            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Hidden;

            // GM51
            Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Hidden;
            wrapPanel_Zone_SelectArea.Visibility = Visibility.Hidden;
            wrapPanel_Zone_ComboBox.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Advanced Set Zone Value to zone
        /// </summary>
        /// <param name="index"></param>
        public void ComboBox_Zone_Init(int index)
        {
            // Zone 1's radio is checked before the combo lists are filled.
            RadioButton_Zone1.IsChecked = true;

            // Called before the LED_Zone_Left_Style, LED_Zone_Middle_Style and
            // LED_Zone_Right_Style values are read at the end of this method.
            Multimedia.Device_GM51.GetCustomize();

            foreach (var item in wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
            {
                // Each zone combo box is emptied and refilled with the same list, so repeated
                // calls do not duplicate entries.
                item.Items.Clear();
                string v = "";
                string c = "";

                // Takes every style except the last one in the part's list and skips any named
                // "Off", so combo index 0 is the first style other than Off. For example, a style
                // named Breath shows the resource string under "StringStyleBreath"; a missing
                // resource yields null and a null item is added.
                for (int i = 0; i < MainData.List_PartItem[index].Style.Count - 1; i++)
                {
                    v = MainData.List_PartItem[index].Style[i].ToString();
                    if (v != "Off")
                    {
                        c = (string)MainData.main_entry.TryFindResource("StringStyle" + v);
                        item.Items.Add(c);
                    }
                }
            }

            // The device's left, middle and right styles become zones 1, 2 and 3, both as the
            // combo selection and as StyleSelectedIndex in the current profile, replacing the
            // value read from the INI during loading.
            ComboBox_Style_Zone1.SelectedIndex = Multimedia.Device_GM51.LED_Zone_Left_Style;
            Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][0].StyleSelectedIndex = Multimedia.Device_GM51.LED_Zone_Left_Style;

            ComboBox_Style_Zone2.SelectedIndex = Multimedia.Device_GM51.LED_Zone_Middle_Style;
            Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][1].StyleSelectedIndex = Multimedia.Device_GM51.LED_Zone_Middle_Style;

            ComboBox_Style_Zone3.SelectedIndex = Multimedia.Device_GM51.LED_Zone_Right_Style;
            Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][2].StyleSelectedIndex = Multimedia.Device_GM51.LED_Zone_Right_Style;
        }

        /// <summary>
        /// Choose Zone Selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_Style_ZoneArea_GotFocus(object sender, RoutedEventArgs e)
        {
            // Combo boxes and zone radios are paired by equal Uid: focusing a combo checks its
            // radio, which makes that zone the selected one. The search stops at the first match.
            var tb = sender as System.Windows.Controls.ComboBox;
            foreach (var rb in wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
            {
                if (rb.Uid == tb.Uid)
                {
                    rb.IsChecked = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Set Selected Index for Each Zone
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButton_ZoneArea_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // CurrentProfileIndex is 1-based; 0 or below is clamped to profile 0 here.
                int profile_index = MainData.main_window.CurrentProfileIndex - 1;
                if (profile_index < 0)
                    profile_index = 0;

                foreach (var rb in wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                {
                    // Uid holds the 1-based zone number, so "2" addresses zone index 1. A
                    // non-numeric Uid throws, and the catch below ends the update silently.
                    int zone_index = Convert.ToInt32(rb.Uid) - 1;
                    // Zones are updated in panel order, and Advanced_Style_UI_Default runs as soon
                    // as the checked radio is reached, before zones after it have IsSelected
                    // cleared. The rebuild then shows the first selected zone in list order.
                    if (rb.IsChecked.GetValueOrDefault())
                    {
                        Class_GM51.List_Profile_Zone[profile_index][zone_index].IsSelected = true;
                        // Set Direction Option Selected
                        int style = Class_GM51.List_Profile_Zone[profile_index][zone_index].StyleSelectedIndex;

                        // Only positions 6 and 3 carry a direction: 6 copies the slot's
                        // RadarData.Dir and 3 its WaveData.Dir into the main window's current
                        // direction index. For example, profile index 0 and zone index 2 read slot
                        // 2.
                        switch (style)
                        {
                            case 6:// for : Wave
                                MainData.main_window.Advanced_RadarDirection_CurrentIndex = Multimedia.Device_GM51.LED_Custom_Group[profile_index * 3 + zone_index].RadarData.Dir;
                                break;
                            case 3:// for : ColorCycle
                                MainData.main_window.Advanced_WaveDirection_CurrentIndex = Multimedia.Device_GM51.LED_Custom_Group[profile_index * 3 + zone_index].WaveData.Dir;
                                break;
                            default:
                                break;
                        }

                        // Redraws the colour balls and sliders for the newly selected zone;
                        // nothing is sent to the device here.
                        Advanced_Style_UI_Default();
                    }
                    else
                    {
                        Class_GM51.List_Profile_Zone[profile_index][zone_index].IsSelected = false;
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Set Select Zone Style here, don't need to click Set Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_Style_ZoneArea_Changed(object sender, SelectionChangedEventArgs e)
        {
            var cb = sender as ComboBox;
            // Ignores selection changes while the box is neither open nor focused, such as the
            // SelectedIndex writes made by ComboBox_Zone_Init. A cleared selection (-1) is also
            // ignored.
            if (cb.IsDropDownOpen || cb.IsFocused)
            {
                if (cb.SelectedIndex > -1)
                {
                    try
                    {
                        int profile_index = MainData.main_window.CurrentProfileIndex - 1;
                        // Uid holds the 1-based zone number, so "1" targets zone index 0 of the
                        // current profile.
                        int zone_index = Convert.ToInt32(cb.Uid) - 1;

                        // Transmission Lock
                        MainData.main_window.PerKey_UI_Lock();
                        // The combo index is stored unchanged as the zone's style position, which
                        // Advanced_Style_UI_Default, SyncSettingtoUI and SetEffect all read.
                        Class_GM51.List_Profile_Zone[profile_index][zone_index].StyleSelectedIndex = cb.SelectedIndex;
                        // Set Direction Option Selected
                        if (cb.SelectedIndex == 6)// for : Wave
                        {
                            // Same direction copy as in RadioButton_ZoneArea_Checked: position 6
                            // takes the slot's RadarData.Dir and position 3 its WaveData.Dir.
                            MainData.main_window.Advanced_RadarDirection_CurrentIndex = Multimedia.Device_GM51.LED_Custom_Group[profile_index * 3 + zone_index].RadarData.Dir;
                        }
                        else if (cb.SelectedIndex == 3)// for : ColorCycle
                        {
                            MainData.main_window.Advanced_WaveDirection_CurrentIndex = Multimedia.Device_GM51.LED_Custom_Group[profile_index * 3 + zone_index].WaveData.Dir;
                        }

                        // The option panel is rebuilt first, then all three zones are sent to the
                        // device between enabling and disabling remote control. Any exception in
                        // these steps is swallowed.
                        Advanced_Style_UI_Default();
                        // Set Effect Directly
                        Multimedia.Device_GM51.EnableRemoteControl();
                        SetEffect();
                        Multimedia.Device_GM51.DisableRemoteControl();
                    }
                    catch (Exception)
                    { }
                }
            }
        }

        /// <summary>
        /// Set Effect after changed zone style Directly
        /// </summary>
        public void SetEffect()
        {
            // All three zones are read, so the current profile must hold at least three zones.
            int style0 = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][0].StyleSelectedIndex;
            int style1 = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][1].StyleSelectedIndex;
            int style2 = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][2].StyleSelectedIndex;

            // Each stored style position is converted to the style value the device call takes.
            style0 = Multimedia.Device_GM51.CustomizeItemToStyle(style0);
            style1 = Multimedia.Device_GM51.CustomizeItemToStyle(style1);
            style2 = Multimedia.Device_GM51.CustomizeItemToStyle(style2);

            // start to set effect
            Multimedia.Device_GM51.SetCustomize((byte)style1, (byte)style0, (byte)style2, (byte)((MainData.main_window.CurrentProfileIndex - 1) * 3));
            // Repaints the zone paths so they match the styles just sent.
            SyncSettingtoUI();
        }

        private void ComboBox_Style_ZoneArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Sync Animation Effect to panel
        /// </summary>
        public void SyncSettingtoUI()
        {
            // Recolours every zone path of the current profile from its selected style, using the
            // same alpha of 102 as loading.
            for (int zoneNo = 0; zoneNo < Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1].Count; zoneNo++)
            {
                Class_GM51.ZoneItem zone = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][zoneNo];

                // Rainbow
                if ((zone.StyleSelectedIndex == 4 || zone.StyleSelectedIndex == 6) &&
                    zone.List_StyleItem[zone.StyleSelectedIndex].ColorBall_RGB[0].ToggleButton)
                {
                    // For positions 4 and 6, a set flag on ball 0 means the rainbow mode chosen in
                    // Advanced_Style_UI_Default. The path is then painted a fixed red at alpha 102
                    // instead of the ball's colour.
                    Class_GM51.List_Zone_Path[zoneNo].Fill =
                        new SolidColorBrush(Color.FromArgb((byte)(255 * 0.4),
                            255, 0, 0
                            ));
                }
                else
                {
                    // Otherwise the path takes ball 0's colour, so the selected style must hold at
                    // least one ball.
                    Class_GM51.List_Zone_Path[zoneNo].Fill =
                        new SolidColorBrush(Color.FromArgb((byte)(255 * 0.4),
                            zone.List_StyleItem[zone.StyleSelectedIndex].ColorBall_RGB[0].R,
                            zone.List_StyleItem[zone.StyleSelectedIndex].ColorBall_RGB[0].G,
                            zone.List_StyleItem[zone.StyleSelectedIndex].ColorBall_RGB[0].B
                            ));
                }

                // Resets the stroke to white with zero thickness, as loading does.
                Class_GM51.List_Zone_Path[zoneNo].Stroke = new SolidColorBrush(Color.FromRgb((byte)(255), (byte)(255), (byte)(255)));
                Class_GM51.List_Zone_Path[zoneNo].StrokeThickness = 0;
            }
        }

        /// <summary>
        /// Tag values of the two colour-mode radios. Advanced_Style_UI_Default compares rb.Tag with
        /// these numbers and tests Tag 0 for the faded rainbow drawing, so the radios' Tags must
        /// match.
        /// </summary>
        public enum Enum_RadioButton_ColorSetting : byte
        {
            Rainbow = 0,
            Customized = 1
        }
    }
}
