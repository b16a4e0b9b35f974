// Stand-in for the host media stack's context of one media player (Lantedor.Media.Core.MediaContext).

namespace Lantedor.Media.Core
{
    public class MediaContext
    {
        public MediaContext(string contextId)
        {
            ContextId = contextId;
        }

        public string ContextId { get; }
    }
}
