/*
 * Backs one client row in the parental-control filter list. setValue stores the MAC and name and
 * shows them as "name (mac)". The delete button hands this row to the owning filters control as
 * the sender. The first click on the on/off check box changes flag from -1 to 2.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_ParentControlFilter_Child.xaml 的互動邏輯
    /// </summary>
    public partial class FENRAVIKRouter_ParentControlFilter_Child : UserControl
    {
        public NorraNor_MainWindow MainWindow;
        public FENRAVIKRouter_ParentalControl_Filters FiltersParent;
        /// <summary>
        /// Starts at -1 until something sets it; the on/off click handler only ever writes 2 here.
        /// </summary>
        public int flag = -1;
        public int index = -1;
        string mac = "";
        string name = "";
        public FENRAVIKRouter_ParentControlFilter_Child(FENRAVIKRouter_ParentalControl_Filters _FiltersParent)
        {
            this.InitializeComponent();

            FiltersParent = _FiltersParent;
        }
        public string getMac()
        {
            return mac;
        }
        public string getName()
        {
            return name;
        }
        public void setValue(string _mac, string _name)
        {
            this.mac = _mac;
            this.name = _name;

            this.tb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_ClientName.Text = name + " (" + mac + ")";
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Delete_Click(object sender, RoutedEventArgs e)
        {
            this.FiltersParent.Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Delete_Click(this, null);
        }

        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_OnOff_Click(object sender, RoutedEventArgs e)
        {
            // Only the unset value -1 becomes 2; later clicks, or a flag already set to another
            // value, leave it unchanged.
            if (this.flag == -1)
                this.flag = 2;
        }
    }
}
