/*
 * Holds one warning threshold row for binding. Up to three editable texts (CurStrValue,
 * CurStrValue1, CurStrValue2) are parsed, clamped to the row's min and max, reformatted with
 * StrFormat and mirrored into public numeric fields. Input that doesn't parse clears its text and
 * sets the matching CurValue and MonitorValue fields to -1. CheckTempC and CheckTempF are
 * notifying flags, and IsWarning raises its event only when the flag flips. The numeric values are
 * public fields, so writing them directly raises no event and leaves the texts as they were.
 */
using System;
using System.ComponentModel;

namespace RENNEZO_Cooling
{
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

        /// <summary>
        /// -1 is the value the setters below store when text fails to parse, and the fields also
        /// start there.
        /// </summary>
        public int CurValue = -1;
        public double CurValue1 = -1;
        public double CurValue2 = -1;

        /// <summary>
        /// Apart from their initial -1, these are written in this class only on parse failure,
        /// where they are reset to -1.
        /// </summary>
        public int MonitorValue = -1;
        public double MonitorValue1 = -1;
        public double MonitorValue2 = -1;

        private string _CurStrValue = "";
        private string _CurStrValue1 = "";
        private string _CurStrValue2 = "";
        private bool _IsWarning;
        private bool _CheckTempC;
        private bool _CheckTempF;

        public bool IsWarning
        {
            get { return _IsWarning; }
            set
            {
                if (_IsWarning != value)
                {
                    _IsWarning = value;
                    this.NotifyPropertyChanged("IsWarning");
                }
            }
        }

        /// <summary>
        /// Scratch storage for CurStrValue's parse; the double setters use OutDoubleValue instead.
        /// </summary>
        int OutIntValue;
        public string CurStrValue
        {
            get { return this._CurStrValue; }
            set
            {
                if (this._CurStrValue != value)
                {
                    // Only whole numbers parse here, so text like "45.5" takes the failure branch
                    // and clears the value.
                    if (int.TryParse(value, out OutIntValue))
                    {
                        // SelectMode picks the range: modes 0 and 1 clamp to the first pair and
                        // mode 2 to the second. Any other mode keeps the number as typed, without
                        // clamping or reformatting.
                        switch (this.SelectMode)
                        {
                            case 0:
                            case 1:
                                // With RangeMinValue1 30, RangeMaxValue1 100 and StrFormat "0",
                                // typing 120 stores CurValue 100 and the text "100"; typing 20
                                // stores 30.
                                if (OutIntValue > this.RangeMaxValue1)
                                {
                                    // The bound is a double, and Convert.ToInt32 rounds it to the
                                    // nearest integer, with halfway cases going to the even one.
                                    this.CurValue = Convert.ToInt32(this.RangeMaxValue1);
                                    this._CurStrValue = this.RangeMaxValue1.ToString(StrFormat);
                                }
                                else if (OutIntValue < this.RangeMinValue1)
                                {
                                    this.CurValue = Convert.ToInt32(this.RangeMinValue1);
                                    this._CurStrValue = this.RangeMinValue1.ToString(StrFormat);
                                }
                                else
                                {
                                    this.CurValue = OutIntValue;
                                    this._CurStrValue = OutIntValue.ToString(StrFormat);
                                }
                                break;
                            case 2:
                                if (OutIntValue > this.RangeMaxValue2)
                                {
                                    this.CurValue = Convert.ToInt32(this.RangeMaxValue2);
                                    this._CurStrValue = this.RangeMaxValue2.ToString(StrFormat);
                                }
                                else if (OutIntValue < this.RangeMinValue2)
                                {
                                    this.CurValue = Convert.ToInt32(this.RangeMinValue2);
                                    this._CurStrValue = this.RangeMinValue2.ToString(StrFormat);
                                }
                                else
                                {
                                    this.CurValue = OutIntValue;
                                    this._CurStrValue = OutIntValue.ToString(StrFormat);
                                }
                                break;
                            default:
                                // The raw input is kept here, so text such as "007" stays as typed
                                // while CurValue holds 7.
                                this._CurStrValue = value;
                                this.CurValue = OutIntValue;
                                break;
                        }
                    }
                    else
                    {
                        // Empty or non-numeric text resets the value and monitor fields. The event
                        // below still fires, so the box shows empty.
                        this._CurStrValue = "";
                        this.CurValue = -1;
                        this.MonitorValue = -1;
                    }
                    // Fires for any differing input, even when clamping produces the text that was
                    // already stored.
                    this.NotifyPropertyChanged("CurStrValue");
                }
            }
        }

