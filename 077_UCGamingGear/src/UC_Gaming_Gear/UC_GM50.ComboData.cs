/*
 * Declares a public type nested in the UC_GM50 user control that holds a single settable string,
 * with no logic or validation of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Runtime.Serialization.Json;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.IO;
using System.Windows.Automation.Peers;
using Newtonsoft.Json.Linq;
using Path = System.IO.Path;


namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM50.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM50 : UserControl
    {
        public class ComboData
        {
            /// <summary>
            /// Stays null until assigned, since nothing initializes it.
            /// </summary>
            public string Value { get; set; }
        }
    }
}
