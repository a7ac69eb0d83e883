/*
 * Paints the currently selected key of the active language layout with the color palette's current
 * RGB and records that color in that layout's per-key table. The language setting picks one of
 * three parallel branches. US and KR share one shape list and one table, and any other language
 * value does nothing. Each branch reads its selected index from static state in Class_GK41, where
 * 255 means no key is selected.
 */
using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_GK41 : UserControl
    {
        // Function: keyboard control
        private void GK41_ChangePerKeyColor()
        {
            // US and KR use the same list and table, so a key colored under one setting also shows
            // under the other.
            if ((Class_GK41.Language == Class_GK41.EnumLanguage.US) || (Class_GK41.Language == Class_GK41.EnumLanguage.KR))
            {
                // 255 is the no-selection sentinel; without this return it would be used as an
                // index into the list and table.
                if (Class_GK41.GK41LP_US_Number_Checked == 255)
                    return;

                // The fill shows the palette color, then a stroke of 4 and opacity 0.4 set the
                // key's look after coloring.
                Class_GK41.GK41_RadioButtonList_US[Class_GK41.GK41LP_US_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                Class_GK41.GK41_RadioButtonList_US[Class_GK41.GK41LP_US_Number_Checked].StrokeThickness = 4;
                Class_GK41.GK41_RadioButtonList_US[Class_GK41.GK41LP_US_Number_Checked].Opacity = 0.4;
                // Column 0 is set to 1 and column 1 is left unchanged.
                Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number_Checked, 0] = (UInt32)1;

                // Columns 2 to 4 take R, G, B in that order; a palette of (255, 128, 0) stores
                // 255, 128, 0.
                Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                // Column 5 is also set to 1, so a colored row ends as 1, unchanged, R, G, B, 1.
                Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number_Checked, 5] = (UInt32)1;
            }
            else if (Class_GK41.Language == Class_GK41.EnumLanguage.EU)
            {
                // Same sentinel check, against the EU selection.
                if (Class_GK41.GK41LP_EU_Number_Checked == 255)
                    return;

                // Same steps as the US branch, against the EU list and table.
                Class_GK41.GK41_RadioButtonList_EU[Class_GK41.GK41LP_EU_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                Class_GK41.GK41_RadioButtonList_EU[Class_GK41.GK41LP_EU_Number_Checked].StrokeThickness = 4;
                Class_GK41.GK41_RadioButtonList_EU[Class_GK41.GK41LP_EU_Number_Checked].Opacity = 0.4;
                Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number_Checked, 0] = (UInt32)1;

                Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number_Checked, 5] = (UInt32)1;
            }
            else if (Class_GK41.Language == Class_GK41.EnumLanguage.JP)
            {
                if (Class_GK41.GK41LP_JP_Number_Checked == 255)
                    return;

                // Same steps again, against the JP list and table, after the JP sentinel check
                // above.
                Class_GK41.GK41_RadioButtonList_JP[Class_GK41.GK41LP_JP_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                Class_GK41.GK41_RadioButtonList_JP[Class_GK41.GK41LP_JP_Number_Checked].StrokeThickness = 4;
                Class_GK41.GK41_RadioButtonList_JP[Class_GK41.GK41LP_JP_Number_Checked].Opacity = 0.4;
                Class_GK41.GK41LP_JP[Class_GK41.GK41LP_JP_Number_Checked, 0] = (UInt32)1;

                Class_GK41.GK41LP_JP[Class_GK41.GK41LP_JP_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK41.GK41LP_JP[Class_GK41.GK41LP_JP_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK41.GK41LP_JP[Class_GK41.GK41LP_JP_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK41.GK41LP_JP[Class_GK41.GK41LP_JP_Number_Checked, 5] = (UInt32)1;
            }
        }
    }
}
