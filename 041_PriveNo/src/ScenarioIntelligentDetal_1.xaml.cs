/*
 * Code-behind for a popup panel holding an OSD switch and a button that opens an AI item view. For
 * admin users, the constructor sets the switch from a registry value. For other users, it hides
 * the switch. Toggling the switch sends an on or off command to the component only after
 * construction has finished. Closing the panel asks the main UI to hide its mask and collapses the
 * parent grid. Mouse-wheel input on a dropdown list is passed to the enclosing scroll viewer when
 * the list is at its top or bottom.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using System.ComponentModel;
using CS_CommonAPI;

namespace PriveNo
{
    /// <summary>
    /// ScenarioIntelligentDetal_1.xaml 的交互逻辑
    /// </summary>
    public partial class ScenarioIntelligentDetal_1 : UserControl
    {
        String SafeFileName;
        String FileName;
        public AI_Item AI_uc;
        /// <summary>
        /// This stays false while the constructor sets IsChecked, so that the Checked and Unchecked
        /// handlers do not send commands for the initial state.
        /// </summary>
        bool init = false;
        public ScenarioIntelligentDetal_1()
        {
            InitializeComponent();
            if (DataCenter.PlatformInfo.CurUserIsAdmin)
            {
                if (C_Registry.IsKeyNameExist("Component\\AI Engine", "Switch_ShowOSD"))
                {
                    // Any stored value other than 1 leaves the switch off, while a missing key
                    // turns it on.
                    if (1 == C_Registry.GetKeyIntValue("Component\\AI Engine", "Switch_ShowOSD"))
                    {
                        uxShowOSD.IsChecked = true;
                    }
                    else
                    {
                        uxShowOSD.IsChecked = false;
                    }
                }
                else
                {
                    uxShowOSD.IsChecked = true;
                }

            }
            else
            {
                tb_OSD.Visibility = Visibility.Collapsed;
                grid_OSD.Visibility = Visibility.Collapsed;
            }
            init = true;
        }

        public void UxClose_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            (this.Parent as Grid).Visibility = Visibility.Collapsed;
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (init) C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetShowOSD_ON);
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (init) C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetShowOSD_OFF);
        }

        private void UxSaveBtn_Click(object sender, RoutedEventArgs e)
        {
            // The control is created once and reused, so its state is kept between openings.
            if (AI_uc == null)
            {
                AI_uc = new AI_Item();
            }
            // Clearing first removes any earlier copy of AI_uc, because a WPF element can have
            // only one parent.
            uxPopGrid.Children.Clear();
            uxPopGrid.Children.Add(AI_uc);
            uxPopGrid.Visibility = Visibility.Visible;

        }

        /// <summary>
        /// Implements the scroll event to scroll the popup list items
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DropDownScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer dropDownScrollViewer = sender as ScrollViewer;
            if (dropDownScrollViewer != null)
            {
                // The outer viewer scrolls only when the inner list is at either end.
                if (dropDownScrollViewer.VerticalOffset == 0 || dropDownScrollViewer.VerticalOffset == dropDownScrollViewer.ScrollableHeight)
                {
                    ScrollViewer scrollViewer = DataCenter.FindParent<ScrollViewer>(dropDownScrollViewer);
                    if (scrollViewer != null)
                    {
                        // Delta is positive when the wheel rolls away from the user, so an offset
                        // of 300 with a delta of 120 becomes 180, which scrolls up.
                        scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
                    }
                }
            }

        }
    }
}
