/*
 * Drives the mouse selection of LEDs on the advanced single-device canvas for a JARGB V2 or EZ
 * Conn header, and saves the strip settings popup. A left-button press either starts a rubber-band
 * selection or a "magic" pick that also selects every LED of the current strip sharing the clicked
 * LED's style and fill colour. Mouse moves extend the rubber band while bJargbV2_LB_Pressed is
 * set. Button-up or leaving the canvas ends the gesture and, if the current strip has a checked
 * LED, loads that LED's style and colour into the palette controls. Selection state lives in the
 * check flags and path strokes of MainData.Custom_Led_Setting, shared with the other handlers
 * here.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
	//=========================================================
	public partial class MainWindow : UserControl
	{
		/// <summary>
		/// Starts a selection gesture at the click point; which kind depends on the checked mode
		/// radio button. Only LEDs of the strip at iCurrentSettingLedIndex are hit-tested and
		/// restyled, although the non-Ctrl clear step resets check flags across all 240 slots of
		/// the device.
		/// </summary>
		private void Canvas_Advanced_OneDevice_SelectScope_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Every checked radio button in the mode panel is handled, and unchecked ones are
			// skipped.
			foreach (RadioButton rbtn in JARGB_V2_Advance_OneDevice.Children.OfType<RadioButton>())
			{
				if (!rbtn.IsChecked.Equals(true)) continue;
				string strRbtnName = rbtn.Name;
				int SettingDeviceIndex;

				switch (strRbtnName)
				{
					case "RadioButton_Advanced_OneDevice_Select":
						bJargbV2_LB_Pressed = true;
						// Device row in Custom_Led_Setting: a name containing "JARGB_V2_" is read
						// at its tenth character, so "JARGB_V2_2" gives 2 - 1 = 1; "EZ Conn" maps
						// to 3; any other name stays at 1.
						SettingDeviceIndex = 1;

						if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
						{
							SettingDeviceIndex = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1)) - 1;
						}
						else if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
						{
							SettingDeviceIndex = 3;
						}

						//Clean Previous Selection
						if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
						{
							// Without Ctrl, a new click replaces the selection, so the check flag
							// of every tagged slot is cleared first. Strokes are not touched here;
							// the loop below repaints only the current strip.
							for (int i = 0; i < 240; i++)
							{
								if (!string.IsNullOrEmpty(MainData.Custom_Led_Setting[SettingDeviceIndex, i].tag))
								{
									MainData.Custom_Led_Setting[SettingDeviceIndex, i].check = false;
								}
							}
						}

						// Start and end are both the click point, so the rectangle has zero size
						// and the hit test below acts as a point test on the clicked LED.
						Point_Key_Start = e.GetPosition(JargbV2_Advaned_OneDevice_DynamicGenerate);
						Point_Key_End = e.GetPosition(JargbV2_Advaned_OneDevice_DynamicGenerate);
						DrawSelectBorder_OneDevice(Point_Key_Start, Point_Key_End);

						// Rect built from two points covers both corners in any order, so later
						// drags up or to the left still give a valid rectangle.
						Rect selectRect = new Rect(Point_Key_Start, Point_Key_End);

						//計算目前設定的指示燈位置
						int ledOffset = 0;

						// Boards whose first chip is NUC126_MB800 keep their strip list in
						// Led_Settings_MB800; the two branches otherwise do the same work.
						if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
						{
							// LEDs of all strips share one flat row of slots, so the offset is the
							// sum of LED_Num over the strips before the current one. With strips
							// of 10, 20 and 15 LEDs and current strip 1, the offset is 10 and
							// slots 10 to 29 are tested.
							for (int i = 0; i < MainData.Led_Settings_MB800[SettingDeviceIndex].Count; i++)
							{
								if (i != iCurrentSettingLedIndex)
									ledOffset += MainData.Led_Settings_MB800[SettingDeviceIndex][i].LED_Num;
								else
								{
									for (int j = 0; j < MainData.Led_Settings_MB800[SettingDeviceIndex][i].LED_Num; j++)
									{
										// The first slot with no tag ends the strip, so LEDs that
										// were never generated are neither tested nor cleared.
										if (string.IsNullOrEmpty(MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].tag))
											break;
										Path pathTemp = MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path;
										// An LED's canvas position is its path Margin, so its
										// bounds are the margin corner plus the path size.
										Rect ledRect = new Rect(pathTemp.Margin.Left, pathTemp.Margin.Top, pathTemp.Width, pathTemp.Height);

										// A hit LED toggles: unchecked becomes black-outlined with
										// thickness 3 and checked, checked becomes unoutlined.
										// Without Ctrl all flags were cleared above, so a hit
										// always selects; with Ctrl a second click on a selected
										// LED removes it. A missed LED is cleared only when Ctrl
										// is up.
										if (ledRect.IntersectsWith(selectRect))
										{
											//Select Area
											if (MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].check.Equals(false))
											{
												MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
												MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.StrokeThickness = 3;
												MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].check = true;
											}
											else
											{
												MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
												MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.StrokeThickness = 0;
												MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].check = false;
											}
										}
										else if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
										{
											//Clean the last selection
											MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
											MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.StrokeThickness = 0;
											MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].check = false;
										}
									}
								}
							}
						}
						else
						{
							// Same hit test and toggle as the MB800 branch, over Led_Settings
							// instead.
							for (int i = 0; i < MainData.Led_Settings[SettingDeviceIndex].Count; i++)
							{
								if (i != iCurrentSettingLedIndex)
									ledOffset += MainData.Led_Settings[SettingDeviceIndex][i].LED_Num;
								else
								{
									for (int j = 0; j < MainData.Led_Settings[SettingDeviceIndex][i].LED_Num; j++)
									{
										if (string.IsNullOrEmpty(MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].tag))
											break;
										Path pathTemp = MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path;
										Rect ledRect = new Rect(pathTemp.Margin.Left, pathTemp.Margin.Top, pathTemp.Width, pathTemp.Height);

										if (ledRect.IntersectsWith(selectRect))
										{
											//Select Area
											if (MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].check.Equals(false))
											{
												MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
												MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.StrokeThickness = 3;
												MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].check = true;
											}
											else
											{
												MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
												MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.StrokeThickness = 0;
												MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].check = false;
											}


										}
										else if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
										{
											//Clean the last selection
											MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
											MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.StrokeThickness = 0;
											MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].check = false;
										}
									}
								}
							}
						}
						break;
					case "RadioButton_Advanced_OneDevice_Magic":
						// Only the magic flag is set here, so MouseMove does not extend this
						// gesture and MouseLeave does not end it; MouseLeftButtonUp clears it.
						bJargbV2_Magic_LB_Pressed = true;
						int MagicDeviceIndex = 1;

						if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
						{
							MagicDeviceIndex = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1)) - 1;
						}
						else if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
						{
							MagicDeviceIndex = 3;
						}

						//Clean Previous Selection
						if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
						{
							for (int i = 0; i < 240; i++)
							{
								if (!string.IsNullOrEmpty(MainData.Custom_Led_Setting[MagicDeviceIndex, i].tag))
								{
									MainData.Custom_Led_Setting[MagicDeviceIndex, i].check = false;
								}
							}
						}

						// tstyle and R, G, B hold the style and fill colour sampled from the
						// clicked LED; they stay empty and black if nothing is hit.
						string tstyle = string.Empty;
						byte R = 0, G = 0, B = 0;

						Point_Key_Start = e.GetPosition(JargbV2_Advaned_OneDevice_DynamicGenerate);
						Point_Key_End = e.GetPosition(JargbV2_Advaned_OneDevice_DynamicGenerate);
						DrawSelectBorder_OneDevice(Point_Key_Start, Point_Key_End);

						Rect magicRect = new Rect(Point_Key_Start, Point_Key_End);

						//計算目前設定的指示燈位置
						int MagicOffset = 0;

						// In the MB800 branch a hit LED is always selected, with no toggle, and
						// its style and colour are sampled.
						if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
						{
							for (int i = 0; i < MainData.Led_Settings_MB800[MagicDeviceIndex].Count; i++)
							{
								if (i != iCurrentSettingLedIndex)
									MagicOffset += MainData.Led_Settings_MB800[MagicDeviceIndex][i].LED_Num;
								else
								{
									for (int j = 0; j < MainData.Led_Settings_MB800[MagicDeviceIndex][i].LED_Num; j++)
									{
										if (string.IsNullOrEmpty(MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].tag))
											break;
										Path pathTemp = MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].path;
										Rect ledRect = new Rect(pathTemp.Margin.Left, pathTemp.Margin.Top, pathTemp.Width, pathTemp.Height);

										if (ledRect.IntersectsWith(magicRect))
										{
											//魔術棒效果
											MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].path.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
											MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].path.StrokeThickness = 3;
											MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].check = true;

											// If several LEDs are hit, the last one tested sets
											// the sample used by the colour search below.
											tstyle = MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].style;
											R = MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].fill_r;
											G = MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].fill_g;
											B = MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].fill_b;
										}
										else if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
										{
											//Clean the last selection
											MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].path.Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
											MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].path.StrokeThickness = 0;
											MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].check = false;
										}
									}
								}
							}
						}
						else
						{
							for (int i = 0; i < MainData.Led_Settings[MagicDeviceIndex].Count; i++)
							{
								if (i != iCurrentSettingLedIndex)
									MagicOffset += MainData.Led_Settings[MagicDeviceIndex][i].LED_Num;
								else
								{
									for (int j = 0; j < MainData.Led_Settings[MagicDeviceIndex][i].LED_Num; j++)
									{
										if (string.IsNullOrEmpty(MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].tag))
											break;
										Path pathTemp = MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].path;
										Rect ledRect = new Rect(pathTemp.Margin.Left, pathTemp.Margin.Top, pathTemp.Width, pathTemp.Height);

										if (ledRect.IntersectsWith(magicRect))
										{
											//魔術棒效果
											if (MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].check.Equals(false))
											{
												MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].path.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
												MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].path.StrokeThickness = 3;
												MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].check = true;
												tstyle = MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].style;
												R = MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].fill_r;
												G = MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].fill_g;
												B = MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].fill_b;
											}
											else
											{
												MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].path.Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
												MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].path.StrokeThickness = 0;
												MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].check = false;
											}
										}
										else if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
										{
											//Clean the last selection
											MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].path.Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
											MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].path.StrokeThickness = 0;
											MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].check = false;
										}
									}
								}
							}
						}

						// The offset is recomputed from zero because the second pass walks the
						// same strips again.
						MagicOffset = 0;
						//Search All Same LED Color Setting
						if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
						{
							for (int i = 0; i < MainData.Led_Settings_MB800[MagicDeviceIndex].Count; i++)
							{
								if (i != iCurrentSettingLedIndex)
									MagicOffset += MainData.Led_Settings_MB800[MagicDeviceIndex][i].LED_Num;
								else
								{
									for (int j = 0; j < MainData.Led_Settings_MB800[MagicDeviceIndex][i].LED_Num; j++)
									{
										if (string.IsNullOrEmpty(MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].tag))
											break;
										// An LED joins the selection only when its style is
										// non-empty and equal to the sample and all three fill
										// bytes match. When nothing was hit, tstyle is empty, so
										// no LED matches and only the first pass's changes remain.
										if (!string.IsNullOrEmpty(MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].style))
											if (MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].style.Equals(tstyle))
											{
												if (MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].fill_r.Equals(R))
												{
													if (MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].fill_g.Equals(G))
													{
														if (MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].fill_b.Equals(B))
														{
															MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].path.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
															MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].path.StrokeThickness = 3;
															MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].check = true;
														}
													}
												}
											}
									}
								}
							}
						}
						else
						{
							// Same colour search over Led_Settings for boards that are not MB800.
							for (int i = 0; i < MainData.Led_Settings[MagicDeviceIndex].Count; i++)
							{
								if (i != iCurrentSettingLedIndex)
									MagicOffset += MainData.Led_Settings[MagicDeviceIndex][i].LED_Num;
								else
								{
									for (int j = 0; j < MainData.Led_Settings[MagicDeviceIndex][i].LED_Num; j++)
									{
										if (string.IsNullOrEmpty(MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].tag))
											break;
										if (!string.IsNullOrEmpty(MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].style))
											if (MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].style.Equals(tstyle))
											{
												if (MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].fill_r.Equals(R))
												{
													if (MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].fill_g.Equals(G))
													{
														if (MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].fill_b.Equals(B))
														{
															MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].path.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
															MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].path.StrokeThickness = 3;
															MainData.Custom_Led_Setting[MagicDeviceIndex, MagicOffset + j].check = true;
														}
													}
												}
											}
									}
								}
							}
						}
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Extends the rubber band while a plain select drag is active: the end point follows the
		/// mouse, the border is redrawn and the current strip is hit-tested again against the grown
		/// rectangle.
		/// </summary>
		private void Canvas_Advanced_OneDevice_SelectScope_MouseMove(object sender, MouseEventArgs e)
		{
			#region - Add Select Line -
			if (bJargbV2_LB_Pressed)
			{
				// Same device row rule as the button-down handler: "JARGB_V2_n" gives n - 1, "EZ
				// Conn" gives 3, other names 1.
				int SettingDeviceIndex = 1;

				if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
				{
					SettingDeviceIndex = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1)) - 1;
				}
				else if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
				{
					SettingDeviceIndex = 3;
				}

				// The start point stays fixed from the button-down, so the rectangle spans from
				// the press to the current position.
				Point_Key_End = e.GetPosition(JargbV2_Advaned_OneDevice_DynamicGenerate);
				DrawSelectBorder_OneDevice(Point_Key_Start, Point_Key_End);

				Rect selectRect = new Rect(Point_Key_Start, Point_Key_End);

				//計算目前設定的指示燈位置
				int ledOffset = 0;

				if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
				{
					for (int i = 0; i < MainData.Led_Settings_MB800[SettingDeviceIndex].Count; i++)
					{
						if (i != iCurrentSettingLedIndex)
							ledOffset += MainData.Led_Settings_MB800[SettingDeviceIndex][i].LED_Num;
						else
						{
							for (int j = 0; j < MainData.Led_Settings_MB800[SettingDeviceIndex][i].LED_Num; j++)
							{
								if (string.IsNullOrEmpty(MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].tag))
									break;
								Path pathTemp = MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path;
								Rect ledRect = new Rect(pathTemp.Margin.Left, pathTemp.Margin.Top, pathTemp.Width, pathTemp.Height);

								// During a drag a hit LED is always selected rather than toggled,
								// so moving across it repeatedly keeps it selected. Without Ctrl
								// any LED that leaves the rectangle is unselected again; with Ctrl
								// LEDs outside it keep their state.
								if (ledRect.IntersectsWith(selectRect))
								{
									MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
									MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.StrokeThickness = 3;
									MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].check = true;
								}
								else if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
								{
									//Clean the last selection
									MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
									MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.StrokeThickness = 0;
									MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].check = false;
								}
							}
						}
					}
				}
				else
				{
					for (int i = 0; i < MainData.Led_Settings[SettingDeviceIndex].Count; i++)
					{
						if (i != iCurrentSettingLedIndex)
							ledOffset += MainData.Led_Settings[SettingDeviceIndex][i].LED_Num;
						else
						{
							for (int j = 0; j < MainData.Led_Settings[SettingDeviceIndex][i].LED_Num; j++)
							{
								if (string.IsNullOrEmpty(MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].tag))
									break;
								Path pathTemp = MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path;
								Rect ledRect = new Rect(pathTemp.Margin.Left, pathTemp.Margin.Top, pathTemp.Width, pathTemp.Height);

								if (ledRect.IntersectsWith(selectRect))
								{
									MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
									MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.StrokeThickness = 3;
									MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].check = true;
								}
								else if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
								{
									//Clean the last selection
									MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
									MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].path.StrokeThickness = 0;
									MainData.Custom_Led_Setting[SettingDeviceIndex, ledOffset + j].check = false;
								}
							}
						}
					}
				}
			}
			#endregion - Add Select Line -
		}

		/// <summary>
		/// Loads the palette controls from the first checked LED of the device: style combobox,
		/// colour text boxes, brightness grid and Color1 swatch. Called from button-up once a
		/// checked LED exists in the current strip.
		/// </summary>
		private void Update_JargbV2_Palette_Advanced_OneDevice()
		{
			int Style_Index = 0;
			bool bRecordInfo = false;
			byte R_Selection = 0, G_Selection = 0, B_Selection = 0;


			int SettingDevice = 1;

			if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
			{
				SettingDevice = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1)) - 1;
			}
			else if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
			{
				SettingDevice = 3;
			}
			// bInited is held false while the style combobox is rebuilt and while its index is set
			// below, and restored to true after each.
			bInited = false;
			Update_JARGB_V2_OneDevice_Combobox(-1);
			bInited = true;

			// Scans all 240 slots of the device, not only the current strip, and takes the first
			// tagged, styled and checked LED.
			for (int i = 0; i < 240; i++)
			{
				if (!string.IsNullOrEmpty(MainData.Custom_Led_Setting[SettingDevice, i].tag) && !string.IsNullOrEmpty(MainData.Custom_Led_Setting[SettingDevice, i].style))
				{
					if (MainData.Custom_Led_Setting[SettingDevice, i].check.Equals(true))
					{
						for (int j = 0; j < listJargbV2AdvancedStyles.Count; j++)
						{
							// A stored style of "Breathing" is matched to the list entry "Breath";
							// other styles must match a list entry exactly.
							if (MainData.Custom_Led_Setting[SettingDevice, i].style.Equals(listJargbV2AdvancedStyles[j]) || (MainData.Custom_Led_Setting[SettingDevice, i].style.Equals("Breathing") && listJargbV2AdvancedStyles[j].Equals("Breath")))
							{
								Style_Index = j;
								bRecordInfo = true;
								R_Selection = MainData.Custom_Led_Setting[SettingDevice, i].fill_r;
								G_Selection = MainData.Custom_Led_Setting[SettingDevice, i].fill_g;
								B_Selection = MainData.Custom_Led_Setting[SettingDevice, i].fill_b;
								break;
							}
						}
						// The scan stops at the first checked LED even when its style matches no
						// entry; then Style_Index stays 0 and no colour is recorded.
						break;
					}

				}
			}

			{
				bInited = false;
				ComboBox_JARGB_V2_OneDevice.SelectedIndex = Style_Index;
				bInited = true;

				// Off, ColorShift, Lapped and Sequence disable the Color1 checkbox; every other
				// style enables it.
				if (listJargbV2AdvancedStyles[Style_Index] == "Off" || listJargbV2AdvancedStyles[Style_Index] == "ColorShift" || listJargbV2AdvancedStyles[Style_Index] == "Lapped" || listJargbV2AdvancedStyles[Style_Index] == "Sequence")
				{
					CheckBox_JARGB_V2_OneDevice_ColorSetting_Color1.IsEnabled = false;
				}
				else
				{
					CheckBox_JARGB_V2_OneDevice_ColorSetting_Color1.IsEnabled = true;
				}


				if (bRecordInfo.Equals(true))
				{
					JARGB_V2_OneDevice_ColorPalette.Text_ColorR.Text = R_Selection.ToString();
					JARGB_V2_OneDevice_ColorPalette.Text_ColorG.Text = G_Selection.ToString();
					JARGB_V2_OneDevice_ColorPalette.Text_ColorB.Text = B_Selection.ToString();

					// The brightness grid is hidden for the style at index 0 and shown for the
					// others, but only when a checked LED supplied a style.
					if (Style_Index == 0)
					{
						Grid_JARGB_V2_OneDevice_Brightness_Advanced.Visibility = System.Windows.Visibility.Hidden;
					}
					else
					{
						Grid_JARGB_V2_OneDevice_Brightness_Advanced.Visibility = System.Windows.Visibility.Visible;
					}
				}
				//Single
				JARGB_V2_OneDevice_ColorPalette.SetSelectionEnable(4, false);

				// The swatch shows the recorded colour, or black when no checked LED was found.
				CheckBox_JARGB_V2_OneDevice_ColorSetting_Color1.Background = new SolidColorBrush(Color.FromArgb(255, R_Selection, G_Selection, B_Selection));
			}
		}
		/// <summary>
		/// Ends either selection gesture: removes the rubber-band border, clears both gesture
		/// flags, and refreshes the palette when any LED of the current strip is checked.
		/// </summary>
		private void Canvas_Advanced_OneDevice_SelectScope_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (Border_SelectedArea != null)
			{
				//白色框框
				Canvas_Advanced_OneDevice_SelectScope.Children.Remove(Border_SelectedArea);
				Border_SelectedArea = null;
			}
			// Both flags are cleared before the palette update, so no later MouseMove continues
			// the finished drag.
			if (bJargbV2_LB_Pressed.Equals(true) || bJargbV2_Magic_LB_Pressed.Equals(true))
			{
				//這兩行可以避免State Machine跳出
				bJargbV2_LB_Pressed = false;
				bJargbV2_Magic_LB_Pressed = false;

				bool bFind = false;
				//======= Update Palette Selection Content=======
				int SettingDevice = 1;

				if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
				{
					SettingDevice = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1)) - 1;
				}
				else if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
				{
					SettingDevice = 3;
				}

				//計算目前設定的指示燈位置
				int ledOffset = 0;

				// bFind looks only at the current strip, using the same offset walk and
				// untagged-slot stop as the selection code.
				if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
				{
					for (int i = 0; i < MainData.Led_Settings_MB800[SettingDevice].Count; i++)
					{
						if (i != iCurrentSettingLedIndex)
							ledOffset += MainData.Led_Settings_MB800[SettingDevice][i].LED_Num;
						else
						{
							for (int j = 0; j < MainData.Led_Settings_MB800[SettingDevice][i].LED_Num; j++)
							{
								if (string.IsNullOrEmpty(MainData.Custom_Led_Setting[SettingDevice, ledOffset + j].tag))
									break;
								if (MainData.Custom_Led_Setting[SettingDevice, ledOffset + j].check.Equals(true))
								{
									bFind = true;
								}
							}
						}
					}
				}
				else
				{
					for (int i = 0; i < MainData.Led_Settings[SettingDevice].Count; i++)
					{
						if (i != iCurrentSettingLedIndex)
							ledOffset += MainData.Led_Settings[SettingDevice][i].LED_Num;
						else
						{
							for (int j = 0; j < MainData.Led_Settings[SettingDevice][i].LED_Num; j++)
							{
								if (string.IsNullOrEmpty(MainData.Custom_Led_Setting[SettingDevice, ledOffset + j].tag))
									break;
								if (MainData.Custom_Led_Setting[SettingDevice, ledOffset + j].check.Equals(true))
								{
									bFind = true;
								}
							}
						}
					}
				}

				// With nothing checked the palette keeps its previous content.
				if (bFind)
				{
					//Update Selection
					Update_JargbV2_Palette_Advanced_OneDevice();
				}
			}
		}

		/// <summary>
		/// MouseMove tests only the flag, not the button, so a drag that left the canvas would
		/// resume on re-entry; a synthetic left button-up ends it here. A magic gesture alone does
		/// not trigger this.
		/// </summary>
		private void Canvas_Advanced_OneDevice_SelectScope_MouseLeave(object sender, MouseEventArgs e)
		{
			//State Machine Control
			if (bJargbV2_LB_Pressed)
			{
				Canvas_Advanced_OneDevice_SelectScope_MouseLeftButtonUp(sender, new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left));
			}
		}


		//=========================================================
		private void BtnPopClose_Click(object sender, RoutedEventArgs e)
		{
			// PopSettingLastName is reset to "Default String" when the popup is closed without
			// saving.
			PopSetting.Visibility = Visibility.Hidden;
			PopSettingLastName = "Default String";
		}
		/// <summary>
		/// Saves the edited strip name and shape to the registry, then rebuilds the advanced and
		/// basic LED views for the device. A null sender skips the name, shape and registry write
		/// and only rebuilds.
		/// </summary>
		private void BtnPopSave_Click(object sender, RoutedEventArgs e)
		{
			bool bCircle = false;

			int DeviceIndex = ComboBox_Device.SelectedIndex;

			// With no device selected, nothing is saved or rebuilt.
			if (DeviceIndex < 0)
				return;

			string strDeviceName = string.Empty;

			if (MainData.List_PartItem.Count > DeviceIndex)
			{
				strDeviceName = MainData.List_PartItem[DeviceIndex].ShowName;
			}


			int SettingDeviceIndex = 0;

			// SettingDeviceIndex here comes from MainData.List_PartItem and defaults to 0:
			// "JARGB_V2_1" to "JARGB_V2_3" give 0 to 2, "EZ Conn" gives 3.
			if (strDeviceName.Contains("JARGB_V2_1"))
			{
				SettingDeviceIndex = 0;
			}
			else if (strDeviceName.Contains("JARGB_V2_2"))
			{
				SettingDeviceIndex = 1;
			}
			else if (strDeviceName.Contains("JARGB_V2_3"))
			{
				SettingDeviceIndex = 2;
			}
			else if (strDeviceName.Contains("EZ Conn"))
			{
				SettingDeviceIndex = 3;
			}

			if (sender != null)
			{
				try
				{
					// An empty name box falls back to PopSettingLastName; an exception while
					// reading the box also falls back and writes an error log.
					if (tbEditDeviceName.Text.ToString() == string.Empty)
						JARGB_V2_Data[iCurrentSettingLedIndex].ShowName = PopSettingLastName;
					else
						JARGB_V2_Data[iCurrentSettingLedIndex].ShowName = tbEditDeviceName.Text.ToString();
				}
				catch
				{
					JARGB_V2_Data[iCurrentSettingLedIndex].ShowName = PopSettingLastName;
					MainData.LogMessage.WriteErrLog("Parser String fail.");
				}
				//分類Circle或Square
				JARGB_V2_Data[iCurrentSettingLedIndex].ShapeType = chbSelectCircle.IsChecked.GetValueOrDefault() ? 1 : 0;

				// The whole strip list is serialized to JSON and written under two values,
				// "MB_JARGB_V2_UI_n" and "MB_JARGB_V2_UI_n_p", where n is SettingDeviceIndex + 1
				// and p is CurrentProfileIndex.
				string temp = EX_JSON.JSONSerializer<List<JARGB_V2_UIData>>(JARGB_V2_Data);

				MainData.SetRegKey("LED", "MB_JARGB_V2_UI_" + (SettingDeviceIndex + 1).ToString(), temp, RegistryValueKind.String);
				MainData.SetRegKey("LED", "MB_JARGB_V2_UI_" + (SettingDeviceIndex + 1).ToString() + "_" + CurrentProfileIndex.ToString(), temp, RegistryValueKind.String);
			}

			// If any strip has ShapeType 1 (circle), the item-based layout is generated; otherwise
			// the square layout is used.
			for (int i = 0; i < JARGB_V2_Data.Count; i++)
			{
				if (JARGB_V2_Data[i].ShapeType == 1)
				{
					bCircle = true;
					break;
				}
			}

			int ID = 1;

			// ID is the unadjusted header digit, so "JARGB_V2_3" gives 3; "EZ Conn" gives 4, other
			// names 1. It names the advanced registry value "MB_JARGB_V2_Advanced" + ID + "_" +
			// profile.
			if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
			{
				ID = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1));
			}
			else if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
			{
				ID = 4;
			}

			string RegRead = MainData.GetRegKey("LED", "MB_JARGB_V2_Advanced" + ID.ToString() + "_" + CurrentProfileIndex.ToString());

			if (bCircle)
			{
				JARGB_V2_GeneraterAdvanItemUI(SettingDeviceIndex);
			}
			else
			{
				JARGB_V2_GeneraterAdvanUI(SettingDeviceIndex);
			}
			// The stored advanced data is parsed after the layout is regenerated, and the advanced
			// info and basic view are refreshed before the popup is hidden.
			ParserJargbV2AdvancedInfo(SettingDeviceIndex, RegRead);
			UpdateJARGB_V2_AdvanceInfo(SettingDeviceIndex);
			JARGB_V2_GeneraterBasicUI(SettingDeviceIndex);
			PopSetting.Visibility = Visibility.Hidden;
		}
	}
	//=========================================================
}
