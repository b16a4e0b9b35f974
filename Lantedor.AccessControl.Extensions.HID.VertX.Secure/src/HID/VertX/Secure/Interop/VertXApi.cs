using System;
using System.Globalization;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Secure.Interop
{
    /// <summary>
    /// The host commands of the secure driver: each goes as one frame "CCCC;LLLL;fields;" through the extension's
    /// channel, and the answer (code 1000 + command, unless said) comes back as text; null when none came in time.
    /// </summary>
    public static class VertXApi
    {
        public const int VERTX_REQUEST_PIN = 100;
        public const int VERTX_REQUEST_PIN_RSP = 1100;

        /// <summary>The frame of a command: code and whole length in four digits each, then the body.</summary>
        internal static string Format(int commandCode, string body)
            => string.Format(CultureInfo.InvariantCulture, "{0:d4};{1:d4};{2}", commandCode, body.Length + 10, body);

        internal static string Send(Extension extension, int commandCode, string body, int responseCode)
            => extension.CommunicationClient?.SendVertXCommand(Format(commandCode, body), responseCode.ToString("d4", CultureInfo.InvariantCulture) + ";");

        /// <summary>The first field of an answer (0 is success); -1 without one.</summary>
        internal static int ResultOf(string answer)
        {
            var fields = answer != null && answer.Length >= 10 ? answer.Substring(10).Split(';') : null;
            return fields != null && int.TryParse(fields[0], out int result) ? result : -1;
        }

        public static string GetCardholderStatus(Extension extension, uint uniqueId)
            => Api.VertXApiWrapper.GetVertXResponse(Send(extension, 76, uniqueId + ";", 1076))?.ToString();

        public static int CmdOutputFunction(Extension extension, int target, int functionCode, int state, ExtensionBase.CallType callType)
            => ResultOf(Send(extension, 94, $"{target};{functionCode};{state};", 1094));

        public static void RequestPin(Extension extension, int interfaceNumber, int readerAddress, TimeSpan timeout)
            => Send(extension, VERTX_REQUEST_PIN, $"{interfaceNumber};{readerAddress};0;", VERTX_REQUEST_PIN_RSP);

        public static int SetLogicalInputEx(Extension extension, uint logicalInput, bool isSet)
        {
            if (logicalInput < 1 || logicalInput > 0xFFFF)
                throw new ArgumentOutOfRangeException(nameof(logicalInput), "Range is [1,65535]");
            return ResultOf(Send(extension, 14, $"{logicalInput};{(isSet ? 1 : 0)};", 1014));
        }

        /// <summary>Asks the unit to send the messages it holds again (command 60 is answered with 1062).</summary>
        public static int UploadCurrentMessages(Extension extension) => ResultOf(Send(extension, 60, string.Empty, 1062));

        public static int SendCommandToVertX(Extension extension, int cmdCode, string message, int expectedResponseCode)
            => ResultOf(Send(extension, cmdCode, message ?? string.Empty, expectedResponseCode));

        /// <summary>The unit's answer to the discovery of the interfaces of one RS-485 chain.</summary>
        public static string DiscoverInterfaces(Extension extension, byte chain) => Send(extension, 92, chain + ";", 1092);

        /// <summary>The unit's clock keeps UTC.</summary>
        public static int SetSystemTimeZone(Extension extension) => ResultOf(Send(extension, 88, "UTC0;", 1088));
    }
}
