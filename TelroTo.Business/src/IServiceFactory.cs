using TelroTo.Common;
using TelroTo.Common.Helpers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.OnlineServiceProxy;
using TelroTo.OnlineServiceProxy.Security;
using System;
using System.Collections.Generic;

namespace TelroTo.Business
{
    /// <summary>
    /// The interface for a identity service.
    /// </summary>
    public interface IAuthenticationServiceFactory
    {
        #region Methods

        /// <summary>
        /// Gets the authentication service.
        /// </summary>
        /// <param name="authenticationServiceOptions">The authentication service options.</param>
        /// <returns></returns>
        IAuthenticationService GetAuthenticationService(AuthenticationServiceOptions authenticationServiceOptions);

        #endregion
    }

    /// <summary>
    /// The interface for a Blob Service.
    /// </summary>
    public interface IBlobServiceFactory
    {
        #region Methods

        /// <summary>
        /// Gets the blob service.
        /// </summary>
        /// <param name="blobServiceOptions">The blob service options.</param>
        /// <returns></returns>
        IBlobService GetBlobService(BlobServiceOptions blobServiceOptions);

        #endregion
    }

    /// <summary>
    /// The interface for a GUS Service.
    /// </summary>
    public interface IGusServiceFactory
    {
        #region Methods

        /// <summary>
        /// Gets the GUS service.
        /// </summary>
        /// <param name="gusServiceOptions">The GUS service options.</param>
        /// <returns></returns>
        IGusService GetGusService(GusServiceOptions gusServiceOptions);

        #endregion
    }

    /// <summary>
    /// The interface for a master service.
    /// </summary>
    public interface IMasterServiceFactory
    {
        #region Methods

        /// <summary>
        /// Gets the master service.
        /// </summary>
        /// <param name="masterServiceOptions">The master service options.</param>
        /// <param name="certificateValidators">The certificate validators.</param>
        /// <returns></returns>
        IMasterService GetMasterService(MasterServiceOptions masterServiceOptions, IEnumerable<ICertificateValidator> certificateValidators);

        #endregion
    }

    /// <summary>
    /// The interface for a network service.
    /// </summary>
    public interface INetworkServiceFactory
    {
        #region Methods

        /// <summary>
        /// Gets the network service.
        /// </summary>
        /// <param name="networkServiceOptions">The network service options.</param>
        /// <returns></returns>
        INetworkService GetNetworkService(NetworkServiceOptions networkServiceOptions);

        #endregion
    }

    /// <summary>
    /// Factory for the update web service that also keeps the system verification state and raises
    /// an event when it changes.
    /// </summary>
    public interface IUpdateWebServiceFactory
    {
        event EventHandler SystemVerificationResultChanged;

        /// <summary>
        /// Gets the update web service client.
        /// </summary>
        IUpdateWebService GetUpdateWebService();

        /// <summary>
        /// Returns the latest verification result; VerifySystem runs a new check and ResetToken
        /// clears the stored token.
        /// </summary>
        SystemVerificationResult GetSystemVerificationResult();
        void VerifySystem();
        void ResetToken();
    }
}
