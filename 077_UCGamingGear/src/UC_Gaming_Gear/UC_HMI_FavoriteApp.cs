using System.Windows;
using System.Windows.Controls;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// One application in the HMI panel's favourite list: its icon and name, the shortcut it
    /// starts, and a delete button shown in the list's delete mode. Written from its callers; the
    /// list adds its handlers to _Bor and Btn_Delete_Favorite.
    /// </summary>
    public class UC_HMI_FavoriteApp : UserControl
    {
        public string str_ShortCut_Path = "";

        public readonly Border _Bor = new Border { Width = 92, Height = 92 };

        public readonly Image _Img = new Image { Width = 64, Height = 64 };

        public readonly TextBlock tb_AppName = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, TextTrimming = TextTrimming.CharacterEllipsis };

        public readonly Button Btn_Delete_Favorite = new Button { Content = "×", HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Top };

        public readonly Grid Grid_Delete_Selection = new Grid { Visibility = Visibility.Collapsed };

        public UC_HMI_FavoriteApp()
        {
            _Bor.Child = _Img;
            Grid_Delete_Selection.Children.Add(Btn_Delete_Favorite);
            var panel = new StackPanel();
            panel.Children.Add(_Bor);
            panel.Children.Add(tb_AppName);
            var root = new Grid();
            root.Children.Add(panel);
            root.Children.Add(Grid_Delete_Selection);
            Content = root;
        }
    }
}
