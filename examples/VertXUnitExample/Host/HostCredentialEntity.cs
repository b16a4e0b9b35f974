// A credential of the example host's directory: authorized, of one cardholder, kept as the platform's credential XML.
using System;
using Lantedor.Sentinel.Common.Interfaces.Credentials;
using Lantedor.Sentinel.Credentials;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using SMCUnitExample.Host;

namespace VertXUnitExample.Host
{
    public sealed class HostCredentialEntity : HostEntity, IBOCredential
    {
        /// <summary>
        /// The arguments are stored as given; the XML is not parsed here, so malformed XML only
        /// fails later when Credential is read.
        /// </summary>
        public HostCredentialEntity(string name, Guid cardholder, string xmlData, int uniqueNumericId) : base(EntityType.Credential, name, Guid.NewGuid())
        {
            Cardholder = cardholder;
            XmlData = xmlData;
            UniqueNumericId = uniqueNumericId;
        }

        public AccessStatus AccessStatus => AccessStatus.Authorized;
        public Guid Cardholder { get; }
        public string XmlData { get; }
        public int UniqueNumericId { get; }
        /// <summary>
        /// Calls BuildFromXml on XmlData on every read, and nothing is cached. CredentialType reads
        /// Credential, so it parses the XML again each time.
        /// </summary>
        public ICredential Credential => TCredentialUtils.BuildFromXml(XmlData);
        public CredentialType CredentialType => Credential.CredentialType;
    }
}
