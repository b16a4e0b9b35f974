/*
 * Cache record for one downloaded gpack file, identified by an int Id. Timestamp starts as the UTC
 * time of creation and is what cache cleanup ages against.
 */
using System;
using TelroTo.Business.Model;

namespace TelroTo.Modules.Download.Business.Models
{
    public class Download : IIdentifiable<int, Download>
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime Timestamp { get; set; } = DateTime.UtcNow;
        public GpackType Type { get; set; }
        public long FileSize { get; set; }
        public string DownloadUrl { get; set; }
        public int GetId()
        {
            return Id;
        }

        public bool IdEquals(int id)
        {
            return Id == id;
        }

        /// <summary>
        /// Equality is by Id only, and other must not be null.
        /// </summary>
        public bool IdEquals(Download other)
        {
            return Id == other.GetId();
        }
    }
}
