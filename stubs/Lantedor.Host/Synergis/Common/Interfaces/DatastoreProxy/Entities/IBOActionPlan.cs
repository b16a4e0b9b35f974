// Stand-in for the host's action plan entity.
using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOActionPlan : IBOEntity
    {
        void AddOwner(EntityOwnershipInfo owner);

        /// <summary>What starts the action plan.</summary>
        Lantedor.Synergis.Common.Enumerations.ActionPlanTriggerType TriggerType { get; }

        /// <summary>The plan's definition (empty when the plan has none).</summary>
        string ActionPlanDefinition { get; }
    }
}
