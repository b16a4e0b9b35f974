// Stand-in for the host platform's service that checks an upgrade package for an Axis access control unit.
namespace Lantedor.AccessControl.Interfaces.Services
{
    public interface IAxisUnitUpgradeService
    {
        /// <summary>Whether the package file suits the unit of that model and versions, and whether it upgrades the firmware.</summary>
        AxisUpgradePackageValidationResult ValidatePackage(string packagePath, string model, string firmwareVersion, string platformVersion);
    }
}
