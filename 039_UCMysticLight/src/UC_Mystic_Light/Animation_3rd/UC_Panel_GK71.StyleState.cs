/*
 * Declares two private fields, a Style and a bool flag, on the panel user control.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK71.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GK71 : UserControl
    {
        private Style StyleResource;

        bool bCustSel;
    }
}
