/*
 * Declares cleanup of pending update requests and legacy Gpack and updates-configuration
 * leftovers.
 */
namespace TelroTo.Business.Cleanup
{
    public interface ICoreCleanupBusiness
    {
        void CleanupUpdateRequest();

        void DeleteLegacyGpackSubFolder();

        void DeleteLegacyUpdatesConfig();
    }
}
