using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    /// <summary>
    /// The overlay's information page. Its storyboard runs while the host window is shown.
    /// </summary>
    public partial class UC_GameBar : UserControl
    {
        public Storyboard Storyboard_GameBar;

        public UC_GameBar()
        {
            // The language dictionary is merged here; the language command replaces it in place.
            ResourceDictionary MultiLang = new ResourceDictionary();
            try
            {
                MultiLang.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/MultiLang/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                MultiLang.Source = new Uri("pack://application:,,,/UC_GameBar;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
            }
            Application.Current.Resources.MergedDictionaries.Add(MultiLang);

            InitializeComponent();
            Storyboard_GameBar = (Storyboard)Resources["Storyboard_GameBar"];
            Storyboard.SetTarget(Storyboard_GameBar, Grid_GameBar);
            Storyboard_GameBar.Begin();
        }
    }
}
