/*
 * Offers a graphics mode switch confirmation as a window of its own. Setting VGAType rewrites the
 * message label with only the hybrid or discrete mode name, and closing through a button leaves
 * the choice in returnValue. GetPNPDeviceName separately asks WMI whether any Plug and Play device
 * name contains a given text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using UC_Base_Module;
using System.Management;

namespace WPFOSD
{
    /// <summary>
    /// GraphicsSwitchWnd_P.xaml 的互動邏輯
    /// </summary>
    public partial class GraphicsSwitchWnd_P : Window
    {
        public bool returnValue = false;

        public bool bool_TwiceRestart = false;
        private bool vgaType = true;

        public bool VGAType
        {
            get { return vgaType; }
            set
            {
                vgaType = value;
                // Runs on every assignment, even when the value is unchanged.
                loadCurrentXMLFile();
            }
        }

        public bool bool_SetShutdown = true;

        public GraphicsSwitchWnd_P()
        {
            InitializeComponent();
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // This is set before Close so the result is already in place once the window is gone,
            // and only btn_OK gives true.
            returnValue = ((Button)sender).Name == "btn_OK" ? true : false;

            this.Close();
        }

        private void loadCurrentXMLFile()
        {
            if (VGAType == true)//MS
            {
                string strMSHybridMode = (string)TryFindResource("MSHybridItem");

                lbl_gw_content.Text = strMSHybridMode;
            }
            else
            {
                string strDiscreteMode = (string)TryFindResource("DiscreteItem");

                lbl_gw_content.Text = strDiscreteMode;
            }

        }

        public bool GetPNPDeviceName(string strSQL_where)
        {
            // Null or empty input matches every entity, while other text is escaped and wrapped as
            // a contains-match LIKE pattern.
            if (string.IsNullOrEmpty(strSQL_where))
                strSQL_where = "SELECT Name FROM Win32_PnPEntity";
            else
                strSQL_where = "SELECT Name FROM Win32_PnPEntity where Name like '%" + strSQL_where.Replace("\\", "\\\\").Replace("'", "\\'") + "%'";

            try
            {
                using (ManagementObjectSearcher search = new ManagementObjectSearcher("root\\CIMV2", strSQL_where))
                {
                    // Any record means true, while none, or any exception, means false.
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
