using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Xml;
using System.Xml.Serialization;
using Lantedor.Net;
using Lantedor.Serialization;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.XmlBusinessObjects.Role;
using Lantedor.VideoSurveillance.BusinessObjects;
using Lantedor.VideoSurveillance.Common;
using Lantedor.VideoSurveillance.Common.Enumerations;

namespace Lantedor.Archiver.Common
{
    /// <summary>
    /// Node XML.
    /// </summary>
    [XmlRoot("Node")]
    public class XmlNode : IEquatable<XmlNode>, IComparable<XmlNode>, ICloneable
    {
        #region Properties

        /// <summary>
        /// Identifier.
        /// </summary>
        [XmlElement("AgentId")]
        public Guid AgentId { get; set; }

        /// <summary>
        /// Backup path of the archive and archive index files.
        /// </summary>
        [XmlElement("ArchiveBackupPath")]
        public string ArchiveBackupPath { get; set; }

        /// <summary>
        /// Archive retention period in days.
        /// </summary>
        [XmlElement("BackupRetentionPeriod")]
        public int BackupRetentionPeriod { get; set; }

        /// <summary>
        /// Maximum bandwidth used for archive transfer.
        /// </summary>
        [XmlElement("ArchiveTransferMaxBandwidth")]
        public int ArchiveTransferMaxBandwidth { get; set; }

        /// <summary>
        /// Flag, indicating if archives will be deleted when backup drive is full
        /// </summary>
        [XmlElement("DeleteOldBackupFilesOnDiskFull")]
        public bool DeleteOldBackupFilesOnDiskFull { get; set; }

        /// <summary>
        /// Flag, indicating if all files will be deleted from the backup path
        /// on the first archiver run.
        /// </summary>
        [XmlElement("EnableAutomaticBackupCleanup")]
        public bool EnableAutomaticBackupCleanup { get; set; }

        /// <summary>
        /// Archiver backup database connection
        /// </summary>
        [XmlElement("DatabaseConfiguration")]
        public DatabaseConfigurationXml DatabaseConfiguration { get; set; }

        /// <summary>
        /// Return the default drive group.
        /// </summary>
        [XmlIgnore]
        public XmlDriveGroup DefaultDriveGroup => DriveGroups.Single(
            dg => dg.Id == XmlDriveGroup.DefaultDiskGroupId);

        /// <summary>
        /// Default archiving retention in days (optional). <code>null</code> if not set.
        /// </summary>
        [XmlElement("DefaultRetention")]
        public uint? DefaultRetention { get; set; }

        /// <summary>
        /// Flag, indicating if archiving is enabled on the archiver
        /// </summary>
        [XmlElement("ArchivingEnabled")]
        public bool ArchivingEnabled { get; set; }

        /// <summary>
        /// Drive Groups supported by the node.
        /// </summary>
        [XmlArray("DriveGroups")]
        [XmlArrayItem("DriveGroup")]
        public List<XmlDriveGroup> DriveGroups { get; set; }

        /// <summary>
        /// Locator certificate.
        /// </summary>
        [XmlElement("LocatorCertificate")]
        public string LocatorCertificate { get; set; }

        /// <summary>
        /// Locator id.
        /// </summary>
        [XmlElement("LocatorId")]
        public Guid LocatorId { get; set; }

        /// <summary>
        /// List of locator endpoints.
        /// </summary>
        [XmlArray("LocatorEndPoints")]
        [XmlArrayItem("EP")]
        public List<string> LocatorEndPoints { get; set; }

        /// <summary>
        /// Physical network address.
        /// </summary>
        [XmlIgnore]
        public PhysicalAddress NetworkPhysicalAddress { get; set; }

        /// <summary>
        /// RtspPort.
        /// </summary>
        [XmlElement("RtspPort")]
        public int RtspPort { get; set; }

        /// <summary>
        /// Secure communication support.
        /// </summary>
        [XmlElement("SecureComm")]
        public SecureCommunicationType SecureCommunication { get; set; }

        /// <summary>
        /// True if the node supports RTSPS.
        /// </summary>
        [XmlIgnore]
        public bool SupportsRtsps => SecureCommunication != SecureCommunicationType.None;

        /// <summary>
        /// UnitControlRtspPort : defines the port that allow direct connection to UnitControl
        /// </summary>
        [XmlElement("RtspPortUC")]
        public int UnitControlRtspPort { get; set; }

        /// <summary>
        /// Server id.
        /// </summary>
        [XmlElement("ServerId")]
        public Guid ServerId { get; set; }

        /// <summary>
        /// Server name.
        /// </summary>
        [XmlElement("ServerName")]
        public string ServerName { get; set; }

