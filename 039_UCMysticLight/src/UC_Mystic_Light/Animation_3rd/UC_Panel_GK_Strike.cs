/*
 * Recolors the per-key entries of a panel whose keys appear as shapes in per-layout lists, each
 * backed by a row of a per-layout data table. The JP mouse-leave handler restores the hovered
 * shape's fill from the RGB held in columns 2 to 4 of its row, dims it, and drops its outline
 * unless column 5 is 1. GK_Strike_ChangePerKeyColor copies the color palette's current RGB onto
 * the checked key of the active layout, in both its shape and its row, and sets column 5 to 1,
 * which is what lets that outline survive later mouse-leave calls. All state sits in static
 * members of Class_GK_Strike and in MainData.main_window.
 */
using System;
using System.Security.Policy;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;
using static UC_Mystic_Light.MainWindow;
using static UC_Mystic_Light.MainData;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK_Strike.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Panel_GK_Strike : System.Windows.Controls.UserControl
    {
        #region [JP]
        /// <summary>
        /// Uses the hovered index GK_Strike_JP_Number, not the checked one, so the stored row of
        /// the key the pointer leaves decides its look. For example, a row holding 255, 0, 0 in
        /// columns 2 to 4 gives a red fill at 0.4 opacity. Convert.ToByte throws an
        /// OverflowException if a stored value lies outside 0 to 255.
        /// </summary>
        private void GK_Strike_MouseLeave_JP(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Class_GK_Strike.GK_Strike_RadioButtonList_JP[Class_GK_Strike.GK_Strike_JP_Number].Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(Convert.ToByte(Class_GK_Strike.GK_Strike_JP[Class_GK_Strike.GK_Strike_JP_Number, 2]), Convert.ToByte(Class_GK_Strike.GK_Strike_JP[Class_GK_Strike.GK_Strike_JP_Number, 3]), Convert.ToByte(Class_GK_Strike.GK_Strike_JP[Class_GK_Strike.GK_Strike_JP_Number, 4])));
            Class_GK_Strike.GK_Strike_RadioButtonList_JP[Class_GK_Strike.GK_Strike_JP_Number].Opacity = 0.4;

            // A row whose column 5 is 1, as set by GK_Strike_ChangePerKeyColor, keeps its current
            // stroke, so colored keys stay outlined after the pointer leaves, while all others
            // lose the outline.
            if (Class_GK_Strike.GK_Strike_JP[Class_GK_Strike.GK_Strike_JP_Number, 5] != 1)
                Class_GK_Strike.GK_Strike_RadioButtonList_JP[Class_GK_Strike.GK_Strike_JP_Number].StrokeThickness = 0;
        }
        #endregion

        /// <summary>
        /// Uniform Color 활성화 시 선택된 Key를 변경한다.
        /// </summary>
        private void GK_Strike_ChangePerKeyColor()
        {
            // US and KR share one shape list and one table, so a color chosen while KR is active
            // is written into the US arrays.
            if (Class_GK_Strike.Language == Class_GK_Strike.EnumLanguage.US  || Class_GK_Strike.Language == Class_GK_Strike.EnumLanguage.KR) // 해당 Key의 선택값이 0xFF (-1)이면 리턴
            {
                if (Class_GK_Strike.GK_Strike_US_Number_Checked == 0xFF) return;

                // The palette's three bytes map in order to red, green and blue, and the same
                // three values go into the shape and into columns 2 to 4 below, so the screen and
                // the stored row agree.
                Class_GK_Strike.GK_Strike_RadioButtonList_US[Class_GK_Strike.GK_Strike_US_Number_Checked].Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                Class_GK_Strike.GK_Strike_RadioButtonList_US[Class_GK_Strike.GK_Strike_US_Number_Checked].StrokeThickness = 4;
                Class_GK_Strike.GK_Strike_RadioButtonList_US[Class_GK_Strike.GK_Strike_US_Number_Checked].Opacity = 0.4;

                // Column 0 and column 5 are both set to 1 while column 1 is left as it was; column
                // 5 is the flag the mouse-leave handler checks before clearing the outline.
                Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number_Checked, 0] = 0x01; //Use
                Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number_Checked, 5] = 0x01; //Use
            }
            else if (Class_GK_Strike.Language == Class_GK_Strike.EnumLanguage.EU)
            {
                // The EU branch repeats the US steps against the EU list, table and checked index,
                // with the same early return when nothing is checked.
                if (Class_GK_Strike.GK_Strike_EU_Number_Checked == 0xFF) return;

                Class_GK_Strike.GK_Strike_RadioButtonList_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked].Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                Class_GK_Strike.GK_Strike_RadioButtonList_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked].StrokeThickness = 4;
                Class_GK_Strike.GK_Strike_RadioButtonList_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked].Opacity = 0.4;

                Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked, 0] = 0x01; //Use
                Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked, 5] = 0x01; //Use
            }
            else if (Class_GK_Strike.Language == Class_GK_Strike.EnumLanguage.JP)
            {
                // The JP branch writes the row that GK_Strike_MouseLeave_JP later reads, so a key
                // colored here comes back in this color, outlined, after hover. A language value
                // outside US, KR, EU and JP changes nothing.
                if (Class_GK_Strike.GK_Strike_JP_Number_Checked == 0xFF) return;

                Class_GK_Strike.GK_Strike_RadioButtonList_JP[Class_GK_Strike.GK_Strike_JP_Number_Checked].Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                Class_GK_Strike.GK_Strike_RadioButtonList_JP[Class_GK_Strike.GK_Strike_JP_Number_Checked].StrokeThickness = 4;
                Class_GK_Strike.GK_Strike_RadioButtonList_JP[Class_GK_Strike.GK_Strike_JP_Number_Checked].Opacity = 0.4;

                Class_GK_Strike.GK_Strike_JP[Class_GK_Strike.GK_Strike_JP_Number_Checked, 0] = 0x01; //Use
                Class_GK_Strike.GK_Strike_JP[Class_GK_Strike.GK_Strike_JP_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK_Strike.GK_Strike_JP[Class_GK_Strike.GK_Strike_JP_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK_Strike.GK_Strike_JP[Class_GK_Strike.GK_Strike_JP_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK_Strike.GK_Strike_JP[Class_GK_Strike.GK_Strike_JP_Number_Checked, 5] = 0x01; //Use
            }
        }

    }
}
