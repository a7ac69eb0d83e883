/*
 * Keeps year, month and day combo boxes consistent so that only real dates no later than today
 * (UTC) can be picked. The constructor fills the lists with eleven years ending at the current
 * one, months 1 to 12 and days 1 to 31. After that, the two selection handlers rebuild the month
 * and day lists whenever the year or month changes. Each rebuild reads the selected indices first,
 * refills a list with Items.Clear, and restores the old index, clamped to the last item when the
 * new list is shorter. bYearNow records whether the month list may have been trimmed to the
 * current year.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading;

namespace UC_Dynamic
{
    /// <summary>
    /// TimePicker.xaml 的互動邏輯
    /// </summary>
    public partial class TimePicker : UserControl
    {
        private Timer WorkTimer_Load;

        private int day = 0;
        private int month = 0;
        private int year = 0;

        /// <summary>
        /// Set when the current year is selected, because the month list may then have been
        /// trimmed. Nothing in this class sets it back to false, so every later change to another
        /// year takes the full rebuild path in Year_Selection_Changed.
        /// </summary>
        private bool bYearNow = false;

        public TimePicker()
        {
            InitializeComponent();

            // Years run from ten years before the current UTC year up to that year, eleven
            // entries: a current year Y gives Y-10 through Y. The items are boxed ints, which the
            // handlers unbox with (int).
            int inow_Year = DateTime.UtcNow.Year;

            int iStart_Year = inow_Year - 10;

            for (int i = 0; i <= 10; i++)
            {
                year_box.Items.Add(iStart_Year + i);
            }


            for (int i = 1; i <= 12; i++)
            {
                month_box.Items.Add(i);
            }

            // All 31 days are offered until a year and month are chosen, so the day box starts
            // without a month-specific limit.
            for (int i = 1; i <= 31; i++)
            {
                day_box.Items.Add(i);
            }
        }

        /// <summary>
        /// 月選取後改變 顯示天數 
        /// 若此天數已經選擇 則跳到該月天數(最大31天)
        /// </summary>
        private void Month_Selection_Changed(object sender, SelectionChangedEventArgs e)
        {
            // The day index is read before any list is cleared, since Items.Clear drops the
            // selection. A value of -1 means no day was chosen; passing it back as SelectedIndex
            // leaves the box unselected. Nothing happens until both a year and a month are
            // selected.
            int iday = 0;

            iday = day_box.SelectedIndex;


            if (-1 == year_box.SelectedIndex) //Not Select Yet
            {
                return;
            }

            if (-1 == month_box.SelectedIndex)
            {
                return;
            }

            // When the selected year and month are the current UTC ones, only days up to today are
            // offered. For example, on the 10th a chosen 25th (index 24) fails 25 > 10 and becomes
            // the last item, day 10.
            bool b_Same_Year_Month = false; // 是否來到現在年 現在月
            if (DateTime.UtcNow.Year == (int)year_box.SelectedItem)
            {
                if (DateTime.UtcNow.Month == (int)month_box.SelectedItem)
                {
                    b_Same_Year_Month = true;
                    int idays = DateTime.UtcNow.Day;
                    day_box.Items.Clear();
                    for (int i = 0; i < idays; i++)
                    {
                        day_box.Items.Add(i + 1);
                    }

                    if ((iday + 1) > idays)
                    {
                        day_box.SelectedIndex = day_box.Items.Count - 1;
                    }
                    else
                    {
                        day_box.SelectedIndex = iday;
                    }
                }
            }

            if (false == b_Same_Year_Month)
            {
                // Index 1 is February, because indices are month minus one. The checks follow the
                // Gregorian rule: 2023 % 4 != 0 gives 28; 2024 gives 29; 1900 is divisible by 100
                // but not by 400, so it gives 28; 2000 is divisible by 400, so it gives 29.
                if (month_box.SelectedIndex == 1) // trun to Feb
                {
                    int days = 28;
                    if (((int)year_box.SelectedItem % 4) != 0)
                    {
                        days = 28;
                    }
                    else if (((int)year_box.SelectedItem % 4) == 0 && ((int)year_box.SelectedItem % 100) != 0)
                    {
                        days = 29;
                    }
                    else if (((int)year_box.SelectedItem % 100) == 0 && ((int)year_box.SelectedItem % 400) != 0)
                    {
                        days = 28;
                    }
                    else if (((int)year_box.SelectedItem % 400) == 0)
                    {
                        days = 29;
                    }
                    day_box.Items.Clear();
                    for (int i = 0; i < days; i++)
                    {
                        day_box.Items.Add(i + 1);
                    }

                    // A chosen day that exists in February is kept; otherwise it clamps to the
                    // last day, so a chosen 31st (index 30) becomes 29 or 28.
                    if ((iday + 1) > days)
                    {
                        day_box.SelectedIndex = day_box.Items.Count - 1;
                    }
                    else
                    {
                        day_box.SelectedIndex = iday;
                    }
                }
                else if (month_box.SelectedIndex == 0 || month_box.SelectedIndex == 2 || month_box.SelectedIndex == 4 ||
                    month_box.SelectedIndex == 6 || month_box.SelectedIndex == 7 || month_box.SelectedIndex == 9 || month_box.SelectedIndex == 11) // Jan,Mar,May,Jul,Aug,Oct,Dec
                {
                    // A 31-day month can hold any earlier index, so the index is restored
                    // unchanged.
                    day_box.Items.Clear();
                    for (int i = 0; i < 31; i++)
                    {
                        day_box.Items.Add(i + 1);
                    }
                    day_box.SelectedIndex = iday;
                }
                else
                {
                    day_box.Items.Clear();
                    for (int i = 0; i < 30; i++)
                    {
                        day_box.Items.Add(i + 1);
                    }

                    // In a 30-day month only a previous 31st needs clamping; it becomes day 30,
                    // the last item.
                    if ((iday + 1) == 31)
                    {
                        day_box.SelectedIndex = day_box.Items.Count - 1;
                    }
                    else
                    {
                        day_box.SelectedIndex = iday;
                    }
                }
            }
        }

        /// <summary>
        /// 年選取後改變 顯示天數 
        /// 若此天數已經選擇 則跳到該月天數(最大 28 - 31天)
        /// </summary>
		private void Year_Selection_Changed(object sender, SelectionChangedEventArgs e)
        {
            // Nothing is done until a year is selected. The month and day indices are read even
            // when they are -1.
            if (-1 == year_box.SelectedIndex) //Not Select Yet
            {
                return;
            }

            int icurrent_Year = DateTime.UtcNow.Year;

            // Picking the current year limits both lists to today: months run from 1 to the
            // current month, and days run from 1 to the last allowed day of the chosen month.
            if ((int)year_box.SelectedItem == icurrent_Year)
            {
                int icurrent_month = DateTime.UtcNow.Month;

                // Adding 1 turns the index into a month number, so no selected month gives 0. A
                // month later than now is pulled back to the current month.
                int iSelect_Month = month_box.SelectedIndex + 1;

                if (iSelect_Month > icurrent_month)
                {
                    iSelect_Month = icurrent_month;
                }

                // Months before the current one get their full length from DateTime.DaysInMonth.
                // The current month and the 0 (no month) case get today's day number. Example:
                // with current month 5 and day 10, month 3 gives 31, and month 5 or a clamped 7
                // gives 10.
                int icurrent_day = (iSelect_Month >= 1 && iSelect_Month < icurrent_month) ? DateTime.DaysInMonth(icurrent_Year, iSelect_Month) : DateTime.UtcNow.Day;

                // The day number comes from the index and is clamped to the allowed count. A
                // missing day gives 0, which restores index -1 below.
                int iSelect_Day = day_box.SelectedIndex + 1;

                if (iSelect_Day > icurrent_day)
                {
                    iSelect_Day = icurrent_day;
                }
                //------ Day
                day_box.Items.Clear();
                for (int i = 0; i < icurrent_day; i++)
                {
                    day_box.Items.Add(i + 1);
                }
                //------ Month
                month_box.Items.Clear();
                for (int i = 0; i < icurrent_month; i++)
                {
                    month_box.Items.Add(i + 1);
                }
                // Both indices are restored only after both lists are rebuilt, because clearing
                // the lists dropped the earlier selections.
                day_box.SelectedIndex = iSelect_Day - 1;
                month_box.SelectedIndex = iSelect_Month - 1;

                bYearNow = true;
            }
            else
            {
                // After the current year has been chosen at least once, the month list may be
                // short. All twelve months are put back, and the day list is rebuilt for the
                // restored month using the same rules as Month_Selection_Changed.
                if (bYearNow)
                {
                    int iMonth_index = month_box.SelectedIndex;
                    int iDay_index = day_box.SelectedIndex;
                    int iYear = (int)year_box.SelectedItem;

                    month_box.Items.Clear();

                    for (int i = 0; i < 12; i++)
                    {
                        month_box.Items.Add(i + 1);
                    }

                    month_box.SelectedIndex = iMonth_index;

                    // February uses the same leap-year rule as Month_Selection_Changed, applied to
                    // the newly selected year.
                    if (iMonth_index == 1) // trun to Feb
                    {
                        int days = 28;
                        if ((iYear % 4) != 0)
                        {
                            days = 28;
                        }
                        else if ((iYear % 4) == 0 && (iYear % 100) != 0)
                        {
                            days = 29;
                        }
                        else if ((iYear % 100) == 0 && (iYear % 400) != 0)
                        {
                            days = 28;
                        }
                        else if ((iYear % 400) == 0)
                        {
                            days = 29;
                        }
                        day_box.Items.Clear();
                        for (int i = 0; i < days; i++)
                        {
                            day_box.Items.Add(i + 1);
                        }

                        if ((iDay_index + 1) > days)
                        {
                            day_box.SelectedIndex = day_box.Items.Count - 1;
                        }
                        else
                        {
                            day_box.SelectedIndex = iDay_index;
                        }
                    }
                    else if (iMonth_index == 0 || iMonth_index == 2 || iMonth_index == 4 ||
                        iMonth_index == 6 || iMonth_index == 7 || iMonth_index == 9 || iMonth_index == 11) // Jan,Mar,May,Jul,Aug,Oct,Dec
                    {
                        day_box.Items.Clear();
                        for (int i = 0; i < 31; i++)
                        {
                            day_box.Items.Add(i + 1);
                        }
                        day_box.SelectedIndex = iDay_index;
                    }
                    else
                    {
                        day_box.Items.Clear();
                        for (int i = 0; i < 30; i++)
                        {
                            day_box.Items.Add(i + 1);
                        }

                        // In a 30-day month, a kept 31st moves to day 30.
                        if ((iDay_index + 1) == 31)
                        {
                            day_box.SelectedIndex = day_box.Items.Count - 1;
                        }
                        else
                        {
                            day_box.SelectedIndex = iDay_index;
                        }
                    }
                }
                else
                {
                    // The month list was never trimmed, so only February can need a different day
                    // count.
                    int iYear = (int)year_box.SelectedItem;
                    int imonth_days = 28;
                    int iMonth_index = month_box.SelectedIndex;
                    int iDay_index = day_box.SelectedIndex;

                    // 閏年
                    if (((iYear % 4) == 0) && (iYear % 100) != 0)
                    {
                        // A leap year is divisible by 4 but not by 100, or divisible by 400. For
                        // example, 2024 and 2000 give 29, while 1900 falls to the common-year
                        // branch.
                        imonth_days = 29;
                    }
                    else if ((iYear % 400) == 0)
                    {
                        imonth_days = 29;
                    }
                    else // 平年
                    {
                        // February in a common year keeps the default of 28; any other month
                        // returns early with the lists unchanged.
                        if (iMonth_index == 1)
                        {

                        }
                        else
                        {
                            return;
                        }
                    }

                    // Only February is rebuilt; in a leap year, any other month also ends here
                    // with no change.
                    if (iMonth_index == 1)
                    {
                        day_box.Items.Clear();
                        for (int i = 0; i < imonth_days; i++)
                        {
                            day_box.Items.Add(i + 1);
                        }

                        // A chosen 29th in a year with 28 days clamps to 28, the last item.
                        if ((iDay_index + 1) > imonth_days)
                        {
                            day_box.SelectedIndex = day_box.Items.Count - 1;
                        }
                        else
                        {
                            day_box.SelectedIndex = iDay_index;
                        }
                    }
                }
            }
        }
    }
}
