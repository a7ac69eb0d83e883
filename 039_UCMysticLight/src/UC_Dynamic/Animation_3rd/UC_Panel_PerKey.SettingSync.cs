/*
 * Copies the chosen customized lighting style onto every selected key of one per-key device, and
 * tints each of those keys' on-screen shapes to match. SyncSettingtoUI reads shared static state:
 * the device row in MainData.List_PartItem, the current profile on MainData.main_window, and the
 * profile tree in Class_PerKey.List_Profile_PerKey. It then walks the device's key settings. For
 * each selected key it writes the style's fields into that key's setting and sets the Fill of the
 * shape at the same position in Class_PerKey.PerKey_RadioButtonList_US. The key-setting list and
 * that shape list must therefore line up entry for entry. Ripple and Comet keys written in one
 * call also share a group number.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using UC_Dynamic.Setting;

namespace UC_Dynamic.Animation_3rd
{
	public partial class UC_Panel_PerKey : UserControl
	{
		/// <summary>
		/// Applies the style item picked by Cust_StyleSelectedIndex to the keys whose isKeySelected
		/// is set. Keys that are not selected keep their settings and their on-screen colour. The
		/// method writes straight into the shared profile tree and returns nothing, so callers see
		/// the result only through Class_PerKey and the repainted shapes.
		/// </summary>
		public void SyncSettingtoUI()
		{
			// While this flag on the main window is set, the method returns before touching any
			// data or shape.
			if (MainData.main_window.bMagicWandProcess)
			{
				return;
			}
			// FindIndex gives -1 when no part item has the MainDevice named by
			// UC_Panel_PerKey.MainDeviceName. Every DeviceData lookup below relies on a match
			// being found.
			int deviceIndex = MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == UC_Panel_PerKey.MainDeviceName);
			// CurrentProfileIndex counts from 1, so it is shifted to a 0-based list index: profile
			// 1 reads ProfileData[0] and profile 3 reads ProfileData[2]. The StyleSelectIndex
			// stored for this device then chooses which StyleData entry holds the per-key
			// customization.
			int styleIndex = Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleSelectIndex;
			// Picks the entry of List_StyleItem whose Style, colours, speed and wave fields are
			// copied to the keys. The same entry is used for every key in the loop, so all
			// selected keys get one style in a call.
			int index_Cust_StyleSelected = Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.Cust_StyleSelectedIndex;
			// Held locally to read the source style and the key flags. Every write still goes
			// through the full ProfileData path, to the same place this local is read from.
			PerKey_Customized_Item perKey_Cust_Item = Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item;
			// Group id shared by the keys written in this call. It stays 0 until the first
			// selected Ripple or Comet key supplies its KeyIndex.
			int groupKeyIndex = 0;
			// Index i addresses both the key setting and
			// Class_PerKey.PerKey_RadioButtonList_US[i], so the shape list needs at least as many
			// entries as the key list.
			for (int i = 0; i < perKey_Cust_Item.List_PerKey_KeySetting.Count; i++)
			{
				// Unselected keys are skipped.
				if (!perKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected)
				{
					continue;
				}
				// Styles with no case here fall through the switch, so a selected key is left
				// unchanged for them.
				switch (perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].Style)
				{
				// Off only clears the preview and the LEDStyle. The key's colours, speed and other
				// fields keep whatever they held before.
				case EnumStyle.Off:
					// Alpha 0 makes the key shape fully transparent.
					Class_PerKey.PerKey_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].LEDStyle = Class_PerKey.Enum_ComboBox_LED_Style_V6.Off;
					break;
				// Steady copies the colours but no speed, so CurrentSpeed keeps its earlier value.
				case EnumStyle.Steady:
					// The preview uses only the first colour ball, at alpha 102 (102/255, about
					// 40% opacity), so the style item needs at least one colour ball. Each
					// component is cast to byte, so values are expected in 0–255.
					Class_PerKey.PerKey_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(102, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorR, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorG, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorB));
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].LEDStyle = Class_PerKey.Enum_ComboBox_LED_Style_V6.Steady;
					// Copies R, G, B and ToggleButton position by position. The key's
					// ColorBall_RGB must have at least as many entries as the style item's. Any
					// extra entries on the key are left as they were.
					for (int j = 0; j < perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB.Count; j++)
					{
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[j].ColorR;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[j].ColorG;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[j].ColorB;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[j].ToggleButton;
					}
					break;
				// Breath writes the same preview and colours as Steady, and also copies the
				// style's LightSpeed into the key's CurrentSpeed.
				case EnumStyle.Breath:
					Class_PerKey.PerKey_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(102, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorR, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorG, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorB));
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].LEDStyle = Class_PerKey.Enum_ComboBox_LED_Style_V6.Breath;
					// LightSpeed from the style item becomes the key's CurrentSpeed. Later cases
					// copy speed the same way.
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].CurrentSpeed = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].LightSpeed;
					for (int k = 0; k < perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB.Count; k++)
					{
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[k].ColorR = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[k].ColorR;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[k].ColorG = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[k].ColorG;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[k].ColorB = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[k].ColorB;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[k].ToggleButton = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[k].ToggleButton;
					}
					break;
				// ColorCycle takes the same fields as Breath: preview from colour ball 0,
				// LEDStyle, speed and every colour ball.
				case EnumStyle.ColorCycle:
					Class_PerKey.PerKey_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(102, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorR, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorG, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorB));
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].LEDStyle = Class_PerKey.Enum_ComboBox_LED_Style_V6.ColorCycle;
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].CurrentSpeed = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].LightSpeed;
					for (int l = 0; l < perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB.Count; l++)
					{
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[l].ColorR = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[l].ColorR;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[l].ColorG = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[l].ColorG;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[l].ColorB = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[l].ColorB;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[l].ToggleButton = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[l].ToggleButton;
					}
					break;
				// Wave takes the most fields of any case: speed, the centre point, wave length,
				// mode, direction and all colour balls.
				case EnumStyle.Wave:
					Class_PerKey.PerKey_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(102, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorR, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorG, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorB));
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].LEDStyle = Class_PerKey.Enum_ComboBox_LED_Style_V6.Wave;
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].CurrentSpeed = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].LightSpeed;
					// Center_X, Center_Y, WaveLenth, WaveMode and WaveDirection are copied as they
					// stand, with no range check here.
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].Center_X = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].Center_X;
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].Center_Y = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].Center_Y;
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].WaveLenth = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].WaveLenth;
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].WaveMode = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].WaveMode;
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].WaveDirection = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].WaveDirection;
					for (int m = 0; m < perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB.Count; m++)
					{
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[m].ColorR = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[m].ColorR;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[m].ColorG = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[m].ColorG;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[m].ColorB = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[m].ColorB;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[m].ToggleButton = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[m].ToggleButton;
					}
					break;
				// Disco neither reads nor copies any colour ball, so the key's stored colours keep
				// their earlier values and only LEDStyle and speed change.
				case EnumStyle.Disco:
					// The preview is a fixed red (255, 0, 0) at the same alpha 102, since Disco
					// takes no user colour.
					Class_PerKey.PerKey_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(102, byte.MaxValue, 0, 0));
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].LEDStyle = Class_PerKey.Enum_ComboBox_LED_Style_V6.Disco;
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].CurrentSpeed = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].LightSpeed;
					break;
				// Reactive takes the same fields as Breath: preview from colour ball 0, LEDStyle,
				// speed and every colour ball.
				case EnumStyle.Reactive:
					Class_PerKey.PerKey_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(102, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorR, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorG, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorB));
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].LEDStyle = Class_PerKey.Enum_ComboBox_LED_Style_V6.Reactive;
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].CurrentSpeed = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].LightSpeed;
					for (int n = 0; n < perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB.Count; n++)
					{
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[n].ColorR = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[n].ColorR;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[n].ColorG = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[n].ColorG;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[n].ColorB = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[n].ColorB;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[n].ToggleButton = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[n].ToggleButton;
					}
					break;
				// Ripple copies speed, WaveLenth and colours like the cases above, then gives the
				// key a Group id shared with the other selected keys.
				case EnumStyle.Ripple:
					Class_PerKey.PerKey_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(102, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorR, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorG, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorB));
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].LEDStyle = Class_PerKey.Enum_ComboBox_LED_Style_V6.Ripple;
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].CurrentSpeed = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].LightSpeed;
					// Only the wave length is taken from the wave fields. Center, mode and
					// direction stay as the key held them.
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].WaveLenth = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].WaveLenth;
					for (int rippleColor = 0; rippleColor < perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB.Count; rippleColor++)
					{
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[rippleColor].ColorR = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[rippleColor].ColorR;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[rippleColor].ColorG = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[rippleColor].ColorG;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[rippleColor].ColorB = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[rippleColor].ColorB;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[rippleColor].ToggleButton = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[rippleColor].ToggleButton;
					}
					// The first selected key reaching this point fixes the group. For example,
					// with selected keys whose KeyIndex values are 12, 13 and 14, all three get
					// Group 12. If the first key's KeyIndex converts to 0, the id stays 0 and the
					// next key's index is taken instead. Keys 0, 5 and 6 would then get groups 0,
					// 5 and 5.
					if (groupKeyIndex == 0)
					{
						groupKeyIndex = Convert.ToInt32(perKey_Cust_Item.List_PerKey_KeySetting[i].KeyIndex);
					}
					// Written for every selected key, including the one that set the id, so the
					// whole selection carries the same Group after the call.
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].Group = groupKeyIndex;
					break;
				// Comet mirrors Ripple: speed, WaveLenth, every colour ball, and a Group id taken
				// from the first selected key's KeyIndex.
				case EnumStyle.Comet:
					Class_PerKey.PerKey_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(102, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorR, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorG, (byte)perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[0].ColorB));
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].LEDStyle = Class_PerKey.Enum_ComboBox_LED_Style_V6.Comet;
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].CurrentSpeed = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].LightSpeed;
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].WaveLenth = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].WaveLenth;
					for (int cometColor = 0; cometColor < perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB.Count; cometColor++)
					{
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[cometColor].ColorR = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[cometColor].ColorR;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[cometColor].ColorG = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[cometColor].ColorG;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[cometColor].ColorB = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[cometColor].ColorB;
						Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[cometColor].ToggleButton = perKey_Cust_Item.List_StyleItem[index_Cust_StyleSelected].ColorBall_RGB[cometColor].ToggleButton;
					}
					// The groupKeyIndex local is shared with the Ripple case. Because every key in
					// one call uses the same style, though, a single call never mixes Ripple and
					// Comet groups.
					if (groupKeyIndex == 0)
					{
						groupKeyIndex = Convert.ToInt32(perKey_Cust_Item.List_PerKey_KeySetting[i].KeyIndex);
					}
					// As for Ripple, all selected Comet keys in this call end up with the same
					// Group value.
					Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[styleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].Group = groupKeyIndex;
					break;
				}
			}
		}
	}
}
