/*
 * Data contract for one LPR unit attached to a patroller: its firmware and software version
 * strings and a map from a camera key string to that camera's orientation. PatrollerInfo's copy
 * constructor calls this type's copy constructor for each unit.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Lantedor.LicensePlateManagement.Contracts.Enumerations;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    [Serializable]
    [DataContract(Name = "PatrollerLprUnitInfo", Namespace = "http://schemas.datacontract.org/2004/07/AutoVu.Common.Objects.LpmService")]
    public class PatrollerLprUnitInfo
    {
        [DataMember]
        public string FirmawareVersion { get; set; }

        /// <summary>
        /// Replaced by a new dictionary in the copy constructor, so edits to a copy's map leave the
        /// source's map unchanged.
        /// </summary>
        [DataMember]
        public Dictionary<string, CameraOrientationType> LprCamerasOrientations { get; set; }

        [DataMember]
        public string SoftwareVersion { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public PatrollerLprUnitInfo()
        {
        }

        public PatrollerLprUnitInfo(PatrollerLprUnitInfo patrollerLprUnitInfo)
        {
            Guard.ArgumentNotNull(patrollerLprUnitInfo, nameof(patrollerLprUnitInfo));
            FirmawareVersion = patrollerLprUnitInfo.FirmawareVersion;
            SoftwareVersion = patrollerLprUnitInfo.SoftwareVersion;
            // A null source map becomes an empty dictionary, so a copy never holds a null map. A
            // non-null map is copied with the default string comparer, not the source dictionary's
            // comparer.
            LprCamerasOrientations = patrollerLprUnitInfo.LprCamerasOrientations != null
                ? new Dictionary<string, CameraOrientationType>(patrollerLprUnitInfo.LprCamerasOrientations)
                : new Dictionary<string, CameraOrientationType>();
        }
    }
}
