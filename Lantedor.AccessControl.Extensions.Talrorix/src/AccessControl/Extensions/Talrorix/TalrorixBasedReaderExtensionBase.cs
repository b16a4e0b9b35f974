using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

namespace Lantedor.AccessControl.Extensions.Talrorix
{
    /// <summary>
    /// Base of the reader extensions of Talrorix-based units. The unit takes the access decisions itself;
    /// a reader set to mixed mode hands them to the host.
    /// </summary>
    public abstract class TalrorixBasedReaderExtensionBase : ReaderExtensionBase
    {
        protected TalrorixBasedReaderExtensionBase(IOutPortOfExtensionEvents eventTarget, string reportingUniqueId)
            : base(eventTarget, reportingUniqueId)
        {
        }

        /// <summary>Whether the host decides access for this reader (mixed mode) instead of the unit.</summary>
        public abstract bool HandleAccessDecisionsAsMixedMode { get; }
    }
}
