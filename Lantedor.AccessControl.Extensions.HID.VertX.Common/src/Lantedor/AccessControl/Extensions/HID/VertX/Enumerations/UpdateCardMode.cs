namespace Lantedor.AccessControl.Extensions.HID.VertX.Enumerations;

/// <summary>
/// Values start at 1, so a default zero matches neither Delete nor Restore.
/// </summary>
public enum UpdateCardMode
{
    /// <summary>Delete this credential.</summary>
    Delete = 0x1,
    /// <summary>Restore this credential.</summary>
    Restore = 0x2
}
