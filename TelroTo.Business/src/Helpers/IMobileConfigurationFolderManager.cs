namespace TelroTo.Business.Helpers
{
    /// <summary>Where Security Center Mobile keeps its configuration files.</summary>
    public interface IMobileConfigurationFolderManager : ILantedorConfigurationFolderManager
    {
    }
}
