/*
 * Animates a progress control and its text label from a worker thread, pausing 5 ms between
 * one-unit steps. Every read and write of the control goes through its dispatcher. ThreadUpdateUI
 * moves the current value up or down to a target, while ProcessProgress counts up from zero and
 * writes a scaled number beside the bar. The flag set by the Loaded and Unloaded handlers lets
 * ProcessProgress stop once the control leaves the visual tree.
 */
using CS_CommonAPI;
using CS_CommonAPI.Graph;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_CreatorPie.xaml 的互動邏輯
    /// </summary>
    public partial class UC_CreatorPie : UserControl
    {
        /// <summary>
        /// Checked by ProcessProgress before each step; it is false before Loaded and after
        /// Unloaded, which ends its loops early.
        /// </summary>
        private bool bloaded = false;
        public UC_CreatorPie()
        {
            InitializeComponent();
            _progress.Value = 0;
            _progress.Tag = this.Tag;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            bloaded = true;
            _progress.Tag = this.Tag;
            _progress.Value = 0;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            bloaded = false;
        }

        /// <summary>
        /// Dispatcher.Invoke is synchronous, so the caller gets the value as it is at the moment of
        /// the call, whatever thread it runs on.
        /// </summary>
        private double ReadValue()
        {
            return (double)_progress.Dispatcher.Invoke(new System.Func<double>(() => _progress.Value));
        }

        /// <summary>
        /// Moves in whole units, so a fractional target is passed by less than one: from 10 toward
        /// 7.5 it stops at 7. The calling thread is held for about 5 ms per unit of difference.
        /// </summary>
        public void ThreadUpdateUI(double value)
        {
            double i = ReadValue();

            if (ReadValue() > value)
            {
                // The progress value is read through Invoke on each check, as it is changed inside it.
                while (ReadValue() > value)
                {
                    _progress.Dispatcher.Invoke(() => {
                        _progress.Value--;
                    });
                    Thread.Sleep(5);
                }
            }

            else if (ReadValue() < value)
            {
                while (ReadValue() < value)
                {
                    _progress.Dispatcher.Invoke(() =>
                    {
                        _progress.Value++;
                    });
                    Thread.Sleep(5);
                }
            }
        }
        public void ProcessProgress(int value, int Real_Value, string sTag, bool bCore = true)
        {
            short i = 0;
            _progress.Dispatcher.Invoke(() => {
                _progress.Tag = sTag;
            });
            if (bCore)
            {
                // The test uses i before the increment, so the body sees 1 through value+1; with
                // value 3 the bar is set to 1, 2, 3 and 4.
                while (i++ <= value)
                {
                    if (!bloaded)
                        break;
                    _progress.Dispatcher.Invoke(() =>
                    {
                        _progress.Value = i;
                        // Integer division truncates the shown number; a value of 0 shows
                        // Real_Value.
                        _text_value.Text = ((value == 0 ? Real_Value : i * Real_Value / value).ToString()) + sTag;
                    });
                    Thread.Sleep(5);
                }
            }
            else
            {
                while (i++ <= value)
                {
                    if (!bloaded)
                        break;
                    _progress.Dispatcher.Invoke(() =>
                    {
                        _progress.Value = i;
                        // Here the shown number ignores Real_Value and scales i from 360 to 100,
                        // so an i of 180 shows 50.
                        _text_value.Text = ((i * 100 / 360).ToString()) + sTag;
                    });
                    Thread.Sleep(5);
                }
            }
        }
    }
}
