// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Reporting.ReportAttribute (a report's id, texts, icons and help topic).
using System;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.Reporting
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ReportAttribute : Attribute
    {
        /// <param name="id">The report's GUID (its task sub-type).</param>
        /// <param name="titleId">The text id of its name.</param>
        /// <param name="category">The GUID of its category in the task tree.</param>
        /// <param name="iconId">Its small icon.</param>
        /// <param name="thumbnailId">Its large icon.</param>
        /// <param name="relativeHelpFileOffset">Its place in the help file.</param>
        /// <param name="helpTopicID">Its help topic.</param>
        /// <param name="technology">Its product family.</param>
        public ReportAttribute(string id, int titleId, string category, SmallImage iconId, LargeImage thumbnailId, int relativeHelpFileOffset, int helpTopicID, TechnologyType technology)
        {
            Guid = new Guid(id);
            TitleId = titleId;
            Category = string.IsNullOrEmpty(category) ? Guid.Empty : new Guid(category);
            IconId = iconId;
            ThumbnailId = thumbnailId;
            RelativeHelpFileOffset = relativeHelpFileOffset;
            HelpTopicID = helpTopicID;
            Technology = technology;
        }

        public Guid Guid { get; }

        public int TitleId { get; }

        public int DescriptionId { get; set; }

        public Guid Category { get; }

        public SmallImage IconId { get; }

        public LargeImage ThumbnailId { get; }

        public int Order { get; set; }

        public int RelativeHelpFileOffset { get; }

        public int HelpTopicID { get; }

        public TechnologyType Technology { get; }

        /// <summary>Whether the report can run in a configuration tool connected to a remote server.</summary>
        public bool RemotelyAvailable { get; set; } = true;

        /// <summary>Where the report sits in the task menu (null at its root).</summary>
        public string Hierarchy { get; set; }

        /// <summary>A report whose large icon is one of the licence-plate plug-ins' own.</summary>
        public ReportAttribute(string id, int titleId, string category, SmallImage iconId, Lantedor.LicensePlateManagement.Resources.Images.LargeImage thumbnailId, int relativeHelpFileOffset, int helpTopicID, TechnologyType technology)
            : this(id, titleId, category, iconId, default(LargeImage), relativeHelpFileOffset, helpTopicID, technology)
        {
            LicensePlateThumbnailId = thumbnailId;
        }

        public Lantedor.LicensePlateManagement.Resources.Images.LargeImage? LicensePlateThumbnailId { get; }

        /// <summary>A report whose icons are given as image ids of the host's image kinds (small, large).</summary>
        public ReportAttribute(string id, int titleId, string category, Lantedor.Sentinel.Resources.Images iconId, Lantedor.Sentinel.Resources.Images thumbnailId, int relativeHelpFileOffset, int helpTopicID, TechnologyType technology)
            : this(id, titleId, category, default(SmallImage), default(LargeImage), relativeHelpFileOffset, helpTopicID, technology)
        {
        }
    }
}
