/*
 * Builds the style buttons for the first part whose ItemType contains "V0" and keeps the main
 * window's shared lighting controls in step with the chosen style. A click on a style button, or
 * the queued call from UI_Loaded that replays the saved choice, records the style index and calls
 * Style_UI_Default, then PreviewSetting. Style_UI_Default shows the speed, brightness, direction
 * and color controls for that style and fills them from profile data. It then copies the shown
 * values into the g* fields, which PreviewSetting writes into the profile entry, serializes to
 * JSON and posts through registry values. SetDefaultProfile fills in a per-style default entry
 * when the current profile has none for this device, or when its style count no longer matches the
 * part.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Mystic_Light.Animation_VGA;

/// <summary>
/// UC_Panel_NV5000.xaml 的互動邏輯
/// </summary>
public partial class UC_Panel_NV5000 : UserControl
{
    /// <summary>
    /// Backed by byte, so Customized is 0 and Rainbow is 1.
    /// </summary>
    public enum Enum_RadioButton_ColorSetting : byte
    {
        Customized,
        Rainbow
    }

    /// <summary>
    /// Static, so every instance shares it; the constructor overwrites this initial value with the
    /// part's MainDevice, and UI_Loaded and Style_UI_Default use it as the profile key and INI
    /// section prefix.
    /// </summary>
    public static string MainDeviceName = "NV5000";
    /// <summary>
    /// Direction of the current style as read from the profile entry in Style_UI_Default;
    /// PreviewSetting sends it, and 1 means the right radio is checked while any other value means
    /// the left one.
    /// </summary>
    public int gDirection;

    /// <summary>
    /// A new list is built from the entry's colors at the end of each Style_UI_Default that gets
    /// past its early returns, and it is null until then. When Style_UI_Default returns early, this
    /// and the other g* fields keep their previous values, and PreviewSetting still sends them.
    /// </summary>
    public List<ColorSetting> gColorRGB { get; set; }

    //Preview Setting
    public int gStyleIndex = 1;
    /// <summary>
    /// Speed level; Style_UI_Default checks the speed radio whose Uid equals this value minus one.
    /// </summary>
    public int gSpeed = 2;
    /// <summary>
    /// Brightness level, shown on the slider's 1 to 5 range.
    /// </summary>
    public int gBrightness = 4;
    /// <summary>
    /// True checks RadioButton_ColorSetting_Checkbox1; false checks
    /// RadioButton_ColorSetting_Checkbox2.
    /// </summary>
    public bool gRgbMode = true;

    public UC_Panel_NV5000()
    {
        InitializeComponent();

        try
        {
            // Clearing first leaves only the buttons built here, one per entry of the part's Style
            // list and in that order.
            WrapPanel_Button_Style.Children.Clear();
            // FindIndex returns the first match; with no "V0" part it returns -1, the indexer
            // below throws, the catch logs it and the panel is left with no style buttons.
            int DeviceIndex = MainData.List_PartItem.FindIndex(x => x.ItemType.Contains("V0"));
            // Overwrites the static name for every instance, so later profile and INI lookups use
            // this part's MainDevice.
            MainDeviceName = MainData.List_PartItem[DeviceIndex].MainDevice;
            foreach (EnumStyle EditObject in MainData.List_PartItem[DeviceIndex].Style)
            {
                // Each button carries its EnumStyle, which Button_Style_Click later matches
                // against the Style list to recover the index.
                Button_Style obj = new Button_Style(EditObject);
                obj.Click += Button_Style_Click;
                obj.MouseLeftButtonUp += Button_Style_MouseLeftButtonUp;
                WrapPanel_Button_Style.Children.Add(obj);
            }

            WrapPanel_Button_Style.Visibility = Visibility.Visible;
        }
        catch (Exception ex)
        {
            // The log prefix is the source file name from the current stack frame, followed by the
            // method name and the exception.
            DataCenter.Log_Writer.WriteErrLog(
                Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) +
                " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex);
        }

        // Runs even when the try above failed; UI_Loaded only queues its work, so the constructor
        // returns before any profile is read.
        UI_Loaded();
    }

    public void UI_Loaded()
    {
        // BeginInvoke queues the body on the application dispatcher, so it runs after the
        // constructor has finished and the buttons exist; exceptions inside are caught and logged
        // here, not thrown to the caller.
        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
        {
            try
            {
                // The profile has to be loaded before Style_UI_Default reads the part's Speed,
                // Brightness and RGBMode.
                MainData.main_window.profileFunction.LoadProfile(1);

                // gStyleIndex still holds its start value 1 here, so when the profile already has
                // this device this first pass shows the style at index 1 of the Style list.
                Style_UI_Default();

                int DeviceIndex = MainData.List_PartItem.FindIndex(x => x.ItemType.Contains("V0"));
                // Fallback used when the INI read below fails: the style at index 1 is replayed.
                int CurrentStyleIndex = 1;
                // No replay for profile index zero or below; in the zero case Style_UI_Default has
                // already returned without changing anything.
                if (MainData.main_window.CurrentProfileIndex <= 0)
                {
                    return;
                }

                if (DeviceIndex >= 0)
                {
                    try
                    {
                        // The file name has no directory, so it resolves against the process's
                        // current directory.
                        string Filename = @"Profile_" + MainData.main_window.CurrentProfileIndex + ".cfg";
                        var ini = new Class_INI(Filename);
                        // The section is MainDeviceName, an underscore and the second element of
                        // ExtendParameter1 cast to List<int>; a list {0, 2}, for example, gives
                        // MainDeviceName + "_2". The part's StyleSelectIndex is passed as text in
                        // the third argument, and a failed cast or a value int.Parse rejects lands
                        // in the catch, leaving 1.
                        CurrentStyleIndex = int.Parse(ini.IniReadValue(MainDeviceName + "_" +
                            ((List<int>)MainData.List_PartItem[DeviceIndex].ExtendParameter1)[1].ToString()
                            , "StyleSelectIndex", MainData.List_PartItem[DeviceIndex].StyleSelectIndex.ToString()));
                    }
                    catch (Exception e)
                    {
                        MainData.LogMessage.WriteErrLog("1:NV5000:" + e);
                    }

                    //Find Setting CurrentStyleIndex
                    foreach (var Button in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                    {
                        // Matches by style value rather than position, and clicks the first
                        // matching button from code; an index past the end of the Style list
                        // throws here and the outer catch logs it, leaving the first pass from
                        // Style_UI_Default in place.
                        if (Button.EnumStyle_Button == MainData.List_PartItem[DeviceIndex].Style[CurrentStyleIndex])
                        {
                            //original setting triggle
                            Button_Style_Click(Button, null);
                            // Only one replay, so Style_UI_Default and PreviewSetting run at most
                            // once more.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog("2:NV5000:" + ex);
            }
        }));
    }

    /// <summary>
    /// Resets the main window's shared panels to a base layout, then opens the panels and color
    /// controls the current style needs and loads their values from the profile entry for that
    /// style. Once that entry is found, it stores the shown values in the g* fields for
    /// PreviewSetting.
    /// </summary>
    public void Style_UI_Default()
    {
        // At profile index 0 nothing is hidden or shown and the g* fields keep their values.
        if (MainData.main_window.CurrentProfileIndex == 0)
        {
            return;
        }

        // Not checked for -1; with no "V0" part the List_PartItem indexer below throws, and both
        // callers in this class catch and log it.
        int DeviceIndex = MainData.List_PartItem.FindIndex(x => x.ItemType.Contains("V0"));

        // Defaults kept when the profile has no data for this device: the style at index 3 of the
        // Style list, speed 2, brightness 4 and direction 0.
        int index_style = 3;
        int speed = 2;
        int Brightness = 4;
        int Direction = 0;
        bool RGBMode = true;

        // Everything below is hidden or shown before any profile lookup, so an early return
        // further down leaves this base layout with an empty color panel.
        MainData.main_window.ColorBall_Count = 0;
        MainData.main_window.tbLED.Visibility = Visibility.Collapsed;
        MainData.main_window.Border_tbDevice.Visibility = Visibility.Collapsed;
        MainData.main_window.rectMainStyleLine.Visibility = Visibility.Collapsed;
        MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Collapsed;
        MainData.main_window.ComboBox_Style.Visibility = Visibility.Collapsed;
        MainData.main_window.ColorPalette.Visibility = Visibility.Collapsed;
        MainData.main_window.tbFavoriteColor.Visibility = Visibility.Collapsed;
        MainData.main_window.canFavoriteColors.Visibility = Visibility.Collapsed;
        MainData.main_window.Customize_Tip.Visibility = Visibility.Collapsed;

        MainData.main_window.Canvas_DevicePanel.Visibility = Visibility.Collapsed;
        MainData.main_window.Canvas_DevicePanel_PerKey.Visibility = Visibility.Visible;
        MainData.main_window.Button_Apply.Visibility = Visibility.Visible;
        MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Visible;

        MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Visible;
        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
        MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
        MainData.main_window.rect_PerKeySplit.Visibility = Visibility.Visible;
        MainData.main_window.grid_PerKeySetting.Visibility = Visibility.Visible;

        // Speed, brightness and direction start hidden; only the style cases below open the ones
        // their style uses.
        MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Collapsed;
        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Collapsed;
        MainData.main_window.Grid_Brightness.Visibility = Visibility.Collapsed;
        MainData.main_window.Grid_Direction.Visibility = Visibility.Collapsed;

        // Cleared so each case can add just the color controls its style uses, in display order.
        MainData.main_window.WrapPanel_ColorSetting.Children.Clear();

        // RGBMode comes from the part in both branches below, never from the profile entry.
        RGBMode = MainData.List_PartItem[DeviceIndex].RGBMode;

        // When the profile lacks this device, the current profile is saved with defaults and the
        // local defaults stay, including style index 3 in place of gStyleIndex.
        if (!MainData.main_window.profileFunction.CheckProfile_noLoadProfile(MainDeviceName))
        {
            MainData.main_window.profileFunction.SaveProfile(
                MainData.main_window.CurrentProfileIndex, true); //Save Default Setting to profile
        }
        else
        {
            // Element 1 of the part's Speed and Brightness arrays gives the level;
            // SetDefaultProfile takes its defaults from the same element.
            speed = MainData.List_PartItem[DeviceIndex].Speed[1];
            Brightness = MainData.List_PartItem[DeviceIndex].Brightness[1];
            _ = MainData.List_PartItem[DeviceIndex].RGBValue[0];
            _ = MainData.List_PartItem[DeviceIndex].RGBValue[1];
            _ = MainData.List_PartItem[DeviceIndex].RGBValue[2];
            // gStyleIndex is this panel's style, set by Button_Style_Click before this call.
            index_style = gStyleIndex;
            RGBMode = MainData.List_PartItem[DeviceIndex].RGBMode;
        }

        string MainDevice = MainData.List_PartItem[DeviceIndex].MainDevice;
        // Loaded under the part's MainDevice, the same value the constructor stored in
        // MainDeviceName.
        var ProfileSettingData =
            MainData.main_window.profileFunction.LoadProfileSettingData(MainData.main_window.CurrentProfileIndex,
                MainDevice);

        //Reload Setting
        int StyleIndex = -1;
        // With no data, SetDefaultProfile builds the entry in the profile object and the second
        // load reads it back; if that load still yields null, the method returns below.
        if (ProfileSettingData == null) //reSet Default
        {
            SetDefaultProfile();
            ProfileSettingData =
                MainData.main_window.profileFunction.LoadProfileSettingData(MainData.main_window.CurrentProfileIndex,
                    MainDevice);
        }

        if (ProfileSettingData != null)
        {
            // Entries are matched by Style value, not by position, so the entry for index_style is
            // found wherever it sits in the list.
            StyleIndex = ProfileSettingData.FindIndex(
                x => x.Style == MainData.List_PartItem[DeviceIndex].Style[index_style]);
        }

        // Returning here skips the g* updates, so a PreviewSetting that follows sends the values
        // from the previous style.
        if (ProfileSettingData == null || StyleIndex == -1)
        {
            return;
        }

        if (StyleIndex == -1)
        {
            return;
        }

        // Read before the switch so that the direction radios at the end use the stored value for
        // every style, not just Wave.
        Direction = ProfileSettingData[StyleIndex].Direction;
        // Each case opens the panels its style uses and adds its color swatches. The swatch count
        // matches the colors SetDefaultProfile stores for that style: three for Wave and
        // ColorCycle, two for Breath, FadeIn and Arrow, none for Off, Lightning and Streaming, and
        // one for the rest.
        switch (MainData.List_PartItem[DeviceIndex].Style[index_style])
        {
            // Off hides the whole color area; speed and brightness stay hidden from the base
            // layout.
            case EnumStyle.Off:
            {
                MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Collapsed;
                MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                break;
            }
            // Wave is the only style that opens the direction panel, and then only its left and
            // right radios.
            case EnumStyle.Wave:
            {
                MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Visible;
                MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Visible;
                MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_inner.Visibility = Visibility.Collapsed;

                // Children.Add order is the display order: the two RadioButton_ColorSetting radios
                // around the rainbow image, then three swatches.
                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .RadioButton_ColorSetting_Checkbox1);
                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .image_ColorSetting_RainbowBall);
                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .RadioButton_ColorSetting_Checkbox2);
                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .CheckBox_ColorSetting_Color1);
                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .CheckBox_ColorSetting_Color2);
                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .CheckBox_ColorSetting_Color3);
                try
                {
                    // Colors are cast to byte for each channel; if the Color list has fewer than
                    // three entries, the indexer throws and the catch paints the swatches red,
                    // green and blue instead.
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)ProfileSettingData[StyleIndex].Color[0].ColorR,
                            (byte)ProfileSettingData[StyleIndex].Color[0].ColorG,
                            (byte)ProfileSettingData[StyleIndex].Color[0].ColorB));
                    MainData.main_window.CheckBox_ColorSetting_Color2.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)ProfileSettingData[StyleIndex].Color[1].ColorR,
                            (byte)ProfileSettingData[StyleIndex].Color[1].ColorG,
                            (byte)ProfileSettingData[StyleIndex].Color[1].ColorB));
                    MainData.main_window.CheckBox_ColorSetting_Color3.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)ProfileSettingData[StyleIndex].Color[2].ColorR,
                            (byte)ProfileSettingData[StyleIndex].Color[2].ColorG,
                            (byte)ProfileSettingData[StyleIndex].Color[2].ColorB));

                    // 1 selects the right radio; any other value, including the 0 that
                    // SetDefaultProfile stores, selects the left one.
                    if (ProfileSettingData[StyleIndex].Direction == 1)
                    {
                        MainData.main_window.RadioButton_PerKey_Basic_left.IsChecked = false;
                        MainData.main_window.RadioButton_PerKey_Basic_right.IsChecked = true;
                    }
                    else
                    {
                        MainData.main_window.RadioButton_PerKey_Basic_left.IsChecked = true;
                        MainData.main_window.RadioButton_PerKey_Basic_right.IsChecked = false;
                    }
                }
                catch (Exception)
                {
                    // Fallback colors when the entry lacks a color for a swatch; direction is then
                    // left to the loop at the end of the method.
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                    MainData.main_window.CheckBox_ColorSetting_Color2.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)0, (byte)255, (byte)0));
                    MainData.main_window.CheckBox_ColorSetting_Color3.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)0, (byte)0, (byte)255));
                }

                break;
            }
            case EnumStyle.Breath:
            case EnumStyle.FadeIn:
            case EnumStyle.Arrow:
            {
                // Two swatches and no RadioButton_ColorSetting radios or rainbow image.
                MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .CheckBox_ColorSetting_Color1);
                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .CheckBox_ColorSetting_Color2);
                try
                {
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)ProfileSettingData[StyleIndex].Color[0].ColorR,
                            (byte)ProfileSettingData[StyleIndex].Color[0].ColorG,
                            (byte)ProfileSettingData[StyleIndex].Color[0].ColorB));
                    MainData.main_window.CheckBox_ColorSetting_Color2.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)ProfileSettingData[StyleIndex].Color[1].ColorR,
                            (byte)ProfileSettingData[StyleIndex].Color[1].ColorG,
                            (byte)ProfileSettingData[StyleIndex].Color[1].ColorB));
                }
                catch (Exception)
                {
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                    MainData.main_window.CheckBox_ColorSetting_Color2.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)0, (byte)255, (byte)0));
                }

                break;
            }
            case EnumStyle.ColorCycle:
            {
                // Same color controls as Wave, but without the direction panel.
                MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .RadioButton_ColorSetting_Checkbox1);
                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .image_ColorSetting_RainbowBall);
                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .RadioButton_ColorSetting_Checkbox2);
                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .CheckBox_ColorSetting_Color1);
                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .CheckBox_ColorSetting_Color2);
                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .CheckBox_ColorSetting_Color3);
                try
                {
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)ProfileSettingData[StyleIndex].Color[0].ColorR,
                            (byte)ProfileSettingData[StyleIndex].Color[0].ColorG,
                            (byte)ProfileSettingData[StyleIndex].Color[0].ColorB));
                    MainData.main_window.CheckBox_ColorSetting_Color2.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)ProfileSettingData[StyleIndex].Color[1].ColorR,
                            (byte)ProfileSettingData[StyleIndex].Color[1].ColorG,
                            (byte)ProfileSettingData[StyleIndex].Color[1].ColorB));
                    MainData.main_window.CheckBox_ColorSetting_Color3.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)ProfileSettingData[StyleIndex].Color[2].ColorR,
                            (byte)ProfileSettingData[StyleIndex].Color[2].ColorG,
                            (byte)ProfileSettingData[StyleIndex].Color[2].ColorB));
                }
                catch (Exception)
                {
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                    MainData.main_window.CheckBox_ColorSetting_Color2.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)0, (byte)255, (byte)0));
                    MainData.main_window.CheckBox_ColorSetting_Color3.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)0, (byte)0, (byte)255));
                }

                break;
            }
            case EnumStyle.Lightning:
            case EnumStyle.Streaming:
            {
                // Speed and brightness only; the color area is hidden.
                MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Collapsed;
                MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                break;
            }
            case EnumStyle.Marquee:
            case EnumStyle.Stack:
            case EnumStyle.Meteor:
            case EnumStyle.Rhythm:
            case EnumStyle.Flowing:
            case EnumStyle.Whirling:
            case EnumStyle.Twisting:
            {
                // The two radios, the rainbow image and a single swatch.
                MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .RadioButton_ColorSetting_Checkbox1);
                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .image_ColorSetting_RainbowBall);
                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .RadioButton_ColorSetting_Checkbox2);
                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .CheckBox_ColorSetting_Color1);
                try
                {
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)ProfileSettingData[StyleIndex].Color[0].ColorR,
                            (byte)ProfileSettingData[StyleIndex].Color[0].ColorG,
                            (byte)ProfileSettingData[StyleIndex].Color[0].ColorB));
                }
                catch (Exception)
                {
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                }

                break;
            }
            case EnumStyle.Default:
            {
                //NV5000 Update FW145 Check
                if (MainData.gNV5000_FW == 145)
                {
                    // With firmware value 145, speed and brightness open and the color area keeps
                    // its base visibility; with any other value both stay hidden and the color
                    // area closes.
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                }
                else
                {
                    MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Collapsed;
                    MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                }

                // Added under either firmware value, so otherwise they sit inside the hidden color
                // area.
                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .RadioButton_ColorSetting_Checkbox1);
                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .image_ColorSetting_RainbowBall);
                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .RadioButton_ColorSetting_Checkbox2);
                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .CheckBox_ColorSetting_Color1);
                try
                {
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)ProfileSettingData[StyleIndex].Color[0].ColorR,
                            (byte)ProfileSettingData[StyleIndex].Color[0].ColorG,
                            (byte)ProfileSettingData[StyleIndex].Color[0].ColorB));
                }
                catch (Exception)
                {
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                }

                break;
            }
            case EnumStyle.Flashing:
            case EnumStyle.Doubleflashing:
            case EnumStyle.Patrolling:
            {
                // Speed, brightness and one swatch, with no radios.
                MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .CheckBox_ColorSetting_Color1);
                try
                {
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)ProfileSettingData[StyleIndex].Color[0].ColorR,
                            (byte)ProfileSettingData[StyleIndex].Color[0].ColorG,
                            (byte)ProfileSettingData[StyleIndex].Color[0].ColorB));
                }
                catch (Exception)
                {
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                }

                break;
            }
            case EnumStyle.NoAnimation:
            case EnumStyle.Steady:
            {
                // Brightness only, no speed, and one swatch.
                MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;

                MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window
                    .CheckBox_ColorSetting_Color1);
                try
                {
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)ProfileSettingData[StyleIndex].Color[0].ColorR,
                            (byte)ProfileSettingData[StyleIndex].Color[0].ColorG,
                            (byte)ProfileSettingData[StyleIndex].Color[0].ColorB));
                }
                catch (Exception)
                {
                    MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(
                        Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                }

                break;
            }
        }

        // Keeps an existing Checked tag, such as the one Button_Style_Click sets; only when no
        // button is tagged is one tagged from CurrentStyleIndex.
        var ButtonIsChecked = false;
        foreach (var item in
                 WrapPanel_Button_Style.Children.OfType<Button_Style>()) // case when Checked many of Button_Style
            if (item.Tag.ToString() == "Checked")
            {
                ButtonIsChecked = true;
                break;
            }

        if (!ButtonIsChecked) //Checked one of Button_Style
        {
            // Tagging compares style values, so every button whose style equals the entry at
            // CurrentStyleIndex becomes Checked and all others UnChecked.
            foreach (var item in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                item.Tag = item.EnumStyle_Button == MainData.List_PartItem[DeviceIndex].Style[
                    MainData.main_window.CurrentStyleIndex]
                    ? "Checked"
                    : "UnChecked";
        }

        //Checked Speed item;
        foreach (var item in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
            if (Convert.ToInt32(item.Uid) == speed - 1)
            {
                // Uid holds a zero-based level, so speed 2 checks the radio with Uid "1"; if no
                // Uid matches, no radio is checked here.
                item.IsChecked = true;
                break;
            }

        //Setting Brightness
        MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(1);
        // The range is fixed to 1 through 5 before the level is applied, so a stored brightness is
        // shown on that scale.
        MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
        MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 5;
        MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(Brightness);

        // Both radios are cleared before one is checked, so exactly one of the two ends up
        // checked.
        MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
        MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;
        if (RGBMode)
        {
            MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = true;
        }
        else
        {
            MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = true;
        }

        //Setting Direction
        foreach (var item in MainData.main_window.WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())
            if (Direction == 1)
            {
                // Each pass sets the same left and right radios from Direction, so the result is
                // the same as one pass; if the direction panel has no radio children, neither
                // radio is set.
                MainData.main_window.RadioButton_PerKey_Basic_left.IsChecked = false;
                MainData.main_window.RadioButton_PerKey_Basic_right.IsChecked = true;
            }
            else
            {
                MainData.main_window.RadioButton_PerKey_Basic_left.IsChecked = true;
                MainData.main_window.RadioButton_PerKey_Basic_right.IsChecked = false;
            }

        // Stored only after every lookup has succeeded; these are the values PreviewSetting sends
        // next.
        gStyleIndex = index_style;
        gBrightness = Brightness;
        gSpeed = speed;
        gRgbMode = RGBMode;
        gDirection = Direction;
        // A new list of new ColorSetting objects, one per color in the entry, so its length
        // follows the entry: three for a default Wave entry, none for Off.
        gColorRGB = new List<ColorSetting>();
        for (var i = 0; i < ProfileSettingData[StyleIndex].Color.Count; i++)
            gColorRGB.Add(new ColorSetting()
            {
                ColorR = (byte)ProfileSettingData[StyleIndex].Color[i].ColorR,
                ColorG = (byte)ProfileSettingData[StyleIndex].Color[i].ColorG,
                ColorB = (byte)ProfileSettingData[StyleIndex].Color[i].ColorB
            });
    }

    /// <summary>
    /// Marks the clicked button as the only checked one and maps its style to an index in the
    /// part's Style list. It then rebuilds the controls and sends a preview. The order matters,
    /// because Style_UI_Default reads gStyleIndex and PreviewSetting reads the g* fields it
    /// sets.
    /// </summary>
    private void Button_Style_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // A sender that is not a Button_Style gives null; the loop then tags every button
            // UnChecked, the next use of button throws, and the catch logs it.
            Button_Style button = sender as Button_Style;
            var DeviceIndex = MainData.List_PartItem.FindIndex(x => x.ItemType.Contains("V0"));
            foreach (var item in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                item.Tag = item == button ? "Checked" : "UnChecked";

            // Takes the first index whose style matches; if none matches, both indexes keep their
            // earlier values. With Style {Off, Wave, Breath}, for example, clicking the Breath
            // button sets both to 2.
            for (var i = 0; i < MainData.List_PartItem[DeviceIndex].Style.Count; i++)
                if (MainData.List_PartItem[DeviceIndex].Style[i] == button.EnumStyle_Button)
                {
                    // Both are needed: Style_UI_Default reads gStyleIndex, while its tag fallback
                    // and PreviewSetting read the main window's CurrentStyleIndex.
                    MainData.main_window.CurrentStyleIndex = i;
                    gStyleIndex = i;
                    break;
                }

            //Setup UI
            Style_UI_Default();

            PreviewSetting();

            // The loop above has just tagged this button Checked, so only IsMouseOver decides
            // whether PerKey_UI_Lock runs.
            if (button.Tag.ToString() == "Checked")
                if (button.IsMouseOver)
                    MainData.main_window.PerKey_UI_Lock();
        }
        catch (Exception ex)
        {
            DataCenter.Log_Writer.WriteErrLog(
                Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) +
                " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex);
        }
    }

    private void Button_Style_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
    }

    /// <summary>
    /// Builds a default DeviceSetting for the "V0" part with one StyleSetting per entry in its
    /// Style list, then adds it to the current profile or replaces the stored one. It changes only
    /// the in-memory profile object and writes nothing to a file.
    /// </summary>
    public void SetDefaultProfile()
    {
        // ProfileData is indexed with CurrentProfileIndex - 1, so profile indexes are 1-based and
        // 0 has to be turned away before any indexing.
        if (MainData.main_window.CurrentProfileIndex == 0)
        {
            return;
        }

        var DeviceIndex = MainData.List_PartItem.FindIndex(x => x.ItemType.Contains("V0"));
        var main_section = MainData.List_PartItem[DeviceIndex].MainDevice;
        var ProfileDeviceIndex = -1;

        // A null DeviceData leaves ProfileDeviceIndex at -1, which forces a rebuild; the list
        // itself is created further down.
        if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                .DeviceData != null)
        {
            ProfileDeviceIndex =
                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                    .DeviceData.FindIndex(x => x.DeviceName.Equals(main_section));
        }

        // The || stops the check at -1, so DeviceData is never indexed with -1. A rebuild happens
        // when the device is missing or its stored style count differs from the part's. For
        // example, 14 stored entries against 15 styles replaces the whole device entry and
        // discards its stored settings.
        if (ProfileDeviceIndex == -1 ||
            MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                .DeviceData[ProfileDeviceIndex].StyleData.Count != MainData.List_PartItem[DeviceIndex].Style.Count)
        {
            var deviceSetting = new DeviceSetting();
            deviceSetting.DeviceName = main_section;
            deviceSetting.StyleSelectIndex = MainData.List_PartItem[DeviceIndex].StyleSelectIndex;
            deviceSetting.StyleData = new List<StyleSetting>();
            for (var i = 0; i < MainData.List_PartItem[DeviceIndex].Style.Count; i++)
            {
                var styleSetting = new StyleSetting();
                styleSetting.StyleIndex = i;
                styleSetting.Style = MainData.List_PartItem[DeviceIndex].Style[i];
                // Common defaults for every style; the switch below overrides RGBMode, Direction
                // and Color for each style.
                styleSetting.LEDEffect = true;
                styleSetting.RGBMode = false;
                // Speed and brightness both come from element 1 of the part's arrays, as in
                // Style_UI_Default.
                styleSetting.Speed = MainData.List_PartItem[DeviceIndex].Speed[1];
                styleSetting.Brightness = MainData.List_PartItem[DeviceIndex].Brightness[1];
                styleSetting.Color = new List<ColorSetting>();

                // Off, Lightning, Streaming and any other style without a case keep the empty
                // Color list and RGBMode false.
                switch (MainData.List_PartItem[DeviceIndex].Style[i])
                {
                    case EnumStyle.Wave:
                        styleSetting.RGBMode = true;
                        // Direction 0 selects the left radio in Style_UI_Default.
                        styleSetting.Direction = 0;
                        styleSetting.Color = new List<ColorSetting>()
                        {
                            new ColorSetting()
                            {
                                // Every swatch starts from the part's DefaultRGBValue, read as R,
                                // G and B at elements 0, 1 and 2.
                                ColorR = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[0],
                                ColorG = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[1],
                                ColorB = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[2]
                            },
                            new ColorSetting()
                            {
                                ColorR = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[0],
                                ColorG = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[1],
                                ColorB = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[2]
                            },
                            new ColorSetting()
                            {
                                ColorR = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[0],
                                ColorG = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[1],
                                ColorB = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[2]
                            }
                        };
                        break;
                    case EnumStyle.Default:
                    case EnumStyle.Marquee:
                    case EnumStyle.Stack:
                    case EnumStyle.Meteor:
                    case EnumStyle.Rhythm:
                    case EnumStyle.Flowing:
                    case EnumStyle.Whirling:
                    case EnumStyle.Twisting:
                        styleSetting.RGBMode = true;
                        styleSetting.Color = new List<ColorSetting>()
                        {
                            new ColorSetting()
                            {
                                ColorR = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[0],
                                ColorG = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[1],
                                ColorB = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[2]
                            }
                        };
                        // Default is the only style in this group whose RGBMode can differ: at the
                        // part's StyleSelectIndex it takes the part's RGBMode in place of true.
                        if (MainData.List_PartItem[DeviceIndex].Style[i] == EnumStyle.Default &&
                            MainData.List_PartItem[DeviceIndex].StyleSelectIndex == i)
                            styleSetting.RGBMode = MainData.List_PartItem[DeviceIndex].RGBMode;
                        break;
                    case EnumStyle.Breath:
                    case EnumStyle.FadeIn:
                    case EnumStyle.Arrow:
                        // RGBMode stays false for these two-color styles.
                        styleSetting.Color = new List<ColorSetting>()
                        {
                            new()
                            {
                                ColorR = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[0],
                                ColorG = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[1],
                                ColorB = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[2]
                            },
                            new ColorSetting()
                            {
                                ColorR = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[0],
                                ColorG = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[1],
                                ColorB = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[2]
                            }
                        };
                        break;
                    case EnumStyle.ColorCycle:
                        styleSetting.RGBMode = true;
                        styleSetting.Color = new List<ColorSetting>()
                        {
                            new ColorSetting()
                            {
                                ColorR = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[0],
                                ColorG = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[1],
                                ColorB = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[2]
                            },
                            new ColorSetting()
                            {
                                ColorR = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[0],
                                ColorG = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[1],
                                ColorB = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[2]
                            },
                            new ColorSetting()
                            {
                                ColorR = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[0],
                                ColorG = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[1],
                                ColorB = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[2]
                            }
                        };
                        break;
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:
                    case EnumStyle.Patrolling:
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Steady:
                        // One color, with RGBMode left false.
                        styleSetting.Color = new List<ColorSetting>()
                        {
                            new ColorSetting()
                            {
                                ColorR = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[0],
                                ColorG = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[1],
                                ColorB = MainData.List_PartItem[DeviceIndex].DefaultRGBValue[2]
                            }
                        };
                        break;
                }

                deviceSetting.StyleData.Add(styleSetting);
            }

            if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                    .DeviceData ==
                null)
            {
                // Created only if still null, so the Add below has a list to append to.
                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                    .DeviceData = new List<DeviceSetting>();
            }

            // -1 appends a new entry; otherwise the mismatched entry is replaced at the same
            // position in DeviceData.
            if (ProfileDeviceIndex == -1)
            {
                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                    .DeviceData.Add(deviceSetting);
            }
            else
            {
                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                    .DeviceData[ProfileDeviceIndex] = deviceSetting;
            }
        }
    }

    /// <summary>
    /// Writes the current g* values into the profile entry for the selected style, serializes that
    /// entry to JSON and hands it over through registry values under LED.
    /// </summary>
    public void PreviewSetting()
    {
        // Only profile indexes 1 to 3 are previewed; 0 and anything above 3 send nothing.
        if (MainData.main_window.CurrentProfileIndex == 0 || MainData.main_window.CurrentProfileIndex > 3)
        {
            return;
        }

        // No preview is sent while Check_AIEngine_Status returns true.
        if (MainData.main_window.Check_AIEngine_Status())
        {
            return;
        }

        // Uses the main window's CurrentPartIndex rather than searching for the "V0" part, so the
        // device name comes from whichever part the main window has selected.
        var DeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
        var ProfileSettingData =
            MainData.main_window.profileFunction.LoadProfileSettingData(MainData.main_window.CurrentProfileIndex,
                DeviceName);
        int n = -1;
        if (ProfileSettingData == null)
        {
            return;
        }

        // The entry is found by the style value at CurrentStyleIndex, which Button_Style_Click
        // sets; no data or no match sends nothing.
        n = ProfileSettingData.FindIndex(
            x => x.Style == MainData.List_PartItem[MainData.main_window.CurrentPartIndex]
                .Style[MainData.main_window.CurrentStyleIndex]);
        if (n == -1)
        {
            return;
        }

        var ProfileData = ProfileSettingData[n];
        ProfileData.Brightness = gBrightness;
        // Color receives gColorRGB as the same list object, not a copy.
        ProfileData.Color = gColorRGB;
        ProfileData.Direction = gDirection;
        ProfileData.RGBMode = gRgbMode;
        ProfileData.Speed = gSpeed;
        // Serialized after the overwrite, so the JSON carries the g* values rather than the loaded
        // ones.
        var ProfileJson = CS_CommonAPI.EX_JSON.JSONSerializer(ProfileData);

        // ML_CMD is blanked before ML_DATA is written and set to the preview command only
        // afterwards, so whenever ML_CMD holds PreviewEffect_NV5000, ML_DATA already holds this
        // JSON.
        MainData.SetRegKey("LED", "ML_CMD", "", Microsoft.Win32.RegistryValueKind.String);
        // Thread.Sleep blocks the calling thread for 10 ms; when called from Button_Style_Click,
        // that is the UI thread.
        Thread.Sleep(10);
        MainData.SetRegKey("LED", "ML_DATA", ProfileJson, Microsoft.Win32.RegistryValueKind.String);

        MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_NV5000", Microsoft.Win32.RegistryValueKind.String);
    }
}
