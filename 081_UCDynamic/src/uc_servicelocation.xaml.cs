/*
 * Implements a WPF page where the user narrows service locations by product line, continent,
 * country and city, then sees matching stores as cards placed two per row. Changing a combo calls
 * Query_ServiceLoaction or a signed GET. The reply refills the next combo down; for store lists it
 * also renders cards and rewrites a pipe-separated cache file. UserControl_Loaded rebuilds combos
 * and cards from that cache on first entry, and on later entries only refreshes placeholder texts.
 * A country table and the product-line list are kept on disk and fetched again once their file
 * date is before today.
 */
using static UC_Dynamic.cs_Struct;
using CS_CommonAPI;
using ixleRex;
using C_Log = ixleRex.C_Log;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Windows.UI.Input;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_ServiceLocation.xaml 的互動邏輯
    /// </summary>
    public partial class UC_ServiceLocation : UserControl
    {
        /// <summary>
        /// Countries from the last get_country reply or from the CountryRecord cache segment.
        /// _CB_country_SelectionChanged looks up the selected display name here to get the ID that
        /// is sent as the country parameter. The lookup is by name, so the list order does not have
        /// to match the combo.
        /// </summary>
        private List<ServiceLocation_Country> _countryList;
        /// <summary>
        /// Stores last deserialized from a get_list reply, a direct Search result or the Data cache
        /// segment. Each store becomes one UC_ServiceLocation_Component card. Before rendering,
        /// entries whose Country is null get it from Hotline_country by matching Location against
        /// ID.
        /// </summary>
        private List<ServiceLocation_Store> _storeList;
        /// <summary>
        /// Cities from the last get_city reply or the CityRecord cache segment. Search uses it only
        /// as a non-empty gate before the direct city query. The city value actually sent is the
        /// city combo's selected text.
        /// </summary>
        private List<ServiceLocation_City> _cityList;
        /// <summary>
        /// False means the next Loaded runs the full build: country table, product lines and cache
        /// file. True means Loaded only refreshes placeholder texts and refetches short lists. It
        /// becomes true after a cache load and stays false when no cache file exists. Unloaded sets
        /// it false when there is no internet, and for lang cn so does a disabled Search while
        /// online.
        /// </summary>
        private bool First_In = false;
        private bool Flag_SelectChange = false;
        /// <summary>
        /// ID-to-country-name table from the get_countries web call or from its file copy. Several
        /// paths treat fewer than 90 entries as not loaded and call Get_Hotline_country again
        /// before they resolve store countries.
        /// </summary>
        private List<ServiceLocation_Country> Hotline_country = new List<ServiceLocation_Country>();
        /// <summary>
        /// Product-line ID sent as the category of every query. It starts as "desktop" and is
        /// replaced by the selected product's ID in _CB_product_SelectionChanged or by the ID in
        /// the cached Product segment.
        /// </summary>
        private string Category = "desktop";
        /// <summary>
        /// Cache-file segments, each carrying its own prefix: _product holds "Product:name,id",
        /// _state holds "State:name" and State_Record holds the continent list as
        /// "StateRecord:a,b,". _Country, with a capital C, holds the bare country ID sent as the
        /// country parameter, unlike the prefixed _country below.
        /// </summary>
        private string _Country = "", _product = "", _state = "", State_Record = "StateRecord:";
        /// <summary>
        /// _country holds "Country:name,id" for the cache. Country_Record holds
        /// "CountryRecord:[...]", built as JSON text from the get_country reply, so a later load
        /// can refill the country combo without a request.
        /// </summary>
        private string _country = "", Country_Record = "CountryRecord:";
        /// <summary>
        /// _city and City_Record play the same cache roles for the city level. Each get_city reply
        /// rebuilds City_Record as "CityRecord:[...]".
        /// </summary>
        private string _city = "", City_Record = "CityRecord:";
        Thread thread_Net;
        /// <summary>
        /// Cache file for store searches, chosen in UserControl_Loaded from DataCenter paths. lang
        /// cn uses its own file and every other language shares another, so the cn layout with
        /// hidden combos never reads the other layout's records.
        /// </summary>
        private string ServiceLocation_Path = string.Empty;
        /// <summary>
        /// Parsed country table wrapped as {"CountryTable":[...]}. Besides filling Hotline_country,
        /// its text becomes the DataCountry cache segment when a get_list runs without a state.
        /// </summary>
        JObject jo_get_list;
        /// <summary>
        /// True while Grid_NoInfor shows an error or no-information text. When there is no cache
        /// file, UserControl_Loaded reads it so that Grid_NoInformation is not shown at the same
        /// time.
        /// </summary>
        private bool bPCTimerErrorNoInfor = false;
        public UC_ServiceLocation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes the shared page instance held in DataCenter._ServiceLocation off the main window's
        /// MainPage and makes the first page visible again. It does not touch the cache or
        /// First_In.
        /// </summary>
        private void Close_button(object sender, RoutedEventArgs e)
        {    
            DataCenter._mainWindow.MainPage.Children.Remove(DataCenter._ServiceLocation);
            DataCenter._mainWindow.Main_First.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Downloads the country table with a signed GET, saves it and rebuilds Hotline_country.
        /// This is skipped when the reply text contains an AggregateException or expired-signature
        /// marker, or when it is "false". For a reply [{"K1":"N1","K2":"N2"}] the list becomes ID
        /// K1 with Country N1 and ID K2 with Country N2. Any exception is logged and not rethrown.
        /// </summary>
        private void Get_CountryTable_FromWebServer(){
            try { 
                // The URL carries only the type and action; Getsign returns an HttpStatus whose
                // Message holds either the body or an error text.
                HttpStatus httpStatus_Result = Cs_Get_List.Getsign(string.Format("https://webservice.example/production/service-location?type=Service Location" +
                "&action=get_countries"));
                // A reply text containing either marker counts as a failure: nothing is written to
                // disk, and Hotline_country keeps whatever entries it already had.
                bool Statuscode2 = httpStatus_Result.Message.Contains("AggregateException");
                bool Statuscode1 = httpStatus_Result.Message.Contains("Signature expired");

                if (httpStatus_Result != null && !Statuscode2 && !Statuscode1)
                {
                    // The reply is wrapped so that an array body becomes a single JSON object with
                    // one property, which JObject.Parse accepts.
                    string SendHotlineResult_Region = "{\"CountryTable\":" + httpStatus_Result.Message + "}";
                    // Parsing happens before the "false" check. A body of false still parses, as
                    // {"CountryTable":false}, and the check below then skips the write and the
                    // rebuild.
                    jo_get_list = JObject.Parse(SendHotlineResult_Region);
                    if (httpStatus_Result.Message != "false")
                    {
                        // The wrapped text is saved, so ReadFileToGetHotlineCountryItems can parse
                        // the file as it is. The file's write time becomes the freshness date that
                        // Get_Hotline_country checks.
                        File.WriteAllText(DataCenter.Hotline_country_Path, SendHotlineResult_Region);
                        Hotline_country.Clear();
                        foreach (JProperty items in jo_get_list.Properties())
                        {

                            // Each array element is an object in which every property is one
                            // country. The cast to JArray throws if the wrapped value is not an
                            // array, and that lands in the catch below.
                            foreach (JObject regionList in (JArray)items.Value)
                            {
                                foreach (JProperty region in regionList.Properties())
                                {
                                    Hotline_country.Add(new ServiceLocation_Country
                                    {
                                        ID = region.Name,
                                        Country = region.Value.ToString(),
                                    });
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex_get_region)
            {
                C_Log.Print("Get_CountryTable_FromWebServer(): in exception: " + ex_get_region.ToString());
            }
        }
        /// <summary>
        /// Rebuilds Hotline_country from the saved wrapped table, with the same key-to-ID and
        /// value-to-Country mapping as the web path. It also leaves the parsed object in
        /// jo_get_list for the DataCountry cache segment. A missing or unreadable file is logged,
        /// and the list is left as it was.
        /// </summary>
        private void ReadFileToGetHotlineCountryItems()
        {
            try
            {
                string item_FileReadIn;          
                // ReadAllText throws when the file is missing, so the caller's File.Exists check
                // is what normally keeps this path from failing.
                item_FileReadIn = File.ReadAllText(DataCenter.Hotline_country_Path);
                jo_get_list = JObject.Parse(item_FileReadIn);
                if (jo_get_list != null)
                {
                    // The list is cleared only after a successful parse, so a corrupt file cannot
                    // empty a list that was already loaded.
                    Hotline_country.Clear();
                    foreach (JProperty items in jo_get_list.Properties())
                    {

                        foreach (JObject regionList in (JArray)items.Value)
                        {
                            foreach (JProperty region in regionList.Properties())
                            {
                                Hotline_country.Add(new ServiceLocation_Country
                                {
                                    ID = region.Name,
                                    Country = region.Value.ToString(),
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception Read_ex)
            {
                C_Log.Print("ReadHotlineCountryData: exception: " + Read_ex.ToString());
            }
        }

        /// <summary>
        /// Chooses the source of the country table by file age. A stale file is replaced from the
        /// web when Check_Internet_Conn is true, and otherwise read as it is. A file from today is
        /// read only when Hotline_country has fewer than 90 entries. With no file the table is
        /// fetched from the web, with no offline fallback, so without internet the list stays as it
        /// was.
        /// </summary>
        private void Get_Hotline_country()
        {
            try
            {
                if (File.Exists(DataCenter.Hotline_country_Path))
                {
                    DateTime ServicLoactioncountry_dateTime_Now = DateTime.Now;

                    // Compares calendar dates, not a 24-hour span. A file written at 23:50
                    // yesterday is refetched at 00:10 today, while one written at 00:10 today is
                    // kept until tomorrow.
                    if (File.GetLastWriteTime(DataCenter.Hotline_country_Path).Date < ServicLoactioncountry_dateTime_Now.Date)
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
                            // A table already in memory with at least 90 entries is reused, so
                            // repeated calls within one day skip the disk read.
                            if (Hotline_country.Count < 90)
                            {
                                ReadFileToGetHotlineCountryItems();
                            }
                        }
                        catch (Exception ex_Read)
                        {
                            C_Log.Print("Get_Hotline_country: read Hotline country text exception: " + ex_Read.ToString());
                        }
                    }
                }
                else
                {
                    // With no file there is nothing to fall back on, so the web call is made even
                    // when offline; it then fails inside Get_CountryTable_FromWebServer and is
                    // only logged.
                    Get_CountryTable_FromWebServer();
                }
            }
            catch (Exception ex_get_region)
            {
                C_Log.Print("Get_Hotline_country: in exception: " + ex_get_region.ToString());
            }
        }
        /// <summary>
        /// Fills _CB_product from the product-line file when the file was written today and the
        /// combo is still empty. When the file is missing or older, it asks the server with
        /// get_product_line in DataCenter.lang. An entry with an empty key becomes the placeholder,
        /// and the entry whose key equals Category is selected. Only the lang cn branch of
        /// Query_ServiceLoaction writes that file back.
        /// </summary>
        private void ServiceLocation_Productline_Data()
        {
            if (File.Exists(DataCenter.ServiceLocation_productline_Path))
            {
                DateTime ServicLoaction_productline_dateTime_Now = DateTime.Now;                    
                // Same calendar-date rule as the country table: any write time before today's date
                // triggers a server request.
                if (File.GetLastWriteTime(DataCenter.ServiceLocation_productline_Path).Date < ServicLoaction_productline_dateTime_Now.Date)
                {                       
                    Query_ServiceLoaction("Service Location", "get_product_line", Category, null, null, null, DataCenter.lang);
                }
                else
                {
                    try
                    {
                        if (_CB_product.Items != null)
                        {
                            // Only an empty combo is filled, so a list that is already built,
                            // together with the user's selection, is not rebuilt on every entry.
                            if (_CB_product.Items.Count == 0)
                            {
                                string FileReadIn;
                                JObject ServiceLocation_productline_Items;
                                FileReadIn = File.ReadAllText(DataCenter.ServiceLocation_productline_Path);
                                // The file holds the reply wrapped as {"Test":[...]}, so iterating
                                // its properties yields the one array of product objects.
                                ServiceLocation_productline_Items = JObject.Parse(FileReadIn);
                                if (ServiceLocation_productline_Items != null)
                                {
                                    _CB_product.Items.Clear();
                                    foreach (JProperty items in ServiceLocation_productline_Items.Properties())
                                    {
                                        foreach (JObject region in (JArray)items.Value)
                                        {
                                            foreach (JProperty region_list in region.Properties())
                                            {
                                                string ID_product = region_list.Name;
                                                string item_product = region_list.Value.ToString();

                                                // An empty key marks the header row. It is shown as
                                                // the localized placeholder only when it would be
                                                // the first item, which keeps the placeholder at
                                                // index 0.
                                                if (ID_product == "")
                                                {
                                                    if (_CB_product.Items.Count == 0)
                                                    {
                                                        _CB_product.Items.Add(TryFindResource("T_CU_Item_Product_Category"));
                                                    }
                                                }
                                                else
                                                {
                                                    _CB_product.Items.Add(item_product);
                                                }
                                                // Setting SelectedItem raises
                                                // _CB_product_SelectionChanged. For a non-zero index
                                                // that handler updates Category and starts the state
                                                // or city query.
                                                if (ID_product == Category)
                                                {
                                                    _CB_product.SelectedItem = item_product;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex_Read)
                    {
                        C_Log.Print("Get_ServiceLocation_Productline: read Hotline country text exception: " + ex_Read.ToString());
                    }
                }
            }
            else
            {
                Query_ServiceLoaction("Service Location", "get_product_line", Category, null, null, null, DataCenter.lang);                    
            }             
        }
        /// <summary>
        /// Runs each time the page is shown. It shows the pop-up mask, colours the page for the
        /// platform and lays out the combos: city only for lang cn, continent, country and city
        /// otherwise. With First_In false it loads the country table and product lines, then
        /// rebuilds combos and cards from the cache file, or sets up empty combos and a default
        /// product when there is no file. With First_In true it refreshes placeholder texts and
        /// keeps the existing selections.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The mask shown here is hidden again by the CMD_Hide_PopWindow_Mask message in
            // UserControl_UnLoaded.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            // Platforms that are not listed keep the background defined in the XAML. Listed ones
            // get a fixed hex colour grouped by platform family.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case (int)Enum_Platform.H510:
                case (int)Enum_Platform.X399:
                case (int)Enum_Platform.X299:
                case (int)Enum_Platform.X79:
                case (int)Enum_Platform.X299_X578_BTB:
                case (int)Enum_Platform.TRX80:
                case (int)Enum_Platform.GodlikeAGGZ690:
                    Grid_ServiceLocationPage.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#21242C");
                    break;
                case (int)Enum_Platform.X570:
                case (int)Enum_Platform.X470:
                case (int)Enum_Platform.X870:
                case (int)Enum_Platform.X370:
                case (int)Enum_Platform.X470_Gaming:
                case (int)Enum_Platform.Z170_B150:
                case (int)Enum_Platform.X99:
                case (int)Enum_Platform.AGG_X570:
                    Grid_ServiceLocationPage.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#E2E2E2");
                    break;
                case (int)Enum_Platform.Mystic_Light:
                    Grid_ServiceLocationPage.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#FFFFFF");
                    break;
                case (int)Enum_Platform.Z790_CEC:
                    Grid_ServiceLocationPage.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#332D27");
                    break;
                case (int)Enum_Platform.IntelCeleronProcessor:
                    Grid_ServiceLocationPage.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#F4F4F4");
                    break;
            }
            // Cleared before any query runs. A later true value can then come only from the
            // product-line query below hitting its time-error path, and it decides which
            // no-information panel shows when there is no cache.
            bPCTimerErrorNoInfor = false;
            if (Cs_Web.Check_Internet_Conn())
            {
                // The offline banner reflects the connection at entry time; later queries and
                // Search update it again.
                _NoInternet.Visibility = Visibility.Collapsed;
            }
            else
            {
                _NoInternet.Visibility = Visibility.Visible;
            }
            // For lang cn the continent and country combos are hidden, and the city label and
            // combo are moved up by negative top margins to fill the gap. Queries for cn then use
            // fixed continent and country values instead of selections.
            if (DataCenter.lang == "cn")
            {
                tb_state.Visibility = Visibility.Hidden;
                _CB_state.Visibility = Visibility.Hidden;
                tb_country.Visibility = Visibility.Hidden;
                _CB_country.Visibility = Visibility.Hidden;
                tb_city.Margin = new Thickness(60, -220, 0, 0);
                _CB_city.Margin = new Thickness(25, -110, 0, 0);
                ServiceLocation_Path = DataCenter.ServiceLocation_cn_Path;
                try
                {
                    // When Search is disabled, meaning no product was chosen, and internet is
                    // available, First_In is forced false so the full build runs again and can
                    // fetch data that was missing before.
                    if (!_Search.IsEnabled)
                    {
                        if (Cs_Web.Check_Internet_Conn())
                        {
                            First_In = false;
                        }
                    }
                }
                catch { ; }
            }
            else
            {
                tb_state.Visibility = Visibility.Visible;
                _CB_state.Visibility = Visibility.Visible;
                tb_country.Visibility = Visibility.Visible;
                _CB_country.Visibility = Visibility.Visible;
                // Restores the margins that the cn layout changed, because Loaded can run again
                // after the language switches.
                tb_city.Margin = new Thickness(60, 0, 0, 0);
                _CB_city.Margin = new Thickness(25, 0, 0, 0);
                ServiceLocation_Path = DataCenter.ServiceLocation_global_Path;
            }


            // Full build. The wait cursor covers the country-table and product-line loads, which
            // may make web requests on the UI thread. It is set back to the arrow after either
            // cache branch.
            if (First_In == false)
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                try
                {
                    // The country table is loaded first because the cached Data segment below
                    // resolves store countries through Hotline_country.
                    Get_Hotline_country();
                    ServiceLocation_Productline_Data();
                }
                catch (Exception get_fileData_Ex)
                {
                    // A failure in either load is only logged. The cache file is still applied,
                    // and missing country names simply stay unset.
                    C_Log.Print("Service Location UserControlLoaded : get file data exception: " + get_fileData_Ex.ToString());
                }
                // The cache file is one line of segments separated by '|'. Each segment starts
                // with a prefix such as Product:, StateRecord:, State:, CountryRecord:, Country:,
                // CityRecord:, City:, Data: or DataCountry:. Segments are applied in file order,
                // so each record list must come before the selected value that refers to it, which
                // is the order Query_ServiceLoaction writes them in.
                if (File.Exists(ServiceLocation_Path))
                {
                    Grid_NoInformation.Visibility = Visibility.Collapsed;
                    Scroll_Store.Visibility = Visibility.Visible;
                    // Splitting on '|' assumes that no segment text, including the JSON segments,
                    // contains that character.
                    string[] datasArray = File.ReadAllText(ServiceLocation_Path).Split(new char[] { '|' });
                    for (int i = 0; i < datasArray.Length; i++)
                    {
                        // The Product segment is used only while the product combo is still empty,
                        // that is, when ServiceLocation_Productline_Data did not fill it.
                        if (_CB_product.Items.Count == 0)
                        {
                            if (datasArray[i].StartsWith("Product:"))
                            {
                                _product = datasArray[i];
                                datasArray[i] = datasArray[i].Replace("Product:", "");
                                string[] Product = datasArray[i].Split(new char[] { ',' });
                                _CB_product.Items.Clear();
                                int product_count = 0;
                                // Rebuilds the combo from DataCenter.product: the cached name is
                                // added and selected, and the first entry that does not match
                                // becomes the placeholder. Example: a product list [H, Desktop,
                                // Laptops] with the cache text "Product:Laptops,L1" gives the
                                // items [placeholder, Desktop, Laptops], selects Laptops and sets
                                // Category to L1.
                                foreach (string item in DataCenter.product)
                                {
                                    if (item == Product[0])
                                    {
                                        _CB_product.Items.Add(Product[0]);
                                        // Category comes from the cache, so later queries send the
                                        // product-line ID rather than the display name.
                                        Category = Product[1];
                                        _CB_product.SelectedItem = Product[0];
                                        continue;
                                    }
                                    else
                                    {
                                        if (product_count++ == 0)
                                        {
                                            if (_CB_product.Items.Count == 0)
                                            {
                                                _CB_product.Items.Add(TryFindResource("T_CU_Item_Product_Category"));
                                            }
                                            continue;
                                        }
                                        _CB_product.Items.Add(item);
                                    }
                                }
                            }
                        }
                        // StateRecord is stored as names followed by commas, for example
                        // "StateRecord:Continent,Asia,Europe,". RemoveEmptyEntries drops the empty
                        // piece after the last comma, and the first name is replaced by the
                        // localized placeholder, which gives [placeholder, Asia, Europe].
                        if (datasArray[i].StartsWith("StateRecord:"))
                        {
                            try
                            {
                                State_Record = datasArray[i];
                                _CB_state.Items.Clear();
                                datasArray[i] = datasArray[i].Replace("StateRecord:", "");
                                string[] state = datasArray[i].Split(new String[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                                int count = 0;
                                foreach (string item in state)
                                {
                                    if (count++ == 0)
                                    {
                                        if (_CB_state.Items.Count == 0)
                                        {
                                            _CB_state.Items.Add(TryFindResource("T_CU_Item_Continent"));
                                        }
                                        else
                                        {
                                            _CB_state.Items[0] = TryFindResource("T_CU_Item_Continent");
                                        }
                                        continue;
                                    }
                                    _CB_state.Items.Add(item);
                                }

                                // After the continent list is built, slot 0 of each of the four
                                // combos is set to its localized placeholder text, and the
                                // placeholder is added where a combo is still empty.
                                if (_CB_product.Items.Count > 0)
                                {
                                    _CB_product.Items[0] = TryFindResource("T_CU_Item_Product_Category");
                                }
                                else
                                {
                                    _CB_product.Items.Add(TryFindResource("T_CU_Item_Product_Category"));
                                }
                                if (_CB_state.Items.Count > 0)
                                {
                                    _CB_state.Items[0] = TryFindResource("T_CU_Item_Continent");
                                }
                                else
                                {
                                    _CB_state.Items.Add(TryFindResource("T_CU_Item_Continent"));
                                }
                                if (_CB_country.Items.Count > 0)
                                {
                                    _CB_country.Items[0] = TryFindResource("T_CU_Item_Location");
                                }
                                else
                                {
                                    _CB_country.Items.Add(TryFindResource("T_CU_Item_Location"));
                                }
                                if (_CB_city.Items.Count > 0)
                                {
                                    _CB_city.Items[0] = TryFindResource("T_CU_Item_City");
                                }
                                else
                                {
                                    _CB_city.Items.Add(TryFindResource("T_CU_Item_City"));
                                }
                            }
                            catch { ; }
                            _CB_state.IsEnabled = true;
                            _CB_state.Opacity = 1;

                            // When this changes the selection it raises
                            // _CB_state_SelectionChanged. That handler resets and disables country
                            // and city until a State segment later in the file picks a real
                            // continent.
                            _CB_state.SelectedIndex = 0;
                        }
                        else if(datasArray[i].StartsWith("State:"))
                        {
                            // The State segment holds the chosen continent name. Selecting it
                            // raises _CB_state_SelectionChanged, which sends get_country for that
                            // continent and refills the country combo from the server before the
                            // CountryRecord segment below rebuilds it from the cache.
                            _state = datasArray[i];
                            datasArray[i] = datasArray[i].Replace("State:", "");
                            try
                            {
                                if (_CB_state != null && _CB_state.Items.Count > 0)
                                {
                                    _CB_state.SelectedItem = datasArray[i];
                                }
                                _CB_state.IsEnabled = true;
                                _CB_country.IsEnabled = true;
                                _CB_country.Opacity = 1;
                                // The city combo stays disabled until a Country segment later in
                                // the file enables it.
                                _CB_city.IsEnabled = false;
                                _CB_city.Opacity = 0.6;
                            }
                            catch { ; }

                        }
                        else if (datasArray[i].StartsWith("CountryRecord:"))
                        {
                            // CountryRecord carries the country list as JSON, for example
                            // CountryRecord:[{"ID":"x","Country":"Location"},{"ID":"K1","Country":"N1"}].
                            // The first entry is treated as the header and shown as the
                            // placeholder, the rest are shown by name, and _countryList keeps
                            // every entry for ID lookup.
                            Country_Record = datasArray[i];                          
                            try
                            {                               
                                _CB_country.Items.Clear();
                                datasArray[i] = datasArray[i].Replace("CountryRecord:", "");
                                _countryList = DataCenter.JsonDeserialize<List<ServiceLocation_Country>>(datasArray[i]);
                                // A record that deserializes to null leaves only the placeholder
                                // and disables both lower combos, so no country or city can be
                                // chosen from that cache.
                                if (_countryList == null)
                                {
                                    if (_CB_country.Items.Count == 0)
                                    {
                                        _CB_country.Items.Add(TryFindResource("T_CU_Item_Location"));
                                    }
                                    _CB_country.SelectedIndex = 0;
                                    _CB_country.IsEnabled = false;
                                    _CB_country.Opacity = 0.6;
                                    _CB_city.IsEnabled = false;
                                    _CB_city.Opacity = 0.6;
                                }
                                else
                                {
                                    int Count = 0;
                                    foreach (ServiceLocation_Country item in _countryList)
                                    {
                                        if (Count++ == 0)
                                        {
                                            if (_CB_country.Items.Count == 0)
                                            {
                                                _CB_country.Items.Add(TryFindResource("T_CU_Item_Location"));
                                            }
                                            continue;
                                        }
                                        _CB_country.Items.Add(item.Country);
                                    }
                                }
                            }
                            catch {; }
                                  
                            // Selecting index 0 after the rebuild raises
                            // _CB_country_SelectionChanged, which resets and disables the city
                            // combo. The Country segment that follows then selects the saved
                            // country.
                            _CB_country.SelectedIndex = 0;                            
                        }
                        else if(datasArray[i].StartsWith("Country:"))  
                        {
                            // The Country segment is "Country:name,id". For example
                            // "Country:N1,K1" selects N1 and sets _Country to K1 for the next
                            // query. Selecting N1 raises _CB_country_SelectionChanged, which sends
                            // get_city for that country.
                            _country = datasArray[i];
                            datasArray[i] = datasArray[i].Replace("Country:", "");
                            string[] Country = datasArray[i].Split(new char[] { ',' });
                            _CB_country.SelectedItem = Country[0];
                            _Country = Country[1];

                            // For lang cn the city combo's state is decided after the loop, from
                            // the product selection.
                            if (DataCenter.lang != "cn")
                            {
                                _CB_city.Opacity = 1;
                                _CB_city.IsEnabled = true;
                            }

                        }
                        else if (datasArray[i].StartsWith("CityRecord:"))
                        {            
                            // CityRecord mirrors CountryRecord: the first entry becomes the
                            // placeholder and the others are listed by their City field. A null or
                            // empty list leaves only the placeholder.
                            City_Record = datasArray[i];
                            try
                            {
                                _CB_city.Items.Clear();
                                datasArray[i] = datasArray[i].Replace("CityRecord:", "");
                                _cityList = DataCenter.JsonDeserialize<List<ServiceLocation_City>>(datasArray[i]);
                                if (_cityList == null || _cityList.Count == 0)
                                {
                                    if (_CB_city.Items.Count == 0)
                                    {
                                        _CB_city.Items.Add(TryFindResource("T_CU_Item_City"));
                                    }
                                }
                                else
                                {
                                    int Count = 0;
                                    foreach (ServiceLocation_City item in _cityList)
                                    {
                                        if (Count++ == 0)
                                        {
                                            if (_CB_city.Items.Count == 0)
                                            {
                                                _CB_city.Items.Add(TryFindResource("T_CU_Item_City"));
                                            }
                                            continue;
                                        }
                                        _CB_city.Items.Add(item.City);
                                    }
                                }
                                // Selecting index 0 here, before the City segment is applied, puts
                                // the combo on its placeholder even when no city is stored.
                                _CB_city.SelectedIndex = 0;
                            }
                            catch { C_Log.Print("ServiceLocatin CityRecord exception."); }
                        }
                        else if (datasArray[i].StartsWith("City:"))
                        {
                            // The City segment selects the saved city by its text, using the part
                            // before the first comma.
                            _city = datasArray[i];
                            datasArray[i] = datasArray[i].Replace("City:", "");
                            string[] City = datasArray[i].Split(new char[] { ',' });
                            _CB_city.SelectedItem = City[0];
                        }
                        else if (datasArray[i].StartsWith("Data"))
                        {
                            datasArray[i] = datasArray[i].Replace("Data:", "");
                            _storeList = DataCenter.JsonDeserialize<List<ServiceLocation_Store>>(datasArray[i]);
                            datasArray[i] = datasArray[i].Replace("DataCountry:", "");
                            double UC_Listheight_Start = 0;
                            double UC_Listheight = 0;
                            try
                            {
                                // The country table is reloaded if it is still empty, because the
                                // store cards need country names resolved from it.
                                if (Hotline_country != null)
                                {
                                    if (Hotline_country.Count == 0)
                                    {
                                        if (Hotline_country.Count < 90)
                                        {
                                            Get_Hotline_country();
                                        }
                                    }
                                }
                            }
                            catch { ; }
                            if (_storeList != null)
                            {
                                // Old cards and the two DataCenter list counters are reset before
                                // the new set is built, so the page shows only this segment's
                                // stores.
                                grid_Store.Children.Clear();
                                StackPanel stackpanel = new StackPanel();
                                DataCenter.PreStack_ServiceLocation_ListHeight.Clear();
                                DataCenter.ServiceLocation_List_Count = 0;
                                stackpanel.Orientation = Orientation.Horizontal;
                                ServiceLocation_Country _ServiceLocationCountry = new ServiceLocation_Country();
                                for (int j = 0; j < _storeList.Count; j++)
                                {
                                    try
                                    {
                                        // For lang cn every store is labelled China. Otherwise a
                                        // missing Country is looked up in Hotline_country by the
                                        // store's Location code. Exceptions are swallowed per
                                        // store, so one bad entry still gets its card.
                                        if (DataCenter.lang == "cn")
                                        {
                                            _storeList[j].Country = "China";
                                        }
                                        else
                                        {
                                            if (Hotline_country.Count < 90)
                                            {
                                                Get_Hotline_country();
                                            }
                                            _ServiceLocationCountry = Hotline_country.Find(x => x.ID == _storeList[j].Location);

                                            if (_storeList[j].Country == null)
                                            {                                                
                                                _storeList[j].Country = _ServiceLocationCountry.Country;
                                            }
                                        }
                                    }
                                    catch { ; }
                                    // Cards are placed two per horizontal StackPanel row. A card
                                    // with an even index starts a row, which is added to
                                    // grid_Store with a top margin of 60 for the first row and 40
                                    // after that. A card with an odd index gets a left margin of
                                    // 40, and a new row is started. Example with 5 stores: rows
                                    // [0,1], [2,3], [4] with top margins 60, 40, 40.
                                    UC_ServiceLocation_Component UCServiceLocation = new UC_ServiceLocation_Component(_storeList[j]);
                                    UCServiceLocation.HorizontalAlignment = HorizontalAlignment.Left;
                                    UCServiceLocation.VerticalAlignment = VerticalAlignment.Top;
                                    if (j % 2 != 0)
                                    {
                                        UC_Listheight_Start = 40;
                                    }
                                    else
                                    {
                                        UC_Listheight_Start = 0;
                                    }
                                    // Each card's own top margin stays 0 because UC_Listheight is
                                    // never changed, so vertical spacing comes only from the row
                                    // margins.
                                    UCServiceLocation.Margin = new Thickness(UC_Listheight_Start, UC_Listheight, 0, 0);
                                    stackpanel.Children.Add(UCServiceLocation);


                                    if (j % 2 != 0)
                                    {
                                        stackpanel = new StackPanel();
                                        stackpanel.Orientation = Orientation.Horizontal;
                                    }
                                    else
                                    {
                                        if (j < 2)
                                        {
                                            stackpanel.Margin = new Thickness(0, 60, 0, 0);
                                        }
                                        else
                                        {
                                            stackpanel.Margin = new Thickness(0, 40, 0, 0);
                                        }
                                        grid_Store.Children.Add(stackpanel);
                                    }
                                }
                            }
                        }
                    }
                    // After all segments are applied, lang cn always refetches the city list for
                    // the fixed continent and country values. It then enables city and Search only
                    // when a real product is selected.
                    if (DataCenter.lang == "cn")
                    {
                        try
                        {
                            // Passing "cn" as lang sends this request through the cn branch of
                            // Query_ServiceLoaction, which rebuilds the city combo and
                            // City_Record.
                            Query_ServiceLoaction("Service Location", "get_city", Category, "Asia", "34", null, "cn");
                            if (_CB_product.SelectedIndex > 0)
                            {
                                _CB_city.IsEnabled = true;
                                _CB_city.Opacity = 1;
                                _Search.IsEnabled = true;
                            }
                            else
                            {
                                // Index 0 is the placeholder. Selecting it disables the lower
                                // controls and raises _CB_product_SelectionChanged if the
                                // selection actually changed.
                                _CB_product.SelectedIndex = 0;
                                _CB_city.IsEnabled = false;
                                _CB_city.Opacity = 0.6;
                                _Search.IsEnabled = false;
                            }
                        }
                        catch (Exception ex_cn_city)
                        {
                            C_Log.Print("UserControl_Loaded: get_city exception: " + ex_cn_city.ToString());
                        }
                    }
                    else
                    {
                        // For other languages a chosen product enables the continent combo and
                        // Search. Without one, every lower combo goes back to its placeholder, and
                        // Search and the continent combo are disabled.
                        if (_CB_product.SelectedIndex > 0)
                        {
                            _Search.IsEnabled = true;
                            _CB_state.IsEnabled = true;
                            _CB_state.Opacity = 1;
                        }
                        else
                        {
                            _CB_product.SelectedIndex = 0;
                            if (_CB_state.Items.Count > 0)
                            {
                                _CB_state.SelectedIndex = 0;
                                _CB_state.IsEnabled = false;
                                _CB_state.Opacity = 0.6;
                            }
                            if (_CB_country.Items.Count > 0)
                            {
                                _CB_country.SelectedIndex = 0;
                            }
                            if (_CB_city.Items.Count > 0)
                            {
                                _CB_city.SelectedIndex = 0;
                            }
                            _Search.IsEnabled = false;
                        }
                    }
                    // Offline with an empty product combo, the placeholder is added and selected
                    // so the page never shows an empty product selector.
                    if (!Cs_Web.Check_Internet_Conn())
                    {                      
                        if (_CB_product.Items.Count == 0)
                        {
                            _CB_product.Items.Add(TryFindResource("T_CU_Item_Product_Category"));

                            if (_CB_product.SelectedIndex == -1)
                            {
                                _CB_product.SelectedIndex = 0;
                            }
                        }
                    }
                    // Marks the cache as applied, so the next entry takes the lighter refresh
                    // path.
                    First_In = true;
                }
                else
                {
                    // No cache file: Grid_NoInformation is shown unless Grid_NoInfor already holds
                    // an error text, which bPCTimerErrorNoInfor reports.
                    if (bPCTimerErrorNoInfor)
                    {
                        Grid_NoInformation.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        Grid_NoInformation.Visibility = Visibility.Visible;
                    }
                    Scroll_Store.Visibility = Visibility.Collapsed;
                    if (DataCenter.lang != "cn")
                    {
                        _CB_state.SelectedIndex = 0;
                    }                
                    _CB_country.IsEnabled = false;
                    _CB_country.Opacity = 0.6;
                    _CB_city.IsEnabled = false;
                    _CB_city.Opacity = 0.6;
                    // Set true while the combos are rebuilt and false again at the end of this
                    // branch, so without a cache file every entry repeats the full build.
                    First_In = true;
                    // An empty product combo is filled from DataCenter.product with its first
                    // entry replaced by the placeholder, and a default product is then picked by
                    // platform type.
                    if (_CB_product.Items.Count == 0)
                    {
                        int ProductNumber = 0;
                        _CB_product.Items.Clear();
                        foreach (string item in DataCenter.product)
                        {
                            if (ProductNumber++ == 0)
                            {
                                if (_CB_product.Items.Count > 0)
                                {
                                    _CB_product.Items[0] = TryFindResource("T_CU_Item_Product_Category");
                                }
                                else
                                {
                                    _CB_product.Items.Add(TryFindResource("T_CU_Item_Product_Category"));
                                }
                                continue;
                            }
                            _CB_product.Items.Add(item);
                        }
                        // The default product depends on DataCenter.PlatformInfo.PlatformType.
                        // When that name is in the list, selecting it raises
                        // _CB_product_SelectionChanged, which sets Category and sends the state or
                        // city query. Other platforms stay on the placeholder with Search
                        // disabled.
                        if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Godlike)
                        {
                            _CB_product.SelectedItem = "Laptops";
                            _CB_state.IsEnabled = true;
                        }
                        else if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Z)
                        {
                            _CB_product.SelectedItem = "Motherboards";
                            _CB_state.IsEnabled = true;
                        }
                        else if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.MEGP)
                        {
                            _CB_product.SelectedItem = "Desktop";
                            _CB_state.IsEnabled = true;
                        }
                        else
                        {
                            _CB_product.SelectedIndex = 0;
                        }
                    }
                    else
                    {       
                        // Each combo gets its placeholder in slot 0. An empty combo has the
                        // placeholder added, so the SelectedIndex = 0 calls below have an item.
                        _CB_product.Items[0] = TryFindResource("T_CU_Item_Product_Category");
                        if (_CB_state.Items.Count > 0) _CB_state.Items[0] = TryFindResource("T_CU_Item_Continent"); else _CB_state.Items.Add(TryFindResource("T_CU_Item_Continent"));
                        if (_CB_country.Items.Count > 0) _CB_country.Items[0] = TryFindResource("T_CU_Item_Location"); else _CB_country.Items.Add(TryFindResource("T_CU_Item_Location"));
                        if (_CB_city.Items.Count > 0) _CB_city.Items[0] = TryFindResource("T_CU_Item_City"); else _CB_city.Items.Add(TryFindResource("T_CU_Item_City"));
                        // When the placeholder is the only product it is selected explicitly. With
                        // more items the current product selection is left unchanged.
                        if (_CB_product.Items.Count == 1)
                        {
                            _CB_product.SelectedIndex = 0;
                        }
                        _CB_state.SelectedIndex = 0;
                        _CB_country.SelectedIndex = 0;
                        _CB_city.SelectedIndex = 0;
                    }
                    First_In = false;
                }
                // Restores the normal cursor after either cache branch. The wait cursor set above
                // covers every request made during the full build.
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            }
            else
            {
                // Re-entry path, taken when First_In is true: no cache is read. Placeholder texts
                // are read again with TryFindResource so they follow the current language, and
                // each combo's SelectedIndex is saved and restored around the replacement. Any
                // exception only sets First_In, leaving the combos partly refreshed.
                try
                {               
                    int count;
                    if (DataCenter.lang == "cn")
                    {
                        if (_CB_product.Items.Count == 0)
                        {
                            _CB_product.Items.Add(TryFindResource("T_CU_Item_Product_Category"));
                            if (_CB_product.SelectedIndex == -1)
                            {
                                _CB_product.SelectedIndex = 0;
                            }
                        }
                        else
                        {
                            // Replacing the item at index 0 can change the selection, so the index
                            // is saved first and restored afterwards.
                            count = _CB_product.SelectedIndex;
                            _CB_product.Items[0] = TryFindResource("T_CU_Item_Product_Category");
                            _CB_product.SelectedIndex = count;
                        }
                        // Two items or fewer, meaning the placeholder plus at most one city, count
                        // as not loaded, and get_city is sent again with the fixed cn continent
                        // and country.
                        if (_CB_city.Items.Count <= 2)
                        {
                            try
                            {
                                Query_ServiceLoaction("Service Location", "get_city", Category, "Asia", "34", null, "cn");
                            }
                            catch (Exception ex_cn_city)
                            {
                                C_Log.Print("_CB_product_SelectionChanged : _CB_product: " + ex_cn_city.ToString());
                            }
                        }

                        // Same save-replace-restore step for the city combo. A refetch above
                        // already left it at index 0, which is then kept.
                        count = _CB_city.SelectedIndex;
                        _CB_city.Items[0] = TryFindResource("T_CU_Item_City");
                        _CB_city.SelectedIndex = count;
                        if (_CB_product.SelectedIndex > 0)
                        {
                            _CB_city.IsEnabled = true;
                            _CB_city.Opacity = 1;
                            _Search.IsEnabled = true;
                        }
                        else
                        {
                            // With no product but with internet, lang cn still lets the user
                            // choose a city and search.
                            if (Cs_Web.Check_Internet_Conn())
                            {
                                _CB_city.IsEnabled = true;
                                _CB_city.Opacity = 1;
                                _Search.IsEnabled = true;
                            }
                            else
                            {
                                _CB_city.IsEnabled = false;
                                _CB_state.Opacity = 0.6;
                                _Search.IsEnabled = false;
                            }
                            
                        }
                        // The product-line list is refreshed last. It fills the combo only when
                        // the combo is empty or when the file is stale, in which case the server
                        // reply replaces the combo's contents.
                        try
                        {                  
                            ServiceLocation_Productline_Data();
                        }
                        catch (Exception get_fileData_Ex)
                        {
                            C_Log.Print("Service Location UserControlLoaded : get_product _line exception: " + get_fileData_Ex.ToString());
                        }
                    }
                    else
                    {
                        // Other languages: the same save-replace-restore step is applied to
                        // product, continent, country and city in turn.
                        count = _CB_product.SelectedIndex;
                        if (_CB_product.Items.Count > 0)
                        {
                            _CB_product.Items[0] = TryFindResource("T_CU_Item_Product_Category");
                            _CB_product.SelectedIndex = count;
                        }
                        else
                        {
                            _CB_product.Items.Add(TryFindResource("T_CU_Item_Product_Category"));
                        }

                        // An index of -1 means nothing is selected and the combo may be empty, so
                        // the placeholder is created or renamed and then selected.
                        if (_CB_state.SelectedIndex == -1)
                        {
                             if(_CB_state.Items.Count == 0)
                            {
                              _CB_state.Items.Add(TryFindResource("T_CU_Item_Continent")); 
                            }
                            else
                            {
                              _CB_state.Items[0] = TryFindResource("T_CU_Item_Continent");
                            }
                            
                            _CB_state.SelectedIndex = 0;
                        }
                        else
                        {
                            count = _CB_state.SelectedIndex;
                            _CB_state.Items[0] = TryFindResource("T_CU_Item_Continent");
                            _CB_state.SelectedIndex = count;
                        }

                        // Fewer than 5 continent entries is treated as a short list, and get_state
                        // is sent again. That reply resets country and city to their placeholders
                        // and disables both.
                        if (_CB_state.Items.Count < 5)
                        {
                            try
                            {
                                Query_ServiceLoaction("Service Location", "get_state", Category);
                            }
                            catch (Exception ex_NotCn_city)
                            {
                                C_Log.Print("_CB_product_SelectionChanged : _CB_product: " + ex_NotCn_city.ToString());
                            }
                        }
                        // With the continent placeholder selected, country and city are reset and
                        // disabled. This relies on both combos already holding an item at index 0.
                        if (_CB_state.SelectedIndex == 0)
                        {
                            _CB_country.Items[0] = TryFindResource("T_CU_Item_Location");
                            _CB_country.SelectedIndex = 0;
                            _CB_city.Items[0] = TryFindResource("T_CU_Item_City");
                            _CB_city.SelectedIndex = 0;
                            _CB_country.IsEnabled = false;
                            _CB_country.Opacity = 0.6;
                            _CB_city.IsEnabled = false;
                            _CB_city.Opacity = 0.6;
                        }
                        else
                        {
                            count = _CB_country.SelectedIndex;
                            _CB_country.Items[0] = TryFindResource("T_CU_Item_Location");
                            _CB_country.SelectedIndex = count;

                            // With the country placeholder selected, only the city is reset and
                            // disabled. Otherwise the city keeps its selection and gets a
                            // refreshed placeholder.
                            if (_CB_country.SelectedIndex == 0)
                            {
                                _CB_city.Items[0] = TryFindResource("T_CU_Item_City");
                                _CB_city.SelectedIndex = 0;
                                _CB_city.IsEnabled = false;
                                _CB_city.Opacity = 0.6;                                
                            }
                            else
                            {
                                count = _CB_city.SelectedIndex;
                                _CB_city.Items[0] = TryFindResource("T_CU_Item_City");
                                _CB_city.SelectedIndex = count;
                            }
                        }
                    }
                }
                catch
                {
                    First_In = true;
                }
            }
        }
        /// <summary>
        /// Drives the cascade from the product combo. A real product (index above 0) is looked up
        /// by display name in DataCenter.Product_List. When found, its ID becomes Category and is
        /// saved in _product as "Product:name,id". lang cn then sends get_city with the fixed
        /// continent and country, while other languages send get_state. The placeholder at index 0
        /// disables Search and resets and disables every lower combo. All exceptions are swallowed.
        /// </summary>
        private void _CB_product_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Selection can change while the XAML is still loading, before the other combos
                // exist, so each combo is checked for null before use.
                if (_CB_product != null)
                {                    
                    if (_CB_product.SelectedIndex > 0)
                    {
                        _CB_state.Opacity = 1;
                        _Search.IsEnabled = true;
                        // The lookup uses the shown text, so combo texts must match Product_List
                        // names exactly. The placeholder never reaches this point because index 0
                        // is excluded.
                        ServiceLocation_Product Product_Items = DataCenter.Product_List.Find(x => x.Product == _CB_product.SelectedItem.ToString());
                        // Only an entry with an ID changes Category. Otherwise the previous
                        // Category is sent with the query below.
                        if (Product_Items.ID!=null)
                        {
                            _product = "Product:" + Product_Items.Product + "," + Product_Items.ID;
                            Category = Product_Items.ID;
                        }
                        if (DataCenter.lang == "cn")
                        {
                            try
                            {
                                Query_ServiceLoaction("Service Location", "get_city", Category, "Asia", "34", null, "cn");
                                _CB_city.IsEnabled = true;
                                _CB_city.Opacity = 1;                               
                                // cn keeps its hidden continent and country combos at index 0, so
                                // they never carry a real selection.
                                if (_CB_state.Items.Count != 0)
                                {
                                    _CB_state.SelectedIndex = 0;
                                }
                                if (_CB_country.Items.Count != 0)
                                {
                                    _CB_country.SelectedIndex = 0;
                                }
                            }
                            catch (Exception Ex_cn_city)
                            {
                                C_Log.Print("_CB_product_SelectionChanged : _CB_product 2052: " + Ex_cn_city.ToString());
                            }
                        }
                        else
                        {
                            try
                            {
                                // The get_state reply rebuilds the continent combo and leaves
                                // country and city reset and disabled until a continent is picked.
                                Query_ServiceLoaction("Service Location", "get_state", Category);
                            }
                            catch (Exception Ex_read_product)
                            {
                                C_Log.Print("_CB_product_SelectionChanged : _CB_product: " + Ex_read_product.ToString());
                            }
                        }

                    }                                       
                    else if(_CB_product.SelectedIndex == 0)
                    {
                        _Search.IsEnabled = false;
                        if (_CB_state != null)
                        {                            
                            if (_CB_state.Items.Count > 0)
                            {
                                _CB_state.SelectedIndex = 0;                                
                            }
                            _CB_state.Opacity = 0.6;
                            _CB_state.IsEnabled = false;                                                        
                        }
                        if (_CB_country != null)
                        {
                            if (_CB_country.Items.Count > 0)
                            {
                                _CB_country.SelectedIndex = 0;
                            }
                            _CB_country.Opacity = 0.6;
                            _CB_country.IsEnabled = false;                            
                        }
                        if (_CB_city != null)
                        {
                            if (_CB_city.Items.Count > 0)
                            {
                                _CB_city.SelectedIndex = 0;
                            }
                            _CB_city.Opacity = 0.6;
                            _CB_city.IsEnabled = false;
                        }
                    }
                }
            }
            catch { ; }
        }
        /// <summary>
        /// Hides the mask shown in UserControl_Loaded and takes the page off the main window.
        /// Without internet at this point, First_In is set false so the next entry runs the full
        /// build again.
        /// </summary>
        private void UserControl_UnLoaded(object sender, RoutedEventArgs e)
        {
            if (!Cs_Web.Check_Internet_Conn())
            {                  
                First_In = false;
            }               
            DataCenter._mainWindow.MainPage.Children.Remove(DataCenter._ServiceLocation);
            DataCenter._mainWindow.Main_First.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }
        /// <summary>
        /// Sends one Service Location request and applies the reply to the UI. The JSON body
        /// depends on the action and, for get_list, on how many of state, country and city are
        /// given. A lang argument of "cn" takes the first branch and any other value, null
        /// included, takes the second. Each action rebuilds its own combo and resets the lower
        /// ones; get_list renders cards and writes the cache file. Only WebException is caught, so
        /// callers wrap calls in try.
        /// </summary>
        private void Query_ServiceLoaction(string type, string action, string category = null, string state = null, string country = null, string city = null, string lang = null)
        {

            try
            {
                // The wait cursor stays on until the end of the method, so the user sees the
                // request is running.
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                string responseFromServer = "";
                ApiRequest_ServiceLocation_CU APIService = new ApiRequest_ServiceLocation_CU(null);
                if (action == "get_state")
                {
                    // Body example: get_state with Category "desktop" serializes to
                    // {"type":"Service Location","action":"get_state","category":"desktop"}. Each
                    // deeper action adds one more field in the same order.
                    APIService.AwsApiGatewayRequest.JsonData = JsonConvert.SerializeObject(new { type, action, category });
                }
                else if (action == "get_country")
                {
                    APIService.AwsApiGatewayRequest.JsonData = JsonConvert.SerializeObject(new { type, action, category, state });
                }
                else if (action == "get_city")
                {
                    APIService.AwsApiGatewayRequest.JsonData = JsonConvert.SerializeObject(new { type, action, category, state, country });
                }
                else if (action == "get_list")
                {
                    // get_list sends only the levels that are filled. An empty state sends
                    // category only, an empty country adds state, an empty city adds country, and
                    // all three filled adds city.
                    if (string.IsNullOrEmpty(state))
                    {
                        APIService.AwsApiGatewayRequest.JsonData = JsonConvert.SerializeObject(new { type, action, category });
                    }
                    else if (string.IsNullOrEmpty(country))
                    {
                        APIService.AwsApiGatewayRequest.JsonData = JsonConvert.SerializeObject(new { type, action, category, state });
                    }
                    else if (string.IsNullOrEmpty(city))
                    {
                        APIService.AwsApiGatewayRequest.JsonData = JsonConvert.SerializeObject(new { type, action, category, state, country });
                    }
                    else
                    {
                        APIService.AwsApiGatewayRequest.JsonData = JsonConvert.SerializeObject(new { type, action, category, state, country, city });
                    }
                }
                else if(action == "get_product_line")
                {
                    // Product lines are requested per language. An unset lang is still serialized,
                    // as null, because the anonymous object always has the lang property.
                    APIService.AwsApiGatewayRequest.JsonData = JsonConvert.SerializeObject(new { type, action, lang });
                }
                // Only a lang argument of exactly "cn" takes this branch. Search passes no lang,
                // so its get_list calls for cn users go through the other branch with state "Asia"
                // and country "34".
                if (lang == "cn")
                {
                    // This branch passes the fixed "Asia" and "34" together with lang to
                    // GetPostResponse instead of the state and country arguments.
                    HttpWebResponse response = (HttpWebResponse)APIService.GetPostResponse(type, action, category, "Asia", lang, "34", city);
                    using (Stream data = response.GetResponseStream())
                    {
                        if (data != null)
                        {
                            using (StreamReader sr = new StreamReader(data))
                            {
                                responseFromServer = sr.ReadToEnd();
                                // Any readable reply clears the offline banner, the error panel
                                // and the error flag. The no-information panel is shown only while
                                // there are no store cards.
                                _NoInternet.Visibility = Visibility.Collapsed;
                                Grid_NoInfor.Visibility = Visibility.Collapsed;
                                Text_NoInfo.Visibility = Visibility.Collapsed;
                                grid_Store.Visibility = Visibility.Visible;                               
                                bPCTimerErrorNoInfor = false;
                                if (grid_Store.Children.Count == 0)
                                {
                                    Scroll_Store.Visibility = Visibility.Collapsed;
                                    Grid_NoInformation.Visibility = Visibility.Visible;
                                }
                                // A get_state reply is an array of objects whose property names
                                // are continents. The "Continent" key becomes the placeholder, and
                                // the other names are added as items. Every name is also appended
                                // to State_Record, so keys Continent and Asia give the items
                                // [placeholder, Asia] and the text "StateRecord:Continent,Asia,".
                                if (action == "get_state")
                                {
                                    // The reply is wrapped as {"Test": reply} so that an array, or
                                    // the literal false, parses as one object. The false case is
                                    // then handled by the text check, not by the parse.
                                    JObject jo_get_state = JObject.Parse("{\"Test\":" + responseFromServer + "}");                                 
                                    if (_CB_state.Items.Count != 0)
                                    {
                                        _CB_state.Items.Clear();
                                    }
                                    // For a "false" reply the combo is left with just its
                                    // placeholder, so the SelectedIndex = 0 below always has an
                                    // item.
                                    if (responseFromServer != "false")
                                    {
                                        State_Record = "StateRecord:";
                                        foreach (JProperty items in jo_get_state.Properties())
                                        {

                                            foreach (JObject stateList in (JArray)items.Value)
                                            {

                                                foreach (JProperty stateItem in stateList.Properties())
                                                {
                                                    string ID_item = stateItem.Name;
                                                    State_Record = State_Record + stateItem.Name + ",";
                                                    if (ID_item == "Continent")
                                                    {
                                                        if (_CB_state.Items.Count > 0)
                                                        {
                                                            _CB_state.Items[0] = TryFindResource("T_CU_Item_Continent");
                                                        }
                                                        else
                                                        {
                                                            _CB_state.Items.Add(TryFindResource("T_CU_Item_Continent"));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        _CB_state.Items.Add(stateItem.Name);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (_CB_state.Items.Count == 0)
                                        {
                                            _CB_state.Items.Add(TryFindResource("T_CU_Item_Continent"));
                                        }
                                        else
                                        {
                                            _CB_state.Items[0] = TryFindResource("T_CU_Item_Continent");
                                        }
                                    }
                                    // After the rebuild the continent combo is enabled on its
                                    // placeholder, and country and city go back to index 0 and are
                                    // disabled until a continent is chosen.
                                    _CB_state.SelectedIndex = 0;
                                    _CB_country.SelectedIndex = 0;
                                    _CB_city.SelectedIndex = 0;
                                    _CB_state.IsEnabled = true;
                                    _CB_state.Opacity = 1;
                                    _CB_country.IsEnabled = false;
                                    _CB_country.Opacity = 0.6;
                                    _CB_city.IsEnabled = false;
                                    _CB_city.Opacity = 0.6;

                                }
                                else if (action == "get_country")
                                {
                                    // In a get_country reply the values are country names and the
                                    // keys are their IDs. The entry named "Location" becomes the
                                    // placeholder. Every entry, the placeholder included, is kept
                                    // in _countryList and appended to Country_Record as
                                    // {"ID":...,"Country":...}.
                                    if (_countryList == null)
                                    {
                                        _countryList = new List<ServiceLocation_Country>();
                                    }
                                    // Both collections are cleared together, so names shown in the
                                    // combo and IDs kept for lookup come from the same reply.
                                    if (_countryList.Count != 0 || _CB_country.Items.Count != 0)
                                    {
                                        _countryList.Clear();
                                        _CB_country.Items.Clear();
                                    }

                                    JObject jo_get_country = JObject.Parse("{\"Test\":" + responseFromServer + "}");                                    
                                    // Country_Record is built by concatenation: each entry ends
                                    // with a comma, then "]" and the "CountryRecord:" prefix are
                                    // added, for example
                                    // CountryRecord:[{"ID":"K1","Country":"N1"},].
                                    Country_Record = "[";
                                    if (responseFromServer != "false")
                                    {
                                        foreach (JProperty items in jo_get_country.Properties())
                                        {
                                            foreach (JObject countryList in (JArray)items.Value)
                                            {
                                                foreach (JProperty countryItem in countryList.Properties())
                                                {
                                                    Country_Record = Country_Record + "{\"ID\":\"" + countryItem.Name + "\",\"Country\":\"" + countryItem.Value.ToString() + "\"},";

                                                    if (countryItem.Value.ToString() == "Location")
                                                    {
                                                        if (_CB_country.Items.Count == 0)
                                                        {
                                                            _CB_country.Items.Add(TryFindResource("T_CU_Item_Location"));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        _CB_country.Items.Add(countryItem.Value.ToString());
                                                    }
                                                    _countryList.Add(new ServiceLocation_Country
                                                    {
                                                        ID = countryItem.Name,
                                                        Country = countryItem.Value.ToString(),
                                                    });
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (_CB_country.Items.Count == 0)
                                        {
                                            _CB_country.Items.Add(TryFindResource("T_CU_Item_Location"));
                                        }
                                    }
                                    Country_Record = Country_Record + "]";
                                    Country_Record = "CountryRecord:" + Country_Record;
                                    // The country combo becomes selectable, while the city combo
                                    // is reset to just its placeholder and disabled until a
                                    // country is chosen.
                                    _CB_country.SelectedIndex = 0;
                                    _CB_state.IsEnabled = true;
                                    _CB_state.Opacity = 1;
                                    _CB_country.IsEnabled = true;
                                    _CB_country.Opacity = 1;
                                    _CB_city.Items.Clear();
                                    _CB_city.Items.Add(TryFindResource("T_CU_Item_City"));
                                    _CB_city.SelectedIndex = 0;
                                    _CB_city.IsEnabled = false;
                                    _CB_city.Opacity = 0.6;
                                }
                                else if (action == "get_city")
                                {
                                    // In a get_city reply the keys are shown in the city combo.
                                    // Blank keys and "-" are skipped, and the "City" key becomes
                                    // the placeholder. City_Record stores the URL-encoded key as
                                    // ID and the value as City.
                                    if (_cityList == null)
                                    {
                                        _cityList = new List<ServiceLocation_City>();
                                    }
                                    else
                                    {
                                        _cityList.Clear();                                       
                                    }
                                    if (_CB_city.Items.Count != 0)
                                    {
                                        _CB_city.Items.Clear();
                                    }
                                    string datajson = "{\"Test\":" + responseFromServer + "}";
                                    string[] datasArray = responseFromServer.Split(new String[] { "{", "}", "[", "]", ":", "," }, StringSplitOptions.RemoveEmptyEntries);
                                    int datasArrayITEM = 0;
                                    JObject jo_get_city = JObject.Parse(datajson);
                                    ServiceLocation_City _ServiceLocationCity_item = new ServiceLocation_City();
                                    City_Record = "CityRecord:[";
                                    if (responseFromServer != "false")
                                    {
                                        foreach (JProperty items in jo_get_city.Properties())
                                        {
                                            foreach (JObject cityList in (JArray)items.Value)
                                            {

                                                foreach (JProperty cityItem in cityList.Properties())
                                                {
                                                    string ID_item = cityItem.Name;
                                                    string Item_name = cityItem.Value.ToString();
                                                    if (!String.IsNullOrEmpty(ID_item) && !String.IsNullOrWhiteSpace(ID_item))
                                                    {
                                                        if (ID_item != "-")
                                                        {
                                                            string[] city2 = datasArray[datasArrayITEM].Split(new String[] { "\"" }, StringSplitOptions.RemoveEmptyEntries);
                                                            _ServiceLocationCity_item.City = Item_name;
                                                            // UrlEncode turns spaces into "+" and escapes
                                                            // reserved characters, so the stored ID can be
                                                            // placed in a query string. The combo still shows
                                                            // the raw key.
                                                            _ServiceLocationCity_item.ID = System.Net.WebUtility.UrlEncode(ID_item);
                                                            City_Record = City_Record + "{\"ID\":\"" + _ServiceLocationCity_item.ID + "\",\"City\":\"" + Item_name + "\"},";
                                                            datasArrayITEM = datasArrayITEM + 3;
                                                            if (ID_item == "City")
                                                            {
                                                                if (_CB_city.Items.Count == 0)
                                                                {
                                                                    _CB_city.Items.Add(TryFindResource("T_CU_Item_City"));
                                                                }
                                                            }
                                                            else
                                                            {
                                                                _CB_city.Items.Add(ID_item);
                                                            }
                                                            _cityList.Add(_ServiceLocationCity_item);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        datasArrayITEM = datasArrayITEM + 3;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (_CB_city.Items.Count == 0)
                                        {
                                            _CB_city.Items.Add(TryFindResource("T_CU_Item_City"));
                                        }
                                    }
                                    City_Record = City_Record + "]";
                                    // The city combo ends up enabled on its placeholder.
                                    // _CB_city_SelectionChanged keeps it enabled once it holds
                                    // more than the placeholder.
                                    _CB_city.SelectedIndex = 0;
                                    _CB_state.IsEnabled = true;
                                    _CB_country.IsEnabled = true;
                                    _CB_city.IsEnabled = true;
                                    _CB_city.Opacity = 1;
                                }
                                else if (action == "get_list")
                                {
                                    // get_list first makes sure the country table is loaded, then
                                    // deserializes the reply into _storeList and fills missing
                                    // Country values from Hotline_country by Location before the
                                    // cards are built.
                                    if (Hotline_country.Count < 90)
                                    {
                                        Get_Hotline_country();
                                    }
                                    if (_storeList == null)
                                    {
                                        _storeList = new List<ServiceLocation_Store>();
                                    }
                                    else if (_storeList.Count != 0)
                                    {
                                        _storeList.Clear();
                                    }
                                    // This replaces the list that was just cleared. A reply that
                                    // does not deserialize leaves _storeList null, and no cards
                                    // are built.
                                    _storeList = DataCenter.JsonDeserialize<List<ServiceLocation_Store>>(responseFromServer);
                                    if (_storeList != null)
                                    {
                                        for (int i = 0; i < _storeList.Count; i++)
                                        {
                                            // A store whose Location has no match in the country
                                            // table gets an empty entry, so its Country stays
                                            // unset.
                                            var getDataCount = Hotline_country.Find(x => x.ID == _storeList[i].Location);
                                            if (_storeList[i].Country == null)
                                            {
                                                _storeList[i].Country = getDataCount.Country;
                                            }

                                        }
                                    }

                                    double UC_Listheight_Start = 0;
                                    double UC_Listheight = 0;
                                    // grid_Store is cleared even when the reply is "false", so a
                                    // failed search never leaves earlier results on screen.
                                    grid_Store.Children.Clear();
                                    if (responseFromServer != "false")
                                    {
                                        // DataClass keeps the raw reply for the cache. DataCountry
                                        // lists each store's Location and Country as
                                        // {"Location":"Country"} objects joined by commas, for
                                        // example DataCountry:{"K1":"N1"},{"K2":"N2"}.
                                        string DataClass = "Data:" + responseFromServer;
                                        string DataCountry = "DataCountry:";
                                        if (_storeList != null)
                                        {
                                            Grid_NoInformation.Visibility = Visibility.Collapsed;
                                            Scroll_Store.Visibility = Visibility.Visible;
                                            StackPanel stackpanel = new StackPanel();
                                            DataCenter.PreStack_ServiceLocation_ListHeight.Clear();
                                            DataCenter.ServiceLocation_List_Count = 0;
                                            stackpanel.Orientation = Orientation.Horizontal;
                                            for (int j = 0; j < _storeList.Count; j++)
                                            {
                                                // The last store gets no trailing comma, so the
                                                // pieces join into a comma-separated run of objects.
                                                if (j == _storeList.Count - 1)
                                                {
                                                    DataCountry = DataCountry + "{\"" + _storeList[j].Location + "\":\"" + _storeList[j].Country + "\"}";
                                                }
                                                else
                                                {
                                                    DataCountry = DataCountry + "{\"" + _storeList[j].Location + "\":\"" + _storeList[j].Country + "\"},";
                                                }

                                                // Same two-per-row layout as the cached path in
                                                // UserControl_Loaded. The row is added to grid_Store
                                                // before its margin is set, which gives the same
                                                // result.
                                                UC_ServiceLocation_Component UCServiceLocation = new UC_ServiceLocation_Component(_storeList[j]);
                                                UCServiceLocation.HorizontalAlignment = HorizontalAlignment.Left;
                                                UCServiceLocation.VerticalAlignment = VerticalAlignment.Top;
                                                if (j % 2 != 0)
                                                {
                                                    UC_Listheight_Start = 40;
                                                }
                                                else
                                                {
                                                    UC_Listheight_Start = 0;
                                                }
                                                UCServiceLocation.Margin = new Thickness(UC_Listheight_Start, UC_Listheight, 0, 0);
                                                UC_Listheight_Start += 0;
                                                stackpanel.Children.Add(UCServiceLocation);
                                                if (j % 2 != 0)
                                                {
                                                    stackpanel = new StackPanel();
                                                    stackpanel.Orientation = Orientation.Horizontal;
                                                }
                                                else
                                                {
                                                    grid_Store.Children.Add(stackpanel);
                                                    if (j < 2)
                                                    {
                                                        stackpanel.Margin = new Thickness(0, 60, 0, 0);
                                                    }
                                                    else
                                                    {
                                                        stackpanel.Margin = new Thickness(0, 40, 0, 0);
                                                    }
                                                }
                                            }
                                        }

                                        try
                                        {
                                            string WriteResult = "";
                                            // The cache record follows how far the user narrowed:
                                            // each level adds its chosen value and the list for
                                            // the next level. Example with state and country but
                                            // no city:
                                            // Product:..|StateRecord:..|State:Asia|CountryRecord:[..]|Country:N1,K1|CityRecord:[..],
                                            // followed by |Data:..|DataCountry:...
                                            if (string.IsNullOrEmpty(state))
                                            {
                                                // Without a state, DataCountry is replaced by the
                                                // whole country-table text, and the record stops
                                                // after StateRecord, which leaves an empty segment
                                                // before Data.
                                                if (jo_get_list != null)
                                                {
                                                    DataCountry = "DataCountry:" + jo_get_list?.ToString();
                                                }
                                                WriteResult = _product + "|" + State_Record + "|";
                                            }
                                            else if (string.IsNullOrEmpty(country))
                                            {
                                                WriteResult = _product + "|" + State_Record + "|" + _state + "|" + Country_Record;
                                            }
                                            else if (string.IsNullOrEmpty(city))
                                            {
                                                WriteResult = _product + "|" + State_Record + "|" + _state + "|" + Country_Record + "|" + _country + "|" + City_Record;
                                            }
                                            else
                                            {
                                                WriteResult = _product + "|" + State_Record + "|" + _state + "|" + Country_Record + "|" + _country + "|" + City_Record + "|" + _city;
                                            }

                                            WriteResult = WriteResult + "|" + DataClass + "|" + DataCountry;
                                            try
                                            {
                                                // A failed write is logged and retried once, after
                                                // the existing file is deleted and a 100 ms pause.
                                                // If the delete succeeds and the rewrite fails, no
                                                // cache file remains, and the next full build shows
                                                // the no-information state.
                                                File.WriteAllText(ServiceLocation_Path, WriteResult);
                                            }
                                            catch (Exception)
                                            {
                                                C_Log.Print("WriteAllText exception file: " + ServiceLocation_Path);
                                                if (File.Exists(ServiceLocation_Path))
                                                {
                                                    try
                                                    {
                                                        File.Delete(ServiceLocation_Path);
                                                        System.Threading.Thread.Sleep(100);
                                                        File.WriteAllText(ServiceLocation_Path, WriteResult);
                                                        C_Log.Print("WriteAllText exception file rewrite successfully");
                                                    }
                                                    catch { ; }
                                                }
                                            }
                                        }
                                        catch (Exception write_file_ex)
                                        {
                                            C_Log.Print("Query_Service write file exception" + write_file_ex.ToString());
                                        }
                                    }
                                    else
                                    {
                                        // For a "false" reply in the cn branch, the card area is
                                        // hidden and Grid_NoInformation is shown. The other branch
                                        // shows an ask-buyer text in Grid_NoInfor instead.
                                        Scroll_Store.Visibility = Visibility.Collapsed;
                                        Grid_NoInformation.Visibility = Visibility.Visible;
                                    }
                                }
                                else if (action == "get_product_line")
                                {
                                    Flag_SelectChange = true;
                                    string datajson = "{\"Test\":" + responseFromServer + "}";
                                    // This local jo_get_list hides the field of the same name, so
                                    // the country table kept in the field is not replaced by the
                                    // product lines.
                                    JObject jo_get_list = JObject.Parse(datajson);
                                    if (responseFromServer != "false")
                                    {
                                        _CB_product.Items.Clear();
                                        foreach (JProperty items in jo_get_list.Properties())
                                        {
                                            foreach (JObject regionList in (JArray)items.Value)
                                            {
                                                foreach (JProperty region in regionList.Properties())
                                                {
                                                    string ID_product = region.Name;
                                                    string item_product = region.Value.ToString();
                                                    // An empty key marks the header row, shown as the
                                                    // placeholder. The item whose key equals the
                                                    // category argument is selected, which raises
                                                    // _CB_product_SelectionChanged.
                                                    if (ID_product == "")
                                                    {
                                                        if(_CB_product.Items.Count ==0)
                                                        {
                                                            _CB_product.Items.Add(TryFindResource("T_CU_Item_Product_Category"));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        _CB_product.Items.Add(item_product);
                                                    }
                                                    if (ID_product == category)
                                                    {
                                                        _CB_product.SelectedItem = item_product;
                                                    }
                                                }
                                            }
                                        }
                                        // Only this branch writes the product-line file. It stores
                                        // the wrapped text that ServiceLocation_Productline_Data
                                        // reads on same-day entries.
                                        File.WriteAllText(DataCenter.ServiceLocation_productline_Path, datajson);
                                    }
                                    Flag_SelectChange = false;
                                }
                            }
                        }
                    }

                    // An empty or "false" reply is reported through C_Client.SendData: Error_1 for
                    // a store list and Error_2 for any other action, each with the suffix FALSE.
                    // The text is UTF-8 encoded into DataCenter.CMD_ActionData from offset 8.
                    // Array.Resize keeps the first 8 bytes already there and sizes the buffer to
                    // fit, so "Service_Service_Location_Web_Error_1_FALSE" (42 bytes) gives a
                    // 50-byte buffer.
                    if (string.IsNullOrEmpty(responseFromServer) || responseFromServer == "false")
                    {
                        if (action== "get_list")
                        {
                            string Webstr = "Service_Service_Location_Web_Error_1_" + "FALSE";

                            byte[] WebData = System.Text.Encoding.UTF8.GetBytes(Webstr);
                            Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData.Length);
                            Array.Copy(WebData, 0, DataCenter.CMD_ActionData, 8, WebData.Length);
                            C_Client.SendData(9999, DataCenter.CMD_ActionData);
                            // For an empty store list the no-information text is shown in
                            // Grid_NoInfor and the flag is set. Grid_NoInformation is hidden, so
                            // only one of the two panels is visible.
                            Text_NoInfo.Text = (string)TryFindResource("T_CU_NoInformation");
                            Grid_NoInfor.Visibility = Visibility.Visible;
                            Text_NoInfo.Visibility = Visibility.Visible;
                            bPCTimerErrorNoInfor = true;
                            if (Grid_NoInformation.Visibility == Visibility.Visible)
                            {
                                Grid_NoInformation.Visibility = Visibility.Collapsed;
                            }

                        }
                        else
                        {
                            string Webstr = "Service_Service_Location_Web_Error_2_" + "FALSE";

                            byte[] WebData = System.Text.Encoding.UTF8.GetBytes(Webstr);
                            Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData.Length);
                            Array.Copy(WebData, 0, DataCenter.CMD_ActionData, 8, WebData.Length);
                            C_Client.SendData(9999, DataCenter.CMD_ActionData);
                        }
                    }
                }
                else
                {
                    // Non-cn branch: the given state, country and city go straight to
                    // GetPostResponse. Handling matches the cn branch except for the points noted
                    // below.
                    HttpWebResponse response = (HttpWebResponse)APIService.GetPostResponse(type, action, category, state, country, city);
                    using (Stream data = response.GetResponseStream())
                    {
                        if (data != null)
                        {
                            using (StreamReader sr = new StreamReader(data))
                            {
                                responseFromServer = sr.ReadToEnd();
                                _NoInternet.Visibility = Visibility.Collapsed;
                                Grid_NoInfor.Visibility = Visibility.Collapsed;
                                Text_NoInfo.Visibility = Visibility.Collapsed;
                                grid_Store.Visibility = Visibility.Visible;
                                bPCTimerErrorNoInfor = false;
                                // As in the cn branch, the no-information panel appears after any
                                // readable reply while no cards exist, even for combo-only
                                // actions.
                                if (grid_Store.Children.Count == 0)
                                {
                                    Scroll_Store.Visibility = Visibility.Collapsed;
                                    Grid_NoInformation.Visibility = Visibility.Visible;                                    
                                }
                                if (action == "get_state")
                                {
                                    JObject jo_get_state = JObject.Parse("{\"Test\":" + responseFromServer + "}");
                                    if (_CB_state.Items.Count != 0)
                                    {
                                        _CB_state.Items.Clear();
                                    }
                                    if (responseFromServer != "false")
                                    {
                                        State_Record = "StateRecord:";
                                        foreach (JProperty items in jo_get_state.Properties())
                                        {

                                            foreach (JObject stateList in (JArray)items.Value)
                                            {

                                                foreach (JProperty stateItem in stateList.Properties())
                                                {
                                                    string ID_item = stateItem.Name;
                                                    State_Record = State_Record + stateItem.Name + ",";
                                                    // Unlike the cn branch, a "Continent" key only adds
                                                    // the placeholder when the combo is empty. The combo
                                                    // was just cleared, so the result is the same
                                                    // whenever Continent comes first.
                                                    if (ID_item == "Continent")
                                                    {
                                                        if (_CB_state.Items.Count == 0)
                                                        {
                                                            _CB_state.Items.Add(TryFindResource("T_CU_Item_Continent"));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        _CB_state.Items.Add(stateItem.Name);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (_CB_state.Items.Count == 0)
                                        {
                                            _CB_state.Items.Add(TryFindResource("T_CU_Item_Continent"));
                                        }
                                    }
                                    _CB_state.SelectedIndex = 0;
                                    _CB_country.SelectedIndex = 0;
                                    _CB_city.SelectedIndex = 0;
                                    _CB_state.IsEnabled = true;
                                    _CB_state.Opacity = 1;
                                    _CB_country.IsEnabled = false;
                                    _CB_country.Opacity = 0.6;
                                    _CB_city.IsEnabled = false;
                                    _CB_city.Opacity = 0.6;

                                }
                                else if (action == "get_country")
                                {
                                    // Same country rebuild as in the cn branch: a placeholder for
                                    // the "Location" name, every entry kept in _countryList and
                                    // Country_Record, and the city combo reset to its placeholder
                                    // and disabled.
                                    if (_countryList == null)
                                    {
                                        _countryList = new List<ServiceLocation_Country>();
                                    }
                                    if (_countryList.Count != 0 || _CB_country.Items.Count != 0)
                                    {
                                        _countryList.Clear();
                                        _CB_country.Items.Clear();
                                    }

                                    JObject jo_get_country = JObject.Parse("{\"Test\":" + responseFromServer + "}");
                                    Country_Record = "[";
                                    if (responseFromServer != "false")
                                    {
                                        foreach (JProperty items in jo_get_country.Properties())
                                        {
                                            foreach (JObject countryList in (JArray)items.Value)
                                            {
                                                foreach (JProperty countryItem in countryList.Properties())
                                                {
                                                    Country_Record = Country_Record + "{\"ID\":\"" + countryItem.Name + "\",\"Country\":\"" + countryItem.Value.ToString() + "\"},";

                                                    if (countryItem.Value.ToString() == "Location")
                                                    {
                                                        if (_CB_country.Items.Count == 0)
                                                        {
                                                            _CB_country.Items.Add(TryFindResource("T_CU_Item_Location"));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        _CB_country.Items.Add(countryItem.Value.ToString());
                                                    }
                                                    _countryList.Add(new ServiceLocation_Country
                                                    {
                                                        ID = countryItem.Name,
                                                        Country = countryItem.Value.ToString(),
                                                    });
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (_CB_country.Items.Count == 0)
                                        {
                                            _CB_country.Items.Add(TryFindResource("T_CU_Item_Location"));
                                        }
                                    }
                                    Country_Record = Country_Record + "]";
                                    Country_Record = "CountryRecord:" + Country_Record;
                                    _CB_country.SelectedIndex = 0;
                                    _CB_state.IsEnabled = true;
                                    _CB_state.Opacity = 1;
                                    _CB_country.IsEnabled = true;
                                    _CB_country.Opacity = 1;
                                    _CB_city.Items.Clear();
                                    _CB_city.Items.Add(TryFindResource("T_CU_Item_City"));
                                    _CB_city.SelectedIndex = 0;
                                    _CB_city.IsEnabled = false;
                                    _CB_city.Opacity = 0.6;
                                }
                                else if (action == "get_city")
                                {
                                    // Same city rebuild as in the cn branch: the keys fill the
                                    // combo, and City_Record gets URL-encoded IDs.
                                    if (_cityList == null)
                                    {
                                        _cityList = new List<ServiceLocation_City>();
                                    }
                                    else
                                    {
                                        _cityList.Clear();
                                       
                                    }
                                    if(_CB_city.Items.Count != 0)
                                    {
                                        _CB_city.Items.Clear();
                                    }
                                    string datajson = "{\"Test\":" + responseFromServer + "}";
                                    string[] datasArray = responseFromServer.Split(new String[] { "{", "}", "[", "]", ":", "," }, StringSplitOptions.RemoveEmptyEntries);
                                    int datasArrayITEM = 0;
                                    JObject jo_get_city = JObject.Parse(datajson);
                                    ServiceLocation_City _ServiceLocationCity_item = new ServiceLocation_City();
                                    City_Record = "CityRecord:[";
                                    if (responseFromServer != "false")
                                    {
                                        foreach (JProperty items in jo_get_city.Properties())
                                        {
                                            foreach (JObject cityList in (JArray)items.Value)
                                            {

                                                foreach (JProperty cityItem in cityList.Properties())
                                                {
                                                    string ID_item = cityItem.Name;
                                                    string Item_name = cityItem.Value.ToString();
                                                    if (!String.IsNullOrEmpty(ID_item) && !String.IsNullOrWhiteSpace(ID_item))
                                                    {
                                                        if (ID_item != "-")
                                                        {
                                                            string[] city2 = datasArray[datasArrayITEM].Split(new String[] { "\"" }, StringSplitOptions.RemoveEmptyEntries);
                                                            _ServiceLocationCity_item.City = Item_name;
                                                            _ServiceLocationCity_item.ID = System.Net.WebUtility.UrlEncode(ID_item);
                                                            City_Record = City_Record + "{\"ID\":\"" + _ServiceLocationCity_item.ID + "\",\"City\":\"" + Item_name + "\"},";
                                                            datasArrayITEM = datasArrayITEM + 3;
                                                            if (ID_item == "City")
                                                            {
                                                                if (_CB_city.Items.Count == 0)
                                                                {
                                                                    _CB_city.Items.Add(TryFindResource("T_CU_Item_City"));
                                                                }
                                                            }
                                                            else
                                                            {
                                                                _CB_city.Items.Add(ID_item);
                                                            }
                                                            _cityList.Add(_ServiceLocationCity_item);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        datasArrayITEM = datasArrayITEM + 3;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (_CB_city.Items.Count == 0)
                                        {
                                            _CB_city.Items.Add(TryFindResource("T_CU_Item_City"));
                                        }
                                    }
                                    City_Record = City_Record + "]";
                                    _CB_city.SelectedIndex = 0;
                                    _CB_state.IsEnabled = true;
                                    _CB_country.IsEnabled = true;
                                    _CB_city.IsEnabled = true;
                                    _CB_city.Opacity = 1;
                                }
                                else if (action == "get_list")
                                {
                                    // Same store-list handling as in the cn branch, except for
                                    // what a "false" reply shows.
                                    if (Hotline_country.Count < 90)
                                    {
                                        Get_Hotline_country();
                                    }
                                    if (_storeList == null)
                                    {
                                        _storeList = new List<ServiceLocation_Store>();
                                    }
                                    else if (_storeList.Count != 0)
                                    {
                                        _storeList.Clear();
                                    }
                                    _storeList = DataCenter.JsonDeserialize<List<ServiceLocation_Store>>(responseFromServer);
                                    ServiceLocation_Country _ServiceLocationCountry = new ServiceLocation_Country();
                                    if (_storeList != null)
                                    {
                                        for (int i = 0; i < _storeList.Count; i++)
                                        {
                                            // Country is filled only for stores whose reply left
                                            // it null, by matching Location against the table's
                                            // ID.
                                            _ServiceLocationCountry = Hotline_country.Find(x => x.ID == _storeList[i].Location);

                                            if (_storeList[i].Country == null)
                                            {
                                                _storeList[i].Country = _ServiceLocationCountry.Country;
                                            }
                                        }
                                    }

                                    double UC_Listheight_Start = 0;
                                    double UC_Listheight = 0;
                                    grid_Store.Children.Clear();
                                    if (responseFromServer != "false")
                                    {
                                        string DataClass = "Data:" + responseFromServer;
                                        string DataCountry = "DataCountry:";
                                        if (_storeList != null)
                                        {
                                            Grid_NoInformation.Visibility = Visibility.Collapsed;
                                            Scroll_Store.Visibility = Visibility.Visible;
                                            StackPanel stackpanel = new StackPanel();
                                            DataCenter.PreStack_ServiceLocation_ListHeight.Clear();
                                            DataCenter.ServiceLocation_List_Count = 0;
                                            stackpanel.Orientation = Orientation.Horizontal;
                                            // Two cards per row as in the other branches, with
                                            // DataCountry built in the same pass.
                                            for (int j = 0; j < _storeList.Count; j++)
                                            {
                                                if (j == _storeList.Count - 1)
                                                {
                                                    DataCountry = DataCountry + "{\"" + _storeList[j].Location + "\":\"" + _storeList[j].Country + "\"}";
                                                }
                                                else
                                                {
                                                    DataCountry = DataCountry + "{\"" + _storeList[j].Location + "\":\"" + _storeList[j].Country + "\"},";
                                                }

                                                UC_ServiceLocation_Component UCServiceLocation = new UC_ServiceLocation_Component(_storeList[j]);
                                                UCServiceLocation.HorizontalAlignment = HorizontalAlignment.Left;
                                                UCServiceLocation.VerticalAlignment = VerticalAlignment.Top;
                                                if (j % 2 != 0)
                                                {
                                                    UC_Listheight_Start = 40;
                                                }
                                                else
                                                {
                                                    UC_Listheight_Start = 0;
                                                }
                                                UCServiceLocation.Margin = new Thickness(UC_Listheight_Start, UC_Listheight, 0, 0);
                                                UC_Listheight_Start += 0;
                                                stackpanel.Children.Add(UCServiceLocation);
                                                if (j % 2 != 0)
                                                {
                                                    stackpanel = new StackPanel();
                                                    stackpanel.Orientation = Orientation.Horizontal;
                                                }
                                                else
                                                {
                                                    grid_Store.Children.Add(stackpanel);
                                                    if (j < 2)
                                                    {
                                                        stackpanel.Margin = new Thickness(0, 60, 0, 0);
                                                    }
                                                    else
                                                    {
                                                        stackpanel.Margin = new Thickness(0, 40, 0, 0);
                                                    }
                                                }
                                            }
                                        }

                                        try
                                        {
                                            string WriteResult = "";
                                            // The cache record is chosen by narrowing depth
                                            // exactly as in the cn branch, including the
                                            // country-table text used as DataCountry when there is
                                            // no state.
                                            if (string.IsNullOrEmpty(state))
                                            {
                                                if (jo_get_list != null)
                                                {
                                                    DataCountry = "DataCountry:" + jo_get_list?.ToString();
                                                }
                                                WriteResult = _product + "|" + State_Record + "|";
                                            }
                                            else if (string.IsNullOrEmpty(country))
                                            {
                                                WriteResult = _product + "|" + State_Record + "|" + _state + "|" + Country_Record;
                                            }
                                            else if (string.IsNullOrEmpty(city))
                                            {
                                                WriteResult = _product + "|" + State_Record + "|" + _state + "|" + Country_Record + "|" + _country + "|" + City_Record;
                                            }
                                            else
                                            {
                                                WriteResult = _product + "|" + State_Record + "|" + _state + "|" + Country_Record + "|" + _country + "|" + City_Record + "|" + _city;
                                            }

                                            WriteResult = WriteResult + "|" + DataClass + "|" + DataCountry;
                                            try
                                            {
                                                // Same single retry as in the cn branch: delete the
                                                // file, wait 100 ms, write again.
                                                File.WriteAllText(ServiceLocation_Path, WriteResult);
                                            }
                                            catch (Exception)
                                            {
                                                C_Log.Print("WriteAllText exception file: " + ServiceLocation_Path);
                                                if (File.Exists(ServiceLocation_Path))
                                                {
                                                    try
                                                    {
                                                        File.Delete(ServiceLocation_Path);
                                                        System.Threading.Thread.Sleep(100);
                                                        File.WriteAllText(ServiceLocation_Path, WriteResult);
                                                        C_Log.Print("WriteAllText exception file rewrite successfully");
                                                    }
                                                    catch { ; }
                                                }
                                            }
                                        }
                                        catch (Exception write_file_ex)
                                        {
                                            C_Log.Print("Query_Service write file exception" + write_file_ex.ToString());
                                        }
                                    }
                                    else
                                    {
                                        // A "false" store list here hides both the cards and
                                        // Grid_NoInformation and shows the ask-buyer text in
                                        // Grid_NoInfor. The flag then keeps Grid_NoInformation
                                        // hidden in UserControl_Loaded when there is no cache.
                                        Scroll_Store.Visibility = Visibility.Collapsed;
                                        Grid_NoInformation.Visibility = Visibility.Collapsed;
                                        Text_NoInfo.Text = (string)TryFindResource("T_CU_AskBuyer");
                                        Text_NoInfo.Visibility = Visibility.Visible;
                                        Grid_NoInfor.Visibility = Visibility.Visible;
                                        bPCTimerErrorNoInfor = true;
                                    }
                                }
                                else if (action == "get_product_line")
                                {
                                    Flag_SelectChange = true;
                                    string datajson = "{\"Test\":" + responseFromServer + "}";
                                    // Non-cn product lines add every value, the header row
                                    // included, with no placeholder substitution and no write to
                                    // the product-line file.
                                    JObject jo_get_list = JObject.Parse(datajson);
                                    if (responseFromServer != "false")
                                    {
                                        _CB_product.Items.Clear();
                                        foreach (JProperty items in jo_get_list.Properties())
                                        {
                                            foreach (JObject regionList in (JArray)items.Value)
                                            {
                                                foreach (JProperty region in regionList.Properties())
                                                {
                                                    string ID_product = region.Name;
                                                    string item_product = region.Value.ToString();
                                                    _CB_product.Items.Add(item_product);
                                                    // Selecting the item whose key equals the category
                                                    // raises _CB_product_SelectionChanged and its
                                                    // follow-up query.
                                                    if (ID_product == category)
                                                    {
                                                        _CB_product.SelectedItem = item_product;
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

                    // Same empty or "false" reporting as in the cn branch. The no-information text
                    // is set only when Grid_NoInfor is not already visible, so an ask-buyer text
                    // shown just above is kept.
                    if (string.IsNullOrEmpty(responseFromServer) || responseFromServer == "false")
                    {
                        if (action== "get_list")
                        {
                            string Webstr = "Service_Service_Location_Web_Error_1_" + "FALSE";

                            byte[] WebData = System.Text.Encoding.UTF8.GetBytes(Webstr);
                            Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData.Length);
                            Array.Copy(WebData, 0, DataCenter.CMD_ActionData, 8, WebData.Length);
                            C_Client.SendData(9999, DataCenter.CMD_ActionData);
                            if (Grid_NoInfor.Visibility != Visibility.Visible)
                            {
                                Text_NoInfo.Text = (string)TryFindResource("T_CU_NoInformation");
                                Text_NoInfo.Visibility = Visibility.Visible;
                                if (Grid_NoInformation.Visibility == Visibility.Visible)
                                {
                                    Grid_NoInformation.Visibility = Visibility.Collapsed;
                                }
                                bPCTimerErrorNoInfor = true;
                            }
                        }
                        else
                        {
                            string Webstr = "Service_Service_Location_Web_Error_2_" + "FALSE";

                            byte[] WebData = System.Text.Encoding.UTF8.GetBytes(Webstr);
                            Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData.Length);
                            Array.Copy(WebData, 0, DataCenter.CMD_ActionData, 8, WebData.Length);
                            C_Client.SendData(9999, DataCenter.CMD_ActionData);
                        }
                    }
                }
            }
            catch (WebException httpEx)
            {
                // Network and HTTP errors from either branch land here. Without internet,
                // NOINTERNET is reported (Error_1 for store lists, Error_2 otherwise), the offline
                // banner is shown, and the combo for the failed action and those below it go back
                // to placeholders. With internet, a 403 reply is inspected and other errors are
                // reported as 702 or 703.
                string ExceptString = "";
                C_Log.Print("Query Service Location Failed(2):" + httpEx.ToString());

                if (!Cs_Web.Check_Internet_Conn())
                {
                    if (action == "get_list")
                    {
                        string Webstr = "Service_Service_Location_Web_Error_1_" + "NOINTERNET";

                        byte[] WebData = System.Text.Encoding.UTF8.GetBytes(Webstr);
                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData.Length);
                        Array.Copy(WebData, 0, DataCenter.CMD_ActionData, 8, WebData.Length);
                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                    }
                    else
                    {
                        string Webstr = "Service_Service_Location_Web_Error_2_" + "NOINTERNET";

                        byte[] WebData = System.Text.Encoding.UTF8.GetBytes(Webstr);
                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData.Length);
                        Array.Copy(WebData, 0, DataCenter.CMD_ActionData, 8, WebData.Length);
                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                    }
                    _NoInternet.Visibility = Visibility.Visible;
                   
                    if (action == "get_state")
                    {
                        // Clearing first empties the combo, so the Add branch always runs and the
                        // placeholder ends up as its only item.
                        _CB_state.Items.Clear();
                        if (_CB_state.Items.Count > 0)
                        {
                            _CB_state.Items[0] = TryFindResource("T_CU_Item_Continent");
                        }
                        else
                        {
                            _CB_state.Items.Add(TryFindResource("T_CU_Item_Continent"));
                        }
                        _CB_state.IsEnabled = true;
                        _CB_state.SelectedIndex = 0;
                        _CB_state.Opacity = 1;



                        _CB_country.Items.Clear();
                        _CB_country.Items.Add(TryFindResource("T_CU_Item_Location"));
                        _CB_country.SelectedIndex = 0;
                        _CB_country.IsEnabled = false;
                        _CB_country.Opacity = 0.6;
                        _CB_city.Items.Clear();
                        _CB_city.Items.Add(TryFindResource("T_CU_Item_City"));
                        _CB_city.SelectedIndex = 0;
                        _CB_city.IsEnabled = false;
                        _CB_city.Opacity = 0.6;
                    }
                    else if (action == "get_country")
                    {
                        // A failed country request leaves both country and city on their
                        // placeholders, with city disabled, while the continent keeps its
                        // selection.
                        _CB_country.Items.Clear();
                        if (_CB_country.Items.Count > 0)
                        {
                            _CB_country.Items[0] = TryFindResource("T_CU_Item_Location");
                        }
                        else
                        {
                            _CB_country.Items.Add(TryFindResource("T_CU_Item_Location"));
                        }
                        _CB_country.SelectedIndex = 0;

                        _CB_city.Items.Clear();
                        if (_CB_city.Items.Count > 0)
                        {
                            _CB_city.Items[0] = TryFindResource("T_CU_Item_City");
                        }
                        else
                        {
                            _CB_city.Items.Add(TryFindResource("T_CU_Item_City"));
                        }
                        _CB_city.SelectedIndex = 0;
                        _CB_city.IsEnabled = false;
                        _CB_city.Opacity = 0.6;
                    }
                    else if (action == "get_city")
                    {
                        // A failed city request only resets the city combo. The continent and
                        // country selections stay as they were.
                        _CB_city.Items.Clear();
                        if (_CB_city.Items.Count > 0)
                        {
                            _CB_city.Items[0] = TryFindResource("T_CU_Item_City");
                        }
                        else
                        {
                            _CB_city.Items.Add(TryFindResource("T_CU_Item_City"));
                        }
                        _CB_city.SelectedIndex = 0;
                    }
                    else if (action == "get_product_line")
                    {
                        // A failed product-line request leaves only the placeholder, so Search
                        // stays disabled until a later load succeeds.
                        _CB_product.Items.Clear();
                        if (_CB_product.Items.Count > 0)
                        {
                            _CB_product.Items[0] = TryFindResource("T_CU_Item_Product_Category");
                        }
                        else
                        {
                            _CB_product.Items.Add(TryFindResource("T_CU_Item_Product_Category"));
                        }
                        _CB_product.SelectedIndex = 0;

                        // cn also disables the city combo, because without a product line there is
                        // no category to search.
                        if(DataCenter.lang == "cn")
                        {
                            _CB_city.IsEnabled = false;
                            _CB_city.Opacity = 0.6;
                        }
                    }
                }
                else
                {
                    _NoInternet.Visibility = Visibility.Collapsed;
                    // A 403 is detected from the message text. The body is then read from the
                    // exception's response to tell a request-time mismatch apart from other
                    // denials.
                    if (httpEx.Message.Contains("403"))
                    {
                        using (Stream data = httpEx.Response.GetResponseStream())
                        {
                            using (StreamReader sr = new StreamReader(data))
                            {
                                ExceptString = sr.ReadToEnd();

                                // A body mentioning "earlier than" or "later than" is treated as a
                                // request-time mismatch. ERRORTIME is reported, the failed level
                                // is reset, and the server's message field is shown in
                                // Grid_NoInfor while the cards are cleared and hidden.
                                if (ExceptString.Contains("earlier than") || ExceptString.Contains("later than"))
                                {
                                    if (action == "get_list")
                                    {
                                        string Webstr = "Service_Service_Location_Web_Error_1_" + "ERRORTIME";

                                        byte[] WebData = System.Text.Encoding.UTF8.GetBytes(Webstr);
                                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData.Length);
                                        Array.Copy(WebData, 0, DataCenter.CMD_ActionData, 8, WebData.Length);
                                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                    }
                                    else
                                    {
                                        string Webstr = "Service_Service_Location_Web_Error_2_" + "ERRORTIME";

                                        byte[] WebData = System.Text.Encoding.UTF8.GetBytes(Webstr);
                                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData.Length);
                                        Array.Copy(WebData, 0, DataCenter.CMD_ActionData, 8, WebData.Length);
                                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                    }
                                    if (action == "get_state")
                                    {
                                        _CB_state.Items.Clear();
                                        _CB_state.Items.Add(TryFindResource("T_CU_Item_Continent"));
                                        _CB_state.IsEnabled = true;
                                        _CB_state.SelectedIndex = 0;
                                        _CB_country.Items.Clear();
                                        _CB_country.Items.Add(TryFindResource("T_CU_Item_Location"));
                                        _CB_country.SelectedIndex = 0;
                                        _CB_country.IsEnabled = false;
                                        _CB_country.Opacity = 0.6;
                                        _CB_city.Items.Clear();
                                        _CB_city.Items.Add(TryFindResource("T_CU_Item_City"));
                                        _CB_city.SelectedIndex = 0;
                                        _CB_city.IsEnabled = false;
                                        _CB_city.Opacity = 0.6;
                                    }
                                    else if (action == "get_country")
                                    {
                                        _CB_country.Items.Clear();
                                        _CB_country.Items.Add(TryFindResource("T_CU_Item_Location"));
                                        _CB_country.SelectedIndex = 0;
                                        _CB_city.Items.Clear();
                                        _CB_city.Items.Add(TryFindResource("T_CU_Item_City"));
                                        _CB_city.SelectedIndex = 0;
                                        _CB_city.IsEnabled = false;
                                        _CB_city.Opacity = 0.6;
                                    }
                                    else if (action == "get_city")
                                    {
                                        _CB_city.Items.Clear();
                                        _CB_city.Items.Add(TryFindResource("T_CU_Item_City"));
                                        _CB_city.SelectedIndex = 0;
                                    }

                                    // The body is deserialized as errorMesage, and its message
                                    // field is shown as it is.
                                    errorMesage _ErrorMesage = DataCenter.JsonDeserialize<errorMesage>(ExceptString);
                                    Text_NoInfo.Text = _ErrorMesage.message;
                                    Grid_NoInfor.Visibility = Visibility.Visible;
                                    Text_NoInfo.Visibility = Visibility.Visible;
                                    if (Grid_NoInformation.Visibility == Visibility.Visible)
                                    {
                                        Grid_NoInformation.Visibility = Visibility.Collapsed;
                                    }
                                    bPCTimerErrorNoInfor = true;
                                    grid_Store.Children.Clear();
                                    grid_Store.Visibility = Visibility.Collapsed;
                                }
                                else
                                {
                                    // Other 403 replies are reported as 700 for store lists or 701
                                    // otherwise and logged. No panel is shown, and the error flag
                                    // is cleared.
                                    if (action == "get_list")
                                    {
                                        string Webstr = "Service_Service_Location_Web_Error_700";

                                        byte[] WebData = System.Text.Encoding.UTF8.GetBytes(Webstr);
                                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData.Length);
                                        Array.Copy(WebData, 0, DataCenter.CMD_ActionData, 8, WebData.Length);
                                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                        C_Log.Print("700: " + httpEx.ToString());
                                    }
                                    else
                                    {
                                        string Webstr = "Service_Service_Location_Web_Error_701";

                                        byte[] WebData = System.Text.Encoding.UTF8.GetBytes(Webstr);
                                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData.Length);
                                        Array.Copy(WebData, 0, DataCenter.CMD_ActionData, 8, WebData.Length);
                                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                        C_Log.Print("701: " + httpEx.ToString());
                                    }
                                    Grid_NoInfor.Visibility = Visibility.Collapsed;
                                    Text_NoInfo.Visibility = Visibility.Collapsed;
                                    bPCTimerErrorNoInfor = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Non-403 errors while online are reported as 702 for store lists or 703
                        // otherwise, with the exception logged.
                        if (action == "get_list")
                        {
                            string Webstr = "Service_Service_Location_Web_Error_702";

                            byte[] WebData = System.Text.Encoding.UTF8.GetBytes(Webstr);
                            Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData.Length);
                            Array.Copy(WebData, 0, DataCenter.CMD_ActionData, 8, WebData.Length);
                            C_Client.SendData(9999, DataCenter.CMD_ActionData);
                            C_Log.Print("702: " + httpEx.ToString());
                        }
                        else
                        {
                            string Webstr = "Service_Service_Location_Web_Error_703";

                            byte[] WebData = System.Text.Encoding.UTF8.GetBytes(Webstr);
                            Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData.Length);
                            Array.Copy(WebData, 0, DataCenter.CMD_ActionData, 8, WebData.Length);
                            C_Client.SendData(9999, DataCenter.CMD_ActionData);
                            C_Log.Print("703: " + httpEx.ToString());
                        }
                    }
                }
            }


            // Reached after the try block or after a handled WebException. Any other exception
            // leaves the method before this point and propagates to the caller.
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
        }
        /// <summary>
        /// For lang cn the continent combo is hidden, so any change is pushed back to index 0
        /// together with the country combo; setting the same index again raises no further event.
        /// For other languages a real continent sends get_country with its name and is recorded in
        /// _state. The placeholder resets and disables country and city.
        /// </summary>
        private void _CB_state_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataCenter.lang == "cn")
            {
                if (_CB_state != null)
                {
                    if (_CB_state.Items.Count != 0)
                    {
                        _CB_state.SelectedIndex = 0;
                    }
                }
                if (_CB_country != null)
                {
                    if (_CB_country.Items.Count != 0)
                    {
                        _CB_country.SelectedIndex = 0;
                    }
                }
            }
            else
            {
                if (_CB_state.SelectedIndex > 0)
                {
                    try
                    {
                        Query_ServiceLoaction("Service Location", "get_country", Category, _CB_state.SelectedItem.ToString());
                        // _state is set only after the query call returns without throwing, and
                        // the next get_list cache record uses this value.
                        _state = "State:" + _CB_state.SelectedItem.ToString();
                    }
                    catch (Exception Ex_get_country)
                    {
                        C_Log.Print("_CB_state_SelectionChanged : _CB_state: get_country: " + Ex_get_country.ToString());
                    }
                }
                else
                {
                    if (_CB_state.Items.Count < 0)
                    {
                        _CB_state.Items.Add(TryFindResource("T_CU_Item_Continent"));
                        _CB_state.SelectedIndex = 0;
                    }
                    // Country and city are reset to their placeholders and disabled, so no country
                    // or city is kept without a continent.
                    if (_CB_country != null)
                    {
                        if (_CB_country.Items.Count != 0)
                        {
                            _CB_country.SelectedIndex = 0;
                        }
                        _CB_country.IsEnabled = false;
                        _CB_country.Opacity = 0.6;
                    }
                    if (_CB_city != null)
                    {
                        if (_CB_city.Items.Count != 0)
                        {
                            _CB_city.SelectedIndex = 0;
                        }
                        _CB_city.IsEnabled = false;
                        _CB_city.Opacity = 0.6;
                    }
                }
            }
        }
        /// <summary>
        /// A real country is looked up by display name in _countryList. Its ID is stored in
        /// _Country for later get_list queries and in _country as "Country:name,id" for the cache,
        /// and get_city is sent for the selected continent and that ID. The placeholder resets the
        /// city combo: lang cn enables it only when a product is chosen, and other languages always
        /// disable it.
        /// </summary>
        private void _CB_country_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_CB_country.SelectedIndex > 0)
            {
                // The lookup uses the shown name, so when two countries share a name, List.Find
                // returns the first one.
                ServiceLocation_Country _ServiceLocationCountry = _countryList.Find(x => x.Country == _CB_country.SelectedItem.ToString());
                if(_ServiceLocationCountry.ID != null)
                {
                    try
                    {
                        _Country = _ServiceLocationCountry.ID;
                        _country = "Country:" + _ServiceLocationCountry.Country + "," + _ServiceLocationCountry.ID;
                        Query_ServiceLoaction("Service Location", "get_city", Category, _CB_state.SelectedItem.ToString(), _ServiceLocationCountry.ID);
                    }
                    catch { ; }
                }
            }
            else
            {
                // An empty country combo gets its placeholder and selects it, which raises this
                // handler again for index 0.
                if(_CB_country.Items.Count == 0)
                {
                    _CB_country.Items.Add(TryFindResource("T_CU_Item_Location"));
                    _CB_country.SelectedIndex = 0;
                }
                if (_CB_city != null)
                {
                    if (_CB_city.Items.Count != 0)
                    {
                        _CB_city.SelectedIndex = 0;
                    }
                    if (DataCenter.lang == "cn")
                    {
                        if (_CB_product.SelectedIndex > 0)
                        {
                            _CB_city.IsEnabled = true;
                            _CB_city.Opacity = 1;
                        }
                        else
                        {
                            _CB_city.IsEnabled = false;
                            _CB_city.Opacity = 0.6;
                        }
                        
                    }
                    else
                    {
                        _CB_city.IsEnabled = false;
                        _CB_city.Opacity = 0.6;
                    }                       
                }
            }
        }
        /// <summary>
        /// Keeps the city combo enabled once it holds the placeholder plus at least one city. It
        /// never disables the combo.
        /// </summary>
        private void _CB_city_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_CB_city.Items.Count != 0)
            {
                if (_CB_city.Items.Count > 1)
                {
                    _CB_city.IsEnabled = true;
                    _CB_city.Opacity = 1;
                }
            }
        }

        /// <summary>
        /// Shows the offline banner when there is no connection, passing the change to the
        /// control's dispatcher with BeginInvoke so the UI element is touched on its own thread,
        /// then aborts thread_Net.
        /// </summary>
        private void Connect()
        {
            if (Cs_Web.Check_Internet_Conn() == false)
            {
                this.Dispatcher.BeginInvoke(
                    (System.Action)(() =>
                    {
                        _NoInternet.Visibility = Visibility.Visible;
                    }));
            }
            thread_Net.Abort();
        }

        /// <summary>
        /// Reports the click, then searches with the current selections when online, or shows the
        /// offline banner. A chosen city with a loaded city list uses a direct signed GET with all
        /// four levels; otherwise Query_ServiceLoaction runs get_list with as many levels as are
        /// selected. Direct results are rendered and cached as in Query_ServiceLoaction. Status
        /// codes map to FALSE, ERRORTIME, 704 and 705 reports. All exceptions are swallowed.
        /// </summary>
        private void Search_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            C_Log.Print("Service Location Search Click");
            // Example of the report buffer: this 37-byte text resizes CMD_ActionData to 45 bytes,
            // keeps bytes 0 to 7 and fills bytes 8 to 44 with the text.
            string Webstr = "Service_Service_Location_Search_Click";
            byte[] WebData = System.Text.Encoding.UTF8.GetBytes(Webstr);
            Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData.Length);
            Array.Copy(WebData, 0, DataCenter.CMD_ActionData, 8, WebData.Length);
            C_Client.SendData(9999, DataCenter.CMD_ActionData);
            try
            {
                if (Cs_Web.Check_Internet_Conn())
                {
                    _NoInternet.Visibility = Visibility.Collapsed;
                    if (DataCenter.lang == "cn")
                    {
                        // The direct path needs an enabled city combo, a real city and a non-empty
                        // _cityList. Otherwise get_list is sent with the fixed cn continent and
                        // country.
                        if (_CB_city.IsEnabled && _CB_city.SelectedIndex != 0 && _cityList != null && _cityList.Count != 0)
                        {
                            // The URL takes the category, the fixed "Asia" and 34, and the city
                            // combo's text appended as it is. With Category desktop and city C1
                            // the query part ends
                            // &action=get_list&category=desktop&state=Asia&country=34&city=C1.
                            HttpStatus httpStatus_Result = Cs_Get_List.Getsign(string.Format("https://webservice.example/production/service-location?type=Service Location" +
                                "&action=get_list&category={0}&state={1}&country={2}", Category, "Asia", 34) + "&city=" + _CB_city.SelectedItem.ToString());
                            if (httpStatus_Result != null)
                            {
                                // Only status 200 reads Message as store data. A "false" body
                                // there means no stores and is reported as Error_3 FALSE.
                                if (httpStatus_Result.StatusCode == 200)
                                {
                                    if (httpStatus_Result.Message != "false")
                                    {
                                        if (_storeList == null)
                                        {
                                            _storeList = new List<ServiceLocation_Store>();
                                        }
                                        else if (_storeList.Count != 0)
                                        {
                                            _storeList.Clear();
                                        }
                                        _storeList = DataCenter.JsonDeserialize<List<ServiceLocation_Store>>(httpStatus_Result.Message);

                                        double UC_Listheight_Start = 0;
                                        double UC_Listheight = 0;
                                        grid_Store.Children.Clear();
                                        if (httpStatus_Result.Message != "false")
                                        {
                                            ServiceLocation_Country _ServiceLocationCountry = new ServiceLocation_Country();
                                            string DataClass = "Data:" + httpStatus_Result.Message;
                                            string DataCountry = "DataCountry:";
                                            if (_storeList != null)
                                            {
                                                Grid_NoInformation.Visibility = Visibility.Collapsed;
                                                Scroll_Store.Visibility = Visibility.Visible;
                                                StackPanel stackpanel = new StackPanel();
                                                DataCenter.PreStack_ServiceLocation_ListHeight.Clear();
                                                DataCenter.ServiceLocation_List_Count = 0;
                                                stackpanel.Orientation = Orientation.Horizontal;
                                                for (int i = 0; i < _storeList.Count; i++)
                                                {
                                                    // cn stores without a Country get "China", and
                                                    // DataCountry collects each store's Location and
                                                    // Country for the cache.
                                                    if (Hotline_country != null)
                                                    {
                                                        if (_storeList[i].Country == null)
                                                        {
                                                            if (DataCenter.lang == "cn")
                                                            {
                                                                _storeList[i].Country = "China";
                                                            }
                                                            else
                                                            {
                                                                _ServiceLocationCountry = Hotline_country.Find(x => x.ID == _storeList[i].Location);
                                                                _storeList[i].Country = _ServiceLocationCountry.Country;
                                                            }
                                                        }
                                                        if (i == _storeList.Count - 1)
                                                        {
                                                            DataCountry = DataCountry + "{\"" + _storeList[i].Location + "\":\"" + _storeList[i].Country + "\"}";
                                                        }
                                                        else
                                                        {
                                                            DataCountry = DataCountry + "{\"" + _storeList[i].Location + "\":\"" + _storeList[i].Country + "\"},";
                                                        }
                                                    }
                                                    UC_ServiceLocation_Component UCServiceLocation = new UC_ServiceLocation_Component(_storeList[i]);
                                                    UCServiceLocation.HorizontalAlignment = HorizontalAlignment.Left;
                                                    UCServiceLocation.VerticalAlignment = VerticalAlignment.Top;
                                                    if (i % 2 != 0)
                                                    {
                                                        UC_Listheight_Start = 40;
                                                    }
                                                    else
                                                    {
                                                        UC_Listheight_Start = 0;
                                                    }
                                                    UCServiceLocation.Margin = new Thickness(UC_Listheight_Start, UC_Listheight, 0, 0);
                                                    stackpanel.Children.Add(UCServiceLocation);
                                                    if (i % 2 != 0)
                                                    {
                                                        stackpanel = new StackPanel();
                                                        stackpanel.Orientation = Orientation.Horizontal;
                                                    }
                                                    else
                                                    {
                                                        if (i < 2)
                                                        {
                                                            stackpanel.Margin = new Thickness(0, 60, 0, 0);
                                                        }
                                                        else
                                                        {
                                                            stackpanel.Margin = new Thickness(0, 40, 0, 0);
                                                        }
                                                        grid_Store.Children.Add(stackpanel);
                                                    }
                                                }
                                            }
                                            // Both no-information panels are hidden after a
                                            // successful direct search, even when no cards were
                                            // built.
                                            Grid_NoInformation.Visibility = Visibility.Collapsed;
                                            Grid_NoInfor.Visibility = Visibility.Collapsed;
                                            try
                                            {
                                                string WriteResult = "";
                                                // A direct city search always writes the full-depth
                                                // record, running through City_Record and _city,
                                                // followed by the Data and DataCountry segments.
                                                WriteResult = _product + "|" + State_Record + "|" + _state + "|" + Country_Record + "|" + _country + "|" + City_Record + "|" + _city;
                                                WriteResult = WriteResult + "|" + DataClass + "|" + DataCountry;
                                                try
                                                {
                                                    File.WriteAllText(ServiceLocation_Path, WriteResult);
                                                }
                                                catch (Exception)
                                                {
                                                    C_Log.Print("WriteAllText exception file: " + ServiceLocation_Path);
                                                    if (File.Exists(ServiceLocation_Path))
                                                    {
                                                        try
                                                        {
                                                            File.Delete(ServiceLocation_Path);
                                                            System.Threading.Thread.Sleep(100);
                                                            File.WriteAllText(ServiceLocation_Path, WriteResult);
                                                            C_Log.Print("WriteAllText exception file rewrite successfully");
                                                        }
                                                        catch { ; }
                                                    }
                                                }
                                            }
                                            catch { ; }

                                        }
                                        else
                                        {
                                            Scroll_Store.Visibility = Visibility.Collapsed;
                                            Grid_NoInformation.Visibility = Visibility.Visible;
                                        }
                                    }
                                    else
                                    {
                                        string Webstr1 = "Service_Service_Location_Web_Error_3_" + "FALSE";

                                        byte[] WebData1 = System.Text.Encoding.UTF8.GetBytes(Webstr1);
                                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData1.Length);
                                        Array.Copy(WebData1, 0, DataCenter.CMD_ActionData, 8, WebData1.Length);
                                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                        Text_NoInfo.Text = (string)TryFindResource("T_CU_NoInformation");
                                        Scroll_Store.Visibility = Visibility.Collapsed;
                                        Grid_NoInfor.Visibility = Visibility.Visible;
                                        Text_NoInfo.Visibility = Visibility.Visible;
                                        if (Grid_NoInformation.Visibility == Visibility.Visible)
                                        {
                                            Grid_NoInformation.Visibility = Visibility.Collapsed;
                                        }
                                        bPCTimerErrorNoInfor = true;
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        // A 403 with a time-window message reports ERRORTIME and
                                        // shows the server text in Grid_NoInfor while clearing the
                                        // cards. Other 403 replies report 704, and every other
                                        // non-200 code reports 705; both are logged with code and
                                        // text and show no panel.
                                        if (httpStatus_Result.StatusCode == 403)
                                        {
                                            if (httpStatus_Result.Message.Contains("earlier than") || httpStatus_Result.Message.Contains("later than"))
                                            {
                                                string Webstr1 = "Service_Service_Location_Web_Error_3_" + "ERRORTIME";

                                                byte[] WebData1 = System.Text.Encoding.UTF8.GetBytes(Webstr1);
                                                Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData1.Length);
                                                Array.Copy(WebData1, 0, DataCenter.CMD_ActionData, 8, WebData1.Length);
                                                C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                                Text_NoInfo.Text = httpStatus_Result.Message;
                                                Grid_NoInfor.Visibility = Visibility.Visible;
                                                Text_NoInfo.Visibility = Visibility.Visible;
                                                if (Grid_NoInformation.Visibility == Visibility.Visible)
                                                {
                                                    Grid_NoInformation.Visibility = Visibility.Collapsed;
                                                }
                                                bPCTimerErrorNoInfor = true;
                                                grid_Store.Children.Clear();
                                            }
                                            else
                                            {
                                                string Webstr1 = "Service_Service_Location_Web_Error_704";

                                                byte[] WebData1 = System.Text.Encoding.UTF8.GetBytes(Webstr1);
                                                Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData1.Length);
                                                Array.Copy(WebData1, 0, DataCenter.CMD_ActionData, 8, WebData1.Length);
                                                C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                                C_Log.Print("704: " + httpStatus_Result.StatusCode.ToString() + ":" + httpStatus_Result.Message);
                                                Grid_NoInfor.Visibility = Visibility.Collapsed;
                                                Text_NoInfo.Visibility = Visibility.Collapsed;
                                                bPCTimerErrorNoInfor = false;
                                            }
                                        }
                                        else
                                        {
                                            string Webstr1 = "Service_Service_Location_Web_Error_705";

                                            byte[] WebData1 = System.Text.Encoding.UTF8.GetBytes(Webstr1);
                                            Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData1.Length);
                                            Array.Copy(WebData1, 0, DataCenter.CMD_ActionData, 8, WebData1.Length);
                                            C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                            C_Log.Print("705: " + httpStatus_Result.StatusCode.ToString() + ":" + httpStatus_Result.Message);
                                            Grid_NoInfor.Visibility = Visibility.Collapsed;
                                            Text_NoInfo.Visibility = Visibility.Collapsed;
                                            bPCTimerErrorNoInfor = false;
                                        }
                                    }
                                    catch (Exception httpEx1)
                                    {
                                        C_Log.Print("Query Hotline Failed(2):" + httpEx1.ToString());
                                        // The cursor is reset here as well as at the end of the
                                        // method, so a failure while reporting never leaves the
                                        // wait cursor on.
                                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without a chosen city the search goes through Query_ServiceLoaction
                            // with the fixed cn continent and country but no lang, so that call
                            // takes the non-cn branch.
                            Query_ServiceLoaction("Service Location", "get_list", Category, "Asia", "34");
                        }
                    }
                    else
                    {
                        // Other languages: the direct path sends the selected continent text and
                        // _Country, the country ID stored by _CB_country_SelectionChanged, plus
                        // the city text.
                        if (_CB_city.IsEnabled && _CB_city.SelectedIndex != 0 && _cityList != null && _cityList.Count != 0)
                        {
                            HttpStatus httpStatus_Result = Cs_Get_List.Getsign(string.Format("https://webservice.example/production/service-location?type=Service Location" +
                                "&action=get_list&category={0}&state={1}&country={2}", Category, _CB_state.SelectedItem.ToString(), _Country) + "&city=" + _CB_city.SelectedItem.ToString());
                            if (httpStatus_Result != null)
                            {
                                if (httpStatus_Result.StatusCode == 200)
                                {
                                    if (httpStatus_Result.Message != "false")
                                    {
                                        if (_storeList == null)
                                        {
                                            _storeList = new List<ServiceLocation_Store>();
                                        }
                                        else if (_storeList.Count != 0)
                                        {
                                            _storeList.Clear();
                                        }
                                        _storeList = DataCenter.JsonDeserialize<List<ServiceLocation_Store>>(httpStatus_Result.Message);

                                        double UC_Listheight_Start = 0;
                                        double UC_Listheight = 0;
                                        grid_Store.Children.Clear();
                                        if (httpStatus_Result.Message != "false")
                                        {
                                            ServiceLocation_Country _ServiceLocationCountry = new ServiceLocation_Country();
                                            string DataClass = "Data:" + httpStatus_Result.Message;
                                            string DataCountry = "DataCountry:";
                                            if (_storeList != null)
                                            {
                                                Grid_NoInformation.Visibility = Visibility.Collapsed;
                                                Scroll_Store.Visibility = Visibility.Visible;
                                                StackPanel stackpanel = new StackPanel();
                                                DataCenter.PreStack_ServiceLocation_ListHeight.Clear();
                                                DataCenter.ServiceLocation_List_Count = 0;
                                                stackpanel.Orientation = Orientation.Horizontal;
                                                for (int i = 0; i < _storeList.Count; i++)
                                                {

                                                    if (Hotline_country != null)
                                                    {
                                                        // Unlike the cn path, every store's Country is
                                                        // overwritten from the table here, and DataCountry
                                                        // uses the looked-up name.
                                                        _ServiceLocationCountry = Hotline_country.Find(x => x.ID == _storeList[i].Location);
                                                        _storeList[i].Country = _ServiceLocationCountry.Country;

                                                        if (i == _storeList.Count - 1)
                                                        {
                                                            DataCountry = DataCountry + "{\"" + _storeList[i].Location + "\":\"" + _ServiceLocationCountry.Country + "\"}";
                                                        }
                                                        else
                                                        {
                                                            DataCountry = DataCountry + "{\"" + _storeList[i].Location + "\":\"" + _ServiceLocationCountry.Country + "\"},";
                                                        }
                                                    }
                                                    // Same two-per-row card layout as in every other
                                                    // render path of this class.
                                                    UC_ServiceLocation_Component UCServiceLocation = new UC_ServiceLocation_Component(_storeList[i]);
                                                    UCServiceLocation.HorizontalAlignment = HorizontalAlignment.Left;
                                                    UCServiceLocation.VerticalAlignment = VerticalAlignment.Top;
                                                    if (i % 2 != 0)
                                                    {
                                                        UC_Listheight_Start = 40;
                                                    }
                                                    else
                                                    {
                                                        UC_Listheight_Start = 0;
                                                    }
                                                    UCServiceLocation.Margin = new Thickness(UC_Listheight_Start, UC_Listheight, 0, 0);
                                                    stackpanel.Children.Add(UCServiceLocation);
                                                    if (i % 2 != 0)
                                                    {
                                                        stackpanel = new StackPanel();
                                                        stackpanel.Orientation = Orientation.Horizontal;
                                                    }
                                                    else
                                                    {
                                                        if (i < 2)
                                                        {
                                                            stackpanel.Margin = new Thickness(0, 60, 0, 0);
                                                        }
                                                        else
                                                        {
                                                            stackpanel.Margin = new Thickness(0, 40, 0, 0);
                                                        }
                                                        grid_Store.Children.Add(stackpanel);
                                                    }
                                                }
                                            }
                                            Grid_NoInformation.Visibility = Visibility.Collapsed;
                                            Grid_NoInfor.Visibility = Visibility.Collapsed;

                                            try
                                            {
                                                string WriteResult = "";
                                                // Full-depth cache record, built the same way as in
                                                // the cn direct path.
                                                WriteResult = _product + "|" + State_Record + "|" + _state + "|" + Country_Record + "|" + _country + "|" + City_Record + "|" + _city;
                                                WriteResult = WriteResult + "|" + DataClass + "|" + DataCountry;
                                                try
                                                {
                                                    File.WriteAllText(ServiceLocation_Path, WriteResult);
                                                }
                                                catch (Exception)
                                                {
                                                    C_Log.Print("WriteAllText exception file: " + ServiceLocation_Path);
                                                    if (File.Exists(ServiceLocation_Path))
                                                    {
                                                        try
                                                        {
                                                            File.Delete(ServiceLocation_Path);
                                                            System.Threading.Thread.Sleep(100);
                                                            File.WriteAllText(ServiceLocation_Path, WriteResult);
                                                            C_Log.Print("WriteAllText exception file rewrite successfully");
                                                        }
                                                        catch { ; }
                                                    }
                                                }
                                            }
                                            catch { ; }

                                        }
                                        else
                                        {
                                            Scroll_Store.Visibility = Visibility.Collapsed;
                                            Grid_NoInformation.Visibility = Visibility.Visible;
                                        }
                                    }
                                    else
                                    {
                                        // A "false" reply reports Error_3 FALSE and shows the
                                        // no-information text in Grid_NoInfor with the card area
                                        // hidden.
                                        string Webstr1 = "Service_Service_Location_Web_Error_3_" + "FALSE";

                                        byte[] WebData1 = System.Text.Encoding.UTF8.GetBytes(Webstr1);
                                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData1.Length);
                                        Array.Copy(WebData1, 0, DataCenter.CMD_ActionData, 8, WebData1.Length);
                                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                        Text_NoInfo.Text = (string)TryFindResource("T_CU_NoInformation");
                                        Scroll_Store.Visibility = Visibility.Collapsed;
                                        Grid_NoInfor.Visibility = Visibility.Visible;
                                        Text_NoInfo.Visibility = Visibility.Visible;
                                        if (Grid_NoInformation.Visibility == Visibility.Visible)
                                        {
                                            Grid_NoInformation.Visibility = Visibility.Collapsed;
                                        }
                                        bPCTimerErrorNoInfor = true;
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        // Same status-code mapping as the cn direct path:
                                        // ERRORTIME with the server text for a time-window 403,
                                        // 704 for other 403 replies, 705 for anything else.
                                        if (httpStatus_Result.StatusCode == 403)
                                        {
                                            if (httpStatus_Result.Message.Contains("earlier than") || httpStatus_Result.Message.Contains("later than"))
                                            {
                                                string Webstr1 = "Service_Service_Location_Web_Error_3_" + "ERRORTIME";

                                                byte[] WebData1 = System.Text.Encoding.UTF8.GetBytes(Webstr1);
                                                Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData1.Length);
                                                Array.Copy(WebData1, 0, DataCenter.CMD_ActionData, 8, WebData1.Length);
                                                C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                                Text_NoInfo.Text = httpStatus_Result.Message;
                                                Grid_NoInfor.Visibility = Visibility.Visible;
                                                Text_NoInfo.Visibility = Visibility.Visible;
                                                if (Grid_NoInformation.Visibility == Visibility.Visible)
                                                {
                                                    Grid_NoInformation.Visibility = Visibility.Collapsed;
                                                }
                                                bPCTimerErrorNoInfor = true;
                                                grid_Store.Children.Clear();
                                            }
                                            else
                                            {
                                                string Webstr1 = "Service_Service_Location_Web_Error_704";

                                                byte[] WebData1 = System.Text.Encoding.UTF8.GetBytes(Webstr1);
                                                Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData1.Length);
                                                Array.Copy(WebData1, 0, DataCenter.CMD_ActionData, 8, WebData1.Length);
                                                C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                                C_Log.Print("704: " + httpStatus_Result.StatusCode.ToString() + ":" + httpStatus_Result.Message);
                                                Grid_NoInfor.Visibility = Visibility.Collapsed;
                                                Text_NoInfo.Visibility = Visibility.Collapsed;
                                                bPCTimerErrorNoInfor = false;
                                            }
                                        }
                                        else
                                        {
                                            string Webstr1 = "Service_Service_Location_Web_Error_705";

                                            byte[] WebData1 = System.Text.Encoding.UTF8.GetBytes(Webstr1);
                                            Array.Resize(ref DataCenter.CMD_ActionData, 8 + WebData1.Length);
                                            Array.Copy(WebData1, 0, DataCenter.CMD_ActionData, 8, WebData1.Length);
                                            C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                            C_Log.Print("705: " + httpStatus_Result.StatusCode.ToString() + ":" + httpStatus_Result.Message);
                                            Grid_NoInfor.Visibility = Visibility.Collapsed;
                                            Text_NoInfo.Visibility = Visibility.Collapsed;
                                            bPCTimerErrorNoInfor = false;
                                        }
                                    }
                                    catch (Exception httpEx1)
                                    {
                                        C_Log.Print("Query Hotline Failed(2):" + httpEx1.ToString());
                                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without a chosen city the search narrows as far as the enabled
                            // combos allow: continent and country ID, else continent only, else
                            // category only. These match the get_list body variants in
                            // Query_ServiceLoaction.
                            if (_CB_country.IsEnabled && _CB_country.SelectedIndex != 0)
                            {
                                Query_ServiceLoaction("Service Location", "get_list", Category, _CB_state.SelectedItem.ToString(), _Country);
                            }
                            else
                            {
                                if (_CB_state.IsEnabled && _CB_state.SelectedIndex != 0)
                                {
                                    Query_ServiceLoaction("Service Location", "get_list", Category, _CB_state.SelectedItem.ToString());

                                }
                                else
                                {
                                    Query_ServiceLoaction("Service Location", "get_list", Category);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Offline, only the banner is shown. The current cards and combo selections
                    // stay as they are.
                    _NoInternet.Visibility = Visibility.Visible;
                }


            }
            catch { ; }
            // The cursor is reset even after a swallowed exception, so a failed search never
            // leaves the wait cursor showing.
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
        }

    }
}
