/*
 * Builds this control's whole visual tree in code, with no markup. InitializeComponent creates
 * every element, names it through Named, wires it to handlers in the other parts of this partial
 * class, nests it under one of the page canvases, and finally places everything in a root Grid set
 * as Content. The pages (button mapping, sensor, power, gear mode, macro editing) and the apply
 * buttons all sit in the Grid's default cell, so they overlap. Every field here stays null until
 * InitializeComponent has run, so any code that reads these fields needs that call first.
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
    /// UC_VERSA300Elite 的版面元件
    /// </summary>
    public partial class UC_VERSA300Elite : System.Windows.Controls.UserControl
    {
        #region 版面元件

        /// <summary>
        /// Added to the root Grid first, so every later sibling is drawn above it.
        /// </summary>
        internal Canvas Canvas_PopContent;
        internal Canvas Canvas_Commands_MainItem;
        internal RadioButton RadioButton_Buttons;
        internal RadioButton RadioButton_Sensor;
        internal RadioButton RadioButton_power;
        internal RadioButton RadioButton_GearMode;
        internal Button Button_Close;

        //按鍵設定頁
        internal Canvas Canvas_Button;
        internal Image VERSA300ELITE_png;
        /// <summary>
        /// The Path, line and setting radio button for each of the eight buttons form a triple, and
        /// Canvas_Button receives the triples in that order.
        /// </summary>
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
        /// <summary>
        /// The three canvases that follow each hold a single combo box with its own selection and
        /// wheel handlers.
        /// </summary>
        internal ComboBox ComboBox_1_ActionsSelector;
        internal Canvas Canvas_1_MouseButtons;
        internal ComboBox ComboBox_1_MouseButton;
        internal Canvas Canvas_1_Multimedia;
        internal ComboBox ComboBox_1_Multimedia;
        internal Canvas Canvas_1_DPIButton;
        internal ComboBox ComboBox_1_DPIButton;
        internal Canvas Canvas_Macro;
        /// <summary>
        /// Its Click goes to GM51_Button_Macro_Editor_Click.
        /// </summary>
        internal Button VERSA300Elite_Button_Macro_Editor;

        //感應器設定頁
        internal Canvas Canvas_Sensor;
        /// <summary>
        /// Each of the five DPI stages has a Border holding a WrapPanel holding a TextBlock, plus a
        /// radio button with four handlers. The four Rectangles sit between consecutive stages, so
        /// there is one fewer connector than stages.
        /// </summary>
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
        /// <summary>
        /// Groups the down and up buttons, the slider, the value text box and its caret on one
        /// canvas.
        /// </summary>
        internal Canvas DPIAll;
        internal Button DPI_ALL_Down;
        internal Slider Slider_DPI_All_NEW;
        internal Button DPI_ALL_UP;
        internal TextBox DPI_All_SliderValue;
        internal Border Caret_DPI;
        /// <summary>
        /// Created as an empty Storyboard and not attached to Caret_DPI here; CaretStoryBoard_10,
        /// _20 and _30 are created the same way.
        /// </summary>
        internal Storyboard CaretStoryBoard_DPI;
        internal ComboBox ComboBox_PollingRateSwitch;
        internal TextBlock Textbolck_LiftSwitch;
        internal ComboBox ComboBox_LiftSwitch;
        internal TextBlock Textbolck_AngleSnap;
        internal CheckBox CheckBox_AngleSnap;
        internal TextBlock Textbolck_MotionSync;
        internal CheckBox CheckBox_MotionSync;
        internal Border Sensor_Hint;

        //電源設定頁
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
        /// selection handlers.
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
        internal Border Power_Hint_WD;
        internal Border Power_Hint_W;

        //Gear Mode 設定頁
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

        //巨集設定頁
        internal Border MacroSettingBorder;
        internal Canvas Canvas_MacroSetting;
        internal Button Button_Back;
        internal Button Button_Macro_Import;
        internal Button Button_Macro_Export;
        /// <summary>
        /// Has no handlers of its own; the assign option's Checked and Unchecked handlers are the
        /// ones attached.
        /// </summary>
        internal RadioButton RadioButton_RecordDelayTime;
        internal RadioButton RadioButton_AssignDelayTime;
        /// <summary>
        /// Besides its key, mouse and text handlers, it is hooked to
        /// CommandManager.PreviewExecutedEvent through AddHandler, so every command executed on it
        /// passes through TextBox_PreviewExecuted_CtrlV first.
        /// </summary>
        internal TextBox TextBox_AssignDelayTime;
        internal TextBlock Text_ms;
        /// <summary>
        /// Its Content is ListView_MacroSetting, and it has its own PreviewMouseWheel handler.
        /// </summary>
        internal ScrollViewer sss;
        internal ListView ListView_MacroSetting;
        internal Button MacroButton_UpLine;
        internal Button MacroButton_DownLine;
        internal Button MacroButton_DeleteLine;
        internal Button Button_Default;
        internal Button Button_Clear;
        internal TextBox testBox;
        internal Button Macro_Apply;

        //套用與共用元件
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
        /// Wraps a new, empty Storyboard and is not added to any trigger here.
        /// </summary>
        internal BeginStoryboard CaretStoryBoard;

        #endregion

        #region 建立版面

        /// <summary>
        /// Sets Name and returns the same element, so creating and naming fit in one expression.
        /// Setting Name in code does not register the element in a NameScope, so FindName will not
        /// find it.
        /// </summary>
        private static T Named<T>(T element, string name) where T : FrameworkElement
        {
            element.Name = name;
            return element;
        }

        /// <summary>
        /// All eight setting buttons share these four handlers, so the handlers have to tell the
        /// buttons apart by sender.
        /// </summary>
        private RadioButton CreateButtonSetting(string name)
        {
            RadioButton radioButton = Named(new RadioButton(), name);
            radioButton.Checked += RadioButton_ButtonSetting_Checked;
            radioButton.Unchecked += RadioButton_ButtonSetting_Unchecked;
            radioButton.MouseEnter += RadioButton_ButtonSetting_MouseEnter;
            radioButton.MouseLeave += RadioButton_ButtonSetting_MouseLeave;
            return radioButton;
        }

        /// <summary>
        /// The sensor, power and gear-mode pages each get one of these unnamed buttons. Each is
        /// kept only in a local variable, so after layout it can be reached only through its
        /// canvas's Children.
        /// </summary>
        private Button CreateHintButton()
        {
            Button hintButton = new Button();
            hintButton.MouseEnter += Button_MouseEnter;
            hintButton.MouseLeave += Button_MouseLeave;
            return hintButton;
        }

        /// <summary>
        /// Subscribes Loaded and Unloaded first. Each page's elements are created and wired before
        /// being added to their canvas. The order of rootGrid.Children sets the z-order, with later
        /// children on top and Border_Caret topmost. Every call builds a fresh tree and adds
        /// another Loaded and Unloaded subscription.
        /// </summary>
        public void InitializeComponent()
        {
            Loaded += UserControl_Loaded;
            Unloaded += UserControl_Unloaded;

            Grid rootGrid = new Grid();

            Canvas_PopContent = Named(new Canvas(), "Canvas_PopContent");

            //主選單
            Canvas_Commands_MainItem = Named(new Canvas(), "Canvas_Commands_MainItem");
            RadioButton_Buttons = Named(new RadioButton(), "RadioButton_Buttons");
            RadioButton_Buttons.Checked += RadioButton_Buttons_Checked;
            RadioButton_Sensor = Named(new RadioButton(), "RadioButton_Sensor");
            RadioButton_Sensor.Checked += RadioButton_Sensor_Checked;
            RadioButton_power = Named(new RadioButton(), "RadioButton_power");
            RadioButton_power.Checked += RadioButton_power_Checked;
            RadioButton_GearMode = Named(new RadioButton(), "RadioButton_GearMode");
            RadioButton_GearMode.Checked += RadioButton_GearMode_Checked;
            Canvas_Commands_MainItem.Children.Add(RadioButton_Buttons);
            Canvas_Commands_MainItem.Children.Add(RadioButton_Sensor);
            Canvas_Commands_MainItem.Children.Add(RadioButton_power);
            Canvas_Commands_MainItem.Children.Add(RadioButton_GearMode);

            Button_Close = Named(new Button(), "Button_Close");
            Button_Close.Click += Button_Close_Click;

            //按鍵設定頁
            Canvas_Button = Named(new Canvas(), "Canvas_Button");
            VERSA300ELITE_png = Named(new Image(), "VERSA300ELITE_png");
            _1 = Named(new Path(), "_1");
            Line_1 = Named(new Path(), "Line_1");
            RadioButton_ButtonSetting1 = CreateButtonSetting("RadioButton_ButtonSetting1");
            _2 = Named(new Path(), "_2");
            Line_2 = Named(new Path(), "Line_2");
            RadioButton_ButtonSetting2 = CreateButtonSetting("RadioButton_ButtonSetting2");
            _3 = Named(new Path(), "_3");
            Line_3 = Named(new Path(), "Line_3");
            RadioButton_ButtonSetting3 = CreateButtonSetting("RadioButton_ButtonSetting3");
            _4 = Named(new Path(), "_4");
            Line_4 = Named(new Path(), "Line_4");
            RadioButton_ButtonSetting4 = CreateButtonSetting("RadioButton_ButtonSetting4");
            _5 = Named(new Path(), "_5");
            Line_5 = Named(new Path(), "Line_5");
            RadioButton_ButtonSetting5 = CreateButtonSetting("RadioButton_ButtonSetting5");
            _6 = Named(new Path(), "_6");
            Line_6 = Named(new Path(), "Line_6");
            RadioButton_ButtonSetting6 = CreateButtonSetting("RadioButton_ButtonSetting6");
            _7 = Named(new Path(), "_7");
            Line_7 = Named(new Path(), "Line_7");
            RadioButton_ButtonSetting7 = CreateButtonSetting("RadioButton_ButtonSetting7");
            _8 = Named(new Path(), "_8");
            Line_8 = Named(new Path(), "Line_8");
            RadioButton_ButtonSetting8 = CreateButtonSetting("RadioButton_ButtonSetting8");

            UI_Button_Battery_Chargeing_Icon = Named(new Grid(), "UI_Button_Battery_Chargeing_Icon");
            UI_Button_Battery_ChargingIcon_Object = Named(new BatterychargeIcon(), "UI_Button_Battery_ChargingIcon_Object");
            UI_Button_Battery_Icon = Named(new Image(), "UI_Button_Battery_Icon");
            UI_Button_Battery_Border = Named(new Border(), "UI_Button_Battery_Border");
            Textblock_Battery_ButtonPage = Named(new TextBlock(), "Textblock_Battery_ButtonPage");
            UI_Button_Battery_Chargeing_Icon.Children.Add(UI_Button_Battery_ChargingIcon_Object);
            UI_Button_Battery_Chargeing_Icon.Children.Add(UI_Button_Battery_Icon);
            UI_Button_Battery_Chargeing_Icon.Children.Add(UI_Button_Battery_Border);
            UI_Button_Battery_Chargeing_Icon.Children.Add(Textblock_Battery_ButtonPage);

            ComboBox_1_ActionsSelector = Named(new ComboBox(), "ComboBox_1_ActionsSelector");
            ComboBox_1_ActionsSelector.SelectionChanged += ComboBox_ActionsSelector_SelectionChanged;
            ComboBox_1_ActionsSelector.PreviewMouseWheel += ComboBox_ActionsSelector_PreviewMouseWheel;

            Canvas_1_MouseButtons = Named(new Canvas(), "Canvas_1_MouseButtons");
            ComboBox_1_MouseButton = Named(new ComboBox(), "ComboBox_1_MouseButton");
            ComboBox_1_MouseButton.SelectionChanged += ComboBox_1_MouseButton_SelectionChanged;
            ComboBox_1_MouseButton.PreviewMouseWheel += ComboBox_1_MouseButton_PreviewMouseWheel;
            Canvas_1_MouseButtons.Children.Add(ComboBox_1_MouseButton);

            Canvas_1_Multimedia = Named(new Canvas(), "Canvas_1_Multimedia");
            ComboBox_1_Multimedia = Named(new ComboBox(), "ComboBox_1_Multimedia");
            ComboBox_1_Multimedia.SelectionChanged += ComboBox_1_Multimedia_SelectionChanged;
            ComboBox_1_Multimedia.PreviewMouseWheel += ComboBox_1_Multimedia_PreviewMouseWheel;
            Canvas_1_Multimedia.Children.Add(ComboBox_1_Multimedia);

            Canvas_1_DPIButton = Named(new Canvas(), "Canvas_1_DPIButton");
            ComboBox_1_DPIButton = Named(new ComboBox(), "ComboBox_1_DPIButton");
            ComboBox_1_DPIButton.SelectionChanged += ComboBox_1_DPIButton_SelectionChanged;
            ComboBox_1_DPIButton.PreviewMouseWheel += ComboBox_1_DPIButton_PreviewMouseWheel;
            Canvas_1_DPIButton.Children.Add(ComboBox_1_DPIButton);

            Canvas_Macro = Named(new Canvas(), "Canvas_Macro");
            VERSA300Elite_Button_Macro_Editor = Named(new Button(), "VERSA300Elite_Button_Macro_Editor");
            VERSA300Elite_Button_Macro_Editor.Click += GM51_Button_Macro_Editor_Click;
            Canvas_Macro.Children.Add(VERSA300Elite_Button_Macro_Editor);

            Canvas_Button.Children.Add(VERSA300ELITE_png);
            Canvas_Button.Children.Add(_1);
            Canvas_Button.Children.Add(Line_1);
            Canvas_Button.Children.Add(RadioButton_ButtonSetting1);
            Canvas_Button.Children.Add(_2);
            Canvas_Button.Children.Add(Line_2);
            Canvas_Button.Children.Add(RadioButton_ButtonSetting2);
            Canvas_Button.Children.Add(_3);
            Canvas_Button.Children.Add(Line_3);
            Canvas_Button.Children.Add(RadioButton_ButtonSetting3);
            Canvas_Button.Children.Add(_4);
            Canvas_Button.Children.Add(Line_4);
            Canvas_Button.Children.Add(RadioButton_ButtonSetting4);
            Canvas_Button.Children.Add(_5);
            Canvas_Button.Children.Add(Line_5);
            Canvas_Button.Children.Add(RadioButton_ButtonSetting5);
            Canvas_Button.Children.Add(_6);
            Canvas_Button.Children.Add(Line_6);
            Canvas_Button.Children.Add(RadioButton_ButtonSetting6);
            Canvas_Button.Children.Add(_7);
            Canvas_Button.Children.Add(Line_7);
            Canvas_Button.Children.Add(RadioButton_ButtonSetting7);
            Canvas_Button.Children.Add(_8);
            Canvas_Button.Children.Add(Line_8);
            Canvas_Button.Children.Add(RadioButton_ButtonSetting8);
            Canvas_Button.Children.Add(UI_Button_Battery_Chargeing_Icon);
            Canvas_Button.Children.Add(ComboBox_1_ActionsSelector);
            Canvas_Button.Children.Add(Canvas_1_MouseButtons);
            Canvas_Button.Children.Add(Canvas_1_Multimedia);
            Canvas_Button.Children.Add(Canvas_1_DPIButton);
            Canvas_Button.Children.Add(Canvas_Macro);

            //感應器設定頁
            Canvas_Sensor = Named(new Canvas(), "Canvas_Sensor");

            DPI_1_BG = Named(new Border(), "DPI_1_BG");
            DPL_1_All_Value = Named(new WrapPanel(), "DPL_1_All_Value");
            Textblock_DPI_1_ALL = Named(new TextBlock(), "Textblock_DPI_1_ALL");
            DPL_1_All_Value.Children.Add(Textblock_DPI_1_ALL);
            DPI_1_BG.Child = DPL_1_All_Value;
            RadioButton_DPI_1 = Named(new RadioButton(), "RadioButton_DPI_1");
            RadioButton_DPI_1.Checked += RadioButton_DPI_1_Checked;
            RadioButton_DPI_1.Unchecked += RadioButton_DPI_1_Unchecked;
            RadioButton_DPI_1.MouseEnter += RadioButton_DPI_1_MouseEnter;
            RadioButton_DPI_1.MouseLeave += RadioButton_DPI_1_MouseLeave;
            DPI_Line_12 = Named(new Rectangle(), "DPI_Line_12");

            DPI_2_BG = Named(new Border(), "DPI_2_BG");
            DPL_2_All_Value = Named(new WrapPanel(), "DPL_2_All_Value");
            Textblock_DPI_2_ALL = Named(new TextBlock(), "Textblock_DPI_2_ALL");
            DPL_2_All_Value.Children.Add(Textblock_DPI_2_ALL);
            DPI_2_BG.Child = DPL_2_All_Value;
            RadioButton_DPI_2 = Named(new RadioButton(), "RadioButton_DPI_2");
            RadioButton_DPI_2.Checked += RadioButton_DPI_2_Checked;
            RadioButton_DPI_2.Unchecked += RadioButton_DPI_2_Unchecked;
            RadioButton_DPI_2.MouseEnter += RadioButton_DPI_2_MouseEnter;
            RadioButton_DPI_2.MouseLeave += RadioButton_DPI_2_MouseLeave;
            DPI_Line_23 = Named(new Rectangle(), "DPI_Line_23");

            DPI_3_BG = Named(new Border(), "DPI_3_BG");
            DPL_3_All_Value = Named(new WrapPanel(), "DPL_3_All_Value");
            Textblock_DPI_3_ALL = Named(new TextBlock(), "Textblock_DPI_3_ALL");
            DPL_3_All_Value.Children.Add(Textblock_DPI_3_ALL);
            DPI_3_BG.Child = DPL_3_All_Value;
            RadioButton_DPI_3 = Named(new RadioButton(), "RadioButton_DPI_3");
            RadioButton_DPI_3.Checked += RadioButton_DPI_3_Checked;
            RadioButton_DPI_3.Unchecked += RadioButton_DPI_3_Unchecked;
            RadioButton_DPI_3.MouseEnter += RadioButton_DPI_3_MouseEnter;
            RadioButton_DPI_3.MouseLeave += RadioButton_DPI_3_MouseLeave;
            DPI_Line_34 = Named(new Rectangle(), "DPI_Line_34");

            DPI_4_BG = Named(new Border(), "DPI_4_BG");
            DPL_4_All_Value = Named(new WrapPanel(), "DPL_4_All_Value");
            Textblock_DPI_4_ALL = Named(new TextBlock(), "Textblock_DPI_4_ALL");
            DPL_4_All_Value.Children.Add(Textblock_DPI_4_ALL);
            DPI_4_BG.Child = DPL_4_All_Value;
            RadioButton_DPI_4 = Named(new RadioButton(), "RadioButton_DPI_4");
            RadioButton_DPI_4.Checked += RadioButton_DPI_4_Checked;
            RadioButton_DPI_4.Unchecked += RadioButton_DPI_4_Unchecked;
            RadioButton_DPI_4.MouseEnter += RadioButton_DPI_4_MouseEnter;
            RadioButton_DPI_4.MouseLeave += RadioButton_DPI_4_MouseLeave;
            DPI_Line_45 = Named(new Rectangle(), "DPI_Line_45");

            DPI_5_BG = Named(new Border(), "DPI_5_BG");
            DPL_5_All_Value = Named(new WrapPanel(), "DPL_5_All_Value");
            Textblock_DPI_5_ALL = Named(new TextBlock(), "Textblock_DPI_5_ALL");
            DPL_5_All_Value.Children.Add(Textblock_DPI_5_ALL);
            DPI_5_BG.Child = DPL_5_All_Value;
            RadioButton_DPI_5 = Named(new RadioButton(), "RadioButton_DPI_5");
            RadioButton_DPI_5.Checked += RadioButton_DPI_5_Checked;
            RadioButton_DPI_5.Unchecked += RadioButton_DPI_5_Unchecked;
            RadioButton_DPI_5.MouseEnter += RadioButton_DPI_5_MouseEnter;
            RadioButton_DPI_5.MouseLeave += RadioButton_DPI_5_MouseLeave;

            DPIAll = Named(new Canvas(), "DPIAll");
            DPI_ALL_Down = Named(new Button(), "DPI_ALL_Down");
            DPI_ALL_Down.Click += DPI_ALL_Down_Click;
            Slider_DPI_All_NEW = Named(new Slider(), "Slider_DPI_All_NEW");
            Slider_DPI_All_NEW.ValueChanged += Slider_DPI_All_NEW_ValueChanged;
            DPI_ALL_UP = Named(new Button(), "DPI_ALL_UP");
            DPI_ALL_UP.Click += DPI_ALL_UP_Click;
            DPI_All_SliderValue = Named(new TextBox(), "DPI_All_SliderValue");
            DPI_All_SliderValue.TextChanged += DPI_All_SliderValue_TextChanged;
            DPI_All_SliderValue.PreviewKeyDown += DPI_All_SliderValue_PreviewKeyDown;
            DPI_All_SliderValue.PreviewTextInput += DPI_All_SliderValue_PreviewTextInput;
            DPI_All_SliderValue.SelectionChanged += DPI_All_SliderValue_SelectionChanged;
            DPI_All_SliderValue.GotFocus += DPI_All_SliderValue_GotFocus;
            DPI_All_SliderValue.LostFocus += DPI_All_SliderValue_LostFocus;
            Caret_DPI = Named(new Border(), "Caret_DPI");
            CaretStoryBoard_DPI = new Storyboard();
            DPIAll.Children.Add(DPI_ALL_Down);
            DPIAll.Children.Add(Slider_DPI_All_NEW);
            DPIAll.Children.Add(DPI_ALL_UP);
            DPIAll.Children.Add(DPI_All_SliderValue);
            DPIAll.Children.Add(Caret_DPI);

            ComboBox_PollingRateSwitch = Named(new ComboBox(), "ComboBox_PollingRateSwitch");
            ComboBox_PollingRateSwitch.SelectionChanged += ComboBox_PollingRateSwitch_SelectionChanged;
            ComboBox_PollingRateSwitch.PreviewMouseWheel += ComboBox_PollingRateSwitch_PreviewMouseWheel;
            Textbolck_LiftSwitch = Named(new TextBlock(), "Textbolck_LiftSwitch");
            ComboBox_LiftSwitch = Named(new ComboBox(), "ComboBox_LiftSwitch");
            ComboBox_LiftSwitch.SelectionChanged += ComboBox_LiftSwitch_SelectionChanged;
            ComboBox_LiftSwitch.PreviewMouseWheel += ComboBox_LiftSwitch_PreviewMouseWheel;
            Textbolck_AngleSnap = Named(new TextBlock(), "Textbolck_AngleSnap");
            CheckBox_AngleSnap = Named(new CheckBox(), "CheckBox_AngleSnap");
            Textbolck_MotionSync = Named(new TextBlock(), "Textbolck_MotionSync");
            CheckBox_MotionSync = Named(new CheckBox(), "CheckBox_MotionSync");
            Button sensorHintButton = CreateHintButton();
            Sensor_Hint = Named(new Border(), "Sensor_Hint");

            Canvas_Sensor.Children.Add(DPI_1_BG);
            Canvas_Sensor.Children.Add(RadioButton_DPI_1);
            Canvas_Sensor.Children.Add(DPI_Line_12);
            Canvas_Sensor.Children.Add(DPI_2_BG);
            Canvas_Sensor.Children.Add(RadioButton_DPI_2);
            Canvas_Sensor.Children.Add(DPI_Line_23);
            Canvas_Sensor.Children.Add(DPI_3_BG);
            Canvas_Sensor.Children.Add(RadioButton_DPI_3);
            Canvas_Sensor.Children.Add(DPI_Line_34);
            Canvas_Sensor.Children.Add(DPI_4_BG);
            Canvas_Sensor.Children.Add(RadioButton_DPI_4);
            Canvas_Sensor.Children.Add(DPI_Line_45);
            Canvas_Sensor.Children.Add(DPI_5_BG);
            Canvas_Sensor.Children.Add(RadioButton_DPI_5);
            Canvas_Sensor.Children.Add(DPIAll);
            Canvas_Sensor.Children.Add(ComboBox_PollingRateSwitch);
            Canvas_Sensor.Children.Add(Textbolck_LiftSwitch);
            Canvas_Sensor.Children.Add(ComboBox_LiftSwitch);
            Canvas_Sensor.Children.Add(Textbolck_AngleSnap);
            Canvas_Sensor.Children.Add(CheckBox_AngleSnap);
            Canvas_Sensor.Children.Add(Textbolck_MotionSync);
            Canvas_Sensor.Children.Add(CheckBox_MotionSync);
            Canvas_Sensor.Children.Add(sensorHintButton);
            Canvas_Sensor.Children.Add(Sensor_Hint);

            //電源設定頁
            Canvas_POWER = Named(new Canvas(), "Canvas_POWER");
            Canvas_LEDSleepMode = Named(new Canvas(), "Canvas_LEDSleepMode");
            CheckBox_LEDSleepMode = Named(new CheckBox(), "CheckBox_LEDSleepMode");
            CheckBox_LEDSleepMode.Checked += CheckBox_LEDSleepMode_Checked;
            CheckBox_LEDSleepMode.Unchecked += CheckBox_LEDSleepMode_Unchecked;
            Canvas_LEDSleepMode.Children.Add(CheckBox_LEDSleepMode);
            UI_POEWR_Right_Line = Named(new Rectangle(), "UI_POEWR_Right_Line");
            UI_LBOSD_Textblock = Named(new TextBlock(), "UI_LBOSD_Textblock");
            CheckBox_LowbatteryOSD = Named(new CheckBox(), "CheckBox_LowbatteryOSD");
            CheckBox_LowbatteryOSD.Checked += CheckBox_LowbatteryOSD_Checked;
            CheckBox_LowbatteryOSD.Unchecked += CheckBox_LowbatteryOSD_Unchecked;
            Textblock_OSDOpacitySetting = Named(new TextBlock(), "Textblock_OSDOpacitySetting");
            Button_OSDOpacitySetting = Named(new Button(), "Button_OSDOpacitySetting");
            Button_OSDOpacitySetting.Click += Button_OSDOpacitySetting_Click;
            Textblock_OSDAlertSetting = Named(new TextBlock(), "Textblock_OSDAlertSetting");
            Button_OSDAlertSetting = Named(new Button(), "Button_OSDAlertSetting");
            Button_OSDAlertSetting.Click += Button_OSDAlertSetting_Click;

            OSD_Alert_Message = Named(new Border(), "OSD_Alert_Message");
            Canvas osdAlertCanvas = new Canvas();
            Timebox_30 = Named(new TextBox(), "Timebox_30");
            Timebox_30.PreviewKeyDown += Timebox_PreviewKeyDown;
            Timebox_30.GotFocus += Timebox_30_GotFocus;
            Timebox_30.LostFocus += Timebox_30_LostFocus;
            Timebox_30.SelectionChanged += Timebox_30_SelectionChanged;
            Caret_30 = Named(new Border(), "Caret_30");
            CaretStoryBoard_30 = new Storyboard();
            Timebox_20 = Named(new TextBox(), "Timebox_20");
            Timebox_20.PreviewKeyDown += Timebox_PreviewKeyDown;
            Timebox_20.GotFocus += Timebox_20_GotFocus;
            Timebox_20.LostFocus += Timebox_20_LostFocus;
            Timebox_20.SelectionChanged += Timebox_20_SelectionChanged;
            Caret_20 = Named(new Border(), "Caret_20");
            CaretStoryBoard_20 = new Storyboard();
            Timebox_10 = Named(new TextBox(), "Timebox_10");
            Timebox_10.PreviewKeyDown += Timebox_PreviewKeyDown;
            Timebox_10.GotFocus += Timebox_10_GotFocus;
            Timebox_10.LostFocus += Timebox_10_LostFocus;
            Timebox_10.SelectionChanged += Timebox_10_SelectionChanged;
            Caret_10 = Named(new Border(), "Caret_10");
            CaretStoryBoard_10 = new Storyboard();
            osdAlertCanvas.Children.Add(Timebox_30);
            osdAlertCanvas.Children.Add(Caret_30);
            osdAlertCanvas.Children.Add(Timebox_20);
            osdAlertCanvas.Children.Add(Caret_20);
            osdAlertCanvas.Children.Add(Timebox_10);
            osdAlertCanvas.Children.Add(Caret_10);
            OSD_Alert_Message.Child = osdAlertCanvas;

            OSDOpacity_Popup = Named(new Border(), "OSDOpacity_Popup");
            Slider_OSD_Opacity = Named(new Slider(), "Slider_OSD_Opacity");
            Slider_OSD_Opacity.ValueChanged += Slider_OSD_Opacity_ValueChanged;
            OSDOpacity_Popup.Child = Slider_OSD_Opacity;

            Button powerHintButton = CreateHintButton();
            Power_Hint_WD = Named(new Border(), "Power_Hint_WD");
            Power_Hint_W = Named(new Border(), "Power_Hint_W");

            Canvas_POWER.Children.Add(Canvas_LEDSleepMode);
            Canvas_POWER.Children.Add(UI_POEWR_Right_Line);
            Canvas_POWER.Children.Add(UI_LBOSD_Textblock);
            Canvas_POWER.Children.Add(CheckBox_LowbatteryOSD);
            Canvas_POWER.Children.Add(Textblock_OSDOpacitySetting);
            Canvas_POWER.Children.Add(Button_OSDOpacitySetting);
            Canvas_POWER.Children.Add(Textblock_OSDAlertSetting);
            Canvas_POWER.Children.Add(Button_OSDAlertSetting);
            Canvas_POWER.Children.Add(OSD_Alert_Message);
            Canvas_POWER.Children.Add(OSDOpacity_Popup);
            Canvas_POWER.Children.Add(powerHintButton);
            Canvas_POWER.Children.Add(Power_Hint_WD);
            Canvas_POWER.Children.Add(Power_Hint_W);

            //Gear Mode 設定頁
            Canvas_GearMode = Named(new Canvas(), "Canvas_GearMode");
            GearMode_Image_Dashboard = Named(new Image(), "GearMode_Image_Dashboard");
            GearMode_Image_GearMode3 = Named(new Image(), "GearMode_Image_GearMode3");
            GearMode_Image_GearMode2 = Named(new Image(), "GearMode_Image_GearMode2");
            GearMode_Image_GearMode1 = Named(new Image(), "GearMode_Image_GearMode1");
            GearMode_Text_GearMode3 = Named(new TextBlock(), "GearMode_Text_GearMode3");
            GearMode_Text_GearMode2 = Named(new TextBlock(), "GearMode_Text_GearMode2");
            GearMode_Text_GearMode1 = Named(new TextBlock(), "GearMode_Text_GearMode1");
            Slider_GearMode = Named(new Slider(), "Slider_GearMode");
            Slider_GearMode.ValueChanged += Slider_GearMode_ValueChanged;
            UI_GearMode_Mode1_Line = Named(new Border(), "UI_GearMode_Mode1_Line");
            UI_GearMode_Mode2_Line = Named(new Border(), "UI_GearMode_Mode2_Line");
            UI_GearMode_Mode3_Line = Named(new Border(), "UI_GearMode_Mode3_Line");
            UI_GearMode_Mode1_Button = Named(new ToggleButton(), "UI_GearMode_Mode1_Button");
            UI_GearMode_Mode1_Button.MouseEnter += UI_GearMode_Mode1_Button_MouseEnter;
            UI_GearMode_Mode1_Button.MouseLeave += UI_GearMode_Mode1_Button_MouseLeave;
            UI_GearMode_Mode1_Button.Checked += UI_GearMode_Mode1_Button_Checked;
            UI_GearMode_Mode1_Button.Unchecked += UI_GearMode_Mode1_Button_Unchecked;
            UI_GearI_instructions = Named(new TextBlock(), "UI_GearI_instructions");
            UI_GearMode_Mode2_Button = Named(new ToggleButton(), "UI_GearMode_Mode2_Button");
            UI_GearMode_Mode2_Button.MouseEnter += UI_GearMode_Mode2_Button_MouseEnter;
            UI_GearMode_Mode2_Button.MouseLeave += UI_GearMode_Mode2_Button_MouseLeave;
            UI_GearMode_Mode2_Button.Checked += UI_GearMode_Mode2_Button_Checked;
            UI_GearMode_Mode2_Button.Unchecked += UI_GearMode_Mode2_Button_Unchecked;
            UI_GearII_instructions = Named(new TextBlock(), "UI_GearII_instructions");
            UI_GearMode_Mode3_Button = Named(new ToggleButton(), "UI_GearMode_Mode3_Button");
            UI_GearMode_Mode3_Button.MouseEnter += UI_GearMode_Mode3_Button_MouseEnter;
            UI_GearMode_Mode3_Button.MouseLeave += UI_GearMode_Mode3_Button_MouseLeave;
            UI_GearMode_Mode3_Button.Checked += UI_GearMode_Mode3_Button_Checked;
            UI_GearMode_Mode3_Button.Unchecked += UI_GearMode_Mode3_Button_Unchecked;
            UI_GearIII_instructions = Named(new TextBlock(), "UI_GearIII_instructions");
            Button gearModeHintButton = CreateHintButton();
            Gearmode_Hint = Named(new Border(), "Gearmode_Hint");

            Canvas_GearMode.Children.Add(GearMode_Image_Dashboard);
            Canvas_GearMode.Children.Add(GearMode_Image_GearMode3);
            Canvas_GearMode.Children.Add(GearMode_Image_GearMode2);
            Canvas_GearMode.Children.Add(GearMode_Image_GearMode1);
            Canvas_GearMode.Children.Add(GearMode_Text_GearMode3);
            Canvas_GearMode.Children.Add(GearMode_Text_GearMode2);
            Canvas_GearMode.Children.Add(GearMode_Text_GearMode1);
            Canvas_GearMode.Children.Add(Slider_GearMode);
            Canvas_GearMode.Children.Add(UI_GearMode_Mode1_Line);
            Canvas_GearMode.Children.Add(UI_GearMode_Mode2_Line);
            Canvas_GearMode.Children.Add(UI_GearMode_Mode3_Line);
            Canvas_GearMode.Children.Add(UI_GearMode_Mode1_Button);
            Canvas_GearMode.Children.Add(UI_GearI_instructions);
            Canvas_GearMode.Children.Add(UI_GearMode_Mode2_Button);
            Canvas_GearMode.Children.Add(UI_GearII_instructions);
            Canvas_GearMode.Children.Add(UI_GearMode_Mode3_Button);
            Canvas_GearMode.Children.Add(UI_GearIII_instructions);
            Canvas_GearMode.Children.Add(gearModeHintButton);
            Canvas_GearMode.Children.Add(Gearmode_Hint);

            //巨集設定頁
            MacroSettingBorder = Named(new Border(), "MacroSettingBorder");
            Canvas_MacroSetting = Named(new Canvas(), "Canvas_MacroSetting");
            Button_Back = Named(new Button(), "Button_Back");
            Button_Back.Click += Button_Back_Click;
            Button_Macro_Import = Named(new Button(), "Button_Macro_Import");
            Button_Macro_Import.Click += Button_Macro_Import_Click;
            Button_Macro_Export = Named(new Button(), "Button_Macro_Export");
            Button_Macro_Export.Click += Button_Macro_Export_Click;
            RadioButton_RecordDelayTime = Named(new RadioButton(), "RadioButton_RecordDelayTime");
            RadioButton_AssignDelayTime = Named(new RadioButton(), "RadioButton_AssignDelayTime");
            RadioButton_AssignDelayTime.Checked += RadioButton_AssignDelayTime_Checked;
            RadioButton_AssignDelayTime.Unchecked += RadioButton_AssignDelayTime_Unchecked;
            TextBox_AssignDelayTime = Named(new TextBox(), "TextBox_AssignDelayTime");
            TextBox_AssignDelayTime.PreviewTextInput += TextBox_PreviewTextInput;
            TextBox_AssignDelayTime.GotFocus += TextBox_GotFocus;
            TextBox_AssignDelayTime.LostFocus += TextBox_LostFocus;
            TextBox_AssignDelayTime.PreviewMouseLeftButtonDown += TextBox_AssignDelayTime_PreviewMouseLeftButtonDown;
            TextBox_AssignDelayTime.PreviewKeyDown += TextBox_PreviewKeyDown;
            TextBox_AssignDelayTime.PreviewKeyUp += TextBox_PreviewKeyUp;
            TextBox_AssignDelayTime.AddHandler(CommandManager.PreviewExecutedEvent,
                new ExecutedRoutedEventHandler(TextBox_PreviewExecuted_CtrlV));
            TextBox_AssignDelayTime.PreviewMouseRightButtonUp += TextBox_PreviewMouseRightButtonUp;
            TextBox_AssignDelayTime.TextChanged += TextBox_AssignDelayTime_TextChanged;
            TextBox_AssignDelayTime.SelectionChanged += TextBox_SelectionChanged;
            Text_ms = Named(new TextBlock(), "Text_ms");
            sss = Named(new ScrollViewer(), "sss");
            sss.PreviewMouseWheel += sss_PreviewMouseWheel;
            ListView_MacroSetting = Named(new ListView(), "ListView_MacroSetting");
            ListView_MacroSetting.PreviewMouseLeftButtonUp += ListView_MacroSetting_PreviewMouseLeftButtonUp;
            ListView_MacroSetting.Loaded += ListView_MacroSetting_Loaded;
            ListView_MacroSetting.SelectionChanged += ListView_MacroSetting_SelectionChanged;
            sss.Content = ListView_MacroSetting;
            MacroButton_UpLine = Named(new Button(), "MacroButton_UpLine");
            MacroButton_UpLine.Click += Button_UpLine_Click;
            MacroButton_DownLine = Named(new Button(), "MacroButton_DownLine");
            MacroButton_DownLine.Click += Button_DownLine_Click;
            MacroButton_DeleteLine = Named(new Button(), "MacroButton_DeleteLine");
            MacroButton_DeleteLine.Click += Button_DeleteLine_Click;
            Button_Default = Named(new Button(), "Button_Default");
            Button_Default.Click += Button_Reset_Click;
            Button_Clear = Named(new Button(), "Button_Clear");
            Button_Clear.Click += Button_Clear_Click;
            testBox = Named(new TextBox(), "testBox");
            testBox.KeyDown += TestBox_KeyDown;
            Macro_Apply = Named(new Button(), "Macro_Apply");
            Macro_Apply.Click += Button_MacroApply_Click;

            Canvas_MacroSetting.Children.Add(Button_Back);
            Canvas_MacroSetting.Children.Add(Button_Macro_Import);
            Canvas_MacroSetting.Children.Add(Button_Macro_Export);
            Canvas_MacroSetting.Children.Add(RadioButton_RecordDelayTime);
            Canvas_MacroSetting.Children.Add(RadioButton_AssignDelayTime);
            Canvas_MacroSetting.Children.Add(TextBox_AssignDelayTime);
            Canvas_MacroSetting.Children.Add(Text_ms);
            Canvas_MacroSetting.Children.Add(sss);
            Canvas_MacroSetting.Children.Add(MacroButton_UpLine);
            Canvas_MacroSetting.Children.Add(MacroButton_DownLine);
            Canvas_MacroSetting.Children.Add(MacroButton_DeleteLine);
            Canvas_MacroSetting.Children.Add(Button_Default);
            Canvas_MacroSetting.Children.Add(Button_Clear);
            Canvas_MacroSetting.Children.Add(testBox);
            Canvas_MacroSetting.Children.Add(Macro_Apply);
            MacroSettingBorder.Child = Canvas_MacroSetting;

            //套用按鈕
            Button_Apply = Named(new Button(), "Button_Apply");
            Button_Apply.Click += Button_Apply_Click;
            Sensor_Apply = Named(new Button(), "Sensor_Apply");
            Sensor_Apply.Click += Sensor_Apply_Click;
            POWER_Apply = Named(new Button(), "POWER_Apply");
            POWER_Apply.Click += POWER_Apply_Click;
            GearMode_Apply = Named(new Button(), "GearMode_Apply");
            GearMode_Apply.Click += GearMode_Apply_Click;

            //巨集錄製
            _Border = Named(new Border(), "_Border");
            CheckBox_MacroRecord = Named(new CheckBox(), "CheckBox_MacroRecord");
            CheckBox_MacroRecord.Checked += CheckBox_MacroRecord_Checked;
            CheckBox_MacroRecord.Unchecked += CheckBox_MacroRecord_Unchecked;

            Label_Version = Named(new TextBlock(), "Label_Version");
            MacroModule = Named(new UC_MacroModule(), "MacroModule");
            ProfileModule = Named(new UC_ProfileModule(), "ProfileModule");
            BottomLine = Named(new Border(), "BottomLine");
            Border_Caret = Named(new Border(), "Border_Caret");
            CaretStoryBoard = new BeginStoryboard { Storyboard = new Storyboard() };

            rootGrid.Children.Add(Canvas_PopContent);
            rootGrid.Children.Add(Canvas_Commands_MainItem);
            rootGrid.Children.Add(Button_Close);
            rootGrid.Children.Add(Canvas_Button);
            rootGrid.Children.Add(Canvas_Sensor);
            rootGrid.Children.Add(Canvas_POWER);
            rootGrid.Children.Add(Canvas_GearMode);
            rootGrid.Children.Add(MacroSettingBorder);
            rootGrid.Children.Add(Button_Apply);
            rootGrid.Children.Add(Sensor_Apply);
            rootGrid.Children.Add(POWER_Apply);
            rootGrid.Children.Add(GearMode_Apply);
            rootGrid.Children.Add(_Border);
            rootGrid.Children.Add(CheckBox_MacroRecord);
            rootGrid.Children.Add(Label_Version);
            rootGrid.Children.Add(MacroModule);
            rootGrid.Children.Add(ProfileModule);
            rootGrid.Children.Add(BottomLine);
            rootGrid.Children.Add(Border_Caret);

            Content = rootGrid;
        }

        #endregion
    }
}
