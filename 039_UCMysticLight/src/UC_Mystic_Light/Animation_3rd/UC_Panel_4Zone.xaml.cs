/*
 * Drives a four-zone lighting panel. It loads the current profile's settings from Profile_N.cfg
 * into main-window fields and into the shared Class_4Zone.List_Profile_4Zone. It then shows either
 * a basic page, where one style covers all zones, or an advanced page, where each zone has its own
 * style; both pages move the main window's shared color-setting controls into the panel that is in
 * use. PerKey_SetEffect turns that state into gradient stop lists and sends them zone by zone
 * through Multimedia.Device_4Zone, setting the zone's bit in Class_4Zone.Selected_Key before each
 * Set_KeyEffect call. UI_Loaded sets the order: both init methods run first, and only then is a
 * style button checked, which builds the page from the loaded values. Most methods index the
 * per-profile lists with CurrentProfileIndex - 1, so they need a profile index from 1 to 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using CommonAPI;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_4Zone.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_4Zone : UserControl
    {
        /// <summary>
        /// Section name for every ini read and write in this control. It returns whatever
        /// Class_4Zone.DeviceID holds, and the advanced init also matches it against the MainDevice
        /// of each MainData.List_PartItem entry to find this device's style list.
        /// </summary>
        public static string MainDeviceName
        {
            get { return Class_4Zone.DeviceID; }
        }

        /// <summary>
        /// Effect code handed to Set_KeyEffect on the basic path. The style handlers set it to 0
        /// for Off, 1 Steady, 2 Breath, 3 ColorCycle and 4 Wave, so the starting value of 2 only
        /// lasts until a style is loaded or sent.
        /// </summary>
        public byte PerKey_Effect = 2;
        /// <summary>
        /// Second argument of every basic Set_KeyEffect call. Set_LightSpeed_Value overwrites it
        /// from the stored speed index; Steady and Off do not call that method, so they send the
        /// last value (1 at start).
        /// </summary>
        public double Slider_Period = 1;
        public double Slider_WaveLenth = 1;
        /// <summary>
        /// Direction byte sent with every basic zone. Set_Direction_Value sets it from
        /// LED_Direction for ColorCycle and Wave; other styles send whatever was set last.
        /// </summary>
        public byte PerKey_WaveDirection_Value = 0;
        /// <summary>
        /// Wave mode byte sent on the basic path. It starts as LED_Mode.Horizontal (1), and the
        /// shown code only ever reassigns it to Horizontal, in Set_Direction_Value.
        /// </summary>
        public byte PerKey_WaveMode_Value = 1;
        /// <summary>
        /// Stop list for one zone at a time on the Customize path of PerKey_SetEffect. It is
        /// cleared and refilled for each zone just before that zone's Set_KeyEffect call, so it
        /// holds only the last zone's stops afterwards.
        /// </summary>
        public List<Class_4Zone.ColorBlock> list_Color = new List<Class_4Zone.ColorBlock>();
        /// <summary>
        /// Per-zone stop lists for the basic path. Set_ColorBall_Rainbow or Set_ColorBall_Normal
        /// rebuilds them, and they are sent to zones 0 to 3 in order. Each list starts at position
        /// 0, ends at 100, and repeats its first color at 100.
        /// </summary>
        public List<Class_4Zone.ColorBlock> list_Color_Zone1 = new List<Class_4Zone.ColorBlock>();
        public List<Class_4Zone.ColorBlock> list_Color_Zone2 = new List<Class_4Zone.ColorBlock>();
        public List<Class_4Zone.ColorBlock> list_Color_Zone3 = new List<Class_4Zone.ColorBlock>();
        public List<Class_4Zone.ColorBlock> list_Color_Zone4 = new List<Class_4Zone.ColorBlock>();

        /// <summary>
        /// Basic style order. The values equal the Tags of the style radio buttons that UI_Loaded
        /// compares, and the number stored under RadioButton_StyleSelectIndex.
        /// </summary>
        public enum Enum_RadioButton_LED_Style : byte
        {
            Steady = 0, Breath = 1, ColorCycle = 2, Wave = 3, Customize = 4, Off = 5
        }

        /// <summary>
        /// Speed index order. Set_LightSpeed_Value maps index 0 to the largest period and index 2
        /// to the smallest.
        /// </summary>
        public enum LED_LightSpeed : byte
        {
            Slow = 0, Medium = 1, Fast = 2
        }

        /// <summary>
        /// Direction byte values passed to Set_KeyEffect in both the basic and the Customize paths.
        /// </summary>
        public enum LED_Direction : byte
        {
            Inward = 0, Outward = 1
        }

        /// <summary>
        /// Wave mode byte values. Advanced style items default to Circular, while the basic Wave
        /// direction settings use Horizontal.
        /// </summary>
        public enum LED_Mode : byte
        {
            Circular = 0, Horizontal = 1, Vertical = 2
        }

        /// <summary>
        /// Color-setting choice. The radio button with Tag 0 picks built-in rainbow colors, and Tag
        /// 1 picks the user's color balls.
        /// </summary>
        public enum Enum_RadioButton_ColorSetting : byte
        {
            Rainbow = 0, Customized = 1
        }
        /// <summary>
        /// Style currently chosen on the basic page, as an Enum_RadioButton_LED_Style value; it
        /// starts at Wave (3). PerKey_SetEffect switches on it, and the Customize value 4 sends
        /// from the per-zone profile data instead of the four basic lists.
        /// </summary>
        public int PerKey_RadioButton_LED_Style_SelectedIndex = (byte)Enum_RadioButton_LED_Style.Wave;

        /// <summary>
        /// Builds the XAML tree and calls Class_4Zone.IsDeviceConnected. Settings are loaded later
        /// by UI_Loaded, not by the constructor.
        /// </summary>
        public UC_Panel_4Zone()
        {
            InitializeComponent();

            Class_4Zone.IsDeviceConnected();
        }

        private void List_Profile_Init()
        {
        }

        /// <summary>
        /// Reads the basic page's stored settings for the current profile into main-window fields.
        /// These are the style index and, for Steady, Breath and Wave, a color-setting index and
        /// one RGB entry per color ball, plus speed and direction where the style has them. Each
        /// key is the radio button's XAML name plus a suffix, so renaming a button changes which
        /// keys are read. Missing keys fall back to the template colors and literal defaults. A
        /// stored value that is not a number in range makes Convert throw.
        /// </summary>
        public void Array_PerKey_ColorBall_Init()
        {
            // Each profile has its own file, Profile_1.cfg to Profile_3.cfg for the indexes
            // UI_Loaded accepts. All keys sit under the MainDeviceName section.
            Class_INI ini = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");
            byte[][] _colorTemplate = null;
            // Defaults to Wave (3) when the profile has never saved a style.
            PerKey_RadioButton_LED_Style_SelectedIndex = Convert.ToInt32(ini.IniReadValue(MainDeviceName, "RadioButton_StyleSelectIndex", ((byte)Enum_RadioButton_LED_Style.Wave).ToString()));
            // Only the buttons inside wrapPanel_PerKey_Basic are visited, and the switch keys on
            // their names, so each style's settings load once per call.
            foreach (RadioButton rb in wrapPanel_PerKey_Basic.Children.OfType<RadioButton>())
            {
                switch (rb.Name)
                {
                    case "RadioButton_PerKey_Basic_Steady":

                        // The template sets how many color balls the style has (one for Steady)
                        // and gives each ball's default RGB when the file lacks it.
                        _colorTemplate = new byte[1][];
                        _colorTemplate[0] = new byte[3] { 0, 255, 255 };

                        // 0 means the rainbow choice and 1 the custom colors.
                        // LoadPerKey_Basic_Style_UI_Default later matches this against the Tags of
                        // the color radio buttons.
                        MainData.main_window.PerKey_ColorSetting_RadioButton_CurrentIndex_Steady = Convert.ToInt32(ini.IniReadValue(MainDeviceName, rb.Name + "_ColorSettingIndex", "0"));
                        // Recreated with the template's length, so its size equals the number of
                        // ball checkboxes the basic page shows for Steady (one). That page reads
                        // this array by checkbox position.
                        MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady = new byte[_colorTemplate.Length][];
                        for (int i = 0; i < _colorTemplate.Length; i++)
                        {
                            // For ball i the keys look like
                            // RadioButton_PerKey_Basic_Steady_Color1_R. The default string is the
                            // template byte, so an absent key yields the template color for that
                            // channel.
                            byte r = Convert.ToByte(ini.IniReadValue(MainDeviceName, rb.Name + "_Color" + (i + 1).ToString() + "_R", _colorTemplate[Convert.ToByte(i)][0].ToString()));
                            byte g = Convert.ToByte(ini.IniReadValue(MainDeviceName, rb.Name + "_Color" + (i + 1).ToString() + "_G", _colorTemplate[Convert.ToByte(i)][1].ToString()));
                            byte b = Convert.ToByte(ini.IniReadValue(MainDeviceName, rb.Name + "_Color" + (i + 1).ToString() + "_B", _colorTemplate[Convert.ToByte(i)][2].ToString()));

                            // Each entry is a fresh three-byte array in R, G, B order, the order
                            // every reader of these arrays expects.
                            MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[i] = new byte[3] { r, g, b };
                        }

                        break;

                    case "RadioButton_PerKey_Basic_Breath":

                        // Breath has two color balls. The length of two must match the two
                        // checkboxes added for Breath in LoadPerKey_Basic_Style_UI_Default.
                        _colorTemplate = new byte[2][];
                        _colorTemplate[0] = new byte[] { 0, 255, 128 };
                        _colorTemplate[1] = new byte[] { 255, 185, 15 };

                        // Color choice for Breath: 0 is rainbow, 1 is custom. It also decides
                        // which period table Set_LightSpeed_Value uses.
                        MainData.main_window.PerKey_ColorSetting_RadioButton_CurrentIndex_Breath = Convert.ToInt32(ini.IniReadValue(MainDeviceName, rb.Name + "_ColorSettingIndex", "0"));
                        MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath = new byte[_colorTemplate.Length][];
                        for (int i = 0; i < _colorTemplate.Length; i++)
                        {
                            byte r = Convert.ToByte(ini.IniReadValue(MainDeviceName, rb.Name + "_Color" + (i + 1).ToString() + "_R", _colorTemplate[Convert.ToByte(i)][0].ToString()));
                            byte g = Convert.ToByte(ini.IniReadValue(MainDeviceName, rb.Name + "_Color" + (i + 1).ToString() + "_G", _colorTemplate[Convert.ToByte(i)][1].ToString()));
                            byte b = Convert.ToByte(ini.IniReadValue(MainDeviceName, rb.Name + "_Color" + (i + 1).ToString() + "_B", _colorTemplate[Convert.ToByte(i)][2].ToString()));

                            MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[i] = new byte[3] { r, g, b };
                        }
                        // Speed index defaults to 1, the middle of the three speeds that
                        // Set_LightSpeed_Value handles.
                        MainData.main_window.PerKey_Basic_LightSpeed_CurrentIndex_Breath = Convert.ToInt32(ini.IniReadValue(MainDeviceName, rb.Name + "_LightSpeedIndex", "1"));

                        break;

                    // ColorCycle stores no colors. Its custom choice uses random colors built in
                    // Set_ColorBall_Normal, so only the color choice and the speed are read.
                    case "RadioButton_PerKey_Basic_ColorCycle":
                        MainData.main_window.PerKey_ColorSetting_RadioButton_CurrentIndex_ColorCycle = Convert.ToInt32(ini.IniReadValue(MainDeviceName, rb.Name + "_ColorSettingIndex", "0"));
                        MainData.main_window.PerKey_Basic_LightSpeed_CurrentIndex_ColorCycle = Convert.ToInt32(ini.IniReadValue(MainDeviceName, rb.Name + "_LightSpeedIndex", "1"));
                        break;

                    case "RadioButton_PerKey_Basic_Wave":
                        // Wave has four color balls, matching the four checkboxes the basic page
                        // adds for Wave.
                        _colorTemplate = new byte[4][];
                        _colorTemplate[0] = new byte[] { 255, 0, 0 };
                        _colorTemplate[1] = new byte[] { 255, 60, 60 };
                        _colorTemplate[2] = new byte[] { 255, 150, 150 };
                        _colorTemplate[3] = new byte[] { 255, 255, 255 };

                        // Color choice for Wave. Set_ColorBall_Normal reads the four colors below
                        // only when this is not the rainbow value.
                        MainData.main_window.PerKey_ColorSetting_RadioButton_CurrentIndex_Wave = Convert.ToInt32(ini.IniReadValue(MainDeviceName, rb.Name + "_ColorSettingIndex", "0"));
                        MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave = new byte[_colorTemplate.Length][];
                        for (int i = 0; i < _colorTemplate.Length; i++)
                        {
                            byte r = Convert.ToByte(ini.IniReadValue(MainDeviceName, rb.Name + "_Color" + (i + 1).ToString() + "_R", _colorTemplate[Convert.ToByte(i)][0].ToString()));
                            byte g = Convert.ToByte(ini.IniReadValue(MainDeviceName, rb.Name + "_Color" + (i + 1).ToString() + "_G", _colorTemplate[Convert.ToByte(i)][1].ToString()));
                            byte b = Convert.ToByte(ini.IniReadValue(MainDeviceName, rb.Name + "_Color" + (i + 1).ToString() + "_B", _colorTemplate[Convert.ToByte(i)][2].ToString()));

                            MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[i] = new byte[3] { r, g, b };
                        }

                        // Wave speed index, defaulting to the middle entry (period 5 in
                        // Set_LightSpeed_Value).
                        MainData.main_window.PerKey_Basic_LightSpeed_CurrentIndex_Wave = Convert.ToInt32(ini.IniReadValue(MainDeviceName, rb.Name + "_LightSpeedIndex", "1"));
                        // Direction defaults to 2. Set_Direction_Value acts only on 2 and 3, so
                        // any other stored value keeps the previous direction, mode and center.
                        MainData.main_window.PerKey_Basic_WaveDirection_CurrentIndex = Convert.ToInt32(ini.IniReadValue(MainDeviceName, rb.Name + "_Direction", "2"));

                        break;

                    // Customize and Off store nothing on the basic page. Customize data is read
                    // per zone by Array_PerKey_ColorBall_Advanced_Init.
                    case "RadioButton_PerKey_Basic_Customize":

                        break;

                    case "RadioButton_PerKey_Basic_Off":

                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds Class_4Zone.List_Profile_4Zone from the current profile file. It holds three
        /// profile slots; each slot lists one ZoneItem per path in Class_4Zone.List_4Zone_Path, and
        /// each zone has one StyleItem per style listed for the device part. The method also shows
        /// the keyboard image for Class_4Zone.Language and paints each zone path from its stored
        /// style. When no MainData.List_PartItem entry has this MainDeviceName, the list is left as
        /// it was.
        /// </summary>
        public void Array_PerKey_ColorBall_Advanced_Init()
        {
            Class_INI ini = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");

            // Position of this device in the parts list. It is -1 when the device is missing,
            // which skips the whole rebuild below.
            int _index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
            // Both images are hidden first so exactly one ends up visible. Any language other than
            // JP, including unknown values, shows the US image.
            Image_4Zone_US.Visibility = Visibility.Collapsed;
            Image_4Zone_JP.Visibility = Visibility.Collapsed;
            switch (Class_4Zone.Language)
            {
                case Class_4Zone.EnumLanguage.US:
                    Image_4Zone_US.Visibility = Visibility.Visible;
                    break;
                case Class_4Zone.EnumLanguage.JP:
                    Image_4Zone_JP.Visibility = Visibility.Visible;
                    break;
                default:
                    Image_4Zone_US.Visibility = Visibility.Visible;
                    break;
            }
            // The range check keeps the List_PartItem[_index] reads below within bounds.
            if (_index > -1 && _index < MainData.List_PartItem.Count)
            {
                // Cleared only here, so afterwards the list holds exactly the three slots added by
                // this loop. Other methods index it with CurrentProfileIndex - 1.
                Class_4Zone.List_Profile_4Zone.Clear();
                // All three slots are filled from the one ini opened above, which is the current
                // profile's file.
                for (int iProfile = 0; iProfile < 3; iProfile++)
                {
                    List<Class_4Zone.ZoneItem> List_ZoneItem = new List<Class_4Zone.ZoneItem>();
                    // One ZoneItem per zone path, so the zone count follows List_4Zone_Path. Index
                    // is zero-based, and ShowName and the ini keys are one-based.
                    for (int i = 0; i < Class_4Zone.List_4Zone_Path.Count; i++)
                    {
                        Class_4Zone.ZoneItem _item = new Class_4Zone.ZoneItem();
                        _item.Index = i;
                        _item.ShowName = "Zone" + (i + 1).ToString();
                        // One shared key names the selected zone, so at most one zone is selected.
                        // With no key stored, zone index 0 (Zone1) is selected.
                        _item.IsSelected = (ini.IniReadValue(MainDeviceName, "Cust_Selected_Zone_Index", "0") == i.ToString());
                        // Stored per zone as Zone1_StyleSelectedIndex and so on, defaulting to 2.
                        // This value indexes List_StyleItem, so it must be below the number of
                        // styles listed for the part.
                        _item.StyleSelectedIndex = Convert.ToInt32(ini.IniReadValue(MainDeviceName, "Zone" + (i + 1) + "_StyleSelectedIndex", ((byte)Enum_RadioButton_LED_Style.ColorCycle).ToString()));
                        if (_index > -1)
                        {
                            List<Class_4Zone.StyleItem> List_StyleItem = new List<Class_4Zone.StyleItem>();
                            // Style item order follows iStyle: 0 Off, 1 NoAnimation (steady), 2
                            // Breath, 3 ColorCycle. If the part lists more than four styles, the
                            // extra items get only the shared defaults below.
                            for (int iStyle = 0; iStyle < MainData.List_PartItem[_index].Style.Count; iStyle++)
                            {
                                Class_4Zone.StyleItem StyleItem = new Class_4Zone.StyleItem();
                                // Shared defaults for every style item. Only Breath and ColorCycle
                                // replace LightSpeed with a stored value. Center, wave length,
                                // mode and direction keep these values, and the Customize path of
                                // PerKey_SetEffect sends them.
                                StyleItem.LightSpeed = 6;
                                StyleItem.Center_X = 0;
                                StyleItem.Center_Y = 0;
                                StyleItem.WaveLenth = 1.5d;
                                StyleItem.WaveMode = (byte)LED_Mode.Circular;
                                StyleItem.WaveDirection = (byte)LED_Direction.Inward;
                                switch (iStyle)
                                {
                                    // Off gets no color list, which is why the style-0 checks
                                    // elsewhere never read ColorBall_RGB for it.
                                    case 0:
                                        StyleItem.Style = EnumStyle.Off;
                                        break;

                                    case 1:
                                        StyleItem.Style = EnumStyle.NoAnimation;
                                        // One default ball: cyan and enabled. It fills the single
                                        // checkbox the advanced page shows for steady.
                                        List<Class_4Zone.ColorBall_RGB> list_RGB_Steady = new List<Class_4Zone.ColorBall_RGB>();
                                        list_RGB_Steady.Add(new Class_4Zone.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = true });
                                        List<Class_4Zone.ColorBall_RGB> list_ColorBall_RGB_Steady = new List<Class_4Zone.ColorBall_RGB>();
                                        for (int j = 0; j < list_RGB_Steady.Count; j++)
                                        {
                                            // Each ball is stored as one comma-separated value
                                            // R,G,B,True/False under a key such as
                                            // Zone1_Steady_Cust_Color1. The default string is
                                            // built from the template, so an absent key returns
                                            // the template ball unchanged.
                                            string[] array = ini.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Steady_Cust_Color" + (j + 1).ToString(), list_RGB_Steady[j].R + "," + list_RGB_Steady[j].G + "," + list_RGB_Steady[j].B + "," + (list_RGB_Steady[j].ToggleButton ? "True" : "False")).ToString().Split(',');

                                            Class_4Zone.ColorBall_RGB crgb = new Class_4Zone.ColorBall_RGB();
                                            crgb.R = Convert.ToByte(array[0]);
                                            crgb.G = Convert.ToByte(array[1]);
                                            crgb.B = Convert.ToByte(array[2]);
                                            // Only the exact text True enables the ball. Any other
                                            // text, including lower-case true, disables it.
                                            crgb.ToggleButton = ((array[3] == "True") ? true : false);

                                            list_ColorBall_RGB_Steady.Add(crgb);
                                        }
                                        // The steady item keeps only balls read from the file or
                                        // the template, one per template entry.
                                        StyleItem.ColorBall_RGB = list_ColorBall_RGB_Steady;
                                        break;

                                    case 2:
                                        StyleItem.Style = EnumStyle.Breath;
                                        List<Class_4Zone.ColorBall_RGB> list_RGB_Breath = new List<Class_4Zone.ColorBall_RGB>();
                                        // Breath always gets four balls, the first two enabled and
                                        // the last two disabled. Only the first default color
                                        // depends on the zone number, and a zone number above four
                                        // gets no default balls.
                                        switch (i + 1)
                                        {
                                            case 1:
                                                // Zones 1 and 4 start red, zone 2 green and zone 3
                                                // blue. The second ball is the same for all zones.
                                                list_RGB_Breath.Add(new Class_4Zone.ColorBall_RGB() { R = 255, G = 0, B = 0, ToggleButton = true });
                                                list_RGB_Breath.Add(new Class_4Zone.ColorBall_RGB() { R = 255, G = 185, B = 15, ToggleButton = true });
                                                list_RGB_Breath.Add(new Class_4Zone.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = false });
                                                list_RGB_Breath.Add(new Class_4Zone.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = false });
                                                break;

                                            case 2:
                                                list_RGB_Breath.Add(new Class_4Zone.ColorBall_RGB() { R = 0, G = 255, B = 0, ToggleButton = true });
                                                list_RGB_Breath.Add(new Class_4Zone.ColorBall_RGB() { R = 255, G = 185, B = 15, ToggleButton = true });
                                                list_RGB_Breath.Add(new Class_4Zone.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = false });
                                                list_RGB_Breath.Add(new Class_4Zone.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = false });
                                                break;

                                            case 3:
                                                list_RGB_Breath.Add(new Class_4Zone.ColorBall_RGB() { R = 0, G = 0, B = 255, ToggleButton = true });
                                                list_RGB_Breath.Add(new Class_4Zone.ColorBall_RGB() { R = 255, G = 185, B = 15, ToggleButton = true });
                                                list_RGB_Breath.Add(new Class_4Zone.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = false });
                                                list_RGB_Breath.Add(new Class_4Zone.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = false });
                                                break;

                                            case 4:
                                                list_RGB_Breath.Add(new Class_4Zone.ColorBall_RGB() { R = 255, G = 0, B = 0, ToggleButton = true });
                                                list_RGB_Breath.Add(new Class_4Zone.ColorBall_RGB() { R = 255, G = 185, B = 15, ToggleButton = true });
                                                list_RGB_Breath.Add(new Class_4Zone.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = false });
                                                list_RGB_Breath.Add(new Class_4Zone.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = false });
                                                break;

                                            default:
                                                break;
                                        }
                                        List<Class_4Zone.ColorBall_RGB> list_ColorBall_RGB_Breath = new List<Class_4Zone.ColorBall_RGB>();
                                        for (int j = 0; j < list_RGB_Breath.Count; j++)
                                        {
                                            // Same four-part format as the steady balls, under
                                            // keys named Zone<n>_Breath_Cust_Color<j>.
                                            string[] array = ini.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Breath_Cust_Color" + (j + 1).ToString(), list_RGB_Breath[j].R + "," + list_RGB_Breath[j].G + "," + list_RGB_Breath[j].B + "," + (list_RGB_Breath[j].ToggleButton ? "True" : "False")).ToString().Split(',');

                                            Class_4Zone.ColorBall_RGB crgb = new Class_4Zone.ColorBall_RGB();
                                            crgb.R = Convert.ToByte(array[0]);
                                            crgb.G = Convert.ToByte(array[1]);
                                            crgb.B = Convert.ToByte(array[2]);
                                            crgb.ToggleButton = ((array[3] == "True") ? true : false);

                                            list_ColorBall_RGB_Breath.Add(crgb);
                                        }
                                        StyleItem.ColorBall_RGB = list_ColorBall_RGB_Breath;
                                        double tempLightSpeed = 0;
                                        // Parsed with the invariant culture and only a decimal
                                        // point allowed, so 7.5 reads as 7.5 on any locale. A
                                        // signed, spaced or otherwise unparsable value falls back
                                        // to 6.
                                        StyleItem.LightSpeed = double.TryParse(ini.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Breath_Cust_LightSpeed", "6"), System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out tempLightSpeed) ? tempLightSpeed : 6;
                                        break;

                                    case 3:
                                        // Seven default balls: six enabled hue colors and a
                                        // disabled seventh. The count of seven matches the seven
                                        // checkboxes the advanced page adds for ColorCycle.
                                        StyleItem.Style = EnumStyle.ColorCycle;
                                        List<Class_4Zone.ColorBall_RGB> list_RGB_ColorCycle = new List<Class_4Zone.ColorBall_RGB>();
                                        list_RGB_ColorCycle.Add(new Class_4Zone.ColorBall_RGB() { R = 255, G = 0, B = 0, ToggleButton = true });
                                        list_RGB_ColorCycle.Add(new Class_4Zone.ColorBall_RGB() { R = 255, G = 255, B = 0, ToggleButton = true });
                                        list_RGB_ColorCycle.Add(new Class_4Zone.ColorBall_RGB() { R = 0, G = 255, B = 0, ToggleButton = true });
                                        list_RGB_ColorCycle.Add(new Class_4Zone.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = true });
                                        list_RGB_ColorCycle.Add(new Class_4Zone.ColorBall_RGB() { R = 0, G = 0, B = 255, ToggleButton = true });
                                        list_RGB_ColorCycle.Add(new Class_4Zone.ColorBall_RGB() { R = 255, G = 0, B = 255, ToggleButton = true });
                                        list_RGB_ColorCycle.Add(new Class_4Zone.ColorBall_RGB() { R = 0, G = 255, B = 255, ToggleButton = false });
                                        List<Class_4Zone.ColorBall_RGB> list_ColorBall_RGB_ColorCycle = new List<Class_4Zone.ColorBall_RGB>();
                                        for (int j = 0; j < list_RGB_ColorCycle.Count; j++)
                                        {
                                            // Read under keys named
                                            // Zone<n>_ColorCycle_Cust_Color<j>, with the template
                                            // ball as the default text.
                                            string[] array = ini.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_ColorCycle_Cust_Color" + (j + 1).ToString(), list_RGB_ColorCycle[j].R + "," + list_RGB_ColorCycle[j].G + "," + list_RGB_ColorCycle[j].B + "," + (list_RGB_ColorCycle[j].ToggleButton ? "True" : "False")).ToString().Split(',');

                                            Class_4Zone.ColorBall_RGB crgb = new Class_4Zone.ColorBall_RGB();
                                            crgb.R = Convert.ToByte(array[0]);
                                            crgb.G = Convert.ToByte(array[1]);
                                            crgb.B = Convert.ToByte(array[2]);
                                            crgb.ToggleButton = ((array[3] == "True") ? true : false);

                                            list_ColorBall_RGB_ColorCycle.Add(crgb);
                                        }
                                        StyleItem.ColorBall_RGB = list_ColorBall_RGB_ColorCycle;
                                        double tempRedColorCycleLightSpeed = 0;
                                        // Same invariant, decimal-point-only parse as Breath,
                                        // again falling back to 6.
                                        StyleItem.LightSpeed = double.TryParse(ini.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_ColorCycle_Cust_LightSpeed", "6"), System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out tempRedColorCycleLightSpeed) ? tempRedColorCycleLightSpeed : 6;
                                        break;

                                    default:
                                        break;
                                }

                                // Added for every iStyle, including unmatched ones, so
                                // List_StyleItem keeps one entry per part style and
                                // StyleSelectedIndex can index it directly.
                                List_StyleItem.Add(StyleItem);
                            }

                            _item.List_StyleItem = List_StyleItem;
                        }
                        // The zone is added even when no part was found, though the guard above
                        // makes that case unreachable here.
                        List_ZoneItem.Add(_item);

                        // Zone preview: style 0 (Off) paints the path transparent. Other styles
                        // fill it with the first color ball at alpha 102 of 255 (40%).
                        // SyncSettingtoUI repaints the same way later but also treats a black
                        // first ball as transparent.
                        if (_item.StyleSelectedIndex == 0)
                        {
                            Class_4Zone.List_4Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Class_4Zone.List_4Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                            Class_4Zone.List_4Zone_Path[i].StrokeThickness = 0;
                        }
                        else
                        {
                            // Uses ball 0 whether or not that ball is enabled.
                            Class_4Zone.List_4Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(102, _item.List_StyleItem[_item.StyleSelectedIndex].ColorBall_RGB[0].R, _item.List_StyleItem[_item.StyleSelectedIndex].ColorBall_RGB[0].G, _item.List_StyleItem[_item.StyleSelectedIndex].ColorBall_RGB[0].B));
                            Class_4Zone.List_4Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                            Class_4Zone.List_4Zone_Path[i].StrokeThickness = 0;
                        }
                    }
                    // Slots are appended in order, so slot k (0 to 2) belongs to profile k + 1
                    // when read with CurrentProfileIndex - 1.
                    Class_4Zone.List_Profile_4Zone.Add(List_ZoneItem);
                }
            }
        }

        /// <summary>
        /// Used when switching to Customize. For profile 1 and up it calls Set_All_SelectedKey and
        /// Set_KeyEffect_Off on the device, then PerKey_SetEffect sends each zone's own effect.
        /// Profile 0 does nothing.
        /// </summary>
        public void LED_Style_Init()
        {
            if (MainData.main_window.CurrentProfileIndex > 0)
            {
                Multimedia.Device_4Zone.Set_All_SelectedKey();
                Multimedia.Device_4Zone.Set_KeyEffect_Off();
                PerKey_SetEffect();
            }
        }

        /// <summary>
        /// Runs the load sequence later on the UI dispatcher rather than during the caller's work.
        /// The order matters: both init methods must fill the main-window arrays and
        /// List_Profile_4Zone before a style button is checked, because checking one builds the
        /// page from those values.
        /// </summary>
        public void UI_Loaded()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // A DataCenter profile index outside 1 to 3 skips everything. Later code subtracts
                // one from the profile index to reach the three profile slots.
                if (DataCenter.CurrentProfileIndex < 1 || DataCenter.CurrentProfileIndex > 3)
                    return;

                string deviceName = MainDeviceName;

                // Basic page arrays first; LoadPerKey_Basic_Style_UI_Default reads them by
                // checkbox position.
                Array_PerKey_ColorBall_Init();

                // Per-zone data second; ComboBox_4Zone_Init and the advanced page read it.
                Array_PerKey_ColorBall_Advanced_Init();

                Class_INI ini = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");
                // Looks for the style button whose Tag text equals the stored style number, or 3
                // (Wave) when none is stored.
                foreach (RadioButton rb in wrapPanel_PerKey_Basic.Children.OfType<RadioButton>())
                {
                    if (ini.IniReadValue(deviceName, "RadioButton_StyleSelectIndex", ((byte)Enum_RadioButton_LED_Style.Wave).ToString()) == rb.Tag.ToString())
                    {
                        // Checking an unchecked button raises
                        // RadioButton_PerKey_Basic_Style_Checked, which builds the page. An
                        // already checked button raises nothing, so the page is built directly
                        // instead.
                        if (rb.IsChecked == false)
                            rb.IsChecked = true;
                        else
                            LoadPerKey_Basic_Style_UI_Default(rb);

                        // Zone combo boxes are filled with the current part's style names and set
                        // to each zone's stored style.
                        ComboBox_4Zone_Init(MainData.main_window.CurrentPartIndex);

                        // When the registry LED\VoiceMLSwitch value is the text True, Apply and
                        // Cancel are disabled and nothing is sent to the device.
                        if (MainData.GetRegKey("LED", "VoiceMLSwitch") == "True")
                        {
                            MainData.main_window.Button_Apply.IsEnabled = false;
                            MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                            return;
                        }

                        // ProfileInfo.cfg keeps the last applied profile under
                        // CurrentProfileIndex_PerKey / Index, and -1 means none.
                        Class_INI ProfileInfo = new Class_INI("ProfileInfo.cfg");

                        // Sends the effect when bleaveallsync is set, when this profile differs
                        // from the recorded one, or when this profile has no saved style (the Null
                        // default comes back).
                        if (MainData.main_window.bleaveallsync
                            || MainData.main_window.CurrentProfileIndex.ToString() != ProfileInfo.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1")
                            || ini.IniReadValue(deviceName, "RadioButton_StyleSelectIndex", "Null") == "Null"
                            )
                        {
                            PerKey_SetEffect();
                        }

                        // When another profile is recorded as applied, PerKey_UI_Lock is called.
                        // When this profile is the recorded one, or none is recorded, Apply and
                        // Cancel are disabled instead.
                        if (MainData.main_window.CurrentProfileIndex.ToString() != ProfileInfo.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1")
                            && ProfileInfo.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1")
                        {
                            MainData.main_window.PerKey_UI_Lock();
                        }
                        else
                        {
                            MainData.main_window.Button_Apply.IsEnabled = false;
                            MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                        }

                        // Only the first matching button is handled.
                        break;
                    }
                }
            }), null);
        }

        /// <summary>
        /// Every check rebuilds the basic page for the chosen style. Sending only happens while the
        /// button has keyboard focus, so a check made from code on an unfocused button, as in
        /// UI_Loaded, only rebuilds the page.
        /// </summary>
        private void RadioButton_PerKey_Basic_Style_Checked(object sender, RoutedEventArgs e)
        {
            LoadPerKey_Basic_Style_UI_Default(sender as RadioButton);

            if ((sender as RadioButton).IsFocused)
            {
                // Customize first builds the basic layout, which sets the style index to 4.
                // LED_Style_Init then sends the per-zone effects, and the page is switched to the
                // advanced layout.
                if ((sender as RadioButton).Name == "RadioButton_PerKey_Basic_Customize")
                {
                    LED_Style_Init();
                    LoadPerKey_Advanced_Style_UI_Default();
                }
                else
                {
                    // Any other style is sent with the state the page build above just set.
                    PerKey_SetEffect();
                }
            }
        }

        /// <summary>
        /// A mouse-up while the button is unchecked, under the mouse and pressed counts as the
        /// start of a user change, and PerKey_UI_Lock is called.
        /// </summary>
        private void RadioButton_PerKey_Basic_Style_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if ((sender as RadioButton).IsChecked == false && (sender as RadioButton).IsMouseOver && (sender as RadioButton).IsPressed)
            {
                MainData.main_window.PerKey_UI_Lock();
            }

            // Clicking Customize when it is already checked raises no Checked event, so the
            // advanced page is reopened here.
            if ((sender as RadioButton).IsChecked == true && (sender as RadioButton).Name == "RadioButton_PerKey_Basic_Customize"
                )
            {
                LoadPerKey_Advanced_Style_UI_Default();
            }
        }

        /// <summary>
        /// Lays out the basic page for the given style button. It resets main-window panel
        /// visibilities, moves the shared color-setting controls into WrapPanel_ColorSetting, and
        /// colors the ball checkboxes from the arrays filled by Array_PerKey_ColorBall_Init. It
        /// also sets PerKey_RadioButton_LED_Style_SelectedIndex and PerKey_Effect, which
        /// PerKey_SetEffect reads next.
        /// </summary>
        public void LoadPerKey_Basic_Style_UI_Default(RadioButton radioButton)
        {
            // Baseline layout shared by all styles. The cases below only turn on the extra grids
            // their style uses.
            MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Collapsed;
            MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;
            MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Collapsed;
            MainData.main_window.tbxLEDStyle.Visibility = Visibility.Collapsed;
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Collapsed;
            MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Collapsed;
            MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Collapsed;
            // Color1's margin is set to the same value the advanced page uses, because that
            // checkbox moves between both pages.
            MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Collapsed;
            MainData.main_window.Grid_Direction.Visibility = Visibility.Collapsed;
            MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;

            // This control's own panels: style buttons shown, advanced layout and zone selectors
            // hidden.
            wrapPanel_PerKey_Basic.Visibility = Visibility.Visible;
            Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Collapsed;
            wrapPanel_4Zone_SelectArea.Visibility = Visibility.Collapsed;
            wrapPanel_4Zone_ComboBox.Visibility = Visibility.Collapsed;

            // index walks the style's color array in checkbox order, so the array needs at least
            // as many entries as the checkboxes added.
            byte r, g, b;
            int index = 0;
            MainData.main_window.ColorBall_Count = 0;
            // Both panels are emptied because the same control objects go into one or the other. A
            // WPF element can have only one parent, so adding one that is still in a panel throws.
            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

            switch (radioButton.Name)
            {
                case "RadioButton_PerKey_Basic_Steady":

                    // Steady keeps style index 0, effect code 1 and main-window style index 1 in
                    // step.
                    PerKey_RadioButton_LED_Style_SelectedIndex = 0;
                    PerKey_Effect = 1;
                    MainData.main_window.CurrentStyleIndex = 1;

                    // Order: rainbow choice button, rainbow image, custom choice button, then one
                    // color ball.
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                    // Checks the choice button whose Tag equals the stored color-setting index,
                    // then paints the balls. Rainbow keeps the stored colors but shows them faded
                    // with the disabled style; custom shows them opaque with the normal style.
                    foreach (RadioButton rb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(rb.Tag) == MainData.main_window.PerKey_ColorSetting_RadioButton_CurrentIndex_Steady)
                        {
                            rb.IsChecked = true;
                            foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                r = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[index][0];
                                g = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[index][1];
                                b = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[index][2];
                                if (Convert.ToInt32(rb.Tag) == (byte)Enum_RadioButton_ColorSetting.Rainbow)
                                {
                                    // Alpha 51 is 20% of 255.
                                    checkbox.Background = new SolidColorBrush(Color.FromArgb(51, r, g, b));
                                    checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                }
                                else
                                {
                                    checkbox.Background = new SolidColorBrush(Color.FromArgb(255, r, g, b));
                                    checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                }
                                index++;

                                // ColorBall_Count ends as the number of balls painted. It stays 0
                                // when no choice button matches the stored index.
                                MainData.main_window.ColorBall_Count += 1;
                            }
                            break;
                        }
                    }

                    break;

                case "RadioButton_PerKey_Basic_Breath":

                    // Breath keeps style index 1, effect 2 and main-window style 2 in step and
                    // adds the speed grid.
                    PerKey_RadioButton_LED_Style_SelectedIndex = 1;
                    PerKey_Effect = 2;
                    MainData.main_window.CurrentStyleIndex = 2;
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;

                    // Same order as Steady, with two color balls for Breath's two stored colors.
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);

                    foreach (RadioButton rb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        // Same matching and painting as Steady, now over two checkboxes and two
                        // array entries.
                        if (Convert.ToInt32(rb.Tag) == MainData.main_window.PerKey_ColorSetting_RadioButton_CurrentIndex_Breath)
                        {
                            rb.IsChecked = true;
                            foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                r = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[index][0];
                                g = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[index][1];
                                b = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[index][2];
                                if (Convert.ToInt32(rb.Tag) == (byte)Enum_RadioButton_ColorSetting.Rainbow)
                                {
                                    checkbox.Background = new SolidColorBrush(Color.FromArgb(51, r, g, b));
                                    checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                }
                                else
                                {
                                    checkbox.Background = new SolidColorBrush(Color.FromArgb(255, r, g, b));
                                    checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                }
                                index++;

                                MainData.main_window.ColorBall_Count += 1;
                            }

                            break;
                        }
                    }
                    // Checks every speed button whose Tag equals the stored index. There is no
                    // break, so all buttons sharing that Tag are checked.
                    foreach (RadioButton rb in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(rb.Tag) == MainData.main_window.PerKey_Basic_LightSpeed_CurrentIndex_Breath)
                        {
                            rb.IsChecked = true;
                        }
                    }

                    break;

                // ColorCycle shows a random-color image instead of color balls, so no color array
                // is read and ColorBall_Count stays 0.
                case "RadioButton_PerKey_Basic_ColorCycle":

                    PerKey_RadioButton_LED_Style_SelectedIndex = 2;
                    PerKey_Effect = 3;
                    MainData.main_window.CurrentStyleIndex = 3;
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;

                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RandomBall);

                    foreach (RadioButton rb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        // Only the choice button is checked; there are no balls to paint.
                        if (Convert.ToInt32(rb.Tag) == MainData.main_window.PerKey_ColorSetting_RadioButton_CurrentIndex_ColorCycle)
                        {
                            rb.IsChecked = true;
                            break;
                        }
                    }
                    // Speed buttons follow the ColorCycle speed index, checked the same way as for
                    // Breath.
                    foreach (RadioButton rb in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(rb.Tag) == MainData.main_window.PerKey_Basic_LightSpeed_CurrentIndex_ColorCycle)
                        {
                            rb.IsChecked = true;
                        }
                    }

                    break;

                case "RadioButton_PerKey_Basic_Wave":

                    // Wave shows both the speed and the direction grids, and four color balls.
                    PerKey_RadioButton_LED_Style_SelectedIndex = 3;
                    PerKey_Effect = 4;
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;

                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);

                    // Paints the four Wave balls from the four-entry Wave array, faded for rainbow
                    // and opaque for custom.
                    foreach (RadioButton rb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(rb.Tag) == MainData.main_window.PerKey_ColorSetting_RadioButton_CurrentIndex_Wave)
                        {
                            rb.IsChecked = true;
                            foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                r = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[index][0];
                                g = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[index][1];
                                b = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[index][2];
                                if (Convert.ToInt32(rb.Tag) == (byte)Enum_RadioButton_ColorSetting.Rainbow)
                                {
                                    checkbox.Background = new SolidColorBrush(Color.FromArgb(51, r, g, b));
                                    checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                }
                                else
                                {
                                    checkbox.Background = new SolidColorBrush(Color.FromArgb(255, r, g, b));
                                    checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                }
                                index++;

                                MainData.main_window.ColorBall_Count += 1;
                            }
                            break;
                        }
                    }
                    foreach (RadioButton rb in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(rb.Tag) == MainData.main_window.PerKey_Basic_LightSpeed_CurrentIndex_Wave)
                        {
                            rb.IsChecked = true;
                        }
                    }
                    // Direction buttons are matched against the stored direction index. Only 2 and
                    // 3 have meaning in Set_Direction_Value.
                    foreach (RadioButton rb in MainData.main_window.WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(rb.Tag) == MainData.main_window.PerKey_Basic_WaveDirection_CurrentIndex)
                        {
                            rb.IsChecked = true;
                        }
                    }

                    break;

                // Customize only shows the introduction; the per-zone layout comes from
                // LoadPerKey_Advanced_Style_UI_Default. PerKey_Effect keeps its last value because
                // the Customize path sends each zone's own code.
                case "RadioButton_PerKey_Basic_Customize":

                    PerKey_RadioButton_LED_Style_SelectedIndex = 4;
                    MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                    MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Visible;
                    break;

                // Off shows no color setting and uses effect code 0, which PerKey_SetEffect pairs
                // with black stops.
                case "RadioButton_PerKey_Basic_Off":

                    PerKey_RadioButton_LED_Style_SelectedIndex = 5;
                    PerKey_Effect = 0;
                    MainData.main_window.CurrentStyleIndex = 0;
                    MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Lays out the advanced page for the selected zone of the current profile. It hides the
        /// basic grids, shows the zone selector and combo boxes, adds as many shared ball
        /// checkboxes as the zone's style has balls, and sets up the speed slider for Breath and
        /// ColorCycle. It ends by repainting every zone path through SyncSettingtoUI.
        /// CurrentProfileIndex must be 1 to 3 and List_Profile_4Zone filled, or the indexing
        /// throws.
        /// </summary>
        public void LoadPerKey_Advanced_Style_UI_Default()
        {
            // ColorBall_Count is reset because below it also serves as the index into the zone's
            // ColorBall_RGB list.
            MainData.main_window.ColorBall_Count = 0;
            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();
            MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Visible;

            // Wave mode, wave direction and center canvases stay hidden; none of the zone styles
            // here offers them.
            MainData.main_window.Canvas_PerKey_Advanced_WaveMode.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_PerKey_Advanced_WaveDirection.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_PerKey_Advanced_Center.Visibility = Visibility.Collapsed;

            // The color heading is shown by default; the Off case hides it again.
            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Visible;
            MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Visible;
            MainData.main_window.TextBlock_ColorSetting_Advanced_TriggerColor.Visibility = Visibility.Collapsed;
            MainData.main_window.TextBlock_ColorSetting_Advanced_BackgroundColor.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Collapsed;
            MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Collapsed;
            MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Collapsed;

            // Swaps the main window from the basic to the advanced settings grid.
            MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Collapsed;
            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;
            MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Collapsed;

            // This control's own panels: style buttons hidden, advanced layout and zone selectors
            // shown.
            wrapPanel_PerKey_Basic.Visibility = Visibility.Collapsed;
            Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Visible;
            wrapPanel_4Zone_SelectArea.Visibility = Visibility.Visible;
            wrapPanel_4Zone_ComboBox.Visibility = Visibility.Visible;

            // Only the first zone with IsSelected set is shown; the loop breaks after it. With no
            // zone selected, nothing is laid out beyond the defaults above.
            for (int i = 0; i < Class_4Zone.List_Profile_4Zone[MainData.main_window.CurrentProfileIndex - 1].Count; i++)
            {
                Class_4Zone.ZoneItem _item = Class_4Zone.List_Profile_4Zone[MainData.main_window.CurrentProfileIndex - 1][i];
                if (_item.IsSelected)
                {
                    // StyleSelectedIndex equals the List_StyleItem position built in
                    // Array_PerKey_ColorBall_Advanced_Init: 0 Off, 1 steady, 2 Breath, 3
                    // ColorCycle.
                    switch (_item.StyleSelectedIndex)
                    {
                        // Off shows no balls and no color heading.
                        case 0:
                            PerKey_Effect = 0;
                            MainData.main_window.CurrentStyleIndex = 0;
                            MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
                            break;

                        case 1:
                            PerKey_Effect = 1;
                            MainData.main_window.CurrentStyleIndex = 1;
                            // Steady uses one ball, read from style item 1.
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                byte r = _item.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                byte g = _item.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                byte b = _item.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
                                bool toggleBtn = _item.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
                                // Enabled balls are opaque with the normal style. Disabled ones
                                // get alpha 38 (about 15%) and the disabled style.
                                checkbox.Background = new SolidColorBrush(Color.FromArgb((byte)(toggleBtn == true ? (byte)255 : (byte)38), r, g, b));
                                checkbox.Style = TryFindResource(toggleBtn == true ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;

                                MainData.main_window.ColorBall_Count += 1;
                            }

                            break;

                        case 2:
                            PerKey_Effect = 2;
                            MainData.main_window.CurrentStyleIndex = 2;
                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                            // Breath shows four balls, the same count the advanced init gives
                            // every Breath item, since the loop below reads one stored ball per
                            // checkbox.
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);

                            foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                byte r = _item.List_StyleItem[2].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                byte g = _item.List_StyleItem[2].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                byte b = _item.List_StyleItem[2].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
                                bool toggleBtn = _item.List_StyleItem[2].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
                                checkbox.Background = new SolidColorBrush(Color.FromArgb((byte)(toggleBtn == true ? (byte)255 : (byte)38), r, g, b));
                                checkbox.Style = TryFindResource(toggleBtn == true ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;

                                MainData.main_window.ColorBall_Count += 1;
                            }

                            // The slider range is 3 to 12, labeled to match. The feedback value is
                            // reset to 0 before the range changes, then set to the stored
                            // LightSpeed cut to an int, so 7.9 shows as 7.
                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "3s";
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "12s";
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 3;
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 12;
                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)_item.List_StyleItem[2].LightSpeed);
                            break;

                        case 3:
                            PerKey_Effect = 3;
                            MainData.main_window.CurrentStyleIndex = 3;
                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                            // ColorCycle shows seven balls, matching the seven stored for each
                            // ColorCycle item.
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color5);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color6);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color7);

                            foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                byte r = _item.List_StyleItem[3].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                byte g = _item.List_StyleItem[3].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                byte b = _item.List_StyleItem[3].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
                                bool toggleBtn = _item.List_StyleItem[3].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
                                checkbox.Background = new SolidColorBrush(Color.FromArgb((byte)(toggleBtn == true ? (byte)255 : (byte)38), r, g, b));
                                checkbox.Style = TryFindResource(toggleBtn == true ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;

                                MainData.main_window.ColorBall_Count += 1;
                            }

                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "3s";
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "12s";
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 3;
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 12;
                            // Same slider setup as Breath, loaded from the ColorCycle item's
                            // LightSpeed.
                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)_item.List_StyleItem[3].LightSpeed);
                            break;

                        default:
                            break;
                    }

                    // Checks the zone button whose Uid equals the one-based zone number. If it was
                    // not checked, that raises RadioButton_ZoneArea_Checked, which calls this
                    // method again; on that pass the button is already checked, so no further
                    // event fires.
                    foreach (RadioButton rb in wrapPanel_4Zone_SelectArea.Children.OfType<RadioButton>())
                    {
                        if (rb.Uid == (_item.Index + 1).ToString())
                        {
                            rb.IsChecked = true;
                        }
                    }

                    break;
                }
            }

            // Zone previews are repainted after every advanced layout change.
            SyncSettingtoUI();
        }

        /// <summary>
        /// Fills each zone combo box with the names of the first four styles of the part at index,
        /// looked up as resources named StringStyle plus the style's name, then selects the zone's
        /// stored style. Each combo box's Uid is its one-based zone number. The part must list at
        /// least four styles, and List_Profile_4Zone must be filled for the current profile.
        /// </summary>
        public void ComboBox_4Zone_Init(int index)
        {
            foreach (ComboBox combobox in wrapPanel_4Zone_ComboBox.Children.OfType<ComboBox>())
            {
                // Items are cleared first so repeated calls do not add duplicates.
                combobox.Items.Clear();

                string _key = "";
                string _value = "";

                for (int i = 0; i < 4; i++)
                {
                    _key = MainData.List_PartItem[index].Style[i].ToString();
                    _value = ((string)MainData.main_entry.TryFindResource("String" + "Style" + _key));
                    combobox.Items.Add(_value);
                }

                // Setting SelectedIndex raises SelectionChanged, but
                // ComboBox_Style_ZoneArea_Changed ignores changes unless the box is open or
                // focused.
                combobox.SelectedIndex = Class_4Zone.List_Profile_4Zone[MainData.main_window.CurrentProfileIndex - 1][Convert.ToInt32(combobox.Uid) - 1].StyleSelectedIndex;
            }
        }

        /// <summary>
        /// Copies the zone radio buttons into the current profile's ZoneItem.IsSelected flags, in
        /// button order. The advanced page is rebuilt as soon as the checked button is reached,
        /// before later buttons clear their flags.
        /// </summary>
        private void RadioButton_ZoneArea_Checked(object sender, RoutedEventArgs e)
        {
            int index_Main = MainData.main_window.CurrentProfileIndex - 1;
            foreach (RadioButton rb in wrapPanel_4Zone_SelectArea.Children.OfType<RadioButton>())
            {
                // Uid holds the one-based zone number; subtracting one gives the ZoneItem index.
                int index_Zone = Convert.ToInt32(rb.Uid) - 1;
                if(rb.IsChecked==true)
                {
                    Class_4Zone.List_Profile_4Zone[index_Main][index_Zone].IsSelected = true;
                    LoadPerKey_Advanced_Style_UI_Default();
                }
                else
                {
                    Class_4Zone.List_Profile_4Zone[index_Main][index_Zone].IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Applies a style picked for one zone: lock the UI, store the index, rebuild the advanced
        /// page, then send effects for all zones. It runs only for user changes (dropdown open or
        /// box focused), so setting SelectedIndex from ComboBox_4Zone_Init does nothing here. An
        /// exception in any step ends the handler quietly and leaves the earlier steps in place.
        /// </summary>
        private void ComboBox_Style_ZoneArea_Changed(object sender, SelectionChangedEventArgs e)
        {
            ComboBox targetComboBox = sender as ComboBox;
            if (targetComboBox.IsDropDownOpen == true || targetComboBox.IsFocused == true)
            {
                if (targetComboBox.SelectedIndex > -1)
                {
                    try
                    {
                        int index_Main = MainData.main_window.CurrentProfileIndex - 1;
                        int index_Zone = Convert.ToInt32(targetComboBox.Uid) - 1;

                        MainData.main_window.PerKey_UI_Lock();

                        // The item index is used directly as the style index. This relies on
                        // ComboBox_4Zone_Init adding items in the part's style order.
                        Class_4Zone.List_Profile_4Zone[index_Main][index_Zone].StyleSelectedIndex = targetComboBox.SelectedIndex;

                        // The advanced page shows the IsSelected zone.
                        // ComboBox_Style_ZoneArea_GotFocus made that this box's zone when the box
                        // took focus.
                        LoadPerKey_Advanced_Style_UI_Default();

                        // Sending after the page rebuild means PerKey_SetEffect sees the new
                        // StyleSelectedIndex. Which path it takes still depends on
                        // PerKey_RadioButton_LED_Style_SelectedIndex.
                        PerKey_SetEffect();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Focusing a zone's combo box checks that zone's radio button, so the zone is already the
        /// selected one before a style change is handled.
        /// </summary>
        private void ComboBox_Style_ZoneArea_GotFocus(object sender, RoutedEventArgs e)
        {
            ComboBox targetComboBox = sender as ComboBox;
            foreach (RadioButton rb in wrapPanel_4Zone_SelectArea.Children.OfType<RadioButton>())
            {
                if (rb.Uid == targetComboBox.Uid)
                {
                    rb.IsChecked = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Clears the Class_4Zone.Selected_Key bitmap, sets the single bit for the zone, and pushes
        /// the selection with Set_SelectedKey. The bit lives in byte numKey &gt;&gt; 3 at position
        /// numKey &amp; 7: zone 2 sets 0x04 in byte 0, and zone 3 sets 0x08.
        /// </summary>
        public void PerKey_Set_SelectedKey(int index_Zone)
        {
            Array.Clear(Class_4Zone.Selected_Key, 0, Class_4Zone.Selected_Key.Length);

            // The decimal text is parsed as hexadecimal; for zones 0 to 9 this gives back the same
            // number.
            int numKey = Convert.ToInt32(index_Zone.ToString(), 16);
            Class_4Zone.Selected_Key[numKey >> 3] |= (byte)(1 << (numKey & 0x07));

            Multimedia.Device_4Zone.Set_SelectedKey();
        }

        /// <summary>
        /// Sends the current lighting to the device. For the basic styles it sets PerKey_Effect,
        /// fills the four zone stop lists (rainbow or custom), works out period and direction, then
        /// selects each zone in turn and sends the same parameters with that zone's list. For
        /// Customize it builds a stop list from each zone's own style item and sends that zone's
        /// style index as the effect code.
        /// </summary>
        public void PerKey_SetEffect()
        {
            switch (PerKey_RadioButton_LED_Style_SelectedIndex)
            {
                // Steady needs only colors; speed and direction keep their last values.
                case (byte)Enum_RadioButton_LED_Style.Steady:
                    PerKey_Effect = 1;
                    if (MainData.main_window.PerKey_ColorSetting_RadioButton_CurrentIndex_Steady == (byte)Enum_RadioButton_ColorSetting.Rainbow)
                    {
                        Set_ColorBall_Rainbow();
                    }
                    else
                    {
                        Set_ColorBall_Normal();
                    }

                    break;

                case (byte)Enum_RadioButton_LED_Style.Breath:
                    // Breath adds a period from its speed index; direction keeps its last value.
                    PerKey_Effect = 2;
                    if (MainData.main_window.PerKey_ColorSetting_RadioButton_CurrentIndex_Breath == (byte)Enum_RadioButton_ColorSetting.Rainbow)
                    {
                        Set_ColorBall_Rainbow();
                    }
                    else
                    {
                        Set_ColorBall_Normal();
                    }

                    Set_LightSpeed_Value();
                    break;

                // ColorCycle also sets direction: inward for the rainbow choice, outward for
                // random colors.
                case (byte)Enum_RadioButton_LED_Style.ColorCycle:
                    PerKey_Effect = 3;
                    if (MainData.main_window.PerKey_ColorSetting_RadioButton_CurrentIndex_ColorCycle == (byte)Enum_RadioButton_ColorSetting.Rainbow)
                    {
                        Set_ColorBall_Rainbow();
                    }
                    else
                    {
                        Set_ColorBall_Normal();
                    }

                    Set_LightSpeed_Value();
                    Set_Direction_Value();
                    break;

                // Wave sets colors, period, and direction/mode/center from the stored direction
                // index.
                case (byte)Enum_RadioButton_LED_Style.Wave:
                    PerKey_Effect = 4;
                    if (MainData.main_window.PerKey_ColorSetting_RadioButton_CurrentIndex_Wave == (byte)Enum_RadioButton_ColorSetting.Rainbow)
                    {
                        Set_ColorBall_Rainbow();
                    }
                    else
                    {
                        Set_ColorBall_Normal();
                    }

                    Set_LightSpeed_Value();
                    Set_Direction_Value();
                    break;

                // Nothing to prepare here; the Customize branch below reads each zone's own data.
                case (byte)Enum_RadioButton_LED_Style.Customize:
                    break;

                // Off sends black stops built by Set_ColorBall_Normal.
                case (byte)Enum_RadioButton_LED_Style.Off:
                    PerKey_Effect = 0;
                    Set_ColorBall_Normal();
                    break;

                default:
                    break;
            }

            // Basic path: each Set_KeyEffect follows a PerKey_Set_SelectedKey call that leaves
            // only that zone's bit set, so the four calls go to zones 0 to 3 in order. Wave length
            // is fixed at 1.5, and the center comes from the main window.
            if (PerKey_RadioButton_LED_Style_SelectedIndex != (byte)Enum_RadioButton_LED_Style.Customize)
            {
                PerKey_Set_SelectedKey(0);
                Multimedia.Device_4Zone.Set_KeyEffect(PerKey_Effect, Slider_Period, MainData.main_window.PerKey_KeyCenter_X_Value, MainData.main_window.PerKey_KeyCenter_Y_Value, 1.5, PerKey_WaveMode_Value, PerKey_WaveDirection_Value, list_Color_Zone1);

                PerKey_Set_SelectedKey(1);
                Multimedia.Device_4Zone.Set_KeyEffect(PerKey_Effect, Slider_Period, MainData.main_window.PerKey_KeyCenter_X_Value, MainData.main_window.PerKey_KeyCenter_Y_Value, 1.5, PerKey_WaveMode_Value, PerKey_WaveDirection_Value, list_Color_Zone2);

                PerKey_Set_SelectedKey(2);
                Multimedia.Device_4Zone.Set_KeyEffect(PerKey_Effect, Slider_Period, MainData.main_window.PerKey_KeyCenter_X_Value, MainData.main_window.PerKey_KeyCenter_Y_Value, 1.5, PerKey_WaveMode_Value, PerKey_WaveDirection_Value, list_Color_Zone3);

                PerKey_Set_SelectedKey(3);
                Multimedia.Device_4Zone.Set_KeyEffect(PerKey_Effect, Slider_Period, MainData.main_window.PerKey_KeyCenter_X_Value, MainData.main_window.PerKey_KeyCenter_Y_Value, 1.5, PerKey_WaveMode_Value, PerKey_WaveDirection_Value, list_Color_Zone4);
            }
            else
            {
                // Customize path: one selection and one Set_KeyEffect call per zone item of the
                // current profile, which needs a profile from 1 to 3.
                for (int i = 0; i < Class_4Zone.List_Profile_4Zone[MainData.main_window.CurrentProfileIndex - 1].Count; i++)
                {
                    Class_4Zone.ZoneItem _item = Class_4Zone.List_Profile_4Zone[MainData.main_window.CurrentProfileIndex - 1][i];

                    PerKey_Set_SelectedKey(i);
                    // list_Color is shared across zones and emptied before each one.
                    list_Color.Clear();
                    int index = 0;
                    if (_item.StyleSelectedIndex == 0)
                    {
                        list_Color_Zone1.Insert((byte)0, new Class_4Zone.ColorBlock()
                        {
                            Position = 0,
                            R = 0,
                            G = 0,
                            B = 0
                        });
                        list_Color_Zone1.Insert((byte)1, new Class_4Zone.ColorBlock()
                        {
                            Position = 100,
                            R = 0,
                            G = 0,
                            B = 0
                        });
                    }
                    else
                    {
                        // The first pass counts the enabled balls; that count sets the stop
                        // spacing.
                        int _lenthAll = _item.List_StyleItem[_item.StyleSelectedIndex].ColorBall_RGB.Count;
                        // The main window's ColorBall_Count is reused as this counter, so after
                        // sending it holds the last zone's enabled count.
                        MainData.main_window.ColorBall_Count = 0;
                        for (int j = 0; j < _lenthAll; j++)
                        {
                            if (_item.List_StyleItem[_item.StyleSelectedIndex].ColorBall_RGB[j].ToggleButton == true)
                            {
                                MainData.main_window.ColorBall_Count++;
                            }
                        }
                        // The second pass adds one stop per enabled ball at 100 / count * index,
                        // using integer division. With three enabled balls, 100 / 3 = 33, giving
                        // stops at 0, 33 and 66. With none enabled, the first check breaks before
                        // any division.
                        for (int j = 0; j < _lenthAll; j++)
                        {
                            if (index >= MainData.main_window.ColorBall_Count)
                            {
                                break;
                            }
                            if (_item.List_StyleItem[_item.StyleSelectedIndex].ColorBall_RGB[j].ToggleButton == true)
                            {
                                list_Color.Insert(index, new Class_4Zone.ColorBlock()
                                {
                                    Position = (byte)(100 / MainData.main_window.ColorBall_Count * index),
                                    R = _item.List_StyleItem[_item.StyleSelectedIndex].ColorBall_RGB[j].R,
                                    G = _item.List_StyleItem[_item.StyleSelectedIndex].ColorBall_RGB[j].G,
                                    B = _item.List_StyleItem[_item.StyleSelectedIndex].ColorBall_RGB[j].B
                                });
                                index++;
                            }
                        }
                        // A closing stop at 100 repeats ball 0's color so the gradient wraps. Ball
                        // 0 is used whether or not it is enabled.
                        list_Color.Insert(index, new Class_4Zone.ColorBlock()
                        {
                            Position = (byte)(100),
                            R = _item.List_StyleItem[_item.StyleSelectedIndex].ColorBall_RGB[0].R,
                            G = _item.List_StyleItem[_item.StyleSelectedIndex].ColorBall_RGB[0].G,
                            B = _item.List_StyleItem[_item.StyleSelectedIndex].ColorBall_RGB[0].B
                        });
                    }

                    // The style index doubles as the effect code: 0 Off, 1 steady, 2 Breath, 3
                    // ColorCycle, the same codes the basic path uses for those styles. Speed,
                    // center, wave length, mode and direction come from the zone's style item.
                    Multimedia.Device_4Zone.Set_KeyEffect(
                        (byte)_item.StyleSelectedIndex
                        , _item.List_StyleItem[_item.StyleSelectedIndex].LightSpeed
                        , _item.List_StyleItem[_item.StyleSelectedIndex].Center_X
                        , _item.List_StyleItem[_item.StyleSelectedIndex].Center_Y
                        , _item.List_StyleItem[_item.StyleSelectedIndex].WaveLenth
                        , _item.List_StyleItem[_item.StyleSelectedIndex].WaveMode
                        , _item.List_StyleItem[_item.StyleSelectedIndex].WaveDirection
                        , list_Color);
                }
            }
        }

        /// <summary>
        /// Fills the four basic stop lists for the rainbow choice. Steady gets one flat color per
        /// zone (red, green, blue, red) as two equal stops at 0 and 100. Every other style gives
        /// all zones the same seven-stop hue loop at 0, 16, 32, 48, 64, 80 and 100, because 100 / 6
        /// is 16 in integer math, with red at both ends so the loop joins up.
        /// </summary>
        private void Set_ColorBall_Rainbow()
        {
            if (PerKey_RadioButton_LED_Style_SelectedIndex == (byte)Enum_RadioButton_LED_Style.Steady)
            {
                // Each list is cleared before inserting, so repeated sends never grow it.
                list_Color_Zone1.Clear();
                list_Color_Zone1.Insert((byte)0, new Class_4Zone.ColorBlock()
                {
                    Position = 0,
                    R = 255,
                    G = 0,
                    B = 0
                });
                list_Color_Zone1.Insert((byte)1, new Class_4Zone.ColorBlock()
                {
                    Position = 100,
                    R = 255,
                    G = 0,
                    B = 0
                });

                // Zone 2 is flat green.
                list_Color_Zone2.Clear();
                list_Color_Zone2.Insert((byte)0, new Class_4Zone.ColorBlock()
                {
                    Position = 0,
                    R = 0,
                    G = 255,
                    B = 0
                });
                list_Color_Zone2.Insert((byte)1, new Class_4Zone.ColorBlock()
                {
                    Position = 100,
                    R = 0,
                    G = 255,
                    B = 0
                });

                // Zone 3 is flat blue.
                list_Color_Zone3.Clear();
                list_Color_Zone3.Insert((byte)0, new Class_4Zone.ColorBlock()
                {
                    Position = 0,
                    R = 0,
                    G = 0,
                    B = 255
                });
                list_Color_Zone3.Insert((byte)1, new Class_4Zone.ColorBlock()
                {
                    Position = 100,
                    R = 0,
                    G = 0,
                    B = 255
                });

                // Zone 4 is flat red, like zone 1.
                list_Color_Zone4.Clear();
                list_Color_Zone4.Insert((byte)0, new Class_4Zone.ColorBlock()
                {
                    Position = 0,
                    R = 255,
                    G = 0,
                    B = 0
                });
                list_Color_Zone4.Insert((byte)1, new Class_4Zone.ColorBlock()
                {
                    Position = 100,
                    R = 255,
                    G = 0,
                    B = 0
                });
            }
            else
            {
                // Red, yellow, green, cyan, blue, magenta, then red again at 100.
                list_Color_Zone1.Clear();
                list_Color_Zone1.Insert((byte)0, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 0),
                    R = 255,
                    G = 0,
                    B = 0
                });
                list_Color_Zone1.Insert((byte)1, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 1),
                    R = 255,
                    G = 255,
                    B = 0
                });
                list_Color_Zone1.Insert((byte)2, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 2),
                    R = 0,
                    G = 255,
                    B = 0
                });
                list_Color_Zone1.Insert((byte)3, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 3),
                    R = 0,
                    G = 255,
                    B = 255
                });
                list_Color_Zone1.Insert((byte)4, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 4),
                    R = 0,
                    G = 0,
                    B = 255
                });
                list_Color_Zone1.Insert((byte)5, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 5),
                    R = 255,
                    G = 0,
                    B = 255
                });
                list_Color_Zone1.Insert((byte)6, new Class_4Zone.ColorBlock()
                {
                    Position = 100,
                    R = 255,
                    G = 0,
                    B = 0
                });
                // Zone 2 gets the same seven stops as zone 1.
                list_Color_Zone2.Clear();
                list_Color_Zone2.Insert((byte)0, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 0),
                    R = 255,
                    G = 0,
                    B = 0
                });
                list_Color_Zone2.Insert((byte)1, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 1),
                    R = 255,
                    G = 255,
                    B = 0
                });
                list_Color_Zone2.Insert((byte)2, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 2),
                    R = 0,
                    G = 255,
                    B = 0
                });
                list_Color_Zone2.Insert((byte)3, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 3),
                    R = 0,
                    G = 255,
                    B = 255
                });
                list_Color_Zone2.Insert((byte)4, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 4),
                    R = 0,
                    G = 0,
                    B = 255
                });
                list_Color_Zone2.Insert((byte)5, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 5),
                    R = 255,
                    G = 0,
                    B = 255
                });
                list_Color_Zone2.Insert((byte)6, new Class_4Zone.ColorBlock()
                {
                    Position = 100,
                    R = 255,
                    G = 0,
                    B = 0
                });
                // Zone 3 gets the same seven stops.
                list_Color_Zone3.Clear();
                list_Color_Zone3.Insert((byte)0, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 0),
                    R = 255,
                    G = 0,
                    B = 0
                });
                list_Color_Zone3.Insert((byte)1, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 1),
                    R = 255,
                    G = 255,
                    B = 0
                });
                list_Color_Zone3.Insert((byte)2, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 2),
                    R = 0,
                    G = 255,
                    B = 0
                });
                list_Color_Zone3.Insert((byte)3, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 3),
                    R = 0,
                    G = 255,
                    B = 255
                });
                list_Color_Zone3.Insert((byte)4, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 4),
                    R = 0,
                    G = 0,
                    B = 255
                });
                list_Color_Zone3.Insert((byte)5, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 5),
                    R = 255,
                    G = 0,
                    B = 255
                });
                list_Color_Zone3.Insert((byte)6, new Class_4Zone.ColorBlock()
                {
                    Position = 100,
                    R = 255,
                    G = 0,
                    B = 0
                });
                // Zone 4 gets the same seven stops.
                list_Color_Zone4.Clear();
                list_Color_Zone4.Insert((byte)0, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 0),
                    R = 255,
                    G = 0,
                    B = 0
                });
                list_Color_Zone4.Insert((byte)1, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 1),
                    R = 255,
                    G = 255,
                    B = 0
                });
                list_Color_Zone4.Insert((byte)2, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 2),
                    R = 0,
                    G = 255,
                    B = 0
                });
                list_Color_Zone4.Insert((byte)3, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 3),
                    R = 0,
                    G = 255,
                    B = 255
                });
                list_Color_Zone4.Insert((byte)4, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 4),
                    R = 0,
                    G = 0,
                    B = 255
                });
                list_Color_Zone4.Insert((byte)5, new Class_4Zone.ColorBlock()
                {
                    Position = (byte)(100 / 6 * 5),
                    R = 255,
                    G = 0,
                    B = 255
                });
                list_Color_Zone4.Insert((byte)6, new Class_4Zone.ColorBlock()
                {
                    Position = 100,
                    R = 255,
                    G = 0,
                    B = 0
                });
            }
        }

        /// <summary>
        /// Fills the four basic stop lists for the custom choice, building each zone separately for
        /// the same style. All zones get the same stops except ColorCycle, where each zone draws
        /// its own random colors. A style other than Steady, Breath, ColorCycle, Wave or Off leaves
        /// the lists empty.
        /// </summary>
        private void Set_ColorBall_Normal()
        {
            int index = 0;
            // One Random for the whole call, so the four ColorCycle zones take successive values
            // from it.
            Random rdm = new Random();

            list_Color_Zone1.Clear();
            // index counts the stops added and becomes the insert position of the closing stop.
            index = 0;
            switch (PerKey_RadioButton_LED_Style_SelectedIndex)
            {
                case (byte)Enum_RadioButton_LED_Style.Steady:

                    int lenth = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady.Length;
                    byte r = 0;
                    byte g = 0;
                    byte b = 0;

                    for (int index2 = 0; index2 < MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady.Length; index2++)
                    {
                        r = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[index2][0];
                        g = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[index2][1];
                        b = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[index2][2];
                        // Stops are spaced at 100 / count * index, using integer division. Steady
                        // has one color, so its only stop here is at 0.
                        list_Color_Zone1.Insert(index2, new Class_4Zone.ColorBlock() { Position = (byte)(100 / lenth * index), R = r, G = g, B = b });
                        index++;
                    }
                    r = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[0][0];
                    g = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[0][1];
                    b = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[0][2];
                    // A closing stop at 100 repeats the first color. For Steady this makes two
                    // equal stops, a flat color.
                    list_Color_Zone1.Insert(index, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = r, G = g, B = b });
                    break;

                case (byte)Enum_RadioButton_LED_Style.Breath:

                    int lenth1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath.Length;
                    byte r1 = 0;
                    byte g1 = 0;
                    byte b1 = 0;

                    for (int index2 = 0; index2 < MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath.Length; index2++)
                    {
                        r1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[index2][0];
                        g1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[index2][1];
                        b1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[index2][2];
                        // With Breath's two colors, 100 / 2 = 50, giving stops at 0 and 50 and
                        // then the first color again at 100.
                        list_Color_Zone1.Insert(index2, new Class_4Zone.ColorBlock() { Position = (byte)(100 / lenth1 * index), R = r1, G = g1, B = b1 });
                        index++;
                    }
                    r1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[0][0];
                    g1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[0][1];
                    b1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[0][2];
                    list_Color_Zone1.Insert(index, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = r1, G = g1, B = b1 });
                    break;

                case (byte)Enum_RadioButton_LED_Style.ColorCycle:

                    // Each channel is 0 or 255, because rdm.Next(0, 2) returns 0 or 1. That gives
                    // one of eight colors, black included, at 0 and at 50; the stop at 100 copies
                    // the first.
                    list_Color_Zone1.Insert((byte)0, new Class_4Zone.ColorBlock() { Position = (byte)(0), R = (byte)(255 * rdm.Next(0, 2)), G = (byte)(255 * rdm.Next(0, 2)), B = (byte)(255 * rdm.Next(0, 2)) });
                    list_Color_Zone1.Insert((byte)1, new Class_4Zone.ColorBlock() { Position = (byte)(50), R = (byte)(255 * rdm.Next(0, 2)), G = (byte)(255 * rdm.Next(0, 2)), B = (byte)(255 * rdm.Next(0, 2)) });
                    list_Color_Zone1.Insert((byte)2, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = list_Color_Zone1[0].R, G = list_Color_Zone1[0].G, B = list_Color_Zone1[0].B });

                    break;

                case (byte)Enum_RadioButton_LED_Style.Wave:

                    int lenth2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave.Length;
                    byte r2 = 0;
                    byte g2 = 0;
                    byte b2 = 0;

                    for (int index2 = 0; index2 < MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave.Length; index2++)
                    {
                        r2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[index2][0];
                        g2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[index2][1];
                        b2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[index2][2];
                        // With Wave's four colors, 100 / 4 = 25, giving stops at 0, 25, 50 and 75
                        // and then the first color at 100.
                        list_Color_Zone1.Insert(index2, new Class_4Zone.ColorBlock() { Position = (byte)(100 / lenth2 * index), R = r2, G = g2, B = b2 });
                        index++;
                    }
                    r2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[0][0];
                    g2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[0][1];
                    b2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[0][2];
                    list_Color_Zone1.Insert(index, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = r2, G = g2, B = b2 });
                    break;

                case (byte)Enum_RadioButton_LED_Style.Off:

                    // Off gets two black stops.
                    list_Color_Zone1.Insert((byte)0, new Class_4Zone.ColorBlock() { Position = (byte)(0), R = 0, G = 0, B = 0 });
                    list_Color_Zone1.Insert((byte)1, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = 0, G = 0, B = 0 });

                    break;

                default:
                    break;
            }

            // Zones 2 to 4 repeat the same construction into their own lists, with index reset for
            // each.
            list_Color_Zone2.Clear();
            index = 0;
            switch (PerKey_RadioButton_LED_Style_SelectedIndex)
            {
                case (byte)Enum_RadioButton_LED_Style.Steady:

                    int lenth = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady.Length;
                    byte r = 0;
                    byte g = 0;
                    byte b = 0;

                    for (int index2 = 0; index2 < MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady.Length; index2++)
                    {
                        r = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[index2][0];
                        g = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[index2][1];
                        b = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[index2][2];
                        // Same spacing as zone 1: one Steady stop at 0.
                        list_Color_Zone2.Insert(index2, new Class_4Zone.ColorBlock() { Position = (byte)(100 / lenth * index), R = r, G = g, B = b });
                        index++;
                    }
                    r = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[0][0];
                    g = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[0][1];
                    b = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[0][2];
                    list_Color_Zone2.Insert(index, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = r, G = g, B = b });
                    break;

                case (byte)Enum_RadioButton_LED_Style.Breath:

                    int lenth1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath.Length;
                    byte r1 = 0;
                    byte g1 = 0;
                    byte b1 = 0;

                    for (int index2 = 0; index2 < MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath.Length; index2++)
                    {
                        r1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[index2][0];
                        g1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[index2][1];
                        b1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[index2][2];
                        list_Color_Zone2.Insert(index2, new Class_4Zone.ColorBlock() { Position = (byte)(100 / lenth1 * index), R = r1, G = g1, B = b1 });
                        index++;
                    }
                    r1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[0][0];
                    g1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[0][1];
                    b1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[0][2];
                    list_Color_Zone2.Insert(index, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = r1, G = g1, B = b1 });
                    break;

                case (byte)Enum_RadioButton_LED_Style.ColorCycle:

                    // Zone 2 draws its random colors after zone 1's, so they usually differ from
                    // zone 1's.
                    list_Color_Zone2.Insert((byte)0, new Class_4Zone.ColorBlock() { Position = (byte)(0), R = (byte)(255 * rdm.Next(0, 2)), G = (byte)(255 * rdm.Next(0, 2)), B = (byte)(255 * rdm.Next(0, 2)) });
                    list_Color_Zone2.Insert((byte)1, new Class_4Zone.ColorBlock() { Position = (byte)(50), R = (byte)(255 * rdm.Next(0, 2)), G = (byte)(255 * rdm.Next(0, 2)), B = (byte)(255 * rdm.Next(0, 2)) });
                    list_Color_Zone2.Insert((byte)2, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = list_Color_Zone2[0].R, G = list_Color_Zone2[0].G, B = list_Color_Zone2[0].B });

                    break;

                case (byte)Enum_RadioButton_LED_Style.Wave:

                    int lenth2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave.Length;
                    byte r2 = 0;
                    byte g2 = 0;
                    byte b2 = 0;

                    for (int index2 = 0; index2 < MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave.Length; index2++)
                    {
                        r2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[index2][0];
                        g2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[index2][1];
                        b2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[index2][2];
                        // Same four Wave stops as zone 1.
                        list_Color_Zone2.Insert(index2, new Class_4Zone.ColorBlock() { Position = (byte)(100 / lenth2 * index), R = r2, G = g2, B = b2 });
                        index++;
                    }
                    r2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[0][0];
                    g2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[0][1];
                    b2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[0][2];
                    list_Color_Zone2.Insert(index, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = r2, G = g2, B = b2 });
                    break;

                case (byte)Enum_RadioButton_LED_Style.Off:

                    list_Color_Zone2.Insert((byte)0, new Class_4Zone.ColorBlock() { Position = (byte)(0), R = 0, G = 0, B = 0 });
                    list_Color_Zone2.Insert((byte)1, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = 0, G = 0, B = 0 });

                    break;

                default:
                    break;
            }

            // Zone 3, built the same way.
            list_Color_Zone3.Clear();
            index = 0;
            switch (PerKey_RadioButton_LED_Style_SelectedIndex)
            {
                case (byte)Enum_RadioButton_LED_Style.Steady:

                    int lenth = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady.Length;
                    byte r = 0;
                    byte g = 0;
                    byte b = 0;

                    for (int index2 = 0; index2 < MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady.Length; index2++)
                    {
                        r = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[index2][0];
                        g = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[index2][1];
                        b = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[index2][2];
                        list_Color_Zone3.Insert(index2, new Class_4Zone.ColorBlock() { Position = (byte)(100 / lenth * index), R = r, G = g, B = b });
                        index++;
                    }
                    r = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[0][0];
                    g = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[0][1];
                    b = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[0][2];
                    list_Color_Zone3.Insert(index, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = r, G = g, B = b });
                    break;

                case (byte)Enum_RadioButton_LED_Style.Breath:

                    int lenth1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath.Length;
                    byte r1 = 0;
                    byte g1 = 0;
                    byte b1 = 0;

                    for (int index2 = 0; index2 < MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath.Length; index2++)
                    {
                        r1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[index2][0];
                        g1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[index2][1];
                        b1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[index2][2];
                        list_Color_Zone3.Insert(index2, new Class_4Zone.ColorBlock() { Position = (byte)(100 / lenth1 * index), R = r1, G = g1, B = b1 });
                        index++;
                    }
                    r1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[0][0];
                    g1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[0][1];
                    b1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[0][2];
                    list_Color_Zone3.Insert(index, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = r1, G = g1, B = b1 });
                    break;

                case (byte)Enum_RadioButton_LED_Style.ColorCycle:

                    // Zone 3's random colors are drawn independently of the other zones.
                    list_Color_Zone3.Insert((byte)0, new Class_4Zone.ColorBlock() { Position = (byte)(0), R = (byte)(255 * rdm.Next(0, 2)), G = (byte)(255 * rdm.Next(0, 2)), B = (byte)(255 * rdm.Next(0, 2)) });
                    list_Color_Zone3.Insert((byte)1, new Class_4Zone.ColorBlock() { Position = (byte)(50), R = (byte)(255 * rdm.Next(0, 2)), G = (byte)(255 * rdm.Next(0, 2)), B = (byte)(255 * rdm.Next(0, 2)) });
                    list_Color_Zone3.Insert((byte)2, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = list_Color_Zone3[0].R, G = list_Color_Zone3[0].G, B = list_Color_Zone3[0].B });

                    break;

                case (byte)Enum_RadioButton_LED_Style.Wave:

                    int lenth2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave.Length;
                    byte r2 = 0;
                    byte g2 = 0;
                    byte b2 = 0;

                    for (int index2 = 0; index2 < MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave.Length; index2++)
                    {
                        r2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[index2][0];
                        g2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[index2][1];
                        b2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[index2][2];
                        list_Color_Zone3.Insert(index2, new Class_4Zone.ColorBlock() { Position = (byte)(100 / lenth2 * index), R = r2, G = g2, B = b2 });
                        index++;
                    }
                    r2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[0][0];
                    g2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[0][1];
                    b2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[0][2];
                    list_Color_Zone3.Insert(index, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = r2, G = g2, B = b2 });
                    break;

                case (byte)Enum_RadioButton_LED_Style.Off:

                    list_Color_Zone3.Insert((byte)0, new Class_4Zone.ColorBlock() { Position = (byte)(0), R = 0, G = 0, B = 0 });
                    list_Color_Zone3.Insert((byte)1, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = 0, G = 0, B = 0 });

                    break;

                default:
                    break;
            }

            // Zone 4, built the same way.
            list_Color_Zone4.Clear();
            index = 0;
            switch (PerKey_RadioButton_LED_Style_SelectedIndex)
            {
                case (byte)Enum_RadioButton_LED_Style.Steady:

                    int lenth = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady.Length;
                    byte r = 0;
                    byte g = 0;
                    byte b = 0;

                    for (int index2 = 0; index2 < MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady.Length; index2++)
                    {
                        r = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[index2][0];
                        g = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[index2][1];
                        b = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[index2][2];
                        list_Color_Zone4.Insert(index2, new Class_4Zone.ColorBlock() { Position = (byte)(100 / lenth * index), R = r, G = g, B = b });
                        index++;
                    }
                    r = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[0][0];
                    g = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[0][1];
                    b = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Steady[0][2];
                    list_Color_Zone4.Insert(index, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = r, G = g, B = b });
                    break;

                case (byte)Enum_RadioButton_LED_Style.Breath:

                    int lenth1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath.Length;
                    byte r1 = 0;
                    byte g1 = 0;
                    byte b1 = 0;

                    for (int index2 = 0; index2 < MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath.Length; index2++)
                    {
                        r1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[index2][0];
                        g1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[index2][1];
                        b1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[index2][2];
                        list_Color_Zone4.Insert(index2, new Class_4Zone.ColorBlock() { Position = (byte)(100 / lenth1 * index), R = r1, G = g1, B = b1 });
                        index++;
                    }
                    r1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[0][0];
                    g1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[0][1];
                    b1 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Breath[0][2];
                    list_Color_Zone4.Insert(index, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = r1, G = g1, B = b1 });
                    break;

                case (byte)Enum_RadioButton_LED_Style.ColorCycle:

                    // Zone 4's random colors are drawn last from the shared Random.
                    list_Color_Zone4.Insert((byte)0, new Class_4Zone.ColorBlock() { Position = (byte)(0), R = (byte)(255 * rdm.Next(0, 2)), G = (byte)(255 * rdm.Next(0, 2)), B = (byte)(255 * rdm.Next(0, 2)) });
                    list_Color_Zone4.Insert((byte)1, new Class_4Zone.ColorBlock() { Position = (byte)(50), R = (byte)(255 * rdm.Next(0, 2)), G = (byte)(255 * rdm.Next(0, 2)), B = (byte)(255 * rdm.Next(0, 2)) });
                    list_Color_Zone4.Insert((byte)2, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = list_Color_Zone4[0].R, G = list_Color_Zone4[0].G, B = list_Color_Zone4[0].B });

                    break;

                case (byte)Enum_RadioButton_LED_Style.Wave:

                    int lenth2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave.Length;
                    byte r2 = 0;
                    byte g2 = 0;
                    byte b2 = 0;

                    for (int index2 = 0; index2 < MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave.Length; index2++)
                    {
                        r2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[index2][0];
                        g2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[index2][1];
                        b2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[index2][2];
                        list_Color_Zone4.Insert(index2, new Class_4Zone.ColorBlock() { Position = (byte)(100 / lenth2 * index), R = r2, G = g2, B = b2 });
                        index++;
                    }
                    r2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[0][0];
                    g2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[0][1];
                    b2 = MainData.main_window.Array_PerKey_CheckBox_ColorSetting_Color_Wave[0][2];
                    list_Color_Zone4.Insert(index, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = r2, G = g2, B = b2 });
                    break;

                case (byte)Enum_RadioButton_LED_Style.Off:

                    // Off gives zone 4 the same two black stops.
                    list_Color_Zone4.Insert((byte)0, new Class_4Zone.ColorBlock() { Position = (byte)(0), R = 0, G = 0, B = 0 });
                    list_Color_Zone4.Insert((byte)1, new Class_4Zone.ColorBlock() { Position = (byte)(100), R = 0, G = 0, B = 0 });

                    break;

                default:
                    break;
            }

        }

        /// <summary>
        /// Maps the stored speed index of the current style to Slider_Period, where index 0 gives
        /// the largest value. Breath uses 8, 6 and 4 for indexes 0 to 2, or 36, 24 and 12 with the
        /// rainbow choice. ColorCycle uses 8, 6 and 4, and Wave uses 7, 5 and 3. Other indexes and
        /// styles leave Slider_Period unchanged.
        /// </summary>
        private void Set_LightSpeed_Value()
        {
            switch (PerKey_RadioButton_LED_Style_SelectedIndex)
            {
                case (byte)Enum_RadioButton_LED_Style.Breath:

                    switch (MainData.main_window.PerKey_Basic_LightSpeed_CurrentIndex_Breath)
                    {
                        case 0:
                            // Rainbow Breath uses much larger values than the custom choice at the
                            // same index: 36 against 8.
                            Slider_Period = (MainData.main_window.PerKey_ColorSetting_RadioButton_CurrentIndex_Breath == (byte)Enum_RadioButton_ColorSetting.Rainbow) ? (36) : (8);
                            break;

                        case 1:
                            Slider_Period = (MainData.main_window.PerKey_ColorSetting_RadioButton_CurrentIndex_Breath == (byte)Enum_RadioButton_ColorSetting.Rainbow) ? (24) : (6);
                            break;

                        case 2:
                            Slider_Period = (MainData.main_window.PerKey_ColorSetting_RadioButton_CurrentIndex_Breath == (byte)Enum_RadioButton_ColorSetting.Rainbow) ? (12) : (4);
                            break;

                        default:
                            break;
                    }

                    break;

                case (byte)Enum_RadioButton_LED_Style.ColorCycle:

                    switch (MainData.main_window.PerKey_Basic_LightSpeed_CurrentIndex_ColorCycle)
                    {
                        case 0:
                            Slider_Period = 8;
                            break;

                        case 1:
                            Slider_Period = 6;
                            break;

                        case 2:
                            Slider_Period = 4;
                            break;

                        default:
                            break;
                    }

                    break;

                case (byte)Enum_RadioButton_LED_Style.Wave:

                    switch (MainData.main_window.PerKey_Basic_LightSpeed_CurrentIndex_Wave)
                    {
                        case 0:
                            Slider_Period = 7;
                            break;

                        case 1:
                            Slider_Period = 5;
                            break;

                        case 2:
                            Slider_Period = 3;
                            break;

                        default:
                            break;
                    }

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the direction, mode and center that the basic path sends. ColorCycle only picks the
        /// direction from the color choice. Wave maps stored direction 2 to inward and 3 to
        /// outward, both Horizontal with the center at 0,0; any other stored value keeps the
        /// previous settings.
        /// </summary>
        private void Set_Direction_Value()
        {
            switch (PerKey_RadioButton_LED_Style_SelectedIndex)
            {
                case (byte)Enum_RadioButton_LED_Style.ColorCycle:

                    // Rainbow ColorCycle runs inward, and the random-color choice runs outward.
                    if (MainData.main_window.PerKey_ColorSetting_RadioButton_CurrentIndex_ColorCycle == (byte)Enum_RadioButton_ColorSetting.Rainbow)
                    {
                        PerKey_WaveDirection_Value = (byte)LED_Direction.Inward;
                    }
                    else
                    {
                        PerKey_WaveDirection_Value = (byte)LED_Direction.Outward;
                    }

                    break;

                case (byte)Enum_RadioButton_LED_Style.Wave:

                    switch (MainData.main_window.PerKey_Basic_WaveDirection_CurrentIndex)
                    {
                        // The center is reset in the main window, where PerKey_SetEffect reads it
                        // for every zone.
                        case 2:
                            MainData.main_window.PerKey_KeyCenter_X_Value = 0;
                            MainData.main_window.PerKey_KeyCenter_Y_Value = 0;
                            PerKey_WaveDirection_Value = (byte)LED_Direction.Inward;
                            PerKey_WaveMode_Value = (byte)LED_Mode.Horizontal;
                            break;

                        case 3:
                            MainData.main_window.PerKey_KeyCenter_X_Value = 0;
                            MainData.main_window.PerKey_KeyCenter_Y_Value = 0;
                            PerKey_WaveDirection_Value = (byte)LED_Direction.Outward;
                            PerKey_WaveMode_Value = (byte)LED_Mode.Horizontal;
                            break;

                        default:
                            break;
                    }

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Repaints every zone path of the current profile from its stored style. Style 0 is
        /// transparent; other styles use the first ball's color at alpha 102 (40%). A black first
        /// ball gets alpha 0 so the zone looks unlit.
        /// </summary>
        public void SyncSettingtoUI()
        {
            for (int i = 0; i < Class_4Zone.List_Profile_4Zone[MainData.main_window.CurrentProfileIndex - 1].Count; i++)
            {
                Class_4Zone.ZoneItem _item = Class_4Zone.List_Profile_4Zone[MainData.main_window.CurrentProfileIndex - 1][i];
                if (_item.StyleSelectedIndex == 0)
                {
                    Class_4Zone.List_4Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                    Class_4Zone.List_4Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                    Class_4Zone.List_4Zone_Path[i].StrokeThickness = 0;
                }
                else
                {
                    // Alpha is 0 only when R, G and B of ball 0 are all 0; any other color uses
                    // 102.
                    byte opacityByte = Convert.ToByte(_item.List_StyleItem[_item.StyleSelectedIndex].ColorBall_RGB[0].R == 0 &&
                    _item.List_StyleItem[_item.StyleSelectedIndex].ColorBall_RGB[0].G == 0 &&
                    _item.List_StyleItem[_item.StyleSelectedIndex].ColorBall_RGB[0].B == 0 ? 0 : 102);

                    Class_4Zone.List_4Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(
                        opacityByte, _item.List_StyleItem[_item.StyleSelectedIndex].ColorBall_RGB[0].R, _item.List_StyleItem[_item.StyleSelectedIndex].ColorBall_RGB[0].G, _item.List_StyleItem[_item.StyleSelectedIndex].ColorBall_RGB[0].B));
                    // Stroke is set but drawn at thickness 0, matching the paint in
                    // Array_PerKey_ColorBall_Advanced_Init.
                    Class_4Zone.List_4Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                    Class_4Zone.List_4Zone_Path[i].StrokeThickness = 0;
                }
            }
        }

    }
}
