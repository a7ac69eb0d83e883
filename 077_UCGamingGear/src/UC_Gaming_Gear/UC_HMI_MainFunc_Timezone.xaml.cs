/*
 * Lists every system time zone as a selectable country button and manages up to five chosen
 * time-zone cards in SP_TimeZoneItems, always inserted just before that panel's last child.
 * Btn_Add_Click or Show_SelectTimezoneView first sets i_SelectedIndex to a slot and opens the
 * picker grid. A country click in Btn_Item_Click then either rewrites the card at that slot or
 * creates a new one there. Show_DeleteView records a slot that Btn_Delete_Item_Click later
 * removes, after which every card is renumbered. Grid_Main.Height is switched between fixed sizes
 * to match whichever overlay is visible.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static UC_Gaming_Gear.DataCenter;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_HMI_MainFunc_TimeZone.xaml 的互動邏輯
    /// </summary>
    public partial class UC_HMI_MainFunc_TimeZone : System.Windows.Controls.UserControl
    {
        #region    External Variables Declaration
        /// <summary>
        /// Slot in SP_TimeZoneItems that the next country click fills: an existing card's index for
        /// an edit, or the index of the trailing non-card child for an add.
        /// </summary>
        private int i_SelectedIndex = 0;
        /// <summary>
        /// Slot recorded by Show_DeleteView for Btn_Delete_Item_Click to remove; it is set on both
        /// open and close.
        /// </summary>
        private int i_RecordDeleteIndex = 0;
        public bool isMainUIControl { get; set; }
        /// <summary>
        /// Every country button is kept here, so Search_Button_Click can re-add matches to the
        /// panel without rebuilding them.
        /// </summary>
        public List<Button> btns = new List<Button>();
        public UC_HMI_MainFunc_TimeZone()
        {
            this.InitializeComponent();
            // 遍歷所有時區
            ObservableCollection<TimeZoneInfo> timeZones = new ObservableCollection<TimeZoneInfo>(TimeZoneInfo.GetSystemTimeZones());
            // One button per system time zone, labelled with its DisplayName; the label is later
            // parsed for the city word and the UTC offset.
            for (int i = 0; i < timeZones.Count; i++)
            {
                Button btn = new System.Windows.Controls.Button();
                btn.Style = TryFindResource("Vision_Style_TimeZone_Country_Btn") as Style;
                btn.Click += Btn_Item_Click;
                btn.Content = timeZones[i].DisplayName;
                btns.Add(btn);
                Sp_TimeZoneItems.Children.Add(btn);
            }
        }

        #endregion

        #region- Btn & Other Event -

        private void Btn_Item_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // An existing card at the selected slot is edited in place; otherwise the slot holds
            // the trailing child and a new card is created there.
            if (SP_TimeZoneItems.Children[i_SelectedIndex] is UC_HMI_TimeZoneItem)
            {
                (SP_TimeZoneItems.Children[i_SelectedIndex] as UC_HMI_TimeZoneItem).DisplaySetting(i_SelectedIndex == 0, button.Content.ToString().Split(' ')[1], button.Content.ToString());
            }
            else
            {
                UC_HMI_TimeZoneItem timeZoneItem = new UC_HMI_TimeZoneItem();
                // Count == 1 means no card exists yet, so the first card gets the wider 110 left
                // margin and later ones 85.
                timeZoneItem.Margin = SP_TimeZoneItems.Children.Count == 1 ? new Thickness(110, 0, 0, 0) : new System.Windows.Thickness(85, 0, 0, 0);
                timeZoneItem.DisplaySetting(SP_TimeZoneItems.Children.Count == 1, button.Content.ToString().Split(' ')[1], button.Content.ToString());
                // The new card's index equals its insert position, just before the last child.
                // Example: with one card, Count is 2, so the card gets index 1.
                timeZoneItem.i_Index = SP_TimeZoneItems.Children.Count - 1;
                SP_TimeZoneItems.Children.Insert(SP_TimeZoneItems.Children.Count - 1, timeZoneItem);
            }
            Grid_TimeZone.Visibility = Visibility.Collapsed;
            Grid_Main.Height = 311;
            // Five cards plus the trailing child make Count 6, at which point adding is hidden;
            // Btn_Delete_Item_Click shows it again.
            if (SP_TimeZoneItems.Children.Count > 5)
            {
                Btn_Add.Visibility = Visibility.Collapsed;
            }
        }

        private void Btn_Expand_Click(object sender, RoutedEventArgs e)
        {
            if (Grid_Detail.Visibility == Visibility.Collapsed)
            {
                Grid_Detail.Visibility = Visibility.Visible;
                Grid_Main.Height = 311;
            }
            else
            {
                Grid_Detail.Visibility = Visibility.Collapsed;
                Grid_Main.Height = 92;
            }
            Grid_TimeZone.Visibility = Visibility.Collapsed;
        }

        private void Btn_Add_Click(object sender, RoutedEventArgs e)
        {
            // Both branches give Count - 1, pointing i_SelectedIndex at the trailing child so
            // Btn_Item_Click takes its create branch.
            if (SP_TimeZoneItems.Children.Count == 1)
            {
                i_SelectedIndex = 0;
            }
            else
            {
                i_SelectedIndex = SP_TimeZoneItems.Children.Count - 1;
            }
            // The add button toggles the picker: a second click closes it back to the detail
            // height.
            if (Grid_TimeZone.Visibility == Visibility.Visible)
            {
                Grid_TimeZone.Visibility = Visibility.Collapsed;
                Grid_Main.Height = 311;
            }
            else
            {
                Grid_TimeZone.Visibility = Visibility.Visible;
                Grid_Main.Height = 560;
                // Places the picker next to the target slot. Example: two cards give Count 3 and
                // index 2, so the left margin is 1230; slots 3 and 4 restart at smaller offsets.
                switch (i_SelectedIndex)
                {
                    case 0:
                        Grid_TimeZone.Margin = new Thickness(400, 0, 0, 0);
                        break;

                    case 1:
                        Grid_TimeZone.Margin = new Thickness(815, 0, 0, 0);
                        break;

                    case 2:
                        Grid_TimeZone.Margin = new Thickness(1230, 0, 0, 0);
                        break;

                    case 3:
                        Grid_TimeZone.Margin = new Thickness(485, 0, 0, 0);
                        break;

                    case 4:
                        Grid_TimeZone.Margin = new Thickness(900, 0, 0, 0);
                        break;
                }
            }
        }

        #endregion

        #region- Function -

        private void Grid_DeleteView_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Grid_DeleteView.Visibility = Visibility.Collapsed;
            Grid_Main.Height = 311;
        }

        #endregion

        #region- 區域設置 -

        public void Show_DeleteView(int index)
        {
            // Toggles the delete overlay; a second right-click closes it instead of moving it.
            if (Grid_DeleteView.Visibility == Visibility.Collapsed)
            {
                if (SP_TimeZoneItems.Children[index] is UC_HMI_TimeZoneItem)
                {
                    UC_HMI_TimeZoneItem timeZoneItem = SP_TimeZoneItems.Children[index] as UC_HMI_TimeZoneItem;
                    // Places the delete button under the card. Example: index 1 with margin 85
                    // gives a left offset of 85 + 400 = 485.
                    Btn_Delete_Item.Margin = new Thickness(timeZoneItem.Margin.Left + (400 * index), 2, 0, 0);
                    Grid_DeleteView.Visibility = Visibility.Visible;
                    Grid_TimeZone.Visibility = Visibility.Collapsed;
                    Grid_Main.Height = 383;
                }
            }
            else
            {
                Grid_DeleteView.Visibility = Visibility.Collapsed;
                Grid_TimeZone.Visibility = Visibility.Collapsed;
                Grid_Main.Height = 311;
            }
            i_RecordDeleteIndex = index;
        }
        public void Show_SelectTimezoneView(int index)
        {
            // Only real cards can be re-picked; any other index is ignored, and the picker
            // position and selected slot are left unchanged.
            if (SP_TimeZoneItems.Children[index] is UC_HMI_TimeZoneItem item)
            {
                switch (index)
                {
                    case 0: Grid_TimeZone.Margin = new Thickness(400, 0, 0, 0); break;
                    case 1: Grid_TimeZone.Margin = new Thickness(815, 0, 0, 0); break;
                    case 2: Grid_TimeZone.Margin = new Thickness(1230, 0, 0, 0); break;
                    case 3: Grid_TimeZone.Margin = new Thickness(485, 0, 0, 0); break;
                    case 4: Grid_TimeZone.Margin = new Thickness(900, 0, 0, 0); break;
                }
                Grid_TimeZone.Visibility = Visibility.Visible;
                Grid_Main.Height = 560;
                // Makes the next country click overwrite this card rather than add one.
                i_SelectedIndex = index;
            }
        }   
        #endregion

        #region -    Event    -
        private void Btn_Delete_Item_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception, such as a stale index, is swallowed; the finally block still
                // hides the overlay.
                SP_TimeZoneItems.Children.Remove(SP_TimeZoneItems.Children[i_RecordDeleteIndex]);
                if (Btn_Add.Visibility == Visibility.Collapsed)
                {
                    Btn_Add.Visibility = Visibility.Visible;
                }
                // Renumbers the cards to match their new positions and reapplies DisplaySetting,
                // so whichever card is now at index 0 gets first-card styling.
                for (int i = 0; i < SP_TimeZoneItems.Children.Count; i++)
                {
                    if (SP_TimeZoneItems.Children[i] is UC_HMI_TimeZoneItem item)
                    {
                        item.i_Index = i;
                        item.DisplaySetting(i == 0, item.tb_Country.Text, item.tb_FullName.Text);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                Grid_DeleteView.Visibility = Visibility.Collapsed;
            }
        }

        private void Search_Button_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilds the list from btns; an empty query restores every button.
            Sp_TimeZoneItems.Children.Clear();
            if (Text_Input.Text.Equals(string.Empty))
            {
                btns.ForEach(x =>
                {
                    Sp_TimeZoneItems.Children.Add(x);
                });
            }
            else
            {
                // Contains is an ordinal, case-sensitive substring match on the button label.
                List<Button> searchedBth = btns.Where(x => x.Content.ToString().Contains(Text_Input.Text)).ToList();
                if (searchedBth != null)
                {
                    searchedBth.ForEach(x => { Sp_TimeZoneItems.Children.Add(x); });
                }
            }
        }

        #endregion
    }
}
