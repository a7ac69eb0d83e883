/*
 * Applies the colour currently chosen in the main window's colour palette to the one selected key
 * of the active keyboard layout. US and KR share one shape list and array, while EU and JP each
 * have their own. For the selected key it repaints the on-screen shape and writes a row of the
 * layout's two-dimensional byte table, so the display and the stored data stay in step. If nothing
 * is selected, or the language matches none of the branches, nothing changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK50ELITE_TKL.xaml 的交互逻辑
    /// </summary>
    public partial class UC_Panel_GK50ELITE_TKL : UserControl
    {
        // 色変更
        private void GK50LP_ChangePerKeyColor()
        {
            // US
            if (Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.US
                || Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.KR)
            {
                // A value of 255 means no key is selected, so the method returns before the shape
                // list or the table is indexed with it.
                if (Class_GK50ELITE_TKL.GK50LP_US_Number_Checked == 255) return;

                // Each RGB component is read from the palette separately, so palette (255, 128, 0)
                // gives an orange fill here and the same three bytes in the table below.
                Class_GK50ELITE_TKL.GK50_RadioButtonList_US[Class_GK50ELITE_TKL.GK50LP_US_Number_Checked].Fill
                    = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                Class_GK50ELITE_TKL.GK50_RadioButtonList_US[Class_GK50ELITE_TKL.GK50LP_US_Number_Checked].StrokeThickness = 4d;   //ちょっと太くする
                // Together with the thicker stroke, the 0.4 opacity on the whole shape marks the
                // key as coloured while the layout drawn under it stays visible.
                Class_GK50ELITE_TKL.GK50_RadioButtonList_US[Class_GK50ELITE_TKL.GK50LP_US_Number_Checked].Opacity = 0.4d;

                //enable、赤、緑、青
                Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number_Checked, 0] = 1;
                // Columns 2 to 4 take the same components as the brush, and column 1 is left as it
                // was. For (255, 128, 0) the row becomes [1, unchanged, 255, 128, 0, 1].
                Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                // Column 5 is set to 1 on every colour change, just like column 0.
                Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number_Checked, 5] = 1;
            }
            else if (Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.EU)
            {
                // EU keeps its own selection index, so a selection made in another layout has no
                // effect here.
                if (Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked == 255) return;

                Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked].Fill
                    = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked].StrokeThickness = 4d;   //ちょっと太くする
                Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked].Opacity = 0.4d;

                //enable、赤、緑、青
                Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked, 0] = 1;
                // This branch writes to the EU table with the same column layout as the US/KR
                // branch.
                Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked, 5] = 1;
            }
            else if (Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.JP)
            {
                // JP follows the same steps using its own index, shape list and table.
                if (Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked == 255) return;

                Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked].Fill
                    = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked].StrokeThickness = 4d;   //ちょっと太くする
                Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked].Opacity = 0.4d;

                //enable、赤、緑、青
                Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked, 0] = 1;
                Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked, 5] = 1;
            }
        }
    }
}
