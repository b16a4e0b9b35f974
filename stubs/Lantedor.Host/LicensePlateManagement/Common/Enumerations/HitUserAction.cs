// Stand-in for the host's Lantedor.LicensePlateManagement.Common.Enumerations.HitUserAction (what the user did with a hit).
namespace Lantedor.LicensePlateManagement.Common.Enumerations
{
    public enum HitUserAction
    {
        /// <summary>The number the LPM contract (029) gives Enforced on the wire.</summary>
        Enforced = 4,
    }
}
