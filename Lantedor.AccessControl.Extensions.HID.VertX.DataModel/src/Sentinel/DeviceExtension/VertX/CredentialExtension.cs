/*
 * Decides whether a credential may grant access by requiring both the credential and its
 * cardholder to be authorized, with a Guid overload that resolves the credential first.
 */
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;

namespace Lantedor.Sentinel.DeviceExtension.VertX
{
    public static class CredentialExtension
    {
        /// <summary>
        /// Returns true only if the credential is authorized, names a non-empty cardholder, and
        /// that cardholder resolves and is also authorized. A null credential gives false, but a
        /// null proxy throws first.
        /// </summary>
        public static bool IsActive(this IBOCredential credential, IDatastoreProxy proxy)
        {
            bool result = false;
            if (proxy == null)
                throw new ArgumentNullException("proxy");
            if (credential != null)
                if (credential.AccessStatus == AccessStatus.Authorized && credential.Cardholder != Guid.Empty)
                {
                    IBOCardholder cardholder = proxy.EntityManager.GetEntity<IBOCardholder>(credential.Cardholder);
                    if (cardholder != null)
                        result = cardholder.AccessStatus == AccessStatus.Authorized;
                }
            return result;
        }

        public static bool IsActive(Guid credential, IDatastoreProxy proxy)
        {
            if (proxy == null)
                throw new ArgumentNullException("proxy");
            // A Guid that resolves to no credential gives a null entity, which the overload above
            // turns into false.
            return IsActive(proxy.EntityManager.GetEntity<IBOCredential>(credential), proxy);
        }
    }
}
