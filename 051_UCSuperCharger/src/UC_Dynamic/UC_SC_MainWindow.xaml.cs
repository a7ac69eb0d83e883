/*
 * Code-behind for the Super Charger panel. Construction merges the language dictionary for the
 * current DisplayLCID, the same dictionary Transfer_Command later replaces on a language change.
 * On load, registry values under Component\Super Charger decide which card is shown and the
 * checkbox state, and the EVA title image appears only for the EVA themes. Switching on goes
 * through a confirmation popup whose Yes button sends the on command, while switching off sends
 * the off command at once.
 */
using CS_CommonAPI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using static UC_Dynamic.DataCenter;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_SC_MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UC_SC_MainWindow
    {
        public UC_SC_MainWindow()
        {
            InitializeComponent();
            LoadResourceXAML();
        }

        public enum SuperChargeMode
        {
            USB_LINK_ONLY = 0,
            AUTO_CHARGE = 1
        }

        private int InitFeatures = 0;
        private int iChargerSupport = 0;
        private bool bFastCharger = true;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            LoadChargerSupport();
            Image_Title_EVA.Visibility = UC_Dynamic.DataCenter.PlatformInfo.UI_Platform == (byte)(int)(Enum_UI_Platform.EVA_Dark) || UC_Dynamic.DataCenter.PlatformInfo.UI_Platform == (byte)(int)(Enum_UI_Platform.EVA_Light) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        private void LoadResourceXAML()
        {
            ResourceDictionary res_Report = new ResourceDictionary();
            try
            {
                res_Report.Source = new Uri(string.Format("pack://application:,,,/UC_Super Charger;Component/MultiLang/{0}.xaml", PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                res_Report.Source = new Uri("pack://application:,,,/UC_Super Charger;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
            }
            Application.Current.Resources.MergedDictionaries.Add(res_Report);
        }

        /// <summary>
        /// A ChargerSupport value below zero shows neither card, and zero shows the running card. A
        /// positive value shows the switch card, with the checkbox checked only when SwitchMode
        /// equals AUTO_CHARGE (1). Any registry failure is swallowed and leaves the cards
        /// unchanged.
        /// </summary>
        private void LoadChargerSupport()
        {
            try
            {
                iChargerSupport = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Super Charger", @"ChargerSupport");


                if (iChargerSupport > -1)
                {
                    if (iChargerSupport == 0)
                    {
                        SC_ChangeCard_Running.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        SC_ChangeCard.Visibility = Visibility.Visible;
                        //CHECK IF USB_Link only
                        bFastCharger = (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Super Charger", @"SwitchMode") == (int)(SuperChargeMode.AUTO_CHARGE));
                        if (bFastCharger)
                        {
                            cb_SuperCharger.IsChecked = true;
                        }
                        else
                        {
                            cb_SuperCharger.IsChecked = false;
                        }
                    }
                }
            }

            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The checkbox is unchecked first, and its state follows the stored SwitchMode rather than
        /// the click. If the mode is not AUTO_CHARGE, the popup asks for confirmation and
        /// Button_Yes_Click does the switch-on. Otherwise the byte 0x02 and the Super Charger_Off
        /// action are sent.
        /// </summary>
        private void Cb_SuperCharger_Click(object sender, RoutedEventArgs e)
        {
            cb_SuperCharger.IsChecked = false;
            bFastCharger = (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Super Charger", @"SwitchMode") == (int)(SuperChargeMode.AUTO_CHARGE));
            if (!bFastCharger)
            {
                grid_pop_window.Visibility = System.Windows.Visibility.Visible;
                return;
            }

            if (bFastCharger)
            {
                CS_CommonAPI.C_Client.SendData(ComponentID, new byte[] { 0x02 });
                CS_CommonAPI.C_Client.SendActionData(@"Super Charger_Off");
            }
        }

        /// <summary>
        /// Checks the box, sends the byte 0x01 and the Super Charger_On action under ComponentID,
        /// then hides the popup.
        /// </summary>
        private void Button_Yes_Click(object sender, RoutedEventArgs e)
        {
            cb_SuperCharger.IsChecked = true;
            CS_CommonAPI.C_Client.SendData(ComponentID, new byte[] { 0x01 });
            CS_CommonAPI.C_Client.SendActionData(@"Super Charger_On");
            grid_pop_window.Visibility = System.Windows.Visibility.Hidden;
        }

        private void Button_No_Click(object sender, RoutedEventArgs e)
        {
            grid_pop_window.Visibility = System.Windows.Visibility.Hidden;
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // Drags whichever application window is currently active.
            Window currentWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);

            currentWindow.DragMove();
        }
    }
}
