/*
 * Lets the user narrow service locations by product, continent, country and city through chained
 * combo boxes, fetching each level from a web service and showing the resulting stores as cards
 * laid out two per row. Each selection handler asks Query_ServiceLoaction for the next level. That
 * method builds a JSON body for the action, reads the reply, fills the next combo, and for
 * get_list draws the cards and writes the choices plus the raw reply to
 * DataCenter.ServiceLocation_Path as '|'-separated prefixed fields. On the first load,
 * UserControl_Loaded replays that file to rebuild combos and cards without a request. The First_In
 * flag keeps selections raised during that replay from querying, and failures are reported as
 * coded texts through C_Client.SendData.
 */
using static UC_Dynamic.cs_Struct;
using CS_CommonAPI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UC_Dynamic;
using ixleRex;
using C_Log = ixleRex.C_Log;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_ServiceLocation.xaml 的互動邏輯
    /// </summary>
    public partial class UC_ServiceLocation : UserControl
    {
        /// <summary>
        /// Country rows from the get_country reply or the restored CountryRecord field.
        /// _CB_country_SelectionChanged looks up the chosen display name here to get the country
        /// ID, and the card loops match a store's Location against the ID to find its country name.
        /// </summary>
        List<ServiceLocation_Country> _countryList;
        /// <summary>
        /// Stores shown as cards. Refilled by each get_list reply, by the city search and by the
        /// restored Data field, and their Country members are filled in before the cards are
        /// created.
        /// </summary>
        List<ServiceLocation_Store> _storeList;
        /// <summary>
        /// City rows from get_city or the restored CityRecord. Search_Click takes its direct city
        /// search only when this list is non-empty.
        /// </summary>
        List<ServiceLocation_City> _cityList;
        List<string> _productList;

        /// <summary>
        /// Category is the product ID sent with every level query and starts as "desktop" until a
        /// product is chosen or restored. _Country holds the chosen country's ID, not its display
        /// name, and is what list searches send as country. _product holds the whole
        /// "Product:name,id" field, ready to be saved.
        /// </summary>
        string
            Category = "desktop",
            _Country = "",
            _product = "";
        /// <summary>
        /// First_In turns true once the first load has run; the state, country and product handlers
        /// query only when it is true, so selections made while the saved file is replayed send no
        /// request. Flag_SelectChange is held true while the product combo is refilled so the
        /// product handler skips its query.
        /// </summary>
        bool 
            First_In = false, 
            FirstInitProduct = false,
            Flag_SelectChange;
        /// <summary>
        /// Each pair holds the current choice and the record of that level's options, both already
        /// carrying the prefix the saved file uses, so they can be joined with '|' as they stand.
        /// The records start as bare prefixes. Example: after get_state, State_Record may read
        /// "StateRecord:Continent,Asia,".
        /// </summary>
        string _state = "", State_Record = "StateRecord:";
        string _country = "", Country_Record = "CountryRecord:";
        string _city = "", City_Record = "CityRecord:";
        Thread thread_Net;
        /// <summary>
        /// Maps a location ID to a country name. Filled from the restored DataCountry field or from
        /// the get_countries reply, and used to set Country on stores whose reply lacks it.
        /// </summary>
        Dictionary<string, string> _countryTable;
        /// <summary>
        /// Parsed get_countries reply, wrapped as {"CountryTable": [...]}. Kept so later list
        /// queries reuse it while the table holds at least 90 entries, and saved whole as the
        /// DataCountry field when no continent is chosen.
        /// </summary>
        Newtonsoft.Json.Linq.JObject jo_get_list;

        public UC_ServiceLocation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes the view by removing the shared DataCenter._ServiceLocation instance from the
        /// main page and showing the main page's first panel again; UserControl_UnLoaded repeats
        /// the same two steps.
        /// </summary>
        private void Close_button(object sender, RoutedEventArgs e)
        {
            DataCenter._mainWindow.MainPage.Children.Remove(DataCenter._ServiceLocation);
            DataCenter._mainWindow.Main_First.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Does its work only on the first load. With a saved file it rebuilds combos and cards
        /// from it without any request; without one it shows the empty panel, fills the product
        /// list and preselects the product matching the platform, which starts the get_state query.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!First_In)
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // The presence of the saved file alone picks the path: restore the last search, or
                // start fresh.
                if (File.Exists(DataCenter.ServiceLocation_Path))
                {
                    Grid_NoInformation.Visibility = Visibility.Hidden;
                    Scroll_Store.Visibility = Visibility.Visible;
                    // The file is a run of fields joined by '|', each recognised by its prefix,
                    // normally in the order Product, StateRecord, State, CountryRecord, Country,
                    // CityRecord, City, Data, DataCountry. Levels the last search did not reach
                    // are absent, and a save without a continent leaves an empty field that
                    // matches no branch and is passed over.
                    string[] Field = File.ReadAllText(DataCenter.ServiceLocation_Path).Split('|');

                    for (int i = 0; i < Field.Length; i++)
                    {
                        // Example: "Product:Laptops,12" gives sub[0] "Laptops" and sub[1] "12".
                        // The combo is rebuilt from DataCenter.product, the matching entry is
                        // selected and its ID becomes Category, while _product keeps the whole
                        // prefixed field for the next save.
                        if (Field[i].StartsWith("Product:"))
                        {
                            _product = Field[i];
                            Field[i] = Field[i].Replace("Product:", "");
                            string[] sub = Field[i].Split(',');
                            _CB_product.Items.Clear();
                            foreach (string str in DataCenter.product)
                            {
                                if (str == sub[0])
                                {
                                    _CB_product.Items.Add(sub[0]);
                                    Category = sub[1];

                                    // First_In is still false here, so the SelectionChanged this
                                    // raises does not start a get_state request.
                                    _CB_product.SelectedItem = sub[0];
                                }
                                else
                                {
                                    _CB_product.Items.Add(str);
                                }
                            }

                        }
                        else if (Field[i].StartsWith("StateRecord:"))
                        {
                            // StateRecord lists the continent names get_state returned,
                            // comma-separated with a trailing comma that RemoveEmptyEntries drops.
                            // The "Continent" entry is shown as the "--Continent--" placeholder,
                            // which sits at index 0 when the service lists it first; the state
                            // handler treats index 0 as no choice.
                            try
                            {
                                State_Record = Field[i];
                                _CB_state.Items.Clear();
                                Field[i] = Field[i].Replace("StateRecord:", "");
                                foreach (string str in Field[i].Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                                {
                                    if(str == "Continent")
                                    {
                                        _CB_state.Items.Add("--Continent--");
                                    }
                                    else
                                    {
                                        _CB_state.Items.Add(str);
                                    }
                                    
                                }
                            }
                            catch { }
                            // Index 0 is selected for now; a State field later in the file then
                            // picks the saved continent.
                            _CB_state.IsEnabled = true;
                            _CB_state.Opacity = 1f;
                            _CB_state.SelectedIndex = 0;
                        }
                        else if (Field[i].StartsWith("State:"))
                        {
                            // Restores the chosen continent by name and keeps the prefixed field
                            // in _state for the next save. A saved State means a country list
                            // follows, so the country combo is enabled.
                            _state = Field[i];
                            Field[i] = Field[i].Replace("State:", "");
                            try
                            {
                                _CB_state.SelectedItem = Field[i];
                            }
                            catch { }
                            _CB_state.IsEnabled = true;
                            _CB_country.IsEnabled = true;
                            _CB_country.Opacity = 1f;
                            _CB_city.IsEditable = false;
                            _CB_city.Opacity = 0.6f;
                        }
                        else if (Field[i].StartsWith("CountryRecord:"))
                        {
                                // CountryRecord is the JSON array of {ID, Country} objects built
                                // by the get_country branch. Deserializing it into _countryList
                                // lets a later country choice still find its ID, and the
                                // "Location" entry becomes the "--Location--" placeholder.
                                Country_Record = Field[i];
                            try
                            {
                                _CB_country.Items.Clear();
                                Field[i] = Field[i].Replace("CountryRecord:", "");
                                _countryList = DataCenter.JsonDeserialize<List<ServiceLocation_Country>>(Field[i]);
                                foreach (ServiceLocation_Country sub in _countryList)
                                {
                                    if (sub.Country.ToString() == "Location")
                                    {
                                        _CB_country.Items.Add("--Location--");
                                    }
                                    else
                                    {
                                        _CB_country.Items.Add(sub.Country);
                                    }
                                }
                            }
                            catch { }
                            // Index 0 is selected first; the Country field that follows picks the
                            // saved country.
                            _CB_country.SelectedIndex = 0;
                        }
                        else if (Field[i].StartsWith("Country:"))
                        {
                            // Example: "Country:Japan,12" selects "Japan" and sets _Country to
                            // "12", the ID that country and city searches send.
                            _country = Field[i];
                            Field[i] = Field[i].Replace("Country:", "");
                            string[] sub = Field[i].Split(',');
                            _CB_country.SelectedItem = sub[0];
                                _Country = sub[1];
                            _CB_city.Opacity = 1f;
                            _CB_city.IsEnabled = true;
                        }
                        else if (Field[i].StartsWith("CityRecord:"))
                        {
                            // An empty or null city list still gets the "--City--" placeholder, so
                            // SelectedIndex 0 always points at an item.
                            City_Record = Field[i];
                            try
                            {
                                _CB_city.Items.Clear();
                                Field[i] = Field[i].Replace("CityRecord:", "");
                                _cityList = DataCenter.JsonDeserialize<List<ServiceLocation_City>>(Field[i]);
                                if (_cityList != null && _cityList.Count != 0)
                                {
                                    foreach (ServiceLocation_City sub in _cityList)
                                    {
                                        if (sub.City == "City")
                                        {
                                            _CB_city.Items.Add("--City--");
                                        }
                                        else
                                        {
                                            _CB_city.Items.Add(sub.City);
                                        }
                                    }
                                }
                                else
                                {
                                    _CB_city.Items.Add("--City--");
                                }
                                _CB_city.SelectedIndex = 0;
                            }
                            catch { }
                        }
                        else if (Field[i].StartsWith("City:"))
                        {
                            // Restores the city by the name shown in the combo, which is the name
                            // the city search sends.
                            _city = Field[i];
                            Field[i] = Field[i].Replace("City:", "");
                            string[] sub = Field[i].Split(',');
                            _CB_city.SelectedItem = sub[0];
                        }
                        else if (Field[i].StartsWith("Data"))
                        {
                            Field[i] = Field[i].Replace("Data:", "");
                            _storeList = DataCenter.JsonDeserialize<List<ServiceLocation_Store>>(Field[i]);

                            Field[i + 1] = Field[i + 1].Replace("DataCountry:", "");
                            string[] _countrySub = Field[i + 1].Split(',');
                            try
                            {
                                // DataCountry comes in two forms. Without "CountryTable" it is a
                                // run of objects such as {"12":"Japan"},{"15":"Korea"}, wrapped as
                                // {CountryTable: [...]} before parsing; an empty run parses to an
                                // empty array. With it, it is the saved get_countries reply, which
                                // already has that shape and is parsed as it stands.
                                if(Field[i + 1].IndexOf("CountryTable") == -1)
                                {
                                    JObject jobject = JObject.Parse("{CountryTable: [" + Field[i + 1] + "]}");
                                    if (_countryTable == null) _countryTable = new Dictionary<string, string>();
                                    _countryTable.Clear();
                                    foreach (JProperty property in jobject.Properties())
                                    {
                                        foreach (var item in (JArray)property.Value)
                                        {
                                            JObject item_array = (JObject)item;
                                            foreach (JProperty item_properity in item_array.Properties())
                                            {
                                                string Name = item_properity.Name;
                                                string val = item_properity.Value.ToString();

                                                // Only the first ID seen for a given country name is
                                                // kept; a later ID with the same name is skipped,
                                                // and a repeated ID with a new name makes Add throw,
                                                // which the catch below absorbs.
                                                if (!_countryTable.ContainsValue(val))
                                                    _countryTable.Add(Name, val);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    JObject jobject = JObject.Parse(Field[i + 1]);
                                    if (_countryTable == null) _countryTable = new Dictionary<string, string>();
                                    _countryTable.Clear();
                                    foreach (JProperty property in jobject.Properties())
                                    {
                                        foreach (var item in (JArray)property.Value)
                                        {
                                            JObject item_array = (JObject)item;
                                            foreach (JProperty item_properity in item_array.Properties())
                                            {
                                                string Name = item_properity.Name;
                                                string val = item_properity.Value.ToString();

                                                   // No duplicate check here: a repeated ID makes Add
                                                   // throw and the catch leaves the table with the
                                                   // entries added so far.
                                                   _countryTable.Add(Name, val);
                                            }
                                        }
                                    }
                                }
                                
                            }
                            catch { }

                            // Cards go two per row. An even index starts a row that is added to
                            // grid_Store at once; an odd index joins that row 40 units from the
                            // left, after which a fresh row is started. Example with three stores:
                            // row one holds 0 and 1 with top margin 60, row two holds 2 alone with
                            // top margin 40.
                            if (_storeList != null)
                            {
                                double
                                   margin_Left = 0,
                                   margin_Top = 0;

                                StackPanel stack_column = new StackPanel();
                                // The shared height list and card counter in DataCenter are reset
                                // before the new cards are created.
                                DataCenter.PreStack_ServiceLocation_ListHeight.Clear();
                                DataCenter.ServiceLocation_List_Count = 0;
                                stack_column.Orientation = Orientation.Horizontal;
                                for (int i2 = 0; i2 < _storeList.Count; i2++)
                                {
                                    try
                                    {
                                        // A Location missing from the table throws
                                        // KeyNotFoundException; the empty catch lets the card be
                                        // built with whatever Country the stored record already
                                        // had.
                                        if (_countryTable != null && _countryTable.Count != 0)
                                        {
                                            _storeList[i2].Country = _countryTable[_storeList[i2].Location];
                                        }
                                    }
                                    catch { }

                                    UC_ServiceLocation_Component sl = new UC_ServiceLocation_Component(_storeList[i2]);
                                    sl.HorizontalAlignment = HorizontalAlignment.Left;
                                    sl.VerticalAlignment = VerticalAlignment.Top;

                                    if (i2 % 2 != 0)
                                    {
                                        margin_Left = 40;
                                    }
                                    else
                                    {
                                        margin_Left = 0;
                                    }

                                    sl.Margin = new Thickness(margin_Left, margin_Top, 0, 0);
                                    stack_column.Children.Add(sl);

                                    if (i2 % 2 != 0)
                                    {
                                        stack_column = new StackPanel();
                                        stack_column.Orientation = Orientation.Horizontal;
                                    }
                                    else
                                    {
                                        if (i2 < 2)
                                            stack_column.Margin = new Thickness(0, 60, 0, 0);
                                        else
                                            stack_column.Margin = new Thickness(0, 40, 0, 0);
                                        grid_Store.Children.Add(stack_column);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // No saved file: the no-information panel is shown, and country and city stay
                    // disabled and dimmed until a continent is chosen.
                    Grid_NoInformation.Visibility = Visibility.Visible;
                    Scroll_Store.Visibility = Visibility.Hidden;
                    _CB_country.IsEnabled = false;
                    _CB_country.Opacity = 0.6f;
                    _CB_city.IsEnabled = false;
                    _CB_city.Opacity = 0.6f;
                    // Set before the product is preselected so that the SelectionChanged raised by
                    // the preselection is allowed to run the get_state query.
                    First_In = true;
                    
                    // The product list is filled only once. The platform type selects the matching
                    // product and enables the state combo; any other platform keeps the
                    // placeholder at index 0, which the product handler treats as no choice.
                    if (_CB_product.Items.Count == 0)
                    {
                        foreach (string str in DataCenter.product)
                        {
                            _CB_product.Items.Add(str);
                        }
                        if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.NoteBook)
                        {
                            _CB_product.SelectedItem = "Laptops";

                            _CB_state.IsEnabled = true;
                        }
                        else if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Motherboard)
                        {
                            _CB_product.SelectedItem = "Motherboards";
                            _CB_state.IsEnabled = true;
                        }
                        else if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Desktop)
                        {
                            _CB_product.SelectedItem = "Desktop";
                            _CB_state.IsEnabled = true;
                        }
                        else
                            _CB_product.SelectedIndex = 0;
                    }
                }

                // Marks the first load done on both paths, so later Loaded events change nothing
                // and from here on selections query the service.
                First_In = true;
                Mouse.OverrideCursor = Cursors.Arrow;
            }

        }

        /// <summary>
        /// Product selection starts the chain. A real product looks up its ID in
        /// DataCenter.Product_List, makes it the Category and asks for the continents; the index 0
        /// placeholder resets state, country and city to their first item and disables them. No
        /// request is made before the first load finishes or while Flag_SelectChange is set.
        /// </summary>
        private void _CB_product_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The null checks let the handler run while some named controls may not be
                // assigned yet; any exception ends in the empty catch.
                if (_CB_product != null)
                {
                    if (_CB_product.SelectedIndex != 0 && _CB_product.SelectedIndex != -1 && First_In && !Flag_SelectChange)
                    {
                        _CB_state.Opacity = 1f;
                        _Search.IsEnabled = true;
                        {
                            ServiceLocation_Product sp = DataCenter.Product_List.Find(x => x.Product == _CB_product.SelectedItem.ToString());
                            // Category and _product change only when the found product carries an
                            // ID.
                            if (sp.ID != null)
                            {
                                _product = "Product:" + sp.Product + "," + sp.ID;
                                Category = sp.ID;
                            }
                        }
                        // Asks only for the continents; the reply handler resets country and city,
                        // so changing product discards deeper choices.
                        Query_ServiceLoaction("Service Location", "get_state", Category, null, null, null, null);

                    }
                    else
                    {
                        // Only index 0 resets the lower levels; a -1 selection or an ignored
                        // change leaves them as they are.
                        if (_CB_product.SelectedIndex == 0)
                        {
                            _Search.IsEnabled = false;
                            if (_CB_state != null)
                            {
                                if (_CB_state.Items.Count != 0) _CB_state.SelectedIndex = 0;

                                _CB_state.Opacity = 0.6f;
                                _CB_state.IsEnabled = false;
                            }
                            if (_CB_country != null)
                            {
                                if (_CB_country.Items.Count != 0) _CB_country.SelectedIndex = 0;

                                _CB_country.Opacity = 0.6f;
                                _CB_country.IsEnabled = false;
                            }


                            if (_CB_city != null)
                            {
                                if (_CB_city.Items.Count != 0) _CB_city.SelectedIndex = 0;

                                _CB_city.Opacity = 0.6f;
                                _CB_city.IsEnabled = false;
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs when the control leaves the visual tree and repeats the close steps, so the main
        /// page comes back however the control is removed.
        /// </summary>
        private void UserControl_UnLoaded(object sender, RoutedEventArgs e)
        {
            DataCenter._mainWindow.MainPage.Children.Remove(DataCenter._ServiceLocation);
            DataCenter._mainWindow.Main_First.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Every level query goes through here. The action picks the members of the JSON body, the
        /// reply is read as text, and a branch per action fills the next combo or, for get_list,
        /// draws cards and saves the file. A reply of the literal text "false" means no data. Web
        /// failures are logged, sent as coded texts, and the combos below the failed level are
        /// reset.
        /// </summary>
        private void Query_ServiceLoaction(string type, string action, string category = null, string state = null, string country = null, string city = null, string lang = null)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            string json = "";
            ApiRequest_ServiceLocation apiRequest = new ApiRequest_ServiceLocation(null);
            // Each body names only the members that action uses. The action value is also what the
            // reply branches below compare against, so the two chains of checks must agree.
            if (action == "get_state")
            {
                var data = new
                {
                    type,
                    action,
                    category
                };
                apiRequest.AwsApiGatewayRequest.JsonData = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            }
            else if (action == "get_country")
            {
                var data = new
                {
                    type,
                    action,
                    category,
                    state
                };
                apiRequest.AwsApiGatewayRequest.JsonData = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            }
            else if (action == "get_city")
            {
                var data = new
                {
                    type,
                    action,
                    category,
                    state,
                    country
                };
                apiRequest.AwsApiGatewayRequest.JsonData = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            }
            else if (action == "get_list")
            {
                // Json.NET writes null members by default, so get_list picks one of four shapes to
                // leave out levels that were not chosen. Example: state "Asia" with no country
                // sends type, action, category and state only.
                if (string.IsNullOrEmpty(state))
                {
                    var data = new
                    {
                        type,
                        action,
                        category,
                    };
                    apiRequest.AwsApiGatewayRequest.JsonData = Newtonsoft.Json.JsonConvert.SerializeObject(data);
                }
                else if (string.IsNullOrEmpty(country))
                {
                    var data = new
                    {
                        type,
                        action,
                        category,
                        state
                    };
                    apiRequest.AwsApiGatewayRequest.JsonData = Newtonsoft.Json.JsonConvert.SerializeObject(data);
                }
                else if (string.IsNullOrEmpty(city))
                {
                    var data = new
                    {
                        type,
                        action,
                        category,
                        state,
                        country
                    };
                    apiRequest.AwsApiGatewayRequest.JsonData = Newtonsoft.Json.JsonConvert.SerializeObject(data);
                }
                else
                {
                    var data = new
                    {
                        type,
                        action,
                        category,
                        state,
                        country,
                        city
                    };
                    apiRequest.AwsApiGatewayRequest.JsonData = Newtonsoft.Json.JsonConvert.SerializeObject(data);
                }
            }
            else if (action == "get_product_line")
            {
                // The product line request needs no category; the category argument is used only
                // to pick which returned item to select.
                var data = new
                {
                    type,
                    action,
                    lang
                };
                apiRequest.AwsApiGatewayRequest.JsonData = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            }

            try
            {
                using (Stream responseStream = apiRequest.GetPostResponse(type, action, category, state, country, city).GetResponseStream())
                {
                    if (responseStream != null)
                    {
                        using (StreamReader reader = new StreamReader(responseStream))
                        {
                            json = reader.ReadToEnd();

                            // A completed read clears the error panels; if no cards are on screen
                            // yet, the no-information panel shows until a list arrives.
                            Grid_NoInfor.Visibility = Visibility.Hidden;
                            Text_NoInfo.Visibility = Visibility.Hidden;
                            _NoInternet.Visibility = Visibility.Hidden;
                            if(grid_Store.Children.Count == 0)
                            {
                                Scroll_Store.Visibility = Visibility.Hidden;
                                Grid_NoInformation.Visibility = Visibility.Visible;
                            }
                            if (action == "get_state")
                            {

                                // The reply is a JSON array, so it is wrapped as the value of a
                                // "Test" property to parse it as a JObject; a "false" reply wraps
                                // to {"Test":false} and still parses. Each object's property names
                                // are the continents. Example: [{"Continent":...},{"Asia":...}]
                                // gives items "--Continent--" and "Asia" and State_Record
                                // "StateRecord:Continent,Asia,".
                                JObject jobject = JObject.Parse("{\"Test\":" + json + "}");
                                
                                if (_CB_state.Items.Count != 0) _CB_state.Items.Clear();
                                
                                // A "false" reply leaves only the placeholder, so the user can
                                // pick nothing but no continent.
                                if(json != "false")
                                {
                                    State_Record = "StateRecord:";
                                    foreach (JProperty property in jobject.Properties())
                                    {
                                        foreach (var item in (JArray)property.Value)
                                        {
                                            JObject item_array = (JObject)item;
                                            foreach (JProperty item_properity in item_array.Properties())
                                            {
                                                string Name = item_properity.Name;
                                                string val = item_properity.Value.ToString();
                                                State_Record += (item_properity.Name + ",");
                                                if (Name == "Continent")
                                                {
                                                    _CB_state.Items.Add("--Continent--");
                                                }
                                                else
                                                {
                                                    _CB_state.Items.Add(item_properity.Name);
                                                }
                                            }
                                        }
                                    }   
                                }
                                else
                                {
                                    _CB_state.Items.Add("--Continent--");
                                }

                                // A new continent list makes any country and city stale: all three
                                // go back to index 0, and only the state combo stays enabled.
                                _CB_state.SelectedIndex = 0;
                                _CB_country.SelectedIndex = 0;
                                _CB_city.SelectedIndex = 0;

                                _CB_state.IsEnabled = true;
                                _CB_state.Opacity = 1f;

                                _CB_country.IsEnabled = false;
                                _CB_country.Opacity = 0.6f;

                                _CB_city.IsEnabled = false;
                                _CB_city.Opacity = 0.6f;
                            }
                            else if (action == "get_country")
                            {
                                // Property names are the country IDs and values the display names.
                                // The list and combo are emptied first so repeated queries do not
                                // pile up entries.
                                if (_countryList == null) _countryList = new List<ServiceLocation_Country>();
                                if (_countryList.Count != 0 || _CB_country.Items.Count != 0)
                                {
                                    _countryList.Clear();
                                    _CB_country.Items.Clear();
                                }

                                JObject jobject = JObject.Parse("{\"Test\":" + json + "}");
                                Country_Record = "[";
                                if (json != "false")
                                {
                                    
                                    foreach (JProperty property in jobject.Properties())
                                    {
                                        foreach (var item in (JArray)property.Value)
                                        {
                                            JObject item_array = (JObject)item;
                                            foreach (JProperty item_properity in item_array.Properties())
                                            {
                                                string Name = item_properity.Name;
                                                string val = item_properity.Value.ToString();
                                                // Country_Record is assembled by hand as a JSON
                                                // array for the restore. Example: {"12":"Japan"}
                                                // appends {"ID":"12","Country":"Japan"}, each entry
                                                // ending in a comma, the last one too, before the
                                                // closing bracket.
                                                Country_Record += ("{\"ID\":\"" + item_properity.Name + "\",\"Country\":\"" + item_properity.Value.ToString() + "\"},");
                                                if (item_properity.Value.ToString() == "Location")
                                                {
                                                    _CB_country.Items.Add("--Location--");
                                                }
                                                else
                                                {
                                                    _CB_country.Items.Add(item_properity.Value.ToString());
                                                }
                                                // The same ID and name pair goes into _countryList,
                                                // which the country handler searches by display
                                                // name.
                                                _countryList.Add(new ServiceLocation_Country { ID = item_properity.Name, Country = item_properity.Value.ToString() });
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    _CB_country.Items.Add("--Location--");
                                }
                                Country_Record += "]";
                                // The prefix is added only after the array is closed, so the
                                // record reads "CountryRecord:[...]".
                                Country_Record = "CountryRecord:" + Country_Record;

                                _CB_country.SelectedIndex = 0;

                                _CB_state.IsEnabled = true;
                                _CB_state.Opacity = 1f;

                                _CB_country.IsEnabled = true;
                                _CB_country.Opacity = 1f;

                                // A new country list drops any earlier city list, leaving only the
                                // disabled "--City--" placeholder until a country is picked.
                                _CB_city.Items.Clear();
                                _CB_city.Items.Add("--City--");
                                _CB_city.SelectedIndex = 0;

                                _CB_city.IsEnabled = false;
                                _CB_city.Opacity = 0.6f;
                            }
                            else if (action == "get_city")
                            {
                                // Here property names are the city names shown in the combo and
                                // later sent in the city search, while the values go into City.
                                // The list and combo are emptied before refilling.
                                if (_cityList == null) _cityList = new List<ServiceLocation_City>();
                                else _cityList.Clear();
                                if (_CB_city.Items.Count != 0) _CB_city.Items.Clear();

                                string js = "{\"Test\":" + json + "}";
                                string[] Str = json.Split(new[] { "\"", "{", "}", "[", "]", ":", ",", }, StringSplitOptions.RemoveEmptyEntries);
                                string[] Str3 = json.Split(new[] { "{", "}", "[", "]", ":", "," }, StringSplitOptions.RemoveEmptyEntries);
                                string[] Str5 = json.Split(new[] { "{", "}", "[", "]", "," , }, StringSplitOptions.RemoveEmptyEntries);
                                int IndexOfString = 0;
                                JObject jobject = JObject.Parse(js);
                                ServiceLocation_City SL = default(ServiceLocation_City);
                                City_Record = "CityRecord:[";
                                if (json != "false")
                                {
                                    foreach (JProperty property in jobject.Properties())
                                    {
                                        foreach (var item in (JArray)property.Value)
                                        {
                                            JObject item_array = (JObject)item;
                                            foreach (JProperty item_properity in item_array.Properties())
                                            {
                                                string Name = item_properity.Name;
                                                string val = item_properity.Value.ToString();
                                                // Empty, whitespace-only and "-" names add nothing
                                                // to the combo, the list or the record.
                                                if (!string.IsNullOrEmpty(Name) && !string.IsNullOrWhiteSpace(Name))
                                                {
                                                    if(Name != "-")
                                                    {
                                                        string[] Sp_Name = Str3[IndexOfString].Split(new[] { "\"" }, StringSplitOptions.RemoveEmptyEntries);
                                                        SL.City = val;
                                                        // The ID is the URL-encoded name, e.g. "New York"
                                                        // becomes "New+York"; the same ID and value are
                                                        // appended to City_Record.
                                                        SL.ID = WebUtility.UrlEncode(Name);
                                                        City_Record += ("{\"ID\":\"" + SL.ID + "\",\"City\":\"" + val + "\"},");
                                                        IndexOfString += 3;
                                                        if (Name == "City")
                                                        {
                                                            _CB_city.Items.Add("--City--");
                                                        }
                                                        else
                                                        {
                                                            // The "City" property becomes the "--City--"
                                                            // placeholder; other cities are shown by name.
                                                            _CB_city.Items.Add(Name);
                                                        }
                                                        _cityList.Add(SL);
                                                    }
                                                }
                                                else
                                                {
                                                    IndexOfString += 3;
                                                }
                                            }
                                        }
                                    }
                                    
                                }
                                else
                                {
                                    _CB_city.Items.Add("--City--");
                                }
                                // The city level ends enabled at index 0, so the user can pick a
                                // city or search by country alone.
                                City_Record += "]";
                                _CB_city.SelectedIndex = 0;

                                _CB_state.IsEnabled = true;
                                _CB_country.IsEnabled = true;
                                _CB_city.IsEnabled = true;
                                _CB_city.Opacity = 1f;

                            }
                            else if (action == "get_list")
                            {
                                
                                // The location-to-country table is refreshed through a separate
                                // signed get_countries request when the table or the cached reply
                                // is missing or the table holds fewer than 90 entries; otherwise
                                // the cached jo_get_list is reused.
                                if (_countryTable == null || jo_get_list == null || _countryTable.Count < 90)
                                {
                                    if (_countryTable == null) _countryTable = new Dictionary<string, string>();
                                    HttpStatus httpStatus = Cs_Get_List.Getsign(
                                                                string.Format("https://webservice.example/production/service-location?type=Service Location&action=get_countries"));
                                    string get_list_test = "{\"CountryTable\":" + httpStatus.Message + "}";
                                    jo_get_list = Newtonsoft.Json.Linq.JObject.Parse(get_list_test);

                                    // The table is rebuilt only when the list reply itself is not
                                    // "false", even though the countries were fetched.
                                    if (json != "false")
                                    {
                                        _countryTable.Clear();
                                        foreach (JProperty property in jo_get_list.Properties())
                                        {
                                            foreach (var item in (JArray)property.Value)
                                            {
                                                JObject item_array = (JObject)item;
                                                foreach (JProperty item_properity in item_array.Properties())
                                                {
                                                    string Name = item_properity.Name;
                                                    string val = item_properity.Value.ToString();

                                                    _countryTable.Add(Name, val);
                                                }
                                            }
                                        }
                                    }
                                }
                                // On a "false" reply the list stays empty, so neither the country
                                // fill nor the card loop does anything.
                                if (_storeList == null) _storeList = new List<ServiceLocation_Store>();
                                else if (_storeList.Count != 0) _storeList.Clear();

                                if (json != "false") _storeList = DataCenter.JsonDeserialize<List<ServiceLocation_Store>>(json);
                                // Stores whose reply carries no Country get it from the table by
                                // their Location.
                                if (_countryTable != null)
                                {
                                    foreach (ServiceLocation_Store sub in _storeList)
                                    {
                                        if (sub.Country == null)
                                            sub.Country = _countryTable[sub.Location];
                                    }
                                }

                                double margin_Left = 0, margin_Top = 204;
                                {
                                    margin_Left = 0;
                                    margin_Top = 0;
                                    // Old cards are removed before the new list is drawn.
                                    // file_json and y become the Data and DataCountry fields of
                                    // the save.
                                    grid_Store.Children.Clear();
                                    if (json != "false")
                                    {
                                        string file_json = "Data:" + json;
                                        string y = "DataCountry:";
                                        ServiceLocation_Country SL;
                                        if (_storeList != null)
                                        {
                                            Grid_NoInformation.Visibility = Visibility.Hidden;
                                            Scroll_Store.Visibility = Visibility.Visible;
                                            StackPanel stack_column = new StackPanel();
                                            DataCenter.PreStack_ServiceLocation_ListHeight.Clear();
                                            DataCenter.ServiceLocation_List_Count = 0;
                                            stack_column.Orientation = Orientation.Horizontal;
                                            for (int i = 0; i < _storeList.Count; i++)
                                            {
                                                // With a continent chosen, each store's country name
                                                // comes from the _countryList entry whose ID equals
                                                // its Location, falling back to the table when that
                                                // entry has no Country. y collects one
                                                // {"Location":"Country"} object per store,
                                                // comma-separated with none after the last, e.g.
                                                // {"12":"Japan"},{"15":"Korea"}.
                                                if (state != null)
                                                {
                                                    if (_countryList != null)
                                                    {
                                                        SL = _countryList.Find(x => x.ID == _storeList[i].Location);
                                                        if (SL.Country == null)
                                                        {
                                                            SL.Country = _countryTable[_storeList[i].Location];
                                                        }
                                                        _storeList[i].Country = SL.Country;
                                                        if (i == _storeList.Count - 1)
                                                        {
                                                            y += "{\"" + _storeList[i].Location + "\":\"" + SL.Country + "\"}";
                                                        }
                                                        else
                                                        {
                                                            y += "{\"" + _storeList[i].Location + "\":\"" + SL.Country + "\"},";
                                                        }
                                                    }
                                                }

                                                // One card per store, built from the store record.
                                                UC_ServiceLocation_Component sl = new UC_ServiceLocation_Component(_storeList[i]);
                                                sl.HorizontalAlignment = HorizontalAlignment.Left;
                                                sl.VerticalAlignment = VerticalAlignment.Top;

                                                if (i % 2 != 0)
                                                {
                                                    margin_Left = 40;
                                                }
                                                else
                                                {
                                                    margin_Left = 0;
                                                }

                                                sl.Margin = new Thickness(margin_Left, margin_Top, 0, 0);

                                                stack_column.Children.Add(sl);

                                                if (i % 2 != 0)
                                                {
                                                    stack_column = new StackPanel();
                                                    stack_column.Orientation = Orientation.Horizontal;
                                                }
                                                else
                                                {

                                                    // Same two-per-row layout as the restore; here the
                                                    // row is added to grid_Store before its top margin
                                                    // is set, which ends the same way.
                                                    grid_Store.Children.Add(stack_column);
                                                    if (i < 2)
                                                        stack_column.Margin = new Thickness(0, 60, 0, 0);
                                                    else
                                                        stack_column.Margin = new Thickness(0, 40, 0, 0);
                                                }
                                            }
                                        }

                                        try
                                        {
                                            string AllText = "";
                                            // The save mirrors how deep the query went. Without a
                                            // continent, y becomes the whole cached get_countries
                                            // reply and the text ends in "|", so the file reads
                                            // Product|StateRecord||Data|DataCountry with an empty
                                            // field the restore passes over. With a continent, the
                                            // State, CountryRecord, Country, CityRecord and City
                                            // fields follow as far as the query reached.
                                            if (string.IsNullOrEmpty(state))
                                            {
                                                if (jo_get_list != null)
                                                {
                                                    y = "DataCountry:" + jo_get_list;
                                                }
                                                AllText = _product + "|" + State_Record + "|";
                                            }
                                            else
                                            {
                                                if (string.IsNullOrEmpty(country))
                                                {
                                                    AllText = _product + "|" + State_Record + "|" + _state + "|" + Country_Record;
                                                }
                                                else
                                                {
                                                    if (string.IsNullOrEmpty(city))
                                                    {
                                                        AllText = _product + "|" + State_Record + "|" + _state + "|" + Country_Record + "|" + _country + "|" + City_Record;
                                                    }
                                                    else
                                                    {
                                                        AllText = _product + "|" + State_Record + "|" + _state + "|" + Country_Record + "|" + _country + "|" + City_Record + "|" + _city;
                                                    }
                                                }
                                            }
                                            // Data and DataCountry always come last, matching the
                                            // restore, which reads DataCountry as the field after
                                            // Data.
                                            AllText = AllText + "|" + file_json + "|" + y;
                                            try
                                            {
                                                // If the first write fails it is logged, an existing
                                                // file is deleted, and after 100 ms the write is
                                                // tried once more; a second failure is dropped.
                                                File.WriteAllText(DataCenter.ServiceLocation_Path, AllText);
                                            }
                                            catch (Exception e)
                                            {
                                                C_Log.Print("WriteAllText exception file: " + DataCenter.ServiceLocation_Path);

                                                if (File.Exists(DataCenter.ServiceLocation_Path))
                                                {
                                                    try
                                                    {
                                                        File.Delete(DataCenter.ServiceLocation_Path);
                                                        Thread.Sleep(100);
                                                        File.WriteAllText(DataCenter.ServiceLocation_Path, AllText);
                                                        C_Log.Print("WriteAllText exception file rewrite successfully");
                                                    }
                                                    catch
                                                    {

                                                    }
                                                }
                                            }
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        Scroll_Store.Visibility = Visibility.Hidden;
                                        Grid_NoInformation.Visibility = Visibility.Visible;
                                    }
                                }
                            }
                            else if (action == "get_product_line")
                            {
                                // Refilling and reselecting the product combo raises
                                // SelectionChanged; the flag makes the product handler skip its
                                // query meanwhile.
                                Flag_SelectChange = true;
                                JObject jobject = JObject.Parse("{\"Test\":" + json + "}");
                                if (json != "false")
                                {
                                    _CB_product.Items.Clear();
                                    foreach (JProperty property in jobject.Properties())
                                    {
                                        foreach (var item in (JArray)property.Value)
                                        {
                                            JObject item_array = (JObject)item;
                                            foreach (JProperty item_properity in item_array.Properties())
                                            {
                                                string Name = item_properity.Name;
                                                string val = item_properity.Value.ToString();

                                                _CB_product.Items.Add(val);
                                                // The item whose property name equals the category
                                                // argument is selected, so the current product stays
                                                // chosen after the refill.
                                                if (Name == category)
                                                {
                                                    _CB_product.SelectedItem = val;
                                                }
                                            }
                                        }
                                    }
                                }
                                Flag_SelectChange = false;
                            }
                        }
                    }
                }
                // After a completed read, an empty or "false" body is reported. For get_list the
                // user also sees the T_CU_NoInformation text in place of the no-information panel;
                // other actions only send the coded text.
                if (string.IsNullOrEmpty(json) || !(json != "false"))
                {
                    if (action == "get_list")
                    {
                        // Status texts go out in the shared DataCenter.CMD_ActionData buffer: it
                        // is resized to 8 plus the text's UTF-8 length, its first 8 bytes are kept
                        // as they are, the text is copied after them, and the buffer is sent with
                        // C_Client.SendData(9999, ...). Example: a 40-byte text gives a 48-byte
                        // buffer.
                        string ErrorMessage = "Contact Us_Service_Location_Web_Error_1_FALSE";
                        byte[] send_data_bytes = Encoding.UTF8.GetBytes(ErrorMessage);
                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + send_data_bytes.Length);
                        Array.Copy(send_data_bytes, 0, DataCenter.CMD_ActionData, 8, send_data_bytes.Length);
                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                        Text_NoInfo.Text = this.TryFindResource("T_CU_NoInformation") as string;
                        Grid_NoInfor.Visibility = Visibility.Visible;
                        Text_NoInfo.Visibility = Visibility.Visible;
                        if (Grid_NoInformation.Visibility == Visibility.Visible) Grid_NoInformation.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        string ErrorMessage = "Contact Us_Service_Location_Web_Error_2_FALSE";
                        byte[] send_data_bytes = Encoding.UTF8.GetBytes(ErrorMessage);
                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + send_data_bytes.Length);
                        Array.Copy(send_data_bytes, 0, DataCenter.CMD_ActionData, 8, send_data_bytes.Length);
                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                    }
                }
            }
            catch (WebException e)
            {
                string errorData = "";
                C_Log.Print("Query Service Location Failed(2):" + e.ToString());
                // The connection check runs after the failure, so a dropped link is told apart
                // from a server error.
                if (!Cs_Web.Check_Internet_Conn())
                {
                    if (action == "get_list")
                    {
                        string ErrorMessage = "Contact Us_Service_Location_Web_Error_1_NOINTERNET";
                        byte[] send_data_bytes = Encoding.UTF8.GetBytes(ErrorMessage);
                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + send_data_bytes.Length);
                        Array.Copy(send_data_bytes, 0, DataCenter.CMD_ActionData, 8, send_data_bytes.Length);
                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                    }
                    else
                    {
                        string ErrorMessage = "Contact Us_Service_Location_Web_Error_2_NOINTERNET";
                        byte[] send_data_bytes = Encoding.UTF8.GetBytes(ErrorMessage);
                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + send_data_bytes.Length);
                        Array.Copy(send_data_bytes, 0, DataCenter.CMD_ActionData, 8, send_data_bytes.Length);
                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                    }

                    _NoInternet.Visibility = Visibility.Visible;
                    // The reset follows the failed level: get_state leaves placeholders in all
                    // three combos with only state enabled, get_country resets country and city,
                    // get_city resets only the city.
                    if (action == "get_state")
                    {
                        _CB_state.Items.Clear();
                        _CB_state.Items.Add("--Continent--");
                        _CB_state.IsEnabled = true;
                        _CB_state.SelectedIndex = 0;
                        _CB_state.Opacity = 1f;

                        _CB_country.Items.Clear();
                        _CB_country.Items.Add("--Location--");
                        _CB_country.SelectedIndex = 0;
                        _CB_country.IsEnabled = false;
                        _CB_country.Opacity = 0.6f;

                        _CB_city.Items.Clear();
                        _CB_city.Items.Add("--City--");
                        _CB_city.SelectedIndex = 0;
                        _CB_city.IsEnabled = false;
                        _CB_city.Opacity = 0.6f;
                    }
                    else if (action == "get_country")
                    {
                        _CB_country.Items.Clear();
                        _CB_country.Items.Add("--Location--");
                        _CB_country.SelectedIndex = 0;

                        _CB_city.Items.Clear();
                        _CB_city.Items.Add("--City--");
                        _CB_city.SelectedIndex = 0;
                        _CB_city.IsEnabled = false;
                        _CB_city.Opacity = 0.6f;

                    }
                    else if (action == "get_city")
                    {
                        _CB_city.Items.Clear();
                        _CB_city.Items.Add("--City--");
                        _CB_city.SelectedIndex = 0;
                    }
                }
                else
                {
                    _NoInternet.Visibility = Visibility.Hidden;
                    // A 403 body mentioning "earlier than" or "later than" is sent as ERRORTIME,
                    // the combos are reset as for a lost connection, the body is read as an
                    // errorMesage whose message is shown, and the cards are cleared.
                    if (e.Message.Contains("403"))
                    {
                        using (Stream stream = e.Response.GetResponseStream())
                        {
                            using (StreamReader rd = new StreamReader(stream))
                            {
                                errorData = rd.ReadToEnd();
                                if (errorData.Contains("earlier than") || errorData.Contains("later than"))
                                {
                                    if (action == "get_list")
                                    {
                                        string ErrorMessage = "Contact Us_Service_Location_Web_Error_1_ERRORTIME";
                                        byte[] send_data_bytes = Encoding.UTF8.GetBytes(ErrorMessage);
                                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + send_data_bytes.Length);
                                        Array.Copy(send_data_bytes, 0, DataCenter.CMD_ActionData, 8, send_data_bytes.Length);
                                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                    }
                                    else
                                    {
                                        string ErrorMessage = "Contact Us_Service_Location_Web_Error_2_ERRORTIME";
                                        byte[] send_data_bytes = Encoding.UTF8.GetBytes(ErrorMessage);
                                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + send_data_bytes.Length);
                                        Array.Copy(send_data_bytes, 0, DataCenter.CMD_ActionData, 8, send_data_bytes.Length);
                                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                    }
                                    if (action == "get_state")
                                    {
                                        _CB_state.Items.Clear();
                                        _CB_state.Items.Add("--Continent--");
                                        _CB_state.IsEnabled = true;
                                        _CB_state.SelectedIndex = 0;

                                        _CB_country.Items.Clear();
                                        _CB_country.Items.Add("--Location--");
                                        _CB_country.SelectedIndex = 0;
                                        _CB_country.IsEnabled = false;
                                        _CB_country.Opacity = 0.6f;

                                        _CB_city.Items.Clear();
                                        _CB_city.Items.Add("--City--");
                                        _CB_city.SelectedIndex = 0;
                                        _CB_city.IsEnabled = false;
                                        _CB_city.Opacity = 0.6f;
                                    }
                                    else if (action == "get_country")
                                    {
                                        _CB_country.Items.Clear();
                                        _CB_country.Items.Add("--Location--");
                                        _CB_country.SelectedIndex = 0;

                                        _CB_city.Items.Clear();
                                        _CB_city.Items.Add("--City--");
                                        _CB_city.SelectedIndex = 0;
                                        _CB_city.IsEnabled = false;
                                        _CB_city.Opacity = 0.6f;
                                    }
                                    else if (action == "get_city")
                                    {
                                        _CB_city.Items.Clear();
                                        _CB_city.Items.Add("--City--");
                                        _CB_city.SelectedIndex = 0;
                                    }

                                    errorMesage errorMesage = DataCenter.JsonDeserialize<errorMesage>(errorData);
                                    Text_NoInfo.Text = errorMesage.message;
                                    Grid_NoInfor.Visibility = Visibility.Visible;
                                    Text_NoInfo.Visibility = Visibility.Visible;
                                    if (Grid_NoInformation.Visibility == Visibility.Visible) Grid_NoInformation.Visibility = Visibility.Hidden;
                                    grid_Store.Children.Clear();
                                }
                                else
                                {
                                    // Any other 403 sends 700 or 701 with the exception logged,
                                    // and hides the message panel.
                                    if (action == "get_list")
                                    {
                                        string ErrorMessage = "Contact Us_Service_Location_Web_Error_700";
                                        byte[] send_data_bytes = Encoding.UTF8.GetBytes(ErrorMessage);
                                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + send_data_bytes.Length);
                                        Array.Copy(send_data_bytes, 0, DataCenter.CMD_ActionData, 8, send_data_bytes.Length);
                                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                        C_Log.Print("700: " + e.ToString());
                                    }
                                    else
                                    {
                                        string ErrorMessage = "Contact Us_Service_Location_Web_Error_701";
                                        byte[] send_data_bytes = Encoding.UTF8.GetBytes(ErrorMessage);
                                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + send_data_bytes.Length);
                                        Array.Copy(send_data_bytes, 0, DataCenter.CMD_ActionData, 8, send_data_bytes.Length);
                                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                        C_Log.Print("701: " + e.ToString());
                                    }
                                    Grid_NoInfor.Visibility = Visibility.Hidden;
                                    Text_NoInfo.Visibility = Visibility.Hidden;
                                }

                            }
                        }
                    }
                    else
                    {
                        // Non-403 errors with a working connection send 702 or 703 and log the
                        // exception; the panels are left as they were.
                        if (action == "get_list")
                        {
                            string ErrorMessage = "Contact Us_Service_Location_Web_Error_702";
                            byte[] send_data_bytes = Encoding.UTF8.GetBytes(ErrorMessage);
                            Array.Resize(ref DataCenter.CMD_ActionData, 8 + send_data_bytes.Length);
                            Array.Copy(send_data_bytes, 0, DataCenter.CMD_ActionData, 8, send_data_bytes.Length);
                            C_Client.SendData(9999, DataCenter.CMD_ActionData);
                            C_Log.Print("702: " + e.ToString());
                        }
                        else
                        {
                            string ErrorMessage = "Contact Us_Service_Location_Web_Error_703";
                            byte[] send_data_bytes = Encoding.UTF8.GetBytes(ErrorMessage);
                            Array.Resize(ref DataCenter.CMD_ActionData, 8 + send_data_bytes.Length);
                            Array.Copy(send_data_bytes, 0, DataCenter.CMD_ActionData, 8, send_data_bytes.Length);
                            C_Client.SendData(9999, DataCenter.CMD_ActionData);
                            C_Log.Print("703: " + e.ToString());
                        }
                    }
                }
            }
            // Reached after the reply is handled or a WebException is dealt with.
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        private void Query1(string type, string action, string state, string country, string city)
        {
            string json = "";
            ApiRequest_ServiceLocation apiRequest = new ApiRequest_ServiceLocation(null);
            if (!string.IsNullOrEmpty(city))
            {
                var data = new
                {
                    type,
                    action,
                    state,
                    country,
                    city
                };
                apiRequest.AwsApiGatewayRequest.JsonData = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            }
            else if (!string.IsNullOrEmpty(country))
            {
                var data = new
                {
                    type,
                    action,
                    state,
                    country
                };
                apiRequest.AwsApiGatewayRequest.JsonData = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            }
            else if (!string.IsNullOrEmpty(state))
            {
                var data = new
                {
                    type,
                    action,
                    state
                };
                apiRequest.AwsApiGatewayRequest.JsonData = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            }

            try
            {
                using (Stream responseStream = apiRequest.GetPostResponse(type, action, state, country, city).GetResponseStream())
                {
                    if (responseStream != null)
                    {
                        using (StreamReader reader = new StreamReader(responseStream))
                        {
                            json = reader.ReadToEnd();
                        }
                    }
                }
                if (string.IsNullOrEmpty(json) || !(json != "false"))
                {
                    MessageBox.Show("Not found!!");

                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }

        /// <summary>
        /// A real continent choice asks for its countries with the current Category and records
        /// "State:" plus the name for the next save; index 0 or no selection resets and disables
        /// country and city. No request runs before the first load is done.
        /// </summary>
        private void _CB_state_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_CB_state.SelectedIndex != 0 && _CB_state.SelectedIndex != -1 && First_In)
            {
                Query_ServiceLoaction("Service Location", "get_country", Category
                                                                    , _CB_state.SelectedItem.ToString());
                _state = "State:" + _CB_state.SelectedItem.ToString();
            }
            else
            {
                // The null checks cover events raised while the lower combos are not yet assigned.
                if (_CB_country != null)
                {
                    if (_CB_country.Items.Count != 0) _CB_country.SelectedIndex = 0;

                    _CB_country.IsEnabled = false;
                    _CB_country.Opacity = 0.6f;
                }

                if (_CB_city != null)
                {
                    if (_CB_city.Items.Count != 0) _CB_city.SelectedIndex = 0;

                    _CB_city.IsEnabled = false;
                    _CB_city.Opacity = 0.6f;
                }
            }
        }

        /// <summary>
        /// The chosen display name is looked up in _countryList to get its ID. Only an entry with
        /// an ID goes on: the ID becomes _Country, the pair becomes the saved "Country:name,ID"
        /// field, and the city query sends the category, continent name and this ID; exceptions
        /// from the query are swallowed. Index 0 or no selection resets and disables the city.
        /// </summary>
        private void _CB_country_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_CB_country.SelectedIndex != 0 && _CB_country.SelectedIndex != -1 && First_In)
            {
                ServiceLocation_Country ss = _countryList.Find(x => x.Country == _CB_country.SelectedItem.ToString());
                if (ss.ID != null)
                {
                    try
                    {
                        _Country = ss.ID;

                        _country = "Country:" + ss.Country + "," + ss.ID;
                        Query_ServiceLoaction("Service Location", "get_city", Category
                                                                    , _CB_state.SelectedItem.ToString()
                                                                    , ss.ID);
                    }
                    catch
                    {

                    }
                }
            }
            else
            {
                if (_CB_city != null)
                {
                    if (_CB_city.Items.Count != 0) _CB_city.SelectedIndex = 0;
                    _CB_city.IsEnabled = false;
                    _CB_city.Opacity = 0.6f;
                }
            }
        }

        private void _CB_city_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Connect()
        {
            if (!Cs_Web.Check_Internet_Conn())
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _NoInternet.Visibility = Visibility.Visible;
                }));
            }
            thread_Net.Abort();
        }
        /// <summary>
        /// Every search first reports the click, then, if a connection exists, searches at the
        /// deepest level filled: a chosen city runs a direct signed get_list request handled here,
        /// a chosen country or continent goes through Query_ServiceLoaction with that many levels,
        /// and otherwise only the category is sent.
        /// </summary>
        private void Search_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            C_Log.Print("Service Location Search Click");
            // Same 8-byte-offset framing as the error reports, announcing the search click.
            string ErrorMessage = "Contact Us_Service_Location_Search_Click";
            byte[] send_data_bytes = Encoding.UTF8.GetBytes(ErrorMessage);
            Array.Resize(ref DataCenter.CMD_ActionData, 8 + send_data_bytes.Length);
            Array.Copy(send_data_bytes, 0, DataCenter.CMD_ActionData, 8, send_data_bytes.Length);
            C_Client.SendData(9999, DataCenter.CMD_ActionData);

            try
            {
                if (Cs_Web.Check_Internet_Conn())
                {
                    _NoInternet.Visibility = Visibility.Hidden;
                    // The city path needs the city combo enabled, a non-placeholder choice and a
                    // non-empty _cityList, which holds only after get_city or a restored
                    // CityRecord.
                    if (_CB_city.IsEnabled && _CB_city.SelectedIndex != 0 && _cityList != null && _cityList.Count != 0)
                    {
                        // The request carries the category, the continent name, the country ID
                        // from _Country and the city name as shown in the combo.
                        HttpStatus httpStatus = Cs_Get_List.Getsign(
                                                    string.Format("https://webservice.example/production/service-location?type=Service Location&action=get_list&category={0}&state={1}&country={2}", Category, _CB_state.SelectedItem.ToString(), _Country)
                                                    + "&city=" + _CB_city.SelectedItem.ToString());

                        // A null status does nothing; 200 with a body other than "false" fills and
                        // draws the stores; "false" reports _3_FALSE; any other status goes to the
                        // error branch.
                        if (httpStatus != null)
                        {
                            if (httpStatus.StatusCode == 200)
                            {
                                if (httpStatus.Message != "false")
                                {
                                    if (_storeList == null) _storeList = new List<ServiceLocation_Store>();
                                    else if (_storeList.Count != 0) _storeList.Clear();

                                    JObject outputTest = JObject.Parse("{\"Test\":" + httpStatus.Message + "}");
                                    foreach (JProperty property in outputTest.Properties())
                                    {
                                        foreach (JToken item in (JArray)property.Value)
                                        {
                                            JObject item_array = (JObject)item;
                                            string jsonStr = "{";
                                            foreach (JProperty item_properity in item_array.Properties())
                                            {
                                                string Name = item_properity.Name;
                                                string val = item_properity.Value.ToString();
                                                // 若資料中包含 "translate" 這個索引，那
                                                // 就過濾。
                                                if ( Name != "translate")
                                                    jsonStr += "\"" + Name + "\": \"" + val + "\",";
                                            }
                                            jsonStr += "}";
                                            ServiceLocation_Store Store = DataCenter.JsonDeserialize<ServiceLocation_Store>(jsonStr);
                                            
                                            _storeList.Add(Store);
                                        }
                                    }
                                    _storeList = DataCenter.JsonDeserialize<List<ServiceLocation_Store>>(httpStatus.Message);
                                    double margin_Left = 0, margin_Top = 0;
                                    // Old cards are removed before the new ones are drawn; the
                                    // two-per-row layout matches the other card loops.
                                    grid_Store.Children.Clear();
                                    if (httpStatus.Message != "false")
                                    {
                                        string file_json = "Data:" + httpStatus.Message;
                                        string y = "DataCountry:";
                                        ServiceLocation_Country SL;
                                        if (_storeList != null)
                                        {
                                            Grid_NoInformation.Visibility = Visibility.Hidden;
                                            Scroll_Store.Visibility = Visibility.Visible;
                                            StackPanel stack_column = new StackPanel();
                                            DataCenter.PreStack_ServiceLocation_ListHeight.Clear();
                                            DataCenter.ServiceLocation_List_Count = 0;
                                            stack_column.Orientation = Orientation.Horizontal;
                                            // Each store's country name comes from the
                                            // _countryList entry whose ID equals its Location, and
                                            // y collects the same {"Location":"Country"} objects
                                            // as in the get_list path.
                                            for (int i = 0; i < _storeList.Count; i++)
                                            {
                                                if (_countryList != null)
                                                {
                                                    SL = _countryList.Find(x => x.ID == _storeList[i].Location);
                                                    _storeList[i].Country = SL.Country;
                                                    if (i == _storeList.Count - 1)
                                                    {
                                                        y += "{\"" + _storeList[i].Location + "\":\"" + SL.Country + "\"}";
                                                    }
                                                    else
                                                    {
                                                        y += "{\"" + _storeList[i].Location + "\":\"" + SL.Country + "\"},";
                                                    }
                                                }

                                                UC_ServiceLocation_Component sl = new UC_ServiceLocation_Component(_storeList[i]);
                                                sl.HorizontalAlignment = HorizontalAlignment.Left;
                                                sl.VerticalAlignment = VerticalAlignment.Top;

                                                if (i % 2 != 0)
                                                {
                                                    margin_Left = 40;
                                                }
                                                else
                                                {
                                                    margin_Left = 0;
                                                }

                                                sl.Margin = new Thickness(margin_Left, margin_Top, 0, 0);
                                                stack_column.Children.Add(sl);

                                                if (i % 2 != 0)
                                                {
                                                    stack_column = new StackPanel();
                                                    stack_column.Orientation = Orientation.Horizontal;
                                                }
                                                else
                                                {
                                                    if (i < 2)
                                                        stack_column.Margin = new Thickness(0, 60, 0, 0);
                                                    else
                                                        stack_column.Margin = new Thickness(0, 40, 0, 0);
                                                    grid_Store.Children.Add(stack_column);
                                                }
                                            }
                                        }
                                        // Once cards are drawn, both empty-result panels are
                                        // hidden.
                                        Grid_NoInformation.Visibility = Visibility.Hidden;
                                        Grid_NoInfor.Visibility = Visibility.Hidden;
                                        

                                        try
                                        {
                                            string AllText = "";
                                            // A city search always saves every level, so the
                                            // restore replays product, continent, country and city
                                            // before the stores.
                                            AllText = _product + "|" + State_Record + "|" + _state + "|" + Country_Record + "|" + _country + "|" + City_Record + "|" + _city;
                                            
                                            AllText = AllText + "|" + file_json + "|" + y;
                                            
                                            // Same single retry as in Query_ServiceLoaction: log,
                                            // delete the existing file, wait 100 ms, write again.
                                            try
                                            {
                                                File.WriteAllText(DataCenter.ServiceLocation_Path, AllText);
                                            }
                                            catch (Exception e1)
                                            {
                                                C_Log.Print("WriteAllText exception file: " + DataCenter.ServiceLocation_Path);

                                                if (File.Exists(DataCenter.ServiceLocation_Path))
                                                {
                                                    try
                                                    {
                                                        File.Delete(DataCenter.ServiceLocation_Path);
                                                        Thread.Sleep(100);
                                                        File.WriteAllText(DataCenter.ServiceLocation_Path, AllText);
                                                        C_Log.Print("WriteAllText exception file rewrite successfully");
                                                    }
                                                    catch
                                                    {

                                                    }
                                                }
                                            }
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        Scroll_Store.Visibility = Visibility.Hidden;
                                        Grid_NoInformation.Visibility = Visibility.Visible;
                                    }
                                }
                                else
                                {
                                    // A "false" reply hides the card area and shows the
                                    // T_CU_NoInformation text after sending _3_FALSE.
                                    ErrorMessage = "Contact Us_Service_Location_Web_Error_3_FALSE";
                                    send_data_bytes = Encoding.UTF8.GetBytes(ErrorMessage);
                                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + send_data_bytes.Length);
                                    Array.Copy(send_data_bytes, 0, DataCenter.CMD_ActionData, 8, send_data_bytes.Length);
                                    C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                    Text_NoInfo.Text = this.TryFindResource("T_CU_NoInformation") as string;
                                    Scroll_Store.Visibility = Visibility.Hidden;
                                    Grid_NoInfor.Visibility = Visibility.Visible;
                                    Text_NoInfo.Visibility = Visibility.Visible;
                                    if (Grid_NoInformation.Visibility == Visibility.Visible) Grid_NoInformation.Visibility = Visibility.Hidden;
                                }
                            }
                            else
                            {
                                try
                                {
                                    int errorCode = httpStatus.StatusCode;
                                    // A 403 whose text mentions "earlier than" or "later than" is
                                    // sent as _3_ERRORTIME, its text replaces the cards, and the
                                    // cards are cleared. Other 403s log 704 and other statuses
                                    // 705, both with code and body, and hide the message panel.
                                    if (errorCode == 403)
                                    {
                                        if (httpStatus.Message.Contains("earlier than") || httpStatus.Message.Contains("later than"))
                                        {
                                            ErrorMessage = "Contact Us_Service_Location_Web_Error_3_ERRORTIME";
                                            send_data_bytes = Encoding.UTF8.GetBytes(ErrorMessage);
                                            Array.Resize(ref DataCenter.CMD_ActionData, 8 + send_data_bytes.Length);
                                            Array.Copy(send_data_bytes, 0, DataCenter.CMD_ActionData, 8, send_data_bytes.Length);
                                            C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                            Text_NoInfo.Text = httpStatus.Message;
                                            Grid_NoInfor.Visibility = Visibility.Visible;
                                            Text_NoInfo.Visibility = Visibility.Visible;
                                            if (Grid_NoInformation.Visibility == Visibility.Visible) Grid_NoInformation.Visibility = Visibility.Hidden;
                                            grid_Store.Children.Clear();
                                        }
                                        else
                                        {
                                            ErrorMessage = "Contact Us_Service_Location_Web_Error_704";
                                            send_data_bytes = Encoding.UTF8.GetBytes(ErrorMessage);
                                            Array.Resize(ref DataCenter.CMD_ActionData, 8 + send_data_bytes.Length);
                                            Array.Copy(send_data_bytes, 0, DataCenter.CMD_ActionData, 8, send_data_bytes.Length);
                                            C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                            C_Log.Print("704: " + errorCode + ":" + httpStatus.Message);
                                            Grid_NoInfor.Visibility = Visibility.Hidden;
                                            Text_NoInfo.Visibility = Visibility.Hidden;
                                        }
                                    }
                                    else
                                    {
                                        ErrorMessage = "Contact Us_Service_Location_Web_Error_705";
                                        send_data_bytes = Encoding.UTF8.GetBytes(ErrorMessage);
                                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + send_data_bytes.Length);
                                        Array.Copy(send_data_bytes, 0, DataCenter.CMD_ActionData, 8, send_data_bytes.Length);
                                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                        C_Log.Print("705: " + errorCode + ":" + httpStatus.Message);
                                        Grid_NoInfor.Visibility = Visibility.Hidden;
                                        Text_NoInfo.Visibility = Visibility.Hidden;
                                    }
                                }
                                catch (Exception e1)
                                {
                                    C_Log.Print("Query Hotline Failed(2):" + e1.ToString());
                                }

                            }
                        }
                    }
                    else if (_CB_country.IsEnabled && _CB_country.SelectedIndex != 0)
                    {
                        string URL = string.Format("https://webservice.example/production/service-location?type=Service Location&action=get_list&category={0}&state={1}&country={2}", Category, _CB_state.SelectedItem.ToString(), _Country);
                        // The country ID in _Country, not the shown name, is sent alongside the
                        // continent name.
                        Query_ServiceLoaction("Service Location", "get_list", Category
                                                                            , _CB_state.SelectedItem.ToString()
                                                                            , _Country);
                    }
                    else if (_CB_state.IsEnabled && _CB_state.SelectedIndex != 0)
                    {
                        // Continent only: the reply covers the whole continent and the save stops
                        // after CountryRecord.
                        Query_ServiceLoaction("Service Location", "get_list", Category, _CB_state.SelectedItem.ToString());

                    }
                    else
                    {
                        // No level chosen: only the category is sent, and the save stores the
                        // cached country table as DataCountry.
                        Query_ServiceLoaction("Service Location", "get_list", Category);
                    }
                }
                else
                {
                    // Without a connection no request is made; the notice stays until a later
                    // check or reply hides it.
                    _NoInternet.Visibility = Visibility.Visible;
                }
            }
            catch { }

            // Every exception in the search ends in the empty catch above, so the cursor is always
            // restored here.
            Mouse.OverrideCursor = Cursors.Arrow;
        }
    }




}
