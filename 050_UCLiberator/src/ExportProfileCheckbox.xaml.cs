/*
 * Shows one checkbox row in the profile export list. The ProfileName setter writes the name
 * straight into the label, and checking the box grows the control from 80 to 250 units to show a
 * description box. That text box uses a separate caret element, which the selection handler moves
 * to the text caret's position. The focus handlers swap the box's background between transparent
 * and a hint-text brush taken from resources.
 */
using CS_CommonAPI;
using System;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Liberator
{
    /// <summary>
    /// ExportProfileCheckbox.xaml 的互動邏輯
    /// </summary>
    public partial class ExportProfileCheckbox : UserControl
    {
        public Guid ProfileID = Guid.Empty;
        private string _ProfileName = "Profile Name";
        public string ProfileName
        {
            get { return _ProfileName; }
            set
            {
                _ProfileName = value;
                ExportProfileName_Textblock.Content = _ProfileName;
            }
        }

        public ExportProfileCheckbox()
        {
            InitializeComponent();

            // Setting the control as its own DataContext lets its XAML bind to its own members
            // without a separate view model.
            this.DataContext = this;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;


        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String propertyName = null)
        {
            // The caller's member name is filled in automatically, so a property setter can call
            // this with no argument.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.Description_Caret.Visibility = Visibility.Visible;
            this.Description_Textbox.Background = new SolidColorBrush(Colors.Transparent);
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            this.Description_Caret.Visibility = Visibility.Hidden;
            // The hint brush comes back only when the box is empty on losing focus, so typed text
            // keeps the transparent background set in TextBox_GotFocus.
            if (this.Description_Textbox.Text == "" || this.Description_Textbox.Text == null)
                this.Description_Textbox.Background = (VisualBrush)this.FindResource("Liberator_Style_ExportFolderDescription_TextBox_HintText");
        }

        private void ExportFolderDeveloperTextbox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void ExportFolderDeveloperTextbox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            this.MoveCustomCaret(this.Description_Caret, this.Description_Textbox, 0, 0);
        }

        #region Function
        private void MoveCustomCaret(Border Caret, TextBox textBlock, double XMove = 0, double Ymove = 0)
        {
            try
            {
                // GetRectFromCharacterIndex returns Rect.Empty, whose coordinates are positive
                // infinity, when no layout is available. The checks below leave the caret where it
                // was in that case.
                Point CursorPosition = textBlock.GetRectFromCharacterIndex(textBlock.CaretIndex).Location;
                if (!double.IsInfinity(CursorPosition.X + XMove))
                {
                    Canvas.SetLeft(Caret, CursorPosition.X + XMove);
                }
                if (!double.IsInfinity(CursorPosition.Y + Ymove))
                {
                    Canvas.SetTop(Caret, CursorPosition.Y + Ymove);
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("MoveCustomCaret", ex);
            }
        }
        #endregion

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            this.Description_Border.Visibility = Visibility.Visible;
            // 250 leaves room for Description_Border; the unchecked handler hides it and restores
            // 80.
            this.Height = 250;
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            this.Description_Border.Visibility = Visibility.Hidden;
            this.Height = 80;
        }
    }
}
