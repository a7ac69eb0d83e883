/*
 * Lets the user pick categories of interest and turns the picks into lists of recommended and
 * other installable components. On load it either starts the package-data thread and switches the
 * main window to its main content when there are no categories, or builds one styled CheckBox per
 * category with localized text, icon and tab order. Checking or clicking any box shows the Next
 * button only while at least one box is checked. Next fills the two DataCenter module lists and
 * swaps the canvas content for the recommended view; Skip records the opened state and then
 * performs the same switch as the empty case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Category.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Category : UserControl
    {
        /// <summary>
        /// One box per entry of DataCenter._Category.List_CategoryData, in the same order; the
        /// handlers below index it by that list's count, so the list must not change after Loaded
        /// builds the array.
        /// </summary>
        internal CheckBox[] ChkBox_Category;
        /// <summary>
        /// Running tab index handed out in Loaded and reset to 100 each time the boxes are rebuilt.
        /// </summary>
        internal int CurTabIndex = 100;

        public UC_Category()
        {
            InitializeComponent();
        }

        /// <summary>
        /// UserControl 設定值
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Next stays hidden until a category box is checked.
            Btn_Category_Next.Visibility = Visibility.Collapsed;
            if (DataCenter._Category.List_CategoryData.Count == 0)
            {
                // With no categories, package data starts loading on a new thread and the main
                // window's buttons and content are shown; Skip does the same after its
                // CheckUserOpened call.
                DataCenter.Thread_PackageData = new System.Threading.Thread(DataCenter._Main.UpdatePackageData);
                DataCenter.Thread_PackageData.Start();

                DataCenter._MainUI.Btn_FeatureVideo.Visibility = Visibility.Visible;
                DataCenter._MainUI.Btn_Utility_UsageScenarios.Visibility = DataCenter.NetworkConnected ? Visibility.Visible : Visibility.Collapsed;
                DataCenter._MainUI.Btn_Utility_SettingAndHistory.Visibility = Visibility.Visible;
                DataCenter._MainUI.Btn_Utility_Info.Visibility = Visibility.Visible;
                DataCenter._MainUI.ScrollViewer_Content.Visibility = Visibility.Visible;
                DataCenter._MainUI.Canvas_Utility_Category_MainContent.Children.Clear();
                DataCenter._MainUI.Canvas_Utility_Category_MainContent.Visibility = Visibility.Collapsed;
            }
            else
            {
                CurTabIndex = 100;
                // Clearing first keeps a repeated Loaded from stacking duplicate boxes, and the
                // array is rebuilt to match.
                WrapPanel_Category_Items.Children.Clear();
                string strTmp = "";
                ChkBox_Category = new CheckBox[DataCenter._Category.List_CategoryData.Count];
                for (int i = 0; i < DataCenter._Category.List_CategoryData.Count; i++)
                {
                    ChkBox_Category[i] = new CheckBox();
                    ChkBox_Category[i].Name = "ChkBox_Category_Item_" + DataCenter._Category.List_CategoryData[i].Name;
                    // CurTabIndex advances twice per box, here and again below, and the later
                    // assignment wins: the first box ends with TabIndex 101, the second 103, and
                    // the two buttons follow the last pair.
                    ChkBox_Category[i].TabIndex = CurTabIndex++;
                    // Text comes from the localized string keyed by the category's Display value;
                    // when that lookup is blank the raw Display value is shown and used as the
                    // automation name.
                    strTmp = DataCenter._Main.ToMultiStr("T_Utility_Category_" + DataCenter._Category.List_CategoryData[i].Display);
                    if (string.IsNullOrWhiteSpace(strTmp))
                        strTmp = DataCenter._Category.List_CategoryData[i].Display;
                    ChkBox_Category[i].SetValue(AutomationProperties.NameProperty, strTmp);
                    ChkBox_Category[i].Content = strTmp;
                    ChkBox_Category[i].Style = DataCenter._Main.ToStyle("Utility_Style_ChkBox_CategoryItem");
                    ChkBox_Category[i].TabIndex = CurTabIndex++;
                    // Margins assume rows of five: indices 0, 5, 10 and so on get no left margin
                    // and only the first five get no top margin, so index 7 gets left 93 and top
                    // 50, and index 5 gets left 0 and top 50.
                    ChkBox_Category[i].Margin = new Thickness(i % 5 == 0 ? 0 : 93, i < 5 ? 0 : 50, 0, 0);
                    // The Tag carries the category's image looked up by Display; nothing in this
                    // class reads it back.
                    ChkBox_Category[i].Tag = DataCenter._Main.ToImageSource("PNG_img_features_" + DataCenter._Category.List_CategoryData[i].Display);
                    // Click and Checked/Unchecked all run the same check, so the Next button
                    // follows changes made by mouse or by code.
                    ChkBox_Category[i].Click += UC_Category_Items_Click;
                    ChkBox_Category[i].Checked += UC_Category_Items_ParseChecked;
                    ChkBox_Category[i].Unchecked += UC_Category_Items_ParseChecked;
                    WrapPanel_Category_Items.Children.Add(ChkBox_Category[i]);
                }

                strTmp = DataCenter._Main.ToMultiStr("T_Utility_Category_Next step");
                if (string.IsNullOrWhiteSpace(strTmp))
                    strTmp = "Next step";
                Btn_Category_Next.Content = strTmp;
                Btn_Category_Next.SetValue(AutomationProperties.NameProperty, strTmp);
                Btn_Category_Next.TabIndex = CurTabIndex++;

                strTmp = DataCenter._Main.ToMultiStr("T_Utility_Category_Skip");
                if (string.IsNullOrWhiteSpace(strTmp))
                    strTmp = "Skip";
                // Only the visible content gets the trailing " >"; the automation name keeps the
                // plain text.
                Btn_Category_Skip.Content = strTmp + " >";
                Btn_Category_Skip.SetValue(AutomationProperties.NameProperty, strTmp);
                Btn_Category_Skip.TabIndex = CurTabIndex++;
            }
        }

        /// <summary>
        /// 取得多選值
        /// </summary>
        private void UC_Category_Items_ParseChecked(object sender, RoutedEventArgs e)
        {
            bool blnIsChecked = false;
            for (int i = 0; i < DataCenter._Category.List_CategoryData.Count; i++)
            {
                // IsChecked.Value assumes a two-state box; a null IsChecked would throw
                // InvalidOperationException here.
                if (ChkBox_Category[i].IsChecked.Value)
                {
                    blnIsChecked = true;
                    break;
                }
            }
            Btn_Category_Next.Visibility = blnIsChecked ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// 按下後隔層滑鼠左鍵
        /// </summary>
        private void UC_Category_Items_Click(object sender, RoutedEventArgs e)
        {
            bool blnIsChecked = false;
            for (int i = 0; i < DataCenter._Category.List_CategoryData.Count; i++)
            {
                if (ChkBox_Category[i].IsChecked.Value)
                {
                    blnIsChecked = true;
                    break;
                }
            }
            Btn_Category_Next.Visibility = blnIsChecked ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// 確認選項後
        /// </summary>
        private void Btn_Category_Next_Click(object sender, RoutedEventArgs e)
        {
            //處理建議安裝
            DataCenter.List_Category_RecommendedModules = new List<string>();
            // Both lists are replaced rather than appended to, so each Next click recomputes them
            // from the current checks.
            DataCenter.List_Category_InstallableModules = new List<string>();
            for (int i = 0; i < DataCenter._Category.List_CategoryData.Count; i++)
            {
                if (ChkBox_Category[i].IsChecked.Value)
                {
                    foreach (string strComponent in DataCenter._Category.List_CategoryData[i].List_Component)
                    {
                        // A component is recommended only if it is a key of
                        // Dict_ComponentCanInstall, and the Contains check adds it once even when
                        // several checked categories list it: categories A {x, y} and B {y, z}
                        // with installable keys {x, y, w} give recommended [x, y].
                        if (DataCenter._Category.Dict_ComponentCanInstall.ContainsKey(strComponent) && !DataCenter.List_Category_RecommendedModules.Contains(strComponent))
                            DataCenter.List_Category_RecommendedModules.Add(strComponent);
                    }
                }
            }

            //處理一般安裝
            foreach (KeyValuePair<string, bool> kvp in DataCenter._Category.Dict_ComponentCanInstall)
            {
                // Every installable key not recommended goes to the general list in the
                // dictionary's enumeration order, so the example above yields [w]; the bool values
                // are not consulted.
                if (!DataCenter.List_Category_RecommendedModules.Contains(kvp.Key))
                    DataCenter.List_Category_InstallableModules.Add(kvp.Key);
            }

            //進入建議安裝
            DataCenter._MainUI.Canvas_Utility_Category_MainContent.Children.Clear();
            // The recommended control replaces this one on the canvas, so this control is no
            // longer shown there.
            DataCenter._MainUI.Canvas_Utility_Category_MainContent.Children.Add(DataCenter._UC_Recommended);
        }

        /// <summary>
        /// 略過選項
        /// </summary>
        private void Btn_Category_Skip_Click(object sender, RoutedEventArgs e)
        {
            // Records that the category screen was opened before the switch to the main content.
            DataCenter._Category.CheckUserOpened(true);
            // A new thread object replaces whatever DataCenter.Thread_PackageData held; any
            // earlier thread is neither joined nor stopped here.
            DataCenter.Thread_PackageData = new System.Threading.Thread(DataCenter._Main.UpdatePackageData);
            DataCenter.Thread_PackageData.Start();

            DataCenter._MainUI.Btn_FeatureVideo.Visibility = Visibility.Visible;
            DataCenter._MainUI.Btn_Utility_UsageScenarios.Visibility = DataCenter.NetworkConnected ? Visibility.Visible : Visibility.Collapsed;
            DataCenter._MainUI.Btn_Utility_SettingAndHistory.Visibility = Visibility.Visible;
            DataCenter._MainUI.Btn_Utility_Info.Visibility = Visibility.Visible;
            DataCenter._MainUI.ScrollViewer_Content.Visibility = Visibility.Visible;
            DataCenter._MainUI.Canvas_Utility_Category_MainContent.Children.Clear();
            DataCenter._MainUI.Canvas_Utility_Category_MainContent.Visibility = Visibility.Collapsed;
        }
    }
}
