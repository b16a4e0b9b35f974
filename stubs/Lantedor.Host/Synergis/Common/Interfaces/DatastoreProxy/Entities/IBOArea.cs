// Stand-in for the host platform's area business object.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOArea : IBOEntity
    {
        AntipassbackMode AntipassbackMode { get; }
        bool AntipassbackStrict { get; }
        int AntipassbackTimeout { get; }
        List<Guid> PerimeterDoors { get; }
        IList<Guid> IncludedAreas { get; }
        IBehavior GetBehavior(BehaviorType type);
        bool IsFederatedDirectory { get; }
        Guid AccessPointIn { get; }
        Guid AccessPointOut { get; }
        Guid AccessPointCaptive { get; }
        void AddAccessPoint(Guid entity);
        void RemoveAccessPoint(Guid entity);
        void AddArea(Guid entity);
        void RemoveArea(Guid entity);
        void AddCamera(Guid entity);
        void RemoveCamera(Guid entity);
        void AddCashRegister(Guid entity);
        void RemoveCashRegister(Guid entity);
        void AddDoor(Guid entity);
        void RemoveDoor(Guid entity);
        void AddElevator(Guid entity);
        void RemoveElevator(Guid entity);
        void AddIntrusionArea(Guid entity);
        void RemoveIntrusionArea(Guid entity);
        void AddLprUnit(Guid entity);
        void RemoveLprUnit(Guid entity);
        void AddPatroller(Guid entity);
        void RemovePatroller(Guid entity);
        void AddSequence(Guid entity);
        void RemoveSequence(Guid entity);
        void AddZone(Guid entity);
        void RemoveZone(Guid entity);

        /// <summary>The intrusion area the area stands for (Guid.Empty when none).</summary>
        Guid IntrusionArea { get; }

        /// <summary>The map linked to the area.</summary>
        Guid Link { get; }

        /// <summary>The area's parent in the federated system's hierarchy.</summary>
        Guid FederationLogicalParent { get; }
    
        /// <summary>The area's members of that type (hierarchical children).</summary>
        IList<Guid> GetHierarchicalChildren(EntityType type);

        /// <summary>The cameras in the area.</summary>
        IList<Guid> Cameras { get; }

        /// <summary>The camera sequences in the area.</summary>
        IList<Guid> Sequences { get; }

        /// <summary>The map of the area (empty when it has none).</summary>
        System.Guid Map { get; }

        /// <summary>The area's doors keep their unlock schedules locked until a first person is let in.</summary>
        bool FirstInRuleForUnlockSchedulesEnabled { get; }

        /// <summary>The cardholders and cardholder groups whose access counts as the first person in.</summary>
        IList<Guid> FirstInRuleSupervisors { get; }
    }
}
