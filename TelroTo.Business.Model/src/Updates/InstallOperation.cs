/*
 * Operation subtype marking an installation step, with no members of its own.
 */
namespace TelroTo.Business.Model.Updates
{
    public class InstallOperation : Operation
    {
    }
}
