/*
 * Refreshes the MB800 lighting panel of the main window so that its visible controls and shown
 * values match the selected part and style. The method first hides every style-specific grid and
 * control. It then shows only the ones the chosen style uses. Last, it loads the saved values from
 * DataCenter into the controls: RGB mode, colours, speed, brightness and direction. It reads and
 * writes state shared through MainData and DataCenter. The style index comes from the style combo
 * box, so that selection must already be made when this runs.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Media;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow
    {
        private void Jargb_V2_MB800_Update_Layout()
        {
            // Only the first entry of List_PartItem and its first chipset are checked. For any
            // other board the method returns before touching a control, so non-MB800 layouts stay
            // as they were.
            if (MainData.List_PartItem == null || MainData.List_PartItem[0].Chipest[0] != EnumChipest.NUC126_MB800) return;
            // Every style-specific group is hidden up front, so each case of the switch below only
            // has to show what its style needs. Default, Off and any style without a case end with
            // all of these hidden. Hidden, unlike Collapsed, keeps each control's layout space.
            JargbV2_canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
            JargbV2_canMultiColors.Visibility = Visibility.Hidden;

            JargbV2_Slider_Speed.Visibility = Visibility.Hidden;
            JargbV2_Slider_Brightness.Visibility = Visibility.Hidden;
            JargbV2_canCycleNumber.Visibility = Visibility.Hidden;

            Grid_CPUTemp.Visibility = Visibility.Hidden;
            Grid_MB800_CPUTemp.Visibility = Visibility.Hidden;
            Grid_MB800_ColorSetting.Visibility = Visibility.Hidden;
            Grid_MB800_LightSpeed.Visibility = Visibility.Hidden;
            Grid_MB800_Brightness.Visibility = Visibility.Hidden;
            Grid_MB800_Direction.Visibility = Visibility.Hidden;

            JargbV2_ColorPalette.RainbowColor.Visibility = Visibility.Hidden;

            // Whatever CheckSupportCycleNumber does here, the Wave, Meteor, ColorRing and Flame
            // cases below make JargbV2_canCycleNumber visible again afterwards.
            CheckSupportCycleNumber();

            // All four swatches start unchecked. The single-colour styles, Flame and
            // MusicRecreation re-check the first one in the switch.
            chbColor1.IsChecked = false;
            chbColor2.IsChecked = false;
            chbColor3.IsChecked = false;
            chbColor4.IsChecked = false;
            // The name joins the MainDevice and ShowName of the part at CurrentPart_DeviceIndex
            // with an underscore, so a MainDevice of A and a ShowName of B give "A_B".
            DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice + "_" + MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName;
            // Profiles are initialised only when no part item is loaded or no style has been
            // recorded yet (index -1). This test reads DataCenter.CurrentStyleIndex before the
            // next statements overwrite it.
            if (DataCenter.CurrentPartItem == null || DataCenter.CurrentStyleIndex == -1)
            {
                MainData.main_window.Panel_MB_800.List_Profile_Init();
            }

            // Both the DataCenter copy and the window's copy of the style index come from the
            // combo box. The tempList lookup below uses the window's CurrentStyleIndex, so these
            // assignments must come first.
            DataCenter.CurrentStyleIndex = Jargb_V2_Gen1_ComboBox_Style.SelectedIndex;
            CurrentStyleIndex = Jargb_V2_Gen1_ComboBox_Style.SelectedIndex;

            Console.WriteLine(DataCenter.CurrentStyle.ToString() + ", " + DataCenter.CurrentBrightness + ", " + DataCenter.CurrentLightspeed);
            // The style that drives the layout is read from tempList at CurrentPartIndex, not from
            // the DataCenter.CurrentStyle logged above.
            EnumStyle CurrentStyle = tempList[CurrentPartIndex].Style[CurrentStyleIndex];
            switch (CurrentStyle)
            {
                // These three styles show every group and all four swatches plus the rainbow
                // option. Direction is limited to clockwise and counterclockwise, with the four
                // straight-line direction buttons hidden.
                case EnumStyle.Wave:
                case EnumStyle.Meteor:
                case EnumStyle.ColorRing:
                    Grid_MB800_ColorSetting.Visibility = Visibility.Visible;
                    Grid_MB800_LightSpeed.Visibility = Visibility.Visible;
                    Grid_MB800_Brightness.Visibility = Visibility.Visible;
                    Grid_MB800_Direction.Visibility = Visibility.Visible;
                    JargbV2_canCycleNumber.Visibility = Visibility.Visible;
                    MainData.main_window.RadioButton_MB800_Basic_left.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_MB800_Basic_right.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_MB800_Basic_up.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_MB800_Basic_down.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_MB800_Basic_clockwise.Visibility = Visibility.Visible;
                    MainData.main_window.RadioButton_MB800_Basic_counterclockwise.Visibility = Visibility.Visible;
                    
                    radioButton1.Visibility = Visibility.Visible;
                    imageRainbow.Visibility = Visibility.Visible;
                    radioButton2.Visibility = Visibility.Visible;
                    chbColor1.Visibility = Visibility.Visible;
                    chbColor2.Visibility = Visibility.Visible;
                    chbColor3.Visibility = Visibility.Visible;
                    chbColor4.Visibility = Visibility.Visible;
                    break;
                // Steady has no speed setting and uses one colour. Its swatch is filled here from
                // Color[0] when a saved colour exists.
                case EnumStyle.Steady:
                    Grid_MB800_ColorSetting.Visibility = Visibility.Visible;
                    Grid_MB800_Brightness.Visibility = Visibility.Visible;

                    radioButton1.Visibility = Visibility.Hidden;
                    imageRainbow.Visibility = Visibility.Hidden;
                    radioButton2.Visibility = Visibility.Visible;
                    chbColor1.Visibility = Visibility.Visible;
                    chbColor2.Visibility = Visibility.Hidden;
                    chbColor3.Visibility = Visibility.Hidden;
                    chbColor4.Visibility = Visibility.Hidden;
                    if (DataCenter.CurrentStyleSetting.Color != null && DataCenter.CurrentStyleSetting.Color.Count > 0)
                        chbColor1.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[0].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[0].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[0].ColorB));
                    chbColor1.IsChecked = true;
                    break;
                // Flame adds the cycle number panel to speed and brightness and allows two
                // swatches, with the first one checked.
                case EnumStyle.Flame:
                    Grid_MB800_ColorSetting.Visibility = Visibility.Visible;
                    Grid_MB800_LightSpeed.Visibility = Visibility.Visible;
                    Grid_MB800_Brightness.Visibility = Visibility.Visible;
                    JargbV2_canCycleNumber.Visibility = Visibility.Visible;

                    radioButton1.Visibility = Visibility.Hidden;
                    imageRainbow.Visibility = Visibility.Hidden;
                    radioButton2.Visibility = Visibility.Visible;
                    chbColor1.Visibility = Visibility.Visible;
                    chbColor2.Visibility = Visibility.Visible;
                    chbColor3.Visibility = Visibility.Hidden;
                    chbColor4.Visibility = Visibility.Hidden;
                    chbColor1.IsChecked = true;
                    break;
                // These three styles share one swatch with speed and brightness and offer no
                // direction choice.
                case EnumStyle.Breathing:
                case EnumStyle.Breath:
                case EnumStyle.Lightning:
                    Grid_MB800_ColorSetting.Visibility = Visibility.Visible;
                    Grid_MB800_LightSpeed.Visibility = Visibility.Visible;
                    Grid_MB800_Brightness.Visibility = Visibility.Visible;

                    radioButton1.Visibility = Visibility.Hidden;
                    imageRainbow.Visibility = Visibility.Hidden;
                    radioButton2.Visibility = Visibility.Visible;
                    chbColor1.Visibility = Visibility.Visible;
                    chbColor2.Visibility = Visibility.Hidden;
                    chbColor3.Visibility = Visibility.Hidden;
                    chbColor4.Visibility = Visibility.Hidden;
                    chbColor1.IsChecked = true;
                    break;
                // Each row of Array_CPUTempMultiColorValue_Catch holds the R, G and B bytes for
                // one of three temperature points. The three buttons show those colours. The two
                // left-to-right gradient bars blend row 0 into row 1 and row 1 into row 2.
                case EnumStyle.CPUTemp:
                    LinearGradientBrush myBrush = new LinearGradientBrush();

                    NewButton_MB800_rdb0.Fill = new SolidColorBrush(Color.FromArgb(255, Array_CPUTempMultiColorValue_Catch[0][0], Array_CPUTempMultiColorValue_Catch[0][1], Array_CPUTempMultiColorValue_Catch[0][2]));
                    NewButton_MB800_rdb1.Fill = new SolidColorBrush(Color.FromArgb(255, Array_CPUTempMultiColorValue_Catch[1][0], Array_CPUTempMultiColorValue_Catch[1][1], Array_CPUTempMultiColorValue_Catch[1][2]));
                    NewButton_MB800_rdb2.Fill = new SolidColorBrush(Color.FromArgb(255, Array_CPUTempMultiColorValue_Catch[2][0], Array_CPUTempMultiColorValue_Catch[2][1], Array_CPUTempMultiColorValue_Catch[2][2]));

                    myBrush = new LinearGradientBrush();
                    myBrush.StartPoint = new System.Windows.Point(0, 0);
                    myBrush.EndPoint = new System.Windows.Point(1, 0);

                    myBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Array_CPUTempMultiColorValue_Catch[0][0], Array_CPUTempMultiColorValue_Catch[0][1], Array_CPUTempMultiColorValue_Catch[0][2]), 0.0));
                    myBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Array_CPUTempMultiColorValue_Catch[1][0], Array_CPUTempMultiColorValue_Catch[1][1], Array_CPUTempMultiColorValue_Catch[1][2]), 1.0));
                    CPUTemp_MB800_MultiColor1.Fill = myBrush;

                    myBrush = new LinearGradientBrush();
                    myBrush.StartPoint = new System.Windows.Point(0, 0);
                    myBrush.EndPoint = new System.Windows.Point(1, 0);
                    myBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Array_CPUTempMultiColorValue_Catch[1][0], Array_CPUTempMultiColorValue_Catch[1][1], Array_CPUTempMultiColorValue_Catch[1][2]), 0.0));
                    myBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Array_CPUTempMultiColorValue_Catch[2][0], Array_CPUTempMultiColorValue_Catch[2][1], Array_CPUTempMultiColorValue_Catch[2][2]), 1.0));
                    CPUTemp_MB800_MultiColor2.Fill = myBrush;

                    // A TempUnit of 1 shows Fahrenheit. For example, a stored 27 gives 27 * 9 / 5
                    // + 32 = 80.6, and the int cast truncates that to 80. Any other unit value
                    // shows the stored numbers unchanged with °C.
                    if (MainData.TempUnit == 1)
                    {
                        MainData.main_window.Txb_MB800_Unit0.Text = "°F";
                        MainData.main_window.Txb_MB800_Unit1.Text = "°F";
                        MainData.main_window.Txb_MB800_Unit2.Text = "°F";
                        MainData.main_window.Text_MB800_CPUTemp0.Text = ((int)(((double)MainData.main_window.iMB_CPUTemp0 * 9 / 5) + 32)).ToString();
                        MainData.main_window.Text_MB800_CPUTemp1.Text = ((int)(((double)MainData.main_window.iMB_CPUTemp1 * 9 / 5) + 32)).ToString();
                        MainData.main_window.Text_MB800_CPUTemp2.Text = ((int)(((double)MainData.main_window.iMB_CPUTemp2 * 9 / 5) + 32)).ToString();
                    }
                    else
                    {
                        MainData.main_window.Txb_MB800_Unit0.Text = "°C";
                        MainData.main_window.Txb_MB800_Unit1.Text = "°C";
                        MainData.main_window.Txb_MB800_Unit2.Text = "°C";
                        MainData.main_window.Text_MB800_CPUTemp0.Text = (MainData.main_window.iMB_CPUTemp0).ToString();
                        MainData.main_window.Text_MB800_CPUTemp1.Text = (MainData.main_window.iMB_CPUTemp1).ToString();
                        MainData.main_window.Text_MB800_CPUTemp2.Text = (MainData.main_window.iMB_CPUTemp2).ToString();
                    }

                    Grid_MB800_CPUTemp.Visibility = Visibility.Visible;
                    break;
                // MusicRecreation shows colour and brightness but no speed. It offers the rainbow
                // option and a single swatch.
                case EnumStyle.MusicRecreation:
                    Grid_MB800_ColorSetting.Visibility = Visibility.Visible;
                    Grid_MB800_Brightness.Visibility = Visibility.Visible;
                    radioButton1.Visibility = Visibility.Visible;
                    imageRainbow.Visibility = Visibility.Visible;
                    radioButton2.Visibility = Visibility.Visible;
                    chbColor1.Visibility = Visibility.Visible;
                    chbColor2.Visibility = Visibility.Hidden;
                    chbColor3.Visibility = Visibility.Hidden;
                    chbColor4.Visibility = Visibility.Hidden;
                    chbColor1.IsChecked = true;
                    break;
                // Default and Off show nothing, so every group hidden above stays hidden.
                case EnumStyle.Default:
                case EnumStyle.Off:
                    break;
            }

            // Checks the colour-mode radio button whose Uid is 0 when CurrentRGBModeType is true
            // and 1 otherwise. The first match ends the loop. Each Uid must parse as an integer
            // for Convert.ToInt32.
            foreach (RadioButton stackItem in MainData.main_window.WrapPanel_MB800_ColorSetting.Children.OfType<RadioButton>())
            {
                if (Convert.ToInt32(stackItem.Uid) == (DataCenter.CurrentRGBModeType ? 0 : 1))
                {
                    stackItem.IsChecked = true;
                    break;
                }
            }

            // For every style except Off and Default, the palette is disabled while radioButton1
            // is checked and enabled otherwise. For Off and Default its IsEnabled is left as it
            // was.
            if (tempList[CurrentPartIndex].Style[CurrentStyleIndex] !=  EnumStyle.Off && tempList[CurrentPartIndex].Style[CurrentStyleIndex] != EnumStyle.Default)
            {
                if (radioButton1.IsChecked == true)
                {
                    JargbV2_ColorPalette.IsEnabled = false;
                }
                else { JargbV2_ColorPalette.IsEnabled = true; }
            }

            // Swatch backgrounds and the colour-ball style are loaded for as many saved colours as
            // exist, up to four. Swatches beyond that count keep their previous background and
            // style. For Steady this repeats the fill done in the switch and also applies the ball
            // style.
            if (DataCenter.CurrentStyleSetting.Color != null)
            {
                if (DataCenter.CurrentStyleSetting.Color.Count > 0)
                {
                    chbColor1.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[0].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[0].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[0].ColorB));
                    chbColor1.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                }
                 
                if (DataCenter.CurrentStyleSetting.Color.Count > 1)
                {
                    chbColor2.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[1].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[1].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[1].ColorB));
                    chbColor2.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                }

                if (DataCenter.CurrentStyleSetting.Color.Count > 2)
                {
                    chbColor3.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[2].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[2].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[2].ColorB));
                    chbColor3.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                }
                
                if (DataCenter.CurrentStyleSetting.Color.Count > 3)
                {
                    chbColor4.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[3].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[3].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[3].ColorB));
                    chbColor4.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                }
            }


            // The saved speed is one-based and the Uids are zero-based, so a speed of 3 checks the
            // button with Uid 2. If no Uid matches, this loop checks nothing.
            foreach (RadioButton stackItem in MainData.main_window.WrapPanel_MB_Basic_LightSpeed.Children.OfType<RadioButton>())
            {
                if (Convert.ToInt32(stackItem.Uid) == DataCenter.CurrentLightspeed - 1)
                {
                    stackItem.IsChecked = true;
                    break;
                }
            }

            // The slider's range is set to 1 to 5 before SetFeedBackValue, so the saved brightness
            // is applied against that range rather than whatever range the slider had before.
            Slider_MB800_Brightness_Basic.Set_FeedBack_CurValue(15);
            Slider_MB800_Brightness_Basic._slider.Minimum = 1;
            Slider_MB800_Brightness_Basic._slider.Maximum = 5;
            Slider_MB800_Brightness_Basic.SetFeedBackValue(DataCenter.CurrentBrightness);

            // Unlike the other loops this one has no break, so every radio button whose Uid equals
            // CurrentDirection gets checked.
            foreach (RadioButton stackItem in MainData.main_window.WrapPanel_MB800_Basic_Direction.Children.OfType<RadioButton>())
            {
                if (Convert.ToInt32(stackItem.Uid) == DataCenter.CurrentDirection)
                {
                    stackItem.IsChecked = true;
                }
            }
        }
    }
}
