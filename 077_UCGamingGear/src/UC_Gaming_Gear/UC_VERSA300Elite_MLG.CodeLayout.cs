/*
 * Builds the whole visual tree of the VERSA300Elite MLG settings control in code: it creates every
 * named element, stores it in an internal field, subscribes the control's event handlers and nests
 * the elements into panels. InitializeComponent creates the four tab radio buttons and then calls
 * one builder per page: buttons, sensor, power, gear mode and macro editing. Only after that does
 * it add the page roots to a single root Canvas, which becomes Content, so the builders must run
 * first. Small factory helpers share the wiring that repeats across similar controls. AddChildren
 * appends elements in argument order, which also fixes their drawing order.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSA300Elite_MLG.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSA300Elite_MLG : UserControl
    {
        /// <summary>
        /// Top-level elements. The four tab radio buttons and Button_Close live inside
        /// Canvas_Commands_MainItem. Canvas_PopContent is the root's first child, so at equal
        /// ZIndex every later root child draws over it.
        /// </summary>
        internal Canvas Canvas_PopContent;
        internal Canvas Canvas_Commands_MainItem;
        internal RadioButton RadioButton_Buttons;
        internal RadioButton RadioButton_Sensor;
        internal RadioButton RadioButton_power;
        internal RadioButton RadioButton_GearMode;
        internal Button Button_Close;

        /// <summary>
        /// Button page elements: the mouse picture, eight numbered slots each made of two Paths and
        /// a setting RadioButton, the battery display, and the action selectors. All are created in
        /// BuildButtonPage.
        /// </summary>
        internal Canvas Canvas_Button;
        internal Image VERSA300ELITE_png;
        internal Path _1;
        internal Path Line_1;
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
        internal Path _6;
        internal Path Line_6;
        internal RadioButton RadioButton_ButtonSetting6;
        internal Path _7;
        internal Path Line_7;
        internal RadioButton RadioButton_ButtonSetting7;
        internal Path _8;
        internal Path Line_8;
        internal RadioButton RadioButton_ButtonSetting8;
        internal Grid UI_Button_Battery_Chargeing_Icon;
        internal BatterychargeIcon UI_Button_Battery_ChargingIcon_Object;
        internal Image UI_Button_Battery_Icon;
        internal Border UI_Button_Battery_Border;
        internal TextBlock Textblock_Battery_ButtonPage;
        internal ComboBox ComboBox_1_ActionsSelector;
        internal Canvas Canvas_1_MouseButtons;
        internal ComboBox ComboBox_1_MouseButton;
        internal Canvas Canvas_1_Multimedia;
        internal ComboBox ComboBox_1_Multimedia;
        internal Canvas Canvas_1_DPIButton;
        internal ComboBox ComboBox_1_DPIButton;
        internal Canvas Canvas_Macro;
        internal Button VERSA300Elite_Button_Macro_Editor;

        /// <summary>
        /// Sensor page elements: five DPI levels, each a Border, WrapPanel, TextBlock and
        /// RadioButton, with four Rectangle connectors between neighbouring levels. The page also
        /// holds the shared DPI slider group and the polling rate, lift, angle snap and motion sync
        /// settings.
        /// </summary>
        internal Canvas Canvas_Sensor;
        internal Border DPI_1_BG;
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
        internal TextBox DPI_All_SliderValue;
        internal Border Caret_DPI;
        internal Storyboard CaretStoryBoard_DPI;
        internal ComboBox ComboBox_PollingRateSwitch;
        internal TextBlock Textbolck_LiftSwitch;
        internal ComboBox ComboBox_LiftSwitch;
        internal TextBlock Textbolck_AngleSnap;
        internal CheckBox CheckBox_AngleSnap;
        internal TextBlock Textbolck_MotionSync;
        internal CheckBox CheckBox_MotionSync;
        internal Border Sensor_Hint;

        /// <summary>
        /// Power page elements: the LED sleep and low-battery OSD check boxes, the OSD alert border
        /// with three time boxes and their carets, and the OSD opacity slider border.
        /// </summary>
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
        internal Border Power_Hint_WD;
        internal Border Power_Hint_W;

        /// <summary>
        /// Gear mode page elements: a dashboard image, plus three mode images, texts, line borders
        /// and toggle buttons, and a slider.
        /// </summary>
        internal Canvas Canvas_GearMode;
        internal Image GearMode_Image_Dashboard;
        internal Image GearMode_Image_GearMode3;
        internal Image GearMode_Image_GearMode2;
        internal Image GearMode_Image_GearMode1;
        internal TextBlock GearMode_Text_GearMode3;
        internal TextBlock GearMode_Text_GearMode2;
        internal TextBlock GearMode_Text_GearMode1;
        internal Slider Slider_GearMode;
        internal Border UI_GearMode_Mode1_Line;
        internal Border UI_GearMode_Mode2_Line;
        internal Border UI_GearMode_Mode3_Line;
        internal ToggleButton UI_GearMode_Mode1_Button;
        internal TextBlock UI_GearI_instructions;
        internal ToggleButton UI_GearMode_Mode2_Button;
        internal TextBlock UI_GearII_instructions;
        internal ToggleButton UI_GearMode_Mode3_Button;
        internal TextBlock UI_GearIII_instructions;
        internal Border Gearmode_Hint;

        /// <summary>
        /// Macro editing page elements. Every element below MacroSettingBorder sits in
        /// Canvas_MacroSetting, which is the border's single child.
        /// </summary>
        internal Border MacroSettingBorder;
        internal Canvas Canvas_MacroSetting;
        internal Button Button_Back;
        internal Button Button_Macro_Import;
        internal Button Button_Macro_Export;
        internal RadioButton RadioButton_RecordDelayTime;
        internal RadioButton RadioButton_AssignDelayTime;
        internal TextBox TextBox_AssignDelayTime;
        internal TextBlock Text_ms;
        internal ScrollViewer sss;
        internal ListView ListView_MacroSetting;
        internal Button MacroButton_UpLine;
        internal Button MacroButton_DownLine;
        internal Button MacroButton_DeleteLine;
        internal Button Button_Default;
        internal Button Button_Clear;
        internal TextBox testBox;
        internal Button Macro_Apply;

        /// <summary>
        /// These elements are placed straight on the root canvas. The four apply buttons sit
        /// outside the page canvases, so hiding a page canvas does not hide its apply button.
        /// </summary>
        internal Button Button_Apply;
        internal Button Sensor_Apply;
        internal Button POWER_Apply;
        internal Button GearMode_Apply;
        internal Border _Border;
        internal CheckBox CheckBox_MacroRecord;
        internal TextBlock Label_Version;
        internal UC_MacroModule MacroModule;
        internal UC_ProfileModule ProfileModule;
        internal Border BottomLine;
        internal Border Border_Caret;
        /// <summary>
        /// This is a BeginStoryboard action wrapping a fresh Storyboard. Being a trigger action
        /// rather than a UIElement, it is never put in a panel and is reachable only through this
        /// field.
        /// </summary>
        internal BeginStoryboard CaretStoryBoard;

        /// <summary>
        /// Loaded and Unloaded fire only once the control enters or leaves a tree, so subscribing
        /// them before any child exists is fine. The four tab radios share one parent and no
        /// GroupName is set here, so WPF groups them: checking one unchecks the others. The five
        /// Build calls must precede the final AddChildren, because they are what create
        /// Canvas_Button, Canvas_Sensor, Canvas_POWER, Canvas_GearMode and MacroSettingBorder. Root
        /// children render in list order, so Border_Caret, added last, draws above everything at
        /// equal ZIndex.
        /// </summary>
        private void InitializeComponent()
        {
            Loaded += UserControl_Loaded;
            Unloaded += UserControl_Unloaded;

            Canvas_PopContent = new Canvas();

            Canvas_Commands_MainItem = new Canvas();
            RadioButton_Buttons = new RadioButton();
            RadioButton_Buttons.Checked += RadioButton_Buttons_Checked;
            RadioButton_Sensor = new RadioButton();
            RadioButton_Sensor.Checked += RadioButton_Sensor_Checked;
            RadioButton_power = new RadioButton();
            RadioButton_power.Checked += RadioButton_power_Checked;
            RadioButton_GearMode = new RadioButton();
            RadioButton_GearMode.Checked += RadioButton_GearMode_Checked;
            Button_Close = new Button();
            Button_Close.Click += Button_Close_Click;
            AddChildren(Canvas_Commands_MainItem, RadioButton_Buttons, RadioButton_Sensor, RadioButton_power, RadioButton_GearMode, Button_Close);

            BuildButtonPage();
            BuildSensorPage();
            BuildPowerPage();
            BuildGearModePage();
            BuildMacroSettingPage();

            Button_Apply = new Button();
            Button_Apply.Click += Button_Apply_Click;
            Sensor_Apply = new Button();
            Sensor_Apply.Click += Sensor_Apply_Click;
            POWER_Apply = new Button();
            POWER_Apply.Click += POWER_Apply_Click;
            GearMode_Apply = new Button();
            GearMode_Apply.Click += GearMode_Apply_Click;

            _Border = new Border();
            CheckBox_MacroRecord = new CheckBox();
            CheckBox_MacroRecord.Checked += CheckBox_MacroRecord_Checked;
            CheckBox_MacroRecord.Unchecked += CheckBox_MacroRecord_Unchecked;
            Label_Version = new TextBlock();
            MacroModule = new UC_MacroModule();
            ProfileModule = new UC_ProfileModule();
            BottomLine = new Border();
            Border_Caret = new Border();
            CaretStoryBoard = new BeginStoryboard { Storyboard = new Storyboard() };

            var root = new Canvas();
            AddChildren(root,
                Canvas_PopContent, Canvas_Commands_MainItem,
                Canvas_Button, Canvas_Sensor, Canvas_POWER, Canvas_GearMode, MacroSettingBorder,
                Button_Apply, Sensor_Apply, POWER_Apply, GearMode_Apply,
                _Border, CheckBox_MacroRecord, Label_Version, MacroModule, ProfileModule,
                BottomLine, Border_Caret);
            Content = root;
        }

        /// <summary>
        /// Creates the button page and everything in it, then fills Canvas_Button in one
        /// AddChildren call. Every field passed to that call must already be assigned, because the
        /// call only appends the references it receives.
        /// </summary>
        private void BuildButtonPage()
        {
            Canvas_Button = new Canvas();
            VERSA300ELITE_png = new Image();

            _1 = new Path();
            Line_1 = new Path();
            // All eight setting radios come from CreateButtonSettingRadio, so they share one set
            // of handlers. They also share Canvas_Button as parent, so they form one radio group:
            // checking a slot fires Unchecked on the slot that was checked before.
            RadioButton_ButtonSetting1 = CreateButtonSettingRadio();
            _2 = new Path();
            Line_2 = new Path();
            RadioButton_ButtonSetting2 = CreateButtonSettingRadio();
            _3 = new Path();
            Line_3 = new Path();
            RadioButton_ButtonSetting3 = CreateButtonSettingRadio();
            _4 = new Path();
            Line_4 = new Path();
            RadioButton_ButtonSetting4 = CreateButtonSettingRadio();
            _5 = new Path();
            Line_5 = new Path();
            RadioButton_ButtonSetting5 = CreateButtonSettingRadio();
            _6 = new Path();
            Line_6 = new Path();
            RadioButton_ButtonSetting6 = CreateButtonSettingRadio();
            _7 = new Path();
            Line_7 = new Path();
            RadioButton_ButtonSetting7 = CreateButtonSettingRadio();
            _8 = new Path();
            Line_8 = new Path();
            RadioButton_ButtonSetting8 = CreateButtonSettingRadio();

            UI_Button_Battery_Chargeing_Icon = new Grid();
            UI_Button_Battery_ChargingIcon_Object = new BatterychargeIcon();
            UI_Button_Battery_Icon = new Image();
            UI_Button_Battery_Border = new Border();
            // No row or column definitions are given to this Grid here, so all three children
            // share its single cell and overlap. UI_Button_Battery_Border is added last and
            // therefore draws on top.
            AddChildren(UI_Button_Battery_Chargeing_Icon, UI_Button_Battery_ChargingIcon_Object, UI_Button_Battery_Icon, UI_Button_Battery_Border);
            Textblock_Battery_ButtonPage = new TextBlock();

            // The actions selector is added directly to Canvas_Button. The mouse button,
            // multimedia and DPI combo boxes below are each wrapped in their own Canvas, and only
            // that wrapper is added to the page.
            ComboBox_1_ActionsSelector = CreateComboBox(ComboBox_ActionsSelector_SelectionChanged, ComboBox_ActionsSelector_PreviewMouseWheel);

            Canvas_1_MouseButtons = new Canvas();
            ComboBox_1_MouseButton = CreateComboBox(ComboBox_1_MouseButton_SelectionChanged, ComboBox_1_MouseButton_PreviewMouseWheel);
            // An element can have only one parent panel. ComboBox_1_MouseButton already belongs to
            // Canvas_1_MouseButtons, so adding it to Canvas_Button as well would throw.
            Canvas_1_MouseButtons.Children.Add(ComboBox_1_MouseButton);

            Canvas_1_Multimedia = new Canvas();
            ComboBox_1_Multimedia = CreateComboBox(ComboBox_1_Multimedia_SelectionChanged, ComboBox_1_Multimedia_PreviewMouseWheel);
            Canvas_1_Multimedia.Children.Add(ComboBox_1_Multimedia);

            Canvas_1_DPIButton = new Canvas();
            ComboBox_1_DPIButton = CreateComboBox(ComboBox_1_DPIButton_SelectionChanged, ComboBox_1_DPIButton_PreviewMouseWheel);
            Canvas_1_DPIButton.Children.Add(ComboBox_1_DPIButton);

            Canvas_Macro = new Canvas();
            VERSA300Elite_Button_Macro_Editor = new Button();
            // The editor button's Click goes to GM51_Button_Macro_Editor_Click, and the button is
            // the only child of Canvas_Macro.
            VERSA300Elite_Button_Macro_Editor.Click += GM51_Button_Macro_Editor_Click;
            Canvas_Macro.Children.Add(VERSA300Elite_Button_Macro_Editor);

            // Argument order sets drawing order within the page. For each slot, _n comes first,
            // then Line_n, then its radio, so the radio draws over both paths. The selector
            // canvases, added last, draw over the picture and the slots.
            AddChildren(Canvas_Button,
                VERSA300ELITE_png,
                _1, Line_1, RadioButton_ButtonSetting1,
                _2, Line_2, RadioButton_ButtonSetting2,
                _3, Line_3, RadioButton_ButtonSetting3,
                _4, Line_4, RadioButton_ButtonSetting4,
                _5, Line_5, RadioButton_ButtonSetting5,
                _6, Line_6, RadioButton_ButtonSetting6,
                _7, Line_7, RadioButton_ButtonSetting7,
                _8, Line_8, RadioButton_ButtonSetting8,
                UI_Button_Battery_Chargeing_Icon, Textblock_Battery_ButtonPage,
                ComboBox_1_ActionsSelector, Canvas_1_MouseButtons, Canvas_1_Multimedia, Canvas_1_DPIButton, Canvas_Macro);
        }

        /// <summary>
        /// Builds the sensor page: five DPI levels joined by four connector rectangles, the shared
        /// DPI slider group, and the polling rate, lift, angle snap and motion sync controls.
        /// </summary>
        private void BuildSensorPage()
        {
            Canvas_Sensor = new Canvas();

            // CreateDpiBackground returns the inner WrapPanel and TextBlock through out
            // parameters, straight into their fields. Only the returned Border is added to
            // Canvas_Sensor, because the other two already hang below it.
            DPI_1_BG = CreateDpiBackground(out DPL_1_All_Value, out Textblock_DPI_1_ALL);
            // Each DPI level gets its own four handlers, so the level is known from which handler
            // runs. All five radios share Canvas_Sensor as parent and so form one radio group.
            RadioButton_DPI_1 = CreateDpiRadio(RadioButton_DPI_1_Checked, RadioButton_DPI_1_Unchecked, RadioButton_DPI_1_MouseEnter, RadioButton_DPI_1_MouseLeave);
            // The digits in each connector name give the two levels it joins: 12, 23, 34 and 45.
            DPI_Line_12 = new Rectangle();
            DPI_2_BG = CreateDpiBackground(out DPL_2_All_Value, out Textblock_DPI_2_ALL);
            RadioButton_DPI_2 = CreateDpiRadio(RadioButton_DPI_2_Checked, RadioButton_DPI_2_Unchecked, RadioButton_DPI_2_MouseEnter, RadioButton_DPI_2_MouseLeave);
            DPI_Line_23 = new Rectangle();
            DPI_3_BG = CreateDpiBackground(out DPL_3_All_Value, out Textblock_DPI_3_ALL);
            RadioButton_DPI_3 = CreateDpiRadio(RadioButton_DPI_3_Checked, RadioButton_DPI_3_Unchecked, RadioButton_DPI_3_MouseEnter, RadioButton_DPI_3_MouseLeave);
            DPI_Line_34 = new Rectangle();
            DPI_4_BG = CreateDpiBackground(out DPL_4_All_Value, out Textblock_DPI_4_ALL);
            RadioButton_DPI_4 = CreateDpiRadio(RadioButton_DPI_4_Checked, RadioButton_DPI_4_Unchecked, RadioButton_DPI_4_MouseEnter, RadioButton_DPI_4_MouseLeave);
            DPI_Line_45 = new Rectangle();
            DPI_5_BG = CreateDpiBackground(out DPL_5_All_Value, out Textblock_DPI_5_ALL);
            RadioButton_DPI_5 = CreateDpiRadio(RadioButton_DPI_5_Checked, RadioButton_DPI_5_Unchecked, RadioButton_DPI_5_MouseEnter, RadioButton_DPI_5_MouseLeave);

            // DPIAll groups the down and up buttons, the slider, the value text box and its caret.
            // The text box gets six handlers covering text changes, key presses, typed input,
            // selection and focus.
            DPIAll = new Canvas();
            DPI_ALL_Down = new Button();
            DPI_ALL_Down.Click += DPI_ALL_Down_Click;
            Slider_DPI_All_NEW = new Slider();
            Slider_DPI_All_NEW.ValueChanged += Slider_DPI_All_NEW_ValueChanged;
            DPI_ALL_UP = new Button();
            DPI_ALL_UP.Click += DPI_ALL_UP_Click;
            DPI_All_SliderValue = new TextBox();
            DPI_All_SliderValue.TextChanged += DPI_All_SliderValue_TextChanged;
            DPI_All_SliderValue.PreviewKeyDown += DPI_All_SliderValue_PreviewKeyDown;
            DPI_All_SliderValue.PreviewTextInput += DPI_All_SliderValue_PreviewTextInput;
            DPI_All_SliderValue.SelectionChanged += DPI_All_SliderValue_SelectionChanged;
            DPI_All_SliderValue.GotFocus += DPI_All_SliderValue_GotFocus;
            DPI_All_SliderValue.LostFocus += DPI_All_SliderValue_LostFocus;
            Caret_DPI = new Border();
            CaretStoryBoard_DPI = new Storyboard();
            // Storyboards are not UIElements, so CaretStoryBoard_DPI stays in its field and is not
            // added to DPIAll alongside Caret_DPI.
            AddChildren(DPIAll, DPI_ALL_Down, Slider_DPI_All_NEW, DPI_ALL_UP, DPI_All_SliderValue, Caret_DPI);

            ComboBox_PollingRateSwitch = CreateComboBox(ComboBox_PollingRateSwitch_SelectionChanged, ComboBox_PollingRateSwitch_PreviewMouseWheel);
            Textbolck_LiftSwitch = new TextBlock();
            ComboBox_LiftSwitch = CreateComboBox(ComboBox_LiftSwitch_SelectionChanged, ComboBox_LiftSwitch_PreviewMouseWheel);
            Textbolck_AngleSnap = new TextBlock();
            CheckBox_AngleSnap = new CheckBox();
            Textbolck_MotionSync = new TextBlock();
            CheckBox_MotionSync = new CheckBox();
            // The hint button is kept in a local, not a field. After this method it is reachable
            // only through Canvas_Sensor or as the sender of its events.
            Button sensorHintButton = CreateHintButton();
            Sensor_Hint = new Border();

            // Sensor_Hint is the last child, so at equal ZIndex it draws over every other sensor
            // control, including the hint button added just before it.
            AddChildren(Canvas_Sensor,
                DPI_1_BG, RadioButton_DPI_1, DPI_Line_12,
                DPI_2_BG, RadioButton_DPI_2, DPI_Line_23,
                DPI_3_BG, RadioButton_DPI_3, DPI_Line_34,
                DPI_4_BG, RadioButton_DPI_4, DPI_Line_45,
                DPI_5_BG, RadioButton_DPI_5,
                DPIAll,
                ComboBox_PollingRateSwitch,
                Textbolck_LiftSwitch, ComboBox_LiftSwitch,
                Textbolck_AngleSnap, CheckBox_AngleSnap,
                Textbolck_MotionSync, CheckBox_MotionSync,
                sensorHintButton, Sensor_Hint);
        }

        /// <summary>
        /// Builds the power page. The OSD alert and opacity controls live in two single-child
        /// Borders, which are added to Canvas_POWER next to the check boxes.
        /// </summary>
        private void BuildPowerPage()
        {
            Canvas_POWER = new Canvas();

            // CheckBox_LEDSleepMode sits alone in Canvas_LEDSleepMode; that Canvas, not the check
            // box, is the child of Canvas_POWER.
            Canvas_LEDSleepMode = new Canvas();
            CheckBox_LEDSleepMode = new CheckBox();
            CheckBox_LEDSleepMode.Checked += CheckBox_LEDSleepMode_Checked;
            CheckBox_LEDSleepMode.Unchecked += CheckBox_LEDSleepMode_Unchecked;
            Canvas_LEDSleepMode.Children.Add(CheckBox_LEDSleepMode);

            UI_POEWR_Right_Line = new Rectangle();
            UI_LBOSD_Textblock = new TextBlock();
            CheckBox_LowbatteryOSD = new CheckBox();
            CheckBox_LowbatteryOSD.Checked += CheckBox_LowbatteryOSD_Checked;
            CheckBox_LowbatteryOSD.Unchecked += CheckBox_LowbatteryOSD_Unchecked;
            Textblock_OSDOpacitySetting = new TextBlock();
            Button_OSDOpacitySetting = new Button();
            Button_OSDOpacitySetting.Click += Button_OSDOpacitySetting_Click;
            Textblock_OSDAlertSetting = new TextBlock();
            Button_OSDAlertSetting = new Button();
            Button_OSDAlertSetting.Click += Button_OSDAlertSetting_Click;

            OSD_Alert_Message = new Border();
            // The three time boxes come from CreateTimebox, so they share Timebox_PreviewKeyDown
            // but each has its own focus and selection handlers. Each box is followed by its caret
            // Border in alertContent, so the caret draws above its box.
            Timebox_30 = CreateTimebox(Timebox_30_GotFocus, Timebox_30_LostFocus, Timebox_30_SelectionChanged);
            Caret_30 = new Border();
            CaretStoryBoard_30 = new Storyboard();
            Timebox_20 = CreateTimebox(Timebox_20_GotFocus, Timebox_20_LostFocus, Timebox_20_SelectionChanged);
            Caret_20 = new Border();
            CaretStoryBoard_20 = new Storyboard();
            Timebox_10 = CreateTimebox(Timebox_10_GotFocus, Timebox_10_LostFocus, Timebox_10_SelectionChanged);
            Caret_10 = new Border();
            CaretStoryBoard_10 = new Storyboard();
            var alertContent = new Canvas();
            AddChildren(alertContent, Timebox_30, Caret_30, Timebox_20, Caret_20, Timebox_10, Caret_10);
            // A Border holds only one child, so the six alert elements are first gathered in
            // alertContent, and that Canvas becomes the border's child.
            OSD_Alert_Message.Child = alertContent;

            OSDOpacity_Popup = new Border();
            Slider_OSD_Opacity = new Slider();
            Slider_OSD_Opacity.ValueChanged += Slider_OSD_Opacity_ValueChanged;
            // The opacity slider is the popup border's only child. Slider_OSD_Opacity_ValueChanged
            // runs on every value change, including one made from code.
            OSDOpacity_Popup.Child = Slider_OSD_Opacity;

            // As on the sensor page, this hint button lives only in a local. Power_Hint_WD and
            // Power_Hint_W are two separate borders added after it.
            Button powerHintButton = CreateHintButton();
            Power_Hint_WD = new Border();
            Power_Hint_W = new Border();

            // Power_Hint_W is added last, so at equal ZIndex it draws over Power_Hint_WD and the
            // rest of the page.
            AddChildren(Canvas_POWER,
                Canvas_LEDSleepMode, UI_POEWR_Right_Line,
                UI_LBOSD_Textblock, CheckBox_LowbatteryOSD,
                Textblock_OSDOpacitySetting, Button_OSDOpacitySetting,
                Textblock_OSDAlertSetting, Button_OSDAlertSetting,
                OSD_Alert_Message, OSDOpacity_Popup,
                powerHintButton, Power_Hint_WD, Power_Hint_W);
        }

        /// <summary>
        /// Builds the gear mode page: a dashboard image, three mode images and texts, a slider,
        /// three line borders, and three toggle buttons each followed by its instruction text.
        /// </summary>
        private void BuildGearModePage()
        {
            Canvas_GearMode = new Canvas();

            GearMode_Image_Dashboard = new Image();
            GearMode_Image_GearMode3 = new Image();
            GearMode_Image_GearMode2 = new Image();
            GearMode_Image_GearMode1 = new Image();
            GearMode_Text_GearMode3 = new TextBlock();
            GearMode_Text_GearMode2 = new TextBlock();
            GearMode_Text_GearMode1 = new TextBlock();
            Slider_GearMode = new Slider();
            Slider_GearMode.ValueChanged += Slider_GearMode_ValueChanged;
            UI_GearMode_Mode1_Line = new Border();
            UI_GearMode_Mode2_Line = new Border();
            UI_GearMode_Mode3_Line = new Border();

            // Each mode toggle gets its own four handlers. Unlike RadioButtons, ToggleButtons
            // never uncheck each other, so WPF provides no grouping between the three modes.
            UI_GearMode_Mode1_Button = new ToggleButton();
            UI_GearMode_Mode1_Button.MouseEnter += UI_GearMode_Mode1_Button_MouseEnter;
            UI_GearMode_Mode1_Button.MouseLeave += UI_GearMode_Mode1_Button_MouseLeave;
            UI_GearMode_Mode1_Button.Checked += UI_GearMode_Mode1_Button_Checked;
            UI_GearMode_Mode1_Button.Unchecked += UI_GearMode_Mode1_Button_Unchecked;
            UI_GearI_instructions = new TextBlock();

            UI_GearMode_Mode2_Button = new ToggleButton();
            UI_GearMode_Mode2_Button.MouseEnter += UI_GearMode_Mode2_Button_MouseEnter;
            UI_GearMode_Mode2_Button.MouseLeave += UI_GearMode_Mode2_Button_MouseLeave;
            UI_GearMode_Mode2_Button.Checked += UI_GearMode_Mode2_Button_Checked;
            UI_GearMode_Mode2_Button.Unchecked += UI_GearMode_Mode2_Button_Unchecked;
            UI_GearII_instructions = new TextBlock();

            UI_GearMode_Mode3_Button = new ToggleButton();
            UI_GearMode_Mode3_Button.MouseEnter += UI_GearMode_Mode3_Button_MouseEnter;
            UI_GearMode_Mode3_Button.MouseLeave += UI_GearMode_Mode3_Button_MouseLeave;
            UI_GearMode_Mode3_Button.Checked += UI_GearMode_Mode3_Button_Checked;
            UI_GearMode_Mode3_Button.Unchecked += UI_GearMode_Mode3_Button_Unchecked;
            UI_GearIII_instructions = new TextBlock();

            Button gearModeHintButton = CreateHintButton();
            Gearmode_Hint = new Border();

            // The images are added from mode 3 down to mode 1. At equal ZIndex,
            // GearMode_Image_GearMode1 therefore draws over the other two, and all three draw over
            // the dashboard image added first.
            AddChildren(Canvas_GearMode,
                GearMode_Image_Dashboard, GearMode_Image_GearMode3, GearMode_Image_GearMode2, GearMode_Image_GearMode1,
                GearMode_Text_GearMode3, GearMode_Text_GearMode2, GearMode_Text_GearMode1,
                Slider_GearMode,
                UI_GearMode_Mode1_Line, UI_GearMode_Mode2_Line, UI_GearMode_Mode3_Line,
                UI_GearMode_Mode1_Button, UI_GearI_instructions,
                UI_GearMode_Mode2_Button, UI_GearII_instructions,
                UI_GearMode_Mode3_Button, UI_GearIII_instructions,
                gearModeHintButton, Gearmode_Hint);
        }

        /// <summary>
        /// Builds the macro editing page. Everything goes into Canvas_MacroSetting, which becomes
        /// the only child of MacroSettingBorder, and that Border is what InitializeComponent adds
        /// to the root.
        /// </summary>
        private void BuildMacroSettingPage()
        {
            MacroSettingBorder = new Border();
            Canvas_MacroSetting = new Canvas();

            Button_Back = new Button();
            Button_Back.Click += Button_Back_Click;
            Button_Macro_Import = new Button();
            Button_Macro_Import.Click += Button_Macro_Import_Click;
            Button_Macro_Export = new Button();
            Button_Macro_Export.Click += Button_Macro_Export_Click;

            // Both delay radios share Canvas_MacroSetting as parent and so form one radio group.
            // Only the assign option has handlers: checking the record option fires
            // RadioButton_AssignDelayTime_Unchecked if assign was checked.
            RadioButton_RecordDelayTime = new RadioButton();
            RadioButton_AssignDelayTime = new RadioButton();
            RadioButton_AssignDelayTime.Checked += RadioButton_AssignDelayTime_Checked;
            RadioButton_AssignDelayTime.Unchecked += RadioButton_AssignDelayTime_Unchecked;

            TextBox_AssignDelayTime = new TextBox();
            TextBox_AssignDelayTime.PreviewTextInput += TextBox_PreviewTextInput;
            TextBox_AssignDelayTime.GotFocus += TextBox_GotFocus;
            TextBox_AssignDelayTime.LostFocus += TextBox_LostFocus;
            TextBox_AssignDelayTime.PreviewMouseLeftButtonDown += TextBox_AssignDelayTime_PreviewMouseLeftButtonDown;
            TextBox_AssignDelayTime.PreviewKeyDown += TextBox_PreviewKeyDown;
            TextBox_AssignDelayTime.PreviewKeyUp += TextBox_PreviewKeyUp;
            // TextBox has no CLR event for CommandManager.PreviewExecutedEvent, so the handler is
            // attached through AddHandler. This tunnelling event reaches the handler before any
            // routed command, such as Copy, Cut or Paste, runs on the box.
            TextBox_AssignDelayTime.AddHandler(CommandManager.PreviewExecutedEvent, new ExecutedRoutedEventHandler(TextBox_PreviewExecuted_CtrlV));
            TextBox_AssignDelayTime.PreviewMouseRightButtonUp += TextBox_PreviewMouseRightButtonUp;
            TextBox_AssignDelayTime.TextChanged += TextBox_AssignDelayTime_TextChanged;
            TextBox_AssignDelayTime.SelectionChanged += TextBox_SelectionChanged;
            Text_ms = new TextBlock();

            // The ListView is the ScrollViewer's content. PreviewMouseWheel tunnels, so
            // sss_PreviewMouseWheel sees wheel input before the ListView does.
            sss = new ScrollViewer();
            sss.PreviewMouseWheel += sss_PreviewMouseWheel;
            ListView_MacroSetting = new ListView();
            ListView_MacroSetting.PreviewMouseLeftButtonUp += ListView_MacroSetting_PreviewMouseLeftButtonUp;
            ListView_MacroSetting.Loaded += ListView_MacroSetting_Loaded;
            ListView_MacroSetting.SelectionChanged += ListView_MacroSetting_SelectionChanged;
            sss.Content = ListView_MacroSetting;

            // The up, down and delete line buttons each get their own Click handler.
            // Button_Default is wired to Button_Reset_Click, and testBox gets a KeyDown handler.
            MacroButton_UpLine = new Button();
            MacroButton_UpLine.Click += Button_UpLine_Click;
            MacroButton_DownLine = new Button();
            MacroButton_DownLine.Click += Button_DownLine_Click;
            MacroButton_DeleteLine = new Button();
            MacroButton_DeleteLine.Click += Button_DeleteLine_Click;
            Button_Default = new Button();
            Button_Default.Click += Button_Reset_Click;
            Button_Clear = new Button();
            Button_Clear.Click += Button_Clear_Click;
            testBox = new TextBox();
            testBox.KeyDown += TestBox_KeyDown;
            Macro_Apply = new Button();
            Macro_Apply.Click += Button_MacroApply_Click;

            AddChildren(Canvas_MacroSetting,
                Button_Back, Button_Macro_Import, Button_Macro_Export,
                RadioButton_RecordDelayTime, RadioButton_AssignDelayTime, TextBox_AssignDelayTime, Text_ms,
                sss,
                MacroButton_UpLine, MacroButton_DownLine, MacroButton_DeleteLine,
                Button_Default, Button_Clear, testBox, Macro_Apply);
            // The child is set after the canvas is filled. The reverse order would give the same
            // tree, because the canvas is attached by reference.
            MacroSettingBorder.Child = Canvas_MacroSetting;
        }

        /// <summary>
        /// This factory is an instance method because it attaches this control's own
        /// RadioButton_ButtonSetting handlers rather than taking them as arguments. Every radio it
        /// returns gets the same four handlers.
        /// </summary>
        private RadioButton CreateButtonSettingRadio()
        {
            var radio = new RadioButton();
            radio.Checked += RadioButton_ButtonSetting_Checked;
            radio.Unchecked += RadioButton_ButtonSetting_Unchecked;
            radio.MouseEnter += RadioButton_ButtonSetting_MouseEnter;
            radio.MouseLeave += RadioButton_ButtonSetting_MouseLeave;
            return radio;
        }

        /// <summary>
        /// This factory is static because all four handlers are passed in as delegates, which lets
        /// the sensor page give each DPI level its own set. The radio is returned without a parent.
        /// </summary>
        private static RadioButton CreateDpiRadio(RoutedEventHandler isChecked, RoutedEventHandler isUnchecked, MouseEventHandler mouseEnter, MouseEventHandler mouseLeave)
        {
            var radio = new RadioButton();
            radio.Checked += isChecked;
            radio.Unchecked += isUnchecked;
            radio.MouseEnter += mouseEnter;
            radio.MouseLeave += mouseLeave;
            return radio;
        }

        /// <summary>
        /// Returns a Border whose child is a WrapPanel holding one TextBlock, and passes the panel
        /// and text block back through out parameters. Callers should add only the Border to a
        /// panel, because the other two already have parents.
        /// </summary>
        private static Border CreateDpiBackground(out WrapPanel valuePanel, out TextBlock valueText)
        {
            valueText = new TextBlock();
            valuePanel = new WrapPanel();
            valuePanel.Children.Add(valueText);
            return new Border { Child = valuePanel };
        }

        /// <summary>
        /// Attaches the selection handler and a tunnelling wheel handler; PreviewMouseWheel reaches
        /// that handler before the combo box's own wheel handling. For example, ComboBox_LiftSwitch
        /// gets ComboBox_LiftSwitch_SelectionChanged and ComboBox_LiftSwitch_PreviewMouseWheel.
        /// </summary>
        private static ComboBox CreateComboBox(SelectionChangedEventHandler selectionChanged, MouseWheelEventHandler previewMouseWheel)
        {
            var comboBox = new ComboBox();
            comboBox.SelectionChanged += selectionChanged;
            comboBox.PreviewMouseWheel += previewMouseWheel;
            return comboBox;
        }

        /// <summary>
        /// All three hint buttons get the same Button_MouseEnter and Button_MouseLeave handlers, so
        /// those handlers can tell them apart only through the event sender.
        /// </summary>
        private Button CreateHintButton()
        {
            var button = new Button();
            button.MouseEnter += Button_MouseEnter;
            button.MouseLeave += Button_MouseLeave;
            return button;
        }

        /// <summary>
        /// Timebox_PreviewKeyDown is attached to every time box, while the focus and selection
        /// handlers are supplied per box. The third parameter is a RoutedEventHandler because that
        /// is the type of TextBox.SelectionChanged.
        /// </summary>
        private TextBox CreateTimebox(RoutedEventHandler gotFocus, RoutedEventHandler lostFocus, RoutedEventHandler selectionChanged)
        {
            var timebox = new TextBox();
            timebox.PreviewKeyDown += Timebox_PreviewKeyDown;
            timebox.GotFocus += gotFocus;
            timebox.LostFocus += lostFocus;
            timebox.SelectionChanged += selectionChanged;
            return timebox;
        }

        /// <summary>
        /// Appends children in argument order, which becomes their drawing order at equal ZIndex.
        /// An empty list adds nothing, and a child that already has a parent makes Children.Add
        /// throw.
        /// </summary>
        private static void AddChildren(Panel panel, params UIElement[] children)
        {
            foreach (UIElement child in children)
            {
                panel.Children.Add(child);
            }
        }
    }
}
