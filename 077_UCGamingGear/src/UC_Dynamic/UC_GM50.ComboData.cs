/*
 * Nests a class carrying one settable string, Value, inside the partial UC_GM50 user control.
 */
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GM50.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM50 : UserControl
    {
        public class ComboData
        {
            public string Value { get; set; }
        }
    }
}
