// Stand-in for the host's specific settings of a media processor role: XML with an ArchiverRoleId element.
using System;
using System.Xml.Linq;

namespace Lantedor.VideoSurveillance.Common.XmlBusinessObjects
{
    public class MediaProcessorXml
    {
        /// <summary>The archiver role the media processor works for (empty when none is set).</summary>
        public Guid ArchiverRoleId { get; set; }

        /// <summary>Reads &lt;MediaProcessorXml&gt;&lt;ArchiverRoleId&gt;guid&lt;/ArchiverRoleId&gt;&lt;/MediaProcessorXml&gt;; null for empty text.</summary>
        public static MediaProcessorXml Deserialize(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                return null;
            }

            var role = XElement.Parse(xml).Element("ArchiverRoleId")?.Value;
            return new MediaProcessorXml { ArchiverRoleId = Guid.TryParse(role, out var guid) ? guid : Guid.Empty };
        }
    }
}
