/*
 * Loads the panel background from a file under the 32-bit Program Files folder, choosing the file
 * from the model string in DataCenter.PlatformInfo. Any exception is swallowed, and bg keeps its
 * XAML source.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7E28_2_A620.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7E28_2_A620 : UserControl
    {
        public UC_Panel_7E28_2_A620()
        {
            InitializeComponent();
            try
            {
                string MKT = DataCenter.PlatformInfo.MKT;
                
                var uriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\MSI Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "msi-pro_a620m-b.png"));
                // The A620M-B image is the default. Only a model containing PRO B650M-B, in any
                // letter case, replaces it.
                if (MKT.ToUpper().IndexOf("PRO B650M-B") > -1)
                {
                    uriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\MSI Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "msi-pro_b650m-b.png"));
                }

                // 加载位图，并指定 CacheOption
                BitmapImage bitmap = new BitmapImage();
                // OnLoad reads the file during EndInit, so a missing file throws there and is
                // caught below.
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad; // 加载后立即释放文件句柄
                bitmap.UriSource = uriSource;
                bitmap.EndInit();

                bg.Source = bitmap;
            }
            catch
            {

            }
        }
    }
}
