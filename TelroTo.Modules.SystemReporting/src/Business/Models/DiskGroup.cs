/*
 * Pairs a sequence of EncoderStats with a sequence of ArchiverDiskStats, and nothing here matches
 * one to the other.
 */
using System.Collections.Generic;

namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class DiskGroup
    {
        public IEnumerable<EncoderStats> EncoderStats { get; set; }
        public IEnumerable<ArchiverDiskStats> ArchiverDiskStats { get; set; }
    }
}
