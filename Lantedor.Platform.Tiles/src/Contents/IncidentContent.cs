/*
 * Represents an incident as a tile content group. It carries an id, a timestamp, notes and a
 * title, each mirrored to a named field through its private setter. The constructor reads those
 * four fields. CloneCore copies them and re-points sequential playback children at the clone.
 * AddContent makes each added playback item its parent's current content. DetermineTitle prefers
 * the incident title, then the first line of the notes, over the base title.
 */
using System;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using System.Linq;

namespace Lantedor.Synergis.Tiles.Contents
{
    public sealed class IncidentContent : TileContentGroup, IIncidentContent
    {
        private Guid m_id;
        private DateTime m_incidentTime;
        private string m_notes;
        private string m_incidentTitle;

        public Guid Id
        {
            get { return m_id; }
            private set
            {
                m_id = value;
                // The property names differ from their field keys: Id maps to "IncidentGuid",
                // IncidentTime to "EventTimestamp", IncidentTitle to "Title" and Notes to "Note".
                EnsureFieldValue("IncidentGuid", value);
            }

        }

        public DateTime IncidentTime
        {
            get { return m_incidentTime; }

            private set
            {
                m_incidentTime = value;
                EnsureFieldValue("EventTimestamp", value);
            }
        }

        /// <summary>
        /// Always false, because nothing implements <see cref="IIncidentContent"/>. Required
        /// methods were added for future extension.
        /// </summary>
        /// <inheritdoc />
        public override bool IsSerializable => false;

        public string IncidentTitle
        {
            get => m_incidentTitle;
            private set
            {
                m_incidentTitle = value;
                EnsureFieldValue("Title", value);
            }
        }

        public string Notes
        {
            get => m_notes;
            private set
            {
                m_notes = value;
                EnsureFieldValue("Note", value);
            }
        }

        public IncidentContent() { }

        public IncidentContent(FieldsCollection data) : base(data)
        {
            Id = data.GetValueOrDefault<Guid>("IncidentGuid");
            IncidentTime = data.GetValueOrDefault<DateTime>("EventTimestamp");
            Notes = data.GetValueOrDefault<string>("Note");
            IncidentTitle = data.GetValueOrDefault<string>("Title");
        }

        protected override void CloneCore(Synergis.Common.Interfaces.Contents.IContent clone)
        {
            base.CloneCore(clone);

            if (clone is IncidentContent circulatedEvent)
            {
                // The clone's Current is stashed and cleared while its properties are set and its
                // children re-parented, then restored to the same content afterwards.
                ITileContent contentCurrent = circulatedEvent.Current;
                circulatedEvent.Current = null;
                circulatedEvent.Id = this.Id;
                circulatedEvent.IncidentTime = this.IncidentTime;
                circulatedEvent.Notes = this.Notes;
                circulatedEvent.IncidentTitle = this.IncidentTitle;
                // Each sequential playback child in the clone's Contents is pointed at the clone
                // rather than at this instance.
                foreach (ITileContent content in circulatedEvent.Contents)
                {
                    if (content is ISequentialPlaybackContent playbackContent)
                    {
                        playbackContent.ParentContent = circulatedEvent;
                    }
                }

                circulatedEvent.Current = contentCurrent;
            }
        }

        /// <inheritdoc />
        protected internal override void AddContent(ITileContent content)
        {
            base.AddContent(content);

            if (content is ISequentialPlaybackContent playbackContent)
            {
                playbackContent.ParentContent = this;
                // Current is cleared before it is set to the added content, so the assignment
                // always happens from null, even when that content was already current.
                playbackContent.ParentContent.Current = null;
                playbackContent.ParentContent.Current = content;
            }
        }

        protected override void DetermineTitle()
        {
            base.DetermineTitle();

            // When both IncidentTitle and Notes are empty, the title chosen by base.DetermineTitle
            // is kept.
            if (!string.IsNullOrEmpty(IncidentTitle))
            {
                Title = IncidentTitle;
                FullPathTitle = Title;
            }
            else if (!string.IsNullOrEmpty(Notes))
            {
                // Example: the notes "Door forced" followed by a newline and "Lobby" give the
                // title "Door forced". Only Environment.NewLine is treated as a separator. Notes
                // made only of newlines give a null title.
                Title = Notes.Split(new[] { System.Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
                FullPathTitle = Title;
            }
        }
    }
}
