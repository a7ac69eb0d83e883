/*
 * Declares a data class nested in the keyboard strike user control; each instance carries one
 * string.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_Strike.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_Strike : UserControl
    {
        /// <summary>
        /// Nested and public, so outside code refers to it as UC_Keyboard_Strike.ComboData.
        /// </summary>
        public class ComboData
        {
            /// <summary>
            /// Null until it is assigned.
            /// </summary>
            public string Value { get; set; }
        }

    }

}
