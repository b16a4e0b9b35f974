using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Windows.Controls.CustomWindow;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A dialog window that browses what a connected server holds (its folders and files).
    /// </summary>
    public class OnlineWindow : CustomWindow
    {
        /// <summary>The connection to the server the window works on; null until Initialize.</summary>
        public IConnectionHandler ConnectionHandler { get; private set; }

        /// <summary>Sets the connection the window works on (a child dialog is given its parent's).</summary>
        public void Initialize(IConnectionHandler connectionHandler)
        {
            ConnectionHandler = connectionHandler;
        }
    }
}
