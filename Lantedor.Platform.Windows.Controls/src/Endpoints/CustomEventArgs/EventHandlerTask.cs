using System;
using System.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls.Endpoints.CustomEventArgs
{
    /// <summary>
    /// An event handler the raiser can wait for: it returns the task of its work.
    /// </summary>
    public delegate Task EventHandlerTask<in TEventArgs>(object sender, TEventArgs e) where TEventArgs : EventArgs;
}
