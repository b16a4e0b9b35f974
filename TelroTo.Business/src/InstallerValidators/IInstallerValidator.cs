/*
 * Declares one validation call that takes a display-name regex string and returns
 * InstallationValidations.
 */
using TelroTo.Business.Model;
// ReSharper disable UnusedMemberInSuper.Global

namespace TelroTo.Business.InstallerValidators
{
    public interface IInstallerValidator
    {
        InstallationValidations Validate(string displayNameRegex);
    }
}
