// Stand-in for the host platform's subscription plans of a licence.
namespace Lantedor.Sentinel.Common.Interfaces.License
{
    public enum LicensePlan
    {
        Standard
    }
}