        double OutDoubleValue;

        public string CurStrValue1
        {
            get { return this._CurStrValue1; }
            set
            {
                if (this._CurStrValue1 != value)
                {
                    // Decimals are accepted here, and StrFormat controls how many are shown. With
                    // "0.0", typing 2.36 shows "2.4" while CurValue1 keeps 2.36.
                    if (double.TryParse(value, out OutDoubleValue))
                    {
                        if (OutDoubleValue > this.RangeMaxValue1)
                        {
                            this.CurValue1 = this.RangeMaxValue1;
                            this._CurStrValue1 = this.RangeMaxValue1.ToString(StrFormat);
                        }
                        else if (OutDoubleValue < this.RangeMinValue1)
                        {
                            this.CurValue1 = this.RangeMinValue1;
                            this._CurStrValue1 = this.RangeMinValue1.ToString(StrFormat);
                        }
                        else
                        {
                            this.CurValue1 = OutDoubleValue;
                            this._CurStrValue1 = OutDoubleValue.ToString(StrFormat);
                        }
                    }
                    else
                    {
                        // Unparsable text blanks the field and sets both CurValue1 and
                        // MonitorValue1 to -1.
                        this._CurStrValue1 = "";
                        this.CurValue1 = -1;
                        this.MonitorValue1 = -1;
                    }
                    this.NotifyPropertyChanged("CurStrValue1");
                }
            }
        }

        public string CurStrValue2
        {
            get { return this._CurStrValue2; }
            set
            {
                if (this._CurStrValue2 != value)
                {
                    if (double.TryParse(value, out OutDoubleValue))
                    {
                        // Uses the same clamping as CurStrValue1, but against the second range
                        // pair.
                        if (OutDoubleValue > this.RangeMaxValue2)
                        {
                            this.CurValue2 = this.RangeMaxValue2;
                            this._CurStrValue2 = this.RangeMaxValue2.ToString(StrFormat);
                        }
                        else if (OutDoubleValue < this.RangeMinValue2)
                        {
                            this.CurValue2 = this.RangeMinValue2;
                            this._CurStrValue2 = this.RangeMinValue2.ToString(StrFormat);
                        }
                        else
                        {
                            this.CurValue2 = OutDoubleValue;
                            this._CurStrValue2 = OutDoubleValue.ToString(StrFormat);
                        }                      
                    }
                    else
                    {
                        // Like CurValue and CurValue1, invalid text here resets CurValue2 to -1.
                        this.CurValue2 = -1;
                        this._CurStrValue2 = "";
                        this.MonitorValue2 = -1;
                    }
                    this.NotifyPropertyChanged("CurStrValue2");
                }
            }
        }

        public bool CheckTempC
        {
            get { return _CheckTempC; }
            set
            {
                // The two temperature flags are independent; nothing here clears one when the
                // other is set.
                if (_CheckTempC != value)
                {
                    _CheckTempC = value;
                    this.NotifyPropertyChanged("CheckTempC");
                }
            }
        }
        public bool CheckTempF
        {
            get { return _CheckTempF; }
            set
            {
                if (_CheckTempF != value)
                {
                    _CheckTempF = value;
                    this.NotifyPropertyChanged("CheckTempF");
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
