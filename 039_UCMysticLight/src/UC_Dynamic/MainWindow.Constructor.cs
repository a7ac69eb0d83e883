/*
 * Builds the lighting control page when it is constructed. It loads profile 1, sets up the
 * sliders, fills the style combo boxes from the part-item list, and gathers XAML shapes into lists
 * so later code can address them by index. It restores saved colors, switches and the all-sync
 * style from values under the "LED" registry key, writing defaults where a value is empty and
 * clearing some flags on every start. The first chipset of the first part item decides whether a
 * device object is created and whether the global on/off switch is shown. A background task keeps
 * re-checking the voice-mode condition and updates the settings zone on the UI thread once it
 * holds, while registry watchers and the shared ambient, settings and mix-effect panels are hooked
 * into this control's canvases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.ComponentModel;
namespace UC_Dynamic
{
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Constructs the page in a fixed order: named XAML elements first, then profile data, then
        /// UI setup, then saved settings, and last the shared panels. Most of the later steps read
        /// MainData.List_PartItem, so that list must already be filled before this control is
        /// created.
        /// </summary>
        public MainWindow()
        {
            // Must run first, because every named element used below (sliders, combo boxes,
            // canvases) only exists after the XAML has been loaded.
            InitializeComponent();

            MainData.LogMessage.WriteErrLog("MainWindow Start");

            // Publishes this instance through MainData before the profile is loaded, so code
            // reached from Init or LoadProfile can already find the window.
            MainData.main_window = this;
            // The profile helper is created only when absent and reused otherwise, but Init and
            // LoadProfile(1) run on every construction, always loading profile 1.
            if (profileFunction == null)
            {
                profileFunction = new ProfileFunction();
            }
            profileFunction.Init();
            profileFunction.LoadProfile(1);

            Slider_Speed.Set_FeedBack_CurValue(0);
            Slider_Speed.LabelTitle.Text = TryFindResource("StringLabelLIGHTSPEED") as string;
            // Basic sliders run from 1 to 5 and start in the middle at 3.
            Slider_Speed._slider.Minimum = 1;
            Slider_Speed._slider.Maximum = 5;
            Slider_Speed.SetFeedBackValue(3);

            Slider_Brightness.Set_FeedBack_CurValue(1);
            Slider_Brightness.LabelTitle.Text = TryFindResource("StringLabelBRIGHTNESS") as string;
            Slider_Brightness._slider.Minimum = 1;
            Slider_Brightness._slider.Maximum = 5;
            Slider_Brightness.SetFeedBackValue(3);

            Slider_FadeOut.Set_FeedBack_CurValue(2);
            Slider_FadeOut.LabelTitle.Text = TryFindResource("StringLabelFADEOUT") as string;
            Slider_FadeOut._slider.Minimum = 1;
            Slider_FadeOut._slider.Maximum = 5;
            Slider_FadeOut.SetFeedBackValue(3);

            //Advanced Page
            Slider_LightSpeed_Advanced.LabelTitle.Visibility = Visibility.Hidden;
            // The advanced sliders hide their title and get a fixed 430 x 60 size with no margin.
            Slider_LightSpeed_Advanced._slider.Margin = new Thickness(00, 0, 0, 0);
            Slider_LightSpeed_Advanced._slider.Width = 430;
            Slider_LightSpeed_Advanced._slider.Height = 60;

            Slider_WaveLenth_Advanced.LabelTitle.Visibility = Visibility.Hidden;
            Slider_WaveLenth_Advanced._slider.Margin = new Thickness(00, 0, 0, 0);
            Slider_WaveLenth_Advanced._slider.Width = 430;
            Slider_WaveLenth_Advanced._slider.Height = 60;
            
            JargbV2_Slider_Speed.Set_FeedBack_CurValue(11);
            JargbV2_Slider_Speed.LabelTitle.Text = TryFindResource("StringLabelLIGHTSPEED") as string;
            JargbV2_Slider_Speed._slider.Minimum = 1;
            // The speed slider for this device type has only three steps (1 to 3), so the starting
            // value of 3 is its top step, while its brightness slider keeps the 1 to 5 range.
            JargbV2_Slider_Speed._slider.Maximum = 3;
            JargbV2_Slider_Speed.SetFeedBackValue(3);

            JargbV2_Slider_Brightness.Set_FeedBack_CurValue(12);
            JargbV2_Slider_Brightness.LabelTitle.Text = TryFindResource("StringLabelBRIGHTNESS") as string;
            JargbV2_Slider_Brightness._slider.Minimum = 1;
            JargbV2_Slider_Brightness._slider.Maximum = 5;
            JargbV2_Slider_Brightness.SetFeedBackValue(3);

            JargbV2_Basic_RadioButton.IsChecked = true;

            // All nine style combo boxes are emptied before refilling, so constructing the page
            // again does not add duplicate entries.
            Jargb_V2_ComboBox_Style1.Items.Clear();
            Jargb_V2_ComboBox_Style2.Items.Clear();
            Jargb_V2_ComboBox_Style3.Items.Clear();
            Jargb_V2_ComboBox_Style4.Items.Clear();
            Jargb_V2_ComboBox_Style5.Items.Clear();
            Jargb_V2_ComboBox_Style6.Items.Clear();
            Jargb_V2_ComboBox_Style7.Items.Clear();
            Jargb_V2_ComboBox_Style8.Items.Clear();
            Jargb_V2_Gen1_ComboBox_Style.Items.Clear();
            string StyleStringTemp = "";
            string styleStringRaw = "";
            // Only the first part item whose ShowName contains "JARGB_V2_" is used; the break at
            // the end skips any later match, and if none matches the combo boxes stay empty and
            // listJargbV2BasicStyleString gets nothing.
            for (int i = 0; i < MainData.List_PartItem.Count; i++)
            {
                if (MainData.List_PartItem[i].ShowName.Contains("JARGB_V2_"))
                {
                    for (int j = 0; j < MainData.List_PartItem[i].Style.Count; j++)
                    {
                        styleStringRaw = MainData.List_PartItem[i].Style[j].ToString();
                        // The displayed text comes from a "StringStyle" + name resource on the
                        // main entry, while the raw enum name is what gets recorded in
                        // listJargbV2BasicStyleString.
                        StyleStringTemp = (string)MainData.main_entry.TryFindResource("StringStyle" + styleStringRaw);
                        // These six styles go only into the Gen1 combo box. Every other style goes
                        // into all nine boxes and is also recorded by raw name, so the eight
                        // numbered boxes and listJargbV2BasicStyleString share the same index
                        // order.
                        if (styleStringRaw.Equals("Flame") ||
                            styleStringRaw.Equals("CPUTemp") ||
                            styleStringRaw.Equals("MusicConcert") ||
                            styleStringRaw.Equals("MusicMusic") ||
                            styleStringRaw.Equals("MusicRecreation") ||
                            styleStringRaw.Equals("Weather"))
                        {
                            Jargb_V2_Gen1_ComboBox_Style.Items.Add(StyleStringTemp);
                        }
                        else
                        {
                            listJargbV2BasicStyleString.Add(styleStringRaw);
                            Jargb_V2_ComboBox_Style1.Items.Add(StyleStringTemp);
                            Jargb_V2_ComboBox_Style2.Items.Add(StyleStringTemp);
                            Jargb_V2_ComboBox_Style3.Items.Add(StyleStringTemp);
                            Jargb_V2_ComboBox_Style4.Items.Add(StyleStringTemp);
                            Jargb_V2_ComboBox_Style5.Items.Add(StyleStringTemp);
                            Jargb_V2_ComboBox_Style6.Items.Add(StyleStringTemp);
                            Jargb_V2_ComboBox_Style7.Items.Add(StyleStringTemp);
                            Jargb_V2_ComboBox_Style8.Items.Add(StyleStringTemp);
                            Jargb_V2_Gen1_ComboBox_Style.Items.Add(StyleStringTemp);
                        }
                    }
                    // The same stored StyleSelectIndex is applied to all nine boxes. For example,
                    // with styles [Steady, Flame, Wave], the Gen1 box holds three items while the
                    // numbered boxes hold two, so index 1 is Flame in the first and Wave in the
                    // others.
                    Jargb_V2_ComboBox_Style1.SelectedIndex = MainData.List_PartItem[i].StyleSelectIndex;
                    Jargb_V2_ComboBox_Style2.SelectedIndex = MainData.List_PartItem[i].StyleSelectIndex;
                    Jargb_V2_ComboBox_Style3.SelectedIndex = MainData.List_PartItem[i].StyleSelectIndex;
                    Jargb_V2_ComboBox_Style4.SelectedIndex = MainData.List_PartItem[i].StyleSelectIndex;
                    Jargb_V2_ComboBox_Style5.SelectedIndex = MainData.List_PartItem[i].StyleSelectIndex;
                    Jargb_V2_ComboBox_Style6.SelectedIndex = MainData.List_PartItem[i].StyleSelectIndex;
                    Jargb_V2_ComboBox_Style7.SelectedIndex = MainData.List_PartItem[i].StyleSelectIndex;
                    Jargb_V2_ComboBox_Style8.SelectedIndex = MainData.List_PartItem[i].StyleSelectIndex;
                    Jargb_V2_Gen1_ComboBox_Style.SelectedIndex = MainData.List_PartItem[i].StyleSelectIndex;
                    break;
                }
            }

            // Eight advanced styles in a fixed order. Code that maps a selected index back to a
            // style relies on this order, so reordering these lines changes which style an index
            // means.
            listJargbV2AdvancedStyles.Add(AllSyncStyle.Off.ToString());
            listJargbV2AdvancedStyles.Add(AllSyncStyle.ColorShift.ToString());
            listJargbV2AdvancedStyles.Add(AllSyncStyle.Lapped.ToString());
            listJargbV2AdvancedStyles.Add(AllSyncStyle.Sequence.ToString());
            listJargbV2AdvancedStyles.Add(AllSyncStyle.Marquee.ToString());
            listJargbV2AdvancedStyles.Add(AllSyncStyle.Breathing.ToString());
            listJargbV2AdvancedStyles.Add(AllSyncStyle.Flashing.ToString());
            listJargbV2AdvancedStyles.Add(AllSyncStyle.NoAnimation.ToString());
            
            // The settings button is wired here, once, alongside the style lists it belongs to.
            SettingZone.bt_Setting.Click += Button_Option_Click;
            // Eleven all-sync style names, plus CPUTemp as a twelfth entry when the first part
            // item supports it. The order matches list_All below entry for entry, e.g. index 5 is
            // MusicMovie here and list_Movie there.
            listAllSyncStyles.Add(AllSyncStyle.Off.ToString());
            listAllSyncStyles.Add(AllSyncStyle.Rainbow.ToString());
            listAllSyncStyles.Add(AllSyncStyle.ColorShift.ToString());
            listAllSyncStyles.Add(AllSyncStyle.Lapped.ToString());
            listAllSyncStyles.Add(AllSyncStyle.Sequence.ToString());
            listAllSyncStyles.Add(AllSyncStyle.MusicMovie.ToString());
            listAllSyncStyles.Add(AllSyncStyle.Music.ToString());
            listAllSyncStyles.Add(AllSyncStyle.Marquee.ToString());
            listAllSyncStyles.Add(AllSyncStyle.Breathing.ToString());
            listAllSyncStyles.Add(AllSyncStyle.Flashing.ToString());
            listAllSyncStyles.Add(AllSyncStyle.NoAnimation.ToString());
            if (MainData.List_PartItem.Count > 0)
            {
                // Guarded by the Count check above, because an empty part list would otherwise
                // throw on [0].
                if (MainData.List_PartItem[0].Style.FindIndex(x => x == EnumStyle.CPUTemp) > -1)
                {
                    listAllSyncStyles.Add(AllSyncStyle.CPUTemp.ToString());                    
                }
            }

            // Must stay parallel to listAllSyncStyles, including the identical CPUTemp condition,
            // so that list_All[i] is the list for the style named at listAllSyncStyles[i].
            list_All.Add(list_Off);
            list_All.Add(list_Rainbow);
            list_All.Add(list_ColorShift);
            list_All.Add(list_Lapped);
            list_All.Add(list_Sequence);
            list_All.Add(list_Movie);
            list_All.Add(list_Music);
            list_All.Add(list_Marquee);
            list_All.Add(list_Breathing);
            list_All.Add(list_Flashing);
            list_All.Add(list_NoAnimation);
            if (MainData.List_PartItem.Count > 0)
            {
                if (MainData.List_PartItem[0].Style.FindIndex(x => x == EnumStyle.CPUTemp) > -1)
                {
                    list_All.Add(list_CPUTemp);
                }
            }

            // Twelve color shapes, one per slot of Array_MultiColorValue, which the registry
            // loader below fills by the same index.
            listMultiColors.Add(MultiColor0);
            listMultiColors.Add(MultiColor1);
            listMultiColors.Add(MultiColor2);
            listMultiColors.Add(MultiColor3);
            listMultiColors.Add(MultiColor4);
            listMultiColors.Add(MultiColor5);
            listMultiColors.Add(MultiColor6);
            listMultiColors.Add(MultiColor7);
            listMultiColors.Add(MultiColor8);
            listMultiColors.Add(MultiColor9);
            listMultiColors.Add(MultiColor10);
            listMultiColors.Add(MultiColor11);

            // Two parallel sets of eight favorite-color shapes, one for the main page and one for
            // the customize page.
            listFavoriteColors.Add(FavoriteColor0);
            listFavoriteColors.Add(FavoriteColor1);
            listFavoriteColors.Add(FavoriteColor2);
            listFavoriteColors.Add(FavoriteColor3);
            listFavoriteColors.Add(FavoriteColor4);
            listFavoriteColors.Add(FavoriteColor5);
            listFavoriteColors.Add(FavoriteColor6);
            listFavoriteColors.Add(FavoriteColor7);

            listFavoriteColors_Customize.Add(Customize_FavoriteColor0);
            listFavoriteColors_Customize.Add(Customize_FavoriteColor1);
            listFavoriteColors_Customize.Add(Customize_FavoriteColor2);
            listFavoriteColors_Customize.Add(Customize_FavoriteColor3);
            listFavoriteColors_Customize.Add(Customize_FavoriteColor4);
            listFavoriteColors_Customize.Add(Customize_FavoriteColor5);
            listFavoriteColors_Customize.Add(Customize_FavoriteColor6);
            listFavoriteColors_Customize.Add(Customize_FavoriteColor7);

            listCPUTempMultiColors.Add(CPUTempMultiColor0);
            listCPUTempMultiColors.Add(CPUTempMultiColor1);
            listCPUTempMultiColors.Add(CPUTempMultiColor2);
            listCPUTempMultiColors.Add(CPUTempMultiColor3);

            // Three CPU temperature selectors are placed 126 units apart (114, 240, 366). Only the
            // first is constructed with true.
            UserControl_CPUTempRdb rdb0 = new UserControl_CPUTempRdb(true);
            rdb0.Name = "rdb0";
            rdb0.MouseLeftButtonUp += Rdb_MouseLeftButtonUp;
            rdb0.Margin = new Thickness(114, 70, 0, 0);
            canCPUTemp_MultiColors.Children.Add(rdb0);
            listCPUTempRdb.Add(rdb0);

            UserControl_CPUTempRdb rdb1 = new UserControl_CPUTempRdb(false);
            rdb1.Name = "rdb1";
            rdb1.MouseLeftButtonUp += Rdb_MouseLeftButtonUp;
            rdb1.Margin = new Thickness(240, 70, 0, 0);
            canCPUTemp_MultiColors.Children.Add(rdb1);
            listCPUTempRdb.Add(rdb1);

            UserControl_CPUTempRdb rdb2 = new UserControl_CPUTempRdb(false);
            rdb2.Name = "rdb2";
            rdb2.MouseLeftButtonUp += Rdb_MouseLeftButtonUp;
            rdb2.Margin = new Thickness(366, 70, 0, 0);
            canCPUTemp_MultiColors.Children.Add(rdb2);
            listCPUTempRdb.Add(rdb2);

            // The second set repeats the names rdb0 to rdb2 and the same positions on its own
            // canvas. Both sets share one click handler and one list, so listCPUTempRdb holds six
            // entries: 0 to 2 from the first canvas, 3 to 5 from this one.
            UserControl_CPUTempRdb JargbV2_rdb0 = new UserControl_CPUTempRdb(true);
            JargbV2_rdb0.Name = "rdb0";
            JargbV2_rdb0.MouseLeftButtonUp += Rdb_MouseLeftButtonUp;
            JargbV2_rdb0.Margin = new Thickness(114, 70, 0, 0);
            JargbV2_canCPUTemp_MultiColors.Children.Add(JargbV2_rdb0);
            listCPUTempRdb.Add(JargbV2_rdb0);

            UserControl_CPUTempRdb JargbV2_rdb1 = new UserControl_CPUTempRdb(false);
            JargbV2_rdb1.Name = "rdb1";
            JargbV2_rdb1.MouseLeftButtonUp += Rdb_MouseLeftButtonUp;
            JargbV2_rdb1.Margin = new Thickness(240, 70, 0, 0);
            JargbV2_canCPUTemp_MultiColors.Children.Add(JargbV2_rdb1);
            listCPUTempRdb.Add(JargbV2_rdb1);

            UserControl_CPUTempRdb JargbV2_rdb2 = new UserControl_CPUTempRdb(false);
            JargbV2_rdb2.Name = "rdb2";
            JargbV2_rdb2.MouseLeftButtonUp += Rdb_MouseLeftButtonUp;
            JargbV2_rdb2.Margin = new Thickness(366, 70, 0, 0);
            JargbV2_canCPUTemp_MultiColors.Children.Add(JargbV2_rdb2);
            listCPUTempRdb.Add(JargbV2_rdb2);

            // MultiDevice is reset to "0" on every construction, whatever it held before.
            MainData.SetRegKey("LED",
                   "MultiDevice",
                   "0", RegistryValueKind.String);

            // True when the manufacturer string contains either of two names. The first test
            // ignores case; the second uses the default culture-sensitive, case-sensitive IndexOf,
            // so it matches only the lowercase spelling.
            bool bPELRAVEL = DataCenter.PlatformInfo.Manufacturer.IndexOf("syvano", StringComparison.OrdinalIgnoreCase) > -1 ||
                         DataCenter.PlatformInfo.Manufacturer.IndexOf("pelravel") > -1;

            // On a desktop with a matching manufacturer, voice mode needs only a non-empty WorkDir
            // under the external key. In every other case it also needs the local VoiceMLEnabled
            // value to equal "Enable" exactly.
            if (DataCenter.PlatformInfo.PlatformType.Equals(CS_CommonAPI.Enum_Platform.Desktop) && bPELRAVEL)
            {
                bDQA_Mode = MainData.GetExternalKeyValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Voice Control\", "WorkDir") != "";
            }
            else
            {
                bDQA_Mode = MainData.GetExternalKeyValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Voice Control\", "WorkDir") != "" &&
                MainData.GetRegKey("LED",
                   "VoiceMLEnabled") == "Enable";
            }

            // With voice mode off, a stored VoiceMLSwitch of "True" is reset to "False" here, so
            // the voice icon further down starts unchecked.
            if (!bDQA_Mode &&
                MainData.GetRegKey("LED",
                   "VoiceMLSwitch") == "True")
            {
                MainData.SetRegKey("LED",
                   "VoiceMLSwitch",
                   "False", RegistryValueKind.String);
            }

            Array_MultiColorValue = new byte[12][];
            Array_B926MultiColorValue = new byte[4][];
            Array_CPUTempMultiColorValue = new byte[3][];

            // An empty MultiColors0 gives all twelve slots the default {255, 0, 0}. In that branch
            // the shapes keep their XAML fill, because only the stored branch paints them.
            if (MainData.GetRegKey("LED",
                   "MultiColors0") == "")
            {
                for (int i = 0; i < 12; i++)
                {
                    Array_MultiColorValue[i] = new byte[3] { 255, 0, 0 };
                }
            }
            else
            {
                // The stored value is a flat comma list of 36 numbers, read as twelve r,g,b
                // triplets. For example, slot 1 reads items 3, 4 and 5, so "...,0,255,0,..." there
                // becomes (0,255,0). Fewer than 36 items or any value outside 0 to 255 throws, and
                // nothing in this constructor catches it.
                string[] rgbStrTemp = MainData.GetRegKey("LED",
                   "MultiColors0").Split(new char[] { ',' });
                for (int i = 0; i < 12; i++)
                {
                    Array_MultiColorValue[i] = new byte[3] { Convert.ToByte(rgbStrTemp[i * 3]), Convert.ToByte(rgbStrTemp[i * 3 + 1]), Convert.ToByte(rgbStrTemp[i * 3 + 2]) };
                    listMultiColors[i].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(rgbStrTemp[i * 3]), Convert.ToByte(rgbStrTemp[i * 3 + 1]), Convert.ToByte(rgbStrTemp[i * 3 + 2])));
                }
            }
            // The three CPU temperature colors are fixed in code and not read from the registry.
            Array_CPUTempMultiColorValue[0] = new byte[3] { 0, 255, 0 };
            Array_CPUTempMultiColorValue[1] = new byte[3] { 0, 0, 255 };
            Array_CPUTempMultiColorValue[2] = new byte[3] { 255, 0, 0 };

            // An empty value is first written as "OFF", and the checkbox and flag keep their
            // defaults. Otherwise both are set true only for the exact text "ON".
            string strTemp = MainData.GetRegKey("LED", "RazerSwitch");
            if (strTemp == "")
            {
                MainData.SetRegKey("LED", "RazerSwitch", "OFF", RegistryValueKind.String);
            }
            else
            {
                CheckBox_EnableSwitch.IsChecked = (strTemp == "ON");
                bRazerSwitchChecked = (strTemp == "ON");
            }
            // Handlers are attached only after IsChecked has been restored, so restoring the saved
            // state does not fire them. The global switch and the voice icon below follow the same
            // order.
            CheckBox_EnableSwitch.Checked += CheckBox_EnableSwitch_Checked;
            CheckBox_EnableSwitch.Unchecked += CheckBox_EnableSwitch_Unchecked;

            // The sync-all checkbox is built in code, placed on CanvasMain at (845, 476) and left
            // hidden until other code shows it.
            CheckBox_SelectAll = new UserControl_DeviceSelectAll(MainData.main_entry.TryFindResource("StringLabelSYNCALL") as string, false);
            CheckBox_SelectAll.SelectAll.Checked += CheckBox_SelectAll_Checked;
            CheckBox_SelectAll.SelectAll.Unchecked += CheckBox_SelectAll_Unchecked;
            Canvas.SetLeft(CheckBox_SelectAll, 845);
            Canvas.SetTop(CheckBox_SelectAll, 476);
            CheckBox_SelectAll.Visibility = Visibility.Hidden;
            CanvasMain.Children.Add(CheckBox_SelectAll);

            // Which branch runs depends only on the first chipset entry of the first part item.
            if (MainData.List_PartItem != null && MainData.List_PartItem.Count > 0 &&
                (MainData.List_PartItem[0].Chipest[0].Equals(EnumChipest.NUC126_7B10) ||
                MainData.List_PartItem[0].Chipest[0].Equals(EnumChipest.NUC126_Z490) ||
                MainData.List_PartItem[0].Chipest[0].Equals(EnumChipest.NUC126_7D26)))
            {
                Device_7B10 = new PELRAVEL_7B10Led();
                // The device ID is the four characters after "MS-" in MainDevice, parsed as hex.
                // For example, "MS-7B10" gives "7B10", which is 0x7B10 = 31504.
                ushort usDevID = Convert.ToUInt16(MainData.List_PartItem[0].MainDevice.Substring(MainData.List_PartItem[0].MainDevice.IndexOf("MS-") + 3, 4), 16);
                Device_7B10.Init(usDevID);
                // Any stored value other than "False", including an empty one, turns the global
                // switch on. The ambient-light control is enabled to match.
                cb_MysticLight_OnOff.IsChecked = (MainData.GetRegKey("LED", "GlobalSwitchState") != "False");
                cb_MysticLight_OnOff.Checked += CheckBox_GlobalSwitch_Checked;
                cb_MysticLight_OnOff.Unchecked += CheckBox_GlobalSwitch_Unchecked;
                AmbientLight.IsEnabled = cb_MysticLight_OnOff.IsChecked.Value;

                // The shared JARGB V2 support flag is only ever set to true here, and only when
                // the device reports support.
                if (Device_7B10.IsSupportJARGB_V2())
                {
                    MainData.bSupportJargbV2 = true;
                }
            }
            else if (MainData.List_PartItem != null && MainData.List_PartItem.Count > 0 &&
                MainData.List_PartItem[0].Chipest[0].Equals(EnumChipest.NUC126_7D26))
            {
                cb_MysticLight_OnOff.IsChecked = (MainData.GetRegKey("LED", "GlobalSwitchState") != "False");
                cb_MysticLight_OnOff.Checked += CheckBox_GlobalSwitch_Checked;
                cb_MysticLight_OnOff.Unchecked += CheckBox_GlobalSwitch_Unchecked;
                AmbientLight.IsEnabled = cb_MysticLight_OnOff.IsChecked.Value;
            }
            else
            {
                // With no matching chipset the global switch is forced on and both it and its
                // title are collapsed. GlobalSwitchMask below then stays hidden unless the voice
                // icon is checked.
                cb_MysticLight_OnOff.IsChecked = true;
                tbx_Title.Visibility = Visibility.Collapsed;
                cb_MysticLight_OnOff.Visibility = Visibility.Collapsed;
            }
            // Checked only for the exact stored text "True", which the reset above can only leave
            // in place when voice mode is on.
            SettingZone.icon_Voice.IsChecked = (MainData.GetRegKey(
                   "LED",
                   "VoiceMLSwitch") == "True");
            SettingZone.icon_Voice.Checked += Icon_Voice_Checked;
            SettingZone.icon_Voice.Unchecked += Icon_Voice_Unchecked;
            if (bDQA_Mode == true)
            {
                SettingZone.icon_Voice.Visibility = Visibility.Visible;
            }
            else
            {
                SettingZone.icon_Voice.Visibility = Visibility.Hidden;
                // With the voice icon hidden, the settings button moves to column 3. The
                // background task below moves it back to column 2 once voice mode turns on.
                Grid.SetColumn(SettingZone.bt_Setting, 3);
            }
            // The mask covers the page when the global switch is off, and also when the switch is
            // on but the voice icon is checked.
            GlobalSwitchMask.Visibility = (cb_MysticLight_OnOff.IsChecked == false ? Visibility.Visible : System.Windows.Visibility.Hidden);
            if (GlobalSwitchMask.Visibility == System.Windows.Visibility.Hidden && SettingZone.icon_Voice.IsChecked == true)
                GlobalSwitchMask.Visibility = Visibility.Visible;
            
            
            // Runs on a thread-pool thread and, while voice mode is off, re-checks the same
            // condition as above every 3 seconds. The loop ends once the condition holds, and
            // keeps running for as long as it never does.
            Task.Factory.StartNew(() =>
            {
                while (bDQA_Mode == false)
                {
                    System.Threading.Thread.Sleep(3000);
                    if (DataCenter.PlatformInfo.PlatformType.Equals(CS_CommonAPI.Enum_Platform.Desktop) && bPELRAVEL)
                    {
                        bDQA_Mode = MainData.GetExternalKeyValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Voice Control\", "WorkDir") != "";
                    }
                    else
                    {
                        bDQA_Mode = MainData.GetExternalKeyValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Voice Control\", "WorkDir") != "" &&
                    MainData.GetRegKey("LED",
                   "VoiceMLEnabled") == "Enable";
                    }                          

                    if (bDQA_Mode == true)
                    {
                        // The UI changes are posted to the application dispatcher because controls
                        // can only be touched from the UI thread, not from this pool thread.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Grid.SetColumn(SettingZone.bt_Setting, 2);
                            SettingZone.icon_Voice.Visibility = Visibility.Visible;
                        }));
                    }
                }
            });
            
            string sBreatheColor = MainData.GetRegKey("LED",
              "B926MultiColors");
            string[] strBreatheTemp = new string[1] { "" };
            // All four slots start as {255, 0, 0}. A non-empty stored value then overwrites them
            // from a comma list of 12 numbers read as four r,g,b triplets, and a shorter list or
            // an out-of-range value throws.
            for (int i = 0; i < 4; i++)
            {
                Array_B926MultiColorValue[i] = new byte[3] { 255, 0, 0 };
            }
            if (sBreatheColor != "")
            {
                strBreatheTemp = sBreatheColor.Split(new char[] { ',' });
                for (int i = 0; i < 4; i++)
                {
                    Array_B926MultiColorValue[i][0] = Convert.ToByte(strBreatheTemp[i * 3]);
                    Array_B926MultiColorValue[i][1] = Convert.ToByte(strBreatheTemp[i * 3 + 1]);
                    Array_B926MultiColorValue[i][2] = Convert.ToByte(strBreatheTemp[i * 3 + 2]);
                }
            }            
            
            string sCycle = MainData.GetRegKey("LED", "CycleNumber");
            if (sCycle != "")
            {
                // One leading "*" is removed, so "*5" is shown as "5". Both cycle-number boxes get
                // the same text.
                if (sCycle.IndexOf("*") == 0)
                    sCycle = sCycle.Substring(1);
                tbxCycleNumber.Text = (string)sCycle;
                JargbV2_tbxCycleNumber.Text = (string)sCycle;
            }
            // Both sync flags are cleared at startup: ResumeFromSuspend under "LED" and LED_Sync
            // under the external MultiDeviceKey path.
            MainData.SetRegKey("LED", "ResumeFromSuspend", "", RegistryValueKind.String);
            MainData.SetExternalKeyValue(MultiDeviceKey, "LED_Sync", "", RegistryValueKind.String);

            // Each watcher gets its own handler. They start only after the registry values above
            // have been reset.
            StartWatcher(RegEvent_MultiDeviceWatcher_EventArrived);
            StartWatcher(RegEvent_LED_PreSync_Watcher_EventArrived);
            StartWatcher(RegEvent_GM31WDisplayOnEventWatcher_EventArrived);
            StartWatcher(RegEvent_GM51WDisplayOnEventWatcher_EventArrived);

            string strAllSyncStyleIndexTemp = MainData.GetRegKey(
                   "LED",
                   "CurrentAllSyncStyleIndex");
            string strAllSyncRTemp = MainData.GetRegKey(
                   "LED",
                   "CurrentAllSyncR");
            string strAllSyncGTemp = MainData.GetRegKey(
                   "LED",
                   "CurrentAllSyncG");
            string strAllSyncBTemp = MainData.GetRegKey(
                   "LED",
                   "CurrentAllSyncB");
            // An empty or non-numeric value throws, and the empty catch keeps the defaults.
            // Conversion stops at the first failure, so values parsed before it are kept. For
            // example, a valid index with an empty R keeps the new index and the default color
            // bytes.
            try
            {
                CurrentAllSyncStyleIndex = Convert.ToInt32(strAllSyncStyleIndexTemp);
                CurrentAllSyncR = Convert.ToByte(strAllSyncRTemp);
                CurrentAllSyncG = Convert.ToByte(strAllSyncGTemp);
                CurrentAllSyncB = Convert.ToByte(strAllSyncBTemp);
            }
            catch
            {

            }
            // The refresh flag is reset to "False" before its watcher starts, so the watcher
            // starts from a known value.
            MainData.SetRegKey("LED", "ML_UI_PerKey_Refresh", "False", RegistryValueKind.String);
            StartWatcher(RegEvent_PerKey_UI_Refresh_EventArrived);

            // A new AmbiWindow is created on every construction. It serves only as a holder for
            // the panels moved into this control's canvases, and the game-mode panel is skipped
            // when it is null.
            MainData.ambi_window = new AmbiWindow();
            if(MainData.ambi_window.Panel_GameMode !=null)
                CanvasMainGameSync.Children.Add(MainData.ambi_window.Panel_GameMode);

            if (MainData.ambi_window.Panel_AmbiConnect == null)
                MainData.ambi_window.Panel_AmbiConnect = new UC_TabPages.UC_Panel_AmbiConnect();
            // initial() is called on the connect panel before it is hosted, whether the panel was
            // just created or already existed.
            MainData.ambi_window.Panel_AmbiConnect.initial();
            CanvasMainAmbientLink.Children.Add(MainData.ambi_window.Panel_AmbiConnect);
            
            // Two separate mode-panel instances are needed because a WPF element can have only one
            // parent, and they go into two different containers.
            if (MainData.ambi_window.Panel_AmbiMode == null)
                MainData.ambi_window.Panel_AmbiMode = new UC_TabPages.UC_Panel_AmbiMode();
            if (MainData.ambi_window.Panel_AmbiMode2 == null)
                MainData.ambi_window.Panel_AmbiMode2 = new UC_TabPages.UC_Panel_AmbiMode();

            Main_ABL_Devices.Children.Add(MainData.ambi_window.Panel_AmbiMode);
            Ambi_ABL_Devices.Children.Add(MainData.ambi_window.Panel_AmbiMode2);

            // The settings panel is replaced on every construction, while the mix-effect panel is
            // created and added to Canvas_PopOption only when none exists yet.
            MainData.Panel_Settings = new UC_Panel_Settings();
            CanvasMainMysticLightSettings.Children.Add(MainData.Panel_Settings);

            if (MainData.Panel_MixEffect == null)
            {
                MainData.Panel_MixEffect = new UC_Panel_MixEffect();
                Canvas_PopOption.Children.Add(MainData.Panel_MixEffect);
            }

            MainData.LogMessage.WriteErrLog("MainWindow End");
        }
        public int StackButtonArraySize = 20;
        public List<string> StackButtonNameArray = new List<string>();
        public List<string> StringStyleArray = new List<string>();
        public int DeviceButtonArraySize = 10;
        public List<PartItem> tempList = new List<PartItem>();

        /// <summary>
        /// Style-name lists filled in the constructor. Their positions serve as the style indexes
        /// used elsewhere on the page.
        /// </summary>
        public List<string> listAllSyncStyles = new List<string>();
        public List<string> listJargbV2AdvancedStyles = new List<string>();
        public List<string> listJargbV2BasicStyleString = new List<string>();
        /// <summary>
        /// Holds the six CPU temperature selectors from both canvases, in the order described in
        /// the constructor.
        /// </summary>
        public List<UserControl_CPUTempRdb> listCPUTempRdb = new List<UserControl_CPUTempRdb>();
        public List<Path> listMultiColors = new List<Path>();
        public List<Path> listFavoriteColors = new List<Path>();
        public List<Path> listFavoriteColors_Customize = new List<Path>();
        public List<Rectangle> listCPUTempMultiColors = new List<Rectangle>();
        public Storyboard story = new Storyboard();
        public int CurrentPartIndex = -1;
        public int CurrentPartStartIndex = -1;
        public int CurrentStyleIndex = -1;
        public int CurrentFavoriteColorsIndex = -1;
        public int CurrentSpeed = 1;
        public int CurrentBright = 4;
        /// <summary>
        /// The default index 1 refers to Rainbow in listAllSyncStyles. It is replaced only when the
        /// stored registry value parses.
        /// </summary>
        private int CurrentAllSyncStyleIndex = 1;
        /// <summary>
        /// Default red byte for the all-sync color, kept when the stored value is empty or cannot
        /// be parsed.
        /// </summary>
        private byte CurrentAllSyncR = 255;
        private int AllDelayTime = 1050;
        private int iMB_CPUTemp1 = 70;
        private int iMB_CPUTemp2 = 90;
        private int iAll_CPUTemp1 = 70;
        private int iAll_CPUTemp2 = 90;
        public string CurrentPartTag = "";
        public string List_SwitchIndex = "";
        /// <summary>
        /// On 64-bit Windows the path gains the Wow6432Node segment, giving
        /// SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Setting.
        /// </summary>
        string DQA_Mode_Path = $@"SOFTWARE{(Environment.Is64BitOperatingSystem ? @"\Wow6432Node" : "")}\MSI\PELRAVEL Center\Setting";
        public int PerKey_ColorSetting_RadioButton_CurrentIndex_Steady = -1;
        public int PerKey_ColorSetting_RadioButton_CurrentIndex_Breath = -1;
        public int PerKey_ColorSetting_RadioButton_CurrentIndex_ColorCycle = -1;
        public int PerKey_ColorSetting_RadioButton_CurrentIndex_Wave = -1;
        public int PerKey_Basic_LightSpeed_CurrentIndex_Breath = -1;
        public int PerKey_Basic_LightSpeed_CurrentIndex_ColorCycle = -1;
        public int PerKey_Basic_LightSpeed_CurrentIndex_Wave = -1;
        public int PerKey_Basic_LightSpeed_CurrentIndex_Reactive = -1;
        public int PerKey_Basic_LightSpeed_CurrentIndex_Disco = -1;
        public int PerKey_Basic_WaveDirection_CurrentIndex = -1;
        public int Advanced_WaveDirection_CurrentIndex = -1;
        public int Advanced_RadarDirection_CurrentIndex = -1;
        public int PerKey_Advanced_WaveMode_CurrentIndex = -1;
        public int PerKey_Advanced_WaveDirection_CurrentIndex = -1;

        public int PerKey_LightSpeed_CurrentValue_Breath = -1;
        public int PerKey_LightSpeed_CurrentValue_ColorCycle = -1;
        public int PerKey_LightSpeed_CurrentValue_Wave = -1;
        public int PerKey_LightSpeed_CurrentValue_Reactive = -1;
        public int PerKey_LightSpeed_CurrentValue_Disco = -1;

        private int PerKey_Profile_Chosen = -1;
        public double PerKey_CurrentWaveLenth = 1;
        public int ColorBall_Count = -1;
        public double PerKey_KeyCenter_X_Value = 50;
        public double PerKey_KeyCenter_Y_Value = 50;

        public System.Windows.Controls.RadioButton RadioButton_ColorSetting_Checkbox1 = new System.Windows.Controls.RadioButton();
        public System.Windows.Controls.RadioButton RadioButton_ColorSetting_Checkbox2 = new System.Windows.Controls.RadioButton();
        public System.Windows.Controls.Image image_ColorSetting_RainbowBall = new System.Windows.Controls.Image();
        public System.Windows.Controls.Image image_ColorSetting_RandomBall = new System.Windows.Controls.Image();
        public System.Windows.Controls.CheckBox CheckBox_ColorSetting_Color1 = new System.Windows.Controls.CheckBox();
        public System.Windows.Controls.CheckBox CheckBox_ColorSetting_Color2 = new System.Windows.Controls.CheckBox();
        public System.Windows.Controls.CheckBox CheckBox_ColorSetting_Color3 = new System.Windows.Controls.CheckBox();
        public System.Windows.Controls.CheckBox CheckBox_ColorSetting_Color4 = new System.Windows.Controls.CheckBox();
        public System.Windows.Controls.CheckBox CheckBox_ColorSetting_Color5 = new System.Windows.Controls.CheckBox();
        public System.Windows.Controls.CheckBox CheckBox_ColorSetting_Color6 = new System.Windows.Controls.CheckBox();
        public System.Windows.Controls.CheckBox CheckBox_ColorSetting_Color7 = new System.Windows.Controls.CheckBox();


        /// <summary>
        /// One list per all-sync style, collected into list_All in the same order as
        /// listAllSyncStyles. list_CPUTemp is included only when the first part item supports
        /// CPUTemp.
        /// </summary>
        private int Apply_CycleNumber = 100;
        private List<int> list_NoAnimation = new List<int>();
        private List<int> list_Off = new List<int>();
        private List<int> list_Rainbow = new List<int>();
        private List<int> list_Breathing = new List<int>();
        private List<int> list_Flashing = new List<int>();
        private List<int> list_Marquee = new List<int>();
        private List<int> list_ColorShift = new List<int>();
        private List<int> list_Lapped = new List<int>();
        private List<int> list_Sequence = new List<int>();
        private List<int> list_Music = new List<int>();
        private List<int> list_Movie = new List<int>();
        private List<int> list_CPUTemp = new List<int>();
        private List<List<int>> list_All = new List<List<int>>();

        private byte NoAnimation_R = 255;
        private byte Breathing_R = 255;
        private byte Flashing_R = 255;
        private byte Marquee_R = 255;
        private byte Music_R = 255;

        /// <summary>
        /// Flags that all start true.
        /// </summary>
        private bool IsPartEvent = true;
        private bool IsStyleEvent = true;
        private bool IsSyncGm50 = true;
        private bool IsSyncGm11 = true;
        private bool IsSyncGm30 = true;
        private bool IsSyncGm31 = true;
        private bool IsSyncGm31W = true;
        private bool IsSyncGm41 = true;
        private bool IsSyncGm51 = true;
        private bool IsSyncGm51W = true;
        private bool IsSyncGk50LP = true;
        private bool IsSyncGk41 = true;
        private bool IsSyncGk50E = true;
        private bool IsSyncGk50LP_TKL = true;
        private bool IsSyncGk71 = true;

        /// <summary>
        /// On a 64-bit OS the path gets the Wow6432Node segment. The constructor uses it to clear
        /// LED_Sync at startup.
        /// </summary>
        public string MultiDeviceKey = $@"SOFTWARE{(Environment.Is64BitOperatingSystem ? @"\Wow6432Node" : "")}\MSI\LED_Sync";
    }
}
