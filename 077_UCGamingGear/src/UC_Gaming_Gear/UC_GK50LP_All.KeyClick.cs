/*
 * Handles a left-button release over the on-screen keyboard to choose which key the edited macro
 * is bound to. A first pass finds the hovered key button for the current layout language and
 * keyboard model and reads that key's index from column 1 of the matching layout table into
 * MacroKeyIndexPreTest. That candidate is checked against the keys held by the 30 macro slots, and
 * a clash with another slot shows a popup and stops there. Otherwise the candidate becomes
 * MacroKeyIndex and a second pass clears every scanned button and highlights the hovered one in a
 * platform-dependent colour. The macro editor is then reset and either ChangeMacro runs or the
 * recorded step lists are cleared.
 */
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Newtonsoft.Json;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Security.Principal;
namespace UC_Gaming_Gear
{
	public partial class UC_GK50LP_All : UserControl
	{
		/// <summary>
		/// All key state lives on the shared Device_Keyboard_GK50LP_All object reached through
		/// DataCenter._MainWindow, so this handler reads and writes fields there rather than on
		/// this control. Both passes identify the key only through IsMouseOver, so the result
		/// depends on which button is under the pointer when the button is released.
		/// </summary>
		private void PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
			// A non-zero importing value makes this handler consume exactly one release: the flag
			// goes back to 0 and the method returns before any lookup, so the key choice,
			// highlights and macro lists stay as they were, and the next release is handled
			// normally.
			if (importing != 0)
			{
				importing = 0;
				return;
			}
			// First pass: only looks up the candidate key. The language picks the button list and
			// layout table, and the keyboard type picks how many buttons are scanned. A language
			// or type with no case here leaves MacroKeyIndexPreTest at whatever value it held
			// before this click.
			switch (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language)
            {
                // US and KR share one button list and the GK50_US table.
                case Class_Keyboard_GK50LP_All.EnumLanguage.US:
                case Class_Keyboard_GK50LP_All.EnumLanguage.KR:
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.GK50_LP:
						case MainWindow.EnumKeyboardType.GK71_Sonic:
						case MainWindow.EnumKeyboardType.GK50_Elite:
						case MainWindow.EnumKeyboardType.GK41:
						case MainWindow.EnumKeyboardType.GK41_Lite:
						case MainWindow.EnumKeyboardType.GK41_STALKER2:
						case MainWindow.EnumKeyboardType.STRIKE600:
                            // Full-size models scan positions 0 to 102, so the list must hold at
                            // least 103 buttons or indexing throws. Example: hovering the button
                            // at position 5 sets MacroKeyIndexPreTest to GK50_US[5, 1], the value
                            // in column 1 of row 5, not the position 5 itself. The loop does not
                            // stop at a match, so if more than one button reported IsMouseOver the
                            // last one would win.
                            for (int i = 0; i < 103; i++)
                            {
                                if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].IsMouseOver)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexPreTest = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_US[i, 1];
                                }
                            }
							break;
                        // The two TKL models scan only the first 86 buttons of the same US list
                        // and table, so positions 86 and above are never considered for them.
                        case MainWindow.EnumKeyboardType.GK50_LPTKL:
						case MainWindow.EnumKeyboardType.GK50_EliteTKL:
							for (int i = 0; i < 86; i++)
							{
								if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].IsMouseOver)
								{
									DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexPreTest = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_US[i, 1];
								}
							}
							break;
					}
					break;
                // EU uses its own button list and the GK50_EU table, with one more button than US
                // in each group: 104 for full-size models and 87 for TKL.
                case Class_Keyboard_GK50LP_All.EnumLanguage.EU:
					switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.GK50_LP:
						case MainWindow.EnumKeyboardType.GK71_Sonic:
						case MainWindow.EnumKeyboardType.GK50_Elite:
						case MainWindow.EnumKeyboardType.GK41:
						case MainWindow.EnumKeyboardType.GK41_Lite:
						case MainWindow.EnumKeyboardType.GK41_STALKER2:
						case MainWindow.EnumKeyboardType.STRIKE600:
							for (int i = 0; i < 104; i++)
							{
								if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].IsMouseOver)
								{
									DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexPreTest = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_EU[i, 1];
								}
							}
							break;
						case MainWindow.EnumKeyboardType.GK50_LPTKL:
						case MainWindow.EnumKeyboardType.GK50_EliteTKL:
							for (int i = 0; i < 87; i++)
							{
								if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].IsMouseOver)
								{
									DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexPreTest = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_EU[i, 1];
								}
							}
							break;
					}
					break;
                // JP is the only language whose table also depends on the model: GK50_LP and the
                // GK41 variants read GK50_JP over 108 buttons, the two TKL models and GK50_Elite
                // read GK50_JP_Elite over 91, 90 and 107 buttons, and GK71_Sonic and STRIKE600
                // read GK50_JP_Sonic over 107. Every branch still takes column 1 of the row
                // matching the button position.
                case Class_Keyboard_GK50LP_All.EnumLanguage.JP:
					switch (DataCenter._MainWindow.KeyboardType)
                    {
						case MainWindow.EnumKeyboardType.GK50_LP:
                        case MainWindow.EnumKeyboardType.GK41:
						case MainWindow.EnumKeyboardType.GK41_Lite:
						case MainWindow.EnumKeyboardType.GK41_STALKER2:
							for (int index = 0; index < 108; index++)
							{
								if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[index].IsMouseOver)
								{
									DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexPreTest = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_JP[index, 1];
								}
							}
							break;
						// GK50_LPTKL and GK50_EliteTKL share GK50_JP_Elite but scan 91 and 90
						// buttons, so they read different-length prefixes of the same table.
						case MainWindow.EnumKeyboardType.GK50_LPTKL:
							for (int i = 0; i < 91; i++)
							{
								if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].IsMouseOver)
								{
									DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexPreTest = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_JP_Elite[i, 1];
								}
							}
							break;
						case MainWindow.EnumKeyboardType.GK50_EliteTKL:
							for (int i = 0; i < 90; i++)
							{
								if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].IsMouseOver)
								{
									DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexPreTest = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_JP_Elite[i, 1];
								}
							}
							break;
						// GK50_Elite reads the same GK50_JP_Elite table as the TKL models but over
						// 107 positions, so that table must have at least 107 rows.
						case MainWindow.EnumKeyboardType.GK50_Elite:
							for (int i = 0; i < 107; i++)
							{
								if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].IsMouseOver)
								{
									DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexPreTest = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_JP_Elite[i, 1];
								}
							}
							break;
						case MainWindow.EnumKeyboardType.GK71_Sonic:
                        case MainWindow.EnumKeyboardType.STRIKE600:
							for (int index = 0; index < 107; index++)
							{
								if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[index].IsMouseOver)
								{
									DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexPreTest = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_JP_Sonic[index, 1];
								}
							}
							break;
					}
                    break;
            }

            // Rejects a key already bound to a different macro slot. MacroKeyIndexReal_Array holds
            // one key index for each of 30 slots, and MacroNumber is the slot being edited, so
            // matching that slot's own entry is not a clash. Example: if the candidate equals
            // entry 3 and MacroNumber is 7, isOverlap becomes true; if MacroNumber is 3, entry 3
            // is skipped and the key can be accepted.
            bool isOverlap = false;
            for(int i = 0; i< 30; i++)
            {
                if(DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexPreTest == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal_Array[i] && i != DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroNumber)
                {
                    // On a clash MacroKeyIndexPre is set back to the current MacroKeyIndex; the
                    // loop keeps going, but every further match writes the same value.
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexPre = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndex;
                    isOverlap = true;
                }
            }
            // The clash path returns before MacroKeyIndex or any highlight changes, so the
            // previously chosen key stays selected and highlighted, and the editor reset below
            // does not run.
            if (isOverlap)
            {
                // The message text is looked up by the StringCheckMacro resource key, and the main
                // window's popup grid is made visible to show it.
                DataCenter._MainWindow._content.Text = this.TryFindResource("StringCheckMacro") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                return;
            }
            // Only here is the candidate committed. The comparison with MacroKeyIndexReal near the
            // end reads MacroKeyIndex, so this assignment must come before it.
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexPreTest;
		
			// Second pass repaints the same buttons the first pass scanned, with the same language
			// and model grouping, and records the hovered position. For JP, GK50_Elite is grouped
			// here with GK71_Sonic and STRIKE600; it covers 107 buttons in both passes.
			switch (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language)
			{
				case Class_Keyboard_GK50LP_All.EnumLanguage.US:
				case Class_Keyboard_GK50LP_All.EnumLanguage.KR:
					switch (DataCenter._MainWindow.KeyboardType)
					{
						case MainWindow.EnumKeyboardType.GK50_LP:
						case MainWindow.EnumKeyboardType.GK71_Sonic:
						case MainWindow.EnumKeyboardType.GK50_Elite:
						case MainWindow.EnumKeyboardType.GK41:
						case MainWindow.EnumKeyboardType.GK41_Lite:
						case MainWindow.EnumKeyboardType.GK41_STALKER2:
						case MainWindow.EnumKeyboardType.STRIKE600:
							// Each button is first cleared to a fully transparent fill and stroke
							// (alpha 0) and then, if hovered, repainted. After the loop only the
							// hovered key carries a highlight. If nothing is hovered, every
							// scanned key ends up cleared and selectedKeyIndex keeps its old
							// value.
							for (int i = 0; i < 103; i++)
							{
								DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].IsMouseOver)
								{
									// selectedKeyIndex records the visual position of the hovered button, not
									// the key index from the table.
									selectedKeyIndex = i;

									// The highlight colour depends on
									// DataCenter.PlatformInfo.UI_Platform. Platforms 1, 2, 5, 6,
									// 8, 9, 13 to 16, 21 and 22 get pure red. Platforms 10, 11 and
									// 12 each get their own colour, and any other value, including
									// 0, falls through to the purple default. The fill uses a low
									// alpha over the same RGB as the opaque stroke, giving a faint
									// tint with a solid outline.
									if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 8 || DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 15 || DataCenter.PlatformInfo.UI_Platform == 16 || DataCenter.PlatformInfo.UI_Platform == 21 || DataCenter.PlatformInfo.UI_Platform == 22)
									{
										// An alpha of 33 out of 255 is about 13% opacity.
										// Color.FromRgb gives the stroke an alpha of 255, so the
										// outline is fully opaque.
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 10)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 11)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 12)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
									}
									else
									{
										// The purple default uses alpha 30, about 12% opacity,
										// slightly fainter than the 33 used by every other branch.
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}
								}
							}

							break;
						case MainWindow.EnumKeyboardType.GK50_LPTKL:
						case MainWindow.EnumKeyboardType.GK50_EliteTKL:
							// TKL models repaint only positions 0 to 85, the same range the first
							// pass scanned. Buttons beyond that are neither cleared nor
							// highlighted here, so any brush they already had stays.
							for (int i = 0; i < 86; i++)
							{
								DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].IsMouseOver)
								{
									// As in the full-size branch, this is the button position, so
									// it indexes the button list directly.
									selectedKeyIndex = i;

									if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 8 || DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 15 || DataCenter.PlatformInfo.UI_Platform == 16 || DataCenter.PlatformInfo.UI_Platform == 21 || DataCenter.PlatformInfo.UI_Platform == 22)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 10)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 11)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 12)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}
								}
							}
							break;
					}
					break;
				case Class_Keyboard_GK50LP_All.EnumLanguage.EU:
					switch (DataCenter._MainWindow.KeyboardType)
					{
						case MainWindow.EnumKeyboardType.GK50_LP:
						case MainWindow.EnumKeyboardType.GK71_Sonic:
						case MainWindow.EnumKeyboardType.GK50_Elite:
						case MainWindow.EnumKeyboardType.GK41:
						case MainWindow.EnumKeyboardType.GK41_Lite:
						case MainWindow.EnumKeyboardType.GK41_STALKER2:
						case MainWindow.EnumKeyboardType.STRIKE600:
							// EU repaints GK50_RadioButtonList_EU with the same
							// clear-then-highlight rule and colour choice as US, over 104 buttons
							// for full-size models.
							for (int i = 0; i < 104; i++)
							{
								DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].IsMouseOver)
								{
									selectedKeyIndex = i;

									if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 8 || DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 15 || DataCenter.PlatformInfo.UI_Platform == 16 || DataCenter.PlatformInfo.UI_Platform == 21 || DataCenter.PlatformInfo.UI_Platform == 22)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 10)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 11)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 12)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}
								}
							}

							break;
						case MainWindow.EnumKeyboardType.GK50_LPTKL:
						case MainWindow.EnumKeyboardType.GK50_EliteTKL:
							// EU TKL models repaint positions 0 to 86, matching the 87 scanned in
							// the first pass.
							for (int i = 0; i < 87; i++)
							{
								DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].IsMouseOver)
								{
									selectedKeyIndex = i;

									if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 8 || DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 15 || DataCenter.PlatformInfo.UI_Platform == 16 || DataCenter.PlatformInfo.UI_Platform == 21 || DataCenter.PlatformInfo.UI_Platform == 22)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 10)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 11)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 12)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}
								}
							}
							break;
					}
					break;
				case Class_Keyboard_GK50LP_All.EnumLanguage.JP:
					switch (DataCenter._MainWindow.KeyboardType)
					{
						case MainWindow.EnumKeyboardType.GK50_LP:
						case MainWindow.EnumKeyboardType.GK41:
						case MainWindow.EnumKeyboardType.GK41_Lite:
						case MainWindow.EnumKeyboardType.GK41_STALKER2:
							// JP full-size models without their own table branch repaint all 108
							// buttons, the same count the first pass scanned for them.
							for (int i = 0; i < 108; i++)
							{
								DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].IsMouseOver)
								{
									selectedKeyIndex = i;

									if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 8 || DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 15 || DataCenter.PlatformInfo.UI_Platform == 16 || DataCenter.PlatformInfo.UI_Platform == 21 || DataCenter.PlatformInfo.UI_Platform == 22)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 10)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 11)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 12)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}
								}
							}
							break;
						case MainWindow.EnumKeyboardType.GK50_LPTKL:
							// GK50_LPTKL repaints 91 JP buttons, and GK50_EliteTKL below repaints
							// 90, matching their lookup ranges.
							for (int i = 0; i < 91; i++)
							{
								DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].IsMouseOver)
								{
									selectedKeyIndex = i;

									if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 8 || DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 15 || DataCenter.PlatformInfo.UI_Platform == 16 || DataCenter.PlatformInfo.UI_Platform == 21 || DataCenter.PlatformInfo.UI_Platform == 22)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 10)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 11)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 12)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}
								}
							}
							break;
						case MainWindow.EnumKeyboardType.GK50_EliteTKL:
							for (int i = 0; i < 90; i++)
							{
								DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].IsMouseOver)
								{
									selectedKeyIndex = i;

									if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 8 || DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 15 || DataCenter.PlatformInfo.UI_Platform == 16 || DataCenter.PlatformInfo.UI_Platform == 21 || DataCenter.PlatformInfo.UI_Platform == 22)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 10)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 11)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 12)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}
								}
							}
							break;
						case MainWindow.EnumKeyboardType.GK71_Sonic:
						case MainWindow.EnumKeyboardType.GK50_Elite:
						case MainWindow.EnumKeyboardType.STRIKE600:
							// This group repaints 107 JP buttons for all three models, although in
							// the first pass GK50_Elite and the other two read different tables.
							for (int i = 0; i < 107; i++)
							{
								DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].IsMouseOver)
								{
									selectedKeyIndex = i;

									if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 8 || DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 15 || DataCenter.PlatformInfo.UI_Platform == 16 || DataCenter.PlatformInfo.UI_Platform == 21 || DataCenter.PlatformInfo.UI_Platform == 22)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 10)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 11)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 12)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}
								}
							}
							break;
					}
					break;
			}
			// The steps from here on run only after an accepted key, never after the import skip
			// or the clash popup.
			SetOthers(false);
			// The record checkbox is enabled and unchecked, so the editor leaves this click in a
			// non-recording state for the newly chosen key.
			CheckBox_MacroRecord.IsEnabled = true;
			CheckBox_MacroRecord.IsChecked = false;
			// GetButtonData is called after MacroKeyIndex has been updated, so it sees the new
			// key.
			DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetButtonData();
            // The newly committed key is compared with MacroKeyIndexReal. When they match,
            // ChangeMacro is called. Otherwise both HookHandle step lists are emptied so no
            // previously recorded steps remain in them.
            if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndex == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal)
            {
				ChangeMacro();
			}
            else   //不為當前Macro
            {
				//清空存储的Macro步骤
				HookHandle.Keyboard_MacroAllStepList.Clear();
				HookHandle.Keyboard_myStringLists.Clear();
			}
			// On every path that reaches this line, MacroKeyIndexPre ends up equal to
			// MacroKeyIndex. The clash path also set it to MacroKeyIndex, the value before the
			// rejected click, so in both cases it holds the key that is selected when the handler
			// returns.
			DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexPre = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndex;
		}
    }
}
