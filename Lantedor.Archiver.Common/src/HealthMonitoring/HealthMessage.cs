using System;
using System.Runtime.Serialization;
using Lantedor.Archiver.Common.EventArgs;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Routables.Actions.Diagnostic;

namespace Lantedor.Archiver.Common.HealthMonitoring
{
    /// <summary>
    /// HealthMessage provides information on a particular <see cref="IAgent"/> regarding it's operating state.
    /// </summary>
    [DataContract]
    public class HealthMessage
    {
        /// <summary>
        /// Constructs a <see cref="HealthMessage"/> item.
        /// </summary>
        /// <param name="context">Provides additional information as to where within the <see cref="IAgent"/> the message was constructed.</param>
        /// <param name="message">The message to report on the <see cref="IAgent"/>'s health</param>
        public HealthMessage(string context, string message)
        {
            // Severity is left at its enum default and Details at null; the static factories set
            // them.
            Context = context;
            Message = message;
        }

        /// <summary>
        /// Indicates the <see cref="IAgent"/> that posted the health message.
        /// </summary>
        [DataMember]
        public Guid AgentId { get; set; }

        /// <summary>
        /// Provides additional information as to where within the <see cref="IAgent"/> the message was constructed.
        /// </summary>
        [DataMember]
        public string Context { get; set; }

        /// <summary>
        /// Details the message.
        /// </summary>
        [DataMember]
        public string Details { get; set; }

        /// <summary>
        /// The message to report on the <see cref="IAgent"/>'s health
        /// </summary>
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Indicates the severity of the message.
        /// </summary>
        [DataMember]
        public DisplayStatus Severity { get; set; }

        /// <summary>
        /// Constructs an error health message.
        /// </summary>
        /// <param name="context">Provides additional information as to where within the <see cref="IAgent"/> the message was constructed.</param>
        /// <param name="message">The message to report on the <see cref="IAgent"/>'s health</param>
        /// <param name="exception">The exception causing the error. May be null.</param>
        /// <returns></returns>
        public static HealthMessage Error(string context, string message, System.Exception exception)
        {
            // Details is empty rather than null when no exception is given, so readers of Details
            // need no null check on this path.
            return new HealthMessage(context, message)
                       {
                           Severity = DisplayStatus.Error,
                           Details = (exception != null) ? exception.ToString() : string.Empty
                       };
        }

        /// <summary>
        /// Constructs an error health message specifying AgentId.
        /// </summary>
        /// <param name="context">Provides additional information as to where within the <see cref="IAgent"/> the message was constructed.</param>
        /// <param name="message">The message to report on the <see cref="IAgent"/>'s health</param>
        /// <param name="exception">The exception causing the error. May be null.</param>
        /// <param name="agentId">The agent's guid on which the error occurred.</param>
        /// <returns></returns>
        public static HealthMessage Error(string context, string message, System.Exception exception, Guid agentId)
        {
            // AgentId is set here; the overloads without an agent id leave it as Guid.Empty.
            return new HealthMessage(context, message)
                       {
                           Severity = DisplayStatus.Error,
                           Details = (exception != null) ? exception.ToString() : string.Empty,
                           AgentId = agentId
                       };
        }

        /// <summary>
        /// Constructs a not visible message.
        /// </summary>
        /// <param name="context">Provides additional information as to where within the <see cref="IAgent"/> the message was constructed.</param>
        /// <param name="message">The message to report on the <see cref="IAgent"/>'s health</param>
        /// <param name="agentId">Optional agent id parameter.</param>
        /// <returns></returns>
        public static HealthMessage NotVisible(string context, string message, Guid agentId = default(Guid))
        {
            // The default agentId is Guid.Empty, the same value the overloads without an agent id
            // leave in place.
            return new HealthMessage(context, message)
                       {
                           Severity = DisplayStatus.NotVisible,
                           AgentId = agentId
                       };
        }

        /// <summary>
        /// Constructs a success health message
        /// </summary>
        /// <param name="context">Provides additional information as to where within the <see cref="IAgent"/> the message was constructed.</param>
        /// <param name="message">The message to report on the <see cref="IAgent"/>'s health</param>
        /// <returns></returns>
        public static HealthMessage Success(string context, string message)
        {
            return new HealthMessage(context, message)
                       {
                           Severity = DisplayStatus.Success
                       };
        }

        /// <summary>
        /// Constructs a success health message.
        /// </summary>
        /// <param name="context">Provides additional information as to where within the <see cref="IAgent"/> the message was constructed.</param>
        /// <param name="message">The message to report on the <see cref="IAgent"/>'s health</param>
        /// <param name="agentId">The agent's guid the message relates to.</param>
        /// <returns></returns>
        public static HealthMessage Success(string context, string message, Guid agentId)
        {
            return new HealthMessage(context, message)
                       {
                           Severity = DisplayStatus.Success,
                           AgentId = agentId
                       };

        }

