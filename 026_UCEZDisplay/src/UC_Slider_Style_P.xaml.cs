/*
 * Implements the brightness slider for the panel held in DataCenter._UC_P13, mirroring the
 * Lightning slider. Stepping and dragging report each intermediate value through
 * SetButtonBrightnessShowValue. The final value goes to SetButtonBrightness when the thumb is
 * released or a value is pushed in through SetFeedBackValue. The final-value path runs only after
 * Set_FeedBack_CurValue has set OptionIndex to 0.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace UC_EZ_Display
{
    public partial class UC_Slider_Style_P : UserControl
	{
		public UC_Slider_Style_P()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Choosing an index other than 0 turns off committing values to _UC_P13 while leaving the
		/// live display updates working.
		/// </summary>
		public void Set_FeedBack_CurValue(int OptionIndex)
		{
			this.OptionIndex = OptionIndex;
		}

		private void FeedBack_CurValue(int CurValue)
		{
			if (this.OptionIndex == 0 && DataCenter._UC_P13 != null)
			{
				DataCenter._UC_P13.SetButtonBrightness(CurValue);
			}
		}

		private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
		{
			this._slider.Value += 1.0;
			// Shows the stepped value immediately without committing it as the brightness.
			DataCenter._UC_P13.SetButtonBrightnessShowValue(Convert.ToInt32(this._slider.Value));
		}

		private void PART_DecreaseRepeatButton_Click(object sender, RoutedEventArgs e)
		{
			this._slider.Value -= 1.0;
			DataCenter._UC_P13.SetButtonBrightnessShowValue(Convert.ToInt32(this._slider.Value));
		}

		private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			DataCenter._UC_P13.SetButtonBrightnessShowValue(Convert.ToInt32(this._slider.Value));
		}

		/// <summary>
		/// Used by the owner to load a value. Because it also commits when OptionIndex is 0,
		/// loading a value sends it straight back through SetButtonBrightness.
		/// </summary>
		public void SetFeedBackValue(int value)
		{
			this._slider.Value = (double)value;
			this.FeedBack_CurValue(Convert.ToInt32(this._slider.Value));
		}

		private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			this.FeedBack_CurValue(Convert.ToInt32(this._slider.Value));
		}

		/// <summary>
		/// -1 means committing is off until an index is set.
		/// </summary>
		private int OptionIndex = -1;
	}
}
