// Stand-in for the host platform's map item that can show its content (Lantedor.Platform.Interfaces.Maps.IContentSupport).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IContentSupport
    {
        void ShowContent();
    }
}
