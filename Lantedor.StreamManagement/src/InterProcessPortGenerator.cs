using Lantedor.Diagnostics.Logging;
using Lantedor.Net;
using Lantedor.Network;
using Lantedor.Streaming.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;
using System.Threading;
using static Lantedor.Diagnostics.Logging.EnabledLoggerExtensions;

namespace Lantedor.StreamManagement
{
    /// <summary>
    /// This class allows creation and management of range of integers shared between processes.
    /// To create and share a pool of integers simply call create a new <see cref="InterProcessIntAllocator"/>
    /// with the same range and name.
    /// </summary>
    public partial class InterProcessIntAllocator
    {
        private const ushort DefaultMinPort = 20000;
        private const ushort DefaultMaxPort = 25000;
        /// <summary>
        /// Any process that opens this name shares one counter, stored in a mapped int.
        /// </summary>
        private const string MiscMapName = "com.lantedor.SeaOtters.test_allocator";
        private static readonly ILogger s_logger = GlobalLogManager.GetClassLogger(typeof(InterProcessIntAllocator));
        public static readonly InterProcessIntAllocator MiscRange = new InterProcessIntAllocator(MiscMapName, DefaultMinPort, DefaultMaxPort);

        private readonly MemoryMappedFile m_mappedFile;
        private readonly MemoryMappedViewAccessor m_mappedView;
        private readonly IntPtr m_mapPtr;

        /// <summary>
        /// Access to the mapname of this allocator
        /// </summary>
        public string MapName { get; }

        public ushort MinPort { get; private set; }
        public ushort MaxPort { get; private set; }

        /// <summary>
        /// Initialize the <see cref="InterProcessIntAllocator"/> class with the specific name and range.
        /// If multiple processes uses the same name they are all sharing the same values. It's the
        /// responsibility of the using code to sync on this. Since only one port is given out at a given
        /// time - it's unlikely to have resource conflict.
        /// </summary>
        /// <param name="mapName">a specific name to share the range between processes</param>
        /// <param name="minPort">the minimum value to be generated</param>
        /// <param name="maxPort">the maximum value to be generated</param>
        public InterProcessIntAllocator(string mapName, ushort minPort, ushort maxPort)
        {
            // CreateOrOpen attaches to an existing counter of the same name, so its current value
            // is kept and not reset.
            m_mappedFile = CreateOrOpenSharedMap(mapName, sizeof(int));
            m_mappedView = m_mappedFile.CreateViewAccessor();
            // The raw pointer is valid only while m_mappedView is alive. Both are kept as fields
            // for that reason.
            m_mapPtr = m_mappedView.SafeMemoryMappedViewHandle.DangerousGetHandle();
            MapName = mapName;
            MinPort = minPort;
            MaxPort = maxPort;
            s_logger.Info?.Trace($"Map {MapName} created. Range [{MinPort}->{MaxPort}]");
        }

        /// <summary>
        /// Only this process's bounds change. Other processes on the same map keep their own
        /// ranges.
        /// </summary>
        public void UpdateRange(ushort minPort, ushort maxPort)
        {
            if (minPort > maxPort)
                throw new ArgumentOutOfRangeException(nameof(minPort), $"Min value must be lower than max ({minPort} > {maxPort})");

            s_logger.Info?.Trace($"{MapName} changed range from [{MinPort}->{MaxPort}] to [{minPort}->{maxPort}]");
            // Both branches end with the same values, and the assignment order makes no difference
            // here.
            if (minPort > MaxPort)
            {
                // Change order so we dont crash when min is higher than the previous max
                MaxPort = maxPort;
                MinPort = minPort;
                return;
            }
            MinPort = minPort;
            MaxPort = maxPort;
        }

        public ushort Pull()
        {
            var intsPulled = InternalPullRange(new SpinWait(), 1, 0);
            s_logger.Debug?.Trace($"{MapName} generated #{intsPulled.StringJoin(", ")}");
            return intsPulled[0];
        }

