// Stand-in for the host platform's file size value (bytes, with conversions to binary units).
using System;

namespace Lantedor.Synergis.Common.BusinessObjects
{
    public struct FileSize : IComparable<FileSize>
    {
        private const double Megs = 1024d * 1024, Gigs = Megs * 1024, Tera = Gigs * 1024;

        private FileSize(long bytes)
        {
            Bytes = bytes;
        }

        public long Bytes { get; }

        public double TotalMegs => Bytes / Megs;

        public double TotalGigs => Bytes / Gigs;

        public double TotalTera => Bytes / Tera;

        public static FileSize FromBytes(long bytes) => new FileSize(bytes);

        public static FileSize FromGigs(double gigs) => new FileSize((long)(gigs * Gigs));

        public int CompareTo(FileSize other) => Bytes.CompareTo(other.Bytes);

        public static bool operator >(FileSize left, FileSize right) => left.Bytes > right.Bytes;

        public static bool operator <(FileSize left, FileSize right) => left.Bytes < right.Bytes;

        public override string ToString() => $"{Bytes} B";
    }
}
