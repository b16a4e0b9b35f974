using TelroTo.Common.Constants;
using TelroTo.Common.Resources;


namespace TelroTo.Business.Model.Products
{
    /// <summary>
    /// Implementation of Microsoft Windows (Server or Workstation)
    /// </summary>
    public class Windows : MicrosoftProduct
    {
        /// <summary>
        /// Replaces the base Microsoft label with the Windows-specific one.
        /// </summary>
        public override string Name { get; set; } = CommonResources.STE_LABEL_PRODUCT_NAME_MICROSOFT_WINDOWS;

        public Windows()
        {
            // Fixes the identity, so every instance compares equal under IdEquals.
            Id = ProductIds.Windows;
        }

        /// <summary>
        /// ReleaseId is the edition (long version e.g. x64), but only for Win10 and forward.
        /// for older Windows editions, such as Windows Server 2012 r2 or Windows 8.1, this will be null.
        /// </summary>
        public string ReleaseId { get; set; }

        /// <summary>
        /// Can be either 32-bit or 64-bit
        /// </summary>
        public string Bitness { get; set; }

        /// <summary>
        /// Legacy field, or its value can be Server or Workstation
        /// </summary>
        public string InstallationType { get; set; }

        /// <summary>
        /// EditionId is something like "ServerStandard"
        /// </summary>
        public string EditionId { get; set; }
    }
}
