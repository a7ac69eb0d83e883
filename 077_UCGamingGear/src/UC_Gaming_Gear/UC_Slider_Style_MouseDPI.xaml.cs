/*
 * Code-behind for a DPI slider paired with a text box that shows the value in DPI, 100 per slider
 * step. Button clicks and thumb drags pass a step count to FeedBack_CurValue. It clamps that count
 * to the range for the mouse model in DataCenter._MainWindow.MouseType and writes it, times 100,
 * to TextBox_DPI. Typed input goes the other way: key, text, clipboard and right-button handlers
 * keep the box to digits, and on losing focus the text is clamped, rounded down and stored in the
 * slider. Border_Caret acts as a custom caret that follows the text box caret while the box has
 * focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.IO.Compression;
using System.Text.RegularExpressions;

namespace UC_Gaming_Gear
{
	public partial class UC_Slider_Style_MouseDPI : UserControl
	{
		/// <summary>
		/// Set on Shift down and cleared on Shift up. While it is set, PreviewKeyDown rejects every
		/// key, so Shift plus a digit key cannot type a symbol.
		/// </summary>
		private bool bPressShift;
		private Rect Rect_Caret;
		private Point Point_Caret;
		/// <summary>
		/// True between GotFocus and LostFocus. ChangeCaretPos makes Border_Caret visible only
		/// while it is set.
		/// </summary>
		private bool GetTextBoxFocus;
		public UC_Slider_Style_MouseDPI()
		{
			InitializeComponent();
			// Alphanumeric conversion with the input method disabled, so typed characters arrive
			// as plain keys for the filters below.
			System.Windows.Input.InputMethod.SetPreferredImeConversionMode(TextBox_DPI, ImeConversionModeValues.Alphanumeric);
			System.Windows.Input.InputMethod.SetIsInputMethodEnabled(TextBox_DPI, false);
		}
		private int OptionIndex = -1;
		public void Set_FeedBack_CurValue(int OptionIndex)
		{
			this.OptionIndex = OptionIndex;
		}
		private void FeedBack_CurValue(int CurValue)
		{
			// Models without a case here, such as GM08, keep the value unchanged. Example: GM30
			// with a step of 1 is raised to 2, and the box shows 200.
			switch (DataCenter._MainWindow.MouseType)
			{
				case MainWindow.EnumMouseType.GM11:
					if (CurValue < 1)
					{
						CurValue = 1;
					}
					if (CurValue > 50)
					{
						CurValue = 50;
					}
					break;
				case MainWindow.EnumMouseType.GM20:
					if (CurValue < 1)
					{
						CurValue = 1;
					}
					if (CurValue > 240)
					{
						CurValue = 240;
					}
					break;
				case MainWindow.EnumMouseType.GM30:
					if (CurValue < 2)
					{
						CurValue = 2;
					}
					if (CurValue > 62)
					{
						CurValue = 62;
					}
					break;
				case MainWindow.EnumMouseType.GM50:
					if (CurValue < 1)
					{
						CurValue = 1;
					}
					if (CurValue > 72)
					{
						CurValue = 72;
					}
					break;
				case MainWindow.EnumMouseType.GM60:
					if (CurValue < 1)
					{
						CurValue = 1;
					}
					if (CurValue > 108)
					{
						CurValue = 108;
					}
					break;
				case MainWindow.EnumMouseType.GM70_ND:
				case MainWindow.EnumMouseType.GM70_TI:
				case MainWindow.EnumMouseType.GM70_NDWL:
				case MainWindow.EnumMouseType.GM70_TIWL:
					if (CurValue < 1)
					{
						CurValue = 1;
					}
					if (CurValue > 180)
					{
						CurValue = 180;
					}
					break;
				case MainWindow.EnumMouseType.GM20Elite:
					if (CurValue < 2)
					{
						CurValue = 2;
					}
					if (CurValue > 64)
					{
						CurValue = 64;
					}
					break;
			}
			// Only the text changes; _slider.Value is left as it is.
			TextBox_DPI.Text = (CurValue * 100).ToString();
		}
		private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
		{
			// GM08 moves two steps per click, and only while Value is below 42, so from even
			// values the highest reached is 42. Other models step by one and rely on the clamp.
			if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM08)
			{
				if (_slider.Value < 42)
				{
					FeedBack_CurValue(Convert.ToInt32(this._slider.Value + 2));
				}
			}
			else
			{
				FeedBack_CurValue(Convert.ToInt32(this._slider.Value + 1));
			}
		}
		private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			FeedBack_CurValue(Convert.ToInt32(this._slider.Value));
		}
		public void SetFeedBackValue(int OptionIndex, int value)
		{
			this.OptionIndex = OptionIndex;
			_slider.Value = value;
			TextBox_DPI.Text = (value * 100).ToString();
		}
		private void PART_DecreaseRepeatButton_Click(object sender, RoutedEventArgs e)
		{
			if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM08)
			{
				// Mirrors the GM08 increase: two steps down only while Value is above 2, so from
				// even values the lowest is 2, matching the 200 minimum applied on LostFocus.
				if (this._slider.Value > 2)
				{
					FeedBack_CurValue(Convert.ToInt32(this._slider.Value - 2));
				}
			}
			else
			{
				FeedBack_CurValue(Convert.ToInt32(this._slider.Value - 1));
			}
		}
		private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.LeftShift ||
							   e.Key == Key.RightShift)
			{
				bPressShift = true;
			}

			// Allowed keys pass with Handled left false: top-row and numpad digits, numpad keys
			// processed by an input method, Backspace, Delete, Left and Right. Any other key, and
			// any key while Shift is held, is marked handled and goes no further.
			if (bPressShift == false && ((e.Key >= Key.D0 && e.Key <= Key.D9) ||
							   (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) ||
							   (e.ImeProcessedKey >= Key.NumPad0 && e.ImeProcessedKey <= Key.NumPad9) ||
							   e.Key == Key.Back ||
							   e.Key == Key.Delete ||
							   e.Key == Key.Left ||
							   e.Key == Key.Right))
			{

			}
			else
			{
				e.Handled = true;
			}
		}
		private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// Rejects any composed text that contains a non-digit, catching characters that the
			// key filter lets through.
			e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
		}
		private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.LeftShift ||
							   e.Key == Key.RightShift)
			{
				bPressShift = false;
				return;
			}
		}
		/// <summary>
		/// Copy, cut and paste are blocked, so text can only arrive through the filtered keys.
		/// </summary>
		private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Command == ApplicationCommands.Paste ||
				e.Command == ApplicationCommands.Copy ||
				e.Command == ApplicationCommands.Cut)
			{
				e.Handled = true;
			}
		}
		private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Marks the right-button release handled so that it goes no further.
			e.Handled = true;
		}
		private void TextBox_DPI_KeyUp(object sender, KeyEventArgs e)
		{
		}
		private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
		{
			// Each caret or selection move repositions Border_Caret.
			ChangeCaretPos(sender as System.Windows.Controls.TextBox);
		}
		private void TextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			try
			{
				GetTextBoxFocus = false;
				Border_Caret.Visibility = Visibility.Hidden;

				// An empty box is treated as 100.
				if ((sender as TextBox).Text == "")
				{
					(sender as TextBox).Text = "100";
				}
				int _valueBuffer;
				// If parsing fails, e.g. digits beyond the int range, the block is skipped and the
				// text stays as typed.
				if (int.TryParse((sender as TextBox).Text, out _valueBuffer))
				{
					(sender as TextBox).Text = _valueBuffer.ToString();
					// Negative values are made positive before clamping.
					if (_valueBuffer < 0)
						_valueBuffer = _valueBuffer * (-1);

					// Upper limits here equal the FeedBack_CurValue step limits times 100.
					switch (DataCenter._MainWindow.MouseType)
					{
						case MainWindow.EnumMouseType.GM11:
							if (_valueBuffer > 5000)
							{
								_valueBuffer = 5000;
								(sender as TextBox).Text = "5000";
							}
							break;
						case MainWindow.EnumMouseType.GM60:
							if (_valueBuffer > 10800)
							{
								_valueBuffer = 10800;
								(sender as TextBox).Text = "10800";
							}
							break;
						case MainWindow.EnumMouseType.GM70_ND:
						case MainWindow.EnumMouseType.GM70_TI:
						case MainWindow.EnumMouseType.GM70_NDWL:
						case MainWindow.EnumMouseType.GM70_TIWL:
							if (_valueBuffer > 18000)
							{
								_valueBuffer = 18000;
								(sender as TextBox).Text = "18000";
							}
							break;
						case MainWindow.EnumMouseType.GM50:
							if (_valueBuffer > 7200)
							{
								_valueBuffer = 7200;
								(sender as TextBox).Text = "7200";
							}
							break;
						case MainWindow.EnumMouseType.GM20:
							if (_valueBuffer > 24000)
							{
								_valueBuffer = 24000;
								(sender as TextBox).Text = "24000";
							}
							break;
						case MainWindow.EnumMouseType.GM20Elite:
							if (_valueBuffer > 6400)
							{
								_valueBuffer = 6400;
								(sender as TextBox).Text = "6400";
							}
							break;
						case MainWindow.EnumMouseType.GM30:
							if (_valueBuffer > 6200)
							{
								_valueBuffer = 6200;
								(sender as TextBox).Text = "6200";
							}
							break;
					}

					// GM08 and DM07 round down to a multiple of 200 with a minimum of 200 and have
					// no upper limit in the switch above. Other models round down to a multiple of
					// 100 with a minimum of 100. Examples: 250 on GM08 becomes 200; 12345 on GM60
					// is capped to 10800 and kept.
					if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM08 ||
						DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.DM07)
					{
						_valueBuffer = _valueBuffer - (_valueBuffer % 200);
						if (_valueBuffer < 200)
						{
							_valueBuffer = 200;
							(sender as TextBox).Text = "200";
						}
					}
					else
					{
						_valueBuffer = _valueBuffer - (_valueBuffer % 100);
						if (_valueBuffer < 100)
						{
							_valueBuffer = 100;
							(sender as TextBox).Text = "100";
						}
					}

					// Integer division gives the step count, e.g. 10800 becomes 108. The text is
					// then rebuilt from _slider.Value, so any coercion the slider applies to its
					// own range shows in the box.
					_slider.Value = _valueBuffer / 100;
					TextBox_DPI.Text = (_slider.Value * 100).ToString();
				}
			}
			catch (Exception ex)
			{
				(sender as TextBox).Text = "100";
				// On an exception the box is reset to 100 and the message is logged. The slider
				// keeps its previous value.
				DataCenter._MainWindow.WriteLog("DPI Slider Textbox Error" + ex.Message);
			}
		}
		private void TextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			GetTextBoxFocus = true;
		}
		private void ChangeCaretPos(System.Windows.Controls.TextBox TextBoxBuffer)
		{
			Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
			// Infinite coordinates, as in Rect.Empty when no layout is available, leave the custom
			// caret unchanged.
			if (double.IsInfinity(Rect_Caret.X) || double.IsInfinity(Rect_Caret.Y))
				return;
			// Made visible only while the box has focus. Otherwise it is still moved but stays
			// hidden.
			if (GetTextBoxFocus == true && Border_Caret.Visibility != Visibility.Visible)
			{
				Border_Caret.Visibility = Visibility.Visible;
			}
			// Sized 8 less than the caret rectangle's height and placed 4 below its top. Its left
			// margin is the caret X plus a fixed 600.
			Border_Caret.Height = Rect_Caret.Height - 8;
			Border_Caret.Margin = new Thickness(Rect_Caret.X + 600, Rect_Caret.Y + 4, 0, 0);
		}
	}
}
