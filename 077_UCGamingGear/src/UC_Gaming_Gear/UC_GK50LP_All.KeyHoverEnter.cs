/*
 * Highlights the on-screen key shape that the mouse pointer is over, by scanning the shape list
 * that matches the current layout language. All inputs come from shared state on DataCenter. The
 * device object supplies the layout language and the three per-language shape lists, the main
 * window supplies the keyboard model, and PlatformInfo supplies the UI_Platform code that picks
 * the highlight colour. The model decides how many leading entries of the chosen list are scanned,
 * and each scanned entry that reports IsMouseOver gets a new translucent fill brush and an opaque
 * stroke brush of the same colour. Nothing is returned, and no colour is reset here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Management;


namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GK50LP_All.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GK50LP_All : UserControl
    {
        /// <summary>
        /// Both parameters are ignored. The hovered key is found by polling IsMouseOver on every
        /// scanned shape, not from sender, so a call while no scanned shape is hovered changes
        /// nothing.
        /// </summary>
        private void MouseEnter(object sender, MouseEventArgs e)
        {
			// US and KR share one list and one set of counts, while EU and JP each have their own.
			// Any other language value matches no case, and the method returns without touching a
			// key.
			switch (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language)
			{
				case Class_Keyboard_GK50LP_All.EnumLanguage.US:
				case Class_Keyboard_GK50LP_All.EnumLanguage.KR:
					// Only the nine models listed below are handled. Any other model leaves this
					// switch without recolouring anything.
					switch (DataCenter._MainWindow.KeyboardType)
					{
						case MainWindow.EnumKeyboardType.GK50_LP:
						case MainWindow.EnumKeyboardType.GK50_LPTKL:
						case MainWindow.EnumKeyboardType.GK71_Sonic:
						case MainWindow.EnumKeyboardType.GK50_Elite:
						case MainWindow.EnumKeyboardType.GK50_EliteTKL:
						case MainWindow.EnumKeyboardType.GK41:
						case MainWindow.EnumKeyboardType.GK41_Lite:
						case MainWindow.EnumKeyboardType.GK41_STALKER2:
						case MainWindow.EnumKeyboardType.STRIKE600:

							// Example: GK50_LP, GK71_Sonic, GK41 and STRIKE600 scan 103 entries,
							// and only GK50_LPTKL and GK50_EliteTKL drop to 86. The US list must
							// hold at least keyCount entries, or indexing past its end throws.
							int keyCount = 103;
							if ((DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK50_LPTKL) || (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK50_EliteTKL))
								keyCount = 86;

							// The loop does not stop at the first hovered entry, so every entry
							// that reports IsMouseOver in the same pass is recoloured.
							for (int k = 0; k < keyCount; k++)
							{
								if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[k].IsMouseOver)
								{
									// Thirteen UI_Platform codes share the first colour, and 0x0A,
									// 0x0B and 0x0C each get their own. Every other code, for
									// example 0x03, 0x04 or 0x11 to 0x14, falls through to the
									// final else.
									if ((DataCenter.PlatformInfo.UI_Platform == 0x01) || (DataCenter.PlatformInfo.UI_Platform == 0x02) || (DataCenter.PlatformInfo.UI_Platform == 0x05) || (DataCenter.PlatformInfo.UI_Platform == 0x06) || (DataCenter.PlatformInfo.UI_Platform == 0x07) || (DataCenter.PlatformInfo.UI_Platform == 0x08) || (DataCenter.PlatformInfo.UI_Platform == 0x09)
										|| (DataCenter.PlatformInfo.UI_Platform == 0x0D) || (DataCenter.PlatformInfo.UI_Platform == 0x0E) || (DataCenter.PlatformInfo.UI_Platform == 0x0F) || (DataCenter.PlatformInfo.UI_Platform == 0x10) || (DataCenter.PlatformInfo.UI_Platform == 0x15) | (DataCenter.PlatformInfo.UI_Platform == 0x16))
									{
										// Each string is parsed as base-16 text, and
										// Convert.ToInt32 accepts the 0x prefix, so "0x21" becomes
										// alpha 33 out of 255. The fill is therefore RGB (255, 0,
										// 0) at about 13 percent opacity.
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[k].Fill = new SolidColorBrush(Color.FromArgb(Convert.ToByte(Convert.ToInt32("0x21", 16)), Convert.ToByte(Convert.ToInt32("0xFF", 16)), Convert.ToByte(Convert.ToInt32("0x00", 16)), Convert.ToByte(Convert.ToInt32("0x00", 16))));
										// The stroke uses the fill's RGB through FromRgb, which
										// sets alpha to 255, so the outline is fully opaque over
										// the faint fill.
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[k].Stroke = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Convert.ToInt32("0xFF", 16)), Convert.ToByte(Convert.ToInt32("0x00", 16)), Convert.ToByte(Convert.ToInt32("0x00", 16))));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 0x0A)
									{
										// For platform 0x0A, both brushes use RGB (0x95, 0x3B,
										// 0x3B), and the fill keeps the same 0x21 alpha as the
										// first branch.
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[k].Fill = new SolidColorBrush(Color.FromArgb(Convert.ToByte(Convert.ToInt32("0x21", 16)), Convert.ToByte(Convert.ToInt32("0x95", 16)), Convert.ToByte(Convert.ToInt32("0x3B", 16)), Convert.ToByte(Convert.ToInt32("0x3B", 16))));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[k].Stroke = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Convert.ToInt32("0x95", 16)), Convert.ToByte(Convert.ToInt32("0x3B", 16)), Convert.ToByte(Convert.ToInt32("0x3B", 16))));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 0x0B)
									{
										// For platform 0x0B, both brushes use RGB (0xEE, 0x99,
										// 0x1A), with the fill again at alpha 0x21.
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[k].Fill = new SolidColorBrush(Color.FromArgb(Convert.ToByte(Convert.ToInt32("0x21", 16)), Convert.ToByte(Convert.ToInt32("0xEE", 16)), Convert.ToByte(Convert.ToInt32("0x99", 16)), Convert.ToByte(Convert.ToInt32("0x1A", 16))));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[k].Stroke = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Convert.ToInt32("0xEE", 16)), Convert.ToByte(Convert.ToInt32("0x99", 16)), Convert.ToByte(Convert.ToInt32("0x1A", 16))));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 0x0C)
									{
										// For platform 0x0C, both brushes use RGB (0xE8, 0x51,
										// 0x97), with the fill at alpha 0x21.
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[k].Fill = new SolidColorBrush(Color.FromArgb(Convert.ToByte(Convert.ToInt32("0x21", 16)), Convert.ToByte(Convert.ToInt32("0xE8", 16)), Convert.ToByte(Convert.ToInt32("0x51", 16)), Convert.ToByte(Convert.ToInt32("0x97", 16))));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[k].Stroke = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Convert.ToInt32("0xE8", 16)), Convert.ToByte(Convert.ToInt32("0x51", 16)), Convert.ToByte(Convert.ToInt32("0x97", 16))));
									}
									else
									{
										// The fallback fill has alpha 0x1E (30), slightly lower
										// than the 33 used by the other branches. Both brushes use
										// RGB (0x7E, 0x57, 0xC5).
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[k].Fill = new SolidColorBrush(Color.FromArgb(Convert.ToByte(Convert.ToInt32("0x1E", 16)), Convert.ToByte(Convert.ToInt32("0x7E", 16)), Convert.ToByte(Convert.ToInt32("0x57", 16)), Convert.ToByte(Convert.ToInt32("0xC5", 16))));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[k].Stroke = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Convert.ToInt32("0x7E", 16)), Convert.ToByte(Convert.ToInt32("0x57", 16)), Convert.ToByte(Convert.ToInt32("0xC5", 16))));
									}
								}

							}
							// The inner switch has no default, so an unlisted model goes straight
							// to the outer break.
							break;
					}
					break;
				// The EU layout handles the same nine models and uses the same colour rules as
				// US/KR. It reads GK50_RadioButtonList_EU instead and scans one more entry for
				// each model.
				case Class_Keyboard_GK50LP_All.EnumLanguage.EU:
					switch (DataCenter._MainWindow.KeyboardType)
					{
						case MainWindow.EnumKeyboardType.GK50_LP:
						case MainWindow.EnumKeyboardType.GK50_LPTKL:
						case MainWindow.EnumKeyboardType.GK71_Sonic:
						case MainWindow.EnumKeyboardType.GK50_Elite:
						case MainWindow.EnumKeyboardType.GK50_EliteTKL:
						case MainWindow.EnumKeyboardType.GK41:
						case MainWindow.EnumKeyboardType.GK41_Lite:
						case MainWindow.EnumKeyboardType.GK41_STALKER2:
						case MainWindow.EnumKeyboardType.STRIKE600:

							// Example: a GK50_EliteTKL or GK50_LPTKL on the EU layout scans 87
							// entries, and every other listed model scans 104. The EU list must be
							// at least that long, or indexing throws.
							int keyCount = 104;
							if ((DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK50_LPTKL) || (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK50_EliteTKL))
								keyCount = 87;

							for (int k = 0; k < keyCount; k++)
							{
								// EU entries at or beyond keyCount are never checked, so they are
								// never highlighted by this handler.
								if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[k].IsMouseOver)
								{
									// These are the same thirteen codes as the US branch, listed
									// in a different order. Order does not matter, because any
									// match selects the first colour.
									if ((DataCenter.PlatformInfo.UI_Platform == 0x01) || (DataCenter.PlatformInfo.UI_Platform == 0x02) || (DataCenter.PlatformInfo.UI_Platform == 0x05) || (DataCenter.PlatformInfo.UI_Platform == 0x06) || (DataCenter.PlatformInfo.UI_Platform == 0x08) || (DataCenter.PlatformInfo.UI_Platform == 0x07)
										|| (DataCenter.PlatformInfo.UI_Platform == 0x09) || (DataCenter.PlatformInfo.UI_Platform == 0x0D) || (DataCenter.PlatformInfo.UI_Platform == 0x0E) || (DataCenter.PlatformInfo.UI_Platform == 0x0F) || (DataCenter.PlatformInfo.UI_Platform == 0x10) || (DataCenter.PlatformInfo.UI_Platform == 0x15) | (DataCenter.PlatformInfo.UI_Platform == 0x16))
									{
										// The colour tables are repeated separately in each
										// language branch. A colour changed here is not picked up
										// by the US/KR or JP branches, so all three must be edited
										// together to keep the highlight consistent.
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[k].Fill = new SolidColorBrush(Color.FromArgb(Convert.ToByte(Convert.ToInt32("0x21", 16)), Convert.ToByte(Convert.ToInt32("0xFF", 16)), Convert.ToByte(Convert.ToInt32("0x00", 16)), Convert.ToByte(Convert.ToInt32("0x00", 16))));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[k].Stroke = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Convert.ToInt32("0xFF", 16)), Convert.ToByte(Convert.ToInt32("0x00", 16)), Convert.ToByte(Convert.ToInt32("0x00", 16))));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 0x0A)
									{
										// This is the 0x0A colour again, and it has to match the
										// US/KR and JP copies by hand.
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[k].Fill = new SolidColorBrush(Color.FromArgb(Convert.ToByte(Convert.ToInt32("0x21", 16)), Convert.ToByte(Convert.ToInt32("0x95", 16)), Convert.ToByte(Convert.ToInt32("0x3B", 16)), Convert.ToByte(Convert.ToInt32("0x3B", 16))));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[k].Stroke = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Convert.ToInt32("0x95", 16)), Convert.ToByte(Convert.ToInt32("0x3B", 16)), Convert.ToByte(Convert.ToInt32("0x3B", 16))));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 0x0B)
									{
										// This is the 0x0B colour again, duplicated from the US/KR
										// branch.
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[k].Fill = new SolidColorBrush(Color.FromArgb(Convert.ToByte(Convert.ToInt32("0x21", 16)), Convert.ToByte(Convert.ToInt32("0xEE", 16)), Convert.ToByte(Convert.ToInt32("0x99", 16)), Convert.ToByte(Convert.ToInt32("0x1A", 16))));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[k].Stroke = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Convert.ToInt32("0xEE", 16)), Convert.ToByte(Convert.ToInt32("0x99", 16)), Convert.ToByte(Convert.ToInt32("0x1A", 16))));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 0x0C)
									{
										// This is the 0x0C colour again, duplicated from the US/KR
										// branch.
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[k].Fill = new SolidColorBrush(Color.FromArgb(Convert.ToByte(Convert.ToInt32("0x21", 16)), Convert.ToByte(Convert.ToInt32("0xE8", 16)), Convert.ToByte(Convert.ToInt32("0x51", 16)), Convert.ToByte(Convert.ToInt32("0x97", 16))));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[k].Stroke = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Convert.ToInt32("0xE8", 16)), Convert.ToByte(Convert.ToInt32("0x51", 16)), Convert.ToByte(Convert.ToInt32("0x97", 16))));
									}
									else
									{
										// This fallback repeats the lower 0x1E alpha of the US/KR
										// fallback.
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[k].Fill = new SolidColorBrush(Color.FromArgb(Convert.ToByte(Convert.ToInt32("0x1E", 16)), Convert.ToByte(Convert.ToInt32("0x7E", 16)), Convert.ToByte(Convert.ToInt32("0x57", 16)), Convert.ToByte(Convert.ToInt32("0xC5", 16))));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[k].Stroke = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Convert.ToInt32("0x7E", 16)), Convert.ToByte(Convert.ToInt32("0x57", 16)), Convert.ToByte(Convert.ToInt32("0xC5", 16))));
									}
								}
							}
							// The EU branch ends here, and any unlisted model has already skipped
							// the loop.
							break;
					}
					break;
				// JP is the only language whose count varies by more than the TKL check. Three
				// separate counts apply besides the default.
				case Class_Keyboard_GK50LP_All.EnumLanguage.JP:
					switch (DataCenter._MainWindow.KeyboardType)
					{
						case MainWindow.EnumKeyboardType.GK50_LP:
						case MainWindow.EnumKeyboardType.GK50_LPTKL:
						case MainWindow.EnumKeyboardType.GK71_Sonic:
						case MainWindow.EnumKeyboardType.GK50_Elite:
						case MainWindow.EnumKeyboardType.GK50_EliteTKL:
						case MainWindow.EnumKeyboardType.GK41:
						case MainWindow.EnumKeyboardType.GK41_Lite:
						case MainWindow.EnumKeyboardType.GK41_STALKER2:
						case MainWindow.EnumKeyboardType.STRIKE600:

							// Counts by model: GK50_LPTKL scans 91 and GK50_EliteTKL scans 90.
							// GK71_Sonic, GK50_Elite and STRIKE600 scan 107, and GK50_LP, GK41,
							// GK41_Lite and GK41_STALKER2 keep 108. Unlike US and EU, the two TKL
							// models differ here by one entry, so their checks cannot be merged.
							int keyCount = 108;
							if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK50_LPTKL)
								keyCount = 91;
							else if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK50_EliteTKL)
								keyCount = 90;
							else if ((DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK71_Sonic) || (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK50_Elite) || (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.STRIKE600))
								keyCount = 107;

							// Example: with a GK50_Elite the loop runs k from 0 to 106, so index
							// 107 of the JP list is never checked even if it exists.
							for (int k = 0; k < keyCount; k++)
							{
								// This reads the JP list, which must hold at least keyCount
								// entries for the current model.
								if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[k].IsMouseOver)
								{
									// The colour choice here is identical to the US/KR and EU
									// branches.
									if ((DataCenter.PlatformInfo.UI_Platform == 0x01) || (DataCenter.PlatformInfo.UI_Platform == 0x02) || (DataCenter.PlatformInfo.UI_Platform == 0x05) || (DataCenter.PlatformInfo.UI_Platform == 0x06) || (DataCenter.PlatformInfo.UI_Platform == 0x08) || (DataCenter.PlatformInfo.UI_Platform == 0x07)
										|| (DataCenter.PlatformInfo.UI_Platform == 0x09) || (DataCenter.PlatformInfo.UI_Platform == 0x0D) || (DataCenter.PlatformInfo.UI_Platform == 0x0E) || (DataCenter.PlatformInfo.UI_Platform == 0x0F) || (DataCenter.PlatformInfo.UI_Platform == 0x10) || (DataCenter.PlatformInfo.UI_Platform == 0x15) | (DataCenter.PlatformInfo.UI_Platform == 0x16))
									{
										// The JP copy of the first colour uses a translucent red
										// fill at alpha 0x21.
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[k].Fill = new SolidColorBrush(Color.FromArgb(Convert.ToByte(Convert.ToInt32("0x21", 16)), Convert.ToByte(Convert.ToInt32("0xFF", 16)), Convert.ToByte(Convert.ToInt32("0x00", 16)), Convert.ToByte(Convert.ToInt32("0x00", 16))));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Convert.ToInt32("0xFF", 16)), Convert.ToByte(Convert.ToInt32("0x00", 16)), Convert.ToByte(Convert.ToInt32("0x00", 16))));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 0x0A)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[k].Fill = new SolidColorBrush(Color.FromArgb(Convert.ToByte(Convert.ToInt32("0x21", 16)), Convert.ToByte(Convert.ToInt32("0x95", 16)), Convert.ToByte(Convert.ToInt32("0x3B", 16)), Convert.ToByte(Convert.ToInt32("0x3B", 16))));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Convert.ToInt32("0x95", 16)), Convert.ToByte(Convert.ToInt32("0x3B", 16)), Convert.ToByte(Convert.ToInt32("0x3B", 16))));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 0x0B)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[k].Fill = new SolidColorBrush(Color.FromArgb(Convert.ToByte(Convert.ToInt32("0x21", 16)), Convert.ToByte(Convert.ToInt32("0xEE", 16)), Convert.ToByte(Convert.ToInt32("0x99", 16)), Convert.ToByte(Convert.ToInt32("0x1A", 16))));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Convert.ToInt32("0xEE", 16)), Convert.ToByte(Convert.ToInt32("0x99", 16)), Convert.ToByte(Convert.ToInt32("0x1A", 16))));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 0x0C)
									{
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[k].Fill = new SolidColorBrush(Color.FromArgb(Convert.ToByte(Convert.ToInt32("0x21", 16)), Convert.ToByte(Convert.ToInt32("0xE8", 16)), Convert.ToByte(Convert.ToInt32("0x51", 16)), Convert.ToByte(Convert.ToInt32("0x97", 16))));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Convert.ToInt32("0xE8", 16)), Convert.ToByte(Convert.ToInt32("0x51", 16)), Convert.ToByte(Convert.ToInt32("0x97", 16))));
									}
									else
									{
										// This is the JP copy of the fallback colour. Keep it in
										// step with the other two fallbacks.
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[k].Fill = new SolidColorBrush(Color.FromArgb(Convert.ToByte(Convert.ToInt32("0x1E", 16)), Convert.ToByte(Convert.ToInt32("0x7E", 16)), Convert.ToByte(Convert.ToInt32("0x57", 16)), Convert.ToByte(Convert.ToInt32("0xC5", 16))));
										DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Convert.ToInt32("0x7E", 16)), Convert.ToByte(Convert.ToInt32("0x57", 16)), Convert.ToByte(Convert.ToInt32("0xC5", 16))));
									}
								}
							}
							// This ends the JP model case, and control falls through to the outer
							// break.
							break;
					}
					// Nothing after the switch runs, so an unhandled language or model leaves
					// every key's brushes as they were.
					break;
			}
		}

	}
}
