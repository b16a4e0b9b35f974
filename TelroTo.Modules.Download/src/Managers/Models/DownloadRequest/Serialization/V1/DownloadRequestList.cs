/*
 * Version 1 XML root of the stored download requests. The three XmlArrayItem entries let Items
 * hold base, proxy and app requests, each under its own element name.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Modules.Download.Managers.Models.DownloadRequest.Serialization.V1
{
    [XmlRoot("DownloadRequestList")]
    [VersionedDownloadRequestListSerializable(Version = 1)]
    public class DownloadRequestList
    {
        [XmlArray(ElementName = "Items", IsNullable = false)]
        [XmlArrayItem(Type = typeof(DownloadRequest))]
        [XmlArrayItem(Type = typeof(ProxyDownloadRequest))]
        [XmlArrayItem(Type = typeof(AppDownloadRequest))]
        public List<DownloadRequest> Items { get; set; }
    }
}
