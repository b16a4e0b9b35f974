// Stand-in for the host platform's event manager: sends actions to their recipients.
using Lantedor.Synergis.Routables.Actions;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.AccessConnector;
using Lantedor.Synergis.Common.Interfaces.AccessConnector.Parameters;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IEventManager
    {
        void SendAction(RoutableAction action);

        /// <summary>The description of text <paramref name="messageId"/> with those parameters.</summary>
        IDescriptionHelper BuildDescriptionHelper(List<Parameter> parameters, int messageId);

        /// <summary>Opens a transaction of routables sent together at its end; returns its id.</summary>
        int BeginEventTransaction();
        void AddAction(int transaction, RoutableAction action);
        void AddRoutable(int transaction, RoutableAction routable);
        void EndEventTransaction(int transaction);

        IDescriptionHelper BuildDescriptionHelper(List<string> parameters, int messageId);

        /// <summary>The automations started by the query's source entities.</summary>
        System.Threading.Tasks.Task<Lantedor.Sentinel.Common.DataSet.Automation.AutomationQueryResult> QueryAutomationAsync(Lantedor.Sentinel.Common.DataSet.Automation.AutomationQuery query);
    
        /// <summary>The name shown as the source of an event raised by that entity.</summary>
        string GetEventSourceName(System.Guid source);
    }
}
