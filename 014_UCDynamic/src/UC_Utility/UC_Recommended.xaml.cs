/*
 * Builds a page of check boxes for recommended components and, if any exist, for further
 * installable components, each titled and described by text fetched through DataCenter's shared
 * multi-language request buffer. Loaded rebuilds all boxes, item records and tab order from
 * DataCenter's lists on every load, then calls CheckNextStep. Every click or check change runs
 * CheckNextStep again, which rebuilds List_SelectComponents from the checked boxes and shows the
 * Start button only when that list is non-empty. Start hands the list to ParseMainPageData on a
 * new thread, Back puts the category control back into the main canvas, and a wheel handler passes
 * scrolling to the parent viewer at the edges.
 */
namespace UC_Utility {
    #region Reference
    using CS_CommonAPI;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media.Animation;

    #endregion

    /// <summary>
    /// UC_Recommended.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Recommended : UserControl {
        /// <summary>
        /// Index-aligned with BS_RecommendedItems; a slot stays null when its component has no
        /// entry in Dict_ComponentCanInstall, and CheckNextStep skips those slots.
        /// </summary>
        internal CheckBox[] ChkBox_Recommended_Install;
        internal CheckBox[] ChkBox_Recommended_Installable;
        /// <summary>
        /// One record per entry of List_Category_RecommendedModules, in the same order, used as the
        /// matching check box's DataContext.
        /// </summary>
        internal Struct_RecommendedItem[] BS_RecommendedItems;
        internal Struct_RecommendedItem[] BS_InstallableItems;
        /// <summary>
        /// Starts at 100 but Loaded resets it to 0; each built control takes the next value, so tab
        /// order follows build order.
        /// </summary>
        internal int CurTabIndex = 100;
        /// <summary>
        /// Read from outside through DataCenter._UC_Recommended when installation starts, so it
        /// must hold the current selection at that point.
        /// </summary>
        internal List<string> List_SelectComponents = new List<string>();

