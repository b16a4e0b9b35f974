/*
 * Abstract version 2 update; beyond the version 1 fields it links to its product through a Guid
 * ProductId.
 */
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.SlaveList.V2
{
    /// <summary>
    /// GenericUpdate joins the earlier three kinds as a subclass XmlSerializer may meet behind an
    /// Update reference.
    /// </summary>
    [XmlInclude(typeof(LantedorUpdate))]
    [XmlInclude(typeof(MicrosoftUpdate))]
    [XmlInclude(typeof(WindowsUpdate))]
    [XmlInclude(typeof(GenericUpdate))]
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
        /// <summary>
        /// Default Guid.Empty when the XML has no ProductId element.
        /// </summary>
        public System.Guid ProductId { get; set; }
    }
}
