// Stand-in for the host platform's ids of the product's legal and version texts (read through TTrademark or
// TLanguage, which give the id's name here).
namespace Lantedor.Sentinel.Resources
{
    public enum StringId
    {
        Copyright,
        Patent,
        PatentLink,
        SecurityCenterCompact,
        TagVersion
    }
}
