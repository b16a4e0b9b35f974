// Stand-in for the host platform's state of a security hardening recommendation on a server.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum HardeningStatus
    {
        Unknown,
        Applied,
        NotApplied
    }
}
