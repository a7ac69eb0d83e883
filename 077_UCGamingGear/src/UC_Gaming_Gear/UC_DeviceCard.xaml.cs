/*
 * Builds one clickable card that shows a connected device's picture, name and battery level, and
 * passes a click on it to the shared main window. Init maps a device key string to an image, a
 * label and two enum values (a category plus a model within it), and for many battery-powered
 * models seeds the battery display through SetBattery. SetBattery can be called again with new
 * readings. It switches between a charging icon and a level icon, redraws the number only when the
 * value changes, and restarts a one-second timer that it shares with Release under a lock. The
 * click handler copies the stored enums to the main window and then calls that category's handler,
 * so Init must run before the card is clicked.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_DeviceCard.xaml 的互動邏輯
    /// </summary>
    public partial class UC_DeviceCard : UserControl
    {
        /// <summary>
        /// Category of the device on this card. Init sets it in every case, using Error for an
        /// unknown key. DeviceCardbt_Click branches on it to pick the main-window handler, and
        /// SetBattery branches on it to decide whether the numeric percentage is shown and which
        /// model name goes into the battery log.
        /// </summary>
        public MainWindow.EnumDeviceType DeviceType;
        /// <summary>
        /// Model fields, one per category. Init writes only the field that matches the chosen
        /// category, so the others keep whatever they already held (their enum default on a fresh
        /// card). DeviceCardbt_Click copies these fields to the main window whatever the category.
        /// </summary>
        public MainWindow.EnumHeadsetType HeadsetType;
        public MainWindow.EnumMouseType MouseType;
        public MainWindow.EnumKeyboardType KeyboardType;
        public MainWindow.EnumGamePadType GamePadType;
        public MainWindow.EnumB905DType B905DType;
        public MainWindow.EnumKC013Type KC013Type;
        public MainWindow.EnumMEG381Type MEG381Type;
        public MainWindow.EnumB922Type B922_Type;
        public MainWindow.EnumAIHMIType AIHMI_Type;
        public MainWindow.Enum_G_Key_Type G_Key_Type;

        /// <summary>
        /// Set to true by SetBattery on every call, and again by the one-second timer callback.
        /// That callback runs on a thread-pool thread, so this write can happen off the UI thread.
        /// </summary>
        private bool bWrite;
        /// <summary>
        /// One-shot timer created on the first SetBattery call and pushed back to 1000 ms on each
        /// later call. It is created, reset and disposed only inside _batteryPauseLock, and Release
        /// sets it back to null.
        /// </summary>
        private Timer _batteryPauseTimer;
        /// <summary>
        /// Last battery level actually drawn. SetBattery redraws the number and icon only when a
        /// new non-charging value differs from it. It starts at 0 and neither Release nor CardReset
        /// clears it.
        /// </summary>
        private int batterytemp;

        /// <summary>
        /// 設備卡片語言(所見即所得對應到)
        /// </summary>
        public string TextResourceKey { get; set; }

        /// <summary>
        /// InitializeComponent builds the XAML tree and creates the named elements (_Image,
        /// _Image_Big, _Content and the battery panels). Init, SetBattery, Release and CardReset
        /// all reach those elements, so they depend on this constructor having run.
        /// </summary>
        public UC_DeviceCard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public bool Init(String Device)
        {
            // Returns true once the switch completes and false if anything inside it throws, for
            // example an unresolvable pack URI or a null device object on the main window. The
            // exception is logged rather than rethrown, and fields or visuals set before the throw
            // stay as they were, so a failed card can be left partly filled in.
            try
            {
                // Logs the raw key before matching it, so a key that falls through to the default
                // case can still be traced in the program log.
                DataCenter._MainWindow.ProgramLogMessagePrint("DeviceCard Init : " + Device);
                // The match is exact and case-sensitive. Each case sets a picture, a label,
                // DeviceType and one model field, and usually also decides the battery panel's
                // visibility. For example "GH61" gives a Headset card with HeadsetType GH61, a
                // collapsed battery panel and no SetBattery call.
                switch (Device)
                {
                    case "GH70":
                        // The pack URI resolves to a resource compiled into the application
                        // assembly, so these thumbnails do not depend on files on disk. The
                        // BitmapImage(Uri) constructor starts loading right away, and an unknown
                        // resource path throws into Init's catch.
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Headset/ic_id_GH70.png"));
                        _Content.Text = "IMMERSE GH70";
                        DeviceType = MainWindow.EnumDeviceType.Headset;
                        HeadsetType = MainWindow.EnumHeadsetType.GH70;
                        // Collapsed removes the battery panel from layout entirely, so the card's
                        // other content can use that space. Hidden would keep the space reserved.
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GH61":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Headset/ic_id_GH61.png"));
                        _Content.Text = "IMMERSE GH61";
                        DeviceType = MainWindow.EnumDeviceType.Headset;
                        HeadsetType = MainWindow.EnumHeadsetType.GH61;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GH50":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Headset/ic_id_GH50.png"));
                        _Content.Text = "IMMERSE GH50";
                        DeviceType = MainWindow.EnumDeviceType.Headset;
                        HeadsetType = MainWindow.EnumHeadsetType.GH50;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    // Unlike the neighbouring headset cases, this one neither sets
                    // UI_Battery_Panel visibility nor calls SetBattery. The panel therefore keeps
                    // whatever state the XAML or an earlier Init on this card gave it.
                    case "GH50W":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Headset/ic_id_GH50W.png"));
                        _Content.Text = "IMMERSE GH50 WIRELESS";
                        DeviceType = MainWindow.EnumDeviceType.Headset;
                        HeadsetType = MainWindow.EnumHeadsetType.GH50W;
                        break;
                    case "GH40ENC":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Headset/ic_id_GH40ENC.png"));
                        _Content.Text = "IMMERSE GH40 ENC";
                        DeviceType = MainWindow.EnumDeviceType.Headset;
                        HeadsetType = MainWindow.EnumHeadsetType.GH40ENC;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "MAESTRO300":
                        // The resource file name contains a space. Pack URIs accept this here
                        // because the Uri constructor escapes it.
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Headset/ic_id_MAESTRO 300.png"));
                        _Content.Text = "MAESTRO 300";
                        DeviceType = MainWindow.EnumDeviceType.Headset;
                        HeadsetType = MainWindow.EnumHeadsetType.MAESTRO300;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "MAESTRO500":
                        // This picture comes from a file path under DataCenter.APIImagePath rather
                        // than a pack resource. BeginInit and EndInit bracket the property setup,
                        // and BitmapCacheOption.OnLoad makes EndInit read the whole image into
                        // memory at once instead of reading it lazily on first render.
                        BitmapImage bitmap_1 = new BitmapImage();
                        bitmap_1.BeginInit();
                        bitmap_1.CacheOption = BitmapCacheOption.OnLoad;
                        // The Uri is built as relative. It is therefore resolved against a base
                        // location when WPF loads it, not against the directory of this source
                        // file.
                        bitmap_1.UriSource = new Uri(DataCenter.APIImagePath + "Headset\\ic_id_Maestro 500.png", UriKind.Relative);
                        bitmap_1.EndInit();
                        _Image.Source = bitmap_1;
                        // This is the only case that sets TextResourceKey, so its label comes from
                        // the resource dictionary through UpdateLanguage instead of a fixed
                        // string. Calling UpdateLanguage again later relabels this card from the
                        // current resources, while the other cards keep their fixed text.
                        TextResourceKey = "T_String_MAESTRO_500_SupportPage";
                        UpdateLanguage();
                        DeviceType = MainWindow.EnumDeviceType.Headset;
                        HeadsetType = MainWindow.EnumHeadsetType.MAESTRO500;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "VERSAPRO_WIRELESS_Mouse":
                        // Wide mouse pictures are loaded from APIImagePath with the same
                        // BeginInit/CacheOption/EndInit steps as above.
                        BitmapImage bitmap_vPRO = new BitmapImage();
                        bitmap_vPRO.BeginInit();
                        bitmap_vPRO.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap_vPRO.UriSource = new Uri(DataCenter.APIImagePath + "Mouse\\VERSAPRO\\Versa Pro.png", UriKind.Relative);
                        bitmap_vPRO.EndInit();
                        // The picture goes into _Image_Big and _Image is hidden. Hidden keeps
                        // _Image's layout slot, so the label's position does not move between
                        // small-picture and large-picture cards.
                        _Image_Big.Source = bitmap_vPRO;
                        _Image_Big.Visibility = Visibility.Visible;
                        _Image.Visibility = Visibility.Hidden;
                        _Content.Text = "VERSA PRO WIRELESS";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Mouse;
                        // The mouse and dongle keys set the panel Visible explicitly before
                        // seeding it. Without this, a card reused after a collapsed-panel Init
                        // would stay collapsed.
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Visible;
                        // A fixed 100 with charging=true shows only the charging icon. The number
                        // panel is hidden and batterytemp is left unchanged, so no level is drawn
                        // yet.
                        SetBattery(100, true);
                        break;
                    case "VERSAPRO_WIRELESS_Dongle":
                        BitmapImage bitmap_vPRO2 = new BitmapImage();
                        bitmap_vPRO2.BeginInit();
                        bitmap_vPRO2.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap_vPRO2.UriSource = new Uri(DataCenter.APIImagePath + "Mouse\\VERSAPRO\\Versa Pro.png", UriKind.Relative);
                        bitmap_vPRO2.EndInit();
                        _Image_Big.Source = bitmap_vPRO2;
                        _Image_Big.Visibility = Visibility.Visible;
                        _Image.Visibility = Visibility.Hidden;
                        _Content.Text = "VERSA PRO WIRELESS";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Visible;
                        // Charging=false shows the level icon. On a fresh card batterytemp is 0,
                        // so 100 counts as a change: it draws "100" and picks the highest-level
                        // image.
                        SetBattery(100, false);
                        break;
                    case "GM70_TIWL":
                        // The four GM70 keys share one image. Two labels and four MouseType values
                        // tell them apart, and none of them shows the battery panel.
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM70.png"));
                        _Content.Text = "CLUTCH GM70 WIRELESS";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM70_TIWL;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GM70_NDWL":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM70.png"));
                        _Content.Text = "CLUTCH GM70 WIRELESS";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM70_NDWL;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GM70_TI":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM70.png"));
                        _Content.Text = "CLUTCH GM70";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM70_TI;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GM70_ND":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM70.png"));
                        _Content.Text = "CLUTCH GM70";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM70_ND;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GM60":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM60.png"));
                        _Content.Text = "CLUTCH GM60";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM60;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    // The wired GM51 key collapses the panel. The GM51W keys below show it and
                    // read the live level from the main window's GM51W device object.
                    case "GM51":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM51.png"));
                        _Content.Text = "CLUTCH GM51 LIGHTWEIGHT";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM51;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GM51W_Mouse":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM51W.png"));
                        _Content.Text = "CLUTCH GM51 LIGHTWEIGHT WIRELESS";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM51W_Mouse;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Visible;
                        // If Device_Mouse_GM51W on the main window is null, this read throws
                        // NullReferenceException, Init's catch logs it, and the card returns false
                        // with the image and label already set.
                        SetBattery(DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur, true);
                        break;
                    case "GM51W_Dongle":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM51W.png"));
                        _Content.Text = "CLUTCH GM51 LIGHTWEIGHT WIRELESS";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM51W_Dongle;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Visible;
                        // The dongle variant passes charging=false, so the same Battery_cur value
                        // is shown as a number and level icon rather than the charging icon.
                        SetBattery(DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur, false);
                        break;
                    case "VERSA3008K_Mouse":
                        BitmapImage bitmap_v3kM = new BitmapImage();
                        bitmap_v3kM.BeginInit();
                        bitmap_v3kM.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap_v3kM.UriSource = new Uri(DataCenter.APIImagePath + "Mouse\\VERSA300\\VERSA300.png", UriKind.Relative);
                        bitmap_v3kM.EndInit();
                        // Both candidate pictures are decoded before the choice is made, so each
                        // VERSA3008K Init reads two files from disk even though only one is
                        // displayed.
                        BitmapImage bitmap_v3kM_draco = new BitmapImage();
                        bitmap_v3kM_draco.BeginInit();
                        bitmap_v3kM_draco.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap_v3kM_draco.UriSource = new Uri(DataCenter.APIImagePath + "Mouse\\VERSA300\\VERSADraco.png", UriKind.Relative);
                        bitmap_v3kM_draco.EndInit();
                        // Mouse_is_Draco picks the picture here, and it is read again three lines
                        // below to pick the label. Both reads happen on the same thread back to
                        // back, so picture and label come from the same flag value unless another
                        // thread changes it between them.
                        _Image_Big.Source = DataCenter._MainWindow.Device_Mouse_VERSA3008K.Mouse_is_Draco ? bitmap_v3kM_draco : bitmap_v3kM;
                        _Image.Visibility = Visibility.Hidden;
                        _Image_Big.Visibility = Visibility.Visible;
                        _Content.Text = DataCenter._MainWindow.Device_Mouse_VERSA3008K.Mouse_is_Draco ? "VERSA WIRELESS 8K DRACO EPIC EDITION" : "VERSA 300 WIRELESS 8K";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.VERSA3008K_Mouse;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Visible;
                        // The mouse key always reports charging, so only the charging icon appears
                        // and batterytemp is not updated by this call.
                        SetBattery(DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur, true);
                        break;
                    case "VERSA3008K_Dongle":
                        BitmapImage bitmap_v3kD = new BitmapImage();
                        bitmap_v3kD.BeginInit();
                        bitmap_v3kD.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap_v3kD.UriSource = new Uri(DataCenter.APIImagePath + "Mouse\\VERSA300\\VERSA300.png", UriKind.Relative);
                        bitmap_v3kD.EndInit();
                        BitmapImage bitmap_v3kD_draco = new BitmapImage();
                        bitmap_v3kD_draco.BeginInit();
                        bitmap_v3kD_draco.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap_v3kD_draco.UriSource = new Uri(DataCenter.APIImagePath + "Mouse\\VERSA300\\VERSADraco.png", UriKind.Relative);
                        bitmap_v3kD_draco.EndInit();
                        _Image_Big.Source = DataCenter._MainWindow.Device_Mouse_VERSA3008K.Mouse_is_Draco ? bitmap_v3kD_draco : bitmap_v3kD;
                        _Image.Visibility = Visibility.Hidden;
                        _Image_Big.Visibility = Visibility.Visible;
                        _Content.Text = DataCenter._MainWindow.Device_Mouse_VERSA3008K.Mouse_is_Draco ? "VERSA WIRELESS 8K DRACO EPIC EDITION" : "VERSA 300 WIRELESS 8K";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.VERSA3008K_Dongle;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Visible;
                        // The dongle key passes the device object's own IsCharging flag, while the
                        // mouse key above always passes true. The dongle card can therefore show
                        // either icon depending on the device state.
                        SetBattery(DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur, DataCenter._MainWindow.Device_Mouse_VERSA3008K.IsCharging);
                        break;
                    case "VERSA5008K_Mouse":
                        BitmapImage bitmap_v5kM = new BitmapImage();
                        bitmap_v5kM.BeginInit();
                        bitmap_v5kM.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap_v5kM.UriSource = new Uri(DataCenter.APIImagePath + "Mouse\\VERSA500\\VERSA500.png", UriKind.Relative);
                        bitmap_v5kM.EndInit();
                        // VERSA500 has a single picture, so no flag lookup is needed. The
                        // mouse/dongle pair differs only in MouseType and in the charging argument
                        // given to SetBattery.
                        _Image_Big.Source = bitmap_v5kM;
                        _Image.Visibility = Visibility.Hidden;
                        _Image_Big.Visibility = Visibility.Visible;
                        _Content.Text = "VERSA 500 WIRELESS 8K";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.VERSA5008K_Mouse;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Visible;
                        SetBattery(DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur, true);
                        break;
                    case "VERSA5008K_Dongle":
                        BitmapImage bitmap_v5kD = new BitmapImage();
                        bitmap_v5kD.BeginInit();
                        bitmap_v5kD.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap_v5kD.UriSource = new Uri(DataCenter.APIImagePath + "Mouse\\VERSA500\\VERSA500.png", UriKind.Relative);
                        bitmap_v5kD.EndInit();
                        _Image_Big.Source = bitmap_v5kD;
                        _Image.Visibility = Visibility.Hidden;
                        _Image_Big.Visibility = Visibility.Visible;
                        _Content.Text = "VERSA 500 WIRELESS 8K";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.VERSA5008K_Dongle;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Visible;
                        // As with VERSA3008K, the dongle reads IsCharging from the device object
                        // instead of passing a constant.
                        SetBattery(DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur, DataCenter._MainWindow.Device_Mouse_VERSA5008K.IsCharging);
                        break;
                    case "VERSA300Elite_Mouse":
                        BitmapImage bitmap_v3keM = new BitmapImage();
                        bitmap_v3keM.BeginInit();
                        bitmap_v3keM.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap_v3keM.UriSource = new Uri(DataCenter.APIImagePath + "Mouse\\VERSA300ELITE\\VERSA300ELITE.png", UriKind.Relative);
                        bitmap_v3keM.EndInit();
                        _Image_Big.Source = bitmap_v3keM;
                        _Image.Visibility = Visibility.Hidden;
                        _Image_Big.Visibility = Visibility.Visible;
                        _Content.Text = "VERSA 300 ELITE WIRELESS";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.VERSA300Elite_Mouse;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Visible;
                        // VERSA300Elite passes constants for the charging flag: true for the mouse
                        // key and false for the dongle key below.
                        SetBattery(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Battery_cur, true);
                        break;
                    case "VERSA300Elite_Dongle":
                        BitmapImage bitmap_v3keD = new BitmapImage();
                        bitmap_v3keD.BeginInit();
                        bitmap_v3keD.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap_v3keD.UriSource = new Uri(DataCenter.APIImagePath + "Mouse\\VERSA300ELITE\\VERSA300ELITE.png", UriKind.Relative);
                        bitmap_v3keD.EndInit();
                        _Image_Big.Source = bitmap_v3keD;
                        _Image.Visibility = Visibility.Hidden;
                        _Image_Big.Visibility = Visibility.Visible;
                        _Content.Text = "VERSA 300 ELITE WIRELESS";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.VERSA300Elite_Dongle;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Visible;
                        SetBattery(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Battery_cur, false);
                        break;
                    case "VERSA300Elite_MLG_Mouse":
                        BitmapImage bitmap_v3kMLGM = new BitmapImage();
                        bitmap_v3kMLGM.BeginInit();
                        bitmap_v3kMLGM.CacheOption = BitmapCacheOption.OnLoad;
                        // This Uri is a pack resource, yet it goes through the BeginInit/EndInit
                        // pattern like the disk-based images. It is shown in the small _Image with
                        // _Image_Big hidden, the reverse of the other VERSA entries.
                        bitmap_v3kMLGM.UriSource = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/ic_id_versa300_MLG2.png");
                        bitmap_v3kMLGM.EndInit();
                        _Image.Source = bitmap_v3kMLGM;
                        // _Image is set Visible here explicitly. A card previously initialised as
                        // a large-picture VERSA model would otherwise keep _Image hidden.
                        _Image.Visibility = Visibility.Visible;
                        _Image_Big.Visibility = Visibility.Hidden;
                        _Content.Text = "VERSA WIRELESS MLG EDITION";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.VERSA300Elite_MLG_Mouse;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Visible;
                        // The level comes from Device_Mouse_VERSA300Elite_MLG, a separate device
                        // object from the non-MLG VERSA300Elite.
                        SetBattery(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Battery_cur, true);
                        break;
                    case "VERSA300Elite_MLG_Dongle":
                        BitmapImage bitmap_v3kMLGD = new BitmapImage();
                        bitmap_v3kMLGD.BeginInit();
                        bitmap_v3kMLGD.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap_v3kMLGD.UriSource = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/ic_id_versa300_MLG2.png");
                        bitmap_v3kMLGD.EndInit();
                        _Image.Source = bitmap_v3kMLGD;
                        _Image.Visibility = Visibility.Visible;
                        _Image_Big.Visibility = Visibility.Hidden;
                        _Content.Text = "VERSA WIRELESS MLG EDITION";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Visible;
                        SetBattery(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Battery_cur, false);
                        break;
                    case "GM50":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM50.png"));
                        _Content.Text = "CLUTCH GM50";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM50;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GM41":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM41.png"));
                        _Content.Text = "CLUTCH GM41 LIGHTWEIGHT";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM41;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    // The four GM41 wireless-family keys neither set the battery panel visibility
                    // nor call SetBattery, so the panel keeps its prior state and shows no fresh
                    // reading from Init.
                    case "GM41Wired":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM41W.png"));
                        _Content.Text = "CLUTCH GM41 LIGHTWEIGHT WIRELESS";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM41Wired;
                        break;
                    case "GM41Wireless":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM41W.png"));
                        _Content.Text = "CLUTCH GM41 LIGHTWEIGHT WIRELESS";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM41Wireless;
                        break;
                    case "GM41Wired_STALKER2":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM41W_Stalker.2.png"));
                        _Content.Text = "CLUTCH GM41 LIGHTWEIGHT WIRELESS STALKER 2 EDITION";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM41Wired_STALKER2;
                        break;
                    case "GM41Wireless_STALKER2":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM41W_Stalker.2.png"));
                        _Content.Text = "CLUTCH GM41 LIGHTWEIGHT WIRELESS STALKER 2 EDITION";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM41Wireless_STALKER2;
                        break;
                    case "GM31":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM31.png"));
                        _Content.Text = "CLUTCH GM31 LIGHTWEIGHT";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM31;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GM31W_Mouse":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM31_w.png"));
                        _Content.Text = "CLUTCH GM31 LIGHTWEIGHT WIRELESS";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM31W_Mouse;
                        // GM31W reads a lowercase battery member of the combined GM31/GM31W device
                        // object. It passes charging=true for the mouse key and false for the
                        // dongle key, and, like GM41, it leaves the panel visibility unchanged.
                        SetBattery(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.battery, true);
                        break;
                    case "GM31W_Dongle":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM31_w.png"));
                        _Content.Text = "CLUTCH GM31 LIGHTWEIGHT WIRELESS";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM31W_Dongle;
                        SetBattery(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.battery, false);
                        break;
                    // The remaining wired mice follow the same shape: a pack thumbnail, a fixed
                    // label, the Mouse category and a collapsed battery panel.
                    case "GM30":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM30.png"));
                        _Content.Text = "CLUTCH GM30";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM30;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GM20":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM20.png"));
                        _Content.Text = "CLUTCH GM20";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM20;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GM20Elite":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM20ELITE.png"));
                        _Content.Text = "CLUTCH GM20 ELITE";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM20Elite;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GM11":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM11_black.png"));
                        _Content.Text = "CLUTCH GM11";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM11;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GM08":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_GM08.png"));
                        _Content.Text = "CLUTCH GM08";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.GM08;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "DM07":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Mouse/ic_id_DM07.png"));
                        _Content.Text = "CLUTCH GM07";
                        DeviceType = MainWindow.EnumDeviceType.Mouse;
                        MouseType = MainWindow.EnumMouseType.DM07;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    // Wired keyboards follow the headset pattern: a pack thumbnail, a fixed label,
                    // the Keyboard category and a collapsed battery panel.
                    case "GK80":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Keyboard/ic_id_GK80.png"));
                        _Content.Text = "VIGOR GK80";
                        DeviceType = MainWindow.EnumDeviceType.Keyboard;
                        KeyboardType = MainWindow.EnumKeyboardType.GK80;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GK71_Sonic":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Keyboard/ic_id_GK71Sonic.png"));
                        _Content.Text = "VIGOR GK71 SONIC";
                        DeviceType = MainWindow.EnumDeviceType.Keyboard;
                        KeyboardType = MainWindow.EnumKeyboardType.GK71_Sonic;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GK70":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Keyboard/ic_id_GK70_US.png"));
                        _Content.Text = "VIGOR GK70";
                        DeviceType = MainWindow.EnumDeviceType.Keyboard;
                        KeyboardType = MainWindow.EnumKeyboardType.GK70;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GK50_LPTKL":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Keyboard/ic_id_GK50-LP-TKL_US.png"));
                        _Content.Text = "VIGOR GK50 LOW PROFILE TKL";
                        DeviceType = MainWindow.EnumDeviceType.Keyboard;
                        KeyboardType = MainWindow.EnumKeyboardType.GK50_LPTKL;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GK50_LP":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Keyboard/ic_id_GK50LP_US.png"));
                        _Content.Text = "VIGOR GK50 LP";
                        DeviceType = MainWindow.EnumDeviceType.Keyboard;
                        KeyboardType = MainWindow.EnumKeyboardType.GK50_LP;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GK50_Elite":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Keyboard/ic_id_GK50Elite_US.png"));
                        _Content.Text = "VIGOR GK50 ELITE";
                        DeviceType = MainWindow.EnumDeviceType.Keyboard;
                        KeyboardType = MainWindow.EnumKeyboardType.GK50_Elite;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GK50":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Keyboard/ic_id_GK50.png"));
                        _Content.Text = "VIGOR GK50";
                        DeviceType = MainWindow.EnumDeviceType.Keyboard;
                        KeyboardType = MainWindow.EnumKeyboardType.GK50;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GK41":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Keyboard/ic_id_GK41_dusk.png"));
                        _Content.Text = "VIGOR GK41 DUSK";
                        DeviceType = MainWindow.EnumDeviceType.Keyboard;
                        KeyboardType = MainWindow.EnumKeyboardType.GK41;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    // GK41_Lite uses the plain GK41 thumbnail, while the GK41 key above uses a
                    // different image file. The two keys also store different KeyboardType values.
                    case "GK41_Lite":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Keyboard/ic_id_GK41.png"));
                        _Content.Text = "VIGOR GK41";
                        DeviceType = MainWindow.EnumDeviceType.Keyboard;
                        KeyboardType = MainWindow.EnumKeyboardType.GK41_Lite;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GK41_STALKER2":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Keyboard/ic_id_GK41__Stalker.2.png"));
                        _Content.Text = "VIGOR GK41 STALKER 2 EDITION";
                        DeviceType = MainWindow.EnumDeviceType.Keyboard;
                        KeyboardType = MainWindow.EnumKeyboardType.GK41_STALKER2;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "GK50_EliteTKL":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Keyboard/ic_id_GK50_ELITE_TKL.png"));
                        _Content.Text = "VIGOR GK50 ELITE TKL";
                        DeviceType = MainWindow.EnumDeviceType.Keyboard;
                        KeyboardType = MainWindow.EnumKeyboardType.GK50_EliteTKL;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "STRIKEPRO_Keyboard":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Keyboard/ic_id_StrikeProZero.png"));
                        _Content.Text = "STRIKE PRO WIRELESS";
                        DeviceType = MainWindow.EnumDeviceType.Keyboard;
                        KeyboardType = MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Visible;
                        // The keyboard key shows a fixed 100 in charging state, which displays
                        // only the charging icon.
                        SetBattery(100, true);
                        break;
                    case "STRIKEPRO_Dongle":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Keyboard/ic_id_StrikeProZero.png"));
                        _Content.Text = "STRIKE PRO WIRELESS";
                        DeviceType = MainWindow.EnumDeviceType.Keyboard;
                        KeyboardType = MainWindow.EnumKeyboardType.STRIKEPRO_Dongle;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Visible;
                        // The dongle key takes both the level and the charging flag from the main
                        // window's Device_Keyboard_Strike object, so this card reflects the
                        // device's actual state.
                        SetBattery(DataCenter._MainWindow.Device_Keyboard_Strike.Battery, DataCenter._MainWindow.Device_Keyboard_Strike.IsCharge);
                        break;
                    case "STRIKE600":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Keyboard/ic_id_STRIKE600.png"));
                        _Content.Text = "STRIKE 600";
                        DeviceType = MainWindow.EnumDeviceType.Keyboard;
                        KeyboardType = MainWindow.EnumKeyboardType.STRIKE600;
                        // The panel is made visible but SetBattery is not called here. The number
                        // and icon keep their current content until something else calls
                        // SetBattery.
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case "STRIKE700_Keyboard":
                        // Path.Combine joins the API image folder with a relative subpath.
                        // File.Exists guards the load, so when the file does not exist _Image
                        // simply keeps its previous source and Init continues instead of throwing.
                        string strike700Path_kb = Path.Combine(DataCenter.APIImagePath, @"Keyboard\Strike700\ic_id_Strike 700 W 8K HE.png");
                        if (File.Exists(strike700Path_kb))
                        {
                            BitmapImage bitmap_strike700_kb = new BitmapImage();
                            bitmap_strike700_kb.BeginInit();
                            bitmap_strike700_kb.CacheOption = BitmapCacheOption.OnLoad; // 立即讀取
                            // UriKind.Absolute needs strike700Path_kb to be a full path. If
                            // APIImagePath is relative, File.Exists can still succeed against the
                            // current directory while this constructor throws into Init's catch.
                            bitmap_strike700_kb.UriSource = new Uri(strike700Path_kb, UriKind.Absolute);
                            bitmap_strike700_kb.EndInit();
                            // Freeze makes the bitmap read-only, which lets WPF share it across
                            // threads. It must come after EndInit because a frozen object cannot
                            // be modified.
                            bitmap_strike700_kb.Freeze(); // 允許跨執行緒
                            _Image.Source = bitmap_strike700_kb;
                        }
                        _Content.Text = "STRIKE 700 WIRELESS 8K HE";
                        // Pushes the picture 110 units down inside its container. No other case
                        // resets _Image.Margin, so the offset persists if this card is later
                        // re-initialised with another key.
                        _Image.Margin = new Thickness(0, 110, 0, 0);
                        DeviceType = MainWindow.EnumDeviceType.Keyboard;
                        KeyboardType = MainWindow.EnumKeyboardType.STRIKE700_Keyboard;
                        // GetBattery runs before CurrentBattery and _is_Charge are read. The
                        // values passed to SetBattery are therefore whatever the device object
                        // holds once that call returns.
                        DataCenter._MainWindow.Device_Keyboard_Strike700.GetBattery();
                        SetBattery(
                            DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentBattery,
                            DataCenter._MainWindow.Device_Keyboard_Strike700._is_Charge);
                        break;

                    case "STRIKE700_Dongle":
                        // Repeats the STRIKE700_Keyboard steps using its own local path and bitmap
                        // variables.
                        string strike700Path = Path.Combine(DataCenter.APIImagePath, @"Keyboard\Strike700\ic_id_Strike 700 W 8K HE.png");
                        if (File.Exists(strike700Path))
                        {
                            BitmapImage bitmap_strike700 = new BitmapImage();
                            bitmap_strike700.BeginInit();
                            bitmap_strike700.CacheOption = BitmapCacheOption.OnLoad; // 立即讀取
                            bitmap_strike700.UriSource = new Uri(strike700Path, UriKind.Absolute);
                            bitmap_strike700.EndInit();
                            bitmap_strike700.Freeze(); // 允許跨執行緒
                            _Image.Source = bitmap_strike700;
                        }
                        _Content.Text = "STRIKE 700 WIRELESS 8K HE";
                        _Image.Margin = new Thickness(0, 110, 0, 0);
                        DeviceType = MainWindow.EnumDeviceType.Keyboard;
                        KeyboardType = MainWindow.EnumKeyboardType.STRIKE700_Keyboard;
                        DataCenter._MainWindow.Device_Keyboard_Strike700.GetBattery();
                        SetBattery(
                            DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentBattery,
                            DataCenter._MainWindow.Device_Keyboard_Strike700._is_Charge);
                        break;
                    case "Force_Pro_wired":
                        // A DeviceVersion of 255 is handled as "not read yet". A read is
                        // requested, and the field is then polled until it changes.
                        if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceVersion == 255)
                        {
                            DataCenter._MainWindow.ProgramLogMessagePrint("DeviceCard Init : DeviceVersion not ready, reading...");
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadDeviceVersion();
                            
                            // WAIT UNTIL READ DONE
                            for (int i = 0; i < 10; i++)
                            {
                                // The loop exits early as soon as the field holds anything other
                                // than 255. Another thread must therefore update DeviceVersion
                                // while this loop sleeps.
                                if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceVersion != 255)
                                {
                                    break;
                                }
                                // The loop runs at most 10 rounds of 100 ms, so Init blocks its
                                // calling thread for up to about one second. If the value is still
                                // 255 afterwards, the default branch below handles it.
                                Thread.Sleep(100);
                            }
                            // Logs the value actually obtained, which lets a maintainer see
                            // whether the wait timed out (still 255) or the read completed.
                            DataCenter._MainWindow.ProgramLogMessagePrint("DeviceCard Init : DeviceVersion read, value = " + DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceVersion.ToString());
                        }
                        // SHOW UI BY READ VALUE
                        if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceVersion == 0)
                        {
                            // Only versions 0 and 1 are matched. Version 1 selects the alternate
                            // picture and label. Version 0, and any other value (including a 255
                            // left after the wait), gives the standard picture and label. The
                            // three branches differ only in what they log.
                            _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/img_GamePadProWireless.png"));
                            _Content.Text = "FORCE PRO WIRELESS";
                            DataCenter._MainWindow.ProgramLogMessagePrint("DeviceCard Init : Normal");
                        }
                        else if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceVersion == 1)
                        {
                            _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/ic_Force Pro Wirelessr.png"));
                            _Content.Text = "FORCE PRO WIRELESS STALKER 2 EDITION";
                            DataCenter._MainWindow.ProgramLogMessagePrint("DeviceCard Init : STALKER2");
                        }
                        else
                        {
                            _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/img_GamePadProWireless.png"));
                            _Content.Text = "FORCE PRO WIRELESS";
                            DataCenter._MainWindow.ProgramLogMessagePrint("DeviceCard Init : Default (DeviceVersion = " + DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceVersion.ToString() + ")");
                        }
                        // Whatever the version, the wired gamepad is categorised as
                        // Force_Pro_wired and seeded with 100 in charging state, which shows the
                        // charging icon.
                        DeviceType = MainWindow.EnumDeviceType.GamePad;
                        GamePadType = MainWindow.EnumGamePadType.Force_Pro_wired;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Visible;
                        SetBattery(100, true);
                        break;
                    case "Force_Pro_wireless":
                        // The wireless key always uses the alternate picture and label without
                        // checking DeviceVersion. It passes 100 with charging=false, so the level
                        // icon appears and the number panel shows 100.
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/ic_Force Pro Wirelessr.png"));
                        _Content.Text = "FORCE PRO WIRELESS STALKER 2 EDITION";
                        DeviceType = MainWindow.EnumDeviceType.GamePad;
                        GamePadType = MainWindow.EnumGamePadType.Force_Pro_wireless;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Visible;
                        SetBattery(100, false);
                        break;
                    case "GC300W_wired":
                        // The verbatim @ prefix changes nothing in this string, which has no
                        // backslashes. Both GC300W keys share the picture and label and differ
                        // only in GamePadType and the charging flag.
                        _Image.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_id_GC300.png"));
                        _Content.Text = "FORCE GC300 WIRELESS";
                        DeviceType = MainWindow.EnumDeviceType.GamePad;
                        GamePadType = MainWindow.EnumGamePadType.GC300W_wired;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Visible;
                        SetBattery(100, true);
                        break;
                    case "GC300W_wireless":
                        _Image.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_id_GC300.png"));
                        _Content.Text = "FORCE GC300 WIRELESS";
                        DeviceType = MainWindow.EnumDeviceType.GamePad;
                        GamePadType = MainWindow.EnumGamePadType.GC300W_wireless;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Visible;
                        SetBattery(100, false);
                        break;
                    // The remaining keys are non-peripheral devices. Each has its own DeviceType
                    // category and a matching model field, and the battery panel is collapsed.
                    case "MEG381":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Other/ic_id_MEG381CQR.png"));
                        _Content.Text = "Optix MEG381CQR Plus Gaming Dial";
                        DeviceType = MainWindow.EnumDeviceType.MEG381;
                        MEG381Type = MainWindow.EnumMEG381Type.MEG381;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "KC013":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Other/ic_id_Ti5.png"));
                        _Content.Text = "MEG Aegis Ti5 Gaming Dial";
                        DeviceType = MainWindow.EnumDeviceType.KC013;
                        KC013Type = MainWindow.EnumKC013Type.KC013;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "B905D":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Other/ic_id_Hub.png"));
                        _Content.Text = "MPG MAX iHUB";
                        DeviceType = MainWindow.EnumDeviceType.B905D;
                        B905DType = MainWindow.EnumB905DType.B905D;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "G_Key":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Other/ic_id_Trident_S.png"));
                        _Content.Text = "MAG Trident S G Key";
                        DeviceType = MainWindow.EnumDeviceType.G_Key;
                        G_Key_Type = MainWindow.Enum_G_Key_Type.G_Key;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "B922":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Other/ic_id_MEG_HMI_1.png"));
                        _Content.Text = "MEG Trident X2 HMI 2.0";
                        DeviceType = MainWindow.EnumDeviceType.B922;
                        B922_Type = MainWindow.EnumB922Type.B922;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    // B922_14 differs from B922 only in its picture. DeviceType and B922_Type
                    // receive the same values, so both cards are handled identically when clicked.
                    case "B922_14":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Other/ic_id_MEG_HMI_2.png"));
                        _Content.Text = "MEG Trident X2 HMI 2.0";
                        DeviceType = MainWindow.EnumDeviceType.B922;
                        B922_Type = MainWindow.EnumB922Type.B922;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    // AIHMI sets AIHMI_Type. DeviceCardbt_Click dispatches this card through the
                    // AIHMI category branch.
                    case "AIHMI":
                        _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Thumbnail/Other/Vision X.png"));
                        _Content.Text = "MEG Vision X AI : AI HMI";
                        DeviceType = MainWindow.EnumDeviceType.AIHMI;
                        AIHMI_Type = MainWindow.EnumAIHMIType.AIHMI;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    // An unrecognised key leaves the picture untouched, labels the card "Device"
                    // and sets DeviceType to Error. DeviceCardbt_Click has no branch for Error, so
                    // clicking such a card only copies the type fields.
                    default:
                        _Content.Text = "Device";
                        DeviceType = MainWindow.EnumDeviceType.Error;
                        UI_Battery_Panel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                }
                // Reaching this line means the switch ran without an exception. It does not mean
                // the key matched, because the default case also arrives here.
                return true;
            }
            catch (Exception ex)
            {
                // Logs the inner exception, source and message in one tab-indented block; the
                // stack trace is not included.
                DataCenter._MainWindow.ErrorLogMessagePrint(
                    "\n\tFunction : Device card Init" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
                return false;
            }
        }

        /// <summary>
        /// 更新語言
        /// </summary>
        public void UpdateLanguage()
        {
            // Returns immediately when no key is set. In Init that is every entry except
            // MAESTRO500, so fixed labels are never overwritten here.
            if (String.IsNullOrEmpty(TextResourceKey))
                return;

            // TryFindResource searches this element's resources, then its ancestors', then the
            // application's, and returns null instead of throwing. The "as String" cast also gives
            // null when the resource exists but is not a string.
            string textResource = TryFindResource(TextResourceKey) as String;

            // On null the previous label stays, so a resource that cannot be found leaves the old
            // text in place rather than blanking it.
            if (textResource != null)
                _Content.Text = textResource;

        }

        /// <summary>
        /// 設定電量(Lock電量更新後會延時1sec)
        /// </summary>
        /// <param name="Batteryvalue">電量數值</param>
        /// <param name="IsCharging">是否正在充電</param>
        public void SetBattery(int Batteryvalue, bool IsCharging = false)
        {
            // Worked example, not charging, value 75 after a previous 50: the charging panel is
            // cleared, and the level icon plus (for mouse, keyboard or gamepad) the number panel
            // become visible. batterytemp becomes 75, the text reads 75, and the 80 image is
            // chosen because 60 < 75 <= 80. Finally the timer is pushed to one second.
            try
            {
                // A BatterychargeIcon is added only when the panel is empty, so repeated charging
                // calls never stack a second icon. A charging call with an icon already present
                // changes nothing here, and any not-charging call empties the panel.
                if (this.UI_Button_Battery_ChargingIcon_Panel.Children.Count == 0 && IsCharging == true)
                {
                    BatterychargeIcon BatteryCharge = new BatterychargeIcon();
                    this.UI_Button_Battery_ChargingIcon_Panel.Children.Add(BatteryCharge);
                }
                else
                {
                    if (IsCharging == false)
                    {
                        this.UI_Button_Battery_ChargingIcon_Panel.Children.Clear();
                    }
                }
                bWrite = true;
                // While charging, only visibility changes: the level icon and number panel are
                // hidden and batterytemp is left alone, so it still holds the last non-charging
                // value drawn.
                if (IsCharging == true)
                {
                    this.UI_Button_Battery_Icon.Visibility = System.Windows.Visibility.Hidden;
                    this.UI_Button_Battery_ChargingIcon_Panel.Visibility = System.Windows.Visibility.Visible;
                    this.UI_Battery_NmberPanel.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    // Dispatcher.Invoke runs this block synchronously on the control's own thread
                    // and returns only after it finishes, so the visibility is settled before the
                    // value comparison below.
                    this.Dispatcher.Invoke(() =>
                    {
                        this.UI_Button_Battery_Icon.Visibility = System.Windows.Visibility.Visible;
                        this.UI_Button_Battery_ChargingIcon_Panel.Visibility = System.Windows.Visibility.Hidden;
                        // Only mouse, keyboard and gamepad cards show the numeric percentage.
                        // Headset and all other categories keep just the icon.
                        switch (DeviceType)
                        {
                            case MainWindow.EnumDeviceType.Mouse:
                            case MainWindow.EnumDeviceType.Keyboard:
                            case MainWindow.EnumDeviceType.GamePad:
                                UI_Battery_NmberPanel.Visibility = Visibility.Visible;
                                break;
                            default:
                                UI_Battery_NmberPanel.Visibility = Visibility.Hidden;
                                break;
                        }
                    });
                    // Skips the redraw when the value equals the last one drawn. Because
                    // batterytemp starts at 0, a first non-charging reading of 0 does not pass
                    // this check, so this call loads no image and writes no text.
                    if (batterytemp != Batteryvalue)
                    {
                        batterytemp = Batteryvalue;
                        // A value outside 0..100 still updates batterytemp but draws nothing. For
                        // example 50, then 120, then 50 again: the second 50 differs from 120 and
                        // so redraws.
                        if (Batteryvalue <= 100 && Batteryvalue >= 0)
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                #region ProgramLog_Battery

                                // Logs with the model name from the field matching DeviceType.
                                // Categories other than these four (MEG381, B922 and so on) write
                                // no battery log entry.
                                switch (this.DeviceType)
                                {
                                    case MainWindow.EnumDeviceType.Mouse:
                                        DataCenter._MainWindow.ProgramLogMessagePrint("\n\t[ Battery ]" +
                                            "\n\tDevice : " + MouseType.ToString() +
                                            "\n\tBattery : " + Batteryvalue +
                                            "\n\tIsCharge : " + IsCharging);
                                        break;

                                    case MainWindow.EnumDeviceType.Keyboard:
                                        DataCenter._MainWindow.ProgramLogMessagePrint("\n\t[ Battery ]" +
                                            "\n\tDevice : " + KeyboardType.ToString() +
                                            "\n\tBattery : " + Batteryvalue +
                                            "\n\tIsCharge : " + IsCharging);
                                        break;

                                    case MainWindow.EnumDeviceType.Headset:
                                        DataCenter._MainWindow.ProgramLogMessagePrint("\n\t[ Battery ]" +
                                           "\n\tDevice : " + HeadsetType.ToString() +
                                           "\n\tBattery : " + Batteryvalue +
                                           "\n\tIsCharge : " + IsCharging);
                                        break;

                                    case MainWindow.EnumDeviceType.GamePad:
                                        DataCenter._MainWindow.ProgramLogMessagePrint("\n\t[ Battery ]" +
                                           "\n\tDevice : " + GamePadType.ToString() +
                                           "\n\tBattery : " + Batteryvalue +
                                           "\n\tIsCharge : " + IsCharging);
                                        break;
                                }

                                #endregion

                                {
                                    // The number text and the icon are both derived from the same
                                    // Batteryvalue inside one dispatcher call, so they always
                                    // change together.
                                    this.Textblock_Battery.Text = Batteryvalue.ToString();
                                    // A UI_Platform value of 12 picks images from one alternate
                                    // folder, and any other value uses the Battery folder. Both
                                    // branches use identical thresholds.
                                    if (DataCenter.PlatformInfo.UI_Platform == 12)
                                    {
                                        // Buckets: exactly 0 uses the 0 image, 1 to 20 the 20
                                        // image, 21 to 40 the 40, 41 to 60 the 60, 61 to 80 the
                                        // 80, and 81 to 100 the 100 image. For example 20 maps to
                                        // the 20 image and 21 to the 40 image.
                                        if (Batteryvalue == 0)
                                        {
                                            this.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/ToyStory/ic_EP_battery_0.png"));
                                        }
                                        else if (Batteryvalue > 80)
                                        {
                                            this.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/ToyStory/ic_EP_battery_100.png"));
                                        }
                                        else if (Batteryvalue > 60 && Batteryvalue <= 80)
                                        {
                                            this.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/ToyStory/ic_EP_battery_80.png"));
                                        }
                                        else if (Batteryvalue > 40 && Batteryvalue <= 60)
                                        {
                                            this.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/ToyStory/ic_EP_battery_60.png"));
                                        }
                                        else if (Batteryvalue > 20 && Batteryvalue <= 40)
                                        {
                                            this.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/ToyStory/ic_EP_battery_40.png"));
                                        }
                                        else if (Batteryvalue >= 1 && Batteryvalue <= 20)
                                        {
                                            this.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/ToyStory/ic_EP_battery_20.png"));
                                        }
                                    }
                                    else
                                    {
                                        // Same thresholds as above. With the 0..100 guard, every
                                        // value reaching here matches exactly one branch, so the
                                        // icon is always replaced.
                                        if (Batteryvalue == 0)
                                        {
                                            this.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                                        }
                                        else if (Batteryvalue > 80)
                                        {
                                            this.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                                        }
                                        else if (Batteryvalue > 60 && Batteryvalue <= 80)
                                        {
                                            this.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
                                        }
                                        else if (Batteryvalue > 40 && Batteryvalue <= 60)
                                        {
                                            this.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
                                        }
                                        else if (Batteryvalue > 20 && Batteryvalue <= 40)
                                        {
                                            this.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                                        }
                                        else if (Batteryvalue >= 1 && Batteryvalue <= 20)
                                        {
                                            this.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
                                        }
                                    }

                                }
                            });
                        }
                    }
                }
                // The lock makes the null check and the creation or reset of the timer atomic with
                // respect to Release, which disposes and nulls the same field under the same lock.
                lock (_batteryPauseLock)
                {
                    if (_batteryPauseTimer == null)
                    {
                        // A one-shot System.Threading.Timer: due in 1000 ms with an infinite
                        // period, so its callback fires once on a thread-pool thread. Each further
                        // SetBattery call within that second moves the due time forward again, so
                        // a steady stream of calls keeps postponing it.
                        _batteryPauseTimer = new Timer(_ =>
                        {
                            bWrite = true;
                        }, null, 1000, Timeout.Infinite); // Check in 1000 ms
                    }
                    else
                    {
                        // 重置計時器
                        _batteryPauseTimer.Change(1000, Timeout.Infinite);
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller gets no signal. Any visibility
                // changes made before the failure stay applied.
                DataCenter._MainWindow.ErrorLogMessagePrint(
                    "\n\tFunction : SetBattery" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Lock object guarding _batteryPauseTimer. Field initialisers run before the constructor
        /// body, so it exists before any method can reach the lock even though it is declared after
        /// SetBattery.
        /// </summary>
        private readonly object _batteryPauseLock = new object();
        /// <summary>
        /// Clears any charging icon and disposes the timer. Because the field is then set to null,
        /// a later SetBattery creates a new timer, so Release does not permanently stop battery
        /// updates. batterytemp, the level icon and the number text are left as they are, and any
        /// exception is silently ignored.
        /// </summary>
        public void Release()
        {
            try
            {
                // The Count check only avoids an unneeded Clear call. Clearing an empty collection
                // would have the same result.
                if (this.UI_Button_Battery_ChargingIcon_Panel.Children.Count > 0)
                {
                    this.UI_Button_Battery_ChargingIcon_Panel.Children.Clear();
                }
                lock (_batteryPauseLock)
                {
                    if (_batteryPauseTimer != null)
                    {
                        _batteryPauseTimer.Dispose();
                        _batteryPauseTimer = null;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Puts a generic mouse picture back and blanks the label on the UI thread, then marks the
        /// card as Error. Only MouseType among the model fields is reset, and TextResourceKey, the
        /// battery panel and batterytemp keep their values. A clicked reset card calls no handler
        /// until Init sets a real category.
        /// </summary>
        public void CardReset()
        {
            // Only the image and text change inside Dispatcher.Invoke. The two enum fields after
            // it are written on whatever thread called CardReset.
            this.Dispatcher.Invoke(() =>
            {
                _Image.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Mouse.png"));
                _Content.Text = "";
            });
            DeviceType = MainWindow.EnumDeviceType.Error;
            MouseType = MainWindow.EnumMouseType.Error;
        }

        private void DeviceCardbt_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void DeviceCardbt_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Copies this card's category and model values to the main window before dispatching, so
        /// they are already in place when the category handler runs.
        /// </summary>
        private void DeviceCardbt_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.DeviceType = this.DeviceType;
            DataCenter._MainWindow.HeadsetType = this.HeadsetType;
            DataCenter._MainWindow.MouseType = this.MouseType;
            DataCenter._MainWindow.KeyboardType = this.KeyboardType;
            DataCenter._MainWindow.GamePadType = this.GamePadType;
            DataCenter._MainWindow.B905DType = this.B905DType;
            DataCenter._MainWindow.KC013Type = this.KC013Type;
            DataCenter._MainWindow.MEG381Type = this.MEG381Type;
            DataCenter._MainWindow.B922_Type = this.B922_Type;
            DataCenter._MainWindow.G_Key_Type = this.G_Key_Type;
            // Dispatches on DeviceType alone. Error, or any category without a case here, matches
            // nothing and no handler is called. The original sender and event args are passed on
            // unchanged.
            switch (DeviceType)
            {
                case MainWindow.EnumDeviceType.Headset:
                    DataCenter._MainWindow.Headset_Click(sender, e);
                    break;
                case MainWindow.EnumDeviceType.Mouse:
                    DataCenter._MainWindow.Mouse_Click(sender, e);
                    break;
                case MainWindow.EnumDeviceType.Keyboard:
                    DataCenter._MainWindow.Keyboard_Click(sender, e);
                    break;
                case MainWindow.EnumDeviceType.GamePad:
                    DataCenter._MainWindow.GamePad_Click(sender, e);
                    break;
                case MainWindow.EnumDeviceType.B905D:
                    DataCenter._MainWindow.B905D_Click(sender, e);
                    break;
                case MainWindow.EnumDeviceType.KC013:
                    DataCenter._MainWindow.KC013_Click(sender, e);
                    break;
                case MainWindow.EnumDeviceType.MEG381:
                    DataCenter._MainWindow.MEG381_Click(sender, e);
                    break;
                case MainWindow.EnumDeviceType.G_Key:
                    DataCenter._MainWindow.G_Key_Click(sender, e);
                    break;
                case MainWindow.EnumDeviceType.B922:
                    DataCenter._MainWindow.B922_Click(sender, e);
                    break;
                case MainWindow.EnumDeviceType.AIHMI:
                    DataCenter._MainWindow.AIHMI_Click(sender, e);
                    break;
            }
        }

        private void DeviceCardbt_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Leaves the tunnelling wheel event unhandled so that later handlers on its route,
            // including the bubbling MouseWheel event, still run.
            e.Handled = false;
        }
    }
}
