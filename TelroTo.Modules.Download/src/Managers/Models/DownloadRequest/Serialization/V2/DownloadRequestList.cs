/*
 * Version 2 XML root of the stored download requests, used by DownloadRequestManager. The
 * XmlArrayItem entries let Items hold base, proxy and app requests, each under its own element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Modules.Download.Managers.Models.DownloadRequest.Serialization.V2
{
    [XmlRoot("DownloadRequestList")]
    [VersionedDownloadRequestListSerializable(Version = 2)]
    public class DownloadRequestList
    {
        [XmlArray(ElementName = "Items", IsNullable = false)]
        [XmlArrayItem(Type = typeof(DownloadRequest))]
        [XmlArrayItem(Type = typeof(ProxyDownloadRequest))]
        [XmlArrayItem(Type = typeof(AppDownloadRequest))]
        public List<DownloadRequest> Items { get; set; }
    }
}
