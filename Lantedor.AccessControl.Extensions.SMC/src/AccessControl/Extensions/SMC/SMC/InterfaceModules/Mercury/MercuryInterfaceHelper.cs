/*
 * Answers several questions about a Mercury interface type: which serial baud rates and ports it
 * supports, which interface types can be attached below it, and whether a controller version is
 * new enough for it. Each lookup is a switch over AccessControlInterfaceType. The overloads that
 * take a stored interface module first turn its SubType into that enum, and they return an empty
 * collection when the module is null or the conversion fails. Two converters map ports to and from
 * the port combobox index. They fold the IP ports onto the Port2 and Port3 slots, so the pair
 * round-trips for EPIAExIP.
 */
namespace Lantedor.AccessControl.Extensions.SMC.SMC.InterfaceModules.Mercury
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using Lantedor.AccessControl.Common.Enumerations;
    using Lantedor.Sentinel.Common.Config.Enumerations;
    using Lantedor.Synergis.Common.Config.Enumerations;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// Utility class to manage aspect of Mercury interface module.
    /// </summary>
    public static class MercuryInterfaceHelper
    {
        #region Fields

        /// <summary>
        /// Default baud rate.
        /// </summary>
        public static readonly Bauds DefaultBaudRate = Bauds.Bauds38400;

        /// <summary>
        /// Available baud rates for the Mercury board.
        /// </summary>
        public static readonly ICollection<Bauds> AvailableBaudRatesForMercury = new Collection<Bauds>
            {
                Bauds.Bauds2400, Bauds.Bauds9600, Bauds.Bauds19200, Bauds.Bauds38400, Bauds.Bauds115200
            };

        #endregion

        #region Methods

        /// <summary>
        /// Returns the list of baud rates that are supported by the given device.
        /// </summary>
        /// <param name="accessControlInterfaceType">The type of interface to identify the supported baud rates.</param>
        /// <returns>The list of supported baud rates.</returns>
        public static ICollection<Bauds> GetBaudRatesForInterface(AccessControlInterfaceType accessControlInterfaceType)
        {
            // Types that share a case share one rate list, and every branch returns a collection,
            // never null.
            switch (accessControlInterfaceType)
            {
            // The EP4502 pair offers every rate in the general Mercury list except 2400 baud.
            case AccessControlInterfaceType.EP4502:
            case AccessControlInterfaceType.EP4502Conductor:
                // A new collection is built on each call, so changes a caller makes to it do not
                // reach later calls.
                return new Collection<Bauds>
                {
                    Bauds.Bauds9600, Bauds.Bauds19200, Bauds.Bauds38400, Bauds.Bauds115200
                };

            case AccessControlInterfaceType.EP1501:
            case AccessControlInterfaceType.EP1502:
            case AccessControlInterfaceType.EP2500LPTIA:
            case AccessControlInterfaceType.EPIAEX:
            case AccessControlInterfaceType.EP2500LPTExternalIA:
            case AccessControlInterfaceType.EP4502BACNET:
            case AccessControlInterfaceType.EP1502IP:
            case AccessControlInterfaceType.EP2500EPIC:
            case AccessControlInterfaceType.EP1501EPIC:
            case AccessControlInterfaceType.EPIAExIP:
            case AccessControlInterfaceType.EP2500:
            case AccessControlInterfaceType.EP1501BACNET:
                // Unlike the other branches, this returns the shared static collection itself
                // rather than a new one, so edits made through the result change
                // AvailableBaudRatesForMercury for all later callers.
                return AvailableBaudRatesForMercury;
            default:
                // Any other type, including a value with no named member, yields an empty
                // collection.
                return new Collection<Bauds>();
            }
        }

        /// <summary>
        /// Returns the list of baud rates that are supported by the given device.
        /// </summary>
        /// <param name="boInterfaceModule">the type of interface to identify the supported baud rates</param>
        /// <returns> a list of supported baud rates</returns>
        public static ICollection<Bauds> GetBaudRatesForInterface(IBOInterfaceModule boInterfaceModule)
        {
            // A null module gets the same empty result as an unknown type, so callers can rely on
            // the count alone.
            if (boInterfaceModule == null)
            {
                return new Collection<Bauds>();
            }

            AccessControlInterfaceType interfaceType;
            // SubType is written as invariant-culture text and parsed case-insensitively. If that
            // text is numeric, Enum.TryParse accepts it even when no member has that value. Such a
            // value then reaches the switch default and still returns an empty collection.
            if (!Enum.TryParse(
                    boInterfaceModule.SubType.ToString(CultureInfo.InvariantCulture),
                    true,
                    out interfaceType))
            {
                // Text that is neither a member name nor a number fails the parse and ends here
                // with an empty collection instead of an exception.
                return new Collection<Bauds>();
            }

            // The enum overload makes the decision, so both overloads give the same answer for the
            // same type.
            return GetBaudRatesForInterface(interfaceType);
        }

        /// <summary>
        /// Returns the list of ports that are supported by the given device.
        /// </summary>
        /// <param name="boInterfaceModule">The interface module busentity</param>
        /// <returns>A vector of supported ports.</returns>
        public static ICollection<MercuryPort> GetPortsForInterface(IBOInterfaceModule boInterfaceModule)
        {
            // A null module yields an empty port collection.
            if (boInterfaceModule == null)
            {
                return new Collection<MercuryPort>();
            }

            AccessControlInterfaceType interfaceType;
            // This is the same conversion as in GetBaudRatesForInterface: invariant text, a
            // case-insensitive match, and an empty result when it fails.
            if (!Enum.TryParse(
                    boInterfaceModule.SubType.ToString(CultureInfo.InvariantCulture),
                    true,
                    out interfaceType))
            {
                return new Collection<MercuryPort>();
            }

            return GetPortsForInterface(interfaceType);
        }

        /// <summary>
        /// Returns the list of ports that are supported by the given device.
        /// </summary>
        /// <param name="accessControlInterfaceType">The interface type.</param>
        /// <returns>A vector of supported ports.</returns>
        public static ICollection<MercuryPort> GetPortsForInterface(AccessControlInterfaceType accessControlInterfaceType)
        {
            // Each branch builds a new collection, and unknown types get an empty one. For
            // example, EP4502 returns Port1 and Port4, while EP4502Conductor returns only Port4.
            switch (accessControlInterfaceType)
            {
            case AccessControlInterfaceType.EP4502:
                return new Collection<MercuryPort> { MercuryPort.Port1, MercuryPort.Port4 };
            case AccessControlInterfaceType.EP4502Conductor:
                return new Collection<MercuryPort> { MercuryPort.Port4 };
            case AccessControlInterfaceType.EPIAEX:
            case AccessControlInterfaceType.EP4502BACNET:
            case AccessControlInterfaceType.EP1501BACNET:
                return new Collection<MercuryPort> { MercuryPort.Port2, MercuryPort.Port3 };
            case AccessControlInterfaceType.EPIAExIP:
                // Only EPIAExIP offers the IP ports. ConvertPortTypeToInteger places IP1 and IP2
                // in the Port2 and Port3 combobox slots, and ConvertIntegerToPortType maps them
                // back for this type alone.
                return new Collection<MercuryPort> { MercuryPort.IP1, MercuryPort.IP2 };
            case AccessControlInterfaceType.EP2500LPTIA:
            case AccessControlInterfaceType.EP2500EPIC:
                return new Collection<MercuryPort> { MercuryPort.Port4 };
            case AccessControlInterfaceType.EP1501:
            case AccessControlInterfaceType.EP1501EPIC:
                return new Collection<MercuryPort> { MercuryPort.Port5 };
            case AccessControlInterfaceType.EP2500LPTExternalIA:
            case AccessControlInterfaceType.EP2500:
                return new Collection<MercuryPort> { MercuryPort.Port4, MercuryPort.Port5 };
            case AccessControlInterfaceType.EP1502:
            case AccessControlInterfaceType.EP1502IP:
                return new Collection<MercuryPort> { MercuryPort.Port6 };
            default:
                return new Collection<MercuryPort>();
            }
        }

        /// <summary>
        /// Returns the integer that correspond to a port type.
        /// In the user interface we add an extra indexes for new port type.
        /// </summary>
        /// <param name="port">The port type.</param>
        /// <returns>An integer for the port.</returns>
        public static int ConvertPortTypeToInteger(MercuryPort port)
        {
            // IP1 is folded onto Port2's integer and IP2 onto Port3's, so an IP port and its
            // serial counterpart share one index. Every other port keeps its own enum value.
            switch (port)
            {
            case MercuryPort.IP1:
                return (int)MercuryPort.Port2;
            case MercuryPort.IP2:
                return (int)MercuryPort.Port3;
            default:
                // Because IP1 and Port2 give the same integer, this direction loses which of the
                // two was meant. ConvertIntegerToPortType recovers it from the interface type.
                return (int)port;
            }
        }

        /// <summary>
        /// Returns the port type from the integer corresponding the item index used in the port combobox.
        /// </summary>
        /// <param name="port">The port combobox index.</param>
        /// <param name="ifaceType">The interface for which we need the port type.</param>
        /// <returns>The port type for the port combobox item index.</returns>
        public static MercuryPort ConvertIntegerToPortType(int port, AccessControlInterfaceType ifaceType)
        {
            // The integer is cast without a range check, so a value that matches no member passes
            // through as an unnamed MercuryPort.
            var mercuryPort = (MercuryPort)port;

            // Only for EPIAExIP are the Port2 and Port3 slots read back as IP1 and IP2. For
            // example, IP1 converts to (int)Port2, which comes back as IP1 with EPIAExIP but as
            // Port2 with EPIAEX.
            if (ifaceType == AccessControlInterfaceType.EPIAExIP)
            {
                // Values other than Port2 and Port3 fall through this switch and keep the plain
                // cast made above.
                switch ((MercuryPort)port)
                {
                case MercuryPort.Port2:
                    mercuryPort = MercuryPort.IP1;
                    break;
                case MercuryPort.Port3:
                    mercuryPort = MercuryPort.IP2;
                    break;
                }
            }

            return mercuryPort;
        }

        /// <summary>
        /// Determine if the given interface type is supported for the given controller version.
        /// </summary>
        /// <param name="accessControlInterfaceType">The interface type.</param>
        /// <param name="unitVersion">The unit version.</param>
        /// <returns>True if the interface type is supported.</returns>
        public static bool InterfaceIsSupportedForUnitVersion(AccessControlInterfaceType accessControlInterfaceType, Version unitVersion)
        {
            if (unitVersion == null)
            {
                // Unit version not specified, interface is always supported
                return true;
            }

            // Get interface version
            var memberInfos = typeof(AccessControlInterfaceType).GetMember(accessControlInterfaceType.ToString());
            // GetMember looks up the member by the name ToString produces. A value with no named
            // member becomes digits, matches nothing and leaves memberInfo null, which counts as
            // supported.
            var memberInfo = memberInfos.FirstOrDefault();
            if (memberInfo != null)
            {
                // Only a VersionAttribute declared directly on the member is read (inherit is
                // false), and only the first one if several are present.
                var attr = (VersionAttribute)memberInfo.GetCustomAttributes(typeof(VersionAttribute), false).FirstOrDefault();
                // The test is strictly greater-than, so a unit whose version equals
                // RequiredVersion passes, while any requirement above the unit's version returns
                // false.
                if (attr != null && attr.RequiredVersion > unitVersion)
                {
                    return false;
                }
            }

            // Reached when the member has no version attribute or when its requirement is met.
            return true;
        }

        /// <summary>
        /// Gets the serial interfaces for the model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>List of available serial interfaces.</returns>
        public static ICollection<AccessControlInterfaceType> GetSerialInterfacesForModel(
            AccessControlInterfaceType model)
        {
            // Maps a parent type to the types that may be attached below it. Some returned
            // entries, such as WirelessLockHub, OsdpRaw, IntrusionPanel and EP4502ConductorBus,
            // have cases of their own, so calling again on one of them walks one more level.
            // Entries without a case return an empty list, which ends the walk.
            switch (model)
            {
            // EP4502 is the only model listing LEDDriver, Casi, the DMP and XR550 types and
            // AleticaLockPanel. It lacks OsdpPivCard, OsdpCiscoCard, OsdpVer3 and OsdpRaw.
            case AccessControlInterfaceType.EP4502:
                return new List<AccessControlInterfaceType>
                {
                    AccessControlInterfaceType.Wiegand,
                    AccessControlInterfaceType.OsdpVer1,
                    AccessControlInterfaceType.OsdpVer2,
                    AccessControlInterfaceType.ProximityIDSecura,
                    AccessControlInterfaceType.LEDDriver,
                    AccessControlInterfaceType.Casi,
                    AccessControlInterfaceType.DMPSerial,
                    AccessControlInterfaceType.DMP485LineBus,
                    AccessControlInterfaceType.XR550Matrix,
                    AccessControlInterfaceType.XR550LineBus,
                    AccessControlInterfaceType.AleticaLockPanel
                };
            // This list, the EP1501 list and the EP2500 list below hold the same twelve entries in
            // the same order but are written out separately. A change to one has to be repeated in
            // the others for them to stay equal.
            case AccessControlInterfaceType.EP2500LPTIA:
            case AccessControlInterfaceType.EPIAEX:
            case AccessControlInterfaceType.EP2500EPIC:
            case AccessControlInterfaceType.EPIAExIP:
                return new List<AccessControlInterfaceType>
                {
                    AccessControlInterfaceType.Wiegand,
                    AccessControlInterfaceType.OsdpVer1,
                    AccessControlInterfaceType.OsdpVer2,
                    AccessControlInterfaceType.ProximityIDSecura,
                    AccessControlInterfaceType.OsdpPivCard,
                    AccessControlInterfaceType.OsdpCiscoCard,
                    AccessControlInterfaceType.Wiegand35Card16Pin,
                    AccessControlInterfaceType.OsdpVer3,
                    AccessControlInterfaceType.OsdpUnknownCard,
                    AccessControlInterfaceType.OsdpRaw,
                    AccessControlInterfaceType.IntrusionPanel,
                    AccessControlInterfaceType.WirelessLockHub
                };
            case AccessControlInterfaceType.EP1501:
            case AccessControlInterfaceType.EP1501EPIC:
                return new List<AccessControlInterfaceType>
                {
                    AccessControlInterfaceType.Wiegand,
                    AccessControlInterfaceType.OsdpVer1,
                    AccessControlInterfaceType.OsdpVer2,
                    AccessControlInterfaceType.ProximityIDSecura,
                    AccessControlInterfaceType.OsdpPivCard,
                    AccessControlInterfaceType.OsdpCiscoCard,
                    AccessControlInterfaceType.Wiegand35Card16Pin,
                    AccessControlInterfaceType.OsdpVer3,
                    AccessControlInterfaceType.OsdpUnknownCard,
                    AccessControlInterfaceType.OsdpRaw,
                    AccessControlInterfaceType.IntrusionPanel,
                    AccessControlInterfaceType.WirelessLockHub
                };
            // The EP1502 models get only three entries, with no plain Wiegand and no OSDP v1 or
            // v2.
            case AccessControlInterfaceType.EP1502:
            case AccessControlInterfaceType.EP1502IP:
                return new List<AccessControlInterfaceType>
                {
                    AccessControlInterfaceType.Wiegand35Card16Pin,
                    AccessControlInterfaceType.OsdpVer3,
                    AccessControlInterfaceType.WirelessLockHub
                };
            case AccessControlInterfaceType.EP2500LPTExternalIA:
            case AccessControlInterfaceType.EP2500:
                return new List<AccessControlInterfaceType>
                {
                    AccessControlInterfaceType.Wiegand,
                    AccessControlInterfaceType.OsdpVer1,
                    AccessControlInterfaceType.OsdpVer2,
                    AccessControlInterfaceType.ProximityIDSecura,
                    AccessControlInterfaceType.OsdpPivCard,
                    AccessControlInterfaceType.OsdpCiscoCard,
                    AccessControlInterfaceType.Wiegand35Card16Pin,
                    AccessControlInterfaceType.OsdpVer3,
                    AccessControlInterfaceType.OsdpUnknownCard,
                    AccessControlInterfaceType.OsdpRaw,
                    AccessControlInterfaceType.IntrusionPanel,
                    AccessControlInterfaceType.WirelessLockHub
                };
            // EP4502Conductor adds EP4502ConductorBus. That bus's own case lists the same six
            // reader types without the bus itself, so the chain stops after one more level.
            case AccessControlInterfaceType.EP4502Conductor:
                return new List<AccessControlInterfaceType>
                {
                    AccessControlInterfaceType.Wiegand,
                    AccessControlInterfaceType.OsdpVer1,
                    AccessControlInterfaceType.OsdpVer2,
                    AccessControlInterfaceType.ProximityIDSecura,
                    AccessControlInterfaceType.OsdpPivCard,
                    AccessControlInterfaceType.OsdpCiscoCard,
                    AccessControlInterfaceType.EP4502ConductorBus
                };
            case AccessControlInterfaceType.EP4502ConductorBus:
                return new List<AccessControlInterfaceType>
                {
                    AccessControlInterfaceType.Wiegand,
                    AccessControlInterfaceType.OsdpVer1,
                    AccessControlInterfaceType.OsdpVer2,
                    AccessControlInterfaceType.ProximityIDSecura,
                    AccessControlInterfaceType.OsdpPivCard,
                    AccessControlInterfaceType.OsdpCiscoCard
                };
            // WirelessLockHub, OsdpRaw and IntrusionPanel each expand to types that have no case
            // here, so asking about those types returns an empty list.
            case AccessControlInterfaceType.WirelessLockHub:
                return new List<AccessControlInterfaceType>
                {
                    AccessControlInterfaceType.WirelessLockReader,
                    AccessControlInterfaceType.WirelessLockCylinder,
                    AccessControlInterfaceType.WirelessLockHandle,
                    AccessControlInterfaceType.WirelessLock,
                    AccessControlInterfaceType.WirelessLockEscutcheon
                };
            case AccessControlInterfaceType.OsdpRaw:
                return new List<AccessControlInterfaceType>
                {
                    AccessControlInterfaceType.OsdpRawSecondary
                };
            case AccessControlInterfaceType.IntrusionPanel:
                return new List<AccessControlInterfaceType>
                {
                    AccessControlInterfaceType.IntrusionZone
                };
            // The two BACnet models share no Bacnet variant. Each has its own set, and both end
            // with the same five entries, from OsdpVer3 through WirelessLockHub.
            case AccessControlInterfaceType.EP4502BACNET:
                return new List<AccessControlInterfaceType>
                {
                    AccessControlInterfaceType.Bacnet,
                    AccessControlInterfaceType.BacnetSecondary,
                    AccessControlInterfaceType.BacnetV30,
                    AccessControlInterfaceType.BacnetReverseBitOrder,
                    AccessControlInterfaceType.BacnetReverseBitOrderSecondary,
                    AccessControlInterfaceType.BacnetNoPinDigitsParity,
                    AccessControlInterfaceType.BacnetNoPinDigitsParitySecondary,
                    AccessControlInterfaceType.OsdpVer3,
                    AccessControlInterfaceType.OsdpUnknownCard,
                    AccessControlInterfaceType.OsdpRaw,
                    AccessControlInterfaceType.IntrusionPanel,
                    AccessControlInterfaceType.WirelessLockHub
                };
            case AccessControlInterfaceType.EP1501BACNET:
                return new List<AccessControlInterfaceType>
                {
                    AccessControlInterfaceType.BacnetReverseBitOrderNoPinCheck,
                    AccessControlInterfaceType.BacnetReverseBitOrderNoPinCheckSecondary,
                    AccessControlInterfaceType.BacnetV30Secondary,
                    AccessControlInterfaceType.BacnetV30ReverseBitOrder,
                    AccessControlInterfaceType.OsdpVer3,
                    AccessControlInterfaceType.OsdpUnknownCard,
                    AccessControlInterfaceType.OsdpRaw,
                    AccessControlInterfaceType.IntrusionPanel,
                    AccessControlInterfaceType.WirelessLockHub
                };
            default:
                // Any other type, including the reader, lock and zone types, gets a new empty
                // list, never null.
                return new List<AccessControlInterfaceType>();
            }
        }

        #endregion
    }
}
