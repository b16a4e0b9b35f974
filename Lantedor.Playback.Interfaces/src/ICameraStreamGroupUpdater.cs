using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces
{
    /// <summary>
    /// Each call takes a batch of assignments or transfers and returns a list of cameras.
    /// </summary>
    public interface ICameraStreamGroupUpdater
    {
        Task<IReadOnlyList<Camera>> AssignStreamGroupIds(IReadOnlyList<StreamGroupIdAssignment> assignments);

        /// <summary>
        /// A transfer names its target by CameraId, not by stream group id.
        /// </summary>
        Task<IReadOnlyList<Camera>> TransferStreamGroupIds(IReadOnlyList<StreamGroupIdTransfer> transfers);

        /// <summary>
        /// Finds all cameras in the archiver role whose stream group ID has changed.
        /// This should only happen when ExO Archiver or ACCA are updated between two versions using
        /// different NTP implementations (e.g. TimeBoss and Windows Time service).
        /// </summary>
        /// <param name="announcedArchiverCameras">The archiver cameras announced by the archiver role</param>
        /// <returns>All local cameras assigned to an archiver that has a mismatching stream group ID</returns>
        Task<IReadOnlyCollection<Camera>> FindMismatchedArchiverCameras(IReadOnlyCollection<Camera> announcedArchiverCameras);
    }
}
