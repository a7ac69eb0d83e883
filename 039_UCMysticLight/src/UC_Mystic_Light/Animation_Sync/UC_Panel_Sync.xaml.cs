/*
 * Drives the all-sync lighting panel: it fills WrapPanel_Button_Style with a button for each style
 * in listAllSyncStyle, adding CPUTemp and MLG only when the first part item qualifies, and
 * restores the music rainbow flag, colors and toggles from the registry. UI_Loaded acts only when
 * the main window's all-sync switch is on. It hides the single-device controls and then, on the
 * dispatcher, re-clicks the button for the saved CurrentAllSyncStyleIndex. Button_Style_Click
 * stores the chosen style's position in listAllSyncStyle as CurrentStyleIndex and calls
 * LoadUI_StyleSetting, which rebuilds the main window's shared color controls for that style.
 * List_Profile_Init separately seeds DataCenter with default style settings keyed by
 * strCurrentPartMainDevice, and the wheel handler hands scrolling at an edge to an outer
 * ScrollViewer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_Sync
{
    /// <summary>
    /// UC_Panel_Sync.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_Sync : System.Windows.Controls.UserControl
    {
        public enum Enum_RadioButton_ColorSetting : byte { Rainbow, Customized }
        public enum Enum_Button_LED_Style : byte { Steady, Breath, ColorCycle, Wave, Customize, Off }
        public enum LED_Mode : byte { Circular, Horizontal, Vertical }
        public enum LED_Direction : byte { Inward, Outward }
        public enum LED_LightSpeed : byte { Slow, Medium, Fast }

        /// <summary>
        /// Fixed order of the styles this panel offers. CurrentStyleIndex and the main window's
        /// CurrentAllSyncStyleIndex are positions in this list, not positions of buttons in
        /// WrapPanel_Button_Style. The CPUTemp button can be left out and the MLG button is
        /// inserted out of order, so a button's place in the panel can differ from its style's
        /// index here.
        /// </summary>
        public List<EnumStyle> listAllSyncStyle;

        /// <summary>
        /// Device key that List_Profile_Init passes to CheckProfile and uses as the new
        /// DeviceSetting's name. It stays empty until UI_Loaded sets it to "AllSync", so the order
        /// of those two calls decides which key is used.
        /// </summary>
        public String strCurrentPartMainDevice = String.Empty;

        //目前所選擇的Style的Index (對照主機的Style index);
        public int CurrentStyleIndex = 0;

        //不動態效果
        public byte CurrentColorR = 255;
        /// <summary>
        /// Together with CurrentColorR, this holds the single color of the last shown Steady,
        /// Breath or Flashing style. It starts as pure red (255, 0, 0), and LoadUI_StyleSetting
        /// overwrites it from the main window's values for that style.
        /// </summary>
        public byte CurrentColorG = 0;
        public byte CurrentColorB = 0;

        //音樂律動 / 閃爍狀態
        public bool bAll_MusicRainbow = true;
        /// <summary>
        /// One flag per music color slot, index-aligned with bAll_MusicColors. The constructor
        /// overwrites the entries from the registry, and LoadUI_StyleSetting draws a slot's ball at
        /// full opacity when its flag is set and faded otherwise.
        /// </summary>
        public bool[] bAll_MusicToggles = new bool[] { true, true, true, true };
        /// <summary>
        /// Four RGB triples indexed as [slot][0..2] = R, G, B. The constructor fills them from the
        /// registry or, when nothing is saved, with red, green, blue and white.
        /// </summary>
        public byte[][] bAll_MusicColors;

        //Per key radiobutton selectedindex
        public int PerKey_RadioButton_LED_Style_SelectedIndex = 3; //代表呼吸;

        public UC_Panel_Sync()
        {
            // InitializeComponent has to run first so that WrapPanel_Button_Style exists before
            // the style buttons are added to it.
            InitializeComponent();

            try
            {
                // Clearing first drops any children declared in XAML, so the panel holds only the
                // buttons built below, added in listAllSyncStyle order.
                WrapPanel_Button_Style.Children.Clear();
                listAllSyncStyle = new List<EnumStyle>() { EnumStyle.Off, EnumStyle.Wave, EnumStyle.Steady, EnumStyle.Breath, EnumStyle.CPUTemp, EnumStyle.Flashing, EnumStyle.ColorCycle, EnumStyle.Music, EnumStyle.MLG };

                foreach (EnumStyle enumStyle in listAllSyncStyle)
                {
                    // CPUTemp gets a button only when the first part item's style list contains
                    // it. With no part items at all, the button is skipped.
                    if (enumStyle == EnumStyle.CPUTemp)
                    {
                        if (MainData.List_PartItem.Count > 0)
                            if (MainData.List_PartItem[0].Style.FindIndex(x => x == EnumStyle.CPUTemp) > -1)
                            {
                                var Button_Perkey_Style = new Button_Style(enumStyle);
                                Button_Perkey_Style.Click += new RoutedEventHandler(Button_Style_Click);
                                this.WrapPanel_Button_Style.Children.Add(Button_Perkey_Style);
                            }
                    }
                    else if (enumStyle == EnumStyle.MLG)
                    {
                        // MLG needs both the first part item's MainDevice and the platform's MKT
                        // text to contain specific substrings; with no part items it is skipped.
                        if (MainData.List_PartItem.Count > 0)
                            if (MainData.List_PartItem[0].MainDevice.Contains("MS-7E62_3") && DataCenter.PlatformInfo.MKT.Contains("B850 MLG EDITION"))
                            {
                                var Button_Perkey_Style = new Button_Style(enumStyle);
                                Button_Perkey_Style.Click += new RoutedEventHandler(Button_Style_Click);
                                // The MLG button goes to position 1, right after Off, instead of
                                // at the end, and an empty panel falls back to Add. Example: MLG
                                // is last in listAllSyncStyle, so the panel already holds Off,
                                // Wave, Steady, Breath, (CPUTemp,) Flashing, ColorCycle, Music,
                                // and Insert(1) turns it into Off, MLG, Wave, and so on.
                                if (this.WrapPanel_Button_Style.Children.Count >= 1)
                                    this.WrapPanel_Button_Style.Children.Insert(1, Button_Perkey_Style);
                                else
                                    this.WrapPanel_Button_Style.Children.Add(Button_Perkey_Style);
                            }
                    }
                    else
                    {
                        // Every other style always gets a button, wired to the same click handler
                        // as the conditional ones.
                        var Button_Perkey_Style = new Button_Style(enumStyle);
                        Button_Perkey_Style.Click += new RoutedEventHandler(Button_Style_Click);
                        this.WrapPanel_Button_Style.Children.Add(Button_Perkey_Style);
                    }
                }
                // The panel is made visible only after the loop finishes; an exception skips this
                // line and is only logged.
                WrapPanel_Button_Style.Visibility = Visibility.Visible;
            }
            catch (Exception e)
            { DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + e.ToString()); }

            #region 從登錄檔讀取音樂律動設定

            // A missing or empty value and any casing of "True" both mean rainbow on; only some
            // other non-empty text turns it off.
            String LED_AllSync_MusicRainbow = MainData.GetRegKey("LED", "Allsync_MusicRainbow");
            if (String.IsNullOrEmpty(LED_AllSync_MusicRainbow))  bAll_MusicRainbow = true;
            else if (LED_AllSync_MusicRainbow.Equals("True", StringComparison.OrdinalIgnoreCase)) bAll_MusicRainbow = true;
            else bAll_MusicRainbow = false;

            String strColor = MainData.GetRegKey("LED", "Allsync_MultiColors");
            // An empty saved value means the four default colors are used: red, green, blue,
            // white.
            if (strColor == "")
            {
                bAll_MusicColors = new byte[4][];
                bAll_MusicColors[0] = new byte[] { 255, 0, 0 };
                bAll_MusicColors[1] = new byte[] { 0, 255, 0 };
                bAll_MusicColors[2] = new byte[] { 0, 0, 255 };
                bAll_MusicColors[3] = new byte[] { 255, 255, 255 };
            }
            else
            {
                bAll_MusicColors = new byte[4][];
                // The saved form is twelve comma-separated byte values, three per slot in R, G, B
                // order, so slot i reads entries i*3, i*3+1 and i*3+2. Example:
                // "255,0,0,0,255,0,0,0,255,255,255,255" gives red, green, blue and white.
                string[] strArrayColor = strColor.Split(',');

                for (int i = 0; i < 4; i++)
                {
                    bAll_MusicColors[i] = new byte[] { (byte)(Convert.ToByte(strArrayColor[(i * 3)])), (byte)(Convert.ToByte(strArrayColor[(i * 3) + 1])), (byte)((Convert.ToByte(strArrayColor[(i * 3) + 2]))) };
                }
            }

            String strMusicCheckBox = MainData.GetRegKey("LED", "AllSync_MusicToggles");
            // An empty saved value turns all four toggles on.
            if (strMusicCheckBox == "")
            {
                bAll_MusicToggles = new bool[] { true, true, true, true };
            }
            else
            {
                string[] strArrayToggleStatus = strMusicCheckBox.Split(',');

                for (int i = 0; i < 4; i++)
                {
                    // Only the exact text "False" turns a slot off; any other entry, including
                    // "false", leaves it on. Only the first four entries are read.
                    if (strArrayToggleStatus[i] == "False")
                        bAll_MusicToggles[i] = false;
                    else
                        bAll_MusicToggles[i] = true;
                }
            }
            #endregion
        }

        /// <summary>
        /// 初始化Profile內容
        /// </summary>
        public void List_Profile_Init()
        {
            // Seeds DataCenter with default style settings for strCurrentPartMainDevice only when
            // CheckProfile reports that the current profile is not that device's. When it matches,
            // nothing beyond the debug device name changes. Any exception is logged, and seeding
            // stops at the point of failure, so part of the settings may already have been added.
            try
            {
                //顯示目前選取的Main_Device訊息(Debug用)
                DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice + "_" + MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName;

                //判斷CurrentProfileFunction是否有被配置記憶體(一啟動所有功能就會Init引用)
                if (DataCenter.CurrentProfileFunction == null)
                    DataCenter.CurrentProfileFunction = new ProfileFunction();

                //如果CurrentList_DeviceSetting不是所選的Profile則進入if內的判斷式
                if (!DataCenter.CurrentProfileFunction.CheckProfile(strCurrentPartMainDevice, false))
                {
                    //此時如果CurrentList_DeviceSetting還是null就予以實體化
                    if (DataCenter.CurrentList_DeviceSetting == null)
                        DataCenter.CurrentList_DeviceSetting = new List<DeviceSetting>();

                    //此時Profile已經被實體化，將剛剛讀取到的DeviceSetting賦予給CurrentDeviceSetting
                    if (DataCenter.CurrentDeviceSetting == null)
                    {
                        //讀取到的沒有CurrentDeviceSetting(DeviceName, 	StyleSelectIndex, StyleData)
                        DeviceSetting mStructSet = new DeviceSetting()
                        {
                            DeviceName = strCurrentPartMainDevice,
                            StyleSelectIndex = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Style.FindIndex(x => x == EnumStyle.Default),
                            StyleData = new List<StyleSetting>()
                        };
                        // The new DeviceSetting's StyleSelectIndex is the position of
                        // EnumStyle.Default in the current part's style list, or -1 when the list
                        // lacks it, because FindIndex returns -1 on no match.
                        DataCenter.CurrentList_DeviceSetting.Add(mStructSet);
                    }

                    // i tracks the foreach position, so each StyleSetting's StyleIndex equals its
                    // style's index in DataCenter.CurrentPartItem.Style. One setting is appended
                    // for each listed style, duplicates included.
                    int i = 0;
                    foreach (var Style in DataCenter.CurrentPartItem.Style)
                    {
                        // LEDEffect starts on for every style, Off included; the switch below only
                        // adds colors and numeric defaults.
                        StyleSetting style = new StyleSetting()
                        {
                            StyleIndex = i,    //本機的StyleIndex
                            Style = Style,     //本機的Style
                            LEDEffect = true
                        };

                        // Off and styles not named in the switch keep only the index, style and
                        // LEDEffect, with no color list assigned here.
                        switch (Style)
                        {
                            case EnumStyle.Steady:
                                // Each case builds a template color list and copies its entries
                                // into a fresh style.Color list. Steady gets one red color and
                                // brightness 5, with no speed.
                                List<ColorSetting> mList = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0 } };
                                style.Color = new List<ColorSetting>();
                                for (int j = 0; j < mList.Count; j++) //集合列表的所有元素
                                {
                                    //只要有宣告新區段記憶體(New)就是一個獨立的實體，操作不會相互影響
                                    ColorSetting CSetting = new ColorSetting()
                                    {
                                        ColorR = mList[j].ColorR,
                                        ColorG = mList[j].ColorG,
                                        ColorB = mList[j].ColorB
                                    };
                                    style.Color.Add(CSetting);
                                }
                                style.Brightness = 5;
                                break;

                            case EnumStyle.Breath:
                                // Breath gets one red color, speed 2 and brightness 5.
                                List<ColorSetting> mList_BreathStyle = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0 } };
                                style.Color = new List<ColorSetting>();
                                for (int j = 0; j < mList_BreathStyle.Count; j++) //集合列表的所有元素
                                {
                                    ColorSetting CSetting = new ColorSetting()
                                    {
                                        ColorR = mList_BreathStyle[j].ColorR,
                                        ColorG = mList_BreathStyle[j].ColorG,
                                        ColorB = mList_BreathStyle[j].ColorB
                                    };
                                    style.Color.Add(CSetting);
                                }
                                style.Speed = 2;
                                style.Brightness = 5;
                                break;

                            case EnumStyle.Wave:
                                // Wave sets RGBMode and gets four colors (red, green, blue,
                                // white), speed 2, brightness 5, Direction 4 and CycleNumber 30.
                                style.RGBMode = true;
                                List<ColorSetting> mList_WaveStyle = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0 }, new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 0 }, new ColorSetting() { ColorR = 0, ColorG = 0, ColorB = 255 }, new ColorSetting() { ColorR = 255, ColorG = 255, ColorB = 255 } };
                                style.Color = new List<ColorSetting>();
                                for (int j = 0; j < mList_WaveStyle.Count; j++) //集合列表的所有元素
                                {
                                    ColorSetting CSetting = new ColorSetting()
                                    {
                                        ColorR = mList_WaveStyle[j].ColorR,
                                        ColorG = mList_WaveStyle[j].ColorG,
                                        ColorB = mList_WaveStyle[j].ColorB
                                    };
                                    style.Color.Add(CSetting);
                                }
                                style.Speed = 2;
                                style.Brightness = 5;
                                style.Direction = 4;
                                style.CycleNumber = 30;
                                break;

                            case EnumStyle.Flame:
                                // Flame gets two colors, red and then (255, 100, 0), with speed 2
                                // and brightness 5.
                                List<ColorSetting> mList_FlameStyle = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0 }, new ColorSetting() { ColorR = 255, ColorG = 100, ColorB = 0 } };
                                style.Color = new List<ColorSetting>();
                                for (int j = 0; j < mList_FlameStyle.Count; j++) //集合列表的所有元素
                                {
                                    ColorSetting CSetting = new ColorSetting()
                                    {
                                        ColorR = mList_FlameStyle[j].ColorR,
                                        ColorG = mList_FlameStyle[j].ColorG,
                                        ColorB = mList_FlameStyle[j].ColorB
                                    };
                                    style.Color.Add(CSetting);
                                }
                                style.Speed = 2;
                                style.Brightness = 5;
                                break;

                            case EnumStyle.CPUTemp:
                                // CPUTemp gets three colors in the order green, blue, red, and
                                // brightness only, with no speed.
                                List<ColorSetting> mList_CPUTempStyle = new List<ColorSetting>() { new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 0 }, new ColorSetting() { ColorR = 0, ColorG = 0, ColorB = 255 }, new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0 } };
                                style.Color = new List<ColorSetting>();
                                for (int j = 0; j < mList_CPUTempStyle.Count; j++) //集合列表的所有元素
                                {
                                    ColorSetting CSetting = new ColorSetting()
                                    {
                                        ColorR = mList_CPUTempStyle[j].ColorR,
                                        ColorG = mList_CPUTempStyle[j].ColorG,
                                        ColorB = mList_CPUTempStyle[j].ColorB
                                    };
                                    style.Color.Add(CSetting);
                                }
                                style.Brightness = 5;
                                break;

                            case EnumStyle.ColorRing:
                                // ColorRing has the same four colors, RGBMode, speed and
                                // brightness as Wave, plus CycleNumber 30, but no Direction.
                                style.RGBMode = true;
                                List<ColorSetting> mList_ColorRingStyle = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0 }, new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 0 }, new ColorSetting() { ColorR = 0, ColorG = 0, ColorB = 255 }, new ColorSetting() { ColorR = 255, ColorG = 255, ColorB = 255 } };
                                style.Color = new List<ColorSetting>();
                                for (int j = 0; j < mList_ColorRingStyle.Count; j++) //集合列表的所有元素
                                {
                                    ColorSetting CSetting = new ColorSetting()
                                    {
                                        ColorR = mList_ColorRingStyle[j].ColorR,
                                        ColorG = mList_ColorRingStyle[j].ColorG,
                                        ColorB = mList_ColorRingStyle[j].ColorB
                                    };
                                    style.Color.Add(CSetting);
                                }
                                style.Speed = 2;
                                style.Brightness = 5;
                                style.CycleNumber = 30;
                                break;

                            case EnumStyle.Lightning:
                                // Lightning gets one red color, speed 2 and brightness 5.
                                List<ColorSetting> mList_LightningStyle = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0 } };
                                style.Color = new List<ColorSetting>();
                                for (int j = 0; j < mList_LightningStyle.Count; j++) //集合列表的所有元素
                                {
                                    ColorSetting CSetting = new ColorSetting()
                                    {
                                        ColorR = mList_LightningStyle[j].ColorR,
                                        ColorG = mList_LightningStyle[j].ColorG,
                                        ColorB = mList_LightningStyle[j].ColorB
                                    };
                                    style.Color.Add(CSetting);
                                }
                                style.Speed = 2;
                                style.Brightness = 5;
                                break;

                            case EnumStyle.MusicRecreation:
                                // MusicRecreation gets one red color, brightness 5 and CycleNumber
                                // 30, with no speed.
                                List<ColorSetting> mList_MusicRecreationStyle = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0 } };
                                style.Color = new List<ColorSetting>();
                                for (int j = 0; j < mList_MusicRecreationStyle.Count; j++) //集合列表的所有元素
                                {
                                    ColorSetting CSetting = new ColorSetting()
                                    {
                                        ColorR = mList_MusicRecreationStyle[j].ColorR,
                                        ColorG = mList_MusicRecreationStyle[j].ColorG,
                                        ColorB = mList_MusicRecreationStyle[j].ColorB
                                    };
                                    style.Color.Add(CSetting);
                                }
                                style.Brightness = 5;
                                style.CycleNumber = 30;
                                break;

                            case EnumStyle.Meteor:
                                // Meteor takes exactly the same defaults as Wave: RGBMode, the
                                // four colors, speed 2, brightness 5, Direction 4 and CycleNumber
                                // 30.
                                style.RGBMode = true;
                                List<ColorSetting> mList_MeteorStyle = new List<ColorSetting>() { new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0 }, new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 0 }, new ColorSetting() { ColorR = 0, ColorG = 0, ColorB = 255 }, new ColorSetting() { ColorR = 255, ColorG = 255, ColorB = 255 } };
                                style.Color = new List<ColorSetting>();
                                for (int j = 0; j < mList_MeteorStyle.Count; j++) //集合列表的所有元素
                                {
                                    ColorSetting CSetting = new ColorSetting()
                                    {
                                        ColorR = mList_MeteorStyle[j].ColorR,
                                        ColorG = mList_MeteorStyle[j].ColorG,
                                        ColorB = mList_MeteorStyle[j].ColorB
                                    };
                                    style.Color.Add(CSetting);
                                }
                                style.Speed = 2;
                                style.Brightness = 5;
                                style.Direction = 4;
                                style.CycleNumber = 30;
                                break;

                            // Off adds nothing beyond the shared fields set above.
                            case EnumStyle.Off:
                                break;
                        }
                        //將StyleSetting依序加入實體化的CurrentList_StyleSetting
                        DataCenter.CurrentList_StyleSetting.Add(style);
                        i++;
                    }
                }
            }
            catch (Exception e)
            { DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + e.ToString()); }
        }

        /// <summary>
        /// UI_Loaded
        /// </summary>
        public void UI_Loaded()
        {
            // Does nothing unless the main window's all-sync switch is on. Calling it while
            // syncing is off leaves the main window and strCurrentPartMainDevice untouched.
            if (!MainData.main_window.bAllSyncSwitchChecked) return;

            // Hides the main window's single-device style picker, palettes and favorite colors,
            // and shows the per-key panel whose shared controls LoadUI_StyleSetting fills.
            MainData.main_window.rectMainStyleLine.Visibility = Visibility.Collapsed;
            MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Collapsed;
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Collapsed;
            MainData.main_window.ColorPalette.Visibility = Visibility.Collapsed;
            MainData.main_window.ColorPalette2.Visibility = Visibility.Collapsed;
            MainData.main_window.tbFavoriteColor.Visibility = Visibility.Collapsed;
            MainData.main_window.canFavoriteColors.Visibility = Visibility.Collapsed;
            MainData.main_window.canCPUTemp_MultiColors.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_DevicePanel_PerKey.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
            // Apply starts enabled here; the deferred block below can disable it again.
            MainData.main_window.Button_Apply.IsEnabled = true;
            strCurrentPartMainDevice = "AllSync";

            // The rest is queued on the application dispatcher, so it runs later on the UI thread,
            // after this method has returned.
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate
            {
                try
                {

                    // Finds the button whose style matches the saved index into listAllSyncStyle
                    // and simulates its click with null event args, which the handler never reads.
                    // If that style has no button, nothing is selected and the setting UI is not
                    // reloaded. An index outside listAllSyncStyle throws and ends in the catch
                    // below.
                    foreach (Button_Style b in this.WrapPanel_Button_Style.Children.OfType<Button_Style>())
                    {
                        if (b.EnumStyle_Button == listAllSyncStyle[MainData.main_window.CurrentAllSyncStyleIndex])
                        {
                            Button_Style_Click(b, null);
                            break;
                        }
                    }

                    // When the registry's VoiceMLSwitch reads exactly "True", Apply and Cancel are
                    // disabled and the remaining steps are skipped.
                    if (MainData.GetRegKey("LED", "VoiceMLSwitch") == "True")
                    {
                        MainData.main_window.Button_Apply.IsEnabled = false;
                        MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                        return;
                    }

                    // A true result from Check_AIEngine_Status also ends the deferred work at this
                    // point.
                    if (MainData.main_window.Check_AIEngine_Status())
                        return;

                    Class_INI iniTtemp = new Class_INI("ProfileInfo.cfg");
                }
                catch (Exception e)
                { DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + e.ToString()); }
            }));
        }

        #region LED_Style按鈕Event
        /// <summary>
        /// Marks the clicked button "Checked" and every other button "UnChecked" through Tag,
        /// records the clicked style's position in listAllSyncStyle as CurrentStyleIndex, then
        /// rebuilds the color settings. Example: clicking Breath sets CurrentStyleIndex to 3 even
        /// when the CPUTemp button is absent. If sender is not a Button_Style, every button is
        /// unchecked and CurrentStyleIndex keeps its old value. UI_Loaded also calls this directly
        /// with null args.
        /// </summary>
        private void Button_Style_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button_Style sendBtn = sender as Button_Style;

                //所有Style按鈕，設定為模式及關閉
                foreach (Button_Style mBtn in this.WrapPanel_Button_Style.Children.OfType<Button_Style>())
                {
                    // Tag carries the selection state as text, and only the string "Checked" is
                    // compared below.
                    mBtn.Tag = mBtn == sendBtn ? "Checked" : "UnChecked";

                    if (mBtn.Tag.ToString() == "Checked")
                    {
                        // The search stops at the first match; listAllSyncStyle holds each style
                        // once.
                        for (int i = 0; i < listAllSyncStyle.Count; i++)
                        {
                            if (mBtn.EnumStyle_Button == listAllSyncStyle[i])
                            {
                                CurrentStyleIndex = i;
                                break;
                            }
                        }
                    }
                }

                // Runs even when no button matched, reloading the UI for the unchanged
                // CurrentStyleIndex.
                LoadUI_StyleSetting();
            }
            catch (Exception ex)
            { DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString()); }
        }
        #endregion

        #region 載入Setting UI
        /// <summary>
        /// Rebuilds the main window's shared color-setting controls for
        /// listAllSyncStyle[CurrentStyleIndex]. It first resets visibility and empties the color
        /// panels, then the matching case adds and styles only the controls that style uses. Every
        /// style in listAllSyncStyle has a case. Steady, Breath and Flashing also copy their
        /// main-window color into CurrentColorR/G/B.
        /// </summary>
        public void LoadUI_StyleSetting()
        {
            try
            {
                #region Init UI Part1
                // Baseline every style starts from: the speed, brightness, direction and
                // CPU-temperature grids are hidden and the color heading is shown. Each case turns
                // back on only what it needs.
                MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
                MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Collapsed;
                MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
                MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Collapsed;
                MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
                MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_Brightness.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_Direction.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_CPUTemp.Visibility = Visibility.Collapsed;
                MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;
                WrapPanel_Button_Style.Visibility = Visibility.Visible;
                #endregion

                #region 初始化控制項
                // Both color panels are emptied so that the shared main-window controls added
                // below start detached from them. Both radio buttons are unchecked so that only
                // the Music case checks one again.
                MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();
                MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
                MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;
                #endregion

                // An out-of-range CurrentStyleIndex throws here and is only logged, leaving the
                // reset controls as they are.
                EnumStyle mSelectStyle = listAllSyncStyle[CurrentStyleIndex];
                switch (mSelectStyle)
                {
                    // Off shows no color controls and hides the color heading.
                    case EnumStyle.Off:
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        break;
                    #region Steady Style
                    case EnumStyle.Steady:
                        // Steady shows one color ball filled at full opacity from the main
                        // window's NoAnimation values.
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(Color.FromArgb(255, (byte)MainData.main_window.NoAnimation_R, (byte)MainData.main_window.NoAnimation_G, (byte)MainData.main_window.NoAnimation_B));
                        MainData.main_window.CheckBox_ColorSetting_Color1.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;

                        CurrentColorR = MainData.main_window.NoAnimation_R;
                        CurrentColorG = MainData.main_window.NoAnimation_G;
                        CurrentColorB = MainData.main_window.NoAnimation_B;
                        break;
                    #endregion
                    #region Breath Style
                    // Breath works like Steady but reads the main window's Breathing color.
                    case EnumStyle.Breath:
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(Color.FromArgb(255, (byte)MainData.main_window.Breathing_R, (byte)MainData.main_window.Breathing_G, (byte)MainData.main_window.Breathing_B));
                        MainData.main_window.CheckBox_ColorSetting_Color1.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;

                        CurrentColorR = MainData.main_window.Breathing_R;
                        CurrentColorG = MainData.main_window.Breathing_G;
                        CurrentColorB = MainData.main_window.Breathing_B;
                        break;
                    #endregion
                    #region Wave Style
                    // Wave, like ColorCycle, shows only the rainbow image and no editable color.
                    case EnumStyle.Wave:
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        break;
                    #endregion
                    #region CPUTemp Style
                    // CPUTemp replaces the color heading with the CPU-temperature grid: three
                    // color swatches, two gradient bars and three threshold texts.
                    case EnumStyle.CPUTemp:
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        MainData.main_window.Grid_CPUTemp.Visibility = Visibility.Visible;

                        // A saved value holds nine comma-separated bytes, R, G, B for each of
                        // three colors. When it is empty, Array_AllSyncCPUTempMultiColorValue
                        // keeps whatever it already holds.
                        String mCPUTempMultiColor = MainData.GetRegKey("LED", "MultiColorsAllsync_CPUTemp");
                        if (mCPUTempMultiColor != "")
                        {
                            string[] strArrayColor = mCPUTempMultiColor.Split(',');

                            //[顏色][RGB]
                            MainData.main_window.Array_AllSyncCPUTempMultiColorValue[0] = new byte[3] { Convert.ToByte(strArrayColor[0]), Convert.ToByte(strArrayColor[1]), Convert.ToByte(strArrayColor[2]) };
                            MainData.main_window.Array_AllSyncCPUTempMultiColorValue[1] = new byte[3] { Convert.ToByte(strArrayColor[3]), Convert.ToByte(strArrayColor[4]), Convert.ToByte(strArrayColor[5]) };
                            MainData.main_window.Array_AllSyncCPUTempMultiColorValue[2] = new byte[3] { Convert.ToByte(strArrayColor[6]), Convert.ToByte(strArrayColor[7]), Convert.ToByte(strArrayColor[8]) };
                        }

                        // Thresholds default to 50, 70 and 90 when unset. They are kept as text in
                        // Celsius.
                        String mCPUTemp0 = MainData.GetRegKey("LED", "Allsync_CPUTemp0");
                        String mCPUTemp1 = MainData.GetRegKey("LED", "Allsync_CPUTemp1");
                        String mCPUTemp2 = MainData.GetRegKey("LED", "Allsync_CPUTemp2");
                        if (string.IsNullOrEmpty(mCPUTemp0)) mCPUTemp0 = "50";
                        if (string.IsNullOrEmpty(mCPUTemp1)) mCPUTemp1 = "70";
                        if (string.IsNullOrEmpty(mCPUTemp2)) mCPUTemp2 = "90";

                        LinearGradientBrush MultiColorTemp1 = new LinearGradientBrush();
                        // Each swatch shows one of the three colors at full opacity.
                        MainData.main_window.NewButton_rdb0.Fill = new SolidColorBrush(Color.FromArgb(255, MainData.main_window.Array_AllSyncCPUTempMultiColorValue[0][0], MainData.main_window.Array_AllSyncCPUTempMultiColorValue[0][1], MainData.main_window.Array_AllSyncCPUTempMultiColorValue[0][2]));
                        MainData.main_window.NewButton_rdb1.Fill = new SolidColorBrush(Color.FromArgb(255, MainData.main_window.Array_AllSyncCPUTempMultiColorValue[1][0], MainData.main_window.Array_AllSyncCPUTempMultiColorValue[1][1], MainData.main_window.Array_AllSyncCPUTempMultiColorValue[1][2]));
                        MainData.main_window.NewButton_rdb2.Fill = new SolidColorBrush(Color.FromArgb(255, MainData.main_window.Array_AllSyncCPUTempMultiColorValue[2][0], MainData.main_window.Array_AllSyncCPUTempMultiColorValue[2][1], MainData.main_window.Array_AllSyncCPUTempMultiColorValue[2][2]));

                        // The first bar fades left to right from color 0 to color 1, the second
                        // from color 1 to color 2, so adjacent bars meet on the shared middle
                        // color.
                        MultiColorTemp1 = new LinearGradientBrush();
                        MultiColorTemp1.StartPoint = new Point(0, 0);
                        MultiColorTemp1.EndPoint = new Point(1, 0);
                        MultiColorTemp1.GradientStops.Add(new GradientStop(Color.FromRgb(MainData.main_window.Array_AllSyncCPUTempMultiColorValue[0][0], MainData.main_window.Array_AllSyncCPUTempMultiColorValue[0][1], MainData.main_window.Array_AllSyncCPUTempMultiColorValue[0][2]), 0));
                        MultiColorTemp1.GradientStops.Add(new GradientStop(Color.FromRgb(MainData.main_window.Array_AllSyncCPUTempMultiColorValue[1][0], MainData.main_window.Array_AllSyncCPUTempMultiColorValue[1][1], MainData.main_window.Array_AllSyncCPUTempMultiColorValue[1][2]), 1));
                        MainData.main_window.CPUTemp_PerKey_MultiColor1.Fill = MultiColorTemp1;

                        MultiColorTemp1 = new LinearGradientBrush();
                        MultiColorTemp1.StartPoint = new Point(0, 0);
                        MultiColorTemp1.EndPoint = new Point(1, 0);
                        MultiColorTemp1.GradientStops.Add(new GradientStop(Color.FromRgb(MainData.main_window.Array_AllSyncCPUTempMultiColorValue[1][0], MainData.main_window.Array_AllSyncCPUTempMultiColorValue[1][1], MainData.main_window.Array_AllSyncCPUTempMultiColorValue[1][2]), 0));
                        MultiColorTemp1.GradientStops.Add(new GradientStop(Color.FromRgb(MainData.main_window.Array_AllSyncCPUTempMultiColorValue[2][0], MainData.main_window.Array_AllSyncCPUTempMultiColorValue[2][1], MainData.main_window.Array_AllSyncCPUTempMultiColorValue[2][2]), 1));
                        MainData.main_window.CPUTemp_PerKey_MultiColor2.Fill = MultiColorTemp1;

                        // TempUnit 1 shows Fahrenheit as C * 9 / 5 + 32, cast to int, which drops
                        // the fraction. Example: 70 becomes 158, while 37 becomes 98.6 and shows
                        // as 98. Any other TempUnit shows the stored Celsius text unchanged.
                        if (MainData.TempUnit == 1)
                        {
                            MainData.main_window.Txb_Perkey_Unit0.Text = "°F";
                            MainData.main_window.Txb_Perkey_Unit1.Text = "°F";
                            MainData.main_window.Txb_Perkey_Unit2.Text = "°F";
                            MainData.main_window.Text_PerKey_CPUTemp0.Text = ((int)(Convert.ToDouble(mCPUTemp0) * 9 / 5 + 32)).ToString();
                            MainData.main_window.Text_PerKey_CPUTemp1.Text = ((int)(Convert.ToDouble(mCPUTemp1) * 9 / 5 + 32)).ToString();
                            MainData.main_window.Text_PerKey_CPUTemp2.Text = ((int)(Convert.ToDouble(mCPUTemp2) * 9 / 5 + 32)).ToString();
                        }
                        else
                        {
                            MainData.main_window.Txb_Perkey_Unit0.Text = "°C";
                            MainData.main_window.Txb_Perkey_Unit1.Text = "°C";
                            MainData.main_window.Txb_Perkey_Unit2.Text = "°C";
                            MainData.main_window.Text_PerKey_CPUTemp0.Text = mCPUTemp0;
                            MainData.main_window.Text_PerKey_CPUTemp1.Text = mCPUTemp1;
                            MainData.main_window.Text_PerKey_CPUTemp2.Text = mCPUTemp2;
                        }
                        break;
                    #endregion
                    #region ColorCycle Style
                    case EnumStyle.ColorCycle:
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        break;
                    #endregion
                    #region Flashing Style
                    // Flashing works like Steady but reads the main window's Flashing color.
                    case EnumStyle.Flashing:
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(Color.FromArgb(255, (byte)MainData.main_window.Flashing_R, (byte)MainData.main_window.Flashing_G, (byte)MainData.main_window.Flashing_B));
                        MainData.main_window.CheckBox_ColorSetting_Color1.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;

                        CurrentColorR = MainData.main_window.Flashing_R;
                        CurrentColorG = MainData.main_window.Flashing_G;
                        CurrentColorB = MainData.main_window.Flashing_B;
                        break;
                    #endregion
                    #region Music Style
                    // Music lays out, in order, the rainbow radio button, the rainbow image, the
                    // custom radio button and four color balls. Each ball's alpha is 255 when its
                    // toggle is on and 38 otherwise, so disabled slots look faded.
                    case EnumStyle.Music:
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                        MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(Color.FromArgb((byte)(bAll_MusicToggles[0] ? 255 : 38), (byte)bAll_MusicColors[0][0], (byte)bAll_MusicColors[0][1], (byte)bAll_MusicColors[0][2]));
                        MainData.main_window.CheckBox_ColorSetting_Color1.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                        MainData.main_window.CheckBox_ColorSetting_Color2.Background = new SolidColorBrush(Color.FromArgb((byte)(bAll_MusicToggles[1] ? 255 : 38), (byte)bAll_MusicColors[1][0], (byte)bAll_MusicColors[1][1], (byte)bAll_MusicColors[1][2]));
                        MainData.main_window.CheckBox_ColorSetting_Color2.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                        MainData.main_window.CheckBox_ColorSetting_Color3.Background = new SolidColorBrush(Color.FromArgb((byte)(bAll_MusicToggles[2] ? 255 : 38), (byte)bAll_MusicColors[2][0], (byte)bAll_MusicColors[2][1], (byte)bAll_MusicColors[2][2]));
                        MainData.main_window.CheckBox_ColorSetting_Color3.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                        MainData.main_window.CheckBox_ColorSetting_Color4.Background = new SolidColorBrush(Color.FromArgb((byte)(bAll_MusicToggles[3] ? 255 : 38), (byte)bAll_MusicColors[3][0], (byte)bAll_MusicColors[3][1], (byte)bAll_MusicColors[3][2]));
                        MainData.main_window.CheckBox_ColorSetting_Color4.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;

                        // Exactly one of the two radio buttons ends up checked, following
                        // bAll_MusicRainbow.
                        if (bAll_MusicRainbow)
                        {
                            MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = true;
                            MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;
                        }
                        else
                        {
                            MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
                            MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = true;
                        }
                        break;
                    #endregion
                    #region MLG Style
                    // MLG only hides the color heading and adds no color controls.
                    case EnumStyle.MLG:
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        break;
                        #endregion
                }
            }
            catch (Exception e)
            { DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + e.ToString()); }
        }
        #endregion


        #region Method Events
        /// <summary>
        /// When this control loads, fills the three CPU-temperature threshold texts and unit labels
        /// using the same registry defaults and Fahrenheit conversion as the CPUTemp case of
        /// LoadUI_StyleSetting. These texts are therefore set even if CPUTemp is never selected.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            String mCPUTemp0 = MainData.GetRegKey("LED", "Allsync_CPUTemp0");
            String mCPUTemp1 = MainData.GetRegKey("LED", "Allsync_CPUTemp1");
            String mCPUTemp2 = MainData.GetRegKey("LED", "Allsync_CPUTemp2");
            if (string.IsNullOrEmpty(mCPUTemp0)) mCPUTemp0 = "50";
            if (string.IsNullOrEmpty(mCPUTemp1)) mCPUTemp1 = "70";
            if (string.IsNullOrEmpty(mCPUTemp2)) mCPUTemp2 = "90";

            if (MainData.TempUnit == 1)
            {
                MainData.main_window.Txb_Perkey_Unit0.Text = "°F";
                MainData.main_window.Txb_Perkey_Unit1.Text = "°F";
                MainData.main_window.Txb_Perkey_Unit2.Text = "°F";
                MainData.main_window.Text_PerKey_CPUTemp0.Text = ((int)(Convert.ToDouble(mCPUTemp0) * 9 / 5 + 32)).ToString();
                MainData.main_window.Text_PerKey_CPUTemp1.Text = ((int)(Convert.ToDouble(mCPUTemp1) * 9 / 5 + 32)).ToString();
                MainData.main_window.Text_PerKey_CPUTemp2.Text = ((int)(Convert.ToDouble(mCPUTemp2) * 9 / 5 + 32)).ToString();
            }
            else
            {
                MainData.main_window.Txb_Perkey_Unit0.Text = "°C";
                MainData.main_window.Txb_Perkey_Unit1.Text = "°C";
                MainData.main_window.Txb_Perkey_Unit2.Text = "°C";
                MainData.main_window.Text_PerKey_CPUTemp0.Text = mCPUTemp0;
                MainData.main_window.Text_PerKey_CPUTemp1.Text = mCPUTemp1;
                MainData.main_window.Text_PerKey_CPUTemp2.Text = mCPUTemp2;
            }
        }

        /// <summary>
        /// Lets the wheel scroll the inner viewer while it can still move in the wheel's direction,
        /// and otherwise hands the scroll to the nearest outer ScrollViewer. Example: scrolling
        /// down with Delta -120 when VerticalOffset equals ScrollableHeight moves the parent by
        /// -(-120 / 3) = 40 units down, since the integer division result is subtracted from the
        /// parent's offset. The event is then marked handled.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = sender as ScrollViewer;
            if (scrollViewer != null)
            {
                // 取得當前的滾動偏移量
                double currentOffset = scrollViewer.VerticalOffset;
                // 取得滾動的最大偏移量
                double scrollableHeight = scrollViewer.ScrollableHeight;

                // 判斷鼠標滾輪的方向
                bool isScrollingDown = e.Delta < 0;
                // A zero Delta counts as neither direction, so the condition below passes it to
                // the parent, which moves by zero and still marks the event handled.
                bool isScrollingUp = e.Delta > 0;

                // 除非內部 ScrollViewer 仍可往滾動方向繼續滾動，否則交給父級處理
                if (!((isScrollingDown && currentOffset < scrollableHeight) || (isScrollingUp && currentOffset > 0)))
                {
                    // 父級 ScrollViewer 繼續滾動
                    ScrollViewer parentScrollViewer = FindParent<ScrollViewer>(scrollViewer);
                    // With no outer ScrollViewer, the event is left unhandled and takes its normal
                    // course.
                    if (parentScrollViewer != null)
                    {
                        parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - e.Delta / 3);
                        e.Handled = true; // 阻止事件繼續冒泡
                    }
                }
            }
        }

        // 輔助方法：查找父級 ScrollViewer
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            // Climbs the visual tree recursively starting from child's parent, so child itself is
            // never returned; passing a ScrollViewer finds the next ScrollViewer above it. Returns
            // null once the root is passed without a match.
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            if (parentObject == null) return null;

            if (parentObject is T parent)
            {
                return parent;
            }
            else
            {
                return FindParent<T>(parentObject);
            }
        }
        #endregion

    }

}
