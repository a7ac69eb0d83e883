/*
 * Drives a monitor bar through two parts. A change-notifying holder keeps the fill brush and skin
 * type, and the view can bind to it once it becomes the DataContext. The control's code writes
 * readings into that holder and into named elements. Loaded maps DataCenter's skin type into the
 * holder, makes it the DataContext and marks the control live, and Unloaded clears that flag.
 * ThreadUpdateUI queues each reading onto the dispatcher, picks a brush from the platform code,
 * unit tag, name and value, then sets the bar, number and unit text, while ProcessProgress blocks
 * its caller as it steps the bar upward, checking the live flag between steps.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;



namespace UC_Monitor
{
    /// <summary>
    /// Change-notifying holder for the bar's fill brush and skin type. It becomes the control's
    /// DataContext in Loaded, so bindings read these properties from here and not from the control
    /// itself.
    /// </summary>
    public class Binding_Monitor_Bar : INotifyPropertyChanged
    {
        /// <summary>
        /// The empty-delegate default on the event lets this fire without a null check, even when
        /// no binding has subscribed yet.
        /// </summary>
        protected virtual void OnPropertyChanged(string prop)
        {

            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        // 来自业务层的消息发到UI层
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// Starting fill. ThreadUpdateUI writes these same channel values for the first platform
        /// group when no threshold is crossed.
        /// </summary>
        private Brush part_indicator_brush = new SolidColorBrush(Color.FromRgb(0x34, 0x41, 0xE2));
        public Brush PART_Indicator_Brush
        {
            get { return part_indicator_brush; }
            // Notifies only when the reference changes. ThreadUpdateUI always assigns a freshly
            // created SolidColorBrush, which is a different object from the stored one, so each of
            // its assignments raises PropertyChanged.
            set
            {
                if (part_indicator_brush != value)
                {
                    part_indicator_brush = value;
                    OnPropertyChanged("PART_Indicator_Brush");
                }
            }
        }
        /// <summary>
        /// Backing value for currType. It is public, so writing it directly skips the change
        /// notification that bindings rely on.
        /// </summary>
        public eSkinType _mode;
        public eSkinType currType
        {
            get { return _mode; }
            set
            {
                if (_mode != value)
                {
                    _mode = value;
                    OnPropertyChanged("currType");
                }
            }
        }

    }
    public partial class UC_Monitor_Bar : UserControl
    {
        private int _value;
        /// <summary>
        /// True between Loaded and Unloaded. ProcessProgress polls it so its stepping loop stops
        /// once the control leaves the tree.
        /// </summary>
        private bool bloaded = false;
        private Binding_Monitor_Bar _Binding_Monitor_Bar = new Binding_Monitor_Bar();
        public UC_Monitor_Bar()
        {
            InitializeComponent();
            _progress.Value = 0;

        }
        /// <summary>
        /// Copies the app-wide skin from DataCenter's enum into this namespace's eSkinType, falling
        /// back to General for any other member. This happens before the DataContext is assigned,
        /// so bindings see the mapped skin on their first read.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            switch (DataCenter.controlMode.currType)
            {
                case DataCenter.eSkinType.General:
                    _Binding_Monitor_Bar.currType = eSkinType.General;
                    break;
                case DataCenter.eSkinType.NPU:
                    _Binding_Monitor_Bar.currType = eSkinType.NPU;
                    break;
                default:
                    _Binding_Monitor_Bar.currType = eSkinType.General;
                    break;
            }

            this.DataContext = _Binding_Monitor_Bar;

            bloaded = true;
            // Tag must be set on the control, because ToString is called on it. It supplies the
            // initial unit text, and ProcessProgress overwrites Tag, so a later reload shows the
            // unit that ProcessProgress set.
            text_unit.Text = this.Tag.ToString();
            _progress.Value = 0;
        }


        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Only the flag is cleared; the holder and DataContext stay in place for a reload.
            bloaded = false;
        }

        /// <summary>
        /// Callable from a worker thread: the body is queued with BeginInvoke and the method
        /// returns at once. A text of zero or more replaces the displayed number, e.g. (40, 1200)
        /// fills the bar to 40 but shows 1200. sTag selects the mode and unit, and sname matters
        /// only for percent tags. A null sTag throws inside the queued try and is only logged.
        /// </summary>
        public void ThreadUpdateUI(int value, int text = -1, string sTag = "",string sname="")
        {

            this.Dispatcher.BeginInvoke(new Action(() =>
            {

                try
                {
                    // Any tag containing W shows only the number and collapses the bar. The brush,
                    // bar value and unit text are left untouched in this branch.
                    if (sTag.Contains("W"))
                    {
                        text_Value.Text = text < 0 ? value.ToString(DataCenter.TheCulture) : text.ToString(DataCenter.TheCulture);
                        _progress.Visibility = System.Windows.Visibility.Collapsed;
                    }     
                    else                 
                    {
                        // Brush choice works by platform code. Codes 1, 2, 5, 6, 9, 13, 14, 21 and
                        // 22 share one pair of brushes, 10 and 12 each have their own pair, 7 and
                        // 11 each use one fixed brush, and any other code gets a single default.
                        // Where a pair applies, the threshold decides which brush of the pair is
                        // used.
                        if(sTag.ToString().Contains("%"))
                        {
                            // Readings whose name contains usage take the alternate brush of a
                            // pair at 80 or above, e.g. 85 does and 79 does not.
                            if( sname.Contains("usage") )
                            {
                                if (DataCenter.PlatformInfo.UI_Platform == 1 ||
                                    DataCenter.PlatformInfo.UI_Platform == 2 ||
                                    DataCenter.PlatformInfo.UI_Platform == 5 ||
                                    DataCenter.PlatformInfo.UI_Platform == 6 ||
                                    DataCenter.PlatformInfo.UI_Platform == 9 ||
                                    DataCenter.PlatformInfo.UI_Platform == 13 ||
                                    DataCenter.PlatformInfo.UI_Platform == 14 ||
                                    DataCenter.PlatformInfo.UI_Platform == 21 ||
                                    DataCenter.PlatformInfo.UI_Platform == 22
                                    )
                                {
                                    if (value >= 80)
                                    {
                                        _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                                    }
                                    else
                                    {
                                        _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0x34, 0x41, 0xE2));
                                    }
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                                {
                                    _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Colors.Black);
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                                {
                                    if (value >= 80)
                                    {
                                        _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0x95, 0x3b, 0x3b));
                                    }
                                    else
                                    {
                                        _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0x38, 0x1f, 0x15));
                                    }
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                                    _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0xa7, 0x9d, 0x7d));
                                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                                {
                                    if (value >= 80)
                                    {
                                        _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                                    }
                                    else
                                    {
                                        _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0xfc, 0xd8, 0x31));
                                    }
                                }
                                else
                                    _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0x7e, 0x57, 0xc5));
                                
                            }
                            else
                            {
                                // Other percent readings invert the test: a value under 10 selects
                                // the alternate brush, e.g. 9 does and 10 does not.
                                if (DataCenter.PlatformInfo.UI_Platform == 1 ||
                                    DataCenter.PlatformInfo.UI_Platform == 2 ||
                                    DataCenter.PlatformInfo.UI_Platform == 5 ||
                                    DataCenter.PlatformInfo.UI_Platform == 6 ||
                                    DataCenter.PlatformInfo.UI_Platform == 9 ||
                                    DataCenter.PlatformInfo.UI_Platform == 13 ||
                                    DataCenter.PlatformInfo.UI_Platform == 14 ||
                                    DataCenter.PlatformInfo.UI_Platform == 21 ||
                                    DataCenter.PlatformInfo.UI_Platform == 22
                                    )
                                {
                                    if (value < 10)
                                    {
                                        _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                                    }
                                    else {
                                        _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0x34, 0x41, 0xE2)); 
                                    }
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                                {
                                    _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Colors.Black);
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                                {
                                    if (value < 10)
                                    {
                                        _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0x95, 0x3b, 0x3b));
                                    }
                                    else
                                    {
                                        _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0x38, 0x1f, 0x15));
                                    }
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                                    _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0xa7, 0x9d, 0x7d));
                                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                                {
                                    if (value < 10)
                                    {
                                        _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                                    }
                                    else
                                    {
                                        _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0xfc, 0xd8, 0x31));
                                    }
                                }
                                else
                                    _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0x7e, 0x57, 0xc5));
                            }
                        }
                        else
                        {
                            // Tags without a percent sign, including the empty default, use the
                            // same 80-or-above rule as usage readings.
                            if (DataCenter.PlatformInfo.UI_Platform == 1 ||
                                DataCenter.PlatformInfo.UI_Platform == 2 ||
                                DataCenter.PlatformInfo.UI_Platform == 5 ||
                                DataCenter.PlatformInfo.UI_Platform == 6 ||
                                DataCenter.PlatformInfo.UI_Platform == 9 ||
                                DataCenter.PlatformInfo.UI_Platform == 13 ||
                                DataCenter.PlatformInfo.UI_Platform == 14 ||
                                DataCenter.PlatformInfo.UI_Platform == 21 ||
                                DataCenter.PlatformInfo.UI_Platform == 22
                                )
                            {
                                if (value >= 80)
                                {
                                    _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                                }
                                else
                                {
                                    _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0x34, 0x41, 0xE2));
                                }
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 7)
                            {
                                _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Colors.Black);
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 10)
                            {
                                if (value >= 80)
                                {
                                    _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0x95, 0x3b, 0x3b));
                                }
                                else
                                {
                                    _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0x38, 0x1f, 0x15));
                                }
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 11)
                                _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0xa7, 0x9d, 0x7d));
                            else if (DataCenter.PlatformInfo.UI_Platform == 12)
                            {
                                if (value >= 80)
                                {
                                    _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                                }
                                else
                                {
                                    _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0xfc, 0xd8, 0x31));
                                }
                            }
                            else
                                _Binding_Monitor_Bar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(0x7e, 0x57, 0xc5));
                        }
                        // Shared tail for every tag without W. The bar is made visible again in
                        // case an earlier W reading collapsed it.
                        _progress.Visibility = System.Windows.Visibility.Visible;
                        _progress.Value = value;
                        text_Value.Text = text < 0 ? value.ToString(DataCenter.TheCulture) : text.ToString(DataCenter.TheCulture);
                        _value = value;
                        // A blank or whitespace tag keeps the unit text already shown, such as the
                        // one taken from Tag in Loaded.
                        if (!string.IsNullOrWhiteSpace(sTag))
                        {
                            text_unit.Text = sTag;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from the queued update are logged and not rethrown, because
                    // nothing waits on the BeginInvoke operation.
                    DataCenter.Print("Bar Thread Update Error : " + ex.Message);
                }
            }));
        }

        /// <summary>
        /// Animates the bar from 1 upward in 5 ms steps until the counter passes value, blocking
        /// the caller the whole time. Each step is a synchronous Invoke, so call this off the UI
        /// thread; that keeps the dispatcher free to render between steps. The unit text and Tag
        /// are set first. The loop breaks as soon as the control is unloaded, leaving the bar
        /// wherever it had reached.
        /// </summary>
        public void ProcessProgress(int value, string sTag)
        {
            short i = 0;

            _progress.Dispatcher.Invoke(new Action(() =>
            {
                text_unit.Text = sTag;
                this.Tag = sTag;
            }));

            while (i++ <= value)
            {
                if (!bloaded)
                    break;
                //处理Value值
                _progress.Dispatcher.Invoke(new Action(() =>
                {
                    // Invoke waits for this delegate, so the closure writes the counter's current
                    // value for each step.
                    _progress.Value = i;

                }));
                Thread.Sleep(5);
            }
        }

    }
}
