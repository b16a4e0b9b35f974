/*
 * Reports an event flood as XML: the total count, the threshold, the per-camera counts and the
 * window length. Serialize and Deserialize round-trip it through XmlSerializer, and
 * GetCamerasEventsPercentage turns the per-camera counts into each camera's share of the total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common
{
    [Serializable]
    [XmlRoot("XmlEventFloodingEvent")]
    public class XmlEventFloodingEvent
    {
        [XmlElement("TotalNumberOfEvents")]
        public long TotalNumberOfEvents { get; set; }

        [XmlElement("Threshold")]
        public long Threshold { get; set; }

        [XmlArray("NumberOfEventByCamera")]
        public List<(Guid cameraId, long numberOfEvents)> NumberOfEventByCamera { get; set; }

        [XmlIgnore]
        public TimeSpan Timespan { get; set; }

        /// <summary>
        /// Timespan is written through this string in xs:duration form, so five minutes becomes
        /// "PT5M".
        /// </summary>
        [XmlElement(ElementName = "Timespan", DataType = "duration")]
        public string SerializableTimespan
        {
            get { return XmlConvert.ToString(Timespan); }
            set
            {
                // A missing or empty value falls back to five minutes, the same default the
                // constructor sets.
                if (string.IsNullOrEmpty(value))
                {
                    Timespan = TimeSpan.FromMinutes(5);
                }
                else
                {
                    Timespan = XmlConvert.ToTimeSpan(value);
                }
            }
        }

        public XmlEventFloodingEvent()
        {
            NumberOfEventByCamera = new List<(Guid, long)>();
            Timespan = TimeSpan.FromMinutes(5);
        }

        public List<(Guid cameraId, decimal percentage)> GetCamerasEventsPercentage()
        {
            // Each share is count / total * 100, rounded to one decimal and sorted largest first:
            // 30 of 120 events gives 25.0. The ratio is computed in float before the conversion to
            // decimal.
            return NumberOfEventByCamera.ConvertAll(a => (a.cameraId, percentage: decimal.Round((decimal)(100 * ((float)a.numberOfEvents / TotalNumberOfEvents)), 1))).OrderByDescending(a => a.percentage).ToList();
        }

        public static XmlEventFloodingEvent Deserialize(string xml)
        {
            using (var stringReader = new System.IO.StringReader(xml))
            {
                {
                    return (XmlEventFloodingEvent)new XmlSerializer(typeof(XmlEventFloodingEvent)).Deserialize(stringReader);
                }
            }
        }

        public string Serialize()
        {
            // StringWriter reports UTF-16, so the XML declaration it writes names utf-16.
            using (var stringWriter = new System.IO.StringWriter())
            {
                {
                    new XmlSerializer(typeof(XmlEventFloodingEvent)).Serialize(stringWriter, this);
                    return stringWriter.ToString();
                }
            }
        }
    }
}
