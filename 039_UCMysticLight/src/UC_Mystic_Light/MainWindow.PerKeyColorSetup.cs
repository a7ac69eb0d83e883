/*
 * Builds the controls of the per-key color setting panel: two mode radio buttons, nine color
 * checkboxes, and the rainbow and random ball images. Each control takes its style or bitmap from
 * a resource looked up by key. It also gets an automation name, margins, and Tag and Uid values.
 * The buttons and checkboxes are each wired to one of two shared Checked handlers, one for the
 * modes and one for the colors.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace UC_Mystic_Light
{
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// The two ball images are configured in place rather than created, so those fields must
        /// already exist before this runs; every radio button and checkbox field is replaced with a
        /// new instance on each call.
        /// </summary>
        private void PerKey_ColorSetting_UI_Init()
        {
            #region ***Init ColorSetting_UI
            {
                // ColorSetting (2 mode buttons, 1 rainbow ball, 1 random ball, 9 color checkboxes)
                RadioButton_ColorSetting_Checkbox1 = new RadioButton { Style = (TryFindResource("Style_RadioButton_PerKey_Basic_CheckBox") as Style), Tag = 0, Uid = "0" };

                // UI Automation tools such as screen readers and UI tests report this name for the
                // button, since the object initializer gives the styled button no text content.
                AutomationProperties.SetName(RadioButton_ColorSetting_Checkbox1, "Color Setting Mode 1");
                // Thickness reads left, top, right, bottom, so this is 11 above and 28 to the
                // right of the first mode button.
                RadioButton_ColorSetting_Checkbox1.Margin = new Thickness(0, 11, 28, 0);
                // Both mode buttons share this handler, and Checked fires only when a button
                // becomes selected, not when it is cleared.
                RadioButton_ColorSetting_Checkbox1.Checked += RadioButton_ColorSetting_Checkbox_Checked;
                // Mode buttons are numbered from 0 in Tag and Uid, while the color checkboxes
                // below are numbered from 1.
                RadioButton_ColorSetting_Checkbox2 = new RadioButton { Style = (TryFindResource("Style_RadioButton_PerKey_Basic_CheckBox") as Style), Tag = 1, Uid = "1" };

                AutomationProperties.SetName(RadioButton_ColorSetting_Checkbox2, "Color Setting Mode 2");
                RadioButton_ColorSetting_Checkbox2.Margin = new Thickness(0, 11, 28, 0);
                RadioButton_ColorSetting_Checkbox2.Checked += RadioButton_ColorSetting_Checkbox_Checked;
                // TryFindResource returns null instead of throwing when the key is missing, and
                // the as cast yields null for a resource that is not a BitmapImage, so either case
                // leaves the image without a source rather than failing.
                image_ColorSetting_RainbowBall.Source = (TryFindResource("PNG_PerKey_Basic_RainbowBall") as System.Windows.Media.Imaging.BitmapImage);
                // The chained assignment sets Height to 61 first and then copies that value into
                // Width, keeping the ball square.
                image_ColorSetting_RainbowBall.Width = image_ColorSetting_RainbowBall.Height = 61;
                // Only the right margin is set, giving a 111 gap after each ball.
                image_ColorSetting_RainbowBall.Margin = new Thickness(0, 0, 111, 0);
                image_ColorSetting_RandomBall.Source = (TryFindResource("PNG_PerKey_Basic_RandomBall") as System.Windows.Media.Imaging.BitmapImage);
                image_ColorSetting_RandomBall.Width = image_ColorSetting_RandomBall.Height = 61;
                image_ColorSetting_RandomBall.Margin = new Thickness(0, 0, 111, 0);
                // Each color ball starts with an opaque white background from FromRgb(255, 255,
                // 255), and each checkbox gets its own brush instance.
                CheckBox_ColorSetting_Color1 = new CheckBox { Style = (TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style), Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255)), Margin = new Thickness(0, 9, 36, 0), Tag = 1, Uid = "1" };

                AutomationProperties.SetName(CheckBox_ColorSetting_Color1, "Color Setting Color 1");
                // All nine checkboxes share one handler, and only Tag, Uid and the automation name
                // differ between them, so those values are what tell the senders apart.
                CheckBox_ColorSetting_Color1.Checked += CheckBox_ColorSetting_Color_Checked;
                CheckBox_ColorSetting_Color2 = new CheckBox { Style = (TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style), Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255)), Margin = new Thickness(0, 9, 36, 0), Tag = 2, Uid = "2" };

                AutomationProperties.SetName(CheckBox_ColorSetting_Color2, "Color Setting Color 2");
                CheckBox_ColorSetting_Color2.Checked += CheckBox_ColorSetting_Color_Checked;
                CheckBox_ColorSetting_Color3 = new CheckBox { Style = (TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style), Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255)), Margin = new Thickness(0, 9, 36, 0), Tag = 3, Uid = "3" };

                AutomationProperties.SetName(CheckBox_ColorSetting_Color3, "Color Setting Color 3");
                CheckBox_ColorSetting_Color3.Checked += CheckBox_ColorSetting_Color_Checked;
                CheckBox_ColorSetting_Color4 = new CheckBox { Style = (TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style), Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255)), Margin = new Thickness(0, 9, 36, 0), Tag = 4, Uid = "4" };

                AutomationProperties.SetName(CheckBox_ColorSetting_Color4, "Color Setting Color 4");
                CheckBox_ColorSetting_Color4.Checked += CheckBox_ColorSetting_Color_Checked;
                CheckBox_ColorSetting_Color5 = new CheckBox { Style = (TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style), Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255)), Margin = new Thickness(0, 9, 36, 0), Tag = 5, Uid = "5" };

                AutomationProperties.SetName(CheckBox_ColorSetting_Color5, "Color Setting Color 5");
                CheckBox_ColorSetting_Color5.Checked += CheckBox_ColorSetting_Color_Checked;
                CheckBox_ColorSetting_Color6 = new CheckBox { Style = (TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style), Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255)), Margin = new Thickness(0, 9, 36, 0), Tag = 6, Uid = "6" };

                AutomationProperties.SetName(CheckBox_ColorSetting_Color6, "Color Setting Color 6");
                CheckBox_ColorSetting_Color6.Checked += CheckBox_ColorSetting_Color_Checked;
                CheckBox_ColorSetting_Color7 = new CheckBox { Style = (TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style), Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255)), Margin = new Thickness(0, 9, 36, 0), Tag = 7, Uid = "7" };

                AutomationProperties.SetName(CheckBox_ColorSetting_Color7, "Color Setting Color 7");
                CheckBox_ColorSetting_Color7.Checked += CheckBox_ColorSetting_Color_Checked;
                CheckBox_ColorSetting_Color8 = new CheckBox { Style = (TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style), Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255)), Margin = new Thickness(0, 9, 36, 0), Tag = 8, Uid = "8" };

                AutomationProperties.SetName(CheckBox_ColorSetting_Color8, "Color Setting Color 8");
                CheckBox_ColorSetting_Color8.Checked += CheckBox_ColorSetting_Color_Checked;
                CheckBox_ColorSetting_Color9 = new CheckBox { Style = (TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style), Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255)), Margin = new Thickness(0, 9, 36, 0), Tag = 9, Uid = "9" };

                AutomationProperties.SetName(CheckBox_ColorSetting_Color9, "Color Setting Color 9");
                // Only Checked is subscribed, so unchecking a color ball does not call any handler
                // through this wiring.
                CheckBox_ColorSetting_Color9.Checked += CheckBox_ColorSetting_Color_Checked;
            }
            #endregion
        }
    }

}
