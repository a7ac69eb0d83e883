/*
 * Keeps the fan-block lighting part of the user's profiles in step with the normal-device panel
 * and writes every profile to disk. SaveProfile_BlocksFan reads the panel's controls into the
 * BlocksFanData of one 1-based profile slot. It saves the port checkboxes, fan counts, selected
 * port and sync flag, then the selected style's colors, mode, speed, brightness and direction, and
 * for the customize style a JSON snapshot of the custom fans. It then serializes the whole shared
 * profile object over SavePath + SaveName. LoadProfile_BlocksFan returns that stored block for a
 * slot. UpdateMBSelectAll sets or clears the SelectAll flags on device style entries in the
 * current profile.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace UC_Mystic_Light
{
    public partial class ProfileFunction
    {
        /// <summary>
        /// Folder for profile files under the root of the Windows drive: Substring(0, 3) keeps the
        /// first three characters of WINDIR, so "C:\Windows" gives "C:\" and the file lands under
        /// that root. Throws during construction if WINDIR is unset or shorter than three
        /// characters.
        /// </summary>
        private string SavePath = Environment.GetEnvironmentVariable("WINDIR").Substring(0, 3) + @"PELRAVEL\PELRAVEL Center\Mystic Light\Profile\";
        /// <summary>
        /// Joined to SavePath to form the single file that SaveProfile_BlocksFan overwrites with
        /// the serialized profile.
        /// </summary>
        private string SaveName = @"Profile_v2.txt";
        private string voicemodSaveName = "VoicemodProfile.txt";

        /// <summary>
        /// Copies the panel's current state into profile.ProfileData[current_profile_index -
        /// 1].BlocksFanData and then rewrites the whole profile file, so every profile, not just
        /// this slot, is persisted on each call. UI controls are read directly, so it must run on
        /// the dispatcher thread that owns MainData.Panel_NormalDevice.
        /// </summary>
        public void SaveProfile_BlocksFan(int current_profile_index)
        {
            // No profile loaded means nothing to store and nothing is written to disk.
            if (profile == null)
            {
                return;
            }

            if (profile.ProfileData == null)
            {
                return;
            }

            // Slot numbers are 1-based and slot n lives at ProfileData[n - 1], so 0 has no slot
            // and the method exits without touching the file.
            if (current_profile_index == 0)
            {
                return;
            }

            // check profile blocks fan setting is initial.
            if (profile.ProfileData[current_profile_index - 1].BlocksFanData == null)
            {
                // Lazily creates the fan block on first save for this slot, with five PortData
                // entries: indices 0 to 3 for the four ports and index 4 for the "all ports"
                // choice that PortSelectIndex 4 stands for below.
                profile.ProfileData[current_profile_index - 1].BlocksFanData = new BlocksFanSetting();
                profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSetting = new List<PortData>()
                {
                    new PortData(),
                    new PortData(),
                    new PortData(),
                    new PortData(),
                    new PortData()
                };
            }

            // if panel is shown, save port settings.
            if (MainData.Panel_NormalDevice.PopSetting.Visibility.Equals(System.Windows.Visibility.Visible))
            {
                // Port settings are written through MainData.main_window.profileFunction rather
                // than this instance's profile field. SupportPort is rebuilt as a fresh four-entry
                // list each time, one per FanSet1 to FanSet4, and "== true ? true : false" turns
                // an unset (null) checkbox into false.
                MainData.main_window.profileFunction.profile.ProfileData[current_profile_index - 1].BlocksFanData.SupportPort = new List<bool>();
                MainData.main_window.profileFunction.profile.ProfileData[current_profile_index - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet1._checkbox.IsChecked == true ? true : false);
                MainData.main_window.profileFunction.profile.ProfileData[current_profile_index - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet2._checkbox.IsChecked == true ? true : false);
                MainData.main_window.profileFunction.profile.ProfileData[current_profile_index - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet3._checkbox.IsChecked == true ? true : false);
                MainData.main_window.profileFunction.profile.ProfileData[current_profile_index - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet4._checkbox.IsChecked == true ? true : false);

                // Fan counts come from the four sliders in the same port order, truncated toward
                // zero by the int cast, so a slider value of 5.8 is stored as 5.
                MainData.main_window.profileFunction.profile.ProfileData[current_profile_index - 1].BlocksFanData.SupportFanCount = new List<int>();
                MainData.main_window.profileFunction.profile.ProfileData[current_profile_index - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet1._slider.Value);
                MainData.main_window.profileFunction.profile.ProfileData[current_profile_index - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet2._slider.Value);
                MainData.main_window.profileFunction.profile.ProfileData[current_profile_index - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet3._slider.Value);
                MainData.main_window.profileFunction.profile.ProfileData[current_profile_index - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet4._slider.Value);

                // Maps the port radio buttons to 0, 1, 2, 3 and 4 (all ports). The checks are not
                // exclusive in code, so if more than one reads checked the last match wins, and if
                // none does PortSelectIndex keeps its earlier value.
                if (MainData.Panel_NormalDevice.RadioButton_Port1.IsChecked == true)
                {
                    MainData.main_window.profileFunction.profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSelectIndex = 0;
                }
                if (MainData.Panel_NormalDevice.RadioButton_Port2.IsChecked == true)
                {
                    MainData.main_window.profileFunction.profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSelectIndex = 1;
                }
                if (MainData.Panel_NormalDevice.RadioButton_Port3.IsChecked == true)
                {
                    MainData.main_window.profileFunction.profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSelectIndex = 2;
                }
                if (MainData.Panel_NormalDevice.RadioButton_Port4.IsChecked == true)
                {
                    MainData.main_window.profileFunction.profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSelectIndex = 3;
                }
                if (MainData.Panel_NormalDevice.RadioButton_PortAll.IsChecked == true)
                {
                    MainData.main_window.profileFunction.profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSelectIndex = 4;
                }

                // Stores the sync checkbox as a plain bool, with an unset state saved as false.
                MainData.main_window.profileFunction.profile.ProfileData[current_profile_index - 1].BlocksFanData.isMBSync = MainData.Panel_NormalDevice.MBSyncCheck.IsChecked == true ? true : false;
            }

            // save style setting
            foreach (Button _Button in MainData.Panel_NormalDevice.wrapPanel_NormalDevice_Basic.Children.OfType<Button>())
            {
                // The break at the end of this block stops the scan after the first tagged button,
                // so at most one style is saved per call.
                if (_Button.Tag.ToString() == "IsChecked")
                {
                    // get port index
                    int index = MainData.Panel_NormalDevice.GetUIPortIndex();
                    // Port index 4 means "all ports", so the same style entry is written into
                    // every one of the five PortSetting slots instead of a single one.
                    if (index.Equals(4))
                    {
                        // Each pass sets PortSelectIndex to the loop value, so after the loop it
                        // is left at 4. For example, with style Uid "2" all five ports end with
                        // StyleSelectIndex 2 and a style entry for index 2.
                        for (int i = 0; i < 5; i++)
                        {
                            index = i;
                            profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSelectIndex = index;
                            profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSetting[index].StyleSelectIndex = Convert.ToInt32(_Button.Uid);

                            int dataIndex = -1;
                            // A port that has never stored a style gets an empty list, and
                            // dataIndex stays -1 so the new entry is appended rather than
                            // replaced.
                            if (profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSetting[index].StyleData == null)
                            {
                                profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSetting[index].StyleData = new List<StyleSetting_BlocksFan>();
                            }
                            else
                            {
                                // Looks for an existing entry for this style; FindIndex returns -1
                                // when the list has none, which selects the append path below.
                                dataIndex = profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSetting[index].StyleData.FindIndex(x => x.StyleIndex.Equals(Convert.ToInt32(_Button.Uid)));
                            }

                            //building data.
                            if (dataIndex == -1)
                            {
                                // The four color swatches are read as SolidColorBrush so their
                                // Color bytes can be copied; each must have a solid brush
                                // background for the R, G and B reads below to succeed.
                                SolidColorBrush checkbox_color1 = MainData.Panel_NormalDevice.CheckBox_ColorSetting_Color1.Background as SolidColorBrush;
                                SolidColorBrush checkbox_color2 = MainData.Panel_NormalDevice.CheckBox_ColorSetting_Color2.Background as SolidColorBrush;
                                SolidColorBrush checkbox_color3 = MainData.Panel_NormalDevice.CheckBox_ColorSetting_Color3.Background as SolidColorBrush;
                                SolidColorBrush checkbox_color4 = MainData.Panel_NormalDevice.CheckBox_ColorSetting_Color4.Background as SolidColorBrush;
                                StyleSetting_BlocksFan setting = new StyleSetting_BlocksFan();

                                setting.StyleIndex = Convert.ToInt32(_Button.Uid);
                                // LED mode is the 0-based position of the first checked mode radio
                                // button, from LEDMode1 as 0 to LEDMode5 as 4. If none is checked,
                                // LEDMode keeps whatever a new StyleSetting_BlocksFan starts with.
                                if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode1.IsChecked == true)
                                {
                                    setting.LEDMode = 0;
                                }
                                else if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode2.IsChecked == true)
                                {
                                    setting.LEDMode = 1;
                                }
                                else if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode3.IsChecked == true)
                                {
                                    setting.LEDMode = 2;
                                }
                                else if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode4.IsChecked == true)
                                {
                                    setting.LEDMode = 3;
                                }
                                else if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode5.IsChecked == true)
                                {
                                    setting.LEDMode = 4;
                                }

                                // Always four ColorSetting entries, in swatch order 1 to 4, each
                                // holding that swatch's red, green and blue bytes.
                                setting.Color = new List<ColorSetting>()
                                {
                                    new ColorSetting()
                                    {
                                        ColorR = checkbox_color1.Color.R,
                                        ColorG = checkbox_color1.Color.G,
                                        ColorB = checkbox_color1.Color.B
                                    },
                                    new ColorSetting()
                                    {
                                        ColorR = checkbox_color2.Color.R,
                                        ColorG = checkbox_color2.Color.G,
                                        ColorB = checkbox_color2.Color.B
                                    },
                                    new ColorSetting()
                                    {
                                        ColorR = checkbox_color3.Color.R,
                                        ColorG = checkbox_color3.Color.G,
                                        ColorB = checkbox_color3.Color.B
                                    },
                                    new ColorSetting()
                                    {
                                        ColorR = checkbox_color4.Color.R,
                                        ColorG = checkbox_color4.Color.G,
                                        ColorB = checkbox_color4.Color.B
                                    }
                                };
                                // RGBMode is true only when the rainbow radio button is explicitly
                                // unchecked; a checked or null state gives false.
                                setting.RGBMode = MainData.Panel_NormalDevice.RadioButton_ColorSetting_Rainbow.IsChecked == false;
                                // Speed and brightness are truncated slider values from the
                                // advanced sliders, such as 3.9 stored as 3.
                                setting.Speed = (int)MainData.Panel_NormalDevice.Slider_LightSpeed_Advanced._slider.Value;
                                setting.Brightness = (int)MainData.Panel_NormalDevice.Slider_Brightness_Advanced._slider.Value;

                                // Direction 0 means the "right" radio button is checked; any other
                                // state, including unset, stores 1.
                                if (MainData.Panel_NormalDevice.RadioButton_Basic_right.IsChecked == true)
                                {
                                    setting.Direction = 0;
                                }
                                else
                                {
                                    setting.Direction = 1;
                                }

                                // The new entry is appended and the list re-sorted by StyleIndex
                                // so entries stay in ascending style order. For example, existing
                                // indices [0, 3] plus a new 2 become [0, 2, 3].
                                profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSetting[index].StyleData.Add(setting);
                                profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSetting[index].StyleData.Sort((x, y) => x.StyleIndex.CompareTo(y.StyleIndex));

                            }
                            else
                            {
                                // An entry for this style already exists, so a completely new
                                // object is built from the UI and replaces it at dataIndex. The
                                // list order is unchanged and no sort is needed.
                                SolidColorBrush checkbox_color1 = MainData.Panel_NormalDevice.CheckBox_ColorSetting_Color1.Background as SolidColorBrush;
                                SolidColorBrush checkbox_color2 = MainData.Panel_NormalDevice.CheckBox_ColorSetting_Color2.Background as SolidColorBrush;
                                SolidColorBrush checkbox_color3 = MainData.Panel_NormalDevice.CheckBox_ColorSetting_Color3.Background as SolidColorBrush;
                                SolidColorBrush checkbox_color4 = MainData.Panel_NormalDevice.CheckBox_ColorSetting_Color4.Background as SolidColorBrush;
                                StyleSetting_BlocksFan setting = new StyleSetting_BlocksFan();

                                setting.StyleIndex = Convert.ToInt32(_Button.Uid);
                                if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode1.IsChecked == true)
                                {
                                    setting.LEDMode = 0;
                                }
                                else if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode2.IsChecked == true)
                                {
                                    setting.LEDMode = 1;
                                }
                                else if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode3.IsChecked == true)
                                {
                                    setting.LEDMode = 2;
                                }
                                else if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode4.IsChecked == true)
                                {
                                    setting.LEDMode = 3;
                                }
                                else if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode5.IsChecked == true)
                                {
                                    setting.LEDMode = 4;
                                }

                                setting.Color = new List<ColorSetting>()
                                {
                                    new ColorSetting()
                                    {
                                        ColorR = checkbox_color1.Color.R,
                                        ColorG = checkbox_color1.Color.G,
                                        ColorB = checkbox_color1.Color.B
                                    },
                                    new ColorSetting()
                                    {
                                        ColorR = checkbox_color2.Color.R,
                                        ColorG = checkbox_color2.Color.G,
                                        ColorB = checkbox_color2.Color.B
                                    },
                                    new ColorSetting()
                                    {
                                        ColorR = checkbox_color3.Color.R,
                                        ColorG = checkbox_color3.Color.G,
                                        ColorB = checkbox_color3.Color.B
                                    },
                                    new ColorSetting()
                                    {
                                        ColorR = checkbox_color4.Color.R,
                                        ColorG = checkbox_color4.Color.G,
                                        ColorB = checkbox_color4.Color.B
                                    }
                                };
                                setting.RGBMode = MainData.Panel_NormalDevice.RadioButton_ColorSetting_Rainbow.IsChecked == false;
                                setting.Speed = (int)MainData.Panel_NormalDevice.Slider_LightSpeed_Advanced._slider.Value;
                                setting.Brightness = (int)MainData.Panel_NormalDevice.Slider_Brightness_Advanced._slider.Value;

                                if (MainData.Panel_NormalDevice.RadioButton_Basic_right.IsChecked == true)
                                {
                                    setting.Direction = 0;
                                }
                                else
                                {
                                    setting.Direction = 1;
                                }

                                // Replacing by position keeps the list sorted, because the
                                // StyleIndex at that position is unchanged.
                                profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSetting[index].StyleData[dataIndex] = setting;
                            }
                        }
                    }
                    else
                    {
                        // A single port (0 to 3) was chosen, so only that port's slot is updated
                        // and the other ports keep their stored styles.
                        profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSelectIndex = index;
                        profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSetting[index].StyleSelectIndex = Convert.ToInt32(_Button.Uid);

                        int dataIndex = -1;
                        // Unlike the all-ports branch, there is no null check here, so this path
                        // expects the port's StyleData list to exist already.
                        dataIndex = profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSetting[index].StyleData.FindIndex(x => x.StyleIndex.Equals(Convert.ToInt32(_Button.Uid)));

                        //building data.
                        if (dataIndex == -1)
                        {
                            SolidColorBrush checkbox_color1 = MainData.Panel_NormalDevice.CheckBox_ColorSetting_Color1.Background as SolidColorBrush;
                            SolidColorBrush checkbox_color2 = MainData.Panel_NormalDevice.CheckBox_ColorSetting_Color2.Background as SolidColorBrush;
                            SolidColorBrush checkbox_color3 = MainData.Panel_NormalDevice.CheckBox_ColorSetting_Color3.Background as SolidColorBrush;
                            SolidColorBrush checkbox_color4 = MainData.Panel_NormalDevice.CheckBox_ColorSetting_Color4.Background as SolidColorBrush;
                            StyleSetting_BlocksFan setting = new StyleSetting_BlocksFan();

                            // The same field mapping as the all-ports branch is used: LED mode
                            // from the first checked mode button, four swatch colors, rainbow-off
                            // as RGBMode, truncated speed and brightness, and direction 0 for
                            // right.
                            setting.StyleIndex = Convert.ToInt32(_Button.Uid);
                            if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode1.IsChecked == true)
                            {
                                setting.LEDMode = 0;
                            }
                            else if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode2.IsChecked == true)
                            {
                                setting.LEDMode = 1;
                            }
                            else if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode3.IsChecked == true)
                            {
                                setting.LEDMode = 2;
                            }
                            else if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode4.IsChecked == true)
                            {
                                setting.LEDMode = 3;
                            }
                            else if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode5.IsChecked == true)
                            {
                                setting.LEDMode = 4;
                            }

                            setting.Color = new List<ColorSetting>()
                            {
                                new ColorSetting()
                                {
                                    ColorR = checkbox_color1.Color.R,
                                    ColorG = checkbox_color1.Color.G,
                                    ColorB = checkbox_color1.Color.B
                                },
                                new ColorSetting()
                                {
                                    ColorR = checkbox_color2.Color.R,
                                    ColorG = checkbox_color2.Color.G,
                                    ColorB = checkbox_color2.Color.B
                                },
                                new ColorSetting()
                                {
                                    ColorR = checkbox_color3.Color.R,
                                    ColorG = checkbox_color3.Color.G,
                                    ColorB = checkbox_color3.Color.B
                                },
                                new ColorSetting()
                                {
                                    ColorR = checkbox_color4.Color.R,
                                    ColorG = checkbox_color4.Color.G,
                                    ColorB = checkbox_color4.Color.B
                                }
                            };
                            setting.RGBMode = MainData.Panel_NormalDevice.RadioButton_ColorSetting_Rainbow.IsChecked == false;
                            setting.Speed = (int)MainData.Panel_NormalDevice.Slider_LightSpeed_Advanced._slider.Value;
                            setting.Brightness = (int)MainData.Panel_NormalDevice.Slider_Brightness_Advanced._slider.Value;

                            if (MainData.Panel_NormalDevice.RadioButton_Basic_right.IsChecked == true)
                            {
                                setting.Direction = 0;
                            }
                            else
                            {
                                setting.Direction = 1;
                            }

                            // Appending then sorting keeps this port's StyleData in ascending
                            // StyleIndex order, as the all-ports branch does.
                            profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSetting[index].StyleData.Add(setting);
                            profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSetting[index].StyleData.Sort((x, y) => x.StyleIndex.CompareTo(y.StyleIndex));

                        }
                        else
                        {
                            // This is the replace path for a single port: a new entry built from
                            // the UI overwrites the existing one for this style in place.
                            SolidColorBrush checkbox_color1 = MainData.Panel_NormalDevice.CheckBox_ColorSetting_Color1.Background as SolidColorBrush;
                            SolidColorBrush checkbox_color2 = MainData.Panel_NormalDevice.CheckBox_ColorSetting_Color2.Background as SolidColorBrush;
                            SolidColorBrush checkbox_color3 = MainData.Panel_NormalDevice.CheckBox_ColorSetting_Color3.Background as SolidColorBrush;
                            SolidColorBrush checkbox_color4 = MainData.Panel_NormalDevice.CheckBox_ColorSetting_Color4.Background as SolidColorBrush;
                            StyleSetting_BlocksFan setting = new StyleSetting_BlocksFan();

                            setting.StyleIndex = Convert.ToInt32(_Button.Uid);
                            if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode1.IsChecked == true)
                            {
                                setting.LEDMode = 0;
                            }
                            else if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode2.IsChecked == true)
                            {
                                setting.LEDMode = 1;
                            }
                            else if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode3.IsChecked == true)
                            {
                                setting.LEDMode = 2;
                            }
                            else if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode4.IsChecked == true)
                            {
                                setting.LEDMode = 3;
                            }
                            else if (MainData.Panel_NormalDevice.RadioButton_Basic_LEDMode5.IsChecked == true)
                            {
                                setting.LEDMode = 4;
                            }

                            setting.Color = new List<ColorSetting>()
                            {
                                new ColorSetting()
                                {
                                    ColorR = checkbox_color1.Color.R,
                                    ColorG = checkbox_color1.Color.G,
                                    ColorB = checkbox_color1.Color.B
                                },
                                new ColorSetting()
                                {
                                    ColorR = checkbox_color2.Color.R,
                                    ColorG = checkbox_color2.Color.G,
                                    ColorB = checkbox_color2.Color.B
                                },
                                new ColorSetting()
                                {
                                    ColorR = checkbox_color3.Color.R,
                                    ColorG = checkbox_color3.Color.G,
                                    ColorB = checkbox_color3.Color.B
                                },
                                new ColorSetting()
                                {
                                    ColorR = checkbox_color4.Color.R,
                                    ColorG = checkbox_color4.Color.G,
                                    ColorB = checkbox_color4.Color.B
                                }
                            };
                            setting.RGBMode = MainData.Panel_NormalDevice.RadioButton_ColorSetting_Rainbow.IsChecked == false;
                            setting.Speed = (int)MainData.Panel_NormalDevice.Slider_LightSpeed_Advanced._slider.Value;
                            setting.Brightness = (int)MainData.Panel_NormalDevice.Slider_Brightness_Advanced._slider.Value;

                            if (MainData.Panel_NormalDevice.RadioButton_Basic_right.IsChecked == true)
                            {
                                setting.Direction = 0;
                            }
                            else
                            {
                                setting.Direction = 1;
                            }

                            // The position is unchanged, so the ascending StyleIndex order is kept
                            // without sorting.
                            profile.ProfileData[current_profile_index - 1].BlocksFanData.PortSetting[index].StyleData[dataIndex] = setting;
                        }
                    }


                    // save custom setting
                    if (_Button.Content.ToString() == EnumStyle.Customize.ToString())
                    {
                        // The customize style also saves per-fan settings. Every one of the
                        // MaxCustomFansNumber CustomFans entries is copied field by field into a
                        // new array, so the stored data is a snapshot taken at save time. It goes
                        // into BlocksFanData, not into a single port.
                        UC_Panel_NormalDevice.Custom_Fan_Setting_Profile[] tempdatas = new UC_Panel_NormalDevice.Custom_Fan_Setting_Profile[UC_Panel_NormalDevice.MaxCustomFansNumber];

                        for (int i = 0; i < UC_Panel_NormalDevice.MaxCustomFansNumber; i++)
                        {
                            tempdatas[i] = new UC_Panel_NormalDevice.Custom_Fan_Setting_Profile()
                            {
                                style = MainData.Panel_NormalDevice.CustomFans[i].style,
                                RGBMode = MainData.Panel_NormalDevice.CustomFans[i].RGBMode,
                                r1 = MainData.Panel_NormalDevice.CustomFans[i].r1,
                                g1 = MainData.Panel_NormalDevice.CustomFans[i].g1,
                                b1 = MainData.Panel_NormalDevice.CustomFans[i].b1,
                                r2 = MainData.Panel_NormalDevice.CustomFans[i].r2,
                                g2 = MainData.Panel_NormalDevice.CustomFans[i].g2,
                                b2 = MainData.Panel_NormalDevice.CustomFans[i].b2,
                                r3 = MainData.Panel_NormalDevice.CustomFans[i].r3,
                                g3 = MainData.Panel_NormalDevice.CustomFans[i].g3,
                                b3 = MainData.Panel_NormalDevice.CustomFans[i].b3,
                                r4 = MainData.Panel_NormalDevice.CustomFans[i].r4,
                                g4 = MainData.Panel_NormalDevice.CustomFans[i].g4,
                                b4 = MainData.Panel_NormalDevice.CustomFans[i].b4,
                                brightness = MainData.Panel_NormalDevice.CustomFans[i].brightness,
                                speed = MainData.Panel_NormalDevice.CustomFans[i].speed,
                                direction = MainData.Panel_NormalDevice.CustomFans[i].direction
                            };
                        }

                        // The snapshot is kept as a JSON string in Customize, so the profile file
                        // holds it as text nested inside the serialized profile.
                        string custom_data = CS_CommonAPI.EX_JSON.JSONSerializer(tempdatas);
                        profile.ProfileData[current_profile_index - 1].BlocksFanData.Customize = custom_data;
                    }
                    // Leaves the loop after the first selected button, so later tagged buttons are
                    // never saved.
                    break;
                }
            }


            // The whole profile object, with every slot, is serialized. A failure here is outside
            // the try block below and reaches the caller.
            string Content = CS_CommonAPI.EX_JSON.JSONSerializer(profile);

            // save data to file.
            try
            {
                // Opening with append false truncates the file, so each save fully replaces the
                // previous content with the current JSON.
                using (StreamWriter fs = new StreamWriter(SavePath + SaveName, false))
                {
                    fs.WriteLine(Content);
                }
            }
            catch
            {
                // Write errors are logged and swallowed, so callers get no signal that the file
                // was not updated.
                MainData.LogMessage.WriteErrLog("SaveProfile Fail.");
                return;
            }
        }

        /// <summary>
        /// Returns the stored fan block for a 1-based slot, limited to slots 1 to 3. It returns
        /// null when no profile is loaded, when the slot is 0 or above 3, or when that slot has
        /// never had BlocksFanData created by SaveProfile_BlocksFan.
        /// </summary>
        public BlocksFanSetting LoadProfile_BlocksFan(int current_profile_index)
        {
            if (profile == null)
            {
                return null;
            }

            if (profile.ProfileData == null)
            {
                return null;
            }

            if (current_profile_index == 0 || current_profile_index > 3)
            {
                return null;
            }

            // The returned object is the one held in the profile, so changes made to it by the
            // caller show up in the next save.
            return profile.ProfileData[current_profile_index - 1].BlocksFanData;
        }

        /// <summary>
        /// Within the current profile's device entry whose DeviceName equals DevicecID, looks up
        /// the style entry for DataCenter.CurrentStyleIndex. It then either turns SelectAll on
        /// across related devices or turns it off on that one entry. Nothing is written to disk
        /// here, and any exception is caught and logged.
        /// </summary>
        public void UpdateMBSelectAll(string DevicecID)
        {
            try
            {
                int temp = -1;
                int device_index = -1;
                // Uses the main window's current slot rather than a parameter, so the change
                // applies to whichever profile is active when this runs.
                int current_profile_index = MainData.main_window.CurrentProfileIndex;
                if (current_profile_index == 0)
                {
                    return;
                }

                // With no device list, device_index stays -1 and the method returns without
                // changes.
                if (profile.ProfileData[current_profile_index - 1].DeviceData == null)
                {
                    device_index = -1;
                }
                else
                {
                    // The match is an exact name match against DevicecID, so a device is only
                    // affected if it was stored under that exact ID.
                    device_index = profile.ProfileData[current_profile_index - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DevicecID));
                }

                if (device_index.Equals(-1))
                {
                    return;
                }

                // Both branches below require an entry for the style now shown; if the device has
                // none, no SelectAll flag is changed.
                temp = profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData.FindIndex(x => x.StyleIndex.Equals(DataCenter.CurrentStyleIndex));
                if (temp.Equals(-1))
                {
                    return;
                }

                // 設定為 all 必須要把同D1或同D2的select all都開啟
                if (profile.ProfileData[current_profile_index - 1].DeviceData[device_index].DeviceName.Contains(DevicecID) && DevicecID.Contains("SELECT ALL"))
                {
                    // 找出相同主機板ID
                    foreach (DeviceSetting NewSetting in profile.ProfileData[current_profile_index - 1].DeviceData)
                    {
                        // Devices are grouped by the first seven characters of the ID. The "SELECT
                        // ALL" text alone is ten characters, so Substring(0, 7) cannot run past
                        // the end here. Every style entry of every device whose name contains that
                        // prefix gets SelectAll set, not just the current style.
                        if (NewSetting.DeviceName.Contains(DevicecID.Substring(0, 7)))
                        {
                            for (int j = 0; j < NewSetting.StyleData.Count; j++)
                            {
                                NewSetting.StyleData[j].SelectAll = true;
                            }
                        }
                    }
                }
                else if (profile.ProfileData[current_profile_index - 1].DeviceData[device_index].DeviceName.Contains(DevicecID))
                {
                    // For a non-select-all ID, only the one entry for the current style on the
                    // matched device is cleared, and other devices sharing its prefix keep their
                    // flags.
                    profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[temp].SelectAll = false;
                }
            }
            catch (Exception ex)
            {
                // Failures, such as a null StyleData list on the device, are logged with the
                // exception text instead of being thrown to the caller.
                MainData.LogMessage.WriteErrLog("UpdateMBSelectAll Fail:" + ex);
            }
        }
    }
}
