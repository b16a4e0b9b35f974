using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Lantedor.AccessControl.MobileCredential.Common.Interfaces
{
    /// <summary>
    /// Serialized with DataContractSerializer, so only members marked DataMember cross the wire;
    /// renaming one changes the contract.
    /// </summary>
    [DataContract]
    public class MobileUser
    {
        /// <summary>
        /// Same as Hid Id
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Will have CardholderGuid
        /// </summary>
        [DataMember]
        public string ExternalId { get; set; }

        [DataMember]
        public string FamilyName { get; set; }

        [DataMember]
        public string GivenName { get; set; }

        [DataMember]
        public IEnumerable<string> Emails { get; set; }

        /// <summary>
        /// Free text from the service; compare against the status constants in
        /// HIDOrigoClientProvider rather than an enum.
        /// </summary>
        [DataMember]
        public string Status { get; set; }

        [DataMember]
        public IEnumerable<MobileInvitation> UserInvitations { get; set; }

        [DataMember]
        public IEnumerable<MobileDevice> Devices { get; set; }

        /// <summary>
        /// Credentials not yet tied to a device; credentials on a registered device sit under that
        /// device's Credentials instead.
        /// </summary>
        [DataMember]
        public IEnumerable<MobileCredential> UnregisteredCredentials { get; set; }

        //Not used for Origo but this is used by Eden.
        public IEnumerable<MobilePhoto> Photos { get; set; }
    }

    [DataContract]
    public class MobileCredential
    {
        /// <summary>
        /// Same as Hid Id.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Status { get; set; }

        /// <summary>
        /// Same as SKU for Origo.
        /// </summary>
        [DataMember]
        public string PartNumber { get; set; }

        /// <summary>
        /// FriendlyName of PartNumber
        /// </summary>
        [DataMember]
        public string PartNumberFriendlyName { get; set; }

        /// <summary>
        /// Will store MOIS ID.
        /// </summary>
        [DataMember]
        public Int64 CardNumber { get; set; }

        [DataMember]
        public string FacilityCode { get; set; }

        [DataMember]
        public string CredentialType { get; set; }
    }

    [DataContract]
    public class MobileInvitation
    {
        [DataMember]
        public string InvitationCode { get; set; }

        [DataMember]
        public string Status { get; set; }

        /// <summary>
        /// DateTime without a Kind rule here, so callers must agree whether values are UTC before
        /// comparing with ExpirationDate.
        /// </summary>
        [DataMember]
        public DateTime CreatedDate { get; set; }

        [DataMember]
        public DateTime ExpirationDate { get; set; }

        [DataMember]
        public string Id { get; set; }
    }

    //Not a matter now to be a datacontract.
    public class MobileDevice
    {
        /// <summary>
        /// Same as Hid Id
        /// </summary>
        public string Id { get; set; }

        public string Status { get; set; }

        public string ApplicationVersion { get; set; }

        public string Model { get; set; }

        public string Manufacturer { get; set; }

        public IEnumerable<MobileCredential> Credentials { get; set; }
    }

    public class CustomerInfo
    {
        public string Name { get; set; }

        public string Id { get; set; }

        public string SubscriptionType { get; set; }

        /// <summary>
        /// Counts as reported for the customer; nothing here keeps ActiveUsers or
        /// PendingInvitations within TotalUsers.
        /// </summary>
        public int ActiveUsers { get; set; }

        public int PendingInvitations { get; set; }

        public int TotalUsers { get; set; }

        public LicenseInfo License { get; set; }
    }

    /// <summary>
    /// Represent EDEN Domain mobilephoto
    /// </summary>
    public class MobilePhoto
    {
        public string Id { get; set; }

        public string Status { get; set; }
    }
}
