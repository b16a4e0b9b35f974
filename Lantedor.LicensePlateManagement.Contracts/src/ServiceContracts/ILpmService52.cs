/*
 * Declares the WCF service contract for a set of operations, each offered twice: as a synchronous
 * method and as a Begin/End pair in the asynchronous programming model. Both forms of an operation
 * carry the same Action and ReplyAction URIs, so WCF treats them as one operation on the wire, and
 * the request message is the same whichever form a client calls. Each operation takes a single
 * request object and returns a single response object, with no other parameters. Callers of the
 * asynchronous form call Begin, then pass the IAsyncResult it returns, or the one handed to the
 * callback, to the matching End to get the response. The interface keeps no state and imposes no
 * order on calls between operations.
 */
using System;
using Lantedor.LicensePlateManagement.Contracts.Enumerations;
using System.ServiceModel;
using Lantedor.LicensePlateManagement.Contracts.MessageContracts;

namespace Lantedor.LicensePlateManagement.Contracts.ServiceContracts
{
    /// <summary>
    /// The contract is published as ILpmService in the lantedor.com namespace, not under this
    /// interface's name. Clients match on that name and namespace, so renaming the interface is
    /// harmless, but changing Name or Namespace breaks every deployed unit. The known types let the
    /// serializer accept ErrorType, DayOfWeek and the TimeZoneInfo parts where a message member
    /// does not declare them by their own type. If one is removed, any message carrying it fails to
    /// serialize.
    /// </summary>
    [ServiceContract(Name = "ILpmService", Namespace = "http://lantedor.com/")]
    [ServiceKnownType(typeof(ErrorType))]
    [ServiceKnownType(typeof(DayOfWeek))]
    [ServiceKnownType(typeof(TimeZoneInfo))]
    [ServiceKnownType(typeof(TimeZoneInfo.AdjustmentRule))]
    [ServiceKnownType(typeof(TimeZoneInfo.AdjustmentRule[]))]
    [ServiceKnownType(typeof(TimeZoneInfo.TransitionTime))]
    public interface ILpmService52
    {
        /// <summary>
        /// The dispatcher matches incoming requests and outgoing replies on these Action and
        /// ReplyAction strings. They are built from the published contract name ILpmService plus
        /// the operation name, not from this interface's name. Changing either string cuts this
        /// operation off from deployed clients, even if the method name stays the same.
        /// </summary>
        [OperationContract(Action = "http://lantedor.com/ILpmService/ProcessPatrollerPosition", ReplyAction = "http://lantedor.com/ILpmService/ProcessPatrollerPositionResponse")]
        ProcessPatrollerPositionResponse ProcessPatrollerPosition(ProcessPatrollerPositionRequest request);

        /// <summary>
        /// AsyncPattern makes WCF pair this Begin method with EndProcessPatrollerPosition and strip
        /// the Begin prefix to get the operation name. Because its Action equals the synchronous
        /// method's, the pair and the synchronous method form one operation rather than two. The
        /// last two parameters must be the AsyncCallback and the state object, in that order.
        /// </summary>
        [OperationContract(AsyncPattern = true, Action = "http://lantedor.com/ILpmService/ProcessPatrollerPosition", ReplyAction = "http://lantedor.com/ILpmService/ProcessPatrollerPositionResponse")]
        IAsyncResult BeginProcessPatrollerPosition(ProcessPatrollerPositionRequest request, AsyncCallback callback, object asyncState);

        /// <summary>
        /// The End method carries no OperationContract attribute because WCF finds it through its
        /// Begin partner. It takes the IAsyncResult from BeginProcessPatrollerPosition, and any
        /// fault or communication error from the call surfaces when it is invoked, not from Begin.
        /// </summary>
        ProcessPatrollerPositionResponse EndProcessPatrollerPosition(IAsyncResult result);

        /// <summary>
        /// The same three-method layout is used for ProcessHit. Only because all three Action
        /// strings are identical do they describe a single operation; if one drifts, the methods no
        /// longer line up as one operation.
        /// </summary>
        [OperationContract(Action = "http://lantedor.com/ILpmService/ProcessHit", ReplyAction = "http://lantedor.com/ILpmService/ProcessHitResponse")]
        ProcessHitResponse ProcessHit(ProcessHitRequest request);

        /// <summary>
        /// The asyncState object is not sent to the service. It comes back through the
        /// IAsyncResult's AsyncState so the callback can tell which call completed.
        /// </summary>
        [OperationContract(AsyncPattern = true, Action = "http://lantedor.com/ILpmService/ProcessHit", ReplyAction = "http://lantedor.com/ILpmService/ProcessHitResponse")]
        IAsyncResult BeginProcessHit(ProcessHitRequest request, AsyncCallback callback, object asyncState);

