/*
 * Version 2 XML root of the stored download list, tagged version 2 and used by DownloadManager. A
 * null Items list writes no element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using TelroTo.Modules.Download.Business.Models;

namespace TelroTo.Modules.Download.Managers.Models.Download.Serialization.V2
{
    [XmlRoot("DownloadList")]
    [VersionedDownloadListSerializable(Version = 2)]
    public class DownloadList
    {
        [XmlArray(ElementName = "Items", IsNullable = false)]
        public List<Download> Items { get; set; }
    }
}
