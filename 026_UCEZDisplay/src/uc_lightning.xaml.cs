/*
 * Code-behind for a settings panel that drives an external LCD display service. It offers four
 * display features (hardware monitor, live video, life info and extended display) plus brightness,
 * orientation and screen on/off. Feature settings are kept as JSON in a profile file:
 * RefreshProfile reloads it into the shared model, or recreates it with defaults, and Set_Profile
 * overwrites it. Apply handlers therefore usually refresh first, change only their own fields and
 * write the whole model back. Immediate device commands go instead as one-line JSON
 * TransferMessage requests over a local named pipe through SendSettingsAsync. Most handlers
 * bracket their work with show and hide commands sent to the main UI.
 */
using CS_CommonAPI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ListView = System.Windows.Controls.ListView;
using Point = System.Windows.Point;
using Slider = System.Windows.Controls.Slider;
using TextBox = System.Windows.Controls.TextBox;

#nullable disable
namespace UC_EZ_Display
{
  public partial class UC_Lightning : UserControl
  {
    /// <summary>
    /// Name of the local named pipe that SendSettingsAsync connects to. It has to match, character
    /// for character, the name the service listens on.
    /// </summary>
    private const string PipeName = "LightninigService_Server";
    /// <summary>
    /// Shared profile state. RefreshProfile replaces it, the apply handlers edit it, and
    /// Set_Profile writes it out. After RefreshProfile it is never null, because a null or
    /// incomplete load falls back to defaults.
    /// </summary>
    private VGA_ViewModel model;
    /// <summary>
    /// Cached by ChangeCaretPos: the caret rectangle inside the text box and the text box's origin
    /// in CanvasMain, which together position Border_Caret.
    /// </summary>
    private Rect Rect_Caret;
    private Point Point_Caret;
    /// <summary>
    /// Set between a text box's GotFocus and LostFocus. ChangeCaretPos makes the custom caret
    /// visible only while this is true.
    /// </summary>
    private bool GetTextBoxFocus;

    [DllImport("user32.dll", SetLastError = true)]
    private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

    [DllImport("user32.dll", SetLastError = true)]
    private static extern bool SetForegroundWindow(IntPtr hWnd);

    /// <summary>
    /// Brings the desktop shell window (window class "Progman") to the foreground, which moves
    /// focus away from this app after direction and extended-display changes. When FindWindow
    /// returns IntPtr.Zero, nothing happens.
    /// </summary>
    public void SimulateClickDesktop()
    {
      IntPtr window = UC_Lightning.FindWindow("Progman", (string) null);
      if (!(window != IntPtr.Zero))
        return;
      UC_Lightning.SetForegroundWindow(window);
    }

    /// <summary>
    /// Brightness in tenths, as last passed to SetButtonBrightness, so the default 10 stands for
    /// 100%.
    /// </summary>
    public int TempBright = 10;

    /// <summary>
    /// A single direction panel that is reused on every opening. Button_Direction_Click
    /// re-initializes and re-hosts it. Its CurrentDirection holds codes 0 to 3, which
    /// UserControl_Loaded and Direction_Close map to and from degrees.
    /// </summary>
    public UC_Panel_DirectionSetting_Lightning Panel_DirectionSetting = new UC_Panel_DirectionSetting_Lightning();

    /// <summary>
    /// Folder that holds VGA_Profile.txt. It is built from the SystemDrive environment variable
    /// (for example "C:") plus a fixed subfolder ending in a backslash, so a file name can be
    /// appended directly.
    /// </summary>
    private string FileDir = Environment.GetEnvironmentVariable("SystemDrive") + "\\PELRAVEL\\PELRAVEL Lightning\\";

    /// <summary>
    /// Selection flags for the hardware-monitor items, indexed by DisaplyENUM value (CPU_Temp = 0
    /// through Power = 9). No code in this file indexes slots 10 to 19.
    /// </summary>
    internal bool[] DisplayCheck = new bool[20];

    public UC_Lightning()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Fills the controls from the profile. RefreshProfile runs first, so model holds either the
    /// file's content or freshly written defaults. Checking a feature radio button raises
    /// Rdb_MainFeature_Checked, which shows that feature's settings grid.
    /// </summary>
    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
      this.Coreliquid_Title.Text = "FlashDash";
      this.RefreshProfile();
      if (this.model == null)
        return;
      // A CurFeature value outside the four cases leaves every feature radio button as it was.
      switch (this.model.CurFeature)
      {
        case "HWMonitor":
          this.rdb_HardwareMonitor.IsChecked = new bool?(true);
          break;
        case "Video":
          this.rdb_LiveVideo.IsChecked = new bool?(true);
          break;
        case "LifeInfo":
          this.rdb_LifeInfo.IsChecked = new bool?(true);
          break;
        case "Extend":
          this.rdb_ExtendedDisplay.IsChecked = new bool?(true);
          break;
      }
      // Only the ten names in the switch tick a box. Unknown HW_Item entries are ignored, and no
      // box is ever unticked here.
      this.model.HW_Item.ForEach((Action<string>) (x =>
      {
        switch (x)
        {
          case "GPU_Temp":
            this.CB_GPU_Temp.IsChecked = new bool?(true);
            break;
          case "GPU_Freq":
            this.CB_GPU_Freq.IsChecked = new bool?(true);
            break;
          case "GPU_Usage":
            this.CB_GPU_Usage.IsChecked = new bool?(true);
            break;
          case "CPU_Temp":
            this.CB_CPU_Temp.IsChecked = new bool?(true);
            break;
          case "CPU_Freq":
            this.CB_CPU_Freq.IsChecked = new bool?(true);
            break;
          case "CPU_Usage":
            this.CB_CPU_Usage.IsChecked = new bool?(true);
            break;
          case "VRAM_Freq":
            this.CB_VRAM_Freq.IsChecked = new bool?(true);
            break;
          case "VRAM_Usage":
            this.CB_VRAM_Usage.IsChecked = new bool?(true);
            break;
          case "Fan_Duty":
            this.CB_Fan_Duty.IsChecked = new bool?(true);
            break;
          case "Power":
            this.CB_Power.IsChecked = new bool?(true);
            break;
        }
      }));
      this.CheckTitleIcon();
      // LCD_Display 0 means the screen is on. Any other value unticks the LCD box and disables the
      // brightness button, which matches the states CkbLCD_Click sets.
      if (this.model.LCD_Display == 0)
      {
        this.ckbLCD.IsChecked = new bool?(true);
      }
      else
      {
        this.ckbLCD.IsChecked = new bool?(false);
        this.Button_Brightness.IsEnabled = false;
      }
      // A negative brightness is treated as full (100). The slider works in tenths through integer
      // division, so a stored 75 shows as slider 7. The button label shows the raw number with no
      // percent sign.
      int brightness = this.model.Brightness;
      if (brightness < 0)
        brightness = 100;
      this.Button_Brightness.Content = (object) (this.TryFindResource((object) "T_EZ Display_Brightness") as string + ": " + brightness.ToString());
      this.Slider_Brightness._slider.Value = (double) (brightness / 10);
      // Maps degrees to panel codes: 90→1, 180→0, 270→3, and anything else, including 0, →2.
      // Direction_Close applies the reverse mapping, so a saved value survives a round trip.
      int direction = this.model.Direction;
      switch (direction)
      {
        case 90:
          this.Panel_DirectionSetting.CurrentDirection = 1;
          break;
        case 180:
          this.Panel_DirectionSetting.CurrentDirection = 0;
          break;
        case 270:
          this.Panel_DirectionSetting.CurrentDirection = 3;
          break;
        default:
          this.Panel_DirectionSetting.CurrentDirection = 2;
          break;
      }
      if (this.model.MuteVideo == 0)
        this.cb_Muted.IsChecked = new bool?(false);
      else
        this.cb_Muted.IsChecked = new bool?(true);
      // Video_Type 0 is a local file, whose path goes into the text box Tag because
      // Button_LiveVideo_Apply_Click reads the Tag. Any other value is a web link, shown as the
      // URL box text.
      if (this.model.Video_Type == 0)
      {
        this.CB_MediaPlayer.IsChecked = new bool?(true);
        this.TBox_VideoPath.Tag = (object) this.model.Video;
      }
      else
      {
        this.CB_Embed_Link.IsChecked = new bool?(true);
        this.TBox_URLPath.Text = this.model.Video;
      }
    }

