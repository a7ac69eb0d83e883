/*
 * Holds per-instance state for the keyboard user control as fields only: thread handles, boolean
 * flags, caret geometry, a raw-input device record, a floating OSD window reference and work-area
 * dimensions.
 */
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Markup;
using System.Windows.Threading;
using CommonAPI;


namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_Strike.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_Strike : System.Windows.Controls.UserControl
    {
        #region UC_Loaded & UC_Unloaded
        /*****************************
        *  父載入
        *****************************/
        /*****************************
        *  頁面顯示
        *****************************/
        public Thread Thread_Strike_Unload;
        /// <summary>
        /// The two strike thread fields are public, so code outside this class can reach them;
        /// every other thread handle is private.
        /// </summary>
        public Thread Thread_Strike_load;
        private bool b_return = false;
        private Rect Rect_Caret;
        /// <summary>
        /// Written as System.Windows.Point because the imported System.Drawing namespace declares
        /// its own Point type, while Rect has only the WPF type among these imports.
        /// </summary>
        private System.Windows.Point Point_Caret;
        private bool GetTextBoxFocus;
        private Thread Thread_Profile;
        private int importing = 0;
        private Thread Thread_MouseLeftButtonUp;
        private Thread Thread_ProfileChange;
        private Thread Thread_MacroSave;
        private Thread Thread_Reset;

        private bool bReturn = false;
        private bool IsEdit = false;
        private bool UCLoad = false;
        private bool bReset = false;
        private bool controlbycode = false;
        private Thread Thread_Macro;
        private bool FromShortcutstoMacro = false;
        private bool IsShortcuts = false;
        private RawInputDeviceStruct _RDS;
        private FloatingOSDWindow _osd;
        public double WorkAreaWidth;
        public double WorkAreaHeight;
        private bool Profilechange = false;
        private bool OSDOnOff = false;
        /// <summary>
        /// Because this is a byte, any value stored here lies between 0 and 255.
        /// </summary>
        private byte Transparent;
        private bool bLEDSleepModeSelf;
        #endregion
    }
}
