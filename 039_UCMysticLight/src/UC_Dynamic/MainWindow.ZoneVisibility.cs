/*
 * Toggles groups of controls in this partial user control between shown and not shown, one method
 * per group, each driven by a single bool. The two methods read the flag in opposite senses: true
 * hides the device-selection group but shows the ambient-link group.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.Windows.Threading;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// A true state hides the LED label and the device combo box, text and border; false shows
        /// all four again.
        /// </summary>
        private void MiddleZoneState(bool state)
        {
            switch(state)
            {
                case true:
                    {
                        // Collapsed, not Hidden, so the four device controls give up their layout
                        // space while hidden.
                        tbLED.Visibility = Visibility.Collapsed;
                        ComboBox_Device.Visibility = Visibility.Collapsed;
                        TextBlock_Device.Visibility = Visibility.Collapsed;
                        Border_tbDevice.Visibility = Visibility.Collapsed;
                        break;
                    }
                case false:
                    {
                        tbLED.Visibility = Visibility.Visible;
                        ComboBox_Device.Visibility = Visibility.Visible;
                        TextBlock_Device.Visibility = Visibility.Visible;
                        Border_tbDevice.Visibility = Visibility.Visible;
                        break;
                    }
            }
        }

        /// <summary>
        /// A true state shows the ambient-link and game-sync controls and their two main radio
        /// buttons; false hides them.
        /// </summary>
        private void SetAmbientLinkShow(bool state)
        {
            switch(state)
            {
                case true:
                    {
                        Img_AmbientLinkTag.Visibility = Visibility.Visible;
                        Img_GameSync.Visibility = Visibility.Visible;
                        tbx_GameSync.Visibility = Visibility.Visible;
                        GameSyncCheck.Visibility = Visibility.Visible;
                        RadioButton_MainGameSync.Visibility = Visibility.Visible;
                        RadioButton_MainAmbientLink.Visibility = Visibility.Visible;

                        break;
                    }
                case false:
                    {
                        // Hidden keeps each control's layout slot, so nearby controls do not shift
                        // while the tag, image, text box and check are not shown.
                        Img_AmbientLinkTag.Visibility = Visibility.Hidden;
                        Img_GameSync.Visibility = Visibility.Hidden;
                        tbx_GameSync.Visibility = Visibility.Hidden;
                        GameSyncCheck.Visibility = Visibility.Hidden;
                        // The two radio buttons are Collapsed instead, so they free their layout
                        // space, unlike the four controls above.
                        RadioButton_MainGameSync.Visibility = Visibility.Collapsed;
                        RadioButton_MainAmbientLink.Visibility = Visibility.Collapsed;

                        break;
                    }
            }
        }
    }
}
