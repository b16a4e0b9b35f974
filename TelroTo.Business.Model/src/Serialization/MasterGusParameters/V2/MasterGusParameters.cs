using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.MasterGusParameters.V2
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
        /// unqualified MasterGusParameters element. In that case every setter hits a null
        /// reference, catches it and applies its default.
        /// </summary>
        private readonly XElement _xElement;

        #endregion Private members

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating if the current machine is a master.
        /// </summary>
        public bool IsMaster { get; set; }

        /// <summary>
        /// Gets or sets the list of the servers (Directory, Archiver, Media Gateway) as configured in this service.
        /// </summary>
        public List<ServerAddress> ServerAddresses { get; set; }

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
        /// Gets or sets a value indicating if the master is aware of all the slaves.
        /// </summary>
        public bool MasterRechecked { get; set; }

        /// <summary>
        /// Gets or sets information on how to connect to SC Server Admin
        /// </summary>
        public ServerAdminEndpoint ServerAdminEndpoint { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if the integration with SC GUS is disabled.
        /// </summary>
        public bool IsScGusIntegrationDisabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if the machine with the lowest major and minor SC version should use the main machine as Proxy.
        /// </summary>
        public bool UseMainAsProxy { get; set; }
        
        /// <summary>
        /// Gets or sets the number of times that we can forward a request in case of timeout.
        /// </summary>
        public int MaxRequestForwards { get; set; }

        /// <summary>
        /// Gets or sets a value indicating which serializer version should be used when serializing this object.
        /// </summary>
        public int SerializerVersion { get; set; }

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
            // A null document is accepted. Every property still gets its default, and every list
            // property ends up non-null.
            if (xDocument != null)
            {
                _xElement = xDocument.Elements("MasterGusParameters").FirstOrDefault();
            }

            // Each setter catches its own failures, so one missing or malformed element never
            // stops the others from being read.
            SetIsMaster();
            SetServerAddresses();
            SetSecurityCenterDirectory();
            SetServerAdminPassword();
            SetServers();
            SetWorkstations();
            SetUnreachableWorkstations();
            SetMasterRechecked();
            SetServerAdminEndpoint();
            SetIsScGusIntegrationDisabled();
            SetUseMainAsProxy();
            SetMaxRequestForwards();
            SetSerializerVersion();
        }

        #endregion CTOR

        #region Private methods

        /// <summary>
        /// bool.Parse accepts only "true" or "false" in any case, with surrounding whitespace. A
        /// missing element or text such as "1" gives false. The same rule applies to every boolean
        /// setter below.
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

        private void SetServerAddresses()
        {
            try
            {
                var serverAddresses = new List<ServerAddress>();
                // A missing ServerAddresses element leaves the list empty without throwing. Only
                // the first such element is read.
                var serverAddressElement = _xElement.Elements("ServerAddresses").FirstOrDefault();
                if (serverAddressElement != null)
                {
                    foreach (var xElemObject in serverAddressElement.Elements("ServerAddress"))
                    {
                        var serverAddress = new ServerAddress(xElemObject);
                        // Entries whose address is null, empty or whitespace are dropped, so every
                        // kept entry carries an address.
                        if (!string.IsNullOrWhiteSpace(serverAddress.Address))
                        {
                            serverAddresses.Add(serverAddress);
                        }
                    }
                }
                
                ServerAddresses = serverAddresses;
            }
            catch
            {
                // If any entry throws while being read, the entries already collected are
                // discarded and the list is left empty.
                ServerAddresses = new List<ServerAddress>();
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
                // Used only when the element is missing. An element present with empty text keeps
                // the empty string rather than "localhost".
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
                // A missing password gives an empty string, never null.
                ServerAdminPassword = "";
            }
        }

        private void SetServers()
        {
            try
            {
                // A missing Servers element makes the loop throw on null, which yields an empty
                // list through the catch.
                var servers = _xElement.Elements("Servers").FirstOrDefault();
                var slaveConfigurations = new List<SlaveConfiguration>();
                foreach (var xElemObject in servers.Elements("SlaveConfiguration"))
                {
                    var slaveConfiguration = new SlaveConfiguration(xElemObject);
                    // Entries without a non-blank identifier are skipped. Duplicates are kept in
                    // file order.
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

        private void SetServerAdminEndpoint()
        {
            try
            {
                // When the element is missing, null is passed on and the endpoint falls back to
                // port 4592 and the Legacy type.
                var xElem = _xElement.Elements("ServerAdminEndpoint").FirstOrDefault();
                ServerAdminEndpoint = new ServerAdminEndpoint(xElem);
            }
            catch
            {
                // Reached when the root is null. This gives the same defaults as a missing
                // element.
                ServerAdminEndpoint = new ServerAdminEndpoint(null);
            }
        }

        private void SetIsScGusIntegrationDisabled()
        {
            try
            {
                bool isScGusIntegrationDisabled = bool.Parse(_xElement.Elements("IsScGusIntegrationDisabled").FirstOrDefault().Value);
                IsScGusIntegrationDisabled = isScGusIntegrationDisabled;
            }
            catch
            {
                IsScGusIntegrationDisabled = false;
            }
        }

        private void SetUseMainAsProxy()
        {
            try
            {
                bool useMainAsProxy = bool.Parse(_xElement.Elements("UseMainAsProxy").FirstOrDefault().Value);
                UseMainAsProxy = useMainAsProxy;
            }
            catch
            {
                UseMainAsProxy = false;
            }
        }

        private void SetMaxRequestForwards()
        {
            try
            {
                var uploadSizeEl = _xElement.Elements("MaxRequestForwards").FirstOrDefault();
                if (uploadSizeEl == null)
                {
                    MaxRequestForwards = 2;
                    return;
                }

                int converterVal;
                // Missing or non-integer text gives 2. Any parsed int is kept, including zero or
                // negatives. Example: "5" gives 5, "two" gives 2, "-1" gives -1.
                MaxRequestForwards = int.TryParse(uploadSizeEl.Value, out converterVal) ? converterVal : 2;
            }
            catch
            {
                MaxRequestForwards = 2;
            }
        }

        private void SetSerializerVersion()
        {
            try
            {
                // A missing or non-integer value gives 2, matching this class's V2 namespace.
                int val = int.Parse(_xElement.Elements("SerializerVersion").FirstOrDefault().Value);
                SerializerVersion = val;
            }
            catch
            {
                SerializerVersion = 2;
            }
        }

        #endregion Private methods
    }
}
