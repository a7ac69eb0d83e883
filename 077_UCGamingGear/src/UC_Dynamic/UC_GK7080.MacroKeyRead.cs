/*
 * Reads one macro setting from the keyboard over HID and shows the reply on the on-screen key
 * layout. ReadMacroKey builds a seven-byte request from the shared device object's Profile and
 * MacroNumber. It closes the request with an XOR check byte and passes it to
 * Class_Keyboard_GK7080.HY_HidCommunicate. Reply byte 1 picks the outcome: any value but 0xFF
 * enables macro recording and highlights every layout entry whose table code equals reply byte 0,
 * while 0xFF disables recording and clears every highlight in the active layout. Either way the
 * result is written back to the MacroKeyIndex fields on
 * DataCenter._MainWindow.Device_Keyboard_GK7080.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Dynamic
{
	public partial class UC_GK7080 : UserControl, System.Windows.Markup.IComponentConnector
	{
		/// <summary>
		/// The method reads readBuf right after the transfer returns and then sets WPF properties
		/// on shapes and CheckBox_MacroRecord, so it must run on the thread that owns those
		/// elements. Language selects one of six layout tables and the matching shape list. A
		/// Language value outside the six cases leaves every highlight unchanged, but the index
		/// fields are still updated.
		/// </summary>
		void ReadMacroKey()
		{
			// Request layout: three fixed leading bytes, then Profile and MacroNumber, a zero
			// byte, and a check byte in slot 6 that starts at zero and is filled by the loop
			// below.
			byte[] sendBuf = new byte[7] { 234, 5, 43, DataCenter._MainWindow.Device_Keyboard_GK7080.Profile, DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber, 0, 0 };
			// The check byte is the XOR of bytes 0 to 5. With Profile 0 and MacroNumber 0 it works
			// out as 234 ^ 5 = 239, 239 ^ 43 = 196, and the zero bytes leave 196. With Profile 1
			// and MacroNumber 2 it becomes 196 ^ 1 ^ 2 = 199. The loop must run after the first
			// six bytes are final and before the send.
			for (int i = 0; i < 6; i++)
			{
				sendBuf[6] = (byte)(sendBuf[6] ^ sendBuf[i]);
			}

			// Both buffers are 250 bytes. Only readBuf[0] and readBuf[1] are inspected afterwards,
			// and writeBuf is not read again in this method.
			byte[] readBuf = new byte[250];
			byte[] writeBuf = new byte[250];
			// Tells the transfer how many bytes of sendBuf to use; it must stay equal to the
			// request length of 7.
			byte length = 0x07;

			// The request, its length and both buffers go to the shared transfer routine, and the
			// reply is read from readBuf as soon as the call returns.
			Class_Keyboard_GK7080.HY_HidCommunicate(sendBuf, length, readBuf, writeBuf);

			// 0xFF in reply byte 1 is the only value that takes the clearing path; every other
			// value is treated as a valid key code carried in byte 0.
			if (readBuf[1] != 0xff)
			{
				// Recording is enabled only when a key code came back. Within this method,
				// SetBorder(false) here and SetBorder(true) in the else branch follow the same
				// outcome.
				CheckBox_MacroRecord.IsEnabled = true;
				SetBorder(false);

				// Each case scans the layout table for the active Language, compares column 1 of
				// each row with the reply code, and colours the matching shape. Shapes that do not
				// match are left as they were, so earlier highlights are not cleared on this path.
				switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
				{
					case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
						#region//GK80 US==========================================================================================================

						// The loop does not stop at the first match. Every row whose column 1
						// equals the reply code gets highlighted, and selectedKeyIndex ends up holding the last
						// match.
						for (int k = 0; k < 102; k++)
						{
							// Column 1 of the table holds the code compared against the reply. Row
							// k maps to shape list entry k, or to k - 2 past the threshold below.
							if (readBuf[0] == DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_US[k, 1])
							{
								// Rows 82 and up are drawn by list entries two lower: row 82 goes
								// to entry 80 and row 101 to entry 99. This loop therefore
								// addresses the US list only at indices 0 to 99.
								if (k > 81)
								{
									// selectedKeyIndex stores the highlight-list index, not the table row, so
									// it carries the same shift of two.
									selectedKeyIndex = k - 2;
									// UI_Platform chooses the highlight colour. A value of 2 gives
									// a translucent blue fill (alpha 30) with a solid blue
									// outline, 1 gives a translucent red fill (alpha 33) with a
									// red outline, and any other value gives a translucent purple
									// fill with a purple outline. The same three-way choice is
									// repeated in all twelve branches, so a colour change must be
									// made in each of them.
									if (DataCenter.PlatformInfo.UI_Platform == 2)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[k - 2].Fill = new SolidColorBrush(Color.FromArgb(30, 48, 134, 192));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[k - 2].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 1)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[k - 2].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[k - 2].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[k - 2].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[k - 2].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}
								}
								else
								{
									// Rows 0 to 81 map one to one onto the shape list, so
									// selectedKeyIndex equals the table row.
									selectedKeyIndex = k;
									if (DataCenter.PlatformInfo.UI_Platform == 2)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[k].Fill = new SolidColorBrush(Color.FromArgb(30, 48, 134, 192));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[k].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 1)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[k].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[k].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[k].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[k].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}
								}
							}
						}
						#endregion
						break;

					case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
						#region//GK80 EU==========================================================================================================

						// The EU table is scanned over 103 rows with the same threshold of 81 as
						// US, so rows 82 to 102 land on entries 80 to 100.
						for (int k = 0; k < 103; k++)
						{
							if (readBuf[0] == DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_EU[k, 1])
							{
								if (k > 81)
								{
									selectedKeyIndex = k - 2;
									if (DataCenter.PlatformInfo.UI_Platform == 2)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[k - 2].Fill = new SolidColorBrush(Color.FromArgb(30, 48, 134, 192));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[k - 2].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 1)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[k - 2].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[k - 2].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[k - 2].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[k - 2].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}

								}
								else
								{
									selectedKeyIndex = k;
									if (DataCenter.PlatformInfo.UI_Platform == 2)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[k].Fill = new SolidColorBrush(Color.FromArgb(30, 48, 134, 192));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[k].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 1)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[k].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[k].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[k].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[k].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}
								}
							}
						}
						#endregion
						break;

					case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:
						for (int k = 0; k < 106; k++)
						{
							if (readBuf[0] == DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_JP[k, 1])
							{
								// The GK80 JP layout shifts from row 86 onward instead of 82: row
								// 86 maps to entry 84, and row 105, the last one scanned, maps to
								// entry 103.
								if (k > 85)
								{
									selectedKeyIndex = k - 2;
									if (DataCenter.PlatformInfo.UI_Platform == 2)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k - 2].Fill = new SolidColorBrush(Color.FromArgb(30, 48, 134, 192));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k - 2].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 1)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k - 2].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k - 2].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k - 2].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k - 2].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}
								}
								else
								{
									selectedKeyIndex = k;
									if (DataCenter.PlatformInfo.UI_Platform == 2)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k].Fill = new SolidColorBrush(Color.FromArgb(30, 48, 134, 192));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 1)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}
								}
							}
						}
						break;


					case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
						#region//GK70 US==========================================================================================================

						// GK70 US scans 85 rows. Only rows 82, 83 and 84 fall past the threshold,
						// and they map to entries 80, 81 and 82.
						for (int k = 0; k < 85; k++)
						{
							if (readBuf[0] == DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_US[k, 1])
							{
								if (k > 81)
								{
									selectedKeyIndex = k - 2;

									if (DataCenter.PlatformInfo.UI_Platform == 2)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[k - 2].Fill = new SolidColorBrush(Color.FromArgb(30, 48, 134, 192));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[k - 2].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 1)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[k - 2].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[k - 2].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[k - 2].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[k - 2].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}
								}
								else
								{
									selectedKeyIndex = k;
									if (DataCenter.PlatformInfo.UI_Platform == 2)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[k].Fill = new SolidColorBrush(Color.FromArgb(30, 48, 134, 192));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[k].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 1)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[k].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[k].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[k].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[k].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}
								}
							}
						}
						#endregion
						break;

					case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
						#region//GK70 EU==========================================================================================================

						// GK70 EU scans 86 rows, and rows 82 to 85 map to entries 80 to 83.
						for (int k = 0; k < 86; k++)
						{
							if (readBuf[0] == DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_EU[k, 1])
							{
								if (k > 81)
								{
									selectedKeyIndex = k - 2;
									if (DataCenter.PlatformInfo.UI_Platform == 2)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[k - 2].Fill = new SolidColorBrush(Color.FromArgb(30, 48, 134, 192));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[k - 2].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 1)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[k - 2].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[k - 2].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[k - 2].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[k - 2].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}
								}
								else
								{
									selectedKeyIndex = k;
									if (DataCenter.PlatformInfo.UI_Platform == 2)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[k].Fill = new SolidColorBrush(Color.FromArgb(30, 48, 134, 192));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[k].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 1)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[k].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[k].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[k].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[k].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}
								}
							}
						}
						#endregion
						break;

					case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:
						#region//GK70 JP==========================================================================================================

						for (int k = 0; k < 89; k++)
						{
							if (readBuf[0] == DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_JP[k, 1])
							{
								// GK70 JP shifts from row 84 onward: row 84 maps to entry 82 and
								// row 88 to entry 86.
								if (k > 83)
								{
									selectedKeyIndex = k - 2;
									if (DataCenter.PlatformInfo.UI_Platform == 2)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[k - 2].Fill = new SolidColorBrush(Color.FromArgb(30, 48, 134, 192));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[k - 2].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 1)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[k - 2].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[k - 2].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[k - 2].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[k - 2].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}
								}
								else
								{
									selectedKeyIndex = k;
									if (DataCenter.PlatformInfo.UI_Platform == 2)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[k].Fill = new SolidColorBrush(Color.FromArgb(30, 48, 134, 192));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
									}
									else if (DataCenter.PlatformInfo.UI_Platform == 1)
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[k].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[k].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
										DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
									}
								}
							}
						}
						#endregion
						break;
				}

				// All three index fields take the raw reply code, not the table row or
				// selectedKeyIndex. They are set even when no row matched, so they can hold a code
				// that is absent from the current layout.
				DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = readBuf[0];
				DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = readBuf[0];
				// Temp is copied from Real after Real is written, so both end up equal to
				// readBuf[0].
				DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex_Temp = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal;
			}
			else
			{
				// The 0xFF path turns recording off, and SetBorder(true) sets the matching border
				// state.
				CheckBox_MacroRecord.IsEnabled = false;
				SetBorder(true);

				// Clears every shape of the active layout using the full row counts (102, 103,
				// 106, 85, 86 and 89). Each shape list must therefore hold at least that many
				// entries.
				switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
				{
					case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
						for (int k = 0; k < 102; k++)
						{
							// Fill alpha 0 makes the shape fully transparent, and the outline goes
							// back to opaque black. A new brush is created for each shape, as in
							// the highlight branch.
							DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[k].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
							DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[k].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
						}
						break;

					case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
						for (int k = 0; k < 103; k++)
						{
							DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[k].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
							DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[k].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
						}
						break;

					case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:
						for (int k = 0; k < 106; k++)
						{
							DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
							DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
						}
						break;

					case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
						for (int k = 0; k < 85; k++)
						{
							DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[k].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
							DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[k].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
						}
						break;

					case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
						for (int k = 0; k < 86; k++)
						{
							DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[k].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
							DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[k].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
						}
						break;

					case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:
						for (int k = 0; k < 89; k++)
						{
							DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[k].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
							DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
						}
						break;
				}

				// On this path only MacroKeyIndexReal and MacroKeyIndex_Temp are reset to 0.
				// MacroKeyIndex keeps whatever value it held before the call.
				DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = 0;
				DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex_Temp = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal;
			}
		}
	}
}
