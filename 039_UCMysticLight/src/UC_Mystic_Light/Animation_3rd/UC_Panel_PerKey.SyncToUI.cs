/*
 * Applies the lighting style chosen in the per-key panel to every selected key of the current
 * device, in the current profile. For each selected key it does two things. It tints the key's
 * on-screen shape with a translucent preview color, using either the JP or the US layout list. It
 * also writes the style's parameters into that key's stored setting. All state read and written
 * here is static and shared: the profile tree in Class_PerKey.List_Profile_PerKey, the shape lists
 * in Class_PerKey, and the main window's profile index and flag in MainData. The stored settings
 * are changed in place, so whatever later reads the profile tree sees these values without any
 * further call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using static UC_Mystic_Light.Class_PerKey;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_PerKey.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_PerKey : UserControl
    {
        #region 同步GUI
        /// <summary>
        /// Locates its data through a chain of selections. CurrentProfileIndex is 1-based, so a
        /// value of 1 reads ProfileData[0]. The device position comes from FindIndex over
        /// MainData.List_PartItem, matching MainDevice against MainDeviceName, and is then used
        /// directly as the index into DeviceData, so both lists must keep devices in the same order
        /// and the name must be present (FindIndex yields -1 when it is not). StyleSelectIndex
        /// picks the StyleData slot, and Cust_StyleSelectedIndex picks the List_StyleItem entry
        /// whose Style drives the switch below.
        /// </summary>
        public void SyncSettingtoUI()
        {
            // While the main window's bMagicWandProcess flag is set, the method returns before any
            // lookup, so neither key shapes nor stored key settings change during that time.
            if (MainData.main_window.bMagicWandProcess)
                return;

            //目前選擇的鍵盤
            int index_MainDevice = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
            //目前選擇的樣式
            int index_ButtonClick = Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleSelectIndex;
            //目前選擇裝置的樣式
            int index_StyleItem = Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.Cust_StyleSelectedIndex;
            //目前選擇的樣式資料
            PerKey_Customized_Item TempPerKey_Cust_Item = Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item;

            // Shared across loop passes and used only by the Ripple and Comet cases. It starts at
            // 0, which acts as the "not yet assigned" marker. The first selected key handled by
            // one of those cases replaces it with that key's KeyIndex, and every later selected
            // key in the same call reuses that value.
            int GroupIndex = 0;
            // The loop index i addresses both List_PerKey_KeySetting and the shape list of the
            // active language. The two lists are therefore expected to be aligned by position, and
            // the shape list must have at least as many entries as the key-setting list has
            // selected positions.
            for (int i = 0; i < TempPerKey_Cust_Item.List_PerKey_KeySetting.Count; i++)
            {
                // Only keys flagged isKeySelected are touched. Unselected keys keep whatever shape
                // fill and stored style, colors, speed and group they already had, so repeated
                // calls with different selections build up a mix of styles across the keyboard.
                if (TempPerKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected)
                {
                    // index_StyleItem does not change inside the loop, so every selected key takes
                    // the same branch in one call. A Style value with no matching case leaves the
                    // selected keys unchanged, both on screen and in storage.
                    switch (TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].Style)
                    {
                        // Off clears the preview tint and marks the key as off. It reads no color
                        // balls, so it does not depend on ColorBall_RGB having any entries.
                        case EnumStyle.Off:
                            // Any language other than EnumLanguage.JP falls through to the US
                            // shape list. Only the list for the active layout is updated, so the
                            // other layout's shapes keep their previous fill.
                            if (Class_PerKey.Language == EnumLanguage.JP)
                            {
                                // WPF's Color.FromArgb takes alpha first. An alpha of 0 makes the
                                // brush fully transparent, so the key shows no tint at all.
                                Class_PerKey.PerKey_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            else
                            {
                                Class_PerKey.PerKey_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            // Only LEDStyle is written here. Color balls, CurrentSpeed, wave
                            // fields and Group left by an earlier style remain in the key setting
                            // unchanged.
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].LEDStyle = Enum_ComboBox_LED_Style_V6.Off;
                            break;
                        // Steady copies the color balls but, unlike every other animated case
                        // below, does not write CurrentSpeed, so the key keeps its previous speed
                        // value.
                        case EnumStyle.Steady:
                            // 102 is the alpha byte of the preview brush, which is 102 / 255, or
                            // 40 percent opacity. Every tinted case, Disco included, uses this
                            // same translucency.
                            byte style_opacity = 102;
                            // Only the first color ball is tested, so ColorBall_RGB must contain
                            // at least one entry. An all-zero RGB drops the alpha to 0, so black
                            // previews as no tint rather than a dark overlay. For example, (0, 0,
                            // 0) gives alpha 0, while (0, 0, 1) keeps alpha 102.
                            if (TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR == 0 &&
                                TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG == 0 &&
                                TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB == 0)
                            {
                                style_opacity = 0;
                            }
                            // Same JP/US split as in the Off case. Only the first color ball's RGB
                            // is shown on the key, even when the style holds several balls.
                            if (Class_PerKey.Language == EnumLanguage.JP)
                            {
                                // The components are cast to byte for Color.FromArgb, so the
                                // stored color values are expected to lie in 0 to 255.
                                Class_PerKey.PerKey_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(style_opacity, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB));
                            }
                            else
                            {
                                Class_PerKey.PerKey_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(style_opacity, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB));
                            }
                            // The stored setting is written through the full path from
                            // List_Profile_PerKey, so the change lands in the shared profile tree
                            // that other code reads. Writing to a value returned from a lookup
                            // could otherwise miss the stored object.
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].LEDStyle = Enum_ComboBox_LED_Style_V6.Steady;

                            // Copies each color ball field by field at the same index j, including
                            // ToggleButton. The key's ColorBall_RGB must have at least as many
                            // entries as the style's. If the key's list is longer, the extra
                            // entries keep their old values: with 2 style balls and 7 key balls,
                            // entries 0 and 1 are overwritten and 2 through 6 are untouched.
                            for (int j = 0; j < TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB.Count; j++)
                            {
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorR;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorG;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorB;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ToggleButton;
                            }
                            // Ends the Steady case; no group is assigned here, so any Group value
                            // from an earlier Ripple or Comet assignment stays on the key.
                            break;
                        // Breath follows the Steady steps exactly and also copies the style's
                        // LightSpeed into the key's CurrentSpeed.
                        case EnumStyle.Breath:
                            // Same rule as in Steady: alpha 102 unless the first color ball is
                            // pure black.
                            byte style2_opacity = 102;
                            if (TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR == 0 &&
                                TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG == 0 &&
                                TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB == 0)
                            {
                                style2_opacity = 0;
                            }
                            // The preview again reflects only the first color ball; later balls
                            // affect only the stored copy made below.
                            if (Class_PerKey.Language == EnumLanguage.JP)
                            {
                                Class_PerKey.PerKey_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(style2_opacity,
                                                                                                                    (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR, 
                                                                                                                    (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG, 
                                                                                                                    (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB));
                            }
                            else
                            {
                                Class_PerKey.PerKey_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(style2_opacity,
                                                                                                                    (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR,
                                                                                                                    (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG, 
                                                                                                                    (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB));
                            }
                            // The key's LEDStyle is set to the V6 enum value of the same name as
                            // the chosen style, so stored keys record the style by that enum
                            // rather than by EnumStyle.
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].LEDStyle = Enum_ComboBox_LED_Style_V6.Breath;
                            // The speed value is copied as-is, with no range check, so any limits
                            // on LightSpeed must be enforced where the style item is edited.
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].CurrentSpeed = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].LightSpeed;

                            // Same per-index copy as in Steady, with the same length requirement
                            // on the key's ColorBall_RGB.
                            for (int j = 0; j < TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB.Count; j++)
                            {
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorR;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorG;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorB;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ToggleButton;
                            }
                            // Breath writes no wave fields or group, so values from an earlier
                            // Wave, Ripple or Comet assignment persist on the key.
                            break;
                        // ColorCycle runs the same steps as Breath: black-aware preview, LEDStyle,
                        // CurrentSpeed and the full color-ball copy. Only the LEDStyle value
                        // differs.
                        case EnumStyle.ColorCycle:
                            byte style3_opacity = 102;
                            if (TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR == 0 &&
                                TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG == 0 &&
                                TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB == 0)
                            {
                                style3_opacity = 0;
                            }
                            if (Class_PerKey.Language == EnumLanguage.JP)
                            {
                                Class_PerKey.PerKey_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(style3_opacity, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB));
                            }
                            else
                            {
                                Class_PerKey.PerKey_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(style3_opacity, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB));
                            }
                            // Records ColorCycle as the key's stored style; everything else
                            // written in this case matches Breath.
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].LEDStyle = Enum_ComboBox_LED_Style_V6.ColorCycle;
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].CurrentSpeed = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].LightSpeed;

                            // Copies every color ball at the same index, so the key's list must be
                            // at least as long as the style's.
                            for (int j = 0; j < TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB.Count; j++)
                            {
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorR;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorG;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorB;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ToggleButton;
                            }
                            break;
                        // Wave does everything Breath does and also copies the style's wave
                        // geometry into the key: center, length, mode and direction.
                        case EnumStyle.Wave:
                            byte style4_opacity = 102;
                            if (TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR == 0 &&
                                TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG == 0 &&
                                TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB == 0)
                            {
                                style4_opacity = 0;
                            }
                            // Preview uses the first color ball at alpha 102, or 0 when that ball
                            // is black.
                            if (Class_PerKey.Language == EnumLanguage.JP)
                            {
                                Class_PerKey.PerKey_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(style4_opacity, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB));
                            }
                            else
                            {
                                Class_PerKey.PerKey_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(style4_opacity, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB));
                            }
                            // Sets the stored style and speed before the geometry fields; the
                            // order of these assignments has no effect on the result since each
                            // writes a separate field.
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].LEDStyle = Enum_ComboBox_LED_Style_V6.Wave;
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].CurrentSpeed = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].LightSpeed;
                            // Center_X, Center_Y, WaveLenth, WaveMode and WaveDirection are copied
                            // unchanged from the style item. Every selected key receives the same
                            // center, so the wave is described relative to one shared point rather
                            // than per key.
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].Center_X = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].Center_X;
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].Center_Y = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].Center_Y;
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].WaveLenth = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].WaveLenth;
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].WaveMode = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].WaveMode;
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].WaveDirection = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].WaveDirection;

                            // Same per-index color copy, with the same length requirement on the
                            // key's ColorBall_RGB.
                            for (int j = 0; j < TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB.Count; j++)
                            {
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorR;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorG;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorB;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ToggleButton;
                            }
                            // Wave assigns no Group; only Ripple and Comet do.
                            break;
                        // Disco never reads ColorBall_RGB. The preview is a fixed red at alpha 102
                        // whatever the style's colors are, and the key's stored color balls keep
                        // their previous values. This case therefore works even when the style has
                        // no color balls.
                        case EnumStyle.Disco:
                            if (Class_PerKey.Language == EnumLanguage.JP)
                            {
                                // Fixed ARGB of (102, 255, 0, 0): 40 percent opaque pure red for
                                // both layouts.
                                Class_PerKey.PerKey_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(102, 255, 0, 0));
                            }
                            else
                            {
                                Class_PerKey.PerKey_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(102, 255, 0, 0));
                            }
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].LEDStyle = Enum_ComboBox_LED_Style_V6.Disco;
                            // Disco stores only its style and speed; no color balls, wave fields
                            // or group are written.
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].CurrentSpeed = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].LightSpeed;
                            break;
                        // Reactive runs the same steps as Breath: black-aware preview, LEDStyle,
                        // CurrentSpeed and the full color-ball copy.
                        case EnumStyle.Reactive:
                            byte style6_opacity = 102;
                            if (TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR == 0 &&
                                TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG == 0 &&
                                TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB == 0)
                            {
                                style6_opacity = 0;
                            }
                            // Preview tint comes from the first color ball only.
                            if (Class_PerKey.Language == EnumLanguage.JP)
                            {
                                Class_PerKey.PerKey_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(style6_opacity, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB));
                            }
                            else
                            {
                                Class_PerKey.PerKey_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(style6_opacity, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB));
                            }
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].LEDStyle = Enum_ComboBox_LED_Style_V6.Reactive;
                            // Speed is copied from the style item without adjustment.
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].CurrentSpeed = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].LightSpeed;

                            // Copies color balls index by index, so the key's list must be at
                            // least as long as the style's.
                            for (int j = 0; j < TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB.Count; j++)
                            {
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorR;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorG;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorB;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ToggleButton;
                            }
                            break;
                        // Ripple does what Breath does, also copies WaveLenth, and gives all
                        // selected keys of this call one shared Group number.
                        case EnumStyle.Ripple:
                            byte style7_opacity = 102;
                            if (TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR == 0 &&
                                TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG == 0 &&
                                TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB == 0)
                            {
                                style7_opacity = 0;
                            }
                            // Preview follows the same first-ball, black-means-transparent rule as
                            // the other colored cases.
                            if (Class_PerKey.Language == EnumLanguage.JP)
                            {
                                Class_PerKey.PerKey_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(style7_opacity, 
                                                                                                                    (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR,
                                                                                                                    (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG, 
                                                                                                                    (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB));
                            }
                            else
                            {
                                Class_PerKey.PerKey_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(style7_opacity, 
                                                                                                                    (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR, 
                                                                                                                    (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG, 
                                                                                                                    (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB));
                            }
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].LEDStyle = Enum_ComboBox_LED_Style_V6.Ripple;
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].CurrentSpeed = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].LightSpeed;
                            // Only WaveLenth is copied; Ripple leaves Center_X, Center_Y, WaveMode
                            // and WaveDirection as they were on the key.
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].WaveLenth = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].WaveLenth;

                            // Same per-index color copy as the other colored cases.
                            for (int j = 0; j < TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB.Count; j++)
                            {
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorR;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorG;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorB;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ToggleButton;
                            }

                            // Seeds the group from the first selected key handled in this call.
                            // For example, with selected keys whose KeyIndex values are 5, 9 and
                            // 12, all three get Group 5. A key whose KeyIndex converts to 0 leaves
                            // GroupIndex at 0, so with KeyIndex values 0, 9 and 12 the groups
                            // become 0, 9 and 9.
                            if (GroupIndex == 0)
                            {
                                // KeyIndex is passed through Convert.ToInt32, so it must hold a
                                // value that converts to an int.
                                GroupIndex = Convert.ToInt32(TempPerKey_Cust_Item.List_PerKey_KeySetting[i].KeyIndex);
                            }
                            // Written for every selected key, including the one that seeded
                            // GroupIndex, so the seeding key ends up in its own group.
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].Group = GroupIndex;
                            break;
                        // Comet runs the same steps as Ripple: preview, LEDStyle, CurrentSpeed,
                        // WaveLenth, the color-ball copy and the shared Group. Because every key
                        // takes the same branch in one call, Ripple and Comet never both use
                        // GroupIndex in a single call.
                        case EnumStyle.Comet:
                            byte style9_opacity = 102;
                            if (TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR == 0 &&
                                TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG == 0 &&
                                TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB == 0)
                            {
                                style9_opacity = 0;
                            }
                            // Same first-ball preview with the black-to-transparent rule.
                            if (Class_PerKey.Language == EnumLanguage.JP)
                            {
                                Class_PerKey.PerKey_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(style9_opacity, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB));
                            }
                            else
                            {
                                Class_PerKey.PerKey_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(style9_opacity, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorR, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorG, (byte)TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[0].ColorB));
                            }
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].LEDStyle = Enum_ComboBox_LED_Style_V6.Comet;
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].CurrentSpeed = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].LightSpeed;
                            // Like Ripple, only WaveLenth among the wave fields is copied; the
                            // center, mode and direction stay as they were.
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].WaveLenth = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].WaveLenth;

                            // Per-index color copy, requiring the key's ColorBall_RGB to be at
                            // least as long as the style's.
                            for (int j = 0; j < TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB.Count; j++)
                            {
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorR;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorG;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ColorB;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton = TempPerKey_Cust_Item.List_StyleItem[index_StyleItem].ColorBall_RGB[j].ToggleButton;
                            }

                            // Same seeding as in Ripple: the first selected key with a nonzero
                            // KeyIndex fixes the group for all later selected keys in this call.
                            if (GroupIndex == 0)
                            {
                                GroupIndex = Convert.ToInt32(TempPerKey_Cust_Item.List_PerKey_KeySetting[i].KeyIndex);
                            }
                            // Every selected Comet key in this call receives the same Group value.
                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_MainDevice].StyleData[index_ButtonClick].PerKey_Cust_Item.List_PerKey_KeySetting[i].Group = GroupIndex;
                            break;
                    }
                }
            }
        }


        #endregion
    }
}
