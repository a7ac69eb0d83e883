/*
 * A caption plus a value text for binding. Only CurStrValue raises PropertyChanged, and only when
 * the new text differs.
 */
using System.ComponentModel;

namespace UC_Monitor
{
    public class BindingStruct_WarningItem :INotifyPropertyChanged
    {
        public string Caption { get; set; }
        public string CurStrValue
        {
            get { return _CurStrValue; }
            set
            {
                if (_CurStrValue!= value)
                {
                    _CurStrValue = value;
                    NotifyPropertyChanged("CurStrValue");
                }
            }
        }
        /// <summary>
        /// Starts empty, so assigning an empty string first raises nothing, while null counts as a
        /// change.
        /// </summary>
        private string _CurStrValue = "";

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
    }
}
