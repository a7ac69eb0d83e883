/*
 * Builds one row of a match list and reports clicks on it. The constructor places the row at a top
 * margin of index times 100, fills in its title and picks a banded background from the main
 * window's resources by index parity. Clicking the grid raises the select handler, and clicking
 * the delete button raises the delete handler. Both pass this control as sender, so the subscriber
 * can read index and match_index. Checking the row's radio button applies the pressed background
 * and border, and unchecking restores the banded background and the normal border.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_MatchItem.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_MatchItem : UserControl
    {
        EventHandler MatchSelectEventHandler;
        EventHandler MatchDeleteEventHandler;
        UC_Game_Summary_MainWindow ThisMainWindow;
        public int index = -1;
        /// <summary>
        /// Only stored for the handlers, which receive this control as sender; index alone drives
        /// layout and banding.
        /// </summary>
        public int match_index = -1;

        public UC_MatchItem(UC_Game_Summary_MainWindow _MainWindow, int _index, string title, int _match_index, EventHandler _ClickEventHandler, EventHandler _MatchDeleteEventHandler)
        {
            this.InitializeComponent();
            this.ThisMainWindow = _MainWindow;

            // Rows are placed by margin alone, so index 3 gets a top margin of 300 and consecutive
            // rows sit 100 units apart.
            this.Margin = new Thickness(0, _index * 100, 0, 0);

            this.index = _index;
            this.match_index = _match_index;
            this.tb_GS_Match_Title.Text = title;

            // Even indexes take the brush keyed _odd and odd indexes the one keyed _even, so index
            // 0 uses _odd.
            if (_index % 2 == 0)
            {
                this.br_GS_MatchItem.Background = ThisMainWindow.FindResource("br_GS_MatchItem_border_background_brush_odd") as SolidColorBrush;
            }
            else
            {
                this.br_GS_MatchItem.Background = ThisMainWindow.FindResource("br_GS_MatchItem_border_background_brush_even") as SolidColorBrush;
            }
            this.MatchSelectEventHandler += _ClickEventHandler;
            this.MatchDeleteEventHandler += _MatchDeleteEventHandler;
        }


        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.MatchSelectEventHandler != null)
            {
                this.MatchSelectEventHandler(this, e);
            }
        }

        private void Bt_GS_Match_delete_Click(object sender, RoutedEventArgs e)
        {
            if (this.MatchDeleteEventHandler != null)
            {
                this.MatchDeleteEventHandler(this, e);
            }
        }

        private void Gr_GS_MatchItem_MouseEnter(object sender, MouseEventArgs e)
        {
            if (UC_Game_Summary_MainWindow.GameHighlightsVersion >= new Version("1.0.0.09"))
            {
                bt_GS_Match_delete.Visibility = Visibility.Visible;
            }
        }

        private void Gr_GS_MatchItem_MouseLeave(object sender, MouseEventArgs e)
        {
            bt_GS_Match_delete.Visibility = Visibility.Hidden;
        }


        private void Rb_GS_MatchItem_Checked(object sender, RoutedEventArgs e)
        {
            this.br_GS_MatchItem.Background = ThisMainWindow.FindResource("br_GS_MatchItem_border_background_brush_down") as SolidColorBrush;
            // The border uses a gradient brush here but a solid brush when unchecked; a key
            // holding another type makes the cast yield null.
            this.br_GS_MatchItem.BorderBrush = ThisMainWindow.FindResource("br_GS_MatchItem_border_brush_down") as LinearGradientBrush;
        }

        private void Rb_GS_MatchItem_Unchecked(object sender, RoutedEventArgs e)
        {

            // Repeats the constructor's parity rule so an unchecked row returns to its original
            // band colour.
            if (index % 2 == 0)
            {
                this.br_GS_MatchItem.Background = ThisMainWindow.FindResource("br_GS_MatchItem_border_background_brush_odd") as SolidColorBrush;
            }
            else
            {
                this.br_GS_MatchItem.Background = ThisMainWindow.FindResource("br_GS_MatchItem_border_background_brush_even") as SolidColorBrush;
            }
            this.br_GS_MatchItem.BorderBrush = ThisMainWindow.FindResource("br_GS_MatchItem_border_brush_nor") as SolidColorBrush;
        }
    }
}
