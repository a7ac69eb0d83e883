using System.Windows;
using System.Windows.Controls;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// A trigger's bar on the gamepad information page: it shows the trigger's travel, and in the
    /// on-screen-display mode only its value. BarInfoRect is the area the bar takes.
    /// </summary>
    public class TriggerBar : UserControl
    {
        public bool IsOSDMode { get; private set; }

        public Rect BarInfoRect => new Rect(0, 0, ActualWidth, ActualHeight);

        public void Change_OSD_Mode(bool OSDMode)
        {
            IsOSDMode = OSDMode;
            Opacity = OSDMode ? 0.6 : 1.0;
        }
    }
}
