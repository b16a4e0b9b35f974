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

        /// <summary>One action of an action plan as a line of JSON: its type and its properties as written by SerializeToXml (the automation parameters, which the stand-in keeps private, are not written); null without an action.</summary>
        public static string SerializeActionPlanWorkflow(Lantedor.Synergis.Common.Interfaces.Actions.ParameterizedAction action)
        {
            if (action?.Action == null)
            {
                return null;
            }
            var line = new ActionPlanLine { Type = action.Action.GetType().AssemblyQualifiedName, Payload = action.Action.SerializeToXml() };
            using (var stream = new System.IO.MemoryStream())
            {
                new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(ActionPlanLine)).WriteObject(stream, line);
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>Reads a line written by SerializeActionPlanWorkflow; false when it is not one.</summary>
        public static bool TryDeserializeActionPlanWorkflow(string json, out Lantedor.Synergis.Common.Interfaces.Actions.ParameterizedAction action)
        {
            action = null;
            try
            {
                ActionPlanLine line;
                using (var stream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(json)))
                {
                    line = (ActionPlanLine)new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(ActionPlanLine)).ReadObject(stream);
                }
                var type = line?.Type == null ? null : Type.GetType(line.Type, false);
                if (type == null || !typeof(Lantedor.Synergis.Routables.Actions.RoutableAction).IsAssignableFrom(type) || line.Payload == null)
                {
                    return false;
                }
                var routable = (Lantedor.Synergis.Routables.Actions.RoutableAction)Activator.CreateInstance(type);
                var document = new System.Xml.XmlDocument();
                document.LoadXml(line.Payload);
                routable.DeserializePayload(document);
                action = new Lantedor.Synergis.Common.Interfaces.Actions.ParameterizedAction(routable, new Lantedor.Synergis.Common.Interfaces.Actions.AutomationParameters());
                return true;
            }
            catch (Exception e) when (e is System.Runtime.Serialization.SerializationException || e is System.Xml.XmlException || e is MissingMethodException || e is FormatException || e is NotSupportedException || e is ArgumentException)
            {
                return false;
            }
        }

        [System.Runtime.Serialization.DataContract]
        private sealed class ActionPlanLine
        {
            [System.Runtime.Serialization.DataMember(Order = 0)]
            public string Type { get; set; }

            [System.Runtime.Serialization.DataMember(Order = 1)]
            public string Payload { get; set; }
        }
    }
}
