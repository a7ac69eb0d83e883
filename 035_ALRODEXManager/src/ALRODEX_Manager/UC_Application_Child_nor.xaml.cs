/*
 * Shows one application as a row with its icon, name, a priority combo box and a transmit
 * speed-limit item. The constructor turns the stored DSCP value into a combo index, fills the
 * combo from a string-array resource and adds the speed-limit child. User changes are logged and
 * written through DataCenter.SetRegKey under "NetQos" as comma-separated strings that start with
 * the application name. The bInit flag makes the handlers ignore programmatic changes made during
 * construction, reset or a refill, and switchInitType lets callers toggle it.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace ALRODEX_Manager
{
    /// <summary>
    /// UC_Application_Child_nor.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Application_Child_nor : UserControl
    {
        /// <summary>
        /// Holds a combo index (0–6), not a DSCP code: 0–4 follow the enum order, 5 is Default and
        /// 6 stands for a stored value of -1.
        /// </summary>
        private int currentDSCPLevel = 5;
        public int index = -1;
        private AlroDexMainWindow ThisMainWindow;
        /// <summary>
        /// Stays false until the constructor finishes; while it is false the priority, speed-limit
        /// and refill handlers do nothing.
        /// </summary>
        private bool bInit;

        private string sModuleName = "";

        /// <summary>
        /// Static, so every row shares it; each constructor sets it to 110, the same step used for
        /// the row margin.
        /// </summary>
        public static double dHeight_UC_Application_Child { get; protected set; }

        /// <summary>
        /// These are the DSCP codes written to the setting; CheckDSCPIndex maps combo indexes 0–5
        /// to them in declaration order.
        /// </summary>
        private enum enum_numberDSCP
        {
            InstantMessage = 40,
            VideoConferencing = 32,
            Gaming = 24,
            Video = 16,
            Browser = 8,
            Default = 0,
        };

        public UC_Application_Child_nor(int _index, AlroDexMainWindow _MainWindow, string _sModuleName, string _sFileName, int _DSCP, UInt64 _TxLimit, bool _bSpeed)
        {
            InitializeComponent();

            ThisMainWindow = _MainWindow;
            ThisMainWindow = _MainWindow;
            sModuleName = _sModuleName;

            dHeight_UC_Application_Child = 110;

            index = _index;
            // Rows are stacked by top margin, e.g. index 3 gives a top offset of 330.
            this.Margin = new Thickness(0, index * 110, 0, 0);

            this.tk_App_Name.Text = _sModuleName;

            this.Cv_App_Icon.Background = new ImageBrush(GetIcon(_sFileName));

            // For example, _DSCP 24 selects index 2, -1 selects index 6, and any unlisted value
            // such as 46 falls back to index 5.
            switch (_DSCP)
            {
                case (int)enum_numberDSCP.InstantMessage: { currentDSCPLevel = 0; break; }
                case (int)enum_numberDSCP.VideoConferencing: { currentDSCPLevel = 1; break; }
                case (int)enum_numberDSCP.Gaming: { currentDSCPLevel = 2; break; }
                case (int)enum_numberDSCP.Video: { currentDSCPLevel = 3; break; }
                case (int)enum_numberDSCP.Browser: { currentDSCPLevel = 4; break; }
                default:
                    {
                        if (_DSCP == -1)
                            currentDSCPLevel = 6;
                        else
                            currentDSCPLevel = 5;
                        break;
                    }
            }
            // The resource must be a string array with at least seven entries, or the cast or the
            // indexing below throws.
            string[] CB_Word = (string[])ThisMainWindow.FindResource("Str_cb_App_DSCP_number");

            this.cb_App_Priority.Items.Add(CB_Word[0]);
            this.cb_App_Priority.Items.Add(CB_Word[1]);
            this.cb_App_Priority.Items.Add(CB_Word[2]);
            this.cb_App_Priority.Items.Add(CB_Word[3]);
            this.cb_App_Priority.Items.Add(CB_Word[4]);
            this.cb_App_Priority.Items.Add(CB_Word[5]);
            this.cb_App_Priority.Items.Add(CB_Word[6]);

            // This raises SelectionChanged, but bInit is still false, so nothing is written.
            this.cb_App_Priority.SelectedIndex = currentDSCPLevel;

            /*
             * 2023/12/22
             * Get Limit Tx num,if > 0 apply Limit.
             * 
             * 2023/12/30
             * Add optional speed limit bar
             */
            if (_bSpeed)
                this.Cv_App_Speed_Limit_tx.Children.Add(new UC_Application_Speed_Limit_Item(new EventHandler(this.Speed_Limit_Tx_Handler), Convert.ToInt64(_TxLimit)*1000));
            else
                this.Cv_App_Speed_Limit_tx.Children.Add(new UC_Application_Speed_Limit_Item(new EventHandler(this.Speed_Limit_Tx_Handler), -1));

            // The speed-limit child got _TxLimit times 1000 (5 becomes 5000), or -1 when _bSpeed
            // is false. Enabling bInit only now keeps the initial events of the combo and that
            // child from saving settings.
            bInit = true;
        }
        /// <summary>
        /// The sender is converted to Int64 and read as the limit value, not as a control.
        /// </summary>
        void Speed_Limit_Tx_Handler(System.Object sender, System.EventArgs e)
        {
            if (bInit)
            { 
                // Zero and positive values are saved as a limit, and a negative value clears it.
                if (Convert.ToInt64(sender) > 0 || Convert.ToInt64(sender) == 0)
                {
                    // The value is multiplied by 8, e.g. 5000 becomes "App,TxLimit,40000".
                    string sConfig = this.tk_App_Name.Text + "," + "TxLimit" + "," + (Convert.ToInt64(sender) * 8).ToString();
                    Log.LibLogWriter("reg TxLimit: " + sConfig, false);
                    DataCenter.SetRegKey("NetQos", sConfig);
                }
                else
                {
                    // An empty value after "TxLimit" clears the limit for this application.
                    string sConfig = this.tk_App_Name.Text + "," + "TxLimit" + "," + string.Empty;
                    Log.LibLogWriter("Clearn reg TxLimit: " + sConfig, false);
                    DataCenter.SetRegKey("NetQos", sConfig);
                }            
            }
        }
        /// <summary>
        /// 2024/1/3
        /// Set Default 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Send_App_Reset_Item_Click_Handler(object sender, System.EventArgs e)
        {
            // Reset does nothing while the page status is -1; status 1 selects index 5 and empties
            // the limit text, and status 2 selects index 6.
            if (ThisMainWindow._UC_EntryInterface._UC_Application_nor_Page.iStatusType == -1)
                return;

            // Clearing bInit makes this control's handlers skip the changes made below.
            bInit = false;

            if (ThisMainWindow._UC_EntryInterface._UC_Application_nor_Page.iStatusType == 1)
            {
                cb_App_Priority.SelectedIndex = 5;
                (Cv_App_Speed_Limit_tx.Children[0] as UC_Application_Speed_Limit_Item).tb_App_Speed_Limit.Text = "";
            }
            else if (ThisMainWindow._UC_EntryInterface._UC_Application_nor_Page.iStatusType == 2)
                cb_App_Priority.SelectedIndex = 6;
            
            bInit = true;
        }
        /// <summary>
        /// 2024/1/17
        /// Don't need this function now.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Send_Advanced_Mode_Click_Handler(object sender, System.EventArgs e)
        { }
        /// <summary>
        /// 2024/1/3
        /// Filter unwanted init action.
        /// </summary>
        /// <param name="_type"></param>
        public void switchInitType(Boolean _type)
        {
            // Passing false stops the handlers from saving settings until true is passed again.
            bInit = _type;
        }

        /// <summary>
        /// Uses the icon linked to the file when it exists, otherwise the generic application icon;
        /// any exception also falls back to the generic icon.
        /// </summary>
        private ImageSource GetIcon(string fileName)
        {
            try
            {
                if (System.IO.File.Exists(fileName))
                {
                    Icon sysicon = Icon.ExtractAssociatedIcon(fileName);

                    return Imaging.CreateBitmapSourceFromHIcon(sysicon.Handle, new Int32Rect(0, 0, sysicon.Width, sysicon.Height), BitmapSizeOptions.FromEmptyOptions());
                }
                else
                {
                    Icon sysicon = SystemIcons.Application;

                    return Imaging.CreateBitmapSourceFromHIcon(sysicon.Handle, new Int32Rect(0, 0, sysicon.Width, sysicon.Height), BitmapSizeOptions.FromEmptyOptions());
                }
            }
            catch
            {
                Icon sysicon = SystemIcons.Application;

                return Imaging.CreateBitmapSourceFromHIcon(sysicon.Handle, new Int32Rect(0, 0, sysicon.Width, sysicon.Height), BitmapSizeOptions.FromEmptyOptions());
            }
        }

        private void cb_App_Priority_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bInit)
            {
                // The user's choice is saved only while the page status is -1, the same state in
                // which Reset does nothing.
                if (ThisMainWindow._UC_EntryInterface._UC_Application_nor_Page.iStatusType == -1)
                {
                    ComboBox currentSelected = sender as ComboBox;

                    if (currentSelected != null)
                    {
                        // SelectedIndex is -1 when the combo is cleared; that value is not stored,
                        // and CheckDSCPIndex returns early for it.
                        if (currentSelected.SelectedIndex >= 0)
                            currentDSCPLevel = currentSelected.SelectedIndex;
                        CheckDSCPIndex(currentSelected.SelectedIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Turns a combo index back into a DSCP code, e.g. 3 writes "App,16", 6 writes "App,-1",
        /// and any index above 6 (such as 99) writes the Default code 0. It also sends an action
        /// string such as "Lan Manager_Priority_Set_App_3".
        /// </summary>
        private void CheckDSCPIndex(int index)
        {
            if (index < 0)
                return;

            string currentAppName = this.tk_App_Name.Text;

            string sConfig = "";

            switch (index)
            {
                case 0: { sConfig = currentAppName + "," + ((int)enum_numberDSCP.InstantMessage).ToString(); break; }
                case 1: { sConfig = currentAppName + "," + ((int)enum_numberDSCP.VideoConferencing).ToString(); break; }
                case 2: { sConfig = currentAppName + "," + ((int)enum_numberDSCP.Gaming).ToString(); break; }
                case 3: { sConfig = currentAppName + "," + ((int)enum_numberDSCP.Video).ToString(); break; }
                case 4: { sConfig = currentAppName + "," + ((int)enum_numberDSCP.Browser).ToString(); break; }
                case 5: { sConfig = currentAppName + "," + ((int)enum_numberDSCP.Default).ToString(); break; }
                case 6: { sConfig = currentAppName + "," + (-1).ToString(); break; }
                default: { sConfig = currentAppName + "," + ((int)enum_numberDSCP.Default).ToString(); break; }
            }

            Log.LibLogWriter("reg Qos setting: " + sConfig, false);
            DataCenter.SetRegKey("NetQos", sConfig);
            DataCenter.SendToActionData("Lan Manager_Priority_Set_" + currentAppName + "_" + index.ToString());
        }

        /// <summary>
        /// Refills the combo from the resource each time the data context changes while bInit is
        /// true.
        /// </summary>
        private void Cb_App_Priority_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (bInit)
            {
                // Clearing the items fires SelectionChanged with index -1; clearing bInit first
                // keeps that from being handled.
                bInit = false;

                cb_App_Priority.Items.Clear();

                string[] CB_Word = (string[])ThisMainWindow.FindResource("Str_cb_App_DSCP_number");

                this.cb_App_Priority.Items.Add(CB_Word[0]);
                this.cb_App_Priority.Items.Add(CB_Word[1]);
                this.cb_App_Priority.Items.Add(CB_Word[2]);
                this.cb_App_Priority.Items.Add(CB_Word[3]);
                this.cb_App_Priority.Items.Add(CB_Word[4]);
                this.cb_App_Priority.Items.Add(CB_Word[5]);
                this.cb_App_Priority.Items.Add(CB_Word[6]);

                // Shows the level read at construction, or the last choice saved by the user.
                this.cb_App_Priority.SelectedIndex = currentDSCPLevel;
                bInit = true;
            }
        }

        /// <summary>
        /// 2024/1/21
        /// init
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ch_App_Priority_SetAuto_Checked(object sender, RoutedEventArgs e)
        {
            // Passing 99 saves the Default code 0 without the bInit and status checks, while
            // currentDSCPLevel keeps the earlier choice.
            this.br_App_Priority_Mask.Visibility = Visibility.Visible;
            CheckDSCPIndex(99);
        }
        /// <summary>
        /// 2024/1/21
        /// open
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ch_App_Priority_SetAuto_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking only hides the mask; no setting is written again.
            this.br_App_Priority_Mask.Visibility = Visibility.Hidden;
        }
    }
}
