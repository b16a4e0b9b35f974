// Stand-in for the host's kinds of external system owning entities.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ExternalSystemType
    {
        None = 0,
        Software,
        VideoMagix,
    }
}
