/*
 * Contract for master settings held as properties, with whole-object Save and Load and a Change
 * event. Most properties also have a per-field SaveX method that takes one new value and returns a
 * bool. IsMaster and MaxRequestForwards have no per-field Save method, so they are set only
 * through their setters.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model.Helpers;

namespace TelroTo.Business.Model
{
    public interface IMasterGusParameters
    {
        bool IsMaster { get; set; }

        IEnumerable<ServerAddress> ServerAddresses { get; set; }

        string SecurityCenterDirectory { get; set; }

        string ServerAdminPassword { get; set; }

        /// <summary>
        /// Maintenance has no setter here, unlike the other properties.
        /// </summary>
        Maintenance Maintenance { get; }

        bool MasterRechecked { get; set; }

        ServerAdminEndpoint ServerAdminEndpoint { get; set; }

        bool IsScGusIntegrationDisabled { get; set; }

        string ServerAdminWebToken { get; set; }

        bool UseMainAsProxy { get; set; }

        int MaxRequestForwards { get; set; }

        bool Save();

        void Load();

        bool SaveServerAddresses(IEnumerable<ServerAddress> serverAddresses);

        bool SaveSecurityCenterDirectory(string directory);

        bool SaveServerAdminPassword(string encryptedCredentials);

        bool SaveMaintenanceSchedule(WeeklySchedule schedule);

        /// <summary>
        /// The hour count is nullable, so null is an accepted argument.
        /// </summary>
        bool SaveMaintenanceDelay(int? numberOfHours);

        bool SaveMaintenanceUpdatesDetected(bool maintenanceDetected);

        bool SaveMasterMaintenanceRunning(bool maintenanceRunning);

        bool SaveMasterRechecked(bool masterRechecked);

        bool SaveServerAdminEndpoint(ServerAdminEndpoint serverAdminEndpoint);

        bool SaveIsScGusIntegrationDisabled(bool isScGusIntegrationDisabled);

        bool SaveUseMainAsProxy(bool useMainAsProxy);

        bool SaveServerAdminWebToken(string serverAdminWebToken);

        event EventHandler Change;
    }
}
