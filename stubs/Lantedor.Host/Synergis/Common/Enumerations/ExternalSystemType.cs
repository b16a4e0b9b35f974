// Stand-in for the host platform's kinds of external system a role connects.

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ExternalSystemType
    {
        None = 0,
        GenericExternalSystem,
        Partition,
        Omnicast,
        Software,
        VideoMagix,
    }
}
