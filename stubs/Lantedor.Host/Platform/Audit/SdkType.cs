// Stand-in for the host platform's audit library: the kind of entity an audited property belongs to.
namespace Lantedor.Platform.Audit
{
    public enum SdkType
    {
        Role
    }
}
