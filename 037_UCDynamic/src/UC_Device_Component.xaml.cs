/*
 * Shows one product as a card in the device list, filled from a DataCenter.st_Registration record:
 * picture, category, serial or external code, purchase date and warranty text. For a registered
 * product the constructor starts CheckRedeem on a new thread. CheckRedeem reads third-party
 * support settings into static DataCenter flags, but only on the first run. It then queries redeem
 * match events for the serial number and decides whether the redeem button shows. The matches it
 * keeps in match and g_registration_data.match are read later by Product_Redeem_Click to fill the
 * redeem panels on DataCenter._MyDevice. The registration click adds the product to
 * DataCenter._notRegister and opens a router login or registration control in the shared pop-up
 * canvas.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CS_CommonAPI;
using ixleRex;
using C_Log = ixleRex.C_Log;
using System.IO;
using System.Management;
using static UC_Dynamic.DataCenter;
using BriteRix;
using API_My_Device;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Threading;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Device_Component.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Device_Component : UserControl
    {
        /// <summary>
        /// Record this card displays; CheckRedeem writes the matched events into its match member,
        /// and Product_Redeem_Click reads them back from there.
        /// </summary>
        DataCenter.st_Registration g_registration_data;
        /// <summary>
        /// Redeem events returned for this serial number by the last CheckRedeem query; stays null
        /// when both the device-UUID query and the retry return nothing. Product_Redeem_Click hands
        /// it to DataCenter._MyDevice.RedeemMatch.
        /// </summary>
        PelravelMemberCenterApi.pelravel_member_matchevent_data[] match;
        /// <summary>
        /// Set by CheckRedeem only when the global DataCenter.bAdobe country check and this
        /// serial's own events both agree; it gates three of the four redeem panels in
        /// Product_Redeem_Click.
        /// </summary>
        bool bAdobe_Support = false;
        /// <summary>
        /// Set by CheckRedeem when any event_id contains the substring tested in its third branch;
        /// it gates the matching panel in Product_Redeem_Click and alone can make the redeem button
        /// visible.
        /// </summary>
        bool bVoicemod_Support = false;
        public UC_Device_Component(DataCenter.st_Registration data)
        {
            InitializeComponent();
            // The border background is shown only when PlatformInfo.UI_Platform equals 8; every
            // other value collapses it.
            if (DataCenter.PlatformInfo.UI_Platform == 8)
            {
                border_bg.Visibility = Visibility.Visible;
            }
            else
            {
                border_bg.Visibility = Visibility.Collapsed;
            }
            g_registration_data = data;
            g_registration_data.bIsRegistered = data.bIsRegistered;
            // Uses the product picture file when it exists on disk, otherwise the default picture
            // resource. Load errors are swallowed, so a bad file leaves the image empty instead of
            // failing the card. TryFindResource with an as-cast yields null rather than throwing
            // when the key is missing.
            if (File.Exists(data.csProductPicPath))
            {
                try
                {
                    BitmapImage bmi_img = new BitmapImage(new Uri(data.csProductPicPath, UriKind.Absolute));
                    image_product.Source = bmi_img;
                }
                catch
                {

                }
            }
            else
            {
                try
                {                    
                    BitmapImage bmi_img = TryFindResource("PNG_img_product_default") as BitmapImage;
                    image_product.Source = bmi_img;
                }
                catch
                {

                }
            }
            component_type.Text = Get_Display_Type_Name(g_registration_data.type);
            component_product_name.Text = g_registration_data.csProductName;
            // The external code wins over the serial number whenever it is non-empty; with
            // csExternalCode empty or null, csSerialNumber is shown instead.
            if (!string.IsNullOrEmpty(g_registration_data.csExternalCode))
            {
                component_sn.Text = g_registration_data.csExternalCode;
            }
            else
            {
                component_sn.Text = g_registration_data.csSerialNumber;
            }

            // Only a non-empty purchase date replaces the default date text, and in that case the
            // warranty label is switched to its resource string.
            if (g_registration_data.csPurchaseDate != "")
            {
                component_purchased_date.Text = g_registration_data.csPurchaseDate;
                component_warranty.Text = (string)FindResource("T_String_Warranty");
            }                      

            // A registered card hides the registration button and shows the survey detail area.
            // The redeem lookup runs on its own thread because it makes network and WMI calls; it
            // touches the controls only through Dispatcher.Invoke.
            if(g_registration_data.bIsRegistered)
            {
                component_btn_registration.Visibility = Visibility.Hidden;
                component_survey_detail.Visibility = Visibility.Visible;
                Thread thread = new Thread(CheckRedeem);
                thread.Start();
            }
            else
            {
                component_btn_registration.Visibility = Visibility.Visible;
                component_survey_detail.Visibility = Visibility.Hidden;
            }
            // These two checks can only hide the survey button, never show it, so it keeps its
            // XAML visibility otherwise. It is hidden for OTHER and GEAR products, for VGA
            // products, and when have_survey is the string "false".
            if (g_registration_data.type == REGISTER_PRODUCT_TYPE.OTHER || g_registration_data.type == REGISTER_PRODUCT_TYPE.GEAR)
            {
                component_btn_survey.Visibility = Visibility.Hidden;
            }
            if (g_registration_data.have_survey == "false" || g_registration_data.type == REGISTER_PRODUCT_TYPE.VGA)
            {
                component_btn_survey.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Runs on a worker thread started by the constructor. First, a one-time load of support
        /// settings sets static DataCenter flags shared by all cards. Then it queries this serial's
        /// redeem events and sets the per-card flags from their event_id text. It ends by setting
        /// the redeem button's visibility through the dispatcher and storing or clearing
        /// g_registration_data.match for Product_Redeem_Click.
        /// </summary>
        public void CheckRedeem()
        {
            // The ready flag is set before the file is read, so later cards skip this block even
            // when the file is missing or has no matching entry.
            if(!DataCenter.bAdobe_Ready)
            {
                DataCenter.bAdobe_Ready = true;
                string OSCountry = Class_Login.GetOSCountry();
                C_Log.Print("OSCountry:" + OSCountry);

                string FilePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Data\\MyDevice_Support.dat";
                if (File.Exists(FilePath))
                {
                    // The file text is decrypted with the DES key and vector held by Class_Login
                    // and deserialized into a ThirdSupport list; each entry's Support string
                    // selects which flag it can set.
                    var info = Class_Login.DESDecrypt(File.ReadAllText(FilePath), Class_Login.DKey, Class_Login.Div);
                    Struct.ThirdSupport support = EX_JSON.JSONDeSerializer<Struct.ThirdSupport>(info);
                    List<Struct.ThirdSupportData> dataAdobe = support.Third;
                    foreach (var data in dataAdobe)
                    {
                        if (data.Support == "Adobe")
                        {
                            if (data.Open)
                            {
                                // FindAll returns an empty list, not null, when nothing matches,
                                // and Contains is a substring test: an ID of "XX,YY" matches an OS
                                // country of "YY". Any open entry with a matching country sets
                                // DataCenter.bAdobe true; nothing here sets it back to false.
                                List<Struct.ThirdSupportCountry> CountryAdobe = data.Country.FindAll(x => x.ID.Contains(OSCountry));
                                if (CountryAdobe != null && CountryAdobe.Count > 0)
                                {
                                    DataCenter.bAdobe = true;
                                }
                            }
                        }
                        else if (data.Support == "Dropbox")
                        {
                            //support dropbox
                            if (data.Open == true)
                            {
                                // The landing URL is stored for any open entry of this kind,
                                // whatever the country.
                                DataCenter.DropboxLandingUrl = data.RunUrl;
                                List<Struct.ThirdSupportCountry> CountryAdobe = data.Country.FindAll(x => x.ID.Contains(OSCountry));
                                // Here the country list works the other way round: support is
                                // turned on only when the OS country is absent from the list. Both
                                // Class_Login.IsSupportDropbox and CheckDownloadDropbox must also
                                // return true.
                                if ((CountryAdobe == null || CountryAdobe.Count == 0))
                                {
                                    if (Class_Login.IsSupportDropbox())
                                    {
                                        if (Class_Login.CheckDownloadDropbox())
                                        {
                                            DataCenter.DropboxSupport.Support = true;
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            
            // The first query sends the device UUID from Class_Login.GetUUIDValue; uuid stays as
            // initialised unless the retry path reads one from WMI.
            string msg = "", uuid="", dvcid = Class_Login.GetUUIDValue();
            bool bAdobe = false;
            match = DataCenter._api.getRedeem_matchevent_chk(g_registration_data.csSerialNumber, out msg, uuid: dvcid);

            if (match==null)
            {
                // Only a failure whose message mentions "uuid" in any letter case triggers a
                // retry. The retry uses the UUID reported by the Win32_ComputerSystemProduct WMI
                // class; if several rows come back, the last one is used. A WMI failure is
                // swallowed and the retry goes out with uuid unchanged.
                if(msg.ToLower().Contains("uuid"))
                {
                    try
                    {
                        ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select UUID From Win32_ComputerSystemProduct");
                        foreach (var O in searcher.Get())
                        {
                            uuid = ((ManagementObject)O)["UUID"].ToString();
                        }
                    }
                    catch
                    {

                    }
                    match = DataCenter._api.getRedeem_matchevent_chk(g_registration_data.csSerialNumber, out msg, uuid: uuid);
                }
                // With no events after the retry, the button is collapsed at once. The final step
                // below may still make it visible, because the DataCenter.DropboxSupport flag does
                // not depend on this serial's events.
                if (match == null)
                {
                    Dispatcher.Invoke(() => {
                        component_btn_redeem.Visibility = Visibility.Collapsed;
                    });
                    
                }
            }
            if (match != null)
            {
                // Each event sets at most one flag, because of the else-if chain. An event_id
                // holding "adobe" or "photography" in any case sets the local bAdobe; the third
                // substring sets bVoicemod_Support. For example, "x_Photography" sets bAdobe.
                for (int i = 0; i < match.Length; i++)
                {
                    if(match[i].event_id.ToLower().Contains("adobe"))
                    {
                        bAdobe = true;
                    }
                    else if(match[i].event_id.ToLower().Contains("photography"))
                    {
                        bAdobe = true;
                    }
                    else if (match[i].event_id.ToLower().Contains("voicemod"))
                    {
                        bVoicemod_Support = true;
                    }                    
                }
            }

            // The non-short-circuit & gives the same result as && here, since both operands are
            // plain bools. Once set, bAdobe_Support is not cleared on a later run.
            if (DataCenter.bAdobe & bAdobe)
            {
                bAdobe_Support = true;
            }
           
            // Any one of the three flags is enough to show the button. When only the global
            // DataCenter.DropboxSupport flag is set, match may be null and is stored as such.
            if (bAdobe_Support|| DataCenter.DropboxSupport.Support || bVoicemod_Support)
            {
                g_registration_data.match = match;
                Dispatcher.Invoke(() => {
                    component_btn_redeem.Visibility = Visibility.Visible;
                });
                
            }
            else
            {
                // A cleared match makes Product_Redeem_Click skip its event loop entirely.
                g_registration_data.match = null;
                Dispatcher.Invoke(() => {
                    component_btn_redeem.Visibility = Visibility.Collapsed;
                });
            }
            
        }
        /// <summary>
        /// Re-reads the warranty and category text from resources at load time and turns the date
        /// and warranty red when they are not the placeholder strings. A missing resource or failed
        /// brush cast is swallowed, leaving the texts set by the constructor.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (File.Exists(g_registration_data.csProductPicPath))
            {
                try
                {
                    BitmapImage bmi_img = new BitmapImage(new Uri(g_registration_data.csProductPicPath, UriKind.Absolute));
                }
                catch
                {

                }
            }
            try
            {
                // The warranty text is always set from the resource here, so the next check
                // compares that resource string against the dash placeholder.
                component_warranty.Text = (string)FindResource("T_String_Warranty");
                component_type.Text = Get_Display_Type_Name(g_registration_data.type);
                // The dash placeholder and "0000-00-00" both count as no date and keep their
                // default colour; any other text, such as a real purchase date, turns red.
                if (component_purchased_date.Text != "---------------------" && component_purchased_date.Text != "0000-00-00")
                {
                    component_purchased_date.Foreground = (SolidColorBrush)FindResource("Style_MyDevice_Color_Red");
                }
                if (component_warranty.Text != "---------------------")
                {
                    component_warranty.Foreground = (SolidColorBrush)FindResource("Style_MyDevice_Color_Red");
                }
            }
            catch
            {
            }
            
        }
        /// <summary>
        /// Puts the mask over the main UI first. It then sends a logged-out user to the login
        /// pop-up, or shows a no-network warning and stops. Otherwise it records the product in the
        /// shared unregistered list and opens the router or standard registration flow inside
        /// DataCenter._MyDevice's pop-up canvas.
        /// </summary>
        private void Product_Registration_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("Product Registration click");
            Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);
            if (!Class_Login.Login_Status)
            {
                DataCenter._RegisterLogin.Pop_Login.Visibility = Visibility.Visible;
                DataCenter._RegisterLogin.Canvas_Main.Children.Clear();
                Class_Login._Container.ReplaceUC(DataCenter._RegisterLogin);
                return;
            }

            if (!Class_Login.Check_Internet_Conn())
            {
                C_Log.Print("NoNetwork");
                DataCenter._MyDevice.Show_Warning(((string)TryFindResource("T_String_No_Network")));

                // Without a network connection, an empty UserControl replaces the canvas content,
                // so the pop-up grid shows only the warnings. The pop-up stack is cleared before
                // returning.
                DataCenter._MyDevice.Canvas_Main.Children.Clear();
                DataCenter._MyDevice.Canvas_Main.Children.Add(new UserControl());
                DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Visible;
                DataCenter._W_RegisterPopContent.Show_Warning(((string)TryFindResource("T_String_No_Network")));
                Class_Login._PopWindow_Stack.Clear();
                return;
            }
            Class_Login.CheckProductAdd = false;
            // The shared list is created on first use and de-duplicated by serial number. For
            // example, with serials A and B already listed, clicking B adds nothing, while
            // clicking C appends C. Both branches below end the same way for a new serial.
            if (DataCenter._notRegister == null)
                DataCenter._notRegister = new List<DataCenter.st_Registration>();

            if(DataCenter._notRegister.Count > 0)
            {
                bool bIsAdded = false;
                for(int i=0;i< DataCenter._notRegister.Count;i++)
                {
                    if(DataCenter._notRegister[i].csSerialNumber == g_registration_data.csSerialNumber)
                    {
                        bIsAdded = true;
                    }
                }
                if(bIsAdded == false)
                    DataCenter._notRegister.Add(g_registration_data);
            }
            else
            {
                DataCenter._notRegister.Add(g_registration_data);
            }
            // Router products set Class_Login.bIsCallSSDP for the whole router flow and clear it
            // when the flow ends. An SSDP request is sent, GalreLio's place data is refreshed, and
            // a GalreLio is built from the router's serial number.
            if (g_registration_data.bRouter)
            {
                C_Log.Print("Product Type : Router");
                Class_Login.bIsCallSSDP = true;
                callSSDP();

                GalreLio.UpdateFromMyDevicePlace();
                Class_Login._Container.galreLio = new GalreLio(g_registration_data.router.sn);
                
                // With auto login, the router's chk value is read first and copied into the
                // registration data before UC_Product_Registration is built from it. Any result
                // other than SUCCESS opens nothing. Without auto login, UC_RouterLogin is opened
                // instead.
                if (Class_Login._Container.galreLio.bAutoLogin)
                {
                    C_Log.Print("Auto Login Success");
                    status_result_obj status_result_obj = Class_Login._Container.galreLio.cmd_get_sn_chk();
                    if (status_result_obj.result == GalreLio.return_code.SUCCESS)
                    {
                        C_Log.Print("Get Status Success");
                        g_registration_data.chk = status_result_obj.chk;
                        DataCenter._Product_Registration = new UC_Product_Registration(g_registration_data, false);
                        DataCenter._MyDevice.Canvas_Main.Children.Clear();
                        DataCenter._MyDevice.Canvas_Main.Children.Add(DataCenter._Product_Registration);
                        DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    C_Log.Print("Auto Login Fail");
                    DataCenter._RouterLogin = new UC_RouterLogin(g_registration_data, false);
                    DataCenter._MyDevice.Canvas_Main.Children.Clear();
                    DataCenter._MyDevice.Canvas_Main.Children.Add(DataCenter._RouterLogin);
                    DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Visible;
                }
                Class_Login.bIsCallSSDP = false;
            }
            else
            {
                C_Log.Print("Product Type : Other");
                // Non-router products go straight to the registration control, built with the same
                // false flag as the router path.
                DataCenter._Product_Registration = new UC_Product_Registration(g_registration_data, false);
                DataCenter._MyDevice.Canvas_Main.Children.Clear();
                DataCenter._MyDevice.Canvas_Main.Children.Add(DataCenter._Product_Registration);
                DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Sends CMD_CallSSDP from this component to the first module whose Component is "My
        /// Device" with a positive ID. Nothing is sent when no module matches. Task.Run makes this
        /// return before the send happens.
        /// </summary>
        private void callSSDP()
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                int moduleIndex = DataCenter.PlatformInfo.ModuleInfo.FindIndex(x => x.Component.Equals("My Device") && x.ID > 0);
                if (moduleIndex > -1)
                {
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.PlatformInfo.ModuleInfo[moduleIndex].ID, DataCenter.CMD_CallSSDP);
                }
            });
        }
        /// <summary>
        /// Maps a product type to its localized category label. Most cases use FindResource, which
        /// throws when the key is missing. OTHER and unknown values use TryFindResource and yield
        /// null instead. ROUTER returns a fixed, unlocalized string.
        /// </summary>
        private string Get_Display_Type_Name(DataCenter.REGISTER_PRODUCT_TYPE type)
        {
            string sResult = null;        
            
            switch (type)
            {
                case (REGISTER_PRODUCT_TYPE.MB): { sResult = (string)FindResource("T_Category_Motherboard"); break; }
                case (REGISTER_PRODUCT_TYPE.VGA): { sResult = (string)FindResource("T_Category_Graphics_Card"); break; }
                case (REGISTER_PRODUCT_TYPE.NB): { sResult = (string)FindResource("T_Category_NoteBook"); break; }
                case (REGISTER_PRODUCT_TYPE.MONITOR): { sResult = (string)FindResource("T_Category_Monitor"); break; }
                case (REGISTER_PRODUCT_TYPE.WORKSTATION): { sResult = (string)FindResource("T_Category_Workstation"); break; }
                case (REGISTER_PRODUCT_TYPE.DESKTOP): { sResult = (string)FindResource("T_Category_Desktop"); break; }
                case (REGISTER_PRODUCT_TYPE.VORTEX): { sResult = (string)FindResource("T_Category_Vortex"); break; }
                case (REGISTER_PRODUCT_TYPE.AIO): { sResult = (string)FindResource("T_Category_AIO"); break; }
                case (REGISTER_PRODUCT_TYPE.GEAR): { sResult = (string)FindResource("T_Category_Gaming_Gear"); break; }
                case (REGISTER_PRODUCT_TYPE.ROUTER): { sResult = "Router"; break; }
                case (REGISTER_PRODUCT_TYPE.OTHER): { sResult = (string)TryFindResource("T_Category_Gaming_Other"); break; }
                default: { sResult = (string)TryFindResource("T_Category_Gaming_Other"); break; }
            }

            return sResult;
        }
        private void Detail_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("Detail click");
            try
            {
                // A DisplayLCID of 2052 selects the alternate account portal. Either way, a
                // quick-login URL is requested for the target page with a tag naming the caller.
                // An empty result falls back to opening the plain page. Errors from the browser
                // launch are swallowed.
                if(DataCenter.PlatformInfo.DisplayLCID == 2052)
                {
                    string login = DataCenter._api.getUserTokenQuickLogin("https://account-cn.vendorportal.example/", "MyDevice_Detail1");
                    if (string.IsNullOrEmpty(login))
                    {
                        System.Diagnostics.Process.Start("https://account-cn.vendorportal.example/");
                    }
                    else
                    {
                        System.Diagnostics.Process.Start(login);
                    }
                }
                else
                {
                    string login = DataCenter._api.getUserTokenQuickLogin("https://account.vendorportal.example/members/accountOverview", "MyDevice_Detail2");
                    
                    if (string.IsNullOrEmpty(login))
                    {
                        System.Diagnostics.Process.Start("https://account.vendorportal.example/members/accountOverview");
                    }
                    else
                    {
                        System.Diagnostics.Process.Start(login);
                    }
                }
                
            }
            catch
            {

            }
        }
        private void Survey_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("Survey click");

            // have_survey holds either "false" or a survey link. A link opens only when it parses
            // as an absolute http or https URI; any other value is silently ignored. Null or
            // "false" falls to the else branch, which opens the fixed survey address with the
            // serial number appended as its last path segment.
            if(g_registration_data.have_survey !="false" && g_registration_data.have_survey != null)
            {
                try
                {
                    if (Uri.TryCreate(g_registration_data.have_survey, UriKind.Absolute, out Uri surveyUri)
                        && (surveyUri.Scheme == Uri.UriSchemeHttp || surveyUri.Scheme == Uri.UriSchemeHttps))
                    {
                        System.Diagnostics.Process.Start(surveyUri.AbsoluteUri);
                    }
                }
                catch
                {

                }
            }
            else
            {
                string sLink = string.Format("https://account.vendorportal.example/goto_survey/{0}", g_registration_data.csSerialNumber);
                try
                {
                    System.Diagnostics.Process.Start(sLink);
                }
                catch
                {

                }
            }
        }
        
        private void Grid_device_component_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Only registered cards react to hover: the detail checkbox appears and the picture
            // grows from 470 to 500. MouseLeave restores both whatever the registration state.
            if (g_registration_data.bIsRegistered == true)
            {
                chkbox_cDetail.Visibility = Visibility.Visible;
                image_product.Width = 500;
                image_product.Height = 500;
            }
        }

        private void Grid_device_component_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            image_product.Width = 470;
            image_product.Height = 470;
            chkbox_cDetail.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Builds a BitmapImage with UriSource set between BeginInit and EndInit. A malformed URL
        /// string throws in the Uri constructor and yields null, so the icon slot stays blank
        /// instead of aborting the loop that builds the icons.
        /// </summary>
        private BitmapImage LoadImageFromUrl(string url)
        {
            try
            {
                BitmapImage myImage = new BitmapImage();
                myImage.BeginInit();
                myImage.UriSource = new Uri(url, UriKind.Absolute);
                myImage.EndInit();
                return myImage;
            }
            catch
            {
                return null;
            }
           
        }
        /// <summary>
        /// All four event panels are collapsed before the loop, so panels shown for another card do
        /// not linger. Each matching event then turns its panel on, and ShowRedeem records whether
        /// at least one panel, including the DataCenter.DropboxSupport one, became visible.
        /// </summary>
        private void Product_Redeem_Click(object sender, RoutedEventArgs e)
        {
           
            Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);
            DataCenter._MyDevice.Grid_cc.Visibility = Visibility.Collapsed;
            DataCenter._MyDevice.Grid_Acobat.Visibility = Visibility.Collapsed;
            DataCenter._MyDevice.Grid_Voicemod.Visibility = Visibility.Collapsed;
            DataCenter._MyDevice.Grid_Photo.Visibility = Visibility.Collapsed;
            bool ShowRedeem = false;

            // RedeemMatch gets the field match, which can hold events even when
            // g_registration_data.match was cleared because no flag was set.
            DataCenter._MyDevice.RedeemMatch = match;

            try
            {
                // The first three branches compare event_name exactly, but the last branch tests
                // event_id for "photography" as a substring. Because of else-if, an event already
                // matched by name never reaches it. Every branch sets three tags the target panel
                // reads: the short product code on the text, the event_id on the redeem button,
                // and the serial number on the grid.
                if (g_registration_data.match != null)
                {
                    for (int i = 0; i < g_registration_data.match.Length; i++)
                    {
                        if (g_registration_data.match[i].event_name == "Adobe Creative Cloud" && bAdobe_Support)
                        {
                            DataCenter._MyDevice.Grid_cc.Visibility = Visibility.Visible;
                            DataCenter._MyDevice.text_adobe_cc.Tag = Get_ProductType(g_registration_data.type);
                            DataCenter._MyDevice.btn_adobe_cc_Redeem.Tag = g_registration_data.match[i].event_id;
                            DataCenter._MyDevice.Grid_cc.Tag = g_registration_data.csSerialNumber;

                            // A foreach over a null icons_url throws and is caught here, so the
                            // panel still shows with whatever icons were added before the
                            // exception.
                            try
                            {
                                DataCenter._MyDevice.stk_icon_adobe_cc.Children.Clear();
                                foreach (string s in g_registration_data.match[i].icons_url)
                                {
                                    Image img = new Image();
                                    img.Source = LoadImageFromUrl(s);
                                    img.Margin = new Thickness(0, 0, 20, 0);
                                    img.Width = 75;
                                    img.Height = 75;
                                    DataCenter._MyDevice.stk_icon_adobe_cc.Children.Add(img);
                                }
                            }
                            catch 
                            {
                            }
                            // The CHK flag is only ever cleared here, never set back to true. VGA
                            // clears it only when both the external code and the serial number are
                            // non-empty, and MB, AIO, DESKTOP and NB clear it unconditionally.
                            // Other types leave the flag as it was.
                            if (g_registration_data.type == REGISTER_PRODUCT_TYPE.VGA)
                            {
                                if (!string.IsNullOrEmpty(g_registration_data.csExternalCode))
                                {
                                    if (!string.IsNullOrEmpty(g_registration_data.csSerialNumber))
                                    {
                                        DataCenter._MyDevice.NeedToCheckCHK_cc = false;
                                    }
                                }
                            }
                            else if (g_registration_data.type == REGISTER_PRODUCT_TYPE.MB || g_registration_data.type == REGISTER_PRODUCT_TYPE.AIO
                                || g_registration_data.type == REGISTER_PRODUCT_TYPE.DESKTOP || g_registration_data.type == REGISTER_PRODUCT_TYPE.NB)
                            {
                                DataCenter._MyDevice.NeedToCheckCHK_cc = false;
                            }
                            ShowRedeem = true;
                        }
                        else if (g_registration_data.match[i].event_name == "Adobe Acrobat" && bAdobe_Support)
                        {
                            DataCenter._MyDevice.Grid_Acobat.Visibility = Visibility.Visible;

                            DataCenter._MyDevice.text_adobe_acrobat.Tag = Get_ProductType(g_registration_data.type);
                            DataCenter._MyDevice.btn_adobe_acrobat_Redeem.Tag = g_registration_data.match[i].event_id;
                            DataCenter._MyDevice.Grid_Acobat.Tag = g_registration_data.csSerialNumber;
                            try
                            {
                                DataCenter._MyDevice.stk_icon_adobe_acrobat.Children.Clear();
                                foreach (string s in g_registration_data.match[i].icons_url)
                                {
                                    Image img = new Image();
                                    img.Source = LoadImageFromUrl(s);
                                    img.Margin = new Thickness(0, 0, 20, 0);
                                    img.Width = 75;
                                    img.Height = 75;
                                    DataCenter._MyDevice.stk_icon_adobe_acrobat.Children.Add(img);
                                }
                            }
                            catch
                            {

                            }
                            // Same CHK rule as the first branch, applied to NeedToCheckCHK_Acobat.
                            if (g_registration_data.type == REGISTER_PRODUCT_TYPE.VGA)
                            {
                                if (!string.IsNullOrEmpty(g_registration_data.csExternalCode))
                                {
                                    if (!string.IsNullOrEmpty(g_registration_data.csSerialNumber))
                                    {
                                        DataCenter._MyDevice.NeedToCheckCHK_Acobat = false;
                                    }
                                }
                            }
                            else if (g_registration_data.type == REGISTER_PRODUCT_TYPE.MB || g_registration_data.type == REGISTER_PRODUCT_TYPE.AIO
                                || g_registration_data.type == REGISTER_PRODUCT_TYPE.DESKTOP || g_registration_data.type == REGISTER_PRODUCT_TYPE.NB)
                            {
                                DataCenter._MyDevice.NeedToCheckCHK_Acobat = false;
                            }
                            ShowRedeem = true;
                        }
                        else if (g_registration_data.match[i].event_name == "Voicemod" && bVoicemod_Support)
                        {
                            // This branch fills its icon row before making the panel visible,
                            // unlike the others. It does not touch any NeedToCheckCHK flag.
                            try
                            {
                                DataCenter._MyDevice.stk_icon_voicemod.Children.Clear();
                                foreach (string s in g_registration_data.match[i].icons_url)
                                {
                                    Image img = new Image();
                                    img.Source = LoadImageFromUrl(s);
                                    img.Margin = new Thickness(0, 0, 20, 0);
                                    img.Width = 75;
                                    img.Height = 75;
                                    DataCenter._MyDevice.stk_icon_voicemod.Children.Add(img);
                                }
                            }
                            catch
                            {

                            }

                            DataCenter._MyDevice.Grid_Voicemod.Visibility = Visibility.Visible;
                            DataCenter._MyDevice.text_Voicemod.Tag = Get_ProductType(g_registration_data.type);
                            DataCenter._MyDevice.btn_Voicemod_Redeem.Tag = g_registration_data.match[i].event_id;
                            DataCenter._MyDevice.Grid_Voicemod.Tag = g_registration_data.csSerialNumber;
                            ShowRedeem = true;
                        }
                        else if (g_registration_data.match[i].event_id.ToLower().Contains("photography") && bAdobe_Support)
                        {
                            //for icons
                            DataCenter._MyDevice.Grid_Photo.Visibility = Visibility.Visible;
                            DataCenter._MyDevice.text_adobe_photo.Tag = Get_ProductType(g_registration_data.type);
                            DataCenter._MyDevice.btn_adobe_photo_Redeem.Tag = g_registration_data.match[i].event_id;
                            // Only this panel takes its heading text from the event's
                            // display_name.
                            DataCenter._MyDevice.text_adobe_photo.Text = g_registration_data.match[i].display_name;
                            DataCenter._MyDevice.Grid_Photo.Tag = g_registration_data.csSerialNumber;
                            try
                            {
                                DataCenter._MyDevice.stk_icon_adobe_photo.Children.Clear();
                                foreach (string s in g_registration_data.match[i].icons_url)
                                {
                                    Image img = new Image();
                                    img.Source = LoadImageFromUrl(s);
                                    img.Margin = new Thickness(0, 0, 20, 0);
                                    img.Width = 75;
                                    img.Height = 75;
                                    DataCenter._MyDevice.stk_icon_adobe_photo.Children.Add(img);
                                }
                            }
                            catch
                            {

                            }
                            //for CHK
                            if (g_registration_data.type == REGISTER_PRODUCT_TYPE.VGA)
                            {
                                if (!string.IsNullOrEmpty(g_registration_data.csExternalCode))
                                {
                                    if (!string.IsNullOrEmpty(g_registration_data.csSerialNumber))
                                    {
                                        DataCenter._MyDevice.NeedToCheckCHK_Photo = false;
                                    }
                                }
                            }
                            else if (g_registration_data.type == REGISTER_PRODUCT_TYPE.MB  || g_registration_data.type == REGISTER_PRODUCT_TYPE.AIO
                                || g_registration_data.type == REGISTER_PRODUCT_TYPE.DESKTOP || g_registration_data.type == REGISTER_PRODUCT_TYPE.NB)
                            {
                                DataCenter._MyDevice.NeedToCheckCHK_Photo = false;
                            }
                            ShowRedeem = true;
                        }
                    }
                }
            }
            catch
            {
            }
            if(DataCenter.DropboxSupport.Support == true)
            {
                DataCenter._MyDevice.Grid_dropbox.Visibility = Visibility.Visible;
                ShowRedeem = true;
            }
            // The outer redeem container is shown only when at least one panel was turned on;
            // otherwise it keeps its current visibility.
            if(ShowRedeem)
                DataCenter._MyDevice.ShowRedeem.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Maps a product type to the short code stored in each redeem panel's text Tag. DESKTOP
        /// and AIO share "SPB". Every value not listed, for example ROUTER or WORKSTATION, becomes
        /// "Other".
        /// </summary>
        private string Get_ProductType(DataCenter.REGISTER_PRODUCT_TYPE type)
        {
            if (type == REGISTER_PRODUCT_TYPE.MB)
            {
                return "MB";
            }

            if (type == REGISTER_PRODUCT_TYPE.VGA)
            {
                return "VGA";
            }

            if (type == REGISTER_PRODUCT_TYPE.NB)
            {
                return "NB";
            }

            if (type == REGISTER_PRODUCT_TYPE.MONITOR)
            {
                return "Monitor";
            }

            if (type == REGISTER_PRODUCT_TYPE.DESKTOP || type == REGISTER_PRODUCT_TYPE.AIO)
            {
                return "SPB";
            }

            if (type == REGISTER_PRODUCT_TYPE.GEAR)
            {
                return "Gear";
            }

            return "Other";
        }
    }
}
