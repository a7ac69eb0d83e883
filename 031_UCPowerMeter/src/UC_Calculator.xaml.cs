/*
 * Estimates energy use, carbon emissions and cost, either from a figure typed by the user or from
 * recorded power data for chosen dates, and shows the results with a comparison against an earlier
 * period. Loaded reads the emission and cost factors from the registry, and the numeric-only text
 * boxes write edited values back into fields when they lose focus. The date pickers and month
 * combo boxes fill dateTimeList, and CalculateTimeConsuming turns that list into a total in
 * dtimeconsuming2 by reading DataCenter._Power_Meter records. The Calculate click multiplies the
 * active total by each factor, switches the result panels and, in date mode, calls
 * Compared_Last_Period for the preceding period of equal length. The click then sends both factors
 * through CS_CommonAPI.C_Client. All handlers share the fields, so a result is only as current as
 * the events that last filled them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Globalization;
using System.Text;
using System.Windows.Input;

namespace UC_Power_Meter
{
    /// <summary>
    /// UC_Calculator.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Calculator : UserControl
    {
        /// <summary>
        /// Value parsed from tbx_timeconsuming in TextBox_LostFocus; it is the total used when the
        /// typed-value mode (cb_check2) is active.
        /// </summary>
        private double dtimeconsuming = 0;
        /// <summary>
        /// Total computed from recorded data for the days in dateTimeList; it is reset to 0 before
        /// each recompute and read by the Calculate click and Compared_Last_Period.
        /// </summary>
        private double dtimeconsuming2 = 0;
        /// <summary>
        /// Emission factor per unit of energy; a value above 0 switches the emission result on.
        /// Loaded reads it from the registry divided by 1000, and LostFocus reads it from its text
        /// box.
        /// </summary>
        private double dCarbonEmissions = 0;
        /// <summary>
        /// Cost factor per unit of energy, loaded and edited the same way as dCarbonEmissions; a
        /// value above 0 switches the amount result on.
        /// </summary>
        private double dCost = 0;
        /// <summary>
        /// Gate that bt_calculate_Click reads before it fills any result; it is set both by that
        /// handler and by TextBox_LostFocus, and is not bound to btn_Calculate.IsEnabled.
        /// </summary>
        private bool bBtn_Calculate_IsEnabled = false;
        /// <summary>
        /// Stays false until UserControl_Loaded finishes, so the SelectedDateChanged handlers
        /// ignore events raised while the pickers are set up.
        /// </summary>
        private bool binit = false;
        /// <summary>
        /// Set when a new start date is picked, so the CalendarClosed that follows skips repeating
        /// the Tag update and only clears the flag.
        /// </summary>
        private bool bStartDataChange = false;
        /// <summary>
        /// Same handshake as bStartDataChange, for the end picker.
        /// </summary>
        private bool bEndDataChange = false;
        /// <summary>
        /// Days whose records are summed; rebuilt by the combo and end-picker handlers before each
        /// CalculateTimeConsuming call.
        /// </summary>
        private List<DateTime> dateTimeList = new List<DateTime>();
        /// <summary>
        /// Fixed culture so picker Tags are always formatted with '/' as the date separator,
        /// whatever the user's culture.
        /// </summary>
        private CultureInfo enCulture = new CultureInfo("en-US");

        /// <summary>
        /// Caret rectangle in text box coordinates, from GetRectFromCharacterIndex.
        /// </summary>
        private Rect Rect_Caret = new Rect();
        /// <summary>
        /// Origin of the focused text box translated into Canvas_PopContent coordinates, used to
        /// place Border_Caret.
        /// </summary>
        private Point Point_Caret = new Point();
        /// <summary>
        /// True only while a text box has focus, so a selection change never shows the custom caret
        /// on an unfocused box.
        /// </summary>
        private bool GetTextBoxFocus = false;
        /// <summary>
        /// Last measured width of tb_tree; lets tb_tree_LayoutUpdated move img_tree only when the
        /// width really changes.
        /// </summary>
        private double currentwidth = 0;

        public UC_Calculator()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the stored factors, picks date mode by default and limits both pickers to the span
        /// from the recorded start up to now.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The registry holds integers scaled by 1000, so a stored 502 becomes 0.502 and is
            // shown as "0.502"; a stored value of 0 or less leaves the box empty.
            if (CS_CommonAPI.C_Registry.IsKeyNameExist(@"Component\Power Meter", "CarbonEmissions"))
            {
                dCarbonEmissions = Convert.ToDouble(CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Power Meter", "CarbonEmissions")) / 1000;
                if (dCarbonEmissions > 0)
                {
                    tbx_CarbonEmissions.Text = dCarbonEmissions.ToString("F3");
                }
                else
                {
                    tbx_CarbonEmissions.Text = string.Empty;
                }
            }

            if (CS_CommonAPI.C_Registry.IsKeyNameExist(@"Component\Power Meter", "Cost"))
            {
                dCost = Convert.ToDouble(CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Power Meter", "Cost")) / 1000;
                if (dCost > 0)
                {
                    tbx_Cost.Text = dCost.ToString("F3");
                }
                else
                {
                    tbx_Cost.Text = string.Empty;
                }
            }

            // Calculate starts enabled only if at least one factor is above zero.
            if (dCarbonEmissions > 0 || dCost > 0)
            {
                btn_Calculate.IsEnabled = true;
            }

            // Checking cb_check1 raises CheckBox1_Checked, which shows the date grid.
            cb_check1.IsChecked = true;

            // Read as DateTime ticks; a value of 0 or less falls back to today, which leaves only
            // today's date selectable.
            long recorddate = CS_CommonAPI.C_Registry.GetKeyLongValue(@"Component\Power Meter", "Record date");
            if (recorddate > 0)
            {
                startDatePicker.DisplayDateStart = new DateTime(recorddate);
            }
            else
            {
                startDatePicker.DisplayDateStart = DateTime.Now;
            }

            startDatePicker.DisplayDateEnd = DateTime.Now;
            // An empty Tag means no date has been chosen yet; bt_calculate_Click checks both Tags
            // before calculating in date mode.
            startDatePicker.Tag = string.Empty;
            endDatePicker.DisplayDateEnd = DateTime.Now;
            endDatePicker.Tag = string.Empty;
            // The end picker stays disabled until a start date exists, because its earliest date
            // comes from the start picker.
            endDatePicker.IsEnabled = false;
            // Set last so nothing done above triggers the date-changed logic.
            binit = true;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Hides the main UI's pop-up mask and collapses the calculator grid owned by the shared
        /// Power Meter view.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            DataCenter._Power_Meter.Grid_PM_Calculator.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Switches to date mode; only the checked state acts, so unchecking changes nothing here.
        /// </summary>
        private void CheckBox1_Checked(object sender, RoutedEventArgs e)
        {
            if (cb_check1.IsChecked.Value)
            {
                grid_date.Visibility = Visibility.Visible;
                grid_timeconsuming.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Switches to typed-value mode, the mirror of CheckBox1_Checked.
        /// </summary>
        private void CheckBox2_Checked(object sender, RoutedEventArgs e)
        {
            if (cb_check2.IsChecked.Value)
            {
                grid_date.Visibility = Visibility.Collapsed;
                grid_timeconsuming.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Rebuilds combo_date2 with the end dates offered after the start date chosen in
        /// combo_date1, stepping by whole months and stopping once a bound is passed.
        /// </summary>
        private void ComboBox_SelectionChanged_date1(object sender, SelectionChangedEventArgs e)
        {
            // Detached so the Clear and Add calls below do not fire the date2 handler on a
            // half-built list; it is attached again at the end.
            combo_date2.SelectionChanged -= new SelectionChangedEventHandler(ComboBox_SelectionChanged_date2);
            combo_date2.Items.Clear();
            DateTime dtsrt = default(DateTime);
            // A parse failure leaves dtsrt at its default value, so the list is then built from
            // that date.
            DateTime.TryParse(Convert.ToString(combo_date1.SelectedValue), out dtsrt);
            // The first candidate, one month after the start, is always added before the loop.
            combo_date2.Items.Add(dtsrt.AddMonths(1).ToString("yyyy-MM-dd"));

            DateTime dtsrt2 = default(DateTime);
            // The loop has no condition and ends only through a break once a month step passes the
            // bound.
            for (int x = 2; ; x += 1)
            {
                dtsrt2 = dtsrt.AddMonths(x);
                // The bound is now when now is later than first_time, and first_time otherwise.
                // With the start on the 15th and now between two and three months later, the list
                // is start+1 month, start+2 months, then the 1st of the month after now.
                if (DateTime.Now > DataCenter._Power_Meter.first_time)
                {
                    if (dtsrt2 > DateTime.Now)
                    {
                        // At x == 2 the list holds one entry. If that entry already passes the
                        // bound, nothing more is added; otherwise the two-month date is added
                        // once, with a check against duplicates.
                        if (x == 2)
                        {
                            if (dtsrt.AddMonths(1) > DateTime.Now)
                            {
                                break;
                            }
                            else
                            {
                                string strdt = dtsrt2.ToString("yyyy-MM-dd");
                                bool bnotest = false;
                                foreach (var item in combo_date2.Items)
                                {
                                    if (item.ToString().Equals(strdt))
                                    {
                                        bnotest = true;
                                        break;
                                    }
                                }
                                if (bnotest)
                                {
                                    break;
                                }
                                else
                                {
                                    combo_date2.Items.Add(strdt);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // For later steps the closing entry is the first day of the month
                            // after now rather than the exact month step.
                            DateTime dtnow = DateTime.Now.AddMonths(1);
                            string strdt = new DateTime(dtnow.Year, dtnow.Month, 1).ToString("yyyy-MM-dd");
                            bool bnotest = false;
                            foreach (var item in combo_date2.Items)
                            {
                                if (item.ToString().Equals(strdt))
                                {
                                    bnotest = true;
                                    break;
                                }
                            }
                            if (bnotest)
                            {
                                break;
                            }
                            else
                            {
                                combo_date2.Items.Add(strdt);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Month steps still inside the bound are added and the loop continues.
                        combo_date2.Items.Add(dtsrt2.ToString("yyyy-MM-dd"));
                    }
                }
                else
                {
                    // Same walk as above, with first_time as the bound.
                    if (dtsrt2 > DataCenter._Power_Meter.first_time)
                    {
                        if (x == 2)
                        {
                            if (dtsrt.AddMonths(1) > DataCenter._Power_Meter.first_time)
                            {
                                break;
                            }
                            else
                            {
                                string strdt = dtsrt2.ToString("yyyy-MM-dd");
                                bool bnotest = false;
                                foreach (var item in combo_date2.Items)
                                {
                                    if (item.ToString().Equals(strdt))
                                    {
                                        bnotest = true;
                                        break;
                                    }
                                }
                                if (bnotest)
                                {
                                    break;
                                }
                                else
                                {
                                    combo_date2.Items.Add(strdt);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Closing entry is the first day of the month after first_time.
                            DateTime dtnow = DataCenter._Power_Meter.first_time.AddMonths(1);
                            string strdt = new DateTime(dtnow.Year, dtnow.Month, 1).ToString("yyyy-MM-dd");
                            bool bnotest = false;
                            foreach (var item in combo_date2.Items)
                            {
                                if (item.ToString().Equals(strdt))
                                {
                                    bnotest = true;
                                    break;
                                }
                            }
                            if (bnotest)
                            {
                                break;
                            }
                            else
                            {
                                combo_date2.Items.Add(strdt);
                                break;
                            }
                        }
                    }
                    else
                    {
                        combo_date2.Items.Add(dtsrt2.ToString("yyyy-MM-dd"));
                    }
                }
            }
            // Reattached only after the list is complete.
            combo_date2.SelectionChanged += new SelectionChangedEventHandler(ComboBox_SelectionChanged_date2);
        }

        /// <summary>
        /// Builds the day list from the two combo selections and recomputes dtimeconsuming2 from
        /// it.
        /// </summary>
        private void ComboBox_SelectionChanged_date2(object sender, SelectionChangedEventArgs e)
        {
            dtimeconsuming2 = 0;
            dateTimeList.Clear();
            // Collects every parsable combo_date1 entry from the selected index to the end.
            for (int x = combo_date1.SelectedIndex; x < combo_date1.Items.Count; x++)
            {
                DateTime datetime;
                if (DateTime.TryParse((combo_date1.Items[x]).ToString(), out datetime))
                {
                    dateTimeList.Add(datetime);
                }
            }

            // Runs only when combo_date2 has more than one item; its last item is never visited.
            if (combo_date2.Items.Count - 1 > 0)
            {
                for (int x = combo_date2.SelectedIndex; x < combo_date2.Items.Count - 1; x++)
                {
                    DateTime datetime;
                    if (DateTime.TryParse((combo_date2.Items[x]).ToString(), out datetime))
                    {
                        // Each date2 entry from the selected index toggles membership: a date
                        // already present is removed and a new one is added. The strings carry no
                        // time, so matching compares midnight values.
                        if (dateTimeList.Contains(datetime))
                        {
                            dateTimeList.Remove(datetime);
                        }
                        else
                        {
                            dateTimeList.Add(datetime);
                        }
                    }
                }
            }

            // An empty list gives 0.
            dtimeconsuming2 = CalculateTimeConsuming(dateTimeList);
        }

        /// <summary>
        /// A new start date is stored in the Tag as "yyyy/MM/dd", then enables the end picker from
        /// that date and clears the end Tag so an end date must be chosen again.
        /// </summary>
        private void OnSelectedDateChanged_Start(object sender, SelectionChangedEventArgs e)
        {
            if (binit)
            {
                bStartDataChange = true;
                DateTime datetime_start;
                // Convert.ToDateTime returns DateTime.MinValue for a null selection.
                datetime_start = Convert.ToDateTime(startDatePicker.SelectedDate);
                startDatePicker.Tag = datetime_start.ToString("yyyy/MM/dd", enCulture);
                endDatePicker.IsEnabled = true;
                endDatePicker.DisplayDateStart = startDatePicker.SelectedDate;
                endDatePicker.Tag = string.Empty;
            }
        }

        /// <summary>
        /// Records the chosen end date in the Tag; the total itself is computed when the calendar
        /// closes.
        /// </summary>
        private void OnSelectedDateChanged_End(object sender, SelectionChangedEventArgs e)
        {
            if (binit)
            {
                bEndDataChange = true;
                DateTime datetime_end;
                datetime_end = Convert.ToDateTime(endDatePicker.SelectedDate);
                endDatePicker.Tag = datetime_end.ToString("yyyy/MM/dd", enCulture);
            }
        }

        /// <summary>
        /// If the calendar closes without a change event, the start setup is redone here and the
        /// end picker is also capped at now; after a change event the flag is only reset.
        /// </summary>
        private void startDatePicker_CalendarClosed(object sender, RoutedEventArgs e)
        {
            if (!bStartDataChange)
            {
                DateTime datetime_start;
                datetime_start = Convert.ToDateTime(startDatePicker.SelectedDate);
                startDatePicker.Tag = datetime_start.ToString("yyyy/MM/dd", enCulture);
                endDatePicker.IsEnabled = true;
                endDatePicker.DisplayDateStart = startDatePicker.SelectedDate;
                endDatePicker.DisplayDateEnd = DateTime.Now;
                endDatePicker.Tag = string.Empty;
            }
            else
            {
                bStartDataChange = false;
            }
        }

        /// <summary>
        /// Updates the end Tag the same way, then rebuilds the day list as every day from start to
        /// end inclusive and recomputes the total.
        /// </summary>
        private void endDatePicker_CalendarClosed(object sender, RoutedEventArgs e)
        {
            if (!bEndDataChange)
            {
                DateTime datetime_end;
                datetime_end = Convert.ToDateTime(endDatePicker.SelectedDate);
                endDatePicker.Tag = datetime_end.ToString("yyyy/MM/dd", enCulture);
            }
            else
            {
                bEndDataChange = false;
            }

            dtimeconsuming2 = 0;
            dateTimeList.Clear();
            DateTime datetime_start;
            TimeSpan ts;
            int iday;
            datetime_start = Convert.ToDateTime(startDatePicker.SelectedDate);
            ts = Convert.ToDateTime(endDatePicker.SelectedDate) - datetime_start;
            // Days are inclusive, so a start on the 1st and an end on the 3rd gives ts.Days = 2
            // and iday = 3. A missing end becomes MinValue, which makes iday negative and the list
            // empty.
            iday = ts.Days + 1;
            for (int x = 0; x < iday; x++)
            {
                dateTimeList.Add(datetime_start.AddDays(x));
            }
            dtimeconsuming2 = CalculateTimeConsuming(dateTimeList);
        }

        /// <summary>
        /// Sums energy over the given days from the records loaded by ReadRecord; it returns 0 for
        /// an empty list, a failed read or no record blocks.
        /// </summary>
        private double CalculateTimeConsuming(List<DateTime> dateTimeList)
        {
            double _re = 0;
            if (dateTimeList.Count > 0)
            {
                if (DataCenter._Power_Meter.ReadRecord())
                {
                    if (DataCenter._Power_Meter.cJon_Profile.Array_StructData_Power != null && DataCenter._Power_Meter.cJon_Profile.Array_StructData_Power.Length > 0)
                    {
                        DateTime dtrecord;

                        // Record blocks are matched by _Time_Year, then chart entries by the month
                        // and day of their tick. A day listed twice is counted twice.
                        for (int i = 0; i < DataCenter._Power_Meter.cJon_Profile.Array_StructData_Power.Length; i++)
                        {
                            for (int x = 0; x < dateTimeList.Count; x++)
                            {
                                if ((DataCenter._Power_Meter.cJon_Profile.Array_StructData_Power[i]._Time_Year == dateTimeList[x].Year) &&
                                DataCenter._Power_Meter.cJon_Profile.Array_StructData_Power[i]._DateChart != null &&
                                DataCenter._Power_Meter.cJon_Profile.Array_StructData_Power[i]._DateChart.Count > 0)
                                {
                                    foreach (var item in DataCenter._Power_Meter.cJon_Profile.Array_StructData_Power[i]._DateChart)
                                    {
                                        // _Tick holds DateTime ticks.
                                        dtrecord = new DateTime(item._Tick);
                                        if (dtrecord.Month == dateTimeList[x].Month)
                                        {
                                            if (dtrecord.Day == dateTimeList[x].Day)
                                            {
                                                double time = item._Seconds;
                                                double power = 0;
                                                // Average power is the stored _Power divided by the
                                                // entry's seconds; entries with no power or no
                                                // duration add nothing.
                                                if (item._Power > 0 && time > 0)
                                                {
                                                    power = item._Power / time;
                                                }
                                                System.TimeSpan ts = System.TimeSpan.FromSeconds(time);
                                                double dcost = 0;
                                                if (power > 0)
                                                {
                                                    // Energy is power times whole hours / 1000 plus
                                                    // power times the minute part / 60 / 1000; leftover
                                                    // seconds are dropped. For _Power 54,000,000 over
                                                    // 5400 s, power is 10000, which gives 10000*1/1000 +
                                                    // 10000*30/60/1000 = 15.
                                                    dcost = Convert.ToDouble(power * System.Math.Floor(ts.TotalHours) / 1000 + power * ts.Minutes / 60 / 1000);
                                                }
                                                _re += dcost;
                                            }
                                        }
                                    }
                                }

                                // A NaN resets the whole running total, not just the last entry.
                                if (Double.IsNaN(_re))
                                {
                                    _re = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Logged only when ReadRecord succeeded but returned no record blocks.
                        DataCenter.Print(string.Format("keyValuePairs is null or count = 0"));
                    }
                }
            }
            return _re;
        }

        /// <summary>
        /// Checks the inputs and fills the result panels, either from the typed value or from the
        /// date range. It then always sends both factors to the component.
        /// </summary>
        private void bt_calculate_Click(object sender, RoutedEventArgs e)
        {
            // With no factor above zero the button is disabled and no results are filled, but the
            // send at the end still runs.
            if (dCarbonEmissions > 0 || dCost > 0)
            {
                // Both factor boxes empty blocks calculation even when a field still holds a
                // value.
                if (string.IsNullOrEmpty(tbx_CarbonEmissions.Text) && string.IsNullOrEmpty(tbx_Cost.Text))
                {
                    grid_outcome.Visibility = Visibility.Collapsed;
                    bBtn_Calculate_IsEnabled = false;
                    Border_Compared.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // Typed-value mode needs text in tbx_timeconsuming.
                    if (cb_check2.IsChecked.Value)
                    {
                        if (string.IsNullOrEmpty(tbx_timeconsuming.Text))
                        {
                            grid_outcome.Visibility = Visibility.Collapsed;
                            bBtn_Calculate_IsEnabled = false;
                            Border_Compared.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            bBtn_Calculate_IsEnabled = true;
                        }
                    }
                    else if (cb_check1.IsChecked.Value)
                    {
                        // Date mode needs both Tags set, which the picker handlers do.
                        if (string.IsNullOrEmpty(Convert.ToString(startDatePicker.Tag)) || string.IsNullOrEmpty(Convert.ToString(endDatePicker.Tag)))
                        {
                            grid_outcome.Visibility = Visibility.Collapsed;
                            bBtn_Calculate_IsEnabled = false;
                            Border_Compared.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            bBtn_Calculate_IsEnabled = true;
                        }
                    }
                }
            }
            else
            {
                btn_Calculate.IsEnabled = false;
            }

            // Results are filled only when the checks above passed.
            if (bBtn_Calculate_IsEnabled)
            {
                // The typed-value mode never shows the comparison or tree panels.
                if (cb_check2.IsChecked.Value)
                {
                    sp_compared.Visibility = Visibility.Collapsed;
                    border_tree.Visibility = Visibility.Collapsed;
                    img_tree.Visibility = Visibility.Collapsed;
                    Border_Compared.Visibility = Visibility.Collapsed;
                    if (string.IsNullOrEmpty(tbx_timeconsuming.Text))
                    {
                        grid_outcome.Visibility = Visibility.Collapsed;
                        bBtn_Calculate_IsEnabled = false;
                        Border_Compared.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        bBtn_Calculate_IsEnabled = true;
                        // Option is a bit mask: 1 for emission, 2 for cost, 3 for both; it selects
                        // which result grids and separator lines show.
                        int option = 0;
                        if (dCarbonEmissions > 0)
                        {
                            option += 1;
                            // For example, dtimeconsuming 100 and factor 0.502 give 50.2, shown as
                            // "50". Math.Round uses banker's rounding by default.
                            run_emission.Text = Math.Round(dtimeconsuming * dCarbonEmissions).ToString();
                        }
                        if (dCost > 0)
                        {
                            option += 2;
                            run_amount.Text = Math.Round(dtimeconsuming * dCost).ToString();
                        }

                        // Option is always above 0 here, because the outer check required a
                        // factor.
                        if (option > 0)
                        {
                            grid_outcome.Visibility = Visibility.Visible;
                            if (option < 3)
                            {
                                if (option == 1)
                                {
                                    grid_energy.Visibility = Visibility.Collapsed;
                                    grid_emission.Visibility = Visibility.Visible;
                                    grid_amount.Visibility = Visibility.Collapsed;
                                }
                                else
                                {
                                    grid_energy.Visibility = Visibility.Collapsed;
                                    grid_emission.Visibility = Visibility.Collapsed;
                                    grid_amount.Visibility = Visibility.Visible;
                                }
                                line1.Visibility = Visibility.Collapsed;
                                line2.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                grid_energy.Visibility = Visibility.Collapsed;
                                grid_emission.Visibility = Visibility.Visible;
                                grid_amount.Visibility = Visibility.Visible;
                                line1.Visibility = Visibility.Collapsed;
                                line2.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            grid_outcome.Visibility = Visibility.Collapsed;
                            bBtn_Calculate_IsEnabled = false;
                            Border_Compared.Visibility = Visibility.Collapsed;
                        }
                    }
                }
                else if (cb_check1.IsChecked.Value)
                {
                    // A null SelectedDate converts to an empty string.
                    string startValue = Convert.ToString(startDatePicker.SelectedDate);
                    string endValue = Convert.ToString(endDatePicker.SelectedDate);
                    if (string.IsNullOrEmpty(startValue) || string.IsNullOrEmpty(endValue))
                    {
                        grid_outcome.Visibility = Visibility.Collapsed;
                        bBtn_Calculate_IsEnabled = false;
                        sp_compared.Visibility = Visibility.Collapsed;
                        border_tree.Visibility = Visibility.Collapsed;
                        img_tree.Visibility = Visibility.Collapsed;
                        Border_Compared.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        DataCenter.Print(string.Format("time power : {0}", dtimeconsuming2));
                        bBtn_Calculate_IsEnabled = true;
                        // Date mode also shows the energy total itself.
                        run_energy.Text = Math.Round(dtimeconsuming2).ToString();
                        int option = 0;
                        if (dCarbonEmissions > 0)
                        {
                            option += 1;
                            run_emission.Text = Math.Round(dtimeconsuming2 * dCarbonEmissions).ToString();
                        }
                        if (dCost > 0)
                        {
                            option += 2;
                            run_amount.Text = Math.Round(dtimeconsuming2 * dCost).ToString();
                        }

                        // The comparison panels are shown here, and are collapsed again below when
                        // no emission factor is set.
                        if (option > 0)
                        {
                            grid_outcome.Visibility = Visibility.Visible;
                            sp_compared.Visibility = Visibility.Visible;
                            border_tree.Visibility = Visibility.Visible;
                            Border_Compared.Visibility = Visibility.Visible;
                            if (option < 3)
                            {
                                if (option == 1)
                                {
                                    grid_energy.Visibility = Visibility.Visible;
                                    grid_emission.Visibility = Visibility.Visible;
                                    grid_amount.Visibility = Visibility.Collapsed;

                                    grid_energy_compared.Visibility = Visibility.Visible;
                                    grid_emission_compared.Visibility = Visibility.Visible;
                                    grid_amount_compared.Visibility = Visibility.Collapsed;
                                }
                                else
                                {
                                    grid_energy.Visibility = Visibility.Visible;
                                    grid_emission.Visibility = Visibility.Collapsed;
                                    grid_amount.Visibility = Visibility.Visible;

                                    grid_energy_compared.Visibility = Visibility.Visible;
                                    grid_emission_compared.Visibility = Visibility.Collapsed;
                                    grid_amount_compared.Visibility = Visibility.Visible;
                                }
                                line1.Visibility = Visibility.Visible;
                                line2.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                grid_energy.Visibility = Visibility.Visible;
                                grid_emission.Visibility = Visibility.Visible;
                                grid_amount.Visibility = Visibility.Visible;

                                grid_energy_compared.Visibility = Visibility.Visible;
                                grid_emission_compared.Visibility = Visibility.Visible;
                                grid_amount_compared.Visibility = Visibility.Visible;

                                line1.Visibility = Visibility.Visible;
                                line2.Visibility = Visibility.Visible;
                            }

                            // The comparison is computed only when an emission factor is set;
                            // dCost alone shows plain results.
                            if (dCarbonEmissions > 0)
                            {
                                double dcompare = Compared_Last_Period();
                                // A value of 0 means the earlier period starts before the recorded
                                // data, so '?' placeholders are shown and the text spans columns 1
                                // to 3.
                                if (dcompare == 0)
                                {
                                    img_tree.Visibility = Visibility.Collapsed;
                                    img_energy_compared.Visibility = Visibility.Collapsed;
                                    img_emission_compared.Visibility = Visibility.Collapsed;
                                    img_amount_compared.Visibility = Visibility.Collapsed;
                                    border_energy_compared.Background = TryFindResource("Compared_border_bg_nor") as SolidColorBrush;
                                    border_emission_compared.Background = TryFindResource("Compared_border_bg_nor") as SolidColorBrush;
                                    border_amount_compared.Background = TryFindResource("Compared_border_bg_nor") as SolidColorBrush;
                                    tb_energy_compared.SetResourceReference(TextBlock.StyleProperty, "Style_Power_Meter_TextBlock_Unit_28");
                                    tb_emission_compared.SetResourceReference(TextBlock.StyleProperty, "Style_Power_Meter_TextBlock_Unit_28");
                                    tb_amount_compared.SetResourceReference(TextBlock.StyleProperty, "Style_Power_Meter_TextBlock_Unit_28");
                                    tb_energy_compared.Text = "? " + Convert.ToString(TryFindResource("T_PM_PerKWh"));
                                    tb_emission_compared.Text = "? kg CO2e";
                                    tb_amount_compared.Text = "$ ?";

                                    tb_tree.Text = Convert.ToString(TryFindResource("T_PM_Carbon_Desc5"));

                                    Grid.SetColumn(border_tb_energy_compared, 1);
                                    Grid.SetColumn(border_tb_emission_compared, 1);
                                    Grid.SetColumn(border_tb_amount_compared, 1);
                                    Grid.SetColumnSpan(border_tb_energy_compared, 3);
                                    Grid.SetColumnSpan(border_tb_emission_compared, 3);
                                    Grid.SetColumnSpan(border_tb_amount_compared, 3);
                                }
                                else
                                {
                                    img_tree.Visibility = Visibility.Visible;
                                    img_energy_compared.Visibility = Visibility.Visible;
                                    img_emission_compared.Visibility = Visibility.Visible;
                                    img_amount_compared.Visibility = Visibility.Visible;

                                    img_tree.Visibility = Visibility.Visible;

                                    // With a real comparison the text moves to column 3 so the
                                    // icons in the earlier columns are visible.
                                    Grid.SetColumn(border_tb_energy_compared, 3);
                                    Grid.SetColumn(border_tb_emission_compared, 3);
                                    Grid.SetColumn(border_tb_amount_compared, 3);
                                    Grid.SetColumnSpan(border_tb_energy_compared, 1);
                                    Grid.SetColumnSpan(border_tb_emission_compared, 1);
                                    Grid.SetColumnSpan(border_tb_amount_compared, 1);
                                    // A positive difference means the current period used more
                                    // than the earlier one; a negative one means less.
                                    if (dcompare > 0)
                                    {
                                        tb_energy_compared.SetResourceReference(TextBlock.StyleProperty, "Style_Power_Meter_TextBlock_28_Red");
                                        tb_emission_compared.SetResourceReference(TextBlock.StyleProperty, "Style_Power_Meter_TextBlock_28_Red");
                                        tb_amount_compared.SetResourceReference(TextBlock.StyleProperty, "Style_Power_Meter_TextBlock_28_Red");
                                        border_energy_compared.Background = TryFindResource("Compared_border_bg_increased") as SolidColorBrush;
                                        border_emission_compared.Background = TryFindResource("Compared_border_bg_increased") as SolidColorBrush;
                                        border_amount_compared.Background = TryFindResource("Compared_border_bg_increased") as SolidColorBrush;

                                        img_tree.SetResourceReference(Image.SourceProperty, "PNG_img_increased");
                                        img_energy_compared.SetResourceReference(Image.SourceProperty, "PNG_ic_increased");
                                        img_emission_compared.SetResourceReference(Image.SourceProperty, "PNG_ic_increased");
                                        img_amount_compared.SetResourceReference(Image.SourceProperty, "PNG_ic_increased");

                                        string strtree = Convert.ToString(TryFindResource("T_PM_Carbon_Desc3"));
                                        tb_tree.Inlines.Clear();

                                        // The resource text carries "AAA" and "BBB" markers; the
                                        // text is split around them and the two computed numbers
                                        // are inserted in their place. Both markers must exist, or
                                        // Substring throws.
                                        Run run1 = new Run(strtree.Substring(0, strtree.IndexOf("AAA")));
                                        Run run2 = new Run(System.Math.Round(dcompare * dCarbonEmissions).ToString());
                                        run2.SetResourceReference(TextBlock.StyleProperty, "Style_Power_Meter_Run_40_Red");
                                        // Length of the text between the markers: start of BBB
                                        // minus start of AAA minus the 3 marker characters.
                                        int ilenofTree = strtree.IndexOf("BBB") - strtree.IndexOf("AAA") - 3;
                                        Run run3 = new Run(strtree.Substring(strtree.IndexOf("AAA") + 3, ilenofTree));
                                        // For example, dcompare 40 and factor 0.5 give run2 "20"
                                        // and run4 Math.Round(20/22) = "1".
                                        Run run4 = new Run(System.Math.Round(dcompare * dCarbonEmissions / 22).ToString());
                                        run4.SetResourceReference(TextBlock.StyleProperty, "Style_Power_Meter_Run_40_Red");
                                        ilenofTree = strtree.Length - strtree.IndexOf("BBB") - 3;
                                        Run run5 = new Run(strtree.Substring(strtree.IndexOf("BBB") + 3, ilenofTree));

                                        tb_tree.Inlines.Add(run1);
                                        tb_tree.Inlines.Add(run2);
                                        tb_tree.Inlines.Add(run3);
                                        tb_tree.Inlines.Add(run4);
                                        tb_tree.Inlines.Add(run5);

                                        tb_energy_compared.Text = System.Math.Round(dcompare) + " " + Convert.ToString(TryFindResource("T_PM_PerKWh"));
                                        tb_emission_compared.Text = System.Math.Round(dcompare * dCarbonEmissions) + " kg CO2e";
                                        tb_amount_compared.Text = "$ " + System.Math.Round(dcompare * dCost);
                                    }
                                    else
                                    {
                                        tb_energy_compared.SetResourceReference(TextBlock.StyleProperty, "Style_Power_Meter_TextBlock_28_Green");
                                        tb_emission_compared.SetResourceReference(TextBlock.StyleProperty, "Style_Power_Meter_TextBlock_28_Green");
                                        tb_amount_compared.SetResourceReference(TextBlock.StyleProperty, "Style_Power_Meter_TextBlock_28_Green");
                                        border_energy_compared.Background = TryFindResource("Compared_border_bg_reduced") as SolidColorBrush;
                                        border_emission_compared.Background = TryFindResource("Compared_border_bg_reduced") as SolidColorBrush;
                                        border_amount_compared.Background = TryFindResource("Compared_border_bg_reduced") as SolidColorBrush;

                                        img_tree.SetResourceReference(Image.SourceProperty, "PNG_img_reduced");
                                        img_energy_compared.SetResourceReference(Image.SourceProperty, "PNG_ic_reduced");
                                        img_emission_compared.SetResourceReference(Image.SourceProperty, "PNG_ic_reduced");
                                        img_amount_compared.SetResourceReference(Image.SourceProperty, "PNG_ic_reduced");

                                        string strtree = Convert.ToString(TryFindResource("T_PM_Carbon_Desc4"));
                                        tb_tree.Inlines.Clear();

                                        Run run1 = new Run(strtree.Substring(0, strtree.IndexOf("AAA")));
                                        // The difference is negated so the reduced amounts show as
                                        // positive numbers.
                                        Run run2 = new Run(System.Math.Round(-dcompare * dCarbonEmissions).ToString());
                                        run2.SetResourceReference(TextBlock.StyleProperty, "Style_Power_Meter_Run_40_Red");
                                        int ilenofTree = strtree.IndexOf("BBB") - strtree.IndexOf("AAA") - 3;
                                        Run run3 = new Run(strtree.Substring(strtree.IndexOf("AAA") + 3, ilenofTree));
                                        Run run4 = new Run(System.Math.Round(-dcompare * dCarbonEmissions / 22).ToString());
                                        run4.SetResourceReference(TextBlock.StyleProperty, "Style_Power_Meter_Run_40_Red");
                                        ilenofTree = strtree.Length - strtree.IndexOf("BBB") - 3;
                                        Run run5 = new Run(strtree.Substring(strtree.IndexOf("BBB") + 3, ilenofTree));

                                        tb_tree.Inlines.Add(run1);
                                        tb_tree.Inlines.Add(run2);
                                        tb_tree.Inlines.Add(run3);
                                        tb_tree.Inlines.Add(run4);
                                        tb_tree.Inlines.Add(run5);

                                        tb_energy_compared.Text = System.Math.Round(-dcompare) + " " + Convert.ToString(TryFindResource("T_PM_PerKWh"));
                                        tb_emission_compared.Text = System.Math.Round(-dcompare * dCarbonEmissions) + " kg CO2e";
                                        tb_amount_compared.Text = "$ " + System.Math.Round(-dcompare * dCost);
                                    }
                                }
                            }
                            else
                            {
                                sp_compared.Visibility = Visibility.Collapsed;
                                border_tree.Visibility = Visibility.Collapsed;
                                img_tree.Visibility = Visibility.Collapsed;
                                Border_Compared.Visibility = Visibility.Collapsed;
                            }
                        }
                        else
                        {
                            grid_outcome.Visibility = Visibility.Collapsed;
                            bBtn_Calculate_IsEnabled = false;
                            sp_compared.Visibility = Visibility.Collapsed;
                            border_tree.Visibility = Visibility.Collapsed;
                            img_tree.Visibility = Visibility.Collapsed;
                            Border_Compared.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }

            // Factors are sent back scaled by 1000, matching how Loaded reads them; 0.502 and 3.5
            // become "502;3500". A disabled factor is sent as 0.
            byte[] cmddata = Encoding.UTF8.GetBytes(string.Format("{0};{1}",
                (dCarbonEmissions > 0 ? Convert.ToUInt32(dCarbonEmissions * 1000) : 0),
                (dCost > 0 ? Convert.ToUInt32(dCost * 1000) : 0)));
            // Resizing keeps the first 6 bytes of the command and appends the text after them.
            Array.Resize(ref DataCenter.CMD_SetPowerPlanCalculate, 6 + cmddata.Length);
            Array.Copy(cmddata, 0, DataCenter.CMD_SetPowerPlanCalculate, 6, cmddata.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetPowerPlanCalculate);
        }

        /// <summary>
        /// Returns the current total minus the total of the equal-length period just before the
        /// start date, or 0 when that period reaches before the record bound.
        /// </summary>
        private double Compared_Last_Period()
        {
            double _re = 0;
            DateTime datetime_start;
            TimeSpan ts;
            int iday;
            datetime_start = Convert.ToDateTime(startDatePicker.SelectedDate);
            ts = Convert.ToDateTime(endDatePicker.SelectedDate) - datetime_start;
            // Inclusive day count, as in endDatePicker_CalendarClosed.
            iday = ts.Days + 1;

            DateTime dtCompare = default(DateTime);
            // The bound is first_time when now is later, and now otherwise.
            if (DateTime.Now > DataCenter._Power_Meter.first_time)
            {
                dtCompare = DataCenter._Power_Meter.first_time;
            }
            else
            {
                dtCompare = DateTime.Now;
            }

            // The earlier period ends the day before the start; start on the 10th and end on the
            // 12th gives iday 3, and days 7, 8 and 9 are compared.
            DateTime curday = datetime_start.AddDays(-iday);
            // The earlier period counts when its first day falls after the bound or on the bound's
            // calendar day.
            if ((curday > dtCompare) ||
                (curday.Year == dtCompare.Year &&
                curday.Month == dtCompare.Month &&
                curday.Day == dtCompare.Day))
            {
                List<DateTime> lCurDateTime = new List<DateTime>();
                for (int x = 0; x < iday; x++)
                {
                    lCurDateTime.Add(curday.AddDays(x));
                }

                double currenttimeconsumption = CalculateTimeConsuming(lCurDateTime);

                // Uses dtimeconsuming2, so that total must already match the current picker range.
                _re = dtimeconsuming2 - currenttimeconsumption;
                // An exact tie is turned into a tiny negative so the caller shows it as reduced
                // rather than as missing data.
                if (_re == 0)
                {
                    _re = -0.0001;
                }
            }

            return _re;
        }

        //限制使用者除了指定格式外不可輸入文字
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Any held modifier rejects the key, which also blocks shifted characters and Ctrl
            // shortcuts.
            if (!Keyboard.Modifiers.Equals(ModifierKeys.None))
            {
                e.Handled = true;
                return;
            }

            // Only one decimal point is allowed per box.
            if (e.Key.Equals(Key.Decimal) || e.Key.Equals(Key.OemPeriod))
            {
                if ((sender as TextBox).Text.Contains("."))
                {
                    e.Handled = true;
                }
            }

            // Only digits, the decimal point and editing or navigation keys get through.
            if (!((e.Key >= Key.D0 && e.Key <= Key.D9) ||
                (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) ||
                e.Key.Equals(Key.Decimal) ||
                e.Key.Equals(Key.OemPeriod) ||
                e.Key.Equals(Key.Back) ||
                e.Key.Equals(Key.Left) ||
                e.Key.Equals(Key.Right) ||
                e.Key.Equals(Key.Home) ||
                e.Key.Equals(Key.End) ||
                e.Key.Equals(Key.Delete)))
            {
                e.Handled = true;
            }

            // Runs for every key press, including rejected ones.
            btn_Calculate.IsEnabled = true;
        }

        //禁止貼上
        private void TextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Pasted text would skip the key filter above.
            if (e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }

        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Keeps the custom caret in step with selection changes.
            ChangeCaretPos(sender as TextBox);
        }

        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // Layout may not be ready yet, in which case the rectangle has infinite coordinates
            // and the caret stays where it was.
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (!(Double.IsInfinity(Rect_Caret.X) || Double.IsInfinity(Rect_Caret.Y)))
            {
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                    Border_Caret.Visibility = Visibility.Visible;

                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), Canvas_PopContent);
                // The caret border is 8 px shorter than the line and moved down 4 px, so it is
                // inset 4 px at top and bottom.
                Border_Caret.Height = Rect_Caret.Height - 8;

                // Position is the text box origin in Canvas_PopContent plus the caret offset
                // inside the box.
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Set before ChangeCaretPos so the caret becomes visible at once.
            GetTextBoxFocus = true;
            ChangeCaretPos(sender as TextBox);
        }

        private void tb_tree_LayoutUpdated(object sender, EventArgs e)
        {
            // LayoutUpdated fires on any layout pass, so img_tree is moved only when tb_tree's
            // width changes.
            if (currentwidth != tb_tree.ActualWidth)
            {
                currentwidth = tb_tree.ActualWidth;
                // Left gap of the centred text: a grid 800 wide and text 400 wide give x = 200, so
                // the image margin left is 650 and its top is 200.
                double x = (grid_outcome.Width - tb_tree.ActualWidth) / 2;
                img_tree.Margin = new Thickness(x + tb_tree.ActualWidth + 50, 200, 0, 0);
            }
        }

        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Hides the custom caret, writes the edited box's value into its field, then
            // recomputes the calculate gate.
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
            TextBox tb = sender as TextBox;
            string strtmp = string.Empty;
            string strtmp2 = string.Empty;
            string strtmp3 = string.Empty;
            switch (tb.Name)
            {
                case "tbx_timeconsuming":
                    strtmp = tb.Text;
                    if (!string.IsNullOrEmpty(strtmp))
                    {
                        // TryParse sets the field to 0 when the text does not parse.
                        double.TryParse(strtmp, out dtimeconsuming);
                    }
                    else
                    {
                        dtimeconsuming = 0;
                    }
                    break;
                case "tbx_CarbonEmissions":
                    strtmp2 = tb.Text;
                    if (!string.IsNullOrEmpty(strtmp2))
                    {
                        double.TryParse(strtmp2, out dCarbonEmissions);
                    }
                    else
                    {
                        dCarbonEmissions = 0;
                    }
                    break;
                case "tbx_Cost":
                    strtmp3 = tb.Text;
                    if (!string.IsNullOrEmpty(strtmp3))
                    {
                        double.TryParse(strtmp3, out dCost);
                    }
                    else
                    {
                        dCost = 0;
                    }
                    break;
                default:
                    break;
            }

            // With both factor boxes empty the results are hidden, whatever mode is active.
            if (string.IsNullOrEmpty(tbx_CarbonEmissions.Text) && string.IsNullOrEmpty(tbx_Cost.Text))
            {
                grid_outcome.Visibility = Visibility.Collapsed;
                bBtn_Calculate_IsEnabled = false;
                Border_Compared.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Typed-value mode also needs tbx_timeconsuming; date mode only needs a factor
                // here, and the dates are checked on click.
                if (cb_check2.IsChecked.Value)
                {
                    if (string.IsNullOrEmpty(tbx_timeconsuming.Text))
                    {
                        grid_outcome.Visibility = Visibility.Collapsed;
                        bBtn_Calculate_IsEnabled = false;
                        Border_Compared.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        bBtn_Calculate_IsEnabled = true;
                    }
                }
                else
                {
                    bBtn_Calculate_IsEnabled = true;
                }
            }
        }
    }
}
