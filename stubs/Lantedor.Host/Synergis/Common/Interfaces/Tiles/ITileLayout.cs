// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITileLayout (a canvas of tiles that a layout is saved from).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileLayout : System.ICloneable
    {
        /// <summary>Whether the layout shows its video fullscreen.</summary>
        bool IsFullscreenVideo { get; set; }

        /// <summary>The pattern dividing the canvas in tiles.</summary>
        ITilePattern Pattern { get; set; }

        /// <summary>Whether the pane to pick contents is shown.</summary>
        bool IsSelectorPaneVisible { get; set; }

        /// <summary>The states of the layout's tiles, in tile order.</summary>
        System.Collections.Generic.IList<ITileState> States { get; }

        ITileState SelectedState { get; }

        ITileContentGroup SelectedContent { get; }

        /// <summary>The group whose contents are unpacked over the canvas, or null.</summary>
        ITileContentGroup UnpackedContentGroup { get; set; }

        /// <summary>The layout shown while a group is unpacked, or null.</summary>
        ITileLayout UnpackedLayout { get; }

        bool IsCanvasMode { get; }

        bool IsDirty { get; set; }

        bool IsDisposed { get; }

        /// <summary>Whether the page asks tiles to show their widget (a false hides the basic tile controls).</summary>
        bool ShowTileWidget { get; }

        void EvaluateCommand(Lantedor.Workspace.Commands.IWorkspaceCommand command, Lantedor.Workspace.Commands.EvaluateCommandEventArgs args);

        void ExecuteCommand(Lantedor.Workspace.Commands.IWorkspaceCommand command, Lantedor.Workspace.Commands.ExecuteCommandEventArgs args);

        void ApplyContent(ITileContentGroup content, int tile);

        void ApplyContent(ITileContentGroup content, int tile, bool copySelectedTileInfo);

        void MoveContent(int tileSourceId, int tileDestinationId);

        void PerformLayout();

        void SaveSelectedState();

        void SelectTile(int tileNumber);

        bool Show(ITileContentGroup content);

        void Show(System.Collections.Generic.IEnumerable<ITileContentGroup> contents);

        bool IsContentSupported(ITileContentGroup content);

        bool CanClearTile(ITileState tileState);
    
        /// <summary>Moves that content to that tile (its former tile is emptied).</summary>
        void MoveContent(ITileContentGroup content, int tile);
    }
}
