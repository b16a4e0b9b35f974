/*
 * Web-facing description of one available product update. It has the legacy result's fields plus a
 * state string, a product GUID and a preformatted size string. Its OptionsInfo uses this
 * namespace's own UpdateOptionsInformation type.
 */
using System;

namespace TelroTo.Business.Model.SignalR.Web
{
    public class CheckForUpdateProductResult
    {
        public string Name { get; set; }
        public string FriendlyVersionName { get; set; }
        public UpdateSeverity UpdateSeverity { get; set; }
        public int Id { get; set; }
        public int? PrerequisiteId { get; set; }
        public GpackItemType ProductType { get; set; }
        public Version NewVersion { get; set; }
        public string ReleaseNotesUrl { get; set; }
        public bool IsProductDownloaded { get; set; }
        public bool IsUpdateRequired { get; set; }

        public UpdateOptionsInformation OptionsInfo { get; set; }
        public string State { get; set; }
        public Guid ProductId { get; set; }
        public string FriendlyUpdateSize { get; set; }
    }
}
