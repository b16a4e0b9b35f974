// Stand-in for the host platform's facts about interface types: which are Mercury bus controllers, which have a power input, and their display text (the type's name here).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Config.Enumerations;

namespace Lantedor.AccessControl.Common.Helpers
{
    public static class AccessControlInterfaceTypeHelper
    {
        /// <summary>The Mercury controllers that sit on a unit's bus and own modules of their own.</summary>
        public static IReadOnlyCollection<AccessControlInterfaceType> MercuryBusInterfaceTypes { get; } = new HashSet<AccessControlInterfaceType>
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

        /// <summary>Bus controllers report their power supply; modules do not.</summary>
        public static bool InterfaceHasPowerInput(this AccessControlInterfaceType type)
            => ((HashSet<AccessControlInterfaceType>)MercuryBusInterfaceTypes).Contains(type);

        public static string GetDescription(this AccessControlInterfaceType type) => type.ToString();
    }
}
