/*
 * Drives a WPF user control that lists available updates from DataCenter._Live_Update, lets the
 * user tick entries and install them, and offers a second tab of store entries from
 * DataCenter.List_StoreData. The Scan, Advanced and Install clicks disable the tab and action
 * buttons and hand work to DataCenter._Common.ParseData, the advanced view or the shared
 * install-reminder popup. GenerateUI later rebuilds the list on the dispatcher and turns those
 * controls back on. Most state lives in DataCenter statics (IsScanned, ScanPage,
 * List_Suggested_Item, the message-page flags) and in List_CheckBox, whose Tags carry
 * TargetArrayIndex values back into _Live_Update.AddData. The shared reminder and advanced views
 * are placed into grid_pop_window over a mask, and each caller rewrites the reminder's texts,
 * margins and visibilities before showing it.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UC_Support;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Live_Update.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Live_Update : UserControl
    {
        ///<summary>List_Checkbox</summary>
        internal List<CheckBox> List_CheckBox = new List<CheckBox>();
        ///<summary>LoadIn_Date</summary>
        internal string LoadIn_Date = "";

        /// <summary>
        /// Builds the element tree from the XAML; the list contents are filled later by
        /// UserControl_Loaded and GenerateUI, not here.
        /// </summary>
        public UC_Live_Update()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs each time the control is loaded into the visual tree, so every path here must cope
        /// with content left from an earlier load; the store list, for example, is only built while
        /// its panel is empty.
        /// </summary>
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            DataCenter.Print("Load Live Update UI.");
            if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4) Liveupdate_ic_title.Visibility = System.Windows.Visibility.Visible;
            else Liveupdate_ic_title.Visibility = System.Windows.Visibility.Collapsed;

            // Rebuilds the scan list through GenerateUI only when LoadIn_Date equals today's date
            // formatted as yyyy/MM/dd; when it is blank or any other string, the existing update
            // data is used just to refresh the last-scan label, the empty/result panels and the
            // button layout, without recreating the rows.
            if(string.IsNullOrWhiteSpace(LoadIn_Date) || !System.DateTime.Now.ToString("yyyy/MM/dd").Equals(LoadIn_Date))
            {
                // If the resource is missing, the cast yields null and string concatenation treats
                // it as empty, so the label becomes just the separator.
                string tString = this.TryFindResource("T_Support_Last_Scan") as string + " : " + "";
                // GenerateUI reads the same registry value under the same name; when the value is
                // missing or empty, the label and LoadIn_Date keep their previous contents.
                string LastScanDate = C_Registry.GetKeyValue("Component\\Support", "LastSacnDate");
                if (!string.IsNullOrEmpty(LastScanDate))
                {
                    TextBlock_ScanResult.Text = tString + LastScanDate;
                    LoadIn_Date = LastScanDate;
                }

                // The flag is true when at least one update entry has Level 0, that is, when there
                // are rows to list; it then shows the result grid and the install button and hides
                // the no-data grid.
                bool isNoUpdate = DataCenter._Live_Update.List_UpdateData.FindIndex(x => x.Level == 0) > -1;
                Grid_NoData.Visibility = isNoUpdate ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
                Grid_ScanData.Visibility = isNoUpdate ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

                // With the install button shown, Advanced and Scan sit two columns further left (4
                // and 6); otherwise they take columns 6 and 8.
                Grid.SetColumn(Btn_Advanced, isNoUpdate ? 4 : 6);
                Grid.SetColumn(Btn_Scan, isNoUpdate ? 6 : 8);

                // Enabled only while some checkbox in List_CheckBox is ticked; with an empty list
                // FindIndex returns -1 and the button is disabled.
                Btn_Install.IsEnabled = List_CheckBox.FindIndex(x => x.IsChecked.Value == true) > -1;
                Btn_Install.Visibility = isNoUpdate ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
            else
            {
                // GenerateUI only queues its work, so it returns before the rows exist and the tab
                // selection below is based on the visibilities as they stand now.
                GenerateUI();
            }
            
            // The tab radio buttons follow whichever scroll viewer is visible, so a reload
            // restores the tab the user left; checking a button fires its Checked handler, which
            // reapplies that tab's visibilities.
            if (sv_LiveUpdate.Visibility == System.Windows.Visibility.Visible) rb_LiveUpdate.IsChecked = true;
            else rb_MicrosoftApp.IsChecked = true;

            #region - Show/Hide Windows Store App -
                // On a COMMON platform the store tab button is hidden and the store list is never
                // built.
                if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.COMMON)
                {
                    rb_MicrosoftApp.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    // Building only into an empty panel keeps repeated loads from adding the store
                    // entries twice.
                    if (Stack_MicrosoftAPP_Content.Children.Count == 0)
                    {
                        // Logs the store entry count, printing 0 when the list is null.
                        DataCenter.Print(string.Format("Load Microsoft APP UI : Found {0} store data.", DataCenter.List_StoreData != null ? DataCenter.List_StoreData.Count : 0));
                        if (DataCenter.List_StoreData != null && DataCenter.List_StoreData.Count > 0)
                        {
                            List<Define_Store> uniqueStores = new List<Define_Store>();
                            // Entries are deduplicated by DisplayStr with a linear scan over the
                            // entries kept so far; the first occurrence wins and later ones with
                            // the same text get no checkbox. For DisplayStr values A, B, A, C the
                            // panel gets A, B, C.
                            for (int i = 0; i < DataCenter.List_StoreData.Count; i++)
                            {
                                bool isSame = false;
                                for (int j = 0; j < uniqueStores.Count; j++)
                                {
                                    if (uniqueStores[j].DisplayStr.Equals(DataCenter.List_StoreData[i].DisplayStr))
                                    {
                                        isSame = true;
                                        break;
                                    }
                                }

                                if (!isSame)
                                {
                                    // Only unique entries are recorded here, and only they produce
                                    // a checkbox below.
                                    uniqueStores.Add(DataCenter.List_StoreData[i]);

                                    CheckBox Btn_Temp = new CheckBox();
                                    // Characters other than letters, digits and underscores become
                                    // underscores, because an element name cannot contain them.
                                    Btn_Temp.Name = "Store_" + System.Text.RegularExpressions.Regex.Replace(DataCenter.List_StoreData[i].DisplayStr, @"[^\p{L}\p{Nd}_]", "_");
                                    // Styles alternate by the count of unique entries after adding
                                    // this one: the 1st, 3rd and 5th rows get the transparent
                                    // style and the 2nd and 4th the other, so the stripes stay
                                    // regular even when duplicates were skipped.
                                    if (uniqueStores.Count % 2 == 1)
                                        Btn_Temp.Style = this.TryFindResource("Style_CheckBox_MicrosoftApp_Item_Transparent") as Style;
                                    else Btn_Temp.Style = this.TryFindResource("Style_CheckBox_MicrosoftApp_Item") as Style;
                                    Btn_Temp.DataContext = DataCenter.List_StoreData[i];
                                    // Tag stores i, the position in DataCenter.List_StoreData
                                    // rather than in uniqueStores, so it stays an index into the
                                    // full list even after skipped duplicates.
                                    Btn_Temp.Tag = i;
                                    Btn_Temp.Focusable = false;

                                    Stack_MicrosoftAPP_Content.Children.Add(Btn_Temp);
                                }
                            }
                        }
                        else
                        {
                            // With no store data the tab button is hidden; Hidden keeps its layout
                            // slot, unlike Collapsed.
                            rb_MicrosoftApp.Visibility = System.Windows.Visibility.Hidden;
                        }
                    }
                }
            #endregion
        }

        /// <summary>
        /// Runs when the control leaves the visual tree; it drops the suggested-item indices and
        /// the pending update selection, so the next scan or install starts from empty shared
        /// state.
        /// </summary>
        private void UserControl_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            DataCenter.Print("Unload Live Update UI.");
            if (DataCenter.List_Suggested_Item != null)
            {
                DataCenter.List_Suggested_Item.Clear();
                DataCenter.List_Suggested_Item = null;
            }
            DataCenter._Live_Update.ClearData();
            
            // A prompt page that was opened but not marked done is reset to 0, so the VGA prompt
            // in Btn_Advanced_Click can appear again after the next load.
            if (DataCenter.NVIDIA_MessagePage > 0 && DataCenter.NVIDIA_Message_Done == false) DataCenter.NVIDIA_MessagePage = 0;

            // The reminder removal is queued on the dispatcher, so it runs after this handler
            // returns; the Contains check limits Remove to a reminder that is actually shown.
            DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder))
                    DataCenter._UC_Live_Update.grid_pop_window.Children.Remove(DataCenter._UC_Install_Reminder);
            }));
        }

        /// <summary>
        /// Queues removal of all rows and checkboxes and clears any override cursor; because it
        /// uses BeginInvoke, callers still see the old rows until the dispatcher runs it, after any
        /// work already queued on that dispatcher at the same priority.
        /// </summary>
        internal void ClearUI()
        {
            Stack_ScanData_Content.Dispatcher.BeginInvoke(new System.Action(() => 
            {
                Stack_ScanData_Content.Children.Clear();
                List_CheckBox.Clear();
                Mouse.OverrideCursor = null;
            }));
        }

        /// <summary>
        /// Rebuilds the scan result view from DataCenter._Live_Update on the dispatcher: it
        /// regenerates the data, resets panels and buttons, then adds a heading plus one checkbox
        /// per listable entry, records suggested firmware items and may open the reminder once per
        /// scan. It also turns back on the tab and action buttons that the scan, advanced and
        /// install clicks disabled, and clears the override cursor.
        /// </summary>
        internal void GenerateUI()
        {
            Stack_ScanData_Content.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                // Rows and the checkbox list are cleared together, so List_CheckBox always matches
                // the checkboxes in the panel.
                Stack_ScanData_Content.Children.Clear();
                List_CheckBox.Clear();

                // Generate_BDData must run before the flag is computed, because the flag and the
                // row loop below read the list it produces.
                DataCenter._Live_Update.Generate_BDData();
                bool isNoUpdate = DataCenter._Live_Update.List_UpdateData.FindIndex(x => x.Level == 0) > -1;

                // Re-enables the tab buttons that the click handlers disabled.
                rb_LiveUpdate.IsEnabled = true;
                rb_MicrosoftApp.IsEnabled = true;

                TxtBlock_LU_Item.Visibility = isNoUpdate ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                TxtBlock_LU_CurrVer.Visibility = isNoUpdate ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                TxtBlock_LU_OnlineVer.Visibility = isNoUpdate ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                TxtBlock_LU_Size.Visibility = isNoUpdate ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                Grid_NoData.Visibility = isNoUpdate ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
                Grid_ScanData.Visibility = isNoUpdate ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

                Grid.SetColumn(Btn_Advanced, isNoUpdate ? 4 : 6);
                Grid.SetColumn(Btn_Scan, isNoUpdate ? 6 : 8);

                Btn_Scan.Style = isNoUpdate ? this.TryFindResource("Style_LU_Button_Scan_280x70") as Style : this.TryFindResource("Style_LU_Button_Install_280x70") as Style;
                Btn_Advanced.IsEnabled = true; Btn_Scan.IsEnabled = true;
                // List_CheckBox was emptied above, so this disables the install button here; the
                // Checked handlers on the new rows enable it when the user ticks one.
                Btn_Install.IsEnabled = List_CheckBox.FindIndex(x => x.IsChecked.Value == true) > -1;
                // Hides the mask that the popups show over the main view.
                Canvas_Mask.Visibility = System.Windows.Visibility.Hidden;

                Line_base.Visibility = System.Windows.Visibility.Visible;
                // Install button visibility is only changed while the Live Update tab is selected,
                // so the store tab keeps it hidden.
                if (rb_LiveUpdate.IsChecked == true) Btn_Install.Visibility = isNoUpdate ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

                // Without a network link no rows are built; only the title and description switch
                // to the no-network texts.
                if (EX_Network.DetectLinkStatus())
                {
                    if (isNoUpdate)
                    {
                        string curTitle = "";
                        string lastTitle = "";
                        CheckBox Chk_Temp = null;

                        #region - Suggested Item Record -
                            // Suggested indices are rebuilt from scratch on every pass; the list
                            // stays null unless a matching entry is found, and the reminder check
                            // below relies on that null test.
                            if (DataCenter.List_Suggested_Item != null)
                            {
                                DataCenter.List_Suggested_Item.Clear();
                                DataCenter.List_Suggested_Item = null;
                            }
                            for (int i = 0; i < DataCenter._Live_Update.List_UpdateData.Count; i++)
                            {
                                // An entry counts as suggested when its DisplayStr contains the
                                // firmware-update text and its Info_Content contains "suggest",
                                // both case-sensitive; the recorded value is i, the position in
                                // List_UpdateData, whatever the entry's Level.
                                if (DataCenter._Live_Update.List_UpdateData[i].DisplayStr.Contains("LED FW Update"))
                                {
                                    if (DataCenter._Live_Update.List_UpdateData[i].Info_Content.Contains("suggest"))
                                    {
                                        if (DataCenter.List_Suggested_Item == null)
                                            DataCenter.List_Suggested_Item = new List<int>();

                                        DataCenter.List_Suggested_Item.Add(i);
                                    }
                                }

                                // Only Level 0 entries get a row, and entries with iType 99 are
                                // skipped as well.
                                if (DataCenter._Live_Update.List_UpdateData[i].Level == 0)
                                {
                                    if (DataCenter._Live_Update.List_UpdateData[i].iType != 99)
                                    {
                                        // The heading comes from a localized resource whose key is
                                        // "T_Support_" plus TypeName with spaces turned into
                                        // underscores; when no such string exists the raw TypeName
                                        // is used.
                                        curTitle = this.TryFindResource("T_Support_" + DataCenter._Live_Update.List_UpdateData[i].TypeName.Replace(" ", "_")) as string;
                                        if(string.IsNullOrWhiteSpace(curTitle))
                                            curTitle = DataCenter._Live_Update.List_UpdateData[i].TypeName;

                                        // A heading is added only when the title differs from the
                                        // previous row's, so grouping depends on list order: types
                                        // A, A, B, A produce headings A, B, A, with A repeated.
                                        if (!curTitle.Equals(lastTitle))
                                        {
                                            lastTitle = curTitle;

                                            Border Bd_Temp = new Border();
                                            // Fixed heading size in device-independent units; the
                                            // text is placed inside it by its padding.
                                            Bd_Temp.Width = 2534; Bd_Temp.Height = 100;
                                            Bd_Temp.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

                                            TextBlock Tx_Temp = new TextBlock();
                                            Tx_Temp.Text = curTitle;
                                            Tx_Temp.TextAlignment = System.Windows.TextAlignment.Left;
                                            Tx_Temp.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                                            Tx_Temp.Padding = new System.Windows.Thickness(68, 40, 0, 0);
                                            Tx_Temp.Style = this.TryFindResource("Style_LiveUpdate_Title_32") as Style;

                                            Bd_Temp.Child = Tx_Temp;
                                            Stack_ScanData_Content.Children.Add(Bd_Temp);
                                        }

                                        Chk_Temp = new CheckBox();
                                        // Tag holds TargetArrayIndex, which Btn_Install_Click
                                        // parses back and passes to AddData; DataContext gives the
                                        // row's style access to the entry.
                                        Chk_Temp.Tag = DataCenter._Live_Update.List_UpdateData[i].TargetArrayIndex;
                                        Chk_Temp.DataContext = DataCenter._Live_Update.List_UpdateData[i];
                                        // One exact DisplayStr match gets its own item style;
                                        // every other row uses the common style.
                                        if (DataCenter._Live_Update.List_UpdateData[i].DisplayStr == "Norton 360")
                                             Chk_Temp.Style = this.TryFindResource("Style_CheckBox_UpdateItem_Norton") as Style;
                                        else Chk_Temp.Style = this.TryFindResource("Style_CheckBox_UpdateItem") as Style;
                                        // Both handlers recompute the install button state,
                                        // keeping it in step with the ticked rows.
                                        Chk_Temp.Checked += new System.Windows.RoutedEventHandler(CheckBox_Buf_Checked);
                                        Chk_Temp.Unchecked += new System.Windows.RoutedEventHandler(CheckBox_Buf_Unchecked);

                                        List_CheckBox.Add(Chk_Temp);
                                        // Adds the checkbox just appended to List_CheckBox, so
                                        // list and panel keep the same order.
                                        Stack_ScanData_Content.Children.Add(List_CheckBox[List_CheckBox.Count-1]);
                                    }
                                }
                            }
                        #endregion

                        #region - Finished Scan showup Reminder -
                            // The reminder appears only when ScanPage is 1 and at least one
                            // suggested entry was found; ScanPage is reset to 0 first, so later
                            // rebuilds for the same scan do not show it again.
                            if (DataCenter.ScanPage == 1 && DataCenter.List_Suggested_Item != null)
                            {
                                DataCenter.ScanPage = 0;
                                // The Contains check keeps the shared reminder from being added to
                                // the pop grid twice.
                                if (!DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder))
                                {
                                    // The reminder is shared by several prompts, so every text,
                                    // style, margin and visibility it shows is set here instead of
                                    // relying on what an earlier prompt left; only the main border
                                    // is shown, and the other four panels and images are hidden.
                                    DataCenter._UC_Install_Reminder.Dispatcher.BeginInvoke(new System.Action(() =>
                                    {
                                        DataCenter._UC_Install_Reminder.Canvas_PopContent.Width = 1500;
                                        DataCenter._UC_Install_Reminder.br_PopContent.Width = 1500;

                                        DataCenter._UC_Install_Reminder.br_Install_Reminder_title_pop.Style = this.TryFindResource("br_Install_Reminder_title_pop") as Style;
                                        DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Style = this.TryFindResource("tb_Install_Reminder_title") as Style;
                                        DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Text = this.TryFindResource("T_Support_LiveUpdate") as string;
                                        DataCenter._UC_Install_Reminder.tb_Install_Reminder.Text = this.TryFindResource("T_Support_ReminderFW_Str") as string;
                                        DataCenter._UC_Install_Reminder.btn_Close.Content = this.TryFindResource("T_Support_No") as string;
                                        DataCenter._UC_Install_Reminder.btn_Install.Content = this.TryFindResource("T_Support_Yes") as string;
                                        DataCenter._UC_Install_Reminder.btn_Close.Visibility = System.Windows.Visibility.Visible;
                                        DataCenter._UC_Install_Reminder.btn_Close.Margin = new System.Windows.Thickness(429, 471, 0, 0);
                                        DataCenter._UC_Install_Reminder.btn_Install.Margin = new System.Windows.Thickness(789, 471, 0, 0);
                                        DataCenter._UC_Install_Reminder.br_Install_Reminder.Visibility = System.Windows.Visibility.Visible;
                                        DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = System.Windows.Visibility.Hidden;
                                        DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = System.Windows.Visibility.Hidden;
                                        DataCenter._UC_Install_Reminder.br_Install_Reminder_CMOS.Visibility = System.Windows.Visibility.Hidden;
                                        DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Visibility = System.Windows.Visibility.Hidden;
                                        DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = System.Windows.Visibility.Hidden;
                                        DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = System.Windows.Visibility.Hidden;
                                        DataCenter._UC_Install_Reminder.Image_CMOS.Visibility = System.Windows.Visibility.Hidden;
                                        DataCenter._UC_Install_Reminder.Image_PowerSupply.Visibility = System.Windows.Visibility.Hidden;
                                    }));
                                    // The mask covers the main view while the reminder sits in the
                                    // pop grid; Unloaded removes the reminder again.
                                    DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new System.Action(() => 
                                    {
                                        DataCenter._UC_Live_Update.Canvas_Mask.Visibility = System.Windows.Visibility.Visible;
                                        DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Install_Reminder);
                                        DataCenter._UC_Live_Update.grid_pop_window.Visibility = System.Windows.Visibility.Visible;
                                    }));
                                }
                            }
                        #endregion
                    }
                    else
                    {
                        // The no-update texts are only applied after a scan was started; before
                        // that the default texts stay.
                        if (DataCenter.IsScanned)
                        {
                            TxtBlock_LU_Title.Text = this.TryFindResource("T_Support_No_Update") as string;
                            TxtBlock_LU_Desc.Text = this.TryFindResource("T_Support_No_Update_Desc") as string;
                        }
                    }
                }
                else
                {
                    TxtBlock_LU_Title.Text = this.TryFindResource("T_Support_NoNetwork") as string;
                    TxtBlock_LU_Desc.Text = this.TryFindResource("T_Support_NoNetwork_Desc") as string;
                }

                // The last-scan label and LoadIn_Date are refreshed after every rebuild from the
                // same registry value that UserControl_Loaded reads.
                string tString = this.TryFindResource("T_Support_Last_Scan") as string + " : " + "";

                string LastScanDate = C_Registry.GetKeyValue("Component\\Support", "LastSacnDate");
                if (!string.IsNullOrEmpty(LastScanDate))
                {
                    TextBlock_ScanResult.Text = tString + LastScanDate;
                    LoadIn_Date = LastScanDate;
                }

                // Clears any override cursor so the normal pointer returns once the list is built.
                Mouse.OverrideCursor = null;
            }));
        }

        /// <summary>
        /// Each toggle rechecks every checkbox, so the button is enabled exactly while at least one
        /// row is ticked.
        /// </summary>
        private void CheckBox_Buf_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            Btn_Install.IsEnabled = List_CheckBox.FindIndex(x => x.IsChecked.Value == true) > -1;
        }

        /// <summary>
        /// Same recomputation as the Unchecked handler; GenerateUI attaches both to every row.
        /// </summary>
        private void CheckBox_Buf_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            Btn_Install.IsEnabled = List_CheckBox.FindIndex(x => x.IsChecked.Value == true) > -1;
        }

        /// <summary>
        /// Starts a scan: the tab and action buttons stay disabled until GenerateUI turns them back
        /// on, and IsScanned lets GenerateUI show the no-update texts when the scan lists nothing.
        /// </summary>
        private void Btn_Scan_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Grid_NoData.Visibility = System.Windows.Visibility.Hidden;

            rb_LiveUpdate.IsEnabled = false;
            rb_MicrosoftApp.IsEnabled = false;
            Btn_Advanced.IsEnabled = false; Btn_Scan.IsEnabled = false; Btn_Install.IsEnabled = false;
            DataCenter.IsScanned = true;

            DataCenter._Common.ParseData(1);
        }
        /// <summary>
        /// Opens the advanced update view, unless a VGA entry matches the tested hardware ID while
        /// its prompt is still pending; in that case the shared reminder is shown instead and the
        /// method returns early.
        /// </summary>
        private void Btn_Advanced_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            rb_LiveUpdate.IsEnabled = false;
            rb_MicrosoftApp.IsEnabled = false;
            Btn_Advanced.IsEnabled = false; Btn_Scan.IsEnabled = false; Btn_Install.IsEnabled = false;
            // The advanced view's own buttons are disabled and its pop mask hidden before it is
            // shown or refreshed.
            DataCenter._UC_Advanced_Live_Update.Dispatcher.BeginInvoke(new System.Action(()=> 
            {
                DataCenter._UC_Advanced_Live_Update.Button_Close.IsEnabled = false;
                DataCenter._UC_Advanced_Live_Update.Button_Scan.IsEnabled = false;
                DataCenter._UC_Advanced_Live_Update.Button_Install.IsEnabled = false;
                DataCenter._UC_Advanced_Live_Update.Canvas_Mask_Pop.Visibility = System.Windows.Visibility.Hidden;
            }));

            // Rows lose focusability so keyboard input does not reach them while the popup is
            // open.
            for (int i = 0; i < List_CheckBox.Count; i++) List_CheckBox[i].Focusable = false;

            // The suggested indices and the pending selection in _Live_Update are dropped before
            // the advanced view starts.
            if (DataCenter.List_Suggested_Item != null)
            {
                DataCenter.List_Suggested_Item.Clear();
                DataCenter.List_Suggested_Item = null;
            }
            DataCenter._Live_Update.ClearData();

            #region - NVIDIA VGA ? -
            // Checks every VGA entry; the first one whose HardwareID contains the tested vendor
            // string triggers the prompt, but only when NVIDIA_MessagePage is 0 and
            // NVIDIA_Message_Done is false. Setting the page to 1 blocks a second prompt until
            // Unloaded resets it.
            for (int i = 0; i < DataCenter.PlatformInfo.VGAInfo.Count; i++)
            {
                if (DataCenter.PlatformInfo.VGAInfo[i].HardwareID.Contains("VEN_10DE") && DataCenter.NVIDIA_MessagePage == 0 && DataCenter.NVIDIA_Message_Done == false)
                {
                    DataCenter.NVIDIA_MessagePage = 1;

                    DataCenter._UC_Install_Reminder.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        DataCenter._UC_Install_Reminder.Canvas_PopContent.Width = 1500;
                        DataCenter._UC_Install_Reminder.br_PopContent.Width = 1500;

                        DataCenter._UC_Install_Reminder.br_Install_Reminder_title_pop.Style = this.TryFindResource("br_Install_Reminder_title_pop") as Style;
                        DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Style = this.TryFindResource("tb_Install_Reminder_title") as Style;
                        DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Text = this.TryFindResource("T_Support_AdvancedUpdate") as string;
                        DataCenter._UC_Install_Reminder.tb_Install_Reminder.Text = this.TryFindResource("T_Support_ReminderNVIDIA_Str") as string;
                        DataCenter._UC_Install_Reminder.btn_Close.Content = this.TryFindResource("T_Support_No") as string;
                        DataCenter._UC_Install_Reminder.btn_Install.Content = this.TryFindResource("T_Support_Yes") as string;
                        DataCenter._UC_Install_Reminder.btn_Close.Visibility = System.Windows.Visibility.Visible;
                        DataCenter._UC_Install_Reminder.btn_Close.Margin = new System.Windows.Thickness(429, 471, 0, 0);
                        DataCenter._UC_Install_Reminder.btn_Install.Margin = new System.Windows.Thickness(789, 471, 0, 0);
                        DataCenter._UC_Install_Reminder.br_Install_Reminder.Visibility = System.Windows.Visibility.Visible;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = System.Windows.Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = System.Windows.Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_CMOS.Visibility = System.Windows.Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Visibility = System.Windows.Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = System.Windows.Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = System.Windows.Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.Image_CMOS.Visibility = System.Windows.Visibility.Hidden;
                        DataCenter._UC_Install_Reminder.Image_PowerSupply.Visibility = System.Windows.Visibility.Hidden;
                    }));

                    // Besides showing the reminder, this disables the main controls again on the
                    // dispatcher so they stay off while the prompt is open.
                    DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        DataCenter._UC_Live_Update.rb_LiveUpdate.IsEnabled = false;
                        DataCenter._UC_Live_Update.rb_MicrosoftApp.IsEnabled = false;
                        DataCenter._UC_Live_Update.Btn_Advanced.IsEnabled = false;
                        DataCenter._UC_Live_Update.Btn_Scan.IsEnabled = false;
                        DataCenter._UC_Live_Update.Btn_Install.IsEnabled = false;
                        DataCenter._UC_Live_Update.Canvas_Mask.Visibility = System.Windows.Visibility.Visible;
                        DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Install_Reminder);
                        DataCenter._UC_Live_Update.grid_pop_window.Visibility = System.Windows.Visibility.Visible;
                    }));
                    // Returning here skips Show_Advanced_Live_Update, so this path does not open
                    // the advanced view.
                    return;
                }
            }
            #endregion

            // Reached only when no VGA entry triggered the prompt.
            Show_Advanced_Live_Update();
        }

        /// <summary>
        /// If the advanced view is not yet in the pop grid, it replaces the pop grid's contents,
        /// adds scan-progress content on the first open (while the view's LoadIn_Date is blank) and
        /// hides the main window grid; if the view is already there, ParseData(2) is called
        /// instead.
        /// </summary>
        internal void Show_Advanced_Live_Update()
        {
            DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                if (!DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update))
                {
                    // This nested BeginInvoke is queued behind the current operation, so the mask
                    // height and visibility are applied after the children below have been added.
                    DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        DataCenter._UC_Advanced_Live_Update.Border_Mask_Pop.Height = 115;
                        DataCenter._UC_Advanced_Live_Update.Canvas_Mask_Pop.Visibility = System.Windows.Visibility.Hidden;
                    }));
                    // Clearing removes whatever was in the pop grid, such as the reminder, so the
                    // advanced view is its first child.
                    DataCenter._UC_Live_Update.grid_pop_window.Children.Clear();
                    DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Advanced_Live_Update);
                    if (string.IsNullOrWhiteSpace(DataCenter._UC_Advanced_Live_Update.LoadIn_Date))
                    {
                        // The progress content is created once and kept in
                        // DataCenter._UC_UpdateContent; later opens reuse the same instance.
                        if (DataCenter._UC_UpdateContent == null)
                        {
                            DataCenter._UC_UpdateContent = new UC_UpdateContent();
                            Grid.SetRow(DataCenter._UC_UpdateContent.Txt_ShowStr, 1);
                            DataCenter._UC_UpdateContent.SetTemplate(true, false);
                            // The status line shows the application-wide scan text followed by "
                            // ...".
                            DataCenter._UC_UpdateContent.Update("", "", Application.Current.TryFindResource("T_Support_Scan") as string + " ...");
                        }

                        DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_UpdateContent);
                    }
                    DataCenter._UC_Live_Update.grid_pop_window.Visibility = System.Windows.Visibility.Visible;
                    DataCenter._UC_Live_Update.grid_main_window.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    DataCenter._Common.ParseData(2);
                }
            }));
        }

        /// <summary>
        /// Collects the ticked rows into _Live_Update after clearing its previous selection, then
        /// shows the shared reminder with Cancel and Install labels so the user confirms the
        /// installation.
        /// </summary>
        private void Btn_Install_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            rb_LiveUpdate.IsEnabled = false;
            rb_MicrosoftApp.IsEnabled = false;
            Btn_Advanced.IsEnabled = false; Btn_Scan.IsEnabled = false; Btn_Install.IsEnabled = false;
            for (int i = 0; i < List_CheckBox.Count; i++) List_CheckBox[i].Focusable = false;

            if (DataCenter.List_Suggested_Item != null)
            {
                DataCenter.List_Suggested_Item.Clear();
                DataCenter.List_Suggested_Item = null;
            }
            DataCenter._Live_Update.ClearData();
            // Rows whose Tag does not parse as an integer are skipped; for two ticked rows tagged
            // 3 and 7, AddData receives 3 and then 7, in list order.
            var CheckList = List_CheckBox.FindAll(x => x.IsChecked.Value == true);
            for (int i = 0; i < CheckList.Count; i++)
            {
                int Index = 0;
                if (int.TryParse(CheckList[i].Tag.ToString(), out Index))
                    DataCenter._Live_Update.AddData(Index);
                else continue;
            }
            
            // Same reminder layout as the other prompts, here with the installation texts and
            // Cancel/Install labels.
            DataCenter._UC_Install_Reminder.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                DataCenter._UC_Install_Reminder.Canvas_PopContent.Width = 1500;
                DataCenter._UC_Install_Reminder.br_PopContent.Width = 1500;

                DataCenter._UC_Install_Reminder.br_Install_Reminder_title_pop.Style = this.TryFindResource("br_Install_Reminder_title_pop") as Style;
                DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Style = this.TryFindResource("tb_Install_Reminder_title") as Style;
                DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Text = this.TryFindResource("T_Support_Installation_Reminder") as string;
                DataCenter._UC_Install_Reminder.tb_Install_Reminder.Text = this.TryFindResource("T_Support_Reminder_Str") as string;
                DataCenter._UC_Install_Reminder.br_Install_Reminder.Visibility = System.Windows.Visibility.Visible;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = System.Windows.Visibility.Hidden;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = System.Windows.Visibility.Hidden;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_CMOS.Visibility = System.Windows.Visibility.Hidden;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Visibility = System.Windows.Visibility.Hidden;
                DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = System.Windows.Visibility.Hidden;
                DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = System.Windows.Visibility.Hidden;
                DataCenter._UC_Install_Reminder.Image_CMOS.Visibility = System.Windows.Visibility.Hidden;
                DataCenter._UC_Install_Reminder.Image_PowerSupply.Visibility = System.Windows.Visibility.Hidden;
                DataCenter._UC_Install_Reminder.btn_Close.Content = this.TryFindResource("T_Support_Cancel") as string;
                DataCenter._UC_Install_Reminder.btn_Install.Content = this.TryFindResource("T_Support_Install") as string;
                DataCenter._UC_Install_Reminder.btn_Close.Visibility = System.Windows.Visibility.Visible;
                DataCenter._UC_Install_Reminder.btn_Close.Margin = new System.Windows.Thickness(429, 471, 0, 0);
                DataCenter._UC_Install_Reminder.btn_Install.Margin = new System.Windows.Thickness(789, 471, 0, 0);
            }));

            // Queued after the reminder setup above; the mask covers the main view while the
            // reminder is in the pop grid.
            DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                DataCenter._UC_Live_Update.Canvas_Mask.Visibility = System.Windows.Visibility.Visible;
                DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Install_Reminder);
                DataCenter._UC_Live_Update.grid_pop_window.Visibility = System.Windows.Visibility.Visible;
            }));
        }

        /// <summary>
        /// Lets the user drag the window by this area; it moves the single window that is currently
        /// active.
        /// </summary>
        private void ThumbTop_Move(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var win = System.Windows.Application.Current.Windows.OfType<System.Windows.Window>().SingleOrDefault(x => x.IsActive);
            win.DragMove();
        }

        /// <summary>
        /// Shows the Live Update tab: the column headers and the install button appear only when
        /// some entry has Level 0, while Advanced, Scan, the base line and the last-scan label are
        /// always shown.
        /// </summary>
        private void Rb_LiveUpdate_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            bool isNoUpdate = DataCenter._Live_Update.List_UpdateData.FindIndex(x => x.Level == 0) > -1;
            TxtBlock_LU_Item.Visibility = isNoUpdate ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            TxtBlock_LU_CurrVer.Visibility = isNoUpdate ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            TxtBlock_LU_OnlineVer.Visibility = isNoUpdate ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            TxtBlock_LU_Size.Visibility = isNoUpdate ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            Btn_Install.Visibility = isNoUpdate ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            Btn_Advanced.Visibility = System.Windows.Visibility.Visible;
            Btn_Scan.Visibility = System.Windows.Visibility.Visible;
            Line_base.Visibility = System.Windows.Visibility.Visible;
            TextBlock_ScanResult.Visibility = System.Windows.Visibility.Visible;
            sv_MicrosoftAPP.Visibility = System.Windows.Visibility.Hidden;
            sv_LiveUpdate.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Shows the store tab and hides every Live Update control; Hidden keeps their layout
        /// space, so switching tabs does not shift the shared layout.
        /// </summary>
        private void Rb_MicrosoftApp_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            bool isNoUpdate = DataCenter._Live_Update.List_UpdateData.FindIndex(x => x.Level == 0) > -1;

            Btn_Install.Visibility = System.Windows.Visibility.Hidden;
            Btn_Advanced.Visibility = System.Windows.Visibility.Hidden;
            Btn_Scan.Visibility = System.Windows.Visibility.Hidden;
            Line_base.Visibility = System.Windows.Visibility.Hidden;

            TxtBlock_LU_Item.Visibility = System.Windows.Visibility.Hidden;
            TxtBlock_LU_CurrVer.Visibility = System.Windows.Visibility.Hidden;
            TxtBlock_LU_OnlineVer.Visibility = System.Windows.Visibility.Hidden;
            TxtBlock_LU_Size.Visibility = System.Windows.Visibility.Hidden;
            TextBlock_ScanResult.Visibility = System.Windows.Visibility.Hidden;

            sv_MicrosoftAPP.Visibility = System.Windows.Visibility.Visible;
            sv_LiveUpdate.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Opens the store entry's Url with the Windows launcher; the sender's Tag is read as an
        /// index into DataCenter.List_StoreData.
        /// </summary>
        private async void Btn_Store_Link_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Convert.ToInt32 of a null Tag yields 0, so a button without a Tag maps to the first
            // entry.
            int Index = Convert.ToInt32((sender as Button).Tag);
            if (DataCenter.List_StoreData != null && Index > -1)
            {
                await Windows.System.Launcher.LaunchUriAsync(new System.Uri(DataCenter.List_StoreData[Index].Url));
            }
        }

        /// <summary>
        /// Opens the agreement address from the localized resource; if the resource is missing or
        /// not a valid URI, building the Uri throws and the fixed address in the catch block is
        /// used.
        /// </summary>
        private void Tb_Desc_HyperLink_EULA_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                Windows.System.Launcher.LaunchUriAsync(new System.Uri(this.TryFindResource("T_Support_Desc_Norton_360_URL_EULA") as string));
            }
            catch (System.Exception)
            {
                Windows.System.Launcher.LaunchUriAsync(new System.Uri("https://www.nortonlifelock.com/us/en/legal/license-services-agreement/"));
            }
        }

        /// <summary>
        /// Same pattern as the agreement link, using the privacy resource and its own fixed
        /// fallback address.
        /// </summary>
        private void Tb_Desc_HyperLink_Privacy_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                Windows.System.Launcher.LaunchUriAsync(new System.Uri(this.TryFindResource("T_Support_Desc_Norton_360_URL_Privacy") as string));
            }
            catch (System.Exception)
            {
                Windows.System.Launcher.LaunchUriAsync(new System.Uri("https://www.nortonlifelock.com/us/en/privacy/privacy-notices/"));
            }
        }
    }
}
