/*
 * Abstract base for one update, compared through UpdateIdentifier, which pairs ProductId with Id.
 * Two updates with the same Id but different products therefore differ. State starts with
 * operation, status and result all None and no progress.
 */
using System;

namespace TelroTo.Business.Model.Updates
{
    public abstract class Update : IIdentifiable<UpdateIdentifier, Update>
    {
        public int Id { get; set; }
        public string Hash { get; set; }

        public string Name { get; set; }
        public string DisplayName { get; set; }

        public Version Version { get; set; }

        public UpdateType Type { get; set; }
        public UpdateSeverity Severity { get; set; }

        public string DownloadUrl { get; set; }
        public string ReleaseNotesUrl { get; set; }

        public PrerequisiteUpdate Prerequisite { get; set; }

        public bool IsUpdateRequired { get; set; }
        public UpdateOptionsInformation OptionsInfo { get; set; }

        public long FileSize { get; set; }

        public Guid ProductId { get; set; }

        public UpdateState State { get; set; } = new UpdateState(UpdateOperation.None, UpdateStatus.None, UpdateResult.None, null);

        /// <summary>
        /// A new value is built on each call, so it reflects the current ProductId and Id.
        /// </summary>
        public UpdateIdentifier GetId()
        {
            return new UpdateIdentifier(this);
        }

        public bool IdEquals(UpdateIdentifier id)
        {
            return GetId() == id;
        }

        public bool IdEquals(Update other)
        {
            // A null other is never equal; otherwise both ProductId and Id must match.
            return other != null && IdEquals(other.GetId());
        }
    }
}
