using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.UpdateList.V2
{
    /// <summary>
    /// Update whose install steps are carried in InstallationInstructions instead of being implied
    /// by type.
    /// </summary>
    [XmlType("GenericUpdate")]
    public class GenericUpdate : Update
    {
        public InstallationInstructions InstallationInstructions { get; set; }
    }
}
