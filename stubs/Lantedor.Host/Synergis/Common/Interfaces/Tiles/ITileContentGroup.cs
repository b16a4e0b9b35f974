// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITileContentGroup (not in this tree).
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileContentGroup : Lantedor.Platform.Interfaces.Video.IContent, Lantedor.Synergis.Common.Interfaces.Contents.IContent
    {
        /// <summary>The content shown now.</summary>
        ITileContent Current { get; set; }

        IList<ITileContent> Contents { get; }

        /// <summary>The content shown instead of <see cref="Current"/> for now, or null.</summary>
        ITileContent CurrentOverride { get; }

        event System.EventHandler CurrentChanged;

        event System.EventHandler CurrentOverrideChanged;

        event System.EventHandler<PrepareContentEventArgs> CanPrepareContents;

        event System.EventHandler<PrepareContentEventArgs> PrepareContents;

        event System.EventHandler PrepareContentsDone;

        string FullPathTitle { get; set; }

        System.Windows.Media.ImageSource ImageSource { get; set; }

        int? LogicalId { get; set; }

        bool IsOnlineContent { get; }

        bool IsUnpacked { get; set; }

        bool IsMemberOfUnpackedGroup { get; set; }

        System.Collections.Generic.IList<ITileContent> PreparedContents { get; }

        string GetDebugSummary();

        System.Collections.Generic.ICollection<Lantedor.Synergis.Common.Interfaces.Contents.PrefetchQueryData> Prefetch();

        bool CanPrepare(System.Collections.Generic.IList<ITileContent> tileContents);

        void Prepare(System.Collections.Generic.IList<ITileContent> tileContents);

        void PrepareDone();

        void Merge(Lantedor.Synergis.Common.Interfaces.Contents.IContent content);
    
        /// <summary>A copy of the group; its contents are copied too when asked, else it starts empty.</summary>
        ITileContentGroup Clone(bool cloneContents);
    
        /// <summary>Initializes the group with the workspace and fills it with those contents.</summary>
        void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, System.Collections.Generic.IEnumerable<Lantedor.Synergis.Common.Interfaces.Contents.IContent> contents);
    
        /// <summary>Adds those contents to the group.</summary>
        void Merge(System.Collections.Generic.IEnumerable<Lantedor.Synergis.Common.Interfaces.Contents.IContent> contents);
    }
}
