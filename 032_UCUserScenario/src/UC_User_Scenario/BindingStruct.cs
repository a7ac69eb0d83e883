/*
 * Holds the view models that WPF bindings read and write for user-scenario controls, covering
 * command rows, voltage and clock inputs, fan text, warning limits and image-bearing tooltips and
 * buttons. Each class implements INotifyPropertyChanged and raises PropertyChanged through its own
 * private NotifyPropertyChanged, passing the literal property name. Most setters store the value
 * and then notify only when it has actually changed. The voltage, clock and warning classes parse
 * text the user typed, clamp it and write back a reformatted string, so the box snaps to a
 * permitted value. BindingStruct_Voltage also reads and writes the shared
 * DataCenter.SM_CC_Engine_Set.VoltageItem entry at TargetArrayIndex, so that index has to be set
 * before any voltage text or index is assigned.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_User_Scenario
{
    /// <summary>
    /// One bindable command row. Only Title, CurValue, CurValue2, CurUnit, CurUnit2 and TargetData
    /// raise PropertyChanged. The other auto-properties are plain storage, so a binding does not
    /// see later changes to them after its first read.
    /// </summary>
    public class BindingStruct_Commands : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public int Index { get; set; }
        public EnumCType CType { get; set; }
        public EnumUIType UIType { get; set; }
        public UserControl TargetUserControl { get; set; }
        public EnumFeatures TargetFeatures { get; set; }

        public int TargetArrayIndex { get; set; }
        public ImageSource TargetIcon { get; set; }

        public bool IsChanged { get; set; }

        private string _Title;
        /// <summary>
        /// Title, CurValue and CurValue2 notify on every assignment, even when the new string
        /// equals the old one, unlike the unit setters below.
        /// </summary>
        public string Title { get => _Title; set { _Title = value; NotifyPropertyChanged("Title"); } }

        private string _CurValue;
        public string CurValue { get => _CurValue; set { _CurValue = value; NotifyPropertyChanged("CurValue"); } }

        private string _CurValue2;
        public string CurValue2 { get => _CurValue2; set { _CurValue2 = value; NotifyPropertyChanged("CurValue2"); } }

        private string _CurUnit;
        public string CurUnit
        {
            get => _CurUnit;
            set
            {
                // Equals is called on the incoming value, so the assigned unit must not be null.
                // An equal string is ignored without notification.
                if (!value.Equals(_CurUnit))
                {
                    _CurUnit = value; NotifyPropertyChanged("CurUnit");
                }
            }
        }

        private string _CurUnit2;
        public string CurUnit2
        {
            get => _CurUnit2;
            set
            {
                // Same rule as CurUnit: a non-null value is required, and repeating the current
                // unit raises nothing.
                if (!value.Equals(_CurUnit2))
                {
                    _CurUnit2 = value; NotifyPropertyChanged("CurUnit2");
                }
            }
        }

        /// <summary>
        /// Starts at -1 and raises no notification, so a binding shows only the value present when
        /// it first reads it.
        /// </summary>
        private int _TargetMainArrayIndex = -1;
        public int TargetMainArrayIndex
        {
            get => _TargetMainArrayIndex;
            set
            {
                _TargetMainArrayIndex = value;
            }
        }

        private object _TargetData;
        public object TargetData
        {
            get => _TargetData;
            set
            {
                // Uses object.Equals on the new value, so boxed numbers compare by value and no
                // event fires; for example, a boxed 5 equals another boxed 5. The assigned value
                // must not be null.
                if (!value.Equals(_TargetData))
                {
                    _TargetData = value; NotifyPropertyChanged("TargetData");
                }
            }
        }

        /// <summary>
        /// Same pattern in every class here: the handler is invoked only when something has
        /// subscribed. The name passed in must match the property path used in the binding.
        /// </summary>
        private void NotifyPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
    }

    /// <summary>
    /// Maps a voltage typed as text onto a step index on the grid StartVol + index * VolOffset,
    /// bounded by RangeMinIndex and RangeMaxIndex. When the shared VoltageItem entry has Auto above
    /// zero, index 0 means automatic and every real step moves up by one.
    /// </summary>
    public class BindingStruct_Voltage : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public string CurVoltageName { get; set; }
        public int TargetArrayIndex { get; set; }
        public int WarningMaxIndex { get; set; }
        public int WarningMinIndex { get; set; }
        public int RangeMaxIndex { get; set; }
        public int RangeMinIndex { get; set; }
        public double StartVol { get; set; }
        public double EndVol { get; set; }
        public double VolOffset { get; set; }
        public string VoltageRange { get; set; }
        public int DefIndex { get; set; }
        public string ToolTip { get; set; }
        public string MonitorUint { get; set; }

        /// <summary>
        /// OutVolValue receives the parse result in SetVoltage, and OutofRange holds the result of
        /// the last range test in CurIndex.
        /// </summary>
        private double OutVolValue;
        private bool OutofRange;

        private bool _IsEnagled = true;
        public bool V_IsEnabled
        {
            get => _IsEnagled;
            set
            {
                if (_IsEnagled != value)
                {
                    _IsEnagled = value; NotifyPropertyChanged("V_IsEnabled");
                }
            }
        }

        private string _CurVoltageName = "";
        private string _CurVoltage = "";
        public string CurVoltage
        {
            get => _CurVoltage;
            set
            {
                if (_CurVoltage != value)
                {
                    _CurVoltage = value; NotifyPropertyChanged("CurVoltage");
                }
            }
        }

        private string _SetVoltage = "";

        public string SetVoltage
        {
            get => _SetVoltage;
            set
            {
                if (!_SetVoltage.Equals(value))
                {
                    // Tries an invariant-culture parse first, so a dot decimal always works. It
                    // then falls back to the current culture, so a comma decimal is accepted where
                    // the culture uses one. AllowDecimalPoint alone rejects a sign or surrounding
                    // spaces in the first attempt; the fallback accepts those.
                    bool _Result = Double.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out OutVolValue);
                    if (_Result == false)
                    {
                        _Result = Double.TryParse(value, out OutVolValue);
                    }

                    if (_Result)
                    {
                        // Below the grid with Auto on, exactly 0 selects index 0 (automatic) and
                        // any other low value picks index 1, the first real step. With Auto off,
                        // RangeMinIndex is used.
                        if (OutVolValue < StartVol)
                        {
                            if (DataCenter.SM_CC_Engine_Set.VoltageItem[TargetArrayIndex].Auto > 0)
                            {
                                if(OutVolValue == 0)
                                    _CurIndex = 0;
                                else
                                    _CurIndex = 1;
                            }
                            else
                            {
                                _CurIndex = RangeMinIndex;
                            }
                        }
                        else if (OutVolValue > EndVol)
                        {
                            // Above the grid, the highest real step is chosen, shifted by one when
                            // index 0 is reserved for automatic.
                            _CurIndex = RangeMaxIndex;
                            if (DataCenter.SM_CC_Engine_Set.VoltageItem[TargetArrayIndex].Auto > 0)
                            {
                                _CurIndex++;
                            }
                        }
                        else
                        {
                            // Worked example: StartVol 1.0, VolOffset 0.25 and input 1.5 give 0.5
                            // / 0.25 = 2, which becomes 3 with Auto on. Convert.ToInt32 rounds to
                            // the nearest step, with exact halves going to the even index.
                            _CurIndex = Convert.ToInt32((OutVolValue - StartVol) / VolOffset);
                            if (DataCenter.SM_CC_Engine_Set.VoltageItem[TargetArrayIndex].Auto > 0)
                            {
                                _CurIndex++;
                            }
                        }
                    }
                    else
                    {
                        value = _SetVoltage;
                    }
                    // The typed text is never stored directly. Assigning through CurIndex rebuilds
                    // _SetVoltage from the index and raises SetVoltage, so the box shows the
                    // snapped value. On a parse failure the old index is reassigned, which
                    // refreshes the box with the previous formatted value.
                    CurIndex = _CurIndex;
                }
            }
        }

        private int _CurIndex = 0;
        public int CurIndex
        {
            get => _CurIndex;
            set
            {
                // With Auto on, the allowed range is one wider at the top, from RangeMinIndex to
                // RangeMaxIndex + 1. An out-of-range index is dropped silently: nothing is stored,
                // written back or notified.
                if (DataCenter.SM_CC_Engine_Set.VoltageItem[TargetArrayIndex].Auto > 0)
                {
                    OutofRange = ((value < RangeMinIndex) || (value > (RangeMaxIndex + 1)));
                }
                else
                {
                    OutofRange = ((value < RangeMinIndex) || (value > RangeMaxIndex));
                }

                if (!OutofRange)
                {
                    _CurIndex = value;
                    // Pushes the accepted index into the shared engine settings, so the UI
                    // selection and DataCenter stay in step.
                    DataCenter.SM_CC_Engine_Set.VoltageItem[TargetArrayIndex].CurIndex = _CurIndex;
                    if (_CurIndex == 0 && DataCenter.SM_CC_Engine_Set.VoltageItem[TargetArrayIndex].Auto > 0)
                    {
                        // Index 0 with Auto on shows the localized T_Auto resource text instead of
                        // a number. TryFindResource yields null when that key is missing, and the
                        // as cast yields null for a non-string resource.
                        _SetVoltage = Application.Current.TryFindResource("T_Auto") as string;
                    }
                    else if (DataCenter.SM_CC_Engine_Set.VoltageItem[TargetArrayIndex].Auto > 0)
                    {
                        // With Auto on, the index is one ahead of the grid step, so 1 is
                        // subtracted. For example, index 3 with StartVol 1.0 and VolOffset 0.25
                        // displays 1.5000, formatted in DataCenter.TheCulture.
                        _SetVoltage = string.Format(DataCenter.TheCulture, "{0:0.0000}", StartVol + ((_CurIndex - 1) * VolOffset));
                    }
                    else
                    {
                        _SetVoltage = string.Format(DataCenter.TheCulture, "{0:0.0000}", StartVol + (_CurIndex * VolOffset));
                    }

                    // The lower test uses the index as stored. The upper test subtracts the Auto
                    // value before comparing with WarningMaxIndex. The resulting status is bound
                    // as the text Warning or Normal.
                    if (_CurIndex < WarningMinIndex || (_CurIndex - DataCenter.SM_CC_Engine_Set.VoltageItem[TargetArrayIndex].Auto) >= WarningMaxIndex)
                    {
                        CurStatus = "Warning";
                    }
                    else
                    {
                        CurStatus = "Normal";
                    }

                    // Raised last, after _SetVoltage and CurStatus are updated, so a binding that
                    // reads SetVoltage gets the new text.
                    NotifyPropertyChanged("SetVoltage");
                }
            }
        }

        private string _CurStatus = "";

        public string CurStatus
        {
            get => _CurStatus;
            set
            {
                // CurIndex only ever passes a non-null literal here, and an equal status string
                // raises no event.
                if (!_CurStatus.Equals(value))
                {
                    _CurStatus = value; NotifyPropertyChanged("CurStatus");
                }
            }
        }

        private void NotifyPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
    }


    /// <summary>
    /// Integer clock input with only a lower bound. SetValue and SetStrValue keep _SetValue and
    /// _SetStrValue in step and lift anything below Range_Min up to it.
    /// </summary>
    public class BindingStruct_GPU_Clock : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public GPU_Chipset Chipset { get; set; }
        public string CurClockName { get; set; }
        public int TargetArrayIndex { get; set; }
        public int Range_Min { get; set; }
        public int Offset { get; set; }
        public int Default { get; set; }
        private string _SetStrValue = "";
        private int OutValue;

        private int _SetValue = 0;
        public int SetValue {
            get => _SetValue;
            set
            {
                // The change test compares the raw value before clamping. With Range_Min 100 and
                // _SetValue 100, assigning 50 passes the test, clamps back to 100 and still
                // notifies.
                if(_SetValue != value)
                {
                    if (value < Range_Min)
                    {
                        _SetValue = Range_Min;
                    }
                    else
                    {
                        _SetValue = value;
                    }

                    _SetStrValue = _SetValue.ToString("0", DataCenter.TheCulture);
                    // Only SetStrValue is announced, since the text is what the view binds. A
                    // binding to SetValue itself is not told of the change.
                    NotifyPropertyChanged("SetStrValue");
                }
            }
        }

        public string SetStrValue { get => _SetStrValue;
            set
            {
                if (!_SetStrValue.Equals(value))
                {
                    // Parsed with the current culture but written back in DataCenter.TheCulture
                    // with format 0, so the box always shows a plain integer.
                    if(Int32.TryParse(value, out OutValue))
                    {
                        if(OutValue < Range_Min)
                        {
                            _SetValue = Range_Min;
                            _SetStrValue = Range_Min.ToString("0", DataCenter.TheCulture);
                        }
                        else
                        {
                            _SetValue = OutValue;
                            _SetStrValue = OutValue.ToString("0", DataCenter.TheCulture);
                        }
                    }
                    else
                    {
                        value = _SetStrValue;
                    }

                    // Notifies even when parsing failed and nothing changed. This makes the bound
                    // box read _SetStrValue again and discard the rejected input.
                    NotifyPropertyChanged("SetStrValue");
                }
            }
        }

        private void NotifyPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
    }

    /// <summary>
    /// Fan readout whose FanSpeed text notifies only when it changes. Title and FanName are plain
    /// storage that bindings do not observe changing.
    /// </summary>
    public class BindingStruct_FanControl : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public string Title { get; set; }
        public string FanName { get; set; }
        private string _FanSpeed = "";
        public string FanSpeed { get => _FanSpeed;
            set
            {
                if(_FanSpeed != value)
                {
                    _FanSpeed = value;
                    NotifyPropertyChanged("FanSpeed"); 
                }
            } 
        }

        private void NotifyPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
    }

    /// <summary>
    /// Warning-threshold editor with up to two numeric limits. CurStrValue takes an integer whose
    /// bounds depend on SelectMode, while CurStrValue1 and CurStrValue2 take doubles bounded by the
    /// first and second range. Each setter writes back a clamped string in StrFormat.
    /// </summary>
    public class BindingStruct_Warning : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public int TargetIndex { get; set; }
        public Warning_Type Type { get; set; }
        public string Name { get; set; }
        public string Caption { get; set; }
        public int TargetArrayIndex { get; set; }
        public double RangeMinValue1 { get; set; }
        public double RangeMaxValue1 { get; set; }
        public string RangeTip1 { get; set; }
        public double DefaultValue1 { get; set; }
        public double RangeMinValue2 { get; set; }
        public double RangeMaxValue2 { get; set; }
        public string RangeTip2 { get; set; }
        public double DefaultValue2 { get; set; }
        public string StrFormat { get; set; }
        public int SelectMode { get; set; }

        private bool _IsWarning = false;
        public bool IsWarning
        {
            get => _IsWarning;
            set
            {
                if (_IsWarning != value)
                {
                    _IsWarning = value; NotifyPropertyChanged("IsWarning");
                }
            }
        }

        /// <summary>
        /// These are public fields, not properties, so bindings do not track them. The text setters
        /// reset them to -1 when input cannot be parsed.
        /// </summary>
        public int CurValue = -1;
        public double CurValue1 = -1;
        public double CurValue2 = -1;
        public int MonitorValue = -1;
        public double MonitorValue1 = -1;
        public double MonitorValue2 = -1;

        private string _CurStrValue = "";
        public string CurStrValue
        {
            get => _CurStrValue;
            set
            {
                if (_CurStrValue != value)
                {
                    int OutValue;
                    // Current-culture integer parse, so a decimal such as 12.5 fails and clears
                    // the value.
                    if (Int32.TryParse(value, out OutValue))
                    {
                        switch (SelectMode)
                        {
                            // Modes 0 and 1 both clamp against the first range, and mode 2 against
                            // the second. For example, RangeMaxValue1 90 and input 120 give
                            // CurValue 90 and the text of 90 in StrFormat. Convert.ToInt32 rounds
                            // a fractional bound to the nearest integer.
                            case 0:
                            case 1:
                                if (OutValue > RangeMaxValue1)
                                {
                                    CurValue = Convert.ToInt32(RangeMaxValue1);
                                    _CurStrValue = RangeMaxValue1.ToString(StrFormat, DataCenter.TheCulture);
                                }
                                else if (OutValue < RangeMinValue1)
                                {
                                    CurValue = Convert.ToInt32(RangeMinValue1);
                                    _CurStrValue = RangeMinValue1.ToString(StrFormat, DataCenter.TheCulture);
                                }
                                else
                                {
                                    CurValue = OutValue;
                                    _CurStrValue = OutValue.ToString(StrFormat, DataCenter.TheCulture);
                                }
                                break;

                            case 2:
                                if (OutValue > RangeMaxValue2)
                                {
                                    CurValue = Convert.ToInt32(RangeMaxValue2);
                                    _CurStrValue = RangeMaxValue2.ToString(StrFormat, DataCenter.TheCulture);
                                }
                                else if (OutValue < RangeMinValue2)
                                {
                                    CurValue = Convert.ToInt32(RangeMinValue2);
                                    _CurStrValue = RangeMinValue2.ToString(StrFormat, DataCenter.TheCulture);
                                }
                                else
                                {
                                    CurValue = OutValue;
                                    _CurStrValue = OutValue.ToString(StrFormat, DataCenter.TheCulture);
                                }
                                break;
                            // Any other mode keeps the typed text unchanged and stores the parsed
                            // integer without bounds.
                            default:
                                _CurStrValue = value;
                                CurValue = OutValue;
                                break;

                        }
                    }
                    else
                    {
                        // Unparsable text empties the box and resets both the current and monitor
                        // values to -1.
                        _CurStrValue = "";
                        CurValue = -1;
                        MonitorValue = -1;
                    }
                    // Notification runs on every branch, so the clamped or cleared text replaces
                    // what the user typed.
                    NotifyPropertyChanged("CurStrValue");
                }
            }
        }

        private string _CurStrValue1 = "";
        public string CurStrValue1
        {
            get => _CurStrValue1;
            set
            {
                if (_CurStrValue1 != value)
                {
                    double OutValue;
                    // Same clamp as CurStrValue modes 0 and 1, but as a double and independent of
                    // SelectMode.
                    if (Double.TryParse(value, out OutValue))
                    {
                        if (OutValue > RangeMaxValue1)
                        {
                            CurValue1 = RangeMaxValue1;
                            _CurStrValue1 = RangeMaxValue1.ToString(StrFormat, DataCenter.TheCulture);
                        }
                        else if (OutValue < RangeMinValue1)
                        {
                            CurValue1 = RangeMinValue1;
                            _CurStrValue1 = RangeMinValue1.ToString(StrFormat, DataCenter.TheCulture);
                        }
                        else
                        {
                            CurValue1 = OutValue;
                            _CurStrValue1 = OutValue.ToString(StrFormat, DataCenter.TheCulture);
                        }
                    }
                    else
                    {
                        _CurStrValue1 = "";
                        CurValue1 = -1;
                        MonitorValue1 = -1;
                    }

                    NotifyPropertyChanged("CurStrValue1");
                }
            }
        }

        private string _CurStrValue2 = "";
        public string CurStrValue2
        {
            get => _CurStrValue2;
            set
            {
                if (_CurStrValue2 != value)
                {
                    double OutValue;
                    if (Double.TryParse(value, out OutValue))
                    {
                        // Bounded by RangeMinValue2 and RangeMaxValue2, whatever SelectMode is.
                        if (OutValue > RangeMaxValue2)
                        {
                            CurValue2 = RangeMaxValue2;
                            _CurStrValue2 = RangeMaxValue2.ToString(StrFormat, DataCenter.TheCulture);
                        }
                        else if (OutValue < RangeMinValue2)
                        {
                            CurValue2 = RangeMinValue2;
                            _CurStrValue2 = RangeMinValue2.ToString(StrFormat, DataCenter.TheCulture);
                        }
                        else
                        {
                            CurValue2 = OutValue;
                            _CurStrValue2 = OutValue.ToString(StrFormat, DataCenter.TheCulture);
                        }
                    }
                    else
                    {
                        // Failed parsing sets CurValue2 to 0 rather than the -1 used by the other
                        // two setters, while MonitorValue2 still goes to -1.
                        CurValue2 = 0;
                        _CurStrValue2 = "";
                        MonitorValue2 = -1;
                    }

                    NotifyPropertyChanged("CurStrValue2");
                }
            }
        }

        /// <summary>
        /// CheckTempC and CheckTempF are independent flags, and nothing here keeps them mutually
        /// exclusive.
        /// </summary>
        private bool _CheckTempC = false;
        public bool CheckTempC 
        {
            get => _CheckTempC;
            set
            {
                if (_CheckTempC != value)
                {
                    _CheckTempC = value;
                    NotifyPropertyChanged("CheckTempC");
                }
            }
        }

        private bool _CheckTempF = false;
        public bool CheckTempF
        {
            get => _CheckTempF;
            set
            {
                if (_CheckTempF != value)
                {
                    _CheckTempF = value;
                    NotifyPropertyChanged("CheckTempF");
                }
            }
        }

        private void NotifyPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
    }

    /// <summary>
    /// Caption with a notifying value string, which stores whatever text is assigned without
    /// parsing or clamping.
    /// </summary>
    public class BindingStruct_WarningItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public string Caption { get; set; }

        private string _CurStrValue = "";
        public string CurStrValue
        {
            get => _CurStrValue;
            set
            {
                if (_CurStrValue != value)
                {
                    _CurStrValue = value;
                    NotifyPropertyChanged("CurStrValue");
                }
            }
        }

        private void NotifyPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
    }

    /// <summary>
    /// Holds the balance image and the mode tooltip text, each notifying only when a value
    /// different from the stored one is assigned.
    /// </summary>
    public class US_Tooltip : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private string _Mode_Tooltip;
        private ImageSource png_balance_image;
        public ImageSource PNG_Balance_Image
        { 
            get => png_balance_image; 
            set { 
                if(png_balance_image != value)
                {
                    png_balance_image = value;
                    NotifyPropertyChanged("PNG_Balance_Image");
                } 
            } 
        }        

        public String Mode_Tooltip
        {
            get => _Mode_Tooltip;
            set{ 
                if(_Mode_Tooltip != value)
                {
                    _Mode_Tooltip = value;
                    NotifyPropertyChanged("Mode_Tooltip"); 
                }
            }
        }
        private void NotifyPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
    }

    /// <summary>
    /// Single notifying image for the customize-settings button, raised only when a different
    /// ImageSource is assigned.
    /// </summary>
    public class US_Setting_Button : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private ImageSource _imageSource;
        public ImageSource Customize_setting_btn_image
        {
            get => _imageSource;
            set
            {
                if (_imageSource != value)
                {
                    _imageSource = value;
                    NotifyPropertyChanged("Customize_setting_btn_image");
                }
            }
        }

        private void NotifyPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
    }
}
