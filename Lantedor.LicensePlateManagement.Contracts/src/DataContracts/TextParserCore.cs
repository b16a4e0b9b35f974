/*
 * Two data contracts. TextParser holds an attribute delimiter string, an attribute array and a
 * list of comment filter strings. Translation holds m_from and m_to strings and an array of
 * Translation. Every member is required, so deserialization fails when any one is missing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    [Serializable]
    [DataContract(Name = "TextParser", Namespace = "http://schemas.datacontract.org/2004/07/Lantedor.Synergis.Common.Interfaces.XmlBusinessObject.AutoVu")]
    public class TextParser
    {
        /// <summary>
        /// Element names are set explicitly to these strings, so renaming the C# properties leaves
        /// the wire format unchanged.
        /// </summary>
        [DataMember(Name = "<AttributeDelimiter>k__BackingField", IsRequired = true)]
        public string AttributeDelimiter { get; set; }

        [DataMember(Name = "<Attributes>k__BackingField", IsRequired = true)]
        public Attribute[] Attributes { get; set; }

        [DataMember(Name = "<CommentsFilter>k__BackingField", IsRequired = true)]
        public List<string> CommentsFilter { get; set; }
    }

    [Serializable]
    [DataContract(Name = "Translation", Namespace = "http://schemas.datacontract.org/2004/07/Lantedor.Synergis.Common.Interfaces.XmlBusinessObject.AutoVu")]
    public class Translation
    {
        /// <summary>
        /// Ownerk__BackingField is serialized under the element name &lt;Owner&gt;k__BackingField,
        /// while m_from and m_to use their property names.
        /// </summary>
        [DataMember(Name = "<Owner>k__BackingField", IsRequired = true)]
        public Translation[] Ownerk__BackingField { get; set; }
        [DataMember(IsRequired = true)]
        public string m_from { get; set; }
        [DataMember(IsRequired = true)]
        public string m_to { get; set; }
    }
}
