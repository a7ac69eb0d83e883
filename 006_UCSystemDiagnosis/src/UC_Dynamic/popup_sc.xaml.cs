/*
 * Shows a modal notice window for drive or battery replacement, low disk space and AI detect mode
 * prompts, and defines the data contract types for monitoring samples and per-disk details. The
 * PopupInfoNumber given to the constructor picks the title, message and reminder checkbox
 * visibility. It is also kept in a field so the Loaded handler can pick the button layout and the
 * button handlers can pick the registry value name. Got it and Yes close with DialogResult true,
 * No and close with false, and Got it, Yes and No first store a do-not-remind value of "1" when
 * the checkbox is checked. The registry helpers used for that come from the statically imported
 * UC_NB_Battery_SC_Light class, and the monitoring classes hold serialized values with no logic
 * beyond Clear.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace UC_Dynamic
{
    using static UC_NB_Battery_SC_Light;

    /// <summary>
    /// Popup_SC
    /// </summary>
    public partial class Popup_SC : Window
    {
        /// <summary>
        /// Set only by the parameterized constructor and read later by MainPopup_Loaded and by the
        /// Got it, Yes and No handlers; with the parameterless constructor it stays at the enum's
        /// default value.
        /// </summary>
        private PopupInfoNumber popupInfoNumber;

        public Popup_SC()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Fills title and message from resources looked up by key through FindResource, which
        /// searches this window, its ancestors and application resources and throws
        /// ResourceReferenceKeyNotFoundException when no key matches. Button sizing is left to the
        /// Loaded handler because it depends on ActualWidth, which is only known after layout.
        /// </summary>
        public Popup_SC(PopupInfoNumber inputPopupInfoNumber)
        {
            InitializeComponent();

            popupInfoNumber = inputPopupInfoNumber;

            // The two replacement kinds and LowDiskSpace set a title, while every AI detect mode
            // kind blanks it. Only the three _Set kinds hide the reminder checkbox and its text;
            // these same kinds get the single-button layout in MainPopup_Loaded.
            switch (inputPopupInfoNumber)
            {
                case PopupInfoNumber.ReplaceRecommended_SSD:
                    lblTitle.Content = this.FindResource("String_ReplacementRecommended").ToString();
                    txtMessage.Text = this.FindResource("String_ReplacementMessageSSD").ToString();
                    chkRemind.Visibility = Visibility.Visible;
                    txtRemind.Visibility = Visibility.Visible;
                    break;
                case PopupInfoNumber.ReplaceRecommended_Battery:
                    lblTitle.Content = this.FindResource("String_ReplacementRecommended").ToString();
                    txtMessage.Text = this.FindResource("String_ReplacementMessageBattery").ToString();
                    chkRemind.Visibility = Visibility.Visible;
                    txtRemind.Visibility = Visibility.Visible;
                    break;
                case PopupInfoNumber.LowDiskSpace:
                    lblTitle.Content = this.FindResource("String_LowDiskSpace").ToString();
                    txtMessage.Text = this.FindResource("String_LowDiskSpaceMessage").ToString();
                    chkRemind.Visibility = Visibility.Visible;
                    txtRemind.Visibility = Visibility.Visible;
                    break;
                case PopupInfoNumber.AIDetectMode_Mobility:
                    // The title is cleared so the window shows only the message, which carries the
                    // whole prompt for this kind.
                    lblTitle.Content = "";
                    txtMessage.Text = this.FindResource("String_AIDetectModeMobilityMessage").ToString();
                    chkRemind.Visibility = Visibility.Visible;
                    txtRemind.Visibility = Visibility.Visible;
                    break;
                case PopupInfoNumber.AIDetectMode_Mobility_Set:
                    lblTitle.Content = "";
                    txtMessage.Text = this.FindResource("String_AIDetectModeMobilitySetMessage").ToString();
                    // Hidden rather than Collapsed keeps the space these controls take in the
                    // layout, so the message area does not shift.
                    chkRemind.Visibility = Visibility.Hidden;
                    txtRemind.Visibility = Visibility.Hidden;
                    break;
                case PopupInfoNumber.AIDetectMode_Balanced:
                    lblTitle.Content = "";
                    txtMessage.Text = this.FindResource("String_AIDetectModeBalancedMessage").ToString();
                    chkRemind.Visibility = Visibility.Visible;
                    txtRemind.Visibility = Visibility.Visible;
                    break;
                case PopupInfoNumber.AIDetectMode_Balanced_Set:
                    lblTitle.Content = "";
                    txtMessage.Text = this.FindResource("String_AIDetectModeBalancedSetMessage").ToString();
                    chkRemind.Visibility = Visibility.Hidden;
                    txtRemind.Visibility = Visibility.Hidden;
                    break;
                case PopupInfoNumber.AIDetectMode_Battery:
                    lblTitle.Content = "";
                    txtMessage.Text = this.FindResource("String_AIDetectModeBatteryMessage").ToString();
                    chkRemind.Visibility = Visibility.Visible;
                    txtRemind.Visibility = Visibility.Visible;
                    break;
                case PopupInfoNumber.AIDetectMode_Battery_Set:
                    lblTitle.Content = "";
                    txtMessage.Text = this.FindResource("String_AIDetectModeBatterySetMessage").ToString();
                    chkRemind.Visibility = Visibility.Hidden;
                    txtRemind.Visibility = Visibility.Hidden;
                    break;
                // Unlisted values keep the title, message and reminder visibility as declared in
                // XAML.
                default:
                    break;
            }
        }

        /// <summary>
        /// Reports false without writing the reminder value, even when the checkbox is checked.
        /// DialogResult can only be set on a window opened with ShowDialog; otherwise WPF throws
        /// InvalidOperationException.
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void MainPopup_Initialized(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs after the first layout pass, so gridMessage.ActualWidth holds a measured width that
        /// the button widths are derived from.
        /// </summary>
        private void MainPopup_Loaded(object sender, RoutedEventArgs e)
        {
            switch (popupInfoNumber)
            {
                case PopupInfoNumber.ReplaceRecommended_SSD:
                case PopupInfoNumber.ReplaceRecommended_Battery:
                case PopupInfoNumber.LowDiskSpace:
                case PopupInfoNumber.AIDetectMode_Mobility_Set:
                case PopupInfoNumber.AIDetectMode_Balanced_Set:
                case PopupInfoNumber.AIDetectMode_Battery_Set:
                    gridNo.Width = 0;
                    gridYes.Width = 0;
                    // Got it takes 80% of the message width, so a 500 pixel message area gives a
                    // 400 pixel button, while No and Yes shrink to 0.
                    gridGotIt.Width = gridMessage.ActualWidth * 0.8;
                    // The second RemoveAt(0) acts on the already shifted collection, so the two
                    // calls drop the columns originally at indexes 0 and 1 and leave the former
                    // third column; the grid needs at least three columns or this throws
                    // ArgumentOutOfRangeException.
                    gridButtons.ColumnDefinitions.RemoveAt(0);
                    gridButtons.ColumnDefinitions.RemoveAt(0);
                    break;
                case PopupInfoNumber.AIDetectMode_Mobility:
                case PopupInfoNumber.AIDetectMode_Balanced:
                case PopupInfoNumber.AIDetectMode_Battery:
                    // Removing index 2 leaves the first two columns for No and Yes, and it also
                    // needs at least three columns to start with.
                    gridButtons.ColumnDefinitions.RemoveAt(2);
                    // No and Yes each get 40% of the message width, so a 500 pixel message area
                    // gives 200 pixels apiece, and Got it drops to 0.
                    gridNo.Width = gridMessage.ActualWidth * 0.4;
                    gridYes.Width = gridMessage.ActualWidth * 0.4;
                    gridGotIt.Width = 0;
                    break;
                // Other values leave the columns and all three button widths as declared in XAML.
                default:
                    break;
            }
        }

        /// <summary>
        /// Confirms the notice with DialogResult true. The reminder write comes before Close, and
        /// its bool result is discarded, so a failed write still closes the window normally.
        /// IsChecked.Value assumes a two-state checkbox.
        /// </summary>
        private void BtnGotIt_Click(object sender, RoutedEventArgs e)
        {
            if (chkRemind.IsChecked.Value)
            {
                EnablePopupDoNotRemind(popupInfoNumber);
            }

            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Write registry, enable do not remind the popup anymore.
        /// </summary>
        /// <param name="popupInfoNumber">Input popup Info Number.</param>
        /// <returns>Successfully return True, else return False.</returns>
        private bool EnablePopupDoNotRemind(PopupInfoNumber popupInfoNumber)
        {
            // Both strings are passed unchanged to all three registry helpers as the root selector
            // and key path; only the value name varies by popup kind.
            string tempSubKey64 = @"CU";
            string stempkeypath64 = @"Software\Wow6432Node\PELRAVEL\PELRAVEL Center\NoteBook";

            string tempName = "";
            try
            {
                switch (popupInfoNumber)
                {
                    case PopupInfoNumber.ReplaceRecommended_SSD:
                        tempName = "DoNotRemindSSDReplacement";
                        break;
                    case PopupInfoNumber.ReplaceRecommended_Battery:
                        tempName = "DoNotRemindBatteryReplacement";
                        break;
                    case PopupInfoNumber.LowDiskSpace:
                        tempName = "DoNotRemindLowDiskSpace";
                        break;
                    // The three AI detect mode question kinds share one value name, so a
                    // do-not-remind choice on any of them writes the same entry.
                    case PopupInfoNumber.AIDetectMode_Mobility:
                    case PopupInfoNumber.AIDetectMode_Balanced:
                    case PopupInfoNumber.AIDetectMode_Battery:
                        tempName = "DoNotRemindLowAIChargerDetect";
                        break;
                    default:
                        break;
                }

                // When RegistryExisted reports true, WriteRegistry sets the value to "1";
                // otherwise CreateRegistry is called with the same arguments. The helper's bool
                // becomes this method's result.
                bool bReturn = false;
                if (RegistryExisted(tempSubKey64, stempkeypath64, tempName))
                {
                    bReturn = WriteRegistry(tempSubKey64, stempkeypath64, tempName, "1");
                }
                else
                {
                    bReturn = CreateRegistry(tempSubKey64, stempkeypath64, tempName, "1");
                }
                return bReturn;



            }
            catch (Exception)
            {
                // Any exception from the switch or the helpers is swallowed and reported as false;
                // the button handlers here ignore the result, so such a failure does not surface.
                return false;
            }
        }

        /// <summary>
        /// Declines the question with DialogResult false, but still saves a checked do-not-remind
        /// choice first, the same as Got it and Yes.
        /// </summary>
        private void BtnNo_Click(object sender, RoutedEventArgs e)
        {
            if (chkRemind.IsChecked.Value)
            {
                EnablePopupDoNotRemind(popupInfoNumber);
            }

            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Accepts with DialogResult true after the same reminder write as Got it; only the three
        /// AI detect mode question kinds give this button a nonzero width.
        /// </summary>
        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            if (chkRemind.IsChecked.Value)
            {
                EnablePopupDoNotRemind(popupInfoNumber);
            }

            this.DialogResult = true;
            this.Close();
        }
    }
    /// <summary>
    /// The class of data contract: Define_MonitoringDataList
    /// Name in Data Contract: Define_MonitoringDataList
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "Define_MonitoringDataList")]
    public class Define_MonitoringDataList
    {
        #region Properties

        /// <summary>
        /// List of Define_MonitoringData Objects. 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "Define_MonitoringData")]
        public List<Define_MonitoringData> List_Define_MonitoringData { get; set; }

        #endregion
    }
    /// <summary>
    /// The class of data contract: Define_MonitoringData
    /// Name in Data Contract: Define_MonitoringData
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "Define_MonitoringData")]
    public class Define_MonitoringData
    {
        #region Properties

        /// <summary>
        /// Cpu usage precentage
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name ="CpuUsage")]
        public int CpuUsage { get; set; }

        /// <summary>
        /// Gpu usage precentage
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name ="GpuUsage")]
        public int GpuUsage { get; set; }
        /// <summary>
        /// disk active time precentage
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "DiskLoading")]
        public int DiskLoading { get; set; }
        /// <summary>
        /// physical memory use precentage
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "MemoryUsage")]
        public int MemoryUsage { get; set; }
        /// <summary>
        /// battery life remaining precentage
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "BatteryLifePercent")]
        public int BatteryLifePercent { get; set; }
        /// <summary>
        /// cpu temperature in int
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "CpuTemperature_int")]
        public int CpuTemperature_int { get; set; }
        /// <summary>
        /// gpu temperature in int
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "GpuTemperature_int")]
        public int GpuTemperature_int { get; set; }
        /// <summary>
        /// Ethernet combined throughput
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "EthernetTraffic")]
        public int EthernetTraffic { get; set; }
        /// <summary>
        /// Wifi combined throughput
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "WifiTraffic")]
        public int WifiTraffic { get; set; }

        /// <summary>
        /// power plan name
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name ="PowerPlanName")]
        public string PowerPlanName { get; set; }
        /// <summary>
        /// power consumption
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name ="PowerConsumption")]
        public string PowerConsumption { get; set; }
        /// <summary>
        /// cpu fan speed
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name ="CpuFanSpeed")]
        public string CpuFanSpeed { get; set; }
        /// <summary>
        /// gpu fan speed
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name ="GpuFanSpeed")]
        public string GpuFanSpeed { get; set; }
        /// <summary>
        /// cpu temperature
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "CpuTemperature")]
        public string CpuTemperature { get; set; }
        /// <summary>
        /// gpu temperature
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "GpuTemperature")]
        public string GpuTemperature { get; set; }
        /// <summary>
        /// cpu clock
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "CpuClock")]
        public string CpuClock { get; set; }
        /// <summary>
        /// cpu core voltage
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "CpuVClock")]
        public string CpuVClock { get; set; }
        /// <summary>
        /// cpu model
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "CPU_Name")]
        public string CPU_Name { get; set; }
        /// <summary>
        /// disk information: index, available gb and total size of gb.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "UserDiskInfoList")]
        public List<Disk_Info> UserDiskInfoList { get; set; }

        #endregion

        #region ConstructorAndFinalizer

        /// <summary>
        /// Initializes a new instance of the <see cref="Define_MonitoringData"/> class.
        /// </summary>
        public Define_MonitoringData()
        {
            // Calling Clear here gives each instance made with new zeroed numbers, empty strings
            // and a non-null, empty disk list. DataContractSerializer creates objects without
            // running constructors, so a deserialized instance keeps null or 0 for any member
            // missing from its data.
            Clear();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The method: Clear
        /// Clear the member.
        /// </summary>
        public void Clear()
        {
            // Numeric readings reset to 0 and text readings to empty, so after Clear an unset
            // reading cannot be told apart from a real reading of 0.
            CpuUsage = 0;
            GpuUsage = 0;
            DiskLoading = 0;
            MemoryUsage = 0;
            BatteryLifePercent = 0;
            CpuTemperature_int = 0;
            GpuTemperature_int = 0;
            EthernetTraffic = 0;
            WifiTraffic = 0;
            PowerPlanName = "";
            PowerConsumption = "";
            CpuFanSpeed = "";
            GpuFanSpeed = "";
            CpuTemperature = "";
            GpuTemperature = "";
            CpuClock = "";
            CpuVClock = "";
            CPU_Name = "";

            // A new list replaces the old one instead of clearing it, so any other holder of the
            // previous list keeps its items.
            UserDiskInfoList = new List<Disk_Info>();
        }
        #endregion
    }
    /// <summary>
    /// The class of data contract: Define_Disk_Info
    /// Name in Data Contract: Define_Disk_Info
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "Define_Disk_Info")]
    public class Disk_Info
    {
        #region Properties
        private bool warn = false;
        /// <summary>
        /// warning flag
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "Warn")]
        public bool Warn
        {
            get
            {
                return warn;
            }
            set
            {
                warn = value;
            }
        }

        /// <summary>
        /// Like the other field initializers here, this runs only for instances made with new; a
        /// deserialized Disk_Info with no Disk_Name in its data holds null.
        /// </summary>
        private string disk_Name = "";
        /// <summary>
        /// drive letter
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "Disk_Name")]
        public string Disk_Name
        {
            get
            {
                return disk_Name;
            }
            set
            {
                disk_Name = value;
            }
        }
        /// <summary>
        /// Available and DiskSize are stored as given, with no check that Available stays within
        /// DiskSize or that either is non-negative; any ratio a caller computes must handle a
        /// DiskSize of 0.
        /// </summary>
        private double available = 0;
        /// <summary>
        /// available gb
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "Available")]
        public double Available
        {
            get
            {
                return available;
            }
            set
            {
                available = value;
            }
        }
        private double diskSize = 0;
        /// <summary>
        /// total size of gb
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "DiskSize")]
        public double DiskSize
        {
            get
            {
                return diskSize;
            }
            set
            {
                diskSize = value;
            }
        }

        /// <summary>
        /// The true default applies only to instances made with new; DataContractSerializer skips
        /// field initializers and the constructor, so a deserialized Disk_Info with no IsSSD in its
        /// data reads false.
        /// </summary>
        private bool isSSD = true;
        /// <summary>
        /// SSD type ( true: SSD; false: hard drive )
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "IsSSD")]
        public bool  IsSSD
        {
            get
            {
                return isSSD;
            }
            set
            {
                isSSD = value;
            }
        }
        #endregion

        #region ConstructorAndFinalizer

        /// <summary>
        /// Initializes a new instance of the <see cref="Disk_Info"/> class.
        /// </summary>
        public Disk_Info()
        {
        }
        #endregion
    }
}
