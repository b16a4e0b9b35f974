/*
 * Fills in default EEPROM settings for one interface of a board, leaving alone any setting the
 * descriptor already holds. A single static method walks a fixed table of addresses. For each
 * address it asks the descriptor whether a setting exists, and only when none does it writes a
 * default and appends the address to a list that the caller gets back through an out parameter.
 * Seven blocks of six addresses take four of their values from AtoDLimit.GetDefaults, which is
 * looked up afresh before each block; every other default is a literal constant. No address is
 * checked twice, so the returned list names each address this call found missing and wrote exactly
 * once, in the order checked.
 */
using System.Collections.Generic;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom
{
    public partial class EepromDefaultValueInitializer
    {
        /// <summary>
        /// Takes the interface and board that key every descriptor lookup, plus the descriptor to
        /// fill. The out sequence holds one EEPROMPair for each setting that was missing and has
        /// just been written, and it is empty when every address was already present. Existing
        /// settings are never overwritten, whatever their value, so a descriptor that already holds
        /// every address is left unchanged and yields an empty list.
        /// </summary>
        public static void InitializeDefaultValuesIfNeededV100OrV2000(byte interfaceID, BoardType boardType, Descriptor descriptor, out IEnumerable<Descriptor.EEPROMPair> eepromAddressesSet)
        {
            // Kept as a List so that Add can be called on it, while the out parameter exposes it
            // only as IEnumerable.
            var eepromAddressesList = new List<Descriptor.EEPROMPair>();
            // Assigned before any check so the out parameter refers to this list from the start
            // and every later Add shows through it. C# also requires an out parameter to be
            // assigned before the method returns.
            eepromAddressesSet = eepromAddressesList;
            // Receives the stored value from each TryGetEEPROMSetting call but is never read. Only
            // the boolean result decides whether a default is written.
            ushort value;
            // Also filled by each lookup and ignored; the same variable is reused across all
            // checks.
            string tempV;
            // Limits for the first block are looked up with the fixed BoardType.V100or2000 and the
            // key 0x08, not with the boardType argument, which only addresses the descriptor. The
            // key steps by two per block: 0x08, 0x0A, 0x0C and 0x0E, then 0x12, 0x14 and 0x16; key
            // 0x10 is never requested. The lookup runs even when every address in its block is
            // already set.
            var defaultValues = AtoDLimit.GetDefaults(BoardType.V100or2000, 0x08);
            // Each block covers five consecutive addresses starting at 0x7710 + 5k, plus one
            // address at 0x77E8 + k, where k is (key - 0x08) / 2. For key 0x08, k is 0, which
            // gives 0x7710 to 0x7714 and 0x77E8. The first of the five gets the constant 0x00, not
            // a looked-up limit.
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7710, out value, out tempV))
            {
                // The boardType, interfaceID and address used for the lookup are passed unchanged
                // to the write, so the default lands in the same slot that was found empty.
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7710, 0x00);
                // Only Address is filled in and the pair does not carry the written value, so a
                // caller that needs the value must read it back from the descriptor.
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7710 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7711, out value, out tempV))
            {
                // The second to fifth addresses of each block take HRUL, HRLL, LRUL and LRLL, in
                // that order, from the current defaults object. Because defaultValues is
                // reassigned at the start of each block, these four checks must stay after their
                // own block's GetDefaults call.
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7711, defaultValues.HRUL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7711 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7712, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7712, defaultValues.HRLL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7712 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7713, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7713, defaultValues.LRUL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7713 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7714, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7714, defaultValues.LRLL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7714 });
            }
            // The extra address for key 0x08 lies outside the 0x7710 run, at 0x77E8. Every block
            // writes the same constant 0x0C there rather than a looked-up value.
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x77E8, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x77E8, 0x0C);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x77E8 });
            }

            // Second block, k = 1: addresses 0x7715 to 0x7719 and 0x77E9. Reassigning
            // defaultValues here discards the first block's limits, so all of that block's checks
            // must come before this line.
            defaultValues = AtoDLimit.GetDefaults(BoardType.V100or2000, 0x0A);
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7715, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7715, 0x00);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7715 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7716, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7716, defaultValues.HRUL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7716 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7717, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7717, defaultValues.HRLL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7717 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7718, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7718, defaultValues.LRUL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7718 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7719, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7719, defaultValues.LRLL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7719 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x77E9, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x77E9, 0x0C);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x77E9 });
            }

            // Third block, k = 2: 0x7710 + 10 = 0x771A through 0x771E, plus 0x77EA.
            defaultValues = AtoDLimit.GetDefaults(BoardType.V100or2000, 0x0C);
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x771A, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x771A, 0x00);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x771A });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x771B, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x771B, defaultValues.HRUL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x771B });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x771C, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x771C, defaultValues.HRLL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x771C });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x771D, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x771D, defaultValues.LRUL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x771D });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x771E, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x771E, defaultValues.LRLL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x771E });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x77EA, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x77EA, 0x0C);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x77EA });
            }

            // Fourth block, k = 3: 0x771F through 0x7723, plus 0x77EB.
            defaultValues = AtoDLimit.GetDefaults(BoardType.V100or2000, 0x0E);
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x771F, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x771F, 0x00);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x771F });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7720, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7720, defaultValues.HRUL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7720 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7721, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7721, defaultValues.HRLL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7721 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7722, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7722, defaultValues.LRUL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7722 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7723, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7723, defaultValues.LRLL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7723 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x77EB, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x77EB, 0x0C);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x77EB });
            }

            // Key 0x12 gives k = 5, not 4. The run therefore jumps to 0x7710 + 25 = 0x7729, and
            // the extra address to 0x77E8 + 5 = 0x77ED. The k = 4 slots, 0x7724 to 0x7728 and
            // 0x77EC, are neither checked nor written by this method.
            defaultValues = AtoDLimit.GetDefaults(BoardType.V100or2000, 0x12);
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7729, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7729, 0x00);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7729 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x772A, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x772A, defaultValues.HRUL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x772A });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x772B, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x772B, defaultValues.HRLL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x772B });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x772C, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x772C, defaultValues.LRUL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x772C });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x772D, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x772D, defaultValues.LRLL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x772D });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x77ED, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x77ED, 0x0C);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x77ED });
            }

            // Sixth block, k = 6: 0x772E through 0x7732, plus 0x77EE.
            defaultValues = AtoDLimit.GetDefaults(BoardType.V100or2000, 0x14);
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x772E, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x772E, 0x00);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x772E });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x772F, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x772F, defaultValues.HRUL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x772F });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7730, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7730, defaultValues.HRLL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7730 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7731, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7731, defaultValues.LRUL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7731 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7732, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7732, defaultValues.LRLL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7732 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x77EE, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x77EE, 0x0C);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x77EE });
            }

            // Last limit block, k = 7: 0x7733 through 0x7737, plus 0x77EF. After this block
            // defaultValues is no longer used, and every remaining default is a literal.
            defaultValues = AtoDLimit.GetDefaults(BoardType.V100or2000, 0x16);
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7733, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7733, 0x00);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7733 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7734, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7734, defaultValues.HRUL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7734 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7735, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7735, defaultValues.HRLL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7735 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7736, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7736, defaultValues.LRUL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7736 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7737, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7737, defaultValues.LRLL);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7737 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x77EF, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x77EF, 0x0C);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x77EF });
            }
            // From here on each address has a fixed literal default that does not depend on the
            // limits object. The low addresses form two groups 0x20 apart that receive the same
            // values. 0x0022 and 0x0042 both get 0x00c8, and 0x0024 and 0x0044 both get 0x0258.
            // 0x0026, 0x002A, 0x0046 and 0x004A all get zero.
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x0022, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x0022, 0x00c8);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x0022 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x0024, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x0024, 0x0258);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x0024 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x0026, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x0026, 0x0000);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x0026 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x002A, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x002A, 0x0000);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x002A });
            }
            // The second group starts here at 0x0022 + 0x20 and repeats the first group's values
            // at the same offsets.
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x0042, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x0042, 0x00c8);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x0042 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x0044, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x0044, 0x0258);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x0044 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x0046, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x0046, 0x0000);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x0046 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x004A, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x004A, 0x0000);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x004A });
            }
            // 0x0062 and 0x0082 continue the 0x20 stride above 0x0042. Unlike 0x0022 and 0x0042,
            // they default to zero.
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x0062, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x0062, 0x0000);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x0062 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x0082, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x0082, 0x0000);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x0082 });
            }
            // Another pair 0x20 apart: 0x01A2 and 0x01C2 get 0x04b0. 0x01AC and 0x01CC, each 0x0A
            // above its partner, get 0x00c8. The checks interleave the two pairs, so the returned
            // list follows this order rather than sorted address order.
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x01A2, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x01A2, 0x04b0);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x01A2 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x01AC, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x01AC, 0x00c8);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x01AC });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x01C2, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x01C2, 0x04b0);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x01C2 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x01CC, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x01CC, 0x00c8);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x01CC });
            }
            // 0x7702 and 0x7708 are checked before the 0x7E00 group and before their neighbours
            // 0x7703 and 0x7709, so list order again differs from address order. Both default to
            // 0x00ff.
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7702, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7702, 0x00ff);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7702 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7708, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7708, 0x00ff);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7708 });
            }
            // The three consecutive addresses 0x7E00 to 0x7E02 each default to 0x0001.
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7E00, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7E00, 0x0001);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7E00 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7E01, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7E01, 0x0001);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7E01 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7E02, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7E02, 0x0001);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7E02 });
            }
            // 0x7703 to 0x7706 and 0x7709 to 0x770C are two runs six apart that receive the same
            // sequence: 0x00ff, 0x00ff, 0x001e, 0x00aa. Together with 0x7702 and 0x7708 above, the
            // five-address runs starting at 0x7702 and at 0x7708 get identical defaults.
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7703, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7703, 0x00ff);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7703 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7704, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7704, 0x00ff);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7704 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7705, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7705, 0x001e);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7705 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7706, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7706, 0x00aa);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7706 });
            }
            // The second run begins here, and each value matches the entry six addresses lower in
            // the first run.
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x7709, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x7709, 0x00ff);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x7709 });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x770A, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x770A, 0x00ff);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x770A });
            }
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x770B, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x770B, 0x001e);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x770B });
            }
            // Last check. After it the out list holds every address written during this call, or
            // none if the descriptor already held all of them.
            if (!descriptor.TryGetEEPROMSetting(boardType, interfaceID, 0x770C, out value, out tempV))
            {
                descriptor.SetEEPROMSetting(boardType, interfaceID, 0x770C, 0x00aa);
                eepromAddressesList.Add(new Descriptor.EEPROMPair { Address = 0x770C });
            }
        }
    }
}
