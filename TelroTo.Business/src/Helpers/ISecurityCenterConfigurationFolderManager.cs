namespace TelroTo.Business.Helpers
{
    /// <summary>Where Security Center keeps its configuration files (LantedorServer.gconfig, Directory.gconfig, Language.xml).</summary>
    public interface ISecurityCenterConfigurationFolderManager : ILantedorConfigurationFolderManager
    {
    }
}
