/*
 * Shows the current power draw, the average draw and the accumulated energy, charts recorded
 * energy per day (31 days), per week (12 weeks) or per month (12 months), and switches the
 * power-saving plan. Loading applies a per-platform layout on the dispatcher, builds the three
 * chart views and the axis labels, and starts a thread that posts UpdatePower about once a second.
 * A mode radio button or a search picks a start date. Button_Search_Click or InitMonth,
 * InitQuarter and InitYear set dt1 and dt2, Left_Right_Button limits the arrows, and RefreshData
 * buckets records from cJon_Profile into the visible view. CalculBallPoint derives hover boxes
 * that the mouse handlers test.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;

//----------------------------------------------------------------------------
namespace UC_Power_Meter
{
    /// <summary>
    /// Interaction logic for UC_Power_Meter_Main.xaml
    /// </summary>
    public partial class UC_Power_Meter_Main : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Axis labels under the chart. They are created once in UserControl_Loaded and added to
        /// Canvas_Main. Month mode uses all 31; quarter and year modes use only the first 12.
        /// Show_Boll_Tip reads their text back for quarter and year tips.
        /// </summary>
        public TextBlock[] TextBlocks_Record = new TextBlock[31];
        /// <summary>
        /// Chart mode: 0 for days, 1 for weeks, anything else for months. The radio handlers set
        /// it, and CalculBallPoint, the hover handler and Show_Boll_Tip all branch on it, so it
        /// must be set before any refresh.
        /// </summary>
        private int iRecord_Mode;
        /// <summary>
        /// Energy sum per day column, filled by RefreshData and drawn by the month view. The
        /// tooltip shows each value divided by 1000.
        /// </summary>
        private double[] dMonthPower = new double[31];
        /// <summary>
        /// Set during each mouse move to whether any hit box contains the pointer. It decides
        /// whether the tip is hidden afterwards.
        /// </summary>
        private bool GetBool = false;
        /// <summary>
        /// Hit boxes per day column, each stored as [left, top, right, bottom] in the month view's
        /// coordinates and filled by CalculBallPoint.
        /// </summary>
        private double[][] CurBorderPoint_Month = new double[31][];
        /// <summary>
        /// Hit boxes for the 12 week columns, in the same layout as the day boxes.
        /// </summary>
        private double[][] CurBorderPoint_Quarter = new double[12][];
        /// <summary>
        /// Hit boxes for the 12 month columns, in the same layout as the day boxes.
        /// </summary>
        private double[][] CurBorderPoint_Year = new double[12][];
        /// <summary>
        /// Date of each day column, dt1 plus the column index, set by RefreshData.
        /// </summary>
        private DateTime[] datetime_MonthPower = new DateTime[31];
        /// <summary>
        /// Start date of each week column: dt1 for the first, then the 1st of a month or a Sunday.
        /// RefreshData derives each column's end from it.
        /// </summary>
        private DateTime[] datetime_QuarterPower = new DateTime[12];
        /// <summary>
        /// First day of each month column, dt1 plus the column index in months.
        /// </summary>
        private DateTime[] datetime_YearPower = new DateTime[12];
        /// <summary>
        /// Energy sum per week column, filled by RefreshData.
        /// </summary>
        private double[] dQuarterPower = new double[12];
        /// <summary>
        /// Energy sum per month column, filled by RefreshData.
        /// </summary>
        private double[] dYearPower = new double[12];
        /// <summary>
        /// Last pointer position, taken relative to the view of the active mode so it can be
        /// compared with the stored hit boxes.
        /// </summary>
        private Point CurPoint = new Point();
        /// <summary>
        /// Index of the ball whose tip is shown, -1 before the first hover. Show_Boll_Tip compares
        /// against it to skip rebuilding the tip when the pointer stays on the same ball.
        /// </summary>
        private int BollTipIndex = -1;
        /// <summary>
        /// Record start date. It is read from the registry as ticks in MainEntry and btn_Yes, and
        /// bounds the combo lists, the arrow buttons and the default windows. The code handles
        /// first_time lying either before or after the current time, swapping the roles of the two
        /// dates.
        /// </summary>
        public DateTime first_time;
        /// <summary>
        /// One-shot timer: each Start leads to a single Timer_Tick that invalidates the visible
        /// chart and stops the timer again.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Holds the recorded power data. RecordRead reloads it, and UpdatePower and RefreshData
        /// read Array_StructData_Power from it.
        /// </summary>
        internal CJon_Profile cJon_Profile = new CJon_Profile();
        /// <summary>
        /// Earliest allowed start of a week window. The day handler sets it while building the week
        /// list, and rb_Quarter_Checked sets it for its default. Button_Search_Click and
        /// InitQuarter move dt1 up to it when the computed week start is earlier.
        /// </summary>
        private DateTime quarter_first_time;
        /// <summary>
        /// Start of the displayed window. RefreshData builds its columns from it and the month
        /// tooltip adds the column index to it. The arrow buttons shift it, and the radio handlers
        /// reuse it to reopen at the same start.
        /// </summary>
        private DateTime dt1 = new DateTime();
        /// <summary>
        /// End of the displayed window, shown in run_date. In week mode RefreshData also uses it to
        /// stop the following-month columns from starting after the window ends.
        /// </summary>
        private DateTime dt2 = new DateTime();
        /// <summary>
        /// Result of the last RecordRead that did not throw. The arrow buttons re-bucket data only
        /// while it is true.
        /// </summary>
        private bool breadRecord = false;
        /// <summary>
        /// Fixed en-US culture so month abbreviations and the From date come out in English
        /// whatever the system culture is.
        /// </summary>
        private System.Globalization.CultureInfo enCulture = new System.Globalization.CultureInfo("en-US");

        /// <summary>
        /// Background loop that posts UpdatePower to the dispatcher. It is started on load and
        /// aborted on unload.
        /// </summary>
        public Thread ThreadUpdateUI;
        private string SearchDay_Month = "";
        private string SearchDay_Quarter = "";
        private string SearchDay_Year = "";
        /// <summary>
        /// Set when the Power Saving button shows the confirmation instead of the page, so btn_Yes2
        /// knows to open the page after the user agrees.
        /// </summary>
        private bool bPowerSaving = false;
        /// <summary>
        /// Guard raised while code sets cb_PowerSaving itself. cb_PowerSaving_Checked ignores
        /// changes made under it, so no plan command is echoed back to the service.
        /// </summary>
        private bool bCheckPowerSaving = false;

        //----------------------------------------------------------------------------
        public UC_Power_Meter_Main()
        {
            
            // The watcher callback writes to cb_PowerSaving, so the XAML elements have to exist
            // before the watcher starts.
            InitializeComponent();

            // Notify the Power Saving mode has changed.
            C_WatcherHandler.StartWatcher(EnableEventWatcher);
        }

        //----------------------------------------------------------------------------
        /// <summary>
        /// Initial power meter records.
        /// </summary>
        public void MainEntry()
        {
            // The record start is stored as DateTime ticks. A zero, negative or missing value
            // means nothing has been recorded, and the current time is used so the date lists
            // start today.
            long value = C_Registry.GetKeyLongValue("Component\\Power Meter", "Record date");
            if (value > 0)
                first_time = new DateTime(value);
            else
                first_time = DateTime.Now;

            // Any positive registry value sets the shared mobile flag; zero or a missing value
            // clears it.
            DataCenter.bMobile = C_Registry.GetKeyIntValue("Component\\Power Meter", "Mobile") > 0;

            // Asks the service whether a new power profile exists. Only the first reply byte is
            // read, and a null or empty reply leaves bHaveNewProfile as it was.
            // btn_PowerSaving_Click and CheckPowerSavingMode branch on this flag.
            byte[] cmddata = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetPowerPlan_CheckProfile);

            if (cmddata != null && cmddata.Length > 0)
                DataCenter.bHaveNewProfile = cmddata[0] > 0;
        }

        //----------------------------------------------------------------------------
        public bool ReadRecord()
        {
            // A read that throws is logged and swallowed. breadRecord then keeps the result of the
            // previous read instead of turning false, so callers may keep using the previously
            // loaded records.
            try
            {
                breadRecord = cJon_Profile.RecordRead();
            }
            catch (Exception ex)
            {
                DataCenter.Print("ReadRecord : " + ex.Message);
            }

            return breadRecord;
        }

        //----------------------------------------------------------------------------
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Caps the wait below at 30 polls of about one second each, so a session-change flag
            // that never clears delays the page by about 30 seconds at most.
            int iBreakCounts = 30;
            // Shows some MainUI state while the wait runs. The dispatcher work below hides it
            // again as its first step.
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
            // The wait runs on a worker thread so the UI thread stays free. All control access
            // afterwards is posted back through the dispatcher.
            Thread thread = new Thread(() =>
            {
                // Waiting for the event of WTSSESSION_CHANGE.
                while (DataCenter.PlatformInfo.IsWTSSESSION_CHANGE && iBreakCounts > 0)
                {
                    DataCenter.Print("Waiting for WTSSESSION_CHANGE.");
                    // SpinUntil with a predicate that never succeeds returns only at its 1000 ms
                    // timeout, so this is a one-second pause per pass.
                    SpinWait.SpinUntil(() => false, 1000);
                    iBreakCounts--;
                }

                // BeginInvoke queues the setup on the UI thread without waiting. An exception
                // inside is only logged, so a failure partway leaves the later setup steps undone.
                Application.Current.Dispatcher.BeginInvoke((Action)delegate
                {
                    try
                    {
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);

                        // Each platform case sets the banner, the power-saving image and the
                        // RalleRix size and position, and places MainTitle 10 to the right of
                        // RalleRix. For example, the first case gives 90 + 50 + 10 = 150 and the
                        // KATANA17 case gives 90 + 200 + 10 = 300. Unknown platforms fall to
                        // default, which hides RalleRix.
                        switch (DataCenter.PlatformInfo.UI_Platform)
                        {
                            case PLATFORM_WINDOWS_IDS.WIN11_UI_STALKER2_PLATFORM_ID:
                            case PLATFORM_WINDOWS_IDS.WIN_UI_STALKER2_PLATFORM_ID:
                                Img_banner_stalker.Visibility = System.Windows.Visibility.Collapsed;
                                Img_powersaving.Visibility = System.Windows.Visibility.Visible;
                                RalleRix.Visibility = System.Windows.Visibility.Visible;
                                RalleRix.Width = 50;
                                RalleRix.Height = 50;
                                RalleRix.Margin = new System.Windows.Thickness(90, 115, 0, 0);
                                MainTitle.Margin = new System.Windows.Thickness(150, 105, 0, 0);
                                break;

                            case PLATFORM_WINDOWS_IDS.WIN_UI_BUBU_PLATFORM_ID:
                                Img_banner_stalker.Visibility = System.Windows.Visibility.Collapsed;
                                Img_powersaving.Visibility = System.Windows.Visibility.Visible;
                                RalleRix.Visibility = System.Windows.Visibility.Visible;
                                RalleRix.Width = 145;
                                RalleRix.Height = 145;
                                RalleRix.Margin = new System.Windows.Thickness(90, 55, 0, 0);
                                MainTitle.Margin = new System.Windows.Thickness(245, 105, 0, 0);
                                break;

                            case PLATFORM_WINDOWS_IDS.WIN_UI_KATANA17_PLATFORM_ID:
                                Img_banner_stalker.Visibility = System.Windows.Visibility.Collapsed;
                                Img_powersaving.Visibility = System.Windows.Visibility.Visible;
                                RalleRix.Visibility = System.Windows.Visibility.Visible;
                                RalleRix.Width = 200;
                                RalleRix.Height = 180;
                                RalleRix.Margin = new System.Windows.Thickness(90, 40, 0, 0);
                                MainTitle.Margin = new System.Windows.Thickness(300, 105, 0, 0);
                                break;
                            case PLATFORM_WINDOWS_IDS.WIN_UI_MSIX_PLATFORM_ID:
                                // This platform shows the banner in place of the power-saving
                                // image and RalleRix, and leaves the title at the default left
                                // margin of 90.
                                Img_banner_stalker.Visibility = System.Windows.Visibility.Visible;
                                Img_powersaving.Visibility = System.Windows.Visibility.Collapsed;
                                RalleRix.Visibility = System.Windows.Visibility.Collapsed;
                                MainTitle.Margin = new System.Windows.Thickness(90, 105, 0, 0);
                                break;
                            default:
                                Img_banner_stalker.Visibility = System.Windows.Visibility.Collapsed;
                                Img_powersaving.Visibility = System.Windows.Visibility.Visible;
                                RalleRix.Visibility = System.Windows.Visibility.Collapsed;
                                MainTitle.Margin = new System.Windows.Thickness(90, 105, 0, 0);
                                break;
                        }

                        byte[] cmddata;

                        // bSearch stays false until the first search finishes in
                        // Button_Search_Click. So the views, labels and year list are built only
                        // on the first load, and a later load reuses the views kept in DataCenter.
                        if (!DataCenter.bSearch)
                        {
                            for (int i = 0; i < 31; i++)
                            {
                                // The labels are still null on the very first pass, hence the
                                // check. On later passes this clears text left from an earlier
                                // window.
                                if (TextBlocks_Record[i] != null)
                                {
                                    TextBlocks_Record[i].Visibility = Visibility.Collapsed;
                                    TextBlocks_Record[i].Text = string.Empty;
                                }
                            }

                            // The three chart views are stored in DataCenter for use elsewhere and
                            // all start collapsed; the radio handlers make one of them visible.
                            DataCenter._View_Record_Month = new View_Record_Month();
                            DataCenter._View_Record_Quarter = new View_Record_Quarter();
                            DataCenter._View_Record_Year = new View_Record_Year();

                            DataCenter._View_Record_Month.HorizontalAlignment = HorizontalAlignment.Left;
                            DataCenter._View_Record_Month.VerticalAlignment = VerticalAlignment.Top;
                            // Clipping keeps balls drawn outside the view's bounds from spilling
                            // over the rest of the page.
                            DataCenter._View_Record_Month.ClipToBounds = true;
                            DataCenter._View_Record_Month.Visibility = Visibility.Collapsed;
                            DataCenter._View_Record_Quarter.HorizontalAlignment = HorizontalAlignment.Left;
                            DataCenter._View_Record_Quarter.VerticalAlignment = VerticalAlignment.Top;
                            DataCenter._View_Record_Quarter.ClipToBounds = true;
                            DataCenter._View_Record_Quarter.Visibility = Visibility.Collapsed;
                            DataCenter._View_Record_Year.HorizontalAlignment = HorizontalAlignment.Left;
                            DataCenter._View_Record_Year.VerticalAlignment = VerticalAlignment.Top;
                            DataCenter._View_Record_Year.ClipToBounds = true;
                            DataCenter._View_Record_Year.Visibility = Visibility.Collapsed;

                            // All three views share the same hover handlers. Which hit boxes are
                            // tested depends on iRecord_Mode, not on the sender.
                            DataCenter._View_Record_Month.PreviewMouseMove += _View_Record_PreviewMouseMove;
                            DataCenter._View_Record_Month.MouseLeave += _View_Record_MouseLeave;
                            DataCenter._View_Record_Quarter.PreviewMouseMove += _View_Record_PreviewMouseMove;
                            DataCenter._View_Record_Quarter.MouseLeave += _View_Record_MouseLeave;
                            DataCenter._View_Record_Year.PreviewMouseMove += _View_Record_PreviewMouseMove;
                            DataCenter._View_Record_Year.MouseLeave += _View_Record_MouseLeave;

                            // The views go into Canvas_Record while the labels go into
                            // Canvas_Main, so the label margins set in RefreshData are in
                            // Canvas_Main coordinates.
                            Canvas_Record.Children.Add(DataCenter._View_Record_Month);
                            Canvas_Record.Children.Add(DataCenter._View_Record_Quarter);
                            Canvas_Record.Children.Add(DataCenter._View_Record_Year);
                            // Creates all 31 labels once, collapsed. The top margin of 1466 is the
                            // same top RefreshData uses when it later sets each label's left
                            // margin per column.
                            for (int i = 0; i < 31; i++)
                            {
                                TextBlocks_Record[i] = new TextBlock();
                                // A resource reference rather than a fixed style, so the labels
                                // follow the style if the resource is replaced; the reload branch
                                // below reapplies it.
                                TextBlocks_Record[i].SetResourceReference(StyleProperty, "Style_Power_Meter_TextBlock_Kwh");
                                TextBlocks_Record[i].Margin = new System.Windows.Thickness(0d, 1466d, 0d, 0d);
                                TextBlocks_Record[i].TextAlignment = TextAlignment.Center;
                                TextBlocks_Record[i].HorizontalAlignment = HorizontalAlignment.Center;
                                TextBlocks_Record[i].VerticalAlignment = VerticalAlignment.Top;
                                TextBlocks_Record[i].Visibility = Visibility.Collapsed;
                                Canvas_Main.Children.Add(TextBlocks_Record[i]);
                            }
                            // Convert the application length to "yyyy/MM/dd".
                            tb_Calculator_From.Text = Convert.ToString(TryFindResource("T_PM_Calculator_From")) + " " + first_time.ToString("yyyy/MM/dd", enCulture);

                            // Selection handlers are detached while the lists are cleared and
                            // refilled, so the changes do not run the month and day cascade on a
                            // half-built list.
                            combo_year.SelectionChanged -= ComboBox_SelectionChanged_Year;
                            combo_month.SelectionChanged -= ComboBox_SelectionChanged_Month;
                            combo_day.SelectionChanged -= ComboBox_SelectionChanged_Day;
                            combo_year.Items.Clear();
                            combo_month.Items.Clear();
                            combo_day.Items.Clear();
                            // The year list spans from the earlier to the later of first_time and
                            // now, both included. For example, first_time in 2022 and now in 2024
                            // gives 2022, 2023 and 2024; when both fall in the same year, only
                            // that year is added.
                            if (DateTime.Now > first_time)
                            {
                                #region DateTime Now > Convert.ToDateTime(dateTime_TimerScheduler)
                                if (DateTime.Now.Year > first_time.Year)
                                {
                                    for (int iy = first_time.Year; iy <= DateTime.Now.Year; iy++)
                                    {
                                        combo_year.Items.Add(iy);
                                    }
                                }
                                else
                                {
                                    combo_year.Items.Add(first_time.Year);
                                }
                                #endregion
                            }
                            else
                            {
                                #region DateTime Now < Convert.ToDateTime(dateTime_TimerScheduler)
                                // Mirrored case with first_time in the future: the list runs from
                                // now's year up to first_time's year.
                                if (first_time.Year > DateTime.Now.Year)
                                {
                                    for (int iy = DateTime.Now.Year; iy <= first_time.Year; iy++)
                                    {
                                        combo_year.Items.Add(iy);
                                    }
                                }
                                else
                                {
                                    combo_year.Items.Add(DateTime.Now.Year);
                                }
                                #endregion
                            }

                            // The handlers are reattached only after the list is complete, so the
                            // first user pick runs the normal cascade.
                            combo_year.SelectionChanged += ComboBox_SelectionChanged_Year;
                            combo_month.SelectionChanged += ComboBox_SelectionChanged_Month;
                            combo_day.SelectionChanged += ComboBox_SelectionChanged_Day;

                            // Month and day stay disabled until a year is picked. The year handler
                            // enables month and the month handler enables day.
                            combo_month.IsEnabled = false;
                            combo_day.IsEnabled = false;
                        }
                        else
                        {
                            // On a reload after a search, the labels already exist. Reapplying the
                            // style refreshes them, and the one-shot timer redraws the visible
                            // chart once.
                            for (int i = 0; i < 31; i++)
                            {
                                TextBlocks_Record[i].SetResourceReference(StyleProperty, "Style_Power_Meter_TextBlock_Kwh");
                            }
                            timer.Interval = TimeSpan.FromMilliseconds(1);
                            timer.Tick += new EventHandler(Timer_Tick);
                            timer.Start();
                        }

                        // Detaching Checked while the box is set from the current plan keeps this
                        // sync from sending a plan command back to the service.
                        cb_PowerSaving.Checked -= cb_PowerSaving_Checked;
                        cmddata = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetPowerPlan);

                        // The box is checked only when the first reply byte equals 4; any other
                        // value or an empty reply leaves it unchecked.
                        if (cmddata != null && cmddata.Length > 0)
                            cb_PowerSaving.IsChecked = (cmddata[0] == 4);
                        else
                            cb_PowerSaving.IsChecked = false;

                        cb_PowerSaving.Checked += new RoutedEventHandler(cb_PowerSaving_Checked);

                        // IsRunning has to be true before the thread starts, because
                        // Timer_UpdateUI leaves its loop as soon as the flag reads false.
                        // UserControl_Unloaded clears it.
                        DataCenter.IsRunning = true;
                        ThreadUpdateUI = new Thread(Timer_UpdateUI);
                        ThreadUpdateUI.Start();

                        // Fills the current, average and total readouts at once instead of waiting
                        // for the first pass of the update thread.
                        UpdatePower();
                        // Checking the month radio raises rb_Month_Checked, which picks the
                        // default 31-day window and draws it. If the radio is already checked, WPF
                        // raises no Checked event and nothing is redrawn here.
                        rb_Month.IsChecked = true;
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Print("Main UI Loaded : " + ex.Message);
                    }
                });

            });
            thread.Start();

        }

        //----------------------------------------------------------------------------
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing the flag ends Timer_UpdateUI's loop. The thread is then aborted if it has
            // not stopped, and the reference is dropped so the next load creates a new one.
            DataCenter.IsRunning = false;
            if (ThreadUpdateUI != null && ThreadUpdateUI.ThreadState != System.Threading.ThreadState.Stopped)
            {
                ThreadUpdateUI.Abort();
                ThreadUpdateUI = null;
            }
        }

        //----------------------------------------------------------------------------
        private void CalculBallPoint()
        {
            // Builds a 20 by 20 hit box [left, top, right, bottom] around each ball centre of the
            // active mode. X centres step by 54.125 for 31 days or by 133.23076923076923 for 12
            // columns. Y rises from the 600 baseline by the value times 0.11, with an extra 0.1
            // for weeks and 0.01 for months, matching the tenfold axis labels the radio handlers
            // set.
            if (iRecord_Mode == 0)
            {
                for (int i = 0; i < DataCenter.iMonthCount; i++)
                {
                    CurBorderPoint_Month[i] = new double[4];
                    // Worked example: day index 2 with 2000 in dMonthPower has its centre at x 3 *
                    // 54.125 = 162.375 and y 600 - 220 = 380. So its box spans 152.375 to 172.375
                    // across and 370 to 390 down.
                    CurBorderPoint_Month[i][0] = (i + 1) * 54.125 - 10;
                    CurBorderPoint_Month[i][1] = 600 - dMonthPower[i] * 0.11 - 10;
                    // Right and bottom are left and top plus 20, so the hover test is a strict
                    // inside check on a square centred on the ball.
                    CurBorderPoint_Month[i][2] = CurBorderPoint_Month[i][0] + 20;
                    CurBorderPoint_Month[i][3] = CurBorderPoint_Month[i][1] + 20;
                }
            }
            else if (iRecord_Mode == 1)
            {
                for (int i = 0; i < DataCenter.iQuarterCount; i++)
                {
                    CurBorderPoint_Quarter[i] = new double[4];
                    CurBorderPoint_Quarter[i][0] = (i + 1) * 133.23076923076923 - 10;
                    // Week values are scaled by a further 0.1, so 20000 here lands at the same
                    // height as 2000 does in month mode.
                    CurBorderPoint_Quarter[i][1] = 600 - dQuarterPower[i] * 0.11 * 0.1 - 10;
                    CurBorderPoint_Quarter[i][2] = CurBorderPoint_Quarter[i][0] + 20;
                    CurBorderPoint_Quarter[i][3] = CurBorderPoint_Quarter[i][1] + 20;
                }
            }
            else
            {
                for (int i = 0; i < DataCenter.iYearCount; i++)
                {
                    CurBorderPoint_Year[i] = new double[4];
                    CurBorderPoint_Year[i][0] = (i + 1) * 133.23076923076923 - 10;
                    // Month-column values are scaled by 0.01. For example, 20000 gives 20000 *
                    // 0.0011 = 22, so the box top is 600 - 22 - 10 = 568.
                    CurBorderPoint_Year[i][1] = 600 - dYearPower[i] * 0.11 * 0.01 - 10;
                    CurBorderPoint_Year[i][2] = CurBorderPoint_Year[i][0] + 20;
                    CurBorderPoint_Year[i][3] = CurBorderPoint_Year[i][1] + 20;
                }
            }
        }

        //----------------------------------------------------------------------------
        private void _View_Record_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (iRecord_Mode == 0)
            {
                // The position is taken relative to the month view, the same coordinates
                // CalculBallPoint used, so no offset is needed for the comparison.
                CurPoint = e.GetPosition(DataCenter._View_Record_Month);
                GetBool = false;
                // Bounded by the DataCenter count rather than the array length. The radio handlers
                // zero it and RefreshData sets it just before CalculBallPoint fills the boxes, so
                // only filled boxes are read.
                for (int i = 0; i < DataCenter.iMonthCount; i++)
                {
                    if (CurPoint.X > CurBorderPoint_Month[i][0] && CurPoint.X < CurBorderPoint_Month[i][2]
                        && CurPoint.Y > CurBorderPoint_Month[i][1] && CurPoint.Y < CurBorderPoint_Month[i][3])
                    {
                        // The first hit wins and the loop stops. Where two boxes overlap, the
                        // lower index is shown.
                        GetBool = true;
                        Show_Boll_Tip(i);
                        // Highlights the hovered ball in the view; the view itself decides how the
                        // colour changes.
                        DataCenter._View_Record_Month.SetMonthBallColor(i, true);
                        break;
                    }
                }
                // With no hit, the tip is hidden and SetMonthBallColor is called with false to
                // drop the highlight.
                if (!GetBool)
                {
                    Show_Boll_Tip(-1);
                    DataCenter._View_Record_Month.SetMonthBallColor(0, false);
                }
            }
            else if (iRecord_Mode == 1)
            {
                // Week mode runs the same first-hit test against the week boxes in the week view's
                // coordinates.
                CurPoint = e.GetPosition(DataCenter._View_Record_Quarter);
                GetBool = false;
                for (int i = 0; i < DataCenter.iQuarterCount; i++)
                {
                    if (CurPoint.X > CurBorderPoint_Quarter[i][0] && CurPoint.X < CurBorderPoint_Quarter[i][2]
                        && CurPoint.Y > CurBorderPoint_Quarter[i][1] && CurPoint.Y < CurBorderPoint_Quarter[i][3])
                    {
                        GetBool = true;
                        Show_Boll_Tip(i);
                        DataCenter._View_Record_Quarter.SetQuarterBallColor(i, true);
                        break;
                    }
                }
                if (!GetBool)
                {
                    Show_Boll_Tip(-1);
                    DataCenter._View_Record_Quarter.SetQuarterBallColor(0, false);
                }
            }
            else
            {
                // Month-column mode runs the same first-hit test against the year view's boxes.
                CurPoint = e.GetPosition(DataCenter._View_Record_Year);
                GetBool = false;
                for (int i = 0; i < DataCenter.iYearCount; i++)
                {
                    if (CurPoint.X > CurBorderPoint_Year[i][0] && CurPoint.X < CurBorderPoint_Year[i][2]
                        && CurPoint.Y > CurBorderPoint_Year[i][1] && CurPoint.Y < CurBorderPoint_Year[i][3])
                    {
                        GetBool = true;
                        Show_Boll_Tip(i);
                        DataCenter._View_Record_Year.SetYearBallColor(i, true);
                        break;
                    }
                }
                if (!GetBool)
                {
                    Show_Boll_Tip(-1);
                    DataCenter._View_Record_Year.SetYearBallColor(0, false);
                }
            }
        }

        //----------------------------------------------------------------------------
        private void _View_Record_MouseLeave(object sender, MouseEventArgs e)
        {
            // The tip is set to Hidden rather than Collapsed, matching the Hidden and Visible
            // checks in Show_Boll_Tip. BollTipIndex is kept, but the Visible check makes the next
            // hover rebuild the tip.
            grid_Record_Tip.Visibility = Visibility.Hidden;
        }

        //----------------------------------------------------------------------------
        private void Show_Boll_Tip(int BollIndex)
        {
            // -1 means no ball is under the pointer. The tip is hidden only if it is not already
            // Hidden, which avoids a property write on every mouse move over empty space.
            if (BollIndex == -1)
            {
                if (grid_Record_Tip.Visibility != Visibility.Hidden)
                {
                    grid_Record_Tip.Visibility = Visibility.Hidden;
                }
                return;
            }

            // Moves inside the same box keep the tip as it is, so text and position are rebuilt
            // only when the hovered index changes or the tip was hidden.
            if (grid_Record_Tip.Visibility == Visibility.Visible && BollIndex == BollTipIndex)
                return;

            BollTipIndex = BollIndex;
            // The tip is made visible before its text and margin are set; all of this happens
            // within one handler, so only the final state is rendered.
            grid_Record_Tip.Visibility = Visibility.Visible;

            double dLeft;
            double dTop;
            if (iRecord_Mode == 0)
            {

                // Day labels show only the day number, so the tip builds month/day from the window
                // start. With dt1 on 03/20, index 12 shows 04/01.
                tb_tip_time.Text = dt1.AddDays(BollIndex).ToString("MM/dd");
                // The stored sum is divided by 1000 and shown with two decimals; for example,
                // 1234.5 shows as 1.23.
                run_tip_power.Text = (dMonthPower[BollIndex] / 1000).ToString("0.00");
                // The tip sits 20 right of the ball centre (10 past the box edge), with its top 50
                // above the box bottom.
                dLeft = CurBorderPoint_Month[BollIndex][2] + 10;
                dTop = CurBorderPoint_Month[BollIndex][3] - 50;
                // Near the baseline the top is capped. A zero value gives a box bottom of 610 and
                // a top of 560, which exceeds 530 and becomes 525.
                if (dTop > 530)
                {
                    dTop = 530 - 5;
                }
                grid_Record_Tip.Margin = new System.Windows.Thickness(dLeft, dTop, 0, 0);
                return;
            }
            if (iRecord_Mode == 1)
            {
                // Week and month-column tips reuse the axis label text, such as 5/W2 or Jan,
                // because those labels already name the column.
                tb_tip_time.Text = TextBlocks_Record[BollIndex].Text;
                run_tip_power.Text = (dQuarterPower[BollIndex] / 1000).ToString("0.00");
                dLeft = CurBorderPoint_Quarter[BollIndex][2] + 10;
                dTop = CurBorderPoint_Quarter[BollIndex][3] - 50;
                if (dTop > 530)
                {
                    dTop = 530 - 5;
                }
                grid_Record_Tip.Margin = new System.Windows.Thickness(dLeft, dTop, 0, 0);
                return;
            }
            // Reached only in month-column mode, since both other modes return above.
            tb_tip_time.Text = TextBlocks_Record[BollIndex].Text;
            run_tip_power.Text = (dYearPower[BollIndex] / 1000).ToString("0.00");
            dLeft = CurBorderPoint_Year[BollIndex][2] + 10;
            dTop = CurBorderPoint_Year[BollIndex][3] - 50;
            if (dTop > 530)
            {
                dTop = 530 - 5;
            }
            grid_Record_Tip.Margin = new System.Windows.Thickness(dLeft, dTop, 0, 0);
        }

        //----------------------------------------------------------------------------
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Redraws only the chart of the checked radio, then stops the timer. Each Start
            // therefore gives a single redraw, run on the dispatcher after the current handler
            // finishes.
            if (rb_Month.IsChecked.Value)
            {
                DataCenter._View_Record_Month.InvalidateVisual();
            }
            else if (rb_Quarter.IsChecked.Value)
            {
                DataCenter._View_Record_Quarter.InvalidateVisual();
            }
            else if (rb_Year.IsChecked.Value)
            {
                DataCenter._View_Record_Year.InvalidateVisual();
            }
            timer.Stop();
        }

        //----------------------------------------------------------------------------
        public void UpdatePower()
        {
            int ipower = 0;
            // Queries component 9999 for the current engine data. A reply of at least two bytes is
            // read as UTF-8 JSON.
            byte[] cmddata = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);

            if (cmddata != null && cmddata.Length > 1)
            {
                var _data = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(cmddata));
                // If deserializing yields null, the previous DataCenter.SM_CC_Engine stays in
                // place, so the readout shows the last good sample.
                if (_data != null)
                    DataCenter.SM_CC_Engine = _data;
            }

            // The reading is shown only when OtherStatus[15] is positive; otherwise the current
            // power shows 0.
            if ((DataCenter.SM_CC_Engine != null) && (DataCenter.SM_CC_Engine.OtherStatus[15] > 0))
            {
                ipower = Convert.ToInt32(Math.Round((double)DataCenter.SM_CC_Engine.CurTotalPower));
                // OtherStatus[15] acts as an upper bound. CurTotalPower is rounded and then
                // capped, so 87.6 rounds to 88 and, with a bound of 65, shows as 65.
                ipower = (ipower > DataCenter.SM_CC_Engine.OtherStatus[15]) ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower;
                run_CurrentPower.Text = ipower.ToString();

            }
            else
            {
                run_CurrentPower.Text = "0";
            }

            // The records are read again on every call, about once a second from Timer_UpdateUI,
            // so the average and total follow new records. Because ReadRecord keeps its last
            // result when a read throws, the totals may come from the previously loaded records.
            if (ReadRecord())
            {
                long cur_sec = 0;
                long totWatt = 0;
                // Sums seconds and watt-seconds across all recorded years. The totals are 64-bit
                // so months of records stay in range.
                foreach (StructData_Power structData_Power in cJon_Profile.Array_StructData_Power)
                {
                    cur_sec += Convert.ToInt64(structData_Power._Time_Total);
                    totWatt += Convert.ToInt64(structData_Power._Wattage_Total);
                }


                // The sum is kept as double from here on, so the division below is not integer
                // division.
                double total_sec = cur_sec; // Total second;
                double total_watt = 0;
                double total_curr;

                if (totWatt > 0 && total_sec > 0)
                {
                    // The average draw is the watt-seconds divided by the seconds; for example,
                    // 360000 over 7200 s gives 50.
                    total_watt = totWatt / total_sec;
                }

                // Rounded to a whole number for display; it stays 0 when either there are no
                // seconds or no wattage.
                run_Average.Text = Convert.ToInt32(Math.Round(total_watt)).ToString();

                if (total_watt > 0)
                {
                    // The span is split into whole hours and the minutes part; leftover seconds do
                    // not count toward the total.
                    TimeSpan ts = TimeSpan.FromSeconds(total_sec);
                    total_curr = 0;
                    if (total_watt > 0)
                        total_curr = Convert.ToDouble((total_watt * Math.Floor(ts.TotalHours) / 1000) + (total_watt * ts.Minutes / 60 / 1000));

                    // Below 1 the total is shown times 1000 in Wh, so 0.125 shows as 125 Wh. From
                    // 1 upward it shows two decimals in KWh.
                    if (total_curr < 1)
                    {
                        run_Total.Text = Convert.ToInt32(Math.Round(total_curr * 1000)).ToString();
                        run_Total_uint.Text = "Wh";
                    }
                    else
                    {
                        run_Total.Text = total_curr.ToString("F2");
                        run_Total_uint.Text = "KWh";
                    }
                }
                else
                {
                    // With no average draw, the total reads 0.00 Wh.
                    total_curr = 0;
                    run_Total.Text = total_curr.ToString("F2");
                    run_Total_uint.Text = "Wh";
                }
            }
        }

        //----------------------------------------------------------------------------
        public void Timer_UpdateUI()
        {
            // Runs on ThreadUpdateUI. Each pass posts UpdatePower to the UI thread without waiting
            // and then pauses about a second, so controls are only touched on the dispatcher.
            // IsRunning is checked once per pass.
            while (DataCenter.IsRunning)
            {
                try
                {
                    Dispatcher.BeginInvoke((Action)delegate
                    {
                        UpdatePower();

                    });
                    // SpinUntil with a predicate that never succeeds is a one-second pause; the
                    // loop keeps this pace whether or not the posted update has run yet.
                    SpinWait.SpinUntil(() => false, 1000);
                }
                catch (Exception ex)
                {
                    // Errors from posting or pausing are logged and the loop keeps going. Errors
                    // inside UpdatePower surface on the UI thread, not in this catch.
                    DataCenter.Print("Timer_UpdateUI error : " + ex.Message);
                }
            }
        }

        //----------------------------------------------------------------------------
        private void Canvas_ChildContent_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        //----------------------------------------------------------------------------
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // Lets the user drag the host window by this element: DragMove is called on whichever
            // application window is active.
            Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
        }

        //----------------------------------------------------------------------------
        private void bt_search_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the search panel. Button_Search_Click and the radio handlers collapse it
            // again.
            if (grid_search.Visibility == Visibility.Collapsed)
            {
                grid_search.Visibility = Visibility.Visible;
            }
            else
            {
                grid_search.Visibility = Visibility.Collapsed;
            }
        }

        //----------------------------------------------------------------------------
        private void ComboBox_SelectionChanged_Year(object sender, SelectionChangedEventArgs e)
        {
            if (combo_year.Items != null)
            {
                // A missing selection converts to 0, which matches no year in the branches below
                // and falls to their last else.
                int year = Convert.ToInt32(combo_year.SelectedValue);
                #region Update Month
                // Month and day handlers are detached while both lists are rebuilt. The day list
                // is emptied too, because a new year invalidates any day picked before.
                combo_month.SelectionChanged -= ComboBox_SelectionChanged_Month;
                combo_day.SelectionChanged -= ComboBox_SelectionChanged_Day;
                combo_month.Items.Clear();
                combo_day.Items.Clear();
                // Months offered lie between first_time and now. For example, with first_time in
                // 2023-10 and now in 2025-03, 2023 gives 10 to 12, 2024 gives 1 to 12 and 2025
                // gives 1 to 3.
                if (DateTime.Now > first_time)
                {
                    #region C_DLL.DataCenter.dtNow > Convert.ToDateTime(dtApplicationTime)
                    if (DateTime.Now.Year > first_time.Year)
                    {
                        if (year == first_time.Year)
                        {
                            // In first_time's year the months start at first_time's month and run
                            // to December.
                            for (int im = first_time.Month; im <= 12; im++)
                            {
                                combo_month.Items.Add(im);
                            }
                        }
                        else
                        {
                            if (year > first_time.Year && year < DateTime.Now.Year)
                            {
                                for (int im = 1; im <= 12; im++)
                                {
                                    combo_month.Items.Add(im);
                                }
                            }
                            else
                            {
                                // Now's year, or an unmatched value, gets January through now's
                                // month.
                                for (int im = 1; im <= DateTime.Now.Month; im++)
                                {
                                    combo_month.Items.Add(im);
                                }
                            }
                        }
                    }
                    else
                    {
                        // When both dates share a year, only months from first_time's to now's are
                        // offered; for example, first_time in April and now in July gives 4 to 7.
                        for (int im = first_time.Month; im <= DateTime.Now.Month; im++)
                        {
                            combo_month.Items.Add(im);
                        }
                    }
                    #endregion
                }
                else
                {
                    #region C_DLL.DataCenter.dtNow < Convert.ToDateTime(dtApplicationTime)
                    // Mirrored case with first_time later than now: the same rules apply with the
                    // two dates swapped.
                    if (first_time.Year > DateTime.Now.Year)
                    {
                        if (year == DateTime.Now.Year)
                        {
                            for (int im = DateTime.Now.Month; im <= 12; im++)
                            {
                                combo_month.Items.Add(im);
                            }
                        }
                        else
                        {
                            // A year strictly between the two offers all twelve months.
                            if (year > DateTime.Now.Year && year < first_time.Year)
                            {
                                for (int im = 1; im <= 12; im++)
                                {
                                    combo_month.Items.Add(im);
                                }
                            }
                            else
                            {
                                for (int im = 1; im <= first_time.Month; im++)
                                {
                                    combo_month.Items.Add(im);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Same year in the mirrored case: months from now's month through
                        // first_time's month.
                        for (int im = DateTime.Now.Month; im <= first_time.Month; im++)
                        {
                            combo_month.Items.Add(im);
                        }
                    }
                    #endregion
                }
                // Reattached after the month list is complete, so the next month pick fills the
                // day list.
                combo_month.SelectionChanged += ComboBox_SelectionChanged_Month;
                combo_day.SelectionChanged += ComboBox_SelectionChanged_Day;
                #endregion

                // Year mode needs no day, so Search depends on a month being picked; other modes
                // depend on a day. Right after the rebuild neither list has a selection, so Search
                // is disabled until the next pick.
                if (rb_Year.IsChecked.Value)
                {
                    if ((combo_month.Items != null) && (combo_month.SelectedIndex > -1))
                    {
                        btn_Search.IsEnabled = true;
                    }
                    else
                    {
                        btn_Search.IsEnabled = false;
                    }
                }
                else
                {
                    if ((combo_day.Items != null) && (combo_day.SelectedIndex > -1))
                    {
                        btn_Search.IsEnabled = true;
                    }
                    else
                    {
                        btn_Search.IsEnabled = false;
                    }
                }
                combo_month.IsEnabled = true;
            }
        }

        //----------------------------------------------------------------------------
        private void ComboBox_SelectionChanged_Month(object sender, SelectionChangedEventArgs e)
        {
            if (combo_year.Items != null && combo_month.Items != null)
            {
                // Year mode does not use the day list. Otherwise this fills combo_day with day
                // numbers in month mode, or with week labels W1, W2 and so on in week mode, for
                // the chosen month, clipped to the span between first_time and now.
                if (rb_Year.IsChecked.Value == false)
                {
                    int year = Convert.ToInt32(combo_year.SelectedValue);
                    int month = Convert.ToInt32(combo_month.SelectedValue);
                    #region Update Day
                    // Detached so clearing and refilling the day list does not call the day
                    // handler midway.
                    combo_day.SelectionChanged -= ComboBox_SelectionChanged_Day;
                    combo_day.Items.Clear();
                    // The same year and month bounds as the year handler, refined to days: in
                    // first_time's month the list starts at first_time's day, and in now's month
                    // it ends at today.
                    if (DateTime.Now > first_time)
                    {
                        #region C_DLL.DataCenter.dtNow > Convert.ToDateTime(dtApplicationTime)
                        if (DateTime.Now.Year > first_time.Year)
                        {
                            #region year > dtNow.Year
                            if (year == first_time.Year)
                            {
                                #region year == dtApplicationTime.Year
                                if (month == first_time.Month)
                                {
                                    // Month mode lists days. Week mode lists labels from the week
                                    // holding the first allowed day to the week holding the last,
                                    // using WeekOfMonth.
                                    int iday_count = DateTime.DaysInMonth(year, month);
                                    if (rb_Month.IsChecked.Value)
                                    {
                                        for (int id = first_time.Day; id <= iday_count; id++)
                                        {
                                            combo_day.Items.Add(id);
                                        }
                                    }
                                    else
                                    {
                                        // quarter_first_time records the first allowed day of the
                                        // listed weeks. Button_Search_Click does not start the
                                        // window before it, so the first week here begins at
                                        // first_time rather than at that week's Sunday.
                                        DateTime _quarter_first_time = new DateTime(year, month, first_time.Day);
                                        quarter_first_time = _quarter_first_time;

                                        DateTime _quarter_last_time = new DateTime(year, month, iday_count);

                                        // Example: first_time on the 10th of a 30-day month whose
                                        // 1st is a Wednesday. WeekOfMonth gives 2 for the 10th and
                                        // 5 for the 30th, so the list is W2 to W5.
                                        int first_week = WeekOfMonth(_quarter_first_time);
                                        int last_week = WeekOfMonth(_quarter_last_time);
                                        for (int ic = first_week; ic <= last_week; ic++)
                                        {
                                            string str = string.Format("W{0}", ic);
                                            combo_day.Items.Add(str);
                                        }
                                    }                                    
                                }
                                else
                                {
                                    // Another month of first_time's year starts at the 1st, so its
                                    // list starts at day 1 or W1.
                                    int iday_count = DateTime.DaysInMonth(year, month);
                                    if (rb_Month.IsChecked.Value)
                                    {
                                        for (int id = 1; id <= iday_count; id++)
                                        {
                                            combo_day.Items.Add(id);
                                        }
                                    }
                                    else
                                    {
                                        // Starting from the 1st makes the first listed week W1 and
                                        // the start bound the month's 1st.
                                        DateTime _quarter_first_time = new DateTime(year, month, 1);
                                        quarter_first_time = _quarter_first_time;

                                        DateTime _quarter_last_time = new DateTime(year, month, iday_count);

                                        int first_week = WeekOfMonth(_quarter_first_time);
                                        int last_week = WeekOfMonth(_quarter_last_time);
                                        for (int ic = first_week; ic <= last_week; ic++)
                                        {
                                            string str = string.Format("W{0}", ic);
                                            combo_day.Items.Add(str);
                                        }
                                    }
                                }
                                #endregion
                            }
                            else
                            {
                                #region year != dtApplicationTime.Year
                                // A year strictly between first_time's and now's offers every day
                                // or every week of the month.
                                if (year > first_time.Year && year < DateTime.Now.Year)
                                {
                                    int iday_count = DateTime.DaysInMonth(year, month);
                                    if (rb_Month.IsChecked.Value)
                                    {
                                        for (int id = 1; id <= iday_count; id++)
                                        {
                                            combo_day.Items.Add(id);
                                        }
                                    }
                                    else
                                    {
                                        DateTime _quarter_first_time = new DateTime(year, month, 1);
                                        quarter_first_time = _quarter_first_time;

                                        DateTime _quarter_last_time = new DateTime(year, month, iday_count);

                                        int first_week = WeekOfMonth(_quarter_first_time);
                                        int last_week = WeekOfMonth(_quarter_last_time);
                                        for (int ic = first_week; ic <= last_week; ic++)
                                        {
                                            string str = string.Format("W{0}", ic);
                                            combo_day.Items.Add(str);
                                        }
                                    }
                                }
                                else
                                {
                                    // Now's year when it differs from first_time's: only now's
                                    // month is cut short.
                                    int iday_count = DateTime.DaysInMonth(year, month);
                                    if (rb_Month.IsChecked.Value)
                                    {
                                        // Now's month stops at today; on the 9th the day list is 1
                                        // to 9.
                                        if (month == DateTime.Now.Month)
                                        {
                                            for (int id = 1; id <= DateTime.Now.Day; id++)
                                            {
                                                combo_day.Items.Add(id);
                                            }
                                        }
                                        else
                                        {
                                            for (int id = 1; id <= iday_count; id++)
                                            {
                                                combo_day.Items.Add(id);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // In week mode, now's month lists weeks through the one
                                        // holding today.
                                        if (month == DateTime.Now.Month)
                                        {
                                            DateTime _quarter_first_time = new DateTime(year, month, 1);
                                            quarter_first_time = _quarter_first_time;

                                            // The last day used for the week count is today, not
                                            // the month's end.
                                            DateTime _quarter_last_time = new DateTime(year, month, DateTime.Now.Day);

                                            int first_week = WeekOfMonth(_quarter_first_time);
                                            int last_week = WeekOfMonth(_quarter_last_time);
                                            for (int ic = first_week; ic <= last_week; ic++)
                                            {
                                                string str = string.Format("W{0}", ic);
                                                combo_day.Items.Add(str);
                                            }
                                        }
                                        else
                                        {
                                            // Earlier months of now's year list all of their
                                            // weeks.
                                            DateTime _quarter_first_time = new DateTime(year, month, 1);
                                            quarter_first_time = _quarter_first_time;

                                            DateTime _quarter_last_time = new DateTime(year, month, iday_count);

                                            int first_week = WeekOfMonth(_quarter_first_time);
                                            int last_week = WeekOfMonth(_quarter_last_time);
                                            for (int ic = first_week; ic <= last_week; ic++)
                                            {
                                                string str = string.Format("W{0}", ic);
                                                combo_day.Items.Add(str);
                                            }
                                        }
                                    }
                                }
                                #endregion
                            }
                            #endregion
                        }
                        else
                        {
                            #region year == dtNow.Year
                            // first_time and now share a year: first_time's month starts at
                            // first_time's day.
                            if (month == first_time.Month)
                            {
                                int iday_count = DateTime.DaysInMonth(year, month);
                                if (rb_Month.IsChecked.Value)
                                {
                                    if (month == DateTime.Now.Month)
                                    {
                                        // When both also share the month, the days run from
                                        // first_time's day to today; for example, 5 to 18.
                                        for (int id = first_time.Day; id <= DateTime.Now.Day; id++)
                                        {
                                            combo_day.Items.Add(id);
                                        }
                                    }
                                    else
                                    {
                                        for (int id = first_time.Day; id <= iday_count; id++)
                                        {
                                            combo_day.Items.Add(id);
                                        }
                                    }
                                }
                                else
                                {
                                    // In week mode the same bounds apply to weeks: from
                                    // first_time's week to today's week when both share the month.
                                    if (month == DateTime.Now.Month)
                                    {
                                        DateTime _quarter_first_time = new DateTime(year, month, first_time.Day);
                                        quarter_first_time = _quarter_first_time;

                                        DateTime _quarter_last_time = new DateTime(year, month, DateTime.Now.Day);

                                        int first_week = WeekOfMonth(_quarter_first_time);
                                        int last_week = WeekOfMonth(_quarter_last_time);
                                        for (int ic = first_week; ic <= last_week; ic++)
                                        {
                                            string str = string.Format("W{0}", ic);
                                            combo_day.Items.Add(str);
                                        }
                                    }
                                    else
                                    {
                                        // first_time's month, when it is not now's month, lists
                                        // weeks from first_time's through the month's last.
                                        DateTime _quarter_first_time = new DateTime(year, month, first_time.Day);
                                        quarter_first_time = _quarter_first_time;

                                        DateTime _quarter_last_time = new DateTime(year, month, iday_count);

                                        int first_week = WeekOfMonth(_quarter_first_time);
                                        int last_week = WeekOfMonth(_quarter_last_time);
                                        for (int ic = first_week; ic <= last_week; ic++)
                                        {
                                            string str = string.Format("W{0}", ic);
                                            combo_day.Items.Add(str);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The other months in the shared year start at the 1st; only now's
                                // month is cut at today.
                                int iday_count = DateTime.DaysInMonth(year, month);
                                if (rb_Month.IsChecked.Value)
                                {
                                    if (month == DateTime.Now.Month)
                                    {
                                        for (int id = 1; id <= DateTime.Now.Day; id++)
                                        {
                                            combo_day.Items.Add(id);
                                        }
                                    }
                                    else
                                    {
                                        for (int id = 1; id <= iday_count; id++)
                                        {
                                            combo_day.Items.Add(id);
                                        }
                                    }
                                }
                                else
                                {
                                    // Now's month in week mode ends at today's week; other months
                                    // list all of their weeks.
                                    if (month == DateTime.Now.Month)
                                    {
                                        DateTime _quarter_first_time = new DateTime(year, month, 1);
                                        quarter_first_time = _quarter_first_time;

                                        DateTime _quarter_last_time = new DateTime(year, month, DateTime.Now.Day);

                                        int first_week = WeekOfMonth(_quarter_first_time);
                                        int last_week = WeekOfMonth(_quarter_last_time);
                                        for (int ic = first_week; ic <= last_week; ic++)
                                        {
                                            string str = string.Format("W{0}", ic);
                                            combo_day.Items.Add(str);
                                        }
                                    }
                                    else
                                    {
                                        DateTime _quarter_first_time = new DateTime(year, month, 1);
                                        quarter_first_time = _quarter_first_time;

                                        DateTime _quarter_last_time = new DateTime(year, month, iday_count);

                                        int first_week = WeekOfMonth(_quarter_first_time);
                                        int last_week = WeekOfMonth(_quarter_last_time);
                                        for (int ic = first_week; ic <= last_week; ic++)
                                        {
                                            string str = string.Format("W{0}", ic);
                                            combo_day.Items.Add(str);
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                        #endregion
                    }
                    else if (first_time.Year > DateTime.Now.Year)
                    {
                        #region C_DLL.DataCenter.dtNow < Convert.ToDateTime(dtApplicationTime)
                        if (year == DateTime.Now.Year)
                        {
                            #region year == dtNow.Year
                            if (month == DateTime.Now.Month)
                            {
                                int iday_count = DateTime.DaysInMonth(year, month);
                                if (rb_Month.IsChecked.Value)
                                {
                                    // Now's month starts at today's day and runs to the month's
                                    // end.
                                    for (int id = DateTime.Now.Day; id <= iday_count; id++)
                                    {
                                        combo_day.Items.Add(id);
                                    }
                                }
                                else
                                {
                                    // Week mode: the list starts at the week holding today, and
                                    // quarter_first_time becomes today's date.
                                    DateTime _quarter_first_time = new DateTime(year, month, DateTime.Now.Day);
                                    quarter_first_time = _quarter_first_time;

                                    DateTime _quarter_last_time = new DateTime(year, month, iday_count);

                                    int first_week = WeekOfMonth(_quarter_first_time);
                                    int last_week = WeekOfMonth(_quarter_last_time);
                                    for (int ic = first_week; ic <= last_week; ic++)
                                    {
                                        string str = string.Format("W{0}", ic);
                                        combo_day.Items.Add(str);
                                    }
                                }
                            }
                            else
                            {
                                // Other months in now's year list every day or week.
                                int iday_count = DateTime.DaysInMonth(year, month);
                                if (rb_Month.IsChecked.Value)
                                {
                                    for (int id = 1; id <= iday_count; id++)
                                    {
                                        combo_day.Items.Add(id);
                                    }
                                }
                                else
                                {
                                    DateTime _quarter_first_time = new DateTime(year, month, 1);
                                    quarter_first_time = _quarter_first_time;

                                    DateTime _quarter_last_time = new DateTime(year, month, iday_count);

                                    int first_week = WeekOfMonth(_quarter_first_time);
                                    int last_week = WeekOfMonth(_quarter_last_time);
                                    for (int ic = first_week; ic <= last_week; ic++)
                                    {
                                        string str = string.Format("W{0}", ic);
                                        combo_day.Items.Add(str);
                                    }
                                }
                            }
                            #endregion
                        }
                        else
                        {
                            #region year != dtNow.Year
                            // A year strictly between now's and first_time's offers the whole
                            // month.
                            if (year > DateTime.Now.Year && year < first_time.Year)
                            {
                                int iday_count = DateTime.DaysInMonth(year, month);
                                if (rb_Month.IsChecked.Value)
                                {
                                    for (int id = 1; id <= iday_count; id++)
                                    {
                                        combo_day.Items.Add(id);
                                    }
                                }
                                else
                                {
                                    DateTime _quarter_first_time = new DateTime(year, month, 1);
                                    quarter_first_time = _quarter_first_time;

                                    DateTime _quarter_last_time = new DateTime(year, month, iday_count);

                                    int first_week = WeekOfMonth(_quarter_first_time);
                                    int last_week = WeekOfMonth(_quarter_last_time);
                                    for (int ic = first_week; ic <= last_week; ic++)
                                    {
                                        string str = string.Format("W{0}", ic);
                                        combo_day.Items.Add(str);
                                    }
                                }
                            }
                            else
                            {
                                // first_time's own year, in the mirrored case.
                                int iday_count = DateTime.DaysInMonth(year, month);
                                if (rb_Month.IsChecked.Value)
                                {
                                    // first_time's month ends at first_time's day.
                                    if (month == first_time.Month)
                                    {
                                        for (int id = 1; id <= first_time.Day; id++)
                                        {
                                            combo_day.Items.Add(id);
                                        }
                                    }
                                    else
                                    {
                                        for (int id = 1; id <= iday_count; id++)
                                        {
                                            combo_day.Items.Add(id);
                                        }
                                    }
                                }
                                else
                                {
                                    if (month == first_time.Month)
                                    {
                                        DateTime _quarter_first_time = new DateTime(year, month, 1);
                                        quarter_first_time = _quarter_first_time;

                                        // Week mode ends at the week holding first_time's day.
                                        DateTime _quarter_last_time = new DateTime(year, month, first_time.Day);

                                        int first_week = WeekOfMonth(_quarter_first_time);
                                        int last_week = WeekOfMonth(_quarter_last_time);
                                        for (int ic = first_week; ic <= last_week; ic++)
                                        {
                                            string str = string.Format("W{0}", ic);
                                            combo_day.Items.Add(str);
                                        }
                                    }
                                    else
                                    {
                                        DateTime _quarter_first_time = new DateTime(year, month, 1);
                                        quarter_first_time = _quarter_first_time;

                                        DateTime _quarter_last_time = new DateTime(year, month, iday_count);

                                        int first_week = WeekOfMonth(_quarter_first_time);
                                        int last_week = WeekOfMonth(_quarter_last_time);
                                        for (int ic = first_week; ic <= last_week; ic++)
                                        {
                                            string str = string.Format("W{0}", ic);
                                            combo_day.Items.Add(str);
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                        #endregion
                    }
                    else
                    {
                        #region year == dtApplicationTime.Year
                        // Reached when first_time is not before now and both share a year. Now's
                        // month starts at today, and first_time's month ends at first_time's day.
                        if (month == DateTime.Now.Month)
                        {
                            int iday_count = DateTime.DaysInMonth(year, month);
                            if (rb_Month.IsChecked.Value)
                            {
                                if (month == first_time.Month)
                                {
                                    // When both also share the month, the days run from today to
                                    // first_time's day; for example, 3 to 12.
                                    for (int id = DateTime.Now.Day; id <= first_time.Day; id++)
                                    {
                                        combo_day.Items.Add(id);
                                    }
                                }
                                else
                                {
                                    for (int id = DateTime.Now.Day; id <= iday_count; id++)
                                    {
                                        combo_day.Items.Add(id);
                                    }
                                }
                            }
                            else
                            {
                                if (month == first_time.Month)
                                {
                                    // Week mode uses the same pair of bounds: today's week to
                                    // first_time's week, with quarter_first_time set to today's
                                    // date.
                                    DateTime _quarter_first_time = new DateTime(year, month, DateTime.Now.Day);
                                    quarter_first_time = _quarter_first_time;

                                    DateTime _quarter_last_time = new DateTime(year, month, first_time.Day);

                                    int first_week = WeekOfMonth(_quarter_first_time);
                                    int last_week = WeekOfMonth(_quarter_last_time);
                                    for (int ic = first_week; ic <= last_week; ic++)
                                    {
                                        string str = string.Format("W{0}", ic);
                                        combo_day.Items.Add(str);
                                    }
                                }
                                else
                                {
                                    DateTime _quarter_first_time = new DateTime(year, month, DateTime.Now.Day);
                                    quarter_first_time = _quarter_first_time;

                                    DateTime _quarter_last_time = new DateTime(year, month, iday_count);

                                    int first_week = WeekOfMonth(_quarter_first_time);
                                    int last_week = WeekOfMonth(_quarter_last_time);
                                    for (int ic = first_week; ic <= last_week; ic++)
                                    {
                                        string str = string.Format("W{0}", ic);
                                        combo_day.Items.Add(str);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Months of the shared year other than now's start at the 1st;
                            // first_time's month still ends at its day.
                            int iday_count = DateTime.DaysInMonth(year, month);
                            if (rb_Month.IsChecked.Value)
                            {
                                if (month == first_time.Month)
                                {
                                    for (int id = 1; id <= first_time.Day; id++)
                                    {
                                        combo_day.Items.Add(id);
                                    }
                                }
                                else
                                {
                                    for (int id = 1; id <= iday_count; id++)
                                    {
                                        combo_day.Items.Add(id);
                                    }
                                }
                            }
                            else
                            {
                                if (month == first_time.Month)
                                {
                                    DateTime _quarter_first_time = new DateTime(year, month, 1);
                                    quarter_first_time = _quarter_first_time;

                                    DateTime _quarter_last_time = new DateTime(year, month, first_time.Day);

                                    int first_week = WeekOfMonth(_quarter_first_time);
                                    int last_week = WeekOfMonth(_quarter_last_time);
                                    for (int ic = first_week; ic <= last_week; ic++)
                                    {
                                        string str = string.Format("W{0}", ic);
                                        combo_day.Items.Add(str);
                                    }
                                }
                                else
                                {
                                    DateTime _quarter_first_time = new DateTime(year, month, 1);
                                    quarter_first_time = _quarter_first_time;

                                    DateTime _quarter_last_time = new DateTime(year, month, iday_count);

                                    int first_week = WeekOfMonth(_quarter_first_time);
                                    int last_week = WeekOfMonth(_quarter_last_time);
                                    for (int ic = first_week; ic <= last_week; ic++)
                                    {
                                        string str = string.Format("W{0}", ic);
                                        combo_day.Items.Add(str);
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    combo_day.SelectionChanged += ComboBox_SelectionChanged_Day;
                    #endregion
                    // Rebuilding clears the day selection, so outside year mode Search is disabled
                    // until a day or week is picked.
                    if ((combo_day.Items != null) && (combo_day.SelectedIndex < 0))
                    {
                        btn_Search.IsEnabled = false;
                    }
                    else
                    {
                        btn_Search.IsEnabled = true;
                    }
                }
                else if (rb_Year.IsChecked.Value)
                {
                    // In year mode a month is enough to search.
                    if (combo_month.SelectedIndex > -1)
                    {
                        btn_Search.IsEnabled = true;
                    }
                    else
                    {
                        btn_Search.IsEnabled = false;
                    }
                }
                // Day is enabled whatever the mode; in year mode it is collapsed by
                // rb_Year_Checked.
                combo_day.IsEnabled = true;
            }
        }

        //----------------------------------------------------------------------------
        private void ComboBox_SelectionChanged_Day(object sender, SelectionChangedEventArgs e)
        {
            // Search becomes available as soon as any day or week is picked.
            if ((combo_day.Items != null) && (combo_day.SelectedIndex > -1))
            {
                btn_Search.IsEnabled = true;
            }
            else
            {
                btn_Search.IsEnabled = false;
            }
        }

        //----------------------------------------------------------------------------
        private int WeekOfMonth(DateTime day)
        {
            int iType = 2;// iType = 1 -> I week | iType = 2 -> W 1~2, 2~9, 3~14
            #region Caculate Week
            // Builds the first of the same month; only its weekday is used below.
            DateTime date = Convert.ToDateTime(day.Date.Year.ToString() + "-" + day.Date.Month.ToString() + "-" + 1.ToString());
            if (iType == 1)
            {
                int iweek = 1;
                DayOfWeek weekday = date.Date.DayOfWeek;   //获取月初是那一天（注意：week是从周日开始，算到周六）
                if (weekday == DayOfWeek.Sunday)
                {
                    weekday = (DayOfWeek)7;
                }
                int day2 = day.Date.Day + (int)weekday - 2; //获取加上这一天所在月的第几天
                iweek = day2 / 7 + 1;			            //获取周数
                return iweek;
            }
            else if (iType == 2)
            {
                // Sunday-based week number: the weekday of the 1st (Sunday 0 to Saturday 6) is
                // added to the day, and the sum is divided by 7, rounding up. For a month starting
                // on a Wednesday, days 1 to 4 are week 1, the 5th (Sunday) starts week 2, and the
                // 31st gives 34 / 7 = 4 remainder 6, so week 5.
                DayOfWeek dayOfWeek = date.Date.DayOfWeek;
                int iWeek = (int)(dayOfWeek) + 1;
                int i1 = ((day.Date.Day + (iWeek - 1)) / 7);
                int i2 = (((day.Date.Day + (iWeek - 1)) % 7) > 0 ? 1 : 0);
                // Applied to a month's last day, the result is the number of week rows in that
                // month; a 31-day month starting on a Saturday has six.
                return (i1 + i2);
            }
            else
            {
                return 0;
            }
            #endregion
        }

        //----------------------------------------------------------------------------
        private DateTime DayOfYearMonthWeek(int iyear, int imonth, int iweekNumber)
        {
            // The reverse of WeekOfMonth: returns the first day of a Sunday-based week. Week 1 is
            // the 1st itself; every later week starts on a Sunday.
            DateTime firstDay = new DateTime(iyear, imonth, 1);
            if (iweekNumber == 1)
            {
                return firstDay;
            }
            // Finds the first Sunday. When the 1st is not a Sunday, week 1 was the partial week
            // before it, so the count drops by one. In a month starting on a Wednesday the first
            // Sunday is the 5th and week 3 gives 5 + 7 = 12; in a month starting on a Sunday, week
            // 3 gives 1 + 14 = 15.
            while (firstDay.DayOfWeek != DayOfWeek.Sunday)
            {
                firstDay = firstDay.AddDays(1);
            }
            if (firstDay != new DateTime(iyear, imonth, 1))
                iweekNumber--;
            return firstDay.AddDays((iweekNumber - 1) * 7);
        }

        //----------------------------------------------------------------------------
        private void Button_Search_Click(object sender, RoutedEventArgs e)
        {
            // Turns the combo picks into a window: it sets dt1, dt2 and the run_date text, sets
            // the arrow states and redraws. The radio handlers call it with null arguments after
            // filling the combos through the cascade.
            grid_search.Visibility = Visibility.Collapsed;
            int year = Convert.ToInt32(combo_year.SelectedValue);
            int month = Convert.ToInt32(combo_month.SelectedValue);
            int day = 0;
            string sdt1 = "";
            string sdt2 = "";
            if (rb_Year.IsChecked.Value)
            {
                // Year mode: 12 months from the 1st of the picked month, so 2024/05 gives
                // 2024/05~2025/04.
                dt1 = new DateTime(year, month, 1);
                sdt1 = dt1.ToString("yyyy/MM");
                dt2 = dt1.AddMonths(11);
                sdt2 = dt2.ToString("yyyy/MM");
                run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                Left_Right_Button(1);
            }
            else if (rb_Quarter.IsChecked.Value)
            {
                // Week count from the picked week to the end of the list. For example, with W2 to
                // W5 listed and W3 picked, 4 - 1 = 3 weeks come from this month toward the 12.
                day = Convert.ToInt32(combo_day.Items.Count);
                day -= combo_day.SelectedIndex;
                int year3 = Convert.ToInt32(combo_year.SelectedValue);
                int month3 = Convert.ToInt32(combo_month.SelectedValue);
                // Last day of the picked month, used to count its full week rows.
                DateTime dt3 = new DateTime(year3, month3, DateTime.DaysInMonth(year3, month3));
                if (DateTime.Now > first_time)
                {
                    #region dtNow > dtApplicationTime
                    if (year3 == DateTime.Now.Year)
                    {
                        if (month3 == DateTime.Now.Month)
                        {
                            // For now's month the count is replaced by the number of week rows of
                            // the whole month.
                            day = WeekOfMonth(dt3);
                        }
                    }
                    #endregion
                }
                else
                {
                    #region dtNow < dtApplicationTime
                    // In the mirrored case the replacement happens for first_time's month instead.
                    if (year3 == first_time.Year)
                    {
                        if (month3 == first_time.Month)
                        {
                            day = WeekOfMonth(dt3);
                        }
                    }
                    #endregion
                }
                dt1 = new DateTime(year, month, 1);
                // The week number is parsed from the label after its leading W. With iday the
                // weekday of the 1st (Sunday 1 to Saturday 7), 7 * (week - 1) - iday + 2 is the
                // Sunday that starts the week. For a month starting on a Wednesday (iday 4), W3
                // gives 14 - 4 + 2 = 12, and W1 gives -2, which is clamped to the 1st.
                int iweek = Convert.ToInt32(Convert.ToString(combo_day.SelectedValue).Remove(0, 1)) - 1;
                int iday = (int)(dt1.Date.DayOfWeek) + 1;
                int iday2 = (7 * iweek - iday) + 2;
                if (iday2 < 1)
                {
                    iday2 = 1;
                }
                DateTime temp_dt1 = new DateTime(year, month, iday2);
                // A start before quarter_first_time, which was set when the week list was filled,
                // is moved up to it.
                if (temp_dt1 < quarter_first_time)
                {
                    dt1 = quarter_first_time;
                    sdt1 = quarter_first_time.ToString("yyyy/MM/dd");
                }
                else
                {
                    dt1 = temp_dt1;
                    sdt1 = temp_dt1.ToString("yyyy/MM/dd");
                }

                // Walks up to three following months, adding each month's week rows to the count.
                // Exactly 12 ends the window on that month's last day; going past 12 trims the
                // last month to the weeks that still fit.
                for (int i = 1; i <= 3; i++)
                {
                    // Months past December go to the else branch below; for example, month 11 plus
                    // 2 becomes January of the next year.
                    if (month + i <= 12)
                    {
                        int iday_count = DateTime.DaysInMonth(year, month + i);
                        dt2 = new DateTime(year, month + i, iday_count);
                        int iweek_count = WeekOfMonth(dt2);
                        if ((day + iweek_count) > 12)
                        {
                            // Trimming: each excess week is taken off the month end as 7 days. Up
                            // to 7 days after that point are then scanned, keeping the last day
                            // whose week still keeps the total at 12 or less.
                            int iweek2 = (day + iweek_count) - 12;
                            int iday2_count = iday_count - (iweek2 * 7);
                            int iday2_end = iday2_count;
                            // Worked example: 8 weeks counted, then a 31-day month starting on a
                            // Monday adds 5, making 13 and an excess of 1. The scan starts after
                            // the 24th; the 25th to 27th are in week 4 and fit, the 28th is week
                            // 5, so the window ends on Saturday the 27th.
                            if (iday2_count >= 0 && iday2_count < iday_count)
                            {
                                // Scans a full 7 days unless fewer remain before the month's end.
                                int iday2_count2 = ((iday2_count + 7) <= iday_count) ? 7 : (iday_count - iday2_count);
                                for (int id = 1; id <= iday2_count2; id++)
                                {
                                    DateTime dt4 = new DateTime(year, month + i, iday2_count + id);
                                    int iweek_count1 = WeekOfMonth(dt4);
                                    if ((day + iweek_count1) > 12)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        iday2_end = (iday2_count) + id;
                                    }
                                }
                            }
                            else
                            {
                                // If the trimmed point falls before the month starts, the window
                                // ends on the Saturday of the month's first week, (7 - iday) + 1.
                                // A month starting on a Thursday (iday 5) ends on the 3rd.
                                dt2 = new DateTime(year, month + i, 1);
                                iday = (int)(dt2.Date.DayOfWeek) + 1;
                                iday2_end = ((7 - iday) + 1);
                            }
                            dt2 = new DateTime(year, month + i, iday2_end);
                            sdt2 = dt2.ToString("yyyy/MM/dd");
                            run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                            break;
                        }
                        else if ((day + iweek_count) == 12)
                        {
                            sdt2 = dt2.ToString("yyyy/MM/dd");
                            run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                            break;
                        }
                        else
                        {
                            // Fewer than 12 so far: this month's weeks are added and the next
                            // month is tried.
                            day += iweek_count;
                        }
                    }
                    else
                    {
                        // The same walk for months in the following year, with month2 counted from
                        // January.
                        int year2 = year + 1;
                        int month2 = (month + i) - 12;
                        int iday_count = DateTime.DaysInMonth(year2, month2);
                        dt2 = new DateTime(year2, month2, iday_count);
                        int iweek_count = WeekOfMonth(dt2);
                        if ((day + iweek_count) > 12)
                        {
                            int iweek2 = (day + iweek_count) - 12;
                            int iday2_count = iday_count - (iweek2 * 7);
                            int iday2_end = iday2_count;
                            if (iday2_count >= 0 && iday2_count < iday_count)
                            {
                                int iday2_count2 = ((iday2_count + 7) <= iday_count) ? 7 : (iday_count - iday2_count);
                                for (int id = 1; id <= iday2_count2; id++)
                                {
                                    DateTime dt4 = new DateTime(year2, month2, iday2_count + id);
                                    int iweek_count1 = WeekOfMonth(dt4);
                                    if ((day + iweek_count1) > 12)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        iday2_end = (iday2_count) + id;
                                    }
                                }
                            }
                            else
                            {
                                dt2 = new DateTime(year2, month2, 1);
                                iday = (int)(dt2.Date.DayOfWeek) + 1;
                                iday2_end = ((7 - iday) + 1);
                            }
                            dt2 = new DateTime(year2, month2, iday2_end);
                            sdt2 = dt2.ToString("yyyy/MM/dd");
                            run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                            break;
                        }
                        else if ((day + iweek_count) == 12)
                        {
                            sdt2 = dt2.ToString("yyyy/MM/dd");
                            run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                            break;
                        }
                        else
                        {
                            day += iweek_count;
                        }
                    }
                }
                Left_Right_Button(2);
            }
            else
            {
                // Month mode: 31 days from the picked day, with dt2 as dt1 plus 30, so 2024/03/05
                // gives 2024/03/05~2024/04/04.
                day = Convert.ToInt32(combo_day.SelectedValue);
                dt1 = new DateTime(year, month, day);
                sdt1 = dt1.ToString("yyyy/MM/dd");
                dt2 = dt1.AddDays(30);
                sdt2 = dt2.ToString("yyyy/MM/dd");
                run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                // Status 2 limits the arrows by day; year mode passed 1, which limits them by
                // month.
                Left_Right_Button(2);
            }
            tb_search_date.Visibility = Visibility.Visible;
            // RefreshData reads dt1 and dt2, so it runs after the window is set. bSearch is set
            // last, so a later load skips the first-time setup.
            RefreshData();
            DataCenter.bSearch = true;
        }

        //----------------------------------------------------------------------------
        private void btn_Default_Click(object sender, RoutedEventArgs e)
        {
            // Only opens the confirmation; the deletion itself happens in btn_Yes.
            Grid_PopDefaultMessage.Visibility = Visibility.Visible;
        }

        //----------------------------------------------------------------------------
        private void btn_Cancel(object sender, RoutedEventArgs e)
        {
            Grid_PopDefaultMessage.Visibility = Visibility.Collapsed;
        }

        //----------------------------------------------------------------------------
        private void btn_Yes(object sender, RoutedEventArgs e)
        {
            Grid_PopDefaultMessage.Visibility = Visibility.Collapsed;
            // Asks the service to delete the records, then reads the record start date from the
            // registry again and refreshes the From label. With no stored date, the current time
            // is used.
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Delete_Record);

            long value = C_Registry.GetKeyLongValue("Component\\Power Meter", "Record date");
            if (value > 0)
                first_time = new DateTime(value);
            else
                first_time = DateTime.Now;

            // Convert the application length to "yyyy/MM/dd".
            tb_Calculator_From.Text = Convert.ToString(TryFindResource("T_PM_Calculator_From")) + " " + first_time.ToString("yyyy/MM/dd", enCulture);
        }

        //----------------------------------------------------------------------------
        private void rb_Month_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each mode gives the tip date its own colour through a new PM_Binding set as the
                // DataContext of tb_tip_time.
                PM_Binding _PM_Binding = new PM_Binding();
                _PM_Binding.Tip_Time_Brush = new SolidColorBrush(Color.FromRgb(109, 26, 109));
                tb_tip_time.DataContext = _PM_Binding;
                // iRecord_Mode has to be set before any refresh below, because CalculBallPoint and
                // the hover code branch on it.
                iRecord_Mode = 0;
                for (int i = 0; i < 31; i++)
                {
                    // Clears all 31 labels; RefreshData makes the ones this mode needs visible
                    // again.
                    TextBlocks_Record[i].Visibility = Visibility.Collapsed;
                    TextBlocks_Record[i].Text = string.Empty;
                }
                // The value -1 matches no item, so each combo loses its selection before the lists
                // are rebuilt.
                combo_year.SelectedValue = -1;
                combo_month.SelectedValue = -1;
                combo_day.SelectedValue = -1;
                grid_search.Visibility = Visibility.Collapsed;
                combo_day.Visibility = Visibility.Visible;
                // Axis labels 1 to 5 for days. Weeks use 10 to 50 and months 100 to 500, matching
                // the extra 0.1 and 0.01 factors in CalculBallPoint.
                tb_5.Text = "5";
                tb_4.Text = "4";
                tb_3.Text = "3";
                tb_2.Text = "2";
                tb_1.Text = "1";
                DataCenter._View_Record_Month.UpdateMonthCount();
                // Only the month view is shown; the other two are collapsed so their balls and
                // hover areas do not overlap it.
                DataCenter._View_Record_Month.Visibility = Visibility.Visible;
                DataCenter._View_Record_Quarter.Visibility = Visibility.Collapsed;
                DataCenter._View_Record_Year.Visibility = Visibility.Collapsed;
                // A zero count keeps the hover loop from testing any box until RefreshData sets it
                // again.
                DataCenter.iMonthCount = 0;
                tb_search_date.Visibility = Visibility.Collapsed;
                // The year list is rebuilt with the handlers detached. They are reattached before
                // the selections below, so picking a year and a month fills the month and day
                // lists through the cascade.
                combo_year.SelectionChanged -= ComboBox_SelectionChanged_Year;
                combo_month.SelectionChanged -= ComboBox_SelectionChanged_Month;
                combo_day.SelectionChanged -= ComboBox_SelectionChanged_Day;
                combo_year.Items.Clear();
                combo_month.Items.Clear();
                combo_day.Items.Clear();
                if (DateTime.Now > first_time)
                {
                    #region DateTime Now > Convert.ToDateTime(dateTime_TimerScheduler)
                    if (DateTime.Now.Year > first_time.Year)
                    {
                        for (int iy = first_time.Year; iy <= DateTime.Now.Year; iy++)
                        {
                            combo_year.Items.Add(iy);
                        }
                    }
                    else
                    {
                        combo_year.Items.Add(first_time.Year);
                    }
                    #endregion
                }
                else
                {
                    #region DateTime Now < Convert.ToDateTime(dateTime_TimerScheduler)
                    if (first_time.Year > DateTime.Now.Year)
                    {
                        for (int iy = DateTime.Now.Year; iy <= first_time.Year; iy++)
                        {
                            combo_year.Items.Add(iy);
                        }
                    }
                    else
                    {
                        combo_year.Items.Add(DateTime.Now.Year);
                    }
                    #endregion
                }
                combo_year.SelectionChanged += ComboBox_SelectionChanged_Year;
                combo_month.SelectionChanged += ComboBox_SelectionChanged_Month;
                combo_day.SelectionChanged += ComboBox_SelectionChanged_Day;
                // An empty run_date means no window has been shown yet. The default start is 30
                // days before the later of the two dates, or the earlier date when they are at
                // most 30 days apart. For example, a first_time 10 days ago starts at first_time,
                // and one 45 days ago starts 30 days before now.
                if (string.IsNullOrEmpty(run_date.Text))
                {
                    DateTime dtnow;
                    if (DateTime.Now > first_time)
                    {
                        if ((DateTime.Now - first_time).Days > 30)
                        {
                            dtnow = DateTime.Now.AddDays(-30);
                        }
                        else
                        {
                            dtnow = first_time;
                        }
                    }
                    else
                    {
                        if ((first_time - DateTime.Now).Days > 30)
                        {
                            dtnow = first_time.AddDays(-30);
                        }
                        else
                        {
                            dtnow = DateTime.Now;
                        }
                    }
                    // Each assignment runs the cascade: the year handler fills the months and the
                    // month handler fills the days.
                    combo_year.SelectedValue = dtnow.Year;
                    combo_month.SelectedValue = dtnow.Month;
                    combo_day.SelectedValue = dtnow.Day;

                    // When all three values exist in their lists, the normal search runs.
                    // Otherwise, for example when the date falls outside the offered days,
                    // InitMonth draws from the computed date directly.
                    if (combo_year.SelectedIndex > -1 && combo_month.SelectedIndex > -1 && combo_day.SelectedIndex > -1)
                    {
                        Button_Search_Click(null, null);
                    }
                    else
                    {
                        InitMonth(dtnow);
                    }
                }
                else
                {
                    // With a window already shown, the month view starts at the current dt1, so
                    // switching modes keeps the same start day when it is still selectable.
                    combo_year.SelectedValue = dt1.Year;
                    combo_month.SelectedValue = dt1.Month;
                    combo_day.SelectedValue = dt1.Day;

                    if (combo_year.SelectedIndex > -1 && combo_month.SelectedIndex > -1 && combo_day.SelectedIndex > -1)
                    {
                        Button_Search_Click(null, null);
                    }
                    else
                    {
                        DateTime dtnow;
                        if (DateTime.Now > first_time)
                        {
                            if ((DateTime.Now - first_time).Days > 30)
                            {
                                dtnow = DateTime.Now.AddDays(-30);
                            }
                            else
                            {
                                dtnow = first_time;
                            }
                        }
                        else
                        {
                            if ((first_time - DateTime.Now).Days > 30)
                            {
                                dtnow = first_time.AddDays(-30);
                            }
                            else
                            {
                                dtnow = DateTime.Now;
                            }
                        }
                        // Falls back to the same default start as the first-view case when dt1 is
                        // not selectable.
                        InitMonth(dtnow);
                    }
                }
                // Starts the one-shot redraw of the newly visible chart.
                timer.Interval = TimeSpan.FromMilliseconds(1);
                timer.Tick += new EventHandler(Timer_Tick);
                timer.Start();

            }
            catch (Exception ex)
            {
                DataCenter.Print("Month_Checked : " + ex.Message);
            }
        }

        //----------------------------------------------------------------------------
        private void rb_Quarter_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                PM_Binding _PM_Binding = new PM_Binding();
                // Week mode uses its own tip colour.
                _PM_Binding.Tip_Time_Brush = new SolidColorBrush(Color.FromRgb(52, 65, 226));
                tb_tip_time.DataContext = _PM_Binding;
                iRecord_Mode = 1;
                for (int i = 0; i < 31; i++)
                {
                    TextBlocks_Record[i].Visibility = Visibility.Collapsed;
                    TextBlocks_Record[i].Text = string.Empty;
                }
                combo_year.SelectedValue = -1;
                combo_month.SelectedValue = -1;
                combo_day.SelectedValue = -1;
                grid_search.Visibility = Visibility.Collapsed;
                combo_day.Visibility = Visibility.Visible;
                tb_5.Text = "50";
                tb_4.Text = "40";
                tb_3.Text = "30";
                tb_2.Text = "20";
                tb_1.Text = "10";
                // Only the week view stays visible; the other two are collapsed.
                DataCenter._View_Record_Quarter.UpdateQuarterCount();
                DataCenter._View_Record_Month.Visibility = Visibility.Collapsed;
                DataCenter._View_Record_Quarter.Visibility = Visibility.Visible;
                DataCenter._View_Record_Year.Visibility = Visibility.Collapsed;
                // Zeroed so no stale week box is hovered before RefreshData runs.
                DataCenter.iQuarterCount = 0;
                tb_search_date.Visibility = Visibility.Collapsed;
                combo_year.SelectionChanged -= ComboBox_SelectionChanged_Year;
                combo_month.SelectionChanged -= ComboBox_SelectionChanged_Month;
                combo_day.SelectionChanged -= ComboBox_SelectionChanged_Day;
                combo_year.Items.Clear();
                combo_month.Items.Clear();
                combo_day.Items.Clear();
                if (DateTime.Now > first_time)
                {
                    #region DateTime Now > Convert.ToDateTime(dateTime_TimerScheduler)
                    if (DateTime.Now.Year > first_time.Year)
                    {
                        for (int iy = first_time.Year; iy <= DateTime.Now.Year; iy++)
                        {
                            combo_year.Items.Add(iy);
                        }
                    }
                    else
                    {
                        combo_year.Items.Add(first_time.Year);
                    }
                    #endregion
                }
                else
                {
                    #region DateTime Now < Convert.ToDateTime(dateTime_TimerScheduler)
                    if (first_time.Year > DateTime.Now.Year)
                    {
                        for (int iy = DateTime.Now.Year; iy <= first_time.Year; iy++)
                        {
                            combo_year.Items.Add(iy);
                        }
                    }
                    else
                    {
                        combo_year.Items.Add(DateTime.Now.Year);
                    }
                    #endregion
                }
                combo_year.SelectionChanged += ComboBox_SelectionChanged_Year;
                combo_month.SelectionChanged += ComboBox_SelectionChanged_Month;
                combo_day.SelectionChanged += ComboBox_SelectionChanged_Day;
                // Tries to select dt1's year, month and week so the week view opens at the
                // previous window start. The W{n} text must match the labels built by
                // ComboBox_SelectionChanged_Month.
                combo_year.SelectedValue = dt1.Year;
                combo_month.SelectedValue = dt1.Month;
                combo_day.SelectedValue = string.Format("W{0}", WeekOfMonth(new DateTime(dt1.Year, dt1.Month, dt1.Day)));

                if (combo_year.SelectedIndex > -1 && combo_month.SelectedIndex > -1 && combo_day.SelectedIndex > -1)
                {
                    Button_Search_Click(null, null);
                }
                else
                {
                    // No match: the default is the 12 weeks ending at the current week. The
                    // current month contributes its weeks so far and the two months before
                    // contribute their full week counts.
                    DateTime temp_dt1 = first_time;
                    int overweek = 1;
                    int currentweek = 1;
                    string sdt1 = string.Empty;
                    if (DateTime.Now > first_time)
                    {
                        #region dtNow > dtApplicationTime
                        DateTime temp_dt2 = DateTime.Now.AddMonths(-3);
                        int iday_count1 = DateTime.DaysInMonth(temp_dt2.Year, temp_dt2.Month);
                        int iweek1 = WeekOfMonth(new DateTime(temp_dt2.Year, temp_dt2.Month, iday_count1));
                        DateTime temp_dt3 = DateTime.Now.AddMonths(-2);
                        int iday_count2 = DateTime.DaysInMonth(temp_dt3.Year, temp_dt3.Month);
                        int iweek2 = WeekOfMonth(new DateTime(temp_dt3.Year, temp_dt3.Month, iday_count2));
                        DateTime temp_dt4 = DateTime.Now.AddMonths(-1);
                        int iday_count3 = DateTime.DaysInMonth(temp_dt4.Year, temp_dt4.Month);
                        int iweek3 = WeekOfMonth(new DateTime(temp_dt4.Year, temp_dt4.Month, iday_count3));
                        int iweek4 = WeekOfMonth(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day));
                        // Example: now in week 3, last month with 5 weeks and the month before
                        // with 5. The total is 13, so the window starts at week 13 - 12 + 1 = 2 of
                        // the earlier month, which has 5 - 2 + 1 = 4 weeks left; 4 + 5 + 3 = 12.
                        if ((iweek4 + iweek3 + iweek2) >= 12)
                        {
                            currentweek = ((iweek4 + iweek3 + iweek2) - 12) + 1;
                            overweek = (iweek2 - currentweek) + 1;
                            // The start date of that week comes from DayOfYearMonthWeek.
                            DateTime cpdt = DayOfYearMonthWeek(temp_dt3.Year, temp_dt3.Month, currentweek);
                            if (cpdt > first_time)
                            {
                                temp_dt1 = cpdt;
                            }
                            else
                            {
                                // If that date is not after first_time, the window starts at
                                // first_time. currentweek becomes first_time's week, and overweek
                                // the weeks from it to the end of first_time's month.
                                currentweek = WeekOfMonth(new DateTime(first_time.Year, first_time.Month, first_time.Day));
                                overweek = WeekOfMonth(new DateTime(first_time.Year, first_time.Month, DateTime.DaysInMonth(first_time.Year, first_time.Month))) - currentweek + 1;
                                temp_dt1 = first_time;
                            }
                        }
                        else
                        {
                            // Fewer than 12 weeks in three months: the month three back is also
                            // counted, and the start date is taken from that month.
                            currentweek = ((iweek4 + iweek3 + iweek2) + iweek1) - 12 + 1;
                            // overweek counts the weeks left in the month three back, from
                            // currentweek to its end.
                            overweek = (iweek1 - currentweek) + 1;
                            DateTime cpdt = DayOfYearMonthWeek(temp_dt2.Year, temp_dt2.Month, currentweek);
                            if (cpdt > first_time)
                            {
                                temp_dt1 = cpdt;
                            }
                            else
                            {
                                currentweek = WeekOfMonth(new DateTime(first_time.Year, first_time.Month, first_time.Day));
                                overweek = WeekOfMonth(new DateTime(first_time.Year, first_time.Month, DateTime.DaysInMonth(first_time.Year, first_time.Month))) - currentweek + 1;
                                temp_dt1 = first_time;
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        #region dtNow < dtApplicationTime
                        // Mirrored case with first_time later than now: the 12 weeks end at
                        // first_time's week, and a start not after first_time falls back to today
                        // and today's week.
                        DateTime temp_dt2 = first_time.AddMonths(-3);
                        int iday_count1 = DateTime.DaysInMonth(temp_dt2.Year, temp_dt2.Month);
                        int iweek1 = WeekOfMonth(new DateTime(temp_dt2.Year, temp_dt2.Month, iday_count1));
                        DateTime temp_dt3 = first_time.AddMonths(-2);
                        int iday_count2 = DateTime.DaysInMonth(temp_dt3.Year, temp_dt3.Month);
                        int iweek2 = WeekOfMonth(new DateTime(temp_dt3.Year, temp_dt3.Month, iday_count2));
                        DateTime temp_dt4 = first_time.AddMonths(-1);
                        int iday_count3 = DateTime.DaysInMonth(temp_dt4.Year, temp_dt4.Month);
                        int iweek3 = WeekOfMonth(new DateTime(temp_dt4.Year, temp_dt4.Month, iday_count3));
                        int iweek4 = WeekOfMonth(new DateTime(first_time.Year, first_time.Month, first_time.Day));
                        if ((iweek4 + iweek3 + iweek2) >= 12)
                        {
                            currentweek = ((iweek4 + iweek3 + iweek2) - 12) + 1;
                            overweek = (iweek2 - currentweek) + 1;
                            DateTime cpdt = DayOfYearMonthWeek(temp_dt3.Year, temp_dt3.Month, currentweek);
                            if (cpdt > first_time)
                            {
                                temp_dt1 = cpdt;
                            }
                            else
                            {
                                currentweek = WeekOfMonth(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day));
                                overweek = WeekOfMonth(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month))) - currentweek + 1;
                                temp_dt1 = DateTime.Now;
                            }
                        }
                        else
                        {
                            currentweek = ((iweek4 + iweek3 + iweek2) + iweek1) - 12 + 1;
                            overweek = (iweek1 - currentweek) + 1;
                            DateTime cpdt = DayOfYearMonthWeek(temp_dt2.Year, temp_dt2.Month, currentweek);
                            if (cpdt > first_time)
                            {
                                temp_dt1 = cpdt;
                            }
                            else
                            {
                                currentweek = WeekOfMonth(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day));
                                overweek = WeekOfMonth(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month))) - currentweek + 1;
                                temp_dt1 = DateTime.Now;
                            }
                        }
                        #endregion
                    }
                    sdt1 = string.Format("W{0}", currentweek);
                    // quarter_first_time is set to the chosen start, so InitQuarter does not move
                    // the window before it.
                    quarter_first_time = temp_dt1;
                    // overweek is the first month's remaining week count and currentweek the
                    // starting week in it; InitQuarter turns them into dt1 and dt2.
                    InitQuarter(temp_dt1, overweek, currentweek);
                }
                timer.Interval = TimeSpan.FromMilliseconds(1);
                timer.Tick += new EventHandler(Timer_Tick);
                timer.Start();
            }
            catch (Exception ex)
            {
                DataCenter.Print("Quarter_Checked : " + ex.Message);
            }
        }

        //----------------------------------------------------------------------------
        private void rb_Year_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                PM_Binding _PM_Binding = new PM_Binding();
                // Month-column mode uses its own tip colour.
                _PM_Binding.Tip_Time_Brush = new SolidColorBrush(Color.FromRgb(191, 168, 0));
                tb_tip_time.DataContext = _PM_Binding;
                iRecord_Mode = 2;
                for (int i = 0; i < 31; i++)
                {
                    TextBlocks_Record[i].Visibility = Visibility.Collapsed;
                    TextBlocks_Record[i].Text = string.Empty;
                }
                combo_year.SelectedValue = -1;
                combo_month.SelectedValue = -1;
                combo_day.SelectedValue = -1;
                grid_search.Visibility = Visibility.Collapsed;
                // Month-column mode has no day choice, so the day combo is hidden.
                combo_day.Visibility = Visibility.Collapsed;
                tb_5.Text = "500";
                tb_4.Text = "400";
                tb_3.Text = "300";
                tb_2.Text = "200";
                tb_1.Text = "100";
                DataCenter._View_Record_Year.UpdateYearCount();
                DataCenter._View_Record_Month.Visibility = Visibility.Collapsed;
                DataCenter._View_Record_Quarter.Visibility = Visibility.Collapsed;
                DataCenter._View_Record_Year.Visibility = Visibility.Visible;
                // Zeroed so no stale month-column box is hovered before RefreshData runs.
                DataCenter.iYearCount = 0;
                tb_search_date.Visibility = Visibility.Collapsed;
                combo_year.SelectionChanged -= ComboBox_SelectionChanged_Year;
                combo_month.SelectionChanged -= ComboBox_SelectionChanged_Month;
                combo_day.SelectionChanged -= ComboBox_SelectionChanged_Day;
                combo_year.Items.Clear();
                combo_month.Items.Clear();
                combo_day.Items.Clear();
                if (DateTime.Now > first_time)
                {
                    #region DateTime Now > Convert.ToDateTime(dateTime_TimerScheduler)
                    if (DateTime.Now.Year > first_time.Year)
                    {
                        for (int iy = first_time.Year; iy <= DateTime.Now.Year; iy++)
                        {
                            combo_year.Items.Add(iy);
                        }
                    }
                    else
                    {
                        combo_year.Items.Add(first_time.Year);
                    }
                    #endregion
                }
                else
                {
                    #region DateTime Now < Convert.ToDateTime(dateTime_TimerScheduler)
                    if (first_time.Year > DateTime.Now.Year)
                    {
                        for (int iy = DateTime.Now.Year; iy <= first_time.Year; iy++)
                        {
                            combo_year.Items.Add(iy);
                        }
                    }
                    else
                    {
                        combo_year.Items.Add(DateTime.Now.Year);
                    }
                    #endregion
                }
                combo_year.SelectionChanged += ComboBox_SelectionChanged_Year;
                combo_month.SelectionChanged += ComboBox_SelectionChanged_Month;
                combo_day.SelectionChanged += ComboBox_SelectionChanged_Day;
                // Reopens at dt1's month when it can be selected. In this mode the month handler
                // only updates Search, so no day is needed.
                combo_year.SelectedValue = dt1.Year;
                combo_month.SelectedValue = dt1.Month;

                if (combo_year.SelectedIndex > -1 && combo_month.SelectedIndex > -1)
                {
                    Button_Search_Click(null, null);
                }
                else
                {
                    // Default: 12 months before now, but not earlier than first_time. For example,
                    // a first_time 5 months ago starts at first_time's month; InitYear then moves
                    // the start to the 1st of that month.
                    DateTime dtnow = first_time;
                    if (DateTime.Now > first_time)
                    {
                        DateTime cp_dt1 = DateTime.Now.AddMonths(-12);
                        if (cp_dt1 > first_time)
                        {
                            dtnow = cp_dt1;
                        }
                        else
                        {
                            dtnow = first_time;
                        }
                    }
                    else
                    {
                        // Mirrored case: 12 months before first_time, but not earlier than now.
                        DateTime cp_dt1 = first_time.AddMonths(-12);
                        if (cp_dt1 > DateTime.Now)
                        {
                            dtnow = cp_dt1;
                        }
                        else
                        {
                            dtnow = DateTime.Now;
                        }

                    }
                    InitYear(dtnow);
                }
                timer.Interval = TimeSpan.FromMilliseconds(1);
                timer.Tick += new EventHandler(Timer_Tick);
                timer.Start();
            }
            catch (Exception ex)
            {
                DataCenter.Print("Year_Checked : " + ex.Message);
            }
        }

        //----------------------------------------------------------------------------
        private void bt_left_Click(object sender, RoutedEventArgs e)
        {
            string sdt1 = "";
            string sdt2 = "";
            // Month-column mode moves both ends back one month, keeping the 12-month span.
            if (rb_Year.IsChecked.Value)
            {
                dt1 = dt1.AddMonths(-1);
                sdt1 = dt1.ToString("yyyy/MM");
                dt2 = dt2.AddMonths(-1);
                sdt2 = dt2.ToString("yyyy/MM");
                run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                Left_Right_Button(1);
            }
            else if (rb_Quarter.IsChecked.Value)
            {
                // Week mode moves the start back 7 days, but not before the earlier bound
                // (first_time, or now in the mirrored case), then rebuilds the 12-week end from
                // the new start.
                DateTime dt3 = dt1.AddDays(-7);
                if (DateTime.Now > first_time)
                {
                    #region dtNow > dtApplicationTime
                    if (dt3 < first_time)
                    {
                        dt1 = first_time;
                    }
                    else
                    {
                        dt1 = dt3;
                    }
                    #endregion
                }
                else
                {
                    #region dtNow < dtApplicationTime
                    if (dt3 < DateTime.Now)
                    {
                        dt1 = DateTime.Now;
                    }
                    else
                    {
                        dt1 = dt3;
                    }
                    #endregion
                }
                sdt1 = dt1.ToString("yyyy/MM/dd");
                int year = dt1.Year;
                int month = dt1.Month;
                DateTime ldt1 = new DateTime(year, month, DateTime.DaysInMonth(year, month));
                // Weeks from dt1's week to the end of its month; for example, dt1 in week 2 of a
                // five-week month gives 4. The loop then adds following months as in
                // Button_Search_Click.
                int iweek = WeekOfMonth(ldt1) - WeekOfMonth(dt1) + 1;
                int iday = 0;

                for (int i = 1; i <= 3; i++)
                {
                    if (month + i <= 12)
                    {
                        int iday_count = DateTime.DaysInMonth(year, month + i);
                        dt2 = new DateTime(year, month + i, iday_count);
                        int iweek_count = WeekOfMonth(dt2);
                        if ((iweek + iweek_count) > 12)
                        {
                            int iweek2 = (iweek + iweek_count) - 12;
                            int iday2_count = iday_count - (iweek2 * 7);
                            int iday2_end = iday2_count;
                            if (iday2_count >= 0 && iday2_count < iday_count)
                            {
                                int iday2_count2 = ((iday2_count + 7) <= iday_count) ? 7 : (iday_count - iday2_count);
                                for (int id = 1; id <= iday2_count2; id++)
                                {
                                    DateTime dt4 = new DateTime(year, month + i, iday2_count + id);
                                    int iweek_count1 = WeekOfMonth(dt4);
                                    if ((iweek + iweek_count1) > 12)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        iday2_end = (iday2_count) + id;
                                    }
                                }
                            }
                            else
                            {
                                dt2 = new DateTime(year, month + i, 1);
                                iday = (int)(dt2.Date.DayOfWeek) + 1;
                                iday2_end = ((7 - iday) + 1);
                            }
                            // The trimmed end day is reached in either branch above before dt2 is
                            // fixed.
                            dt2 = new DateTime(year, month + i, iday2_end);
                            sdt2 = dt2.ToString("yyyy/MM/dd");
                            run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                            break;
                        }
                        else if ((iweek + iweek_count) == 12)
                        {
                            sdt2 = dt2.ToString("yyyy/MM/dd");
                            run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                            break;
                        }
                        else
                        {
                            iweek += iweek_count;
                        }
                    }
                    else
                    {
                        int year2 = year + 1;
                        int month2 = (month + i) - 12;
                        int iday_count = DateTime.DaysInMonth(year2, month2);
                        dt2 = new DateTime(year2, month2, iday_count);
                        int iweek_count = WeekOfMonth(dt2);
                        if ((iweek + iweek_count) > 12)
                        {
                            int iweek2 = (iweek + iweek_count) - 12;
                            int iday2_count = iday_count - (iweek2 * 7);
                            int iday2_end = iday2_count;
                            if (iday2_count >= 0 && iday2_count < iday_count)
                            {
                                int iday2_count2 = ((iday2_count + 7) <= iday_count) ? 7 : (iday_count - iday2_count);
                                for (int id = 1; id <= iday2_count2; id++)
                                {
                                    DateTime dt4 = new DateTime(year2, month2, iday2_count + id);
                                    int iweek_count1 = WeekOfMonth(dt4);
                                    if ((iweek + iweek_count1) > 12)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        iday2_end = (iday2_count) + id;
                                    }
                                }
                            }
                            else
                            {
                                dt2 = new DateTime(year2, month2, 1);
                                iday = (int)(dt2.Date.DayOfWeek) + 1;
                                iday2_end = ((7 - iday) + 1);
                            }
                            dt2 = new DateTime(year2, month2, iday2_end);
                            sdt2 = dt2.ToString("yyyy/MM/dd");
                            run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                            break;
                        }
                        else if ((iweek + iweek_count) == 12)
                        {
                            sdt2 = dt2.ToString("yyyy/MM/dd");
                            run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                            break;
                        }
                        else
                        {
                            iweek += iweek_count;
                        }
                    }
                }
                Left_Right_Button(2);
            }
            else
            {
                // Day mode shifts the 31-day window back by one day.
                dt1 = dt1.AddDays(-1);
                sdt1 = dt1.ToString("yyyy/MM/dd");
                dt2 = dt2.AddDays(-1);
                sdt2 = dt2.ToString("yyyy/MM/dd");
                run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                Left_Right_Button(2);
            }
            // Records are re-bucketed only when the last record read succeeded; otherwise only the
            // date text and the arrows change.
            if (breadRecord)
            {
                RefreshData();
            }
            #region Update Data
            // After moving, the search lists are reset to just the years, with month and day
            // disabled, so no pick from the old window stays selected.
            combo_year.SelectionChanged -= ComboBox_SelectionChanged_Year;
            combo_month.SelectionChanged -= ComboBox_SelectionChanged_Month;
            combo_day.SelectionChanged -= ComboBox_SelectionChanged_Day;
            combo_year.Items.Clear();
            combo_month.Items.Clear();
            combo_day.Items.Clear();
            if (DateTime.Now > first_time)
            {
                #region DateTime Now > Convert.ToDateTime(dateTime_TimerScheduler)
                if (DateTime.Now.Year > first_time.Year)
                {
                    for (int iy = first_time.Year; iy <= DateTime.Now.Year; iy++)
                    {
                        combo_year.Items.Add(iy);
                    }
                }
                else
                {
                    combo_year.Items.Add(first_time.Year);
                }
                #endregion
            }
            else
            {
                #region DateTime Now < Convert.ToDateTime(dateTime_TimerScheduler)
                if (first_time.Year > DateTime.Now.Year)
                {
                    for (int iy = DateTime.Now.Year; iy <= first_time.Year; iy++)
                    {
                        combo_year.Items.Add(iy);
                    }
                }
                else
                {
                    combo_year.Items.Add(DateTime.Now.Year);
                }
                #endregion
            }
            combo_year.SelectionChanged += ComboBox_SelectionChanged_Year;
            combo_month.SelectionChanged += ComboBox_SelectionChanged_Month;
            combo_day.SelectionChanged += ComboBox_SelectionChanged_Day;
            combo_month.IsEnabled = false;
            combo_day.IsEnabled = false;
            #endregion
        }

        //----------------------------------------------------------------------------
        private void bt_right_Click(object sender, RoutedEventArgs e)
        {
            string sdt1 = "";
            string sdt2 = "";
            if (rb_Year.IsChecked.Value)
            {
                // Mirrors the left button: one month forward for month columns, 7 days for weeks,
                // one day for days.
                dt1 = dt1.AddMonths(1);
                sdt1 = dt1.ToString("yyyy/MM");
                dt2 = dt2.AddMonths(1);
                sdt2 = dt2.ToString("yyyy/MM");
                run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                Left_Right_Button(1);
            }
            else if (rb_Quarter.IsChecked.Value)
            {
                // Week mode moves the start forward 7 days but not past the later bound: now, or
                // first_time in the mirrored case.
                DateTime dt3 = dt1.AddDays(7);
                if (DateTime.Now > first_time)
                {
                    #region dtNow > dtApplicationTime
                    if (dt3 > DateTime.Now)
                    {
                        dt1 = DateTime.Now;
                    }
                    else
                    {
                        dt1 = dt3;
                    }
                    #endregion
                }
                else
                {
                    #region dtNow < dtApplicationTime
                    if (dt3 > first_time)
                    {
                        dt1 = first_time;
                    }
                    else
                    {
                        dt1 = dt3;
                    }
                    #endregion
                }
                sdt1 = dt1.ToString("yyyy/MM/dd");
                int year = dt1.Year;
                int month = dt1.Month;
                DateTime ldt1 = new DateTime(year, month, DateTime.DaysInMonth(year, month));
                // Weeks left in dt1's month, followed by the same month walk as the left button.
                int iweek = WeekOfMonth(ldt1) - WeekOfMonth(dt1) + 1;
                int iday = 0;

                for (int i = 1; i <= 3; i++)
                {
                    if (month + i <= 12)
                    {
                        int iday_count = DateTime.DaysInMonth(year, month + i);
                        dt2 = new DateTime(year, month + i, iday_count);
                        int iweek_count = WeekOfMonth(dt2);
                        if ((iweek + iweek_count) > 12)
                        {
                            int iweek2 = (iweek + iweek_count) - 12;
                            int iday2_count = iday_count - (iweek2 * 7);
                            int iday2_end = iday2_count;
                            if (iday2_count >= 0 && iday2_count < iday_count)
                            {
                                int iday2_count2 = ((iday2_count + 7) <= iday_count) ? 7 : (iday_count - iday2_count);
                                for (int id = 1; id <= iday2_count2; id++)
                                {
                                    DateTime dt4 = new DateTime(year, month + i, iday2_count + id);
                                    int iweek_count1 = WeekOfMonth(dt4);
                                    if ((iweek + iweek_count1) > 12)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        iday2_end = (iday2_count) + id;
                                    }
                                }
                            }
                            else
                            {
                                dt2 = new DateTime(year, month + i, 1);
                                iday = (int)(dt2.Date.DayOfWeek) + 1;
                                iday2_end = ((7 - iday) + 1);
                            }
                            dt2 = new DateTime(year, month + i, iday2_end);
                            sdt2 = dt2.ToString("yyyy/MM/dd");
                            run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                            break;
                        }
                        else if ((iweek + iweek_count) == 12)
                        {
                            sdt2 = dt2.ToString("yyyy/MM/dd");
                            run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                            break;
                        }
                        else
                        {
                            iweek += iweek_count;
                        }
                    }
                    else
                    {
                        int year2 = year + 1;
                        int month2 = (month + i) - 12;
                        int iday_count = DateTime.DaysInMonth(year2, month2);
                        dt2 = new DateTime(year2, month2, iday_count);
                        int iweek_count = WeekOfMonth(dt2);
                        if ((iweek + iweek_count) > 12)
                        {
                            int iweek2 = (iweek + iweek_count) - 12;
                            int iday2_count = iday_count - (iweek2 * 7);
                            int iday2_end = iday2_count;
                            if (iday2_count >= 0 && iday2_count < iday_count)
                            {
                                int iday2_count2 = ((iday2_count + 7) <= iday_count) ? 7 : (iday_count - iday2_count);
                                for (int id = 1; id <= iday2_count2; id++)
                                {
                                    DateTime dt4 = new DateTime(year2, month2, iday2_count + id);
                                    int iweek_count1 = WeekOfMonth(dt4);
                                    if ((iweek + iweek_count1) > 12)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        iday2_end = (iday2_count) + id;
                                    }
                                }
                            }
                            else
                            {
                                dt2 = new DateTime(year2, month2, 1);
                                iday = (int)(dt2.Date.DayOfWeek) + 1;
                                iday2_end = ((7 - iday) + 1);
                            }
                            dt2 = new DateTime(year2, month2, iday2_end);
                            sdt2 = dt2.ToString("yyyy/MM/dd");
                            run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                            break;
                        }
                        else if ((iweek + iweek_count) == 12)
                        {
                            sdt2 = dt2.ToString("yyyy/MM/dd");
                            run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                            break;
                        }
                        else
                        {
                            iweek += iweek_count;
                        }
                    }
                }
                Left_Right_Button(2);
            }
            else
            {
                // Day mode shifts the 31-day window forward by one day.
                dt1 = dt1.AddDays(1);
                sdt1 = dt1.ToString("yyyy/MM/dd");
                dt2 = dt2.AddDays(1);
                sdt2 = dt2.ToString("yyyy/MM/dd");
                run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                Left_Right_Button(2);
            }
            // Re-bucketing again depends on the last successful record read.
            if (breadRecord)
            {
                RefreshData();
            }
            #region Update Data
            // The search lists are reset the same way as after the left button.
            combo_year.SelectionChanged -= ComboBox_SelectionChanged_Year;
            combo_month.SelectionChanged -= ComboBox_SelectionChanged_Month;
            combo_day.SelectionChanged -= ComboBox_SelectionChanged_Day;
            combo_year.Items.Clear();
            combo_month.Items.Clear();
            combo_day.Items.Clear();
            if (DateTime.Now > first_time)
            {
                #region DateTime Now > Convert.ToDateTime(dateTime_TimerScheduler)
                if (DateTime.Now.Year > first_time.Year)
                {
                    for (int iy = first_time.Year; iy <= DateTime.Now.Year; iy++)
                    {
                        combo_year.Items.Add(iy);
                    }
                }
                else
                {
                    combo_year.Items.Add(first_time.Year);
                }
                #endregion
            }
            else
            {
                #region DateTime Now < Convert.ToDateTime(dateTime_TimerScheduler)
                if (first_time.Year > DateTime.Now.Year)
                {
                    for (int iy = DateTime.Now.Year; iy <= first_time.Year; iy++)
                    {
                        combo_year.Items.Add(iy);
                    }
                }
                else
                {
                    combo_year.Items.Add(DateTime.Now.Year);
                }
                #endregion
            }
            combo_year.SelectionChanged += ComboBox_SelectionChanged_Year;
            combo_month.SelectionChanged += ComboBox_SelectionChanged_Month;
            combo_day.SelectionChanged += ComboBox_SelectionChanged_Day;
            combo_month.IsEnabled = false;
            combo_day.IsEnabled = false;
            #endregion
        }

        //----------------------------------------------------------------------------
        private void Left_Right_Button(int status)
        {
            // Status 1 compares year and month only; any other status compares down to the day.
            // Left is enabled while dt1 is after the earlier bound and right while dt1 is before
            // the later bound, the bounds being first_time and now in whichever order they fall.
            if (status == 1)
            {
                #region bt_left IsEnabled
                if (DateTime.Now > first_time)
                {
                    #region DateTime Now > Convert.ToDateTime(dateTime_TimerScheduler)
                    // Example: first_time in 2024-03. A dt1 in 2024-04 enables left, and a dt1 in
                    // 2024-03 disables it.
                    if (dt1.Year > first_time.Year)
                    {
                        bt_left.IsEnabled = true;
                    }
                    else
                    {
                        if (dt1.Year == first_time.Year)
                        {
                            if (dt1.Month > first_time.Month)
                            {
                                bt_left.IsEnabled = true;
                            }
                            else
                            {
                                bt_left.IsEnabled = false;
                            }
                        }
                        else
                        {
                            bt_left.IsEnabled = false;
                        }
                    }
                    #endregion
                }
                else
                {
                    #region DateTime.Now < first_time
                    // Mirrored case: now's year and month are the lower bound.
                    if (dt1.Year > DateTime.Now.Year)
                    {
                        bt_left.IsEnabled = true;
                    }
                    else
                    {
                        if (dt1.Year == DateTime.Now.Year)
                        {
                            if (dt1.Month > DateTime.Now.Month)
                            {
                                bt_left.IsEnabled = true;
                            }
                            else
                            {
                                bt_left.IsEnabled = false;
                            }
                        }
                        else
                        {
                            bt_left.IsEnabled = false;
                        }
                    }
                    #endregion
                }
                #endregion

                #region bt_right IsEnabled
                if (DateTime.Now > first_time)
                {
                    #region DateTime Now > Convert.ToDateTime(dateTime_TimerScheduler)
                    // Right stays enabled while dt1's month is before now's; at now's month the
                    // window cannot move further.
                    if (dt1.Year < DateTime.Now.Year)
                    {
                        bt_right.IsEnabled = true;
                    }
                    else
                    {
                        if (dt1.Year == DateTime.Now.Year)
                        {
                            if (dt1.Month < DateTime.Now.Month)
                            {
                                bt_right.IsEnabled = true;
                            }
                            else
                            {
                                bt_right.IsEnabled = false;
                            }
                        }
                        else
                        {
                            bt_right.IsEnabled = false;
                        }
                    }
                    #endregion
                }
                else
                {
                    #region DateTime.Now < first_time
                    // Mirrored case: first_time's year and month are the upper bound.
                    if (dt1.Year < first_time.Year)
                    {
                        bt_right.IsEnabled = true;
                    }
                    else
                    {
                        if (dt1.Year == first_time.Year)
                        {
                            if (dt1.Month < first_time.Month)
                            {
                                bt_right.IsEnabled = true;
                            }
                            else
                            {
                                bt_right.IsEnabled = false;
                            }
                        }
                        else
                        {
                            bt_right.IsEnabled = false;
                        }
                    }
                    #endregion
                }
                #endregion
            }
            else
            {
                #region bt_left IsEnabled
                if (DateTime.Now > first_time)
                {
                    #region DateTime Now > Convert.ToDateTime(dateTime_TimerScheduler)
                    // Day-level rule: left is enabled for any dt1 later than first_time's date.
                    // With first_time on 03-10, a dt1 on 03-11 enables it and one on 03-10
                    // disables it.
                    if (dt1.Year > first_time.Year)
                    {
                        bt_left.IsEnabled = true;
                    }
                    else
                    {
                        if (dt1.Year == first_time.Year)
                        {
                            if (dt1.Month > first_time.Month)
                            {
                                bt_left.IsEnabled = true;
                            }
                            else
                            {
                                if (dt1.Month == first_time.Month)
                                {
                                    if (dt1.Day > first_time.Day)
                                    {
                                        bt_left.IsEnabled = true;
                                    }
                                    else
                                    {
                                        bt_left.IsEnabled = false;
                                    }
                                }
                                else
                                {
                                    bt_left.IsEnabled = false;
                                }
                            }
                        }
                        else
                        {
                            bt_left.IsEnabled = false;
                        }
                    }
                    #endregion
                }
                else
                {
                    #region DateTime.Now < first_time
                    if (dt1.Year > DateTime.Now.Year)
                    {
                        bt_left.IsEnabled = true;
                    }
                    else
                    {
                        if (dt1.Year == DateTime.Now.Year)
                        {
                            if (dt1.Month > DateTime.Now.Month)
                            {
                                bt_left.IsEnabled = true;
                            }
                            else
                            {
                                if (dt1.Month == DateTime.Now.Month)
                                {
                                    if (dt1.Day > first_time.Day)
                                    {
                                        bt_left.IsEnabled = true;
                                    }
                                    else
                                    {
                                        bt_left.IsEnabled = false;
                                    }
                                }
                                else
                                {
                                    bt_left.IsEnabled = false;
                                }
                            }
                        }
                        else
                        {
                            bt_left.IsEnabled = false;
                        }
                    }
                    #endregion
                }
                #endregion

                #region bt_right IsEnabled
                if (DateTime.Now > first_time)
                {
                    #region DateTime Now > Convert.ToDateTime(dateTime_TimerScheduler)
                    // Right is enabled while dt1 is before today's date.
                    if (dt1.Year < DateTime.Now.Year)
                    {
                        bt_right.IsEnabled = true;
                    }
                    else
                    {
                        if (dt1.Year == DateTime.Now.Year)
                        {
                            if (dt1.Month < DateTime.Now.Month)
                            {
                                bt_right.IsEnabled = true;
                            }
                            else
                            {
                                if (dt1.Month == DateTime.Now.Month)
                                {
                                    if (dt1.Day < DateTime.Now.Day)
                                    {
                                        bt_right.IsEnabled = true;
                                    }
                                    else
                                    {
                                        bt_right.IsEnabled = false;
                                    }
                                }
                                else
                                {
                                    bt_right.IsEnabled = false;
                                }
                            }
                        }
                        else
                        {
                            bt_right.IsEnabled = false;
                        }
                    }
                    #endregion
                }
                else
                {
                    #region DateTime.Now < first_time
                    // Mirrored case: right is enabled while dt1 is before first_time's date.
                    if (dt1.Year < first_time.Year)
                    {
                        bt_right.IsEnabled = true;
                    }
                    else
                    {
                        if (dt1.Year == first_time.Year)
                        {
                            if (dt1.Month < first_time.Month)
                            {
                                bt_right.IsEnabled = true;
                            }
                            else
                            {
                                if (dt1.Month == first_time.Month)
                                {
                                    if (dt1.Day < first_time.Day)
                                    {
                                        bt_right.IsEnabled = true;
                                    }
                                    else
                                    {
                                        bt_right.IsEnabled = false;
                                    }
                                }
                                else
                                {
                                    bt_right.IsEnabled = false;
                                }
                            }
                        }
                        else
                        {
                            bt_right.IsEnabled = false;
                        }
                    }
                    #endregion
                }
                #endregion
            }
        }

        //----------------------------------------------------------------------------
        private void RefreshData()
        {
            // Rebuilds the column dates and labels for the active mode from dt1, sums each record
            // whose date falls in a column, and passes the sums to the visible view. Per record
            // the value is the average power (_Power over _Seconds) times whole hours, plus the
            // average times the minutes part over 60; for example, 180000 over 3720 s (1 h 2 min)
            // gives about 48.39 * (1 + 2/60) = 50.
            if (rb_Year.IsChecked.Value)
            {
                #region Update Display Date
                // Month-column mode: 12 columns, one per month from dt1, labelled with English
                // month abbreviations.
                for (int i = 0; i < 12; i++)
                {
                    TextBlocks_Record[i].Visibility = System.Windows.Visibility.Visible;
                    TextBlocks_Record[i].Width = 100;
                    TextBlocks_Record[i].Text = dt1.AddMonths(i).ToString("MMM", enCulture);
                    datetime_YearPower[i] = dt1.AddMonths(i);
                    // Each label is 128 plus the column spacing CalculBallPoint uses, minus half
                    // the 100-wide label, so its centre sits 128 to the right of its ball's x in
                    // the view.
                    TextBlocks_Record[i].Margin = new System.Windows.Thickness((128 + (133.23076923076923 * (i + 1))) - 50, 1466, 0, 0);
                }
                #endregion
                #region Caculate Power
                if (cJon_Profile.Array_StructData_Power != null && cJon_Profile.Array_StructData_Power.Length > 0)
                {
                    // The sums restart from zero. A record is added when its group's _Time_Year
                    // equals the column's year and its tick falls in the column's month.
                    Array.Clear(dYearPower, 0, 12);
                    for (int i = 0; i < cJon_Profile.Array_StructData_Power.Length; i++)
                    {
                        for (int i2 = 0; i2 < 12; i2++)
                        {
                            if (cJon_Profile.Array_StructData_Power[i]._Time_Year == datetime_YearPower[i2].Year)
                            {
                                if (cJon_Profile.Array_StructData_Power[i]._DateChart != null && cJon_Profile.Array_StructData_Power[i]._DateChart.Count > 0)
                                {
                                    foreach (StructData_Power.StructData_YearPower structData_YearPower in cJon_Profile.Array_StructData_Power[i]._DateChart)
                                    {
                                        // _Tick is read as DateTime ticks.
                                        DateTime dt = new DateTime(structData_YearPower._Tick);
                                        if (dt.Month == datetime_YearPower[i2].Month)
                                        {
                                            double totSec = structData_YearPower._Seconds; // Total second;
                                            double totWatt = 0;
                                            double totCurr = 0;
                                            if (structData_YearPower._Power > 0 && totSec > 0)
                                            {
                                                // Average power over the record's seconds; records
                                                // with no power or no seconds add nothing.
                                                totWatt = structData_YearPower._Power / totSec;
                                            }

                                            TimeSpan ts = TimeSpan.FromSeconds(totSec);
                                            totCurr = 0;
                                            if (totWatt > 0)
                                                totCurr = Convert.ToDouble((totWatt * Math.Floor(ts.TotalHours)) + (totWatt * ts.Minutes / 60));
                                            dYearPower[i2] += totCurr;
                                        }
                                    }
                                }
                            }
                            // A NaN sum is reset to 0 before it reaches the chart.
                            if (double.IsNaN(dYearPower[i2]))
                            {
                                dYearPower[i2] = 0;
                            }
                        }
                    }
                }
                else
                {
                    DataCenter.Print("keyValuePairs is null or count = 0");
                    DataCenter.iYearCount = 0;
                }
                #endregion
                // The count is set before CalculBallPoint, whose loop runs up to it, and before
                // the view reads its count.
                DataCenter.iYearCount = 12;
                CalculBallPoint();
                DataCenter._View_Record_Year.UpdateYearCount();
                for (int i = 0; i < DataCenter.iYearCount; i++)
                {
                    // Hands each sum to the view, which places and draws the ball.
                    DataCenter._View_Record_Year.SetYearBall(i, dYearPower[i]);
                }
            }
            else if (rb_Quarter.IsChecked.Value)
            {
                #region Update Display Date
                for (int i = 0; i < 12; i++)
                {
                    // Week mode uses the same 12 column positions and width as the month-column
                    // mode; the labels are filled below.
                    TextBlocks_Record[i].Visibility = System.Windows.Visibility.Visible;
                    TextBlocks_Record[i].Width = 100;
                    TextBlocks_Record[i].Margin = new System.Windows.Thickness((128 + (133.23076923076923 * (i + 1))) - 50, 1466, 0, 0);
                }
                // Builds 12 week columns. The first is the weeks left in dt1's month; then come
                // the weeks of the following months, until 12 are filled.
                int j = 0;
                int first_week = 0;
                int last_week = 0;
                // Example: dt1 is Wednesday the 15th of a month that starts on a Wednesday. That
                // covers weeks 3 to 5, and the columns start on the 15th, the 19th and the 26th.
                first_week = WeekOfMonth(dt1);
                last_week = WeekOfMonth(new DateTime(dt1.Year, dt1.Month, DateTime.DaysInMonth(dt1.Year, dt1.Month)));
                for (int iw = first_week; iw <= last_week; iw++)
                {
                    if (j == 0)
                    {
                        datetime_QuarterPower[j] = dt1;
                    }
                    else
                    {
                        DayOfWeek dayOfWeek = datetime_QuarterPower[j - 1].Date.DayOfWeek;
                        int iWeek = (int)(dayOfWeek) + 1;
                        // The next column starts on the Sunday after the previous start: day + 7 -
                        // weekday (Sunday 0), capped at the month's last day.
                        int iday = datetime_QuarterPower[j - 1].Day + (7 - iWeek) + 1;
                        if (iday > DateTime.DaysInMonth(datetime_QuarterPower[j - 1].Year, datetime_QuarterPower[j - 1].Month))
                        {
                            iday = DateTime.DaysInMonth(datetime_QuarterPower[j - 1].Year, datetime_QuarterPower[j - 1].Month);
                        }
                        datetime_QuarterPower[j] = new DateTime(datetime_QuarterPower[j - 1].Year, datetime_QuarterPower[j - 1].Month, iday);
                    }
                    // Labels read month/W plus the week number, such as 5/W3; tips in this mode
                    // reuse them.
                    TextBlocks_Record[j].Text = string.Format("{0}/W{1}", dt1.Month, iw);
                    j += 1;
                }
                // Following months fill the remaining columns up to 12, each starting on its 1st
                // and then stepping by Sundays.
                for (int i = 1; i <= 3; i++)
                {
                    if (j >= 12)
                    {
                        break;
                    }
                    // The local dt2 shadows the field. A month start past the window end,
                    // this.dt2, is replaced by this.dt2 itself.
                    DateTime dt2 = dt1.AddMonths(i);
                    if (dt2 > this.dt2)
                    {
                        dt2 = this.dt2;
                    }
                    else
                    {
                        dt2 = new DateTime(dt2.Year, dt2.Month, 1);
                    }
                    first_week = WeekOfMonth(dt2);
                    last_week = WeekOfMonth(new DateTime(dt2.Year, dt2.Month, DateTime.DaysInMonth(dt2.Year, dt2.Month)));
                    for (int iw = first_week; iw <= last_week; iw++)
                    {
                        if (j >= 12)
                        {
                            break;
                        }
                        if (iw == first_week)
                        {
                            // The first column of each following month starts on its 1st.
                            datetime_QuarterPower[j] = new DateTime(dt2.Year, dt2.Month, 1);
                        }
                        else
                        {
                            DayOfWeek dayOfWeek = datetime_QuarterPower[j - 1].Date.DayOfWeek;
                            int iWeek = (int)(dayOfWeek) + 1;
                            int iday = datetime_QuarterPower[j - 1].Day + (7 - iWeek) + 1;
                            if (iday > DateTime.DaysInMonth(datetime_QuarterPower[j - 1].Year, datetime_QuarterPower[j - 1].Month))
                            {
                                iday = DateTime.DaysInMonth(datetime_QuarterPower[j - 1].Year, datetime_QuarterPower[j - 1].Month);
                            }
                            datetime_QuarterPower[j] = new DateTime(datetime_QuarterPower[j - 1].Year, datetime_QuarterPower[j - 1].Month, iday);
                        }
                        TextBlocks_Record[j].Text = string.Format("{0}/W{1}", dt2.Month, iw);
                        j += 1;
                    }
                }
                #endregion
                #region Caculate Power
                if (cJon_Profile.Array_StructData_Power != null && cJon_Profile.Array_StructData_Power.Length > 0)
                {
                    Array.Clear(dQuarterPower, 0, 12);
                    for (int i = 0; i < cJon_Profile.Array_StructData_Power.Length; i++)
                    {
                        for (int i2 = 0; i2 < 12; i2++)
                        {
                            DayOfWeek dayOfWeek = datetime_QuarterPower[i2].Date.DayOfWeek;
                            int iWeek = (int)(dayOfWeek) + 1;
                            // Each column ends on the Saturday of its start's week, day + 6 -
                            // weekday, capped at the month's end. For example, a column starting
                            // on Sunday the 19th covers the 19th to the 25th.
                            int iday = datetime_QuarterPower[i2].Day + (7 - iWeek);
                            if (iday > DateTime.DaysInMonth(datetime_QuarterPower[i2].Year, datetime_QuarterPower[i2].Month))
                            {
                                iday = DateTime.DaysInMonth(datetime_QuarterPower[i2].Year, datetime_QuarterPower[i2].Month);
                            }
                            if (cJon_Profile.Array_StructData_Power[i]._Time_Year == datetime_QuarterPower[i2].Year)
                            {
                                if (cJon_Profile.Array_StructData_Power[i]._DateChart != null && cJon_Profile.Array_StructData_Power[i]._DateChart.Count > 0)
                                {
                                    foreach (StructData_Power.StructData_YearPower structData_YearPower in cJon_Profile.Array_StructData_Power[i]._DateChart)
                                    {

                                        DateTime dt = new DateTime(structData_YearPower._Tick);
                                        // A record counts when its month matches the column's and
                                        // its day lies from the column start through that
                                        // Saturday, inside a record group of the same year.
                                        if (dt.Month == datetime_QuarterPower[i2].Month && dt.Day >= datetime_QuarterPower[i2].Day && dt.Day <= iday)
                                        {
                                            double totSec = structData_YearPower._Seconds; // Total second;
                                            double totWatt = 0;
                                            double totCurr = 0;
                                            if (structData_YearPower._Power > 0 && totSec > 0)
                                            {
                                                totWatt = structData_YearPower._Power / totSec;
                                            }
                                            TimeSpan ts = TimeSpan.FromSeconds(totSec);
                                            totCurr = 0;
                                            if (totWatt > 0)
                                                totCurr = Convert.ToDouble((totWatt * Math.Floor(ts.TotalHours)) + (totWatt * ts.Minutes / 60));
                                            dQuarterPower[i2] += totCurr;
                                        }

                                    }
                                }
                            }
                            // A NaN sum is reset to 0 so it cannot reach the chart.
                            if (double.IsNaN(dQuarterPower[i2]))
                            {
                                dQuarterPower[i2] = 0;
                            }
                        }
                    }
                }
                else
                {
                    DataCenter.Print("keyValuePairs is null or count = 0");
                    DataCenter.iQuarterCount = 0;
                }
                #endregion
                // Set before CalculBallPoint and the view update, which both read it.
                DataCenter.iQuarterCount = 12;
                CalculBallPoint();
                DataCenter._View_Record_Quarter.UpdateQuarterCount();
                for (int i = 0; i < DataCenter.iQuarterCount; i++)
                {
                    DataCenter._View_Record_Quarter.SetQuarterBall(i, dQuarterPower[i]);
                }
            }
            else
            {
                #region Update Display Date
                for (int i = 0; i < 31; i++)
                {
                    TextBlocks_Record[i].Visibility = System.Windows.Visibility.Visible;
                    // Day mode: each label is 35 wide, so the 17.5 offset centres it on its
                    // column.
                    TextBlocks_Record[i].Width = 35;
                    // Labels show only the day number; the tip adds the month from dt1.
                    TextBlocks_Record[i].Text = dt1.AddDays(i).ToString("dd");
                    datetime_MonthPower[i] = dt1.AddDays(i);
                    // Same 128 offset as the other modes, with the 54.125 spacing CalculBallPoint
                    // uses for days.
                    TextBlocks_Record[i].Margin = new System.Windows.Thickness((128 + (54.125 * (i + 1))) - 17.5, 1466, 0, 0);
                }
                #endregion
                #region Caculate Power
                if (cJon_Profile.Array_StructData_Power != null && cJon_Profile.Array_StructData_Power.Length > 0)
                {
                    // The sums restart from zero; a record is added when its tick falls on the
                    // column's month and day within a group of the same year.
                    Array.Clear(dMonthPower, 0, 31);
                    for (int i = 0; i < cJon_Profile.Array_StructData_Power.Length; i++)
                    {
                        for (int i2 = 0; i2 < 31; i2++)
                        {
                            if (cJon_Profile.Array_StructData_Power[i]._Time_Year == datetime_MonthPower[i2].Year)
                            {
                                if (cJon_Profile.Array_StructData_Power[i]._DateChart != null && cJon_Profile.Array_StructData_Power[i]._DateChart.Count > 0)
                                {
                                    foreach (StructData_Power.StructData_YearPower structData_YearPower in cJon_Profile.Array_StructData_Power[i]._DateChart)
                                    {
                                        DateTime dt = new DateTime(structData_YearPower._Tick);
                                        if (dt.Month == datetime_MonthPower[i2].Month && dt.Day == datetime_MonthPower[i2].Day)
                                        {
                                            double totSec = structData_YearPower._Seconds; // Total second;
                                            double totWatt = 0;
                                            double totCurr = 0;
                                            if (structData_YearPower._Power > 0 && totSec > 0)
                                            {
                                                totWatt = structData_YearPower._Power / totSec;
                                            }
                                            TimeSpan ts = TimeSpan.FromSeconds(totSec);
                                            totCurr = 0;
                                            if (totWatt > 0)
                                                totCurr = Convert.ToDouble((totWatt * Math.Floor(ts.TotalHours)) + (totWatt * ts.Minutes / 60));
                                            dMonthPower[i2] += totCurr;
                                        }
                                    }
                                }
                            }
                            // A NaN sum is reset to 0 before drawing.
                            if (double.IsNaN(dMonthPower[i2]))
                            {
                                dMonthPower[i2] = 0;
                            }
                        }
                    }
                }
                else
                {
                    DataCenter.Print("keyValuePairs is null or count = 0");
                    DataCenter.iMonthCount = 0;
                }
                #endregion
                // Set before CalculBallPoint and the view update, which both read it.
                DataCenter.iMonthCount = 31;
                CalculBallPoint();
                DataCenter._View_Record_Month.UpdateMonthCount();
                for (int i = 0; i < DataCenter.iMonthCount; i++)
                {
                    DataCenter._View_Record_Month.SetMonthBall(i, dMonthPower[i]);
                }
            }
        }

        //----------------------------------------------------------------------------
        private void InitMonth(DateTime dateTime)
        {
            // Sets the 31-day window from the given date without going through the combos, then
            // shows and redraws it. The radio handler uses it when its default date cannot be
            // selected.
            int year = dateTime.Year;
            int month = dateTime.Month;
            int day = 0;
            string sdt1 = "";
            string sdt2 = "";
            day = dateTime.Day;
            // Only the date parts are used, so dt1 starts at midnight.
            dt1 = new DateTime(year, month, day);
            sdt1 = dt1.ToString("yyyy/MM/dd");
            // dt1 plus 30 gives 31 day columns including both ends.
            dt2 = dt1.AddDays(30);
            sdt2 = dt2.ToString("yyyy/MM/dd");
            run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
            // Status 2 limits the arrows by day.
            Left_Right_Button(2);
            tb_search_date.Visibility = Visibility.Visible;
            RefreshData();
        }

        private void btn_PowerSaving_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Shows the shared pop-up mask first; btn_Cancel2 and btn_Yes2 hide it again.
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                // With a new profile the power-saving page opens at once, as a fresh
                // UC_PowerSaving each time. Otherwise a confirmation appears, and bPowerSaving
                // records that the page should open after Yes.
                if (DataCenter.bHaveNewProfile)
                {
                    Canvas_PopMain_PowerSaving.Content = null;
                    Canvas_ChildContent_PowerSaving.Content = null;
                    // Both canvases are cleared first, so the old page is no longer shown before
                    // the new one is placed.
                    DataCenter._PowerSaving = new UC_PowerSaving();
                    Canvas_PopMain_PowerSaving.Content = DataCenter._PowerSaving;
                    Grid_PM_PowerSaving.Visibility = Visibility.Visible;
                }
                else
                {
                    bPowerSaving = true;
                    Grid_PopSavingModeMessage.Visibility = Visibility.Visible;
                }
            }
            catch (AccessViolationException ex)
            {
                DataCenter.Print("PowerSaving button : " + ex.Message);
            }
            catch (Exception ex)
            {
                DataCenter.Print("PowerSaving button : " + ex.Message);
            }
        }

        private void cb_PowerSaving_Checked(object sender, RoutedEventArgs e)
        {
            // Code that sets the box itself raises bCheckPowerSaving first, so only user changes
            // send a command. A checked box goes through CheckPowerSavingMode; an unchecked one
            // requests the balanced plan.
            if (!bCheckPowerSaving)
            {
                if (cb_PowerSaving.IsChecked.Value)
                    CheckPowerSavingMode();
                else
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetPowrePlan_Balance);
            }
        }

        private void CheckPowerSavingMode()
        {
            // Without a new profile a confirmation appears first, and btn_Yes2 sets it up. With
            // one, power saving is requested directly.
            if (!DataCenter.bHaveNewProfile)
            {
                Grid_PopSavingModeMessage.Visibility = Visibility.Visible;
            }
            else
            {
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetPowrePlan_PowerSaving);
            }
        }

        private void btn_Cancel2(object sender, RoutedEventArgs e)
        {
            // Cancelling hides the mask and the dialog and unchecks the box again.
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            Grid_PopSavingModeMessage.Visibility = Visibility.Collapsed;
            cb_PowerSaving.IsChecked = false;
        }

        private void btn_Yes2(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            Grid_PopSavingModeMessage.Visibility = Visibility.Collapsed;
            // Three commands are sent in this order: the PELRAVEL customisation, the default
            // customisation, then the power-saving plan.
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetPowerPlanCustomize_PELRAVEL);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetPowerPlanCustomize_Default);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetPowrePlan_PowerSaving);

            // The page opens only when the dialog came from the Power Saving button. The box is
            // then checked under the bCheckPowerSaving guard so no second plan command is sent.
            if (bPowerSaving)
            {
                bPowerSaving = false;
                Canvas_PopMain_PowerSaving.Content = null;
                Canvas_ChildContent_PowerSaving.Content = null;
                DataCenter._PowerSaving = new UC_PowerSaving();
                Canvas_PopMain_PowerSaving.Content = DataCenter._PowerSaving;
                Grid_PM_PowerSaving.Visibility = Visibility.Visible;
                bCheckPowerSaving = true;
                cb_PowerSaving.IsChecked = true;
                bCheckPowerSaving = false;
            }
            // After this, the button and the check box skip the dialog.
            DataCenter.bHaveNewProfile = true;
        }

        //----------------------------------------------------------------------------
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Opens the link target through the shell. Failures are logged, and the event is
                // marked handled either way so the navigation ends here.
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            }
            catch(Exception ex)
            {
                DataCenter.Print(ex.Message);
            }

            e.Handled = true;
        }

        //----------------------------------------------------------------------------
        private void InitQuarter(DateTime dateTime, int ioverweek = 1, int icurrentweek = 1)
        {
            // Computes the 12-week window from a month, a starting week and the month's remaining
            // week count, then shows and redraws it. The arithmetic matches the week branch of
            // Button_Search_Click, with ioverweek in place of the count taken from the list.
            int year = dateTime.Year;
            int month = dateTime.Month;
            int ioverweek1 = 0;
            string sdt1 = "";
            string sdt2 = "";
            ioverweek1 = ioverweek;
            DateTime dt3 = new DateTime(year, month, DateTime.DaysInMonth(year, month));
            // In now's month, or in first_time's month in the mirrored case, the count becomes all
            // of the month's week rows.
            if (DateTime.Now > first_time)
            {
                #region dtNow > dtApplicationTime
                if (year == DateTime.Now.Year)
                {
                    if (month == DateTime.Now.Month)
                    {
                        ioverweek1 = WeekOfMonth(dt3);
                    }
                }
                #endregion
            }
            else
            {
                #region dtNow < dtApplicationTime
                if (year == first_time.Year)
                {
                    if (month == first_time.Month)
                    {
                        ioverweek1 = WeekOfMonth(dt3);
                    }
                }
                #endregion
            }
            dt1 = new DateTime(year, month, 1);
            // Start of week icurrentweek. For example, week 2 of a month starting on a Friday
            // (iday 6) gives 7 - 6 + 2 = 3, the first Sunday.
            int iweek = (icurrentweek - 1);
            int iday = (int)(dt1.Date.DayOfWeek) + 1;
            int iday2 = (7 * iweek - iday) + 2;
            if (iday2 < 1)
            {
                iday2 = 1;
            }
            DateTime temp_dt1 = new DateTime(year, month, iday2);
            // Clamped to quarter_first_time, which rb_Quarter_Checked sets to dateTime, so the
            // window does not start before the date passed in.
            if (temp_dt1 < quarter_first_time)
            {
                dt1 = quarter_first_time;
                sdt1 = quarter_first_time.ToString("yyyy/MM/dd");
            }
            else
            {
                dt1 = temp_dt1;
                sdt1 = temp_dt1.ToString("yyyy/MM/dd");
            }

            // Adds up to three following months until 12 weeks are reached, trimming the last
            // month as in Button_Search_Click.
            for (int i = 1; i <= 3; i++)
            {
                if (month + i <= 12)
                {
                    int iday_count = DateTime.DaysInMonth(year, month + i);
                    dt2 = new DateTime(year, month + i, iday_count);
                    int iweek_count = WeekOfMonth(dt2);
                    if ((ioverweek1 + iweek_count) > 12)
                    {
                        int iweek2 = (ioverweek1 + iweek_count) - 12;
                        int iday2_count = iday_count - (iweek2 * 7);
                        int iday2_end = iday2_count;
                        if (iday2_count >= 0 && iday2_count < iday_count)
                        {
                            int iday2_count2 = ((iday2_count + 7) <= iday_count) ? 7 : (iday_count - iday2_count);
                            for (int id = 1; id <= iday2_count2; id++)
                            {
                                DateTime dt4 = new DateTime(year, month + i, iday2_count + id);
                                int iweek_count1 = WeekOfMonth(dt4);
                                if ((ioverweek1 + iweek_count1) > 12)
                                {
                                    break;
                                }
                                else
                                {
                                    iday2_end = (iday2_count) + id;
                                }
                            }
                        }
                        else
                        {
                            dt2 = new DateTime(year, month + i, 1);
                            iday = (int)(dt2.Date.DayOfWeek) + 1;
                            // When the trimmed point falls before the month starts, the window
                            // ends on the Saturday of the month's first week.
                            iday2_end = ((7 - iday) + 1);
                        }
                        dt2 = new DateTime(year, month + i, iday2_end);
                        sdt2 = dt2.ToString("yyyy/MM/dd");
                        run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                        break;
                    }
                    else if ((ioverweek1 + iweek_count) == 12)
                    {
                        sdt2 = dt2.ToString("yyyy/MM/dd");
                        run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                        break;
                    }
                    else
                    {
                        ioverweek1 += iweek_count;
                    }
                }
                else
                {
                    int year2 = year + 1;
                    int month2 = (month + i) - 12;
                    int iday_count = DateTime.DaysInMonth(year2, month2);
                    dt2 = new DateTime(year2, month2, iday_count);
                    int iweek_count = WeekOfMonth(dt2);
                    if ((ioverweek1 + iweek_count) > 12)
                    {
                        int iweek2 = (ioverweek1 + iweek_count) - 12;
                        int iday2_count = iday_count - (iweek2 * 7);
                        int iday2_end = iday2_count;
                        if (iday2_count >= 0 && iday2_count < iday_count)
                        {
                            int iday2_count2 = ((iday2_count + 7) <= iday_count) ? 7 : (iday_count - iday2_count);
                            for (int id = 1; id <= iday2_count2; id++)
                            {
                                DateTime dt4 = new DateTime(year2, month2, iday2_count + id);
                                int iweek_count1 = WeekOfMonth(dt4);
                                if ((ioverweek1 + iweek_count1) > 12)
                                {
                                    break;
                                }
                                else
                                {
                                    iday2_end = (iday2_count) + id;
                                }
                            }
                        }
                        else
                        {
                            dt2 = new DateTime(year2, month2, 1);
                            iday = (int)(dt2.Date.DayOfWeek) + 1;
                            iday2_end = ((7 - iday) + 1);
                        }
                        dt2 = new DateTime(year2, month2, iday2_end);
                        sdt2 = dt2.ToString("yyyy/MM/dd");
                        run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                        break;
                    }
                    else if ((ioverweek1 + iweek_count) == 12)
                    {
                        sdt2 = dt2.ToString("yyyy/MM/dd");
                        run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
                        break;
                    }
                    else
                    {
                        ioverweek1 += iweek_count;
                    }
                }
            }
            // Status 2 limits the arrows by day, as for the other week and day windows.
            Left_Right_Button(2);
            tb_search_date.Visibility = Visibility.Visible;
            RefreshData();
        }

        //----------------------------------------------------------------------------
        private void InitYear(DateTime dateTime)
        {
            // Window of 12 months from the 1st of the given month; status 1 makes the arrows move
            // by month.
            int year = dateTime.Year;
            int month = dateTime.Month;
            string sdt1 = "";
            string sdt2 = "";
            dt1 = new DateTime(year, month, 1);
            sdt1 = dt1.ToString("yyyy/MM");
            // For example, 2024/07 gives 2024/07~2025/06.
            dt2 = dt1.AddMonths(11);
            sdt2 = dt2.ToString("yyyy/MM");
            run_date.Text = string.Format("{0}~{1}", sdt1, sdt2);
            Left_Right_Button(1);
            tb_search_date.Visibility = Visibility.Visible;
            RefreshData();
        }
        /********************************************
         * 
         * Calculator Function
         * 
         * ******************************************/
        #region Calculator Function
        private void bt_Calculator_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Shows the mask and opens a fresh UC_Calculator in its pop-up each time; the
                // previous instance is removed from both canvases first.
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                Canvas_PopMain_Calculator.Content = null;
                Canvas_ChildContent_Calculator.Content = null;
                DataCenter._Calculator = new UC_Calculator();
                Canvas_PopMain_Calculator.Content = DataCenter._Calculator;
                Grid_PM_Calculator.Visibility = Visibility.Visible;
            }
            catch (AccessViolationException ex)
            {
                DataCenter.Print("Calculator button : " + ex.Message);
            }
            catch (Exception ex)
            {
                DataCenter.Print("Calculator button : " + ex.Message);
            }
        }

        #endregion
        private void bt_Energy_Click(object sender, RoutedEventArgs e)
        {
            Uri uri = new Uri("ms-settings:energyrecommendations");

            try
            {
                // Opens the Windows energy recommendations settings page through the WinRT
                // launcher. If that call throws, the same URI is handed to Process.Start.
                Windows.System.Launcher.LaunchUriAsync(uri);
            }
            catch(Exception ex)
            {
                DataCenter.Print(ex.Message);
                Process.Start(uri.OriginalString);
            }
        }

        /// <summary>
        /// Notify the Power Saving mode has changed.
        /// </summary>
        internal void EnableEventWatcher(object sender, EventArrivedEventArgs e)
        {
            // The WMI event may arrive off the UI thread, so the check box update is posted to the
            // dispatcher.
            Dispatcher.BeginInvoke((Action)delegate
            {
                try
                {
                    // A registry value of 1 marks the PELRAVEL power saver as on; any other value
                    // unchecks the box.
                    int mode = C_Registry.GetKeyIntValue("Component\\Power Meter", "PELRAVEL Power Saver");

                    // The guard keeps cb_PowerSaving_Checked from sending a plan command back
                    // while the box follows the system state.
                    bCheckPowerSaving = true;

                    cb_PowerSaving.IsChecked = (mode == 1);

                    bCheckPowerSaving = false;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            });
        }
    }
}
