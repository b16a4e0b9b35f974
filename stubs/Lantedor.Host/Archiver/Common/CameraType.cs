// Stand-in for the host platform's kind of a camera as the archiver records it (Lantedor.Archiver.Common.CameraType).
namespace Lantedor.Archiver.Common
{
    public enum CameraType
    {
        Standard = 0,
    }
}
