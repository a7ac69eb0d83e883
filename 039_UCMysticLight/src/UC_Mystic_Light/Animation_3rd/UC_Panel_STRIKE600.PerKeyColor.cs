/*
 * Handles per-key colour editing on the STRIKE600 keyboard panel through shared static state on
 * Class_STRIKE600. That state holds a list of key shapes and a matching 2D array for each layout
 * (US, EU, JP); in each array row, columns 2 to 4 store a key's red, green and blue, and columns 0
 * and 5 are set to 1 once a colour is assigned. STRIKE600_ChangePerKeyColor writes the palette
 * colour into both the shape and the array row of the checked key. STRIKE600_MouseLeave_JP reads a
 * JP row back to restore that key's look.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_STRIKE600.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_STRIKE600 : UserControl
    {
        /// <summary>
        /// Restores the JP key at STRIKE600_JP_Number from its stored row, so that index must be
        /// valid for both the shape list and the array.
        /// </summary>
        private void STRIKE600_MouseLeave_JP(object sender, MouseEventArgs e)//stop Animation
        {
            // Columns 2, 3 and 4 are cast to byte and used as red, green and blue.
            Class_STRIKE600.STRIKE600_RadioButtonList_JP[Class_STRIKE600.STRIKE600_JP_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number, 2],
                                                                                                                                        (byte)Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number, 3],
                                                                                                                                        (byte)Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number, 4]));
            Class_STRIKE600.STRIKE600_RadioButtonList_JP[Class_STRIKE600.STRIKE600_JP_Number].Opacity = 0.4;
            // Column 5 is set to 1 only by STRIKE600_ChangePerKeyColor, so coloured keys keep the
            // thickness-4 border set there, and other keys lose their outline.
            if (Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number, 5] != 1)
            {
                Class_STRIKE600.STRIKE600_RadioButtonList_JP[Class_STRIKE600.STRIKE600_JP_Number].StrokeThickness = 0;
            }
        }
        /// <summary>
        /// Applies the palette's current colour to the checked key of the active layout. Nothing
        /// changes if no key is checked or if the language is none of US, KR, EU or JP.
        /// </summary>
        private void STRIKE600_ChangePerKeyColor()//Change Per Key Color
        {
            // KR shares the US list, array and checked index, so colours set under either language
            // are stored in the same rows.
            if (Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.US || Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.KR)//US and KR
            {
                // 255 means no key is checked, so it must stay outside the range of valid key
                // indices.
                if (Class_STRIKE600.STRIKE600_US_Number_Checked == 255) return;//for don,t select any key
                // GetCurrentRGB indices 0, 1 and 2 are used as red, green and blue.
                Class_STRIKE600.STRIKE600_RadioButtonList_US[Class_STRIKE600.STRIKE600_US_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                // Border thickness 4 marks a coloured key, and the JP mouse-leave handler keeps
                // this border when column 5 is 1.
                Class_STRIKE600.STRIKE600_RadioButtonList_US[Class_STRIKE600.STRIKE600_US_Number_Checked].StrokeThickness = 4;
                Class_STRIKE600.STRIKE600_RadioButtonList_US[Class_STRIKE600.STRIKE600_US_Number_Checked].Opacity = 0.4;
                // Columns 0 and 5 are flagged with 1, while column 1 is left unchanged.
                Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number_Checked, 0] = 1;
                // The array row gets the same values as the shape's fill, so the colour can be
                // restored later from stored data.
                Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number_Checked, 5] = 1;
            }
            else if (Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.EU)//EU
            {
                // Same sentinel check as US, using the EU checked index.
                if (Class_STRIKE600.STRIKE600_EU_Number_Checked == 255) return;//for don,t select any key
                Class_STRIKE600.STRIKE600_RadioButtonList_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                Class_STRIKE600.STRIKE600_RadioButtonList_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked].StrokeThickness = 4;
                Class_STRIKE600.STRIKE600_RadioButtonList_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked].Opacity = 0.4;
                Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked, 0] = 1;
                Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked, 5] = 1;
            }
            else if (Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.JP)//JP
            {
                // Same sentinel check, using the JP checked index that the mouse-leave handler
                // does not use.
                if (Class_STRIKE600.STRIKE600_JP_Number_Checked == 255) return;//for don,t select any key
                Class_STRIKE600.STRIKE600_RadioButtonList_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                Class_STRIKE600.STRIKE600_RadioButtonList_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked].StrokeThickness = 4;
                Class_STRIKE600.STRIKE600_RadioButtonList_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked].Opacity = 0.4;
                // For example, a palette colour of (255, 0, 0) stores 1, _, 255, 0, 0, 1 in this
                // row. On mouse leave the key then refills red at opacity 0.4 and keeps its
                // border.
                Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked, 0] = 1;
                Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked, 5] = 1;
            }
        }
    }
}
