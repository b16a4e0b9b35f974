// Stand-in for the host platform's Lantedor.AccessControl.Common.Enumerations.Bauds (RS-485 baud rates); members the SMC driver names.
namespace Lantedor.AccessControl.Common.Enumerations
{
    public enum Bauds
    {
        Bauds2400 = 2400,
        Bauds9600 = 9600,
        Bauds19200 = 19200,
        Bauds38400 = 38400,
        Bauds115200 = 115200,
    }
}
