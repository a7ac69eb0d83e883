/*
 * Renders one game entry inside a ComboBox drop-down and relays user actions on it. Clicking the
 * entry's grid selects the entry's own position in the owning ComboBox and closes the list. The
 * item's Selected and Unselected events swap the four text blocks between the main window's
 * highlighted and normal foreground brushes. Hovering the grid reveals a delete button, which is
 * hidden again when the pointer leaves the item. Pressing that button raises the handler passed to
 * the constructor with this control as sender, so the subscriber can read index.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;


namespace UC_Dynamic
{
    /// <summary>
    /// UC_IconComboBox.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_IconComboBox : UserControl
    {
        /// <summary>
        /// Delete callback supplied at construction; it stays null when none is given, which the
        /// click handler checks before invoking.
        /// </summary>
        EventHandler GameAllMatchDeleteEventHandler;
        ComboBox cb = null;
        UC_Game_Summary_MainWindow ThisMainWindow = null;
        /// <summary>
        /// Position this entry stands for in cb; -1 until the constructor assigns it, then written
        /// to SelectedIndex on click.
        /// </summary>
        public int index = -1;

        public UC_IconComboBox(UC_Game_Summary_MainWindow _MainWindow, ComboBox _cb, int _index, EventHandler _GameAllMatchDeleteEventHandler)
        {
            this.InitializeComponent();

            this.ThisMainWindow = _MainWindow;

            // The accessible name comes from the main window's resources; FindResource throws if
            // the key is absent, and a resource that is not a string yields null here.
            base.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, ThisMainWindow.FindResource("Str_GS_Games") as string);

            this.cb = _cb;
            this.index = _index;

            this.GameAllMatchDeleteEventHandler += _GameAllMatchDeleteEventHandler;
        }


        /// <summary>
        /// Grid 마우스 클릭 이벤트 핸들러
        /// </summary>
        /// <param name="sender">이벤트 발생 개체</param>
        /// <param name="e">이벤트 인수</param>
        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // ComboBox 항목 선택
            this.cb.SelectedIndex = this.index;
            // Closing the drop-down right after setting the index lets one click both pick the
            // entry and dismiss the list.
            this.cb.IsDropDownOpen = false;
        }


        /// <summary>
        /// ComboBoxItem 선택 이벤트 핸들러
        /// </summary>
        /// <param name="sender">이벤트 발생 개체</param>
        /// <param name="e">이벤트 인수</param>
        private void ComboBoxItem_Selected(object sender, RoutedEventArgs e)
        {
            // Each brush is looked up by key on the main window; a resource of another type
            // becomes null through the as cast.
            this.tb_GS_Game_Name.Foreground = ThisMainWindow.FindResource("tb_GS_Game_Name_Foreground_down") as SolidColorBrush;
            this.tb_GS_LastMatch_Time.Foreground = ThisMainWindow.FindResource("tb_GS_LastMatch_Time_Foreground_down") as SolidColorBrush;
            this.tb_GS_Match_Count.Foreground = ThisMainWindow.FindResource("tb_GS_Match_Count_Foreground_down") as SolidColorBrush;
            this.tb_GS_Label_Match.Foreground = ThisMainWindow.FindResource("tb_GS_Label_Match_Foreground_down") as SolidColorBrush;
        }


        private void ComboBoxItem_Unselected(object sender, RoutedEventArgs e)
        {
            tb_GS_Game_Name.Foreground = ThisMainWindow.FindResource("tb_GS_Game_Name_Foreground") as SolidColorBrush;
            tb_GS_LastMatch_Time.Foreground = ThisMainWindow.FindResource("tb_GS_LastMatch_Time_Foreground") as SolidColorBrush;
            tb_GS_Match_Count.Foreground = ThisMainWindow.FindResource("tb_GS_Match_Count_Foreground") as SolidColorBrush;
            tb_GS_Label_Match.Foreground = ThisMainWindow.FindResource("tb_GS_Label_Match_Foreground") as SolidColorBrush;
        }

        private void Cb_icon_item_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void Cb_icon_item_MouseLeave(object sender, MouseEventArgs e)
        {
            this.bt_GS_GameInfo_delete.Visibility = Visibility.Hidden;

        }

        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            // Shown when the pointer enters the grid and hidden only when it leaves the whole
            // item, in Cb_icon_item_MouseLeave.
            this.bt_GS_GameInfo_delete.Visibility = Visibility.Visible;

        }

        private void Bt_GS_GameInfo_delete_Click(object sender, RoutedEventArgs e)
        {
            if (this.GameAllMatchDeleteEventHandler != null)
            {
                this.GameAllMatchDeleteEventHandler(this, e);
            }
        }
    }
}
