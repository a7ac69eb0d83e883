/*
 * Shows a graphics mode switch confirmation inside a Grid that the owner supplies. VGAType and,
 * once New_GPU_Switch is true, CurrentGPU_Switch_Status each rewrite the message label, so
 * whichever setter runs last decides the text. A button click records the choice in returnValue
 * and hides ParentGrid. GetPNPDeviceName separately asks WMI whether any Plug and Play device name
 * contains a given text.
 */
using System;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using UC_Base_Module;
using System.Windows.Threading;

namespace WPFOSD
{
    /// <summary>
    /// GraphicsSwitchWnd.xaml 的互動邏輯
    /// </summary>
    public partial class GraphicsSwitchWnd :UserControl
    {
        public bool returnValue = false;
        public bool bool_TwiceRestart = false;

        public bool VGAType
        {
            get { return vgaType; }
            set
            {
                vgaType = value;

                // Reloads the label on every assignment, even when the value is unchanged,
                // overwriting any text that CurrentGPU_Switch_Status wrote.
                loadCurrentXMLFile();
            }
        }

        private bool new_GPU_Switch;
        public bool New_GPU_Switch
        {
            get { return new_GPU_Switch; }
            set { new_GPU_Switch = value; }
        }

        public int currentGPU_Switch_Status = 0;
        public int CurrentGPU_Switch_Status
        {
            get { return currentGPU_Switch_Status; }
            set
            {
                currentGPU_Switch_Status = value;
                // The value is stored regardless, but the label changes only if New_GPU_Switch was
                // already true and the value is 0, 1 or 2.
                if (!New_GPU_Switch)
                    return;

                switch (currentGPU_Switch_Status)
                {
                    case 2: //internal only mode
                        string strInternalMode = (string)TryFindResource("stingIntegrated1");
                        string strDispDynGPU = (string)TryFindResource("stingIntegrated2");

                        // Case 2 puts the two integrated texts on separate lines.
                        lbl_gw_content.Text = strInternalMode + "\n" + strDispDynGPU;
                        break;
                    case 0: //hybrid mode
                        string strMSHybridMode = (string)TryFindResource("MSHybridItem");

                        lbl_gw_content.Text = strMSHybridMode;
                        break;
                    case 1: //discrete mode
                        string strSwitchMode = (string)TryFindResource("String_GPU_Switch1");
                        string strDiscreteMode = (string)TryFindResource("DiscreteItem");

                        lbl_gw_content.Text = strDiscreteMode + " " + strSwitchMode;
                        break;
                    default:
                        break;
                }
            }
        }

        private bool vgaType = true;

        public bool bool_SetShutdown = true;
        public Grid ParentGrid;

        public GraphicsSwitchWnd(bool isDark)
        {
            InitializeComponent();

            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            C_Localization.ChangeUI_Color(isDark, this);
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // Only a button named btn_OK gives true. ParentGrid must be assigned before any click,
            // since it is dereferenced next.
            this.returnValue = ((Button)sender).Name == "btn_OK" ? true : false;

            this.ParentGrid.Visibility = System.Windows.Visibility.Hidden;
        }

        private void loadCurrentXMLFile()
        {
            string strSwitchMode = (string)TryFindResource("String_GPU_Switch1");
            string strBuiltInMode;

            // For example, true gives the MSHybridItem text, a space, then the String_GPU_Switch1
            // text, while false puts the DiscreteItem text first instead.
            if (VGAType == true)//MS
            {
                strBuiltInMode = (string)TryFindResource("MSHybridItem");

                lbl_gw_content.Text = strBuiltInMode + " " + strSwitchMode;
            }
            else
            {
                string strDiscreteMode = (string)TryFindResource("DiscreteItem");

                lbl_gw_content.Text = strDiscreteMode + " " + strSwitchMode;
            }

        }

        public bool GetPNPDeviceName(string strSQL_where)
        {
            // Null or empty input lists every entity. Otherwise backslashes are doubled and single
            // quotes escaped so the text fits inside the quoted LIKE pattern, which matches any
            // name that contains it.
            if (string.IsNullOrEmpty(strSQL_where))
                strSQL_where = "SELECT Name FROM Win32_PnPEntity";
            else
                strSQL_where = "SELECT Name FROM Win32_PnPEntity where Name like '%" + strSQL_where.Replace("\\", "\\\\").Replace("'", "\\'") + "%'";

            try
            {
                using (ManagementObjectSearcher search = new ManagementObjectSearcher("root\\CIMV2", strSQL_where))
                {
                    // The first record returns true, while no match or any exception gives false.
                    foreach (ManagementObject record in search.Get())
                    {
                        return true;
                    }
                }
            }
            catch { }

            return false;
        }


    }
}
