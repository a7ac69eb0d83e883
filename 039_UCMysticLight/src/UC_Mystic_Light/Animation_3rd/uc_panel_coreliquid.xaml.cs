/*
 * Shows a cooler picture whose file is picked at run time: the constructor reads the
 * Coreliquid_FanType setting and appends it to the image name, so a value of "1" loads
 * coreliquid1.png.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.ComponentModel;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_Coreliquid.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_Coreliquid : UserControl
    {
        public UC_Panel_Coreliquid()
        {
            this.InitializeComponent();
            // Insert code required on object creation below this point.
            string FanType = MainData.GetRegKey("LED", "Coreliquid_FanType");
            // If the setting is null, string concatenation treats it as empty. Any load failure is
            // swallowed, and bg keeps its XAML source.
            try
            {
                this.bg.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_Fan_Cooling/coreliquid" + FanType + ".png")); ;
            }
            catch { }

        }
    }
}
