/*
 * A WPF date picker: the button time_picker1 shows a date as yyyy-MM-dd and toggles a panel of
 * three list boxes for month, day and year. The constructor wires wheel and click handlers to all
 * three lists and starts a timer that fills them once on the UI thread. Clicking a month or year
 * rebuilds the day list for that month's length and keeps the day within it. A click in any list
 * rewrites the button text once all three lists have a selection, and closing the panel rebuilds
 * the lists from that text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace UC_Analysis
{
    /// <summary>
    /// TimePicker.xaml 的互動邏輯
    /// </summary>
    public partial class TimePicker : UserControl
    {
        System.Threading.Timer WorkTimer_Load = null;

        public TimePicker()
        {
            InitializeComponent();
            // One wheel handler serves all three lists, scrolling one line per wheel step.
            time_picker_month.PreviewMouseWheel += new MouseWheelEventHandler(uc_product_register_month_PreviewMouseWheel);
            time_picker_day.PreviewMouseWheel += new MouseWheelEventHandler(uc_product_register_month_PreviewMouseWheel);
            time_picker_year.PreviewMouseWheel += new MouseWheelEventHandler(uc_product_register_month_PreviewMouseWheel);

            time_picker_month.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(ListBoxPreviewMouseLeftButtonUp);
            time_picker_day.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(ListBoxPreviewMouseLeftButtonUp);
            time_picker_year.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(ListBoxPreviewMouseLeftButtonUp);
            // Shows today's date before the lists load; this yyyy-MM-dd text is what
            // Time_picker1_Click parses back.
            time_picker1.Content = System.DateTime.Now.ToString("yyyy-MM-dd", new CultureInfo("en-US"));

            // A due time of 0 runs the callback at once on a thread-pool thread. Dispatcher.Invoke
            // moves the list work onto the UI thread that owns the list boxes, and Change with
            // Infinite cancels the 15-second period after the first run.
            WorkTimer_Load = new System.Threading.Timer((state) =>
            {
                this.Dispatcher.Invoke(() =>
                {
                    LoadDateTimerList();
                });
                WorkTimer_Load.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            }, null, TimeSpan.FromMilliseconds(0), TimeSpan.FromMilliseconds(15000));
        }

        private void LoadDateTimerList()
        {
            try
            {
                string[] monthNames = new CultureInfo("en-US").DateTimeFormat.MonthNames;
                // MonthNames has 13 entries with the last one empty, so filtering leaves the 12
                // month names.
                monthNames = monthNames.Where(x => !string.IsNullOrEmpty(x)).ToArray();
                time_picker_month.ItemsSource = monthNames;

                int[] dayNames = Enumerable.Range(1, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month)).ToArray();
                time_picker_day.ItemsSource = dayNames;

                // Thirteen years, from three before the current year to nine after it.
                var years = Enumerable.Range(DateTime.Now.Year - 3, 13);
                time_picker_year.ItemsSource = years.ToArray<int>();
                int monthIndex = 0;
                int dayIndex = 0;
                int yearIndex = 0;
                // IndexOf locates today's entries so they can be selected and scrolled into view.
                // The day list is built for the current month, so today's day is always in it.
                monthIndex = time_picker_month.Items.IndexOf(new CultureInfo("en-US").DateTimeFormat.GetMonthName(DateTime.Now.Month));
                dayIndex = time_picker_day.Items.IndexOf(DateTime.Now.Day);
                yearIndex = time_picker_year.Items.IndexOf(DateTime.Now.Year);

                time_picker_month.SelectedItem = time_picker_month.Items[monthIndex];
                time_picker_day.SelectedItem = time_picker_day.Items[dayIndex];
                time_picker_year.SelectedItem = time_picker_year.Items[yearIndex];

                time_picker_month.ScrollIntoView(time_picker_month.Items[monthIndex]);
                time_picker_day.ScrollIntoView(time_picker_day.Items[dayIndex]);
                time_picker_year.ScrollIntoView(time_picker_year.Items[yearIndex]);
            }
            catch
            {
                //正常不會進來, 但萬一真的有進來, 就可以fix
                time_picker_month.ItemsSource = new CultureInfo("en-US").DateTimeFormat.MonthNames;
            }
        }

        private void Time_picker1_Click(object sender, RoutedEventArgs e)
        {
            // Closing the panel parses the button text back and rebuilds the day list around its
            // month and year. Only Visible and Hidden are handled, so a Collapsed panel does
            // nothing.
            if (time_picker1_listbox.Visibility == Visibility.Visible)
            {
                time_picker1_listbox.Visibility = Visibility.Hidden;
                DateTime timerPickerDateTime = Convert.ToDateTime(time_picker1.Content, new CultureInfo("en-US"));
                string[] monthNames = new CultureInfo("en-US").DateTimeFormat.MonthNames;
                monthNames = monthNames.Where(x => !string.IsNullOrEmpty(x)).ToArray();
                time_picker_month.ItemsSource = monthNames;
                int[] dayNames = Enumerable.Range(1, DateTime.DaysInMonth(timerPickerDateTime.Year, timerPickerDateTime.Month)).ToArray();
                time_picker_day.ItemsSource = dayNames;
                var years = Enumerable.Range(DateTime.Now.Year - 3, 13);
                time_picker_year.ItemsSource = years.ToArray<int>();
                // Writing the parsed date back normalizes the button text to yyyy-MM-dd.
                time_picker1.Content = timerPickerDateTime.ToString("yyyy-MM-dd", new CultureInfo("en-US"));
            }
            else if (time_picker1_listbox.Visibility == Visibility.Hidden)
            {
                time_picker1_listbox.Visibility = Visibility.Visible;
                // Scrolling is skipped while any list lacks a selection, because a SelectedIndex
                // of -1 cannot index Items.
                if (time_picker_month.SelectedIndex >= 0 && time_picker_day.SelectedIndex >= 0 && time_picker_year.SelectedIndex >= 0)
                {
                    time_picker_month.ScrollIntoView(time_picker_month.Items[time_picker_month.SelectedIndex]);
                    time_picker_day.ScrollIntoView(time_picker_day.Items[time_picker_day.SelectedIndex]);
                    time_picker_year.ScrollIntoView(time_picker_year.Items[time_picker_year.SelectedIndex]);
                }
            }
        }

        private void ListBoxPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ListBox lbTemp = sender as ListBox;
            // Only month and year changes can alter the month's length, so only they rebuild the
            // day list; a day click goes straight to the display update below.
            if (lbTemp.Name == "time_picker_month" || lbTemp.Name == "time_picker_year")
            {
                string exchangeMonthIndex = "";
                string exchangeDayValue = "";
                string yearValue = "";
                #region 月份轉數字(此方式主要用來轉英文)
                exchangeMonthIndex = time_picker_month.Items[time_picker_month.SelectedIndex].ToString();
                // ParseExact with "MMMM" turns the English month name into its number, so
                // "February" becomes 2.
                exchangeMonthIndex = DateTime.ParseExact(exchangeMonthIndex, "MMMM", new CultureInfo("en-US")).Month.ToString();
                #endregion
                exchangeDayValue = time_picker_day.Items[time_picker_day.SelectedIndex].ToString();
                yearValue = time_picker_year.Items[time_picker_year.SelectedIndex].ToString();
                // Parsing "year-month" gives the first day of that month, which is used only to
                // count its days.
                DateTime timerPickerDateTime = Convert.ToDateTime(yearValue + "-" + exchangeMonthIndex, new CultureInfo("en-US"));

                int[] dayNames = Enumerable.Range(1, DateTime.DaysInMonth(timerPickerDateTime.Year, timerPickerDateTime.Month)).ToArray();
                time_picker_day.ItemsSource = dayNames;

                try
                {
                    // A chosen day of 29 or more in February is clamped by the leap-year rule.
                    // Years not divisible by 4 get 28, years divisible by 4 but not 100 get 29,
                    // years divisible by 100 but not 400 get 28, and years divisible by 400 get
                    // 29.
                    if (exchangeMonthIndex == "2" && Convert.ToInt32(exchangeDayValue) >= 29)
                    {
                        //是否不為4的倍數      30/4=7...2
                        if ((Convert.ToInt32(yearValue) % 4) != 0)
                        {
                            exchangeDayValue = "28";
                        }
                        //是否為4的倍數               2016/4==504
                        else if ((Convert.ToInt32(yearValue) % 4) == 0 && (Convert.ToInt32(yearValue) % 100) != 0)
                        {
                            exchangeDayValue = "29";
                        }
                        else if ((Convert.ToInt32(yearValue) % 100) == 0 && (Convert.ToInt32(yearValue) % 400) != 0)
                        {
                            exchangeDayValue = "28";
                        }
                        else if ((Convert.ToInt32(yearValue) % 400) == 0)
                        {
                            exchangeDayValue = "29";
                        }
                    }
                    // Day n sits at index n−1. In other months, a day past the new length (such as
                    // 31 after switching to April) makes this index out of range, and the catch
                    // then selects today's day number instead.
                    time_picker_day.SelectedItem = time_picker_day.Items[int.Parse(exchangeDayValue) - 1];
                    time_picker_day.ScrollIntoView(time_picker_day.Items[time_picker_day.SelectedIndex]);
                }
                catch (Exception)
                {
                    //正常不會進來, 但萬一真的有進來, 就可以fix
                    int dayIndex = 0;
                    dayIndex = time_picker_day.Items.IndexOf(DateTime.Now.Day);
                    time_picker_day.SelectedItem = time_picker_day.Items[dayIndex];
                    time_picker_day.ScrollIntoView(time_picker_day.Items[time_picker_day.SelectedIndex]);
                }
            }

            if (time_picker_month.SelectedIndex >= 0 && time_picker_day.SelectedIndex >= 0 && time_picker_year.SelectedIndex >= 0)
            {
                string exchangeMonthIndex = "";
                string exchangeDayValue = "";
                string yearValue = "";
                string timeTemp = "";
                #region 月份轉數字(此方式主要用來轉英文)
                exchangeMonthIndex = time_picker_month.Items[time_picker_month.SelectedIndex].ToString();
                // ToString("00") pads to two digits so the text matches yyyy-MM-dd; month 3 and
                // day 7 become "03" and "07".
                exchangeMonthIndex = DateTime.ParseExact(exchangeMonthIndex, "MMMM", new CultureInfo("en-US")).Month.ToString("00");
                #endregion
                exchangeDayValue = int.Parse(time_picker_day.Items[time_picker_day.SelectedIndex].ToString()).ToString("00");
                yearValue = time_picker_year.Items[time_picker_year.SelectedIndex].ToString();
                #region Display value
                timeTemp = yearValue + "-" + exchangeMonthIndex + "-" + exchangeDayValue;
                time_picker1.Content = timeTemp;
                #endregion
            }
        }

        /// <summary>
        /// Sends one line-up or line-down scroll command to the element under the pointer,
        /// depending on the sign of Delta. Setting Handled keeps the list box's own wheel scrolling
        /// from also running.
        /// </summary>
        private void uc_product_register_month_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta > 0) ScrollBar.LineUpCommand.Execute(null, e.OriginalSource as IInputElement);

            if (e.Delta < 0) ScrollBar.LineDownCommand.Execute(null, e.OriginalSource as IInputElement);
            e.Handled = true;
        }
    }
}
