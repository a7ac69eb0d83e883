/*
 * Declares a partial WPF user control, also implementing IComponentConnector, that holds a Style
 * reference and a boolean flag.
 */
namespace UC_Mystic_Light.Animation_3rd
{
	using System.Diagnostics.CodeAnalysis;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Ink;
	using System.Windows.Media.Animation;
	using System.Windows.Shapes;
	using Point = System.Windows.Point;

	/// <summary>
	/// UC_Panel_GK50ELITE
	/// </summary>
	public partial class UC_Panel_GK50ELITE : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
	{
		/// <summary>
		/// Starts as null until assigned.
		/// </summary>
		private Style StyleResource;
		
		/// <summary>
		/// Defaults to false.
		/// </summary>
		private bool bCustSel;

	}
}
