/*
 * Empty abstract base for the per-product records of installation details.
 */
namespace TelroTo.Business.Model.Installation
{
    public abstract class InstallationInformation
    {
    }
}
