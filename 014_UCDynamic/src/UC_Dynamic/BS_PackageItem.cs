/*
 * Holds one installable package's data and the display state a bound user control reads: tab
 * positions, button and panel visibility, text, an icon and an integer status value. The
 * underscore-prefixed auto-properties carry the package's identity and install status and raise no
 * notification, so changing them alone does not refresh bound views. Every other property uses the
 * same setter pattern: it stores the new value and raises PropertyChanged with its own name only
 * when the value differs, so assigning an unchanged value causes no binding update.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Media;
using CS_CommonAPI;

namespace UC_Dynamic
{
    /// <summary>
    /// 安裝物件基礎類別
    /// </summary>
    public class BS_PackageItem : INotifyPropertyChanged
    {
        public string _Component { get; set; }
        public int _Index { get; set; }
        public string _DependentFile { get; set; }
        public int _PackageIndex { get; set; }
        /// <summary>
        /// Install status from the common library; like the four auto-properties above it, setting
        /// it notifies nothing.
        /// </summary>
        public Enum_InstallStatus _InstallStatus { get; set; }

        /// <summary>
        /// Raised only through NotifyPropertyChanged, which passes the property's name as a string;
        /// each string must match the property name exactly or bindings to that property will not
        /// refresh.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region 處理UC上顯示資訊用
        /// <summary>
        /// Each of the four tab index properties holds its own tab position; all start at 0 and
        /// notify only when the new value differs.
        /// </summary>
        private int _CurTabIndex;
        public int CurTabIndex { get { return _CurTabIndex; } set { if (!_CurTabIndex.Equals(value)) { _CurTabIndex = value; NotifyPropertyChanged("CurTabIndex"); } } }
        private int _CurTabIndex_Menu;
        public int CurTabIndex_Menu { get { return _CurTabIndex_Menu; } set { if (!_CurTabIndex_Menu.Equals(value)) { _CurTabIndex_Menu = value; NotifyPropertyChanged("CurTabIndex_Menu"); } } }
        private int _CurTabIndex_Instructions;
        public int CurTabIndex_Instructions { get { return _CurTabIndex_Instructions; } set { if (!_CurTabIndex_Instructions.Equals(value)) { _CurTabIndex_Instructions = value; NotifyPropertyChanged("CurTabIndex_Instructions"); } } }
        private int _CurTabIndex_Uninstall;
        public int CurTabIndex_Uninstall { get { return _CurTabIndex_Uninstall; } set { if (!_CurTabIndex_Uninstall.Equals(value)) { _CurTabIndex_Uninstall = value; NotifyPropertyChanged("CurTabIndex_Uninstall"); } } }


        /// <summary>
        /// Starts true, so the update button reads as enabled until something sets it false.
        /// </summary>
        private bool _BtnUpdateEnabled = true;
        public bool BtnUpdateEnabled { get { return _BtnUpdateEnabled; } set { if (!_BtnUpdateEnabled.Equals(value)) { _BtnUpdateEnabled = value; NotifyPropertyChanged("BtnUpdateEnabled"); } } }

        private ImageSource _TypeIcon;
        /// <summary>
        /// Unlike the other setters, this one notifies whenever the stored icon is null, so
        /// assigning null to an empty icon still raises TypeIcon; otherwise it compares with
        /// ImageSource.Equals.
        /// </summary>
        public ImageSource TypeIcon { get { return _TypeIcon; } set { if (_TypeIcon == null || !_TypeIcon.Equals(value)) { _TypeIcon = value; NotifyPropertyChanged("TypeIcon"); } } }

        /// <summary>
        /// Like every Visibility property in this class, it starts Collapsed, so the element stays
        /// hidden until a caller sets Visible.
        /// </summary>
        private Visibility _NewFeatureTipVisibility = Visibility.Collapsed;
        public Visibility NewFeatureTipVisibility { get { return _NewFeatureTipVisibility; } set { if (!_NewFeatureTipVisibility.Equals(value)) { _NewFeatureTipVisibility = value; NotifyPropertyChanged("NewFeatureTipVisibility"); } } }

        private string _DisplayStr = "";
        /// <summary>
        /// string.Equals also copes with a null stored string, so these string setters accept
        /// null, as StatusStr does.
        /// </summary>
        public string DisplayStr { get { return _DisplayStr; } set { if (!string.Equals(_DisplayStr, value)) { _DisplayStr = value; NotifyPropertyChanged("DisplayStr"); } } }

        /// <summary>
        /// The text properties start as empty strings, so reading one before any assignment yields
        /// "" rather than null.
        /// </summary>
        private string _VerStr = "";
        public string VerStr { get { return _VerStr; } set { if (!string.Equals(_VerStr, value)) { _VerStr = value; NotifyPropertyChanged("VerStr"); } } }

        private string _DescStr = "";
        public string DescStr { get { return _DescStr; } set { if (!string.Equals(_DescStr, value)) { _DescStr = value; NotifyPropertyChanged("DescStr"); } } }

        private string _Btn_DisplayStr = "";
        public string Btn_DisplayStr { get { return _Btn_DisplayStr; } set { if (!string.Equals(_Btn_DisplayStr, value)) { _Btn_DisplayStr = value; NotifyPropertyChanged("Btn_DisplayStr"); } } }

        private string _StatusStr = "";
        /// <summary>
        /// Compared with != so null is allowed, like the other string properties.
        /// </summary>
        public string StatusStr { get { return _StatusStr; } set { if (_StatusStr != value) { _StatusStr = value; NotifyPropertyChanged("StatusStr"); } } }

        /// <summary>
        /// No range check is applied; any int is stored and passed to bindings as is, starting at
        /// 0.
        /// </summary>
        private int _BarStatus;
        public int BarStatus { get { return _BarStatus; } set { if (_BarStatus != value) { _BarStatus = value; NotifyPropertyChanged("BarStatus"); } } }

        private Visibility _StatusStrVisibility = Visibility.Collapsed;
        public Visibility StatusStrVisibility { get { return _StatusStrVisibility; } set { if (_StatusStrVisibility != value) { _StatusStrVisibility = value; NotifyPropertyChanged("StatusStrVisibility"); } } }

        private Visibility _BtnUpdateVisibility = Visibility.Collapsed;
        public Visibility BtnUpdateVisibility { get { return _BtnUpdateVisibility; } set { if (_BtnUpdateVisibility != value) { _BtnUpdateVisibility = value; NotifyPropertyChanged("BtnUpdateVisibility"); } } }

        private Visibility _MenuVisibility = Visibility.Collapsed;
        public Visibility MenuVisibility { get { return _MenuVisibility; } set { if (_MenuVisibility != value) { _MenuVisibility = value; NotifyPropertyChanged("MenuVisibility"); } } }

        private Visibility _CancelVisibility = Visibility.Collapsed;
        public Visibility CancelVisibility { get { return _CancelVisibility; } set { if (_CancelVisibility != value) { _CancelVisibility = value; NotifyPropertyChanged("CancelVisibility"); } } }

        private Visibility _ProgressBarVisibility = Visibility.Collapsed;
        public Visibility ProgressBarVisibility { get { return _ProgressBarVisibility; } set { if (_ProgressBarVisibility != value) { _ProgressBarVisibility = value; NotifyPropertyChanged("ProgressBarVisibility"); } } }

        /// <summary>
        /// 觸發PropertyChanged事件
        /// </summary>
        /// <param name="PropertyName">屬性名稱字串</param>
        private void NotifyPropertyChanged(String PropertyName)
        {
            // With no view bound there are no subscribers, and the setters then only store the
            // value.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }
        #endregion
    }
}
