/*
 * Plays one of two storyboards from the control's resources according to the shared fan mode in
 * DataCenter.AI_Cooling, and stops the other one. The storyboards are looked up once in the
 * constructor, so StartStoryboard has to be called again each time the fan mode changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RENNEZO_Cooling
{
    /// <summary>
    /// UC_GifImage.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GifImage : UserControl
    {
        Storyboard storyboard_performance = new Storyboard();
        Storyboard storyboard_silent = new Storyboard();
        public UC_GifImage()
        {
            this.InitializeComponent();

            storyboard_performance = this.TryFindResource("performance") as Storyboard;
            storyboard_silent = this.TryFindResource("silent") as Storyboard;
        }

        public void StartStoryboard()
        {
            // Mode 0 and mode 1 each run one storyboard; any other value stops both.
            switch (DataCenter.AI_Cooling.FanMode)
            {
                case 0:
                    this.storyboard_performance.Begin();
                    this.storyboard_silent.Stop();
                    break;
                case 1:
                    this.storyboard_silent.Begin();
                    this.storyboard_performance.Stop();
                    break;
                default:
                    this.storyboard_performance.Stop();
                    this.storyboard_silent.Stop();
                    break;
            }
        }
    }
}
