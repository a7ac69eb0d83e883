/*
 * Holds the load and close handling of the keyboard control, along with its per-instance state.
 * Loading shows the main window's loading image and runs Usercontrolload on a background thread,
 * replacing any earlier load thread. Closing depends on the shared HookHandle.Keyboard_bSaved
 * flag. When it is false, a prompt is shown and the control stays open. Otherwise the main
 * window's canvas is cleared and its device type reset.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace UC_Gaming_Gear
{
  public partial class UC_Keyboard_Strike : UserControl
  {
    private List<UC_Keyboard_Strike.ComboData> ListData = new List<UC_Keyboard_Strike.ComboData>();
    private int GK41_Type = 2;
    /// <summary>
    /// This array and the next two each hold 29 slots and are created with the same contents.
    /// </summary>
    private string[] List_MacroName_1 = new string[29]
    {
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      ""
    };
    private string[] List_MacroName_2 = new string[29]
    {
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      ""
    };
    private string[] List_MacroName_3 = new string[29]
    {
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      "",
      ""
    };
    private string devicename = string.Empty;
    private int _lastBatteryValue = -1;
    /// <summary>
    /// Fires every 3000 ms (3 seconds) once enabled, and its Elapsed handler runs on a thread-pool
    /// thread rather than the UI thread.
    /// </summary>
    private System.Timers.Timer timer = new System.Timers.Timer(3000.0);
    /// <summary>
    /// Starts at 255, the largest byte value.
    /// </summary>
    private int selectedKeyIndex = (int) byte.MaxValue;
    private bool Ischeckboxshow = true;
    private List<Thread> _ListThread = new List<Thread>();
    /// <summary>
    /// All six temp fields start at -1, which is below any valid list index.
    /// </summary>
    private int ComboBox_M1_Macros_Temp = -1;
    private int ComboBox_M2_Macros_Temp = -1;
    private int ComboBox_M3_Macros_Temp = -1;
    private int ComboBox_M1_Setting_Temp = -1;
    private int ComboBox_M2_Setting_Temp = -1;
    private int ComboBox_M3_Setting_Temp = -1;
    public string M1_AppPath = "";
    public string M2_AppPath = "";
    public string M3_AppPath = "";
    public string M1_AppPath_Temp = "";
    public string M2_AppPath_Temp = "";
    public string M3_AppPath_Temp = "";

    public UC_Keyboard_Strike()
    {
      this.InitializeComponent();
      // The floating OSD window is created once per control instance, after InitializeComponent
      // has built the XAML tree.
      this._osd = new FloatingOSDWindow();
    }

    private void Button_Close_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        // While the shared Keyboard_bSaved flag is false, closing is refused and the main window's
        // pop-up shows the StringCheckApply resource text.
        if (!HookHandle.Keyboard_bSaved)
        {
          DataCenter._MainWindow._content.Text = this.TryFindResource((object) "StringCheckApply") as string;
          DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }
        else
        {
          // Clearing Canvas_Main removes the hosted content from the main window before the pop-up
          // grid is hidden.
          DataCenter._MainWindow.Canvas_Main.Children.Clear();
          DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
          DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }
      }
      catch (Exception ex)
      {
        DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : Button_Close_Click\n\tInnerException : " + ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
      }
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
      DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
      // Only one load thread is tracked, so a live earlier thread is aborted and a new one runs
      // Usercontrolload from the start.
      if (this.Thread_Strike_load == null)
      {
        this.Thread_Strike_load = new Thread(new ThreadStart(this.Usercontrolload));
        this.Thread_Strike_load.Start();
      }
      else
      {
        if (this.Thread_Strike_load.IsAlive)
          this.Thread_Strike_load.Abort();
        this.Thread_Strike_load = new Thread(new ThreadStart(this.Usercontrolload));
        this.Thread_Strike_load.Start();
      }
    }
  }
}
