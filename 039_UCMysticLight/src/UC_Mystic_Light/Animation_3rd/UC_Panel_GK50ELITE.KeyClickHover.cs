/*
 * Two mouse handlers for the GK50 ELITE key panel turn the Name of a clicked or hovered key shape
 * into a row index and then restyle that shape. The Japanese-layout mouse-down handler switches a
 * key between the colour currently picked in the main window's palette and black, and records the
 * result in the static table Class_GK50ELITE.GK50LP_JP. The US-layout mouse-enter handler only
 * draws a white hover look. Both handlers share state through static members of Class_GK50ELITE:
 * each one first writes the row number into a static field and then reads that field to index the
 * shape list, so the name lookup must run before any indexing. The two layouts number their keys
 * independently, so a row from one list does not match the same key in the other.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
  public partial class UC_Panel_GK50ELITE : UserControl
  {
    /// <summary>
    /// Handles a mouse button press on one Japanese-layout key shape and switches that key's stored
    /// colour on or off. The row chosen by the switch is kept in the static
    /// GK50LP_JP_Number_Checked and reused by every statement after it, so the value is still there
    /// after the handler returns. Nothing here sets e.Handled, so the press keeps routing as usual.
    /// </summary>
    private void GK50Elite_MouseDown_JP(object sender, MouseButtonEventArgs e)
    {
      // Only a left-button press gets past this check. Right, middle and extra buttons, and any
      // event whose ButtonState is not Pressed, leave both the table and the shape unchanged.
      if (e.ChangedButton != MouseButton.Left || e.ButtonState != MouseButtonState.Pressed)
      {
        return;
      }
      // The shape's Name is the only key identifier used. The sender is read as a Path, so the
      // handler expects to be attached to Path elements named RadioButton_JP_ followed by a key
      // name.
      string name = (sender as Path).Name;
      // Maps each name to a fixed row from 0 to 107, which gives 108 Japanese-layout keys. A name
      // with no case leaves GK50LP_JP_Number_Checked at the value set by the previous press, so
      // the toggle below then acts on that earlier key. If a shape is renamed in the markup, its
      // case here must be renamed too.
      switch (name)
      {
        // Rows follow this case order with no gaps: Escape and F1–F12 take 0–12, the navigation
        // keys and the arrows take 13–25, the keypad takes 26–42, and the main block starts at 43.
        case "RadioButton_JP_Escape":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 0;
          break;
        case "RadioButton_JP_F1":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 1;
          break;
        case "RadioButton_JP_F2":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 2;
          break;
        case "RadioButton_JP_F3":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 3;
          break;
        case "RadioButton_JP_F4":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 4;
          break;
        case "RadioButton_JP_F5":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 5;
          break;
        case "RadioButton_JP_F6":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 6;
          break;
        case "RadioButton_JP_F7":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 7;
          break;
        case "RadioButton_JP_F8":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 8;
          break;
        case "RadioButton_JP_F9":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 9;
          break;
        case "RadioButton_JP_F10":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 10;
          break;
        case "RadioButton_JP_F11":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 11;
          break;
        case "RadioButton_JP_F12":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 12;
          break;
        case "RadioButton_JP_PrintScreen":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 13;
          break;
        case "RadioButton_JP_ScrollLock":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 14;
          break;
        case "RadioButton_JP_PauseBreak":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 15;
          break;
        case "RadioButton_JP_Insert":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 16;
          break;
        case "RadioButton_JP_Home":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 17;
          break;
        case "RadioButton_JP_PageUp":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 18;
          break;
        case "RadioButton_JP_Delete":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 19;
          break;
        case "RadioButton_JP_End":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 20;
          break;
        case "RadioButton_JP_PageDown":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 21;
          break;
        case "RadioButton_JP_UpArrow":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 22;
          break;
        case "RadioButton_JP_LeftArrow":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 23;
          break;
        case "RadioButton_JP_DownArrow":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 24;
          break;
        case "RadioButton_JP_RightArrow":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 25;
          break;
        case "RadioButton_JP_NumLock":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 26;
          break;
        case "RadioButton_JP_KeypadSlash":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 27;
          break;
        case "RadioButton_JP_KeypadAsterisk":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 28;
          break;
        case "RadioButton_JP_KeypadMinus":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 29;
          break;
        case "RadioButton_JP_Keypad7":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 30;
          break;
        case "RadioButton_JP_Keypad8":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 31;
          break;
        case "RadioButton_JP_Keypad9":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 32;
          break;
        case "RadioButton_JP_KeypadPlus":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 33;
          break;
        case "RadioButton_JP_Keypad4":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 34;
          break;
        case "RadioButton_JP_Keypad5":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 35;
          break;
        case "RadioButton_JP_Keypad6":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 36;
          break;
        case "RadioButton_JP_Keypad1":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 37;
          break;
        case "RadioButton_JP_Keypad2":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 38;
          break;
        case "RadioButton_JP_Keypad3":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 39;
          break;
        case "RadioButton_JP_Keypad0":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 40;
          break;
        case "RadioButton_JP_KeypadComma":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 41;
          break;
        case "RadioButton_JP_KeypadEnter":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 42;
          break;
        // GraveAccentAndTilde opens the main block at row 43, and the digit row follows at 44–53.
        // So digit n is row 43 + n for 1 to 9, and 0 is row 53.
        case "RadioButton_JP_GraveAccentAndTilde":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 43;
          break;
        case "RadioButton_JP_1":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 44;
          break;
        case "RadioButton_JP_2":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 45;
          break;
        case "RadioButton_JP_3":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 46;
          break;
        case "RadioButton_JP_4":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 47;
          break;
        case "RadioButton_JP_5":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 48;
          break;
        case "RadioButton_JP_6":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 49;
          break;
        case "RadioButton_JP_7":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 50;
          break;
        case "RadioButton_JP_8":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 51;
          break;
        case "RadioButton_JP_9":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 52;
          break;
        case "RadioButton_JP_0":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 53;
          break;
        case "RadioButton_JP_MinusAndUnderscore":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 54;
          break;
        case "RadioButton_JP_EqualsAndPlus":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 55;
          break;
        case "RadioButton_JP_Backspace":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 56;
          break;
        case "RadioButton_JP_Tab":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 57;
          break;
        case "RadioButton_JP_Q":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 58;
          break;
        case "RadioButton_JP_W":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 59;
          break;
        case "RadioButton_JP_E":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 60;
          break;
        case "RadioButton_JP_R":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 61;
          break;
        case "RadioButton_JP_T":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 62;
          break;
        case "RadioButton_JP_Y":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 63;
          break;
        case "RadioButton_JP_U":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 64;
          break;
        case "RadioButton_JP_I":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 65;
          break;
        case "RadioButton_JP_O":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 66;
          break;
        case "RadioButton_JP_P":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 67;
          break;
        case "RadioButton_JP_BracketLeft":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 68;
          break;
        case "RadioButton_JP_BracketRight":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 69;
          break;
        // CapsLock is row 70 here but 71 in the US handler, because this list has no Backslash
        // entry. From here through RightAlt, every key that both lists share sits one row lower
        // than its US row.
        case "RadioButton_JP_CapsLock":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 70;
          break;
        case "RadioButton_JP_A":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 71;
          break;
        case "RadioButton_JP_S":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 72;
          break;
        case "RadioButton_JP_D":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 73;
          break;
        case "RadioButton_JP_F":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 74;
          break;
        case "RadioButton_JP_G":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 75;
          break;
        case "RadioButton_JP_H":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 76;
          break;
        case "RadioButton_JP_J":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 77;
          break;
        case "RadioButton_JP_K":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 78;
          break;
        case "RadioButton_JP_L":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 79;
          break;
        case "RadioButton_JP_SemicolonAndColon":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 80;
          break;
        case "RadioButton_JP_ApostropheAndDoubleQuote":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 81;
          break;
        case "RadioButton_JP_Enter":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 82;
          break;
        case "RadioButton_JP_LeftShift":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 83;
          break;
        case "RadioButton_JP_Z":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 84;
          break;
        case "RadioButton_JP_X":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 85;
          break;
        case "RadioButton_JP_C":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 86;
          break;
        case "RadioButton_JP_V":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 87;
          break;
        case "RadioButton_JP_B":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 88;
          break;
        case "RadioButton_JP_N":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 89;
          break;
        case "RadioButton_JP_M":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 90;
          break;
        case "RadioButton_JP_CommaAndLessThan":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 91;
          break;
        case "RadioButton_JP_PeriodAndBiggerThan":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 92;
          break;
        case "RadioButton_JP_SlashAndQuestionMark":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 93;
          break;
        case "RadioButton_JP_RightShift":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 94;
          break;
        case "RadioButton_JP_LeftCtrl":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 95;
          break;
        case "RadioButton_JP_LeftGui":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 96;
          break;
        case "RadioButton_JP_LeftAlt":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 97;
          break;
        case "RadioButton_JP_Space":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 98;
          break;
        case "RadioButton_JP_RightAlt":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 99;
          break;
        // RightCtrl is row 100 here and 102 in the US list, because this list also has no RightGui
        // entry.
        case "RadioButton_JP_RightCtrl":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 100;
          break;
        // dragon and JP1–JP6 take the last rows, 101 to 107. JP1–JP6 have no US counterpart.
        // GK50LP_JP and GK50_RadioButtonList_JP must hold at least 108 rows for these indexes to
        // work.
        case "RadioButton_JP_dragon":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 101;
          break;
        case "RadioButton_JP_JP1":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 102;
          break;
        case "RadioButton_JP_JP2":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 103;
          break;
        case "RadioButton_JP_JP3":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 104;
          break;
        case "RadioButton_JP_JP4":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 105;
          break;
        case "RadioButton_JP_JP5":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 106;
          break;
        case "RadioButton_JP_JP6":
          Class_GK50ELITE.GK50LP_JP_Number_Checked = 107;
          break;
      }

      // A key counts as unset when its red, green and blue columns (2, 3 and 4) are all zero, and
      // only then is it painted; any non-zero channel sends it to the clearing branch. A key
      // stored as pure black (0,0,0) passes this test as unset. So if the palette is black, each
      // click writes zeros again and the key never reaches the clearing branch.
      if (Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked, 2] == 0U &&
          Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked, 3] == 0U &&
          Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked, 4] == 0U)
      {
        // The fill uses the palette's current red, green and blue bytes at full alpha. Example:
        // with the palette at (255, 128, 0), clicking an unset F1 fills its shape orange, and the
        // same three values are stored in row 1 below.
        Class_GK50ELITE.GK50_RadioButtonList_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
        // A 4-unit outline marks the key as set. The stroke brush itself is not changed here, so
        // the outline keeps whatever colour the shape already has.
        Class_GK50ELITE.GK50_RadioButtonList_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked].StrokeThickness = 4.0;
        // Opacity is 0.4 in both branches, so the panel draws the chosen colour at 40 percent
        // strength while the table keeps the full values.
        Class_GK50ELITE.GK50_RadioButtonList_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked].Opacity = 0.4;
        // Column 0 is set to 1 in both branches, so it does not tell set keys from cleared ones.
        // This handler never writes column 1.
        Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked, 0] = 1U;
        // The table stores the same byte values that were used for the fill, so columns 2–4 hold
        // values from 0 to 255 when written here.
        Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
        Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
        Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
        // Column 5 shows which branch ran: 1 after painting, 0 after clearing. In the example, row
        // 1 now holds 1, unchanged, 255, 128, 0, 1.
        Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked, 5] = 1U;
      }
      else
      {
        // Clearing paints the key black at full alpha and discards the stored colour. A third
        // click therefore paints whatever colour the palette holds at that moment.
        Class_GK50ELITE.GK50_RadioButtonList_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb((byte) 0, (byte) 0, (byte) 0));
        // Zero thickness hides the outline; apart from the fill, this is the visible difference
        // from the set state.
        Class_GK50ELITE.GK50_RadioButtonList_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked].StrokeThickness = 0.0;
        Class_GK50ELITE.GK50_RadioButtonList_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked].Opacity = 0.4;
        Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked, 0] = 1U;
        // Writing zeros to all three colour columns lets the next press on this key pass the unset
        // test again. In the example, a second click on F1 leaves row 1 as 1, unchanged, 0, 0, 0,
        // 0.
        Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked, 2] = 0U;
        Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked, 3] = 0U;
        Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked, 4] = 0U;
        Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number_Checked, 5] = 0U;
      }
    }

    /// <summary>
    /// Gives a US-layout key shape a hover look when the pointer enters it. Unlike the mouse-down
    /// handler, it checks no button state and stores no colour data. It only sets the hovered row
    /// in GK50LP_US_Number and restyles that shape, and it leaves the previously hovered shape as
    /// it was.
    /// </summary>
    private void GK50Elite_MouseEnter(object sender, MouseEventArgs e)
    {
      // As in the click handler, the key is identified only by the Path's Name, so this handler
      // expects Path elements named RadioButton_ followed by a key name.
      string name = (sender as Path).Name;
      // Maps each name to a row from 0 to 103, which gives 104 US-layout keys. These names have no
      // _JP_ part, so Japanese shape names never match here. An unmatched name leaves
      // GK50LP_US_Number at the last hovered row, and that shape is restyled again.
      switch (name)
      {
        case "RadioButton_Escape":
          Class_GK50ELITE.GK50LP_US_Number = 0;
          break;
        case "RadioButton_F1":
          Class_GK50ELITE.GK50LP_US_Number = 1;
          break;
        case "RadioButton_F2":
          Class_GK50ELITE.GK50LP_US_Number = 2;
          break;
        case "RadioButton_F3":
          Class_GK50ELITE.GK50LP_US_Number = 3;
          break;
        case "RadioButton_F4":
          Class_GK50ELITE.GK50LP_US_Number = 4;
          break;
        case "RadioButton_F5":
          Class_GK50ELITE.GK50LP_US_Number = 5;
          break;
        case "RadioButton_F6":
          Class_GK50ELITE.GK50LP_US_Number = 6;
          break;
        case "RadioButton_F7":
          Class_GK50ELITE.GK50LP_US_Number = 7;
          break;
        case "RadioButton_F8":
          Class_GK50ELITE.GK50LP_US_Number = 8;
          break;
        case "RadioButton_F9":
          Class_GK50ELITE.GK50LP_US_Number = 9;
          break;
        case "RadioButton_F10":
          Class_GK50ELITE.GK50LP_US_Number = 10;
          break;
        case "RadioButton_F11":
          Class_GK50ELITE.GK50LP_US_Number = 11;
          break;
        case "RadioButton_F12":
          Class_GK50ELITE.GK50LP_US_Number = 12;
          break;
        case "RadioButton_PrintScreen":
          Class_GK50ELITE.GK50LP_US_Number = 13;
          break;
        case "RadioButton_ScrollLock":
          Class_GK50ELITE.GK50LP_US_Number = 14;
          break;
        case "RadioButton_PauseBreak":
          Class_GK50ELITE.GK50LP_US_Number = 15;
          break;
        case "RadioButton_Insert":
          Class_GK50ELITE.GK50LP_US_Number = 16;
          break;
        case "RadioButton_Home":
          Class_GK50ELITE.GK50LP_US_Number = 17;
          break;
        case "RadioButton_PageUp":
          Class_GK50ELITE.GK50LP_US_Number = 18;
          break;
        case "RadioButton_Delete":
          Class_GK50ELITE.GK50LP_US_Number = 19;
          break;
        case "RadioButton_End":
          Class_GK50ELITE.GK50LP_US_Number = 20;
          break;
        case "RadioButton_PageDown":
          Class_GK50ELITE.GK50LP_US_Number = 21;
          break;
        case "RadioButton_UpArrow":
          Class_GK50ELITE.GK50LP_US_Number = 22;
          break;
        case "RadioButton_LeftArrow":
          Class_GK50ELITE.GK50LP_US_Number = 23;
          break;
        case "RadioButton_DownArrow":
          Class_GK50ELITE.GK50LP_US_Number = 24;
          break;
        case "RadioButton_RightArrow":
          Class_GK50ELITE.GK50LP_US_Number = 25;
          break;
        case "RadioButton_NumLock":
          Class_GK50ELITE.GK50LP_US_Number = 26;
          break;
        case "RadioButton_KeypadSlash":
          Class_GK50ELITE.GK50LP_US_Number = 27;
          break;
        case "RadioButton_KeypadAsterisk":
          Class_GK50ELITE.GK50LP_US_Number = 28;
          break;
        case "RadioButton_KeypadMinus":
          Class_GK50ELITE.GK50LP_US_Number = 29;
          break;
        case "RadioButton_Keypad7":
          Class_GK50ELITE.GK50LP_US_Number = 30;
          break;
        case "RadioButton_Keypad8":
          Class_GK50ELITE.GK50LP_US_Number = 31;
          break;
        case "RadioButton_Keypad9":
          Class_GK50ELITE.GK50LP_US_Number = 32;
          break;
        case "RadioButton_KeypadPlus":
          Class_GK50ELITE.GK50LP_US_Number = 33;
          break;
        case "RadioButton_Keypad4":
          Class_GK50ELITE.GK50LP_US_Number = 34;
          break;
        case "RadioButton_Keypad5":
          Class_GK50ELITE.GK50LP_US_Number = 35;
          break;
        case "RadioButton_Keypad6":
          Class_GK50ELITE.GK50LP_US_Number = 36;
          break;
        case "RadioButton_Keypad1":
          Class_GK50ELITE.GK50LP_US_Number = 37;
          break;
        case "RadioButton_Keypad2":
          Class_GK50ELITE.GK50LP_US_Number = 38;
          break;
        case "RadioButton_Keypad3":
          Class_GK50ELITE.GK50LP_US_Number = 39;
          break;
        case "RadioButton_Keypad0":
          Class_GK50ELITE.GK50LP_US_Number = 40;
          break;
        case "RadioButton_KeypadComma":
          Class_GK50ELITE.GK50LP_US_Number = 41;
          break;
        case "RadioButton_KeypadEnter":
          Class_GK50ELITE.GK50LP_US_Number = 42;
          break;
        case "RadioButton_GraveAccentAndTilde":
          Class_GK50ELITE.GK50LP_US_Number = 43;
          break;
        case "RadioButton_1":
          Class_GK50ELITE.GK50LP_US_Number = 44;
          break;
        case "RadioButton_2":
          Class_GK50ELITE.GK50LP_US_Number = 45;
          break;
        case "RadioButton_3":
          Class_GK50ELITE.GK50LP_US_Number = 46;
          break;
        case "RadioButton_4":
          Class_GK50ELITE.GK50LP_US_Number = 47;
          break;
        case "RadioButton_5":
          Class_GK50ELITE.GK50LP_US_Number = 48;
          break;
        case "RadioButton_6":
          Class_GK50ELITE.GK50LP_US_Number = 49;
          break;
        case "RadioButton_7":
          Class_GK50ELITE.GK50LP_US_Number = 50;
          break;
        case "RadioButton_8":
          Class_GK50ELITE.GK50LP_US_Number = 51;
          break;
        case "RadioButton_9":
          Class_GK50ELITE.GK50LP_US_Number = 52;
          break;
        case "RadioButton_0":
          Class_GK50ELITE.GK50LP_US_Number = 53;
          break;
        case "RadioButton_MinusAndUnderscore":
          Class_GK50ELITE.GK50LP_US_Number = 54;
          break;
        case "RadioButton_EqualsAndPlus":
          Class_GK50ELITE.GK50LP_US_Number = 55;
          break;
        case "RadioButton_Backspace":
          Class_GK50ELITE.GK50LP_US_Number = 56;
          break;
        case "RadioButton_Tab":
          Class_GK50ELITE.GK50LP_US_Number = 57;
          break;
        case "RadioButton_Q":
          Class_GK50ELITE.GK50LP_US_Number = 58;
          break;
        case "RadioButton_W":
          Class_GK50ELITE.GK50LP_US_Number = 59;
          break;
        case "RadioButton_E":
          Class_GK50ELITE.GK50LP_US_Number = 60;
          break;
        case "RadioButton_R":
          Class_GK50ELITE.GK50LP_US_Number = 61;
          break;
        case "RadioButton_T":
          Class_GK50ELITE.GK50LP_US_Number = 62;
          break;
        case "RadioButton_Y":
          Class_GK50ELITE.GK50LP_US_Number = 63;
          break;
        case "RadioButton_U":
          Class_GK50ELITE.GK50LP_US_Number = 64;
          break;
        case "RadioButton_I":
          Class_GK50ELITE.GK50LP_US_Number = 65;
          break;
        case "RadioButton_O":
          Class_GK50ELITE.GK50LP_US_Number = 66;
          break;
        case "RadioButton_P":
          Class_GK50ELITE.GK50LP_US_Number = 67;
          break;
        case "RadioButton_BracketLeft":
          Class_GK50ELITE.GK50LP_US_Number = 68;
          break;
        case "RadioButton_BracketRight":
          Class_GK50ELITE.GK50LP_US_Number = 69;
          break;
        // Backslash exists only in this list and takes row 70. This moves CapsLock and every later
        // key one row higher than in the Japanese list.
        case "RadioButton_Backslash":
          Class_GK50ELITE.GK50LP_US_Number = 70;
          break;
        case "RadioButton_CapsLock":
          Class_GK50ELITE.GK50LP_US_Number = 71;
          break;
        case "RadioButton_A":
          Class_GK50ELITE.GK50LP_US_Number = 72;
          break;
        case "RadioButton_S":
          Class_GK50ELITE.GK50LP_US_Number = 73;
          break;
        case "RadioButton_D":
          Class_GK50ELITE.GK50LP_US_Number = 74;
          break;
        case "RadioButton_F":
          Class_GK50ELITE.GK50LP_US_Number = 75;
          break;
        case "RadioButton_G":
          Class_GK50ELITE.GK50LP_US_Number = 76;
          break;
        case "RadioButton_H":
          Class_GK50ELITE.GK50LP_US_Number = 77;
          break;
        case "RadioButton_J":
          Class_GK50ELITE.GK50LP_US_Number = 78;
          break;
        case "RadioButton_K":
          Class_GK50ELITE.GK50LP_US_Number = 79;
          break;
        case "RadioButton_L":
          Class_GK50ELITE.GK50LP_US_Number = 80;
          break;
        case "RadioButton_SemicolonAndColon":
          Class_GK50ELITE.GK50LP_US_Number = 81;
          break;
        case "RadioButton_ApostropheAndDoubleQuote":
          Class_GK50ELITE.GK50LP_US_Number = 82;
          break;
        case "RadioButton_Enter":
          Class_GK50ELITE.GK50LP_US_Number = 83;
          break;
        case "RadioButton_LeftShift":
          Class_GK50ELITE.GK50LP_US_Number = 84;
          break;
        case "RadioButton_Z":
          Class_GK50ELITE.GK50LP_US_Number = 85;
          break;
        case "RadioButton_X":
          Class_GK50ELITE.GK50LP_US_Number = 86;
          break;
        case "RadioButton_C":
          Class_GK50ELITE.GK50LP_US_Number = 87;
          break;
        case "RadioButton_V":
          Class_GK50ELITE.GK50LP_US_Number = 88;
          break;
        case "RadioButton_B":
          Class_GK50ELITE.GK50LP_US_Number = 89;
          break;
        case "RadioButton_N":
          Class_GK50ELITE.GK50LP_US_Number = 90;
          break;
        case "RadioButton_M":
          Class_GK50ELITE.GK50LP_US_Number = 91;
          break;
        case "RadioButton_CommaAndLessThan":
          Class_GK50ELITE.GK50LP_US_Number = 92;
          break;
        case "RadioButton_PeriodAndBiggerThan":
          Class_GK50ELITE.GK50LP_US_Number = 93;
          break;
        case "RadioButton_SlashAndQuestionMark":
          Class_GK50ELITE.GK50LP_US_Number = 94;
          break;
        case "RadioButton_RightShift":
          Class_GK50ELITE.GK50LP_US_Number = 95;
          break;
        case "RadioButton_LeftCtrl":
          Class_GK50ELITE.GK50LP_US_Number = 96;
          break;
        case "RadioButton_LeftGui":
          Class_GK50ELITE.GK50LP_US_Number = 97;
          break;
        case "RadioButton_LeftAlt":
          Class_GK50ELITE.GK50LP_US_Number = 98;
          break;
        case "RadioButton_Space":
          Class_GK50ELITE.GK50LP_US_Number = 99;
          break;
        case "RadioButton_RightAlt":
          Class_GK50ELITE.GK50LP_US_Number = 100;
          break;
        // RightGui is also only in this list, so RightCtrl and dragon end up two rows above their
        // Japanese rows (102 and 103 here, against 100 and 101).
        case "RadioButton_RightGui":
          Class_GK50ELITE.GK50LP_US_Number = 101;
          break;
        case "RadioButton_RightCtrl":
          Class_GK50ELITE.GK50LP_US_Number = 102;
          break;
        case "RadioButton_dragon":
          Class_GK50ELITE.GK50LP_US_Number = 103;
          break;
      }

      // The hover fill is white with alpha 33 out of 255, about 13 percent coverage, so the key
      // underneath stays visible. It replaces whatever fill the shape had before, including any
      // colour set elsewhere.
      Class_GK50ELITE.GK50_RadioButtonList_US[Class_GK50ELITE.GK50LP_US_Number].Fill = new SolidColorBrush(Color.FromArgb((byte) 33, byte.MaxValue, byte.MaxValue, byte.MaxValue));
      // An opaque white stroke outlines the hovered key. Unlike the Japanese click handler, this
      // handler replaces the stroke brush itself.
      Class_GK50ELITE.GK50_RadioButtonList_US[Class_GK50ELITE.GK50LP_US_Number].Stroke = new SolidColorBrush(Color.FromRgb(byte.MaxValue, byte.MaxValue, byte.MaxValue));
      // The 4-unit thickness matches the outline the click handler uses for a set Japanese key.
      Class_GK50ELITE.GK50_RadioButtonList_US[Class_GK50ELITE.GK50LP_US_Number].StrokeThickness = 4.0;
      // Opacity is set to 1.0, so only the fill's low alpha decides how much of the key shows
      // through. The click handler uses 0.4 instead.
      Class_GK50ELITE.GK50_RadioButtonList_US[Class_GK50ELITE.GK50LP_US_Number].Opacity = 1.0;
    }
  }
}
