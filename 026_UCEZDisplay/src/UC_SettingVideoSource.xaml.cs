/*
 * A collapsible settings panel: one button switches it between a collapsed height of 85 and an
 * expanded height of 315 and swaps the button's style to match. Clicking the local path box opens
 * a dialog for one existing .mp4 file and writes the chosen path into the box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_EZ_Display
{
    /// <summary>
    /// UC_SettingVideoSource.xaml 的互動邏輯
    /// </summary>
    public partial class UC_SettingVideoSource : UserControl
    {
        /// <summary>
        /// Expansion state: 0 means collapsed and 1 means expanded. It starts at 0, so the first
        /// click expands, and each click flips it between these two values.
        /// </summary>
        private int i_BtnStatus;
        public UC_SettingVideoSource()
        {
            InitializeComponent();
        }

        private void Btn_Extend_Click(object sender, RoutedEventArgs e)
        {
            if (this.i_BtnStatus < 1)
            {
                this.Btn_Extend.Style = (this.TryFindResource("Style_EZDisplay_Collapse_Btn") as Style);
                this.Height = 315;
                this.i_BtnStatus += 1;
            }
            else
            {
                this.Btn_Extend.Style = (this.TryFindResource("Style_EZDisplay_Expand_Btn") as Style);
                this.Height = 85;
                this.i_BtnStatus -= 1;
            }
        }

        private void tb_LocalVideoPath_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Title = "Select MP4 Video File",
                Filter = "MP4 Video (*.mp4)|*.mp4",
                DefaultExt = "mp4",
                AddExtension = true,
                Multiselect = false,
                CheckFileExists = true
            };

            // A cancelled dialog leaves the box's Text and Tag unchanged. A successful pick
            // replaces the text and clears the Tag.
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                tb_LocalVideoPath.Text = openFileDialog.FileName;
                tb_LocalVideoPath.Tag = "";
            }
        }
    }
}
