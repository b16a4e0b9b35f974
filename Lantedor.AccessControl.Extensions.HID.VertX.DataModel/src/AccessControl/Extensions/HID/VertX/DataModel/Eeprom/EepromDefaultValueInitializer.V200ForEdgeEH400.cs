/*
 * Fills in missing default EEPROM settings for an EdgeEH400 board on one interface of a
 * Descriptor, and reports which addresses it had to write. Each address is first looked up with
 * TryGetEEPROMSetting. Only when that lookup fails is a default stored with SetEEPROMSetting and
 * the address added to the returned list, so values already present are left as they are. The
 * defaults come in four blocks of six addresses, each block fed by its own AtoDLimit defaults
 * object. Two further addresses apply only to interface 1.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom
{
    public partial class EepromDefaultValueInitializer
    {
        /// <summary>
        /// Each missing setting yields one EEPROMPair carrying only its Address, in the order the
        /// checks run below. With nothing present, interface 1 gets 26 entries and any other
        /// interface gets 24. With everything present, the out sequence is empty rather than null.
        /// For example, if a descriptor for interface 2 already holds every address except 30722
        /// and 30705, the result is exactly [30722, 30705].
        /// </summary>
        public static void InitializeDefaultValuesIfNeeded_V200_for_EdgeEH400(byte interfaceID, Descriptor descriptor, out IEnumerable<Descriptor.EEPROMPair> eepromAddressesSet)
        {
            List<Descriptor.EEPROMPair> eepromAddressesList = new List<Descriptor.EEPROMPair>();
            // The out parameter is bound to the list before any entries are added, so the caller
            // receives this same list object with every address appended below.
            eepromAddressesSet = eepromAddressesList;

            // The limit defaults are fetched before the checks and used whether or not any of this
            // block's addresses turn out to be missing. The second argument (16 here, then 18, 20
            // and 22 for the later blocks) selects which defaults come back; the four limit fields
            // are read only on the branches that need them.
            AtoDLimit atodLimitHipA = AtoDLimit.GetDefaults(BoardType.EdgeEH400, 16);
            // Block A covers 30720 through 30724 plus 30704. Its first address defaults to 0, its
            // next four to the HRUL, HRLL, LRUL and LRLL fields in that order, and its last to the
            // constant 4. The eepromValue and friendlyName variables declared here are reused by
            // every later check.
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30720, out var eepromValue, out var friendlyName))
            {
                // A lookup failure is the only path that writes. The value assigned just before
                // SetEEPROMSetting is the default that gets stored, and the Add that follows is
                // the only record the caller gets of it.
                eepromValue = 0;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30720, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30720 });
            }
            // Each following check repeats the same read, default, write and record pattern,
            // differing only in its address and its default value.
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30721, out eepromValue, out friendlyName))
            {
                eepromValue = atodLimitHipA.HRUL;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30721, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30721 });
            }
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30722, out eepromValue, out friendlyName))
            {
                eepromValue = atodLimitHipA.HRLL;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30722, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30722 });
            }
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30723, out eepromValue, out friendlyName))
            {
                eepromValue = atodLimitHipA.LRUL;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30723, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30723 });
            }
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30724, out eepromValue, out friendlyName))
            {
                eepromValue = atodLimitHipA.LRLL;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30724, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30724 });
            }
            // The sixth setting of each block sits apart from the contiguous run. It is 30704
            // here, then 30705, 30706 and 30707 for blocks B to D, rising by one per block while
            // the main runs rise by five.
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30704, out eepromValue, out friendlyName))
            {
                eepromValue = 4;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30704, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30704 });
            }

            // Block B mirrors block A with its own defaults object: 30725 defaults to 0, 30726 to
            // 30729 take the four limit fields in the same order, and 30705 defaults to 4.
            AtoDLimit atodLimitHipB = AtoDLimit.GetDefaults(BoardType.EdgeEH400, 18);
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30725, out eepromValue, out friendlyName))
            {
                eepromValue = 0;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30725, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30725 });
            }
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30726, out eepromValue, out friendlyName))
            {
                eepromValue = atodLimitHipB.HRUL;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30726, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30726 });
            }
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30727, out eepromValue, out friendlyName))
            {
                eepromValue = atodLimitHipB.HRLL;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30727, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30727 });
            }
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30728, out eepromValue, out friendlyName))
            {
                eepromValue = atodLimitHipB.LRUL;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30728, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30728 });
            }
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30729, out eepromValue, out friendlyName))
            {
                eepromValue = atodLimitHipB.LRLL;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30729, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30729 });
            }
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30705, out eepromValue, out friendlyName))
            {
                eepromValue = 4;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30705, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30705 });
            }

            // Block C follows the same layout: 30730 defaults to 0, 30731 to 30734 take HRUL,
            // HRLL, LRUL and LRLL from this block's defaults, and 30706 defaults to 4.
            AtoDLimit atodLimitHipC = AtoDLimit.GetDefaults(BoardType.EdgeEH400, 20);
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30730, out eepromValue, out friendlyName))
            {
                eepromValue = 0;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30730, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30730 });
            }
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30731, out eepromValue, out friendlyName))
            {
                eepromValue = atodLimitHipC.HRUL;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30731, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30731 });
            }
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30732, out eepromValue, out friendlyName))
            {
                eepromValue = atodLimitHipC.HRLL;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30732, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30732 });
            }
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30733, out eepromValue, out friendlyName))
            {
                eepromValue = atodLimitHipC.LRUL;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30733, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30733 });
            }
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30734, out eepromValue, out friendlyName))
            {
                eepromValue = atodLimitHipC.LRLL;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30734, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30734 });
            }
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30706, out eepromValue, out friendlyName))
            {
                eepromValue = 4;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30706, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30706 });
            }

            // Block D completes the pattern: 30735 defaults to 0, 30736 to 30739 take the limit
            // fields from this defaults object, and 30707 defaults to 4.
            AtoDLimit atodLimitHipD = AtoDLimit.GetDefaults(BoardType.EdgeEH400, 22);
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30735, out eepromValue, out friendlyName))
            {
                eepromValue = 0;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30735, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30735 });
            }
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30736, out eepromValue, out friendlyName))
            {
                eepromValue = atodLimitHipD.HRUL;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30736, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30736 });
            }
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30737, out eepromValue, out friendlyName))
            {
                eepromValue = atodLimitHipD.HRLL;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30737, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30737 });
            }
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30738, out eepromValue, out friendlyName))
            {
                eepromValue = atodLimitHipD.LRUL;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30738, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30738 });
            }
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30739, out eepromValue, out friendlyName))
            {
                eepromValue = atodLimitHipD.LRLL;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30739, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30739 });
            }
            if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30707, out eepromValue, out friendlyName))
            {
                eepromValue = 4;
                descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 30707, eepromValue);
                eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 30707 });
            }

            // Addresses 34 and 66 are checked and defaulted only for interface 1. For any other
            // interfaceID this block is skipped, so those addresses are never written or reported
            // for them.
            if (interfaceID == 1)
            {
                // Address 34 defaults to 0 when absent and is appended after all four blocks'
                // addresses.
                if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 34, out eepromValue, out friendlyName))
                {
                    eepromValue = 0;
                    descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 34, eepromValue);
                    eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 34 });
                }
                // Address 66 also defaults to 0 and is the last entry that can be added, so when
                // both are missing on interface 1 the list ends with 34 followed by 66.
                if (!descriptor.TryGetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 66, out eepromValue, out friendlyName))
                {
                    eepromValue = 0;
                    descriptor.SetEEPROMSetting(BoardType.EdgeEH400, interfaceID, 66, eepromValue);
                    eepromAddressesList.Add(new Descriptor.EEPROMPair() { Address = 66 });
                }
            }
        }
    }
}
