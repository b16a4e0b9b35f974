/*
 * Version 2 download request tied to an app, serialised as AppDownloadRequest; it is unchanged
 * from V1.
 */
using System;
using System.Xml.Serialization;
using TelroTo.Modules.Download.Business.Models;

namespace TelroTo.Modules.Download.Managers.Models.DownloadRequest.Serialization.V2
{
    [XmlType("AppDownloadRequest")]
    public class AppDownloadRequest : DownloadRequest
    {
        public Guid AppId { get; set; }
    }
}
