/*
 * Describes one download step: which gpack by id, name and type, its file size, and the URL to
 * fetch it from.
 */
using TelroTo.Business.Model.Gpacks;

namespace TelroTo.Business.Model.Updates
{
    public class DownloadOperation : Operation
    {
        public int GpackId { get; set; }

        public string Name { get; set; }

        public GpackType GpackType { get; set; }

        public long FileSize { get; set; }

        public string DownloadUrl { get; set; }
    }
}
