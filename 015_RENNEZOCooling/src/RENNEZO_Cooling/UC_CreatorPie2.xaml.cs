/*
 * Drives a progress control step by step from a worker thread and mirrors the number into the
 * uc_small_fanspeed child, with the number and its unit in separate text fields. Every access goes
 * through the control's Dispatcher. The bloaded flag, set by Loaded and cleared by Unloaded, lets
 * ProcessProgress stop once the control has unloaded. ThreadUpdateUI nudges the value toward a
 * target, and ProcessProgress counts up from 1. Each step sleeps 5 ms, so both methods hold the
 * calling thread until they finish.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace RENNEZO_Cooling
{
    /// <summary>
    /// Interaction logic for UC_CreatorPie2.xaml
    /// </summary>
    public partial class UC_CreatorPie2 : UserControl
    {
        /// <summary>
        /// Set only while the control is loaded. A false value ends the ProcessProgress loop at the
        /// next step.
        /// </summary>
        bool bloaded = false;
        public UC_CreatorPie2()
        {
            InitializeComponent();
            _progress.Value = 0;
            _progress.Tag = this.Tag;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            bloaded = true;
            // Copies the control's Tag again at load time, after the constructor's copy, and
            // restarts the value at 0.
            _progress.Tag = this.Tag;
            _progress.Value = 0;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            bloaded = false;
        }

        private double ReadProgressValue()
        {
            // Reads the value synchronously on the UI thread, so the loops below see the latest
            // value after each step.
            return (double)_progress.Dispatcher.Invoke(new Func<double>(() => _progress.Value));
        }

        public void ThreadUpdateUI(double value)
        {
            // Steps by exactly 1 per pass and ends on the first whole step that reaches or passes
            // the target. For example, from 10 toward 7.5 it stops at 7.
            if (ReadProgressValue() > value)
            {
                while (ReadProgressValue() > value)
                {
                    _progress.Dispatcher.Invoke(new Action(() =>
                    {
                        _progress.Value--;
                    }));
                    Thread.Sleep(5);
                }
            }
            else if (ReadProgressValue() < value)
            {
                while (ReadProgressValue() < value)
                {
                    _progress.Dispatcher.Invoke(new Action(() =>
                    {
                        _progress.Value++;
                    }));
                    Thread.Sleep(5);
                }
            }
        }

        public void ProcessProgress(int value, int Real_Value, string sTag, bool bCore = true)
        {
            // i runs 1 to value+1; value 0 in the core branch shows Real_Value directly.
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
                        // The lambda runs synchronously, so it reads the current i. Example: with
                        // value 5, Real_Value 100 and i at 3, the number field shows 3*100/5 = 60
                        // and the unit field shows sTag.
                        _progress.Dispatcher.Invoke(new Action(() =>
                        {
                            _progress.Value = i;
                            uc_small_fanspeed._Value.Text = (value == 0 ? Real_Value : (int)((i*Real_Value) / value)).ToString();
                            uc_small_fanspeed._Uint.Text = sTag;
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
                            // Integer share of 360, e.g. i at 90 gives 90*100/360 = 25. The unit
                            // goes to its own field rather than being appended.
                            uc_small_fanspeed._Value.Text =  ((i*100) / 360).ToString();
                            uc_small_fanspeed._Uint.Text = sTag;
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
