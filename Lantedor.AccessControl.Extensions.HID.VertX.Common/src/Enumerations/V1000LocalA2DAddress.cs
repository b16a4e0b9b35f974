/*
 * A2D addresses of the V1000's two inputs, tamper, AC and battery; addresses 1, 3 and 4 have no
 * name.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

public enum V1000LocalA2DAddress
{
    Input1 = 0,
    Input2 = 2,
    Tamper = 5,
    ACFail = 6,
    BatFail = 7
}
