/*
 * Loads, shows and sends lighting effects for a 24-zone device. List_DevcieProfile_Init parses
 * Profile_<n>.cfg into the shared Class_24Zone.List_Profile_24Zone, the UI loaders mirror the
 * chosen style in the main window, and Device_SetEffect sends it through Multimedia.Device_24Zone.
 * In the Customize style, the canvas mouse handlers mark zones through isKeySelected, and
 * SyncSettingtoUI copies the combo-box template onto the marked zones. The handlers index the data
 * with CurrentProfileIndex - 1 and the device's List_PartItem position, so the profile index must
 * be 1 to 3 and List_DevcieProfile_Init must run first. Effect parameters pass between steps
 * through static Class_24Zone fields that persist from one send to the next.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Policy;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using UC_Mystic_Light.Animation_3rd;
using System.Text.RegularExpressions;
using System.Linq;
using UC_Mystic_Light;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_24Zone.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_24Zone : UserControl
    {
        /// <summary>
        /// Anchor of the rubber band, in PerKey_LayoutRoot_US coordinates. It is set on mouse down.
        /// While no drag is active it also follows the cursor on every move, so the hover test uses
        /// a zero-size rectangle at the pointer.
        /// </summary>
        private System.Windows.Point Point_Key_Start;
        /// <summary>
        /// Moving corner of the rubber band, updated on each mouse move during a drag.
        /// Rect(Point_Key_Start, Point_Key_End) normalises the pair, so dragging up or left still
        /// gives a positive-size rectangle for the hit tests.
        /// </summary>
        private System.Windows.Point Point_Key_End;
        /// <summary>
        /// Rubber-band border on Canvas_PerKey_SelectScope. DrawSelectBorder creates it on first
        /// use from the Style_Border_SelectedArea resource. The left-button-up handler removes it
        /// and sets it back to null, so null means no border is on the canvas.
        /// </summary>
        private System.Windows.Controls.Border Border_SelectedArea;
        /// <summary>
        /// True while a drag selection in Select mode is in progress. Mouse down sets it and mouse
        /// up clears it. A Ctrl-click that deselects a zone also clears it, so the following moves
        /// only hover and the button-up sends nothing.
        /// </summary>
        private bool bPerKey_LB_Pressed;

        /// <summary>
        /// Section name in the profile .cfg file and the value matched against MainDevice in
        /// MainData.List_PartItem. It is copied from Class_24Zone.DeviceID once, when the control
        /// is constructed.
        /// </summary>
        public string MainDeviceName = Class_24Zone.DeviceID;
        /// <summary>
        /// Zone outlines drawn on the panel. The list must hold one Path per entry of
        /// Class_24Zone.List_KB_Button_24Zone, in the same order, before List_DevcieProfile_Init
        /// runs, because that method and the mouse handlers use the button index here. Each path's
        /// Margin.Left/Top plus Width/Height serve as its hit-test box.
        /// </summary>
        public List<Path> List_24Zone_Path = new List<Path>();
        /// <summary>
        /// Selection highlight rectangles, parallel to List_24Zone_Path and indexed the same way.
        /// StrokeThickness 3 marks a selected zone and 0 an unselected one; the handlers set it
        /// together with the zone's isKeySelected flag.
        /// </summary>
        public List<Rectangle> List_24Zone_Selected_Rect = new List<Rectangle>();

        public UC_Panel_24Zone()
        {
            // Builds the elements declared in the XAML. The two zone lists start empty, and no
            // profile data is read until PerKey_UI_Loaded or a direct call to
            // List_DevcieProfile_Init.
            InitializeComponent();
        }
        /// <summary>
        /// Rebuilds Class_24Zone.List_Profile_24Zone from the current profile's .cfg file. A
        /// missing key falls back to the default passed to IniReadValue, but present values go
        /// through Convert, so a malformed colour, speed or direction throws out of the method.
        /// Only the per-zone Customize lines are wrapped in try/catch. All three profile slots
        /// receive the same data, read from the one current file.
        /// </summary>
        public void List_DevcieProfile_Init()
        {
            //step 0 : 最後使用單區LED心燈設定
            Class_INI IniFile_Profile = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");

            //step 1 : 單區 LED 心燈設定初始化
            int DeviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);

            // FindIndex gives -1 when no part item has this MainDevice. The method then returns
            // before touching List_Profile_24Zone, so any earlier profile data stays in place.
            if (DeviceIndex >= MainData.List_PartItem.Count || DeviceIndex < 0)
                return;

            // Three ProfileSetting slots, one per profile. Callers index them with
            // CurrentProfileIndex - 1, which is why PerKey_UI_Loaded and
            // LoadPerKey_Basic_Style_UI_Default reject indexes outside 1 to 3.
            Class_24Zone.List_Profile_24Zone = new List<ProfileSetting>()
            {
                new ProfileSetting
                {
                    // Every slot starts with an empty DeviceData list. The loop below appends
                    // exactly one DeviceSetting to each, so the DeviceData[DeviceIndex] lookups
                    // used elsewhere expect DeviceIndex to be 0.
                    DeviceData = new List<DeviceSetting>()
                },
                new ProfileSetting
                {
                    DeviceData = new List<DeviceSetting>()
                },
                new ProfileSetting
                {
                    DeviceData = new List<DeviceSetting>()
                },
            };

            // Each pass repeats the whole file read for one slot. Because the source file is the
            // same each time, the slots differ only as separate objects.
            for (int Profile = 0; Profile < Class_24Zone.List_Profile_24Zone.Count; Profile++)
            {
                // StyleSelectIndex is the StyleData position that the basic UI and
                // Device_SetEffect use. An absent key yields 5, which must be a valid position in
                // the part item's Style list. Non-numeric text makes Convert.ToInt32 throw.
                DeviceSetting tempDeviceSeting = new DeviceSetting
                {
                    DeviceName = MainDeviceName,
                    StyleSelectIndex = Convert.ToInt32(IniFile_Profile.IniReadValue(MainDeviceName, "StyleSelectIndex", 5.ToString())),
                    StyleData = new List<StyleSetting>()
                };

                // One StyleSetting per entry of the part item's Style list, in the same order. A
                // style's position here is therefore the index that StyleSelectIndex and the basic
                // radio buttons' Uid values must use.
                for (int Styles = 0; Styles < MainData.List_PartItem[DeviceIndex].Style.Count; Styles++)
                {
                    // Every style starts with LEDEffect true and empty customize lists. Only the
                    // Customize case fills List_StyleItem and List_KeySetting, but every style
                    // carries the empty containers so later code can reach them without null
                    // checks.
                    StyleSetting tempStyleSeting = new StyleSetting
                    {
                        Style = MainData.List_PartItem[DeviceIndex].Style[Styles],
                        LEDEffect = true,
                        Device_Customized_Setting = new Device_Customized_Setting
                        {
                            List_StyleItem = new List<Class_StyleItem>(),
                            List_KeySetting = new List<Class_KeySetting>()
                        }
                    };

                    // Each case reads only the keys its style uses. Dance reads just a speed, Off
                    // reads nothing, and a style with no case keeps only the values set above.
                    switch (MainData.List_PartItem[DeviceIndex].Style[Styles])
                    {
                        case EnumStyle.Steady:
                            {
                                // RGBMode is true when the stored ColorSettingIndex is "0" or the
                                // key is missing. Any other text, such as "1", selects the user
                                // colour list instead of the rainbow data in Device_SetEffect.
                                tempStyleSeting.RGBMode = IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[DeviceIndex].StyleText[Styles] + "_ColorSettingIndex", "0") == "0";

                                // Factory default for Steady: one colour. The list only feeds the
                                // fallback text for the reads below, but its length also fixes how
                                // many Color<n> keys are read.
                                List<ColorSetting> tempColor = new List<ColorSetting>()
                                {
                                    new ColorSetting
                                    {
                                        ColorR = 0,
                                        ColorG = 255,
                                        ColorB = 255,
                                        ToggleButton = true
                                    }
                                };
                                // Parsed colours collect in tempList and replace Color in one step
                                // after the loop. The resulting list always has the same length as
                                // the default list.
                                List<ColorSetting> tempList = new List<ColorSetting>();

                                for (int i = 0; i < tempColor.Count; i++)
                                {
                                    // Reads ..._Color1 up to ..._Color<n>, each stored as
                                    // "R,G,B,Toggle"; the fallback is built from tempColor, e.g.
                                    // "0,255,255,True". A value with fewer than four fields, a
                                    // channel above 255 or a non-number throws. Only the exact
                                    // text "True" sets ToggleButton, so "true" reads as false.
                                    string[] str = IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[DeviceIndex].StyleText[Styles] + "_Color" + (i + 1).ToString(), tempColor[i].ColorR.ToString() + "," + tempColor[i].ColorG.ToString() + "," + tempColor[i].ColorB.ToString() + "," + (tempColor[i].ToggleButton ? "True" : "False").ToString()).Split(',');
                                    ColorSetting colortemp = new ColorSetting
                                    {
                                        ColorR = Convert.ToByte(str[0]),
                                        ColorG = Convert.ToByte(str[1]),
                                        ColorB = Convert.ToByte(str[2]),
                                        ToggleButton = (str[3]) == "True"
                                    };

                                    tempList.Add(colortemp);
                                }

                                // The basic UI later colours exactly one check box for Steady from
                                // Color[0].
                                tempStyleSeting.Color = tempList;

                                break;
                            }
                        // Breath keeps two colours and a speed index.
                        case EnumStyle.Breath:
                            {
                                tempStyleSeting.RGBMode = IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[DeviceIndex].StyleText[Styles] + "_ColorSettingIndex", "0") == "0";

                                // Two defaults, matching the two colour check boxes the basic
                                // loader adds for Breath, which read Color[0] and Color[1].
                                List<ColorSetting> tempColor = new List<ColorSetting>()
                                {
                                    new ColorSetting
                                    {
                                        ColorR = 0,
                                        ColorG = 255,
                                        ColorB = 128,
                                        ToggleButton = true
                                    },
                                    new ColorSetting
                                    {
                                        ColorR = 255,
                                        ColorG = 185,
                                        ColorB = 15,
                                        ToggleButton = true
                                    }
                                };
                                List<ColorSetting> tempList = new List<ColorSetting>();

                                for (int i = 0; i < tempColor.Count; i++)
                                {
                                    // Reads ..._Color1 and ..._Color2 with the same "R,G,B,Toggle"
                                    // format and the same failure rules as for Steady.
                                    string[] str = IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[DeviceIndex].StyleText[Styles] + "_Color" + (i + 1).ToString(), tempColor[i].ColorR.ToString() + "," + tempColor[i].ColorG.ToString() + "," + tempColor[i].ColorB.ToString() + "," + (tempColor[i].ToggleButton ? "True" : "False").ToString()).Split(',');
                                    ColorSetting colortemp = new ColorSetting
                                    {
                                        ColorR = Convert.ToByte(str[0]),
                                        ColorG = Convert.ToByte(str[1]),
                                        ColorB = Convert.ToByte(str[2]),
                                        ToggleButton = (str[3]) == "True"
                                    };

                                    tempList.Add(colortemp);
                                }

                                tempStyleSeting.Color = tempList;

                                // Speed is an index, not a duration. Set_LightSpeed_Value maps
                                // Breath's 0, 1 and 2 to 8, 6 and 4, so the default 1 sends 6; any
                                // other stored number leaves Class_24Zone.LightSpeed_Value
                                // unchanged.
                                tempStyleSeting.Speed = Convert.ToInt32(IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[DeviceIndex].StyleText[Styles] + "_LightSpeedIndex", 1.ToString()));

                                break;
                            }
                        // ColorCycle: three colours and a speed index. The basic UI shows three
                        // colour check boxes for it.
                        case EnumStyle.ColorCycle:
                            {
                                tempStyleSeting.RGBMode = IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[DeviceIndex].StyleText[Styles] + "_ColorSettingIndex", "0") == "0";

                                List<ColorSetting> tempColor = new List<ColorSetting>()
                                {
                                    new ColorSetting
                                    {
                                        ColorR = 255,
                                        ColorG = 0,
                                        ColorB = 255,
                                        ToggleButton = true
                                    },
                                    new ColorSetting
                                    {
                                        ColorR = 255,
                                        ColorG = 255,
                                        ColorB = 0,
                                        ToggleButton = true
                                    },
                                    new ColorSetting
                                    {
                                        ColorR = 0,
                                        ColorG = 255,
                                        ColorB = 255,
                                        ToggleButton = true
                                    }
                                };
                                List<ColorSetting> tempList = new List<ColorSetting>();

                                for (int i = 0; i < tempColor.Count; i++)
                                {
                                    // Keys ..._Color1 to ..._Color3 for ColorCycle, in the same
                                    // format.
                                    string[] str = IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[DeviceIndex].StyleText[Styles] + "_Color" + (i + 1).ToString(), tempColor[i].ColorR.ToString() + "," + tempColor[i].ColorG.ToString() + "," + tempColor[i].ColorB.ToString() + "," + (tempColor[i].ToggleButton ? "True" : "False").ToString()).Split(',');
                                    ColorSetting colortemp = new ColorSetting
                                    {
                                        ColorR = Convert.ToByte(str[0]),
                                        ColorG = Convert.ToByte(str[1]),
                                        ColorB = Convert.ToByte(str[2]),
                                        ToggleButton = (str[3]) == "True"
                                    };

                                    tempList.Add(colortemp);
                                }

                                tempStyleSeting.Color = tempList;

                                // Default speed index 1, which Set_LightSpeed_Value turns into 6
                                // for ColorCycle.
                                tempStyleSeting.Speed = Convert.ToInt32(IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[DeviceIndex].StyleText[Styles] + "_LightSpeedIndex", 1.ToString()));

                                break;
                            }
                        // Wave: five colours, a speed index and a direction code.
                        case EnumStyle.Wave:
                            {
                                tempStyleSeting.RGBMode = IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[DeviceIndex].StyleText[Styles] + "_ColorSettingIndex", "0") == "0";

                                // Five defaults, matching the five colour check boxes the basic
                                // loader adds for Wave. The last two are black but still toggled
                                // on, and Set_ColorBall_Normal uses every stored colour whatever
                                // its toggle.
                                List<ColorSetting> tempColor = new List<ColorSetting>()
                                {
                                    new ColorSetting
                                    {
                                        ColorR = 255,
                                        ColorG = 0,
                                        ColorB = 0,
                                        ToggleButton = true
                                    },
                                    new ColorSetting
                                    {
                                        ColorR = 255,
                                        ColorG = 0,
                                        ColorB = 255,
                                        ToggleButton = true
                                    },
                                    new ColorSetting
                                    {
                                        ColorR = 150,
                                        ColorG = 150,
                                        ColorB = 255,
                                        ToggleButton = true
                                    },
                                    new ColorSetting
                                    {
                                        ColorR = 0,
                                        ColorG = 0,
                                        ColorB = 0,
                                        ToggleButton = true
                                    },
                                    new ColorSetting
                                    {
                                        ColorR = 0,
                                        ColorG = 0,
                                        ColorB = 0,
                                        ToggleButton = true
                                    }
                                };
                                List<ColorSetting> tempList = new List<ColorSetting>();

                                for (int i = 0; i < tempColor.Count; i++)
                                {
                                    string[] str = IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[DeviceIndex].StyleText[Styles] + "_Color" + (i + 1).ToString(), tempColor[i].ColorR.ToString() + "," + tempColor[i].ColorG.ToString() + "," + tempColor[i].ColorB.ToString() + "," + (tempColor[i].ToggleButton ? "True" : "False").ToString()).Split(',');
                                    ColorSetting colortemp = new ColorSetting
                                    {
                                        ColorR = Convert.ToByte(str[0]),
                                        ColorG = Convert.ToByte(str[1]),
                                        ColorB = Convert.ToByte(str[2]),
                                        ToggleButton = (str[3]) == "True"
                                    };

                                    tempList.Add(colortemp);
                                }

                                tempStyleSeting.Color = tempList;
                                // Default speed index 1. For Wave, Set_LightSpeed_Value maps 0, 1
                                // and 2 to 5, 3.5 and 2, so the default gives 3.5.
                                tempStyleSeting.Speed = Convert.ToInt32(IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[DeviceIndex].StyleText[Styles] + "_LightSpeedIndex", 1.ToString()));
                                // Direction code, default 3. Set_Direction_Value treats 2 and 3 as
                                // the horizontal pair: both use centre (0, 50), with WaveDirection
                                // 0 for 2 and 1 for 3. The default therefore sends WaveDirection
                                // 1.
                                tempStyleSeting.Direction = Convert.ToInt32(IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[DeviceIndex].StyleText[Styles] + "_Direction", 3.ToString()));
                                break;
                            }
                        // Dance reads only a speed index, with default 2, which
                        // Set_LightSpeed_Value maps to 1. No colours or RGBMode are read for it.
                        case EnumStyle.Dance:
                            {
                                tempStyleSeting.Speed = Convert.ToInt32(IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[DeviceIndex].StyleText[Styles] + "_LightSpeedIndex", 2.ToString()));

                                break;
                            }
                        // Wheel: three colours, a speed index and a rotation code. Code 4 sets
                        // WaveDirection 0 and code 5 sets 1.
                        case EnumStyle.Wheel:
                            {
                                tempStyleSeting.RGBMode = IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[DeviceIndex].StyleText[Styles] + "_ColorSettingIndex", "0") == "0";

                                // Exactly three defaults. Set_ColorBall_Normal places Wheel
                                // colours at stops 15, 50 and 85 and appends its closing stop at
                                // list index 4, which lines up with this count of three.
                                List<ColorSetting> tempColor = new List<ColorSetting>()
                                {
                                    new ColorSetting
                                    {
                                        ColorR = 255,
                                        ColorG = 0,
                                        ColorB = 0,
                                        ToggleButton = true
                                    },
                                    new ColorSetting
                                    {
                                        ColorR = 255,
                                        ColorG = 255,
                                        ColorB = 0,
                                        ToggleButton = true
                                    },
                                    new ColorSetting
                                    {
                                        ColorR = 0,
                                        ColorG = 255,
                                        ColorB = 255,
                                        ToggleButton = true
                                    }
                                };
                                List<ColorSetting> tempList = new List<ColorSetting>();

                                for (int i = 0; i < tempColor.Count; i++)
                                {
                                    string[] str = IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[DeviceIndex].StyleText[Styles] + "_Color" + (i + 1).ToString(), tempColor[i].ColorR.ToString() + "," + tempColor[i].ColorG.ToString() + "," + tempColor[i].ColorB.ToString() + "," + (tempColor[i].ToggleButton ? "True" : "False").ToString()).Split(',');
                                    ColorSetting colortemp = new ColorSetting
                                    {
                                        ColorR = Convert.ToByte(str[0]),
                                        ColorG = Convert.ToByte(str[1]),
                                        ColorB = Convert.ToByte(str[2]),
                                        ToggleButton = (str[3]) == "True"
                                    };

                                    tempList.Add(colortemp);
                                }

                                tempStyleSeting.Color = tempList;
                                // Same speed table as Wave: the default index 1 gives 3.5.
                                tempStyleSeting.Speed = Convert.ToInt32(IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[DeviceIndex].StyleText[Styles] + "_LightSpeedIndex", 1.ToString()));
                                // Default 4 gives WaveDirection 0. Codes 4 and 5 leave the key
                                // centre values as earlier sends set them.
                                tempStyleSeting.Direction = Convert.ToInt32(IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[DeviceIndex].StyleText[Styles] + "_Direction", 4.ToString()));
                                break;
                            }
                        // BouncyBall: one colour and RGBMode, with no speed key. Device_SetEffect
                        // fixes its speed at 1.
                        case EnumStyle.BouncyBall:
                            {
                                tempStyleSeting.RGBMode = IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[DeviceIndex].StyleText[Styles] + "_ColorSettingIndex", "0") == "0";

                                List<ColorSetting> tempColor = new List<ColorSetting>()
                                {
                                    new ColorSetting
                                    {
                                        // Single default colour; the basic loader shows one colour
                                        // check box for BouncyBall.
                                        ColorR = 0,
                                        ColorG = 255,
                                        ColorB = 255,
                                        ToggleButton = true
                                    }
                                };
                                List<ColorSetting> tempList = new List<ColorSetting>();

                                for (int i = 0; i < tempColor.Count; i++)
                                {
                                    string[] str = IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_PerKey_Basic_" + MainData.List_PartItem[DeviceIndex].StyleText[Styles] + "_Color" + (i + 1).ToString(), tempColor[i].ColorR.ToString() + "," + tempColor[i].ColorG.ToString() + "," + tempColor[i].ColorB.ToString() + "," + (tempColor[i].ToggleButton ? "True" : "False").ToString()).Split(',');
                                    ColorSetting colortemp = new ColorSetting
                                    {
                                        ColorR = Convert.ToByte(str[0]),
                                        ColorG = Convert.ToByte(str[1]),
                                        ColorB = Convert.ToByte(str[2]),
                                        ToggleButton = (str[3]) == "True"
                                    };

                                    tempList.Add(colortemp);
                                }

                                tempStyleSeting.Color = tempList;

                                break;
                            }
                        // Customize builds the per-zone settings and the combo-box templates.
                        // RGBMode is forced true rather than read from the file.
                        case EnumStyle.Customize:
                            {
                                tempStyleSeting.RGBMode = true;
                                // Position of the template shown in ComboBox_Style; the default is
                                // the numeric value of Enum_ComboBox_LED_Style.Wave. Later code
                                // uses it as a position in List_StyleItem, so enum values and list
                                // positions must coincide.
                                tempStyleSeting.Device_Customized_Setting.Cust_StyleSelectedIndex = Convert.ToInt32(IniFile_Profile.IniReadValue(MainDeviceName, "ComboBox_StyleSelectIndex", ((int)(Class_24Zone.Enum_ComboBox_LED_Style.Wave)).ToString()));

                                // The main window combo box follows the stored index only when
                                // this device is the part currently shown. Loading a profile for
                                // another part therefore leaves the combo box alone.
                                if (MainData.main_window.CurrentPartTag.Contains(MainDeviceName))
                                {
                                    // Setting SelectedIndex here happens before List_StyleItem is
                                    // filled further down this case.
                                    MainData.main_window.ComboBox_Style.SelectedIndex = tempStyleSeting.Device_Customized_Setting.Cust_StyleSelectedIndex;
                                }

                                // One Class_KeySetting per button in List_KB_Button_24Zone, in
                                // button order. That order is what binds each entry to
                                // List_24Zone_Path and List_24Zone_Selected_Rect.
                                for (int index = 0; index < Class_24Zone.List_KB_Button_24Zone.Count; index++)
                                {
                                    // Defaults used when the zone has no stored line: Wave, speed
                                    // 4, centre (0, 0), wavelength 1, mode 1, direction 1, and
                                    // seven colour balls with the last toggled off. KeyIndex comes
                                    // from the button's Uid, so a Uid that is not a number from 0
                                    // to 255 throws here, outside the try.
                                    Class_KeySetting tempType = new Class_KeySetting
                                    {
                                        index = index,
                                        KeyIndex = Convert.ToByte(Class_24Zone.List_KB_Button_24Zone[index].Uid),
                                        LEDStyle = EnumStyle.Wave,
                                        LightSpeed = 4,
                                        Center_X = 0,
                                        Center_Y = 0,
                                        WaveLenth = 1,
                                        WaveMode = 1,
                                        WaveDirection = 1,
                                        Group = 0,
                                        ColorBall_RGB = new List<ColorSetting>
                                        {
                                            new ColorSetting
                                            {
                                                ColorR = 255,
                                                ColorG = 0,
                                                ColorB = 0,
                                                ToggleButton = true
                                            },
                                            new ColorSetting
                                            {
                                                ColorR = 255,
                                                ColorG = 255,
                                                ColorB = 0,
                                                ToggleButton = true
                                            },
                                            new ColorSetting
                                            {
                                                ColorR = 0,
                                                ColorG = 255,
                                                ColorB = 0,
                                                ToggleButton = true
                                            },
                                            new ColorSetting
                                            {
                                                ColorR = 0,
                                                ColorG = 255,
                                                ColorB = 255,
                                                ToggleButton = true
                                            },
                                            new ColorSetting
                                            {
                                                ColorR = 0,
                                                ColorG = 0,
                                                ColorB = 255,
                                                ToggleButton = true
                                            },
                                            new ColorSetting
                                            {
                                                ColorR = 255,
                                                ColorG = 0,
                                                ColorB = 255,
                                                ToggleButton = true
                                            },
                                            new ColorSetting
                                            {
                                                ColorR = 0,
                                                ColorG = 255,
                                                ColorB = 255,
                                                ToggleButton = false
                                            }
                                        }
                                    };

                                    //if key is "function start" => wave direction: to up
                                    if (Convert.ToInt32(Class_24Zone.List_KB_Button_24Zone[index].Uid) >= 12)
                                    {
                                        // With the Uid read as a number, the test is Uid >= 12.
                                        // For example, a button with Uid 12 starts with
                                        // WaveDirection 0, while one with Uid 11 keeps 1.
                                        tempType.WaveDirection = 0;
                                    }

                                    //read from .cfg
                                    try
                                    {
                                        // The value is keyed by the button's Name. A missing key
                                        // returns "null", which splits into a single field and so
                                        // keeps all defaults.
                                        string Str_24Zone = IniFile_Profile.IniReadValue(MainDeviceName, Class_24Zone.List_KB_Button_24Zone[index].Name, "null");
                                        // Fields: [0] style code, [1] speed, [2] centre X, [3]
                                        // centre Y, [4] wavelength, [5] wave mode, [6] direction,
                                        // [7..34] seven colours as R,G,B,Toggle, [35] group.
                                        string[] str = Str_24Zone.Split(',');

                                        // Only a line with at least two fields is parsed. A line
                                        // with 2 to 34 fields runs past its end before the colours
                                        // are done, and the catch below resets the zone.
                                        if (str.Length > 1)
                                        {
                                            // Compares the stored numeric code with every
                                            // Enum_ComboBox_LED_Style value. A non-numeric code
                                            // makes Convert.ToInt32 throw into the catch. A code
                                            // that matches no handled value leaves LEDStyle at
                                            // Wave.
                                            foreach (Class_24Zone.Enum_ComboBox_LED_Style item in Enum.GetValues(typeof(Class_24Zone.Enum_ComboBox_LED_Style)))
                                            {
                                                if (Convert.ToInt32(str[0]) == (byte)item)
                                                {
                                                    switch (item)
                                                    {
                                                        case Class_24Zone.Enum_ComboBox_LED_Style.Off:
                                                            {
                                                                // An Off zone also gets alpha 0 in the preview built
                                                                // after parsing.
                                                                tempType.LEDStyle = EnumStyle.Off;
                                                                break;
                                                            }
                                                        case Class_24Zone.Enum_ComboBox_LED_Style.Steady:
                                                            {
                                                                tempType.LEDStyle = EnumStyle.Steady;
                                                                break;
                                                            }
                                                        case Class_24Zone.Enum_ComboBox_LED_Style.Breath:
                                                            {
                                                                tempType.LEDStyle = EnumStyle.Breath;
                                                                break;
                                                            }
                                                        case Class_24Zone.Enum_ComboBox_LED_Style.ColorCycle:
                                                            {
                                                                tempType.LEDStyle = EnumStyle.ColorCycle;
                                                                break;
                                                            }
                                                        case Class_24Zone.Enum_ComboBox_LED_Style.Wave:
                                                            {
                                                                tempType.LEDStyle = EnumStyle.Wave;
                                                                break;
                                                            }
                                                        case Class_24Zone.Enum_ComboBox_LED_Style.Dance:
                                                            {
                                                                tempType.LEDStyle = EnumStyle.Dance;
                                                                break;
                                                            }
                                                        // Enum values without a case leave LEDStyle
                                                        // unchanged.
                                                        default:
                                                            break;
                                                    }
                                                }
                                            }
                                            // AllowDecimalPoint with the invariant culture accepts
                                            // "2.5" but rejects a sign or surrounding spaces, so
                                            // "-1" or " 2" falls back to 1. Only a dot can serve
                                            // as the separator, since commas split the fields.
                                            if (double.TryParse(str[1], System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out double tempLightSpeed))
                                            {
                                                tempType.LightSpeed = tempLightSpeed;
                                            }
                                            else
                                            {
                                                tempType.LightSpeed = 1;
                                            }
                                            // Centre X follows the same parsing rules and falls
                                            // back to 0.
                                            if (double.TryParse(str[2], System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out double tempXValue))
                                            {
                                                tempType.Center_X = tempXValue;
                                            }
                                            else
                                            {
                                                tempType.Center_X = 0;
                                            }
                                            // Centre Y falls back to 0 under the same rules.
                                            if (double.TryParse(str[3], System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out double tempYValue))
                                            {
                                                tempType.Center_Y = tempYValue;
                                            }
                                            else
                                            {
                                                tempType.Center_Y = 0;
                                            }
                                            // Wavelength falls back to 1. The advanced slider
                                            // later shows it multiplied by 10.
                                            if (double.TryParse(str[4], System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out double tempWaveLen))
                                            {
                                                tempType.WaveLenth = tempWaveLen;
                                            }
                                            else
                                            {
                                                tempType.WaveLenth = 1;
                                            }
                                            // byte.TryParse accepts only whole numbers from 0 to
                                            // 255, so "1.5" or "300" falls back to mode 1.
                                            if (byte.TryParse(str[5], out byte tempWaveMode))
                                            {
                                                tempType.WaveMode = tempWaveMode;
                                            }
                                            else
                                            {
                                                tempType.WaveMode = 1;
                                            }
                                            // Direction falls back to 1 when unparsable. That
                                            // overrides the 0 given above to buttons with Uid 12
                                            // or more.
                                            if (byte.TryParse(str[6], out byte tempWaveDir))
                                            {
                                                tempType.WaveDirection = tempWaveDir;
                                            }
                                            else
                                            {
                                                tempType.WaveDirection = 1;
                                            }

                                            // Colour i occupies fields 4*i+7 to 4*i+10; for
                                            // example, colour 2 reads fields 15, 16, 17 and 18.
                                            // These use Convert, so a bad channel throws to the
                                            // outer catch and the values parsed so far are
                                            // discarded.
                                            for (int i = 0; i < 7; i++)
                                            {
                                                tempType.ColorBall_RGB[i].ColorR = Convert.ToByte(str[4 * i + 7]);
                                                tempType.ColorBall_RGB[i].ColorG = Convert.ToByte(str[4 * i + 8]);
                                                tempType.ColorBall_RGB[i].ColorB = Convert.ToByte(str[4 * i + 9]);
                                                // Only the exact text "True" turns a ball on.
                                                tempType.ColorBall_RGB[i].ToggleButton = str[4 * i + 10] == "True";
                                            }

                                            // Field 35 is optional. A line with exactly 35 fields
                                            // throws at the index here, and only Group falls back
                                            // to 0; the rest of the parsed line is kept.
                                            try
                                            {
                                                tempType.Group = Convert.ToInt32(str[35]);
                                            }
                                            catch (Exception)
                                            {
                                                tempType.Group = 0;
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // Any failure while parsing the line resets the whole
                                        // zone. This fallback centres X and Y at 50, unlike the
                                        // initial defaults, which use 0.
                                        tempType.index = index;
                                        tempType.KeyIndex = Convert.ToByte(Class_24Zone.List_KB_Button_24Zone[index].Uid);
                                        tempType.LEDStyle = EnumStyle.Wave;
                                        tempType.LightSpeed = 4;
                                        tempType.Center_X = 50;
                                        tempType.Center_Y = 50;
                                        tempType.WaveLenth = 1;
                                        tempType.WaveMode = 1;
                                        tempType.WaveDirection = 1;
                                        tempType.Group = 0;
                                        // A new list replaces the partly parsed colour balls, so
                                        // no value from the failed line survives.
                                        tempType.ColorBall_RGB = new List<ColorSetting>
                                        {
                                            new ColorSetting
                                            {
                                                ColorR = 255,
                                                ColorG = 0,
                                                ColorB = 0,
                                                ToggleButton = true
                                            },
                                            new ColorSetting
                                            {
                                                ColorR = 255,
                                                ColorG = 255,
                                                ColorB = 0,
                                                ToggleButton = true
                                            },
                                            new ColorSetting
                                            {
                                                ColorR = 0,
                                                ColorG = 255,
                                                ColorB = 0,
                                                ToggleButton = true
                                            },
                                            new ColorSetting
                                            {
                                                ColorR = 0,
                                                ColorG = 255,
                                                ColorB = 255,
                                                ToggleButton = true
                                            },
                                            new ColorSetting
                                            {
                                                ColorR = 0,
                                                ColorG = 0,
                                                ColorB = 255,
                                                ToggleButton = true
                                            },
                                            new ColorSetting
                                            {
                                                ColorR = 255,
                                                ColorG = 0,
                                                ColorB = 255,
                                                ToggleButton = true
                                            },
                                            new ColorSetting
                                            {
                                                ColorR = 0,
                                                ColorG = 255,
                                                ColorB = 255,
                                                ToggleButton = false
                                            }
                                        };

                                        //if key is "function start" => wave direction: to up
                                        if (Convert.ToInt32(Class_24Zone.List_KB_Button_24Zone[index].Uid) >= 12)
                                        {
                                            // The Uid >= 12 direction rule is applied again
                                            // because the fallback just set WaveDirection to 1.
                                            tempType.WaveDirection = 0;
                                        }
                                    }

                                    // Entries are appended in button order, so
                                    // List_KeySetting[index] and List_24Zone_Path[index] describe
                                    // the same zone.
                                    tempStyleSeting.Device_Customized_Setting.List_KeySetting.Add(tempType);

                                    // The preview uses the first colour ball at alpha 102 of 255.
                                    // An Off zone or a black first colour gets alpha 0 and shows
                                    // as empty.
                                    byte tempOpacity = 102;
                                    if (tempType.LEDStyle == EnumStyle.Off || (tempType.ColorBall_RGB[0].ColorR == 0 && tempType.ColorBall_RGB[0].ColorG == 0 && tempType.ColorBall_RGB[0].ColorB == 0))
                                    {
                                        tempOpacity = 0;
                                    }

                                    // Channels are cast to byte for the brush; the parsing above
                                    // keeps them within 0 to 255.
                                    List_24Zone_Path[index].Fill = new SolidColorBrush(Color.FromArgb(tempOpacity, (byte)tempType.ColorBall_RGB[0].ColorR, (byte)tempType.ColorBall_RGB[0].ColorG, (byte)tempType.ColorBall_RGB[0].ColorB));
                                    // Loading clears any selection outline. Each new entry's
                                    // isKeySelected keeps whatever default Class_KeySetting gives
                                    // it.
                                    List_24Zone_Path[index].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                    List_24Zone_Path[index].StrokeThickness = 0;
                                    List_24Zone_Selected_Rect[index].StrokeThickness = 0;
                                }

                                // Switches the advanced tool to Select mode. The canvas mouse-down
                                // handler checks this radio before starting a drag selection.
                                MainData.main_window.RadioButton_PerKey_Advanced_Select.IsChecked = true;

                                // Builds one template per Enum_ComboBox_LED_Style value.
                                // Enum.GetValues returns the values sorted by number.
                                // ComboBox_Style.SelectedIndex and Cust_StyleSelectedIndex index
                                // this list, and Device_SetEffect expects positions 1 to 4 to be
                                // Steady, Breath, ColorCycle and Wave.
                                if (DeviceIndex > -1)
                                {
                                    foreach (Class_24Zone.Enum_ComboBox_LED_Style Tempitem in Enum.GetValues(typeof(Class_24Zone.Enum_ComboBox_LED_Style)))
                                    {
                                        Class_StyleItem tempStyleItem = new Class_StyleItem();

                                        switch (Tempitem)
                                        {
                                            // Off templates carry no colours or speed.
                                            case Class_24Zone.Enum_ComboBox_LED_Style.Off:
                                                {
                                                    tempStyleItem.Style = EnumStyle.Off;
                                                    break;
                                                }
                                            case Class_24Zone.Enum_ComboBox_LED_Style.Steady:
                                                {
                                                    tempStyleItem.Style = EnumStyle.Steady;

                                                    // Steady template: one colour, read from the enum
                                                    // name plus "_Cust_Color1", e.g.
                                                    // "Steady_Cust_Color1".
                                                    List<ColorSetting> tempColor = new List<ColorSetting>()
                                                    {
                                                        new ColorSetting
                                                        {
                                                            ColorR = 255,
                                                            ColorG = 255,
                                                            ColorB = 255,
                                                            ToggleButton = true
                                                        }
                                                    };
                                                    List<ColorSetting> tempList = new List<ColorSetting>();

                                                    for (int i = 0; i < tempColor.Count; i++)
                                                    {
                                                        // Same "R,G,B,Toggle" format and failure rules as
                                                        // the basic colour keys. There is no catch, so a bad
                                                        // value throws out of List_DevcieProfile_Init.
                                                        string[] str = IniFile_Profile.IniReadValue(MainDeviceName, Tempitem.ToString() + "_Cust_Color" + (i + 1).ToString(), tempColor[i].ColorR.ToString() + "," + tempColor[i].ColorG.ToString() + "," + tempColor[i].ColorB.ToString() + "," + (tempColor[i].ToggleButton ? "True" : "False").ToString()).Split(',');
                                                        ColorSetting colortemp = new ColorSetting
                                                        {
                                                            ColorR = Convert.ToByte(str[0]),
                                                            ColorG = Convert.ToByte(str[1]),
                                                            ColorB = Convert.ToByte(str[2]),
                                                            ToggleButton = (str[3]) == "True"
                                                        };

                                                        tempList.Add(colortemp);
                                                    }

                                                    // The Steady template keeps no speed;
                                                    // SyncSettingtoUI copies only its colours into
                                                    // zones.
                                                    tempStyleItem.ColorBall_RGB = tempList;

                                                    break;
                                                }
                                            case Class_24Zone.Enum_ComboBox_LED_Style.Breath:
                                                {
                                                    tempStyleItem.Style = EnumStyle.Breath;

                                                    // Breath template: four colours, with the last two
                                                    // toggled off by default. The advanced UI shows four
                                                    // check boxes and draws toggled-off colours at alpha
                                                    // 38.
                                                    List<ColorSetting> tempColor = new List<ColorSetting>()
                                                    {
                                                        new ColorSetting
                                                        {
                                                            ColorR = 255,
                                                            ColorG = 255,
                                                            ColorB = 255,
                                                            ToggleButton = true
                                                        },
                                                        new ColorSetting
                                                        {
                                                            ColorR = 255,
                                                            ColorG = 185,
                                                            ColorB = 15,
                                                            ToggleButton = true
                                                        },
                                                        new ColorSetting
                                                        {
                                                            ColorR = 0,
                                                            ColorG = 255,
                                                            ColorB = 255,
                                                            ToggleButton = false
                                                        },
                                                        new ColorSetting
                                                        {
                                                            ColorR = 0,
                                                            ColorG = 255,
                                                            ColorB = 255,
                                                            ToggleButton = false
                                                        }
                                                    };
                                                    List<ColorSetting> tempList = new List<ColorSetting>();

                                                    for (int i = 0; i < tempColor.Count; i++)
                                                    {
                                                        // Reads Breath_Cust_Color1 to Breath_Cust_Color4.
                                                        string[] str = IniFile_Profile.IniReadValue(MainDeviceName, Tempitem.ToString() + "_Cust_Color" + (i + 1).ToString(), tempColor[i].ColorR.ToString() + "," + tempColor[i].ColorG.ToString() + "," + tempColor[i].ColorB.ToString() + "," + (tempColor[i].ToggleButton ? "True" : "False").ToString()).Split(',');
                                                        ColorSetting colortemp = new ColorSetting
                                                        {
                                                            ColorR = Convert.ToByte(str[0]),
                                                            ColorG = Convert.ToByte(str[1]),
                                                            ColorB = Convert.ToByte(str[2]),
                                                            ToggleButton = (str[3]) == "True"
                                                        };

                                                        tempList.Add(colortemp);
                                                    }

                                                    tempStyleItem.ColorBall_RGB = tempList;

                                                    // The template speed is a plain number for the
                                                    // advanced slider (range 1 to 15 for Breath), not a
                                                    // basic speed index. An absent key gives "8".
                                                    if (double.TryParse(IniFile_Profile.IniReadValue(MainDeviceName, Tempitem.ToString() + "_Cust_LightSpeed", "8"), System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out double value1))
                                                    {
                                                        tempStyleItem.LightSpeed = value1;
                                                    }
                                                    else
                                                    {
                                                        // A stored value that fails to parse also ends at 8.
                                                        tempStyleItem.LightSpeed = 8;
                                                    }

                                                    break;
                                                }
                                            case Class_24Zone.Enum_ComboBox_LED_Style.ColorCycle:
                                                {
                                                    tempStyleItem.Style = EnumStyle.ColorCycle;

                                                    // ColorCycle template: seven colours with the
                                                    // seventh off. That is the same seven-entry shape as
                                                    // each zone's ColorBall_RGB, which SyncSettingtoUI
                                                    // copies entry by entry.
                                                    List<ColorSetting> tempColor = new List<ColorSetting>()
                                                    {
                                                        new ColorSetting
                                                        {
                                                            ColorR = 255,
                                                            ColorG = 0,
                                                            ColorB = 0,
                                                            ToggleButton = true
                                                        },
                                                        new ColorSetting
                                                        {
                                                            ColorR = 255,
                                                            ColorG = 255,
                                                            ColorB = 0,
                                                            ToggleButton = true
                                                        },
                                                        new ColorSetting
                                                        {
                                                            ColorR = 0,
                                                            ColorG = 255,
                                                            ColorB = 0,
                                                            ToggleButton = true
                                                        },
                                                        new ColorSetting
                                                        {
                                                            ColorR = 0,
                                                            ColorG = 255,
                                                            ColorB = 255,
                                                            ToggleButton = true
                                                        },
                                                        new ColorSetting
                                                        {
                                                            ColorR = 0,
                                                            ColorG = 0,
                                                            ColorB = 255,
                                                            ToggleButton = true
                                                        },
                                                        new ColorSetting
                                                        {
                                                            ColorR = 255,
                                                            ColorG = 0,
                                                            ColorB = 255,
                                                            ToggleButton = true
                                                        },
                                                        new ColorSetting
                                                        {
                                                            ColorR = 0,
                                                            ColorG = 255,
                                                            ColorB = 255,
                                                            ToggleButton = false
                                                        }
                                                    };
                                                    List<ColorSetting> tempList = new List<ColorSetting>();

                                                    for (int i = 0; i < tempColor.Count; i++)
                                                    {
                                                        // Reads ColorCycle_Cust_Color1 to
                                                        // ColorCycle_Cust_Color7.
                                                        string[] str = IniFile_Profile.IniReadValue(MainDeviceName, Tempitem.ToString() + "_Cust_Color" + (i + 1).ToString(), tempColor[i].ColorR.ToString() + "," + tempColor[i].ColorG.ToString() + "," + tempColor[i].ColorB.ToString() + "," + (tempColor[i].ToggleButton ? "True" : "False").ToString()).Split(',');
                                                        ColorSetting colortemp = new ColorSetting
                                                        {
                                                            ColorR = Convert.ToByte(str[0]),
                                                            ColorG = Convert.ToByte(str[1]),
                                                            ColorB = Convert.ToByte(str[2]),
                                                            ToggleButton = (str[3]) == "True"
                                                        };

                                                        tempList.Add(colortemp);
                                                    }

                                                    tempStyleItem.ColorBall_RGB = tempList;

                                                    // Same speed rule as Breath: an absent key and an
                                                    // unparsable value both give 8.
                                                    if (double.TryParse(IniFile_Profile.IniReadValue(MainDeviceName, Tempitem.ToString() + "_Cust_LightSpeed", "8"), System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out double value2))
                                                    {
                                                        tempStyleItem.LightSpeed = value2;
                                                    }
                                                    else
                                                    {
                                                        tempStyleItem.LightSpeed = 8;
                                                    }

                                                    break;
                                                }
                                            case Class_24Zone.Enum_ComboBox_LED_Style.Wave:
                                                {
                                                    tempStyleItem.Style = EnumStyle.Wave;

                                                    // Wave template: seven colours, with the seventh off
                                                    // by default.
                                                    List<ColorSetting> tempColor = new List<ColorSetting>()
                                                    {
                                                        new ColorSetting
                                                        {
                                                            ColorR = 255,
                                                            ColorG = 0,
                                                            ColorB = 0,
                                                            ToggleButton = true
                                                        },
                                                        new ColorSetting
                                                        {
                                                            ColorR = 255,
                                                            ColorG = 255,
                                                            ColorB = 0,
                                                            ToggleButton = true
                                                        },
                                                        new ColorSetting
                                                        {
                                                            ColorR = 0,
                                                            ColorG = 255,
                                                            ColorB = 0,
                                                            ToggleButton = true
                                                        },
                                                        new ColorSetting
                                                        {
                                                            ColorR = 0,
                                                            ColorG = 255,
                                                            ColorB = 255,
                                                            ToggleButton = true
                                                        },
                                                        new ColorSetting
                                                        {
                                                            ColorR = 0,
                                                            ColorG = 0,
                                                            ColorB = 255,
                                                            ToggleButton = true
                                                        },
                                                        new ColorSetting
                                                        {
                                                            ColorR = 255,
                                                            ColorG = 0,
                                                            ColorB = 255,
                                                            ToggleButton = true
                                                        },
                                                        new ColorSetting
                                                        {
                                                            ColorR = 0,
                                                            ColorG = 255,
                                                            ColorB = 255,
                                                            ToggleButton = false
                                                        }
                                                    };
                                                    List<ColorSetting> tempList = new List<ColorSetting>();

                                                    for (int i = 0; i < tempColor.Count; i++)
                                                    {
                                                        // Reads Wave_Cust_Color1 to Wave_Cust_Color7.
                                                        string[] str = IniFile_Profile.IniReadValue(MainDeviceName, Tempitem.ToString() + "_Cust_Color" + (i + 1).ToString(), tempColor[i].ColorR.ToString() + "," + tempColor[i].ColorG.ToString() + "," + tempColor[i].ColorB.ToString() + "," + (tempColor[i].ToggleButton ? "True" : "False").ToString()).Split(',');
                                                        ColorSetting colortemp = new ColorSetting
                                                        {
                                                            ColorR = Convert.ToByte(str[0]),
                                                            ColorG = Convert.ToByte(str[1]),
                                                            ColorB = Convert.ToByte(str[2]),
                                                            ToggleButton = (str[3]) == "True"
                                                        };

                                                        tempList.Add(colortemp);
                                                    }

                                                    tempStyleItem.ColorBall_RGB = tempList;

                                                    // An absent key yields 5, but a stored value that
                                                    // fails to parse yields 3.5, so the two fallbacks
                                                    // differ.
                                                    if (double.TryParse(IniFile_Profile.IniReadValue(MainDeviceName, Tempitem.ToString() + "_Cust_LightSpeed", "5"), System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out double value3))
                                                    {
                                                        tempStyleItem.LightSpeed = value3;
                                                    }
                                                    else
                                                    {
                                                        tempStyleItem.LightSpeed = 3.5;
                                                    }
                                                    // Wavelength defaults to 1, which the advanced
                                                    // wavelength slider shows as 10.
                                                    if (double.TryParse(IniFile_Profile.IniReadValue(MainDeviceName, Tempitem.ToString() + "_Cust_WaveLenth", "1"), System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out double value4))
                                                    {
                                                        tempStyleItem.WaveLenth = value4;
                                                    }
                                                    else
                                                    {
                                                        tempStyleItem.WaveLenth = 1;
                                                    }

                                                    // WaveMode and WaveDirection use Convert.ToByte with
                                                    // no catch, so a stored value that is non-numeric or
                                                    // outside 0 to 255 throws out of
                                                    // List_DevcieProfile_Init.
                                                    tempStyleItem.WaveMode = Convert.ToByte(IniFile_Profile.IniReadValue(MainDeviceName, Tempitem.ToString() + "_Cust_WaveMode", "0"));
                                                    // Default template direction 1; the advanced
                                                    // direction radios are matched by Uid against this
                                                    // value.
                                                    tempStyleItem.WaveDirection = Convert.ToByte(IniFile_Profile.IniReadValue(MainDeviceName, Tempitem.ToString() + "_Cust_WaveDirection", 1.ToString()));

                                                    break;
                                                }
                                            // The Dance template keeps only a speed, with default
                                            // 1 for both an absent and an unparsable value.
                                            case Class_24Zone.Enum_ComboBox_LED_Style.Dance:
                                                {
                                                    tempStyleItem.Style = EnumStyle.Dance;

                                                    if (double.TryParse(IniFile_Profile.IniReadValue(MainDeviceName, Tempitem.ToString() + "_Cust_LightSpeed", "1"), System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out double value5))
                                                    {
                                                        tempStyleItem.LightSpeed = value5;
                                                    }
                                                    else
                                                    {
                                                        tempStyleItem.LightSpeed = 1;
                                                    }

                                                    break;
                                                }
                                            // Other enum values still get an entry, so list
                                            // positions keep following the enum order.
                                            default:
                                                break;
                                        }

                                        // Appending here keeps List_StyleItem in the order
                                        // Enum.GetValues returned.
                                        tempStyleSeting.Device_Customized_Setting.List_StyleItem.Add(tempStyleItem);
                                    }

                                }

                                break;
                            }
                        // Off reads nothing from the file.
                        case EnumStyle.Off:
                            {
                                break;
                            }
                    }

                    // StyleData grows in the same order as the part item's Style list.
                    tempDeviceSeting.StyleData.Add(tempStyleSeting);
                }

                // The finished DeviceSetting goes into the current profile slot.
                Class_24Zone.List_Profile_24Zone[Profile].DeviceData.Add(tempDeviceSeting);
            }

        }

        /// <summary>
        /// Entry point when the panel is shown. It rebuilds the profile data, restores the saved
        /// basic style radio button, and then decides whether to resend the effect and whether
        /// Apply/Cancel stay enabled.
        /// </summary>
        public void PerKey_UI_Loaded()
        {
            // Queued with BeginInvoke, so the body runs later on the application dispatcher and
            // the caller returns before the profile is loaded.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Profiles outside 1 to 3 have no slot in List_Profile_24Zone, so nothing is
                // loaded for them.
                if (MainData.main_window.CurrentProfileIndex <= 0 || MainData.main_window.CurrentProfileIndex >= 4)
                {
                    return;
                }
                // Must run before any radio is checked, because the Checked handler and
                // LoadPerKey_Basic_Style_UI_Default read the freshly built profile data.
                List_DevcieProfile_Init();

                Class_INI IniFile_Profile = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");

                //LED模式改變
                foreach (RadioButton Item in wrapPanel_PerKey_Basic.Children.OfType<RadioButton>())
                {
                    // Restores the radio whose Uid equals the saved StyleSelectIndex text (default
                    // "5"). The match is exact text, so "05" would match no radio.
                    if (IniFile_Profile.IniReadValue(MainDeviceName, "StyleSelectIndex", 5.ToString()) == Item.Uid)
                    {
                        //為了讓Radio按鈕選中時背後的資料顯示正常
                        if (Item.IsChecked == false)
                        {
                            // Checking an unchecked radio raises Checked, and its handler loads
                            // the UI. An already checked radio raises no event, so the else branch
                            // calls the loader directly.
                            Item.IsChecked = true;
                        }
                        else
                        {
                            // This is the same loader the Checked handler calls, so both paths
                            // leave the basic panel in the same state.
                            LoadPerKey_Basic_Style_UI_Default(Item);
                        }

                        // While the AI engine reports active, Apply and Cancel are disabled and no
                        // effect is sent. The UI is still loaded above.
                        if (MainData.main_window.Check_AIEngine_Status())
                        {
                            MainData.main_window.Button_Apply.IsEnabled = false;
                            MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                            // Returning here skips the send and the lock logic below.
                            return;
                        }

                        //Voice mode is working
                        if (MainData.GetRegKey("LED", "VoiceMLSwitch") == "True")
                        {
                            // Same handling when the registry value LED/VoiceMLSwitch reads
                            // exactly "True".
                            MainData.main_window.Button_Apply.IsEnabled = false;
                            MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                            return;
                        }

                        // ProfileInfo.cfg holds a profile index under
                        // CurrentProfileIndex_PerKey/Index that is compared with the current one.
                        // The read yields "-1" when the value is absent.
                        Class_INI tempClass_ProfileInfo = new Class_INI("ProfileInfo.cfg");

                        //為了快速切換Profile快速準確的切換顏色狀態
                        if (MainData.main_window.bleaveallsync ||
                            MainData.main_window.CurrentProfileIndex.ToString() != tempClass_ProfileInfo.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") ||
                            IniFile_Profile.IniReadValue(MainDeviceName, "RadioButton_StyleSelectIndex", "Null") == "Null")
                        {
                            //Customize切換時先把燈關掉再執行，確保key上的燈例如正規化破掉時情況
                            if (Item.Name == "RadioButton_PerKey_Basic_Customize")
                            {
                                Multimedia.Device_24Zone.Set_All_KeyEffect_Off();
                                // The Checked handler sends only when the radio has focus, so
                                // sending for this load is decided by the condition above. For
                                // example, stored "1" with current profile 2 resends.
                                Device_SetEffect();
                            }
                            else
                            {
                                // Other styles are resent without clearing first. When
                                // bleaveallsync is false, the stored index matches and
                                // RadioButton_StyleSelectIndex exists, nothing is sent here.
                                Device_SetEffect();
                            }
                        }

                        // Worked cases: stored "1" with current 2 calls PerKey_UI_Lock; stored "2"
                        // with current 2, or no stored value ("-1"), disables Apply and Cancel.
                        if (MainData.main_window.CurrentProfileIndex.ToString() != tempClass_ProfileInfo.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") &&
                            tempClass_ProfileInfo.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1")
                        {
                            MainData.main_window.PerKey_UI_Lock();
                        }
                        else
                        {
                            // With no pending difference between profiles, there is nothing to
                            // apply or cancel.
                            MainData.main_window.Button_Apply.IsEnabled = false;
                            MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                        }

                        // The loop stops at the first radio with a matching Uid.
                        break;
                    }
                }

            }));
        }
        /// <summary>
        /// Runs for both user and programmatic checks. The UI is always reloaded, but the device is
        /// written only when the radio has focus (IsFocused).
        /// </summary>
        private void RadioButton_PerKey_Basic_Style_Checked(object sender, RoutedEventArgs e)
        {
            // The loader runs before any send, because it writes the new StyleSelectIndex that
            // Device_SetEffect reads.
            LoadPerKey_Basic_Style_UI_Default((sender as RadioButton));

            if ((sender as RadioButton).IsFocused)
            {
                // The name is compared as text, so renaming the Customize radio in XAML changes
                // which path runs.
                if ((sender as RadioButton).Name == "RadioButton_PerKey_Basic_Customize")
                {
                    Multimedia.Device_24Zone.Set_All_KeyEffect_Off();
                    // Customize first clears every zone, then sends each zone's stored setting.
                    Device_SetEffect();
                    // Only after sending does the panel switch to the advanced controls.
                    LoadPerKey_Advanced_Style_UI_Default();
                }
                else
                {
                    // Other styles are sent directly, to all zones or to zone groups, as
                    // Device_SetEffect decides.
                    Device_SetEffect();
                }
            }
        }
        private void RadioButton_PerKey_Basic_Style_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Calls PerKey_UI_Lock when the released radio is unchecked, under the pointer and
            // still reports IsPressed.
            if ((sender as RadioButton).IsChecked == false && (sender as RadioButton).IsMouseOver && (sender as RadioButton).IsPressed)
            {
                MainData.main_window.PerKey_UI_Lock();
            }

            // A checked Customize radio also loads the advanced panel here. This covers clicks on
            // it while it was already checked, when Checked does not fire.
            if ((sender as RadioButton).IsChecked == true)
            {
                if ((sender as RadioButton).Name == "RadioButton_PerKey_Basic_Customize")
                {
                    LoadPerKey_Advanced_Style_UI_Default();
                }
            }
        }
        /// <summary>
        /// Shows the basic settings for the style whose position the radio's Uid gives, and stores
        /// that position as the selection of the part, the main window and the profile. It first
        /// resets every basic control to hidden or empty and then shows only what the style uses,
        /// so the reset must come before the fill.
        /// </summary>
        public void LoadPerKey_Basic_Style_UI_Default(RadioButton radioButton)
        {
            // Same profile-range guard as PerKey_UI_Loaded.
            if (MainData.main_window.CurrentProfileIndex <= 0 || MainData.main_window.CurrentProfileIndex >= 4)
            {
                return;
            }

            // Only one of the two settings grids is visible at a time; the advanced loader
            // reverses this pair.
            MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Hidden;

            // The Customize introduction is hidden here and shown again only by the Customize case
            // below.
            MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Hidden;
            // The device heading shows in basic mode; the advanced loader hides it.
            MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Visible;

            // The Customize title, style label and combo box belong to the advanced layout and
            // start hidden.
            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Hidden;
            MainData.main_window.tbxLEDStyle.Visibility = Visibility.Hidden;
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Hidden;

            // The selection tool grid is shown only in advanced mode.
            MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Hidden;

            // The colour heading starts visible; Off, Dance and Customize hide or collapse it
            // again.
            MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
            // The random-colour canvas is shown only for Dance.
            MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Hidden;
            // Restores the Color1 check box margin. The advanced loader sets the same value,
            // because both panels reuse this control.
            MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);

            // The speed group starts hidden; the speed-based styles show it again.
            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Hidden;
            // Resets the speed label from the StringLabelLIGHTSPEED resource. A missing resource
            // gives null text.
            MainData.main_window.TextBlock_PerKey_Basic_LightSpeed.Text = this.TryFindResource("StringLabelLIGHTSPEED") as string;

            // Both direction pairs start hidden; Wave shows left/right and Wheel shows
            // clockwise/counterclockwise.
            MainData.main_window.Grid_Direction.Visibility = Visibility.Hidden;
            MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Hidden;
            MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Hidden;
            MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Hidden;
            MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Hidden;

            // Clearing the panel detaches the shared colour controls so the cases can re-add them.
            // A WPF element can have only one logical parent, so leaving them in one panel would
            // make adding them to the other throw.
            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
            // Both mode radios start unchecked, so the stored RGBMode alone decides which one is
            // checked. For Off, Dance and Customize neither is checked.
            MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
            MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;

            MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Hidden;
            // The advanced panel is cleared too, in case the shared check boxes are still parented
            // there.
            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

            // Shows the basic style list and hides the advanced zone layout inside this control.
            scrollViewer_PerKey_Basic.Visibility = Visibility.Visible;
            Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Hidden;

            // The radio's Uid is the style position; a non-numeric Uid throws here.
            MainData.main_window.CurrentStyleIndex = Convert.ToInt32(radioButton.Uid);
            // Writes to the part at CurrentPartIndex, not to the part found by MainDeviceName
            // below; both must be the same part for the stored selections to agree.
            MainData.List_PartItem[MainData.main_window.CurrentPartIndex].StyleSelectIndex = Convert.ToInt32(radioButton.Uid);

            // DeviceIndex is looked up by MainDeviceName and then used as the DeviceData position
            // in the profile.
            int DeviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);

            //讓Profile有每個Pernkey設備的LED風格Index
            Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleSelectIndex = Convert.ToInt32(radioButton.Uid);

            // Stores the index again and keeps it as DeviceStyleIndex, the key into StyleData for
            // the rest of the method.
            int DeviceStyleIndex = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleSelectIndex = Convert.ToInt32(radioButton.Uid);
            // Counter shared across the colour check boxes: the n-th check box shown gets
            // Color[n-1].
            int i = 0;

            // The cases follow the style stored at that position, not the radio's name.
            switch (Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Style)
            {
                case EnumStyle.Off:
                    {
                        // Off shows no colour controls, and even the heading is hidden.
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
                        break;
                    }
                case EnumStyle.Steady:
                    {
                        // The child order fixes the layout: rainbow radio, rainbow image, custom
                        // radio, then the colour check boxes.
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        // The radio with Uid 0 stands for RGBMode true and the one with Uid 1 for
                        // false; only the matching one is checked.
                        foreach (RadioButton radioButtonItem in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                        {
                            if (Convert.ToInt32(radioButtonItem.Uid) == (Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode ? 0 : 1))
                            {
                                radioButtonItem.IsChecked = true;

                                // Check boxes get colours in panel order. Steady adds one check
                                // box for its one stored colour, so Color[i] stays in range.
                                foreach (CheckBox checkBoxItem in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                                {
                                    byte tempColorR = (byte)Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Color[i].ColorR;
                                    byte tempColorG = (byte)Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Color[i].ColorG;
                                    byte tempColorB = (byte)Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Color[i].ColorB;

                                    // Basic check boxes are always drawn opaque (alpha 255),
                                    // unlike the advanced ones, which dim toggled-off colours.
                                    checkBoxItem.Background = new SolidColorBrush(Color.FromArgb(255, (byte)tempColorR, (byte)tempColorG, (byte)tempColorB));
                                    // A missing style resource gives null, which leaves the check
                                    // box with its default look.
                                    checkBoxItem.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    i++;
                                }

                                // Stops after the first matching radio, so the colours are applied
                                // once.
                                break;
                            }
                        }
                        break;
                    }
                // Breath adds the speed group and two colour check boxes for its two stored
                // colours.
                case EnumStyle.Breath:
                    {
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);

                        foreach (RadioButton radioButtonItem in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                        {
                            // Same RGBMode-to-radio rule as Steady.
                            if (Convert.ToInt32(radioButtonItem.Uid) == (Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode ? 0 : 1))
                            {
                                radioButtonItem.IsChecked = true;

                                // Two check boxes consume Color[0] and Color[1].
                                foreach (CheckBox checkBoxItem in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                                {
                                    byte tempColorR = (byte)Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Color[i].ColorR;
                                    byte tempColorG = (byte)Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Color[i].ColorG;
                                    byte tempColorB = (byte)Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Color[i].ColorB;

                                    checkBoxItem.Background = new SolidColorBrush(Color.FromArgb(255, (byte)tempColorR, (byte)tempColorG, (byte)tempColorB));
                                    checkBoxItem.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    i++;
                                }

                                break;
                            }
                        }

                        // Checks the speed radio whose Uid equals the stored speed index. If none
                        // matches, the speed radios keep their previous state.
                        foreach (RadioButton radioButtonItem in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                        {
                            if (Convert.ToInt32(radioButtonItem.Uid) == Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                            {
                                radioButtonItem.IsChecked = true;
                                break;
                            }

                        }

                        break;
                    }
                // ColorCycle: the speed group plus three colour check boxes.
                case EnumStyle.ColorCycle:
                    {
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);

                        foreach (RadioButton radioButtonItem in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                        {
                            if (Convert.ToInt32(radioButtonItem.Uid) == (Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode ? 0 : 1))
                            {
                                radioButtonItem.IsChecked = true;

                                // Three check boxes consume Color[0] to Color[2].
                                foreach (CheckBox checkBoxItem in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                                {
                                    byte tempColorR = (byte)Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Color[i].ColorR;
                                    byte tempColorG = (byte)Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Color[i].ColorG;
                                    byte tempColorB = (byte)Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Color[i].ColorB;

                                    checkBoxItem.Background = new SolidColorBrush(Color.FromArgb(255, (byte)tempColorR, (byte)tempColorG, (byte)tempColorB));
                                    checkBoxItem.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    i++;
                                }

                                break;
                            }
                        }

                        // Same speed-index matching as Breath.
                        foreach (RadioButton radioButtonItem in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                        {
                            if (Convert.ToInt32(radioButtonItem.Uid) == Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                            {
                                radioButtonItem.IsChecked = true;
                            }
                        }

                        break;
                    }
                // Wave shows speed, the left/right direction pair and five colour check boxes,
                // matching its five stored colours.
                case EnumStyle.Wave:
                    {
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color5);


                        foreach (RadioButton radioButtonItem in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                        {
                            if (Convert.ToInt32(radioButtonItem.Uid) == (Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode ? 0 : 1))
                            {
                                radioButtonItem.IsChecked = true;

                                // Five check boxes consume Color[0] to Color[4].
                                foreach (CheckBox checkBoxItem in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                                {
                                    byte tempColorR = (byte)Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Color[i].ColorR;
                                    byte tempColorG = (byte)Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Color[i].ColorG;
                                    byte tempColorB = (byte)Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Color[i].ColorB;

                                    checkBoxItem.Background = new SolidColorBrush(Color.FromArgb(255, (byte)tempColorR, (byte)tempColorG, (byte)tempColorB));
                                    checkBoxItem.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    i++;
                                }

                                break;
                            }
                        }

                        foreach (RadioButton radioButtonItem in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                        {
                            if (Convert.ToInt32(radioButtonItem.Uid) == Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                            {
                                radioButtonItem.IsChecked = true;
                            }
                        }

                        // Checks the direction radio whose Uid equals the stored direction code
                        // (default 3 for Wave).
                        foreach (RadioButton radioButtonItem in MainData.main_window.WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())
                        {
                            if (Convert.ToInt32(radioButtonItem.Uid) == Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Direction)
                            {
                                radioButtonItem.IsChecked = true;
                            }
                        }

                        break;
                    }
                // Dance has no user colours: the colour heading is collapsed and the random-colour
                // canvas is shown instead.
                case EnumStyle.Dance:
                    {
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        // Collapsed, unlike the Hidden used elsewhere, so the heading takes no
                        // layout space.
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Visible;

                        // Only the speed radios are restored for Dance.
                        foreach (RadioButton radioButtonItem in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                        {
                            if (Convert.ToInt32(radioButtonItem.Uid) == Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                            {
                                radioButtonItem.IsChecked = true;
                            }
                        }

                        break;
                    }
                // Wheel shows speed, the clockwise/counterclockwise pair and three colour check
                // boxes.
                case EnumStyle.Wheel:
                    {
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);

                        foreach (RadioButton radioButtonItem in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                        {
                            if (Convert.ToInt32(radioButtonItem.Uid) == (Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode ? 0 : 1))
                            {
                                radioButtonItem.IsChecked = true;

                                // Three check boxes consume Color[0] to Color[2].
                                foreach (CheckBox checkBoxItem in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                                {
                                    byte tempColorR = (byte)Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Color[i].ColorR;
                                    byte tempColorG = (byte)Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Color[i].ColorG;
                                    byte tempColorB = (byte)Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Color[i].ColorB;

                                    checkBoxItem.Background = new SolidColorBrush(Color.FromArgb(255, (byte)tempColorR, (byte)tempColorG, (byte)tempColorB));
                                    checkBoxItem.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    i++;
                                }

                                break;
                            }
                        }

                        foreach (RadioButton radioButtonItem in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                        {
                            if (Convert.ToInt32(radioButtonItem.Uid) == Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                            {
                                radioButtonItem.IsChecked = true;
                            }
                        }

                        // The stored Wheel direction defaults to 4, so the radio with that Uid is
                        // checked on first load.
                        foreach (RadioButton radioButtonItem in MainData.main_window.WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())
                        {
                            if (Convert.ToInt32(radioButtonItem.Uid) == Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Direction)
                            {
                                radioButtonItem.IsChecked = true;
                            }
                        }

                        break;
                    }
                // BouncyBall puts the random-ball image instead of the rainbow ball between the
                // two mode radios, and shows one colour check box.
                case EnumStyle.BouncyBall:
                    {
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RandomBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        foreach (RadioButton radioButtonItem in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                        {
                            if (Convert.ToInt32(radioButtonItem.Uid) == (Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode ? 0 : 1))
                            {
                                radioButtonItem.IsChecked = true;

                                // One check box consumes Color[0].
                                foreach (CheckBox checkBoxItem in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                                {
                                    byte tempColorR = (byte)Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Color[i].ColorR;
                                    byte tempColorG = (byte)Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Color[i].ColorG;
                                    byte tempColorB = (byte)Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Color[i].ColorB;

                                    checkBoxItem.Background = new SolidColorBrush(Color.FromArgb(255, (byte)tempColorR, (byte)tempColorG, (byte)tempColorB));
                                    checkBoxItem.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    i++;
                                }

                                break;
                            }
                        }

                        break;
                    }
                // Customize only shows the introduction panel. Its own controls appear after
                // LoadPerKey_Advanced_Style_UI_Default runs.
                case EnumStyle.Customize:
                    {
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
                        MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Visible;
                        break;
                    }
            }
        }
        /// <summary>
        /// Shows the advanced Customize controls for the template selected in ComboBox_Style, then
        /// applies that template to any selected zones through SyncSettingtoUI. The combo box
        /// drives the choice: its SelectedIndex is written into Cust_StyleSelectedIndex before
        /// anything is read.
        /// </summary>
        public void LoadPerKey_Advanced_Style_UI_Default()
        {
            // Returns for a profile index of 0 or below; the index minus one selects the profile
            // slot.
            if (MainData.main_window.CurrentProfileIndex <= 0)
            {
                return;
            }

            // Reverses the basic layout: the device heading hides and the Customize title, style
            // label and combo box appear.
            MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Hidden;

            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Visible;
            MainData.main_window.tbxLEDStyle.Visibility = Visibility.Visible;
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Visible;

            // Swaps the two settings grids, opposite to the basic loader.
            MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Hidden;
            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Visible;
            // Moves the advanced grid up 123 units with a negative top margin.
            MainData.main_window.grid_PerKeySetting_Advanced.Margin = new Thickness(0, -123, 0, 0);

            MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Hidden;
            // Shows the selection tool grid that holds the Select and MagicBar radios the canvas
            // handler reads.
            MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Visible;

            // The wave mode, direction and centre canvases start hidden; none of the cases below
            // shows the mode or centre canvases.
            MainData.main_window.Canvas_PerKey_Advanced_WaveMode.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_PerKey_Advanced_WaveDirection.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_PerKey_Advanced_Center.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Visible;

            // The colour heading starts visible; Off hides it, and the trigger and background
            // headings stay hidden throughout.
            MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Visible;
            MainData.main_window.TextBlock_ColorSetting_Advanced_TriggerColor.Visibility = Visibility.Hidden;
            MainData.main_window.TextBlock_ColorSetting_Advanced_BackgroundColor.Visibility = Visibility.Hidden;

            // The random-colour canvas is shown only for Dance.
            MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Hidden;
            // Same Color1 margin as the basic loader.
            MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);

            // Speed, wavelength and direction groups start hidden; each case shows what its
            // template needs.
            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_Direction_Advanced.Visibility = Visibility.Hidden;

            // Swaps this control from the basic style list to the zone layout used for selection.
            scrollViewer_PerKey_Basic.Visibility = Visibility.Hidden;
            Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Visible;

            // Both colour panels are cleared so the shared check boxes can be re-parented into
            // WrapPanel_ColorSetting_Advanced.
            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

            // Looks up the part by CurrentPartIndex's MainDevice. FindIndex returns the first
            // match, so this equals CurrentPartIndex unless an earlier part item has the same
            // MainDevice.
            int DeviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice);
            // Reads the StyleData position saved by the basic loader. It must point at the
            // Customize entry for Device_Customized_Setting to hold the lists built in
            // List_DevcieProfile_Init.
            int DeviceStyleIndex = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleSelectIndex;

            // The combo box's SelectedIndex becomes the active template. A SelectedIndex of -1,
            // meaning nothing is selected, makes the List_StyleItem lookup below throw.
            Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.Cust_StyleSelectedIndex = MainData.main_window.ComboBox_Style.SelectedIndex;
            Device_Customized_Setting Temp_Device_Customized_Setting = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting;
            // Template position used for every read below.
            int Temp_Cust_StyleSelectIndex = Temp_Device_Customized_Setting.Cust_StyleSelectedIndex;
            // Counter pairing the n-th check box with ColorBall_RGB[n-1].
            int i = 0;

            switch (Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].Style)
            {
                // Off hides the colour heading and adds no controls.
                case EnumStyle.Off:
                    {
                        MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Hidden;
                        break;
                    }
                case EnumStyle.Steady:
                    {
                        // Steady: one check box for the template's single colour.
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        foreach (CheckBox checkBoxItem in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            byte tempColorR = (byte)Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorR;
                            byte tempColorG = (byte)Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorG;
                            byte tempColorB = (byte)Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorB;
                            bool tempTogglebutton = Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ToggleButton;
                            // A toggled-off colour is drawn at alpha 38 of 255 with the disabled
                            // style, so it stays visible but marked inactive.
                            checkBoxItem.Background = new SolidColorBrush(Color.FromArgb(tempTogglebutton ? (byte)255 : (byte)38, (byte)tempColorR, (byte)tempColorG, (byte)tempColorB));
                            checkBoxItem.Style = this.TryFindResource(tempTogglebutton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                            i++;
                        }
                        break;
                    }
                // Breath: the speed slider plus four check boxes for its four template colours.
                case EnumStyle.Breath:
                    {
                        MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);

                        foreach (CheckBox checkBoxItem in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            byte tempColorR = (byte)Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorR;
                            byte tempColorG = (byte)Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorG;
                            byte tempColorB = (byte)Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorB;
                            bool tempTogglebutton = Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ToggleButton;
                            checkBoxItem.Background = new SolidColorBrush(Color.FromArgb(tempTogglebutton ? (byte)255 : (byte)38, (byte)tempColorR, (byte)tempColorG, (byte)tempColorB));
                            checkBoxItem.Style = this.TryFindResource(tempTogglebutton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                            i++;
                        }

                        // Slider labels and range are set per style: 1 to 15 for Breath and
                        // ColorCycle, 1 to 10 for Wave, 1 to 5 for Dance.
                        MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                        MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";

                        // Set_FeedBack_CurValue runs before the new range and value are applied;
                        // every case keeps this order.
                        MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                        // The inner Slider's Minimum and Maximum are set before the value is
                        // written. A WPF Slider coerces its Value into the current range.
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                        // The template speed is truncated to int for the slider, so 3.5 shows as
                        // 3.
                        MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)(Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].LightSpeed));
                        break;
                    }
                // ColorCycle: seven check boxes for the seven template colours, plus speed.
                case EnumStyle.ColorCycle:
                    {
                        MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color5);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color6);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color7);

                        // Seven check boxes consume ColorBall_RGB[0] to [6]; the template must
                        // hold at least seven balls.
                        foreach (CheckBox checkBoxItem in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            byte tempColorR = (byte)Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorR;
                            byte tempColorG = (byte)Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorG;
                            byte tempColorB = (byte)Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorB;
                            bool tempTogglebutton = Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ToggleButton;
                            checkBoxItem.Background = new SolidColorBrush(Color.FromArgb(tempTogglebutton ? (byte)255 : (byte)38, (byte)tempColorR, (byte)tempColorG, (byte)tempColorB));
                            checkBoxItem.Style = this.TryFindResource(tempTogglebutton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                            i++;
                        }

                        MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                        MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";

                        MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                        MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)(Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].LightSpeed));
                        break;
                    }
                // Wave adds the wavelength and direction controls on top of speed and seven
                // colours.
                case EnumStyle.Wave:
                    {
                        MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Direction_Advanced.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color5);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color6);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color7);

                        foreach (CheckBox checkBoxItem in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            byte tempColorR = (byte)Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorR;
                            byte tempColorG = (byte)Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorG;
                            byte tempColorB = (byte)Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorB;
                            bool tempTogglebutton = Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ToggleButton;
                            checkBoxItem.Background = new SolidColorBrush(Color.FromArgb(tempTogglebutton ? (byte)255 : (byte)38, (byte)tempColorR, (byte)tempColorG, (byte)tempColorB));
                            checkBoxItem.Style = this.TryFindResource(tempTogglebutton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                            i++;
                        }

                        MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                        MainData.main_window.TextBlock_LightSpeed_Max.Text = "10s";

                        MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                        // Wave uses a shorter speed range, 1 to 10, so a stored speed above 10 is
                        // clamped by the slider.
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 10;
                        MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)(Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].LightSpeed));
                        MainData.main_window.Slider_WaveLenth_Advanced.Set_FeedBack_CurValue(13);
                        MainData.main_window.Slider_WaveLenth_Advanced._slider.Minimum = 1;
                        MainData.main_window.Slider_WaveLenth_Advanced._slider.Maximum = 15;
                        // The wavelength slider works in tenths: a stored WaveLenth of 1 sets 10,
                        // and 1.25 gives 12.5, which Convert.ToInt32 rounds to the even 12.
                        MainData.main_window.Slider_WaveLenth_Advanced.SetFeedBackValue(Convert.ToInt32(Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].WaveLenth * 10));

                        foreach (RadioButton radioButtonItem in MainData.main_window.WrapPanel_Direction_Advanced.Children.OfType<RadioButton>())
                        {
                            // Exactly the radio whose Uid equals WaveDirection ends up checked;
                            // the others are unchecked explicitly.
                            radioButtonItem.IsChecked = Convert.ToInt32(radioButtonItem.Uid) == Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].WaveDirection;
                        }
                        break;
                    }
                // Dance replaces the colour canvas with the random-colour canvas and shows only a
                // speed slider from 1 to 5.
                case EnumStyle.Dance:
                    {
                        MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Hidden;
                        MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                        MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                        MainData.main_window.TextBlock_LightSpeed_Max.Text = "5s";
                        MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 5;
                        MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)(Temp_Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].LightSpeed));
                        break;
                    }
            }

            // Applies the newly selected template to zones whose isKeySelected is set. During a
            // magic-wand pass it does nothing.
            SyncSettingtoUI();
        }

        #region Per-key customized set 拖曳滑鼠左鍵選取範圍[S]

        /// <summary>
        /// Starts a selection according to the mode radio checked in WrapPanel_PerKey_Select.
        /// Select begins a rubber-band or Ctrl-click selection. MagicBar selects every zone whose
        /// settings equal the clicked zone's. Any other checked radio does nothing.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            foreach (var item in MainData.main_window.WrapPanel_PerKey_Select.Children.OfType<RadioButton>())
            {
                if (item.IsChecked.Value)
                {
                    switch (item.Name)
                    {
                        // Select mode marks the zones under the click, adding to the current
                        // selection when Ctrl is held.
                        case "RadioButton_PerKey_Advanced_Select":
                            {
                                //按一般left mouse
                                bPerKey_LB_Pressed = true;

                                // Both tempUI_Cust and the long profile path lead to the same
                                // List_KeySetting list, so a flag written through one is seen
                                // through the other.
                                int DeviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
                                int DeviceStyleIndex = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleSelectIndex;
                                Device_Customized_Setting tempUI_Cust = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting;
                                int Temp_Cust_StyleSelectIndex = tempUI_Cust.Cust_StyleSelectedIndex;

                                //取消所有選中的狀態
                                if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                                {
                                    // Without Ctrl every zone is deselected first, so a plain
                                    // click starts a fresh selection.
                                    for (int index = 0; index < List_24Zone_Path.Count; index++)
                                    {
                                        List_24Zone_Path[index].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                        List_24Zone_Path[index].StrokeThickness = 0;
                                        List_24Zone_Selected_Rect[index].StrokeThickness = 0;
                                        Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].isKeySelected = false;
                                    }
                                }

                                // Start and end coincide, so the first rectangle has zero size and
                                // acts as a point test at the click.
                                Point_Key_Start = e.GetPosition(PerKey_LayoutRoot_US);
                                Point_Key_End = e.GetPosition(PerKey_LayoutRoot_US);

                                // Creates or moves the rubber-band border to the click point.
                                DrawSelectBorder(Point_Key_Start, Point_Key_End);

                                Rect rubberBandSelectedRect = new Rect(Point_Key_Start, Point_Key_End);

                                // Hides the hover mask that the mouse-move handler shows.
                                RadioButton_US_OverStyleMask.Visibility = Visibility.Hidden;

                                for (int index = 0; index < List_24Zone_Path.Count; index++)
                                {
                                    var item2 = List_24Zone_Path[index];
                                    // Hit box from the path's margin and size. The paths must be
                                    // positioned by Margin, in the coordinates that
                                    // PerKey_LayoutRoot_US reports, for this box to match what is
                                    // drawn.
                                    Rect tempRect = new Rect(item2.Margin.Left, item2.Margin.Top, item2.Width, item2.Height);

                                    if (tempRect.IntersectsWith(rubberBandSelectedRect))
                                    {
                                        // A zone already selected at this point can only come from
                                        // a click with Ctrl held, since a plain click cleared
                                        // every flag above; such a zone is toggled off.
                                        if (tempUI_Cust.List_KeySetting[index].isKeySelected) //if: 之前已經選到這個Key
                                        {
                                            List_24Zone_Path[index].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                            List_24Zone_Path[index].StrokeThickness = 0;
                                            List_24Zone_Selected_Rect[index].StrokeThickness = 0;
                                            Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].isKeySelected = false;
                                            // Clearing the drag flag makes the next mouse moves
                                            // hover instead of extending a drag, and makes the
                                            // button-up skip the send. Deselecting a zone this way
                                            // writes nothing to the device.
                                            bPerKey_LB_Pressed = false;
                                        }
                                        else
                                        {
                                            // A black stroke on the path and a 3-unit highlight
                                            // mark the zone as selected.
                                            List_24Zone_Path[index].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                            List_24Zone_Selected_Rect[index].StrokeThickness = 3;
                                            Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].isKeySelected = true;
                                        }
                                    }
                                    else
                                    {
                                        // Zones outside the click stay selected only while Ctrl is
                                        // held.
                                        if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                                        {
                                            List_24Zone_Path[index].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                            List_24Zone_Path[index].StrokeThickness = 0;
                                            List_24Zone_Selected_Rect[index].StrokeThickness = 0;
                                            Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].isKeySelected = false;
                                        }
                                    }
                                }
                                break;
                            }
                        // Magic wand: find the clicked zone, load its settings into the matching
                        // template and combo box, then select every zone with identical settings.
                        case "RadioButton_PerKey_Advanced_MagicBar":
                            {
                                // Set for the whole pass so that SyncSettingtoUI, reached through
                                // LoadPerKey_Advanced_Style_UI_Default, does not copy the template
                                // back onto zones still flagged from an earlier selection.
                                MainData.main_window.bMagicWandProcess = true;

                                //Step 1 : Load 現在設定與新設定狀態
                                int DeviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
                                int DeviceStyleIndex = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleSelectIndex;
                                Device_Customized_Setting tempUI_Cust = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting;
                                int Temp_Cust_StyleSelectIndex = tempUI_Cust.Cust_StyleSelectedIndex;
                                // Same list as the profile's List_KeySetting, so selection flags
                                // written through the long path are visible here.
                                List<Class_KeySetting> tempRead_UI_Cust_List = tempUI_Cust.List_KeySetting;

                                //Step 2 : 開始選取
                                Point_Key_Start = e.GetPosition(PerKey_LayoutRoot_US);
                                Point_Key_End = e.GetPosition(PerKey_LayoutRoot_US);
                                DrawSelectBorder(Point_Key_Start, Point_Key_End);
                                // A zero-size rectangle at the click, so the first path whose box
                                // contains the point wins.
                                Rect rubberBandSelectedRect = new Rect(Point_Key_Start, Point_Key_End);

                                RadioButton_US_OverStyleMask.Visibility = Visibility.Hidden;

                                // Scans the zones in order and stops at the first hit.
                                for (int index = 0; index < List_24Zone_Path.Count; index++)
                                {
                                    var item2 = List_24Zone_Path[index];
                                    Rect tempRect = new Rect(item2.Margin.Left, item2.Margin.Top, item2.Width, item2.Height);

                                    if (tempRect.IntersectsWith(rubberBandSelectedRect))
                                    {
                                        // Copies the clicked zone's settings into the template for
                                        // its style and points both Cust_StyleSelectedIndex and
                                        // ComboBox_Style at that template. The fixed indexes 0 to
                                        // 4 expect List_StyleItem to list Off, Steady, Breath,
                                        // ColorCycle and Wave in that order.
                                        switch (tempRead_UI_Cust_List[index].LEDStyle)
                                        {
                                            case EnumStyle.Off:
                                                {
                                                    // Off has no colours or speed to copy.
                                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.Cust_StyleSelectedIndex = 0;
                                                    MainData.main_window.ComboBox_Style.SelectedIndex = 0;
                                                    break;
                                                }
                                            case EnumStyle.Steady:
                                                {
                                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.Cust_StyleSelectedIndex = 1;
                                                    MainData.main_window.ComboBox_Style.SelectedIndex = 1;
                                                    // Re-reads the index just written, so the copy
                                                    // targets the Steady template.
                                                    Temp_Cust_StyleSelectIndex = tempUI_Cust.Cust_StyleSelectedIndex;
                                                    // Copies as many colours as the template holds (one
                                                    // for Steady) from the clicked zone's seven colour
                                                    // balls.
                                                    for (int i = 0; i < tempUI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB.Count; i++)
                                                    {
                                                        byte tempColorR = (byte)tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorR;
                                                        byte tempColorG = (byte)tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorG;
                                                        byte tempColorB = (byte)tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorB;
                                                        bool tempTogglebutton = tempRead_UI_Cust_List[index].ColorBall_RGB[i].ToggleButton;
                                                        Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorR = tempColorR;
                                                        Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorG = tempColorG;
                                                        Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorB = tempColorB;
                                                        Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ToggleButton = tempTogglebutton;
                                                    }
                                                    break;
                                                }
                                            case EnumStyle.Breath:
                                                {
                                                    // Breath copies four colours plus speed.
                                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.Cust_StyleSelectedIndex = 2;
                                                    MainData.main_window.ComboBox_Style.SelectedIndex = 2;
                                                    Temp_Cust_StyleSelectIndex = tempUI_Cust.Cust_StyleSelectedIndex;

                                                    for (int i = 0; i < tempUI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB.Count; i++)
                                                    {
                                                        byte tempColorR = (byte)tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorR;
                                                        byte tempColorG = (byte)tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorG;
                                                        byte tempColorB = (byte)tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorB;
                                                        bool tempTogglebutton = tempRead_UI_Cust_List[index].ColorBall_RGB[i].ToggleButton;
                                                        Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorR = tempColorR;
                                                        Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorG = tempColorG;
                                                        Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorB = tempColorB;
                                                        Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ToggleButton = tempTogglebutton;
                                                    }

                                                    // Besides colours, only speed is copied; the centre
                                                    // and wave fields do not apply to Breath.
                                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].LightSpeed = tempRead_UI_Cust_List[index].LightSpeed;

                                                    break;
                                                }
                                            case EnumStyle.ColorCycle:
                                                {
                                                    // ColorCycle copies seven colours and speed.
                                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.Cust_StyleSelectedIndex = 3;
                                                    MainData.main_window.ComboBox_Style.SelectedIndex = 3;
                                                    Temp_Cust_StyleSelectIndex = tempUI_Cust.Cust_StyleSelectedIndex;

                                                    for (int i = 0; i < tempUI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB.Count; i++)
                                                    {
                                                        byte tempColorR = (byte)tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorR;
                                                        byte tempColorG = (byte)tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorG;
                                                        byte tempColorB = (byte)tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorB;
                                                        bool tempTogglebutton = tempRead_UI_Cust_List[index].ColorBall_RGB[i].ToggleButton;
                                                        Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorR = tempColorR;
                                                        Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorG = tempColorG;
                                                        Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorB = tempColorB;
                                                        Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ToggleButton = tempTogglebutton;
                                                    }

                                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].LightSpeed = tempRead_UI_Cust_List[index].LightSpeed;

                                                    break;
                                                }
                                            case EnumStyle.Wave:
                                                {
                                                    // Wave copies seven colours, speed, wavelength, mode
                                                    // and direction. The zone's centre is not part of
                                                    // the template.
                                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.Cust_StyleSelectedIndex = 4;
                                                    MainData.main_window.ComboBox_Style.SelectedIndex = 4;
                                                    Temp_Cust_StyleSelectIndex = tempUI_Cust.Cust_StyleSelectedIndex;

                                                    for (int i = 0; i < tempUI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB.Count; i++)
                                                    {
                                                        byte tempColorR = (byte)tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorR;
                                                        byte tempColorG = (byte)tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorG;
                                                        byte tempColorB = (byte)tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorB;
                                                        bool tempTogglebutton = tempRead_UI_Cust_List[index].ColorBall_RGB[i].ToggleButton;
                                                        Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorR = tempColorR;
                                                        Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorG = tempColorG;
                                                        Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorB = tempColorB;
                                                        Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ToggleButton = tempTogglebutton;
                                                    }

                                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].LightSpeed = tempRead_UI_Cust_List[index].LightSpeed;
                                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].WaveLenth = tempRead_UI_Cust_List[index].WaveLenth;
                                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].WaveMode = tempRead_UI_Cust_List[index].WaveMode;
                                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].WaveDirection = tempRead_UI_Cust_List[index].WaveDirection;

                                                    break;
                                                }
                                            case EnumStyle.Dance:
                                                {
                                                    // Dance's index comes from the enum value instead of
                                                    // a literal, and only speed is copied.
                                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.Cust_StyleSelectedIndex = (byte)Class_24Zone.Enum_ComboBox_LED_Style.Dance;
                                                    MainData.main_window.ComboBox_Style.SelectedIndex = (byte)Class_24Zone.Enum_ComboBox_LED_Style.Dance;
                                                    Temp_Cust_StyleSelectIndex = tempUI_Cust.Cust_StyleSelectedIndex;
                                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_StyleItem[Temp_Cust_StyleSelectIndex].LightSpeed = tempRead_UI_Cust_List[index].LightSpeed;
                                                    break;
                                                }
                                        }

                                        //load current settings to UI
                                        LoadPerKey_Advanced_Style_UI_Default();
                                        // Re-read after LoadPerKey_Advanced_Style_UI_Default,
                                        // which overwrote Cust_StyleSelectedIndex with the combo
                                        // box's SelectedIndex. The colour counts compared below
                                        // depend on this index.
                                        tempUI_Cust = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting;
                                        Temp_Cust_StyleSelectIndex = tempUI_Cust.Cust_StyleSelectedIndex;

                                        //save the "same key setting" information into struct list
                                        for (int index_cmp = 0; index_cmp < tempRead_UI_Cust_List.Count; index_cmp++)
                                        {
                                            //add the key setting 
                                            bool boolCMP = true;
                                            //先比style
                                            if (tempRead_UI_Cust_List[index_cmp].LEDStyle != tempRead_UI_Cust_List[index].LEDStyle)
                                            {
                                                // A different style rules the zone out at once and
                                                // clears its selection.
                                                boolCMP = false;
                                                List_24Zone_Path[index_cmp].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                                List_24Zone_Path[index_cmp].StrokeThickness = 0;
                                                List_24Zone_Selected_Rect[index_cmp].StrokeThickness = 0;
                                                Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index_cmp].isKeySelected = false;
                                            }
                                            else
                                            {
                                                //比細項方式
                                                switch (tempRead_UI_Cust_List[index_cmp].LEDStyle)
                                                {
                                                    // Off zones match each other on style alone.
                                                    case EnumStyle.Off:
                                                        {
                                                            break;
                                                        }
                                                    case EnumStyle.Steady:
                                                        {
                                                            // Steady compares only as many balls as the template
                                                            // holds (one), so differences in the other six balls
                                                            // are ignored.
                                                            for (int i = 0; i < tempUI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB.Count; i++)
                                                            {
                                                                if (tempRead_UI_Cust_List[index_cmp].ColorBall_RGB[i].ColorR != tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorR ||
                                                                    tempRead_UI_Cust_List[index_cmp].ColorBall_RGB[i].ColorG != tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorG ||
                                                                    tempRead_UI_Cust_List[index_cmp].ColorBall_RGB[i].ColorB != tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorB ||
                                                                    tempRead_UI_Cust_List[index_cmp].ColorBall_RGB[i].ToggleButton != tempRead_UI_Cust_List[index].ColorBall_RGB[i].ToggleButton)
                                                                {
                                                                    boolCMP = false;
                                                                    break;
                                                                }
                                                            }
                                                            break;
                                                        }
                                                    case EnumStyle.Breath:
                                                        {
                                                            // Breath needs equal speed first, then the first
                                                            // four colours with their toggles.
                                                            if (tempRead_UI_Cust_List[index_cmp].LightSpeed != tempRead_UI_Cust_List[index].LightSpeed)
                                                            {
                                                                boolCMP = false;
                                                                break;
                                                            }
                                                            else
                                                            {
                                                                for (int i = 0; i < tempUI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB.Count; i++)
                                                                {
                                                                    if (tempRead_UI_Cust_List[index_cmp].ColorBall_RGB[i].ColorR != tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorR ||
                                                                        tempRead_UI_Cust_List[index_cmp].ColorBall_RGB[i].ColorG != tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorG ||
                                                                        tempRead_UI_Cust_List[index_cmp].ColorBall_RGB[i].ColorB != tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorB ||
                                                                        tempRead_UI_Cust_List[index_cmp].ColorBall_RGB[i].ToggleButton != tempRead_UI_Cust_List[index].ColorBall_RGB[i].ToggleButton)
                                                                    {
                                                                        boolCMP = false;
                                                                        break;
                                                                    }
                                                                }
                                                            }

                                                            break;
                                                        }
                                                    case EnumStyle.ColorCycle:
                                                        {
                                                            // ColorCycle compares speed and then all seven
                                                            // colours.
                                                            if (tempRead_UI_Cust_List[index_cmp].LightSpeed != tempRead_UI_Cust_List[index].LightSpeed)
                                                            {
                                                                boolCMP = false;
                                                                break;
                                                            }
                                                            else
                                                            {
                                                                for (int i = 0; i < tempUI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB.Count; i++)
                                                                {
                                                                    if (tempRead_UI_Cust_List[index_cmp].ColorBall_RGB[i].ColorR != tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorR ||
                                                                        tempRead_UI_Cust_List[index_cmp].ColorBall_RGB[i].ColorG != tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorG ||
                                                                        tempRead_UI_Cust_List[index_cmp].ColorBall_RGB[i].ColorB != tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorB ||
                                                                        tempRead_UI_Cust_List[index_cmp].ColorBall_RGB[i].ToggleButton != tempRead_UI_Cust_List[index].ColorBall_RGB[i].ToggleButton)
                                                                    {
                                                                        boolCMP = false;
                                                                        break;
                                                                    }
                                                                }
                                                            }

                                                            break;
                                                        }
                                                    case EnumStyle.Wave:
                                                        {
                                                            // Wave also compares centre X/Y, wavelength, mode
                                                            // and direction before the seven colours. The double
                                                            // values are compared exactly.
                                                            if (tempRead_UI_Cust_List[index_cmp].LightSpeed != tempRead_UI_Cust_List[index].LightSpeed ||
                                                                tempRead_UI_Cust_List[index_cmp].Center_X != tempRead_UI_Cust_List[index].Center_X ||
                                                                tempRead_UI_Cust_List[index_cmp].Center_Y != tempRead_UI_Cust_List[index].Center_Y ||
                                                                tempRead_UI_Cust_List[index_cmp].WaveLenth != tempRead_UI_Cust_List[index].WaveLenth ||
                                                                tempRead_UI_Cust_List[index_cmp].WaveMode != tempRead_UI_Cust_List[index].WaveMode ||
                                                                tempRead_UI_Cust_List[index_cmp].WaveDirection != tempRead_UI_Cust_List[index].WaveDirection)
                                                            {
                                                                boolCMP = false;
                                                                break;
                                                            }
                                                            else
                                                            {
                                                                for (int i = 0; i < tempUI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB.Count; i++)
                                                                {
                                                                    if (tempRead_UI_Cust_List[index_cmp].ColorBall_RGB[i].ColorR != tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorR ||
                                                                        tempRead_UI_Cust_List[index_cmp].ColorBall_RGB[i].ColorG != tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorG ||
                                                                        tempRead_UI_Cust_List[index_cmp].ColorBall_RGB[i].ColorB != tempRead_UI_Cust_List[index].ColorBall_RGB[i].ColorB ||
                                                                        tempRead_UI_Cust_List[index_cmp].ColorBall_RGB[i].ToggleButton != tempRead_UI_Cust_List[index].ColorBall_RGB[i].ToggleButton)
                                                                    {
                                                                        boolCMP = false;
                                                                        break;
                                                                    }
                                                                }
                                                            }

                                                            break;
                                                        }
                                                    case EnumStyle.Dance:
                                                        {
                                                            // Dance compares speed only.
                                                            if (tempRead_UI_Cust_List[index_cmp].LightSpeed != tempRead_UI_Cust_List[index].LightSpeed)
                                                            {
                                                                boolCMP = false;
                                                                break;
                                                            }

                                                            break;
                                                        }
                                                }


                                                //像素整體大小狀態一致
                                                if (boolCMP)
                                                {
                                                    // Matching zones, the clicked one included, are
                                                    // marked selected and the others cleared, so the
                                                    // result replaces any earlier selection whether or
                                                    // not Ctrl is held.
                                                    List_24Zone_Path[index_cmp].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                                    List_24Zone_Selected_Rect[index_cmp].StrokeThickness = 3;
                                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index_cmp].isKeySelected = true;
                                                }
                                                else
                                                {
                                                    List_24Zone_Path[index_cmp].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                                    List_24Zone_Path[index_cmp].StrokeThickness = 0;
                                                    List_24Zone_Selected_Rect[index_cmp].StrokeThickness = 0;
                                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index_cmp].isKeySelected = false;
                                                }
                                            }
                                        }

                                        // Only the first hit zone is processed.
                                        break;
                                    }

                                    // Reached on the last zone only when no zone was hit, because
                                    // a hit breaks out first. The whole selection is then cleared.
                                    if (index == List_24Zone_Path.Count - 1)
                                    {
                                        for (int index_cmp = 0; index_cmp < List_24Zone_Path.Count; index_cmp++)
                                        {
                                            List_24Zone_Path[index_cmp].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                            List_24Zone_Path[index_cmp].StrokeThickness = 0;
                                            List_24Zone_Selected_Rect[index_cmp].StrokeThickness = 0;
                                            Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index_cmp].isKeySelected = false;
                                        }
                                    }
                                }
                                // Reset before returning. The magic wand does not set
                                // bPerKey_LB_Pressed, so the button-up handler returns early
                                // unless the flag was already set.
                                MainData.main_window.bMagicWandProcess = false;
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
            }

        }
        /// <summary>
        /// Ends a selection by removing the rubber band. After a drag in Select mode, it applies
        /// the current template to the selection and sends the effect once, provided at least one
        /// zone is selected.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Border_SelectedArea != null)
            {
                // Removed on every release, including magic-wand clicks and the zero-size border
                // left by hovering.
                Canvas_PerKey_SelectScope.Children.Remove(Border_SelectedArea);
                Border_SelectedArea = null;
            }

            // Without an active drag, the handler stops after removing the border.
            if (bPerKey_LB_Pressed)
            {
                bPerKey_LB_Pressed = false;
            }
            else
            {
                return;
            }

            int DeviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
            int DeviceStyleIndex = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleSelectIndex;
            Device_Customized_Setting tempUI_Cust = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting;

            // The loop only checks whether any zone is selected; the actual work runs once for all
            // of them.
            for (int index = 0; index < tempUI_Cust.List_KeySetting.Count; index++)
            {
                if (tempUI_Cust.List_KeySetting[index].isKeySelected)
                {
                    // Order matters: SyncSettingtoUI must write the template into the selected
                    // zones before Device_SetEffect reads List_KeySetting.
                    MainData.main_window.PerKey_UI_Lock();
                    SyncSettingtoUI();
                    Device_SetEffect();
                    break;
                }
            }
        }
        /// <summary>
        /// During a drag, recomputes the selection from the rubber band. Otherwise it shows a hover
        /// mask over the unselected zone under the pointer. Profile data is read on every move, so
        /// List_DevcieProfile_Init must have run before the pointer enters the canvas.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseMove(object sender, MouseEventArgs e)
        {
            int DeviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
            int DeviceStyleIndex = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleSelectIndex;
            Device_Customized_Setting tempUI_Cust = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting;

            if (bPerKey_LB_Pressed)
            {
                // Only the end point moves; the start stays at the press position.
                Point_Key_End = e.GetPosition(PerKey_LayoutRoot_US);
                DrawSelectBorder(Point_Key_Start, Point_Key_End);

                // Rect orders the corners itself, so dragging in any direction gives the same hit
                // test.
                Rect rubberBandSelectedRect = new Rect(Point_Key_Start, Point_Key_End);

                RadioButton_US_OverStyleMask.Visibility = Visibility.Hidden;

                for (int index = 0; index < List_24Zone_Path.Count; index++)
                {
                    var item2 = List_24Zone_Path[index];
                    Rect tempRect = new Rect(item2.Margin.Left, item2.Margin.Top, item2.Width, item2.Height);

                    if (tempRect.IntersectsWith(rubberBandSelectedRect))
                    {
                        // Zones touching the rectangle are selected on each move.
                        List_24Zone_Path[index].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                        List_24Zone_Selected_Rect[index].StrokeThickness = 3;
                        Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].isKeySelected = true;
                    }
                    else
                    {
                        // Zones the rectangle has left are cleared unless Ctrl is held. With Ctrl,
                        // zones the rectangle passed over stay selected even after it shrinks
                        // away.
                        if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            List_24Zone_Path[index].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                            List_24Zone_Path[index].StrokeThickness = 0;
                            List_24Zone_Selected_Rect[index].StrokeThickness = 0;
                            Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].isKeySelected = false;
                        }
                    }
                }
            }
            else
            {
                // Hover collapses the rectangle to the pointer.
                Point_Key_Start = e.GetPosition(PerKey_LayoutRoot_US);
                Point_Key_End = e.GetPosition(PerKey_LayoutRoot_US);

                // DrawSelectBorder also creates Border_SelectedArea if none exists, so hovering
                // leaves a zero-size border on the canvas until the next button-up removes it.
                DrawSelectBorder(Point_Key_Start, Point_Key_End);

                Rect rubberBandSelectedRect = new Rect(Point_Key_Start, Point_Key_End);

                // The mask is hidden first, then shown again below only if an unselected zone is
                // under the pointer.
                RadioButton_US_OverStyleMask.Visibility = Visibility.Hidden;

                for (int index = 0; index < List_24Zone_Path.Count; index++)
                {
                    var item2 = List_24Zone_Path[index];
                    Rect tempRect = new Rect(item2.Margin.Left, item2.Margin.Top, item2.Width, item2.Height);

                    // Selected zones are skipped, so their black stroke and highlight stay as set.
                    if (!tempUI_Cust.List_KeySetting[index].isKeySelected)
                    {
                        // The mask is shown only while DataCenter.bModified_PerKey_Close is false.
                        if (tempRect.IntersectsWith(rubberBandSelectedRect) && !DataCenter.bModified_PerKey_Close)
                        {
                            RadioButton_US_OverStyleMask.Visibility = Visibility.Visible;
                            // Copies the hovered path's geometry, size and margin so the mask sits
                            // exactly over it.
                            RadioButton_US_OverStyleMask.Data = item2.Data;
                            RadioButton_US_OverStyleMask.Width = item2.Width;
                            RadioButton_US_OverStyleMask.Height = item2.Height;
                            RadioButton_US_OverStyleMask.Margin = item2.Margin;
                            List_24Zone_Path[index].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                        }
                        else
                        {
                            // Unhovered, unselected zones get a zero stroke; the hovered zone
                            // keeps its thickness and only gets a white stroke.
                            List_24Zone_Path[index].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                            List_24Zone_Path[index].StrokeThickness = 0;

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Leaving the canvas during a drag is treated as a left-button release, so the selection
        /// is applied and the border removed.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseLeave(object sender, MouseEventArgs e)
        {
            if (bPerKey_LB_Pressed)
            {
                // A synthetic MouseButtonEventArgs for the left button, built from the leave
                // event's device and timestamp.
                Canvas_PerKey_SelectScope_MouseLeftButtonUp(sender, new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left));
            }
        }
        /// <summary>
        /// Positions and sizes the rubber band from two points in PerKey_LayoutRoot_US coordinates.
        /// The top-left corner is the smaller of each coordinate pair, shifted by
        /// StackPanel_PerKey_LayoutRoot's margin because the border lives on
        /// Canvas_PerKey_SelectScope. For example, start (100,40) and end (60,90) give a 40×50
        /// border at margin-left+60, margin-top+40.
        /// </summary>
        private void DrawSelectBorder(System.Windows.Point Start, System.Windows.Point End)
        {
            // The first call creates the border from the Style_Border_SelectedArea resource and
            // adds it to the canvas; later calls only move and resize it.
            if (Border_SelectedArea == null)
            {
                Border_SelectedArea = new System.Windows.Controls.Border();
                Border_SelectedArea = this.TryFindResource("Style_Border_SelectedArea") as System.Windows.Controls.Border;
                Canvas_PerKey_SelectScope.Children.Add(Border_SelectedArea);
            }
        
            // Abs keeps the width and height non-negative for drags in any direction.
            Border_SelectedArea.Width = Math.Abs(End.X - Start.X);
            Border_SelectedArea.Height = Math.Abs(End.Y - Start.Y);

            System.Windows.Thickness margin = Border_SelectedArea.Margin;

            // Uses Start.X when dragging right or not at all and End.X when dragging left; the
            // same rule picks the top edge.
            margin.Left = StackPanel_PerKey_LayoutRoot.Margin.Left + (End.X - Start.X >= 0 ? Start.X : End.X);
            margin.Top = StackPanel_PerKey_LayoutRoot.Margin.Top + (End.Y - Start.Y >= 0 ? Start.Y : End.Y);

            Border_SelectedArea.Margin = margin;
        }

        #endregion

        #region 3rd party integration animation control
        /// <summary>
        /// Selects exactly one zone on the device: clears the Selected_Key bitmask, sets bit
        /// KeyIndex, and pushes the mask with Set_SelectedKey. Each byte holds eight zones.
        /// </summary>
        public void Set_Zone_SelectedKey(int KeyIndex)
        {
            Array.Clear(Multimedia.Device_24Zone.Selected_Key, 0, Multimedia.Device_24Zone.Selected_Key.Length);

            // Byte KeyIndex / 8, bit KeyIndex % 8. KeyIndex 12 sets byte 1 to 0x10, and KeyIndex
            // 23 needs a third byte. A negative KeyIndex gives a negative byte index and throws.
            Multimedia.Device_24Zone.Selected_Key[KeyIndex >> 3] |= (byte)(1 << (KeyIndex & 7));

            // Device_SetEffect pairs every per-zone Set_KeyEffect with a preceding call to this
            // method.
            Multimedia.Device_24Zone.Set_SelectedKey();
        }
        /// <summary>
        /// Sends the current profile's selected style in two stages. The first switch sets the
        /// static Class_24Zone parameters (command, speed, colour stops, direction). The second
        /// switch chooses which zones receive them. Customize differs: it sends one effect per zone
        /// inside the first stage and skips the second.
        /// </summary>
        public void Device_SetEffect()
        {
            // Same device and style lookup as the UI code; Temp_DeviceSeting serves the reads in
            // both stages.
            int DeviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
            int DeviceStyleIndex = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleSelectIndex;
            DeviceSetting Temp_DeviceSeting = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex];

            switch (Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Style)
            {
                // Off sets only the command. The default branch below sends it to all zones with
                // whatever speed and colour values earlier sends left in Class_24Zone.
                case EnumStyle.Off:
                    {
                        Class_24Zone.LED_Effect_CMD = Class_24Zone.Enum_LED_Effect_CMD.Off;
                        break;
                    }
                case EnumStyle.Steady:
                    {
                        // Steady's colours go to list_Color, or, in RGBMode, to the nine zone
                        // lists read by the rainbow branch of the second switch.
                        Class_24Zone.LED_Effect_CMD = Class_24Zone.Enum_LED_Effect_CMD.Steady;

                        if (Temp_DeviceSeting.StyleData[DeviceStyleIndex].RGBMode)
                        {
                            Set_ColorBall_Rainbow();
                        }
                        else
                        {
                            Set_ColorBall_Normal();
                        }
                        break;
                    }
                case EnumStyle.Breath:
                    {
                        // Breath also maps its speed index through Set_LightSpeed_Value and shares
                        // Steady's handling in the second switch.
                        Class_24Zone.LED_Effect_CMD = Class_24Zone.Enum_LED_Effect_CMD.Breath;

                        if (Temp_DeviceSeting.StyleData[DeviceStyleIndex].RGBMode)
                        {
                            Set_ColorBall_Rainbow();
                        }
                        else
                        {
                            Set_ColorBall_Normal();
                        }
                        // Must run after the colour setup; both write independent static fields,
                        // and the send comes later.
                        Set_LightSpeed_Value(DeviceIndex, DeviceStyleIndex, Temp_DeviceSeting);
                        break;
                    }
                case EnumStyle.ColorCycle:
                    {
                        // ColorCycle builds colours and speed like Breath but is sent through the
                        // default branch. Even in RGBMode it therefore uses the seven-stop rainbow
                        // in list_Color rather than the zone lists.
                        Class_24Zone.LED_Effect_CMD = Class_24Zone.Enum_LED_Effect_CMD.ColorCycle;

                        if (Temp_DeviceSeting.StyleData[DeviceStyleIndex].RGBMode)
                        {
                            Set_ColorBall_Rainbow();
                        }
                        else
                        {
                            Set_ColorBall_Normal();
                        }
                        Set_LightSpeed_Value(DeviceIndex, DeviceStyleIndex, Temp_DeviceSeting);
                        break;
                    }
                case EnumStyle.Wave:
                    {
                        // Wave also needs the direction code, which sets the key centre and
                        // WaveDirection_Value.
                        Class_24Zone.LED_Effect_CMD = Class_24Zone.Enum_LED_Effect_CMD.Wave;

                        if (Temp_DeviceSeting.StyleData[DeviceStyleIndex].RGBMode)
                        {
                            Set_ColorBall_Rainbow();
                        }
                        else
                        {
                            Set_ColorBall_Normal();
                        }
                        Set_LightSpeed_Value(DeviceIndex, DeviceStyleIndex, Temp_DeviceSeting);
                        Set_Direction_Value(DeviceIndex, DeviceStyleIndex, Temp_DeviceSeting);
                        // Wavelength is fixed at 0.8 for basic Wave and is not read from the
                        // stored style.
                        Class_24Zone.WaveLenth_Value = 0.8;
                        break;
                    }
                case EnumStyle.Dance:
                    {
                        // Dance builds no colours of its own; list_Color keeps whatever earlier
                        // sends left.
                        Class_24Zone.LED_Effect_CMD = Class_24Zone.Enum_LED_Effect_CMD.Dance;
                        Set_LightSpeed_Value(DeviceIndex, DeviceStyleIndex, Temp_DeviceSeting);
                        // All zones are switched off before the default branch sends Dance to
                        // every zone.
                        Multimedia.Device_24Zone.Set_All_KeyEffect_Off();
                        break;
                    }
                case EnumStyle.Wheel:
                    {
                        // Wheel sets the wave mode and wavelength itself: 1 and 0.5 in RGBMode, 0
                        // and 0.3 otherwise.
                        Class_24Zone.LED_Effect_CMD = Class_24Zone.Enum_LED_Effect_CMD.Wheel;
                        if (Temp_DeviceSeting.StyleData[DeviceStyleIndex].RGBMode)
                        {
                            Set_ColorBall_Rainbow();
                            Class_24Zone.WaveMode_Value = 1;
                            Class_24Zone.WaveLenth_Value = 0.5;
                        }
                        else
                        {
                            Set_ColorBall_Normal();
                            Class_24Zone.WaveMode_Value = 0;
                            Class_24Zone.WaveLenth_Value = 0.3;
                        }
                        Set_LightSpeed_Value(DeviceIndex, DeviceStyleIndex, Temp_DeviceSeting);
                        Set_Direction_Value(DeviceIndex, DeviceStyleIndex, Temp_DeviceSeting);
                        break;
                    }
                case EnumStyle.BouncyBall:
                    {
                        // BouncyBall fixes speed at 1 and wavelength at 0.2. The mode picks
                        // WaveMode 1 for rainbow and 0 for the single colour.
                        Class_24Zone.LED_Effect_CMD = Class_24Zone.Enum_LED_Effect_CMD.BouncyBall;
                        if (Temp_DeviceSeting.StyleData[DeviceStyleIndex].RGBMode)
                        {
                            Set_ColorBall_Rainbow();
                            Class_24Zone.WaveMode_Value = 1;
                        }
                        else
                        {
                            Set_ColorBall_Normal();
                            Class_24Zone.WaveMode_Value = 0;
                        }
                        Class_24Zone.LightSpeed_Value = 1;
                        Class_24Zone.WaveLenth_Value = 0.2;
                        break;
                    }
                // Customize sends one Set_KeyEffect per zone, using each zone's own style,
                // parameters and colours from List_KeySetting.
                case EnumStyle.Customize:
                    {
                        Device_Customized_Setting Temp_Device_Customized_Setting = Temp_DeviceSeting.StyleData[DeviceStyleIndex].Device_Customized_Setting;
                        List<Class_KeySetting> Temp_List_KeySetting = Temp_Device_Customized_Setting.List_KeySetting;
                        int Temp_Cust_StyleSelectIndex = Temp_Device_Customized_Setting.Cust_StyleSelectedIndex;

                        // Zones are sent in List_KeySetting order.
                        for (int index = 0; index < Temp_List_KeySetting.Count; index++)
                        {
                            // i counts the colour stops inserted so far for this zone.
                            int i = 0;

                            // list_Color is rebuilt for each zone; Off and Dance zones send it
                            // empty.
                            Class_24Zone.list_Color.Clear();

                            // Parameters a zone's style does not set keep the values left by the
                            // previous zone or an earlier send; for Steady this applies to all of
                            // them.
                            switch (Temp_List_KeySetting[index].LEDStyle)
                            {
                                case EnumStyle.Off:
                                    {
                                        Class_24Zone.LED_Effect_CMD = Class_24Zone.Enum_LED_Effect_CMD.Off;
                                        break;
                                    }
                                case EnumStyle.Steady:
                                    {
                                        Class_24Zone.LED_Effect_CMD = Class_24Zone.Enum_LED_Effect_CMD.Steady;
                                        break;
                                    }
                                case EnumStyle.Breath:
                                    {
                                        Class_24Zone.LED_Effect_CMD = Class_24Zone.Enum_LED_Effect_CMD.Breath;
                                        Class_24Zone.LightSpeed_Value = Temp_List_KeySetting[index].LightSpeed;
                                        break;
                                    }
                                case EnumStyle.ColorCycle:
                                    {
                                        Class_24Zone.LED_Effect_CMD = Class_24Zone.Enum_LED_Effect_CMD.ColorCycle;
                                        Class_24Zone.LightSpeed_Value = Temp_List_KeySetting[index].LightSpeed;
                                        break;
                                    }
                                case EnumStyle.Wave:
                                    {
                                        Class_24Zone.LED_Effect_CMD = Class_24Zone.Enum_LED_Effect_CMD.Wave;
                                        Class_24Zone.LightSpeed_Value = Temp_List_KeySetting[index].LightSpeed;
                                        Class_24Zone.KeyCenter_X_Value = Temp_List_KeySetting[index].Center_X;
                                        Class_24Zone.KeyCenter_Y_Value = Temp_List_KeySetting[index].Center_Y;
                                        Class_24Zone.WaveLenth_Value = Temp_List_KeySetting[index].WaveLenth;
                                        Class_24Zone.WaveMode_Value = Temp_List_KeySetting[index].WaveMode;
                                        Class_24Zone.WaveDirection_Value = Temp_List_KeySetting[index].WaveDirection;
                                        break;
                                    }
                                case EnumStyle.Dance:
                                    {
                                        Class_24Zone.LED_Effect_CMD = Class_24Zone.Enum_LED_Effect_CMD.Dance;
                                        Class_24Zone.LightSpeed_Value = Temp_List_KeySetting[index].LightSpeed;
                                        break;
                                    }
                            }

                            // Number of colour balls in the style's template. With the defaults
                            // built in List_DevcieProfile_Init this is 1 for Steady, 4 for Breath,
                            // 7 for ColorCycle and 7 for Wave; Off and Dance stay at 0.
                            int ColorCount = default;

                            switch (Temp_List_KeySetting[index].LEDStyle)
                            {
                                case EnumStyle.Steady:
                                    {
                                        // The fixed positions 1 to 4 expect List_StyleItem to hold
                                        // Steady, Breath, ColorCycle and Wave there, in enum
                                        // order.
                                        ColorCount = Temp_Device_Customized_Setting.List_StyleItem[1].ColorBall_RGB.Count;
                                        break;
                                    }
                                case EnumStyle.Breath:
                                    {
                                        ColorCount = Temp_Device_Customized_Setting.List_StyleItem[2].ColorBall_RGB.Count;
                                        break;
                                    }
                                case EnumStyle.ColorCycle:
                                    {
                                        ColorCount = Temp_Device_Customized_Setting.List_StyleItem[3].ColorBall_RGB.Count;
                                        break;
                                    }
                                case EnumStyle.Wave:
                                    {
                                        ColorCount = Temp_Device_Customized_Setting.List_StyleItem[4].ColorBall_RGB.Count;
                                        break;
                                    }
                                case EnumStyle.Off:
                                    break;
                                case EnumStyle.Dance:
                                    break;
                            }

                            // Counts the toggled-on colours among the first ColorCount balls;
                            // these are spread over 0 to 100.
                            int tempColorCount = 0;
                            for (int j = 0; j < ColorCount; j++)
                            {
                                if (Temp_List_KeySetting[index].ColorBall_RGB[j].ToggleButton)
                                {
                                    tempColorCount++;
                                }
                            }

                            // Walks the balls and inserts each toggled-on colour as the next stop.
                            for (int IndexColorBall = 0; IndexColorBall < ColorCount; IndexColorBall++)
                            {
                                bool ToggleState = Temp_List_KeySetting[index].ColorBall_RGB[IndexColorBall].ToggleButton;

                                // Stops once every toggled-on colour is placed. With none toggled
                                // on it breaks at once, before the division by tempColorCount can
                                // run.
                                if (i >= tempColorCount)
                                {
                                    break;
                                }

                                if (ToggleState)
                                {
                                    // Position uses integer division: three enabled colours give
                                    // 100/3 = 33, so stops at 0, 33 and 66; four give 0, 25, 50
                                    // and 75.
                                    Class_24Zone.list_Color.Insert(i, new Class_24Zone.ColorBall
                                    {
                                        Position = (byte)(100 / tempColorCount * i),
                                        R = (byte)Temp_List_KeySetting[index].ColorBall_RGB[IndexColorBall].ColorR,
                                        G = (byte)Temp_List_KeySetting[index].ColorBall_RGB[IndexColorBall].ColorG,
                                        B = (byte)Temp_List_KeySetting[index].ColorBall_RGB[IndexColorBall].ColorB
                                    });
                                    i++;
                                }
                            }


                            // Closes the gradient at 100 with ball 0's colour, even if ball 0 is
                            // toggled off. With no enabled colours, this single stop is all that
                            // is sent.
                            if (ColorCount > 0)
                            {
                                Class_24Zone.list_Color.Insert(i, new Class_24Zone.ColorBall
                                {
                                    Position = 100,
                                    R = (byte)Temp_List_KeySetting[index].ColorBall_RGB[0].ColorR,
                                    G = (byte)Temp_List_KeySetting[index].ColorBall_RGB[0].ColorG,
                                    B = (byte)Temp_List_KeySetting[index].ColorBall_RGB[0].ColorB
                                });
                            }

                            // KeyIndex holds the button Uid, so Uid n drives bit n - 1; a Uid of 0
                            // would pass -1.
                            Set_Zone_SelectedKey(Convert.ToInt32(Temp_List_KeySetting[index].KeyIndex) - 1);
                            // Sends the zone's effect with the static values as they now stand.
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color);
                        }
                        break;
                    }
            }

            // Second stage: chooses the zones for the non-Customize styles.
            switch (Temp_DeviceSeting.StyleData[DeviceStyleIndex].Style)
            {
                case EnumStyle.Steady:
                case EnumStyle.Breath:
                    {
                        // Rainbow Steady/Breath gives each group of zones one fixed colour from
                        // the nine zone lists built by Set_ColorBall_Rainbow. Each zone from 0 to
                        // 23 is addressed exactly once.
                        if (Temp_DeviceSeting.StyleData[DeviceStyleIndex].RGBMode)
                        {
                            // Zone colour 1 goes to zones 0, 11 and 12. Each pair of calls selects
                            // one zone, then sends the shared parameters with that group's list.
                            Set_Zone_SelectedKey(0);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone1);
                            Set_Zone_SelectedKey(11);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone1);
                            Set_Zone_SelectedKey(12);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone1);

                            // Colour 2 goes to zones 1, 13 and 14.
                            Set_Zone_SelectedKey(1);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone2);
                            Set_Zone_SelectedKey(13);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone2);
                            Set_Zone_SelectedKey(14);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone2);

                            // Colour 3 goes to zones 2 and 15.
                            Set_Zone_SelectedKey(2);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone3);
                            Set_Zone_SelectedKey(15);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone3);

                            // Colour 4 goes to zones 3 and 16.
                            Set_Zone_SelectedKey(3);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone4);
                            Set_Zone_SelectedKey(16);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone4);

                            // Colour 5 goes to zones 4 and 17.
                            Set_Zone_SelectedKey(4);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone5);
                            Set_Zone_SelectedKey(17);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone5);

                            // Colour 6 goes to zones 5 and 18.
                            Set_Zone_SelectedKey(5);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone6);
                            Set_Zone_SelectedKey(18);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone6);

                            // Colour 7 goes to zones 6 and 19.
                            Set_Zone_SelectedKey(6);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone7);
                            Set_Zone_SelectedKey(19);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone7);

                            // Colour 8 covers four zones: 7, 8, 20 and 21.
                            Set_Zone_SelectedKey(7);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone8);
                            Set_Zone_SelectedKey(8);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone8);
                            Set_Zone_SelectedKey(20);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone8);
                            Set_Zone_SelectedKey(21);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone8);

                            // Colour 9 covers zones 9, 10, 22 and 23.
                            Set_Zone_SelectedKey(9);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone9);
                            Set_Zone_SelectedKey(10);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone9);
                            Set_Zone_SelectedKey(22);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone9);
                            Set_Zone_SelectedKey(23);
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color_Zone9);
                            break;
                        }
                        else
                        {
                            // Non-rainbow Steady/Breath sends one effect to all zones, using the
                            // list_Color built by Set_ColorBall_Normal.
                            Multimedia.Device_24Zone.Set_All_SelectedKey();
                            Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color);
                            break;
                        }
                    }
                // Customize was already sent zone by zone in the first stage.
                case EnumStyle.Customize:
                    {
                        break;
                    }
                // Off, ColorCycle, Wave, Dance, Wheel and BouncyBall are sent once to all zones.
                default:
                    {
                        Multimedia.Device_24Zone.Set_All_SelectedKey();
                        Multimedia.Device_24Zone.Set_KeyEffect(Class_24Zone.LED_Effect_CMD, Class_24Zone.LightSpeed_Value, Class_24Zone.KeyCenter_X_Value, Class_24Zone.KeyCenter_Y_Value, Class_24Zone.WaveLenth_Value, Class_24Zone.WaveMode_Value, Class_24Zone.WaveDirection_Value, Class_24Zone.list_Color);
                        break;
                    }
            }
        }
        /// <summary>
        /// Builds list_Color from the selected style's user colours. Wheel and BouncyBall frame
        /// their colours with black stops at 0 and 100. Other styles spread the colours evenly and
        /// repeat the first at 100 so the gradient closes. The rainbow zone lists are left
        /// untouched.
        /// </summary>
        private void Set_ColorBall_Normal()
        {
            int DeviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
            int DeviceStyleIndex = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleSelectIndex;
            DeviceSetting Temp_DeviceSeting = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex];

            // Starts from an empty list, so stops from previous sends never mix in.
            Class_24Zone.list_Color.Clear();

            byte ColorR = 0;
            byte ColorG = 0;
            byte ColorB = 0;
            int tempColorCount = 0;

            switch (Temp_DeviceSeting.StyleData[DeviceStyleIndex].Style)
            {
                // Wheel layout: black at 0, the user colours at 15, 50 and 85 (j*35+15), and black
                // at 100.
                case EnumStyle.Wheel:
                    {
                        Class_24Zone.list_Color.Insert(0,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(0),
                                    R = (byte)(0),
                                    G = (byte)(0),
                                    B = (byte)(0)
                                });
                        for (int j = 0; j < Temp_DeviceSeting.StyleData[DeviceStyleIndex].Color.Count; j++)
                        {
                            ColorR = (byte)Temp_DeviceSeting.StyleData[DeviceStyleIndex].Color[j].ColorR;
                            ColorG = (byte)Temp_DeviceSeting.StyleData[DeviceStyleIndex].Color[j].ColorG;
                            ColorB = (byte)Temp_DeviceSeting.StyleData[DeviceStyleIndex].Color[j].ColorB;
                            Class_24Zone.list_Color.Insert(j + 1,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(j * 35 + 15),
                                    R = (byte)(ColorR),
                                    G = (byte)(ColorG),
                                    B = (byte)(ColorB)
                                });
                        }
                        // Index 4 comes after the leading stop and three colours, matching the
                        // three Wheel colours built in List_DevcieProfile_Init.
                        Class_24Zone.list_Color.Insert(4,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(100),
                                    R = (byte)(0),
                                    G = (byte)(0),
                                    B = (byte)(0)
                                });
                        break;
                    }
                // BouncyBall layout: black at 0, the single user colour at 50, and black at 100.
                case EnumStyle.BouncyBall:
                    {
                        Class_24Zone.list_Color.Insert(0,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(0),
                                    R = (byte)(0),
                                    G = (byte)(0),
                                    B = (byte)(0)
                                });
                        // Only Color[0] is used, since BouncyBall stores one colour.
                        ColorR = (byte)Temp_DeviceSeting.StyleData[DeviceStyleIndex].Color[0].ColorR;
                        ColorG = (byte)Temp_DeviceSeting.StyleData[DeviceStyleIndex].Color[0].ColorG;
                        ColorB = (byte)Temp_DeviceSeting.StyleData[DeviceStyleIndex].Color[0].ColorB;
                        Class_24Zone.list_Color.Insert(1,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(50),
                                    R = (byte)(ColorR),
                                    G = (byte)(ColorG),
                                    B = (byte)(ColorB)
                                });
                        Class_24Zone.list_Color.Insert(2,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(100),
                                    R = (byte)(0),
                                    G = (byte)(0),
                                    B = (byte)(0)
                                });
                        break;
                    }
                default:
                    {
                        // ToggleButton is not consulted here; every stored colour becomes a stop.
                        // Positions use integer division: Breath's two colours give 0 and 50, and
                        // Wave's five give 0, 20, 40, 60 and 80.
                        for (int j = 0; j < Temp_DeviceSeting.StyleData[DeviceStyleIndex].Color.Count; j++)
                        {
                            ColorR = (byte)Temp_DeviceSeting.StyleData[DeviceStyleIndex].Color[j].ColorR;
                            ColorG = (byte)Temp_DeviceSeting.StyleData[DeviceStyleIndex].Color[j].ColorG;
                            ColorB = (byte)Temp_DeviceSeting.StyleData[DeviceStyleIndex].Color[j].ColorB;
                            Class_24Zone.list_Color.Insert(j,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(100 / Temp_DeviceSeting.StyleData[DeviceStyleIndex].Color.Count * tempColorCount),
                                    R = (byte)(ColorR),
                                    G = (byte)(ColorG),
                                    B = (byte)(ColorB)
                                });
                            tempColorCount++;
                        }

                        // Each style that reaches this branch (Steady, Breath, ColorCycle, Wave)
                        // has at least one colour from List_DevcieProfile_Init, so Color[0]
                        // exists.
                        ColorR = (byte)Temp_DeviceSeting.StyleData[DeviceStyleIndex].Color[0].ColorR;
                        ColorG = (byte)Temp_DeviceSeting.StyleData[DeviceStyleIndex].Color[0].ColorG;
                        ColorB = (byte)Temp_DeviceSeting.StyleData[DeviceStyleIndex].Color[0].ColorB;
                        // Closing stop at 100 with the first colour, appended after the last
                        // evenly spaced stop.
                        Class_24Zone.list_Color.Insert(tempColorCount,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(100),
                                    R = (byte)(ColorR),
                                    G = (byte)(ColorG),
                                    B = (byte)(ColorB)
                                });
                        break;
                    }
            }
        }
        /// <summary>
        /// Fills the rainbow colour data for the selected style. Steady and Breath get nine
        /// single-colour zone lists, used by Device_SetEffect's zone groups. BouncyBall gets a
        /// list_Color of two black stops. Every other style gets a seven-stop list_Color whose
        /// first and last stops share a colour.
        /// </summary>
        private void Set_ColorBall_Rainbow()
        {
            int DeviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
            int DeviceStyleIndex = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleSelectIndex;

            switch (Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Style)
            {
                case EnumStyle.Breath:
                case EnumStyle.Steady:
                    {
                        // Each zone list is cleared and given the same colour at 0 and 100, so
                        // each group shows a constant colour rather than a gradient.
                        Class_24Zone.list_Color_Zone1.Clear();
                        Class_24Zone.list_Color_Zone1.Insert(0,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(0),
                                    R = (byte)255,
                                    G = (byte)0,
                                    B = (byte)0
                                });
                        Class_24Zone.list_Color_Zone1.Insert(1,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(100),
                                    R = (byte)255,
                                    G = (byte)0,
                                    B = (byte)0
                                });

                        // Zone list 2, same two-stop pattern with its own colour; zones 1, 13 and
                        // 14 read it.
                        Class_24Zone.list_Color_Zone2.Clear();
                        Class_24Zone.list_Color_Zone2.Insert(0,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(0),
                                    R = (byte)255,
                                    G = (byte)128,
                                    B = (byte)0
                                });
                        Class_24Zone.list_Color_Zone2.Insert(1,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(100),
                                    R = (byte)255,
                                    G = (byte)128,
                                    B = (byte)0
                                });

                        // Zone list 3, read by zones 2 and 15.
                        Class_24Zone.list_Color_Zone3.Clear();
                        Class_24Zone.list_Color_Zone3.Insert(0,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(0),
                                    R = (byte)128,
                                    G = (byte)255,
                                    B = (byte)0
                                });
                        Class_24Zone.list_Color_Zone3.Insert(1,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(100),
                                    R = (byte)128,
                                    G = (byte)255,
                                    B = (byte)0
                                });

                        // Zone list 4, read by zones 3 and 16.
                        Class_24Zone.list_Color_Zone4.Clear();
                        Class_24Zone.list_Color_Zone4.Insert(0,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(0),
                                    R = (byte)0,
                                    G = (byte)255,
                                    B = (byte)0
                                });
                        Class_24Zone.list_Color_Zone4.Insert(1,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(100),
                                    R = (byte)0,
                                    G = (byte)255,
                                    B = (byte)0
                                });

                        // Zone list 5, read by zones 4 and 17.
                        Class_24Zone.list_Color_Zone5.Clear();
                        Class_24Zone.list_Color_Zone5.Insert(0,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(0),
                                    R = (byte)0,
                                    G = (byte)255,
                                    B = (byte)128
                                });
                        Class_24Zone.list_Color_Zone5.Insert(1,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(100),
                                    R = (byte)0,
                                    G = (byte)255,
                                    B = (byte)128
                                });

                        // Zone list 6, read by zones 5 and 18.
                        Class_24Zone.list_Color_Zone6.Clear();
                        Class_24Zone.list_Color_Zone6.Insert(0,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(0),
                                    R = (byte)0,
                                    G = (byte)128,
                                    B = (byte)255
                                });
                        Class_24Zone.list_Color_Zone6.Insert(1,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(100),
                                    R = (byte)0,
                                    G = (byte)128,
                                    B = (byte)255
                                });

                        // Zone list 7, read by zones 6 and 19.
                        Class_24Zone.list_Color_Zone7.Clear();
                        Class_24Zone.list_Color_Zone7.Insert(0,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(0),
                                    R = (byte)0,
                                    G = (byte)0,
                                    B = (byte)255
                                });
                        Class_24Zone.list_Color_Zone7.Insert(1,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(100),
                                    R = (byte)0,
                                    G = (byte)0,
                                    B = (byte)255
                                });

                        // Zone list 8, read by zones 7, 8, 20 and 21.
                        Class_24Zone.list_Color_Zone8.Clear();
                        Class_24Zone.list_Color_Zone8.Insert(0,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(0),
                                    R = (byte)128,
                                    G = (byte)0,
                                    B = (byte)255
                                });
                        Class_24Zone.list_Color_Zone8.Insert(1,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(100),
                                    R = (byte)128,
                                    G = (byte)0,
                                    B = (byte)255
                                });

                        // Zone list 9, read by zones 9, 10, 22 and 23.
                        Class_24Zone.list_Color_Zone9.Clear();
                        Class_24Zone.list_Color_Zone9.Insert(0,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(0),
                                    R = (byte)255,
                                    G = (byte)0,
                                    B = (byte)128
                                });
                        Class_24Zone.list_Color_Zone9.Insert(1,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(100),
                                    R = (byte)255,
                                    G = (byte)0,
                                    B = (byte)128
                                });
                        break;
                    }
                case EnumStyle.BouncyBall:
                    {
                        // BouncyBall in RGBMode gets only two black stops, paired with
                        // WaveMode_Value 1 set in Device_SetEffect.
                        Class_24Zone.list_Color.Clear();
                        Class_24Zone.list_Color.Insert(0,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(0),
                                    R = (byte)(0),
                                    G = (byte)(0),
                                    B = (byte)(0)
                                });
                        Class_24Zone.list_Color.Insert(1,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(100),
                                    R = (byte)(0),
                                    G = (byte)(0),
                                    B = (byte)(0)
                                });
                        break;
                    }
                default:
                    {
                        // Seven stops at 0, 17, 33, 50, 67, 83 and 100; the first and last carry
                        // the same colour. ColorCycle, Wave and Wheel in RGBMode all send this
                        // list.
                        Class_24Zone.list_Color.Clear();
                        Class_24Zone.list_Color.Insert(0,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(0),
                                    R = (byte)(255),
                                    G = (byte)(0),
                                    B = (byte)(0)
                                });
                        Class_24Zone.list_Color.Insert(1,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(17),
                                    R = (byte)(255),
                                    G = (byte)(255),
                                    B = (byte)(0)
                                });
                        Class_24Zone.list_Color.Insert(2,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(33),
                                    R = (byte)(0),
                                    G = (byte)(255),
                                    B = (byte)(0)
                                });
                        Class_24Zone.list_Color.Insert(3,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(50),
                                    R = (byte)(0),
                                    G = (byte)(255),
                                    B = (byte)(255)
                                });
                        Class_24Zone.list_Color.Insert(4,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(67),
                                    R = (byte)(0),
                                    G = (byte)(0),
                                    B = (byte)(255)
                                });
                        Class_24Zone.list_Color.Insert(5,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(83),
                                    R = (byte)(255),
                                    G = (byte)(0),
                                    B = (byte)(255)
                                });
                        Class_24Zone.list_Color.Insert(6,
                                new Class_24Zone.ColorBall
                                {
                                    Position = (byte)(100),
                                    R = (byte)(255),
                                    G = (byte)(0),
                                    B = (byte)(0)
                                });
                        break;
                    }
            }
        }
        /// <summary>
        /// Converts a basic speed index of 0, 1 or 2 into Class_24Zone.LightSpeed_Value, with
        /// separate tables for Wave/Wheel, for Dance, and for the rest. Any other index leaves
        /// LightSpeed_Value as it was.
        /// </summary>
        private void Set_LightSpeed_Value(int PerKey_PartIndex, int index_Style, DeviceSetting Temp_DeviceSeting)
        {
            switch (Temp_DeviceSeting.StyleData[index_Style].Style)
            {
                // Wave and Wheel: 0 gives 5, 1 gives 3.5, 2 gives 2, so a higher index gives a
                // smaller value.
                case EnumStyle.Wave:
                case EnumStyle.Wheel:
                    switch (Temp_DeviceSeting.StyleData[index_Style].Speed)
                    {
                        case 0:
                            {
                                Class_24Zone.LightSpeed_Value = 5;
                                break;
                            }
                        case 1:
                            {
                                Class_24Zone.LightSpeed_Value = 3.5;
                                break;
                            }
                        case 2:
                            {
                                Class_24Zone.LightSpeed_Value = 2;
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                    break;
                // Dance: 0 gives 3, 1 gives 2, 2 gives 1.
                case EnumStyle.Dance:
                    switch (Temp_DeviceSeting.StyleData[index_Style].Speed)
                    {
                        case 0:
                            {
                                Class_24Zone.LightSpeed_Value = 3;
                                break;
                            }
                        case 1:
                            {
                                Class_24Zone.LightSpeed_Value = 2;
                                break;
                            }
                        case 2:
                            {
                                Class_24Zone.LightSpeed_Value = 1;
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                    break;
                // Breath, ColorCycle and any other style: 0 gives 8, 1 gives 6, 2 gives 4.
                default:
                    switch (Temp_DeviceSeting.StyleData[index_Style].Speed)
                    {
                        case 0:
                            {
                                Class_24Zone.LightSpeed_Value = 8;
                                break;
                            }
                        case 1:
                            {
                                Class_24Zone.LightSpeed_Value = 6;
                                break;
                            }
                        case 2:
                            {
                                Class_24Zone.LightSpeed_Value = 4;
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }

                    break;
            }
        }
        /// <summary>
        /// Converts a basic direction code into Class_24Zone key-centre and WaveDirection values.
        /// Codes other than 2 to 5 change nothing, so the previous values stay.
        /// </summary>
        private void Set_Direction_Value(int PerKey_PartIndex, int index_Style, DeviceSetting Temp_DeviceSeting)
        {
            //LED color direction
            switch (Temp_DeviceSeting.StyleData[index_Style].Direction)
            {
                // Codes 2 and 3 share the centre (0, 50) and differ only in WaveDirection: 0 for
                // code 2 and 1 for code 3.
                case 2: // move left
                    {
                        Class_24Zone.KeyCenter_X_Value = 0;
                        Class_24Zone.KeyCenter_Y_Value = 50;
                        Class_24Zone.WaveDirection_Value = 0;
                        break;
                    }
                case 3: // move right
                    {
                        Class_24Zone.KeyCenter_X_Value = 0;
                        Class_24Zone.KeyCenter_Y_Value = 50;
                        Class_24Zone.WaveDirection_Value = 1;
                        break;
                    }
                // Codes 4 and 5 set only WaveDirection and leave the key centre from earlier
                // sends.
                case 4:
                    {
                        //Clockwise
                        Class_24Zone.WaveDirection_Value = 0;
                        break;
                    }
                case 5:
                    {
                        //Counterclockwise
                        Class_24Zone.WaveDirection_Value = 1;
                        break;
                    }
            }
        }
        #endregion
        /// <summary>
        /// Copies the active template, chosen by Cust_StyleSelectedIndex, into every selected
        /// zone's List_KeySetting entry and repaints those zones' preview fill. Unselected zones
        /// and the device are not touched; Device_SetEffect must run to send the change.
        /// </summary>
        public void SyncSettingtoUI()
        {
            // Skipped during a magic-wand pass, which loads a template from a zone and must not
            // write it back onto the old selection.
            if (MainData.main_window.bMagicWandProcess)
                return;

            int DeviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
            int DeviceStyleIndex = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleSelectIndex;
            int Temp_Cust_StyleSelectIndex = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.Cust_StyleSelectedIndex;
            Device_Customized_Setting Temp_UI_Cust = Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting;

            // Only zones with isKeySelected set change. Each takes the template's style, whatever
            // the zone had before.
            for (int index = 0; index < Temp_UI_Cust.List_KeySetting.Count; index++)
            {
                //若key被選到，則進行屬性設定
                if (Temp_UI_Cust.List_KeySetting[index].isKeySelected)
                {
                    // Switches on the template style, which also becomes the zone's LEDStyle.
                    switch (Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].Style)
                    {
                        // Off clears the preview to fully transparent and changes only the style;
                        // the zone's colours and speed stay stored.
                        case EnumStyle.Off:
                            {
                                //sync GradientStop
                                List_24Zone_Path[index].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].LEDStyle = EnumStyle.Off;

                                break;
                            }
                        case EnumStyle.Steady:
                            {
                                //sync GradientStop
                                byte ColorAlpha = 102;

                                // A black first colour is previewed as transparent, the same rule
                                // List_DevcieProfile_Init uses when loading.
                                if (Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorR == 0 &&
                                    Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorG == 0 &&
                                    Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorB == 0)
                                {
                                    ColorAlpha = 0;
                                }
                                List_24Zone_Path[index].Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha,
                                            (byte)Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorR,
                                            (byte)Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorG,
                                            (byte)Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorB));
                                Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].LEDStyle = EnumStyle.Steady;

                                //sync Profile_PartIndex_Style_<KeyIndex>.List
                                for (int i = 0; i < Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB.Count; i++)
                                {
                                    // Copies as many balls as the template has (one for Steady)
                                    // into the zone's seven-ball list. The zone's remaining balls
                                    // keep their old values.
                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].ColorBall_RGB[i].ColorR = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorR;
                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].ColorBall_RGB[i].ColorG = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorG;
                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].ColorBall_RGB[i].ColorB = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorB;
                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].ColorBall_RGB[i].ToggleButton = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ToggleButton;
                                }
                                break;
                            }
                        // Breath copies speed and its four colours; the zone's wave fields stay as
                        // they were.
                        case EnumStyle.Breath:
                            {
                                //sync GradientStop
                                byte ColorAlpha = 102;

                                if (Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorR == 0 &&
                                    Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorG == 0 &&
                                    Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorB == 0)
                                {
                                    ColorAlpha = 0;
                                }
                                List_24Zone_Path[index].Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha,
                                            (byte)Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorR,
                                            (byte)Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorG,
                                            (byte)Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorB));
                                Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].LEDStyle = EnumStyle.Breath;

                                //sync Profile_PartIndex_Style.LightSpeed
                                Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].LightSpeed = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].LightSpeed;
                                //sync Profile_PartIndex_Style_<KeyIndex>.List
                                for (int i = 0; i < Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB.Count; i++)
                                {
                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].ColorBall_RGB[i].ColorR = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorR;
                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].ColorBall_RGB[i].ColorG = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorG;
                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].ColorBall_RGB[i].ColorB = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorB;
                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].ColorBall_RGB[i].ToggleButton = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ToggleButton;
                                }
                                break;
                            }
                        // ColorCycle copies speed and all seven colours.
                        case EnumStyle.ColorCycle:
                            {
                                //sync GradientStop
                                byte ColorAlpha = 102;

                                if (Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorR == 0 &&
                                    Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorG == 0 &&
                                    Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorB == 0)
                                {
                                    ColorAlpha = 0;
                                }
                                List_24Zone_Path[index].Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha,
                                            (byte)Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorR,
                                            (byte)Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorG,
                                            (byte)Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorB));
                                Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].LEDStyle = EnumStyle.ColorCycle;

                                //sync Profile_PartIndex_Style.LightSpeed
                                Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].LightSpeed = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].LightSpeed;
                                //sync Profile_PartIndex_Style_<KeyIndex>.List
                                for (int i = 0; i < Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB.Count; i++)
                                {
                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].ColorBall_RGB[i].ColorR = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorR;
                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].ColorBall_RGB[i].ColorG = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorG;
                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].ColorBall_RGB[i].ColorB = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorB;
                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].ColorBall_RGB[i].ToggleButton = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ToggleButton;
                                }
                                break;
                            }
                        // Wave copies speed, wavelength, mode and direction plus seven colours.
                        // The zone's centre is left unchanged.
                        case EnumStyle.Wave:
                            {
                                //sync GradientStop
                                byte ColorAlpha = 102;

                                if (Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorR == 0 &&
                                    Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorG == 0 &&
                                    Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorB == 0)
                                {
                                    ColorAlpha = 0;
                                }
                                List_24Zone_Path[index].Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha,
                                            (byte)Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorR,
                                            (byte)Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorG,
                                            (byte)Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[0].ColorB));
                                Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].LEDStyle = EnumStyle.Wave;

                                //sync Profile_PartIndex_Style.LightSpeed
                                Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].LightSpeed = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].LightSpeed;
                                // The wave fields are copied one by one, so the zone gets the
                                // template's current slider and radio choices.
                                Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].WaveLenth = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].WaveLenth;
                                Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].WaveMode = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].WaveMode;
                                Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].WaveDirection = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].WaveDirection;

                                //sync Profile_PartIndex_Style_<KeyIndex>.List
                                for (int i = 0; i < Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB.Count; i++)
                                {
                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].ColorBall_RGB[i].ColorR = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorR;
                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].ColorBall_RGB[i].ColorG = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorG;
                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].ColorBall_RGB[i].ColorB = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ColorB;
                                    Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].ColorBall_RGB[i].ToggleButton = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].ColorBall_RGB[i].ToggleButton;
                                }
                                break;
                            }
                        // Dance has no colours: its preview is always red at alpha 102, and only
                        // speed is copied.
                        case EnumStyle.Dance:
                            {
                                //sync GradientStop
                                List_24Zone_Path[index].Fill = new SolidColorBrush(Color.FromArgb(102, (byte)255, (byte)0, (byte)0));
                                Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].LEDStyle = EnumStyle.Dance;

                                //sync Profile_PartIndex_Style.LightSpeed
                                Class_24Zone.List_Profile_24Zone[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DeviceStyleIndex].Device_Customized_Setting.List_KeySetting[index].LightSpeed = Temp_UI_Cust.List_StyleItem[Temp_Cust_StyleSelectIndex].LightSpeed;
                                break;
                            }
                    }
                }
            }
        }
    }
}