        public UC_Recommended() {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            // Everything is rebuilt from scratch on each load, so state left from an earlier visit
            // to this page is discarded here.
            CurTabIndex = 0;
            List_SelectComponents.Clear();
            WrapPanel_Recommended_Items.Children.Clear();
            WrapPanel_Recommended_Installable.Children.Clear();

            if (DataCenter.List_Category_RecommendedModules != null) {
                //  建構推薦項目
                ChkBox_Recommended_Install = new CheckBox[DataCenter.List_Category_RecommendedModules.Count];
                // Regex character class that strips parentheses, square brackets, hyphens and dots
                // from the component name used in control names.
                string SymbolStr = @"[()\[\]\-\.]";
                BS_RecommendedItems = new Struct_RecommendedItem[DataCenter.List_Category_RecommendedModules.Count];
                for (int i = 0; i < DataCenter.List_Category_RecommendedModules.Count; i++) {
                    string _Component = DataCenter.List_Category_RecommendedModules[i], _SearchStr = Regex.Replace(_Component, SymbolStr, "");
                    // Only a preliminary fill; CheckNextStep at the end of Loaded clears and
                    // rebuilds this list from the boxes that are actually checked.
                    List_SelectComponents.Add(_Component);
                    //  UI字串
                    BS_RecommendedItems[i] = new Struct_RecommendedItem();
                    BS_RecommendedItems[i].Component = _Component;
                    // Requests the title by key, e.g. component "Audio" asks for
                    // "T_Audio_Utility_Title".
                    byte[] BA_SendData = Encoding.UTF8.GetBytes("T_" + _Component + "_Utility_Title");
                    // Array.Resize keeps the existing first 8 bytes of the shared command buffer
                    // and sizes it to hold the key starting at offset 8; the buffer is shared, so
                    // each request overwrites the previous key.
                    Array.Resize<byte>(ref DataCenter.CMD_MultiLang, 8 + BA_SendData.Length);
                    Array.Copy(BA_SendData, 0, DataCenter.CMD_MultiLang, 8, BA_SendData.Length);
                    // The reply is decoded as UTF-8 and its NUL characters removed; a blank result
                    // falls back to the raw component name on the next line.
                    BS_RecommendedItems[i].DisplayStr = Encoding.UTF8.GetString(DataCenter.Transfer_ToUI(_Component, DataCenter.CMD_MultiLang)).Replace("\0", "");
                    if (string.IsNullOrWhiteSpace(BS_RecommendedItems[i].DisplayStr)) BS_RecommendedItems[i].DisplayStr = _Component;

                    //  UI說明
                    BA_SendData = Encoding.UTF8.GetBytes("T_" + _Component + "_Utility_Desc");
                    Array.Resize<byte>(ref DataCenter.CMD_MultiLang, 8 + BA_SendData.Length);
                    Array.Copy(BA_SendData, 0, DataCenter.CMD_MultiLang, 8, BA_SendData.Length);
                    BS_RecommendedItems[i].DescStr = Encoding.UTF8.GetString(DataCenter.Transfer_ToUI(_Component, DataCenter.CMD_MultiLang)).Replace("\0", "");
                    // A blank description becomes an empty string rather than falling back to the
                    // component name.
                    if (string.IsNullOrWhiteSpace(BS_RecommendedItems[i].DescStr)) BS_RecommendedItems[i].DescStr = "";

                    // Components without an entry in the dictionary get no box at all; the entry's
                    // value decides between an active, pre-checked box and a disabled one.
                    if (DataCenter._Category.Dict_ComponentCanInstall.TryGetValue(_Component, out var _CanInstall)) {
                        ChkBox_Recommended_Install[i] = new CheckBox();
                        // Example: "Foo (v2.0)" loses its symbols to "Foo v20" and its spaces to
                        // "Foov20", giving "ChkBox_RecommendedInstall_Foov20".
                        ChkBox_Recommended_Install[i].Name = $"ChkBox_RecommendedInstall_" + _SearchStr.Replace(" ", "");
                        ChkBox_Recommended_Install[i].TabIndex = CurTabIndex++;
                        ChkBox_Recommended_Install[i].DataContext = BS_RecommendedItems[i];
                        ChkBox_Recommended_Install[i].SetValue(AutomationProperties.NameProperty, BS_RecommendedItems[i].DisplayStr);
                        ChkBox_Recommended_Install[i].DataContext = BS_RecommendedItems[i];
                        // TabIndex is assigned twice, so each box advances CurTabIndex by two and
                        // keeps the second value; the order stays ascending.
                        ChkBox_Recommended_Install[i].TabIndex = CurTabIndex++;
                        // Spacing uses the list index, including skipped components: the first of
                        // every four gets no left margin and indexes from 4 on get a 30 top
                        // margin, e.g. i=5 gives (39,30,0,0).
                        ChkBox_Recommended_Install[i].Margin = new Thickness(i % 4 == 0 ? 0 : 39, (i < 4 ? 0 : 30), 0, 0);
                        if (_CanInstall) {
                            ChkBox_Recommended_Install[i].SetResourceReference(Control.StyleProperty, "Utility_Style_ChkBox_RecommendedItem");
                            // Checked is set before the Checked and Unchecked handlers are
                            // attached, so construction does not trigger CheckNextStep.
                            ChkBox_Recommended_Install[i].IsChecked = true;
                            ChkBox_Recommended_Install[i].Click += UC_Recommended_Items_Click;
                            ChkBox_Recommended_Install[i].Checked += UC_Recommended_Items_ParseChecked;
                            ChkBox_Recommended_Install[i].Unchecked += UC_Recommended_Items_ParseChecked;
                        } else {
                            ChkBox_Recommended_Install[i].SetResourceReference(Control.StyleProperty, "Utility_Style_ChkBox_RecommendedInstalledItem");
                            // Disabled and never checked, so the component can never enter
                            // List_SelectComponents.
                            ChkBox_Recommended_Install[i].IsEnabled = false;
                        }
                        WrapPanel_Recommended_Items.Children.Add(ChkBox_Recommended_Install[i]);
                    }
                }

                //  建構可安裝項目
                ChkBox_Recommended_Installable = new CheckBox[DataCenter.List_Category_InstallableModules.Count];
                if (DataCenter.List_Category_InstallableModules.Count > 0) {
                    BS_InstallableItems = new Struct_RecommendedItem[DataCenter.List_Category_InstallableModules.Count];
                    for (int i = 0; i < DataCenter.List_Category_InstallableModules.Count; i++) {
                        string _Component = DataCenter.List_Category_InstallableModules[i], _SearchStr = Regex.Replace(_Component, SymbolStr, "");
                        BS_InstallableItems[i] = new Struct_RecommendedItem();
                        BS_InstallableItems[i].Component = _Component;
                        //  UI字串
                        byte[] BA_SendData = Encoding.UTF8.GetBytes("T_" + _Component + "_Utility_Title");
                        Array.Resize<byte>(ref DataCenter.CMD_MultiLang, 8 + BA_SendData.Length);
                        Array.Copy(BA_SendData, 0, DataCenter.CMD_MultiLang, 8, BA_SendData.Length);
                        BS_InstallableItems[i].DisplayStr = Encoding.UTF8.GetString(DataCenter.Transfer_ToUI(_Component, DataCenter.CMD_MultiLang)).Replace("\0", "");
                        if (string.IsNullOrWhiteSpace(BS_InstallableItems[i].DisplayStr)) BS_InstallableItems[i].DisplayStr = _Component;

                        //  UI說明
                        BA_SendData = Encoding.UTF8.GetBytes("T_" + _Component + "_Utility_Desc");
                        Array.Resize<byte>(ref DataCenter.CMD_MultiLang, 8 + BA_SendData.Length);
                        Array.Copy(BA_SendData, 0, DataCenter.CMD_MultiLang, 8, BA_SendData.Length);
                        BS_InstallableItems[i].DescStr = Encoding.UTF8.GetString(DataCenter.Transfer_ToUI(_Component, DataCenter.CMD_MultiLang)).Replace("\0", "");
                        if (string.IsNullOrWhiteSpace(BS_InstallableItems[i].DescStr)) BS_InstallableItems[i].DescStr = "";

                        if (DataCenter._Category.Dict_ComponentCanInstall.TryGetValue(_Component, out var _CanInstall)) {
                            ChkBox_Recommended_Installable[i] = new CheckBox();
                            ChkBox_Recommended_Installable[i].Name = $"ChkBox_RecommendedInstall_" + _SearchStr.Replace(" ", "");
                            ChkBox_Recommended_Installable[i].TabIndex = CurTabIndex++;
                            ChkBox_Recommended_Installable[i].DataContext = BS_InstallableItems[i];
                            ChkBox_Recommended_Installable[i].SetValue(AutomationProperties.NameProperty, BS_InstallableItems[i].DisplayStr);
                            ChkBox_Recommended_Installable[i].DataContext = BS_InstallableItems[i];
                            ChkBox_Recommended_Installable[i].TabIndex = CurTabIndex++;
                            ChkBox_Recommended_Installable[i].Margin = new Thickness(i % 4 == 0 ? 0 : 39, (i < 4 ? 0 : 30), 0, 0);
                            // Unlike recommended items, installable boxes start unchecked and are
                            // only selected by the user.
                            if (_CanInstall) {
                                ChkBox_Recommended_Installable[i].SetResourceReference(Control.StyleProperty, "Utility_Style_ChkBox_RecommendedItem");
                                ChkBox_Recommended_Installable[i].Click += UC_Recommended_Installable_Click;
                                ChkBox_Recommended_Installable[i].Checked += UC_Recommended_Items_ParseChecked;
                                ChkBox_Recommended_Installable[i].Unchecked += UC_Recommended_Items_ParseChecked;
                            } else {
                                ChkBox_Recommended_Installable[i].SetResourceReference(Control.StyleProperty, "Utility_Style_ChkBox_RecommendedInstalledItem");
                                ChkBox_Recommended_Installable[i].IsEnabled = false;
                            }
                            WrapPanel_Recommended_Installable.Children.Add(ChkBox_Recommended_Installable[i]);
                        }
                    }
                    // The installable heading and panel are made visible only when at least one
                    // installable entry exists.
                    TxtBlock_Recommended_Installable.Margin = new Thickness(0, 40, 0, 0);
                    TxtBlock_Recommended_Installable.Visibility = Visibility.Visible;
                    WrapPanel_Recommended_Installable.Margin = new Thickness(0, 20, 0, 0);
                    WrapPanel_Recommended_Installable.Visibility = Visibility.Visible;
                }
            } else {
                // Empty arrays let CheckNextStep's loops run without null checks on the arrays
                // themselves.
                ChkBox_Recommended_Install = new CheckBox[0];
                ChkBox_Recommended_Installable = new CheckBox[0];
            }
            string _StrKey;
            //  設定返回按鈕
            _StrKey = DataCenter._Main.ToMultiStr($"T_Utility_Category_Back");
            // Falls back to the English text when the multi-language lookup returns blank.
            if (string.IsNullOrWhiteSpace(_StrKey)) _StrKey = "Back";
            // The visible text carries a "< " prefix, while the accessibility name keeps the plain
            // text.
            Btn_Recommended_Back.Content = "< " + _StrKey;
            Btn_Recommended_Back.SetValue(AutomationProperties.NameProperty, _StrKey);
            Btn_Recommended_Back.TabIndex = CurTabIndex++;
            //  設定下一頁按鈕
            _StrKey = DataCenter._Main.ToMultiStr($"T_Utility_Category_Start Installation");
            if (string.IsNullOrWhiteSpace(_StrKey)) _StrKey = "Start Installation";
            Btn_Recommended_Start.Content = _StrKey;
            Btn_Recommended_Start.SetValue(AutomationProperties.NameProperty, _StrKey);
            Btn_Recommended_Start.TabIndex = CurTabIndex++;
            // Sets the Start button's initial visibility from the pre-checked recommended boxes.
            CheckNextStep();
        }

