namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Xml Value object for CustomFieldCriterion
    /// </summary>
    public abstract class CustomFieldCriterionXml : Lantedor.Serialization.ISimpleXmlSerializable
    {
        /// <summary>
        /// Gets or sets the Type of the criterion.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public CriterionType Type { get; set; }
    }
}
