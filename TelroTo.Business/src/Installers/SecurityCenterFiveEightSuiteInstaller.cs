using Lantedor.Diagnostics.Logging;
using TelroTo.Business.Configurations;
using TelroTo.Business.Helpers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Installation;
using TelroTo.Business.Model.Helpers;
using TelroTo.Business.Model.Items;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TelroTo.Business.Installers
{
    /// <summary>
    /// Security Center 5.8 and 5.9 suites (from 5.10 on, SecurityCenterFiveTenSuiteInstaller):
    /// installed the way the 5.6 suite is.
    /// </summary>
    public class SecurityCenterFiveEightSuiteInstaller : SecurityCenterFiveSixSuiteInstaller
    {
        public SecurityCenterFiveEightSuiteInstaller(GpackItem gpackItem, IProcessManager processManager, IGpackManager gpackManager, IRegistryManager registryManager, ISecurityCenterConfigurationManager securityCenterConfigurationManager,
            IScRestManager scRestManager, ILogHelperFactory logHelperFactory, IUpdaterServiceParameters updaterServiceParameters,
            IInstallationInformationSerializer installationInformationSerializer, ISecurityCenterConfigurationFolderManager securityCenterConfigurationFolderManager)
            : base(gpackItem, processManager, gpackManager, registryManager, securityCenterConfigurationManager, scRestManager, logHelperFactory, updaterServiceParameters,
                installationInformationSerializer, securityCenterConfigurationFolderManager)
        {
        }
    }
}
