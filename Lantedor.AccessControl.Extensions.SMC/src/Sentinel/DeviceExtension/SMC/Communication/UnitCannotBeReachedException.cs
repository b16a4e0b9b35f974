namespace Lantedor.Sentinel.DeviceExtension.SMC.Communication
{
    using System;

    /// <summary>
    ///     The unit did not answer at all (no connection could be made), as opposed to answering with an error.
    /// </summary>
    public sealed class UnitCannotBeReachedException : Exception
    {
        public UnitCannotBeReachedException(Exception innerException)
            : base("The unit cannot be reached" + (innerException == null ? string.Empty : ": " + innerException.Message), innerException)
        {
        }
    }
}
