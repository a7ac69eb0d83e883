/*
 * Provides an attached bool property that, when set true on a Popup, moves keyboard focus into the
 * popup's child once the child becomes visible and returns focus to the previously focused element
 * when the popup closes. The property-changed callback adds Loaded and Closed handlers to the
 * popup, and the Loaded handler in turn subscribes to the child's IsVisibleChanged.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace UC_Dynamic
{
    public class PopupAllowKeyboardInput
    {
        /// <summary>
        /// Defaults to false, and the callback runs only on an actual change, so a popup gets
        /// handlers only once the value is set true.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
                DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(PopupAllowKeyboardInput), new PropertyMetadata(false, new PropertyChangedCallback(IsEnabledChanged)));

        public static void SetIsEnabled(DependencyObject d, bool value)
        {
            d.SetValue(IsEnabledProperty, value);
        }

        public static bool GetIsEnabled(DependencyObject d)
        {
            return (bool)d.GetValue(IsEnabledProperty);
        }

        private static void IsEnabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs ea)
        {
            // The cast requires the property to be attached to a Popup; on any other element it
            // throws InvalidCastException.
            var popup = (Popup)sender;
            var isEnabled = (bool)ea.NewValue;
            EnableKeyboardInput(popup, isEnabled);
        }

        private static void EnableKeyboardInput(Popup popup, bool enable)
        {
            // Only true does anything; setting the property back to false leaves handlers already
            // added in place.
            if (enable)
            {
                // Shared by both closures, so Closed restores the element that had focus when the
                // child became visible; it stays null if the child never did.
                IInputElement previousFocusedElement = null;
                DependencyPropertyChangedEventHandler visibleHandler = delegate
                {
                    if (popup.Child.IsVisible)
                    {
                        previousFocusedElement = Keyboard.FocusedElement;
                        Keyboard.Focus(popup.Child);
                    }
                };
                popup.Loaded += delegate
                {
                    // Focusable must be true for Keyboard.Focus to land on the child.
                    popup.Child.Focusable = true;
                    // Removing before adding keeps a single subscription when Loaded fires more
                    // than once.
                    popup.Child.IsVisibleChanged -= visibleHandler;
                    popup.Child.IsVisibleChanged += visibleHandler;
                };
                popup.Closed += delegate
                {
                    Keyboard.Focus(previousFocusedElement);
                };
            }
        }
    }
}
