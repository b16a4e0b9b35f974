/*
 * Stores a peer's identifier together with a flag telling whether that peer is active.
 */
using System;

namespace TelroTo.Business.Model
{
    public class PeerConfiguration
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
                // Null becomes an empty string and any other value is upper-cased, so "ab1" reads
                // back as "AB1".
                _identifier = value == null ? string.Empty : value.ToUpper();
            }

        }

        public bool Active { get; set; }
    }
}
