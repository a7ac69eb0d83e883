/*
 * A drop-down built from a button and a list box. The button toggles the list's visibility, and
 * releasing the mouse on the list copies the selected item's text onto the button and hides the
 * list. Callers fill it with SetFunctionContain before choosing an entry with SetFunctionIndex,
 * because the index is read from the items that call set.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Dynamic
{
    public partial class UC_Combobox : UserControl
    {
        public UC_Combobox()
        {
            InitializeComponent();

            LB_FuntionType.MouseLeftButtonUp += LB_FuntionType_MouseLeftButtonUp;
        }

        private void LB_FuntionType_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ListBox _Item = sender as ListBox;

            // Releasing over the list with nothing selected leaves it open.
            if(_Item.SelectedItem != null)
            {
                Btn_Function.Content = _Item.SelectedItem.ToString();
                FuntionType_listbox.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void Btn_Function_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if(FuntionType_listbox.Visibility == System.Windows.Visibility.Visible)
            {
                FuntionType_listbox.Visibility = System.Windows.Visibility.Hidden;
                return;
            }

            // Only Visible and Hidden are toggled; a Collapsed list is left as it is.
            if (FuntionType_listbox.Visibility == System.Windows.Visibility.Hidden)
            {
                FuntionType_listbox.Visibility = System.Windows.Visibility.Visible;
                return;
            }
        }

        public void SetFunctionContain(List<string> List_Contain)
        {
            try
            {
                LB_FuntionType.ItemsSource = List_Contain;
            }
            catch { }
        }

        public void SetFunctionIndex(int index)
        {
            try
            {
                // Items is read first, so an out-of-range index throws before the button or
                // selection change, and the exception is swallowed.
                Btn_Function.Content = LB_FuntionType.Items[index].ToString();
                LB_FuntionType.SelectedIndex = index;
            }
            catch{ }
        }
    }
}
