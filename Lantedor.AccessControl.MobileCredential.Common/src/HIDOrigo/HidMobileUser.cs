/*
 * Data shapes for JSON exchanged with a SCIM-style user API, read and written by Newtonsoft.Json.
 * Many lists exist under a 2.2 schema key and a 2.0 one; the 2.0 member is a private write-only
 * property that stores into the 2.2 property, so payloads in either version land in the same
 * public list. Because those legacy members have no getter, serialization emits only the 2.2 keys.
 * If a payload carried both keys, the one read last would win.
 */
using System;
using System.Collections.Generic;

using Lantedor.Diagnostics;
using Newtonsoft.Json;

namespace Lantedor.AccessControl.MobileCredential.Common.HIDOrigo
{
    /// <summary>
    /// A user resource: identity, name, emails, status, and the invitations, credential containers,
    /// credentials and photos attached to the user.
    /// </summary>
    internal class HidMobileUser
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("externalId")]
        public string ExternalId { get; set; }

        [JsonProperty("name")]
        public Name UserName { get; set; }

        [JsonProperty("emails")]
        public List<Email> Emails { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("urn:hid:scim:api:ma:2.2:UserInvitation")]
        public List<HidMobileInvitation> UserInvitations { get; set; }

        /// <summary>
        /// Private and setter-only; Newtonsoft still binds it through the attribute and forwards
        /// the 2.0 list to UserInvitations.
        /// </summary>
        [JsonProperty("urn:hid:scim:api:ma:2.0:UserInvitation")]
        private List<HidMobileInvitation> UserInvitationsLegacy { set => UserInvitations = value; }

        [JsonProperty("urn:hid:scim:api:ma:2.2:CredentialContainer")]
        public List<HidMobileDevice> Devices { get; set; }

        [JsonProperty("urn:hid:scim:api:ma:2.0:CredentialContainer")]
        private List<HidMobileDevice> DevicesLegacy { set => Devices = value; }

        /// <summary>
        /// Credentials held at user level, separate from those nested in each device of Devices.
        /// </summary>
        [JsonProperty("urn:hid:scim:api:ma:2.2:Credential")]
        public List<HidMobileCredential> UnregisteredCredentials { get; set; }

        [JsonProperty("urn:hid:scim:api:ma:2.0:Credential")]
        private List<HidMobileCredential> UnregisteredCredentialsLegacy { set => UnregisteredCredentials = value; }

        /// <summary>
        /// Only the 2.2 key is mapped, so a 2.0 payload leaves this list null.
        /// </summary>
        [JsonProperty("urn:hid:scim:api:ma:2.2:User:Photo")]
        public List<HidUserPhoto> UserPhotos { get; set; }

        /// <summary>
        /// Nested name object; a part absent from the JSON stays null.
        /// </summary>
        internal class Name
        {
            [JsonProperty("familyName")]
            public string FamilyName { get; set; }

            [JsonProperty("givenName")]
            public string GivenName { get; set; }
        }

        /// <summary>
        /// One entry of the emails array; only its value string is kept.
        /// </summary>
        internal class Email
        {
            [JsonProperty("value")]
            public string Value { get; set; }
        }
    }

    /// <summary>
    /// A credential, as found on a user, inside a device or in a credential wrapper.
    /// </summary>
    internal class HidMobileCredential
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("partNumber")]
        public string PartNumber { get; set; }

        /// <summary>
        /// The JSON key is "partnumberFriendlyName", not the "friendlyName" used by HidPartNumber.
        /// </summary>
        [JsonProperty("partnumberFriendlyName")]
        public string PartnumberFriendlyName { get; set; }

        /// <summary>
        /// A long, so a missing cardnumber reads as 0, while a JSON null makes Newtonsoft throw.
        /// </summary>
        [JsonProperty("cardnumber")]
        public long CardNumber { get; set; }

        [JsonProperty("credentialType")]
        public string CredentialType { get; set; }
    }

    /// <summary>
    /// A credential container; its own Credentials list uses the same 2.2/2.0 key pair as the user.
    /// </summary>
    internal class HidMobileDevice
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("manufacturer")]
        public string Manufacturer { get; set; }

        [JsonProperty("model")]
        public string Model { get; set; }

        [JsonProperty("applicationVersion")]
        public string ApplicationVersion { get; set; }

        [JsonProperty("urn:hid:scim:api:ma:2.2:Credential")]
        public List<HidMobileCredential> Credentials { get; set; }

        [JsonProperty("urn:hid:scim:api:ma:2.0:Credential")]
        private List<HidMobileCredential> CredentialsLegacy { set => Credentials = value; }
    }

    /// <summary>
    /// An invitation; the dates are non-nullable, so absent ones stay DateTime.MinValue.
    /// </summary>
    internal class HidMobileInvitation
    {
        [JsonProperty("invitationCode")]
        public string InvitationCode { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("createdDate")]
        public DateTime CreatedDate { get; set; }

        [JsonProperty("expirationDate")]
        public DateTime ExpirationDate { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }
    }

    /// <summary>
    /// A user photo entry, with every field kept as a plain string.
    /// </summary>
    internal class HidUserPhoto
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("location")]
        public string Location { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }

    /// <summary>
    /// Response to a photo POST, carrying only id and status.
    /// </summary>
    internal class HidPhotoPostResponse
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }

    /// <summary>
    /// A part number entry; the JSON "partNumber" lands in Name, while "id" is a separate value.
    /// </summary>
    internal class HidPartNumber
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("partNumber")]
        public string Name { get; set; }

        [JsonProperty("friendlyName")]
        public string FriendlyName { get; set; }

        /// <summary>
        /// Non-nullable, so a missing availableQty reads as 0.
        /// </summary>
        [JsonProperty("availableQty")]
        public int AvailableQuantity { get; set; }

        [JsonProperty("programmingData")]
        public HIDProgrammingData ProgrammingData { get; set; }
    }

    /// <summary>
    /// A customer resource; the JSON "subscriptionMode" maps to SubscriptionType, and the counters
    /// read as 0 when absent.
    /// </summary>
    internal class HidCustomer
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("subscriptionMode")]
        public string SubscriptionType { get; set; }

        [JsonProperty("activeUsers")]
        public int ActiveUsers { get; set; }

        [JsonProperty("pendingInvitations")]
        public int PendingInvitations { get; set; }

        [JsonProperty("totalUsers")]
        public int TotalUsers { get; set; }

        [JsonProperty("urn:hid:scim:api:ma:2.2:LicenseInfo")]
        public List<HidLicenseInfo> Licenses { get; set; }

        [JsonProperty("urn:hid:scim:api:ma:2.0:LicenseInfo")]
        private List<HidLicenseInfo> LicensesLegacy { set => Licenses = value; }
    }

    /// <summary>
    /// One license line of a customer; dates become DateTime.MinValue when absent.
    /// </summary>
    internal class HidLicenseInfo
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("partNumber")]
        public string PartNumber { get; set; }

        [JsonProperty("availableQty")]
        public int AvailableQuantity { get; set; }

        [JsonProperty("consumedQty")]
        public int ConsumedQuantity { get; set; }

        [JsonProperty("startDate")]
        public DateTime StartDate { get; set; }

        [JsonProperty("endDate")]
        public DateTime EndDate { get; set; }

        [JsonProperty("licenseState")]
        public string State { get; set; }
    }

    /// <summary>
    /// Programming values kept as strings; three JSON keys contain spaces and one an underscore, so
    /// each needs its attribute.
    /// </summary>
    internal class HIDProgrammingData
    {
        [JsonProperty("facility code")]
        public string FacilityCode { get; set; }

        [JsonProperty("company id")]
        public string CompanyId { get; set; }

        [JsonProperty("company id code")]
        public string CompanyIdCode { get; set; }

        [JsonProperty("format_number")]
        public string FormatNumber { get; set; }
    }

    /// <summary>
    /// Body holding invitations and credentials under schema keys, with the same 2.0 forwarding as
    /// HidMobileUser.
    /// </summary>
    internal class HidMobileInvitationWrapper
    {
        [JsonProperty("urn:hid:scim:api:ma:2.2:UserInvitation")]
        public List<HidMobileInvitation> Invitations { get; set; }

        [JsonProperty("urn:hid:scim:api:ma:2.0:UserInvitation")]
        private List<HidMobileInvitation> InvitationsLegacy { set => Invitations = value; }

        [JsonProperty("urn:hid:scim:api:ma:2.2:Credential")]
        public List<HidMobileCredential> Credentials { get; set; }


        [JsonProperty("urn:hid:scim:api:ma:2.0:Credential")]
        private List<HidMobileCredential> CredentialsLegacy { set => Credentials = value; }
    }

    /// <summary>
    /// Body holding devices under either CredentialContainer key.
    /// </summary>
    internal class HidMobileDeviceWrapper
    {
        [JsonProperty("urn:hid:scim:api:ma:2.2:CredentialContainer")]
        public List<HidMobileDevice> Devices { get; set; }

        [JsonProperty("urn:hid:scim:api:ma:2.0:CredentialContainer")]
        private List<HidMobileDevice> DevicesLegacy { set => Devices = value; }
    }

    /// <summary>
    /// Body holding only credentials, under either Credential key.
    /// </summary>
    internal class HidMobileCredentialWrapper
    {
        [JsonProperty("urn:hid:scim:api:ma:2.2:Credential")]
        public List<HidMobileCredential> Credentials { get; set; }

        [JsonProperty("urn:hid:scim:api:ma:2.0:Credential")]
        private List<HidMobileCredential> CredentialsLegacy { set => Credentials = value; }
    }

    /// <summary>
    /// Body listing part numbers under either PartNumber key.
    /// </summary>
    internal class HidPartNumberWrapper
    {
        [JsonProperty("urn:hid:scim:api:ma:2.2:PartNumber")]
        public List<HidPartNumber> PartNumbers { get; set; }

        [JsonProperty("urn:hid:scim:api:ma:2.0:PartNumber")]
        private List<HidPartNumber> PartNumbersLegacy { set => PartNumbers = value; }
    }

    /// <summary>
    /// A SCIM list response: totalResults plus one entry per resource, of which only meta is kept.
    /// </summary>
    internal class HidMobileListResponse
    {
        [JsonProperty("totalResults")]
        public int TotalResults { get; set; }

        /// <summary>
        /// Newtonsoft matches "Resources" exactly first and falls back to a case-insensitive match.
        /// </summary>
        [JsonProperty("Resources")]
        public List<Resource> Resources { get; set; }

        public class Resource
        {
            [JsonProperty("meta")]
            public ResultData Data { get; set; }
        }


        /// <summary>
        /// Metadata of one listed resource: type, last modification time and location string.
        /// </summary>
        internal class ResultData
        {
            [JsonProperty("resourceType")]
            public string ResourceType { get; set; }

            [JsonProperty("lastModified")]
            public DateTime LastModified { get; set; }

            [JsonProperty("location")]
            public string Location { get; set; }
        }
    }


    /// <summary>
    /// An error body with a detail text and an integer status.
    /// </summary>
    internal class HidErrorResponse
    {
        [JsonProperty("detail")]
        public string Detail { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }
    }
}
