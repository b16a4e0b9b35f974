/*
 * Kinds of routable messages covering transactions, agent initialization, agent start and stop,
 * and agent events. The enum is a data contract and every member is an EnumMember, so each value
 * is serialized by its name.
 */
namespace Lantedor.UnitAssistant.Interface.Routables.Messages
{
    using global::Lantedor.UnitAssistant.Interface.Command;

    using System.Runtime.Serialization;

    [DataContract]
#pragma warning disable CA2210 // Assemblies should have valid strong names
    [UarMessageModel]
#pragma warning restore CA2210 // Assemblies should have valid strong names
    public enum MessageType
    {
        [EnumMember]
        BeginTransaction,

        [EnumMember]
        CancelTransaction,

        /// <summary>
        /// Request and response kinds come in adjacent pairs, here and for the supported-versions
        /// query below.
        /// </summary>
        [EnumMember]
        AgentInitializationRequest,

        [EnumMember]
        AgentInitializationResponse,

        [EnumMember]
        GetSupportedInitializationMessageVersionsRequest,

        [EnumMember]
        GetSupportedInitializationMessageVersionsResponse,

        [EnumMember]
        AgentStarted,

        [EnumMember]
        AgentReadyToStart,

        [EnumMember]
        AgentStopped,

        [EnumMember]
        StartAgent,

        [EnumMember]
        StopAgent,

        [EnumMember]
        TransactionComplete,

        [EnumMember]
        TransactionProgress,

        /// <summary>
        /// Members are numbered implicitly in declaration order, so AgentEvent, the last one, is
        /// 13.
        /// </summary>
        [EnumMember]
        AgentEvent
    }
}
