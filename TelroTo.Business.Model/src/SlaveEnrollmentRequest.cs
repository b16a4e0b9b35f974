/*
 * Carries a machine's request to enroll: its identifier, name, certificate, locality and an
 * optional server id. Identity comparisons use GusId.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Business.Model
{
    public class SlaveEnrollmentRequest : IIdentifiable<string, SlaveEnrollmentRequest>
    {
        public string GusId { get; set; }

        public string Name { get; set; }

        public X509Certificate2 Certificate { get; set; }

        public bool IsLocal { get; set; }

        public Guid? ServerId { get; set; }

        public string GetId()
        {
            return GusId;
        }

        public bool IdEquals(string id)
        {
            // The comparison is ordinal and ignores case, so "abc" and "ABC" are the same id.
            return GusId.Equals(id, StringComparison.OrdinalIgnoreCase);
        }

        public bool IdEquals(SlaveEnrollmentRequest other)
        {
            return IdEquals(other.GusId);
        }
    }
}
