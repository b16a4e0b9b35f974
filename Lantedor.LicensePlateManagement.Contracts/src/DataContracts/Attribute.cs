using System;
using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    /// <summary>
    /// Represents a List attribute.
    /// </summary>
    [Serializable]
    [DataContract(Name = "Attribute", Namespace = "http://schemas.datacontract.org/2004/07/Lantedor.Synergis.Common.Interfaces.XmlBusinessObject.AutoVu")]
    public class Attribute
    {
        /// <summary>
        /// The attribute date format if is it a datetime value.
        /// </summary>
        [DataMember]
        public string DateFormat { get; set; }

        /// <summary>
        /// The default value of the attribute.
        /// </summary>
        [DataMember]
        public string DefaultValue { get; set; }

        /// <summary>
        /// Flag indicating whether this is a mandatory or optional List attribute.
        /// </summary>
        [DataMember]
        public bool IsMandatory { get; set; }

        /// <summary>
        /// The value between XML brackets.
        /// </summary>
        [DataMember]
        public string Key { get; set; }

        /// <summary>
        /// The number of chars in the attribute value.
        /// </summary>
        [DataMember]
        public uint Length { get; set; }

        /// <summary>
        /// The position in the row where the attribute value start
        /// </summary>
        [DataMember]
        public uint Start { get; set; }

        /// <summary>
        /// The attribute translations, if any.
        /// </summary>
        [DataMember]
        public Translation[] Translations { get; set; }
    }
}
