// Stand-in for the host's Lantedor.LicensePlateManagement.Interfaces.PlateReadInfo (a plate read, the event it belongs to and the key of its images).
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.LicensePlateManagement.Common.Images;
using Lantedor.Synergis.Common.Interfaces.AutoVu;

namespace Lantedor.LicensePlateManagement.Interfaces
{
    public class PlateReadInfo
    {
        protected PlateReadInfo(Guid id, DateTime timestamp, PlateRead plateRead)
        {
            Id = id;
            Timestamp = timestamp;
            PlateRead = plateRead;
        }

        /// <summary>The event (read or hit) whose images are asked for.</summary>
        public Guid Id { get; }

        public DateTime Timestamp { get; }

        public PlateRead PlateRead { get; }

        public virtual LprImageDataKey ImageKey => new LprImageDataKey(Id, Timestamp);

        public static PlateReadInfo New(PlateRead plateRead) => new PlateReadInfo(plateRead.Id, plateRead.Timestamp, plateRead);

        /// <summary>A hit's info: the hit's id and time, with its first plate read.</summary>
        public static PlateReadInfo New(Guid eventId, DateTime timestamp, IList<PlateRead> platesRead) => new PlateReadInfo(eventId, timestamp, platesRead?.FirstOrDefault());

        public override string ToString() => ImageKey.ToString();
    }
}
