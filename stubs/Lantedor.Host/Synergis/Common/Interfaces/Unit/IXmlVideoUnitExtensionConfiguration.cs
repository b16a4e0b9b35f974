// Stand-in for the host platform's specific configuration of a video unit extension.
namespace Lantedor.Synergis.Common.Interfaces.Unit
{
    public interface IXmlVideoUnitExtensionConfiguration
    {
        int DiscoveryPort { get; set; }
    }
}
