/*
 * Drives a fan-selection panel built from eleven fan checkboxes, each paired with a bool property.
 * The control is its own DataContext, so XAML bindings can reach those properties. On construction
 * it either collapses every fan checkbox or asks the device for its supported fans and shows the
 * ones named in the reply. Each property setter raises PropertyChanged and refreshes the
 * multi-select tip. The click and check handlers keep the select-all box, the tip and the shared
 * apply button in DataCenter._UC_ViewXpander in step with how many fans are ticked. In multi mode
 * they enable that button only when two or more fans are ticked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using System.Windows.Resources;
using System.Windows.Threading;
using static System.Runtime.CompilerServices.RuntimeHelpers;

namespace UC_EZ_Display
{
    /// <summary>
    /// UC_FAN_MonitorItems.xaml 的互動邏輯
    /// </summary>
    public partial class UC_FAN_MonitorItems : UserControl, INotifyPropertyChanged
    {
        #region Loading： 為多語系更新的 Event 訂閱
        public UC_FAN_MonitorItems()
        {
            InitializeComponent();
            // Lets bindings read the b_ properties and hear their PropertyChanged events.
            this.DataContext = this;

            // When DataCenter.isSupportMB is false, every fan checkbox and the title are collapsed
            // and the device is not queried.
            if (DataCenter.isSupportMB == false)
            {
                CB_System_Fan_1.Visibility =
                CB_System_Fan_2.Visibility =
                CB_System_Fan_3.Visibility =
                CB_System_Fan_4.Visibility =
                CB_System_Fan_5.Visibility =
                CB_System_Fan_6.Visibility =
                CB_System_Fan_7.Visibility =
                tb_Fan_Title.Visibility =
                CB_CPU_Fan.Visibility =
                CB_PUMP_Fan.Visibility =
                CB_PUMP_Fan2.Visibility =
                CB_EZConn_Fan.Visibility = Visibility.Collapsed;
            }
            else
            {
                // The reply is read as UTF-8 text listing fan names separated by commas, for
                // example "CPU_Fan,System_Fan_1".
                byte[] bytes_SupportFan = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_P_SupportFan);
                // A null reply or a reply of a single byte is ignored, leaving every visibility
                // unchanged.
                if (bytes_SupportFan != null && bytes_SupportFan.Length > 1)
                {
                    // 將 byte[] 轉換為字串
                    string fanInfo = Encoding.UTF8.GetString(bytes_SupportFan);

                    // Distinct drops repeated names; the names are compared exactly, so extra
                    // spaces or different letter case match no case below.
                    string[] distinctSensors = fanInfo.Split(',').Distinct().ToArray();

                    foreach (string Ary_Str in distinctSensors)
                    {
                        switch (Ary_Str)
                        {
                            // Only Visible is ever set here; an unknown name falls through the
                            // switch and leaves every checkbox as it was.
                            case "CPU_Fan":
                                CB_CPU_Fan.Visibility = Visibility.Visible;
                                break;
                            case "PUMP_Fan":
                            // Two reply names map to the same checkbox, so either "PUMP_Fan" or
                            // "PUMP_SYS_Fan" reveals CB_PUMP_Fan.
                            case "PUMP_SYS_Fan":
                                CB_PUMP_Fan.Visibility = Visibility.Visible;
                                break;
                            case "PUMP_Fan2":
                            case "PUMP_SYS_Fan2":
                                CB_PUMP_Fan2.Visibility = Visibility.Visible;
                                break;
                            case "EZ_Conn":
                                CB_EZConn_Fan.Visibility = Visibility.Visible;
                                break;
                            case "System_Fan_1":
                                CB_System_Fan_1.Visibility = Visibility.Visible;
                                break;
                            case "System_Fan_2":
                                CB_System_Fan_2.Visibility = Visibility.Visible;
                                break;
                            case "System_Fan_3":
                                CB_System_Fan_3.Visibility = Visibility.Visible;
                                break;
                            case "System_Fan_4":
                                CB_System_Fan_4.Visibility = Visibility.Visible;
                                break;
                            case "System_Fan_5":
                                CB_System_Fan_5.Visibility = Visibility.Visible;
                                break;
                            case "System_Fan_6":
                                CB_System_Fan_6.Visibility = Visibility.Visible;
                                break;
                            case "System_Fan_7":
                                CB_System_Fan_7.Visibility = Visibility.Visible;
                                break;
                        }
                    }
                }
            }

        }
        #endregion

        #region Loading：變數宣告 + PropertyChanged
        /// <summary>
        /// Backing field for b_CPU_Fan; the ten pairs below follow the same pattern, one per fan
        /// checkbox.
        /// </summary>
        bool _CPU_Fan = false;
        public bool b_CPU_Fan
        {
            get { return _CPU_Fan; }
            // Notifies on every set, even when the value did not change, so each assignment also
            // refreshes the multi-select tip.
            set { _CPU_Fan = value; OnPropertyChanged(); }
        }

        bool _PUMP_Fan = false;
        public bool b_PUMP_Fan
        {
            get { return _PUMP_Fan; }
            set { _PUMP_Fan = value; OnPropertyChanged(); }
        }

        bool _PUMP_Fan2 = false;
        public bool b_PUMP_Fan2
        {
            get { return _PUMP_Fan2; }
            set { _PUMP_Fan2 = value; OnPropertyChanged(); }
        }

        bool _EZConn_Fan = false;
        public bool b_EZConn_Fan
        {
            get { return _EZConn_Fan; }
            set { _EZConn_Fan = value; OnPropertyChanged(); }
        }

        bool _System_Fan_1 = false;
        public bool b_System_Fan_1
        {
            get { return _System_Fan_1; }
            set { _System_Fan_1 = value; OnPropertyChanged(); }
        }

        bool _System_Fan_2 = false;
        public bool b_System_Fan_2
        {
            get { return _System_Fan_2; }
            set { _System_Fan_2 = value; OnPropertyChanged(); }
        }

        bool _System_Fan_3 = false;
        public bool b_System_Fan_3
        {
            get { return _System_Fan_3; }
            set { _System_Fan_3 = value; OnPropertyChanged(); }
        }

        bool _System_Fan_4 = false;
        public bool b_System_Fan_4
        {
            get { return _System_Fan_4; }
            set { _System_Fan_4 = value; OnPropertyChanged(); }
        }

        bool _System_Fan_5 = false;
        public bool b_System_Fan_5
        {
            get { return _System_Fan_5; }
            set { _System_Fan_5 = value; OnPropertyChanged(); }
        }

        bool _System_Fan_6 = false;
        public bool b_System_Fan_6
        {
            get { return _System_Fan_6; }
            set { _System_Fan_6 = value; OnPropertyChanged(); }
        }

        bool _System_Fan_7 = false;
        public bool b_System_Fan_7
        {
            get { return _System_Fan_7; }
            set { _System_Fan_7 = value; OnPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, for example "b_CPU_Fan" when
        /// called from its setter.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            // Example: in multi mode with b_CPU_Fan and b_System_Fan_1 true, the tip is collapsed;
            // clearing one leaves a single fan and shows the tip again.
            if (CB_ShowMulti.IsChecked == true)
            {
                if (isSelected_MultiItem())
                {
                    Tb_MultiTips.Visibility = Visibility.Collapsed;
                }
                else
                {
                    Tb_MultiTips.Visibility = Visibility.Visible;
                }
            }
        }
        #endregion

        #region SelectAll + ItemClick
        /// <summary>
        /// Handles Click, which WPF raises for user clicks but not when code sets IsChecked, so
        /// CheckBox_Unchecked clearing this box does not re-enter here and wipe the other
        /// selections.
        /// </summary>
        private void CB_SelectAll_Click(object sender, RoutedEventArgs e)  // 滑鼠左垻
        {

            if (CB_SelectAll.IsChecked == true)  // 點擊 ＶＬＩＤ + 勾選
            {
                // Only visible fans are ticked, and only when DataCenter.isSupportMB is true;
                // hidden fans keep their values.
                if (DataCenter.isSupportMB)
                {
                    if (this.CB_CPU_Fan.Visibility == Visibility.Visible)
                    {
                        b_CPU_Fan = true;
                    }
                    if (this.CB_PUMP_Fan.Visibility == Visibility.Visible)
                    {
                        b_PUMP_Fan = true;
                    }
                    if (this.CB_PUMP_Fan2.Visibility == Visibility.Visible)
                    {
                        b_PUMP_Fan2 = true;
                    }
                    if (this.CB_EZConn_Fan.Visibility == Visibility.Visible)
                    {
                        b_EZConn_Fan = true;
                    }
                    if (this.CB_System_Fan_1.Visibility == Visibility.Visible)
                    {
                        b_System_Fan_1 = true;
                    }
                    if (this.CB_System_Fan_2.Visibility == Visibility.Visible)
                    {
                        b_System_Fan_2 = true;
                    }
                    if (this.CB_System_Fan_3.Visibility == Visibility.Visible)
                    {
                        b_System_Fan_3 = true;
                    }
                    if (this.CB_System_Fan_4.Visibility == Visibility.Visible)
                    {
                        b_System_Fan_4 = true;
                    }
                    if (this.CB_System_Fan_5.Visibility == Visibility.Visible)
                    {
                        b_System_Fan_5 = true;
                    }
                    if (this.CB_System_Fan_6.Visibility == Visibility.Visible)
                    {
                        b_System_Fan_6 = true;
                    }
                    if (this.CB_System_Fan_7.Visibility == Visibility.Visible)
                    {
                        b_System_Fan_7 = true;
                    }
                }
                // Enabled here without counting selections, whether or not multi mode is on.
                DataCenter._UC_ViewXpander.Update_ApplyBtn_FAN(true);
            }
            else
            {
                // The chained assignment runs every setter, so each one raises PropertyChanged and
                // re-evaluates the tip.
                b_CPU_Fan =
                      b_PUMP_Fan =
                      b_PUMP_Fan2 =
                      b_EZConn_Fan =
                      b_System_Fan_1 =
                      b_System_Fan_2 =
                      b_System_Fan_3 =
                      b_System_Fan_4 =
                      b_System_Fan_5 =
                      b_System_Fan_6 =
                      b_System_Fan_7 = false;
                // Disabled only while DataCenter.b_7GZZ_isSelected_FAN_Monitor is true; otherwise
                // the button is left as it is.
                if (DataCenter.b_7GZZ_isSelected_FAN_Monitor == true)
                {
                    DataCenter._UC_ViewXpander.Update_ApplyBtn_FAN(false);
                }
            }

        }

        /// <summary>
        /// In multi mode the button lights only once a second fan is ticked; in single mode any
        /// tick enables it. Nothing here disables it.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (CB_ShowMulti.IsChecked == true)
            {
                if (isSelected_MultiItem())
                {
                    DataCenter._UC_ViewXpander.Update_ApplyBtn_FAN(true);
                }
            }
            else
            {
                DataCenter._UC_ViewXpander.Update_ApplyBtn_FAN(true);
            }
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Any untick means not every fan is selected any more, so the select-all box is
            // cleared.
            CB_SelectAll.IsChecked = false;
            if (CB_ShowMulti.IsChecked == true)
            {
                if (isSelected_MultiItem())
                {
                    Tb_MultiTips.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // With one fan or none left in multi mode, the tip reappears and applying is
                    // blocked.
                    Tb_MultiTips.Visibility = Visibility.Visible;
                    DataCenter._UC_ViewXpander.Update_ApplyBtn_FAN(false);
                }
            }
            // The same test as Check_All_NonSelect plus the DataCenter flag, so with nothing
            // ticked the button is disabled even outside multi mode.
            if (b_CPU_Fan == false &&
                b_PUMP_Fan == false &&
                b_PUMP_Fan2 == false &&
                b_EZConn_Fan == false &&
                b_System_Fan_1 == false &&
                b_System_Fan_2 == false &&
                b_System_Fan_3 == false &&
                b_System_Fan_4 == false &&
                b_System_Fan_5 == false &&
                b_System_Fan_6 == false &&
                b_System_Fan_7 == false &&
                DataCenter.b_7GZZ_isSelected_FAN_Monitor == true)
            {
                DataCenter._UC_ViewXpander.Update_ApplyBtn_FAN(false);
            }
        }
        #endregion

        #region Multi-Select
        private void CB_ShowMulti_Unchecked(object sender, RoutedEventArgs e)
        {
            // Leaving multi mode re-enables Tb_ChangeSec and CBox_ChangeSec and restores them to
            // full opacity.
            Tb_ChangeSec.IsEnabled = true;
            CBox_ChangeSec.IsEnabled = true;
            Tb_ChangeSec.Opacity = 1;
            CBox_ChangeSec.Opacity = 1;
            Tb_MultiTips.Visibility = Visibility.Collapsed;
            if(!Check_All_NonSelect()) // 若沒有全部沒勾選的話（即有任一項有勾選時，才要亮起 ＶＬＩＤ 鈕）
            {
                DataCenter._UC_ViewXpander.Update_ApplyBtn_FAN(true);
            }
        }

        private void CB_ShowMulti_Checked(object sender, RoutedEventArgs e)
        {
            // Entering multi mode with one fan or none ticked shows the tip and disables apply;
            // with two or more, the tip is hidden and the button is left as it was.
            if (isSelected_MultiItem())
            {
                Tb_MultiTips.Visibility = Visibility.Collapsed;
            }
            else
            {
                Tb_MultiTips.Visibility = Visibility.Visible;
                DataCenter._UC_ViewXpander.Update_ApplyBtn_FAN(false);
            }
        }
        #endregion

        #region Event-Click
        /// <summary>
        /// Only ever 0 (collapsed, height 85) or 1 (expanded, height 478); each click flips it.
        /// </summary>
        int i_BtnStatus = 0;
        private void Btn_Extend_Click(object sender, RoutedEventArgs e)
        {
            if (i_BtnStatus < 1)
            {
                // While expanded, the button takes the collapse style, so its look shows the next
                // action. TryFindResource returns null for a missing key, which leaves the button
                // with its default style.
                Btn_Extend.Style = this.TryFindResource("Style_EZDisplay_Collapse_Btn") as Style;
                this.Height = 478;
                i_BtnStatus += 1;
            }
            else
            {
                Btn_Extend.Style = this.TryFindResource("Style_EZDisplay_Expand_Btn") as Style;
                this.Height = 85;
                i_BtnStatus -= 1;
            }
        }
        #endregion

        #region Subroutine
        /// <summary>
        /// Counts the eleven bool properties rather than checkbox state, so a hidden fan still
        /// counts if its property is true. Example: b_CPU_Fan and b_PUMP_Fan true give a count of 2
        /// and return true; either one alone returns false.
        /// </summary>
        public bool isSelected_MultiItem()
        {
            bool[] checkboxes = { b_CPU_Fan ,
                                  b_PUMP_Fan ,
                                  b_PUMP_Fan2,
                                  b_EZConn_Fan ,
                                  b_System_Fan_1 ,
                                  b_System_Fan_2 ,
                                  b_System_Fan_3 ,
                                  b_System_Fan_4,
                                  b_System_Fan_5 ,
                                  b_System_Fan_6,
                                  b_System_Fan_7};

            int checkedCount = checkboxes.Count(isChecked => isChecked);
            return checkedCount > 1;
        }

        /// <summary>
        /// True only when all eleven properties are false; CB_ShowMulti_Unchecked uses it to decide
        /// whether to enable apply.
        /// </summary>
        public bool Check_All_NonSelect()
        {
            if (b_CPU_Fan == false &&
                b_PUMP_Fan == false &&
                b_PUMP_Fan2 == false &&
                b_EZConn_Fan == false &&
                b_System_Fan_1 == false &&
                b_System_Fan_2 == false &&
                b_System_Fan_3 == false &&
                b_System_Fan_4 == false &&
                b_System_Fan_5 == false &&
                b_System_Fan_6 == false &&
                b_System_Fan_7 == false)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike the two methods above, this reads each visible CheckBox's own IsChecked rather
        /// than the b_ properties.
        /// </summary>
        public bool isSelectAll_Check()
        {
            bool isAllChecked = false;

            // 收集所有 Visibility 為 Visible 的 CheckBox
            List<CheckBox> visibleCheckBoxes = new List<CheckBox>();

            if (CB_CPU_Fan.Visibility == Visibility.Visible) visibleCheckBoxes.Add(CB_CPU_Fan);
            if (CB_PUMP_Fan.Visibility == Visibility.Visible) visibleCheckBoxes.Add(CB_PUMP_Fan);
            if (CB_PUMP_Fan2.Visibility == Visibility.Visible) visibleCheckBoxes.Add(CB_PUMP_Fan2);
            if (CB_System_Fan_1.Visibility == Visibility.Visible) visibleCheckBoxes.Add(CB_System_Fan_1);
            if (CB_System_Fan_2.Visibility == Visibility.Visible) visibleCheckBoxes.Add(CB_System_Fan_2);
            if (CB_System_Fan_3.Visibility == Visibility.Visible) visibleCheckBoxes.Add(CB_System_Fan_3);
            if (CB_System_Fan_4.Visibility == Visibility.Visible) visibleCheckBoxes.Add(CB_System_Fan_4);
            if (CB_System_Fan_5.Visibility == Visibility.Visible) visibleCheckBoxes.Add(CB_System_Fan_5);
            if (CB_System_Fan_6.Visibility == Visibility.Visible) visibleCheckBoxes.Add(CB_System_Fan_6);
            if (CB_System_Fan_7.Visibility == Visibility.Visible) visibleCheckBoxes.Add(CB_System_Fan_7);
            if (CB_EZConn_Fan.Visibility == Visibility.Visible) visibleCheckBoxes.Add(CB_EZConn_Fan);

            // 檢查是否所有有顯示的 CheckBox 都已勾選
            if (visibleCheckBoxes != null && visibleCheckBoxes.Count > 0)
            {
                // IsChecked is bool?, so an indeterminate (null) box does not count as unticked.
                // Example: three visible boxes all ticked give true; any one false gives false.
                // With no visible boxes the result stays false.
                isAllChecked = !visibleCheckBoxes.Any(x => x.IsChecked == false);
            }
            return isAllChecked;
        }
        #endregion
    }
}
