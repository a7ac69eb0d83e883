/*
 * Declares private per-instance state for a WPF user control: a thread reference, five boolean
 * flags, caret geometry and an integer counter, starting at null, false or zero.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Gaming_Gear
{
    public partial class UC_GK50LP_All : System.Windows.Controls.UserControl
    {
        private Thread   Thread_Reset = null;
        private bool     bReturn      = false;
        private bool     IsEdit       = false;
        private bool     _profileMacroModuleInited = false;
        /// <summary>
        /// Rect and Point are structs with no initializer, so both start as their all-zero default
        /// values.
        /// </summary>
        private Rect              Rect_Caret;
        private System.Windows.Point Point_Caret;
        private bool GetTextBoxFocus = false;
        private int importing = 0;
        private bool bReset = false;

        #region 界面元素
























        #endregion
    }
}
