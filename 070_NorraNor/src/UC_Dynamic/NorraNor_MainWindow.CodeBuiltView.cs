/*
 * Builds this user control's whole visual tree in code. InitializeComponent creates one root Grid
 * and stacks several layers on it: the internet wizard, the main page (login page, side menu and
 * content panels), and then the dialogs and overlays. It also wires each control's events to
 * handlers in other parts of this partial class. The fields keep references to the controls so
 * those handlers can switch their Visibility and read or write their values. Each call builds a
 * fresh tree and subscribes every handler again, so it should run once per instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Wizard layer, the first child of the root and collapsed at start. Its reconnect sub-grid
        /// is also collapsed, so showing the wizard alone does not show the reconnect prompt.
        /// </summary>
        internal Grid gr_PELRAVELRouter_InternetWizard;
        internal TextBlock tb_PELRAVELRouter_InternetWizard_title;
        internal Button bt_PELRAVELRouter_InternetWizard_Close;
        internal Grid gr_PELRAVELRouter_InternerWizard_child;
        internal Grid gr_PELRAVELRouter_InternetWizard_Reconnect;
        internal Button bt_PELRAVELRouter_InternetWizard_Reconnect_reconnect;
        internal Button bt_PELRAVELRouter_InternetWizard_Reconnect_Ignore;
        /// <summary>
        /// Hosts the login page, the menu and the content area. None of them sets a Grid row or
        /// column, so all three share cell 0,0 and overlap; their Visibility decides what the user
        /// sees.
        /// </summary>
        internal Grid gr_PELRAVELRouter_MainPage;
        internal Grid gr_PELRAVELRouter_LoginPage;
        internal Grid gr_PELRAVELRouter_Login_Left;
        internal TextBlock tb_PELRAVELRouter_Login_title;
        internal Grid gr_PELRAVELRouter_Login_Left_model;
        internal TextBlock tb_PELRAVELRouter_Login_title_Router;
        /// <summary>
        /// ScrollViewer is a ContentControl rather than a Panel, so its child grid is assigned to
        /// Content instead of going through AddChild. The same pattern recurs for every
        /// ScrollViewer below.
        /// </summary>
        internal ScrollViewer sv_PELRAVELRouter_Login_model;
        internal Grid gr_PELRAVELRouter_Login_model_Child;
        internal StackPanel sp_PELRAVELRouter_Login_model_Child;
        internal TextBlock tb_PELRAVELRouter_Login_model_Child_selected_sub_title;
        internal TextBlock tb_PELRAVELRouter_Login_model_Child_selected_mac;
        /// <summary>
        /// Password entry has two editors: the PasswordBox, and a TextBox twin that starts
        /// collapsed. The CheckBox's Checked and Unchecked handlers switch between them, and both
        /// editors share the same KeyDown handler.
        /// </summary>
        internal TextBox tbx_PELRAVELRouter_Login_Username;
        internal PasswordBox pbx_PELRAVELRouter_Login_Password;
        /// <summary>
        /// Added after the PasswordBox, so it draws on top of it. IsHitTestVisible is false, so
        /// clicks pass through to the box underneath.
        /// </summary>
        internal TextBlock tb_PELRAVELRouter_Login_Password_WaterMask;
        internal TextBox tbx_PELRAVELRouter_Login_Password;
        internal CheckBox bt_PELRAVELRouter_Login_Hidden;
        internal Button bt_PELRAVELRouter_Login_Signin;
        internal TextBlock tb_PELRAVELRouter_Login_Locking_Content1;
        internal TextBlock tb_PELRAVELRouter_Login_Locking_Content2;
        internal Grid gr_PELRAVELRouter_LoginPage_Tooltip;
        /// <summary>
        /// Thin white bar used as a blinking caret. Its brush is created here rather than shared,
        /// so the storyboard can animate its Color.
        /// </summary>
        internal Border Border_Caret;
        /// <summary>
        /// The BeginStoryboard action that the caret's Loaded trigger runs, kept as a field.
        /// </summary>
        internal BeginStoryboard CaretStoryBoard;
        /// <summary>
        /// First key frame, at time zero. The animation holds this colour from 0 to 0.5 s, then
        /// Transparent from 0.5 to 1 s, and repeats forever. Discrete frames make it switch
        /// instantly rather than fade.
        /// </summary>
        internal DiscreteColorKeyFrame Border_Caret_Color;
        internal Grid gr_PELRAVELRouter_MainPage_Menu;
        internal Button bt_PELRAVELRouter_MainPage_Internet_Wizard;
        internal ScrollViewer sv_PELRAVELRouter_MainPage_Menu_Parent;
        internal Grid gr_PELRAVELRouter_MainPage_Menu_Child;
        /// <summary>
        /// Every menu RadioButton, including sub-menu ones, raises Checked into one shared handler.
        /// None of them sets a GroupName, so WPF groups them by parent panel. The top-level items
        /// in the menu StackPanel exclude each other, while each sub-menu StackPanel forms its own
        /// separate group.
        /// </summary>
        internal RadioButton ch_PELRAVELRouter_MainPage_Menu_Dashboard;
        internal RadioButton ch_PELRAVELRouter_MainPage_Menu_GameCenter;
        /// <summary>
        /// Sub-menu grid placed in the menu StackPanel right after its parent item, so it renders
        /// directly beneath that item.
        /// </summary>
        internal Grid gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter;
        internal RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_GameBoost;
        internal RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight;
        internal RadioButton ch_PELRAVELRouter_MainPage_Menu_WiFiSetting;
        internal Grid gr_PELRAVELRouter_MainPage_Sub_Menu_WiFiSetting;
        internal RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_Wireless;
        internal RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_MultipleSSID;
        internal RadioButton ch_PELRAVELRouter_MainPage_Menu_GuestNetwork;
        internal RadioButton ch_PELRAVELRouter_MainPage_Menu_Advenced;
        internal Grid gr_PELRAVELRouter_MainPage_Sub_Menu_Advenced;
        internal RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_WAN;
        internal RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl;
        internal RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_QoS;
        internal RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_Administration;
        internal RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_NetworkTools;
        internal RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_FirmwareUpgrade;
        internal Button bt_PELRAVELRouter_MainPage_Sub_Menu_Feedback;
        internal Button bt_PELRAVELRouter_MainPage_Menu_GotoWebUI;
        internal Button bt_PELRAVELRouter_MainPage_Menu_Logout;
        /// <summary>
        /// Content panels all sit in this grid's single cell. The dashboard starts visible and
        /// every other panel starts collapsed.
        /// </summary>
        internal Grid gr_PELRAVELRouter_MainPage_Content_area;
        internal ScrollViewer sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent;
        internal Grid gr_PELRAVELRouter_MainPage_Content_Dashboard_Child;
        internal Grid gr_PELRAVELRouter_MainPage_Content_Dashboard_background;
        internal Grid gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless;
        /// <summary>
        /// Hovering this button drives the collapsed info grid through its MouseEnter and
        /// MouseLeave handlers. The wrapped info text reports SizeChanged to its own handler.
        /// </summary>
        internal Button bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info;
        internal Grid gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info;
        internal ScrollViewer sv_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless;
        internal Grid gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Child;
        /// <summary>
        /// These two radios share a parent grid, so they form one mutually exclusive pair.
        /// </summary>
        internal RadioButton ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_On;
        internal RadioButton ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_Off;
        internal Grid gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band;
        internal ComboBox cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band;
        internal Button bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Cancel;
        internal Button bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Save;
        internal Grid gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID;
        internal Button bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info;
        internal Grid gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info;
        internal ScrollViewer sv_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID;
        internal Grid gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Child;
        internal ComboBox cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band;
        internal Grid gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off;
        internal Button bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Cancel;
        internal Button bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save;
        internal Grid gr_PELRAVELRouter_MainPage_Content_GuestNetwork;
        internal Button bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Info;
        internal Grid gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info;
        internal ScrollViewer sv_PELRAVELRouter_MainPage_Content_GuestNetwork;
        internal Grid gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Child;
        internal ComboBox cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band;
        internal Grid gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off;
        internal Button bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Cancel;
        internal Button bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save;
        internal Grid gr_PELRAVELRouter_MainPage_Content_Advenced_WAN;
        /// <summary>
        /// Sub-tabs of the WAN panel. No tab is checked here. The WAN setting grid starts visible
        /// and the port forwarding grid starts collapsed.
        /// </summary>
        internal RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting;
        internal RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding;
        internal Grid gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting;
        internal Button bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info;
        internal Grid gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info;
        internal ScrollViewer sv_PELRAVELRouter_MainPage_Content_WAN_WANSetting_Parent;
        internal Grid gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_Parent;
        /// <summary>
        /// Raises both SelectionChanged and DataContextChanged into separate handlers.
        /// </summary>
        internal ComboBox cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type;
        internal Button bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Cancel;
        internal Button bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Save;
        internal Grid gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding;
        internal Button bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info;
        internal Grid gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info;
        internal ScrollViewer sv_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent;
        internal Grid gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent;
        internal Grid gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_MSG;
        internal Button bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Cancel;
        /// <summary>
        /// Port forwarding has separate Cancel, Add and Save buttons, each with its own handler.
        /// </summary>
        internal Button bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Add;
        internal Button bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Save;
        internal Grid gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl;
        internal RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters;
        internal RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule;
        internal Grid gr_PELRAVELRouter_MainPage_Content_Advenced_QoS;
        internal RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS;
        internal RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS;
        internal RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter;
        /// <summary>
        /// Only sub-panel of QoS built here. It has no Visibility set, so it shows whenever the QoS
        /// panel does.
        /// </summary>
        internal Grid gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS;
        internal Grid gr_PELRAVELRouter_MainPage_Content_Advenced_Administration;
        internal RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode;
        internal RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement;
        internal RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef;
        internal RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog;
        /// <summary>
        /// Besides tab clicks, this panel reacts to its own visibility changes through
        /// IsVisibleChanged.
        /// </summary>
        internal Grid gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools;
        internal RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network;
        internal RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless;
        internal Grid gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade;
        internal RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW;
        internal RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online;
        /// <summary>
        /// Firmware sub-panels: the file upgrade grid starts visible and the online grid starts
        /// collapsed.
        /// </summary>
        internal Grid gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW;
        internal Button bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_FW;
        internal Grid gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW_Info;
        internal Button bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Select;
        internal TextBlock tb_Firmware_path;
        internal TextBlock tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_file;
        internal Button bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Cancel;
        /// <summary>
        /// Upload button, wired to the handler named Save_Click.
        /// </summary>
        internal Button bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Upload;
        internal Grid gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online;
        internal Button bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_Online;
        internal Grid gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online_Info;
        internal TextBlock tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_version;
        internal Button bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check;
        internal TextBlock tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg;
        internal Button bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Online_Cancel;
        internal Button bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Online_Upload;
        /// <summary>
        /// Schedule dialog, added to the root after the main page so it draws above it when shown.
        /// Its Close and Cancel buttons share one handler.
        /// </summary>
        internal Grid gr_PELRAVELRouter_PC_AddSchedule;
        internal Button bt_PELRAVELRouter_PC_AddSchedule_Close;
        internal TextBlock tb_PELRAVELRouter_PC_AddSchedule_ClientsName;
        internal Button bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_ActiveSchedule;
        internal Grid gr_PELRAVELRouter_PC_Connection_AddSchedule_Child;
        /// <summary>
        /// Despite its gr_ prefix, this is a StackPanel holding the schedule rows.
        /// </summary>
        internal StackPanel gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content;
        internal Button bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Cancel;
        internal Button bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Add;
        internal Button bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Save;
        /// <summary>
        /// Both Save buttons live in the same dialog but call different handlers, one for adding a
        /// schedule and one for editing.
        /// </summary>
        internal Button bt_PELRAVELRouter_MainPage_Content_PC_EditSchedule_Save;
        /// <summary>
        /// Single-button message box on the root. Its close button calls the handler named
        /// confirm_Click.
        /// </summary>
        internal Grid gr_PELRAVELRouter_MainPage_Content_MessageBox_Confirm;
        internal TextBlock tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content;
        internal TextBlock tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content2;
        internal Button bt_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_close;
        /// <summary>
        /// Two-button message box. Its two confirm buttons call different handlers, and the one
        /// named For_DelePortForwarding goes to its own handler.
        /// </summary>
        internal Grid gr_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton;
        internal TextBlock tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content;
        internal Button bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_confirm;
        internal Button bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_For_DelePortForwarding_confirm;
        internal Button bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_cancel;
        /// <summary>
        /// Overlay showing a text line, collapsed at start.
        /// </summary>
        internal Grid gr_PELRAVELRouter_InternetWizard_Checking_WAN;
        internal TextBlock tb_PELRAVELRouter_InternetWizard_Checking_WAN;
        /// <summary>
        /// Loading overlay, the last child added to the root. With equal ZIndex, later children
        /// render on top, so when visible it covers every other layer.
        /// </summary>
        internal Grid gr_PELRAVELRouter_Main_Loading;
        internal TextBlock tb_PELRAVELRouter_Main_Loading_content;
        internal TextBlock tb_PELRAVELRouter_Main_Loading_content_Percent;

        /// <summary>
        /// Appends child to parent and returns the same instance typed as T, so creation,
        /// attachment and field assignment fit in one expression. Call order sets draw order, and
        /// in a StackPanel it also sets the top-to-bottom order.
        /// </summary>
        private static T AddChild<T>(Panel parent, T child) where T : UIElement
        {
            parent.Children.Add(child);
            return child;
        }

        /// <summary>
        /// Handlers attach before any child exists; the first step, setting Content to the empty
        /// root, makes the tree reachable as soon as children are added.
        /// </summary>
        public void InitializeComponent()
        {
            Loaded += UserControl_Loaded;
            Unloaded += UserControl_Unloaded;
            MouseLeftButtonDown += UserControl_MouseLeftButtonDown;

            var root = new Grid();
            Content = root;

            // Internet wizard
            gr_PELRAVELRouter_InternetWizard = AddChild(root, new Grid { Visibility = Visibility.Collapsed });
            tb_PELRAVELRouter_InternetWizard_title = AddChild(gr_PELRAVELRouter_InternetWizard, new TextBlock());
            bt_PELRAVELRouter_InternetWizard_Close = AddChild(gr_PELRAVELRouter_InternetWizard, new Button());
            bt_PELRAVELRouter_InternetWizard_Close.Click += Bt_PELRAVELRouter_InternetWizard_Close_Click;
            gr_PELRAVELRouter_InternerWizard_child = AddChild(gr_PELRAVELRouter_InternetWizard, new Grid());
            gr_PELRAVELRouter_InternetWizard_Reconnect = AddChild(gr_PELRAVELRouter_InternerWizard_child, new Grid { Visibility = Visibility.Collapsed });
            bt_PELRAVELRouter_InternetWizard_Reconnect_reconnect = AddChild(gr_PELRAVELRouter_InternetWizard_Reconnect, new Button());
            bt_PELRAVELRouter_InternetWizard_Reconnect_reconnect.Click += Bt_PELRAVELRouter_InternetWizard_Reconnect_reconnect_Click;
            bt_PELRAVELRouter_InternetWizard_Reconnect_Ignore = AddChild(gr_PELRAVELRouter_InternetWizard_Reconnect, new Button());
            bt_PELRAVELRouter_InternetWizard_Reconnect_Ignore.Click += Bt_PELRAVELRouter_InternetWizard_Reconnect_ignore_Click;

            // Main page
            gr_PELRAVELRouter_MainPage = AddChild(root, new Grid());

            // Login page
            gr_PELRAVELRouter_LoginPage = AddChild(gr_PELRAVELRouter_MainPage, new Grid());
            gr_PELRAVELRouter_Login_Left = AddChild(gr_PELRAVELRouter_LoginPage, new Grid());
            tb_PELRAVELRouter_Login_title = AddChild(gr_PELRAVELRouter_Login_Left, new TextBlock());
            gr_PELRAVELRouter_Login_Left_model = AddChild(gr_PELRAVELRouter_Login_Left, new Grid());
            tb_PELRAVELRouter_Login_title_Router = AddChild(gr_PELRAVELRouter_Login_Left_model, new TextBlock());
            sv_PELRAVELRouter_Login_model = AddChild(gr_PELRAVELRouter_Login_Left_model, new ScrollViewer());
            gr_PELRAVELRouter_Login_model_Child = new Grid();
            sv_PELRAVELRouter_Login_model.Content = gr_PELRAVELRouter_Login_model_Child;
            sp_PELRAVELRouter_Login_model_Child = AddChild(gr_PELRAVELRouter_Login_model_Child, new StackPanel());
            tb_PELRAVELRouter_Login_model_Child_selected_sub_title = AddChild(gr_PELRAVELRouter_LoginPage, new TextBlock());
            tb_PELRAVELRouter_Login_model_Child_selected_mac = AddChild(gr_PELRAVELRouter_LoginPage, new TextBlock());
            tbx_PELRAVELRouter_Login_Username = AddChild(gr_PELRAVELRouter_LoginPage, new TextBox());
            tbx_PELRAVELRouter_Login_Username.GotFocus += tbx_PELRAVELRouter_GotFocus;
            pbx_PELRAVELRouter_Login_Password = AddChild(gr_PELRAVELRouter_LoginPage, new PasswordBox());
            pbx_PELRAVELRouter_Login_Password.PasswordChanged += pbx_PELRAVELRouter_Login_Password_PasswordChanged;
            pbx_PELRAVELRouter_Login_Password.KeyDown += pbx_PELRAVELRouter_Login_Password_KeyDown;
            pbx_PELRAVELRouter_Login_Password.GotFocus += pbx_PELRAVELRouter_GotFocus;
            tb_PELRAVELRouter_Login_Password_WaterMask = AddChild(gr_PELRAVELRouter_LoginPage, new TextBlock { IsHitTestVisible = false });
            tbx_PELRAVELRouter_Login_Password = AddChild(gr_PELRAVELRouter_LoginPage, new TextBox { Visibility = Visibility.Collapsed });
            tbx_PELRAVELRouter_Login_Password.LostFocus += tbx_PELRAVELRouter_Login_Password_LostFocus;
            tbx_PELRAVELRouter_Login_Password.KeyDown += pbx_PELRAVELRouter_Login_Password_KeyDown;
            tbx_PELRAVELRouter_Login_Password.GotFocus += tbx_PELRAVELRouter_GotFocus;
            bt_PELRAVELRouter_Login_Hidden = AddChild(gr_PELRAVELRouter_LoginPage, new CheckBox());
            bt_PELRAVELRouter_Login_Hidden.Checked += bt_PELRAVELRouter_Login_Hidden_Checked;
            bt_PELRAVELRouter_Login_Hidden.Unchecked += bt_PELRAVELRouter_Login_Hidden_Unchecked;
            bt_PELRAVELRouter_Login_Signin = AddChild(gr_PELRAVELRouter_LoginPage, new Button());
            bt_PELRAVELRouter_Login_Signin.Click += Bt_PELRAVELRouter_Login_Signin_Click;
            tb_PELRAVELRouter_Login_Locking_Content1 = AddChild(gr_PELRAVELRouter_LoginPage, new TextBlock());
            tb_PELRAVELRouter_Login_Locking_Content2 = AddChild(gr_PELRAVELRouter_LoginPage, new TextBlock());
            var loginTooltipButton = AddChild(gr_PELRAVELRouter_LoginPage, new Button());
            loginTooltipButton.MouseEnter += Bt_PELRAVELRouter_Login_Tooltip_MouseEnter;
            loginTooltipButton.MouseLeave += Bt_PELRAVELRouter_Login_Tooltip_MouseLeave;
            gr_PELRAVELRouter_LoginPage_Tooltip = AddChild(gr_PELRAVELRouter_LoginPage, new Grid { Visibility = Visibility.Collapsed });

            // Blinking caret
            Border_Caret = AddChild(gr_PELRAVELRouter_LoginPage, new Border { Width = 1, Background = new SolidColorBrush(Colors.White) });
            Border_Caret_Color = new DiscreteColorKeyFrame(Colors.White, KeyTime.FromTimeSpan(TimeSpan.Zero));
            var caretAnimation = new ColorAnimationUsingKeyFrames
            {
                Duration = new Duration(TimeSpan.FromSeconds(1)),
                RepeatBehavior = RepeatBehavior.Forever
            };
            caretAnimation.KeyFrames.Add(Border_Caret_Color);
            caretAnimation.KeyFrames.Add(new DiscreteColorKeyFrame(Colors.Transparent, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));
            Storyboard.SetTargetProperty(caretAnimation, new PropertyPath("(Border.Background).(SolidColorBrush.Color)"));
            var caretStoryboard = new Storyboard();
            caretStoryboard.Children.Add(caretAnimation);
            CaretStoryBoard = new BeginStoryboard { Storyboard = caretStoryboard };
            var caretTrigger = new EventTrigger(FrameworkElement.LoadedEvent);
            caretTrigger.Actions.Add(CaretStoryBoard);
            Border_Caret.Triggers.Add(caretTrigger);

            // Menu
            gr_PELRAVELRouter_MainPage_Menu = AddChild(gr_PELRAVELRouter_MainPage, new Grid());
            bt_PELRAVELRouter_MainPage_Internet_Wizard = AddChild(gr_PELRAVELRouter_MainPage_Menu, new Button());
            bt_PELRAVELRouter_MainPage_Internet_Wizard.Click += Bt_PELRAVELRouter_MainPage_Internet_Wizard_Click;
            sv_PELRAVELRouter_MainPage_Menu_Parent = AddChild(gr_PELRAVELRouter_MainPage_Menu, new ScrollViewer());
            gr_PELRAVELRouter_MainPage_Menu_Child = new Grid();
            sv_PELRAVELRouter_MainPage_Menu_Parent.Content = gr_PELRAVELRouter_MainPage_Menu_Child;
            var menuItems = AddChild(gr_PELRAVELRouter_MainPage_Menu_Child, new StackPanel());

            ch_PELRAVELRouter_MainPage_Menu_Dashboard = AddChild(menuItems, new RadioButton());
            ch_PELRAVELRouter_MainPage_Menu_Dashboard.Checked += Rb_PELRAVELRouter_MainPage_Menu_Click;
            ch_PELRAVELRouter_MainPage_Menu_GameCenter = AddChild(menuItems, new RadioButton());
            ch_PELRAVELRouter_MainPage_Menu_GameCenter.Checked += Rb_PELRAVELRouter_MainPage_Menu_Click;
            ch_PELRAVELRouter_MainPage_Menu_GameCenter.DataContextChanged += ch_PELRAVELRouter_MainPage_Menu_content_DataChanged;
            gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter = AddChild(menuItems, new Grid());
            var gameCenterItems = AddChild(gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter, new StackPanel());
            ch_PELRAVELRouter_MainPage_Sub_Menu_GameBoost = AddChild(gameCenterItems, new RadioButton());
            ch_PELRAVELRouter_MainPage_Sub_Menu_GameBoost.Checked += Rb_PELRAVELRouter_MainPage_Menu_Click;
            ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight = AddChild(gameCenterItems, new RadioButton());
            ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight.Checked += Rb_PELRAVELRouter_MainPage_Menu_Click;

            ch_PELRAVELRouter_MainPage_Menu_WiFiSetting = AddChild(menuItems, new RadioButton());
            ch_PELRAVELRouter_MainPage_Menu_WiFiSetting.Checked += Rb_PELRAVELRouter_MainPage_Menu_Click;
            gr_PELRAVELRouter_MainPage_Sub_Menu_WiFiSetting = AddChild(menuItems, new Grid());
            var wifiItems = AddChild(gr_PELRAVELRouter_MainPage_Sub_Menu_WiFiSetting, new StackPanel());
            ch_PELRAVELRouter_MainPage_Sub_Menu_Wireless = AddChild(wifiItems, new RadioButton());
            ch_PELRAVELRouter_MainPage_Sub_Menu_Wireless.Checked += Rb_PELRAVELRouter_MainPage_Menu_Click;
            ch_PELRAVELRouter_MainPage_Sub_Menu_MultipleSSID = AddChild(wifiItems, new RadioButton());
            ch_PELRAVELRouter_MainPage_Sub_Menu_MultipleSSID.Checked += Rb_PELRAVELRouter_MainPage_Menu_Click;

            ch_PELRAVELRouter_MainPage_Menu_GuestNetwork = AddChild(menuItems, new RadioButton());
            ch_PELRAVELRouter_MainPage_Menu_GuestNetwork.Checked += Rb_PELRAVELRouter_MainPage_Menu_Click;

            ch_PELRAVELRouter_MainPage_Menu_Advenced = AddChild(menuItems, new RadioButton());
            ch_PELRAVELRouter_MainPage_Menu_Advenced.Checked += Rb_PELRAVELRouter_MainPage_Menu_Click;
            gr_PELRAVELRouter_MainPage_Sub_Menu_Advenced = AddChild(menuItems, new Grid());
            var advancedItems = AddChild(gr_PELRAVELRouter_MainPage_Sub_Menu_Advenced, new StackPanel());
            ch_PELRAVELRouter_MainPage_Sub_Menu_WAN = AddChild(advancedItems, new RadioButton());
            ch_PELRAVELRouter_MainPage_Sub_Menu_WAN.Checked += Rb_PELRAVELRouter_MainPage_Menu_Click;
            ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl = AddChild(advancedItems, new RadioButton());
            ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl.Checked += Rb_PELRAVELRouter_MainPage_Menu_Click;
            ch_PELRAVELRouter_MainPage_Sub_Menu_QoS = AddChild(advancedItems, new RadioButton());
            ch_PELRAVELRouter_MainPage_Sub_Menu_QoS.Checked += Rb_PELRAVELRouter_MainPage_Menu_Click;
            ch_PELRAVELRouter_MainPage_Sub_Menu_Administration = AddChild(advancedItems, new RadioButton());
            ch_PELRAVELRouter_MainPage_Sub_Menu_Administration.Checked += Rb_PELRAVELRouter_MainPage_Menu_Click;
            ch_PELRAVELRouter_MainPage_Sub_Menu_NetworkTools = AddChild(advancedItems, new RadioButton());
            ch_PELRAVELRouter_MainPage_Sub_Menu_NetworkTools.Checked += Rb_PELRAVELRouter_MainPage_Menu_Click;
            ch_PELRAVELRouter_MainPage_Sub_Menu_FirmwareUpgrade = AddChild(advancedItems, new RadioButton());
            ch_PELRAVELRouter_MainPage_Sub_Menu_FirmwareUpgrade.Checked += Rb_PELRAVELRouter_MainPage_Menu_Click;

            bt_PELRAVELRouter_MainPage_Sub_Menu_Feedback = AddChild(gr_PELRAVELRouter_MainPage_Menu, new Button());
            bt_PELRAVELRouter_MainPage_Sub_Menu_Feedback.Click += Bt_PELRAVELRouter_MainPage_Sub_Menu_Feedback_Click;
            bt_PELRAVELRouter_MainPage_Menu_GotoWebUI = AddChild(gr_PELRAVELRouter_MainPage_Menu, new Button());
            bt_PELRAVELRouter_MainPage_Menu_GotoWebUI.Click += Bt_PELRAVELRouter_MainPage_Menu_GotoWebUI_Click;
            bt_PELRAVELRouter_MainPage_Menu_GotoWebUI.DataContextChanged += bt_PELRAVELRouter_MainPage_Menu_content_DataChanged;
            bt_PELRAVELRouter_MainPage_Menu_Logout = AddChild(gr_PELRAVELRouter_MainPage_Menu, new Button());
            bt_PELRAVELRouter_MainPage_Menu_Logout.Click += Bt_PELRAVELRouter_MainPage_Menu_Logout_Click;

            // Content area
            gr_PELRAVELRouter_MainPage_Content_area = AddChild(gr_PELRAVELRouter_MainPage, new Grid());

            // Dashboard
            sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent = AddChild(gr_PELRAVELRouter_MainPage_Content_area, new ScrollViewer());
            gr_PELRAVELRouter_MainPage_Content_Dashboard_Child = new Grid();
            sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.Content = gr_PELRAVELRouter_MainPage_Content_Dashboard_Child;
            gr_PELRAVELRouter_MainPage_Content_Dashboard_background = AddChild(gr_PELRAVELRouter_MainPage_Content_Dashboard_Child, new Grid());

            // Wireless
            gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless = AddChild(gr_PELRAVELRouter_MainPage_Content_area, new Grid { Visibility = Visibility.Collapsed });
            bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info = AddChild(gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless, new Button());
            bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info.MouseEnter += Bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info_MouseEnter;
            bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info.MouseLeave += bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info_MouseLeave;
            gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info = AddChild(gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless, new Grid { Visibility = Visibility.Collapsed });
            var wirelessInfoText = AddChild(gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info, new TextBlock { TextWrapping = TextWrapping.Wrap });
            wirelessInfoText.SizeChanged += tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info_SizeChanged;
            sv_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless = AddChild(gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless, new ScrollViewer());
            gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Child = new Grid();
            sv_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless.Content = gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Child;
            var bandSelectText = AddChild(gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Child, new TextBlock());
            bandSelectText.SizeChanged += bt_STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_SizeChanged;
            ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_On = AddChild(gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Child, new RadioButton());
            ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_On.Checked += ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_On_Checked;
            ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_Off = AddChild(gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Child, new RadioButton());
            ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_Off.Checked += ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_Off_Checked;
            gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band = AddChild(gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Child, new Grid());
            cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band = AddChild(gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band, new ComboBox());
            cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.SelectionChanged += cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band_SelectionChanged;
            bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Cancel = AddChild(gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless, new Button());
            bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Cancel.Click += Bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Cancel_Click;
            bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Save = AddChild(gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless, new Button());
            bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Save.Click += Bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Save_Click;

            // Multiple SSID
            gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID = AddChild(gr_PELRAVELRouter_MainPage_Content_area, new Grid { Visibility = Visibility.Collapsed });
            bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info = AddChild(gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID, new Button());
            bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info.MouseEnter += bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info_MouseEnter;
            bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info.MouseLeave += bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info_MouseLeave;
            gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info = AddChild(gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID, new Grid { Visibility = Visibility.Collapsed });
            sv_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID = AddChild(gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID, new ScrollViewer());
            gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Child = new Grid();
            sv_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID.Content = gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Child;
            cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band = AddChild(gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Child, new ComboBox());
            cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band.SelectionChanged += cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band_SelectionChanged;
            gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off = AddChild(gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Child, new Grid { Visibility = Visibility.Collapsed });
            bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Cancel = AddChild(gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID, new Button());
            bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Cancel.Click += Bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Cancel_Click;
            bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save = AddChild(gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID, new Button());
            bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save.Click += Bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save_Click;

            // Guest network
            gr_PELRAVELRouter_MainPage_Content_GuestNetwork = AddChild(gr_PELRAVELRouter_MainPage_Content_area, new Grid { Visibility = Visibility.Collapsed });
            bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Info = AddChild(gr_PELRAVELRouter_MainPage_Content_GuestNetwork, new Button());
            bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Info.MouseEnter += bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Info_MouseEnter;
            bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Info.MouseLeave += bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Info_MouseLeave;
            gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info = AddChild(gr_PELRAVELRouter_MainPage_Content_GuestNetwork, new Grid { Visibility = Visibility.Collapsed });
            var guestInfoText = AddChild(gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info, new TextBlock { TextWrapping = TextWrapping.Wrap });
            guestInfoText.SizeChanged += tb_PELRAVELRouter_MainPage_Content_GuestNetwork_Info_SizeChanged;
            sv_PELRAVELRouter_MainPage_Content_GuestNetwork = AddChild(gr_PELRAVELRouter_MainPage_Content_GuestNetwork, new ScrollViewer());
            gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Child = new Grid();
            sv_PELRAVELRouter_MainPage_Content_GuestNetwork.Content = gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Child;
            cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band = AddChild(gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Child, new ComboBox());
            cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band.SelectionChanged += cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band_SelectionChanged;
            gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off = AddChild(gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Child, new Grid { Visibility = Visibility.Collapsed });
            bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Cancel = AddChild(gr_PELRAVELRouter_MainPage_Content_GuestNetwork, new Button());
            bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Cancel.Click += Bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Cancel_Click;
            bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save = AddChild(gr_PELRAVELRouter_MainPage_Content_GuestNetwork, new Button());
            bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.Click += Bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save_Click;

            // WAN
            gr_PELRAVELRouter_MainPage_Content_Advenced_WAN = AddChild(gr_PELRAVELRouter_MainPage_Content_area, new Grid { Visibility = Visibility.Collapsed });
            var wanTabs = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_WAN, new StackPanel { Orientation = Orientation.Horizontal });
            rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting = AddChild(wanTabs, new RadioButton());
            rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting.Checked += Rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Checked;
            rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding = AddChild(wanTabs, new RadioButton());
            rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding.Checked += Rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Checked;

            gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_WAN, new Grid());
            bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting, new Button());
            bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info.MouseEnter += Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info_MouseEnter;
            bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info.MouseLeave += Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info_MouseLeave;
            gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting, new Grid { Visibility = Visibility.Collapsed });
            sv_PELRAVELRouter_MainPage_Content_WAN_WANSetting_Parent = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting, new ScrollViewer());
            gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_Parent = new Grid();
            sv_PELRAVELRouter_MainPage_Content_WAN_WANSetting_Parent.Content = gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_Parent;
            cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type = AddChild(gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_Parent, new ComboBox());
            cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectionChanged += Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type_SelectionChanged;
            cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.DataContextChanged += Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type_DataContextChanged;
            bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Cancel = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting, new Button());
            bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Cancel.Click += Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Cancel_Click;
            bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Save = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting, new Button());
            bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Save.Click += Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Save_Click;

            gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_WAN, new Grid { Visibility = Visibility.Collapsed });
            bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding, new Button());
            bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info.MouseEnter += Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info_MouseEnter;
            bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info.MouseLeave += Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info_MouseLeave;
            gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding, new Grid { Visibility = Visibility.Collapsed });
            sv_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding, new ScrollViewer());
            gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent = new Grid();
            sv_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Content = gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent;
            gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_MSG = AddChild(gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent, new Grid());
            bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Cancel = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding, new Button());
            bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Cancel.Click += Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Cancel_Click;
            bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Add = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding, new Button());
            bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Add.Click += Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Add_Click;
            bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Save = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding, new Button());
            bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Save.Click += Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Save_Click;

            // Parental control
            gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl = AddChild(gr_PELRAVELRouter_MainPage_Content_area, new Grid { Visibility = Visibility.Collapsed });
            var parentalTabs = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl, new StackPanel { Orientation = Orientation.Horizontal });
            rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters = AddChild(parentalTabs, new RadioButton());
            rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters.Checked += Rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Checked;
            rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule = AddChild(parentalTabs, new RadioButton());
            rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule.Checked += Rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Checked;

            // QoS
            gr_PELRAVELRouter_MainPage_Content_Advenced_QoS = AddChild(gr_PELRAVELRouter_MainPage_Content_area, new Grid { Visibility = Visibility.Collapsed });
            var qosTabs = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_QoS, new StackPanel { Orientation = Orientation.Horizontal });
            rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS = AddChild(qosTabs, new RadioButton());
            rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS.Checked += Rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Checked;
            rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS = AddChild(qosTabs, new RadioButton());
            rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS.Checked += Rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Checked;
            rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter = AddChild(qosTabs, new RadioButton());
            rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter.Checked += Rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Checked;
            gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_QoS, new Grid());

            // Administration
            gr_PELRAVELRouter_MainPage_Content_Advenced_Administration = AddChild(gr_PELRAVELRouter_MainPage_Content_area, new Grid { Visibility = Visibility.Collapsed });
            var administrationTabs = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_Administration, new StackPanel { Orientation = Orientation.Horizontal });
            rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode = AddChild(administrationTabs, new RadioButton());
            rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode.Checked += Rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_Checked;
            rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement = AddChild(administrationTabs, new RadioButton());
            rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement.Checked += Rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement_Checked;
            rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef = AddChild(administrationTabs, new RadioButton());
            rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef.Checked += Rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Checked;
            rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog = AddChild(administrationTabs, new RadioButton());
            rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog.Checked += Rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Checked;

            // Network tools
            gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools = AddChild(gr_PELRAVELRouter_MainPage_Content_area, new Grid { Visibility = Visibility.Collapsed });
            gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools.IsVisibleChanged += Gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_IsVisibleChanged;
            var networkToolsTabs = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools, new StackPanel { Orientation = Orientation.Horizontal });
            rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network = AddChild(networkToolsTabs, new RadioButton());
            rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network.Checked += Rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Checked;
            rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless = AddChild(networkToolsTabs, new RadioButton());
            rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless.Checked += Rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless_Checked;

            // Firmware upgrade
            gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade = AddChild(gr_PELRAVELRouter_MainPage_Content_area, new Grid { Visibility = Visibility.Collapsed });
            var firmwareTabs = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade, new StackPanel { Orientation = Orientation.Horizontal });
            rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW = AddChild(firmwareTabs, new RadioButton());
            rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW.Checked += Rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW_Checked;
            rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online = AddChild(firmwareTabs, new RadioButton());
            rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online.Checked += Rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online_Checked;

            gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade, new Grid());
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_FW = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW, new Button());
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_FW.MouseEnter += Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_FW_MouseEnter;
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_FW.MouseLeave += Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_FW_MouseLeave;
            gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW_Info = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW, new Grid { Visibility = Visibility.Collapsed });
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Select = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW, new Button());
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Select.Click += Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Select_Click;
            tb_Firmware_path = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW, new TextBlock());
            tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_file = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW, new TextBlock());
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Cancel = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW, new Button());
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Cancel.Click += Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Cancel_Click;
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Upload = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW, new Button());
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Upload.Click += Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Save_Click;

            gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade, new Grid { Visibility = Visibility.Collapsed });
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_Online = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online, new Button());
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_Online.MouseEnter += Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_Online_MouseEnter;
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_Online.MouseLeave += Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_Online_MouseLeave;
            gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online_Info = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online, new Grid { Visibility = Visibility.Collapsed });
            tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_version = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online, new TextBlock());
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online, new Button());
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check.Click += Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_Click;
            tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online, new TextBlock());
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Online_Cancel = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online, new Button());
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Online_Cancel.Click += Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Online_Cancel_Click;
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Online_Upload = AddChild(gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online, new Button());
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Online_Upload.Click += Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Online_Save_Click;

            // Parental control schedule dialog
            gr_PELRAVELRouter_PC_AddSchedule = AddChild(root, new Grid { Visibility = Visibility.Collapsed });
            bt_PELRAVELRouter_PC_AddSchedule_Close = AddChild(gr_PELRAVELRouter_PC_AddSchedule, new Button());
            bt_PELRAVELRouter_PC_AddSchedule_Close.Click += bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Cancel_Click;
            tb_PELRAVELRouter_PC_AddSchedule_ClientsName = AddChild(gr_PELRAVELRouter_PC_AddSchedule, new TextBlock());
            bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_ActiveSchedule = AddChild(gr_PELRAVELRouter_PC_AddSchedule, new Button());
            bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_ActiveSchedule.Click += bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_ActiveSchedule_Click;
            gr_PELRAVELRouter_PC_Connection_AddSchedule_Child = AddChild(gr_PELRAVELRouter_PC_AddSchedule, new Grid());
            gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content = AddChild(gr_PELRAVELRouter_PC_Connection_AddSchedule_Child, new StackPanel());
            bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Cancel = AddChild(gr_PELRAVELRouter_PC_AddSchedule, new Button());
            bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Cancel.Click += bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Cancel_Click;
            bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Add = AddChild(gr_PELRAVELRouter_PC_AddSchedule, new Button());
            bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Add.Click += bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Add_Click;
            bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Save = AddChild(gr_PELRAVELRouter_PC_AddSchedule, new Button());
            bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Save.Click += bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Save_Click;
            bt_PELRAVELRouter_MainPage_Content_PC_EditSchedule_Save = AddChild(gr_PELRAVELRouter_PC_AddSchedule, new Button());
            bt_PELRAVELRouter_MainPage_Content_PC_EditSchedule_Save.Click += bt_PELRAVELRouter_MainPage_Content_PC_EditSchedule_Save_Click;

            // Message boxes
            gr_PELRAVELRouter_MainPage_Content_MessageBox_Confirm = AddChild(root, new Grid { Visibility = Visibility.Collapsed });
            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content = AddChild(gr_PELRAVELRouter_MainPage_Content_MessageBox_Confirm, new TextBlock { TextWrapping = TextWrapping.Wrap });
            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content2 = AddChild(gr_PELRAVELRouter_MainPage_Content_MessageBox_Confirm, new TextBlock { TextWrapping = TextWrapping.Wrap });
            bt_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_close = AddChild(gr_PELRAVELRouter_MainPage_Content_MessageBox_Confirm, new Button());
            bt_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_close.Click += bt_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_confirm_Click;

            gr_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton = AddChild(root, new Grid { Visibility = Visibility.Collapsed });
            tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content = AddChild(gr_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton, new TextBlock { TextWrapping = TextWrapping.Wrap });
            bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_confirm = AddChild(gr_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton, new Button());
            bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_confirm.Click += bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_confirm_Click;
            bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_For_DelePortForwarding_confirm = AddChild(gr_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton, new Button());
            bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_For_DelePortForwarding_confirm.Click += bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_For_DelePortForwarding_confirm_Click;
            bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_cancel = AddChild(gr_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton, new Button());
            bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_cancel.Click += bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_cancel_Click;

            // Checking WAN overlay
            gr_PELRAVELRouter_InternetWizard_Checking_WAN = AddChild(root, new Grid { Visibility = Visibility.Collapsed });
            tb_PELRAVELRouter_InternetWizard_Checking_WAN = AddChild(gr_PELRAVELRouter_InternetWizard_Checking_WAN, new TextBlock());

            // Loading overlay
            gr_PELRAVELRouter_Main_Loading = AddChild(root, new Grid { Visibility = Visibility.Collapsed });
            tb_PELRAVELRouter_Main_Loading_content = AddChild(gr_PELRAVELRouter_Main_Loading, new TextBlock());
            tb_PELRAVELRouter_Main_Loading_content_Percent = AddChild(gr_PELRAVELRouter_Main_Loading, new TextBlock());
        }
    }

}
