/*
 * A tile whose video serves as a still preview. When the video opens it is muted, moved to one
 * second, played and then paused at background dispatcher priority, so that frame stays on screen.
 * If it plays to the end, it rewinds and loops.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace UC_EZ_Display
{
    /// <summary>
    /// UC_WallpaperBtn_H.xaml 的互動邏輯
    /// </summary>
    public partial class UC_WallpaperBtn_H : UserControl
    {
		public UC_WallpaperBtn_H()
        {
            InitializeComponent();
        }

		/// <summary>
		/// 撥放影片結束，迴圈撥放。
		/// </summary>
		private void _Media_MediaEnded(object sender, RoutedEventArgs e)
        {
			if(_Media.Source == null)
			{ return; }

			_Media.Position = TimeSpan.Zero;
            _Media.Play();
        }

		/// <summary>
		/// 於背景類MediaOpen
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _Media_MediaOpened(object sender, RoutedEventArgs e)
		{
			if(_Media.Source == null)
			{ return; }

			_Media.IsMuted = true;
		    _Media.Volume = 0;
		    _Media.Position = TimeSpan.FromSeconds(1);
		    _Media.Play();
		    this.Dispatcher.BeginInvoke(new Action(() => _Media.Pause()), DispatcherPriority.Background);
		}
	}
}
