/*
 * Holds the indicator brush for a monitor bar and raises PropertyChanged when the brush is
 * replaced, so a WPF binding to PART_Indicator_Brush repaints the bar.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Dynamic
{
    public class Binding_Monitor_Bar : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as an empty delegate, so OnPropertyChanged can invoke it without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        protected virtual void OnPropertyChanged(string prop) { PropertyChanged(this, new PropertyChangedEventArgs(prop)); }
        private Brush part_indicator_brush = new SolidColorBrush(Color.FromRgb(52, 65, 226));
        public Brush PART_Indicator_Brush
        {
            get { return part_indicator_brush; }
            set
            {
                // This is a reference comparison, so a new brush of the same colour still counts
                // as a change and notifies.
                if (part_indicator_brush != value)
                {
                    part_indicator_brush = value;
                    OnPropertyChanged("PART_Indicator_Brush");
                }
            }
        }
    }
}
