// A cardholder of the example host's directory: authorized, with its credentials and the access rules that name it.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using SMCUnitExample.Host;

namespace VertXUnitExample.Host
{
    public sealed class HostCardholderEntity : HostEntity, IBOCardholder
    {
        /// <summary>
        /// The entity name is the first and last names joined by one space; for example, "A" and
        /// "B" give "A B". A null part is treated as an empty string by the concatenation.
        /// </summary>
        public HostCardholderEntity(string firstName, string lastName) : base(EntityType.Cardholder, firstName + " " + lastName, Guid.NewGuid())
        {
            FirstName = firstName;
            LastName = lastName;
        }

        /// <summary>
        /// The status is always Authorized, with no antipassback exemption and no extended grant
        /// time, whatever the cardholder holds.
        /// </summary>
        public AccessStatus AccessStatus => AccessStatus.Authorized;
        public bool AntipassbackExemption => false;
        public bool UseExtendedGrantTime => false;
        public List<Guid> Credentials { get; } = new List<Guid>();
        public List<Guid> AccessPointRules { get; } = new List<Guid>();
        public string FirstName { get; }
        public string LastName { get; }
        public string EmailAddress => string.Empty;

        /// <summary>
        /// Appends this cardholder's rules to the caller's list rather than replacing them, so any
        /// earlier contents stay. The ref list is never reassigned, the method always returns true,
        /// and a null list throws.
        /// </summary>
        public bool GetAllRelatedAccessPointRules(ref List<Guid> rules)
        {
            rules.AddRange(AccessPointRules);
            return true;
        }

        /// <summary>
        /// Add does not check for duplicates. Remove drops only the first matching Guid and does
        /// nothing if the Guid is absent.
        /// </summary>
        public void AddCredential(Guid credential) => Credentials.Add(credential);
        public void RemoveCredential(Guid credential) => Credentials.Remove(credential);
        ExpirationMode Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOCardholder.ExpirationMode => throw new NotSupportedException();
    }
}
