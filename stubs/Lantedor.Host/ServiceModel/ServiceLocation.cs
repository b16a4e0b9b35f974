// Stand-in for the host platform's names of the places services are published at (the tree's own: each its own name).
namespace Lantedor.ServiceModel
{
    public static class ServiceLocation
    {
        public const string VertXEncryptionService = nameof(VertXEncryptionService);
    }
}
