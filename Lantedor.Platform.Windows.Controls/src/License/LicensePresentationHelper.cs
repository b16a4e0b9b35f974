using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// Provides static method to retrieve information about a set of licenses.
    /// </summary>
    public static class LicensePresentationHelper
    {
        /// <summary>
        /// Retrieves the minimum acceptable license date expiration.
        /// </summary>
        private static readonly DateTime MinimumDate = new DateTime(1970, 1, 1);

        /// <summary>
        /// Number of days before the expiration at which a warning is displayed for the license.
        /// </summary>
        private const int WarningDaysBeforeExpiration = 60;

        /// <summary>
        /// Gets the license expiration status based on date.
        /// </summary>
        /// <param name="dateExpiration">The expiration date.</param>
        /// <returns>The expiration status.</returns>
        public static ExpirationStatus GetExpirationStatus(DateTime dateExpiration)
        {
            // Dates at or before 1970-01-01, including DateTime.MinValue, count as no expiration
            // and report Normal.
            if (dateExpiration > MinimumDate)
            {
                if (dateExpiration < DateTime.Now)
                    return ExpirationStatus.Expired;

                // A licence expiring within 60 days is Warning; one expiring today at a later hour
                // is already Warning, one before now is Expired.
                if (dateExpiration < DateTime.Now.AddDays(WarningDaysBeforeExpiration))
                    return ExpirationStatus.Warning;
            }

            return ExpirationStatus.Normal;
        }
    }
}
