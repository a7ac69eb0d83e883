/*
 * Yes/no warning window that is localized and themed from constructor arguments and reports the
 * user's choice through DialogResult and IsYes. The constructor applies the given LCID and theme
 * after loading the XAML, then hooks LocationChanged so that moving this window also repositions
 * the first window in the application's collection. Each button sets IsYes, sets DialogResult and
 * closes the window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    /// <summary>
    /// W_WarningMessages.xaml 的互動邏輯
    /// </summary>
    public partial class W_WarningMessages : Window, INotifyPropertyChanged
    {
        bool _isYes = false;
        /// <summary>
        /// Holds the button pressed: true after Yes, false after No, and false if the window closes
        /// without either.
        /// </summary>
        public bool IsYes
        {
            get
            {
                return _isYes;
            }
            set
            {
                _isYes = value;
                OnPropertyChanged("IsInstalling");
            }
        }

        /// <summary>
        /// property changed event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        /// <summary>
        /// The event field starts with an empty delegate, so it is never null and can be raised
        /// without a null check.
        /// </summary>
        protected virtual void OnPropertyChanged(string prop)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        public W_WarningMessages(bool LightTheme, uint LCID)
        {
            // InitializeComponent runs first so the XAML elements exist before the language and
            // layout helpers act on this window.
            InitializeComponent();
            NB_Support.Localization.ChangeToSelectedLanguage(this, LCID);
            NB_Support.Layout.ChangeToSelectedLayout(this, LightTheme);
            LocationChanged += Window_LocationChanged;
        }
        void Window_LocationChanged(object sender, EventArgs e)
        {
            // Application.Current.Windows lists the application's open windows; the break means
            // only the first one is moved to this window's Top and Left, and that first one may be
            // this window itself.
            foreach (Window item in System.Windows.Application.Current.Windows)
            {
                item.Top = Top;
                item.Left = Left;
                break;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        internal void ShowContent(bool ShowAnimation, bool ShowProgressStr, string Str, bool ShowQA)
        {
        }

        private void Btn_Yes_Click(object sender, RoutedEventArgs e)
        {
            IsYes = true;
            // Setting DialogResult is valid only for a window opened with ShowDialog, where it
            // already closes the window; otherwise WPF throws InvalidOperationException.
            this.DialogResult = true;
            this.Close();
        }

        private void Btn_No_Click(object sender, RoutedEventArgs e)
        {
            IsYes = false;
            this.DialogResult = false;
            this.Close();
        }
    }
}
