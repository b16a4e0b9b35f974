using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Utils;
using Lantedor.Sentinel.Common.Interfaces.Credentials;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// Container class for the information related to a mixed-mode access request event from a device extension.
    /// </summary>
    public class MixedModeAccessRequestEventArgs : EventArgs
    {
        #region AccessDisposition enumeration

        /// <summary>
        /// AccessDisposition enumeration.
        /// </summary>
        public enum AccessDisposition
        {
            /// <summary>
            /// Unknown handling of access request (i.e. No access rule defined for credentials presented)
            /// </summary>
            Unknown,

            /// <summary>
            /// Access to the area is granted.
            /// </summary>
            Granted,

            /// <summary>
            /// Access to the area is denied.
            /// </summary>
            Denied,

            /// <summary>
            /// Access to the area is denied because of anti-passback
            /// </summary>
            DeniedAntipassback,
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets a value indicating whether the grant/deny disposition can be overridden.
        /// </summary>
        public bool CanOverrideDisposition { get; set; }

        /// <summary>
        /// Gets the list of credentials.
        /// </summary>
        public IEnumerable<ICredential> Credentials => m_lstCredentials;

        /// <summary>
        /// Gets or sets the disposition.
        /// </summary>
        public AccessDisposition Disposition
        {
            get { return m_eDisposition; }
            set { m_eDisposition = value; }
        }

        /// <summary>
        /// Gets the event timestamp.
        /// </summary>
        public DateTime EventTimestamp => m_dtEventTimestamp;

        /// <summary>
        /// Gets the <see cref="ICredential"/> with specified index.
        /// </summary>
        /// <value>The <see cref="ICredential"/>.</value>
        public ICredential this[int n]
        {
            get
            {
                // Out-of-range indexes at or above the count return null instead of throwing; a
                // negative index still reaches the list and throws.
                return m_lstCredentials.Count > n ? m_lstCredentials[n] : null;
            }
        }
        #endregion

        #region Fields
        DateTime m_dtEventTimestamp;
        AccessDisposition m_eDisposition;
        List<ICredential> m_lstCredentials;
        #endregion


        #region Constructors

        /// <summary>
        /// Initialize an instance of the class.
        /// </summary>
        /// <param name="dtEventTimestamp">The event timestamp.</param>
        /// <param name="eDisposition">The access disposition.</param>
        /// <param name="oCredentials">Credential array.</param>
        public MixedModeAccessRequestEventArgs(DateTime dtEventTimestamp, AccessDisposition eDisposition, params ICredential[] oCredentials)
        {
            // Overriding the disposition is allowed by default; callers must clear
            // CanOverrideDisposition explicitly.
            m_dtEventTimestamp = dtEventTimestamp;
            m_eDisposition = eDisposition;
            CanOverrideDisposition = true;
            m_lstCredentials = new List<ICredential>();
            // A null array or null entries are tolerated: nulls are filtered out, so the list
            // holds only non-null credentials and indexes shift past removed nulls.
            if (oCredentials != null)
            {
                IEnumerable<ICredential> validCredentials = oCredentials.Where(credential => credential != null);
                m_lstCredentials.AddRange(validCredentials);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Relies on the constructor having removed nulls, since DebugString is read without a
            // null check.
            return $"MixedModeAccessRequestEventArgs Timestamp: {EventTimestamp}, AccessDisposition: {Disposition}, CanOverrideDisposition: {CanOverrideDisposition}, Credentials: {Credentials.Select(x => x.DebugString).EnumerableToString()}";
        }

        #endregion
    }
}
