/*
 * Defines data for offline synchronization operations, each tied to one operation type and one
 * serialization id that are passed to the shared base. FastCredentialAccessStatusInfo carries the
 * deactivated credentials, and OSSBlacklistInfo carries no data of its own. Each overrides Clone
 * to return a new instance of its own type.
 */
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sentinel.Common.Interfaces.Credentials;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo;

namespace Lantedor.Sentinel.DeviceExtension
{
    public abstract class SpecializedOfflineSynchronizationInfoBase : Synergis.Routables.Actions.OfflineSynchronizationInfo.OfflineSynchronizationInfoBase
    {
        #region Constructors

        /// <summary>
        /// Derived classes choose the operation type and serialization id, and pass both unchanged
        /// to the base.
        /// </summary>
        protected SpecializedOfflineSynchronizationInfoBase(OfflineSynchronizationOperationType type, SerializationId serializationId)
        : base(type, serializationId)
        {
        }

        #endregion Constructors
    }

    /// <summary>
    /// Used to store the updated access statuses for cardholders.
    /// </summary>
    public sealed class FastCredentialAccessStatusInfo : SpecializedOfflineSynchronizationInfoBase
    {
        #region Constructors

        public FastCredentialAccessStatusInfo(List<ICredential> deactivatedCredentials)
            : base(OfflineSynchronizationOperationType.FastCredentialAccessStatus, SerializationId.FastCredentialAccessStatus)
        {
            // The list reference is stored as given, so the caller and this instance share the
            // same list until Clone is used.
            DeactivatedCredentials = deactivatedCredentials;
        }

        #endregion Constructors

        #region Properties

        public List<ICredential> DeactivatedCredentials
        {
            get { return m_deactivatedCredentials; }
            set { m_deactivatedCredentials = value; }
        }

        #endregion Properties

        #region Methods

        public override object Clone()
        {
            // Builds a new list and clones each credential, so the copy shares neither list nor
            // credentials with the original. A credential whose Clone result is not an ICredential
            // becomes a null entry. The list must not be null here.
            return new FastCredentialAccessStatusInfo(m_deactivatedCredentials.Select(x => x.Clone() as ICredential).ToList());
        }

        #endregion Methods

        #region Instance Fields
        private List<ICredential> m_deactivatedCredentials;
        #endregion Instance Fields
    }

    /// <summary>
    /// Used to store the updated OSS blacklists for cardholders.
    /// </summary>
    public sealed class OSSBlacklistInfo : SpecializedOfflineSynchronizationInfoBase
    {
        #region Constructors

        public OSSBlacklistInfo()
            : base(OfflineSynchronizationOperationType.OSSBlacklist, SerializationId.OSSBlacklist)
        {

        }

        #endregion Constructors

        #region Methods

        public override object Clone()
        {
            // This type holds no state, so a fresh instance with the same operation type and
            // serialization id is a full copy.
            return new OSSBlacklistInfo();
        }

        #endregion Methods
    }
}
