/*
 * Keeps a GPU clock setting both as a number and as its text, with Range_Min as the lower limit.
 * Setting either SetValue or SetStrValue updates both backing fields together. Each setter raises
 * only the SetStrValue notification, so bindings follow the text. There is no upper bound here,
 * and Offset and Default are stored but not read by this class.
 */
using System;
using System.ComponentModel;

namespace RENNEZO_Cooling
{
    public class BindingStruct_GPU_Clock : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public GPU_Chipset Chipset { get; set; }
        public string CurClockName { get; set; }
        public int TargetArrayIndex { get; set; }
        public int Range_Min { get; set; }
        public int Offset { get; set; }
        public int Default { get; set; }

        private int _SetValue = 0;
        private string _SetStrValue = "";

        public int SetValue
        {
            get { return this._SetValue; }
            set
            {
                if (this._SetValue != value)
                {
                    // Values below Range_Min are raised to it: with Range_Min 300, setting 250
                    // stores 300 and the text "300".
                    if (value < this.Range_Min)
                    {
                        this._SetValue = this.Range_Min;
                    }
                    else
                    {
                        this._SetValue = value;
                    }
                    this._SetStrValue = this._SetValue.ToString("0");
                    this.NotifyPropertyChanged("SetStrValue");
                }
            }
        }

        public string SetStrValue
        {
            get { return this._SetStrValue; }
            set
            {
                // Parsing and clamping run only when the incoming text differs from the stored
                // text.
                if (!this._SetStrValue.Equals(value))
                {
                    int OutValue;
                    if (int.TryParse(value, out OutValue))
                    {
                        if (OutValue < this.Range_Min)
                        {
                            this._SetValue = this.Range_Min;
                            this._SetStrValue = this.Range_Min.ToString("0");
                        }
                        else
                        {
                            this._SetValue = OutValue;
                            this._SetStrValue = OutValue.ToString("0");
                        }
                    }
                    else
                    {
                        // Text that isn't an integer leaves both fields as they were. The event
                        // below still fires, so a bound box reloads the last valid text.
                        value = this._SetStrValue;
                    }
                    this.NotifyPropertyChanged("SetStrValue");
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
