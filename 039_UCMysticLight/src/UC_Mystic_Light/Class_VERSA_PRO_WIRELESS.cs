/*
 * Chooses one of two device IDs from a simulation registry value and, when no stored profile
 * exists for that ID, builds default lighting settings into shared DataCenter state. The DeviceID
 * property reads the registry on every access, so List_Profile_Init consults it again each time it
 * uses the ID. List_Profile_Init sets the current device name and makes sure a ProfileFunction and
 * a device-setting list exist. It then replaces the style-setting list with one StyleSetting per
 * entry in DataCenter.CurrentPartItem.Style, filled with per-style colors, speed and direction.
 * For the Customize style it also builds three zone combo boxes, each holding one preset per
 * Enum_ComboBox_LED_Style value, and it logs any exception instead of rethrowing it.
 */
using System;
using System.Collections.Generic;


namespace UC_Mystic_Light
{
    /// <summary>
    /// Every member shown here is static or a nested type, so callers use the class without
    /// creating an instance.
    /// </summary>
    public class Class_VERSA_PRO_WIRELESS : HID_Base
    {
        /// <summary>
        /// These are the two hardware IDs the class can report. DeviceID returns 1FC6 only when the
        /// registry value contains that text and falls back to 361A in every other case.
        /// </summary>
        internal const string DeviceID_361A = "VID_0DB0&PID_361A";
        internal const string DeviceID_1FC6 = "VID_0DB0&PID_1FC6";

        /// <summary>
        /// Recomputed on each get with no caching, so a change to the registry value shows up on
        /// the next read, even between two reads within one call of List_Profile_Init.
        /// </summary>
        internal static string DeviceID
        {
            get
            {
                // Reads the SSimulationData value under DataCenter.Path_Reg_ML_LED. The result is
                // searched as text, so only whether the 1FC6 ID string appears in it matters.
                var ML = Class_Registry.GetKeyValue(DataCenter.Path_Reg_ML_LED,
                    EnumInterface_Name_Value.SSimulationData);

                // This is a case-insensitive substring test, and IndexOf returns -1 only when the
                // text is absent, so a match at position 0 also counts. A value holding
                // "vid_0db0&pid_1fc6" in lower case yields DeviceID_1FC6. A value naming only
                // 361A, or neither ID, yields DeviceID_361A.
                if (ML.IndexOf(DeviceID_1FC6, StringComparison.InvariantCultureIgnoreCase) > -1)
                    return DeviceID_1FC6;
                else
                    return DeviceID_361A;
            }
        }

        /// <summary>
        /// Static but not readonly, unlike the two ID constants above, so it can be reassigned at
        /// run time.
        /// </summary>
        internal static string MKTName = "MOUSE_VERSA_PRO_WIRELESS";

        /// <summary>
        /// These are the options listed in each customized zone combo box. The names must match
        /// EnumStyle member names, because the values are mapped by name further down. The values
        /// run 0 to 7 with no gaps, so each value equals its position in the list built from them.
        /// </summary>
        public enum Enum_ComboBox_LED_Style : byte
        {
            Off = 0, Steady = 1, Breath = 2, ColorCycle = 3, Wave = 4, Reactive = 5, Dance = 6, Radar = 7
        }

