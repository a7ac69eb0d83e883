/*
 * Shows support hotline cards for a region the user picks from a combo box. The constructor
 * restores them from a cache file at DataCenter.Hotline_Path. If that file is absent, it asks the
 * web service for the list of states. Choosing a state calls Query_HotLine with get_list, which
 * first refreshes the country map through Query_ServiceLoaction, then lays out the cards two per
 * row and writes the four raw text parts back to the cache. Web errors and Quick Assist clicks are
 * reported by sending tagged UTF-8 strings through CS_CommonAPI.C_Client. The Quick Assist button
 * can install the app on a worker thread and launch it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using Windows.System;
using Windows.System.UserProfile;
using static UC_Dynamic.cs_Struct;
using ixleRex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Hotline.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Hotline : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Used only by Connect, which calls Abort on it at the end, so it must be assigned before
        /// Connect runs.
        /// </summary>
        System.Threading.Thread thread_Net;
        /// <summary>
        /// Install sets this to true while its install request is pending and back to false
        /// afterwards; QuickAssist_Click reads it so that it does not start a second install thread
        /// while one is still running.
        /// </summary>
        bool Install_QuickAsssist = false;
        /// <summary>
        /// Maps country IDs to names so each hotline entry can get its CountryName. It is restored
        /// from the third cached part or rebuilt by Query_ServiceLoaction, and for "Oceania" an
        /// extra entry with ID "9" is appended.
        /// </summary>
        List<ServiceLocation_Country> Hotline_country = new List<ServiceLocation_Country>();
        /// <summary>
        /// RSelect, RState, RData and RCountry hold the raw text of the four cached parts, written
        /// to the file in the order RState$RSelect$RCountry$RData, which the constructor reads back
        /// by position.
        /// </summary>
        string RSelect = "";
        string RState = "";
        string RData = "";
        string RCountry = "";
        /// <summary>
        /// True until the end of the constructor, so selection changes raised while restoring or
        /// filling the combo box do not start a network query in
        /// CB_hotlineLocation_SelectionChanged.
        /// </summary>
        bool Load_File = true;
        /// <summary>
        /// Text reply to the install command; only "True" is logged as success.
        /// </summary>
        string QuickAssist_Install = "";

        public UC_Hotline()
        {
            InitializeComponent();
            // For display LCID 1049 the Quick Assist button is widened to 330.
            if (DataCenter.PlatformInfo.DisplayLCID.ToString() == "1049")
            {
                btn_QuickAssist.Width = 330;
            }
            // A cached record lets the control show the last list without any network call.
            if (File.Exists(DataCenter.Hotline_Path))
            {
                C_Log.Print("Hotline  HaveFile");
                HotlineInformation.Visibility = Visibility.Visible;
                Grid_NoInformation.Visibility = Visibility.Hidden;

                string readFile = File.ReadAllText(DataCenter.Hotline_Path);
                C_Log.Print("Hotline  File:" + readFile);
                // The record is expected as state JSON, selected state, country JSON and hotline
                // JSON separated by '$'. Parts past index 3 are ignored, and missing parts leave
                // their fields empty. No part may itself contain '$', or every later part shifts
                // position.
                string[] temp = readFile.Split('$');
                for (int i = 0; i < temp.Length; i++)
                {
                    if (i == 0)
                    {
                        RState = temp[0];
                        C_Log.Print("Hotline  State:" + RState);
                        // A null result leaves the combo box empty, and the next step then falls
                        // back to DataCenter.State.
                        List<HotLine_List_State> State_Parse = DataCenter.JsonDeserialize<List<HotLine_List_State>>(temp[0]);
                        if (State_Parse != null)
                        {
                            CB_hotlineLocation.Items.Clear();
                            foreach (HotLine_List_State State in State_Parse)
                            {
                                CB_hotlineLocation.Items.Add(State.state);
                            }
                        }
                    }
                    else if (i == 1)
                    {
                        try
                        {
                            // Without a parsed state list there would be nothing to match the
                            // saved selection against, so the default DataCenter.State entries are
                            // loaded first.
                            if (CB_hotlineLocation.Items.Count == 0)
                            {
                                //first-launch
                                foreach (string state in DataCenter.State)
                                {
                                    CB_hotlineLocation.Items.Add(state);
                                }
                                CB_hotlineLocation.SelectedIndex = 0;
                            }
                            RSelect = temp[1];
                            C_Log.Print("Hotline  State Select:" + RSelect);
                            // Any selection event raised here makes no query, because Load_File is
                            // still true.
                            CB_hotlineLocation.SelectedItem = temp[1];
                        }
                        catch (Exception)
                        { }
                    }
                    else if (i == 2)
                    {
                        RCountry = temp[2];
                        C_Log.Print("Hotline  Country:" + RCountry);
                        // The fallback to an empty list keeps the Find calls in the next step
                        // working when the country JSON does not parse.
                        Hotline_country = DataCenter.JsonDeserialize<List<ServiceLocation_Country>>(temp[2]) ?? new List<ServiceLocation_Country>();
                        // Mirrors Query_ServiceLoaction, which adds Australia to the list but not
                        // to RCountry, so the restored map matches the one built online.
                        if(temp[1] == "Oceania")
                        {
                            Hotline_country.Add(new ServiceLocation_Country() {
                                ID = "9",
                                Country = "Australia"
                            });
                        }
                    }
                    else if (i == 3)
                    {
                        RData = temp[3];
                        C_Log.Print("Hotline  Data:" + RData);
                        List<HotLine_Store> hotline_list = DataCenter.JsonDeserialize<List<HotLine_Store>>(temp[3]);
                        if (hotline_list != null)
                        {
                            // top_margin stays 0; vertical spacing comes only from the row panel
                            // margins set below.
                            double left_margin = 0, top_margin = 0;
                            // Shared layout bookkeeping in DataCenter is reset before a new set of
                            // cards is built.
                            DataCenter.PreStack_Hotline_ListHeight.Clear();
                            DataCenter.Hotline_List_Count = 0;
                            StackPanel x = new StackPanel();
                            x.Orientation = System.Windows.Controls.Orientation.Horizontal;
                            for (int h = 0; h < hotline_list.Count; h++)
                            {
                                ServiceLocation_Country country_ref = Hotline_country.Find(c => c.ID == hotline_list[h].country);
                                // A match with a null ID counts as no match, and CountryName is
                                // then left unset.
                                if (country_ref.ID != null)
                                {
                                    hotline_list[h].CountryName = country_ref.Country;
                                }

                                UC_Hotline_Component uc = new UC_Hotline_Component(hotline_list[h]);
                                uc.HorizontalAlignment = HorizontalAlignment.Left;
                                uc.VerticalAlignment = VerticalAlignment.Top;
                                // Even indexes start a row at left offset 0, and odd indexes sit
                                // 40 to the right and close the row. For three entries: h=0 goes
                                // into panel A, which is added with top margin 60; h=1 joins A and
                                // panel B is created; h=2 goes into B, which is added with top
                                // margin 40.
                                if (h % 2 != 0)
                                    left_margin = 40;
                                else
                                    left_margin = 0;

                                uc.Margin = new Thickness(left_margin, top_margin, 0, 0);
                                x.Children.Add(uc);
                                if (h % 2 != 0)
                                {
                                    x = new StackPanel();
                                    x.Orientation = System.Windows.Controls.Orientation.Horizontal;
                                }
                                else
                                {
                                    // Only the first row (indexes 0 and 1) gets the larger top gap
                                    // of 60.
                                    if (h < 2)
                                        x.Margin = new Thickness(0, 60, 0, 0);
                                    else
                                        x.Margin = new Thickness(0, 40, 0, 0);

                                    // A row panel is added to the grid when its first card goes
                                    // in, so an odd last card is still shown.
                                    Grid_Hotline.Children.Add(x);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // The wait cursor set here is reset at the end of the constructor, after the
                // synchronous state query returns.
                Mouse.OverrideCursor = Cursors.Wait;

                HotlineInformation.Visibility = Visibility.Hidden;
                Grid_NoInformation.Visibility = Visibility.Visible;
                Grid_TimeZoneError.Visibility = Visibility.Hidden;
                Text_TimeZoneError.Visibility = Visibility.Hidden;
                // Uses type "Hotline" and action get_state; the resulting list leaves index 0
                // selected, which the selection handler ignores.
                Query_HotLine("Hotline", "get_state");
            }
            

            // Covers the case where neither the cache nor the get_state query produced any states,
            // for example when offline.
            if (CB_hotlineLocation.Items.Count == 0)
            {
                //first-launch
               foreach (string state in DataCenter.State)
                {
                    CB_hotlineLocation.Items.Add(state);
                }
                CB_hotlineLocation.SelectedIndex = 0;
            }
            // From here on, selection changes trigger hotline queries.
            Load_File = false;
            string region = GlobalizationPreferences.HomeGeographicRegion;
            // For home region "CN" the Quick Assist button is hidden.
            if (region == "CN")
            {
                btn_QuickAssist.Visibility = Visibility.Hidden;
            }
            else
            {
                btn_QuickAssist.Visibility = Visibility.Visible;
            }
            C_Log.Print("OS region : " + region.ToString());

            Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// Removes the shared DataCenter._Hotline instance from the main page and shows Main_First
        /// again; UserControl_UnLoaded does the same.
        /// </summary>
        private void Close_button(object sender, RoutedEventArgs e)
        {
            DataCenter._mainWindow.MainPage.Children.Remove(DataCenter._Hotline);
            DataCenter._mainWindow.Main_First.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Posts a request synchronously on the calling thread and handles the reply by action.
        /// get_state refills the combo box, and get_list rebuilds the cards and rewrites the cache.
        /// The state field is added to the JSON body only when state is non-empty. WebException is
        /// handled here; other exceptions reach the caller.
        /// </summary>
        void Query_HotLine(string type, string action, string state = null)
        {
            C_Log.Print(string.Format("Hotline Query:type:{0},action:{1},state:{2}", type, action, state));
            string webHotline = "";
            ApiRequest_ServiceLocation request = new ApiRequest_ServiceLocation(null);

            if (action == "get_state")
            {
                var HotlineInfo = new
                {
                    type = type,
                    action = action
                };
                request.AwsApiGatewayRequest.JsonData = JsonConvert.SerializeObject(HotlineInfo);
            }
            else if (action == "get_list")
            {
                if (string.IsNullOrEmpty(state))
                {
                    var HotlineInfo = new
                    {
                        type = type,
                        action = action
                    };
                    request.AwsApiGatewayRequest.JsonData = JsonConvert.SerializeObject(HotlineInfo);
                }
                else
                {
                    var HotlineInfo = new
                    {
                        type = type,
                        action = action,
                        state = state
                    };
                    request.AwsApiGatewayRequest.JsonData = JsonConvert.SerializeObject(HotlineInfo);
                }
            }

            try
            {
                // GetPostResponse also receives the raw type, action and state besides the
                // JsonData body set above.
                using (Stream stream = request.GetPostResponse(type,action,state).GetResponseStream())
                {
                    if (stream != null)
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            webHotline = reader.ReadToEnd();
                            C_Log.Print("Hotline Response:" + webHotline);
                            // A readable reply clears the no-internet and time-zone error panels
                            // before parsing.
                            _NoInternet.Visibility = System.Windows.Visibility.Hidden;
                            Grid_TimeZoneError.Visibility = Visibility.Hidden;
                            Text_TimeZoneError.Visibility = Visibility.Hidden;

                            if (action == "get_state")
                            {
                                List<HotLine_List_State> State_Parse = DataCenter.JsonDeserialize<List<HotLine_List_State>>(webHotline);
                                if (State_Parse != null)
                                {
                                    C_Log.Print("Hotline get_state");
                                    RState = webHotline;
                                    CB_hotlineLocation.Items.Clear();
                                    foreach (HotLine_List_State State in State_Parse)
                                    {
                                        CB_hotlineLocation.Items.Add(State.state);
                                    }
                                    // Index 0 is the entry the selection handler skips, so no list
                                    // is fetched until the user picks another state.
                                    CB_hotlineLocation.SelectedIndex = 0;
                                }
                            }   
                            else if (action == "get_list")
                            {
                                // RData is updated even if the reply does not parse, but the cache
                                // file is written only when parsing succeeds.
                                RData = webHotline;
                                List<HotLine_Store> hotline_list = DataCenter.JsonDeserialize<List<HotLine_Store>>(webHotline);
                                if (hotline_list != null)
                                {
                                    C_Log.Print("Hotline get_list");
                                    HotlineInformation.Visibility = Visibility.Visible;
                                    Grid_NoInformation.Visibility = Visibility.Hidden;
                                    Grid_TimeZoneError.Visibility = Visibility.Hidden;
                                    Text_TimeZoneError.Visibility = Visibility.Hidden;
                                    // Runs before the layout so that Hotline_country holds the
                                    // names for the chosen state and RCountry is current when the
                                    // record is written.
                                    Query_ServiceLoaction("Service Location", "get_country", null, state, null, null);

                                    // Old cards are removed before the new list is laid out; the
                                    // layout below matches the constructor's restore path.
                                    Grid_Hotline.Children.Clear();
                                    double left_margin = 0, top_margin = 0;
                                    ServiceLocation_Country country_ref = new ServiceLocation_Country();
                                    DataCenter.PreStack_Hotline_ListHeight.Clear();
                                    DataCenter.Hotline_List_Count = 0;
                                    StackPanel x = new StackPanel();
                                    x.Orientation = System.Windows.Controls.Orientation.Horizontal;
                                    for (int i = 0; i < hotline_list.Count; i++)
                                    {
                                        country_ref = Hotline_country.Find(c => c.ID == hotline_list[i].country);
                                        if (country_ref.ID != null)
                                        {
                                            hotline_list[i].CountryName = country_ref.Country;
                                        }

                                        UC_Hotline_Component uc = new UC_Hotline_Component(hotline_list[i]);
                                        uc.HorizontalAlignment = HorizontalAlignment.Left;
                                        uc.VerticalAlignment = VerticalAlignment.Top;
                                        if (i % 2 != 0)
                                            left_margin = 40;
                                        else
                                            left_margin = 0;

                                        uc.Margin = new Thickness(left_margin, top_margin, 0, 0);
                                        x.Children.Add(uc);
                                        if (i % 2 != 0)
                                        {
                                            x = new StackPanel();
                                            x.Orientation = System.Windows.Controls.Orientation.Horizontal;
                                        }
                                        else
                                        {
                                            if (i < 2)
                                                x.Margin = new Thickness(0, 60, 0, 0);
                                            else
                                                x.Margin = new Thickness(0, 40, 0, 0);

                                            Grid_Hotline.Children.Add(x);
                                        }
                                    }

                                    // The field order must match the indexes the constructor reads
                                    // after splitting on '$'.
                                    string record = RState + "$" + RSelect + "$" + RCountry + "$" + RData;
                                    C_Log.Print(string.Format("Hotline Record State:{0},Select:{1},Country:{2},Data:{3}", RState, RSelect, RCountry, RData));
                                    try
                                    {
                                        File.WriteAllText(DataCenter.Hotline_Path, record);
                                    }
                                    catch (Exception)
                                    {
                                        C_Log.Print("WriteAllText exception file: " + DataCenter.Hotline_Path);
                                        if (File.Exists(DataCenter.Hotline_Path))
                                        {
                                            try
                                            {
                                                File.Delete(DataCenter.Hotline_Path);
                                                System.Threading.Thread.Sleep(100);
                                                File.WriteAllText(DataCenter.Hotline_Path, record);
                                                C_Log.Print("WriteAllText exception file rewrite successfully");
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // An empty body or the literal "false" only gets logged as a failure; no panel is
                // changed.
                if (!string.IsNullOrEmpty(webHotline) && webHotline != "false")
                {
                    C_Log.Print("Hotline Success");
                    _NoInternet.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    C_Log.Print("Hotline Failed(1)");
                }
            }
            catch (WebException ex)
            {
                // Connectivity is checked to tell a missing connection from a server-side error,
                // and each case is reported with its own tag.
                string str_HttpResult = "";
                C_Log.Print("Query Hotline Failed(2):" + ex.ToString());
                if (Cs_Web.Check_Internet_Conn())
                {
                    this._NoInternet.Visibility = System.Windows.Visibility.Hidden;
                    // The 403 status is detected from the exception message text.
                    if (ex.Message.Contains("403"))
                    {
                        using (var e = ex.Response.GetResponseStream())
                        {
                            using (StreamReader readstream = new StreamReader(e))
                            {
                                str_HttpResult = readstream.ReadToEnd();
                                // A 403 body containing "earlier than" or "later than" is parsed
                                // as an errorMesage, and its message is shown in the time-zone
                                // error panel in place of any cards.
                                if (str_HttpResult.Contains("earlier than") || str_HttpResult.Contains("later than"))
                                {
                                    errorMesage error = DataCenter.JsonDeserialize<errorMesage>(str_HttpResult);
                                    Text_TimeZoneError.Text = error.message;
                                    Grid_TimeZoneError.Visibility = Visibility.Visible;
                                    Text_TimeZoneError.Visibility = Visibility.Visible;
                                    Grid_NoInformation.Visibility = Visibility.Hidden;
                                    Grid_Hotline.Children.Clear();

                                    string strRecord = "Contact Us_Hotline_Web_Error_ERRORTIME";
                                    byte[] SendByte2 = Encoding.UTF8.GetBytes(strRecord);
                                    // CMD_ActionData keeps its first 8 bytes and gets the tag
                                    // copied in after them, then is sent with ID 9999.
                                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + SendByte2.Length);
                                    Array.Copy(SendByte2, 0, DataCenter.CMD_ActionData, 8, SendByte2.Length);
                                    CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                }
                                else
                                {
                                    string strRecord = "Contact Us_Hotline_Web_Error_403";
                                    byte[] SendByte = Encoding.UTF8.GetBytes(strRecord);
                                    // "Contact Us_Hotline_Web_Error_403" is 32 UTF-8 bytes, so the
                                    // array becomes 40 bytes long.
                                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + SendByte.Length);
                                    Array.Copy(SendByte, 0, DataCenter.CMD_ActionData, 8, SendByte.Length);
                                    CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other WebException while online is reported as 600.
                        string strRecord = "Contact Us_Hotline_Web_Error_600";
                        byte[] SendByte = Encoding.UTF8.GetBytes(strRecord);
                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + SendByte.Length);
                        Array.Copy(SendByte, 0, DataCenter.CMD_ActionData, 8, SendByte.Length);
                        CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                        C_Log.Print("600: " + ex.ToString());
                    }
                }
                else
                {
                    // Without a connection the no-internet panel is shown and the NOINTERNET tag
                    // is sent.
                    this._NoInternet.Visibility = System.Windows.Visibility.Visible;
                    string strRecord1 = "Contact Us_Hotline_Web_Error_NOINTERNET";
                    byte[] SendByte1 = Encoding.UTF8.GetBytes(strRecord1);
                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + SendByte1.Length);
                    Array.Copy(SendByte1, 0, DataCenter.CMD_ActionData, 8, SendByte1.Length);
                    CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                }
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Posts a JSON body with type, action, category and state. country and city go only to
        /// GetPostResponse. For get_country, the reply is an array of objects whose property names
        /// are IDs and whose values are names. Hotline_country and RCountry are rebuilt from it,
        /// and any exception is reported as 601.
        /// </summary>
        void Query_ServiceLoaction(string type, string action, string category = null, string state = null, string country = null, string city = null)
        {
            C_Log.Print(string.Format("Hotline Query Country:type:{0},action:{1},category:{2},state:{3}",type,action,category,state));
            string webHotline = "";
            ApiRequest_ServiceLocation request = new ApiRequest_ServiceLocation(null);

            
            var HotlineInfo = new
            {
                type = type,
                action = action,
                category = category,
                state = state
            };
            request.AwsApiGatewayRequest.JsonData = JsonConvert.SerializeObject(HotlineInfo);

            try
            {
                using (Stream stream = request.GetPostResponse(type, action, category,state,country,city).GetResponseStream())
                {
                    if (stream != null)
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            webHotline = reader.ReadToEnd();
                            C_Log.Print("Hotline GetCountry:" + webHotline);

                            if (action == "get_country")
                            {
                                // The list is cleared before parsing, so a failure partway through
                                // leaves it partly filled.
                                Hotline_country.Clear();
                                #region "Solution 2 : Newtonsoft.Json.Linq"
                                // Wrapping the reply under a property lets JObject.Parse accept a
                                // top-level array. A reply that is not an array of objects fails
                                // on the casts below and ends in the catch.
                                JObject o = JObject.Parse("{\"Test\":" + webHotline + "}");
                                RCountry = "[";
                                foreach (JProperty property in o.Properties())
                                {
                                    foreach (var m in (property.Value as JArray))
                                    {
                                        foreach (JProperty n in (m as JObject).Properties())
                                        {
                                            var x = n.Name;
                                            var xx = n.Value.ToString();
                                            // Each ID/name pair is written as an object with ID
                                            // and Country keys, the shape the constructor
                                            // deserializes into ServiceLocation_Country. For
                                            // example, [{"1":"Japan","2":"Korea"}] gives two list
                                            // entries and two objects in RCountry.
                                            RCountry += "{\"ID\":\"" + n.Name + "\",\"Country\":\"" + n.Value.ToString() + "\"},";
                                            Hotline_country.Add(new ServiceLocation_Country()
                                            {
                                                ID = n.Name,
                                                Country = n.Value.ToString()
                                            });
                                        }
                                    }
                                }
                                // Australia goes into the list only, not into RCountry; the
                                // constructor adds it again when restoring an Oceania record.
                                if (state == "Oceania")
                                {
                                    Hotline_country.Add(new ServiceLocation_Country()
                                    {
                                        ID = "9",
                                        Country = "Australia"
                                    });
                                }
                                RCountry += "]";
                                C_Log.Print("Hotline RCountry:" + RCountry);
                                #endregion
                            }
                        }
                    }
                }
                // An empty reply or "false" shows a message box; a non-empty reply needs no
                // further step here.
                if (!string.IsNullOrEmpty(webHotline) && webHotline != "false")
                {

                }
                else
                {
                    MessageBox.Show("Not found!!");
                }
            }
            catch (Exception ex)
            {
                string strRecord = "Contact Us_Hotline_Web_Error_601";
                byte[] SendByte = Encoding.UTF8.GetBytes(strRecord);
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + SendByte.Length);
                Array.Copy(SendByte, 0, DataCenter.CMD_ActionData, 8, SendByte.Length);
                CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                C_Log.Print("601: " + ex.ToString());
            }
        }

        /// <summary>
        /// Same steps as Close_button, so the control's container reacts the same way when it is
        /// unloaded by other means.
        /// </summary>
        private void UserControl_UnLoaded(object sender, RoutedEventArgs e)
        {
            DataCenter._mainWindow.MainPage.Children.Remove(DataCenter._Hotline);
            DataCenter._mainWindow.Main_First.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Reports the click and sends the two record commands, then needs a connection. The init
        /// reply must be "True". If the Exist reply is also "True", Quick Assist is launched
        /// through its URI. Otherwise an install thread is started (unless one is running) and a
        /// launch is still tried. Replies are UTF-8 text compared with "True". The cursor is reset
        /// on every path.
        /// </summary>
        private async void QuickAssist_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("Hotline Qucik Assist");
            byte[] SendByte = Encoding.UTF8.GetBytes("Contact Us_Hotline_Quick_Assist_Click");
            Array.Resize(ref DataCenter.CMD_ActionData, 8 + SendByte.Length);
            Array.Copy(SendByte, 0, DataCenter.CMD_ActionData, 8, SendByte.Length);
            CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);

            Mouse.OverrideCursor = Cursors.Wait;
            //send record data
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SendReocrdData_QuickAssist);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_RecordData_QuickAssist);

            if (Cs_Web.Check_Internet_Conn())
            {
                _NoInternet.Visibility = System.Windows.Visibility.Hidden;

                byte[] ReturnByte = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_QuickAssist_Init);
                string str_QuickAssist_Init = Encoding.UTF8.GetString(ReturnByte);
                C_Log.Print("Hotline Qucik Assist Init:" + str_QuickAssist_Init);
                // Any init reply other than "True" ends the click without a launch attempt.
                if (str_QuickAssist_Init == "True")
                {
                    byte[] ReturnByte1 = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_QuickAssist_Exist);
                    string str_QuickAssist_Exist = Encoding.UTF8.GetString(ReturnByte1);
                    C_Log.Print("Hotline Qucik Assist Exist:" + str_QuickAssist_Exist);
                    if (str_QuickAssist_Exist == "True")
                    {
                        try
                        {
                            // Launching only when no QuickAssist process exists avoids opening a
                            // second window; launch errors are swallowed.
                            if (System.Diagnostics.Process.GetProcessesByName("QuickAssist").Length == 0)
                            {
                                await Windows.System.Launcher.LaunchUriAsync(new Uri("ms-quick-assist://"));
                                C_Log.Print("Hotline Qucik Assist Launcher");
                            }
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        if (!Install_QuickAsssist)
                        {
                            C_Log.Print("Hotline Qucik Assist Install");
                            // The install request runs on its own thread so the UI thread is not
                            // blocked while it waits for the reply.
                            System.Threading.Thread thread_Install = new System.Threading.Thread(new System.Threading.ThreadStart(Install));
                            thread_Install.Start();
                        }
                        else
                        {
                            C_Log.Print("Hotline Qucik Assist Installing");
                        }

                        try
                        {
                            if (System.Diagnostics.Process.GetProcessesByName("QuickAssist").Length == 0)
                            {
                                await Windows.System.Launcher.LaunchUriAsync(new Uri("ms-quick-assist://"));
                                C_Log.Print("!Install_QuickAsssist: Hotline Qucik Assist Launcher");
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            else
            {
                _NoInternet.Visibility = System.Windows.Visibility.Visible;
            }
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// Runs on the worker thread from QuickAssist_Click and touches no UI; it only sets the
        /// busy flag around the install request and logs the result.
        /// </summary>
        private void Install()
        {
            Install_QuickAsssist = true;
            byte[] ReturnByte = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_QuickAssist_Install);
            QuickAssist_Install = Encoding.UTF8.GetString(ReturnByte);
            if (QuickAssist_Install == "True")
            {
                C_Log.Print("Hotline Qucik Assist Install Success");
            }
            else
            {
                C_Log.Print("Hotline Qucik Assist Install Failed");
            }
            Install_QuickAsssist = false;
        }

        /// <summary>
        /// Ignores index 0 and every change made while loading the cache. Otherwise it hides any
        /// time-zone error and shows the no-information panel if no cards exist yet. It then
        /// queries the hotline list for the chosen state when a connection is present. Exceptions
        /// from the query are logged, and the current cards stay.
        /// </summary>
        private void CB_hotlineLocation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            C_Log.Print("Hotline Select Change");
            if (CB_hotlineLocation.SelectedIndex != 0 && !Load_File)
            {
                if (Grid_TimeZoneError.Visibility == Visibility.Visible)
                {
                    Grid_TimeZoneError.Visibility = Visibility.Hidden;
                    Text_TimeZoneError.Visibility = Visibility.Hidden;
                }

                if (Grid_Hotline.Children.Count == 0)
                {
                    Grid_NoInformation.Visibility = Visibility.Visible;
                }

                if (Cs_Web.Check_Internet_Conn())
                {
                    try
                    {
                        // The selected item text serves as both the cached selection and the state
                        // sent in the get_list request.
                        RSelect = CB_hotlineLocation.SelectedItem.ToString();
                        C_Log.Print("Hotline Select:" + RSelect);
                        Query_HotLine("Hot Line", "get_list", CB_hotlineLocation.SelectedItem.ToString());

                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("Hotline EX:" + ex.ToString());
                    }
                }
                else
                {
                    C_Log.Print("Hotline No Internet(1)");
                    this._NoInternet.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Shows the no-internet panel through Dispatcher.BeginInvoke when the connection check
        /// fails, so it can run off the UI thread, and then aborts thread_Net.
        /// </summary>
        private void Connect()
        {
            if (!Cs_Web.Check_Internet_Conn())
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    this._NoInternet.Visibility = System.Windows.Visibility.Visible;
                    C_Log.Print("Hotline No Internet(2)");

                }));
            }
            thread_Net.Abort();
        }
        
    }
}
