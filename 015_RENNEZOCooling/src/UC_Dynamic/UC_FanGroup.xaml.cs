/*
 * Hosts four fan-group editors stacked on a canvas and moves their contents to and from the shared
 * settings in DataCenter.AI_Cooling. The Default button fills each editor's fan checkboxes and
 * curve boxes from stored defaults. The Apply button reads titles, fan selections and curve points
 * back into the shared arrays and sends each setting as a "path,key,value" UTF-8 text through
 * C_Client.SendData. Each message is written after the first 8 bytes of one of two shared command
 * buffers, which are resized and overwritten for every send. After all groups are handled, the fan
 * chart is synchronised.
 */
using CS_CommonAPI;
using CS_CommonAPI.Graph;
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_FanGroup.xaml 的互動邏輯
    /// </summary>
    public partial class UC_FanGroup : UserControl
    {
        /// <summary>
        /// One editor per group; the array index is the group number minus one and is also stored
        /// in each editor's Tag.
        /// </summary>
        public UC_FanGroup_Context[] uC_FanGroup_Contexts = new UC_FanGroup_Context[4];
        private byte[] JSON_Bytes;
        private byte[] ByteBuffer;
        private string[] DefaultGroupTitle = new string[] { "Group 1", "Group 2", "Group 3", "Group 4" };
        public UC_FanGroup()
        {
            InitializeComponent();

            for (int i = 0; i < 4; i++ )
            {
                uC_FanGroup_Contexts[i] = new UC_FanGroup_Context();
                uC_FanGroup_Contexts[i].Width = 2620;
                uC_FanGroup_Contexts[i].Height = 260;
                uC_FanGroup_Contexts[i].VerticalAlignment = VerticalAlignment.Top;
                uC_FanGroup_Contexts[i].HorizontalAlignment = HorizontalAlignment.Left;
                uC_FanGroup_Contexts[i].Tag = i;
                // Rows are 282 units apart with a height of 260, leaving a gap of 22: tops at 258,
                // 540, 822 and 1104.
                uC_FanGroup_Contexts[i].Margin = new Thickness(89, 258 + (i*282), 0, 0);
                Canvas_PopContent.Children.Add(uC_FanGroup_Contexts[i]);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Copies the stored titles over the defaults; any exception, such as a null or
                // shorter source array, is ignored, so the defaults stay.
                Array.Copy(DataCenter.AI_Cooling.FanGroupTitle, DefaultGroupTitle, DefaultGroupTitle.Length);
            }
            catch { }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Only hides the settings grid; nothing typed in the editors is stored or sent.
            DataCenter.AI_Cooling.Grid_UC_Group_Setting.Visibility = Visibility.Collapsed;
        }

        private void Button_Default_Click(object sender, RoutedEventArgs e)
        {
            for (int loop = 0; loop < 4; loop++)
            {
                for (int i = 0; i < 10; i++)
                {
                    // Only the first group gets fans, namely those whose SysFanCheck entry is 1;
                    // the other three groups are cleared.
                    uC_FanGroup_Contexts[loop].CheckBox_Fan[i].IsChecked = ((loop == 0 && DataCenter.AI_Cooling.SysFanCheck[i] == 1) ? true : false);
                }

                for (int i = 0; i < DataCenter.AI_Cooling.FanControlCount; i++)
                {
                    // Each level uses four boxes in the order CPU temperature, CPU duty, GPU
                    // temperature and GPU duty. Row 1 of each array is the default source. When
                    // CurrentDegree_Temp is 1, temperatures are shown in Fahrenheit, so 50 is
                    // written as 122.
                    uC_FanGroup_Contexts[loop].TextBox_FanCurve[(i) * 4].Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.AI_Cooling.Array_CPUTemp[1][i] * 9 / 5 + 32 : DataCenter.AI_Cooling.Array_CPUTemp[1][i]).ToString();
                    uC_FanGroup_Contexts[loop].TextBox_FanCurve[(i) * 4 + 1].Text = DataCenter.AI_Cooling.Array_CPUDuty[1][i].ToString();

                    uC_FanGroup_Contexts[loop].TextBox_FanCurve[(i) * 4 + 2].Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.AI_Cooling.Array_GPUTemp[1][i] * 9 / 5 + 32 : DataCenter.AI_Cooling.Array_GPUTemp[1][i]).ToString();
                    uC_FanGroup_Contexts[loop].TextBox_FanCurve[(i) * 4 + 3].Text = DataCenter.AI_Cooling.Array_GPUDuty[1][i].ToString();
                }
            }
        }

        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            // The sends below run on the UI thread one after another, so the wait cursor covers
            // the whole pass until it is cleared at the end.
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            for (int i=0; i<4 ; i++)
            {
                // A title is stored and sent only for groups whose edit flag is set; the other
                // groups keep their stored title.
                if (DataCenter.AI_Cooling.bEditFanGroupTitle[i])
                {
                    string sGroupTitle = uC_FanGroup_Contexts[i].textbox_Group_Title.Text;
                    // Drops one character at a time from the end until the measured width is at
                    // most 180. Because k stops at 1, at least one character is always kept.
                    if (!String.IsNullOrWhiteSpace(sGroupTitle) && (DataCenter.GetSizeF(sGroupTitle) > 180))
                    {
                        for (int k = sGroupTitle.Length - 1; k > 0; k--)
                        {
                            sGroupTitle = sGroupTitle.Substring(0, k);
                            if (DataCenter.GetSizeF(sGroupTitle) <= 180)
                            {
                                break;
                            }
                        }
                    }
                    DataCenter.AI_Cooling.FanGroupTitle[i] = sGroupTitle;
                    JSON_Bytes = System.Text.Encoding.UTF8.GetBytes(string.Format("Setting\\GPU Sync Fan\\Block{0},FanGroupTitle,{1}", i + 1, DataCenter.AI_Cooling.FanGroupTitle[i]));
                    // Resizing keeps the first 8 bytes of the buffer and sets its length to fit
                    // this payload, which is copied in from offset 8.
                    Array.Resize(ref DataCenter.CMD_REG_SetKeyValue, 8 + JSON_Bytes.Length);
                    Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyValue, 8, JSON_Bytes.Length);
                    ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyValue);
                }

                for (int k = 0; k < 10; k++)
                {
                    // Comparing with true turns an unchecked or indeterminate box into false.
                    DataCenter.AI_Cooling.SysFanGroup[i][k] = uC_FanGroup_Contexts[i].CheckBox_Fan[k].IsChecked == true;
                }

                // Lists the checked fan indices, each followed by a semicolon, so fans 0 and 3
                // give "0;3;". A group with no fans sends an empty list and a 0 flag.
                string Group = String.Empty;
                bool bGroup = false;
                for (int k = 0; k < 10; k++)
                {
                    if(DataCenter.AI_Cooling.SysFanGroup[i][k])
                    {
                        bGroup = true;
                        Group += ((String)(k.ToString() + ";"));
                    }
                }

                DataCenter.AI_Cooling.FanGroup[i] = bGroup;

                // The group's enable flag is sent as 1 or 0 under the shared sync key.
                JSON_Bytes = System.Text.Encoding.UTF8.GetBytes(string.Format("Setting\\GPU Sync Fan,Block{0},{1}", i+1, DataCenter.AI_Cooling.FanGroup[i] == true ? 1 : 0));
                Array.Resize(ref DataCenter.CMD_REG_SetKeyIntValue, 8 + JSON_Bytes.Length);
                Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyIntValue, 8, JSON_Bytes.Length);
               ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyIntValue);

                JSON_Bytes = System.Text.Encoding.UTF8.GetBytes(string.Format("Setting\\GPU Sync Fan\\Block{0},FanGroup,{1}", i+1, Group));
                Array.Resize(ref DataCenter.CMD_REG_SetKeyValue, 8 + JSON_Bytes.Length);
                Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyValue, 8, JSON_Bytes.Length);
                ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyValue);

                // Twelve boxes hold three levels. Even indices are taken as temperatures and
                // converted back to Celsius, so 122 becomes 50. Text that is not a whole number in
                // the Int16 range is skipped, so the slot keeps its last stored value.
                for (int k = 0; k < 12; k++)
                {
                    Int16 value;
                    if (!Int16.TryParse(uC_FanGroup_Contexts[i].TextBox_FanCurve[k].Text, out value))
                        continue;
                    // Conversion back uses integer division, so 123 gives 455 / 9 = 50, the same
                    // as 122.
                    if (k % 2 == 0)
                        DataCenter.AI_Cooling.Array_Group_FanCurve[i][k] = (DataCenter.CurrentDegree_Temp == 1 ? ((value - 32) * 5 / 9) : value);
                    else
                        DataCenter.AI_Cooling.Array_Group_FanCurve[i][k] = value;
                }

                // For group 1, level 1, the first message is "Setting\GPU Sync
                // Fan\Block1\CPU,Level_1_T," followed by the stored value. Each level sends four
                // messages that read slots k*4 through k*4+3.
                for (int k = 0; k < DataCenter.AI_Cooling.FanControlCount; k++)
                {
                    JSON_Bytes = System.Text.Encoding.UTF8.GetBytes(String.Format("Setting\\GPU Sync Fan\\Block{2}\\CPU,Level_{0}_T,{1}", k + 1, DataCenter.AI_Cooling.Array_Group_FanCurve[i][k * 4], i+1));
                    Array.Resize(ref DataCenter.CMD_REG_SetKeyIntValue, 8 + JSON_Bytes.Length);
                    Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyIntValue, 8, JSON_Bytes.Length);
                    ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyIntValue);

                    JSON_Bytes = System.Text.Encoding.UTF8.GetBytes(String.Format("Setting\\GPU Sync Fan\\Block{2}\\CPU,Level_{0}_D,{1}", k + 1, DataCenter.AI_Cooling.Array_Group_FanCurve[i][k * 4 + 1], i+1));
                    Array.Resize(ref DataCenter.CMD_REG_SetKeyIntValue, 8 + JSON_Bytes.Length);
                    Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyIntValue, 8, JSON_Bytes.Length);
                    ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyIntValue);

                    JSON_Bytes = System.Text.Encoding.UTF8.GetBytes(String.Format("Setting\\GPU Sync Fan\\Block{2}\\GPU,Level_{0}_T,{1}", k + 1, DataCenter.AI_Cooling.Array_Group_FanCurve[i][k * 4 + 2], i+1));
                    Array.Resize(ref DataCenter.CMD_REG_SetKeyIntValue, 8 + JSON_Bytes.Length);
                    Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyIntValue, 8, JSON_Bytes.Length);
                    ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyIntValue);

                    JSON_Bytes = System.Text.Encoding.UTF8.GetBytes(String.Format("Setting\\GPU Sync Fan\\Block{2}\\GPU,Level_{0}_D,{1}", k + 1, DataCenter.AI_Cooling.Array_Group_FanCurve[i][k * 4 + 3], i+1));
                    Array.Resize(ref DataCenter.CMD_REG_SetKeyIntValue, 8 + JSON_Bytes.Length);
                    Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyIntValue, 8, JSON_Bytes.Length);
                    ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyIntValue);
                }
            }
            // Runs once, after all four groups are stored, so the chart reads the updated curves.
            DataCenter.AI_Cooling.SyncFanChart();
            Mouse.OverrideCursor = null;
        }
    }
}
