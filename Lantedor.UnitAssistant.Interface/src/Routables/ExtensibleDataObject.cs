using System.Runtime.Serialization;
using Lantedor.UnitAssistant.Interface.Helper;

namespace Lantedor.UnitAssistant.Interface.Routables
{
    /// <summary>
    /// Base class for all DataContract Used in a IRoutable on service.
    /// </summary>
    [DataContract]
    public class ExtensibleDataObject : IExtensibleDataObject, IDatacontractSerializable
    {
        /// <summary>
        /// From IExtensibleDataObject: Gets or sets the structure that contains extra data for this object.
        /// </summary>
        /// <returns>An ExtensionDataObject that represents the extra data on the structure.</returns>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
