/*
 * Paints the checked key of the on-screen keyboard with the color palette's current RGB and
 * records that color in the key table for the active layout. The layout comes from
 * Class_GK50LP.Language. Its static state holds, for each layout, a list of key shapes, a key data
 * table and the index of the checked key, and one index addresses both the shape list and the
 * table row. US and KR share the US structures, while EU and JP have their own. Any other language
 * value changes nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK50LP.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GK50LP : UserControl
    {
        /// <summary>
        /// The color comes from MainData.main_window.ColorPalette.GetCurrentRGB. Its three entries
        /// are passed to Color.FromRgb as red, green and blue bytes, so each lies in 0 to 255.
        /// </summary>
        private void GK50LP_ChangePerKeyColor()
        {
            if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.US || Class_GK50LP.Language == Class_GK50LP.EnumLanguage.KR)
            {
                // 255 marks that no US key is checked, and returning here leaves both the shapes
                // and the table untouched.
                if (Class_GK50LP.GK50LP_US_Number_Checked == 255) return;

                Class_GK50LP.GK50_RadioButtonList_US[Class_GK50LP.GK50LP_US_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                // The outline thickness and the 0.4 opacity are the same for every layout,
                // whatever color is chosen.
                Class_GK50LP.GK50_RadioButtonList_US[Class_GK50LP.GK50LP_US_Number_Checked].StrokeThickness = 4;
                Class_GK50LP.GK50_RadioButtonList_US[Class_GK50LP.GK50LP_US_Number_Checked].Opacity = 0.4;
                // Columns 0 and 5 are set to 1 and columns 2 to 4 get the color, while column 1
                // keeps its value. For example, checked key 7 with RGB (255, 128, 0) leaves row 7
                // as 1, unchanged, 255, 128, 0, 1.
                Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number_Checked, 0] = 1;
                Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number_Checked, 2] = (uint)MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number_Checked, 3] = (uint)MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number_Checked, 4] = (uint)MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number_Checked, 5] = 1;
            }
            else if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.EU)
            {
                // Same 255 check and updates as for US, applied to the EU shape list and table.
                if (Class_GK50LP.GK50LP_EU_Number_Checked == 255) return;

                Class_GK50LP.GK50_RadioButtonList_EU[Class_GK50LP.GK50LP_EU_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                Class_GK50LP.GK50_RadioButtonList_EU[Class_GK50LP.GK50LP_EU_Number_Checked].StrokeThickness = 4;
                Class_GK50LP.GK50_RadioButtonList_EU[Class_GK50LP.GK50LP_EU_Number_Checked].Opacity = 0.4;
                Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number_Checked, 0] = 1;
                Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number_Checked, 2] = (uint)MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number_Checked, 3] = (uint)MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number_Checked, 4] = (uint)MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number_Checked, 5] = 1;
            }
            else if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.JP)
            {
                // Same again for the JP shape list and table.
                if (Class_GK50LP.GK50LP_JP_Number_Checked == 255) return;

                Class_GK50LP.GK50_RadioButtonList_JP[Class_GK50LP.GK50LP_JP_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                Class_GK50LP.GK50_RadioButtonList_JP[Class_GK50LP.GK50LP_JP_Number_Checked].StrokeThickness = 4;
                Class_GK50LP.GK50_RadioButtonList_JP[Class_GK50LP.GK50LP_JP_Number_Checked].Opacity = 0.4;
                Class_GK50LP.GK50LP_JP[Class_GK50LP.GK50LP_JP_Number_Checked, 0] = 1;
                Class_GK50LP.GK50LP_JP[Class_GK50LP.GK50LP_JP_Number_Checked, 2] = (uint)MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK50LP.GK50LP_JP[Class_GK50LP.GK50LP_JP_Number_Checked, 3] = (uint)MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK50LP.GK50LP_JP[Class_GK50LP.GK50LP_JP_Number_Checked, 4] = (uint)MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK50LP.GK50LP_JP[Class_GK50LP.GK50LP_JP_Number_Checked, 5] = 1;
            }
        }
    }
}
