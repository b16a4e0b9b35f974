using System;
using System.Xml.Serialization;
using Lantedor.Sentinel.Common.XmlBusinessObjects;

namespace Lantedor.Archiver.Common
{
    /// <summary>
    /// Class that contains VRM information, which are used when connecting to a VRM device.
    /// A VRM device is an FTM device connected to a backend that manages, in addition to FTM features, a live database of files.
    /// The VRM device is effectively a NAS system and, as such, the information about how to connect to it are different
    /// from what it expected if we were connecting to an FTM device.
    /// </summary>
    [Serializable]
    [XmlRoot("XmlVrmInfo")]
    public class XmlVrmInfo : XmlBusinessObjectBase
    {
        #region Properties

        /// <summary>
        /// Identifier of an active track on the VRM device.
        /// </summary>
        [XmlAttribute("TrackId")]
        public int TrackId { get; set; }

        /// <summary>
        /// Url to use to connect to the VRM device.
        /// </summary>
        [XmlAttribute("Url")]
        public string Url { get; set; }
        #endregion

        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlVrmInfo"/> class.
        /// </summary>
        public XmlVrmInfo()
        {
            // Url starts as an empty string rather than null, and TrackId as 0, until XML values
            // replace them.
            Url = String.Empty;
            TrackId = 0;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Deserialize <see cref="XmlVrmInfo"/> from xml string.
        /// </summary>
        /// <param name="xml">Xml to deserialize.</param>
        /// <returns>New instance of <see cref="XmlVrmInfo"/> object.</returns>
        public static XmlVrmInfo Deserialize(string xml)
        {
            // The as cast yields null instead of throwing if the base Deserialize returns
            // something other than an XmlVrmInfo.
            return Deserialize(xml, typeof(XmlVrmInfo)) as XmlVrmInfo;
        }
        #endregion
    }
}
