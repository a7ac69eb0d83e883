/*
 * Shows the level-1 entries of the shared live-update data as checkboxes grouped under type
 * headings, and drives a reminder popup before any install. On load it compares LoadIn_Date with
 * today's date. When the dates differ it resets the list and calls
 * DataCenter._Common.ParseData(2); when they match it rebuilds from the data already held by
 * calling GenerateUI. GenerateUI, the checkbox handlers, Install, Scan and Unloaded share state
 * through DataCenter: List_UpdateData, List_Suggested_Item, ScanPage and one _UC_Install_Reminder
 * instance that is moved between this page's grid_pop_window and the main live-update page's. Much
 * of the UI work is queued with Dispatcher.BeginInvoke, so it takes effect after the calling
 * handler returns.
 */
#pragma warning disable 1591

namespace UC_Dynamic {
    public partial class UC_Advanced_Live_Update : System.Windows.Controls.UserControl {
        /// <summary>
        /// Checkboxes built by GenerateUI, one per shown row, kept in the same order as they appear
        /// in Stack_ScanData_Content. It is cleared every time the panel's children are cleared, so
        /// the two stay in step. The Install button is enabled exactly when any entry here is
        /// checked.
        /// </summary>
        internal System.Collections.Generic.List<System.Windows.Controls.CheckBox> List_CheckBox = new System.Collections.Generic.List<System.Windows.Controls.CheckBox>();
        /// <summary>
        /// Set in GenerateUI from the registry's last-scan value. Loaded compares it as a plain
        /// string with today's date in "yyyy/MM/dd" format, so a same-day reload skips rescanning
        /// only if the stored value uses that exact format.
        /// </summary>
        internal string LoadIn_Date = "";

        public UC_Advanced_Live_Update() {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            DataCenter.Print("Load Advanced UI.");

            // An empty LoadIn_Date (first load, or no stored date yet) or a different day starts a
            // fresh parse. Otherwise the held data is redrawn without scanning.
            if (string.IsNullOrWhiteSpace(this.LoadIn_Date) || !System.DateTime.Now.ToString("yyyy/MM/dd").Equals(this.LoadIn_Date))
            {
                // The header columns are shown only if a level-1 row already exists. On a first
                // load with empty data they start collapsed.
                bool hadL1Data = DataCenter._Live_Update.List_UpdateData.FindIndex(x => x.Level == 1) > -1;
                this.TxtBlock_LU_Advanced_Item.Visibility = hadL1Data ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                this.TxtBlock_LU_Advanced_CurrVer.Visibility = hadL1Data ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                this.TxtBlock_LU_Advanced_OnlineVer.Visibility = hadL1Data ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                this.TxtBlock_LU_Advanced_Size.Visibility = hadL1Data ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

                // Old rows are removed before the new parse so stale checkboxes and their Tag
                // indexes cannot outlive the data they point into. Scan data is shown and the
                // no-data grid is hidden while the parse runs.
                this.Stack_ScanData_Content.Children.Clear();
                this.List_CheckBox.Clear();
                this.Grid_ScanData.Visibility = System.Windows.Visibility.Visible;
                this.Grid_NoData.Visibility = System.Windows.Visibility.Collapsed;
                // This is the same call Button_Scan_Click makes to start a new scan.
                DataCenter._Common.ParseData(2);
            }
            else
            {
                this.GenerateUI();
            }
        }

        /// <summary>
        /// Only queues the clearing on the panel's dispatcher, so callers on another thread can use
        /// it. The panel and List_CheckBox are cleared together.
        /// </summary>
        internal void ClearUI() {
            this.Stack_ScanData_Content.Dispatcher.BeginInvoke(new System.Action(() => {
                    this.Stack_ScanData_Content.Children.Clear();
                    this.List_CheckBox.Clear();
                }
            ));
        }