        ProcessHitResponse EndProcessHit(IAsyncResult result);

        /// <summary>
        /// Each operation has its own request and response types, and its ReplyAction is the Action
        /// with a Response suffix. The request type for ProcessPatrollerRead is separate from the
        /// one used by ProcessLprUnitRead below.
        /// </summary>
        [OperationContract(Action = "http://lantedor.com/ILpmService/ProcessPatrollerRead", ReplyAction = "http://lantedor.com/ILpmService/ProcessPatrollerReadResponse")]
        ProcessPatrollerReadResponse ProcessPatrollerRead(ProcessPatrollerReadRequest request);

        [OperationContract(AsyncPattern = true, Action = "http://lantedor.com/ILpmService/ProcessPatrollerRead", ReplyAction = "http://lantedor.com/ILpmService/ProcessPatrollerReadResponse")]
        IAsyncResult BeginProcessPatrollerRead(ProcessPatrollerReadRequest request, AsyncCallback callback, object asyncState);

        ProcessPatrollerReadResponse EndProcessPatrollerRead(IAsyncResult result);

        /// <summary>
        /// ProcessLprUnitRead has its own Action URI. A message sent to ProcessPatrollerRead is
        /// never routed here even if the payloads look alike.
        /// </summary>
        [OperationContract(Action = "http://lantedor.com/ILpmService/ProcessLprUnitRead", ReplyAction = "http://lantedor.com/ILpmService/ProcessLprUnitReadResponse")]
        ProcessLprUnitReadResponse ProcessLprUnitRead(ProcessLprUnitReadRequest request);

        [OperationContract(AsyncPattern = true, Action = "http://lantedor.com/ILpmService/ProcessLprUnitRead", ReplyAction = "http://lantedor.com/ILpmService/ProcessLprUnitReadResponse")]
        IAsyncResult BeginProcessLprUnitRead(ProcessLprUnitReadRequest request, AsyncCallback callback, object asyncState);

        ProcessLprUnitReadResponse EndProcessLprUnitRead(IAsyncResult result);

        /// <summary>
        /// PatrollerConnect and PatrollerDisconnect below are separate operations with separate
        /// message types. Nothing in the contract links them or makes one a precondition of the
        /// other.
        /// </summary>
        [OperationContract(Action = "http://lantedor.com/ILpmService/PatrollerConnect", ReplyAction = "http://lantedor.com/ILpmService/PatrollerConnectResponse")]
        PatrollerConnectResponse PatrollerConnect(PatrollerConnectRequest request);

        [OperationContract(AsyncPattern = true, Action = "http://lantedor.com/ILpmService/PatrollerConnect", ReplyAction = "http://lantedor.com/ILpmService/PatrollerConnectResponse")]
        IAsyncResult BeginPatrollerConnect(PatrollerConnectRequest request, AsyncCallback callback, object asyncState);

        PatrollerConnectResponse EndPatrollerConnect(IAsyncResult result);

        [OperationContract(Action = "http://lantedor.com/ILpmService/PatrollerDisconnect", ReplyAction = "http://lantedor.com/ILpmService/PatrollerDisconnectResponse")]
        PatrollerDisconnectResponse PatrollerDisconnect(PatrollerDisconnectRequest request);

        [OperationContract(AsyncPattern = true, Action = "http://lantedor.com/ILpmService/PatrollerDisconnect", ReplyAction = "http://lantedor.com/ILpmService/PatrollerDisconnectResponse")]
        IAsyncResult BeginPatrollerDisconnect(PatrollerDisconnectRequest request, AsyncCallback callback, object asyncState);

        PatrollerDisconnectResponse EndPatrollerDisconnect(IAsyncResult result);

        /// <summary>
        /// SendOffloadData keeps the same Action on its synchronous and Begin forms, so the service
        /// receives the same request message whichever form a client uses.
        /// </summary>
        [OperationContract(Action = "http://lantedor.com/ILpmService/SendOffloadData", ReplyAction = "http://lantedor.com/ILpmService/SendOffloadDataResponse")]
        SendOffloadDataResponse SendOffloadData(SendOffloadDataRequest request);

        [OperationContract(AsyncPattern = true, Action = "http://lantedor.com/ILpmService/SendOffloadData", ReplyAction = "http://lantedor.com/ILpmService/SendOffloadDataResponse")]
        IAsyncResult BeginSendOffloadData(SendOffloadDataRequest request, AsyncCallback callback, object asyncState);

        SendOffloadDataResponse EndSendOffloadData(IAsyncResult result);

