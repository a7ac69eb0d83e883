/*
 * Holds one fan row for WPF data binding. Title and FanName are plain properties that raise no
 * events. FanSpeed raises PropertyChanged, so a bound view refreshes when the speed text changes.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace RENNEZO_Cooling
{
    public class BindingStrucT_AC_FanControl : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string Title { get; set; }
        public string FanName { get; set; }

        private string _FanSpeed = "";
        public  string FanSpeed
        {
            get { return this._FanSpeed; }
            set
            {
                // Assigning the same text again raises no event, so repeated polls with an
                // unchanged speed cause no redraw.
                if (this._FanSpeed != value)
                {
                    this._FanSpeed = value;
                    this.NotifyPropertyChanged("FanSpeed");
                }
            }
        }


        private void NotifyPropertyChanged(string PropertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
    }
}
