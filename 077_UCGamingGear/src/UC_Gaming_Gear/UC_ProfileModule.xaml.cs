/*
 * Shows a profile list in a ComboBox with an inline rename mode entered by a rename button. There
 * is no CheckBox here, so an edit ends only by the save button, Enter, Tab, the cancel button or
 * ForceExitEditMode from the host. The captured old name, a first-focus flag and IsEditMode carry
 * state from entry through the TextBox focus handler to the exit handlers. Each exit snapshots a
 * ProfileEventArgs, restores NormalLayer, hides Border_Disable_Rename, empties the TextBox and
 * then raises its event. A separate caret element is positioned by hand from the TextBox caret
 * index.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Gaming_Gear
{
    public partial class UC_ProfileModule : UserControl
    {
        #region Fields
        /// <summary>
        /// True from the rename click until the first GotFocus, so the name is loaded into the
        /// TextBox once per edit and later focus changes leave typed text alone.
        /// </summary>
        private bool _isFirstFocus = false;
        /// <summary>
        /// Selected item text when the edit began, empty for no selection or a non-string item;
        /// used as OldName and as the value restored on a blank save.
        /// </summary>
        private string _oldNameTemp = string.Empty;

        // 縮放基準尺寸
        public static readonly DependencyProperty OverlayWidthProperty =
            DependencyProperty.Register("OverlayWidth", typeof(double), typeof(UC_ProfileModule), new PropertyMetadata(2800.0));

        public static readonly DependencyProperty OverlayHeightProperty =
            DependencyProperty.Register("OverlayHeight", typeof(double), typeof(UC_ProfileModule), new PropertyMetadata(1710.0));

        // 自動偏移修正
        public static readonly DependencyProperty OverlayOffsetXProperty =
            DependencyProperty.Register("OverlayOffsetX", typeof(double), typeof(UC_ProfileModule), new PropertyMetadata(0.0));

        public static readonly DependencyProperty OverlayOffsetYProperty =
            DependencyProperty.Register("OverlayOffsetY", typeof(double), typeof(UC_ProfileModule), new PropertyMetadata(0.0));
        #endregion

        #region Properties
        public double OverlayWidth
        {
            get { return (double)GetValue(OverlayWidthProperty); }
            set { SetValue(OverlayWidthProperty, value); }
        }

        public double OverlayHeight
        {
            get { return (double)GetValue(OverlayHeightProperty); }
            set { SetValue(OverlayHeightProperty, value); }
        }

        public double OverlayOffsetX
        {
            get { return (double)GetValue(OverlayOffsetXProperty); }
            set { SetValue(OverlayOffsetXProperty, value); }
        }

        public double OverlayOffsetY
        {
            get { return (double)GetValue(OverlayOffsetYProperty); }
            set { SetValue(OverlayOffsetYProperty, value); }
        }

        /// <summary>
        /// Set by the rename click, cleared in SwitchToNormalLayer, and checked by
        /// ForceExitEditMode.
        /// </summary>
        public bool IsEditMode { get; private set; }
        #endregion

        #region Events
        public event System.EventHandler EditModeEntered;
        public event System.EventHandler<ProfileEventArgs> SaveRequested;
        public event System.EventHandler<ProfileEventArgs> CancelRequested;
        /// <summary>
        /// Forwards the ComboBox event unchanged, keeping the ComboBox as sender.
        /// </summary>
        public event SelectionChangedEventHandler ProfileSelectionChanged;
        #endregion

        #region Constructor
        public UC_ProfileModule()
        {
            InitializeComponent();
        }
        #endregion

        #region Public Methods
        public void ShowOverlay()
        {
            Border_Disable_Rename.Visibility = Visibility.Visible;
        }

        public void HideOverlay()
        {
            Border_Disable_Rename.Visibility = Visibility.Hidden;
        }

        public void SetItemsSource(IEnumerable source)
        {
            ComboBox_Profile.ItemsSource = source;
        }

        public void SetSelectedIndex(int index)
        {
            ComboBox_Profile.SelectedIndex = index;
        }

        public int GetSelectedIndex()
        {
            return ComboBox_Profile.SelectedIndex;
        }

        /// <summary>
        /// 強制退出編輯模式
        /// </summary>
        public void ForceExitEditMode()
        {
            // With no edit open there is nothing to cancel, so no CancelRequested is raised.
            if (!IsEditMode)
                return;

            ProfileEventArgs args = new ProfileEventArgs
            {
                NewName = TextBox_Rename.Text,
                OldName = _oldNameTemp,
                SelectedIndex = ComboBox_Profile.SelectedIndex
            };

            SwitchToNormalLayer();
            TextBox_Rename.Text = string.Empty;
            // Raised after the reset, so the handler sees the module already back in normal mode.
            CancelRequested?.Invoke(this, args);
        }
        #endregion

        #region Event Handlers
        private void Button_Rename_Click(object sender, RoutedEventArgs e)
        {
            _oldNameTemp = ComboBox_Profile.SelectedItem as string ?? string.Empty;
            // Must be set before Focus so the GotFocus it triggers fills in the name.
            _isFirstFocus = true;
            IsEditMode = true;
            SwitchToEditLayer();
            TextBox_Rename.Focus();

            // 通知 Page 退出其他編輯模式
            EditModeEntered?.Invoke(this, System.EventArgs.Empty);
        }

        private void Button_Rename_Save_Click(object sender, RoutedEventArgs e)
        {
            // Whitespace-only or empty text is replaced by the old name, so a blank save reports
            // NewName equal to OldName.
            if (string.IsNullOrWhiteSpace(TextBox_Rename.Text))
            {
                TextBox_Rename.Text = _oldNameTemp;
            }

            // The snapshot must precede clearing the TextBox, or NewName would always be empty.
            ProfileEventArgs args = new ProfileEventArgs
            {
                NewName = TextBox_Rename.Text,
                OldName = _oldNameTemp,
                SelectedIndex = ComboBox_Profile.SelectedIndex
            };

            SwitchToNormalLayer();
            TextBox_Rename.Text = string.Empty;
            SaveRequested?.Invoke(this, args);
        }

        private void Button_Rename_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel passes the typed text as NewName without the blank check that save applies.
            ProfileEventArgs args = new ProfileEventArgs
            {
                NewName = TextBox_Rename.Text,
                OldName = _oldNameTemp,
                SelectedIndex = ComboBox_Profile.SelectedIndex
            };

            SwitchToNormalLayer();
            TextBox_Rename.Text = string.Empty;
            CancelRequested?.Invoke(this, args);
        }

        private void SwitchToEditLayer()
        {
            NormalLayer.Visibility = Visibility.Hidden;
            EditLayer.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Every exit path calls this, so IsEditMode is reset in one place.
        /// </summary>
        private void SwitchToNormalLayer()
        {
            IsEditMode = false;
            EditLayer.Visibility = Visibility.Hidden;
            NormalLayer.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Hidden;
        }

        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ProfileSelectionChanged?.Invoke(sender, e);
        }

        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_Rename.Visibility = Visibility.Visible;

            if (_isFirstFocus)
            {
                _isFirstFocus = false;
                // Overwrites whatever the TextBox held with the current selection, then selects it
                // all so typing replaces it.
                TextBox_Rename.Text = ComboBox_Profile.SelectedItem as string ?? string.Empty;
                TextBox_Rename.Select(0, TextBox_Rename.Text.Length);
            }

            UpdateCaretPosition();
        }

        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            // Hides the drawn caret whenever the TextBox loses focus.
            Caret_Rename.Visibility = Visibility.Hidden;
        }

        private void TextBox_Rename_SelectionChanged(object sender, RoutedEventArgs e)
        {
            UpdateCaretPosition();
        }
        #endregion

        #region Caret Position
        private void UpdateCaretPosition()
        {
            if (TextBox_Rename == null || Caret_Rename == null)
                return;

            // Layout is updated first so the rectangle for the caret index matches the current
            // text.
            TextBox_Rename.UpdateLayout();
            var rect = TextBox_Rename.GetRectFromCharacterIndex(TextBox_Rename.CaretIndex);
            System.Windows.Point p = rect.Location;

            // An infinite X means no usable rectangle came back; the caret then goes to left 15,
            // top 16, while a found rectangle uses its X with top 21.
            if (double.IsInfinity(p.X))
            {
                Canvas.SetLeft(Caret_Rename, 15);
                Canvas.SetTop(Caret_Rename, 16);
            }
            else
            {
                Canvas.SetLeft(Caret_Rename, p.X);
                Canvas.SetTop(Caret_Rename, 21);
            }
        }
        #endregion

        #region TextBox Restrictions
        private void TextBox_Rename_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter or Tab saves the edit, and handling the key keeps Tab from moving focus away.
            if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Tab)
            {
                Button_Rename_Save_Click(sender, e);
                e.Handled = true;
            }
        }

        private void TextBox_Rename_PreviewExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // Paste, copy and cut are cancelled before the TextBox runs them, so text can only be
            // typed in.
            if (e.Command == System.Windows.Input.ApplicationCommands.Paste ||
                e.Command == System.Windows.Input.ApplicationCommands.Copy ||
                e.Command == System.Windows.Input.ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        private void TextBox_Rename_PreviewMouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The right-button release is consumed here and reaches no further handler.
            e.Handled = true;
        }
        #endregion
    }

    /// <summary>
    /// Carries the new and old names and the ComboBox index as they stood when the edit ended.
    /// </summary>
    public class ProfileEventArgs : System.EventArgs
    {
        public string NewName { get; set; }
        public string OldName { get; set; }
        public int SelectedIndex { get; set; }
    }
}
