using System;
using System.Collections.Generic;
using TelroTo.Common;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// Security Center information object.
    /// </summary>
    public class SecurityCenterInformation
    {
        /// <summary>
        /// Gets or sets the Security Center system identifier.
        /// </summary>
        public string SystemId { get; set; }

        /// <summary>
        /// Gets or sets the Security Center system identifier hash.
        /// </summary>
        /// <value>
        /// The hashed system identifier
        /// </value>
        public string SystemIdHash { get; set; }

        /// <summary>
        /// Gets or sets the Security Center password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the name of the SecurityCenter's directory.
        /// </summary>
        public string DirectoryName { get; set; }

        /// <summary>
        /// Gets or sets the id of the SecurityCenter's directory.
        /// </summary>
        public string DirectoryId { get; set; }

        /// <summary>
        /// Gets or sets the computed hash of directory ID.
        /// </summary>
        public string DirectoryIdHash { get; set; }

        /// <summary>
        /// Gets or sets the installed version of the directory.
        /// </summary>
        public Version DirectoryVersion { get; set; }

        /// <summary>
        /// Gets or sets the Security Center version.
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// Gets or sets the current mode of the shadow service.
        /// </summary>
        /// <value>
        /// The current security center mode.
        /// </value>
        public SecurityCenterMode SecurityCenterMode { get; set; }

        /// <summary>
        /// Gets or sets the default Security Center language code.
        /// </summary>
        public string SecurityCenterDefaultLanguage { get; set; }

        /// <summary>
        /// Gets or sets Security Center languages and their version.
        /// </summary>
        public Dictionary<string, int> SecurityCenterLanguageInfo { get; set; }

        /// <summary>
        /// Collection policy set by server.
        /// </summary>
        public CollectionPolicy CollectionPolicy { get; set; }
    }
}
