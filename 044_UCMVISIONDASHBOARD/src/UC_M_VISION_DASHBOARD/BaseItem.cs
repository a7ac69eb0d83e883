using System.ComponentModel;

namespace UC_M_VISION_DASHBOARD
{
    /// <summary>
    /// Base of the bindable items (NumberItem): raises PropertyChanged for the named property.
    /// </summary>
    public class BaseItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string PropertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }
    }
}
