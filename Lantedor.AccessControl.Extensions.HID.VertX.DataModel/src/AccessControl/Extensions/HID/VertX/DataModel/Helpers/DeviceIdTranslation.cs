/*
 * Maps VertX hardware references to numbers. GenerateIdFromReader turns a reader's interface ID
 * and position into a strike device ID. ConvertOutputToDisableCode looks up, for each board type,
 * the function code that disables a given output function. Neither method keeps any state. When a
 * method cannot produce a value, it returns a sentinel instead of throwing (0 for the ID, -1 for
 * the code), so callers must check the result.
 */
using System;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Actions;
using FunctionCodesCommon = Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.FunctionCodes;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers
{
    /// <summary>
    /// Static utility class to determine the DeviceID of a Strike or a siren.
    /// </summary>
    public static class DeviceIdTranslation
    {
        /// <summary>
        /// Generate the Strike Device ID which will be used by DE to call SetStrike action.
        /// The ID is computed as (InterfaceID * 2) + ReaderPosition + 1.
        /// Returns 0 if the reader is not a ReaderDescriptor.
        /// </summary>
        /// <param name="oReader">The reader of the strike</param>
        public static UInt32 GenerateIdFromReader(Lantedor.Sentinel.Common.Interfaces.DeviceExtension.IReader oReader)
        {
            // Only a ReaderDescriptor carries an interface ID and a reader position. Null and any
            // other IReader implementation fall through to the 0 result below.
            if ((oReader != null) && (oReader is ReaderDescriptor))
            {
                ReaderDescriptor portReader = (oReader as ReaderDescriptor);
                byte interfaceId = portReader.InterfaceID;
                byte posID = portReader.ReaderPosition;

                // The byte values are promoted to int before the arithmetic, so the sum cannot
                // wrap. For interface 2, position 1 the ID is 2*2+1+1 = 6, and interface 0,
                // position 0 gives 1, so a descriptor never yields the 0 used as the failure
                // value. The largest possible result, 255*2+255+1 = 766, fits in the UInt32
                // return.
                return (uint)( (interfaceId * 2) + posID +1 );
            }
            return 0;
        }

        /// <summary>
        /// Translates the output function code of a board to the digital function code that will disable it.
        /// Ex (V100, 0) -> 160, (V100, 1) -> 162, (V100, 16) -> 161, (V100, 17) -> 163
        /// Ex (V200, 0) -> 96, (V200, 1) -> 97
        /// Ex (V300, 0..11) -> 108..119
        /// Ex (V1000, 0) -> 12, (V1000, 1) -> 13
        /// Ex (V2000, 0) -> 160, (V2000, 1) -> 162, (V2000, 16) -> 161, (V2000, 17) -> 163
        /// Returns -1 if no disable code is known.
        /// </summary>
        public static int ConvertOutputToDisableCode(BoardType board, int functionCode)
        {
            // -1 is kept whenever no case below matches. That covers board types that have no
            // table here and function codes that the board's table does not list.
            int iDisableFunctionCode = -1;

           // Each board type has its own enum for the same int, so the value is reinterpreted
           // separately in each branch.
           switch (board)
            {
                case BoardType.V100:
                    // Casting the int to the enum does not validate it, so an undefined value
                    // matches no case and leaves -1.
                    switch ((FunctionCodesCommon.V100FunctionCode)functionCode)
                    {
                        // The V100 codes pair up by output type: 160 and 161 for the two strike
                        // functions, 162 and 163 for the two siren functions. The order of the
                        // values therefore differs from the order of the cases.
                        case FunctionCodesCommon.V100FunctionCode.V100_FWD_STRIKE_ON://0
                            {
                                iDisableFunctionCode = 160;
                            }  break;
                        case FunctionCodesCommon.V100FunctionCode.V100_SIREN_ON://1
                            {
                                iDisableFunctionCode = 162;
                            } break;
                        case FunctionCodesCommon.V100FunctionCode.V100_FWD_STRIKE_ON2://16
                            {
                                iDisableFunctionCode = 161;
                            } break;
                        case FunctionCodesCommon.V100FunctionCode.V100_SIREN_ON2://17
                            {
                                iDisableFunctionCode = 163;
                            } 
                            break;
                    }
                    // This break ends the V100 case of the outer switch; the breaks inside only
                    // leave the inner switch.
                    break;

                case BoardType.V200:
                    // Only the strike and siren auxiliary outputs have disable codes on this
                    // board; any other V200 code stays at -1.
                    switch ((FunctionCodesCommon.V200FunctionCode)functionCode)
                    {
                        case FunctionCodesCommon.V200FunctionCode.AUXOUT_STRIKE://0
                            {
                                iDisableFunctionCode = 96;
                            } break;
                        case FunctionCodesCommon.V200FunctionCode.AUXOUT_SIREN://1
                            {
                                iDisableFunctionCode = 97;
                            } break;
                    }
                    break;

                case BoardType.V300:
                    switch ((FunctionCodesCommon.V300FunctionCode)functionCode)
                    {
                        // The twelve V300 cases map in order onto 108 through 119, so each disable
                        // code equals 108 plus the case's position in this list. For example, the
                        // fifth case, V300_RDR1_FLASH_ON, gives 112.
                        case FunctionCodesCommon.V300FunctionCode.V300_FWD_STRIKE_ON://0
                            {
                                iDisableFunctionCode = 108;
                            }
                            break;

                        case FunctionCodesCommon.V300FunctionCode.V300_REV_STRIKE_ON://1
                            {
                                iDisableFunctionCode = 109;
                            }
                            break;

                        case FunctionCodesCommon.V300FunctionCode.V300_FWD_SIREN_ON://2
                            {
                                iDisableFunctionCode = 110;
                            }
                            break;

                        case FunctionCodesCommon.V300FunctionCode.V300_REV_SIREN_ON://3
                            {
                                iDisableFunctionCode = 111;
                            }
                            break;

                        case FunctionCodesCommon.V300FunctionCode.V300_RDR1_FLASH_ON://4
                            {
                                iDisableFunctionCode = 112;
                            }
                            break;

                        case FunctionCodesCommon.V300FunctionCode.V300_RDR2_FLASH_ON://5
                            {
                                iDisableFunctionCode = 113;
                            }
                            break;

                        case FunctionCodesCommon.V300FunctionCode.V300_RDR3_FLASH_ON://6
                            {
                                iDisableFunctionCode = 114;
                            }
                            break;

                        case FunctionCodesCommon.V300FunctionCode.V300_RDR4_FLASH_ON://7
                            {
                                iDisableFunctionCode = 115;
                            }
                            break;

                        case FunctionCodesCommon.V300FunctionCode.V300_RDR1_BEEP_ON://8
                            {
                                iDisableFunctionCode = 116;
                            }
                            break;

                        case FunctionCodesCommon.V300FunctionCode.V300_RDR2_BEEP_ON://9
                            {
                                iDisableFunctionCode = 117;
                            }
                            break;

                        case FunctionCodesCommon.V300FunctionCode.V300_RDR3_BEEP_ON://10
                            {
                                iDisableFunctionCode = 118;
                            }
                            break;

                        case FunctionCodesCommon.V300FunctionCode.V300_RDR4_BEEP_ON://11
                            {
                                iDisableFunctionCode = 119;
                            }
                            break;
                    }
                    break;

                case BoardType.V1000:
                    // Only the two auxiliary outputs map here, to 12 and 13. Any other V1000 code
                    // stays at -1.
                    switch ((FunctionCodesCommon.V1000FunctionCode)functionCode)
                    {
                        case FunctionCodesCommon.V1000FunctionCode.AUX_OUT_1_ON://0
                            {
                                iDisableFunctionCode = 12;
                            }
                            break;
                        case FunctionCodesCommon.V1000FunctionCode.AUX_OUT_2_ON://1
                            {
                                iDisableFunctionCode = 13;
                            }
                            break;
                    }
                    break;

                case BoardType.V2000:
                    // This table produces the same four disable codes as the V100 table above, in
                    // the same strike/siren pairing. Editing one table does not change the other.
                    switch ((FunctionCodesCommon.V2000FunctionCode)functionCode)
                    {
                        case FunctionCodesCommon.V2000FunctionCode.V2000_FWD_STRIKE_ON://0
                            {
                                iDisableFunctionCode = 160;
                            }  break;
                        case FunctionCodesCommon.V2000FunctionCode.V2000_SIREN_ON://1
                            {
                                iDisableFunctionCode = 162;
                            } break;
                        case FunctionCodesCommon.V2000FunctionCode.V2000_FWD_STRIKE_ON2://16
                            {
                                iDisableFunctionCode = 161;
                            } break;
                        case FunctionCodesCommon.V2000FunctionCode.V2000_SIREN_ON2://17
                            {
                                iDisableFunctionCode = 163;
                            } 
                            break;
                    }
                    break;
            }

            // The caller receives either a code from one of the tables or -1. No exception is
            // raised for an unknown board or function code.
            return iDisableFunctionCode;
        }

    }
}
