/*
 * Declares the Security Center REST operations. They cover the Server Admin password, credentials
 * and web token, the Directory and its base URI, license, server, user and endpoint lookups, and
 * waits for the Server Admin or Directory to respond. Most checks return bool, so callers test the
 * outcome instead of catching a result object.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model;
using TelroTo.Business.Model.SecurityCenterRest;
// ReSharper disable UnusedMemberInSuper.Global

namespace TelroTo.Business.Helpers
{
    public interface IScRestManager
    {
        string ServerAdminPassword { get; set; }
        /// <summary>
        /// This is read-only, unlike the settable password above, so callers can change the
        /// password but only read the credentials.
        /// </summary>
        string ServerAdminCredentials { get; }   
        void SaveServerAdminPassword(string password);
        void SetSecurityCenterDirectory(string directory);
        void SetDefaultCredentials();
        void SetDefaultDirectoryMachineName();
        /// <summary>
        /// The address parameter is optional and defaults to null, so callers can omit it.
        /// </summary>
        string GetDirectoryBaseUri(string address = null);
        ServerAdmin GetServerAdmin();
        LicenseDetails GetLicenseDetails();
        bool IsLicenseValidOrDefault(string license);
        bool TrySetNewLicense(string newLicense, Version installedVersion);
        IEnumerable<Server> GetServers();
        bool IsServerAdminResponding();
        bool IsServerAdminValid();
        SecurityCenterRestResponse GetSecurityCenterRestResponse();
        /// <summary>
        /// By default this waits 5000 ms over 3 retries, and the bool result tells the caller
        /// whether the wait succeeded.
        /// </summary>
        bool WaitForServerAdminToRespond(int millisecondsWait = 5000, int numberOfRetries = 3);
        bool WaitForServerAdminToBeReady(int millisecondsWait = 5000, int maxNumberOfRetries = 3);
        /// <summary>
        /// The Directory wait uses a longer default than the Server Admin waits: 10000 ms over 3
        /// retries.
        /// </summary>
        bool WaitForDirectoryToRespond(int millisecondsWait = 10000, int numberOfRetries = 3);
        /// <summary>
        /// Two overloads exist: this one takes an explicit directory name and the next one does
        /// not.
        /// </summary>
        bool IsConfigToolUserAdministrator(string directoryName, string configToolUsername, string configToolPassword);
        bool IsConfigToolUserAdministrator(string configToolUsername, string configToolPassword);
        ServerAdminEndpoint GetActiveServerAdminEndpoint(int port);
        bool SaveServerAdminEndpointPort(int port);
        bool ValidateServerAdminCredentials(string password);
        CurrentUserInfo GetCurrentUserInfo(string webToken);
        User GetUser(Guid userId);
        string GetServerAdminWebTokenOrDefault();
        void SaveServerAdminWebToken(string serverAdminWebToken);
        bool ValidateServerAdminWebToken(string serverAdminWebToken);
    }
}
