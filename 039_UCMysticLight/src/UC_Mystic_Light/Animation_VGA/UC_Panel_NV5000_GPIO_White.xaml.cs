/*
 * Builds and drives the style picker for the first part whose ItemType contains "V0", adding one
 * Button_Style per configured style into WrapPanel_Button_Style. The constructor creates the
 * buttons and queues UI_Loaded, which loads profile 1, reads the saved style index from the
 * profile INI file and clicks the matching button in code. Button_Style_Click records the chosen
 * index in MainData.main_window.CurrentStyleIndex, then calls Style_UI_Default to set up the main
 * window panels and PreviewSetting to publish the style's settings through registry values.
 * SetDefaultProfile fills in default per-style settings for the device whenever the current
 * profile has none, or has a style count that differs from the configuration.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

using Microsoft.Win32;

using static CS_CommonAPI.EX_JSON;


#endregion

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_NV5000_GPIO_White.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_NV5000_GPIO_White : UserControl
    {
        #region Enum

        public enum Enum_RadioButton_ColorSetting : byte
        {
            Customized = 0,
            Rainbow = 1,
        }

        #endregion

        /// <summary>
        /// Static, so every instance shares it; the constructor overwrites it with the part's
        /// MainDevice, and it is used as the INI section prefix and as the device name passed to
        /// CheckProfile_noLoadProfile.
        /// </summary>
        public static String MainDeviceName = "NV5000 White";
        public int gStyleIndex = 1;
        #region Public Function

        public UC_Panel_NV5000_GPIO_White()
        {
            InitializeComponent();

            try
            {
                #region Create Style Buttons.

                this.WrapPanel_Button_Style.Children.Clear();
                // If no part matches, FindIndex gives -1 and the list indexer throws; the catch
                // logs it, the panel stays empty, and UI_Loaded still runs.
                int PartIndex = MainData.List_PartItem.FindIndex(x => x.ItemType.Contains("V0"));
                MainDeviceName = MainData.List_PartItem[PartIndex].MainDevice;
                for (int i = 0; i < MainData.List_PartItem[PartIndex].Style.Count; i++)
                {
                    Button_Style btnStyle = new Button_Style(MainData.List_PartItem[PartIndex].Style[i]);
                    // Each button gets both handlers; the MouseLeftButtonUp handler is empty, so
                    // selection works only through Click.
                    btnStyle.Click += new RoutedEventHandler(Button_Style_Click);
                    btnStyle.MouseLeftButtonUp += new MouseButtonEventHandler(Button_Style_MouseLeftButtonUp);
                    this.WrapPanel_Button_Style.Children.Add(btnStyle);
                }

                this.WrapPanel_Button_Style.Visibility = Visibility.Visible;

                #endregion
            }
            catch (Exception ex)
            {
                // Logs the source file name of the current stack frame, the method name and the
                // full exception text.
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
            UI_Loaded();
        }

        public void UI_Loaded()
        {
            // BeginInvoke queues the work on the UI dispatcher, so it runs after the constructor
            // has returned and the buttons already exist.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                { 
                    // Profile 1 is loaded first, so CurrentProfileIndex is expected to be set when
                    // it is checked below.
                    MainData.main_window.profileFunction.LoadProfile(1);

                    #region Style Setting
                    Style_UI_Default();

                    int PartIndex = MainData.List_PartItem.FindIndex(x => x.ItemType.Contains("V0"));
				    int StyleIndex = 1;
				
				    // These early returns come after Style_UI_Default has already run, so the
				    // panel layout is set even when no button gets selected.
				    if (MainData.main_window.CurrentProfileIndex <= 0) return;
				    if (PartIndex < 0) return;
												
				    try
				    {
					    Class_INI ini = new Class_INI(string.Format("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg"));
					    // The section name is MainDeviceName, "_", and the second entry of
					    // ExtendParameter1 cast to List<int>; for example "NV5000 White" with [0,
					    // 2] gives "NV5000 White_2". A missing key falls back to the part's
					    // StyleSelectIndex. A read or parse failure is logged, and StyleIndex
					    // stays 1.
					    StyleIndex = int.Parse(ini.IniReadValue(MainDeviceName + "_" + ((List<int>)MainData.List_PartItem[PartIndex].ExtendParameter1)[1], "StyleSelectIndex", MainData.List_PartItem[PartIndex].StyleSelectIndex.ToString()));
				    }
				    catch (Exception ex)
				    {
					    MainData.LogMessage.WriteErrLog("1:NV5000 White:" + ex.ToString());
				    }
													
				    foreach(Button_Style item_button in this.WrapPanel_Button_Style.Children.OfType<Button_Style>())
				    {
					    // If StyleIndex is outside the Style list, the indexer throws and the
					    // outer catch logs it with the "2:" prefix.
					    if (item_button.EnumStyle_Button == MainData.List_PartItem[PartIndex].Style[StyleIndex])
					    {
						    // The click is simulated with null event args; the UI lock in the
						    // handler still depends on the pointer being over the button.
						    Button_Style_Click(item_button, null);
						    break;
					    }
				    }
								
                    #endregion	
                }
				catch (Exception ex)
                {
					MainData.LogMessage.WriteErrLog("2:NV5000 White:" + ex.ToString());
                }			
                
            }));
        }            

        /// <summary>
        /// Hides the general color and device controls of the main window, shows the per-key
        /// panels, makes sure stored settings exist for the device, and selects a button if none is
        /// selected.
        /// </summary>
        public void Style_UI_Default()
        {
            #region Check Profile

            if (MainData.main_window.CurrentProfileIndex == 0) return;
            int DeviceIndex = MainData.List_PartItem.FindIndex(x => x.ItemType.Contains("V0"));
            int index_style = 1;

            #endregion

            #region Initial

            MainData.main_window.ColorBall_Count = 0;
            MainData.main_window.tbLED.Visibility = Visibility.Hidden;
            MainData.main_window.Border_tbDevice.Visibility = Visibility.Hidden;
            MainData.main_window.rectMainStyleLine.Visibility = Visibility.Hidden;
            MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Hidden;
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Hidden;

            MainData.main_window.ColorPalette.Visibility = Visibility.Hidden;
            MainData.main_window.tbFavoriteColor.Visibility = Visibility.Hidden;
            MainData.main_window.canFavoriteColors.Visibility = Visibility.Hidden;
            MainData.main_window.Customize_Tip.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_DevicePanel.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Hidden;


            //LED
            MainData.main_window.Canvas_DevicePanel_PerKey.Visibility = Visibility.Visible;
            MainData.main_window.Button_Apply.Visibility = Visibility.Visible;

            //PerKey UI
            MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
            MainData.main_window.rect_PerKeySplit.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting.Visibility = Visibility.Visible;

            // 設定面板 - RGBMode
            MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Hidden;

            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_Brightness.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_Direction.Visibility = Visibility.Hidden;

            #endregion

            #region Color Setting (Customized or Rainbow or Temperature)

            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();

            #endregion


            #region Check ProfileSetting Has Be SetUp???

            // When the check fails for this device name, the current profile is saved before its
            // style data is loaded.
            if (!MainData.main_window.profileFunction.CheckProfile_noLoadProfile(MainDeviceName))
            {
                MainData.main_window.profileFunction.SaveProfile(MainData.main_window.CurrentProfileIndex, true);
            }
            #endregion

            #region Get Profile Data

            string MDeviceName = MainData.List_PartItem[DeviceIndex].MainDevice;
            List<StyleSetting> DeviceInfo = MainData.main_window.profileFunction.LoadProfileSettingData(MainData.main_window.CurrentProfileIndex, MDeviceName);
            int Style_Index = -1;

            // With no stored data, defaults are built in memory by SetDefaultProfile and the load
            // is repeated once.
            if (DeviceInfo == null)
			{
			    SetDefaultProfile();
                DeviceInfo = MainData.main_window.profileFunction.LoadProfileSettingData(MainData.main_window.CurrentProfileIndex, MDeviceName);
			}
															
            if (DeviceInfo != null)
			    Style_Index = DeviceInfo.FindIndex(x => x.Style == MainData.List_PartItem[DeviceIndex].Style[index_style]);

            #endregion

            // If no entry exists for that style, the button tags and gStyleIndex are left
            // unchanged.
            if (DeviceInfo == null || Style_Index == -1) return;


            #region Check Style Button has been Checked.

            bool StyleButtonChecked = false;
            foreach(Button_Style btnStyle in this.WrapPanel_Button_Style.Children.OfType<Button_Style>())
            {
                // Selection state lives in each button's Tag as the strings "Checked" and
                // "UnChecked", so Tag must be non-null here.
                if (btnStyle.Tag.ToString() == "Checked")
                {
                    StyleButtonChecked = true;
                    break;
                }
            }

            // An existing selection is kept; only when nothing is checked is the button matching
            // CurrentStyleIndex tagged.
            if (!StyleButtonChecked)
            {
                foreach (Button_Style btnStyle in this.WrapPanel_Button_Style.Children.OfType<Button_Style>())
                {
                    btnStyle.Tag = btnStyle.EnumStyle_Button == MainData.List_PartItem[DeviceIndex].Style[MainData.main_window.CurrentStyleIndex] ? "Checked" : "UnChecked";                   
                }
            }

            #endregion
            // Reaching this line sets gStyleIndex to 1, including when Button_Style_Click calls
            // this method right after storing the clicked index.
            gStyleIndex = index_style;
        }

        #endregion

        #region Button Event

        private void Button_Style_Click(object sender, RoutedEventArgs e)
        {
            try
            {                
                // A sender that is not a Button_Style becomes null; all buttons are then untagged,
                // and the later member access throws into the catch.
                Button_Style button = sender as Button_Style;
                foreach (Button_Style btnStyle in this.WrapPanel_Button_Style.Children.OfType<Button_Style>())
                {
                    btnStyle.Tag = (btnStyle == button) ? "Checked" : "UnChecked";
                }

                #region setting style
                int PartIndex = MainData.List_PartItem.FindIndex(x => x.ItemType.Contains("V0"));

                // If the button's style is not in the list, CurrentStyleIndex and gStyleIndex keep
                // their previous values.
                for (int i = 0; i < MainData.List_PartItem[PartIndex].Style.Count; i++)
                {
                    if (MainData.List_PartItem[PartIndex].Style[i] == button.EnumStyle_Button)
                    {
                        MainData.main_window.CurrentStyleIndex = i;
                        this.gStyleIndex = i;
                        break;
                    }
                }                
                #endregion

                Style_UI_Default();
                PreviewSetting();

                #region UI Lock
                // Calls from UI_Loaded pass through here too; the per-key UI lock runs only when
                // the pointer is over the checked button.
                if (button.Tag.ToString() == "Checked" && button.IsMouseOver)
                {
                    MainData.main_window.PerKey_UI_Lock();
                }                
                #endregion

            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }

        }
        
        /// <summary>
        /// Ensures the current profile holds one settings entry per configured style for this
        /// device, replacing a stored entry whose style count differs.
        /// </summary>
        public void SetDefaultProfile()
        {
            if (MainData.main_window.CurrentProfileIndex == 0) return;
			int Index_Part = MainData.List_PartItem.FindIndex(x => x.ItemType.Contains("V0"));	
            #region Get ProfileSettingsIndex


            string main_section = MainData.List_PartItem[Index_Part].MainDevice;
            int ProfileSettingIndex = -1;
            if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData != null)
            {
                ProfileSettingIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData
                    .FindIndex(x => x.DeviceName.Equals(main_section));
            }

            #endregion


            #region Default

            // When the counts differ, for example four configured styles against three stored, the
            // whole entry is rebuilt and its stored style settings are discarded.
            if (ProfileSettingIndex == -1 ||
                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ProfileSettingIndex].StyleData.Count != MainData.List_PartItem[Index_Part].Style.Count)
            {
                #region Set component UI default value

                DeviceSetting TheData = new DeviceSetting();
                TheData.DeviceName = main_section;
                TheData.StyleSelectIndex = MainData.List_PartItem[Index_Part].StyleSelectIndex;
                TheData.StyleData = new List<StyleSetting>();

                //style select
                for (int i = 0; i < MainData.List_PartItem[Index_Part].Style.Count; i++)
                {
                    StyleSetting styleitem = new StyleSetting();
                    styleitem.StyleIndex = i; //非wpf style button之index, 於fixed config的位置
                    styleitem.Style = MainData.List_PartItem[Index_Part].Style[i];
                    styleitem.LEDEffect = true;
                    styleitem.RGBMode = false;
                    // Defaults take the second entry of the part's Speed and Brightness lists, so
                    // each list needs at least two items.
                    styleitem.Speed = MainData.List_PartItem[Index_Part].Speed[1];
                    styleitem.Brightness = MainData.List_PartItem[Index_Part].Brightness[1];
                    styleitem.Color = new List<ColorSetting>();

                    TheData.StyleData.Add(styleitem);
                }

                if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData == null)
                {
                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData = new List<DeviceSetting>();
                }
                // A new device is appended, while a mismatched entry is replaced at its own
                // position, so the other devices keep their order.
                if (ProfileSettingIndex == -1)
                {
                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.Add(TheData);
                }
                else
                {
                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ProfileSettingIndex] = TheData;
                }

                #endregion
            }

            #endregion
        }
		public void PreviewSetting() // SDK ,for preview style
        {

            // Only profiles 1 to 3 are previewed.
            if (MainData.main_window.CurrentProfileIndex == 0 || MainData.main_window.CurrentProfileIndex > 3) return;
            #region Get ProfileSettingsIndex

            // The part comes from CurrentPartIndex, not from the "V0" lookup used elsewhere, so
            // the main window's current part must already point at this device.
            string main_section = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
            List<StyleSetting> DeviceInfo = MainData.main_window.profileFunction.LoadProfileSettingData(MainData.main_window.CurrentProfileIndex, main_section);
            int Style_Index = -1;

            if (DeviceInfo == null) return;
            Style_Index = DeviceInfo.FindIndex(x => x.Style == MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Style[MainData.main_window.CurrentStyleIndex]);
            if (Style_Index == -1) return;


            #endregion
            #region send cmd color setting to SDK

            string ProfileSettingStr = "";
            // The whole StyleSetting entry for the current style is serialized as JSON.
            ProfileSettingStr = (JSONSerializer<StyleSetting>(DeviceInfo[Style_Index]));
            // ML_CMD is blanked first and written last, so ML_DATA already holds the new JSON when
            // the command value appears, and the command value changes even when the same preview
            // is sent twice.
            MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
            Thread.Sleep(10);
            MainData.SetRegKey("LED", "ML_DATA", ProfileSettingStr, RegistryValueKind.String);
            MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_NV5000_White", RegistryValueKind.String);

            #endregion
        }

		/// <summary>
		/// Wired to every style button by the constructor; its body is empty, so selection is
		/// handled by Button_Style_Click.
		/// </summary>
		private void Button_Style_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
		}

		#endregion
	}
}
