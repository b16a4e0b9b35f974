// Stand-in for the host platform's trademark and legal text table. The product's texts are not in this tree:
// an id is answered with its name.
namespace Lantedor.Sentinel.Resources
{
    public static class TTrademark
    {
        public static string GetString(StringId id) => id.ToString();
    }
}
