/*
 * Describes how one machine appears to the update service: its identifiers, service state, role
 * flags, reachability with an error message, and its public and private addresses. The Identifier
 * setter normalises its input, and Clone produces an independent copy whose address list can be
 * changed without touching the original.
 */
using System.Collections.Generic;
using System.Linq;
using TelroTo.Common;

namespace TelroTo.Business.Model
{
    public class SlaveConfiguration
    {
        private string _identifier;

        public string Identifier
        {
            get
            {
                return _identifier;
            }
            set
            {
                // Null is stored as an empty string and anything else is upper-cased, so a cloned
                // copy gets an identical value.
                _identifier = value == null ? string.Empty : value.ToUpper();
            }
        }

        public string UniqueIdentifier { get; set; }

        public UpdateServiceState ServiceState { get; set; }

        public bool IsLocal { get; set; }

        public bool IsMaster { get; set; }

        public bool IsMainServer { get; set; }

        public bool IsUnreachable { get; set; }

        public string ErrorMessage { get; set; }

        public string Address { get; set; }

        public List<string> PrivateAddresses { get; set; }

        /// <summary>
        /// Creates a deep copy of the current object.
        /// Unfortunately, there is no better way to do this than custom manually copying.
        /// </summary>
        /// <returns> The copy. </returns>
        public SlaveConfiguration Clone()
        {
            // Each property is copied by hand; the strings and the service state need no new
            // instance, so only PrivateAddresses gets a fresh list. A null list on the source
            // becomes an empty list on the copy, so the copy never holds null there.
            SlaveConfiguration copy = new SlaveConfiguration
            {
                Identifier = this.Identifier,
                UniqueIdentifier = this.UniqueIdentifier,
                ServiceState = this.ServiceState,
                IsLocal = this.IsLocal,
                IsMaster = this.IsMaster,
                IsMainServer = this.IsMainServer,
                IsUnreachable = this.IsUnreachable,
                ErrorMessage = this.ErrorMessage,
                Address = this.Address,
                PrivateAddresses = this.PrivateAddresses?.Select(address => address).ToList() ?? new List<string>()
            };

            return copy;
        }
    }
}
