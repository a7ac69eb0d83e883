/*
 * Binds one warning threshold entry with up to two value ranges, keeping typed text and numeric
 * values in step. CurStrValue parses an integer and clamps it to range 1 or range 2 depending on
 * SelectMode. CurStrValue1 and CurStrValue2 parse doubles and clamp to range 1 and range 2
 * respectively. A failed parse clears the text and sets the matching current and monitor values to
 * -1, the value used here for no entry. Only the text properties, IsWarning, CheckTempC and
 * CheckTempF raise PropertyChanged; the numeric members are plain fields or auto-properties.
 */
using System;
using System.ComponentModel;

namespace UC_Monitor
{
    public class BindingStruct_Warning : INotifyPropertyChanged
    {
        public int TargetIndex { get; set; }
        public Warning_Type Type { get; set; }
        public string Name { get; set; }
        public string Caption { get; set; }

        public int TargetArrayIndex { get; set; }

        public bool IsWarning
        {
            get { return _IsWarning; }
            set
            {
                if (_IsWarning != value)
                {
                    _IsWarning = value;
                    NotifyPropertyChanged("IsWarning");
                }
            }
        }
        public double RangeMinValue1 { get; set; }
        public double RangeMaxValue1 { get; set; }
        /// <summary>
        /// These are public fields, not properties, so assigning them raises no notification; -1
        /// marks that no value has been parsed.
        /// </summary>
        public int CurValue = -1;
        public double CurValue1 = -1;


        /// <summary>
        /// The setters below reset these to -1 on a failed parse but never assign them any other
        /// value.
        /// </summary>
        public int MonitorValue = -1;
        public double MonitorValue1 = -1;

        public string RangeTip1 { get; set; }
        /// <summary>
        /// The RangeTip and DefaultValue members are only stored; no setter here reads them.
        /// </summary>
        public double DefaultValue1 { get; set; }

        public double RangeMinValue2 { get; set; }
        public double RangeMaxValue2 { get; set; }
        public double CurValue2 = -1;

        public double MonitorValue2 = -1;

        public string RangeTip2 { get; set; }
        public double DefaultValue2 { get; set; }

        /// <summary>
        /// Format string for every text the setters write back. It is also applied to integer
        /// input, so a decimal format adds decimals to an integer.
        /// </summary>
        public string StrFormat { get; set; }

        public string CurStrValue
        {
            get
            {
                return _CurStrValue;
            }
            set
            {
                // Compared with the stored text, not the last input, so retyping a value that was
                // clamped runs the clamp again and notifies again.
                if (_CurStrValue != value)
                {
                    // Int32.TryParse rejects decimal text such as 50.5, so that input clears the
                    // entry like any other unparsable text. Parsing uses the current culture,
                    // while output uses DataCenter.TheCulture.
                    if (Int32.TryParse(value, out OutIntValue))
                    {
                        switch (SelectMode)
                        {
                            case 0:
                            case 1:
                                // With range 1 of 30 to 90 and StrFormat "0", input 95 stores
                                // CurValue 90 and the text "90". Convert.ToInt32 rounds a
                                // fractional bound to the nearest integer.
                                if (OutIntValue > RangeMaxValue1)
                                {
                                    CurValue = Convert.ToInt32(RangeMaxValue1);
                                    _CurStrValue = RangeMaxValue1.ToString(StrFormat, DataCenter.TheCulture);
                                }
                                else if (OutIntValue < RangeMinValue1)
                                {
                                    CurValue = Convert.ToInt32(RangeMinValue1);
                                    _CurStrValue = RangeMinValue1.ToString(StrFormat, DataCenter.TheCulture);
                                }
                                else
                                {
                                    CurValue = OutIntValue;
                                    _CurStrValue = OutIntValue.ToString(StrFormat, DataCenter.TheCulture);
                                }
                                break;
                            case 2:
                                if (OutIntValue > RangeMaxValue2)
                                {
                                    CurValue = Convert.ToInt32(RangeMaxValue2);
                                    _CurStrValue = RangeMaxValue2.ToString(StrFormat, DataCenter.TheCulture);
                                }
                                else if (OutIntValue < RangeMinValue2)
                                {
                                    CurValue = Convert.ToInt32(RangeMinValue2);
                                    _CurStrValue = RangeMinValue2.ToString(StrFormat, DataCenter.TheCulture);
                                }
                                else
                                {
                                    CurValue = OutIntValue;
                                    _CurStrValue = OutIntValue.ToString(StrFormat, DataCenter.TheCulture);
                                }
                                break;

                            // Any SelectMode other than 0, 1 or 2 keeps the typed text as entered
                            // and skips clamping.
                            default:
                                _CurStrValue = value;
                                CurValue = OutIntValue;
                                break;
                        }
                    }
                    else
                    {
                        _CurStrValue = "";
                        CurValue = -1;
                        MonitorValue = -1;
                    }
                    // Raised even when the stored text differs from what was typed, so the bound
                    // box shows the clamped or cleared text.
                    NotifyPropertyChanged("CurStrValue");
                }
            }
        }
        private int OutIntValue;

