/*
 * Paints the palette's current color onto the one selected key of the active keyboard layout, both
 * on screen and in that layout's per-key table. The US and KR layouts share one key list, one
 * selection index and one table, while EU and JP each have their own. A selection index of 255
 * means no key is selected, and the method then returns without changing anything. Otherwise the
 * key's shape gets a solid fill, a thicker stroke and lower opacity. The key's table row gets 1 in
 * columns 0 and 5 and the red, green and blue values in columns 2 to 4, leaving column 1 as it
 * was.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.IO.Compression;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK50LP_TKL.xaml 的交互逻辑
    /// </summary>
    public partial class UC_Panel_GK50LP_TKL : UserControl
    {
        /// <summary>
        /// Each color channel is read from the palette's GetCurrentRGB again at every use rather
        /// than once. A layout value other than US, KR, EU or JP matches no branch, so nothing is
        /// written.
        /// </summary>
        private void GK50LP_TKL_ChangePerKeyColor()
        {
            // KR takes the same path as US, so both layouts edit the same key list and table.
            if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.US || Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.KR)
            {
                // Past this check the index is used directly on the shape list and the table, so
                // it must lie within both of them.
                if (Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked == 255)
                {
                    return;
                }
                // The three palette values are read as red, green and blue in that order, and
                // FromRgb makes the color fully opaque. For example, the values [255, 0, 128] give
                // a pink fill.
                Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[(int)Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked].Fill = (Brush)new SolidColorBrush(System.Windows.Media.Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                // A stroke of 4 together with opacity 0.4 marks the key as colored on screen, and
                // the lower opacity also lets the background show through the fill.
                Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[(int)Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked].StrokeThickness = 4.0;
                Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[(int)Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked].Opacity = 0.4;
                // Each table row is indexed by key number and uses column 0 and column 5 as flags,
                // both set to 1 here, with columns 2 to 4 holding the color.
                Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked, 0] = 1u;
                Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked, 5] = 1u;
            }
            else if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.EU)
            {
                // EU uses its own selection index, with the same 255 meaning that no key is
                // selected.
                if (Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked == 255)
                {
                    return;
                }

                // These are the same steps as the US branch, but applied to the EU shape list and
                // table.
                Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[(int)Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked].Fill = (Brush)new SolidColorBrush(System.Windows.Media.Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[(int)Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked].StrokeThickness = 4.0;
                Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[(int)Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked].Opacity = 0.4;
                Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked, 0] = 1u;
                Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked, 5] = 1u;
            }
            else if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.JP)
            {
                // JP also treats an index of 255 as no selection and returns without painting.
                if (Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked == 255)
                {
                    return;
                }

                // These are the same steps again, applied to the JP shape list and table.
                Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[(int)Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked].Fill = (Brush)new SolidColorBrush(System.Windows.Media.Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[(int)Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked].StrokeThickness = 4.0;
                Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[(int)Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked].Opacity = 0.4;
                Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked, 0] = 1u;
                Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked, 5] = 1u;
            }
        }
    }
}
