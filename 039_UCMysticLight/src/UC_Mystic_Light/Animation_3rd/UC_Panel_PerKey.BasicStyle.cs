/*
 * Drives the basic-style panel of a per-key lighting device. The constructor reads the firmware
 * version and shows six extra style buttons when it is 6 or higher. PerKey_UI_Loaded runs later on
 * the dispatcher. It restores the saved style button from the profile's config file and scrolls
 * the list to that style's group. It then either sends the effect to the device, locks the UI, or
 * disables the Apply and Cancel buttons. The radio button handlers load UI defaults on every check
 * but send an effect only when the checked button has focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_PerKey.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_PerKey : UserControl
    {

        /// <summary>
        /// Does nothing for profile index 0. Otherwise it switches every key's effect off before
        /// applying the current effect, so the device starts from a cleared state.
        /// </summary>
        public void LED_Style_Init()
        {
            if (MainData.main_window.CurrentProfileIndex > 0)
            {
                Multimedia.Device_PerKey.Set_AllKeys_Effect_Off();
                PerKey_SetEffect();
            }
        }

        public double Slider_Period = -1;
        public double PerKey_KeyCenter_X_Value = 50;
        public double PerKey_KeyCenter_Y_Value = 50;
        public double PerKey_WaveLenth = 1;
        public byte PerKey_WaveMode_Value = 1;

        public List<Class_PerKey.ColorBlock> list_Color = new List<Class_PerKey.ColorBlock>();

        public UC_Panel_PerKey()
        {
            InitializeComponent();

            // 匯入韌體版本。
            Multimedia.Device_PerKey.Get_FWVer();

            // Below version 6 these buttons keep the visibility set in the XAML.
            if (Class_PerKey.FW_Version >= 6)
            {
                this.RadioButton_PerKey_Basic_Music.Visibility = Visibility.Visible;
                this.RadioButton_PerKey_Basic_StarLight.Visibility = Visibility.Visible;
                this.RadioButton_PerKey_Basic_FireWork.Visibility = Visibility.Visible;
                this.RadioButton_PerKey_Basic_Laser.Visibility = Visibility.Visible;
                this.RadioButton_PerKey_Basic_Ripple.Visibility = Visibility.Visible;
                this.RadioButton_PerKey_Basic_Comet.Visibility = Visibility.Visible;
            }
        }

        public void PerKey_UI_Loaded()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Only profile indices 1 to 3 go on. This also keeps the index - 1 used for
                // ProfileData below at 0 or more.
                if (MainData.main_window.CurrentProfileIndex <= 0 || MainData.main_window.CurrentProfileIndex >= 4)
                {
                    return;
                }

                // 包顏色控制條。
                Array_PerKey_ColorBall_Init();

                // 匯入 Config。
                var cfg = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");

                foreach (RadioButton radioButton in this.wrapPanel_PerKey_Basic.Children.OfType<RadioButton>())
                {
                    // The saved StyleSelectIndex is compared with each button's Uid, and the Disco
                    // button's Uid is used when the key is missing. Only the first matching button
                    // is handled, because of the break at the end.
                    if (cfg.IniReadValue(MainDeviceName, "StyleSelectIndex", this.RadioButton_PerKey_Basic_Disco.Uid) == radioButton.Uid)
                    {
                        // Setting IsChecked on a button that is already checked raises no Checked
                        // event. So in that case the defaults are loaded directly instead.
                        if (radioButton.IsChecked == false)
                        {
                            radioButton.IsChecked = true;
                        }
                        else
                        {
                            LoadPerKey_Basic_Style_UI_Default(radioButton);
                        }

                        if (Class_PerKey.FW_Version >= 6)
                        {
                            // Looks up the style chosen in the profile data for the current
                            // profile and part, and maps it to one of three fixed scroll offsets.
                            // Styles not listed leave the scroll position unchanged.
                            switch (Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[MainData.main_window.CurrentPartIndex].StyleData[Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[MainData.main_window.CurrentPartIndex].StyleSelectIndex].Style)
                            {
                                case EnumStyle.Breath:
                                case EnumStyle.Wave:
                                case EnumStyle.Music:
                                case EnumStyle.ColorCycle:
                                case EnumStyle.Disco:
                                case EnumStyle.StarLight:
                                case EnumStyle.Steady:
                                case EnumStyle.Firework:
                                    this.scrollViewer_PerKey_Basic.ScrollToVerticalOffset(0);
                                    break;

                                case EnumStyle.Reactive:
                                case EnumStyle.Ripple:
                                case EnumStyle.Laser:
                                case EnumStyle.Comet:
                                    this.scrollViewer_PerKey_Basic.ScrollToVerticalOffset(314);
                                    break;

                                case EnumStyle.Off:
                                case EnumStyle.Customize:
                                    this.scrollViewer_PerKey_Basic.ScrollToVerticalOffset(628);
                                    break;

                                default:
                                    break;
                            }
                        }

                        // When the AI engine is running, Apply and Cancel are disabled and no
                        // effect is sent.
                        if (MainData.main_window.Check_AIEngine_Status())
                        {
                            MainData.main_window.Button_Apply.IsEnabled = false;
                            MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                        }

                        else if (MainData.GetRegKey("LED", "VoiceMLSwitch") == "True")
                        {
                            MainData.main_window.Button_Apply.IsEnabled = false;
                            MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                        }

                        else
                        {
                            // 若 Profile 變動，則套用。
                            var configProfileInfo = new Class_INI("ProfileInfo.cfg");
                            // The effect is sent again when the leave-all-sync flag is set, or
                            // when the saved per-key profile index differs from the current one (a
                            // missing entry reads "-1" and so always differs). It is also sent
                            // when RadioButton_StyleSelectIndex is absent, read as "Null".
                            if (MainData.main_window.bleaveallsync || MainData.main_window.CurrentProfileIndex.ToString() != configProfileInfo.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") || cfg.IniReadValue(MainDeviceName, "RadioButton_StyleSelectIndex", "Null") == "Null")
                            {
                                if (radioButton.Name == "RadioButton_PerKey_Basic_Customize")
                                {
                                    // Customize goes through LED_Style_Init, which clears all keys
                                    // first.
                                    LED_Style_Init();
                                }
                                else
                                {
                                    PerKey_SetEffect();
                                }
                            }

                            // The UI is locked only when an earlier index was recorded and
                            // differs. For example, saved "2" with current 3 locks, while saved
                            // "-1" takes the else branch and disables Apply and Cancel.
                            if (MainData.main_window.CurrentProfileIndex.ToString() != configProfileInfo.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") && configProfileInfo.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1")
                            {
                                MainData.main_window.PerKey_UI_Lock();
                            }
                            else
                            {
                                MainData.main_window.Button_Apply.IsEnabled = false;
                                MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                            }
                        }
                        break;
                    }
                }
            }));
        }

        /// <summary>
        /// Fires both for user clicks and for IsChecked set in code. The IsFocused test limits
        /// sending an effect to a button that has focus.
        /// </summary>
        private void RadioButton_PerKey_Basic_Style_Checked(object sender, RoutedEventArgs e)
        {
            LoadPerKey_Basic_Style_UI_Default(sender as RadioButton);

            if ((sender as RadioButton).IsFocused)
            {
                if ((sender as RadioButton).Name == "RadioButton_PerKey_Basic_Customize")
                {
                    LED_Style_Init();
                    LoadPerKey_Advanced_Style_UI_Default();
                }
                else
                {
                    PerKey_SetEffect();
                }
            }
        }

        private void RadioButton_PerKey_Basic_Style_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A press released over a button that is not yet checked locks the UI.
            if ((sender as RadioButton).IsChecked == false && (sender as RadioButton).IsMouseOver && (sender as RadioButton).IsPressed)
            {
                MainData.main_window.PerKey_UI_Lock();
            }

            // Clicking Customize when it is already checked raises no Checked event, so the
            // advanced defaults are reloaded here.
            if ((sender as RadioButton).IsChecked == true && (sender as RadioButton).Name == "RadioButton_PerKey_Basic_Customize")
            {
                LoadPerKey_Advanced_Style_UI_Default();
            }
        }
    }
}
