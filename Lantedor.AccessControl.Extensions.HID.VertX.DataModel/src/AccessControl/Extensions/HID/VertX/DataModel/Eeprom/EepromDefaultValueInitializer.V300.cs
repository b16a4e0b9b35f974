/*
 * Fills in default settings for one interface of this board type on a descriptor, leaving any that
 * already exist untouched. Five limit blocks are handled in turn: for each one,
 * AtoDLimit.GetDefaults supplies the values, the block's five consecutive addresses and its one
 * companion address are checked, and only the missing ones are set. Twelve further addresses are
 * then defaulted to 0. Each address set is appended to the out list in check order, so a
 * descriptor holding nothing for this interface yields 42 entries (5 × 6 + 12).
 */
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom
{
    /// <summary>
    /// Public class that initializes default values if needed
    /// </summary>
    public partial class EepromDefaultValueInitializer
    {
        /// <summary>
        /// If default eeprom values are not set on this session (connection), this will
        /// set a list of known default values.
        /// </summary>
        /// <param name="interfaceID"></param>
        /// <param name="descriptor"></param>
        /// <param name="eepromAddressesSet"></param>
        public static void InitializeDefaultValuesIfNeededV300(byte interfaceID, Descriptor descriptor,
            out IEnumerable<Descriptor.EEPROMPair> eepromAddressesSet)
        {
            // Every address that was missing and got a default is recorded here, so the caller
            // learns exactly which settings this call created and can act on only those.
            var eepromUsed = new List<Descriptor.EEPROMPair>();
            // The out parameter is bound to the list before any work, so it is never null; when
            // every setting already exists it comes back empty.
            eepromAddressesSet = eepromUsed;

            // Both out values are discarded; only whether a setting already exists matters, and an
            // existing value is never overwritten.
            ushort value;
            string dimension;
            // Limits for the block at offset 0. Each later block of five limit addresses fetches
            // its own defaults first, so reordering these groups would pair addresses with the
            // wrong channel's limits.
            var hid_adtod = AtoDLimit.GetDefaults(BoardType.IntelliV300, 0);
            // Every check is keyed by board type, interface and address, so defaults fill gaps per
            // interface, and a second call on the same descriptor adds nothing and returns an
            // empty list.
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30480, out value, out dimension))
            {
                // The first address of each limit block starts at 0; only the next four take
                // values from the AtoDLimit defaults.
                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30480, 0);
                // Only the address is recorded; the pair's other members keep their defaults, so
                // callers must read the value back from the descriptor.
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30480,
                });

            }

            // Tested on its own, not only when 30480 was missing: a descriptor that holds 30480
            // but lacks 30481 still gets 30481, and the list gains that single entry.
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30481, out value, out dimension))
            {

                // Limit order within a block is fixed: HRUL, HRLL, LRUL, LRLL at the block's
                // second to fifth addresses.
                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30481, hid_adtod.HRUL);
                // Entries are appended in check order, so the list runs block by block, each
                // block's five limits before its companion, and ends with the twelve spaced
                // addresses.
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30481,
                });

            }

            // Existing values are never compared with the defaults: a 30482 already present with a
            // value other than HRLL is left as it is and is not listed.
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30482, out value, out dimension))
            {

                // The descriptor is changed in place and nothing is rolled back, so if a later set
                // call throws, the settings made before it stay on the descriptor.
                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30482, hid_adtod.HRLL);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30482,
                });

            }

            // Each TryGet overwrites value and dimension, but nothing reads them between checks,
            // so one check's result cannot leak into the next.
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30483, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30483, hid_adtod.LRUL);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30483,
                });

            }

            // Last limit of the first block; after this check all five of the block's limits exist
            // for interfaceID, whichever path each check took.
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30484, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30484, hid_adtod.LRLL);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30484,
                });

            }

            // This address is not adjacent to its limit block yet belongs with it; each block has
            // one such companion address set to 12 (30696, 30698, 30701, 30702, 30703).
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30696, out value, out dimension))
            {

                // A literal 12, independent of hid_adtod, so it does not change with the offset
                // whose defaults were fetched.
                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30696, 12);
                // On a fresh descriptor this is the sixth entry, closing the first block's group
                // after 30480 to 30484.
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30696,
                });

            }

            // Second block, limits at offset 4, addresses 30490 to 30494. The offsets passed to
            // GetDefaults are 0, 4, 10, 12 and 14, each matched to its own address block.
            hid_adtod = AtoDLimit.GetDefaults(BoardType.IntelliV300, 4);
            // Fetched even when all six of the block's addresses already exist, so GetDefaults
            // runs on every call; addresses 30485 to 30489 are never touched.
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30490, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30490, 0);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30490,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30491, out value, out dimension))
            {

                // hid_adtod now holds the offset 4 defaults, so the HRUL written here can differ
                // from the one written to 30481.
                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30491, hid_adtod.HRUL);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30491,
                });

            }

            // Example: a descriptor holding 30490 and 30491 but none of 30492 to 30494 gets three
            // entries from these checks, for 30492, 30493 and 30494 in that order.
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30492, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30492, hid_adtod.HRLL);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30492,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30493, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30493, hid_adtod.LRUL);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30493,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30494, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30494, hid_adtod.LRLL);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30494,
                });

            }

            // Checked after the block's limits, so in the list it follows 30494 even though its
            // address is far higher.
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30698, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30698, 12);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30698,
                });

            }

            // Block for offset 10, addresses 30505 to 30509; the gap from 30495 is not covered
            // here.
            hid_adtod = AtoDLimit.GetDefaults(BoardType.IntelliV300, 10);
            // The address step and the offset step differ between blocks: offset 0 to 4 moved the
            // block start by 10 (30480 to 30490), while offset 4 to 10 moves it by 15 (30490 to
            // 30505).
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30505, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30505, 0);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30505,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30506, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30506, hid_adtod.HRUL);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30506,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30507, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30507, hid_adtod.HRLL);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30507,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30508, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30508, hid_adtod.LRUL);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30508,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30509, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30509, hid_adtod.LRLL);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30509,
                });

            }

            // Companion for the offset 10 block; addresses 30699 and 30700, between it and 30698,
            // are not touched.
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30701, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30701, 12);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30701,
                });

            }

            // Block for offset 12, addresses 30510 to 30514, directly after the previous block.
            hid_adtod = AtoDLimit.GetDefaults(BoardType.IntelliV300, 12);
            // This block starts at 30510, directly after 30509, while the offset advances by only
            // 2.
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30510, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30510, 0);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30510,
                });

            }

            // On a fresh descriptor this is the list's 20th entry: 18 from the first three blocks,
            // then 30510, then 30511.
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30511, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30511, hid_adtod.HRUL);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30511,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30512, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30512, hid_adtod.HRLL);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30512,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30513, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30513, hid_adtod.LRUL);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30513,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30514, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30514, hid_adtod.LRLL);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30514,
                });

            }

            // Companion for the offset 12 block; in the list it comes after 30514.
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30702, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30702, 12);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30702,
                });

            }

            // Block for offset 14, addresses 30515 to 30519.
            hid_adtod = AtoDLimit.GetDefaults(BoardType.IntelliV300, 14);
            // Last GetDefaults call; hid_adtod keeps these offset 14 values for the rest of the
            // method, though the twelve spaced addresses below do not use them.
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30515, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30515, 0);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30515,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30516, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30516, hid_adtod.HRUL);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30516,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30517, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30517, hid_adtod.HRLL);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30517,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30518, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30518, hid_adtod.LRUL);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30518,
                });

            }

            // With this check the last limit block is complete: 25 limit addresses in all,
            // 30480–30484, 30490–30494, 30505–30509, 30510–30514 and 30515–30519.
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30519, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30519, hid_adtod.LRLL);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30519,
                });

            }

            // Last companion; together with 30701 and 30702 it makes a run of three consecutive
            // companion addresses, each set to 12 only when absent.
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30703, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 30703, 12);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30703,
                });

            }

            // Twelve addresses spaced 32 apart, from 34 to 386 (34 + 11 × 32), each defaulted to 0
            // and not tied to any limit defaults.
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 34, out value, out dimension))
            {

                // Checked after all five limit blocks, so on a fresh descriptor these twelve are
                // the list's entries 31 to 42.
                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 34, 0);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 34,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 66, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 66, 0);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 66,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 98, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 98, 0);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 98,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 130, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 130, 0);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 130,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 162, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 162, 0);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 162,
                });

            }

            // The sixth of the twelve; like the rest, it gets the literal 0 whatever interfaceID
            // is being filled.
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 194, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 194, 0);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 194,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 226, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 226, 0);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 226,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 258, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 258, 0);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 258,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 290, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 290, 0);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 290,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 322, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 322, 0);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 322,
                });

            }

            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 354, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 354, 0);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 354,
                });

            }

            // Final check: after it, all 42 addresses are present for interfaceID, whether they
            // were set now or before.
            if (!descriptor.TryGetEEPROMSetting(BoardType.IntelliV300, interfaceID, 386, out value, out dimension))
            {

                descriptor.SetEEPROMSetting(BoardType.IntelliV300, interfaceID, 386, 0);
                eepromUsed.Add(new Descriptor.EEPROMPair()
                {
                    Address = 386,
                });

            }

        }
    }
}
