using System.Diagnostics.CodeAnalysis;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

// ReSharper disable once CheckNamespace
namespace UC_Dynamic
{
    /// <inheritdoc cref="UserControl" />
    /// <summary>
    ///     UC_GM6070.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM6070 {
        /// <summary>
        /// Item type shown as an entry in this control's drop-down lists; Value holds the entry's
        /// text.
        /// </summary>
        public class ComboData {
            public string Value { get; set; }
        }
    }
}
