/*
 * Service contract named LpmService in which each operation takes one request message and returns
 * its matching response type. The operations cover patroller and LPR unit connect and disconnect,
 * read, hit and position processing, offload data, keep-alives, user lookup and password change,
 * data and delta packets, and the server's UTC time. The ServiceKnownType attributes register
 * TimeZoneInfo with its adjustment rule and transition types, DayOfWeek and the ErrorType enum, so
 * values of those types can appear in messages whose declared types do not name them.
 */
using System;
using System.ServiceModel;
using Lantedor.LicensePlateManagement.Contracts.MessageContracts;
using Error = Lantedor.LicensePlateManagement.Contracts.Enumerations.ErrorType;

namespace Lantedor.LicensePlateManagement.Contracts.ServiceContracts
{
    /// <summary>
    /// This class serves as a provider of services to the other Autovu services.
    /// </summary>
    [ServiceContract(Namespace = "http://www.lantedor.com/AutoVu/2013/05", Name = "LpmService")]
    [ServiceKnownType(typeof(TimeZoneInfo))]
    [ServiceKnownType(typeof(DayOfWeek))]
    [ServiceKnownType(typeof(Error))]
    [ServiceKnownType(typeof(TimeZoneInfo.AdjustmentRule))]
    [ServiceKnownType(typeof(TimeZoneInfo.AdjustmentRule[]))]
    [ServiceKnownType(typeof(TimeZoneInfo.TransitionTime))]
    public interface ILpmService
    {
        /// <summary>
        /// Each OperationContract sets its name explicitly, so the operation keeps its wire name if
        /// the C# method is renamed.
        /// </summary>
        [OperationContract(Name = "ProcessPatrollerPosition")]
        ProcessPatrollerPositionResponse ProcessPatrollerPosition(ProcessPatrollerPositionRequest request);

        [OperationContract(Name = "ProcessHit")]
        ProcessHitResponse ProcessHit(ProcessHitRequest request);

        [OperationContract(Name = "ProcessPatrollerRead")]
        ProcessPatrollerReadResponse ProcessPatrollerRead(ProcessPatrollerReadRequest request);

        /// <summary>
        /// Reads arrive through two operations, ProcessPatrollerRead and ProcessLprUnitRead, each
        /// with its own request and response types.
        /// </summary>
        [OperationContract(Name = "ProcessLprUnitRead")]
        ProcessLprUnitReadResponse ProcessLprUnitRead(ProcessLprUnitReadRequest request);

        [OperationContract(Name = "PatrollerConnect")]
        PatrollerConnectResponse PatrollerConnect(PatrollerConnectRequest request);

        [OperationContract(Name = "PatrollerDisconnect")]
        PatrollerDisconnectResponse PatrollerDisconnect(PatrollerDisconnectRequest request);

        [OperationContract(Name = "SendOffloadData")]
        SendOffloadDataResponse SendOffloadData(SendOffloadDataRequest request);

        [OperationContract(Name = "KeepAlive")]
        KeepAliveResponse KeepAlive(KeepAliveRequest request);

        /// <summary>
        /// LprUnitConnect and LprUnitDisconnect sit beside PatrollerConnect and
        /// PatrollerDisconnect, giving each kind of client its own connect and disconnect
        /// operations.
        /// </summary>
        [OperationContract(Name = "LprUnitConnect")]
        LprUnitConnectResponse LprUnitConnect(LprUnitConnectRequest request);

        [OperationContract(Name = "LprUnitDisconnect")]
        LprUnitDisconnectResponse LprUnitDisconnect(LprUnitDisconnectRequest request);
        
        [OperationContract(Name = "GetPatrollerUsers")]
        GetPatrollerUsersResponse GetPatrollerUsers(GetPatrollerUsersRequest request);
        
        [OperationContract(Name = "GetData")]
        GetDataResponse GetData(GetDataRequest request);

        /// <summary>
        /// GetDelta and GetSpecificDeltaPacket are separate operations from GetData and
        /// GetSpecificPacket, each pair with its own request and response types.
        /// </summary>
        [OperationContract(Name = "GetDelta")]
        GetDeltaResponse GetDelta(GetDeltaRequest request);

        [OperationContract(Name = "KeepAlivePatroller")]
        KeepAlivePatrollerResponse KeepAlivePatroller(KeepAlivePatrollerRequest request);

        [OperationContract(Name = "GetDateTimeUtc")]
        GetDateTimeUtcResponse GetDateTimeUtc(GetDateTimeUtcRequest request);

	    [OperationContract(Name = "GetSpecificPacket")]
        GetSpecificPacketResponse GetSpecificPacket(GetSpecificPacketRequest request);

        [OperationContract(Name = "GetSpecificDeltaPacket")]
        GetSpecificDeltaPacketResponse GetSpecificDeltaPacket(GetSpecificDeltaPacketRequest request);

        [OperationContract(Name = "ChangePatrollerUserPassword")]
        ChangePatrollerUserPasswordResponse ChangePatrollerUserPassword(ChangePatrollerUserPasswordRequest request);

        /// <summary>
        /// ProcessMessage is the only operation that uses one type, Payload, for both input and
        /// output instead of a request and response pair.
        /// </summary>
        [OperationContract(Name = "ProcessMessage")]
        Payload ProcessMessage(Payload payload);
    }
}
