/*
 * Colours a disk usage bar from the item's current value and the platform number.
 * Binding_Monitor_DiskBar holds the indicator brush and notifies WPF bindings when it changes. On
 * load, the disk item control keeps its original data context as a command item, then swaps its
 * DataContext to the brush object so the XAML binds to it. A switch on the platform picks one
 * colour for a value of exactly 100 and another for anything else.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Monitor
{
    public class Binding_Monitor_DiskBar : System.ComponentModel.INotifyPropertyChanged
    {
        protected virtual void OnPropertyChanged(string prop)
        {
            PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// Starting with an empty delegate lets OnPropertyChanged raise the event without a null
        /// check when nothing is subscribed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = delegate { };
        private System.Windows.Media.Brush part_indicator_brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(52, 65, 226));

        public System.Windows.Media.Brush PART_Indicator_Brush
        {
            get { return part_indicator_brush; }
            // The comparison is by reference, and Loaded always assigns a new brush, so every load
            // raises a change notification.
            set { if (part_indicator_brush != value) { part_indicator_brush = value; OnPropertyChanged("PART_Indicator_Brush"); } }
        }
    }

    /// <summary>
    /// UC_ID_Monitor_Disk_Item.xaml 的互動邏輯
    /// </summary>
    public partial class UC_ID_Monitor_Disk_Item : UserControl
    {
        private BindingStruct_Commands item;
        private Binding_Monitor_DiskBar _Binding_Monitor_DiskBar = new Binding_Monitor_DiskBar();

        public UC_ID_Monitor_Disk_Item()
        {
            InitializeComponent();
            _progress.Value = 0;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The item == null guard matters because DataContext is replaced below; on a later
            // reload it holds the brush object, and casting that again would fail. A data context
            // is needed on the first load, because the switch reads item.CurValue.
            if (this.DataContext != null && item == null)
                item = (BindingStruct_Commands)this.DataContext;

            this.DataContext = _Binding_Monitor_DiskBar;

            // The comparison with 100 is exact, so 99.9 gets the non-full colour. For example, on
            // platform 11 a value of "100" gives RGB(231,71,46) and "87" gives RGB(167,157,125).
            // Platforms that are not listed use the default pair.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                default:
                    if (Convert.ToDouble(item.CurValue) == 100)
                        _Binding_Monitor_DiskBar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(246, 171, 0));
                    else
                        _Binding_Monitor_DiskBar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                    break;
                case 1:
                case 2:
                case 9:
                case 5:
                case 6:
                case 13:
                // Platforms 21 and 14 below use the same red and blue pair as this group. Platform
                // 12 shares only the full colour.
                case 22: if (Convert.ToDouble(item.CurValue) == 100)
                        _Binding_Monitor_DiskBar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                    else
                        _Binding_Monitor_DiskBar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(52, 65, 226));
                    break;

                case 11: if (Convert.ToDouble(item.CurValue) == 100)
                        _Binding_Monitor_DiskBar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(231, 71, 46));
                    else
                        _Binding_Monitor_DiskBar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(167, 157, 125));
                    break;
                // On platform 7, values below 100 are drawn in plain black.
                case 7: if (Convert.ToDouble(item.CurValue) == 100)
                        _Binding_Monitor_DiskBar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(171, 30, 0));
                    else
                        _Binding_Monitor_DiskBar.PART_Indicator_Brush = new SolidColorBrush(Colors.Black);
                    break;
                case 10: if (Convert.ToDouble(item.CurValue) == 100)
                        _Binding_Monitor_DiskBar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                    else
                        _Binding_Monitor_DiskBar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(56, 31, 21));
                    break;
                case 21: if (Convert.ToDouble(item.CurValue) == 100)
                        _Binding_Monitor_DiskBar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                    else
                        _Binding_Monitor_DiskBar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(52, 65, 226));
                    break;
                case 12: if (Convert.ToDouble(item.CurValue) == 100)
                        _Binding_Monitor_DiskBar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                    else
                        _Binding_Monitor_DiskBar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(195, 90, 39));
                    break;
                case 14: if (Convert.ToDouble(item.CurValue) == 100)
                        _Binding_Monitor_DiskBar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                    else
                        _Binding_Monitor_DiskBar.PART_Indicator_Brush = new SolidColorBrush(Color.FromRgb(52, 65, 226));
                    break;
            }
        }
    }
}
