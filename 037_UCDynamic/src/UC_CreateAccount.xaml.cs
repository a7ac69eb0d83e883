/*
 * Runs the account sign-up form: it collects an email, a password and its confirmation, first and
 * last name, birth date, country and, for some countries, a phone number, and writes them into the
 * shared Class_Login._st_Account record. The password boxes are plain TextBoxes. Their TextChanged
 * handlers keep the real characters in StrPassword and StrPasswordRepeat and show only asterisks,
 * and the ChangeHidden flags stop the handlers from reacting to their own rewrites. Resource
 * placeholder text stands in for "empty": focus handlers swap it in and out, and Submit_Click
 * treats it as missing input. Submit_Click checks the fields in a fixed order and stops at the
 * first failure. It then places a reused address or account control on one of three host canvases,
 * chosen by EnterLogin and Class_Login.cmd_JoinNow.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using static BriteRix.PelravelMemberCenterApi;
using BriteRix;
using static BriteRix.PelravelMemberCenterApi;
using System.Windows.Navigation;
using System.Xml.Linq;
using UC_Dynamic;
using System.Runtime.CompilerServices;
using Facebook;
using ixleRex;

namespace UC_Dynamic
{
    public partial class UC_CreateAccount : UserControl
    {
        /// <summary>
        /// Source and source id given to the constructor; Submit_Click passes both on to the
        /// UC_AddressDetail or UC_EdmAccount it creates.
        /// </summary>
        string g_source = "";
        string g_source_id = "";
        /// <summary>
        /// Real password characters. The box itself only ever shows asterisks; StrPassword_TextBox
        /// holds just the characters added by the latest edit, before they are masked.
        /// </summary>
        string StrPassword = "";
        string StrPassword_TextBox = "";
        /// <summary>
        /// Real confirmation characters and the latest added slice, kept the same way as the
        /// password pair but by Repeat_TextChanged.
        /// </summary>
        string StrPasswordRepeat = "";
        string StrPasswordRepeat_TextBox = "";
        /// <summary>
        /// Picks the host for the next step and for going back: true uses
        /// DataCenter._RegisterLogin, false uses the container or the welcome screen, depending on
        /// Class_Login.cmd_JoinNow.
        /// </summary>
        public bool EnterLogin = false;
        /// <summary>
        /// Mask source. The displayed text is always a prefix of this string, cut to the box's
        /// current length, so the box can never hold more characters than this string has;
        /// Substring throws past that length.
        /// </summary>
        string StrHideSymbol = "****************************************************************";
        string StrHideSymbol_Repeat = "****************************************************************";
        /// <summary>
        /// True only while Password_TextChanged rewrites the box with asterisks. The rewrite raises
        /// TextChanged again, and this flag makes that nested call do nothing instead of splicing
        /// the asterisks into StrPassword.
        /// </summary>
        bool ChangeHidden = false;
        /// <summary>
        /// First change of the latest password TextChanged event; its Offset, AddedLength and
        /// RemovedLength drive the splice into StrPassword.
        /// </summary>
        TextChange TextChangeBuffer;
        /// <summary>
        /// Re-entry guard and change buffer for the confirmation box. They are kept apart from the
        /// password pair so the two boxes never interfere.
        /// </summary>
        bool ChangeHidden_Repeat = false;
        TextChange TextChangeBuffer_Repeat;

        /// <summary>
        /// Records where the sign-up came from. It sets Class_Login.Source_Platform, which clear()
        /// reads later. Any source other than "default" arrives with a known email, so the email
        /// box is filled from UserData.Email and locked. The store status is fetched here only when
        /// DataCenter.eShop is still null, so UserControl_Loaded can pick the title and terms
        /// links.
        /// </summary>
        public UC_CreateAccount(string source, string source_id, bool bEnterLogin)
        {
            InitializeComponent();
            g_source = source;
            g_source_id = source_id;
            EnterLogin = bEnterLogin;
            Class_Login.Source_Platform = source;
            if (!source.Equals("default"))
            {
                email_textbox.IsReadOnly = true;
                email_textbox.Text = UserData.Email;
            }
            if (DataCenter.eShop == null)
            {
                CS_CommonAPI.C_Registry.GetKeyValue("Component\\My Device", "eShop");
                DataCenter.eShop = DataCenter._api.get_eShopStatus();
            }
        }

        /// <summary>
        /// Fills the three birth-date lists. Month and day values start at 1, so a value always
        /// sits at index value - 1, and the month and year handlers rely on that mapping. The day
        /// list starts with all 31 days and is trimmed later by the month and year handlers.
        /// </summary>
        private void InitializeDateSelectors()
        {
            day_box.Items.Clear();
            month_box.Items.Clear();
            year_box.Items.Clear();

            DateTime now = DateTime.UtcNow;

            // year
            int min_year = now.Year - 100;
            // Runs 101 times, so with a current UTC year Y the list holds Y - 100 through Y,
            // oldest first, and the newest year is the last item.
            for (int i = 0; i <= 100; i++)
            {
                year_box.Items.Add(min_year + i);
            }

            // month
            for (int i = 1; i <= 12; i++)
            {
                month_box.Items.Add(i);
            }

            // day
            for (int i = 1; i <= 31; i++)
            {
                day_box.Items.Add(i);
            }
        }

        /// <summary>
        /// Prepares the form each time it loads: it builds the date lists, picks the title, builds
        /// the terms links and resets the fields. It then fills the country list once, trying the
        /// shared name cache first, then the fetched country list, then a fresh fetch, and finally
        /// the built-in list. A later load that finds the combo already filled leaves it as it is.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            InitializeDateSelectors();
            // Uses the store-specific title only when store status is known and its eshop flag is
            // set; a null status or a false flag both use the plain title.
            if (DataCenter.eShop == null)
            {
                this.T_Signup.Text = (string)TryFindResource("T_Signup");
            }
            else if (DataCenter.eShop.data.eshop)
            {
                this.T_Signup.Text = (string)TryFindResource("T_Signup_eShop");
            }
            else
            {
                this.T_Signup.Text = (string)TryFindResource("T_Signup");
            }

            // Inline pieces for the terms line. The two single-space runs keep the links from
            // running into each other.
            Run run1 = new Run(TryFindResource("T_MemberCenter") as string);
            Run run3_2 = new Run(TryFindResource("T_String_ReadTerms_2") as string);
            Run run4 = new Run(TryFindResource("T_OnlineStore") as string);
            Run run5 = new Run() { Text = " " };
            Run run6 = new Run() { Text = " " };

            Hyperlink hyperlink1 = new Hyperlink(run1);
            // The resource must hold an absolute URI string. The Uri constructor rejects null or
            // relative text, so a missing resource would throw here during Loaded.
            hyperlink1.NavigateUri = new Uri(TryFindResource("T_Signup_MemberCenter") as string);
            hyperlink1.Style = TryFindResource("Style_Hyperlink_CreateAccount_Terms_Policy") as Style;
            hyperlink1.RequestNavigate += Hyperlink_RequestNavigate;

            // The store terms link gets a page chosen by the two-letter country code of the store
            // status. For a code not in this chain NavigateUri stays unset, but the link is only
            // shown when the store flag is true.
            Hyperlink hyper_Online = new Hyperlink(run4);
            if (DataCenter.eShop != null)
            {
                if (DataCenter.eShop.data.eshop)
                {
                    if (DataCenter.eShop.data.country == "US")
                    {
                        hyper_Online.NavigateUri = new Uri(@"https://us-store.vendor.example/Terms-Conditions");
                    }
                    else if (DataCenter.eShop.data.country == "TW")
                    {
                        hyper_Online.NavigateUri = new Uri(@"https://tw-store.vendor.example/policies/terms-of-service");
                    }
                    else if (DataCenter.eShop.data.country == "DE")
                    {
                        hyper_Online.NavigateUri = new Uri(@"https://de-store.vendor.example/policies/terms-of-service");
                    }
                    else if (DataCenter.eShop.data.country == "PL")
                    {
                        hyper_Online.NavigateUri = new Uri(@"https://pl-store.vendor.example/policies/terms-of-service");
                    }
                    else if (DataCenter.eShop.data.country == "FR")
                    {
                        hyper_Online.NavigateUri = new Uri(@"https://fr-store.vendor.example/policies/terms-of-service");
                    }
                    else if (DataCenter.eShop.data.country == "JP")
                    {
                        hyper_Online.NavigateUri = new Uri(@"https://jpstore.vendor.example/html/page10.html");
                    }
                    else if (DataCenter.eShop.data.country == "CN")
                    {
                        hyper_Online.NavigateUri = new Uri(@"https://www.vendor-cn.example/page/website-terms-of-use");
                    }
                    else if (DataCenter.eShop.data.country == "SG")
                    {
                        hyper_Online.NavigateUri = new Uri(@"https://sg-store.vendor.example/policies/terms-of-service");
                    }
                    else if (DataCenter.eShop.data.country == "TH")
                    {
                        hyper_Online.NavigateUri = new Uri(@"https://th-store.vendor.example/policies/terms-of-service");
                    }
                    else if (DataCenter.eShop.data.country == "MY")
                    {
                        hyper_Online.NavigateUri = new Uri(@"https://my-store.vendor.example/policies/terms-of-service");
                    }
                    else if (DataCenter.eShop.data.country == "IT")
                    {
                        hyper_Online.NavigateUri = new Uri(@"https://itstore.vendor.example/termini-e-condizioni");
                    }
                }
            }
            // Both links use the same style and the same handler, which opens the URI outside the
            // application.
            hyper_Online.Style = TryFindResource("Style_Hyperlink_CreateAccount_Terms_Policy") as Style;
            hyper_Online.RequestNavigate += Hyperlink_RequestNavigate;

            // Builds the line from scratch on every load. It holds the member-center link and a
            // space, and, only when the store flag is set, the connecting text, another space and
            // the store link. Clearing first stops repeated loads from adding duplicate links.
            text_Hyperlink_policy_terms.Inlines.Clear();
            text_Hyperlink_policy_terms.Inlines.Add(hyperlink1);
            text_Hyperlink_policy_terms.Inlines.Add(run5);
            if (DataCenter.eShop != null)
            {
                if (DataCenter.eShop.data.eshop)
                {
                    text_Hyperlink_policy_terms.Inlines.Add(run3_2);
                    text_Hyperlink_policy_terms.Inlines.Add(run6);
                    text_Hyperlink_policy_terms.Inlines.Add(hyper_Online);
                }
            }

            // Wait cursor while the country list may need a server call; it is set back to the
            // arrow at the end of this method.
            Mouse.OverrideCursor = Cursors.Wait;

            HyperLink_Policy.Visibility = Visibility.Visible;

            // Resets every field to its placeholder before the country list is filled. clear()
            // also clears the country selection, which Selection_Changed ignores because its item
            // is null.
            clear();

            // The fetched country list is loaded on demand through the container, and only while
            // it is still null.
            if (Class_Login.list_country == null)
            {
                Class_Login._Container.Get_Country1();
            }

            // Fills the combo only on the first load; once it has items the whole block is skipped
            // and only entry (9) is logged.
            if (country_box.Items.Count == 0)
            {
                C_Log.Print("Create Account(1)");
                // vec_Country is the shared cache of country names. An empty cache means no
                // earlier load has filled it, so names come from list_country or from a fresh
                // fetch.
                if (Class_Login.vec_Country.Count == 0)
                {
                    C_Log.Print("Create Account(2)");
                    // An exception anywhere in this block, for example a null list_country or
                    // data, goes to the catch, which falls back to the built-in country list.
                    try
                    {
                        if (Class_Login.list_country.data.countries.Count == 0)
                        {
                            C_Log.Print("Create Account(3)");
                            // With no countries in the fetched list, the token-country call is
                            // made and vec_Country is read again afterwards. If that still adds
                            // nothing, the built-in list below fills the combo.
                            DataCenter._api.getUserToken_Country();
                            
                            foreach (string s in Class_Login.vec_Country)
                            {
                                country_box.Items.Add(s);
                            }
                            C_Log.Print("Create Account(4):" + Class_Login.vec_Country.Count + ":" + country_box.Items.Count);
                            if (country_box.Items.Count == 0)
                            {
                                C_Log.Print("Create Account(10)");
                                foreach (string s in UC_Dynamic.Country._Country)
                                {
                                    country_box.Items.Add(s);
                                }
                            }
                        }
                        else
                        {
                            C_Log.Print("Create Account(5)");
                            // Each name is trimmed and added to both the cache and the combo, so a
                            // later instance of this control takes the cache branch (7) and needs
                            // no fetch.
                            for (int i = 0; i < Class_Login.list_country.data.countries.Count(); i++)
                            {
                                string sTmpData = Class_Login.list_country.data.countries[i].name.Trim();
                                Class_Login.vec_Country.Add(sTmpData);
                                country_box.Items.Add(sTmpData);
                            }
                            C_Log.Print("Create Account(6):" + Class_Login.vec_Country.Count + ":" + country_box.Items.Count);
                            if (country_box.Items.Count == 0)
                            {
                                C_Log.Print("Create Account(11)");
                                foreach (string s in UC_Dynamic.Country._Country)
                                {
                                    country_box.Items.Add(s);
                                }
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("Create Account(13):" + ex.Message);
                        if (country_box.Items.Count == 0)
                        {
                            foreach (string s in UC_Dynamic.Country._Country)
                            {
                                country_box.Items.Add(s);
                            }
                        }
                    }
                }
                else
                {
                    C_Log.Print("Create Account(7)");
                    // Cache already filled by an earlier load: it is copied as is, and the
                    // built-in list is used only if the cache turns out to hold no names.
                    foreach (string s in Class_Login.vec_Country)
                    {
                        country_box.Items.Add(s);
                    }
                    C_Log.Print("Create Account(8):" + Class_Login.vec_Country.ToString() + ":" + country_box.Items.Count);
                    if (country_box.Items.Count == 0)
                    {
                        C_Log.Print("Create Account(12)");
                        foreach (string s in UC_Dynamic.Country._Country)
                        {
                            country_box.Items.Add(s);
                        }
                    }
                }
            }
            else
            {
                C_Log.Print("Create Account(9)");
            }

            Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// Opens the clicked link through Process.Start with the link's text. Any failure to launch
        /// is swallowed, so a bad link does nothing instead of crashing the form.
        /// </summary>
        private async void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Uri uri = new Uri(e.Uri.ToString());
            try
            {
                System.Diagnostics.Process.Start(e.Uri.ToString());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Validates the form in a fixed order: network, email, password group, first name, last
        /// name, birth date, country, then whether the email is already taken. bShowWarning stays
        /// false until a check fails, so only the first problem is shown. After the checks it
        /// routes to the address step or the account step.
        /// </summary>
        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            // Clears the shared account record first, so values from an earlier attempt cannot
            // carry into this one.
            Class_Login.ClearAccount();

            C_Log.Print("Create Account submit click");
            bool bShowWarning = false;

            // Without a connection nothing else is checked, because the email check further down
            // needs the server.
            if (!Class_Login.Check_Internet_Conn())
            {
                C_Log.Print("NoNetwork");

                Show_Warning((string)TryFindResource("T_String_No_Network"));
                bShowWarning = true;

                return;
            }

            if (!bShowWarning)
            {
                Class_Login._st_Account.csEmail = email_textbox.Text;
                // A box still showing its placeholder counts as empty, exactly like an empty
                // string.
                if (Class_Login._st_Account.csEmail == ""
                    || Class_Login._st_Account.csEmail == (string)FindResource("T_Enter_email"))
                {
                    Class_Login._st_Account.csEmail = "";
                    C_Log.Print("E-mail empty");
                    Show_Warning((string)FindResource("T_Content_empty"));
                    bShowWarning = true;
                }
            }

            if (!bShowWarning)
            {
                // Stores the raw password and its MD5 hash from the hidden buffer, not from the
                // box, which only holds asterisks.
                Class_Login._st_Account.csPassword = StrPassword;
                Class_Login._st_Account.csMD5Password = Class_MD5.getMd5Hash(StrPassword);
                // Spaces do not count toward the minimum length. For example "ab c de f" has 9
                // characters, but without spaces it is "abcdef", length 6, so it passes; "ab c d
                // e" becomes "abcde", length 5, and fails.
                string sTmp_StrPassword = StrPassword.Replace(" ", "");
                Class_Login._st_Account.csConfirmPassword = StrPasswordRepeat;
                // The password checks run in this order: password blank, confirmation blank, fewer
                // than 6 non-space characters, then mismatch. Whitespace-only input counts as
                // blank. The mismatch test compares the raw strings, spaces included.
                if (string.IsNullOrWhiteSpace(Class_Login._st_Account.csPassword)
                    || Class_Login._st_Account.csPassword == (string)FindResource("T_Enter_password"))
                {
                    Class_Login._st_Account.csPassword = "";
                    C_Log.Print("Password empty");
                    Show_Warning((string)FindResource("T_Content_empty"));
                    bShowWarning = true;
                }
                else if (string.IsNullOrWhiteSpace(Class_Login._st_Account.csConfirmPassword)
                   || Class_Login._st_Account.csConfirmPassword == (string)FindResource("T_Confirm_password"))
                {
                    Class_Login._st_Account.csConfirmPassword = "";
                    C_Log.Print("Confirm Password empty");
                    Show_Warning((string)FindResource("T_Confirm_password_error"));
                    bShowWarning = true;
                }
                else if (sTmp_StrPassword.Length < 6
                    || Class_Login._st_Account.csPassword == (string)FindResource("T_Enter_password"))
                {
                    Class_Login._st_Account.csPassword = "";
                    C_Log.Print("Password less than 6");
                    Show_Warning((string)FindResource("T_password_at_least"));
                    bShowWarning = true;
                }
                else if (Class_Login._st_Account.csPassword != Class_Login._st_Account.csConfirmPassword)
                {
                    C_Log.Print("Password is different");
                    Show_Warning((string)FindResource("T_Confirm_password_error"));
                    bShowWarning = true;
                }
            }

            if (!bShowWarning)
            {
                Class_Login._st_Account.csFirstName = firstname_textbox.Text;
                if (Class_Login._st_Account.csFirstName == ""
                    || Class_Login._st_Account.csFirstName == (string)FindResource("T_Enter_firstname"))
                {
                    Class_Login._st_Account.csFirstName = "";
                    C_Log.Print("FirstName empty");
                    Show_Warning((string)FindResource("T_Enter_firstname"));
                    bShowWarning = true;
                }
            }

            if (!bShowWarning)
            {
                Class_Login._st_Account.csLastName = lastname_textbox.Text;
                if (Class_Login._st_Account.csLastName == ""
                    || Class_Login._st_Account.csLastName == (string)FindResource("T_Enter_lastname"))
                {
                    Class_Login._st_Account.csLastName = "";
                    C_Log.Print("LastName empty");
                    Show_Warning((string)FindResource("T_Enter_lastname"));
                    bShowWarning = true;
                }
            }

            if (!bShowWarning)
            {
                // All three parts of the birth date must be picked. The empty-string selection
                // cleared by clear() is null here, so an untouched form always stops at this step.
                if (day_box.SelectedItem == null || month_box.SelectedItem == null || year_box.SelectedItem == null)
                {
                    C_Log.Print("Birthday is not selected");
                    Show_Warning((string)FindResource("T_Enter_BirthDate"));
                    bShowWarning = true;
                }
            }

            if (!bShowWarning)
            {
                if (country_box.SelectedItem == null)
                {
                    C_Log.Print("Country is not selected");
                    Show_Warning((string)FindResource("T_Enter_country"));
                    bShowWarning = true;
                }
                else
                {
                    // The combo text becomes the account country; the routing below compares these
                    // exact names.
                    Class_Login._st_Account.csCountry = country_box.SelectedItem.ToString();
                }
            }

            if (!bShowWarning)
            {
                // Asks the server whether the email is already registered; true means taken, and
                // the form stops with a warning.
                bool b = DataCenter._api.getUserToken_CheckEmail(Class_Login._st_Account.csEmail);
                if (b)
                {
                    C_Log.Print("Email exist");
                    Show_Warning((string)FindResource("T_Email_exist"));
                    bShowWarning = true;
                }
            }

            // Routing step. It runs only when a country is selected and no check has failed.
            // United States and Canada go to the address step; any other country first blanks the
            // address fields and, for the exact names Russia or Taiwan, needs a phone number, then
            // goes to the account step.
            var tmp_country = country_box.SelectedItem;
            if (tmp_country != null)
            {
                if (!bShowWarning)
                {
                    var tmp_selecct = tmp_country.ToString();
                    if (tmp_selecct.Equals("United States") || tmp_selecct.Equals("Canada"))
                    {
                        HyperLink_Policy.Visibility = Visibility.Collapsed;

                        // The address control is created once and kept in Class_Login, so input
                        // entered there survives going back and forth.
                        if (Class_Login._AddressDetail == null)
                        {
                            Class_Login._AddressDetail = new UC_AddressDetail(g_source, g_source_id, EnterLogin);
                        }

                        // A WPF element can have only one visual parent. The reused control is
                        // removed from whatever Panel holds it before being added again; adding it
                        // while it still has a parent would throw.
                        var zPanel = VisualTreeHelper.GetParent(Class_Login._AddressDetail) as Panel;
                        if (zPanel != null)
                        {
                            zPanel.Children.Remove(Class_Login._AddressDetail);
                        }

                        // The host matches how the form was opened: the register/login popup, the
                        // container's create canvas when cmd_JoinNow is set, or the welcome
                        // screen.
                        if (EnterLogin)
                        {
                            DataCenter._RegisterLogin.Canvas_Main.Children.Add(Class_Login._AddressDetail);
                        }
                        else
                        {
                            if (Class_Login.cmd_JoinNow)
                            {
                                Class_Login._Container.Canvas_Main_Create.Children.Add(Class_Login._AddressDetail);
                            }
                            else
                            {
                                DataCenter._Welcome.Canvas_Main.Children.Add(Class_Login._AddressDetail);
                            }
                        }
                    }
                    else
                    {
                        // These countries skip the address step, so address fields left from an
                        // earlier United States or Canada attempt are blanked before moving on.
                        Class_Login._st_Account.csState = "";
                        Class_Login._st_Account.csStateCode = "";
                        Class_Login._st_Account.csCity = "";
                        Class_Login._st_Account.csZipcode = "";
                        Class_Login._st_Account.csAddress = "";

                        // The phone is required only for an exact match here, while
                        // Selection_Changed shows the phone field for any country name containing
                        // "Taiwan".
                        if (tmp_selecct.Equals("Russia") || tmp_selecct.Equals("Taiwan"))
                        {
                            if (!bShowWarning)
                            {
                                Class_Login._st_Account.csTelephone = phone_textbox.Text;
                                string sPhone = (string)TryFindResource("T_Enter_telephone");
                                if (Class_Login._st_Account.csTelephone == "" || Class_Login._st_Account.csTelephone == sPhone)
                                {
                                    Class_Login._st_Account.csTelephone = "";
                                    C_Log.Print("Phone empty");
                                    Show_Warning((string)FindResource("T_Enter_telephone"));
                                    bShowWarning = true;
                                }
                            }
                        }

                        if (!bShowWarning)
                        {
                            HyperLink_Policy.Visibility = Visibility.Collapsed;

                            // The account control is created once and reused; as with the address
                            // control, it is detached from its old Panel before being added to the
                            // host.
                            if (Class_Login._EdmAccount == null)
                            {
                                Class_Login._EdmAccount = new UC_EdmAccount(false, g_source, g_source_id, EnterLogin);
                            }

                            var zPanel = VisualTreeHelper.GetParent(Class_Login._EdmAccount) as Panel;
                            if (zPanel != null)
                            {
                                zPanel.Children.Remove(Class_Login._EdmAccount);
                            }

                            if (EnterLogin)
                            {
                                DataCenter._RegisterLogin.Canvas_Main.Children.Add(Class_Login._EdmAccount);
                                return;
                            }
                            else
                            {
                                if (Class_Login.cmd_JoinNow)
                                {
                                    Class_Login._Container.Canvas_Main_Create.Children.Add(Class_Login._EdmAccount);
                                    return;
                                }
                                else
                                {
                                    DataCenter._Welcome.Canvas_Main.Children.Add(Class_Login._EdmAccount);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            // Reached whenever no return above ran. That covers every failed check, and also the
            // United States and Canada branch, which has no return after adding the address
            // control.
            C_Log.Print("Create Account Failed!");
        }

        /// <summary>
        /// Only hides the register/login popup grid. It does not reset the fields, unlike
        /// Prev_Click.
        /// </summary>
        private void CreateAccount_Close_Click(object sender, RoutedEventArgs e)
        {
            ixleRex.C_Log.Print("CreateAccount Close click");
            DataCenter._RegisterLogin.grid_pop_window.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the phone field for Russia and for any name containing "Taiwan". Any other country
        /// hides it and blanks the stored phone, so a number typed for an earlier choice is not
        /// submitted. A null selection, such as the one clear() sets, is ignored.
        /// </summary>
        private void Selection_Changed(object sender, SelectionChangedEventArgs e)
        {
            var z = (sender as ComboBox).SelectedItem;

            if (z == null)
            {
                return;
            }

            Class_Login._st_Account.csCountry = (sender as ComboBox).SelectedItem.ToString();
            if (Class_Login._st_Account.csCountry.Equals("Russia"))
            {
                phone_textblock_panel.Visibility = Visibility.Visible;
                phone_textbox_panel.Visibility = Visibility.Visible;
            }
            else if(Class_Login._st_Account.csCountry.Contains("Taiwan"))
            {
                phone_textblock_panel.Visibility = Visibility.Visible;
                phone_textbox_panel.Visibility = Visibility.Visible;
            }
            else
            {
                phone_textblock_panel.Visibility = Visibility.Collapsed;
                phone_textbox_panel.Visibility = Visibility.Collapsed;
                Class_Login._st_Account.csTelephone = "";
            }
        }

        /// <summary>
        /// The Next button is enabled only while the agreement box is checked. A null IsChecked
        /// counts as unchecked.
        /// </summary>
        private void CheckBox_Changed(object sender, RoutedEventArgs e)
        {
            if (agree_checkbox.IsChecked == true)
            {
                btn_next.IsEnabled = true;
            }
            else
            {
                btn_next.IsEnabled = false;
            }
        }

        /// <summary>
        /// Recolors every field by content. A box showing its placeholder gets the placeholder
        /// brush, and any other text, including the password asterisks, gets the text brush.
        /// </summary>
        public void ColorChange()
        {
            if (email_textbox.Text == (string)FindResource("T_Enter_email"))
            {
                email_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            }
            else
            {
                email_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"];
            }

            if (password_textbox.Text == (string)FindResource("T_Enter_password"))
            {
                password_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            }
            else
            {
                password_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"];
            }

            if (repeat_textbox.Text == (string)FindResource("T_Confirm_password"))
            {
                repeat_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            }
            else
            {
                repeat_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"];
            }

            if (firstname_textbox.Text == (string)FindResource("T_Enter_firstname"))
            {
                firstname_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            }
            else
            {
                firstname_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"];
            }

            if (lastname_textbox.Text == (string)FindResource("T_Enter_lastname"))
            {
                lastname_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            }
            else
            {
                lastname_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"];
            }

            if (phone_textbox.Text == (string)FindResource("T_Enter_telephone"))
            {
                phone_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            }
            else
            {
                phone_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"];
            }
        }

        /// <summary>
        /// The form draws its own caret. Each got-focus handler moves it to the box and shows it,
        /// and each lost-focus handler hides it. Focus removes the placeholder so typing starts in
        /// an empty box; leaving a box empty puts the placeholder back.
        /// </summary>
        private void Email_Got_Focus(object sender, RoutedEventArgs e)
        {
            Class_Login.MoveCustomCaret(sender as TextBox, Caret);
            Caret.Visibility = Visibility.Visible;
            if (email_textbox.Text == (string)FindResource("T_Enter_email"))
            {
                email_textbox.Text = "";
                email_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"];
            }
        }

        private void Email_Lost_Focus(object sender, RoutedEventArgs e)
        {
            Caret.Visibility = Visibility.Collapsed;
            if (email_textbox.Text == "")
            {
                email_textbox.Text = (string)FindResource("T_Enter_email");
                email_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            }
        }

        /// <summary>
        /// Emptying the placeholder raises Password_TextChanged with a removal and an empty box, so
        /// the hidden buffer is reset to "". Focusing an untouched password box therefore always
        /// starts a fresh password.
        /// </summary>
        private void Password_Got_Focus(object sender, RoutedEventArgs e)
        {
            Class_Login.MoveCustomCaret(sender as TextBox, Caret);
            Caret.Visibility = Visibility.Visible;
            if (password_textbox.Text == (string)FindResource("T_Enter_password"))
            {
                password_textbox.Text = "";
                password_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"];
            }
        }

        /// <summary>
        /// The box holds asterisks, so it is empty only when the password is empty. The placeholder
        /// set here is skipped by Password_TextChanged, so the empty buffer stays as it is.
        /// </summary>
        private void Password_Lost_Focus(object sender, RoutedEventArgs e)
        {
            Caret.Visibility = Visibility.Collapsed;
            if (password_textbox.Text == "")
            {
                password_textbox.Text = (string)FindResource("T_Enter_password");
                password_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            }
        }

        /// <summary>
        /// Same placeholder swap as the password box. Emptying it raises Repeat_TextChanged, which
        /// resets StrPasswordRepeat to "".
        /// </summary>
        private void Repeat_Got_Focus(object sender, RoutedEventArgs e)
        {
            Class_Login.MoveCustomCaret(sender as TextBox, Caret);
            Caret.Visibility = Visibility.Visible;
            if (repeat_textbox.Text == (string)FindResource("T_Confirm_password"))
            {
                repeat_textbox.Text = "";
                repeat_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"];
            }
        }

        private void Repeat_Lost_Focus(object sender, RoutedEventArgs e)
        {
            Caret.Visibility = Visibility.Collapsed;
            if (repeat_textbox.Text == "")
            {
                repeat_textbox.Text = (string)FindResource("T_Confirm_password");
                repeat_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            }
        }

        /// <summary>
        /// The name and phone boxes use the same placeholder swap and custom caret as the email
        /// box.
        /// </summary>
        private void FirstName_Got_Focus(object sender, RoutedEventArgs e)
        {
            Class_Login.MoveCustomCaret(sender as TextBox, Caret);
            Caret.Visibility = Visibility.Visible;
            if (firstname_textbox.Text == (string)FindResource("T_Enter_firstname"))
            {
                firstname_textbox.Text = "";
                firstname_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"];
            }
        }

        private void FirstName_Lost_Focus(object sender, RoutedEventArgs e)
        {
            Caret.Visibility = Visibility.Collapsed;
            if (firstname_textbox.Text == "")
            {
                firstname_textbox.Text = (string)FindResource("T_Enter_firstname");
                firstname_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            }
        }

        private void LastName_Got_Focus(object sender, RoutedEventArgs e)
        {
            Class_Login.MoveCustomCaret(sender as TextBox, Caret);
            Caret.Visibility = Visibility.Visible;
            if (lastname_textbox.Text == (string)FindResource("T_Enter_lastname"))
            {
                lastname_textbox.Text = "";
                lastname_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"];
            }
        }

        private void LastName_Lost_Focus(object sender, RoutedEventArgs e)
        {
            Caret.Visibility = Visibility.Collapsed;
            if (lastname_textbox.Text == "")
            {
                lastname_textbox.Text = (string)FindResource("T_Enter_lastname");
                lastname_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            }
        }

        /// <summary>
        /// The phone box follows the same pattern, even while its panel is collapsed for countries
        /// that do not need it.
        /// </summary>
        private void Phone_Got_Focus(object sender, RoutedEventArgs e)
        {
            Class_Login.MoveCustomCaret(sender as TextBox, Caret);
            Caret.Visibility = Visibility.Visible;
            if (phone_textbox.Text == (string)FindResource("T_Enter_telephone"))
            {
                phone_textbox.Text = "";
                phone_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"];
            }
        }

        private void Phone_Lost_Focus(object sender, RoutedEventArgs e)
        {
            Caret.Visibility = Visibility.Collapsed;
            if (phone_textbox.Text == "")
            {
                phone_textbox.Text = (string)FindResource("T_Enter_telephone");
                phone_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            }
        }

        /// <summary>
        /// Opens the terms or policy link from this form's markup outside the application; any
        /// launch failure is ignored.
        /// </summary>
        private void Terms_Policy_Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(e.Uri.ToString());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same launch-and-ignore behavior for the rewards link.
        /// </summary>
        private void Reward_Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(e.Uri.ToString());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keeps the real password in StrPassword and asterisks in the box. It reads the inserted
        /// characters from the box first, because they vanish once the mask is rewritten. Then it
        /// removes any deleted span, inserts the new text at the same offset, rewrites the mask and
        /// moves the caret. Example: StrPassword "abc", box "***"; typing "X" at caret 1 gives box
        /// "*X**" with offset 1, added 1. The slice is "X", StrPassword becomes "a"+"X"+"bc" =
        /// "aXbc", the box shows four asterisks and the caret sits at 2.
        /// </summary>
        private void Password_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!ChangeHidden)
            {
                // Placeholder text is not a password, so setting or restoring the placeholder
                // leaves the buffer alone.
                if (password_textbox.Text != (string)FindResource("T_Enter_password"))
                {
                    password_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"];

                    ChangeHidden = true;
                    // Only the first change in the event is applied. Typing, deleting and a paste
                    // over a selection each arrive as one change with an offset, a removed length
                    // and an added length.
                    TextChangeBuffer = e.Changes.FirstOrDefault();
                    StrPassword_TextBox = password_textbox.Text.Substring(TextChangeBuffer.Offset, TextChangeBuffer.AddedLength);
                    // Removal runs before insertion. Example: StrPassword "aXbc", box "****";
                    // selecting offset 1 to 3 and typing "Y" gives box "*Y*" with offset 1,
                    // removed 2, added 1. The removal leaves "a"+"c" = "ac", then the insertion
                    // below gives "a"+"Y"+"c" = "aYc".
                    if (TextChangeBuffer.RemovedLength > 0)
                    {
                        // An empty box after a removal means everything was deleted, for example
                        // by the placeholder being cleared on focus, so the buffer is reset
                        // outright.
                        if (string.IsNullOrEmpty(password_textbox.Text))
                        {
                            StrPassword = "";
                        }
                        else
                        {
                            StrPassword = StrPassword.Substring(0, TextChangeBuffer.Offset) + StrPassword.Substring((TextChangeBuffer.Offset + TextChangeBuffer.RemovedLength));
                        }
                        // Rewriting the text here raises TextChanged again, which the ChangeHidden
                        // flag turns into a no-op; the caret is put back at the edit point.
                        password_textbox.Text = StrHideSymbol.Substring(0, password_textbox.Text.Length);
                        password_textbox.CaretIndex = TextChangeBuffer.Offset;
                    }
                    // An empty buffer takes the added slice as a whole, for example the first
                    // character typed or a paste into an empty box.
                    if (TextChangeBuffer.AddedLength > 0)
                    {
                        if (string.IsNullOrEmpty(StrPassword))
                        {
                            StrPassword = StrPassword_TextBox;
                        }
                        else
                        {
                            StrPassword = StrPassword.Substring(0, TextChangeBuffer.Offset) + StrPassword_TextBox + StrPassword.Substring(TextChangeBuffer.Offset);
                        }
                        password_textbox.Text = StrHideSymbol.Substring(0, password_textbox.Text.Length);
                        // The caret goes just after the inserted text, where a normal TextBox
                        // would leave it, so the next key lands in the right place.
                        password_textbox.CaretIndex = TextChangeBuffer.Offset + TextChangeBuffer.AddedLength;
                    }
                    ChangeHidden = false;
                }
            }
        }

        /// <summary>
        /// The same masking scheme for the confirmation box, using its own flag, change buffer and
        /// hidden string. Its placeholder is T_Confirm_password rather than the password
        /// placeholder.
        /// </summary>
        private void Repeat_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!ChangeHidden_Repeat)
            {
                if (repeat_textbox.Text != (string)FindResource("T_Confirm_password"))
                {
                    repeat_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"];

                    ChangeHidden_Repeat = true;
                    TextChangeBuffer_Repeat = e.Changes.FirstOrDefault();
                    StrPasswordRepeat_TextBox = repeat_textbox.Text.Substring(TextChangeBuffer_Repeat.Offset, TextChangeBuffer_Repeat.AddedLength);
                    if (TextChangeBuffer_Repeat.RemovedLength > 0)
                    {
                        if (string.IsNullOrEmpty(repeat_textbox.Text))
                        {
                            StrPasswordRepeat = "";
                        }
                        else
                        {
                            StrPasswordRepeat = StrPasswordRepeat.Substring(0, TextChangeBuffer_Repeat.Offset) + StrPasswordRepeat.Substring(TextChangeBuffer_Repeat.Offset + TextChangeBuffer_Repeat.RemovedLength);
                        }
                        repeat_textbox.Text = StrHideSymbol_Repeat.Substring(0, repeat_textbox.Text.Length);
                        repeat_textbox.CaretIndex = TextChangeBuffer_Repeat.Offset;
                    }
                    if (TextChangeBuffer_Repeat.AddedLength > 0)
                    {
                        if (string.IsNullOrEmpty(StrPasswordRepeat))
                        {
                            StrPasswordRepeat = StrPasswordRepeat_TextBox;
                        }
                        else
                        {
                            StrPasswordRepeat = StrPasswordRepeat.Substring(0, TextChangeBuffer_Repeat.Offset) + StrPasswordRepeat_TextBox + StrPasswordRepeat.Substring(TextChangeBuffer_Repeat.Offset);
                        }
                        repeat_textbox.Text = StrHideSymbol_Repeat.Substring(0, repeat_textbox.Text.Length);
                        repeat_textbox.CaretIndex = TextChangeBuffer_Repeat.Offset + TextChangeBuffer_Repeat.AddedLength;
                    }
                    ChangeHidden_Repeat = false;
                }
            }
        }

        /// <summary>
        /// Leaves the form the way it was entered. From the register/login popup it clears that
        /// canvas, resets this form and the address form, replays the login animation if one exists
        /// and shows the login panel. For join-now it sends the main-function command, closes the
        /// container's create popup only when IsContainPage is set, and drops the join-now flag
        /// without resetting the fields. Otherwise it clears the welcome canvas and resets both
        /// forms.
        /// </summary>
        private void Prev_Click(object sender, RoutedEventArgs e)
        {
            if (EnterLogin)
            {
                DataCenter._RegisterLogin.Canvas_Main.Children.Clear();
                clear();
                if (Class_Login._AddressDetail != null)
                {
                    Class_Login._AddressDetail.clear();
                }

                if (DataCenter._RegisterLogin._StoryBoard_Login != null)
                {
                    DataCenter._RegisterLogin._StoryBoard_Login.Begin();
                }
                DataCenter._RegisterLogin.grid_pop_window.Visibility = Visibility.Collapsed;
                DataCenter._RegisterLogin.Pop_Login.Visibility = Visibility.Visible;
            }
            else
            {
                if (Class_Login.cmd_JoinNow)
                {
                    Class_Login.Send_CMD_GotoMainFunction();
                    if (Class_Login.IsContainPage)
                    {
                        Class_Login._Container.grid_pop_window_Create.Visibility = Visibility.Collapsed;
                        Class_Login._Container.Canvas_Main_Create.Children.Clear();
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }
                    Class_Login.cmd_JoinNow = false;
                }
                else
                {
                    DataCenter._Welcome.Canvas_Main.Children.Clear();
                    clear();
                    if (Class_Login._AddressDetail != null)
                    {
                        Class_Login._AddressDetail.clear();
                    }
                    DataCenter._Welcome.grid_pop_window.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Handles OK on the success notice. Registrations are split into registered and
        /// unregistered devices. When all are registered, the register window closes. Otherwise a
        /// product-registration control is built for the first unregistered one. A fresh
        /// UC_MyDevice then replaces the container content, and the registration control goes onto
        /// its canvas only in the second case.
        /// </summary>
        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            ShowCreateSuccess.Visibility = Visibility.Collapsed;
            var registeredDevices = DataCenter._st_Registration.FindAll(s => s.bIsRegistered);
            DataCenter._notRegister = DataCenter._st_Registration.FindAll(s => !s.bIsRegistered);
            // The two FindAll lists split the same collection, so unequal counts mean _notRegister
            // has at least one entry, which makes index 0 below valid. Example: 3 devices with 2
            // registered gives 2 != 3, so the one unregistered device is used.
            if (registeredDevices.Count == DataCenter._st_Registration.Count)
            {
                DataCenter._W_RegisterPopContent.Close_Window();
            }
            else
            {
                DataCenter._Product_Registration = new UC_Product_Registration(DataCenter._notRegister[0], false);
            }
            Class_Login.Popup_flag = false;
            DataCenter._RegisterLogin.Canvas_Main.Children.Clear();
            DataCenter._RegisterLogin.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._RegisterLogin.Pop_Login.Visibility = Visibility.Visible;

            clear();
            // The registration control was built before this new UC_MyDevice, and is added only
            // after its canvas is cleared, so it is not wiped by the clear.
            DataCenter._MyDevice = new UC_MyDevice(false);
            DataCenter._MyDevice.Devicer_UI();
            Class_Login._Container.ReplaceUC(DataCenter._MyDevice);

            DataCenter._MyDevice.SetLoadingTransform(Visibility.Collapsed);
            if (registeredDevices.Count != DataCenter._st_Registration.Count)
            {
                DataCenter._MyDevice.Canvas_Main.Children.Clear();
                DataCenter._MyDevice.Canvas_Main.Children.Add(DataCenter._Product_Registration);
                DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Keeps the custom caret in line with the real text position whenever the selection in a
        /// text box moves.
        /// </summary>
        private void CreateAccount_SelectionChanged(object sender, RoutedEventArgs e)
        {
            Class_Login.MoveCustomCaret(sender as TextBox, Caret);
        }

        private void WarningClose_Click(object sender, RoutedEventArgs e)
        {
            CreateAccount_ShowWarning.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// One shared warning panel; each call replaces the text, so only the latest warning is
        /// visible until WarningClose_Click hides it.
        /// </summary>
        public void Show_Warning(string text)
        {
            CreateAccount_warning_text.Text = text;
            CreateAccount_ShowWarning.Visibility = Visibility.Visible;
        }

        void Day_Selection_Changed(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the day list to fit the chosen month and year and keeps the earlier day where
        /// it still exists. The earlier index is read before Items.Clear, which drops the
        /// selection. Nothing happens until both year and month are picked. In the current year and
        /// month the list stops at today's UTC day.
        /// </summary>
        void Month_Selection_Changed(object sender, SelectionChangedEventArgs e)
        {
            int tmp_day = day_box.SelectedIndex;
            if (year_box.SelectedIndex == -1)
            {
                return;
            }
            else if (month_box.SelectedIndex == -1)
            {
                return;
            }

            //判斷出生和本年度
            if (DateTime.UtcNow.Year == (int)(year_box.SelectedItem))
            {
                if (DateTime.UtcNow.Month == (int)(month_box.SelectedItem))
                {
                    int tmp_days = DateTime.UtcNow.Day;
                    day_box.Items.Clear();
                    for (int i = 0; i < tmp_days; i++)
                    {
                        day_box.Items.Add(i + 1);
                    }

                    // Clamp: a day past the new last day moves to the last day. An unpicked day,
                    // index -1, stays unpicked because -1 + 1 never exceeds the count.
                    if (tmp_day + 1 > tmp_days)
                    {
                        day_box.SelectedIndex = day_box.Items.Count - 1;
                    }
                    else
                    {
                        day_box.SelectedIndex = tmp_day;
                    }
                    return;
                }
            }

            // Switches on the index, not the value. Index 1 is February, and indices 0, 2, 4, 6,
            // 7, 9 and 11 are the 31-day months. The default covers indices 3, 5, 8 and 10, the
            // 30-day months.
            switch (month_box.SelectedIndex)
            {
                case 1:
                    int days = 28;
                    // Gregorian leap rule: divisible by 4 but not by 100 gives 29, divisible by
                    // 100 but not by 400 gives 28, divisible by 400 gives 29, and anything not
                    // divisible by 4 gives 28.
                    if ((int)(year_box.SelectedItem) % 4 != 0)
                    {
                        days = 28;
                    }
                    else if (((int)(year_box.SelectedItem) % 4 == 0) && ((int)(year_box.SelectedItem) % 100 != 0))
                    {
                        days = 29;
                    }
                    else if (((int)(year_box.SelectedItem) % 100 == 0) && ((int)(year_box.SelectedItem) % 400 != 0))
                    {
                        days = 28;
                    }
                    else if ((int)(year_box.SelectedItem) % 400 == 0)
                    {
                        days = 29;
                    }

                    day_box.Items.Clear();
                    for (int i = 0; i < days; i++)
                    {
                        day_box.Items.Add(i + 1);
                    }

                    // Example: 31 was picked (index 30) and February of a non-leap year is chosen.
                    // 30 + 1 > 28, so index 27, the 28th, is selected.
                    if (tmp_day + 1 > days)
                    {
                        day_box.SelectedIndex = day_box.Items.Count - 1;
                    }
                    else
                    {
                        day_box.SelectedIndex = tmp_day;
                    }
                    break;

                case 0:
                case 2:
                case 4:
                case 6:
                case 7:
                case 9:
                case 11:
                    day_box.Items.Clear();
                    for (int i = 0; i < 31; i++)
                    {
                        day_box.Items.Add(i + 1);
                    }

                    // Every earlier index is at most 30, so it is always valid in a 31-day list
                    // and is reused directly.
                    day_box.SelectedIndex = tmp_day;
                    break;

                default:
                    day_box.Items.Clear();
                    for (int i = 0; i < 30; i++)
                    {
                        day_box.Items.Add(i + 1);
                    }
                    // Only the 31st (index 30) is out of range for a 30-day month; it moves to the
                    // 30th, and every other index is kept.
                    if (tmp_day + 1 == 31)
                    {
                        day_box.SelectedIndex = day_box.Items.Count - 1;
                    }
                    else
                    {
                        day_box.SelectedIndex = tmp_day;
                    }
                    break;
            }
        }

        /// <summary>
        /// True once the current year has been picked and the month list cut short. The next change
        /// to another year uses it to bring back all 12 months.
        /// </summary>
        bool bYearNow = false;
        /// <summary>
        /// Adjusts the month and day lists after a year change. The current year limits months to
        /// today's month and days to today's day. Leaving the current year restores 12 months and
        /// rebuilds the days for the kept month. Any other year change only rebuilds February, the
        /// one month whose length depends on the year.
        /// </summary>
        void Year_Selection_Changed(object sender, SelectionChangedEventArgs e)
        {
            if (year_box.SelectedIndex == -1)
            {
                return;
            }

            int tmp_now_year = DateTime.UtcNow.Year;
            // Example: today is month 5, day 10 in UTC, and month 8, day 20 were picked. They
            // clamp to month 5 and day 10, the lists become months 1 to 5 and days 1 to 10, and
            // index = value - 1 selects them. Unpicked parts stay unpicked, because -1 + 1 - 1 =
            // -1.
            if ((int)(year_box.SelectedItem) == tmp_now_year)
            {
                //保持之前出生月份
                int tmp_now_month = DateTime.UtcNow.Month;
                int tmp_month_box = month_box.SelectedIndex + 1;
                if (tmp_month_box > tmp_now_month)
                {
                    tmp_month_box = tmp_now_month;
                }

                int tmp_everyday = DateTime.UtcNow.Day;
                int tmp_day_box = day_box.SelectedIndex + 1;
                if (tmp_day_box > tmp_everyday)
                {
                    tmp_day_box = tmp_everyday;
                }

                day_box.Items.Clear();
                for (int i = 0; i < tmp_everyday; i++)
                {
                    day_box.Items.Add(i + 1);
                }

                month_box.Items.Clear();
                for (int i = 0; i < tmp_now_month; i++)
                {
                    month_box.Items.Add(i + 1);
                }

                day_box.SelectedIndex = tmp_day_box - 1;
                month_box.SelectedIndex = tmp_month_box - 1;

                bYearNow = true;
            }
            else
            {
                // Coming back from the current year: the month index is kept, and the days are
                // recomputed from it, since the day list was cut to today's day.
                if (bYearNow)
                {
                    //年不同但是月份一樣
                    int index_month = month_box.SelectedIndex;
                    int index_day = day_box.SelectedIndex;
                    int year = (int)year_box.SelectedItem;
                    ///////////////月份
                    month_box.Items.Clear();
                    for (int i = 0; i < 12; i++)
                    {
                        month_box.Items.Add(i + 1);
                    }
                    month_box.SelectedIndex = index_month;
                    // February uses the same four-step leap rule as Month_Selection_Changed, then
                    // clamps a day past the month's end to the last day.
                    if (index_month == 1)
                    {
                        ///////////////天數
                        int days = 28;
                        if (year % 4 != 0)
                        {
                            days = 28;
                        }
                        else if ((year % 4 == 0) && (year % 100 != 0))
                        {
                            days = 29;
                        }
                        else if ((year % 100 == 0) && (year % 400 != 0))
                        {
                            days = 28;
                        }
                        else if (year % 400 == 0)
                        {
                            days = 29;
                        }

                        day_box.Items.Clear();
                        for (int i = 0; i < days; i++)
                        {
                            day_box.Items.Add(i + 1);
                        }

                        if (index_day + 1 > days)
                        {
                            day_box.SelectedIndex = day_box.Items.Count - 1;
                        }
                        else
                        {
                            day_box.SelectedIndex = index_day;
                        }
                    }
                    else if (index_month == 0 || index_month == 2 || index_month == 4 || index_month == 6 ||
                             index_month == 7 || index_month == 9 || index_month == 11)
                    {
                        ///////////////天數
                        day_box.Items.Clear();
                        for (int i = 0; i < 31; i++)
                        {
                            day_box.Items.Add(i + 1);
                        }

                        day_box.SelectedIndex = index_day;
                    }
                    else
                    {
                        ///////////////天數
                        day_box.Items.Clear();
                        for (int i = 0; i < 30; i++)
                        {
                            day_box.Items.Add(i + 1);
                        }
                        if (index_day + 1 == 31)
                        {
                            day_box.SelectedIndex = day_box.Items.Count - 1;
                        }
                        else
                        {
                            day_box.SelectedIndex = index_day;
                        }
                    }
                }
                else
                {
                    // Year changed between two past years: only February's length can differ. days
                    // is 29 for leap years, using the same rule in short form, and the list is
                    // rebuilt only when February is selected.
                    int year = (int)(year_box.SelectedItem);
                    int days = 28;
                    int index_month = month_box.SelectedIndex;
                    int index_day = day_box.SelectedIndex;

                    if (year % 4 == 0 && year % 100 != 0)
                    {
                        days = 29;
                    }
                    else if (year % 400 == 0)
                    {
                        days = 29;
                    }

                    if (index_month == 1)
                    {
                        ///////////////天數
                        day_box.Items.Clear();
                        for (int i = 0; i < days; i++)
                        {
                            day_box.Items.Add(i + 1);
                        }

                        if (index_day + 1 > days)
                        {
                            day_box.SelectedIndex = day_box.Items.Count - 1;
                        }
                        else
                        {
                            day_box.SelectedIndex = index_day;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts the form back to its placeholder state. The email is reset only for the "default"
        /// source, because other sources keep the locked email set in the constructor. Placeholder
        /// text does not change the hidden password buffers; they reset when the box is next
        /// focused and emptied. Unchecking the agreement box means Next stays off until it is
        /// checked again.
        /// </summary>
        public void clear()
        {
            if (Class_Login.Source_Platform == "default")
            {
                email_textbox.Text = (string)FindResource("T_Enter_email");
            }
            password_textbox.Text = (string)FindResource("T_Enter_password");
            repeat_textbox.Text = (string)FindResource("T_Confirm_password");
            firstname_textbox.Text = (string)FindResource("T_Enter_firstname");
            lastname_textbox.Text = (string)FindResource("T_Enter_lastname");
            phone_textbox.Text = (string)FindResource("T_Enter_telephone");
            agree_checkbox.IsChecked = false;
            email_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            password_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            repeat_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            firstname_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            lastname_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            phone_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            // Nulling the country selection makes Selection_Changed return early, so the phone
            // panels and stored phone are reset here directly.
            country_box.SelectedItem = null;
            day_box.SelectedItem = null;
            month_box.SelectedItem = null;
            year_box.SelectedItem = null;
            phone_textblock_panel.Visibility = Visibility.Collapsed;
            phone_textbox_panel.Visibility = Visibility.Collapsed;
            Class_Login._st_Account.csTelephone = "";
        }
    }
}
