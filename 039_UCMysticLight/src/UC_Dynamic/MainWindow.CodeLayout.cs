/*
 * Creates the controls of a WPF user control as fields and connects their events to the class's
 * handler methods. Field initializers run before any constructor body, so every control exists
 * before InitializeComponent can subscribe to it. Nothing here adds the controls to a visual tree
 * or sets their properties. Many controls share one handler, such as the three scan buttons, the
 * six combo boxes on ComboBox_SelectionChanged, and the four temperature text boxes. Those
 * handlers must work out the source from the sender, and a change to one affects every control
 * wired to it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Shapes;
using UC_Controllers;

namespace UC_Dynamic
{
    public partial class MainWindow : UserControl
    {
        #region Layout Elements

        /// <summary>
        /// Most fields are internal, so any type in the same assembly can reach these controls. The
        /// few private ones (three scan buttons, one palette canvas, two thumbs) are reachable only
        /// inside MainWindow.
        /// </summary>
        internal Canvas cv_GS_Title_icon = new Canvas();
        internal TextBlock _MysticLight_Title = new TextBlock();
        internal TextBlock tbx_Title = new TextBlock();
        internal CheckBox cb_MysticLight_OnOff = new CheckBox();
        internal Image Img_GameSync = new Image();
        internal TextBlock tbx_GameSync = new TextBlock();
        internal CheckBox GameSyncCheck = new CheckBox();
        internal Image Img_RazerSync = new Image();
        internal CheckBox CheckBox_EnableSwitch = new CheckBox();
        internal Image Img_AmbientLinkTag = new Image();
        internal StackPanel StackPanel_ProfileLine = new StackPanel();
        /// <summary>
        /// The three device-profile buttons share one Checked handler but each has its own
        /// MouseDoubleClick handler. A double click still checks the button first, so both handlers
        /// can run for one gesture.
        /// </summary>
        internal RadioButton RadioButton_MainDevicesProfile1 = new RadioButton();
        internal RadioButton RadioButton_MainDevicesProfile2 = new RadioButton();
        internal RadioButton RadioButton_MainDevicesProfile3 = new RadioButton();
        internal RadioButton RadioButton_MainAmbientMode = new RadioButton();
        internal RadioButton RadioButton_MainGameSync = new RadioButton();
        internal RadioButton RadioButton_MainAmbientLink = new RadioButton();
        internal RadioButton RadioButton_MainMysticLightSetting = new RadioButton();
        internal Grid CanvasMain = new Grid();
        /// <summary>
        /// Each of these three buttons has its own Checked handler, unlike the main device-profile
        /// buttons above, which share one.
        /// </summary>
        internal RadioButton RadioButton_Profile1 = new RadioButton();
        internal RadioButton RadioButton_Profile2 = new RadioButton();
        internal RadioButton RadioButton_Profile3 = new RadioButton();
        internal CheckBox AllSync = new CheckBox();
        internal StackPanel stackDevices = new StackPanel();
        internal StackPanel SYNCZone = new StackPanel();
        internal Grid Main_ML_Devices = new Grid();
        internal Rectangle rectMainStyleLine = new Rectangle();
        internal Rectangle rect_PerKeySplit = new Rectangle();
        internal Grid JargbV2_Scan_Grid = new Grid();
        /// <summary>
        /// This button, Button_JargbV2_Basic_Scan and Button_JargbV2_Advanced_Scan all raise the
        /// same Button_JargbV2_Scan_Click handler.
        /// </summary>
        private Button Button_JargbV2_Scan = new Button();
        internal Grid JargbV2_Setting_Grid = new Grid();
        /// <summary>
        /// The Basic and Advanced buttons share JargbV2_SettingPage_Checked, which is the only
        /// signal of which page was chosen. Checked fires only on a change to checked, so clicking
        /// the button that is already selected runs nothing.
        /// </summary>
        internal RadioButton JargbV2_Basic_RadioButton = new RadioButton();
        internal RadioButton JargbV2_Advanced_RadioButton = new RadioButton();
        internal Grid JargbV2_SettingPage_Basic = new Grid();
        private Button Button_JargbV2_Basic_Scan = new Button();
        internal Grid JargbV2_Basic_Gen2_Grid = new Grid();
        internal Grid JargbV2_Basic_Grid1 = new Grid();
        /// <summary>
        /// Style1 to Style8 share JARGB_V2_Basic_ComboBox_SelectionChanged. The eight matching
        /// palette check boxes share the Checked and Unchecked handlers, so the handlers must map
        /// the sender back to its slot.
        /// </summary>
        internal ComboBox Jargb_V2_ComboBox_Style1 = new ComboBox();
        internal CheckBox Jargb_V2_ColorPalette1 = new CheckBox();
        internal Grid JargbV2_Basic_Grid2 = new Grid();
        internal ComboBox Jargb_V2_ComboBox_Style2 = new ComboBox();
        internal CheckBox Jargb_V2_ColorPalette2 = new CheckBox();
        internal Grid JargbV2_Basic_Grid3 = new Grid();
        internal ComboBox Jargb_V2_ComboBox_Style3 = new ComboBox();
        internal CheckBox Jargb_V2_ColorPalette3 = new CheckBox();
        internal Grid JargbV2_Basic_Grid4 = new Grid();
        internal ComboBox Jargb_V2_ComboBox_Style4 = new ComboBox();
        internal CheckBox Jargb_V2_ColorPalette4 = new CheckBox();
        internal Grid JargbV2_Basic_Grid5 = new Grid();
        internal ComboBox Jargb_V2_ComboBox_Style5 = new ComboBox();
        internal CheckBox Jargb_V2_ColorPalette5 = new CheckBox();
        internal Grid JargbV2_Basic_Grid6 = new Grid();
        internal ComboBox Jargb_V2_ComboBox_Style6 = new ComboBox();
        internal CheckBox Jargb_V2_ColorPalette6 = new CheckBox();
        internal Grid JargbV2_Basic_Grid7 = new Grid();
        internal ComboBox Jargb_V2_ComboBox_Style7 = new ComboBox();
        internal CheckBox Jargb_V2_ColorPalette7 = new CheckBox();
        internal Grid JargbV2_Basic_Grid8 = new Grid();
        internal ComboBox Jargb_V2_ComboBox_Style8 = new ComboBox();
        internal CheckBox Jargb_V2_ColorPalette8 = new CheckBox();
        internal Grid JargbV2_Basic_Gen1_Grid = new Grid();
        internal Grid JargbV2_Basic_Gen1 = new Grid();
        /// <summary>
        /// Unlike Style1 to Style8, this Gen1 combo box is wired to the general
        /// ComboBox_SelectionChanged handler. Its palette check box still uses the shared
        /// Jargb_V2_ColorPalette handlers.
        /// </summary>
        internal ComboBox Jargb_V2_Gen1_ComboBox_Style = new ComboBox();
        internal CheckBox Jargb_V2_Gen1_ColorPalette = new CheckBox();
        internal Grid JargbV2_SettingPage_Advanced = new Grid();
        internal Grid JargbV2_Advaned_DynamicGenerate = new Grid();
        /// <summary>
        /// Press, move, release and leave on this canvas each have a handler, together forming one
        /// drag sequence. A change to how one of them tracks the drag may need matching changes in
        /// the other three.
        /// </summary>
        internal Canvas Canvas_Advanced_SelectScope = new Canvas();
        private Button Button_JargbV2_Advanced_Scan = new Button();
        internal RadioButton RadioButton_Advanced_Select = new RadioButton();
        internal RadioButton RadioButton_Advanced_Magic = new RadioButton();
        internal Grid JargbV2_Palette_Grid = new Grid();
        /// <summary>
        /// The MouseLeftButtonUp of this private canvas is routed to
        /// JargbV2_Palette_Grid_MouseLeftButtonUp. No handler is attached here to
        /// JargbV2_Palette_Grid itself.
        /// </summary>
        private Canvas Canvas_JargbV2_Palette_Area = new Canvas();
        internal Canvas JargbV2_Palette = new Canvas();
        internal ComboBox JargbV2_ComboBox_Style = new ComboBox();
        /// <summary>
        /// No events of this palette control are subscribed in this file.
        /// </summary>
        internal UC_ColorPalette3 JargbV2_ColorPalette = new UC_ColorPalette3();
        internal Canvas JargbV2_canCPUTemp_MultiColors = new Canvas();
        internal Rectangle JargbV2_CPUTempMultiColor0 = new Rectangle();
        internal Rectangle JargbV2_CPUTempMultiColor1 = new Rectangle();
        internal Rectangle JargbV2_CPUTempMultiColor2 = new Rectangle();
        internal Rectangle JargbV2_CPUTempMultiColor3 = new Rectangle();
        /// <summary>
        /// JargbV2_Text_CPUTemp1 and JargbV2_Text_CPUTemp2 get exactly the same seven handlers as
        /// Text_CPUTemp1 and Text_CPUTemp2. All four boxes go through one set of key, text, focus
        /// and selection logic.
        /// </summary>
        internal TextBox JargbV2_Text_CPUTemp1 = new TextBox();
        internal TextBox JargbV2_Text_CPUTemp2 = new TextBox();
        internal Border JargbV2_Caret = new Border();
        /// <summary>
        /// The JARGB V2 speed and brightness sliders have no handlers attached in this file.
        /// </summary>
        internal UC_Slider_Style JargbV2_Slider_Speed = new UC_Slider_Style();
        internal UC_Slider_Style JargbV2_Slider_Brightness = new UC_Slider_Style();
        internal Canvas JargbV2_canCycleNumber = new Canvas();
        internal Label JargbV2_lblCycle = new Label();
        /// <summary>
        /// This box shares its PreviewKeyDown, TextChanged and PreviewLostKeyboardFocus handlers
        /// with tbxCycleNumber.
        /// </summary>
        internal TextBox JargbV2_tbxCycleNumber = new TextBox();
        internal TextBlock tbLED = new TextBlock();
        internal Border Border_tbDevice = new Border();
        internal TextBlock TextBlock_Device = new TextBlock();
        internal Border Border_tbDevice_PerKey = new Border();
        internal TextBlock TextBlock_Device_PerKey = new TextBlock();
        internal Canvas Canvas_PerKey_Customized_Title = new Canvas();
        internal Button Button_PerKey_GotoBasic = new Button();
        /// <summary>
        /// ComboBox_SelectionChanged receives events from six combo boxes: this one,
        /// ComboBox_Device_B926, ComboBox_Style, cmbDirection, ComboBox_Profile and
        /// Jargb_V2_Gen1_ComboBox_Style.
        /// </summary>
        internal ComboBox ComboBox_Device = new ComboBox();
        internal ComboBox ComboBox_Device_B926 = new ComboBox();
        internal Border Border_tbOLED = new Border();
        internal TextBlock TextBlock_OLED = new TextBlock();
        /// <summary>
        /// Each OLED, persistence and SmartRGB button below has its own Click handler, so there is
        /// no sender dispatch among them.
        /// </summary>
        internal Button Button_OLED = new Button();
        internal Border Border_tbOLED2 = new Border();
        internal TextBlock TextBlock_OLED2 = new TextBlock();
        internal Button Button_OLED2 = new Button();
        internal Border Border_tbOLED3 = new Border();
        internal TextBlock TextBlock_OLED3 = new TextBlock();
        internal Button Button_OLED3 = new Button();
        internal Border Border_tbVGA_OLED = new Border();
        internal TextBlock TextBlock_VGA_OLED = new TextBlock();
        internal Button Button_VGA_OLED = new Button();
        internal Border Border_tbVGA_Persistence = new Border();
        internal TextBlock TextBlock_VGA_Persistence = new TextBlock();
        internal Button Button_VGA_Persistence = new Button();
        internal Border Border_tbSmartRGB = new Border();
        internal TextBlock TextBlock_SmartRGB = new TextBlock();
        internal Button Button_SmartRGB = new Button();
        internal Border Border_Monitor_GlowSync = new Border();
        internal TextBlock TextBlock_Monitor_GlowSync = new TextBlock();
        /// <summary>
        /// This check box has separate Checked and Unchecked handlers, and either one runs only
        /// when IsChecked changes after subscription.
        /// </summary>
        internal CheckBox cb_MysticLight_Monitor_GlowSync = new CheckBox();
        internal Grid Canvas_DevicePanel = new Grid();
        internal Border border_Info = new Border();
        internal Border Border_tbxLEDStyle = new Border();
        internal TextBlock tbxLEDStyle = new TextBlock();
        internal ComboBox ComboBox_Style = new ComboBox();
        internal UC_ColorPalette3 ColorPalette = new UC_ColorPalette3();
        internal UC_7ColorPalette ColorPalette2 = new UC_7ColorPalette();
        internal TextBlock tbFavoriteColor = new TextBlock();
        internal Canvas canFavoriteColors = new Canvas();
        /// <summary>
        /// All eight favorite-color Paths share FavoriteColor_MouseLeftButtonUp. The handler acts
        /// on release, not on press.
        /// </summary>
        internal Path FavoriteColor0 = new Path();
        internal Path FavoriteColor1 = new Path();
        internal Path FavoriteColor2 = new Path();
        internal Path FavoriteColor3 = new Path();
        internal Path FavoriteColor4 = new Path();
        internal Path FavoriteColor5 = new Path();
        internal Path FavoriteColor6 = new Path();
        internal Path FavoriteColor7 = new Path();
        internal ScrollViewer ParameterScrollViewer = new ScrollViewer();
        internal Border border_NXG = new Border();
        internal TextBlock tbxLightOfLogo = new TextBlock();
        /// <summary>
        /// The On and Off buttons each have their own Checked handler, and no Unchecked handler is
        /// attached.
        /// </summary>
        internal RadioButton rdb_NXG_On = new RadioButton();
        internal Border border_NXG_On = new Border();
        internal TextBlock tbxLightOfLogoOn = new TextBlock();
        internal RadioButton rdb_NXG_Off = new RadioButton();
        internal Border border_NXG_Off = new Border();
        internal TextBlock tbxLightOfLogoOff = new TextBlock();
        internal Canvas canVGAOff_MultiSelect = new Canvas();
        /// <summary>
        /// The All box has its own Checked/Unchecked pair. Front, Side and Back share
        /// OffMultiSelect_Checked and OffMultiSelect_Unchecked.
        /// </summary>
        internal CheckBox OffMultiSelectAll = new CheckBox();
        internal CheckBox OffMultiSelectFront = new CheckBox();
        internal CheckBox OffMultiSelectSide = new CheckBox();
        internal CheckBox OffMultiSelectBack = new CheckBox();
        internal Label lblOffMultiSelectSide = new Label();
        internal Label lblOffMultiSelectBack = new Label();
        internal Canvas canCPUTemp_MultiColors = new Canvas();
        internal Rectangle CPUTempMultiColor0 = new Rectangle();
        internal Rectangle CPUTempMultiColor1 = new Rectangle();
        internal Rectangle CPUTempMultiColor2 = new Rectangle();
        internal Rectangle CPUTempMultiColor3 = new Rectangle();
        internal TextBox Text_CPUTemp1 = new TextBox();
        internal TextBox Text_CPUTemp2 = new TextBox();
        internal Border Caret = new Border();
        internal Canvas canMultiColors = new Canvas();
        internal TextBlock tbxColor = new TextBlock();
        /// <summary>
        /// MultiColorAll has its own Checked/Unchecked pair. The twelve Paths MultiColor0 to
        /// MultiColor11 share MultiColors_MouseLeftButtonUp.
        /// </summary>
        internal CheckBox MultiColorAll = new CheckBox();
        internal Path MultiColor0 = new Path();
        internal Path MultiColor1 = new Path();
        internal Path MultiColor2 = new Path();
        internal Path MultiColor3 = new Path();
        internal Path MultiColor4 = new Path();
        internal Path MultiColor5 = new Path();
        internal Path MultiColor6 = new Path();
        internal Path MultiColor7 = new Path();
        internal Path MultiColor8 = new Path();
        internal Path MultiColor9 = new Path();
        internal Path MultiColor10 = new Path();
        internal Path MultiColor11 = new Path();
        internal Label lblCAll = new Label();
        internal Canvas canGK30Combo = new Canvas();
        internal UC_ComboBox_Dot ComboBox_GK30Dot = new UC_ComboBox_Dot();
        /// <summary>
        /// Slider_Speed, Slider_Brightness and Slider_FadeOut have no handlers attached in this
        /// file.
        /// </summary>
        internal UC_Slider_Style Slider_Speed = new UC_Slider_Style();
        internal UC_Slider_Style Slider_Brightness = new UC_Slider_Style();
        internal UC_Slider_Style Slider_FadeOut = new UC_Slider_Style();
        internal Canvas canComboDirection = new Canvas();
        internal ComboBox cmbDirection = new ComboBox();
        internal Canvas canCycleNumber = new Canvas();
        internal Label lblCycle = new Label();
        internal TextBox tbxCycleNumber = new TextBox();
        /// <summary>
        /// Flip has separate Checked and Unchecked handlers. Code that sets IsChecked after
        /// InitializeComponent runs will trigger them.
        /// </summary>
        internal CheckBox CheckBox_Flip = new CheckBox();
        internal Button Button_Apply = new Button();
        internal Button Button_Customize = new Button();
        internal TextBlock Customize_Tip = new TextBlock();
        internal Button PerKey_Button_Cancel = new Button();
        internal Canvas canProfile = new Canvas();
        internal ComboBox ComboBox_Profile = new ComboBox();
        /// <summary>
        /// Despite its name, this is a CheckBox. Toggling it raises Checked or Unchecked, and no
        /// Click handler is attached.
        /// </summary>
        internal CheckBox Button_ProfileEdit = new CheckBox();
        internal Border border_ProfileEdit = new Border();
        /// <summary>
        /// Besides key, right-button, focus and selection handlers, this box gets a handler for
        /// CommandManager.PreviewExecutedEvent through AddHandler. That handler sees every routed
        /// command run on the box, not only paste, so it must check which command it was given.
        /// </summary>
        internal TextBox Text_ProfileEdit = new TextBox();
        internal Border Profile_Caret = new Border();
        internal Viewbox Viewbox_PerKey = new Viewbox();
        internal Grid Canvas_DevicePanel_PerKey = new Grid();
        internal Grid Grid_PerKeyTool = new Grid();
        internal Canvas Canvas_PerKey_Advanced_Select = new Canvas();
        internal WrapPanel WrapPanel_PerKey_Select = new WrapPanel();
        /// <summary>
        /// Select and MagicBar share RadioButton_PerKey_Advanced_Select_Checked.
        /// </summary>
        internal RadioButton RadioButton_PerKey_Advanced_Select = new RadioButton();
        internal RadioButton RadioButton_PerKey_Advanced_MagicBar = new RadioButton();
        internal Canvas Canvas_PerKey_Advanced_WaveMode = new Canvas();
        internal WrapPanel WrapPanel_PerKey_Advanced_WaveMode = new WrapPanel();
        /// <summary>
        /// The three wave-mode buttons share RadioButton_PerKey_Advanced_WaveMode_Checked.
        /// </summary>
        internal RadioButton RadioButton_PerKey_Advanced_Circular = new RadioButton();
        internal RadioButton RadioButton_PerKey_Advanced_Horizontal = new RadioButton();
        internal RadioButton RadioButton_PerKey_Advanced_Vertical = new RadioButton();
        internal Canvas Canvas_PerKey_Advanced_WaveDirection = new Canvas();
        internal WrapPanel WrapPanel_PerKey_Advanced_WaveDirection = new WrapPanel();
        /// <summary>
        /// Outgoing and Inward share RadioButton_PerKey_Advanced_WaveDirection_Checked.
        /// </summary>
        internal RadioButton RadioButton_PerKey_Advanced_Outgoing = new RadioButton();
        internal RadioButton RadioButton_PerKey_Advanced_Inward = new RadioButton();
        internal Canvas Canvas_PerKey_Advanced_Center = new Canvas();
        internal WrapPanel WrapPanel_PerKey_Advanced_Center = new WrapPanel();
        /// <summary>
        /// This button uses Click instead of Checked. Its handler runs on every click, even when
        /// the button is already checked, whereas Checked would fire only on the change.
        /// </summary>
        internal RadioButton RadioButton_PerKey_Advanced_Center = new RadioButton();
        internal Grid grid_PerKeySetting = new Grid();
        internal Grid grid_PerKeySetting_Basic = new Grid();
        internal Grid Grid_ColorSetting = new Grid();
        internal TextBlock TextBlock_ColorSetting = new TextBlock();
        internal WrapPanel WrapPanel_ColorSetting = new WrapPanel();
        internal Canvas Canvas_ColorSetting_RandomColor = new Canvas();
        internal Grid Grid_LightSpeed = new Grid();
        internal TextBlock TextBlock_PerKey_Basic_LightSpeed = new TextBlock();
        internal WrapPanel WrapPanel_PerKey_Basic_LightSpeed = new WrapPanel();
        /// <summary>
        /// Slow, Medium and Fast share RadioButton_PerKey_Basic_LightSpeed_Checked.
        /// </summary>
        internal RadioButton RadioButton_PerKey_Basic_Slow = new RadioButton();
        internal RadioButton RadioButton_PerKey_Basic_Medium = new RadioButton();
        internal RadioButton RadioButton_PerKey_Basic_Fast = new RadioButton();
        internal Grid Grid_Direction = new Grid();
        internal WrapPanel WrapPanel_PerKey_Basic_Direction = new WrapPanel();
        /// <summary>
        /// The basic up, down, left and right buttons and the four advanced direction buttons all
        /// share RadioButton_PerKey_Basic_Direction_Checked. That is eight senders for one handler.
        /// </summary>
        internal RadioButton RadioButton_PerKey_Basic_up = new RadioButton();
        internal RadioButton RadioButton_PerKey_Basic_down = new RadioButton();
        internal RadioButton RadioButton_PerKey_Basic_left = new RadioButton();
        internal RadioButton RadioButton_PerKey_Basic_right = new RadioButton();
        internal Grid grid_PerKeySetting_Advanced = new Grid();
        internal Grid Grid_ColorSetting_Advanced = new Grid();
        internal Canvas Canvas_ColorSetting_Advanced = new Canvas();
        internal TextBlock TextBlock_ColorSetting_Advanced = new TextBlock();
        internal TextBlock TextBlock_ColorSetting_Advanced_TriggerColor = new TextBlock();
        internal TextBlock TextBlock_ColorSetting_Advanced_BackgroundColor = new TextBlock();
        internal WrapPanel WrapPanel_ColorSetting_Advanced = new WrapPanel();
        internal Canvas Canvas_ColorSetting_Advanced_RandomColor = new Canvas();
        internal Grid Grid_LightSpeed_Advanced = new Grid();
        internal TextBlock TextBlock_LightSpeed_Advanced = new TextBlock();
        internal TextBlock TextBlock_LightSpeed_Min = new TextBlock();
        /// <summary>
        /// The advanced light-speed and wave-length sliders have no handlers attached in this file.
        /// </summary>
        internal UC_Slider_Style Slider_LightSpeed_Advanced = new UC_Slider_Style();
        internal TextBlock TextBlock_LightSpeed_Max = new TextBlock();
        internal Grid Grid_WaveLenth_Advanced = new Grid();
        internal TextBlock TextBlock_WaveLenth_Advanced = new TextBlock();
        internal TextBlock TextBlock_WaveLenth_Min = new TextBlock();
        internal UC_Slider_Style Slider_WaveLenth_Advanced = new UC_Slider_Style();
        internal TextBlock TextBlock_WaveLenth_Max = new TextBlock();
        internal Grid Grid_Direction_Advanced_Wave = new Grid();
        internal WrapPanel WrapPanel_Advanced_Direction_Wave = new WrapPanel();
        internal RadioButton RadioButton_Advanced_right = new RadioButton();
        internal RadioButton RadioButton_Advanced_left = new RadioButton();
        internal RadioButton RadioButton_Advanced_down = new RadioButton();
        internal RadioButton RadioButton_Advanced_up = new RadioButton();
        internal Grid Grid_Direction_Advanced_Radar = new Grid();
        internal WrapPanel WrapPanel_Advanced_Direction_Radar = new WrapPanel();
        /// <summary>
        /// Clockwise, Counterclockwise, Clockboth, TopToBottom and BottomToTop share
        /// RadioButton_Advanced_Direction_Checked.
        /// </summary>
        internal RadioButton RadioButton_Advanced_Clockwise = new RadioButton();
        internal RadioButton RadioButton_Advanced_Counterclockwise = new RadioButton();
        internal RadioButton RadioButton_Advanced_Clockboth = new RadioButton();
        internal RadioButton RadioButton_Advanced_TopToBottom = new RadioButton();
        internal RadioButton RadioButton_Advanced_BottomToTop = new RadioButton();
        internal Grid grid_PerKey_Customize_Introduction = new Grid();
        /// <summary>
        /// Of the three masks, only ProfileEditorMask gets a handler, for MouseLeftButtonUp.
        /// </summary>
        internal Rectangle GlobalSwitchMask = new Rectangle();
        internal Rectangle ProfileEditorMask = new Rectangle();
        internal Rectangle MonitorGlowSyncMask = new Rectangle();
        internal UC_ID_ML_SwitchButton SettingZone = new UC_ID_ML_SwitchButton();
        /// <summary>
        /// AmbientLight has separate Checked and Unchecked handlers.
        /// </summary>
        internal CheckBox AmbientLight = new CheckBox();
        internal Grid Main_ABL_Devices = new Grid();
        /// <summary>
        /// This pop-up grid handles the tunneling PreviewMouseLeftButtonDown and
        /// PreviewMouseLeftButtonUp events. Its handlers therefore run before those of the controls
        /// inside it, and marking an event handled would keep it from reaching them.
        /// </summary>
        internal Grid Grid_PopWindow_ColorPalette_Customize = new Grid();
        internal Border Border_Customize_ColorBoard = new Border();
        internal TextBlock Customize_LED = new TextBlock();
        internal UC_ColorPalette3 Customize_ColorPalette = new UC_ColorPalette3();
        internal TextBlock Customize_FavoriteColor = new TextBlock();
        internal Canvas Customize_canFavoriteColors = new Canvas();
        /// <summary>
        /// The eight Customize favorite-color Paths share
        /// Customize_FavoriteColor_MouseLeftButtonUp, separate from the main panel's FavoriteColor
        /// handler.
        /// </summary>
        internal Path Customize_FavoriteColor0 = new Path();
        internal Path Customize_FavoriteColor1 = new Path();
        internal Path Customize_FavoriteColor2 = new Path();
        internal Path Customize_FavoriteColor3 = new Path();
        internal Path Customize_FavoriteColor4 = new Path();
        internal Path Customize_FavoriteColor5 = new Path();
        internal Path Customize_FavoriteColor6 = new Path();
        internal Path Customize_FavoriteColor7 = new Path();
        /// <summary>
        /// Like the Customize pop-up, this grid takes the preview down and up events, so it sees
        /// clicks before its palette and recent-color buttons do.
        /// </summary>
        internal Grid Grid_PopWindow_ColorPalette_PerKey = new Grid();
        internal Border Border_PerKey_Basic_ColorBoard = new Border();
        internal UC_ColorPalette4 ColorPalette_PerKey = new UC_ColorPalette4();
        /// <summary>
        /// The Unchecked handler's name is ToggleButton_PerKey_ColorEnable_UnChecked, with a
        /// capital C.
        /// </summary>
        internal ToggleButton ToggleButton_PerKey_ColorEnable = new ToggleButton();
        internal WrapPanel WrapPanel_PerKey_RecentColor = new WrapPanel();
        /// <summary>
        /// All fifteen recent-color buttons share RadioButton_PerKey_RecentColor_Checked.
        /// </summary>
        internal RadioButton RadioButton_PerKey_RecentColor1 = new RadioButton();
        internal RadioButton RadioButton_PerKey_RecentColor2 = new RadioButton();
        internal RadioButton RadioButton_PerKey_RecentColor3 = new RadioButton();
        internal RadioButton RadioButton_PerKey_RecentColor4 = new RadioButton();
        internal RadioButton RadioButton_PerKey_RecentColor5 = new RadioButton();
        internal RadioButton RadioButton_PerKey_RecentColor6 = new RadioButton();
        internal RadioButton RadioButton_PerKey_RecentColor7 = new RadioButton();
        internal RadioButton RadioButton_PerKey_RecentColor8 = new RadioButton();
        internal RadioButton RadioButton_PerKey_RecentColor9 = new RadioButton();
        internal RadioButton RadioButton_PerKey_RecentColor10 = new RadioButton();
        internal RadioButton RadioButton_PerKey_RecentColor11 = new RadioButton();
        internal RadioButton RadioButton_PerKey_RecentColor12 = new RadioButton();
        internal RadioButton RadioButton_PerKey_RecentColor13 = new RadioButton();
        internal RadioButton RadioButton_PerKey_RecentColor14 = new RadioButton();
        internal RadioButton RadioButton_PerKey_RecentColor15 = new RadioButton();
        internal Canvas Canvas_ToggleButtonOff = new Canvas();
        /// <summary>
        /// A press on this border has its own handler. Move, release and leave are taken on
        /// Border_PerKey_LayoutRoot_SelectCenter, and the press that starts a drag comes from
        /// Image_Center.
        /// </summary>
        internal Border Border_PopWindow_PerKey_SelectCenter = new Border();
        internal Border Border_PerKey_LayoutRoot_SelectCenter = new Border();
        internal Border Border_PerKey_SelectCenter = new Border();
        internal Image Image_Center = new Image();
        internal Grid grid_Message_Style2 = new Grid();
        internal Canvas Canvas_Message_Style2 = new Canvas();
        internal Canvas Border_PopWindow_CheckifLeavePage = new Canvas();
        /// <summary>
        /// Both thumbs are private and handle PreviewMouseLeftButtonDown with the shared
        /// ThumbTop_Move. No Thumb drag events are subscribed.
        /// </summary>
        private Thumb Thumb_CheckifLeavePage = new Thumb();
        internal Button Button_PerKey_PopMessage_IsSaveValue_Cancel = new Button();
        /// <summary>
        /// This button is wired to Button_PerKey_PopMessage_IsSaveValue_Discard_Click.
        /// </summary>
        internal Button bt_G_Key_MessButton_PerKey_PopMessage_IsSaveValue_Discardage_Yes = new Button();
        internal Canvas Border_PopWindow_CheckifLeaveAllSync = new Canvas();
        private Thumb Thumb_CheckifLeaveAllSync = new Thumb();
        /// <summary>
        /// The No and Yes buttons of the all-sync pop-up each have their own Click handler.
        /// </summary>
        internal Button Button_PerKey_PopMessage_IfLeaveAllSync_No = new Button();
        internal Button Button_PerKey_PopMessage_IfLeaveAllSync_Yes = new Button();
        internal Grid CanvasMainGameSync = new Grid();
        internal Grid CanvasMainAmbientLink = new Grid();
        internal Grid CanvasMainMysticLightSettings = new Grid();
        internal Grid CanvasAmbi = new Grid();
        internal Grid Ambi_ABL_Devices = new Grid();
        internal Grid test = new Grid();
        internal Canvas Canvas_PopMain = new Canvas();
        internal Grid grid_option = new Grid();
        internal Canvas Canvas_PopOption = new Canvas();
        internal Grid grid_oled = new Grid();
        internal Canvas Canvas_PopOLED = new Canvas();
        internal Grid grid_reminder = new Grid();
        internal Canvas Canvas_Reminder = new Canvas();
        internal Grid grid_Message_Style1 = new Grid();
        internal Canvas Canvas_Message_Style1 = new Canvas();
        internal Grid grid_Login_Style1 = new Grid();
        internal Canvas Canvas_Login_Style1 = new Canvas();
        /// <summary>
        /// Canvas_Loading is a Grid despite its name. It, UploadMask and Image_Loading have no
        /// handlers attached here.
        /// </summary>
        internal Grid Canvas_Loading = new Grid();
        internal Rectangle UploadMask = new Rectangle();
        internal Image Image_Loading = new Image();

        #endregion

        #region Layout Events

        /// <summary>
        /// Only subscribes handlers, starting with the control's own Loaded and Unloaded events.
        /// Each += adds another delegate, so a second call would make every handler run twice per
        /// event, and the method must run once per instance. IsChecked or SelectedItem changes made
        /// before this runs raise no handler, because nothing is subscribed yet.
        /// </summary>
        private void InitializeComponent()
        {
            Loaded += new RoutedEventHandler(UserControl_Loaded_1);
            Unloaded += new RoutedEventHandler(UserControl_Unloaded_1);

            RadioButton_MainDevicesProfile1.Checked += new RoutedEventHandler(RadioButton_MainDevices_Checked);
            RadioButton_MainDevicesProfile1.MouseDoubleClick += new MouseButtonEventHandler(RadioButton_MainDevicesProfile1_MouseDoubleClick);
            RadioButton_MainDevicesProfile2.Checked += new RoutedEventHandler(RadioButton_MainDevices_Checked);
            RadioButton_MainDevicesProfile2.MouseDoubleClick += new MouseButtonEventHandler(RadioButton_MainDevicesProfile2_MouseDoubleClick);
            RadioButton_MainDevicesProfile3.Checked += new RoutedEventHandler(RadioButton_MainDevices_Checked);
            RadioButton_MainDevicesProfile3.MouseDoubleClick += new MouseButtonEventHandler(RadioButton_MainDevicesProfile3_MouseDoubleClick);
            RadioButton_MainAmbientMode.Checked += new RoutedEventHandler(RadioButton_MainAmbientMode_Checked);
            RadioButton_MainGameSync.Checked += new RoutedEventHandler(RadioButton_MainGameSync_Checked);
            RadioButton_MainAmbientLink.Checked += new RoutedEventHandler(RadioButton_MainAmbientLink_Checked);
            RadioButton_MainMysticLightSetting.Checked += new RoutedEventHandler(RadioButton_MainMysticLightSetting_Checked);

            RadioButton_Profile1.Checked += new RoutedEventHandler(RadioButton_Profile1_Checked);
            RadioButton_Profile2.Checked += new RoutedEventHandler(RadioButton_Profile2_Checked);
            RadioButton_Profile3.Checked += new RoutedEventHandler(RadioButton_Profile3_Checked);

            AllSync.Checked += new RoutedEventHandler(AllSync_Checked);
            AllSync.Unchecked += new RoutedEventHandler(AllSync_Unchecked);

            #region JARGB V2

            Button_JargbV2_Scan.Click += new RoutedEventHandler(Button_JargbV2_Scan_Click);

            JargbV2_Basic_RadioButton.Checked += new RoutedEventHandler(JargbV2_SettingPage_Checked);
            JargbV2_Advanced_RadioButton.Checked += new RoutedEventHandler(JargbV2_SettingPage_Checked);

            Button_JargbV2_Basic_Scan.Click += new RoutedEventHandler(Button_JargbV2_Scan_Click);

            Jargb_V2_ComboBox_Style1.SelectionChanged += new SelectionChangedEventHandler(JARGB_V2_Basic_ComboBox_SelectionChanged);
            Jargb_V2_ColorPalette1.Checked += new RoutedEventHandler(Jargb_V2_ColorPalette_Checked);
            Jargb_V2_ColorPalette1.Unchecked += new RoutedEventHandler(Jargb_V2_ColorPalette_Unchecked);
            Jargb_V2_ComboBox_Style2.SelectionChanged += new SelectionChangedEventHandler(JARGB_V2_Basic_ComboBox_SelectionChanged);
            Jargb_V2_ColorPalette2.Checked += new RoutedEventHandler(Jargb_V2_ColorPalette_Checked);
            Jargb_V2_ColorPalette2.Unchecked += new RoutedEventHandler(Jargb_V2_ColorPalette_Unchecked);
            Jargb_V2_ComboBox_Style3.SelectionChanged += new SelectionChangedEventHandler(JARGB_V2_Basic_ComboBox_SelectionChanged);
            Jargb_V2_ColorPalette3.Checked += new RoutedEventHandler(Jargb_V2_ColorPalette_Checked);
            Jargb_V2_ColorPalette3.Unchecked += new RoutedEventHandler(Jargb_V2_ColorPalette_Unchecked);
            Jargb_V2_ComboBox_Style4.SelectionChanged += new SelectionChangedEventHandler(JARGB_V2_Basic_ComboBox_SelectionChanged);
            Jargb_V2_ColorPalette4.Checked += new RoutedEventHandler(Jargb_V2_ColorPalette_Checked);
            Jargb_V2_ColorPalette4.Unchecked += new RoutedEventHandler(Jargb_V2_ColorPalette_Unchecked);
            Jargb_V2_ComboBox_Style5.SelectionChanged += new SelectionChangedEventHandler(JARGB_V2_Basic_ComboBox_SelectionChanged);
            Jargb_V2_ColorPalette5.Checked += new RoutedEventHandler(Jargb_V2_ColorPalette_Checked);
            Jargb_V2_ColorPalette5.Unchecked += new RoutedEventHandler(Jargb_V2_ColorPalette_Unchecked);
            Jargb_V2_ComboBox_Style6.SelectionChanged += new SelectionChangedEventHandler(JARGB_V2_Basic_ComboBox_SelectionChanged);
            Jargb_V2_ColorPalette6.Checked += new RoutedEventHandler(Jargb_V2_ColorPalette_Checked);
            Jargb_V2_ColorPalette6.Unchecked += new RoutedEventHandler(Jargb_V2_ColorPalette_Unchecked);
            Jargb_V2_ComboBox_Style7.SelectionChanged += new SelectionChangedEventHandler(JARGB_V2_Basic_ComboBox_SelectionChanged);
            Jargb_V2_ColorPalette7.Checked += new RoutedEventHandler(Jargb_V2_ColorPalette_Checked);
            Jargb_V2_ColorPalette7.Unchecked += new RoutedEventHandler(Jargb_V2_ColorPalette_Unchecked);
            Jargb_V2_ComboBox_Style8.SelectionChanged += new SelectionChangedEventHandler(JARGB_V2_Basic_ComboBox_SelectionChanged);
            Jargb_V2_ColorPalette8.Checked += new RoutedEventHandler(Jargb_V2_ColorPalette_Checked);
            Jargb_V2_ColorPalette8.Unchecked += new RoutedEventHandler(Jargb_V2_ColorPalette_Unchecked);

            Jargb_V2_Gen1_ComboBox_Style.SelectionChanged += new SelectionChangedEventHandler(ComboBox_SelectionChanged);
            Jargb_V2_Gen1_ColorPalette.Checked += new RoutedEventHandler(Jargb_V2_ColorPalette_Checked);
            Jargb_V2_Gen1_ColorPalette.Unchecked += new RoutedEventHandler(Jargb_V2_ColorPalette_Unchecked);

            Canvas_Advanced_SelectScope.MouseLeftButtonDown += new MouseButtonEventHandler(Canvas_Advanced_SelectScope_MouseLeftButtonDown);
            Canvas_Advanced_SelectScope.MouseMove += new MouseEventHandler(Canvas_Advanced_SelectScope_MouseMove);
            Canvas_Advanced_SelectScope.MouseLeftButtonUp += new MouseButtonEventHandler(Canvas_Advanced_SelectScope_MouseLeftButtonUp);
            Canvas_Advanced_SelectScope.MouseLeave += new MouseEventHandler(Canvas_Advanced_SelectScope_MouseLeave);

            Button_JargbV2_Advanced_Scan.Click += new RoutedEventHandler(Button_JargbV2_Scan_Click);

            Canvas_JargbV2_Palette_Area.MouseLeftButtonUp += new MouseButtonEventHandler(JargbV2_Palette_Grid_MouseLeftButtonUp);

            JargbV2_ComboBox_Style.SelectionChanged += new SelectionChangedEventHandler(JargbV2_ComboBox_Style_ComboBox_SelectionChanged);

            JargbV2_Text_CPUTemp1.PreviewKeyDown += new KeyEventHandler(TextBox_Color_PreviewKeyDown);
            JargbV2_Text_CPUTemp1.PreviewKeyUp += new KeyEventHandler(TextBox_Color_PreviewKeyUp);
            JargbV2_Text_CPUTemp1.TextChanged += new TextChangedEventHandler(TextBox_Color_TextChanged);
            JargbV2_Text_CPUTemp1.PreviewLostKeyboardFocus += new KeyboardFocusChangedEventHandler(TextBox_Color_PreviewLostKeyboardFocus);
            JargbV2_Text_CPUTemp1.GotFocus += new RoutedEventHandler(Text_Message_GotFocus);
            JargbV2_Text_CPUTemp1.LostFocus += new RoutedEventHandler(Text_Message_LostFocus);
            JargbV2_Text_CPUTemp1.SelectionChanged += new RoutedEventHandler(Text_Message_SelectionChanged);

            JargbV2_Text_CPUTemp2.PreviewKeyDown += new KeyEventHandler(TextBox_Color_PreviewKeyDown);
            JargbV2_Text_CPUTemp2.PreviewKeyUp += new KeyEventHandler(TextBox_Color_PreviewKeyUp);
            JargbV2_Text_CPUTemp2.TextChanged += new TextChangedEventHandler(TextBox_Color_TextChanged);
            JargbV2_Text_CPUTemp2.PreviewLostKeyboardFocus += new KeyboardFocusChangedEventHandler(TextBox_Color_PreviewLostKeyboardFocus);
            JargbV2_Text_CPUTemp2.GotFocus += new RoutedEventHandler(Text_Message_GotFocus);
            JargbV2_Text_CPUTemp2.LostFocus += new RoutedEventHandler(Text_Message_LostFocus);
            JargbV2_Text_CPUTemp2.SelectionChanged += new RoutedEventHandler(Text_Message_SelectionChanged);

            JargbV2_tbxCycleNumber.PreviewKeyDown += new KeyEventHandler(tbxCycleNumber_PreviewKeyDown);
            JargbV2_tbxCycleNumber.TextChanged += new TextChangedEventHandler(tbxCycleNumber_TextChanged);
            JargbV2_tbxCycleNumber.PreviewLostKeyboardFocus += new KeyboardFocusChangedEventHandler(tbxCycleNumber_PreviewLostKeyboardFocus);

            #endregion

            #region Device Panel

            Button_PerKey_GotoBasic.Click += new RoutedEventHandler(Button_PerKey_GotoBasic_Click);

            ComboBox_Device.SelectionChanged += new SelectionChangedEventHandler(ComboBox_SelectionChanged);
            ComboBox_Device_B926.SelectionChanged += new SelectionChangedEventHandler(ComboBox_SelectionChanged);

            Button_OLED.Click += new RoutedEventHandler(Button_OLED_Click);
            Button_OLED2.Click += new RoutedEventHandler(Button_OLED2_Click);
            Button_OLED3.Click += new RoutedEventHandler(Button_OLED3_Click);
            Button_VGA_OLED.Click += new RoutedEventHandler(Button_VGA_OLED_Click);
            Button_VGA_Persistence.Click += new RoutedEventHandler(Button_VGA_Persistence_Click);
            Button_SmartRGB.Click += new RoutedEventHandler(Button_SmartRGB_Click);

            cb_MysticLight_Monitor_GlowSync.Checked += new RoutedEventHandler(Cb_MysticLight_Monitor_GlowSync_Checked);
            cb_MysticLight_Monitor_GlowSync.Unchecked += new RoutedEventHandler(Cb_MysticLight_Monitor_GlowSync_Unchecked);

            ComboBox_Style.SelectionChanged += new SelectionChangedEventHandler(ComboBox_SelectionChanged);

            FavoriteColor0.MouseLeftButtonUp += new MouseButtonEventHandler(FavoriteColor_MouseLeftButtonUp);
            FavoriteColor1.MouseLeftButtonUp += new MouseButtonEventHandler(FavoriteColor_MouseLeftButtonUp);
            FavoriteColor2.MouseLeftButtonUp += new MouseButtonEventHandler(FavoriteColor_MouseLeftButtonUp);
            FavoriteColor3.MouseLeftButtonUp += new MouseButtonEventHandler(FavoriteColor_MouseLeftButtonUp);
            FavoriteColor4.MouseLeftButtonUp += new MouseButtonEventHandler(FavoriteColor_MouseLeftButtonUp);
            FavoriteColor5.MouseLeftButtonUp += new MouseButtonEventHandler(FavoriteColor_MouseLeftButtonUp);
            FavoriteColor6.MouseLeftButtonUp += new MouseButtonEventHandler(FavoriteColor_MouseLeftButtonUp);
            FavoriteColor7.MouseLeftButtonUp += new MouseButtonEventHandler(FavoriteColor_MouseLeftButtonUp);

            rdb_NXG_On.Checked += new RoutedEventHandler(Rdb_NXG_On_Checked);
            rdb_NXG_Off.Checked += new RoutedEventHandler(Rdb_NXG_Off_Checked);

            OffMultiSelectAll.Checked += new RoutedEventHandler(OffMultiSelectAll_Checked);
            OffMultiSelectAll.Unchecked += new RoutedEventHandler(OffMultiSelectAll_Unchecked);
            OffMultiSelectFront.Checked += new RoutedEventHandler(OffMultiSelect_Checked);
            OffMultiSelectFront.Unchecked += new RoutedEventHandler(OffMultiSelect_Unchecked);
            OffMultiSelectSide.Checked += new RoutedEventHandler(OffMultiSelect_Checked);
            OffMultiSelectSide.Unchecked += new RoutedEventHandler(OffMultiSelect_Unchecked);
            OffMultiSelectBack.Checked += new RoutedEventHandler(OffMultiSelect_Checked);
            OffMultiSelectBack.Unchecked += new RoutedEventHandler(OffMultiSelect_Unchecked);

            Text_CPUTemp1.PreviewKeyDown += new KeyEventHandler(TextBox_Color_PreviewKeyDown);
            Text_CPUTemp1.PreviewKeyUp += new KeyEventHandler(TextBox_Color_PreviewKeyUp);
            Text_CPUTemp1.TextChanged += new TextChangedEventHandler(TextBox_Color_TextChanged);
            Text_CPUTemp1.PreviewLostKeyboardFocus += new KeyboardFocusChangedEventHandler(TextBox_Color_PreviewLostKeyboardFocus);
            Text_CPUTemp1.GotFocus += new RoutedEventHandler(Text_Message_GotFocus);
            Text_CPUTemp1.LostFocus += new RoutedEventHandler(Text_Message_LostFocus);
            Text_CPUTemp1.SelectionChanged += new RoutedEventHandler(Text_Message_SelectionChanged);

            Text_CPUTemp2.PreviewKeyDown += new KeyEventHandler(TextBox_Color_PreviewKeyDown);
            Text_CPUTemp2.PreviewKeyUp += new KeyEventHandler(TextBox_Color_PreviewKeyUp);
            Text_CPUTemp2.TextChanged += new TextChangedEventHandler(TextBox_Color_TextChanged);
            Text_CPUTemp2.PreviewLostKeyboardFocus += new KeyboardFocusChangedEventHandler(TextBox_Color_PreviewLostKeyboardFocus);
            Text_CPUTemp2.GotFocus += new RoutedEventHandler(Text_Message_GotFocus);
            Text_CPUTemp2.LostFocus += new RoutedEventHandler(Text_Message_LostFocus);
            Text_CPUTemp2.SelectionChanged += new RoutedEventHandler(Text_Message_SelectionChanged);

            MultiColorAll.Checked += new RoutedEventHandler(MultiColorAll_Checked);
            MultiColorAll.Unchecked += new RoutedEventHandler(MultiColorAll_Unchecked);

            MultiColor0.MouseLeftButtonUp += new MouseButtonEventHandler(MultiColors_MouseLeftButtonUp);
            MultiColor1.MouseLeftButtonUp += new MouseButtonEventHandler(MultiColors_MouseLeftButtonUp);
            MultiColor2.MouseLeftButtonUp += new MouseButtonEventHandler(MultiColors_MouseLeftButtonUp);
            MultiColor3.MouseLeftButtonUp += new MouseButtonEventHandler(MultiColors_MouseLeftButtonUp);
            MultiColor4.MouseLeftButtonUp += new MouseButtonEventHandler(MultiColors_MouseLeftButtonUp);
            MultiColor5.MouseLeftButtonUp += new MouseButtonEventHandler(MultiColors_MouseLeftButtonUp);
            MultiColor6.MouseLeftButtonUp += new MouseButtonEventHandler(MultiColors_MouseLeftButtonUp);
            MultiColor7.MouseLeftButtonUp += new MouseButtonEventHandler(MultiColors_MouseLeftButtonUp);
            MultiColor8.MouseLeftButtonUp += new MouseButtonEventHandler(MultiColors_MouseLeftButtonUp);
            MultiColor9.MouseLeftButtonUp += new MouseButtonEventHandler(MultiColors_MouseLeftButtonUp);
            MultiColor10.MouseLeftButtonUp += new MouseButtonEventHandler(MultiColors_MouseLeftButtonUp);
            MultiColor11.MouseLeftButtonUp += new MouseButtonEventHandler(MultiColors_MouseLeftButtonUp);

            cmbDirection.SelectionChanged += new SelectionChangedEventHandler(ComboBox_SelectionChanged);

            tbxCycleNumber.PreviewKeyDown += new KeyEventHandler(tbxCycleNumber_PreviewKeyDown);
            tbxCycleNumber.TextChanged += new TextChangedEventHandler(tbxCycleNumber_TextChanged);
            tbxCycleNumber.PreviewLostKeyboardFocus += new KeyboardFocusChangedEventHandler(tbxCycleNumber_PreviewLostKeyboardFocus);

            CheckBox_Flip.Checked += new RoutedEventHandler(CheckBox_Flip_Checked);
            CheckBox_Flip.Unchecked += new RoutedEventHandler(CheckBox_Flip_Unchecked);

            Button_Apply.Click += new RoutedEventHandler(Button_Apply_Click);
            Button_Customize.Click += new RoutedEventHandler(Button_Customize_Click);
            PerKey_Button_Cancel.Click += new RoutedEventHandler(PerKey_Button_Cancel_Click);

            #endregion

            #region Profile Editor

            ComboBox_Profile.SelectionChanged += new SelectionChangedEventHandler(ComboBox_SelectionChanged);

            Button_ProfileEdit.Checked += new RoutedEventHandler(Button_ProfileEdit_Checked);
            Button_ProfileEdit.Unchecked += new RoutedEventHandler(Button_ProfileEdit_Unchecked);

            Text_ProfileEdit.PreviewKeyDown += new KeyEventHandler(TextBox_ProfileEdit_PreviewKeyDown);
            Text_ProfileEdit.PreviewMouseRightButtonUp += new MouseButtonEventHandler(TextBox_ProfileEdit_PreviewMouseRightButtonUp);
            Text_ProfileEdit.AddHandler(CommandManager.PreviewExecutedEvent, new ExecutedRoutedEventHandler(Text_ProfileEdit_PreviewExecuted_CtrlV));
            Text_ProfileEdit.GotFocus += new RoutedEventHandler(Text_ProfileEdit_GotFocus);
            Text_ProfileEdit.LostFocus += new RoutedEventHandler(Text_ProfileEdit_LostFocus);
            Text_ProfileEdit.SelectionChanged += new RoutedEventHandler(Text_ProfileEdit_SelectionChanged);

            #endregion

            #region PerKey

            RadioButton_PerKey_Advanced_Select.Checked += new RoutedEventHandler(RadioButton_PerKey_Advanced_Select_Checked);
            RadioButton_PerKey_Advanced_MagicBar.Checked += new RoutedEventHandler(RadioButton_PerKey_Advanced_Select_Checked);

            RadioButton_PerKey_Advanced_Circular.Checked += new RoutedEventHandler(RadioButton_PerKey_Advanced_WaveMode_Checked);
            RadioButton_PerKey_Advanced_Horizontal.Checked += new RoutedEventHandler(RadioButton_PerKey_Advanced_WaveMode_Checked);
            RadioButton_PerKey_Advanced_Vertical.Checked += new RoutedEventHandler(RadioButton_PerKey_Advanced_WaveMode_Checked);

            RadioButton_PerKey_Advanced_Outgoing.Checked += new RoutedEventHandler(RadioButton_PerKey_Advanced_WaveDirection_Checked);
            RadioButton_PerKey_Advanced_Inward.Checked += new RoutedEventHandler(RadioButton_PerKey_Advanced_WaveDirection_Checked);

            RadioButton_PerKey_Advanced_Center.Click += new RoutedEventHandler(RadioButton_PerKey_Advanced_Center_Click);

            RadioButton_PerKey_Basic_Slow.Checked += new RoutedEventHandler(RadioButton_PerKey_Basic_LightSpeed_Checked);
            RadioButton_PerKey_Basic_Medium.Checked += new RoutedEventHandler(RadioButton_PerKey_Basic_LightSpeed_Checked);
            RadioButton_PerKey_Basic_Fast.Checked += new RoutedEventHandler(RadioButton_PerKey_Basic_LightSpeed_Checked);

            RadioButton_PerKey_Basic_up.Checked += new RoutedEventHandler(RadioButton_PerKey_Basic_Direction_Checked);
            RadioButton_PerKey_Basic_down.Checked += new RoutedEventHandler(RadioButton_PerKey_Basic_Direction_Checked);
            RadioButton_PerKey_Basic_left.Checked += new RoutedEventHandler(RadioButton_PerKey_Basic_Direction_Checked);
            RadioButton_PerKey_Basic_right.Checked += new RoutedEventHandler(RadioButton_PerKey_Basic_Direction_Checked);

            RadioButton_Advanced_right.Checked += new RoutedEventHandler(RadioButton_PerKey_Basic_Direction_Checked);
            RadioButton_Advanced_left.Checked += new RoutedEventHandler(RadioButton_PerKey_Basic_Direction_Checked);
            RadioButton_Advanced_down.Checked += new RoutedEventHandler(RadioButton_PerKey_Basic_Direction_Checked);
            RadioButton_Advanced_up.Checked += new RoutedEventHandler(RadioButton_PerKey_Basic_Direction_Checked);

            RadioButton_Advanced_Clockwise.Checked += new RoutedEventHandler(RadioButton_Advanced_Direction_Checked);
            RadioButton_Advanced_Counterclockwise.Checked += new RoutedEventHandler(RadioButton_Advanced_Direction_Checked);
            RadioButton_Advanced_Clockboth.Checked += new RoutedEventHandler(RadioButton_Advanced_Direction_Checked);
            RadioButton_Advanced_TopToBottom.Checked += new RoutedEventHandler(RadioButton_Advanced_Direction_Checked);
            RadioButton_Advanced_BottomToTop.Checked += new RoutedEventHandler(RadioButton_Advanced_Direction_Checked);

            #endregion

            #region Masks and Pop Windows

            ProfileEditorMask.MouseLeftButtonUp += new MouseButtonEventHandler(ProfileEditorMask_MouseLeftButtonUp);

            AmbientLight.Checked += new RoutedEventHandler(AmbientLight_Checked);
            AmbientLight.Unchecked += new RoutedEventHandler(AmbientLight_Unchecked);

            Grid_PopWindow_ColorPalette_Customize.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(Grid_PopWindow_ColorPalette_Customize_PreviewMouseLeftButtonUp);
            Grid_PopWindow_ColorPalette_Customize.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Grid_PopWindow_ColorPalette_Customize_PreviewMouseLeftButtonDown);

            Customize_FavoriteColor0.MouseLeftButtonUp += new MouseButtonEventHandler(Customize_FavoriteColor_MouseLeftButtonUp);
            Customize_FavoriteColor1.MouseLeftButtonUp += new MouseButtonEventHandler(Customize_FavoriteColor_MouseLeftButtonUp);
            Customize_FavoriteColor2.MouseLeftButtonUp += new MouseButtonEventHandler(Customize_FavoriteColor_MouseLeftButtonUp);
            Customize_FavoriteColor3.MouseLeftButtonUp += new MouseButtonEventHandler(Customize_FavoriteColor_MouseLeftButtonUp);
            Customize_FavoriteColor4.MouseLeftButtonUp += new MouseButtonEventHandler(Customize_FavoriteColor_MouseLeftButtonUp);
            Customize_FavoriteColor5.MouseLeftButtonUp += new MouseButtonEventHandler(Customize_FavoriteColor_MouseLeftButtonUp);
            Customize_FavoriteColor6.MouseLeftButtonUp += new MouseButtonEventHandler(Customize_FavoriteColor_MouseLeftButtonUp);
            Customize_FavoriteColor7.MouseLeftButtonUp += new MouseButtonEventHandler(Customize_FavoriteColor_MouseLeftButtonUp);

            Grid_PopWindow_ColorPalette_PerKey.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(Grid_PopWindow_ColorPalette_PerKey_PreviewMouseLeftButtonUp);
            Grid_PopWindow_ColorPalette_PerKey.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Grid_PopWindow_ColorPalette_PerKey_PreviewMouseLeftButtonDown);

            ToggleButton_PerKey_ColorEnable.Checked += new RoutedEventHandler(ToggleButton_PerKey_ColorEnable_Checked);
            ToggleButton_PerKey_ColorEnable.Unchecked += new RoutedEventHandler(ToggleButton_PerKey_ColorEnable_UnChecked);

            RadioButton_PerKey_RecentColor1.Checked += new RoutedEventHandler(RadioButton_PerKey_RecentColor_Checked);
            RadioButton_PerKey_RecentColor2.Checked += new RoutedEventHandler(RadioButton_PerKey_RecentColor_Checked);
            RadioButton_PerKey_RecentColor3.Checked += new RoutedEventHandler(RadioButton_PerKey_RecentColor_Checked);
            RadioButton_PerKey_RecentColor4.Checked += new RoutedEventHandler(RadioButton_PerKey_RecentColor_Checked);
            RadioButton_PerKey_RecentColor5.Checked += new RoutedEventHandler(RadioButton_PerKey_RecentColor_Checked);
            RadioButton_PerKey_RecentColor6.Checked += new RoutedEventHandler(RadioButton_PerKey_RecentColor_Checked);
            RadioButton_PerKey_RecentColor7.Checked += new RoutedEventHandler(RadioButton_PerKey_RecentColor_Checked);
            RadioButton_PerKey_RecentColor8.Checked += new RoutedEventHandler(RadioButton_PerKey_RecentColor_Checked);
            RadioButton_PerKey_RecentColor9.Checked += new RoutedEventHandler(RadioButton_PerKey_RecentColor_Checked);
            RadioButton_PerKey_RecentColor10.Checked += new RoutedEventHandler(RadioButton_PerKey_RecentColor_Checked);
            RadioButton_PerKey_RecentColor11.Checked += new RoutedEventHandler(RadioButton_PerKey_RecentColor_Checked);
            RadioButton_PerKey_RecentColor12.Checked += new RoutedEventHandler(RadioButton_PerKey_RecentColor_Checked);
            RadioButton_PerKey_RecentColor13.Checked += new RoutedEventHandler(RadioButton_PerKey_RecentColor_Checked);
            RadioButton_PerKey_RecentColor14.Checked += new RoutedEventHandler(RadioButton_PerKey_RecentColor_Checked);
            RadioButton_PerKey_RecentColor15.Checked += new RoutedEventHandler(RadioButton_PerKey_RecentColor_Checked);

            Border_PopWindow_PerKey_SelectCenter.MouseLeftButtonDown += new MouseButtonEventHandler(Border_PopWindow_PerKey_SelectCenter_MouseLeftButtonDown);

            Border_PerKey_LayoutRoot_SelectCenter.MouseMove += new MouseEventHandler(PerKey_Image_Center_MouseMove);
            Border_PerKey_LayoutRoot_SelectCenter.MouseLeftButtonUp += new MouseButtonEventHandler(PerKey_Image_Center_LeftMousUp);
            Border_PerKey_LayoutRoot_SelectCenter.MouseLeave += new MouseEventHandler(PerKey_Image_Center_MouseLeave);

            Image_Center.MouseLeftButtonDown += new MouseButtonEventHandler(PerKey_Image_Center_LeftMouseDown);

            Thumb_CheckifLeavePage.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(ThumbTop_Move);
            Button_PerKey_PopMessage_IsSaveValue_Cancel.Click += new RoutedEventHandler(Button_PerKey_PopMessage_IsSaveValue_Cancel_Click);
            bt_G_Key_MessButton_PerKey_PopMessage_IsSaveValue_Discardage_Yes.Click += new RoutedEventHandler(Button_PerKey_PopMessage_IsSaveValue_Discard_Click);

            Thumb_CheckifLeaveAllSync.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(ThumbTop_Move);
            Button_PerKey_PopMessage_IfLeaveAllSync_No.Click += new RoutedEventHandler(Button_PerKey_PopMessage_IfLeaveAllSync_No_Click);
            Button_PerKey_PopMessage_IfLeaveAllSync_Yes.Click += new RoutedEventHandler(Button_PerKey_PopMessage_IfLeaveAllSync_Yes_Click);

            #endregion
        }

        #endregion
    }
}
