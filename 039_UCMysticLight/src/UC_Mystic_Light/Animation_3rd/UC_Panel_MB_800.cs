/*
 * Builds and drives a WPF panel of style buttons for one lighting part. It seeds default per-style
 * settings, reflects the chosen style in controls owned by MainData.main_window, and writes the
 * current profile to registry values under "LED" as data plus a command name. All of it runs
 * against shared static state in MainData and DataCenter, so the current part index, device index,
 * profile index and style lists must be in place before the load methods run. UI_Loaded and
 * UI_Loaded_byCancel queue work on the dispatcher that calls List_Profile_Init, re-selects the
 * saved style's button through Button_Style_Click, and may call Set_Device_Light.
 * Button_Style_Click records the style index and hands control layout to LoadUI_StyleSetting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Win32;


namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_MB_800.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_MB_800 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Key for the current part's profile, built as MainDevice + "_" + ShowName of the entry at
        /// CurrentPart_DeviceIndex. An entry with MainDevice "X" and ShowName "Y" gives "X_Y".
        /// List_Profile_Init, UI_Loaded and UI_Loaded_byCancel each rebuild it. List_Profile_Init
        /// passes it to the profile check and uses it as the DeviceName of any DeviceSetting it
        /// seeds.
        /// </summary>
        public string strCurrentPartMainDevice = string.Empty;
        /// <summary>
        /// While this is true, Set_Device_Light returns before writing anything to the registry.
        /// UI_Loaded snapshots it before queuing its delegate, raises it again around its own
        /// Set_Device_Light call and clears it afterwards. A load flagged as a device change
        /// therefore shows the panel without sending a preview.
        /// </summary>
        public bool ChangeDeviceIndex;

        public UC_Panel_MB_800()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because WrapPanel_Button_Style is created by the
            // XAML load. Because of this order, the style buttons already exist when UI_Loaded
            // later searches them for the saved style.
            UpdateStyleZone();
        }

        /// <summary>
        /// Rebuilds the style buttons from the Style list of the current part, one Button_Style per
        /// kept entry, in list order, each wired to Button_Style_Click. Clearing the panel first
        /// keeps repeated calls from stacking duplicate buttons. Any exception, such as an
        /// out-of-range part index, is logged and leaves the panel with whatever buttons were added
        /// before the failure.
        /// </summary>
        public void UpdateStyleZone()
        {
            try
            {
                #region Style建立
                WrapPanel_Button_Style.Children.Clear();
                // A CurrentPartIndex of -1 falls back to part 0, so before any part is selected
                // the buttons show part 0's styles. Any other index outside List_PartItem throws
                // into the catch below.
                foreach (var item in MainData.List_PartItem[MainData.main_window.CurrentPartIndex != -1 ? MainData.main_window.CurrentPartIndex : 0].Style)
                {
                    // The three DT_ styles are gated by platform. Each is shown only when
                    // PlatformInfo.Model or PlatformInfo.MKT contains its matching text; for
                    // example, DT_MEG needs "DT MEG" in one of the two. A DT_ style that fails its
                    // own check is dropped without any message. Every other style is always added.
                    if (item.Equals(EnumStyle.DT_MAG) || item.Equals(EnumStyle.DT_MEG) || item.Equals(EnumStyle.DT_MPG))
                    {
                        if (
                            (item.Equals(EnumStyle.DT_MAG) && (DataCenter.PlatformInfo.Model.Contains("DT MAG") || DataCenter.PlatformInfo.MKT.Contains("DT MAG"))) ||
                            (item.Equals(EnumStyle.DT_MEG) && (DataCenter.PlatformInfo.Model.Contains("DT MEG") || DataCenter.PlatformInfo.MKT.Contains("DT MEG"))) ||
                            (item.Equals(EnumStyle.DT_MPG) && (DataCenter.PlatformInfo.Model.Contains("DT MPG") || DataCenter.PlatformInfo.MKT.Contains("DT MPG")))
                           )
                        {
                            Button_Style _Button_Style = new Button_Style(item);
                            _Button_Style.Click += Button_Style_Click;
                            WrapPanel_Button_Style.Children.Add(_Button_Style);
                        }
                    }
                    else
                    {
                        Button_Style _Button_Style = new Button_Style(item);
                        _Button_Style.Click += Button_Style_Click;
                        WrapPanel_Button_Style.Children.Add(_Button_Style);
                    }
                }
                WrapPanel_Button_Style.Visibility = Visibility.Visible;
                #endregion
            }
            catch (Exception ex)
            {
                // The error line carries the source file name of the first stack frame plus the
                // method name. When that frame has no file information, Path.GetFileName returns
                // null and the file part comes out empty in the concatenation. The same pattern is
                // repeated in every catch below.
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        /// <summary>
        /// Makes sure the current part has profile data. It sets the shared CurrentMainDeviceName
        /// and creates the ProfileFunction on first use. Only when CheckProfile_noLoadProfile
        /// reports false for this device name does it seed a DeviceSetting and one StyleSetting per
        /// style of DataCenter.CurrentPartItem with default values. When the check passes, it
        /// returns after setting the name and changes nothing else.
        /// </summary>
        public void List_Profile_Init()
        {
            try
            {
                // Uses CurrentPart_DeviceIndex, so the name follows the device entry. An index of
                // -1 throws here, and the catch logs it with nothing seeded.
                DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice + "_" + MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName;
                strCurrentPartMainDevice = DataCenter.CurrentMainDeviceName;
                if (DataCenter.CurrentProfileFunction == null)
                {
                    DataCenter.CurrentProfileFunction = new ProfileFunction();
                }
                if (!DataCenter.CurrentProfileFunction.CheckProfile_noLoadProfile(strCurrentPartMainDevice))
                {
                    // The shared list is created lazily so that the Add below has a target on the
                    // first run.
                    if (DataCenter.CurrentList_DeviceSetting == null)
                    {
                        DataCenter.CurrentList_DeviceSetting = new List<DeviceSetting>();
                    }
                    // A new DeviceSetting is appended only while no current device setting exists.
                    // Its StyleSelectIndex is the position of EnumStyle.Default in the current
                    // part's Style list, or -1 from FindIndex when that part has no Default.
                    // UI_Loaded later indexes Style with this value, so a -1 makes that lookup
                    // throw, and the exception is logged there.
                    if (DataCenter.CurrentDeviceSetting == null)
                    {
                        DeviceSetting _DeviceSetting = new DeviceSetting()
                        {
                            DeviceName = strCurrentPartMainDevice,
                            StyleSelectIndex = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Style.FindIndex(x => x == EnumStyle.Default),
                            StyleData = new List<StyleSetting>()
                        };
                        DataCenter.CurrentList_DeviceSetting.Add(_DeviceSetting);
                    }

                    // count tracks each style's position, so StyleIndex matches the style's index
                    // in CurrentPartItem.Style. For Style [Off, Steady, Wave], the settings get
                    // StyleIndex 0, 1 and 2. Every style gets LEDEffect true; only the cases below
                    // add colors and numeric values.
                    int count = 0;
                    foreach (var item in DataCenter.CurrentPartItem.Style)
                    {
                        StyleSetting _StyleSetting = new StyleSetting()
                        {
                            StyleIndex = count,
                            Style = item,
                            LEDEffect = true,
                        };
                        // Each case builds a literal default palette and copies it entry by entry
                        // into new ColorSetting objects, so the stored colors never share
                        // instances with the local template list. Brightness defaults to 5, the
                        // top of the 1 to 5 range that LoadUI_StyleSetting gives the brightness
                        // slider. Speed, Direction and CycleNumber are set only in the cases that
                        // assign them.
                        switch (item)
                        {
                            case EnumStyle.Steady:
                                {
                                    // Steady gets a single red color (255, 0, 0) and a brightness,
                                    // with no speed. This matches LoadUI_StyleSetting, which shows
                                    // only the brightness grid and one color checkbox for this
                                    // style.
                                    var List_RGB_Default = new List<ColorSetting>()
                                    {
                                        new ColorSetting()
                                        {
                                            ColorR = 255,
                                            ColorG = 0,
                                            ColorB = 0
                                        }
                                    };
                                    _StyleSetting.Color = new List<ColorSetting>();
                                    for (int j = 0; j < List_RGB_Default.Count; j++)
                                    {
                                        ColorSetting _ColorSetting = new ColorSetting()
                                        {
                                            ColorR = List_RGB_Default[j].ColorR,
                                            ColorG = List_RGB_Default[j].ColorG,
                                            ColorB = List_RGB_Default[j].ColorB,
                                        };
                                        _StyleSetting.Color.Add(_ColorSetting);
                                    }
                                    _StyleSetting.Brightness = 5;
                                }
                                break;
                            // Breath gets the same single red as Steady plus Speed 2.
                            // LoadUI_StyleSetting shows both the speed and the brightness grid for
                            // it.
                            case EnumStyle.Breath:
                                {
                                    var List_RGB_Default = new List<ColorSetting>()
                                    {
                                        new ColorSetting()
                                        {
                                            ColorR = 255,
                                            ColorG = 0,
                                            ColorB = 0
                                        }
                                    };
                                    _StyleSetting.Color = new List<ColorSetting>();
                                    for (int j = 0; j < List_RGB_Default.Count; j++)
                                    {
                                        ColorSetting _ColorSetting = new ColorSetting()
                                        {
                                            ColorR = List_RGB_Default[j].ColorR,
                                            ColorG = List_RGB_Default[j].ColorG,
                                            ColorB = List_RGB_Default[j].ColorB,
                                        };
                                        _StyleSetting.Color.Add(_ColorSetting);
                                    }
                                    _StyleSetting.Speed = 2;
                                    _StyleSetting.Brightness = 5;
                                }
                                break;
                            // Wave starts with RGBMode true and four colors: red, green, blue and
                            // white. Each has ToggleButton true, so LoadUI_StyleSetting draws all
                            // four fully opaque. It also gets Speed 2, Direction 4 and CycleNumber
                            // 30.
                            case EnumStyle.Wave:
                                {
                                    _StyleSetting.RGBMode = true;
                                    var List_RGB_Default = new List<ColorSetting>()
                                    {
                                        new ColorSetting()
                                        {
                                            ColorR = 255,
                                            ColorG = 0,
                                            ColorB = 0,
                                            ToggleButton = true
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 0,
                                            ColorG = 255,
                                            ColorB = 0,
                                            ToggleButton = true
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 0,
                                            ColorG = 0,
                                            ColorB = 255,
                                            ToggleButton = true
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 255,
                                            ColorG = 255,
                                            ColorB = 255,
                                            ToggleButton = true
                                        },
                                    };
                                    _StyleSetting.Color = new List<ColorSetting>();
                                    for (int j = 0; j < List_RGB_Default.Count; j++)
                                    {
                                        // ToggleButton is set to true here rather than copied from
                                        // the template entry, so the stored copy is always toggled
                                        // on, whatever the template holds.
                                        ColorSetting _ColorSetting = new ColorSetting()
                                        {
                                            ColorR = List_RGB_Default[j].ColorR,
                                            ColorG = List_RGB_Default[j].ColorG,
                                            ColorB = List_RGB_Default[j].ColorB,
                                            ToggleButton = true

                                        };
                                        _StyleSetting.Color.Add(_ColorSetting);
                                    }
                                    _StyleSetting.Speed = 2;
                                    _StyleSetting.Brightness = 5;
                                    _StyleSetting.Direction = 4;
                                    _StyleSetting.CycleNumber = 30;
                                }
                                break;
                            // Flame gets two colors, red and (255, 100, 0), with Speed 2.
                            // LoadUI_StyleSetting adds two color checkboxes for this style, one
                            // for each default color.
                            case EnumStyle.Flame:
                                {
                                    var List_RGB_Default = new List<ColorSetting>()
                                    {
                                        new ColorSetting()
                                        {
                                            ColorR = 255,
                                            ColorG = 0,
                                            ColorB = 0
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 255,
                                            ColorG = 100,
                                            ColorB = 0
                                        },
                                    };
                                    _StyleSetting.Color = new List<ColorSetting>();
                                    for (int j = 0; j < List_RGB_Default.Count; j++)
                                    {
                                        ColorSetting _ColorSetting = new ColorSetting()
                                        {
                                            ColorR = List_RGB_Default[j].ColorR,
                                            ColorG = List_RGB_Default[j].ColorG,
                                            ColorB = List_RGB_Default[j].ColorB,
                                        };
                                        _StyleSetting.Color.Add(_ColorSetting);
                                    }
                                    _StyleSetting.Speed = 2;
                                    _StyleSetting.Brightness = 5;
                                }
                                break;
                            // CPUTemp gets three colors in the order green, blue, red, with no
                            // speed. This is the same triple that LoadUI_StyleSetting falls back
                            // to when the MultiColorsMB_CPUTemp registry value is empty.
                            case EnumStyle.CPUTemp:
                                {
                                    var List_RGB_Default = new List<ColorSetting>()
                                    {
                                        new ColorSetting()
                                        {
                                            ColorR = 0,
                                            ColorG = 255,
                                            ColorB = 0
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 0,
                                            ColorG = 0,
                                            ColorB = 255
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 255,
                                            ColorG = 0,
                                            ColorB = 0
                                        },
                                    };
                                    _StyleSetting.Color = new List<ColorSetting>();
                                    for (int j = 0; j < List_RGB_Default.Count; j++)
                                    {
                                        ColorSetting _ColorSetting = new ColorSetting()
                                        {
                                            ColorR = List_RGB_Default[j].ColorR,
                                            ColorG = List_RGB_Default[j].ColorG,
                                            ColorB = List_RGB_Default[j].ColorB,
                                        };
                                        _StyleSetting.Color.Add(_ColorSetting);
                                    }
                                    _StyleSetting.Brightness = 5;
                                }
                                break;
                            // ColorRing uses the same defaults as Wave: RGB mode, the four
                            // toggled-on colors red, green, blue and white, Speed 2, Brightness 5,
                            // Direction 4 and CycleNumber 30.
                            case EnumStyle.ColorRing:
                                {
                                    _StyleSetting.RGBMode = true;
                                    var List_RGB_Default = new List<ColorSetting>()
                                    {
                                        new ColorSetting()
                                        {
                                            ColorR = 255,
                                            ColorG = 0,
                                            ColorB = 0,
                                            ToggleButton = true
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 0,
                                            ColorG = 255,
                                            ColorB = 0,
                                            ToggleButton = true
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 0,
                                            ColorG = 0,
                                            ColorB = 255,
                                            ToggleButton = true
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 255,
                                            ColorG = 255,
                                            ColorB = 255,
                                            ToggleButton=true,
                                        },
                                    };
                                    _StyleSetting.Color = new List<ColorSetting>();
                                    for (int j = 0; j < List_RGB_Default.Count; j++)
                                    {
                                        ColorSetting _ColorSetting = new ColorSetting()
                                        {
                                            ColorR = List_RGB_Default[j].ColorR,
                                            ColorG = List_RGB_Default[j].ColorG,
                                            ColorB = List_RGB_Default[j].ColorB,
                                            ToggleButton = true

                                        };
                                        _StyleSetting.Color.Add(_ColorSetting);
                                    }
                                    _StyleSetting.Speed = 2;
                                    _StyleSetting.Brightness = 5;
                                    _StyleSetting.Direction = 4;
                                    _StyleSetting.CycleNumber = 30;
                                }
                                break;
                            // Lightning gets one red color with Speed 2, the same as Breath.
                            case EnumStyle.Lightning:
                                {
                                    var List_RGB_Default = new List<ColorSetting>()
                            {
                                new ColorSetting()
                                {
                                    ColorR = 255,
                                    ColorG = 0,
                                    ColorB = 0
                                }
                            };
                                    _StyleSetting.Color = new List<ColorSetting>();
                                    for (int j = 0; j < List_RGB_Default.Count; j++)
                                    {
                                        ColorSetting _ColorSetting = new ColorSetting()
                                        {
                                            ColorR = List_RGB_Default[j].ColorR,
                                            ColorG = List_RGB_Default[j].ColorG,
                                            ColorB = List_RGB_Default[j].ColorB,
                                        };
                                        _StyleSetting.Color.Add(_ColorSetting);
                                    }
                                    _StyleSetting.Speed = 2;
                                    _StyleSetting.Brightness = 5;
                                }
                                break;
                            // MusicRecreation gets one red color, no speed and CycleNumber 30.
                            // LoadUI_StyleSetting shows only the brightness grid for it.
                            case EnumStyle.MusicRecreation:
                                {
                                    var List_RGB_Default = new List<ColorSetting>()
                            {
                                new ColorSetting()
                                {
                                    ColorR = 255,
                                    ColorG = 0,
                                    ColorB = 0
                                }
                            };
                                    _StyleSetting.Color = new List<ColorSetting>();
                                    for (int j = 0; j < List_RGB_Default.Count; j++)
                                    {
                                        ColorSetting _ColorSetting = new ColorSetting()
                                        {
                                            ColorR = List_RGB_Default[j].ColorR,
                                            ColorG = List_RGB_Default[j].ColorG,
                                            ColorB = List_RGB_Default[j].ColorB,
                                        };
                                        _StyleSetting.Color.Add(_ColorSetting);
                                    }
                                    _StyleSetting.Brightness = 5;
                                    _StyleSetting.CycleNumber = 30;
                                }
                                break;
                            // Meteor repeats the Wave defaults: RGB mode, four toggled-on colors,
                            // Speed 2, Direction 4 and CycleNumber 30.
                            case EnumStyle.Meteor:
                                {
                                    _StyleSetting.RGBMode = true;
                                    var List_RGB_Default = new List<ColorSetting>()
                                    {
                                        new ColorSetting()
                                        {
                                            ColorR = 255,
                                            ColorG = 0,
                                            ColorB = 0,
                                            ToggleButton = true
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 0,
                                            ColorG = 255,
                                            ColorB = 0,
                                            ToggleButton = true
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 0,
                                            ColorG = 0,
                                            ColorB = 255,
                                            ToggleButton = true
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 255,
                                            ColorG = 255,
                                            ColorB = 255,
                                            ToggleButton = true
                                        },
                                    };
                                    _StyleSetting.Color = new List<ColorSetting>();
                                    for (int j = 0; j < List_RGB_Default.Count; j++)
                                    {
                                        ColorSetting _ColorSetting = new ColorSetting()
                                        {
                                            ColorR = List_RGB_Default[j].ColorR,
                                            ColorG = List_RGB_Default[j].ColorG,
                                            ColorB = List_RGB_Default[j].ColorB,
                                            ToggleButton = true

                                        };
                                        _StyleSetting.Color.Add(_ColorSetting);
                                    }
                                    _StyleSetting.Speed = 2;
                                    _StyleSetting.Brightness = 5;
                                    _StyleSetting.Direction = 4;
                                    _StyleSetting.CycleNumber = 30;
                                }
                                break;
                            // The DT_ styles differ from the RGB-mode styles in two ways: RGBMode
                            // is false and Speed is 3. Each still has four toggled-on preset
                            // colors, Brightness 5, Direction 4 and CycleNumber 30.
                            // LoadUI_StyleSetting shows no color controls for these styles, so the
                            // presets are stored but not offered for editing there.
                            case EnumStyle.DT_MAG:
                                {
                                    _StyleSetting.RGBMode = false;
                                    var List_RGB_Default = new List<ColorSetting>()
                                    {
                                        new ColorSetting()
                                        {
                                            ColorR = 255,
                                            ColorG = 175,
                                            ColorB = 5,
                                            ToggleButton = true
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 175,
                                            ColorG = 165,
                                            ColorB = 0,
                                            ToggleButton = true
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 255,
                                            ColorG = 210,
                                            ColorB = 0,
                                            ToggleButton = true
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 200,
                                            ColorG = 195,
                                            ColorB = 5,
                                            ToggleButton = true
                                        },
                                    };
                                    _StyleSetting.Color = new List<ColorSetting>();
                                    for (int j = 0; j < List_RGB_Default.Count; j++)
                                    {
                                        ColorSetting _ColorSetting = new ColorSetting()
                                        {
                                            ColorR = List_RGB_Default[j].ColorR,
                                            ColorG = List_RGB_Default[j].ColorG,
                                            ColorB = List_RGB_Default[j].ColorB,
                                            ToggleButton = true

                                        };
                                        _StyleSetting.Color.Add(_ColorSetting);
                                    }
                                    _StyleSetting.Speed = 3;
                                    _StyleSetting.Brightness = 5;
                                    _StyleSetting.Direction = 4;
                                    _StyleSetting.CycleNumber = 30;
                                }
                                break;
                            // DT_MEG has the same shape as DT_MAG, with its own four preset
                            // colors.
                            case EnumStyle.DT_MEG:
                                {
                                    _StyleSetting.RGBMode = false;
                                    var List_RGB_Default = new List<ColorSetting>()
                                    {
                                        new ColorSetting()
                                        {
                                            ColorR = 255,
                                            ColorG = 0,
                                            ColorB = 110,
                                            ToggleButton = true
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 180,
                                            ColorG = 0,
                                            ColorB = 70,
                                            ToggleButton = true
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 255,
                                            ColorG = 25,
                                            ColorB = 140,
                                            ToggleButton = true
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 200,
                                            ColorG = 5,
                                            ColorB = 95,
                                            ToggleButton = true
                                        },
                                    };
                                    _StyleSetting.Color = new List<ColorSetting>();
                                    for (int j = 0; j < List_RGB_Default.Count; j++)
                                    {
                                        ColorSetting _ColorSetting = new ColorSetting()
                                        {
                                            ColorR = List_RGB_Default[j].ColorR,
                                            ColorG = List_RGB_Default[j].ColorG,
                                            ColorB = List_RGB_Default[j].ColorB,
                                            ToggleButton = true

                                        };
                                        _StyleSetting.Color.Add(_ColorSetting);
                                    }
                                    _StyleSetting.Speed = 3;
                                    _StyleSetting.Brightness = 5;
                                    _StyleSetting.Direction = 4;
                                    _StyleSetting.CycleNumber = 30;
                                }
                                break;
                            // DT_MPG has the same shape as DT_MAG, with its own four preset
                            // colors.
                            case EnumStyle.DT_MPG:
                                {
                                    _StyleSetting.RGBMode = false;
                                    var List_RGB_Default = new List<ColorSetting>()
                                    {
                                        new ColorSetting()
                                        {
                                            ColorR = 255,
                                            ColorG = 115,
                                            ColorB = 14,
                                            ToggleButton = true
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 160,
                                            ColorG = 70,
                                            ColorB = 10,
                                            ToggleButton = true
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 255,
                                            ColorG = 132,
                                            ColorB = 18,
                                            ToggleButton = true
                                        },
                                        new ColorSetting()
                                        {
                                            ColorR = 210,
                                            ColorG = 95,
                                            ColorB = 12,
                                            ToggleButton = true
                                        },
                                    };
                                    _StyleSetting.Color = new List<ColorSetting>();
                                    for (int j = 0; j < List_RGB_Default.Count; j++)
                                    {
                                        ColorSetting _ColorSetting = new ColorSetting()
                                        {
                                            ColorR = List_RGB_Default[j].ColorR,
                                            ColorG = List_RGB_Default[j].ColorG,
                                            ColorB = List_RGB_Default[j].ColorB,
                                            ToggleButton = true

                                        };
                                        _StyleSetting.Color.Add(_ColorSetting);
                                    }
                                    _StyleSetting.Speed = 3;
                                    _StyleSetting.Brightness = 5;
                                    _StyleSetting.Direction = 4;
                                    _StyleSetting.CycleNumber = 30;
                                }
                                break;
                            // Off, and any style without a case here (Default among them), keeps
                            // only StyleIndex, Style and LEDEffect, because Color is not assigned
                            // for it. LoadUI_StyleSetting's Color?.Count loops handle a null Color
                            // without indexing it.
                            case EnumStyle.Off:
                                break;

                        }
                        // The setting is appended to the shared style list. This method does not
                        // clear that list first, and the entries are added in the same order as
                        // CurrentPartItem.Style.
                        DataCenter.CurrentList_StyleSetting.Add(_StyleSetting);
                        count++;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        #region Button_Style
        /// <summary>
        /// Prepares the panel for the current part. Synchronously, it checks the part and device
        /// indices and the profile range, then switches main_window between the style controls and
        /// the per-key panels. The profile work, the style reselection, the preview push and the
        /// Apply/Cancel states are queued with BeginInvoke, so they run later on the UI thread
        /// rather than inside this call.
        /// </summary>
        public void UI_Loaded()
        {
            // A -1 in either index means no part or device is selected, and nothing is changed in
            // that case.
            if (MainData.main_window.CurrentPartIndex == -1 || MainData.main_window.CurrentPart_DeviceIndex == -1)
            {
                return;
            }

            // Only profile indices 1 to 3 are handled. A value of 0, 4 or anything else outside
            // that range leaves the UI untouched.
            if (DataCenter.CurrentProfileIndex < 1 || DataCenter.CurrentProfileIndex > 3)
                return;

            // Parts whose ShowName contains "JARGB_V2_" or "EZ Conn" take a short path. The speed
            // slider, brightness slider and per-key panels are hidden, Apply is enabled and Cancel
            // is hidden. The method then returns without queuing the profile work or any preview.
            if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ShowName.Contains("JARGB_V2_") || MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ShowName.Contains("EZ Conn"))
            {
                MainData.main_window.Slider_Speed.Visibility = Visibility.Collapsed;
                MainData.main_window.Slider_Brightness.Visibility = Visibility.Collapsed;
                MainData.main_window.Canvas_DevicePanel_PerKey.Visibility = Visibility.Collapsed;
                MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Collapsed;
                MainData.main_window.Button_Apply.IsEnabled = true;
                MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Collapsed;
                return;
            }
            else
            {
                // Every other part hides the main-window style picker, palettes, favorite colors
                // and sliders. It shows the per-key canvas and the basic grid instead, which
                // LoadUI_StyleSetting then fills.
                MainData.main_window.rectMainStyleLine.Visibility = Visibility.Collapsed;
                MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Collapsed;
                MainData.main_window.ComboBox_Style.Visibility = Visibility.Collapsed;
                MainData.main_window.ColorPalette.Visibility = Visibility.Collapsed;
                MainData.main_window.ColorPalette2.Visibility = Visibility.Collapsed;
                MainData.main_window.tbFavoriteColor.Visibility = Visibility.Collapsed;
                MainData.main_window.canFavoriteColors.Visibility = Visibility.Collapsed;
                MainData.main_window.Slider_Speed.Visibility = Visibility.Collapsed;
                MainData.main_window.Slider_Brightness.Visibility = Visibility.Collapsed;
                MainData.main_window.Canvas_DevicePanel_PerKey.Visibility = Visibility.Visible;
                MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
            }
            strCurrentPartMainDevice = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice + "_" + MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName;
            // The snapshot is taken now because the queued delegate runs later, when the field may
            // already have changed. The delegate's checks rely on this copy, not on the field.
            bool _ChangeDeviceIndex = ChangeDeviceIndex;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Profile data must exist before the reselection loop, because that loop
                    // indexes CurrentList_DeviceSetting with CurrentDeviceSettingIndex.
                    List_Profile_Init();
                    // Re-selects the saved style by finding the first button whose style equals
                    // the part's Style[StyleSelectIndex] and calling the click handler directly. A
                    // direct call gives the button no focus. The handler's focus-gated select-all
                    // update and preview push therefore run only if the button already held focus.
                    foreach (var item in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                    {
                        if (item.EnumStyle_Button == MainData.List_PartItem[MainData.main_window.CurrentPartIndex != -1 ? MainData.main_window.CurrentPartIndex : 0].Style[DataCenter.CurrentList_DeviceSetting[DataCenter.CurrentDeviceSettingIndex].StyleSelectIndex])
                        {
                            Button_Style_Click(item, null);
                            break;
                        }
                    }
                    // The registry string comparison is exact, so "true" or "TRUE" does not match.
                    // When it does match, Apply and Cancel are disabled and the delegate stops
                    // before any preview is sent or the INI file is read.
                    if (MainData.GetRegKey("LED", "VoiceMLSwitch") == "True")
                    {
                        MainData.main_window.Button_Apply.IsEnabled = false;
                        MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                        return;
                    }
                    // The same outcome follows when the AI engine status check reports true.
                    // Set_Device_Light also checks this, but returning here additionally skips the
                    // INI comparison below.
                    if (MainData.main_window.Check_AIEngine_Status())
                    {
                        MainData.main_window.Button_Apply.IsEnabled = false;
                        MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                        return;
                    }
                    // Raising the flag makes Set_Device_Light return early, so a device-change
                    // load never writes a preview; the flag is cleared right after. When the
                    // snapshot is false, the field is left alone. Set_Device_Light still returns
                    // early if something set the field to true in the meantime.
                    if (_ChangeDeviceIndex==true)
                        ChangeDeviceIndex = true;

                    Set_Device_Light();

                    if (_ChangeDeviceIndex == true)
                        ChangeDeviceIndex = false;

                    // ProfileInfo.cfg holds the last per-key profile index under section
                    // CurrentProfileIndex_PerKey, key Index, which is read with the default "-1".
                    // The UI is locked when a stored index exists and differs from the current
                    // one, for example a stored "2" while CurrentProfileIndex is 1. A stored "1",
                    // or a missing value read as "-1", takes the normal branch.
                    Class_INI _Class_INI = new Class_INI("ProfileInfo.cfg");
                    if (DataCenter.CurrentProfileIndex.ToString() != _Class_INI.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") && _Class_INI.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1")
                    {
                        DataCenter.ML_LockUI();
                    }
                    else//一般顯示
                    {
                        // In the normal branch, Apply and Cancel start disabled unless this load
                        // is a device change. The JARGB_V2_/EZ Conn test checks the part as it
                        // stands when the delegate runs, not when UI_Loaded was called.
                        if (!_ChangeDeviceIndex && !MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ShowName.Contains("JARGB_V2_") && !MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ShowName.Contains("EZ Conn"))
                        {
                            MainData.main_window.Button_Apply.IsEnabled = false;
                            MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
                }
            }));
        }
        public void UI_Loaded_byCancel()
        {
            if (MainData.main_window.CurrentPartIndex == -1 || MainData.main_window.CurrentPart_DeviceIndex == -1)
            {
                return;
            }

            // Reloads the profile numbered 1 through main_window.profileFunction, then rebuilds
            // the panel much like UI_Loaded. The reload happens after the index guard but before
            // the profile range check, so it runs even when CurrentProfileIndex then turns out to
            // be outside 1 to 3. Unlike UI_Loaded, this path leaves the sliders' visibility as it
            // is.
            MainData.main_window.profileFunction.LoadProfile(1);

            if (DataCenter.CurrentProfileIndex < 1 || DataCenter.CurrentProfileIndex > 3)
                return;

            // For JARGB_V2_ and EZ Conn parts, the per-key panels are hidden and Apply is enabled.
            // The method continues only when main_window.bleaveallsync is true, after re-selecting
            // CurrentPartIndex in ComboBox_Device. When bleaveallsync is false, it returns here
            // without queuing any work.
            if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ShowName.Contains("JARGB_V2_") || MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ShowName.Contains("EZ Conn"))
            {
                MainData.main_window.Canvas_DevicePanel_PerKey.Visibility = Visibility.Collapsed;
                MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Collapsed;
                MainData.main_window.Button_Apply.IsEnabled = true;
                MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Collapsed;

                if (MainData.main_window.bleaveallsync) 
                {
                    // Comparing Count with the index keeps SelectedIndex in range. With 3 items,
                    // index 2 is selected and index 3 is skipped, leaving the current selection.
                    if (MainData.main_window.ComboBox_Device.Items.Count > MainData.main_window.CurrentPartIndex)
                        MainData.main_window.ComboBox_Device.SelectedIndex = MainData.main_window.CurrentPartIndex;
                }
                else
                {
                    return;
                }
            }
            else
            {
                MainData.main_window.rectMainStyleLine.Visibility = Visibility.Collapsed;
                MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Collapsed;
                MainData.main_window.ComboBox_Style.Visibility = Visibility.Collapsed;
                MainData.main_window.ColorPalette.Visibility = Visibility.Collapsed;
                MainData.main_window.ColorPalette2.Visibility = Visibility.Collapsed;
                MainData.main_window.tbFavoriteColor.Visibility = Visibility.Collapsed;
                MainData.main_window.canFavoriteColors.Visibility = Visibility.Collapsed;
                MainData.main_window.Canvas_DevicePanel_PerKey.Visibility = Visibility.Visible;
                MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
            }
            strCurrentPartMainDevice = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice + "_" + MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName;

            bool _ChangeDeviceIndex = ChangeDeviceIndex;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // The order differs from UI_Loaded: the preview is sent before the saved style
                    // button is re-selected, and ChangeDeviceIndex is never raised or cleared
                    // here. Set_Device_Light's own gates, including the current value of
                    // ChangeDeviceIndex, decide whether anything is written.
                    List_Profile_Init();
                    Set_Device_Light();
                    foreach (var item in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                    {
                        if (item.EnumStyle_Button == MainData.List_PartItem[MainData.main_window.CurrentPartIndex != -1 ? MainData.main_window.CurrentPartIndex : 0].Style[DataCenter.CurrentList_DeviceSetting[DataCenter.CurrentDeviceSettingIndex].StyleSelectIndex])
                        {
                            Button_Style_Click(item, null);
                            break;
                        }
                    }

                    if (MainData.GetRegKey("LED", "VoiceMLSwitch") == "True")
                    {
                        MainData.main_window.Button_Apply.IsEnabled = false;
                        MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                        return;
                    }
                    if (MainData.main_window.Check_AIEngine_Status())
                    {
                        MainData.main_window.Button_Apply.IsEnabled = false;
                        MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                        return;
                    }
                    // Apply and Cancel are disabled only when the stored per-key index is missing
                    // or equals CurrentProfileIndex, and the part is not JARGB_V2_ or EZ Conn. A
                    // stored index that differs leaves both buttons in their current state, and
                    // this path applies no UI lock, unlike UI_Loaded.
                    Class_INI _Class_INI = new Class_INI("ProfileInfo.cfg");
                    if (DataCenter.CurrentProfileIndex.ToString() != _Class_INI.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") && _Class_INI.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1")
                    {
                    }
                    else//一般顯示
                    {
                        if (!MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ShowName.Contains("JARGB_V2_") && !MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ShowName.Contains("EZ Conn"))
                        {
                            MainData.main_window.Button_Apply.IsEnabled = false;
                            MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
                }
            }));
        }

        /// <summary>
        /// Sends the current profile to the registry as a preview command, but only when nothing
        /// else holds the lighting. It returns without writing when the AI engine check is true,
        /// when a visible GameSyncCheck or visible CheckBox_EnableSwitch is checked, when
        /// main_window's second status check reports true, or while ChangeDeviceIndex is set.
        /// </summary>
        public void Set_Device_Light()
        {
            if (MainData.main_window.Check_AIEngine_Status())
            {
                return;
            }
            // A hidden checkbox never blocks the preview, whatever its IsChecked value. The ==
            // true comparison also treats an indeterminate (null) state as not checked.
            if (MainData.main_window.GameSyncCheck.Visibility == Visibility.Visible)
            {
                if (MainData.main_window.GameSyncCheck.IsChecked == true)
                {
                    return;
                }
            }
            if (MainData.main_window.CheckBox_EnableSwitch.Visibility == Visibility.Visible)
            {
                if (MainData.main_window.CheckBox_EnableSwitch.IsChecked == true)
                {
                    return;
                }
            }
            if (MainData.main_window.Check_SignalRGB_Status())
            {
                return;
            }
            if (ChangeDeviceIndex == true)
            {
                return;
            }

            try
            {
                // The handshake runs in a fixed order. ML_CMD is cleared first; after a fixed
                // pause the profile index and the JSON data are written; the command name is
                // written last. Anything that watches ML_CMD therefore sees the new command only
                // once ML_DATA already holds the matching profile.
                MainData.SetRegKey("LED", "ML_CMD", "");
                // SpinUntil with a condition that never becomes true always waits the full 10 ms
                // timeout. This makes a short, fixed block on the calling thread between clearing
                // the command and writing new data.
                SpinWait.SpinUntil(() => false, 10);
                // The whole DataCenter.CurrentProfileClass is serialized to JSON and sent, not
                // just the current style's settings.
                string strSend = CS_CommonAPI.EX_JSON.JSONSerializer(DataCenter.CurrentProfileClass);
                MainData.SetRegKey("LED", "ML_DATA_CurrentProfileIndex", DataCenter.CurrentProfileIndex);
                MainData.SetRegKey("LED", "ML_DATA", strSend);
                MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_MB800");
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Uses the same registry handshake as Set_Device_Light but ends with the
        /// "PreviewEffect_MB800_Save" command. None of Set_Device_Light's gates apply here, so it
        /// writes even while ChangeDeviceIndex is set or one of the status checks would have
        /// stopped a preview.
        /// </summary>
        public void SaveLightToFW()
        {
            try
            {
                MainData.SetRegKey("LED", "ML_CMD", "");
                SpinWait.SpinUntil(() => false, 10);
                string strSend = CS_CommonAPI.EX_JSON.JSONSerializer(DataCenter.CurrentProfileClass);
                MainData.SetRegKey("LED", "ML_DATA_CurrentProfileIndex", DataCenter.CurrentProfileIndex);
                MainData.SetRegKey("LED", "ML_DATA", strSend);
                MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_MB800_Save");
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Handles both real clicks and the direct calls from the load methods. It marks the
        /// clicked button through Tag, locks the UI when the style changes, and records the style's
        /// position as DataCenter.CurrentStyleIndex. It then redraws the setting controls through
        /// LoadUI_StyleSetting. Only for a focused button does it also refresh the select-all state
        /// and send a preview.
        /// </summary>
        private void Button_Style_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button_Style clickedButton = sender as Button_Style;
                // Tag drives the checked look. The clicked button gets "Checked" and every other
                // style button in the panel gets "UnChecked", so at most one style appears
                // selected.
                foreach (var item in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                {
                    item.Tag = ((Button_Style)item) == clickedButton ? "Checked" : "UnChecked";
                }

                try
                {
                    // ML_LockUI runs only when the style changes; re-selecting the current style
                    // leaves the lock state alone. Any exception here is swallowed, and
                    // List_Profile_Init runs instead so that the shared lists are built before the
                    // lookup below.
                    if (DataCenter.CurrentStyle != clickedButton.EnumStyle_Button)
                    {
                        DataCenter.ML_LockUI();
                    }
                }
                catch
                {
                    List_Profile_Init();
                }
                // A second attempt at initialization, made when there is no current part item
                // before the index loop reads its Style list.
                if (DataCenter.CurrentPartItem == null)
                {
                    List_Profile_Init();
                }
                // The first matching position wins. If the style is not in the part's list,
                // CurrentStyleIndex keeps its previous value. For Style [Off, Steady, Wave] and a
                // Wave button, the index becomes 2.
                for (int i = 0; i < DataCenter.CurrentPartItem.Style.Count; i++)
                {
                    if (DataCenter.CurrentPartItem.Style[i] == clickedButton.EnumStyle_Button)
                    {
                        DataCenter.CurrentStyleIndex = i;
                        break;
                    }
                }
                LoadUI_StyleSetting();
                // The focus test separates a user click from the load methods' direct calls, which
                // give the button no focus. Only a focused button leads to the MB select-all
                // update for the part at CurrentPartIndex and a preview push, and Set_Device_Light
                // may still refuse that push.
                if (clickedButton.IsFocused == true)
                {
                    string strCurrentPartMainDevice_tmp = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice + "_" + MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ShowName.ToString();
                    MainData.main_window.profileFunction.UpdateMBSelectAll(strCurrentPartMainDevice_tmp);
                    Set_Device_Light();
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Lays out main_window's setting controls for DataCenter.CurrentStyle. It first resets to
        /// a common baseline: setting grids collapsed, both color panels emptied and the RGB-mode
        /// radios cleared. The switch then re-adds only the controls the style uses and shows its
        /// grids. The tail checks the radios and sets the slider for the current RGB mode, speed,
        /// brightness and direction.
        /// </summary>
        public void LoadUI_StyleSetting()
        {
            try
            {
                // JARGB_V2_ and EZ Conn parts keep the basic per-key grid and the Cancel button
                // hidden. All other parts get both shown again.
                if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ShowName.Contains("JARGB_V2_") || MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ShowName.Contains("EZ Conn"))
                {
                    MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Collapsed;
                    MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Collapsed;
                }
                else
                {
                    MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
                    MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Visible;
                }

                MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
                MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Collapsed;
                MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
                MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_Brightness.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_Direction.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_CPUTemp.Visibility = Visibility.Collapsed;
                MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;
                WrapPanel_Button_Style.Visibility = Visibility.Visible;
                // Clearing detaches the shared main_window controls from these panels. WPF lets an
                // element have only one visual parent, so without this step the Add calls below
                // would throw on the second call.
                MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

                // Both RGB-mode radios are cleared so that, after the switch, only the one
                // matching CurrentRGBModeType ends up checked.
                MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
                MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;

                // Each case adds its controls in display order. The CheckBoxes among them are then
                // colored from CurrentStyleSetting.Color by Uid.
                switch (DataCenter.CurrentStyle)
                {
                    case EnumStyle.Off:
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        break;
                    case EnumStyle.Steady:
                        {
                            MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            // Checkboxes are matched to colors by Uid: Uid "1" takes Color[0], Uid
                            // "2" takes Color[1], and so on. When Color is null, i < Color?.Count
                            // compares against null and is false, so no checkbox is colored. A Uid
                            // that isn't a number makes Convert.ToInt32 throw into the outer
                            // catch, which skips the rest of the layout.
                            foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<System.Windows.Controls.CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(item.Uid) == i + 1)
                                    {
                                        item.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                            }

                        }
                        break;
                    case EnumStyle.Breath:
                        {
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<System.Windows.Controls.CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(item.Uid) == i + 1)
                                    {
                                        item.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                            }
                        }
                        break;
                    // Wave shows all three grids but limits Direction to the clockwise and
                    // counterclockwise radios. The first radio and the rainbow image are placed
                    // ahead of the second radio and the four color checkboxes.
                    case EnumStyle.Wave:
                        {
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                            MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Collapsed;
                            MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Collapsed;
                            MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Collapsed;
                            MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Collapsed;
                            MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                            foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<System.Windows.Controls.CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(item.Uid) == i + 1)
                                    {
                                        // A color whose ToggleButton is false is drawn with alpha
                                        // 38 out of 255, about 15 percent opacity, so switched-off
                                        // palette entries look dimmed and enabled ones are opaque.
                                        item.Background = new SolidColorBrush(Color.FromArgb(DataCenter.CurrentStyleSetting.Color[i].ToggleButton ? (byte)255 : (byte)38, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                            }
                        }
                        break;
                    // Flame gets two color checkboxes, one for each of its default colors, plus
                    // the speed and brightness grids. It has no RGB-mode radio for the first radio
                    // slot.
                    case EnumStyle.Flame:
                        {
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                            foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<System.Windows.Controls.CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(item.Uid) == i + 1)
                                    {
                                        item.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                            }
                        }
                        break;
                    // CPUTemp hides the color heading and shows the temperature grid. Its three
                    // colors come from the registry rather than from CurrentStyleSetting.
                    case EnumStyle.CPUTemp:
                        {
                            MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                            MainData.main_window.Grid_CPUTemp.Visibility = Visibility.Visible;

                            var MultiColors = MainData.GetRegKey("LED", "MultiColorsMB_CPUTemp");
                            // The registry value must hold at least nine comma-separated numbers
                            // from 0 to 255, read as three R,G,B triples. For example,
                            // "0,255,0,0,0,255,255,0,0" gives the same colors as the fallback
                            // below. Fewer parts, or values outside the byte range, throw into the
                            // outer catch, which skips the rest of the method. An empty value uses
                            // the green, blue, red defaults that List_Profile_Init also seeds.
                            if (MultiColors != "")
                            {
                                string[] multiColorsValues = MultiColors.Split(',');
                                MainData.main_window.Array_CPUTempMultiColorValue[0] = new byte[3]
                                {
                                Convert.ToByte((multiColorsValues[0])),
                                Convert.ToByte((multiColorsValues[1])),
                                Convert.ToByte((multiColorsValues[2]))
                                };
                                MainData.main_window.Array_CPUTempMultiColorValue[1] = new byte[3]
                                {
                                Convert.ToByte((multiColorsValues[3])),
                                Convert.ToByte((multiColorsValues[4])),
                                Convert.ToByte((multiColorsValues[5]))
                                };
                                MainData.main_window.Array_CPUTempMultiColorValue[2] = new byte[3]
                                {
                                Convert.ToByte((multiColorsValues[6])),
                                Convert.ToByte((multiColorsValues[7])),
                                Convert.ToByte((multiColorsValues[8]))
                                };
                            }
                            else
                            {
                                MainData.main_window.Array_CPUTempMultiColorValue[0] = new byte[3] { 0, 255, 0 };
                                MainData.main_window.Array_CPUTempMultiColorValue[1] = new byte[3] { 0, 0, 255 };
                                MainData.main_window.Array_CPUTempMultiColorValue[2] = new byte[3] { 255, 0, 0 };
                            }
                            MainData.main_window.NewButton_rdb0.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, MainData.main_window.Array_CPUTempMultiColorValue[0][0], MainData.main_window.Array_CPUTempMultiColorValue[0][1], MainData.main_window.Array_CPUTempMultiColorValue[0][2]));
                            MainData.main_window.NewButton_rdb1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, MainData.main_window.Array_CPUTempMultiColorValue[1][0], MainData.main_window.Array_CPUTempMultiColorValue[1][1], MainData.main_window.Array_CPUTempMultiColorValue[1][2]));
                            MainData.main_window.NewButton_rdb2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, MainData.main_window.Array_CPUTempMultiColorValue[2][0], MainData.main_window.Array_CPUTempMultiColorValue[2][1], MainData.main_window.Array_CPUTempMultiColorValue[2][2]));

                            //光譜模式的漸層方向：左側為低溫，右側為高溫
                            LinearGradientBrush linearGradientBrush = new LinearGradientBrush();
                            // Two horizontal gradients are drawn, each running from x 0 to x 1.
                            // The first goes from color 0 to color 1 and the second from color 1
                            // to color 2, so the middle color joins the two bars.
                            linearGradientBrush.StartPoint = new System.Windows.Point(0, 0);
                            linearGradientBrush.EndPoint = new System.Windows.Point(1, 0);
                            linearGradientBrush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(MainData.main_window.Array_CPUTempMultiColorValue[0][0], MainData.main_window.Array_CPUTempMultiColorValue[0][1], MainData.main_window.Array_CPUTempMultiColorValue[0][2]), 0));
                            linearGradientBrush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(MainData.main_window.Array_CPUTempMultiColorValue[1][0], MainData.main_window.Array_CPUTempMultiColorValue[1][1], MainData.main_window.Array_CPUTempMultiColorValue[1][2]), 1));
                            MainData.main_window.CPUTemp_PerKey_MultiColor1.Fill = linearGradientBrush;
                            // A new brush is made for the second bar instead of editing the first
                            // one, because the first brush is already assigned as MultiColor1's
                            // Fill.
                            linearGradientBrush = new LinearGradientBrush();
                            linearGradientBrush.StartPoint = new System.Windows.Point(0, 0);
                            linearGradientBrush.EndPoint = new System.Windows.Point(1, 0);
                            linearGradientBrush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(MainData.main_window.Array_CPUTempMultiColorValue[1][0], MainData.main_window.Array_CPUTempMultiColorValue[1][1], MainData.main_window.Array_CPUTempMultiColorValue[1][2]), 0));
                            linearGradientBrush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(MainData.main_window.Array_CPUTempMultiColorValue[2][0], MainData.main_window.Array_CPUTempMultiColorValue[2][1], MainData.main_window.Array_CPUTempMultiColorValue[2][2]), 1));
                            MainData.main_window.CPUTemp_PerKey_MultiColor2.Fill = linearGradientBrush;

                            // TempUnit 1 shows Fahrenheit; any other value shows Celsius. The
                            // conversion truncates toward zero: 37 becomes 37 × 9 / 5 + 32 = 98.6,
                            // shown as 98, and -10 becomes 14.
                            if (MainData.TempUnit == 1)
                            {
                                MainData.main_window.Txb_Perkey_Unit0.Text = "°F";
                                MainData.main_window.Txb_Perkey_Unit1.Text = "°F";
                                MainData.main_window.Txb_Perkey_Unit2.Text = "°F";
                                MainData.main_window.Text_PerKey_CPUTemp0.Text = ((int)((MainData.main_window.iMB_CPUTemp0 * 9.0 / 5) + 32)).ToString();
                                MainData.main_window.Text_PerKey_CPUTemp1.Text = ((int)((MainData.main_window.iMB_CPUTemp1 * 9.0 / 5) + 32)).ToString();
                                MainData.main_window.Text_PerKey_CPUTemp2.Text = ((int)((MainData.main_window.iMB_CPUTemp2 * 9.0 / 5) + 32)).ToString();
                            }
                            else
                            {
                                MainData.main_window.Txb_Perkey_Unit0.Text = "°C";
                                MainData.main_window.Txb_Perkey_Unit1.Text = "°C";
                                MainData.main_window.Txb_Perkey_Unit2.Text = "°C";
                                MainData.main_window.Text_PerKey_CPUTemp0.Text = MainData.main_window.iMB_CPUTemp0.ToString();
                                MainData.main_window.Text_PerKey_CPUTemp1.Text = MainData.main_window.iMB_CPUTemp1.ToString();
                                MainData.main_window.Text_PerKey_CPUTemp2.Text = MainData.main_window.iMB_CPUTemp2.ToString();
                            }
                        }
                        break;
                    // ColorRing uses the same layout as Wave: speed, brightness and the clockwise
                    // and counterclockwise direction radios, plus both RGB-mode radios, the
                    // rainbow image and four color checkboxes.
                    case EnumStyle.ColorRing:
                        {
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                            MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Collapsed;
                            MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Collapsed;
                            MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Collapsed;
                            MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Collapsed;
                            MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                            foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<System.Windows.Controls.CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(item.Uid) == i + 1)
                                    {
                                        item.Background = new SolidColorBrush(Color.FromArgb(DataCenter.CurrentStyleSetting.Color[i].ToggleButton ? (byte)255 : (byte)38, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                            }

                        }
                        break;
                    case EnumStyle.Lightning:
                        {
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<System.Windows.Controls.CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(item.Uid) == i + 1)
                                    {
                                        item.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                            }

                        }
                        break;
                    // MusicRecreation shows the brightness grid only, with one color checkbox.
                    // Both RGB-mode radios and the rainbow image are available, matching its
                    // single default color.
                    case EnumStyle.MusicRecreation:
                        {
                            MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<System.Windows.Controls.CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(item.Uid) == i + 1)
                                    {
                                        item.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                            }

                        }
                        break;
                    // Meteor is laid out like Wave, except that parts whose ShowName contains
                    // "JRGB" get no direction grid. The clockwise and counterclockwise radios are
                    // still set visible inside that hidden grid.
                    case EnumStyle.Meteor:
                        {
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                            if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ShowName.Contains("JRGB"))
                            {
                                MainData.main_window.Grid_Direction.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                            }
                            MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Collapsed;
                            MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Collapsed;
                            MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Collapsed;
                            MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Collapsed;
                            MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                            foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<System.Windows.Controls.CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(item.Uid) == i + 1)
                                    {
                                        item.Background = new SolidColorBrush(Color.FromArgb(DataCenter.CurrentStyleSetting.Color[i].ToggleButton ? (byte)255 : (byte)38, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                            }
                        }
                        break;
                    // Default and the three DT_ styles show no color controls. The heading is
                    // hidden and the color panel stays empty after the clear above.
                    case EnumStyle.Default:
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        break;
                    case EnumStyle.DT_MAG:
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        break;
                    case EnumStyle.DT_MEG:
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        break;
                    case EnumStyle.DT_MPG:
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        break;
                }
                // Uid 0 is matched when CurrentRGBModeType is true and Uid 1 otherwise. Only
                // radios the style added to WrapPanel_ColorSetting are searched, so when the
                // matching radio was not added, as with Off or the DT_ styles, nothing is checked
                // here.
                foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<System.Windows.Controls.RadioButton>())
                {
                    if (Convert.ToInt32(item.Uid) == (DataCenter.CurrentRGBModeType == true ? 0 : 1))
                    {
                        item.IsChecked = true;
                        break;
                    }
                }
                // Speed radios are numbered from 0, so a CurrentLightspeed of 2 checks the radio
                // with Uid "1". This runs even when the speed grid is hidden for the current
                // style.
                foreach (var item in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<System.Windows.Controls.RadioButton>())
                {
                    if (Convert.ToInt32(item.Uid) == DataCenter.CurrentLightspeed - 1)
                    {
                        item.IsChecked = true;
                        break;
                    }
                }

                // The slider range is set to 1 to 5 before the current brightness is applied, so a
                // brightness of 5, the value seeded for every colored style, lands at the maximum.
                MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(15);
                MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
                MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 5;
                MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(DataCenter.CurrentBrightness);
                // There is no break here. Every direction radio whose Uid equals CurrentDirection
                // is checked, and the others keep their current state.
                foreach (var item in MainData.main_window.WrapPanel_PerKey_Basic_Direction.Children.OfType<System.Windows.Controls.RadioButton>())
                {
                    if (Convert.ToInt32(item.Uid) == DataCenter.CurrentDirection)
                    {
                        item.IsChecked = true;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Passes wheel scrolling to the nearest enclosing ScrollViewer once this one is at its top
        /// or bottom, so a nested list does not trap the wheel. While the inner viewer can still
        /// move in the wheel's direction, the handler returns early and normal scrolling applies.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // 獲取觸發事件的 ScrollViewer
            ScrollViewer scrollViewer = sender as ScrollViewer;

            if (scrollViewer != null)
            {
                // 檢查嘗試滾動的方向是否已達到底部或頂部
                double verticalOffset = scrollViewer.VerticalOffset;
                double scrollableHeight = scrollViewer.ScrollableHeight;
                bool isScrollingDown = e.Delta < 0;
                bool isScrollingUp = e.Delta > 0;

                // A Delta of 0 matches neither direction and falls through to the parent, where it
                // moves the offset by 0.
                if ((isScrollingDown && verticalOffset < scrollableHeight) || (isScrollingUp && verticalOffset > 0))
                {
                    return; // 尚未到達邊界時由自身處理滾動事件
                }

                // The search starts at this viewer's visual parent, so it never returns the viewer
                // itself. A null result leaves the event unhandled.
                ScrollViewer parentScrollViewer = FindParent<ScrollViewer>(scrollViewer);

                // The parent's offset moves by Delta / 3 using integer division, opposite to the
                // sign of Delta. A notch of -120 moves the parent down 40 units, +120 moves it up
                // 40, and a Delta of 100 gives 33. Marking the event handled stops the inner
                // viewer from also acting on it.
                if (parentScrollViewer != null)
                {
                    // 根據滾動方向設置父 ScrollViewer 的滾動位置
                    parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - e.Delta / 3);
                    e.Handled = true; // 標記事件為已處理
                }
            }
        }
        /// <summary>
        /// Walks up the visual tree with VisualTreeHelper.GetParent and returns the first ancestor
        /// of type T. It returns null when the root is reached without one, and the starting
        /// element itself is never tested.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);
            while (parentObject != null && !(parentObject is T))
            {
                parentObject = VisualTreeHelper.GetParent(parentObject);
            }
            return parentObject as T;
        }
        #endregion
    }
}
