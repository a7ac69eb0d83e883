/*
 * A WPF panel that loads its XAML, then finds its entry in the shared light object list by
 * application token.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

namespace UC_Mystic_Light.Animation
{
    public partial class UC_Panel_ACOdysseyKB : UserControl
    {
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        private System.Windows.Style StyleResource;
        private int SleepTime = 10;

        private string token = "";
        private int lightobj_index;

        public UC_Panel_ACOdysseyKB(string _token)
        {
            this.InitializeComponent();
            this.token = _token;
            // This runs after the token is stored because the lambda reads the field. FindIndex
            // gives -1 when no entry matches.
            lightobj_index = MainData.lightobjEx_list.FindIndex(x => x.application_token == token);
        }
        
    }
}
