/*
 * Fills the combo box with two color-dot items, blue built with 0 and white with 1, each showing
 * its image from the application resources. It then selects the entry held in
 * Multimedia.GK30_ColorDot.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using UC_Mystic_Light;
using UC_Mystic_Light.Animation_3rd;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_ComboBox_Dot.xaml 的互動邏輯
    /// </summary>
    public partial class UC_ComboBox_Dot : UserControl
    {
        public UC_ComboBox_Dot()
        {
            InitializeComponent();

            UserControl_ColorDotCBItem Item_Blue = new UserControl_ColorDotCBItem(0);
            UserControl_ColorDotCBItem Item_White = new UserControl_ColorDotCBItem(1);

            Item_Blue.img.Source = new BitmapImage(new System.Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/B_dot.png"));
            Item_White.img.Source = new BitmapImage(new System.Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/W_dot.png"));

            // Clearing first leaves exactly these two entries, so index 0 is blue and index 1 is
            // white for the selection below.
            ComboBox_Color.Items.Clear();
            ComboBox_Color.Items.Add(Item_Blue);
            ComboBox_Color.Items.Add(Item_White);

            ComboBox_Color.SelectedIndex = Multimedia.GK30_ColorDot;
        }
    }
}
