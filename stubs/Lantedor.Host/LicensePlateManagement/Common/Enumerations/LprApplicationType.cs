// Stand-in for the host's Lantedor.LicensePlateManagement.Common.Enumerations.LprApplicationType (the kinds of application installed on an LPR unit).
namespace Lantedor.LicensePlateManagement.Common.Enumerations
{
    public enum LprApplicationType
    {
        LPR,
    }
}
