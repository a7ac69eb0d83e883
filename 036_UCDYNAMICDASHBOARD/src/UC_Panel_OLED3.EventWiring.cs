/// Panel for the OLED3 product (with 5 sections):
///     Hardware monitor,
///     GIF/image player,
///     Banner text,
///     Clock (10 versions),
///     Music.
using System.IO;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Runtime.Serialization.Json;
using System.Windows.Media.Animation;
using Color = System.Windows.Media.Color;
using Image = System.Windows.Controls.Image;
using Button = System.Windows.Controls.Button;
using TextBox = System.Windows.Controls.TextBox;
using System.Drawing.Imaging;
using System.Diagnostics.Eventing.Reader;
using System.Net.Http;
using System.Management;
using System.Windows.Threading;
using Path = System.IO.Path;
using Brushes = System.Windows.Media.Brushes;
using System.Data.SqlTypes;
using System.Xml.Serialization;
using System.Windows.Interop;
using System.Security.Cryptography;
using System.Windows.Media.TextFormatting;

namespace UC_DYNAMIC_DASHBOARD
{
    /// <summary>
    /// UC_Panel_OLED3.xaml 的交互逻辑
    /// </summary>
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// Hooks the handlers of the panel's named elements.
        /// </summary>
        private void ConnectLayoutEvents()
        {
            // Panel
            Loaded += UserControl_Loaded;
            // Loaded and Unloaded can each be raised more than once, for example when the panel
            // leaves and re-enters the visual tree. Every += here adds another delegate, so each
            // call to this method doubles every subscription below; it should run once per panel
            // instance.
            Unloaded += UserControl_Unloaded;

            // Screen on/off and brightness
            ckbLCD.Checked += CkbLCD_Checked;
            // The screen switch has separate handlers for each state, so code that sets IsChecked
            // from the program also runs these handlers.
            ckbLCD.Unchecked += CkbLCD_Unchecked;
            // The brightness control takes three buttons. One opens the setting, and Cancel and OK
            // each get their own handler, so discarding and confirming a value take separate
            // paths.
            Button_Brightness.Click += Button_Brightness_Click;
            Button_Brightness_Cancel.Click += Button_Brightness_Cancel_Click;
            Button_Brightness_OK.Click += Button_Brightness_OK_Click;

            // Section tabs
            rdbHardwareMonitor.Checked += RdbHardwareMonitor_Checked;
            // Only Checked is wired for the five section tabs. A handler runs for the tab that
            // becomes selected, and nothing wired here runs for the tab being left.
            rdbGifImage.Checked += RdbGifImage_Checked;
            rdbBanner.Checked += RdbBanner_Checked;
            rdbClock.Checked += RdbClock_Checked;
            rdbMusic.Checked += RdbMusic_Checked;

            // Preview video
            LCD_Video.MediaEnded += Me_VideoPlayer_MediaEnded;
            // MediaEnded is raised when the preview video reaches its end. Loaded and Unloaded
            // follow the video element's own entry into and removal from the visual tree, apart
            // from the panel's events above.
            LCD_Video.Loaded += Me_VideoPlayer_loaded;
            LCD_Video.Unloaded += Me_VideoPlayer_Unloaded;

            // Hardware monitor
            ckbHWM_MultiPage.Checked += ckbHWM_MultiPage_Checked;
            ckbHWM_MultiPage.Unchecked += ckbHWM_MultiPage_Unchecked;

            // Hover handlers are kept apart from the state handlers below, so pointing at the box
            // does not change its checked state.
            ckbLuckyMode.MouseEnter += CkbLuckyMode_MouseEnter;
            ckbLuckyMode.MouseLeave += CkbLuckyMode_MouseLeave;
            ckbLuckyMode.Checked += CkbLuckyMode_Checked;
            ckbLuckyMode.Unchecked += CkbLuckyMode_Unchecked;

            ckbSelectAll.Checked += CkbSelectAll_Checked;
            ckbSelectAll.Unchecked += CkbSelectAll_Unchecked;

            // The temperature category box has its own handler pair, apart from the shared
            // handlers of the individual sensor boxes in the loop that follows.
            ckbHWM_Temperature.Checked += CkbHWM_Temperature_Checked;
            ckbHWM_Temperature.Unchecked += CkbHWM_Temperature_Unchecked;
            foreach (CheckBox box in new[]
            {
                ckbTemperature_CPU_CORE, ckbTemperature_CPU_Socket, ckbTemperature_System,
                ckbTemperature_MOS, ckbTemperature_PCH, ckbTemperature_ChipA,
                ckbTemperature_ChipB, ckbTemperature_TSEN1, ckbTemperature_TSEN2
            })
            {
                // All nine sensor boxes share one handler pair. WPF passes the box that raised the
                // event as sender, which is the only way the handler can tell them apart.
                box.Checked += CkbTemperature_Checked;
                box.Unchecked += CkbTemperature_Unchecked;
            }

            ckbHWM_FanSpeed.Checked += CkbHWM_FanSpeed_Checked;
            ckbHWM_FanSpeed.Unchecked += CkbHWM_FanSpeed_Unchecked;
            foreach (CheckBox box in new[]
            {
                ckbFanSpeed_CPU, ckbFanSpeed_PUMP1, ckbFanSpeed_PUMP2,
                ckbFanSpeed_System1, ckbFanSpeed_System2, ckbFanSpeed_System3,
                ckbFanSpeed_System4, ckbFanSpeed_System5, ckbFanSpeed_System6,
                ckbFanSpeed_System7, ckbFanSpeed_JAF, ckbFanSpeed_WFLOW
            })
            {
                // The twelve fan and pump boxes share one pair of handlers in the same way as the
                // temperature boxes.
                box.Checked += CkbFanSpeed_Checked;
                box.Unchecked += CkbFanSpeed_Unchecked;
            }

            ckbHWM_Voltage.Checked += CkbHWM_Voltage_Checked;
            ckbHWM_Voltage.Unchecked += CkbHWM_Voltage_Unchecked;
            foreach (CheckBox box in new[] { ckbVoltage_CPU, ckbVoltage_DDR })
            {
                // The voltage group has two boxes and uses the same shared-handler pattern.
                box.Checked += CkbVoltage_Checked;
                box.Unchecked += CkbVoltage_Unchecked;
            }

            ckbHWM_Performance.Checked += CkbHWM_Performance_Checked;
            ckbHWM_Performance.Unchecked += CkbHWM_Performance_Unchecked;
            foreach (CheckBox box in new[] { ckbPerformance_CPU, ckbPerformance_GPU, ckbPerformance_RAM, ckbPerformance_FPS })
            {
                // The four performance boxes, FPS among them, share one handler pair.
                box.Checked += CkbPerformance_Checked;
                box.Unchecked += CkbPerformance_Unchecked;
            }

            ckbHWM_HMStatus.Checked += CkbHWM_HMStatus_Checked;
            ckbHWM_HMStatus.Unchecked += CkbHWM_HMStatus_Unchecked;
            foreach (CheckBox box in new[] { ckbHMStatus_CPU, ckbHMStatus_DDR, ckbHMStatus_GPU })
            {
                // The three status boxes share one handler pair.
                box.Checked += CkbHMStatus_Checked;
                box.Unchecked += CkbHMStatus_Unchecked;
            }

            foreach (RadioButton style in new[]
            {
                rdbDefaultHardwareMonitorV1, rdbDefaultHardwareMonitorV2,
                rdbDefaultHardwareMonitorV3, rdbDefaultHardwareMonitorV4
            })
            {
                // Each of the four monitor style buttons routes to one handler, and only its
                // Checked event is wired.
                style.Checked += RdbDefaultHardwareMonitorV_Checked;
            }

            Button_HWCustomize.Click += Button_HWCustomize_Click;

            // Banner
            LCD_Banner_Text_Info.MouseEnter += LCD_Banner_Text_Info_MouseEnter;
            // Hovering the banner info element has enter and leave handlers, wired separately from
            // its four toolbar buttons.
            LCD_Banner_Text_Info.MouseLeave += LCD_Banner_Text_Info_MouseLeave;
            LCD_Banner_tb_Font.Click += LCD_Banner_tb_Font_Click;
            LCD_Banner_tb_Color.Click += LCD_Banner_tb_Color_Click;
            LCD_Banner_tb_Lines.Click += LCD_Banner_tb_Lines_Click;
            LCD_Banner_tb_Speed.Click += LCD_Banner_tb_Speed_Click;

            tbxBannerText.TextChanged += TbxBannerText_TextChanged;
            // The preview right-button-up event tunnels, so it reaches this handler before the
            // TextBox's own bubbling handling of the click.
            tbxBannerText.PreviewMouseRightButtonUp += TbxBannerText_PreviewMouseRightButtonUp;
            // TextBox has no CLR event for command execution. AddHandler with
            // CommandManager.PreviewExecutedEvent catches routed commands such as Paste before
            // they run, and a handler can set Handled to stop them.
            tbxBannerText.AddHandler(CommandManager.PreviewExecutedEvent, new ExecutedRoutedEventHandler(TbxBannerText_PreviewExecuted));
            tbxBannerText.GotFocus += TbxBannerText_GotFocus;
            tbxBannerText.LostFocus += TbxBannerText_LostFocus;
            // SelectionChanged also fires on every caret move, not only when a range is selected.
            tbxBannerText.SelectionChanged += TbxBannerText_SelectionChanged;

            Button_BannerUpload.Click += Button_BannerUpload_Click;

            // Clock
            ckbClockStyle_Date.Checked += CkbClockStyle_Date_Checked;
            // Only Checked is subscribed for these two date options, so clearing either one calls
            // nothing wired here.
            ckbClockStyle_DateTime.Checked += CkbClockStyle_DateTime_Checked;
            foreach (RadioButton style in new[]
            {
                rdbDefaultClockV1, rdbDefaultClockV2, rdbDefaultClockV3, rdbDefaultClockV4, rdbDefaultClockV5,
                rdbDefaultClockV6, rdbDefaultClockV7, rdbDefaultClockV8, rdbDefaultClockV9, rdbDefaultClockV10
            })
            {
                // All ten clock styles route to one handler, which receives the chosen button as
                // sender.
                style.Checked += RdbDefaultClockV_Checked;
            }

            // Apply and navigation
            Button_LCDApply.Click += Button_LCDApply_Click;
            // Apply and Back are wired last, but the order of subscription has no effect, because
            // each button has only this one handler.
            Button_Back.Click += Button_Back_Click;
        }
    }
}
