/*
 * Applies the color currently chosen in the main window's palette to the one selected key of the
 * keyboard layout for the active language. The language picks one of three parallel sets of static
 * state on Class_GK50ELITE: a list of key shapes, a checked-key index and a two-dimensional table
 * of per-key values. US and KR share the US set. The selected shape is repainted for display and
 * the matching table row is written, so the view and the stored values change together.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// Interaction logic for UC_Panel_GK50ELITE.xaml
    /// </summary>
    public partial class UC_Panel_GK50ELITE : UserControl
    {
        /// <summary>
        /// Reads GetCurrentRGB each time it is needed rather than once. A language value other than
        /// US, KR, EU or JP matches no branch, and nothing changes.
        /// </summary>
        private void GK50Elite_ChangePerKeyColor()
        {
            if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.US || Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.KR)
            {
                // A checked index of 255 means no key is selected. Returning here skips both the
                // repaint and the table write.
                if (Class_GK50ELITE.GK50LP_US_Number_Checked == 255)
                {
                    return;
                }

                // Alpha is fixed at 255, so the brush itself is fully opaque. Each palette
                // component is narrowed to byte for the brush, while the table below stores the
                // component as it was read.
                Class_GK50ELITE.GK50_RadioButtonList_US[Class_GK50ELITE.GK50LP_US_Number_Checked].Fill = new SolidColorBrush(Color.FromArgb(Byte.Parse("255"),
                   (byte)(MainData.main_window.ColorPalette.GetCurrentRGB[0]),
                   (byte)(MainData.main_window.ColorPalette.GetCurrentRGB[1]),
                   (byte)(MainData.main_window.ColorPalette.GetCurrentRGB[2])));

                // The thicker stroke and 0.4 opacity mark the key as edited. As a result, the new
                // fill shows at 40 percent on screen.
                Class_GK50ELITE.GK50_RadioButtonList_US[Class_GK50ELITE.GK50LP_US_Number_Checked].StrokeThickness = 4;
                Class_GK50ELITE.GK50_RadioButtonList_US[Class_GK50ELITE.GK50LP_US_Number_Checked].Opacity = 0.4;

                // The row is the checked key's index. Columns 0 and 5 are set to 1, columns 2 to 4
                // take R, G and B in GetCurrentRGB order, and column 1 keeps its previous value.
                Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number_Checked, 0] = 1;
                Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number_Checked, 5] = 1;
            }
            else if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.EU)
            {
                // The EU set gets the same steps: sentinel check, repaint, then table write.
                if (Class_GK50ELITE.GK50LP_EU_Number_Checked == 255)
                {
                    return;
                }

                Class_GK50ELITE.GK50_RadioButtonList_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked].Fill = new SolidColorBrush(Color.FromArgb(Byte.Parse("255"),
                   (byte)(MainData.main_window.ColorPalette.GetCurrentRGB[0]),
                   (byte)(MainData.main_window.ColorPalette.GetCurrentRGB[1]),
                   (byte)(MainData.main_window.ColorPalette.GetCurrentRGB[2])));

                Class_GK50ELITE.GK50_RadioButtonList_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked].StrokeThickness = 4;
                Class_GK50ELITE.GK50_RadioButtonList_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked].Opacity = 0.4;

                Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked, 0] = 1;
                Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked, 5] = 1;
            }
            else if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.JP)
            {
                // The JP set follows the same pattern with its own list, index and table.
                if (Class_GK50ELITE.GK50LP_JP_Number_Checked == 255)
                {
                    return;
                }

                Class_GK50ELITE.GK50_RadioButtonList_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked].Fill = new SolidColorBrush(Color.FromArgb(Byte.Parse("255"),
                   (byte)(MainData.main_window.ColorPalette.GetCurrentRGB[0]),
                   (byte)(MainData.main_window.ColorPalette.GetCurrentRGB[1]),
                   (byte)(MainData.main_window.ColorPalette.GetCurrentRGB[2])));

                Class_GK50ELITE.GK50_RadioButtonList_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked].StrokeThickness = 4;
                Class_GK50ELITE.GK50_RadioButtonList_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked].Opacity = 0.4;

                Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked, 0] = 1;
                Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked, 5] = 1;
            }
        }

    }
}
