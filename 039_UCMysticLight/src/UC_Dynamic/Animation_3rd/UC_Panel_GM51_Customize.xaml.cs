/*
 * Drives a three-zone lighting customize panel. It reads per-zone effect settings from the device
 * and from a per-profile INI file, keeps them in Class_GM51.List_Profile_Zone, and rebuilds the
 * main window's advanced controls for whichever zone is selected. UI_Loaded runs the sequence on
 * the dispatcher: device setup, then Array_ColorBall_Advanced_Init to build the three profile
 * lists, then ComboBox_Zone_Init to overwrite each zone's style with the device's, then
 * Advanced_Style_UI_Default. Zone radio buttons and style combo boxes share Uid values that map to
 * zone positions, and style changes reach the device through SetEffect. Device slots are addressed
 * as profile * 3 + zone throughout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
namespace UC_Dynamic.Animation_3rd
{
    public partial class UC_Panel_GM51_Customize : UserControl
    {
        /// <summary>
        /// Used both as the value matched against MainDevice to find this panel's part item and as
        /// the INI section name for every key read in Array_ColorBall_Advanced_Init.
        /// </summary>
        public static String MainDeviceName = "VID_0DB0&PID_0D51";

        /// <summary>
        /// Effect code set by Advanced_Style_UI_Default from the selected zone's style position: 0
        /// gives 0, 1 gives 4, 2 gives 1, 3 gives 5, 4 gives 6, 5 gives 2 and 6 gives 3. It holds 5
        /// until a zone is shown.
        /// </summary>
        public byte GM51_Effect = 5;

        public double Slider_Period = 1.0;
        public double Slider_WaveLenth = 1.0;
        public List<Class_GM51.ColorBlock> list_Color = new List<Class_GM51.ColorBlock>();

        public List<Class_GM51.ColorBlock> list_Color_Zone1 = new List<Class_GM51.ColorBlock>();
        public List<Class_GM51.ColorBlock> list_Color_Zone2 = new List<Class_GM51.ColorBlock>();
        public List<Class_GM51.ColorBlock> list_Color_Zone3 = new List<Class_GM51.ColorBlock>();

        public UC_Panel_GM51_Customize()
        {
            this.InitializeComponent();

            // Any failure while loading the picture, such as a missing file or a bad path, is
            // swallowed, so the control still builds but GM51_Image has no source.
            try
            {
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                // OnLoad reads the whole file during EndInit, so the image does not keep the file
                // open after this block.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                // The folder is fixed under the 32-bit Program Files path and does not depend on
                // where the program runs from.
                bitmap.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light" + "\\Images\\MiddleZone\\Style_Button_Mouse", "GM51W_Customize.png"));
                bitmap.EndInit();
                // The picture goes to this control's own GM51_Image, which
                // Advanced_Style_UI_Default makes visible.
                this.GM51_Image.Source = bitmap;
            }
            catch
            {
                //Do Nothing.
            }
        }

        /// <summary>
        /// Byte-backed values for a rainbow or a customized colour setting, stored as 0 and 1.
        /// </summary>
        public enum Enum_RadioButton_ColorSetting : byte
        {
            Rainbow = 0,
            Customized = 1,
        }

        /// <summary>
        /// Queues the whole setup with BeginInvoke, so it runs later on the UI thread and the
        /// caller returns before any device call is made. The order inside matters: the zone lists
        /// must exist before ComboBox_Zone_Init and Advanced_Style_UI_Default index into them with
        /// CurrentProfileIndex - 1.
        /// </summary>
        public void UI_Loaded()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {

                Multimedia.Device_GM51.SetProfileStyle_Customize();

                Multimedia.Device_GM51.SetIntoCustomize(false);

                Multimedia.List_GM51();

                // Builds Class_GM51.List_Profile_Zone. If the part item is not found, the list is
                // left as it was, and the later calls then work on that older content.
                Array_ColorBall_Advanced_Init();

                // Passes the window's current part index, so the style names come from the part
                // item at that position rather than from the one looked up by MainDeviceName.
                ComboBox_Zone_Init(MainData.main_window.CurrentPartIndex);

                // Apply and Cancel are enabled here and made visible by Advanced_Style_UI_Default.
                MainData.main_window.Button_Apply.IsEnabled = true;
                MainData.main_window.PerKey_Button_Cancel.IsEnabled = true;

                // Runs last because it reads the IsSelected and StyleSelectedIndex values that the
                // two previous steps set.
                Advanced_Style_UI_Default();
            }), new object[] { });
        }
        /// <summary>
        /// Rebuilds List_Profile_Zone as three profile lists, one ZoneItem per path in
        /// Class_GM51.List_Zone_Path, each holding one StyleItem per style position. Colours and
        /// speeds come partly from the device's LED_Custom_Group slots and partly from INI keys.
        /// The INI defaults are the literal colour lists below, written as "R,G,B,True" or
        /// "R,G,B,False". All three profiles read the same keys, because the section is
        /// MainDeviceName and only the file depends on the current profile.
        /// </summary>
        public void Array_ColorBall_Advanced_Init()
        {
            // One file per profile number; profile 2, for example, reads Profile_2.cfg. All three
            // profile lists below are filled from this one file.
            Class_INI Ini_Profile = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");

            // FindIndex gives -1 when no part item has this MainDevice, and then nothing below
            // runs.
            var find_index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);

            if(find_index > -1 && find_index < MainData.List_PartItem.Count())
            {
                

                // Cleared only after the part item is found, so a failed lookup keeps the previous
                // lists.
                Class_GM51.List_Profile_Zone.Clear();

                // Brackets the per-slot reads. DisableRemoteControl after the loops is reached
                // only when every zone of every profile is built without an exception.
                Multimedia.Device_GM51.EnableRemoteControl();

                // Three profiles are always built, indexed 0 to 2. CurrentProfileIndex elsewhere
                // counts from 1 and is reduced by 1 before use.
                for (int profile = 0; profile < 3; profile++)
                {
                    List<Class_GM51.ZoneItem> list_Zone = new List<Class_GM51.ZoneItem>();

                    for (int i = 0; i < Class_GM51.List_Zone_Path.Count; i++)
                    {
                        // Fetches slot profile * 3 + i into LED_Custom_Group; for profile index 1
                        // and zone index 2 that is slot 5. The same slot number is used for every
                        // LED_Custom_Group read in this iteration, so only three zones per profile
                        // fit before reaching the next profile's first slot.
                        Multimedia.Device_GM51.GetLED_Customize_Data((byte)(profile * 3 + i));

                        // IsSelected compares the stored zone number as text, so with no stored
                        // value ("0") the first zone is the selected one. StyleSelectedIndex
                        // defaults to 1, and Convert.ToInt32 throws if the stored text is not a
                        // number.
                        Class_GM51.ZoneItem item = new Class_GM51.ZoneItem()
                        {
                            Index = i,
                            ShowName = "Zone" + (i + 1).ToString(),
                            IsSelected = Ini_Profile.IniReadValue(MainDeviceName, "Cust_Selected_Zone_Index", "0") == i.ToString() ? true : false,
                            StyleSelectedIndex = System.Convert.ToInt32(Ini_Profile.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_StyleSelectedIndex", "1")),
                        };

                        if (find_index > -1)
                        {
                            List<Class_GM51.StyleItem> list_item = new List<Class_GM51.StyleItem>();

                            // Builds Style.Count - 2 entries, and entry k takes case k + 1 of the
                            // switch. With nine styles that gives seven entries: 0 NoAnimation, 1
                            // Breath, 2 ColorCycle, 3 Wave, 4 Reactive, 5 Dance and 6 Radar. These
                            // positions are the StyleSelectedIndex values that
                            // Advanced_Style_UI_Default, the zone handlers and SyncSettingtoUI
                            // switch on.
                            for (int style_index = 0; style_index < MainData.List_PartItem[find_index].Style.Count - 2; style_index++)
                            {
                                // Starting values that the cases below overwrite wherever the
                                // device supplies its own speed or fade-out.
                                Class_GM51.StyleItem style_item = new Class_GM51.StyleItem()
                                {
                                    LightSpeed = 6.0,
                                    Center_X = 0.0,
                                    Center_Y = 0.0,
                                    WaveLenth = 1.5,
                                };

                                switch (style_index + 1)
                                {
                                    case 0:
                                        style_item.Style = EnumStyle.Off;
                                        break;

                                    case 1:
                                        style_item.Style = EnumStyle.NoAnimation;

                                        // This single entry only supplies the INI default text,
                                        // here "255,0,126,True". Its colour is not used for the
                                        // ball itself.
                                        var id_one_list_100 = new List<Class_GM51.ColorBall_RGB>() {
                                                new Class_GM51.ColorBall_RGB { R = 255, G = 0, B =126, ToggleButton = true },
                                            };

                                        List<Class_GM51.ColorBall_RGB> id_list_100 = new List<Class_GM51.ColorBall_RGB>();

                                        for (int i_100 = 0; i_100 < id_one_list_100.Count; i_100++)
                                        {
                                            // Reads a key such as Zone1_Steady_Cust_Color1. A
                                            // stored value with fewer than four comma-separated
                                            // fields makes str100[3] throw.
                                            var str100 = Ini_Profile.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Steady_Cust_Color" + (i_100 + 1).ToString(), id_one_list_100[i_100].R.ToString() + "," + id_one_list_100[i_100].G.ToString() + "," + id_one_list_100[i_100].B.ToString() + "," + (id_one_list_100[i_100].ToggleButton == true ? "True" : "False").ToString()).ToString().Split(',');

                                            // Colour comes from the device's SteadyData for this
                                            // slot; only the on/off flag comes from the INI file.
                                            Class_GM51.ColorBall_RGB rgb = new Class_GM51.ColorBall_RGB
                                            {
                                                R = Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].SteadyData.R,
                                                G = Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].SteadyData.G,
                                                B = Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].SteadyData.B,
                                                ToggleButton = str100[3] == "True" ? true : false
                                            };

                                            id_list_100.Add(rgb);
                                        }

                                        style_item.ColorBall_RGB = id_list_100;

                                        break;

                                    case 2:
                                        style_item.Style = EnumStyle.Breath;


                                        // Breath defaults differ between zones only in the first
                                        // ball. For a fourth or later zone the list stays empty,
                                        // so that zone's Breath entry gets no colour balls.
                                        var id_one_list_0 = new List<Class_GM51.ColorBall_RGB>();

                                        switch (i + 1)
                                        {
                                            case 1:
                                                id_one_list_0.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                                id_one_list_0.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 185, B = 15, ToggleButton = true });
                                                id_one_list_0.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                id_one_list_0.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                break;

                                            case 2:
                                                id_one_list_0.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                                id_one_list_0.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 185, B = 15, ToggleButton = true });
                                                id_one_list_0.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                id_one_list_0.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                break;

                                            case 3:
                                                id_one_list_0.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                                id_one_list_0.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 185, B = 15, ToggleButton = true });
                                                id_one_list_0.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                id_one_list_0.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                break;

                                            default:
                                                break;
                                        }

                                        List<Class_GM51.ColorBall_RGB> id_list_0 = new List<Class_GM51.ColorBall_RGB>();

                                        for (int i_100 = 0; i_100 < id_one_list_0.Count; i_100++)
                                        {
                                            // Keys run from Zone<n>_Breath_Cust_Color1 to Color4.
                                            // Only the fourth field of each stored value is used.
                                            var str100 = Ini_Profile.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Breath_Cust_Color" + (i_100 + 1).ToString(), id_one_list_0[i_100].R.ToString() + "," + id_one_list_0[i_100].G.ToString() + "," + id_one_list_0[i_100].B.ToString() + "," + (id_one_list_0[i_100].ToggleButton == true ? "True" : "False").ToString()).ToString().Split(',');

                                            // All four balls get the same device BreathData
                                            // colour; the INI file supplies only each ball's flag.
                                            Class_GM51.ColorBall_RGB rgb = new Class_GM51.ColorBall_RGB
                                            {
                                                R = Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].BreathData.R,
                                                G = Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].BreathData.G,
                                                B = Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].BreathData.B,
                                                ToggleButton = str100[3] == "True" ? true : false
                                            };

                                            id_list_0.Add(rgb);
                                        }

                                        style_item.ColorBall_RGB = id_list_0;

                                        // The device speed is converted with SwitchSpeedtoInt,
                                        // passing the case number 2 as its first argument.
                                        style_item.LightSpeed = Multimedia.Device_GM51.SwitchSpeedtoInt(2, Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].BreathData.Speed);


                                        break;

                                    case 3:
                                        style_item.Style = EnumStyle.ColorCycle;

                                        // Seven defaults: six enabled colours and a seventh that
                                        // is off.
                                        var id_one_list_1 = new List<Class_GM51.ColorBall_RGB>();

                                        id_one_list_1.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                        id_one_list_1.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                        id_one_list_1.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                        id_one_list_1.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                        id_one_list_1.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                        id_one_list_1.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                        id_one_list_1.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });

                                        List<Class_GM51.ColorBall_RGB> id_list_1 = new List<Class_GM51.ColorBall_RGB>();

                                        for (int i_100 = 0; i_100 < id_one_list_1.Count; i_100++)
                                        {
                                            var str100 = Ini_Profile.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_ColorCycle_Cust_Color" + (i_100 + 1).ToString(), id_one_list_1[i_100].R.ToString() + "," + id_one_list_1[i_100].G.ToString() + "," + id_one_list_1[i_100].B.ToString() + "," + (id_one_list_1[i_100].ToggleButton == true ? "True" : "False").ToString()).ToString().Split(',');

                                            // Unlike Steady and Breath, ColorCycle takes both
                                            // colour and flag from the INI text. Convert.ToByte
                                            // throws on values outside 0 to 255 or on non-numeric
                                            // text.
                                            Class_GM51.ColorBall_RGB rgb = new Class_GM51.ColorBall_RGB
                                            {
                                                R = System.Convert.ToByte(str100[0]),
                                                G = System.Convert.ToByte(str100[1]),
                                                B = System.Convert.ToByte(str100[2]),
                                                ToggleButton = str100[3] == "True" ? true : false
                                            };

                                            id_list_1.Add(rgb);
                                        }

                                        style_item.ColorBall_RGB = id_list_1;

                                        // Only the speed comes from the device for ColorCycle.
                                        style_item.LightSpeed = Multimedia.Device_GM51.SwitchSpeedtoInt(3, Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].ColorCycleData.Speed);

                                        break;

                                    case 4:
                                        style_item.Style = EnumStyle.Wave;

                                        var id_one_list_2 = new List<Class_GM51.ColorBall_RGB>();

                                        id_one_list_2.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                        id_one_list_2.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                        id_one_list_2.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                        id_one_list_2.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                        id_one_list_2.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                        id_one_list_2.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                        id_one_list_2.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });

                                        List<Class_GM51.ColorBall_RGB> id_list_2 = new List<Class_GM51.ColorBall_RGB>();

                                        for (int i_100 = 0; i_100 < id_one_list_2.Count; i_100++)
                                        {
                                            var str100 = Ini_Profile.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Wave_Cust_Color" + (i_100 + 1).ToString(), id_one_list_2[i_100].R.ToString() + "," + id_one_list_2[i_100].G.ToString() + "," + id_one_list_2[i_100].B.ToString() + "," + (id_one_list_2[i_100].ToggleButton == true ? "True" : "False").ToString()).ToString().Split(',');
                                        
                                            // Wave colours also come from the INI text. The
                                            // device's WaveData is used only for speed here and
                                            // for Dir in the zone handlers.
                                            Class_GM51.ColorBall_RGB rgb = new Class_GM51.ColorBall_RGB
                                            {
                                                R = System.Convert.ToByte(str100[0]),
                                                G = System.Convert.ToByte(str100[1]),
                                                B = System.Convert.ToByte(str100[2]),
                                                ToggleButton = str100[3] == "True" ? true : false
                                            };

                                            id_list_2.Add(rgb);
                                        }

                                        style_item.ColorBall_RGB = id_list_2;

                                        style_item.LightSpeed = Multimedia.Device_GM51.SwitchSpeedtoInt(4, Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].WaveData.Speed);

                                        break;

                                    case 5:
                                        style_item.Style = EnumStyle.Reactive;

                                        var id_one_list_3 = new List<Class_GM51.ColorBall_RGB>();

                                        id_one_list_3.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                        id_one_list_3.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                        id_one_list_3.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                        id_one_list_3.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                        id_one_list_3.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                        id_one_list_3.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                        id_one_list_3.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });

                                        List<Class_GM51.ColorBall_RGB> id_list_3 = new List<Class_GM51.ColorBall_RGB>();

                                        for (int i_100 = 0; i_100 < id_one_list_3.Count; i_100++)
                                        {
                                            var str100 = Ini_Profile.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Reactive_Cust_Color" + (i_100 + 1).ToString(), id_one_list_3[i_100].R.ToString() + "," + id_one_list_3[i_100].G.ToString() + "," + id_one_list_3[i_100].B.ToString() + "," + (id_one_list_3[i_100].ToggleButton == true ? "True" : "False").ToString()).ToString().Split(',');
                                        
                                            // Reactive colour comes from the device's
                                            // ReactiveData; the flag is set separately below.
                                            Class_GM51.ColorBall_RGB rgb = new Class_GM51.ColorBall_RGB
                                            {
                                                R = Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].ReactiveData.R,
                                                G = Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].ReactiveData.G,
                                                B = Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].ReactiveData.B
                                            };

                                            // The stored flag is kept when ReactiveData.RGB is 8
                                            // and inverted otherwise. A stored "True" gives true
                                            // with RGB 8 and false with any other value, and a
                                            // stored "False" gives the reverse.
                                            // Advanced_Style_UI_Default reads this flag from ball
                                            // 0 to pick which radio button to check.
                                            if (Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].ReactiveData.RGB == 8)
                                            {
                                                rgb.ToggleButton = str100[3] == "True" ? true : false;
                                            }
                                            else
                                            {
                                                rgb.ToggleButton = str100[3] == "False" ? true : false;
                                            }

                                            id_list_3.Add(rgb);
                                        }

                                        style_item.ColorBall_RGB = id_list_3;

                                        style_item.LightSpeed = Multimedia.Device_GM51.SwitchSpeedtoInt(5, Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].ReactiveData.Speed);

                                        break;

                                    case 6:
                                        style_item.Style = EnumStyle.Dance;

                                        var id_one_list_4 = new List<Class_GM51.ColorBall_RGB>();

                                        id_one_list_4.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                        id_one_list_4.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                        id_one_list_4.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                        id_one_list_4.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                        id_one_list_4.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                        id_one_list_4.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                        id_one_list_4.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });

                                        List<Class_GM51.ColorBall_RGB> id_list_4 = new List<Class_GM51.ColorBall_RGB>();

                                        for (int i_100 = 0; i_100 < id_one_list_4.Count; i_100++)
                                        {
                                            var str100 = Ini_Profile.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Dance_Cust_Color" + (i_100 + 1).ToString(), id_one_list_4[i_100].R.ToString() + "," + id_one_list_4[i_100].G.ToString() + "," + id_one_list_4[i_100].B.ToString() + "," + (id_one_list_4[i_100].ToggleButton == true ? "True" : "False").ToString()).ToString().Split(',');
                                        
                                            // Dance colour and flag both come from the INI text.
                                            Class_GM51.ColorBall_RGB rgb = new Class_GM51.ColorBall_RGB
                                            {
                                                R = System.Convert.ToByte(str100[0]),
                                                G = System.Convert.ToByte(str100[1]),
                                                B = System.Convert.ToByte(str100[2]),
                                                ToggleButton = str100[3] == "True" ? true : false
                                            };

                                            id_list_4.Add(rgb);
                                        }

                                        style_item.ColorBall_RGB = id_list_4;


                                        // For Dance, LightSpeed holds a converted fade-out value,
                                        // not a speed. Advanced_Style_UI_Default shows it on the
                                        // speed slider with range 1 to 5.
                                        style_item.LightSpeed = Multimedia.Device_GM51.SwitchFadeOuttoInt(6, Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].DanceData.fadeout);
                                        break;

                                    case 7:
                                        style_item.Style = EnumStyle.Radar;

                                        var id_one_list_5 = new List<Class_GM51.ColorBall_RGB>();

                                        id_one_list_5.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                        id_one_list_5.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                        id_one_list_5.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                        id_one_list_5.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                        id_one_list_5.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                        id_one_list_5.Add(new Class_GM51.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                        id_one_list_5.Add(new Class_GM51.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });

                                        List<Class_GM51.ColorBall_RGB> id_list_5 = new List<Class_GM51.ColorBall_RGB>();

                                        for (int i_100 = 0; i_100 < id_one_list_5.Count; i_100++)
                                        {
                                            var str100 = Ini_Profile.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Radar_Cust_Color" + (i_100 + 1).ToString(), id_one_list_5[i_100].R.ToString() + "," + id_one_list_5[i_100].G.ToString() + "," + id_one_list_5[i_100].B.ToString() + "," + (id_one_list_5[i_100].ToggleButton == true ? "True" : "False").ToString()).ToString().Split(',');
                                        
                                            // Radar colour comes from the device's RadarData.
                                            Class_GM51.ColorBall_RGB rgb = new Class_GM51.ColorBall_RGB
                                            {
                                                R = Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].RadarData.R,
                                                G = Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].RadarData.G,
                                                B = Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].RadarData.B
                                            };

                                            // Same inversion as Reactive, but keyed on
                                            // RadarData.RGB == 1: the stored flag is kept for 1
                                            // and flipped for any other value.
                                            if (Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].RadarData.RGB == 1)
                                            {
                                                rgb.ToggleButton = str100[3] == "True" ? true : false;
                                            }
                                            else
                                            {
                                                rgb.ToggleButton = str100[3] == "False" ? true : false;
                                            }

                                            id_list_5.Add(rgb);
                                        }

                                        style_item.ColorBall_RGB = id_list_5;

                                        // Radar is the only style that sets WaveLenth, taken from
                                        // the device fade-out value; the wavelength slider shows
                                        // it.
                                        style_item.LightSpeed = Multimedia.Device_GM51.SwitchSpeedtoInt(7, Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].RadarData.Speed);
                                        style_item.WaveLenth = Multimedia.Device_GM51.SwitchFadeOuttoInt(7, Multimedia.Device_GM51.LED_Custom_Group[profile * 3 + i].RadarData.fadeout);

                                        break;


                                    default:
                                        break;
                                }

                                // Every iteration adds an entry, even one whose case leaves
                                // ColorBall_RGB unset, so list positions stay aligned with style
                                // positions.
                                list_item.Add(style_item);
                            }

                            item.List_StyleItem = list_item;
                        }

                       
                        list_Zone.Add(item);

                        // Paints the zone's shape with the first ball of its selected style at
                        // alpha 102 of 255. The fill is rewritten for each profile, so after the
                        // loops the paths show the third profile list's colours until
                        // SyncSettingtoUI repaints them for the current profile.
                        // StyleSelectedIndex must be below the number of style entries and that
                        // style must have at least one ball, or this throws.
                        Class_GM51.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(102, item.List_StyleItem[item.StyleSelectedIndex].ColorBall_RGB[0].R, item.List_StyleItem[item.StyleSelectedIndex].ColorBall_RGB[0].G, item.List_StyleItem[item.StyleSelectedIndex].ColorBall_RGB[0].B));
                        // A white stroke of thickness 0 leaves the outline invisible;
                        // SyncSettingtoUI sets the same values.
                        Class_GM51.List_Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                        Class_GM51.List_Zone_Path[i].StrokeThickness = 0;
                    }

                    // The list's position is the zero-based profile number, matching the
                    // CurrentProfileIndex - 1 lookups elsewhere.
                    Class_GM51.List_Profile_Zone.Add(list_Zone);
                }
                Multimedia.Device_GM51.DisableRemoteControl();

                

            }
        }

        /// <summary>
        /// Switches the main window into the advanced per-zone layout, then fills the colour,
        /// speed, wavelength and direction controls for the first selected zone of the current
        /// profile. Each call starts from a cleared state: ColorBall_Count back to 0, both colour
        /// panels emptied and every optional grid hidden, so each style case turns on only what it
        /// needs. It reads List_Profile_Zone[CurrentProfileIndex - 1], so CurrentProfileIndex must
        /// be 1 to 3 and the lists must already be built.
        /// </summary>
        public void Advanced_Style_UI_Default()
        {
            // ColorBall_Count is the shared cursor into ColorBall_RGB used while walking the
            // colour check boxes. It must be 0 before the cases below read ball 0.
            MainData.main_window.ColorBall_Count = 0;
            // A WPF element can have only one parent, and the same shared main-window controls are
            // added again below, so both panels are emptied first.
            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

            // Hides the standard style, palette and device-panel controls that UI_GoBack_Setting
            // shows again.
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

            // Shows the per-key frame with fixed layout: grid_PerKeySetting is placed 367 across
            // and 200 down, and both setting grids are 800 high.
            MainData.main_window.rect_PerKeySplit.Visibility = Visibility.Visible;
            MainData.main_window.Button_Apply.Visibility = Visibility.Visible;
            MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting.Margin = new Thickness(367, 200, 0, 0);
            MainData.main_window.grid_PerKeySetting.Height = 800;
            MainData.main_window.grid_PerKeySetting_Advanced.Height = 800;
            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Visible;
            this.GM51_Image.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Visible;
            MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Visible;
            // The trigger and background labels and the random-colour canvas start hidden.
            // ColorCycle, Wave and Dance turn the random-colour canvas back on.
            MainData.main_window.TextBlock_ColorSetting_Advanced_TriggerColor.Visibility = Visibility.Hidden;
            MainData.main_window.TextBlock_ColorSetting_Advanced_BackgroundColor.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Hidden;

            // All optional sliders and direction pickers start hidden and are turned on per style.
            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_Direction_Advanced_Radar.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_Direction_Advanced_Wave.Visibility = Visibility.Hidden;

            this.Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Visible;

            this.wrapPanel_Zone_SelectArea.Visibility = Visibility.Visible;
            this.wrapPanel_Zone_ComboBox.Visibility = Visibility.Visible;
            

            // Only the first zone with IsSelected set is shown; the break after the switch ends
            // the search. If no zone is selected, the panels stay empty and only SyncSettingtoUI
            // runs.
            foreach (var item in Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1])
            {
                if (item.IsSelected == true)
                {
                    // Cases follow the style positions built in Array_ColorBall_Advanced_Init,
                    // from 0 NoAnimation to 6 Radar. Each case stores its own GM51_Effect code,
                    // which differs from the position.
                    switch (item.StyleSelectedIndex)
                    {
                        case 0:
                            // NoAnimation: one colour ball and no speed slider.
                            GM51_Effect = 0;

                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            // Only CheckBox_ColorSetting_Color1 is in the panel, so this loop runs
                            // once, reads ball 0 and moves ColorBall_Count to 1.
                            foreach (CheckBox item_checkbox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                Byte R = item.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                Byte G = item.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                Byte B = item.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
                                bool ToggleButton = item.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;

                                // An enabled ball is drawn opaque and a disabled one at alpha 38
                                // with the disabled check-box style; ball (255,0,126) switched off
                                // becomes a faint version of that colour.
                                item_checkbox.Background = new SolidColorBrush(Color.FromArgb(ToggleButton == true ? (byte)255 : (byte)38, R, G, B));
                                item_checkbox.Style = (ToggleButton == true ? TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") : TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable")) as Style;
                                MainData.main_window.ColorBall_Count+=1;
                            }

                            
                            break;
                        case 1:
                            // Breath: one colour ball plus a speed slider labelled 1s to 15s.
                            GM51_Effect = 4;

                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            foreach (CheckBox item_checkbox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                Byte R = item.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                Byte G = item.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                Byte B = item.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
                                bool ToggleButton = item.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;

                                item_checkbox.Background = new SolidColorBrush(Color.FromArgb(ToggleButton == true ? (byte)255 : (byte)38, R, G, B));
                                item_checkbox.Style = (ToggleButton == true ? TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") : TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable")) as Style;
                                MainData.main_window.ColorBall_Count += 1;
                            }

                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
                            // The slider's current value is cleared before the range changes, and
                            // the stored LightSpeed is set after. The (int) cast truncates, so 6.0
                            // shows 6 and 7.9 would show 7.
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);

                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;



                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)item.List_StyleItem[1].LightSpeed);

                            break;
                        case 2:
                            // ColorCycle: no colour balls; the random-colour canvas replaces the
                            // colour canvas, with a speed slider from 1 to 15.
                            GM51_Effect = 1;

                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                            MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;

                            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Hidden;

                            

                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                            
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;


                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)item.List_StyleItem[2].LightSpeed);

                            break;

                        case 3:
                             
                            // Wave: laid out like ColorCycle, plus the wave direction picker.
                            GM51_Effect = 5;
                            
                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                            MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;

                            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Hidden;

                            MainData.main_window.Grid_Direction_Advanced_Wave.Visibility = Visibility.Visible;

                            // The labels read 2s and 12s while the slider runs from 1 to 6; both
                            // are set here and nothing ties them together.
                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "2s";
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "12s";
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);

                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 6;

                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)item.List_StyleItem[3].LightSpeed);

                            // Checks the radio button whose Tag equals
                            // Advanced_WaveDirection_CurrentIndex, which the zone handlers load
                            // from WaveData.Dir. If no Tag matches, none is checked here.
                            foreach (RadioButton item_panel_rb in MainData.main_window.WrapPanel_Advanced_Direction_Wave.Children.OfType<RadioButton>())
                            {
                                if (System.Convert.ToInt32(item_panel_rb.Tag) == MainData.main_window.Advanced_WaveDirection_CurrentIndex)
                                {
                                    item_panel_rb.IsChecked = true;
                                }
                            }

                            break;
                        case 4:
                            // Reactive: two radio buttons around a rainbow image, then one colour
                            // ball.
                            GM51_Effect = 6;

                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            // ColorBall_Count is still 0 here, so this reads ball 0's flag.
                            Boolean reactive_color_ToggleButton = item.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;

                            int reactive_index = 0;

                            // A set flag picks radio Tag 0 and a cleared flag picks Tag 1.
                            // Together with the inversion applied when the list was built, the
                            // radio reflects both ReactiveData.RGB and the stored INI flag.
                            if (reactive_color_ToggleButton == true)
                            {
                                reactive_index = 0;
                            }
                            else
                            {
                                reactive_index = 1;
                            }

                            // Inside the matching radio, the single colour ball is drawn at alpha
                            // 51 with the disabled style when Tag 0 is chosen, and fully opaque
                            // otherwise. For example, flag true gives reactive_index 0, radio 0 is
                            // checked and the ball is dimmed.
                            foreach (RadioButton item_panel_rb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                            {
                                if (System.Convert.ToInt32(item_panel_rb.Tag) == reactive_index)
                                {
                                    item_panel_rb.IsChecked = true;
                                    foreach (CheckBox item_checkbox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                    {
                                        Byte R = item.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                        Byte G = item.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                        Byte B = item.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;

                                        if (System.Convert.ToInt32(item_panel_rb.Tag) == 0)
                                        {
                                            item_checkbox.Background = new SolidColorBrush(Color.FromArgb((byte)(51), R, G, B));
                                            item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                        }
                                        else
                                        {
                                            item_checkbox.Background = new SolidColorBrush(Color.FromArgb((byte)(255), R, G, B));
                                            item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        }

                                        MainData.main_window.ColorBall_Count+=1;
                                    }
                                }
                            }

                            // The speed slider for Reactive runs 1 to 8.
                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "8s";
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                            
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 8;


                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)item.List_StyleItem[4].LightSpeed);

                            break;

                        case 5:
                            // Dance: random-colour canvas and a speed slider from 1 to 5 that
                            // shows the fade-out value stored in LightSpeed.
                            GM51_Effect = 2;

                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                            MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;

                            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Hidden;

                            

                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "5s";
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                            
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 5;

                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)item.List_StyleItem[5].LightSpeed);

                            break;
                        case 6:
                            // Radar: the same colour layout and radio logic as Reactive, plus
                            // wavelength and radar direction controls.
                            GM51_Effect = 3;

                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                            MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Visible;
                            MainData.main_window.Grid_Direction_Advanced_Radar.Visibility = Visibility.Visible;

                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            // Ball 0's flag picks radio Tag 0 when set and Tag 1 when cleared, as
                            // in the Reactive case.
                            Boolean radar_color_ToggleButton = item.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;

                            int radar_index = 0;

                            if(radar_color_ToggleButton == true)
                            {
                                radar_index = 0;
                            }
                            else
                            {
                                radar_index = 1;
                            }

                            foreach (RadioButton item_panel_rb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                            {
                                if (System.Convert.ToInt32(item_panel_rb.Tag) == radar_index)
                                {
                                    item_panel_rb.IsChecked = true;

                                    foreach (CheckBox item_checkbox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                    {
                                        Byte R = item.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                        Byte G = item.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                        Byte B = item.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;

                                        if (System.Convert.ToInt32(item_panel_rb.Tag) == 0)
                                        {
                                            item_checkbox.Background = new SolidColorBrush(Color.FromArgb((byte)(51), R, G, B));
                                            item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                        }
                                        else
                                        {
                                            item_checkbox.Background = new SolidColorBrush(Color.FromArgb((byte)(255), R, G, B));
                                            item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        }

                                        MainData.main_window.ColorBall_Count+=1;
                                    }
                                }
                            }

                            // Speed and wavelength sliders both run 1 to 3. Their current values
                            // are cleared before the ranges change.
                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "3s";
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_WaveLenth_Advanced.Set_FeedBack_CurValue(0);

                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 3;

                            MainData.main_window.Slider_WaveLenth_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_WaveLenth_Advanced._slider.Maximum = 3;

                            // Wavelength shows the fade-out value that
                            // Array_ColorBall_Advanced_Init stored in WaveLenth, truncated to int.
                            MainData.main_window.Slider_WaveLenth_Advanced.SetFeedBackValue((int)item.List_StyleItem[6].WaveLenth);
                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)item.List_StyleItem[6].LightSpeed);

                            // Radar direction comes from Advanced_RadarDirection_CurrentIndex,
                            // loaded from RadarData.Dir by the zone handlers.
                            foreach (RadioButton item_panel_rb in MainData.main_window.WrapPanel_Advanced_Direction_Radar.Children.OfType<RadioButton>())
                            {
                                if (System.Convert.ToInt32(item_panel_rb.Tag) == MainData.main_window.Advanced_RadarDirection_CurrentIndex)
                                {
                                    item_panel_rb.IsChecked = true;
                                }
                            }

                            break;
                    }

                    
                    // Leaves the foreach, so any later selected zone is ignored.
                    break;
                }

                
            }

            // Repaints every zone shape for the current profile after the controls are set.
            SyncSettingtoUI();

        }
        /// <summary>
        /// Restores the standard layout, then clears bGM51W_Customize on the main window.
        /// </summary>
        public void Advanced_Style_UI_GoBack()
        {
            UI_GoBack_Setting();
            MainData.main_window.bGM51W_Customize = false;
        }
        /// <summary>
        /// Reverses the visibility changes of Advanced_Style_UI_Default for the standard controls
        /// and the per-key frame. It does not touch GM51_Image, the speed, wavelength and direction
        /// grids or the colour panels, so those keep what the last style left in them.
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
            this.Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Hidden;

            this.wrapPanel_Zone_SelectArea.Visibility = Visibility.Hidden;
            this.wrapPanel_Zone_ComboBox.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// Fills each style combo box in wrapPanel_Zone_ComboBox with localized names, then sets
        /// the three zones' selections from the device. The part item is taken at the given index,
        /// which UI_Loaded passes as CurrentPartIndex, and its Style list supplies the names.
        /// </summary>
        public void ComboBox_Zone_Init(int index)
        {
            // Zone 1 starts as the checked zone each time the panel loads.
            RadioButton_Zone1.IsChecked = true;
            // Called before the LED_Zone_Left_Style, LED_Zone_Middle_Style and
            // LED_Zone_Right_Style values are read at the end of this method.
            Multimedia.Device_GM51.GetCustomize();
            foreach (ComboBox item_combobox in wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
            {
                // Clearing leaves SelectedIndex at -1, which ComboBox_Style_ZoneArea_Changed
                // filters out.
                item_combobox.Items.Clear();

                string item_string = "";
                string style_string = "";

                // Takes Style[0] to Style[Count - 2] and skips any entry named "Off"; the resource
                // key is "StringStyle" plus the name. Nine styles with one named Off among the
                // first eight give seven names at positions 0 to 6, the same count as the style
                // entries built in Array_ColorBall_Advanced_Init.
                for (int i = 0; i < MainData.List_PartItem[index].Style.Count - 1; i++)
                {
                    item_string = MainData.List_PartItem[index].Style[i].ToString();

                    if (item_string != "Off")
                    {
                        style_string = (string)MainData.main_entry.TryFindResource("StringStyle" + item_string);

                        item_combobox.Items.Add(style_string);
                    }
                }
            }

            // Device values overwrite the StyleSelectedIndex read from the INI file, for the
            // current profile only. ComboBox_Style_ZoneArea_Changed acts only while a box is open
            // or focused, so these assignments normally do not pass its guard.
            ComboBox_Style_Zone1.SelectedIndex = Multimedia.Device_GM51.LED_Zone_Left_Style;
            Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][(int)MultiLanguage.EnumZoneIndex.LeftZone].StyleSelectedIndex = Multimedia.Device_GM51.LED_Zone_Left_Style;
            ComboBox_Style_Zone2.SelectedIndex = Multimedia.Device_GM51.LED_Zone_Middle_Style;
            Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][(int)MultiLanguage.EnumZoneIndex.MiddleZone].StyleSelectedIndex = Multimedia.Device_GM51.LED_Zone_Middle_Style;
            ComboBox_Style_Zone3.SelectedIndex = Multimedia.Device_GM51.LED_Zone_Right_Style;
            Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][(int)MultiLanguage.EnumZoneIndex.RightZone].StyleSelectedIndex = Multimedia.Device_GM51.LED_Zone_Right_Style;
        }
        /// <summary>
        /// Clicking into a zone's combo box checks the radio button with the same Uid, which makes
        /// that zone the selected one before a new style is picked. With no matching Uid nothing
        /// changes.
        /// </summary>
        private void ComboBox_Style_ZoneArea_GotFocus(object sender, RoutedEventArgs e)
        {
            ComboBox combobox = sender as ComboBox;

            foreach (RadioButton rb in wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
            {
                if (rb.Uid == combobox.Uid)
                {
                    rb.IsChecked = true;
                    break;
                }
            }
        }
        /// <summary>
        /// Marks the checked zone as selected and every other zone as not. For a Radar (6) or Wave
        /// (3) style it first loads the saved direction from the device, then redraws. Every
        /// exception, such as one from a Uid that is not a number, is swallowed.
        /// </summary>
        private void RadioButton_ZoneArea_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // CurrentProfileIndex counts from 1; values below 1 fall back to the first profile
                // list.
                int profile_index = MainData.main_window.CurrentProfileIndex - 1;

                if (profile_index < 0)
                    profile_index = 0;

                foreach (RadioButton item_radioButton in wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                {
                    // Uid holds the one-based zone number, so Uid "2" maps to zone position 1 and
                    // device slot profile_index * 3 + 1.
                    int find_index = System.Convert.ToInt32(item_radioButton.Uid) - 1;

                    if((item_radioButton.IsChecked == true))
                    {
                        Class_GM51.List_Profile_Zone[profile_index][find_index].IsSelected = true;

                        switch (Class_GM51.List_Profile_Zone[profile_index][find_index].StyleSelectedIndex)
                        {
                            case 6:
                                // Direction is read from the device slot, not the INI file, each
                                // time a Radar or Wave zone is selected.
                                MainData.main_window.Advanced_RadarDirection_CurrentIndex = Multimedia.Device_GM51.LED_Custom_Group[profile_index * 3 + find_index].RadarData.Dir;
                                break;

                            case 3:
                                MainData.main_window.Advanced_WaveDirection_CurrentIndex = Multimedia.Device_GM51.LED_Custom_Group[profile_index * 3 + find_index].WaveData.Dir;
                                break;
                            default:
                                //Do Nothing.
                                break;
                        }

                        // Zones before this one in the panel were already unmarked, and
                        // Advanced_Style_UI_Default stops at the first selected zone. It therefore
                        // shows this zone as long as the radio order matches the list order.
                        Advanced_Style_UI_Default();
                    }
                    else
                    {
                        Class_GM51.List_Profile_Zone[profile_index][find_index].IsSelected = false;
                    }
                }
            }
            catch(Exception ex)
            {
                //Do Nothing.
            }

        }
        /// <summary>
        /// Handles a style the user picks for one zone. It stores the new position, loads the saved
        /// direction for Radar or Wave, redraws the controls and sends all three zones to the
        /// device through SetEffect.
        /// </summary>
        private void ComboBox_Style_ZoneArea_Changed(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combobox = sender as ComboBox;

            // Acts only while the box is open or focused, so selections made from code in
            // ComboBox_Zone_Init are not sent to the device; the -1 left by clearing is filtered
            // by the next check.
            if(combobox.IsDropDownOpen || combobox.IsFocused)
            {
                if (combobox.SelectedIndex > -1)
                {
                    try
                    {
                        // A profile index or Uid that does not fit the lists throws into the empty
                        // catch, leaving the UI as it was up to that point.
                        var profile_index = MainData.main_window.CurrentProfileIndex - 1;
                        var zone_selected = System.Convert.ToInt32(combobox.Uid) - 1;
                        MainData.main_window.PerKey_UI_Lock();

                        // The combo position and the style entry position are the same number;
                        // picking the fifth name stores 4, which is Reactive.
                        Class_GM51.List_Profile_Zone[profile_index][zone_selected].StyleSelectedIndex = combobox.SelectedIndex;

                        // Case numbers are style positions: 6 is Radar and 3 is Wave.
                        switch (combobox.SelectedIndex)
                        {
                            case 6:
                                MainData.main_window.Advanced_RadarDirection_CurrentIndex = Multimedia.Device_GM51.LED_Custom_Group[profile_index * 3 + zone_selected].RadarData.Dir;
                                break;

                            case 3:
                                MainData.main_window.Advanced_WaveDirection_CurrentIndex = Multimedia.Device_GM51.LED_Custom_Group[profile_index * 3 + zone_selected].WaveData.Dir;
                                break;
                            default:
                                //Do Nothing.
                                break;
                        }

                        Advanced_Style_UI_Default();

                        // Sends all three zones of the profile, not only the one that changed.
                        SetEffect();
                    }
                    catch (Exception ex)
                    {

                    }


                }
            }
        }
        /// <summary>
        /// Sends the current profile's three zone styles to the device in one call. Each style
        /// position is converted with CustomizeItemToStyle and narrowed to a byte. The argument
        /// order is middle, left, right, followed by the profile's first slot; profile 2 gives (2 -
        /// 1) * 3 = 3.
        /// </summary>
        public void SetEffect()
        {
            var profile1 = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][(int)MultiLanguage.EnumZoneIndex.LeftZone].StyleSelectedIndex;
            var profile2 = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][(int)MultiLanguage.EnumZoneIndex.MiddleZone].StyleSelectedIndex;
            var profile3 = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][(int)MultiLanguage.EnumZoneIndex.RightZone].StyleSelectedIndex;

            profile1 = Multimedia.Device_GM51.CustomizeItemToStyle(profile1);
            profile2 = Multimedia.Device_GM51.CustomizeItemToStyle(profile2);
            profile3 = Multimedia.Device_GM51.CustomizeItemToStyle(profile3);

            Multimedia.Device_GM51.SetCustomize((byte)profile2, (byte)profile1, (byte)profile3, (byte)((MainData.main_window.CurrentProfileIndex - 1) * 3));
            // Repaints the zone shapes once the new styles have been sent.
            SyncSettingtoUI();

        }
        private void ComboBox_Style_ZoneArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Repaints each zone shape of the current profile from its selected style's first colour
        /// ball at alpha 102. Reactive (4) and Radar (6) with ball 0's flag set are painted a fixed
        /// red instead; that is the same state in which Advanced_Style_UI_Default draws that ball
        /// dimmed. A Reactive zone with flag true and ball (0,0,255) still shows (102,255,0,0).
        /// Zones and paths share indices, so List_Zone_Path needs at least as many entries as the
        /// profile list.
        /// </summary>
        public void SyncSettingtoUI()
        {
            for(int i = 0; i < Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1].Count; i++)
            {
                var item = Class_GM51.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i];

                if ((item.StyleSelectedIndex == 4 || item.StyleSelectedIndex == 6)
                    && item.List_StyleItem[item.StyleSelectedIndex].ColorBall_RGB[0].ToggleButton == true)
                {
                    Class_GM51.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(102, 255, 0, 0));
                }
                else
                {
                    Class_GM51.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(102, item.List_StyleItem[item.StyleSelectedIndex].ColorBall_RGB[0].R, item.List_StyleItem[item.StyleSelectedIndex].ColorBall_RGB[0].G, item.List_StyleItem[item.StyleSelectedIndex].ColorBall_RGB[0].B));
                }
                // Same invisible white outline as set in Array_ColorBall_Advanced_Init.
                Class_GM51.List_Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                Class_GM51.List_Zone_Path[i].StrokeThickness = 0;
            }
        }
    }
}
