// Stand-in for the host platform's Lantedor.Epsilon.Common.Interfaces.Tasks.TaskAttribute (a task's id, texts, icons and place in the task tree).
using System;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Epsilon.Common.Interfaces.Tasks
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class TaskAttribute : Attribute
    {
        /// <param name="id">The task's GUID.</param>
        /// <param name="titleId">The text id of its name.</param>
        /// <param name="category">The GUID of its category; empty for the root.</param>
        /// <param name="iconId">Its small icon.</param>
        /// <param name="thumbnailId">Its large icon.</param>
        /// <param name="order">Its place among its siblings.</param>
        /// <param name="isRemotable">Whether it can run on a remote workstation.</param>
        public TaskAttribute(string id, int titleId, string category, SmallImage iconId, LargeImage thumbnailId, int order, bool isRemotable)
        {
            Guid = new Guid(id);
            TitleId = titleId;
            Category = string.IsNullOrEmpty(category) ? Guid.Empty : new Guid(category);
            IconId = iconId;
            ThumbnailId = thumbnailId;
            Order = order;
            IsRemotable = isRemotable;
        }

        public Guid Guid { get; }

        public int TitleId { get; }

        public int DescriptionId { get; set; }

        public Guid Category { get; }

        public SmallImage IconId { get; }

        public LargeImage ThumbnailId { get; }

        public int Order { get; }

        public bool IsRemotable { get; }

        public TechnologyType Technology { get; set; }

        public string Hierarchy { get; set; }
    }
}
