/*
 * Builds the OLED panel user control's whole element tree in code and wires its event handlers; it
 * also defines a small bindable item that holds a number and a title. The control is constructed
 * in a set order. Every element is first created as a named field. InitializeComponent then nests
 * the elements into panels through AddTo, sets the root grid as Content, attaches the handler
 * methods, and finally calls SetStartStates. The order of the children passed to AddTo is also
 * their drawing order, so a later child is drawn above an earlier one that shares its cell.
 */
using System.Collections.Concurrent;
using System.IO.Ports;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using CommonAPI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UC_M_VISION_DASHBOARD;

namespace UC_M_VISION_DASHBOARD
{
    /// <summary>
    /// Pairs an integer with a text label. It announces every change through the inherited
    /// RaisePropertyChanged, so anything bound to Number or Title refreshes when either one is
    /// assigned.
    /// </summary>
    public class NumberItem:BaseItem
    {
        private int number;
        public int Number
        {
            get { return number; }
            set
            {
                // The field is stored before the notification is raised, so a listener that reads
                // Number inside its handler sees the new value. The setter does not compare
                // values, so assigning the same number still raises a notification.
                number = value;
                // This string must match the property name exactly. If the property is renamed
                // without changing this literal, bound views stop updating.
                this.RaisePropertyChanged("Number");
            }
        }

