using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Configurations
{
    public class UpdaterServiceConfigurationManager : ConfigurationManager, IUpdaterServiceConfigurationManager
    {
        private readonly ILoggerHelper m_logger;

        #region Constructors

        public UpdaterServiceConfigurationManager(ILogHelperFactory logHelperFactory)
        {
            m_logger = logHelperFactory.CreateLoggerHelper("UpdaterServiceConfigurationManager");
        }

        #endregion

        #region IUpdaterServiceConfigurationManager Members

        /// <summary>
        /// The username and password are escaped, and other keys pass through as they are. Only the
        /// keys are logged, never the values.
        /// </summary>
        public IEnumerable<string> GetAdditionnalInformation()
        {
            var additionalInformation = new Dictionary<string, string>();

            foreach (var kvp in m_additionnalInformation)
            {
                if (kvp.Key == "GUS_SERVICEUSERNAME")
                {
                    var additionalInformationItem = GetServiceUsernameAdditionalInformation(kvp);
                    additionalInformation.Add(additionalInformationItem.Key, additionalInformationItem.Value);
                }
                else if (kvp.Key == "GUS_SERVICEPASSWORD")
                {
                    var additionalInformationItem = GetServiceUserPasswordAdditionalInformation(kvp);
                    additionalInformation.Add(additionalInformationItem.Key, additionalInformationItem.Value);
                }
                else
                {
                    additionalInformation.Add(kvp.Key, kvp.Value);
                }
            }

            m_logger.TraceInformation(CommonResources.STE_LOG_RETURNING_GUS_INSTALLER_OPTIONS, string.Join(", ", additionalInformation.Keys));
            return GetFormattedAdditionnalInformation(additionalInformation);
        }

        /// <summary>
        /// The stored options are cleared first. Validation then stores only the username and
        /// password keys. If validation fails, everything is cleared again, so no partial
        /// credentials remain.
        /// </summary>
        public override void SetAdditionnalInformation(IDictionary<string, string> additionnalInformation)
        {
            m_additionnalInformation.Clear();

            if (!ValidateAdditionnalInformation(additionnalInformation))
            {
                m_logger.TraceError(CommonResources.STE_LOG_SERVICE_USERNAME_INVALID);
                m_additionnalInformation.Clear();
            }
        }

        #endregion

        #region Protected & Private Methods

        protected override KeyValuePair<string, string> GetServiceUsernameAdditionalInformation(KeyValuePair<string, string> kvp)
        {
            string value = GetSpaceEscapedAdditionalInformation(kvp.Value);

            return new KeyValuePair<string, string>(kvp.Key, value);
        }

        /// <summary>
        /// The first replace turns each \" into four backslashes and a quote. The second then turns
        /// every quote, including those just made, into \\\"\\\". For example, a"b becomes
        /// a\\\"\\\"b. After wrapping it becomes \\\"a\\\"\\\"b\\\".
        /// </summary>
        protected override KeyValuePair<string, string> GetServiceUserPasswordAdditionalInformation(KeyValuePair<string, string> kvp)
        {
            string value = kvp.Value;
            // While installing the GUS service, the same variable value set by the user is substituted multiple times during the installation process
            // down the line. This termed "argument unescaping", it goes over the string twice substituting the built-in variables `\\` -> `\` and `\"` -> `"`.
            // Once those are substituted. The byte code interpreter of the installer engine replaces the variables and executes the code.
            // WixCA exposes a public member that allows the code to access the variable data TLB exposed as a property of an instance of the CustomActionData
            // class, which is set to perform only `\\` -> `\` substitution at this state. The number of interpretations a string undergoes before it is substituted
            // has directly consequences on the way it has to be interpreted when accessed. Hence, the below code is maintained outside of the custom action
            // `SetGusServiceCredentialsVerifyingSvcUrl` to prevent a breaking change in the function when the settings are accessed.
            value = value.Replace("\\\"", "\\\\\\\\\"").Replace("\"", "\\\\\\\"\\\\\\\"");
            value = GetSpaceEscapedAdditionalInformation(value);

            return new KeyValuePair<string, string>(kvp.Key, value);
        }
        
        /// <summary>
        /// Wraps a value with \\\" on each side. For example, pw becomes \\\"pw\\\". A value that
        /// is empty or only whitespace is left unchanged.
        /// </summary>
        private string GetSpaceEscapedAdditionalInformation(string str)
        {
            string value = str;

            // Add unnecessary escape characters to double quotes (more than programmatically
            // necessary) to protect against action data content manipulations when WIXCA is passed the
            // TLB string data as arguments. This eliminates the effort to figure out the nested
            // level down the line.
            // Adding space to a blank string breaks the the service account validation method which
            // looks for available user with empty username and password on blank username
            // substitution.
            if (value.Trim() != string.Empty)
            {
                value = @"\\\""" + value + @"\\\""";
            }

            return value;
        }

        /// <summary>
        /// Uses the GUS_SERVICEUSERNAME and GUS_SERVICEPASSWORD keys. This is also the step that
        /// stores them.
        /// </summary>
        internal bool ValidateAdditionnalInformation(IDictionary<string, string> additionnalInformation)
        {
            return IsServiceUsernameAndPasswordValid(additionnalInformation,
                                                     "GUS_SERVICEUSERNAME",
                                                     "GUS_SERVICEPASSWORD");
        }

        #endregion
    }
}
