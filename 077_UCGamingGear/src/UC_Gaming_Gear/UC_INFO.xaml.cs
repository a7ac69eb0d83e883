/*
 * Resets the info panel's device state and views to their defaults. Set_Uninitialized clears the
 * stick mode, report and emulation flags and the battery id. It dims the IMU indicators and
 * reloads the base images. Set_Default opens XInput, clears the power, quick-start, low-battery
 * and mouse-sync flags, and hides one LED indicator. Set_Default_UI puts both trigger views into
 * OSD mode and derives their combined bar width. A digit filter guards text input.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using Windows.Devices.Haptics;
using Windows.UI.Popups;
using System.Diagnostics;
using RawInput_dll;
using Ellipse = System.Windows.Shapes.Ellipse;
using System.Runtime.CompilerServices;
using System.IO.Ports;
using System.Security.Cryptography;
using Debug = System.Diagnostics.Debug;
using CommonAPI;


namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_INFO.xaml 的互動邏輯
    /// </summary>
    public partial class UC_INFO : UserControl
    {
        //Controller
        bool hcConnect = false;
        private void Set_Uninitialized()
        {
            //Stick
            StickMode = Cmb_StickModeInformation.INVALID;

            // Cleared alongside the emulation and XInput read flags, so no report state from a
            // previous device carries over.
            ds4_Input_Output_Report_Change = false;
            this.Battery_ID = -1;
            this.bIS_Emulation_Module = false;
            Xinput_Read = false;
            #region --- Setting UI Area ---
            Output_Combobox.ItemsSource = null;
            // Output_Combobox is emptied, but the CV state list is rebound to liOpenProject so it
            // keeps offering its entries.
            ComboBox_CvState.ItemsSource = this.liOpenProject;
          
            #endregion
            #region --- Statue UI Area ---
            //IMU status
            Statu_Gyroscope_Bg.Opacity = 0.4;
            // At 0.4 opacity both IMU backgrounds look inactive while their values are reset to 0.
            Statu_Accelerometer_Bg.Opacity = 0.4;
            Statu_Gyroscope.Value = 0;
            Statu_Accelerometer.Value = 0;
            #endregion
            #region --- Configuration UI Area ---
            // These pack URIs name the assembly "UC_Gaming Gear" directly, so the images load only
            // from that assembly.
            Image_Vibration.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;component/Images/RC30T_Base.png"));
            ComboButton_DEyeAccuracy.Visibility = Visibility.Hidden;

            STICK_DeviceImgae.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;component/Images/RC30T_Right.png"));

            STICK_LeftSTICK.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;component/Images/L_Stick.gif"));
            STICK_RightSTICK.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;component/Images/R_Stick.gif"));
            #endregion
        }

        public void Set_Default()
        {
            #region --- Function State ---
            DragonEmu_API.OpenXInput();

            this.Power_Flash_Event = false;

            this.AutoQuickStart = false;

            this.Low_battery_display = false;

            this.MOUSE_SYNC_GAMEPAD_BY_RIGHT_STICK_X_ENABLE = 0;
            this.MOUSE_SYNC_GAMEPAD_BY_RIGHT_STICK_Y_ENABLE = 0;
            #endregion

            LED_X360_P4.Visibility = Visibility.Hidden;
        }

        private void Set_Default_UI()
        {
            Trigger_LeftUI.Change_OSD_Mode(true);
            Trigger_RightUI.Change_OSD_Mode(true);
            #region --- Debug_Log Border_Seal Animation ---
            // The two bar widths are added and 6 is taken off, so widths of 100 and 120 give 214.
            TriggerBar_INFO_Width = Trigger_LeftUI.BarInfoRect.Width + Trigger_RightUI.BarInfoRect.Width - 6;
            #endregion
        }

        #region Function 

        public void Flush_TextRename(string _Profilepath)
        {
        }

        #endregion

        #region ----- [IComponentConnector] for ? -----
        private void MyTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            bool flag;
            if (e.Text.Length > 0)
            {
                // Only the first composed character is checked, so "5a" is accepted whole while
                // "a5" is blocked. Empty text is never blocked.
                char c = e.Text.ToCharArray()[0];
                flag = !(c >= '0' && c <= '9');
            }
            else
            {
                flag = false;
            }
            if (flag)
            {
                e.Handled = true;
            }
        }
        #endregion
    }
}
