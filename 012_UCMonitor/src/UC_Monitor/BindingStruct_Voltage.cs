/*
 * Maps a voltage setting between typed text and a step index in the shared
 * DataCenter.SM_CC_Engine_Set.VoltageItem entry chosen by TargetArrayIndex. SetVoltage parses the
 * text, snaps it to an index and hands that to CurIndex. CurIndex range-checks the index, writes
 * it to the shared item, rebuilds the four-decimal text and sets CurStatus. When that item's Auto
 * is positive, index 0 stands for the localized T_Auto text and every voltage step moves up by
 * one. TargetArrayIndex must be valid for VoltageItem before SetVoltage or CurIndex is assigned.
 */
using System;
using System.ComponentModel;

namespace UC_Monitor
{
    public class BindingStruct_Voltage : INotifyPropertyChanged
    {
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
        /// Holds monitored voltage text only and is independent of SetVoltage and CurIndex.
        /// </summary>
        public string CurVoltage
        {
            get { return _CurVoltage; }
            set
            {
                if (_CurVoltage != value)
                {
                    _CurVoltage = value;
                    NotifyPropertyChanged("CurVoltage");
                }
            }
        }
        public string SetVoltage
        {
            get { return _SetVoltage; }
            set
            {
                // Identical text is ignored. The stored text is rebuilt from the index, so the
                // typed number is replaced by its snapped grid value.
                if (!_SetVoltage.Equals(value))
                {
                    if (Double.TryParse(value, out this.OutVolValue))
                    {
                        if (OutVolValue < StartVol)
                        {
                            // With Auto, only an exact 0 selects the Auto slot. Any other value
                            // under StartVol lands on slot 1, the lowest real step.
                            if (DataCenter.SM_CC_Engine_Set.VoltageItem[TargetArrayIndex].Auto > 0)
                            {
                                this._CurIndex = OutVolValue == 0 ? 0 : 1;
                            }
                            else
                                this._CurIndex = RangeMinIndex;
                        }
                        else if (OutVolValue > EndVol)
                        {
                            this._CurIndex = RangeMaxIndex;
                            if (DataCenter.SM_CC_Engine_Set.VoltageItem[TargetArrayIndex].Auto > 0)
                            {
                                this._CurIndex++;
                            }
                        }
                        else
                        {
                            // Convert.ToInt32 rounds to nearest, with halves going to even. With
                            // StartVol 0.8 and VolOffset 0.005, input 0.8123 gives 2.46, so index
                            // 2 and text 0.8100. With Auto the index becomes 3 and the text is
                            // still 0.8100.
                            this._CurIndex = Convert.ToInt32((OutVolValue - StartVol) / VolOffset);
                            if (DataCenter.SM_CC_Engine_Set.VoltageItem[TargetArrayIndex].Auto > 0)
                            {
                                this._CurIndex++;
                            }
                        }
                    }
                    else
                    {
                        // Only the parameter is reset. _CurIndex is unchanged, and reassigning it
                        // below rewrites the old text and notifies, which reverts the bound box.
                        value = _SetVoltage;
                    }
                    this.CurIndex = _CurIndex;
                }
            }
        }
        public int CurIndex
        {
            get { return _CurIndex; }
            set
            {
                if (DataCenter.SM_CC_Engine_Set.VoltageItem[TargetArrayIndex].Auto > 0)
                {
                    // The Auto slot adds one index, so the upper limit rises by one. An
                    // out-of-range index changes nothing and raises no event.
                    OutofRange = value < RangeMinIndex || value > RangeMaxIndex + 1;
                }
                else
                {
                    OutofRange = value < RangeMinIndex || value > RangeMaxIndex;
                }

                if (!OutofRange)
                {
                    this._CurIndex = value;
                    DataCenter.SM_CC_Engine_Set.VoltageItem[TargetArrayIndex].CurIndex = _CurIndex;
                    if (_CurIndex == 0 && DataCenter.SM_CC_Engine_Set.VoltageItem[TargetArrayIndex].Auto > 0)
                    {
                        // TryFindResource returns null when T_Auto is not defined, which leaves
                        // the text null.
                        this._SetVoltage = System.Windows.Application.Current.TryFindResource("T_Auto") as string;
                    }
                    else
                    {
                        if (DataCenter.SM_CC_Engine_Set.VoltageItem[TargetArrayIndex].Auto > 0)
                        {
                            this._SetVoltage = String.Format(DataCenter.TheCulture, "{0:0.0000}", StartVol + (this._CurIndex - 1) * VolOffset);
                        }
                        else
                        {
                            this._SetVoltage = String.Format(DataCenter.TheCulture, "{0:0.0000}", StartVol + this._CurIndex * VolOffset);
                        }
                    }
                    // Subtracting Auto (assumed 0 or 1) turns the index back into a step number
                    // before it is compared with WarningMinIndex and WarningMaxIndex; the Auto
                    // slot itself is not checked against WarningMinIndex.
                    if ((!(_CurIndex == 0 && DataCenter.SM_CC_Engine_Set.VoltageItem[TargetArrayIndex].Auto > 0) && _CurIndex - DataCenter.SM_CC_Engine_Set.VoltageItem[TargetArrayIndex].Auto < WarningMinIndex) || _CurIndex - DataCenter.SM_CC_Engine_Set.VoltageItem[TargetArrayIndex].Auto >= WarningMaxIndex)
                    {
                        // With Auto 1, WarningMinIndex 2 and WarningMaxIndex 10, index 11 is step
                        // 10 and warns because the upper test is inclusive. Index 3 is step 2 and
                        // stays Normal.
                        CurStatus = "Warning";
                    }
                    else
                        CurStatus = "Normal";
                    // Only SetVoltage and, on change, CurStatus are announced. No event carries
                    // the CurIndex name.
                    NotifyPropertyChanged("SetVoltage");
                }
            }
        }

        private double OutVolValue;
        private int _CurIndex;
        private bool OutofRange;

        public string CurStatus
        {
            get { return _CurStatus; }
            set
            {
                if (!this._CurStatus.Equals(value))
                {
                    _CurStatus = value;
                    NotifyPropertyChanged("CurStatus");
                }
            }
        }

        private string _CurVoltage = "";
        private string _SetVoltage = "";
        private string _CurStatus = "";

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
