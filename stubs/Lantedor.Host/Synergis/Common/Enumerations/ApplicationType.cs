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
        EdgeConfigurator,
        EdgeConfiguratorService,
        EdgeConfiguratorServiceConfig,
        EmbeddedWorkspace,
        ExternalWorkspace,
        InteractiveClient,
        AdministratorAndInteractive,
        SynergisCompact,
        SynergisCompactInteractive,
        SecurityDeskHtmlHost,
        ControlMonitor,
        ControlConfig,
        ControlClient,
        Command
    }
}
