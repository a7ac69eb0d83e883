using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace UC_Coreliquid
{
    /// <summary>
    /// The P-series page's brightness slider: while dragging it shows the value on the page, and
    /// when the drag ends it sets the brightness (MainWindow_P.SetButtonBrightness).
    /// </summary>
    public partial class UC_Slider_Style_P : UserControl
    {
        public UC_Slider_Style_P()
        {
            InitializeComponent();
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (DataCenter.main_window_p != null)
                DataCenter.main_window_p.SetButtonBrightnessShowValue(Convert.ToInt32(_slider.Value));
        }

        private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (DataCenter.main_window_p != null)
                DataCenter.main_window_p.SetButtonBrightness(Convert.ToInt32(_slider.Value));
        }
    }
}
