/*
 * Shows one entry as a name text block and an icon shape. Each setter stores its value and copies
 * it straight into the matching XAML element, and the getters return the stored field rather than
 * reading the UI.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Base_Module
{
    /// <summary>
    /// Creator_Center_Isv_UC_AMD.xaml 的互動邏輯
    /// </summary>
    public partial class Creator_Center_Isv_UC_AMD : UserControl
    {
        private string isv_Name;

        public string Isv_Name
        {
            get { return isv_Name; }
            set
            {
                isv_Name = value;
                uxisv_NameTB.Text = isv_Name;
            }
        }

        private ImageBrush iCON_Path;

        public ImageBrush ICON_Path
        {
            get { return iCON_Path; }
            set
            {
                // The same brush reference is stored and used as the fill, so later changes to
                // that brush show in the icon.
                iCON_Path = value;
                Game_ICON.Fill = value;

            } 
        }
        public Creator_Center_Isv_UC_AMD()
        {
            InitializeComponent();
        }
    }
}
