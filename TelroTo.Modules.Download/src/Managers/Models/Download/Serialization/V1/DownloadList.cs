/*
 * Version 1 XML root of the stored download list, tagged version 1. A null Items list writes no
 * Items element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using TelroTo.Modules.Download.Business.Models;

namespace TelroTo.Modules.Download.Managers.Models.Download.Serialization.V1
{
    [XmlRoot("DownloadList")]
    [VersionedDownloadListSerializable(Version = 1)]
    public class DownloadList
    {
        [XmlArray(ElementName = "Items", IsNullable = false)]
        public List<Download> Items { get; set; }
    }
}
