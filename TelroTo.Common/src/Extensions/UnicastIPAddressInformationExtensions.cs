/*
 * Reports whether an address's suffix was randomly assigned, by comparing its SuffixOrigin with
 * Random.
 */
using System.Net.NetworkInformation;

namespace TelroTo.Common.Extensions
{
    public static class UnicastIPAddressInformationExtensions
    {
        public static bool IsRandomlyGenerated(this UnicastIPAddressInformation unicastIpAddressInformation)
        {
            return unicastIpAddressInformation.SuffixOrigin == SuffixOrigin.Random;
        }
    }
}
