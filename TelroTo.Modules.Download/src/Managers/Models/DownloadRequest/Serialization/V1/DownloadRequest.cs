/*
 * Version 1 base record of a download request. XmlInclude lets the serializer write and read the
 * proxy and app subclasses wherever this base type is declared.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TelroTo.Modules.Download.Business.Models;

namespace TelroTo.Modules.Download.Managers.Models.DownloadRequest.Serialization.V1
{
    [XmlInclude(typeof(ProxyDownloadRequest))]
    [XmlInclude(typeof(AppDownloadRequest))]
    public class DownloadRequest
    {
        public Guid Id { get; set; }
        public Download Download { get; set; }
        public DownloadState State { get; set; }
        public List<DownloadErrorCode> ErrorCodes { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
