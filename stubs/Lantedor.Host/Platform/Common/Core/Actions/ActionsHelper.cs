// Stand-in for the host platform's helper that builds common actions (activity trail entries and the action that records them).
using System;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.AccessConnector;
using Lantedor.Synergis.Common.Interfaces.AuditTrail;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Actions.AuditTrail.ActivityTrailInfo;

namespace Lantedor.Platform.Common.Core.Actions
{
    public static class ActionsHelper
    {
        /// <summary>The trail entry of the activity done by the initiator on the impacted entity; null without a proxy.</summary>
        public static Lantedor.Synergis.Common.Interfaces.AuditTrail.ActivityTrailInfo BuildActivityTrailInfo(IDatastoreProxy proxy, Guid activity, Guid initiatorGuid, Guid impactedEntityGuid, IDescriptionHelper description)
        {
            if (proxy == null)
            {
                return null;
            }
            IBOEntity initiator = proxy.EntityManager.GetEntity<IBOEntity>(initiatorGuid);
            IBOEntity impacted = proxy.EntityManager.GetEntity<IBOEntity>(impactedEntityGuid);
            IBOApplication application = proxy.EntityManager.GetEntity<IBOApplication>(proxy.ApplicationGuid);
            return new Lantedor.Synergis.Common.Interfaces.AuditTrail.ActivityTrailInfo
            {
                InitiatorEntityName = initiator != null ? initiator.Name : string.Empty,
                InitiatorEntityId = initiatorGuid,
                InitiatorEntityType = initiator != null ? initiator.Type : EntityType.User,
                InitiatorEntityVersion = string.Empty,
                Activity = activity,
                Description = description != null ? description.Serialize() : string.Empty,
                ImpactedEntityType = impacted != null ? impacted.Type : EntityType.None,
                ImpactedEntityVersion = string.Empty,
                Machine = application != null ? application.MachineName : string.Empty,
                ApplicationType = application != null ? application.AppType : ApplicationType.Unsupported,
                ApplicationVersion = application != null ? application.ApplicationVersion : string.Empty
            };
        }

        /// <summary>The action that records the one trail entry.</summary>
        public static InsertActivityTrailsAction CreateActionInsertActivityTrails(IDatastoreProxy proxy, Lantedor.Synergis.Common.Interfaces.AuditTrail.ActivityTrailInfo activityTrailInfo)
        {
            var action = new InsertActivityTrailsAction();
            action.InsertList.Add(activityTrailInfo);
            return action;
        }
    }
}
