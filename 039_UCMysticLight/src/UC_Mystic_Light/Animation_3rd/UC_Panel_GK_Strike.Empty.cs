using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Xml.Serialization;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK_Strike.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GK_Strike : UserControl
    {
    }
}
