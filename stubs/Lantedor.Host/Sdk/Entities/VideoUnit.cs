// Stand-in for the SDK's VideoUnit entity (an encoder or decoder unit); its cameras and monitors
// are the directory's entities whose Unit is this one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Entities
{
    public class VideoUnit : Entity, IPartitionSupport
    {
        [XmlIgnore] public override EntityType EntityType => EntityType.VideoUnit;
        public string IPAddress { get; set; } = "";
        public string MacAddress { get; set; } = "";
        public int CommandPort { get; set; } = 5500;
        public string Latitude { get; set; } = "";
        public string Longitude { get; set; } = "";
        public string SerialNumber { get; set; } = "";
        public string FirmwareVersion { get; set; } = "";
        public string Model { get; set; } = "";
        public string Manufacturer { get; set; } = "";
        [XmlIgnore] public int Port => CommandPort;
        [XmlIgnore] public State State => RunningState;
        [XmlIgnore] public GeoCoordinate Location => new GeoCoordinate { Latitude = ToDouble(Latitude), Longitude = ToDouble(Longitude) };

        private static double ToDouble(string value) => double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : 0;
        [XmlIgnore] public bool IsRunning => RunningState == State.Running;

        [XmlIgnore] public List<Guid> Cameras => Children<Camera>(c => c.Unit);
        [XmlIgnore] public List<Guid> AnalogMonitors => Children<AnalogMonitor>(m => m.Unit);
        [XmlIgnore] public List<Guid> Devices => Cameras.Concat(AnalogMonitors).ToList();

        private List<Guid> Children<T>(Func<T, Guid> unitOf) where T : Entity =>
            Owner == null ? new List<Guid>() : Owner.Entities.OfType<T>().Where(e => unitOf(e) == Guid).Select(e => e.Guid).ToList();
    }
}