        /// <summary>
        /// KeepAlive and KeepAlivePatroller further down use different Action URIs. They are
        /// distinct operations even though their names share a prefix.
        /// </summary>
        [OperationContract(Action = "http://lantedor.com/ILpmService/KeepAlive", ReplyAction = "http://lantedor.com/ILpmService/KeepAliveResponse")]
        KeepAliveResponse KeepAlive(KeepAliveRequest request);

        [OperationContract(AsyncPattern = true, Action = "http://lantedor.com/ILpmService/KeepAlive", ReplyAction = "http://lantedor.com/ILpmService/KeepAliveResponse")]
        IAsyncResult BeginKeepAlive(KeepAliveRequest request, AsyncCallback callback, object asyncState);

        KeepAliveResponse EndKeepAlive(IAsyncResult result);

        /// <summary>
        /// LprUnitConnect has the same layout as PatrollerConnect but its own Action and message
        /// types, so the two cannot stand in for each other on the wire.
        /// </summary>
        [OperationContract(Action = "http://lantedor.com/ILpmService/LprUnitConnect", ReplyAction = "http://lantedor.com/ILpmService/LprUnitConnectResponse")]
        LprUnitConnectResponse LprUnitConnect(LprUnitConnectRequest request);

        [OperationContract(AsyncPattern = true, Action = "http://lantedor.com/ILpmService/LprUnitConnect", ReplyAction = "http://lantedor.com/ILpmService/LprUnitConnectResponse")]
        IAsyncResult BeginLprUnitConnect(LprUnitConnectRequest request, AsyncCallback callback, object asyncState);

        LprUnitConnectResponse EndLprUnitConnect(IAsyncResult result);

        [OperationContract(Action = "http://lantedor.com/ILpmService/LprUnitDisconnect", ReplyAction = "http://lantedor.com/ILpmService/LprUnitDisconnectResponse")]
        LprUnitDisconnectResponse LprUnitDisconnect(LprUnitDisconnectRequest request);

        [OperationContract(AsyncPattern = true, Action = "http://lantedor.com/ILpmService/LprUnitDisconnect", ReplyAction = "http://lantedor.com/ILpmService/LprUnitDisconnectResponse")]
        IAsyncResult BeginLprUnitDisconnect(LprUnitDisconnectRequest request, AsyncCallback callback, object asyncState);

        LprUnitDisconnectResponse EndLprUnitDisconnect(IAsyncResult result);

        [OperationContract(Action = "http://lantedor.com/ILpmService/GetPatrollerUsers", ReplyAction = "http://lantedor.com/ILpmService/GetPatrollerUsersResponse")]
        GetPatrollerUsersResponse GetPatrollerUsers(GetPatrollerUsersRequest request);

        [OperationContract(AsyncPattern = true, Action = "http://lantedor.com/ILpmService/GetPatrollerUsers", ReplyAction = "http://lantedor.com/ILpmService/GetPatrollerUsersResponse")]
        IAsyncResult BeginGetPatrollerUsers(GetPatrollerUsersRequest request, AsyncCallback callback, object asyncState);

        GetPatrollerUsersResponse EndGetPatrollerUsers(IAsyncResult result);

        /// <summary>
        /// GetData and GetDelta are distinct operations, each with its own request and response
        /// type.
        /// </summary>
        [OperationContract(Action = "http://lantedor.com/ILpmService/GetData", ReplyAction = "http://lantedor.com/ILpmService/GetDataResponse")]
        GetDataResponse GetData(GetDataRequest request);

        [OperationContract(AsyncPattern = true, Action = "http://lantedor.com/ILpmService/GetData", ReplyAction = "http://lantedor.com/ILpmService/GetDataResponse")]
        IAsyncResult BeginGetData(GetDataRequest request, AsyncCallback callback, object asyncState);

        GetDataResponse EndGetData(IAsyncResult result);

        [OperationContract(Action = "http://lantedor.com/ILpmService/GetDelta", ReplyAction = "http://lantedor.com/ILpmService/GetDeltaResponse")]
        GetDeltaResponse GetDelta(GetDeltaRequest request);

        [OperationContract(AsyncPattern = true, Action = "http://lantedor.com/ILpmService/GetDelta", ReplyAction = "http://lantedor.com/ILpmService/GetDeltaResponse")]
        IAsyncResult BeginGetDelta(GetDeltaRequest request, AsyncCallback callback, object asyncState);

        GetDeltaResponse EndGetDelta(IAsyncResult result);

        /// <summary>
        /// KeepAlivePatroller is routed by its own Action and is not an overload of KeepAlive.
        /// Renaming either method leaves the wire contract unchanged as long as both Action strings
        /// stay as they are.
        /// </summary>
        [OperationContract(Action = "http://lantedor.com/ILpmService/KeepAlivePatroller", ReplyAction = "http://lantedor.com/ILpmService/KeepAlivePatrollerResponse")]
        KeepAlivePatrollerResponse KeepAlivePatroller(KeepAlivePatrollerRequest request);

