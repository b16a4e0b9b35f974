/*
 * Collects, for one unit, the device data to push to it. Devices resolves each of the unit's
 * device Guids through the datastore's entity manager and drops those it cannot find; both public
 * methods start from it and repeat the lookup on every call. Readers with a card-and-keypad
 * coverage become custom-property updates. Each reader, input or output whose delegate returns
 * settings becomes a property update carrying that object serialised as XML.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;
    using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
    using Lantedor.Sentinel.DeviceExtension.SMC.Manager.Interfaces;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule.Mercury;

    /// <summary>
    /// Properties of the unit's devices the unit keeps: the Mercury settings of its readers, inputs and outputs
    /// (each device's specific XML, when it has Mercury settings), and the card-and-keypad schedule of readers.
    /// </summary>
    public sealed class DevicePropertiesScanner : IDevicePropertiesScanner
    {
        private readonly IDatastoreProxy m_proxy;
        private readonly IBOAccessControlUnit m_unit;
        /// <summary>
        /// These delegates produce a device's Mercury settings; a null result means the device has
        /// none and gets no update.
        /// </summary>
        private readonly Func<IBODevice, MercuryReaderSpecificXml> m_readerXml;
        private readonly Func<IBODevice, MercuryInputSpecificXml> m_inputXml;
        private readonly Func<IBODevice, MercuryOutputSpecificXml> m_outputXml;

        public DevicePropertiesScanner(IDatastoreProxy proxy, IBOAccessControlUnit unit, SynchronizationDataSource source,
            Func<IBODevice, MercuryReaderSpecificXml> readerXml, Func<IBODevice, MercuryInputSpecificXml> inputXml, Func<IBODevice, MercuryOutputSpecificXml> outputXml)
        {
            m_proxy = proxy;
            m_unit = unit;
            m_readerXml = readerXml;
            m_inputXml = inputXml;
            m_outputXml = outputXml;
        }

        /// <summary>
        /// A null unit, or one with no devices, yields an empty sequence; the sequence is lazy, so
        /// the datastore is queried only when it is enumerated.
        /// </summary>
        private IEnumerable<IBODevice> Devices()
            => (m_unit?.Devices ?? Enumerable.Empty<Guid>()).Select(g => m_proxy.EntityManager.GetEntity<IBODevice>(g)).Where(d => d != null);

        public IEnumerable<DeviceCustomPropertyUpdate> GetDeviceCustomProperties()
            => Devices()
                .Where(d => (d.DeviceType == DeviceType.Reader || d.DeviceType == DeviceType.CardReader) && d.CardKeypadCoverage != Guid.Empty)
                .Select(d => new DeviceCustomPropertyUpdate(d.EntityGuid, "CardKeypadCoverage", d.CardKeypadCoverage.ToString("D")))
                .ToList();

        public IEnumerable<DevicePropertyUpdate> GetDevicePropertyUpdates()
        {
            var updates = new List<DevicePropertyUpdate>();
            foreach (var device in Devices())
            {
                object specific;
                switch (device.DeviceType)
                {
                    case DeviceType.Reader:
                    case DeviceType.CardReader:
                        specific = m_readerXml(device);
                        break;
                    case DeviceType.Input:
                        specific = m_inputXml(device);
                        break;
                    case DeviceType.Output:
                        specific = m_outputXml(device);
                        break;
                    default:
                        specific = null;
                        break;
                }
                if (specific != null)
                    updates.Add(new DevicePropertyUpdate(device.EntityGuid, specific.GetType().Name, Serialize(specific)));
            }
            return updates;
        }

        private static string Serialize(object value)
        {
            // A StringWriter reports UTF-16, so the XML declaration the serializer writes names
            // utf-16.
            using (var writer = new StringWriter())
            {
                new XmlSerializer(value.GetType()).Serialize(writer, value);
                return writer.ToString();
            }
        }
    }
}
