/*
 * Deletes, adds or edits one router Wi-Fi schedule entry and then rebuilds the whole schedule
 * display from a fresh read. Each handler runs its command on a worker thread. If the command
 * succeeds, it reads the full list with cmd_get_wifiSchedule and queues one UI action. That action
 * clears the radio list, the timeline columns and _child_WiFiSchedule._Timeline, then creates a
 * radio button and timeline entries for each schedule entry. The rebuild code is the same in all
 * three handlers, so a change to it has to be made in each. A failed command throws and ends in
 * Logout; a failed re-read is not thrown and leaves the display as it was.
 */
using CS_CommonAPI.VariousConversions;
using System.Windows;
using System;
using System.Diagnostics;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using CS_CommonAPI.GUIControl;
using System.Net.NetworkInformation;
using System.Web.Script.Serialization;
using MyCustomControls;
using UC_Dynamic.Properties;
using Microsoft.Win32.SafeHandles;
using UC_Dynamic.PELRAVELRouter.Pages;

namespace UC_Dynamic
{
    public partial class NorraNor_MainWindow : UserControl
    {
        #region - getWifiSchedule_Act and SetWifiSchedule_Act Function
        /// <summary>
        /// Removes the currently selected schedule entry, then redraws the list from the router's
        /// state after the removal.
        /// </summary>
        private void cmd_delete_wifiSchedule_Act(object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));