        /// <summary>
        /// The whole rebuild is queued on the panel's dispatcher and runs later on its UI thread.
        /// It reads DataCenter._Live_Update.List_UpdateData, builds the rows, then sets the title,
        /// description and last-scan text.
        /// </summary>
        internal void GenerateUI() {
            this.Stack_ScanData_Content.Dispatcher.BeginInvoke(new System.Action(() => {
                // Clearing first means repeated calls replace the rows instead of appending
                // duplicates.
                this.Stack_ScanData_Content.Children.Clear();
                this.List_CheckBox.Clear();
                bool hadL1Data = DataCenter._Live_Update.List_UpdateData.FindIndex(x => x.Level == 1) > -1;
                this.TxtBlock_LU_Advanced_Item.Visibility = hadL1Data ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                this.TxtBlock_LU_Advanced_CurrVer.Visibility = hadL1Data ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                this.TxtBlock_LU_Advanced_OnlineVer.Visibility = hadL1Data ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                this.TxtBlock_LU_Advanced_Size.Visibility = hadL1Data ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                // Grid_ScanData and Grid_NoData are always set to opposite visibilities, so
                // exactly one of them shows.
                this.Grid_ScanData.Visibility = hadL1Data ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                this.Grid_NoData.Visibility = hadL1Data ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;

                // With Install visible, Scan sits in column 2 beside it. Without level-1 data,
                // Scan moves to column 4.
                System.Windows.Controls.Grid.SetColumn(this.Button_Scan, hadL1Data ? 2 : 4);
                // List_CheckBox was just cleared, so FindIndex returns -1 here and Install starts
                // disabled. Only the checkbox handlers enable it later.
                this.Button_Install.IsEnabled = this.List_CheckBox.FindIndex(x => (bool) x.IsChecked) > -1;
                this.Button_Install.Visibility = hadL1Data ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                this.Button_Scan.IsEnabled = true;
                this.Button_Close.IsEnabled = true;
                this.Button_Close.Visibility = System.Windows.Visibility.Visible;
                this.Line_base.Visibility = System.Windows.Visibility.Visible;
                // The mask uses a height of 115 in this resting state, against the 1650 used
                // wherever a popup is opened.
                this.Border_Mask_Pop.Height = 115;
                this.Canvas_Mask_Pop.Visibility = System.Windows.Visibility.Visible;

                // Without a network link no rows are built, and the title and description switch
                // to the no-network texts.
                if (CS_CommonAPI.EX_Network.DetectLinkStatus())
                {
                    if (hadL1Data) {
                        string FirstTypeName = "", ContTypeName = "";
                        System.Windows.Controls.CheckBox CheckBox_Buf = null;

                        // Suggestions are rebuilt from scratch on each pass. A null list means
                        // none were found, and the ScanPage check below relies on that.
                        if (DataCenter.List_Suggested_Item != null) {
                            DataCenter.List_Suggested_Item.Clear();
                            DataCenter.List_Suggested_Item = null;
                        }

                        // The LED check runs on every row whatever its Level. The checkbox step
                        // runs only on level-1 rows.
                        for (int iLoop = 0; iLoop < DataCenter._Live_Update.List_UpdateData.Count; iLoop++) {
                            // A row counts as suggested when DisplayStr contains "LED FW Update"
                            // and Info_Content contains "suggest". Both checks are case-sensitive
                            // ordinal Contains. Its index in List_UpdateData is recorded.
                            if (DataCenter._Live_Update.List_UpdateData[iLoop].DisplayStr.Contains("LED FW Update"))
                            {
                                if (DataCenter._Live_Update.List_UpdateData[iLoop].Info_Content.Contains("suggest"))
                                {
                                    if (DataCenter.List_Suggested_Item == null)
                                        DataCenter.List_Suggested_Item = new System.Collections.Generic.List<int>();
                                    DataCenter.List_Suggested_Item.Add(iLoop);
                                }
                            }

                            if (DataCenter._Live_Update.List_UpdateData[iLoop].Level == 1) {
                                // Level-1 rows whose iType is 99 get neither a heading nor a
                                // checkbox.
                                if (DataCenter._Live_Update.List_UpdateData[iLoop].iType != 99)
                                {
                                    // The heading is looked up as a resource named "T_Support_"
                                    // plus TypeName with spaces turned into underscores. For
                                    // example, TypeName "Foo Bar" gives key "T_Support_Foo_Bar".
                                    // The raw TypeName is used when the resource is missing or
                                    // blank.
                                    FirstTypeName = (this.TryFindResource("T_Support_" + DataCenter._Live_Update.List_UpdateData[iLoop].TypeName.Replace(" ", "_")) as string);
                                    if (string.IsNullOrWhiteSpace(FirstTypeName))
                                    {
                                        FirstTypeName = DataCenter._Live_Update.List_UpdateData[iLoop].TypeName;
                                    }

                                    // Only a change from the previous row's name starts a new
                                    // heading, so grouping depends on input order. Types ordered
                                    // A, A, B, A produce the headings A, B, A.
                                    if (!FirstTypeName.Equals(ContTypeName))
                                    {
                                        ContTypeName = FirstTypeName;
                                        // Each heading is a fixed 2534 by 100 border whose text is
                                        // padded 68 from the left and 40 from the top.
                                        System.Windows.Controls.Border brBuffer = new System.Windows.Controls.Border();
                                        brBuffer.Width = 2534;
                                        brBuffer.Height = 100;
                                        brBuffer.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                        System.Windows.Controls.TextBlock titleBuffer = new System.Windows.Controls.TextBlock();
                                        titleBuffer.Text = ContTypeName;
                                        titleBuffer.TextAlignment = System.Windows.TextAlignment.Left;
                                        titleBuffer.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                                        titleBuffer.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                        titleBuffer.Padding = new System.Windows.Thickness(68, 40, 0, 0);
                                        titleBuffer.Style = this.TryFindResource("Style_LiveUpdate_Title_32") as System.Windows.Style;
                                        brBuffer.Child = titleBuffer;
                                        this.Stack_ScanData_Content.Children.Add(brBuffer);
                                    }

                                    CheckBox_Buf = new System.Windows.Controls.CheckBox();
                                    // Tag holds the row's index into List_UpdateData. The Checked
                                    // handler and Btn_Install_Click read it back, so the list must
                                    // not be reordered while these checkboxes live. DataContext
                                    // carries the row itself for the style and the handlers.
                                    CheckBox_Buf.Tag = iLoop;
                                    CheckBox_Buf.DataContext = DataCenter._Live_Update.List_UpdateData[iLoop];
                                    CheckBox_Buf.Style = this.TryFindResource("Style_CheckBox_UpdateItem") as System.Windows.Style;
                                    CheckBox_Buf.Checked += CheckBox_Buf_Checked;
                                    CheckBox_Buf.Unchecked += CheckBox_Buf_Unchecked;
                                    this.List_CheckBox.Add(CheckBox_Buf);
                                    // This adds the checkbox appended just above, the last element
                                    // of List_CheckBox.
                                    this.Stack_ScanData_Content.Children.Add(this.List_CheckBox[this.List_CheckBox.Count - 1]);
                                }
                            }
                        }

						// The reminder opens automatically only when ScanPage is 2 and at least
						// one suggested LED row was found. ScanPage is reset to 0 so it fires once
						// per request.
						if (DataCenter.ScanPage == 2 && DataCenter.List_Suggested_Item != null)
						{
							DataCenter.ScanPage = 0;
							DataCenter._UC_Advanced_Live_Update.Dispatcher.BeginInvoke(new System.Action(() =>
							{
								// The reminder control is shared with the other live-update page,
								// and a WPF element can have only one visual parent, so nothing
								// is shown here while the main page still hosts it.
								if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder))
									return;
								// This locks the page behind the reminder: Close and Scan are
								// disabled, the mask grows to 1650 and scrolling is turned off.
								DataCenter._UC_Advanced_Live_Update.Button_Close.IsEnabled = false;
								DataCenter._UC_Advanced_Live_Update.Button_Scan.IsEnabled = false;
								// No checkbox has been checked by this point in a fresh build, so
								// Install normally ends up disabled here.
								DataCenter._UC_Advanced_Live_Update.Button_Install.IsEnabled = DataCenter._UC_Advanced_Live_Update.List_CheckBox.FindIndex(x => (bool)x.IsChecked) > -1;
								DataCenter._UC_Advanced_Live_Update.Border_Mask_Pop.Height = 1650;
								DataCenter._UC_Advanced_Live_Update.Canvas_Mask_Pop.Visibility = System.Windows.Visibility.Visible;
								DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Install_Reminder);
								DataCenter._UC_Advanced_Live_Update.grid_pop_window.Visibility = System.Windows.Visibility.Visible;
								DataCenter._UC_Advanced_Live_Update.scrollviewer.IsEnabled = false;
							}
							));

							// This check runs now, while the add above runs later on the
							// dispatcher. The reminder's texts are rewritten only if the main page
							// does not host it, so a reminder shown there keeps its own content.
							if (!DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder))
							{
								DataCenter._UC_Install_Reminder.Dispatcher.BeginInvoke(new System.Action(() =>
									{
										// This is the firmware-suggestion variant, 1500 wide. Only
										// the general reminder border is shown, and the buttons
										// read No and Yes.
										DataCenter._UC_Install_Reminder.Canvas_PopContent.Width = 1500;
										DataCenter._UC_Install_Reminder.br_PopContent.Width = 1500;
										DataCenter._UC_Install_Reminder.br_Install_Reminder_title_pop.Style = this.TryFindResource("br_Install_Reminder_title_pop") as System.Windows.Style;
										DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Style = this.TryFindResource("tb_Install_Reminder_title") as System.Windows.Style;
										DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Text = this.TryFindResource("T_Support_AdvancedUpdate") as string;
										DataCenter._UC_Install_Reminder.tb_Install_Reminder.Text = this.TryFindResource("T_Support_ReminderFW_Str") as string;
										DataCenter._UC_Install_Reminder.br_Install_Reminder.Visibility = System.Windows.Visibility.Visible;
										DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = System.Windows.Visibility.Collapsed;
										DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = System.Windows.Visibility.Collapsed;
										DataCenter._UC_Install_Reminder.br_Install_Reminder_CMOS.Visibility = System.Windows.Visibility.Collapsed;
										DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Visibility = System.Windows.Visibility.Collapsed;
										DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = System.Windows.Visibility.Collapsed;
										DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = System.Windows.Visibility.Collapsed;
										DataCenter._UC_Install_Reminder.Image_CMOS.Visibility = System.Windows.Visibility.Collapsed;
										DataCenter._UC_Install_Reminder.Image_PowerSupply.Visibility = System.Windows.Visibility.Collapsed;
										DataCenter._UC_Install_Reminder.btn_Close.Content = this.TryFindResource("T_Support_No") as string;
										DataCenter._UC_Install_Reminder.btn_Install.Content = this.TryFindResource("T_Support_Yes") as string;
									}));
							}

						}
                    } else {
                        // There is a network link but no level-1 rows, so the no-update texts are
                        // shown.
                        this.TxtBlock_LU_Title.Text = this.TryFindResource("T_Support_No_Update") as string;
                        this.TxtBlock_LU_Desc.Text = this.TryFindResource("T_Support_No_Update_Desc") as string;
                    }
                }
                else
                {
                    this.TxtBlock_LU_Title.Text = this.TryFindResource("T_Support_NoNetwork") as string;
                    this.TxtBlock_LU_Desc.Text = this.TryFindResource("T_Support_NoNetwork_Desc") as string;
                }

