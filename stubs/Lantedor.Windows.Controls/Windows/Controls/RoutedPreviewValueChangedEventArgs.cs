// Stand-in for Lantedor.Windows.Controls.RoutedPreviewValueChangedEventArgs<T> (host platform's event data of a value about to change, assembly Lantedor.Windows.Controls).
using System.Windows;

namespace Lantedor.Windows.Controls
{
    public class RoutedPreviewValueChangedEventArgs<T> : RoutedEventArgs
    {
        public RoutedPreviewValueChangedEventArgs(T oldValue, T newValue, bool isIncrement, RoutedEvent routedEvent)
            : base(routedEvent)
        {
            OldValue = oldValue;
            NewValue = newValue;
            IsIncrement = isIncrement;
        }

        public T OldValue { get; }

        public T NewValue { get; }

        /// <summary>Whether the change is a step up (else a step down).</summary>
        public bool IsIncrement { get; }

        /// <summary>Whether the control goes back to the value set explicitly when a handler takes the change.</summary>
        public bool RevertToExplicitValue { get; set; }
    }
}
