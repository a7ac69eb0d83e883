/*
 * A user control that places itself by its zero-based index and shows that index as a one-based
 * number.
 */
using System.Drawing;
using System.Net.Http.Headers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Markup;
using static System.Collections.Specialized.BitVector32;
using Brushes = System.Windows.Media.Brushes;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_USB_Device_Child.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FENRAVIKRouter_USB_Device_Child : System.Windows.Controls.UserControl
    {
        public FENRAVIKRouter_USB_Device_Child(NorraNor_MainWindow _MainWindow, int _index)
        {
            // Must run first, since it creates tb_id, which is used below.
            InitializeComponent();

            // Each index step moves the control down 100 units, so index 2 gets a top margin of
            // 200.
            this.Margin = new Thickness(0, 100 * _index, 0, 0);
            // The shown id is one-based, so index 0 displays "1".
            tb_id.Text = (_index + 1).ToString();
        }
    }
}
