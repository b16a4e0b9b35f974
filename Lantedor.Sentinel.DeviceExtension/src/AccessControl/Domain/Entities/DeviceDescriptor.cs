/*
 * Immutable pairing of a device's unique id with its XML data; the parameterless constructor
 * leaves both null.
 */
namespace Lantedor.AccessControl.Domain.Entities
{
    public class DeviceDescriptor
    {
        public string DeviceUniqueId { get; }
        public string XmlData { get; }

        public DeviceDescriptor(string DeviceUniqueId, string XmlData)
        {
            this.DeviceUniqueId = DeviceUniqueId;
            this.XmlData = XmlData;
        }

        public DeviceDescriptor()
        {
        }
    }
}
