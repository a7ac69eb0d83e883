/*
 * Drives the final account-creation step: the constructor stores the caller's context and shows
 * the eShop section by country, and Loaded builds the privacy and unsubscribe sentences from
 * resource strings and hyperlinks. Submit_Click copies the checkbox choices into the shared
 * Class_Login._st_Account, signs up, and then either shows a success panel with terms and policy
 * links or jumps straight to a new UC_MyDevice page. btn_OK_Click closes that success panel, tears
 * down whichever popup hosted the page and installs a fresh device page. State is shared through
 * static members of DataCenter and Class_Login. Each link handler opens its URL with Process.Start
 * and silently drops any failure.
 */
using ixleRex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Net.Http;
using System.Web.Script.Serialization;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_EdmAccount.xaml
    /// </summary>
    public partial class UC_EdmAccount : UserControl
    {
        /// <summary>
        /// Sign-up source; "default" marks a plain e-mail account and controls whether the verify
        /// text is shown after success.
        /// </summary>
        private string g_source = "";
        private string g_sourceId = "";
        /// <summary>
        /// Passed unchanged to the sign-up call.
        /// </summary>
        private bool IsUSA = false;
        /// <summary>
        /// Chooses the parent canvas in Prev_Click when cmd_JoinNow is false.
        /// </summary>
        private bool EnterLogin = false;

        public UC_EdmAccount(bool USA, string source, string source_id, bool bEnterLogin)
        {
            InitializeComponent();
            IsUSA = USA;
            g_source = source;
            g_sourceId = source_id;
            EnterLogin = bEnterLogin;



            // Only the codes DE, FR and PL show the eShop stack, and ToUpper makes the test
            // case-insensitive, so "de" shows it while "US" collapses it.
            if (DataCenter.eShop.data.country.ToUpper() == "DE" || DataCenter.eShop.data.country.ToUpper() == "FR" || DataCenter.eShop.data.country.ToUpper() == "PL")
            {
                Stack_with_eShop.Visibility = Visibility.Visible;
            }
            else
            {
                Stack_with_eShop.Visibility = Visibility.Collapsed;
            }

        }

        /// <summary>
        /// Success with product information shows the success panel and returns, success without it
        /// opens the device page directly, a failed step after sign-up logs out, and a failed
        /// sign-up shows a warning.
        /// </summary>
        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            //Create new account , write Register information , write Product information
            C_Log.Print("Create account in page CreateAccount");

            // IsChecked is a bool?, so comparing to true maps both unchecked and indeterminate to
            // false.
            if (edm_checkbox.IsChecked == true)
            {
                Class_Login._st_Account.bEdm = true;
            }
            else
            {
                Class_Login._st_Account.bEdm = false;
            }

            if (Reward_checkbox.IsChecked == true)
            {
                Class_Login._st_Account.csReward = true;
            }
            else
            {
                Class_Login._st_Account.csReward = false;
            }

            // The reward choice stored just above is passed in, so the checkbox copies must run
            // before this call.
            if ((bool)DataCenter._api.getUserToken_SignUp(IsUSA, g_source, g_sourceId, Class_Login._st_Account.csReward) == true)
            {
                // Trimming happens only after a successful sign-up, so the stored e-mail keeps any
                // stray spaces when the sign-up fails.
                Class_Login._st_Account.csEmail = Class_Login._st_Account.csEmail.Trim();
                Class_Login._st_Account.csLoginPlatform = "default"; //create account

                C_Log.Print("Create account success");
                Class_User.UpdateLoginStatus(g_source);

                // The flow continues only when this returns true; otherwise the session is logged
                // out.
                if (DB.Create_DB_My_Device())
                {
                    if ((bool)Class_Product.GetProductInformation())
                    {
                        bool MoreRegister = false;
                        // Keeps the unregistered entries in the shared _notRegister list;
                        // MoreRegister is true only when at least one entry remains.
                        DataCenter._notRegister = DataCenter._st_Registration.FindAll(s => s.bIsRegistered == false);
                        if (DataCenter._notRegister != null && DataCenter._notRegister.Count != 0)
                        {
                            MoreRegister = true;
                        }

                        Class_Login.Create_Login_Status_File(MoreRegister);

                        // Each resource must resolve to an absolute URI string, because new Uri
                        // throws on null or relative input.
                        Hyperlink TermsHyperlink = new Hyperlink(new Run(this.TryFindResource("T_String_ReadTerms_Terms") as string))
                        { NavigateUri = new Uri(this.TryFindResource("T_MD_terms_of_use_URL") as string) };
                        TermsHyperlink.Style = this.TryFindResource("Style_Hyperlink_CreateAccount_Success_Terms_Policy") as System.Windows.Style;
                        TermsHyperlink.RequestNavigate += Terms_Policy_Hyperlink_RequestNavigate;

                        Hyperlink PolicyHyperlink = new Hyperlink(new Run(this.TryFindResource("T_String_ReadTerms_Policy") as string))
                        { NavigateUri = new Uri(this.TryFindResource("T_MD_PrivacyPolicy_URL") as string) };
                        PolicyHyperlink.Style = this.TryFindResource("Style_Hyperlink_CreateAccount_Success_Terms_Policy") as System.Windows.Style;
                        PolicyHyperlink.RequestNavigate += Terms_Policy_Hyperlink_RequestNavigate;

                        // Clearing first stops a second successful submit from appending a second
                        // copy of the sentence.
                        Text_TermsAndPolicy.Inlines.Clear();
                        Text_TermsAndPolicy.Inlines.Add(TermsHyperlink);

                        // A TextBlock added to Inlines is wrapped in an inline UI container, which
                        // lets the connecting word carry a different style from the links.
                        TextBlock And = new TextBlock();
                        And.Text = " " + this.TryFindResource("T_String_ReadTerms_2") + " ";
                        And.Style = this.TryFindResource("Style_TextBlock_CreateAccount_Keyin") as System.Windows.Style;
                        Text_TermsAndPolicy.Inlines.Add(And);

                        Text_TermsAndPolicy.Inlines.Add(PolicyHyperlink);

                        // Only accounts created with the "default" source show the verify text.
                        if (!g_source.Equals("default"))
                            Text_Verify.Visibility = Visibility.Collapsed;
                        else
                            Text_Verify.Visibility = Visibility.Visible;

                        // The return keeps the user on this page until btn_OK_Click moves on.
                        ShowCreateSuccess.Visibility = Visibility.Visible;
                        return;
                    }
                    else
                    {
                        // Product information failed, so the success panel is skipped and the
                        // device page replaces the current content at once.
                        Class_Login.Popup_flag = false;
                        DataCenter._MyDevice = new UC_MyDevice(false);
                        DataCenter._MyDevice.Devicer_UI();
                        //If product is none , show device UI directly
                        Class_Login._Container.ReplaceUC(DataCenter._MyDevice);
                    }
                }
                else
                {
                    Class_Login.logout();
                }
            }
            else
            {
                // Restores the normal cursor before the warning so the page does not look busy.
                Mouse.OverrideCursor = Cursors.Arrow;
                C_Log.Print("Create account Fail");
                Show_Warning(this.FindResource("T_Create_account_fail") as string);
            }
        }

        /// <summary>
        /// Shows the message in the warning panel; WarningClose_Click hides it again.
        /// </summary>
        public void Show_Warning(string text)
        {
            CreateAccount_warning_text.Text = text;
            CreateAccount_ShowWarning.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Opens the clicked link's own URI with the system handler; exceptions are swallowed, so a
        /// failed launch does nothing visible.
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
        /// Removes the shared Class_Login._EdmAccount instance from its host canvas. cmd_JoinNow
        /// always selects the create canvas, and EnterLogin decides only which other canvas is used
        /// when cmd_JoinNow is false.
        /// </summary>
        private void Prev_Click(object sender, RoutedEventArgs e)
        {
            //go back to Register page

            if (EnterLogin)
            {
                if (Class_Login.cmd_JoinNow)
                {
                    Class_Login._Container.Canvas_Main_Create.Children.Remove(Class_Login._EdmAccount);
                }
                else
                {
                    DataCenter._RegisterLogin.Canvas_Main.Children.Remove(Class_Login._EdmAccount);
                }
            }
            else
            {
                if (Class_Login.cmd_JoinNow)
                {
                    Class_Login._Container.Canvas_Main_Create.Children.Remove(Class_Login._EdmAccount);
                }
                else
                {
                    DataCenter._Welcome.Canvas_Main.Children.Remove(Class_Login._EdmAccount);
                }
            }
        }

        /// <summary>
        /// Builds its text on each load, which is why both TextBlocks are cleared before inlines
        /// are added.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The reward grid is hidden if either the account country is "china" in any case or
            // the system country is exactly "CN".
            if (Class_Login._st_Account.csCountry.ToLower() == "china" || Class_Login.SystemCountry == "CN")
            {
                Grid_Reward.Visibility = Visibility.Collapsed;
            }
            else
            {
                Grid_Reward.Visibility = Visibility.Visible;
            }



            Run firstText = new Run(this.TryFindResource("T_PELRAVEL_Review_1") as string);
            Run shopPrivacyText = new Run(this.TryFindResource("T_PELRAVEL_Review_Privacy") as string);
            Run twoText = new Run(this.TryFindResource("T_PELRAVEL_Review_2") as string);
            Run shopConditionText = new Run(this.TryFindResource("T_PELRAVEL_Review_ShopPrivacy") as string);
            Run thirdText = new Run(this.TryFindResource("T_PELRAVEL_Review_3") as string);

            // The link resource must be an absolute URI, since new Uri throws otherwise.
            Hyperlink shopPrivacyLink = new Hyperlink(shopPrivacyText) { NavigateUri = new Uri(this.TryFindResource("T_PELRAVEL_Review_Privacy_Link") as string) };
            shopPrivacyLink.Style = this.TryFindResource("Style_Hyperlink_CreateAccount_Terms_Policy") as System.Windows.Style;
            shopPrivacyLink.RequestNavigate += Hyperlink_RequestNavigate;

            // This link gets its URI, style and handler only when the eShop is enabled; otherwise
            // it is never added to the text.
            Hyperlink shopConditionLink = new Hyperlink(shopConditionText);

            // The country is compared case-sensitively here, unlike in the constructor, so "us"
            // falls through to the final branch.
            if (DataCenter.eShop != null && DataCenter.eShop.data.eshop)
            {
                if (DataCenter.eShop.data.country == "US")
                {
                    shopConditionLink.NavigateUri = new Uri("https://us-store.vendor.example/privacy-policy");
                }
                else if (DataCenter.eShop.data.country == "TW")
                {
                    shopConditionLink.NavigateUri = new Uri("https://tw-store.vendor.example/policies/privacy-policy");
                }
                else if (DataCenter.eShop.data.country == "DE")
                {
                    shopConditionLink.NavigateUri = new Uri("https://de-store.vendor.example/policies/privacy-policy");
                }
                else if (DataCenter.eShop.data.country == "PL")
                {
                    shopConditionLink.NavigateUri = new Uri("https://pl.vendor.example/page/privacy-policy");
                }
                else if (DataCenter.eShop.data.country == "FR")
                {
                    shopConditionLink.NavigateUri = new Uri("https://fr.vendor.example/page/privacy-policy");
                }
                else if (DataCenter.eShop.data.country == "JP")
                {
                    shopConditionLink.NavigateUri = new Uri("https://jpstore.vendor.example/privacy/");
                }
                else if (DataCenter.eShop.data.country == "CN")
                {
                    shopConditionLink.NavigateUri = new Uri("https://cn.vendor.example/page/privacy-policy");
                }
                else if (DataCenter.eShop.data.country == "SG")
                {
                    shopConditionLink.NavigateUri = new Uri("https://sg-store.vendor.example/policies/privacy-policy");
                }
                else if (DataCenter.eShop.data.country == "TH")
                {
                    shopConditionLink.NavigateUri = new Uri("https://th-store.vendor.example/policies/privacy-policy");
                }
                else if (DataCenter.eShop.data.country == "MY")
                {
                    shopConditionLink.NavigateUri = new Uri("https://my-store.vendor.example/policies/privacy-policy");
                }
                else if (DataCenter.eShop.data.country == "IT")
                {
                    shopConditionLink.NavigateUri = new Uri("https://itstore.vendor.example/privacy-policy");
                }
                else
                {
                    // Any country not listed above gets this terms page instead of a privacy page.
                    shopConditionLink.NavigateUri = new Uri("https://us-store.vendor.example/Terms-Conditions");
                }

                shopConditionLink.Style = this.TryFindResource("Style_Hyperlink_CreateAccount_Terms_Policy") as System.Windows.Style;
                shopConditionLink.RequestNavigate += Hyperlink_Privacy_RequestNavigate;
            }

            Text_Privacy.Inlines.Clear();
            Text_Privacy.Inlines.Add(firstText);
            Text_Privacy.Inlines.Add(new Run(" "));
            Text_Privacy.Inlines.Add(shopPrivacyLink);
            Text_Privacy.Inlines.Add(new Run(" "));
            // Uses the same test as above, so the store sentence and its link appear together or
            // not at all.
            if (DataCenter.eShop != null && DataCenter.eShop.data.eshop)
            {
                Text_Privacy.Inlines.Add(twoText);
                Text_Privacy.Inlines.Add(new Run(" "));
                Text_Privacy.Inlines.Add(shopConditionLink);
            }
            Text_Privacy.Inlines.Add(thirdText);

            //eShop
            Run firstText_eShop = new Run(this.TryFindResource("T_Click_NewsUpdate_Cancel_1") as string);
            Run cancleText_eShop = new Run(this.TryFindResource("T_Click_NewsUpdate_Cancel") as string);
            Run secondText_eShop = new Run(this.TryFindResource("T_Click_NewsUpdate_Cancel_2") as string);

            // Built on every load whether or not the eShop stack is visible.
            Hyperlink cancelLink = new Hyperlink(cancleText_eShop) { NavigateUri = new Uri(this.TryFindResource("T_Click_NewsUpdate_Cancel_Link") as string) };
            cancelLink.Style = this.TryFindResource("Style_Hyperlink_CreateAccount_Terms_Policy") as System.Windows.Style;
            cancelLink.RequestNavigate += Hyperlink_Cancel_subscribe;

            Text_eShop.Inlines.Clear();
            Text_eShop.Inlines.Add(firstText_eShop);
            Text_eShop.Inlines.Add(new Run(" "));
            Text_eShop.Inlines.Add(cancelLink);
            Text_eShop.Inlines.Add(new Run(" "));
            Text_eShop.Inlines.Add(secondText_eShop);
        }

        /// <summary>
        /// Ignores e.Uri and re-reads the resource; FindResource sits outside the try, so a missing
        /// key throws instead of being swallowed.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            string link = (string)this.FindResource("T_PELRAVEL_Review_Privacy_Link");


            try
            {
                System.Diagnostics.Process.Start(link);
            }
            catch
            {

            }
        }

        private void WarningClose_Click(object sender, RoutedEventArgs e)
        {
            CreateAccount_ShowWarning.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Clears the popup mask and the success panel, removes the login popup, and builds a new
        /// device page.
        /// </summary>
        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            ShowCreateSuccess.Visibility = Visibility.Hidden;

            var bReg = DataCenter._st_Registration.FindAll(s => s.bIsRegistered == true);
            // Also refreshes the shared _notRegister list as a side effect of the assignment.
            var bNotReg = DataCenter._notRegister = DataCenter._st_Registration.FindAll(s => s.bIsRegistered == false);
            // The registration window closes only when every entry is registered; for example, 3
            // of 3 closes it, while 2 of 3 leaves it open.
            if(bReg.Count == DataCenter._st_Registration.Count)
            {
                DataCenter._W_RegisterPopContent.Close_Window();
            }

            Class_Login.Popup_flag = false;
            // Tears down whichever popup hosted this page: the container's create canvas for Join
            // Now, otherwise the register-login canvas, whose login popup is shown again.
            if (Class_Login.cmd_JoinNow == true)
            {
                Class_Login._Container.grid_pop_window.Visibility = System.Windows.Visibility.Hidden;
                Class_Login._Container.Canvas_Main_Create.Children.Clear();
                Class_Login._Container.grid_pop_window_Create.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                DataCenter._RegisterLogin.Canvas_Main.Children.Clear();
                DataCenter._RegisterLogin.grid_pop_window.Visibility = System.Windows.Visibility.Hidden;
                DataCenter._RegisterLogin.Pop_Login.Visibility = System.Windows.Visibility.Visible;
            }

            // Hides the loading indicator on the previous device page before it is replaced.
            if(DataCenter._MyDevice != null)
            {
                DataCenter._MyDevice.SetLoadingTransform(Visibility.Collapsed);
            }
            DataCenter._MyDevice = new UC_MyDevice(false);

            DataCenter._MyDevice.Devicer_UI();
            //If product is none , show device UI directly
            Class_Login._Container.ReplaceUC(DataCenter._MyDevice);
            // Applied to the new page after ReplaceUC, so the indicator is hidden once it has been
            // installed.
            DataCenter._MyDevice.SetLoadingTransform(Visibility.Collapsed);
            // Resetting both flags means the next popup does not inherit this flow's Join Now or
            // login mode.
            Class_Login.cmd_JoinNow = false;
            Class_Login.cmd_Login = false;
        }

        /// <summary>
        /// Opens a fixed address rather than a resource string.
        /// </summary>
        private void Tearms_Polic_Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            string UrlAddress = "https://account.vendor.example/terms/reward?utm_source=dragon-center&utm_medium=utility&utm_campaign=vendor-rewards";
            try
            {
                System.Diagnostics.Process.Start(UrlAddress);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Like Hyperlink_Cancel_subscribe, it opens the unsubscribe resource link, but it has a
        /// click-handler signature.
        /// </summary>
        private void Cancel_subscribe_Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            string link = (string)this.FindResource("T_Click_NewsUpdate_Cancel_Link");

            try
            {
                System.Diagnostics.Process.Start(link);
            }
            catch
            {

            }
        }

        private void Hyperlink_Privacy_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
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
        /// Declared with RoutedEventArgs yet attached to RequestNavigate, which compiles because
        /// RequestNavigateEventArgs derives from RoutedEventArgs.
        /// </summary>
        private void Hyperlink_Cancel_subscribe(object sender, RoutedEventArgs e)
        {
            string link = (string)this.FindResource("T_Click_NewsUpdate_Cancel_Link");

            try
            {
                System.Diagnostics.Process.Start(link);
            }
            catch
            {

            }

        }
    }
}
