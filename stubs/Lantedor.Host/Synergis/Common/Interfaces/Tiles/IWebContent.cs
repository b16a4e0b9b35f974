// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.IWebContent (content showing a web page).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IWebContent
    {
        bool HasUrl { get; }

        bool CanGoBackward { get; }

        bool CanGoForward { get; }

        void GoBackward();

        void GoForward();

        void Home();

        void Refresh();
    }
}
