/*
 * Shows a WPF page of support hotline entries, laid out two cards per row, either for a chosen
 * location or in the China layout. Data comes from a web service through Query_HotLine and
 * Query_ServiceLoaction, and from cache files. One cache is a '$'-joined record of the state list,
 * the selected state, the country JSON and the hotline JSON; the others hold the country and
 * product-line tables, and these are refetched when their file was last written before today. The
 * constructor loads the record cache and fills the location combo box, then UserControl_Loaded
 * decides, by language and connectivity, whether to draw from cache or query again. Shared fields
 * hold the country and product-line tables that turn IDs in hotline entries into names, plus the
 * R-prefixed strings that are joined back into the cache after each successful list query.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using UC_Dynamic;
using ixleRex;
using C_Log = ixleRex.C_Log;
using Newtonsoft.Json.Linq;
using Windows.System;

namespace UC_Dynamic
{
    public partial class UC_Hotline : UserControl
    {

        /// <summary>
        /// Country ID-to-name table used to fill CountryName on each hotline entry. It is filled
        /// from the web, from the country cache file, from the record cache's third field or from a
        /// get_country reply. Several paths load it again whenever it holds fewer than 90 entries.
        /// </summary>
        List<cs_Struct.ServiceLocation_Country> Hotline_country = new List<cs_Struct.ServiceLocation_Country>();
        /// <summary>
        /// Product-line ID-to-name table, used to replace the comma-separated IDs in each entry's
        /// Product_line_id with names. Every lookup checks the Find result for null and for a null
        /// ID before using it.
        /// </summary>
        List<cs_Struct.Productline_Data> Hotline_productline_lookup_table = new List<cs_Struct.Productline_Data>();
        /// <summary>
        /// Worker thread field that Connect aborts after its check. It must be assigned before
        /// Connect runs, or the Abort call throws NullReferenceException.
        /// </summary>
        Thread thread_Net;



        string RSelect = "";   // store state
        string RState = "";    // store state data
        string RData = "";    //  store hotline data
        string RCountry = "";    //  store Country
        /// <summary>
        /// True while the constructor fills and selects the location combo box, so
        /// CB_hotlineLocation_SelectionChanged ignores the selection changes raised by that setup
        /// and sends no query. The constructor sets it to false as its last setup step.
        /// </summary>
        Boolean Load_File = true;
        /// <summary>
        /// Set by Install for the length of the blocking host install request, so a second click
        /// does not start another install thread while one is running.
        /// </summary>
        bool Install_QuickAsssist;
        /// <summary>
        /// Text reply from the host's install command; "True" is logged as success and anything
        /// else as failure.
        /// </summary>
        string QuickAssist_Install = "";
        /// <summary>
        /// Last parsed country table, in the wrapped {"CountryTable": [...]} form when it comes
        /// from the web or from the country cache.
        /// </summary>
        JObject jo_get_list;
        JObject jo_get_productlist;
        /// <summary>
        /// Set when the server rejected a request with a 403 whose body says the PC clock is
        /// earlier or later than allowed. Any readable reply clears it, and so does picking another
        /// location.
        /// </summary>
        bool bPCTimerError;

        /// <summary>
        /// Path of the '$'-joined record cache. The constructor picks it by display LCID,
        /// UserControl_Loaded picks it again by DataCenter.lang, and Query_HotLine writes to
        /// whichever path is current at the time.
        /// </summary>
        string Hotline_Path = string.Empty;



        /// <summary>
        /// Builds the page from the record cache when one exists. The country table is loaded first
        /// so that IDs in the hotline data can be named, then each '$' field is applied in turn.
        /// Without a cache, get_state is queried to fill the combo box; that branch sets the Wait
        /// cursor, and the cursor is reset to Arrow at the end.
        /// </summary>
        public UC_Hotline()
        {
            InitializeComponent();
            if (DataCenter.PlatformInfo.DisplayLCID.ToString() == "1049") //Russian
            {
                btn_QuickAssist.Width = 330;
            }
            // LCID 2052 selects the China record cache; every other display language shares the
            // global cache.
            if (DataCenter.PlatformInfo.DisplayLCID.ToString() == "2052")
            {
                Hotline_Path = DataCenter.Hotline_cn_Path;
            }
            else
            {
                Hotline_Path = DataCenter.Hotline_global_Path;
            }

            if (File.Exists(Hotline_Path))
            {
                try
                {
                    // The list is new at this point, so this always loads the country table, from
                    // file or web, before the cache fields are parsed.
                    if (Hotline_country.Count < 90)
                    {
                        Get_Hotline_country();
                    }
                }
                catch (Exception)
                {
                    C_Log.Print("UC_Hotline Get_Hotline_country exception");
                }
               
                C_Log.Print("Hotline  HaveFile");
                this.HotlineInformation.Visibility = Visibility.Visible;
                this.Grid_NoInformation.Visibility = Visibility.Collapsed;
                string data = File.ReadAllText(Hotline_Path);
                
                C_Log.Print("Hotline  File:" + data);
                // Record layout is state-list JSON $ selected state $ country JSON $ hotline JSON,
                // the order Query_HotLine writes it in. For example "S$Asia$C$H" splits into four
                // fields. A record with fewer fields skips the later steps, because each branch
                // keys on its index. The fields must not contain '$', or the later indices shift.
                string[] result = data.Split('$');

                for (int x = 0; x < result.Length; x++)
                {
                    if (x == 0)
                    {
                        RState = result[0];   //state
                        C_Log.Print("Hotline  State:" + RState);
                        // Field 0 is the raw get_state reply. A null result leaves the combo box
                        // untouched, and the next field then falls back to DataCenter.State.
                        List<cs_Struct.HotLine_List_State> list = DataCenter.JsonDeserialize<List<cs_Struct.HotLine_List_State>>(result[0]);
                        if (list != null)
                        {
                            this.CB_hotlineLocation.Items.Clear();
                            foreach (cs_Struct.HotLine_List_State item in list)
                            {
                                this.CB_hotlineLocation.Items.Add(item.state);
                            }

                        }
                    }
                    else if (x == 1)
                    {
                        try
                        {
                            // If field 0 gave no items, the built-in DataCenter.State list is
                            // used, so the saved state in field 1 has items to be matched against.
                            if (CB_hotlineLocation.Items.Count == 0)
                            {
                                foreach (string item in DataCenter.State)
                                {
                                    this.CB_hotlineLocation.Items.Add(item);
                                }
                                CB_hotlineLocation.SelectedIndex = 0;
                            }
                            RSelect = result[1];
                            C_Log.Print("Hotline  State Select:" + RSelect);
                            // Selecting the saved state can raise SelectionChanged, but Load_File
                            // is still true here, so no query is sent.
                            this.CB_hotlineLocation.SelectedItem = result[1];
                        }
                        catch { }
                    }
                    else if (x == 2)
                    {
                        RCountry = result[2];
                        C_Log.Print("Hotline  Country:" + RCountry);
                        // Under 20 entries, the country list is taken from the cache's third
                        // field. If that field is empty or invalid the list becomes empty.
                        if (Hotline_country.Count < 20)
                        {
                            Hotline_country = DataCenter.JsonDeserialize<List<cs_Struct.ServiceLocation_Country>>(result[2]) ?? new List<cs_Struct.ServiceLocation_Country>();
                        }
                        // For the Oceania state, an Australia entry with ID "9" is appended, so
                        // entries that carry country 9 get a name even when the cached table lacks
                        // it.
                        if (result[1] == "Oceania")
                        {
                            Hotline_country.Add(new cs_Struct.ServiceLocation_Country { ID = "9", Country = "Australia" });
                        }
                    }
                    else if (x == 3)
                    {
                        RData = result[3];   //hotline data
                        C_Log.Print("Hotline  Data:" + RData);
                        // Field 3 is the raw get_list reply; each entry in it becomes one
                        // UC_Hotline_Component card.
                        List<cs_Struct.HotLine_Store> hotline_list = DataCenter.JsonDeserialize<List<cs_Struct.HotLine_Store>>(result[3]);
                        if (hotline_list != null)
                        {
                            // Top stays 0 for every card; the vertical spacing comes from each row
                            // panel's margin instead.
                            double Left = 0;
                            double Top = 0;
                            // The shared height list and count are reset before any card is
                            // created, so values left by an earlier render do not carry over.
                            DataCenter.PreStack_Hotline_ListHeight.Clear();
                            DataCenter.Hotline_List_Count = 0;
                            StackPanel stack;
                            stack = new StackPanel();
                            stack.Orientation = Orientation.Horizontal;
                            // Field 2 may have replaced the country list, so both tables are made
                            // non-null before the Find calls below.
                            if (this.Hotline_country == null)
                            {
                                Hotline_country = new List<cs_Struct.ServiceLocation_Country>();
                            }
                            if (this.Hotline_productline_lookup_table == null)
                            {
                                Hotline_productline_lookup_table = new List<cs_Struct.Productline_Data>();
                            }
                            for (int i = 0; i < hotline_list.Count; i++)
                            {
                                // An entry whose country ID has a match in the table gets its
                                // display name; otherwise CountryName keeps whatever the
                                // deserializer gave it.
                                cs_Struct.ServiceLocation_Country country = this.Hotline_country.Find(c => c.ID == hotline_list[i].country);
                                if (country.ID != null)
                                {
                                    hotline_list[i].CountryName = country.Country;
                                }

                                UC_Hotline_Component data2 = new UC_Hotline_Component(hotline_list[i]);
                                data2.HorizontalAlignment = HorizontalAlignment.Left;
                                data2.VerticalAlignment = VerticalAlignment.Top;
                                // Cards pair up in horizontal rows. Even indices sit flush left
                                // and open a row, and odd indices sit 40 to the right of their
                                // partner. For 5 entries the rows hold (0,1), (2,3) and (4).
                                if (i % 2 != 0)
                                {
                                    Left = 40;
                                }
                                else
                                {
                                    Left = 0;
                                }
                                data2.Margin = new Thickness(Left, Top, 0, 0);
                                stack.Children.Add(data2);

                                // After an odd index the row is full, so a new panel is started
                                // for the next pair. An even index adds its panel to Grid_Hotline
                                // at once, which means a trailing single card is still shown.
                                if (i % 2 != 0)
                                {
                                    stack = new StackPanel();
                                    stack.Orientation = Orientation.Horizontal;
                                }
                                else
                                {
                                    // Only the first row (index 0) gets a top margin of 60; every
                                    // later row gets 40.
                                    if (i < 2)
                                    {
                                        stack.Margin = new Thickness(0, 60, 0, 0);
                                    }
                                    else
                                    {
                                        stack.Margin = new Thickness(0, 40, 0, 0);
                                    }

                                    this.Grid_Hotline.Children.Add(stack);
                                }
                            }

                        }
                    }
                }
            }
            else
            {
                //update data
                Mouse.OverrideCursor = Cursors.Wait;
                // There is no cache yet, so the info panel is hidden and get_state is requested to
                // fill the location list.
                this.HotlineInformation.Visibility = Visibility.Collapsed;
                this.Grid_NoInformation.Visibility = Visibility.Visible;
                this.Grid_TimeZoneError.Visibility = Visibility.Collapsed;
                this.Text_TimeZoneError.Visibility = Visibility.Collapsed;
                // For Chinese the query passes "cn" as lang. The get_state body itself carries
                // only type and action.
                if (DataCenter.lang == "cn")
                {
                    Query_HotLine("Hotline", "get_state", null, null, "cn");
                }
                else
                {
                    Query_HotLine("Hotline", "get_state");
                }

            }
            // If neither the cache nor the get_state reply filled the combo box, DataCenter.State
            // is used, with its first entry selected.
            if (CB_hotlineLocation.Items.Count == 0)
            {
                foreach (string item in DataCenter.State)
                {
                    this.CB_hotlineLocation.Items.Add(item);
                }
                CB_hotlineLocation.SelectedIndex = 0;
            }
            // From here on, selection changes made by the user send queries.
            Load_File = false;
            // Both branches collapse the Quick Assist button, so the region only reaches the log
            // line below.
            if (DataCenter.homeGeographicRegion == "CN")
            {
                btn_QuickAssist.Visibility = Visibility.Collapsed;
            }
            else
            {
				btn_QuickAssist.Visibility = Visibility.Collapsed;
			}
			C_Log.Print("OS region : " + DataCenter.homeGeographicRegion.ToString());
            // Clears the Wait cursor that the no-cache branch set.
            Mouse.OverrideCursor = Cursors.Arrow;
        }


        /// <summary>
        /// Detaches the shared DataCenter._Hotline instance from the main page and shows the first
        /// page again. UserControl_UnLoaded runs the same two steps.
        /// </summary>
        private void Close_button(object sender, RoutedEventArgs e)
        {
            DataCenter._mainWindow.MainPage.Children.Remove(DataCenter._Hotline);
            DataCenter._mainWindow.Main_First.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Posts one hotline request synchronously and applies the reply on the calling thread,
        /// which updates UI elements directly. The action selects both the JSON body and how the
        /// reply is used: get_state fills the combo box, get_list draws the cards and rewrites the
        /// record cache, and get_productline_list refills and caches the product-line table. Web
        /// failures are mapped to error commands sent to the host.
        /// </summary>
        private void Query_HotLine(string type, string action, string category = null, string state = null, string lang = null)
        {
            C_Log.Print(string.Format("Hotline Query:type:{0},action:{1},state:{2}", type, action, state));
            string result = "";
            ApiRequest_ServiceLocation_CU firstSample = new ApiRequest_ServiceLocation_CU();
            if (action == "get_state")
            {   //get state
                // get_state sends only type and action. The anonymous-type member names become the
                // JSON keys, so the constructor's call sends
                // {"type":"Hotline","action":"get_state"}.
                var step = new { type, action };
                firstSample.AwsApiGatewayRequest.JsonData = Newtonsoft.Json.JsonConvert.SerializeObject(step);
            }
            else if (action == "get_list")
            {
                // Without a state, get_list is sent unfiltered, which is the form the China page
                // uses.
                if (string.IsNullOrEmpty(state))
                {
                    var step = new { type, action };
                    firstSample.AwsApiGatewayRequest.JsonData = Newtonsoft.Json.JsonConvert.SerializeObject(step);
                }
                else if (DataCenter.lang == "cn")
                {
                    // This branch keys on DataCenter.lang rather than on the lang parameter, and
                    // it sends lang in place of state.
                    var step = new { type, action, category, lang };
                    firstSample.AwsApiGatewayRequest.JsonData = Newtonsoft.Json.JsonConvert.SerializeObject(step);
                }
                else
                {
                    var step = new { type, action, category, state };
                    firstSample.AwsApiGatewayRequest.JsonData = Newtonsoft.Json.JsonConvert.SerializeObject(step);
                }
            }
            else if (action == "get_productline_list")
            {   //get productline list
                var step = new { type, action };
                firstSample.AwsApiGatewayRequest.JsonData = Newtonsoft.Json.JsonConvert.SerializeObject(step);
            }
            try
            {
                // The same arguments also go to GetPostResponse, in addition to JsonData. A
                // WebException from it jumps to the catch below and skips all reply handling.
                HttpWebResponse response_2 = (HttpWebResponse)firstSample.GetPostResponse(type, action, category, state, lang);

                using (Stream responseStream = response_2.GetResponseStream())
                {
                    if (responseStream != null)
                    {
                        using (StreamReader reader = new StreamReader(responseStream))
                        {
                            result = reader.ReadToEnd();   //read
                            C_Log.Print("Hotline Response:" + result);
                            // Any readable reply clears the offline and clock-error indicators
                            // before the action-specific handling runs.
                            _NoInternet.Visibility = Visibility.Collapsed;
                            Grid_TimeZoneError.Visibility = Visibility.Collapsed;
                            Text_TimeZoneError.Visibility = Visibility.Collapsed;
                            bPCTimerError = false;
                            if (action == "get_state")
                            {
                                // Only a reply that deserializes to a list replaces the combo box
                                // items and RState. RState then becomes field 0 of the next cache
                                // record.
                                List<cs_Struct.HotLine_List_State> ListData = DataCenter.JsonDeserialize<List<cs_Struct.HotLine_List_State>>(result);
                                if (ListData != null)
                                {
                                    C_Log.Print("Hotline get_state");
                                    RState = result;    //state
                                    this.CB_hotlineLocation.Items.Clear();
                                    foreach (cs_Struct.HotLine_List_State item in ListData)
                                    {
										// The server's "--select--" item is shown as the localized
										// T_CU_Item_Location text, which stays at index 0.
										if (item.state == "--select--")
										{
											this.CB_hotlineLocation.Items.Add((string)this.TryFindResource("T_CU_Item_Location"));
										}
										else
										{
											this.CB_hotlineLocation.Items.Add(item.state);
										}
									}
                                    // Index 0 is the placeholder, and the selection handler
                                    // ignores it, so this does not start a get_list query.
                                    CB_hotlineLocation.SelectedIndex = 0;
                                }
                            }
                            else if (action == "get_list")
                            {
                                // The raw reply becomes field 3 of the cache record written below.
                                RData = result;   //hotline
                                List<cs_Struct.HotLine_Store> hotline_list = DataCenter.JsonDeserialize<List<cs_Struct.HotLine_Store>>(result);
                                if (hotline_list != null)
                                {
                                    C_Log.Print("Hotline get_list");
                                    this.HotlineInformation.Visibility = Visibility.Visible;
                                    this.Grid_NoInformation.Visibility = Visibility.Collapsed;
                                    this.Grid_TimeZoneError.Visibility = Visibility.Collapsed;
                                    this.Text_TimeZoneError.Visibility = Visibility.Collapsed;
                                    bPCTimerError = false;
                                    // Pages that are not Chinese fetch the country table for this
                                    // state before drawing. This replaces Hotline_country and
                                    // RCountry, so the card names and field 2 of the cache both
                                    // match this state.
                                    if (DataCenter.lang != "cn")
                                    {
                                        this.Query_ServiceLoaction("Service Location", "get_country", null, state, null, null);
                                    }
                                    this.Grid_Hotline.Children.Clear();
                                    double Left = 0;
                                    double Top = 0;
                                    cs_Struct.ServiceLocation_Country country = new cs_Struct.ServiceLocation_Country();
                                    DataCenter.PreStack_Hotline_ListHeight.Clear();
                                    DataCenter.Hotline_List_Count = 0;
                                    StackPanel stack;
                                    stack = new StackPanel();
                                    stack.Orientation = Orientation.Horizontal;
                                    for (int i = 0; i < hotline_list.Count; i++)
                                    {
                                        // On the China page, country ID 9 is read as 10 before the
                                        // lookup.
                                        if ((DataCenter.lang == "cn") && (hotline_list[i].country == "9"))
                                        {
                                            hotline_list[i].country = "10";
                                        }
                                        country = this.Hotline_country.Find(x => x.ID == hotline_list[i].country);
                                        if (country.ID != null)
                                        {
                                            hotline_list[i].CountryName = country.Country;
                                        }

                                        // Product_line_id holds comma-separated IDs, and the
                                        // values "" and "0" are left as they are. Otherwise the
                                        // value is rebuilt from names: with table entries 3→A and
                                        // 7→B, "3,7" becomes "A,B". IDs that have no table entry
                                        // are dropped.
                                        if (hotline_list[i].Product_line_id != "" && hotline_list[i].Product_line_id != "0")
                                        {
                                            string[] productIdArray = hotline_list[i].Product_line_id.Split(',');
                                            if (productIdArray.Count() > 0)
                                            {
                                                hotline_list[i].Product_line_id = string.Empty;
                                                int count = 0;
                                                foreach (string productId in productIdArray)
                                                {
                                                    cs_Struct.Productline_Data product = this.Hotline_productline_lookup_table.Find(x => x.ID == productId);
                                                    if (product != null && product.ID != null)
                                                    {
                                                        count += 1;
                                                        if (count == productIdArray.Count())
                                                        {
                                                            hotline_list[i].Product_line_id += product.Product_Line;
                                                        }
                                                        else
                                                        {
                                                            hotline_list[i].Product_line_id += product.Product_Line + ",";
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        UC_Hotline_Component data2 = new UC_Hotline_Component(hotline_list[i]);
                                        data2.HorizontalAlignment = HorizontalAlignment.Left;
                                        data2.VerticalAlignment = VerticalAlignment.Top;
                                        if (i % 2 != 0)
                                        {
                                            Left = 40;
                                        }
                                        else
                                        {
                                            Left = 0;
                                        }
                                        data2.Margin = new Thickness(Left, Top, 0, 0);
                                        stack.Children.Add(data2);

                                        if (i % 2 != 0)
                                        {
                                            stack = new StackPanel();
                                            stack.Orientation = Orientation.Horizontal;
                                        }
                                        else
                                        {
                                            if (i < 2)
                                            {
                                                stack.Margin = new Thickness(0, 60, 0, 0);
                                            }
                                            else
                                            {
                                                stack.Margin = new Thickness(0, 40, 0, 0);
                                            }

                                            this.Grid_Hotline.Children.Add(stack);
                                        }
                                    }
                                    // Cache record in the layout the constructor reads back. For
                                    // example, RSelect "Asia" gives "[...]$Asia$[...]$[...]". The
                                    // selection handler sets RSelect, and Query_ServiceLoaction or
                                    // the constructor sets RCountry.
                                    string Record = RState + "$" + RSelect + "$" + RCountry + "$" + RData;   //store the file for hotline
                                    C_Log.Print(string.Format("Hotline Record State:{0},Select:{1},Country:{2},Data:{3}", RState, RSelect, RCountry, RData));
                                    try
                                    {
                                        // Rewriting the file also updates its last-write date,
                                        // which UserControl_Loaded compares with today to decide
                                        // whether to query again.
                                        File.WriteAllText(Hotline_Path, Record);

                                        if (this.CB_hotlineLocation != null)
                                        {
                                            // Pages that are not Chinese report the selected combo
                                            // index to the host as UTF-8 digits placed after the
                                            // 3-byte head of CMD_Selected_Hotline_Location. Index
                                            // 2 gives "2", so the buffer is resized to 4 bytes
                                            // with the digit at offset 3; Array.Resize keeps the
                                            // existing head bytes.
                                            if (DataCenter.lang != "cn")
                                            {
                                                int selectLocIndx = CB_hotlineLocation.SelectedIndex;
                                                string strSelectLocIndx = selectLocIndx.ToString();
                                                byte[] slice = new byte[0];
                                                slice = Encoding.UTF8.GetBytes(strSelectLocIndx);

                                                Array.Resize<byte>(ref DataCenter.CMD_Selected_Hotline_Location, 3 + slice.Length);
                                                Array.Copy(slice, 0, DataCenter.CMD_Selected_Hotline_Location, 3, slice.Length);
                                                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Selected_Hotline_Location);
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        C_Log.Print("WriteAllText exception file: " + Hotline_Path);
                                        // On a failed write, the file is deleted and written once
                                        // more after 100 ms. A second failure is only logged, and
                                        // there is no retry if the file did not exist.
                                        if (File.Exists(Hotline_Path))
                                        {
                                            try {
                                                File.Delete(Hotline_Path);
                                                Thread.Sleep(100);
                                                File.WriteAllText(Hotline_Path, Record);
                                                C_Log.Print("WriteAllText exception file rewrite successfully");
                                            }
                                            catch {
                                                C_Log.Print("Hotline System.IO.Delete or WriteAllText exception");
                                            }
                                        }
                                    }
                                }
                            }
                            else if (action == "get_productline_list")
                            {
                                try //Hotline   get_productline_list
                                {
                                    C_Log.Print("Hotline get_productline_list");
                                    // The array reply is wrapped as {"ProductlineTable": [...]} so
                                    // that it parses as an object. Each array element is read as
                                    // an object of ID-to-name properties, so [{"3":"A","7":"B"}]
                                    // gives rows 3→A and 7→B.
                                    string get_productline_DOCUMENT = "{\"ProductlineTable\":" + result + "}";
                                    jo_get_productlist = JObject.Parse(get_productline_DOCUMENT);
                                    if (jo_get_productlist != null)
                                    {
                                        // The table is cleared only after the wrapped reply has
                                        // parsed. A parse failure keeps the old table and skips
                                        // the file write, because both steps sit inside this try.
                                        Hotline_productline_lookup_table.Clear();
                                        foreach (var jp in jo_get_productlist.Properties())
                                        {
                                            foreach (var ja in jp.Value as JArray)
                                            {
                                                foreach (var jsonProperty in ((JObject)ja).Properties())
                                                {
                                                    this.Hotline_productline_lookup_table.Add(new cs_Struct.Productline_Data { ID = jsonProperty.Name, Product_Line = jsonProperty.Value.ToString() });
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        C_Log.Print("Hotline jo_get_productlist == null");
                                    }
                                    try
                                    {
                                        // The wrapped text is saved so that Get_Productline_Data
                                        // can parse it the same way on later loads; the write also
                                        // marks the file as fresh for today.
                                        File.WriteAllText(DataCenter.Hotline_productline_Path, get_productline_DOCUMENT);
                                    }
                                    catch (Exception)
                                    {
                                        C_Log.Print("Write the Hotline file and exception.");
                                    }
                                }
                                catch
                                {
                                    C_Log.Print("Hotline get_productline_list exception");
                                }
                            }
                        }
                    }
                }

                // Empty text or the literal "false" counts as a failure, but this only changes the
                // log line and the offline indicator.
                if (!string.IsNullOrEmpty(result) && result != "false")
                {
                    C_Log.Print("Hotline Success");
                    _NoInternet.Visibility = Visibility.Collapsed;
                }
                else
                {
                    C_Log.Print("Hotline Failed(1)");
                }
            }
            catch (WebException ex)
            {
                // With a working connection, a 403 is checked for a clock-skew body and any other
                // error is reported as 600; without a connection, the offline indicator is shown.
                // Each report is a UTF-8 command text placed at offset 8 of
                // DataCenter.CMD_ActionData and sent to component 9999.
                string ErrorResult = "";
                C_Log.Print("Query Hotline Failed(2):" + ex.ToString());

                if (Cs_Web.Check_Internet_Conn())   //Can show some messages if Web is connected
                {
                    _NoInternet.Visibility = Visibility.Collapsed;
                    // The status is found by searching the exception message text for "403"; the
                    // reply body is then read from ex.Response.
                    if (ex.Message.Contains("403"))
                    {
                        using (var stream = ex.Response.GetResponseStream())
                        using (var reader = new StreamReader(stream))
                        {
                            
                            var content = reader.ReadToEnd();
                            ErrorResult = content.ToString();
                            // A body that mentions "earlier than" or "later than" is treated as a
                            // clock mismatch. Its message field is shown, the cards are cleared
                            // and bPCTimerError is set.
                            if (ErrorResult.Contains("earlier than") || ErrorResult.Contains("later than"))
                            {
                                Text_TimeZoneError.Text = DataCenter.JsonDeserialize<cs_Struct.errorMesage>(ErrorResult).message;
                                bPCTimerError = true;

                                this.Grid_TimeZoneError.Visibility = Visibility.Visible;
                                this.Text_TimeZoneError.Visibility = Visibility.Visible;
                                this.Grid_NoInformation.Visibility = Visibility.Collapsed;
                                this.Grid_Hotline.Children.Clear();
                                string strCMD = "Service_Hotline_Web_Error_ERRORTIME";
                                byte[] slice = System.Text.Encoding.UTF8.GetBytes(strCMD);
                                // The buffer keeps its first 8 bytes and gets the command text
                                // after them. "Service_Hotline_Web_Error_ERRORTIME" is 35 bytes,
                                // so the array becomes 43 bytes long.
                                Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + slice.Length);
                                Array.Copy(slice, 0, DataCenter.CMD_ActionData, 8, slice.Length);
                                C_Client.SendData(9999, DataCenter.CMD_ActionData);
                            }
                            else
                            {
                                string strCMD = "Service_Hotline_Web_Error_403";
                                byte[] slice = System.Text.Encoding.UTF8.GetBytes(strCMD);
                                // "Service_Hotline_Web_Error_403" is 29 bytes, which gives a
                                // 37-byte buffer.
                                Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + slice.Length);
                                Array.Copy(slice, 0, DataCenter.CMD_ActionData, 8, slice.Length);
                                C_Client.SendData(9999, DataCenter.CMD_ActionData);
                            }
                        }
                    }
                    else
                    {
                        // Any other web error on a working connection is reported as 600, using
                        // the same 8-byte offset layout.
                        string strCMD = "Service_Hotline_Web_Error_600";
                        byte[] slice = System.Text.Encoding.UTF8.GetBytes(strCMD);
                        Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + slice.Length);
                        Array.Copy(slice, 0, DataCenter.CMD_ActionData, 8, slice.Length);
                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                        C_Log.Print("600: " + ex.ToString());
                    }
                }
                else    //Not connect Web
                {
                    // Offline: the indicator is shown and the card area is left unchanged.
                    _NoInternet.Visibility = Visibility.Visible;
                    string strCMD = "Service_Hotline_Web_Error_NOINTERNET";
                    byte[] slice = System.Text.Encoding.UTF8.GetBytes(strCMD);
                    Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + slice.Length);
                    Array.Copy(slice, 0, DataCenter.CMD_ActionData, 8, slice.Length);
                    C_Client.SendData(9999, DataCenter.CMD_ActionData);
                }
            }
        }
        /// <summary>
        /// Fetches the country table through Cs_Get_List.Getsign. When the reply is usable, it both
        /// caches the table in Hotline_country_Path and rebuilds Hotline_country. Exceptions,
        /// including parse failures, are logged and leave the current list and file as they were.
        /// </summary>
        private void Get_CountryTable_FromWebServer()
        {
            try
            {
                cs_Struct.HttpStatus Status = Cs_Get_List.Getsign(string.Format("https://webservice.vendor.example/production/service-location?type=Service Location&action=get_countries"));
                // Replies whose message text contains "AggregateException" or "Signature expired"
                // count as failures and change nothing.
                bool bAggregateException = Status.Message.Contains("AggregateException");
                bool bSignatureExpired = Status.Message.Contains("Signature expired");
                if (Status != null && !bAggregateException && !bSignatureExpired)
                {
                    // The country array is wrapped as {"CountryTable": [...]} and saved only
                    // after it parses, so the cache read on later loads that day holds a list.
                    string website_html = "{\"CountryTable\":" + Status.Message + "}";
                    jo_get_list = JObject.Parse(website_html);

                    // A reply of "false" keeps the existing country list and the cache.
                    if (Status.Message != "false")
                    {
                        File.WriteAllText(DataCenter.Hotline_country_Path, website_html);
                        // The list is refilled from the parsed object: each property of each array
                        // element is one ID-to-name pair, so [{"1":"X","2":"Y"}] gives two
                        // entries.
                        Hotline_country.Clear();
                        foreach (var jp in jo_get_list.Properties())
                        {
                            foreach (var ja in jp.Value as JArray)
                            {
                                foreach (var jsonProperty in ((JObject)ja).Properties())
                                {
                                    this.Hotline_country.Add(new cs_Struct.ServiceLocation_Country { ID = jsonProperty.Name, Country = jsonProperty.Value.ToString() });
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Get_CountryTable_FromWebServer(): in exception: " + ex.ToString());
            }

        }
        /// <summary>
        /// Rebuilds Hotline_country from the country cache file, which holds the wrapped
        /// {"CountryTable": [...]} text. A missing or unparseable file is logged and leaves the
        /// list unchanged, because the list is cleared only after parsing succeeds.
        /// </summary>
        private void ReadFileToGetHotlineCountryItems()
        {
            try
            {
                string website_html = File.ReadAllText(DataCenter.Hotline_country_Path);
                jo_get_list = JObject.Parse(website_html);
                if (jo_get_list != null)
                {
                    Hotline_country.Clear();
                    foreach (var jp in jo_get_list.Properties())
                    {
                        foreach (var ja in jp.Value as JArray)
                        {
                            foreach (var jsonProperty in ((JObject)ja).Properties())
                            {
                                this.Hotline_country.Add(new cs_Struct.ServiceLocation_Country { ID = jsonProperty.Name, Country = jsonProperty.Value.ToString() });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("ReadHotlineCountryData: exception: " + ex.ToString());
            }
        }
        /// <summary>
        /// Keeps the country table current once per day. A cache written before today is refetched
        /// when online, or read as it is when offline. A cache from today is read only if the list
        /// holds fewer than 90 entries, and a missing cache means a web fetch.
        /// </summary>
        private void Get_Hotline_country()
        {
            try
            {
                if (File.Exists(DataCenter.Hotline_country_Path))
                {
                    DateTime today = DateTime.Now;
                    // Only calendar dates are compared. A file written at 23:59 the day before is
                    // stale at 00:01, and a file written at 00:01 stays fresh until midnight.
                    if (File.GetLastWriteTime(DataCenter.Hotline_country_Path).Date < today.Date)
                    {
                        if (Cs_Web.Check_Internet_Conn())
                        {
                            Get_CountryTable_FromWebServer();
                        }
                        else
                        {
                            ReadFileToGetHotlineCountryItems();
                        }
                        
                    }
                    else
                    {
                        try
                        {
                            if (Hotline_country.Count < 90)
                            {
                                ReadFileToGetHotlineCountryItems();
                            }
                        }
                        catch (Exception ex)
                        {
                            C_Log.Print("Get_Hotline_country: read Hotline country text exception: " + ex.ToString());
                        }
                    }
                }
                else
                {
                    Get_CountryTable_FromWebServer();
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Get_Hotline_country: in exception: " + ex.ToString());
            } 
        }
        /// <summary>
        /// Same daily rule for the product-line table. A stale or missing file is refetched through
        /// Query_HotLine, whose get_productline_list branch rewrites the file. A fresh file is
        /// parsed only while the table is still empty.
        /// </summary>
        private void Get_Productline_Data()
        {
            try
            {
                if (File.Exists(DataCenter.Hotline_productline_Path))
                {
                    DateTime today = DateTime.Now;
                    if (File.GetLastWriteTime(DataCenter.Hotline_productline_Path).Date < today.Date)   // Hotline productline file is old 
                    {
                        C_Log.Print("Internet to read the file to get Hotline get_productline_list : before date");
                        // lang is passed as "cn" on every page; the body for this action still
                        // carries only type and action.
                        Query_HotLine("HotLine", "get_productline_list",null,null,"cn");
                    }
                    else if (this.Hotline_productline_lookup_table.Count == 0)
                    {
                        C_Log.Print("Read the file to get Hotline get_productline_list");
                        string website_html = File.ReadAllText(DataCenter.Hotline_productline_Path);
                        this.jo_get_productlist = JObject.Parse(website_html);
                        if (this.jo_get_productlist != null)
                        {
                            this.Hotline_productline_lookup_table.Clear();
                            // The file text is the wrapped {"ProductlineTable": [...]} form that
                            // Query_HotLine writes, read with the same loops.
                            foreach (var jp in this.jo_get_productlist.Properties())
                            {
                                foreach (var ja in jp.Value as JArray)
                                {
                                    foreach (var jsonProperty in ((JObject)ja).Properties())
                                    {
                                        this.Hotline_productline_lookup_table.Add(new cs_Struct.Productline_Data { ID = jsonProperty.Name, Product_Line = jsonProperty.Value.ToString() });
                                    }
                                }
                            }
                        }
                        else
                        {
                            C_Log.Print("Hotline jo_get_productlist == null");
                        }
                    }
                }
                else
                {
                    Query_HotLine("HotLine", "get_productline_list", null, null, "cn");
                }
            }
            catch (Exception e)
            {
                C_Log.Print("Get_Productline_Data() : in exception: " + e.ToString());
            }
        }

        /// <summary>
        /// Runs when the page is shown. It masks the main UI and colors the background by platform.
        /// Then, for the China or the global layout, it refreshes the lookup tables and shows
        /// hotline cards, either from today's cache or from a new query. Offline, both layouts draw
        /// from the last cache and show the offline indicator. Exceptions end in the outer
        /// handlers, and the cursor is reset at the end.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
				// Shows the main window's popup mask; UserControl_UnLoaded sends the matching hide
				// command.
				DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

				// UI_Platform codes map to background colors. Codes not listed here keep the
				// background set in XAML.
				switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 1:
                    case 3:
                    case 6:
                    case 8:
                    case 14:
                    case 16:
                    case 21:
                        Grid_HotlinePage.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#21242C");
                        break;
                    case 2:
                    case 4:
                    case 5:
                    case 9:
                    case 10:
                    case 13:
                    case 15:
                    case 22:
                        Grid_HotlinePage.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#E2E2E2");
                        break;
                    case 7:
                        Grid_HotlinePage.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FFFFFF");
                        break;
                    case 11:
                        Grid_HotlinePage.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#332D27");
                        break;
                    case 12:
                        Grid_HotlinePage.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#F4F4F4");
                        break;
                }
                if (DataCenter.lang == "cn")   //China just Hotline
                {
                    // The China layout has no location picker, so the label and the combo box are
                    // hidden.
                    this.tb_Location.Visibility = Visibility.Hidden;
                    this.CB_hotlineLocation.Visibility = Visibility.Hidden;
                    try
                    {
                        // Overrides the path the constructor chose by display LCID, so the China
                        // record cache is used whenever DataCenter.lang is "cn".
                        Hotline_Path = DataCenter.Hotline_cn_Path;
                        try
                        {
                            Get_Hotline_country();    //Check file if update
                            Get_Productline_Data();   //Check productline file if update
                        }
                        catch (Exception ex)
                        {
                            C_Log.Print("Hotline UserControlLoaded : get file data exception in CN: " + ex.ToString());
                        }
                        // Online: a record cache from before today, or no cache at all, leads to a
                        // fresh get_list; a cache from today is drawn directly.
                        if (Cs_Web.Check_Internet_Conn())
                        {
                            try
                            {
                                if (File.Exists(Hotline_Path))
                                {
                                    DateTime today = DateTime.Now;
                                    DateTime HaveClicked = File.GetLastWriteTime(Hotline_Path);
                                    if (HaveClicked.Date < today.Date)    //To update data
                                    {
                                        Query_HotLine("HotLine", "get_list", null, null, "cn");
                                    }
                                    else
                                    {
                                        string data = File.ReadAllText(Hotline_Path);
                                        // Only field 3 of the record is wanted. The first "title"
                                        // in the file is taken as the first key of the hotline
                                        // array, and stepping back 3 characters lands on its
                                        // opening bracket: in ...$[{"title":..., "title" starts at
                                        // t, so minus 3 reaches the [. If "title" is absent the
                                        // start index is negative, Substring throws, and the catch
                                        // logs it.
                                        int IndexDeleteData = data.IndexOf("title") - 3;
                                        string DataHotline = data.Substring(IndexDeleteData).Trim();

                                        // A cache that no longer parses falls through to a fresh
                                        // get_list query below.
                                        List<cs_Struct.HotLine_Store> hotline_list = DataCenter.JsonDeserialize<List<cs_Struct.HotLine_Store>>(DataHotline);
                                        if (hotline_list != null)
                                        {
                                            C_Log.Print("Hotline get_list");
                                            this.HotlineInformation.Visibility = Visibility.Visible;
                                            this.Grid_NoInformation.Visibility = Visibility.Collapsed;
                                            this.Grid_TimeZoneError.Visibility = Visibility.Collapsed;
                                            this.Text_TimeZoneError.Visibility = Visibility.Collapsed;
                                            bPCTimerError = false;

                                            this.Grid_Hotline.Children.Clear();
                                            double Left = 0;
                                            double Top = 0;
                                            cs_Struct.ServiceLocation_Country country = new cs_Struct.ServiceLocation_Country();
                                            DataCenter.PreStack_Hotline_ListHeight.Clear();
                                            DataCenter.Hotline_List_Count = 0;
                                            StackPanel stack;
                                            stack = new StackPanel();
                                            stack.Orientation = Orientation.Horizontal;
                                            for (int i = 0; i < hotline_list.Count; i++)
                                            {
                                                if ((DataCenter.lang == "cn") && (hotline_list[i].country == "9"))
                                                {
                                                    hotline_list[i].country = "10";
                                                }
                                                // The country table is reloaded inside the loop
                                                // whenever it holds fewer than 90 entries, so a
                                                // short table calls Get_Hotline_country again for
                                                // each card.
                                                if (Hotline_country.Count < 90)
                                                {
                                                    Get_Hotline_country();
                                                }
                                                country = this.Hotline_country.Find(x => x.ID == hotline_list[i].country);
                                                if (country.ID != null)
                                                {
                                                    hotline_list[i].CountryName = country.Country;
                                                }


                                                if (hotline_list[i].Product_line_id != "" && hotline_list[i].Product_line_id != "0")
                                                {
                                                    string[] productIdArray = hotline_list[i].Product_line_id.Split(',');
                                                    if (productIdArray.Count() > 0)
                                                    {
                                                        hotline_list[i].Product_line_id = string.Empty;
                                                        int count = 0;
                                                        foreach (string productId in productIdArray)
                                                        {
                                                            cs_Struct.Productline_Data product = this.Hotline_productline_lookup_table.Find(x => x.ID == productId);
                                                            if (product != null && product.ID != null)
                                                            {
                                                                count += 1;
                                                                if (count == productIdArray.Count())
                                                                {
                                                                    hotline_list[i].Product_line_id += product.Product_Line;
                                                                }
                                                                else
                                                                {
                                                                    hotline_list[i].Product_line_id += product.Product_Line + ",";
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                UC_Hotline_Component data2 = new UC_Hotline_Component(hotline_list[i]);
                                                data2.HorizontalAlignment = HorizontalAlignment.Left;
                                                data2.VerticalAlignment = VerticalAlignment.Top;
                                                if (i % 2 != 0)
                                                {
                                                    Left = 40;
                                                }
                                                else
                                                {
                                                    Left = 0;
                                                }
                                                data2.Margin = new Thickness(Left, Top, 0, 0);
                                                stack.Children.Add(data2);

                                                if (i % 2 != 0)
                                                {
                                                    stack = new StackPanel();
                                                    stack.Orientation = Orientation.Horizontal;
                                                }
                                                else
                                                {
                                                    if (i < 2)
                                                    {
                                                        stack.Margin = new Thickness(0, 60, 0, 0);
                                                    }
                                                    else
                                                    {
                                                        stack.Margin = new Thickness(0, 40, 0, 0);
                                                    }

                                                    this.Grid_Hotline.Children.Add(stack);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Query_HotLine("HotLine", "get_list", null, null, "cn");
                                        }
                                    }
                                }
                                else
                                {
                                    Query_HotLine("HotLine", "get_list", null, null, "cn");
                                }
                            }
                            catch (Exception ex)
                            {
                                C_Log.Print("ReadAllText cn file and display data() : in exception: " + ex.ToString());
                            }
                            _NoInternet.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            // Offline China layout: the tables come from their files and the cards
                            // from the last record cache, and the offline indicator is shown.
                            if (Hotline_country.Count < 90)
                            {
                                Get_Hotline_country();
                            }
                            if (Hotline_productline_lookup_table.Count == 0)
                            {
                                // A missing product-line file throws here. The outer catch logs
                                // it, and the rest of this branch, including the cards, is
                                // skipped.
                                string website_html = File.ReadAllText(DataCenter.Hotline_productline_Path);
                                jo_get_productlist = JObject.Parse(website_html);
                                if (jo_get_productlist != null)
                                {
                                    this.Hotline_productline_lookup_table.Clear();
                                    foreach (var jp in jo_get_productlist.Properties())
                                    {
                                        foreach (var ja in jp.Value as JArray)
                                        {
                                            foreach (var jsonProperty in ((JObject)ja).Properties())
                                            {
                                                this.Hotline_productline_lookup_table.Add(new cs_Struct.Productline_Data { ID = jsonProperty.Name, Product_Line = jsonProperty.Value.ToString() });
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    C_Log.Print("Hotline jo_get_productlist == null");
                                }
                            }
                            // Read file
                            string data = File.ReadAllText(Hotline_Path);    //Read the last time file
                            // Same field-3 extraction as on the online path: the data starts 3
                            // characters before the first "title".
                            int IndexDeleteData = data.IndexOf("title") - 3;
                            string DataHotline = data.Substring(IndexDeleteData).Trim();
                            List<cs_Struct.HotLine_Store> hotline_list = DataCenter.JsonDeserialize<List<cs_Struct.HotLine_Store>>(DataHotline);
                            if (hotline_list != null)
                            {
                                C_Log.Print("Hotline get_list");
                                this.HotlineInformation.Visibility = Visibility.Visible;
                                this.Grid_NoInformation.Visibility = Visibility.Collapsed;
                                this.Grid_TimeZoneError.Visibility = Visibility.Collapsed;
                                this.Text_TimeZoneError.Visibility = Visibility.Collapsed;
                                bPCTimerError = false;
                                this.Grid_Hotline.Children.Clear();
                                double Left = 0;
                                double Top = 0;
                                cs_Struct.ServiceLocation_Country country = new cs_Struct.ServiceLocation_Country();
                                DataCenter.PreStack_Hotline_ListHeight.Clear();
                                DataCenter.Hotline_List_Count = 0;
                                StackPanel stack;
                                stack = new StackPanel();
                                stack.Orientation = Orientation.Horizontal;
                                for (int i = 0; i < hotline_list.Count; i++)
                                {
                                    if ((DataCenter.lang == "cn") && (hotline_list[i].country == "9"))
                                    {
                                        hotline_list[i].country = "10";
                                    }
                                    if (Hotline_country.Count < 90)
                                    {
                                        Get_Hotline_country();
                                    }
                                    country = this.Hotline_country.Find(x => x.ID == hotline_list[i].country);
                                    if (country.ID != null)
                                    {
                                        hotline_list[i].CountryName = country.Country;
                                    }
                                    if (hotline_list[i].Product_line_id != "" && hotline_list[i].Product_line_id != "0")
                                    {
                                        string[] productIdArray = hotline_list[i].Product_line_id.Split(',');
                                        if (productIdArray.Count() > 0)
                                        {
                                            hotline_list[i].Product_line_id = string.Empty;
                                            int count = 0;
                                            foreach (string productId in productIdArray)
                                            {
                                                cs_Struct.Productline_Data product = this.Hotline_productline_lookup_table.Find(x => x.ID == productId);
                                                if (product != null && product.ID != null)
                                                {
                                                    count += 1;
                                                    if (count == productIdArray.Count())
                                                    {
                                                        hotline_list[i].Product_line_id += product.Product_Line;
                                                    }
                                                    else
                                                    {
                                                        hotline_list[i].Product_line_id += product.Product_Line + ",";
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    UC_Hotline_Component data2 = new UC_Hotline_Component(hotline_list[i]);
                                    data2.HorizontalAlignment = HorizontalAlignment.Left;
                                    data2.VerticalAlignment = VerticalAlignment.Top;
                                    if (i % 2 != 0)
                                    {
                                        Left = 40;
                                    }
                                    else
                                    {
                                        Left = 0;
                                    }
                                    data2.Margin = new Thickness(Left, Top, 0, 0);
                                    stack.Children.Add(data2);

                                    if (i % 2 != 0)
                                    {
                                        stack = new StackPanel();
                                        stack.Orientation = Orientation.Horizontal;
                                    }
                                    else
                                    {
                                        if (i < 2)
                                        {
                                            stack.Margin = new Thickness(0, 60, 0, 0);
                                        }
                                        else
                                        {
                                            stack.Margin = new Thickness(0, 40, 0, 0);
                                        }

                                        this.Grid_Hotline.Children.Add(stack);
                                    }
                                }
                            }


                            // Shown together with the cached cards.
                            _NoInternet.Visibility = Visibility.Visible;

                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("Hotline -> UserControl_Loaded : 610: " + ex.ToString());
                    }
                }
                else     //No China type
                {
                    // The global layout shows the location picker and clears any clock-error flag
                    // before loading.
                    this.tb_Location.Visibility = Visibility.Visible;
                    this.CB_hotlineLocation.Visibility = Visibility.Visible;
                    bPCTimerError = false;
                    try     //Read from json and show data
                    {
                        // Global record cache, the same choice the constructor makes for display
                        // languages other than 2052.
                        Hotline_Path = DataCenter.Hotline_global_Path;
                        try
                        {
                            Get_Hotline_country();
                            Get_Productline_Data();
                        }
                        catch (Exception ex)
                        {
                            C_Log.Print("Hotline UserControlLoaded : get file data exception in global: " + ex.ToString());
                        }
                        if (Cs_Web.Check_Internet_Conn())
                        {
                            try
                            {
                                if (File.Exists(Hotline_Path))
                                {
                                    DateTime today = DateTime.Now;
                                    DateTime HaveClicked = File.GetLastWriteTime(Hotline_Path);
                                    if (HaveClicked.Date < today.Date)    //To update data
                                    {
                                        // A stale cache is refreshed only when a real location (an
                                        // index above the placeholder 0) is selected. Otherwise
                                        // nothing is queried, and the cards the constructor drew
                                        // stay.
                                        if (CB_hotlineLocation.SelectedIndex > 0)
                                        {
                                            Query_HotLine("HotLine", "get_list", null, CB_hotlineLocation.SelectedItem.ToString());
                                        }
                                    }
                                    else   //Not update data
                                    {
                                        string data = File.ReadAllText(Hotline_Path);
                                        int IndexDeleteData = data.IndexOf("title") - 3;
                                        string DataHotline = data.Substring(IndexDeleteData).Trim();

                                        List<cs_Struct.HotLine_Store> hotline_list = DataCenter.JsonDeserialize<List<cs_Struct.HotLine_Store>>(DataHotline);
                                        if (hotline_list != null)
                                        {
                                            C_Log.Print("Hotline get_list");
                                            this.HotlineInformation.Visibility = Visibility.Visible;
                                            this.Grid_NoInformation.Visibility = Visibility.Collapsed;
                                            this.Grid_TimeZoneError.Visibility = Visibility.Collapsed;
                                            this.Text_TimeZoneError.Visibility = Visibility.Collapsed;
                                            bPCTimerError = false;

                                            try
                                            {
                                                // The saved location index is read from the registry
                                                // and applied before drawing. A missing value stays
                                                // 0 and non-numeric text parses to 0; values 0 to 5
                                                // are applied and others are logged. A changed index
                                                // raises SelectionChanged, and since Load_File is
                                                // already false, that handler may query get_list for
                                                // the location.
                                                string SelectedHotlinelocation = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Service", "Selected_Hotline_Location");
                                                int locIndx = 0;
                                                if (SelectedHotlinelocation != string.Empty)
                                                {
                                                    Int32.TryParse(SelectedHotlinelocation, out locIndx);
                                                }
                                                if (locIndx >= 0 && locIndx < 6)
                                                {
                                                    this.CB_hotlineLocation.SelectedIndex = locIndx;
                                                }
                                                else
                                                {
                                                    C_Log.Print("Hotline get registry value failed:  value  = " + SelectedHotlinelocation.ToString());
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                C_Log.Print("Hotline get registry exception : " + ex.ToString());
                                            }
                                            if (!bPCTimerError)
                                            {
                                                this.Grid_Hotline.Children.Clear();
                                                double Left = 0;
                                                double Top = 0;
                                                cs_Struct.ServiceLocation_Country country = new cs_Struct.ServiceLocation_Country();
                                                DataCenter.PreStack_Hotline_ListHeight.Clear();
                                                DataCenter.Hotline_List_Count = 0;
                                                StackPanel stack;
                                                stack = new StackPanel();
                                                stack.Orientation = Orientation.Horizontal;
                                                for (int i = 0; i < hotline_list.Count; i++)
                                                {
                                                    if ((DataCenter.lang == "cn") && (hotline_list[i].country == "9"))
                                                    {
                                                        hotline_list[i].country = "10";
                                                    }
                                                    if (Hotline_country.Count < 90)
                                                    {
                                                        Get_Hotline_country();
                                                    }
                                                    country = this.Hotline_country.Find(x => x.ID == hotline_list[i].country);
                                                    if (country.ID != null)
                                                    {
                                                        hotline_list[i].CountryName = country.Country;
                                                    }
                                                    if (hotline_list[i].Product_line_id != "" && hotline_list[i].Product_line_id != "0")
                                                    {
                                                        string[] productIdArray = hotline_list[i].Product_line_id.Split(',');
                                                        if (productIdArray.Count() > 0)
                                                        {
                                                            hotline_list[i].Product_line_id = string.Empty;
                                                            int count = 0;
                                                            foreach (string productId in productIdArray)
                                                            {
                                                                cs_Struct.Productline_Data product = this.Hotline_productline_lookup_table.Find(x => x.ID == productId);
                                                                if (product != null && product.ID != null)
                                                                {
                                                                    count += 1;
                                                                    if (count == productIdArray.Count())
                                                                    {
                                                                        hotline_list[i].Product_line_id += product.Product_Line;
                                                                    }
                                                                    else
                                                                    {
                                                                        hotline_list[i].Product_line_id += product.Product_Line + ",";
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    UC_Hotline_Component data2 = new UC_Hotline_Component(hotline_list[i]);
                                                    data2.HorizontalAlignment = HorizontalAlignment.Left;
                                                    data2.VerticalAlignment = VerticalAlignment.Top;
                                                    if (i % 2 != 0)
                                                    {
                                                        Left = 40;
                                                    }
                                                    else
                                                    {
                                                        Left = 0;
                                                    }
                                                    data2.Margin = new Thickness(Left, Top, 0, 0);
                                                    stack.Children.Add(data2);

                                                    if (i % 2 != 0)
                                                    {
                                                        stack = new StackPanel();
                                                        stack.Orientation = Orientation.Horizontal;
                                                    }
                                                    else
                                                    {
                                                        if (i < 2)
                                                        {
                                                            stack.Margin = new Thickness(0, 60, 0, 0);
                                                        }

                                                        else
                                                        {
                                                            stack.Margin = new Thickness(0, 40, 0, 0);
                                                        }

                                                        this.Grid_Hotline.Children.Add(stack);
                                                    }
                                                }
                                            }

                                        }
                                        else
                                        {
                                            // A cache from today that does not parse is replaced
                                            // by a query for the selected location, if one is
                                            // selected.
                                            if (CB_hotlineLocation.SelectedIndex > 0)
                                            {
                                                Query_HotLine("HotLine", "get_list", null, CB_hotlineLocation.SelectedItem.ToString(), null);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // No cache: query the selected location, or show the
                                    // no-information panel when only the placeholder is selected.
                                    if (CB_hotlineLocation.SelectedIndex > 0)
                                    {
                                        Query_HotLine("HotLine", "get_list", null, CB_hotlineLocation.SelectedItem.ToString(), null);
                                    }
                                    else
                                    {
                                        this.Grid_NoInformation.Visibility = Visibility.Visible;
                                        this.Grid_Hotline.Children.Clear();
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                C_Log.Print("ReadAllText cn file and display data() : in exception: " + ex.ToString());
                            }
                            _NoInternet.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            // Offline global layout: the same file-based drawing as the China
                            // offline branch, followed by restoring the saved registry index.
                            if (Hotline_country.Count < 90)
                            {
                                Get_Hotline_country();
                            }
                            // As on the China path, a missing product-line file throws here and
                            // skips the cached cards.
                            string website_html = File.ReadAllText(DataCenter.Hotline_productline_Path);
                            jo_get_productlist = JObject.Parse(website_html);
                            if (jo_get_productlist != null)
                            {
                                this.Hotline_productline_lookup_table.Clear();
                                foreach (var jp in jo_get_productlist.Properties())
                                {
                                    foreach (var ja in jp.Value as JArray)
                                    {
                                        foreach (var jsonProperty in ((JObject)ja).Properties())
                                        {
                                            this.Hotline_productline_lookup_table.Add(new cs_Struct.Productline_Data { ID = jsonProperty.Name, Product_Line = jsonProperty.Value.ToString() });
                                        }
                                    }
                                }
                            }
                            else
                            {
                                C_Log.Print("Hotline jo_get_productlist == null");
                            }
                            // Read file
                            string data = File.ReadAllText(Hotline_Path);    //Read the last time file
                            int IndexDeleteData = data.IndexOf("title") - 3;
                            string DataHotline = data.Substring(IndexDeleteData).Trim();
                            List<cs_Struct.HotLine_Store> hotline_list = DataCenter.JsonDeserialize<List<cs_Struct.HotLine_Store>>(DataHotline);
                            if (hotline_list != null)
                            {
                                C_Log.Print("Hotline get_list");
                                this.HotlineInformation.Visibility = Visibility.Visible;
                                this.Grid_NoInformation.Visibility = Visibility.Collapsed;
                                this.Grid_TimeZoneError.Visibility = Visibility.Collapsed;
                                this.Text_TimeZoneError.Visibility = Visibility.Collapsed;
                                bPCTimerError = false;
                                this.Grid_Hotline.Children.Clear();
                                double Left = 0;
                                double Top = 0;
                                cs_Struct.ServiceLocation_Country country = new cs_Struct.ServiceLocation_Country();
                                DataCenter.PreStack_Hotline_ListHeight.Clear();
                                DataCenter.Hotline_List_Count = 0;
                                StackPanel stack;
                                stack = new StackPanel();
                                stack.Orientation = Orientation.Horizontal;
                                for (int i = 0; i < hotline_list.Count; i++)
                                {
                                    if ((DataCenter.lang == "cn") && (hotline_list[i].country == "9"))
                                    {
                                        hotline_list[i].country = "10";
                                    }
                                    country = this.Hotline_country.Find(x => x.ID == hotline_list[i].country);
                                    if (country.ID != null)
                                    {
                                        hotline_list[i].CountryName = country.Country;
                                    }
                                    if (hotline_list[i].Product_line_id != "" && hotline_list[i].Product_line_id != "0")
                                    {
                                        string[] productIdArray = hotline_list[i].Product_line_id.Split(',');
                                        if (productIdArray.Count() > 0)
                                        {
                                            hotline_list[i].Product_line_id = string.Empty;
                                            int count = 0;
                                            foreach (string productId in productIdArray)
                                            {
                                                cs_Struct.Productline_Data product = this.Hotline_productline_lookup_table.Find(x => x.ID == productId);
                                                if (product != null && product.ID != null)
                                                {
                                                    count += 1;
                                                    if (count == productIdArray.Count())
                                                    {
                                                        hotline_list[i].Product_line_id += product.Product_Line;
                                                    }
                                                    else
                                                    {
                                                        hotline_list[i].Product_line_id += product.Product_Line + ",";
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    UC_Hotline_Component data2 = new UC_Hotline_Component(hotline_list[i]);
                                    data2.HorizontalAlignment = HorizontalAlignment.Left;
                                    data2.VerticalAlignment = VerticalAlignment.Top;
                                    if (i % 2 != 0)
                                    {
                                        Left = 40;
                                    }
                                    else
                                    {
                                        Left = 0;
                                    }
                                    data2.Margin = new Thickness(Left, Top, 0, 0);
                                    stack.Children.Add(data2);

                                    if (i % 2 != 0)
                                    {
                                        stack = new StackPanel();
                                        stack.Orientation = Orientation.Horizontal;
                                    }
                                    else
                                    {
                                        if (i < 2)
                                        {
                                            stack.Margin = new Thickness(0, 60, 0, 0);
                                        }
                                        else
                                        {
                                            stack.Margin = new Thickness(0, 40, 0, 0);
                                        }
                                        this.Grid_Hotline.Children.Add(stack);
                                    }
                                }
                            }
                            try
                            {
                                // The index is restored after the cards are drawn. For a changed,
                                // non-zero index, the resulting SelectionChanged finds no
                                // connection and only shows the offline indicator.
                                string SelectedHotlinelocation = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Service", "Selected_Hotline_Location");
                                int locIndx = 0;
                                if (SelectedHotlinelocation != string.Empty)
                                {
                                    Int32.TryParse(SelectedHotlinelocation, out locIndx);
                                }
                                if (locIndx >= 0 && locIndx < 6)
                                {
                                    this.CB_hotlineLocation.SelectedIndex = locIndx;
                                }
                                else
                                {
                                    C_Log.Print("Hotline get registry value failed:  value  = " + SelectedHotlinelocation.ToString());
                                }
                            }
                            catch (Exception ex)
                            {
                                C_Log.Print("Hotline get registry exception : " + ex.ToString());
                            }
                            _NoInternet.Visibility = Visibility.Visible;
                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("Hotline -> UserControl_Loaded : 611: " + ex.ToString());
                    }

                    // Final check of the picker. With no items, a placeholder from
                    // T_CU_Hotline_Location is added and the no-information panel is shown. With
                    // nothing selected, item 0 is replaced by that placeholder and selected.
                    // Otherwise item 0 is replaced and the saved selection is set again.
                    if (CB_hotlineLocation != null)
                    {
                        int id = 0;
                        if (CB_hotlineLocation.Items.Count == 0)
                        {
                            this.CB_hotlineLocation.Items.Add((string)this.TryFindResource("T_CU_Hotline_Location"));
                            this.CB_hotlineLocation.SelectedIndex = 0;
                            this.HotlineInformation.Visibility = Visibility.Collapsed;
                            this.Grid_NoInformation.Visibility = Visibility.Visible;
                        }
                        else if (CB_hotlineLocation.SelectedIndex == -1)
                        {
                            this.CB_hotlineLocation.Items[0] = (string)this.TryFindResource("T_CU_Hotline_Location");
                            this.CB_hotlineLocation.SelectedIndex = 0;
                            this.HotlineInformation.Visibility = Visibility.Collapsed;
                            this.Grid_NoInformation.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            id = this.CB_hotlineLocation.SelectedIndex;
                            this.CB_hotlineLocation.Items[0] = (string)this.TryFindResource("T_CU_Hotline_Location");
                            this.CB_hotlineLocation.SelectedIndex = id;
                        }
                    }
                }
            }
            catch { }
            // Reached even when the empty catch above swallowed an exception, so the Wait cursor
            // set at the start is cleared.
            Mouse.OverrideCursor = Cursors.Arrow;
        }
        /// <summary>
        /// Requests the country list for a state and replaces Hotline_country with it, and also
        /// rebuilds RCountry as JSON array text for field 2 of the record cache. Query_HotLine's
        /// get_list branch calls it before the cards are drawn. Empty or "false" replies pop up a
        /// message box, and exceptions are reported to the host as 601.
        /// </summary>
        private void Query_ServiceLoaction(string type, string action, string category = null, string state = null, string country = null, string city = null)
        {
            C_Log.Print(string.Format("Hotline Query Country:type:{0},action:{1},category:{2},state:{3}", type, action, category, state));
            string result = "";
            ApiRequest_ServiceLocation_CU firstSample = new ApiRequest_ServiceLocation_CU();

            // The body carries type, action, category and state; country and city go only to
            // GetPostResponse.
            var step = new { type, action, category, state };
            firstSample.AwsApiGatewayRequest.JsonData = Newtonsoft.Json.JsonConvert.SerializeObject(step);

            try
            {
                HttpWebResponse response_2 = (HttpWebResponse)firstSample.GetPostResponse(type, action, category, state, country, city);
                using (Stream responseStream = response_2.GetResponseStream())
                {
                    if (responseStream != null)
                    {
                        using (StreamReader reader = new StreamReader(responseStream))
                        {
                            result = reader.ReadToEnd();   //read
                            C_Log.Print("Hotline GetCountry:" + result);
                            if (action == "get_country")
                            {
                                // The list is cleared before parsing. A reply that fails to parse
                                // leaves it empty, and the next "fewer than 90 entries" check
                                // elsewhere reloads it.
                                this.Hotline_country.Clear();
                                // Wrapped as {"Test": [...]} so that the array parses as an
                                // object; each property of each element is one ID-to-name pair.
                                JObject jo_get_list = JObject.Parse("{\"Test\":" + result + "}");
                                this.RCountry = "[";
                                foreach (var jp in jo_get_list.Properties())
                                {
                                    foreach (var ja in jp.Value as JArray)
                                    {
                                        foreach (var jsonProperty in ((JObject)ja).Properties())
                                        {
                                            // Each pair is also appended to RCountry as an object
                                            // with ID and Country keys, the field names the
                                            // constructor deserializes field 2 into.
                                            this.RCountry += "{\"ID\":\"" + jsonProperty.Name + "\",\"Country\":\"" + jsonProperty.Value.ToString() + "\"},";
                                            this.Hotline_country.Add(new cs_Struct.ServiceLocation_Country { ID = jsonProperty.Name, Country = jsonProperty.Value.ToString() });
                                        }
                                    }
                                }
                                // As in the constructor, Oceania adds Australia with ID 9 to the
                                // list. RCountry does not get this entry, so the constructor adds
                                // it again when it reads the cache.
                                if (state == "Oceania")
                                {
                                    Hotline_country.Add(new cs_Struct.ServiceLocation_Country { ID = "9", Country = "Australia" });
                                }
                                this.RCountry += "]";
                                C_Log.Print("Hotline RCountry:" + RCountry);
                            }
                        }
                    }
                }
                // Empty text or "false" shows a "Not found!!" box; a usable reply needs no further
                // step.
                if (!string.IsNullOrEmpty(result) && result != "false")
                {

                }
                else
                {
                    System.Windows.MessageBox.Show("Not found!!");
                }
            }
            catch (Exception e)
            {
                // Any exception, from the request or from parsing, is reported as 601 using the
                // same offset-8 layout; the 29-byte text gives a 37-byte buffer.
                string strCMD = "Service_Hotline_Web_Error_601";
                byte[] slice = System.Text.Encoding.UTF8.GetBytes(strCMD);
                Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + slice.Length);
                Array.Copy(slice, 0, DataCenter.CMD_ActionData, 8, slice.Length);
                C_Client.SendData(9999, DataCenter.CMD_ActionData);
                C_Log.Print("601: " + e.ToString());
            }
        }
        /// <summary>
        /// Runs the same detach as Close_button, then hides the popup mask that UserControl_Loaded
        /// showed.
        /// </summary>
        private void UserControl_UnLoaded(object sender, RoutedEventArgs e)
        {
            DataCenter._mainWindow.MainPage.Children.Remove(DataCenter._Hotline);
            DataCenter._mainWindow.Main_First.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }
        /// <summary>
        /// Reports the click to the host and asks it to record data. When online, it asks the host
        /// to prepare Quick Assist and check whether it exists, starts an install if not, and
        /// launches Quick Assist through its URI when no QuickAssist process is running. Each host
        /// reply is UTF-8 text compared with "True". Exceptions around the launch are swallowed.
        /// </summary>
        private async void QuickAssist_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("Service Hotline Qucik Assist");
            // Click report: the 34-byte text after the 8-byte head gives a 42-byte buffer.
            byte[] slice = System.Text.Encoding.UTF8.GetBytes("Service_Hotline_Quick_Assist_Click");
            Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + slice.Length);
            Array.Copy(slice, 0, DataCenter.CMD_ActionData, 8, slice.Length);
            C_Client.SendData(9999, DataCenter.CMD_ActionData);
            Mouse.OverrideCursor = Cursors.Wait;
            // Both record commands are sent before the connectivity check, so they go out online
            // or offline.
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SendReocrdData_QuickAssist);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_RecordData_QuickAssist);
            if (Cs_Web.Check_Internet_Conn())
            {
                _NoInternet.Visibility = Visibility.Collapsed;
                // SendData returns the host's reply bytes. Only "True" goes on to the existence
                // check; any other reply ends the flow after the log line.
                byte[] Response = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_QuickAssist_Init);
                string Result = System.Text.Encoding.UTF8.GetString(Response);
                C_Log.Print("Hotline Qucik Assist Init:" + Result);
                if (Result == "True")
                {
                    byte[] Response2 = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_QuickAssist_Exist);
                    string Result2 = System.Text.Encoding.UTF8.GetString(Response2);
                    C_Log.Print("Hotline Qucik Assist Exist:" + Result2);
                    if (Result2 == "True")
                    {
                        try
                        {
                            // A running QuickAssist process is not launched a second time.
                            if (Process.GetProcessesByName("QuickAssist").Length == 0)
                            {
                                await Launcher.LaunchUriAsync(new Uri("ms-quick-assist://"));
                                C_Log.Print("Hotline Qucik Assist Launcher");
                            }
                        }
                        catch
                        {

                        }

                    }
                    else
                    {
                        // Install runs on its own thread so the UI thread does not block on the
                        // host reply. While an install is in progress, further clicks only log.
                        if (!Install_QuickAsssist)
                        {
                            C_Log.Print("Hotline Qucik Assist Install");
                            Thread thread_Install = new Thread(() => Install());
                            thread_Install.Start();
                        }
                        else
                        {
                            C_Log.Print("Hotline Qucik Assist Installing");
                        }
                        // The launch is tried at once, without waiting for the install thread; any
                        // exception from it is swallowed.
                        try
                        {
                            if (Process.GetProcessesByName("QuickAssist").Length == 0)
                            {
                                await Launcher.LaunchUriAsync(new Uri("ms-quick-assist://"));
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
                _NoInternet.Visibility = Visibility.Visible;
            }
            // Reset after the awaited launch completes, or straight away when no launch ran.
            Mouse.OverrideCursor = Cursors.Arrow;
        }
        /// <summary>
        /// Worker-thread body. The flag is set around the blocking host call so QuickAssist_Click
        /// can tell an install is running; the reply is stored in QuickAssist_Install and only
        /// logged.
        /// </summary>
        private void Install()
        {
            Install_QuickAsssist = true;
            byte[] Response2 = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_QuickAssist_Install);
            QuickAssist_Install = System.Text.Encoding.UTF8.GetString(Response2);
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
        /// Queries hotline data for a newly chosen location. Index 0, the placeholder, is ignored,
        /// and so are changes made while Load_File is true. A visible clock error is cleared first,
        /// and the no-information panel is shown if no cards exist. Offline, the offline indicator
        /// is shown instead of querying.
        /// </summary>
        private void CB_hotlineLocation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            C_Log.Print("Hotline Select Change");
            if (CB_hotlineLocation.SelectedIndex != 0)
            {
                if (Load_File == false)
                {
                    if (Grid_TimeZoneError.Visibility == Visibility.Visible)
                    {
                        this.Grid_TimeZoneError.Visibility = Visibility.Collapsed;
                        this.Text_TimeZoneError.Visibility = Visibility.Collapsed;
                        bPCTimerError = false;
                    }
                    if (Grid_Hotline.Children.Count == 0)
                    {
                        Grid_NoInformation.Visibility = Visibility.Visible;
                    }
                    if (Cs_Web.Check_Internet_Conn())
                    {
                        try
                        {
                            if (CB_hotlineLocation.SelectedItem != null)
                            {
                                // RSelect becomes field 1 of the cache record written after a
                                // successful get_list.
                                RSelect = CB_hotlineLocation.SelectedItem.ToString();
                                C_Log.Print("Hotline Select:" + RSelect);
                                // The China page queries without a state; other pages send the
                                // selected location text as the state.
                                if (DataCenter.lang == "cn")
                                {
                                    Query_HotLine("HotLine", "get_list", null, null,"cn");
                                }
                                else
                                {
                                    if (CB_hotlineLocation.SelectedIndex > 0)
                                    {
                                        Query_HotLine("HotLine", "get_list", null, CB_hotlineLocation.SelectedItem.ToString());
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            C_Log.Print("Hotline EX:" + ex.ToString());
                        }
                    }
                    else
                    {
                        C_Log.Print("Hotline No Internet(1)");
                        _NoInternet.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// Shows the offline indicator when there is no connection, then aborts thread_Net. The UI
        /// change is queued through Dispatcher.BeginInvoke, which WPF requires when the caller is
        /// not on the control's thread.
        /// </summary>
        private void Connect()
        {
            if (!Cs_Web.Check_Internet_Conn())
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _NoInternet.Visibility = Visibility.Visible;
                    C_Log.Print("Hotline No Internet(2)");
                }));
            }
            thread_Net.Abort();
        }
    }
}
