/*
 * Runs a login panel that offers email and password sign-in plus Facebook, Google and Microsoft
 * sign-in, with placeholder text in both boxes and asterisk masking of the password while the real
 * characters are kept in a separate string. Sign-in handlers check connectivity, fill shared
 * account state in Class_Login or UserData, then start a worker thread that runs GetProduct.
 * GetProduct calls the login API and posts its screen changes back through a dispatcher, either
 * swapping the container to a UC_MyDevice or opening a create-account page. A lock reported by the
 * component channel disables the login button while ErrorLogin polls the remaining time every
 * second until it reaches zero. When loaded, the instance stores itself in
 * DataCenter._RegisterLogin, and several handlers reach the panel through that static reference
 * instead of this.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;

namespace UC_Dynamic {
    
    public partial class UC_RegisterLogin : System.Windows.Controls.UserControl {
        /// <summary>
        /// Storyboard from the "login_Anima" resource. It is read and written through
        /// DataCenter._RegisterLogin, looked up on the first Loaded for platforms other than 10, 11
        /// and 12, and reused on later loads. It is stopped before leaving the page on platforms
        /// other than 10 and 11.
        /// </summary>
        internal System.Windows.Media.Animation.Storyboard _StoryBoard_Login;
        /// <summary>
        /// Worker that runs GetProduct. Every login path assigns a new thread here before starting
        /// it.
        /// </summary>
        private System.Threading.Thread Thread_Login;
        /// <summary>
        /// True while the eye checkbox shows the password in plain text. Password_TextChanged then
        /// copies the box text into POP_StrPassword instead of masking it.
        /// </summary>
        public bool bEeye;
        /// <summary>
        /// Thread running the ErrorLogin countdown. Any earlier instance is aborted before a new
        /// one is created and started.
        /// </summary>
        private System.Threading.Thread Thread_ErrorLogin;
        /// <summary>
        /// Set by ErrorLogin for as long as its polling loop runs, so a repeated Loaded does not
        /// start a second countdown while one is active.
        /// </summary>
        private bool bErrorLogin;

        /// <summary>
        /// The TextChanged handler is attached after InitializeComponent because the named password
        /// box field is only set once the markup has been loaded.
        /// </summary>
        public UC_RegisterLogin() {
            InitializeComponent();
            //設定_Login輸入方式
            POP_login_password_textbox.TextChanged += Password_TextChanged;
        }

        /// <summary>
        /// 設定Loading畫面輪詢動畫
        /// </summary>
        /// <param name="_Visibility"></param>
        internal void SetLoadingTransform(System.Windows.Visibility _Visibility)
        {
            // Each call looks the storyboard up again and stores it in
            // DataCenter.MyDevice_LoadingTransform. If the resource is missing, neither the mask
            // nor the animation changes, and any exception is swallowed.
            try
            {
                DataCenter.MyDevice_LoadingTransform = TryFindResource("MyDevice_LoadingTransform") as System.Windows.Media.Animation.Storyboard;
                if (DataCenter.MyDevice_LoadingTransform != null)
                {
                    // The mask and its animation move together: showing the mask starts the
                    // storyboard, and any other visibility stops it.
                    Grid_Loading_Mask.Visibility = _Visibility;
                    if (_Visibility == System.Windows.Visibility.Visible)
                    {
                        DataCenter.MyDevice_LoadingTransform.Begin();
                    }
                    else
                    {
                        DataCenter.MyDevice_LoadingTransform.Stop();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// 產品登入畫面啟動
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        string POP_StrPassword = "";
        /// <summary>
        /// Holds only the characters inserted by the current TextChanged, sliced from the box
        /// before it is re-masked. POP_StrPassword holds the full real password, char for char with
        /// the masked box.
        /// </summary>
        string POP_StrPassword_TextBox = "";
        /// <summary>
        /// The masked text is always a prefix of this string cut to the box's length, so this
        /// string's length caps how many masked characters can be shown.
        /// </summary>
        string StrHideSymbol = "****************************************************************";
        /// <summary>
        /// Resets and configures the form each time it is shown: layout by platform, cleared
        /// fields, lock check, placeholders, the never-show checkbox, social buttons, animation or
        /// welcome image, and image size. It then registers itself as DataCenter._RegisterLogin.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {

            // Platform 10 shows the icon and pushes the title 210 units right to make room for it.
            // Every other platform hides the icon and removes the margin.
            if (DataCenter.PlatformInfo.UI_Platform == 10)
            {
                //Component 作為popup 顯示登入介面
                Image_icon.Visibility = Visibility.Visible;
                T_MyDeviceTitle.Margin = new Thickness(210, 0, 0, 0);
            }
            else
            { 
                Image_icon.Visibility = Visibility.Collapsed;
                T_MyDeviceTitle.Margin = new Thickness(0, 0, 0, 0);
            }

            // Both boxes go back to placeholder text and the error line is hidden before the lock
            // state is queried.
            ClearData();
            
            //檢查是否在Error狀態
            byte[] In_data = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_CheckError);
            // A null reply from the component channel leaves the form enabled, as though no lock
            // were active.
            if(In_data != null)
            {
                // A first byte of 1 is logged as a lock. The bErrorLogin test keeps a reload from
                // starting another countdown while ErrorLogin is still polling.
                if (In_data[0] == 1 && bErrorLogin == false)
                {
                    ixleRex.C_Log.Print("Login Account Lock");
                    if (Thread_ErrorLogin != null)
                    {
                        try
                        {
                            // On .NET Framework, Abort raises ThreadAbortException in the old
                            // countdown thread. Any exception from the call itself is ignored.
                            Thread_ErrorLogin.Abort();
                        }
                        catch { }
                    }
                    Thread_ErrorLogin = new System.Threading.Thread(ErrorLogin);
                    Thread_ErrorLogin.Start();
                    // Loaded already runs on the UI thread, so this only queues the button and
                    // message changes to run after the handler returns.
                    Dispatcher.BeginInvoke((Action)(() =>
                    {
                        POP_Login_btn.IsEnabled = false;
                        POP_account_password_Lock.Visibility = Visibility.Visible;
                        POP_account_password_error.Visibility = Visibility.Collapsed;
                    }));
                }
            }

            //預設文字帶入
            POP_login_email_textbox.Text = (string)TryFindResource("T_String_Email");
            // Setting the placeholder raises Password_TextChanged, which ignores text equal to
            // T_String_Pwd. The hidden password is therefore reset explicitly on the next line.
            POP_login_password_textbox.Text = (string)TryFindResource("T_String_Pwd");
            POP_StrPassword = "";

            //預設是否常顯不要重新整理
            if (Class_Login.Check_Never_Show_Status())
            {
                // The checkbox mirrors whatever Class_Login.Check_Never_Show_Status reports, so
                // the saved choice survives between loads.
                POP_never_show_checkbox.IsChecked = true;
            }
            else
            {
                POP_never_show_checkbox.IsChecked = false;
            }

            //判斷是否要顯示Facebook Google
            int IntRegionID = CS_CommonAPI.C_Registry.GetKeyIntValue(System.IO.Path.Combine("Component", "SDK"), "LCID");
            // If either the display LCID or the registry value is 2052, both social buttons are
            // hidden. Hidden keeps their layout space, unlike Collapsed.
            if (DataCenter.PlatformInfo.DisplayLCID == 2052 || IntRegionID == 2052)
            {
                POP_fb_btn.Visibility = System.Windows.Visibility.Hidden;
                POP_google_btn.Visibility = System.Windows.Visibility.Hidden;
            } 
            else
            {   
                POP_fb_btn.Visibility = System.Windows.Visibility.Visible;
                POP_google_btn.Visibility = System.Windows.Visibility.Visible;
            }

            // Platforms 10, 11 and 12 show a static welcome image instead of the animated story
            // grid, so no storyboard is started for them.
            if (DataCenter.PlatformInfo.UI_Platform == 10 || DataCenter.PlatformInfo.UI_Platform == 11 || DataCenter.PlatformInfo.UI_Platform == 12)
            {
                Grid_Login_Story.Visibility = Visibility.Collapsed;
                Grid_Image_Welcome.Visibility = Visibility.Visible;
            }
            else
            {
                Grid_Login_Story.Visibility = Visibility.Visible;
                Grid_Image_Welcome.Visibility = Visibility.Collapsed;
                // The storyboard is fetched from resources once and cached. Later loads only
                // restart the cached instance.
                if (DataCenter._RegisterLogin._StoryBoard_Login == null)
                {
                    DataCenter._RegisterLogin._StoryBoard_Login = (System.Windows.Media.Animation.Storyboard)TryFindResource("login_Anima");
                    DataCenter._RegisterLogin._StoryBoard_Login.Begin();
                }
                else
                {
                    DataCenter._RegisterLogin._StoryBoard_Login.Begin();
                }
            }

            // Platform 12 uses a shorter image, 1400 high and shifted 91 left. All others use 1660
            // high and shift 10 left.
            if (DataCenter.PlatformInfo.UI_Platform == 12)
            {
                Image_Login.Height = 1400;
                Image_Login.Margin = new Thickness(-91,32,0,0);
            }
            else
            {
                Image_Login.Height = 1660;
                Image_Login.Margin = new Thickness(-10, 32, 0, 0);
            }

            ixleRex.C_Log.Print("Pop login loaded");
            // The instance is registered last. Handlers such as Join_PELRAVEL_Member_Click and
            // GetProduct reach Canvas_Main and grid_pop_window through this static reference.
            DataCenter._RegisterLogin = this;
        }

        /// <summary>
        /// 產品登入畫面關閉
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Only the visible fields are reset here. POP_StrPassword keeps its value until the
            // next Loaded clears it.
            ClearData();
        }

        /// <summary>
        /// textbox color慢引動畫錯誤 直接在程式碼換文字顏色
        /// </summary>
        public void ColorChange()
        {
            // Colours are chosen by comparing text, not by focus. Text equal to the localized
            // placeholder gets the placeholder brush, and anything else gets the caret brush.
            if(POP_login_email_textbox.Text == (string)FindResource("T_String_Email"))
            {
                POP_login_email_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            }
            else
            {
                POP_login_email_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"];
            }

            if (POP_login_password_textbox.Text == (string)FindResource("T_String_Pwd"))
            {
                POP_login_password_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            }
            else
            {
                POP_login_password_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"];
            }
        }

        /// <summary>
        /// Account TextBox Got Focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        
        bool ChangeHidden = false;
        /// <summary>
        /// ChangeHidden is a re-entry guard. It stays true while code rewrites the password box, so
        /// the nested TextChanged raised by that write is ignored. TextChangeBuffer holds the
        /// change being processed.
        /// </summary>
        TextChange TextChangeBuffer;
        /// <summary>
        /// Focus entry hides any error, moves the shared custom caret onto this box, and clears the
        /// placeholder so typing starts on an empty box.
        /// </summary>
        private void Login_Email_Got_Focus(object sender, RoutedEventArgs e)
        {
            if (POP_account_password_error.Visibility == Visibility.Visible)
            {
                POP_account_password_error.Visibility = Visibility.Collapsed;
            }

            // POP_Caret is one element shared by both boxes. It is positioned for whichever box
            // has focus and hidden again on lost focus.
            Class_Login.MoveCustomCaret(sender as System.Windows.Controls.TextBox, POP_Caret);

            POP_Caret.Visibility = Visibility.Visible;

            // The box is cleared only when it still shows the placeholder, so text the user
            // already entered stays.
            if (POP_login_email_textbox.Text == (string)FindResource("T_String_Email"))
            {
                POP_login_email_textbox.Text = "";
                POP_login_email_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"];
            }
        }

        /// <summary>
        /// Account TextBox Losts Focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Login_Email_Lost_Focus(object sender, RoutedEventArgs e)
        {
            POP_Caret.Visibility = Visibility.Collapsed;
            // An empty box on exit gets the placeholder and its dimmer brush back. Any other text
            // is kept.
            if (POP_login_email_textbox.Text == "")
            {
                POP_login_email_textbox.Text = (string)FindResource("T_String_Email");
                POP_login_email_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            }
        }

        /// <summary>
        /// Password TextBox Got Focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Login_Password_Got_Focus(object sender, RoutedEventArgs e)
        {   
            // Mirrors the email focus handler, but clearing the password placeholder also passes
            // through Password_TextChanged.
            if (POP_account_password_error.Visibility == Visibility.Visible)
            {
                POP_account_password_error.Visibility = Visibility.Collapsed;
            }

            Class_Login.MoveCustomCaret(sender as System.Windows.Controls.TextBox, POP_Caret);

            POP_Caret.Visibility = Visibility.Visible;
            
            if (POP_login_password_textbox.Text == (string)FindResource("T_String_Pwd"))
            {
                // This write reaches Password_TextChanged as a pure removal that leaves the box
                // empty. That sets POP_StrPassword to "", so the hidden password starts empty.
                POP_login_password_textbox.Text = "";
                POP_login_password_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"];
            }
        }

        /// <summary>
        /// Password TextBox Losts Focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Login_Password_Lost_Focus(object sender, RoutedEventArgs e)
        {
            POP_Caret.Visibility = Visibility.Collapsed;
            // Restoring the placeholder raises TextChanged, which skips placeholder text. The
            // hidden password is already empty by then because deleting the last character emptied
            // it.
            if (POP_login_password_textbox.Text == "")
            {
                POP_login_password_textbox.Text = (string)FindResource("T_String_Pwd");
                POP_login_password_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            }
        }

        /// <summary>
        /// Account Password改為密碼樣式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Password_TextChanged(object sender, TextChangedEventArgs e)
        {
            // In masked mode each edit is replayed on POP_StrPassword at the same offset, then the
            // box is rewritten with asterisks. For example, typing "a" into an empty box gives
            // offset 0, added 1, so the hidden text is "a" and the box "*". Typing "b" then gives
            // offset 1, added 1, so the hidden text is "ab" and the box "**".
            if (!bEeye)
            {
                // Placeholder text and the nested TextChanged raised by the rewrites below are
                // both skipped.
                if (ChangeHidden == false &&
                    POP_login_password_textbox.Text != (string)FindResource("T_String_Pwd"))
                {
                    POP_login_password_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"];
                    ChangeHidden = true;
                    // Only the first entry of e.Changes is processed, so each event is treated as
                    // one contiguous edit.
                    TextChangeBuffer = e.Changes.FirstOrDefault();
                    // The inserted slice must be taken now, because the rewrite to asterisks in
                    // the removal branch would overwrite those characters before the insertion
                    // branch uses them.
                    POP_StrPassword_TextBox = POP_login_password_textbox.Text.Substring(TextChangeBuffer.Offset, TextChangeBuffer.AddedLength);

                    if (TextChangeBuffer.RemovedLength > 0)
                    {
                        if (TextChangeBuffer.RemovedLength != TextChangeBuffer.AddedLength)
                        {
                            // An empty box after a removal means everything was deleted, so the
                            // hidden password is emptied outright.
                            if (System.String.IsNullOrEmpty(POP_login_password_textbox.Text))
                            {
                                POP_StrPassword = "";
                            }
                            else
                            {
                                // The removed range is cut using the box's offsets. This works
                                // because the hidden string and the masked box have the same
                                // length. For example, backspace on "**" holding "ab" gives offset
                                // 1, removed 1, so the hidden text becomes "a".
                                POP_StrPassword = POP_StrPassword.Substring(0, TextChangeBuffer.Offset) + (POP_StrPassword).Substring(TextChangeBuffer.Offset + TextChangeBuffer.RemovedLength);
                            }

                        }
                        // Re-masking replaces the whole Text, which raises TextChanged again,
                        // where ChangeHidden makes it a no-op. The caret is then put back at the
                        // edit offset, since replacing Text does not keep its position.
                        POP_login_password_textbox.Text = StrHideSymbol.Substring(0, POP_login_password_textbox.Text.Length);
                        POP_login_password_textbox.CaretIndex = TextChangeBuffer.Offset;
                    }

                    if (TextChangeBuffer.AddedLength > 0)
                    {
                        // When lengths are equal and nonzero, an overwrite, the removed slice is
                        // not cut above. In that case the new characters replace the old ones at
                        // that offset.
                        if (TextChangeBuffer.AddedLength != TextChangeBuffer.RemovedLength)
                        {
                            // For example, pasting "abc" into an empty box makes the slice the
                            // whole password. Selecting "**" (hidden "ab") and typing "c" also
                            // reaches this branch, after the removal branch has already emptied
                            // the hidden text.
                            if (System.String.IsNullOrEmpty(POP_StrPassword))
                            {
                                POP_StrPassword = POP_StrPassword_TextBox;
                            }
                            else
                            {
                                // Insertion splices the new characters in at the offset. For
                                // example, hidden "ac" with "b" typed at offset 1 gives "abc".
                                POP_StrPassword = POP_StrPassword.Substring(0, TextChangeBuffer.Offset) + POP_StrPassword_TextBox + POP_StrPassword.Substring(TextChangeBuffer.Offset);
                            }
                        }
                        else
                        {
                            POP_StrPassword = POP_StrPassword.Substring(0, TextChangeBuffer.Offset) + POP_StrPassword_TextBox + POP_StrPassword.Substring(TextChangeBuffer.Offset + TextChangeBuffer.AddedLength);
                        }
                        POP_login_password_textbox.Text = StrHideSymbol.Substring(0, POP_login_password_textbox.Text.Length);
                        // The caret goes after the inserted characters. For example, offset 1 plus
                        // 1 added puts it at 2.
                        POP_login_password_textbox.CaretIndex = TextChangeBuffer.Offset + TextChangeBuffer.AddedLength;
                    }
                    ChangeHidden = false;
                }
            }
            else
            {
                // In shown mode the box text is copied as the real password. Text containing an
                // asterisk is not copied, so a masked string is never taken as the password.
                if (POP_login_password_textbox.Text.Contains("*") == false)
                {
                    POP_StrPassword = POP_login_password_textbox.Text;
                }
            }
        }

        /// <summary>
        /// 加入會員
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Join_PELRAVEL_Member_Click(object sender, RoutedEventArgs e)
        {
            // Both branches open the create-account page inside this panel's popup. When
            // Class_Login.Popup_flag is set, the cached page is rebuilt unless Source_Platform is
            // "default", and the login storyboard is stopped on platforms other than 10 and 11.
            POP_account_password_error.Visibility = Visibility.Collapsed;
            if (Class_Login.Popup_flag == false)
            {
                ixleRex.C_Log.Print("Join PELRAVEL Member click");

                // Here the connectivity check runs directly on the UI thread, unlike the awaited
                // Task.Run checks in the sign-in handlers.
                if (!Class_Login.Check_Internet_Conn())
                {
                    ixleRex.C_Log.Print("NoNetwork");
                    warning_text.Text = (string)TryFindResource("T_String_No_Network");
                    ShowWarning.Visibility = Visibility.Visible;
                }
                else
                {
                    if (Class_Login._CreateAccount == null)
                    {
                        // The create-account page is created once and cached in Class_Login, so
                        // later clicks reuse it.
                        Class_Login._CreateAccount = new UC_CreateAccount("default", "", true);
                    }

                    Class_Login._CreateAccount.EnterLogin = true;
                    // A WPF element can have only one visual parent, so the cached page is removed
                    // from its previous panel before it is added to Canvas_Main.
                    UIElement parent = System.Windows.Media.VisualTreeHelper.GetParent(Class_Login._CreateAccount) as Panel;
                    if (parent != null)
                    {
                        Panel panel = parent as Panel;
                        panel.Children.Remove(Class_Login._CreateAccount);
                    }


                    // The page is placed through DataCenter._RegisterLogin, the instance
                    // registered on Loaded, after clearing anything already shown in the canvas.
                    DataCenter._RegisterLogin.Canvas_Main.Children.Clear();
                    DataCenter._RegisterLogin.Canvas_Main.Children.Add(Class_Login._CreateAccount);
                    DataCenter._RegisterLogin.grid_pop_window.Visibility = Visibility.Visible;
                }
            }
            else
            {
                ixleRex.C_Log.Print("Join PELRAVEL Member click");

                if (!Class_Login.Check_Internet_Conn())
                {
                    ixleRex.C_Log.Print("NoNetwork");
                    warning_text.Text = (string)TryFindResource("T_String_No_Network");
                    ShowWarning.Visibility = Visibility.Visible;
                }
                else
                {
                    // The cached page is replaced when none exists or when
                    // Class_Login.Source_Platform is anything other than "default". Otherwise it
                    // is reused.
                    if (Class_Login._CreateAccount == null || Class_Login.Source_Platform != "default")
                    {
                        Class_Login._CreateAccount = new UC_CreateAccount("default", "", true);
                    }

                    Class_Login._CreateAccount.EnterLogin = true;

                    if (DataCenter.PlatformInfo.UI_Platform != 10 && DataCenter.PlatformInfo.UI_Platform != 11)
                    {
                        if (DataCenter._RegisterLogin._StoryBoard_Login != null)
                        {
                            DataCenter._RegisterLogin._StoryBoard_Login.Stop();
                        }
                    }

                    UIElement parent = System.Windows.Media.VisualTreeHelper.GetParent(Class_Login._CreateAccount) as Panel;
                    if (parent != null)
                    {
                        Panel panel = parent as Panel;
                        panel.Children.Remove(Class_Login._CreateAccount);
                    }


                    DataCenter._RegisterLogin.Canvas_Main.Children.Clear();
                    DataCenter._RegisterLogin.Canvas_Main.Children.Add(Class_Login._CreateAccount);
                    DataCenter._RegisterLogin.grid_pop_window.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// FaceBook 登入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void FaceBook_Click(object sender, RoutedEventArgs e)
        {
            // Flow: the loading mask goes up, connectivity is checked on a pool thread, and the
            // Facebook login window is awaited. On success, the app-scoped ids and the profile are
            // collected into UserData and GetProduct is started on a worker. This path does not
            // consult Popup_flag.
            POP_account_password_error.Visibility = Visibility.Collapsed;
            ixleRex.C_Log.Print("FaceBook click");

            // The mask stays up through the connectivity check and the login window. Every outcome
            // below hides it again.
            SetLoadingTransform(System.Windows.Visibility.Visible);
            if (!(await System.Threading.Tasks.Task.Run(() =>
            {
                return Class_Login.Check_Internet_Conn();
            })))
            {
                SetLoadingTransform(System.Windows.Visibility.Collapsed);
                ixleRex.C_Log.Print("NoNetwork");
                warning_text.Text = (string)TryFindResource("T_String_No_Network");
                ShowWarning.Visibility = Visibility.Visible;
            }
            else
            { 
                FacebookLoginWindow _FacebookLoginWindow = new FacebookLoginWindow();
                var result = await _FacebookLoginWindow.ShowLoginAsync();

                if (result.IsSuccess)
                {
                    FacebookGraphApi _FacebookGraphApi = new FacebookGraphApi(result.AccessToken);
                    // Each mapping entry becomes a FacebookInfo holding the app name and the user
                    // id for that app. The list is later sent to the login API.
                    BusinessMappingResult businessMapping = await _FacebookGraphApi.GetBusinessMappingAsync();
                    List<Class_User.FacebookInfo> facebookList = new List<Class_User.FacebookInfo>();
                    // With no mapping data the list stays empty but is still stored and passed to
                    // GetProduct.
                    if (businessMapping.IdsForBusiness?.Data != null)
                    {
                        foreach (var appIdMapping in businessMapping.IdsForBusiness.Data)
                        {
                            var facebook = new Class_User.FacebookInfo()
                            {
                                app_id = appIdMapping.App.Name,
                                user_id = appIdMapping.Id
                            };
                            facebookList.Add(facebook);
                            ixleRex.C_Log.Print($"APP {appIdMapping.App.Name}: User ID = {appIdMapping.Id}");                    
                        }
                    }

                    SetLoadingTransform(System.Windows.Visibility.Collapsed);
                    var client = new Facebook.FacebookClient(result.AccessToken);
                    // The profile comes back as a dynamic object, so the fields are read by the
                    // names requested in the fields list.
                    dynamic me = client.Get("Me", new { fields = "id,name,location,picture,link,gender,email,last_name,first_name" });

                    UserData.Name = me.name.ToString();
                    UserData.Email = me.email.ToString();
                    UserData.FamilyName = me.last_name.ToString();
                    UserData.GivenName = me.first_name.ToString();
                    UserData.Id = me.id.ToString();

                    UserData.accountAuthorization = true;
                    // GetProduct treats any platform other than "default" as a social login. On
                    // failure it offers account creation instead of a password error.
                    UserData.LoginPlatform = "facebook";
                    UserData.facebook = facebookList;

                    Class_Login.UserData_To_Account();

                    // Popup_flag is set before the worker starts. GetProduct checks it to
                    // recompute the MD5 value, and resets it on the member success path.
                    Class_Login.Popup_flag = true;
                    // GetProduct is synchronous and posts all its UI changes through a dispatcher,
                    // so it runs on its own thread. The email, platform, id and list are read from
                    // UserData when that thread starts.
                    Thread_Login = new System.Threading.Thread(() =>
                    {
                        GetProduct(UserData.Email, "", UserData.LoginPlatform, UserData.Id, facebookList);
                    });
                    Thread_Login.Start();
                }
                else
                {
                    // A cancelled or failed login window only removes the mask. The form stays as
                    // it was.
                    SetLoadingTransform(System.Windows.Visibility.Collapsed);
                    return;
                }
            }
        }


        /// <summary>
        /// Google 登入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Google_Click(object sender, RoutedEventArgs e)
        {
            // Both branches run the same Google flow. When Popup_flag is false the connectivity
            // check is awaited on a pool thread, and otherwise it runs directly on the UI thread.
            POP_account_password_error.Visibility = Visibility.Collapsed;
            if (Class_Login.Popup_flag == false)
            {
                ixleRex.C_Log.Print("Google click");

                if (!(await System.Threading.Tasks.Task.Run(() =>
                {
                    return Class_Login.Check_Internet_Conn();
                })))
                {
                    ixleRex.C_Log.Print("NoNetwork");
                    warning_text.Text = (string)TryFindResource("T_String_No_Network");
                    ShowWarning.Visibility = Visibility.Visible;
                }
                else
                {
                    // One Class_Google instance is created on demand and kept in Class_Login. Init
                    // is called on every click to start the sign-in.
                    if (Class_Login._cs_Google == null)
                    {
                        Class_Login._cs_Google = new Class_Google();
                    }

                    Class_Login._cs_Google.Init();
                }
            }
            else
            {
                ixleRex.C_Log.Print("Google click");

                if (!Class_Login.Check_Internet_Conn())
                {
                    ixleRex.C_Log.Print("NoNetwork");
                    warning_text.Text = (string)TryFindResource("T_String_No_Network");
                    ShowWarning.Visibility = Visibility.Visible;
                }
                else
                {
                    if (Class_Login._cs_Google == null)
                    {
                        Class_Login._cs_Google = new Class_Google();
                    }

                    Class_Login._cs_Google.Init();
                }
            }
        }

        /// <summary>
        /// MSAL public client, rebuilt on every Microsoft click and read back through
        /// PublicClientApp.
        /// </summary>
        private static Microsoft.Identity.Client.IPublicClientApplication _clientApp;

        /// <summary>
        /// Application id passed to PublicClientApplicationBuilder.Create in Microsoft_Click.
        /// </summary>
        private static string ClientId = "YOUR_AZURE_CLIENT_ID";
        private static string Tenant = "common";
        
        public static Microsoft.Identity.Client.IPublicClientApplication PublicClientApp { get { return _clientApp; } }
        /// <summary>
        /// Sends a GET with the token as a Bearer Authorization header and returns the body text
        /// whatever the status code, since SendAsync does not throw for error statuses. Any
        /// exception returns the exception text instead, which the caller then tries to parse as
        /// JSON.
        /// </summary>
        public async Task<String> GetHttpContentWithToken(string url, string token)
        {
            System.Net.Http.HttpClient httpClient = new System.Net.Http.HttpClient();
            try
            {
                System.Net.Http.HttpRequestMessage request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, url);
                //Add the token in Authorization header
                request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                System.Net.Http.HttpResponseMessage response = await httpClient.SendAsync(request);
                String content = await response.Content.ReadAsStringAsync();
                return content;
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }

        /// <summary>
        /// Graph endpoint for the signed-in user's profile. It is fetched with the single user.read
        /// scope below.
        /// </summary>
        string graphAPIEndpoint = "https://graph.microsoft.com/v1.0/me";
        string[] scopes = new string[] { "user.read" };
        /// <summary>
        /// Flow: connectivity is checked on a pool thread, then a new MSAL client tries a silent
        /// token and falls back to an interactive prompt. With a token, the Graph profile is loaded
        /// into UserData and GetProduct runs on a worker. Without one, only a failure is logged.
        /// </summary>
        private async void Microsoft_Click(object sender, RoutedEventArgs e)
        {
            POP_account_password_error.Visibility = Visibility.Collapsed;

            SetLoadingTransform(System.Windows.Visibility.Visible);
            if (!(await System.Threading.Tasks.Task.Run(() =>
            {
                return Class_Login.Check_Internet_Conn();
            })))
            {
                SetLoadingTransform(System.Windows.Visibility.Collapsed);
                ixleRex.C_Log.Print("NoNetwork");
                warning_text.Text = (string)TryFindResource("T_String_No_Network");
                ShowWarning.Visibility = Visibility.Visible;
            }
            else
            {
                // Unlike the Facebook path, the mask is removed before any sign-in prompt appears
                // rather than after login returns.
                SetLoadingTransform(System.Windows.Visibility.Collapsed);
                _clientApp = Microsoft.Identity.Client.PublicClientApplicationBuilder.Create(ClientId).WithRedirectUri("https://login.microsoftonline.com/common/oauth2/nativeclient").Build();

                Microsoft.Identity.Client.AuthenticationResult authResult = null;
                var app = PublicClientApp;
                var accounts = await app.GetAccountsAsync();
                // When no account is cached, firstAccount is null and the silent call raises
                // MsalUiRequiredException, which leads to the interactive prompt.
                var firstAccount = accounts.FirstOrDefault();

                try
                {
                    authResult = await app.AcquireTokenSilent(scopes, firstAccount).ExecuteAsync();
                }
                catch (Microsoft.Identity.Client.MsalUiRequiredException)
                {
                    //A MsalUiRequiredException happened on AcquireTokenSilent. 
                    //This indicates you need to call AcquireTokenInteractive to acquire a token

                    try
                    {
                        // Prompt.SelectAccount makes the user pick an account. An MsalException
                        // here, such as a cancelled prompt, leaves authResult null.
                        authResult = await app.AcquireTokenInteractive(scopes)
                            .WithAccount(accounts.FirstOrDefault())
                            .WithPrompt(Microsoft.Identity.Client.Prompt.SelectAccount)
                            .ExecuteAsync();
                    }
                    catch (Microsoft.Identity.Client.MsalException)
                    {
                    }
                }
                catch (Exception)
                {
                }

                if (authResult != null)
                {
                    var content = await GetHttpContentWithToken(graphAPIEndpoint, authResult.AccessToken);

                    // The Graph JSON is mapped onto Struct.MicrosoftUser, and its display name,
                    // mail, surname, given name and id fill UserData.
                    Struct.MicrosoftUser jsonModel = CS_CommonAPI.EX_JSON.JSONDeSerializer<Struct.MicrosoftUser>(content);
                    UserData.Name = jsonModel.DisplayName;
                    UserData.Email = jsonModel.Mail;
                    UserData.FamilyName = jsonModel.Surname;
                    UserData.GivenName = jsonModel.GivenName;
                    UserData.Id = jsonModel.Id;

                    UserData.accountAuthorization = true;
                    // "azure" is passed on as the platform, so GetProduct handles a failed token
                    // call through the create-account branch.
                    UserData.LoginPlatform = "azure";

                    Class_Login.UserData_To_Account();

                    Class_Login.Popup_flag = true;
                    Thread_Login = new System.Threading.Thread(() =>
                    {
                        GetProduct(UserData.Email, "", UserData.LoginPlatform, UserData.Id, null);
                    });
                    Thread_Login.Start();
                }
                else
                {
                    ixleRex.C_Log.Print("[Microsoft] Return Login Account fail");
                }
            }
        }

        /// <summary>
        /// 登入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Login_Click(object sender, RoutedEventArgs e) {

            // The shared account is cleared first, so nothing from an earlier attempt reaches
            // GetProduct if validation stops this attempt.
            POP_account_password_error.Visibility = Visibility.Collapsed;
            Class_Login.ClearAccount();
            

            ixleRex.C_Log.Print("Login click");

            SetLoadingTransform(System.Windows.Visibility.Visible);
            if (!(await System.Threading.Tasks.Task.Run(() =>
            {
                return Class_Login.Check_Internet_Conn();
            })))
            {
                SetLoadingTransform(System.Windows.Visibility.Collapsed);
                ixleRex.C_Log.Print("NoNetwork");
                warning_text.Text = (string)TryFindResource("T_String_No_Network");
                ShowWarning.Visibility = Visibility.Visible;
            }
            else
            {
                // The mask is only up during the connectivity check. Field validation then runs on
                // the UI thread.
                SetLoadingTransform(System.Windows.Visibility.Collapsed);
                //E-mail empty
                if (POP_login_email_textbox.Text == "" || POP_login_email_textbox.Text == (string)FindResource("T_String_Email"))
                {
                    ixleRex.C_Log.Print("E-mail empty");
                    POP_account_password_error.Visibility = Visibility.Visible;
                    POP_account_password_error.Text = (string)TryFindResource("T_String_account_pwd_error");
                }
                //Password empty
                else if (System.String.IsNullOrWhiteSpace(POP_login_password_textbox.Text) || POP_login_password_textbox.Text == (string)FindResource("T_String_Pwd"))
                {
                    ixleRex.C_Log.Print("Password empty");
                    POP_account_password_error.Visibility = Visibility.Visible;
                    POP_account_password_error.Text = (string)TryFindResource("T_String_account_pwd_error");
                }
                else
                {
                    Class_Login._st_Account.csEmail = POP_login_email_textbox.Text;
                    // The real password comes from the hidden buffer in masked mode and from the
                    // box itself in shown mode.
                    if (!bEeye)
                    {
                        Class_Login._st_Account.csPassword = POP_StrPassword;
                    }
                    else
                    {
                        Class_Login._st_Account.csPassword = POP_login_password_textbox.Text;
                    }
                    // The hash is computed here for the default login. GetProduct recomputes it
                    // from csPassword only when Popup_flag is set.
                    Class_Login._st_Account.csMD5Password = Class_MD5.getMd5Hash(POP_StrPassword);
                    Class_Login._st_Account.csLoginPlatform = "default";

                    ixleRex.C_Log.Print("poplogin");


                    // The worker reads the email, password and "default" platform from the shared
                    // account when it starts, with no id or Facebook list.
                    Thread_Login = new System.Threading.Thread(() =>
                    {
                        GetProduct(Class_Login._st_Account.csEmail, Class_Login._st_Account.csPassword, Class_Login._st_Account.csLoginPlatform, "", null);
                    });
                    Thread_Login.Start();
                }
            }
        }

        /// <summary>
        /// Login 驗證及取得產品資訊
        /// </summary>
        internal void GetProduct(string email,string password,string platform, string id, List<Class_User.FacebookInfo> facebookList)
        {
            // Runs on a worker thread. It sets the wait cursor and calls getUserToken_Login, then
            // on success opens the device page, or on failure shows a lock, a password error, or a
            // create-account page. It finishes by restoring the arrow cursor. Every UI change is
            // posted through a dispatcher.
            Class_Login._Container.Dispatcher.BeginInvoke((Action)(() =>
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            }));

            if (DataCenter._api.getUserToken_Login(email, password, platform, id, facebookList))
            {
                // cmd_Login is cleared only for email and password logins. Login_Close_Click reads
                // it to decide whether to send Send_CMD_GotoMainFunction.
                if(platform == "default")
                {
                    Class_Login.cmd_Login = false;
                }


                // Only the stored account email is trimmed here. The call above used the email
                // argument exactly as given.
                Class_Login._st_Account.csEmail = Class_Login._st_Account.csEmail.Trim();

                if (Class_Login.Popup_flag)
                {
                    Class_Login._st_Account.csMD5Password = Class_MD5.getMd5Hash(Class_Login._st_Account.csPassword);
                }

                if (DataCenter.PlatformInfo.UI_Platform != 10 && DataCenter.PlatformInfo.UI_Platform != 11)
                {
                    if (DataCenter._RegisterLogin._StoryBoard_Login != null)
                    {
                        DataCenter._RegisterLogin._StoryBoard_Login.Stop();
                    }
                }


                // Members get their login status updated, a device database, and their product
                // list. Other accounts go straight to the device page after Send_CMD_Login.
                if (Class_Login._st_Account.isMember)
                {
                    Class_User.UpdateLoginStatus(Class_Login._st_Account.csLoginPlatform);

                    if (DB.Create_DB_My_Device())
                    {
                        if (Class_Product.GetProductInformation())    //獲取已註冊產品信息
                        {
                            // Products whose bIsRegistered is false are collected into
                            // DataCenter._notRegister. For example, three products with one
                            // unregistered give a list of one.
                            DataCenter._notRegister = DataCenter._st_Registration.FindAll(

                            delegate (DataCenter.st_Registration s)
                            {
                                return s.bIsRegistered == false;
                            }
                            );

                            this.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                bool bIsUnregistered = false;
                                // A null or empty list records false, and any unregistered product
                                // records true in the login status file.
                                if (DataCenter._notRegister != null && DataCenter._notRegister.Count != 0)
                                {
                                    bIsUnregistered = true;
                                }

                                Class_Login.Create_Login_Status_File(bIsUnregistered);

      
                                // Popup_flag is reset only here, once a member login with products
                                // has fully succeeded.
                                Class_Login.Popup_flag = false;

                                DataCenter._MyDevice = new UC_MyDevice(false);
                                DataCenter._MyDevice.Devicer_UI();
                                Class_Login._Container.ReplaceUC(DataCenter._MyDevice);

                            }));
                        }
                        else
                        {
                            // Even when the product list cannot be fetched, the device page still
                            // opens, with the status file marked false.
                            Class_Login.Create_Login_Status_File(false);   //建立檔案紀錄是否登入狀態未完成

                            this.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                DataCenter._MyDevice = new UC_MyDevice(false);
                                DataCenter._MyDevice.Devicer_UI();
                                Class_Login._Container.ReplaceUC(DataCenter._MyDevice);
                            }));
                        }

                        // The error clear is sent once the database exists, whether or not product
                        // information loaded. It is sent from the worker without waiting for the
                        // posted UI work.
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_ErrorClear);
                    }
                    else
                    {
                        // If the device database cannot be created, the register window closes and
                        // the user is logged out.
                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            DataCenter._W_RegisterPopContent.Close_Window();
                            Class_Login.logout();
                        }));
                    }
                    
                }
                else
                {
                    // Non-members get the status file, the login command and a device page with
                    // its loading mask hidden, all in one UI-thread batch.
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        Class_Login.Create_Login_Status_File(false);   //建立檔案紀錄是否登入狀態未完成
                        Class_Login.Send_CMD_Login();                   //傳遞Login資訊給神寓


                        DataCenter._MyDevice = new UC_MyDevice(false);
                        DataCenter._MyDevice.Devicer_UI();
                        DataCenter._MyDevice.SetLoadingTransform(System.Windows.Visibility.Collapsed);
                        Class_Login._Container.ReplaceUC(DataCenter._MyDevice);
                    }));
                }

            }
            else
            {
                if (platform == "default")
                {
                    ixleRex.C_Log.Print("Return Login Account fail");
                    // Each failed default login sends CMD_Error. A reply whose first byte is 1
                    // starts the same lock countdown that Loaded uses.
                    byte[] In_data = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Error);
                    if (In_data != null && In_data[0] == 1)
                    {
                        ixleRex.C_Log.Print("Return Login Account Lock");
                        if (Thread_ErrorLogin != null)
                        {
                            try
                            {
                                Thread_ErrorLogin.Abort();
                            }
                            catch { }
                        }
                        Thread_ErrorLogin = new System.Threading.Thread(ErrorLogin);
                        Thread_ErrorLogin.Start();
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            POP_Login_btn.IsEnabled = false;
                            POP_account_password_Lock.Visibility = Visibility.Visible;
                            POP_account_password_error.Visibility = Visibility.Collapsed;
                        }));
                    }
                    else
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            POP_account_password_error.Visibility = Visibility.Visible;
                            POP_account_password_Lock.Visibility = Visibility.Collapsed;

                            // The API error code is appended in parentheses after the localized
                            // message, for example "<message>  (E12)". With an empty code the
                            // message text is left unchanged.
                            if (DataCenter._api.sLoginErrorCode != "")
                            {
                                POP_account_password_error.Text = ((string)TryFindResource("T_String_account_pwd_error")) + "  (" + string.Format("{0}", DataCenter._api.sLoginErrorCode) + ")";
                            }
                        }));
                    }
                }
                else
                {
                    // For social platforms a failed token call opens a create-account page seeded
                    // with the UserData platform and id.
                    ixleRex.C_Log.Print("Not PELRAVEL Account");


                    Class_Login._Container.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // The page is a WPF control, so it is created inside the dispatcher
                        // callback on the UI thread rather than on this worker.
                        Class_Login._CreateAccount = new UC_CreateAccount(UserData.LoginPlatform, UserData.Id, true);

                        DataCenter._RegisterLogin.Pop_Login.Visibility = Visibility.Visible;
                        Class_Login._Container.ReplaceUC(DataCenter._RegisterLogin);
                        DataCenter._RegisterLogin.Canvas_Main.Children.Clear();
                        DataCenter._RegisterLogin.Canvas_Main.Children.Add(Class_Login._CreateAccount);
                        DataCenter._RegisterLogin.grid_pop_window.Visibility = Visibility.Visible;
                    }));
                }
            }

            // Every path ends by posting the arrow cursor back, undoing the wait cursor set at the
            // start.
            Class_Login._Container.Dispatcher.BeginInvoke((Action)(() =>
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            }));

            Thread_Login.Abort();
        }

        /// <summary>
        /// Polls CMD_ErrorTime once per second and shows the remaining lock time. When the reply
        /// reads 0, it re-enables the login button and hides the lock message. Null replies are
        /// skipped and polling continues.
        /// </summary>
        private void ErrorLogin()
        {
            bErrorLogin = true;
            while (true)
            {
                byte[] In_data = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_ErrorTime);
                if(In_data != null)
                {
                    // The first four reply bytes are read as an Int32 in machine byte order. For
                    // example, 3C 00 00 00 reads as 60 on a little-endian machine.
                    int recordTime = System.BitConverter.ToInt32(In_data, 0);
                    // recordTime is declared inside the loop, so each queued update shows its own
                    // iteration's value. The try keeps a failed write from stopping the loop.
                    Dispatcher.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            Text_ErrorTime.Text = " " + recordTime.ToString() + " ";
                        }
                        catch { }
                    }));
                    if(recordTime == 0)
                    {
                        break;
                    }
                }
                System.Threading.Thread.Sleep(1000);
            }
            // The flag drops before the controls are re-enabled, so a Loaded arriving after this
            // can start a new countdown if the lock returns.
            bErrorLogin = false;

            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                POP_Login_btn.IsEnabled = true;
                POP_account_password_Lock.Visibility = Visibility.Collapsed;
            }));
            
        }

        /// <summary>
        /// 忘記密碼，轉到server對應location
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Forget_Password_Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            ixleRex.C_Log.Print("Forget Password click");

            // A country code of "cn", in any letter case, selects one reset page and any other
            // value selects the other. Process.Start opens the address with the system's default
            // handler.
            string _OS_Country = Class_Login.GetOSCountry();

            // Any exception, including a null country code failing in ToLower, is swallowed, so
            // nothing opens and no message appears.
            try
            {
                if (_OS_Country.ToLower() == "cn")
                {
                    System.Diagnostics.Process.Start("https://account-cn.example/auth/forgetPassword");
                }
                else
                {
                    System.Diagnostics.Process.Start("https://account.example/auth/forgetPassword");
                }
                
            }
            catch
            {

            }
        }

        /// <summary>
        /// TextBox的游標位置發生變化時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Login_SelectionChanged(object sender, RoutedEventArgs e) {
            // Caret moves, from typing, clicks or arrow keys, keep the custom caret element in
            // step with the box's real caret.
            Class_Login.MoveCustomCaret(sender as System.Windows.Controls.TextBox, POP_Caret);
        }

        /// <summary>
        /// 當CheckBox值改變
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Changed(object sender, RoutedEventArgs e) {

            // IsChecked is a nullable bool, so only true creates the never-show file. Both false
            // and null delete it.
            if (POP_never_show_checkbox.IsChecked == true) {
                Class_Login.Create_Never_Show_File();
            }
            else {
                Class_Login.Delete_Never_Show_File();
            }
        }

        /// <summary>
        /// Login view關閉
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Login_Close_Click(object sender, RoutedEventArgs e) {
            // Both branches run the same teardown: stop the storyboard off platforms 10 and 11,
            // drop the cached create-account page, and rebuild the device page. When cmd_Login is
            // set, Send_CMD_GotoMainFunction is sent first, and the teardown happens only if
            // IsContainPage is true.
            ixleRex.C_Log.Print("Login_Close click");

            Class_Login.Popup_flag = false;
            if (Class_Login.cmd_Login)
            {
                Class_Login.Send_CMD_GotoMainFunction();
                if (Class_Login.IsContainPage)
                {
                    if (DataCenter.PlatformInfo.UI_Platform != 10 && DataCenter.PlatformInfo.UI_Platform != 11)
                    {
                        if (DataCenter._RegisterLogin._StoryBoard_Login != null)
                        {
                            DataCenter._RegisterLogin._StoryBoard_Login.Stop();
                        }
                    }

                    Class_Login.Popup_flag = false;
                    Class_Login._CreateAccount = null;

                    if (DataCenter._MyDevice == null)
                    {
                        DataCenter._MyDevice = new UC_MyDevice(false);
                    }
                    
                    // The canvas and both stacks are cleared before Devicer_UI, so the page
                    // refills from scratch instead of adding duplicates to earlier content.
                    DataCenter._MyDevice.Canvas_Main.Children.Clear();
                    DataCenter._MyDevice.stack_registeration.Children.Clear();
                    DataCenter._MyDevice.stack_device.Children.Clear();
                    DataCenter._MyDevice.Devicer_UI();
                    DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Collapsed;
                    Class_Login._Container.ReplaceUC(DataCenter._MyDevice);
                }
            }
            else
            {
                if (DataCenter.PlatformInfo.UI_Platform != 10 && DataCenter.PlatformInfo.UI_Platform != 11)
                {
                    if (DataCenter._RegisterLogin._StoryBoard_Login != null)
                    {
                        DataCenter._RegisterLogin._StoryBoard_Login.Stop();
                    }
                }

                Class_Login.Popup_flag = false;
                Class_Login._CreateAccount = null;

                if (DataCenter._MyDevice == null)
                {
                    DataCenter._MyDevice = new UC_MyDevice(false);
                }

                // Same rebuild as in the cmd_Login branch: the page is created only if missing,
                // cleared, refilled by Devicer_UI, and then swapped in with its popup collapsed.
                DataCenter._MyDevice.Canvas_Main.Children.Clear();
                DataCenter._MyDevice.stack_registeration.Children.Clear();
                DataCenter._MyDevice.stack_device.Children.Clear();
                DataCenter._MyDevice.Devicer_UI();
                DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Collapsed;
                Class_Login._Container.ReplaceUC(DataCenter._MyDevice);
            }
        }

        /// <summary>
        /// error
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Warning_Click(object sender, RoutedEventArgs e)
        {
            // Closes the no-network warning that the sign-in handlers show.
            ShowWarning.Visibility = Visibility.Collapsed;
        }
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // Drags whichever application window is currently active, found by scanning
            // Application.Current.Windows.
            Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
        }

        /// <summary>
        /// Toggles between shown and masked password. The bEeye flag decides which branch
        /// Password_TextChanged takes for the text written here.
        /// </summary>
        private void Eye_checkbox_Checked(object sender, RoutedEventArgs e)
        {
            if (eye_checkbox.IsChecked == true)
            {
                bEeye = true;
                // bEeye is set before the text changes, so the resulting TextChanged copies the
                // shown text back into POP_StrPassword instead of masking it.
                POP_login_password_textbox.Text = POP_StrPassword;
            }
            else
            {
                bEeye = false;
                if (POP_login_password_textbox.Text != (string)TryFindResource("T_String_Pwd"))
                {
                    // The plain text is saved before masking. The asterisk assignment below then
                    // runs with ChangeHidden set, so TextChanged leaves the hidden password alone.
                    POP_StrPassword = POP_login_password_textbox.Text;
                    string getPw = "";
                    
                    // Builds an asterisk string of the same length, for example "abc" gives "***",
                    // so the masked box and the hidden buffer stay char for char.
                    for (int i = 0; i < POP_login_password_textbox.Text.Length; i++)
                    {
                        getPw += "*";
                    }
                    ChangeHidden = true;
                    POP_login_password_textbox.Text = getPw;
                    ChangeHidden = false;
                }
            }
        }

        /// <summary>
        /// 清除Pop_Login所有資料
        /// </summary>
        public void ClearData()
        {
            // Writing the placeholder raises TextChanged, which skips placeholder text.
            // POP_StrPassword is therefore not touched here.
            POP_login_password_textbox.Text = (string)TryFindResource("T_String_Pwd");
            POP_login_password_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];

            POP_login_email_textbox.Text = (string)TryFindResource("T_String_Email");
            POP_login_email_textbox.Foreground = (SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"];
            POP_account_password_error.Visibility = Visibility.Collapsed;
        }

        private void POP_login_password_textbox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
        }
    }
}
