/*
 * Represents one tile of the app list: the add tile while no icon is set, or an app tile once
 * ICON_Path supplies one. Setting a property updates the buttons and the icon straight away.
 */
using System.Windows.Media;

namespace UC_Base_Module
{
    /// <summary>
    /// UCAddISV.xaml 的互動邏輯
    /// </summary>
    public partial class UCAddISV
    {
        ImageBrush iCON_Path;
        bool isUserPrioirty;
        string isv_Name;
        public string Isv_Name
        {
            get
            {
                return isv_Name;
            }
            set
            {
                isv_Name = value;
            }
        }
        /// <summary>
        /// False sets the delete button to Hidden rather than Collapsed, so it keeps its space in
        /// the layout.
        /// </summary>
        public bool IsUserPrioirty
        {
            get
            {
                return isUserPrioirty;
            }
            set
            {
                if (value)
                {
                    uxDefaultBtn.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    uxDefaultBtn.Visibility = System.Windows.Visibility.Hidden;
                }
                isUserPrioirty = value;
            }
        }


        /// <summary>
        /// Setting an icon collapses the add button, which turns the control into an app tile.
        /// </summary>
        public ImageBrush ICON_Path
        {
            get
            {
                return iCON_Path;
            }
            set
            {
                iCON_Path = value;
                uxAddBtn.Visibility = System.Windows.Visibility.Collapsed;
                Game_ICON.Fill = value;
            }
        }

        public UCAddISV()
        {
            InitializeComponent();
        }
    }
}
