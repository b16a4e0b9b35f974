/*
 * Reads the reply to an analog reading as one byte value.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    public class ReadA2DResponse : VertXResponse
    {
        public byte CurrentADValue { get; private set; }

        public ReadA2DResponse(string data) : base(data)
        {
            Code = 1097;
        }

        protected override bool Parse(string[] arrTokens)
        {
            bool successFlag = false;

            // Requires exactly two tokens and a passing ParseResult. The value token is
            // hexadecimal, so "7F" gives 127, and a non-hex token throws rather than returning
            // false.
            if (arrTokens.Length == 2 && ParseResult(arrTokens) == true)
            {
                CurrentADValue = byte.Parse(arrTokens[1], System.Globalization.NumberStyles.HexNumber);
                successFlag = true;
            }

            return successFlag;
        }
    }
}
