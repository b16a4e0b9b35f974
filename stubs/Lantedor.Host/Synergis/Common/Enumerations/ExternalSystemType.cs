// Stand-in for the host platform's kinds of external system a role connects.

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ExternalSystemType
    {
        None = 0,
        GenericExternalSystem,
        Partition,
        Omnicast,
        Software,
        VideoMagix,
        FederatedDirectory,
        MicrosoftActiveDirectory,
        Federation,
        Unknown,
        CloudConnector,
        CloudManager,
        SCCloud,
        CardholderManagement,
        AVSSBND,
        AVSSERVER,
        VISIONTASKMANAGER,
        SPECALERT,
        DIRECTORYSERVER,
        FAFNEXT,
        RouterService,
        GenericServer,
        NotSpecified,
        Communicator,
    }
}
