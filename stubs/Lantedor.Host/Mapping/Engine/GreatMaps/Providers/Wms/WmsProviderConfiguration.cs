// Stand-in for the host platform's map engine library (Lantedor.Mapping.Engine.GreatMaps.Providers.Wms.WmsProviderConfiguration): the settings of a WMS map provider.
namespace Lantedor.Mapping.Engine.GreatMaps.Providers.Wms
{
    public class WmsProviderConfiguration
    {
    }
}
