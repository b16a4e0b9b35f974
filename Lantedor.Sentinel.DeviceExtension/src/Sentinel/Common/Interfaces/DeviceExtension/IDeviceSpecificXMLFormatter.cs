// A descriptor that builds its devices from their XML.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IDeviceSpecificXMLFormatter
    {
        IDevice BuildDeviceFromXml(string xml, Type deviceType);

        /// <summary>The descriptor as the XML kept in the unit entity.</summary>
        string XmlData { get; set; }
    }
}
