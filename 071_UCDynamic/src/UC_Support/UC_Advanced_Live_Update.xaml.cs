using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;
using System.Windows.Media;
using System.Windows.Input;

namespace UC_Support
{
    public partial class UC_Advanced_Live_Update : UserControl
    {
        /// <summary>
        /// Holds the entry check boxes in the order they were added to Stack_ScanData_Content. The
        /// handlers scan this list, not the panel, to decide whether Install is enabled. Headers
        /// are not in it, so positions here do not match panel child positions.
        /// </summary>
        internal List<CheckBox> List_CheckBox = new List<CheckBox>();

        /// <summary>
        /// Holds the last scan date that GenerateUI read from the registry. UserControl_Loaded
        /// compares it with today's date to decide between redrawing the cached results and
        /// scanning again. An empty value always leads to a new scan.
        /// </summary>
        internal string LoadIn_Date = "";
        public UC_Advanced_Live_Update()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Picks between reusing existing scan results and starting a fresh scan each time the
        /// control enters the visual tree. The comparison uses DateTime.Now formatted as
        /// "yyyy/MM/dd", and in .NET custom formats "/" is replaced by the current culture's date
        /// separator. A registry value written with a different separator or field order therefore
        /// never matches, and the page rescans.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Print("Load Advanced UI.");
            //2023-11-23
            //Modify for Scan_Reset
            //Add LoadIn_Date for donot scanning again and load the data on during scanning.
            if (!string.IsNullOrWhiteSpace(LoadIn_Date) && DateTime.Now.ToString("yyyy/MM/dd").Equals(LoadIn_Date) && !DataCenter.CMD_Advanced_Scanning)
            {
                // Reached only when the cached date is today and DataCenter.CMD_Advanced_Scanning
                // is false, so the list is redrawn from the data already held in
                // DataCenter._Live_Update.
                GenerateUI();
            }
            else
            {
                // An entry with Level 1 counts as scan data. The column headers are shown only
                // when at least one such entry already exists, even before the new scan completes.
                bool isScanData = DataCenter._Live_Update.List_UpdateData.FindIndex(x => x.Level == 1) > -1;
                TxtBlock_LU_Advanced_Item.Visibility = isScanData ? Visibility.Visible : Visibility.Collapsed;
                TxtBlock_LU_Advanced_CurrVer.Visibility = isScanData ? Visibility.Visible : Visibility.Collapsed;
                TxtBlock_LU_Advanced_OnlineVer.Visibility = isScanData ? Visibility.Visible : Visibility.Collapsed;
                TxtBlock_LU_Advanced_Size.Visibility = isScanData ? Visibility.Visible : Visibility.Collapsed;
                Stack_ScanData_Content.Children.Clear(); //Run Stack not in Dispatcher.
                List_CheckBox.Clear();
                // Shows the results grid and hides the no-data grid while the scan runs.
                // GenerateUI later sets both grids from the actual results.
                Grid_ScanData.Visibility = Visibility.Visible;
                Grid_NoData.Visibility = Visibility.Hidden;
                // Starts the scan through the shared parser with argument 2. The check boxes were
                // cleared just above, so no stale boxes remain while new data is parsed.
                DataCenter._Common.ParseData(2);
            }
        }

        /// <summary>
        /// Queues removal of every row and check box on the panel's dispatcher. It can be called
        /// from any thread, but the clearing happens later, not before this method returns.
        /// </summary>
        internal void ClearUI()
        {
            Stack_ScanData_Content.Dispatcher.BeginInvoke(new Action(() =>
            {
                Stack_ScanData_Content.Children.Clear();
                List_CheckBox.Clear();
            }));
        }

