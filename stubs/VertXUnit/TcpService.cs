// A TCP service of the unit on its configured address: each accepted connection is served on a task of its own.
using System;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace VertXUnit
{
    internal abstract class TcpService : IDisposable
    {
        private readonly TcpListener m_listener;

        protected TcpService(Unit unit, int port)
        {
            Unit = unit;
            m_listener = new TcpListener(unit.Configuration.Address, port);
            m_listener.Start();
            Task.Run(Accept);
        }

        protected Unit Unit { get; }

        private async Task Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = await m_listener.AcceptTcpClientAsync().ConfigureAwait(false); }
                catch (Exception) { return; }
                _ = Task.Run(() => { using (client) Serve(client); });
            }
        }

        protected abstract void Serve(TcpClient client);

        public void Dispose() => m_listener.Stop();
    }
}