        public string CurStrValue1
        {
            get
            {
                return _CurStrValue1;
            }
            set
            {
                if (_CurStrValue1 != value)
                {
                    // Ignores SelectMode: this text is always bounded by range 1. OutDoubleValue
                    // is scratch storage shared with CurStrValue2.
                    if (double.TryParse(value, out OutDoubleValue))
                    {
                        if (OutDoubleValue > RangeMaxValue1)
                        {
                            CurValue1 = RangeMaxValue1;
                            _CurStrValue1 = RangeMaxValue1.ToString(StrFormat, DataCenter.TheCulture);
                        }
                        else if (OutDoubleValue < RangeMinValue1)
                        {
                            CurValue1 = RangeMinValue1;
                            _CurStrValue1 = RangeMinValue1.ToString(StrFormat, DataCenter.TheCulture);
                        }
                        else
                        {
                            CurValue1 = OutDoubleValue;
                            _CurStrValue1 = OutDoubleValue.ToString(StrFormat, DataCenter.TheCulture);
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

        public string CurStrValue2
        {
            get
            {
                return _CurStrValue2;
            }
            set
            {
                if (_CurStrValue2 != value)
                {
                    if (Double.TryParse(value, out OutDoubleValue))
                    {
                        // Bounded only by range 2, mirroring CurStrValue1.
                        if (OutDoubleValue > RangeMaxValue2)
                        {
                            CurValue2 = RangeMaxValue2;
                            _CurStrValue2 = RangeMaxValue2.ToString(StrFormat, DataCenter.TheCulture);
                        }
                        else if (OutDoubleValue < RangeMinValue2)
                        {
                            CurValue2 = RangeMinValue2;
                            _CurStrValue2 = RangeMinValue2.ToString(StrFormat, DataCenter.TheCulture);
                        }
                        else
                        {
                            CurValue2 = OutDoubleValue;
                            _CurStrValue2 = OutDoubleValue.ToString(StrFormat, DataCenter.TheCulture);
                        }
                    }
                    else
                    {
                        // Like CurValue and CurValue1, a failed parse here resets CurValue2 to -1.
                        CurValue2 = -1;
                        _CurStrValue2 = "";
                        MonitorValue2 = -1;
                    }
                    NotifyPropertyChanged("CurStrValue2");
                }
            }
        }

        private double OutDoubleValue;

        /// <summary>
        /// Read only by the CurStrValue setter; changing it does not re-clamp text already stored.
        /// </summary>
        public int SelectMode { get; set; }

        private string _CurStrValue = "";
        private string _CurStrValue1 = "";
        private string _CurStrValue2 = "";

        private bool _IsWarning;

        /// <summary>
        /// CheckTempC and CheckTempF are separate flags; nothing here stops both from being true.
        /// </summary>
        public bool CheckTempC
        {
            get
            {
                return _CheckTempC;
            }
            set
            {
                if (_CheckTempC != value)
                {
                    _CheckTempC = value;
                    NotifyPropertyChanged("CheckTempC");
                }
            }
        }
        public bool CheckTempF
        {
            get
            {
                return _CheckTempF;
            }
            set
            {
                if (_CheckTempF != value)
                {
                    _CheckTempF = value;
                    NotifyPropertyChanged("CheckTempF");
                }
            }
        }

        private bool _CheckTempC = false;
        private bool _CheckTempF = false;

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
