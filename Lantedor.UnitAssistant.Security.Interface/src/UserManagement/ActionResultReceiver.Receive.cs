using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement
{
    internal sealed partial class ActionResultReceiver<TResultAction, TResult>
    {
        /// <summary>
        /// Takes the result of the action that answers this receiver's request and releases the waiter.
        /// </summary>
        private void OnRoutableReceived(object sender, RoutableReceivedEventArgs e)
        {
            if (e.Routable is TResultAction action && action.RequestId == m_requestId)
            {
                m_result = action.Result;
                m_semaphore.Release();
            }
        }
    }
}