        /// <summary>
        /// Rebuilds the whole results view from DataCenter._Live_Update.List_UpdateData. The
        /// pending-scan flag is cleared synchronously. Everything else, including reading the
        /// registry and updating LoadIn_Date, is queued on the dispatcher, so callers see the flag
        /// change before the UI changes.
        /// </summary>
        internal void GenerateUI()
        {
            DataCenter.CMD_Advanced_Scanning = false;
            //2023-11-23 End
            Stack_ScanData_Content.Dispatcher.BeginInvoke(new Action(() =>
            {
                Stack_ScanData_Content.Children.Clear();
                List_CheckBox.Clear();
                // Recomputed inside the queued action, so it reflects the data at the time the
                // dispatcher runs, not the time GenerateUI was called.
                bool isScanData = DataCenter._Live_Update.List_UpdateData.FindIndex(x => x.Level == 1) > -1;
                TxtBlock_LU_Advanced_Item.Visibility = isScanData ? Visibility.Visible : Visibility.Collapsed;
                TxtBlock_LU_Advanced_CurrVer.Visibility = isScanData ? Visibility.Visible : Visibility.Collapsed;
                TxtBlock_LU_Advanced_OnlineVer.Visibility = isScanData ? Visibility.Visible : Visibility.Collapsed;
                TxtBlock_LU_Advanced_Size.Visibility = isScanData ? Visibility.Visible : Visibility.Collapsed;
                Grid_ScanData.Visibility = isScanData ? Visibility.Visible : Visibility.Collapsed;
                Grid_NoData.Visibility = isScanData ? Visibility.Collapsed : Visibility.Visible;
                // With results, the Scan button shares the row with Install. Without results,
                // Install is collapsed and Scan moves to column 4.
                Grid.SetColumn(Button_Scan, isScanData ? 0x2 : 0x4);
                // List_CheckBox was cleared a few lines earlier, so this evaluates to false and
                // Install stays disabled until the user checks a box.
                Button_Install.IsEnabled = List_CheckBox.FindIndex(x => x.IsChecked == true) > -1;
                Button_Install.Visibility = isScanData ? Visibility.Visible : Visibility.Collapsed;

                Button_Scan.IsEnabled = true;
                Button_Close.IsEnabled = true;
                Button_Close.Visibility = Visibility.Visible;
                Line_base.Visibility = Visibility.Visible;

                // Sets the mask to its short height. The pop-up paths elsewhere set 1650 to cover
                // the whole page.
                Border_Mask_Pop.Height = 115;
                Canvas_Mask_Pop.Visibility = Visibility.Visible;

                // Without a network connection, no entries are built at all, and only the
                // no-network title and description are set below.
                if (DataCenter.IsNetworkConnected)
                {
                    if (isScanData)
                    {
                        //display title
                        string currType = "";
                        string compareType = "";
                        CheckBox checkbox = null;

                        // Drops any suggested indices from a previous build. The loop below
                        // creates the list again only if a matching entry is found, so it stays
                        // null when there is none.
                        if (DataCenter.List_Suggested_Item != null)
                        {
                            DataCenter.List_Suggested_Item.Clear();
                            DataCenter.List_Suggested_Item = null;
                        }

                        // Walks every entry by index. The index a becomes the check box Tag, which
                        // Btn_Install_Click and CheckBox_Buf_Checked later pass on as the entry's
                        // position in List_UpdateData.
                        for (int a = 0; a < DataCenter._Live_Update.List_UpdateData.Count; a++)
                        {
                            #region Dectect LED/MCU FW Update
                            // This check runs for every entry, before the Level filter. An LED or
                            // MCU firmware entry whose Info_Content contains "suggest" is recorded
                            // even if no check box is built for it.
                            if ((DataCenter._Live_Update.List_UpdateData[a].DisplayStr.Contains("LED FW Update") && DataCenter._Live_Update.List_UpdateData[a].Info_Content.Contains("suggest"))
                                || (DataCenter._Live_Update.List_UpdateData[a].DisplayStr.Contains("MCU FW Update") && DataCenter._Live_Update.List_UpdateData[a].Info_Content.Contains("suggest")))
                            {
                                if (DataCenter.List_Suggested_Item == null)
                                    DataCenter.List_Suggested_Item = new List<int>();

                                DataCenter.List_Suggested_Item.Add(a);
                            }
                            #endregion Dectect LED/MCU FW Update

                            // A check box is built only for an entry that has Level 1, an iType
                            // other than 99 and a non-empty OnlineVer. All other entries produce
                            // no row.
                            if (DataCenter._Live_Update.List_UpdateData[a].Level == 1)
                            {
                                if (DataCenter._Live_Update.List_UpdateData[a].iType != 99)
                                {
                                    if (!string.IsNullOrEmpty(DataCenter._Live_Update.List_UpdateData[a].OnlineVer))
                                    {
                                        //2023-11-08
                                        //Only FW update, not BIOS
                                        //Change FW MCU to Device FW
                                        if (DataCenter._Live_Update.List_UpdateData[a].DisplayStr.Contains("MCU FW Update"))
                                            currType = TryFindResource("T_Support_FW_MCU") as string;
                                        else
                                            currType = TryFindResource("T_Support_" + DataCenter._Live_Update.List_UpdateData[a].TypeName.Replace(" ", "_")) as string;
                                        //2023-12-23 Modify END.

                                        if (string.IsNullOrWhiteSpace(currType))
                                            currType = DataCenter._Live_Update.List_UpdateData[a].TypeName;

                                        // A header row is added only when the type label differs
                                        // from the previous shown entry's label, so grouping
                                        // depends on list order. Labels A, A, B, A produce headers
                                        // A, B, A, and A appears twice.
                                        if (!currType.Equals(compareType))
                                        {
                                            compareType = currType;
                                            Border border_item = new Border();
                                            border_item.Width = 2534;
                                            border_item.Height = 100;
                                            border_item.HorizontalAlignment = HorizontalAlignment.Left;

                                            TextBlock itemTtle = new TextBlock();
                                            itemTtle.Text = currType;
                                            itemTtle.TextAlignment = TextAlignment.Left;
                                            itemTtle.VerticalAlignment = VerticalAlignment.Top;
                                            itemTtle.HorizontalAlignment = HorizontalAlignment.Left;
                                            itemTtle.Padding = new Thickness(68, 40, 0, 0);
                                            // The style is applied only when the resource can be
                                            // found at this moment. Otherwise the TextBlock keeps
                                            // its default style and nothing throws.
                                            if (TryFindResource("Style_Advanced_Title_32") != null)
                                                itemTtle.SetResourceReference(TextBlock.StyleProperty, "Style_Advanced_Title_32");

                                            border_item.Child = itemTtle;

                                            Stack_ScanData_Content.Children.Add(border_item);
                                        }

                                        checkbox = new CheckBox();
                                        // Stores the boxed int index. Btn_Install_Click reads it
                                        // back through ToString and int.TryParse, and
                                        // CheckBox_Buf_Checked casts it back to int.
                                        checkbox.Tag = a;
                                        // The handlers cast DataContext back to BS_UpdateData to
                                        // read DisplayStr, so each box must keep its entry here.
                                        checkbox.DataContext = DataCenter._Live_Update.List_UpdateData[a];
                                        if (TryFindResource("Style_CheckBox_UpdateItem_AdvancedPage") != null)
                                            checkbox.SetResourceReference(CheckBox.StyleProperty, "Style_CheckBox_UpdateItem_AdvancedPage");

                                        // Checked and Unchecked are wired before the box is added,
                                        // so setting IsChecked from code later also runs these
                                        // handlers.
                                        checkbox.Checked += CheckBox_Buf_Checked;
                                        checkbox.Unchecked += CheckBox_Buf_Unchecked;

                                        //2023-10-26.
                                        //Update the CheckBox content for the screen reader (Narrator).
                                        string automationStr = "";
                                        // Builds the accessible name from iType. Each listed code
                                        // has its own resource label and uses DisplayStr when that
                                        // is not empty. The BIOS codes join the label and
                                        // DisplayStr with a space, while the other listed codes
                                        // use DisplayStr alone. Any unlisted code falls back to
                                        // the general advanced-update label.
                                        switch (DataCenter._Live_Update.List_UpdateData[a].iType)
                                        {
                                            case 31:
                                                if (string.IsNullOrEmpty(DataCenter._Live_Update.List_UpdateData[a].DisplayStr))
                                                    automationStr = TryFindResource("T_Support_BIOS_MB") as string;
                                                else
                                                    automationStr = $"{TryFindResource("T_Support_BIOS_MB") as string} {DataCenter._Live_Update.List_UpdateData[a].DisplayStr}";
                                                break;
                                            case 32:
                                                if (string.IsNullOrEmpty(DataCenter._Live_Update.List_UpdateData[a].DisplayStr))
                                                    automationStr = TryFindResource("T_Support_BIOS_VGA") as string;
                                                else
                                                    automationStr = $"{TryFindResource("T_Support_BIOS_VGA") as string} {DataCenter._Live_Update.List_UpdateData[a].DisplayStr}";
                                                break;
                                            case 51:
                                            case 53:
                                            case 101:
                                                if (string.IsNullOrEmpty(DataCenter._Live_Update.List_UpdateData[a].DisplayStr))
                                                    automationStr = TryFindResource("T_Support_FW_LED") as string;
                                                else
                                                    automationStr = DataCenter._Live_Update.List_UpdateData[a].DisplayStr;
                                                break;
                                            case 52:
                                                if (string.IsNullOrEmpty(DataCenter._Live_Update.List_UpdateData[a].DisplayStr))
                                                    automationStr = TryFindResource("T_Support_FW_Device") as string;
                                                else
                                                    automationStr = DataCenter._Live_Update.List_UpdateData[a].DisplayStr;
                                                break;
                                            //2024-11-11
                                            //add eSIO FW item
                                            case 54:
                                                if (string.IsNullOrEmpty(DataCenter._Live_Update.List_UpdateData[a].DisplayStr))
                                                    automationStr = TryFindResource("T_Support_FW_eSIO") as string;
                                                else
                                                    automationStr = DataCenter._Live_Update.List_UpdateData[a].DisplayStr;
                                                break;
                                            default:
                                                automationStr = TryFindResource("T_Support_AdvancedUpdate") as string;
                                                break;
                                        }
                                        // Spells out the abbreviation for the screen reader. For
                                        // example, "LED FW Update" becomes "LED Firmware Update".
                                        // Only " FW" preceded by a space is replaced.
                                        automationStr = automationStr.Replace(" FW", " Firmware");
                                        checkbox.SetValue(AutomationProperties.NameProperty, automationStr);
                                        List_CheckBox.Add(checkbox);
                                        // Adds the box that was just appended to List_CheckBox,
                                        // keeping the panel and the list in the same order.
                                        Stack_ScanData_Content.Children.Add(List_CheckBox[List_CheckBox.Count - 1]);
                                    }
                                }
                            }
                        }
                        

                        // Opens the suggestion reminder automatically only when
                        // DataCenter.ScanPage is 0x2 and the build above found a suggested entry.
                        // ScanPage is reset to 0 immediately, so a later rebuild with the same
                        // data does not reopen it.
                        if (DataCenter.ScanPage == 0x2 && DataCenter.List_Suggested_Item != null) //LED FW or MCU FW item.
                        {
                            DataCenter.ScanPage = 0x0;

                            // Queued rather than run inline, so the reminder is attached after the
                            // current layout work. The queued action reaches the controls through
                            // DataCenter._UC_Advanced_Live_Update rather than this.
                            DataCenter._UC_Advanced_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // The main page may still host the shared reminder, and a WPF
                                // element can have only one visual parent.
                                if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder))
                                    return;
                                DataCenter._UC_Advanced_Live_Update.Button_Close.IsEnabled = false;
                                DataCenter._UC_Advanced_Live_Update.Button_Scan.IsEnabled = false;
                                // Install keeps its checked-state rule, but Close and Scan are
                                // disabled while the reminder covers the page.
                                DataCenter._UC_Advanced_Live_Update.Button_Install.IsEnabled = DataCenter._UC_Advanced_Live_Update.List_CheckBox.FindIndex(x => x.IsChecked == true) > -1;
                                DataCenter._UC_Advanced_Live_Update.Border_Mask_Pop.Height = 1650;
                                DataCenter._UC_Advanced_Live_Update.Canvas_Mask_Pop.Visibility = Visibility.Visible;

                                DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Install_Reminder);
                                DataCenter._UC_Advanced_Live_Update.grid_pop_window.Visibility = Visibility.Visible;
                                // Disables the results list so it cannot be scrolled or clicked
                                // behind the pop-up.
                                DataCenter._UC_Advanced_Live_Update.scrollviewer.IsEnabled = false;
                            }));

                            // This check runs synchronously, before the queued attach above. The
                            // reminder's text and layout are reset only when the main page does
                            // not host the reminder, which matches the case where the queued
                            // action attaches it here.
                            if (!DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder))
                            {
                                DataCenter._UC_Install_Reminder.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // The reminder is shared, so every field that another path may
                                    // have changed is set again. This includes widths, styles, the
                                    // title, every section and image visibility, and both button
                                    // captions.
                                    DataCenter._UC_Install_Reminder.Canvas_PopContent.Width = 1500;
                                    DataCenter._UC_Install_Reminder.br_PopContent.Width = 1500;
                                    if (TryFindResource("br_Install_Reminder_title_pop") != null)
                                        DataCenter._UC_Install_Reminder.br_Install_Reminder_title_pop.SetResourceReference(Border.StyleProperty, "br_Install_Reminder_title_pop");
                                    if (TryFindResource("tb_Install_Reminder_title") != null)
                                        DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.SetResourceReference(TextBlock.StyleProperty, "tb_Install_Reminder_title");

                                    DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Text = TryFindResource("T_Support_AdvancedUpdate") as string;
                                    DataCenter._UC_Install_Reminder.tb_Install_Reminder.Text = TryFindResource("T_Support_ReminderFW_Str") as string;
                                    DataCenter._UC_Install_Reminder.br_Install_Reminder.Visibility = Visibility.Visible;
                                    DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.br_Install_Reminder_CMOS.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.br_Install_Reminder_RemoveUSB_PD.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.br_Install_Reminder_RemoveUSB_4_PD.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.br_Install_Reminder_ForceRestart.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.Image_CMOS.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.Image_PowerSupply.Visibility = Visibility.Collapsed;
                                    // In this prompt, the close button reads No and the install
                                    // button reads Yes.
                                    DataCenter._UC_Install_Reminder.btn_Close.Content = TryFindResource("T_Support_No") as string;
                                    DataCenter._UC_Install_Reminder.btn_Install.Content = TryFindResource("T_Support_Yes") as string;
                                }));
                            }
                        }
                    }
                    else
                    {
                        //2024-05-08
                        if (TryFindResource("Style_Support_ScanResult_Title") != null)
                            TxtBlock_LU_Title.SetResourceReference(TextBlock.StyleProperty, "Style_Support_ScanResult_Title");
                        // Reached when the network is up but no Level 1 entry exists, which is the
                        // no-update case.
                        TxtBlock_LU_Title.Text = TryFindResource("T_Support_No_Update") as string;
                        TxtBlock_LU_Desc.Text = TryFindResource("T_Support_No_Update_Desc") as string;
                    }
                }
                else
                {
                    //2024-09-25
                    //Modify for SC-J-4-8
                    if (TryFindResource("Style_Support_ItemsField") != null)
                        TxtBlock_LU_Title.SetResourceReference(TextBlock.StyleProperty, "Style_Support_ItemsField");

                    // The title style is swapped before the no-network text is set, so the message
                    // uses the items-field look rather than the scan-result title style.
                    TxtBlock_LU_Title.Text = TryFindResource("T_Support_NoNetwork") as string;
                    TxtBlock_LU_Desc.Text = TryFindResource("T_Support_NoNetwork_Desc") as string;
                }

                #region 20220415 Add LastScanDate
                // Reads the stored last scan date. When the result is null or empty,
                // TextBlock_ScanResult and LoadIn_Date keep their previous values.
                string date = C_Registry.GetKeyValue("Component\\Support", "LastScanDate");
                if (!string.IsNullOrEmpty(date))
                {
                    TextBlock_ScanResult.Text = $"{TryFindResource("T_Support_Last_Scan") as string} : {date}";
                    // Saving this date lets the next Loaded event redraw the results instead of
                    // scanning again, provided the stored text matches today's formatted date.
                    LoadIn_Date = date;
                }
                #endregion 20220415 Add LastScanDate

                // Clearing the override lets element cursors apply again once the results are
                // drawn.
                Mouse.OverrideCursor = null;
            }));
        }

        /// <summary>
        /// Unchecking never opens a pop-up. It only recomputes whether any box remains checked,
        /// which decides whether Install is enabled.
        /// </summary>
        private void CheckBox_Buf_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_Install.IsEnabled = List_CheckBox.FindIndex(x => x.IsChecked == true) > -1;
        }

        /// <summary>
        /// Checking a box whose display text names one of the listed firmware updates makes that
        /// update exclusive and opens the install reminder for it. Checking any other box releases
        /// every exclusive firmware box.
        /// </summary>
        private void CheckBox_Buf_Checked(object sender, RoutedEventArgs e)
        {
            if (((BS_UpdateData)((CheckBox)sender).DataContext).DisplayStr.Contains("LED FW Update")
                || ((BS_UpdateData)((CheckBox)sender).DataContext).DisplayStr.Contains("MCU FW Update")
                || ((BS_UpdateData)((CheckBox)sender).DataContext).DisplayStr.Contains("eSIO FW Update")
                || ((BS_UpdateData)((CheckBox)sender).DataContext).DisplayStr.Contains("eSIO Firmware Update") //2024-11-15
                || ((BS_UpdateData)((CheckBox)sender).DataContext).DisplayStr.Contains("PD FW Update") //2024-5-8
                || ((BS_UpdateData)((CheckBox)sender).DataContext).DisplayStr.Contains("USB 4 PD FW Update")) //2024-5-8
            {
                // Locks the page behind a full-height mask while the reminder is open, and
                // disables all three page buttons.
                Grid_NoData.Visibility = Visibility.Hidden;
                Button_Close.IsEnabled = false;
                Button_Scan.IsEnabled = false;
                Button_Install.IsEnabled = false;
                Border_Mask_Pop.Height = 1650;
                Canvas_Mask_Pop.Visibility = Visibility.Visible;

                // Leaves exactly one index in the list, the sender's Tag, which is its position in
                // List_UpdateData.
                if (DataCenter.List_Suggested_Item == null)
                    DataCenter.List_Suggested_Item = new List<int>();
                else
                    DataCenter.List_Suggested_Item.Clear();

                DataCenter.List_Suggested_Item.Add((int)((CheckBox)sender).Tag);
                DataCenter._Live_Update.ClearData();

                for (int a = 0; a < List_CheckBox.Count; a++)
                {
                    // Checks every box whose DisplayStr equals the sender's and unchecks all
                    // others. Each actual change raises that box's Checked or Unchecked handler
                    // during the loop. Making every box unfocusable keeps keyboard focus away from
                    // the list behind the pop-up.
                    List_CheckBox[a].IsChecked = ((BS_UpdateData)List_CheckBox[a].DataContext).DisplayStr.Equals(((BS_UpdateData)((CheckBox)sender).DataContext).DisplayStr) ? true : false;
                    List_CheckBox[a].Focusable = false;
                }


                // Configures the shared reminder on its own dispatcher. Every section and image is
                // collapsed first, and then only the ones for the chosen item are shown.
                DataCenter._UC_Install_Reminder.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DataCenter._UC_Install_Reminder.Canvas_PopContent.Width = 1200;
                    DataCenter._UC_Install_Reminder.br_PopContent.Width = 1200;
                    if (TryFindResource("br_Install_Reminder_title_pop_LED") != null)
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_title_pop.SetResourceReference(Border.StyleProperty, "br_Install_Reminder_title_pop_LED");
                    if (TryFindResource("tb_Install_Reminder_title_LED") != null)
                        DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.SetResourceReference(TextBlock.StyleProperty, "tb_Install_Reminder_title_LED");

                    DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Text = TryFindResource("T_Support_Installation_Reminder") as string;

                    DataCenter._UC_Install_Reminder.br_Install_Reminder.Visibility = Visibility.Collapsed;
                    DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = Visibility.Collapsed;
                    DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = Visibility.Collapsed;
                    DataCenter._UC_Install_Reminder.br_Install_Reminder_CMOS.Visibility = Visibility.Collapsed;
                    DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Visibility = Visibility.Collapsed;
                    DataCenter._UC_Install_Reminder.br_Install_Reminder_RemoveUSB_PD.Visibility = Visibility.Collapsed; //2024-5-8
                    DataCenter._UC_Install_Reminder.br_Install_Reminder_RemoveUSB_4_PD.Visibility = Visibility.Collapsed; //2024-5-8
                    DataCenter._UC_Install_Reminder.br_Install_Reminder_ForceRestart.Visibility = Visibility.Collapsed; //2024-11-15
                    
                    DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = Visibility.Collapsed;
                    DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = Visibility.Collapsed;
                    DataCenter._UC_Install_Reminder.Image_CMOS.Visibility = Visibility.Collapsed;
                    DataCenter._UC_Install_Reminder.Image_PowerSupply.Visibility = Visibility.Collapsed;

                    // The branch order matters because these are substring tests. "USB 4 PD FW
                    // Update" also contains "PD FW Update", so the USB 4 branch must be tested
                    // before the PD branch or it would never be reached.
                    if (((BS_UpdateData)((CheckBox)sender).DataContext).DisplayStr.Contains("LED FW Update")
                        || ((BS_UpdateData)((CheckBox)sender).DataContext).DisplayStr.Contains("MCU FW Update"))
                    {
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = Visibility.Visible;
                        // For LED or MCU items, the third-party note sits at the left beside the
                        // JARGB note. The eSIO branch moves the same note to the right because
                        // JARGB is hidden there.
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Margin = new Thickness(80, 150, 0, 0);
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = Visibility.Visible;
                        DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = Visibility.Visible;
                        DataCenter._UC_Install_Reminder.Image_3rdParty.Margin = new Thickness(120, 251, 0, 0);
                        DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = Visibility.Visible;
                    }
                    else if (((BS_UpdateData)((CheckBox)sender).DataContext).DisplayStr.Contains("eSIO FW Update"))
                    {
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = Visibility.Collapsed;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Margin = new Thickness(360, 150, 0, 0);
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = Visibility.Visible;
                        DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = Visibility.Collapsed;
                        DataCenter._UC_Install_Reminder.Image_3rdParty.Margin = new Thickness(400, 251, 0, 0);
                        DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = Visibility.Visible;
                    }
                    else if (((BS_UpdateData)((CheckBox)sender).DataContext).DisplayStr.Contains("eSIO Firmware Update"))
                    {
                        // Only the forced-restart note is added here. "eSIO Firmware Update" does
                        // not contain "eSIO FW Update", so this text reaches this branch rather
                        // than the one above.
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_ForceRestart.Visibility = Visibility.Visible;
                    }
                    else if (((BS_UpdateData)((CheckBox)sender).DataContext).DisplayStr.Contains("USB 4 PD FW Update")) //2024-5-8
                    {
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_RemoveUSB_4_PD.Visibility = Visibility.Visible;
                    }
                    else if (((BS_UpdateData)((CheckBox)sender).DataContext).DisplayStr.Contains("PD FW Update")) //2024-5-8
                    {
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_RemoveUSB_PD.Visibility = Visibility.Visible;
                    }

                    DataCenter._UC_Install_Reminder.br_Install_Reminder_CMOS.Visibility = Visibility.Collapsed;
                    DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Visibility = Visibility.Collapsed;
                    DataCenter._UC_Install_Reminder.Image_CMOS.Visibility = Visibility.Collapsed;
                    DataCenter._UC_Install_Reminder.Image_PowerSupply.Visibility = Visibility.Collapsed;
                    // Buttons are set to Cancel and Install with width 280. Btn_Install_Click uses
                    // width 400, so each path must set the width itself.
                    DataCenter._UC_Install_Reminder.btn_Close.Content = TryFindResource("T_Support_Cancel") as string;
                    DataCenter._UC_Install_Reminder.btn_Close.Margin = new Thickness(279, 471, 0, 0);
                    DataCenter._UC_Install_Reminder.btn_Close.Width = 280;
                    DataCenter._UC_Install_Reminder.btn_Close.Visibility = Visibility.Visible;
                    DataCenter._UC_Install_Reminder.btn_Install.Content = TryFindResource("T_Support_Install") as string;
                    DataCenter._UC_Install_Reminder.btn_Install.Margin = new Thickness(639, 471, 0, 0);
                    DataCenter._UC_Install_Reminder.btn_Install.Width = 280;
                }));

                // The reminder is attached only if it is not already a child, because a WPF
                // element can have only one visual parent.
                if (!DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder))
                    DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Install_Reminder);
                DataCenter._UC_Advanced_Live_Update.grid_pop_window.Visibility = Visibility.Visible;
            }
            else
            {
                // When an ordinary item is checked, any pending suggestion is discarded, and the
                // loop below unchecks every exclusive firmware item so it cannot be installed
                // together with ordinary ones.
                if (DataCenter.List_Suggested_Item != null)
                {
                    DataCenter.List_Suggested_Item.Clear();
                    DataCenter.List_Suggested_Item = null;
                }

                for (int a = 0; a < List_CheckBox.Count; a++)
                {
                    BS_UpdateData updateItem = (BS_UpdateData)List_CheckBox[a].DataContext;

                    if (    updateItem.DisplayStr.Contains("LED FW Update") 
                         || updateItem.DisplayStr.Contains("MCU FW Update") 
                         || updateItem.DisplayStr.Contains("eSIO FW Update")
                         || updateItem.DisplayStr.Contains("eSIO Firmware Update") //2024-11-15
                         || updateItem.DisplayStr.Contains("PD FW Update") //2024-5-8
                         || updateItem.DisplayStr.Contains("USB 4 PD FW Update")) //2024-5-8
                    {
                        List_CheckBox[a].IsChecked = false;
                    }
                    // Restores keyboard focus on every box, undoing the unfocusable state set when
                    // an exclusive item was checked.
                    List_CheckBox[a].Focusable = true;
                }

                Button_Install.IsEnabled = List_CheckBox.FindIndex(x => x.IsChecked == true) > -1;
            }
        }

        /// <summary>
        /// Collects the checked entries into the install data and shows the restart or firmware
        /// reminder. Controls are locked first so nothing can change the selection while the list
        /// is copied.
        /// </summary>
        private void Btn_Install_Click(object sender, RoutedEventArgs e)
        {
            Button_Close.IsEnabled = false;
            Button_Scan.IsEnabled = false;
            Button_Install.IsEnabled = false;

            Border_Mask_Pop.Height = 1650;
            Canvas_Mask_Pop.Visibility = Visibility.Visible;

            for (int a = 0; a < List_CheckBox.Count; a++)
                List_CheckBox[a].Focusable = false;

            if (DataCenter.List_Suggested_Item != null)
            {
                DataCenter.List_Suggested_Item.Clear();
                DataCenter.List_Suggested_Item = null;
            }
            DataCenter._Live_Update.ClearData();

            // Takes the boxes in display order. Each Tag holds a boxed int, so ToString then
            // TryParse returns the same index. For example, Tag 3 becomes "3", which becomes 3,
            // and that index is passed to AddData.
            List<CheckBox> temp = List_CheckBox.FindAll(x => (bool)x.IsChecked);
            int tmpSelect = 0;
            foreach (CheckBox item in temp)
            {
                if (int.TryParse(item.Tag.ToString(), out tmpSelect))
                    DataCenter._Live_Update.AddData(tmpSelect);
            }

            DataCenter._UC_Install_Reminder.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataCenter._UC_Install_Reminder.Canvas_PopContent.Width = 1500;
                DataCenter._UC_Install_Reminder.br_PopContent.Width = 1500;
                if (TryFindResource("br_Install_Reminder_title_pop") != null)
                    DataCenter._UC_Install_Reminder.br_Install_Reminder_title_pop.SetResourceReference(Border.StyleProperty, "br_Install_Reminder_title_pop");
                if (TryFindResource("tb_Install_Reminder_title") != null)
                    DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.SetResourceReference(TextBlock.StyleProperty, "tb_Install_Reminder_title");

                //Device UD/MCU FW item use Gear install 
                if (DataCenter._Live_Update.List_InstallData.All(x => x.DisplayStr != null && x.DisplayStr.Contains("Device FW Update")))
                {
                    DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Text = TryFindResource("T_Support_Firmware_Reminder") as string;
                    DataCenter._UC_Install_Reminder.tb_Install_Reminder.Text = TryFindResource("T_Support_ReminderGear_Str") as string;
                    DataCenter._UC_Install_Reminder.btn_Install.Content = TryFindResource("T_Support_Update") as string;
                }
                else
                {
                    DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Text = TryFindResource("T_Support_Restart_Reminder") as string;
                    DataCenter._UC_Install_Reminder.tb_Install_Reminder.Text = TryFindResource("T_Support_ReminderDevice_Str") as string;
                    DataCenter._UC_Install_Reminder.btn_Install.Content = TryFindResource("T_Support_Update_Restart") as string;
                }
                DataCenter._UC_Install_Reminder.br_Install_Reminder.Visibility = Visibility.Visible;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_CMOS.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_RemoveUSB_PD.Visibility = Visibility.Collapsed; //2024-5-8
                DataCenter._UC_Install_Reminder.br_Install_Reminder_RemoveUSB_4_PD.Visibility = Visibility.Collapsed; //2024-5-8
                DataCenter._UC_Install_Reminder.br_Install_Reminder_ForceRestart.Visibility = Visibility.Collapsed; //2024-11-15
                DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.Image_CMOS.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.Image_PowerSupply.Visibility = Visibility.Collapsed;

                DataCenter._UC_Install_Reminder.btn_Close.Content = TryFindResource("T_Support_Cancel") as string;
                DataCenter._UC_Install_Reminder.btn_Close.Margin = new Thickness(279, 471, 0, 0);
                // Both buttons are widened to 400 and spaced further apart than in the
                // exclusive-firmware reminder, and every reminder section except the main one is
                // collapsed.
                DataCenter._UC_Install_Reminder.btn_Close.Width = 400;
                DataCenter._UC_Install_Reminder.btn_Close.Visibility = Visibility.Visible;
                DataCenter._UC_Install_Reminder.btn_Install.Margin = new Thickness(789, 471, 0, 0);
                DataCenter._UC_Install_Reminder.btn_Install.Width = 400;
            }));

            // The reminder is attached to this page's pop-up grid so it appears over the masked
            // list.
            grid_pop_window.Children.Add(DataCenter._UC_Install_Reminder);
            grid_pop_window.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Returns from this page to the main update page. The page buttons are re-enabled through
        /// DataCenter._UC_Advanced_Live_Update, and the main page's tabs, Advanced, Scan and
        /// Install buttons are restored. Its pop-up grid is then emptied, and the main window is
        /// asked to hide its pop-up mask.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            //Back to LIveUpdate page.
            DataCenter._UC_Advanced_Live_Update.Button_Close.IsEnabled = true;
            DataCenter._UC_Advanced_Live_Update.Button_Scan.IsEnabled = true;
            DataCenter._UC_Advanced_Live_Update.Button_Install.IsEnabled = DataCenter._UC_Advanced_Live_Update.List_CheckBox.FindIndex(x => x.IsChecked == true) > -1;
            DataCenter._UC_Advanced_Live_Update.Border_Mask_Pop.Height = 1650;
            DataCenter._UC_Advanced_Live_Update.Canvas_Mask_Pop.Visibility = Visibility.Visible;

            DataCenter._UC_Live_Update.rb_LiveUpdate.IsEnabled = true;
            DataCenter._UC_Live_Update.rb_MicrosoftApp.IsEnabled = true;
            DataCenter._UC_Live_Update.Btn_Advanced.IsEnabled = true;
            DataCenter._UC_Live_Update.Btn_Scan.IsEnabled = true;
            // Install on the main page follows that page's own check boxes, the same rule this
            // page uses.
            DataCenter._UC_Live_Update.Btn_Install.IsEnabled = DataCenter._UC_Live_Update.List_CheckBox.FindIndex(x => x.IsChecked == true) > -1;

            // Emptying the main page's pop-up grid releases any control it hosted, including the
            // shared reminder, so another page can attach it.
            DataCenter._UC_Live_Update.grid_pop_window.Children.Clear();
            DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Hidden;
            DataCenter._UC_Live_Update.grid_main_window.Visibility = Visibility.Visible;
            // Sends the hide-mask command to the main UI through the shared Transfer_ToUI
            // callback.
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Starts a new scan from this page. Buttons are disabled and check boxes made unfocusable
        /// until results arrive. Previous suggestions and live update data are cleared before
        /// ParseData(2) runs.
        /// </summary>
        private void Button_Scan_Click(object sender, RoutedEventArgs e)
        {
            Canvas_Mask_Pop.Visibility = Visibility.Hidden;
            Grid_NoData.Visibility = Visibility.Hidden;

            Button_Close.IsEnabled = false;
            Button_Scan.IsEnabled = false;
            Button_Install.IsEnabled = false;

            for (int a = 0; a < List_CheckBox.Count; a++)
                List_CheckBox[a].Focusable = false;

            if (DataCenter.List_Suggested_Item != null)
            {
                DataCenter.List_Suggested_Item.Clear();
                DataCenter.List_Suggested_Item = null;
            }
            DataCenter._Live_Update.ClearData();

            DataCenter._Common.ParseData(2);
        }

        /// <summary>
        /// Resets the shared state when the page leaves the visual tree. Suggestions and live
        /// update data are cleared, and a pending message page that is not marked done is set back
        /// to 0. Detaching the reminder is queued on the dispatcher.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Print("Unload Advanced UI.");
            //2023-10-5
            if (DataCenter.List_Suggested_Item != null)
            {
                DataCenter.List_Suggested_Item.Clear();
                DataCenter.List_Suggested_Item = null;
            }
            DataCenter._Live_Update.ClearData();

            if (DataCenter.NVIDIA_MessagePage > 0 && !DataCenter.NVIDIA_Message_Done)
                DataCenter.NVIDIA_MessagePage = 0;

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The reminder is removed only if this page hosts it, which frees it to be
                // attached to another page's pop-up grid.
                if (grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder))
                {
                    grid_pop_window.Children.Remove(DataCenter._UC_Install_Reminder);
                    grid_pop_window.Visibility = Visibility.Hidden;
                }
            }));
        }

        /// <summary>
        /// Walks up the visual tree starting at the parent of current and returns the first
        /// ancestor of type T. It never returns current itself, and it returns null when the root
        /// is reached without a match.
        /// </summary>
        private static T FindParent<T>(DependencyObject current)
                 where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(current);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }

        //ScrollViewer change EscScrollViewBox scroll event for only one time.
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The sender is expected to be a ScrollViewer. Any other sender leaves the event
            // untouched.
            ScrollViewer scrollViewBox = sender as ScrollViewer;
            if (scrollViewBox == null) return;

            double currentVerticalOffset = scrollViewBox.VerticalOffset; //contentBox.VerticalOffset

            double scrollableHeight = scrollViewBox.ScrollableHeight; //should bigger than 0

            // 20191014 Add mouse scroll in Scrollviewer cannot pass to out-level Scrollviewer
            // Check whether scrollviewer top or down
            bool isDownScroll = e.Delta < 0;
            // A Delta of 0 sets neither flag, so the event goes to the parent branch below and
            // scrolls by zero.
            bool isUpScroll = e.Delta > 0;

            // If scroll any direction able operate inner Scrollviewer, return handle is false 
            if (isDownScroll && currentVerticalOffset < scrollableHeight || isUpScroll && currentVerticalOffset > 0)
            {
                // While the inner viewer can still move in the wheel direction, the event is left
                // unhandled so the inner viewer scrolls normally.
                e.Handled = false;
                return;
            }

            // If scrolling inner Scrollviewer finished, find the parentScrollViewer and call ScrollToVerticalOffset to operate parentScrollViewer
            ScrollViewer parentScrollViewer = FindParent<ScrollViewer>(scrollViewBox);
            if (parentScrollViewer != null)
            {
                double mouseScrollLineNumber = 3;

                try
                {
                    // Uses the system wheel-lines setting when it is positive. Otherwise, or if
                    // reading it throws, the default of 3 stays.
                    mouseScrollLineNumber = SystemParameters.WheelScrollLines > 0 ? SystemParameters.WheelScrollLines : 3;
                }
                catch (Exception)
                {
                }

                try
                {
                    // Delta is divided by the line count as a double. A downward notch of -120
                    // with 3 lines moves the parent offset by +40. Exceptions are swallowed, so a
                    // failed scroll leaves the offset unchanged.
                    parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - (e.Delta / mouseScrollLineNumber));
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
