/*
 * Version 2 proxy download request. It adds the GusRouteIds string list, written as Item elements,
 * which is the change from V1. The list starts empty, so a new object never holds null there.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using TelroTo.Modules.Download.Business.Models;

namespace TelroTo.Modules.Download.Managers.Models.DownloadRequest.Serialization.V2
{
    [XmlType("ProxyDownloadRequest")]
    public class ProxyDownloadRequest : DownloadRequest
    {
        [XmlArray(IsNullable = false)]
        [XmlArrayItem(ElementName = "Item")]
        public List<string> GusRouteIds { get; set; } = new List<string>();
    }
}
