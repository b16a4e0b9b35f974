namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    /// <summary>
    /// What to do when overwriting the eeprom.
    /// </summary>
    public enum WriteEepromCondition
    {
        /// <summary>
        /// Write only if different from the previous one.
        /// </summary>
        IfDifferent,
        /// <summary>
        /// Write always the first time, then only if different from the previous one.
        /// </summary>
        IfFirstWriteThenForce,
        /// <summary>
        /// Always write.
        /// </summary>
        ForceAlways
    }
}
