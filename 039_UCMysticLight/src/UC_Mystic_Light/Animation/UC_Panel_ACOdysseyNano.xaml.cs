/*
 * Sets up a WPF user control that stores a token and, once built, records where the entry carrying
 * that token sits in the shared MainData.lightobjEx_list.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation
{
    public partial class UC_Panel_ACOdysseyNano : UserControl
    {
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        private Style StyleResource;
        private int SleepTime = 10;
        string token = "";
        int lightobj_index;
        public UC_Panel_ACOdysseyNano(string _token)
        {
            InitializeComponent();
            token = _token;
            // The index is found once here; if no entry's application_token matches, FindIndex
            // yields -1.
            lightobj_index = MainData.lightobjEx_list.FindIndex(x => x.application_token == token);
        }
    }
}
