/*
 * Fills in missing EEPROM settings for an EDGEProWithTMP board on one interface of a Descriptor,
 * and reports which addresses it filled. The single static method walks a fixed list of addresses
 * grouped as two readers, inputs 3 to 5, outputs 0 and 9 and a dipswitch block. For each address
 * it asks the descriptor for a stored value and, only when that lookup fails, writes a default and
 * records the address. A-to-D limit defaults come from AtoDLimit.GetDefaults, one call per reader
 * or input group, while every other default is a literal in the call. Values already present are
 * left as they are, so the method only adds settings and never overwrites them.
 */
using System.Collections.Generic;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom
{
    public partial class EepromDefaultValueInitializer
    {
        /// <summary>
        /// Walks each address in a fixed order. Where the descriptor reports no stored value, it
        /// writes the default and appends an EEPROMPair holding only that address to the returned
        /// sequence. The board type passed to every descriptor call is EDGEProWithTMP, whatever the
        /// descriptor holds, and interfaceID is passed through unchanged. When every setting is
        /// already present, the sequence comes back empty, not null. No call is wrapped in a try
        /// block, so an exception from the descriptor or from AtoDLimit leaves the remaining
        /// addresses unchecked.
        /// </summary>
        public static void InitializeDefaultValuesIfNeededEdge(byte interfaceID, Descriptor descriptor, out IEnumerable<Descriptor.EEPROMPair> eepromAddressesSet)
        {
            // One list collects every address that received a default. Its order matches the order
            // of the checks below, so Reader 1 entries come first and dipswitch entries last.
            List<Descriptor.EEPROMPair> settingToUpdate = new List<Descriptor.EEPROMPair>();
            // The out parameter refers to this same list before any entry is added, so every later
            // Add shows up in what the caller receives; no copy is made at the end.
            eepromAddressesSet = settingToUpdate;

            // Shared by every lookup below. The decision to write a default rests on the boolean
            // result of each call, not on the value the call returns.
            ushort value;
            // Also shared by every lookup: each call overwrites the message from the one before,
            // so only the boolean outcome of each call affects what happens next.
            string errorMessage;

            // Default limits for the first reader, fetched once and reused by the four limit
            // checks that follow (HRUL, HRLL, LRUL, LRLL). The second argument is 8 here and
            // differs per group (12, 18, 20 and 22 below); it is passed through as it stands. The
            // object is fetched even when all four limit settings turn out to be present already.
            var reader1AtoDlimits = AtoDLimit.GetDefaults(BoardType.EDGEProWithTMP, 8);

            #region Reader #1
            // Pattern repeated for every address: a false result from TryGetEEPROMSetting is the
            // only trigger for a write, so whatever value a successful lookup finds is kept. The
            // config address of each reader receives the literal 0 rather than a value from the
            // limits object.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EDGEProWithTMP,
                interfaceID,
                (ushort)SettingAddresses.AddressForAtoDReader1Config,
                out value,
                out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                   (ushort)SettingAddresses.AddressForAtoDReader1Config,
                   0);

                // Only Address is set on the recorded pair. The default just written is not copied
                // into it, so a caller that needs the value must read it back from the descriptor.
                // Any other members of EEPROMPair keep their own defaults.
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForAtoDReader1Config
                });
            }

            // HRUL and, in the next check, HRLL take their defaults from reader1AtoDlimits. Each
            // of the four limit checks is independent, so a descriptor missing only one limit gets
            // only that one written and listed.
            if (!descriptor.TryGetEEPROMSetting(
               BoardType.EDGEProWithTMP,
               interfaceID,
               (ushort)SettingAddresses.AddressForAtoDReader1HRUL,
               out value,
               out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForAtoDReader1HRUL,
                    reader1AtoDlimits.HRUL);
                // The Add follows the write, so an address appears in the list only after
                // SetEEPROMSetting has returned without throwing.
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForAtoDReader1HRUL
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
              BoardType.EDGEProWithTMP,
              interfaceID,
              (ushort)SettingAddresses.AddressForAtoDReader1HRLL,
              out value,
              out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForAtoDReader1HRLL,
                    reader1AtoDlimits.HRLL);
                // Each Add sits inside its if block, so a setting that was found produces neither
                // a write nor a list entry.
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForAtoDReader1HRLL
                });
            }

            // LRUL and LRLL follow the same rule, using the lower pair of values from the same
            // limits object. No check compares the limits with each other or with a stored
            // neighbour, so a mix of stored and default limits can result.
            if (!descriptor.TryGetEEPROMSetting(
             BoardType.EDGEProWithTMP,
             interfaceID,
             (ushort)SettingAddresses.AddressForAtoDReader1LRUL,
             out value,
             out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForAtoDReader1LRUL,
                    reader1AtoDlimits.LRUL);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForAtoDReader1LRUL
                });
            }

            // LRLL is the last of the four limits. Like the others, it is written with the value
            // from reader1AtoDlimits exactly as returned, with no adjustment here.
            if (!descriptor.TryGetEEPROMSetting(
             BoardType.EDGEProWithTMP,
             interfaceID,
             (ushort)SettingAddresses.AddressForAtoDReader1LRLL,
             out value,
             out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForAtoDReader1LRLL,
                    reader1AtoDlimits.LRLL);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForAtoDReader1LRLL
                });
            }
            // Closes the Reader 1 group with a literal default of 12 instead of a limits value.
            // The same literal is used for the second reader and for inputs 3 to 5.
            if (!descriptor.TryGetEEPROMSetting(
             BoardType.EDGEProWithTMP,
             interfaceID,
             (ushort)SettingAddresses.AddressForConfigurationCLService,
             out value,
             out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForConfigurationCLService,
                    12);
                // After this Add, the list holds between zero and six Reader 1 entries, one per
                // missing setting.
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForConfigurationCLService
                });
            }



            #endregion

            #region Reader #2

            // A separate limits object for the second reader, requested with 12 instead of 8. The
            // Reader 2 checks mirror the Reader 1 checks address for address, using the Reader2
            // members of SettingAddresses.
            var reader2AtoDlimits = AtoDLimit.GetDefaults(BoardType.EDGEProWithTMP, 12);

            // The Reader 2 config is written as 0, like Reader 1's, regardless of whether any
            // Reader 1 setting was missing.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EDGEProWithTMP,
                interfaceID,
                (ushort)SettingAddresses.AddressForAtoDReader2Config,
                out value,
                out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                   (ushort)SettingAddresses.AddressForAtoDReader2Config,
                   0);

                // Reader 2 entries always follow all Reader 1 entries in the list, because the
                // groups run one after another.
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForAtoDReader2Config
                });
            }

            // The four Reader 2 limit addresses draw only on reader2AtoDlimits. Passing
            // reader1AtoDlimits here instead would give Reader 2 the Reader 1 defaults, and
            // nothing would raise an error.
            if (!descriptor.TryGetEEPROMSetting(
               BoardType.EDGEProWithTMP,
               interfaceID,
               (ushort)SettingAddresses.AddressForAtoDReader2HRUL,
               out value,
               out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForAtoDReader2HRUL,
                    reader2AtoDlimits.HRUL);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForAtoDReader2HRUL
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
              BoardType.EDGEProWithTMP,
              interfaceID,
              (ushort)SettingAddresses.AddressForAtoDReader2HRLL,
              out value,
              out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForAtoDReader2HRLL,
                    reader2AtoDlimits.HRLL);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForAtoDReader2HRLL
                });
            }

            // The lower-range pair for Reader 2, again taken from reader2AtoDlimits.
            if (!descriptor.TryGetEEPROMSetting(
             BoardType.EDGEProWithTMP,
             interfaceID,
             (ushort)SettingAddresses.AddressForAtoDReader2LRUL,
             out value,
             out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForAtoDReader2LRUL,
                    reader2AtoDlimits.LRUL);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForAtoDReader2LRUL
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
             BoardType.EDGEProWithTMP,
             interfaceID,
             (ushort)SettingAddresses.AddressForAtoDReader2LRLL,
             out value,
             out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForAtoDReader2LRLL,
                    reader2AtoDlimits.LRLL);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForAtoDReader2LRLL
                });
            }
            // CLService2 is the second-reader counterpart of the earlier CLService check and also
            // defaults to 12.
            if (!descriptor.TryGetEEPROMSetting(
             BoardType.EDGEProWithTMP,
             interfaceID,
             (ushort)SettingAddresses.AddressForConfigurationCLService2,
             out value,
             out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForConfigurationCLService2,
                    12);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForConfigurationCLService2
                });
            }
            #endregion

            #region Input 3

            // Inputs 3, 4 and 5 each get their own limits object from GetDefaults, with 18, 20 and
            // 22 as the second argument respectively.
            var input3AtoDlimits = AtoDLimit.GetDefaults(BoardType.EDGEProWithTMP, 18);

            // The first setting of input 3 uses the literal 30505 instead of a SettingAddresses
            // member. The same literal appears in the lookup, the write and the recorded pair;
            // changing one without the others would record an address different from the one
            // written.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EDGEProWithTMP,
                interfaceID,
                30505,
                out value,
                out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                   30505,
                   0);

                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = 30505
                });
            }

            // Input limits follow the reader pattern, using the Input3 members of SettingAddresses
            // and values from input3AtoDlimits.
            if (!descriptor.TryGetEEPROMSetting(
               BoardType.EDGEProWithTMP,
               interfaceID,
               (ushort)SettingAddresses.AddressForInput3HRUL,
               out value,
               out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForInput3HRUL,
                    input3AtoDlimits.HRUL);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForInput3HRUL
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
              BoardType.EDGEProWithTMP,
              interfaceID,
              (ushort)SettingAddresses.AddressForInput3HRLL,
              out value,
              out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForInput3HRLL,
                    input3AtoDlimits.HRLL);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForInput3HRLL
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
             BoardType.EDGEProWithTMP,
             interfaceID,
             (ushort)SettingAddresses.AddressForInput3LRUL,
             out value,
             out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForInput3LRUL,
                    input3AtoDlimits.LRUL);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForInput3LRUL
                });
            }

            // Input 3's LRLL check, taking the last of the four values from input3AtoDlimits.
            if (!descriptor.TryGetEEPROMSetting(
             BoardType.EDGEProWithTMP,
             interfaceID,
             (ushort)SettingAddresses.AddressForInput3LRLL,
             out value,
             out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForInput3LRLL,
                    input3AtoDlimits.LRLL);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForInput3LRLL
                });
            }
            // The 30505 setting above defaults to 0, but AddressForConfiguringInput3 defaults to
            // 12.
            if (!descriptor.TryGetEEPROMSetting(
             BoardType.EDGEProWithTMP,
             interfaceID,
             (ushort)SettingAddresses.AddressForConfiguringInput3,
             out value,
             out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForConfiguringInput3,
                    12);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForConfiguringInput3
                });
            }
            #endregion

            #region Input 4

            // Input 4 repeats the input 3 sequence, passing 20 to GetDefaults and using 30510 as
            // the literal address of its first setting.
            var input4AtoDlimits = AtoDLimit.GetDefaults(BoardType.EDGEProWithTMP, 20);

            // As with 30505, the literal 30510 appears three times in this check, and all three
            // must stay equal for the recorded address to match the written one.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EDGEProWithTMP,
                interfaceID,
                30510,
                out value,
                out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                   30510,
                   0);

                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = 30510
                });
            }

            // Limit defaults for input 4 come only from input4AtoDlimits.
            if (!descriptor.TryGetEEPROMSetting(
               BoardType.EDGEProWithTMP,
               interfaceID,
               (ushort)SettingAddresses.AddressForInput4HRUL,
               out value,
               out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForInput4HRUL,
                    input4AtoDlimits.HRUL);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForInput4HRUL
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
              BoardType.EDGEProWithTMP,
              interfaceID,
              (ushort)SettingAddresses.AddressForInput4HRLL,
              out value,
              out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForInput4HRLL,
                    input4AtoDlimits.HRLL);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForInput4HRLL
                });
            }

            // Input 4's lower-range limits mirror those of input 3.
            if (!descriptor.TryGetEEPROMSetting(
             BoardType.EDGEProWithTMP,
             interfaceID,
             (ushort)SettingAddresses.AddressForInput4LRUL,
             out value,
             out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForInput4LRUL,
                    input4AtoDlimits.LRUL);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForInput4LRUL
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
             BoardType.EDGEProWithTMP,
             interfaceID,
             (ushort)SettingAddresses.AddressForInput4LRLL,
             out value,
             out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForInput4LRLL,
                    input4AtoDlimits.LRLL);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForInput4LRLL
                });
            }
            // Defaults to 12, matching the ConfiguringInput3 and ConfiguringInput5 checks.
            if (!descriptor.TryGetEEPROMSetting(
             BoardType.EDGEProWithTMP,
             interfaceID,
             (ushort)SettingAddresses.AddressForConfiguringInput4,
             out value,
             out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForConfiguringInput4,
                    12);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForConfiguringInput4
                });
            }
            #endregion

            #region Input 5

            // Input 5 passes 22 to GetDefaults and uses the literal 30515 for its first setting;
            // otherwise the sequence is the same as for inputs 3 and 4.
            var input5AtoDlimits = AtoDLimit.GetDefaults(BoardType.EDGEProWithTMP, 22);

            // The third literal address in this method, with the same three-way rule as 30505 and
            // 30510.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EDGEProWithTMP,
                interfaceID,
                30515,
                out value,
                out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                   30515,
                   0);

                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = 30515
                });
            }

            // Input 5 limits come from input5AtoDlimits.
            if (!descriptor.TryGetEEPROMSetting(
               BoardType.EDGEProWithTMP,
               interfaceID,
               (ushort)SettingAddresses.AddressForInput5HRUL,
               out value,
               out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForInput5HRUL,
                    input5AtoDlimits.HRUL);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForInput5HRUL
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
              BoardType.EDGEProWithTMP,
              interfaceID,
              (ushort)SettingAddresses.AddressForInput5HRLL,
              out value,
              out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForInput5HRLL,
                    input5AtoDlimits.HRLL);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForInput5HRLL
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
             BoardType.EDGEProWithTMP,
             interfaceID,
             (ushort)SettingAddresses.AddressForInput5LRUL,
             out value,
             out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForInput5LRUL,
                    input5AtoDlimits.LRUL);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForInput5LRUL
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
             BoardType.EDGEProWithTMP,
             interfaceID,
             (ushort)SettingAddresses.AddressForInput5LRLL,
             out value,
             out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForInput5LRLL,
                    input5AtoDlimits.LRLL);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForInput5LRLL
                });
            }
            // The last check in a group that uses a GetDefaults result. From here on, every
            // default is a literal written directly in the call.
            if (!descriptor.TryGetEEPROMSetting(
             BoardType.EDGEProWithTMP,
             interfaceID,
             (ushort)SettingAddresses.AddressForConfiguringInput5,
             out value,
             out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForConfiguringInput5,
                    12);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForConfiguringInput5
                });
            }
            #endregion

            #region Output 0
            // The Output 0 group has no limits object. Its five settings default to 200, 600, 0, 0
            // and 0, in the order ReadersControlTimeout, OnDurationOfTheBuzzer, FADelayOutput,
            // FAPulseRate and RoutingOutput0.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EDGEProWithTMP,
                interfaceID,
                (ushort)SettingAddresses.AddressForReadersControlTimeout,
                out value,
                out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForReadersControlTimeout,
                    200);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForReadersControlTimeout
                });
            }


            // 600 is written only when the lookup fails; a stored buzzer duration is kept whatever
            // its value.
            if (!descriptor.TryGetEEPROMSetting(
               BoardType.EDGEProWithTMP,
               interfaceID,
               (ushort)SettingAddresses.AddressForOnDurationOfTheBuzzer,
               out value,
               out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForOnDurationOfTheBuzzer,
                    600);
                // As elsewhere, the pair records only the address, not the 600 that was written.
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForOnDurationOfTheBuzzer
                });
            }

            // FADelayOutput, FAPulseRate and RoutingOutput0 all default to 0. A list entry for any
            // of them therefore means a 0 was written, not that a non-zero value was found.
            if (!descriptor.TryGetEEPROMSetting(
              BoardType.EDGEProWithTMP,
              interfaceID,
              (ushort)SettingAddresses.AddressForFADelayOutput,
              out value,
              out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForFADelayOutput,
                    0);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForFADelayOutput
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
             BoardType.EDGEProWithTMP,
             interfaceID,
             (ushort)SettingAddresses.AddressForFAPulseRate,
             out value,
             out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForFAPulseRate,
                    0);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForFAPulseRate
                });
            }

            // RoutingOutput0 closes the Output 0 group. A stored zero and a missing value end
            // differently even though both leave a zero in the descriptor, since only a failed
            // lookup adds a list entry.
            if (!descriptor.TryGetEEPROMSetting(
             BoardType.EDGEProWithTMP,
             interfaceID,
             (ushort)SettingAddresses.AddressForRoutingOutput0,
             out value,
             out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForRoutingOutput0,
                    0);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForRoutingOutput0
                });
            }
            #endregion

            #region Output 9
            // Output 9 has two settings: a configuration defaulting to 1200 and an on-time
            // defaulting to 200. 1200 is the largest literal default in this method.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EDGEProWithTMP,
                interfaceID,
                (ushort)SettingAddresses.AddressForOutput9Configuration,
                out value,
                out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForOutput9Configuration,
                    1200);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForOutput9Configuration
                });
            }

            // The on-time default of 200 equals the ReadersControlTimeout default above. The two
            // checks are independent, so either can be written without the other.
            if (!descriptor.TryGetEEPROMSetting(
               BoardType.EDGEProWithTMP,
               interfaceID,
               (ushort)SettingAddresses.AddressForOutput9OnTime,
               out value,
               out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForOutput9OnTime,
                    200);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForOutput9OnTime
                });
            }
            #endregion

            #region Dipswitches
            // The dipswitch group holds seven settings named IP, DHCP, DHCPTimeout, Subnet,
            // Gateway, PrimaryDNS and BackupDNS. Each is checked and, if missing, given a single
            // literal value at one address.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EDGEProWithTMP,
                interfaceID,
                (ushort)SettingAddresses.AddressForIP,
                out value,
                out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForIP,
                    255);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForIP
                });
            }
            // DHCP defaults to 1, while the IP, Subnet and Gateway checks use 255.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EDGEProWithTMP,
                interfaceID,
                (ushort)SettingAddresses.AddressForDHCP,
                out value,
                out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForDHCP,
                    1);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForDHCP
                });
            }
            // The DHCPTimeout default of 1 is independent of the DHCP check above; one can be
            // written while the other is kept.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EDGEProWithTMP,
                interfaceID,
                (ushort)SettingAddresses.AddressForDHCPTimeout,
                out value,
                out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForDHCPTimeout,
                    1);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForDHCPTimeout
                });
            }

            // The Subnet default is 255, the same literal as for IP and Gateway. Each is checked
            // and listed separately, so any subset of the three can be written.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EDGEProWithTMP,
                interfaceID,
                (ushort)SettingAddresses.AddressForSubnet,
                out value,
                out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForSubnet,
                    255);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForSubnet
                });
            }
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EDGEProWithTMP,
                interfaceID,
                (ushort)SettingAddresses.AddressForGateway,
                out value,
                out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForGateway,
                    255);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForGateway
                });
            }
            // PrimaryDNS defaults to 30 and BackupDNS below to 170. These are the only two
            // defaults in the dipswitch group that are neither 1 nor 255.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EDGEProWithTMP,
                interfaceID,
                (ushort)SettingAddresses.AddressForPrimaryDNS,
                out value,
                out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForPrimaryDNS,
                    30);
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForPrimaryDNS
                });
            }
            // The final check. Once it finishes, the caller's out sequence holds every address
            // written during this call, in order from Reader 1 to BackupDNS.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EDGEProWithTMP,
                interfaceID,
                (ushort)SettingAddresses.AddressForBackupDNS,
                out value,
                out errorMessage))
            {
                // Update EEPROM
                descriptor.SetEEPROMSetting(BoardType.EDGEProWithTMP, interfaceID,
                    (ushort)SettingAddresses.AddressForBackupDNS,
                    170);
                // The method has no return value. The out sequence and the changes made to the
                // descriptor are its only results.
                settingToUpdate.Add(new Descriptor.EEPROMPair
                {
                    Address = (ushort)SettingAddresses.AddressForBackupDNS
                });
            }

            #endregion
        }
    }
}
