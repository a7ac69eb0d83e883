/*
 * Handles pointer input on the key shapes of a GK41Lite keyboard drawing, one handler for the
 * JP-layout shapes and one for the US-layout shapes. A left press on a JP key turns the shape's
 * Name into a row index, stores it in the shared Class_GK41Lite.GK41LP_JP_Number_Checked field,
 * and then toggles that key between "painted with the palette's current colour" and "cleared",
 * writing both the shape's look and the key's row in the GK41LP_JP table. Hovering a US key also
 * maps the Name to an index, stored in GK41LP_US_Number, and gives that shape a white highlight.
 * Each index is a position in the matching shape list and table row, so the order of the case
 * labels has to match the order of GK41_RadioButtonList_JP, GK41_RadioButtonList_US and GK41LP_JP.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
	/// <summary>
	/// UC_Panel_GK41Lite.xaml 的互動邏輯
	/// </summary>
	public partial class UC_Panel_GK41Lite : UserControl
	{
		/// <summary>
		/// Mouse-down handler for the JP key shapes; it expects a Path as sender, because the Name
		/// lookup below dereferences the result of the "as" cast without a null check. The selected
		/// index lives in a static field on Class_GK41Lite, so after this handler returns, any code
		/// reading GK41LP_JP_Number_Checked sees the last key clicked.
		/// </summary>
		private void GK41_MouseDown_JP(object sender, MouseButtonEventArgs e)
		{
			// Reacts only to a left button going down, so right or middle clicks and button
			// releases leave both the table and the shapes as they are.
			if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
			{
				// The key is found by the XAML element name rather than by a reference, so
				// renaming a Path in the markup without changing its case label here breaks the
				// mapping for that key.
				string name = (sender as Path).Name;
				// Maps each JP shape name to an index from 0 to 107, so GK41_RadioButtonList_JP
				// and GK41LP_JP need at least 108 rows in this order. A name with no matching case
				// leaves GK41LP_JP_Number_Checked at its value from the previous press, and the
				// toggle below then runs on that earlier key again.
				switch (name)
				{
					case "RadioButton_JP_Escape":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 0;
						break;
					case "RadioButton_JP_F1":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 1;
						break;
					case "RadioButton_JP_F2":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 2;
						break;
					case "RadioButton_JP_F3":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 3;
						break;
					case "RadioButton_JP_F4":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 4;
						break;
					case "RadioButton_JP_F5":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 5;
						break;
					case "RadioButton_JP_F6":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 6;
						break;
					case "RadioButton_JP_F7":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 7;
						break;
					case "RadioButton_JP_F8":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 8;
						break;
					case "RadioButton_JP_F9":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 9;
						break;
					case "RadioButton_JP_F10":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 10;
						break;
					case "RadioButton_JP_F11":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 11;
						break;
					case "RadioButton_JP_F12":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 12;
						break;
					case "RadioButton_JP_PrintScreen":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 13;
						break;
					case "RadioButton_JP_ScrollLock":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 14;
						break;
					case "RadioButton_JP_PauseBreak":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 15;
						break;
					case "RadioButton_JP_Insert":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 16;
						break;
					case "RadioButton_JP_Home":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 17;
						break;
					case "RadioButton_JP_PageUp":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 18;
						break;
					case "RadioButton_JP_Delete":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 19;
						break;
					case "RadioButton_JP_End":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 20;
						break;
					case "RadioButton_JP_PageDown":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 21;
						break;
					case "RadioButton_JP_UpArrow":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 22;
						break;
					case "RadioButton_JP_LeftArrow":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 23;
						break;
					case "RadioButton_JP_DownArrow":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 24;
						break;
					case "RadioButton_JP_RightArrow":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 25;
						break;
					// Keypad keys run from 26 to 42, after the navigation and arrow keys and
					// before the main alphanumeric block that starts at 43.
					case "RadioButton_JP_NumLock":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 26;
						break;
					case "RadioButton_JP_KeypadSlash":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 27;
						break;
					case "RadioButton_JP_KeypadAsterisk":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 28;
						break;
					case "RadioButton_JP_KeypadMinus":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 29;
						break;
					case "RadioButton_JP_Keypad7":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 30;
						break;
					case "RadioButton_JP_Keypad8":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 31;
						break;
					case "RadioButton_JP_Keypad9":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 32;
						break;
					case "RadioButton_JP_KeypadPlus":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 33;
						break;
					case "RadioButton_JP_Keypad4":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 34;
						break;
					case "RadioButton_JP_Keypad5":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 35;
						break;
					case "RadioButton_JP_Keypad6":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 36;
						break;
					case "RadioButton_JP_Keypad1":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 37;
						break;
					case "RadioButton_JP_Keypad2":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 38;
						break;
					case "RadioButton_JP_Keypad3":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 39;
						break;
					case "RadioButton_JP_Keypad0":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 40;
						break;
					case "RadioButton_JP_KeypadComma":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 41;
						break;
					case "RadioButton_JP_KeypadEnter":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 42;
						break;
					// The main block follows the physical rows: the digit row from 43 to 56, then
					// Tab and the letter row from 57.
					case "RadioButton_JP_GraveAccentAndTilde":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 43;
						break;
					case "RadioButton_JP_1":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 44;
						break;
					case "RadioButton_JP_2":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 45;
						break;
					case "RadioButton_JP_3":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 46;
						break;
					case "RadioButton_JP_4":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 47;
						break;
					case "RadioButton_JP_5":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 48;
						break;
					case "RadioButton_JP_6":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 49;
						break;
					case "RadioButton_JP_7":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 50;
						break;
					case "RadioButton_JP_8":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 51;
						break;
					case "RadioButton_JP_9":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 52;
						break;
					case "RadioButton_JP_0":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 53;
						break;
					case "RadioButton_JP_MinusAndUnderscore":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 54;
						break;
					case "RadioButton_JP_EqualsAndPlus":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 55;
						break;
					case "RadioButton_JP_Backspace":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 56;
						break;
					case "RadioButton_JP_Tab":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 57;
						break;
					case "RadioButton_JP_Q":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 58;
						break;
					case "RadioButton_JP_W":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 59;
						break;
					case "RadioButton_JP_E":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 60;
						break;
					case "RadioButton_JP_R":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 61;
						break;
					case "RadioButton_JP_T":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 62;
						break;
					case "RadioButton_JP_Y":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 63;
						break;
					case "RadioButton_JP_U":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 64;
						break;
					case "RadioButton_JP_I":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 65;
						break;
					case "RadioButton_JP_O":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 66;
						break;
					case "RadioButton_JP_P":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 67;
						break;
					case "RadioButton_JP_BracketLeft":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 68;
						break;
					case "RadioButton_JP_BracketRight":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 69;
						break;
					// JP has no Backslash case, so CapsLock is 70 here but 71 in the US table
					// below, and every later key sits one lower in JP than in US (for example
					// Space is 98 here and 99 in US). The two index spaces cannot be used
					// interchangeably.
					case "RadioButton_JP_CapsLock":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 70;
						break;
					case "RadioButton_JP_A":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 71;
						break;
					case "RadioButton_JP_S":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 72;
						break;
					case "RadioButton_JP_D":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 73;
						break;
					case "RadioButton_JP_F":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 74;
						break;
					case "RadioButton_JP_G":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 75;
						break;
					case "RadioButton_JP_H":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 76;
						break;
					case "RadioButton_JP_J":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 77;
						break;
					case "RadioButton_JP_K":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 78;
						break;
					case "RadioButton_JP_L":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 79;
						break;
					case "RadioButton_JP_SemicolonAndColon":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 80;
						break;
					case "RadioButton_JP_ApostropheAndDoubleQuote":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 81;
						break;
					case "RadioButton_JP_Enter":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 82;
						break;
					case "RadioButton_JP_LeftShift":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 83;
						break;
					case "RadioButton_JP_Z":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 84;
						break;
					case "RadioButton_JP_X":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 85;
						break;
					case "RadioButton_JP_C":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 86;
						break;
					case "RadioButton_JP_V":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 87;
						break;
					case "RadioButton_JP_B":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 88;
						break;
					case "RadioButton_JP_N":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 89;
						break;
					case "RadioButton_JP_M":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 90;
						break;
					case "RadioButton_JP_CommaAndLessThan":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 91;
						break;
					case "RadioButton_JP_PeriodAndBiggerThan":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 92;
						break;
					case "RadioButton_JP_SlashAndQuestionMark":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 93;
						break;
					case "RadioButton_JP_RightShift":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 94;
						break;
					case "RadioButton_JP_LeftCtrl":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 95;
						break;
					case "RadioButton_JP_LeftGui":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 96;
						break;
					case "RadioButton_JP_LeftAlt":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 97;
						break;
					case "RadioButton_JP_Space":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 98;
						break;
					case "RadioButton_JP_RightAlt":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 99;
						break;
					case "RadioButton_JP_RightCtrl":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 100;
						break;
					// From here the JP-only keys, "dragon" and JP1 to JP6, take indices 101 to
					// 107. The US table uses 101 to 103 for RightGui, RightCtrl and MM instead.
					case "RadioButton_JP_dragon":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 101;
						break;
					case "RadioButton_JP_JP1":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 102;
						break;
					case "RadioButton_JP_JP2":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 103;
						break;
					case "RadioButton_JP_JP3":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 104;
						break;
					case "RadioButton_JP_JP4":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 105;
						break;
					case "RadioButton_JP_JP5":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 106;
						break;
					case "RadioButton_JP_JP6":
						Class_GK41Lite.GK41LP_JP_Number_Checked = 107;
						break;
				}
				// Columns 2, 3 and 4 of the key's row hold the stored red, green and blue bytes.
				// If any of them is non-zero, the key counts as painted and this click clears it;
				// otherwise it gets the current colour. Example: row 58 (JP Q) holding 0,0,0 with
				// palette 255,128,0 goes to the else branch and stores 255,128,0; the next click
				// sees 255 in column 2 and clears it. A palette colour of pure black is stored as
				// 0,0,0, so that key still reads as unpainted and keeps taking the else branch.
				if (Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number_Checked, 2] != 0 || Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number_Checked, 3] != 0 || Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number_Checked, 4] != 0)
				{
					// Clearing makes the shape black with no outline at 40 % opacity. The Stroke
					// brush is not changed, only its thickness, so painting the key again shows
					// the outline in whatever Stroke colour the shape already had.
					Class_GK41Lite.GK41_RadioButtonList_JP[Class_GK41Lite.GK41LP_JP_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
					Class_GK41Lite.GK41_RadioButtonList_JP[Class_GK41Lite.GK41LP_JP_Number_Checked].StrokeThickness = 0.0;
					Class_GK41Lite.GK41_RadioButtonList_JP[Class_GK41Lite.GK41LP_JP_Number_Checked].Opacity = 0.4;
					// Column 0 is set to 1 in both branches, so after any left click on a key its
					// flag reads 1 whether the key was painted or cleared. Column 1 is never
					// touched by this handler.
					Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number_Checked, 0] = 1u;
					// Zeroing columns 2 to 4 is what makes the next click on this key take the
					// painting branch, because the test above reads only these three columns.
					Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number_Checked, 2] = 0u;
					Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number_Checked, 3] = 0u;
					Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number_Checked, 4] = 0u;
					// Column 5 mirrors the painted state in this handler: 0 after clearing, 1
					// after painting.
					Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number_Checked, 5] = 0u;
				}
				else
				{
					// The fill uses the palette's current RGB as it is at click time. Because it
					// is a fresh brush, later palette changes do not recolour keys that are
					// already painted; they keep the colour they were given here until they are
					// cleared and clicked again.
					Class_GK41Lite.GK41_RadioButtonList_JP[Class_GK41Lite.GK41LP_JP_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
					// A 4-unit outline is how a painted key is drawn differently from a cleared
					// one, since both branches use the same 0.4 opacity.
					Class_GK41Lite.GK41_RadioButtonList_JP[Class_GK41Lite.GK41LP_JP_Number_Checked].StrokeThickness = 4.0;
					Class_GK41Lite.GK41_RadioButtonList_JP[Class_GK41Lite.GK41LP_JP_Number_Checked].Opacity = 0.4;
					Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number_Checked, 0] = 1u;
					// The same three palette components used for the brush are stored as the key's
					// colour. GetCurrentRGB is read again for each column, so the stored values
					// match the brush only if the palette does not change between these reads.
					Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
					Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
					Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
					// Marks the row as painted. Together with the non-zero colour in columns 2 to
					// 4, this is the row state that the check above reads as painted on the next
					// click.
					Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number_Checked, 5] = 1u;
				}
			}
		}
		/// <summary>
		/// Hover handler for the US key shapes. It runs on every enter event without checking mouse
		/// buttons, and like the JP handler it needs a Path as sender because the Name lookup
		/// dereferences the "as" cast directly. The hovered index is kept in the static
		/// GK41LP_US_Number field.
		/// </summary>
		private void GK41_MouseEnter(object sender, MouseEventArgs e)
		{
			string name = (sender as Path).Name;
			// Maps each US shape name to an index from 0 to 103, so GK41_RadioButtonList_US needs
			// at least 104 entries in this order. An unknown name leaves GK41LP_US_Number
			// unchanged, and the highlight is then applied again to the previously hovered key.
			switch (name)
			{
				case "RadioButton_Escape":
					Class_GK41Lite.GK41LP_US_Number = 0;
					break;
				case "RadioButton_F1":
					Class_GK41Lite.GK41LP_US_Number = 1;
					break;
				case "RadioButton_F2":
					Class_GK41Lite.GK41LP_US_Number = 2;
					break;
				case "RadioButton_F3":
					Class_GK41Lite.GK41LP_US_Number = 3;
					break;
				case "RadioButton_F4":
					Class_GK41Lite.GK41LP_US_Number = 4;
					break;
				case "RadioButton_F5":
					Class_GK41Lite.GK41LP_US_Number = 5;
					break;
				case "RadioButton_F6":
					Class_GK41Lite.GK41LP_US_Number = 6;
					break;
				case "RadioButton_F7":
					Class_GK41Lite.GK41LP_US_Number = 7;
					break;
				case "RadioButton_F8":
					Class_GK41Lite.GK41LP_US_Number = 8;
					break;
				case "RadioButton_F9":
					Class_GK41Lite.GK41LP_US_Number = 9;
					break;
				case "RadioButton_F10":
					Class_GK41Lite.GK41LP_US_Number = 10;
					break;
				case "RadioButton_F11":
					Class_GK41Lite.GK41LP_US_Number = 11;
					break;
				case "RadioButton_F12":
					Class_GK41Lite.GK41LP_US_Number = 12;
					break;
				case "RadioButton_PrintScreen":
					Class_GK41Lite.GK41LP_US_Number = 13;
					break;
				case "RadioButton_ScrollLock":
					Class_GK41Lite.GK41LP_US_Number = 14;
					break;
				case "RadioButton_PauseBreak":
					Class_GK41Lite.GK41LP_US_Number = 15;
					break;
				case "RadioButton_Insert":
					Class_GK41Lite.GK41LP_US_Number = 16;
					break;
				case "RadioButton_Home":
					Class_GK41Lite.GK41LP_US_Number = 17;
					break;
				case "RadioButton_PageUp":
					Class_GK41Lite.GK41LP_US_Number = 18;
					break;
				case "RadioButton_Delete":
					Class_GK41Lite.GK41LP_US_Number = 19;
					break;
				case "RadioButton_End":
					Class_GK41Lite.GK41LP_US_Number = 20;
					break;
				case "RadioButton_PageDown":
					Class_GK41Lite.GK41LP_US_Number = 21;
					break;
				case "RadioButton_UpArrow":
					Class_GK41Lite.GK41LP_US_Number = 22;
					break;
				case "RadioButton_LeftArrow":
					Class_GK41Lite.GK41LP_US_Number = 23;
					break;
				case "RadioButton_DownArrow":
					Class_GK41Lite.GK41LP_US_Number = 24;
					break;
				case "RadioButton_RightArrow":
					Class_GK41Lite.GK41LP_US_Number = 25;
					break;
				// Keypad keys take indices 26 to 42 in the same order as in the JP table, so up to
				// index 69 the US and JP numbering line up key for key.
				case "RadioButton_NumLock":
					Class_GK41Lite.GK41LP_US_Number = 26;
					break;
				case "RadioButton_KeypadSlash":
					Class_GK41Lite.GK41LP_US_Number = 27;
					break;
				case "RadioButton_KeypadAsterisk":
					Class_GK41Lite.GK41LP_US_Number = 28;
					break;
				case "RadioButton_KeypadMinus":
					Class_GK41Lite.GK41LP_US_Number = 29;
					break;
				case "RadioButton_Keypad7":
					Class_GK41Lite.GK41LP_US_Number = 30;
					break;
				case "RadioButton_Keypad8":
					Class_GK41Lite.GK41LP_US_Number = 31;
					break;
				case "RadioButton_Keypad9":
					Class_GK41Lite.GK41LP_US_Number = 32;
					break;
				case "RadioButton_KeypadPlus":
					Class_GK41Lite.GK41LP_US_Number = 33;
					break;
				case "RadioButton_Keypad4":
					Class_GK41Lite.GK41LP_US_Number = 34;
					break;
				case "RadioButton_Keypad5":
					Class_GK41Lite.GK41LP_US_Number = 35;
					break;
				case "RadioButton_Keypad6":
					Class_GK41Lite.GK41LP_US_Number = 36;
					break;
				case "RadioButton_Keypad1":
					Class_GK41Lite.GK41LP_US_Number = 37;
					break;
				case "RadioButton_Keypad2":
					Class_GK41Lite.GK41LP_US_Number = 38;
					break;
				case "RadioButton_Keypad3":
					Class_GK41Lite.GK41LP_US_Number = 39;
					break;
				case "RadioButton_Keypad0":
					Class_GK41Lite.GK41LP_US_Number = 40;
					break;
				case "RadioButton_KeypadComma":
					Class_GK41Lite.GK41LP_US_Number = 41;
					break;
				case "RadioButton_KeypadEnter":
					Class_GK41Lite.GK41LP_US_Number = 42;
					break;
				case "RadioButton_GraveAccentAndTilde":
					Class_GK41Lite.GK41LP_US_Number = 43;
					break;
				case "RadioButton_1":
					Class_GK41Lite.GK41LP_US_Number = 44;
					break;
				case "RadioButton_2":
					Class_GK41Lite.GK41LP_US_Number = 45;
					break;
				case "RadioButton_3":
					Class_GK41Lite.GK41LP_US_Number = 46;
					break;
				case "RadioButton_4":
					Class_GK41Lite.GK41LP_US_Number = 47;
					break;
				case "RadioButton_5":
					Class_GK41Lite.GK41LP_US_Number = 48;
					break;
				case "RadioButton_6":
					Class_GK41Lite.GK41LP_US_Number = 49;
					break;
				case "RadioButton_7":
					Class_GK41Lite.GK41LP_US_Number = 50;
					break;
				case "RadioButton_8":
					Class_GK41Lite.GK41LP_US_Number = 51;
					break;
				case "RadioButton_9":
					Class_GK41Lite.GK41LP_US_Number = 52;
					break;
				case "RadioButton_0":
					Class_GK41Lite.GK41LP_US_Number = 53;
					break;
				case "RadioButton_MinusAndUnderscore":
					Class_GK41Lite.GK41LP_US_Number = 54;
					break;
				case "RadioButton_EqualsAndPlus":
					Class_GK41Lite.GK41LP_US_Number = 55;
					break;
				case "RadioButton_Backspace":
					Class_GK41Lite.GK41LP_US_Number = 56;
					break;
				case "RadioButton_Tab":
					Class_GK41Lite.GK41LP_US_Number = 57;
					break;
				case "RadioButton_Q":
					Class_GK41Lite.GK41LP_US_Number = 58;
					break;
				case "RadioButton_W":
					Class_GK41Lite.GK41LP_US_Number = 59;
					break;
				case "RadioButton_E":
					Class_GK41Lite.GK41LP_US_Number = 60;
					break;
				case "RadioButton_R":
					Class_GK41Lite.GK41LP_US_Number = 61;
					break;
				case "RadioButton_T":
					Class_GK41Lite.GK41LP_US_Number = 62;
					break;
				case "RadioButton_Y":
					Class_GK41Lite.GK41LP_US_Number = 63;
					break;
				case "RadioButton_U":
					Class_GK41Lite.GK41LP_US_Number = 64;
					break;
				case "RadioButton_I":
					Class_GK41Lite.GK41LP_US_Number = 65;
					break;
				case "RadioButton_O":
					Class_GK41Lite.GK41LP_US_Number = 66;
					break;
				case "RadioButton_P":
					Class_GK41Lite.GK41LP_US_Number = 67;
					break;
				case "RadioButton_BracketLeft":
					Class_GK41Lite.GK41LP_US_Number = 68;
					break;
				case "RadioButton_BracketRight":
					Class_GK41Lite.GK41LP_US_Number = 69;
					break;
				// Backslash exists only in the US table. Inserting it at 70 is what moves CapsLock
				// and every later US key one index above its JP counterpart.
				case "RadioButton_Backslash":
					Class_GK41Lite.GK41LP_US_Number = 70;
					break;
				case "RadioButton_CapsLock":
					Class_GK41Lite.GK41LP_US_Number = 71;
					break;
				case "RadioButton_A":
					Class_GK41Lite.GK41LP_US_Number = 72;
					break;
				case "RadioButton_S":
					Class_GK41Lite.GK41LP_US_Number = 73;
					break;
				case "RadioButton_D":
					Class_GK41Lite.GK41LP_US_Number = 74;
					break;
				case "RadioButton_F":
					Class_GK41Lite.GK41LP_US_Number = 75;
					break;
				case "RadioButton_G":
					Class_GK41Lite.GK41LP_US_Number = 76;
					break;
				case "RadioButton_H":
					Class_GK41Lite.GK41LP_US_Number = 77;
					break;
				case "RadioButton_J":
					Class_GK41Lite.GK41LP_US_Number = 78;
					break;
				case "RadioButton_K":
					Class_GK41Lite.GK41LP_US_Number = 79;
					break;
				case "RadioButton_L":
					Class_GK41Lite.GK41LP_US_Number = 80;
					break;
				case "RadioButton_SemicolonAndColon":
					Class_GK41Lite.GK41LP_US_Number = 81;
					break;
				case "RadioButton_ApostropheAndDoubleQuote":
					Class_GK41Lite.GK41LP_US_Number = 82;
					break;
				case "RadioButton_Enter":
					Class_GK41Lite.GK41LP_US_Number = 83;
					break;
				case "RadioButton_LeftShift":
					Class_GK41Lite.GK41LP_US_Number = 84;
					break;
				case "RadioButton_Z":
					Class_GK41Lite.GK41LP_US_Number = 85;
					break;
				case "RadioButton_X":
					Class_GK41Lite.GK41LP_US_Number = 86;
					break;
				case "RadioButton_C":
					Class_GK41Lite.GK41LP_US_Number = 87;
					break;
				case "RadioButton_V":
					Class_GK41Lite.GK41LP_US_Number = 88;
					break;
				case "RadioButton_B":
					Class_GK41Lite.GK41LP_US_Number = 89;
					break;
				case "RadioButton_N":
					Class_GK41Lite.GK41LP_US_Number = 90;
					break;
				case "RadioButton_M":
					Class_GK41Lite.GK41LP_US_Number = 91;
					break;
				case "RadioButton_CommaAndLessThan":
					Class_GK41Lite.GK41LP_US_Number = 92;
					break;
				case "RadioButton_PeriodAndBiggerThan":
					Class_GK41Lite.GK41LP_US_Number = 93;
					break;
				case "RadioButton_SlashAndQuestionMark":
					Class_GK41Lite.GK41LP_US_Number = 94;
					break;
				case "RadioButton_RightShift":
					Class_GK41Lite.GK41LP_US_Number = 95;
					break;
				case "RadioButton_LeftCtrl":
					Class_GK41Lite.GK41LP_US_Number = 96;
					break;
				case "RadioButton_LeftGui":
					Class_GK41Lite.GK41LP_US_Number = 97;
					break;
				case "RadioButton_LeftAlt":
					Class_GK41Lite.GK41LP_US_Number = 98;
					break;
				case "RadioButton_Space":
					Class_GK41Lite.GK41LP_US_Number = 99;
					break;
				case "RadioButton_RightAlt":
					Class_GK41Lite.GK41LP_US_Number = 100;
					break;
				// RightGui sits between RightAlt and RightCtrl only in this table; the JP table
				// goes straight from RightAlt to RightCtrl.
				case "RadioButton_RightGui":
					Class_GK41Lite.GK41LP_US_Number = 101;
					break;
				case "RadioButton_RightCtrl":
					Class_GK41Lite.GK41LP_US_Number = 102;
					break;
				// MM is the last US entry, so 103 is the highest index this switch can produce.
				case "RadioButton_MM":
					Class_GK41Lite.GK41LP_US_Number = 103;
					break;
			}
			// The hover fill is white with alpha 33 out of 255, about 13 % coverage, so the key
			// stays visible under a light tint. It replaces any fill the shape had, including a
			// painted colour, and this handler does not restore it.
			Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 255, 255));
			// An opaque white outline frames the hovered key. The fill and outline are both new
			// brushes, so each hover event creates two brush objects.
			Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
			// Uses the same 4-unit thickness that the JP click handler gives painted keys, so a
			// hovered US key has the same outline weight as a selected JP key.
			Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].StrokeThickness = 4.0;
			// Full opacity makes the hovered key stand out against the 0.4 opacity used for
			// clicked keys in the JP handler.
			Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Opacity = 1.0;
		}
	}
}
