/*
 * Direction panel that records a pending direction code from radio buttons and builds a loading
 * spinner. The constructor prepares an endless storyboard rotating LCD_Loading, and initial()
 * checks Up, setting the code to 0.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_DYNAMIC_DASHBOARD
{
	public partial class UC_Panel_sDirectionSetting : UserControl
	{
		public bool bSave;

		private Storyboard story = new Storyboard();

		private int TempDirection;

		public UC_Panel_sDirectionSetting()
		{
			InitializeComponent();
			// Animating 0 to 3600 degrees over 20 seconds gives ten turns, or 180 degrees per
			// second, and RepeatBehavior.Forever restarts it without end.
			DoubleAnimation doubleAnimation = new DoubleAnimation(0.0, 3600.0, new Duration(TimeSpan.FromSeconds(20.0)));
			RotateTransform target = new RotateTransform();
			this.LCD_Loading.RenderTransform = target;
			Storyboard.SetTarget(doubleAnimation, this.LCD_Loading);
			Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("RenderTransform.Angle"));
			doubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
			this.story.Children.Add(doubleAnimation);
		}

		public void initial()
		{
			rdbDireUp.IsChecked = true;
		}

		private void RdbDireUp_Checked(object sender, RoutedEventArgs e)
		{
			TempDirection = 0;
		}

		private void RdbDireLeft_Checked(object sender, RoutedEventArgs e)
		{
			TempDirection = 1;
		}
	}
}
