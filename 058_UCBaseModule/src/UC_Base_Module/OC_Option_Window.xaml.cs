/*
 * Shows and edits a CPU/GPU overclocking preset as a panel of sliders and sends it out when the
 * user saves. checkOC_Satatus builds the UI from registry values: one slider per physical core,
 * two GPU sliders and a fan checkbox, chosen by scenario mode and by which hardware is supported.
 * Save turns the UI state into a User_DefalutData object, serializes it to JSON and sends it after
 * a two-byte command prefix through C_Client. Discard rebuilds from the registry, and Default
 * reloads preset values only for the tab whose radio button is checked.
 */
using System;
using System.Management;
using System.Windows;
using CS_CommonAPI;
using System.Windows.Controls;
using System.Linq;
using NamedPipeClientLib;
using static NamedPipeClientLib.NativeNamedPipeClient;

namespace UC_Base_Module
{
    /// <summary>
    /// OC_Option_Window.xaml 的互動邏輯
    /// </summary>
    /// 
    public partial class OC_Option_Window : System.Windows.Controls.UserControl
	{
        private User_DefalutData UserOC;
        private bool uc_isDark = true;
        public bool IsDark { get => isDark; set => isDark = value; }
        private bool isDark = true;

		/// <summary>
		/// These two flags are set once in the constructor and decide whether the CPU and GPU
		/// sections are built, saved and reset.
		/// </summary>
		private System.Windows.Visibility isSupCPU;
		private System.Windows.Visibility isSupGPU;
		private static byte[] CMD_GetOC_Data = { 0, 7 };
		/// <summary>
		/// Two-byte command prefix. UxSaveBtn_Click resizes this static array in place, so every
		/// instance shares one buffer whose length follows the last save.
		/// </summary>
		private static byte[] CMD_SetOC_Data = { 0, 8 };

		private int scenarioMode ;
		
		public int ScenarioMode
		{
			get { return scenarioMode; }
			set { scenarioMode = value; }
		}
		/// <summary>
		/// Sum of NumberOfCores over all processors, filled by checkOC_Satatus and reused by
		/// UxDefaultBtn_Click to know how many sliders to rebuild.
		/// </summary>
		private int coreCount ;


		/// <summary>
		/// The flags and mode must be stored before checkOC_Satatus runs, because it reads all
		/// three to decide what to build.
		/// </summary>
		public OC_Option_Window(System.Windows.Visibility isSupportCPU, System.Windows.Visibility isSupportGPU,int Mode)
		{
			InitializeComponent();

			C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);

			isSupCPU = isSupportCPU;
			isSupGPU = isSupportGPU;
			ScenarioMode = Mode;
			checkOC_Satatus();
			checkOverclockingWarning();
			
		}

