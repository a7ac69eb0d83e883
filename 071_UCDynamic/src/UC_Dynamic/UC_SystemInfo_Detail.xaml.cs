/*
 * On load, fills two text blocks with the localized BIOS version and release-date labels, each
 * followed by " : " and its value from DataCenter.PlatformInfo.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_SystemInfo_Detail.xaml
    /// </summary>
    public partial class UC_SystemInfo_Detail : UserControl
    {
        public UC_SystemInfo_Detail()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Show BIOS release date & version.
            txt_BIOS_Version.Text = (this.TryFindResource("T_Support_BIOS_Ver") as string) + " : " + DataCenter.PlatformInfo.BIOS_Ver;
            // A missing resource key yields null from the as cast, and concatenation treats null
            // as empty, so only " : " and the value are shown.
            txt_BIOS_Release.Text = (this.TryFindResource("T_Support_BIOS_Release") as string) + " : " + DataCenter.PlatformInfo.BIOS_BuildDate;
        }
    }
}
