/*
 * Highlights keys of an on-screen keyboard drawing while the mouse is over them, and restores each
 * key's stored look when the mouse leaves. The EU and JP enter handlers turn the hovered Path's
 * Name into a fixed key index and store it in a shared field on Class_GK41. They then use that
 * index to pick the matching Path from the layout's list and give it a faint white fill, a white
 * outline and full opacity. The leave handlers take nothing from the sender: they reuse the index
 * stored for their layout, rebuild the fill from columns 2–4 of that key's row, dim it to 0.4 and
 * drop the outline unless column 5 is 1. An enter must therefore run before the matching leave,
 * and for each layout the switch indices, list positions and table rows must stay in the same
 * order.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;

namespace UC_Mystic_Light.Animation_3rd
{
	public partial class UC_Panel_GK41 : UserControl, IComponentConnector
	{
		/// <summary>
		/// Hover handler for EU key shapes. It expects sender to be a Path: for any other sender
		/// the as-cast gives null and reading Name throws. This handler and GK41_MouseLeave_EU
		/// share data only through Class_GK41.GK41LP_EU_Number, which is set here and read there.
		/// </summary>
		private void GK41_MouseEnter_EU(object sender, MouseEventArgs e)
		{
			string name = (sender as Path).Name;
			// A name that matches no case leaves GK41LP_EU_Number at its previous value, so the
			// highlight below lands on whatever key that value already points at.
			switch (name)
			{
				// Indices run without gaps from 0 for Escape up to 104. Each one must equal the
				// key's position in GK41_RadioButtonList_EU and its row in GK41LP_EU; otherwise
				// hover paints one key and leave restores another.
				case "RadioButton_EU_Escape": { Class_GK41.GK41LP_EU_Number = 0; } break;
				case "RadioButton_EU_F1": { Class_GK41.GK41LP_EU_Number = 1; } break;
				case "RadioButton_EU_F2": { Class_GK41.GK41LP_EU_Number = 2; } break;
				case "RadioButton_EU_F3": { Class_GK41.GK41LP_EU_Number = 3; } break;
				case "RadioButton_EU_F4": { Class_GK41.GK41LP_EU_Number = 4; } break;
				case "RadioButton_EU_F5": { Class_GK41.GK41LP_EU_Number = 5; } break;
				case "RadioButton_EU_F6": { Class_GK41.GK41LP_EU_Number = 6; } break;
				case "RadioButton_EU_F7": { Class_GK41.GK41LP_EU_Number = 7; } break;
				case "RadioButton_EU_F8": { Class_GK41.GK41LP_EU_Number = 8; } break;
				case "RadioButton_EU_F9": { Class_GK41.GK41LP_EU_Number = 9; } break;
				case "RadioButton_EU_F10": { Class_GK41.GK41LP_EU_Number = 10; } break;
				case "RadioButton_EU_F11": { Class_GK41.GK41LP_EU_Number = 11; } break;
				case "RadioButton_EU_F12": { Class_GK41.GK41LP_EU_Number = 12; } break;
				case "RadioButton_EU_PrintScreen": { Class_GK41.GK41LP_EU_Number = 13; } break;
				case "RadioButton_EU_ScrollLock": { Class_GK41.GK41LP_EU_Number = 14; } break;
				case "RadioButton_EU_PauseBreak": { Class_GK41.GK41LP_EU_Number = 15; } break;
				case "RadioButton_EU_Insert": { Class_GK41.GK41LP_EU_Number = 16; } break;
				case "RadioButton_EU_Home": { Class_GK41.GK41LP_EU_Number = 17; } break;
				case "RadioButton_EU_PageUp": { Class_GK41.GK41LP_EU_Number = 18; } break;
				case "RadioButton_EU_Delete": { Class_GK41.GK41LP_EU_Number = 19; } break;
				case "RadioButton_EU_End": { Class_GK41.GK41LP_EU_Number = 20; } break;
				case "RadioButton_EU_PageDown": { Class_GK41.GK41LP_EU_Number = 21; } break;
				case "RadioButton_EU_UpArrow": { Class_GK41.GK41LP_EU_Number = 22; } break;
				case "RadioButton_EU_LeftArrow": { Class_GK41.GK41LP_EU_Number = 23; } break;
				case "RadioButton_EU_DownArrow": { Class_GK41.GK41LP_EU_Number = 24; } break;
				case "RadioButton_EU_RightArrow": { Class_GK41.GK41LP_EU_Number = 25; } break;
				case "RadioButton_EU_NumLock": { Class_GK41.GK41LP_EU_Number = 26; } break;
				case "RadioButton_EU_KeypadSlash": { Class_GK41.GK41LP_EU_Number = 27; } break;
				case "RadioButton_EU_KeypadAsterisk": { Class_GK41.GK41LP_EU_Number = 28; } break;
				case "RadioButton_EU_KeypadMinus": { Class_GK41.GK41LP_EU_Number = 29; } break;
				case "RadioButton_EU_Keypad7": { Class_GK41.GK41LP_EU_Number = 30; } break;
				case "RadioButton_EU_Keypad8": { Class_GK41.GK41LP_EU_Number = 31; } break;
				case "RadioButton_EU_Keypad9": { Class_GK41.GK41LP_EU_Number = 32; } break;
				case "RadioButton_EU_KeypadPlus": { Class_GK41.GK41LP_EU_Number = 33; } break;
				case "RadioButton_EU_Keypad4": { Class_GK41.GK41LP_EU_Number = 34; } break;
				case "RadioButton_EU_Keypad5": { Class_GK41.GK41LP_EU_Number = 35; } break;
				case "RadioButton_EU_Keypad6": { Class_GK41.GK41LP_EU_Number = 36; } break;
				case "RadioButton_EU_Keypad1": { Class_GK41.GK41LP_EU_Number = 37; } break;
				case "RadioButton_EU_Keypad2": { Class_GK41.GK41LP_EU_Number = 38; } break;
				case "RadioButton_EU_Keypad3": { Class_GK41.GK41LP_EU_Number = 39; } break;
				// In this layout KeypadEnter is 40, with Keypad0 and KeypadComma at 41 and 42. The
				// JP switch orders these three differently, so numbers cannot be copied between
				// the two switches.
				case "RadioButton_EU_KeypadEnter": { Class_GK41.GK41LP_EU_Number = 40; } break;
				case "RadioButton_EU_Keypad0": { Class_GK41.GK41LP_EU_Number = 41; } break;
				case "RadioButton_EU_KeypadComma": { Class_GK41.GK41LP_EU_Number = 42; } break;
				case "RadioButton_EU_GraveAccentAndTilde": { Class_GK41.GK41LP_EU_Number = 43; } break;
				case "RadioButton_EU_1": { Class_GK41.GK41LP_EU_Number = 44; } break;
				case "RadioButton_EU_2": { Class_GK41.GK41LP_EU_Number = 45; } break;
				case "RadioButton_EU_3": { Class_GK41.GK41LP_EU_Number = 46; } break;
				case "RadioButton_EU_4": { Class_GK41.GK41LP_EU_Number = 47; } break;
				case "RadioButton_EU_5": { Class_GK41.GK41LP_EU_Number = 48; } break;
				case "RadioButton_EU_6": { Class_GK41.GK41LP_EU_Number = 49; } break;
				case "RadioButton_EU_7": { Class_GK41.GK41LP_EU_Number = 50; } break;
				case "RadioButton_EU_8": { Class_GK41.GK41LP_EU_Number = 51; } break;
				case "RadioButton_EU_9": { Class_GK41.GK41LP_EU_Number = 52; } break;
				case "RadioButton_EU_0": { Class_GK41.GK41LP_EU_Number = 53; } break;
				case "RadioButton_EU_MinusAndUnderscore": { Class_GK41.GK41LP_EU_Number = 54; } break;
				case "RadioButton_EU_EqualsAndPlus": { Class_GK41.GK41LP_EU_Number = 55; } break;
				case "RadioButton_EU_Backspace": { Class_GK41.GK41LP_EU_Number = 56; } break;
				case "RadioButton_EU_Tab": { Class_GK41.GK41LP_EU_Number = 57; } break;
				case "RadioButton_EU_Q": { Class_GK41.GK41LP_EU_Number = 58; } break;
				case "RadioButton_EU_W": { Class_GK41.GK41LP_EU_Number = 59; } break;
				case "RadioButton_EU_E": { Class_GK41.GK41LP_EU_Number = 60; } break;
				case "RadioButton_EU_R": { Class_GK41.GK41LP_EU_Number = 61; } break;
				case "RadioButton_EU_T": { Class_GK41.GK41LP_EU_Number = 62; } break;
				case "RadioButton_EU_Y": { Class_GK41.GK41LP_EU_Number = 63; } break;
				case "RadioButton_EU_U": { Class_GK41.GK41LP_EU_Number = 64; } break;
				case "RadioButton_EU_I": { Class_GK41.GK41LP_EU_Number = 65; } break;
				case "RadioButton_EU_O": { Class_GK41.GK41LP_EU_Number = 66; } break;
				case "RadioButton_EU_P": { Class_GK41.GK41LP_EU_Number = 67; } break;
				case "RadioButton_EU_BracketLeft": { Class_GK41.GK41LP_EU_Number = 68; } break;
				case "RadioButton_EU_BracketRight": { Class_GK41.GK41LP_EU_Number = 69; } break;
				// Enter is 70 here, before CapsLock at 71; in the JP switch CapsLock takes 70 and
				// Enter moves to 82.
				case "RadioButton_EU_Enter": { Class_GK41.GK41LP_EU_Number = 70; } break;
				case "RadioButton_EU_CapsLock": { Class_GK41.GK41LP_EU_Number = 71; } break;
				case "RadioButton_EU_A": { Class_GK41.GK41LP_EU_Number = 72; } break;
				case "RadioButton_EU_S": { Class_GK41.GK41LP_EU_Number = 73; } break;
				case "RadioButton_EU_D": { Class_GK41.GK41LP_EU_Number = 74; } break;
				case "RadioButton_EU_F": { Class_GK41.GK41LP_EU_Number = 75; } break;
				case "RadioButton_EU_G": { Class_GK41.GK41LP_EU_Number = 76; } break;
				case "RadioButton_EU_H": { Class_GK41.GK41LP_EU_Number = 77; } break;
				case "RadioButton_EU_J": { Class_GK41.GK41LP_EU_Number = 78; } break;
				case "RadioButton_EU_K": { Class_GK41.GK41LP_EU_Number = 79; } break;
				case "RadioButton_EU_L": { Class_GK41.GK41LP_EU_Number = 80; } break;
				case "RadioButton_EU_SemicolonAndColon": { Class_GK41.GK41LP_EU_Number = 81; } break;
				case "RadioButton_EU_ApostropheAndDoubleQuote": { Class_GK41.GK41LP_EU_Number = 82; } break;
				// EU-only entries such as TildeHashtag (83) and Backslash (85) push later keys up:
				// LeftShift is 84 here but 83 in the JP switch.
				case "RadioButton_EU_TildeHashtag": { Class_GK41.GK41LP_EU_Number = 83; } break;
				case "RadioButton_EU_LeftShift": { Class_GK41.GK41LP_EU_Number = 84; } break;
				case "RadioButton_EU_Backslash": { Class_GK41.GK41LP_EU_Number = 85; } break;
				case "RadioButton_EU_Z": { Class_GK41.GK41LP_EU_Number = 86; } break;
				case "RadioButton_EU_X": { Class_GK41.GK41LP_EU_Number = 87; } break;
				case "RadioButton_EU_C": { Class_GK41.GK41LP_EU_Number = 88; } break;
				case "RadioButton_EU_V": { Class_GK41.GK41LP_EU_Number = 89; } break;
				case "RadioButton_EU_B": { Class_GK41.GK41LP_EU_Number = 90; } break;
				case "RadioButton_EU_N": { Class_GK41.GK41LP_EU_Number = 91; } break;
				case "RadioButton_EU_M": { Class_GK41.GK41LP_EU_Number = 92; } break;
				case "RadioButton_EU_CommaAndLessThan": { Class_GK41.GK41LP_EU_Number = 93; } break;
				case "RadioButton_EU_PeriodAndBiggerThan": { Class_GK41.GK41LP_EU_Number = 94; } break;
				case "RadioButton_EU_SlashAndQuestionMark": { Class_GK41.GK41LP_EU_Number = 95; } break;
				case "RadioButton_EU_RightShift": { Class_GK41.GK41LP_EU_Number = 96; } break;
				case "RadioButton_EU_LeftCtrl": { Class_GK41.GK41LP_EU_Number = 97; } break;
				case "RadioButton_EU_LeftGui": { Class_GK41.GK41LP_EU_Number = 98; } break;
				case "RadioButton_EU_LeftAlt": { Class_GK41.GK41LP_EU_Number = 99; } break;
				case "RadioButton_EU_Space": { Class_GK41.GK41LP_EU_Number = 100; } break;
				case "RadioButton_EU_RightAlt": { Class_GK41.GK41LP_EU_Number = 101; } break;
				case "RadioButton_EU_MM": { Class_GK41.GK41LP_EU_Number = 102; } break;
				case "RadioButton_EU_RightGui": { Class_GK41.GK41LP_EU_Number = 103; } break;
				// RightCtrl at 104 is the highest EU index, so GK41_RadioButtonList_EU and
				// GK41LP_EU must hold at least 105 entries for every case to stay in range.
				case "RadioButton_EU_RightCtrl": { Class_GK41.GK41LP_EU_Number = 104; } break;
			}
			// Alpha 33 out of 255 makes the fill white at about 13 percent opacity (33 / 255 ≈
			// 0.13). New brushes are built on every call.
			Class_GK41.GK41_RadioButtonList_EU[Class_GK41.GK41LP_EU_Number].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 255, 255));
			// The leave handler never resets this white Stroke, only StrokeThickness. After any
			// hover the key keeps a white stroke brush, which shows again whenever its thickness
			// is non-zero.
			Class_GK41.GK41_RadioButtonList_EU[Class_GK41.GK41LP_EU_Number].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
			// This thickness of 4 is what the leave handler leaves in place when column 5 of the
			// key's row is 1.
			Class_GK41.GK41_RadioButtonList_EU[Class_GK41.GK41LP_EU_Number].StrokeThickness = 4;
			// Raising opacity from the resting 0.4 set on leave to 1 makes the hovered key stand
			// out brighter than the rest.
			Class_GK41.GK41_RadioButtonList_EU[Class_GK41.GK41LP_EU_Number].Opacity = 1;
		}

		/// <summary>
		/// JP counterpart of GK41_MouseEnter_EU, with its own index field, list and key order. The
		/// same rules apply: sender must be a Path, and an unmatched name keeps the previous index.
		/// </summary>
		private void GK41_MouseEnter_JP(object sender, MouseEventArgs e)
		{
			// Only names with the RadioButton_JP_ prefix match below; an EU-named Path routed here
			// would leave the JP index unchanged.
			string name = (sender as Path).Name;
			switch (name)
			{
				// JP indices run without gaps from 0 to 107 and must line up with positions in
				// GK41_RadioButtonList_JP and rows in GK41LP_JP.
				case "RadioButton_JP_Escape": { Class_GK41.GK41LP_JP_Number = 0; } break;
				case "RadioButton_JP_F1": { Class_GK41.GK41LP_JP_Number = 1; } break;
				case "RadioButton_JP_F2": { Class_GK41.GK41LP_JP_Number = 2; } break;
				case "RadioButton_JP_F3": { Class_GK41.GK41LP_JP_Number = 3; } break;
				case "RadioButton_JP_F4": { Class_GK41.GK41LP_JP_Number = 4; } break;
				case "RadioButton_JP_F5": { Class_GK41.GK41LP_JP_Number = 5; } break;
				case "RadioButton_JP_F6": { Class_GK41.GK41LP_JP_Number = 6; } break;
				case "RadioButton_JP_F7": { Class_GK41.GK41LP_JP_Number = 7; } break;
				case "RadioButton_JP_F8": { Class_GK41.GK41LP_JP_Number = 8; } break;
				case "RadioButton_JP_F9": { Class_GK41.GK41LP_JP_Number = 9; } break;
				case "RadioButton_JP_F10": { Class_GK41.GK41LP_JP_Number = 10; } break;
				case "RadioButton_JP_F11": { Class_GK41.GK41LP_JP_Number = 11; } break;
				case "RadioButton_JP_F12": { Class_GK41.GK41LP_JP_Number = 12; } break;
				case "RadioButton_JP_PrintScreen": { Class_GK41.GK41LP_JP_Number = 13; } break;
				case "RadioButton_JP_ScrollLock": { Class_GK41.GK41LP_JP_Number = 14; } break;
				case "RadioButton_JP_PauseBreak": { Class_GK41.GK41LP_JP_Number = 15; } break;
				case "RadioButton_JP_Insert": { Class_GK41.GK41LP_JP_Number = 16; } break;
				case "RadioButton_JP_Home": { Class_GK41.GK41LP_JP_Number = 17; } break;
				case "RadioButton_JP_PageUp": { Class_GK41.GK41LP_JP_Number = 18; } break;
				case "RadioButton_JP_Delete": { Class_GK41.GK41LP_JP_Number = 19; } break;
				case "RadioButton_JP_End": { Class_GK41.GK41LP_JP_Number = 20; } break;
				case "RadioButton_JP_PageDown": { Class_GK41.GK41LP_JP_Number = 21; } break;
				case "RadioButton_JP_UpArrow": { Class_GK41.GK41LP_JP_Number = 22; } break;
				case "RadioButton_JP_LeftArrow": { Class_GK41.GK41LP_JP_Number = 23; } break;
				case "RadioButton_JP_DownArrow": { Class_GK41.GK41LP_JP_Number = 24; } break;
				case "RadioButton_JP_RightArrow": { Class_GK41.GK41LP_JP_Number = 25; } break;
				case "RadioButton_JP_NumLock": { Class_GK41.GK41LP_JP_Number = 26; } break;
				case "RadioButton_JP_KeypadSlash": { Class_GK41.GK41LP_JP_Number = 27; } break;
				case "RadioButton_JP_KeypadAsterisk": { Class_GK41.GK41LP_JP_Number = 28; } break;
				case "RadioButton_JP_KeypadMinus": { Class_GK41.GK41LP_JP_Number = 29; } break;
				case "RadioButton_JP_Keypad7": { Class_GK41.GK41LP_JP_Number = 30; } break;
				case "RadioButton_JP_Keypad8": { Class_GK41.GK41LP_JP_Number = 31; } break;
				case "RadioButton_JP_Keypad9": { Class_GK41.GK41LP_JP_Number = 32; } break;
				case "RadioButton_JP_KeypadPlus": { Class_GK41.GK41LP_JP_Number = 33; } break;
				case "RadioButton_JP_Keypad4": { Class_GK41.GK41LP_JP_Number = 34; } break;
				case "RadioButton_JP_Keypad5": { Class_GK41.GK41LP_JP_Number = 35; } break;
				case "RadioButton_JP_Keypad6": { Class_GK41.GK41LP_JP_Number = 36; } break;
				case "RadioButton_JP_Keypad1": { Class_GK41.GK41LP_JP_Number = 37; } break;
				case "RadioButton_JP_Keypad2": { Class_GK41.GK41LP_JP_Number = 38; } break;
				case "RadioButton_JP_Keypad3": { Class_GK41.GK41LP_JP_Number = 39; } break;
				// Here Keypad0 is 40, KeypadComma 41 and KeypadEnter 42, so KeypadEnter sits two
				// places later than in the EU switch.
				case "RadioButton_JP_Keypad0": { Class_GK41.GK41LP_JP_Number = 40; } break;
				case "RadioButton_JP_KeypadComma": { Class_GK41.GK41LP_JP_Number = 41; } break;
				case "RadioButton_JP_KeypadEnter": { Class_GK41.GK41LP_JP_Number = 42; } break;
				case "RadioButton_JP_GraveAccentAndTilde": { Class_GK41.GK41LP_JP_Number = 43; } break;
				case "RadioButton_JP_1": { Class_GK41.GK41LP_JP_Number = 44; } break;
				case "RadioButton_JP_2": { Class_GK41.GK41LP_JP_Number = 45; } break;
				case "RadioButton_JP_3": { Class_GK41.GK41LP_JP_Number = 46; } break;
				case "RadioButton_JP_4": { Class_GK41.GK41LP_JP_Number = 47; } break;
				case "RadioButton_JP_5": { Class_GK41.GK41LP_JP_Number = 48; } break;
				case "RadioButton_JP_6": { Class_GK41.GK41LP_JP_Number = 49; } break;
				case "RadioButton_JP_7": { Class_GK41.GK41LP_JP_Number = 50; } break;
				case "RadioButton_JP_8": { Class_GK41.GK41LP_JP_Number = 51; } break;
				case "RadioButton_JP_9": { Class_GK41.GK41LP_JP_Number = 52; } break;
				case "RadioButton_JP_0": { Class_GK41.GK41LP_JP_Number = 53; } break;
				case "RadioButton_JP_MinusAndUnderscore": { Class_GK41.GK41LP_JP_Number = 54; } break;
				case "RadioButton_JP_EqualsAndPlus": { Class_GK41.GK41LP_JP_Number = 55; } break;
				case "RadioButton_JP_Backspace": { Class_GK41.GK41LP_JP_Number = 56; } break;
				case "RadioButton_JP_Tab": { Class_GK41.GK41LP_JP_Number = 57; } break;
				case "RadioButton_JP_Q": { Class_GK41.GK41LP_JP_Number = 58; } break;
				case "RadioButton_JP_W": { Class_GK41.GK41LP_JP_Number = 59; } break;
				case "RadioButton_JP_E": { Class_GK41.GK41LP_JP_Number = 60; } break;
				case "RadioButton_JP_R": { Class_GK41.GK41LP_JP_Number = 61; } break;
				case "RadioButton_JP_T": { Class_GK41.GK41LP_JP_Number = 62; } break;
				case "RadioButton_JP_Y": { Class_GK41.GK41LP_JP_Number = 63; } break;
				case "RadioButton_JP_U": { Class_GK41.GK41LP_JP_Number = 64; } break;
				case "RadioButton_JP_I": { Class_GK41.GK41LP_JP_Number = 65; } break;
				case "RadioButton_JP_O": { Class_GK41.GK41LP_JP_Number = 66; } break;
				case "RadioButton_JP_P": { Class_GK41.GK41LP_JP_Number = 67; } break;
				case "RadioButton_JP_BracketLeft": { Class_GK41.GK41LP_JP_Number = 68; } break;
				case "RadioButton_JP_BracketRight": { Class_GK41.GK41LP_JP_Number = 69; } break;
				// CapsLock takes 70 in this layout, and Enter moves to 82 after the home-row
				// punctuation.
				case "RadioButton_JP_CapsLock": { Class_GK41.GK41LP_JP_Number = 70; } break;
				case "RadioButton_JP_A": { Class_GK41.GK41LP_JP_Number = 71; } break;
				case "RadioButton_JP_S": { Class_GK41.GK41LP_JP_Number = 72; } break;
				case "RadioButton_JP_D": { Class_GK41.GK41LP_JP_Number = 73; } break;
				case "RadioButton_JP_F": { Class_GK41.GK41LP_JP_Number = 74; } break;
				case "RadioButton_JP_G": { Class_GK41.GK41LP_JP_Number = 75; } break;
				case "RadioButton_JP_H": { Class_GK41.GK41LP_JP_Number = 76; } break;
				case "RadioButton_JP_J": { Class_GK41.GK41LP_JP_Number = 77; } break;
				case "RadioButton_JP_K": { Class_GK41.GK41LP_JP_Number = 78; } break;
				case "RadioButton_JP_L": { Class_GK41.GK41LP_JP_Number = 79; } break;
				case "RadioButton_JP_SemicolonAndColon": { Class_GK41.GK41LP_JP_Number = 80; } break;
				case "RadioButton_JP_ApostropheAndDoubleQuote": { Class_GK41.GK41LP_JP_Number = 81; } break;
				case "RadioButton_JP_Enter": { Class_GK41.GK41LP_JP_Number = 82; } break;
				// Without the EU-only Backslash and TildeHashtag entries, later keys sit lower
				// than in the EU switch. LeftShift is 83 here versus 84 there, and Z is 84 versus
				// 86.
				case "RadioButton_JP_LeftShift": { Class_GK41.GK41LP_JP_Number = 83; } break;
				case "RadioButton_JP_Z": { Class_GK41.GK41LP_JP_Number = 84; } break;
				case "RadioButton_JP_X": { Class_GK41.GK41LP_JP_Number = 85; } break;
				case "RadioButton_JP_C": { Class_GK41.GK41LP_JP_Number = 86; } break;
				case "RadioButton_JP_V": { Class_GK41.GK41LP_JP_Number = 87; } break;
				case "RadioButton_JP_B": { Class_GK41.GK41LP_JP_Number = 88; } break;
				case "RadioButton_JP_N": { Class_GK41.GK41LP_JP_Number = 89; } break;
				case "RadioButton_JP_M": { Class_GK41.GK41LP_JP_Number = 90; } break;
				case "RadioButton_JP_CommaAndLessThan": { Class_GK41.GK41LP_JP_Number = 91; } break;
				case "RadioButton_JP_PeriodAndBiggerThan": { Class_GK41.GK41LP_JP_Number = 92; } break;
				case "RadioButton_JP_SlashAndQuestionMark": { Class_GK41.GK41LP_JP_Number = 93; } break;
				case "RadioButton_JP_RightShift": { Class_GK41.GK41LP_JP_Number = 94; } break;
				case "RadioButton_JP_LeftCtrl": { Class_GK41.GK41LP_JP_Number = 95; } break;
				case "RadioButton_JP_LeftGui": { Class_GK41.GK41LP_JP_Number = 96; } break;
				case "RadioButton_JP_LeftAlt": { Class_GK41.GK41LP_JP_Number = 97; } break;
				case "RadioButton_JP_Space": { Class_GK41.GK41LP_JP_Number = 98; } break;
				case "RadioButton_JP_RightAlt": { Class_GK41.GK41LP_JP_Number = 99; } break;
				case "RadioButton_JP_RightCtrl": { Class_GK41.GK41LP_JP_Number = 100; } break;
				// RightCtrl is 100 here, and the JP-only entries dragon and JP1 to JP6 follow at
				// 101 to 107.
				case "RadioButton_JP_dragon": { Class_GK41.GK41LP_JP_Number = 101; } break;
				case "RadioButton_JP_JP1": { Class_GK41.GK41LP_JP_Number = 102; } break;
				case "RadioButton_JP_JP2": { Class_GK41.GK41LP_JP_Number = 103; } break;
				case "RadioButton_JP_JP3": { Class_GK41.GK41LP_JP_Number = 104; } break;
				case "RadioButton_JP_JP4": { Class_GK41.GK41LP_JP_Number = 105; } break;
				case "RadioButton_JP_JP5": { Class_GK41.GK41LP_JP_Number = 106; } break;
				// 107 is the highest JP index, so the JP list and table need at least 108 entries.
				case "RadioButton_JP_JP6": { Class_GK41.GK41LP_JP_Number = 107; } break;
			}
			// Same highlight as the EU handler: a white fill at about 13 percent opacity, a white
			// stroke of thickness 4 and full opacity.
			Class_GK41.GK41_RadioButtonList_JP[Class_GK41.GK41LP_JP_Number].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 255, 255));
			Class_GK41.GK41_RadioButtonList_JP[Class_GK41.GK41LP_JP_Number].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
			Class_GK41.GK41_RadioButtonList_JP[Class_GK41.GK41LP_JP_Number].StrokeThickness = 4;
			Class_GK41.GK41_RadioButtonList_JP[Class_GK41.GK41LP_JP_Number].Opacity = 1;
		}

		/// <summary>
		/// Restores the US key whose index is in GK41LP_US_Number. The sender is ignored, so the
		/// restored key is whichever one that field names at the time, not necessarily the shape
		/// the mouse just left.
		/// </summary>
		private void GK41_MouseLeave(object sender, MouseEventArgs e)
		{
			// Columns 2, 3 and 4 of the key's row are read as red, green and blue, and the byte
			// casts mean those values should lie in 0–255. For example, a row holding 255, 0, 0
			// there gives an opaque red fill.
			Class_GK41.GK41_RadioButtonList_US[Class_GK41.GK41LP_US_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number, 2], (byte)Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number, 3], (byte)Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number, 4]));
			// 0.4 is the resting opacity; the EU and JP enter handlers raise it to 1 on hover.
			Class_GK41.GK41_RadioButtonList_US[Class_GK41.GK41LP_US_Number].Opacity = 0.4;
			// A value of exactly 1 in column 5 leaves StrokeThickness unchanged, so the key keeps
			// whatever outline it had. Any other value, such as 0 or 2, hides the outline.
			if (Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number, 5] != 1)
			{
				Class_GK41.GK41_RadioButtonList_US[Class_GK41.GK41LP_US_Number].StrokeThickness = 0;
			}
		}

		/// <summary>
		/// Undoes GK41_MouseEnter_EU for the index that handler stored, so it must run after that
		/// handler has set GK41LP_EU_Number.
		/// </summary>
		private void GK41_MouseLeave_EU(object sender, MouseEventArgs e)
		{
			// The fill is rebuilt from the EU table's columns 2–4 as an opaque RGB color,
			// replacing the semi-transparent hover brush.
			Class_GK41.GK41_RadioButtonList_EU[Class_GK41.GK41LP_EU_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number, 2], (byte)Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number, 3], (byte)Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number, 4]));
			Class_GK41.GK41_RadioButtonList_EU[Class_GK41.GK41LP_EU_Number].Opacity = 0.4;
			// When column 5 is 1, the thickness of 4 and the white stroke from hover both stay, so
			// the key remains outlined after the mouse leaves. Otherwise the outline is removed.
			if (Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number, 5] != 1)
			{
				Class_GK41.GK41_RadioButtonList_EU[Class_GK41.GK41LP_EU_Number].StrokeThickness = 0;
			}
		}

		/// <summary>
		/// JP version of the same restore, driven by GK41LP_JP_Number and the GK41LP_JP table
		/// instead of their EU counterparts.
		/// </summary>
		private void GK41_MouseLeave_JP(object sender, MouseEventArgs e)
		{
			// As with the other layouts, columns 2, 3 and 4 give red, green and blue. A row
			// holding 0, 128, 255 there would restore a fill of RGB(0, 128, 255).
			Class_GK41.GK41_RadioButtonList_JP[Class_GK41.GK41LP_JP_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_GK41.GK41LP_JP[Class_GK41.GK41LP_JP_Number, 2], (byte)Class_GK41.GK41LP_JP[Class_GK41.GK41LP_JP_Number, 3], (byte)Class_GK41.GK41LP_JP[Class_GK41.GK41LP_JP_Number, 4]));
			Class_GK41.GK41_RadioButtonList_JP[Class_GK41.GK41LP_JP_Number].Opacity = 0.4;
			// Column 5 equal to 1 keeps the hover outline of thickness 4; any other value sets it
			// to 0.
			if (Class_GK41.GK41LP_JP[Class_GK41.GK41LP_JP_Number, 5] != 1)
			{
				Class_GK41.GK41_RadioButtonList_JP[Class_GK41.GK41LP_JP_Number].StrokeThickness = 0;
			}
		}
	}
}
