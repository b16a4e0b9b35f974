/*
 * Adapts an SMC reader descriptor into a reader extension built on a Talrorix-based base class;
 * the descriptor supplies both the identity handed to the base and the reader's reported settings.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System;
    using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
    using Lantedor.Sentinel.DeviceExtension.SMC.Workflows;
    using Lantedor.AccessControl.Interfaces;
    using Lantedor.AccessControl.Extensions.Talrorix;
    using Lantedor.Sentinel.Common.Config;

    public class SMCReaderExtension : TalrorixBasedReaderExtensionBase
    {
        private readonly SMCReaderDescriptor m_oDescriptor;

        public override IReader Descriptor => m_oDescriptor;
        /// <summary>
        /// Read from the descriptor on every access, so later changes to the descriptor show
        /// through.
        /// </summary>
        public override bool HandleAccessDecisionsAsMixedMode => m_oDescriptor.HandleAccessDecisionsAsMixedMode;

        /// <summary>
        /// oDesc must not be null, since its UniqueID is read while calling the base constructor.
        /// </summary>
        public SMCReaderExtension(IOutPortOfExtensionEvents eventTarget, SMCReaderDescriptor oDesc) : base(eventTarget, oDesc.UniqueID)
        {
            m_oDescriptor = oDesc;
        }

        /// <summary>
        /// Deny, ignore and PIN requests are accepted and do nothing for this reader.
        /// </summary>
        public override void DenyAccess()
        {
        }

        public override void IgnoreAccessRequest()
        {
        }

        public override void RequestPIN(TimeSpan timeout)
        {
        }
    }
}
