/*
 * Builds the control's entire visual tree in code and wires each control to the class's event
 * handlers. A root Grid holds Canvas_PopContent, which holds the tab radio buttons, three settings
 * pages (buttons, sensor, power), the macro editor and shared modules. InitializeComponent assigns
 * every layout field once, so it must run before any handler reads them. Two helpers build the
 * five button-setting radio buttons and the four button-setting combo boxes so that each group
 * shares one set of handlers. The static fields near the top are shared by every instance of the
 * control.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.Windows.Shapes;
using UC_Gaming_Gear.Properties;
using RawInput_dll;
using System.Windows.Threading;
using System.Management;
using System.ComponentModel.Design;



namespace UC_Gaming_Gear
{
    public partial class UC_GM41W_New : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Static, so all instances share these values. The suffix and value run in opposite order:
        /// Showtime_30 holds 20 and Showtime_10 holds 30.
        /// </summary>
        public static int Showtime_30 = 20;
        public static int Showtime_20 = 25;
        public static int Showtime_10 = 30;

        #region 列舉值

        /// <summary>
        /// Byte-backed with consecutive values 0x06 through 0x0C, so a member casts straight to a
        /// single byte.
        /// </summary>
        public enum Function : byte
        {
            Default = 0x06,
            Change = 0x07,
            Wheel = 0x08,
            Keyboard = 0x09,
            Media = 0x0A,
            Macro = 0x0B,
            Dpi = 0x0C,
        }
        /// <summary>
        /// Each member other than Disable is a single bit (1, 2, 4, 8, 16), so they can be OR-ed
        /// together. For example, LB | RB gives 0x03, and Disable (0) sets no bits.
        /// </summary>
        public enum Function_Button : byte
        {
            Disable = 0x00,
            LB = 0x01,
            RB = 0x02,
            MB = 0x04,
            X1 = 0x08,
            X2 = 0x10,
        }
        /// <summary>
        /// Sequential values 1 to 4 rather than bits, so members are not meant to be combined.
        /// </summary>
        public enum Function_Dpi : byte
        {
            Dpi_Inc = 0x01,
            Dpi_Dec = 0x02,
            Dpi_Default = 0x03,
            Dpi_Temp = 0x04,
        }
        #endregion


        /// <summary>
        /// Static and shared across instances; it starts as Yellow until something assigns it.
        /// </summary>
        public static System.Drawing.Color _Color = System.Drawing.Color.Yellow;
        /// <summary>
        /// Static list created once for the type, so every instance reads and writes the same
        /// entries.
        /// </summary>
        public static List<string> _ListDevice = new List<string>();

        // 下拉匡設定
        public class ComboData
        {
            // 下拉選單值
            public string Value { get; set; }
        }

        #region 版面配置元件

        // 功能頁籤
        internal Canvas Canvas_PopContent;
        internal Canvas Canvas_Commands_MainItem;
        internal RadioButton RadioButton_Buttons;
        internal RadioButton RadioButton_Sensor;
        internal RadioButton RadioButton_Power;
        internal Button Button_Close;

        // 按鈕設定頁
        internal Canvas Canvas_Button;
        internal Image GM41W_png;
        internal Path _1;
        internal Path Line_1;
        /// <summary>
        /// All five ButtonSetting radio buttons come from CreateButtonSettingRadioButton and share
        /// its four handlers, so those handlers must tell them apart by sender.
        /// </summary>
        internal RadioButton RadioButton_ButtonSetting1;
        internal Path _2;
        internal Path Line_2;
        internal RadioButton RadioButton_ButtonSetting2;
        internal Path _3;
        internal Path Line_3;
        internal RadioButton RadioButton_ButtonSetting3;
        internal Path _4;
        internal Path Line_4;
        internal RadioButton RadioButton_ButtonSetting4;
        internal Path _5;
        internal Path Line_5;
        internal RadioButton RadioButton_ButtonSetting5;
        internal Grid UI_Button_Battery_Chargeing_Icon;
        internal BatterychargeIcon UI_Button_Battery_ChargingIcon_Object;
        internal Image UI_Button_Battery_Icon;
        internal Border UI_Button_Battery_Border;
        internal TextBlock Textblock_Battery_ButtonPage;
        /// <summary>
        /// The selector sits directly on Canvas_Button, while each of the other three combo boxes
        /// sits in its own canvas, so each group can be shown or hidden through its canvas.
        /// </summary>
        internal ComboBox ComboBox_ActionsSelector;
        internal Canvas Canvas_MouseButtons;
        internal ComboBox ComboBox_MouseButton;
        internal Canvas Canvas_Multimedia;
        internal ComboBox ComboBox_Multimedia;
        internal Canvas Canvas_DPIButton;
        internal ComboBox ComboBox_DPIButton;
        internal Canvas Canvas_Macro;
        /// <summary>
        /// The only control in InitializeComponent that is given a Name.
        /// </summary>
        internal Button GM41W_Button_Macro_Editor;
        internal Button Button_Apply;

        // 感測器設定頁
        internal Canvas Canvas_Sensor;
        internal Border DPI_1_BG;
        /// <summary>
        /// Each DPI_n_BG Border holds this WrapPanel, which holds the TextBlock. The matching
        /// RadioButton_DPI_n is a sibling on Canvas_Sensor, not a child of the border.
        /// </summary>
        internal WrapPanel DPL_1_All_Value;
        internal TextBlock Textblock_DPI_1_ALL;
        internal RadioButton RadioButton_DPI_1;
        internal Rectangle DPI_Line_12;
        internal Border DPI_2_BG;
        internal WrapPanel DPL_2_All_Value;
        internal TextBlock Textblock_DPI_2_ALL;
        internal RadioButton RadioButton_DPI_2;
        internal Rectangle DPI_Line_23;
        internal Border DPI_3_BG;
        internal WrapPanel DPL_3_All_Value;
        internal TextBlock Textblock_DPI_3_ALL;
        internal RadioButton RadioButton_DPI_3;
        internal Rectangle DPI_Line_34;
        internal Border DPI_4_BG;
        internal WrapPanel DPL_4_All_Value;
        internal TextBlock Textblock_DPI_4_ALL;
        internal RadioButton RadioButton_DPI_4;
        internal Rectangle DPI_Line_45;
        internal Border DPI_5_BG;
        internal WrapPanel DPL_5_All_Value;
        internal TextBlock Textblock_DPI_5_ALL;
        internal RadioButton RadioButton_DPI_5;
        internal Canvas DPIAll;
        internal Button DPI_ALL_Down;
        internal Slider Slider_DPI_All_NEW;
        internal Button DPI_ALL_UP;
        internal TextBlock DPI_MAX_Text;
        /// <summary>
        /// Carries six handlers (text, keys, text input, selection, focus gain and loss) alongside
        /// the slider's own ValueChanged.
        /// </summary>
        internal TextBox DPI_All_SliderValue;
        internal Border Caret_DPI;
        internal Storyboard CaretStoryBoard_DPI;
        internal CheckBox CheckBox_DPI20000;
        internal ComboBox ComboBox_PollingRateSwitch;
        internal TextBlock Textbolck_LiftSwitch;
        internal ComboBox ComboBox_LiftSwitch;
        internal TextBlock Textbolck_AngleSnap;
        internal CheckBox CheckBox_AngleSnap;
        internal TextBlock Textbolck_MotionSync;
        internal CheckBox CheckBox_MotionSync;
        /// <summary>
        /// The hint button that shows this border is a local in InitializeComponent, not a field.
        /// It shares Button_MouseEnter and Button_MouseLeave with the power page's hint button.
        /// </summary>
        internal Border Sensor_Hint;
        internal Button Sensor_Apply;

        // 電源設定頁
        internal Canvas Canvas_POWER;
        internal Canvas Canvas_LEDSleepMode;
        internal CheckBox CheckBox_LEDSleepMode;
        internal Rectangle UI_POEWR_Right_Line;
        internal TextBlock UI_LBOSD_Textblock;
        internal CheckBox CheckBox_LowbatteryOSD;
        internal TextBlock Textblock_OSDOpacitySetting;
        internal Button Button_OSDOpacitySetting;
        internal TextBlock Textblock_OSDAlertSetting;
        internal Button Button_OSDAlertSetting;
        internal Border OSD_Alert_Message;
        /// <summary>
        /// The three time boxes share Timebox_PreviewKeyDown but each has its own focus and
        /// selection handlers. Each box is stacked in the alert panel directly above its caret
        /// border.
        /// </summary>
        internal TextBox Timebox_30;
        internal Border Caret_30;
        internal Storyboard CaretStoryBoard_30;
        internal TextBox Timebox_20;
        internal Border Caret_20;
        internal Storyboard CaretStoryBoard_20;
        internal TextBox Timebox_10;
        internal Border Caret_10;
        internal Storyboard CaretStoryBoard_10;
        internal Border OSDOpacity_Popup;
        internal Slider Slider_OSD_Opacity;
        /// <summary>
        /// Nested inside Power_Hint_WD as that border's child.
        /// </summary>
        internal Border Power_Hint_WD;
        internal Border Power_Hint_W;
        internal Button POWER_Apply;

        // 巨集編輯器
        internal Border MacroSettingBorder;
        internal Canvas Canvas_MacroSetting;
        internal Button Button_Back;
        internal Button Button_Macro_Import;
        internal Button Button_Macro_Export;
        internal RadioButton RadioButton_RecordDelayTime;
        internal RadioButton RadioButton_AssignDelayTime;
        /// <summary>
        /// Besides PreviewTextInput, a CommandManager preview-executed handler is attached. Pasted
        /// text does not raise TextInput, so paste has to be caught at the command level.
        /// </summary>
        internal TextBox TextBox_AssignDelayTime;
        internal TextBlock Text_ms;
        internal ScrollViewer sss;
        internal ListView ListView_MacroSetting;
        internal Button MacroButton_UpLine;
        internal Button MacroButton_DownLine;
        internal Button MacroButton_DeleteLine;
        internal Button Macro_Apply;
        internal Button Button_Default;
        internal TextBox testBox;
        internal Border _Border;
        internal CheckBox CheckBox_MacroRecord;
        /// <summary>
        /// Added to Canvas_PopContent after all pages, so it draws above them when visible.
        /// MacroModule, ProfileModule and the caret border are added later still and draw above it.
        /// </summary>
        internal Border Border_Disable;
        internal UC_MacroModule MacroModule;
        internal UC_ProfileModule ProfileModule;
        internal TextBlock Label_Version;
        internal Border BottomLine;
        internal Border Border_Caret;

        /// <summary>
        /// A BeginStoryboard action, unlike the plain Storyboard fields. It sits in a Loaded
        /// trigger on Border_Caret, so its empty Storyboard starts when that border loads.
        /// </summary>
        public BeginStoryboard CaretStoryBoard;

        #endregion

        #region 建立版面
        /// <summary>
        /// In a Canvas, children added later draw on top when ZIndex is equal, so the Add order
        /// here sets the stacking order. Loaded and Unloaded are subscribed before any child
        /// exists.
        /// </summary>
        public void InitializeComponent()
        {
            Loaded += UserControl_Loaded;
            Unloaded += UserControl_Unloaded;

            Grid root = new Grid();
            Content = root;

            Canvas_PopContent = new Canvas();
            root.Children.Add(Canvas_PopContent);

            #region 功能頁籤
            Canvas_Commands_MainItem = new Canvas();
            Canvas_PopContent.Children.Add(Canvas_Commands_MainItem);

            RadioButton_Buttons = new RadioButton();
            RadioButton_Buttons.Checked += RadioButton_Buttons_Checked;
            Canvas_Commands_MainItem.Children.Add(RadioButton_Buttons);

            RadioButton_Sensor = new RadioButton();
            RadioButton_Sensor.Checked += RadioButton_Sensor_Checked;
            Canvas_Commands_MainItem.Children.Add(RadioButton_Sensor);

            RadioButton_Power = new RadioButton();
            RadioButton_Power.Checked += RadioButton_Power_Checked;
            Canvas_Commands_MainItem.Children.Add(RadioButton_Power);

            Button_Close = new Button();
            Button_Close.Click += Button_Close_Click;
            Canvas_PopContent.Children.Add(Button_Close);
            #endregion

            #region 按鈕設定頁
            Canvas_Button = new Canvas();
            Canvas_PopContent.Children.Add(Canvas_Button);

            GM41W_png = new Image();
            Canvas_Button.Children.Add(GM41W_png);

            _1 = new Path();
            Canvas_Button.Children.Add(_1);
            Line_1 = new Path();
            Canvas_Button.Children.Add(Line_1);
            RadioButton_ButtonSetting1 = CreateButtonSettingRadioButton();

            _2 = new Path();
            Canvas_Button.Children.Add(_2);
            Line_2 = new Path();
            Canvas_Button.Children.Add(Line_2);
            RadioButton_ButtonSetting2 = CreateButtonSettingRadioButton();

            _3 = new Path();
            Canvas_Button.Children.Add(_3);
            Line_3 = new Path();
            Canvas_Button.Children.Add(Line_3);
            RadioButton_ButtonSetting3 = CreateButtonSettingRadioButton();

            _4 = new Path();
            Canvas_Button.Children.Add(_4);
            Line_4 = new Path();
            Canvas_Button.Children.Add(Line_4);
            RadioButton_ButtonSetting4 = CreateButtonSettingRadioButton();

            _5 = new Path();
            Canvas_Button.Children.Add(_5);
            Line_5 = new Path();
            Canvas_Button.Children.Add(Line_5);
            RadioButton_ButtonSetting5 = CreateButtonSettingRadioButton();

            // 電池狀態
            UI_Button_Battery_Chargeing_Icon = new Grid();
            Canvas_Button.Children.Add(UI_Button_Battery_Chargeing_Icon);
            UI_Button_Battery_ChargingIcon_Object = new BatterychargeIcon();
            UI_Button_Battery_Chargeing_Icon.Children.Add(UI_Button_Battery_ChargingIcon_Object);
            UI_Button_Battery_Icon = new Image();
            Canvas_Button.Children.Add(UI_Button_Battery_Icon);
            UI_Button_Battery_Border = new Border();
            Canvas_Button.Children.Add(UI_Button_Battery_Border);
            Textblock_Battery_ButtonPage = new TextBlock();
            Canvas_Button.Children.Add(Textblock_Battery_ButtonPage);

            // 功能下拉選單
            ComboBox_ActionsSelector = CreateButtonSettingComboBox(Canvas_Button);

            Canvas_MouseButtons = new Canvas();
            Canvas_Button.Children.Add(Canvas_MouseButtons);
            ComboBox_MouseButton = CreateButtonSettingComboBox(Canvas_MouseButtons);

            Canvas_Multimedia = new Canvas();
            Canvas_Button.Children.Add(Canvas_Multimedia);
            ComboBox_Multimedia = CreateButtonSettingComboBox(Canvas_Multimedia);

            Canvas_DPIButton = new Canvas();
            Canvas_Button.Children.Add(Canvas_DPIButton);
            ComboBox_DPIButton = CreateButtonSettingComboBox(Canvas_DPIButton);

            Canvas_Macro = new Canvas();
            Canvas_Button.Children.Add(Canvas_Macro);
            GM41W_Button_Macro_Editor = new Button();
            GM41W_Button_Macro_Editor.Name = "GM41W_Button_Macro_Editor";
            GM41W_Button_Macro_Editor.Click += Button_Macro_Editor_Click;
            Canvas_Macro.Children.Add(GM41W_Button_Macro_Editor);

            Button_Apply = new Button();
            Button_Apply.Click += Button_Apply_Click;
            Canvas_Button.Children.Add(Button_Apply);
            #endregion

            #region 感測器設定頁
            Canvas_Sensor = new Canvas();
            Canvas_PopContent.Children.Add(Canvas_Sensor);

            DPI_1_BG = new Border();
            DPL_1_All_Value = new WrapPanel();
            Textblock_DPI_1_ALL = new TextBlock();
            DPL_1_All_Value.Children.Add(Textblock_DPI_1_ALL);
            DPI_1_BG.Child = DPL_1_All_Value;
            Canvas_Sensor.Children.Add(DPI_1_BG);
            RadioButton_DPI_1 = new RadioButton();
            RadioButton_DPI_1.Checked += RadioButton_DPI_1_Checked;
            RadioButton_DPI_1.Unchecked += RadioButton_DPI_1_Unchecked;
            RadioButton_DPI_1.MouseEnter += RadioButton_DPI_1_MouseEnter;
            RadioButton_DPI_1.MouseLeave += RadioButton_DPI_1_MouseLeave;
            Canvas_Sensor.Children.Add(RadioButton_DPI_1);
            DPI_Line_12 = new Rectangle();
            Canvas_Sensor.Children.Add(DPI_Line_12);

            DPI_2_BG = new Border();
            DPL_2_All_Value = new WrapPanel();
            Textblock_DPI_2_ALL = new TextBlock();
            DPL_2_All_Value.Children.Add(Textblock_DPI_2_ALL);
            DPI_2_BG.Child = DPL_2_All_Value;
            Canvas_Sensor.Children.Add(DPI_2_BG);
            RadioButton_DPI_2 = new RadioButton();
            RadioButton_DPI_2.Checked += RadioButton_DPI_2_Checked;
            RadioButton_DPI_2.Unchecked += RadioButton_DPI_2_Unchecked;
            RadioButton_DPI_2.MouseEnter += RadioButton_DPI_2_MouseEnter;
            RadioButton_DPI_2.MouseLeave += RadioButton_DPI_2_MouseLeave;
            Canvas_Sensor.Children.Add(RadioButton_DPI_2);
            DPI_Line_23 = new Rectangle();
            Canvas_Sensor.Children.Add(DPI_Line_23);

            DPI_3_BG = new Border();
            DPL_3_All_Value = new WrapPanel();
            Textblock_DPI_3_ALL = new TextBlock();
            DPL_3_All_Value.Children.Add(Textblock_DPI_3_ALL);
            DPI_3_BG.Child = DPL_3_All_Value;
            Canvas_Sensor.Children.Add(DPI_3_BG);
            RadioButton_DPI_3 = new RadioButton();
            RadioButton_DPI_3.Checked += RadioButton_DPI_3_Checked;
            RadioButton_DPI_3.Unchecked += RadioButton_DPI_3_Unchecked;
            RadioButton_DPI_3.MouseEnter += RadioButton_DPI_3_MouseEnter;
            RadioButton_DPI_3.MouseLeave += RadioButton_DPI_3_MouseLeave;
            Canvas_Sensor.Children.Add(RadioButton_DPI_3);
            DPI_Line_34 = new Rectangle();
            Canvas_Sensor.Children.Add(DPI_Line_34);

            DPI_4_BG = new Border();
            DPL_4_All_Value = new WrapPanel();
            Textblock_DPI_4_ALL = new TextBlock();
            DPL_4_All_Value.Children.Add(Textblock_DPI_4_ALL);
            DPI_4_BG.Child = DPL_4_All_Value;
            Canvas_Sensor.Children.Add(DPI_4_BG);
            RadioButton_DPI_4 = new RadioButton();
            RadioButton_DPI_4.Checked += RadioButton_DPI_4_Checked;
            RadioButton_DPI_4.Unchecked += RadioButton_DPI_4_Unchecked;
            RadioButton_DPI_4.MouseEnter += RadioButton_DPI_4_MouseEnter;
            RadioButton_DPI_4.MouseLeave += RadioButton_DPI_4_MouseLeave;
            Canvas_Sensor.Children.Add(RadioButton_DPI_4);
            DPI_Line_45 = new Rectangle();
            Canvas_Sensor.Children.Add(DPI_Line_45);

            DPI_5_BG = new Border();
            DPL_5_All_Value = new WrapPanel();
            Textblock_DPI_5_ALL = new TextBlock();
            DPL_5_All_Value.Children.Add(Textblock_DPI_5_ALL);
            DPI_5_BG.Child = DPL_5_All_Value;
            Canvas_Sensor.Children.Add(DPI_5_BG);
            RadioButton_DPI_5 = new RadioButton();
            RadioButton_DPI_5.Checked += RadioButton_DPI_5_Checked;
            RadioButton_DPI_5.Unchecked += RadioButton_DPI_5_Unchecked;
            RadioButton_DPI_5.MouseEnter += RadioButton_DPI_5_MouseEnter;
            RadioButton_DPI_5.MouseLeave += RadioButton_DPI_5_MouseLeave;
            Canvas_Sensor.Children.Add(RadioButton_DPI_5);

            // DPI 滑桿
            DPIAll = new Canvas();
            Canvas_Sensor.Children.Add(DPIAll);
            DPI_ALL_Down = new Button();
            DPI_ALL_Down.Click += DPI_ALL_Down_Click;
            DPIAll.Children.Add(DPI_ALL_Down);
            Slider_DPI_All_NEW = new Slider();
            Slider_DPI_All_NEW.ValueChanged += Slider_DPI_All_NEW_ValueChanged;
            DPIAll.Children.Add(Slider_DPI_All_NEW);
            DPI_ALL_UP = new Button();
            DPI_ALL_UP.Click += DPI_ALL_UP_Click;
            DPIAll.Children.Add(DPI_ALL_UP);
            DPI_MAX_Text = new TextBlock();
            DPIAll.Children.Add(DPI_MAX_Text);
            DPI_All_SliderValue = new TextBox();
            DPI_All_SliderValue.TextChanged += DPI_All_SliderValue_TextChanged;
            DPI_All_SliderValue.PreviewKeyDown += DPI_All_SliderValue_PreviewKeyDown;
            DPI_All_SliderValue.PreviewTextInput += DPI_All_SliderValue_PreviewTextInput;
            DPI_All_SliderValue.SelectionChanged += DPI_All_SliderValue_SelectionChanged;
            DPI_All_SliderValue.GotFocus += DPI_All_SliderValue_GotFocus;
            DPI_All_SliderValue.LostFocus += DPI_All_SliderValue_LostFocus;
            DPIAll.Children.Add(DPI_All_SliderValue);
            Caret_DPI = new Border();
            DPIAll.Children.Add(Caret_DPI);
            CaretStoryBoard_DPI = new Storyboard();

            CheckBox_DPI20000 = new CheckBox();
            CheckBox_DPI20000.Checked += CheckBox_DPI20000_Checked;
            CheckBox_DPI20000.Unchecked += CheckBox_DPI20000_Unchecked;
            Canvas_Sensor.Children.Add(CheckBox_DPI20000);

            // 回報率、提升距離
            ComboBox_PollingRateSwitch = new ComboBox();
            ComboBox_PollingRateSwitch.SelectionChanged += ComboBox_PollingRateSwitch_SelectionChanged;
            ComboBox_PollingRateSwitch.PreviewMouseWheel += ComboBox_PollingRateSwitch_PreviewMouseWheel;
            Canvas_Sensor.Children.Add(ComboBox_PollingRateSwitch);
            Textbolck_LiftSwitch = new TextBlock();
            Canvas_Sensor.Children.Add(Textbolck_LiftSwitch);
            ComboBox_LiftSwitch = new ComboBox();
            ComboBox_LiftSwitch.SelectionChanged += ComboBox_LiftSwitch_SelectionChanged;
            ComboBox_LiftSwitch.PreviewMouseWheel += ComboBox_LiftSwitch_PreviewMouseWheel;
            Canvas_Sensor.Children.Add(ComboBox_LiftSwitch);

            // Angle Snap、Motion Sync
            Textbolck_AngleSnap = new TextBlock();
            Canvas_Sensor.Children.Add(Textbolck_AngleSnap);
            CheckBox_AngleSnap = new CheckBox();
            CheckBox_AngleSnap.Checked += CheckBox_AngleSnap_Checked;
            CheckBox_AngleSnap.Unchecked += CheckBox_AngleSnap_Unchecked;
            Canvas_Sensor.Children.Add(CheckBox_AngleSnap);
            Textbolck_MotionSync = new TextBlock();
            Canvas_Sensor.Children.Add(Textbolck_MotionSync);
            CheckBox_MotionSync = new CheckBox();
            CheckBox_MotionSync.Checked += CheckBox_MotionSync_Checked;
            CheckBox_MotionSync.Unchecked += CheckBox_MotionSync_Unchecked;
            Canvas_Sensor.Children.Add(CheckBox_MotionSync);

            // 提示
            Button sensorHintButton = new Button();
            sensorHintButton.MouseEnter += Button_MouseEnter;
            sensorHintButton.MouseLeave += Button_MouseLeave;
            Canvas_Sensor.Children.Add(sensorHintButton);
            Sensor_Hint = new Border();
            Canvas_Sensor.Children.Add(Sensor_Hint);

            Sensor_Apply = new Button();
            Sensor_Apply.Click += Sensor_Apply_Click;
            Canvas_Sensor.Children.Add(Sensor_Apply);
            #endregion

            #region 電源設定頁
            Canvas_POWER = new Canvas();
            Canvas_PopContent.Children.Add(Canvas_POWER);

            Canvas_LEDSleepMode = new Canvas();
            Canvas_POWER.Children.Add(Canvas_LEDSleepMode);
            CheckBox_LEDSleepMode = new CheckBox();
            CheckBox_LEDSleepMode.Checked += CheckBox_LEDSleepMode_Checked;
            CheckBox_LEDSleepMode.Unchecked += CheckBox_LEDSleepMode_Unchecked;
            Canvas_LEDSleepMode.Children.Add(CheckBox_LEDSleepMode);

            UI_POEWR_Right_Line = new Rectangle();
            Canvas_POWER.Children.Add(UI_POEWR_Right_Line);

            // 低電量 OSD
            UI_LBOSD_Textblock = new TextBlock();
            Canvas_POWER.Children.Add(UI_LBOSD_Textblock);
            CheckBox_LowbatteryOSD = new CheckBox();
            CheckBox_LowbatteryOSD.Checked += CheckBox_LowbatteryOSD_Checked;
            CheckBox_LowbatteryOSD.Unchecked += CheckBox_LowbatteryOSD_Unchecked;
            Canvas_POWER.Children.Add(CheckBox_LowbatteryOSD);

            Textblock_OSDOpacitySetting = new TextBlock();
            Canvas_POWER.Children.Add(Textblock_OSDOpacitySetting);
            Button_OSDOpacitySetting = new Button();
            Button_OSDOpacitySetting.Click += Button_OSDOpacitySetting_Click;
            Canvas_POWER.Children.Add(Button_OSDOpacitySetting);

            Textblock_OSDAlertSetting = new TextBlock();
            Canvas_POWER.Children.Add(Textblock_OSDAlertSetting);
            Button_OSDAlertSetting = new Button();
            Button_OSDAlertSetting.Click += Button_OSDAlertSetting_Click;
            Canvas_POWER.Children.Add(Button_OSDAlertSetting);

            // OSD 警告時間視窗
            OSD_Alert_Message = new Border();
            StackPanel alertPanel = new StackPanel();
            OSD_Alert_Message.Child = alertPanel;
            Canvas_POWER.Children.Add(OSD_Alert_Message);

            Timebox_30 = new TextBox();
            Timebox_30.PreviewKeyDown += Timebox_PreviewKeyDown;
            Timebox_30.GotFocus += Timebox_30_GotFocus;
            Timebox_30.LostFocus += Timebox_30_LostFocus;
            Timebox_30.SelectionChanged += Timebox_30_SelectionChanged;
            alertPanel.Children.Add(Timebox_30);
            Caret_30 = new Border();
            alertPanel.Children.Add(Caret_30);
            CaretStoryBoard_30 = new Storyboard();

            Timebox_20 = new TextBox();
            Timebox_20.PreviewKeyDown += Timebox_PreviewKeyDown;
            Timebox_20.GotFocus += Timebox_20_GotFocus;
            Timebox_20.LostFocus += Timebox_20_LostFocus;
            Timebox_20.SelectionChanged += Timebox_20_SelectionChanged;
            alertPanel.Children.Add(Timebox_20);
            Caret_20 = new Border();
            alertPanel.Children.Add(Caret_20);
            CaretStoryBoard_20 = new Storyboard();

            Timebox_10 = new TextBox();
            Timebox_10.PreviewKeyDown += Timebox_PreviewKeyDown;
            Timebox_10.GotFocus += Timebox_10_GotFocus;
            Timebox_10.LostFocus += Timebox_10_LostFocus;
            Timebox_10.SelectionChanged += Timebox_10_SelectionChanged;
            alertPanel.Children.Add(Timebox_10);
            Caret_10 = new Border();
            alertPanel.Children.Add(Caret_10);
            CaretStoryBoard_10 = new Storyboard();

            // OSD 透明度視窗
            OSDOpacity_Popup = new Border();
            Slider_OSD_Opacity = new Slider();
            Slider_OSD_Opacity.ValueChanged += Slider_OSD_Opacity_ValueChanged;
            OSDOpacity_Popup.Child = Slider_OSD_Opacity;
            Canvas_POWER.Children.Add(OSDOpacity_Popup);

            // 提示
            Button powerHintButton = new Button();
            powerHintButton.MouseEnter += Button_MouseEnter;
            powerHintButton.MouseLeave += Button_MouseLeave;
            Canvas_POWER.Children.Add(powerHintButton);
            Power_Hint_WD = new Border();
            Power_Hint_W = new Border();
            Power_Hint_WD.Child = Power_Hint_W;
            Canvas_POWER.Children.Add(Power_Hint_WD);

            POWER_Apply = new Button();
            POWER_Apply.Click += POWER_Apply_Click;
            Canvas_POWER.Children.Add(POWER_Apply);
            #endregion

            #region 巨集編輯器
            MacroSettingBorder = new Border();
            Canvas_PopContent.Children.Add(MacroSettingBorder);

            Canvas_MacroSetting = new Canvas();
            Canvas_PopContent.Children.Add(Canvas_MacroSetting);

            Button_Back = new Button();
            Button_Back.Click += Button_Back_Click;
            Canvas_MacroSetting.Children.Add(Button_Back);
            Button_Macro_Import = new Button();
            Button_Macro_Import.Click += Button_Import_Click;
            Canvas_MacroSetting.Children.Add(Button_Macro_Import);
            Button_Macro_Export = new Button();
            Button_Macro_Export.Click += Button_Export_Click;
            Canvas_MacroSetting.Children.Add(Button_Macro_Export);

            // 延遲時間
            RadioButton_RecordDelayTime = new RadioButton();
            Canvas_MacroSetting.Children.Add(RadioButton_RecordDelayTime);
            RadioButton_AssignDelayTime = new RadioButton();
            RadioButton_AssignDelayTime.Checked += RadioButton_AssignDelayTime_Checked;
            RadioButton_AssignDelayTime.Unchecked += RadioButton_AssignDelayTime_UnChecked;
            Canvas_MacroSetting.Children.Add(RadioButton_AssignDelayTime);
            TextBox_AssignDelayTime = new TextBox();
            TextBox_AssignDelayTime.PreviewTextInput += TextBox_PreviewTextInput;
            TextBox_AssignDelayTime.GotFocus += TextBox_GotFocus;
            TextBox_AssignDelayTime.LostFocus += TextBox_LostFocus;
            TextBox_AssignDelayTime.PreviewMouseLeftButtonDown += TextBox_AssignDelayTime_PreviewMouseLeftButtonDown;
            TextBox_AssignDelayTime.PreviewKeyDown += TextBox_PreviewKeyDown;
            TextBox_AssignDelayTime.PreviewKeyUp += TextBox_PreviewKeyUp;
            CommandManager.AddPreviewExecutedHandler(TextBox_AssignDelayTime, TextBox_PreviewExecuted_CtrlV);
            TextBox_AssignDelayTime.PreviewMouseRightButtonUp += TextBox_PreviewMouseRightButtonUp;
            TextBox_AssignDelayTime.TextChanged += TextBox_AssignDelayTime_TextChanged;
            TextBox_AssignDelayTime.SelectionChanged += TextBox_SelectionChanged;
            Canvas_MacroSetting.Children.Add(TextBox_AssignDelayTime);
            Text_ms = new TextBlock();
            Canvas_MacroSetting.Children.Add(Text_ms);

            // 巨集清單
            sss = new ScrollViewer();
            sss.PreviewMouseWheel += sss_PreviewMouseWheel;
            Canvas_MacroSetting.Children.Add(sss);
            ListView_MacroSetting = new ListView();
            ListView_MacroSetting.PreviewMouseLeftButtonUp += ListView_MacroSetting_PreviewMouseLeftButtonUp;
            ListView_MacroSetting.Loaded += ListView_MacroSetting_Loaded;
            ListView_MacroSetting.SelectionChanged += ListView_MacroSetting_SelectionChanged;
            sss.Content = ListView_MacroSetting;

            MacroButton_UpLine = new Button();
            MacroButton_UpLine.Click += Button_UpLine_Click;
            Canvas_MacroSetting.Children.Add(MacroButton_UpLine);
            MacroButton_DownLine = new Button();
            MacroButton_DownLine.Click += Button_DownLine_Click;
            Canvas_MacroSetting.Children.Add(MacroButton_DownLine);
            MacroButton_DeleteLine = new Button();
            MacroButton_DeleteLine.Click += Button_DeleteLine_Click;
            Canvas_MacroSetting.Children.Add(MacroButton_DeleteLine);
            Macro_Apply = new Button();
            Macro_Apply.Click += Button_MacroApply_Click;
            Canvas_MacroSetting.Children.Add(Macro_Apply);
            Button_Default = new Button();
            Button_Default.Click += Button_Reset_Click;
            Canvas_MacroSetting.Children.Add(Button_Default);

            testBox = new TextBox();
            testBox.KeyDown += testBox_KeyDown;
            Canvas_MacroSetting.Children.Add(testBox);

            // 錄製
            _Border = new Border();
            Canvas_MacroSetting.Children.Add(_Border);
            CheckBox_MacroRecord = new CheckBox();
            CheckBox_MacroRecord.Checked += CheckBox_MacroRecord_Checked;
            CheckBox_MacroRecord.Unchecked += CheckBox_MacroRecord_Unchecked;
            Canvas_MacroSetting.Children.Add(CheckBox_MacroRecord);
            #endregion

            #region 共用元件
            Border_Disable = new Border();
            Canvas_PopContent.Children.Add(Border_Disable);

            MacroModule = new UC_MacroModule();
            Canvas_PopContent.Children.Add(MacroModule);
            ProfileModule = new UC_ProfileModule();
            Canvas_PopContent.Children.Add(ProfileModule);

            Label_Version = new TextBlock();
            Canvas_PopContent.Children.Add(Label_Version);
            BottomLine = new Border();
            Canvas_PopContent.Children.Add(BottomLine);

            // 游標閃爍
            Border_Caret = new Border();
            CaretStoryBoard = new BeginStoryboard();
            CaretStoryBoard.Storyboard = new Storyboard();
            EventTrigger caretTrigger = new EventTrigger(FrameworkElement.LoadedEvent);
            caretTrigger.Actions.Add(CaretStoryBoard);
            Border_Caret.Triggers.Add(caretTrigger);
            Canvas_PopContent.Children.Add(Border_Caret);
            #endregion
        }

        /// <summary>
        /// Adds the button to Canvas_Button itself, so each radio button lands directly after its
        /// _n and Line_n paths in drawing order.
        /// </summary>
        private RadioButton CreateButtonSettingRadioButton()
        {
            RadioButton radioButton = new RadioButton();
            radioButton.Checked += RadioButton_ButtonSetting_Checked;
            radioButton.Unchecked += RadioButton_ButtonSetting_Unchecked;
            radioButton.MouseEnter += RadioButton_ButtonSetting_MouseEnter;
            radioButton.MouseLeave += RadioButton_ButtonSetting_MouseLeave;
            Canvas_Button.Children.Add(radioButton);
            return radioButton;
        }

        /// <summary>
        /// Takes the parent because three of the four combo boxes go into sub-canvases. All of them
        /// share ComboBox_ButtonSetting_SelectionChanged and ComboBox_PreviewMouseWheel. The
        /// polling-rate and lift combo boxes are built separately because they use their own
        /// handlers.
        /// </summary>
        private ComboBox CreateButtonSettingComboBox(Panel parent)
        {
            ComboBox comboBox = new ComboBox();
            comboBox.SelectionChanged += ComboBox_ButtonSetting_SelectionChanged;
            comboBox.PreviewMouseWheel += ComboBox_PreviewMouseWheel;
            parent.Children.Add(comboBox);
            return comboBox;
        }
        #endregion
    }
}
