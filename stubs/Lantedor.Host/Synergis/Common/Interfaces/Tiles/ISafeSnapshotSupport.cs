// Stand-in for the host platform's view that can leave out what the user may not see when a snapshot of it is drawn.
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ISafeSnapshotSupport
    {
        void DrawToImage(System.Windows.Media.DrawingContext dc, System.Windows.Size size, bool enforcePrivilege);
    }
}
