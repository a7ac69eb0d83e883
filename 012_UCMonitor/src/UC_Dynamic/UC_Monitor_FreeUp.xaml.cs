/*
 * Frees memory on request and briefly reports how many megabytes were released. A button click
 * sends the free-memory command through the client and parses the reply as a number. It then shows
 * a localised message that fades in over two seconds and is cleared when the animation completes.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
	public partial class UC_Monitor_FreeUp : UserControl
	{
		public UC_Monitor_FreeUp()
		{
			InitializeComponent();
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
            text_freeup.Text = "";
		}
		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
		}

		private void Button_Freeup_Click(object sender, RoutedEventArgs e)
		{
			byte[] data;
		    double sc;
            data = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_Common_Engine_FreeMemory);
            string sz = Encoding.UTF8.GetString(data);
            double freemb = (double.TryParse(Encoding.UTF8.GetString(data), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out sc)) ? sc : Convert.ToDouble(sz);
            this.Dispatcher.BeginInvoke(
				new Action(delegate ()
				{
                    // The "0" format rounds the amount to whole megabytes.
                    text_freeup.Text = (this.TryFindResource("T_BM_FreeUp") as string) + " " + freemb.ToString("0", DataCenter.TheCulture) + " MB";
                    Storyboard storyboard = new Storyboard();
                    DoubleAnimation doubleAnimation = new DoubleAnimation();
                    doubleAnimation.To = new double?(1.0);
                    doubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(2.0));
                    // Stop returns Opacity to its base value once the two seconds end, and
                    // Storyboard_Completed then blanks the text.
                    doubleAnimation.FillBehavior = FillBehavior.Stop;
                    doubleAnimation.SetValue(Storyboard.TargetProperty, text_freeup);
                    doubleAnimation.SetValue(Storyboard.TargetPropertyProperty, new PropertyPath("(TextBlock.Opacity)", new object[0]));
                    storyboard.Children.Add(doubleAnimation);
                    storyboard.Duration = doubleAnimation.Duration;
                    storyboard.Completed += Storyboard_Completed;
                    storyboard.Begin();
                }));
        }

        private void Storyboard_Completed(object sender, System.EventArgs e)
        {
            text_freeup.Text = "";
        }
    }
}
