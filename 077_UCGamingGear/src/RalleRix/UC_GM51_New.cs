using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation;
using System.Windows.Markup;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;

namespace UC_Gaming_Gear {
    public partial class UC_GM51_New : UserControl, IComponentConnector {


        public class ComboData
        {
            public string Value { get; set; }
        }
    }
}
