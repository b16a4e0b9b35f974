/*
 * Finds free port numbers in an inclusive range [min, max], given the ports in use.
 * FindAvailablePortRanges lists the gaps between used ports, and the other finders pick the lowest
 * gap that is large enough. ArePortRangesOverlapping checks a set of PortRange values against each
 * other.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Archiver.Common
{
    public static class PortAllocator
    {
        public static PortRange? FindFirstAvailablePortRange(IEnumerable<int> usedPorts, int size, int min = 0, int max = 65535)
        {
            // size must be from 1 to max - min; any other value throws ArgumentException.
            if (size <= 0 || size > max - min)
            {
                throw new ArgumentException(nameof(size));
            }

            var portRanges = FindAvailablePortRanges(usedPorts, min, max).Where(r => r.Size >= size).ToArray();

            if (portRanges.Any())
            {
                var range = portRanges.First();
                // Takes the first size ports of the lowest fitting gap: a gap of [1000, 1099] with
                // size 10 gives [1000, 1009].
                return new PortRange(range.Start, range.Start + size - 1);
            }

            return null;
        }

        /// <summary>
        /// Returns null when every port in [min, max] is in use.
        /// </summary>
        public static int? FindFirstAvailablePort(IEnumerable<int> usedPorts, int min = 0, int max = 65535)
        {
            return FindFirstAvailablePortRange(usedPorts, 1, min, max)?.Start;
        }

        public static IEnumerable<PortRange> FindAvailablePortRanges(IEnumerable<int> usedPorts, int min = 0, int max = 65535)
        {
            var start = min;
            // Used ports are sorted and clipped to [min, max]. The result is lazy, so usedPorts is
            // read only when the ranges are enumerated. Duplicates do no harm, because a repeated
            // port is never above start. Example: used {3, 5} with min 0 and max 9 yields [0, 2],
            // [4, 4] and [6, 9].
            foreach (var usedPort in usedPorts.OrderBy(p => p).SkipWhile(p => p < min).TakeWhile(p => p <= max))
            {
                if (usedPort > start)
                {
                    yield return new PortRange(start, usedPort - 1);
                }

                start = usedPort + 1;
            }

            // The gap after the last used port, up to max.
            if (start <= max)
            {
                yield return new PortRange(start, max);
            }
        }

        /// <summary>
        /// Check if a list PortRange is overlapping each other.
        /// </summary>
        /// <remarks>inspired by: https://stackoverflow.com/questions/2921407/test-if-multiple-ranges-overlap-each-other</remarks>
        /// <param name="portRanges">Range of ports to check</param>
        /// <returns>True if any of the ranges are in conflict, false otherwise</returns>
        public static bool ArePortRangesOverlapping(IEnumerable<PortRange> portRanges)
        {
            var edges = portRanges.SelectMany(portRange => new[] { (Port: portRange.Start, Start: true), (Port: portRange.End, Start: false) })
                                  .OrderBy(s => s.Port)
                                  .ThenBy(s => !s.Start ? 1 : 0); // It is important to make sure we process ranges with the same boundary so start comes before end

            bool inOverlappingRange = false;

            foreach (var edge in edges)
            {
                // A start edge while already inside a range means two ranges overlap. Because
                // starts sort before ends on the same port, [1, 5] and [5, 8] count as
                // overlapping.
                if (edge.Start)
                {
                    if (inOverlappingRange)
                    {
                        return true;
                    }

                    inOverlappingRange = true;
                }
                else
                {
                    inOverlappingRange = false;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Inclusive on both ends: [5, 5] has Size 1 and enumerates the single port 5.
    /// </summary>
    public struct PortRange : IEnumerable<int>
    {
        public int Start { get; set; }

        public int End { get; set; }

        public int Size => End - Start + 1;

        public PortRange(int start, int end)
        {
            Start = start;
            End = end;
        }

        public IEnumerator<int> GetEnumerator()
        {
            for (int i = Start; i <= End; i++)
            {
                yield return i;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return $"[{Start}, {End}]";
        }

        public override int GetHashCode()
        {
            // The hash comes from the "[Start, End]" text, so equal bounds give equal hashes.
            return ToString().GetHashCode();
        }
    }
}
