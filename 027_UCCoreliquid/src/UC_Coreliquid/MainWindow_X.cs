/*
 * Builds a settings screen for fan curves and a small LCD display, and restores every saved choice
 * from the registry in its constructor. The constructor works in a fixed order. It creates the
 * storage folders and loads the preview thumbnails. It seeds per-mode fan curves from built-in
 * tables and, in customize mode, overwrites them from the registry. It then restores the LCD
 * options, fills the image and banner galleries from disk, and reopens the saved LCD page. Most
 * LCD settings are held twice, as a Current and a Temp value loaded from the same registry entry.
 * Two background tasks loop without end, one polling the registry for weather text and one
 * scrolling the banner preview, and both hand control updates to the dispatcher.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using CS_CommonAPI;

namespace UC_Coreliquid;

/// <summary>
/// MainWindow_X.xaml 的互動邏輯
/// </summary>
public partial class MainWindow_X : UserControl, IComponentConnector
{
  /// <summary>
  /// Holds the LCD orientation in CurrentDirection. Throughout the constructor, the values 1 and 3
  /// send work to the horizontal (H) galleries, previews and GIF player, and every other value
  /// sends it to the vertical (V) ones.
  /// </summary>
  public UC_Panel_xDirectionSetting Panel_DirectionSetting = new UC_Panel_xDirectionSetting();

  public UC_Panel_ImageAlarm Panel_ImageAlarm = new UC_Panel_ImageAlarm();

  /// <summary>
  /// Each popup below is the same menu control. The constructor makes exactly one inner grid of
  /// each popup visible, leaves the popup collapsed and adds it to CanvasMain, so one type serves
  /// several dialogs.
  /// </summary>
  public UC_Popup_Menu Popup_Menu_HardwareMonitorLuckyInfo = new UC_Popup_Menu();

  public UC_Popup_Menu Popup_Menu_ImageAdd = new UC_Popup_Menu();

  public UC_Popup_Menu Popup_Menu_BannerTextInfo = new UC_Popup_Menu();

  public UC_Popup_Menu Popup_Menu_BannerTextType = new UC_Popup_Menu();

  public UC_Popup_Menu Popup_Menu_BannerTextColor = new UC_Popup_Menu();

  public UC_Popup_Menu Popup_Menu_BannerTextLines = new UC_Popup_Menu();

  public UC_Popup_Menu Popup_Menu_BannerTextSpeed = new UC_Popup_Menu();

  /// <summary>
  /// GIF players for the vertical and horizontal preview canvases. Restoring the weather page stops
  /// both players and replaces the one for the current orientation with a new instance.
  /// </summary>
  private CGIFParse _CGIFParseV = new CGIFParse();

  private CGIFParse _CGIFParseH = new CGIFParse();

  /// <summary>
  /// Current and Temp copies of the hardware-monitor design and colours. The defaults are design 1
  /// and 255 for each channel listed here. The constructor overwrites both copies from one registry
  /// value, so they start equal.
  /// </summary>
  public int CurrentHWDesignIndex = 1;

  public int CurrentHWFrameColorR = byte.MaxValue;

  public int CurrentHWFrameColorG = byte.MaxValue;

  public int CurrentHWFrameColorB = byte.MaxValue;

  public int CurrentHWFontColorR = byte.MaxValue;

  public int TempHWDesignIndex = 1;

  public int TempHWFrameColorR = byte.MaxValue;

  public int TempHWFrameColorG = byte.MaxValue;

  public int TempHWFrameColorB = byte.MaxValue;

  public int TempHWFontColorR = byte.MaxValue;

  /// <summary>
  /// Selected gallery entry. Indexes 1 to 6 are the built-in entries and 7 and above are files
  /// found on disk. A saved index outside the gallery is reset to 1 when the GIF page is restored.
  /// </summary>
  public int CurrentGifIndex = 1;

  public int TempGifIndex = 1;

  /// <summary>
  /// Selected banner entry. It follows the same numbering as the GIF index: 1 to 6 built in, 7 and
  /// above from disk.
  /// </summary>
  public int CurrentBannerIndex = 1;

  public int CurrentBannerFontSizeIndex = 1;

  /// <summary>
  /// The font size (default 23) and the font size index are stored as separate registry values and
  /// restored independently.
  /// </summary>
  public int CurrentBannerFontSize = 23;

  public int CurrentBannerFontType = 1;

  /// <summary>
  /// A lines value of 0 switches the banner preview to vertical scrolling and the multi-line button
  /// style; any other value scrolls horizontally.
  /// </summary>
  public int CurrentBannerFontLines = 1;

  public int CurrentBannerFontColorR = byte.MaxValue;

  public int TempBannerIndex = 1;

  public int TempBannerFontSizeIndex = 1;

  public int TempBannerFontSize = 23;

  public int TempBannerFontType = 1;

  public int TempBannerFontLines = 1;

  public int TempBannerFontColorR = byte.MaxValue;

  /// <summary>
  /// Clock types 1 to 5 select a pair of default clock faces (V and H). Any other value selects
  /// none.
  /// </summary>
  public int CurrentClockType = 1;

  public int TempClockType = 1;

  /// <summary>
  /// Brightness on the slider's 0 to 10 scale. It stays 10 unless the registry holds a value that
  /// parses as an integer.
  /// </summary>
  public int CurrentBright = 10;

  public int TempBright = 10;

  /// <summary>
  /// Semicolon-separated list of 15 flags, one per hardware-monitor checkbox in a fixed order,
  /// where "1" means checked. The default list checks entries 1, 4 and 5.
  /// </summary>
  public string check_list = "";

  public string temp_check_list = "";

  /// <summary>
  /// Holds the endless spin of LCD_Loading, which is built at the end of the constructor.
  /// </summary>
  public Storyboard story = new Storyboard();

  /// <summary>
  /// Three fan-curve views per style, one per canvas: index 0 for the radiator, 1 for the pump, 2
  /// for the CPU. Each view stores its index in Tag. All three styles share the move and leave
  /// handlers, but only the Customize views also get button-down and button-up handlers.
  /// </summary>
  internal View_SamrtFAN[] _View_SamrtFAN = new View_SamrtFAN[3];

  internal View_SamrtFAN_Customize[] _View_SamrtFAN_Customize = new View_SamrtFAN_Customize[3];

  internal View_SamrtFAN_Silent[] _View_SamrtFAN_Silent = new View_SamrtFAN_Silent[3];

  private int FocusIndex = -1;

  private int FanTipIndex = -1;

  /// <summary>
  /// Root folder for LCD media under the shared application-data folder. The gallery scans later
  /// build the same path from their own literals, so a change here must be repeated there.
  /// </summary>
  private string BasePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid";

  /// <summary>
  /// Resolved against the application's base directory, not against the data folder above.
  /// </summary>
  private string FFmpegPath = AppDomain.CurrentDomain.BaseDirectory + "Coreliquid\\ffmpeg.exe";

  private string StrBuffer = "";

  private FanMonitor[] CurFanMonitor = new FanMonitor[5];

  private int[] Temperature = new int[4];

  /// <summary>
  /// Five outer entries. The constructor gives each one a 10-element array of inner arrays, all
  /// still null.
  /// </summary>
  private double[][][] CurBorderPoint = new double[5][][];

  /// <summary>
  /// Working fan curves indexed [mode][fan slot], 5 by 5. Each entry gets 10-byte Level_T and
  /// Level_D arrays. The constructor fills their leading entries from Array_FanMode and, in
  /// customize mode, overwrites entries 0 to 3 of mode 4 from the registry. The three views show
  /// slots 0, 3 and 4.
  /// </summary>
  private Struct_Info_SmartFAN[][] _Struct_Coreliquid = new Struct_Info_SmartFAN[5][]
  {
    new Struct_Info_SmartFAN[5],
    new Struct_Info_SmartFAN[5],
    new Struct_Info_SmartFAN[5],
    new Struct_Info_SmartFAN[5],
    new Struct_Info_SmartFAN[5]
  };

  /// <summary>
  /// Filled from X360_Array_FanMode by Array.Copy, which copies only the references of the outer
  /// elements. Both fields therefore point at the same inner tables, and a write through one is
  /// visible through the other.
  /// </summary>
  private byte[][][,] Array_FanMode = new byte[5][][,];

  /// <summary>
  /// Built-in curves indexed [mode][fan slot][row, column], where column 0 feeds Level_T and column
  /// 1 feeds Level_D. Modes 0, 2 and 4 have 4 rows per slot, mode 1 has 5 and mode 3 has 7. The
  /// constructor uses mode 0 for Balance, 1 for Silent, 2 for Game and 4 for Customize, and
  /// compares against mode 4 to decide which reset buttons appear. Example: the first row of mode
  /// 0, slot 0, puts 35 into Level_T[0] and 25 into Level_D[0].
  /// </summary>
  private byte[][][,] X360_Array_FanMode = new byte[5][][,]
  {
    new byte[5][,]
    {
      new byte[4, 2]
      {
        {
          35,
          25
        },
        {
          40,
          40
        },
        {
          70,
          70
        },
        {
          90,
          100
        }
      },
      new byte[4, 2]
      {
        {
          35,
          25
        },
        {
          40,
          40
        },
        {
          70,
          70
        },
        {
          90,
          100
        }
      },
      new byte[4, 2]
      {
        {
          35,
          25
        },
        {
          40,
          40
        },
        {
          70,
          70
        },
        {
          90,
          100
        }
      },
      new byte[4, 2]
      {
        {
          35,
          50
        },
        {
          40,
          70
        },
        {
          70,
          100
        },
        {
          90,
          100
        }
      },
      new byte[4, 2]
      {
        {
          35,
          20
        },
        {
          60,
          40
        },
        {
          70,
          50
        },
        {
          95,
          100
        }
      }
    },
    new byte[5][,]
    {
      new byte[5, 2]
      {
        {
          49,
          0
        },
        {
          50,
          25
        },
        {
          60,
          35
        },
        {
          80,
          50
        },
        {
          90,
          70
        }
      },
      new byte[5, 2]
      {
        {
          49,
          0
        },
        {
          50,
          25
        },
        {
          60,
          35
        },
        {
          80,
          50
        },
        {
          90,
          70
        }
      },
      new byte[5, 2]
      {
        {
          49,
          0
        },
        {
          50,
          25
        },
        {
          60,
          35
        },
        {
          80,
          50
        },
        {
          90,
          70
        }
      },
      new byte[5, 2]
      {
        {
          49,
          50
        },
        {
          50,
          50
        },
        {
          60,
          70
        },
        {
          80,
          100
        },
        {
          90,
          100
        }
      },
      new byte[5, 2]
      {
        {
          49,
          0
        },
        {
          50,
          20
        },
        {
          60,
          30
        },
        {
          80,
          40
        },
        {
          90,
          50
        }
      }
    },
    new byte[5][,]
    {
      new byte[4, 2]
      {
        {
          35,
          25
        },
        {
          40,
          50
        },
        {
          50,
          70
        },
        {
          70,
          100
        }
      },
      new byte[4, 2]
      {
        {
          35,
          25
        },
        {
          40,
          50
        },
        {
          50,
          70
        },
        {
          70,
          100
        }
      },
      new byte[4, 2]
      {
        {
          35,
          25
        },
        {
          40,
          50
        },
        {
          50,
          70
        },
        {
          70,
          100
        }
      },
      new byte[4, 2]
      {
        {
          35,
          70
        },
        {
          40,
          100
        },
        {
          50,
          100
        },
        {
          60,
          100
        }
      },
      new byte[4, 2]
      {
        {
          35,
          20
        },
        {
          40,
          40
        },
        {
          70,
          70
        },
        {
          90,
          100
        }
      }
    },
    new byte[5][,]
    {
      new byte[7, 2]
      {
        {
          35,
          30
        },
        {
          40,
          40
        },
        {
          50,
          50
        },
        {
          60,
          60
        },
        {
          70,
          70
        },
        {
          80,
          80
        },
        {
          90,
          100
        }
      },
      new byte[7, 2]
      {
        {
          35,
          0
        },
        {
          40,
          0
        },
        {
          50,
          0
        },
        {
          60,
          40
        },
        {
          70,
          50
        },
        {
          80,
          60
        },
        {
          90,
          100
        }
      },
      new byte[7, 2]
      {
        {
          35,
          0
        },
        {
          40,
          30
        },
        {
          50,
          40
        },
        {
          60,
          50
        },
        {
          70,
          60
        },
        {
          80,
          70
        },
        {
          90,
          100
        }
      },
      new byte[7, 2]
      {
        {
          35,
          50
        },
        {
          40,
          50
        },
        {
          50,
          70
        },
        {
          60,
          100
        },
        {
          70,
          100
        },
        {
          80,
          100
        },
        {
          90,
          100
        }
      },
      new byte[7, 2]
      {
        {
          35,
          20
        },
        {
          40,
          30
        },
        {
          50,
          40
        },
        {
          60,
          50
        },
        {
          70,
          50
        },
        {
          90,
          70
        },
        {
          99,
          100
        }
      }
    },
    new byte[5][,]
    {
      new byte[4, 2]
      {
        {
          35,
          25
        },
        {
          40,
          40
        },
        {
          70,
          70
        },
        {
          81,
          100
        }
      },
      new byte[4, 2]
      {
        {
          35,
          25
        },
        {
          40,
          40
        },
        {
          70,
          70
        },
        {
          81,
          100
        }
      },
      new byte[4, 2]
      {
        {
          35,
          25
        },
        {
          40,
          40
        },
        {
          70,
          70
        },
        {
          81,
          100
        }
      },
      new byte[4, 2]
      {
        {
          35,
          60
        },
        {
          40,
          70
        },
        {
          70,
          100
        },
        {
          81,
          100
        }
      },
      new byte[4, 2]
      {
        {
          35,
          20
        },
        {
          60,
          40
        },
        {
          70,
          50
        },
        {
          81,
          100
        }
      }
    }
  };

  /// <summary>
  /// Maps view positions 0, 1, 2 to fan slots 0, 3, 4. This is the same mapping the switch
  /// statements in the constructor spell out case by case.
  /// </summary>
  private byte[] ListIndex = new byte[3]
  {
    (byte)0,
    (byte)3,
    (byte)4
  };

  private bool bUnLoad = true;

  /// <summary>
  /// One flag per reset button. Each is set true when the constructor finds saved customized values
  /// that differ from the built-in mode 4 values for that button's slots.
  /// </summary>
  private bool[] ResetButton = new bool[3];

  /// <summary>
  /// Restores the whole screen from saved settings. The fan loops must run after the Array.Copy,
  /// and the LCD page restore must run after the galleries are filled, because it indexes into the
  /// panels' children. Each registry value has its own try/catch, so a value that fails to parse
  /// leaves only that setting at its default.
  /// </summary>
  public MainWindow_X()
  {
    InitializeComponent();
    // Registers this instance in MainData and sets DataCenter.bSseries. Restoring an enabled
    // weather page later in this constructor sets that flag back to false.
    MainData.main_window_x = this;
    DataCenter.bSseries = true;
    // Directory.CreateDirectory also creates missing parent folders and leaves existing folders
    // alone, so repeating these calls on every start keeps the folder tree in place.
    Directory.CreateDirectory(this.BasePath + "\\LCD\\ImageV");
    Directory.CreateDirectory(this.BasePath + "\\LCD\\ImageH");
    Directory.CreateDirectory(this.BasePath + "\\LCD\\BannerV");
    Directory.CreateDirectory(this.BasePath + "\\LCD\\BannerH");
    Directory.CreateDirectory(this.BasePath + "\\LCD\\ImageV\\Video");
    Directory.CreateDirectory(this.BasePath + "\\LCD\\ImageH\\Video");
    Directory.CreateDirectory(this.BasePath + "\\LCD\\BannerV\\Video");
    Directory.CreateDirectory(this.BasePath + "\\LCD\\BannerH\\Video");
    Directory.CreateDirectory(this.BasePath + "\\LCD\\Font");
    Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor");
    Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\background");
    Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\number");
    Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title");
    Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\unit");
    Directory.CreateDirectory(this.BasePath + "\\LCD\\Weather");
    // Thumbnails are loaded from resources inside this assembly. MainData.sS_SP is inserted into
    // the folder part of each pack URI, so it chooses which resource folder supplies the images.
    this.DefaultHardwareMonitorH1.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_hwmonitor_rainbow_h.png"));
    this.DefaultHardwareMonitorH2.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_hwmonitor_other01_h.png"));
    this.DefaultHardwareMonitorH3.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_hwmonitor_other02_h.png"));
    this.DefaultHardwareMonitorH4.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/HW Monitor resource/img_coreliquid_s_hwmonitor_customize_h.png"));
    this.DefaultHardwareMonitorV1.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_hwmonitor_rainbow_v.png"));
    this.DefaultHardwareMonitorV2.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_hwmonitor_other01_v.png"));
    this.DefaultHardwareMonitorV3.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_hwmonitor_other02_v.png"));
    this.DefaultHardwareMonitorV4.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/HW Monitor resource/img_coreliquid_s_hwmonitor_customize_v.png"));
    this.DefaultClockH1.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock01_h.png"));
    this.DefaultClockH2.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock02_h.png"));
    this.DefaultClockH3.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock03_h.png"));
    this.DefaultClockH4.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock04_h.png"));
    this.DefaultClockH5.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock05_h.png"));
    this.DefaultClockV1.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock01_v.png"));
    this.DefaultClockV2.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock02_v.png"));
    this.DefaultClockV3.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock03_v.png"));
    this.DefaultClockV4.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock04_v.png"));
    this.DefaultClockV5.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock05_v.png"));
    // The slider spans 0 to 10 and starts at 0; the saved brightness is applied further down.
    this.Slider_Brightness._slider.Maximum = 10.0;
    this.Slider_Brightness._slider.Minimum = 0.0;
    this.Slider_Brightness.Set_FeedBack_CurValue(0);
    // Must run before the loops below, which read Array_FanMode. No element is cloned, so
    // Array_FanMode ends up holding the same inner tables as the built-in field.
    Array.Copy((Array) this.X360_Array_FanMode, (Array) this.Array_FanMode, this.Array_FanMode.Length);
    // Every view of every style gets the same margin and top-left alignment. The three styles
    // therefore overlap exactly on each canvas, and only Visibility decides which one is seen.
    for (int i = 0; i < 3; ++i)
    {
      this._View_SamrtFAN[i] = new View_SamrtFAN();
      this._View_SamrtFAN[i].Margin = new Thickness(69.0, 55.0, 0.0, 0.0);
      this._View_SamrtFAN[i].HorizontalAlignment = HorizontalAlignment.Left;
      this._View_SamrtFAN[i].VerticalAlignment = VerticalAlignment.Top;
      this._View_SamrtFAN[i].ClipToBounds = true;
      this._View_SamrtFAN[i].Tag = (object) i;
      this._View_SamrtFAN[i].PreviewMouseMove += new MouseEventHandler(this._View_SamrtFAN_PreviewMouseMove);
      this._View_SamrtFAN[i].MouseLeave += new MouseEventHandler(this._View_SamrtFAN_MouseLeave);
      this._View_SamrtFAN_Silent[i] = new View_SamrtFAN_Silent();
      this._View_SamrtFAN_Silent[i].Margin = new Thickness(69.0, 55.0, 0.0, 0.0);
      this._View_SamrtFAN_Silent[i].HorizontalAlignment = HorizontalAlignment.Left;
      this._View_SamrtFAN_Silent[i].VerticalAlignment = VerticalAlignment.Top;
      this._View_SamrtFAN_Silent[i].ClipToBounds = true;
      this._View_SamrtFAN_Silent[i].Tag = (object) i;
      this._View_SamrtFAN_Silent[i].PreviewMouseMove += new MouseEventHandler(this._View_SamrtFAN_PreviewMouseMove);
      this._View_SamrtFAN_Silent[i].MouseLeave += new MouseEventHandler(this._View_SamrtFAN_MouseLeave);
      this._View_SamrtFAN_Customize[i] = new View_SamrtFAN_Customize();
      this._View_SamrtFAN_Customize[i].Margin = new Thickness(69.0, 55.0, 0.0, 0.0);
      this._View_SamrtFAN_Customize[i].HorizontalAlignment = HorizontalAlignment.Left;
      this._View_SamrtFAN_Customize[i].VerticalAlignment = VerticalAlignment.Top;
      this._View_SamrtFAN_Customize[i].ClipToBounds = true;
      this._View_SamrtFAN_Customize[i].Tag = (object) i;
      this._View_SamrtFAN_Customize[i].PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this._View_SamrtFAN_PreviewMouseLeftButtonDown);
      this._View_SamrtFAN_Customize[i].PreviewMouseLeftButtonUp += new MouseButtonEventHandler(this._View_SamrtFAN_PreviewMouseLeftButtonUp);
      this._View_SamrtFAN_Customize[i].PreviewMouseMove += new MouseEventHandler(this._View_SamrtFAN_PreviewMouseMove);
      this._View_SamrtFAN_Customize[i].MouseLeave += new MouseEventHandler(this._View_SamrtFAN_MouseLeave);
    }
    // Each canvas receives its three stacked views in the order normal, silent, customize, so the
    // customize view is added last.
    this.Canvas_Smart_Radiator.Children.Add((UIElement) this._View_SamrtFAN[0]);
    this.Canvas_Smart_Pump.Children.Add((UIElement) this._View_SamrtFAN[1]);
    this.Canvas_Smart_CPU.Children.Add((UIElement) this._View_SamrtFAN[2]);
    this.Canvas_Smart_Radiator.Children.Add((UIElement) this._View_SamrtFAN_Silent[0]);
    this.Canvas_Smart_Pump.Children.Add((UIElement) this._View_SamrtFAN_Silent[1]);
    this.Canvas_Smart_CPU.Children.Add((UIElement) this._View_SamrtFAN_Silent[2]);
    this.Canvas_Smart_Radiator.Children.Add((UIElement) this._View_SamrtFAN_Customize[0]);
    this.Canvas_Smart_Pump.Children.Add((UIElement) this._View_SamrtFAN_Customize[1]);
    this.Canvas_Smart_CPU.Children.Add((UIElement) this._View_SamrtFAN_Customize[2]);
    for (int i = 0; i < 5; ++i)
      this.CurBorderPoint[i] = new double[10][];
    // Allocates all 25 [mode][slot] entries with fresh 10-byte level arrays before any row is
    // copied into them.
    for (int index1 = 0; index1 < 5; ++index1)
    {
      for (int index2 = 0; index2 < 5; ++index2)
        this._Struct_Coreliquid[index1][index2] = new Struct_Info_SmartFAN()
        {
          Level_D = new byte[10],
          Level_T = new byte[10]
        };
    }
    // Copies table rows into the level arrays. Mode 1 copies 5 rows and every other mode copies 4,
    // so mode 3 contributes only its first 4 of 7 rows. Level entries beyond the copied rows keep
    // the zero they were allocated with.
    for (int index3 = 0; index3 < 5; ++index3)
    {
      for (int index4 = 0; index4 < 5; ++index4)
      {
        if (index3 == 1)
        {
          for (int index5 = 0; index5 < 5; ++index5)
          {
            this._Struct_Coreliquid[index3][index4].Level_T[index5] = this.Array_FanMode[index3][index4][index5, 0];
            this._Struct_Coreliquid[index3][index4].Level_D[index5] = this.Array_FanMode[index3][index4][index5, 1];
          }
        }
        else
        {
          for (int index6 = 0; index6 < 4; ++index6)
          {
            this._Struct_Coreliquid[index3][index4].Level_T[index6] = this.Array_FanMode[index3][index4][index6, 0];
            this._Struct_Coreliquid[index3][index4].Level_D[index6] = this.Array_FanMode[index3][index4][index6, 1];
          }
        }
      }
    }
    // If the fan key is missing, the else branch applies Balance. If it exists, the saved Mode
    // string picks the branch.
    if (C_Registry.IsKeyExist("Component\\Coreliquid\\Fan"))
    {
      MainData.sFanMode = C_Registry.GetKeyValue("Component\\Coreliquid\\Fan", "Mode");
      // The test uses Contains, not equality, so any Mode text containing "Customize" wins. It is
      // checked before Game and Silent.
      if (MainData.sFanMode.Contains("Customize"))
      {
        this.FanModeIndex = 4;
        // For each of the five slots whose FanN subkey exists, reads T1 to T4 and D1 to D4 into
        // entries 0 to 3 of mode 4. Slots without a subkey keep the built-in values copied above.
        // Each value is cast from int to byte, so only values 0 to 255 arrive unchanged.
        for (int index7 = 0; index7 < 5; ++index7)
        {
          if (C_Registry.IsKeyExist(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", (object) index7)))
          {
            for (int index8 = 1; index8 <= 4; ++index8)
            {
              this._Struct_Coreliquid[this.FanModeIndex][index7].Level_T[index8 - 1] = (byte) C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", (object) index7), "T" + index8.ToString());
              this._Struct_Coreliquid[this.FanModeIndex][index7].Level_D[index8 - 1] = (byte) C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", (object) index7), "D" + index8.ToString());
            }
          }
        }
        // Customize mode uses its own background image per canvas and shows the setting line, the
        // customize text and the warning text that the preset modes hide.
        this.rdbCustomize.IsChecked = new bool?(true);
        this.Image_Smart_Radiator.Source = this.TryFindResource((object) "Coreliquid_s_PNG_fan_bg_smart_radiator") as ImageSource;
        this.Image_Smart_Pump.Source = this.TryFindResource((object) "Coreliquid_s_PNG_fan_bg_smart_pump") as ImageSource;
        this.Image_Smart_CPU.Source = this.TryFindResource((object) "Coreliquid_s_PNG_fan_bg_smart") as ImageSource;
        this.Canvas_FanSettingLine.Visibility = Visibility.Visible;
        this.tb_CustomizeFan.Visibility = Visibility.Visible;
        this.tb_FanWarning.Visibility = Visibility.Visible;
        // Positions 0, 1, 2 map to slots 0, 3, 4, and each Customize view gets four balls from
        // rows 0 to 3 of mode 4. CurFanIndex is left at 4 when the loop ends.
        for (int index9 = 0; index9 < 3; ++index9)
        {
          switch (index9)
          {
            case 0:
              this.CurFanIndex = 0;
              break;
            case 1:
              this.CurFanIndex = 3;
              break;
            case 2:
              this.CurFanIndex = 4;
              break;
          }
          for (int index10 = 0; index10 < 4; ++index10)
            this._View_SamrtFAN_Customize[index9].SetSmartBall(index10 + 1, this._Struct_Coreliquid[this.FanModeIndex][this.CurFanIndex].Level_T[index10], this._Struct_Coreliquid[this.FanModeIndex][this.CurFanIndex].Level_D[index10]);
          this._View_SamrtFAN[index9].Visibility = Visibility.Collapsed;
          this._View_SamrtFAN_Silent[index9].Visibility = Visibility.Collapsed;
          this._View_SamrtFAN_Customize[index9].Visibility = Visibility.Visible;
        }
        // Decides whether reset buttons appear by comparing the saved mode 4 values with the
        // built-in mode 4 table over rows 0 to 3. bt_Reset1 covers slots 0 to 2, bt_Reset2 covers
        // slot 3 and bt_Reset3 covers slot 4. The breaks stop at the first mismatch.
        bool flag = false;
        for (int index11 = 0; index11 < 3; ++index11)
        {
          for (int index12 = 0; index12 < 4; ++index12)
          {
            if ((int) this._Struct_Coreliquid[4][index11].Level_T[index12] != (int) this.Array_FanMode[4][index11][index12, 0] || (int) this._Struct_Coreliquid[4][index11].Level_D[index12] != (int) this.Array_FanMode[4][index11][index12, 1])
            {
              flag = true;
              break;
            }
          }
          if (flag)
            break;
        }
        if (flag)
        {
          this.bt_Reset1.Visibility = Visibility.Visible;
          this.ResetButton[0] = true;
        }
        flag = false;
        for (int index13 = 0; index13 < 4; ++index13)
        {
          if ((int) this._Struct_Coreliquid[4][3].Level_T[index13] != (int) this.Array_FanMode[4][3][index13, 0] || (int) this._Struct_Coreliquid[4][3].Level_D[index13] != (int) this.Array_FanMode[4][3][index13, 1])
          {
            flag = true;
            break;
          }
        }
        if (flag)
        {
          this.bt_Reset2.Visibility = Visibility.Visible;
          this.ResetButton[1] = true;
        }
        flag = false;
        for (int index14 = 0; index14 < 4; ++index14)
        {
          if ((int) this._Struct_Coreliquid[4][4].Level_T[index14] != (int) this.Array_FanMode[4][4][index14, 0] || (int) this._Struct_Coreliquid[4][4].Level_D[index14] != (int) this.Array_FanMode[4][4][index14, 1])
          {
            flag = true;
            break;
          }
        }
        if (flag)
        {
          this.bt_Reset3.Visibility = Visibility.Visible;
          this.ResetButton[2] = true;
        }
        // ApplyFanControl takes no argument, so CurFanIndex is set to each shown slot (0, 3, 4)
        // before each call. The customize command is sent once, after all three calls.
        for (int index15 = 0; index15 < 3; ++index15)
        {
          this.CurFanIndex = (int) this.ListIndex[index15];
          this.ApplyFanControl();
        }
        C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetCustomize);
      }
      else
      {
        // Game sets mode 2 and Silent sets mode 1. Any other text falls back to Balance and also
        // rewrites MainData.sFanMode to "Balance", so later readers see a known value.
        if (MainData.sFanMode.Contains("Game"))
        {
          this.FanModeIndex = 2;
          this.rdbGameMode.IsChecked = new bool?(true);
          C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetGameMode);
        }
        else if (MainData.sFanMode.Contains("Silent"))
        {
          this.FanModeIndex = 1;
          this.rdbSilent.IsChecked = new bool?(true);
          C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSilent);
        }
        else
        {
          MainData.sFanMode = "Balance";
          this.FanModeIndex = 0;
          this.rdbBalance.IsChecked = new bool?(true);
          C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetBalance);
        }
        // The preset modes share one background image and hide the line and the two texts used
        // only by Customize.
        this.Image_Smart_Radiator.Source = this.TryFindResource((object) "Coreliquid_PNG_fan_bg_smart") as ImageSource;
        this.Image_Smart_Pump.Source = this.TryFindResource((object) "Coreliquid_PNG_fan_bg_smart") as ImageSource;
        this.Image_Smart_CPU.Source = this.TryFindResource((object) "Coreliquid_PNG_fan_bg_smart") as ImageSource;
        this.Canvas_FanSettingLine.Visibility = Visibility.Collapsed;
        this.tb_CustomizeFan.Visibility = Visibility.Collapsed;
        this.tb_FanWarning.Visibility = Visibility.Collapsed;
        for (int index16 = 0; index16 < 3; ++index16)
        {
          switch (index16)
          {
            case 0:
              this.CurFanIndex = 0;
              break;
            case 1:
              this.CurFanIndex = 3;
              break;
            case 2:
              this.CurFanIndex = 4;
              break;
          }
          // Silent curves have five rows and are shown in the Silent view with five balls. Balance
          // and Game use the normal view with four balls.
          if (this.FanModeIndex == 1)
          {
            for (int index17 = 0; index17 < 5; ++index17)
              this._View_SamrtFAN_Silent[index16].SetSmartBall(index17 + 1, this._Struct_Coreliquid[this.FanModeIndex][this.CurFanIndex].Level_T[index17], this._Struct_Coreliquid[this.FanModeIndex][this.CurFanIndex].Level_D[index17]);
            this._View_SamrtFAN[index16].Visibility = Visibility.Collapsed;
            this._View_SamrtFAN_Silent[index16].Visibility = Visibility.Visible;
          }
          else
          {
            for (int index18 = 0; index18 < 4; ++index18)
              this._View_SamrtFAN[index16].SetSmartBall(index18 + 1, this._Struct_Coreliquid[this.FanModeIndex][this.CurFanIndex].Level_T[index18], this._Struct_Coreliquid[this.FanModeIndex][this.CurFanIndex].Level_D[index18]);
            this._View_SamrtFAN[index16].Visibility = Visibility.Visible;
            this._View_SamrtFAN_Silent[index16].Visibility = Visibility.Collapsed;
          }
          this._View_SamrtFAN_Customize[index16].Visibility = Visibility.Collapsed;
        }
      }
      // Runs once after all three views are filled, whichever mode was chosen.
      this.CalculBallPoint();
    }
    else
    {
      // Same Balance setup as the fallback above, used when no fan key exists at all. It also
      // sends the Balance command.
      MainData.sFanMode = "Balance";
      this.FanModeIndex = 0;
      this.rdbBalance.IsChecked = new bool?(true);
      C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetBalance);
      this.Image_Smart_Radiator.Source = this.TryFindResource((object) "Coreliquid_PNG_fan_bg_smart") as ImageSource;
      this.Image_Smart_Pump.Source = this.TryFindResource((object) "Coreliquid_PNG_fan_bg_smart") as ImageSource;
      this.Image_Smart_CPU.Source = this.TryFindResource((object) "Coreliquid_PNG_fan_bg_smart") as ImageSource;
      this.Canvas_FanSettingLine.Visibility = Visibility.Collapsed;
      this.tb_CustomizeFan.Visibility = Visibility.Collapsed;
      this.tb_FanWarning.Visibility = Visibility.Collapsed;
      for (int index19 = 0; index19 < 3; ++index19)
      {
        switch (index19)
        {
          case 0:
            this.CurFanIndex = 0;
            break;
          case 1:
            this.CurFanIndex = 3;
            break;
          case 2:
            this.CurFanIndex = 4;
            break;
        }
        for (int index20 = 0; index20 < 4; ++index20)
          this._View_SamrtFAN[index19].SetSmartBall(index20 + 1, this._Struct_Coreliquid[this.FanModeIndex][this.CurFanIndex].Level_T[index20], this._Struct_Coreliquid[this.FanModeIndex][this.CurFanIndex].Level_D[index20]);
        this._View_SamrtFAN[index19].Visibility = Visibility.Visible;
        this._View_SamrtFAN_Silent[index19].Visibility = Visibility.Collapsed;
        this._View_SamrtFAN_Customize[index19].Visibility = Visibility.Collapsed;
      }
      this.CalculBallPoint();
    }
    // The popup grids are sized 2800 by 1535 and start collapsed; from here on CanvasMain holds
    // them.
    this.Popup_Menu_HardwareMonitorLuckyInfo.gridHardwareMonitorLuckyInfo.Visibility = Visibility.Visible;
    this.Popup_Menu_HardwareMonitorLuckyInfo.grid_main.Width = 2800.0;
    this.Popup_Menu_HardwareMonitorLuckyInfo.grid_main.Height = 1535.0;
    this.Popup_Menu_HardwareMonitorLuckyInfo.Visibility = Visibility.Collapsed;
    this.CanvasMain.Children.Add((UIElement) this.Popup_Menu_HardwareMonitorLuckyInfo);
    // The LCD switch is on unless the stored text is exactly "False", so a missing or different
    // value leaves it on.
    string keyValue2 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "LCD_Switch");
    this.ckbLCD.IsChecked = new bool?(keyValue2 != "False");
    bool? isChecked = this.ckbLCD.IsChecked;
    bool flag1 = false;
    // This is IsChecked == false written out for a nullable bool. A null check state does not
    // disable the brightness button.
    if (isChecked.GetValueOrDefault() == flag1 & isChecked.HasValue)
      this.Button_Brightness.IsEnabled = false;
    // Convert.ToInt32 throws on non-numeric text before the slider is touched. The empty catch
    // then leaves the slider, CurrentBright and TempBright unchanged at their defaults.
    string keyValue3 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Brightness");
    if (!string.IsNullOrEmpty(keyValue3))
    {
      try
      {
        this.Slider_Brightness.SetFeedBackValue(Convert.ToInt32(keyValue3));
        this.CurrentBright = Convert.ToInt32(keyValue3);
        this.TempBright = Convert.ToInt32(keyValue3);
      }
      catch
      {
      }
    }
    // Direction_Close is called immediately after the saved direction is assigned, and only when
    // that value parses.
    string keyValue4 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Direction");
    if (!string.IsNullOrEmpty(keyValue4))
    {
      try
      {
        this.Panel_DirectionSetting.CurrentDirection = Convert.ToInt32(keyValue4);
        this.Direction_Close();
      }
      catch
      {
      }
    }
    // The saved list is split on ';', and entries 0 to 14 set the checkboxes in order. A list
    // shorter than 15 throws IndexOutOfRangeException part-way through. The catch swallows it, so
    // earlier boxes stay set and later ones keep their markup state, while check_list still holds
    // the raw text.
    string keyValue5 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "HM_list");
    if (!string.IsNullOrEmpty(keyValue5))
    {
      this.check_list = keyValue5;
      this.temp_check_list = keyValue5;
      try
      {
        string[] strArray = keyValue5.Split(new char[1]
        {
          ';'
        });
        this.ckbCPU_Frequency.IsChecked = new bool?(strArray[0] == "1");
        this.ckbCPU_Temperature.IsChecked = new bool?(strArray[1] == "1");
        this.ckbGPU_Frequency.IsChecked = new bool?(strArray[2] == "1");
        this.ckbGPU_Usage.IsChecked = new bool?(strArray[3] == "1");
        this.ckbFanSpeed_Pump.IsChecked = new bool?(strArray[4] == "1");
        this.ckbFanSpeed_Radiator.IsChecked = new bool?(strArray[5] == "1");
        this.ckbFanSpeed_WaterBlock.IsChecked = new bool?(strArray[6] == "1");
        this.ckbFanSpeed_GISmart.IsChecked = new bool?(strArray[7] == "1");
        this.ckbMore_LiquidTemperature.IsChecked = new bool?(strArray[8] == "1");
        this.ckbMore_FPS.IsChecked = new bool?(strArray[9] == "1");
        this.ckbPSU_PSUTemperature.IsChecked = new bool?(strArray[10] == "1");
        this.ckbPSU_PSUOutputWattage.IsChecked = new bool?(strArray[11] == "1");
        this.ckbPSU_PSUEffeciency.IsChecked = new bool?(strArray[12] == "1");
        this.ckbCPU_Usage.IsChecked = new bool?(strArray[13] == "1");
        this.ckbGPU_Temperature.IsChecked = new bool?(strArray[14] == "1");
      }
      catch
      {
      }
    }
    else
    {
      // With no saved list, the default is written back to the registry. The three boxes whose
      // flags are 1 are checked: index 1 CPU temperature, 4 pump fan speed and 5 radiator fan
      // speed.
      MainData.SetRegKey_LCD("HM_list", "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0");
      this.check_list = "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0";
      this.temp_check_list = "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0";
      this.ckbCPU_Temperature.IsChecked = new bool?(true);
      this.ckbFanSpeed_Pump.IsChecked = new bool?(true);
      this.ckbFanSpeed_Radiator.IsChecked = new bool?(true);
    }
    // Runs only after every checkbox has its restored state.
    this.CheckHMlist();
    // Each block from here reads one registry value into its Current and Temp pair. Empty text
    // skips the block, and text that fails to parse is swallowed, so the field defaults stay.
    string keyValue6 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentHWDesignIndex");
    if (!string.IsNullOrEmpty(keyValue6))
    {
      try
      {
        this.CurrentHWDesignIndex = Convert.ToInt32(keyValue6);
        this.TempHWDesignIndex = Convert.ToInt32(keyValue6);
      }
      catch
      {
      }
    }
    string keyValue7 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentHWFontType");
    if (!string.IsNullOrEmpty(keyValue7))
    {
      try
      {
        this.CurrentHWFontType = Convert.ToInt32(keyValue7);
        this.TempHWFontType = Convert.ToInt32(keyValue7);
      }
      catch
      {
      }
    }
    string keyValue8 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentHWFrameColorR");
    if (!string.IsNullOrEmpty(keyValue8))
    {
      try
      {
        this.CurrentHWFrameColorR = Convert.ToInt32(keyValue8);
        this.TempHWFrameColorR = Convert.ToInt32(keyValue8);
      }
      catch
      {
      }
    }
    string keyValue9 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentHWFrameColorG");
    if (!string.IsNullOrEmpty(keyValue9))
    {
      try
      {
        this.CurrentHWFrameColorG = Convert.ToInt32(keyValue9);
        this.TempHWFrameColorG = Convert.ToInt32(keyValue9);
      }
      catch
      {
      }
    }
    string keyValue10 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentHWFrameColorB");
    if (!string.IsNullOrEmpty(keyValue10))
    {
      try
      {
        this.CurrentHWFrameColorB = Convert.ToInt32(keyValue10);
        this.TempHWFrameColorB = Convert.ToInt32(keyValue10);
      }
      catch
      {
      }
    }
    string keyValue11 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentHWFontColorR");
    if (!string.IsNullOrEmpty(keyValue11))
    {
      try
      {
        this.CurrentHWFontColorR = Convert.ToInt32(keyValue11);
        this.TempHWFontColorR = Convert.ToInt32(keyValue11);
      }
      catch
      {
      }
    }
    string keyValue12 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentHWFontColorG");
    if (!string.IsNullOrEmpty(keyValue12))
    {
      try
      {
        this.CurrentHWFontColorG = Convert.ToInt32(keyValue12);
        this.TempHWFontColorG = Convert.ToInt32(keyValue12);
      }
      catch
      {
      }
    }
    string keyValue13 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentHWFontColorB");
    if (!string.IsNullOrEmpty(keyValue13))
    {
      try
      {
        this.CurrentHWFontColorB = Convert.ToInt32(keyValue13);
        this.TempHWFontColorB = Convert.ToInt32(keyValue13);
      }
      catch
      {
      }
    }
    string keyValue14 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentGifIndex");
    if (!string.IsNullOrEmpty(keyValue14))
    {
      try
      {
        this.CurrentGifIndex = Convert.ToInt32(keyValue14);
        this.TempGifIndex = Convert.ToInt32(keyValue14);
      }
      catch
      {
      }
    }
    string keyValue15 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerIndex");
    if (!string.IsNullOrEmpty(keyValue15))
    {
      try
      {
        this.CurrentBannerIndex = Convert.ToInt32(keyValue15);
        this.TempBannerIndex = Convert.ToInt32(keyValue15);
      }
      catch
      {
      }
    }
    // Restores the banner text and the counter next to it; a saved text of 12 characters shows "12
    // / 61". It also hides the "type here" hint.
    string keyValue16 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Banner Text");
    if (!string.IsNullOrEmpty(keyValue16))
    {
      this.tbxBannerText.Text = keyValue16;
      TextBlock tbkBannerCount = this.tbkBannerCount;
      int num = this.tbxBannerText.Text.Length;
      string str1 = num.ToString();
      string str2 = str1 + " / 61";
      tbkBannerCount.Text = str2;
      this.tbxBannerTypeHere.Visibility = Visibility.Collapsed;
    }
    // Size index and size are restored separately, so if only one of them parses they can
    // disagree.
    string keyValue17 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontSizeIndex");
    if (!string.IsNullOrEmpty(keyValue17))
    {
      try
      {
        this.CurrentBannerFontSizeIndex = Convert.ToInt32(keyValue17);
        this.TempBannerFontSizeIndex = Convert.ToInt32(keyValue17);
      }
      catch
      {
      }
    }
    string keyValue18 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontSize");
    if (!string.IsNullOrEmpty(keyValue18))
    {
      try
      {
        this.CurrentBannerFontSize = Convert.ToInt32(keyValue18);
        this.TempBannerFontSize = Convert.ToInt32(keyValue18);
      }
      catch
      {
      }
    }
    string keyValue19 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontType");
    if (!string.IsNullOrEmpty(keyValue19))
    {
      try
      {
        this.CurrentBannerFontType = Convert.ToInt32(keyValue19);
        this.TempBannerFontType = Convert.ToInt32(keyValue19);
      }
      catch
      {
      }
    }
    string keyValue20 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontLines");
    if (!string.IsNullOrEmpty(keyValue20))
    {
      try
      {
        this.CurrentBannerFontLines = Convert.ToInt32(keyValue20);
        this.TempBannerFontLines = Convert.ToInt32(keyValue20);
      }
      catch
      {
      }
    }
    string keyValue21 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontSpeed");
    if (!string.IsNullOrEmpty(keyValue21))
    {
      try
      {
        this.CurrentBannerFontSpeed = Convert.ToInt32(keyValue21);
        this.TempBannerFontSpeed = Convert.ToInt32(keyValue21);
      }
      catch
      {
      }
    }
    string keyValue22 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontColorR");
    if (!string.IsNullOrEmpty(keyValue22))
    {
      try
      {
        this.CurrentBannerFontColorR = Convert.ToInt32(keyValue22);
        this.TempBannerFontColorR = Convert.ToInt32(keyValue22);
      }
      catch
      {
      }
    }
    string keyValue23 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontColorG");
    if (!string.IsNullOrEmpty(keyValue23))
    {
      try
      {
        this.CurrentBannerFontColorG = Convert.ToInt32(keyValue23);
        this.TempBannerFontColorG = Convert.ToInt32(keyValue23);
      }
      catch
      {
      }
    }
    string keyValue24 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontColorB");
    if (!string.IsNullOrEmpty(keyValue24))
    {
      try
      {
        this.CurrentBannerFontColorB = Convert.ToInt32(keyValue24);
        this.TempBannerFontColorB = Convert.ToInt32(keyValue24);
      }
      catch
      {
      }
    }
    string keyValue25 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "ClockType");
    if (!string.IsNullOrEmpty(keyValue25))
    {
      try
      {
        this.CurrentClockType = Convert.ToInt32(keyValue25);
        this.TempClockType = Convert.ToInt32(keyValue25);
      }
      catch
      {
      }
    }
    // Weather is on only for the exact text "True". bUpdateWeather mirrors that value and drives
    // the polling task below.
    string str = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "WeatherSwitch");
    this.ckbWeather.IsChecked = new bool?(str == "True");
    this.bUpdateWeather = str == "True";
    // Location and last-update texts start empty and take the stored values when present; the
    // polling task refreshes them later.
    this.LCD_Weather_Location.Text = "";
    string keyValue26 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Location");
    if (!string.IsNullOrEmpty(keyValue26))
      this.LCD_Weather_Location.Text = keyValue26;
    this.LCD_Weather_LastUpdateTime.Text = "";
    string keyValue27 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "LastUpdateTime");
    if (!string.IsNullOrEmpty(keyValue27))
      this.LCD_Weather_LastUpdateTime.Text = keyValue27;
    // Endless background loop. While updates are on and the stored Location is non-empty, it posts
    // the stored location and last update time to the UI thread and then waits 3000 ms. While
    // updates are on but Location is empty, it checks again every 100 ms. While updates are off,
    // it waits 3000 ms. The loop header resets the delay to 100 at the start of each pass, and
    // controls are only touched inside the dispatcher call.
    Task.Factory.StartNew((Action) (() =>
    {
      for (int y = 100; ; y = 100)
      {
        if (this.bUpdateWeather)
        {
          if (C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Location") != "")
          {
            Application.Current.Dispatcher.BeginInvoke((Action) (() =>
            {
              this.LCD_Weather_Location.Text = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Location");
              this.LCD_Weather_LastUpdateTime.Text = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "LastUpdateTime");
            }));
            y = 3000;
          }
        }
        else
          y = 3000;
        Thread.Sleep(y);
      }
    }));
    // Seven fixed entries come first, with empty paths. Entry 0 is built with its first flag true,
    // entries 1 and 2 are GIF, 3 and 4 are MP4, and 5 and 6 are BMP. These are the positions the
    // GIF page restore treats as built in.
    this.WrapPanelImgV.Children.Clear();
    this.WrapPanelImgV.Children.Add((UIElement) new UserControl_ImageVideoV(0, "Image", true, true, "", ""));
    this.WrapPanelImgV.Children.Add((UIElement) new UserControl_ImageVideoV(1, "Image", false, true, "GIF", ""));
    this.WrapPanelImgV.Children.Add((UIElement) new UserControl_ImageVideoV(2, "Image", false, true, "GIF", ""));
    this.WrapPanelImgV.Children.Add((UIElement) new UserControl_ImageVideoV(3, "Image", false, true, "MP4", ""));
    this.WrapPanelImgV.Children.Add((UIElement) new UserControl_ImageVideoV(4, "Image", false, true, "MP4", ""));
    this.WrapPanelImgV.Children.Add((UIElement) new UserControl_ImageVideoV(5, "Image", false, true, "BMP", ""));
    this.WrapPanelImgV.Children.Add((UIElement) new UserControl_ImageVideoV(6, "Image", false, true, "BMP", ""));
    // Lists only the files directly inside ImageV, so files in the Video subfolder are not
    // included. Each file takes the current child count as its index, so the first user file gets
    // index 7.
    string[] files1 = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\ImageV\\");
    for (int index = 0; index < files1.Length; ++index)
    {
      try
      {
        // The extension picks the format without regard to case. .gif and .mp4 get their own
        // types, and any other extension, including none, is labelled BMP. If building a file's
        // control throws, the catch skips that file and the scan goes on.
        switch (Path.GetExtension(files1[index]).ToLowerInvariant())
        {
          case ".gif":
            this.WrapPanelImgV.Children.Add((UIElement) new UserControl_ImageVideoV(this.WrapPanelImgV.Children.Count, "Image", false, false, "GIF", files1[index]));
            continue;
          case ".mp4":
            this.WrapPanelImgV.Children.Add((UIElement) new UserControl_ImageVideoV(this.WrapPanelImgV.Children.Count, "Image", false, false, "MP4", files1[index]));
            continue;
          default:
            this.WrapPanelImgV.Children.Add((UIElement) new UserControl_ImageVideoV(this.WrapPanelImgV.Children.Count, "Image", false, false, "BMP", files1[index]));
            continue;
        }
      }
      catch
      {
      }
    }
    // Same layout for the horizontal gallery, read from the ImageH folder.
    this.WrapPanelImgH.Children.Clear();
    this.WrapPanelImgH.Children.Add((UIElement) new UserControl_ImageVideoH(0, "Image", true, true, "", ""));
    this.WrapPanelImgH.Children.Add((UIElement) new UserControl_ImageVideoH(1, "Image", false, true, "GIF", ""));
    this.WrapPanelImgH.Children.Add((UIElement) new UserControl_ImageVideoH(2, "Image", false, true, "GIF", ""));
    this.WrapPanelImgH.Children.Add((UIElement) new UserControl_ImageVideoH(3, "Image", false, true, "MP4", ""));
    this.WrapPanelImgH.Children.Add((UIElement) new UserControl_ImageVideoH(4, "Image", false, true, "MP4", ""));
    this.WrapPanelImgH.Children.Add((UIElement) new UserControl_ImageVideoH(5, "Image", false, true, "BMP", ""));
    this.WrapPanelImgH.Children.Add((UIElement) new UserControl_ImageVideoH(6, "Image", false, true, "BMP", ""));
    string[] files2 = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\ImageH\\");
    for (int index = 0; index < files2.Length; ++index)
    {
      try
      {
        switch (Path.GetExtension(files2[index]).ToLowerInvariant())
        {
          case ".gif":
            this.WrapPanelImgH.Children.Add((UIElement) new UserControl_ImageVideoH(this.WrapPanelImgH.Children.Count, "Image", false, false, "GIF", files2[index]));
            continue;
          case ".mp4":
            this.WrapPanelImgH.Children.Add((UIElement) new UserControl_ImageVideoH(this.WrapPanelImgH.Children.Count, "Image", false, false, "MP4", files2[index]));
            continue;
          default:
            this.WrapPanelImgH.Children.Add((UIElement) new UserControl_ImageVideoH(this.WrapPanelImgH.Children.Count, "Image", false, false, "BMP", files2[index]));
            continue;
        }
      }
      catch
      {
      }
    }
    // The add-image popup uses the same full-size collapsed layout as the other dialogs.
    this.Popup_Menu_ImageAdd.gridImageAdd.Visibility = Visibility.Visible;
    this.Popup_Menu_ImageAdd.grid_main.Width = 2800.0;
    this.Popup_Menu_ImageAdd.grid_main.Height = 1535.0;
    this.Popup_Menu_ImageAdd.Visibility = Visibility.Collapsed;
    this.CanvasMain.Children.Add((UIElement) this.Popup_Menu_ImageAdd);
    // Banner galleries use BMP for entries 1 to 3 and GIF for 4 to 6. Entries 1 to 5 get a left
    // margin of 38 and entry 6 gets none, matching the rule applied to user files below.
    this.WrapPanelBannerV.Children.Clear();
    this.WrapPanelBannerV.Children.Add((UIElement) new UserControl_ImageVideoV(0, "Banner", true, true, "", ""));
    this.WrapPanelBannerV.Children.Add((UIElement) new UserControl_ImageVideoV(1, "Banner", false, true, "BMP", "")
    {
      Margin = new Thickness(38.0, 0.0, 0.0, 0.0)
    });
    this.WrapPanelBannerV.Children.Add((UIElement) new UserControl_ImageVideoV(2, "Banner", false, true, "BMP", "")
    {
      Margin = new Thickness(38.0, 0.0, 0.0, 0.0)
    });
    this.WrapPanelBannerV.Children.Add((UIElement) new UserControl_ImageVideoV(3, "Banner", false, true, "BMP", "")
    {
      Margin = new Thickness(38.0, 0.0, 0.0, 0.0)
    });
    this.WrapPanelBannerV.Children.Add((UIElement) new UserControl_ImageVideoV(4, "Banner", false, true, "GIF", "")
    {
      Margin = new Thickness(38.0, 0.0, 0.0, 0.0)
    });
    this.WrapPanelBannerV.Children.Add((UIElement) new UserControl_ImageVideoV(5, "Banner", false, true, "GIF", "")
    {
      Margin = new Thickness(38.0, 0.0, 0.0, 0.0)
    });
    this.WrapPanelBannerV.Children.Add((UIElement) new UserControl_ImageVideoV(6, "Banner", false, true, "GIF", ""));
    string[] files3 = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\BannerV\\");
    for (int index = 0; index < files3.Length; ++index)
    {
      try
      {
        UserControl_ImageVideoV element = Path.GetExtension(files3[index]).ToLowerInvariant() != ".gif" ? new UserControl_ImageVideoV(this.WrapPanelBannerV.Children.Count, "Banner", false, false, "BMP", files3[index]) : new UserControl_ImageVideoV(this.WrapPanelBannerV.Children.Count, "Banner", false, false, "GIF", files3[index]);
        // The left margin is skipped when the new index is a multiple of 6. For example, index 7
        // gets 38 while index 12 gets none. Banner files are sorted only into GIF or BMP, so an
        // .mp4 found here is labelled BMP.
        if (this.WrapPanelBannerV.Children.Count % 6 != 0)
          element.Margin = new Thickness(38.0, 0.0, 0.0, 0.0);
        this.WrapPanelBannerV.Children.Add((UIElement) element);
      }
      catch
      {
      }
    }
    // Horizontal banner gallery, using the same rules with a left margin of 15 instead of 38.
    this.WrapPanelBannerH.Children.Clear();
    this.WrapPanelBannerH.Children.Add((UIElement) new UserControl_ImageVideoH(0, "Banner", true, true, "", ""));
    this.WrapPanelBannerH.Children.Add((UIElement) new UserControl_ImageVideoH(1, "Banner", false, true, "BMP", "")
    {
      Margin = new Thickness(15.0, 0.0, 0.0, 0.0)
    });
    this.WrapPanelBannerH.Children.Add((UIElement) new UserControl_ImageVideoH(2, "Banner", false, true, "BMP", "")
    {
      Margin = new Thickness(15.0, 0.0, 0.0, 0.0)
    });
    this.WrapPanelBannerH.Children.Add((UIElement) new UserControl_ImageVideoH(3, "Banner", false, true, "BMP", "")
    {
      Margin = new Thickness(15.0, 0.0, 0.0, 0.0)
    });
    this.WrapPanelBannerH.Children.Add((UIElement) new UserControl_ImageVideoH(4, "Banner", false, true, "GIF", "")
    {
      Margin = new Thickness(15.0, 0.0, 0.0, 0.0)
    });
    this.WrapPanelBannerH.Children.Add((UIElement) new UserControl_ImageVideoH(5, "Banner", false, true, "GIF", "")
    {
      Margin = new Thickness(15.0, 0.0, 0.0, 0.0)
    });
    this.WrapPanelBannerH.Children.Add((UIElement) new UserControl_ImageVideoH(6, "Banner", false, true, "GIF", ""));
    string[] files4 = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\BannerH\\");
    for (int index = 0; index < files4.Length; ++index)
    {
      try
      {
        UserControl_ImageVideoH element = Path.GetExtension(files4[index]).ToLowerInvariant() != ".gif" ? new UserControl_ImageVideoH(this.WrapPanelBannerH.Children.Count, "Banner", false, false, "BMP", files4[index]) : new UserControl_ImageVideoH(this.WrapPanelBannerH.Children.Count, "Banner", false, false, "GIF", files4[index]);
        if (this.WrapPanelBannerH.Children.Count % 6 != 0)
          element.Margin = new Thickness(15.0, 0.0, 0.0, 0.0);
        this.WrapPanelBannerH.Children.Add((UIElement) element);
      }
      catch
      {
      }
    }
    // The text-info popup is placed by a margin from the top-right corner instead of using the
    // full-size grid of the other popups.
    this.Popup_Menu_BannerTextInfo.gridBannerTextInfo.Visibility = Visibility.Visible;
    this.Popup_Menu_BannerTextInfo.HorizontalAlignment = HorizontalAlignment.Right;
    this.Popup_Menu_BannerTextInfo.VerticalAlignment = VerticalAlignment.Top;
    this.Popup_Menu_BannerTextInfo.Margin = new Thickness(0.0, 835.0, 242.0, 0.0);
    this.Popup_Menu_BannerTextInfo.Visibility = Visibility.Collapsed;
    this.CanvasMain.Children.Add((UIElement) this.Popup_Menu_BannerTextInfo);
    // The type, colour, lines and speed popups share the full-size collapsed layout.
    this.Popup_Menu_BannerTextType.gridBannerTextType.Visibility = Visibility.Visible;
    this.Popup_Menu_BannerTextType.grid_main.Width = 2800.0;
    this.Popup_Menu_BannerTextType.grid_main.Height = 1535.0;
    this.Popup_Menu_BannerTextType.Visibility = Visibility.Collapsed;
    this.CanvasMain.Children.Add((UIElement) this.Popup_Menu_BannerTextType);
    this.Popup_Menu_BannerTextColor.gridBannerTextColor.Visibility = Visibility.Visible;
    this.Popup_Menu_BannerTextColor.grid_main.Width = 2800.0;
    this.Popup_Menu_BannerTextColor.grid_main.Height = 1535.0;
    this.Popup_Menu_BannerTextColor.Visibility = Visibility.Collapsed;
    this.CanvasMain.Children.Add((UIElement) this.Popup_Menu_BannerTextColor);
    // The swatch shows the restored banner colour, with each int channel cast to byte.
    this.LCD_Banner_rect_Color.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte) this.CurrentBannerFontColorR, (byte) this.CurrentBannerFontColorG, (byte) this.CurrentBannerFontColorB));
    this.Popup_Menu_BannerTextLines.gridBannerTextLines.Visibility = Visibility.Visible;
    this.Popup_Menu_BannerTextLines.grid_main.Width = 2800.0;
    this.Popup_Menu_BannerTextLines.grid_main.Height = 1535.0;
    this.Popup_Menu_BannerTextLines.Visibility = Visibility.Collapsed;
    this.CanvasMain.Children.Add((UIElement) this.Popup_Menu_BannerTextLines);
    // A lines value of 0 selects the multi-line button style; other values keep the style set in
    // markup.
    if (this.CurrentBannerFontLines == 0)
      this.LCD_Banner_tb_Lines.Style = this.TryFindResource((object) "Style_Button_MultiLine") as Style;
    this.Popup_Menu_BannerTextSpeed.gridBannerTextSpeed.Visibility = Visibility.Visible;
    this.Popup_Menu_BannerTextSpeed.grid_main.Width = 2800.0;
    this.Popup_Menu_BannerTextSpeed.grid_main.Height = 1535.0;
    this.Popup_Menu_BannerTextSpeed.Visibility = Visibility.Collapsed;
    this.CanvasMain.Children.Add((UIElement) this.Popup_Menu_BannerTextSpeed);
    this.BannerTextChangeFontFamily();
    // Endless 50 ms tick that scrolls the banner preview text while bRunTextPreview is set. It
    // scrolls vertically when CurrentBannerFontLines is 0 and horizontally otherwise. The offsets
    // are captured locals shared by this loop and the dispatcher callbacks: the callbacks move
    // them forward, and the loop resets them to their start values whenever the preview is off.
    Task.Factory.StartNew((Action) (() =>
    {
      // Start offsets. For vertical scrolling the V text starts 222 down and the H text 152 down.
      // For horizontal scrolling the V text starts 184 right and the H text 218 right.
      double Vy = 222.0;
      double Hy = 152.0;
      double Vx = 184.0;
      double Hx = 218.0;
      while (true)
      {
        if (this.CurrentBannerFontLines == 0)
        {
          if (this.bRunTextPreview)
          {
            // Each callback places the text, moves it up 5 and wraps once it has fully left the
            // view. With a V height of 100, 222 - 5k < -100 first holds at k = 65, so one pass
            // takes about 65 ticks, roughly 3.25 s.
            Application.Current.Dispatcher.BeginInvoke((Action) (() =>
            {
              this.LCD_BannerTextpreviewV.Margin = new Thickness(0.0, Vy, 0.0, 0.0);
              this.LCD_BannerTextpreviewH.Margin = new Thickness(0.0, Hy, 0.0, 0.0);
              Vy -= 5.0;
              Hy -= 5.0;
              if (Vy < -this.LCD_BannerTextpreviewV.Height)
                Vy = 222.0;
              // This inverted test has the same effect as the V test: the H offset resets to 152
              // only after it falls below minus the text height.
              if (Hy >= -this.LCD_BannerTextpreviewH.Height)
                return;
              Hy = 152.0;
            }));
          }
          else
          {
            Vy = 222.0;
            Hy = 152.0;
          }
        }
        else if (this.bRunTextPreview)
        {
          // Horizontal counterpart: each callback moves the left margin by 5 and wraps once the
          // offset is less than minus the text width.
          Application.Current.Dispatcher.BeginInvoke((Action) (() =>
          {
            this.LCD_BannerTextpreviewV.Margin = new Thickness(Vx, 0.0, 0.0, 0.0);
            this.LCD_BannerTextpreviewH.Margin = new Thickness(Hx, 0.0, 0.0, 0.0);
            Vx -= 5.0;
            Hx -= 5.0;
            if (Vx < -this.LCD_BannerTextpreviewV.Width)
              Vx = 184.0;
            if (Hx >= -this.LCD_BannerTextpreviewH.Width)
              return;
            Hx = 218.0;
          }));
        }
        else
        {
          Vx = 184.0;
          Hx = 218.0;
        }
        // This pause sets the pace. BeginInvoke does not wait for the callback, so a busy UI
        // thread may run several queued callbacks back to back.
        Thread.Sleep(50);
      }
    }));
    // Values 1 to 5 check the matching V and H clock buttons. The > -1 guard lets 0 and larger
    // unknown values through, but the switch has no case for them.
    if (this.CurrentClockType > -1)
    {
      switch (this.CurrentClockType)
      {
        case 1:
          this.rdbDefaultClockV1.IsChecked = new bool?(true);
          this.rdbDefaultClockH1.IsChecked = new bool?(true);
          break;
        case 2:
          this.rdbDefaultClockV2.IsChecked = new bool?(true);
          this.rdbDefaultClockH2.IsChecked = new bool?(true);
          break;
        case 3:
          this.rdbDefaultClockV3.IsChecked = new bool?(true);
          this.rdbDefaultClockH3.IsChecked = new bool?(true);
          break;
        case 4:
          this.rdbDefaultClockV4.IsChecked = new bool?(true);
          this.rdbDefaultClockH4.IsChecked = new bool?(true);
          break;
        case 5:
          this.rdbDefaultClockV5.IsChecked = new bool?(true);
          this.rdbDefaultClockH5.IsChecked = new bool?(true);
          break;
      }
    }
    // HW_Monitor is the fallback page. The saved name replaces it only for GifImg, Banner, Clock
    // or Weather; any other text runs the hardware-monitor branch.
    this.CurrentLCDPage = MainWindow_X.LCDPage.HW_Monitor;
    string keyValue28 = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentLCDPage");
    if (!string.IsNullOrEmpty(keyValue28))
    {
      try
      {
        // A single catch covers the whole page restore, so an exception part-way through leaves
        // the page only partly set up.
        switch (keyValue28)
        {
          case "GifImg":
            this.rdbGifImage.IsChecked = new bool?(true);
            this.CurrentLCDPage = MainWindow_X.LCDPage.GifImg;
            this.gridHardwareMonitor.Visibility = Visibility.Collapsed;
            this.gridGifImg.Visibility = Visibility.Visible;
            this.gridBanner.Visibility = Visibility.Collapsed;
            this.gridClock.Visibility = Visibility.Collapsed;
            this.gridWeather.Visibility = Visibility.Collapsed;
            // Clears both static previews before the chosen content is shown.
            this.LCD_previewV.Source = (ImageSource) null;
            this.LCD_previewH.Source = (ImageSource) null;
            // After an entry is chosen, its rdbFrame is set false and then true. This forces a
            // real change, so Checked is raised even if the button was already checked.
            switch (this.Panel_DirectionSetting.CurrentDirection)
            {
              case 1:
              case 3:
                // The index must lie between 1 and Count - 1. Indexes 1 to 6 show a built-in
                // image; higher indexes pass that entry's format and path to ShowUserImage.
                // Otherwise the index is reset to 1 before ShowDefaultImage runs, so with 9
                // children a saved 12 becomes 1.
                if (this.CurrentGifIndex > 0 && this.CurrentGifIndex < this.WrapPanelImgH.Children.Count)
                {
                  switch (this.CurrentGifIndex)
                  {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                      this.ShowDefaultImage();
                      break;
                    default:
                      this.ShowUserImage("H", this.CurrentGifIndex, ((UserControl_ImageVideoH) this.WrapPanelImgH.Children[this.CurrentGifIndex]).FileFormat, ((UserControl_ImageVideoH) this.WrapPanelImgH.Children[this.CurrentGifIndex]).FilePath);
                      break;
                  }
                }
                else
                {
                  this.CurrentGifIndex = 1;
                  this.ShowDefaultImage();
                }
                ((UserControl_ImageVideoH) this.WrapPanelImgH.Children[this.CurrentGifIndex]).rdbFrame.IsChecked = new bool?(false);
                ((UserControl_ImageVideoH) this.WrapPanelImgH.Children[this.CurrentGifIndex]).rdbFrame.IsChecked = new bool?(true);
                break;
              default:
                // Vertical counterpart, using WrapPanelImgV and the "V" tag.
                if (this.CurrentGifIndex > 0 && this.CurrentGifIndex < this.WrapPanelImgV.Children.Count)
                {
                  switch (this.CurrentGifIndex)
                  {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                      this.ShowDefaultImage();
                      break;
                    default:
                      this.ShowUserImage("V", this.CurrentGifIndex, ((UserControl_ImageVideoV) this.WrapPanelImgV.Children[this.CurrentGifIndex]).FileFormat, ((UserControl_ImageVideoV) this.WrapPanelImgV.Children[this.CurrentGifIndex]).FilePath);
                      break;
                  }
                }
                else
                {
                  this.CurrentGifIndex = 1;
                  this.ShowDefaultImage();
                }
                ((UserControl_ImageVideoV) this.WrapPanelImgV.Children[this.CurrentGifIndex]).rdbFrame.IsChecked = new bool?(false);
                ((UserControl_ImageVideoV) this.WrapPanelImgV.Children[this.CurrentGifIndex]).rdbFrame.IsChecked = new bool?(true);
                break;
            }
            break;
          case "Banner":
            this.rdbBanner.IsChecked = new bool?(true);
            this.CurrentLCDPage = MainWindow_X.LCDPage.Banner;
            this.gridHardwareMonitor.Visibility = Visibility.Collapsed;
            this.gridGifImg.Visibility = Visibility.Collapsed;
            this.gridBanner.Visibility = Visibility.Visible;
            this.gridClock.Visibility = Visibility.Collapsed;
            this.gridWeather.Visibility = Visibility.Collapsed;
            this.LCD_previewV.Source = (ImageSource) null;
            this.LCD_previewH.Source = (ImageSource) null;
            // Banner restore follows the same range check, built-in cutoff at 6, reset to 1 and
            // false-then-true toggle as the image gallery.
            switch (this.Panel_DirectionSetting.CurrentDirection)
            {
              case 1:
              case 3:
                if (this.CurrentBannerIndex > 0 && this.CurrentBannerIndex < this.WrapPanelBannerH.Children.Count)
                {
                  switch (this.CurrentBannerIndex)
                  {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                      this.ShowDefaultBanner();
                      break;
                    default:
                      this.ShowUserBanner("H", this.CurrentBannerIndex, ((UserControl_ImageVideoH) this.WrapPanelBannerH.Children[this.CurrentBannerIndex]).FileFormat, ((UserControl_ImageVideoH) this.WrapPanelBannerH.Children[this.CurrentBannerIndex]).FilePath);
                      break;
                  }
                }
                else
                {
                  this.CurrentBannerIndex = 1;
                  this.ShowDefaultBanner();
                }
                ((UserControl_ImageVideoH) this.WrapPanelBannerH.Children[this.CurrentBannerIndex]).rdbFrame.IsChecked = new bool?(false);
                ((UserControl_ImageVideoH) this.WrapPanelBannerH.Children[this.CurrentBannerIndex]).rdbFrame.IsChecked = new bool?(true);
                break;
              default:
                if (this.CurrentBannerIndex > 0 && this.CurrentBannerIndex < this.WrapPanelBannerV.Children.Count)
                {
                  switch (this.CurrentBannerIndex)
                  {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                      this.ShowDefaultBanner();
                      break;
                    default:
                      this.ShowUserBanner("V", this.CurrentBannerIndex, ((UserControl_ImageVideoV) this.WrapPanelBannerV.Children[this.CurrentBannerIndex]).FileFormat, ((UserControl_ImageVideoV) this.WrapPanelBannerV.Children[this.CurrentBannerIndex]).FilePath);
                      break;
                  }
                }
                else
                {
                  this.CurrentBannerIndex = 1;
                  this.ShowDefaultBanner();
                }
                ((UserControl_ImageVideoV) this.WrapPanelBannerV.Children[this.CurrentBannerIndex]).rdbFrame.IsChecked = new bool?(false);
                ((UserControl_ImageVideoV) this.WrapPanelBannerV.Children[this.CurrentBannerIndex]).rdbFrame.IsChecked = new bool?(true);
                break;
            }
            break;
          case "Clock":
            this.rdbClock.IsChecked = new bool?(true);
            this.CurrentLCDPage = MainWindow_X.LCDPage.Clock;
            this.gridHardwareMonitor.Visibility = Visibility.Collapsed;
            this.gridGifImg.Visibility = Visibility.Collapsed;
            this.gridBanner.Visibility = Visibility.Collapsed;
            this.gridClock.Visibility = Visibility.Visible;
            this.gridWeather.Visibility = Visibility.Collapsed;
            this.LCD_previewV.Source = (ImageSource) null;
            this.LCD_previewH.Source = (ImageSource) null;
            // The clock page shows the saved face in both previews. A type outside 1 to 5 leaves
            // both previews empty.
            switch (this.CurrentClockType)
            {
              case 1:
                this.rdbDefaultClockV1.IsChecked = new bool?(true);
                this.LCD_previewV.Source = this.DefaultClockV1.Source;
                this.rdbDefaultClockH1.IsChecked = new bool?(true);
                this.LCD_previewH.Source = this.DefaultClockH1.Source;
                break;
              case 2:
                this.rdbDefaultClockV2.IsChecked = new bool?(true);
                this.LCD_previewV.Source = this.DefaultClockV2.Source;
                this.rdbDefaultClockH2.IsChecked = new bool?(true);
                this.LCD_previewH.Source = this.DefaultClockH2.Source;
                break;
              case 3:
                this.rdbDefaultClockV3.IsChecked = new bool?(true);
                this.LCD_previewV.Source = this.DefaultClockV3.Source;
                this.rdbDefaultClockH3.IsChecked = new bool?(true);
                this.LCD_previewH.Source = this.DefaultClockH3.Source;
                break;
              case 4:
                this.rdbDefaultClockV4.IsChecked = new bool?(true);
                this.LCD_previewV.Source = this.DefaultClockV4.Source;
                this.rdbDefaultClockH4.IsChecked = new bool?(true);
                this.LCD_previewH.Source = this.DefaultClockH4.Source;
                break;
              case 5:
                this.rdbDefaultClockV5.IsChecked = new bool?(true);
                this.LCD_previewV.Source = this.DefaultClockV5.Source;
                this.rdbDefaultClockH5.IsChecked = new bool?(true);
                this.LCD_previewH.Source = this.DefaultClockH5.Source;
                break;
            }
            break;
          case "Weather":
            this.rdbWeather.IsChecked = new bool?(true);
            this.CurrentLCDPage = MainWindow_X.LCDPage.Weather;
            this.gridHardwareMonitor.Visibility = Visibility.Collapsed;
            this.gridGifImg.Visibility = Visibility.Collapsed;
            this.gridBanner.Visibility = Visibility.Collapsed;
            this.gridClock.Visibility = Visibility.Collapsed;
            this.gridWeather.Visibility = Visibility.Visible;
            this.LCD_previewV.Source = (ImageSource) null;
            this.LCD_previewH.Source = (ImageSource) null;
            // With weather on, both GIF players are stopped and their canvases cleared,
            // DataCenter.bSseries is cleared, and a new player for the current orientation plays
            // the live-weather GIF. The break leaves the Weather case, so the weather-off steps
            // below are skipped.
            isChecked = this.ckbWeather.IsChecked;
            if (isChecked.GetValueOrDefault())
            {
              this.LCD_Weather_Location.Text = "";
              this.bUpdateWeather = true;
              this._CGIFParseV.Stop();
              this.Canvas_CGIFParseV.Children.Clear();
              this.Canvas_CGIFParseV.Background = (Brush) System.Windows.Media.Brushes.Transparent;
              this._CGIFParseH.Stop();
              this.Canvas_CGIFParseH.Children.Clear();
              this.Canvas_CGIFParseH.Background = (Brush) System.Windows.Media.Brushes.Transparent;
              DataCenter.bSseries = false;
              switch (this.Panel_DirectionSetting.CurrentDirection)
              {
                case 1:
                case 3:
                  this._CGIFParseH = new CGIFParse();
                  this._CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Weather/coreliquid_s_liveweather_h_01.gif", this.Canvas_CGIFParseH, false, true, 10);
                  this._CGIFParseH.Start();
                  this.LCD_Weather_imgLocation.Visibility = Visibility.Visible;
                  this.gridWeatherOn.Visibility = Visibility.Visible;
                  this.gridWeatherOff.Visibility = Visibility.Collapsed;
                  break;
                default:
                  this._CGIFParseV = new CGIFParse();
                  this._CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Weather/coreliquid_s_liveweather_v_01.gif", this.Canvas_CGIFParseV, false, true, 10);
                  this._CGIFParseV.Start();
                  this.LCD_Weather_imgLocation.Visibility = Visibility.Visible;
                  this.gridWeatherOn.Visibility = Visibility.Visible;
                  this.gridWeatherOff.Visibility = Visibility.Collapsed;
                  break;
              }
              break;
            }
            // Weather off: stops the polling updates, clears both players and shows the disabled
            // picture, but only in the preview for the current orientation.
            this.bUpdateWeather = false;
            this._CGIFParseV.Stop();
            this.Canvas_CGIFParseV.Children.Clear();
            this.Canvas_CGIFParseV.Background = (Brush) System.Windows.Media.Brushes.Transparent;
            this._CGIFParseH.Stop();
            this.Canvas_CGIFParseH.Children.Clear();
            this.Canvas_CGIFParseH.Background = (Brush) System.Windows.Media.Brushes.Transparent;
            switch (this.Panel_DirectionSetting.CurrentDirection)
            {
              case 1:
              case 3:
                this.LCD_previewH.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/Weather/coreliquid_s_liveweather_disable_h.png"));
                break;
              default:
                this.LCD_previewV.Source = (ImageSource) new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/Weather/coreliquid_s_liveweather_disable_v.png"));
                break;
            }
            this.LCD_Weather_Location.Text = "";
            this.LCD_Weather_imgLocation.Visibility = Visibility.Collapsed;
            this.gridWeatherOn.Visibility = Visibility.Collapsed;
            this.gridWeatherOff.Visibility = Visibility.Visible;
            break;
          default:
            // Each design index sets its V and H radio buttons false and then true, forcing a
            // change that raises Checked even when they were already checked. Indexes outside 1 to
            // 4 select nothing.
            switch (this.CurrentHWDesignIndex)
            {
              case 1:
                this.rdbDefaultHardwareMonitorV1.IsChecked = new bool?(false);
                this.rdbDefaultHardwareMonitorV1.IsChecked = new bool?(true);
                this.rdbDefaultHardwareMonitorH1.IsChecked = new bool?(false);
                this.rdbDefaultHardwareMonitorH1.IsChecked = new bool?(true);
                break;
              case 2:
                this.rdbDefaultHardwareMonitorV2.IsChecked = new bool?(false);
                this.rdbDefaultHardwareMonitorV2.IsChecked = new bool?(true);
                this.rdbDefaultHardwareMonitorH2.IsChecked = new bool?(false);
                this.rdbDefaultHardwareMonitorH2.IsChecked = new bool?(true);
                break;
              case 3:
                this.rdbDefaultHardwareMonitorV3.IsChecked = new bool?(false);
                this.rdbDefaultHardwareMonitorV3.IsChecked = new bool?(true);
                this.rdbDefaultHardwareMonitorH3.IsChecked = new bool?(false);
                this.rdbDefaultHardwareMonitorH3.IsChecked = new bool?(true);
                break;
              case 4:
                this.rdbDefaultHardwareMonitorV4.IsChecked = new bool?(false);
                this.rdbDefaultHardwareMonitorV4.IsChecked = new bool?(true);
                this.rdbDefaultHardwareMonitorH4.IsChecked = new bool?(false);
                this.rdbDefaultHardwareMonitorH4.IsChecked = new bool?(true);
                // Design 4 also paints both frame rectangles with the restored frame colour, but
                // only when that fixed background file exists in the HWMonitor folder.
                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\background\\M0-S0-V-R0.png"))
                {
                  this.HardwareMonitor_RectV.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte) this.CurrentHWFrameColorR, (byte) this.CurrentHWFrameColorG, (byte) this.CurrentHWFrameColorB));
                  this.HardwareMonitor_RectH.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte) this.CurrentHWFrameColorR, (byte) this.CurrentHWFrameColorG, (byte) this.CurrentHWFrameColorB));
                  break;
                }
                break;
            }
            break;
        }
      }
      catch
      {
      }
    }
    // Animates from 0 to 3600 degrees over 20 s, which is ten turns at one turn per 2 s, repeated
    // forever.
    DoubleAnimation doubleAnimation = new DoubleAnimation(0.0, 3600.0, new Duration(TimeSpan.FromSeconds(20.0)));
    // A new RotateTransform is assigned first so that the path RenderTransform.Angle on
    // LCD_Loading has an Angle property to animate.
    RotateTransform rotateTransform = new RotateTransform();
    this.LCD_Loading.RenderTransform = (Transform) rotateTransform;
    Storyboard.SetTarget((DependencyObject) doubleAnimation, (DependencyObject) this.LCD_Loading);
    Storyboard.SetTargetProperty((DependencyObject) doubleAnimation, new PropertyPath("RenderTransform.Angle"));
    doubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
    // The storyboard is assembled here but is not started in this constructor.
    this.story.Children.Add((Timeline) doubleAnimation);
    // Set last, after every restore step has run, so it marks the end of construction.
    this.bInitial = true;
  }
}
