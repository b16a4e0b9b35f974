/*
 * Describes an error for transport: an ErrorType, a message, two Guids, and a resource id with
 * argument strings.
 */
using System;
using System.Runtime.Serialization;
using Lantedor.LicensePlateManagement.Contracts.Enumerations;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    [Serializable]
    [DataContract(Name = "SystemError", Namespace = "http://schemas.datacontract.org/2004/07/Lantedor.Synergis.Common")]
    public class SystemError
    {
        [DataMember]
        public ErrorType ErrorType { get; set; }

        [DataMember]
        public string ExceptionMessage { get; set; }

        [DataMember]
        public Guid Guid { get; set; }

        [DataMember]
        public Guid GuidParam { get; set; }

        /// <summary>
        /// Origin has no DataMember attribute, so the data contract serializer leaves it out and it
        /// stays null on the receiving side.
        /// </summary>
        public Exception Origin { get; set; }

        [DataMember]
        public string[] ResourceArguments { get; set; }

        [DataMember]
        public int ResourceId { get; set; }
    }
}
