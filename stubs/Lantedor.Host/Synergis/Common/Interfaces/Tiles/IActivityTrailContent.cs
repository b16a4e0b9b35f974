// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.IActivityTrailContent (content showing an activity trail).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IActivityTrailContent
    {
    }
}
