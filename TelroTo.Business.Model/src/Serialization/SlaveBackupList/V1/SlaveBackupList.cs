/*
 * Root of a backup list that stamps a generation time and keeps servers and workstations apart,
 * each group in its own wrapper of SlaveBackup elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.SlaveBackupList.V1
{
    [XmlRoot("SlaveBackupList")]
    public class SlaveBackupList
    {
        public DateTime GeneratedDate { get; set; }

        /// <summary>
        /// With IsNullable false, a null Servers or Workstations list drops that wrapper from the
        /// output entirely.
        /// </summary>
        [XmlArray(ElementName = "Servers", IsNullable = false)]
        [XmlArrayItem(Type = typeof(SlaveBackup))]
        public List<SlaveBackup> Servers { get; set; }

        [XmlArray(ElementName = "Workstations", IsNullable = false)]
        [XmlArrayItem(Type = typeof(SlaveBackup))]
        public List<SlaveBackup> Workstations { get; set; }
    }
}
