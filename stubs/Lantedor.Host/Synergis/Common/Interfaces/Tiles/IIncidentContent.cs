// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.IIncidentContent (content showing an incident).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IIncidentContent
    {
    }
}
