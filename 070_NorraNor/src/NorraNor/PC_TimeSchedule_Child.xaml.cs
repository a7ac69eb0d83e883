/*
 * Backs one client row in the time-schedule list, holding its MAC, name, block-time mode and a
 * list of schedule items. setValue and setBlockTime store values and refresh the labels. Edit
 * forwards this row to a MainWindow handler, and Delete forwards it to the time-schedule page
 * through MainWindow._child_ParentalControl_TimeSchedule. The owner sets flag and index.
 */
using GalreLio;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_PC_TimeSchedule_Child.xaml 的互動邏輯
    /// </summary>
    public partial class FENRAVIKRouter_PC_TimeSchedule_Child : UserControl
    {
        public NorraNor_MainWindow MainWindow;
        /// <summary>
        /// -1 by default; the page's Add sets 1 to mark a row not yet deleted-and-recorded.
        /// </summary>
        public int flag = -1;
        /// <summary>
        /// Must equal this row's position in the parent grid, because the page's Delete passes it
        /// to RemoveAt and then renumbers every row.
        /// </summary>
        public int index = -1;
        private string mac = "";
        private string name = "";
        private int iBlockTime = -1;

        /// <summary>
        /// Starts empty; nothing in this class fills it.
        /// </summary>
        public List<GalreLio.schedule_item> schedule = new List<GalreLio.schedule_item>();

        public FENRAVIKRouter_PC_TimeSchedule_Child(NorraNor_MainWindow _MainWindow)
        {
            this.InitializeComponent();

            this.MainWindow = _MainWindow;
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

            this.tb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.Text = name + " (" + mac + ")";
        }

        public int getBlockTime()
        {
            return this.iBlockTime;
        }

        public void setBlockTime(int _iBlockTime)
        {
            this.iBlockTime = _iBlockTime;

            // Values other than 0, 1 or 2 are stored but leave the label text unchanged.
            if (iBlockTime == 0)
            {
                this.tb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime.Text = "Disable";
            }
            else if (iBlockTime == 1)
            {
                this.tb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime.Text = "Block Time";
            }
            else if (iBlockTime == 2)
            {
                this.tb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime.Text = "Block All";
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Edit_Click(object sender, RoutedEventArgs e)
        {
            this.MainWindow.Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Edit_Click(this, null);
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Delete_Click(object sender, RoutedEventArgs e)
        {
            // Passes this row as sender, since the page's delete handler casts the sender to read
            // index, flag and MAC.
            this.MainWindow._child_ParentalControl_TimeSchedule.Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Delete_Click(this, null);
        }
    }
}
