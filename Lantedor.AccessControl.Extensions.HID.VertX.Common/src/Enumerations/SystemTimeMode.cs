/*
 * Chooses whether a time call gets or sets the date and time, or gets the timezone mnemonic.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

public enum SystemTimeMode
{
    GetDateTime = 0,
    SetDateTime = 1,
    GetTimezoneMnemonic = 2
}
