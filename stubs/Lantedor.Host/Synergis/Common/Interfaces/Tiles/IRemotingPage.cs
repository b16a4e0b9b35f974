// Stand-in for the host platform's page that shows a remote workstation's tile layout.
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IRemotingPage
    {
        /// <summary>The layout the page shows now.</summary>
        ITileLayout DisplayedLayout { get; }
    }
}
