/*
 * Fills in default analog-to-digital limits and debounce settings on a V1000 descriptor for five
 * local A2D addresses, but only where the descriptor reports no existing value. Each address is
 * handled the same way. Its limits are read with TryGetLocalA2DLimits and, if that read fails,
 * written from AtoDLimit.GetDefaults. Its debounce is then read with TryGetLocalDebounce and, if
 * that read fails, set to 12. Each address written is recorded in one of two lists returned
 * through out parameters, so callers learn which entries now hold defaults.
 */
using System.Collections.Generic;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Advanced = Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom
{
    /// <summary>
    /// Encapsulate the logic needed to initialize the default values in the EEPROM.
    /// </summary>
    public partial class EepromDefaultValueInitializer
    {
        /// <summary>
        /// Initializes the default values in the descriptor for the V1000 if needed.
        /// </summary>
        /// <param name="descriptor">The descriptor.</param>
        /// <param name="localA2DAddressesSet">The local A2D addresses whose limits were set to their defaults.</param>
        /// <param name="localDebounceValuesSet">The local A2D addresses whose debounce values were set to their defaults.</param>
        public static void InitializeDefaultValuesIfNeededV1000(Descriptor descriptor, out IEnumerable<V1000LocalA2DAddress> localA2DAddressesSet, out IEnumerable<V1000LocalA2DAddress> localDebounceValuesSet)
        {
            // The lists are assigned to the out parameters before any work, so both outputs are
            // always set and start empty. The caller receives these same list objects, so every
            // later Add appears in them.
            var localA2DAddressesList = new List<V1000LocalA2DAddress>();
            var localDebounceValuesList = new List<V1000LocalA2DAddress>();
            localA2DAddressesSet = localA2DAddressesList;
            localDebounceValuesSet = localDebounceValuesList;
            
            // The second argument selects the default set. Here 8 goes with address 5, and later
            // blocks pair 10 with 6, 12 with 7, 0 with 0 and 2 with 2, so the argument does not
            // always equal the address value.
            var analogLimits = AtoDLimit.GetDefaults(BoardType.V1000, 8);
            // Only the success flag is used here and the values read back are ignored, so an
            // address that already has limits keeps them unchanged.
            if (!descriptor.TryGetLocalA2DLimits((Advanced.V1000LocalA2DAddress)5,
                out var hhul, out var hhll, out var llul, out var lcll,
                out var external))
            {
                // The four defaults are narrowed to byte, and the last argument writes the flag
                // that the read returns as external as false.
                descriptor.SetLocalA2DLimits((Advanced.V1000LocalA2DAddress)5,
                    (byte)analogLimits.HRUL, (byte)analogLimits.HRLL,
                    (byte)analogLimits.LRUL, (byte)analogLimits.LRLL, false);
                // The address is added only after the write, so the list holds just the addresses
                // whose limits were set here, in the order 5, 6, 7, 0, 2.
                localA2DAddressesList.Add((Advanced.V1000LocalA2DAddress)5);
            }
            // Debounce is checked independently of the limits, so an address can receive the
            // default debounce while keeping its existing limits, or the reverse.
            if (!descriptor.TryGetLocalDebounce((Advanced.V1000LocalA2DAddress)5, out var debounceMilliSeconds))
            {
                descriptor.SetLocalDebounce((Advanced.V1000LocalA2DAddress)5, 12);
                localDebounceValuesList.Add((Advanced.V1000LocalA2DAddress)5);
            }

            // analogLimits is reassigned before each block, so no address uses the previous
            // address's defaults.
            analogLimits = AtoDLimit.GetDefaults(BoardType.V1000, 10);
            if (!descriptor.TryGetLocalA2DLimits((Advanced.V1000LocalA2DAddress)6,
                out hhul, out hhll, out llul, out lcll,
                out external))
            {
                descriptor.SetLocalA2DLimits((Advanced.V1000LocalA2DAddress)6,
                    (byte)analogLimits.HRUL, (byte)analogLimits.HRLL,
                    (byte)analogLimits.LRUL, (byte)analogLimits.LRLL, false);
                localA2DAddressesList.Add((Advanced.V1000LocalA2DAddress)6);
            }
            if (!descriptor.TryGetLocalDebounce((Advanced.V1000LocalA2DAddress)6, out debounceMilliSeconds))
            {
                descriptor.SetLocalDebounce((Advanced.V1000LocalA2DAddress)6, 12);
                localDebounceValuesList.Add((Advanced.V1000LocalA2DAddress)6);
            }

            // Same pattern as the blocks above, this time for address 7.
            analogLimits = AtoDLimit.GetDefaults(BoardType.V1000, 12);
            if (!descriptor.TryGetLocalA2DLimits((Advanced.V1000LocalA2DAddress)7,
                out hhul, out hhll, out llul, out lcll,
                out external))
            {
                descriptor.SetLocalA2DLimits((Advanced.V1000LocalA2DAddress)7,
                    (byte)analogLimits.HRUL, (byte)analogLimits.HRLL,
                    (byte)analogLimits.LRUL, (byte)analogLimits.LRLL, false);
                localA2DAddressesList.Add((Advanced.V1000LocalA2DAddress)7);
            }
            if (!descriptor.TryGetLocalDebounce((Advanced.V1000LocalA2DAddress)7, out debounceMilliSeconds))
            {
                descriptor.SetLocalDebounce((Advanced.V1000LocalA2DAddress)7, 12);
                localDebounceValuesList.Add((Advanced.V1000LocalA2DAddress)7);
            }

            // The argument 00 is the integer 0.
            analogLimits = AtoDLimit.GetDefaults(BoardType.V1000, 00);
            if (!descriptor.TryGetLocalA2DLimits((Advanced.V1000LocalA2DAddress)0,
                out hhul, out hhll, out llul, out lcll,
                out external))
            {
                descriptor.SetLocalA2DLimits((Advanced.V1000LocalA2DAddress)0,
                    (byte)analogLimits.HRUL, (byte)analogLimits.HRLL,
                    (byte)analogLimits.LRUL, (byte)analogLimits.LRLL, false);
                localA2DAddressesList.Add((Advanced.V1000LocalA2DAddress)0);
            }
            if (!descriptor.TryGetLocalDebounce((Advanced.V1000LocalA2DAddress)0, out debounceMilliSeconds))
            {
                descriptor.SetLocalDebounce((Advanced.V1000LocalA2DAddress)0, 12);
                localDebounceValuesList.Add((Advanced.V1000LocalA2DAddress)0);
            }

            analogLimits = AtoDLimit.GetDefaults(BoardType.V1000, 2);
            if (!descriptor.TryGetLocalA2DLimits((Advanced.V1000LocalA2DAddress)2,
                out hhul, out hhll, out llul, out lcll,
                out external))
            {
                descriptor.SetLocalA2DLimits((Advanced.V1000LocalA2DAddress)2,
                    (byte)analogLimits.HRUL, (byte)analogLimits.HRLL,
                    (byte)analogLimits.LRUL, (byte)analogLimits.LRLL, false);
                localA2DAddressesList.Add((Advanced.V1000LocalA2DAddress)2);
            }
            // This is the final address. If no address was missing a debounce value, the debounce
            // list stays empty.
            if (!descriptor.TryGetLocalDebounce((Advanced.V1000LocalA2DAddress)2, out debounceMilliSeconds))
            {
                descriptor.SetLocalDebounce((Advanced.V1000LocalA2DAddress)2, 12);
                localDebounceValuesList.Add((Advanced.V1000LocalA2DAddress)2);
            }
        }
    }
}