        /// <summary>
        /// Constructs a warning health message.
        /// </summary>
        /// <param name="context">Provides additional information as to where within the <see cref="IAgent"/> the message was constructed.</param>
        /// <param name="message">The message to report on the <see cref="IAgent"/>'s health</param>
        /// <returns></returns>
        public static HealthMessage Warning(string context, string message)
        {
            return new HealthMessage(context, message)
                       {
                           Severity = DisplayStatus.Warning
                       };
        }

        /// <summary>
        /// Constructs a warning health message.
        /// </summary>
        /// <param name="context">Provides additional information as to where within the <see cref="IAgent"/> the message was constructed.</param>
        /// <param name="message">The message to report on the <see cref="IAgent"/>'s health</param>
        /// <param name="details">The details on the message.</param>
        /// <returns></returns>
        public static HealthMessage Warning(string context, string message, string details)
        {
            // Details is stored as given and may be null, unlike the exception overloads which
            // substitute an empty string.
            return new HealthMessage(context, message)
                       {
                           Severity = DisplayStatus.Warning,
                           Details = details
                       };
        }

        /// <summary>
        /// Constructs a warning health message specifying agen guid.
        /// </summary>
        /// <param name="context">Provides additional information as to where within the <see cref="IAgent"/> the message was constructed.</param>
        /// <param name="message">The message to report on the <see cref="IAgent"/>'s health</param>
        /// <param name="agentId">The agent's guid on which the error occurred.</param>
        /// <returns></returns>
        public static HealthMessage Warning(string context, string message, Guid agentId)
        {
            return new HealthMessage(context, message)
                       {
                           Severity = DisplayStatus.Warning,
                           AgentId = agentId
                       };
        }

        /// <summary>
        /// Constructs a warning health message specifying Exception
        /// </summary>
        /// <param name="context">Provides additional information as to where within the <see cref="IAgent"/> the message was constructed.</param>
        /// <param name="message">The message to report on the <see cref="IAgent"/>'s health</param>
        /// <param name="exception">The exception causing the error. May be null.</param>
        /// <returns></returns>
        public static HealthMessage Warning(string context, string message, System.Exception exception)
        {
            return new HealthMessage(context, message)
                       {
                           Severity = DisplayStatus.Warning,
                           Details = (exception != null) ? exception.ToString() : string.Empty
                       };
        }

        /// <summary>
        /// Constructs a warning health message specifying Exception and Agent guid.
        /// </summary>
        /// <param name="context">Provides additional information as to where within the <see cref="IAgent"/> the message was constructed.</param>
        /// <param name="message">The message to report on the <see cref="IAgent"/>'s health</param>
        /// <param name="exception">The exception causing the error. May be null.</param>
        /// <param name="agentId">The agent's guid on which the error occurred.</param>
        /// <returns></returns>
        public static HealthMessage Warning(string context, string message, System.Exception exception, Guid agentId)
        {
            return new HealthMessage(context, message)
                       {
                           Severity = DisplayStatus.Warning,
                           Details = (exception != null) ? exception.ToString() : string.Empty,
                           AgentId = agentId
                       };
        }

        /// <summary>
        /// The agent Message description.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Null Context or Message prints as "<null>" so the line always has all three fields;
            // Severity prints by its enum name.
            return string.Format("Context: {0}, Message: {1}, Severity: {2}", (Context ?? "<null>"),
                                 (Message ?? "<null>"), Severity);
        }

        /// <summary>
        /// Lets a HealthMessage be passed where a DiagnosticLogItem is expected; Message becomes
        /// the description and Details carries the exception text or warning details.
        /// </summary>
        public static implicit operator DiagnosticLogItem(HealthMessage healthMessage)
        {
            var description = healthMessage.Message;
            var details = healthMessage.Details; //warning or error stack

            // Starts as Success so a Severity outside the four handled cases still maps to a valid
            // result.
            var logResult = Lantedor.Synergis.Common.Enumerations.Result.Success;
            switch (healthMessage.Severity)
            {
                case DisplayStatus.Error:
                    logResult = Lantedor.Synergis.Common.Enumerations.Result.Error;
                    break;
                case DisplayStatus.Warning:
                    logResult = Lantedor.Synergis.Common.Enumerations.Result.Warning;
                    break;
                // NotVisible has no own result and is logged as Success, so hidden messages never
                // appear as errors or warnings in the diagnostic log.
                case DisplayStatus.Success:
                case DisplayStatus.NotVisible:
                    logResult = Lantedor.Synergis.Common.Enumerations.Result.Success;
                    break;
            }

            return new DiagnosticLogItem(description, logResult, details);
        }
    }
}
