/*
 * Declares the WPF elements of the UC_MEG_HMI user control as eagerly created fields and
 * subscribes their events in InitializeComponent. The fields fall into groups: the top toolbar,
 * the four main-function selectors, the LCD preview, the settings panel for each function, several
 * pop-up windows and three editor panels. Field initializers run before any constructor body, so
 * every control already exists when InitializeComponent attaches handlers. Many controls of one
 * kind share a single handler, so those handlers must use the sender to tell the controls apart.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Gaming_Gear
{
    #region UC_MEG_HMI
    public partial class UC_MEG_HMI : UserControl
    {
        #region Grid_Main / Grid_Area1
        /// <summary>
        /// Every field here is created by its initializer when the object is built, so
        /// InitializeComponent and the handlers can use them without null checks. Canvas_PopContent
        /// gets no event subscription in InitializeComponent.
        /// </summary>
        internal Canvas Canvas_PopContent = new Canvas();
        internal Grid Grid_Main = new Grid();
        internal Grid Grid_Area1 = new Grid();
        internal Button Button_Close = new Button();
        internal Button Button_AppShortcut = new Button();
        internal Button Button_Brightness = new Button();
        internal Grid Grid_Slider_Brightness = new Grid();
        /// <summary>
        /// Slider_Brightness gets no handler in InitializeComponent; a brightness edit ends through
        /// Button_Brightness_OK or Button_Brightness_Cancel, whose Click events are wired there.
        /// </summary>
        internal UC_Slider_Style_MEG_HMI Slider_Brightness = new UC_Slider_Style_MEG_HMI();
        internal Button Button_Brightness_Cancel = new Button();
        internal Button Button_Brightness_OK = new Button();
        /// <summary>
        /// Both Checked and Unchecked are wired for each of these two toggles, so every state
        /// change reaches exactly one of a pair of handlers.
        /// </summary>
        internal ToggleButton ToggleButton_S3Display = new ToggleButton();
        internal ToggleButton ToggleButton_LCD = new ToggleButton();
        internal Button Button_Language = new Button();
        #endregion

        #region Grid_Area2
        internal Grid Grid_Area2 = new Grid();
        internal WrapPanel WrapPanel_MainFunction = new WrapPanel();
        /// <summary>
        /// These four RadioButtons all feed RadioButton_Mainfunction_Checked, which must use the
        /// sender to pick the function. Only Checked is subscribed, so a button losing its check
        /// triggers no handler.
        /// </summary>
        internal RadioButton RadioButton_HardwareMonitor = new RadioButton();
        internal RadioButton RadioButton_GifImage = new RadioButton();
        internal RadioButton RadioButton_Clock = new RadioButton();
        internal RadioButton RadioButton_Weather = new RadioButton();
        #endregion

        #region Grid_Area3 Preview
        internal Grid Grid_Area3 = new Grid();
        internal Grid Grid_HMI_Preview = new Grid();
        /// <summary>
        /// Image_HMI, Canvas_CGIFParseV, LCD_previewV, bg and the HardwareMonitor_* images make up
        /// the preview area; none of them gets an event subscription in InitializeComponent.
        /// </summary>
        internal Image Image_HMI = new Image();
        internal Canvas Canvas_CGIFParseV = new Canvas();
        internal Image LCD_previewV = new Image();
        internal Image bg = new Image();
        internal Rectangle HardwareMonitor_Rect = new Rectangle();
        internal Image HardwareMonitor_title = new Image();
        internal Image HardwareMonitor_1 = new Image();
        internal Image HardwareMonitor_point = new Image();
        internal Image HardwareMonitor_2 = new Image();
        internal Image HardwareMonitor_3 = new Image();
        internal Image HardwareMonitor_4 = new Image();
        internal Image HardwareMonitor_unit = new Image();
        /// <summary>
        /// LCD_Video is the only preview element with handlers: MediaEnded goes to
        /// Me_VideoPlayer_MediaEnded and the element's own Unloaded goes to
        /// Me_VideoPlayer_Unloaded, separate from the control-level Unloaded.
        /// </summary>
        internal MediaElement LCD_Video = new MediaElement();
        internal TextBlock TextBlock_LCD_Preview = new TextBlock();
        #endregion

        #region Hardware Monitor
        internal Grid Grid_HardwareMonitor = new Grid();
        internal Grid Grid_HardwareMonitor_Display = new Grid();
        internal TextBlock TextBlock_HardwareMonitor_Display = new TextBlock();
        /// <summary>
        /// The select-all box has its own Checked and Unchecked handlers, apart from the shared
        /// pair used by the per-item boxes in this first set.
        /// </summary>
        internal CheckBox CheckBox_HardwareMonitor_SelectAll = new CheckBox();
        internal Border Border_HardwareMonitor_CPU = new Border();
        internal TextBlock TextBlock_HardwareMonitor_CPU = new TextBlock();
        /// <summary>
        /// Eleven item boxes in this first set are looped in InitializeComponent onto
        /// HWMonitor_Performance_Checked and HWMonitor_Performance_UnChecked. Five are CPU, four
        /// are GPU and two are the WrapPanel_-prefixed boxes below.
        /// </summary>
        internal CheckBox CheckBox_HardwareMonitor_CPU_Frequency = new CheckBox();
        internal CheckBox CheckBox_HardwareMonitor_CPU_CPUFan = new CheckBox();
        internal CheckBox CheckBox_HardwareMonitor_CPU_Temperature = new CheckBox();
        internal CheckBox CheckBox_HardwareMonitor_CPU_PumpFan1 = new CheckBox();
        internal CheckBox CheckBox_HardwareMonitor_CPU_Usage = new CheckBox();
        internal Border Border_HardwareMonitor_GPU = new Border();
        internal TextBlock TextBlock_HardwareMonitor_GPU = new TextBlock();
        internal CheckBox CheckBox_HardwareMonitor_GPU_Clock = new CheckBox();
        internal CheckBox CheckBox_HardwareMonitor_GPU_Temerature = new CheckBox();
        internal CheckBox CheckBox_HardwareMonitor_GPU_Usage = new CheckBox();
        internal CheckBox CheckBox_HardwareMonitor_GPU_GPUFan = new CheckBox();
        internal Border Border_HardwareMonitor_More = new Border();
        internal TextBlock TextBlock_HardwareMonitor_More = new TextBlock();
        /// <summary>
        /// Although these two names begin with WrapPanel_, both fields are CheckBox instances and
        /// sit in the same handler list as the CPU and GPU boxes.
        /// </summary>
        internal CheckBox WrapPanel_HardwareMonitor_More_SystemMemoryFrequency = new CheckBox();
        internal CheckBox WrapPanel_HardwareMonitor_More_FPS = new CheckBox();

        /// <summary>
        /// The _new set duplicates the hardware monitor selection with its own select-all box and
        /// its own handler pair, HWMonitor_Performance_new_Checked and
        /// HWMonitor_Performance_new_UnChecked. It holds 18 item boxes: six CPU, one MOS, five GPU
        /// and six in the More group.
        /// </summary>
        internal Grid Grid_HardwareMonitor_Display_new = new Grid();
        internal TextBlock TextBlock_HardwareMonitor_Display_new = new TextBlock();
        internal TextBlock TextBlock_HardwareMonitor_Multi_info_new = new TextBlock();
        /// <summary>
        /// ToggleButton_Multi_info has both Checked and Unchecked wired, so each state change
        /// reaches one of its two handlers.
        /// </summary>
        internal ToggleButton ToggleButton_Multi_info = new ToggleButton();
        internal CheckBox CheckBox_HardwareMonitor_SelectAll_new = new CheckBox();
        internal Border Border_HardwareMonitor_CPU_new = new Border();
        internal TextBlock TextBlock_HardwareMonitor_CPU_new = new TextBlock();
        internal CheckBox CheckBox_HardwareMonitor_CPU_Frequency_new = new CheckBox();
        internal CheckBox CheckBox_HardwareMonitor_CPU_Usage_new = new CheckBox();
        internal CheckBox CheckBox_HardwareMonitor_CPU_Temperature_new = new CheckBox();
        internal CheckBox CheckBox_HardwareMonitor_CPU_CPUFan_new = new CheckBox();
        internal CheckBox CheckBox_HardwareMonitor_CPU_CPUFanP_new = new CheckBox();
        internal CheckBox CheckBox_HardwareMonitor_CPU_PumpFan1_new = new CheckBox();
        /// <summary>
        /// This WrapPanel_-prefixed field is a CheckBox and joins the _new item list between the
        /// CPU and GPU entries.
        /// </summary>
        internal CheckBox WrapPanel_HardwareMonitor_MOS_Temerature_new = new CheckBox();
        internal Border Border_HardwareMonitor_GPU_new = new Border();
        internal TextBlock TextBlock_HardwareMonitor_GPU_new = new TextBlock();
        internal CheckBox CheckBox_HardwareMonitor_GPU_Clock_new = new CheckBox();
        internal CheckBox CheckBox_HardwareMonitor_GPU_Temerature_new = new CheckBox();
        internal CheckBox CheckBox_HardwareMonitor_GPU_Usage_new = new CheckBox();
        internal CheckBox CheckBox_HardwareMonitor_GPU_GPUFan_new = new CheckBox();
        internal CheckBox CheckBox_HardwareMonitor_GPU_GPUFanP_new = new CheckBox();
        internal Border Border_HardwareMonitor_More_new = new Border();
        internal TextBlock TextBlock_HardwareMonitor_More_new = new TextBlock();
        internal CheckBox WrapPanel_HardwareMonitor_More_SystemMemoryFrequency_new = new CheckBox();
        internal CheckBox WrapPanel_HardwareMonitor_More_FPS_new = new CheckBox();
        internal CheckBox WrapPanel_HardwareMonitor_SystemFan_new = new CheckBox();
        internal CheckBox WrapPanel_HardwareMonitor_SystemFanP_new = new CheckBox();
        internal CheckBox WrapPanel_HardwareMonitor_Upload_new = new CheckBox();
        internal CheckBox WrapPanel_HardwareMonitor_Download_new = new CheckBox();

        internal Grid Grid_HardwareMonitor_Design = new Grid();
        internal TextBlock TextBlock_HardwareMonitor_Design = new TextBlock();
        internal Border Borde_HWCustomize = new Border();
        /// <summary>
        /// V1 to V4 share RadioButton_HardwareMonitorV_Checked. Only V4 also has MouseEnter and
        /// MouseLeave handlers; Button_HWCustomize has the same hover pair plus Click.
        /// </summary>
        internal RadioButton RadioButton_HardwareMonitorV1 = new RadioButton();
        internal RadioButton RadioButton_HardwareMonitorV2 = new RadioButton();
        internal RadioButton RadioButton_HardwareMonitorV3 = new RadioButton();
        internal RadioButton RadioButton_HardwareMonitorV4 = new RadioButton();
        /// <summary>
        /// HardwareMonitor_RectV gets no event subscription in InitializeComponent.
        /// </summary>
        internal Image HardwareMonitor_RectV = new Image();
        internal Button Button_HWCustomize = new Button();
        #endregion

        #region Gif Image
        internal Grid Grid_GifImg = new Grid();
        internal TextBlock TextBlock_GifImg_Display = new TextBlock();
        internal TextBlock TextBlock_GifImg_FormatV = new TextBlock();
        internal Border Border_GifImg_Style = new Border();
        /// <summary>
        /// WrapPanelImgV, like every element in the Gif Image group, gets no handler in
        /// InitializeComponent.
        /// </summary>
        internal WrapPanel WrapPanelImgV = new WrapPanel();
        #endregion

        #region System Clock
        internal Grid Grid_SystemClock = new Grid();
        internal TextBlock TextBlock_ChooseClockStyle = new TextBlock();
        internal Border Border_SystemClock_Style = new Border();
        internal WrapPanel WrapPanel_SystemClock_RadioButtons = new WrapPanel();
        /// <summary>
        /// ClockV1 to ClockV10 are wired in one loop to RadioButton_ClockV_Checked, so adding an
        /// eleventh style means declaring the field and adding it to that array.
        /// </summary>
        internal RadioButton RadioButton_ClockV1 = new RadioButton();
        internal RadioButton RadioButton_ClockV2 = new RadioButton();
        internal RadioButton RadioButton_ClockV3 = new RadioButton();
        internal RadioButton RadioButton_ClockV4 = new RadioButton();
        internal RadioButton RadioButton_ClockV5 = new RadioButton();
        internal RadioButton RadioButton_ClockV6 = new RadioButton();
        internal RadioButton RadioButton_ClockV7 = new RadioButton();
        internal RadioButton RadioButton_ClockV8 = new RadioButton();
        internal RadioButton RadioButton_ClockV9 = new RadioButton();
        internal RadioButton RadioButton_ClockV10 = new RadioButton();
        #endregion

        #region Weather
        internal Grid Grid_Weather = new Grid();
        internal TextBlock TextBlock_LiveWeather = new TextBlock();
        /// <summary>
        /// ToggleButton_Weather has separate Checked and Unchecked handlers. The Grid_WeatherOn and
        /// Grid_WeatherOff groups below get no subscriptions of their own.
        /// </summary>
        internal ToggleButton ToggleButton_Weather = new ToggleButton();
        internal Grid Grid_WeatherOn = new Grid();
        internal TextBlock TextBlock_Weather_Location = new TextBlock();
        internal Image Image_Weather_Location = new Image();
        internal TextBlock LCD_Weather_WeatherOn_Info1 = new TextBlock();
        internal TextBlock LCD_Weather_WeatherOn_Info2 = new TextBlock();
        internal TextBlock LCD_Weather_LastUpdateTime = new TextBlock();
        internal TextBlock LCD_Weather_WeatherOn_Info4 = new TextBlock();
        internal TextBlock LCD_Weather_WeatherOn_Info5 = new TextBlock();
        internal TextBlock LCD_Weather_WeatherOn_UV_Index = new TextBlock();
        internal Grid Grid_WeatherOff = new Grid();
        internal TextBlock LCD_Weather_WeatherOff_Provide = new TextBlock();
        internal TextBlock LCD_Weather_WeatherOff_Info = new TextBlock();
        /// <summary>
        /// Button_Apply is wired to Button_Apply_Click. Canvas_Direction and Canvas_HWCustomize get
        /// no handlers and are left out of the pop-window Thumb loop.
        /// </summary>
        internal Button Button_Apply = new Button();
        internal Canvas Canvas_Direction = new Canvas();
        internal Canvas Canvas_HWCustomize = new Canvas();
        #endregion

        #region Language Alarm
        /// <summary>
        /// The four Canvas_POPWindow_* canvases, Canvas_AddGame_Main, Canvas_AddFeature_Main,
        /// Canvas_IfGotoGamingMode and Canvas_Loading make up nine pop-window canvases.
        /// InitializeComponent appends a fresh Thumb to each and routes its
        /// PreviewMouseLeftButtonDown to ThumbTop_Move.
        /// </summary>
        internal Canvas Canvas_POPWindow_LanguageAlarm = new Canvas();
        internal Border Border_LanguageAlarm_Setting = new Border();
        internal TextBlock sMEG_HMI_Language = new TextBlock();
        internal TextBlock sMEG_HMI_ConfirmTheNetwork = new TextBlock();
        /// <summary>
        /// cmbLanguageFamily reports each selection change to CmbLanguageFamily_SelectionChanged.
        /// The three buttons below each have their own Click handler.
        /// </summary>
        internal ComboBox cmbLanguageFamily = new ComboBox();
        internal Button Button_Language_Cancel = new Button();
        internal Button Button_Language_Update = new Button();
        internal Button Button_Reconnect = new Button();
        #endregion

        #region Edit Check Alarm
        internal Canvas Canvas_POPWindow_EditCheckAlarm = new Canvas();
        internal Border Border_EditCheckAlarm_Setting = new Border();
        /// <summary>
        /// These two buttons go to Button_EditCheckAlarm_Cancel_Click and
        /// Button_EditCheckAlarm_Yes_Click; the field names omit "Alarm".
        /// </summary>
        internal Button Button_EditCheck_Cancel = new Button();
        internal Button Button_EditCheck_Yes = new Button();
        #endregion

        #region Weather Alarm
        internal Canvas Canvas_POPWindow_WeatherAlarm = new Canvas();
        internal Border Border_WeatherAlarm_Setting = new Border();
        internal TextBlock Weather_Privacy = new TextBlock();
        internal TextBlock Weather_ConfirmTheNetwork = new TextBlock();
        /// <summary>
        /// Despite their generic names, Button_Cancel and Button_Yes are wired only to the weather
        /// alarm handlers.
        /// </summary>
        internal Button Button_Cancel = new Button();
        internal Button Button_Yes = new Button();
        internal Button Button_Weather_Reconnect = new Button();
        #endregion

        #region Shortcut Setting
        internal Canvas Canvas_POPWindow_Shortcut_Setting = new Canvas();
        internal Border Border_Shortcut_Setting = new Border();
        internal ScrollViewer Shortcut_ScrollViewer = new ScrollViewer();
        /// <summary>
        /// Shortcut row 0 has only an icon and a path text, with no buttons. Rows 1 to 11 each have
        /// four buttons, and each kind is looped onto one shared handler, so
        /// Button_AddtoGameMode_Click and the others must work out the row from the sender.
        /// </summary>
        internal Border P1_text = new Border();
        internal Image Image_Icon_SelectFile0 = new Image();
        internal TextBlock TextBlock_FilePath0 = new TextBlock();

        internal Image Image_Icon_SelectFile1 = new Image();
        internal TextBlock TextBlock_FilePath1 = new TextBlock();
        internal Button Button_AddtoGameMode1 = new Button();
        internal Button Button_GotoGameModePath1 = new Button();
        internal Button Button_SelectFile1 = new Button();
        internal Button Button_DeletePath1 = new Button();

        internal Image Image_Icon_SelectFile2 = new Image();
        internal TextBlock TextBlock_FilePath2 = new TextBlock();
        internal Button Button_AddtoGameMode2 = new Button();
        internal Button Button_GotoGameModePath2 = new Button();
        internal Button Button_SelectFile2 = new Button();
        internal Button Button_DeletePath2 = new Button();

        internal Image Image_Icon_SelectFile3 = new Image();
        internal TextBlock TextBlock_FilePath3 = new TextBlock();
        internal Button Button_AddtoGameMode3 = new Button();
        internal Button Button_GotoGameModePath3 = new Button();
        internal Button Button_SelectFile3 = new Button();
        internal Button Button_DeletePath3 = new Button();

        internal Image Image_Icon_SelectFile4 = new Image();
        internal TextBlock TextBlock_FilePath4 = new TextBlock();
        internal Button Button_AddtoGameMode4 = new Button();
        internal Button Button_GotoGameModePath4 = new Button();
        internal Button Button_SelectFile4 = new Button();
        internal Button Button_DeletePath4 = new Button();

        internal Image Image_Icon_SelectFile5 = new Image();
        internal TextBlock TextBlock_FilePath5 = new TextBlock();
        internal Button Button_AddtoGameMode5 = new Button();
        internal Button Button_GotoGameModePath5 = new Button();
        internal Button Button_SelectFile5 = new Button();
        internal Button Button_DeletePath5 = new Button();

        internal Border P2_text = new Border();

        /// <summary>
        /// Only rows 6 to 11 have a Shortcut_SelectFile Border of their own; rows 1 to 5 do not.
        /// </summary>
        internal Border Shortcut_SelectFile6 = new Border();
        internal Image Image_Icon_SelectFile6 = new Image();
        internal TextBlock TextBlock_FilePath6 = new TextBlock();
        internal Button Button_AddtoGameMode6 = new Button();
        internal Button Button_GotoGameModePath6 = new Button();
        internal Button Button_SelectFile6 = new Button();
        internal Button Button_DeletePath6 = new Button();

        internal Border Shortcut_SelectFile7 = new Border();
        internal Image Image_Icon_SelectFile7 = new Image();
        internal TextBlock TextBlock_FilePath7 = new TextBlock();
        internal Button Button_AddtoGameMode7 = new Button();
        internal Button Button_GotoGameModePath7 = new Button();
        internal Button Button_SelectFile7 = new Button();
        internal Button Button_DeletePath7 = new Button();

        internal Border Shortcut_SelectFile8 = new Border();
        internal Image Image_Icon_SelectFile8 = new Image();
        internal TextBlock TextBlock_FilePath8 = new TextBlock();
        internal Button Button_AddtoGameMode8 = new Button();
        internal Button Button_GotoGameModePath8 = new Button();
        internal Button Button_SelectFile8 = new Button();
        internal Button Button_DeletePath8 = new Button();

        internal Border Shortcut_SelectFile9 = new Border();
        internal Image Image_Icon_SelectFile9 = new Image();
        internal TextBlock TextBlock_FilePath9 = new TextBlock();
        internal Button Button_AddtoGameMode9 = new Button();
        internal Button Button_GotoGameModePath9 = new Button();
        internal Button Button_SelectFile9 = new Button();
        internal Button Button_DeletePath9 = new Button();

        internal Border Shortcut_SelectFile10 = new Border();
        internal Image Image_Icon_SelectFile10 = new Image();
        internal TextBlock TextBlock_FilePath10 = new TextBlock();
        internal Button Button_AddtoGameMode10 = new Button();
        internal Button Button_GotoGameModePath10 = new Button();
        internal Button Button_SelectFile10 = new Button();
        internal Button Button_DeletePath10 = new Button();

        internal Border Shortcut_SelectFile11 = new Border();
        internal Image Image_Icon_SelectFile11 = new Image();
        internal TextBlock TextBlock_FilePath11 = new TextBlock();
        internal Button Button_AddtoGameMode11 = new Button();
        internal Button Button_GotoGameModePath11 = new Button();
        internal Button Button_SelectFile11 = new Button();
        internal Button Button_DeletePath11 = new Button();

        /// <summary>
        /// CheckBox_Shortcut_MainPage has separate Checked and Unchecked handlers. Mouse-up on
        /// Border_Shortcut_Setting, not on this box, goes to Grid_Shortcut_MouseLeftButtonUp.
        /// </summary>
        internal CheckBox CheckBox_Shortcut_MainPage = new CheckBox();
        internal Button Button_Shortcut_Cancel = new Button();
        internal Button Button_Shortcut_Save = new Button();
        /// <summary>
        /// gridShortcutAdd gets no handler, while Button_AddFeature and Button_AddApp are wired to
        /// their own Click handlers.
        /// </summary>
        internal Grid gridShortcutAdd = new Grid();
        internal Button Button_AddFeature = new Button();
        internal Button Button_AddApp = new Button();
        #endregion

        #region Add Game / Add Feature
        internal Canvas Canvas_AddGame_Main = new Canvas();
        internal Border Border_AddGame_Main = new Border();
        internal Button Button_AddGame_Cancel = new Button();
        internal Button Button_AddGame_Other = new Button();
        /// <summary>
        /// WrapPanel_AddGame_AllGames gets no handler in InitializeComponent. The Cancel, Other,
        /// Rescan and OK buttons around it each have one.
        /// </summary>
        internal WrapPanel WrapPanel_AddGame_AllGames = new WrapPanel();
        internal Button Button_AddGame_Rescan = new Button();
        internal Button Button_AddGame_OK = new Button();

        internal Canvas Canvas_AddFeature_Main = new Canvas();
        internal Border Border_AddFeature_Main = new Border();
        internal Button Button_AddFeature_Cancel = new Button();
        /// <summary>
        /// The Add Feature pop-up has only Cancel and OK handlers; WrapPanel_AddFeature_AllFeature
        /// itself is not subscribed.
        /// </summary>
        internal WrapPanel WrapPanel_AddFeature_AllFeature = new WrapPanel();
        internal Button Button_AddFeature_OK = new Button();

        internal Canvas Canvas_IfGotoGamingMode = new Canvas();
        internal TextBlock TextGamingModeQA = new TextBlock();
        /// <summary>
        /// These Yes and No buttons route to Addgamemode_Message_Yes_Click and
        /// Addgamemode_Message_No_Click, the handlers for the question shown in
        /// Canvas_IfGotoGamingMode.
        /// </summary>
        internal Button Button_Message_No = new Button();
        internal Button Button_Message_Yes = new Button();
        #endregion

        #region Editors
        internal Grid gridEditImage = new Grid();
        /// <summary>
        /// The three editor panels and their hosting grids get no event subscriptions in
        /// InitializeComponent.
        /// </summary>
        internal UC_Panel_ImageEditor ImageEditor = new UC_Panel_ImageEditor();
        internal Grid gridEditVideo = new Grid();
        internal UC_Panel_VideoEditor VideoEditor = new UC_Panel_VideoEditor();
        internal Grid gridEditPCM = new Grid();
        internal UC_Panel_AlarmEditor AlarmEditor = new UC_Panel_AlarmEditor();
        #endregion

        #region Image Download Tip / Loading
        internal Canvas Canvas_POPWindow_ImageDownloadTip = new Canvas();
        internal TextBlock MEG_HMI_StartConfirmTheNetwork = new TextBlock();
        internal Grid Grid_bt_network = new Grid();
        /// <summary>
        /// bt_G_Key_Message_No reuses Button_Close_Click, the same handler as the toolbar close
        /// button. bt_Image_Rescan reuses bt_G_Key_Message_Yes_Click, so Rescan and Yes run the
        /// same code.
        /// </summary>
        internal Button bt_G_Key_Message_No = new Button();
        internal Button bt_G_Key_Message_Yes = new Button();
        internal Grid Grid_bt_image = new Grid();
        internal Button bt_Image_Rescan = new Button();

        internal Canvas Canvas_Loading = new Canvas();
        internal Image LCD_Loading = new Image();
        internal Border Border_Caret = new Border();
        /// <summary>
        /// CaretStoryBoard is created without a Storyboard, and neither it nor Border_Caret is
        /// touched by InitializeComponent.
        /// </summary>
        internal BeginStoryboard CaretStoryBoard = new BeginStoryboard();
        #endregion

        /// <summary>
        /// Only subscribes handlers with += and appends the drag Thumbs; it builds no layout.
        /// Running it twice would attach every handler twice, so each event would fire its handler
        /// twice, and would add a second Thumb to each of the nine pop-window canvases. The
        /// control-level Loaded and Unloaded are subscribed first.
        /// </summary>
        private void InitializeComponent()
        {
            #region UserControl
            Loaded += UserControl_Loaded;
            Unloaded += UserControl_Unloaded;
            #endregion

            #region Grid_Area1
            Button_Close.Click += Button_Close_Click;
            Button_AppShortcut.Click += Button_AppShortcut_Click;
            Button_Brightness.Click += Button_Brightness_Click;
            Button_Brightness_Cancel.Click += Button_Brightness_Cancel_Click;
            Button_Brightness_OK.Click += Button_Brightness_OK_Click;
            ToggleButton_S3Display.Checked += ToggleButton_S3Display_Checked;
            ToggleButton_S3Display.Unchecked += ToggleButton_S3Display_Unchecked;
            ToggleButton_LCD.Checked += ToggleButton_LCD_Checked;
            ToggleButton_LCD.Unchecked += ToggleButton_LCD_Unchecked;
            Button_Language.Click += Button_Language_Click;
            #endregion

            #region Grid_Area2
            RadioButton_HardwareMonitor.Checked += RadioButton_Mainfunction_Checked;
            RadioButton_GifImage.Checked += RadioButton_Mainfunction_Checked;
            RadioButton_Clock.Checked += RadioButton_Mainfunction_Checked;
            RadioButton_Weather.Checked += RadioButton_Mainfunction_Checked;
            #endregion

            #region Preview
            LCD_Video.MediaEnded += Me_VideoPlayer_MediaEnded;
            LCD_Video.Unloaded += Me_VideoPlayer_Unloaded;
            #endregion

            #region Hardware Monitor
            CheckBox_HardwareMonitor_SelectAll.Checked += CheckBox_HardwareMonitor_SelectAll_Checked;
            CheckBox_HardwareMonitor_SelectAll.Unchecked += CheckBox_HardwareMonitor_SelectAll_Unchecked;
            foreach (CheckBox checkBox in new[]
            {
                CheckBox_HardwareMonitor_CPU_Frequency,
                CheckBox_HardwareMonitor_CPU_CPUFan,
                CheckBox_HardwareMonitor_CPU_Temperature,
                CheckBox_HardwareMonitor_CPU_PumpFan1,
                CheckBox_HardwareMonitor_CPU_Usage,
                CheckBox_HardwareMonitor_GPU_Clock,
                CheckBox_HardwareMonitor_GPU_Temerature,
                CheckBox_HardwareMonitor_GPU_Usage,
                CheckBox_HardwareMonitor_GPU_GPUFan,
                WrapPanel_HardwareMonitor_More_SystemMemoryFrequency,
                WrapPanel_HardwareMonitor_More_FPS
            })
            {
                checkBox.Checked += HWMonitor_Performance_Checked;
                checkBox.Unchecked += HWMonitor_Performance_UnChecked;
            }

            ToggleButton_Multi_info.Checked += ToggleButton_Multi_info_Checked;
            ToggleButton_Multi_info.Unchecked += ToggleButton_Multi_info_Unchecked;
            CheckBox_HardwareMonitor_SelectAll_new.Checked += CheckBox_HardwareMonitor_SelectAll_new_Checked;
            CheckBox_HardwareMonitor_SelectAll_new.Unchecked += CheckBox_HardwareMonitor_SelectAll_new_Unchecked;
            foreach (CheckBox checkBox in new[]
            {
                CheckBox_HardwareMonitor_CPU_Frequency_new,
                CheckBox_HardwareMonitor_CPU_Usage_new,
                CheckBox_HardwareMonitor_CPU_Temperature_new,
                CheckBox_HardwareMonitor_CPU_CPUFan_new,
                CheckBox_HardwareMonitor_CPU_CPUFanP_new,
                CheckBox_HardwareMonitor_CPU_PumpFan1_new,
                WrapPanel_HardwareMonitor_MOS_Temerature_new,
                CheckBox_HardwareMonitor_GPU_Clock_new,
                CheckBox_HardwareMonitor_GPU_Temerature_new,
                CheckBox_HardwareMonitor_GPU_Usage_new,
                CheckBox_HardwareMonitor_GPU_GPUFan_new,
                CheckBox_HardwareMonitor_GPU_GPUFanP_new,
                WrapPanel_HardwareMonitor_More_SystemMemoryFrequency_new,
                WrapPanel_HardwareMonitor_More_FPS_new,
                WrapPanel_HardwareMonitor_SystemFan_new,
                WrapPanel_HardwareMonitor_SystemFanP_new,
                WrapPanel_HardwareMonitor_Upload_new,
                WrapPanel_HardwareMonitor_Download_new
            })
            {
                checkBox.Checked += HWMonitor_Performance_new_Checked;
                checkBox.Unchecked += HWMonitor_Performance_new_UnChecked;
            }

            RadioButton_HardwareMonitorV1.Checked += RadioButton_HardwareMonitorV_Checked;
            RadioButton_HardwareMonitorV2.Checked += RadioButton_HardwareMonitorV_Checked;
            RadioButton_HardwareMonitorV3.Checked += RadioButton_HardwareMonitorV_Checked;
            RadioButton_HardwareMonitorV4.Checked += RadioButton_HardwareMonitorV_Checked;
            RadioButton_HardwareMonitorV4.MouseLeave += RadioButton_HardwareMonitorV4_MouseLeave;
            RadioButton_HardwareMonitorV4.MouseEnter += RadioButton_HardwareMonitorV4_MouseEnter;
            Button_HWCustomize.Click += Button_HWCustomize_Click;
            Button_HWCustomize.MouseEnter += Button_HWCustomize_MouseEnter;
            Button_HWCustomize.MouseLeave += Button_HWCustomize_MouseLeave;
            #endregion

            #region System Clock
            foreach (RadioButton radioButton in new[]
            {
                RadioButton_ClockV1,
                RadioButton_ClockV2,
                RadioButton_ClockV3,
                RadioButton_ClockV4,
                RadioButton_ClockV5,
                RadioButton_ClockV6,
                RadioButton_ClockV7,
                RadioButton_ClockV8,
                RadioButton_ClockV9,
                RadioButton_ClockV10
            })
            {
                radioButton.Checked += RadioButton_ClockV_Checked;
            }
            #endregion

            #region Weather
            ToggleButton_Weather.Checked += ToggleButton_Weather_Checked;
            ToggleButton_Weather.Unchecked += ToggleButton_Weather_Unchecked;
            Button_Apply.Click += Button_Apply_Click;
            #endregion

            #region Pop windows drag thumbs
            foreach (Canvas popWindow in new[]
            {
                Canvas_POPWindow_LanguageAlarm,
                Canvas_POPWindow_EditCheckAlarm,
                Canvas_POPWindow_WeatherAlarm,
                Canvas_POPWindow_Shortcut_Setting,
                Canvas_AddGame_Main,
                Canvas_AddFeature_Main,
                Canvas_IfGotoGamingMode,
                Canvas_POPWindow_ImageDownloadTip,
                Canvas_Loading
            })
            {
                Thumb thumbTop = new Thumb();
                thumbTop.PreviewMouseLeftButtonDown += ThumbTop_Move;
                popWindow.Children.Add(thumbTop);
            }
            #endregion

            #region Language Alarm
            cmbLanguageFamily.SelectionChanged += CmbLanguageFamily_SelectionChanged;
            Button_Language_Cancel.Click += Button_Language_Cancel_Click;
            Button_Language_Update.Click += Button_Language_Update_Click;
            Button_Reconnect.Click += Button_Reconnect_Click;
            #endregion

            #region Edit Check Alarm
            Button_EditCheck_Cancel.Click += Button_EditCheckAlarm_Cancel_Click;
            Button_EditCheck_Yes.Click += Button_EditCheckAlarm_Yes_Click;
            #endregion

            #region Weather Alarm
            Button_Cancel.Click += Button_WeatherAlarm_Cancel_Click;
            Button_Yes.Click += Button_WeatherAlarm_Yes_Click;
            Button_Weather_Reconnect.Click += Button_Weather_Reconnect_Click;
            #endregion

            #region Shortcut Setting
            Border_Shortcut_Setting.MouseLeftButtonUp += Grid_Shortcut_MouseLeftButtonUp;
            foreach (Button button in new[]
            {
                Button_AddtoGameMode1, Button_AddtoGameMode2, Button_AddtoGameMode3, Button_AddtoGameMode4,
                Button_AddtoGameMode5, Button_AddtoGameMode6, Button_AddtoGameMode7, Button_AddtoGameMode8,
                Button_AddtoGameMode9, Button_AddtoGameMode10, Button_AddtoGameMode11
            })
            {
                button.Click += Button_AddtoGameMode_Click;
            }
            foreach (Button button in new[]
            {
                Button_GotoGameModePath1, Button_GotoGameModePath2, Button_GotoGameModePath3, Button_GotoGameModePath4,
                Button_GotoGameModePath5, Button_GotoGameModePath6, Button_GotoGameModePath7, Button_GotoGameModePath8,
                Button_GotoGameModePath9, Button_GotoGameModePath10, Button_GotoGameModePath11
            })
            {
                button.Click += Button_GotoGameMode_Click;
            }
            foreach (Button button in new[]
            {
                Button_SelectFile1, Button_SelectFile2, Button_SelectFile3, Button_SelectFile4,
                Button_SelectFile5, Button_SelectFile6, Button_SelectFile7, Button_SelectFile8,
                Button_SelectFile9, Button_SelectFile10, Button_SelectFile11
            })
            {
                button.Click += Button_SelectFile_Click;
            }
            foreach (Button button in new[]
            {
                Button_DeletePath1, Button_DeletePath2, Button_DeletePath3, Button_DeletePath4,
                Button_DeletePath5, Button_DeletePath6, Button_DeletePath7, Button_DeletePath8,
                Button_DeletePath9, Button_DeletePath10, Button_DeletePath11
            })
            {
                button.Click += Button_DeletePath_Click;
            }
            CheckBox_Shortcut_MainPage.Checked += CheckBox_Shortcut_MainPage_Checked;
            CheckBox_Shortcut_MainPage.Unchecked += CheckBox_Shortcut_MainPage_Unchecked;
            Button_Shortcut_Cancel.Click += Button_Shortcut_Cancel_Click;
            Button_Shortcut_Save.Click += Button_Shortcut_Save_Click;
            Button_AddFeature.Click += Button_AddFeature_Click;
            Button_AddApp.Click += Button_AddApp_Click;
            #endregion

            #region Add Game / Add Feature
            Button_AddGame_Cancel.Click += Button_AddGame_Cancel_Click;
            Button_AddGame_Other.Click += Button_AddGame_Other_Click;
            Button_AddGame_Rescan.Click += Button_AddGame_Rescan_Click;
            Button_AddGame_OK.Click += Button_AddGame_OK_Click;
            Button_AddFeature_Cancel.Click += Button_AddFeature_Cancel_Click;
            Button_AddFeature_OK.Click += Button_AddFeature_OK_Click;
            Button_Message_No.Click += Addgamemode_Message_No_Click;
            Button_Message_Yes.Click += Addgamemode_Message_Yes_Click;
            #endregion

            #region Image Download Tip
            bt_G_Key_Message_No.Click += Button_Close_Click;
            bt_G_Key_Message_Yes.Click += bt_G_Key_Message_Yes_Click;
            bt_Image_Rescan.Click += bt_G_Key_Message_Yes_Click;
            #endregion
        }
    }
    #endregion
}
