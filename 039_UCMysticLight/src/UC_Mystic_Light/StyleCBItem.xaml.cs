/*
 * Provides an item for the main window's style combo box that records its own position. When
 * clicked, it selects that position, closes the drop-down and swaps item images so only the chosen
 * one shows its "_down" variant. Hovering only recolors the name text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UserControl_StyleCBItem.xaml 的互動邏輯
    /// </summary>
    public partial class UserControl_StyleCBItem : UserControl
    {
        /// <summary>
        /// Position of this item in ComboBox_Style; -1 until the constructor sets it.
        /// </summary>
        public int index=-1;
        public UserControl_StyleCBItem(int _index)
        {
            InitializeComponent();
            index = _index;
        }

        /// <summary>
        /// Works on every item of the combo, not just this one, so it can be called on any item
        /// with the index to highlight.
        /// </summary>
        public void SetSelectedItem(int _index)
        {
            for (int i = 0; i < MainData.main_window.ComboBox_Style.Items.Count; i++)
            {
                UserControl_StyleCBItem cb_item = MainData.main_window.ComboBox_Style.Items[i] as UserControl_StyleCBItem;
                

                string uri1 = cb_item.img.Source.ToString();
                // Replace removes every "_down" in the whole URI string, which restores the normal
                // image of each item.
                uri1 = uri1.Replace("_down", "");
                cb_item.img.Source = new BitmapImage(new Uri(uri1));

            }

            UserControl_StyleCBItem cb_item2 = MainData.main_window.ComboBox_Style.Items[_index] as UserControl_StyleCBItem;
            string uri2 = cb_item2.img.Source.ToString();
            // Drops the last four characters, taken to be ".png", and appends "_down.png"; for
            // example, ".../X.png" becomes ".../X_down.png".
            uri2= uri2.Substring(0, uri2.Length - 4) + "_down.png";
            cb_item2.img.Source = new BitmapImage(new Uri(uri2));
        }

        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // SelectedIndex is set before the images change, so the combo selection and the
            // highlighted image agree.
            MainData.main_window.ComboBox_Style.SelectedIndex = index;
            SetSelectedItem(index);

            MainData.main_window.ComboBox_Style.IsDropDownOpen = false;
        }

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            name.Foreground = this.TryFindResource("Cb_ToggleButton_graphic_default_t") as System.Windows.Media.SolidColorBrush;
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            name.Foreground = this.TryFindResource("Cb_forground_default") as System.Windows.Media.SolidColorBrush;
        }
    }
}
