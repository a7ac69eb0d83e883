/*
 * Paints the palette's current colour onto the one key that is checked in the keyboard layout
 * matching Class_GK71.Language, and records that colour for the key. Each layout has its own
 * checked index, its own list of key elements and its own table of per-key values. The key element
 * gets the colour as its fill, a thicker stroke and reduced opacity. The key's row in the layout's
 * table stores the colour plus two flag columns set to 1. Nothing changes when no key is checked
 * or when the language matches no branch.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK71.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GK71 : UserControl
    {
        //
        // Method
        //
        #region Method

        //
        // Method / KeyBlade
        //

        #region KeyBlade( GK71 )

        private void GK71_ChangePerKeyColor()
        {
            // US and KR share this branch, so both languages read and write the same checked
            // index, element list and table.
            if ((Class_GK71.Language == Class_GK71.EnumLanguage.US || Class_GK71.Language == Class_GK71.EnumLanguage.KR))
            {
                // 255 means no key is checked, and it must not be used as an index. For example, a
                // checked index of 12 continues, while 255 returns with nothing changed.
                if (Class_GK71.GK71_US_Number_Checked == 255) return;

                // The three entries of GetCurrentRGB, at indices 0, 1 and 2, are passed in
                // Color.FromRgb's red, green, blue order, the same order later stored in table
                // columns 2 to 4.
                Class_GK71.GK71_RadioButtonList_US[Class_GK71.GK71_US_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                Class_GK71.GK71_RadioButtonList_US[Class_GK71.GK71_US_Number_Checked].StrokeThickness = 4;
                Class_GK71.GK71_RadioButtonList_US[Class_GK71.GK71_US_Number_Checked].Opacity = 0.4;

                // Columns 0 and 5 are set to 1, columns 2 to 4 hold R, G, B, and column 1 is left
                // as it was. A palette of (255, 0, 128) on key 12 gives row 12 = [1, unchanged,
                // 255, 0, 128, 1].
                Class_GK71.GK71_US[Class_GK71.GK71_US_Number_Checked, 0] = 1;
                Class_GK71.GK71_US[Class_GK71.GK71_US_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK71.GK71_US[Class_GK71.GK71_US_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK71.GK71_US[Class_GK71.GK71_US_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK71.GK71_US[Class_GK71.GK71_US_Number_Checked, 5] = 1;
                return;
            }

            // EU repeats the same steps against its own index, elements and table, so a key
            // checked in another layout is not touched.
            if ((Class_GK71.Language == Class_GK71.EnumLanguage.EU))
            {
                if (Class_GK71.GK71_EU_Number_Checked == 255) return;

                Class_GK71.GK71_RadioButtonList_EU[Class_GK71.GK71_EU_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                Class_GK71.GK71_RadioButtonList_EU[Class_GK71.GK71_EU_Number_Checked].StrokeThickness = 4;
                Class_GK71.GK71_RadioButtonList_EU[Class_GK71.GK71_EU_Number_Checked].Opacity = 0.4;

                Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number_Checked, 0] = 1;
                Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number_Checked, 5] = 1;
                return;
            }

            // JP is the last branch, so it needs no return, and any other language falls through
            // with no effect.
            if ((Class_GK71.Language == Class_GK71.EnumLanguage.JP))
            {
                if (Class_GK71.GK71_JP_Number_Checked == 255) return;

                Class_GK71.GK71_RadioButtonList_JP[Class_GK71.GK71_JP_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                Class_GK71.GK71_RadioButtonList_JP[Class_GK71.GK71_JP_Number_Checked].StrokeThickness = 4;
                Class_GK71.GK71_RadioButtonList_JP[Class_GK71.GK71_JP_Number_Checked].Opacity = 0.4;

                Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number_Checked, 0] = 1;
                Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number_Checked, 5] = 1;
            }
        }

        #endregion

        #endregion
    }
}