        private string title;
        public string Title
        {
            get { return title; }
            set
            {
                // Like Number, this raises the notification on every assignment, including an
                // assignment of the same text or of null.
                title = value;
                this.RaisePropertyChanged("Title");
            }
        }

    }
    /// <summary>
    /// UC_Panel_OLED3.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// Although it is named like a canvas, this is a Grid. InitializeComponent makes it the
        /// control's Content, so it is the root of the whole tree. Every field here is created by a
        /// field initializer, so all of them exist before InitializeComponent runs.
        /// </summary>
        internal Grid CanvasMain = Named(new Grid(), "CanvasMain");
        internal Canvas Title_icon = Named(new Canvas(), "Title_icon");
        /// <summary>
        /// This border and the other two *_Border fields each wrap one TextBlock through
        /// Border.Child rather than through AddTo.
        /// </summary>
        internal Border LCD_Switch_Border = Named(new Border(), "LCD_Switch_Border");
        internal TextBlock LCD_Switch = Named(new TextBlock(), "LCD_Switch");
        /// <summary>
        /// This is the top-level switch. Its Checked and Unchecked events go to CkbLCD_Checked and
        /// CkbLCD_Unchecked.
        /// </summary>
        internal CheckBox ckbLCD = Named(new CheckBox(), "ckbLCD");
        /// <summary>
        /// This grid holds the main settings area. It contains the buttons, the five mode
        /// selectors, the preview images and the five per-mode sections. Button_LCDApply is added
        /// last, so it is drawn above the rest.
        /// </summary>
        internal Grid gridLCD = Named(new Grid(), "gridLCD");
        internal Button Button_AppShortcut = Named(new Button(), "Button_AppShortcut");
        internal Button Button_Brightness = Named(new Button(), "Button_Brightness");
        /// <summary>
        /// This grid holds the brightness popup. _Border goes in first, so it sits beneath the
        /// slider and the Cancel and OK buttons.
        /// </summary>
        internal Grid gridSlider_Brightness = Named(new Grid(), "gridSlider_Brightness");
        internal Border _Border = Named(new Border(), "_Border");
        internal UC_Slider_Style_S Slider_Brightness = Named(new UC_Slider_Style_S(), "Slider_Brightness");
        internal Button Button_Brightness_Cancel = Named(new Button(), "Button_Brightness_Cancel");
        internal Button Button_Brightness_OK = Named(new Button(), "Button_Brightness_OK");
        internal Button Button_Direction = Named(new Button(), "Button_Direction");
        internal Border LCD_Mute_Border = Named(new Border(), "LCD_Mute_Border");
        internal TextBlock LCD_Mute = Named(new TextBlock(), "LCD_Mute");
        internal CheckBox ckbLCD_Mute = Named(new CheckBox(), "ckbLCD_Mute");
        internal Border LCD_AlarmSetting_Border = Named(new Border(), "LCD_AlarmSetting_Border");
        internal TextBlock LCD_AlarmSetting = Named(new TextBlock(), "LCD_AlarmSetting");
        internal Button Button_AlarmSetting = Named(new Button(), "Button_AlarmSetting");
        /// <summary>
        /// These five radio buttons share gridLCD as their parent, and no other radio button is
        /// placed there. WPF groups radio buttons by parent when no GroupName is set, so checking
        /// one unchecks the others. Only Checked handlers are attached, so leaving one mode shows
        /// up as another mode's Checked event.
        /// </summary>
        internal RadioButton rdbHardwareMonitor = Named(new RadioButton(), "rdbHardwareMonitor");
        internal RadioButton rdbGifImage = Named(new RadioButton(), "rdbGifImage");
        internal RadioButton rdbBanner = Named(new RadioButton(), "rdbBanner");
        internal RadioButton rdbClock = Named(new RadioButton(), "rdbClock");
        internal RadioButton rdbWeather = Named(new RadioButton(), "rdbWeather");
        /// <summary>
        /// The preview layers are added to gridLCD in declaration order, from bg through
        /// LCD_Preview. Each later layer draws over the earlier ones.
        /// </summary>
        internal Image bg = Named(new Image(), "bg");
        internal Rectangle HardwareMonitor_Rect = Named(new Rectangle(), "HardwareMonitor_Rect");
        internal Image LCD_previewV = Named(new Image(), "LCD_previewV");
        internal Image LCD_previewH = Named(new Image(), "LCD_previewH");
        internal Image HardwareMonitor_title = Named(new Image(), "HardwareMonitor_title");
        internal Image HardwareMonitor_1 = Named(new Image(), "HardwareMonitor_1");
        internal Image HardwareMonitor_point = Named(new Image(), "HardwareMonitor_point");
        internal Image HardwareMonitor_2 = Named(new Image(), "HardwareMonitor_2");
        internal Image HardwareMonitor_3 = Named(new Image(), "HardwareMonitor_3");
        internal Image HardwareMonitor_4 = Named(new Image(), "HardwareMonitor_4");
        internal Image HardwareMonitor_unit = Named(new Image(), "HardwareMonitor_unit");
        /// <summary>
        /// Each Viewbox scales its own canvas. The canvas is set as Child, not added as a panel
        /// child.
        /// </summary>
        internal Viewbox ViewBox_CGIFParseV = Named(new Viewbox(), "ViewBox_CGIFParseV");
        internal Canvas Canvas_CGIFParseV = Named(new Canvas(), "Canvas_CGIFParseV");
        internal Viewbox ViewBox_CGIFParseH = Named(new Viewbox(), "ViewBox_CGIFParseH");
        internal Canvas Canvas_CGIFParseH = Named(new Canvas(), "Canvas_CGIFParseH");
        /// <summary>
        /// MediaEnded goes to Me_VideoPlayer_MediaEnded. The player's own Unloaded event goes to
        /// Me_VideoPlayer_Unloaded, which is separate from the control's Unloaded event.
        /// </summary>
        internal MediaElement LCD_Video = Named(new MediaElement(), "LCD_Video");
        internal TextBlock LCD_Preview = Named(new TextBlock(), "LCD_Preview");
        /// <summary>
        /// This is the hardware-monitor section. It stacks the labels and checkboxes, the
        /// manual-pick grid, the preset grid and, last and on top, rectHardwareMonitor_LuckyMask.
        /// </summary>
        internal Grid gridHardwareMonitor = Named(new Grid(), "gridHardwareMonitor");
        internal TextBlock LCD_HardwareMonitor_Display = Named(new TextBlock(), "LCD_HardwareMonitor_Display");
        internal TextBlock LCD_HardwareMonitor_ChooseUp5 = Named(new TextBlock(), "LCD_HardwareMonitor_ChooseUp5");
        internal TextBlock LCD_HardwareMonitor_LuckyMode = Named(new TextBlock(), "LCD_HardwareMonitor_LuckyMode");
        /// <summary>
        /// The mouse-enter, mouse-leave, checked and unchecked events of this box each have their
        /// own handler.
        /// </summary>
        internal CheckBox ckbLuckyMode = Named(new CheckBox(), "ckbLuckyMode");
        internal TextBlock LCD_HardwareMonitor_Design = Named(new TextBlock(), "LCD_HardwareMonitor_Design");
        internal CheckBox ckbSelectAll = Named(new CheckBox(), "ckbSelectAll");
        /// <summary>
        /// In this grid, each category checkbox is placed directly before the grid of its item
        /// boxes. Each category has one checked and one unchecked handler that is shared by all of
        /// its item boxes, so those handlers can only tell the boxes apart by the sender.
        /// </summary>
        internal Grid gridHardwareMonitor_LuckyOff = Named(new Grid(), "gridHardwareMonitor_LuckyOff");
        internal CheckBox ckbHWM_Temperature = Named(new CheckBox(), "ckbHWM_Temperature");
        internal Grid gridHW_Temperature = Named(new Grid(), "gridHW_Temperature");
        /// <summary>
        /// There are thirteen temperature boxes. InitializeComponent places them through the
        /// temperatureBoxes array and wires them through the same array, so a new box must be added
        /// to that array to get both its parent and its handlers.
        /// </summary>
        internal CheckBox ckbTemperature_CPU_CORE = Named(new CheckBox(), "ckbTemperature_CPU_CORE");
        internal CheckBox ckbTemperature_CPU_Socket = Named(new CheckBox(), "ckbTemperature_CPU_Socket");
        internal CheckBox ckbTemperature_System = Named(new CheckBox(), "ckbTemperature_System");
        internal CheckBox ckbTemperature_MOS = Named(new CheckBox(), "ckbTemperature_MOS");
        internal CheckBox ckbTemperature_PCH = Named(new CheckBox(), "ckbTemperature_PCH");
        internal CheckBox ckbTemperature_CHIPSETA = Named(new CheckBox(), "ckbTemperature_CHIPSETA");
        internal CheckBox ckbTemperature_CHIPSETB = Named(new CheckBox(), "ckbTemperature_CHIPSETB");
        internal CheckBox ckbTemperature_PCIE1 = Named(new CheckBox(), "ckbTemperature_PCIE1");
        internal CheckBox ckbTemperature_PCIE2 = Named(new CheckBox(), "ckbTemperature_PCIE2");
        internal CheckBox ckbTemperature_M21 = Named(new CheckBox(), "ckbTemperature_M21");
        internal CheckBox ckbTemperature_M23 = Named(new CheckBox(), "ckbTemperature_M23");
        internal CheckBox ckbTemperature_TSEN1 = Named(new CheckBox(), "ckbTemperature_TSEN1");
        internal CheckBox ckbTemperature_TSEN2 = Named(new CheckBox(), "ckbTemperature_TSEN2");
        internal CheckBox ckbHWM_FanSpeed = Named(new CheckBox(), "ckbHWM_FanSpeed");
        internal Grid gridHW_FanSpeed = Named(new Grid(), "gridHW_FanSpeed");
        /// <summary>
        /// There are twelve fan boxes. They are placed and wired through the fanSpeedBoxes array,
        /// in the same way as the temperature boxes.
        /// </summary>
        internal CheckBox ckbFanSpeed_CPU = Named(new CheckBox(), "ckbFanSpeed_CPU");
        internal CheckBox ckbFanSpeed_PUMP1 = Named(new CheckBox(), "ckbFanSpeed_PUMP1");
        internal CheckBox ckbFanSpeed_PUMP2 = Named(new CheckBox(), "ckbFanSpeed_PUMP2");
        internal CheckBox ckbFanSpeed_System1 = Named(new CheckBox(), "ckbFanSpeed_System1");
        internal CheckBox ckbFanSpeed_System2 = Named(new CheckBox(), "ckbFanSpeed_System2");
        internal CheckBox ckbFanSpeed_System3 = Named(new CheckBox(), "ckbFanSpeed_System3");
        internal CheckBox ckbFanSpeed_System4 = Named(new CheckBox(), "ckbFanSpeed_System4");
        internal CheckBox ckbFanSpeed_System5 = Named(new CheckBox(), "ckbFanSpeed_System5");
        internal CheckBox ckbFanSpeed_System6 = Named(new CheckBox(), "ckbFanSpeed_System6");
        internal CheckBox ckbFanSpeed_System7 = Named(new CheckBox(), "ckbFanSpeed_System7");
        internal CheckBox ckbFanSpeed_System8 = Named(new CheckBox(), "ckbFanSpeed_System8");
        internal CheckBox ckbFanSpeed_WFLOW = Named(new CheckBox(), "ckbFanSpeed_WFLOW");
        internal CheckBox ckbHWM_Voltage = Named(new CheckBox(), "ckbHWM_Voltage");
        internal Grid gridHW_Voltage = Named(new Grid(), "gridHW_Voltage");
        /// <summary>
        /// The voltage, performance and status boxes (two, five and three of them) follow the same
        /// array-driven placement and wiring.
        /// </summary>
        internal CheckBox ckbVoltage_CPU = Named(new CheckBox(), "ckbVoltage_CPU");
        internal CheckBox ckbVoltage_DDR = Named(new CheckBox(), "ckbVoltage_DDR");
        internal CheckBox ckbHWM_Performance = Named(new CheckBox(), "ckbHWM_Performance");
        internal Grid gridHW_Performance = Named(new Grid(), "gridHW_Performance");
        internal CheckBox ckbPerformance_CPU = Named(new CheckBox(), "ckbPerformance_CPU");
        internal CheckBox ckbPerformance_GPU = Named(new CheckBox(), "ckbPerformance_GPU");
        internal CheckBox ckbPerformance_VRAM = Named(new CheckBox(), "ckbPerformance_VRAM");
        internal CheckBox ckbPerformance_RAM = Named(new CheckBox(), "ckbPerformance_RAM");
        internal CheckBox ckbPerformance_FPS = Named(new CheckBox(), "ckbPerformance_FPS");
        internal CheckBox ckbHWM_HMStatus = Named(new CheckBox(), "ckbHWM_HMStatus");
        internal Grid gridHW_HMStatus = Named(new Grid(), "gridHW_HMStatus");
        internal CheckBox ckbHMStatus_CPU = Named(new CheckBox(), "ckbHMStatus_CPU");
        internal CheckBox ckbHMStatus_DDR = Named(new CheckBox(), "ckbHMStatus_DDR");
        internal CheckBox ckbHMStatus_GPU = Named(new CheckBox(), "ckbHMStatus_GPU");
        /// <summary>
        /// This TextBlock is the last child of the manual-pick grid, so it is drawn above that
        /// grid's other children.
        /// </summary>
        internal TextBlock tbxStatusText_Copy = Named(new TextBlock(), "tbxStatusText_Copy");
        internal Grid gridHardwareMonitor_LuckyOn = Named(new Grid(), "gridHardwareMonitor_LuckyOn");
        internal TextBlock LCD_HW_Choose = Named(new TextBlock(), "LCD_HW_Choose");
        /// <summary>
        /// Inside this grid, HardwareMonitor_RectV lies between the third and fourth preset image.
        /// The four radio buttons form one exclusive group because they share this parent. A local
        /// button that has no field is added last and raises Button_HWCustomize_Click.
        /// </summary>
        internal Grid gridHardwareMonitorV = Named(new Grid(), "gridHardwareMonitorV");
        internal Image DefaultHardwareMonitorV1 = Named(new Image(), "DefaultHardwareMonitorV1");
        internal Image DefaultHardwareMonitorV2 = Named(new Image(), "DefaultHardwareMonitorV2");
        internal Image DefaultHardwareMonitorV3 = Named(new Image(), "DefaultHardwareMonitorV3");
        internal Rectangle HardwareMonitor_RectV = Named(new Rectangle(), "HardwareMonitor_RectV");
        internal Image DefaultHardwareMonitorV4 = Named(new Image(), "DefaultHardwareMonitorV4");
        internal RadioButton rdbDefaultHardwareMonitorV1 = Named(new RadioButton(), "rdbDefaultHardwareMonitorV1");
        internal RadioButton rdbDefaultHardwareMonitorV2 = Named(new RadioButton(), "rdbDefaultHardwareMonitorV2");
        internal RadioButton rdbDefaultHardwareMonitorV3 = Named(new RadioButton(), "rdbDefaultHardwareMonitorV3");
        internal RadioButton rdbDefaultHardwareMonitorV4 = Named(new RadioButton(), "rdbDefaultHardwareMonitorV4");
        /// <summary>
        /// This is the horizontal counterpart of gridHardwareMonitorV, with the same layout. Its
        /// customize button is a separate local instance that is wired to the same click handler as
        /// the vertical one.
        /// </summary>
        internal Grid gridHardwareMonitorH = Named(new Grid(), "gridHardwareMonitorH");
        internal Image DefaultHardwareMonitorH1 = Named(new Image(), "DefaultHardwareMonitorH1");
        internal Image DefaultHardwareMonitorH2 = Named(new Image(), "DefaultHardwareMonitorH2");
        internal Image DefaultHardwareMonitorH3 = Named(new Image(), "DefaultHardwareMonitorH3");
        internal Rectangle HardwareMonitor_RectH = Named(new Rectangle(), "HardwareMonitor_RectH");
        internal Image DefaultHardwareMonitorH4 = Named(new Image(), "DefaultHardwareMonitorH4");
        internal RadioButton rdbDefaultHardwareMonitorH1 = Named(new RadioButton(), "rdbDefaultHardwareMonitorH1");
        internal RadioButton rdbDefaultHardwareMonitorH2 = Named(new RadioButton(), "rdbDefaultHardwareMonitorH2");
        internal RadioButton rdbDefaultHardwareMonitorH3 = Named(new RadioButton(), "rdbDefaultHardwareMonitorH3");
        internal RadioButton rdbDefaultHardwareMonitorH4 = Named(new RadioButton(), "rdbDefaultHardwareMonitorH4");
        /// <summary>
        /// This rectangle is added after both sub-grids of gridHardwareMonitor, so it is drawn over
        /// them wherever they overlap.
        /// </summary>
        internal Rectangle rectHardwareMonitor_LuckyMask = Named(new Rectangle(), "rectHardwareMonitor_LuckyMask");
        /// <summary>
        /// The image section holds a label and then a vertical and a horizontal sub-grid. Each
        /// sub-grid holds a format label and a WrapPanel.
        /// </summary>
        internal Grid gridGifImg = Named(new Grid(), "gridGifImg");
        internal TextBlock LCD_Image_Display = Named(new TextBlock(), "LCD_Image_Display");
        internal Grid gridGifImgV = Named(new Grid(), "gridGifImgV");
        internal TextBlock LCD_Image_FormatV = Named(new TextBlock(), "LCD_Image_FormatV");
        internal WrapPanel WrapPanelImgV = Named(new WrapPanel(), "WrapPanelImgV");
        internal Grid gridGifImgH = Named(new Grid(), "gridGifImgH");
        internal TextBlock LCD_Image_FormatH = Named(new TextBlock(), "LCD_Image_FormatH");
        internal WrapPanel WrapPanelImgH = Named(new WrapPanel(), "WrapPanelImgH");
        internal Grid gridBanner = Named(new Grid(), "gridBanner");
        internal TextBlock LCD_Banner_Step1 = Named(new TextBlock(), "LCD_Banner_Step1");
        internal TextBlock LCD_Banner_Step2 = Named(new TextBlock(), "LCD_Banner_Step2");
        internal Image LCD_Banner_Text_Info = Named(new Image(), "LCD_Banner_Text_Info");
        /// <summary>
        /// The type is written fully qualified because System.Windows.Controls.Primitives is not
        /// among the using directives. The four banner toggle buttons each report Click to their
        /// own handler.
        /// </summary>
        internal System.Windows.Controls.Primitives.ToggleButton LCD_Banner_tb_Font = Named(new System.Windows.Controls.Primitives.ToggleButton(), "LCD_Banner_tb_Font");
        internal Rectangle LCD_Banner_rect_Color = Named(new Rectangle(), "LCD_Banner_rect_Color");
        internal System.Windows.Controls.Primitives.ToggleButton LCD_Banner_tb_Color = Named(new System.Windows.Controls.Primitives.ToggleButton(), "LCD_Banner_tb_Color");
        internal System.Windows.Controls.Primitives.ToggleButton LCD_Banner_tb_Lines = Named(new System.Windows.Controls.Primitives.ToggleButton(), "LCD_Banner_tb_Lines");
        internal System.Windows.Controls.Primitives.ToggleButton LCD_Banner_tb_Speed = Named(new System.Windows.Controls.Primitives.ToggleButton(), "LCD_Banner_tb_Speed");
        internal Grid gridBannerV = Named(new Grid(), "gridBannerV");
        internal TextBlock LCD_Banner_FormatV = Named(new TextBlock(), "LCD_Banner_FormatV");
        internal WrapPanel WrapPanelBannerV = Named(new WrapPanel(), "WrapPanelBannerV");
        /// <summary>
        /// Each preview grid holds only its preview image. That grid is the last child of its
        /// banner sub-grid, so it is drawn on top there.
        /// </summary>
        internal Grid canLCD_BannerTextpreviewV = Named(new Grid(), "canLCD_BannerTextpreviewV");
        internal Image LCD_BannerTextpreviewV = Named(new Image(), "LCD_BannerTextpreviewV");
        internal Grid gridBannerH = Named(new Grid(), "gridBannerH");
        internal TextBlock LCD_Banner_FormatH = Named(new TextBlock(), "LCD_Banner_FormatH");
        internal WrapPanel WrapPanelBannerH = Named(new WrapPanel(), "WrapPanelBannerH");
        internal Grid canLCD_BannerTextpreviewH = Named(new Grid(), "canLCD_BannerTextpreviewH");
        internal Image LCD_BannerTextpreviewH = Named(new Image(), "LCD_BannerTextpreviewH");
        /// <summary>
        /// In gridBanner these text boxes keep their declaration order, with Border_Caret between
        /// tbxBannerText and tbxBannerText2, and that order decides which one draws over which.
        /// </summary>
        internal TextBox tbxBannerTypeHere = Named(new TextBox(), "tbxBannerTypeHere");
        /// <summary>
        /// This box receives text, right-click, focus and selection handlers. Its
        /// CommandManager.PreviewExecutedEvent handler is attached with AddHandler and sees editing
        /// commands such as paste before the TextBox runs them.
        /// </summary>
        internal TextBox tbxBannerText = Named(new TextBox(), "tbxBannerText");
        internal Border Border_Caret = Named(new Border(), "Border_Caret");
        internal TextBox tbxBannerText2 = Named(new TextBox(), "tbxBannerText2");
        internal TextBox tbxBannerText_Copy = Named(new TextBox(), "tbxBannerText_Copy");
        internal TextBlock tbkBannerCount = Named(new TextBlock(), "tbkBannerCount");
        /// <summary>
        /// Clicking this button raises Button_BannerUpload_Click.
        /// </summary>
        internal Button Button_BannerUpload = Named(new Button(), "Button_BannerUpload");
        internal Grid gridClock = Named(new Grid(), "gridClock");
        internal TextBlock LCD_Clock_Choose = Named(new TextBlock(), "LCD_Clock_Choose");
        /// <summary>
        /// Despite the ckb prefix, these two are radio buttons. They are the only radio buttons
        /// directly in gridClock, so they exclude each other, and only their Checked events are
        /// handled.
        /// </summary>
        internal RadioButton ckbClockStyle_Date = Named(new RadioButton(), "ckbClockStyle_Date");
        internal RadioButton ckbClockStyle_DateTime = Named(new RadioButton(), "ckbClockStyle_DateTime");
        /// <summary>
        /// The ten images are added to this grid before the ten radio buttons, so the buttons are
        /// drawn above the images. The buttons share this parent and form one group. All ten report
        /// to RdbDefaultClockV_Checked, which has only the sender to tell them apart.
        /// </summary>
        internal Grid gridClockV = Named(new Grid(), "gridClockV");
        internal Image DefaultClockV1 = Named(new Image(), "DefaultClockV1");
        internal Image DefaultClockV2 = Named(new Image(), "DefaultClockV2");
        internal Image DefaultClockV3 = Named(new Image(), "DefaultClockV3");
        internal Image DefaultClockV4 = Named(new Image(), "DefaultClockV4");
        internal Image DefaultClockV5 = Named(new Image(), "DefaultClockV5");
        internal Image DefaultClockV6 = Named(new Image(), "DefaultClockV6");
        internal Image DefaultClockV7 = Named(new Image(), "DefaultClockV7");
        internal Image DefaultClockV8 = Named(new Image(), "DefaultClockV8");
        internal Image DefaultClockV9 = Named(new Image(), "DefaultClockV9");
        internal Image DefaultClockV10 = Named(new Image(), "DefaultClockV10");
        internal RadioButton rdbDefaultClockV1 = Named(new RadioButton(), "rdbDefaultClockV1");
        internal RadioButton rdbDefaultClockV2 = Named(new RadioButton(), "rdbDefaultClockV2");
        internal RadioButton rdbDefaultClockV3 = Named(new RadioButton(), "rdbDefaultClockV3");
        internal RadioButton rdbDefaultClockV4 = Named(new RadioButton(), "rdbDefaultClockV4");
        internal RadioButton rdbDefaultClockV5 = Named(new RadioButton(), "rdbDefaultClockV5");
        internal RadioButton rdbDefaultClockV6 = Named(new RadioButton(), "rdbDefaultClockV6");
        internal RadioButton rdbDefaultClockV7 = Named(new RadioButton(), "rdbDefaultClockV7");
        internal RadioButton rdbDefaultClockV8 = Named(new RadioButton(), "rdbDefaultClockV8");
        internal RadioButton rdbDefaultClockV9 = Named(new RadioButton(), "rdbDefaultClockV9");
        internal RadioButton rdbDefaultClockV10 = Named(new RadioButton(), "rdbDefaultClockV10");
        /// <summary>
        /// This is the horizontal counterpart of gridClockV. Its ten buttons share
        /// RdbDefaultClockH_Checked.
        /// </summary>
        internal Grid gridClockH = Named(new Grid(), "gridClockH");
        internal Image DefaultClockH1 = Named(new Image(), "DefaultClockH1");
        internal Image DefaultClockH2 = Named(new Image(), "DefaultClockH2");
        internal Image DefaultClockH3 = Named(new Image(), "DefaultClockH3");
        internal Image DefaultClockH4 = Named(new Image(), "DefaultClockH4");
        internal Image DefaultClockH5 = Named(new Image(), "DefaultClockH5");
        internal Image DefaultClockH6 = Named(new Image(), "DefaultClockH6");
        internal Image DefaultClockH7 = Named(new Image(), "DefaultClockH7");
        internal Image DefaultClockH8 = Named(new Image(), "DefaultClockH8");
        internal Image DefaultClockH9 = Named(new Image(), "DefaultClockH9");
        internal Image DefaultClockH10 = Named(new Image(), "DefaultClockH10");
        internal RadioButton rdbDefaultClockH1 = Named(new RadioButton(), "rdbDefaultClockH1");
        internal RadioButton rdbDefaultClockH2 = Named(new RadioButton(), "rdbDefaultClockH2");
        internal RadioButton rdbDefaultClockH3 = Named(new RadioButton(), "rdbDefaultClockH3");
        internal RadioButton rdbDefaultClockH4 = Named(new RadioButton(), "rdbDefaultClockH4");
        internal RadioButton rdbDefaultClockH5 = Named(new RadioButton(), "rdbDefaultClockH5");
        internal RadioButton rdbDefaultClockH6 = Named(new RadioButton(), "rdbDefaultClockH6");
        internal RadioButton rdbDefaultClockH7 = Named(new RadioButton(), "rdbDefaultClockH7");
        internal RadioButton rdbDefaultClockH8 = Named(new RadioButton(), "rdbDefaultClockH8");
        internal RadioButton rdbDefaultClockH9 = Named(new RadioButton(), "rdbDefaultClockH9");
        internal RadioButton rdbDefaultClockH10 = Named(new RadioButton(), "rdbDefaultClockH10");
        /// <summary>
        /// The weather section places its toggle and location items, then the on grid and the off
        /// grid, then WeatWarning last, which is drawn above the rest.
        /// </summary>
        internal Grid gridWeather = Named(new Grid(), "gridWeather");
        internal TextBlock LCD_Weather = Named(new TextBlock(), "LCD_Weather");
        /// <summary>
        /// Checked and Unchecked go to CkbWeather_Checked and CkbWeather_Unchecked.
        /// </summary>
        internal CheckBox ckbWeather = Named(new CheckBox(), "ckbWeather");
        internal TextBlock LCD_Weather_Location = Named(new TextBlock(), "LCD_Weather_Location");
        internal Image LCD_Weather_imgLocation = Named(new Image(), "LCD_Weather_imgLocation");
        internal Grid gridWeatherOn = Named(new Grid(), "gridWeatherOn");
        internal TextBlock LCD_Weather_WeatherOn_Info1 = Named(new TextBlock(), "LCD_Weather_WeatherOn_Info1");
        internal TextBlock LCD_Weather_WeatherOn_Info2 = Named(new TextBlock(), "LCD_Weather_WeatherOn_Info2");
        internal TextBlock LCD_Weather_LastUpdateTime = Named(new TextBlock(), "LCD_Weather_LastUpdateTime");
        internal TextBlock LCD_Weather_WeatherOn_Info3 = Named(new TextBlock(), "LCD_Weather_WeatherOn_Info3");
        internal TextBlock LCD_Weather_WeatherOn_Info4 = Named(new TextBlock(), "LCD_Weather_WeatherOn_Info4");
        internal TextBlock LCD_Weather_WeatherOn_Info5 = Named(new TextBlock(), "LCD_Weather_WeatherOn_Info5");
        internal TextBlock LCD_Weather_WeatherOn_UV_Index = Named(new TextBlock(), "LCD_Weather_WeatherOn_UV_Index");
        internal Grid gridWeatherOff = Named(new Grid(), "gridWeatherOff");
        internal TextBlock LCD_Weather_WeatherOff_Provide = Named(new TextBlock(), "LCD_Weather_WeatherOff_Provide");
        internal TextBlock LCD_Weather_WeatherOff_Info = Named(new TextBlock(), "LCD_Weather_WeatherOff_Info");
        internal TextBlock WeatWarning = Named(new TextBlock(), "WeatWarning");
        /// <summary>
        /// Clicking this button raises Button_LCDApply_Click. It is the final child of gridLCD.
        /// </summary>
        internal Button Button_LCDApply = Named(new Button(), "Button_LCDApply");
        internal Canvas Canvas_Direction = Named(new Canvas(), "Canvas_Direction");
        internal Canvas Canvas_HWCustomize = Named(new Canvas(), "Canvas_HWCustomize");
        /// <summary>
        /// The loading overlay holds UploadMask first and then LCD_Loading, so the image sits above
        /// the mask. The overlay comes after gridLCD in CanvasMain, so it is drawn above the
        /// settings area.
        /// </summary>
        internal Canvas Canvas_Loading = Named(new Canvas(), "Canvas_Loading");
        internal Rectangle UploadMask = Named(new Rectangle(), "UploadMask");
        internal Image LCD_Loading = Named(new Image(), "LCD_Loading");
        /// <summary>
        /// Clicking this button raises Button_Back_Click. It is added after the loading overlay in
        /// CanvasMain.
        /// </summary>
        internal Button Button_Back = Named(new Button(), "Button_Back");
        /// <summary>
        /// The three editor hosts are the last children of CanvasMain, so each one is drawn above
        /// everything that came before it.
        /// </summary>
        internal Grid gridEditImage = Named(new Grid(), "gridEditImage");
        internal UC_Panel_ImageEditor ImageEditor = Named(new UC_Panel_ImageEditor(), "ImageEditor");
        internal Grid gridEditVideo = Named(new Grid(), "gridEditVideo");
        internal UC_Panel_VideoEditor VideoEditor = Named(new UC_Panel_VideoEditor(), "VideoEditor");
        internal Grid gridEditPCM = Named(new Grid(), "gridEditPCM");
        internal UC_Panel_AlarmEditor AlarmEditor = Named(new UC_Panel_AlarmEditor(), "AlarmEditor");

