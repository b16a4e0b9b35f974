// Stand-in for the host platform's moment a service domain loads its services (the tree's own values: compiler numbering).
namespace Lantedor.ServiceModel
{
    public enum LoadingStrategyType
    {
        LoadOnStart,
    }
}
