/*
 * Drives a WPF view that lists the user's registered devices, handles product registration
 * pop-ups, and opens the offer, warranty and survey pages in the browser. Devicer_UI is the
 * central rebuild routine: it reads login state from Class_Login and the device lists from
 * DataCenter, then fills stack_registeration with one banner followed by one UC_Device_Component
 * per entry. Most click handlers and TimerTick end by clearing the stacks and calling Devicer_UI
 * again. Shared state lives in static DataCenter members, notably _MyDevice (the active instance),
 * _st_Registration, _st_Login and the pending queue _notRegister. Pop-ups go through Transfer_ToUI
 * commands that show or hide the main window mask, and each show should be matched by a hide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Threading;
using System.Diagnostics;
using System.Management;
using ixleRex;
using static BriteRix.PelravelMemberCenterApi;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_MyDevice.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MyDevice : UserControl
    {
        /// <summary>
        /// Registration record handed to RegistryDone; TimerTick and Questionnaire_Click read its
        /// survey fields afterwards.
        /// </summary>
        private DataCenter.st_Registration data;
        public BriteRix.PelravelMemberCenterApi.pelravel_member_matchevent_data[] RedeemMatch;
        bool Device_ = false;
        /// <summary>
        /// Set by Devicer_UI to true when DataCenter._st_Registration holds at least one entry, and
        /// used there to pick a branch.
        /// </summary>
        bool Device_Registration = false;
        bool Device_NoLogin = false;
        private bool bDropbox = false;
        bool isSSDFound = false;
        bool isMNTFound = false;

        /// <summary>
        /// Record that ProductRegisteration_Click appends to DataCenter._notRegister and passes to
        /// the new UC_Product_Registration.
        /// </summary>
        DataCenter.st_Registration g_registration_data;
        List<DataCenter.st_Registration> list = new List<DataCenter.st_Registration>();

        /// <summary>
        /// Re-entry guards for the redeem handlers: each handler sets its flag on entry and clears
        /// it on exit, and does nothing while its flag is set.
        /// </summary>
        private bool bAdobeCC = false;
        private bool bAdobeAcobat = false;
        private bool bAdobePhoto = false;
        private bool bVoicemod = false;

        /// <summary>
        /// Per-offer cache of the URL opened last time; once non-empty, a later click reopens it
        /// without calling the service again.
        /// </summary>
        private string Adobe_Acobat_url = "";
        private string Adobe_Photo_url = "";
        private string Adobe_cc_url = "";

        /// <summary>
        /// Public switches, default true. When true the redeem handler first asks
        /// getUserToken_CheckCHK whether the redeem call should be made at all; when false it
        /// redeems directly.
        /// </summary>
        public bool NeedToCheckCHK_cc = true;
        public bool NeedToCheckCHK_Acobat = true;
        public bool NeedToCheckCHK_Photo = true;
        public UC_MyDevice(bool bThread)
        {
            // InitializeComponent must run first, because the resource lookups and the
            // Hyper_Warranty element used below come from the XAML.
            InitializeComponent();
            try
            {
                // The storyboard is stored on DataCenter so other code can reach it;
                // SetLoadingTransform looks it up again on every call.
                DataCenter.MyDevice_LoadingTransform = this.TryFindResource("MyDevice_LoadingTransform") as System.Windows.Media.Animation.Storyboard;
            }
            catch
            {
                ixleRex.C_Log.Print("Can't find LoadingTransform resources.");
            }

            #region Warranty HyperLink
            // The warranty link is built in code: its text is a resource string, its style a
            // resource style, and navigation is routed through Warranty_Hyperlink_RequestNavigate
            // so the quick-login URL can replace the plain NavigateUri.
            Run runTarget = new Run((String)this.TryFindResource("T_Extends_Warranty"));
            String uriString = "https://www.vendor.example/page/warranty";
            Hyperlink hyperLink = new Hyperlink(runTarget);
            hyperLink.NavigateUri = new Uri(uriString);
            hyperLink.Style = (Style)this.TryFindResource("Style_Hyperlink_Thanks");
            hyperLink.RequestNavigate += Warranty_Hyperlink_RequestNavigate;
            Hyper_Warranty.Inlines.Clear();
            Hyper_Warranty.Inlines.Add(hyperLink);
            // Copies this control's Visibility as it is at construction time; later changes to the
            // control do not flow to the link.
            Hyper_Warranty.Visibility = this.Visibility;
            #endregion
        }
        /// <summary>
        /// Sizes and places the header icon for the current UI platform, then clears the
        /// product-page command flag.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Reset first so that only the tall portrait layouts below shift StackIcon left by 50;
            // every other case keeps a zero margin.
            StackIcon.Margin = new Thickness(0, 0, 0, 0);
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case (int)ST_UI_PLATFORM.P_LanguageBox_800x480:
                case (int)ST_UI_PLATFORM.L_LanguageBox_1024x768:
                    Image_icon.Width = 50;
                    Image_icon.Height = 50;
                    Image_icon.Visibility = Visibility.Visible;
                    Image_icon.Margin = new Thickness(0, 45, 10, 0);
                    break;
                case (int)ST_UI_PLATFORM.L_1024x768:
                    Image_icon.Width = 145;
                    Image_icon.Height = 145;
                    Image_icon.Visibility = Visibility.Visible;
                    Image_icon.Margin = new Thickness(0, -15, 10, 0);
                    break;
                case (int)ST_UI_PLATFORM.P_LanguageBox_540x960:
                    Image_icon.Width = 200;
                    Image_icon.Height = 180;
                    Image_icon.Visibility = Visibility.Visible;
                    Image_icon.Margin = new Thickness(0, -25, 10, 0);
                    break;
                case (int)ST_UI_PLATFORM.P_Broadway_720x1280:
                case (int)ST_UI_PLATFORM.P_Chelsea_1080x1920:
                case (int)ST_UI_PLATFORM.P_WallStreet_1080x1920:
                case (int)ST_UI_PLATFORM.P_Wrigley_1080x1920:
                    Image_icon.Width = 200;
                    Image_icon.Height = 200;
                    Image_icon.Visibility = Visibility.Visible;
                    Image_icon.Margin = new Thickness(0, -63, 10, 0);
                    StackIcon.Margin = new Thickness(-50, 0, 0, 0);
                    break;
                // Any platform not listed hides the icon entirely, so its size and margin are left
                // unchanged.
                default:
                    Image_icon.Visibility = Visibility.Collapsed;
                    break;
            }
            // Cleared each time the control is loaded.
            Class_Login.cmd_ProductPage = false;
        }
        /// <summary>
        /// Shows or hides the loading overlay together with the main window mask and starts or
        /// stops the spinner storyboard. If the storyboard resource is not found the method does
        /// nothing at all, and any exception is swallowed.
        /// </summary>
        internal void SetLoadingTransform(Visibility _Visibility)
        {
            try
            {
                DataCenter.MyDevice_LoadingTransform = this.TryFindResource("MyDevice_LoadingTransform") as System.Windows.Media.Animation.Storyboard;
                if (DataCenter.MyDevice_LoadingTransform != null)
                {
                    if (_Visibility == Visibility.Collapsed)
                    {
                        // Collapsed hides the main mask; Visible and Hidden both show it, and the
                        // same value is applied to the overlay grid below.
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }
                    else
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }
                    // Acts on DataCenter._MyDevice, not on this, so calling it on a replaced
                    // instance changes the instance that is currently registered.
                    DataCenter._MyDevice.Grid_Loading_Mask.Visibility = _Visibility;
                    if (_Visibility == Visibility.Visible)
                    {
                        DataCenter.MyDevice_LoadingTransform.Begin();
                    }
                    else
                    {
                        DataCenter.MyDevice_LoadingTransform.Stop();
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Rebuilds the whole device view from shared login and registration state. Because it
        /// sleeps while waiting and wraps every UI change in Dispatcher.Invoke, it can run on a
        /// worker thread; when called from a UI event handler the Invoke calls run inline and the
        /// wait blocks that thread.
        /// </summary>
        public void Devicer_UI()
        {
            C_Log.Print("Devicer UI");
            // Waits for DataCenter.bWaitVGA, polling once per second. With the flag never set, now
            // is checked at 0 through 15, sleeping after each, and the loop breaks at 16, so the
            // wait is capped at about 16 seconds.
            int now = 0;
            while (true)
            {
                if (DataCenter.bWaitVGA || now > 15)
                {
                    C_Log.Print("Break While");
                    break;
                }
                now++;
                Thread.Sleep(1000);
            }
            C_Log.Print("IsMember:" + Class_Login._st_Account.isMember + "/LoginStatus:" + Class_Login.Check_Login_Status() + "/bMyDevice:" + DataCenter.bMyDevice);
            // Logged in but not yet a verified member, with bMyDevice false: only the email
            // verification panel is shown, the add button is hidden and the method returns without
            // building any device list.
            if ((Class_Login._st_Account.isMember == false) && (Class_Login.Check_Login_Status() == true) && (DataCenter.bMyDevice == false))
            {
                C_Log.Print("Verify email");
                Dispatcher.Invoke(() =>
                {
                    tb_VerifyEmail.Text = Class_Login._st_Account.csEmail;

                    // The overlay, its grid and the main mask are all hidden here, so the
                    // verification panel is usable right away.
                    DataCenter._MyDevice.SetLoadingTransform(Visibility.Collapsed);
                    DataCenter._MyDevice.Grid_Loading_Mask.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    grid_VerifyEmail.Visibility = Visibility.Visible;
                    btn_AddProduct.Visibility = Visibility.Collapsed;
                });
                return;

            }
            else
            {
                C_Log.Print("Done Verify email");
                Dispatcher.Invoke(() =>
                {
                    btn_AddProduct.Visibility = Visibility.Visible;
                    grid_VerifyEmail.Visibility = Visibility.Collapsed;
                });
            }
            // count starts as the registration count and is reused below; a null list counts as
            // zero registrations.
            int count = 0;
            if (DataCenter._st_Registration != null)
            {
                count = DataCenter._st_Registration.Count;
            }
            if (count == 0)
            {
                Device_Registration = false;
            }
            else
            {
                Device_Registration = true;
            }

            // No registered devices. The nested branches then choose between cached login entries,
            // a banner with the no-device message, or re-reading the registration list.
            if (Device_ == false && Device_Registration == false)
            {
                Dispatcher.Invoke(() =>
                {
                    NoDevice.Visibility = Visibility.Visible;
                    grid_Login.Visibility = Visibility.Collapsed;
                    T_Reg.Visibility = Visibility.Collapsed;
                });
                C_Log.Print("bMyDevice(1):" + DataCenter.bMyDevice);
                C_Log.Print("CheckLoginStatus(1):" + Class_Login.Check_Login_Status());
                // Logged out, or bMyDevice set: the registration stack is emptied before one of
                // the three cases below refills it.
                if (Class_Login.Check_Login_Status() == false || DataCenter.bMyDevice == true)
                {
                    Dispatcher.Invoke(() =>
                    {
                        NoDevice.Visibility = Visibility.Collapsed;
                        grid_Login.Visibility = Visibility.Collapsed;
                        T_Reg.Visibility = Visibility.Visible;
                        stack_registeration.Children.Clear();
                    });
                    // Logged out with cached entries in _st_Login: a banner followed by one card
                    // per cached entry, and NoDevice stays hidden.
                    if (DataCenter._st_Login.Count != 0 && Class_Login.Check_Login_Status() == false)
                    {
                        C_Log.Print("Loing Count != 0");
                        Dispatcher.Invoke(() =>
                        {
                            NoDevice.Visibility = Visibility.Collapsed;
                            T_Reg.Visibility = Visibility.Visible;

                            UC_Banner uc_banner = new UC_Banner(Class_Login.Check_Login_Status());
                            uc_banner.Height = 1090;
                            uc_banner.Width = 550;
                            uc_banner.Margin = new Thickness(0, 0, 60, 0);
                            stack_registeration.Children.Add(uc_banner);
                        });
                        // count is switched to the cached login list here, so the loop walks
                        // _st_Login, not the registrations.
                        count = DataCenter._st_Login.Count;
                        for (int i = 0; i < count; i++)
                        {
                            // Invoke is synchronous, so each lambda runs before i is incremented
                            // and reads the intended element.
                            Dispatcher.Invoke(() =>
                            {
                                UserControl uc = new UC_Device_Component(DataCenter._st_Login[i]);
                                uc.Height = 1090;
                                uc.Width = 550;
                                uc.Margin = new Thickness(0, 0, 60, 0);
                                stack_registeration.Children.Add(uc);
                            });
                        }
                    }
                    else if (DataCenter._st_Login.Count == 0 && Class_Login.Check_Login_Status() == false)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            NoDevice.Visibility = Visibility.Visible;
                            grid_Login.Visibility = Visibility.Collapsed;
                            stack_registeration.Children.Clear();
                            UC_Banner uc_banner = new UC_Banner(Class_Login.Check_Login_Status());
                            uc_banner.Height = 1090;
                            uc_banner.Width = 550;
                            uc_banner.Margin = new Thickness(0, 0, 60, 0);
                            stack_registeration.Children.Add(uc_banner);
                        });
                    }
                    else if (Device_Registration == false && Class_Login.Check_Login_Status() == true)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            NoDevice.Visibility = Visibility.Visible;
                            grid_Login.Visibility = Visibility.Collapsed;
                            T_Reg.Visibility = Visibility.Visible;
                            stack_registeration.Children.Clear();
                            UC_Banner uc_banner = new UC_Banner(Class_Login.Check_Login_Status());
                            uc_banner.Height = 1090;
                            uc_banner.Width = 550;
                            uc_banner.Margin = new Thickness(0, 0, 60, 0);
                            stack_registeration.Children.Add(uc_banner);
                        });
                    }
                    C_Log.Print("bMyDevice(2):" + DataCenter.bMyDevice);
                    // When bMyDevice is true the overlay is left as it is here.
                    if (DataCenter.bMyDevice == false)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            DataCenter._MyDevice.SetLoadingTransform(Visibility.Collapsed);
                        });
                    }
                }
                else
                {
                    // Logged in with bMyDevice false. Device_Registration was false on entry, so
                    // this re-reads the shared list; if it is still null or empty, the else below
                    // shows the no-device view.
                    if (DataCenter._st_Registration != null && DataCenter._st_Registration.Count != 0)
                    {
                        // Example: three registrations give a banner and three cards, each 550
                        // wide with a 60 right margin, in stack_registeration.
                        C_Log.Print("Have Device:" + DataCenter._st_Registration.Count);
                        Dispatcher.Invoke(() =>
                        {
                            NoDevice.Visibility = Visibility.Collapsed;
                            T_Reg.Visibility = Visibility.Visible;
                            UC_Banner uc_banner = new UC_Banner(Class_Login.Check_Login_Status());
                            uc_banner.Height = 1090;
                            uc_banner.Width = 550;
                            uc_banner.Margin = new Thickness(0, 0, 60, 0);
                            stack_registeration.Children.Add(uc_banner);
                        });
                        count = DataCenter._st_Registration.Count;
                        for (int i = 0; i < count; i++)
                        {
                            Dispatcher.Invoke(() =>
                            {
                                UserControl uc = new UC_Device_Component(DataCenter._st_Registration[i]);
                                uc.Height = 1090;
                                uc.Width = 550;
                                uc.Margin = new Thickness(0, 0, 60, 0);
                                stack_registeration.Children.Add(uc);
                            });
                        }
                    }
                    else
                    {
                        Dispatcher.Invoke(() =>
                        {
                            NoDevice.Visibility = Visibility.Visible;
                            grid_Login.Visibility = Visibility.Collapsed;
                            T_Reg.Visibility = Visibility.Visible;
                            stack_registeration.Children.Clear();
                            UC_Banner uc_banner = new UC_Banner(Class_Login.Check_Login_Status());
                            uc_banner.Height = 1090;
                            uc_banner.Width = 550;
                            uc_banner.Margin = new Thickness(0, 0, 60, 0);
                            stack_registeration.Children.Add(uc_banner);
                        });
                    }
                    // Runs through the dispatcher, so it touches UI elements on the UI thread
                    // whichever thread Devicer_UI was entered from.
                    Dispatcher.Invoke(() =>
                    {
                        DataCenter._MyDevice.SetLoadingTransform(Visibility.Collapsed);
                    });
                }
            }
            else
            {
                Dispatcher.Invoke(() =>
                {
                    NoDevice.Visibility = Visibility.Collapsed;
                    T_Reg.Visibility = Visibility.Visible;
                });

                // Logged out: the login grid is shown in place of the scroll list, unless cached
                // login entries exist, in which case those are listed instead.
                if (Class_Login.Check_Login_Status() == false)
                {
                    C_Log.Print("Status Logout");
                    Dispatcher.Invoke(() =>
                    {
                        grid_Login.Visibility = Visibility.Visible;
                        mydevice_scroll.Visibility = Visibility.Collapsed;
                    });
                    if (DataCenter._st_Login.Count != 0)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            grid_Login.Visibility = Visibility.Collapsed;
                            mydevice_scroll.Visibility = Visibility.Visible;
                            UC_Banner uc_banner = new UC_Banner(Class_Login.Check_Login_Status());
                            uc_banner.Height = 1090;
                            uc_banner.Width = 550;
                            uc_banner.Margin = new Thickness(0, 0, 60, 0);
                            stack_registeration.Children.Add(uc_banner);
                        });
                        count = DataCenter._st_Login.Count;
                        for (int i = 0; i < count; i++)
                        {
                            Dispatcher.Invoke(() =>
                            {
                                UserControl uc = new UC_Device_Component(DataCenter._st_Login[i]);
                                uc.Height = 1090;
                                uc.Width = 550;
                                uc.Margin = new Thickness(0, 0, 60, 0);
                                stack_registeration.Children.Add(uc);
                            });
                        }
                    }
                }
                else
                {
                    // Logged in: a banner plus one card per registration, using the count taken
                    // from _st_Registration at the top of the method.
                    C_Log.Print("Status Login");
                    Dispatcher.Invoke(() =>
                    {
                        grid_Login.Visibility = Visibility.Collapsed;
                        mydevice_scroll.Visibility = Visibility.Visible;
                        UC_Banner uc_banner = new UC_Banner(Class_Login.Check_Login_Status());
                        uc_banner.Height = 1090;
                        uc_banner.Width = 550;
                        uc_banner.Margin = new Thickness(0, 0, 60, 0);
                        stack_registeration.Children.Add(uc_banner);
                    });
                    for (int i = 0; i < count; i++)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            UserControl uc = new UC_Device_Component(DataCenter._st_Registration[i]);
                            uc.Height = 1090;
                            uc.Width = 550;
                            uc.Margin = new Thickness(0, 0, 60, 0);
                            stack_registeration.Children.Add(uc);
                        });
                    }
                    // Registers this instance as the active one before hiding the overlay, because
                    // SetLoadingTransform works through DataCenter._MyDevice.
                    DataCenter._MyDevice = this;
                    Dispatcher.Invoke(() =>
                    {
                        DataCenter._MyDevice.SetLoadingTransform(Visibility.Collapsed);
                    });
                }
            }
        }

        /// <summary>
        /// Stores the finished registration and starts a one-shot 3-second DispatcherTimer;
        /// TimerTick then shows either the survey thank-you panel or a rebuilt device list.
        /// </summary>
        public void RegistryDone(DataCenter.st_Registration ss)
        {
            data = ss;
            System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(3.0);
            timer.Tick += TimerTick;
            timer.Start();
        }
        /// <summary>
        /// Runs on the UI thread as a DispatcherTimer tick. Stopping the timer and detaching the
        /// handler first makes it fire only once per RegistryDone call.
        /// </summary>
        private void TimerTick(object sender, EventArgs e)
        {
            C_Log.Print("TimerTick(1)");
            var timer = (System.Windows.Threading.DispatcherTimer)sender;
            C_Log.Print("TimerTick(2)");
            timer.Stop();
            C_Log.Print("TimerTick(3)");
            timer.Tick -= TimerTick;
            C_Log.Print("TimerTick(4)");
            try
            {
                try
                {
                    // Drops the head of the pending queue: ProductRegisteration_Click and
                    // AddProduct_Click append to its end, so a completed registration removes the
                    // oldest entry. An empty queue is left as is.
                    if (DataCenter._notRegister == null)
                    {
                        DataCenter._notRegister = new List<DataCenter.st_Registration>();
                    }
                    if (DataCenter._notRegister.Count != 0)
                    {
                        DataCenter._notRegister.RemoveAt(0);
                    }
                }
                catch (Exception ex) { C_Log.Print("TimerTick(19)" + ex.ToString()); }

                C_Log.Print("TimerTick(5)");
                DataCenter._MyDevice.ShowRegistryComplete.Visibility = Visibility.Collapsed;
                C_Log.Print("TimerTick(6)");
                // have_survey is either null, the literal "false", or a value that
                // Questionnaire_Click later opens as a page. Example: "false" skips the thank-you
                // panel and rebuilds the list at once.
                if (data.have_survey != null && data.have_survey != "false")
                {
                    C_Log.Print("TimerTick(7)");
                    // Only the exact strings "false" and "true" change the text; any other value
                    // keeps whatever Enjoy_Benefits2 already shows.
                    if (data.free_warranty_with_survey == "false")
                    {
                        C_Log.Print("TimerTick(8)");
                        Enjoy_Benefits2.Text = (string)this.TryFindResource("T_Enjoy_Benefits2_1");
                        C_Log.Print("TimerTick(9)");
                    }
                    else if (data.free_warranty_with_survey == "true")
                    {
                        C_Log.Print("TimerTick(10)");
                        Enjoy_Benefits2.Text = (string)this.TryFindResource("T_Enjoy_Benefits2_2");
                        C_Log.Print("TimerTick(11)");
                    }
                    C_Log.Print("TimerTick(12)");
                    DataCenter._MyDevice.ShowRegistryThank.Visibility = Visibility.Visible;
                    C_Log.Print("TimerTick(13)");
                }
                else
                {
                    C_Log.Print("TimerTick(14)");
                    // Clears the pop-up canvas and both stacks before Devicer_UI, which appends to
                    // stack_registeration and would otherwise duplicate cards.
                    DataCenter._MyDevice.Canvas_Main.Children.Clear();
                    C_Log.Print("TimerTick(15)");
                    stack_registeration.Children.Clear();
                    C_Log.Print("TimerTick(16)");
                    stack_device.Children.Clear();
                    C_Log.Print("TimerTick(17)");
                    // Called on the UI thread here, so its bVGA wait runs inline on that thread.
                    Devicer_UI();
                    C_Log.Print("TimerTick(18)");
                }
            }
            catch { }
            C_Log.Print("TimerTick(19)");
        }

        /// <summary>
        /// Shows the main mask and the warning panel with the given text; WarningClose_Click is the
        /// matching close that hides the mask again.
        /// </summary>
        public void Show_Warning(string text)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            MyDevice_warning_text.Text = text;
            Image_Warning.Visibility = Visibility.Visible;
            MyDevice_ShowWarning.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Opens the warranty page through a quick-login URL built from the user's token, falling
        /// back to the plain page when the service returns null or empty. Failures, including a
        /// failed browser launch, are swallowed.
        /// </summary>
        private void Extends_Warranty_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string url = DataCenter._api.getUserTokenQuickLogin("https://www.vendor.example/page/warranty", "MyDevice_Warranty2");
                if (string.IsNullOrEmpty(url))
                {
                    Process.Start("https://www.vendor.example/page/warranty");
                }
                else
                {
                    Process.Start(url);
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Same pattern as Extends_Warranty_Click for the constructor-built hyperlink, but with its
        /// own tag string passed to getUserTokenQuickLogin.
        /// </summary>
        public void Warranty_Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                string url = DataCenter._api.getUserTokenQuickLogin("https://www.vendor.example/page/warranty", "MyDevcie_Warranty1");
                if (string.IsNullOrEmpty(url))
                {
                    Process.Start("https://www.vendor.example/page/warranty");
                }
                else
                {
                    Process.Start(url);
                }
            }
            catch 
            {
            }
        }
        /// <summary>
        /// Hides the mask, opens the survey page when one is set (through quick-login if a URL
        /// comes back, otherwise the raw have_survey value), then rebuilds the list. Unlike
        /// Temporaily_Click, Canvas_Main is not cleared here.
        /// </summary>
        private void Questionnaire_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("Questionnaire click");
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            if (data.have_survey != null && data.have_survey != "false")
            {
                try
                {
                    string url = DataCenter._api.getUserTokenQuickLogin(data.have_survey, "MyDevice_Quest1");
                    if (string.IsNullOrEmpty(url))
                    {
                        Process.Start(data.have_survey);
                    }
                    else
                    {
                        Process.Start(url);
                    }

                }
                catch
                {

                }
            }
            // Hidden keeps the panel's layout space, unlike the Collapsed used elsewhere in this
            // control.
            ShowRegistryThank.Visibility = Visibility.Hidden;
            stack_registeration.Children.Clear();
            stack_device.Children.Clear();
            Devicer_UI();
        }

        /// <summary>
        /// Dismisses the thank-you panel without opening the survey and rebuilds the device list
        /// from empty containers.
        /// </summary>
        private void Temporaily_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            ShowRegistryThank.Visibility = Visibility.Hidden;
            DataCenter._MyDevice.Canvas_Main.Children.Clear();
            stack_registeration.Children.Clear();
            stack_device.Children.Clear();
            Devicer_UI();
        }
        private void WarningClose_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            MyDevice_ShowWarning.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Shows the mask, then either routes a logged-out user to the login pop-up or opens a
        /// registration form for g_registration_data inside this control's pop-up canvas.
        /// </summary>
        private void ProductRegisteration_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

            if (Class_Login.Check_Login_Status() == false)
            {
                DataCenter._RegisterLogin.Pop_Login.Visibility = Visibility.Visible;
                Class_Login._Container.ReplaceUC(DataCenter._RegisterLogin);
            }
            else
            {
                // The container is switched to the active MyDevice instance before the form is
                // placed on that instance's canvas.
                Class_Login._Container.ReplaceUC(DataCenter._MyDevice);
                Class_Login.CheckProductAdd = true;
                if (DataCenter._notRegister == null)
                {
                    DataCenter._notRegister = new List<DataCenter.st_Registration>();
                }
                // The record is queued here; TimerTick later removes the queue head after
                // RegistryDone.
                DataCenter._notRegister.Add(g_registration_data);

                DataCenter._Product_Registration = new UC_Product_Registration(g_registration_data, true);
                DataCenter._MyDevice.Canvas_Main.Children.Clear();
                DataCenter._MyDevice.Canvas_Main.Children.Add(DataCenter._Product_Registration);
                DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Sets Popup_flag and swaps the container to the register/login view with its login pop-up
        /// visible.
        /// </summary>
        private void Login_Click(object sender, RoutedEventArgs e)
        {
            Class_Login.Popup_flag = true;
            DataCenter._RegisterLogin.Pop_Login.Visibility = Visibility.Visible;
            Class_Login._Container.ReplaceUC(DataCenter._RegisterLogin);
        }

        /// <summary>
        /// Re-checks the account with the server and, once membership is confirmed, reloads product
        /// data and rebuilds the list. The button is disabled and a wait cursor shown meanwhile; on
        /// the failure path both are restored before returning.
        /// </summary>
        private void Verify_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            button_Refresh.IsEnabled = false;
            bool ret = false;
            if (Class_Login._st_Account.csLoginPlatform.Equals("default"))
            {
                // Accounts with the "default" login platform verify with email and MD5 password,
                // with an empty id and an empty social list.
                ret = DataCenter._api.getUserToken_VerifyLogin(Class_Login._st_Account.csEmail, Class_Login._st_Account.csMD5Password, "default", "", new List<Class_User.FacebookInfo>());
            }
            else
            {
                // For other login platforms the call's return value is not read: ret is set to
                // true and the account is marked as a member either way.
                DataCenter._api.getUserToken_VerifyLogin(Class_Login._st_Account.csEmail, "", Class_Login._st_Account.csLoginPlatform, Class_Login._st_Account.csId, Class_Login._st_Account.facebookList);
                ret = true;
                Class_Login._st_Account.isMember = true;

            }

            if (ret == false)
            {
                button_Refresh.IsEnabled = true;
                Mouse.OverrideCursor = Cursors.Arrow;
                return;
            }
            if (Class_Login._st_Account.isMember == true)
            {
                DB.Create_DB_My_Device();
                if (Class_Product.GetProductInformation())
                {
                    // FindAll is called directly on _st_Registration, so that list must be set
                    // whenever GetProductInformation returns true. The result replaces the pending
                    // queue with every unregistered entry.
                    DataCenter._notRegister = DataCenter._st_Registration.FindAll(
                            delegate(DataCenter.st_Registration s) { return s.bIsRegistered == false; });
                    bool b = false;
                    if (DataCenter._notRegister != null && DataCenter._notRegister.Count != 0)
                        b = true;
                    // The status file records whether any unregistered device remains; for example
                    // two unregistered entries write true, none write false.
                    Class_Login.Create_Login_Status_File(b);
                    Devicer_UI();
                }
            }
            button_Refresh.IsEnabled = true;
            // Sleeps one second on the UI thread before the cursor returns to the arrow.
            Thread.Sleep(1000);
            Mouse.OverrideCursor = Cursors.Arrow;
        }
        /// <summary>
        /// Clears the login flags at once, then queues the rest of the logout on the container's
        /// dispatcher: the server logout, the local logout, closing the pop window, and swapping in
        /// a freshly built UC_MyDevice.
        /// </summary>
        private void ExecuteLogoutProcess()
        {
            Class_Login.bLogin = false;
            Class_Login.bLoginflog = true;
            DataCenter.Login_SendData = false;

            // BeginInvoke returns immediately, so the log line below is written before the queued
            // work runs.
            Class_Login._Container.Dispatcher.BeginInvoke(new Action(
            () =>
            {
                DataCenter._MyDevice.SetLoadingTransform(Visibility.Collapsed);
                Class_Login.Send_CMD_Logout();
                Class_Login.logout();
                DataCenter._W_RegisterPopContent.Close_Window();
                Class_Login.Popup_flag = false;
                // A new instance replaces DataCenter._MyDevice and is built with Devicer_UI before
                // being placed in the container.
                DataCenter._MyDevice = new UC_MyDevice(false);
                DataCenter._MyDevice.Devicer_UI();
                Class_Login._Container.ReplaceUC(DataCenter._MyDevice);
            }));
            C_Log.Print("Send Logout(1)");
        }

        private void Website_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // LCID 2052 is Chinese (Simplified, PRC); that display language opens the regional
                // site, every other LCID opens the main site.
                if (DataCenter.PlatformInfo.DisplayLCID == 2052) Process.Start("https://cn.vendor.example/");
                else Process.Start("https://www.vendor.example/");
            }
            catch
            {
            }
        }
        /// <summary>
        /// Asks the server to resend the verification mail, passing the MD5 password for "default"
        /// accounts and the social id otherwise, then holds the wait cursor for one second.
        /// </summary>
        private void Resend_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            if (Class_Login._st_Account.csLoginPlatform.Equals("default"))
            {
                Class_WebAPI.Verify(Class_Login._st_Account.csEmail, Class_Login._st_Account.csMD5Password, Class_Login._st_Account.csLanguageCodes);
            }
            else
            {
                Class_WebAPI.Verify(Class_Login._st_Account.csEmail, Class_Login._st_Account.csId, Class_Login._st_Account.csLanguageCodes);
            }
            Thread.Sleep(1000);
            Mouse.OverrideCursor = Cursors.Arrow;
        }
        /// <summary>
        /// Shows the mask, then opens a blank registration form of type OTHER. A logged-out user is
        /// sent to login instead, and with no internet connection a warning is shown.
        /// </summary>
        private void AddProduct_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

            // Reads the Login_Status field, whereas the other handlers call Check_Login_Status().
            if (Class_Login.Login_Status == false)
            {
                DataCenter._RegisterLogin.Pop_Login.Visibility = Visibility.Visible;
                Class_Login._Container.ReplaceUC(DataCenter._RegisterLogin);
                return;
            }

            DataCenter.st_Registration st_data = new DataCenter.st_Registration();
            if (Class_Login.Check_Internet_Conn() == false)
            {
                C_Log.Print("NoNetwork");
                // Offline: the warning goes to both this view and the register pop window, an
                // empty UserControl takes the canvas, and the pop-up stack is cleared before
                // returning, so no record is queued.
                DataCenter._MyDevice.Show_Warning((string)this.TryFindResource("T_String_No_Network"));
                DataCenter._MyDevice.Canvas_Main.Children.Clear();
                DataCenter._MyDevice.Canvas_Main.Children.Add(new UserControl());
                DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Visible;
                DataCenter._W_RegisterPopContent.Show_Warning((string)this.TryFindResource("T_String_No_Network"));
                Class_Login._PopWindow_Stack.Clear();
                return;
            }
            DataCenter._MyDevice.Canvas_Main.Children.Clear();
            if (DataCenter._notRegister == null)
            {
                DataCenter._notRegister = new List<DataCenter.st_Registration>();
            }
            // The new record is appended to the pending queue before the form is created, matching
            // the order used in ProductRegisteration_Click.
            st_data.type = DataCenter.REGISTER_PRODUCT_TYPE.OTHER;
            DataCenter._notRegister.Add(st_data);
            DataCenter._Product_Registration = new UC_Product_Registration(st_data, true);
            Class_Login.CheckProductAdd = true;
            DataCenter._MyDevice.Canvas_Main.Children.Add(DataCenter._Product_Registration);
            DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Hides the main mask together with the redeem panel.
        /// </summary>
        private void Close_Redeem_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            ShowRedeem.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Opens the redeem page for this offer. The first successful click caches the opened URL,
        /// so later clicks reopen it without calling the service.
        /// </summary>
        private void Redeem_CC_Click(object sender, RoutedEventArgs e)
        {
            if (bAdobeCC == false)
            {
                bAdobeCC = true;
                string reason = "";
                // Two usage events are sent on every click, including clicks that only reopen the
                // cached URL; the second includes text_adobe_cc.Tag.
                DataCenter.Send_ActionData("My Device_Adobe_Click");
                DataCenter.Send_ActionData("My Device_Adobe_" + text_adobe_cc.Tag.ToString());
                if (string.IsNullOrEmpty(this.Adobe_cc_url))
                {
                    if (NeedToCheckCHK_cc)
                    {
                        // Grid_cc.Tag is the key for the check. A null token opens the fallback
                        // landing page, is_chk true goes on to the redeem call, and any other
                        // answer opens the same fallback page.
                        pelravel_member_user_token token = DataCenter._api.getUserToken_CheckCHK(Grid_cc.Tag.ToString());
                        if (token == null)
                        {
                            Process.Start("https://www.vendor.example/Landing/adobe-cc-offer");

                            this.Adobe_cc_url = "https://www.vendor.example/Landing/adobe-cc-offer";
                        }
                        else if (token.data.is_chk)
                        {
                            string uuid = Class_Login.GetUUIDValue();
                            pelravel_member_redeemevent_data[] data = DataCenter._api.getRedeem_redeemevent(btn_adobe_cc_Redeem.Tag.ToString(), Grid_cc.Tag.ToString(), out reason, uuid);
                            // A null result whose reason mentions "uuid" in any letter case
                            // triggers one retry with the UUID read from WMI
                            // Win32_ComputerSystemProduct. If WMI returns several rows the last
                            // one wins, and a WMI failure leaves an empty string.
                            if (data == null && reason.ToLower().Contains("uuid"))
                            {
                                string uuid_new = "";
                                try
                                {
                                    ManagementObjectSearcher searcher =
                new ManagementObjectSearcher("Select UUID From Win32_ComputerSystemProduct");

                                    foreach (ManagementObject share in searcher.Get())
                                    {
                                        uuid_new = share["UUID"].ToString();
                                    }
                                }
                                catch { }
                                // Waits five seconds on the calling thread before the retry.
                                System.Threading.Thread.Sleep(5000);
                                data = DataCenter._api.getRedeem_redeemevent(btn_adobe_cc_Redeem.Tag.ToString(), Grid_cc.Tag.ToString(), out reason, uuid_new);
                            }
                            try
                            {
                                // If redeeming still failed, data is null or empty, the exception
                                // is swallowed, nothing opens and the cache stays empty, so the
                                // next click tries the service again.
                                Process.Start(data[0].url);

                                this.Adobe_cc_url = data[0].url;
                            }
                            catch { }
                        }
                        else
                        {
                            Process.Start("https://www.vendor.example/Landing/adobe-cc-offer");

                            this.Adobe_cc_url = "https://www.vendor.example/Landing/adobe-cc-offer";
                        }
                    }
                    else
                    {
                        // Check disabled: redeem directly with the same retry rule as above.
                        string uuid = Class_Login.GetUUIDValue();
                        pelravel_member_redeemevent_data[] data = DataCenter._api.getRedeem_redeemevent(btn_adobe_cc_Redeem.Tag.ToString(), Grid_cc.Tag.ToString(), out reason, uuid);
                        if (data == null && reason.ToLower().Contains("uuid"))
                        {
                            string uuid_new = "";
                            try
                            {
                                ManagementObjectSearcher searcher =
    new ManagementObjectSearcher("Select UUID From Win32_ComputerSystemProduct");

                                foreach (ManagementObject share in searcher.Get())
                                {
                                    uuid_new = share["UUID"].ToString();
                                }
                            }
                            catch { }
                            System.Threading.Thread.Sleep(5000);
                            data = DataCenter._api.getRedeem_redeemevent(btn_adobe_cc_Redeem.Tag.ToString(), Grid_cc.Tag.ToString(), out reason, uuid_new);
                        }
                        try
                        {
                            Process.Start(data[0].url);

                            this.Adobe_cc_url = data[0].url;
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    // Cached path: only reopens the stored URL.
                    try
                    {
                        Process.Start(this.Adobe_cc_url);
                    }
                    catch
                    {

                    }
                }
                bAdobeCC = false;
            }
        }
        /// <summary>
        /// Same flow as Redeem_CC_Click using the acrobat tags, guard flag and cache field. Here
        /// the fallback page for a null token is opened inside a try, so a launch failure is
        /// swallowed.
        /// </summary>
        private void Redeem_Acrobat_Click(object sender, RoutedEventArgs e)
        {
            if (bAdobeAcobat == false)
            {
                bAdobeAcobat = true;
                string reason = "";
                DataCenter.Send_ActionData("My Device_Adobe_Click");
                DataCenter.Send_ActionData("My Device_Adobe_" + text_adobe_acrobat.Tag.ToString());
                if (string.IsNullOrEmpty(this.Adobe_Acobat_url))
                {
                    if (NeedToCheckCHK_Acobat)
                    {
                        pelravel_member_user_token token = DataCenter._api.getUserToken_CheckCHK(Grid_Acobat.Tag.ToString());
                        if (token == null)
                        {
                            try
                            {
                                Process.Start("https://www.vendor.example/Landing/adobe-cc-offer");

                                this.Adobe_Acobat_url = "https://www.vendor.example/Landing/adobe-cc-offer";
                            }
                            catch
                            {

                            }
                        }
                        else if (token.data.is_chk)
                        {
                            string uuid = Class_Login.GetUUIDValue();
                            // On a "uuid" failure this branch waits five seconds before retrying
                            // with the WMI UUID.
                            pelravel_member_redeemevent_data[] data = DataCenter._api.getRedeem_redeemevent(btn_adobe_acrobat_Redeem.Tag.ToString(), Grid_Acobat.Tag.ToString(), out reason, uuid);
                            if (data == null && reason.ToLower().Contains("uuid"))
                            {
                                string uuid_new = "";
                                try
                                {
                                    ManagementObjectSearcher searcher =
new ManagementObjectSearcher("Select UUID From Win32_ComputerSystemProduct");

                                    foreach (ManagementObject share in searcher.Get())
                                    {
                                        uuid_new = share["UUID"].ToString();
                                    }
                                }
                                catch { }
                                System.Threading.Thread.Sleep(5000);
                                data = DataCenter._api.getRedeem_redeemevent(btn_adobe_acrobat_Redeem.Tag.ToString(), Grid_Acobat.Tag.ToString(), out reason, uuid_new);
                            }
                            
                            try
                            {
                                Process.Start(data[0].url);

                                this.Adobe_Acobat_url = data[0].url;
                            }
                            catch { }
                        }
                        else
                        {
                            Process.Start("https://www.vendor.example/Landing/adobe-cc-offer");

                            this.Adobe_Acobat_url = "https://www.vendor.example/Landing/adobe-cc-offer";
                        }
                    }
                    else
                    {
                        // Check disabled: redeem directly; this branch retries with the WMI UUID
                        // without the five-second wait.
                        string uuid = Class_Login.GetUUIDValue();
                        pelravel_member_redeemevent_data[] data = DataCenter._api.getRedeem_redeemevent(btn_adobe_acrobat_Redeem.Tag.ToString(), Grid_Acobat.Tag.ToString(), out reason, uuid);
                        if (data == null && reason.ToLower().Contains("uuid"))
                        {
                            string uuid_new = "";
                            try
                            {
                                ManagementObjectSearcher searcher =
            new ManagementObjectSearcher("Select UUID From Win32_ComputerSystemProduct");

                                foreach (ManagementObject share in searcher.Get())
                                {
                                    uuid_new = share["UUID"].ToString();
                                }
                            }
                            catch { }
                            data = DataCenter._api.getRedeem_redeemevent(btn_adobe_acrobat_Redeem.Tag.ToString(), Grid_Acobat.Tag.ToString(), out reason, uuid_new);
                        }
                        try
                        {
                            Process.Start(data[0].url);

                            this.Adobe_Acobat_url = data[0].url;
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    try
                    {
                        Process.Start(this.Adobe_Acobat_url);
                    }
                    catch
                    {

                    }
                }

                bAdobeAcobat = false;
            }
        }
        /// <summary>
        /// Same flow as Redeem_Acrobat_Click using the photo tags, guard flag and cache field,
        /// including the guarded fallback for a null token.
        /// </summary>
        private void Redeem_Photo_Click(object sender, RoutedEventArgs e)
        {
            if (bAdobePhoto == false)
            {
                bAdobePhoto = true;
                string reason = "";
                DataCenter.Send_ActionData("My Device_Adobe_Click");
                DataCenter.Send_ActionData("My Device_Adobe_" + text_adobe_photo.Tag.ToString());
                if (string.IsNullOrEmpty(this.Adobe_Photo_url))
                {
                    if (NeedToCheckCHK_Photo)
                    {
                        pelravel_member_user_token token = DataCenter._api.getUserToken_CheckCHK(Grid_Photo.Tag.ToString());
                        if (token == null)
                        {
                            try
                            {
                                Process.Start("https://www.vendor.example/Landing/adobe-cc-offer");

                                this.Adobe_Photo_url = "https://www.vendor.example/Landing/adobe-cc-offer";
                            }
                            catch
                            {

                            }
                        }
                        else if (token.data.is_chk)
                        {
                            string uuid = Class_Login.GetUUIDValue();
                            // The checked branch waits five seconds before the UUID retry.
                            pelravel_member_redeemevent_data[] data = DataCenter._api.getRedeem_redeemevent(btn_adobe_photo_Redeem.Tag.ToString(), Grid_Photo.Tag.ToString(), out reason, uuid);
                            if (data == null && reason.ToLower().Contains("uuid"))
                            {
                                string uuid_new = "";
                                try
                                {
                                    ManagementObjectSearcher searcher =
new ManagementObjectSearcher("Select UUID From Win32_ComputerSystemProduct");

                                    foreach (ManagementObject share in searcher.Get())
                                    {
                                        uuid_new = share["UUID"].ToString();
                                    }
                                }
                                catch { }
                                System.Threading.Thread.Sleep(5000);
                                data = DataCenter._api.getRedeem_redeemevent(btn_adobe_photo_Redeem.Tag.ToString(), Grid_Photo.Tag.ToString(), out reason, uuid_new);
                            }
                            try
                            {
                                Process.Start(data[0].url);

                                this.Adobe_Photo_url = data[0].url;
                            }
                            catch { }
                        }
                        else
                        {
                            Process.Start("https://www.vendor.example/Landing/adobe-cc-offer");

                            this.Adobe_Photo_url = "https://www.vendor.example/Landing/adobe-cc-offer";
                        }
                    }
                    else
                    {
                        // Check disabled: redeem directly, retrying with the WMI UUID without any
                        // wait.
                        string uuid = Class_Login.GetUUIDValue();
                        pelravel_member_redeemevent_data[] data = DataCenter._api.getRedeem_redeemevent(btn_adobe_photo_Redeem.Tag.ToString(), Grid_Photo.Tag.ToString(), out reason, uuid);
                        if (data == null && reason.ToLower().Contains("uuid"))
                        {
                            string uuid_new = "";
                            try
                            {
                                ManagementObjectSearcher searcher =
            new ManagementObjectSearcher("Select UUID From Win32_ComputerSystemProduct");

                                foreach (ManagementObject share in searcher.Get())
                                {
                                    uuid_new = share["UUID"].ToString();
                                }
                            }
                            catch { }
                            data = DataCenter._api.getRedeem_redeemevent(btn_adobe_photo_Redeem.Tag.ToString(), Grid_Photo.Tag.ToString(), out reason, uuid_new);
                        }
                        try
                        {
                            Process.Start(data[0].url);

                            this.Adobe_Photo_url = data[0].url;
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    try
                    {
                        Process.Start(this.Adobe_Photo_url);
                    }
                    catch
                    {

                    }
                }

                bAdobePhoto = false;
            }
        }
        /// <summary>
        /// Refreshes the support state, reads the combination string, logs it as a usage event and
        /// opens the offer landing page with that string appended as-is as its link parameter.
        /// Nothing is cached, so each click builds the URL again.
        /// </summary>
        private void Redeem_Dropbox_Click(object sender, RoutedEventArgs e)
        {
            Class_Login.IsSupportDropbox_Change();
            string comb = Class_Login.GetDropboxComb();
            DataCenter.Send_ActionData("My Device_Dropbox_" + comb);
            string url = "";
            url = "https://www.vendor.example/Landing/dropbox-offer-for-download?link=" + comb;

            C_Log.Print("Link (2):" + url);

            try
            {
                Process.Start(url);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Opens the partner page through a quick-login URL, falling back to the plain page when no
        /// URL comes back; failures are swallowed.
        /// </summary>
        private void Voicemode_Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string url = DataCenter._api.getUserTokenQuickLogin("https://www.voicemod.net/pelravel", "MyDevice_Voicemod");
                if (string.IsNullOrEmpty(url))
                {
                    Process.Start("https://www.voicemod.net/pelravel");
                }
                else
                {
                    Process.Start(url);
                }

            }
            catch
            {

            }
        }
        /// <summary>
        /// Redeems a code instead of opening a page: the result's code is shown in the code panel,
        /// which replaces the redeem panel.
        /// </summary>
        private void Redeem_Voicemod_Click(object sender, RoutedEventArgs e)
        {
            if (bVoicemod == false)
            {
                bVoicemod = true;
                string reason = "";
                DataCenter.Send_ActionData("My Device_Voicemod_Click");
                DataCenter.Send_ActionData("My Device_Voicemod_" + text_Voicemod.Tag.ToString());

                string uuid = Class_Login.GetUUIDValue();
                pelravel_member_redeemevent_data[] data = DataCenter._api.getRedeem_redeemevent(btn_Voicemod_Redeem.Tag.ToString(), Grid_Voicemod.Tag.ToString(), out reason, uuid);
                // Same "uuid" retry rule as the other redeem handlers, with no wait before the
                // second call.
                if (data == null && reason.ToLower().Contains("uuid"))
                {
                    string uuid_new = "";
                    try
                    {
                        ManagementObjectSearcher searcher =
    new ManagementObjectSearcher("Select UUID From Win32_ComputerSystemProduct");

                        foreach (ManagementObject share in searcher.Get())
                        {
                            uuid_new = share["UUID"].ToString();
                        }
                    }
                    catch { }
                    data = DataCenter._api.getRedeem_redeemevent(btn_Voicemod_Redeem.Tag.ToString(), Grid_Voicemod.Tag.ToString(), out reason, uuid_new);
                }

                // The code panel is shown even when redeeming failed; with null or empty data the
                // text assignment throws, the exception is swallowed and the previous text stays.
                MyDevice_ShowVoicemod.Visibility = Visibility.Visible;
                ShowRedeem.Visibility = Visibility.Collapsed;

                try
                {
                    T_Voicemode_Code.Text = data[0].code;
                }
                catch
                {
                }
            }
            // Cleared outside the guard block, so the flag is false after every call.
            bVoicemod = false;
        }


        /// <summary>
        /// Hides only the code panel and leaves the main mask as it is.
        /// </summary>
        private void VoicemodClose_Click(object sender, RoutedEventArgs e)
        {
            MyDevice_ShowVoicemod.Visibility = Visibility.Collapsed;
        }
    }
}
