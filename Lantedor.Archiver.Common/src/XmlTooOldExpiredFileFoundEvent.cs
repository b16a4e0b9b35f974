using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common
{
    /// <summary>
    /// Class that represents the Xml corresponding to a TooOldExpiredFileFoundEvent.
    /// </summary>
    [Serializable]
    [XmlRoot("TooOldExpiredFileFoundEvent")]
    public class XmlTooOldExpiredFileFoundEvent
    {
        #region Properties

        /// <summary>
        /// Allowed excess retention hours.
        /// </summary>
        [XmlElement("AERH")]
        public int AllowedExcessRetentionHours { get; set; }

        /// <summary>
        /// Hour threshold with respect to expird file thr is considered too old.
        /// </summary>
        [XmlElement("HBERAA")]
        public int HoursBeforeExcessRetentionAreAccepted { get; set; }

        /// <summary>
        /// Number of days exceeding the retention.
        /// </summary>
        [XmlElement("ERB")]
        public int DaysExceedsRetentionBy { get; set; }

        /// <summary>
        /// Element used for forward and backward compatibility. It gets
        /// the xml nodes that we don't know about during deserialization.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }
        #endregion

        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlTooOldExpiredFileFoundEvent"/> class.
        /// </summary>
        public XmlTooOldExpiredFileFoundEvent()
        {
            // All three counts start at -1, so an instance that was never filled from XML carries
            // -1 rather than 0.
            AllowedExcessRetentionHours = -1;
            HoursBeforeExcessRetentionAreAccepted = -1;
            DaysExceedsRetentionBy = -1;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Deserialize the string into <see cref="XmlTooOldExpiredFileFoundEvent"/>
        /// object.
        /// </summary>
        /// <param name="xml">Xml to deserialize.</param>
        /// <returns>The xml object corresponding to the given xml.</returns>
        public static XmlTooOldExpiredFileFoundEvent Deserialize(string xml)
        {
            // XElement.Parse throws XmlException on malformed input. The tags read below are the
            // same short names the properties use under XmlSerializer.
            var doc = XElement.Parse(xml);
            // Each element is required. A missing one makes Element return null and .Value throw,
            // and text that is not an integer makes int.Parse throw FormatException.
            var allowedExcessRetentionHours = int.Parse(doc.Element("AERH").Value);
            var hoursBeforeExcessRetentionAreAccepted = int.Parse(doc.Element("HBERAA").Value);
            var daysExceedsRetentionBy = int.Parse(doc.Element("ERB").Value);

            // Only the three known elements are read here; other child elements are not placed in
            // Compatibility.
            return new XmlTooOldExpiredFileFoundEvent
            {
                AllowedExcessRetentionHours = allowedExcessRetentionHours,
                HoursBeforeExcessRetentionAreAccepted = hoursBeforeExcessRetentionAreAccepted,
                DaysExceedsRetentionBy = daysExceedsRetentionBy
            };
        }
        #endregion
    }
}
