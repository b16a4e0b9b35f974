using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.UpdateList.V2
{
    /// <summary>
    /// Adds the Windows release the update targets.
    /// </summary>
    [XmlType("WindowsUpdate")]
    public class WindowsUpdate : MicrosoftUpdate
    {
        public string ReleaseId { get; set; }
    }
}
