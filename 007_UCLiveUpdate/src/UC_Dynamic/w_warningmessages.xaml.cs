/*
 * Modal yes/no warning window. Install closes it with IsYes and DialogResult both true, and Cancel
 * closes it with both false, so a caller using ShowDialog can read either. It localizes and
 * applies a layout when constructed and, whenever it moves, moves one other open window to its
 * position.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using NB_Support;
using static Define_States;




namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for W_WarningMessages.xaml
    /// </summary>
    ///2021/01/20 for UWR BIOS DL tool
    public partial class W_WarningMessages : Window,INotifyPropertyChanged
    {

        private bool _isYes= false;

        /// <summary>
        /// Invokes without a null check, which works because PropertyChanged starts with an empty
        /// delegate.
        /// </summary>
        protected virtual void OnPropertyChanged(String prop)
        {
            this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        public bool IsYes
        {
            set
            {
                _isYes = value;
                OnPropertyChanged("IsInstalling");
            }
            get => _isYes;
        }
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        public W_WarningMessages()
        {
            InitializeComponent();
            NB_Support.Localization.ChangeToCurrentUILanguage(this);
            NB_Support.Layout.ChangeToSelectedLayout(this, true);
            this.LocationChanged += Window_LocationChanged;

        }
        /// <summary>
        /// The loop returns after its first pass, so only the first window in
        /// Application.Current.Windows is moved to this window's Top and Left.
        /// </summary>
        private void Window_LocationChanged(object sender, EventArgs e)
        {
            foreach (Window window in Application.Current.Windows)
            {
                window.Top = this.Top;
                window.Left = this.Left;
                return;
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

        #region Button
        private void Btn_Install_Click(object sender, RoutedEventArgs e)
        {
            IsYes = true;
            // Setting DialogResult requires the window to have been opened with ShowDialog; WPF
            // throws InvalidOperationException otherwise.
            this.DialogResult = true;
            this.Close();
        }

        private void Btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // IsYes is reset to false, so the result read after closing always reflects this
            // click.
            IsYes = false;
            this.DialogResult = false;
            this.Close();

        }
        #endregion
    }
}
