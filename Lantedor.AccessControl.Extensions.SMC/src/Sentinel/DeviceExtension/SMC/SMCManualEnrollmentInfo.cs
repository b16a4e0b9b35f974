/*
 * Holds the values a user entered to enroll an SMC unit by hand and turns them into an
 * SMCAddUnitInfo on demand. It also fills the preview tree shown before the unit is created. That
 * tree lists the extension name when the device extension manager knows type 8, followed by the IP
 * address.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System.Net;
    using System.Windows.Forms;
    using Lantedor.Sentinel.Common;
    using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Routables.Actions.Unit;

    /// <summary>
    /// Information required to manually enroll a SMC device
    /// </summary>
    public sealed class SMCManualEnrollmentInfo : ManualEnrollmentInfoBase
    {
        private readonly IPAddress _ipAddress;
        private readonly string _username;
        private readonly string _password;
        private readonly string _requestBase;
        private readonly bool _ignoreWebProxy;

        public override byte ExtensionType => 8;

        /// <summary>
        /// A new SMCAddUnitInfo is built on each read, always from the constructor values. Its base
        /// receives ipAddress.ToString(), so a null address fails at this point.
        /// </summary>
        public override AddUnitInfo EnrollmentInfo =>
            new SMCAddUnitInfo(_ipAddress, _username, _password, _requestBase, _ignoreWebProxy);

        /// <summary>
        /// No field is checked, so every instance reports itself valid.
        /// </summary>
        public override bool IsValid => true;

        public string Username => _username;

        public string Password => _password;

        public SMCManualEnrollmentInfo(IPAddress ipAddress, string username, string password, string requestBase, bool ignoreWebProxy)
        {
            _ipAddress = ipAddress;
            _username = username;
            _password = password;
            _requestBase = requestBase;
            _ignoreWebProxy = ignoreWebProxy;
        }

        public override void PopulatePreCreationTree(TreeNodeCollection colTreeNodes)
        {
            // The name node is added only when the manager returns a descriptor for type 8. The
            // address node below is added in every case.
            IDeviceExtensionDescriptor discoveredExtensionInfo = DeviceExtensionManager.Instance.GetUnitDescriptor(ExtensionType);
            if (discoveredExtensionInfo != null)
            {
                colTreeNodes.Add($"{TLanguage.GetString(370)}: {discoveredExtensionInfo.ExtensionName}");
            }

            // A null address still adds this node, with nothing after the localized label.
            colTreeNodes.Add($"{TLanguage.GetString(368)}: {_ipAddress?.ToString()}");
        }
    }
}
