/*
 * Reports a firmware upgrade outcome; Success starts false and error details are carried
 * separately.
 */
using System.Resources;
using Lantedor.Platform.Common.Define;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public class FirmwareUpgradeResult
    {
        public bool Success { get; set; } = false;
        public UpgradeErrorDetails ErrorMessage { get; set; }
    }
}
