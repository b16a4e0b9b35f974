using System;
using Lantedor.Diagnostics;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations
{
    /// <summary>
    /// Type of board.
    /// </summary>
    [Lantedor.Obfuscation.DontRenameEnumerationMembers]
    public enum BoardType 
    {
        /// <summary>
        /// These values are explicit and are presumably stored or transmitted, so do not renumber
        /// them.
        /// </summary>
        V100 = 0,
        V200 = 1,
        V300 = 2,
        V1000 = 3,
        V2000 = 4,
        Edge = 5,
        /// <summary>
        /// Unknown is 6, not the last value; EdgeEH400 was given 7 after it.
        /// </summary>
        Unknown = 6,
        EdgeEH400 = 7,
    }
}
