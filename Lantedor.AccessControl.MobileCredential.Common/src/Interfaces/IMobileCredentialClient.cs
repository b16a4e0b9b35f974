#nullable enable
using Lantedor.AccessControl.MobileCredential.Common.HIDOrigo;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.AccessControl.MobileCredential.Common.Interfaces
{
    /// <summary>
    /// The Client interface the HID clients need to implement in order to be used by the HID CCURelease implementation
    /// </summary>
    public interface IMobileCredentialClient : IDisposable
    {
        /// <summary>
        /// Authenticate a new client against the HID API.
        /// </summary>
        /// <param name="cancelationToken">Cancellation Token.</param>
        /// <returns>A Task used for synchronization.</returns>
        Task AuthenticateClient(CancellationToken cancelationToken);

        /// <summary>
        /// Retrieves a user.
        /// </summary>
        /// <param name="userId">The user to retrieve.</param>
        /// <param name="cancelationToken">Cancellation Token.</param>
        /// <returns>A Task object that returns a MobileUser.</returns>
        Task<MobileUser> GetUser(string userId, CancellationToken cancelationToken);

        /// <summary>
        /// Retrieves users by their external id.
        /// </summary>
        /// <remarks>
        /// It is possibe to have 0, 1, multiple users returned for the same external id.
        /// </remarks>
        /// <param name="externalId">The external id used during creation of the users.</param>
        /// <param name="cancelationToken">Cancellation Token.</param>
        /// <returns>A Task object that returns an enumerable of MobileUser.</returns>
        Task<IEnumerable<MobileUser>> GetUsers(string externalId, CancellationToken cancelationToken);

        /// <summary>
        /// Retrieves the id of users for a given external id.
        /// The external ids are the string representations of unit GUIDs.
        /// </summary>
        /// <param name="externalId">The external id of the users, can be for multiple users.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>A Task object that returns an enumerable of string.</returns>
        Task<IEnumerable<string>> GetUserIds(string externalId, CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves the IDs of all the users.
        /// </summary>
        /// <param name="cancelationToken">Cancellation Token.</param>
        /// <returns>A Task object that returns an enumerable of string.</returns>
        Task<IEnumerable<string>> GetAllUserIds(CancellationToken cancelationToken);

        /// <summary>
        /// Deletes a user.
        /// </summary>
        /// <param name="userId">The user to delete.</param>
        /// <param name="cancelationToken">Cancellation Token.</param>
        /// <returns>A Task object.</returns>
        Task DeleteUser(string userId, CancellationToken cancelationToken);

        /// <summary>
        /// Creates a user.
        /// </summary>
        /// <remarks>
        /// In the HID REST API, a user is also an <see cref="MobileUser"/>.
        /// The user creation will have to be associated with an invite after this call.
        /// </remarks>
        /// <param name="givenName">First name.</param>
        /// <param name="familyName">Last name.</param>
        /// <param name="userExternalID">The external ID of this user, the guid of the unit associated the user.</param>
        /// <param name="email">The email of the user, the last user created will receive his creation code when <see cref="CreateInvitation(string, CancellationToken)"/> is called.</param>
        /// <param name="cancelationToken">Cancellation Token.</param>
        /// <returns>A Task containing the MobileUser object.</returns>
        Task<MobileUser> CreateUser(string givenName, string familyName, Guid userExternalID, string email, CancellationToken cancelationToken);

        /// <summary>
        /// Creates a user.
        /// </summary>
        /// <remarks>
        /// In the HID REST API, a user is also an <see cref="MobileUser"/>.
        /// The user creation will have to be associated with an invite after this call.
        /// </remarks>
        /// <param name="givenName">First name.</param>
        /// <param name="familyName">Last name.</param>
        /// <param name="userExternalID">The external ID of this user, the guid of the unit associated the user.</param>
        /// <param name="email">The email of the user, the last user created will receive his creation code when <see cref="CreateInvitation(string, CancellationToken)"/> is called.</param>
        /// <param name="createInvitationCode">When set to true an invitation is created for the user. False otherwise.</param>
        /// <param name="assignCredential">When set to true the credential is assigned to the user. False otherwise.</param>
        /// <param name="sendInvitationEmail">When set to true it will automatically call <see cref="SendInvitation(string, CancellationToken)"/>. False otherwise.</param>
        /// <param name="partNumberName">The HID <see cref="PartNumber"/> name to use.</param>
        /// <param name="cancelationToken">Cancellation Token.</param>
        /// <returns>A Task containing the MobileUser object.</returns>
        Task<MobileUser> CreateUser(string givenName, string familyName, Guid userExternalID, string email, bool createInvitationCode, bool assignCredential, bool sendInvitationEmail, string partNumberName, CancellationToken cancelationToken);

        /// <summary>
        /// Gets the invitation by ID.
        /// </summary>
        /// <param name="invitationId">The invitation ID.</param>
        /// <param name="cancelationToken">Cancellation Token.</param>
        /// <returns>A Task returning the MobileInvitation.</returns>
        Task<MobileInvitation> GetInvitation(string invitationId, CancellationToken cancelationToken);

        /// <summary>
        /// Creates an invitation.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="cancelationToken">Cancellation Token.</param>
        /// <returns>A Task containing the MobileInvitation.</returns>
        Task<MobileInvitation> CreateInvitation(string userId, CancellationToken cancelationToken);

        /// <summary>
        /// Creates an invitation.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="partNumberName">The part number name.</param>
        /// <param name="sendInvitationEmail">True to send an invitation email.</param>
        /// <param name="assignCredential">True to assign the credential to the user.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task containing the MobileInvitation and the MobileCredential.</returns>
        Task<(MobileInvitation, MobileCredential)> CreateInvitation(string userId, string partNumberName, bool sendInvitationEmail, bool assignCredential, CancellationToken cancellationToken);

        /// <summary>
        /// Cancels an invitation.
        /// </summary>
        /// <param name="invitationId">The invitation ID.</param>
        /// <param name="cancelationToken">Cancellation Token.</param>
        /// <returns>A Task.</returns>
        Task CancelInvitation(string invitationId, CancellationToken cancelationToken);

        /// <summary>
        /// Sends an invitation.
        /// </summary>
        /// <param name="invitationId">The invitation id.</param>
        /// <param name="cancelationToken">Cancellation Token.</param>
        /// <returns>A Task.</returns>
        Task SendInvitation(string invitationId, CancellationToken cancelationToken);

        /// <summary>
        /// Retrieve a specific device.
        /// </summary>
        /// <param name="deviceId">The device to retrieve.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task returning a MobileDevice.</returns>
        Task<MobileDevice> GetDevice(string deviceId, CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves the device for a user.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task returning an enumerable of string.</returns>
        Task<IEnumerable<string>> GetUserDevices(string userId, CancellationToken cancellationToken);

        /// <summary>
        /// Deletes a device.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task.</returns>
        Task DeleteDevice(string deviceId, CancellationToken cancellationToken);

        /// <summary>
        /// Issue and provision a Mobile ID.
        /// </summary>
        /// <remarks>
        /// If the part number has a fixed quantity the issuance of a Mobile ID from a part number will fail once the part number is consumed.
        /// </remarks>
        /// <param name="deviceId">The device to issue the Mobile ID to.</param>
        /// <param name="assignCredential">Defines if the credential should be assigned to the user automatically.</param>
        /// <param name="partNumberName">The part number for the credential.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task returning a MobileCredential object.</returns>
        Task<MobileCredential> IssueMobileId(string deviceId, bool assignCredential, string partNumberName, CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves the credential with the id.
        /// </summary>
        /// <param name="credentialId">The credential id.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task returning the MobileCredential.</returns>
        Task<MobileCredential> GetMobileCredential(string credentialId, CancellationToken cancellationToken);

        /// <summary>
        /// Revokes an id.
        /// </summary>
        /// <param name="credentialId">The Mobile ID/credential/AssetId in the HID terminology.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task.</returns>
        Task RevokeId(string credentialId, CancellationToken cancellationToken);

        /// <summary>
        /// Retrives the Mobile IDs configured on a specific device.
        /// </summary>
        /// <param name="deviceId">The device ID.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task returning an enumerable of string.</returns>
        Task<IEnumerable<string>> GetMobileIdsByDevice(string deviceId, CancellationToken cancellationToken);

        /// <summary>
        /// Retrives the Mobile IDs configured on a specific part number.
        /// </summary>
        /// <param name="partNumberId">The part number ID.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task returning an enumerable of string.</returns>
        Task<IEnumerable<string>> GetMobileIdsByPartNumber(string partNumberId, CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves all the mobile IDs..
        /// </summary>
        /// <param name="maxCount">The maximum number of Ids to retrieve.</param>
        /// <param name="partNumberId">The part number to filter on.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task returning an enumerable of MobileCredential.</returns>
        Task<IEnumerable<MobileCredential>> GetAllMobileIds(int maxCount, string partNumberId, CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves all the active mobile IDs.
        /// </summary>
        /// <param name="maxCount">The maximum number of Ids to retrieve.</param>
        /// <param name="partNumberId">The part number to filter on.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task returning an enumerable of string.</returns>
        Task<IEnumerable<string>> GetActiveMobileIds(int maxCount, string partNumberId, CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves all the revoked mobile IDs.
        /// </summary>
        /// <param name="maxCount">The maximum number of Ids to retrieve.</param>
        /// <param name="partNumberId">The part number to filter on.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task returning an enumerable of string.</returns>
        Task<IEnumerable<string>> GetRevokedMobileIds(int maxCount, string partNumberId, CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves all the part numbers the client knows about.
        /// </summary>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task returning an enumerable of string.</returns>
        Task<IEnumerable<string>> GetAllPartNumbers(CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves the details of a part number.
        /// </summary>
        /// <param name="partNumberId">The part number ID.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task returning the PartNumber.</returns>
        Task<PartNumber> GetPartNumberDetails(string partNumberId, CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves the customer information.
        /// </summary>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task returning the CustomerInfo.</returns>
        Task<CustomerInfo> GetCustomerInfo(CancellationToken cancellationToken);

        /// <summary>
        /// Registers a callback URL with the HID Cloud.
        /// </summary>
        /// <param name="url">The callback URL to register.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task returning the CallbackUrlId.</returns>
        Task<string> RegisterForCallback(string url, CancellationToken cancellationToken);

        /// <summary>
        /// Updates a callback URL with the HID Cloud.
        /// </summary>
        /// <param name="callbackUrlId">The callback URL ID.</param>
        /// <param name="url">The callback URL to use.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task.</returns>
        Task UpdateCallback(string callbackUrlId, string url, CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves a callback URL configured with a specific Callback ID on the client side.
        /// </summary>
        /// <param name="callbackId">The callback ID.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task returning the CallbackUrl.</returns>
        Task<string> GetCallbackUrl(string callbackId, CancellationToken cancellationToken);

        /// <summary>
        /// Unregisters from callbacks with the HID Cloud.
        /// </summary>
        /// <param name="callbackId">The Callback ID to unregister from the HID Cloud.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task.</returns>
        Task UnregisterFromCallback(string callbackId, CancellationToken cancellationToken);

        /// <summary>
        /// Saves the photo to the server.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="photo">The photo to save.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task returning a string, uuid of the photo archived.</returns>
        Task<string> PostPhotoAsync(string userId, byte[] photo, CancellationToken cancellationToken);

        /// <summary>
        /// Approves the Photo.
        /// </summary>
        /// <remarks>
        /// The user won't be able to use the application without an approved photo.
        /// </remarks>
        /// <param name="userId">The user ID.</param>
        /// <param name="photoId">The photo ID/UUID.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task.</returns>
        Task PutApprovePhotoAsync(string userId, string photoId, CancellationToken cancellationToken);

        /// <summary>
        /// Deletes a photo.
        /// </summary>
        /// <param name="userId">The user ID.</param>
        /// <param name="photoId">The photo ID/UUID.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>A Task.</returns>
        Task DeletePhotoAsync(string userId, string photoId, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the HID ORIGO configuration.
        /// </summary>
        HidOrigoConfiguration GetHidOrigoConfiguration();
    }
}