        /// <summary>
        /// Network physical address.
        /// </summary>
        [XmlElement("NetworkPhysicalAddress")]
        public string XmlNetworkPhysicalAddress
        {
            get
            {
                // The getter never returns null: a null address is written as the text of
                // PhysicalAddress.None.
                return NetworkPhysicalAddress == null
                    ? PhysicalAddress.None.ToString()
                    : NetworkPhysicalAddress.ToString();
            }

            set
            {
                // Null or empty text becomes PhysicalAddress.None, so this setter never stores
                // null. Text that PhysicalAddress.Parse cannot read throws FormatException.
                NetworkPhysicalAddress = !string.IsNullOrEmpty(value)
                    ? PhysicalAddress.Parse(value)
                    : PhysicalAddress.None;
            }
        }

        /// <summary>
        /// Archiving priority (use for filtering archivers at archiving time).
        /// </summary>
        [XmlElement("ArchivingPriority")]
        public int ArchivingPriority { get; set; }

        /// <summary>
        /// Gets or sets the network in which the archiver has been installed.
        /// </summary>
        [XmlElement("Network")]
        public Guid Network { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the archiver is used for redundant archiving.
        /// </summary>
        [XmlElement("RedundantArchiving")]
        public bool RedundantArchiving { get; set; }

        /// <summary>
        /// Gets or sets a value indicating which kind of stream the archiver will uses. Example the UnitManager only archives high quality.
        /// </summary>
        [XmlElement("ArchivingStreamUsage")]
        public StreamUsage ArchivingStreamUsage { get; set; }

        /// <summary>
        /// Element used for forward and backward compatibility. It gets
        /// the xml nodes that we don't know about during deserialization.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }

        /// <summary>
        /// Minimum device port supported by the <see cref="XmlNode"/> .
        /// </summary>
        public int DeviceStartPort { get; set; }

        /// <summary>
        /// Maximum device port supported by the <see cref="XmlNode"/> .
        /// </summary>
        public int DeviceEndPort { get; set; }
        #endregion

        #region Constructor(s)

        /// <summary>
        ///  XmlNode constructor
        /// </summary>
        public XmlNode()
            : this(
                Guid.NewGuid(),
                Guid.Empty,
                new DatabaseConfigurationXml(),
                null,
                new List<XmlDriveGroup>())
        {
            // XmlSerializer builds instances through this constructor, so each one first gets a
            // new AgentId and the first network interface's address. Elements present in the XML
            // then overwrite them. If no interface is reported, the [0] index throws.
            NetworkPhysicalAddress = global::System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()[0]
                .GetPhysicalAddress();
        }

        /// <summary>
        /// XmlNode constructor
        /// </summary>
        /// <param name="agentId">Node identifier.</param>
        /// <param name="serverId">Server identifier.</param>
        /// <param name="databaseConfiguration">Database configuration.</param>
        /// <param name="networkPhysicalAddress">Physical network address.</param>
        /// <param name="diskGroups">Collection of supported drive group.</param>
        public XmlNode(
            Guid agentId,
            Guid serverId,
            DatabaseConfigurationXml databaseConfiguration,
            PhysicalAddress networkPhysicalAddress,
            List<XmlDriveGroup> diskGroups)
        {
            AgentId = agentId;
            ServerId = serverId;
            // The arguments are stored as passed. The drive group list is the caller's own
            // instance, so later changes to it show here.
            DatabaseConfiguration = databaseConfiguration;
            NetworkPhysicalAddress = networkPhysicalAddress;
            DriveGroups = diskGroups;
            // RtspPort defaults to IpPorts.Rtsp + 1 and UnitControlRtspPort to 20 above that, that
            // is IpPorts.Rtsp + 21.
            RtspPort = IpPorts.Rtsp + 1;
            UnitControlRtspPort = RtspPort + 20;
            LocatorEndPoints = new List<string>();
            ArchivingEnabled = true;
            RedundantArchiving = false;
            ArchivingStreamUsage = StreamUsage.HighQuality;
        }

        /// <summary>
        /// Clones the current instance.
        /// </summary>
        /// <returns>Cloned object.</returns>
        public XmlNode Clone()
        {
            // All members are carried over. DatabaseConfiguration is cloned and must not
            // be null, while DriveGroups and LocatorEndPoints are the same list instances as in
            // the source.
            return new XmlNode
            {
                AgentId = AgentId,
                ServerId = ServerId,
                NetworkPhysicalAddress = NetworkPhysicalAddress,
                DatabaseConfiguration = DatabaseConfiguration.Clone(),
                DriveGroups = DriveGroups,
                RtspPort = RtspPort,
                UnitControlRtspPort = UnitControlRtspPort,
                LocatorEndPoints = LocatorEndPoints,
                DefaultRetention = DefaultRetention,
                ArchivingEnabled = ArchivingEnabled,
                RedundantArchiving = RedundantArchiving,
                ArchivingStreamUsage = ArchivingStreamUsage,
                ArchiveBackupPath = ArchiveBackupPath,
                BackupRetentionPeriod = BackupRetentionPeriod,
                ArchiveTransferMaxBandwidth = ArchiveTransferMaxBandwidth,
                DeleteOldBackupFilesOnDiskFull = DeleteOldBackupFilesOnDiskFull,
                EnableAutomaticBackupCleanup = EnableAutomaticBackupCleanup,
                LocatorCertificate = LocatorCertificate,
                LocatorId = LocatorId,
                SecureCommunication = SecureCommunication,
                ServerName = ServerName,
                ArchivingPriority = ArchivingPriority,
                Network = Network,
                Compatibility = Compatibility,
                DeviceStartPort = DeviceStartPort,
                DeviceEndPort = DeviceEndPort
            };
        }
        #endregion

        #region Methods

        /// <summary>
        /// Compare the current instance to another
        /// </summary>
        /// <param name="other">The other archiver</param>
        public int CompareTo(XmlNode other)
        {
            // Orders by AgentId only, so two nodes can compare as 0 while Equals is false; other
            // must not be null.
            return AgentId.CompareTo(other.AgentId);
        }

        /// <summary>
        /// Node equivalence
        /// </summary>
        /// <param name="node">Node to compare to</param>
        /// <returns>True if objects are the same, False otherwise</returns>
        public bool Equals(XmlNode node)
        {
            // Only a subset of members is compared: backup settings, locator id and certificate,
            // network, priority and device ports take no part.
            if (node == null) return false;
            if (ServerId != node.ServerId) return false;
            if (AgentId != node.AgentId) return false;
            if (!object.Equals(NetworkPhysicalAddress, node.NetworkPhysicalAddress)) return false;
            if (RtspPort != node.RtspPort) return false;
            if (UnitControlRtspPort != node.UnitControlRtspPort) return false;
            if (ArchivingEnabled != node.ArchivingEnabled) return false;
            if (RedundantArchiving != node.RedundantArchiving) return false;
            if (ArchivingStreamUsage != node.ArchivingStreamUsage) return false;
            if (DefaultRetention != node.DefaultRetention) return false;
            // Both null counts as equal; exactly one null does not.
            if (DatabaseConfiguration != null || node.DatabaseConfiguration != null)
            {
                if (DatabaseConfiguration == null || !DatabaseConfiguration.Equals(node.DatabaseConfiguration))
                    return false;
            }

            if (!ListEqualsHelper.ListEquals(LocatorEndPoints, node.LocatorEndPoints)) return false;
            if (!ListEqualsHelper.ListEquals(DriveGroups, node.DriveGroups)) return false;

            return true;
        }

        /// <summary>
        /// Object overrides Equals method
        /// </summary>
        /// <param name="obj">The other object to compare to</param>
        /// <returns>True if the objects are the same, False otherwise</returns>
        public override bool Equals(object obj)
        {
            // Any object that is not an XmlNode, including null, is unequal.
            var node = obj as XmlNode;
            return node != null && Equals(node);
        }

        public override int GetHashCode()
        {
            // Every member hashed here is also compared in Equals; DefaultRetention and the two
            // lists are left out of the hash. Null members add nothing.
            var hash = RtspPort.GetHashCode();
            hash ^= UnitControlRtspPort;
            hash ^= AgentId.GetHashCode();
            hash ^= ServerId.GetHashCode();
            if (NetworkPhysicalAddress != null)
                hash ^= NetworkPhysicalAddress.GetHashCode();
            if (DatabaseConfiguration != null)
            {
                hash ^= DatabaseConfiguration.GetHashCode();
            }
            // Plain XOR lets values cancel. Bool hashes are 1 or 0, so ArchivingEnabled true with
            // RedundantArchiving false hashes the same as the reverse.
            hash ^= ArchivingEnabled.GetHashCode();
            hash ^= RedundantArchiving.GetHashCode();
            hash ^= ArchivingStreamUsage.GetHashCode();

            return hash;
        }

        object ICloneable.Clone()
        {
            // The explicit ICloneable member returns the same copy as the typed Clone, typed as
            // object.
            return Clone();
        }
        #endregion
    }
}
