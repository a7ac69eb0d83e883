/*
 * Shows a macro list in a ComboBox and lets the user rename the selected entry in place. Checking
 * the rename CheckBox records the current name, swaps NormalLayer for EditLayer with
 * Border_Disable_RenameMacro shown, and focuses the TextBox, which loads the name on its first
 * focus. An edit ends by save (button, Enter, Tab or unchecking), by cancel, or by the host
 * calling ForceExitEditMode. Each exit builds a MacroRenameEventArgs, restores the normal layer,
 * empties the TextBox and only then raises SaveRequested or CancelRequested. A separate caret
 * element is placed by hand from the TextBox caret index.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Gaming_Gear
{
    public partial class UC_MacroModule : UserControl
    {
        #region Fields
        /// <summary>
        /// Set on entering edit mode and cleared by the first GotFocus, so the TextBox is loaded
        /// with the selected name once per edit and refocusing later keeps what was typed.
        /// </summary>
        private bool _isFirstFocus = false;
        /// <summary>
        /// Name of the selected item when editing began, or empty if nothing was selected or the
        /// item is not a string; it becomes OldName and the fallback for a blank save.
        /// </summary>
        private string _oldNameTemp = string.Empty;

        // 縮放基準尺寸
        public static readonly DependencyProperty OverlayWidthProperty =
            DependencyProperty.Register("OverlayWidth", typeof(double), typeof(UC_MacroModule), new PropertyMetadata(2800.0));

        public static readonly DependencyProperty OverlayHeightProperty =
            DependencyProperty.Register("OverlayHeight", typeof(double), typeof(UC_MacroModule), new PropertyMetadata(1710.0));

        // 自動偏移修正
        public static readonly DependencyProperty OverlayOffsetXProperty =
            DependencyProperty.Register("OverlayOffsetX", typeof(double), typeof(UC_MacroModule), new PropertyMetadata(0.0));

        public static readonly DependencyProperty OverlayOffsetYProperty =
            DependencyProperty.Register("OverlayOffsetY", typeof(double), typeof(UC_MacroModule), new PropertyMetadata(0.0));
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
        /// True only between entering edit mode and SwitchToNormalLayer, which every exit path
        /// calls.
        /// </summary>
        public bool IsEditMode { get; private set; }
        #endregion

        #region Events
        public event System.EventHandler EditModeEntered;
        public event System.EventHandler<MacroRenameEventArgs> SaveRequested;
        public event System.EventHandler<MacroRenameEventArgs> CancelRequested;
        /// <summary>
        /// Re-raised with the ComboBox as sender and its original arguments, not with this control
        /// as sender.
        /// </summary>
        public event SelectionChangedEventHandler MacroSelectionChanged;
        #endregion

        #region Constructor
        public UC_MacroModule()
        {
            InitializeComponent();
        }
        #endregion

        #region Public Methods
        public void ShowOverlay()
        {
            Border_Disable_RenameMacro.Visibility = Visibility.Visible;
        }

        public void HideOverlay()
        {
            Border_Disable_RenameMacro.Visibility = Visibility.Hidden;
        }

        public void SetItemsSource(IEnumerable source)
        {
            ComboBox_MacroSwitch.ItemsSource = source;
        }

        public void SetSelectedIndex(int index)
        {
            ComboBox_MacroSwitch.SelectedIndex = index;
        }

        public int GetSelectedIndex()
        {
            return ComboBox_MacroSwitch.SelectedIndex;
        }

        /// <summary>
        /// Takes the same steps as the cancel button, but returns at once when no edit is open, so
        /// a host may call it on every module without raising a stray CancelRequested.
        /// </summary>
        public void ForceExitEditMode()
        {
            if (!IsEditMode)
                return;

            MacroRenameEventArgs args = new MacroRenameEventArgs
            {
                NewName = TextBox_RenameMacro.Text,
                OldName = _oldNameTemp,
                SelectedIndex = ComboBox_MacroSwitch.SelectedIndex
            };

            SwitchToNormalLayer();
            TextBox_RenameMacro.Text = string.Empty;
            CancelRequested?.Invoke(this, args);
        }
        #endregion

        #region Event Handlers
        private void CheckBox_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            _oldNameTemp = ComboBox_MacroSwitch.SelectedItem as string ?? string.Empty;
            // Set before Focus so that the GotFocus handler for this focus loads the name into the
            // TextBox.
            _isFirstFocus = true;
            IsEditMode = true;
            SwitchToEditLayer();
            TextBox_RenameMacro.Focus();

            // Raised after the edit layer is shown, so the host can close edits open elsewhere.
            EditModeEntered?.Invoke(this, System.EventArgs.Empty);
        }

        public void CheckBox_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking the box commits the edit rather than discarding it.
            Button_RenameMacro_Save_Click(sender, e);
        }

        private void Button_RenameMacro_Save_Click(object sender, RoutedEventArgs e)
        {
            // A blank or whitespace-only entry falls back to the old name; for example, old "Macro
            // 1" with text "   " sends NewName and OldName both as "Macro 1".
            if (string.IsNullOrWhiteSpace(TextBox_RenameMacro.Text))
            {
                TextBox_RenameMacro.Text = _oldNameTemp;
            }

            // Built before the TextBox is cleared below; built afterwards, NewName would always be
            // empty.
            MacroRenameEventArgs args = new MacroRenameEventArgs
            {
                NewName = TextBox_RenameMacro.Text,
                OldName = _oldNameTemp,
                SelectedIndex = ComboBox_MacroSwitch.SelectedIndex
            };

            SwitchToNormalLayer();
            TextBox_RenameMacro.Text = string.Empty;
            // Raised last, so handlers already see IsEditMode false and the normal layer shown.
            SaveRequested?.Invoke(this, args);
        }

        private void Button_RenameMacro_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Unlike save, NewName carries the typed text unchecked, blank included, while OldName
            // keeps the name from entry.
            MacroRenameEventArgs args = new MacroRenameEventArgs
            {
                NewName = TextBox_RenameMacro.Text,
                OldName = _oldNameTemp,
                SelectedIndex = ComboBox_MacroSwitch.SelectedIndex
            };

            SwitchToNormalLayer();
            TextBox_RenameMacro.Text = string.Empty;
            CancelRequested?.Invoke(this, args);
        }

        private void SwitchToEditLayer()
        {
            NormalLayer.Visibility = Visibility.Hidden;
            EditLayer.Visibility = Visibility.Visible;
            Border_Disable_RenameMacro.Visibility = Visibility.Visible;
        }

        private void SwitchToNormalLayer()
        {
            // Clearing the flag here means save, cancel and forced exit all leave edit mode the
            // same way.
            IsEditMode = false;
            EditLayer.Visibility = Visibility.Hidden;
            NormalLayer.Visibility = Visibility.Visible;
            Border_Disable_RenameMacro.Visibility = Visibility.Hidden;
        }

        private void ComboBox_MacroSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MacroSelectionChanged?.Invoke(sender, e);
        }

        private void TextBox_RenameMacro_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_RenameMacro.Visibility = Visibility.Visible;

            if (_isFirstFocus)
            {
                _isFirstFocus = false;
                TextBox_RenameMacro.Text = ComboBox_MacroSwitch.SelectedItem as string ?? string.Empty;
                // Selecting the whole name lets the first keystroke replace it.
                TextBox_RenameMacro.Select(0, TextBox_RenameMacro.Text.Length);
            }

            UpdateMacroCaretPosition();
        }

        private void TextBox_RenameMacro_LostFocus(object sender, RoutedEventArgs e)
        {
            // The drawn caret shows only while the TextBox has focus.
            Caret_RenameMacro.Visibility = Visibility.Hidden;
        }

        private void TextBox_RenameMacro_SelectionChanged(object sender, RoutedEventArgs e)
        {
            UpdateMacroCaretPosition();
        }
        #endregion

        #region Caret Position
        private void UpdateMacroCaretPosition()
        {
            // Returns early while the named elements are not yet assigned.
            if (TextBox_RenameMacro == null || Caret_RenameMacro == null)
                return;

            // Forces layout first so the character rectangle reflects the current text rather than
            // the last measure.
            TextBox_RenameMacro.UpdateLayout();
            var rect = TextBox_RenameMacro.GetRectFromCharacterIndex(TextBox_RenameMacro.CaretIndex);
            System.Windows.Point p = rect.Location;

            // When the TextBox gives no usable rectangle its X is infinite, and the caret falls
            // back to a left of 15; the top is 22 in both branches, so only X follows the text.
            if (double.IsInfinity(p.X))
            {
                Canvas.SetLeft(Caret_RenameMacro, 15);
                Canvas.SetTop(Caret_RenameMacro, 22);
            }
            else
            {
                Canvas.SetLeft(Caret_RenameMacro, p.X);
                Canvas.SetTop(Caret_RenameMacro, 22);
            }
        }
        #endregion

        #region TextBox Restrictions
        private void TextBox_RenameMacro_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter and Tab both commit; marking them handled keeps Tab from moving focus and
            // Enter from reaching the TextBox.
            if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Tab)
            {
                Button_RenameMacro_Save_Click(sender, e);
                e.Handled = true;
            }
        }

        private void TextBox_RenameMacro_PreviewExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // Clipboard commands are stopped in the preview stage, so they never run on the
            // TextBox, whether started by shortcut or otherwise.
            if (e.Command == System.Windows.Input.ApplicationCommands.Paste ||
                e.Command == System.Windows.Input.ApplicationCommands.Copy ||
                e.Command == System.Windows.Input.ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        private void TextBox_RenameMacro_PreviewMouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marked handled so the right-button release goes no further to the TextBox.
            e.Handled = true;
        }
        #endregion
    }

    /// <summary>
    /// Snapshot of an edit taken before the TextBox is cleared; SelectedIndex is the ComboBox index
    /// at that moment, -1 if nothing is selected.
    /// </summary>
    public class MacroRenameEventArgs : System.EventArgs
    {
        public string NewName { get; set; }
        public string OldName { get; set; }
        public int SelectedIndex { get; set; }
    }
}
