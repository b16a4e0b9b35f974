// Stand-in for the host toolkit's waiting dialog: shows its messages while IsWaiting is true; ShowDialogIfNeeded
// shows it modally only while still waiting, and it closes when IsWaiting turns false.
using System.Collections.ObjectModel;
using System.Windows;

namespace Lantedor.Windows.Controls
{
    public class EmoWaitingDlg : Window, System.IDisposable
    {
        private bool _isWaiting = true;

        public EmoWaitingDlg(string message)
        {
            WaitingMessages.Add(message);
            Title = message;
        }

        public ObservableCollection<string> WaitingMessages { get; } = new ObservableCollection<string>();

        public bool IsWaiting
        {
            get => _isWaiting;
            set
            {
                _isWaiting = value;
                if (!value && IsVisible)
                {
                    Close();
                }
            }
        }

        public bool? ShowDialogIfNeeded() => IsWaiting ? ShowDialog() : null;

        /// <summary>Stops waiting (which closes the dialog if it is shown).</summary>
        public void Dispose()
        {
            IsWaiting = false;
        }
    }
}
