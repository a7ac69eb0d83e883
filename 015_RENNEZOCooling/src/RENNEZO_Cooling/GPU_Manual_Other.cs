/*
 * Defines two small data holders. The first pairs a caption with a text value that raises
 * PropertyChanged only when the text differs. The second is a plain pair of an ID and an index
 * with no change notification.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace RENNEZO_Cooling
{
    public class BindingStruct_WarningItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public string Caption { get; set; }

        private string _CurStrValue = "";

        public string CurStrValue
        {
            get { return this._CurStrValue; }
            set
            {
                if (this._CurStrValue != value)
                {
                    this._CurStrValue = value;
                    this.NotifyPropertyChanged("CurStrValue");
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

    /// <summary>
    /// Changes to ID or Index after binding won't reach a view, since the class raises no change
    /// events.
    /// </summary>
    public class Fan_IDIndex
    {
        public int ID { get; set; }
        public int Index { get; set; }
    }
}
