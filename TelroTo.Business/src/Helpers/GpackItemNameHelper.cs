/*
 * Maps each GpackItemType to a fixed product display name through one static method that holds no
 * state.
 */
using TelroTo.Common;

namespace TelroTo.Business.Helpers
{
    public class GpackItemNameHelper
    {

        /// <summary>
        /// Any value without its own case falls to the default text instead of throwing, including
        /// an integer cast to the enum that names no member. Callers therefore get a string for
        /// every input, and a new enum member shows as unsupported until a case is added here.
        /// </summary>
        public static string GetProductName(GpackItemType gpackItemType)
        {
            switch (gpackItemType)
            {
                case GpackItemType.LorleTro:
                    return "Lantedor Update Service";
                case GpackItemType.LantedorSecurityCenter:
                    return "Lantedor Security Center";
                case GpackItemType.LantedorAutoUpdate:
                    return "Lantedor Auto Update";
                case GpackItemType.LantedorAutoPatroller:
                    return "Lantedor Auto Patroller";
                case GpackItemType.LantedorSystemAvailabilityMonitor:
                    return "Lantedor System Availability Monitor";
                case GpackItemType.LantedorSecurityCenterSdk:
                    return "Lantedor Security Center SDK";
                case GpackItemType.LantedorSecurityCenterMobile:
                    return "Lantedor Security Center Mobile";
                case GpackItemType.LantedorSecurityCenterSr:
                    return "Lantedor Security Center SR";
                case GpackItemType.LantedorSecurityCenterCu:
                    return "Lantedor Security Center CU";
                default:
                    return "Not supported product";
            }
        }
    }
}
