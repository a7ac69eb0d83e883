/*
 * Shows a selectable item whose Rdb element is drawn at half opacity unless it is focused.
 * Hovering raises it to full opacity, and leaving restores the level that IsFocus calls for.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UserControl_CPUTempRdb.xaml 的互動邏輯
    /// </summary>
    public partial class UserControl_CPUTempRdb : UserControl
    {
        private bool IsFocus;
        public UserControl_CPUTempRdb(bool _Focus)
        {
            InitializeComponent();
            this.IsFocus = _Focus;
            if (IsFocus)
            {
                Rdb.Opacity = 1;
            }
            else
            {
                Rdb.Opacity = 0.5;
            }
        }
        /// <summary>
        /// Hover always shows full opacity, whatever the focus.
        /// </summary>
        private void Rdb_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Rdb.Opacity = 1;
        }
        private void Rdb_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (IsFocus)
            {
                Rdb.Opacity = 1;
            }
            else
            {
                Rdb.Opacity = 0.5;
            }
        }


        /// <summary>
        /// Stores the flag and repaints at once. MouseLeave later reads the same flag, so a hovered
        /// item keeps its new level after the mouse leaves.
        /// </summary>
        public void SetFocus(bool focus)
        {
            IsFocus = focus;
            if (IsFocus)
            {
                Rdb.Opacity = 1;
            }
            else
            {
                Rdb.Opacity = 0.5;
            }

        }
    }
}
