/*
 * Keeps a GPU sync fan switch, DataCenter.ControlGPUSyncFan and the AI_Cooling canvas in step. On
 * load the switch is set from a registry value and nothing is sent. On each user click the new
 * state is written out through commands that depend on the SDK version, built in shared DataCenter
 * buffers, and the state is then passed to the UI.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace RENNEZO_Cooling
{
    /// <summary>
    /// UC_SyncFan_Swich.xaml 的互動邏輯
    /// </summary>
    public partial class UC_SyncFan_Swich : UserControl
    {
        byte[] JSON_Bytes;
        byte[] ByteBuffer;
        public UC_SyncFan_Swich()
        {
            InitializeComponent();

        }

        private void CheckBox_Switch_Click(object sender, RoutedEventArgs e)
        {
            // When the box is checked the canvas is fully opaque and usable; when it is cleared
            // the canvas is dimmed to 0.7 opacity and disabled.
            if ((sender as System.Windows.Controls.CheckBox).IsChecked == true)
            {
                DataCenter.AI_Cooling.Canvas_Content.Opacity = 1;
                DataCenter.AI_Cooling.Canvas_Content.IsEnabled = true;
            }
            else
            {
                DataCenter.AI_Cooling.Canvas_Content.Opacity = 0.7;
                DataCenter.AI_Cooling.Canvas_Content.IsEnabled = false;
            }

            DataCenter.ControlGPUSyncFan = (sender as System.Windows.Controls.CheckBox).IsChecked == true;

            // Chooses the command form by SDK version. Minor above 2023, or Minor 2023 with Build
            // 414 or later, uses the short payload; Minor 2023 with Build 413, or any lower Minor,
            // uses the full registry path.
            if (DataCenter.sSDK_Version.Minor > 2023 || (DataCenter.sSDK_Version.Minor == 2023 && DataCenter.sSDK_Version.Build >= 414))
            {
                JSON_Bytes = Encoding.UTF8.GetBytes(String.Format("Control,{0}", DataCenter.ControlGPUSyncFan == true ? 1 : 0));

                // Array.Resize keeps the existing leading bytes, so the 6-byte header already in
                // the shared buffer survives while the buffer grows or shrinks to fit the text
                // exactly; for example "Control,1" makes it 15 bytes.
                Array.Resize<byte>(ref DataCenter.CMD_SetIntkey_AI_Cooling_Reg, 6 + JSON_Bytes.Length);
                Array.Copy(JSON_Bytes, 0, DataCenter.CMD_SetIntkey_AI_Cooling_Reg, 6, JSON_Bytes.Length);
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetIntkey_AI_Cooling_Reg);
            }
            else
            {
                JSON_Bytes = Encoding.UTF8.GetBytes(String.Format("Setting\\GPU Sync Fan,Control,{0}", DataCenter.ControlGPUSyncFan == true ? 1 : 0));
                // Same pattern with an 8-byte header: "Setting\GPU Sync Fan,Control,0" is 30
                // bytes, so the buffer becomes 38 bytes.
                Array.Resize<byte>(ref DataCenter.CMD_REG_SetKeyIntValue, 8 + JSON_Bytes.Length);
                Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyIntValue, 8, JSON_Bytes.Length);
                ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyIntValue);
            }

            if (DataCenter.sSDK_Version.Minor > 2021 || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502))
            {
                byte[] BA_s = Encoding.UTF8.GetBytes(string.Format("{0}_{1}", DataCenter.FeatureName[0], DataCenter.ControlGPUSyncFan ? "On" : "Off"));

                Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + BA_s.Length);
                Array.Copy(BA_s, 0, DataCenter.CMD_ActionData, 8, BA_s.Length);
                ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                // Only a one-byte reply equal to 1 is logged as success; any other reply is
                // ignored.
                if (ByteBuffer != null && ByteBuffer.Length == 1 && ByteBuffer[0] == 1)
                    DataCenter.Print("AI_Cooling SendData OK.");
            }

            CS_CommonAPI.C_Client.SendData(9999, DataCenter.ControlGPUSyncFan ? DataCenter.CMD_AICooling_Enabled : DataCenter.CMD_AICooling_Disabled);
            DataCenter.Transfer_ToUI.Invoke("User Scenario", DataCenter.ControlGPUSyncFan ? DataCenter.CMD_Control_AI_Cooling_On : DataCenter.CMD_Control_AI_Cooling_Off);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CS_CommonAPI.C_Registry.IsKeyNameExist("Setting\\GPU Sync Fan", "Control"))
                {
                    // Any stored value other than 1 counts as off, and so does a missing key.
                    DataCenter.ControlGPUSyncFan = CS_CommonAPI.C_Registry.GetKeyIntValue("Setting\\GPU Sync Fan", "Control") == 1;
                }
                else
                {
                    DataCenter.ControlGPUSyncFan = false;
                }
                // Setting IsChecked from code does not raise Click, so loading does not send the
                // state again.
                this.CheckBox_Switch.IsChecked = DataCenter.ControlGPUSyncFan;

                if (DataCenter.AI_Cooling != null)
                {
                    if (DataCenter.ControlGPUSyncFan)
                    {
                        DataCenter.AI_Cooling.Canvas_Content.Opacity = 1;
                        DataCenter.AI_Cooling.Canvas_Content.IsEnabled = true;
                    }
                    else
                    {
                        DataCenter.AI_Cooling.Canvas_Content.Opacity = 0.7;
                        DataCenter.AI_Cooling.Canvas_Content.IsEnabled = false;
                    }
                }
            }
            catch { }
        }
    }
}
