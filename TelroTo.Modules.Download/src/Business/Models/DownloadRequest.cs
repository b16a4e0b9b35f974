/*
 * Base download request, identified by a Guid that is new for each instance. It starts in state
 * None/None with no progress, an empty error list and the UTC time of creation, which request
 * cleanup ages against.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model;

namespace TelroTo.Modules.Download.Business.Models
{
    public class DownloadRequest : IIdentifiable<Guid, DownloadRequest>
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public DownloadState State { get; set; } = new DownloadState(DownloadStatus.None, DownloadResult.None, null);
        public IList<DownloadErrorCode> ErrorCodes { get; set; } = new List<DownloadErrorCode>();
        public Download Download { get; set; }
        public DateTime Timestamp { get; set; } = DateTime.UtcNow;
        public Guid GetId()
        {
            return Id;
        }

        public bool IdEquals(Guid id)
        {
            return Id == id;
        }

        /// <summary>
        /// Equality is by Id only, and other must not be null.
        /// </summary>
        public bool IdEquals(DownloadRequest other)
        {
            return Id == other.GetId();
        }
    }
}
