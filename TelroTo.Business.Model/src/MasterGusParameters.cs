/*
 * Keeps the main server's settings in memory and persists them through an injected serializer to a
 * fixed file in the updater service's program-data folder. Load either deserializes that file or
 * takes the serializer's defaults, then copies each stored value into this instance. Save hands
 * the whole instance to the serializer under a lock shared by every instance. Only after a
 * successful write does it raise Change. The setter-plus-Save helpers all go through Save, so they
 * share its result and its event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TelroTo.Business.Model.Helpers;
using TelroTo.Common.Constants;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// The main server's persisted settings (MasterGusParameters.xml). Every Save* method sets a
    /// value and then rewrites the whole file, and Load copies every stored value back into this
    /// instance.
    /// </summary>
    public class MasterGusParameters : IMasterGusParameters
    {
        /// <summary>
        /// Shared by all instances, so writes to the one file are serialised.
        /// </summary>
        private static readonly object Lock = new object();
        /// <summary>
        /// Used both ways: Load asks it for a parameters object, and Save passes this instance so
        /// the current in-memory values are what gets written.
        /// </summary>
        private readonly IMasterGusParametersSerializer _serializer;
        /// <summary>
        /// Never null: the constructor creates one and the Maintenance setter swaps a null for a
        /// fresh instance.
        /// </summary>
        private Maintenance m_maintenance;

        /// <summary>
        /// Raised only after the serializer returned without throwing, and on the thread that
        /// called Save, after the lock has been released.
        /// </summary>
        public event EventHandler Change;

        public MasterGusParameters(IMasterGusParametersSerializer serializer)
        {
            _serializer = serializer;
            m_maintenance = new Maintenance();
        }

        public bool IsMaster { get; set; }

        public IEnumerable<ServerAddress> ServerAddresses { get; set; } = new List<ServerAddress>();

        public string SecurityCenterDirectory { get; set; }

        public string ServerAdminPassword { get; set; }

        public List<SlaveConfiguration> Servers { get; set; } = new List<SlaveConfiguration>();

        public List<SlaveConfiguration> Workstations { get; set; } = new List<SlaveConfiguration>();

        public List<SlaveConfiguration> UnreachableWorkstations { get; set; } = new List<SlaveConfiguration>();

        public Maintenance Maintenance
        {
            get { return m_maintenance; }
            // Because of this swap, the maintenance Save* helpers can set members on Maintenance
            // without a null check.
            set { m_maintenance = value ?? new Maintenance(); }
        }

        public bool MasterRechecked { get; set; }

        public ServerAdminEndpoint ServerAdminEndpoint { get; set; }

        public bool IsScGusIntegrationDisabled { get; set; }

        /// <summary>
        /// The web token of the Server Admin session; it is not stored in the file.
        /// </summary>
        public string ServerAdminWebToken { get; set; }

        public bool UseMainAsProxy { get; set; }

        /// <summary>
        /// No Save* helper covers this value; it changes only through Load or by direct assignment
        /// before Save.
        /// </summary>
        public int MaxRequestForwards { get; set; }

        /// <summary>
        /// Static so the location is known without an instance: the program-data folder of the
        /// updater service combined with the constant file name.
        /// </summary>
        public static string GetParametersFilePath()
        {
            return Path.Combine(GlobalConstants.GetProgramDataFolderUpdaterService(), GlobalConstants.PROGRAM_DATA_MASTER_PARAMETERS_FILE);
        }

        /// <summary>
        /// Loads the stored values, or the serializer's defaults when there is no file yet.
        /// </summary>
        public void Load()
        {
            var path = GetParametersFilePath();
            // There is no try here, so an exception from Deserialize reaches the caller of Load
            // and leaves every property unchanged.
            var parameters = File.Exists(path) ? _serializer.Deserialize(path) : _serializer.GetDefaultMasterGusParameters();

            IsMaster = parameters.IsMaster;
            // The collections are taken as they come from the loaded object, replacing the empty
            // lists set by the initialisers.
            ServerAddresses = parameters.ServerAddresses;
            SecurityCenterDirectory = parameters.SecurityCenterDirectory;
            ServerAdminPassword = parameters.ServerAdminPassword;
            Servers = parameters.Servers;
            Workstations = parameters.Workstations;
            UnreachableWorkstations = parameters.UnreachableWorkstations;
            MasterRechecked = parameters.MasterRechecked;
            ServerAdminEndpoint = parameters.ServerAdminEndpoint;
            IsScGusIntegrationDisabled = parameters.IsScGusIntegrationDisabled;
            UseMainAsProxy = parameters.UseMainAsProxy;
            MaxRequestForwards = parameters.MaxRequestForwards;
            // The maintenance state and the web token live in memory only.
        }

        /// <summary>
        /// Writes the file; false when it could not be written (the serializer logs why).
        /// </summary>
        public virtual bool Save()
        {
            // Any exception during the write, from I/O to serialization, becomes a false result,
            // and Change is then not raised.
            try
            {
                // The lock only orders writes; setters take no lock, so a property changed on
                // another thread during Serialize may or may not be in the file.
                lock (Lock)
                {
                    _serializer.Serialize(this, GetParametersFilePath());
                }
            }
            catch (Exception)
            {
                return false;
            }

            // Outside the try, so an exception thrown by a handler reaches the caller instead of
            // being turned into false.
            Change?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Like every helper below, the new value is assigned before Save, so it stays in memory
        /// even when the write fails and the method returns false.
        /// </summary>
        public bool SaveServerAddresses(IEnumerable<ServerAddress> serverAddresses)
        {
            ServerAddresses = serverAddresses;
            return Save();
        }

        public bool SaveSecurityCenterDirectory(string directory)
        {
            SecurityCenterDirectory = directory;
            return Save();
        }

        public bool SaveServerAdminPassword(string encryptedCredentials)
        {
            ServerAdminPassword = encryptedCredentials;
            return Save();
        }

        public bool SaveMaintenanceSchedule(WeeklySchedule schedule)
        {
            // Changes the existing Maintenance object in place rather than replacing it.
            Maintenance.Schedule = schedule;
            return Save();
        }

        public bool SaveMaintenanceDelay(int? numberOfHours)
        {
            Maintenance.NumberOfDelayedHours = numberOfHours;
            return Save();
        }

        public bool SaveMaintenanceUpdatesDetected(bool maintenanceDetected)
        {
            Maintenance.UpdatesDetected = maintenanceDetected;
            return Save();
        }

        public bool SaveMasterMaintenanceRunning(bool maintenanceRunning)
        {
            Maintenance.MasterMaintenanceRunning = maintenanceRunning;
            return Save();
        }

        public bool SaveMasterRechecked(bool masterRechecked)
        {
            MasterRechecked = masterRechecked;
            return Save();
        }

        public bool SaveServerAdminEndpoint(ServerAdminEndpoint serverAdminEndpoint)
        {
            ServerAdminEndpoint = serverAdminEndpoint;
            return Save();
        }

        public bool SaveIsScGusIntegrationDisabled(bool isScGusIntegrationDisabled)
        {
            IsScGusIntegrationDisabled = isScGusIntegrationDisabled;
            return Save();
        }

        public bool SaveUseMainAsProxy(bool useMainAsProxy)
        {
            UseMainAsProxy = useMainAsProxy;
            return Save();
        }

        public bool SaveServerAdminWebToken(string serverAdminWebToken)
        {
            // The token is kept in memory, and the whole file is still rewritten.
            ServerAdminWebToken = serverAdminWebToken;
            return Save();
        }
    }
}
