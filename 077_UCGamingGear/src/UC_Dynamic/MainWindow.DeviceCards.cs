/*
 * Shows one clickable card for each detected device, filled in a fixed order into eight fixed
 * buttons. It also opens a headset's settings page, checking GH50 firmware against a
 * comma-separated version list first. NewDeviceCards clears the buttons and calls AddDeviceCard
 * for each device whose type is non-zero, and AddDeviceCard attaches the matching click handler.
 * Headset_Click reads the firmware into OldVersion before calling DevectNewVersion and
 * CheckVersionSupport, because both compare against that field. Both methods scan
 * DataCenter.List_FileContent and overwrite the shared fields NewVersion, NeedUpdate, the Old/New
 * numbers and DataCenter.Array_StrValue.
 */
using System;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Input;
using CommonWPF;
using XSERIES_LIGHTING_ENGINE;
namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Rebuilds the card row from the current *Type fields, so it can be called again whenever
        /// detection changes. Cards are placed in a fixed order (Headset, Mouse, Keyboard, B905D,
        /// KC013, MEG381, G_Key, B922), each into the first still-collapsed button.
        /// </summary>
        private void NewDeviceCards()
        {
            // Collapsing every button first is what the placement cascades below rely on, since
            // Collapsed means the slot is free.
            bt_First.Visibility = Visibility.Collapsed;
            bt_Second.Visibility = Visibility.Collapsed;
            bt_Third.Visibility = Visibility.Collapsed;
            bt_Fourth.Visibility = Visibility.Collapsed;
            bt_Fifth.Visibility = Visibility.Collapsed;
            bt_Sixth.Visibility = Visibility.Collapsed;
            bt_Seventh.Visibility = Visibility.Collapsed;
            bt_Eighth.Visibility = Visibility.Collapsed;
            // AddDeviceCard subscribes with +=, so the old handlers must be removed here or each
            // rebuild would stack another handler and one click would run it several times.
            // Removing a handler that was never attached does nothing.
            bt_First.Click -= new RoutedEventHandler(Headset_Click);
            bt_First.Click -= new RoutedEventHandler(Mouse_Click);
            bt_First.Click -= new RoutedEventHandler(Keyboard_Click);
            bt_First.Click -= new RoutedEventHandler(B905D_Click);
            bt_First.Click -= new RoutedEventHandler(KC013_Click);
            bt_First.Click -= new RoutedEventHandler(MEG381_Click);
            bt_First.Click -= new RoutedEventHandler(G_Key_Click);
            bt_First.Click -= new RoutedEventHandler(B922_Click);

            // A device can only land in a slot up to its own position in the order, so bt_Second
            // never holds Headset, bt_Third never holds Headset or Mouse, and so on. That is why
            // each later button unsubscribes fewer handlers.
            bt_Second.Click -= new RoutedEventHandler(Mouse_Click);
            bt_Second.Click -= new RoutedEventHandler(Keyboard_Click);
            bt_Second.Click -= new RoutedEventHandler(B905D_Click);
            bt_Second.Click -= new RoutedEventHandler(KC013_Click);
            bt_Second.Click -= new RoutedEventHandler(MEG381_Click);
            bt_Second.Click -= new RoutedEventHandler(G_Key_Click);
            bt_Second.Click -= new RoutedEventHandler(B922_Click);

            bt_Third.Click -= new RoutedEventHandler(Keyboard_Click);
            bt_Third.Click -= new RoutedEventHandler(B905D_Click);
            bt_Third.Click -= new RoutedEventHandler(KC013_Click);
            bt_Third.Click -= new RoutedEventHandler(MEG381_Click);
            bt_Third.Click -= new RoutedEventHandler(G_Key_Click);
            bt_Third.Click -= new RoutedEventHandler(B922_Click);

            bt_Fourth.Click -= new RoutedEventHandler(B905D_Click);
            bt_Fourth.Click -= new RoutedEventHandler(KC013_Click);
            bt_Fourth.Click -= new RoutedEventHandler(MEG381_Click);
            bt_Fourth.Click -= new RoutedEventHandler(G_Key_Click);
            bt_Fourth.Click -= new RoutedEventHandler(B922_Click);

            bt_Fifth.Click -= new RoutedEventHandler(KC013_Click);
            bt_Fifth.Click -= new RoutedEventHandler(MEG381_Click);
            bt_Fifth.Click -= new RoutedEventHandler(G_Key_Click);
            bt_Fifth.Click -= new RoutedEventHandler(B922_Click);

            bt_Sixth.Click -= new RoutedEventHandler(MEG381_Click);
            bt_Sixth.Click -= new RoutedEventHandler(G_Key_Click);
            bt_Sixth.Click -= new RoutedEventHandler(B922_Click);

            bt_Seventh.Click -= new RoutedEventHandler(G_Key_Click);
            bt_Seventh.Click -= new RoutedEventHandler(B922_Click);

            bt_Eighth.Click -= new RoutedEventHandler(B922_Click);

            // A type value of zero means that device is absent and gets no card.
            if (HeadsetType != 0)
            {
                AddDeviceCard(ref bt_First, "Headset");
                WriteLog(" Add Headset - " + HeadsetType.ToString());
            }
            // Only Headset can have taken bt_First before this, so if bt_First is in use,
            // bt_Second is still free.
            if (MouseType != 0)
            {
                // Example: with no headset and a mouse present, the mouse takes bt_First, and a
                // keyboard then takes bt_Second.
                if (bt_First.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_First, "Mouse");
                else
                    AddDeviceCard(ref bt_Second, "Mouse");
                WriteLog(" Add Mouse - " + MouseType.ToString());
            }
            if (KeyboardType != 0)
            {
                if (bt_First.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_First, "Keyboard");
                else if (bt_Second.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Second, "Keyboard");
                else
                    AddDeviceCard(ref bt_Third, "Keyboard");
                WriteLog(" Add Keyboard - " + KeyboardType.ToString());
            }
            if (B905DType != 0)
            {
                if (bt_First.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_First, "B905D");
                else if (bt_Second.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Second, "B905D");
                else if (bt_Third.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Third, "B905D");
                else
                    AddDeviceCard(ref bt_Fourth, "B905D");
                WriteLog(" Add Device - " + B905DType.ToString());
            }
            if (KC013Type != 0)
            {
                if (bt_First.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_First, "KC013");
                else if (bt_Second.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Second, "KC013");
                else if (bt_Third.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Third, "KC013");
                else if (bt_Fourth.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Fourth, "KC013");
                else
                    AddDeviceCard(ref bt_Fifth, "KC013");
                WriteLog(" Add Device - " + KC013Type.ToString());
            }
            if (MEG381Type != 0)
            {
                if (bt_First.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_First, "MEG381");
                else if (bt_Second.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Second, "MEG381");
                else if (bt_Third.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Third, "MEG381");
                else if (bt_Fourth.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Fourth, "MEG381");
                else if (bt_Fifth.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Fifth, "MEG381");
                else
                    AddDeviceCard(ref bt_Sixth, "MEG381");
                WriteLog(" Add Device - " + MEG381Type.ToString());
            }
            if (G_Key_Type != 0)
            {
                if (bt_First.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_First, "G_Key");
                else if (bt_Second.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Second, "G_Key");
                else if (bt_Third.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Third, "G_Key");
                else if (bt_Fourth.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Fourth, "G_Key");
                else if (bt_Fifth.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Fifth, "G_Key");
                else if (bt_Sixth.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Sixth, "G_Key");
                else
                    AddDeviceCard(ref bt_Seventh, "G_Key");
                WriteLog(" Add Device - " + G_Key_Type.ToString());
            }

            // B922 comes last, so it is the only card that can reach bt_Eighth, and only when all
            // seven earlier devices are present.
            if (B922_Type != 0)
            {
                if (bt_First.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_First, "B922");
                else if (bt_Second.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Second, "B922");
                else if (bt_Third.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Third, "B922");
                else if (bt_Fourth.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Fourth, "B922");
                else if (bt_Fifth.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Fifth, "B922");
                else if (bt_Sixth.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Sixth, "B922");
                else if (bt_Seventh.Visibility == Visibility.Collapsed)
                    AddDeviceCard(ref bt_Seventh, "B922");
                else
                    AddDeviceCard(ref bt_Eighth, "B922");
                WriteLog(" Add Device - " + B922_Type.ToString());
            }
        }

        /// <summary>
        /// Turns a button into the card for DevType by setting its style, its UI Automation name
        /// and its click handler. The button is passed by ref, but the method only changes its
        /// properties.
        /// </summary>
        private void AddDeviceCard(ref Button bt, string DevType)
        {
            // This is set before the switch so that later checks in NewDeviceCards see the slot as
            // taken. An unrecognised DevType still shows the button, but with no style, name or
            // handler change.
            bt.Visibility = Visibility.Visible;
            switch (DevType)
            {
                case "Headset":
                    // TryFindResource returns null when the key is missing, so a missing key
                    // leaves the button with no style or automation name rather than throwing.
                    bt.Style = TryFindResource("Gaming_bt_Headset") as Style;
                    bt.SetValue(AutomationProperties.NameProperty, TryFindResource("T_String_Headset") as string);
                    bt.Click += new RoutedEventHandler(Headset_Click);
                    break;
                case "Mouse":
                    bt.Style = TryFindResource("Gaming_bt_Mouse") as Style;
                    bt.SetValue(AutomationProperties.NameProperty, TryFindResource("T_String_Mouse") as string);
                    bt.Click += new RoutedEventHandler(Mouse_Click);
                    break;
                case "Keyboard":
                    bt.Style = TryFindResource("Gaming_bt_Keyboard") as Style;
                    bt.SetValue(AutomationProperties.NameProperty, TryFindResource("T_String_Keyboard") as string);
                    bt.Click += new RoutedEventHandler(Keyboard_Click);
                    break;
                case "B905D":
                    bt.Style = TryFindResource("Gaming_bt_B905D") as Style;
                    bt.SetValue(AutomationProperties.NameProperty, TryFindResource("T_String_Hub") as string);
                    bt.Click += new RoutedEventHandler(B905D_Click);
                    break;
                case "KC013":
                    bt.Style = TryFindResource("Gaming_bt_Ti5") as Style;
                    bt.SetValue(AutomationProperties.NameProperty, TryFindResource("T_String_KC013_MarketName") as string);
                    bt.Click += new RoutedEventHandler(KC013_Click);
                    break;
                case "MEG381":
                    bt.Style = TryFindResource("Gaming_bt_MEG381CQR") as Style;
                    bt.SetValue(AutomationProperties.NameProperty, TryFindResource("T_String_MEG381CQR_MarketName") as string);
                    bt.Click += new RoutedEventHandler(MEG381_Click);
                    break;
                case "G_Key":
                    bt.Style = TryFindResource("Gaming_bt_G_Key") as Style;
                    bt.SetValue(AutomationProperties.NameProperty, TryFindResource("T_String_G_Key_MarketName") as string);
                    bt.Click += new RoutedEventHandler(G_Key_Click);
                    break;
                case "B922":
                    bt.Style = TryFindResource("Gaming_bt_MEG_HMI") as Style;
                    bt.SetValue(AutomationProperties.NameProperty, TryFindResource("T_String_MEG_HMI_MarketName") as string);
                    bt.Click += new RoutedEventHandler(B922_Click);
                    break;
            }
        }

        /// <summary>
        /// Opens the settings page for the connected headset model inside the pop-up grid. Models
        /// other than GH50 reuse a cached device object, and GH61 and GH40ENC also reuse their
        /// page. GH50 checks firmware first and may run an update before its page is shown. Any
        /// exception is logged and the pop-up stays closed.
        /// </summary>
        public void Headset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Grid_Gear_Description.Visibility = Visibility.Collapsed;
                // Cleared before the switch; each model case that assigns a page sets it.
                bShow = false;
                DeviceType = EnumDeviceType.Headset;
                // A HeadsetType value that matches no case leaves bShow false, so nothing opens.
                switch (HeadsetType)
                {
                    case EnumHeadsetType.GH70:
                        // The device object and page are created lazily once and then reused on
                        // later clicks.
                        if (Device_Headset_GH5070 == null) Device_Headset_GH5070 = new Class_Headset_GH5070();
                        if (DataCenter._GH5070 == null) DataCenter._GH5070 = new UC_GH5070();
                        UserControl_DevicePage = DataCenter._GH5070;
                        HeadsetType_temp = EnumHeadsetType.GH70;
                        bShow = true;
                        break;
                    case EnumHeadsetType.GH50:
                        #region GH5070
                        if (Device_Headset_GH5070 == null) Device_Headset_GH5070 = new Class_Headset_GH5070();
                        // OldVersion must be set before DevectNewVersion and CheckVersionSupport
                        // run, because both read it. Passing 1 selects a plain integer comparison.
                        OldVersion = Device_Headset_GH5070.Read_FW_Version();
                        DevectNewVersion("GH50", 1);
                        if (NeedUpdate)
                        {
                            // After the update, the page opens only if CheckVersionSupport finds
                            // OldVersion listed for GH50. OldVersion is not re-read here, so the
                            // check uses the version read before the update.
                            FWUpdate(HeadsetType.ToString());
                            if (CheckVersionSupport("GH50"))
                            {
                                bShow = true;
                                // Unlike GH70, GH50 builds a new page on every click instead of
                                // reusing DataCenter._GH5070.
                                DataCenter._GH5070 = new UC_GH5070();
                                UserControl_DevicePage = DataCenter._GH5070;
                                HeadsetType_temp = EnumHeadsetType.GH50;
                            }
                        }
                        else
                        {
                            DataCenter._GH5070 = new UC_GH5070();
                            UserControl_DevicePage = DataCenter._GH5070;
                            HeadsetType_temp = EnumHeadsetType.GH50;
                            bShow = true;
                        }
                        #endregion
                        break;
                    case EnumHeadsetType.GH61:
                        if (Device_Headset_GH61 == null) Device_Headset_GH61 = new Class_Headset_GH61();
                        if (DataCenter._GH61 == null) DataCenter._GH61 = new UC_GH61();
                        UserControl_DevicePage = DataCenter._GH61;
                        HeadsetType_temp = EnumHeadsetType.GH61;
                        bShow = true;
                        break;
                    case EnumHeadsetType.GH40ENC:
                        if (Device_Headset_GH40ENC == null) Device_Headset_GH40ENC = new Class_Headset_GH40_ENC();
                        if (DataCenter._GH40ENC == null) DataCenter._GH40ENC = new UC_GH40_ENC();
                        UserControl_DevicePage = DataCenter._GH40ENC;
                        HeadsetType_temp = EnumHeadsetType.GH40ENC;
                        bShow = true;
                        break;
                    case EnumHeadsetType.GH50W:
                        if (Device_Headset_GH50W == null) Device_Headset_GH50W = new Class_Headset_GH50W();
                        // The GH50W page is also rebuilt on every click, while its device object
                        // is kept.
                        DataCenter._GH50W = new UC_GH50W();
                        UserControl_DevicePage = DataCenter._GH50W;
                        HeadsetType_temp = EnumHeadsetType.GH50W;
                        bShow = true;
                        break;
                }
                if (bShow)
                {
                    // Clearing first keeps only one device page on the canvas at a time.
                    Canvas_Main.Children.Clear();
                    Canvas_Main.Children.Add(UserControl_DevicePage);
                    grid_pop_window.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                WriteLog(" Headset Click failed - " + ex.Message);
            }
        }

        #region Version Check
        /// <summary>
        /// Sets NewVersion from the list row whose first field is Device, then sets NeedUpdate when
        /// OldVersion is lower. Amount selects the format: 1 means a single integer, 3 means three
        /// dot-separated integers. Any other Amount leaves NeedUpdate false.
        /// </summary>
        private void DevectNewVersion(string Device, int Amount)
        {
            // Resetting here keeps results from an earlier device or call from leaking into this
            // one.
            NewVersion = "";
            Old0 = new int();
            Old1 = new int();
            Old2 = new int();
            New0 = new int();
            New1 = new int();
            New2 = new int();
            NeedUpdate = false;

            // Every row is scanned without stopping, so if several rows match, the last one wins.
            foreach (string Array_tmp in DataCenter.List_FileContent)
            {
                // Each row is split into fields, and the result is kept in the shared
                // DataCenter.Array_StrValue, so that field holds the last row read after the loop.
                DataCenter.Array_StrValue = Array_tmp.Split(',');
                if (DataCenter.Array_StrValue[0] == Device)
                    NewVersion = DataCenter.Array_StrValue[1];
            }
            try
            {
                if (Amount == 1)
                {
                    // Convert.ToInt32 throws on empty or non-numeric text. The catch below logs
                    // it, and NeedUpdate stays false.
                    Old0 = Convert.ToInt32(OldVersion);
                    New0 = Convert.ToInt32(NewVersion);

                    if (!String.IsNullOrEmpty(NewVersion))
                    {
                        if (Old0 < New0)
                        {
                            NeedUpdate = true;
                        }
                    }
                }
                else if (Amount == 3)
                {
                    // A version with fewer than three dot-separated parts throws here and ends up
                    // in the same logged catch.
                    string[] Array_Old_tmp = OldVersion.Split('.');
                    string[] Array_New_tmp = NewVersion.Split('.');
                    Old0 = Convert.ToInt32(Array_Old_tmp[0]);
                    Old1 = Convert.ToInt32(Array_Old_tmp[1]);
                    Old2 = Convert.ToInt32(Array_Old_tmp[2]);

                    New0 = Convert.ToInt32(Array_New_tmp[0]);
                    New1 = Convert.ToInt32(Array_New_tmp[1]);
                    New2 = Convert.ToInt32(Array_New_tmp[2]);
                    if (!String.IsNullOrEmpty(NewVersion))
                    {
                        // This compares part by part, so the first part that differs decides.
                        // Example: old 1.2.9 and online 1.3.0 have equal first parts, and 2 < 3 in
                        // the second part, so NeedUpdate is true even though 9 > 0.
                        if ((Old0 < New0) ||
                            ((Old0 == New0) && (Old1 < New1)) ||
                            ((Old0 == New0) && (Old1 == New1) && (Old2 < New2))
                           )
                        {
                            NeedUpdate = true;
                        }
                    }

                }
                // The log records both versions and the decision whenever the comparison finished
                // without throwing.
                WriteLog("\n\n" +
                    "\tDevice : " + Device + "\n" +
                    "\tCurrent Version : " + OldVersion + "\n" +
                    "\tOnline  Version : " + NewVersion + "\n" +
                    "\tNeed Update : " + NeedUpdate + "\n");
            }
            catch(Exception ex)
            {
                WriteLog(" | [DevectNewVersion ERROR] " + ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Variant for B922 that picks the row matching both device and language. It sets
        /// NeedUpdate when either the main version or the flash version in that row is higher than
        /// the current one.
        /// </summary>
        private void DevectNewVersion_B922(string Device, string Lang)
        {
            NewVersion = "";
            NeedUpdate = false;
            try
            {
                // The scan's catch is empty, so a failure here is silent and the comparison below
                // uses whatever was found so far.
                foreach (string Array_tmp in DataCenter.List_FileContent)
                {
                    DataCenter.Array_StrValue = Array_tmp.Split(',');
                    // Rows with fewer than four fields are skipped, because fields 2 and 3 are
                    // read below.
                    if (DataCenter.Array_StrValue.Count() <= 3)
                        continue;
                    if (DataCenter.Array_StrValue[0] == Device)
                    {
                        // Row layout: device, language, main version, flash version. Later matches
                        // overwrite earlier ones.
                        if (DataCenter.Array_StrValue[1] == Lang)
                        {
                            NewVersion = DataCenter.Array_StrValue[2];
                            FlashNewVersion = DataCenter.Array_StrValue[3];
                        }
                    }
                }
            }
            catch { }
            try
            {
                // If any version string is empty, no comparison is made and NeedUpdate stays
                // false.
                if ((!string.IsNullOrEmpty(OldVersion)) &&
                    (!string.IsNullOrEmpty(FlashOldVersion)) &&
                    (!string.IsNullOrEmpty(NewVersion)) &&
                    (!string.IsNullOrEmpty(FlashOldVersion)) &&
                    (!string.IsNullOrEmpty(FlashNewVersion)) )
                {
                    // Either part being older is enough. Example: main 105 vs 110 sets NeedUpdate
                    // even when the flash versions are equal.
                    if ((Convert.ToInt32(OldVersion) < Convert.ToInt32(NewVersion)) ||
                        (Convert.ToInt32(FlashOldVersion) < Convert.ToInt32(FlashNewVersion)))
                        NeedUpdate = true;
                }
                WriteLog("\n\n" +
                    "\tDevice : " + Device + "\n" +
                    "\tCurrent Version : " + OldVersion + "\n" +
                    "\tOnline  Version : " + NewVersion + "\n" +
                    "\tNeed Update : " + NeedUpdate + "\n");

            }
            catch (Exception ex)
            {
                WriteLog(" | [DevectNewVersion ERROR] " + ex.Message + "\n" + ex.StackTrace);
            }
        }

        #endregion

        #region Support Version
        /// <summary>
        /// Returns true when OldVersion appears as any field after the first in any row whose first
        /// field is Device. This also covers the version row that DevectNewVersion reads.
        /// </summary>
        private bool CheckVersionSupport(string Device)
        {
            bool Support = false;

            foreach (string Array_tmp in DataCenter.List_FileContent)
            {
                DataCenter.Array_StrValue = Array_tmp.Split(',');
                // Several rows for the same device are all checked, and a match in any of them
                // counts.
                if (DataCenter.Array_StrValue[0] == Device)
                {
                    try
                    {
                        for (int i = 1; i < DataCenter.Array_StrValue.Count(); i++)
                        {
                            // This is an exact string match, so "013" does not match "13".
                            // Example: row GH50,12,13 with OldVersion "13" returns true.
                            if (DataCenter.Array_StrValue[i] == OldVersion)
                            {
                                Support = true;

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        WriteLog("| [ChrckVersionSupport ERROR] " + ex.Message);
                    }
                }
            }
            // The result is logged every time, including when no row matched the device.
            WriteLog(" Is Support   : " + Support);
            return Support;

        }
        #endregion
    }
}
