/*
 * Once loaded, shows the BIOS version and build date from DataCenter.PlatformInfo, each prefixed
 * by a label looked up from resources.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Support
{
    /// <summary>
    /// UC_SystemInfo_Detail.xaml 的互動邏輯
    /// </summary>
    public partial class UC_SystemInfo_Detail : UserControl
    {
        public UC_SystemInfo_Detail()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // If the resource key is missing or not a string, the label becomes null and
            // concatenates as empty, leaving just " : value".
            txt_BIOS_Version.Text = (this.TryFindResource("T_Support_BIOS_Ver") as string) + " : " + DataCenter.PlatformInfo.BIOS_Ver;
            txt_BIOS_Release.Text = (this.TryFindResource("T_Support_BIOS_Release") as string) + " : " + DataCenter.PlatformInfo.BIOS_BuildDate;

        }
    }
}
