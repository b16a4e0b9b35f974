// Stand-in for the host platform's facts about interface types: which are Mercury bus controllers, which have a power input, and their display text (the type's name here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Synergis.Common.Config.Enumerations
{
    public static class AccessControlInterfaceTypeHelper
    {
        /// <summary>The Mercury controllers that sit on a unit's bus and own modules of their own.</summary>
        public static HashSet<AccessControlInterfaceType> MercuryBusInterfaceTypes { get; } = new HashSet<AccessControlInterfaceType>
        {
            AccessControlInterfaceType.Mercury_EP1501WithExpansion,
            AccessControlInterfaceType.Mercury_EP1502,
            AccessControlInterfaceType.Mercury_EP2500,
            AccessControlInterfaceType.Mercury_EP4502,
            AccessControlInterfaceType.Mercury_LP1501WithExpansion,
            AccessControlInterfaceType.Mercury_LP1502,
            AccessControlInterfaceType.Mercury_LP2500,
            AccessControlInterfaceType.Mercury_LP4502,
            AccessControlInterfaceType.Mercury_M5_IC,
            AccessControlInterfaceType.Mercury_MSIC_MSICS,
        };

        /// <summary>Every Mercury interface type.</summary>
        public static IList<AccessControlInterfaceType> MercuryInterfaceTypes { get; } =
            Enum.GetValues(typeof(AccessControlInterfaceType)).Cast<AccessControlInterfaceType>().Where(t => t.ToString().StartsWith("Mercury", StringComparison.Ordinal)).ToList();

        /// <summary>The Mercury modules reached over a serial bus (all Mercury types but the bus controllers and those reached over IP).</summary>
        public static HashSet<AccessControlInterfaceType> MercurySerialInterfaceTypes { get; } = new HashSet<AccessControlInterfaceType>(
            MercuryInterfaceTypes.Where(t => !MercuryBusInterfaceTypes.Contains(t) && !t.ToString().EndsWith("IP", StringComparison.Ordinal)));

        /// <summary>Bus controllers report their power supply; modules do not.</summary>
        public static bool InterfaceHasPowerInput(this AccessControlInterfaceType type)
            => MercuryBusInterfaceTypes.Contains(type);

        public static string GetDescription(this AccessControlInterfaceType type) => type.ToString();
    }
}
