/*
 * Holds one command entry as a WPF binding source. It combines routing data (index, types, target
 * control, feature, array positions, icon) with display text and a background that raise
 * PropertyChanged. Title, Desc, CurValue and CurValue2 notify on every assignment. TargetData,
 * CurUnit, CurUnit2, bg_Background and bg_Opacity notify only when the new value differs by
 * Equals. The remaining auto-properties and TargetMainArrayIndex never notify, so bound views see
 * their changes only when they re-read them.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Monitor
{
    public class BindingStruct_Commands : INotifyPropertyChanged
    {
        public int Index { get; set; }
        public EnumCType CType { get; set; }
        public EnumUIType UIType { get; set; }
        public UserControl TargetUserControl { get; set; }
        public EnumFeatures TargetFeatures { get; set; }
        public int TargetArrayIndex { get; set; }

        public ImageSource TargetIcon { get; set; }

        /// <summary>
        /// Starts at -1 rather than 0, unlike the other index properties, which default to 0.
        /// </summary>
        private int _TargetMainArrayIndex = -1;
        public int TargetMainArrayIndex
        {
            get { return _TargetMainArrayIndex; }
            set { _TargetMainArrayIndex = value; }
        }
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
        public string Desc
        {
            get { return _Desc; }
            set
            {
                _Desc = value;
                NotifyPropertyChanged("Desc");
            }
        }

        public object TargetData
        {
            get { return _TargetData; }
            set
            {
                // The incoming value must be non-null because Equals is called on it. The first
                // non-null value always notifies because the field starts null.
                if (!value.Equals(this._TargetData))
                {
                    _TargetData = value;
                    NotifyPropertyChanged("TargetData");
                }
            }
        }

        private object _TargetData;
        public string CurValue
        {
            get { return _CurValue; }
            set
            {
                _CurValue = value;
                NotifyPropertyChanged("CurValue");
            }
        }
        public string CurValue2
        {
            get { return _CurValue2; }
            set
            {
                _CurValue2 = value;
                NotifyPropertyChanged("CurValue2");
            }
        }
        public string CurUnit
        {
            get { return _CurUnit; }
            set
            {
                // Same rule as TargetData: the new unit must be non-null, and because _CurUnit
                // starts null the first assignment always notifies.
                if (!value.Equals(_CurUnit))
                {
                    this._CurUnit = value;
                    NotifyPropertyChanged("CurUnit");
                }
            }
        }
        public string CurUnit2
        {
            get { return _CurUnit2; }
            set
            {
                if (!value.Equals(_CurUnit2))
                {
                    this._CurUnit2 = value;
                    NotifyPropertyChanged("CurUnit2");
                }
            }
        }
        public Brush bg_Background
        {
            get { return _Brush; }
            set
            {
                if (!value.Equals(this._Brush))
                {
                    _Brush = value;
                    NotifyPropertyChanged("bg_Background");
                }
            }
        }
        public double bg_Opacity
        {
            get { return _Opacity; }
            set
            {
                // _Opacity starts at 0, so assigning 0 before any other value raises no
                // notification. double.Equals treats two NaN values as equal, so a repeated NaN is
                // also silent.
                if (!value.Equals(this._Opacity))
                {
                    _Opacity = value;
                    NotifyPropertyChanged("bg_Opacity");
                }
            }
        }
        private string _Title;
        private string _Desc;
        private string _CurValue;
        private string _CurUnit;
        private string _CurValue2;
        private string _CurUnit2;
        private double _Opacity;
        private System.Windows.Media.Brush _Brush;

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String PropertyName)
        {
            // The name string must match the public property name exactly, because bindings look
            // properties up by this text.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }
    }
}
