// Stand-in for the host platform's text ids of the client library (members as the code names them; the product's numbers are not in this tree).

namespace Lantedor.Sentinel.Resources
{
    public enum ClientLibrarySentinelLanguageResources
    {
        BeNomadMap,
    }
}
