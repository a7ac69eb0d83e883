/*
 * Makes the caller wait while the element's dispatcher works through queued work down to Render
 * priority.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace UC_Dynamic
{
    public static class UiRefresh
    {
        public static void Refresh(this UIElement uiElement)
        {
            // The delegate does nothing; the blocking wait for its turn is the point.
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }

        private static Action EmptyDelegate = delegate { };
    }
}
