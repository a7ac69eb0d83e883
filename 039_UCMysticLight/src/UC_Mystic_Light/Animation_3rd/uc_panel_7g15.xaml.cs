/*
 * Shows a fixed case picture: once the XAML is built, the constructor points the bg image element
 * at one packed PNG resource.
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
    /// UC_Panel_7G15.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7G15 : UserControl
    {
        public UC_Panel_7G15()
        {
            this.InitializeComponent();
            try
            {
                // Any exception from building the URI or loading the bitmap is swallowed, so bg
                // keeps whatever source the XAML gave it.
                this.bg.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_Case/7G15.png")); ;
            }
            catch { }

        }
    }
}
