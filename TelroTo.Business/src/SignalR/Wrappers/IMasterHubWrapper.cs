namespace TelroTo.Business.SignalR.Wrappers
{
    using TelroTo.Business.Model;
    using TelroTo.Business.Model.SignalR;
    using TelroTo.Business.Model.Updates;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Defines the methods that are exposed by the hub wrapper for the Master hub
    /// </summary>
    public interface IMasterHubWrapper
    {
        /// <summary>
        /// Called when a web site is requesting to connect to the hub
        /// </summary>
        event EventHandler<MasterHubConnectionContext> OnConnectedEvent;

        /// <summary>
        /// Called when a web site is requesting to disconnect to the hub
        /// </summary>
        event EventHandler<MasterHubConnectionContext> OnDisconnectedEvent;

        /// <summary>
        /// Called when a web site is requesting to connect to the hub
        /// </summary>
        void OnConnected(MasterHubConnectionContext context); 

        /// <summary>
        /// Called when a web site is requesting to disconnect to the hub
        /// </summary>
        void OnDisconnected(MasterHubConnectionContext context);

        /// <summary>
        /// Called when a web user wants to start updating all available slaves.
        /// </summary>
        void GetUpdates();

        /// <summary>
        /// Called when a web user wants to start updating some or all available slaves
        /// </summary>
        /// <param name="slavesUpdateSelection">the selection of updates to apply on the slaves</param>
        /// <returns>an awaitable task</returns>
        Task GetUpdates(IEnumerable<SlaveUpdateSelection> slavesUpdateSelection);

        /// <summary>
        /// Called to send the current enrollment state associated with a slave to the client web pages
        /// </summary>
        /// <param name="gusId">the identifier of the slave for which the enrollment state changed</param>
        /// <param name="enrollmentState">the enrollment state to pass to the web clients</param>
        void SendEnrollmentState(string gusId, SlaveEnrollmentState enrollmentState);

        /// <summary>
        /// Sets the current GUS configuration.
        /// </summary>
        /// <param name="configuration">the configuration to use for the local GUS execution.</param>
        void SetSlaveConfiguration(GusConfiguration configuration);

        /// <summary>
        /// Sets the GUS configuration for a given GUS.
        /// </summary>
        /// <param name="gusId">the identifier of the GUS for which the configuration should be set</param>
        /// <param name="configuration">the configuration to use for the specified GUS execution.</param>
        void SetSlaveConfiguration(string gusId, GusConfiguration configuration);

        /// <summary>
        /// Called by the master to ask for an update patch on the specified slaves.
        /// </summary>
        /// <param name="slaves">the information about the slaves to update</param>
        /// <returns>
        /// an awaitable task.
        /// </returns>
        Task Update(SlavesUpdateInformation slaves);

        /// <summary>
        /// Gets the update results.
        /// </summary>
        /// <param name="callbackId">a temporary and unique GUID that identify the master request and
        /// that will be used to route results to the right destination on the master.</param>
        /// <param name="uniqueIdentifier">the identifier of the anticipated update result.</param>
        void GetUpdateResults(Guid callbackId, string uniqueIdentifier);
    }
}
