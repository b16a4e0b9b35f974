/*
 * Holds a tile content group tied to one activity type. The constructor reads the activity type
 * Guid from the "ActivityType" field, and the private setter passes each new value to
 * EnsureFieldValue under that same key. CloneCore copies the Guid onto clones, and DetermineTitle
 * uses it to look up a descriptor whose resource id gives a localized title.
 */
using System;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Contents;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Tiles.Contents
{
    public sealed class ActivityTrailContent : TileContentGroup, IActivityTrailContent
    {
        private Guid m_activityType;

        public Guid ActivityType
        {
            get { return m_activityType; }
            private set
            {
                m_activityType = value;
                // The field key matches the one the constructor reads.
                EnsureFieldValue("ActivityType", value);
            }
        }

        /// <summary>
        /// Not serializable because nothing implements <see cref="IActivityTrailContent"/>. Required
        /// methods were added for future extension.
        /// </summary>
        /// <inheritdoc />
        public override bool IsSerializable => false;

        ActivityTrailContent()
        {
        }

        public ActivityTrailContent(FieldsCollection data) : base(data)
        {
            ActivityType = data.GetValueOrDefault<Guid>("ActivityType");
        }

        protected override void CloneCore(IContent clone)
        {
            base.CloneCore(clone);

            // Only ActivityTrailContent clones receive the Guid. Any other clone type keeps just
            // what base.CloneCore copied.
            if (clone is ActivityTrailContent circulatedEvent)
            {
                circulatedEvent.ActivityType = this.ActivityType;
            }
        }

        protected override void DetermineTitle()
        {
            ActivityTypeDescriptor activityTypeDescriptor = KnownActivityTypes.FindDescriptor(ActivityType);
            // For an unknown activity type, FindDescriptor returns null and Title and
            // FullPathTitle are left as they were.
            if (activityTypeDescriptor != null)
            {
                Title = TLanguage.GetString(activityTypeDescriptor.ResourceId);
                FullPathTitle = Title;
            }

        }
    }
}
