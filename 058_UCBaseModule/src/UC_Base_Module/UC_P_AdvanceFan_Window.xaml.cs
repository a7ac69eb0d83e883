/*
 * A window version of the fan-curve editor, with six CPU and six GPU points. Each point's
 * horizontal position comes from Default_Temp and its slider value from High_Fan, or from
 * Default_Fan when defaults are requested. Saving builds the same twelve-value string and
 * two-byte-prefixed JSON command as the user-control version and sends it through the client. The
 * window stays open after saving. The close and drag handlers do nothing beyond calling base.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Resources;
using System.Windows.Resources;
using System.Timers;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Ink;
using System.Drawing.Drawing2D;
using System.Windows.Interop;

namespace UC_Base_Module
{
    /// <summary>
    /// UC_P_AdvanceFan_Window.xaml
    /// </summary>
    public partial class UC_P_AdvanceFan_Window : Window
    {
        #region Init value
        /// <summary>
        /// Recreated on each save; holds only the joined slider string sent in the command.
        /// </summary>
        private Scenario_FanAdvanced fanValue;
        #endregion
        #region 命令
        /// <summary>
        /// Static command header for this class, separate from the user control's copy; each save
        /// resizes it to hold the header plus the latest JSON payload.
        /// </summary>
        static byte[] CMD_SetFanAdvanced = { 0x00, 0x15 };
        #endregion

        /// <summary>
        /// Loads localized text and shows the High_Fan values against the default temperatures.
        /// </summary>
        public UC_P_AdvanceFan_Window()
        {
            
            InitializeComponent();
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            uxOC_Grid.MouseLeftButtonDown += UxOC_Grid_MouseLeftButtonDown;

            string temp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "Default_Temp");
            string fan = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "High_Fan");
            checkStatus(temp, fan);
        }
        /// <summary>
        /// Requires at least twelve ';'-separated integers in both strings, CPU at indexes 0–5 and
        /// GPU at 6–11, or int.Parse and indexing throw. Each row Grid must have its Slider as
        /// second child.
        /// </summary>
        private void checkStatus(string temp, string userFan)
        {
            //check
            string[] default_temp = temp.Split(';');
            string[] fan_value = userFan.Split(';');
            for (int i = 0; i < 6; i++)
            {
                //CPU
                Grid grid_CPU = (uxCPU_Grid.Children[i] as Grid);
                Slider slider_CPU = (grid_CPU.Children[1] as Slider);
                Thickness cpu_Margin = new Thickness();
                cpu_Margin = grid_CPU.Margin;
                // Uses 25 units per temperature step here, so an entry of 40 gives a left margin
                // of 1000.
                cpu_Margin.Left = int.Parse(default_temp[i]) * 25;
                grid_CPU.Margin = cpu_Margin;
                slider_CPU.Value = int.Parse(fan_value[i]);

                //GPU
                Grid grid_GPU = (uxGPU_Grid.Children[i] as Grid);
                Slider slider_GPU = (grid_GPU.Children[1] as Slider);
                Thickness gpu_Margin = new Thickness();
                gpu_Margin = grid_GPU.Margin;
                // GPU temperatures start after the six CPU entries.
                gpu_Margin.Left = int.Parse(default_temp[i + 6]) * 25;
                grid_GPU.Margin = gpu_Margin;
                slider_GPU.Value = int.Parse(fan_value[i + 6]);
            }
        }

        /// <summary>
        /// Previews Default_Fan values; nothing is sent until Save.
        /// </summary>
        private void UxDefaultBtn_Click(object sender, RoutedEventArgs e)
        {
            string temp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "Default_Temp");
            string default_fan = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "Default_Fan");
            checkStatus(temp, default_fan);
        }
        private void UxDiscardBtn_Click(object sender, RoutedEventArgs e)
        {
            string temp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "Default_Temp");
            
            // Discard reverts to High_Fan rather than User_Fan.
            string userFan = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "High_Fan");
            checkStatus(temp, userFan);
        }
        private void UxSaveBtn_Click(object sender, RoutedEventArgs e)
        {
            fanValue = new Scenario_FanAdvanced();
            string cpu = "";
            string gpu = "";
            for (var i = 0; i < 6; i++)
            {
                Slider slider_CPU = ((uxCPU_Grid.Children[i] as Grid).Children[1] as Slider);
                // The CPU string keeps its trailing ';', which separates it from the GPU values.
                cpu += slider_CPU.Value + ";";
                
                Slider slider_GPU = ((uxGPU_Grid.Children[i] as Grid).Children[1] as Slider);
                gpu += slider_GPU.Value + ";";
            }
            
            //trim last
            gpu = gpu.TrimEnd(';');
            fanValue.Advanced = cpu + gpu;

            byte[] objByte = System.Text.Encoding.ASCII.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<Scenario_FanAdvanced>(fanValue));
            // Keeps the two header bytes and appends the ASCII JSON after them.
            Array.Resize(ref CMD_SetFanAdvanced, 2 + objByte.Length);
            Array.Copy(objByte, 0, CMD_SetFanAdvanced, 2, objByte.Length);
            // Unlike the user control, the window is neither hidden nor is the main UI mask
            // changed after sending.
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_SetFanAdvanced);
        }
        /// <summary>
        /// Empty handler: the close button has no effect.
        /// </summary>
        private void UxClose_Click(object sender, RoutedEventArgs e)
        {
        }

        private void UxOC_Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only forwards to Window's own handler; no DragMove is called, so the window is not
            // dragged from here.
            base.OnMouseLeftButtonDown(e);
        }
    }
}
