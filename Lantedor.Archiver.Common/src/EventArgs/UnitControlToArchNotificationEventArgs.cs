using System;
using System.Runtime.Serialization;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Specific callback for a notification from the UnitControl to the Archiver.
    /// </summary>
    [DataContract]
    public class UnitControlToArchNotificationEventArgs : System.EventArgs
    {
        /// <summary>
        /// The notification EventArgs. Should be packed in an XML notification.
        /// </summary>
        [DataMember]
        public System.EventArgs EventArgs { get; set; }

        /// <summary>
        /// The <see cref="EventArgs"/> (inside <see cref="Xml"/>) type.
        /// </summary>
        [DataMember]
        public string XmlType { get; set; }

        /// <summary>
        /// The entire notification XML, packed the same was as for the Network Diagnostic.
        /// </summary>
        [DataMember]
        public string Xml { get; set; }

        /// <summary>
        /// Parameter-less constructor required for this object to be serialized.
        /// </summary>
        public UnitControlToArchNotificationEventArgs()
            : base()
        {
        }
    }
}
