/*
 * One entry in a colour-dot dropdown that remembers its position and, when clicked, selects that
 * position in the main window's colour combo box and closes the list.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UserControl_ColorDotCBItem : UserControl
    {
        /// <summary>
        /// Stays -1 only until the constructor assigns the position.
        /// </summary>
        public int index = -1;

        public UserControl_ColorDotCBItem(int _index)
        {
            this.InitializeComponent();
            index = _index;
        }

        public void SetSelectedItem(int _index)
        {

        }

        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MainData.main_window.ComboBox_GK30Dot.ComboBox_Color.SelectedIndex = index;
            MainData.main_window.ComboBox_GK30Dot.ComboBox_Color.IsDropDownOpen = false;
        }
    }
}
