/*
 * A voice-mod tile whose only behaviour is marking its border. SetSelected and SetIsMouseOver both
 * write _Border.Tag: "Selected" or "MouseOver" when passed true, and an empty string when passed
 * false. The constructor ignores its token argument, and none of the declared fields is read in
 * this class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UserControl_VoiceModImage.xaml 的互動邏輯
    /// </summary>
    public partial class UserControl_VoiceModImage : UserControl
    {
        LinearGradientBrush brush = new System.Windows.Media.LinearGradientBrush();
        private ImageSource BG_Source = null;
        public string Game_Token = "";
        int iCurrentToken = -1;
        public bool bExist = true;
        public bool bGameModeEvent = false;
        public bool Favorited = false;
        public bool isCustom = false;
        public bool isNew = false;
        public UserControl_VoiceModImage(string token)
        {

            InitializeComponent();
        }

        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
        }

        public void SetSelected(bool bState)
        {
            if (bState)
            {
                _Border.Tag = "Selected";
            }
            else
            {
                _Border.Tag = "";
            }
        }

        /// <summary>
        /// Because both setters share one Tag, SetIsMouseOver(false) also clears a "Selected" mark.
        /// Whichever call runs last decides the tag.
        /// </summary>
        public void SetIsMouseOver(bool bState)
        {
            if (bState)
            {
                _Border.Tag = "MouseOver";
            }
            else
            {
                _Border.Tag = "";
            }
        }


        private void _Border_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        
    }
}
