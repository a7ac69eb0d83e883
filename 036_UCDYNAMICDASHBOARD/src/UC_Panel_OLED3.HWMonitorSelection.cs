/*
 * Handles checkbox changes on the hardware-monitor selection panel of a WPF user control. The
 * Checked and Unchecked handlers for the hardware-status and performance groups recount their
 * group, write the count into the group header's templated label, then call UI_Refresh and
 * CheckHMlist. Every handler returns at once while the shared bInitial flag is false, so code that
 * sets IsChecked itself can keep the handlers from reacting. HMlist_GetCount counts selections
 * across all sensor groups. CheckHMlist writes every checkbox into the semicolon-separated
 * temp_check_list field, using bIsIntel to pick the Intel or non-Intel temperature set.
 */
using System;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using System.Timers;

namespace UC_DYNAMIC_DASHBOARD
{
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// Runs when a hardware-status box is cleared. It resets the warning colour, updates the
        /// "Hardware Status" header count, then refreshes the UI and rebuilds the selection string.
        /// </summary>
        private void CkbHMStatus_Unchecked(object sender, RoutedEventArgs e)
        {
            // bInitial is cleared around programmatic IsChecked changes, so this return keeps
            // those changes from recounting or rebuilding anything.
            if (!bInitial) return;
            // Clearing any box turns this indicator back to the neutral grey, undoing the red set
            // when a performance check is rejected.
            this.LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));//#555E6B

            CheckMultiInfoWarning();
            // The count is taken now and captured by the lambda below, so the label shows the
            // state at the moment of unchecking.
            int checkCount = CkbStatus_GetCheckedCount();

            // BeginInvoke only queues the label update, so it runs after UI_Refresh and
            // CheckHMlist below have finished, not before them.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (checkCount > 0)
                {
                    // FindName looks up the element named "_Label" inside the checkbox's applied
                    // control template. If the template is not applied yet it returns null, and
                    // the Content assignment then throws.
                    Label _Label = (Label)ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus);
                    _Label.Content = "Hardware Status (" + checkCount + ")";
                }
                else
                {
                    Label _Label = (Label)ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus);
                    _Label.Content = "Hardware Status";
                }
            }));
            // UI_Refresh comes before CheckHMlist, so temp_check_list is rebuilt only after the
            // refresh has run.
            UI_Refresh();
            CheckHMlist();
        }
        /// <summary>
        /// Counts the three hardware-status boxes, giving a value from 0 to 3. Comparing IsChecked
        /// with true means an indeterminate (null) box counts as unchecked.
        /// </summary>
        private int CkbStatus_GetCheckedCount()
        {
            int count = 0;
            if (ckbHMStatus_CPU.IsChecked == true) count++;
            if (ckbHMStatus_DDR.IsChecked == true) count++;
            if (ckbHMStatus_GPU.IsChecked == true) count++;
            return count;
        }
        /// <summary>
        /// Runs when a performance box is checked. Depending on HMlist_GetCheckedCount, it either
        /// rejects the new check or accepts it and updates the "Performance" header.
        /// </summary>
        private void CkbPerformance_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            // If this returns true, the check that was just made is undone, and the red indicator
            // is shown instead of updating the header.
            if (HMlist_GetCheckedCount())
            {
                this.LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));//#EB2C43
                CheckBox checkBox = sender as CheckBox;

                // bInitial is cleared while the box is unchecked again, so the Unchecked handler
                // returns early. Because of that, it neither resets the indicator to grey nor
                // recounts, and the red stays visible.
                bInitial = false;
                checkBox.IsChecked = false;
                // The flag must be restored, or every later handler would return at once and the
                // panel would stop reacting.
                bInitial = true;
            }
            else
            {
                // The accepted path does the same steps as CkbPerformance_Unchecked, but it
                // updates the label directly instead of through the dispatcher.
                CheckMultiInfoWarning();
                int checkCount = CkbPerformance_GetCheckedCount();

                // For example, with CPU and FPS checked the count is 2 and the header reads
                // "Performance (2)". With none checked, the count suffix is dropped.
                if (checkCount > 0)
                {
                    Label _Label = (Label)ckbHWM_Performance.Template.FindName("_Label", ckbHWM_Performance);
                    _Label.Content = "Performance (" + checkCount + ")";
                }
                else
                {
                    Label _Label = (Label)ckbHWM_Performance.Template.FindName("_Label", ckbHWM_Performance);
                    _Label.Content = "Performance";
                }
                UI_Refresh();
                CheckHMlist();
            }
        }
        /// <summary>
        /// Runs when a performance box is cleared. It mirrors CkbHMStatus_Unchecked for the
        /// performance group, but it sets the header label synchronously.
        /// </summary>
        private void CkbPerformance_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            this.LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));//#555E6B

            CheckMultiInfoWarning();
            int checkCount = CkbPerformance_GetCheckedCount();

            if (checkCount > 0)
            {
                Label _Label = (Label)ckbHWM_Performance.Template.FindName("_Label", ckbHWM_Performance);
                _Label.Content = "Performance (" + checkCount + ")";
            }
            else
            {
                Label _Label = (Label)ckbHWM_Performance.Template.FindName("_Label", ckbHWM_Performance);
                _Label.Content = "Performance";
            }
            UI_Refresh();
            CheckHMlist();
        }
        /// <summary>
        /// Counts the four performance boxes, giving a value from 0 to 4. Null IsChecked values are
        /// not counted.
        /// </summary>
        private int CkbPerformance_GetCheckedCount()
        {
            int count = 0;
            if (ckbPerformance_CPU.IsChecked == true) count++;
            if (ckbPerformance_GPU.IsChecked == true) count++;
            if (ckbPerformance_RAM.IsChecked == true) count++;
            if (ckbPerformance_FPS.IsChecked == true) count++;
            return count;
        }
        /// <summary>
        /// Tallies the same checkboxes as HMlist_GetCount. Unlike that method, it always includes
        /// the three hardware-status boxes, whatever the multi-page setting.
        /// </summary>
        private bool HMlist_GetCheckedCount()
        {
            bool result = false;
            int check_count = 0;
            if (ckbTemperature_CPU_CORE.IsChecked == true) check_count = check_count + 1;
            if (ckbTemperature_System.IsChecked == true) check_count = check_count + 1;
            if (ckbTemperature_MOS.IsChecked == true) check_count = check_count + 1;
            // bIsIntel decides which pair of extra temperature boxes is counted: socket and PCH on
            // Intel, ChipA and ChipB otherwise. The other pair is ignored even if it is checked.
            if (bIsIntel)
            {
                if (ckbTemperature_CPU_Socket.IsChecked == true) check_count = check_count + 1;
                if (ckbTemperature_PCH.IsChecked == true) check_count = check_count + 1;
            }
            else
            {
                if (ckbTemperature_ChipA.IsChecked == true) check_count = check_count + 1;
                if (ckbTemperature_ChipB.IsChecked == true) check_count = check_count + 1;
            }
            if (ckbTemperature_TSEN1.IsChecked == true) check_count = check_count + 1;
            if (ckbTemperature_TSEN2.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_CPU.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_PUMP1.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_PUMP2.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_System1.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_System2.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_System3.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_System4.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_System5.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_System6.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_System7.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_JAF.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_WFLOW.IsChecked == true) check_count = check_count + 1;
            if (ckbVoltage_CPU.IsChecked == true) check_count = check_count + 1;
            if (ckbVoltage_DDR.IsChecked == true) check_count = check_count + 1;
            if (ckbPerformance_CPU.IsChecked == true) check_count = check_count + 1;
            if (ckbPerformance_GPU.IsChecked == true) check_count = check_count + 1;
            if (ckbPerformance_RAM.IsChecked == true) check_count = check_count + 1;
            if (ckbPerformance_FPS.IsChecked == true) check_count = check_count + 1;
            if (ckbHMStatus_CPU.IsChecked == true) check_count = check_count + 1;
            if (ckbHMStatus_DDR.IsChecked == true) check_count = check_count + 1;
            if (ckbHMStatus_GPU.IsChecked == true) check_count = check_count + 1;
            return result;
        }
        /// <summary>
        /// Counts checked sensors over all groups: up to 7 temperature, 12 fan, 2 voltage, 4
        /// performance and 3 status boxes, for at most 28. The platform-specific temperature pair
        /// is picked by bIsIntel, as in HMlist_GetCheckedCount.
        /// </summary>
        private int HMlist_GetCount()
        {
            int check_count = 0;
            if (ckbTemperature_CPU_CORE.IsChecked == true) check_count = check_count + 1;
            if (ckbTemperature_System.IsChecked == true) check_count = check_count + 1;
            if (ckbTemperature_MOS.IsChecked == true) check_count = check_count + 1;
            if (bIsIntel)
            {
                if (ckbTemperature_CPU_Socket.IsChecked == true) check_count = check_count + 1;
                if (ckbTemperature_PCH.IsChecked == true) check_count = check_count + 1;
            }
            else
            {
                if (ckbTemperature_ChipA.IsChecked == true) check_count = check_count + 1;
                if (ckbTemperature_ChipB.IsChecked == true) check_count = check_count + 1;
            }
            if (ckbTemperature_TSEN1.IsChecked == true) check_count = check_count + 1;
            if (ckbTemperature_TSEN2.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_CPU.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_PUMP1.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_PUMP2.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_System1.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_System2.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_System3.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_System4.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_System5.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_System6.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_System7.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_JAF.IsChecked == true) check_count = check_count + 1;
            if (ckbFanSpeed_WFLOW.IsChecked == true) check_count = check_count + 1;
            if (ckbVoltage_CPU.IsChecked == true) check_count = check_count + 1;
            if (ckbVoltage_DDR.IsChecked == true) check_count = check_count + 1;
            if (ckbPerformance_CPU.IsChecked == true) check_count = check_count + 1;
            if (ckbPerformance_GPU.IsChecked == true) check_count = check_count + 1;
            if (ckbPerformance_RAM.IsChecked == true) check_count = check_count + 1;
            if (ckbPerformance_FPS.IsChecked == true) check_count = check_count + 1;
            // The status boxes count only when the multi-page box is explicitly unchecked. If it
            // is checked or indeterminate, they are skipped and the maximum drops to 25.
            if (ckbHWM_MultiPage.IsChecked == false)
            {
                if (ckbHMStatus_CPU.IsChecked == true) check_count = check_count + 1;
                if (ckbHMStatus_DDR.IsChecked == true) check_count = check_count + 1;
                if (ckbHMStatus_GPU.IsChecked == true) check_count = check_count + 1;
            }
            return check_count;
        }
        /// <summary>
        /// Rebuilds temp_check_list from scratch with one field per checkbox, in a fixed order: 29
        /// fields separated by semicolons.
        /// </summary>
        private void CheckHMlist()
        {
            // The string is cleared first, because each call appends every field again.
            temp_check_list = "";
            // A checked box writes CurrentHWDesignIndex as text and an unchecked one writes "0",
            // so each field's position identifies the sensor.
            temp_check_list += ckbTemperature_CPU_CORE.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            // Both branches write five temperature fields, but in a different order. Positions two
            // to five mean socket, system, MOS and PCH on Intel, and system, MOS, ChipA and ChipB
            // otherwise, so a reader of the string needs to know bIsIntel.
            if (bIsIntel)
            {
                temp_check_list += ckbTemperature_CPU_Socket.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
                temp_check_list += ckbTemperature_System.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
                temp_check_list += ckbTemperature_MOS.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
                temp_check_list += ckbTemperature_PCH.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            }
            else
            {
                temp_check_list += ckbTemperature_System.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
                temp_check_list += ckbTemperature_MOS.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
                temp_check_list += ckbTemperature_ChipA.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
                temp_check_list += ckbTemperature_ChipB.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            }
            temp_check_list += ckbTemperature_TSEN1.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbTemperature_TSEN2.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbFanSpeed_CPU.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbFanSpeed_PUMP1.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbFanSpeed_PUMP2.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbFanSpeed_System1.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbFanSpeed_System2.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbFanSpeed_System3.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbFanSpeed_System4.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbFanSpeed_System5.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbFanSpeed_System6.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbFanSpeed_System7.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbFanSpeed_JAF.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbFanSpeed_WFLOW.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbVoltage_CPU.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbVoltage_DDR.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbPerformance_CPU.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbPerformance_GPU.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbPerformance_RAM.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbPerformance_FPS.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbHMStatus_CPU.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbHMStatus_DDR.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            temp_check_list += ckbHMStatus_GPU.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            // The select-all box is the last field, after the three status fields. Those status
            // fields are written whatever the multi-page setting is.
            temp_check_list += ckbSelectAll.IsChecked == true ? CurrentHWDesignIndex.ToString() : "0"; temp_check_list += ";";
            // Every field ends with ";", so this strips the trailing separator. With
            // CurrentHWDesignIndex 3 and only the CPU core box checked, the result is "3" followed
            // by 28 ";0" fields.
            if (temp_check_list.Length > 1) temp_check_list = temp_check_list.Substring(0, temp_check_list.Length - 1);
        }
    }
}
