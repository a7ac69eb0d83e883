/*
 * Animates a progress control and its number text one unit at a time from the calling thread.
 * Every read and write goes through the control's Dispatcher. Loaded and Unloaded toggle bloaded,
 * which lets ProcessProgress stop once the control has unloaded. ThreadUpdateUI walks the current
 * value toward a target. ProcessProgress counts up and sets a label, either scaled from Real_Value
 * or as a share of 360. Both sleep 5 ms per step and block the calling thread for the whole run.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace RENNEZO_Cooling
{
    /// <summary>
    /// Interaction logic for UC_CreatorPie.xaml
    /// </summary>
    public partial class UC_CreatorPie : UserControl
    {
        /// <summary>
        /// True only between Loaded and Unloaded. ProcessProgress checks it before each step and
        /// breaks out when it is false.
        /// </summary>
        bool bloaded = false;
        public UC_CreatorPie()
        {
            InitializeComponent();
            _progress.Value = 0;
            _progress.Tag = this.Tag;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            bloaded = true;
            // Copies the control's Tag again here, picking up whatever Tag holds at load time, and
            // resets the value to 0.
            _progress.Tag = this.Tag;
            _progress.Value = 0;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            bloaded = false;
        }

        private double CurrentValue()
        {
            // A synchronous read through the Dispatcher, so ThreadUpdateUI can call it from a
            // worker thread.
            return (double)_progress.Dispatcher.Invoke(new Func<double>(() => _progress.Value));
        }

        public void ThreadUpdateUI(double value)
        {
            // Moves in whole steps and stops at the first value past the target. For example, from
            // 0 toward 2.5 it goes 1, 2, 3 and ends at 3. A target equal to the current value does
            // nothing.
            if (CurrentValue() > value)
            {
                while (CurrentValue() > value)
                {
                    _progress.Dispatcher.Invoke(new Action(() =>
                    {
                        _progress.Value--;
                    }));
                    Thread.Sleep(5);
                }
            }
            else if (CurrentValue() < value)
            {
                while (CurrentValue() < value)
                {
                    _progress.Dispatcher.Invoke(new Action(() =>
                    {
                        _progress.Value++;
                    }));
                    Thread.Sleep(5);
                }
            }
        }

        public void ProcessProgress(int value, int Real_Value, string sTag,bool bCore = true)
        {
            // The post-increment makes i run 1 to value+1; value 0 still runs one step and, in the
            // core branch, shows Real_Value.
            short i = 0;
            _progress.Dispatcher.Invoke(new Action(() =>
            {
                _progress.Tag = sTag;
            }));
            if (bCore)
            {
                while (i++ <= value)
                {
                    if (bloaded)
                    {
                        // Invoke is synchronous, so the lambda sees the current i. Example: with
                        // value 4, Real_Value 80 and i at 2, the text is 2*80/4 = 40 followed by
                        // sTag.
                        _progress.Dispatcher.Invoke(new Action(() =>
                        {
                            _progress.Value = i;
                            _text_value.Text = (value == 0 ? Real_Value : (int)((i*Real_Value) / value)).ToString() + sTag;
                        }));
                        Thread.Sleep(5);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                while (i++ <= (int)value)
                {
                    if (bloaded)
                    {
                        _progress.Dispatcher.Invoke(new Action(() =>
                        {
                            _progress.Value = i;
                            // Uses integer division of i as a share of 360. For example, i at 180
                            // shows 50 followed by sTag.
                            _text_value.Text = ((i*100) / 360).ToString() + sTag;
                        }));
                        Thread.Sleep(5);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }
}
