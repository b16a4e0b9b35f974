// Stand-in for the host platform's trademark string table. The product's trademarks are not in this tree: an id is answered with its number.
using System.Globalization;

namespace Lantedor.Sentinel.Resources
{
    public static class TTrademark
    {
        public static string GetString(int resourceId) => resourceId.ToString(CultureInfo.InvariantCulture);
    }
}
