/*
 * Copies the colour currently picked in the main window's palette onto the one per-key shape the
 * user has selected, both on screen and in the matching per-key table of Class_GK41Lite. The
 * active layout decides which shape list and table are used: US and KR share the US ones, while EU
 * and JP each have their own. The selected index comes from that layout's Number_Checked field,
 * where 0xFF means nothing is selected. Any other layout value leaves everything unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK41Lite.xaml 的互動邏輯
    /// </summary>
    ///
    public partial class UC_Panel_GK41Lite : UserControl
    {
        /// <summary>
        /// Takes no arguments and returns nothing. Everything it reads and writes is static state
        /// on Class_GK41Lite plus the palette of MainData.main_window.
        /// </summary>
        private void GK41_ChangePerKeyColor()
        {
            if ((Class_GK41Lite.Language == Class_GK41Lite.EnumLanguage.US) || (Class_GK41Lite.Language == Class_GK41Lite.EnumLanguage.KR))
            {
                // The 0xFF check has to come first, because the index is used directly to index
                // both the shape list and the two-dimensional table.
                if (Class_GK41Lite.GK41LP_US_Number_Checked == 0xFF)
                    return; //尚未選擇要設定的按鈕
                else
                {
                    // Example: with key 7 selected and the palette at (255, 128, 0), shape 7 is
                    // filled with that colour here, and row 7 of the table receives 255, 128 and 0
                    // in columns 2 to 4.
                    Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2])); //改變Per-Key按鈕底色
                    // Stroke and opacity are set to fixed values, so every key coloured this way
                    // looks the same whatever its earlier state was.
                    Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number_Checked].StrokeThickness = 4; //改變Per-Key選取外框
                    Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number_Checked].Opacity = 0.4; //改變Per-Key按鈕顏色濃度
                    // Only columns 0 and 2 to 5 of the row are written, and column 1 keeps
                    // whatever it held before. Columns 0 and 5 are both set to 1.
                    Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number_Checked, 0] = (uint)1;
                    // The channels are stored in red, green, blue order, the same order passed to
                    // Color.FromRgb above.
                    Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];//注意此為R.G.B.接不像Aura的R.B.G.
                    Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number_Checked, 5] = (uint)1;
                }
            }
            else if(Class_GK41Lite.Language == Class_GK41Lite.EnumLanguage.EU)
            {
                // The EU branch repeats the US steps on the EU list and table, using its own
                // selection index and the same 0xFF sentinel.
                if (Class_GK41Lite.GK41LP_EU_Number_Checked == 0xFF)
                    return; //尚未選擇要設定的按鈕
                else
                {
                    Class_GK41Lite.GK41_RadioButtonList_EU[Class_GK41Lite.GK41LP_EU_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2])); //改變Per-Key按鈕底色
                    Class_GK41Lite.GK41_RadioButtonList_EU[Class_GK41Lite.GK41LP_EU_Number_Checked].StrokeThickness = 4; //改變Per-Key選取外框
                    Class_GK41Lite.GK41_RadioButtonList_EU[Class_GK41Lite.GK41LP_EU_Number_Checked].Opacity = 0.4; //改變Per-Key按鈕顏色濃度
                    Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number_Checked, 0] = (uint)1;
                    Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];//注意此為R.G.B.接不像Aura的R.B.G.
                    Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number_Checked, 5] = (uint)1;
                }
            }
            else if (Class_GK41Lite.Language == Class_GK41Lite.EnumLanguage.JP)
            {
                // The JP branch does the same against the JP list, table and index.
                if (Class_GK41Lite.GK41LP_JP_Number_Checked == 0xFF)
                    return; //尚未選擇要設定的按鈕
                else
                {
                    Class_GK41Lite.GK41_RadioButtonList_JP[Class_GK41Lite.GK41LP_JP_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2])); //改變Per-Key按鈕底色
                    Class_GK41Lite.GK41_RadioButtonList_JP[Class_GK41Lite.GK41LP_JP_Number_Checked].StrokeThickness = 4; //改變Per-Key選取外框
                    Class_GK41Lite.GK41_RadioButtonList_JP[Class_GK41Lite.GK41LP_JP_Number_Checked].Opacity = 0.4; //改變Per-Key按鈕顏色濃度
                    // Each of the three branches writes the same columns, so any change to the row
                    // layout has to be made in all of them.
                    Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number_Checked, 0] = (uint)1;
                    Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];//注意此為R.G.B.接不像Aura的R.B.G.
                    Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number_Checked, 5] = (uint)1;
                }
            }
        }
    }
}
