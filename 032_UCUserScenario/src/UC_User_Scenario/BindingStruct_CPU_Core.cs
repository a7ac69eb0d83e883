/*
 * Holds one CPU core's values for data binding. Setting CurMulti, CurPercentWidth,
 * CurFrequencyOffset or CurFrequency raises PropertyChanged with that property's name, so a bound
 * view refreshes. TargetArrayIndex and CurCoreNum are plain auto-properties that raise nothing, so
 * a bound view will not see later changes to them.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace UC_User_Scenario
{
  public class BindingStruct_CPU_Core : INotifyPropertyChanged
  {
    public int TargetArrayIndex { get; set; }
    public string CurCoreNum { get; set; }
    private string _CurMulti;
    public string CurMulti { get { return _CurMulti; } set { _CurMulti = value; NotifyPropertyChanged("CurMulti"); } }
    private double _CurPercentWidth = 0.0;
    public double CurPercentWidth { get { return _CurPercentWidth; } set { _CurPercentWidth = value; NotifyPropertyChanged("CurPercentWidth"); } }
    private double _CurFrequencyOffset;
    public double CurFrequencyOffset { get { return _CurFrequencyOffset; } set { _CurFrequencyOffset = value; NotifyPropertyChanged("CurFrequencyOffset"); } }
    private string _CurFrequency;
    public string CurFrequency { get { return _CurFrequency; } set { _CurFrequency = value; NotifyPropertyChanged("CurFrequency"); } }

    public event PropertyChangedEventHandler PropertyChanged;
    private void NotifyPropertyChanged(string PropertyName)
    {
      // The null check skips raising when no listener is attached, because invoking a null
      // delegate would throw.
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
    }
  }
}
