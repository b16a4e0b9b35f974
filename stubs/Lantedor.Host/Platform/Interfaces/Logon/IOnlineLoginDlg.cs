// Stand-in for the host platform's logon window of the cloud clients.
using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Interfaces.Logon
{
    public interface IOnlineLoginDlg : IDisposable
    {
        event EventHandler<ConnectionEventArgs> Connected;

        event EventHandler Closed;

        Task InitializeAsync(IWorkspace workspace, CancellationToken cancellationToken);

        /// <summary>Shows the window, for one system when <paramref name="specificSystem"/> is true.</summary>
        void Show(bool specificSystem, string systemId);

        bool Activate();
    }
}