        /// <summary>
        /// Assembles the tree from the leaves up. It first groups related boxes and buttons into
        /// local arrays, so one array both places the controls and wires them. Inner grids are
        /// filled before they are added to their parents, and CanvasMain is filled last. After the
        /// tree is built, the method attaches handlers and calls SetStartStates. Because that call
        /// comes after wiring, any check state it changes raises the handlers already attached.
        /// Calling the method a second time would try to add children that already have a parent,
        /// which WPF rejects with an exception.
        /// </summary>
        public void InitializeComponent()
        {
            CheckBox[] temperatureBoxes =
            {
                ckbTemperature_CPU_CORE, ckbTemperature_CPU_Socket, ckbTemperature_System, ckbTemperature_MOS,
                ckbTemperature_PCH, ckbTemperature_CHIPSETA, ckbTemperature_CHIPSETB, ckbTemperature_PCIE1,
                ckbTemperature_PCIE2, ckbTemperature_M21, ckbTemperature_M23, ckbTemperature_TSEN1, ckbTemperature_TSEN2
            };
            CheckBox[] fanSpeedBoxes =
            {
                ckbFanSpeed_CPU, ckbFanSpeed_PUMP1, ckbFanSpeed_PUMP2, ckbFanSpeed_System1, ckbFanSpeed_System2,
                ckbFanSpeed_System3, ckbFanSpeed_System4, ckbFanSpeed_System5, ckbFanSpeed_System6,
                ckbFanSpeed_System7, ckbFanSpeed_System8, ckbFanSpeed_WFLOW
            };
            CheckBox[] voltageBoxes = { ckbVoltage_CPU, ckbVoltage_DDR };
            CheckBox[] performanceBoxes = { ckbPerformance_CPU, ckbPerformance_GPU, ckbPerformance_VRAM, ckbPerformance_RAM, ckbPerformance_FPS };
            CheckBox[] hmStatusBoxes = { ckbHMStatus_CPU, ckbHMStatus_DDR, ckbHMStatus_GPU };
            RadioButton[] hardwareMonitorVButtons = { rdbDefaultHardwareMonitorV1, rdbDefaultHardwareMonitorV2, rdbDefaultHardwareMonitorV3, rdbDefaultHardwareMonitorV4 };
            RadioButton[] hardwareMonitorHButtons = { rdbDefaultHardwareMonitorH1, rdbDefaultHardwareMonitorH2, rdbDefaultHardwareMonitorH3, rdbDefaultHardwareMonitorH4 };
            Image[] clockVImages =
            {
                DefaultClockV1, DefaultClockV2, DefaultClockV3, DefaultClockV4, DefaultClockV5,
                DefaultClockV6, DefaultClockV7, DefaultClockV8, DefaultClockV9, DefaultClockV10
            };
            RadioButton[] clockVButtons =
            {
                rdbDefaultClockV1, rdbDefaultClockV2, rdbDefaultClockV3, rdbDefaultClockV4, rdbDefaultClockV5,
                rdbDefaultClockV6, rdbDefaultClockV7, rdbDefaultClockV8, rdbDefaultClockV9, rdbDefaultClockV10
            };
            Image[] clockHImages =
            {
                DefaultClockH1, DefaultClockH2, DefaultClockH3, DefaultClockH4, DefaultClockH5,
                DefaultClockH6, DefaultClockH7, DefaultClockH8, DefaultClockH9, DefaultClockH10
            };
            RadioButton[] clockHButtons =
            {
                rdbDefaultClockH1, rdbDefaultClockH2, rdbDefaultClockH3, rdbDefaultClockH4, rdbDefaultClockH5,
                rdbDefaultClockH6, rdbDefaultClockH7, rdbDefaultClockH8, rdbDefaultClockH9, rdbDefaultClockH10
            };
            Button hardwareMonitorCustomizeV = new Button();
            Button hardwareMonitorCustomizeH = new Button();

            // Layout
            Content = CanvasMain;
            LCD_Switch_Border.Child = LCD_Switch;
            LCD_Mute_Border.Child = LCD_Mute;
            LCD_AlarmSetting_Border.Child = LCD_AlarmSetting;
            ViewBox_CGIFParseV.Child = Canvas_CGIFParseV;
            ViewBox_CGIFParseH.Child = Canvas_CGIFParseH;

            AddTo(gridSlider_Brightness, _Border, Slider_Brightness, Button_Brightness_Cancel, Button_Brightness_OK);

            AddTo(gridHW_Temperature, temperatureBoxes);
            AddTo(gridHW_FanSpeed, fanSpeedBoxes);
            AddTo(gridHW_Voltage, voltageBoxes);
            AddTo(gridHW_Performance, performanceBoxes);
            AddTo(gridHW_HMStatus, hmStatusBoxes);
            AddTo(gridHardwareMonitor_LuckyOff,
                ckbHWM_Temperature, gridHW_Temperature,
                ckbHWM_FanSpeed, gridHW_FanSpeed,
                ckbHWM_Voltage, gridHW_Voltage,
                ckbHWM_Performance, gridHW_Performance,
                ckbHWM_HMStatus, gridHW_HMStatus,
                tbxStatusText_Copy);

            AddTo(gridHardwareMonitorV, DefaultHardwareMonitorV1, DefaultHardwareMonitorV2, DefaultHardwareMonitorV3, HardwareMonitor_RectV, DefaultHardwareMonitorV4);
            AddTo(gridHardwareMonitorV, hardwareMonitorVButtons);
            AddTo(gridHardwareMonitorV, hardwareMonitorCustomizeV);
            AddTo(gridHardwareMonitorH, DefaultHardwareMonitorH1, DefaultHardwareMonitorH2, DefaultHardwareMonitorH3, HardwareMonitor_RectH, DefaultHardwareMonitorH4);
            AddTo(gridHardwareMonitorH, hardwareMonitorHButtons);
            AddTo(gridHardwareMonitorH, hardwareMonitorCustomizeH);
            AddTo(gridHardwareMonitor_LuckyOn, LCD_HW_Choose, gridHardwareMonitorV, gridHardwareMonitorH);

            AddTo(gridHardwareMonitor,
                LCD_HardwareMonitor_Display, LCD_HardwareMonitor_ChooseUp5, LCD_HardwareMonitor_LuckyMode, ckbLuckyMode,
                LCD_HardwareMonitor_Design, ckbSelectAll, gridHardwareMonitor_LuckyOff, gridHardwareMonitor_LuckyOn,
                rectHardwareMonitor_LuckyMask);

            AddTo(gridGifImgV, LCD_Image_FormatV, WrapPanelImgV);
            AddTo(gridGifImgH, LCD_Image_FormatH, WrapPanelImgH);
            AddTo(gridGifImg, LCD_Image_Display, gridGifImgV, gridGifImgH);

            AddTo(canLCD_BannerTextpreviewV, LCD_BannerTextpreviewV);
            AddTo(gridBannerV, LCD_Banner_FormatV, WrapPanelBannerV, canLCD_BannerTextpreviewV);
            AddTo(canLCD_BannerTextpreviewH, LCD_BannerTextpreviewH);
            AddTo(gridBannerH, LCD_Banner_FormatH, WrapPanelBannerH, canLCD_BannerTextpreviewH);
            AddTo(gridBanner,
                LCD_Banner_Step1, LCD_Banner_Step2, LCD_Banner_Text_Info, LCD_Banner_tb_Font, LCD_Banner_rect_Color,
                LCD_Banner_tb_Color, LCD_Banner_tb_Lines, LCD_Banner_tb_Speed, gridBannerV, gridBannerH,
                tbxBannerTypeHere, tbxBannerText, Border_Caret, tbxBannerText2, tbxBannerText_Copy, tbkBannerCount,
                Button_BannerUpload);

            AddTo(gridClockV, clockVImages);
            AddTo(gridClockV, clockVButtons);
            AddTo(gridClockH, clockHImages);
            AddTo(gridClockH, clockHButtons);
            AddTo(gridClock, LCD_Clock_Choose, ckbClockStyle_Date, ckbClockStyle_DateTime, gridClockV, gridClockH);

            AddTo(gridWeatherOn,
                LCD_Weather_WeatherOn_Info1, LCD_Weather_WeatherOn_Info2, LCD_Weather_LastUpdateTime,
                LCD_Weather_WeatherOn_Info3, LCD_Weather_WeatherOn_Info4, LCD_Weather_WeatherOn_Info5,
                LCD_Weather_WeatherOn_UV_Index);
            AddTo(gridWeatherOff, LCD_Weather_WeatherOff_Provide, LCD_Weather_WeatherOff_Info);
            AddTo(gridWeather, LCD_Weather, ckbWeather, LCD_Weather_Location, LCD_Weather_imgLocation, gridWeatherOn, gridWeatherOff, WeatWarning);

            AddTo(gridLCD,
                Button_AppShortcut, Button_Brightness, gridSlider_Brightness, Button_Direction,
                LCD_Mute_Border, ckbLCD_Mute, LCD_AlarmSetting_Border, Button_AlarmSetting,
                rdbHardwareMonitor, rdbGifImage, rdbBanner, rdbClock, rdbWeather,
                bg, HardwareMonitor_Rect, LCD_previewV, LCD_previewH, HardwareMonitor_title,
                HardwareMonitor_1, HardwareMonitor_point, HardwareMonitor_2, HardwareMonitor_3, HardwareMonitor_4,
                HardwareMonitor_unit, ViewBox_CGIFParseV, ViewBox_CGIFParseH, LCD_Video, LCD_Preview,
                gridHardwareMonitor, gridGifImg, gridBanner, gridClock, gridWeather, Button_LCDApply);

            AddTo(Canvas_Loading, UploadMask, LCD_Loading);
            AddTo(gridEditImage, ImageEditor);
            AddTo(gridEditVideo, VideoEditor);
            AddTo(gridEditPCM, AlarmEditor);

            AddTo(CanvasMain,
                Title_icon, LCD_Switch_Border, ckbLCD, gridLCD, Canvas_Direction, Canvas_HWCustomize,
                Canvas_Loading, Button_Back, gridEditImage, gridEditVideo, gridEditPCM);

            // Events
            Loaded += UserControl_Loaded;
            Unloaded += UserControl_Unloaded;

            ckbLCD.Checked += CkbLCD_Checked;
            ckbLCD.Unchecked += CkbLCD_Unchecked;
            Button_AppShortcut.Click += Button_AppShortcut_Click;
            Button_Brightness.Click += Button_Brightness_Click;
            Button_Brightness_Cancel.Click += Button_Brightness_Cancel_Click;
            Button_Brightness_OK.Click += Button_Brightness_OK_Click;
            Button_Direction.Click += Button_Direction_Click;
            ckbLCD_Mute.Checked += CkbLCD_Mute_Checked;
            ckbLCD_Mute.Unchecked += CkbLCD_Mute_Unchecked;
            Button_AlarmSetting.Click += Button_AlarmSetting_Click;

            rdbHardwareMonitor.Checked += RdbHardwareMonitor_Checked;
            rdbGifImage.Checked += RdbGifImage_Checked;
            rdbBanner.Checked += RdbBanner_Checked;
            rdbClock.Checked += RdbClock_Checked;
            rdbWeather.Checked += RdbWeather_Checked;

            LCD_Video.MediaEnded += Me_VideoPlayer_MediaEnded;
            LCD_Video.Unloaded += Me_VideoPlayer_Unloaded;

            ckbLuckyMode.MouseEnter += CkbLuckyMode_MouseEnter;
            ckbLuckyMode.MouseLeave += CkbLuckyMode_MouseLeave;
            ckbLuckyMode.Checked += CkbLuckyMode_Checked;
            ckbLuckyMode.Unchecked += CkbLuckyMode_Unchecked;
            ckbSelectAll.Checked += CkbSelectAll_Checked;
            ckbSelectAll.Unchecked += CkbSelectAll_Unchecked;

            ckbHWM_Temperature.Checked += CkbHWM_Temperature_Checked;
            ckbHWM_Temperature.Unchecked += CkbHWM_Temperature_Unchecked;
            foreach (CheckBox checkBox in temperatureBoxes)
            {
                checkBox.Checked += CkbTemperature_Checked;
                checkBox.Unchecked += CkbTemperature_Unchecked;
            }

            ckbHWM_FanSpeed.Checked += CkbHWM_FanSpeed_Checked;
            ckbHWM_FanSpeed.Unchecked += CkbHWM_FanSpeed_Unchecked;
            foreach (CheckBox checkBox in fanSpeedBoxes)
            {
                checkBox.Checked += CkbFanSpeed_Checked;
                checkBox.Unchecked += CkbFanSpeed_Unchecked;
            }

            ckbHWM_Voltage.Checked += CkbHWM_Voltage_Checked;
            ckbHWM_Voltage.Unchecked += CkbHWM_Voltage_Unchecked;
            foreach (CheckBox checkBox in voltageBoxes)
            {
                checkBox.Checked += CkbVoltage_Checked;
                checkBox.Unchecked += CkbVoltage_Unchecked;
            }

            ckbHWM_Performance.Checked += CkbHWM_Performance_Checked;
            ckbHWM_Performance.Unchecked += CkbHWM_Performance_Unchecked;
            foreach (CheckBox checkBox in performanceBoxes)
            {
                checkBox.Checked += CkbPerformance_Checked;
                checkBox.Unchecked += CkbPerformance_Unchecked;
            }

            ckbHWM_HMStatus.Checked += CkbHWM_HMStatus_Checked;
            ckbHWM_HMStatus.Unchecked += CkbHWM_HMStatus_Unchecked;
            foreach (CheckBox checkBox in hmStatusBoxes)
            {
                checkBox.Checked += CkbHMStatus_Checked;
                checkBox.Unchecked += CkbHMStatus_Unchecked;
            }

            foreach (RadioButton radioButton in hardwareMonitorVButtons)
            {
                radioButton.Checked += RdbDefaultHardwareMonitorV_Checked;
            }
            foreach (RadioButton radioButton in hardwareMonitorHButtons)
            {
                radioButton.Checked += RdbDefaultHardwareMonitorH_Checked;
            }
            hardwareMonitorCustomizeV.Click += Button_HWCustomize_Click;
            hardwareMonitorCustomizeH.Click += Button_HWCustomize_Click;

            LCD_Banner_Text_Info.MouseEnter += LCD_Banner_Text_Info_MouseEnter;
            LCD_Banner_Text_Info.MouseLeave += LCD_Banner_Text_Info_MouseLeave;
            LCD_Banner_tb_Font.Click += LCD_Banner_tb_Font_Click;
            LCD_Banner_tb_Color.Click += LCD_Banner_tb_Color_Click;
            LCD_Banner_tb_Lines.Click += LCD_Banner_tb_Lines_Click;
            LCD_Banner_tb_Speed.Click += LCD_Banner_tb_Speed_Click;

            tbxBannerText.TextChanged += TbxBannerText_TextChanged;
            tbxBannerText.PreviewMouseRightButtonUp += TbxBannerText_PreviewMouseRightButtonUp;
            tbxBannerText.AddHandler(CommandManager.PreviewExecutedEvent, new ExecutedRoutedEventHandler(TbxBannerText_PreviewExecuted));
            tbxBannerText.GotFocus += TbxBannerText_GotFocus;
            tbxBannerText.LostFocus += TbxBannerText_LostFocus;
            tbxBannerText.SelectionChanged += TbxBannerText_SelectionChanged;
            Button_BannerUpload.Click += Button_BannerUpload_Click;

            ckbClockStyle_Date.Checked += CkbClockStyle_Date_Checked;
            ckbClockStyle_DateTime.Checked += CkbClockStyle_DateTime_Checked;
            foreach (RadioButton radioButton in clockVButtons)
            {
                radioButton.Checked += RdbDefaultClockV_Checked;
            }
            foreach (RadioButton radioButton in clockHButtons)
            {
                radioButton.Checked += RdbDefaultClockH_Checked;
            }

            ckbWeather.Checked += CkbWeather_Checked;
            ckbWeather.Unchecked += CkbWeather_Unchecked;

            Button_LCDApply.Click += Button_LCDApply_Click;
            Button_Back.Click += Button_Back_Click;

            SetStartStates();
        }

        /// <summary>
        /// This method is static, so it can be called from the instance field initializers above,
        /// which cannot call instance methods. It returns the same element it receives, so each
        /// field is declared in one expression.
        /// </summary>
        private static T Named<T>(T element, string name) where T : FrameworkElement
        {
            // Name is set while the element still has no parent. This name does not register the
            // element for FindName.
            element.Name = name;
            return element;
        }

        /// <summary>
        /// Appends the children in argument order, which is also their drawing order within shared
        /// cells. Because of params, callers can pass a ready-made array such as temperatureBoxes,
        /// or list the elements inline. An empty call adds nothing.
        /// </summary>
        private static void AddTo(Panel panel, params UIElement[] children)
        {
            foreach (UIElement child in children)
            {
                // WPF throws an exception if the child is null or already has a parent. Each
                // element may therefore be passed to AddTo, or set as a Border child, only once.
                panel.Children.Add(child);
            }
        }
    }
}
