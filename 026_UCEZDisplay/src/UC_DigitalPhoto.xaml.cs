/*
 * Runs a collapsible panel that picks a folder. i_BtnStatus switches between 0 and 1. The expand
 * button swaps the button style and sets the panel height to 302 or 85. The browse button copies
 * the chosen folder path into tb_DigitalPath.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_EZ_Display
{
    /// <summary>
    /// UC_DigitalPhoto.xaml 的互動邏輯
    /// </summary>
    public partial class UC_DigitalPhoto : UserControl
    {
        /// <summary>
        /// Starts at 0, meaning collapsed. Each click moves it between 0 and 1.
        /// </summary>
        int i_BtnStatus;

        public UC_DigitalPhoto()
        {
            InitializeComponent();
        }

        private void Btn_Extend_Click(object sender, RoutedEventArgs e)
        {
            if (i_BtnStatus < 1)
            {
                Btn_Extend.Style = TryFindResource("Style_EZDisplay_Collapse_Btn") as Style;
                this.Height = 302;

                i_BtnStatus++;
            }
            else
            {
                Btn_Extend.Style = TryFindResource("Style_EZDisplay_Expand_Btn") as Style;
                this.Height = 85;

                i_BtnStatus--;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog())
            {
                fbd.Description = "select folder";
                fbd.ShowNewFolderButton = true;

                // If the dialog is cancelled, the text box keeps its previous path.
                if(fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string path = fbd.SelectedPath;
                    tb_DigitalPath.Text = path;
                }
            }
        }
    }
}
