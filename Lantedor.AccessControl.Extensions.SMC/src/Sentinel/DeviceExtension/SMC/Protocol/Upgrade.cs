using System;
using System.IO;
using System.Xml.Serialization;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Firmware upgrades: of the unit (the package is uploaded) and of the controllers under it (the unit
    /// pushes the firmware it carries).
    /// </summary>
    public static class Upgrade
    {
        /// <summary>
        /// The unit's answer to an upgrade: whether it succeeded and, when not, the reason
        /// (WindowsUpdateAlreadyInstalled, OutOfDiskSpace, CannotDowngrade, InvalidFile...).
        /// </summary>
        [XmlRoot("FirmwareUpgrade")]
        public class FirmwareUpgradeResponse
        {
            public bool IsSuccess { get; set; }

            public string Result { get; set; }
        }

        /// <summary>Uploads a firmware package; the unit may take minutes to check and install it.</summary>
        public static IRequestWithResponseParser<FirmwareUpgradeResponse> Create(Stream package)
            => new UploadRequest(package);

        public static IRequestWithResponseParser<FirmwareUpgradeResponse> CreateDownstreamControllersUpgrade()
            => new Request<FirmwareUpgradeResponse>(DateTime.UtcNow, Method.Post, "/Update/Downstream", UpgradeSettings,
                new XmlSerializerParser<FirmwareUpgradeResponse>());

        private static RequestSettings UpgradeSettings => RequestSettings.Default.With(timeout: TimeSpan.FromMinutes(10), retryAttempts: 0);

        private sealed class UploadRequest : Request<FirmwareUpgradeResponse>
        {
            public UploadRequest(Stream package)
                : base(DateTime.UtcNow, Method.Post, "/Update/set?nobackup=true", UpgradeSettings, new XmlSerializerParser<FirmwareUpgradeResponse>())
            {
                Body = new MultipartFileBody(package, "File-Upload", "firmware");
            }

            public override IBodyProvider Body { get; }
        }
    }
}
