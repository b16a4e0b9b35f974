/*
 * Version 1 proxy download request; it adds no fields to the base record.
 */
using System.Xml.Serialization;
using TelroTo.Modules.Download.Business.Models;

namespace TelroTo.Modules.Download.Managers.Models.DownloadRequest.Serialization.V1
{
    [XmlType("ProxyDownloadRequest")]
    public class ProxyDownloadRequest : DownloadRequest
    {
    }
}
