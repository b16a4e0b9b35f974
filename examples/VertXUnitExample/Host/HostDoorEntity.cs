// A door of the example host's directory: its two sides (the entrance, read by the unit's reader, and the exit, read by
// none), the unit that controls it and its reader; no lock, monitor or behaviour is set up, so the door keeps none.
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using SMCUnitExample.Host;

namespace VertXUnitExample.Host
{
    public sealed class HostDoorEntity : HostEntity, IBODoor
    {
        /// <summary>
        /// The side objects are kept here so that FetchDoorSides hands back the very instances
        /// passed to the constructor.
        /// </summary>
        private readonly HostAccessPointEntity m_entrance;
        private readonly HostAccessPointEntity m_exit;

        /// <summary>
        /// The reader becomes the door's only reader, and the entrance and exit Guids are added to
        /// Children in that order. Nothing here checks that the reader's AccessPoint or the
        /// entrance's Device points back, and a null entrance or exit throws when Children.Add
        /// runs.
        /// </summary>
        public HostDoorEntity(string name, Guid unit, HostDeviceEntity reader, HostAccessPointEntity entrance, HostAccessPointEntity exit)
            : base(EntityType.Door, name, Guid.NewGuid())
        {
            MainUnit = unit;
            Readers = new IBODevice[] { reader };
            m_entrance = entrance;
            m_exit = exit;
            Children.Add(entrance.EntityGuid);
            Children.Add(exit.EntityGuid);
        }

        public IEnumerable<IBODevice> Readers { get; }
        public Guid MainUnit { get; }
        /// <summary>
        /// Units makes a new one-element array on every read. The IList over an array has a fixed
        /// size, so Add on it throws NotSupportedException.
        /// </summary>
        public IList<Guid> Units => new[] { MainUnit };
        /// <summary>
        /// There is no lock or buzzer, so both are null, and GetBehavior returns null for every
        /// type; callers must handle null here.
        /// </summary>
        public IBOAccessPoint DoorLock => null;
        public IBOAccessPoint Buzzer => null;
        public IList<IBehavior> Behaviors { get; } = new List<IBehavior>();
        public IBehavior GetBehavior(BehaviorType type) => null;
        public IDoorAutoUnlockOverride AutoUnlockOverride { get; set; }
        public List<Guid> UnlockingCoverages { get; } = new List<Guid>();
        public List<Guid> UnlockingExceptionsCoverages { get; } = new List<Guid>();

        /// <summary>
        /// sideA is always the entrance and sideB is always the exit, matching the order in which
        /// the constructor added them to Children.
        /// </summary>
        public void FetchDoorSides(out IBOAccessPoint sideA, out IBOAccessPoint sideB)
        {
            sideA = m_entrance;
            sideB = m_exit;
        }

        /// <summary>
        /// Every explicit IBODoor member throws NotSupportedException, including the grant times,
        /// the lock state and the camera calls.
        /// </summary>
        IList<Guid> IBODoor.Devices => throw new NotSupportedException();
        IList<Guid> IBODoor.PerimeterAreas => throw new NotSupportedException();
        uint IBODoor.NormalGrantTime => throw new NotSupportedException();
        uint IBODoor.ExtendedGrantTime => throw new NotSupportedException();
        uint IBODoor.DoorRelockDelay => throw new NotSupportedException();
        DoorForcedBehavior IBODoor.DoorForcedBehavior => throw new NotSupportedException();
        DoorHeldBehavior IBODoor.DoorHeldBehavior => throw new NotSupportedException();
        void IBODoor.AddCamera(Guid camera) => throw new NotSupportedException();
        void IBODoor.RemoveCamera(Guid camera) => throw new NotSupportedException();
        bool IBODoor.IsLocked => throw new NotSupportedException();
        bool IBODoor.IsLockSensorUnsecured => throw new NotSupportedException();
        bool IBODoor.DoorOpened => throw new NotSupportedException();
        List<Guid> IBODoor.CustomIcons => throw new NotSupportedException();
    }
}
