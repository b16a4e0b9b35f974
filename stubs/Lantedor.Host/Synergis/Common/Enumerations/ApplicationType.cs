// Stand-in for the host platform's kinds of client application (members as the code names them).

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ApplicationType
    {
        Unspecified = 0,
        SecurityDesk,
        ConfigTool,
        ConfigCmd,
        WebClient,
        Plan,
        Plan_G,
        SLC,
        SaaSClassic,
        Ufa,
        Unknown,
        Unsupported,
        Config,
        ConfigurationTool,
        OnlineConfigurationTool,
        Sentinel,
        SaasSecurityDesk,
        SaasConfigurationTool,
        SaasWorkspace,
        AdministratorAndInteractive,
        Command,
        ControlClient,
        ControlConfig,
        ControlMonitor,
        EdgeConfigurator,
        EdgeConfiguratorService,
        EdgeConfiguratorServiceConfig,
        EmbeddedWorkspace,
        ExternalWorkspace,
        InteractiveClient,
        SynergisCompact,
        SynergisCompactInteractive,
        SecurityDeskHtmlHost,
        Main,
        MinimalMain,
    }
}
