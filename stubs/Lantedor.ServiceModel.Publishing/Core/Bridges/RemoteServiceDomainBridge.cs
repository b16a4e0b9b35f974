// Stand-in for the host platform's bridge between a service domain host process and its parent
// (Lantedor.ServiceModel.Publishing.Core.Bridges.RemoteServiceDomainBridge). No services are published
// here: Load starts the domain described by the start data, and the domain is disposed (the host's
// disposal source completed) once the parent process named in that data is gone.
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.ServiceModel.Publishing.Core.Bridges
{
    public static class RemoteServiceDomainBridge
    {
        private static readonly TimeSpan ParentPollInterval = TimeSpan.FromMilliseconds(200);

        /// <summary>The id of the running service domain, or null when none runs.</summary>
        public static string ServiceDomainId { get; private set; }

        /// <param name="startData">The host's ServiceDomainInitializationData (read by its property names).</param>
        /// <param name="serviceDomainDisposed">Completed with true when the domain is disposed.</param>
        public static void Load(object startData, TaskCompletionSource<bool> serviceDomainDisposed)
        {
            if (startData == null)
                throw new ArgumentNullException(nameof(startData));
            if (serviceDomainDisposed == null)
                throw new ArgumentNullException(nameof(serviceDomainDisposed));

            string domainId = (string)Read(startData, "ServiceDomainId");
            int parentProcessId = (int)Read(startData, "ParentProcessId");
            ServiceDomainId = domainId;
            Console.WriteLine($"{DateTime.Now} Service domain '{domainId}' loaded (server {Read(startData, "ServerId")}, host endpoint {Read(startData, "HostEndpoint")}, loading strategy {Read(startData, "LoadingStrategy")})");

            var watcher = new Thread(() =>
            {
                while (IsRunning(parentProcessId))
                    Thread.Sleep(ParentPollInterval);
                ServiceDomainId = null;
                Console.WriteLine($"{DateTime.Now} Service domain '{domainId}' disposed: parent process {parentProcessId} is gone");
                serviceDomainDisposed.TrySetResult(true);
            })
            { IsBackground = true, Name = "ServiceDomain " + domainId };
            watcher.Start();
        }

        private static object Read(object startData, string property)
            => startData.GetType().GetProperty(property)?.GetValue(startData)
               ?? throw new ArgumentException($"Start data has no {property}", nameof(startData));

        private static bool IsRunning(int processId)
        {
            try
            {
                using (var process = Process.GetProcessById(processId))
                    return !process.HasExited;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }
    }
}
