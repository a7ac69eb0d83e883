/*
 * Drives a progress bar with a numeric caption and a unit label for one monitored reading. The
 * control owns a Binding_Monitor_Bar that becomes its DataContext on load. ThreadUpdateUI
 * recolours the indicator through that object and sets the bar and caption, queuing the work on
 * the dispatcher so any thread can call it. ProcessProgress instead animates the bar
 * synchronously, and stops when the bloaded flag kept by Loaded and Unloaded turns false.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Monitor_Bar.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Monitor_Bar : UserControl
    {
        private int _value;
        /// <summary>
        /// This is the DataContext of the XAML, so replacing its brush is what changes the
        /// indicator colour.
        /// </summary>
        private Binding_Monitor_Bar _Binding_Monitor_Bar = new Binding_Monitor_Bar();
        public UC_Monitor_Bar()
        {
            this.InitializeComponent();
            _progress.Value = 0;
        }
        /// <summary>
        /// True between Loaded and Unloaded; ProcessProgress checks it on each step.
        /// </summary>
        private bool bloaded;
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = _Binding_Monitor_Bar;
            bloaded = true;
            // The Tag supplies the initial unit text, and its contents later choose the colouring
            // rule in ThreadUpdateUI.
            text_unit.Text = this.Tag.ToString();
            _progress.Value = 0;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            bloaded = false;
        }
        /// <summary>
        /// Returns before the UI changes, because the work is queued with BeginInvoke. A negative
        /// text shows value as the caption; otherwise value drives the bar and text is shown. An
        /// empty or whitespace sTag keeps the current unit.
        /// </summary>
        public void ThreadUpdateUI(int value, int text = -1, string sTag = "", string sname = "")
        {
            this.Dispatcher.BeginInvoke(
                new Action(delegate ()
                {
                    try
                    {
                        // Value picks the colour only when UI_Platform is 1 or 2. A non-% tag, or
                        // a % tag whose name contains usage, turns 235,44,67 at 80 or above, while
                        // any other % reading turns it below 10. Other platforms always get
                        // 126,87,197. The name test is case-sensitive.
                        if (this.Tag.ToString().Contains("%"))
                        {
                            if (sname.Contains("usage"))
                            {
                                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 2)
                                {
                                    if (value >= 80)
                                    {
                                        _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                    }
                                    else
                                    {
                                        _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(52, 65, 226));
                                    }
                                }
                                else
                                {
                                    _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                }
                            }
                            else
                            {
                                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 2)
                                {
                                    if (value < 10)
                                    {
                                        _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                    }
                                    else
                                    {
                                        _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(52, 65, 226));
                                    }
                                }
                                else
                                {
                                    _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                }
                            }
                        }
                        else
                        {
                            if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 2)
                            {
                                if (value >= 80)
                                {
                                    _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                }
                                else
                                {
                                    _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(52, 65, 226));
                                }
                            }
                            else
                            {
                                _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                            }
                        }
                        _progress.Value = value;
                        // For text 42 and value 30, the bar sits at 30 while the caption reads 42.
                        text_Value.Text = text < 0 ? value.ToString(DataCenter.TheCulture) : text.ToString(DataCenter.TheCulture);
						_value = value; 
                        if (!string.IsNullOrWhiteSpace(sTag))
                        {
                            text_unit.Text = sTag;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors in the queued update are logged here, because no caller is
                        // waiting to receive them.
                        DataCenter._CC_Data.Print("Bar Thread Update Error : " + ex.Message);
                    }
                }));
        }

        /// <summary>
        /// Blocks the caller for about 5 ms per one-unit step, with each update made through a
        /// synchronous Invoke, so call it off the UI thread. A negative value runs no steps.
        /// </summary>
        public void ProcessProgress(int value, string sTag)
        {
			short i = 0;
			_progress.Dispatcher.Invoke(new Action(delegate ()
			{
                text_unit.Text = sTag;
            }));
			while (i++ <= value)
			{
				if (!bloaded)
				{
					break;
				}
				_progress.Dispatcher.Invoke(new Action(delegate ()
				{
					_progress.Value = (double)i;
				}));
				Thread.Sleep(5);
			}
		}
    }
}
