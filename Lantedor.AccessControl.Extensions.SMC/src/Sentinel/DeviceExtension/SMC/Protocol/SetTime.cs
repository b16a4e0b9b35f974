/*
 * Sends the given time in the query as an escaped round-trip UTC value. Retry attempts are set to
 * zero, so a failed send is not repeated.
 */
using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Sets the unit's clock (UTC).
    /// </summary>
    public static class SetTime
    {
        public static IRequest Create(DateTime utcNow)
            => new Request(DateTime.UtcNow, Method.Put, "/Controller/Time/Set?value=" + Uri.EscapeDataString(utcNow.ToUniversalTime().ToString("o", System.Globalization.CultureInfo.InvariantCulture)), RequestSettings.Default.With(retryAttempts: 0));
    }
}
