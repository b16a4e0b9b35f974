// Stand-in for the host platform's payload: one deleted credential, with its cardholder and its XML (the entity is gone).
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo
{
    public class DeletedCredentialInfo : OfflineSynchronizationInfoBase
    {
        public DeletedCredentialInfo(Guid credential, Guid cardholder, string credentialXml)
            : base(OfflineSynchronizationOperationType.DeletedCredentialModified, SerializationId.None)
        { Credential = credential; Cardholder = cardholder; CredentialXml = credentialXml; }
        public Guid Credential { get; }
        public Guid Cardholder { get; }
        public string CredentialXml { get; }
        public override object Clone() => new DeletedCredentialInfo(Credential, Cardholder, CredentialXml);
    }
}