        public ushort[] PullRange(int amount)
        {
            // The limit is max minus min. For example, with 20000 to 25000, up to 5000 values can
            // be pulled, not 5001.
            if (amount <= 0 || amount > MaxPort - MinPort)
            {
                throw new ArgumentException($"{nameof(amount)} {amount} should be a positive value and smaller than maximum range!", nameof(amount));
            }

            var retVal = InternalPullRange(new SpinWait(), amount, 0);
            s_logger.Debug?.Trace($"{MapName} generated #{retVal.StringJoin(", ")}");
            return retVal;
        }

        /// <summary>
        /// Both bounds are inclusive. For example, 20000 to 20002 returns three values.
        /// </summary>
        private static ushort[] GetRange(int allocationStartBoundary, int allocationEndBoundary)
        {
            var retVal = new ushort[allocationEndBoundary - allocationStartBoundary + 1];
            int index = 0;

            for (int port = allocationStartBoundary; port <= allocationEndBoundary; port++)
            {
                retVal[index++] = (ushort)port;
            }

            return retVal;
        }

        /// <summary>
        /// Generate the next generated value, without erasing it. This is use to pre-allocate values.
        /// </summary>
        /// <returns>The next value of the generator.</returns>
        public unsafe int Peek()
        {
            var currentGeneratedValue = *(int*)m_mapPtr;
            // The shared int is cast to ushort before adding 1, so the result can be 65536 and may
            // fall outside the range.
            return (ushort)currentGeneratedValue + 1;
        }
    }


    /// <summary>
    /// Provides a system-wide ordered list of unique values (id, port, whatever), sparse at best.
    /// In other words, it won't give you the same value twice in a row between you and processes that
    /// shares the same allocator.
    /// </summary>
    public class DistributedPortDispenser : IPortDispenser
    {
        private readonly InterProcessIntAllocator m_intAllocator;
        private readonly ILogger m_logger = GlobalLogManager.GetClassLogger(typeof(DistributedPortDispenser));

        private const string DefaultMapName = "com.lantedor.SeaOtters.port_allocator";

        /// <summary>
        /// Construct the port dispenser that will generate port in the given range [minPort, maxPort[
        /// The dispenser will try to seed itself from any previous generator with the given name.
        /// If there is none, the first returned value will be minPort.
        /// </summary>
        /// <param name="minPort">The minimum port value to generate (inclusive)</param>
        /// <param name="maxPort">The maximum port value to generate (inclusive)</param>
        /// <param name="mapName">If null, default name is chosen</param>
        public DistributedPortDispenser(ushort minPort, ushort maxPort, string mapName = DefaultMapName)
        {
            // Needs max above min. For example, (20000, 20000) throws even though the range holds
            // one port.
            if (maxPort <= minPort)
            {
                throw new ArgumentException($"At least two free ports required: minPort({minPort}) maxPort({maxPort})");
            }

            // A null or empty name falls back to the shared default map.
            m_intAllocator = new InterProcessIntAllocator(string.IsNullOrEmpty(mapName) ? DefaultMapName : mapName, minPort, maxPort);
        }

        /// <summary>
        /// Generate the next port. From the range it was given at construction.
        /// Uses the UdpPortProvider to find if a port is free.
        /// </summary>
        /// <returns>Next free port; -1 if not found</returns>
        public int GetNextPort(ICollection<int> exclusions)
        {
            var initialPort = m_intAllocator.Pull();

            var port = initialPort;
            int freePort;
            m_logger.Debug?.Trace($"Received port {initialPort} from the int allocator.");
            do
            {
                // A one-port range is checked each time. GetFreePort returns -1 when that port is
                // busy or in exclusions.
                freePort = UdpPortProvider.GetFreePort(port, port, port, null, exclusions);
                if (freePort == -1)
                {
                    // Try to find another free port in the full range. However, we will only go once around the full range...
                    var newPort = m_intAllocator.Pull();
                    m_logger.Debug?.Trace($"Port {port} was denied by the UdpPortProvider, will now try port {newPort}");
                    port = newPort;

                    // The loop ends only if the allocator returns exactly initialPort again. Pulls
                    // from other processes can skip past it, so the number of tries is not fixed.
                    if (port == initialPort)
                    {
                        break;
                    }
                }
            }
            while (freePort == -1);

            return freePort;
        }

        /// <summary>
        /// This only looks at the value. Another process may pull that value first.
        /// </summary>
        public int PeekNextPort()
        {
            return m_intAllocator.Peek();
        }
    }
}
