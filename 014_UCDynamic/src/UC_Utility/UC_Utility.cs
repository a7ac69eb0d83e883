/*
 * Provides three pieces of a utility UI: an attached property that lets a Popup's child take
 * keyboard focus, a category-selection control, and a package-item view model. The attached
 * property listens for its value turning true on a Popup, hooks the child's visibility so it grabs
 * focus when shown, and gives focus back to the earlier element when the popup closes. The
 * category control reads the category list from the static DataCenter, builds one checkbox per
 * category, shows the Next button only while at least one box is checked, and on Next splits
 * installable components into recommended and other lists before swapping in the recommended view.
 * Skip, or an empty category list, instead starts a background thread that parses the main page
 * data. The click handlers index ChkBox_Category, so they rely on UserControl_Loaded having built
 * that array first. The view model raises PropertyChanged only when a setter receives a new value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Timer = System.Threading.Timer;
using ToolTip = System.Windows.Controls.ToolTip;
using UserControl = System.Windows.Controls.UserControl;
using Window = System.Windows.Window;
using AutomationProperties = System.Windows.Automation.AutomationProperties;
using System.Security.Cryptography;
using CS_CommonAPI;
using Microsoft.Win32;
using System.Diagnostics.Eventing.Reader;

namespace UC_Utility
{
    /// <summary>
    /// 讓 Popup 可接收鍵盤輸入的附加屬性
    /// </summary>
    public class PopupAllowKeyboardInput
    {
        /// <summary>
        /// 取得IsEnabled。
        /// </summary>
        /// <param name="d">附加屬性。</param>
        /// <returns>IsEnabled 的值。</returns>
        public static bool GetIsEnabled(DependencyObject d)
        {

            // Unboxes to bool; the registered default is false, so an element that never had the
            // property set reads false.
            return (bool)d.GetValue(IsEnabledProperty);
        }

        /// <summary>
        /// 設定IsEnabled。
        /// </summary>
        /// <param name="d">附加屬性。</param>
        /// <param name="value">值。</param>
        public static void SetIsEnabled(DependencyObject d, bool value)
        {
            d.SetValue(IsEnabledProperty, value);
        }

        /// <summary>
        /// IsEnabled。
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
            "IsEnabled",
            typeof(bool),
            typeof(PopupAllowKeyboardInput),
            new PropertyMetadata(false, IsEnabledChanged));

        /// <summary>
        /// Registered as the property-changed callback, so it runs each time the attached value
        /// changes on any element; elements that are not a Popup are ignored.
        /// </summary>
        private static void IsEnabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs ea)
        {
            var popup = sender as Popup;
            if (popup != null)
            {
                EnableKeyboardInput(popup, (bool)ea.NewValue);
            }
        }

        /// <summary>
        /// Only the true case attaches handlers, and each call adds new Loaded and Closed handlers,
        /// so setting true again after false adds a further set.
        /// </summary>
        private static void EnableKeyboardInput(Popup popup, bool enable)
        {
            if (enable)
            {
                // Shared by both lambdas below: the visibility handler stores the element that had
                // focus before the popup, and the Closed handler restores it.
                IInputElement focusElement = null;
                DependencyPropertyChangedEventHandler visibleHandler = (o, ea) =>
                {
                    // IsVisibleChanged fires on hide as well as show, so focus is only taken when
                    // the child has just become visible.
                    if (popup.Child.IsVisible)
                    {
                        focusElement = Keyboard.FocusedElement;
                        Keyboard.Focus(popup.Child);
                    }
                };
                // The child is reached through Loaded rather than at once because Popup.Child may
                // not be in place when the attached property is first set from markup.
                popup.Loaded += (sender, args) =>
                {
                    // Child不能获取焦点，KeyboardNavigation.DirectionalNavigation="Cycle"和KeyboardNavigation.TabNavigation="Cycle"无效
                    popup.Child.Focusable = true;
                    // Removing before adding keeps exactly one subscription even if Loaded fires
                    // more than once for the same popup.
                    popup.Child.IsVisibleChanged -= visibleHandler;
                    popup.Child.IsVisibleChanged += visibleHandler;
                };

                popup.Closed += (sender, args) =>
                {
                    // If the child never became visible, focusElement is still null at this point.
                    Keyboard.Focus(focusElement);
                };
            }
        }
    }

    /// <summary>
    /// UC_Category.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Category : UserControl
    {
        public UC_Category()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Built in UserControl_Loaded with one entry per category in list order, including entries
        /// whose icon lookup failed and that were therefore never added to the panel.
        /// </summary>
        internal System.Windows.Controls.CheckBox[] ChkBox_Category;
        /// <summary>
        /// Start value for the running tab order; reset to 100 on every load.
        /// </summary>
        internal int CurTabIndex = 100;//TabIndex
        internal bool bShowIcon = false;
        /// <summary>
        /// Runs on each Loaded event, so the panel is cleared and all checkboxes are rebuilt from
        /// the current DataCenter category data.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Btn_Category_Next.Visibility = Visibility.Collapsed;
            // ToList takes a snapshot of the category list, so the loop below is not affected if
            // the source list changes while it runs.
            var Category = DataCenter._Category?.List_CategoryData?.ToList();
            if (Category == null || Category.Count == 0)
            {
                // With no category data there is nothing to show, so a background thread parses
                // the main page data and the method returns before any controls are built.
                DataCenter.Thread_ParseFlow = new Thread(() =>
                {
                    DataCenter._Main.ParseMainPageData(null);
                });
                DataCenter.Thread_ParseFlow.Start();
                return;
            }
            else
            {
                if (DataCenter._MainUI?.Image_Title_Icon != null)
                {
                    DataCenter._MainUI.Image_Title_Icon.Visibility = Visibility.Collapsed;
                }
            }

            CurTabIndex = 100;
            WrapPanel_Category_Items.Children.Clear();
            string sMultiStr = "";
            ChkBox_Category = new System.Windows.Controls.CheckBox[Category.Count];
            for (int j = 0; j < Category.Count; j++)
            {
                ChkBox_Category[j] = new System.Windows.Controls.CheckBox();
                // Each checkbox consumes two tab indices because TabIndex is set here and again
                // below; starting from 100, three categories end with tab indices 101, 103 and
                // 105, then Next gets 106 and Skip 107.
                ChkBox_Category[j].Name = "ChkBox_Category_Item_" + Category[j].Name;
                ChkBox_Category[j].TabIndex = CurTabIndex++;
                // Looks up localized text under a key built from the category's Display value,
                // falling back to the raw Display text when the lookup returns empty or
                // whitespace.
                sMultiStr = DataCenter._Main.ToMultiStr("T_Utility_Category_" + Category[j].Display);
                if (string.IsNullOrWhiteSpace(sMultiStr))
                    sMultiStr = Category[j].Display;

                ChkBox_Category[j].SetValue(AutomationProperties.NameProperty, sMultiStr);
                ChkBox_Category[j].Content = sMultiStr;
                ChkBox_Category[j].SetResourceReference(Control.StyleProperty, "Utility_Style_ChkBox_CategoryItem");
                ChkBox_Category[j].TabIndex = CurTabIndex++;
                // Lays the boxes out five to a row: the first box of each row has no left margin
                // and the others get 93, and every row after the first gets a 50 top margin; for
                // example j = 7 gives left 93 and top 50, and j = 5 gives left 0 and top 50.
                ChkBox_Category[j].Margin = new Thickness(j % 5 == 0 ? 0 : 93, j < 5 ? 0 : 50, 0, 0);
                // The Tag holds the category's icon image for the style to show; a category with
                // no image is kept in the array but left out of the panel.
                ChkBox_Category[j].Tag = DataCenter._Main.ToImageSource("PNG_img_features_" + Category[j].Display);
                ChkBox_Category[j].Click += UC_Category_Items_Click;
                // Checked and Unchecked also cover changes made in code, which Click alone would
                // miss.
                ChkBox_Category[j].Checked += UC_Category_Items_ParseChecked;
                ChkBox_Category[j].Unchecked += UC_Category_Items_ParseChecked;
                if (ChkBox_Category[j].Tag != null)
                    WrapPanel_Category_Items.Children.Add(ChkBox_Category[j]);
            }
            
            // The Next and Skip labels use the same localize-then-fallback rule as the category
            // boxes and take the two tab indices after the last checkbox.
            sMultiStr = DataCenter._Main.ToMultiStr("T_Utility_Category_Next step");
            if (string.IsNullOrWhiteSpace(sMultiStr))
                sMultiStr = "Next step";
            Btn_Category_Next.Content = sMultiStr;
            Btn_Category_Next.SetValue(AutomationProperties.NameProperty, sMultiStr);
            Btn_Category_Next.TabIndex = CurTabIndex++;

            sMultiStr = DataCenter._Main.ToMultiStr("T_Utility_Category_Skip");
            if (string.IsNullOrWhiteSpace(sMultiStr))
                sMultiStr = "Skip";

            // The visible label gets a trailing " >" while the automation name keeps the plain
            // text, so screen readers do not read the arrow.
            Btn_Category_Skip.Content = sMultiStr + " >";
            Btn_Category_Skip.SetValue(AutomationProperties.NameProperty, sMultiStr);
            Btn_Category_Skip.TabIndex = CurTabIndex++;
        }

        /// <summary>
        /// Next is visible exactly when at least one box is checked; the scan stops at the first
        /// checked box it finds.
        /// </summary>
        void UC_Category_Items_ParseChecked(object sender, RoutedEventArgs e)
        {
            bool bChecked = false;
            for (int j = 0; j < ChkBox_Category.Length; j++)
            {
                // IsChecked.Value requires a non-null value, which holds for the two-state
                // checkboxes created in UserControl_Loaded.
                if (ChkBox_Category[j].IsChecked.Value)
                {
                    bChecked = true;
                    break;
                }
            }
            Btn_Category_Next.Visibility = bChecked ? Visibility.Visible : Visibility.Collapsed;
        }
        /// <summary>
        /// Applies the same at-least-one-checked rule as the Checked/Unchecked handler, run again
        /// on each user click.
        /// </summary>
        void UC_Category_Items_Click(object sender, RoutedEventArgs e)
        {
            bool bChecked = false;
            for (int j = 0; j < ChkBox_Category.Length; j++)
            {
                if (ChkBox_Category[j].IsChecked.Value)
                {
                    bChecked = true;
                    break;
                }
            }
            Btn_Category_Next.Visibility = bChecked ? Visibility.Visible : Visibility.Collapsed;
        }
        /// <summary>
        /// Assumes List_CategoryData still has the same order and count it had when
        /// UserControl_Loaded built ChkBox_Category, because index j is used for both.
        /// </summary>
        private void Btn_Category_Next_Click(object sender, RoutedEventArgs e)
        {
            // Both lists are replaced with new instances, so selections from an earlier visit to
            // this page do not carry over.
            DataCenter.List_Category_RecommendedModules = new List<string>();
            DataCenter.List_Category_InstallableModules = new List<string>();
            for (int j = 0; j < DataCenter._Category.List_CategoryData.Count; j++)
            {
                if (ChkBox_Category[j].IsChecked.Value)
                {
                    foreach (var item in DataCenter._Category.List_CategoryData[j].List_Component)
                    {
                        // Only components present in Dict_ComponentCanInstall are recommended, and
                        // a component shared by several checked categories is added once.
                        if (DataCenter._Category.Dict_ComponentCanInstall.ContainsKey(item) && !DataCenter.List_Category_RecommendedModules.Contains(item))
                            DataCenter.List_Category_RecommendedModules.Add(item);
                    }
                }
            }
            // Every installable component that was not recommended goes to the second list, so the
            // two lists split the dictionary keys with no overlap.
            foreach (var item in DataCenter._Category.Dict_ComponentCanInstall)
            {
                if (!DataCenter.List_Category_RecommendedModules.Contains(item.Key))
                    DataCenter.List_Category_InstallableModules.Add(item.Key);
            }
            DataCenter._MainUI.Canvas_Utility_Category_MainContent.Children.Clear();
            // Replaces the category page with the shared recommended-modules control in the main
            // window's content canvas.
            DataCenter._MainUI.Canvas_Utility_Category_MainContent.Children.Add(DataCenter._UC_Recommended);
        }

        private void Btn_Category_Skip_Click(object sender, RoutedEventArgs e)
        {
            // Shows the loading overlay first because the parse below runs on a background thread
            // and the UI stays up while it works.
            DataCenter._MainUI.SetLoadingTransform(Visibility.Visible);
            // Only for the platform value in Enum_StudioPlatform: the main background is reset to
            // the Color_BG resource and a command is sent to the main UI to close its background
            // picture.
            if (DataCenter.PlatformInfo.UI_Platform == (int)Enum_StudioPlatform.ToyStory)
            {
                DataCenter._MainUI.Main_Background.SetResourceReference(Control.BackgroundProperty, "Color_BG");
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_ToyStory_Utility_Close_BackgroundPicture);
            }
            // Marks the category page as closed before the parse starts, so the parse sees the
            // updated status.
            DataCenter.iSupportCategoryStatus = (int)Enum_MultiFlag.Close;
            DataCenter._Category.CheckUserOpened(true);
            // The new thread replaces the one stored in DataCenter.Thread_ParseFlow; the handler
            // does not wait for it to finish.
            DataCenter.Thread_ParseFlow = new Thread(() =>
            {
                DataCenter._Main.ParseMainPageData(null);
            });
            DataCenter.Thread_ParseFlow.Start();
        }

        /// <summary>The UI_Platform value of the Toy Story style.</summary>
        private enum Enum_StudioPlatform
        {
            ToyStory = 12
        }

        /// <summary>iSupportCategoryStatus 0: the usage-scenario page is closed (not shown).</summary>
        private enum Enum_MultiFlag
        {
            Close = 0
        }
    }

    /// <summary>
    /// Package Item 的 ViewModel (使用 INotifyPropertyChanged 方式)
    /// </summary>
    public class BS_PackageItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Plain auto-properties with no change notification, so bindings to these fields do not
        /// refresh when they are set after binding.
        /// </summary>
        public string _Component { get; set; }
        public int _Index { get; set; }
        public string _DependentFile { get; set; }
        public int _PackageIndex { get; set; }
        public Enum_InstallStatus _InstallStatus { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        private int _CurTabIndex = 0;
        /// <summary>
        /// Every notifying property below follows the same pattern: the setter raises
        /// PropertyChanged with its own name only when the new value differs from the stored one.
        /// </summary>
        public int CurTabIndex
        {
            get { return _CurTabIndex; }
            set
            {
                if (!_CurTabIndex.Equals(value))
                {
                    _CurTabIndex = value;
                    NotifyPropertyChanged("CurTabIndex");
                }
            }
        }
        private int _CurTabIndex_Menu = 0;
        public int CurTabIndex_Menu
        {
            get { return _CurTabIndex_Menu; }
            set
            {
                if (!_CurTabIndex_Menu.Equals(value))
                {
                    _CurTabIndex_Menu = value;
                    NotifyPropertyChanged("CurTabIndex_Menu");
                }
            }
        }
        private int _CurTabIndex_Instructions = 0;
        public int CurTabIndex_Instructions
        {
            get { return _CurTabIndex_Instructions; }
            set
            {
                if (!_CurTabIndex_Instructions.Equals(value))
                {
                    _CurTabIndex_Instructions = value;
                    NotifyPropertyChanged("CurTabIndex_Instructions");
                }
            }
        }
        private int _CurTabIndex_Uninstall = 0;
        public int CurTabIndex_Uninstall
        {
            get { return _CurTabIndex_Uninstall; }
            set
            {
                if (!_CurTabIndex_Uninstall.Equals(value))
                {
                    _CurTabIndex_Uninstall = value;
                    NotifyPropertyChanged("CurTabIndex_Uninstall");
                }
            }
        }
        private bool _BtnUpdateEnabled = true;
        public bool BtnUpdateEnabled
        {
            get { return _BtnUpdateEnabled; }
            set
            {
                if (!_BtnUpdateEnabled.Equals(value))
                {
                    _BtnUpdateEnabled = value;
                    NotifyPropertyChanged("BtnUpdateEnabled");
                }
            }
        }

        private ImageSource _TypeIcon;
        public ImageSource TypeIcon
        {
            get { return _TypeIcon; }
            set
            {
                // Unlike the other setters, a null stored value always counts as a change, so
                // setting null while the icon is null still raises PropertyChanged.
                if (_TypeIcon == null || !_TypeIcon.Equals(value))
                {
                    _TypeIcon = value;
                    NotifyPropertyChanged("TypeIcon");
                }
            }
        }
        private System.Windows.Visibility _NewFeatureTipVisibility = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility NewFeatureTipVisibility
        {
            get { return _NewFeatureTipVisibility; }
            set
            {
                if (!_NewFeatureTipVisibility.Equals(value))
                {
                    _NewFeatureTipVisibility = value;
                    NotifyPropertyChanged("NewFeatureTipVisibility");
                }
            }
        }
        private string _DisplayStr = "";
        public string DisplayStr 
        {
            get { return _DisplayStr; }
            set
            {
                // The backing field starts as "", and string.Equals also copes with a null
                // backing field.
                if (!string.Equals(_DisplayStr, value))
                {
                    _DisplayStr = value;
                    NotifyPropertyChanged("DisplayStr");
                }
            }
        }
        private string _VerStr = "";
        public string VerStr
        {
            get { return _VerStr; }
            set
            {
                if (!string.Equals(_VerStr, value))
                {
                    _VerStr = value;
                    NotifyPropertyChanged("VerStr");
                }
            }
        }
        private string _DescStr = "";
        public string DescStr
        {
            get { return _DescStr; }
            set
            {
                if (!string.Equals(_DescStr, value))
                {
                    _DescStr = value;
                    NotifyPropertyChanged("DescStr");
                }
            }
        }
        private string _Btn_DisplayStr = "";
        public string Btn_DisplayStr
        {
            get { return _Btn_DisplayStr; }
            set
            {
                if (!string.Equals(_Btn_DisplayStr, value))
                {
                    _Btn_DisplayStr = value;
                    NotifyPropertyChanged("Btn_DisplayStr");
                }
            }
        }
        private string _StatusStr = "";
        public string StatusStr
        {
            get { return _StatusStr; }
            set
            {
                // For strings, != compares contents, so assigning an equal string does not raise
                // PropertyChanged.
                if (_StatusStr != value)
                {
                    _StatusStr = value;
                    NotifyPropertyChanged("StatusStr");
                }
            }
        }
        /// <summary>
        /// Stored as a plain int that bindings read; the setter does not check its range.
        /// </summary>
        private int _BarStatus = 0;
        public int BarStatus
        {
            get { return _BarStatus; }
            set
            {
                if (_BarStatus != value)
                {
                    _BarStatus = value;
                    NotifyPropertyChanged("BarStatus");
                }
            }
        }
        private System.Windows.Visibility _StatusStrVisibility = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility StatusStrVisibility
        {
            get { return _StatusStrVisibility; }
            set
            {
                if (_StatusStrVisibility != value)
                {
                    _StatusStrVisibility = value;
                    NotifyPropertyChanged("StatusStrVisibility");
                }
            }
        }
        private System.Windows.Visibility _BtnUpdateVisibility = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility BtnUpdateVisibility
        {
            get { return _BtnUpdateVisibility; }
            set
            {
                if (_BtnUpdateVisibility != value)
                {
                    _BtnUpdateVisibility = value;
                    NotifyPropertyChanged("BtnUpdateVisibility");
                }
            }
        }
        private System.Windows.Visibility _MenuVisibility = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility MenuVisibility
        {
            get { return _MenuVisibility; }
            set
            {
                if (_MenuVisibility != value)
                {
                    _MenuVisibility = value;
                    NotifyPropertyChanged("MenuVisibility");
                }
            }
        }
        private System.Windows.Visibility _CancelVisibility = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility CancelVisibility
        {
            get { return _CancelVisibility; }
            set
            {
                if (_CancelVisibility != value)
                {
                    _CancelVisibility = value;
                    NotifyPropertyChanged("CancelVisibility");
                }
            }
        }
        private System.Windows.Visibility _ProgressBarVisibility = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility ProgressBarVisibility
        {
            get { return _ProgressBarVisibility; }
            set
            {
                if (_ProgressBarVisibility != value)
                {
                    _ProgressBarVisibility = value;
                    NotifyPropertyChanged("ProgressBarVisibility");
                }
            }
        }
        #region Function
        // 更新通知
        private void NotifyPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }
        #endregion
    }
}
