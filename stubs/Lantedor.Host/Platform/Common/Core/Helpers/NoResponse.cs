// Stand-in for the host platform's answer of a request that returns nothing.
namespace Lantedor.Platform.Common.Core.Helpers
{
    public sealed class NoResponse
    {
    }
}
