/*
 * Fills in default EEPROM settings for one EH board in a Descriptor, writing only addresses that
 * have no stored value yet, and reports which addresses it wrote. The single static method checks
 * each address with TryGetEEPROMSetting and, when that returns false, calls SetEEPROMSetting with
 * a default and appends an EEPROMPair carrying just that address to a list the caller receives
 * through the out parameter. A board whose InterfaceID is 4 gets only address 42 and the method
 * returns at once. Every other board gets the longer set: four analog-limit groups filled from
 * AtoDLimit.GetDefaults, and the remaining addresses from literal constants. Existing values are
 * never overwritten, so settings already present in the descriptor survive a repeated call.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom
{
    public partial class EepromDefaultValueInitializer
    {
        /// <summary>
        /// The board is used only for its InterfaceID. Every read and write goes through descriptor
        /// with BoardType.EH and that id. The out sequence lists, in the order of the checks below,
        /// each address this call filled, and it is empty when every checked address already had a
        /// setting. Defaults are written into descriptor as a side effect, so the caller gets both
        /// an updated descriptor and the list of addresses that changed.
        /// </summary>
        public static void InitializeDefaultValuesIfNeeded_V100_for_EdgeEH400(InterfaceBoard board, Descriptor descriptor, out IEnumerable<Descriptor.EEPROMPair> eepromAddressesSet)
        {
            // The id is passed to every TryGetEEPROMSetting and SetEEPROMSetting call and also
            // chooses the branch below, so each board's settings are looked up and written under
            // its own id.
            byte boardId = board.InterfaceID;
            List<Descriptor.EEPROMPair> modifiedEepromPropertyset = new List<Descriptor.EEPROMPair>();
            // The out parameter is bound to the list before any additions, so the caller holds the
            // same list object and sees every address added later, including on the early return
            // for board 4. C# requires an out parameter to be assigned before any return, so this
            // assignment has to stay ahead of the first return.
            eepromAddressesSet = modifiedEepromPropertyset;
            // property and propertyFormat only receive TryGetEEPROMSetting's outputs and are never
            // read. Each block uses just the boolean result as a test of whether the address
            // already has a value.
            ushort property;
            string propertyFormat;

            // Board id 4 gets only address 42 and skips everything below, including the
            // AtoDLimit.GetDefaults calls. For example, a board with id 4 and nothing stored
            // yields a list holding one pair with Address 42.
            if (boardId == 4)
            {

                #region V.1.0.0.0 EH-400-4 EEPROM default value definition 

                // The default is written only when this returns false. The stored value is never
                // inspected, so any value already present, including 0, is kept as it is.
                if (!descriptor.TryGetEEPROMSetting(
                    BoardType.EH,
                    boardId,
                    42,
                    out property,
                    out propertyFormat))
                {
                    // The default here is 0, the same value the path for other boards writes to
                    // address 42 further down.
                    descriptor.SetEEPROMSetting(BoardType.EH, boardId, 42, 0);
                    // Each pair sets only Address, so the list records which addresses were
                    // filled, not what was written. A consumer that needs the values has to read
                    // them back from descriptor.
                    modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                    {
                        Address = 42
                    });
                }
                #endregion

                #region return
                // Returning here leaves every other address for board 4 unchecked and unwritten,
                // even if the descriptor has no value for it.
                return;
                #endregion
            }


            // The four default sets are fetched for every board other than 4, even when all of
            // their addresses already hold values. The second argument in each call matches the
            // number in that channel's region heading: 8, 12, 20 and 22.
            var defaultAtoD0 = AtoDLimit.GetDefaults(BoardType.EH, 8);
            // Each result is used only for its HRUL, HRLL, LRUL and LRLL members. Each of those
            // members is copied into one address of its channel's group.
            var defaultAtoD1 = AtoDLimit.GetDefaults(BoardType.EH, 12);
            // The variable names follow the channel number in the region headings (0, 1, 4, 5),
            // not the argument passed (8, 12, 20, 22).
            var defaultAtoD4 = AtoDLimit.GetDefaults(BoardType.EH, 20);
            var defaultAtoD5 = AtoDLimit.GetDefaults(BoardType.EH, 22);

            #region V.1.0.0.0 EH-400 EEPROM default value definition   

            #region ADC channel 0: Z0 (8)

            // Each channel group follows one layout. A base address is set to 0, the next four
            // addresses take HRUL, HRLL, LRUL and LRLL from that channel's defaults, and one
            // separate address between 30696 and 30703 is set to 12. For channel 0 the base is
            // 30480, so the limits land at 30481–30484 and the extra value at 30696.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30480,
                out property,
                out propertyFormat))
            {
                // 0 is written only when the base address is absent. The other addresses in the
                // group are checked on their own, so a partly filled group gets just its missing
                // entries.
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30480,
                    0);
                // The pair is appended right after the write, so the list order follows the order
                // of the checks in this method.
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30480,
                });
            }

            // PROP_ATOD_LIMITS.HRUL
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30481,
                out property,
                out propertyFormat))
            {
                // The limit values come from defaultAtoD0 rather than literals. Changing what
                // AtoDLimit.GetDefaults returns for EH and 8 changes what is written here, but an
                // existing value is still not replaced.
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30481,
                    defaultAtoD0.HRUL);
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30481,
                });
            }

            // PROP_ATOD_LIMITS.HRLL
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30482,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30482,
                    defaultAtoD0.HRLL);
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30482,
                });
            }

            // PROP_ATOD_LIMITS.LRUL
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30483,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30483,
                    defaultAtoD0.LRUL);
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30483,
                });
            }

            // PROP_ATOD_LIMITS.LRLL
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30484,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30484,
                    defaultAtoD0.LRLL);
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30484,
                });
            }

            // This address lies outside the 30480–30484 block, and it gets the literal 12 rather
            // than a value from defaultAtoD0.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30696,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30696,
                    12
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30696,
                });
            }
            #endregion

            #region ADC channel 1: Z1 HID Sense (12)
            // Channel 1 repeats the layout ten addresses higher: base 30490, limits at 30491–30494
            // from defaultAtoD1, and its extra value at 30698.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30490,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30490,
                    0);
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30490,
                });
            }

            // PROP_ATOD_LIMITS.HRUL
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30491,
                out property,
                out propertyFormat))
            {
                // Here the source is defaultAtoD1, not defaultAtoD0. A block copied from another
                // channel needs both its addresses and its defaults variable changed.
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30491,
                    defaultAtoD1.HRUL);
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30491,
                });
            }

            // PROP_ATOD_LIMITS.HRLL
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30492,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30492,
                    defaultAtoD1.HRLL);
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30492,
                });
            }

            // PROP_ATOD_LIMITS.LRUL
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30493,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30493,
                    defaultAtoD1.LRUL);
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30493,
                });
            }

            // PROP_ATOD_LIMITS.LRLL
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30494,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30494,
                    defaultAtoD1.LRLL);
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30494,
                });
            }

            // Channel 1's extra address is 30698, two above channel 0's 30696. Channel 4 uses
            // 30702 and channel 5 uses 30703, so the spacing is irregular and each address must be
            // spelled out.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30698,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30698,
                    12
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30698,
                });
            }
            #endregion

            #region ADC channel 4: Z4 Potintiormeter (20)

            // Channel 4 starts at 30510 and channel 5 at 30515, only five apart. The two groups
            // are therefore contiguous: channel 4 occupies 30510–30514 and channel 5 occupies
            // 30515–30519, with no gap between them.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30510,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30510,
                    0);
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30510,
                });
            }

            // PROP_ATOD_LIMITS.HRUL
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30511,
                out property,
                out propertyFormat))
            {
                // Channel 4's limits come from defaultAtoD4, which was fetched with argument 20.
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30511,
                    defaultAtoD4.HRUL);
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30511,
                });
            }

            // PROP_ATOD_LIMITS.HRLL
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30512,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30512,
                    defaultAtoD4.HRLL);
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30512,
                });
            }

            // PROP_ATOD_LIMITS.LRUL
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30513,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30513,
                    defaultAtoD4.LRUL);
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30513,
                });
            }

            // PROP_ATOD_LIMITS.LRLL
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30514,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30514,
                    defaultAtoD4.LRLL);
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30514,
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30702,
                out property,
                out propertyFormat))
            {
                // The same literal 12 used for channels 0 and 1 goes to channel 4's extra address
                // 30702.
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30702,
                    12
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30702,
                });
            }
            #endregion

            #region ADC channel 5: Z5 (22)
            // Channel 5's base 30515 directly follows channel 4's last limit at 30514. An address
            // change in either group can make the two collide.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30515,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30515,
                    0);
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30515,
                });
            }

            // PROP_ATOD_LIMITS.HRUL
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30516,
                out property,
                out propertyFormat))
            {
                // defaultAtoD5, fetched with argument 22, supplies these four limits at
                // 30516–30519.
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30516,
                    defaultAtoD5.HRUL);
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30516,
                });
            }

            // PROP_ATOD_LIMITS.HRLL
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30517,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30517,
                    defaultAtoD5.HRLL);
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30517,
                });
            }

            // PROP_ATOD_LIMITS.LRUL
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30518,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30518,
                    defaultAtoD5.LRUL);
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30518,
                });
            }

            // PROP_ATOD_LIMITS.LRLL
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30519,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30519,
                    defaultAtoD5.LRLL);
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30519,
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30703,
                out property,
                out propertyFormat))
            {
                // Channel 5's extra address 30703 sits right after channel 4's 30702 and also gets
                // 12.
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30703,
                    12
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30703,
                });
            }
            #endregion

            #region PROP_I2C_ADDR_RD 3.0 BME AIR TEMP
            // From here on every default is a literal. Address 34 gets 200 and address 36 below
            // gets 600.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                34,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    34,
                    200
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 34,
                });
            }
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                36,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    36,
                    600
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 36,
                });
            }
            #endregion

            #region TX RS485#1 IDLE state pin level TX RS485#2 IDLE state pin level RS485 Termination mode
            // Address 38 gets the single value 0, which covers all three items named in the region
            // heading.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                38,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    38,
                    0
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 38,
                });
            }
            #endregion

            #region Device Group Membership
            // (ushort)(0 << 5) evaluates to 0, so address 42 ends up with the same default as on
            // board 4's path. A board with id 4 never reaches this block.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                42,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    42,
                    (ushort)(0 << 5)
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 42,
                });
            }
            #endregion

            #region Master Group Membership
            // Address 98 uses the same (0 << 5) expression, so it also receives 0.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                98,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    98,
                    (ushort)(0 << 5)
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 98,
                });
            }
            #endregion

            #region RS485#1/2 Fail timeout
            // The timeouts are written as products. 30 * 40 gives 1200 for address 418, and 5 * 40
            // below gives 200 for address 428. Both products are compile-time constants.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                418,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    418,
                    30 * 40
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 418,
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                428,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    428,
                    5 * 40
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 428,
                });
            }
            #endregion

            #region ADC channels 2 and 3: Z2, Z3
            // This block is not laid out by channel like the ones above. Its addresses are checked
            // in the order 30466, 30472, 32256, 32258, 30467, 30468, 30469, 30470, 30473, 30474,
            // 30475, 30476, and the list receives any filled addresses in that order.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30466,
                out property,
                out propertyFormat))
            {
                // 255 goes to 30466, and also to 30472, 30467, 30468, 30473 and 30474 further
                // down.
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30466,
                    255
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30466,
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30472,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30472,
                    255
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30472,
                });
            }

            // 32256 and 32258 lie far from the other addresses in this block, and both get 1.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                32256,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    32256,
                    1
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 32256,
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                32258,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    32258,
                    1
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 32258,
                });
            }

            // The addresses 30466–30470 and 30472–30476 receive matching values position by
            // position, six apart: 255, 255, 255, 30, 170 in both runs. 30471 is not touched.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30467,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30467,
                    255
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30467,
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30468,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30468,
                    255
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30468,
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30469,
                out property,
                out propertyFormat))
            {
                // 30469 gets 30, and its counterpart six higher, 30475, gets the same value below.
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30469,
                    30
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30469,
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30470,
                out property,
                out propertyFormat))
            {
                // 30470 gets 170, and its counterpart 30476 gets the same value at the end of the
                // method.
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30470,
                    170
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30470,
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30473,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30473,
                    255
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30473,
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30474,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30474,
                    255
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30474,
                });
            }

            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30475,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30475,
                    30
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30475,
                });
            }

            // This is the last check. The method then ends without an explicit return, and the out
            // list holds every address this call filled for a board other than 4.
            if (!descriptor.TryGetEEPROMSetting(
                BoardType.EH,
                boardId,
                30476,
                out property,
                out propertyFormat))
            {
                descriptor.SetEEPROMSetting(BoardType.EH, boardId,
                    30476,
                    170
                    );
                modifiedEepromPropertyset.Add(new Descriptor.EEPROMPair()
                {
                    Address = 30476,
                });
            }
            #endregion
            #endregion
        }
    }
}
