/*
 * Selects which event messages an upload returns; numbering starts at 1, so 0 matches none.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

public enum UploadEventMode
{
    CurrentMessages = 1,
    AllMessages = 2,
    CurrentByClass = 3,
    AllByClass = 4,
    ByMessageId = 5,
    CurrentByPriority = 6,
    AllByPriority = 7,
}
