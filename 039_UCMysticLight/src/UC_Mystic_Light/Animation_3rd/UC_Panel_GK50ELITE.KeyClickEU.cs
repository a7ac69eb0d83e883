/*
 * Toggles the lighting colour of one key on the EU keyboard layout when the user left-clicks that
 * key's shape on the panel. The handler maps the clicked Path's name to a fixed key index and
 * stores it in the shared static Class_GK50ELITE.GK50LP_EU_Number_Checked. It then uses that index
 * to read and write the key's row in the two-dimensional GK50LP_EU table and to restyle the
 * matching shape in GK50_RadioButtonList_EU. A key whose red, green and blue columns are all zero
 * is painted with the colour currently chosen in the main window's palette; any other key is
 * cleared back to black. Because the index, the table and the shape list are static and shared,
 * the switch numbering, the table rows and the list order have to agree.
 */
using System.IO;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CS_CommonAPI;
using UC_Mystic_Light.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK50ELITE.xaml 的交互逻辑
    /// </summary>
    public partial class UC_Panel_GK50ELITE : UserControl
    {

		/// <summary>
		/// Handles a mouse press on a key shape and flips the key between unlit and lit with the
		/// current palette colour. Nothing is read or written unless the left button has just gone
		/// down, so other buttons leave the selected index, the table and the shapes unchanged.
		/// </summary>
		private void GK50Elite_MouseDown_EU(object sender, MouseButtonEventArgs e)
		{
			// Both the changed button and its state are tested, so a press of another button, even
			// while the left one is held, does not trigger the toggle.
			if (e.ChangedButton == System.Windows.Input.MouseButton.Left && e.ButtonState == System.Windows.Input.MouseButtonState.Pressed)
			{
				// The handler must be attached to System.Windows.Shapes.Path elements. For any
				// other sender the as-cast yields null and reading Name throws a
				// NullReferenceException. The element's Name is the only thing used to identify
				// the key.
				string RB_Name = (sender as System.Windows.Shapes.Path).Name;

				// Translates the shape name into the key's row number, from 0 to 104. Comparing
				// against nameof of the named fields keeps the labels in step if a field is
				// renamed. A name that matches no case leaves GK50LP_EU_Number_Checked at whatever
				// an earlier click set, so the toggle below then applies to that earlier key.
				switch (RB_Name)
				{
					// Indices 0 to 12 cover Escape and F1 through F12 in left-to-right order. For
					// example, a click on RadioButton_EU_F5 stores 5.
					case nameof(RadioButton_EU_Escape):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 0;
						}
						break;
					case nameof(RadioButton_EU_F1):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 1;
						}
						break;
					case nameof(RadioButton_EU_F2):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 2;
						}
						break;
					case nameof(RadioButton_EU_F3):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 3;
						}
						break;
					case nameof(RadioButton_EU_F4):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 4;
						}
						break;
					case nameof(RadioButton_EU_F5):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 5;
						}
						break;
					case nameof(RadioButton_EU_F6):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 6;
						}
						break;
					case nameof(RadioButton_EU_F7):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 7;
						}
						break;
					case nameof(RadioButton_EU_F8):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 8;
						}
						break;
					case nameof(RadioButton_EU_F9):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 9;
						}
						break;
					case nameof(RadioButton_EU_F10):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 10;
						}
						break;
					case nameof(RadioButton_EU_F11):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 11;
						}
						break;
					case nameof(RadioButton_EU_F12):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 12;
						}
						break;
					// Indices 13 to 21 cover the Print Screen, Scroll Lock and Pause group, then
					// the Insert, Home and Page Up keys, then the Delete, End and Page Down keys.
					case nameof(RadioButton_EU_PrintScreen):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 13;
						}
						break;
					case nameof(RadioButton_EU_ScrollLock):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 14;
						}
						break;
					case nameof(RadioButton_EU_PauseBreak):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 15;
						}
						break;
					case nameof(RadioButton_EU_Insert):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 16;
						}
						break;
					case nameof(RadioButton_EU_Home):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 17;
						}
						break;
					case nameof(RadioButton_EU_PageUp):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 18;
						}
						break;
					case nameof(RadioButton_EU_Delete):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 19;
						}
						break;
					case nameof(RadioButton_EU_End):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 20;
						}
						break;
					case nameof(RadioButton_EU_PageDown):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 21;
						}
						break;
					// The four arrow keys take 22 to 25 in the order up, left, down, right.
					case nameof(RadioButton_EU_UpArrow):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 22;
						}
						break;
					case nameof(RadioButton_EU_LeftArrow):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 23;
						}
						break;
					case nameof(RadioButton_EU_DownArrow):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 24;
						}
						break;
					case nameof(RadioButton_EU_RightArrow):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 25;
						}
						break;
					// The numeric keypad occupies 26 to 42, listed row by row from Num Lock down
					// to the keypad comma and keypad Enter.
					case nameof(RadioButton_EU_NumLock):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 26;
						}
						break;
					case nameof(RadioButton_EU_KeypadSlash):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 27;
						}
						break;
					case nameof(RadioButton_EU_KeypadAsterisk):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 28;
						}
						break;
					case nameof(RadioButton_EU_KeypadMinus):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 29;
						}
						break;
					case nameof(RadioButton_EU_Keypad7):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 30;
						}
						break;
					case nameof(RadioButton_EU_Keypad8):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 31;
						}
						break;
					case nameof(RadioButton_EU_Keypad9):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 32;
						}
						break;
					case nameof(RadioButton_EU_KeypadPlus):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 33;
						}
						break;
					case nameof(RadioButton_EU_Keypad4):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 34;
						}
						break;
					case nameof(RadioButton_EU_Keypad5):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 35;
						}
						break;
					case nameof(RadioButton_EU_Keypad6):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 36;
						}
						break;
					case nameof(RadioButton_EU_Keypad1):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 37;
						}
						break;
					case nameof(RadioButton_EU_Keypad2):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 38;
						}
						break;
					case nameof(RadioButton_EU_Keypad3):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 39;
						}
						break;
					case nameof(RadioButton_EU_Keypad0):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 40;
						}
						break;
					case nameof(RadioButton_EU_KeypadComma):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 41;
						}
						break;
					case nameof(RadioButton_EU_KeypadEnter):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 42;
						}
						break;
					// The main typing block starts at 43 with the grave/tilde key and runs row by
					// row. The number row ends with Backspace at 56.
					case nameof(RadioButton_EU_GraveAccentAndTilde):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 43;
						}
						break;
					case nameof(RadioButton_EU_1):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 44;
						}
						break;
					case nameof(RadioButton_EU_2):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 45;
						}
						break;
					case nameof(RadioButton_EU_3):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 46;
						}
						break;
					case nameof(RadioButton_EU_4):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 47;
						}
						break;
					case nameof(RadioButton_EU_5):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 48;
						}
						break;
					case nameof(RadioButton_EU_6):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 49;
						}
						break;
					case nameof(RadioButton_EU_7):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 50;
						}
						break;
					case nameof(RadioButton_EU_8):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 51;
						}
						break;
					case nameof(RadioButton_EU_9):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 52;
						}
						break;
					case nameof(RadioButton_EU_0):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 53;
						}
						break;
					case nameof(RadioButton_EU_MinusAndUnderscore):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 54;
						}
						break;
					case nameof(RadioButton_EU_EqualsAndPlus):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 55;
						}
						break;
					case nameof(RadioButton_EU_Backspace):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 56;
						}
						break;
					// Tab row: Tab is 57, Q through P are 58 to 67, and the two bracket keys are
					// 68 and 69.
					case nameof(RadioButton_EU_Tab):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 57;
						}
						break;
					case nameof(RadioButton_EU_Q):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 58;
						}
						break;
					case nameof(RadioButton_EU_W):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 59;
						}
						break;
					case nameof(RadioButton_EU_E):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 60;
						}
						break;
					case nameof(RadioButton_EU_R):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 61;
						}
						break;
					case nameof(RadioButton_EU_T):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 62;
						}
						break;
					case nameof(RadioButton_EU_Y):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 63;
						}
						break;
					case nameof(RadioButton_EU_U):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 64;
						}
						break;
					case nameof(RadioButton_EU_I):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 65;
						}
						break;
					case nameof(RadioButton_EU_O):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 66;
						}
						break;
					case nameof(RadioButton_EU_P):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 67;
						}
						break;
					case nameof(RadioButton_EU_BracketLeft):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 68;
						}
						break;
					case nameof(RadioButton_EU_BracketRight):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 69;
						}
						break;
					// Caps Lock row: Caps Lock is 70, A through L are 71 to 79, the semicolon and
					// apostrophe keys are 80 and 81, and Enter is 82.
					case nameof(RadioButton_EU_CapsLock):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 70;
						}
						break;
					case nameof(RadioButton_EU_A):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 71;
						}
						break;
					case nameof(RadioButton_EU_S):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 72;
						}
						break;
					case nameof(RadioButton_EU_D):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 73;
						}
						break;
					case nameof(RadioButton_EU_F):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 74;
						}
						break;
					case nameof(RadioButton_EU_G):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 75;
						}
						break;
					case nameof(RadioButton_EU_H):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 76;
						}
						break;
					case nameof(RadioButton_EU_J):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 77;
						}
						break;
					case nameof(RadioButton_EU_K):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 78;
						}
						break;
					case nameof(RadioButton_EU_L):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 79;
						}
						break;
					case nameof(RadioButton_EU_SemicolonAndColon):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 80;
						}
						break;
					case nameof(RadioButton_EU_ApostropheAndDoubleQuote):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 81;
						}
						break;
					case nameof(RadioButton_EU_Enter):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 82;
						}
						break;
					// Shift row: Left Shift is 83, Z through M are 84 to 90, the comma, period and
					// slash keys are 91 to 93, and Right Shift is 94.
					case nameof(RadioButton_EU_LeftShift):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 83;
						}
						break;
					case nameof(RadioButton_EU_Z):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 84;
						}
						break;
					case nameof(RadioButton_EU_X):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 85;
						}
						break;
					case nameof(RadioButton_EU_C):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 86;
						}
						break;
					case nameof(RadioButton_EU_V):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 87;
						}
						break;
					case nameof(RadioButton_EU_B):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 88;
						}
						break;
					case nameof(RadioButton_EU_N):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 89;
						}
						break;
					case nameof(RadioButton_EU_M):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 90;
						}
						break;
					case nameof(RadioButton_EU_CommaAndLessThan):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 91;
						}
						break;
					case nameof(RadioButton_EU_PeriodAndBiggerThan):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 92;
						}
						break;
					case nameof(RadioButton_EU_SlashAndQuestionMark):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 93;
						}
						break;
					case nameof(RadioButton_EU_RightShift):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 94;
						}
						break;
					// Bottom row, 95 to 101, runs from left Ctrl through the left Gui, left Alt,
					// Space, right Alt and right Gui keys to right Ctrl.
					case nameof(RadioButton_EU_LeftCtrl):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 95;
						}
						break;
					case nameof(RadioButton_EU_LeftGui):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 96;
						}
						break;
					case nameof(RadioButton_EU_LeftAlt):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 97;
						}
						break;
					case nameof(RadioButton_EU_Space):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 98;
						}
						break;
					case nameof(RadioButton_EU_RightAlt):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 99;
						}
						break;
					case nameof(RadioButton_EU_RightGui):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 100;
						}
						break;
					case nameof(RadioButton_EU_RightCtrl):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 101;
						}
						break;
					// The last three entries, 102 to 104, follow the bottom row. Since 104 is the
					// highest index set, GK50LP_EU and GK50_RadioButtonList_EU need at least 105
					// entries for these clicks to stay in range.
					case nameof(RadioButton_EU_dragon):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 102;
						}
						break;
					case nameof(RadioButton_EU_Code45):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 103;
						}
						break;
					case nameof(RadioButton_EU_Code42):
						{
							Class_GK50ELITE.GK50LP_EU_Number_Checked = 104;
						}
						break;
				}
				// A key counts as unlit when columns 2, 3 and 4 of its row are all zero; these
				// three columns are the red, green and blue values written below. The test runs
				// before either branch writes to the row, so it sees the key's state from before
				// this click.
				bool RGB_Transparent_EU = Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked, 2] == 0
				&& Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked, 3] == 0
				&& Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked, 4] == 0;

				// Lit key: clear it. The shape gets a black fill and no outline, column 0 is set
				// to 1, the colour columns are zeroed and column 5 is reset to 0. Example: if row
				// 58 (Q) holds 255, 0, 0, it becomes 0, 0, 0, and the next click on Q takes the
				// other branch and paints it again.
				if (!RGB_Transparent_EU)
				{
					// A new brush is created on each click rather than shared between keys. Its
					// black fill matches the zeroed colour columns written below.
					Class_GK50ELITE.GK50_RadioButtonList_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked].Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
					Class_GK50ELITE.GK50_RadioButtonList_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked].StrokeThickness = 0;
					// Opacity is 0.4 in both branches, so only the fill and the stroke show
					// whether a key is lit.
					Class_GK50ELITE.GK50_RadioButtonList_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked].Opacity = 0.4;

					// Column 0 is set to 1 whichever branch runs, and column 1 is never touched by
					// this handler.
					Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked, 0] = 1;
					Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked, 2] = 0;
					Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked, 3] = 0;
					Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked, 4] = 0;
					Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked, 5] = 0;
				}
				else
				{
					// Unlit key: paint it with the palette's current colour. GetCurrentRGB is read
					// element by element as red, green and blue. The same three values are copied
					// into columns 2 to 4 below, so the shape's fill and the table row hold the
					// same colour.
					Class_GK50ELITE.GK50_RadioButtonList_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked].Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
					// A stroke thickness of 4 sets a painted key apart from a cleared one, which
					// gets thickness 0.
					Class_GK50ELITE.GK50_RadioButtonList_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked].StrokeThickness = 4;
					Class_GK50ELITE.GK50_RadioButtonList_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked].Opacity = 0.4;

					Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked, 0] = 1;
					Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
					Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
					Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
					// Column 5 becomes 1 here and 0 in the other branch, marking the key as
					// coloured. If the palette colour is pure black, columns 2 to 4 still hold 0,
					// 0, 0 after this branch. The next click on that key then takes this branch
					// again instead of clearing it.
					Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number_Checked, 5] = 1;
				}

			}
		}
	}
}
