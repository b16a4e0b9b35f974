/*
 * Event data for a change in a download request's progress, carrying only that request's Guid.
 */
using System;

namespace TelroTo.Modules.Download.Events
{
    public class DownloadRequestProgressChanged : EventArgs
    {
        public Guid Id { get; }

        public DownloadRequestProgressChanged(Guid id)
        {
            Id = id;
        }
    }
}
