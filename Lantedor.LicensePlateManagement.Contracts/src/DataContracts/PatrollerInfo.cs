/*
 * Describes a patroller for data contract serialization: its identity, IP address and machine
 * name, type flags, privacy settings, software version, time zone and the list of its LPR units.
 * The copy constructor builds a separate copy by calling the copy constructors of
 * PrivacyDataSettings and PatrollerLprUnitInfo. Changing the copy's nested settings or unit list
 * therefore leaves the source untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Lantedor.LicensePlateManagement.Contracts.Enumerations;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    [Serializable]
    [DataContract(Name = "PatrollerInfo", Namespace = "http://schemas.datacontract.org/2004/07/AutoVu.Common.Objects.LpmService")]
    public class PatrollerInfo
    {
        [DataMember]
        public string IPAddress { get; set; }

        /// <summary>
        /// Not required, so a message without this member still deserializes and the property keeps
        /// DateTime's default value.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DateTime LastPatrollerNameUpdated { get; set; }

        [DataMember]
        public List<PatrollerLprUnitInfo> LprUnits { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        /// <summary>
        /// PatrollerId and PatrollerType are required members: deserialization fails if either is
        /// absent from the incoming message.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid PatrollerId { get; set; }

        [DataMember]
        public string PatrollerName { get; set; }

        [DataMember(IsRequired = true)]
        public PatrollerSubtype PatrollerType { get; set; }

        [DataMember]
        public PrivacyDataSettings PrivacySettings { get; set; }

        [DataMember]
        public string SoftwareVersion { get; set; }

        [DataMember]
        public string TimeZoneId { get; set; }

        public PatrollerInfo()
        {
        }

        public PatrollerInfo(PatrollerInfo otherPatrollerInfo)
        {
            Guard.ArgumentNotNull(otherPatrollerInfo, nameof(otherPatrollerInfo));
            IPAddress = otherPatrollerInfo.IPAddress;
            LastPatrollerNameUpdated = otherPatrollerInfo.LastPatrollerNameUpdated;
            MachineName = otherPatrollerInfo.MachineName;
        PatrollerId = otherPatrollerInfo.PatrollerId;
            PatrollerName = otherPatrollerInfo.PatrollerName;
            PatrollerType = otherPatrollerInfo.PatrollerType;

            // Copied through PrivacyDataSettings' copy constructor, which passes its argument to
            // Guard.ArgumentNotNull before reading the four switches.
            PrivacySettings = new PrivacyDataSettings(otherPatrollerInfo.PrivacySettings);
            SoftwareVersion = otherPatrollerInfo.SoftwareVersion;
            TimeZoneId = otherPatrollerInfo.TimeZoneId;

            // A null source list becomes an empty list, and otherwise each unit is copied one by
            // one. Example: a source with two units yields a new list of two new objects holding
            // the same versions and orientations, sharing no instances with the source.
            LprUnits = otherPatrollerInfo.LprUnits == null ? new List<PatrollerLprUnitInfo>()
                    : new List<PatrollerLprUnitInfo>(
                        otherPatrollerInfo.LprUnits.Select(patrollerLprUnitInfo => new PatrollerLprUnitInfo(patrollerLprUnitInfo)));
        }
    }
}
