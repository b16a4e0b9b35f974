// Stand-in for the host platform's trademarked names (members as the code names them). TTrademark answers a named id with its name.
namespace Lantedor.Sentinel.Resources
{
    public enum Trademark
    {
        Controller,
    }
}
