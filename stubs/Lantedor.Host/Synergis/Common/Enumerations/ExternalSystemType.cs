// Stand-in for the host platform's Lantedor.Synergis.Common.Enumerations.ExternalSystemType (the kinds of role).

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ExternalSystemType
    {
        None
    }
}
