/*
 * Describes one command entry for a WPF binding list. Plain auto-properties record what the entry
 * points at: a user control, a feature, array indexes and an icon. Title, CurValue and CurValue2
 * raise PropertyChanged on every assignment, even when the new value equals the old one. CurUnit,
 * CurUnit2 and TargetData notify only when the new value differs by Equals. TargetMainArrayIndex
 * and IsChanged raise no events, so a view bound to them won't see later changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace RENNEZO_Cooling
{
    public class BindingStruct_Commands : INotifyPropertyChanged
    {
        public int Index { get; set; }
        public EnumCType CType { get; set; }
        public EnumUIType UIType { get; set; }
        public UserControl TargetUserControl { get; set; }
        public EnumFeatures TargetFeatures { get; set; }
        public int TargetArrayIndex { get; set; }
        public object TargetData { 
            get
            {
                return this._TargetData;
            }
            set
            {
                // Equality goes through the incoming value's own Equals, so a boxed number equal
                // to the stored one counts as unchanged and raises nothing.
                if (!value.Equals(this._TargetData))
                {
                    this._TargetData = value;
                    this.NotifyPropertyChanged("TargetData");
                }
            } 
        }
        public ImageSource TargetIcon { get; set; }

        private object _TargetData;

        public event PropertyChangedEventHandler PropertyChanged;
        private string _Title;
        private string _CurValue, _CurUnit, _CurValue2, _CurUnit2;

        /// <summary>
        /// Starts at -1 until a caller assigns an index; the setter stores any value without
        /// checking it.
        /// </summary>
        private int _TargetMainArrayIndex = -1;

        public bool IsChanged { get; set; }
        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                NotifyPropertyChanged("Title");
            }
        }

        public string CurValue
        {
            get { return this._CurValue; }
            // Unlike CurUnit, there is no equality check here, so every assignment raises CurValue
            // even when the text is the same.
            set
            {
                this._CurValue = value;
                this.NotifyPropertyChanged("CurValue");
            }
        }

        public string CurValue2
        {
            get { return this._CurValue2; }
            set
            {
                this._CurValue2 = value;
                this.NotifyPropertyChanged("CurValue2");
            }
        }

        public string CurUnit
        {
            get { return this._CurUnit; }
            set
            {
                if (!value.Equals(this._CurUnit))
                {
                    this._CurUnit = value;
                    this.NotifyPropertyChanged("CurUnit");
                }
            }
        }
        public string CurUnit2
        {
            get { return this._CurUnit2; }
            set
            {
                if (!value.Equals(this._CurUnit2))
                {
                    this._CurUnit2 = value;
                    this.NotifyPropertyChanged("CurUnit2");
                }
            }
        }

        public int TargetMainArrayIndex 
        { 
            get
            {
                return this._TargetMainArrayIndex;
            }
            set
            {
                this._TargetMainArrayIndex = value;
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