    /// <summary>
    /// Sizes, positions and shows the title icon according to the UI platform that DataCenter
    /// reports. Platforms not listed get the icon collapsed.
    /// </summary>
    private void CheckTitleIcon()
    {
      switch ((UI_Platform)DataCenter.PlatformInfo.UI_Platform)
      {
        case UI_Platform.EzConnect_Gen2_Bind_BarDown:
          this.img_EZ_Display_title_icon.Width = 50.0;
          this.img_EZ_Display_title_icon.Height = 50.0;
          this.img_EZ_Display_title_icon.Margin = new Thickness(0.0, 115.0, 10.0, 0.0);
          this.img_EZ_Display_title_icon.Visibility = Visibility.Visible;
          this.img_EZ_Display_title_icon.SetResourceReference(Image.SourceProperty, (object) "PNG_DCv2_title_icon");
          break;
        case UI_Platform.EzConnect_Gen2_Bind_BarUp:
          this.img_EZ_Display_title_icon.Width = 50.0;
          this.img_EZ_Display_title_icon.Height = 50.0;
          this.img_EZ_Display_title_icon.Margin = new Thickness(0.0, 115.0, 10.0, 0.0);
          this.img_EZ_Display_title_icon.Visibility = Visibility.Visible;
          this.img_EZ_Display_title_icon.SetResourceReference(Image.SourceProperty, (object) "PNG_DCv2_title_icon");
          break;
        case UI_Platform.EzConnect_2_2:
          this.img_EZ_Display_title_icon.Width = 145.0;
          this.img_EZ_Display_title_icon.Height = 145.0;
          this.img_EZ_Display_title_icon.Margin = new Thickness(0.0, 55.0, 10.0, 0.0);
          this.img_EZ_Display_title_icon.Visibility = Visibility.Visible;
          this.img_EZ_Display_title_icon.SetResourceReference(Image.SourceProperty, (object) "PNG_DCv2_title_icon");
          break;
        case UI_Platform.EzConnect_7_7:
        case UI_Platform.EzConnect_8_7:
          this.img_EZ_Display_title_icon.Width = 200.0;
          this.img_EZ_Display_title_icon.Height = 200.0;
          this.img_EZ_Display_title_icon.Margin = new Thickness(-50.0, 6.0, 10.0, 0.0);
          this.img_EZ_Display_title_icon.Visibility = Visibility.Visible;
          this.img_EZ_Display_title_icon.SetResourceReference(Image.SourceProperty, (object) "PNG_DCv2_title_icon");
          break;
        case UI_Platform.LiteConnect_2_2:
          this.img_EZ_Display_title_icon.Width = 145.0;
          this.img_EZ_Display_title_icon.Height = 145.0;
          this.img_EZ_Display_title_icon.Margin = new Thickness(0.0, 44.0, 10.0, 0.0);
          this.img_EZ_Display_title_icon.Visibility = Visibility.Visible;
          this.img_EZ_Display_title_icon.SetResourceReference(Image.SourceProperty, (object) "PNG_DCv2_title_icon");
          break;
        default:
          this.img_EZ_Display_title_icon.Visibility = Visibility.Collapsed;
          break;
      }
    }

