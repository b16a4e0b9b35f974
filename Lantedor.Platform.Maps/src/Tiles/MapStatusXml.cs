using System;
using System.Xml.Serialization;

namespace Lantedor.Platform.Maps.Tiles
{
    /// <summary>
    /// Status of a map on the map server; Version is compared against the map entity's version to
    /// decide whether cached tiles are stale.
    /// </summary>
    [XmlRoot("MapStatus")]
    public sealed class MapStatusXml
    {
        /// <summary>
        /// Gets the version of the map uploaded to the map server.
        /// </summary>
        /// <value>The version of the map uploaded to the map server</value>
        [XmlElement("Version")]
        public Guid Version
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the last complete level in the map server.
        /// </summary>
        /// <value>The last complete level in the map server</value>
        [XmlElement("LevelCompleted")]
        public int LevelCompleted
        {
            get;
            set;
        }
    }
}