        [OperationContract(AsyncPattern = true, Action = "http://lantedor.com/ILpmService/KeepAlivePatroller", ReplyAction = "http://lantedor.com/ILpmService/KeepAlivePatrollerResponse")]
        IAsyncResult BeginKeepAlivePatroller(KeepAlivePatrollerRequest request, AsyncCallback callback, object asyncState);

        KeepAlivePatrollerResponse EndKeepAlivePatroller(IAsyncResult result);

        /// <summary>
        /// The Action and ReplyAction spell UTC in capitals while the method is named
        /// GetDateTimeUtc. Dispatch goes by the Action string, so the method name can change
        /// freely, but the capitalised URI must stay as it is to match existing clients.
        /// </summary>
        [OperationContract(Action = "http://lantedor.com/ILpmService/GetDateTimeUTC", ReplyAction = "http://lantedor.com/ILpmService/GetDateTimeUTCResponse")]
        GetDateTimeUtcResponse GetDateTimeUtc(GetDateTimeUtcRequest request);

        /// <summary>
        /// The Begin prefix is stripped to give the operation name GetDateTimeUtc, which matches
        /// the synchronous method. Both forms also keep the capitalised UTC Action, which is why
        /// they still resolve to one operation.
        /// </summary>
        [OperationContract(AsyncPattern = true, Action = "http://lantedor.com/ILpmService/GetDateTimeUTC", ReplyAction = "http://lantedor.com/ILpmService/GetDateTimeUTCResponse")]
        IAsyncResult BeginGetDateTimeUtc(GetDateTimeUtcRequest request, AsyncCallback callback, object asyncState);

        GetDateTimeUtcResponse EndGetDateTimeUtc(IAsyncResult result);

        /// <summary>
        /// GetSpecificPacket and GetSpecificDeltaPacket below differ in Action and in message
        /// types, so each keeps its own request and response type.
        /// </summary>
        [OperationContract(Action = "http://lantedor.com/ILpmService/GetSpecificPacket", ReplyAction = "http://lantedor.com/ILpmService/GetSpecificPacketResponse")]
        GetSpecificPacketResponse GetSpecificPacket(GetSpecificPacketRequest request);

        [OperationContract(AsyncPattern = true, Action = "http://lantedor.com/ILpmService/GetSpecificPacket", ReplyAction = "http://lantedor.com/ILpmService/GetSpecificPacketResponse")]
        IAsyncResult BeginGetSpecificPacket(GetSpecificPacketRequest request, AsyncCallback callback, object asyncState);

        GetSpecificPacketResponse EndGetSpecificPacket(IAsyncResult result);

        [OperationContract(Action = "http://lantedor.com/ILpmService/GetSpecificDeltaPacket", ReplyAction = "http://lantedor.com/ILpmService/GetSpecificDeltaPacketResponse")]
        GetSpecificDeltaPacketResponse GetSpecificDeltaPacket(GetSpecificDeltaPacketRequest request);

        [OperationContract(AsyncPattern = true, Action = "http://lantedor.com/ILpmService/GetSpecificDeltaPacket", ReplyAction = "http://lantedor.com/ILpmService/GetSpecificDeltaPacketResponse")]
        IAsyncResult BeginGetSpecificDeltaPacket(GetSpecificDeltaPacketRequest request, AsyncCallback callback, object asyncState);

        GetSpecificDeltaPacketResponse EndGetSpecificDeltaPacket(IAsyncResult result);

        /// <summary>
        /// ChangePatrollerUserPassword follows the same sync plus Begin/End scheme as every other
        /// operation in this contract.
        /// </summary>
        [OperationContract(Action = "http://lantedor.com/ILpmService/ChangePatrollerUserPassword", ReplyAction = "http://lantedor.com/ILpmService/ChangePatrollerUserPasswordResponse")]
        ChangePatrollerUserPasswordResponse ChangePatrollerUserPassword(ChangePatrollerUserPasswordRequest request);

        [OperationContract(AsyncPattern = true, Action = "http://lantedor.com/ILpmService/ChangePatrollerUserPassword", ReplyAction = "http://lantedor.com/ILpmService/ChangePatrollerUserPasswordResponse")]
        IAsyncResult BeginChangePatrollerUserPassword(ChangePatrollerUserPasswordRequest request, AsyncCallback callback, object asyncState);

        /// <summary>
        /// As with every End method here, this is the only place the response or any fault from the
        /// asynchronous call becomes visible to the caller.
        /// </summary>
        ChangePatrollerUserPasswordResponse EndChangePatrollerUserPassword(IAsyncResult result);
    }
}
