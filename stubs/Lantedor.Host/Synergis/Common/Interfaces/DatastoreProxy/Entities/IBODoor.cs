// Stand-in for the host platform's door business object.
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBODoor : IBOEntity
    {
        IEnumerable<IBODevice> Readers { get; }
        IList<Guid> Devices { get; }
        IList<Guid> PerimeterAreas { get; }
        IList<IBehavior> Behaviors { get; }
        uint NormalGrantTime { get; }
        uint ExtendedGrantTime { get; }
        uint DoorRelockDelay { get; }
        DoorForcedBehavior DoorForcedBehavior { get; }
        DoorHeldBehavior DoorHeldBehavior { get; }
        IDoorAutoUnlockOverride AutoUnlockOverride { get; set; }
        List<Guid> UnlockingCoverages { get; }
        List<Guid> UnlockingExceptionsCoverages { get; }
        IBehavior GetBehavior(BehaviorType type);
        void FetchDoorSides(out IBOAccessPoint sideA, out IBOAccessPoint sideB);
        void AddCamera(Guid camera);
        void RemoveCamera(Guid camera);

        /// <summary>The unit that controls the door (its main unit).</summary>
        Guid MainUnit { get; }

        /// <summary>Every unit that controls part of the door.</summary>
        IList<Guid> Units { get; }

        /// <summary>The access point of the door's lock (null when the door has no lock).</summary>
        IBOAccessPoint DoorLock { get; }

        /// <summary>The access point of the door's buzzer output (null when the door has none).</summary>
        IBOAccessPoint Buzzer { get; }

        bool IsLocked { get; }

        bool IsLockSensorUnsecured { get; }

        bool DoorOpened { get; }

        /// <summary>The door's custom icons: closed icon, then open icon.</summary>
        List<Guid> CustomIcons { get; }
    }
}
