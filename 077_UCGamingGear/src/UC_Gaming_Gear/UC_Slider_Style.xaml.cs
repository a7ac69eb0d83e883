/*
 * Code-behind for a slider whose button clicks and thumb drags send the resulting value to
 * Class_Headset_GH5070. OptionIndex selects which headset setting receives it and must first be
 * set through SetFeedBackValue or Set_FeedBack_CurValue; with the default -1 no case matches and
 * nothing is sent. SetFeedBackValue only moves the slider and sends nothing itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using UC_Gaming_Gear.Properties;
namespace UC_Gaming_Gear
{
	public partial class UC_Slider_Style : UserControl
	{
		public UC_Slider_Style()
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
			// Negative values are raised to 0, so a decrease click at 0 sends 0.
			if (CurValue <= 0)
			{
				CurValue = 0;
			}
			switch (OptionIndex)
			{
				// Cases 0 to 2 and 3 to 5 call the volume and microphone methods with a second
				// argument of -1, 0 or 1.
				case 0:
					Class_Headset_GH5070.SLIDER_Volume_ValueChanged(CurValue, -1);
					break;
				case 1:
					Class_Headset_GH5070.SLIDER_Volume_ValueChanged(CurValue, 0);
					break;
				case 2:
					Class_Headset_GH5070.SLIDER_Volume_ValueChanged(CurValue, 1);
					break;
				case 3:
					Class_Headset_GH5070.SLIDER_Volume_ValueChanged_Mic(CurValue, -1);
					break;
				case 4:
					Class_Headset_GH5070.AA_SLIDER_Volume_ValueChanged_Mic(CurValue, 0);
					break;
				case 5:
					Class_Headset_GH5070.AA_SLIDER_Volume_ValueChanged_Mic(CurValue, 1);
					break;
				case 6:
					Class_Headset_GH5070.setBrilliantLevel(Convert.ToUInt16(CurValue));
					break;
				case 7:
					Class_Headset_GH5070.setDynamicBass(Convert.ToUInt16(CurValue));
					break;
				case 8:
					// Slider steps map to 100 plus 50 per step, e.g. 4 becomes 300.
					// Convert.ToUInt16 throws OverflowException for results above 65535.
					Class_Headset_GH5070.setCutOffFrequency(Convert.ToUInt16(CurValue * 50 + 100));
					break;
				case 9:
					Class_Headset_GH5070.setSmartVolume(Convert.ToUInt16(CurValue));
					break;
				case 10:
					Class_Headset_GH5070.setVoiceClarity(Convert.ToUInt16(CurValue));
					break;
				case 11:
					Class_Headset_GH5070.setNoise(Convert.ToUInt16(CurValue));
					break;
			}
		}
		private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
		{
			// Sends Value plus one. Only the lower bound of 0 is applied, in FeedBack_CurValue.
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
