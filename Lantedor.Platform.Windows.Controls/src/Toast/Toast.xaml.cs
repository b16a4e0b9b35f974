using System;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.Toast
{
    /// <summary>
    /// Toast class for showing small popup generic messages.
    /// </summary>
    public partial class Toast
    {
        public event EventHandler ToastClosed;

        /// <summary>
        /// Initialization of the toast component.
        /// </summary>
        public Toast()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fire the close event when the toast is closed.
        /// </summary>
        public void OnClosed(object sender, EventArgs e)
        {
            // Raised with the toast itself as sender, not the original sender, so handlers can
            // tell which toast closed. The null check means nothing happens when no one
            // subscribed.
            ToastClosed?.Invoke(this, e);
        }
    }
}
