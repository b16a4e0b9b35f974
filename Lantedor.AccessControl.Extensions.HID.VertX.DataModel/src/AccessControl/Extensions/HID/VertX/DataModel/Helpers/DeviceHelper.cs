/*
 * Turns raw VertX hardware values (board types, status bits, function codes, error codes) into
 * display labels and indexes, builds device descriptors for access points from the datastore, and
 * provides a random seed string and an EEPROM address check. The methods share no state and can be
 * called in any order. The two naming methods are switches nested by board type; a board or code
 * they do not know throws NotSupportedException. The board name conversion returns "?" instead of
 * throwing.
 */
using System;
using System.Security.Cryptography;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.FunctionCodes;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.StatusBits;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers
{
    public static class DeviceHelper
    {
        /// <summary>
        /// Returns the name of the input should it be of a HID Vertx type. Uses the status bit to
        /// determine the name of the input.
        /// The type of the board dictates the mapping between the status bit and the name of the input
        /// </summary>
        /// <param name="boardType">Type of the board that owns the input</param>
        /// <param name="statusBit">Status bit belonging to the input.</param>
        /// <param name="evoModuleInfo">If not null the input is a V100 on an edge evo board and teh module type specifies if its DS or REX</param>
        /// <returns>Name of the input on the board.</returns>
        public static string GetInputName(BoardType boardType, int statusBit, Descriptor.EvoModuleInfo evoModuleInfo = null)
        {
            // The board type picks the enum the int is cast to, so the same number can name
            // different inputs on different boards. EdgeEvo has no case here and reaches the final
            // throw.
            switch (boardType)
            {
                case BoardType.VertxV100:
                    // The cast does not check the range; any number with no matching case lands in
                    // default and throws.
                    switch ((V100StatusBit)statusBit)
                    {
                        case V100StatusBit.Tamper:
                            return "Tamper";

                        case V100StatusBit.Inp1StsBit:
                            // Only whether evoModuleInfo is null matters here, because none of its
                            // fields are read. Formatting with "{0}" returns the chosen literal
                            // unchanged, so a non-null value gives "Door Mon" instead of "In 1
                            // (Door Monitor)".
                            return string.Format("{0}", evoModuleInfo != null ? "Door Mon" : "In 1 (Door Monitor)");

                        case V100StatusBit.Inp2StsBit:
                            return string.Format("{0}", evoModuleInfo != null ? "REX" : "In 2 (REX)");

                        case V100StatusBit.Inp3StsBit:
                            // Inputs 3 and 4 have no Edge EVO label, so the same text is returned
                            // whether module info is passed or not.
                            return "In 3 (Door Monitor)";

                        case V100StatusBit.Inp4StsBit:
                            return "In 4 (REX)";

                        case V100StatusBit.PowerSupplySts:
                            // With module info, the power and battery inputs are named by the
                            // signal (AC, BAT) rather than by the failure condition.
                            return string.Format("{0}", evoModuleInfo != null ? "AC" : "AC Fail");

                        case V100StatusBit.BatteryStatus:
                            return string.Format("{0}", evoModuleInfo != null ? "BAT" : "Bat Fail");

                        default:
                            {
                                throw new NotSupportedException(string.Format("V100 Status Bit {0} is unknown", statusBit));
                            }
                    }

                case BoardType.VertxV200:
                    // Only inputs 1 to 4 take Edge EVO labels, which give them door monitor, REX,
                    // battery and AC roles. Members are numbered from 00 while labels start at 01,
                    // so Input00 gives "Input 01" and Input15 gives "Input 16".
                    switch ((V200StatusBit)statusBit)
                    {
                        case V200StatusBit.Tamper:
                            return "Tamper";

                        case V200StatusBit.Input00:
                            return string.Format("{0}", evoModuleInfo != null ? "Input 1 (Door Mon)" : "Input 01");

                        case V200StatusBit.Input01:
                            return string.Format("{0}", evoModuleInfo != null ? "Input 2 (REX)" : "Input 02");

                        case V200StatusBit.Input02:
                            return string.Format("{0}", evoModuleInfo != null ? "Input 3 (BATT)" : "Input 03");

                        case V200StatusBit.Input03:
                            return string.Format("{0}", evoModuleInfo != null ? "Input 4 (AC)" : "Input 04");

                        case V200StatusBit.Input04:
                            return "Input 05";

                        case V200StatusBit.Input05:
                            return "Input 06";

                        case V200StatusBit.Input06:
                            return "Input 07";

                        case V200StatusBit.Input07:
                            return "Input 08";

                        case V200StatusBit.Input08:
                            return "Input 09";

                        case V200StatusBit.Input09:
                            return "Input 10";

                        case V200StatusBit.Input10:
                            return "Input 11";

                        case V200StatusBit.Input11:
                            return "Input 12";

                        case V200StatusBit.Input12:
                            return "Input 13";

                        case V200StatusBit.Input13:
                            return "Input 14";

                        case V200StatusBit.Input14:
                            return "Input 15";

                        case V200StatusBit.Input15:
                            return "Input 16";

                        case V200StatusBit.PowerSupplySts:
                            return "AC Fail";

                        case V200StatusBit.BatteryStatus:
                            return "Bat Fail";

                        default:
                            {
                                throw new NotSupportedException(string.Format("V200 Status Bit {0} is unknown", statusBit));
                            }
                    }

                case BoardType.VertxV300:
                    // V300 and V1000 expose the same five names: the tamper, AC and battery bits
                    // plus two inputs numbered from 1 (Input0 gives "Input 1").
                    switch ((V300StatusBit)statusBit)
                    {
                        case V300StatusBit.Tamper:
                            return "Tamper";

                        case V300StatusBit.PowerSupplySts:
                            return "AC Fail";

                        case V300StatusBit.BatteryStatus:
                            return "Bat Fail";

                        case V300StatusBit.Input0:
                            return "Input 1";

                        case V300StatusBit.Input1:
                            return "Input 2";

                        default:
                            {
                                throw new NotSupportedException(string.Format("V300 Status Bit {0} is unknown", statusBit));
                            }
                    }

                case BoardType.VertxV1000:
                    switch ((V1000StatusBit)statusBit)
                    {
                        case V1000StatusBit.Tamper:
                            return "Tamper";

                        case V1000StatusBit.PowerSupplySts:
                            return "AC Fail";

                        case V1000StatusBit.BatteryStatus:
                            return "Bat Fail";

                        case V1000StatusBit.Input0:
                            return "Input 1";

                        case V1000StatusBit.Input1:
                            return "Input 2";

                        default:
                            {
                                throw new NotSupportedException(string.Format("V1000 Status Bit {0} is unknown", statusBit));
                            }
                    }

                case BoardType.VertxV2000:
                    // V2000 inputs alternate door monitor and REX, and ignore evoModuleInfo.
                    switch ((V2000StatusBit)statusBit)
                    {
                        case V2000StatusBit.Input0:
                            return "In 1 (Door Monitor)";

                        case V2000StatusBit.Input1:
                            return "In 2 (REX)";

                        case V2000StatusBit.Input2:
                            return "In 3 (Door Monitor)";

                        case V2000StatusBit.Input3:
                            return "In 4 (REX)";

                        case V2000StatusBit.Tamper:
                            return "Tamper";

                        case V2000StatusBit.PowerSupplySts:
                            return "AC Fail";

                        case V2000StatusBit.BatteryStatus:
                            return "Bat Fail";

                        default:
                            {
                                throw new NotSupportedException(string.Format("V2000 Status Bit {0} is unknown", statusBit));
                            }
                    }

                case BoardType.HIDSoloStation:
                    // The solo station reads the bit through EdgeStatusBit and has two inputs plus
                    // the three supervision bits.
                    switch ((EdgeStatusBit)statusBit)
                    {
                        case EdgeStatusBit.Inp1StsBit:
                            return "In 1 (Door Monitor)";

                        case EdgeStatusBit.Inp2StsBit:
                            return "In 2 (REX)";

                        case EdgeStatusBit.Tamper:
                            return "Tamper";

                        case EdgeStatusBit.AcPower:
                            return "AC Fail";

                        case EdgeStatusBit.BatteryStatus:
                            return "Bat Fail";

                        default:
                            {
                                throw new NotSupportedException(string.Format("Edge Status Bit {0} is unknown", statusBit));
                            }
                    }

                default:
                    {
                        // Any board type without a case lands here, including EdgeEvo even though
                        // ConvertBoardTypeToString names it.
                        throw new NotSupportedException(string.Format("Board Type {0} is unknown", boardType));
                    }
            }
        }

        /// <summary>
        /// Returns the name of the output should it be of a HID Vertx type. Uses the function code to
        /// determine the name of the output.
        /// Uses the type of board to determine the mapping between the function code and the name of the output
        /// </summary>
        /// <param name="boardType">Type of the board to which the output belongs</param>
        /// <param name="functionCode">Function code associated to the output.</param>
        /// <param name="evoModuleInfo">If the output is an edge evo output, the Optional module type points out which physical output it actually represents.</param>
        /// <returns>Name of the output.</returns>
        public static string GetOutputName(BoardType boardType, int functionCode, Descriptor.EvoModuleInfo evoModuleInfo = null)
        {
            // Same nested dispatch as GetInputName, but keyed by function code. Each board's
            // function-code enum decides which outputs exist.
            switch (boardType)
            {
                case BoardType.VertxV100:
                    switch ((V100FunctionCode)functionCode)
                    {
                        case V100FunctionCode.DriveLock100:
                            // Three outcomes: without module info, "Out 1 (Strike Relay)"; with a
                            // Beeper module type, "Lock output"; with any other module type, "DS".
                            // This is the only label in either naming method that reads a field of
                            // evoModuleInfo.
                            return string.Format("{0}", evoModuleInfo != null ? (evoModuleInfo.ModuleType == EdgeEvoModuleType.Beeper ? "Lock output" : "DS") : "Out 1 (Strike Relay)");

                        case V100FunctionCode.AuxRelay101:
                            return string.Format("{0}", evoModuleInfo != null ? "AUX" : "Out 2 (Aux Relay)");

                        case V100FunctionCode.DriveLock110:
                            // Outputs 3 and 4 have no Edge EVO label.
                            return "Out 3 (Strike Relay)";

                        case V100FunctionCode.AuxRelay111:
                            return "Out 4 (Aux Relay)";

                        default:
                            {
                                throw new NotSupportedException(string.Format("V100 Function Code {0} is unknown", functionCode));
                            }
                    }

                case BoardType.VertxV200:
                    // Both V200 relays keep their number; with module info, "(DS)" or "(AUX)" is
                    // appended.
                    switch ((V200FunctionCode)functionCode)
                    {
                        case V200FunctionCode.Relay200:
                            return string.Format("{0}", evoModuleInfo != null ? "Relay 1 (DS)" : "Relay 1");

                        case V200FunctionCode.Relay201:
                            return string.Format("{0}", evoModuleInfo != null ? "Relay 2 (AUX)" : "Relay 2");

                        default:
                            {
                                throw new NotSupportedException(string.Format("V200 Function Code {0} is unknown", functionCode));
                            }
                    }

                case BoardType.VertxV300:
                    // Twelve relays named 01 to 12 in order. The 300-series codes give 01 to 08
                    // and the 400-series codes give 09 to 12, so Relay400 returns "Relay 09".
                    switch ((V300FunctionCode)functionCode)
                    {
                        case V300FunctionCode.Relay300:
                            return "Relay 01";

                        case V300FunctionCode.Relay301:
                            return "Relay 02";

                        case V300FunctionCode.Relay302:
                            return "Relay 03";

                        case V300FunctionCode.Relay303:
                            return "Relay 04";

                        case V300FunctionCode.Relay304:
                            return "Relay 05";

                        case V300FunctionCode.Relay305:
                            return "Relay 06";

                        case V300FunctionCode.Relay306:
                            return "Relay 07";

                        case V300FunctionCode.Relay307:
                            return "Relay 08";

                        case V300FunctionCode.Relay400:
                            return "Relay 09";

                        case V300FunctionCode.Relay401:
                            return "Relay 10";

                        case V300FunctionCode.Relay402:
                            return "Relay 11";

                        case V300FunctionCode.Relay403:
                            return "Relay 12";

                        default:
                            {
                                throw new NotSupportedException(string.Format("V300 Function Code {0} is unknown", functionCode));
                            }
                    }

                case BoardType.VertxV1000:
                    // V1000 has two relays, named from 1.
                    switch ((V1000FunctionCode)functionCode)
                    {
                        case V1000FunctionCode.Relay0:
                            return "Relay 1";

                        case V1000FunctionCode.Relay1:
                            return "Relay 2";

                        default:
                            {
                                throw new NotSupportedException(string.Format("V1000 Function Code {0} is unknown", functionCode));
                            }
                    }

                case BoardType.VertxV2000:
                    // V2000 outputs alternate strike and aux relays and ignore evoModuleInfo.
                    switch ((V2000FunctionCode)functionCode)
                    {
                        case V2000FunctionCode.DriveLock200:
                            return "Out 1 (Strike Relay)";

                        case V2000FunctionCode.AuxRelay201:
                            return "Out 2 (Aux Relay)";

                        case V2000FunctionCode.DriveLock210:
                            return "Out 3 (Strike Relay)";

                        case V2000FunctionCode.AuxRelay211:
                            return "Out 4 (Aux Relay)";

                        default:
                            {
                                throw new NotSupportedException(string.Format("V2000 Function Code {0} is unknown", functionCode));
                            }
                    }

                case BoardType.HIDSoloStation:
                    {
                        switch ((EdgeFunctionCodeBits)functionCode)
                        {
                            case EdgeFunctionCodeBits.DriveLock:
                                return "Out 1 (Strike Relay)";

                            case EdgeFunctionCodeBits.AuxRelay:
                                return "Out 2 (Aux Relay)";

                            // SoundBuzzer and LedControl are known codes with no output name, so
                            // they throw the same exception as an unknown code.
                            case EdgeFunctionCodeBits.SoundBuzzer:
                            case EdgeFunctionCodeBits.LedControl:
                            default:
                                {
                                    throw new NotSupportedException(string.Format("Edge Function Code {0} is unknown", functionCode));
                                }
                        }
                    }

                default:
                    {
                        // Any board type without a case lands here, including EdgeEvo.
                        throw new NotSupportedException(string.Format("Board Type {0} is unknown", boardType));
                    }
            }
        }

        /// <summary>
        /// Converts a BoardType into its corresponding String for quick UI display.
        /// </summary>
        /// <param name="eBoard">Enumerated type of the board</param>
        /// <returns>String representing the board type</returns>
        public static string ConvertBoardTypeToString(BoardType eBoard)
        {
            // nameof yields the enum member's identifier as a compile-time constant, so VertxV200
            // returns "VertxV200". Only these seven members are recognised.
            switch (eBoard)
            {
                case BoardType.VertxV100:
                    return nameof(BoardType.VertxV100);

                case BoardType.VertxV200:
                    return nameof(BoardType.VertxV200);

                case BoardType.VertxV300:
                    return nameof(BoardType.VertxV300);

                case BoardType.VertxV1000:
                    return nameof(BoardType.VertxV1000);

                case BoardType.VertxV2000:
                    return nameof(BoardType.VertxV2000);

                case BoardType.HIDSoloStation:
                    return nameof(BoardType.HIDSoloStation);

                case BoardType.EdgeEvo:
                    return nameof(BoardType.EdgeEvo);
            }

            // Any other value, including a number cast to BoardType that has no member, gives "?"
            // without throwing.
            return "?";
        }

        /// <summary>
        /// Extension on int, called as code.GetVertxErrorCodeDescription(). The result always
        /// starts with the fixed prefix and ends with either the ErrorDescription of the matching
        /// VertXErrorCodes member or the code in decimal.
        /// </summary>
        public static string GetVertxErrorCodeDescription(this int errorCode)
        {
            // Decimal fallback, kept when no description is found or when anything in the lookup
            // throws; a code with no member gives "VERTX COMMAND RETURNED ERROR: " followed by its
            // digits.
            string secondaryErrorCode = Convert.ToString(errorCode);

            try
            {
                // Casting an int to an enum never fails, even for values with no member.
                VertXErrorCodes enumErrorCode = (VertXErrorCodes)errorCode;
                // The attribute is read from the enum member's field; a code with no member finds
                // none.
                var field = enumErrorCode.GetType().GetField(enumErrorCode.ToString());
                // Only attributes declared directly on the field are read (inherit is false), and
                // only the first one found is used.
                object[] enumAttribute = field != null ? field.GetCustomAttributes(typeof(ErrorDescriptionAttribute), false) : new object[0];

                if (enumAttribute.Length > 0)
                {
                    secondaryErrorCode = ((ErrorDescriptionAttribute)enumAttribute[0]).ErrorDescription;
                }
            }
            catch
            {
            }
            // The empty catch above means lookup errors never escape; the caller always gets a
            // string.
            return "VERTX COMMAND RETURNED ERROR: " + secondaryErrorCode;
        }

        /// <summary>
        /// Maps an access point to the descriptor type for its kind, filled with the XML of the
        /// device it points to, or returns null.
        /// </summary>
        public static IDevice GetDeviceExtensionDescriptor(IBOAccessPoint accessPoint, IDatastoreProxy proxy)
        {
            // Returns early without using the proxy when there is no access point or it references
            // no device.
            if ((accessPoint == null) || (Guid.Empty == accessPoint.Device))
            {
                return null;
            }

            // The device is fetched before the switch, so it is also loaded for door, gate and
            // elevator points, which then return null. XmlData is read from it only for the three
            // descriptor kinds.
            IBODevice device = proxy.EntityManager.GetEntity<IBODevice>(accessPoint.Device);
            // Only Input, Reader and Output produce descriptors. Door, Gate, Elevator and any
            // other type break out to the final null.
            switch (accessPoint.AccessPointType)
            {
                case AccessPointType.Door:
                    break;
                case AccessPointType.Gate:
                    break;
                case AccessPointType.Elevator:
                    break;
                case AccessPointType.Input:
                    return new InputDescriptor { XmlData = device.XmlData };
                case AccessPointType.Reader:
                    return new ReaderDescriptor { XmlData = device.XmlData };
                case AccessPointType.Output:
                    return new OutputDescriptor { XmlData = device.XmlData };
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Derives a 1-based lock index from the output's function code, based on its board.
        /// Passing a logger only adds trace warnings; a function code outside the expected set
        /// never throws and still yields an index.
        /// </summary>
        public static uint GetDoorLockIndex(OutputDescriptor outputDescriptor, ILogger logger = null)
        {
            if (outputDescriptor == null)
            {
                // A null descriptor is the only input that throws.
                throw new ArgumentNullException();
            }

            switch (outputDescriptor.Board)
            {
                case BoardType.VertxV100:
                case BoardType.VertxV2000:
                case BoardType.HIDSoloStation:
                    // On these boards, codes 0 and 16 are the accepted ones; any other code traces
                    // a warning when a logger is given.
                    if (outputDescriptor.FunctionCode != 0 && outputDescriptor.FunctionCode != 16 && logger != null)
                    {
                        logger.TraceInformation("Warning: Door Lock on a V100 can only be on a Door Strike output (FC 0|16)");
                    }
                    // Index 1 only for function code 0; every other code maps to 2. So FC 16 gives
                    // 2, and FC 5 also gives 2, after the warning.
                    return outputDescriptor.FunctionCode == 0 ? 1u : 2u;

                case BoardType.VertxV200:
                    if (outputDescriptor.FunctionCode != 0 && outputDescriptor.FunctionCode != 1 && logger != null)
                    {
                        logger.TraceInformation("Warning: Door Lock on a V200 can only be on Relay #1 or 2 (FC 1|2)");
                    }
                    // FC 0 gives 1 and FC 1 gives 2; other codes still give FC + 1 after the
                    // warning.
                    return (uint)(outputDescriptor.FunctionCode + 1);

                case BoardType.VertxV300:
                    // Codes 0 to 11 pass without a warning and give indexes 1 to 12; FC 8 gives 9.
                    if ((outputDescriptor.FunctionCode < 0 || outputDescriptor.FunctionCode > 11) && logger != null)
                    {
                        logger.TraceInformation("Warning: Door Lock on a V300 can only be on Relay #1 or 2 (FC 1|2)");
                    }
                    return (uint)(outputDescriptor.FunctionCode + 1);

                default:
                    if (logger != null)
                    {
                        logger.TraceInformation("Warning: Output is linked to an unknown interface (not a V100, V200 or V300)");
                    }
                    // Unlisted boards, such as V1000 or EdgeEvo, also use FC + 1.
                    return (uint)(outputDescriptor.FunctionCode + 1);
            }
        }

        /// <summary>
        /// Returns a fresh cryptographically random non-negative integer as a decimal string on
        /// each call.
        /// </summary>
        public static string CreateSeed()
        {
            // The cryptographic generator is disposed when the using block ends.
            using (var randomNumberGenerator = new RNGCryptoServiceProvider())
            {
                var randomNumber = new byte[17];
                randomNumberGenerator.GetBytes(randomNumber);
                // BigInteger reads the bytes as little-endian two's complement, so clearing the
                // 17th byte keeps the sign bit at zero. The result is a value from 0 to 2^128 − 1
                // built from the 16 random bytes, with at most 39 decimal digits.
                randomNumber[16] = 0;
                return new System.Numerics.BigInteger(randomNumber).ToString();
            }
        }

        /// <summary>
        /// Check if the interface and address values corresponds to an EEPROM address.
        /// </summary>
        /// <param name="interfaceId">Interface ID</param>
        /// <param name="address">Address</param>
        /// <returns>True, if the interface and address point to an EEPROM</returns>
        public static bool IsValidInterfaceAndAddressForEeprom(int interfaceId, ushort address)
        {
            // We must have a valid interface between 0 and 31
            if (interfaceId < 0 || interfaceId > 31)
            {
                // Interfaces outside 0 to 31 are rejected before the address is checked.
                return false;
            }

            // The reserved address are below 0x22 so above or equals we have eeprom address.
            if (address < 0x22)
            {
                return false;
            }

            // Interface 5 with address 0x21 gives false and with 0x22 gives true; interface 32
            // gives false for any address.
            return true;
        }
    }
}
