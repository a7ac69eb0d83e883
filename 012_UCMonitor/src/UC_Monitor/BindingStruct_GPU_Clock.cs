/*
 * Binds one GPU clock setting, keeping an integer SetValue and its text SetStrValue in step.
 * Range_Min is the only bound; there is no upper limit. Either setter clamps, rewrites both
 * backing fields and raises only SetStrValue, so views bound to SetValue are not told of changes.
 */
using System;
using System.ComponentModel;

namespace UC_Monitor
{
    public class BindingStruct_GPU_Clock : INotifyPropertyChanged
    {
        public GPU_Chipset Chipset { get; set; }
        public string CurClockName { get; set; }
        public int TargetArrayIndex { get; set; }
        public int Range_Min { get; set; }
        public int Offset { get; set; }
        public int Default { get; set; }

        public int SetValue
        {
            get { return _SetValue; }
            set
            {
                // The change test runs before clamping, and _SetValue starts at 0, so assigning 0
                // is silent even when Range_Min is larger. With Range_Min 300, assigning 250
                // stores 300 and the text "300".
                if (_SetValue != value)
                {
                    if (value < Range_Min)
                    {
                        _SetValue = Range_Min;
                    }
                    else
                        _SetValue = value;
                    this._SetStrValue = this._SetValue.ToString("0", DataCenter.TheCulture);
                    NotifyPropertyChanged("SetStrValue");
                }
            }
        }
        public string SetStrValue
        {
            get { return _SetStrValue; }
            set
            {
                if (!this._SetStrValue.Equals(value))
                {
                    // Parsing uses the current culture, while output uses DataCenter.TheCulture.
                    // On failure both fields keep their old values, yet the notification still
                    // fires, so a bound box re-reads and shows the previous text.
                    if (Int32.TryParse(value, out OutValue))
                    {
                        if (OutValue < Range_Min)
                        {
                            this._SetValue = Range_Min;
                            this._SetStrValue = Range_Min.ToString("0", DataCenter.TheCulture);
                        }
                        else
                        {
                            this._SetValue = OutValue;
                            this._SetStrValue = OutValue.ToString("0", DataCenter.TheCulture);
                        }
                    }
                    else
                    {
                        value = _SetStrValue;
                    }
                    NotifyPropertyChanged("SetStrValue");
                }
            }
        }

        private int OutValue;
        private string _SetStrValue = "";
        private int _SetValue;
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
