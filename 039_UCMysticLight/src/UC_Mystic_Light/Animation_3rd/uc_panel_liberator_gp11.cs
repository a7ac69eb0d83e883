/*
 * Runs the style panel for one LED device. A row of style radio buttons picks an effect number,
 * and each pick reconfigures shared controls on the main window, fills the device's shared
 * ledSetting and writes it as JSON to registry values together with a preview command. UI_Loaded
 * queues work on the dispatcher that reads the saved style from the current profile's .cfg file
 * and checks the matching button. Load_Style_UI_Default is the hub: depending on whether the
 * profile already holds this device, it either seeds factory colors, speed and brightness into the
 * part item and saves the profile, or reads them back from the part item. It then shows the grids,
 * color balls, speed and direction buttons that style needs. State is shared through
 * MainData.List_PartItem, MainData.main_window and Multimedia.Device_Liberator, and index_style
 * must hold the wanted style before Load_Style_UI_Default runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

using CS_CommonAPI;


namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_Liberator_GP11.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_Liberator_GP11
    {
        /// <summary>
        /// True while UI_Loaded looks for and checks the stored style's button, and false once that
        /// is done. RadioButton_Style_Checked also clears it. It stays true if UI_Loaded returns
        /// early because no profile or part item is found.
        /// </summary>
        public bool bLoadUI;
        private System.Windows.Media.ImageSource LEDBG_Source;
        public enum Enum_RadioButton_ColorSetting : byte { Rainbow, Customized };

        /// <summary>
        /// Compared with MainDevice to find this device's first entry in MainData.List_PartItem,
        /// and used as the base when MainDeviceName_Num is rebuilt.
        /// </summary>
        public string MainDeviceName = "VID_0DB0&PID_EA38";
        /// <summary>
        /// Section name in the profile .cfg file and device key in the profile data. UI_Loaded
        /// rebuilds it as MainDeviceName, an underscore and Device_Num - 1, so Device_Num 1 gives
        /// the _0 suffix shown here and Device_Num 2 gives _1.
        /// </summary>
        public string MainDeviceName_Num = "VID_0DB0&PID_EA38_0";

        /// <summary>
        /// Style number that Load_Style_UI_Default switches on. Cases 0 to 4 each have their own
        /// layout, and any other value leaves only the common setup. RadioButton_Style_Checked sets
        /// it from a button Uid, and Load_Style_UI_Default replaces it with the stored
        /// StyleSelectIndex when the profile already holds this device.
        /// </summary>
        public int index_style = 4;


        public UC_Panel_Liberator_GP11()
        {
            InitializeComponent();
            // InitializeComponent must come first so that wrapPanel_RadioButton and scrollViewer
            // exist. UI_Loaded only queues its work, so that work runs after the constructor has
            // returned.
            UI_Loaded();
        }
        /// <summary>
        /// Restores the style selection for the current profile. The body is queued with
        /// BeginInvoke on the application dispatcher, so it runs later on the UI thread and the
        /// caller does not wait for it. Any exception inside it is logged instead of escaping.
        /// </summary>
        public void UI_Loaded()
        {
            Application.Current.Dispatcher.BeginInvoke(
                new Action(() => {
                    try
                    {
                        // Runs with whatever index_style holds at this point, which is 4 on a new
                        // panel. It also runs before MainDeviceName_Num is rebuilt below, so its
                        // profile check uses the name from before this call.
                        Load_Style_UI_Default();
                        this.bLoadUI = true;
                        // Checked only after Load_Style_UI_Default has already returned. A missing
                        // part item makes the method stop before any style button is checked.
                        int ListIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == this.MainDeviceName);

                        this.MainDeviceName_Num = this.MainDeviceName + "_" + (Multimedia.Device_Liberator.Device_Num - 1).ToString();

                        // Fallback style 4. It is kept when the INI read throws, for example when
                        // the stored text is not a number and int.Parse fails, because the inner
                        // catch only logs.
                        int _index_style = 04;


                        // Profile numbers start at 1, and zero or below means no profile is
                        // active. In that case no button is checked and bLoadUI stays true.
                        if (MainData.main_window.CurrentProfileIndex <= 0)
                        {
                            return;
                        }

                        if (ListIndex < 0)
                        {
                            return;
                        }

                        try
                        {
                            // The file name is built from the profile number, so profile 2 reads
                            // Profile_2.cfg.
                            Class_INI INI = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");

                            // Both branches read StyleSelectIndex from the section named by
                            // MainDeviceName_Num and fall back to "4" when the key is absent. The
                            // first branch also looks this device up in the active profile's
                            // DeviceData list.
                            if (MainData.main_window.profileFunction.CheckProfile(MainDeviceName_Num, false))
                            {
                                ListIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(MainDeviceName_Num));
                                _index_style = int.Parse(INI.IniReadValue(MainDeviceName_Num, "StyleSelectIndex", "4"));
                            }
                            else
                            {
                                _index_style = int.Parse(INI.IniReadValue(MainDeviceName_Num, "StyleSelectIndex", "4"));
                            }
                        }
                        catch (System.Exception ex)
                        {
                            MainData.LogMessage.WriteErrLog("UI_Loaded Liberator 1:" + ex.ToString());
                        }

                        // Finds the style button whose Uid equals the stored style, so style 3
                        // matches Uid "3". Setting IsChecked raises that button's Checked event
                        // while bLoadUI is still true. A button that is already checked is left
                        // alone, so no event fires for it. If no Uid matches, nothing is checked.
                        foreach (RadioButton myRadioButtonX in wrapPanel_RadioButton.Children.OfType<RadioButton>())
                        {
                            if (_index_style.ToString() == myRadioButtonX.Uid)
                            {
                                if (myRadioButtonX.IsChecked == false)
                                {
                                    myRadioButtonX.IsChecked = true;
                                }

                                break;
                            }
                        }

                        this.bLoadUI = false;
                    }
                    catch (System.Exception ex)
                    {
                        MainData.LogMessage.WriteErrLog("UI_Loaded Liberator 2:" + ex.ToString());
                    }
                }));
        }
        /// <summary>
        /// Sets up the main window and the shared ledSetting for style index_style, then sends a
        /// preview. When the profile has no entry for MainDeviceName_Num, it writes factory
        /// settings into the part item and saves the profile; otherwise it reads the part item
        /// back. The switch then shows the controls the style uses, and the end serializes
        /// ledSetting to the registry.
        /// </summary>
        public void Load_Style_UI_Default()
        {
            // In the stored-profile branch, RGBB, RGBG and RGBR fill color0's R, G and B in that
            // order, and RGBB1, RGBG1 and RGBR1 fill color1 the same way. In the switch the same
            // names are reused for the R, G and B of each color ball being drawn.
            byte RGBB = 0, RGBG = 0, RGBR = 0;
            byte RGBB1 = 0, RGBG1 = 0, RGBR1 = 0;
            bool RGBMode = false;

            int ListIndex;
            // Both profile branches overwrite Speed and Brightness before the switch reads them,
            // so these initial values are never sent.
            int Speed = 4;
            int Brightness = 05;
            int i = 0;
            // j numbers the color balls across the nested loops of styles 2 and 3. It is not reset
            // between them, so those balls take ColorRGB[0] and then ColorRGB[1].
            int j = 0;
            // For style 4, the value 1 selects the direction button with Uid 5 and any other value
            // selects Uid 4. The factory value set below is 1.
            byte Direction = 0;

            // The entry used is the first item whose MainDevice matches, shifted by Device_Num -
            // 1. This relies on the items for each device number sitting one after another in
            // List_PartItem; with Device_Num 2 it takes the item just after the first match. If no
            // item matches, nothing is set up.
            ListIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == this.MainDeviceName);
            if (ListIndex < 0) return;
            ListIndex += Multimedia.Device_Liberator.Device_Num - 1;

            // Puts the main window into the basic per-key layout. It hides the brightness, speed
            // and direction grids and unchecks both color-setting radios, so the switch below only
            // has to show what the chosen style uses.
            MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
            MainData.main_window.tbLED.Visibility = Visibility.Hidden;
            MainData.main_window.Border_tbDevice.Visibility = Visibility.Hidden;
            MainData.main_window.rectMainStyleLine.Visibility = Visibility.Hidden;
            MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Hidden;

            MainData.main_window.ComboBox_Style.Visibility = Visibility.Hidden;

            MainData.main_window.ColorPalette.Visibility = Visibility.Hidden;
            MainData.main_window.tbFavoriteColor.Visibility = Visibility.Hidden;
            MainData.main_window.canFavoriteColors.Visibility = Visibility.Hidden;

            MainData.main_window.Canvas_DevicePanel.Visibility = Visibility.Hidden;

            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Hidden;
            MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Visible;
            MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Hidden;
            MainData.main_window.tbxLEDStyle.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Hidden;

            MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Hidden;
            MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
            MainData.main_window.Grid_Brightness.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Hidden;
            // TryFindResource gives null when the resource key is not found, and the label text is
            // then cleared.
            MainData.main_window.TextBlock_PerKey_Basic_LightSpeed.Text = TryFindResource("StringLabelLIGHTSPEED") as string;
            MainData.main_window.Grid_Direction.Visibility = Visibility.Hidden;
            MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
            MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;

            MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Hidden;

            // Both panels are cleared because the switch re-adds main-window controls such as
            // CheckBox_ColorSetting_Color1 here, and WPF will not add an element that still sits
            // in another panel.
            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();
            scrollViewer.Visibility = Visibility.Visible;

            // Branches on whether the profile already holds MainDeviceName_Num. If it does not,
            // factory values are built, stored in the part item and saved. If it does, the part
            // item's values are read back.
            if (!MainData.main_window.profileFunction.CheckProfile_noLoadProfile(MainDeviceName_Num))
            {
                RGBMode = true;

                Speed = 6;
                Brightness = 3;

                // After both lines, color0 comes out as R 0, G 255, B 255 and color1 as R 255, G
                // 0, B 255. RGBB1 and RGBR1 are both 255, so it does not matter that color1 takes
                // its R from RGBR1 and its B from RGBB1.
                RGBB = 0; RGBG = 255; RGBB1 = 255; RGBR1 = 255;
                RGBG1 = 0; RGBR = 255; RGBB1 = 255; RGBR1 = 255;
                Direction = 1;

                // A new ledSetting is created only in this branch. The other branch writes into
                // the existing one, so that branch relies on it having been created before.
                Multimedia.Device_Liberator.ledSetting = new Class_Liberator.LedSettingData();
                Class_Liberator.ColorSetting color0 = new Class_Liberator.ColorSetting { R = RGBB, G = RGBG, B = RGBR };
                Class_Liberator.ColorSetting color1 = new Class_Liberator.ColorSetting { R = RGBR1, G = RGBG1, B = RGBB1 };
                Class_Liberator.ColorSetting color2 = new Class_Liberator.ColorSetting { R = 0, G = 255, B = 255 };
                Class_Liberator.ColorSetting color3 = new Class_Liberator.ColorSetting { R = 255, G = 0, B = 255 };

                Multimedia.Device_Liberator.ledSetting.ColorRGB = new List<Class_Liberator.ColorSetting>();
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(color0);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(color1);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(color2);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(color3);

                // index_style is stored exactly as the caller set it. RGBValue takes the two
                // colors in order, which with the factory colors gives 0, 255, 255, 255, 0, 255.
                MainData.List_PartItem[ListIndex].StyleSelectIndex = index_style;
                MainData.List_PartItem[ListIndex].RGBValue = new Byte[6];
                MainData.List_PartItem[ListIndex].RGBValue[0] = Multimedia.Device_Liberator.ledSetting.ColorRGB[0].R;
                MainData.List_PartItem[ListIndex].RGBValue[1] = Multimedia.Device_Liberator.ledSetting.ColorRGB[0].G;
                MainData.List_PartItem[ListIndex].RGBValue[2] = Multimedia.Device_Liberator.ledSetting.ColorRGB[0].B;
                MainData.List_PartItem[ListIndex].RGBValue[3] = Multimedia.Device_Liberator.ledSetting.ColorRGB[1].R;
                MainData.List_PartItem[ListIndex].RGBValue[4] = Multimedia.Device_Liberator.ledSetting.ColorRGB[1].G;
                MainData.List_PartItem[ListIndex].RGBValue[5] = Multimedia.Device_Liberator.ledSetting.ColorRGB[1].B;
                // Brightness, speed and RGB mode are copied from the factory values set in the
                // locals above.
                MainData.List_PartItem[ListIndex].Brightness[1] = Brightness;
                MainData.List_PartItem[ListIndex].Speed[1] = Speed;
                MainData.List_PartItem[ListIndex].RGBMode = RGBMode;

                // Like the lines above, DIRECTION is written from the local Direction.
                MainData.SetRegKey("LED", "Liberator DIRECTION", Direction.ToString(), Microsoft.Win32.RegistryValueKind.String);
                // R2, G2 and B2 take the second color from RGBValue positions 3 to 5, which are
                // 255, 0 and 255 with the factory colors.
                MainData.SetRegKey("LED", "Liberator R2", MainData.List_PartItem[ListIndex].RGBValue[3].ToString(), Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LED", "Liberator G2", MainData.List_PartItem[ListIndex].RGBValue[4].ToString(), Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LED", "Liberator B2", MainData.List_PartItem[ListIndex].RGBValue[5].ToString(), Microsoft.Win32.RegistryValueKind.String);

                MainData.main_window.profileFunction.SaveProfile(MainData.main_window.CurrentProfileIndex, false);
            }
            else
            {
                // Speed and Brightness are read from index 1 of the part item's arrays, the same
                // slot the factory branch writes.
                RGBMode = MainData.List_PartItem[ListIndex].RGBMode;

                Speed = MainData.List_PartItem[ListIndex].Speed[1];
                Brightness = MainData.List_PartItem[ListIndex].Brightness[1];
                RGBB = MainData.List_PartItem[ListIndex].RGBValue[0];
                RGBG = MainData.List_PartItem[ListIndex].RGBValue[1];
                RGBR = MainData.List_PartItem[ListIndex].RGBValue[2];

                // An RGBValue shorter than four bytes holds no second color, so color1 falls back
                // to R 255, G 0, B 255.
                if (MainData.List_PartItem[ListIndex].RGBValue.Length < 4)
                {
                    RGBG1 = 0; RGBB1 = 255; RGBR1 = 255;
                }
                else
                {
                    RGBB1 = MainData.List_PartItem[ListIndex].RGBValue[3];
                    RGBG1 = MainData.List_PartItem[ListIndex].RGBValue[4];
                    RGBR1 = MainData.List_PartItem[ListIndex].RGBValue[5];
                }

                // Direction is taken from the shared ledSetting rather than the part item. It
                // therefore holds the value last written to ledSetting.direction, which the end of
                // this method sets on every call.
                Direction = (byte)Multimedia.Device_Liberator.ledSetting.direction;

                // The stored style replaces whatever index_style the caller set, so the switch
                // below draws the saved style.
                index_style = MainData.List_PartItem[ListIndex].StyleSelectIndex;

                Class_Liberator.ColorSetting color0 = new Class_Liberator.ColorSetting
                { R = RGBB, G = RGBG, B = RGBR };
                Class_Liberator.ColorSetting color1 = new Class_Liberator.ColorSetting
                { R = RGBB1, G = RGBG1, B = RGBR1 };
                // In this branch slots 2 and 3 are fixed red and blue, unlike the factory branch's
                // 0, 255, 255 and 255, 0, 255.
                Class_Liberator.ColorSetting color2 = new Class_Liberator.ColorSetting
                { R = 255, G = 00, B = 00 };
                Class_Liberator.ColorSetting color3 = new Class_Liberator.ColorSetting
                { R = 000, G = 00, B = 255 };

                // ColorRGB gets a fresh four-entry list in which slots 0 and 1 hold the part
                // item's two colors. The switch reads those two slots for the color balls.
                Multimedia.Device_Liberator.ledSetting.ColorRGB = new List<Class_Liberator.ColorSetting>();
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(color0);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(color1);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(color2);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(color3);

                Multimedia.Device_Liberator.ledSetting.ColorRGB = new List<Class_Liberator.ColorSetting>();
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(color0);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(color1);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(color2);
                Multimedia.Device_Liberator.ledSetting.ColorRGB.Add(color3);
            }

            // i is reset because the style 1 and style 4 loops use it as the index into ColorRGB.
            i = 0;
            switch (index_style)
            {
                // Style 1 shows brightness only, with one color ball for ColorRGB[0]. RGBMode is
                // forced off here, so RGBToggle is sent as false.
                case 1:
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                    RGBMode = false;
                    // At this point WrapPanel_ColorSetting holds only Color1, so the loop runs
                    // once with i equal to 0.
                    foreach (CheckBox checkbox1 in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                    {
                        RGBR = Multimedia.Device_Liberator.ledSetting.ColorRGB[i].R;
                        RGBG = Multimedia.Device_Liberator.ledSetting.ColorRGB[i].G;
                        RGBB = Multimedia.Device_Liberator.ledSetting.ColorRGB[i].B;
                        checkbox1.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, RGBR, RGBG, RGBB));
                        checkbox1.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;

                        i += 1;
                    }

                    // The slider range is set to 1 to 5 before the brightness is applied, so a
                    // factory brightness of 3 lands inside the range.
                    MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_Brightness_Basic._slider.Minimum = (double)(1);
                    MainData.main_window.Slider_Brightness_Basic._slider.Maximum = (double)(5);
                    MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(Brightness);

                    break;
                // Styles 2 and 3 share this layout: a rainbow radio with its image, then a custom
                // radio followed by two color balls. Speed and brightness are shown as well.
                case 2:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);

                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);

                    i = 0;

                    // RGBMode true picks the color-setting radio whose Tag is 0, and false picks
                    // the one whose Tag is 1.
                    if (RGBMode)
                    {
                        i = 0;
                    }
                    else
                    {
                        i = 1;
                    }

                    foreach (RadioButton myRadioButtonC in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(myRadioButtonC.Tag) == i)
                        {
                            myRadioButtonC.IsChecked = true;

                            // The color balls follow the checked radio. With Tag 0 they are drawn
                            // at alpha 51 of 255, about 20% opacity, in the disabled style;
                            // otherwise they are fully opaque in the normal style. j counts the
                            // balls, so the first shows ColorRGB[0] and the second ColorRGB[1].
                            foreach (CheckBox checkbox2 in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                if (Convert.ToInt32(myRadioButtonC.Tag) == 0)
                                {
                                    if (j == 0)
                                    {
                                        RGBR = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].R;
                                        RGBG = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].G;
                                        RGBB = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].B;
                                        checkbox2.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(51, RGBR, RGBG, RGBB));
                                        checkbox2.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    else if (j == 1)
                                    {
                                        RGBR1 = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].R;
                                        RGBG1 = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].G;
                                        RGBB1 = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].B;
                                        checkbox2.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(51, RGBR1, RGBG1, RGBB1));
                                        checkbox2.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                }
                                else
                                {
                                    if (j == 0)
                                    {
                                        RGBR = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].R;
                                        RGBG = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].G;
                                        RGBB = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].B;
                                        checkbox2.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, RGBR, RGBG, RGBB));
                                        checkbox2.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    else if (j == 1)
                                    {
                                        RGBR1 = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].R;
                                        RGBG1 = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].G;
                                        RGBB1 = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].B;
                                        checkbox2.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, RGBR1, RGBG1, RGBB1));
                                        checkbox2.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }

                                j = j + 1;
                            }
                        }
                    }

                    i = 0;
                    // Maps the stored speed to the Uid of a speed button: 4 gives 2, 6 gives 1 and
                    // 8 gives 0. Any other speed leaves i at 0 and selects the same button as 8.
                    // The factory speed 6 selects Uid 1.
                    switch (Speed)
                    {
                        case 4:
                            i = 2;
                            break;
                        case 6:
                            i = 1;
                            break;
                        case 8:
                            i = 0;
                            break;
                    }

                    // Checks the first speed button whose Uid matches and stops there.
                    foreach (RadioButton myRadioButtonSpeed in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(myRadioButtonSpeed.Uid) == i)
                        {
                            myRadioButtonSpeed.IsChecked = true;
                            break;
                        }
                    }

                    MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_Brightness_Basic._slider.Minimum = (double)(1);
                    MainData.main_window.Slider_Brightness_Basic._slider.Maximum = (double)(5);
                    MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(Brightness);
                    break;
                // Follows the same steps as style 2. Only the style number later sent in
                // ledSetting differs.
                case 3:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);

                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);

                    i = 0;

                    if (RGBMode)
                    {
                        i = 0;
                    }
                    else
                    {
                        i = 1;
                    }

                    foreach (RadioButton myRadioButtonC in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(myRadioButtonC.Tag) == i)
                        {
                            myRadioButtonC.IsChecked = true;

                            foreach (CheckBox checkbox3 in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                if (Convert.ToInt32(myRadioButtonC.Tag) == 0)
                                {
                                    if (j == 0)
                                    {
                                        RGBR = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].R;
                                        RGBG = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].G;
                                        RGBB = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].B;
                                        checkbox3.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(51, RGBR, RGBG, RGBB));
                                        checkbox3.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    else if (j == 1)
                                    {
                                        RGBR1 = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].R;
                                        RGBG1 = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].G;
                                        RGBB1 = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].B;
                                        checkbox3.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(51, RGBR1, RGBG1, RGBB1));
                                        checkbox3.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                }
                                else
                                {
                                    if (j == 0)
                                    {
                                        RGBR = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].R;
                                        RGBG = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].G;
                                        RGBB = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].B;
                                        checkbox3.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, RGBR, RGBG, RGBB));
                                        checkbox3.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    else if (j == 1)
                                    {
                                        RGBR1 = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].R;
                                        RGBG1 = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].G;
                                        RGBB1 = Multimedia.Device_Liberator.ledSetting.ColorRGB[j].B;
                                        checkbox3.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, RGBR1, RGBG1, RGBB1));
                                        checkbox3.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }

                                j = j + 1;
                            }
                        }
                    }

                    i = 0;
                    // Uses the same speed-to-Uid mapping as style 2: 4 gives 2, 6 gives 1 and 8
                    // gives 0. Any other value gives 0.
                    switch (Speed)
                    {
                        case 4:
                            i = 2;
                            break;
                        case 6:
                            i = 1;
                            break;
                        case 8:
                            i = 0;
                            break;
                    }

                    foreach (RadioButton myRadioButtonSpeed in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(myRadioButtonSpeed.Uid) == i)
                        {
                            myRadioButtonSpeed.IsChecked = true;
                            break;
                        }
                    }

                    MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_Brightness_Basic._slider.Minimum = (double)(1);
                    MainData.main_window.Slider_Brightness_Basic._slider.Maximum = (double)(5);
                    MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(Brightness);
                    break;
                // Style 4 shows speed, brightness and direction, but only the clockwise and
                // counterclockwise direction buttons. It adds two opaque color balls for
                // ColorRGB[0] and ColorRGB[1] and forces RGBMode off.
                case 4:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                    MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Visible;
                    MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Visible;

                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);

                    RGBMode = false;
                    // i is still 0 from before the switch, so the first ball takes ColorRGB[0] and
                    // the second ColorRGB[1].
                    foreach (CheckBox checkbox4 in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                    {
                        if (i == 0)
                        {
                            RGBR = Multimedia.Device_Liberator.ledSetting.ColorRGB[i].R;
                            RGBG = Multimedia.Device_Liberator.ledSetting.ColorRGB[i].G;
                            RGBB = Multimedia.Device_Liberator.ledSetting.ColorRGB[i].B;
                            checkbox4.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, RGBR, RGBG, RGBB));
                            checkbox4.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                        }
                        else if (i == 1)
                        {
                            RGBR1 = Multimedia.Device_Liberator.ledSetting.ColorRGB[i].R;
                            RGBG1 = Multimedia.Device_Liberator.ledSetting.ColorRGB[i].G;
                            RGBB1 = Multimedia.Device_Liberator.ledSetting.ColorRGB[i].B;
                            checkbox4.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, RGBR1, RGBG1, RGBB1));
                            checkbox4.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                        }
                        i += 1;
                    }

                    i = 0;
                    switch (Speed)
                    {
                        case 4:
                            i = 2;
                            break;
                        case 6:
                            i = 1;
                            break;
                        case 8:
                            i = 0;
                            break;
                    }

                    foreach (RadioButton myRadioButtonSpeed in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(myRadioButtonSpeed.Uid) == i)
                        {
                            myRadioButtonSpeed.IsChecked = true;
                            break;
                        }
                    }

                    // Sets the same 1 to 5 brightness range as the other styles before applying
                    // the stored brightness.
                    MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_Brightness_Basic._slider.Minimum = (double)(1);
                    MainData.main_window.Slider_Brightness_Basic._slider.Maximum = (double)(5);
                    MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(Brightness);

                    i = 0;
                    // Direction 1 picks Uid 5 and every other value picks Uid 4, so the factory
                    // direction 1 checks Uid 5.
                    if (Direction == 1)
                    {
                        i = 5;
                    }
                    else
                    {
                        i = 4;
                    }

                    // This loop does not stop at the first match, so every button with that Uid is
                    // checked.
                    foreach (RadioButton myRadioButtonDirection in MainData.main_window.WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(myRadioButtonDirection.Uid) == i)
                        {
                            myRadioButtonDirection.IsChecked = true;
                        }
                    }

                    break;
                // Style 0 hides the whole color-setting grid, leaving speed, brightness and
                // direction hidden as set above. Other style numbers have no case and keep the
                // common layout with those grids hidden.
                case 0:
                    MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Hidden;

                    break;
            }

            string RGBString = "";

            // ledSetting takes the values chosen above. RGBToggle is false for styles 1 and 4
            // because those cases cleared RGBMode. For styles 0, 2 and 3 it keeps the stored or
            // factory mode.
            Multimedia.Device_Liberator.ledSetting.brightness = Brightness;
            Multimedia.Device_Liberator.ledSetting.RGBToggle = RGBMode;
            Multimedia.Device_Liberator.ledSetting.style = index_style;
            Multimedia.Device_Liberator.ledSetting.speed = Speed;
            Multimedia.Device_Liberator.ledSetting.direction = Direction;
            // DeviceNum is copied from Device_Num, the same number used to offset ListIndex and to
            // build MainDeviceName_Num.
            Multimedia.Device_Liberator.ledSetting.DeviceNum = Multimedia.Device_Liberator.Device_Num;

            // The whole ledSetting, including its four-entry ColorRGB list, becomes one JSON
            // string.
            RGBString = CS_CommonAPI.EX_JSON.JSONSerializer<Class_Liberator.LedSettingData>(Multimedia.Device_Liberator.ledSetting);

            // ML_CMD is emptied first and set last, so the preview command only reappears once
            // ML_DATA holds the new JSON. The 10 ms sleep blocks the calling thread between
            // clearing the command and writing the data.
            MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
            System.Threading.Thread.Sleep(10);
            MainData.SetRegKey("LED", "ML_DATA", RGBString, RegistryValueKind.String);
            // The command appends a fixed device string, not MainDeviceName or MainDeviceName_Num.
            MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_" + "VID_0DB0&PID_40C1", RegistryValueKind.String);
        }

        /// <summary>
        /// Handles a style button being checked by walking the buttons in panel order and reloading
        /// the layout for the checked one. Exceptions are logged and not rethrown.
        /// </summary>
        private void RadioButton_Style_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                int ListIndex;
                ListIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == this.MainDeviceName);
                int CpuIndexIfOnlyCpuSupport = MainData.main_window.CurrentProfileIndex - 1;


                // If no button is checked, the loop ends with index_style at the last button's Uid
                // and nothing is reloaded.
                foreach (RadioButton myRadioButton in wrapPanel_RadioButton.Children.OfType<RadioButton>())
                {
                    // index_style is set before the IsChecked test because Load_Style_UI_Default
                    // reads it. The loop stops at the checked button, so index_style keeps its
                    // style.
                    index_style = Convert.ToInt32(myRadioButton.Uid);

                    if (myRadioButton.IsChecked == true)
                    {
                        // The main window's CurrentStyleIndex is given the chosen style before the
                        // layout is rebuilt.
                        MainData.main_window.CurrentStyleIndex = index_style;
                        Load_Style_UI_Default();
                        break;
                    }
                }

                // Cleared whenever the loop finishes without throwing, whatever its value was on
                // entry.
                this.bLoadUI = false;
            }
            catch (System.Exception ex)
            {
                MainData.LogMessage.WriteErrLog("Liberator RadioButton_Basic_Style:" + ex.ToString());
            }
        }

        /// <summary>
        /// Calls PerKey_UI_Lock only when a style button that is not yet checked gets a left-button
        /// release while the pointer is still over it and the button still reports itself pressed.
        /// A checked button, or one with IsChecked null, never triggers it.
        /// </summary>
        private void RadioButton_Basic_Style_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if ((sender as RadioButton).IsChecked == false && (sender as RadioButton).IsMouseOver && (sender as RadioButton).IsPressed)
            {
                MainData.main_window.PerKey_UI_Lock();
            }
        }
    }
}
