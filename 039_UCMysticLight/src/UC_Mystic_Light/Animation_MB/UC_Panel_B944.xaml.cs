/*
 * Builds a panel of style buttons for a lighting device and keeps shared DataCenter settings, the
 * main window's controls and a registry command channel in step with the chosen style. The
 * constructor creates one button per style of the first part item and calls UI_Loaded. UI_Loaded
 * hides the main window's general style controls, shows the per-key panel and queues the rest on
 * the dispatcher: List_Profile_Init fills in default style settings when no profile is found, then
 * the button matching the saved style index is clicked in code, then the effect is previewed
 * unless a voice or AI switch is on. Button_Style_Click records the style index,
 * LoadUI_StyleSetting rebuilds the color, speed, brightness and direction controls from
 * DataCenter's current values, and a click on a focused button pushes a preview. Set_Device_Light
 * and SaveLightToFW share one write order: empty ML_CMD, wait, write the profile index and JSON
 * data, then write the command.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using CS_CommonAPI;
using System.Linq;
using System.Windows.Media;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// Interaction logic for UC_Panel_B944.xaml
    /// </summary>
    public partial class UC_Panel_B944 : UserControl
    {
        /// <summary>
        /// Main device name of the part at CurrentPart_DeviceIndex; List_Profile_Init and both
        /// UI_Loaded variants refresh it before their queued work runs.
        /// </summary>
        public string strCurrentPartMainDevice = string.Empty;
        /// <summary>
        /// While true, Set_Device_Light returns before touching the registry, so neither loading
        /// nor style clicks push a preview; SaveLightToFW ignores the flag. This file never assigns
        /// it after the initializer.
        /// </summary>
        public bool ChangeDeviceIndex = false;

        public UC_Panel_B944()
        {
            InitializeComponent();
            try
            {
                // Clearing first leaves the panel with exactly one button per style in
                // List_PartItem[0].Style, in that list's order; UI_Loaded later matches buttons
                // against the same list.
                this.WrapPanel_Button_Style.Children.Clear();
                foreach (EnumStyle Style in MainData.List_PartItem[0].Style)
                {
                    Button_Style Button_Tmp = new Button_Style(Style);
                    // Every button shares one handler, and the sender tells it which style was
                    // picked.
                    Button_Tmp.Click += Button_Style_Click;
                    this.WrapPanel_Button_Style.Children.Add(Button_Tmp);
                }
                this.WrapPanel_Button_Style.Visibility = Visibility.Visible;
                // UI_Loaded must run after the buttons exist, because its queued work searches
                // WrapPanel_Button_Style for the button to click.
                UI_Loaded();
            }
            catch (Exception ex)
            {
                // Logs the file name of the current stack frame, the method name and the full
                // exception text, then swallows the failure; the constructor still returns and
                // keeps whatever buttons were already added.
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodInfo.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Makes sure DataCenter has a profile function. When CheckProfile_noLoadProfile returns
        /// false for the current main device, it also adds default settings for every style of the
        /// current part. Nothing here clears CurrentList_StyleSetting, so each call that reaches
        /// the loop appends another full set.
        /// </summary>
        public void List_Profile_Init()
        {
            try
            {

                // The name comes from the part at CurrentPart_DeviceIndex, so a -1 index throws
                // here; UI_Loaded checks for -1 before it queues this call.
                DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice;
                strCurrentPartMainDevice = DataCenter.CurrentMainDeviceName;

                // Created on first use so that the profile check below always has an instance to
                // call.
                if (DataCenter.CurrentProfileFunction == null)
                {
                    DataCenter.CurrentProfileFunction = new ProfileFunction();
                }

                // Defaults are built only when the check returns false; a true result leaves every
                // list untouched.
                if (DataCenter.CurrentProfileFunction.CheckProfile_noLoadProfile(strCurrentPartMainDevice) == false)
                {
                    if (DataCenter.CurrentList_DeviceSetting == null)
                    {
                        DataCenter.CurrentList_DeviceSetting = new List<DeviceSetting>();
                    }

                    // A device setting is added only when none is current. Its StyleData starts
                    // empty, and StyleSelectIndex is the position of Default in the style list
                    // reached through CurrentPartIndex. FindIndex returns -1 when there is no
                    // Default; for example, [Steady, Default, Off] gives 1.
                    if (DataCenter.CurrentDeviceSetting == null)
                    {
                        DeviceSetting DeviceSettingTemp = new DeviceSetting
                        {
                            DeviceName = strCurrentPartMainDevice,
                            StyleSelectIndex = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Style.FindIndex(x => x == EnumStyle.Default),
                            StyleData = new List<StyleSetting>(),
                        };
                        DataCenter.CurrentList_DeviceSetting.Add(DeviceSettingTemp);
                    }

                    // Index follows the position in CurrentPartItem.Style, so each StyleIndex
                    // equals its list position; for example, [Default, Breath, Off] gives 0, 1 and
                    // 2. Button_Style_Click uses the same positions when it sets
                    // CurrentStyleIndex.
                    int Index = 0;
                    foreach (EnumStyle Style in DataCenter.CurrentPartItem.Style)
                    {
                        // Every style starts with LEDEffect on; Color, Speed, Brightness and
                        // RGBMode keep their defaults unless a case below sets them.
                        StyleSetting StyleSetting_Tmp = new StyleSetting
                        {
                            StyleIndex = Index,
                            Style = Style,
                            LEDEffect = true,
                        };

                        switch (Style)
                        {
                            // Steady, Default and AIHMISync share one default: a single (255, 0,
                            // 0) color and brightness 5, with no speed.
                            case EnumStyle.Steady:
                            case EnumStyle.Default:
                            case EnumStyle.AIHMISync:

                                List<ColorSetting> Colors_Steady = new List<ColorSetting>
                {
                    new ColorSetting{ ColorR = 255, ColorG = 0, ColorB = 0},
                };
                                StyleSetting_Tmp.Color = new List<ColorSetting>();
                                // Each template color is copied into a new ColorSetting, so the
                                // stored list shares no instances with the local template.
                                for (int j = 0; j < Colors_Steady.Count; j++)
                                {
                                    ColorSetting temp = new ColorSetting { ColorR = Colors_Steady[j].ColorR, ColorG = Colors_Steady[j].ColorG, ColorB = Colors_Steady[j].ColorB };
                                    StyleSetting_Tmp.Color.Add(temp);
                                }

                                StyleSetting_Tmp.Brightness = 5;

                                break;

                            // Breath gets one (255, 0, 0) color, speed 2 and brightness 5.
                            case EnumStyle.Breath:

                                List<ColorSetting> Colors_Breath = new List<ColorSetting>
                {
                    new ColorSetting{ ColorR = 255, ColorG = 0, ColorB = 0},
                };
                                StyleSetting_Tmp.Color = new List<ColorSetting>();
                                for (int j = 0; j < Colors_Breath.Count; j++)
                                {
                                    ColorSetting temp = new ColorSetting { ColorR = Colors_Breath[j].ColorR, ColorG = Colors_Breath[j].ColorG, ColorB = Colors_Breath[j].ColorB };
                                    StyleSetting_Tmp.Color.Add(temp);
                                }

                                StyleSetting_Tmp.Speed = 2;
                                StyleSetting_Tmp.Brightness = 5;

                                break;

                            case EnumStyle.Wave:

                                // Wave and ColorRing are the only styles that turn RGBMode on;
                                // both get the same four colors, speed 2 and brightness 5.
                                StyleSetting_Tmp.RGBMode = true;

                                List<ColorSetting> Colors_Wave = new List<ColorSetting>
                {
                    new ColorSetting{ ColorR = 255, ColorG = 0, ColorB = 0},
                    new ColorSetting{ ColorR = 0, ColorG = 255, ColorB = 0},
                    new ColorSetting{ ColorR = 0, ColorG = 0, ColorB = 255},
                    new ColorSetting{ ColorR = 255, ColorG = 255, ColorB = 255},
                };
                                StyleSetting_Tmp.Color = new List<ColorSetting>();
                                for (int j = 0; j < Colors_Wave.Count; j++)
                                {
                                    ColorSetting temp = new ColorSetting { ColorR = Colors_Wave[j].ColorR, ColorG = Colors_Wave[j].ColorG, ColorB = Colors_Wave[j].ColorB };
                                    StyleSetting_Tmp.Color.Add(temp);
                                }

                                StyleSetting_Tmp.Speed = 2;
                                StyleSetting_Tmp.Brightness = 5;


                                break;

                            // Flame gets two colors, (255, 0, 0) then (255, 100, 0), with speed 2
                            // and brightness 5.
                            case EnumStyle.Flame:

                                List<ColorSetting> Colors_Flame = new List<ColorSetting>
                {
                    new ColorSetting{ ColorR = 255, ColorG = 0, ColorB = 0},
                    new ColorSetting{ ColorR = 255, ColorG = 100, ColorB = 0},
                };
                                StyleSetting_Tmp.Color = new List<ColorSetting>();
                                for (int j = 0; j < Colors_Flame.Count; j++)
                                {
                                    ColorSetting temp = new ColorSetting { ColorR = Colors_Flame[j].ColorR, ColorG = Colors_Flame[j].ColorG, ColorB = Colors_Flame[j].ColorB };
                                    StyleSetting_Tmp.Color.Add(temp);
                                }

                                StyleSetting_Tmp.Speed = 2;
                                StyleSetting_Tmp.Brightness = 5;

                                break;

                            // CPUTemp gets three colors in the order (0, 255, 0), (0, 0, 255),
                            // (255, 0, 0), brightness 5 and no speed.
                            case EnumStyle.CPUTemp:

                                List<ColorSetting> Colors_CPUTemp = new List<ColorSetting>
                {
                    new ColorSetting{ ColorR = 0, ColorG = 255, ColorB = 0},
                    new ColorSetting{ ColorR = 0, ColorG = 0, ColorB = 255},
                    new ColorSetting{ ColorR = 255, ColorG = 0, ColorB = 0},
                };
                                StyleSetting_Tmp.Color = new List<ColorSetting>();
                                for (int j = 0; j < Colors_CPUTemp.Count; j++)
                                {
                                    ColorSetting temp = new ColorSetting { ColorR = Colors_CPUTemp[j].ColorR, ColorG = Colors_CPUTemp[j].ColorG, ColorB = Colors_CPUTemp[j].ColorB };
                                    StyleSetting_Tmp.Color.Add(temp);
                                }

                                StyleSetting_Tmp.Brightness = 5;

                                break;

                            case EnumStyle.ColorRing:

                                StyleSetting_Tmp.RGBMode = true;

                                List<ColorSetting> Colors_ColorRing = new List<ColorSetting>
                {
                    new ColorSetting{ ColorR = 255, ColorG = 0, ColorB = 0},
                    new ColorSetting{ ColorR = 0, ColorG = 255, ColorB = 0},
                    new ColorSetting{ ColorR = 0, ColorG = 0, ColorB = 255},
                    new ColorSetting{ ColorR = 255, ColorG = 255, ColorB = 255},
                };
                                StyleSetting_Tmp.Color = new List<ColorSetting>();
                                for (int j = 0; j < Colors_ColorRing.Count; j++)
                                {
                                    ColorSetting temp = new ColorSetting { ColorR = Colors_ColorRing[j].ColorR, ColorG = Colors_ColorRing[j].ColorG, ColorB = Colors_ColorRing[j].ColorB };
                                    StyleSetting_Tmp.Color.Add(temp);
                                }

                                StyleSetting_Tmp.Speed = 2;
                                StyleSetting_Tmp.Brightness = 5;

                                break;

                            // Lightning gets the same defaults as Breath: one (255, 0, 0) color,
                            // speed 2 and brightness 5.
                            case EnumStyle.Lightning:

                                List<ColorSetting> Colors_Lightning = new List<ColorSetting>
                {
                    new ColorSetting{ ColorR = 255, ColorG = 0, ColorB = 0},
                };
                                StyleSetting_Tmp.Color = new List<ColorSetting>();
                                for (int j = 0; j < Colors_Lightning.Count; j++)
                                {
                                    ColorSetting temp = new ColorSetting { ColorR = Colors_Lightning[j].ColorR, ColorG = Colors_Lightning[j].ColorG, ColorB = Colors_Lightning[j].ColorB };
                                    StyleSetting_Tmp.Color.Add(temp);
                                }

                                StyleSetting_Tmp.Speed = 2;
                                StyleSetting_Tmp.Brightness = 5;

                                break;

                            // MusicRecreation gets one (255, 0, 0) color and brightness 5, with no
                            // speed.
                            case EnumStyle.MusicRecreation:

                                List<ColorSetting> Colors_MusicRecreation = new List<ColorSetting>
                {
                    new ColorSetting{ ColorR = 255, ColorG = 0, ColorB = 0},
                };
                                StyleSetting_Tmp.Color = new List<ColorSetting>();
                                for (int j = 0; j < Colors_MusicRecreation.Count; j++)
                                {
                                    ColorSetting temp = new ColorSetting { ColorR = Colors_MusicRecreation[j].ColorR, ColorG = Colors_MusicRecreation[j].ColorG, ColorB = Colors_MusicRecreation[j].ColorB };
                                    StyleSetting_Tmp.Color.Add(temp);
                                }

                                StyleSetting_Tmp.Brightness = 5;

                                break;

                            // Meteor gets the same defaults as Lightning.
                            case EnumStyle.Meteor:

                                List<ColorSetting> Colors_Meteor = new List<ColorSetting>
                {
                    new ColorSetting{ ColorR = 255, ColorG = 0, ColorB = 0},
                };
                                StyleSetting_Tmp.Color = new List<ColorSetting>();
                                for (int j = 0; j < Colors_Meteor.Count; j++)
                                {
                                    ColorSetting temp = new ColorSetting { ColorR = Colors_Meteor[j].ColorR, ColorG = Colors_Meteor[j].ColorG, ColorB = Colors_Meteor[j].ColorB };
                                    StyleSetting_Tmp.Color.Add(temp);
                                }

                                StyleSetting_Tmp.Speed = 2;
                                StyleSetting_Tmp.Brightness = 5;

                                break;

                            // Off keeps only StyleIndex, Style and LEDEffect, so its Color stays
                            // unset; LoadUI_StyleSetting never draws color balls for Off.
                            case EnumStyle.Off:

                                break;

                        }
                        // Appended in style order to the shared DataCenter list. This list is
                        // separate from the StyleData list of any device setting created above.
                        DataCenter.CurrentList_StyleSetting.Add(StyleSetting_Tmp);
                        Index++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed; the lists keep whatever defaults were appended before the
                // failure.
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodInfo.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Prepares the main window for the per-key style view, then schedules profile loading and
        /// selection of the saved style. It returns without any change when either part index is -1
        /// or the profile index is outside 1 to 3; a profile index of 0 or 4 stops here.
        /// </summary>
        public void UI_Loaded()
        {
            if (MainData.main_window.CurrentPartIndex == -1 || MainData.main_window.CurrentPart_DeviceIndex == -1)
                return;
            if (DataCenter.CurrentProfileIndex < 1 || DataCenter.CurrentProfileIndex > 3)
                return;

            // The general style, palette, favorite-color and slider controls are hidden, and the
            // per-key canvas and basic settings grid are shown in their place.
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
            strCurrentPartMainDevice = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice;

            // BeginInvoke queues the lambda on the application dispatcher and returns at once, so
            // the work runs after the current call has finished; when called from the constructor,
            // that is after the control exists. Exceptions inside are caught by the lambda's own
            // try and never reach the caller.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Defaults must exist before the lookup below reads CurrentList_DeviceSetting
                    // at CurrentDeviceSettingIndex.
                    List_Profile_Init();

                    foreach (Button_Style Button in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                    {
                        // Matches the button whose style sits at the saved StyleSelectIndex in
                        // List_PartItem[0].Style and clicks it in code with null event args. For
                        // example, index 2 with [Default, Steady, Breath] selects the Breath
                        // button. An index of -1 or past the list end throws, and the catch logs
                        // it and skips the preview and lock steps.
                        if (Button.EnumStyle_Button == MainData.List_PartItem[0].Style[DataCenter.CurrentList_DeviceSetting[DataCenter.CurrentDeviceSettingIndex].StyleSelectIndex])
                        {
                            Button_Style_Click(Button, null);
                            break;
                        }
                    }
                    // When the registry value VoiceMLSwitch is the string "True", or the AI engine
                    // check reports true, Apply and Cancel are disabled and no preview is written.
                    if (MainData.GetRegKey("LED", "VoiceMLSwitch") == "True")
                    {
                        MainData.main_window.Button_Apply.IsEnabled = false;
                        MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                        return;
                    }
                    else if (MainData.main_window.Check_AIEngine_Status() == true)
                    {
                        MainData.main_window.Button_Apply.IsEnabled = false;
                        MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                        return;
                    }
                    else
                    {
                        // Only this path pushes a preview, and it does so before the stored
                        // profile index is compared.
                        Set_Device_Light();
                        Class_INI Class_INI = new Class_INI("ProfileInfo.cfg");
                        // Reads ProfileInfo.cfg with "-1" as the fallback and locks the UI only
                        // when a stored index exists and differs from the current one. With
                        // current 2, a stored "3" locks; a stored "2" or a missing entry enables
                        // Apply and disables Cancel.
                        if (DataCenter.CurrentProfileIndex.ToString() != Class_INI.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") && Class_INI.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1")
                        {
                            DataCenter.ML_LockUI();
                        }
                        else
                        {
                            MainData.main_window.Button_Apply.IsEnabled = true;
                            MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodInfo.GetCurrentMethod().Name + " Error : " + ex.ToString());
                }
            }));
        }
        /// <summary>
        /// Reload path that first loads profile 1 through the main window's profile function, so
        /// the 1-to-3 check below sees the index after that load. Unlike UI_Loaded, it leaves
        /// Slider_Speed and Slider_Brightness visibility unchanged, pushes the preview before
        /// selecting the style button, skips the voice and AI checks, and disables both Apply and
        /// Cancel when not locked.
        /// </summary>
        public void UI_Loaded_byCancel()
        {
            if (MainData.main_window.CurrentPartIndex == -1 || MainData.main_window.CurrentPart_DeviceIndex == -1)
                return;
            MainData.main_window.profileFunction.LoadProfile(1);
            if (DataCenter.CurrentProfileIndex < 1 || DataCenter.CurrentProfileIndex > 3)
                return;

            MainData.main_window.rectMainStyleLine.Visibility = Visibility.Collapsed;
            MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Collapsed;
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Collapsed;
            MainData.main_window.ColorPalette.Visibility = Visibility.Collapsed;
            MainData.main_window.ColorPalette2.Visibility = Visibility.Collapsed;
            MainData.main_window.tbFavoriteColor.Visibility = Visibility.Collapsed;
            MainData.main_window.canFavoriteColors.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_DevicePanel_PerKey.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
            strCurrentPartMainDevice = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice;

            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    List_Profile_Init();
                    // The preview is written right after initialization, before the style button
                    // is clicked in code.
                    Set_Device_Light();

                    foreach (Button_Style Button in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                    {
                        if (Button.EnumStyle_Button == MainData.List_PartItem[0].Style[DataCenter.CurrentList_DeviceSetting[DataCenter.CurrentDeviceSettingIndex].StyleSelectIndex])
                        {
                            Button_Style_Click(Button, null);
                            break;
                        }
                    }
                    Class_INI Class_INI = new Class_INI("ProfileInfo.cfg");
                    // Same stored-index comparison as UI_Loaded, but the unlocked outcome leaves
                    // Apply disabled as well.
                    if (DataCenter.CurrentProfileIndex.ToString() != Class_INI.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") && Class_INI.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1")
                    {
                        DataCenter.ML_LockUI();
                    }
                    else
                    {
                        MainData.main_window.Button_Apply.IsEnabled = false;
                        MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                    }
                }
                catch (Exception ex)
                {
                    // Logged and swallowed; a failure before the comparison leaves button states
                    // as they were.
                    DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodInfo.GetCurrentMethod().Name + " Error : " + ex.ToString());
                }
            }));
        }

        /// <summary>
        /// Sends the current profile as a preview through registry values under "LED". The whole
        /// method is skipped while ChangeDeviceIndex is true.
        /// </summary>
        public void Set_Device_Light()
        {
            if (ChangeDeviceIndex == true)
                return;
            // ML_CMD is emptied first. SpinUntil with a condition that is never true then blocks
            // the calling thread for its full 10 ms timeout before the new values are written.
            try
            {
                //清除參數
                MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);

                //等待API清除參數
                System.Threading.SpinWait.SpinUntil(() => false, 10);

                // If serializing CurrentProfileClass with EX_JSON throws, none of the three writes
                // below happen and ML_CMD stays empty.
                string strRegData = EX_JSON.JSONSerializer<ProfileClass>(DataCenter.CurrentProfileClass);
                MainData.SetRegKey("LED", "ML_DATA_CurrentProfileIndex", DataCenter.CurrentProfileIndex, RegistryValueKind.String);
                MainData.SetRegKey("LED", "ML_DATA", strRegData, RegistryValueKind.String);
                // ML_CMD is written last, so the index and data values are already stored when the
                // command changes from empty to "PreviewEffect_B944".
                MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_B944", RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                // Logged and swallowed; a failure between writes can leave the index and data
                // updated while ML_CMD is still empty.
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodInfo.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Uses the same write order as Set_Device_Light, but with the command
        /// "PreviewEffect_B944_Save" and no ChangeDeviceIndex check, so it writes even while that
        /// flag is set.
        /// </summary>
        public void SaveLightToFW()
        {
            try
            {
                //清除參數
                MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);

                //等待API清除參數
                System.Threading.SpinWait.SpinUntil(() => false, 10);

                // A serialization failure skips every later write and leaves ML_CMD empty.
                string strRegData = EX_JSON.JSONSerializer<ProfileClass>(DataCenter.CurrentProfileClass);
                MainData.SetRegKey("LED", "ML_DATA_CurrentProfileIndex", DataCenter.CurrentProfileIndex, RegistryValueKind.String);
                MainData.SetRegKey("LED", "ML_DATA", strRegData, RegistryValueKind.String);
                MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_B944_Save", RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                // Logged and swallowed, as in Set_Device_Light.
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodInfo.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Selects a style from a real click or from the load paths, which pass e as null; e is
        /// never read.
        /// </summary>
        private void Button_Style_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If sender is not a Button_Style, ButtonStyle is null. Every button then gets
                // "UnChecked", the style read below throws into the inner catch, and the loop
                // further down throws into the outer one.
                Button_Style ButtonStyle = sender as Button_Style;
                foreach (Button_Style Button in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                {
                    // Tag marks the clicked button "Checked" and every other button "UnChecked".
                    Button.Tag = Button == ButtonStyle ? "Checked" : "UnChecked";
                }

                try
                {
                    // Locks the UI only when the picked style differs from the current one;
                    // clicking the current style again does not lock. Any exception here runs
                    // List_Profile_Init instead, and the click continues.
                    if (DataCenter.CurrentStyle != ButtonStyle.EnumStyle_Button)
                    {
                        DataCenter.ML_LockUI();
                    }
                }
                catch
                {
                    List_Profile_Init();
                }

                // A missing part item is rebuilt before the loop below walks its style list.
                if (DataCenter.CurrentPartItem == null)
                {
                    List_Profile_Init();
                }

                // The first matching position wins; when nothing matches, CurrentStyleIndex keeps
                // its previous value.
                for (int i = 0; i < DataCenter.CurrentPartItem.Style.Count; i++)
                {
                    if (DataCenter.CurrentPartItem.Style[i] == ButtonStyle.EnumStyle_Button)
                    {
                        DataCenter.CurrentStyleIndex = i;
                        break;
                    }
                }

                // The panels are rebuilt only after CurrentStyleIndex is updated, so they show the
                // stored settings of the picked style.
                LoadUI_StyleSetting();

                // Only a button that holds focus pushes a preview; the in-code clicks from the
                // load paths reach this only if that button is focused. The device passed to
                // UpdateMBSelectAll comes from CurrentPartIndex, and the registry write follows
                // it.
                if (ButtonStyle.IsFocused)
                {
                    string strMB = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                    MainData.main_window.profileFunction.UpdateMBSelectAll(strMB);
                    Set_Device_Light();
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed; the Tag changes made above remain.
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodInfo.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the main window's per-key settings area for DataCenter.CurrentStyle in three
        /// steps. It first resets to a baseline with the speed, brightness, direction and CPU
        /// temperature grids collapsed, then the switch shows only what the style uses, then it
        /// sets the radio buttons and brightness slider from the current values.
        /// </summary>
        public void LoadUI_StyleSetting()
        {
            try
            {
                MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
                MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Visible;
                MainData.main_window.tbLED.Visibility = Visibility.Collapsed;
                MainData.main_window.Border_tbDevice.Visibility = Visibility.Collapsed;
                MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
                MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Collapsed;

                // The first color checkbox's margin is reset on every call, whatever the style.
                MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
                MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_Brightness.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_Direction.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_CPUTemp.Visibility = Visibility.Collapsed;
                MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;

                WrapPanel_Button_Style.Visibility = Visibility.Visible;

                // Both color panels are emptied before the switch re-adds the main window's own
                // radio buttons, checkbox and image. A WPF element can have only one logical
                // parent, so adding one that a panel still holds would throw.
                MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();
                // Both color-mode radios start unchecked, and only a radio that the switch adds
                // back can be checked again below.
                MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
                MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;
                // A style with no case, such as Flame or AIHMISync, keeps the baseline: the color
                // heading is shown, with no color controls and speed and brightness hidden.
                switch (DataCenter.CurrentStyle)
                {
                    // Off and Default only hide the color heading.
                    case EnumStyle.Off:
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        break;
                    // Steady shows brightness only, plus the single-color radio and one color
                    // ball.
                    case EnumStyle.Steady:

                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        // A checkbox Uid is a 1-based color slot, so Uid "1" takes Color[0]. A
                        // null Color list counts as zero and leaves the checkbox unpainted. A
                        // non-numeric Uid throws, and the outer catch ends the rebuild. Channels
                        // are narrowed with (byte) casts, so they are expected in 0 to 255.
                        foreach (CheckBox CheckBox_Temp in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int j = 0; j < (DataCenter.CurrentStyleSetting.Color?.Count ?? 0); j++)
                            {
                                if (Convert.ToInt32(CheckBox_Temp.Uid) == j + 1)
                                {
                                    CheckBox_Temp.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[j].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[j].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[j].ColorB));
                                    CheckBox_Temp.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;
                    // Breath uses the same color controls as Steady, plus the speed grid.
                    case EnumStyle.Breath:

                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        // Same 1-based Uid painting as in the Steady case.
                        foreach (CheckBox CheckBox_Temp in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int j = 0; j < (DataCenter.CurrentStyleSetting.Color?.Count ?? 0); j++)
                            {
                                if (Convert.ToInt32(CheckBox_Temp.Uid) == j + 1)
                                {
                                    CheckBox_Temp.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[j].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[j].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[j].ColorB));
                                    CheckBox_Temp.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;
                    // Wave shows speed and brightness with the RGB radio and the rainbow image,
                    // and no individual color balls.
                    case EnumStyle.Wave:

                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);

                        break;
                    // CPUTemp shows the temperature grid instead of color controls. Rows 0 to 2 of
                    // Array_CPUTempMultiColorValue each hold R, G and B for one of the three
                    // swatches.
                    case EnumStyle.CPUTemp:

                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        MainData.main_window.Grid_CPUTemp.Visibility = Visibility.Visible;

                        MainData.main_window.NewButton_rdb0.Fill = new SolidColorBrush(Color.FromArgb(255, MainData.main_window.Array_CPUTempMultiColorValue[0][0], MainData.main_window.Array_CPUTempMultiColorValue[0][1], MainData.main_window.Array_CPUTempMultiColorValue[0][2]));
                        MainData.main_window.NewButton_rdb1.Fill = new SolidColorBrush(Color.FromArgb(255, MainData.main_window.Array_CPUTempMultiColorValue[1][0], MainData.main_window.Array_CPUTempMultiColorValue[1][1], MainData.main_window.Array_CPUTempMultiColorValue[1][2]));
                        MainData.main_window.NewButton_rdb2.Fill = new SolidColorBrush(Color.FromArgb(255, MainData.main_window.Array_CPUTempMultiColorValue[2][0], MainData.main_window.Array_CPUTempMultiColorValue[2][1], MainData.main_window.Array_CPUTempMultiColorValue[2][2]));

                        // Two left-to-right gradients run from color 0 to 1 and from color 1 to 2,
                        // so the two bands meet at the same middle color.
                        LinearGradientBrush CPUTemp_PerKey_MultiColor1 = new LinearGradientBrush();
                        CPUTemp_PerKey_MultiColor1.StartPoint = new System.Windows.Point(0, 0);
                        CPUTemp_PerKey_MultiColor1.EndPoint = new System.Windows.Point(1, 0);
                        CPUTemp_PerKey_MultiColor1.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(MainData.main_window.Array_CPUTempMultiColorValue[0][0], MainData.main_window.Array_CPUTempMultiColorValue[0][1], MainData.main_window.Array_CPUTempMultiColorValue[0][2]), 0.0));
                        CPUTemp_PerKey_MultiColor1.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(MainData.main_window.Array_CPUTempMultiColorValue[1][0], MainData.main_window.Array_CPUTempMultiColorValue[1][1], MainData.main_window.Array_CPUTempMultiColorValue[1][2]), 1.0));
                        MainData.main_window.CPUTemp_PerKey_MultiColor1.Fill = CPUTemp_PerKey_MultiColor1;

                        LinearGradientBrush CPUTemp_PerKey_MultiColor2 = new LinearGradientBrush();
                        CPUTemp_PerKey_MultiColor2.StartPoint = new System.Windows.Point(0, 0);
                        CPUTemp_PerKey_MultiColor2.EndPoint = new System.Windows.Point(1, 0);
                        CPUTemp_PerKey_MultiColor2.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(MainData.main_window.Array_CPUTempMultiColorValue[1][0], MainData.main_window.Array_CPUTempMultiColorValue[1][1], MainData.main_window.Array_CPUTempMultiColorValue[1][2]), 0.0));
                        CPUTemp_PerKey_MultiColor2.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(MainData.main_window.Array_CPUTempMultiColorValue[2][0], MainData.main_window.Array_CPUTempMultiColorValue[2][1], MainData.main_window.Array_CPUTempMultiColorValue[2][2]), 1.0));
                        MainData.main_window.CPUTemp_PerKey_MultiColor2.Fill = CPUTemp_PerKey_MultiColor2;

                        // TempUnit 1 shows Fahrenheit as C * 9 / 5 + 32, truncated toward zero by
                        // the int cast: 45 gives 113, and 37 gives 98.6, shown as 98. Any other
                        // unit value shows the raw readings with °C.
                        if (MainData.TempUnit == 1)
                        {
                            MainData.main_window.Txb_Perkey_Unit0.Text = "°F";
                            MainData.main_window.Txb_Perkey_Unit1.Text = "°F";
                            MainData.main_window.Txb_Perkey_Unit2.Text = "°F";
                            MainData.main_window.Text_PerKey_CPUTemp0.Text = ((int)(MainData.main_window.iMB_CPUTemp0 * 9d / 5d + 32d)).ToString();
                            MainData.main_window.Text_PerKey_CPUTemp1.Text = ((int)(MainData.main_window.iMB_CPUTemp1 * 9d / 5d + 32d)).ToString();
                            MainData.main_window.Text_PerKey_CPUTemp2.Text = ((int)(MainData.main_window.iMB_CPUTemp2 * 9d / 5d + 32d)).ToString();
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
                        break;
                    // ColorRing shows the same controls as Wave.
                    case EnumStyle.ColorRing:

                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);

                        break;
                    // Lightning shows the same controls as Breath: speed, brightness and one color
                    // ball.
                    case EnumStyle.Lightning:

                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        // Same 1-based Uid painting as in the Steady case.
                        foreach (CheckBox CheckBox_Temp in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int j = 0; j < (DataCenter.CurrentStyleSetting.Color?.Count ?? 0); j++)
                            {
                                if (Convert.ToInt32(CheckBox_Temp.Uid) == j + 1)
                                {
                                    CheckBox_Temp.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[j].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[j].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[j].ColorB));
                                    CheckBox_Temp.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;
                    // MusicRecreation matches Steady, with brightness only and one color ball.
                    case EnumStyle.MusicRecreation:

                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        foreach (CheckBox CheckBox_Temp in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int j = 0; j < (DataCenter.CurrentStyleSetting.Color?.Count ?? 0); j++)
                            {
                                if (Convert.ToInt32(CheckBox_Temp.Uid) == j + 1)
                                {
                                    CheckBox_Temp.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[j].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[j].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[j].ColorB));
                                    CheckBox_Temp.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;
                    // Meteor shows the same controls as Breath.
                    case EnumStyle.Meteor:

                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        // Same 1-based Uid painting as in the Steady case.
                        foreach (CheckBox CheckBox_Temp in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int j = 0; j < (DataCenter.CurrentStyleSetting.Color?.Count ?? 0); j++)
                            {
                                if (Convert.ToInt32(CheckBox_Temp.Uid) == j + 1)
                                {
                                    CheckBox_Temp.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[j].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[j].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[j].ColorB));
                                    CheckBox_Temp.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;
                    case EnumStyle.Default:
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        break;
                }

                // Checks the color-mode radio with Uid 0 when RGB mode is on, and Uid 1 otherwise.
                // For Off, Default, CPUTemp and styles without a case, no radio is in the panel,
                // so both stay unchecked.
                foreach (RadioButton RadioButton_Temp in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                {
                    if (Convert.ToInt32(RadioButton_Temp.Uid) == (DataCenter.CurrentRGBModeType == true ? 0 : 1))
                    {
                        RadioButton_Temp.IsChecked = true;
                        break;
                    }
                }

                // Speed radios use 0-based Uids, so speed 2 checks Uid 1; a speed of 0 looks for
                // Uid -1 and checks nothing.
                foreach (RadioButton RadioButton_Temp in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                {
                    if (Convert.ToInt32(RadioButton_Temp.Uid) == (DataCenter.CurrentLightspeed - 1))
                    {
                        RadioButton_Temp.IsChecked = true;
                        break;
                    }
                }
                // The slider range is set to 1 to 5, which matches the default brightness of 5
                // written by List_Profile_Init. The current brightness is applied only after the
                // range is set.
                MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(15);
                MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
                MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 5;
                MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(DataCenter.CurrentBrightness);
                // There is no break here, so every direction radio whose Uid equals
                // CurrentDirection gets checked.
                foreach (RadioButton RadioButton_Temp in MainData.main_window.WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())
                {
                    if (Convert.ToInt32(RadioButton_Temp.Uid) == DataCenter.CurrentDirection)
                    {
                        RadioButton_Temp.IsChecked = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed; the panel stays as far as the rebuild got before the
                // failure.
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodInfo.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
    }
}
