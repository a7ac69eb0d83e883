/*
 * Code-behind for a slider with the same event wiring as UC_Slider_Style. Increase and decrease
 * clicks pass Value plus or minus one, and thumb drags pass Value, to FeedBack_CurValue, whose
 * body is empty. Only SetFeedBackValue, which stores OptionIndex and moves the slider, changes
 * state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using UC_Gaming_Gear.Properties;
namespace UC_Gaming_Gear
{
	public partial class UC_Slider_Style_Mouse : UserControl
	{
		public UC_Slider_Style_Mouse()
		{
			InitializeComponent();
		}
		private int OptionIndex = -1;
		public void Set_FeedBack_CurValue(int OptionIndex)
		{
			this.OptionIndex = OptionIndex;
		}
		private void FeedBack_CurValue(int CurValue)
		{

		}
		private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
		{
			FeedBack_CurValue(Convert.ToInt32(this._slider.Value + 1));
		}
		private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			FeedBack_CurValue(Convert.ToInt32(this._slider.Value));
		}
		public void SetFeedBackValue(int OptionIndex, int value)
		{
			this.OptionIndex = OptionIndex;
			_slider.Value = value;
		}
		private void PART_DecreaseRepeatButton_Click(object sender, RoutedEventArgs e)
		{
			FeedBack_CurValue(Convert.ToInt32(this._slider.Value - 1));
		}
	}
}
