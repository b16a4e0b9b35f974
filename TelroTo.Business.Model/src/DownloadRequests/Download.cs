/*
 * Describes one downloadable file: its integer id, name, gpack type, size, URL and timestamp.
 * DownloadRequest holds one of these as its payload.
 */
using System;
using TelroTo.Business.Model.Gpacks;

namespace TelroTo.Business.Model.DownloadRequests
{
    public class Download
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public GpackType Type { get; set; }

        public long FileSize { get; set; }

        public string DownloadUrl { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
