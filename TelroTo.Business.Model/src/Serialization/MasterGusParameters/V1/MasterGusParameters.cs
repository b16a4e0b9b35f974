using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.MasterGusParameters.V1
{
    /// <summary>
    /// Represents the object that will be serialized/deserialized into the MasterGusParameters.xml file.
    /// This object holds the configuration of the Master and all the Slaves.
    /// </summary>
    public class MasterGusParameters
    {
        #region Private members

        /// <summary>
        /// Root element of the file, or null when the document is null or its root is not an
        /// unqualified MasterGusParameters element. In that case every setter catches the null
        /// reference and applies its default.
        /// </summary>
        private readonly XElement _xElement;

        #endregion Private members

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating if the current machine is a master.
        /// </summary>
        public bool IsMaster { get; set; }

        /// <summary>
        /// Gets or sets the Security Center's directory (ip or url).
        /// </summary>
        public string SecurityCenterDirectory { get; set; }

        /// <summary>
        /// Gets or sets the Server Admin password.
        /// </summary>
        public string ServerAdminPassword { get; set; }

        /// <summary>
        /// Gets or sets the list of the different servers.
        /// </summary>
        public List<SlaveConfiguration> Servers { get; set; }

        /// <summary>
        /// Gets or sets the list of the different workstations.
        /// </summary>
        public List<SlaveConfiguration> Workstations { get; set; }

        /// <summary>
        /// Gets or sets the list of the different workstations that are no longer detected.
        /// </summary>
        public List<SlaveConfiguration> UnreachableWorkstations { get; set; }

        /// <summary>
        /// Gets or sets the password that the slaves needs to know to communicate with the master.
        /// </summary>
        public string SlavePassword { get; set; }

        /// <summary>
        /// Gets or sets the name of the master from the slave perspective. The name can be 'localhost' since this computer is aware of its local name.
        /// </summary>
        public string MasterConnectionString { get; set; }

        /// <summary>
        /// Gets or set the maitenance to be done on the master.
        /// </summary>
        public Maintenance Maintenance { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if the master is aware of all the slaves.
        /// </summary>
        public bool MasterRechecked { get; set; }

        /// <summary>
        /// Gets or sets the name of the master in the network.
        /// </summary>
        public string MasterMachineName { get; set; }

        /// <summary>
        /// Gets or sets information on how to connect to SC Server Admin
        /// </summary>
        public ServerAdminEndpoint ServerAdminEndpoint { get; set; }

        #endregion Properties

        #region CTOR

        /// <summary>
        /// Empty contructor for serialization purpose.
        /// </summary>
        public MasterGusParameters()
        { }

        /// <summary>
        /// Contructor used when deserializing an xml.
        /// </summary>
        /// <param name="xDocument"></param>
        public MasterGusParameters(XDocument xDocument)
        {
            // A null document is accepted. Every property still gets its default, and lists and
            // Maintenance end up non-null.
            if (xDocument != null)
            {
                _xElement = xDocument.Elements("MasterGusParameters").FirstOrDefault();
            }
            
            // Each setter catches its own failures, so one bad element never stops the others from
            // being read.
            SetIsMaster();
            SetSecurityCenterDirectory();
            SetServerAdminPassword();
            SetServers();
            SetWorkstations();
            SetUnreachableWorkstations();
            SetSlavePassword();
            SetMasterConnectionString();
            SetMaintenance();
            SetMasterRechecked();
            SetMasterMachineName();
            SetServerAdminEndpoint();
        }

        #endregion CTOR

        #region Private methods

        /// <summary>
        /// bool.Parse accepts only "true" or "false" in any case. A missing element or other text
        /// gives false, as in SetMasterRechecked.
        /// </summary>
        private void SetIsMaster()
        {
            try
            {
                bool isMaster = bool.Parse(_xElement.Elements("IsMaster").FirstOrDefault().Value);
                IsMaster = isMaster;
            }
            catch
            {
                IsMaster = false;
            }
        }

        private void SetSecurityCenterDirectory()
        {
            try
            {
                var directory = _xElement.Elements("SecurityCenterDirectory").FirstOrDefault().Value;
                SecurityCenterDirectory = directory;
            }
            catch
            {
                // Used only when the element is missing. Empty text is kept as an empty string.
                SecurityCenterDirectory = "localhost";
            }
        }

        private void SetServerAdminPassword()
        {
            try
            {
                var serverAdminPassword = _xElement.Elements("ServerAdminPassword").FirstOrDefault().Value;
                ServerAdminPassword = serverAdminPassword;
            }
            catch
            {
                ServerAdminPassword = "";
            }
        }

        private void SetServers()
        {
            try
            {
                // A missing Servers element makes the loop throw on null, giving an empty list.
                // Entries without a non-blank identifier are skipped, and duplicates are kept.
                var servers = _xElement.Elements("Servers").FirstOrDefault();
                var slaveConfigurations = new List<SlaveConfiguration>();
                foreach (var xElemObject in servers.Elements("SlaveConfiguration"))
                {
                    var slaveConfiguration = new SlaveConfiguration(xElemObject);
                    if (slaveConfiguration.SuccessfullyDeserialized())
                    {
                        slaveConfigurations.Add(slaveConfiguration);
                    }
                }
                Servers = slaveConfigurations;
            }
            catch
            {
                Servers = new List<SlaveConfiguration>();
            }
        }

        private void SetWorkstations()
        {
            try
            {
                // Same rules as SetServers, applied to the Workstations element.
                var serverWorkstations = _xElement.Elements("Workstations").FirstOrDefault();
                var slaveConfigurations = new List<SlaveConfiguration>();
                foreach (var xElemObject in serverWorkstations.Elements("SlaveConfiguration"))
                {
                    var slaveConfiguration = new SlaveConfiguration(xElemObject);
                    if (slaveConfiguration.SuccessfullyDeserialized())
                    {
                        slaveConfigurations.Add(slaveConfiguration);
                    }
                }
                Workstations = slaveConfigurations;
            }
            catch
            {
                Workstations = new List<SlaveConfiguration>();
            }
        }

        private void SetUnreachableWorkstations()
        {
            try
            {
                // Same rules as SetServers, applied to the UnreachableWorkstations element.
                var serverWorkstations = _xElement.Elements("UnreachableWorkstations").FirstOrDefault();
                var slaveConfigurations = new List<SlaveConfiguration>();
                foreach (var xElemObject in serverWorkstations.Elements("SlaveConfiguration"))
                {
                    var slaveConfiguration = new SlaveConfiguration(xElemObject);
                    if (slaveConfiguration.SuccessfullyDeserialized())
                    {
                        slaveConfigurations.Add(slaveConfiguration);
                    }
                }
                UnreachableWorkstations = slaveConfigurations;
            }
            catch
            {
                UnreachableWorkstations = new List<SlaveConfiguration>();
            }
        }

        private void SetSlavePassword()
        {
            try
            {
                var slavePassword = _xElement.Elements("SlavePassword").FirstOrDefault().Value;
                SlavePassword = slavePassword;
            }
            catch
            {
                // Used only when the element is missing or the root is null. An element with empty
                // text keeps the empty string.
                SlavePassword = "97sX/JrBMmQH1uGJ4wpafC==";
            }
        }

        private void SetMasterConnectionString()
        {
            try
            {
                var masterConnectionString = _xElement.Elements("MasterConnectionString").FirstOrDefault().Value;
                // Missing, empty and whitespace text all fall back to this machine's name.
                // SecurityCenterDirectory instead keeps empty text.
                if (!string.IsNullOrWhiteSpace(masterConnectionString))
                {
                    MasterConnectionString = masterConnectionString;
                }
                else
                {
                    MasterConnectionString = Environment.MachineName;
                }
            }
            catch
            {
                MasterConnectionString = Environment.MachineName;
            }
        }

        private void SetMaintenance()
        {
            try
            {
                var xElem = _xElement.Elements("Maintenance").FirstOrDefault();
                // A missing element passes null, producing a Maintenance with all defaults rather
                // than a null property.
                Maintenance = new Maintenance(xElem);
            }
            catch
            {
                // Reached when the root is null. This gives the same all-default Maintenance.
                Maintenance = new Maintenance(null);
            }
        }

        private void SetMasterRechecked()
        {
            try
            {
                bool masterRechecked = bool.Parse(_xElement.Elements("MasterRechecked").FirstOrDefault().Value);
                MasterRechecked = masterRechecked;
            }
            catch
            {
                MasterRechecked = false;
            }
        }

        private void SetMasterMachineName()
        {
            try
            {
                // Same fallback as MasterConnectionString: missing or blank text gives
                // Environment.MachineName.
                var masterMachineName = _xElement.Elements("MasterMachineName").FirstOrDefault().Value;
                if (!string.IsNullOrWhiteSpace(masterMachineName))
                {
                    MasterMachineName = masterMachineName;
                }
                else
                {
                    MasterMachineName = Environment.MachineName;
                }
            }
            catch
            {
                MasterMachineName = Environment.MachineName;
            }
        }

        private void SetServerAdminEndpoint()
        {
            try
            {
                // A missing element passes null, giving port 4592 and the Legacy type. The catch
                // gives the same when the root is null.
                var xElem = _xElement.Elements("ServerAdminEndpoint").FirstOrDefault();
                ServerAdminEndpoint = new ServerAdminEndpoint(xElem);
            }
            catch
            {
                ServerAdminEndpoint = new ServerAdminEndpoint(null);
            }
        }

        #endregion Private methods
    }
}