                // The target uuid is read from the wifischedule_seletItme field when this line
                // runs, so the selection must already be set.
                GalreLio.default_result_obj r_result_obj = galreLio.cmd_delete_wifischedule(wifischedule_seletItme.uuid);
                if (r_result_obj.result == GalreLio.RESULT.Success)
                {
                    // A failed re-read is not thrown. The delete has already been applied on the
                    // router, but the old list stays on screen.
                    GalreLio.wifischedule_result_obj r_wifischedule_obj = galreLio.cmd_get_wifiSchedule();
                    if (r_wifischedule_obj.result == GalreLio.RESULT.Success)
                    {
                        // Everything inside this queued action runs later on the UI thread,
                        // outside the surrounding try/catch. An exception raised while rebuilding,
                        // such as one from a non-numeric radio value, is not logged here and does
                        // not cause Logout.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // All three collections are cleared first so that entries from the
                            // previous read do not remain next to the rebuilt ones.
                            this.wifischedule_Radio.Items.Clear();
                            this.wifischedule_Timeline.Columns.Clear();
                            _child_WiFiSchedule._Timeline.Clear();

                            // radio and timeline are indexed by i up to count, so both arrays must
                            // hold at least count entries.
                            if (r_wifischedule_obj.count > 0)
                            {
                                for (int i = 0; i < r_wifischedule_obj.count; i++)
                                {
                                    // The enable value is the list-wide flag from the result, not
                                    // a per-entry value, so every entry gets the same enable
                                    // string. The timeline has its outer double quotes removed.
                                    DataMember_WiFi_schedule wifischedule = new DataMember_WiFi_schedule(r_wifischedule_obj.enable.ToString(),
                                                                                                         r_wifischedule_obj.radio[i],
                                                                                                         r_wifischedule_obj.timeline[i].Trim('\"'));
                                    string radio_act;
                                    // The label normally comes from the language table keyed by
                                    // the radio value. Radio 2 overrides it with the literal "2",
                                    // so its button reads "2 GHz".
                                    radio_act = LanguageSetting.getLangText(r_wifischedule_obj.radio[i]);

                                    int num = 0;
                                    // Convert.ToInt32 requires the radio string to be numeric. For
                                    // example, "2" gives 2, while a non-numeric string throws
                                    // FormatException.
                                    num = Convert.ToInt32(r_wifischedule_obj.radio[i]);
                                    if (num == 2)
                                        radio_act = "2";

                                    RadioButton wifi_Schedule_bt = new RadioButton();
                                    wifi_Schedule_bt.Content = radio_act + " GHz";
                                    wifi_Schedule_bt.IsChecked = false;
                                    // FindResource throws if the PELRAVELRouter_RadioButton style
                                    // cannot be found in scope. That exception also surfaces on
                                    // the UI thread.
                                    wifi_Schedule_bt.Style = (Style)FindResource("PELRAVELRouter_RadioButton");
                                    wifi_Schedule_bt.Click += wifiSchedule_Bt_Click;
                                    // The button stores its schedule entry in Tag, and the same
                                    // object is passed to init_wifiSchedule and to each _Timeline
                                    // item below.
                                    wifi_Schedule_bt.Tag = wifischedule;
                                    wifi_Schedule_bt.Width = 110;
                                    wifi_Schedule_bt.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                    wifi_Schedule_bt.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                                    wifi_Schedule_bt.Margin = new Thickness(40, 15, 0, 15);
                                    this.wifischedule_Radio.Items.Add(wifi_Schedule_bt);

                                    #region - Create Timeline
                                    object itemTag = wifischedule;

                                    // radio drives the color choice below: 1 gives blue, 2 gives
                                    // orange, and any other value keeps a random color.
                                    int radio = Convert.ToInt32(((DataMember_WiFi_schedule)itemTag).radio);

                                    #region - Get timeline hour_mask
                                    string[] rowDataArray = null;
                                    // The loop below indexes this array, so timeline_mask must
                                    // equal one of these three strings, including their enclosing
                                    // quote characters. Each case gives eight labels in descending
                                    // order; for example, the second case gives 15 down to 8.
                                    switch (((DataMember_WiFi_schedule)itemTag).timeline_mask)
                                    {
                                        case "\"7,6,5,4,3,2,1,0\"":
                                            rowDataArray = new string[] {
                                                                            "7", "6", "5", "4", "3", "2", "1", "0"
                                                                        };
                                            break;
                                        case "\"15,14,13,12,11,10,9,8\"":
                                            rowDataArray = new string[] {
                                                                            "15", "14", "13", "12", "11", "10", "9", "8"
                                                                        };
                                            break;
                                        case "\"23,22,21,20,19,18,17,16\"":
                                            rowDataArray = new string[] {
                                                                            "23", "22", "21", "20", "19", "18", "17", "16"
                                                                        };
                                            break;
                                    }
                                    #endregion

                                    // A random colorStatus value is picked first and then
                                    // overridden for radio 1 and 2. For example, radio 3 keeps
                                    // whichever enum value Random.Next selected.
                                    Array itemColors = Enum.GetValues(typeof(UC_wifiSchedule.colorStatus));
                                    Random random = new Random();
                                    UC_wifiSchedule.colorStatus colorNow = (UC_wifiSchedule.colorStatus)itemColors.GetValue(random.Next(itemColors.Length));
                                    if (radio == 1)
                                    {
                                        colorNow = UC_wifiSchedule.colorStatus.blue;
                                    }
                                    else if (radio == 2)
                                    {
                                        colorNow = UC_wifiSchedule.colorStatus.orange;
                                    }

                                    string item = ((DataMember_WiFi_schedule)itemTag).timeline;
                                    item = item.Trim('\"');
                                    // The timeline is a comma-separated list. For example, "1,0,1"
                                    // splits into three items, and each item produces one
                                    // _Timeline.Add and one drawTimeline call.
                                    string[] items = item.Split(',');

                                    // j walks the items while r selects the row label. Both start
                                    // at 0 and step together, but enteredDay can change r by
                                    // reference, and r must stay between 0 and 7 to index
                                    // rowDataArray.
                                    for (int j = 0, r = 0; j < items.Length; j++, r++)
                                    {
                                        // Each item must parse as an integer. The parsed value is
                                        // stored in isAllDay on the child control and is what
                                        // _Timeline.Add receives as its first argument.
                                        _child_WiFiSchedule.isAllDay = Convert.ToInt32(items[j]);
                                        // colorstatusAnother may replace colorNow by reference,
                                        // and a replaced color carries over to the later items of
                                        // the same entry.
                                        _child_WiFiSchedule.colorstatusAnother(items[j], ref colorNow);
                                        _child_WiFiSchedule.enteredDay(items[j], ref r);
                                        _child_WiFiSchedule._Timeline.Add(_child_WiFiSchedule.isAllDay, items[j], colorNow, itemTag, rowDataArray[r]);
                                        // drawTimeline gets the color current at each item, so one
                                        // entry can be drawn in more than one color if
                                        // colorstatusAnother changes it.
                                        _child_WiFiSchedule.drawTimeline(russiaTimeline, colorNow);
                                    }

                                    #endregion
                                    // Called once per entry, after its button is in the list and
                                    // its timeline items have been added.
                                    this.init_wifiSchedule(wifi_Schedule_bt, itemTag);
                                }
                            }
                            else
                            {
                                // An empty list is only logged, not treated as an error. This
                                // delete path also disables the save button and the enable toggle,
                                // which the add and edit handlers do not do.
                                Log.LibLogWriter("cmd_get_wifiSchedule result is Null!", isErrMsg: false);

                                _child_WiFiSchedule.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_WiFiSchedule_SaveSetting.IsEnabled = false;
                                _child_WiFiSchedule.enable_toggle.IsEnabled = false;
                            }

                        }));
                    }
                }
                else
                {
                    throw new Exception("cmd_delete_wifischedule failed!");
                }


            }
            catch (Exception ex)
            {
                // Only the stack trace is logged, after a fixed prefix.
                Log.LibLogWriter("bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete Error : " + ex.StackTrace, isErrMsg: false);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                }));
            }
        }
        /// <summary>
        /// Adds the schedule entry passed as an add_wifischedule_obj, then redraws the full list. A
        /// null argument skips both router calls, so only the overlay is shown and hidden. Any
        /// other type throws on the cast and leads to Logout.
        /// </summary>
        private void cmd_add_wifiSchedule_Act(object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));

                if (o != null)
                {
                    GalreLio.add_wifischedule_obj add_Wifi_sched = (GalreLio.add_wifischedule_obj)o;

                    GalreLio.wifischedule_result_obj result_Obj = galreLio.cmd_add_wifischedule(add_Wifi_sched);
                    if (result_Obj.result == GalreLio.RESULT.Success)
                    {
                        string uuid = result_Obj.uuid;
                        // The full list is read again rather than inserting the new entry locally,
                        // so the display matches what the router reports.
                        GalreLio.wifischedule_result_obj r_wifischedule_obj = galreLio.cmd_get_wifiSchedule();
                        if (r_wifischedule_obj.result == GalreLio.RESULT.Success)
                        {
                            // This rebuild repeats the delete handler's rebuild line for line.
                            // Exceptions raised in it surface on the UI thread, not in this
                            // method's catch.
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.wifischedule_Radio.Items.Clear();
                                this.wifischedule_Timeline.Columns.Clear();
                                _child_WiFiSchedule._Timeline.Clear();

                                // With a count of 0 this handler only logs, as an error, and
                                // leaves the save button and enable toggle as they are.
                                if (r_wifischedule_obj.count > 0)
                                {
                                    for (int i = 0; i < r_wifischedule_obj.count; i++)
                                    {
                                        DataMember_WiFi_schedule wifischedule = new DataMember_WiFi_schedule(r_wifischedule_obj.enable.ToString(),
                                                                                                             r_wifischedule_obj.radio[i],
                                                                                                             r_wifischedule_obj.timeline[i].Trim('\"'));
                                        string radio_act;
                                        radio_act = LanguageSetting.getLangText(r_wifischedule_obj.radio[i]);

                                        int num = 0;
                                        num = Convert.ToInt32(r_wifischedule_obj.radio[i]);
                                        if (num == 2)
                                            radio_act = "2";

                                        RadioButton wifi_Schedule_bt = new RadioButton();
                                        wifi_Schedule_bt.Content = radio_act + " GHz";
                                        wifi_Schedule_bt.IsChecked = false;
                                        wifi_Schedule_bt.Style = (Style)FindResource("PELRAVELRouter_RadioButton");
                                        wifi_Schedule_bt.Click += wifiSchedule_Bt_Click;
                                        wifi_Schedule_bt.Tag = wifischedule;
                                        wifi_Schedule_bt.Width = 110;
                                        wifi_Schedule_bt.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                        wifi_Schedule_bt.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                                        wifi_Schedule_bt.Margin = new Thickness(40, 15, 0, 15);
                                        this.wifischedule_Radio.Items.Add(wifi_Schedule_bt);

                                        #region - Create Timeline
                                        object itemTag = wifischedule;

                                        int radio = Convert.ToInt32(((DataMember_WiFi_schedule)itemTag).radio);

                                        #region - Get timeline hour_mask
                                        string[] rowDataArray = null;
                                        // Same three masks as in the delete handler. An entry
                                        // whose mask matches none of them leaves rowDataArray null
                                        // when the loop indexes it.
                                        switch (((DataMember_WiFi_schedule)itemTag).timeline_mask)
                                        {
                                            case "\"7,6,5,4,3,2,1,0\"":
                                                rowDataArray = new string[] {
                                                                                "7", "6", "5", "4", "3", "2", "1", "0"
                                                                            };
                                                break;
                                            case "\"15,14,13,12,11,10,9,8\"":
                                                rowDataArray = new string[] {
                                                                                "15", "14", "13", "12", "11", "10", "9", "8"
                                                                            };
                                                break;
                                            case "\"23,22,21,20,19,18,17,16\"":
                                                rowDataArray = new string[] {
                                                                                "23", "22", "21", "20", "19", "18", "17", "16"
                                                                            };
                                                break;
                                        }
                                        #endregion

                                        Array itemColors = Enum.GetValues(typeof(UC_wifiSchedule.colorStatus));
                                        Random random = new Random();
                                        // For example, radio 1 always ends up blue regardless of
                                        // the random pick, while radio 3 keeps the random value.
                                        UC_wifiSchedule.colorStatus colorNow = (UC_wifiSchedule.colorStatus)itemColors.GetValue(random.Next(itemColors.Length));
                                        if (radio == 1)
                                        {
                                            colorNow = UC_wifiSchedule.colorStatus.blue;
                                        }
                                        else if (radio == 2)
                                        {
                                            colorNow = UC_wifiSchedule.colorStatus.orange;
                                        }

                                        string item = ((DataMember_WiFi_schedule)itemTag).timeline;
                                        item = item.Trim('\"');
                                        string[] items = item.Split(',');
                                        // For example, a timeline of "3,4" gives two passes, j = 0
                                        // and 1, with r at 0 and 1 unless enteredDay moves it.
                                        for (int j = 0, r = 0; j < items.Length; j++, r++)
                                        {
                                            _child_WiFiSchedule.isAllDay = Convert.ToInt32(items[j]);
                                            _child_WiFiSchedule.colorstatusAnother(items[j], ref colorNow);
                                            _child_WiFiSchedule.enteredDay(items[j], ref r);
                                            _child_WiFiSchedule._Timeline.Add(_child_WiFiSchedule.isAllDay, items[j], colorNow, itemTag, rowDataArray[r]);
                                            _child_WiFiSchedule.drawTimeline(russiaTimeline, colorNow);

                                        }
                                        #endregion

                                        this.init_wifiSchedule(wifi_Schedule_bt, itemTag);
                                    }
                                }
                                else
                                {
                                    Log.LibLogWriter("cmd_get_wifiSchedule result is Null!", isErrMsg: true);
                                }
                            }));
                        }
                    }
                    else
                    {
                        // A failed add throws before any re-read, so the old list stays on screen
                        // and Logout follows.
                        throw new Exception("cmd_add_wifischedule failed!");
                    }

                }

            }
            catch (Exception ex)
            {
                Log.LibLogWriter(ex.Message + "Error : " + ex.StackTrace, isErrMsg: false);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                }));
            }
        }
        /// <summary>
        /// Applies the edit passed as an edit_wifischedule_obj and then redraws the list. A null
        /// argument skips the router calls, as in the add handler.
        /// </summary>
        private void cmd_edit_wifiSchedule_Act(object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));

                if (o != null)
                {
                    GalreLio.edit_wifischedule_obj edit_Wifi_sched = (GalreLio.edit_wifischedule_obj)o;

                    // The edit returns a plain result with no uuid; success alone triggers the
                    // re-read.
                    GalreLio.default_result_obj r_result_obj = galreLio.cmd_edit_wifischedule(edit_Wifi_sched);
                    if (r_result_obj.result == GalreLio.RESULT.Success)
                    {
                        GalreLio.wifischedule_result_obj r_wifischedule_obj = galreLio.cmd_get_wifiSchedule();
                        if (r_wifischedule_obj.result == GalreLio.RESULT.Success)
                        {
                            // Same clear-and-rebuild as the delete and add handlers: the display
                            // is cleared, then one button and its timeline items are created for
                            // each entry.
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.wifischedule_Radio.Items.Clear();
                                this.wifischedule_Timeline.Columns.Clear();
                                _child_WiFiSchedule._Timeline.Clear();

                                if (r_wifischedule_obj.count > 0)
                                {
                                    for (int i = 0; i < r_wifischedule_obj.count; i++)
                                    {
                                        // Each rebuilt entry gets the list-wide enable flag, as in
                                        // the other two handlers.
                                        DataMember_WiFi_schedule wifischedule = new DataMember_WiFi_schedule(r_wifischedule_obj.enable.ToString(),
                                                                                                         r_wifischedule_obj.radio[i],
                                                                                                         r_wifischedule_obj.timeline[i].Trim('\"'));
                                        string radio_act;
                                        radio_act = LanguageSetting.getLangText(r_wifischedule_obj.radio[i]);

                                        int num = 0;
                                        num = Convert.ToInt32(r_wifischedule_obj.radio[i]);
                                        if (num == 2)
                                            radio_act = "2";

                                        RadioButton wifi_Schedule_bt = new RadioButton();
                                        wifi_Schedule_bt.Content = radio_act + " GHz";
                                        wifi_Schedule_bt.IsChecked = false;
                                        wifi_Schedule_bt.Style = (Style)FindResource("PELRAVELRouter_RadioButton");
                                        wifi_Schedule_bt.Click += wifiSchedule_Bt_Click;
                                        wifi_Schedule_bt.Tag = wifischedule;
                                        wifi_Schedule_bt.Width = 110;
                                        wifi_Schedule_bt.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                        wifi_Schedule_bt.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                                        wifi_Schedule_bt.Margin = new Thickness(40, 15, 0, 15);
                                        this.wifischedule_Radio.Items.Add(wifi_Schedule_bt);

                                        #region - Create Timeline
                                        object itemTag = wifischedule;

                                        int radio = Convert.ToInt32(((DataMember_WiFi_schedule)itemTag).radio);

                                        #region - Get timeline hour_mask
                                        string[] rowDataArray = null;
                                        switch (((DataMember_WiFi_schedule)itemTag).timeline_mask)
                                        {
                                            case "\"7,6,5,4,3,2,1,0\"":
                                                rowDataArray = new string[] {
                                                                            "7", "6", "5", "4", "3", "2", "1", "0"
                                                                    };
                                                break;
                                            case "\"15,14,13,12,11,10,9,8\"":
                                                rowDataArray = new string[] {
                                                                            "15", "14", "13", "12", "11", "10", "9", "8"
                                                                    };
                                                break;
                                            case "\"23,22,21,20,19,18,17,16\"":
                                                rowDataArray = new string[] {
                                                                            "23", "22", "21", "20", "19", "18", "17", "16"
                                                                    };
                                                break;
                                        }
                                        #endregion

                                        Array itemColors = Enum.GetValues(typeof(UC_wifiSchedule.colorStatus));
                                        Random random = new Random();
                                        UC_wifiSchedule.colorStatus colorNow = (UC_wifiSchedule.colorStatus)itemColors.GetValue(random.Next(itemColors.Length));
                                        if (radio == 1)
                                        {
                                            colorNow = UC_wifiSchedule.colorStatus.blue;
                                        }
                                        else if (radio == 2)
                                        {
                                            colorNow = UC_wifiSchedule.colorStatus.orange;
                                        }

                                        string item = ((DataMember_WiFi_schedule)itemTag).timeline;
                                        item = item.Trim('\"');
                                        string[] items = item.Split(',');
                                        // isAllDay is assigned from the current item before the
                                        // three child calls run, and _Timeline.Add receives it as
                                        // its first argument.
                                        for (int j = 0, r = 0; j < items.Length; j++, r++)
                                        {
                                            _child_WiFiSchedule.isAllDay = Convert.ToInt32(items[j]);
                                            _child_WiFiSchedule.colorstatusAnother(items[j], ref colorNow);
                                            _child_WiFiSchedule.enteredDay(items[j], ref r);
                                            _child_WiFiSchedule._Timeline.Add(_child_WiFiSchedule.isAllDay, items[j], colorNow, itemTag, rowDataArray[r]);
                                            _child_WiFiSchedule.drawTimeline(russiaTimeline, colorNow);

                                        }

                                        #endregion
                                        this.init_wifiSchedule(wifi_Schedule_bt, itemTag);
                                    }
                                }
                                else
                                {
                                    Log.LibLogWriter("cmd_get_wifiSchedule result is Null!", isErrMsg: true);
                                }
                            }));
                        }
                    }
                    else
                    {
                        // A failed edit throws before any re-read, so the list is not refreshed.
                        throw new Exception("cmd_edit_wifischedule failed!");
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here are shown in a message box containing the stack trace instead of
                // being written to the log. Logout still follows.
                System.Windows.MessageBox.Show("Error : " + ex.StackTrace);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Logout();
                }));
            }
            finally
            {
                // Only the overlay is hidden. None of the schedule handlers reset the loading
                // percentage.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                }));
            }
        }
        #endregion
    }
}
