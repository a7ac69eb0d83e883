/*
 * Keeps the JARGB V2 / EZ Conn style panel in step with the style combo box, choosing which speed,
 * brightness and colour controls are shown or enabled for the chosen style. Each Update_ helper
 * first looks up the first part item whose ShowName contains "JARGB_V2_" or "EZ Conn" and does
 * nothing if there is none. The selection handler mirrors the main combo's index into the Gen1
 * combo or into the combo of the checked colour slot, then calls the helpers. On the MB800 chipset
 * it also loads the stored per-header, per-slot LED settings into the controls and can start a
 * preview. DrawSelectBorder sizes and places a rubber-band selection rectangle on the advanced
 * canvas.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using UC_Mystic_Light.Animation_3rd;

namespace UC_Mystic_Light
{
    public partial class MainWindow : UserControl, IComponentConnector
    {
        /// <summary>
        /// Shows only the speed and brightness controls that apply to the chosen basic style, with
        /// a different control set per chipset of the first JARGB V2 / EZ Conn part.
        /// </summary>
        private void Update_JargbV2_Brightness_Speed_UI(int selectedIndex)
        {
            // The search stops at the first match, so later JARGB or EZ Conn parts never decide
            // the layout.
            bool flag = false;
            int num1 = -1;
            for (int index = 0; index < MainData.List_PartItem.Count; ++index)
            {
                if (MainData.List_PartItem[index].ShowName.Contains("JARGB_V2_") || MainData.List_PartItem[index].ShowName.Contains("EZ Conn"))
                {
                    flag = true;
                    num1 = index;
                    break;
                }
            }
            // selectedIndex is checked against the basic style name list, since that list is what
            // the switches below read.
            if (flag.Equals(false) || num1.Equals(-1) || (selectedIndex < 0 || selectedIndex >= this.listJargbV2BasicStyleString.Count))
                return;
            // All four controls start hidden, so a chipset or style with no case leaves nothing
            // visible. For example, on NUC126_MB800 "Off" hits the default case and both MB800
            // grids stay hidden.
            this.JargbV2_Slider_Speed.Visibility = Visibility.Hidden;
            this.JargbV2_Slider_Brightness.Visibility = Visibility.Hidden;
            this.Grid_MB800_LightSpeed.Visibility = Visibility.Hidden;
            this.Grid_MB800_Brightness.Visibility = Visibility.Hidden;
            // Only the first chipset entry of the found part is consulted.
            switch (MainData.List_PartItem[num1].Chipest[0])
            {
                case EnumChipest.NUC126_7B10:
                case EnumChipest.NUC126_Z490:
                case EnumChipest.NUC126_7D26:
                    // These three chipsets share one set of sliders. Only the maximum is set here,
                    // and speed is capped at 3 and brightness at 5.
                    switch (this.listJargbV2BasicStyleString[selectedIndex])
                    {
                        // These styles get neither slider, so they stay hidden as set above.
                        case "Default":
                        case "Off":
                            this.JargbV2_Slider_Speed.Visibility = Visibility.Hidden;
                            this.JargbV2_Slider_Brightness.Visibility = Visibility.Hidden;
                            return;
                        // Styles with no adjustable speed: for example "Steady" shows only the
                        // brightness slider, with a maximum of 5.
                        case "MonsterHunter":
                        case "MusicConcert":
                        case "MusicJAZZ":
                        case "MusicMovie":
                        case "MusicMusic":
                        case "MusicPOP":
                        case "MusicPlay":
                        case "MusicRAP":
                        case "MusicRecreation":
                        case "NoAnimation":
                        case "Steady":
                        case "Weather":
                            this.JargbV2_Slider_Brightness._slider.Maximum = 5.0;
                            this.JargbV2_Slider_Speed.Visibility = Visibility.Hidden;
                            this.JargbV2_Slider_Brightness.Visibility = Visibility.Visible;
                            return;
                        // Any other name, such as "Rainbow", shows both sliders, with speed at
                        // most 3 and brightness at most 5.
                        default:
                            this.JargbV2_Slider_Speed._slider.Maximum = 3.0;
                            this.JargbV2_Slider_Brightness._slider.Maximum = 5.0;
                            this.JargbV2_Slider_Speed.Visibility = Visibility.Visible;
                            this.JargbV2_Slider_Brightness.Visibility = Visibility.Visible;
                            return;
                    }
                // MB800 uses its own grids instead of the JargbV2 sliders, and no slider limits
                // are touched on this path.
                case EnumChipest.NUC126_MB800:
                    switch (this.listJargbV2BasicStyleString[selectedIndex])
                    {
                        case "Breathing":
                        case "Breath":
                        case "Flame":
                        case "Meteor":
                        case "Wave":
                            this.Grid_MB800_LightSpeed.Visibility = Visibility.Visible;
                            this.Grid_MB800_Brightness.Visibility = Visibility.Visible;
                            return;
                        case "ColorRing":
                        case "Lightning":
                            this.Grid_MB800_LightSpeed.Visibility = Visibility.Visible;
                            this.Grid_MB800_Brightness.Visibility = Visibility.Visible;
                            return;
                        // "Steady" and "MusicRecreation" show brightness only, with no speed grid.
                        case "Steady":
                        case "MusicRecreation":
                            this.Grid_MB800_Brightness.Visibility = Visibility.Visible;
                            return;
                        default:
                            return;
                    }
                // Chipsets not listed keep all four controls hidden.
                default:
                    return;
            }
        }

        /// <summary>
        /// Enables the colour palette unless the chosen basic style is one of the part's filtered
        /// styles.
        /// </summary>
        private void Update_JargbV2_Color_Palette_UI(int selectedIndex)
        {
            bool flag = false;
            int num1 = -1;
            for (int index = 0; index < MainData.List_PartItem.Count; ++index)
            {
                if (MainData.List_PartItem[index].ShowName.Contains("JARGB_V2_") || MainData.List_PartItem[index].ShowName.Contains("EZ Conn"))
                {
                    flag = true;
                    num1 = index;
                    break;
                }
            }
            // Unlike the speed/brightness helper, the bound here is the part's StyleID count,
            // while the name is still read from listJargbV2BasicStyleString below.
            if (flag.Equals(false) || num1.Equals(-1) || (selectedIndex < 0 || selectedIndex >= MainData.List_PartItem[num1].StyleID.Count))
                return;
            // Defaults to enabled. It turns false only when some StyleID listed in Filter_Style
            // has a StyleText equal to the chosen style name.
            bool flag1 = true;
            for (int index1 = 0; index1 < MainData.List_PartItem[num1].Filter_Style.Count; ++index1)
            {
                for (int index2 = 0; index2 < MainData.List_PartItem[num1].StyleID.Count; ++index2)
                {
                    // The break leaves only the inner loop, but once flag1 is false no later
                    // iteration sets it back, so one match is enough. For example, if Filter_Style
                    // holds an ID whose StyleText is "Rainbow" and "Rainbow" is selected, the
                    // palette is disabled.
                    if (MainData.List_PartItem[num1].StyleID[index2] == MainData.List_PartItem[num1].Filter_Style[index1] && MainData.List_PartItem[num1].StyleText[index2] == this.listJargbV2BasicStyleString[selectedIndex])
                    {
                        flag1 = false;
                        break;
                    }
                }
            }
            // Written on every call that passes the guard, so it also re-enables the palette after
            // a filtered style is left.
            this.JargbV2_ColorPalette.IsEnabled = flag1;
        }

        /// <summary>
        /// Enables or disables the palette for the advanced style list by name: a fixed set of
        /// names disables it, and everything else leaves it enabled.
        /// </summary>
        private void Update_JargbV2_Advance_Color_Palette_UI(int selectedIndex)
        {
            bool flag = false;
            int num1 = -1;
            for (int index = 0; index < MainData.List_PartItem.Count; ++index)
            {
                if (MainData.List_PartItem[index].ShowName.Contains("JARGB_V2_") || MainData.List_PartItem[index].ShowName.Contains("EZ Conn"))
                {
                    flag = true;
                    num1 = index;
                    break;
                }
            }
            if (flag.Equals(false) || num1.Equals(-1) || (selectedIndex < 0 || selectedIndex >= this.listJargbV2AdvancedStyles.Count))
                return;
            // Names not matched by any branch keep this default of true, the same as the explicit
            // Marquee/Breathing/Breath/Flashing/NoAnimation cases.
            bool flag1 = true;
            // Off, Rainbow, ColorShift, Lapped, Sequence, MusicMovie, Music and CPUTemp disable
            // the palette. The comparison is exact and case-sensitive through string.Equals.
            if (this.listJargbV2AdvancedStyles[selectedIndex].Equals("Off"))
                flag1 = false;
            else if (this.listJargbV2AdvancedStyles[selectedIndex].Equals("Rainbow"))
                flag1 = false;
            else if (this.listJargbV2AdvancedStyles[selectedIndex].Equals("ColorShift"))
                flag1 = false;
            else if (this.listJargbV2AdvancedStyles[selectedIndex].Equals("Lapped"))
                flag1 = false;
            else if (this.listJargbV2AdvancedStyles[selectedIndex].Equals("Sequence"))
                flag1 = false;
            else if (this.listJargbV2AdvancedStyles[selectedIndex].Equals("MusicMovie"))
                flag1 = false;
            else if (this.listJargbV2AdvancedStyles[selectedIndex].Equals("Music"))
                flag1 = false;
            else if (this.listJargbV2AdvancedStyles[selectedIndex].Equals("Marquee"))
                flag1 = true;
            else if (this.listJargbV2AdvancedStyles[selectedIndex].Equals("Breathing"))
                flag1 = true;
            else if (this.listJargbV2AdvancedStyles[selectedIndex].Equals("Breath"))
                flag1 = true;
            else if (this.listJargbV2AdvancedStyles[selectedIndex].Equals("Flashing"))
                flag1 = true;
            else if (this.listJargbV2AdvancedStyles[selectedIndex].Equals("NoAnimation"))
                flag1 = true;
            else if (this.listJargbV2AdvancedStyles[selectedIndex].Equals("CPUTemp"))
                flag1 = false;
            // Shares the JargbV2_ColorPalette control with the basic-style helper, so whichever
            // helper runs last decides its state.
            this.JargbV2_ColorPalette.IsEnabled = flag1;
        }

        /// <summary>
        /// Handles a change of the main JARGB V2 style combo. One of three paths runs, picked by
        /// which grid is visible and which mode radio button is checked: Gen1, basic Gen2, or
        /// advanced.
        /// </summary>
        private void JargbV2_ComboBox_Style_ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combobox = sender as ComboBox;
            // -1 means the selection was cleared, for example while the items are being rebuilt,
            // and nothing is synced then.
            if (combobox.SelectedIndex == -1)
                return;
            // The Gen1 path only mirrors the index into the Gen1 combo and, on MB800, refreshes
            // the layout. The palette, speed and brightness helpers are not called here.
            if (this.JargbV2_Basic_Gen1_Grid.Visibility.Equals(Visibility.Visible))
            {
                this.Jargb_V2_Gen1_ComboBox_Style.SelectedIndex = this.JargbV2_ComboBox_Style.SelectedIndex;
                try
                {
                    // Reads the chipset of part 0 but the style of CurrentPartIndex. For the Flame
                    // style, the first two colours of DataCenter.CurrentStyleSetting are copied
                    // into the two multi-colour swatches.
                    if (MainData.List_PartItem != null && MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_MB800 && MainData.List_PartItem[this.CurrentPartIndex].Style[this.JargbV2_ComboBox_Style.SelectedIndex] == EnumStyle.Flame)
                    {
                        this.JargbV2_MultiColor0.Fill = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)DataCenter.CurrentStyleSetting.Color[0].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[0].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[0].ColorB));
                        this.JargbV2_MultiColor1.Fill = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)DataCenter.CurrentStyleSetting.Color[1].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[1].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[1].ColorB));
                    }
                    // Any exception in this block, including index errors on the lists, is
                    // swallowed with no logging.
                    if (MainData.List_PartItem != null && MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_MB800)
                        this.Jargb_V2_MB800_Update_Layout();
                }
                catch
                {
                }
            }
            else if (this.JargbV2_Basic_RadioButton.IsChecked.Equals(true))
            {
                // In basic mode, nothing happens unless the Gen2 grid is visible.
                if (this.JargbV2_Basic_Gen2_Grid.Visibility.Equals(Visibility.Visible))
                {
                    // Finds the active colour slot from the eight palette toggles. When several
                    // are checked, the highest-numbered one wins, and with none checked the slot
                    // defaults to 1.
                    int num = 1;
                    if (this.Jargb_V2_ColorPalette1.IsChecked.Equals(true))
                        num = 1;
                    if (this.Jargb_V2_ColorPalette2.IsChecked.Equals(true))
                        num = 2;
                    if (this.Jargb_V2_ColorPalette3.IsChecked.Equals(true))
                        num = 3;
                    if (this.Jargb_V2_ColorPalette4.IsChecked.Equals(true))
                        num = 4;
                    if (this.Jargb_V2_ColorPalette5.IsChecked.Equals(true))
                        num = 5;
                    if (this.Jargb_V2_ColorPalette6.IsChecked.Equals(true))
                        num = 6;
                    if (this.Jargb_V2_ColorPalette7.IsChecked.Equals(true))
                        num = 7;
                    if (this.Jargb_V2_ColorPalette8.IsChecked.Equals(true))
                        num = 8;
                    // Copies the main combo's index into that slot's own combo, so each slot keeps
                    // its own style selection.
                    if (num.Equals(1))
                        this.Jargb_V2_ComboBox_Style1.SelectedIndex = this.JargbV2_ComboBox_Style.SelectedIndex;
                    else if (num.Equals(2))
                        this.Jargb_V2_ComboBox_Style2.SelectedIndex = this.JargbV2_ComboBox_Style.SelectedIndex;
                    else if (num.Equals(3))
                        this.Jargb_V2_ComboBox_Style3.SelectedIndex = this.JargbV2_ComboBox_Style.SelectedIndex;
                    else if (num.Equals(4))
                        this.Jargb_V2_ComboBox_Style4.SelectedIndex = this.JargbV2_ComboBox_Style.SelectedIndex;
                    else if (num.Equals(5))
                        this.Jargb_V2_ComboBox_Style5.SelectedIndex = this.JargbV2_ComboBox_Style.SelectedIndex;
                    else if (num.Equals(6))
                        this.Jargb_V2_ComboBox_Style6.SelectedIndex = this.JargbV2_ComboBox_Style.SelectedIndex;
                    else if (num.Equals(7))
                        this.Jargb_V2_ComboBox_Style7.SelectedIndex = this.JargbV2_ComboBox_Style.SelectedIndex;
                    else if (num.Equals(8))
                        this.Jargb_V2_ComboBox_Style8.SelectedIndex = this.JargbV2_ComboBox_Style.SelectedIndex;
                    // The palette, speed/brightness and rainbow UI are refreshed after the slot
                    // combo is updated and before the stored settings are loaded.
                    this.Update_JargbV2_Color_Palette_UI(combobox.SelectedIndex);
                    this.Update_JargbV2_Brightness_Speed_UI(combobox.SelectedIndex);
                    this.Update_JargbV2_RainbowSelect(combobox.SelectedIndex);
                    try
                    {
                        // On MB800 the stored settings for this header and slot are loaded into
                        // the controls. Other chipsets only adjust the rainbow toggle for a few
                        // styles.
                        if (MainData.List_PartItem[this.CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                        {
                            // Header number: for a name starting "JARGB_V2_", the character at
                            // index 9 is the one right after the prefix, so "JARGB_V2_2" gives 2.
                            // EZ Conn maps to header 4, and any other name stays at 1. A non-digit
                            // there makes Convert throw into the catch below.
                            int num2 = 1;
                            if (this.tempList[this.ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
                                num2 = Convert.ToInt32(this.tempList[this.ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1));
                            else if (this.tempList[this.ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
                                num2 = 4;
                            // The main device name is built from the item at
                            // CurrentPart_DeviceIndex, which can differ from CurrentPartIndex used
                            // above.
                            DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice + "_" + MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName;
                            // The MB800 profile list is initialised only when no current part or
                            // style has been set yet.
                            if (DataCenter.CurrentPartItem == null || DataCenter.CurrentStyleIndex == -1)
                                MainData.main_window.Panel_MB_800.List_Profile_Init();
                            // Led_Settings_MB800[num2 - 1][num - 1] holds the settings for header
                            // num2 and colour slot num. For example, header 2, slot 3 reads
                            // element [1][2].
                            switch (this.listJargbV2BasicStyleString[combobox.SelectedIndex])
                            {
                                case "ColorRing":
                                case "Meteor":
                                case "Wave":
                                    // ColorSelection 0 selects rainbow mode: radioButton1 is
                                    // checked and all four colour boxes are unchecked. Any other
                                    // value selects custom colours with only the first box
                                    // checked. The four swatches are painted from the stored RGB
                                    // values in both cases.
                                    if (MainData.Led_Settings_MB800[num2 - 1][num - 1].ColorSelection == (byte)0)
                                    {
                                        // Setting false before true makes sure IsChecked really
                                        // changes, so WPF raises Checked even when the box was
                                        // already on. The else branch does the reverse and always
                                        // raises Unchecked.
                                        this.JargbV2_ColorPalette.RainbowColor.IsChecked = new bool?(false);
                                        this.JargbV2_ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                        this.radioButton1.IsChecked = new bool?(true);
                                        this.radioButton2.IsChecked = new bool?(false);
                                        this.chbColor1.IsChecked = new bool?(false);
                                        this.chbColor2.IsChecked = new bool?(false);
                                        this.chbColor3.IsChecked = new bool?(false);
                                        this.chbColor4.IsChecked = new bool?(false);
                                    }
                                    else
                                    {
                                        this.JargbV2_ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                        this.JargbV2_ColorPalette.RainbowColor.IsChecked = new bool?(false);
                                        this.radioButton1.IsChecked = new bool?(false);
                                        this.radioButton2.IsChecked = new bool?(true);
                                        this.chbColor1.IsChecked = new bool?(true);
                                        this.chbColor2.IsChecked = new bool?(false);
                                        this.chbColor3.IsChecked = new bool?(false);
                                        this.chbColor4.IsChecked = new bool?(false);
                                    }
                                    ((System.Windows.Controls.Control)this.chbColor1).Background = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)byte.MaxValue, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_R1, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_G1, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_B1));
                                    ((System.Windows.Controls.Control)this.chbColor2).Background = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)byte.MaxValue, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_R2, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_G2, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_B2));
                                    ((System.Windows.Controls.Control)this.chbColor3).Background = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)byte.MaxValue, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_R3, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_G3, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_B3));
                                    ((System.Windows.Controls.Control)this.chbColor4).Background = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)byte.MaxValue, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_R4, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_G4, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_B4));
                                    // Direction 1 means counterclockwise, and any other value
                                    // means clockwise. Each pair is cleared before the other is
                                    // set.
                                    if (MainData.Led_Settings_MB800[num2 - 1][num - 1].Direction.Equals(1))
                                    {
                                        this.RadioButton_MB800_Basic_clockwise.IsChecked = new bool?(false);
                                        this.RadioButton_MB800_Basic_counterclockwise.IsChecked = new bool?(true);
                                    }
                                    else
                                    {
                                        this.RadioButton_MB800_Basic_counterclockwise.IsChecked = new bool?(false);
                                        this.RadioButton_MB800_Basic_clockwise.IsChecked = new bool?(true);
                                    }
                                    break;
                                // Steady, Breath/Breathing/Lightning and MusicRecreation use only
                                // the first stored colour. Flame also paints the second swatch but
                                // checks only the first box.
                                case "Steady":
                                    this.radioButton2.IsChecked = new bool?(true);
                                    this.JargbV2_ColorPalette.RainbowColor.IsChecked = new bool?(false);
                                    ((System.Windows.Controls.Control)this.chbColor1).Background = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)byte.MaxValue, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_R1, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_G1, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_B1));
                                    this.chbColor1.IsChecked = new bool?(true);
                                    break;
                                case "Flame":
                                    this.radioButton2.IsChecked = new bool?(true);
                                    this.JargbV2_ColorPalette.RainbowColor.IsChecked = new bool?(false);
                                    ((System.Windows.Controls.Control)this.chbColor1).Background = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)byte.MaxValue, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_R1, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_G1, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_B1));
                                    ((System.Windows.Controls.Control)this.chbColor2).Background = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)byte.MaxValue, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_R2, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_G2, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_B2));
                                    this.chbColor1.IsChecked = new bool?(true);
                                    break;
                                case "Breath":
                                case "Breathing":
                                case "Lightning":
                                    this.radioButton2.IsChecked = new bool?(true);
                                    this.JargbV2_ColorPalette.RainbowColor.IsChecked = new bool?(false);
                                    ((System.Windows.Controls.Control)this.chbColor1).Background = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)byte.MaxValue, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_R1, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_G1, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_B1));
                                    this.chbColor1.IsChecked = new bool?(true);
                                    break;
                                // CPUTemp only reveals its grid, and no colours are loaded for it.
                                case "CPUTemp":
                                    this.Grid_MB800_CPUTemp.Visibility = Visibility.Visible;
                                    break;
                                case "MusicRecreation":
                                    this.radioButton2.IsChecked = new bool?(true);
                                    this.JargbV2_ColorPalette.RainbowColor.IsChecked = new bool?(false);
                                    ((System.Windows.Controls.Control)this.chbColor1).Background = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)byte.MaxValue, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_R1, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_G1, MainData.Led_Settings_MB800[num2 - 1][num - 1].Color_B1));
                                    this.chbColor1.IsChecked = new bool?(true);
                                    break;
                            }
                            // Speed buttons are matched by numeric Uid, which is zero-based while
                            // the stored speed is one-based. A stored Speed of 3 checks the button
                            // whose Uid is "2". If no Uid matches, the current check stays as it
                            // is.
                            foreach (RadioButton radioButton in (IEnumerable<RadioButton>)((System.Windows.Controls.Panel)MainData.main_window.WrapPanel_MB_Basic_LightSpeed).Children.OfType<RadioButton>())
                            {
                                // A Uid that is not a number throws here and ends up in the logged
                                // catch.
                                if (Convert.ToInt32(radioButton.Uid) == (int)MainData.Led_Settings_MB800[num2 - 1][num - 1].Speed - 1)
                                {
                                    radioButton.IsChecked = new bool?(true);
                                    break;
                                }
                            }
                            // Brightness is reset with 15 before the range is narrowed to 1–5, and
                            // then the stored brightness is applied within that range.
                            this.Slider_MB800_Brightness_Basic.Set_FeedBack_CurValue(15);
                            this.Slider_MB800_Brightness_Basic._slider.Minimum = 1.0;
                            this.Slider_MB800_Brightness_Basic._slider.Maximum = 5.0;
                            this.Slider_MB800_Brightness_Basic.SetFeedBackValue((int)MainData.Led_Settings_MB800[num2 - 1][num - 1].Brightness);
                        }
                        else
                        {
                            // This path indexes by CurrentStyleIndex, not by the combo's new
                            // index, so it reflects whatever style index is current at this point.
                            switch (this.listJargbV2BasicStyleString[this.CurrentStyleIndex])
                            {
                                case "Flashing":
                                case "Meteor":
                                    int num3 = 1;
                                    if (this.tempList[this.ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
                                        num3 = Convert.ToInt32(this.tempList[this.ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1));
                                    else if (this.tempList[this.ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
                                        num3 = 4;
                                    // Option_1 of 0 on the non-MB800 settings forces rainbow on,
                                    // using the false-then-true toggle so Checked fires. Any other
                                    // value turns rainbow off.
                                    if (MainData.Led_Settings[num3 - 1][num - 1].Option_1.Equals((byte)0))
                                    {
                                        this.JargbV2_ColorPalette.RainbowColor.IsChecked = new bool?(false);
                                        this.JargbV2_ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                        break;
                                    }
                                    this.JargbV2_ColorPalette.RainbowColor.IsChecked = new bool?(false);
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors in loading the settings are logged, and the handler carries on
                        // with the multi-colour check and the preview.
                        MainData.LogMessage.WriteErrLog(ex.ToString());
                    }
                    // Runs on both chipset paths, after all controls have been set from the stored
                    // settings.
                    this.CheckSupportMultiColors();
                    // IsMouseCaptureWithin is true while the combo or its open drop-down holds
                    // mouse capture, so the UI lock and preview run for mouse picks but not for
                    // changes made in code.
                    if (MainData.List_PartItem[this.CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800 && this.JargbV2_ComboBox_Style.IsMouseCaptureWithin)
                    {
                        DataCenter.ML_LockUI();
                        this.Preview_JARGB_Setting();
                    }
                }
            }
            else
            {
                // Advanced mode handles the change only when its radio button is checked.
                // Otherwise the handler ends.
                if (!this.JargbV2_Advanced_RadioButton.IsChecked.Equals(true))
                    return;
                this.Update_JargbV2_Advance_Color_Palette_UI(combobox.SelectedIndex);
                // Selection 4 of the palette is always disabled in advanced mode, whatever the
                // style.
                this.JargbV2_ColorPalette.SetSelectionEnable(4, false);
                // Index 0 hides the brightness slider and every other index shows it. This is tied
                // to position, not to the style name.
                if (combobox.SelectedIndex == 0)
                    this.JargbV2_Slider_Brightness.Visibility = Visibility.Hidden;
                else
                    this.JargbV2_Slider_Brightness.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Sizes and places the rubber-band rectangle between two points given in the coordinates
        /// of the canvas's parent, which is why the canvas margin is subtracted.
        /// </summary>
        private void DrawSelectBorder(System.Windows.Point start, System.Windows.Point end)
        {
            // The border is created on first use from the "Style_Border_SelectedArea" resource and
            // added to the canvas once. Later calls only resize it.
            if (this.Border_SelectedArea == null)
            {
                this.Border_SelectedArea = new Border();
                this.Border_SelectedArea = this.TryFindResource((object)"Style_Border_SelectedArea") as Border;
                this.Canvas_Advanced_SelectScope.Children.Add((UIElement)this.Border_SelectedArea);
            }
            // Using absolute differences lets the drag go in any direction.
            this.Border_SelectedArea.Width = Math.Abs(end.X - start.X);
            this.Border_SelectedArea.Height = Math.Abs(end.Y - start.Y);
            Thickness margin = this.Border_SelectedArea.Margin;
            // The left and top edges take the smaller coordinate on each axis. For example, start
            // (100,50), end (40,80) and a canvas margin of 10,5 give width 60, height 30, left 30
            // and top 45.
            margin.Left = (end.X - start.X < 0.0 ? end.X : start.X) - this.Canvas_Advanced_SelectScope.Margin.Left;
            margin.Top = (end.Y - start.Y < 0.0 ? end.Y : start.Y) - this.Canvas_Advanced_SelectScope.Margin.Top;
            this.Border_SelectedArea.Margin = margin;
        }
    }
}
