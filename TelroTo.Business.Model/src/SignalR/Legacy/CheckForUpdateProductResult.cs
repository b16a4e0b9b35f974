/*
 * Describes one available product update in the legacy shape. It holds names, severity, update
 * options, an id with an optional prerequisite id, the product type, the new version, a
 * release-notes link, and downloaded and required flags.
 */
using System;

namespace TelroTo.Business.Model.SignalR.Legacy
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
        public Version NewVersion { get; set; }
        public string ReleaseNotesUrl { get; set; }
        public bool IsProductDownloaded { get; set; }
        public bool IsUpdateRequired { get; set; }
    }
}
