/*
 * Direction of a transfer, with Get as zero and therefore the default.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

public enum TransferDirection
{
    Get = 0,
    Send = 1
}
