using System;
using System.Runtime.Serialization;
using Lantedor.Archiver.Common.Enums;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Groups all the information for the DiscoverUnitResult callback.
    /// </summary>
    [DataContract]
    public class DiscoverUnitResultArgs : System.EventArgs
    {
        /// <summary>
        /// The error that may have occurred while discovering the unit. Indicates whether there was any error or not.
        /// If the request was successfull, this will be DiscoverUnitErrorCode.NoError.
        /// </summary>
        [DataMember]
        public DiscoverUnitErrorCode DiscoverUnitErrorCode { get; set; }

        /// <summary>
        /// The guid of the agent that discovered the unit.
        /// </summary>
        [DataMember]
        public Guid DestinationGuid { get; set; }

        /// <summary>
        /// The guid of the unit.
        /// </summary>
        [DataMember]
        public Guid UnitGuid { get; set; }

        /// <summary>
        /// Unit's extension. Can only be set for ArchitectureRevisionIndex >= 5.
        /// </summary>
        [DataMember]
        public int Extension { get; set; }

        /// <summary>
        /// Unit's IP address.
        /// </summary>
        [DataMember]
        public string IPAddress { get; set; }

        /// <summary>
        /// Unit's port.
        /// </summary>
        [DataMember]
        public int Port { get; set; }

        /// <summary>
        /// Unit's driver.
        /// </summary>
        [DataMember]
        public string UnitDriver { get; set; }

        /// <summary>
        /// The source agent which executed the request. Initiator of the request.
        /// </summary>
        [DataMember]
        public Guid SourceAgent { get; set; }
       
        /// <summary>
        /// Constructs the result of a unit discovery.
        /// </summary>
        public DiscoverUnitResultArgs(Guid agentId, DiscoverUnitErrorCode discoverUnitErrorCode, Guid destinationGuid, Guid unitGuid, int extension, string ipAddress, int port, string unitDriver)
            : base()
        {
            // The first constructor argument fills SourceAgent, the initiator of the request, not
            // DestinationGuid.
            SourceAgent = agentId;
            DiscoverUnitErrorCode = discoverUnitErrorCode;
            DestinationGuid = destinationGuid;
            UnitGuid = unitGuid;
            Extension = extension;
            IPAddress = ipAddress;
            Port = port;
            UnitDriver = unitDriver;
        }

        /// <summary>
        /// String value of the discover unit result.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The braces around the fourth argument are escaped, so a guid prints as "{guid}";
            // note that this slot shows DestinationGuid while UnitGuid appears last under "Unit".
            return
                string.Format(
                    "DiscoverUnit result: {0} at {1}:{2} for unit {{{3}}} extension {4} (Driver: {5}, Unit: {6}) ",
                    DiscoverUnitErrorCode,
                    IPAddress,
                    Port,
                    DestinationGuid,
                    Extension,
                    UnitDriver,
                    UnitGuid);
        }
    }
}
