using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using System;
using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    /// <summary>
    /// Event that represents a gateway task that started.
    /// See <see cref="EventCode.TaskStarted"/> for the value of <see cref="EventCode"/>
    /// </summary>
    public class TaskStartedEventLogMessage : EventLogMessage
    {
        /// <summary>
        /// Given the configuration we are using, the <see cref="TaskCode"/> should map to a <see cref="GatewayTask"/> in a 1:1 relationship.
        /// </summary>
        private static readonly Dictionary<TaskCode, GatewayTask> s_taskCodeToGatewayTask = new Dictionary<TaskCode, GatewayTask>
        {
            {TaskCode.Identification, GatewayTask.Identification },
            {TaskCode.Access, GatewayTask.Access },
            {TaskCode.RS485, GatewayTask.RS485 },
            {TaskCode.IOLinker, GatewayTask.IOLinker },
            {TaskCode.EventLogger, GatewayTask.EventLogger },
            {TaskCode.LocalIO, GatewayTask.LocalIO },
            {TaskCode.Monitor, GatewayTask.Monitor },
            {TaskCode.Communication, GatewayTask.Communication }
        };

        /// <summary>
        /// Gateway task that was started
        /// </summary>
        public GatewayTask Task { get; private set; }

        /// <summary>
        /// VertX firmware version
        /// </summary>
        public string Version { get; private set; }

        /// <summary>
        /// Constructor of <see cref="TaskStartedEventLogMessage"/>
        /// </summary>
        /// <param name="rawData">Raw data as received from the <see cref="Device_Configuration.VertXNetworkController"/>,
        /// with no modifications.</param>
        public TaskStartedEventLogMessage(string rawData) : base(rawData)
        {
            // Version is taken from token 8 whatever the event code is.
            Version = m_arrTokens[8];
            // Any other event code, or a task code missing from the map, yields
            // GatewayTask.Unknown and never throws.
            if (EventCode == (uint)Responses.EventCode.TaskStarted)
            {
                GatewayTask gt;
                if (s_taskCodeToGatewayTask.TryGetValue(MessageTaskCode, out gt))
                    Task = gt;
                else
                    Task = GatewayTask.Unknown;
            }
            else
                Task = GatewayTask.Unknown;
        } 
    }
}
