/*
 * Code-behind for a WPF user control that shows an info panel while the pointer is over a button
 * and forwards Cancel and Save clicks to the main window as named queries. It also opens the
 * description button's text as a URI and sizes the info grid and a text block's top margin from
 * their measured heights.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Windows.System;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_GameCenter_GameLight.xaml 的互動邏輯
    /// </summary>
    public partial class FENRAVIKRouter_GameCenter_GameLight : UserControl
    {
        /// <summary>
        /// Set by the constructor; the Cancel and Save handlers call through it.
        /// </summary>
        public NorraNor_MainWindow MainWindow;

        public FENRAVIKRouter_GameCenter_GameLight(NorraNor_MainWindow _MainWindow)
        {
            this.MainWindow = _MainWindow;
            InitializeComponent();
        }

        private void Bt_PELRAVELRouter_MainPage_Content_GameLight_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            this.gr_PELRAVELRoute_MainPage_Content_GameLight_Info.Visibility = Visibility.Visible;
        }

        private void Bt_PELRAVELRouter_MainPage_Content_GameLight_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            this.gr_PELRAVELRoute_MainPage_Content_GameLight_Info.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The button's name is passed as the query key, and Save uses the same pattern.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_GameLight_Cancel_Click(object sender, RoutedEventArgs e)
        { this.MainWindow.API_Query_Loading("Bt_PELRAVELRouter_MainPage_Content_GameLight_Cancel"); }

        private void Bt_PELRAVELRouter_MainPage_Content_GameLight_Save_Click(object sender, RoutedEventArgs e)
        { this.MainWindow.API_Query_Loading("Bt_PELRAVELRouter_MainPage_Content_GameLight_Save"); }

        /// <summary>
        /// The button's Content text is used as the URI; any exception from building or launching
        /// it is swallowed, so nothing is shown to the user.
        /// </summary>
        private async void Bt_PELRAVELRouter_MainPage_Content_GameLight_Description_Click(object sender, RoutedEventArgs e)
        {
            try
            { await Launcher.LaunchUriAsync(new Uri(this.bt_PELRAVELRouter_MainPage_Content_GameLight_Description.Content.ToString())); }
            catch { }
        }

        /// <summary>
        /// Buckets the text height into a grid height: for example, 230 gives 320 and 150 gives
        /// 260. Heights of exactly 200, exactly 120, or 0 match no branch, so the grid keeps its
        /// previous height.
        /// </summary>
        private void tb_PELRAVELRoute_MainPage_Content_GameLight_Info_sizechange(object sender, SizeChangedEventArgs e)
        {
            if (sender != null)
            {
                var textBlock = sender as TextBlock;
                if (textBlock.ActualHeight >= 250)
                { this.gr_PELRAVELRoute_MainPage_Content_GameLight_Info.Height = 350; }
                else if (textBlock.ActualHeight > 200 && textBlock.ActualHeight < 250)
                { this.gr_PELRAVELRoute_MainPage_Content_GameLight_Info.Height = 320; }
                else if (textBlock.ActualHeight > 120 && textBlock.ActualHeight < 200)
                { this.gr_PELRAVELRoute_MainPage_Content_GameLight_Info.Height = 260; }
                else if (textBlock.ActualHeight > 0 && textBlock.ActualHeight < 120)
                { this.gr_PELRAVELRoute_MainPage_Content_GameLight_Info.Height = 200; }
            }
        }

        /// <summary>
        /// The left margin stays at 349 while the top margin shrinks as the text grows: 100 gives a
        /// top of 9, and 50 gives 29. A height of 0 leaves the margin unchanged.
        /// </summary>
        private void tb_Margin_modifhy_SizeChange(object sender, SizeChangedEventArgs e)
        {
            if (sender != null)
            {
                var textBlock = sender as TextBlock;
                if (textBlock.ActualHeight >= 120)
                { textBlock.Margin = new Thickness(349, 0, 0, 0); }
                else if (textBlock.ActualHeight >= 80 && textBlock.ActualHeight < 120)
                { textBlock.Margin = new Thickness(349, 9, 0, 0); }
                else if (textBlock.ActualHeight > 0 && textBlock.ActualHeight < 80)
                { textBlock.Margin = new Thickness(349, 29, 0, 0); }
            }
        }
    }
}
