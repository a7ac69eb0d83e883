/*
 * Drives the style panel for the device matched by MainDeviceName. On construction it restores the
 * saved style, rebuilds the main window's color, brightness and speed controls for that style, and
 * sends a preview through the registry. Construction queues UI_Loaded, which loads profile 1, runs
 * Style_UI_Default and then checks the radio button whose Uid matches the StyleSelectIndex stored
 * in the profile file. Style_UI_Default reads or seeds the matching PartItem, so the PartItem
 * list, index_style and ModelIndex are state shared by both paths. Checking a style radio button
 * stores its Uid in index_style and reruns Style_UI_Default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using static UC_Mystic_Light.Multimedia;
using CS_CommonAPI;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_Monitor : UserControl
    {
        public enum Enum_RadioButton_ColorSetting : byte
        {
            Customized = 0,
            Rainbow = 1
        }

        /// <summary>
        /// Device id with three uses here: it finds the PartItem entry, it prefixes the profile
        /// section name MainDeviceName_ModelIndex, and it appears literally inside the preview
        /// command written at the end of Style_UI_Default.
        /// </summary>
        public static string MainDeviceName = "VID_1462&PID_3FA4";

        /// <summary>
        /// Selected style number, 3 until a radio button is checked or a stored profile supplies
        /// StyleSelectIndex. When Style_UI_Default seeds a new profile it reads this value, and
        /// when a profile exists it overwrites it.
        /// </summary>
        public int index_style = 3;
        /// <summary>
        /// Model number that completes the profile section name. Style_UI_Default resets it to 53,
        /// then replaces it with the registry value when one is present.
        /// </summary>
        public int ModelIndex = 53;

        public UC_Panel_Monitor()
        {
            InitializeComponent();
            // UI_Loaded only queues its work, so the constructor returns before any profile is
            // loaded.
            UI_Loaded();
        }

        public void UI_Loaded()
        {
            // The body is queued on the application's dispatcher instead of running inline, so it
            // executes after the constructor has returned. Any exception inside is logged with the
            // prefix 2:Monitor: instead of propagating.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Profile 1 is loaded and the controls are rebuilt before the guards below, so
                    // both happen even when no profile is current or no PartItem matches.
                    MainData.main_window.profileFunction.LoadProfile(1);
                    Style_UI_Default();

                    int index = MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == MainDeviceName);
                    // Style number kept if the profile file cannot be read or its value does not
                    // parse.
                    int num = 3;
                    if (MainData.main_window.CurrentProfileIndex <= 0) return;
                    if (index < 0) return;

                    try
                    {
                        Class_INI class_INI = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex + ".cfg");
                        // Reads StyleSelectIndex from the same section name that Style_UI_Default
                        // checks, e.g. VID_1462&PID_3FA4_53 for model 53, passing "3" as the
                        // fallback argument. A non-numeric value makes int.Parse throw, leaving
                        // num at 3 and logging with 1:Monitor:.
                        num = int.Parse(class_INI.IniReadValue(MainDeviceName + "_" + ModelIndex, "StyleSelectIndex", "3"));
                    }
                    catch (Exception ex)
                    {
                        MainData.LogMessage.WriteErrLog("1:Monitor:" + ex.ToString());
                    }

                    // Only the first radio button whose Uid equals the stored number is handled.
                    // If none matches, no button is checked and the scroll position is left alone.
                    foreach (RadioButton radioButton in wrapPanel_RadioButton.Children.OfType<RadioButton>())
                    {
                        if (num.ToString() == radioButton.Uid)
                        {
                            // Setting IsChecked on an unchecked button raises its Checked event; a
                            // button that is already checked is not touched.
                            if (radioButton.IsChecked == false) radioButton.IsChecked = true;
                            // Styles 1 to 8 scroll the list to the top, while 0 and 9 to 12 scroll
                            // to an offset of 628. Any other number leaves the scroll position
                            // unchanged.
                            switch (num)
                            {
                                case 1:
                                case 2:
                                case 3:
                                case 4:
                                case 5:
                                case 6:
                                case 7:
                                case 8:
                                    scrollViewer.ScrollToVerticalOffset(0.0);
                                    break;

                                case 0:
                                case 9:
                                case 10:
                                case 11:
                                case 12:
                                    scrollViewer.ScrollToVerticalOffset(628.0);
                                    break;
                            }
                            break;
                        }
                    }
                }
                catch (Exception ex2)
                {
                    MainData.LogMessage.WriteErrLog("2:Monitor:" + ex2.ToString());
                }
            }));
        }

        public void Style_UI_Default()
        {
            byte red = 255;
            byte green = 0;
            byte blue = 0;
            // This index is offset by Monitor_DeviceNum from the first matching PartItem; if no
            // item matches, FindIndex gives -1 and nothing is set up.
            int index = MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == MainDeviceName);
            if (index < 0) return;
            // For example, a first match at 4 with Monitor_DeviceNum 1 makes index 5.
            index += Multimedia.Device_Monitor.Monitor_DeviceNum;
            // Speed 2 and brightness 5 are the values written when the profile has no section for
            // this device yet.
            int num = 2;
            int num2 = 5;

            // The shared main-window controls are reset to a fixed base state on every call.
            // Generic LED, palette and device items are hidden, apply, cancel and per-key areas
            // are shown, and the speed, brightness, direction and random-color grids are hidden.
            // The style switch below then reveals only what the style uses.
            MainData.main_window.ColorBall_Count = 0;
            MainData.main_window.tbLED.Visibility = Visibility.Hidden;
            MainData.main_window.Border_tbDevice.Visibility = Visibility.Hidden;
            MainData.main_window.rectMainStyleLine.Visibility = Visibility.Hidden;
            MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Hidden;
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Hidden;
            MainData.main_window.ColorPalette.Visibility = Visibility.Hidden;
            MainData.main_window.tbFavoriteColor.Visibility = Visibility.Hidden;
            MainData.main_window.canFavoriteColors.Visibility = Visibility.Hidden;
            MainData.main_window.Customize_Tip.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_DevicePanel.Visibility = Visibility.Hidden;

            MainData.main_window.Button_Apply.Visibility = Visibility.Visible;
            MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Visible;
            MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Visible;
            MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
            MainData.main_window.rect_PerKeySplit.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting.Visibility = Visibility.Visible;

            MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_Brightness.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_Direction.Visibility = Visibility.Hidden;

            // Clearing the color panel and detaching the color checkbox from whatever panel holds
            // it lets the checkbox be added again below. A WPF element can have only one logical
            // parent, so adding it while still attached would throw.
            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();

            Panel panel = LogicalTreeHelper.GetParent(MainData.main_window.CheckBox_ColorSetting_Color1) as Panel;
            if (panel != null)
            {
                panel.Children.Remove(MainData.main_window.CheckBox_ColorSetting_Color1);
            }

            string s = "";
            // num3 is the unshifted first match, so the registry key depends on the current part's
            // distance from it; CurrentPartIndex 6 with num3 4 reads MAG_ModelIndex2.
            int num3 = MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == MainDeviceName);
            if (num3 > -1)
            {
                s = MainData.GetRegKey("LED", "MAG_ModelIndex" + (MainData.main_window.CurrentPartIndex - num3));
            }
            this.ModelIndex = 53;
            // An empty registry value keeps 53. A non-numeric one makes Convert.ToInt32 throw out
            // of this method to the caller's catch.
            if (s != "")
            {
                this.ModelIndex = Convert.ToInt32(s);
            }

            // With no profile section for this device and model, the entry is seeded with the
            // current index_style, red, brightness 5 and speed 2, and the profile is saved.
            // Otherwise the stored values are loaded.
            if (!MainData.main_window.profileFunction.CheckProfile_noLoadProfile((MainDeviceName + "_" + ModelIndex)))
            {
                num = 2;
                num2 = 5;

                red = 255;
                green = 0;
                blue = 0;

                MainData.List_PartItem[index].StyleSelectIndex = index_style;
                MainData.List_PartItem[index].RGBValue[0] = red;
                MainData.List_PartItem[index].RGBValue[1] = green;
                MainData.List_PartItem[index].RGBValue[2] = blue;

                MainData.List_PartItem[index].Brightness[1] = num2;
                MainData.List_PartItem[index].Speed[1] = num;

                // Persists the seeded values under the current profile index before the preview is
                // sent.
                MainData.main_window.profileFunction.SaveProfile(MainData.main_window.CurrentProfileIndex, false);
            }
            else
            {
                // Speed and brightness live in the second slot of their arrays. Here index_style
                // takes the stored StyleSelectIndex.
                num = MainData.List_PartItem[index].Speed[1];
                num2 = MainData.List_PartItem[index].Brightness[1];

                red = MainData.List_PartItem[index].RGBValue[0];
                green = MainData.List_PartItem[index].RGBValue[1];
                blue = MainData.List_PartItem[index].RGBValue[2];

                index_style = MainData.List_PartItem[index].StyleSelectIndex;
            }

            // A fresh setting object is built on each call, holding one color taken from the
            // values above.
            Multimedia.Device_Monitor.ledSetting = new Class_Monitor.LedSettingData();
            Class_Monitor.ColorSetting colorSetting = new Class_Monitor.ColorSetting
            {
                R = red,
                G = green,
                B = blue
            };

            Multimedia.Device_Monitor.ledSetting.ColorRGB = new List<Class_Monitor.ColorSetting>();
            Multimedia.Device_Monitor.ledSetting.ColorRGB.Add(colorSetting);

            // Style 1 shows brightness and the color swatch, and styles 2 and 4 to 7 add speed.
            // Styles 3 and 8 to 10 hide the color grid and show brightness and speed, while 0
            // hides only the color heading. Any other value, such as 11 or 12, keeps the base
            // state with the color grid shown and speed and brightness hidden.
            switch (index_style)
            {
                case 1:
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    // The swatch is painted fully opaque with the active color, e.g. 255,0,0 for a
                    // newly seeded profile.
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background =
                        new SolidColorBrush(Color.FromArgb(255, red, green, blue));
                    break;

                case 2:
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background =
                        new SolidColorBrush(Color.FromArgb(255, red, green, blue));
                    break;

                case 3:
                    MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Hidden;
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    break;

                case 4:
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background =
                        new SolidColorBrush(Color.FromArgb(255, red, green, blue));
                    break;

                case 5:
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background =
                        new SolidColorBrush(Color.FromArgb(255, red, green, blue));
                    break;

                case 6:
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background =
                        new SolidColorBrush(Color.FromArgb(255, red, green, blue));
                    break;

                case 7:
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background =
                        new SolidColorBrush(Color.FromArgb(255, red, green, blue));
                    break;

                case 8:
                    MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Hidden;
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    break;

                case 9:
                    MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Hidden;
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    break;

                case 10:
                    MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Hidden;
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    break;

                case 0:
                    MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
                    break;
            }

            // Speed radio buttons are numbered from 0 while speeds start at 1, so speed 2 checks
            // the button whose Uid is 1. A Uid that is not a number makes Convert.ToInt32 throw.
            foreach (RadioButton radioButton in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
            {
                if (Convert.ToInt32(radioButton.Uid) == num - 1)
                {
                    radioButton.IsChecked = true;
                    break;
                }
            }

            // The brightness slider is limited to 1 through 5 before the stored brightness is
            // applied.
            MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
            MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1.0;
            MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 5.0;
            MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(num2);

            string value = "";
            Multimedia.Device_Monitor.ledSetting.brightness = num2;
            Multimedia.Device_Monitor.ledSetting.style = index_style;
            Multimedia.Device_Monitor.ledSetting.speed = num;

            // The whole setting object, holding brightness, style, speed and the single color, is
            // serialized to JSON for the registry.
            value = EX_JSON.JSONSerializer(Multimedia.Device_Monitor.ledSetting);
            // ML_CMD is blanked first. After 10 ms, ML_DATA receives the JSON and ML_CMD receives
            // the preview command. This way the data is in place before the command is written,
            // and the command entry changes on every call even when the same command was stored
            // before.
            MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
            System.Threading.Thread.Sleep(10);
            MainData.SetRegKey("LED", "ML_DATA", value, RegistryValueKind.String);
            MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_VID_1462&PID_3FA4", RegistryValueKind.String);
        }

        private void RadioButton_Style_Checked(object sender, RoutedEventArgs e)
        {
            // Any exception from reading Uids or from Style_UI_Default is swallowed here without
            // logging.
            try
            {
                foreach (RadioButton radioButton2 in wrapPanel_RadioButton.Children.OfType<RadioButton>())
                {
                    // index_style takes each button's Uid until the checked one is found; the loop
                    // then stops, so it keeps the checked button's Uid for later redraws.
                    index_style = Convert.ToInt32(radioButton2.Uid);
                    if (radioButton2.IsChecked == true)
                    {
                        // The main window's CurrentStyleIndex is updated before the controls are
                        // redrawn.
                        MainData.main_window.CurrentStyleIndex = index_style;
                        Style_UI_Default();
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void RadioButton_Style_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // PerKey_UI_Lock runs only when the released button is not yet checked while the
            // pointer is still over it and it still reports being pressed.
            if ((sender as RadioButton).IsChecked == false &&
                (sender as RadioButton).IsMouseOver &&
                (sender as RadioButton).IsPressed)
            {
                MainData.main_window.PerKey_UI_Lock();
            }
        }
    }
}
