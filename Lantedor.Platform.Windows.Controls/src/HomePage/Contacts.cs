namespace Lantedor.Platform.Windows.Controls.HomePage
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Contact Type
    /// </summary>
    public enum ContactType
    {
        /// <summary>
        /// Simple text display
        /// </summary>
        Text,

        /// <summary>
        /// Link
        /// </summary>
        Link
    }

    /// <summary>
    /// Contact Class.
    /// </summary>
    public class Contact
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Contact"/> class.
        /// </summary>
        public Contact()
        {
            // Needed for XmlSerialization
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Contact"/> class.
        /// </summary>
        public Contact(string key, string value, ContactType type)
        {
            // Used for the fixed links; contacts read from XML come through the parameterless
            // constructor and the property setters.
            Key = key;
            Value = value;
            Type = type;
        }

        /// <summary>
        /// Gets or sets the contact key.
        /// </summary>
        [XmlElement("Key")]
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the type of contact.
        /// </summary>
        [XmlElement("Type")]
        public ContactType Type { get; set; }

        /// <summary>
        /// Gets or sets the contact value.
        /// </summary>
        [XmlElement("Value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// Contacts class for XML parsing.
    /// </summary>
    [System.Serializable]
    [XmlRoot]
    public sealed class ContactsXml
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContactsXml"/> class.
        /// </summary>
        public ContactsXml()
        {
            // Starts non-empty-safe: a file with no Contacts element leaves an empty list rather
            // than null for the caller's loop.
            Contacts = new List<Contact>();
        }

        /// <summary>
        /// Gets or sets the list of contacts
        /// </summary>
        [XmlArray("Contacts"), XmlArrayItem(typeof(Contact), ElementName = "Contact")]
        public List<Contact> Contacts { get; set; }
    }
}
