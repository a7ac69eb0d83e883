/*
 * Shows an info panel with two GIF animations drawn onto canvases and closes it through a back
 * button. The constructor sets up both players the same way: it stops the existing parser, clears
 * and clears the background of its canvas, replaces it with a fresh parser loaded with the GIF,
 * sizes the canvas to 256 by 64 and starts it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Interaction logic for UC_Panel_LuckyInfo.xaml
    /// </summary>
    public partial class UC_Panel_LuckyInfo : UserControl
    {
        /// <summary>
        /// Player for GameSleep.gif on Canvas_CGIFParse60; the constructor replaces this instance
        /// with a new one.
        /// </summary>
        CGIFParse _CGIFParse60 = new CGIFParse();
        /// <summary>
        /// Player for GameOn.gif on Canvas_CGIFParse61, set up the same way.
        /// </summary>
        CGIFParse _CGIFParse61 = new CGIFParse();
        string GameOn = "pack://application:,,,/UC_Mystic Light;Component/Images/OLED/GIF/GameOn.gif";
        string GameSleep = "pack://application:,,,/UC_Mystic Light;Component/Images/OLED/GIF/GameSleep.gif";
        public UC_Panel_LuckyInfo()
        {
            InitializeComponent();

            _CGIFParse60.Stop();
            // Empties the canvas before the new animation is attached to it.
            Canvas_CGIFParse60.Children.Clear();
            Canvas_CGIFParse60.Background = System.Windows.Media.Brushes.Transparent;
            _CGIFParse60 = new CGIFParse();
            _CGIFParse60.SetGIFAnimation(GameSleep, Canvas_CGIFParse60, false, true, 10);
            Canvas_CGIFParse60.Width = 256;
            Canvas_CGIFParse60.Height = 64;
            _CGIFParse60.Start();

            _CGIFParse61.Stop();
            Canvas_CGIFParse61.Children.Clear();
            Canvas_CGIFParse61.Background = System.Windows.Media.Brushes.Transparent;
            _CGIFParse61 = new CGIFParse();
            _CGIFParse61.SetGIFAnimation(GameOn, Canvas_CGIFParse61, false, true, 10);
            Canvas_CGIFParse61.Width = 256;
            Canvas_CGIFParse61.Height = 64;
            _CGIFParse61.Start();
        }

        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            // Closing goes through the shared Panel_VGA_OLED instance held by MainData.
            MainData.Panel_VGA_OLED.Info_Close();
        }
    }
}
