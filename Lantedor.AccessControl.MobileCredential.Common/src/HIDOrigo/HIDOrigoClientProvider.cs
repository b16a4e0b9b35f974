using Lantedor.AccessControl.MobileCredential.Common.Interfaces;
using System.Security;

namespace Lantedor.AccessControl.MobileCredential.Common.HIDOrigo
{
    public class HIDOrigoClientProvider
    {
        #region Mobile Credential Status
        /// <summary>
        /// Credential status values, matched as exact case-sensitive strings against the Status of
        /// MobileCredential.
        /// </summary>
        public const string MobileCredentialStatus_UNBOUND = "UNBOUND";
        public const string MobileCredentialStatus_ISSUE_INITIATED = "ISSUE_INITIATED";
        public const string MobileCredentialStatus_ISSUING = "ISSUING";
        public const string MobileCredentialStatus_ISSUING_FAILURE = "ISSUING_FAILURE";
        public const string MobileCredentialStatus_ISSUED = "ISSUED";
        public const string MobileCredentialStatus_REVOKE_INITIATED = "REVOKE_INITIATED";
        public const string MobileCredentialStatus_REVOKING = "REVOKING";
        public const string MobileCredentialStatus_REVOKING_FAILURE = "REVOKING_FAILURE";
        public const string MobileCredentialStatus_REVOKED = "REVOKED";
        #endregion Mobile Credential Status

        #region Mobile Invitation Status
        /// <summary>
        /// Invitation and device constants share strings such as "PENDING", so the value alone does
        /// not say which kind of object it came from.
        /// </summary>
        public const string MobileInvitationStatus_PENDING = "PENDING";
        public const string MobileInvitationStatus_FAILED = "FAILED";
        public const string MobileInvitationStatus_ACKNOWLEDGED = "ACKNOWLEDGED";
        public const string MobileInvitationStatus_EXPIRED = "EXPIRED";
        public const string MobileInvitationStatus_CANCELLED = "CANCELLED";
        /// <summary>
        /// This status does not appear as Invitation status.
        /// But in AccessManager, invitations returned are filtered to remove "ExpectedIssues" and "ExpectedInactiveDevices".
        /// So no need to be defined as Mylink won't get it.
        /// This is why HIDOrigoClient is using a separate method GetHIDInvitationsAndCardholderPhotos() instead of GetInvitationsWithCardholderPhotos().
        /// </summary>
        public const string MobileInvitationStatus_NOT_SUPPORTED = "NOT_SUPPORTED";

        /// <summary>
        /// So prior to Origo one thing is missing that would have told us clearly that an invitation cancelation failed.
        /// This may be a status that only appears in Origo.
        /// </summary>
        public const string MobileInvitationStatus_CANCEL_FAILED = "CANCEL_FAILED";
        #endregion Mobile Invitation Status

        #region Mobile Device Status
        public const string MobileDeviceStatus_PENDING = "PENDING";
        public const string MobileDeviceStatus_ACTIVE = "ACTIVE";
        public const string MobileDeviceStatus_REGISTERED = "REGISTERED";
        public const string MobileDeviceStatus_NOT_ELIGIBLE = "NOT_ELIGIBLE";
        public const string MobileDeviceStatus_TERMINATED = "TERMINATED";
        public const string MobileDeviceStatus_INACTIVE = "INACTIVE";
        public const string MobileDeviceStatus_DELETE_INITIATED = "DELETE_INITIATED";
        public const string MobileDeviceStatus_DELETE_FAILED = "DELETE_FAILED";
        #endregion

        #region License Usage
        /// <summary>
        /// Unlike the other groups, these are display-style text with spaces and mixed case, so
        /// they must be compared exactly as written.
        /// </summary>
        public const string HidLicenseStatus_GOOD_STANDING = "Good Standing";
        public const string HidLicenseStatus_NEARING_LIMIT = "Nearing Limit";
        public const string HidLicenseStatus_FULL_USAGE = "Full Usage";
        public const string HidLicenseStatus_UNKNOWN = "Unknown";
        #endregion

        /// <summary>
        /// The secret stays a SecureString all the way into the client, so callers should keep
        /// ownership and dispose it only after the client is no longer used.
        /// </summary>
        public static IMobileCredentialClient Create(HidOrigoConfiguration hidOrigoConfiguration, string customerId, string clientId, SecureString clientSecret, bool doAutoReAuthenticateToken = false)
        {
            // Each call builds a new client; nothing is cached or shared, so the caller owns its
            // lifetime and token state.
            return new HIDOrigoClient(hidOrigoConfiguration, customerId, clientId, clientSecret, doAutoReAuthenticateToken);
        }

    }
}
