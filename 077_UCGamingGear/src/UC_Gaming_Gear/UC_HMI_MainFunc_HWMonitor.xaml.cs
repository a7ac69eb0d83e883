/*
 * Drives a hardware-monitor settings panel in which an expand button toggles the detail grid. A
 * select-all box is kept in step with sixteen item check boxes covering CPU, GPU and NPU readings,
 * fan speeds, memory usage and FPS. Clicking select-all pushes its state onto every item box,
 * CB_Unchecked clears select-all, and CB_Checked sets it again only once all sixteen are checked.
 * The Silentstorm check box is not handled here and is forwarded to DataCenter._AIHMI.
 */
using System.Windows;
using System.Windows.Controls;
using Wpf = System.Windows;
using RawInput_dll;
using static UC_Gaming_Gear.DataCenter;
using CustomExtensions;
using Windows.Foundation.Diagnostics;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_HMI_MainFunc_HWMonitor.xaml 的互動邏輯
    /// </summary>
    public partial class UC_HMI_MainFunc_HWMonitor : UserControl
    {
        public UC_HMI_MainFunc_HWMonitor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Expanding sets the main grid to 442 to fit the detail grid; collapsing returns it to the
        /// 92-high header.
        /// </summary>
        private void Btn_Expand_Click(object sender, RoutedEventArgs e)
        {
            if (Grid_Detail.Visibility == Visibility.Collapsed)
            {
                Grid_Detail.Visibility = Visibility.Visible;
                Grid_Main.Height = 442;
            }
            else
            {
                Grid_Detail.Visibility = Visibility.Collapsed;
                Grid_Main.Height = 92;
            }
        }   

        /// <summary>
        /// An indeterminate select-all state is treated like unchecked and clears every item box. A
        /// box added to the panel must be added both here and in CB_Checked to stay in step with
        /// select-all.
        /// </summary>
        private void CheckBox_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (CB_SelectAll.IsChecked == true)
            {
                CB_CPU_Freq.IsChecked = true;
                CB_CPU_Temp.IsChecked = true;
                CB_CPU_Usage.IsChecked = true;
                CB_GPU_Freq.IsChecked = true;
                CB_GPU_Temp.IsChecked = true;
                CB_GPU_Usage.IsChecked = true;
                CB_NPU_Freq.IsChecked = true;
                CB_NPU_Usage.IsChecked = true;
                CB_CPU_Fan.IsChecked = true;
                CB_PUMP_Fan.IsChecked = true;
                CB_GPU_Fan.IsChecked = true;
                CB_SystemFan_1.IsChecked = true;
                CB_SystemFan_2.IsChecked = true;
                CB_SystemFan_3.IsChecked = true;
                CB_Memory_Usage.IsChecked = true;
                CB_FPS.IsChecked = true;
            }
            else
            {
                CB_CPU_Freq.IsChecked = false;
                CB_CPU_Temp.IsChecked = false;
                CB_CPU_Usage.IsChecked = false;
                CB_GPU_Freq.IsChecked = false;
                CB_GPU_Temp.IsChecked = false;
                CB_GPU_Usage.IsChecked = false;
                CB_NPU_Freq.IsChecked = false;
                CB_NPU_Usage.IsChecked = false;
                CB_CPU_Fan.IsChecked = false;
                CB_PUMP_Fan.IsChecked = false;
                CB_GPU_Fan.IsChecked = false;
                CB_SystemFan_1.IsChecked = false;
                CB_SystemFan_2.IsChecked = false;
                CB_SystemFan_3.IsChecked = false;
                CB_Memory_Usage.IsChecked = false;
                CB_FPS.IsChecked = false;
            }
        }

        /// <summary>
        /// Any call clears select-all, since a single cleared item box means not all items are
        /// checked.
        /// </summary>
        private void CB_Unchecked(object sender, RoutedEventArgs e)
        {
            CB_SelectAll.IsChecked = false;
        }

        /// <summary>
        /// Sets select-all only when all sixteen item boxes are exactly true; a null
        /// (indeterminate) box counts as unchecked. This method never clears select-all, which is
        /// left to CB_Unchecked.
        /// </summary>
        private void CB_Checked(object sender, RoutedEventArgs e)
        {
            if (CB_CPU_Freq.IsChecked == true)
            {
                if (CB_CPU_Temp.IsChecked == true)
                {
                    if (CB_CPU_Usage.IsChecked == true)
                    {
                        if (CB_GPU_Freq.IsChecked == true)
                        {
                            if (CB_GPU_Temp.IsChecked == true)
                            {
                                if (CB_GPU_Usage.IsChecked == true)
                                {
                                    if (CB_NPU_Freq.IsChecked == true)
                                    {
                                        if (CB_NPU_Usage.IsChecked == true)
                                        {
                                            if (CB_CPU_Fan.IsChecked == true)
                                            {
                                                if (CB_PUMP_Fan.IsChecked == true)
                                                {
                                                    if (CB_GPU_Fan.IsChecked == true)
                                                    {
                                                        if (CB_SystemFan_1.IsChecked == true)
                                                        {
                                                            if (CB_SystemFan_2.IsChecked == true)
                                                            {
                                                                if (CB_SystemFan_3.IsChecked == true)
                                                                {
                                                                    if (CB_Memory_Usage.IsChecked == true)
                                                                    {
                                                                        if (CB_FPS.IsChecked == true)
                                                                        {
                                                                            CB_SelectAll.IsChecked = true;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes the same sender and event args on, so the handler in DataCenter._AIHMI sees this
        /// panel's check box as the source.
        /// </summary>
        private void CheckBox_Silentstorm_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._AIHMI.CheckBox_EZ_Silentstorm_Click(sender, e);
        }
    }
}
