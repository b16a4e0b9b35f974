namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

/// <summary>
/// Values start at 1; zero is not a valid mode. ResetUniqueId keeps history per record settings,
/// while ResetAllRecords clears history regardless.
/// </summary>
public enum ResetCardRecordMode
{
    /// <summary>
    /// This command transforms all records in a specific card database so that they are re-
    /// considered for inclusion in the memory map. Maintain history as determined by card
    /// record settings.
    /// </summary>
    ResetUniqueId = 1,

    /// <summary>
    /// This command transforms all records in a specific card database so that they are re-
    /// considered for inclusion in the memory map. Clear history regardless as to recorded
    /// settings.
    /// </summary>
    ResetAllRecords = 2,
}
