/*
 * Hosts the pop-up for the four fan groups, each shown as a UC_FanGroup_Context panel with ten fan
 * check boxes, a title box and curve text boxes. Default fills those boxes from
 * DataCenter.AI_Cooling without sending anything. Apply reads them back into AI_Cooling's shared
 * arrays and sends each group's title, enable flag, fan list and curve levels through
 * CS_CommonAPI.C_Client.SendData. Every send reuses a shared command buffer in DataCenter: its
 * header bytes are kept, the array is resized, and the UTF-8 text is written after the header. The
 * SDK version picks one of two message layouts for every value, and SyncFanChart runs only after
 * all four groups are sent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Data;
using System.Windows;
using System.Windows.Input;

namespace RENNEZO_Cooling
{ 
    public partial class UC_FanGroup : UserControl
    {
        /// <summary>
        /// Scratch buffer shared by every send in Apply, overwritten by each message.
        /// </summary>
        private byte[] JSON_Bytes;
        /// <summary>
        /// Holds the reply of the most recent SendData call, replaced on every send.
        /// </summary>
        private byte[] ByteBuffer;
        /// <summary>
        /// Four fallback titles, which the Loaded handler overwrites with AI_Cooling.FanGroupTitle
        /// when that copy succeeds.
        /// </summary>
        private string[] DefaultGroupTitle = { "Group 1", "Group 2", "Group 3","Group 4"};
        /// <summary>
        /// Index 0..3 becomes group number 1..4 in every message Apply builds (uc + 1), and the
        /// same index is stored in each panel's Tag.
        /// </summary>
        public UC_FanGroup_Context[] uC_FanGroup_Contexts = new UC_FanGroup_Context[4];
        public UC_FanGroup()
        {
            // Canvas_PopContent only exists after InitializeComponent, so this must run before the
            // panels are added.
            InitializeComponent();
            for (int i = 0; i < 4; i++)
            {
                uC_FanGroup_Contexts[i] = new UC_FanGroup_Context();
                uC_FanGroup_Contexts[i].Width = 2620;
                uC_FanGroup_Contexts[i].Height = 260;
                uC_FanGroup_Contexts[i].VerticalAlignment = VerticalAlignment.Top;
                uC_FanGroup_Contexts[i].HorizontalAlignment = HorizontalAlignment.Left;
                uC_FanGroup_Contexts[i].Tag = i;
                // Panels stack 282 px apart from a top of 258. For example, group 3 (i = 2) sits
                // at 258 + 564 = 822, and with a height of 260 that leaves a 22 px gap between
                // panels.
                uC_FanGroup_Contexts[i].Margin = new Thickness(89, 258 + (i * 282), 0, 0);
                Canvas_PopContent.Children.Add(uC_FanGroup_Contexts[i]);
            }

        }

       

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try { 
            // Copies the stored titles over the four defaults. Any exception, such as a null or
            // shorter source array, is swallowed so loading goes on.
            Array.Copy(DataCenter.AI_Cooling.FanGroupTitle, DefaultGroupTitle, DefaultGroupTitle.Length);
           
            }
            catch
            {
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        { 
            
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
              // Closing only hides the host grid owned by AI_Cooling. Nothing is stored or sent,
              // so unapplied edits stay in the panels.
              DataCenter.AI_Cooling.Grid_UC_Group_Setting.Visibility = Visibility.Collapsed;
         
        }
        /// <summary>
        /// Resets the panels on screen only; nothing is stored or sent until Apply.
        /// </summary>
        private void Button_Default_Click(object sender, RoutedEventArgs e)
        {
            for (int uc = 0; uc < 4; uc++)
            {
                //Fan List
                for (int i = 0; i < 10; i++)
                {
                    // Only group 1 gets fans back: fan i is ticked there when SysFanCheck[i] is 1,
                    // and every fan in groups 2 to 4 is cleared.
                    uC_FanGroup_Contexts[uc].CheckBox_Fan[i].IsChecked = ((uc == 0 && DataCenter.AI_Cooling.SysFanCheck[i] == 1) ? true : false);
                }
                //Function Settings
                for (int i = 0; i < DataCenter.AI_Cooling.FanControlCount; i++)
                {
                    // Row 1 of the CPU and GPU tables is the default source. Each level owns four
                    // boxes in the order CPU temp, CPU duty, GPU temp, GPU duty, so level 2 (i =
                    // 1) fills boxes 4 to 7. Temperatures are shown in Fahrenheit when
                    // CurrentDegree_Temp is 1, while duties are copied as they are.
                    uC_FanGroup_Contexts[uc].TextBox_FanCurve[i * 4].Text = (DataCenter.CurrentDegree_Temp == 1 ? (DataCenter.CToF(DataCenter.AI_Cooling.Array_CPUTemp[1][i])) : DataCenter.AI_Cooling.Array_CPUTemp[1][i]).ToString();
                    uC_FanGroup_Contexts[uc].TextBox_FanCurve[i * 4 + 1].Text = DataCenter.AI_Cooling.Array_CPUDuty[1][i].ToString();
                    uC_FanGroup_Contexts[uc].TextBox_FanCurve[i * 4 + 2].Text = (DataCenter.CurrentDegree_Temp == 1 ? (DataCenter.CToF(DataCenter.AI_Cooling.Array_GPUTemp[1][i])) : DataCenter.AI_Cooling.Array_GPUTemp[1][i]).ToString();
                    uC_FanGroup_Contexts[uc].TextBox_FanCurve[i * 4 + 3].Text = DataCenter.AI_Cooling.Array_GPUDuty[1][i].ToString();
                }
            }
        }

        /// <summary>
        /// Applies the four groups in turn under a wait cursor, which is cleared after the chart
        /// sync.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            for (int uc=0;uc<4;uc++)
            { 
                // A title is stored and sent only when that group's edit flag is set.
                if (DataCenter.AI_Cooling.bEditFanGroupTitle[uc])
                {
                    string str = uC_FanGroup_Contexts[uc].textbox_Group_Title.Text;
                    DataCenter.AI_Cooling.FanGroupTitle[uc] = str;
                   
                    // SDK 2023.414 or newer takes the short form, sent to ComponentID with the
                    // payload after a 6-byte header. Older SDKs take a registry-path form, sent to
                    // 9999 with the payload after an 8-byte header. The same test picks the layout
                    // for every message below.
                    if (DataCenter.sSDK_Version.Minor > 2023 || (DataCenter.sSDK_Version.Minor == 2023 && DataCenter.sSDK_Version.Build >= 414))
                    {
                        JSON_Bytes = Encoding.UTF8.GetBytes((uc+1)+ ",FanGroupTitle," + str);
                        // Array.Resize keeps the existing leading bytes, so the command header
                        // survives while the tail is cut or grown to fit this payload exactly. For
                        // example, a 10-byte text gives a 16-byte buffer.
                        Array.Resize(ref DataCenter.CMD_Setkey_AI_Cooling_Block_Reg, 6 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Setkey_AI_Cooling_Block_Reg, 6, JSON_Bytes.Length);
                        ByteBuffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Setkey_AI_Cooling_Block_Reg);
                    }
                    else
                    {
                        JSON_Bytes = Encoding.UTF8.GetBytes("Setting\\GPU Sync Fan\\Block" + (uc + 1) + ",FanGroupTitle," + DataCenter.AI_Cooling.FanGroupTitle[uc]);
                        Array.Resize(ref DataCenter.CMD_REG_SetKeyValue, 8 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyValue, 8, JSON_Bytes.Length);
                        ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyValue);
                    }
                }

                for (int i = 0; i <10; i++)
                {
                    // IsChecked is a nullable bool, and Convert.ToBoolean turns null into false,
                    // so an indeterminate box counts as unchecked.
                    DataCenter.AI_Cooling.SysFanGroup[uc][i]= Convert.ToBoolean(uC_FanGroup_Contexts[uc].CheckBox_Fan[i].IsChecked);
                }

               

                // FanIndex lists the checked fans' zero-based indexes, each followed by a
                // semicolon, so fans 0, 3 and 7 give "0;3;7;". With no fans it stays empty and the
                // group's flag becomes false.
                string FanIndex = string.Empty;
                bool GroupHaveFan = false;
                for (int i = 0; i < 10; i++)
                {
                    if (DataCenter.AI_Cooling.SysFanGroup[uc][i])
                    {
                        GroupHaveFan = true;
                        FanIndex += (i) + ";";
                    }
                }
                DataCenter.AI_Cooling.FanGroup[uc] = GroupHaveFan;
                if (DataCenter.sSDK_Version.Minor > 2023 || (DataCenter.sSDK_Version.Minor == 2023 && DataCenter.sSDK_Version.Build >= 414))
                {
                    // Two messages go out per group: the block's on/off flag as 1 or 0, then its
                    // fan list. For example, group 2 with fans 0 and 3 sends "Block2,1" and then
                    // "2,FanGroup,0;3;".
                    JSON_Bytes = Encoding.UTF8.GetBytes("Block" + (uc + 1) + "," + (DataCenter.AI_Cooling.FanGroup[uc] == true ? 1 : 0));
                    Array.Resize(ref DataCenter.CMD_SetIntkey_AI_Cooling_Reg, 6 + JSON_Bytes.Length);
                    Array.Copy(JSON_Bytes, 0, DataCenter.CMD_SetIntkey_AI_Cooling_Reg, 6, JSON_Bytes.Length);
                    ByteBuffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetIntkey_AI_Cooling_Reg);
                    //FanList Reg : RENNEZO_Cooling / Setting / GPU Sync Fan / Block1..4, FanGroup
                    JSON_Bytes = Encoding.UTF8.GetBytes((uc + 1) + ",FanGroup," + FanIndex);
                    Array.Resize(ref DataCenter.CMD_Setkey_AI_Cooling_Block_Reg, 6 + JSON_Bytes.Length);
                    Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Setkey_AI_Cooling_Block_Reg, 6, JSON_Bytes.Length);
                    ByteBuffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Setkey_AI_Cooling_Block_Reg);
                }
                else
                {
                    // The legacy form names the registry key path before the value name. The flag
                    // goes through the integer-value command and the fan list through the
                    // string-value command.
                    JSON_Bytes = Encoding.UTF8.GetBytes("Setting\\GPU Sync Fan,Block" + (uc+1) + "," + (DataCenter.AI_Cooling.FanGroup[uc] == true ? 1 : 0));
                    Array.Resize(ref DataCenter.CMD_REG_SetKeyIntValue, 8 + JSON_Bytes.Length);
                    Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyIntValue, 8, JSON_Bytes.Length);
                    ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyIntValue);

                    //FanList Reg : RENNEZO_Cooling / Setting / GPU Sync Fan / Block1..4, FanGroup
                    JSON_Bytes = Encoding.UTF8.GetBytes("Setting\\GPU Sync Fan\\Block" + (uc+1) + ",FanGroup," + FanIndex);
                    Array.Resize(ref DataCenter.CMD_REG_SetKeyValue, 8 + JSON_Bytes.Length);
                    Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyValue, 8, JSON_Bytes.Length);
                    ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyValue);
                }

                //Curve Reg : RENNEZO_Cooling / Setting / GPU Sync Fan / Block1..4 / CPU, GPU
                for (int i = 0; i < 12; i++)
                {
                    Int16 value;
                    // Even slots are temperatures and odd slots are duties, matching the
                    // four-per-level layout; a temperature typed in Fahrenheit is turned back to
                    // Celsius before storing. Slots 0 to 11 cover three levels.
                    if (i % 2 == 0)
                    {
                        // Text that is not a whole number in the Int16 range is skipped, so the
                        // slot keeps its last stored value and later groups are still sent.
                        if (Int16.TryParse(uC_FanGroup_Contexts[uc].TextBox_FanCurve[i].Text, out value))
                            DataCenter.AI_Cooling.Array_Group_FanCurve[uc][i] = (DataCenter.CurrentDegree_Temp == 1 ? (DataCenter.FToC(value)) : value);
                    }
                    else
                    {
                        // Duties are stored as typed, with no unit conversion.
                        if (Int16.TryParse(uC_FanGroup_Contexts[uc].TextBox_FanCurve[i].Text, out value))
                            DataCenter.AI_Cooling.Array_Group_FanCurve[uc][i] = value;
                    }                    
                }
                // Each level sends four values read from the stored array, not from the text
                // boxes, so a slot whose text failed to parse is sent with its earlier value.
                for (int i = 0; i < DataCenter.AI_Cooling.FanControlCount; i++)
                {
                    if (DataCenter.sSDK_Version.Minor > 2023 || (DataCenter.sSDK_Version.Minor == 2023 && DataCenter.sSDK_Version.Build >= 414))
                    {
                        // The new form is group, then key Level_n_T or Level_n_D, then value, with
                        // CPU and GPU values in separate command buffers. For example, group 1,
                        // level 2, CPU temp 60 gives "1,Level_2_T,60".
                        JSON_Bytes = Encoding.UTF8.GetBytes((uc + 1) + ",Level_" + (i + 1) + "_T," + DataCenter.AI_Cooling.Array_Group_FanCurve[uc][i * 4]);
                        Array.Resize(ref DataCenter.CMD_SetIntkey_AI_Cooling_Block_CPU_Reg, 6 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, DataCenter.CMD_SetIntkey_AI_Cooling_Block_CPU_Reg, 6, JSON_Bytes.Length);
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetIntkey_AI_Cooling_Block_CPU_Reg);

                        JSON_Bytes = Encoding.UTF8.GetBytes((uc + 1) + ",Level_" + (i + 1) + "_D," + DataCenter.AI_Cooling.Array_Group_FanCurve[uc][i * 4 + 1]);
                        Array.Resize(ref DataCenter.CMD_SetIntkey_AI_Cooling_Block_CPU_Reg, 6 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, DataCenter.CMD_SetIntkey_AI_Cooling_Block_CPU_Reg, 6, JSON_Bytes.Length);
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetIntkey_AI_Cooling_Block_CPU_Reg);

                        JSON_Bytes = Encoding.UTF8.GetBytes((uc + 1) + ",Level_" + (i + 1) + "_T," + DataCenter.AI_Cooling.Array_Group_FanCurve[uc][i * 4 + 2]);
                        Array.Resize(ref DataCenter.CMD_SetIntkey_AI_Cooling_Block_GPU_Reg, 6 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, DataCenter.CMD_SetIntkey_AI_Cooling_Block_GPU_Reg, 6, JSON_Bytes.Length);
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetIntkey_AI_Cooling_Block_GPU_Reg);

                        JSON_Bytes = Encoding.UTF8.GetBytes((uc + 1) + ",Level_" + (i + 1) + "_D," + DataCenter.AI_Cooling.Array_Group_FanCurve[uc][i * 4 + 3]);
                        Array.Resize(ref DataCenter.CMD_SetIntkey_AI_Cooling_Block_GPU_Reg, 6 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, DataCenter.CMD_SetIntkey_AI_Cooling_Block_GPU_Reg, 6, JSON_Bytes.Length);
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetIntkey_AI_Cooling_Block_GPU_Reg);
                    }
                    else
                    {
                        // The legacy form puts CPU or GPU in the key path instead, for example
                        // Setting\GPU Sync Fan\Block1\CPU,Level_2_T,60.
                        JSON_Bytes = Encoding.UTF8.GetBytes("Setting\\GPU Sync Fan\\Block" + (uc+1) + "\\CPU,Level_" + (i + 1) + "_T," + DataCenter.AI_Cooling.Array_Group_FanCurve[uc][i * 4]);
                        Array.Resize(ref DataCenter.CMD_REG_SetKeyIntValue, 8 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyIntValue, 8, JSON_Bytes.Length);
                        ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyIntValue);
              
                        JSON_Bytes = Encoding.UTF8.GetBytes("Setting\\GPU Sync Fan\\Block" + (uc+1) + "\\CPU,Level_" + (i + 1) + "_D," + DataCenter.AI_Cooling.Array_Group_FanCurve[uc][i * 4 + 1]);
                        Array.Resize(ref DataCenter.CMD_REG_SetKeyIntValue, 8 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyIntValue, 8, JSON_Bytes.Length);
                        ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyIntValue);

                        JSON_Bytes = Encoding.UTF8.GetBytes("Setting\\GPU Sync Fan\\Block" + (uc+1) + "\\GPU,Level_" + (i + 1) + "_T," + DataCenter.AI_Cooling.Array_Group_FanCurve[uc][i * 4 + 2]);
                        Array.Resize(ref DataCenter.CMD_REG_SetKeyIntValue, 8 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyIntValue, 8, JSON_Bytes.Length);
                        ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyIntValue);

                        JSON_Bytes = Encoding.UTF8.GetBytes("Setting\\GPU Sync Fan\\Block" + (uc+1) + "\\GPU,Level_" + (i + 1) + "_D," + DataCenter.AI_Cooling.Array_Group_FanCurve[uc][i * 4 + 3]);
                        Array.Resize(ref DataCenter.CMD_REG_SetKeyIntValue, 8 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyIntValue, 8, JSON_Bytes.Length);
                        ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyIntValue);
                    }
                }
            }
            // Called once, after all four groups have been stored and sent.
            DataCenter.AI_Cooling.SyncFanChart();
            Mouse.OverrideCursor = null;
        }

   
    }
}
