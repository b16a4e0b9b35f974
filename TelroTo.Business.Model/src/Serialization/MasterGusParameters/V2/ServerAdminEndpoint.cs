using System;
using System.Linq;
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.MasterGusParameters.V2
{
    /// <summary>
    /// How to communicate with SC Server Admin
    /// </summary>
    public class ServerAdminEndpoint
    {
        /// <summary>
        /// Element holding Port and Type, or null. A null element makes both setters fall back
        /// through their catch blocks.
        /// </summary>
        private readonly XElement _xElement;

        #region Properties

        /// <summary>
        ///  Gets or sets the port
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        ///  Gets or sets the connexion type
        /// </summary>
        public ServerAdminEndpointType Type { get; set; }

        /// <summary>
        /// Contructor for serialization purpose.
        /// </summary>
        public ServerAdminEndpoint()
        { }

        /// <summary>
        /// Default constructor to create a ServerAdminEndpoint from an XML element.
        /// </summary>
        /// <param name="xElement">xml containing the SC Server Admin parameters</param>
        public ServerAdminEndpoint(XElement xElement)
        {
            _xElement = xElement;

            SetPort();
            SetServerAdminEndpointType();
        }

        #endregion Properties

        #region Private methods

        private void SetPort()
        {
            // int.Parse throws before port is reassigned, so the catch still sees 4592. Zero or
            // negative values are also replaced. Example: "0" or "abc" gives 4592, "5000" gives
            // 5000.
            var port = 4592;
            try
            {
                port = int.Parse(_xElement.Elements("Port").FirstOrDefault().Value);

                Port = port > 0 ? port : 4592;
            }
            catch
            {
                Port = port; // Default port legacy port
            }
        }

        private void SetServerAdminEndpointType()
        {
            try
            {
                ServerAdminEndpointType endpointType;
                var successfulParse =
                    Enum.TryParse(_xElement.Elements("Type").FirstOrDefault().Value.ToString(), out endpointType);

                // Present but unrecognised text gives None, while a missing element or endpoint
                // gives Legacy through the catch. TryParse here is case-sensitive and also accepts
                // numeric text.
                Type = successfulParse ? endpointType : ServerAdminEndpointType.None;
            }
            catch
            {
                Type = ServerAdminEndpointType.Legacy; // Legacy default
            }
        }
        #endregion Private methods
    }
}