    private void btn_OK(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// Shared Checked handler for the four feature radio buttons. It collapses every settings grid,
    /// shows the one that matches the sender's Name, and updates the two preview images.
    /// </summary>
    private void Rdb_MainFeature_Checked(object sender, RoutedEventArgs e)
    {
      RadioButton radioButton = sender as RadioButton;
      // Returns while any of the four grids is still null, for example when a Checked event fires
      // before those elements exist.
      if (this.grid_Set_HardwareMonitor == null || this.grid_Set_LiveVideo == null || this.grid_Set_LifeInfo == null || this.grid_Set_Extended == null)
        return;
      this.grid_Set_HardwareMonitor.Visibility = Visibility.Collapsed;
      this.grid_Set_LiveVideo.Visibility = Visibility.Collapsed;
      this.grid_Set_LifeInfo.Visibility = Visibility.Collapsed;
      this.grid_Set_Extended.Visibility = Visibility.Collapsed;
      switch (radioButton.Name)
      {
        case "rdb_HardwareMonitor":
          this.grid_Set_HardwareMonitor.Visibility = Visibility.Visible;
          C_Registry.GetKeyValue("Component\\EZ Display\\P_System", "HW_MonitorStyle");
          // When the registry select-all flag is not 1, ticks each item named in the
          // comma-separated registry value. Matching uses substring Contains, so an entry with
          // surrounding spaces still matches. Items are only ticked, never cleared, and each match
          // also sets the DisplayCheck slot that has the item's DisaplyENUM index.
          if (C_Registry.GetKeyIntValue("Component\\EZ Display\\P_System", "ShowHWMnoitor_Item_SelectAll") != 1)
          {
            List<string> list = ((IEnumerable<string>) C_Registry.GetKeyValue("Component\\EZ Display\\P_System", "ShowHWMnoitor_Item").Split(',')).ToList<string>();
            if (((IEnumerable<string>) list).Any<string>((Func<string, bool>) (x => x.Contains("CPU_Temp"))))
            {
              this.CB_CPU_Temp.IsChecked = new bool?(true);
              this.DisplayCheck[0] = true;
            }
            if (((IEnumerable<string>) list).Any<string>((Func<string, bool>) (x => x.Contains("CPU_Freq"))))
            {
              this.CB_CPU_Freq.IsChecked = new bool?(true);
              this.DisplayCheck[1] = true;
            }
            if (((IEnumerable<string>) list).Any<string>((Func<string, bool>) (x => x.Contains("CPU_Usage"))))
            {
              this.CB_CPU_Usage.IsChecked = new bool?(true);
              this.DisplayCheck[2] = true;
            }
            if (((IEnumerable<string>) list).Any<string>((Func<string, bool>) (x => x.Contains("GPU_Temp"))))
            {
              this.CB_GPU_Temp.IsChecked = new bool?(true);
              this.DisplayCheck[3] = true;
            }
            if (((IEnumerable<string>) list).Any<string>((Func<string, bool>) (x => x.Contains("GPU_Freq"))))
            {
              this.CB_GPU_Freq.IsChecked = new bool?(true);
              this.DisplayCheck[4] = true;
            }
            if (((IEnumerable<string>) list).Any<string>((Func<string, bool>) (x => x.Contains("GPU_Usage"))))
            {
              this.CB_GPU_Usage.IsChecked = new bool?(true);
              this.DisplayCheck[5] = true;
            }
            if (((IEnumerable<string>) list).Any<string>((Func<string, bool>) (x => x.Contains("VRAM_Freq"))))
            {
              this.CB_VRAM_Freq.IsChecked = new bool?(true);
              this.DisplayCheck[6] = true;
            }
            if (((IEnumerable<string>) list).Any<string>((Func<string, bool>) (x => x.Contains("VRAM_Usage"))))
            {
              this.CB_VRAM_Usage.IsChecked = new bool?(true);
              this.DisplayCheck[7] = true;
            }
            if (((IEnumerable<string>) list).Any<string>((Func<string, bool>) (x => x.Contains("Fan_Duty"))))
            {
              this.CB_Fan_Duty.IsChecked = new bool?(true);
              this.DisplayCheck[8] = true;
            }
            if (((IEnumerable<string>) list).Any<string>((Func<string, bool>) (x => x.Contains("Power"))))
            {
              this.CB_Power.IsChecked = new bool?(true);
              this.DisplayCheck[9] = true;
            }
          }
          // Hardware monitor uses the still preview image and hides the live-video preview. The
          // LifeInfo and Extended cases below follow the same pattern with their own images.
          this.img_Preview.Visibility = Visibility.Visible;
          this.img_Preview.Source = this.TryFindResource((object) "PNG_PreView_HWMonitor_Lightning") as BitmapImage;
          this.img_P13_LiveVideo.Visibility = Visibility.Collapsed;
          break;
        case "rdb_LiveVideo":
          this.grid_Set_LiveVideo.Visibility = Visibility.Visible;
          this.img_Preview.Visibility = Visibility.Collapsed;
          this.img_P13_LiveVideo.Visibility = Visibility.Visible;
          // Live-video preview: shows the error image when the selected source is blank or the
          // file is missing. A valid source breaks out and leaves the current image. When neither
          // source box is ticked, the general image is shown.
          if (this.CB_Embed_Link.IsChecked.GetValueOrDefault())
          {
            if (string.IsNullOrWhiteSpace(this.TBox_URLPath.Text))
              this.img_P13_LiveVideo.Source = this.TryFindResource((object) "EZ_Display_PNG_P_Livevideo_Selected_Error") as BitmapImage;
            else
              break;
          }
          else if (this.CB_MediaPlayer.IsChecked.GetValueOrDefault())
          {
            string str = this.TBox_VideoPath.Text.Trim();
            if (string.IsNullOrEmpty(str) || !System.IO.File.Exists(str))
              this.img_P13_LiveVideo.Source = this.TryFindResource((object) "EZ_Display_PNG_P_Livevideo_Selected_Error") as BitmapImage;
            else
              break;
          }
          else
          {
            this.img_P13_LiveVideo.Source = this.TryFindResource((object) "EZ_Display_PNG_P_Livevideo_Selected_General") as BitmapImage;
            break;
          }
          break;
        case "rdb_LifeInfo":
          // Reloads the LifeInfo settings into the controls every time this feature is chosen.
          // Show_Clock 0 unticks the clock, and DisplayMode "Scale to Fit" selects index 1 while
          // any other value selects 0. isImageOrVideo 0 selects the image source.
          if (this.model.LifeInfo.Show_Clock == 0)
            this.CB_LifeInfo_Clock.IsChecked = new bool?(false);
          else
            this.CB_LifeInfo_Clock.IsChecked = new bool?(true);
          if (this.model.LifeInfo.DisplayMode == "Scale to Fit")
            this.Combo_LifeInfo_DisplayMode.SelectedIndex = 1;
          else
            this.Combo_LifeInfo_DisplayMode.SelectedIndex = 0;
          if (this.model.LifeInfo.isImageOrVideo == 0)
          {
            this.CB_LifeInfo_Image.IsChecked = new bool?(true);
            // The path goes into both Text and Tag, because Button_LifeInfo_Apply_Click reads the
            // Tag.
            this.tBox_LifeImagePath.Text = this.model.LifeInfo.FilePath;
            this.tBox_LifeImagePath.Tag = (object) this.model.LifeInfo.FilePath;
          }
          else
          {
            this.CB_LifeInfo_Video.IsChecked = new bool?(true);
            this.tBox_LifeVideoPath.Text = this.model.LifeInfo.FilePath;
            this.tBox_LifeVideoPath.Tag = (object) this.model.LifeInfo.FilePath;
          }
          this.grid_Set_LifeInfo.Visibility = Visibility.Visible;
          this.img_Preview.Visibility = Visibility.Visible;
          this.img_Preview.Source = this.TryFindResource((object) "PNG_PreView_LiveInfo_Lightning") as BitmapImage;
          this.img_P13_LiveVideo.Visibility = Visibility.Collapsed;
          break;
        case "rdb_ExtendedDisplay":
          this.img_Preview.Source = this.TryFindResource((object) "PNG_PreView_Extended_Lightning") as BitmapImage;
          this.img_Preview.Visibility = Visibility.Visible;
          this.grid_Set_Extended.Visibility = Visibility.Visible;
          this.img_P13_LiveVideo.Visibility = Visibility.Collapsed;
          break;
      }
    }

    private void rbd_Clock_Checked(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// Opens the direction popup. It resets the shared panel, makes it the only child of
    /// Canvas_Direction, and asks the main UI to show its pop-window mask.
    /// </summary>
    private void Button_Direction_Click(object sender, RoutedEventArgs e)
    {
      this.Panel_DirectionSetting.initial();
      this.Canvas_Direction.Children.Clear();
      this.Canvas_Direction.Children.Add((UIElement) this.Panel_DirectionSetting);
      this.Panel_DirectionSetting.Visibility = Visibility.Visible;
      this.Canvas_Direction.Visibility = Visibility.Visible;
      DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
    }

    /// <summary>
    /// Runs when the direction popup closes. If the panel's bSave is set, it sends Set_Direction in
    /// degrees (code 1 → 90, 2 → 0, 3 → 270, 0 or anything else → 180), reloads the profile and
    /// returns focus to the desktop. The canvas is hidden in either case.
    /// </summary>
    public async void Direction_Close()
    {
      if (this.Panel_DirectionSetting.bSave)
      {
        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
        TransferMessage message = new TransferMessage();
        message.Action = "Set_Direction";
        switch (this.Panel_DirectionSetting.CurrentDirection)
        {
          case 1:
            message.Direction = 90;
            break;
          case 2:
            message.Direction = 0;
            break;
          case 3:
            message.Direction = 270;
            break;
          default:
            message.Direction = 180;
            break;
        }
        await this.SendSettingsAsync(message);
        this.RefreshProfile();
        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
        this.SimulateClickDesktop();
      }
      this.Canvas_Direction.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// Toggles the brightness slider popup. Btn_Slider_OK_Click and Btn_Slider_Cancel_Click act on
    /// the same grid.
    /// </summary>
    private void Button_Brightness_Click(object sender, RoutedEventArgs e)
    {
      if (this.gridSlider_Brightness.Visibility == Visibility.Visible)
        this.gridSlider_Brightness.Visibility = Visibility.Collapsed;
      else
        this.gridSlider_Brightness.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// Takes brightness in tenths and stores it in TempBright. For example, 7 gives a label ending
    /// ": 70%".
    /// </summary>
    public void SetButtonBrightness(int value)
    {
      this.TempBright = value;
      this.Button_Brightness.Content = (object) (this.TryFindResource((object) "T_EZ Display_Brightness") as string + ": " + (value * 10).ToString() + "%");
    }

    /// <summary>
    /// Builds the label from the slider's current value rather than from value, so slider 7 reads
    /// "70%".
    /// </summary>
    public void SetButtonBrightnessShowValue(int value)
    {
      this.Button_Brightness.Content = (object) (this.TryFindResource((object) "T_EZ Display_Brightness") as string + ": " + (this.Slider_Brightness._slider.Value * 10.0).ToString() + "%");
    }

    /// <summary>
    /// Expands or collapses the CPU and GPU item lists. A height of exactly 70 grows to 134 for CPU
    /// or 242 for GPU, and any other height returns to 70. Buttons with other names do nothing.
    /// </summary>
    private void Btn_Dropdown_Click(object sender, RoutedEventArgs e)
    {
      string name = (sender as Button).Name;
      if (!(name == "Btn_Dropdown_GPU"))
      {
        if (!(name == "Btn_Dropdown_CPU"))
          return;
        if (this.Bor_CPU_Items.Height.Equals(70.0))
          this.Bor_CPU_Items.Height = 134.0;
        else
          this.Bor_CPU_Items.Height = 70.0;
      }
      else if (this.Bor_GPU_Items.Height.Equals(70.0))
        this.Bor_GPU_Items.Height = 242.0;
      else
        this.Bor_GPU_Items.Height = 70.0;
    }

    /// <summary>
    /// Unless bLockSelectAllButton is set, ticks every visible item box inside each visible group;
    /// hidden boxes keep their state. The Apply button is enabled in both cases.
    /// </summary>
    private void CB_HWMonitor_SelectAll_Checked(object sender, RoutedEventArgs e)
    {
      if (!DataCenter.bLockSelectAllButton)
      {
        if (this.Bor_CPU_Items.Visibility == Visibility.Visible)
        {
          if (this.CB_CPU_Temp.Visibility == Visibility.Visible)
            this.CB_CPU_Temp.IsChecked = new bool?(true);
          if (this.CB_CPU_Freq.Visibility == Visibility.Visible)
            this.CB_CPU_Freq.IsChecked = new bool?(true);
          if (this.CB_CPU_Usage.Visibility == Visibility.Visible)
            this.CB_CPU_Usage.IsChecked = new bool?(true);
        }
        if (this.Bor_GPU_Items.Visibility == Visibility.Visible)
        {
          if (this.CB_GPU_Temp.Visibility == Visibility.Visible)
            this.CB_GPU_Temp.IsChecked = new bool?(true);
          if (this.CB_GPU_Freq.Visibility == Visibility.Visible)
            this.CB_GPU_Freq.IsChecked = new bool?(true);
          if (this.CB_GPU_Usage.Visibility == Visibility.Visible)
            this.CB_GPU_Usage.IsChecked = new bool?(true);
          if (this.CB_VRAM_Freq.Visibility == Visibility.Visible)
            this.CB_VRAM_Freq.IsChecked = new bool?(true);
          if (this.CB_VRAM_Usage.Visibility == Visibility.Visible)
            this.CB_VRAM_Usage.IsChecked = new bool?(true);
          if (this.CB_Fan_Duty.Visibility == Visibility.Visible)
            this.CB_Fan_Duty.IsChecked = new bool?(true);
          if (this.CB_Power.Visibility == Visibility.Visible)
            this.CB_Power.IsChecked = new bool?(true);
        }
      }
      this.Button_HardwareMonitor_Apply.IsEnabled = true;
    }

    /// <summary>
    /// Mirror of the select-all Checked handler, clearing the visible boxes. Apply is disabled even
    /// under the lock, so unticking one item while select-all is ticked also disables Apply,
    /// because CB_HW_Itme_Unchecked clears select-all.
    /// </summary>
    private void CB_HWMonitor_SelectAll_Unchecked(object sender, RoutedEventArgs e)
    {
      if (!DataCenter.bLockSelectAllButton)
      {
        if (this.Bor_GPU_Items.Visibility == Visibility.Visible)
        {
          if (this.CB_GPU_Temp.Visibility == Visibility.Visible)
            this.CB_GPU_Temp.IsChecked = new bool?(false);
          if (this.CB_GPU_Freq.Visibility == Visibility.Visible)
            this.CB_GPU_Freq.IsChecked = new bool?(false);
          if (this.CB_GPU_Usage.Visibility == Visibility.Visible)
            this.CB_GPU_Usage.IsChecked = new bool?(false);
          if (this.CB_VRAM_Freq.Visibility == Visibility.Visible)
            this.CB_VRAM_Freq.IsChecked = new bool?(false);
          if (this.CB_VRAM_Usage.Visibility == Visibility.Visible)
            this.CB_VRAM_Usage.IsChecked = new bool?(false);
          if (this.CB_Fan_Duty.Visibility == Visibility.Visible)
            this.CB_Fan_Duty.IsChecked = new bool?(false);
          if (this.CB_Fan_Duty.Visibility == Visibility.Visible)
            this.CB_Fan_Duty.IsChecked = new bool?(false);
          if (this.CB_Power.Visibility == Visibility.Visible)
            this.CB_Power.IsChecked = new bool?(false);
        }
        if (this.Bor_CPU_Items.Visibility == Visibility.Visible)
        {
          if (this.CB_CPU_Temp.Visibility == Visibility.Visible)
            this.CB_CPU_Temp.IsChecked = new bool?(false);
          if (this.CB_CPU_Freq.Visibility == Visibility.Visible)
            this.CB_CPU_Freq.IsChecked = new bool?(false);
          if (this.CB_CPU_Usage.Visibility == Visibility.Visible)
            this.CB_CPU_Usage.IsChecked = new bool?(false);
        }
      }
      this.Button_HardwareMonitor_Apply.IsEnabled = false;
    }

    /// <summary>
    /// Applies the hardware-monitor selection. The profile is reloaded first so that fields changed
    /// elsewhere are kept. The ticked items are then joined in a fixed order, so ticking CPU_Usage
    /// and Fan_Duty gives "CPU_Usage,Fan_Duty".
    /// </summary>
    private async void Button_HardwareMonitor_Apply_Click(object sender, RoutedEventArgs e)
    {
      DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
      this.RefreshProfile();
      // Each name is prefixed with a comma only when the string is already non-empty, so the list
      // never starts with a comma.
      string str_SetToReg = string.Empty;
      bool? isChecked = this.CB_CPU_Temp.IsChecked;
      if (isChecked.GetValueOrDefault())
      {
        if (string.IsNullOrEmpty(str_SetToReg))
          str_SetToReg += "CPU_Temp";
        else
          str_SetToReg += ",CPU_Temp";
      }
      isChecked = this.CB_CPU_Freq.IsChecked;
      if (isChecked.GetValueOrDefault())
      {
        if (string.IsNullOrEmpty(str_SetToReg))
          str_SetToReg += "CPU_Freq";
        else
          str_SetToReg += ",CPU_Freq";
      }
      isChecked = this.CB_CPU_Usage.IsChecked;
      if (isChecked.GetValueOrDefault())
      {
        if (string.IsNullOrEmpty(str_SetToReg))
          str_SetToReg += "CPU_Usage";
        else
          str_SetToReg += ",CPU_Usage";
      }
      isChecked = this.CB_GPU_Temp.IsChecked;
      if (isChecked.GetValueOrDefault())
      {
        if (string.IsNullOrEmpty(str_SetToReg))
          str_SetToReg += "GPU_Temp";
        else
          str_SetToReg += ",GPU_Temp";
      }
      isChecked = this.CB_GPU_Freq.IsChecked;
      if (isChecked.GetValueOrDefault())
      {
        if (string.IsNullOrEmpty(str_SetToReg))
          str_SetToReg += "GPU_Freq";
        else
          str_SetToReg += ",GPU_Freq";
      }
      isChecked = this.CB_GPU_Usage.IsChecked;
      if (isChecked.GetValueOrDefault())
      {
        if (string.IsNullOrEmpty(str_SetToReg))
          str_SetToReg += "GPU_Usage";
        else
          str_SetToReg += ",GPU_Usage";
      }
      isChecked = this.CB_VRAM_Freq.IsChecked;
      if (isChecked.GetValueOrDefault())
      {
        if (string.IsNullOrEmpty(str_SetToReg))
          str_SetToReg += "VRAM_Freq";
        else
          str_SetToReg += ",VRAM_Freq";
      }
      isChecked = this.CB_VRAM_Usage.IsChecked;
      if (isChecked.GetValueOrDefault())
      {
        if (string.IsNullOrEmpty(str_SetToReg))
          str_SetToReg += "VRAM_Usage";
        else
          str_SetToReg += ",VRAM_Usage";
      }
      isChecked = this.CB_Fan_Duty.IsChecked;
      if (isChecked.GetValueOrDefault())
      {
        if (string.IsNullOrEmpty(str_SetToReg))
          str_SetToReg += "Fan_Duty";
        else
          str_SetToReg += ",Fan_Duty";
      }
      isChecked = this.CB_Power.IsChecked;
      if (isChecked.GetValueOrDefault())
      {
        if (string.IsNullOrEmpty(str_SetToReg))
          str_SetToReg += "Power";
        else
          str_SetToReg += ",Power";
      }
      // When no process with this name is running, asks the service through the pipe to start the
      // panel app.
      if (System.Diagnostics.Process.GetProcessesByName("PELRAVEL LightningPanel").Length == 0)
      {
        await System.Threading.Tasks.Task.Run((Action) (() => this.Run_LightningPanel()));
      }
      // With no item ticked the profile is not written, but the mask is still hidden below.
      if (!string.IsNullOrEmpty(str_SetToReg))
      {
        this.model.LastAction = "UpdateUI";
        this.model.CurFeature = "HWMonitor";
        this.model.HW_Item = ((IEnumerable<string>) str_SetToReg.Split(',')).ToList<string>();
        this.model.Extended = 0;
        this.Set_Profile(this.model);
      }
      DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
    }

    /// <summary>
    /// Opens a video file dialog instead of letting the text box take the click (the click is
    /// marked handled). The chosen path is stored only in the Tag. Cancelling leaves the previous
    /// Tag, and dialog errors are only logged.
    /// </summary>
    private void FilePathTextBox_PreviewMouseLeftButtonDown(
      object sender,
      MouseButtonEventArgs e)
    {
      try
      {
        e.Handled = true;
        System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog()
        {
          Title = "Select video file",
          Filter = "Video Archives (*.wmv, *.mp4, *.m4v, *.avi, *.asf, *.mpg, *.mpeg)|*.wmv;*.mp4;*.m4v;*.avi;*.asf;*.mpg;*.mpeg",
          Multiselect = false
        };
        if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
          return;
        this.TBox_VideoPath.Tag = (object) openFileDialog.FileName;
      }
      catch (Exception ex)
      {
        DataCenter.Print("Open File Error : " + ex.Message);
      }
    }

    /// <summary>
    /// Live-video apply. In link mode the URL must be non-blank, contain one of two site names, and
    /// answer an HTTP GET with a success status; it is then saved as Video_Type 1. In file mode the
    /// Tag path must exist, and it is saved as Video_Type 0. Every failure shows an error text and
    /// image and hides the mask before returning.
    /// </summary>
    private async void Button_LiveVideo_Apply_Click(object sender, RoutedEventArgs e)
    {
      DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
      if (this.CB_Embed_Link.IsChecked.GetValueOrDefault())
      {
        if (string.IsNullOrWhiteSpace(this.TBox_URLPath.Text))
        {
          this.TB_LaunchURLFail.Visibility = Visibility.Visible;
          this.img_P13_LiveVideo.Source = this.TryFindResource((object) "EZ_Display_PNG_P_Livevideo_Selected_Error") as BitmapImage;
          DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
          return;
        }
        bool flag = false;
        // Links to any other site fail at once, without a request. Any exception from the request
        // also counts as failure.
        if (this.TBox_URLPath.Text.Contains("youtube.com") || this.TBox_URLPath.Text.Contains("bilibili.com"))
        {
          using (HttpClient httpClient = new HttpClient())
          {
            try
            {
              flag = (await httpClient.GetAsync(this.TBox_URLPath.Text)).IsSuccessStatusCode;
            }
            catch
            {
              flag = false;
            }
          }
        }
        else
        {
          this.TB_LaunchURLFail.Visibility = Visibility.Visible;
          this.img_P13_LiveVideo.Source = this.TryFindResource((object) "EZ_Display_PNG_P_Livevideo_Selected_Error") as BitmapImage;
          DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
          return;
        }
        if (flag)
        {
          this.TB_LaunchURLFail.Visibility = Visibility.Collapsed;
          this.img_P13_LiveVideo.Source = this.TryFindResource((object) "EZ_Display_PNG_P_Livevideo_Selected_General") as BitmapImage;
          this.RefreshProfile();
          this.model.LastAction = "UpdateUI";
          this.model.CurFeature = "Video";
          this.model.MuteVideo = this.cb_Muted.IsChecked.GetValueOrDefault() ? 1 : 0;
          this.model.Video = this.TBox_URLPath.Text;
          this.model.Video_Type = 1;
          this.model.Extended = 0;
          this.Set_Profile(this.model);
        }
        else
        {
          this.TB_LaunchURLFail.Visibility = Visibility.Visible;
          this.img_P13_LiveVideo.Source = this.TryFindResource((object) "EZ_Display_PNG_P_Livevideo_Selected_Error") as BitmapImage;
          DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
          return;
        }
      }
      else if (this.CB_MediaPlayer.IsChecked.GetValueOrDefault())
      {
        // The Tag is null when no file has been chosen. The null-coalescing empty string lets the
        // emptiness check reject that case.
        string str = (this.TBox_VideoPath.Tag?.ToString() ?? string.Empty).Trim();
        if (string.IsNullOrEmpty(str) || !System.IO.File.Exists(str))
        {
          this.TB_LaunchVideoFail.Visibility = Visibility.Visible;
          this.img_P13_LiveVideo.Source = this.TryFindResource((object) "EZ_Display_PNG_P_Livevideo_Selected_Error") as BitmapImage;
          DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
          return;
        }
        this.TB_LaunchVideoFail.Visibility = Visibility.Collapsed;
        this.img_P13_LiveVideo.Source = this.TryFindResource((object) "EZ_Display_PNG_P_Livevideo_Selected_General") as BitmapImage;
        this.RefreshProfile();
        this.model.LastAction = "UpdateUI";
        this.model.CurFeature = "Video";
        this.model.MuteVideo = this.cb_Muted.IsChecked.GetValueOrDefault() ? 1 : 0;
        this.model.Video = str;
        this.model.Video_Type = 0;
        this.model.Extended = 0;
        this.Set_Profile(this.model);
      }
      // Runs after either branch, including when neither source box is ticked and nothing was
      // saved.
      if (System.Diagnostics.Process.GetProcessesByName("PELRAVEL LightningPanel").Length == 0)
      {
        await System.Threading.Tasks.Task.Run((Action) (() => this.Run_LightningPanel()));
      }
      DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
    }

    /// <summary>
    /// Life-info apply: builds a new LifeInfo from the controls and writes the whole model, without
    /// a RefreshProfile and without the UI mask. Show_Clock is 0 only when the box is explicitly
    /// false, so a null state counts as showing the clock.
    /// </summary>
    private async void Button_LifeInfo_Apply_Click(object sender, RoutedEventArgs e)
    {
      this.model.CurFeature = "LifeInfo";
      this.model.LastAction = "UpdateUI";
      this.model.Extended = 0;
      LifeInfo lifeInfo = new LifeInfo();
      lifeInfo.Show_Clock = this.CB_LifeInfo_Clock.IsChecked == false ? 0 : 1;
      bool? isChecked = this.CB_LifeInfo_Image.IsChecked;
      if (isChecked.GetValueOrDefault())
      {
        lifeInfo.isImageOrVideo = 0;
        if (this.tBox_LifeImagePath.Tag == null)
          lifeInfo.FilePath = string.Empty;
        else
          lifeInfo.FilePath = this.tBox_LifeImagePath.Tag.ToString();
      }
      else
      {
        lifeInfo.isImageOrVideo = 1;
        if (this.tBox_LifeVideoPath.Tag == null)
          lifeInfo.FilePath = string.Empty;
        else
          lifeInfo.FilePath = this.tBox_LifeVideoPath.Tag.ToString();
      }
      // Index 0 saves "Fill" and any other index saves "Scale to Fit". This is the inverse of the
      // mapping in Rdb_MainFeature_Checked.
      if (this.Combo_LifeInfo_DisplayMode.SelectedIndex == 0)
        lifeInfo.DisplayMode = "Fill";
      else
        lifeInfo.DisplayMode = "Scale to Fit";
      this.model.LifeInfo = lifeInfo;
      this.Set_Profile(this.model);
      if (System.Diagnostics.Process.GetProcessesByName("PELRAVEL LightningPanel").Length == 0)
      {
        await System.Threading.Tasks.Task.Run((Action) (() => this.Run_LightningPanel()));
      }
    }

    /// <summary>
    /// Keeps the two video sources mutually exclusive: checking one unticks the other.
    /// CB_Embed_Link_Checked mirrors this.
    /// </summary>
    private void CB_MediaPlayer_Checked(object sender, RoutedEventArgs e)
    {
      if (!this.CB_Embed_Link.IsChecked.GetValueOrDefault())
        return;
      this.CB_Embed_Link.IsChecked = new bool?(false);
    }

    private void CB_Embed_Link_Checked(object sender, RoutedEventArgs e)
    {
      if (!this.CB_MediaPlayer.IsChecked.GetValueOrDefault())
        return;
      this.CB_MediaPlayer.IsChecked = new bool?(false);
    }

    /// <summary>
    /// Sets CurFeature "Extend" and Extended 1; the other applies set Extended to 0. LastAction
    /// keeps the value just loaded from the file. Focus then goes to the desktop.
    /// </summary>
    private async void Button_Extended_Apply_Click(object sender, RoutedEventArgs e)
    {
      DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
      this.RefreshProfile();
      this.model.CurFeature = "Extend";
      this.model.Extended = 1;
      this.Set_Profile(this.model);
      DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
      this.SimulateClickDesktop();
    }

    /// <summary>
    /// Only shows and then hides the main UI mask.
    /// </summary>
    private async void CB_SedentaryReminder_Click(object sender, RoutedEventArgs e)
    {
      DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
      DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
    }

    /// <summary>
    /// Sends a "Start_App" request and ignores the reply, which is null on any pipe failure.
    /// </summary>
    private async void Run_LightningPanel()
    {
      TransferMessage message = new TransferMessage()
      {
        Action = "Start_App"
      };
      await this.SendSettingsAsync(message);
    }

    private void Btn_Slider_Cancel_Click(object sender, RoutedEventArgs e)
    {
      this.gridSlider_Brightness.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Sends Set_Brightness as slider × 10, so slider 7 is sent as 70. Convert.ToInt16 rounds a
    /// fractional product to the nearest whole number. The value is not written to the profile.
    /// </summary>
    private async void Btn_Slider_OK_Click(object sender, RoutedEventArgs e)
    {
      DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
      TransferMessage message = new TransferMessage()
      {
        Action = "Set_Brightness",
        Brightness = Convert.ToInt16(this.Slider_Brightness._slider.Value * 10.0)
      };
      await this.SendSettingsAsync(message);
      DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
    }

    /// <summary>
    /// LCD toggle. Ticking enables the brightness button and sends Set_LCD_Open. Unticking hides
    /// the slider, disables the button and sends Set_LCD_Close. Brightness and Direction are sent
    /// as 0 in both cases.
    /// </summary>
    private async void CkbLCD_Click(object sender, RoutedEventArgs e)
    {
      DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
      this.RefreshProfile();
      if (this.ckbLCD.IsChecked.GetValueOrDefault())
      {
        this.Button_Brightness.IsEnabled = true;
        TransferMessage message = new TransferMessage()
        {
          Action = "Set_LCD_Open",
          Brightness = 0,
          Direction = 0
        };
        await this.SendSettingsAsync(message);
      }
      else
      {
        this.gridSlider_Brightness.Visibility = Visibility.Collapsed;
        this.Button_Brightness.IsEnabled = false;
        TransferMessage message = new TransferMessage()
        {
          Action = "Set_LCD_Close",
          Brightness = 0,
          Direction = 0
        };
        await this.SendSettingsAsync(message);
      }
      DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
    }

    internal async void SetTemperatureUnits()
    {
      DataCenter.Print("Pipe Send : TemperatureUnits");
    }

    /// <summary>
    /// Reports whether any DisplayCheck slot in the half-open range [start, end) is set. For
    /// example, (CPU_Temp, GPU_Temp) checks indices 0, 1 and 2 and excludes GPU_Temp itself.
    /// </summary>
    private bool IsAnyDisplayCheckTrue(UC_Lightning.DisaplyENUM start, UC_Lightning.DisaplyENUM end)
    {
      for (int index = (int) start; index < (int) end; ++index)
      {
        if (this.DisplayCheck[index])
          return true;
      }
      return false;
    }

    /// <summary>
    /// Per-item uncheck. It clears select-all while bLockSelectAllButton is held, so only that box
    /// changes rather than all of them. It then stores the box state in DisplayCheck, found by
    /// stripping "CB_" from the name, so "CB_GPU_Temp" becomes GPU_Temp and index 3. Names that
    /// don't parse are logged.
    /// </summary>
    private void CB_HW_Itme_Unchecked(object sender, RoutedEventArgs e)
    {
      DataCenter.bLockSelectAllButton = true;
      this.CB_HWMonitor_SelectAll.IsChecked = new bool?(false);
      DataCenter.bLockSelectAllButton = false;
      CheckBox checkBox = sender as CheckBox;
      string str = checkBox.Name.Replace("CB_", "");
      UC_Lightning.DisaplyENUM disaplyENUM;
      if (Enum.TryParse<UC_Lightning.DisaplyENUM>(str, out disaplyENUM))
      {
        int index = (int) disaplyENUM;
        this.DisplayCheck[index] = checkBox.IsChecked.GetValueOrDefault();
      }
      else
        DataCenter.Print("找不到對應的 enum: " + str);
    }

    /// <summary>
    /// Checked counterpart. It records the state through the same name-to-index lookup and enables
    /// Apply, but never ticks select-all, even when every item ends up ticked.
    /// </summary>
    private void CB_HW_Itme_Checked(object sender, RoutedEventArgs e)
    {
      CheckBox checkBox = sender as CheckBox;
      string str = checkBox.Name.Replace("CB_", "");
      UC_Lightning.DisaplyENUM disaplyENUM;
      if (Enum.TryParse<UC_Lightning.DisaplyENUM>(str, out disaplyENUM))
      {
        int index = (int) disaplyENUM;
        this.DisplayCheck[index] = checkBox.IsChecked.GetValueOrDefault();
      }
      else
        DataCenter.Print("找不到對應的 enum: " + str);
      this.Button_HardwareMonitor_Apply.IsEnabled = true;
    }

    private void Btn_Close_Click(object sender, RoutedEventArgs e)
    {
      DataCenter._mainWindow.Close_Device_UC();
    }

    internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
    {
      this.ChangeCaretPos(sender as TextBox);
    }

    /// <summary>
    /// Draws a custom caret over CanvasMain. With the text box at (100, 50) and the caret rectangle
    /// at X 12, Y 2 and height 24, the border gets height 16 and a margin of 112 left and 56 top.
    /// An infinite rectangle, which occurs before layout, leaves the caret unchanged.
    /// </summary>
    private void ChangeCaretPos(TextBox TextBoxBuffer)
    {
      this.Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
      if (double.IsInfinity(this.Rect_Caret.X) || double.IsInfinity(this.Rect_Caret.Y))
        return;
      if (this.GetTextBoxFocus && this.Border_Caret.Visibility != Visibility.Visible)
        this.Border_Caret.Visibility = Visibility.Visible;
      this.Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0.0, 0.0), (UIElement) this.CanvasMain);
      this.Border_Caret.Height = this.Rect_Caret.Height - 8.0;
      this.Border_Caret.Margin = new Thickness(this.Point_Caret.X + this.Rect_Caret.X, this.Point_Caret.Y + this.Rect_Caret.Y + 4.0, 0.0, 0.0);
    }

    internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
    {
      this.GetTextBoxFocus = true;
    }

    /// <summary>
    /// Clearing the flag also stops the next ChangeCaretPos call from making the caret visible
    /// again.
    /// </summary>
    internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
    {
      this.GetTextBoxFocus = false;
      this.Border_Caret.Visibility = Visibility.Hidden;
    }

    private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
    }

    private void TextBox_PreviewMouseRightButtonUp(
      object sender,
      MouseButtonEventArgs e)
    {
    }

    private void TextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
    {
    }

    private void TextBox_PreviewMouseLeftButtonDown(
      object sender,
      MouseButtonEventArgs e)
    {
    }

    /// <summary>
    /// Serializes the model field, which every handler edits, to JSON and overwrites
    /// VGA_Profile.txt in FileDir. Write errors are not caught here and reach the calling handler.
    /// </summary>
    private void Set_Profile(VGA_ViewModel Model)
    {
      string str = EX_JSON.JSONSerializer<VGA_ViewModel>(this.model);
      System.IO.File.WriteAllText(this.FileDir + "VGA_Profile.txt", str);
    }

    /// <summary>
    /// Reloads the model from VGA_Profile.txt. It falls back to defaults when the file is missing,
    /// unreadable or unparsable, deserializes to null, or has an empty CurFeature. The defaults
    /// (HWMonitor, 90 degrees, brightness 100, only GPU_Usage) are written back so the next read
    /// succeeds.
    /// </summary>
    private void RefreshProfile()
    {
      bool flag = false;
      string path = System.IO.Path.Combine(this.FileDir, "VGA_Profile.txt");
      if (System.IO.File.Exists(path))
      {
        try
        {
          string input = System.IO.File.ReadAllText(path);
          this.model = EX_JSON.JSONDeSerializer<VGA_ViewModel>(input);
          if (this.model == null || string.IsNullOrEmpty(this.model.CurFeature))
            flag = true;
        }
        catch
        {
          flag = true;
        }
      }
      else
        flag = true;
      if (!flag)
        return;
      LifeInfo lifeInfo = new LifeInfo()
      {
        DisplayMode = "Fill",
        FilePath = string.Empty,
        isImageOrVideo = 0,
        Show_Clock = 0
      };
      this.model = new VGA_ViewModel()
      {
        LastAction = "Init",
        CurFeature = "HWMonitor",
        Direction = 90,
        Video = string.Empty,
        Video_Type = 0,
        Extended = 0,
        LCD_Display = 0,
        Brightness = 100,
        HW_Item = new List<string>() { "GPU_Usage" },
        HW_Time = 10,
        SystemClock = 0,
        StealthMode = 0,
        Sedentary = 0,
        MuteVideo = 0,
        LifeInfo = lifeInfo
      };
      System.IO.File.WriteAllText(path, EX_JSON.JSONSerializer<VGA_ViewModel>(this.model), Encoding.UTF8);
      System.IO.File.WriteAllText(path, EX_JSON.JSONSerializer<VGA_ViewModel>(this.model));
    }

    /// <summary>
    /// Sends one request and waits for one reply over the named pipe, allowing 3000 ms to connect.
    /// It returns the parsed reply, or null on an empty reply, a timeout, an IO error or any other
    /// exception. All failures are logged.
    /// </summary>
    public async Task<UC_Lightning.TransferMessage> SendSettingsAsync(
      UC_Lightning.TransferMessage message)
    {
      try
      {
        using (NamedPipeClientStream pipeClient = new NamedPipeClientStream(".", PipeName, PipeDirection.InOut, PipeOptions.Asynchronous))
        {
          await pipeClient.ConnectAsync(3000);
          Console.WriteLine("[A] Connected to pipe.");
          // AutoFlush makes the request line leave before the reply is read. The reader is created
          // with leaveOpen, so its disposal doesn't close the pipe under the writer.
          StreamWriter streamWriter = new StreamWriter((Stream) pipeClient, Encoding.UTF8);
          streamWriter.AutoFlush = true;
          using (StreamWriter writer = streamWriter)
          {
            using (StreamReader reader = new StreamReader((Stream) pipeClient, Encoding.UTF8, false, 1024, true))
            {
              string json = EX_JSON.JSONSerializer<UC_Lightning.TransferMessage>(message);
              await writer.WriteLineAsync(json);
              // Reads a single line. A null or empty reply falls through to the null return.
              string response = await reader.ReadLineAsync();
              if (!string.IsNullOrEmpty(response))
              {
                UC_Lightning.TransferMessage transferMessage = EX_JSON.JSONDeSerializer<UC_Lightning.TransferMessage>(response);
                Console.WriteLine("[A] Received ACK from server: " + response);
                return transferMessage;
              }
            }
          }
        }
      }
      catch (TimeoutException)
      {
        DataCenter.Print("Connection to LightningService timeout");
      }
      catch (IOException ex)
      {
        DataCenter.Print("[FlashDash] IO Error: " + ex.Message);
      }
      catch (Exception ex)
      {
        DataCenter.Print(string.Format("[FlashDash] Unexpected error: {0}", (object) ex));
      }
      return (UC_Lightning.TransferMessage) null;
    }

    /// <summary>
    /// Keeps image and video as mutually exclusive life-info sources. CB_LifeInfo_Video_Checked
    /// mirrors this.
    /// </summary>
    private void CB_LifeInfo_Image_Checked(object sender, RoutedEventArgs e)
    {
      this.CB_LifeInfo_Video.IsChecked = new bool?(false);
    }

    private void CB_LifeInfo_Video_Checked(object sender, RoutedEventArgs e)
    {
      this.CB_LifeInfo_Image.IsChecked = new bool?(false);
    }

    /// <summary>
    /// Image file dialog (jpg, png, bmp). The path goes into both Tag and Text. Cancelling keeps
    /// the previous values, and dialog errors are only logged.
    /// </summary>
    private void tBox_LifeImagePath_PreviewMouseLeftButtonDown(
      object sender,
      MouseButtonEventArgs e)
    {
      try
      {
        e.Handled = true;
        System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog()
        {
          Title = "Select image file",
          Filter = "Image Archives (*.jpg, *.png, *.bmp)|*.jpg;*.png;*.bmp",
          Multiselect = false
        };
        if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
          return;
        this.tBox_LifeImagePath.Tag = (object) openFileDialog.FileName;
        this.tBox_LifeImagePath.Text = openFileDialog.FileName;
      }
      catch (Exception ex)
      {
        DataCenter.Print("Open File Error : " + ex.Message);
      }
    }

    /// <summary>
    /// Same as the image dialog, for the life-info video path.
    /// </summary>
    private void tBox_LifeVideoPath_PreviewMouseLeftButtonDown(
      object sender,
      MouseButtonEventArgs e)
    {
      try
      {
        e.Handled = true;
        System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog()
        {
          Title = "Select video file",
          Filter = "Video Archives (*.wmv, *.mp4, *.m4v, *.avi, *.asf, *.mpg, *.mpeg)|*.wmv;*.mp4;*.m4v;*.avi;*.asf;*.mpg;*.mpeg",
          Multiselect = false
        };
        if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
          return;
        this.tBox_LifeVideoPath.Tag = (object) openFileDialog.FileName;
        this.tBox_LifeVideoPath.Text = openFileDialog.FileName;
      }
      catch (Exception ex)
      {
        DataCenter.Print("Open File Error : " + ex.Message);
      }
    }

    /// <summary>
    /// Member order fixes the DisplayCheck indices 0 to 9. The names must equal the checkbox names
    /// without "CB_", or the item handlers cannot find them.
    /// </summary>
    internal enum DisaplyENUM
    {
      CPU_Temp,
      CPU_Freq,
      CPU_Usage,
      GPU_Temp,
      GPU_Freq,
      GPU_Usage,
      VRAM_Freq,
      VRAM_Usage,
      Fan_Duty,
      Power,
    }

    /// <summary>
    /// Pipe message, serialized as one JSON line for each request and reply. Action selects the
    /// command ("Set_Direction", "Set_Brightness", "Set_LCD_Open", "Set_LCD_Close", "Start_App").
    /// Brightness is the slider value × 10, and Direction is in degrees.
    /// </summary>
    public class TransferMessage
    {
      public string Action { get; set; }

      public int Brightness { get; set; }

      public int Direction { get; set; }
    }
  }
}
