using System;
using System.Collections.Generic;

using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.Contents;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Tiles.Helpers
{
    /// <summary>
    /// Tile layout helper
    /// </summary>
    public class TileLayoutHelper
    {
        /// <summary>
        /// Gets the tile layout information.
        /// </summary>
        /// <returns>Tile layout information.</returns>
        public static ITileLayout GetDisplayedLayout(IWorkspace workspace)
        {
            // Returns null when there is no workspace or active monitor, or when the active page
            // is not an ITileLayoutHost.
            if ((workspace == null) || (workspace.ActiveMonitor == null))
            {
                return null;
            }

            var currentMonitorPage = workspace.ActiveMonitor.ActivePage as ITileLayoutHost;
            if (currentMonitorPage == null)
            {
                return null;
            }

            return currentMonitorPage.DisplayedLayout;
        }

        /// <summary>
        /// Call the specified action for each tiles in the current layout.
        /// </summary>
        /// <param name="workspace">The workspace object.</param>
        /// <param name="action">The action to call back for each tiles.</param>
        /// <remarks>
        /// This method will call the specified <paramref name="action"/> for each tiles in the current layout.
        /// For example, if the active monitor displays a 5x5, the <paramref name="action"/> will be
        /// called exactly 25 times.
        /// </remarks>
        public static void ForeachTileState(IWorkspace workspace, Action<ITileState> action)
        {
            if ((workspace == null) || (workspace.ActiveMonitor == null))
            {
                return;
            }

            var currentMonitorPage = workspace.ActiveMonitor.ActivePage as ITileLayoutHost;
            if (currentMonitorPage != null)
            {
                ITileLayout displayedLayout = currentMonitorPage.DisplayedLayout;
                if (displayedLayout != null)
                {
                    // When the displayed layout has an unpacked layout, its states are walked
                    // instead of the displayed layout's own states.
                    var states = displayedLayout.UnpackedLayout != null ? displayedLayout.UnpackedLayout.States : displayedLayout.States;
                    foreach (var state in states)
                    {
                        action(state);
                    }
                }
            }
        }

        /// <summary>
        /// Call the specified action for each tiles in the current layout.
        /// </summary>
        /// <param name="workspace">The workspace object.</param>
        /// <param name="action">The action to call back for each tiles.</param>
        /// <remarks>
        /// This method will call the specified <paramref name="action"/> for each tiles in the current layout.
        /// For example, if the active monitor displays a 5x5, the <paramref name="action"/> will be
        /// called exactly 25 times.
        /// </remarks>
        public static void ForeachTileState(IWorkspace workspace, Action<ITileLayout, ITileState> action)
        {
            if ((workspace == null) || (workspace.ActiveMonitor == null))
            {
                return;
            }

            var currentMonitorPage = workspace.ActiveMonitor.ActivePage as ITileLayoutHost;
            if (currentMonitorPage != null)
            {
                ITileLayout displayedLayout = currentMonitorPage.DisplayedLayout;
                if (displayedLayout != null)
                {
                    var states = displayedLayout.UnpackedLayout != null ? displayedLayout.UnpackedLayout.States : displayedLayout.States;
                    foreach (var state in states)
                    {
                        // The callback always receives the displayed layout, even when the states
                        // come from its unpacked layout.
                        action(displayedLayout, state);
                    }
                }
            }
        }

        /// <summary>
        /// Call the specified action for each tiles in the current layout.
        /// </summary>
        /// <param name="workspace">The workspace object.</param>
        /// <param name="action">The action to call back for each tiles.</param>
        /// <remarks>
        /// This method will call the specified <paramref name="action"/> for each content.
        /// If contents are duplicated, the <paramref name="action"/> may be called more than once for the same content.
        /// </remarks>
        public static void ForeachContent<T>(IWorkspace workspace, Action<T> action) where T : class, IContent
        {
            // Nothing is called when RetrieveContents returns null, that is, when there is no
            // workspace or active monitor.
            var contents = RetrieveContents<T>(workspace);
            if (contents != null)
            {
                foreach (var content in contents)
                {
                    action(content);
                }
            }
        }

        /// <summary>
        /// Retrieves contents from the tiles.
        /// </summary>
        /// <typeparam name="T">The content type</typeparam>
        /// <param name="workspace">The workspace object</param>
        /// <returns>A list of contents</returns>
        public static IList<T> RetrieveContents<T>(IWorkspace workspace) where T : class, IContent
        {
            // Returns null only when the workspace or its active monitor is missing. A page that
            // is not a host, or has no displayed layout, yields an empty list.
            if (workspace?.ActiveMonitor == null)
            {
                return null;
            }

            var contents = new List<T>();

            var currentMonitorPage = workspace.ActiveMonitor.ActivePage as ITileLayoutHost;
            if (currentMonitorPage != null)
            {
                ITileLayout displayedLayout = currentMonitorPage.DisplayedLayout;
                if (displayedLayout != null)
                {
                    var states = displayedLayout.UnpackedLayout != null ? displayedLayout.UnpackedLayout.States : displayedLayout.States;
                    foreach (var state in states)
                    {
                        var tileContentGroup = state.Content;
                        if (tileContentGroup != null)
                        {
                            // Each tile adds at most one item. The first match wins, in this
                            // order: the group itself as T, then CurrentOverride, then Current.
                            // Tiles with no match are skipped, and the same content shown in
                            // several tiles is added once per tile.
                            T tileContent = tileContentGroup as T;
                            if (tileContent == null)
                            {
                                var contentOverride = tileContentGroup.CurrentOverride;
                                if (contentOverride != null)
                                {
                                    tileContent = contentOverride as T;
                                }
                            }
                            if (tileContent == null)
                            {
                                tileContent = tileContentGroup.Current as T;
                            }
                            if (tileContent != null)
                            {
                                contents.Add(tileContent);
                            }
                        }
                    }
                }
            }

            return contents;
        }

    }
}
