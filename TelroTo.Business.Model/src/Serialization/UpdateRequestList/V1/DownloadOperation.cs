/*
 * Describes one download entry of a version 1 update request list, serialized under the XML type
 * name DownloadOperation: the gpack's id, name, type, size and URL.
 */
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.UpdateRequestList.V1
{
    /// <summary>
    /// Downloads one gpack.
    /// </summary>
    [XmlType("DownloadOperation")]
    public class DownloadOperation : Operation
    {
        public int GpackId { get; set; }

        public string Name { get; set; }

        public GpackType GpackType { get; set; }

        public long FileSize { get; set; }

        public string DownloadUrl { get; set; }
    }
}
