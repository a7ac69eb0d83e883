using System.Windows.Controls;

namespace UC_Mystic_Light.Animation
{
  /// <summary>
  /// UC_Panel_ACOdysseyNano.xaml 的互動邏輯
  /// </summary>
  public partial class UC_Panel_ACOdysseyNano : UserControl
  {
  }
}
