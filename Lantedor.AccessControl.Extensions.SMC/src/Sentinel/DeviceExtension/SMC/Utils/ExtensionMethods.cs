namespace Lantedor.Sentinel.DeviceExtension.SMC.Utils
{
    using Lantedor.Synergis.Common.Enumerations;

    /// <summary>
    ///     Handy extensions to standard classes.
    /// </summary>
    internal static class ExtensionMethods
    {
        #region Public Methods and Operators

        /// <summary>
        ///     Determines whether at least one of the specified bit flags is set.
        /// </summary>
        /// <param name="flags">The bitmask.</param>
        /// <param name="test">The bit flags to test.</param>
        /// <returns>True if any flags are set.</returns>
        public static bool HasAtLeastOneFlag(this OfflineSynchronizationOperationType flags, OfflineSynchronizationOperationType test)
        {
            // True when flags and test share at least one bit. For example, flags 0b0101 and test
            // 0b0110 give 0b0100, which is true. A test of zero always gives false.
            return (flags & test) > 0;
        }

        #endregion
    }
}
