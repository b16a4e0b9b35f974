/*
 * One enrollment request with a string id, a name and an optional server Guid.
 */
using System;

namespace TelroTo.Business.Model.Serialization.SlaveEnrollmentRequestList.V1
{
    public class SlaveEnrollmentRequest
    {
        public string GusId { get; set; }
        public string Name { get; set; }
        public Guid? ServerId { get; set; }
    }
}
