/*
 * Declares a small data class nested in the UC_GK7080 control, with a parameterless constructor
 * and one settable string property.
 */
using System.Runtime.Remoting.Contexts;
using System.Security.Cryptography;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Binding = System.Windows.Data.Binding;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using Grid = System.Windows.Controls.Grid;
using Image = System.Windows.Controls.Image;
using ListBox = System.Windows.Controls.ListBox;
using ListBoxItem = System.Windows.Controls.ListBoxItem;
using MessageBox = System.Windows.MessageBox;
using RadioButton = System.Windows.Controls.RadioButton;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;
using UserControl = System.Windows.Controls.UserControl;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Interaction logic for UC_GK7080.xaml
    /// </summary>
    public partial class UC_GK7080 : UserControl
    {
        /// <summary>
        /// Because the class is nested, outside code names it UC_GK7080.ComboData. The same-shaped
        /// class nested in UC_GM08 is a different type, and neither converts into the other.
        /// </summary>
        public class ComboData
        {
            public ComboData()
            {
            }
            /// <summary>
            /// Auto-property with no initializer, so Value is null until assigned.
            /// </summary>
            public string Value { get; set; }
        }
    }
}