        private void UC_Recommended_Items_ParseChecked(object sender, RoutedEventArgs e) {
            CheckNextStep();
        }

        /// <summary>
        /// Rebuilds the selection rather than editing it, so repeated calls (a click raises both
        /// Click and Checked/Unchecked, running this twice) give the same result. Recommended
        /// components are added before installable ones, each in list order.
        /// </summary>
        private void CheckNextStep() {
            List_SelectComponents.Clear();
            for (int i = 0; i < ChkBox_Recommended_Install.Count(); i++) {
                if (ChkBox_Recommended_Install[i] is not null) {
                    if ((bool)ChkBox_Recommended_Install[i].IsChecked) {
                        // Relies on both arrays sharing index i with their item arrays.
                        List_SelectComponents.Add(BS_RecommendedItems[i].Component);
                    }
                }
            }
            for (int i = 0; i < ChkBox_Recommended_Installable.Count(); i++) {
                if (ChkBox_Recommended_Installable[i] is not null) {
                    if ((bool)ChkBox_Recommended_Installable[i].IsChecked) {
                        List_SelectComponents.Add(BS_InstallableItems[i].Component);
                    }
                }
            }
            // Collapsed when nothing is selected, so installation cannot start with an empty list.
            Btn_Recommended_Start.Visibility = List_SelectComponents.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        private void UC_Recommended_Items_Click(object sender, RoutedEventArgs e) {
            CheckNextStep();
        }

        private void UC_Recommended_Installable_Click(object sender, RoutedEventArgs e) {
            CheckNextStep();
        }

        private void Btn_Recommended_Back_Click(object sender, RoutedEventArgs e) {
            // Replaces whatever the main canvas shows with the shared category control; this
            // control's state is rebuilt by Loaded when it is shown again.
            DataCenter._MainUI.Canvas_Utility_Category_MainContent.Children.Clear();
            DataCenter._MainUI.Canvas_Utility_Category_MainContent.Children.Add(DataCenter._UC_Category);

        }

        private void Btn_Recommended_Start_Click(object sender, RoutedEventArgs e) {
            // Runs before the platform check and the selection check, so it happens even when no
            // thread is started.
            DataCenter._Category.CheckUserOpened(true);
            // On the OculusQuest platform the main background switches to the "Color_BG" resource
            // and the UI is asked to close its background picture.
            if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Enum_Platform.OculusQuest) {
                DataCenter._MainUI.Main_Background.SetResourceReference(Control.BackgroundProperty, "Color_BG");
                //  隱藏背景
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_ToyStory_Utility_Close_BackgroundPicture);
            }
            // Reads the list through the shared DataCenter instance; the thread receives the list
            // object itself, so later clicks on this page would change what the thread sees.
            if (DataCenter._UC_Recommended.List_SelectComponents.Count > 0) {
                // Parsing runs off the UI thread, and Thread_ParseFlow is overwritten with each
                // new thread.
                DataCenter.Thread_ParseFlow = new Thread(()=> {
                    DataCenter._Main.ParseMainPageData(DataCenter._UC_Recommended.List_SelectComponents);
                });
                DataCenter.Thread_ParseFlow.Start();
            }
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e) {
            // 检查是否滚动到边界
            var _ScrollView = sender as ScrollViewer;
            if (_ScrollView is not null) {
                // Either edge triggers forwarding regardless of wheel direction, and content that
                // does not scroll has both offsets at 0. Example: inner offset 0, wheel down gives
                // Delta -120, so the parent moves from offset 50 to 170.
                if (_ScrollView.VerticalOffset == 0 || _ScrollView.VerticalOffset == _ScrollView.ScrollableHeight) {
                    //  滚动条达到边界，将事件传递到父级ScrollViewer
                    ScrollViewer _ParentScroll = DataCenter._Main.FindParent<ScrollViewer>(_ScrollView);
                    if (_ParentScroll is not null) {
                        // The event is not marked handled, so the inner viewer still receives it
                        // after the parent scrolls.
                        _ParentScroll.ScrollToVerticalOffset(_ParentScroll.VerticalOffset - e.Delta);
                        return;
                    }
                }
            }
        }

        #region Struct

        /// <summary>
        /// Plain data holder for one component: the key used in lookups and selection, its display
        /// title and its description.
        /// </summary>
        public class Struct_RecommendedItem {
            public String Component { get; set; }
            public String DisplayStr { get; set; }
            public String DescStr { get; set; }
            public Struct_RecommendedItem() { }
        }
        #endregion
    }
}
