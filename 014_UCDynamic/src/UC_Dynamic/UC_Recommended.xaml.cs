/*
 * Builds a page of component checkboxes for choosing which recommended and optional modules to
 * install, then hands the chosen set to a background package-data update. On load it reads the two
 * module lists from DataCenter and fetches a localized title and description for each through
 * DataCenter.Transfer_ToUI. It creates one checkbox for each module that has an entry in the
 * installability dictionary. Each checkbox's array slot matches the index of its data item in
 * BS_RecommendedItems or BS_InstallableItems, and CheckNextStep walks both arrays to rebuild
 * List_SelectComponents and to show or hide the start button. The back button returns the host
 * canvas to the category page, and the start button restores the main UI and starts a thread with
 * the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Text.RegularExpressions;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace UC_Dynamic
{
    public partial class UC_Recommended : UserControl
    {
        /// <summary>
        /// Starting tab order. UserControl_Loaded resets it to 0, and each checkbox and button then
        /// takes the next value or values.
        /// </summary>
        internal int CurTabIndex = 100;
        /// <summary>
        /// These arrays are sized to the module lists and indexed in step with the matching
        /// Struct_RecommendedItem arrays. A slot stays null when its component has no entry in
        /// Dict_ComponentCanInstall, and CheckNextStep skips such slots.
        /// </summary>
        internal System.Windows.Controls.CheckBox[] ChkBox_Recommended_Install = null;
        internal System.Windows.Controls.CheckBox[] ChkBox_Recommended_Installable = null;

        internal Struct_RecommendedItem[] BS_RecommendedItems = null;
        internal Struct_RecommendedItem[] BS_InstallableItems = null;

        /// <summary>
        /// Component keys currently selected. CheckNextStep refills this from scratch, and it is
        /// the object handed to the package-data thread on start.
        /// </summary>
        internal List<string> List_SelectComponents = new List<string>();

        public UC_Recommended()
        {
            InitializeComponent();
        } // EndSub

        /// <summary>
        /// Rebuilds the whole page on each load, so the panels and the selection are cleared first
        /// to keep checkboxes from an earlier load from piling up.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            CurTabIndex = 0;

            List_SelectComponents.Clear();

            WrapPanel_Recommended_Items.Children.Clear();
            WrapPanel_Recommended_Installable.Children.Clear();

            string strMultiLangValue = "";

            if (DataCenter.List_Category_RecommendedModules != null)
            {
                // When the recommended list is null, no checkboxes are built here, and only the
                // buttons below get their labels.
                ChkBox_Recommended_Install = new System.Windows.Controls.CheckBox[DataCenter.List_Category_RecommendedModules.Count];

                string Pattern = @"[()\[\]\-\.]"; // 移除符號
                BS_RecommendedItems = new Struct_RecommendedItem[DataCenter.List_Category_RecommendedModules.Count];

                for (int i = 0; i < DataCenter.List_Category_RecommendedModules.Count; i++)
                {
                    string CurItemStr = DataCenter.List_Category_RecommendedModules[i];

                    string OutputStr = Regex.Replace(CurItemStr, Pattern, "");
                    // Every recommended key is added here, but CheckNextStep at the end of loading
                    // clears the list and keeps only the checked ones.
                    List_SelectComponents.Add(CurItemStr);

                    BS_RecommendedItems[i] = new Struct_RecommendedItem();
                    BS_RecommendedItems[i].Component = CurItemStr;

                    // The lookup key is "T_" + component + "_Utility_Title". For a component "Foo"
                    // that is "T_Foo_Utility_Title", 19 bytes, so the command array becomes 27
                    // bytes with the key at offsets 8 to 26.
                    byte[] ByteArray_CommandParam = Encoding.UTF8.GetBytes("T_" + CurItemStr + "_Utility_Title");
                    // Array.Resize keeps the first eight bytes as they were and cuts the array to
                    // exactly 8 + key length. Because of that cut, no tail from a longer earlier
                    // key is left after the new one.
                    Array.Resize(ref DataCenter.CMD_MultiLang, 8 + ByteArray_CommandParam.Length);
                    Array.Copy(ByteArray_CommandParam, 0, DataCenter.CMD_MultiLang, 8, ByteArray_CommandParam.Length);
                    // The reply bytes are decoded as UTF-8 and stripped of NUL characters. A blank
                    // title falls back to the raw component key, while a blank description below
                    // becomes empty.
                    BS_RecommendedItems[i].DisplayStr = Encoding.UTF8.GetString(DataCenter.Transfer_ToUI(CurItemStr, DataCenter.CMD_MultiLang)).Replace("\0", "");
                    if (string.IsNullOrWhiteSpace(BS_RecommendedItems[i].DisplayStr))
                    { BS_RecommendedItems[i].DisplayStr = CurItemStr; } // EndIf

                    ByteArray_CommandParam = Encoding.UTF8.GetBytes("T_" + CurItemStr + "_Utility_Desc");
                    Array.Resize(ref DataCenter.CMD_MultiLang, 8 + ByteArray_CommandParam.Length);
                    Array.Copy(ByteArray_CommandParam, 0, DataCenter.CMD_MultiLang, 8, ByteArray_CommandParam.Length);
                    BS_RecommendedItems[i].DescStr = Encoding.UTF8.GetString(DataCenter.Transfer_ToUI(CurItemStr, DataCenter.CMD_MultiLang)).Replace("\0", "");
                    if (string.IsNullOrWhiteSpace(BS_RecommendedItems[i].DescStr))
                    { BS_RecommendedItems[i].DescStr = ""; } // EndIf

                    // Only components present in Dict_ComponentCanInstall get a checkbox. The bool
                    // decides whether the box is selectable (true) or shown disabled in the
                    // installed style (false).
                    if (DataCenter._Category.Dict_ComponentCanInstall.TryGetValue(CurItemStr, out bool OutputValue))
                    {
                        ChkBox_Recommended_Install[i] = new System.Windows.Controls.CheckBox();
                        // Symbols are removed by the pattern and spaces here. For example,
                        // "Foo-Bar (v1.2)" becomes "FooBar v12" and then the name
                        // "ChkBox_RecommendedInstall_FooBarv12".
                        ChkBox_Recommended_Install[i].Name = "ChkBox_RecommendedInstall_" + OutputStr.Replace(" ", "");
                        // TabIndex is assigned twice for each box, so each box uses two tab
                        // numbers and keeps the later one.
                        ChkBox_Recommended_Install[i].TabIndex = CurTabIndex++;
                        ChkBox_Recommended_Install[i].DataContext = BS_RecommendedItems[i];

                        System.Windows.Automation.AutomationProperties.SetName(ChkBox_Recommended_Install[i], BS_RecommendedItems[i].DisplayStr);

                        ChkBox_Recommended_Install[i].DataContext = BS_RecommendedItems[i];
                        ChkBox_Recommended_Install[i].TabIndex = CurTabIndex++;
                        // The grid uses the list index i. Every fourth item starts a row with no
                        // left gap, and items from the fifth on get a 30-unit top gap. For
                        // example, i = 5 gives left 39 and top 30, and i = 4 gives left 0 and top
                        // 30.
                        ChkBox_Recommended_Install[i].Margin = new Thickness((i % 4 == 0 ? 0 : 39), (i < 4 ? 0 : 30), 0, 0);

                        if (OutputValue)
                        {
                            ChkBox_Recommended_Install[i].Style = (System.Windows.Style)DataCenter._Main.ToStyle("Utility_Style_ChkBox_RecommendedItem");

                            // Recommended items start checked. IsChecked is set before the Checked
                            // and Unchecked handlers are attached, so this initial check does not
                            // call CheckNextStep.
                            ChkBox_Recommended_Install[i].IsChecked = true;
                            // Both Click and Checked/Unchecked call CheckNextStep, so one user
                            // click runs it twice. Since it rebuilds the list from scratch, the
                            // second run gives the same result.
                            ChkBox_Recommended_Install[i].Click += UC_Recommended_Items_Click;

                            ChkBox_Recommended_Install[i].Checked += UC_Recommended_Items_ParseChecked;
                            ChkBox_Recommended_Install[i].Unchecked += UC_Recommended_Items_ParseChecked;
                        }
                        else
                        {
                            ChkBox_Recommended_Install[i].Style = (System.Windows.Style)DataCenter._Main.ToStyle("Utility_Style_ChkBox_RecommendedInstalledItem");
                            // Disabled boxes are left unchecked here, so CheckNextStep does not
                            // count them.
                            ChkBox_Recommended_Install[i].IsEnabled = false; // IsEnabled="False"
                        } // EndIf
                        WrapPanel_Recommended_Items.Children.Add(ChkBox_Recommended_Install[i]);
                    } // EndIf
                } // Next i

                // Optional modules go through the same steps as the recommended ones, except that
                // their boxes start unchecked.
                ChkBox_Recommended_Installable = new CheckBox[DataCenter.List_Category_InstallableModules.Count];
                if (DataCenter.List_Category_InstallableModules.Count > 0)
                {
                    BS_InstallableItems = new Struct_RecommendedItem[DataCenter.List_Category_InstallableModules.Count];
                    for (int i = 0; i < DataCenter.List_Category_InstallableModules.Count; i++)
                    {
                        string CurItemStr = DataCenter.List_Category_InstallableModules[i];
                        string OutputStr = Regex.Replace(CurItemStr, Pattern, "");

                        BS_InstallableItems[i] = new Struct_RecommendedItem();
                        BS_InstallableItems[i].Component = CurItemStr;

                        byte[] ByteArray_CommandParam = Encoding.UTF8.GetBytes("T_" + CurItemStr + "_Utility_Title");
                        Array.Resize(ref DataCenter.CMD_MultiLang, 8 + ByteArray_CommandParam.Length);
                        Array.Copy(ByteArray_CommandParam, 0, DataCenter.CMD_MultiLang, 8, ByteArray_CommandParam.Length);
                        BS_InstallableItems[i].DisplayStr = Encoding.UTF8.GetString(DataCenter.Transfer_ToUI(CurItemStr, DataCenter.CMD_MultiLang)).Replace("\0", "");
                        if (string.IsNullOrWhiteSpace(BS_InstallableItems[i].DisplayStr))
                        { BS_InstallableItems[i].DisplayStr = CurItemStr; } // EndIf

                        ByteArray_CommandParam = Encoding.UTF8.GetBytes("T_" + CurItemStr + "_Utility_Desc");
                        Array.Resize(ref DataCenter.CMD_MultiLang, 8 + ByteArray_CommandParam.Length);
                        Array.Copy(ByteArray_CommandParam, 0, DataCenter.CMD_MultiLang, 8, ByteArray_CommandParam.Length);
                        BS_InstallableItems[i].DescStr = Encoding.UTF8.GetString(DataCenter.Transfer_ToUI(CurItemStr, DataCenter.CMD_MultiLang)).Replace("\0", "");
                        if (string.IsNullOrWhiteSpace(BS_InstallableItems[i].DescStr))
                        { BS_InstallableItems[i].DescStr = ""; } // EndIf

                        if (DataCenter._Category.Dict_ComponentCanInstall.TryGetValue(CurItemStr, out bool OutputValue))
                        {
                            ChkBox_Recommended_Installable[i] = new System.Windows.Controls.CheckBox();
                            ChkBox_Recommended_Installable[i].Name = "ChkBox_RecommendedInstall_" + OutputStr.Replace(" ", "");
                            ChkBox_Recommended_Installable[i].TabIndex = CurTabIndex++;
                            ChkBox_Recommended_Installable[i].DataContext = BS_InstallableItems[i];

                            System.Windows.Automation.AutomationProperties.SetName(ChkBox_Recommended_Installable[i], BS_InstallableItems[i].DisplayStr);

                            ChkBox_Recommended_Installable[i].DataContext = BS_InstallableItems[i];
                            ChkBox_Recommended_Installable[i].TabIndex = CurTabIndex++;
                            ChkBox_Recommended_Installable[i].Margin = new Thickness((i % 4 == 0 ? 0 : 39), (i < 4 ? 0 : 30), 0, 0);
                            if (OutputValue)
                            {
                                ChkBox_Recommended_Installable[i].Style = (System.Windows.Style)DataCenter._Main.ToStyle("Utility_Style_ChkBox_RecommendedItem");
                                ChkBox_Recommended_Installable[i].Click += UC_Recommended_Installable_Click;

                                ChkBox_Recommended_Installable[i].Checked += UC_Recommended_Items_ParseChecked;
                                ChkBox_Recommended_Installable[i].Unchecked += UC_Recommended_Items_ParseChecked;
                            }
                            else
                            {
                                ChkBox_Recommended_Installable[i].Style = (System.Windows.Style)DataCenter._Main.ToStyle("Utility_Style_ChkBox_RecommendedInstalledItem");
                                ChkBox_Recommended_Installable[i].IsEnabled = false; // IsEnabled="False"
                            } // EndIf
                            WrapPanel_Recommended_Installable.Children.Add(ChkBox_Recommended_Installable[i]);
                        } // EndIf
                    } // Next i

                    // The optional heading and panel get their margins and are made visible only
                    // when there is at least one optional module.
                    TxtBlock_Recommended_Installable.Margin = new Thickness(0, 40, 0, 0);
                    TxtBlock_Recommended_Installable.Visibility = System.Windows.Visibility.Visible;

                    WrapPanel_Recommended_Installable.Margin = new Thickness(0, 20, 0, 0);
                    WrapPanel_Recommended_Installable.Visibility = System.Windows.Visibility.Visible;
                } // EndIf
            } // EndIf

            // Button labels come from the multi-language table, with English fallbacks when the
            // lookup is blank. Their tab indexes continue after the last checkbox.
            strMultiLangValue = DataCenter._Main.ToMultiStr("T_Utility_Category_Back");
            if (string.IsNullOrWhiteSpace(strMultiLangValue))
            { strMultiLangValue = "Back"; } // EndIf
            Btn_Recommended_Back.Content = "< " + strMultiLangValue;
            System.Windows.Automation.AutomationProperties.SetName(Btn_Recommended_Back, strMultiLangValue);
            Btn_Recommended_Back.TabIndex = CurTabIndex++;

            strMultiLangValue = DataCenter._Main.ToMultiStr("T_Utility_Category_Start Installation");
            if (string.IsNullOrWhiteSpace(strMultiLangValue))
            { strMultiLangValue = "Start Installation"; } // EndIf
            Btn_Recommended_Start.Content = strMultiLangValue;
            System.Windows.Automation.AutomationProperties.SetName(Btn_Recommended_Start, strMultiLangValue);
            Btn_Recommended_Start.TabIndex = CurTabIndex++;

            // Runs once after building so the start button's visibility matches the recommended
            // items that start checked.
            CheckNextStep();
        } // End Sub

        private void UC_Recommended_Items_ParseChecked(object sender, RoutedEventArgs e)
        {
            CheckNextStep();
        } // End Sub

        /// <summary>
        /// Recomputes the selection from the checkboxes, with recommended keys first and then
        /// optional keys, each in list order. The (bool) cast expects IsChecked to be true or
        /// false, as it is for two-state checkboxes. For example, three recommended boxes with the
        /// second unchecked plus one checked optional box give [first, third, optional] and a
        /// visible start button. No checked boxes collapse the button.
        /// </summary>
        private void CheckNextStep()
        {
            List_SelectComponents.Clear();

            for (int i = 0; ChkBox_Recommended_Install != null && i < ChkBox_Recommended_Install.Count(); i++)
            {
                if (ChkBox_Recommended_Install[i] != null)
                {
                    if ((bool)(ChkBox_Recommended_Install[i].IsChecked))
                    {
                        List_SelectComponents.Add(BS_RecommendedItems[i].Component);
                    } // EndIf
                } // EndIf
            } // Next i

            for (int i = 0; ChkBox_Recommended_Installable != null && i < ChkBox_Recommended_Installable.Count(); i++)
            {
                if (ChkBox_Recommended_Installable[i] != null)
                {
                    if ((bool)(ChkBox_Recommended_Installable[i].IsChecked))
                    {
                        List_SelectComponents.Add(BS_InstallableItems[i].Component);
                    } // EndIf
                } // EndIf
            } // Next i

            if (List_SelectComponents.Count > 0)
            { Btn_Recommended_Start.Visibility = System.Windows.Visibility.Visible; }
            else
            { Btn_Recommended_Start.Visibility = System.Windows.Visibility.Collapsed; } // EndIf
        } // End Sub

        private void UC_Recommended_Items_Click(object sender, RoutedEventArgs e)
        {
            CheckNextStep();
        } // End Sub

        private void UC_Recommended_Installable_Click(object sender, RoutedEventArgs e)
        {
            CheckNextStep();
        } // End Sub

        /// <summary>
        /// Replaces whatever the host canvas shows with the category page held in DataCenter.
        /// </summary>
        private void Btn_Recommended_Back_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainUI.Canvas_Utility_Category_MainContent.Children.Clear();
            DataCenter._MainUI.Canvas_Utility_Category_MainContent.Children.Add(DataCenter._UC_Category);
        }

        /// <summary>
        /// Restores the main window's buttons and content, clears and hides the canvas that hosted
        /// this page, and only then starts the update thread.
        /// </summary>
        private void Btn_Recommended_Start_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._Category.CheckUserOpened(true);

            DataCenter._MainUI.Btn_FeatureVideo.Visibility = System.Windows.Visibility.Visible;
            // The usage-scenarios button is shown only while DataCenter reports a network
            // connection.
            DataCenter._MainUI.Btn_Utility_UsageScenarios.Visibility = DataCenter.NetworkConnected ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            DataCenter._MainUI.Btn_Utility_SettingAndHistory.Visibility = System.Windows.Visibility.Visible;
            DataCenter._MainUI.Btn_Utility_Info.Visibility = System.Windows.Visibility.Visible;
            DataCenter._MainUI.ScrollViewer_Content.Visibility = System.Windows.Visibility.Visible;

            DataCenter._MainUI.Canvas_Utility_Category_MainContent.Children.Clear();
            DataCenter._MainUI.Canvas_Utility_Category_MainContent.Visibility = System.Windows.Visibility.Hidden;

            // The selection is read through DataCenter._UC_Recommended rather than through this
            // instance, and no thread starts when it is empty. The list object itself is passed to
            // UpdatePackageData as the thread argument.
            if (DataCenter._UC_Recommended.List_SelectComponents.Count > 0)
            {
                DataCenter.Thread_PackageData = new System.Threading.Thread(DataCenter._Main.UpdatePackageData);
                DataCenter.Thread_PackageData.Start(DataCenter._UC_Recommended.List_SelectComponents);
            } // EndIf
        } // End Sub

        /// <summary>
        /// Data item behind each checkbox, set as its DataContext. It holds the component key used
        /// for lookup and selection, the localized title (also the box's automation name) and the
        /// description.
        /// </summary>
        public class Struct_RecommendedItem
        {
            public string Component { get; set; }
            public string DisplayStr { get; set; }
            public string DescStr { get; set; }

            public Struct_RecommendedItem() { }
        } // End Class
    } // End Class
} // End Namespace
