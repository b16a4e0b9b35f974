/*
 * Version 1 download request tied to an app, serialised under the AppDownloadRequest XML type
 * name.
 */
using System;
using System.Xml.Serialization;
using TelroTo.Modules.Download.Business.Models;

namespace TelroTo.Modules.Download.Managers.Models.DownloadRequest.Serialization.V1
{
    [XmlType("AppDownloadRequest")]
    public class AppDownloadRequest : DownloadRequest
    {
        public Guid AppId { get; set; }
    }
}
