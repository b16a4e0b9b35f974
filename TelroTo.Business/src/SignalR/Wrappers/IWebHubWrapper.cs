namespace TelroTo.Business.SignalR.Wrappers
{
    using TelroTo.Business.Model;
    using TelroTo.Business.Model.Alerts;
    using TelroTo.Business.Model.Authentication.UpdateService;
    using TelroTo.Business.Model.SignalR;
    using TelroTo.Business.Model.Updates;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Defines the methods that should be implemented by all classes aiming at sending messages to
    /// the web pages for Masters and Slaves.
    /// </summary>
    public interface IWebHubWrapper
    {
        /// <summary>
        /// Occurs when a web client is connecting to the local GUS Hub service.
        /// </summary>
        event EventHandler<GusHubConnectionContext> OnConnectedEvent;

        /// <summary>
        /// This method is called to send the current state of the local GUS.
        /// </summary>
        /// <param name="gusState">the current state of the GUS to transmit to web clients</param>
        void SendGusState(GusState gusState);

        /// <summary>
        /// Sends a notification to the web clients connected to the hub.
        /// </summary>
        /// <param name="message">The notification content.</param>
        /// <param name="severity">The notification severity.</param>
        void SendNotification(string message, NotificationSeverity severity);

        /// <summary>
        /// This method is used to send a list of updates to the web clients as execution is
        /// progressing.
        /// </summary>
        /// <param name="updates">the updates to transmit to web clients</param>
        void SendUpdates(IEnumerable<Update> updates);

        /// <summary>
        /// This method is used to send a slave to the web clients after a management operation.
        /// </summary>
        /// <param name="slave">the slave to transmit to web clients</param>
        /// <param name="manageOperationType">the type of management operation</param>
        void SendSlave(Slave slave, EntityOperationType manageOperationType);

        /// <summary>
        /// This method is used to send a collection of alerts to the web clients.
        /// </summary>
        /// <param name="alerts">the alerts to transmit to web clients</param>
        void SendAlerts(IEnumerable<Alert> alerts);

        /// <summary>
        /// Sends a system verification result to the web clients.
        /// </summary>
        /// <param name="systemVerificationResult">the system verification result</param>
        void SendSystemVerificationResult(SystemVerificationResult systemVerificationResult);

        /// <summary>
        /// Called when a web user is connecting to the current GUS
        /// </summary>
        /// <param name="context">the information about the web user that has just connected</param>
        void OnConnected(GusHubConnectionContext context);
    }
}
