// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the features of a map engine, all on or all off.
namespace Lantedor.Mapping.Interface
{
    public class MapEngineFeaturesSet : IMapEngineFeaturesSet
    {
        public MapEngineFeaturesSet(bool allFeatures)
        {
            AllFeatures = allFeatures;
        }

        public bool AllFeatures { get; }
    }
}
