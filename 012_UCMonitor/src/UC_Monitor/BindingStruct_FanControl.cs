/*
 * Exposes a fan's title, name and speed text for binding. Only FanSpeed raises PropertyChanged,
 * and only when the new string differs by ordinal comparison.
 */
using System;
using System.ComponentModel;

namespace UC_Monitor
{
    public class BindingStruct_FanControl :INotifyPropertyChanged
    {
        public string Title { get; set; }
        public string FanName { get; set; }
        public string FanSpeed
        {
            get { return _FanSpeed; }
            set
            {
                // _FanSpeed starts empty, so setting "" first is silent, while null differs and
                // notifies.
                if (_FanSpeed != value)
                {
                    _FanSpeed = value;
                    NotifyPropertyChanged("FanSpeed");
                }
            }
        }
        private string _FanSpeed = "";

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
    }
}