        /// <summary>
        /// Applies the theme to this control and then to each core slider, which are created in
        /// code and so need the call passed on by hand.
        /// </summary>
        public void ChengeUI_Color(bool isDark)
        {
            C_Localization.ChangeUI_Color(isDark, this);
            foreach (uxSliderControl x in uxCPU_WP.Children)
            {
                x.ChengeUI_Color(isDark);
            }
        }
        public void changeLanguage()
		{
			C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
			}
		/// <summary>
		/// A stored value of 1, written by UxGetBtn_Click, keeps the warning hidden every time the
		/// window is built later.
		/// </summary>
		private void checkOverclockingWarning() 
		{
			if (C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting",
				"Warning").ToString() == "1")
			{
				uxWarningGrid.Visibility = System.Windows.Visibility.Collapsed;
			}
		}
		/// <summary>
		/// Rebuilds the whole panel from the registry. It runs from the constructor and from
		/// Discard, so it starts by clearing the core sliders.
		/// </summary>
		public void checkOC_Satatus()
        { 
			// Hidden, not Collapsed, so the panel still takes its layout space in mode 5.
			if (ScenarioMode == 5)
            {
				uxHightModeSP.Visibility = System.Windows.Visibility.Hidden ;
            }


			if (isSupCPU == Visibility.Visible)
            {
                uxCPU_WP.Children.Clear();
                coreCount = 0;
                // Cores are summed over every Win32_Processor instance, so a board with two 8-core
                // sockets gets 16 sliders.
                foreach (ManagementObject item in new ManagementObjectSearcher("Select * from Win32_Processor").Get())
                {
                    coreCount += int.Parse(item["NumberOfCores"].ToString());
                }
                int Max = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "CPU_Maximum");
                int Min = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "CPU_Minimum");
                
                for (int i = 0; i < coreCount; i++)
                {

                    int Value;
                    // Mode 1 reads the High_ values. Any other mode reads the User_ values and
                    // collapses the high-mode panel. That happens inside the loop, so it only
                    // takes effect when at least one core was found.
                    if (ScenarioMode == 1)
                    {
                        Value = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "High_CPU_Core_" + i);
                    }

                    else
                    {
                        Value = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "User_CPU_Core_" + i);
						uxHightModeSP.Visibility = System.Windows.Visibility.Collapsed;
					}

                    uxSliderControl SliderControl = new uxSliderControl();
                    SliderControl.Width = 550;
                    SliderControl.Height = 165;
                    Thickness Margin = new Thickness(78, 0, 0, 90);
                    SliderControl.Margin = Margin;
                    SliderControl.Name1 = (string)TryFindResource("String_CPU_Core1") + i;
                    SliderControl.MinValue = Min; ;
                    SliderControl.MaxValue = Max;
                    SliderControl.PerValue = Value;
                 
                    uxCPU_WP.Children.Add(SliderControl);
                }
            }
            else
            {
                // With no CPU support the CPU tab is hidden and the GPU tab is selected instead.
                CPU_RB.Visibility = Visibility.Collapsed;
				GPU_RB.IsChecked = true;
            }
                

            if (isSupGPU == Visibility.Visible)
            {
                // Maximum is set before Value because a WPF Slider coerces Value into its range,
                // and a stale, smaller Maximum would clip the stored value.
                this.uxSlider1.Maximum = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum");
                this.uxSlider.Maximum = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum");
            if (ScenarioMode == 1)
				{
                    this.uxSlider.Value = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "High_GPU_Core");
                    this.uxSlider1.Value = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM");
                }
            else
				{
                    this.uxSlider.Value = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "User_GPU_Core");
                    this.uxSlider1.Value = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM");
                }
            }
            else
            {
				GPU_RB.Visibility = Visibility.Collapsed;				
            }
                
			// Any nonzero Fan value checks the box, and only 0 clears it.
			if (C_Registry.GetKeyIntValue("Component\\Base Module\\1_Scenario\\", "Fan") == 0)
			{
				uxApplyCB.IsChecked = false;
			}
			else 
			{
				uxApplyCB.IsChecked = true;
			}
		}

        private void UxSaveBtn_Click(object sender, RoutedEventArgs e)
        {
			UserOC = new User_DefalutData();
			byte[] DataCode;
			if (isSupCPU == Visibility.Visible)
            {
                // Joins the core values with a trailing separator, so cores at 40, 50 and 60 give
                // "40;50;60;". When the CPU is unsupported, CPU_Preset keeps its default.
                string zB = "";
                foreach (uxSliderControl sliderControl in uxCPU_WP.Children)
                {
                    zB = zB + sliderControl.PerValue + ";";
                }
                UserOC.CPU_Preset = zB;
            }
			
			if (isSupGPU == Visibility.Visible)
			{
			UserOC.GPU_Core_Preset = (int)uxSlider.Value;
			UserOC.GPU_VRAM_Preset = (int)uxSlider1.Value;
			}
			else 
			{
				UserOC.GPU_Core_Preset = 0;
				UserOC.GPU_VRAM_Preset = 0;
			}
			// The checkbox maps to 2 or 0, while the loader treats any nonzero value as checked.
			if (uxApplyCB.IsChecked == true)
			{
				UserOC.Fan = 2;
				
			}
			else
			{
				UserOC.Fan = 0;
			}
			
			DataCode = System.Text.Encoding.ASCII.GetBytes(EX_JSON.JSONSerializer<User_DefalutData>(UserOC));
			// Array.Resize keeps the existing first two bytes, so the command prefix stays in
			// place and the JSON is copied in after it at offset 2.
			Array.Resize(ref CMD_SetOC_Data, 2 + DataCode.Length);
			Array.Copy(DataCode, 0, CMD_SetOC_Data, 2, DataCode.Length);
			C_Client.SendData(DataCenter.ComponentID, CMD_SetOC_Data);
			Visibility = Visibility.Collapsed;
		}

        /// <summary>
        /// Throws away unsaved slider edits by reloading everything from the registry.
        /// </summary>
        private void UxDiscardBtn_Click(object sender, RoutedEventArgs e)
        {
			checkOC_Satatus();
		}

        /// <summary>
        /// Resets only the section whose radio button is checked. It uses the
        /// CPU_Preset/GPU_*_Preset registry values and the coreCount from the last checkOC_Satatus.
        /// </summary>
        private void UxDefaultBtn_Click(object sender, RoutedEventArgs e)
        {
            if (isSupCPU == Visibility.Visible)
            {
                if (CPU_RB.IsChecked == true)
                {
                    uxCPU_WP.Children.Clear();
                    int Max = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "CPU_Maximum");
                    int Min = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "CPU_Minimum");

                    for (int i = 0; i < coreCount; i++)
                    {
                        int Value = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "CPU_Preset" + i);
                        uxSliderControl SliderControl = new uxSliderControl();
                        SliderControl.Width = 802;
						SliderControl.Height = 128;
                        Thickness Margin = new Thickness(100, 0, 50, 90);
                        SliderControl.Margin = Margin;
						SliderControl.Name1 = (string)TryFindResource("String_CPU_Core1") + i;
						SliderControl.MinValue = Min ;
						SliderControl.MaxValue = Max ;
                        SliderControl.PerValue = Value;
                        
                        uxCPU_WP.Children.Add(SliderControl);
                    }
                }
            }

            if (isSupGPU == Visibility.Visible)
            {
                if (GPU_RB.IsChecked == true)
                {
                    this.uxSlider.Value = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset"); ;
                    this.uxSlider1.Value = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset");


                }
        }
			// In mode 1 resetting to defaults also clears the fan checkbox.
			if (ScenarioMode == 1)
            {
				uxApplyCB.IsChecked = false;
			}
			

        }

        private void UxClose_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The four arrow handlers step their slider by one. The Slider itself keeps Value within
        /// Minimum and Maximum.
        /// </summary>
        private void UxVramGPU_Right_Click(object sender, RoutedEventArgs e)
        {
			if (this.uxSlider1.Value < this.uxSlider1.MaxWidth)
			{
				this.uxSlider1.Value++;
				return;
			}
		}

        private void UxVramGPU_Left_Click(object sender, RoutedEventArgs e)
        {
			if (this.uxSlider1.Value < this.uxSlider1.MaxWidth)
			{
				this.uxSlider1.Value--;
				return;
			}
		}

        private void UxCoreGPU_Rigth_Click(object sender, RoutedEventArgs e)
        {
            
			if (this.uxSlider.Value < this.uxSlider.MaxWidth)
			{
				this.uxSlider.Value++;
				return;
			}
		}
        
            private void UxCoreGPU_Left_Click(object sender, RoutedEventArgs e)
        {
			if (this.uxSlider.Value < this.uxSlider.MaxWidth)
			{
				this.uxSlider.Value--;
				return;
			}
		}

        private void UxSliderControl_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Marks the warning as acknowledged in the registry through WriteRegistry, which comes
        /// from the static import, and hides it at once.
        /// </summary>
        private void UxGetBtn_Click(object sender, RoutedEventArgs e)
        {
			WriteRegistry(RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "Warning", "1");
			uxWarningGrid.Visibility = Visibility.Collapsed;
		}
    }
}
