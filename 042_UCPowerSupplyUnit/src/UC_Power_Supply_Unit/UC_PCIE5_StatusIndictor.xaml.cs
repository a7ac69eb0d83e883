/*
 * Declares a status-indicator user control whose state lives entirely in bindable dependency
 * properties: an alert flag, a normal-mode and an alert-mode caption, an integer number, and a
 * background brush for each mode. The code-behind never reads these properties and registers no
 * change callbacks, so setting one only stores the value. Any visual switch between normal and
 * alert appearance has to come from markup that binds to or triggers on them. The constructor only
 * loads that markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// UC_PCIE5_StatusIndictor.xaml 的互動邏輯
    /// </summary>
    public partial class UC_PCIE5_StatusIndictor : UserControl
    {
        #region === AlertMode ===
        /// <summary>
        /// Defaults to false, so a new indicator starts in normal mode until a caller or binding
        /// sets it to true.
        /// </summary>
        public static readonly DependencyProperty IsAlertProperty =
           DependencyProperty.Register(
               nameof(IsAlert),
               typeof(bool),
               typeof(UC_PCIE5_StatusIndictor),
               new PropertyMetadata(false));

        public bool IsAlert
        {
            get => (bool)GetValue(IsAlertProperty);
            set => SetValue(IsAlertProperty, value);
        }
        #endregion

        #region === Normal ===
        /// <summary>
        /// The registered default is shared by every instance that never sets NormalText, so
        /// changing it here changes all such indicators.
        /// </summary>
        public static readonly DependencyProperty NormalTextProperty =
           DependencyProperty.Register(
               nameof(NormalText),
               typeof(string),
               typeof(UC_PCIE5_StatusIndictor),
               new PropertyMetadata("Normal Mode"));

        public string NormalText
        {
            get => (string)GetValue(NormalTextProperty);
            set => SetValue(NormalTextProperty, value);
        }
        #endregion

        #region === AlertText ===
        /// <summary>
        /// Kept separate from NormalText so both captions can be set up front, and switching modes
        /// needs only IsAlert.
        /// </summary>
        public static readonly DependencyProperty AlertTextProperty =
           DependencyProperty.Register(
               nameof(AlertText),
               typeof(string),
               typeof(UC_PCIE5_StatusIndictor),
               new PropertyMetadata("Alert Mode!"));

        public string AlertText
        {
            get => (string)GetValue(AlertTextProperty);
            set => SetValue(AlertTextProperty, value);
        }
        #endregion

        #region === CircleNumber ===
        /// <summary>
        /// The metadata has no validation or coercion, so any int, including negative values, is
        /// accepted and stored as given; the default is 0.
        /// </summary>
        public static readonly DependencyProperty CircleNumberProperty =
           DependencyProperty.Register(
               nameof(CircleNumber),
               typeof(int),
               typeof(UC_PCIE5_StatusIndictor),
               new PropertyMetadata(0));

        public int CircleNumber
        {
            get => (int)GetValue(CircleNumberProperty);
            set => SetValue(CircleNumberProperty, value);
        }
        #endregion

        #region === NormalBackground ===
        /// <summary>
        /// The default is a frozen shared brush from Brushes, so a different colour must be set by
        /// assigning a new brush, not by modifying this one.
        /// </summary>
        public static readonly DependencyProperty NormalBackgroundProperty =
           DependencyProperty.Register(
               nameof(NormalBackground),
               typeof(Brush),
               typeof(UC_PCIE5_StatusIndictor),
               new PropertyMetadata(Brushes.LightGray));

        public Brush NormalBackground
        {
            get => (Brush)GetValue(NormalBackgroundProperty);
            set => SetValue(NormalBackgroundProperty, value);
        }
        #endregion

        #region === AlertBackground ===
        /// <summary>
        /// MistyRose is the default only until a caller assigns another brush; it is also a frozen
        /// shared instance.
        /// </summary>
        public static readonly DependencyProperty AlertBackgroundProperty =
           DependencyProperty.Register(
               nameof(AlertBackground),
               typeof(Brush),
               typeof(UC_PCIE5_StatusIndictor),
               new PropertyMetadata(Brushes.MistyRose));

        public Brush AlertBackground
        {
            get => (Brush)GetValue(AlertBackgroundProperty);
            set => SetValue(AlertBackgroundProperty, value);
        }
        #endregion



        public UC_PCIE5_StatusIndictor()
        {
            // Builds the visual tree from the paired markup, so any element names it defines are
            // usable only after this call.
            InitializeComponent();

            
        }
    }
}
