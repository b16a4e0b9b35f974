/*
 * Abstract version 1 update with identity, hash, names, version, classification, download and
 * release-note links, prerequisite, options, current state and file size in bytes.
 */
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.SlaveList.V1
{
    /// <summary>
    /// These XmlInclude entries cover every subclass XmlSerializer may meet behind an Update
    /// reference.
    /// </summary>
    [XmlInclude(typeof(LantedorUpdate))]
    [XmlInclude(typeof(MicrosoftUpdate))]
    [XmlInclude(typeof(WindowsUpdate))]
    public abstract class Update
    {
        public int Id { get; set; }
        public string Hash { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Version { get; set; }
        public UpdateType Type { get; set; }
        public UpdateSeverity Severity { get; set; }
        public string DownloadUrl { get; set; }
        public string ReleaseNotesUrl { get; set; }
        public PrerequisiteUpdate Prerequisite { get; set; }
        public bool IsUpdateRequired { get; set; }
        public UpdateOptionsInformation OptionsInfo { get; set; }
        public UpdateState State { get; set; }
        public long FileSize { get; set; }
    }
}
