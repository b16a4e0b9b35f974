// Stand-in for the host platform's discovery of directory servers: it finds a directory listening on this machine at the given port.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Lantedor.Platform.Common.Core.Discovery
{
    public class DirectoryDiscovery
    {
        private readonly int m_port;
        private readonly TimeSpan m_timeout;

        public DirectoryDiscovery(int port, TimeSpan timeout)
        {
            m_port = port;
            m_timeout = timeout;
        }

        /// <summary>Raised for each directory found.</summary>
        public event EventHandler<DiscoveredEventArgs> Discovered;

        /// <summary>Starts the discovery; <paramref name="callback"/> runs once it ends (at the latest after the timeout).</summary>
        public IAsyncResult BeginDiscover(AsyncCallback callback, object state)
        {
            var task = Task.Factory.StartNew(_ => Discover(), state);
            if (callback != null)
            {
                task.ContinueWith(t => callback(t));
            }

            return task;
        }

        private void Discover()
        {
            using (var client = new TcpClient())
            {
                try
                {
                    if (client.ConnectAsync(IPAddress.Loopback, m_port).Wait(m_timeout))
                    {
                        Discovered?.Invoke(this, new DiscoveredEventArgs(new DirectoryService { Name = Dns.GetHostName() }));
                    }
                }
                catch (AggregateException)
                {
                    // Nothing listens at that port.
                }
            }
        }
    }
}
