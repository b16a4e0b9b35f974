// Stand-in for the host platform's zone business object.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOZone : IBOEntity
    {
        ZoneType ZoneType { get; }
        string ZoneFormula { get; }
        List<Guid> Schedules { get; }
        int ZoneNormalEvent { get; }
        int ZoneActiveEvent { get; }
        int ZoneTroubleEvent { get; }

        ZoneState ZoneState { get; }
        ZoneArmingState ArmingState { get; }
        /// <summary>The zone is an I/O zone (its inputs drive its outputs on the unit).</summary>
        bool IsIoZone { get; }

        /// <summary>The zone is armed by an input (its arming input); else by its schedules.</summary>
        bool OnInput { get; }
        Guid ArmingInput { get; }
        bool ArmingDelayOn { get; }
        TimeSpan ArmingDelay { get; }
        /// <summary>The output that sounds during the arming countdown, driven by OutputBehavior.</summary>
        Guid CountDownSounder { get; }
        Guid OutputBehavior { get; }
        bool ArmedGracePeriodOn { get; }
        TimeSpan ArmedGracePeriod { get; }
        /// <summary>The inputs the zone's formula reads.</summary>
        IList<Guid> Devices { get; }
    }
}
