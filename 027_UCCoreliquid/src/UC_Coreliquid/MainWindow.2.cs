using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media.TextFormatting;
using System.Management;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Diagnostics.Eventing.Reader;
using DRAM;
using Windows.UI.Xaml.Media.Imaging;
using System.Security.Policy;

namespace UC_Coreliquid
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {

        /// <summary>
        /// Holds one fan reading. Duty is a byte, so it only holds 0 to 255; Speed is a plain int
        /// with no range set here.
        /// </summary>
        public struct FanMonitor
        {
            public int Speed;
            public byte Duty;
        }

        #region Parameter
        /// <summary>
        /// The values are set explicitly, so reordering the members keeps each page's number.
        /// Changing a number changes which page any stored or compared value selects.
        /// </summary>
        private enum LCDPage
        {
            HW_Monitor = 0,
            GifImg = 1,
            Banner = 2,
            Clock = 3,
        }
        #endregion
        /// <summary>
        /// Attaches each named element and its handlers by connection id. Each id must match the id
        /// given to that element in the markup. Renumbering on one side only puts the wrong element
        /// in a field, and the cast throws InvalidCastException when the types differ.
        /// </summary>
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            // Every listed case returns at once. The statement after the switch is therefore
            // reached only for ids outside 1 to 166.
            switch (connectionId)
            {
                // Id 1 is the control itself, so the target is cast to this class. Loaded and
                // Unloaded can each fire more than once when the control is removed from and
                // re-added to the visual tree.
                case 1:
                    ((UC_Coreliquid.MainWindow)(target)).Loaded += new System.Windows.RoutedEventHandler(this.UserControl_Loaded);
                    ((UC_Coreliquid.MainWindow)(target)).Unloaded += new System.Windows.RoutedEventHandler(this.UserControl_Unloaded);
                    return;
                case 2:
                    this.Grid_PopNotifyMessage = ((System.Windows.Controls.Grid)(target));
                    return;
                case 3:
                    this.br_Notiffy = ((System.Windows.Controls.Border)(target));
                    return;
                case 4:
                    this.Txt_Notify = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 5:
                    this.Btn_Notify_OK = ((System.Windows.Controls.Button)(target));

                    // The only handler on the notification popup's button.
                    this.Btn_Notify_OK.Click += new System.Windows.RoutedEventHandler(this.btn_OK);

                    return;
                case 6:
                    this.CanvasMain = ((System.Windows.Controls.Grid)(target));
                    return;
                case 7:

                    this.img_Coreliquid_title_icon = ((System.Windows.Controls.Image)(target));
                    return;
                case 8:

                    this.Coreliquid_Title = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 9:

                    this.gridLCD = ((System.Windows.Controls.Grid)(target));
                    return;
                case 10:

                    this.LCD_Switch = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 11:

                    this.ckbLCD = ((System.Windows.Controls.CheckBox)(target));

                    // Both the on and the off state are handled. Checked and Unchecked also fire
                    // when IsChecked is set from code, not only on a user click.
                    this.ckbLCD.Checked += new System.Windows.RoutedEventHandler(this.CkbLCD_Checked);

                    this.ckbLCD.Unchecked += new System.Windows.RoutedEventHandler(this.CkbLCD_Unchecked);

                    return;
                case 12:

                    this.Button_Brightness = ((System.Windows.Controls.Button)(target));

                    // The brightness slider field set under id 14 gets no handler here.
                    this.Button_Brightness.Click += new System.Windows.RoutedEventHandler(this.Button_Brightness_Click);

                    return;
                case 13:

                    this.gridSlider_Brightness = ((System.Windows.Controls.Grid)(target));
                    return;
                case 14:

                    this.Slider_Brightness = ((UC_Coreliquid.UC_Slider_Style)(target));
                    return;
                case 15:

                    this.Button_Direction = ((System.Windows.Controls.Button)(target));

                    this.Button_Direction.Click += new System.Windows.RoutedEventHandler(this.Button_Direction_Click);

                    return;
                case 16:

                    this.rdbHardwareMonitor = ((System.Windows.Controls.RadioButton)(target));

                    // The four page radio buttons use Checked rather than Click, so their handlers
                    // also run when IsChecked is set from code. Setting a page from code therefore
                    // re-enters the same path as a user click.
                    this.rdbHardwareMonitor.Checked += new System.Windows.RoutedEventHandler(this.RdbHardwareMonitor_Checked);

                    return;
                case 17:

                    this.rdbGifImage = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbGifImage.Checked += new System.Windows.RoutedEventHandler(this.RdbGifImage_Checked);

                    return;
                case 18:

                    this.rdbBanner = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbBanner.Checked += new System.Windows.RoutedEventHandler(this.RdbBanner_Checked);

                    return;
                case 19:

                    this.rdbClock = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbClock.Checked += new System.Windows.RoutedEventHandler(this.RdbClock_Checked);

                    return;
                case 20:

                    this.bg = ((System.Windows.Controls.Image)(target));
                    return;
                case 21:

                    this.LCD_previewV = ((System.Windows.Controls.Image)(target));
                    return;
                case 22:

                    this.LCD_previewH = ((System.Windows.Controls.Image)(target));
                    return;
                case 23:

                    this.Canvas_CGIFParseV = ((System.Windows.Controls.Canvas)(target));
                    return;
                case 24:

                    this.Canvas_CGIFParseH = ((System.Windows.Controls.Canvas)(target));
                    return;
                case 25:

                    this.LCD_Preview = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 26:

                    this.gridHardwareMonitor = ((System.Windows.Controls.Grid)(target));
                    return;
                case 27:

                    this.ckbCPU_Frequency = ((System.Windows.Controls.CheckBox)(target));

                    // Every hardware-reading checkbox below shares this one handler, whatever its
                    // name suggests. The handler has to tell the boxes apart by the sender.
                    this.ckbCPU_Frequency.Click += new System.Windows.RoutedEventHandler(this.CkbCPU_Frequency_Checked);

                    return;
                case 28:

                    this.ckbCPU_Temperature = ((System.Windows.Controls.CheckBox)(target));

                    // Uses the same shared handler as the frequency box above.
                    this.ckbCPU_Temperature.Click += new System.Windows.RoutedEventHandler(this.CkbCPU_Frequency_Checked);

                    return;
                case 29:

                    this.gr_HW_GPU_block = ((System.Windows.Controls.Grid)(target));
                    return;
                case 30:

                    this.ckbGPU_Frequency = ((System.Windows.Controls.CheckBox)(target));

                    this.ckbGPU_Frequency.Click += new System.Windows.RoutedEventHandler(this.CkbCPU_Frequency_Checked);

                    return;
                case 31:

                    this.ckbGPU_Usage = ((System.Windows.Controls.CheckBox)(target));

                    this.ckbGPU_Usage.Click += new System.Windows.RoutedEventHandler(this.CkbCPU_Frequency_Checked);

                    return;
                case 32:

                    this.gr_HW_FanSpeed_block = ((System.Windows.Controls.Grid)(target));
                    return;
                case 33:

                    this.ckbFanSpeed_Pump = ((System.Windows.Controls.CheckBox)(target));

                    // The four fan and pump boxes also use the shared handler. Adding a reading
                    // means wiring its box to that handler as well.
                    this.ckbFanSpeed_Pump.Click += new System.Windows.RoutedEventHandler(this.CkbCPU_Frequency_Checked);

                    return;
                case 34:

                    this.ckbFanSpeed_Radiator = ((System.Windows.Controls.CheckBox)(target));

                    this.ckbFanSpeed_Radiator.Click += new System.Windows.RoutedEventHandler(this.CkbCPU_Frequency_Checked);

                    return;
                case 35:

                    this.ckbFanSpeed_WaterBlock = ((System.Windows.Controls.CheckBox)(target));

                    this.ckbFanSpeed_WaterBlock.Click += new System.Windows.RoutedEventHandler(this.CkbCPU_Frequency_Checked);

                    return;
                case 36:

                    this.ckbFanSpeed_GISmart = ((System.Windows.Controls.CheckBox)(target));

                    this.ckbFanSpeed_GISmart.Click += new System.Windows.RoutedEventHandler(this.CkbCPU_Frequency_Checked);

                    return;
                case 37:

                    this.LCD_HW_Choose = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 38:

                    this.gridGifImg = ((System.Windows.Controls.Grid)(target));
                    return;
                case 39:

                    this.LCD_Image_Choose = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 40:

                    this.gridGifImgV = ((System.Windows.Controls.Grid)(target));
                    return;
                case 41:

                    this.LCD_Image_FormatV = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 42:

                    this.DefaultGifImgV1 = ((System.Windows.Controls.Image)(target));
                    return;
                case 43:

                    this.DefaultGifImgV2 = ((System.Windows.Controls.Image)(target));
                    return;
                case 44:

                    this.DefaultGifImgV3 = ((System.Windows.Controls.Image)(target));
                    return;
                case 45:

                    this.DefaultGifImgV4 = ((System.Windows.Controls.Image)(target));
                    return;
                case 46:

                    this.DefaultGifImgV5 = ((System.Windows.Controls.Image)(target));
                    return;
                case 47:

                    this.DefaultGifImgV6 = ((System.Windows.Controls.Image)(target));
                    return;
                case 48:

                    this.ProfileGifImgV1 = ((System.Windows.Controls.Image)(target));
                    return;
                case 49:

                    this.ProfileGifImgV2 = ((System.Windows.Controls.Image)(target));
                    return;
                case 50:

                    this.ProfileGifImgV3 = ((System.Windows.Controls.Image)(target));
                    return;
                case 51:

                    this.ProfileGifImgV4 = ((System.Windows.Controls.Image)(target));
                    return;
                case 52:

                    this.ProfileGifImgV5 = ((System.Windows.Controls.Image)(target));
                    return;
                case 53:

                    this.ProfileGifImgV6 = ((System.Windows.Controls.Image)(target));
                    return;
                case 54:

                    this.rdbDefaultGifImgV1 = ((System.Windows.Controls.RadioButton)(target));

                    // The default image radio buttons react to Click, not Checked. Selecting one
                    // from code does not run the handler.
                    this.rdbDefaultGifImgV1.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultGifImgV_Checked);

                    return;
                case 55:

                    this.rdbDefaultGifImgV2 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultGifImgV2.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultGifImgV_Checked);

                    return;
                case 56:

                    this.rdbDefaultGifImgV3 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultGifImgV3.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultGifImgV_Checked);

                    return;
                case 57:

                    this.rdbDefaultGifImgV4 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultGifImgV4.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultGifImgV_Checked);

                    return;
                case 58:

                    this.rdbDefaultGifImgV5 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultGifImgV5.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultGifImgV_Checked);

                    return;
                case 59:

                    this.rdbDefaultGifImgV6 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultGifImgV6.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultGifImgV_Checked);

                    return;
                case 60:

                    this.rdbProfileGifImgV1 = ((System.Windows.Controls.RadioButton)(target));

                    // The profile image buttons have a left-click handler of their own for each
                    // orientation set.
                    this.rdbProfileGifImgV1.Click += new System.Windows.RoutedEventHandler(this.RdbProfileGifImgV_Checked);

                    // The right-click handler is shared by every profile button, both image and
                    // banner, in both V and H sets. The sender is its only way to know which slot
                    // was clicked.
                    this.rdbProfileGifImgV1.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 61:

                    this.rdbProfileGifImgV2 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileGifImgV2.Click += new System.Windows.RoutedEventHandler(this.RdbProfileGifImgV_Checked);

                    this.rdbProfileGifImgV2.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 62:

                    this.rdbProfileGifImgV3 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileGifImgV3.Click += new System.Windows.RoutedEventHandler(this.RdbProfileGifImgV_Checked);

                    this.rdbProfileGifImgV3.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 63:

                    this.rdbProfileGifImgV4 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileGifImgV4.Click += new System.Windows.RoutedEventHandler(this.RdbProfileGifImgV_Checked);

                    this.rdbProfileGifImgV4.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 64:

                    this.rdbProfileGifImgV5 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileGifImgV5.Click += new System.Windows.RoutedEventHandler(this.RdbProfileGifImgV_Checked);

                    this.rdbProfileGifImgV5.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 65:

                    this.rdbProfileGifImgV6 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileGifImgV6.Click += new System.Windows.RoutedEventHandler(this.RdbProfileGifImgV_Checked);

                    this.rdbProfileGifImgV6.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 66:

                    this.gridGifImgH = ((System.Windows.Controls.Grid)(target));
                    return;
                case 67:

                    this.LCD_Image_FormatH = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 68:

                    this.DefaultGifImgH1 = ((System.Windows.Controls.Image)(target));
                    return;
                case 69:

                    this.DefaultGifImgH2 = ((System.Windows.Controls.Image)(target));
                    return;
                case 70:

                    this.DefaultGifImgH3 = ((System.Windows.Controls.Image)(target));
                    return;
                case 71:

                    this.DefaultGifImgH4 = ((System.Windows.Controls.Image)(target));
                    return;
                case 72:

                    this.DefaultGifImgH5 = ((System.Windows.Controls.Image)(target));
                    return;
                case 73:

                    this.DefaultGifImgH6 = ((System.Windows.Controls.Image)(target));
                    return;
                case 74:

                    this.ProfileGifImgH1 = ((System.Windows.Controls.Image)(target));
                    return;
                case 75:

                    this.ProfileGifImgH2 = ((System.Windows.Controls.Image)(target));
                    return;
                case 76:

                    this.ProfileGifImgH3 = ((System.Windows.Controls.Image)(target));
                    return;
                case 77:

                    this.ProfileGifImgH4 = ((System.Windows.Controls.Image)(target));
                    return;
                case 78:

                    this.ProfileGifImgH5 = ((System.Windows.Controls.Image)(target));
                    return;
                case 79:

                    this.ProfileGifImgH6 = ((System.Windows.Controls.Image)(target));
                    return;
                case 80:

                    this.rdbDefaultGifImgH1 = ((System.Windows.Controls.RadioButton)(target));

                    // The H set mirrors the V set but has separate handlers. A change to one set's
                    // handler is not picked up by the other.
                    this.rdbDefaultGifImgH1.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultGifImgH_Checked);

                    return;
                case 81:

                    this.rdbDefaultGifImgH2 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultGifImgH2.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultGifImgH_Checked);

                    return;
                case 82:

                    this.rdbDefaultGifImgH3 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultGifImgH3.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultGifImgH_Checked);

                    return;
                case 83:

                    this.rdbDefaultGifImgH4 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultGifImgH4.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultGifImgH_Checked);

                    return;
                case 84:

                    this.rdbDefaultGifImgH5 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultGifImgH5.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultGifImgH_Checked);

                    return;
                case 85:

                    this.rdbDefaultGifImgH6 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultGifImgH6.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultGifImgH_Checked);

                    return;
                case 86:

                    this.rdbProfileGifImgH1 = ((System.Windows.Controls.RadioButton)(target));

                    // Same pairing as the V profile image buttons: Click for selection, and the
                    // shared right-button-up handler.
                    this.rdbProfileGifImgH1.Click += new System.Windows.RoutedEventHandler(this.RdbProfileGifImgH_Checked);

                    this.rdbProfileGifImgH1.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 87:

                    this.rdbProfileGifImgH2 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileGifImgH2.Click += new System.Windows.RoutedEventHandler(this.RdbProfileGifImgH_Checked);

                    this.rdbProfileGifImgH2.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 88:

                    this.rdbProfileGifImgH3 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileGifImgH3.Click += new System.Windows.RoutedEventHandler(this.RdbProfileGifImgH_Checked);

                    this.rdbProfileGifImgH3.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 89:

                    this.rdbProfileGifImgH4 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileGifImgH4.Click += new System.Windows.RoutedEventHandler(this.RdbProfileGifImgH_Checked);

                    this.rdbProfileGifImgH4.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 90:

                    this.rdbProfileGifImgH5 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileGifImgH5.Click += new System.Windows.RoutedEventHandler(this.RdbProfileGifImgH_Checked);

                    this.rdbProfileGifImgH5.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 91:

                    this.rdbProfileGifImgH6 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileGifImgH6.Click += new System.Windows.RoutedEventHandler(this.RdbProfileGifImgH_Checked);

                    this.rdbProfileGifImgH6.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 92:

                    this.gridBanner = ((System.Windows.Controls.Grid)(target));
                    return;
                case 93:

                    this.LCD_Banner_Step1 = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 94:

                    this.LCD_Banner_Step2 = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 95:

                    this.LCD_Banner_Text_Info = ((System.Windows.Controls.Image)(target));

                    // Enter and leave are wired together so that anything shown on hover can be
                    // hidden again. Removing either one leaves the other state stuck.
                    this.LCD_Banner_Text_Info.MouseEnter += new System.Windows.Input.MouseEventHandler(this.LCD_Banner_Text_Info_MouseEnter);

                    this.LCD_Banner_Text_Info.MouseLeave += new System.Windows.Input.MouseEventHandler(this.LCD_Banner_Text_Info_MouseLeave);

                    return;
                case 96:

                    this.LCD_Banner_TextLimit = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 97:

                    this.gridBannerV = ((System.Windows.Controls.Grid)(target));
                    return;
                case 98:

                    this.LCD_Banner_FormatV = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 99:

                    this.DefaultBannerImgV1 = ((System.Windows.Controls.Image)(target));
                    return;
                case 100:

                    this.DefaultBannerImgV2 = ((System.Windows.Controls.Image)(target));
                    return;
                case 101:

                    this.DefaultBannerImgV3 = ((System.Windows.Controls.Image)(target));
                    return;
                case 102:

                    this.DefaultBannerImgV4 = ((System.Windows.Controls.Image)(target));
                    return;
                case 103:

                    this.ProfileBannerImgV1 = ((System.Windows.Controls.Image)(target));
                    return;
                case 104:

                    this.ProfileBannerImgV2 = ((System.Windows.Controls.Image)(target));
                    return;
                case 105:

                    this.ProfileBannerImgV3 = ((System.Windows.Controls.Image)(target));
                    return;
                case 106:

                    this.ProfileBannerImgV4 = ((System.Windows.Controls.Image)(target));
                    return;
                case 107:

                    this.ProfileBannerImgV5 = ((System.Windows.Controls.Image)(target));
                    return;
                case 108:

                    this.ProfileBannerImgV6 = ((System.Windows.Controls.Image)(target));
                    return;
                case 109:

                    this.rdbDefaultBannerImgV1 = ((System.Windows.Controls.RadioButton)(target));

                    // The banner default buttons also use Click, like the image ones, so only user
                    // clicks call the handler.
                    this.rdbDefaultBannerImgV1.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultBannerImgV_Checked);

                    return;
                case 110:

                    this.rdbDefaultBannerImgV2 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultBannerImgV2.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultBannerImgV_Checked);

                    return;
                case 111:

                    this.rdbDefaultBannerImgV3 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultBannerImgV3.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultBannerImgV_Checked);

                    return;
                case 112:

                    this.rdbDefaultBannerImgV4 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultBannerImgV4.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultBannerImgV_Checked);

                    return;
                case 113:

                    this.rdbProfileBannerImgV1 = ((System.Windows.Controls.RadioButton)(target));

                    // The banner profile buttons share the same right-click handler as the image
                    // profile buttons.
                    this.rdbProfileBannerImgV1.Click += new System.Windows.RoutedEventHandler(this.RdbProfileBannerImgV_Checked);

                    this.rdbProfileBannerImgV1.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 114:

                    this.rdbProfileBannerImgV2 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileBannerImgV2.Click += new System.Windows.RoutedEventHandler(this.RdbProfileBannerImgV_Checked);

                    this.rdbProfileBannerImgV2.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 115:

                    this.rdbProfileBannerImgV3 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileBannerImgV3.Click += new System.Windows.RoutedEventHandler(this.RdbProfileBannerImgV_Checked);

                    this.rdbProfileBannerImgV3.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 116:

                    this.rdbProfileBannerImgV4 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileBannerImgV4.Click += new System.Windows.RoutedEventHandler(this.RdbProfileBannerImgV_Checked);

                    this.rdbProfileBannerImgV4.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 117:

                    this.rdbProfileBannerImgV5 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileBannerImgV5.Click += new System.Windows.RoutedEventHandler(this.RdbProfileBannerImgV_Checked);

                    this.rdbProfileBannerImgV5.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 118:

                    this.rdbProfileBannerImgV6 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileBannerImgV6.Click += new System.Windows.RoutedEventHandler(this.RdbProfileBannerImgV_Checked);

                    this.rdbProfileBannerImgV6.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 119:

                    this.gridBannerH = ((System.Windows.Controls.Grid)(target));
                    return;
                case 120:

                    this.LCD_Banner_FormatH = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 121:

                    this.DefaultBannerImgH1 = ((System.Windows.Controls.Image)(target));
                    return;
                case 122:

                    this.DefaultBannerImgH2 = ((System.Windows.Controls.Image)(target));
                    return;
                case 123:

                    this.DefaultBannerImgH3 = ((System.Windows.Controls.Image)(target));
                    return;
                case 124:

                    this.DefaultBannerImgH4 = ((System.Windows.Controls.Image)(target));
                    return;
                case 125:

                    this.ProfileBannerImgH1 = ((System.Windows.Controls.Image)(target));
                    return;
                case 126:

                    this.ProfileBannerImgH2 = ((System.Windows.Controls.Image)(target));
                    return;
                case 127:

                    this.ProfileBannerImgH3 = ((System.Windows.Controls.Image)(target));
                    return;
                case 128:

                    this.ProfileBannerImgH4 = ((System.Windows.Controls.Image)(target));
                    return;
                case 129:

                    this.ProfileBannerImgH5 = ((System.Windows.Controls.Image)(target));
                    return;
                case 130:

                    this.ProfileBannerImgH6 = ((System.Windows.Controls.Image)(target));
                    return;
                case 131:

                    this.rdbDefaultBannerImgH1 = ((System.Windows.Controls.RadioButton)(target));

                    // H banner defaults have their own handler, separate from the V banner
                    // defaults.
                    this.rdbDefaultBannerImgH1.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultBannerImgH_Checked);

                    return;
                case 132:

                    this.rdbDefaultBannerImgH2 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultBannerImgH2.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultBannerImgH_Checked);

                    return;
                case 133:

                    this.rdbDefaultBannerImgH3 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultBannerImgH3.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultBannerImgH_Checked);

                    return;
                case 134:

                    this.rdbDefaultBannerImgH4 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultBannerImgH4.Click += new System.Windows.RoutedEventHandler(this.RdbDefaultBannerImgH_Checked);

                    return;
                case 135:

                    this.rdbProfileBannerImgH1 = ((System.Windows.Controls.RadioButton)(target));

                    // Same wiring as the V banner profile buttons, with an H-specific click
                    // handler.
                    this.rdbProfileBannerImgH1.Click += new System.Windows.RoutedEventHandler(this.RdbProfileBannerImgH_Checked);

                    this.rdbProfileBannerImgH1.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 136:

                    this.rdbProfileBannerImgH2 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileBannerImgH2.Click += new System.Windows.RoutedEventHandler(this.RdbProfileBannerImgH_Checked);

                    this.rdbProfileBannerImgH2.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 137:

                    this.rdbProfileBannerImgH3 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileBannerImgH3.Click += new System.Windows.RoutedEventHandler(this.RdbProfileBannerImgH_Checked);

                    this.rdbProfileBannerImgH3.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 138:

                    this.rdbProfileBannerImgH4 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileBannerImgH4.Click += new System.Windows.RoutedEventHandler(this.RdbProfileBannerImgH_Checked);

                    this.rdbProfileBannerImgH4.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 139:

                    this.rdbProfileBannerImgH5 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileBannerImgH5.Click += new System.Windows.RoutedEventHandler(this.RdbProfileBannerImgH_Checked);

                    this.rdbProfileBannerImgH5.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 140:

                    this.rdbProfileBannerImgH6 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbProfileBannerImgH6.Click += new System.Windows.RoutedEventHandler(this.RdbProfileBannerImgH_Checked);

                    this.rdbProfileBannerImgH6.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.RdbProfile_MouseRightButtonUp);

                    return;
                case 141:

                    this.tbxBannerText = ((System.Windows.Controls.TextBox)(target));

                    // TextChanged fires after any change, including paste and deletion.
                    // PreviewTextInput fires only for typed text and before it is inserted.
                    this.tbxBannerText.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.TbxBannerText_TextChanged);

                    // Marking PreviewTextInput handled rejects a typed character. Pasted text and
                    // deletions do not raise it, so any limit enforced there must also be checked
                    // in TextChanged.
                    this.tbxBannerText.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.TbxBannerText_PreviewTextInput);

                    return;
                case 142:

                    this.tbkBannerCount = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 143:

                    this.Button_BannerUpload = ((System.Windows.Controls.Button)(target));

                    // The upload button is the only control with a handler in the banner step
                    // area. The counter under id 142 is only assigned a field.
                    this.Button_BannerUpload.Click += new System.Windows.RoutedEventHandler(this.Button_BannerUpload_Click);

                    return;
                case 144:

                    this.gridClock = ((System.Windows.Controls.Grid)(target));
                    return;
                case 145:

                    this.LCD_Clock_Choose = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 146:

                    this.gridClockV = ((System.Windows.Controls.Grid)(target));
                    return;
                case 147:

                    this.DefaultClockV1 = ((System.Windows.Controls.Image)(target));
                    return;
                case 148:

                    this.DefaultClockV2 = ((System.Windows.Controls.Image)(target));
                    return;
                case 149:

                    this.DefaultClockV3 = ((System.Windows.Controls.Image)(target));
                    return;
                case 150:

                    this.rdbDefaultClockV1 = ((System.Windows.Controls.RadioButton)(target));

                    // The clock radio buttons use Checked, unlike the image and banner buttons.
                    // The handler also runs when a clock option is set from code.
                    this.rdbDefaultClockV1.Checked += new System.Windows.RoutedEventHandler(this.RdbDefaultClockV_Checked);

                    return;
                case 151:

                    this.rdbDefaultClockV2 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultClockV2.Checked += new System.Windows.RoutedEventHandler(this.RdbDefaultClockV_Checked);

                    return;
                case 152:

                    this.rdbDefaultClockV3 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultClockV3.Checked += new System.Windows.RoutedEventHandler(this.RdbDefaultClockV_Checked);

                    return;
                case 153:

                    this.gridClockH = ((System.Windows.Controls.Grid)(target));
                    return;
                case 154:

                    this.DefaultClockH1 = ((System.Windows.Controls.Image)(target));
                    return;
                case 155:

                    this.DefaultClockH2 = ((System.Windows.Controls.Image)(target));
                    return;
                case 156:

                    this.DefaultClockH3 = ((System.Windows.Controls.Image)(target));
                    return;
                case 157:

                    this.rdbDefaultClockH1 = ((System.Windows.Controls.RadioButton)(target));

                    // H clock buttons have a handler separate from the V ones.
                    this.rdbDefaultClockH1.Checked += new System.Windows.RoutedEventHandler(this.RdbDefaultClockH_Checked);

                    return;
                case 158:

                    this.rdbDefaultClockH2 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultClockH2.Checked += new System.Windows.RoutedEventHandler(this.RdbDefaultClockH_Checked);

                    return;
                case 159:

                    this.rdbDefaultClockH3 = ((System.Windows.Controls.RadioButton)(target));

                    this.rdbDefaultClockH3.Checked += new System.Windows.RoutedEventHandler(this.RdbDefaultClockH_Checked);

                    return;
                case 160:

                    this.Canvas_Direction = ((System.Windows.Controls.Canvas)(target));
                    return;
                case 161:

                    this.Canvas_Loading = ((System.Windows.Controls.Canvas)(target));
                    return;
                case 162:

                    // The upload mask is only assigned a field here and has no handler.
                    this.UploadMask = ((System.Windows.Shapes.Rectangle)(target));
                    return;
                case 163:

                    this.Canvas_CGIFLoading = ((System.Windows.Controls.Canvas)(target));
                    return;
                case 164:

                    this.LCD_Loading = ((System.Windows.Controls.Image)(target));
                    return;
                case 165:

                    this.gr_MessageBox = ((System.Windows.Controls.Grid)(target));
                    return;
                case 166:

                    // The popup message box is a custom control type. The cast fails if the markup
                    // element with id 166 is of another type.
                    this.PopMessage = ((UC_Coreliquid.UC_Pop_MessageBox)(target));
                    return;
            }
            // Reached only when the id matched no case above, since every case returns first.
            this._contentLoaded = true;
        }
    }
}
