/*
 * Formats a byte count as gigabytes when it rounds to at least one, and otherwise as megabytes
 * rounded to the given number of decimals.
 */
using System;
using TelroTo.Common.Resources;

namespace TelroTo.Common.Helpers
{
    public static class FriendlyUpdateSizeHelper
    {
        public static string GetFriendlyUpdateSize(long bytes, int decimals=1)
        {
            // Gigabytes always round to one decimal, so 1,020 MiB (0.996 GiB) becomes 1.0 and
            // takes the gigabyte branch.
            decimal gigabytes = Math.Round(bytes / new decimal(1024 * 1024 * 1024), 1);
            const decimal gigabytesLimit = 1;
            if (gigabytes >= gigabytesLimit)
            {
                return $"{gigabytes} {CommonResources.STE_LABEL_GIGABYTES}";
            }
            decimal megabytes = Math.Round(bytes / new decimal(1024 * 1024), decimals);
            return $"{megabytes} {CommonResources.STE_LABEL_MEGABYTES}";
        }
    }
}
