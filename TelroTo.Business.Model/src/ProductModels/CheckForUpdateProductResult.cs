/*
 * Describes one update that a check found for a product: which product and type it targets, its
 * new and friendly versions, severity, options, release notes link, any prerequisite id, and
 * whether it is already downloaded or required.
 */
using TelroTo.Business.Model.Updates;
using TelroTo.Common;

namespace TelroTo.Business.Model.ProductModels
{
    public class CheckForUpdateProductResult
    {
        public string Name { get; set; }

        public string FriendlyVersionName { get; set; }

        public UpdateSeverity UpdateSeverity { get; set; }

        public UpdateOptionsInformation OptionsInfo { get; set; }

        public int Id { get; set; }

        public int? PrerequisiteId { get; set; }

        public GpackItemType ProductType { get; set; }

        public System.Version NewVersion { get; set; }

        public string ReleaseNotesUrl { get; set; }

        public bool IsProductDownloaded { get; set; }

        public bool IsUpdateRequired { get; set; }
    }
}
