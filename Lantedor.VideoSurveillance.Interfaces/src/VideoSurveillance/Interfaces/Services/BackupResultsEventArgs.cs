using System;
using System.Collections.Generic;

using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Arguments for a <see cref="BackupResults"/> event.
    /// </summary>
    public sealed class BackupResultsEventArgs : EventArgs
    {
        /// <summary>
        /// Gets collection of information about backup archives.
        /// </summary>
        public IList<ArchiveInfo> ArchiveInfos { get; private set; }
    
        /// <summary>
        /// Gets the Completion Results
        /// </summary>
        public ReportQueryCompletedEventArgs CompletionResults { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BackupResultsEventArgs" /> class.
        /// </summary>
        public BackupResultsEventArgs(IEnumerable<ArchiveInfo> archiveInfos, ReportQueryCompletedEventArgs e)
        {
            // The archive infos are copied into a new list, so later changes to the source do not
            // show here. Passing a null archiveInfos throws.
            ArchiveInfos = new List<ArchiveInfo>(archiveInfos);
            CompletionResults = e;
        }
    }
}
