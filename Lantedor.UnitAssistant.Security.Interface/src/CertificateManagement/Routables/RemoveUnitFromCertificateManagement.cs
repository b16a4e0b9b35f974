/*
 * Data-contract message carrying entity GUIDs and the kind of entities they name, for removal from
 * certificate management. The list is stored by reference, so the caller's later changes to it are
 * visible through EntityGuids.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Lantedor.Synergis.Routables.Actions.Unit.CertificateManagement;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Routables
{
    [DataContract]
    public class RemoveUnitFromCertificateManagement
    {
        public RemoveUnitFromCertificateManagement(List<Guid> entityGuids, TargetedEntities targetedEntities)
        {
            EntityGuids = entityGuids;
            TargetedEntities = targetedEntities;
        }

        [DataMember]
        public List<Guid> EntityGuids { get; private set; }

        [DataMember]
        public TargetedEntities TargetedEntities { get; private set; }

    }
}
