/*
 * Converts between a voltage text and a step index for one entry of
 * DataCenter.SM_CC_Engine_Set.VoltageItem, chosen by TargetArrayIndex. SetVoltage parses the text
 * into an index and hands it to CurIndex. CurIndex checks the range, writes the index back to the
 * shared VoltageItem, rebuilds SetVoltage as StartVol plus steps of VolOffset, and sets CurStatus.
 * When that item's Auto is above zero, index 0 means automatic and every voltage step moves up by
 * one. TargetArrayIndex must point at a valid VoltageItem before either setter runs.
 */
using System;
using System.ComponentModel;

namespace RENNEZO_Cooling
{
    public class BindingStruct_Voltage : INotifyPropertyChanged
    {
        private string _CurVoltage = "";
        private string _SetVoltage = "";
        private string _CurStatus = "";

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
        public string CurVoltage
        {
            get { return this._CurVoltage; }
            set
            {
                if (this._CurVoltage != value)
                {
                    this._CurVoltage = value;
                    this.NotifyPropertyChanged("CurVoltage");
                }
            }
        }

        /// <summary>
        /// Holds the parsed number only for the current SetVoltage call.
        /// </summary>
        double OutVolValue;

        int _CurIndex;
        public string SetVoltage
        {
            get { return this._SetVoltage; }
            set
            {
                if (!this._SetVoltage.Equals(value))
                {
                    if (double.TryParse(value, out OutVolValue))
                    {
                        if (OutVolValue < StartVol)
                        {
                            // Below StartVol in Auto mode, exactly 0 selects index 0 (automatic)
                            // and any other low value selects index 1, the first real step.
                            if (DataCenter.SM_CC_Engine_Set.VoltageItem[this.TargetArrayIndex].Auto > 0)
                            {
                                _CurIndex = OutVolValue == 0 ? 0 : 1;
                            }
                            else
                            {
                                _CurIndex = this.RangeMinIndex;
                            }
                        }
                        else if (OutVolValue > EndVol)
                        {
                            _CurIndex = this.RangeMaxIndex;
                            if (DataCenter.SM_CC_Engine_Set.VoltageItem[this.TargetArrayIndex].Auto > 0)
                            {
                                _CurIndex++;
                            }                         
                        }
                        else
                        {
                            // Rounds to the nearest step: StartVol 0.8, VolOffset 0.005 and the
                            // text 0.81 give 2, or 3 in Auto mode, where index 0 is already taken.
                            _CurIndex = Convert.ToInt32((OutVolValue - StartVol) / VolOffset);
                            if (DataCenter.SM_CC_Engine_Set.VoltageItem[this.TargetArrayIndex].Auto > 0)
                            {
                                _CurIndex++;
                            }
                        }
                    }
                    else
                    {
                        // Non-numeric text keeps the old _CurIndex, and passing it to CurIndex
                        // below rewrites and re-announces the previous voltage text.
                        value = this._SetVoltage;
                    }
                    // The parsed index goes through the CurIndex setter, so the range check, the
                    // shared write and the text rebuild all happen in one place.
                    this.CurIndex = this._CurIndex;                
                }
            }
        }

        bool OutofRange;
        public int CurIndex
        {
            get
            {
                return this._CurIndex;
            }
            set
            {
                if (DataCenter.SM_CC_Engine_Set.VoltageItem[this.TargetArrayIndex].Auto > 0)
                {
                    // Auto mode adds one slot, so valid indexes run from RangeMinIndex to
                    // RangeMaxIndex + 1. An out-of-range index changes nothing and raises no
                    // event.
                    this.OutofRange = value < this.RangeMinIndex || value > this.RangeMaxIndex + 1;
                }
                else
                {
                    this.OutofRange = value < this.RangeMinIndex || value > this.RangeMaxIndex;
                }
                if (!this.OutofRange)
                {
                    this._CurIndex = value;
                    DataCenter.SM_CC_Engine_Set.VoltageItem[this.TargetArrayIndex].CurIndex = this._CurIndex;

                    if (this._CurIndex == 0 && DataCenter.SM_CC_Engine_Set.VoltageItem[this.TargetArrayIndex].Auto > 0)
                    {
                        this._SetVoltage = (System.Windows.Application.Current.TryFindResource("T_Auto") as string);
                    }
                    else if (DataCenter.SM_CC_Engine_Set.VoltageItem[this.TargetArrayIndex].Auto > 0)
                    {
                        // Index 3 with StartVol 0.8 and VolOffset 0.005 gives 0.8 + 2 × 0.005,
                        // shown as "0.8100"; without Auto the same index would give 0.8150.
                        this._SetVoltage = String.Format("{0:0.0000}", this.StartVol + (this._CurIndex - 1) * this.VolOffset);
                    }
                    else
                    {
                        this._SetVoltage = String.Format("{0:0.0000}", this.StartVol + this._CurIndex * this.VolOffset);
                    }

                    // The Auto value itself is subtracted, so in Auto mode the upper warning
                    // threshold shifts by that amount. Any step at or above the threshold counts
                    // as a warning.
                    if (this._CurIndex < this.WarningMinIndex || this._CurIndex - DataCenter.SM_CC_Engine_Set.VoltageItem[this.TargetArrayIndex].Auto >= this.WarningMaxIndex)
                    {
                        this.CurStatus = "Warning";
                    }
                    else
                    {
                        this.CurStatus = "Normal";
                    }
                    // Raised for every accepted index, even when the resulting text is unchanged.
                    this.NotifyPropertyChanged("SetVoltage");
                }
            }
        }

        public string CurStatus
        {
            get { return this._CurStatus; }
            set
            {
                if (!this._CurStatus.Equals(value))
                {
                    this._CurStatus = value;
                    this.NotifyPropertyChanged("CurStatus");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string PropertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
    }
}
