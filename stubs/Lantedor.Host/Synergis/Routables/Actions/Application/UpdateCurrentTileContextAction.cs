// Stand-in for the host platform's action telling the application which tile is current.
namespace Lantedor.Synergis.Routables.Actions.Application
{
    public class UpdateCurrentTileContextAction : Lantedor.Synergis.Routables.Actions.RoutableAction
    {
    }
}
