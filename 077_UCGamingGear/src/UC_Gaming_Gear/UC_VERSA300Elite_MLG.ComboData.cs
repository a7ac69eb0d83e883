/*
 * Adds a nested class to the partial user control; each instance of it holds one string that can
 * be read and set through Value.
 */
using CS_CommonAPI;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSA300Elite_MLG.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSA300Elite_MLG : UserControl
    {


        public class ComboData
        {
            /// <summary>
            /// Value is null until it is assigned, and any string is accepted.
            /// </summary>
            public string Value { get; set; }
        }
    }
}
