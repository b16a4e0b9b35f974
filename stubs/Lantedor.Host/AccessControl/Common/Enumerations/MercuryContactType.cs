// Stand-in for the host platform's Lantedor.AccessControl.Common.Enumerations.MercuryContactType (inputs of a Mercury door); members the SMC driver names.
namespace Lantedor.AccessControl.Common.Enumerations
{
    public enum MercuryContactType
    {
        Input1,
        Input2,
        Input3,
        Input4,
    }
}
