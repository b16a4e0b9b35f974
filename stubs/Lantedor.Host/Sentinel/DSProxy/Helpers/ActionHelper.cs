// Stand-in for the host platform's action builders: the certificate renewal action, sent to the unit assistant role.
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.Actions.Unit.CertificateManagement;

namespace Lantedor.Sentinel.DSProxy.Helpers
{
    public static class ActionHelper
    {
        public static RoutableAction CreateActionRenewExpiringCertificates(IDatastoreProxy proxy, IReadOnlyCollection<Guid> unitGuids,
            CertificateSigningRequestParameters parameters, TimeSpan renewalPeriod, CertificateUpdateParametersSource parametersSource,
            CertificateUpdateReason reason, TargetedEntities targetedEntities)
        {
            return new RenewExpiringCertificatesAction
            {
                Recipient = proxy.EntityManager.SystemConfiguration.UnitAssistantId,
                UnitGuids = unitGuids.ToList(),
                Parameters = parameters,
                RenewalPeriod = renewalPeriod,
                ParametersSource = parametersSource,
                Reason = reason,
                TargetedEntities = targetedEntities
            };
        }

        /// <summary>A description of the action when its recipients cannot be named: its type, then its recipient's name
        /// (the recipient's id when the proxy does not have the entity).</summary>
        public static string GetActionDescription(IDatastoreProxy proxy, RoutableAction action)
        {
            if (action == null)
            {
                return string.Empty;
            }
            var recipient = proxy?.EntityManager.GetEntity<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity>(action.Recipient);
            return action.ActionType + " " + (recipient?.Name ?? action.Recipient.ToString());
        }

        /// <summary>The action that shows the entities to the recipients (the first recipient is the action's recipient).</summary>
        public static SecurityDeskAction CreateActionDisplayEntity(IDatastoreProxy proxy, IEnumerable<Guid> recipients, IEnumerable<Guid> entities,
            bool forceDisplay, string message)
        {
            var recipientList = recipients?.ToList() ?? new List<Guid>();
            return new SecurityDeskAction
            {
                ActionType = Lantedor.Synergis.Common.Enumerations.ActionType.DisplayEntity,
                Recipient = recipientList.FirstOrDefault(),
                Recipients = recipientList,
                Entities = entities?.ToList() ?? new List<Guid>(),
                ForceDisplay = forceDisplay,
                Message = message
            };
        }

        /// <summary>The action that sends the text message to the recipient (the message's length is not limited here, whatever <paramref name="longText"/> says).</summary>
        public static RoutableAction CreateActionSendMessage(IDatastoreProxy proxy, Guid recipient, string message, bool longText)
        {
            return new SendMessageAction
            {
                Recipient = recipient,
                Message = message
            };
        }

        /// <summary>The action that shows the entities to the recipients, without forcing the display and with no message.</summary>
        public static SecurityDeskAction CreateActionDisplayEntity(IDatastoreProxy proxy, IEnumerable<Guid> recipients, IEnumerable<Guid> entities)
            => CreateActionDisplayEntity(proxy, recipients, entities, false, null);

        /// <summary>The action that runs the action plan (the plan is the action's recipient); null without a plan.</summary>
        public static RoutableAction CreateActionExecuteActionPlan(IDatastoreProxy proxy, Guid actionPlanId)
        {
            if (actionPlanId == Guid.Empty)
            {
                return null;
            }
            return new RoutableAction
            {
                ActionType = Lantedor.Synergis.Common.Enumerations.ActionType.ExecuteActionPlan,
                Recipient = actionPlanId
            };
        }
    }
}
