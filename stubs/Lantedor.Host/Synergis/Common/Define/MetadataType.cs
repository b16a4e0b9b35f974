// Stand-in for the host platform's kind of metadata saved with an exported video file (Lantedor.Synergis.Common.Define.MetadataType).
namespace Lantedor.Synergis.Common.Define
{
    public enum MetadataType
    {
        None = 0,
    }
}
