using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading;


namespace UC_Dynamic
{
    /// <summary>
    /// UC_Monitor_CreatorPie.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Monitor_CreatorPie : UserControl
    {
        /// <summary>
        /// True between Loaded and Unloaded; ProcessProgress stops when it turns false.
        /// </summary>
        bool bloaded = false;

        public UC_Monitor_CreatorPie()
        {
            InitializeComponent();
            _progress.Value = 0;
            // Tag is not yet set from XAML at construction, so Loaded copies it again.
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

        private double CurrentValue()
        {
            return (double)_progress.Dispatcher.Invoke(new Func<double>(() => _progress.Value));
        }
        /// <summary>
        /// Moves the ring toward value in steps of 1 every 5 ms. This blocks the caller, so call it
        /// from a background thread. It reads _progress.Value through the dispatcher, and non-integer
        /// targets overshoot by up to 1.
        /// </summary>
        public void ThreadUpdateUI(double value)
        {
            // nowValue is not used after this line.
            double nowValue = CurrentValue();
            if (CurrentValue() > value)
            {
                while (CurrentValue() > value)
                {
                    _progress.Dispatcher.Invoke(new Action(delegate ()
                    {
                        _progress.Value -= 1;
                    }));
                    Thread.Sleep(5);
                }
            }
            else
            {
                if (CurrentValue() < value)
                {
                    while (CurrentValue() < value)
                    {
                        _progress.Dispatcher.Invoke(new Action(delegate ()
                        {
                            _progress.Value += 1;
                        }));
                        Thread.Sleep(5);
                    }
                }
            }
        }

        /// <summary>
        /// With bCore the caption scales the ring position to Real_Value. For example, i = 180,
        /// value = 360 and Real_Value = 4000 shows 2000. Otherwise the caption is a percentage of
        /// 360, so 180 shows 50. A value of 0 shows 0 in the bCore branch.
        /// </summary>
        public void ProcessProgress(int value, int Real_Value, string sTag, bool bCore = true)
        {
			short i = 0;
			_progress.Dispatcher.Invoke(new Action(delegate ()
			{
                _progress.Tag = sTag;
            }));
			if (bCore)
			{
				// As in the bar control, the loop ends at value + 1 and is bounded by short.
				while (i++ <= value)
				{
					if (!bloaded)
					{
						break;
					}
					_progress.Dispatcher.Invoke(new Action(delegate ()
					{
						_progress.Value = i;
						_text_value.Text = (value == 0 ? 0 : i * Real_Value / value).ToString(DataCenter.TheCulture);
					}));
					Thread.Sleep(5);
				}
				return;
			}
			while (i++ <= value)
			{
				if (!bloaded)
				{
					break;
				}
				_progress.Dispatcher.Invoke(new Action(delegate ()
				{
					_progress.Value = i;
					_text_value.Text = (i * 100 / 360).ToString(DataCenter.TheCulture);
				}));
				Thread.Sleep(5);
			}
		}
    }
}
