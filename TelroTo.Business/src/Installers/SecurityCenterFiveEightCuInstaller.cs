    using TelroTo.Common.Scc.InstalledFeatures;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using TelroTo.Business.Exceptions;
    using TelroTo.Business.Exceptions.Faults;
    using TelroTo.Business.Helpers;
    using TelroTo.Business.Model;
    using TelroTo.Business.Model.Helpers;
    using TelroTo.Business.Model.Items;
    using TelroTo.Common;
    using TelroTo.Common.Constants;
    using TelroTo.Common.Exceptions;
    using TelroTo.Common.Exceptions.Faults;
    using TelroTo.Common.Helpers;
    using TelroTo.Common.Logging;
    using TelroTo.Common.Resources;

namespace TelroTo.Business.Installers
{
    /// <summary>Security Center cumulative updates from 5.8 on: installed the way the earlier ones are.</summary>
    public class SecurityCenterFiveEightCuInstaller : SecurityCenterCuInstaller
    {
        public SecurityCenterFiveEightCuInstaller(GpackItem gpackItem, IProcessManager processManager, IGpackManager gpackManager, IRegistryManager registryManager, ILogHelperFactory logHelperFactory,
            IScRestManager scRestManager, IUpdaterServiceParameters updaterServiceParameters, IInstallationInformationSerializer installationInformationSerializer,
            ISecurityCenterConfigurationFolderManager securityCenterConfigurationFolderManager)
            : base(gpackItem, processManager, gpackManager, registryManager, logHelperFactory, scRestManager, updaterServiceParameters, installationInformationSerializer, securityCenterConfigurationFolderManager)
        {
        }
    }
}
