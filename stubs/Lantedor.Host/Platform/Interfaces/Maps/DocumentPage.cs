// Stand-in for the host platform's page of a map background document (Lantedor.Platform.Interfaces.Maps.DocumentPage).
namespace Lantedor.Platform.Interfaces.Maps
{
    public class DocumentPage
    {
        public DocumentPage(int pageId)
        {
            PageId = pageId;
        }

        public int PageId { get; }
    }
}
