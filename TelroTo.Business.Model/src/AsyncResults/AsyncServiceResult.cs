/*
 * Reports success or a fault for a service call, and on success it also records the host's first
 * IPv4 address.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using TelroTo.Common.Exceptions.Faults;

namespace TelroTo.Business.Model.AsyncResults
{
    public class AsyncServiceResult
    {
        public CustomFault Fault { get; set; }

        public IPAddress IpAddress { get; set; }

        public bool IsSuccessful { get; set; }

        public AsyncServiceResult()
        {
            IsSuccessful = true;
            // Resolved through DNS on each success construction; stays null when the host has no
            // IPv4 address, and the fault constructor never sets it.
            IpAddress =
                Dns.GetHostEntry(Dns.GetHostName())
                    .AddressList.FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork);
        }

        public AsyncServiceResult(CustomFault fault)
        {
            Fault = fault;
            IsSuccessful = false;
        }
    }
}
