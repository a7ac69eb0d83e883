/*
 * Shows one styled check box per entry of DataCenter.List_StoreData, and opens an entry's Url
 * through the Windows launcher when a link button is clicked. Each box gets its entry as
 * DataContext and its list index as Tag. The click handler reads an index back from the sending
 * button's Tag to choose the entry.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_Microsoft_APP.xaml
    /// </summary>
    public partial class UC_Microsoft_APP : UserControl
    {
        public UC_Microsoft_APP()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again each time the control re-enters the tree, so the boxes are
            // built only while the panel is empty; otherwise they would be added twice.
            if (Stack_StoreData_Content.Children.Count == 0)
            {
                GenerateUI();
            }
        }

        private void GenerateUI()
        {
            if (DataCenter.List_StoreData != null)
            {
                CheckBox CheckBox_item;
                for (int Index = 0; Index < DataCenter.List_StoreData.Count; Index++)
                {
                    CheckBox_item = new CheckBox();
                    // Characters other than letters, digits and underscores are replaced because an
                    // element Name cannot contain them.
                    CheckBox_item.Name = "Store_" + Regex.Replace(DataCenter.List_StoreData[Index].DisplayStr, @"[^\p{L}\p{Nd}_]", "_");
                    CheckBox_item.Style = this.TryFindResource("Style_CheckBox_MicrosoftApp_Item") as Style;
                    CheckBox_item.DataContext = DataCenter.List_StoreData[Index];
                    CheckBox_item.Tag = Index;
                    CheckBox_item.FocusVisualStyle = null;

                    Stack_StoreData_Content.Children.Add(CheckBox_item);
                }
            }
        }

        private async void Btn_Store_Link_Click(object sender, RoutedEventArgs e)
        {
            int SelectIndex = -1;
            // Convert.ToInt32 turns a null Tag into 0, not -1, so in that case the check below
            // passes and the first entry is opened.
            SelectIndex = Convert.ToInt32(((Button)sender).Tag);
            if (DataCenter.List_StoreData != null && SelectIndex > -1)
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri(DataCenter.List_StoreData[SelectIndex].Url));
            }
        }
    }
}