				// Read after both branches, so the last-scan text also updates when offline or
				// with no updates. The value name must match the one written elsewhere character
				// for character.
				string LastDate = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Support", "LastSacnDate");

				// When the value is empty, LoadIn_Date keeps its previous value, so the next
				// Loaded on an empty date triggers another parse.
				if (!string.IsNullOrEmpty(LastDate)){
					this.TextBlock_ScanResult.Text = this.TryFindResource("T_Support_Last_Scan") as string + " : " + LastDate;
					this.LoadIn_Date = LastDate;
				}

                // Restores the default cursor whichever branch ran above.
                System.Windows.Input.Mouse.OverrideCursor = null;
            }));
        }

        /// <summary>
        /// Unchecking only re-evaluates whether any row is still checked.
        /// </summary>
        private void CheckBox_Buf_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            this.Button_Install.IsEnabled = this.List_CheckBox.FindIndex(x => (bool)x.IsChecked) > -1;
        }

        /// <summary>
        /// LED firmware rows behave as an exclusive choice that opens the reminder at once. Any
        /// other row just clears that choice and keeps the normal multi-select.
        /// </summary>
        private void CheckBox_Buf_Checked(object sender, System.Windows.RoutedEventArgs e) {
            BS_UpdateData UpdateData = (BS_UpdateData)((System.Windows.Controls.CheckBox)sender).DataContext;

            // Checking an LED row hides the no-data grid, disables all three buttons and raises
            // the mask to the popup height of 1650.
            if (UpdateData.DisplayStr.Contains("LED FW Update")) {
                this.Grid_NoData.Visibility = System.Windows.Visibility.Collapsed;
                this.Button_Close.IsEnabled = false;
                this.Button_Scan.IsEnabled = false;
                this.Button_Install.IsEnabled = false;
                this.Border_Mask_Pop.Height = 1650;
                this.Canvas_Mask_Pop.Visibility = System.Windows.Visibility.Visible;

                // The suggestion list is reused or created and ends up holding only this row's Tag
                // index.
                if (DataCenter.List_Suggested_Item == null)
                    DataCenter.List_Suggested_Item = new System.Collections.Generic.List<int>();
                else
                    DataCenter.List_Suggested_Item.Clear();

                DataCenter.List_Suggested_Item.Add((int)((System.Windows.Controls.CheckBox)sender).Tag);
                DataCenter._Live_Update.ClearData();

                for (int iLoop = 0; iLoop < this.List_CheckBox.Count; iLoop++)
                {
                    // Every row whose DisplayStr equals the sender's is checked and all others are
                    // unchecked. Each change raises Checked or Unchecked again, so a twin row
                    // re-enters this handler and unchecked rows re-run the Install check.
                    this.List_CheckBox[iLoop].IsChecked = ((BS_UpdateData)this.List_CheckBox[iLoop].DataContext).DisplayStr.Equals(((BS_UpdateData)((System.Windows.Controls.CheckBox)sender).DataContext).DisplayStr);
                    // Rows stay unfocusable until a non-LED check or a Scan/Install path changes
                    // them.
                    this.List_CheckBox[iLoop].Focusable = false;
                }

                // This is the LED variant, 1200 wide, with the third-party and JARGB panels and
                // images shown. The button margins of 279 and 639 are the 1500-wide layout's 429
                // and 789 shifted left by 150, half of the 300 width difference.
                DataCenter._UC_Install_Reminder.Dispatcher.BeginInvoke(new System.Action(() => {
					DataCenter._UC_Install_Reminder.Canvas_PopContent.Width = 1200;
					DataCenter._UC_Install_Reminder.br_PopContent.Width = 1200;
					DataCenter._UC_Install_Reminder.br_Install_Reminder_title_pop.Style = this.TryFindResource("br_Install_Reminder_title_pop_LED") as System.Windows.Style;
					DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Style = this.TryFindResource("tb_Install_Reminder_title_LED") as System.Windows.Style;
					DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Text = this.TryFindResource("T_Support_Installation_Reminder") as string;
					DataCenter._UC_Install_Reminder.br_Install_Reminder.Visibility = System.Windows.Visibility.Collapsed;
					DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = System.Windows.Visibility.Visible;
					DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = System.Windows.Visibility.Visible;
					DataCenter._UC_Install_Reminder.br_Install_Reminder_CMOS.Visibility = System.Windows.Visibility.Collapsed;
					DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Visibility = System.Windows.Visibility.Collapsed;
					DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = System.Windows.Visibility.Visible;
					DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = System.Windows.Visibility.Visible;
					DataCenter._UC_Install_Reminder.Image_CMOS.Visibility = System.Windows.Visibility.Collapsed;
					DataCenter._UC_Install_Reminder.Image_PowerSupply.Visibility = System.Windows.Visibility.Collapsed;
					DataCenter._UC_Install_Reminder.btn_Close.Content = this.TryFindResource("T_Support_Cancel") as string;
					DataCenter._UC_Install_Reminder.btn_Install.Content = this.TryFindResource("T_Support_Install") as string;
					DataCenter._UC_Install_Reminder.btn_Close.Visibility = System.Windows.Visibility.Visible;
					DataCenter._UC_Install_Reminder.btn_Close.Margin = new System.Windows.Thickness(279, 471, 0, 0);
					DataCenter._UC_Install_Reminder.btn_Install.Margin = new System.Windows.Thickness(639, 471, 0, 0);
				}));
                // The reminder is added to this page's popup grid. Unloaded removes it, and the
                // popup's own buttons presumably do so too. A twin row with the same DisplayStr,
                // checked by the loop above, may already have added it through this handler.
                if (!DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder))
                    DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Install_Reminder);
                // The popup grid is shown even when the reminder was already a child.
                DataCenter._UC_Advanced_Live_Update.grid_pop_window.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // Checking any non-LED row drops the LED suggestion and unchecks every LED row.
                // Each uncheck raises Unchecked, which recomputes Install.
                if (DataCenter.List_Suggested_Item != null) {
                    DataCenter.List_Suggested_Item.Clear();
                    DataCenter.List_Suggested_Item = null;
                }

                for (int iLoop = 0; iLoop < this.List_CheckBox.Count; iLoop++)
                {
                    if (((BS_UpdateData)this.List_CheckBox[iLoop].DataContext).DisplayStr.Contains("LED FW Update"))
                        this.List_CheckBox[iLoop].IsChecked = false;
                    // Focus is restored on all rows, undoing the LED path and the Install and Scan
                    // paths.
                    this.List_CheckBox[iLoop].Focusable = true;
                }

                this.Button_Install.IsEnabled = this.List_CheckBox.FindIndex(x => (bool) x.IsChecked) > -1;
            }
        }

        /// <summary>
        /// Locks the page, hands the checked rows to the live-update data by index, and opens the
        /// reminder configured for a device install.
        /// </summary>
        private void Btn_Install_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.Button_Close.IsEnabled = false;
            this.Button_Scan.IsEnabled = false;
            this.Button_Install.IsEnabled = false;
            this.Border_Mask_Pop.Height = 1650;
            this.Canvas_Mask_Pop.Visibility = System.Windows.Visibility.Visible;
            // A snapshot of the checked boxes is taken before anything else changes their state.
            System.Collections.Generic.List<System.Windows.Controls.CheckBox> NowCheckBox = this.List_CheckBox.FindAll(x => (bool) x.IsChecked);

            for (int iLoop = 0; iLoop < this.List_CheckBox.Count; iLoop++) this.List_CheckBox[iLoop].Focusable = false;

            // Any pending LED suggestion is discarded so it does not mix with the manual
            // selection.
            if (DataCenter.List_Suggested_Item != null) {
                DataCenter.List_Suggested_Item.Clear();
                DataCenter.List_Suggested_Item = null;
            }

            DataCenter._Live_Update.ClearData();

            foreach (var checkBox in NowCheckBox)
            {
                // Tag holds a boxed int, so ToString and TryParse recover the index. A Tag that
                // does not parse is skipped instead of throwing.
                if (int.TryParse(checkBox.Tag.ToString(), out var idx))
                {
                    DataCenter._Live_Update.AddData(idx);
                }
            }

			DataCenter._UC_Install_Reminder.Dispatcher.BeginInvoke(new System.Action(() => {
					// This is the general reminder at width 1500 with the device text. Only the
					// general border is shown, and the buttons are labelled Cancel and Install.
					DataCenter._UC_Install_Reminder.Canvas_PopContent.Width = 1500;
					DataCenter._UC_Install_Reminder.br_PopContent.Width = 1500;
					DataCenter._UC_Install_Reminder.br_Install_Reminder_title_pop.Style = this.TryFindResource("br_Install_Reminder_title_pop") as System.Windows.Style;
					DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Style = this.TryFindResource("tb_Install_Reminder_title") as System.Windows.Style;
					DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Text = this.TryFindResource("T_Support_Installation_Reminder") as string;
					DataCenter._UC_Install_Reminder.tb_Install_Reminder.Text = this.TryFindResource("T_Support_ReminderDevice_Str") as string;
					DataCenter._UC_Install_Reminder.br_Install_Reminder.Visibility = System.Windows.Visibility.Visible;
					DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = System.Windows.Visibility.Collapsed;
					DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = System.Windows.Visibility.Collapsed;
					DataCenter._UC_Install_Reminder.br_Install_Reminder_CMOS.Visibility = System.Windows.Visibility.Collapsed;
					DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Visibility = System.Windows.Visibility.Collapsed;
					DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = System.Windows.Visibility.Collapsed;
					DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = System.Windows.Visibility.Collapsed;
					DataCenter._UC_Install_Reminder.Image_CMOS.Visibility = System.Windows.Visibility.Collapsed;
					DataCenter._UC_Install_Reminder.Image_PowerSupply.Visibility = System.Windows.Visibility.Collapsed;
					DataCenter._UC_Install_Reminder.btn_Close.Content = this.TryFindResource("T_Support_Cancel") as string;
					DataCenter._UC_Install_Reminder.btn_Install.Content = this.TryFindResource("T_Support_Install") as string;
					DataCenter._UC_Install_Reminder.btn_Close.Margin = new System.Windows.Thickness(429, 471, 0, 0);
					DataCenter._UC_Install_Reminder.btn_Close.Visibility = System.Windows.Visibility.Visible;
					DataCenter._UC_Install_Reminder.btn_Install.Margin = new System.Windows.Thickness(789, 471, 0, 0);
				}));
			// This is the only add in the file with no Contains check before it.
			this.grid_pop_window.Children.Add(DataCenter._UC_Install_Reminder);
            this.grid_pop_window.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Works through DataCenter references on both pages. This page's Close and Scan are
        /// re-enabled and Install follows its checkboxes. On the main live-update page, its radio
        /// buttons and buttons are re-enabled, every child of its popup grid is removed, and its
        /// main window is shown again.
        /// </summary>
        private void Button_Close_Click(object sender, System.Windows.RoutedEventArgs e) {
            DataCenter._UC_Advanced_Live_Update.Button_Close.IsEnabled = true;
            DataCenter._UC_Advanced_Live_Update.Button_Scan.IsEnabled = true;
            DataCenter._UC_Advanced_Live_Update.Button_Install.IsEnabled = DataCenter._UC_Advanced_Live_Update.List_CheckBox.FindIndex(x => (bool)x.IsChecked) > -1;
            // The mask stays at the popup height of 1650 and visible.
            DataCenter._UC_Advanced_Live_Update.Border_Mask_Pop.Height = 1650;
            DataCenter._UC_Advanced_Live_Update.Canvas_Mask_Pop.Visibility = System.Windows.Visibility.Visible;
            DataCenter._UC_Live_Update.rb_LiveUpdate.IsEnabled = true;
            DataCenter._UC_Live_Update.rb_MicrosoftApp.IsEnabled = true;
            DataCenter._UC_Live_Update.Btn_Advanced.IsEnabled = true;
            DataCenter._UC_Live_Update.Btn_Scan.IsEnabled = true;
            DataCenter._UC_Live_Update.Btn_Install.IsEnabled = DataCenter._UC_Live_Update.List_CheckBox.FindIndex(x => (bool)x.IsChecked) > -1;
            DataCenter._UC_Live_Update.grid_pop_window.Children.Clear();
            DataCenter._UC_Live_Update.grid_pop_window.Visibility = System.Windows.Visibility.Collapsed;
            DataCenter._UC_Live_Update.grid_main_window.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Starts a rescan. The mask and no-data grid are hidden, buttons and rows are locked, the
        /// suggestion and selection are cleared, and then the parse is requested.
        /// </summary>
        private void Button_Scan_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.Canvas_Mask_Pop.Visibility = System.Windows.Visibility.Collapsed;
            this.Grid_NoData.Visibility = System.Windows.Visibility.Collapsed;
            this.Button_Close.IsEnabled = false;
            this.Button_Scan.IsEnabled = false;
            this.Button_Install.IsEnabled = false;
            for (int i = 0; i < this.List_CheckBox.Count; i++) this.List_CheckBox[i].Focusable = false;

            if (DataCenter.List_Suggested_Item != null) {
                DataCenter.List_Suggested_Item.Clear();
                DataCenter.List_Suggested_Item = null;
            }

            DataCenter._Live_Update.ClearData();
            DataCenter._Common.ParseData(2);
        }

        /// <summary>
        /// Leaves the shared state empty for the next page. Suggestions and the selected data are
        /// dropped whenever this control unloads.
        /// </summary>
        private void UserControl_Unloaded(object sender, System.Windows.RoutedEventArgs e) {
            DataCenter.Print("Unload Advanced UI.");

            if (DataCenter.List_Suggested_Item != null) {
                DataCenter.List_Suggested_Item.Clear();
                DataCenter.List_Suggested_Item = null;
            }

            DataCenter._Live_Update.ClearData();

            // A positive NVIDIA_MessagePage is reset to 0 only if its flow was not marked done.
            if (DataCenter.NVIDIA_MessagePage > 0 && !DataCenter.NVIDIA_Message_Done) DataCenter.NVIDIA_MessagePage = 0;

            // Removal is deferred to the dispatcher. Detaching the reminder lets it be parented by
            // the other page, since a WPF element can have only one visual parent.
            this.Dispatcher.BeginInvoke(new System.Action(() => {
                if (this.grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder)) {
                    this.grid_pop_window.Children.Remove(DataCenter._UC_Install_Reminder);
                    this.grid_pop_window.Visibility = System.Windows.Visibility.Collapsed;
                }
            }));
        }
    }
}
#pragma warning restore 1591
