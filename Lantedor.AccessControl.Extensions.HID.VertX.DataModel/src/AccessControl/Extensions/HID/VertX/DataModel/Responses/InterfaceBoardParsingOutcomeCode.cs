using System;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    /// <summary>
    /// A series of outcome potentially associated with interface board's response processing
    /// </summary>
    [Flags]
    public enum InterfaceBoardParsingOutcomeCode
    {
        /// <summary>
        /// Acknowledges the absence of outcome
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Means the response was assembled and consummed without incident other than receiving offline data from unit.
        /// </summary>
        Success = 1,

        /// <summary>
        /// Warns when the received response data is empty.
        /// </summary>
        InputWasEmpty = 1 << 1,

        /// <summary>
        /// Warns when the received response data appears as unexpected characters.
        /// </summary>
        InputWasGarbage = 3 << 10,

        /// <summary>
        /// Warns when the processing of the response failed.
        /// </summary>
        Failure = 1 << 11,

        /// <summary>
        /// Warns when the reception of data has timed out.
        /// </summary>
        Timedout = 7 << 9
    }
}
