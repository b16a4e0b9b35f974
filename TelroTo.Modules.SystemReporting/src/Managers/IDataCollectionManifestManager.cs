/*
 * Declares a signature check on a signed file at a given path.
 */
using TelroTo.Common.Logging;

namespace TelroTo.Modules.SystemReporting.Managers
{
    public interface IDataCollectionManifestManager
    {
        void ValidateSignature(string signedFilePath);
    }
}
