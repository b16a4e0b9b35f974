// Stand-in for the host platform's Lantedor.AccessControl.Common.Enumerations.MercuryPort (ports of a Mercury controller); members the SMC driver names.
namespace Lantedor.AccessControl.Common.Enumerations
{
    public enum MercuryPort
    {
        Main,
        Port1,
        Port2,
        Port3,
        Port4,
        Port5,
        Port6,
        Com3,
        Com4,
        IP1,
        IP2,
        Extension1,
        Extension2,
        Extension3,
        Extension4,
        Extension7,
        Extension8,
    }
}
