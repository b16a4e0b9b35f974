/*
 * Describes how to reach an SMC unit over HTTPS: an endpoint fixed to port 443, plus a request
 * base URL and credentials. Identity rests on the request base, since UniqueID and GetHashCode
 * both return or use it. Equals also compares the credentials and the proxy flag but ignores the
 * endpoint, so GetHashCode stays consistent with it. Addresses derives the reachable addresses
 * lazily from the endpoint and from the URL host.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Lantedor.Sentinel.Common;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    public class SMCConnectionInfo : DeviceExtensionConnectionInfo, IReachableByIPUnitConnectionInfo
    {
        public IEnumerable<ReachableByIPUnitConnectionInfo> Addresses
        {
            get
            {
                // Entries are produced only as the sequence is enumerated. An endpoint built with
                // IPAddress.Any, as the four-argument constructor does, contributes no entry.
                IPAddress thisIp = EndPoint.Address;
                if (thisIp != IPAddress.Any)
                {
                    yield return new ReachableByIPUnitConnectionInfo.IpAddressUnitConnectionInfo(thisIp);
                }

                if (Uri.TryCreate(RequestBase, UriKind.Absolute, out Uri result))
                {
                    if (IPAddress.TryParse(result.Host, out var parsedIp) && parsedIp != thisIp)
                    {
                        yield return new ReachableByIPUnitConnectionInfo.IpAddressUnitConnectionInfo(parsedIp);
                    }
                    else
                    {
                        yield return new ReachableByIPUnitConnectionInfo.HostnameUnitConnectionInfo(result.Host);
                    }
                }
            }
        }

        public string Password { get; }

        public string Username { get; }

        public string RequestBase { get; }

        public bool IgnoreWebProxy { get; }

        public SMCConnectionInfo(IPAddress ip, string username, string password, string requestBase, bool ignoreWebProxy)
        {
            Username = username;
            Password = password;
            RequestBase = requestBase;
            IgnoreWebProxy = ignoreWebProxy;
            EndPoint = new IPEndPoint(ip, 443);
        }

        /// <summary>
        /// Used when only the URL is known. The endpoint then holds IPAddress.Any, which Addresses
        /// skips.
        /// </summary>
        public SMCConnectionInfo(string username, string password, string requestBase, bool ignoreWebProxy) :
            this(IPAddress.Any, username, password, requestBase, ignoreWebProxy)
        {
        }

        /// <summary>
        /// The copy is rebuilt through the five-argument constructor, so it again gets port 443.
        /// </summary>
        public override object Clone()
        {
            return new SMCConnectionInfo(EndPoint.Address, Username, Password, RequestBase, IgnoreWebProxy);
        }

        public override string ToString()
        {
            return "SMCConnectionInfo: " + RequestBase;
        }

        public override string UniqueID
        {
            get
            {
                return RequestBase;
            }
        }

        public override bool Equals(object obj)
        {
            return obj is SMCConnectionInfo options &&
                options.RequestBase == RequestBase &&
                options.Username == Username &&
                options.Password == Password &&
                options.IgnoreWebProxy == IgnoreWebProxy;
        }

        public override int GetHashCode()
        {
            return RequestBase.GetHashCode();
        }
    }
}
