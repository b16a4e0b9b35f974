using System;
using System.Linq;
using System.Xml.Linq;
using TelroTo.Common;

namespace TelroTo.Business.Model.Serialization.MasterGusParameters.V2
{
    /// <summary>
    /// Representation of a slave in the network.
    /// A slave can either be a server or a workstation.
    /// </summary>
    public class SlaveConfiguration
    {
        private string _identifier;
        private XElement _xElement;

        #region Properties

        /// <summary>
        /// Gets or sets the unique identifier of this slave.
        /// </summary>
        public string Identifier
        {
            get
            {
                return _identifier;
            }
            set
            {
                // Stored upper-cased with the current culture, and null becomes empty, so the
                // getter never returns null. Example: "ws-01" is read back as "WS-01".
                _identifier = value == null ? string.Empty : value.ToUpper();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if this slave is representing the local machine.
        /// </summary>
        public bool IsLocal { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if this slave is the master.
        /// </summary>
        public bool IsMaster { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if this slave is considered as the main server.
        /// </summary>
        public bool IsMainServer { get; set; }

        /// <summary>
        /// Gets or sets the value indicating if this slave is unreachable.
        /// </summary>
        public bool IsUnreachable { get; set; }

        /// <summary>
        /// Gets or sets the value indicating the state of the slave (Ready, NotReady, etc.)
        /// </summary>
        public UpdateServiceState ServiceState { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of the slave. This identifier is periodically regenerated to handle cases such as IP change.
        /// </summary>
        public string UniqueIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the status message associated with the slave.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the ip or hostname to use when accessing this slave.
        /// </summary>
        public string Address { get; set; }

        #endregion Properties

        #region CTOR

        /// <summary>
        /// Empty contructor for serialization purpose.
        /// </summary>
        public SlaveConfiguration()
        { }

        /// <summary>
        /// Default constructor to create slave from an XML element.
        /// </summary>
        /// <param name="xElement"></param>
        public SlaveConfiguration(XElement xElement)
        {
            // A null element is allowed. Every setter then defaults, Identifier ends up empty and
            // SuccessfullyDeserialized returns false.
            _xElement = xElement;

            // SetIdentifier must run before SetAddress, which falls back to the already
            // upper-cased Identifier.
            SetIdentifier();
            SetIsLocal();
            SetIsMaster();
            SetIsMainServer();
            SetIsUnreachable();
            SetServiceState();
            SetUniqueIdentifier();
            SetErrorMessage();
            SetAddress();
        }

        #endregion CTOR

        #region Private methods

        private void SetIdentifier()
        {
            try
            {
                string id = _xElement.Elements("Identifier").FirstOrDefault().Value;
                Identifier = id;
            }
            catch
            {
                Identifier = "";
            }
        }

        /// <summary>
        /// A missing element or any text other than true or false gives false. IsMaster,
        /// IsMainServer and IsUnreachable follow the same rule.
        /// </summary>
        private void SetIsLocal()
        {
            try
            {
                bool isLocal = bool.Parse(_xElement.Elements("IsLocal").FirstOrDefault().Value);
                IsLocal = isLocal;
            }
            catch
            {
                IsLocal = false;
            }
        }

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

        private void SetIsMainServer()
        {
            try
            {
                bool isMainServer = bool.Parse(_xElement.Elements("IsMainServer").FirstOrDefault().Value);
                IsMainServer = isMainServer;
            }
            catch
            {
                IsMainServer = false;
            }
        }

        private void SetIsUnreachable()
        {
            try
            {
                bool isUnreachable = bool.Parse(_xElement.Elements("IsUnreachable").FirstOrDefault().Value);
                IsUnreachable = isUnreachable;
            }
            catch
            {
                IsUnreachable = false;
            }
        }

        private void SetServiceState()
        {
            try
            {
                UpdateServiceState serviceState;
                // Unrecognised text gives Unknown, as does a missing element through the catch.
                // TryParse is case-sensitive and accepts numeric text.
                var successfulParse = Enum.TryParse(_xElement.Elements("ServiceState").FirstOrDefault().Value, out serviceState);
                if (successfulParse)
                {
                    ServiceState = serviceState;
                }
                else
                {
                    ServiceState = UpdateServiceState.Unknown;
                }
            }
            catch
            {
                ServiceState = UpdateServiceState.Unknown;
            }
        }

        private void SetUniqueIdentifier()
        {
            try
            {
                // A missing element gives an empty string. Present text is kept as is, without
                // upper-casing.
                string uniqueIdentifier = _xElement.Elements("UniqueIdentifier").FirstOrDefault().Value;
                UniqueIdentifier = uniqueIdentifier;
            }
            catch
            {
                UniqueIdentifier = "";
            }
        }

        private void SetErrorMessage()
        {
            try
            {
                string errorMessage = _xElement.Elements("ErrorMessage").FirstOrDefault().Value;
                ErrorMessage = errorMessage;
            }
            catch
            {
                ErrorMessage = "";
            }
        }

        private void SetAddress()
        {
            try
            {
                string address = _xElement.Elements("Address").FirstOrDefault().Value;
                Address = address;
                // A blank address falls back to the identifier. Example: Identifier "WS-01" with
                // an empty Address gives Address "WS-01". A given address keeps its original case.
                if (string.IsNullOrWhiteSpace(Address))
                {
                    Address = Identifier; // If not defined, use identifier
                }
            }
            catch
            {
                Address = Identifier; // If not defined, use identifier
            }
        }

        /// <summary>
        /// Validates if this instance contains at least an identifier aka machine name.
        /// </summary>
        /// <returns></returns>
        public bool SuccessfullyDeserialized()
        {
            // Whitespace-only identifiers fail too. The list setters drop every slave for which
            // this returns false.
            return !string.IsNullOrWhiteSpace(Identifier);
        }

        #endregion Private methods
    }
}
