/*
 * Builds this control's whole visual tree in code. Every element is a field made by its
 * initializer, so all of them exist before InitializeComponent runs. InitializeComponent
 * subscribes the class's handlers, gives each key list an item template and collapses the
 * on-demand pop-ups and groups. It then nests the fields with the static helpers Flow, Rows,
 * Halves and Hold into one root grid, which it sets as Content. The root's first row holds the
 * header controls and its second row holds the four tab grids in one shared cell; the overlays and
 * a hint canvas span both rows on top. WPF refuses a second parent, so each element may be nested
 * only once.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// keyboard profiles for presentation
    /// </summary>
    public partial class UC_Keyboard_STRIKE700_UK : System.Windows.Controls.UserControl
    {
        #region "Layout : common / popups"

        internal Canvas Canvas_PopContent = new Canvas();
        /// <summary>
        /// Subscribed to Button_Close_Click. Like every header control, it sits in the wrap panel
        /// that forms the root grid's Auto-height first row.
        /// </summary>
        internal Button Button_Close = new Button();
        internal Button Reset_To_Factory = new Button();
        internal Image image_ic_reset = new Image();

        /// <summary>
        /// Starts collapsed. Hold stacks its Yes and Cancel buttons in a StackPanel inside this
        /// grid, and the grid spans both root rows, so once shown it covers the header and the
        /// tabs.
        /// </summary>
        internal Grid ResetPopupOverlay = new Grid();
        private Button Button_Reset_PopupCancel = new Button();
        private Button Button_Reset_PopupYes = new Button();

        /// <summary>
        /// Set up the same way as ResetPopupOverlay: collapsed at start, its two buttons stacked
        /// inside it, spanning both root rows. GameMode_PopupOverlay follows the same pattern.
        /// </summary>
        internal Grid Reset_One_Profile_PopupOverlay = new Grid();
        private Button Button_Reset_One_Profile_PopupCancel = new Button();
        private Button Button_Reset_One_Profile_PopupYes = new Button();

        internal Grid GameMode_PopupOverlay = new Grid();
        private Button Button_GameMode_PopupCancel = new Button();
        private Button Button_GameMode_PopupYes = new Button();

        /// <summary>
        /// Each tab button has its own click handler. None of the four tab grids is collapsed here,
        /// so all of them start visible in one cell, with Setting_tab, added last, drawn over the
        /// rest.
        /// </summary>
        internal RadioButton RadioButton_Keyboard = new RadioButton();
        internal RadioButton RadioButton_MagneticSwitch = new RadioButton();
        internal RadioButton RadioButton_Test = new RadioButton();
        internal RadioButton RadioButton_Setting = new RadioButton();

        /// <summary>
        /// Starts collapsed and takes MouseLeftButtonDown. It sits in the header wrap panel beside
        /// the rename controls, not layered over them.
        /// </summary>
        internal Border Border_Disable_Rename = new Border();
        internal StackPanel StackPanel_Rename = new StackPanel();
        /// <summary>
        /// Subscribed to SelectionChanged, LostKeyboardFocus, KeyDown and DropDownOpened, each with
        /// its own handler.
        /// </summary>
        internal ComboBox Profile_Combobox = new ComboBox();
        /// <summary>
        /// A CheckBox, so each click flips IsChecked. Press and release come through the tunnelling
        /// Preview events, which reach the handlers before the control's own click handling.
        /// </summary>
        internal CheckBox Button_Profile_ProfileNameEdit = new CheckBox();
        internal Image img_ProfileEditIcon = new Image();
        internal Button Button_Profile_ProfileNameSave = new Button();
        internal Button Button_Profile_ProfileNameCancel = new Button();

        internal Button Btn_OpenMenu = new Button();
        internal Image img_MenuIcon = new Image();
        internal TextBlock Dongle_Warning = new TextBlock();
        internal TextBlock TextBox_GetFWVersion = new TextBlock();
        internal StackPanel img_key = new StackPanel();
        internal Image image_img_key = new Image();

        /// <summary>
        /// Hold sets this popup's Child to a StackPanel holding, in order, the FPS button and icon,
        /// the rhythm button and icon, then import, export and reset.
        /// </summary>
        internal Popup MenuPopup = new Popup();
        internal Button Btn_Menu_Export = new Button();
        internal Button Btn_Menu_Import = new Button();
        /// <summary>
        /// The FPS and rhythm menu buttons take both hover and keyboard-focus events, so mouse
        /// hover and Tab focus each reach a handler.
        /// </summary>
        internal Button Btn_Menu_FPS = new Button();
        internal Image img_FPS_Icon = new Image();
        internal Button Btn_Menu_Rhythm = new Button();
        internal Image img_Rhythm_Icon = new Image();
        internal Button Btn_Menu_Reset = new Button();

        /// <summary>
        /// These elements, from Keyboard_figure to TextBox_Battery, close the header flow after the
        /// menu popup.
        /// </summary>
        internal Grid Keyboard_figure = new Grid();
        internal Image Image_img_ID = new Image();
        internal Button Button_Calibration = new Button();
        internal Border Dongle_Hint = new Border();
        internal Grid UI_Button_Battery_Chargeing_Icon = new Grid();
        internal BatterychargeIcon UI_Button_Battery_ChargingIcon_Object = new BatterychargeIcon();
        internal Image UI_Button_Battery_Icon = new Image();
        internal TextBlock TextBox_Battery = new TextBlock();

        #endregion "Layout : common / popups"

        #region "Layout : KeyMapping tab"

        internal Grid Mapping_tab = new Grid();
        /// <summary>
        /// Its items become RadioButtons whose Tag is bound to the item's RawId and whose Content
        /// is bound to KeyName. Click, enter and leave go to RadioButton_KeyboardButton_Click and
        /// the RadioButton_Mouse handlers. Its 60,100,60,0 margin is shared with the magnetic and
        /// test key lists.
        /// </summary>
        internal ItemsControl Group_Button_KeyMapping = new ItemsControl();
        internal Border HoverInfoPanel = new Border();
        internal TextBlock Hover_KeyName = new TextBlock();
        internal TextBlock Hover_BindDesc = new TextBlock();
        internal Border Hover_Function_InfoPanel = new Border();
        internal TextBlock Hover_Function_InfoText = new TextBlock();
        internal Border Hover_SnapKey_InfoPanel = new Border();
        /// <summary>
        /// Group_SelectedKey and Button_MappingButtons are only placed in the left-half flow as
        /// siblings of the mapping buttons; nothing puts those buttons inside them.
        /// </summary>
        internal StackPanel Group_SelectedKey = new StackPanel();
        internal TextBlock Text_Btn_Key = new TextBlock();
        internal Button Btn_Key = new Button();
        internal StackPanel Button_MappingButtons = new StackPanel();
        internal TextBlock Btn_Key_Selected = new TextBlock();

        /// <summary>
        /// Each mapping kind is a RadioButton with its own click handler, and its icon image
        /// follows it in the same left-half flow.
        /// </summary>
        internal RadioButton Button_Default = new RadioButton();
        internal Image Image_ic_default = new Image();
        internal RadioButton Button_ComboKey = new RadioButton();
        internal Image Image_ic_Combo_Key = new Image();
        internal RadioButton Button_Macro = new RadioButton();
        internal Image Image_ic_Macro = new Image();
        internal RadioButton Button_Function = new RadioButton();
        internal Image Image_ic_function = new Image();
        internal RadioButton Button_Disable = new RadioButton();
        internal Image Image_ic_Disable = new Image();
        internal RadioButton Button_Snapkey = new RadioButton();
        internal Image Image_ic_Snap_Key = new Image();
        internal RadioButton Button_DKS = new RadioButton();
        internal Image Image_ic_DKS = new Image();
        internal RadioButton Button_MT = new RadioButton();
        internal Image Image_ic_MT = new Image();
        internal RadioButton Button_TGL = new RadioButton();
        internal Image Image_ic_TGL = new Image();

        /// <summary>
        /// Every settings group from here to Group_ToggleSwitch_Settings, plus MacroProfile and
        /// MacroEdit, starts collapsed. All of them share one cell in the right half's body row, so
        /// any two shown together overlap. Hold wraps each group's wrap panel in a StackPanel
        /// inside the group grid.
        /// </summary>
        internal Grid Group_ComboKeys_Settings = new Grid();
        /// <summary>
        /// The combo, DKS, MT and TGL key lists are set up in one loop. Each Basic and Extended
        /// pair shares a CheckBox template (Tag bound to RawId, Content to KeyName) whose Checked
        /// and Unchecked both go to that pair's select handler, so the handler runs on every toggle
        /// in either direction.
        /// </summary>
        internal ItemsControl ComboKeys_Basic_ItemsControl = new ItemsControl();
        internal ItemsControl ComboKeys_Extended_ItemsControl = new ItemsControl();

        internal Grid MacroProfile = new Grid();
        internal Button Macro_Add_Button = new Button();
        internal Image Image_ic_add_macro = new Image();
        internal Button BtnImportMacro = new Button();
        internal Image Image_ic_import = new Image();
        /// <summary>
        /// Gets a fixed height of 560.
        /// </summary>
        internal ListBox List_MacroDataProfile = new ListBox();

        internal Grid MacroEdit = new Grid();
        internal Button Button_MacroData_EdiBack = new Button();
        internal Image Image_ic_back_1 = new Image();
        /// <summary>
        /// A ToggleButton whose Checked and Unchecked go to separate handlers.
        /// </summary>
        internal ToggleButton CheckBox_MacroRecord = new ToggleButton();
        internal Image img_Record = new Image();
        internal CheckBox Toggle_FixedInterval = new CheckBox();
        /// <summary>
        /// Typed text passes through PreviewTextInput before it lands, and LostFocus is subscribed
        /// too.
        /// </summary>
        internal TextBox TextBox_FixedInterval = new TextBox();
        internal Button Button_MacroData_Clean = new Button();
        /// <summary>
        /// Subscribed to Loaded, SelectionChanged, DragOver, Drop and PreviewMouseWheel, and given
        /// a fixed height of 580.
        /// </summary>
        internal ListView ListView_MacroSetting = new ListView();
        internal ComboBox Button_ComboBox_MarcoMode = new ComboBox();
        /// <summary>
        /// Takes TextChanged, PreviewKeyDown and the same PreviewTextInput handler name other text
        /// boxes may share.
        /// </summary>
        internal TextBox TextBox_LoopTime = new TextBox();
        internal Button Button_MacroData_Save = new Button();

        internal Grid Group_Function_Settings = new Grid();
        /// <summary>
        /// Its template is a RadioButton with Tag bound to RawTag rather than RawId and Uid bound
        /// to KeyName. It has no Content binding and gets an appended Image child whose Source is
        /// bound to IconPath. FunctionKeys_Mouse_ItemsControl reuses the same template object.
        /// </summary>
        internal ItemsControl FunctionKeys_Normal_ItemsControl = new ItemsControl();
        internal ItemsControl FunctionKeys_Mouse_ItemsControl = new ItemsControl();

        internal Grid Group_Snap_Settings = new Grid();
        /// <summary>
        /// Its template is a RadioButton with Tag bound to RawTag and Content to KeyName, with
        /// clicks going to RadioButton_Snap_Click. MouseMove and MouseLeave are subscribed on the
        /// two list controls themselves, not on each key.
        /// </summary>
        internal ItemsControl SnapKeys_Basic_ItemsControl = new ItemsControl();
        internal ItemsControl SnapKeys_Extended_ItemsControl = new ItemsControl();
        internal Button Btn_Key1 = new Button();
        internal Button Btn_Key2 = new Button();

        internal Grid Group_DKS_Settings = new Grid();
        internal Button Btn_DKS_Notice = new Button();
        internal Image img_InfoIcon_1 = new Image();
        internal ItemsControl DKSKeys_Basic_ItemsControl = new ItemsControl();
        internal ItemsControl DKSKeys_Extended_ItemsControl = new ItemsControl();
        internal Grid RadioButton_DKS_Choose = new Grid();
        /// <summary>
        /// The four DKS radio buttons share RadioButton_DKS_Click, and DKS_Slider_press_1 and _2
        /// share Button_DKS_Slider_Click, so each handler can only tell its controls apart by
        /// sender.
        /// </summary>
        internal RadioButton RadioButton_DKS_1 = new RadioButton();
        internal TextBlock Text_DKS_1 = new TextBlock();
        private RadioButton RadioButton_DKS_2 = new RadioButton();
        internal TextBlock Text_DKS_2 = new TextBlock();
        private RadioButton RadioButton_DKS_3 = new RadioButton();
        internal TextBlock Text_DKS_3 = new TextBlock();
        private RadioButton RadioButton_DKS_4 = new RadioButton();
        internal TextBlock Text_DKS_4 = new TextBlock();
        /// <summary>
        /// These sliders are only placed in the DKS group's flow; no event is subscribed on them
        /// here.
        /// </summary>
        internal MultiRangeSlider Slider1 = new MultiRangeSlider();
        internal MultiRangeSlider Slider2 = new MultiRangeSlider();
        internal MultiRangeSlider Slider3 = new MultiRangeSlider();
        internal MultiRangeSlider Slider4 = new MultiRangeSlider();
        internal Image Image_img_press_release = new Image();
        internal Image Image_img_release_press = new Image();
        internal Image Image_img_press_release_1 = new Image();
        internal Image Image_img_release_press_1 = new Image();
        internal Button DKS_Slider_press_1 = new Button();
        internal Button DKS_Slider_press_2 = new Button();

        internal Grid Group_PressClick_Settings = new Grid();
        /// <summary>
        /// The press and click mode buttons share RadioButton_MT_Click, while MT_Slider reports
        /// through ValueChanged.
        /// </summary>
        private RadioButton RadioButton_MT_PressMode = new RadioButton();
        internal TextBlock Text_Press = new TextBlock();
        private RadioButton RadioButton_MT_ClickMode = new RadioButton();
        internal TextBlock Text_Click = new TextBlock();
        internal Slider MT_Slider = new Slider();
        internal TextBlock MT_Slider_TextBlock = new TextBlock();
        internal ItemsControl MTKeys_Basic_ItemsControl = new ItemsControl();
        internal ItemsControl MTKeys_Extended_ItemsControl = new ItemsControl();

        internal Grid Group_ToggleSwitch_Settings = new Grid();
        internal ItemsControl TGLKeys_Basic_ItemsControl = new ItemsControl();
        internal ItemsControl TGLKeys_Extended_ItemsControl = new ItemsControl();
        /// <summary>
        /// LongPress and RapidFire share RadioButton_TGL_Mode_Click, and RB_TGL_Assign has its own
        /// handler.
        /// </summary>
        internal RadioButton RB_TGL_Mode_LongPress = new RadioButton();
        internal RadioButton RB_TGL_Mode_RapidFire = new RadioButton();
        internal RadioButton RB_TGL_Assign = new RadioButton();
        internal TextBlock Text_TGL = new TextBlock();

        /// <summary>
        /// These buttons, with the macro hint and rename controls, head the right half's
        /// Auto-height first row, above whichever settings group is shown.
        /// </summary>
        internal Button SetKeyMapping = new Button();
        internal Button BackKeyMapping = new Button();
        internal Image Image_ic_back_2 = new Image();
        /// <summary>
        /// Starts collapsed; Hold sets its Child to a StackPanel holding Text_MacroError.
        /// </summary>
        internal Border Macro_error_Hint = new Border();
        internal TextBlock Text_MacroError = new TextBlock();

        #endregion "Layout : KeyMapping tab"

        #region "Layout : Magnetic tab"

        internal Grid Magnetic_tab = new Grid();
        /// <summary>
        /// Its items become CheckBoxes with Tag bound to RawId and Content to KeyName, taking
        /// click, PreviewMouseLeftButtonDown, enter and leave. The list itself takes
        /// PreviewMouseLeftButtonUp, which tunnels, so the list's handler runs before any key's.
        /// </summary>
        internal ItemsControl Group_Button_Magnetic = new ItemsControl();
        /// <summary>
        /// Lives on the hint canvas. Hold stacks in it the press image, its value, row two, a line
        /// and row three; the two rows are StackPanels, so their children go straight into them.
        /// </summary>
        internal Border HoverMagneticPanel = new Border();
        internal Image Image_img_Press_pop_1 = new Image();
        internal TextBlock HoverMag_PressTriggerValue = new TextBlock();
        internal StackPanel HoverMag_Row2 = new StackPanel();
        internal TextBlock HoverMag_Row2_RTText = new TextBlock();
        internal Image Image_img_release_pop_1 = new Image();
        internal TextBlock HoverMag_Row2_Value = new TextBlock();
        internal Rectangle HoverMag_Line2 = new Rectangle();
        internal StackPanel HoverMag_Row3 = new StackPanel();
        internal Image Image_img_release_pop_2 = new Image();
        internal TextBlock HoverMag_Row3_Value = new TextBlock();

        internal Button Button_SelectAll = new Button();
        internal Button Button_ClearAll = new Button();
        internal Button Magnetic_Reset_Key = new Button();
        internal Image image_ic_reset_1 = new Image();
        internal Grid Button_MagneticButtons = new Grid();
        internal Button Btn_AntiAccidental_Notice = new Button();
        internal Image img_InfoIcon_2 = new Image();
        /// <summary>
        /// Its click and the Checked event of each RT level button go to the same handler. That
        /// handler runs on each anti-accidental toggle and each time any level becomes checked,
        /// including when IsChecked is set from code.
        /// </summary>
        internal CheckBox CheckBox_AATrigger = new CheckBox();
        internal Button Btn_RTStab_Notice = new Button();
        internal Image img_InfoIcon_3 = new Image();
        internal RadioButton RaddioButton_RT_0 = new RadioButton();
        internal RadioButton RaddioButton_RT_1 = new RadioButton();
        internal RadioButton RaddioButton_RT_2 = new RadioButton();
        internal RadioButton RaddioButton_RT_3 = new RadioButton();
        internal RadioButton RaddioButton_RT_4 = new RadioButton();
        internal TextBlock txt_SelectedCount = new TextBlock();

        internal Image Image_img_700_Magnetic_Switch_01 = new Image();
        internal Image Image_img_700_Magnetic_Switch_02 = new Image();
        internal TranslateTransform SwitchStemTransform = new TranslateTransform();
        internal Image Image_img_700_Magnetic_Switch_03 = new Image();

        internal Grid Grid_StandardPress = new Grid();
        /// <summary>
        /// PreviewMouseLeftButtonUp goes to Slider_DragCompleted, as it does for the release and RT
        /// sliders. ValueChanged goes to VerticalSlider_ValueChanged, which also serves both
        /// deadzone sliders. ValueChanged fires at each step of a drag; the mouse-up event marks
        /// its end.
        /// </summary>
        internal Slider PressTrigger_Slider = new Slider();
        internal Image Image_img_arrow_btn_1 = new Image();
        internal Image Image_img_arrow_btn_2 = new Image();
        internal TextBlock PressTrigger_Slider_TextBlock = new TextBlock();
        internal Grid Grid_StandardRelease = new Grid();
        internal Slider ReleaseTrigger_Slider = new Slider();
        internal Image Image_img_arrow_btn_3 = new Image();
        internal Image Image_img_arrow_btn_4 = new Image();
        internal TextBlock ReleaseTrigger_Slider_TextBlock = new TextBlock();
        internal Button Button_Deadzone = new Button();

        internal Button Btn_RapidTrigger_Notice = new Button();
        internal Image img_InfoIcon_4 = new Image();
        /// <summary>
        /// Each switch has its own click handler.
        /// </summary>
        internal CheckBox CheckBox_RT_Switch = new CheckBox();
        internal CheckBox CheckBox_ReleaseSwitch = new CheckBox();
        internal Grid Grid_RTPress = new Grid();
        internal Slider RTPressTrigger_Slider = new Slider();
        /// <summary>
        /// Both RT text boxes share one LostFocus handler and one KeyDown handler.
        /// </summary>
        internal TextBox RTPressTrigger_TextBox = new TextBox();
        internal Grid Grid_RTRelease = new Grid();
        internal Slider RTReleaseTrigger_Slider = new Slider();
        internal TextBox RTReleaseTrigger_TextBox = new TextBox();
        /// <summary>
        /// These hints start collapsed and lie on the hint canvas at its corner until moved;
        /// RTStab_Hint gets a width of 300.
        /// </summary>
        internal Border RTStab_Hint = new Border();
        internal Border AntiAccidental_Hint = new Border();
        internal Border RapidTrigger_Hint = new Border();

        #endregion "Layout : Magnetic tab"

        #region "Layout : Testing tab"

        internal Grid Testing_tab = new Grid();
        /// <summary>
        /// Its items are RadioButtons with Tag bound to RawId and Content to KeyName. They have
        /// only enter and leave handlers and no click handler.
        /// </summary>
        internal ItemsControl Group_Button_Test = new ItemsControl();
        internal Border HoverTestPanel = new Border();
        internal Image Image_img_Press_pop_2 = new Image();
        internal TextBlock HoverTest_PressTriggerValue = new TextBlock();
        internal StackPanel HoverTest_Row2 = new StackPanel();
        internal TextBlock HoverTest_Row2_RTText = new TextBlock();
        internal Image Image_img_release_pop_3 = new Image();
        internal TextBlock HoverTest_Row2_Value = new TextBlock();
        internal Rectangle HoverTest_Line2 = new Rectangle();
        internal StackPanel HoverTest_Row3 = new StackPanel();
        internal Image Image_img_release_pop_4 = new Image();
        internal TextBlock HoverTest_Row3_Value = new TextBlock();
        /// <summary>
        /// Checked and Unchecked both go to one handler, so it runs on every change of state.
        /// </summary>
        internal CheckBox Test_icon_Toggle = new CheckBox();
        internal Image Image_img_700_Magnetic_Switch_01_1 = new Image();
        internal Image Image_img_700_Magnetic_Switch_02_1 = new Image();
        internal TranslateTransform ArrowTransform = new TranslateTransform();
        internal Image Image_img_700_Magnetic_Switch_03_1 = new Image();
        internal Grid grid_SimulationSettings = new Grid();
        internal Border border_DepthMask = new Border();
        internal Rectangle rect_BottomDeadzone = new Rectangle();
        internal Image Image_img_scale_1 = new Image();
        internal Image Image_img_scale_2 = new Image();
        /// <summary>
        /// These lists get a wrap panel but no item template here.
        /// </summary>
        internal ItemsControl ic_LiveStatus = new ItemsControl();
        /// <summary>
        /// Holds ic_HistoryLog at a fixed 300×120 size, so history taller than 120 scrolls.
        /// </summary>
        internal ScrollViewer scroll_HistoryLog = new ScrollViewer();
        internal ItemsControl ic_HistoryLog = new ItemsControl();
        private Button Button_ClearLog = new Button();

        #endregion "Layout : Testing tab"

        #region "Layout : Setting tab"

        internal Grid Setting_tab = new Grid();
        internal Button Setting_Reset = new Button();
        internal ComboBox PollingRate_Combobox = new ComboBox();
        /// <summary>
        /// Subscribed to LostFocus, KeyDown and GotKeyboardFocus.
        /// </summary>
        internal TextBox LEDOFFTime = new TextBox();

        #endregion "Layout : Setting tab"

        #region "Layout : overlays"

        /// <summary>
        /// Starts collapsed and spans both root rows. Hold stacks its four buttons, each with its
        /// image, inside it.
        /// </summary>
        internal Grid FirstTimeProfileSetupDisplay = new Grid();
        internal Button Btn_FirstSetup_FPS = new Button();
        internal Image Image_img_FPS = new Image();
        internal Button Btn_FirstSetup_Rhythm = new Button();
        internal Image Image_img_Rhythm = new Image();
        internal Button Btn_FirstSetup_Custom = new Button();
        internal Image Image_img_Custom = new Image();
        internal Button Btn_FirstSetup_Skip = new Button();

        /// <summary>
        /// An overlay that stacks the notice, DKS_Slider, its text, the arrows and Cancel/Apply,
        /// with the hint popup as the stack's last child.
        /// </summary>
        internal Grid DKSSlider = new Grid();
        internal Button Btn_DKS_Slider_Notice = new Button();
        internal Image img_InfoIcon_5 = new Image();
        internal Slider DKS_Slider = new Slider();
        internal TextBlock DKS_Slider_TextBlock = new TextBlock();
        internal Image Image_img_arrow_btn_5 = new Image();
        internal Image Image_img_arrow_btn_6 = new Image();
        internal Button Button_DKS_Slider_Cancel = new Button();
        internal Button Button_DKS_Slider_Apply = new Button();
        internal Popup DKS_Slider_Hint_Popup = new Popup();

        /// <summary>
        /// Its two sliders use VerticalSlider_ValueChanged, the same handler as the magnetic press
        /// and release sliders.
        /// </summary>
        internal Grid DeadzoneSlider = new Grid();
        internal Button Btn_Deadzone_Notice = new Button();
        internal Image img_InfoIcon_6 = new Image();
        internal Slider Top_Deadzone_Slider = new Slider();
        internal Image Image_img_arrow_btn_7 = new Image();
        internal Image Image_img_arrow_btn_8 = new Image();
        internal TextBlock Top_Deadzone_Slider_TextBlock = new TextBlock();
        internal Slider Button_Deadzone_Slider = new Slider();
        internal TextBlock Button_Deadzone_Slider_TextBlock = new TextBlock();
        internal Image Image_img_arrow_btn_9 = new Image();
        internal Image Image_img_arrow_btn_10 = new Image();
        internal Button Button_Deadzone_Cancel = new Button();
        internal Button Button_Deadzone_Apply = new Button();
        internal Popup Deadzone_Hint_Popup = new Popup();

        internal Grid CalibrationInstructionOverlay = new Grid();
        internal Button Btn_CalibCancel = new Button();
        internal Button Btn_CalibStart = new Button();
        internal Grid CalibrationFirstLoadingOverlay = new Grid();
        /// <summary>
        /// Subscribed to IsVisibleChanged. IsVisible turns true only when every ancestor is visible
        /// too, so this fires as CalibrationFirstLoadingOverlay is shown or collapsed.
        /// </summary>
        internal Image UI_ScanImage = new Image();
        internal Grid CalibrationFullDisplay = new Grid();
        internal Image Image_ic_Key_Travel = new Image();
        internal Image Image_img_ID_1 = new Image();
        internal ItemsControl ic_CalibKeys = new ItemsControl();
        /// <summary>
        /// Both close buttons share Btn_CloseOverlay_Click.
        /// </summary>
        internal Button Btn_CloseFullCalib = new Button();
        private Button Btn_CloseOverlay = new Button();

        internal Border DKS_Hint = new Border();
        /// <summary>
        /// Starts collapsed, spans both root rows and holds the connecting image.
        /// </summary>
        internal Grid Disconnected_Overlay = new Grid();
        internal Image Image_ic_keyboard_connecting = new Image();

        internal Border Border_MacroDisable_Rename = new Border();
        /// <summary>
        /// A horizontal StackPanel, so Hold adds its five children straight into it.
        /// </summary>
        internal StackPanel Macro_Profile_Rename = new StackPanel();
        internal TextBox TextBox_MacroName = new TextBox();
        internal Button Button_MacroNameEdit = new Button();
        internal Image img_MacroNameEditIcon = new Image();
        internal Button Button_MacroData_MacroNameSave = new Button();
        internal Button Button_MacroData_MacroNameCancel = new Button();

        #endregion "Layout : overlays"

        /// <summary>
        /// hook up the events of the layout elements
        /// </summary>
        private void InitializeComponent()
        {
            // page
            Loaded += UC_Keyboard_STRIKE700_Loaded;
            Unloaded += UC_Keyboard_STRIKE700_Unloaded;

            // common / popups
            Button_Close.Click += Button_Close_Click;
            Reset_To_Factory.Click += Button_Reset_Click;
            Button_Reset_PopupCancel.Click += Button_Reset_PopupCancel_Click;
            Button_Reset_PopupYes.Click += Button_Reset_PopupYes_Click;
            Button_Reset_One_Profile_PopupCancel.Click += Button_Reset_One_Profile_PopupCancel_Click;
            Button_Reset_One_Profile_PopupYes.Click += Button_Reset_One_Profile_PopupYes_Click;
            Button_GameMode_PopupCancel.Click += Button_GameMode_PopupCancel_Click;
            Button_GameMode_PopupYes.Click += Button_GameMode_PopupYes_Click;

            RadioButton_Keyboard.Click += RaddioButton_Click_KeyMapping;
            RadioButton_MagneticSwitch.Click += RaddioButton_Click_Magnetic;
            RadioButton_Test.Click += RaddioButton_Click_Test;
            RadioButton_Setting.Click += RaddioButton_Click_Setting;

            Border_Disable_Rename.MouseLeftButtonDown += Border_Disable_Rename_MouseLeftButtonDown;
            Profile_Combobox.SelectionChanged += ComboBox_ProfileSelectionChanged;
            Profile_Combobox.LostKeyboardFocus += Profile_Combobox_LostKeyboardFocus;
            Profile_Combobox.KeyDown += Profile_Combobox_KeyDown;
            Profile_Combobox.DropDownOpened += Profile_Combobox_DropDownOpened;
            Button_Profile_ProfileNameEdit.Click += Button_Click_ProfileNameEdit;
            Button_Profile_ProfileNameEdit.MouseEnter += ProfileEdit_MouseEnter;
            Button_Profile_ProfileNameEdit.MouseLeave += ProfileEdit_MouseLeave;
            Button_Profile_ProfileNameEdit.PreviewMouseLeftButtonDown += ProfileEdit_MouseDown;
            Button_Profile_ProfileNameEdit.PreviewMouseLeftButtonUp += ProfileEdit_MouseUp;
            Button_Profile_ProfileNameSave.Click += Button_Click_ProfileNameSave;
            Button_Profile_ProfileNameCancel.Click += Button_Click_ProfileNameCancel;

            Btn_OpenMenu.Click += Btn_OpenMenu_Click;
            Btn_OpenMenu.MouseEnter += Btn_OpenMenu_MouseEnter;
            Btn_OpenMenu.MouseLeave += Btn_OpenMenu_MouseLeave;
            Btn_OpenMenu.PreviewMouseLeftButtonDown += Btn_OpenMenu_MouseDown;
            Btn_OpenMenu.PreviewMouseLeftButtonUp += Btn_OpenMenu_MouseUp;
            Btn_Menu_Export.Click += Btn_Menu_Export_Click;
            Btn_Menu_Import.Click += Btn_Menu_Import_Click;
            Btn_Menu_FPS.Click += Btn_Menu_FPS_Click;
            Btn_Menu_FPS.MouseEnter += Btn_Menu_FPS_MouseEnter;
            Btn_Menu_FPS.MouseLeave += Btn_Menu_FPS_MouseLeave;
            Btn_Menu_FPS.GotKeyboardFocus += Btn_Menu_FPS_GotFocus;
            Btn_Menu_FPS.LostKeyboardFocus += Btn_Menu_FPS_LostFocus;
            Btn_Menu_Rhythm.Click += Btn_Menu_Rhythm_Click;
            Btn_Menu_Rhythm.MouseEnter += Btn_Menu_Rhythm_MouseEnter;
            Btn_Menu_Rhythm.MouseLeave += Btn_Menu_Rhythm_MouseLeave;
            Btn_Menu_Rhythm.GotKeyboardFocus += Btn_Menu_Rhythm_GotFocus;
            Btn_Menu_Rhythm.LostKeyboardFocus += Btn_Menu_Rhythm_LostFocus;
            Btn_Menu_Reset.Click += Btn_Menu_ResetOneProfile_Click;

            Button_Calibration.Click += Button_Calibration_Click;
            Button_Calibration.MouseEnter += Button_Calibration_MouseEnter;
            Button_Calibration.MouseLeave += Button_Calibration_MouseLeave;

            // KeyMapping tab
            Button_Default.Click += Button_Click_Default;
            Button_ComboKey.Click += Button_Click_ComboKey;
            Button_Macro.Click += Button_Click_Macro;
            Button_Function.Click += Button_Click_Function;
            Button_Disable.Click += Button_Click_Disable;
            Button_Snapkey.Click += Button_Click_Snapkey;
            Button_DKS.Click += Button_Click_DKS;
            Button_MT.Click += Button_Click_MT;
            Button_TGL.Click += Button_Click_TGL;

            Macro_Add_Button.Click += Button_Click_Macro_Add;
            BtnImportMacro.Click += BtnImportMacro_Click;
            List_MacroDataProfile.SelectionChanged += MacroDataProfile_SelectionChanged;
            Button_MacroData_EdiBack.Click += Button_Click_MacroData_EdiBack;
            CheckBox_MacroRecord.Checked += CheckBox_MacroRecord_Checked;
            CheckBox_MacroRecord.Unchecked += CheckBox_MacroRecord_Unchecked;
            TextBox_FixedInterval.PreviewTextInput += TextBox_FixedInterval_PreviewTextInput;
            TextBox_FixedInterval.LostFocus += TextBox_FixedInterval_LostFocus;
            Button_MacroData_Clean.Click += Button_Click_MacroData_Clean;
            ListView_MacroSetting.Loaded += ListView_MacroSetting_Loaded;
            ListView_MacroSetting.SelectionChanged += ListView_MacroSetting_SelectionChanged;
            ListView_MacroSetting.DragOver += ListView_MacroSetting_DragOver;
            ListView_MacroSetting.Drop += ListView_MacroSetting_Drop;
            ListView_MacroSetting.PreviewMouseWheel += ListView_MacroSetting_PreviewMouseWheel;
            Button_ComboBox_MarcoMode.DropDownOpened += Button_ComboBox_MarcoMode_DropDownOpened;
            Button_ComboBox_MarcoMode.SelectionChanged += Combobox_MarcoMode_SelectionChanged;
            TextBox_LoopTime.TextChanged += TextBox_LoopTime_TextChanged;
            TextBox_LoopTime.PreviewTextInput += TextBox_PreviewTextInput;
            TextBox_LoopTime.PreviewKeyDown += TextBox_PreviewKeyDown;
            Button_MacroData_Save.Click += Button_Click_MacroData_Save;

            SnapKeys_Basic_ItemsControl.MouseMove += SnapKeys_ItemsControl_MouseMove;
            SnapKeys_Basic_ItemsControl.MouseLeave += SnapKeys_ItemsControl_MouseLeave;
            SnapKeys_Extended_ItemsControl.MouseMove += SnapKeys_ItemsControl_MouseMove;
            SnapKeys_Extended_ItemsControl.MouseLeave += SnapKeys_ItemsControl_MouseLeave;

            Btn_DKS_Notice.MouseEnter += Btn_DKS_Notice_MouseEnter;
            Btn_DKS_Notice.MouseLeave += Btn_DKS_Notice_MouseLeave;
            RadioButton_DKS_1.Click += RadioButton_DKS_Click;
            RadioButton_DKS_2.Click += RadioButton_DKS_Click;
            RadioButton_DKS_3.Click += RadioButton_DKS_Click;
            RadioButton_DKS_4.Click += RadioButton_DKS_Click;
            DKS_Slider_press_1.Click += Button_DKS_Slider_Click;
            DKS_Slider_press_2.Click += Button_DKS_Slider_Click;

            RadioButton_MT_PressMode.Click += RadioButton_MT_Click;
            RadioButton_MT_ClickMode.Click += RadioButton_MT_Click;
            MT_Slider.ValueChanged += MT_Slider_ValueChanged;

            RB_TGL_Mode_LongPress.Click += RadioButton_TGL_Mode_Click;
            RB_TGL_Mode_RapidFire.Click += RadioButton_TGL_Mode_Click;
            RB_TGL_Assign.Click += RadioButton_TGL_Click;

            SetKeyMapping.Click += KeyMapping_Set_Click;
            BackKeyMapping.Click += Button_Click__KeyMapping_Back;

            // Magnetic tab
            Group_Button_Magnetic.PreviewMouseLeftButtonUp += Magnetic_PreviewMouseLeftButtonUp;
            Button_SelectAll.Click += Button_SelectAll_Click;
            Button_ClearAll.Click += Button_ClearAll_Click;
            Magnetic_Reset_Key.Click += Button_Magnetic_Reset_Key_Click;
            Btn_AntiAccidental_Notice.MouseEnter += Btn_AntiAccidental_Notice_MouseEnter;
            Btn_AntiAccidental_Notice.MouseLeave += Btn_AntiAccidental_Notice_MouseLeave;
            CheckBox_AATrigger.Click += CheckBox_RadioButton_AATrigger_Click;
            Btn_RTStab_Notice.MouseEnter += Btn_RTStab_Notice_MouseEnter;
            Btn_RTStab_Notice.MouseLeave += Btn_RTStab_Notice_MouseLeave;
            RaddioButton_RT_0.Checked += CheckBox_RadioButton_AATrigger_Click;
            RaddioButton_RT_1.Checked += CheckBox_RadioButton_AATrigger_Click;
            RaddioButton_RT_2.Checked += CheckBox_RadioButton_AATrigger_Click;
            RaddioButton_RT_3.Checked += CheckBox_RadioButton_AATrigger_Click;
            RaddioButton_RT_4.Checked += CheckBox_RadioButton_AATrigger_Click;

            PressTrigger_Slider.PreviewMouseLeftButtonUp += Slider_DragCompleted;
            PressTrigger_Slider.ValueChanged += VerticalSlider_ValueChanged;
            ReleaseTrigger_Slider.PreviewMouseLeftButtonUp += Slider_DragCompleted;
            ReleaseTrigger_Slider.ValueChanged += VerticalSlider_ValueChanged;
            Button_Deadzone.Click += Button_Deadzone_Click;

            Btn_RapidTrigger_Notice.MouseEnter += Btn_RapidTrigger_Notice_MouseEnter;
            Btn_RapidTrigger_Notice.MouseLeave += Btn_RapidTrigger_Notice_MouseLeave;
            CheckBox_RT_Switch.Click += CheckBox_RT_Switch_Click;
            CheckBox_ReleaseSwitch.Click += CheckBox_ReleaseSwitch_Click;
            RTPressTrigger_Slider.PreviewMouseLeftButtonUp += Slider_DragCompleted;
            RTPressTrigger_Slider.ValueChanged += RTSlider_ValueChanged;
            RTPressTrigger_TextBox.LostFocus += RTTextBox_LostFocus;
            RTPressTrigger_TextBox.KeyDown += RTTextBox_KeyDown;
            RTReleaseTrigger_Slider.PreviewMouseLeftButtonUp += Slider_DragCompleted;
            RTReleaseTrigger_Slider.ValueChanged += RTSlider_ValueChanged;
            RTReleaseTrigger_TextBox.LostFocus += RTTextBox_LostFocus;
            RTReleaseTrigger_TextBox.KeyDown += RTTextBox_KeyDown;

            // Testing tab
            Test_icon_Toggle.Checked += CheckBox_Click_Test_icon_Toggle;
            Test_icon_Toggle.Unchecked += CheckBox_Click_Test_icon_Toggle;
            Button_ClearLog.Click += Button_ClearLog_Click;

            // Setting tab
            Setting_Reset.Click += Setting_Reset_Click;
            PollingRate_Combobox.SelectionChanged += Combobox_PollingRate_Change;
            LEDOFFTime.LostFocus += SleepTime_LostFocus;
            LEDOFFTime.KeyDown += SleepTime_KeyDown;
            LEDOFFTime.GotKeyboardFocus += SleepTime_GotKeyboardFocus;

            // overlays
            Btn_FirstSetup_FPS.Click += Btn_FirstSetup_FPS_Click;
            Btn_FirstSetup_Rhythm.Click += Btn_FirstSetup_Rhythm_Click;
            Btn_FirstSetup_Custom.Click += Btn_FirstSetup_Custom_Click;
            Btn_FirstSetup_Skip.Click += Btn_FirstSetup_Skip_Click;

            Btn_DKS_Slider_Notice.MouseEnter += Btn_DKS_Slider_Notice_MouseEnter;
            Btn_DKS_Slider_Notice.MouseLeave += Btn_DKS_Slider_Notice_MouseLeave;
            DKS_Slider.ValueChanged += DKS_Slider_ValueChanged;
            Button_DKS_Slider_Cancel.Click += Button_DKS_Slider_Cancel_Click;
            Button_DKS_Slider_Apply.Click += Button_DKS_Slider_Apply_Click;

            Btn_Deadzone_Notice.MouseEnter += Btn_Deadzone_Notice_MouseEnter;
            Btn_Deadzone_Notice.MouseLeave += Btn_Deadzone_Notice_MouseLeave;
            Top_Deadzone_Slider.ValueChanged += VerticalSlider_ValueChanged;
            Button_Deadzone_Slider.ValueChanged += VerticalSlider_ValueChanged;
            Button_Deadzone_Cancel.Click += Button_Deadzone_Cancel_Click;
            Button_Deadzone_Apply.Click += Button_Deadzone_Apply_Click;

            Btn_CalibCancel.Click += Btn_CalibCancel_Click;
            Btn_CalibStart.Click += Btn_CalibStart_Click;
            UI_ScanImage.IsVisibleChanged += UI_ScanImage_IsVisibleChanged;
            Btn_CloseFullCalib.Click += Btn_CloseOverlay_Click;
            Btn_CloseOverlay.Click += Btn_CloseOverlay_Click;

            Border_MacroDisable_Rename.MouseLeftButtonDown += Border_MacroDisable_Rename_MouseLeftButtonDown;
            TextBox_MacroName.LostFocus += TextBox_MacroName_LostFocus;
            Button_MacroNameEdit.Click += Button_Click_MacroNameEdit;
            Button_MacroNameEdit.MouseEnter += MacroNameEdit_MouseEnter;
            Button_MacroNameEdit.MouseLeave += MacroNameEdit_MouseLeave;
            Button_MacroNameEdit.PreviewMouseLeftButtonDown += MacroNameEdit_MouseDown;
            Button_MacroNameEdit.PreviewMouseLeftButtonUp += MacroNameEdit_MouseUp;
            Button_MacroData_MacroNameSave.Click += Button_Click_MacroNameSave;
            Button_MacroData_MacroNameCancel.Click += Button_Click_MacroNameCancel;

            // The key lists' item templates: one control a key, its Tag the item's raw id (or hex tag)
            // and its text the key name, as the handlers and the code that walks the lists read them.
            FrameworkElementFactory key = KeyFactory(typeof(RadioButton), "RawId", "KeyName");
            key.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(RadioButton_KeyboardButton_Click));
            key.AddHandler(MouseEnterEvent, new MouseEventHandler(RadioButton_MouseEnter));
            key.AddHandler(MouseLeaveEvent, new MouseEventHandler(RadioButton_MouseLeave));
            Group_Button_KeyMapping.ItemTemplate = new DataTemplate { VisualTree = key };

            key = KeyFactory(typeof(CheckBox), "RawId", "KeyName");
            key.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(CheckBox_Ketboard_Click));
            key.AddHandler(PreviewMouseLeftButtonDownEvent,
                new MouseButtonEventHandler(MagneticKey_PreviewMouseLeftButtonDown));
            key.AddHandler(MouseEnterEvent, new MouseEventHandler(MagneticKey_MouseEnter));
            key.AddHandler(MouseLeaveEvent, new MouseEventHandler(MagneticKey_MouseLeave));
            Group_Button_Magnetic.ItemTemplate = new DataTemplate { VisualTree = key };

            key = KeyFactory(typeof(RadioButton), "RawId", "KeyName");
            key.AddHandler(MouseEnterEvent, new MouseEventHandler(TestKey_MouseEnter));
            key.AddHandler(MouseLeaveEvent, new MouseEventHandler(TestKey_MouseLeave));
            Group_Button_Test.ItemTemplate = new DataTemplate { VisualTree = key };

            key = KeyFactory(typeof(RadioButton), "RawTag", null);
            key.SetBinding(UidProperty, new Binding("KeyName"));
            FrameworkElementFactory icon = new FrameworkElementFactory(typeof(Image));
            icon.SetBinding(Image.SourceProperty, new Binding("IconPath"));
            key.AppendChild(icon);
            key.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(RadioButton_Function_Click));
            key.AddHandler(MouseEnterEvent, new MouseEventHandler(RadioButton_Function_MouseEnter));
            key.AddHandler(MouseLeaveEvent, new MouseEventHandler(RadioButton_Function_MouseLeave));
            FunctionKeys_Normal_ItemsControl.ItemTemplate = new DataTemplate { VisualTree = key };
            FunctionKeys_Mouse_ItemsControl.ItemTemplate = FunctionKeys_Normal_ItemsControl.ItemTemplate;

            foreach (var list in new (ItemsControl Basic, ItemsControl Extended, RoutedEventHandler Select)[]
            {
                (ComboKeys_Basic_ItemsControl, ComboKeys_Extended_ItemsControl, CheckBox_ComboKey_Select),
                (DKSKeys_Basic_ItemsControl, DKSKeys_Extended_ItemsControl, CheckBox_DKS_Select),
                (MTKeys_Basic_ItemsControl, MTKeys_Extended_ItemsControl, CheckBox_MT_Select),
                (TGLKeys_Basic_ItemsControl, TGLKeys_Extended_ItemsControl, CheckBox_TGL_Select)
            })
            {
                key = KeyFactory(typeof(CheckBox), "RawId", "KeyName");
                key.AddHandler(ToggleButton.CheckedEvent, list.Select);
                key.AddHandler(ToggleButton.UncheckedEvent, list.Select);
                list.Basic.ItemTemplate = new DataTemplate { VisualTree = key };
                list.Extended.ItemTemplate = list.Basic.ItemTemplate;
            }

            key = KeyFactory(typeof(RadioButton), "RawTag", "KeyName");
            key.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(RadioButton_Snap_Click));
            SnapKeys_Basic_ItemsControl.ItemTemplate = new DataTemplate { VisualTree = key };
            SnapKeys_Extended_ItemsControl.ItemTemplate = SnapKeys_Basic_ItemsControl.ItemTemplate;

            // The pop-ups, overlays, hints and settings groups that the code shows on demand start collapsed.
            foreach (UIElement element in new UIElement[]
            {
                ResetPopupOverlay, Reset_One_Profile_PopupOverlay, GameMode_PopupOverlay, HoverInfoPanel,
                Hover_Function_InfoPanel, Hover_SnapKey_InfoPanel, Macro_error_Hint, HoverMagneticPanel, HoverTestPanel,
                FirstTimeProfileSetupDisplay, DKSSlider, DeadzoneSlider, CalibrationInstructionOverlay,
                CalibrationFirstLoadingOverlay, CalibrationFullDisplay, Disconnected_Overlay, RTStab_Hint,
                AntiAccidental_Hint, RapidTrigger_Hint, DKS_Hint, Dongle_Hint, Border_Disable_Rename,
                Border_MacroDisable_Rename, Group_ComboKeys_Settings, MacroProfile, MacroEdit, Group_Function_Settings,
                Group_Snap_Settings, Group_DKS_Settings, Group_PressClick_Settings, Group_ToggleSwitch_Settings,
                Macro_Profile_Rename
            })
            {
                element.Visibility = Visibility.Collapsed;
            }

            // The page takes its sibling pages' size (1280x720), so that its panels wrap within it. The hint is
            // placed by its width; the macro lists get the height the code gives them, and the key history
            // scrolls (the code scrolls it to its end).
            Width = 1280;
            Height = 720;
            RTStab_Hint.Width = 300;
            ListView_MacroSetting.Height = 580;
            List_MacroDataProfile.Height = 560;
            scroll_HistoryLog.Width = 300;
            scroll_HistoryLog.Height = 120;
            scroll_HistoryLog.Content = ic_HistoryLog;
            Macro_Profile_Rename.Orientation = Orientation.Horizontal;

            // The key lists flow in rows within their panel's width; each tab's keys leave room above them for
            // the bubble the code shows over a hovered key.
            ItemsPanelTemplate rows = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));
            foreach (ItemsControl list in new ItemsControl[]
            {
                Group_Button_KeyMapping, Group_Button_Magnetic, Group_Button_Test, ComboKeys_Basic_ItemsControl,
                ComboKeys_Extended_ItemsControl, FunctionKeys_Normal_ItemsControl, FunctionKeys_Mouse_ItemsControl,
                SnapKeys_Basic_ItemsControl, SnapKeys_Extended_ItemsControl, DKSKeys_Basic_ItemsControl,
                DKSKeys_Extended_ItemsControl, MTKeys_Basic_ItemsControl, MTKeys_Extended_ItemsControl,
                TGLKeys_Basic_ItemsControl, TGLKeys_Extended_ItemsControl, ic_LiveStatus, ic_HistoryLog, ic_CalibKeys
            })
            {
                list.ItemsPanel = rows;
            }
            Group_Button_KeyMapping.Margin = Group_Button_Magnetic.Margin = Group_Button_Test.Margin =
                new Thickness(60, 100, 60, 0);

            // The common controls head the page; the four tabs share the area below (the code shows one at a
            // time). The key-mapping tab has its settings groups beside its keys, one group at a time; the
            // magnetic tab its info buttons in its right half, so that the hints they open lie within the page.
            Grid mappingGroups = Rows(
                Flow(SetKeyMapping, BackKeyMapping, Image_ic_back_2, Hold(Macro_error_Hint, Text_MacroError),
                    Hold(Macro_Profile_Rename,
                        TextBox_MacroName, Button_MacroNameEdit, img_MacroNameEditIcon, Button_MacroData_MacroNameSave,
                        Button_MacroData_MacroNameCancel),
                    Border_MacroDisable_Rename),
                Hold(Group_ComboKeys_Settings, Flow(ComboKeys_Basic_ItemsControl, ComboKeys_Extended_ItemsControl)),
                Hold(MacroProfile,
                    Flow(Macro_Add_Button, Image_ic_add_macro, BtnImportMacro, Image_ic_import, List_MacroDataProfile)),
                Hold(MacroEdit,
                    Flow(Button_MacroData_EdiBack, Image_ic_back_1, CheckBox_MacroRecord, img_Record, Toggle_FixedInterval,
                        TextBox_FixedInterval, Button_MacroData_Clean, Button_ComboBox_MarcoMode, TextBox_LoopTime,
                        Button_MacroData_Save, ListView_MacroSetting)),
                Hold(Group_Function_Settings, Flow(FunctionKeys_Normal_ItemsControl, FunctionKeys_Mouse_ItemsControl)),
                Hold(Group_Snap_Settings,
                    Flow(SnapKeys_Basic_ItemsControl, SnapKeys_Extended_ItemsControl, Btn_Key1, Btn_Key2)),
                Hold(Group_DKS_Settings,
                    Flow(Btn_DKS_Notice, img_InfoIcon_1, DKSKeys_Basic_ItemsControl, DKSKeys_Extended_ItemsControl,
                        RadioButton_DKS_Choose, RadioButton_DKS_1, Text_DKS_1, RadioButton_DKS_2, Text_DKS_2,
                        RadioButton_DKS_3, Text_DKS_3, RadioButton_DKS_4, Text_DKS_4, Slider1, Slider2, Slider3, Slider4,
                        Image_img_press_release, Image_img_release_press, Image_img_press_release_1,
                        Image_img_release_press_1, DKS_Slider_press_1, DKS_Slider_press_2)),
                Hold(Group_PressClick_Settings,
                    Flow(RadioButton_MT_PressMode, Text_Press, RadioButton_MT_ClickMode, Text_Click, MT_Slider,
                        MT_Slider_TextBlock, MTKeys_Basic_ItemsControl, MTKeys_Extended_ItemsControl)),
                Hold(Group_ToggleSwitch_Settings,
                    Flow(TGLKeys_Basic_ItemsControl, TGLKeys_Extended_ItemsControl, RB_TGL_Mode_LongPress,
                        RB_TGL_Mode_RapidFire, RB_TGL_Assign, Text_TGL)));
            Halves(Mapping_tab,
                Flow(Group_Button_KeyMapping, Group_SelectedKey, Text_Btn_Key, Btn_Key, Button_MappingButtons,
                    Btn_Key_Selected, Button_Default, Image_ic_default, Button_ComboKey, Image_ic_Combo_Key, Button_Macro,
                    Image_ic_Macro, Button_Function, Image_ic_function, Button_Disable, Image_ic_Disable, Button_Snapkey,
                    Image_ic_Snap_Key, Button_DKS, Image_ic_DKS, Button_MT, Image_ic_MT, Button_TGL, Image_ic_TGL),
                mappingGroups);
            Halves(Magnetic_tab,
                Flow(Group_Button_Magnetic, Button_SelectAll, Button_ClearAll, Magnetic_Reset_Key, image_ic_reset_1,
                    Button_MagneticButtons, txt_SelectedCount, Image_img_700_Magnetic_Switch_01,
                    Image_img_700_Magnetic_Switch_02, Image_img_700_Magnetic_Switch_03, Grid_StandardPress,
                    PressTrigger_Slider, Image_img_arrow_btn_1, Image_img_arrow_btn_2, PressTrigger_Slider_TextBlock,
                    Grid_StandardRelease, ReleaseTrigger_Slider, Image_img_arrow_btn_3, Image_img_arrow_btn_4,
                    ReleaseTrigger_Slider_TextBlock, Button_Deadzone),
                Flow(Btn_AntiAccidental_Notice, img_InfoIcon_2, CheckBox_AATrigger, Btn_RTStab_Notice, img_InfoIcon_3,
                    RaddioButton_RT_0, RaddioButton_RT_1, RaddioButton_RT_2, RaddioButton_RT_3, RaddioButton_RT_4,
                    Btn_RapidTrigger_Notice, img_InfoIcon_4, CheckBox_RT_Switch, CheckBox_ReleaseSwitch, Grid_RTPress,
                    RTPressTrigger_Slider, RTPressTrigger_TextBox, Grid_RTRelease, RTReleaseTrigger_Slider,
                    RTReleaseTrigger_TextBox));
            Testing_tab.Children.Add(
                Flow(Group_Button_Test, Test_icon_Toggle, Image_img_700_Magnetic_Switch_01_1,
                    Image_img_700_Magnetic_Switch_02_1, Image_img_700_Magnetic_Switch_03_1, grid_SimulationSettings,
                    border_DepthMask, rect_BottomDeadzone, Image_img_scale_1, Image_img_scale_2, ic_LiveStatus,
                    scroll_HistoryLog, Button_ClearLog));
            Setting_tab.Children.Add(Flow(Setting_Reset, PollingRate_Combobox, LEDOFFTime));

            Grid tabs = new Grid();
            foreach (Grid tab in new[] { Mapping_tab, Magnetic_tab, Testing_tab, Setting_tab })
            {
                tabs.Children.Add(tab);
            }

            // The pop-ups and overlays lie over the page, each holding its own buttons; the hints and hover
            // bubbles, which the code places by Margin from the page's corner, lie on a canvas over it all.
            Canvas hints = new Canvas();
            foreach (UIElement element in new UIElement[]
            {
                RTStab_Hint, AntiAccidental_Hint, RapidTrigger_Hint, DKS_Hint,
                Hold(HoverInfoPanel, Hover_KeyName, Hover_BindDesc),
                Hold(Hover_Function_InfoPanel, Hover_Function_InfoText), Hover_SnapKey_InfoPanel,
                Hold(HoverMagneticPanel,
                    Image_img_Press_pop_1, HoverMag_PressTriggerValue,
                    Hold(HoverMag_Row2, HoverMag_Row2_RTText, Image_img_release_pop_1, HoverMag_Row2_Value),
                    HoverMag_Line2, Hold(HoverMag_Row3, Image_img_release_pop_2, HoverMag_Row3_Value)),
                Hold(HoverTestPanel,
                    Image_img_Press_pop_2, HoverTest_PressTriggerValue,
                    Hold(HoverTest_Row2, HoverTest_Row2_RTText, Image_img_release_pop_3, HoverTest_Row2_Value),
                    HoverTest_Line2, Hold(HoverTest_Row3, Image_img_release_pop_4, HoverTest_Row3_Value))
            })
            {
                hints.Children.Add(element);
            }

            Grid layoutRoot = Rows(
                Flow(Canvas_PopContent, Button_Close, Reset_To_Factory, image_ic_reset, RadioButton_Keyboard,
                    RadioButton_MagneticSwitch, RadioButton_Test, RadioButton_Setting, Border_Disable_Rename,
                    StackPanel_Rename, Profile_Combobox, Button_Profile_ProfileNameEdit, img_ProfileEditIcon,
                    Button_Profile_ProfileNameSave, Button_Profile_ProfileNameCancel, Btn_OpenMenu, img_MenuIcon,
                    Dongle_Warning, TextBox_GetFWVersion, img_key, image_img_key,
                    Hold(MenuPopup,
                        Btn_Menu_FPS, img_FPS_Icon, Btn_Menu_Rhythm, img_Rhythm_Icon, Btn_Menu_Import, Btn_Menu_Export,
                        Btn_Menu_Reset),
                    Keyboard_figure, Image_img_ID, Button_Calibration, Dongle_Hint, UI_Button_Battery_Chargeing_Icon,
                    UI_Button_Battery_ChargingIcon_Object, UI_Button_Battery_Icon, TextBox_Battery),
                tabs);
            foreach (UIElement element in new UIElement[]
            {
                Hold(ResetPopupOverlay, Button_Reset_PopupYes, Button_Reset_PopupCancel),
                Hold(Reset_One_Profile_PopupOverlay,
                    Button_Reset_One_Profile_PopupYes, Button_Reset_One_Profile_PopupCancel),
                Hold(GameMode_PopupOverlay, Button_GameMode_PopupYes, Button_GameMode_PopupCancel),
                Hold(FirstTimeProfileSetupDisplay,
                    Btn_FirstSetup_FPS, Image_img_FPS, Btn_FirstSetup_Rhythm, Image_img_Rhythm, Btn_FirstSetup_Custom,
                    Image_img_Custom, Btn_FirstSetup_Skip),
                Hold(DKSSlider,
                    Btn_DKS_Slider_Notice, img_InfoIcon_5, DKS_Slider, DKS_Slider_TextBlock, Image_img_arrow_btn_5,
                    Image_img_arrow_btn_6, Button_DKS_Slider_Cancel, Button_DKS_Slider_Apply, DKS_Slider_Hint_Popup),
                Hold(DeadzoneSlider,
                    Btn_Deadzone_Notice, img_InfoIcon_6, Top_Deadzone_Slider, Image_img_arrow_btn_7,
                    Image_img_arrow_btn_8, Top_Deadzone_Slider_TextBlock, Button_Deadzone_Slider,
                    Button_Deadzone_Slider_TextBlock, Image_img_arrow_btn_9, Image_img_arrow_btn_10,
                    Button_Deadzone_Cancel, Button_Deadzone_Apply, Deadzone_Hint_Popup),
                Hold(CalibrationInstructionOverlay, Btn_CalibCancel, Btn_CalibStart),
                Hold(CalibrationFirstLoadingOverlay, UI_ScanImage),
                Hold(CalibrationFullDisplay,
                    Image_ic_Key_Travel, Image_img_ID_1, ic_CalibKeys, Btn_CloseFullCalib, Btn_CloseOverlay),
                Hold(Disconnected_Overlay, Image_ic_keyboard_connecting),
                hints
            })
            {
                Grid.SetRowSpan(element, 2);
                layoutRoot.Children.Add(element);
            }
            Content = layoutRoot;
        }

        /// <summary>A wrap panel holding the elements in their order.</summary>
        private static WrapPanel Flow(params UIElement[] elements)
        {
            // A WrapPanel lays its children out left to right and starts a new line when the width
            // runs out, so a long flow inside the 1280-wide page wraps rather than running past
            // it.
            WrapPanel panel = new WrapPanel();
            foreach (UIElement element in elements)
            {
                // WPF throws when an element that already has a parent is added, so each field may
                // pass through Flow, Rows or Hold only once.
                panel.Children.Add(element);
            }
            return panel;
        }

        /// <summary>A grid of two rows: the head at its height, the body in the rest (each body in the same cell).</summary>
        private static Grid Rows(UIElement head, params UIElement[] body)
        {
            Grid grid = new Grid();
            // The Auto row takes the head's desired height and the default star row takes the
            // rest; for example, an 80-high head in the 720-high page leaves 640.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition());
            grid.Children.Add(head);
            foreach (UIElement element in body)
            {
                // Every body element shares row 1, column 0, and later ones are drawn over earlier
                // ones. In mappingGroups that means the eight settings groups all sit in one cell.
                Grid.SetRow(element, 1);
                grid.Children.Add(element);
            }
            return grid;
        }

        /// <summary>Puts the left and the right element in the two halves of the grid.</summary>
        private static void Halves(Grid grid, UIElement left, UIElement right)
        {
            // Two default star columns split the width equally, so a 1280-wide tab gets 640 per
            // half.
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            // The left element stays in the default column 0.
            Grid.SetColumn(right, 1);
            grid.Children.Add(left);
            grid.Children.Add(right);
        }

        /// <summary>
        /// One key of a key list: a control of the given type with its Tag bound to the item's
        /// tagPath and, where a contentPath is given, its text to that property.
        /// </summary>
        private static FrameworkElementFactory KeyFactory(System.Type type, string tagPath, string contentPath)
        {
            FrameworkElementFactory key = new FrameworkElementFactory(type);
            // A path-only Binding resolves against the DataContext, which for a template's root is
            // the item, so Tag holds that item's property value.
            key.SetBinding(TagProperty, new Binding(tagPath));
            // With a null contentPath, Content is left unset; the function keys rely on this to
            // show an appended Image instead of text.
            if (contentPath != null)
            {
                key.SetBinding(ContentControl.ContentProperty, new Binding(contentPath));
            }
            return key;
        }

        /// <summary>
        /// Puts the children in the container (in a stack panel where the container holds one
        /// child) and returns the container.
        /// </summary>
        private static UIElement Hold(UIElement container, params UIElement[] children)
        {
            // A StackPanel container takes the children itself; any other container gets a new
            // StackPanel to hold them.
            Panel panel = container as StackPanel ?? new StackPanel();
            foreach (UIElement child in children)
            {
                panel.Children.Add(child);
            }
            // The outer != panel check keeps a StackPanel container from being added to itself. A
            // Grid container such as ResetPopupOverlay gets the stack as a further child.
            if (container is Panel outer && outer != panel)
            {
                outer.Children.Add(panel);
            }
            else if (container is Decorator decorator)
            {
                // A Border has one Child slot, and this assignment replaces whatever it held.
                // Hold(Macro_error_Hint, Text_MacroError), for example, yields Border → StackPanel
                // → TextBlock.
                decorator.Child = panel;
            }
            else if (container is Popup popup)
            {
                // A Popup also has a single Child, which this assignment replaces.
                popup.Child = panel;
            }
            // Returning the container lets Hold nest inside Flow, Rows or an element array.
            return container;
        }
    }
}
