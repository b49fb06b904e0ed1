/*
 * WPF extension helpers: one makes the dispatcher work through its queue before the caller goes
 * on, and the other styles an inline text run.
 */
using System;

using System.Windows;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Documents;

namespace Lorrivan.Core
{
    public static class UI
    {
        #region - Methods - 
        /// <summary>
        /// Refreshes the ui prior to applying next changes.
        /// </summary>
        /// <param name="uiElement">Represents a form or specific user interface element.</param>
        public static void Refresh(this UIElement uiElement)
        {
            // Invoke blocks until the empty delegate runs, and because it is queued at Input
            // priority, any pending work of higher priority, such as rendering, is processed
            // first.
            uiElement.Dispatcher.Invoke(DispatcherPriority.Input, EmptyDelegate);
        }

        public static void FormatText(this Inline il, Color foreground, Color background, bool bold)
        {
            var fg = new SolidColorBrush(foreground);
            var bg = new SolidColorBrush(background);

            il.Foreground = fg;
            il.Background = bg;

            if (bold)
            {
                // When bold is false the existing weight is kept, not reset to normal.
                il.FontWeight = FontWeights.ExtraBold;
            }
        }
        #endregion - Methods - 
        #region - Properties -

        private static Action EmptyDelegate = delegate() { };
        #endregion - Properties - 
    }
}
