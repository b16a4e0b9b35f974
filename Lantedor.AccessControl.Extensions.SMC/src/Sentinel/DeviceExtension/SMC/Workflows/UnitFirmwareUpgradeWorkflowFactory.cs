/*
 * Creates firmware upgrade workflows for a unit and for its downstream controllers, and rejects a
 * firmware file whose name shows an upgrade path the controller cannot take. The unit factory
 * gives every workflow a new filename validator and the request sender that is current at creation
 * time. The downstream factory does the same, without the package or the validator.
 */
using System.IO;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Workflows;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    internal class FirmwareFilenameValidatorSRHack : IFirmwareFilenameValidator
    {
        private ILogger Logger { get;}
        public FirmwareFilenameValidatorSRHack(ILogger logger)
        {
            Logger = logger;
        }

        /// <summary>
        /// Returns true with NoErrorDetails unless the filename both carries a version and breaks
        /// the rule below. An empty or null name, or one without a version, passes.
        /// </summary>
        public bool IsValid(SMCDescriptor descriptor, string filename, out Platform.Common.Define.UpgradeErrorDetails failureDetails)
        {
            failureDetails = Platform.Common.Define.UpgradeErrorDetails.NoErrorDetails;

            if (string.IsNullOrEmpty(filename))
                return true;

            // Matches an underscore followed by four dot-separated numbers, and only the first
            // match is used. Example: firmware_10.1.0.5.bin gives 10.1.0.5.
            var regex = new System.Text.RegularExpressions.Regex(@"_(\d+[.]\d+[.]\d+[.]\d+)");
            if (regex.IsMatch(filename))
            {
                var matchedfileVersion = regex.Match(filename).Groups[1].Value;
                // If parsing fails, the version stays null; a null version skips the comparison,
                // so an unparsable version never blocks the upgrade.
                System.Version.TryParse(matchedfileVersion, out var filenameVersion);
                System.Version.TryParse(descriptor.FirmwareVersion, out var currentFirmwareVersion);
                if (currentFirmwareVersion != null && filenameVersion != null && currentFirmwareVersion < new System.Version(10, 0) && filenameVersion >= new System.Version(10, 1))
                {
                    // The trace is written only when the Debug logger is available; the outcome
                    // itself is returned through failureDetails.
                    Logger.Debug?.Trace($"Cannot upgrade from version {currentFirmwareVersion} to {filenameVersion}. The controller must be updated to 10.0 GA before proceeding.");
                    failureDetails = Platform.Common.Define.UpgradeErrorDetails.ControllerSmcUnsupportedImage;
                    return false;
                }
            }
            
            return true;
        }
    }
}

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    internal class UnitFirmwareUpgradeWorkflowFactory : IUnitFirmwareUpgradeWorkflowFactory
    {
        private readonly ILogger m_logger;
        private readonly DescriptorSource m_descriptorSource;
        private readonly IRequestSenderProvider m_requestSenderProvider;
        private readonly IDownstreamControllersFirmwareUpgradeWorkflowFactory m_downstreamUpgradeWorkflowFactory;

        public UnitFirmwareUpgradeWorkflowFactory(ILogger logger, DescriptorSource descriptorSource, IRequestSenderProvider requestSender, IDownstreamControllersFirmwareUpgradeWorkflowFactory downstreamUpgradeWorkflowFactory)
        {
            m_logger = logger;
            m_descriptorSource = descriptorSource;
            m_requestSenderProvider = requestSender;
            m_downstreamUpgradeWorkflowFactory = downstreamUpgradeWorkflowFactory;
        }

        /// <summary>
        /// A new validator is created for each workflow, and the request sender is read from the
        /// provider at this call rather than in the constructor.
        /// </summary>
        public IFirmwareUpgradeWorkflow Create(Stream package, string originalFilename, bool upgradeDownstreamDevices)
        {
            return new UnitFirmwareUpgradeWorkflow(m_logger, package, originalFilename, upgradeDownstreamDevices, new FirmwareFilenameValidatorSRHack(m_logger), m_requestSenderProvider.RequestSender, m_descriptorSource, m_downstreamUpgradeWorkflowFactory);
        }

    }

    internal class DownstreamFirmwareUpgradeWorkflowFactory : IDownstreamControllersFirmwareUpgradeWorkflowFactory
    {
        private readonly ILogger m_logger;
        private readonly DescriptorSource m_descriptorSource;
        private readonly IRequestSenderProvider m_requestSenderProvider;

        public DownstreamFirmwareUpgradeWorkflowFactory(ILogger logger, DescriptorSource descriptorSource, IRequestSenderProvider requestSender)
        {
            m_logger = logger;
            m_descriptorSource = descriptorSource;
            m_requestSenderProvider = requestSender;
        }

        public IFirmwareUpgradeWorkflow Create()
        { 
            return new DownstreamFirmwareUpgradeWorfklow(m_logger, m_requestSenderProvider.RequestSender, m_descriptorSource);
        }
    }
}
