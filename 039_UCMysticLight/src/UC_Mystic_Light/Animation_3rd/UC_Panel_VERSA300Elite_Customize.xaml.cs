/*
 * Drives a three-zone lighting customize panel. It reads per-zone effect settings from the device
 * and from a per-profile INI file into the shared List_Profile_Zone. It then shows the selected
 * zone's effect controls on the main window and sends zone styles back to the device. UI_Loaded
 * queues the startup order on the dispatcher: rebuild every profile's zone data, fill the zone
 * comboboxes from the device's current styles, then lay out the controls for the selected zone.
 * List_Profile_Zone is indexed by CurrentProfileIndex - 1, then by zone, then by style slot. Zone
 * radios and zone comboboxes are paired by equal Uid values, and a user pick in a combobox
 * rewrites that zone's style, redraws the panel and pushes all three zone styles to the device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_VERSA300Elite_Customize : UserControl
    {
        /// <summary>
        /// Device identifier with two roles: it is the INI section name for every IniReadValue call
        /// in this class, and it is the key that locates this device's entry in
        /// MainData.List_PartItem. Being static, it is read from the device class once, when this
        /// type is first used, and is shared by every instance of the panel.
        /// </summary>
        public static string MainDeviceName = Class_VERSA300Elite.DeviceID;

        /// <summary>
        /// Color-setting choice for the Reactive and Radar styles. Rainbow is 0 and Customized is
        /// 1, which are the same numbers the Tag of the color-setting radio buttons is compared
        /// with in Advanced_Style_UI_Default.
        /// </summary>
        public enum Enum_RadioButton_ColorSetting : byte { Rainbow, Customized };

        /// <summary>
        /// Effect number chosen by Advanced_Style_UI_Default for the shown style. It starts at 5
        /// and is rewritten per style slot as 0→0, 1→4, 2→1, 3→5, 4→6, 5→2 and 6→3, so the effect
        /// number and the slot number are not the same scale.
        /// </summary>
        public byte VERSA300Elite_Effect = 5;

        public double Slider_Period = 1;

        public double Slider_WaveLenth = 1;

        public List<Class_VERSA300Elite.ColorBlock> list_Color = new List<Class_VERSA300Elite.ColorBlock>();

        public List<Class_VERSA300Elite.ColorBlock> list_Color_Zone1 = new List<Class_VERSA300Elite.ColorBlock>();

        public List<Class_VERSA300Elite.ColorBlock> list_Color_Zone2 = new List<Class_VERSA300Elite.ColorBlock>();

        public List<Class_VERSA300Elite.ColorBlock> list_Color_Zone3 = new List<Class_VERSA300Elite.ColorBlock>();

        /// <summary>
        /// Builds the XAML tree first, so that VERSA300Elite_Image exists before it is assigned. It
        /// then loads the device picture from a fixed subfolder of the 32-bit Program Files folder.
        /// Any failure, such as a missing file or a malformed path, is caught and discarded, which
        /// leaves the image without a source while the rest of the control keeps working.
        /// </summary>
        public UC_Panel_VERSA300Elite_Customize()
        {
            this.InitializeComponent();
            try
            {
                // The folder part is built by plain string concatenation, so it relies on the
                // leading backslash in the literal. Path.Combine then only adds the file name to
                // that folder.
                var uri = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_Mouse", "VERSA300Elite_Customize.png"));
                var bi = new System.Windows.Media.Imaging.BitmapImage();
                // BitmapImage.UriSource must be in a BeginInit/EndInit block.
                bi.BeginInit();
                // OnLoad makes EndInit read the whole image into memory and release the file, so
                // the image file is not held open for the lifetime of the control.
                bi.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                bi.UriSource = uri;
                bi.EndInit();
                // Assigned only after EndInit, once the bitmap is complete. If any earlier step
                // throws, this line is skipped and the image keeps whatever source it had.
                VERSA300Elite_Image.Source = bi;
            }
            catch
            {

            }

        }

        /// <summary>
        /// Queues the startup steps on the UI dispatcher instead of running them inline, so they
        /// run after the current dispatcher work and on the thread that owns the main-window
        /// controls. The order matters: Array_ColorBall_Advanced_Init clears and rebuilds
        /// List_Profile_Zone, and ComboBox_Zone_Init and Advanced_Style_UI_Default both index that
        /// list by CurrentProfileIndex - 1. If those two ran first, they would read a stale or
        /// empty list.
        /// </summary>
        public void UI_Loaded()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Multimedia.Device_VERSA300Elite.SetProfileStyle_Customize();

                Multimedia.List_VERSA300Elite();

                Array_ColorBall_Advanced_Init();

                // 初始化，区域选择，下拉框的值
                ComboBox_Zone_Init(MainData.main_window.CurrentPartIndex);

                // Apply and Cancel are enabled here. Advanced_Style_UI_Default, called next, also
                // makes them visible.
                MainData.main_window.Button_Apply.IsEnabled = true;
                MainData.main_window.PerKey_Button_Cancel.IsEnabled = true;

                Advanced_Style_UI_Default();
            }));
        }

        /// <summary>
        /// Rebuilds List_Profile_Zone from scratch. For each of three profiles and each zone path,
        /// it fetches that device group's customize data and builds one ZoneItem. Each ZoneItem
        /// holds one StyleItem per style, with color, speed and brightness taken from the device's
        /// LED_Custom_Group and the color-ball on/off flags taken from the INI file. The device
        /// group for a zone is profile * 3 + zone: profile 1 (the second) with zone 2 (the third)
        /// uses group 5. Nothing is rebuilt if the device has no entry in List_PartItem.
        /// </summary>
        public void Array_ColorBall_Advanced_Init()
        {
            // The INI file name carries the 1-based current profile number. For example,
            // CurrentProfileIndex 2 opens Profile_2.cfg, and that single file feeds all three
            // profiles built below.
            Class_INI mINI = new Class_INI(string.Format(@"Profile_{0}.cfg", MainData.main_window.CurrentProfileIndex));
            int partIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
            // FindIndex returns -1 when no part carries this device name. That skips the whole
            // rebuild and the remote-control bracket, and leaves List_Profile_Zone as it was.
            if (partIndex > -1 && partIndex < MainData.List_PartItem.Count)
            {
                // Cleared so that each call replaces the three profile lists rather than appending
                // more. Entry p of this list must stay profile p, because every reader uses
                // CurrentProfileIndex - 1 as the index.
                Class_VERSA300Elite.List_Profile_Zone.Clear();

                // 进入远控模式
                Multimedia.Device_VERSA300Elite.EnableRemoteControl();
                // 设置为非硬件自定义模式
                Multimedia.Device_VERSA300Elite.SetIntoCustomize(false);

                // Exactly three profiles are built, giving List_Profile_Zone entries 0, 1 and 2. A
                // CurrentProfileIndex of 1 to 3 therefore maps to a list, and any other value
                // indexes outside it.
                for (int profile_cnt = 0; profile_cnt < 3; profile_cnt++)
                {

                    List<Class_VERSA300Elite.ZoneItem> zoneItems = new List<Class_VERSA300Elite.ZoneItem>();

                    // One ZoneItem per path in List_Zone_Path, in path order. Zone i is painted on
                    // path i at the end of this loop body, so zone numbering and path numbering
                    // are the same.
                    for (int i = 0; i < Class_VERSA300Elite.List_Zone_Path.Count; i++)
                    {
                        // Called before any LED_Custom_Group read for the same group below. All
                        // reads in this iteration use the same group index, e.g. profile_cnt 2 and
                        // i 0 give group 6.
                        Multimedia.Device_VERSA300Elite.GetLED_Customize_Data((byte)(profile_cnt * 3 + i));

                        Class_VERSA300Elite.ZoneItem ztItem = new Class_VERSA300Elite.ZoneItem();
                        ztItem.Index = i;
                        ztItem.ShowName = "Zone" + (i + 1);
                        // The selected zone is stored as a number string and compared as text. A
                        // missing key gives "0", so zone index 0 is selected by default. The same
                        // stored value marks the same zone in all three profiles.
                        ztItem.IsSelected = mINI.IniReadValue(MainDeviceName, "Cust_Selected_Zone_Index", "0") == i.ToString();
                        // The style slot comes from the INI and defaults to 1; a non-numeric value
                        // makes Convert.ToInt32 throw out of this method. For the current profile,
                        // ComboBox_Zone_Init later overwrites this value with the style the device
                        // reports.
                        ztItem.StyleSelectedIndex = Convert.ToInt32(mINI.IniReadValue(MainDeviceName, "Zone" + (i + 1) + "_StyleSelectedIndex", "1"));

                        // 7个工作模式状态
                        if (partIndex > -1)
                        {
                            // List slot j handles style number j + 1 in the switch. Slot 0 is
                            // NoAnimation, 1 Breath, 2 ColorCycle, 3 Wave, 4 Reactive, 5 Dance and
                            // 6 Radar. This slot number is what StyleSelectedIndex, the comboboxes
                            // and Advanced_Style_UI_Default use. A part Style list of 9 entries
                            // yields j from 0 to 6, which is seven slots.
                            List<Class_VERSA300Elite.StyleItem> listsItem = new List<Class_VERSA300Elite.StyleItem>();
                            for (int j = 0; j < MainData.List_PartItem[partIndex].Style.Count - 2; j++)
                            {
                                Class_VERSA300Elite.StyleItem stItem = new Class_VERSA300Elite.StyleItem();
                                // Fallback values for every slot. Each case below replaces the
                                // brightness with a device value. Every case except NoAnimation
                                // also replaces the speed. WaveLenth stays 1.5 unless the Radar
                                // case sets it from the fade-out value.
                                stItem.Brightness = 3;
                                stItem.LightSpeed = 6;
                                stItem.WaveLenth = 1.5;
                                switch (j + 1)
                                {
                                    case 0:
                                        stItem.Style = EnumStyle.Off;
                                        break;
                                    case 1:
                                        stItem.Style = EnumStyle.NoAnimation;
                                        List<Class_VERSA300Elite.ColorBall_RGB> cbs_NoAnimation = new List<Class_VERSA300Elite.ColorBall_RGB>();
                                        // A single default ball. Its values only build the INI
                                        // fallback string "255,0,126,True", which is used when the
                                        // key is missing.
                                        cbs_NoAnimation.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 0, B = 126, ToggleButton = true });
                                        List<Class_VERSA300Elite.ColorBall_RGB> cbs_NA = new List<Class_VERSA300Elite.ColorBall_RGB>();
                                        // 第一种工作模式
                                        for (int cnt = 0; cnt < cbs_NoAnimation.Count; cnt++)
                                        {
                                            // Key example: zone index 0, ball 0 reads
                                            // Zone1_Steady_Cust_Color1. Only the fourth
                                            // comma-separated field is used, as the on/off flag,
                                            // and a stored value with fewer than four fields makes
                                            // strs[3] throw.
                                            string[] strs = mINI.IniReadValue(MainDeviceName, "Zone" + (i + 1) + "_Steady_Cust_Color" + (cnt + 1),
                                                cbs_NoAnimation[cnt].R + "," + cbs_NoAnimation[cnt].G + "," + cbs_NoAnimation[cnt].B + ","
                                                 + (cbs_NoAnimation[cnt].ToggleButton ? "True" : "False")).Split(',');
                                            Class_VERSA300Elite.ColorBall_RGB colorBall_RGB = new Class_VERSA300Elite.ColorBall_RGB();
                                            // The steady color comes from the device group's
                                            // steady data, not from the INI string. The device is
                                            // therefore the source of the shown color for this
                                            // style.
                                            colorBall_RGB.R = Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].SteadyData.R;
                                            colorBall_RGB.G = Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].SteadyData.G;
                                            colorBall_RGB.B = Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].SteadyData.B;

                                            colorBall_RGB.ToggleButton = strs[3] == "True";
                                            // ColorBall_RGB列表
                                            cbs_NA.Add(colorBall_RGB);
                                        }
                                        // 填入ColorBall_RGB列表对象
                                        stItem.ColorBall_RGB = cbs_NA;
                                        // Brightness is converted from the device's steady-mode
                                        // value. The first argument 1 is the same style number as
                                        // this case label, and the later cases pass 2 to 7 in the
                                        // same way for speed, brightness and fade-out.
                                        stItem.Brightness = Multimedia.Device_VERSA300Elite.SwitchBrightnesstoInt(1, Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].SteadyData.Brightness);
                                        break;
                                    case 2:
                                        {
                                            stItem.Style = EnumStyle.Breath;
                                            List<Class_VERSA300Elite.ColorBall_RGB> cbs_BR = new List<Class_VERSA300Elite.ColorBall_RGB>();
                                            // Breath gets four balls per zone. Only the first
                                            // default color differs by zone: red for zone 1, green
                                            // for zone 2 and blue for zone 3. These defaults only
                                            // shape the INI fallback strings. A zone index above 2
                                            // matches no case, and its Breath slot then gets no
                                            // balls.
                                            switch (i + 1)
                                            {
                                                case 1:
                                                    cbs_BR.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                                    cbs_BR.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 185, B = 15, ToggleButton = true });
                                                    cbs_BR.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                    cbs_BR.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                    break;
                                                case 2:
                                                    cbs_BR.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                                    cbs_BR.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 185, B = 15, ToggleButton = true });
                                                    cbs_BR.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                    cbs_BR.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                    break;
                                                case 3:
                                                    cbs_BR.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                                    cbs_BR.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 185, B = 15, ToggleButton = true });
                                                    cbs_BR.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                    cbs_BR.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                    break;
                                            }
                                            List<Class_VERSA300Elite.ColorBall_RGB> cbs_Breath = new List<Class_VERSA300Elite.ColorBall_RGB>();
                                            // 第二种工作模式
                                            for (int cnt = 0; cnt < cbs_BR.Count; cnt++)
                                            {
                                                string[] strs = mINI.IniReadValue(MainDeviceName, "Zone" + (i + 1) + "_Breath_Cust_Color" + (cnt + 1), cbs_BR[cnt].R + "," + cbs_BR[cnt].G + "," + cbs_BR[cnt].B + "," + (cbs_BR[cnt].ToggleButton ? "True" : "False")).Split(',');
                                                Class_VERSA300Elite.ColorBall_RGB colorBall_RGB = new Class_VERSA300Elite.ColorBall_RGB();
                                                // All Breath balls of a zone take the same RGB from
                                                // the device's breath data. They differ only in the
                                                // on/off flag read from ZoneN_Breath_Cust_ColorK.
                                                colorBall_RGB.R = Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].BreathData.R;
                                                colorBall_RGB.G = Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].BreathData.G;
                                                colorBall_RGB.B = Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].BreathData.B;

                                                colorBall_RGB.ToggleButton = strs[3] == "True";
                                                cbs_Breath.Add(colorBall_RGB);
                                            }
                                            stItem.ColorBall_RGB = cbs_Breath;
                                            // Speed and brightness both come from the group's
                                            // breath data, converted with style number 2.
                                            stItem.LightSpeed = Multimedia.Device_VERSA300Elite.SwitchSpeedtoInt(2, Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].BreathData.Speed);
                                            stItem.Brightness = Multimedia.Device_VERSA300Elite.SwitchBrightnesstoInt(2, Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].BreathData.Brightness);

                                        }
                                        break;
                                    case 3:
                                        {
                                            stItem.Style = EnumStyle.ColorCycle;
                                            List<Class_VERSA300Elite.ColorBall_RGB> cbs_ColorCycle = new List<Class_VERSA300Elite.ColorBall_RGB>();
                                            {
                                                // Seven default balls: six hues switched on and the
                                                // seventh switched off. Unlike NoAnimation, Breath,
                                                // Reactive and Radar, this style takes its colors
                                                // from the INI string itself.
                                                cbs_ColorCycle.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                                cbs_ColorCycle.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                                cbs_ColorCycle.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                                cbs_ColorCycle.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                                cbs_ColorCycle.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                                cbs_ColorCycle.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                                cbs_ColorCycle.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                            }
                                            List<Class_VERSA300Elite.ColorBall_RGB> cbs_ColorCycle_List = new List<Class_VERSA300Elite.ColorBall_RGB>();
                                            // 第三种工作模式
                                            for (int cnt = 0; cnt < cbs_ColorCycle.Count; cnt++)
                                            {
                                                string[] strs = mINI.IniReadValue(MainDeviceName, "Zone" + (i + 1) + "_ColorCycle_Cust_Color" + (cnt + 1), cbs_ColorCycle[cnt].R + "," + cbs_ColorCycle[cnt].G + "," + cbs_ColorCycle[cnt].B + "," + (cbs_ColorCycle[cnt].ToggleButton ? "True" : "False")).Split(',');
                                                Class_VERSA300Elite.ColorBall_RGB colorBall_RGB = new Class_VERSA300Elite.ColorBall_RGB();
                                                // Convert.ToByte throws for any field that is not a
                                                // whole number from 0 to 255. A malformed stored
                                                // color therefore ends the rebuild with an exception
                                                // that propagates out of this method.
                                                colorBall_RGB.R = Convert.ToByte(strs[0]);
                                                colorBall_RGB.G = Convert.ToByte(strs[1]);
                                                colorBall_RGB.B = Convert.ToByte(strs[2]);
                                                colorBall_RGB.ToggleButton = strs[3] == "True";
                                                cbs_ColorCycle_List.Add(colorBall_RGB);
                                            }
                                            stItem.ColorBall_RGB = cbs_ColorCycle_List;
                                            // Speed and brightness still come from the device's
                                            // color-cycle data, even though the colors come from
                                            // the INI.
                                            stItem.LightSpeed = Multimedia.Device_VERSA300Elite.SwitchSpeedtoInt(3, Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].ColorCycleData.Speed);
                                            stItem.Brightness = Multimedia.Device_VERSA300Elite.SwitchBrightnesstoInt(3, Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].ColorCycleData.Brightness);

                                        }
                                        break;
                                    case 4:
                                        {
                                            stItem.Style = EnumStyle.Wave;
                                            List<Class_VERSA300Elite.ColorBall_RGB> cbs_Wave = new List<Class_VERSA300Elite.ColorBall_RGB>();
                                            {
                                                // Wave uses the same seven-ball default list as
                                                // ColorCycle and also keeps the colors stored in the
                                                // INI. The device only supplies its speed and
                                                // brightness.
                                                cbs_Wave.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                                cbs_Wave.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                                cbs_Wave.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                                cbs_Wave.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                                cbs_Wave.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                                cbs_Wave.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                                cbs_Wave.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                            }
                                            List<Class_VERSA300Elite.ColorBall_RGB> cbs_Wave_List = new List<Class_VERSA300Elite.ColorBall_RGB>();
                                            // 第四种工作模式
                                            for (int cnt = 0; cnt < cbs_Wave.Count; cnt++)
                                            {
                                                string[] strs = mINI.IniReadValue(MainDeviceName, "Zone" + (i + 1) + "_Wave_Cust_Color" + (cnt + 1), cbs_Wave[cnt].R + "," + cbs_Wave[cnt].G + "," + cbs_Wave[cnt].B + "," + (cbs_Wave[cnt].ToggleButton ? "True" : "False")).Split(',');
                                                Class_VERSA300Elite.ColorBall_RGB colorBall_RGB = new Class_VERSA300Elite.ColorBall_RGB();
                                                colorBall_RGB.R = Convert.ToByte(strs[0]);
                                                colorBall_RGB.G = Convert.ToByte(strs[1]);
                                                colorBall_RGB.B = Convert.ToByte(strs[2]);
                                                colorBall_RGB.ToggleButton = strs[3] == "True";
                                                cbs_Wave_List.Add(colorBall_RGB);
                                            }
                                            stItem.ColorBall_RGB = cbs_Wave_List;
                                            // Speed and brightness come from the group's wave data
                                            // with style number 4. The wave direction is read
                                            // later, straight from WaveData.Dir, when the panel is
                                            // drawn.
                                            stItem.LightSpeed = Multimedia.Device_VERSA300Elite.SwitchSpeedtoInt(4, Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].WaveData.Speed);
                                            stItem.Brightness = Multimedia.Device_VERSA300Elite.SwitchBrightnesstoInt(4, Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].WaveData.Brightness);

                                        }
                                        break;
                                    case 5:
                                        {
                                            stItem.Style = EnumStyle.Reactive;
                                            List<Class_VERSA300Elite.ColorBall_RGB> cbs_Reactive = new List<Class_VERSA300Elite.ColorBall_RGB>();
                                            {
                                                // Reactive keeps the seven-ball list only to build
                                                // INI fallback strings. Every ball then receives the
                                                // same RGB from the device's reactive data.
                                                cbs_Reactive.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                                cbs_Reactive.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                                cbs_Reactive.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                                cbs_Reactive.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                                cbs_Reactive.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                                cbs_Reactive.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                                cbs_Reactive.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                            }
                                            List<Class_VERSA300Elite.ColorBall_RGB> cbs_Reactive_List = new List<Class_VERSA300Elite.ColorBall_RGB>();
                                            // 第五种工作模式
                                            for (int cnt = 0; cnt < cbs_Reactive.Count; cnt++)
                                            {
                                                string[] strs = mINI.IniReadValue(MainDeviceName, "Zone" + (i + 1) + "_Reactive_Cust_Color" + (cnt + 1), cbs_Reactive[cnt].R + "," + cbs_Reactive[cnt].G + "," + cbs_Reactive[cnt].B + "," + (cbs_Reactive[cnt].ToggleButton ? "True" : "False")).Split(',');
                                                Class_VERSA300Elite.ColorBall_RGB colorBall_RGB = new Class_VERSA300Elite.ColorBall_RGB();

                                                colorBall_RGB.R = Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].ReactiveData.R;
                                                colorBall_RGB.G = Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].ReactiveData.G;
                                                colorBall_RGB.B = Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].ReactiveData.B;
                                                // The on/off flag combines the INI flag with the
                                                // device's Dir value. If Dir is 128 the INI flag is
                                                // kept; otherwise it is inverted. Examples: INI
                                                // "True" with Dir 128 gives true, INI "True" with
                                                // Dir 0 gives false, and INI "False" with Dir 5
                                                // gives true. A true ball 0 later checks the radio
                                                // with Tag 0 (Rainbow in the enum).
                                                if (Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].ReactiveData.Dir == 128)
                                                {
                                                    colorBall_RGB.ToggleButton = strs[3] == "True";
                                                }
                                                else
                                                {
                                                    colorBall_RGB.ToggleButton = strs[3] == "False";
                                                }

                                                cbs_Reactive_List.Add(colorBall_RGB);
                                            }
                                            stItem.ColorBall_RGB = cbs_Reactive_List;
                                            stItem.LightSpeed = Multimedia.Device_VERSA300Elite.SwitchSpeedtoInt(5, Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].ReactiveData.Speed);
                                            stItem.Brightness = Multimedia.Device_VERSA300Elite.SwitchBrightnesstoInt(5, Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].ReactiveData.Brightness);

                                        }
                                        break;
                                    case 6:
                                        {
                                            stItem.Style = EnumStyle.Dance;
                                            List<Class_VERSA300Elite.ColorBall_RGB> cbs_Dance = new List<Class_VERSA300Elite.ColorBall_RGB>();
                                            {
                                                // Dance uses the same seven-ball default list as
                                                // ColorCycle and Wave.
                                                cbs_Dance.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                                cbs_Dance.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                                cbs_Dance.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                                cbs_Dance.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                                cbs_Dance.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                                cbs_Dance.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                                cbs_Dance.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                            }
                                            List<Class_VERSA300Elite.ColorBall_RGB> cbs_Dance_List = new List<Class_VERSA300Elite.ColorBall_RGB>();
                                            // 第六种工作模式，动感模式
                                            for (int cnt = 0; cnt < cbs_Dance.Count; cnt++)
                                            {
                                                string[] strs = mINI.IniReadValue(MainDeviceName, "Zone" + (i + 1) + "_Dance_Cust_Color" + (cnt + 1), cbs_Dance[cnt].R + "," + cbs_Dance[cnt].G + "," + cbs_Dance[cnt].B + "," + (cbs_Dance[cnt].ToggleButton ? "True" : "False")).Split(',');
                                                Class_VERSA300Elite.ColorBall_RGB colorBall_RGB = new Class_VERSA300Elite.ColorBall_RGB();
                                                // As for ColorCycle and Wave, Dance colors are
                                                // parsed from the INI string. A malformed field
                                                // throws here.
                                                colorBall_RGB.R = Convert.ToByte(strs[0]);
                                                colorBall_RGB.G = Convert.ToByte(strs[1]);
                                                colorBall_RGB.B = Convert.ToByte(strs[2]);
                                                colorBall_RGB.ToggleButton = strs[3] == "True";
                                                cbs_Dance_List.Add(colorBall_RGB);
                                            }
                                            stItem.ColorBall_RGB = cbs_Dance_List;
                                            stItem.LightSpeed = Multimedia.Device_VERSA300Elite.SwitchSpeedtoInt(6, Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].DanceData.Speed);
                                            stItem.Brightness = Multimedia.Device_VERSA300Elite.SwitchBrightnesstoInt(6, Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].DanceData.Brightness);

                                        }
                                        break;
                                    case 7:
                                        {
                                            stItem.Style = EnumStyle.Radar;
                                            List<Class_VERSA300Elite.ColorBall_RGB> cbs_Radar = new List<Class_VERSA300Elite.ColorBall_RGB>();
                                            {
                                                cbs_Radar.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                                cbs_Radar.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                                cbs_Radar.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                                cbs_Radar.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                                cbs_Radar.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                                cbs_Radar.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                                cbs_Radar.Add(new Class_VERSA300Elite.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                            }
                                            List<Class_VERSA300Elite.ColorBall_RGB> cbs_Radar_List = new List<Class_VERSA300Elite.ColorBall_RGB>();
                                            // 第七种工作模式，雷达模式
                                            for (int cnt = 0; cnt < cbs_Radar.Count; cnt++)
                                            {
                                                string[] strs = mINI.IniReadValue(MainDeviceName, "Zone" + (i + 1) + "_Radar_Cust_Color" + (cnt + 1), cbs_Radar[cnt].R + "," + cbs_Radar[cnt].G + "," + cbs_Radar[cnt].B + "," + (cbs_Radar[cnt].ToggleButton ? "True" : "False")).Split(',');
                                                Class_VERSA300Elite.ColorBall_RGB colorBall_RGB = new Class_VERSA300Elite.ColorBall_RGB();

                                                colorBall_RGB.R = Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].RadarData.R;
                                                colorBall_RGB.G = Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].RadarData.G;
                                                colorBall_RGB.B = Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].RadarData.B;
                                                // Radar uses the same inversion as Reactive but keys
                                                // it on RadarData.RGB: a value of 1 keeps the INI
                                                // flag, and any other value inverts it.
                                                if (Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].RadarData.RGB == 1)
                                                {
                                                    colorBall_RGB.ToggleButton = strs[3] == "True";
                                                }
                                                else
                                                {
                                                    colorBall_RGB.ToggleButton = strs[3] == "False";
                                                }
                                                cbs_Radar_List.Add(colorBall_RGB);

                                            }
                                            stItem.ColorBall_RGB = cbs_Radar_List;
                                            stItem.Brightness = Multimedia.Device_VERSA300Elite.SwitchBrightnesstoInt(7, Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].RadarData.Brightness);
                                            stItem.LightSpeed = Multimedia.Device_VERSA300Elite.SwitchSpeedtoInt(7, Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].RadarData.Speed);
                                            // Only Radar replaces the 1.5 default, converting the
                                            // device's fade-out setting. That value later drives
                                            // the 1-to-3 wavelength slider in
                                            // Advanced_Style_UI_Default.
                                            stItem.WaveLenth = Multimedia.Device_VERSA300Elite.SwitchFadeOuttoInt(7, Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_cnt * 3 + i].RadarData.fadeout);

                                        }
                                        break;

                                }
                                listsItem.Add(stItem);
                            }
                            ztItem.List_StyleItem = listsItem;
                        }
                        zoneItems.Add(ztItem);

                        // Paints zone i with the first color ball of its selected style at alpha
                        // 102 of 255, about 40% opacity. StyleSelectedIndex must name an existing
                        // slot, and that slot must hold at least one ball, or this indexing
                        // throws.
                        Class_VERSA300Elite.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(102, ztItem.List_StyleItem[ztItem.StyleSelectedIndex].ColorBall_RGB[0].R, ztItem.List_StyleItem[ztItem.StyleSelectedIndex].ColorBall_RGB[0].G, ztItem.List_StyleItem[ztItem.StyleSelectedIndex].ColorBall_RGB[0].B));
                        // The stroke is white but has zero thickness, so no outline shows.
                        // SyncSettingtoUI repeats the same painting later.
                        Class_VERSA300Elite.List_Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                        Class_VERSA300Elite.List_Zone_Path[i].StrokeThickness = 0;
                    }

                    // Appended in profile order, so list entry profile_cnt lines up with device
                    // groups starting at profile_cnt * 3.
                    Class_VERSA300Elite.List_Profile_Zone.Add(zoneItems);
                }

                // 退出远控模式
                Multimedia.Device_VERSA300Elite.DisableRemoteControl();

            }
        }

        /// <summary>
        /// Switches the main window's shared settings area to the customize layout. It then finds
        /// the first zone of the current profile flagged IsSelected and shows only the controls
        /// that zone's selected style uses, loading them from that zone's StyleItem.
        /// ColorBall_Count on the main window is both a counter and the ball index into
        /// ColorBall_RGB: it is reset here and advanced once per color checkbox. The method ends by
        /// repainting the zone paths through SyncSettingtoUI.
        /// </summary>
        public void Advanced_Style_UI_Default()
        {
            // Must be 0 before any case below, because the first checkbox reads
            // ColorBall_RGB[ColorBall_Count].
            MainData.main_window.ColorBall_Count = 0;
            // Both color panels are emptied so each case can add exactly the controls it needs.
            // The same checkbox and radio instances are added again on every call, and WPF refuses
            // to add an element that already has a parent panel.
            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

            // Hides the normal style editor and shows the customize frame. UI_GoBack_Setting turns
            // most of these elements back the other way.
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
            // Apply and Cancel become visible here. UI_GoBack_Setting hides them again.
            MainData.main_window.Button_Apply.Visibility = Visibility.Visible;
            MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting.Visibility = Visibility.Visible;

            // Base geometry for the customize panel. The Radar case shifts
            // grid_PerKeySetting_Advanced up by 80 and the color canvas down by 30, so these lines
            // restore the defaults each time the panel is rebuilt.
            MainData.main_window.grid_PerKeySetting.Margin = new Thickness(367, 200, 0, 0);
            MainData.main_window.grid_PerKeySetting.Height = 800;
            MainData.main_window.grid_PerKeySetting_Advanced.Height = 800;
            MainData.main_window.grid_PerKeySetting_Advanced.Margin = new Thickness(0, 0, 0, 0);
            MainData.main_window.Canvas_ColorSetting_Advanced.Margin = new Thickness(0, 0, 0, 0);
            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Visible;
            VERSA300Elite_Image.Visibility = Visibility.Visible;

            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Visible;
            MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Visible;
            // Every per-style extra starts hidden. Each case below turns on only the rows and
            // canvases its style uses.
            MainData.main_window.TextBlock_ColorSetting_Advanced_TriggerColor.Visibility = Visibility.Hidden;
            MainData.main_window.TextBlock_ColorSetting_Advanced_BackgroundColor.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_Direction_Advanced_Radar.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_Direction_Advanced_Wave.Visibility = Visibility.Hidden;

            Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Visible;
            wrapPanel_Zone_SelectArea.Visibility = Visibility.Visible;
            wrapPanel_Zone_ComboBox.Visibility = Visibility.Visible;

            {
                // Indexes List_Profile_Zone by CurrentProfileIndex - 1, so the profile index is
                // 1-based here. A value of 0 gives index -1 and throws.
                for (int i = 0; i < Class_VERSA300Elite.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1].Count; i++)
                {
                    Class_VERSA300Elite.ZoneItem ztItem = Class_VERSA300Elite.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i];
                    // Only the first selected zone is used, because the break after the switch
                    // leaves the loop. A profile with no selected zone gets the bare layout with
                    // every extra hidden.
                    if (ztItem.IsSelected)
                    {
                        int _index = ztItem.StyleSelectedIndex;
                        // The case number is the style slot built by
                        // Array_ColorBall_Advanced_Init: 0 NoAnimation, 1 Breath, 2 ColorCycle, 3
                        // Wave, 4 Reactive, 5 Dance and 6 Radar.
                        switch (_index)
                        {
                            case 0:
                                {
                                    VERSA300Elite_Effect = 0;

                                    // 第一行，设置Grid位置
                                    Grid.SetRow(MainData.main_window.Grid_Brightness_Advanced, 1);

                                    MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                    // NoAnimation shows one color ball, so the foreach runs once
                                    // and reads ball 0. A ball that is on is drawn opaque with the
                                    // normal style. A ball that is off is drawn at alpha 0x26 (38
                                    // of 255, about 15%) with the disabled style.
                                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                                    foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                    {
                                        byte R = ztItem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                        byte G = ztItem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                        byte B = ztItem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
                                        bool TB = ztItem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
                                        cb.Background = new SolidColorBrush(Color.FromArgb(TB ? (byte)0xff : (byte)0x26, R, G, B));
                                        cb.Style = TB ? TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style : TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                        MainData.main_window.ColorBall_Count++;
                                    }

                                    MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                                    MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                                    // The shared brightness slider is reset to 0, given the 1-to-5
                                    // range and then set to the stored brightness. This keeps the
                                    // stored value from being applied before this style's range is
                                    // in place.
                                    MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                                    MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                                    MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                                    MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)(ztItem.List_StyleItem[0].Brightness));
                                }
                                break;
                            case 1:
                                {
                                    // 呼吸模式
                                    VERSA300Elite_Effect = 4;
                                    Grid.SetRow(MainData.main_window.Grid_Brightness_Advanced, 1);
                                    Grid.SetRow(MainData.main_window.Grid_LightSpeed_Advanced, 2);
                                    MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                    MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                                    // Breath also shows a single ball even though its slot holds
                                    // four, so ball 0 alone supplies the shown color and flag.
                                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                                    foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                    {
                                        byte R = ztItem.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                        byte G = ztItem.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                        byte B = ztItem.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
                                        bool TB = ztItem.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;

                                        cb.Background = new SolidColorBrush(Color.FromArgb(TB ? (byte)0xff : (byte)0x26, R, G, B));
                                        cb.Style = TB ? TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style : TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                        MainData.main_window.ColorBall_Count++;
                                    }

                                    MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                                    MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                                    MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                                    MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                                    MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                                    MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)(ztItem.List_StyleItem[1].Brightness));

                                    // 控制呼吸的速度
                                    MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                                    MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
                                    // The same speed slider gets a different range in each style:
                                    // 1–15 for Breath and ColorCycle, 1–6 for Wave, 1–8 for
                                    // Reactive, 1–5 for Dance and 1–3 for Radar. For that reason
                                    // Minimum and Maximum are set before the stored value every
                                    // time.
                                    MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                                    MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)(ztItem.List_StyleItem[1].LightSpeed));

                                }
                                break;
                            case 2:
                                {
                                    // ColorCycle shows no color balls. The random-color canvas
                                    // replaces the color canvas, and only the brightness and speed
                                    // rows appear.
                                    VERSA300Elite_Effect = 1;
                                    MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
                                    MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Hidden;

                                    Grid.SetRow(MainData.main_window.Grid_Brightness_Advanced, 1);
                                    Grid.SetRow(MainData.main_window.Grid_LightSpeed_Advanced, 2);
                                    MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                    MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                                    MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                                    MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                                    MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                                    MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                                    MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                                    MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)(ztItem.List_StyleItem[2].Brightness));


                                    MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                                    MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
                                    MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                                    MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)(ztItem.List_StyleItem[2].LightSpeed));

                                }
                                break;
                            case 3:
                                {
                                    VERSA300Elite_Effect = 5;

                                    Grid.SetRow(MainData.main_window.Grid_Brightness_Advanced, 1);
                                    Grid.SetRow(MainData.main_window.Grid_LightSpeed_Advanced, 2);
                                    // Wave adds a direction row in grid row 3, below brightness in
                                    // row 1 and speed in row 2.
                                    Grid.SetRow(MainData.main_window.Grid_Direction_Advanced_Wave, 3);

                                    MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                    MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                    MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
                                    MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Hidden;
                                    MainData.main_window.Grid_Direction_Advanced_Wave.Visibility = Visibility.Visible;



                                    MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                                    MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                                    MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                                    MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                                    MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                                    MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)(ztItem.List_StyleItem[3].Brightness));



                                    // The speed labels read 2s to 12s while the slider runs over
                                    // steps 1 to 6.
                                    MainData.main_window.TextBlock_LightSpeed_Min.Text = "2s";
                                    MainData.main_window.TextBlock_LightSpeed_Max.Text = "12s";
                                    MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 6;
                                    MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)(ztItem.List_StyleItem[3].LightSpeed));


                                    // The second zone (index 1) never shows the wave direction
                                    // row, even though the row was made visible above.
                                    if (i == 1)
                                    {
                                        MainData.main_window.Grid_Direction_Advanced_Wave.Visibility = Visibility.Hidden;
                                    }

                                    // Checks the direction radio whose Tag equals the zone's
                                    // stored WaveData.Dir. The group is (CurrentProfileIndex - 1)
                                    // * 3 + i, so profile 1 with zone 2 uses group 2. If no Tag
                                    // matches, this loop changes no radio.
                                    foreach (RadioButton rb in MainData.main_window.WrapPanel_Advanced_Direction_Wave.Children.OfType<RadioButton>())
                                    {
                                        if (Convert.ToInt32(rb.Tag) == Convert.ToInt32(Multimedia.Device_VERSA300Elite.LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + i].WaveData.Dir))
                                        {
                                            rb.IsChecked = true;
                                        }
                                    }
                                }
                                break;
                            case 4:
                                {
                                    // Reactive adds, in order, the Tag-0 radio, a rainbow image,
                                    // the Tag-1 radio and one color ball. Whether ball 0 is on
                                    // decides which radio is checked.
                                    VERSA300Elite_Effect = 6;

                                    Grid.SetRow(MainData.main_window.Grid_Brightness_Advanced, 1);
                                    Grid.SetRow(MainData.main_window.Grid_LightSpeed_Advanced, 2);

                                    MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                    MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                    {
                                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                                        // Read before the loops, while ColorBall_Count is still 0,
                                        // so this is ball 0's flag. True picks the radio with Tag
                                        // 0 (Rainbow) and false picks Tag 1 (Customized).
                                        bool TB = ztItem.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;

                                        int T_Index = 0;
                                        if (TB)
                                        {
                                            T_Index = 0;
                                        }
                                        else
                                        {
                                            T_Index = 1;
                                        }

                                        // 选中彩虹或者自定义key
                                        foreach (RadioButton rb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                                        {
                                            // Only the radio matching T_Index is checked. The
                                            // color ball is styled inside that match, so it is
                                            // drawn exactly once.
                                            if (Convert.ToInt32(rb.Tag) == T_Index)
                                            {
                                                rb.IsChecked = true;

                                                foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                                {
                                                    byte R = ztItem.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                                    byte G = ztItem.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                                    byte B = ztItem.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
                                                    // With Rainbow, the ball is drawn at alpha 0x33 (51
                                                    // of 255, 20%) with the disabled style. With
                                                    // Customized, it is drawn opaque with the normal
                                                    // style. For example, a ball that is on with color
                                                    // 255,0,0 is shown as a faint red disabled ball.
                                                    if (Convert.ToInt32(rb.Tag) == 0)
                                                    {
                                                        cb.Background = new SolidColorBrush(Color.FromArgb(0x33, R, G, B));
                                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                                    }
                                                    else
                                                    {
                                                        cb.Background = new SolidColorBrush(Color.FromArgb(0xff, R, G, B));
                                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                                    }
                                                    MainData.main_window.ColorBall_Count++;
                                                }
                                            }
                                        }

                                    }


                                    MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                                    MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                                    MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                                    MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                                    MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                                    MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)(ztItem.List_StyleItem[4].Brightness));

                                    // 控制速度快慢

                                    MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                                    MainData.main_window.TextBlock_LightSpeed_Max.Text = "8s";
                                    MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                    // Reactive speed runs from 1 to 8, labeled 1s to 8s.
                                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 8;
                                    MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)(ztItem.List_StyleItem[4].LightSpeed));

                                }
                                break;
                            case 5:
                                {
                                    // Dance, like ColorCycle, shows the random-color canvas
                                    // instead of color balls, and its speed runs from 1 to 5.
                                    VERSA300Elite_Effect = 2;
                                    Grid.SetRow(MainData.main_window.Grid_Brightness_Advanced, 1);
                                    Grid.SetRow(MainData.main_window.Grid_LightSpeed_Advanced, 2);


                                    MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                    MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                    MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
                                    MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Hidden;


                                    MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                                    MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                                    MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                                    MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                                    MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                                    MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)(ztItem.List_StyleItem[5].Brightness));

                                    // 控制速度快慢

                                    MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                                    MainData.main_window.TextBlock_LightSpeed_Max.Text = "5s";
                                    MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 5;
                                    MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)(ztItem.List_StyleItem[5].LightSpeed));


                                }
                                break;
                            case 6:
                                {

                                    // Radar uses four setting rows: brightness, speed, wavelength
                                    // and direction, in grid rows 1 to 4.
                                    VERSA300Elite_Effect = 3;

                                    Grid.SetRow(MainData.main_window.Grid_Brightness_Advanced, 1);
                                    Grid.SetRow(MainData.main_window.Grid_LightSpeed_Advanced, 2);
                                    Grid.SetRow(MainData.main_window.Grid_WaveLenth_Advanced, 3);
                                    Grid.SetRow(MainData.main_window.Grid_Direction_Advanced_Radar, 4);

                                    MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                    MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                    MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Visible;
                                    MainData.main_window.Grid_Direction_Advanced_Radar.Visibility = Visibility.Visible;

                                    // Moves the settings grid up by 80 and the color canvas down
                                    // by 30 to fit the extra rows. The start of this method resets
                                    // both margins to 0 for the other styles.
                                    MainData.main_window.grid_PerKeySetting_Advanced.Margin = new Thickness(0, -80, 0, 0);
                                    MainData.main_window.Canvas_ColorSetting_Advanced.Margin = new Thickness(0, 30, 0, 0);

                                    // 雷达模式
                                    {
                                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                                        // Uses the same Rainbow/Customized selection as Reactive,
                                        // driven by ball 0 of the Radar slot.
                                        bool TB = ztItem.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;

                                        int T_Index = 0;
                                        if (TB)
                                        {
                                            T_Index = 0;
                                        }
                                        else
                                        {
                                            T_Index = 1;
                                        }

                                        // 选中彩虹或者自定义key
                                        foreach (RadioButton rb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                                        {
                                            if (Convert.ToInt32(rb.Tag) == T_Index)
                                            {
                                                rb.IsChecked = true;

                                                foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                                {
                                                    byte R = ztItem.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                                    byte G = ztItem.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                                    byte B = ztItem.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
                                                    if (Convert.ToInt32(rb.Tag) == 0)
                                                    {
                                                        cb.Background = new SolidColorBrush(Color.FromArgb(0x33, R, G, B));
                                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                                    }
                                                    else
                                                    {
                                                        cb.Background = new SolidColorBrush(Color.FromArgb(0xff, R, G, B));
                                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                                    }
                                                    MainData.main_window.ColorBall_Count++;
                                                }
                                            }
                                        }

                                    }


                                    MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                                    MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                                    MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                                    MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                                    MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                                    MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)(ztItem.List_StyleItem[6].Brightness));

                                    MainData.main_window.TextBlock_LightSpeed_Min.Text = "Slow";
                                    MainData.main_window.TextBlock_LightSpeed_Max.Text = "Fast";
                                    MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                    // The speed and wavelength sliders both use the range 1 to 3,
                                    // with Slow and Fast labels on speed. The wavelength value is
                                    // the fade-out setting read during the rebuild.
                                    MainData.main_window.Slider_WaveLenth_Advanced.Set_FeedBack_CurValue(0);
                                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 3;
                                    MainData.main_window.Slider_WaveLenth_Advanced._slider.Minimum = 1;
                                    MainData.main_window.Slider_WaveLenth_Advanced._slider.Maximum = 3;
                                    MainData.main_window.Slider_WaveLenth_Advanced.SetFeedBackValue((int)(ztItem.List_StyleItem[6].WaveLenth));
                                    MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)(ztItem.List_StyleItem[6].LightSpeed));


                                    // A stored direction of 3 is rewritten to 0 in the shared
                                    // LED_Custom_Group entry. As a result, the radio with Tag 0 is
                                    // checked below, and the change stays in the group data, not
                                    // only in the UI.
                                    if (Multimedia.Device_VERSA300Elite.LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + i].RadarData.Dir == 3)
                                    {
                                        Multimedia.Device_VERSA300Elite.LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + i].RadarData.Dir = 0;


                                    }

                                    // As with Wave, the second zone hides its direction row.
                                    if (i == 1)
                                    {
                                        MainData.main_window.Grid_Direction_Advanced_Radar.Visibility = Visibility.Hidden;
                                    }


                                    // Checks the radar direction radio whose Tag equals
                                    // RadarData.Dir after the rewrite above. If no Tag matches, no
                                    // radio is changed.
                                    foreach (RadioButton rb in MainData.main_window.WrapPanel_Advanced_Direction_Radar.Children.OfType<RadioButton>())
                                    {
                                        if (Convert.ToInt32(rb.Tag) == Convert.ToInt32(Multimedia.Device_VERSA300Elite.LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + i].RadarData.Dir))
                                        {
                                            rb.IsChecked = true;
                                        }
                                    }
                                }
                                break;
                        }
                        break;
                    }

                }

            }

            // Repaints every zone path of the current profile once the controls are set.
            SyncSettingtoUI();
        }

        /// <summary>
        /// Leaves the customize panel; all the work happens in UI_GoBack_Setting.
        /// </summary>
        public void Advanced_Style_UI_GoBack()
        {
            UI_GoBack_Setting();
        }

        /// <summary>
        /// Restores the normal style editor. Elements hidden by Advanced_Style_UI_Default are shown
        /// again, and the customize frame, zone radios and zone comboboxes are hidden. Neither
        /// List_Profile_Zone nor the device is touched.
        /// </summary>
        public void UI_GoBack_Setting()
        {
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
            Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Hidden;
            wrapPanel_Zone_SelectArea.Visibility = Visibility.Hidden;
            wrapPanel_Zone_ComboBox.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// Fills each zone combobox with style names and selects the style each zone currently runs
        /// on the device. The index argument picks the part in MainData.List_PartItem whose style
        /// list is used. It also copies those device styles into StyleSelectedIndex of the current
        /// profile's three zones, replacing the INI values. List_Profile_Zone must therefore
        /// already hold at least three zones for the current profile.
        /// </summary>
        public void ComboBox_Zone_Init(int index)
        {
            // Zone 1 is checked every time the comboboxes are rebuilt.
            RadioButton_Zone1.IsChecked = true;

            // Called before LED_Zone_Left_Style, LED_Zone_Middle_Style and LED_Zone_Right_Style
            // are read below.
            Multimedia.Device_VERSA300Elite.GetCustomize();

            foreach (ComboBox cb in wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
            {
                // Items are cleared first so that repeated calls do not append a second copy of
                // the style names.
                cb.Items.Clear();
                string key = "";
                string value = "";
                // Uses every style entry except the last and skips any entry named Off, so
                // combobox index 0 is the first non-Off entry. The display text is the resource
                // named StringStyle plus the entry name, e.g. StringStyleBreath for an entry
                // Breath.
                for (int i = 0; i < MainData.List_PartItem[index].Style.Count - 1; i++)
                {
                    key = MainData.List_PartItem[index].Style[i].ToString();
                    if (key == "Off")
                    {
                        continue;
                    }
                    value = (string)MainData.main_entry.TryFindResource("StringStyle" + key);
                    cb.Items.Add(value);
                }
            }


            // Setting SelectedIndex here sends nothing to the device, because
            // ComboBox_Style_ZoneArea_Changed acts only while a box is dropped down or focused.
            // The device's left, middle and right styles go to zones 0, 1 and 2.
            ComboBox_Style_Zone1.SelectedIndex = (int)(Multimedia.Device_VERSA300Elite.LED_Zone_Left_Style);
            Class_VERSA300Elite.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][0].StyleSelectedIndex = (int)(Multimedia.Device_VERSA300Elite.LED_Zone_Left_Style);

            ComboBox_Style_Zone2.SelectedIndex = (int)(Multimedia.Device_VERSA300Elite.LED_Zone_Middle_Style);
            Class_VERSA300Elite.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][1].StyleSelectedIndex = (int)(Multimedia.Device_VERSA300Elite.LED_Zone_Middle_Style);

            ComboBox_Style_Zone3.SelectedIndex = (int)(Multimedia.Device_VERSA300Elite.LED_Zone_Right_Style);
            Class_VERSA300Elite.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][2].StyleSelectedIndex = (int)(Multimedia.Device_VERSA300Elite.LED_Zone_Right_Style);

        }

        /// <summary>
        /// Focusing a zone combobox checks the zone radio with the same Uid. If that radio was not
        /// already checked, RadioButton_ZoneArea_Checked then rebuilds the panel for that zone. The
        /// loop returns at the first match.
        /// </summary>
        private void ComboBox_Style_ZoneArea_GotFocus(object sender, RoutedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            foreach (RadioButton rb in wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
            {
                if (rb.Uid == comboBox.Uid)
                {
                    rb.IsChecked = true;
                    return;
                }
            }
        }

        // 区域选择被选中
        private void RadioButton_ZoneArea_Checked(object sender, RoutedEventArgs e)
        {
            // Marks each zone of the current profile as selected or not from its radio's checked
            // state. For the checked zone, it caches the stored radar or wave direction on the
            // main window and rebuilds the panel. A profile index below 1 is clamped to list entry
            // 0. Any exception, such as a non-numeric Uid, is swallowed, and the handler simply
            // stops.
            try
            {
                int curP = MainData.main_window.CurrentProfileIndex - 1;
                if (curP < 0)
                {
                    curP = 0;
                }
                foreach (RadioButton rb in wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                {
                    // Radio Uids are 1-based, so Uid "2" addresses zone index 1.
                    int index = Convert.ToInt32(rb.Uid) - 1;

                    if (rb.IsChecked.GetValueOrDefault())
                    {
                        Class_VERSA300Elite.List_Profile_Zone[curP][index].IsSelected = true;
                        int _index = Class_VERSA300Elite.List_Profile_Zone[curP][index].StyleSelectedIndex;
                        // Slot 6 is Radar and slot 3 is Wave. The direction of device group curP *
                        // 3 + index is cached on the main window before the panel is rebuilt.
                        if (_index == 6)
                        {
                            MainData.main_window.Advanced_RadarDirection_CurrentIndex = Multimedia.Device_VERSA300Elite.LED_Custom_Group[curP * 3 + index].RadarData.Dir;
                        }
                        else if (_index == 3)
                        {
                            MainData.main_window.Advanced_WaveDirection_CurrentIndex = Multimedia.Device_VERSA300Elite.LED_Custom_Group[curP * 3 + index].WaveData.Dir;
                        }
                        Advanced_Style_UI_Default();
                    }
                    else
                        Class_VERSA300Elite.List_Profile_Zone[curP][index].IsSelected = false;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Handles a style pick in a zone combobox. Selections made in code, such as those from
        /// ComboBox_Zone_Init, are ignored because the box is neither dropped down nor focused
        /// then. An index of -1, which a cleared box reports, is ignored too. A user pick stores
        /// the new slot, caches the radar or wave direction, rebuilds the panel and then sends all
        /// three zone styles to the device.
        /// </summary>
        private void ComboBox_Style_ZoneArea_Changed(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            if (comboBox.IsDropDownOpen || comboBox.IsFocused)
            {
                if (comboBox.SelectedIndex > -1)
                {
                    try
                    {
                        int curP = MainData.main_window.CurrentProfileIndex - 1;
                        int index = Convert.ToInt32(comboBox.Uid) - 1;


                        MainData.main_window.PerKey_UI_Lock();
                        // The combobox index is stored directly as the style slot. The combobox
                        // order must therefore match the slot order built in
                        // Array_ColorBall_Advanced_Init.
                        Class_VERSA300Elite.List_Profile_Zone[curP][index].StyleSelectedIndex = comboBox.SelectedIndex;
                        if (comboBox.SelectedIndex == 6)
                        {
                            MainData.main_window.Advanced_RadarDirection_CurrentIndex = Multimedia.Device_VERSA300Elite.LED_Custom_Group[curP * 3 + index].RadarData.Dir;
                        }
                        else if (comboBox.SelectedIndex == 3)
                        {
                            MainData.main_window.Advanced_WaveDirection_CurrentIndex = Multimedia.Device_VERSA300Elite.LED_Custom_Group[curP * 3 + index].WaveData.Dir;
                        }
                        Advanced_Style_UI_Default();

                        // SetEffect runs inside the same enable/disable remote-control bracket
                        // that Array_ColorBall_Advanced_Init places around its device reads.
                        Multimedia.Device_VERSA300Elite.EnableRemoteControl();

                        SetEffect();

                        Multimedia.Device_VERSA300Elite.DisableRemoteControl();
                    }
                    catch (Exception)
                    {

                    }

                }
            }


        }

        /// <summary>
        /// Sends the styles of the current profile's three zones to the device. Each stored slot is
        /// converted by CustomizeItemToStyle and then passed middle zone first, then left, then
        /// right, followed by the profile's group base (CurrentProfileIndex - 1) * 3. For example,
        /// profile 2 gives base 3. The method finishes by repainting the zone paths.
        /// </summary>
        public void SetEffect()
        {
            int mZone1 = Class_VERSA300Elite.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][0].StyleSelectedIndex;
            int mZone2 = Class_VERSA300Elite.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][1].StyleSelectedIndex;
            int mZone3 = Class_VERSA300Elite.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][2].StyleSelectedIndex;

            mZone1 = Multimedia.Device_VERSA300Elite.CustomizeItemToStyle(mZone1);
            mZone2 = Multimedia.Device_VERSA300Elite.CustomizeItemToStyle(mZone2);
            mZone3 = Multimedia.Device_VERSA300Elite.CustomizeItemToStyle(mZone3);
            // The casts to byte keep only the low 8 bits of each value, so the converted styles
            // and the group base are expected to fit in 0 to 255.
            Multimedia.Device_VERSA300Elite.SetCustomize((byte)mZone2, (byte)mZone1, (byte)mZone3, (byte)((MainData.main_window.CurrentProfileIndex - 1) * 3));

            SyncSettingtoUI();
        }

        private void ComboBox_Style_ZoneArea_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Repaints each zone path of the current profile from its selected style's first color
        /// ball at alpha 102 (about 40%). Slots 4 (Reactive) and 6 (Radar) are special: when ball 0
        /// is on, which is the Rainbow choice, the path gets a fixed red 255,0,0 instead of the
        /// stored color. Paths are matched to zones by position, so List_Zone_Path needs at least
        /// as many entries as the profile has zones.
        /// </summary>
        public void SyncSettingtoUI()
        {
            for (int i = 0; i < Class_VERSA300Elite.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1].Count; i++)
            {
                Class_VERSA300Elite.ZoneItem ztItem = Class_VERSA300Elite.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i];
                if (ztItem.StyleSelectedIndex == 4 || ztItem.StyleSelectedIndex == 6)
                {
                    if (ztItem.List_StyleItem[ztItem.StyleSelectedIndex].ColorBall_RGB[0].ToggleButton)
                    {
                        Class_VERSA300Elite.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(102, 255, 0, 0));
                    }
                    else
                    {
                        Class_VERSA300Elite.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(102, ztItem.List_StyleItem[ztItem.StyleSelectedIndex].ColorBall_RGB[0].R, ztItem.List_StyleItem[ztItem.StyleSelectedIndex].ColorBall_RGB[0].G, ztItem.List_StyleItem[ztItem.StyleSelectedIndex].ColorBall_RGB[0].B));
                    }
                }
                else
                {
                    Class_VERSA300Elite.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(102, ztItem.List_StyleItem[ztItem.StyleSelectedIndex].ColorBall_RGB[0].R, ztItem.List_StyleItem[ztItem.StyleSelectedIndex].ColorBall_RGB[0].G, ztItem.List_StyleItem[ztItem.StyleSelectedIndex].ColorBall_RGB[0].B));
                }

                // A white stroke at zero thickness leaves the path without a visible outline, the
                // same as the painting done during the rebuild.
                Class_VERSA300Elite.List_Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                Class_VERSA300Elite.List_Zone_Path[i].StrokeThickness = 0;
            }

        }
    }
}
