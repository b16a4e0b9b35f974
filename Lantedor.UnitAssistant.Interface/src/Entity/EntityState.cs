namespace Lantedor.UnitAssistant.Interface.Entity
{
    /// <summary>
    /// State of an entity.
    /// </summary>
    public enum EntityState
    {
        /// <summary>
        /// Available is the default value of the enum.
        /// </summary>
        Available,

        Warning,

        /// <summary>
        /// Unavailable is the last value, so it has the highest numeric value.
        /// </summary>
        Unavailable
    }
}
