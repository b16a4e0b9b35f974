// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Pages.MovedPageAttribute (a sub-task moved to another task, or deleted).
using System;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MovedPageAttribute : Attribute
    {
        /// <summary>The sub-task (an enum value) is deleted from the task.</summary>
        public MovedPageAttribute(object item)
        {
            Value = item;
        }

        /// <summary>The sub-task (an enum value) has moved to the task of that GUID.</summary>
        public MovedPageAttribute(object item, string movedToTask)
        {
            Value = item;
            MovedToTask = string.IsNullOrEmpty(movedToTask) ? Guid.Empty : new Guid(movedToTask);
        }

        /// <summary>The sub-task as given (an enum value).</summary>
        public object Value { get; }

        /// <summary>The custom item the page was moved for (null when the item is not one).</summary>
        public TaskCustomItem? Item => Value is TaskCustomItem customItem ? customItem : (TaskCustomItem?)null;

        /// <summary>The task the sub-task moved to; empty when it was deleted.</summary>
        public Guid MovedToTask { get; }

        public bool IsDeleted => MovedToTask == Guid.Empty;

        /// <summary>The entity type the page was moved for (null when the item is not one).</summary>
        public EntityType? EntityType => Value is EntityType entityType ? entityType : (EntityType?)null;

        public string Flag { get; set; }

        public SmallImage Icon { get; set; }

        /// <summary>The string id of the name of the page the item moved to.</summary>
        public int DestinationResourceId { get; set; }
    }
}
