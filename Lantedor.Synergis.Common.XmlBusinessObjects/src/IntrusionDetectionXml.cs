using System;
using System.Net.NetworkInformation;
using System.Xml.Serialization;

using Lantedor.Platform.Audit;
using Lantedor.Sentinel.Common.XmlBusinessObjects;
using Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection.Auditing.Formatters;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection
{
    /// <summary>
    /// Contains Intrusion properties that aren't specific to any extension.
    /// </summary>
    [Serializable, XmlRoot]
    public class IntrusionDetectionXml : XmlBusinessObjectBase
    {
        #region Fields
        /// <summary>
        /// Default grace period
        /// </summary>
        private static readonly TimeSpan DefaultGracePeriod = TimeSpan.FromMinutes(15);

        /// <summary>
        /// Default Offline alarm period
        /// </summary>
        private static readonly TimeSpan DefaultOfflineAlarmPeriod = TimeSpan.FromHours(72);

        /// <summary>
        /// Default persist device events
        /// </summary>
        private static readonly bool DefaultPersistDeviceEvents = false;

        /// <summary>
        /// Default reconnection delay
        /// </summary>
        private static readonly TimeSpan DefaultReconnectionPeriod = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Default retention period
        /// </summary>
        private static readonly TimeSpan DefaultRetentionPeriod = TimeSpan.FromDays(90);
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of <see cref="IntrusionDetectionXml"/>
        /// </summary>
        public IntrusionDetectionXml()
            : base(typeof(IntrusionDetectionXml))
        {
            // Every default set here holds only until deserialization; an element present in the
            // XML overwrites it.
            ExtensionsSettings = new ExtensionSettingsCollection();

            GracePeriod = DefaultGracePeriod;

            OfflineAlarmPeriod = DefaultOfflineAlarmPeriod;
            
            // Stored as whole days: 90 days gives LogRetentionDays = 90. Any fraction of a day
            // would be dropped by the cast.
            var retention = DefaultRetentionPeriod;
            LogRetentionDays = (int)retention.TotalDays;
            
            PersistDeviceEvents = DefaultPersistDeviceEvents;
            
            ReconnectionDelay = DefaultReconnectionPeriod;

            IntrusionInputTypeDefinitions = new IntrusionInputTypeDefinitionCollection();
        }
        #endregion

        #region Properties
        #region ExtensionSettings
        /// <summary>
        /// Gets or sets the list of extensions and their bie-specific xml settings
        /// </summary>
        [XmlArray]
        [XmlArrayItem(typeof(ExtensionSettings))]
        public ExtensionSettingsCollection ExtensionsSettings
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Gets or sets the intrusion input type definitions
        /// </summary>
        [XmlArray]
        [XmlArrayItem(typeof(IntrusionInputTypeDefinitionXml))]
        [CustomAudit("6435BC1D-F6BB-44D4-9AEE-DA0B9197B853", 15061, typeof(AuditFormatterIntrusionInputTypeDefinitionConfiguration))]
        public IntrusionInputTypeDefinitionCollection IntrusionInputTypeDefinitions { get; set; }

        #region GracePeriod
        /// <summary>
        /// Gets or sets the grace period
        /// </summary>
        [XmlIgnore]
        public TimeSpan GracePeriod
        {
            get;
            set;
        }
        #endregion
        
        /// <summary>
        /// Gets or sets the grace period in ticks
        /// </summary>
        [XmlElement("GracePeriod")]
        public long GracePeriodTick
        {
            // Stored in ticks because XmlSerializer does not write TimeSpan as a usable element.
            // The 15-minute default is 9,000,000,000 ticks (15 × 60 × 10,000,000).
            get => GracePeriod.Ticks;
            // Any long value is accepted, so negative periods load as they are.
            set => GracePeriod = new TimeSpan(value);
        }

        /// <summary>
        /// Gets or sets whether to keep the history
        /// </summary>
        [XmlElement("KeepHistory")]
        [BooleanAudit("17E6EFBF-C993-4C17-817C-B6F9531083C8", 6806, 2472, 2473)]
        public bool KeepHistory
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the log retention in days
        /// </summary>
        [XmlElement("LogRetention")]
        [StringAudit("8B718D56-B3FF-42F5-9653-70CA4A1E3265", 5326, 775)]
        public int LogRetentionDays
        {
            get;
            set;
        }

        #region OfflineAlarmPeriod
        /// <summary>
        /// Gets or sets the Offline alarm period
        /// </summary>
        [XmlIgnore]
        public TimeSpan OfflineAlarmPeriod
        {
            get;
            set;
        }
        #endregion
        
        /// <summary>
        /// Gets or sets the Offline alarm period in ticks
        /// </summary>
        [XmlElement("OfflineAlarmPeriod")]
        public long OfflineAlarmPeriodTick
        {
            // 72 hours is written as 2,592,000,000,000 ticks.
            get => OfflineAlarmPeriod.Ticks;
            set => OfflineAlarmPeriod = TimeSpan.FromTicks(value);
        }

        #region PhysicalAddress
        /// <summary>
        /// Gets the computer physical address.
        /// </summary>
        [XmlIgnore]
        public PhysicalAddress PhysicalAddress
        {
            get
            {
                // An empty or missing string gives PhysicalAddress.None instead of an exception.
                if (string.IsNullOrEmpty(PhysicalAddressString))
                {
                    return PhysicalAddress.None;
                }

                try
                {
                    // PhysicalAddress.Parse expects hex byte pairs, with or without separators
                    // depending on the framework; text in any other format ends up in the catch.
                    return PhysicalAddress.Parse(PhysicalAddressString);
                }
                catch (FormatException)
                {
                    // Bad text is reported as None, the same result as an empty value, so callers
                    // cannot tell the two cases apart.
                    return PhysicalAddress.None;
                }
            }
        }
        #endregion

        #region PersistDeviceEvents
        /// <summary>
        /// Gets or sets whether device events are saved
        /// </summary>
        [XmlElement("PersistDeviceEvents")]
        public bool PersistDeviceEvents
        {
            get;
            set;
        }
        #endregion

        #region PhysicalAddress
        /// <summary>
        /// Gets or sets the computer physical address as a string.
        /// </summary>
        [XmlElement("PhysicalAddress")]
        public string PhysicalAddressString
        {
            get;
            set;
        }
        #endregion

        #region ReconnectionDelay
        /// <summary>
        /// Gets or sets the reconnection delay
        /// </summary>
        [XmlIgnore]
        [TimeSpanAudit("6EC4DC41-8707-4AB7-94DE-39B81905CD8E", 11164)]
        public TimeSpan ReconnectionDelay
        {
            get;
            set;
        }
        #endregion
                
        /// <summary>
        /// Gets or sets the reconnection delay in ticks
        /// </summary>
        [XmlElement("ReconnectionDelay")]
        public long ReconnectionDelayTicks
        {
            // 1 minute is 600,000,000 ticks; this setter replaces the default with whatever the
            // XML holds.
            get => ReconnectionDelay.Ticks;
            set => ReconnectionDelay = TimeSpan.FromTicks(value);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Deserializes the xml
        /// </summary>
        /// <param name="xml">The xml to deserialize</param>
        /// <returns>The <see cref="IntrusionDetectionXml"/> object</returns>
        public static IntrusionDetectionXml Deserialize(string xml)
            => Deserialize(xml, typeof(IntrusionDetectionXml), false) as IntrusionDetectionXml;
        #endregion
    }
}