        /// <summary>
        /// Builds the default profile for the detected ID only when the profile check reports none.
        /// All work happens inside one try, so an exception at any step stops the remaining steps,
        /// and whatever was already written to DataCenter stays as it is.
        /// </summary>
        public static void List_Profile_Init()
        {
            try
            {
                // Runs before the profile check, so the current device name is updated even when a
                // stored profile exists and the defaults below are skipped.
                DataCenter.CurrentMainDeviceName = DeviceID;

                // Created on first use so the check below has an instance. An existing
                // ProfileFunction is reused unchanged.
                if (DataCenter.CurrentProfileFunction == null) DataCenter.CurrentProfileFunction = new ProfileFunction();

                // Defaults are built only when this returns false for the current ID. A true
                // result leaves the device list and the style list untouched.
                if (!DataCenter.CurrentProfileFunction.CheckProfile_noLoadProfile(DeviceID))
                {

                    // An existing list is kept, so entries for other devices survive.
                    if (DataCenter.CurrentList_DeviceSetting == null) DataCenter.CurrentList_DeviceSetting = new List<DeviceSetting>();

                    // The new entry carries only DeviceName and is appended to the list. This
                    // method does not assign DataCenter.CurrentDeviceSetting, so a later call that
                    // still finds it null appends another entry with the same name.
                    if (DataCenter.CurrentDeviceSetting == null)
                    {
                        var DeviceSetting = new DeviceSetting
                        {
                            DeviceName = DeviceID
                        };
                        DataCenter.CurrentList_DeviceSetting.Add(DeviceSetting);
                    }

                    // Wave becomes the initially selected style by its position in the part's
                    // style list. For Style [Off, Steady, Wave] this yields 2, and it yields -1
                    // when Wave is absent. A null CurrentPartItem throws here, and control goes to
                    // the catch before the style list is replaced.
                    DataCenter.CurrentStyleIndex = DataCenter.CurrentPartItem.Style.FindIndex(x => x == EnumStyle.Wave);

                    // The list is replaced rather than cleared, so earlier style settings are
                    // dropped. Each pass of the loop appends exactly one entry, which keeps entry
                    // k's StyleIndex equal to k and its Style equal to CurrentPartItem.Style[k].
                    DataCenter.CurrentList_StyleSetting = new List<StyleSetting>();
                    int index = 0;
                    foreach (var item in DataCenter.CurrentPartItem.Style)
                    {
                        // These defaults apply to every style, including Off and styles without a
                        // case: LED effect on and brightness 3. The switch then adds the fields
                        // specific to each style.
                        var StyleSetting = new StyleSetting
                        {
                            StyleIndex = index,
                            Style = item,
                            LEDEffect = true,
                            Brightness = 3
                        };

                        switch (item)
                        {
                            case EnumStyle.Steady:
                                // RGBMode is false for Steady and Breath only. Steady gets a
                                // single red entry and, unlike the other colored styles, no Speed.
                                StyleSetting.RGBMode = false;
                                List<ColorSetting> DefaultList_Steady = new List<ColorSetting> { new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true } };
                                StyleSetting.Color = new List<ColorSetting>();
                                // Copies each template entry into a new ColorSetting, so the list
                                // stored on the StyleSetting holds its own objects. Every colored
                                // case below repeats this copy pattern.
                                for (int i = 0; i < DefaultList_Steady.Count; i++)
                                {
                                    ColorSetting colorSetting = new ColorSetting
                                    {
                                        ColorR = DefaultList_Steady[i].ColorR,
                                        ColorG = DefaultList_Steady[i].ColorG,
                                        ColorB = DefaultList_Steady[i].ColorB,
                                        ToggleButton = DefaultList_Steady[i].ToggleButton
                                    };
                                    StyleSetting.Color.Add(colorSetting);
                                }
                                break;
                            case EnumStyle.Breath:
                                StyleSetting.RGBMode = false;
                                // Breath, ColorCycle and Wave share the same two-entry template,
                                // cyan (0,255,255) followed by magenta (255,0,255).
                                List<ColorSetting> DefaultList_Breath = new List<ColorSetting> { new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true }, new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = true } };
                                StyleSetting.Color = new List<ColorSetting>();
                                for (int i = 0; i < DefaultList_Breath.Count; i++)
                                {
                                    ColorSetting colorSetting = new ColorSetting
                                    {
                                        ColorR = DefaultList_Breath[i].ColorR,
                                        ColorG = DefaultList_Breath[i].ColorG,
                                        ColorB = DefaultList_Breath[i].ColorB,
                                        ToggleButton = DefaultList_Breath[i].ToggleButton
                                    };
                                    StyleSetting.Color.Add(colorSetting);
                                }
                                // Speed 2 is the default for every style that sets a speed here:
                                // Breath, ColorCycle, Wave, Reactive, Dance and Radar.
                                StyleSetting.Speed = 2;
                                break;
                            case EnumStyle.ColorCycle:
                                // ColorCycle matches Breath in colors and speed and differs only
                                // in RGBMode being true.
                                StyleSetting.RGBMode = true;
                                List<ColorSetting> DefaultList_ColorCycle = new List<ColorSetting> { new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true }, new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = true } };
                                StyleSetting.Color = new List<ColorSetting>();
                                for (int i = 0; i < DefaultList_ColorCycle.Count; i++)
                                {
                                    ColorSetting colorSetting = new ColorSetting
                                    {
                                        ColorR = DefaultList_ColorCycle[i].ColorR,
                                        ColorG = DefaultList_ColorCycle[i].ColorG,
                                        ColorB = DefaultList_ColorCycle[i].ColorB,
                                        ToggleButton = DefaultList_ColorCycle[i].ToggleButton
                                    };
                                    StyleSetting.Color.Add(colorSetting);
                                }
                                StyleSetting.Speed = 2;
                                break;
                            case EnumStyle.Wave:
                                StyleSetting.RGBMode = true;
                                List<ColorSetting> DefaultList_Wave = new List<ColorSetting> { new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true }, new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = true } };
                                StyleSetting.Color = new List<ColorSetting>();
                                for (int i = 0; i < DefaultList_Wave.Count; i++)
                                {
                                    ColorSetting colorSetting = new ColorSetting
                                    {
                                        ColorR = DefaultList_Wave[i].ColorR,
                                        ColorG = DefaultList_Wave[i].ColorG,
                                        ColorB = DefaultList_Wave[i].ColorB,
                                        ToggleButton = DefaultList_Wave[i].ToggleButton
                                    };
                                    StyleSetting.Color.Add(colorSetting);
                                }
                                StyleSetting.Speed = 2;
                                // Only Wave adds Direction 1 on top of the shared two-color
                                // template and Speed 2.
                                StyleSetting.Direction = 1;
                                break;
                            case EnumStyle.Reactive:
                                // Reactive uses the single red entry with RGBMode true and Speed 2
                                // and sets no direction.
                                StyleSetting.RGBMode = true;
                                List<ColorSetting> DefaultList_Reactive = new List<ColorSetting> { new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true } };
                                StyleSetting.Color = new List<ColorSetting>();
                                for (int i = 0; i < DefaultList_Reactive.Count; i++)
                                {
                                    ColorSetting colorSetting = new ColorSetting
                                    {
                                        ColorR = DefaultList_Reactive[i].ColorR,
                                        ColorG = DefaultList_Reactive[i].ColorG,
                                        ColorB = DefaultList_Reactive[i].ColorB,
                                        ToggleButton = DefaultList_Reactive[i].ToggleButton
                                    };
                                    StyleSetting.Color.Add(colorSetting);
                                }
                                StyleSetting.Speed = 2;
                                break;
                            case EnumStyle.Dance:
                                // Dance sets only Speed, so RGBMode and Color keep whatever a new
                                // StyleSetting starts with.
                                StyleSetting.Speed = 2;
                                break;
                            case EnumStyle.Radar:
                                StyleSetting.RGBMode = true;
                                List<ColorSetting> DefaultList_Radar = new List<ColorSetting> { new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true } };
                                StyleSetting.Color = new List<ColorSetting>();
                                for (int i = 0; i < DefaultList_Radar.Count; i++)
                                {
                                    ColorSetting colorSetting = new ColorSetting
                                    {
                                        ColorR = DefaultList_Radar[i].ColorR,
                                        ColorG = DefaultList_Radar[i].ColorG,
                                        ColorB = DefaultList_Radar[i].ColorB,
                                        ToggleButton = DefaultList_Radar[i].ToggleButton
                                    };
                                    StyleSetting.Color.Add(colorSetting);
                                }
                                StyleSetting.Speed = 2;
                                // Radar sets Direction 9 and WaveLength 2, where Wave uses
                                // Direction 1. No range check is applied to these values here.
                                StyleSetting.Direction = 9;
                                StyleSetting.WaveLength = 2;
                                break;
                            case EnumStyle.Customize:
                                // Created for every Customize entry with ZoneIndex 0, even when
                                // the combo-box lists below are not built.
                                StyleSetting.Device_Customized_Setting = new Device_Customized_Setting
                                {
                                    ZoneIndex = 0
                                };

                                // Combo boxes are built only when the shared
                                // DataCenter.CurrentList_Cust_Style_ComboBox is null. Otherwise
                                // List_Cust_Style_ComboBox stays as a new
                                // Device_Customized_Setting leaves it, and nothing is copied from
                                // the shared list here.
                                if (DataCenter.CurrentList_Cust_Style_ComboBox == null)
                                {
                                    StyleSetting.Device_Customized_Setting.List_Cust_Style_ComboBox = new List<Cust_Style_ComboBox>();
                                    // Builds three zone entries, each with its own StyleItem list
                                    // and objects, so changing one zone's presets leaves the other
                                    // two unaffected.
                                    for (int i = 0; i < 3; i++)
                                    {
                                        // Index 4 selects Wave because the list below is filled in
                                        // ascending enum order, Off=0 through Radar=4's neighbours
                                        // up to Radar=7, so each position equals the numeric
                                        // value: 0 Off, 1 Steady, 2 Breath, 3 ColorCycle, 4 Wave.
                                        Cust_Style_ComboBox Cust_Style_Item = new Cust_Style_ComboBox
                                        {
                                            Cust_StyleSelectedIndex = 4,//wave
                                            List_StyleItem = new List<Customized_StyleItem>(),
                                        };

                                        // Enum.GetValues returns the eight values sorted by value,
                                        // so every List_StyleItem ends up with eight entries in
                                        // the order Off, Steady, Breath, ColorCycle, Wave,
                                        // Reactive, Dance, Radar.
                                        foreach (var style in Enum.GetValues(typeof(Enum_ComboBox_LED_Style)))
                                        {
                                            var Style_item = new Customized_StyleItem();
                                            // Mapping is by name, not by number. A name missing
                                            // from EnumStyle makes Parse throw ArgumentException.
                                            // The outer catch logs it, and initialization is
                                            // abandoned with the style list holding only the
                                            // entries added before Customize.
                                            Style_item.Style = (EnumStyle)Enum.Parse(typeof(EnumStyle), style.ToString());

                                            switch (Style_item.Style)
                                            {
                                                case EnumStyle.Steady:
                                                    // Unlike the top-level Steady default, the zone
                                                    // Steady preset sets RGBMode true. It holds one red
                                                    // entry and no LightSpeed.
                                                    Style_item.RGBMode = true;
                                                    List<ColorSetting> zoneDefaultList_Steady = new List<ColorSetting> { new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true } };
                                                    List<ColorSetting> cust_DefaultList_Steady = new List<ColorSetting>();
                                                    // Convert.ToByte succeeds on these templates because
                                                    // every component is 0 or 255. If the component type
                                                    // is wider than byte, a value outside 0 to 255 would
                                                    // throw OverflowException.
                                                    for (int j = 0; j < zoneDefaultList_Steady.Count; j++)
                                                    {
                                                        ColorSetting colorSetting = new ColorSetting
                                                        {
                                                            ColorR = Convert.ToByte(zoneDefaultList_Steady[j].ColorR),
                                                            ColorG = Convert.ToByte(zoneDefaultList_Steady[j].ColorG),
                                                            ColorB = Convert.ToByte(zoneDefaultList_Steady[j].ColorB),
                                                            ToggleButton = zoneDefaultList_Steady[j].ToggleButton
                                                        };
                                                        cust_DefaultList_Steady.Add(colorSetting);
                                                    }
                                                    Style_item.ColorBall_RGB = cust_DefaultList_Steady;
                                                    break;
                                                case EnumStyle.Breath:
                                                    Style_item.RGBMode = true;
                                                    List<ColorSetting> zoneDefaultList_Breath = new List<ColorSetting>();
                                                    zoneDefaultList_Breath.Add(new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true });
                                                    zoneDefaultList_Breath.Add(new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = true });

                                                    List<ColorSetting> cust_DefaultList_Breath = new List<ColorSetting>();
                                                    for (int j = 0; j < zoneDefaultList_Breath.Count; j++)
                                                    {
                                                        ColorSetting colorSetting = new ColorSetting
                                                        {
                                                            ColorR = Convert.ToByte(zoneDefaultList_Breath[j].ColorR),
                                                            ColorG = Convert.ToByte(zoneDefaultList_Breath[j].ColorG),
                                                            ColorB = Convert.ToByte(zoneDefaultList_Breath[j].ColorB),
                                                            ToggleButton = zoneDefaultList_Breath[j].ToggleButton
                                                        };
                                                        cust_DefaultList_Breath.Add(colorSetting);
                                                    }

                                                    Style_item.ColorBall_RGB = cust_DefaultList_Breath;
                                                    // Zone presets use their own LightSpeed scale: 8 for
                                                    // Breath, ColorCycle and Wave, 4 for Reactive, and 3
                                                    // for Dance and Radar. This is separate from the
                                                    // Speed 2 used by the top-level styles.
                                                    Style_item.LightSpeed = 8;
                                                    break;
                                                case EnumStyle.ColorCycle:
                                                    Style_item.RGBMode = true;
                                                    List<ColorSetting> zoneDefaultList_ColorCycle = new List<ColorSetting>
                                                {
                                                    new ColorSetting {ColorR=0,ColorG=255,ColorB=255,ToggleButton=true },
                                                    new ColorSetting{ColorR=255,ColorG=0,ColorB=255,ToggleButton=true}
                                                };
                                                    List<ColorSetting> cust_DefaultList_ColorCycle = new List<ColorSetting>();
                                                    for (int j = 0; j < zoneDefaultList_ColorCycle.Count; j++)
                                                    {
                                                        ColorSetting colorSetting = new ColorSetting
                                                        {
                                                            ColorR = Convert.ToByte(zoneDefaultList_ColorCycle[j].ColorR),
                                                            ColorG = Convert.ToByte(zoneDefaultList_ColorCycle[j].ColorG),
                                                            ColorB = Convert.ToByte(zoneDefaultList_ColorCycle[j].ColorB),
                                                            ToggleButton = zoneDefaultList_ColorCycle[j].ToggleButton
                                                        };
                                                        cust_DefaultList_ColorCycle.Add(colorSetting);
                                                    }

                                                    Style_item.ColorBall_RGB = cust_DefaultList_ColorCycle;
                                                    Style_item.LightSpeed = 8;
                                                    break;
                                                case EnumStyle.Wave:
                                                    Style_item.RGBMode = true;
                                                    List<ColorSetting> zoneDefaultList_Wave = new List<ColorSetting> {
                                                        new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true },
                                                        new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = true }
                                                    };

                                                    List<ColorSetting> cust_DefaultList_Wave = new List<ColorSetting>();
                                                    for (int j = 0; j < zoneDefaultList_Wave.Count; j++)
                                                    {
                                                        ColorSetting colorSetting = new ColorSetting
                                                        {
                                                            ColorR = Convert.ToByte(zoneDefaultList_Wave[j].ColorR),
                                                            ColorG = Convert.ToByte(zoneDefaultList_Wave[j].ColorG),
                                                            ColorB = Convert.ToByte(zoneDefaultList_Wave[j].ColorB),
                                                            ToggleButton = zoneDefaultList_Wave[j].ToggleButton
                                                        };
                                                        cust_DefaultList_Wave.Add(colorSetting);
                                                    }

                                                    Style_item.ColorBall_RGB = cust_DefaultList_Wave;
                                                    Style_item.LightSpeed = 8;
                                                    // The zone presets set WaveDirection 1 for both Wave
                                                    // and Radar.
                                                    Style_item.WaveDirection = 1;
                                                    break;
                                                case EnumStyle.Reactive:
                                                    // Of the colored presets, only the Reactive zone
                                                    // preset leaves RGBMode unset.
                                                    List<ColorSetting> zoneDefaultList_Reactive = new List<ColorSetting> { new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true } };
                                                    List<ColorSetting> cust_DefaultList_Reactive = new List<ColorSetting>();
                                                    for (int j = 0; j < zoneDefaultList_Reactive.Count; j++)
                                                    {
                                                        ColorSetting colorSetting = new ColorSetting
                                                        {
                                                            ColorR = Convert.ToByte(zoneDefaultList_Reactive[j].ColorR),
                                                            ColorG = Convert.ToByte(zoneDefaultList_Reactive[j].ColorG),
                                                            ColorB = Convert.ToByte(zoneDefaultList_Reactive[j].ColorB),
                                                            ToggleButton = zoneDefaultList_Reactive[j].ToggleButton
                                                        };
                                                        cust_DefaultList_Reactive.Add(colorSetting);
                                                    }
                                                    Style_item.ColorBall_RGB = cust_DefaultList_Reactive;
                                                    Style_item.LightSpeed = 4;
                                                    break;
                                                case EnumStyle.Dance:
                                                    // The Dance preset sets only LightSpeed and carries
                                                    // no color list.
                                                    Style_item.LightSpeed = 3;
                                                    break;
                                                case EnumStyle.Radar:
                                                    Style_item.RGBMode = true;
                                                    List<ColorSetting> zoneDefaultList_Radar = new List<ColorSetting> { new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true } };
                                                    List<ColorSetting> cust_DefaultList_Radar = new List<ColorSetting>();
                                                    for (int j = 0; j < zoneDefaultList_Radar.Count; j++)
                                                    {
                                                        ColorSetting colorSetting = new ColorSetting
                                                        {
                                                            ColorR = Convert.ToByte(zoneDefaultList_Radar[j].ColorR),
                                                            ColorG = Convert.ToByte(zoneDefaultList_Radar[j].ColorG),
                                                            ColorB = Convert.ToByte(zoneDefaultList_Radar[j].ColorB),
                                                            ToggleButton = zoneDefaultList_Radar[j].ToggleButton
                                                        };
                                                        cust_DefaultList_Radar.Add(colorSetting);
                                                    }
                                                    Style_item.ColorBall_RGB = cust_DefaultList_Radar;
                                                    Style_item.LightSpeed = 3;
                                                    Style_item.WaveDirection = 1;
                                                    // WaveLenth 2 matches the top-level Radar
                                                    // WaveLength, while WaveDirection here is 1 instead
                                                    // of the top-level Direction 9.
                                                    Style_item.WaveLenth = 2;
                                                    break;
                                                // The Off preset gets an item with only Style set,
                                                // so it still takes position 0 and keeps positions
                                                // equal to enum values.
                                                case EnumStyle.Off:
                                                    break;
                                                default:
                                                    break;
                                            }
                                            // Every value is appended, Off included, and that is
                                            // what makes Cust_StyleSelectedIndex 4 land on Wave.
                                            Cust_Style_Item.List_StyleItem.Add(Style_item);
                                        }

                                        // Adds the finished zone entry only after all eight
                                        // presets are in place, so each added zone is complete.
                                        StyleSetting.Device_Customized_Setting.List_Cust_Style_ComboBox.Add(Cust_Style_Item);
                                    }
                                }
                                break;
                            // Off and any style without a case keep only the shared defaults: LED
                            // effect on and brightness 3.
                            case EnumStyle.Off:
                                break;
                            default:
                                break;
                        }
                        // Appends exactly once per style, and the index is advanced right after,
                        // keeping StyleIndex in step with the list position.
                        DataCenter.CurrentList_StyleSetting.Add(StyleSetting);
                        index++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the source file name of the current stack frame, this method's name and the
                // full exception text. The method then returns normally, so callers get no signal
                // that the defaults were not fully built. Without debug symbols GetFileName
                // returns null, and the message then starts with an empty name.
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name
                      + " Error : " + ex.ToString());
            }
        }
    }
}
