using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// The page's pop-up: one panel at a time, and the answers handed back to the page.
    /// </summary>
    public partial class UC_Duet_PopMessage : UserControl
    {
        public UC_Duet_PopMessage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Mode 0 hides every panel; 1 asks the hotkey letter (Text in the box), 2 the name of a
        /// new profile, 3 shows the information, 4 asks to switch the primary screen, 5 asks to
        /// keep a previewed profile (Text is the countdown message), 6 says no extra screen is
        /// connected.
        /// </summary>
        internal void ShowText(string Text, int Mode)
        {
            stack_input.Visibility = Mode == 1 || Mode == 2 ? Visibility.Visible : Visibility.Collapsed;
            text_info.Visibility = Mode == 3 ? Visibility.Visible : Visibility.Collapsed;
            stack_switchmonitor.Visibility = Mode == 4 ? Visibility.Visible : Visibility.Collapsed;
            stack_preview.Visibility = Mode == 5 ? Visibility.Visible : Visibility.Collapsed;
            text_noscreen.Visibility = Mode == 6 ? Visibility.Visible : Visibility.Collapsed;
            if (Mode == 1 || Mode == 2)
            {
                txt_input.Text = Text;
                text_samename.Visibility = Visibility.Collapsed;
            }
            else if (Mode == 5)
            {
                text_preview.Text = Text;
            }
        }

        internal string GetText()
        {
            return txt_input.Text;
        }

        internal void ProfileNameIsSame()
        {
            text_samename.Visibility = Visibility.Visible;
        }

        internal void ProfileNameIsNotSame()
        {
            text_samename.Visibility = Visibility.Collapsed;
        }

        private void Btn_Yes(object sender, RoutedEventArgs e)
        {
            DataCenter.MainEntry.Btn_Yes(sender, e);
        }

        private void Btn_No(object sender, RoutedEventArgs e)
        {
            DataCenter.MainEntry.Btn_No(sender, e);
        }
    }
}
