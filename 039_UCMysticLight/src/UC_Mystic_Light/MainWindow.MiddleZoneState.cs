/*
 * Shows or hides groups of controls on this WPF user control by setting their Visibility; the two
 * methods touch separate controls and need no call order.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        private void MiddleZoneState(bool state)
        {
            // True collapses the four device-area elements, so they take no layout space.
            if (state)
            {
                tbLED.Visibility = Visibility.Collapsed;
                ComboBox_Device.Visibility = Visibility.Collapsed;
                TextBlock_Device.Visibility = Visibility.Collapsed;
                Border_tbDevice.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Only three are restored here; ComboBox_Device keeps its current Visibility, so
                // after a true call it stays collapsed.
                tbLED.Visibility = Visibility.Visible;
                TextBlock_Device.Visibility = Visibility.Visible;
                Border_tbDevice.Visibility = Visibility.Visible;
            }
        }

        private void SetAmbientLinkShow(bool state)
        {
            if (state)
            {
                // True shows every control in the group and returns before the hiding steps.
                Img_AmbientLinkTag.Visibility = Visibility.Visible;
                Img_GameSync.Visibility = Visibility.Visible;
                GameSyncCheck.Visibility = Visibility.Visible;
                RadioButton_MainGameSync.Visibility= Visibility.Visible;
                RadioButton_MainAmbientLink.Visibility = Visibility.Visible;
                return;
            }
            // Hidden keeps these three reserving their layout space, while the radio buttons below
            // are Collapsed and free theirs.
            Img_AmbientLinkTag.Visibility = Visibility.Hidden;
            Img_GameSync.Visibility = Visibility.Hidden;
            GameSyncCheck.Visibility = Visibility.Hidden;
            RadioButton_MainGameSync.Visibility = Visibility.Collapsed;
            RadioButton_MainAmbientLink.Visibility= Visibility.Collapsed;
        }
    }
}
