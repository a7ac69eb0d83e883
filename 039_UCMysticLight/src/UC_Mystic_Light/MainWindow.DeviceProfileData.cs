/*
 * Loads one device's saved lighting settings from the current profile file and pushes them into
 * shared state. It works out which profile is active and returns if that profile's .cfg file does
 * not exist. It then finds the part item whose MainDevice equals the given ID and fills its effect
 * flag, style, RGB colour, speed and brightness from an INI section. Model-specific blocks follow
 * that copy direction, fade-out and per-key colours into "LED" registry values, static Multimedia
 * fields and static per-layout key tables. A failed conversion anywhere jumps to the outer catch,
 * so values assigned before the failure stay and later ones are skipped.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Newtonsoft.Json;
using CS_CommonAPI;
using static CS_CommonAPI.CommonAPI;
using System.Windows.Threading;
using Color = System.Drawing.Color;
using Application = System.Windows.Application;
using System.Runtime.Serialization.Json;
using System.Windows.Media;
using UC_Mystic_Light.Animation_3rd;

namespace UC_Mystic_Light
{
	public partial class MainWindow : UserControl
	{

		//冲光设置初始化
		public void LoadProfileData_DeviceByMainDevice(string ID)
		{
			//檢查目前正在操作的Profile是哪一個
			UpdateCurrentProfileIndexWhenNonInit(false);

			//檢查設定檔是否存在
			if (!File.Exists(MainData.DirPath + ("Profile_" + CurrentProfileIndex.ToString() + ".cfg")))
				return;

			Class_INI Ini = new Class_INI("Profile_" + CurrentProfileIndex.ToString() + ".cfg");
			// Holds the INI section name chosen by the branches below. The model-specific blocks
			// further down read from the same section, so it must be set before them.
			string Index = "";
			try
			{

				// FindIndex returns -1 when no item has this MainDevice. Indexing the list with -1
				// throws, the outer catch takes it, and nothing is loaded. If several items share
				// the ID, only the first is used.
				int BorderIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == ID);

				//GK41_US/EU/JP
				if (MainData.List_PartItem[BorderIndex].MainDevice == "VID_0DB0&PID_0B41")
				{
					if (MainData.List_PartItem[BorderIndex].ShowName == Multimedia.GK41_ShowName_Top)
					{
						Index = MainData.List_PartItem[BorderIndex].MainDevice + "_0";
						// Flags are stored as the literal text "True". Any other text, "true"
						// included, reads as false. A missing key uses the default "True", so the
						// effect is on.
						MainData.List_PartItem[BorderIndex].LEDEffect = Ini.IniReadValue(Index, "LEDEffect", "True") == "True";
						// Convert.ToInt32 throws FormatException on non-numeric text, which ends
						// the whole load through the outer catch.
						MainData.List_PartItem[BorderIndex].StyleSelectIndex = Convert.ToInt32(Ini.IniReadValue(Index, "StyleSelectIndex", "1"));
						// Convert.ToByte throws OverflowException above 255, so "256" also ends
						// the load. Channels 0, 1 and 2 hold R, G and B, and a missing key gives
						// red (255, 0, 0).
						MainData.List_PartItem[BorderIndex].RGBValue[0] = Convert.ToByte(Ini.IniReadValue(Index, "ColorR", "255"));
						MainData.List_PartItem[BorderIndex].RGBValue[1] = Convert.ToByte(Ini.IniReadValue(Index, "ColorG", "0"));
						MainData.List_PartItem[BorderIndex].RGBValue[2] = Convert.ToByte(Ini.IniReadValue(Index, "ColorB", "0"));
						MainData.List_PartItem[BorderIndex].RGBMode = Ini.IniReadValue(Index, "RGBMode", "False") == "True";
						// Only element 1 of the Speed and Brightness arrays is loaded here. The
						// other elements keep whatever they held.
						MainData.List_PartItem[BorderIndex].Speed[1] = Convert.ToInt32(Ini.IniReadValue(Index, "Speed", "0"));
						MainData.List_PartItem[BorderIndex].Brightness[1] = Convert.ToInt32(Ini.IniReadValue(Index, "Brightness", "0"));
						// For the GK41 top item, direction and fade-out go straight into the
						// on-screen controls rather than into registry values or Multimedia
						// fields.
						cmbDirection.SelectedIndex = Convert.ToInt32(Ini.IniReadValue(Index, "GK41 Direction", "0"));
						Slider_FadeOut.SetFeedBackValue(Convert.ToInt32(Ini.IniReadValue(Index, "GK41 Fadeout", "1")));
						// The custom colour value is a comma-separated list of four numbers per
						// key. Key i uses entries 4i to 4i+3, which go into columns 1 to 4 of row
						// i. For example, key 2 reads entries 8, 9, 10 and 11. Column 0 of each
						// row is never touched.
						string AllCustColor = Ini.IniReadValue(Index, "GK41 CUSTCOLOR", "");
						if (!string.IsNullOrEmpty(AllCustColor))
						{
							string[] color = AllCustColor.Split(',');
							// If the list is shorter than the layout needs, or an entry is not a
							// number, the loop stops at that row. Earlier rows keep the new values
							// and later rows keep their old ones. This inner catch swallows the
							// error, so the rest of the method still runs.
							try
							{
								// US and KR share the 104-row table, EU has 105 rows and JP has
								// 109. That needs at least 416, 420 or 436 entries respectively.
								if (Class_GK41.Language == Class_GK41.EnumLanguage.US || Class_GK41.Language == Class_GK41.EnumLanguage.KR)
								{
									for (uint i = 0; i < 104; i++)
									{
										Class_GK41.GK41LP_US[i, 1] = Convert.ToUInt32(color[i * 4]);
										Class_GK41.GK41LP_US[i, 2] = Convert.ToUInt32(color[i * 4 + 1]);
										Class_GK41.GK41LP_US[i, 3] = Convert.ToUInt32(color[i * 4 + 2]);
										Class_GK41.GK41LP_US[i, 4] = Convert.ToUInt32(color[i * 4 + 3]);
									}
								}
								if (Class_GK41.Language == Class_GK41.EnumLanguage.EU)
								{
									for (uint i = 0; i < 105; i++)
									{
										Class_GK41.GK41LP_EU[i, 1] = Convert.ToUInt32(color[i * 4]);
										Class_GK41.GK41LP_EU[i, 2] = Convert.ToUInt32(color[i * 4 + 1]);
										Class_GK41.GK41LP_EU[i, 3] = Convert.ToUInt32(color[i * 4 + 2]);
										Class_GK41.GK41LP_EU[i, 4] = Convert.ToUInt32(color[i * 4 + 3]);
									}
								}
								if (Class_GK41.Language == Class_GK41.EnumLanguage.JP)
								{
									for (uint i = 0; i < 109; i++)
									{
										Class_GK41.GK41LP_JP[i, 1] = Convert.ToUInt32(color[i * 4]);
										Class_GK41.GK41LP_JP[i, 2] = Convert.ToUInt32(color[i * 4 + 1]);
										Class_GK41.GK41LP_JP[i, 3] = Convert.ToUInt32(color[i * 4 + 2]);
										Class_GK41.GK41LP_JP[i, 4] = Convert.ToUInt32(color[i * 4 + 3]);
									}
								}
							}
							catch
							{

							}
						}
					}
					else if (MainData.List_PartItem[BorderIndex].ShowName == Multimedia.GK41_ShowName_Side)
					{
						// The side item loads only the common fields. Direction, fade-out and
						// custom colours are read only for the top item.
						Index = MainData.List_PartItem[BorderIndex].MainDevice + "_1";
						MainData.List_PartItem[BorderIndex].LEDEffect = Ini.IniReadValue(Index, "LEDEffect", "True") == "True";
						MainData.List_PartItem[BorderIndex].StyleSelectIndex = Convert.ToInt32(Ini.IniReadValue(Index, "StyleSelectIndex", "1"));
						MainData.List_PartItem[BorderIndex].RGBValue[0] = Convert.ToByte(Ini.IniReadValue(Index, "ColorR", "255"));
						MainData.List_PartItem[BorderIndex].RGBValue[1] = Convert.ToByte(Ini.IniReadValue(Index, "ColorG", "0"));
						MainData.List_PartItem[BorderIndex].RGBValue[2] = Convert.ToByte(Ini.IniReadValue(Index, "ColorB", "0"));
						MainData.List_PartItem[BorderIndex].RGBMode = Ini.IniReadValue(Index, "RGBMode", "False") == "True";
						MainData.List_PartItem[BorderIndex].Speed[1] = Convert.ToInt32(Ini.IniReadValue(Index, "Speed", "0"));
						MainData.List_PartItem[BorderIndex].Brightness[1] = Convert.ToInt32(Ini.IniReadValue(Index, "Brightness", "0"));
					}
				}
				else
				{
					// Every device other than GK41 uses its MainDevice string itself as the
					// section name.
					Index = MainData.List_PartItem[BorderIndex].MainDevice;
					MainData.List_PartItem[BorderIndex].LEDEffect = Ini.IniReadValue(Index, "LEDEffect", "True") == "True";
					MainData.List_PartItem[BorderIndex].StyleSelectIndex = Convert.ToInt32(Ini.IniReadValue(Index, "StyleSelectIndex", "1"));
					MainData.List_PartItem[BorderIndex].RGBValue[0] = Convert.ToByte(Ini.IniReadValue(Index, "ColorR", "255"));
					MainData.List_PartItem[BorderIndex].RGBValue[1] = Convert.ToByte(Ini.IniReadValue(Index, "ColorG", "0"));
					MainData.List_PartItem[BorderIndex].RGBValue[2] = Convert.ToByte(Ini.IniReadValue(Index, "ColorB", "0"));
					MainData.List_PartItem[BorderIndex].RGBMode = Ini.IniReadValue(Index, "RGBMode", "False") == "True";
					MainData.List_PartItem[BorderIndex].Speed[1] = Convert.ToInt32(Ini.IniReadValue(Index, "Speed", "0"));
					MainData.List_PartItem[BorderIndex].Brightness[1] = Convert.ToInt32(Ini.IniReadValue(Index, "Brightness", "0"));
				}
				//GM50
				if (MainData.List_PartItem[BorderIndex].MainDevice == "VID_0DB0&PID_0D50")
				{
					// The raw INI text is written to the registry before any conversion. A
					// non-numeric value is therefore stored in the registry, and the
					// Convert.ToInt32 calls below then throw into the outer catch.
					MainData.SetRegKey("LED", "GM50 DIRECTION", Ini.IniReadValue(Index, "GM50 Direction", "0"), RegistryValueKind.String);
					MainData.SetRegKey("LED", "GM50 FADEOUT", Ini.IniReadValue(Index, "GM50 Fadeout", "1"), RegistryValueKind.String);

					// Fade-out defaults to 1 and direction to 0, matching the registry defaults
					// above, so both stores agree when the keys are missing.
					Multimedia.GM50_Fadeout = Convert.ToInt32(Ini.IniReadValue(Index, "GM50 Fadeout", "1"));
					Multimedia.GM50_Direction = Convert.ToInt32(Ini.IniReadValue(Index, "GM50 Direction", "0"));

				}
				//GM11
				if (MainData.List_PartItem[BorderIndex].MainDevice == "VID_0DB0&PID_0D11")
				{
					// GM11 has only a direction setting, mirrored into the registry and into
					// Multimedia.
					MainData.SetRegKey("LED", "GM11 DIRECTION", Ini.IniReadValue(Index, "GM11 Direction", "0"), RegistryValueKind.String);
					Multimedia.GM11_Direction = Convert.ToInt32(Ini.IniReadValue(Index, "GM11 Direction", "0"));
				}
				//GM30
				if (MainData.List_PartItem[BorderIndex].MainDevice == "VID_0DB0&PID_0D30")
				{
					// GM30 settings are written only to the registry. No Multimedia fields are set
					// here.
					MainData.SetRegKey("LED", "GM30 DIRECTION", Ini.IniReadValue(Index, "GM30 Direction", "0"), RegistryValueKind.String);
					MainData.SetRegKey("LED", "GM30 FADEOUT", Ini.IniReadValue(Index, "GM30 Fadeout", "1"), RegistryValueKind.String);
				}
				//GM 20Elite
				if (MainData.List_PartItem[BorderIndex].MainDevice == "VID_0DB0&PID_0D2E")
				{
					MainData.SetRegKey("LED", "GM20ELITE DIRECTION", Ini.IniReadValue(Index, "GM20ELITE Direction", "0"), RegistryValueKind.String);
					Multimedia.GM20E_Direction = Convert.ToInt32(Ini.IniReadValue(Index, "GM20ELITE Direction", "0"));
					// The colour string is copied to the registry as read, even when it is empty.
					string Str_PickerColor = Ini.IniReadValue(Index, "CustomColors", "");
					MainData.SetRegKey("LED", "GM20ELITE_CustomColors", Str_PickerColor, RegistryValueKind.String);
					if (Str_PickerColor != "")
					{
						// Each entry is parsed separately, and an entry that is not a number or is
						// out of byte range becomes 255 instead of aborting. For example,
						// "10,abc,300" gives {10, 255, 255}.
						string[] strArrays = Str_PickerColor.Split(',');
						byte[] numArray = new byte[strArrays.Length];
						for (int j = 0; j < strArrays.Length; j++)
						{
							try
							{
								numArray[j] = Convert.ToByte(strArrays[j]);
							}
							catch
							{
								numArray[j] = 255;
							}
						}
						// The colours are applied only when there are more than 20 bytes. The
						// panel is created first if it does not exist yet, so it receives the
						// colours before it is ever shown.
						if (numArray.Length > 20)
						{
							if (Panel_GM20ELITE == null)
								Panel_GM20ELITE = new UC_Panel_GM20ELITE();
							Panel_GM20ELITE.SetPickColor(numArray);
						}
					}
				}
				//GK41 Lite
				if (MainData.List_PartItem[BorderIndex].MainDevice == "VID_0DB0&PID_0B4A" || MainData.List_PartItem[BorderIndex].MainDevice == "VID_0DB0&PID_3C16")
				{
					// Two product IDs share the GK41Lite registry names. Only direction and
					// fade-out are stored, and only in the registry.
					MainData.SetRegKey("LED", "GK41Lite DIRECTION", Ini.IniReadValue(Index, "GK41Lite Direction", "0"), RegistryValueKind.String);
					MainData.SetRegKey("LED", "GK41Lite FADEOUT", Ini.IniReadValue(Index, "GK41Lite Fadeout", "1"), RegistryValueKind.String);
				}
				//GK50 LP
				if (MainData.List_PartItem[BorderIndex].MainDevice == "VID_0DB0&PID_0B5A")
				{
					MainData.SetRegKey("LED", "GK50LP DIRECTION", Ini.IniReadValue(Index, "GK50LP Direction", "0"), RegistryValueKind.String);
					MainData.SetRegKey("LED", "GK50LP FADEOUT", Ini.IniReadValue(Index, "GK50LP Fadeout", "1"), RegistryValueKind.String);

					// These Multimedia values are set after the registry writes, so a bad number
					// leaves the registry updated but the fields and colour tables unchanged.
					Multimedia.GK50LP_Fadeout = Convert.ToInt32(Ini.IniReadValue(Index, "GK50LP Fadeout", "1"));
					Multimedia.GK50LP_Direction = Convert.ToInt32(Ini.IniReadValue(Index, "GK50LP Direction", "0"));
					// There is no empty check, unlike the GK41 path. An empty value splits into
					// one empty entry, Convert.ToUInt32("") throws FormatException on row 0, the
					// inner catch swallows it, and the tables keep their previous colours.
					string AllCustColor = Ini.IniReadValue(Index, "GK50LP CUSTCOLOR", "");
					MainData.SetRegKey("LED", "GK50LP CUSTCOLOR", AllCustColor, RegistryValueKind.String);
					string[] color = AllCustColor.Split(',');
					try
					{
						if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.US || Class_GK50LP.Language == Class_GK50LP.EnumLanguage.KR)
						{
							// The row counts match the GK41 tables: 104 for US/KR, 105 for EU and
							// 109 for JP, so the string needs 416, 420 or 436 entries.
							for (uint i = 0; i < 104; i++)
							{
								Class_GK50LP.GK50LP_US[i, 1] = Convert.ToUInt32(color[i * 4]);
								Class_GK50LP.GK50LP_US[i, 2] = Convert.ToUInt32(color[i * 4 + 1]);
								Class_GK50LP.GK50LP_US[i, 3] = Convert.ToUInt32(color[i * 4 + 2]);
								Class_GK50LP.GK50LP_US[i, 4] = Convert.ToUInt32(color[i * 4 + 3]);
							}
						}
						if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.EU)
						{
							for (uint i = 0; i < 105; i++)
							{
								Class_GK50LP.GK50LP_EU[i, 1] = Convert.ToUInt32(color[i * 4]);
								Class_GK50LP.GK50LP_EU[i, 2] = Convert.ToUInt32(color[i * 4 + 1]);
								Class_GK50LP.GK50LP_EU[i, 3] = Convert.ToUInt32(color[i * 4 + 2]);
								Class_GK50LP.GK50LP_EU[i, 4] = Convert.ToUInt32(color[i * 4 + 3]);
							}
						}
						if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.JP)
						{
							for (uint i = 0; i < 109; i++)
							{
								Class_GK50LP.GK50LP_JP[i, 1] = Convert.ToUInt32(color[i * 4]);
								Class_GK50LP.GK50LP_JP[i, 2] = Convert.ToUInt32(color[i * 4 + 1]);
								Class_GK50LP.GK50LP_JP[i, 3] = Convert.ToUInt32(color[i * 4 + 2]);
								Class_GK50LP.GK50LP_JP[i, 4] = Convert.ToUInt32(color[i * 4 + 3]);
							}
						}
					}
					catch
					{

					}
				}
				//GK50 Elite
				if (MainData.List_PartItem[BorderIndex].MainDevice == "VID_0DB0&PID_0B5B")
				{
					MainData.SetRegKey("LED", "GK50ELITE DIRECTION", Ini.IniReadValue(Index, "GK50ELITE Direction", "0"), RegistryValueKind.String);
					MainData.SetRegKey("LED", "GK50ELITE FADEOUT", Ini.IniReadValue(Index, "GK50ELITE Fadeout", "1"), RegistryValueKind.String);

					// The GK50 Elite block follows the same pattern as GK50 LP: registry first,
					// then Multimedia fields, then custom colours.
					Multimedia.GK50E_Fadeout = Convert.ToInt32(Ini.IniReadValue(Index, "GK50ELITE Fadeout", "1"));
					Multimedia.GK50E_Direction = Convert.ToInt32(Ini.IniReadValue(Index, "GK50ELITE Direction", "0"));
					string AllCustColor = Ini.IniReadValue(Index, "GK50ELITE CUSTCOLOR", "");
					MainData.SetRegKey("LED", "GK50ELITE CUSTCOLOR", AllCustColor, RegistryValueKind.String);
					string[] color = AllCustColor.Split(',');
					try
					{
						// This class's tables are also named GK50LP_US, GK50LP_EU and GK50LP_JP,
						// but they belong to Class_GK50ELITE. Rows are filled with the same 104,
						// 105 and 109 row counts as GK50 LP.
						if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.US || Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.KR)
						{
							for (uint i = 0; i < 104; i++)
							{
								Class_GK50ELITE.GK50LP_US[i, 1] = Convert.ToUInt32(color[i * 4]);
								Class_GK50ELITE.GK50LP_US[i, 2] = Convert.ToUInt32(color[i * 4 + 1]);
								Class_GK50ELITE.GK50LP_US[i, 3] = Convert.ToUInt32(color[i * 4 + 2]);
								Class_GK50ELITE.GK50LP_US[i, 4] = Convert.ToUInt32(color[i * 4 + 3]);
							}
						}
						if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.EU)
						{
							for (uint i = 0; i < 105; i++)
							{
								Class_GK50ELITE.GK50LP_EU[i, 1] = Convert.ToUInt32(color[i * 4]);
								Class_GK50ELITE.GK50LP_EU[i, 2] = Convert.ToUInt32(color[i * 4 + 1]);
								Class_GK50ELITE.GK50LP_EU[i, 3] = Convert.ToUInt32(color[i * 4 + 2]);
								Class_GK50ELITE.GK50LP_EU[i, 4] = Convert.ToUInt32(color[i * 4 + 3]);
							}
						}
						if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.JP)
						{
							for (uint i = 0; i < 109; i++)
							{
								Class_GK50ELITE.GK50LP_JP[i, 1] = Convert.ToUInt32(color[i * 4]);
								Class_GK50ELITE.GK50LP_JP[i, 2] = Convert.ToUInt32(color[i * 4 + 1]);
								Class_GK50ELITE.GK50LP_JP[i, 3] = Convert.ToUInt32(color[i * 4 + 2]);
								Class_GK50ELITE.GK50LP_JP[i, 4] = Convert.ToUInt32(color[i * 4 + 3]);
							}
						}
					}
					catch
					{

					}
				}
				//GK50 LP TKL
				if (MainData.List_PartItem[BorderIndex].MainDevice == "VID_0DB0&PID_0B5C")
				{
					MainData.SetRegKey("LED", "GK50LP_TKL DIRECTION", Ini.IniReadValue(Index, "GK50LP_TKL Direction", "0"), RegistryValueKind.String);
					MainData.SetRegKey("LED", "GK50LP_TKL FADEOUT", Ini.IniReadValue(Index, "GK50LP_TKL Fadeout", "1"), RegistryValueKind.String);

					// The TKL model keeps its own Multimedia fade-out and direction fields,
					// separate from the full-size GK50 LP.
					Multimedia.GK50LP_TKL_Fadeout = Convert.ToInt32(Ini.IniReadValue(Index, "GK50LP_TKL Fadeout", "1"));
					Multimedia.GK50LP_TKL_Direction = Convert.ToInt32(Ini.IniReadValue(Index, "GK50LP_TKL Direction", "0"));
					string AllCustColor = Ini.IniReadValue(Index, "GK50LP_TKL CUSTCOLOR", "");
					MainData.SetRegKey("LED", "GK50LP_TKL CUSTCOLOR", AllCustColor, RegistryValueKind.String);
					string[] color = AllCustColor.Split(',');
					try
					{
						if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.US || Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.KR)
						{
							// TKL layouts are shorter: 87 rows for US/KR, 88 for EU and 92 for JP.
							// That needs 348, 352 or 368 entries.
							for (uint i = 0; i < 87; i++)
							{
								Class_GK50LP_TKL.GK50LP_TKL_US[i, 1] = Convert.ToUInt32(color[i * 4]);
								Class_GK50LP_TKL.GK50LP_TKL_US[i, 2] = Convert.ToUInt32(color[i * 4 + 1]);
								Class_GK50LP_TKL.GK50LP_TKL_US[i, 3] = Convert.ToUInt32(color[i * 4 + 2]);
								Class_GK50LP_TKL.GK50LP_TKL_US[i, 4] = Convert.ToUInt32(color[i * 4 + 3]);
							}
						}
						if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.EU)
						{
							for (uint i = 0; i < 88; i++)
							{
								Class_GK50LP_TKL.GK50LP_TKL_EU[i, 1] = Convert.ToUInt32(color[i * 4]);
								Class_GK50LP_TKL.GK50LP_TKL_EU[i, 2] = Convert.ToUInt32(color[i * 4 + 1]);
								Class_GK50LP_TKL.GK50LP_TKL_EU[i, 3] = Convert.ToUInt32(color[i * 4 + 2]);
								Class_GK50LP_TKL.GK50LP_TKL_EU[i, 4] = Convert.ToUInt32(color[i * 4 + 3]);
							}
						}
						if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.JP)
						{
							for (uint i = 0; i < 92; i++)
							{
								Class_GK50LP_TKL.GK50LP_TKL_JP[i, 1] = Convert.ToUInt32(color[i * 4]);
								Class_GK50LP_TKL.GK50LP_TKL_JP[i, 2] = Convert.ToUInt32(color[i * 4 + 1]);
								Class_GK50LP_TKL.GK50LP_TKL_JP[i, 3] = Convert.ToUInt32(color[i * 4 + 2]);
								Class_GK50LP_TKL.GK50LP_TKL_JP[i, 4] = Convert.ToUInt32(color[i * 4 + 3]);
							}
						}
					}
					catch
					{

					}
				}
				//GK50 ELITE TKL
				if (MainData.List_PartItem[BorderIndex].MainDevice == "VID_0DB0&PID_0B5D")
				{
					// GK50 Elite TKL loads only direction and fade-out. No custom-colour string is
					// read for it here.
					MainData.SetRegKey("LED", "GK50ELITE_TKL DIRECTION", Ini.IniReadValue(Index, "GK50ELITE_TKL Direction", "0"), RegistryValueKind.String);
					MainData.SetRegKey("LED", "GK50ELITE_TKL FADEOUT", Ini.IniReadValue(Index, "GK50ELITE_TKL Fadeout", "1"), RegistryValueKind.String);

					Multimedia.GK50E_TKL_Fadeout = Convert.ToInt32(Ini.IniReadValue(Index, "GK50ELITE_TKL Fadeout", "1"));
					Multimedia.GK50E_TKL_Direction = Convert.ToInt32(Ini.IniReadValue(Index, "GK50ELITE_TKL Direction", "0"));
				}
				//GK71
				if (MainData.List_PartItem[BorderIndex].MainDevice == "VID_0DB0&PID_0B7A")
				{
					// GK71 uses the same registry, Multimedia and custom-colour pattern as the
					// GK50 models, but with its own key names.
					MainData.SetRegKey("LED", "GK71 DIRECTION", Ini.IniReadValue(Index, "GK71 Direction", "0"), RegistryValueKind.String);
					MainData.SetRegKey("LED", "GK71 FADEOUT", Ini.IniReadValue(Index, "GK71 Fadeout", "1"), RegistryValueKind.String);

					Multimedia.GK71_Fadeout = Convert.ToInt32(Ini.IniReadValue(Index, "GK71 Fadeout", "1"));
					Multimedia.GK71_Direction = Convert.ToInt32(Ini.IniReadValue(Index, "GK71 Direction", "0"));
					string AllCustColor = Ini.IniReadValue(Index, "GK71 CUSTCOLOR", "");
					MainData.SetRegKey("LED", "GK71 CUSTCOLOR", AllCustColor, RegistryValueKind.String);
					string[] color = AllCustColor.Split(',');
					try
					{
						if (Class_GK71.Language == Class_GK71.EnumLanguage.US || Class_GK71.Language == Class_GK71.EnumLanguage.KR)
						{
							// GK71 tables have 108 rows for US/KR, 109 for EU and 112 for JP, so
							// the string needs 432, 436 or 448 entries.
							for (uint i = 0; i < 108; i++)
							{
								Class_GK71.GK71_US[i, 1] = Convert.ToUInt32(color[i * 4]);
								Class_GK71.GK71_US[i, 2] = Convert.ToUInt32(color[i * 4 + 1]);
								Class_GK71.GK71_US[i, 3] = Convert.ToUInt32(color[i * 4 + 2]);
								Class_GK71.GK71_US[i, 4] = Convert.ToUInt32(color[i * 4 + 3]);
							}
						}
						if (Class_GK71.Language == Class_GK71.EnumLanguage.EU)
						{
							for (uint i = 0; i < 109; i++)
							{
								Class_GK71.GK71_EU[i, 1] = Convert.ToUInt32(color[i * 4]);
								Class_GK71.GK71_EU[i, 2] = Convert.ToUInt32(color[i * 4 + 1]);
								Class_GK71.GK71_EU[i, 3] = Convert.ToUInt32(color[i * 4 + 2]);
								Class_GK71.GK71_EU[i, 4] = Convert.ToUInt32(color[i * 4 + 3]);
							}
						}
						if (Class_GK71.Language == Class_GK71.EnumLanguage.JP)
						{
							for (uint i = 0; i < 112; i++)
							{
								Class_GK71.GK71_JP[i, 1] = Convert.ToUInt32(color[i * 4]);
								Class_GK71.GK71_JP[i, 2] = Convert.ToUInt32(color[i * 4 + 1]);
								Class_GK71.GK71_JP[i, 3] = Convert.ToUInt32(color[i * 4 + 2]);
								Class_GK71.GK71_JP[i, 4] = Convert.ToUInt32(color[i * 4 + 3]);
							}
						}
					}
					catch
					{

					}
				}
				//STRIKE600
				if (MainData.List_PartItem[BorderIndex].MainDevice == Class_STRIKE600.DeviceID)
				{
					// STRIKE600 is matched by comparing MainDevice with Class_STRIKE600.DeviceID
					// rather than with a literal ID string.
					MainData.SetRegKey("LED", "STRIKE600 DIRECTION", Ini.IniReadValue(Index, "STRIKE600 Direction", "0"), RegistryValueKind.String);
					MainData.SetRegKey("LED", "STRIKE600 FADEOUT", Ini.IniReadValue(Index, "STRIKE600 Fadeout", "1"), RegistryValueKind.String);

					Multimedia.STRIKE600_Fadeout = Convert.ToInt32(Ini.IniReadValue(Index, "STRIKE600 Fadeout", "1"));
					Multimedia.STRIKE600_Direction = Convert.ToInt32(Ini.IniReadValue(Index, "STRIKE600 Direction", "0"));
					string AllCustColor = Ini.IniReadValue(Index, "STRIKE600 CUSTCOLOR", "");
					MainData.SetRegKey("LED", "STRIKE600 CUSTCOLOR", AllCustColor, RegistryValueKind.String);
					string[] color = AllCustColor.Split(',');
					try
					{
						if (Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.US || Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.KR)
						{
							// STRIKE600 uses the same row counts as GK71: 108, 109 and 112. A
							// colour string saved for one layout and read under another fills only
							// as many rows as it has entries for.
							for (uint i = 0; i < 108; i++)
							{
								Class_STRIKE600.STRIKE600_US[i, 1] = Convert.ToUInt32(color[i * 4]);
								Class_STRIKE600.STRIKE600_US[i, 2] = Convert.ToUInt32(color[i * 4 + 1]);
								Class_STRIKE600.STRIKE600_US[i, 3] = Convert.ToUInt32(color[i * 4 + 2]);
								Class_STRIKE600.STRIKE600_US[i, 4] = Convert.ToUInt32(color[i * 4 + 3]);
							}
						}
						if (Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.EU)
						{
							for (uint i = 0; i < 109; i++)
							{
								Class_STRIKE600.STRIKE600_EU[i, 1] = Convert.ToUInt32(color[i * 4]);
								Class_STRIKE600.STRIKE600_EU[i, 2] = Convert.ToUInt32(color[i * 4 + 1]);
								Class_STRIKE600.STRIKE600_EU[i, 3] = Convert.ToUInt32(color[i * 4 + 2]);
								Class_STRIKE600.STRIKE600_EU[i, 4] = Convert.ToUInt32(color[i * 4 + 3]);
							}
						}
						if (Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.JP)
						{
							for (uint i = 0; i < 112; i++)
							{
								Class_STRIKE600.STRIKE600_JP[i, 1] = Convert.ToUInt32(color[i * 4]);
								Class_STRIKE600.STRIKE600_JP[i, 2] = Convert.ToUInt32(color[i * 4 + 1]);
								Class_STRIKE600.STRIKE600_JP[i, 3] = Convert.ToUInt32(color[i * 4 + 2]);
								Class_STRIKE600.STRIKE600_JP[i, 4] = Convert.ToUInt32(color[i * 4 + 3]);
							}
						}
					}
					catch
					{

					}
				}

			}
			catch
			{
				//Data Convert Error ...
			}
		}

	}

}
