using Lantedor.VideoSurveillance.Common.Crypto;
using Lantedor.Synergis.Common.Interfaces.Export;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.ObjectModel;

using Lantedor.Diagnostics;

using Lantedor.Platform.Interfaces.Tiles;
using Lantedor.VideoSurveillance.Interfaces;
using Lantedor.VideoSurveillance.Interfaces.Services;

using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.Components;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Contents;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Common.Interfaces.Remoting;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Tiles.Contents;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.Layouts;
using Lantedor.Synergis.Windows.Data.Remoting;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.Actions.Application;

using Lantedor.Windows.Controls;

using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Epsilon.Common.Interfaces.Monitors;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.SharedComponents;

using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.Interfaces;
using Lantedor.Sentinel.Common.Interfaces.Pages;
using Lantedor.Sentinel.Resources;


using Lantedor.Workspace;
using Lantedor.Workspace.Commands;
using Lantedor.Workspace.Components;
using Lantedor.Workspace.Monitors;
using Lantedor.Workspace.Pages;
using Lantedor.Workspace.SharedComponents;

using Lantedor.Workspace.Options;

namespace Lantedor.Synergis.Tiles
{
    using PrefetchQueryData = Lantedor.Synergis.Common.Interfaces.Contents.PrefetchQueryData;
    /// <summary>
    /// Represents a page that is based on a tile layout for User Interface purposes.
    /// </summary>
    public class TileLayout : FieldLayout, ITileLayout
    {
        /// <summary>
        /// The properties pane width when expanded.
        /// </summary>
        public const double PropertiesPaneWidthExpanded = 304.0;

        /// <summary>
        /// The properties pane width maximum value.
        /// </summary>
        public const double PropertiesPaneWidthMax = 704.0;

        /// <summary>
        /// The properties pane width minimum value.
        /// </summary>
        public const double PropertiesPaneWidthMin = 204.0;

        /// <summary>
        /// Logger name.
        /// </summary>
        public const string LoggerName = "TileLayout";

        /// <summary>
        /// One state per tile position. The list only grows with the pattern: CreateStates adds
        /// states when the pattern gains tiles, and nothing removes them when it shrinks. So the
        /// list can be longer than Pattern.Count, and code that means the visible tiles limits
        /// itself to the first Pattern.Count entries.
        /// </summary>
        private readonly List<ITileState> m_states = new List<ITileState>();
        /// <summary>
        /// Re-entrancy guard for OnStateIsSelectedChanged while that handler changes IsSelected on
        /// tiles itself.
        /// </summary>
        private bool m_isSelectingState;
        /// <summary>
        /// This state is not null when we request to select another tile an by do so, the current tile gets unselected.
        /// The state is used to fire all relevant events.
        /// </summary>
        protected ITileState m_lastSelectedState;
        /// <summary>
        /// Saved when fullscreen video starts and restored when it ends.
        /// </summary>
        private bool m_formerShowTilesOnly;
        private bool m_formerSelectedTileExpanded;
        /// <summary>
        /// Built lazily by TileLayoutContent and refilled on every read. Setting it to null forces
        /// a new instance.
        /// </summary>
        private ITileLayoutContent m_tileLayoutContent;
        /// <summary>
        /// True unless the application configuration read in the static constructor says otherwise.
        /// </summary>
        private static readonly bool ClearSwappedTile = true;
        /// <summary>
        /// False unless set from configuration. It selects the default properties pane width.
        /// </summary>
        private static readonly bool ExpandDashboard;
        /// <summary>
        /// Read once at construction. When true, ShowTileLayout carries the times and mode of a
        /// playback video over to the new layout's tiles.
        /// </summary>
        private bool m_keepVideoSeekTimeForLayout;

        /// <summary>
        /// Handler used to evaluate a page workspace command.
        /// </summary>
        public delegate void PageWorkspaceCommandCanExecuteHandler(EvaluateCommandEventArgs args);

        /// <summary>
        /// Handler used to execute a page workspace command.
        /// </summary>
        public delegate void PageWorkspaceCommandExecuteHandler(ExecuteCommandEventArgs args);

        /// <summary>
        /// Occurs just before a tile is added into a pattern.
        /// </summary>
        public event EventHandler<CoerceContentEventArgs> CoerceContent;

        /// <summary>
        /// The delegate for the ModifyPattern action. Applications subscribing to this event should return the CanExecute off the action.
        /// </summary>
        public event PageWorkspaceCommandCanExecuteHandler ModifyPatternCanExecute;

        /// <summary>
        /// The delegate for the ModifyPattern action. Applications subscribing to this event should run the action off the command argument.
        /// </summary>
        public event PageWorkspaceCommandExecuteHandler ModifyPatternExecute;

        /// <summary>
        /// This event is raised when the Dependency Property IsTileTrackingEnabled is changed
        /// </summary>
        public event EventHandler IsTileTrackingEnabledChanged;

        /// <summary>
        /// Occurs when the pattern changed in a tile layout.
        /// </summary>
        public event EventHandler PatternChanged;

        /// <summary>
        /// The delegate for the ShowCanvasPaneExecute action. Applications subscribing to this event should return the CanExecute off the command argument.
        /// </summary>
        public event PageWorkspaceCommandCanExecuteHandler ShowOnlyCanvasPaneCanExecute;

        /// <summary>
        /// The delegate for the ShowCanvasPaneExecute action. Applications subscribing to this event should run the action off the command argument.
        /// </summary>
        public event PageWorkspaceCommandExecuteHandler ShowOnlyCanvasPaneExecute;

        /// <summary>
        /// The delegate for the ShowReportPaneExecute action. Applications subscribing to this event should return the CanExecute off the command argument.
        /// </summary>
        public event PageWorkspaceCommandCanExecuteHandler ShowOnlyReportPaneCanExecute;

        /// <summary>
        /// The delegate for the ShowCanvasPaneExecute action. Applications subscribing to this event should run the action off the command argument.
        /// </summary>
        public event PageWorkspaceCommandExecuteHandler ShowOnlyReportPaneExecute;

        /// <summary>
        /// The delegate for the ShowReportAndCanvasPaneExecute action. Applications subscribing to this event should return the CanExecute off the action.
        /// </summary>
        public event PageWorkspaceCommandCanExecuteHandler ShowReportAndCanvasPaneCanExecute;

        /// <summary>
        /// The delegate for the ShowCanvasPaneExecute action. Applications subscribing to this event should run the action off the command argument.
        /// </summary>
        public event PageWorkspaceCommandExecuteHandler ShowReportAndCanvasPaneExecute;

        /// <summary>
        /// The delegate for the PuzzleMoi action. Applications subscribing to this event should run the action off the command argument.
        /// </summary>
        public event PageWorkspaceCommandExecuteHandler PuzzleMoiExecute;

        /// <summary>
        /// Triggered when a tile has been swapped
        /// </summary>
        public event EventHandler<SwapTileEventArgs> SwapTile;

        /// <summary>
        /// Occurs when the content is packed.
        /// </summary>
        public event EventHandler<PackedEventArgs> Packed;

        /// <summary>
        /// occurs when the content is unpacked.
        /// </summary>
        public event EventHandler<UnpackedEventArgs> Unpacked;

        /// <summary>
        /// Occurs when the layout size changes.
        /// </summary>
        public event EventHandler UpdateLayout;

        /// <summary>
        /// Occurs when the SelectedState changed
        /// </summary>
        public event EventHandler SelectedStateChanged;

        #region Command Handlers

        void OnClearAllTilesCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            if (Workspace.IsConnected && !Workspace.Privileges.HasPrivilege(Privilege.ChangeTileContext))
            {
                args.CanExecute = false;
            }
            else
            {
                args.CanExecute = !IsUnpacked;
            }
            args.Handled = true;
        }

        void OnClearAllTilesCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            // Clear skips tiles that CanClearTile rejects. Nothing is cleared while unpacked, and
            // an armed tile holding an active alarm keeps it.
            Clear();
            // The evaluator disables this command while unpacked. This branch packs the group back
            // when execution reaches it anyway.
            if (IsUnpacked)
            {
                Workspace.CommandManager.ExecuteCommand(WorkspaceCommands.TogglePack);
            }
            args.Handled = true;
        }

        void OnPuzzleMoiCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            if (Workspace.IsConnected && !Workspace.Privileges.HasPrivilege(Privilege.ChangeTileContext))
            {
                args.CanExecute = false;
            }
            else
            {
                // KeyStates is a flags value. The equality holds only when Caps Lock is toggled on
                // and not held down at that moment.
                args.CanExecute = !IsUnpacked && Keyboard.GetKeyStates(Key.Capital) == KeyStates.Toggled;
            }
            args.Handled = true;
        }

        void OnPuzzleMoiCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            if (PuzzleMoiExecute != null)
                PuzzleMoiExecute(args);
            args.Handled = true;
        }

        private void OnClearTileCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            ITileState state = GetCurrentTileState(args, true);
            // With no tile state, CanExecute is left as it came in.
            if (Workspace.IsConnected && !Workspace.Privileges.HasPrivilege(Privilege.ChangeTileContext))
            {
                args.CanExecute = false;
            }
            else if (state != null)
            {
                args.CanExecute = CanClearTile(state);
            }
            args.Handled = true;
        }

        private void OnClearTileCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            ITileState state = GetCurrentTileState(args, true);
            if (state == null)
                return;
            // If the parameter is an unpacked group, clearing UnpackedContentGroup packs it
            // through OnUnpackedContentGroupChanged before the tile is emptied.
            ITileContentGroup content = args.Parameter as ITileContentGroup;
            if (content != null)
            {
                if (content.IsUnpacked)
                    UnpackedContentGroup = null;
            }
            // Content is set directly, not through SetStateContent, so nothing is unpacked again.
            // The layout becomes dirty only if there was content.
            if (state.Content != null)
            {
                state.Content = null;
                IsDirty = true;
            }
            args.Handled = true;
        }
        
        void OnCyclePatternNextCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            // && binds tighter than ||. The command is allowed when no layout is unpacked and
            // either a proxy exists but is not logged on, or the user holds ChangeTilePattern.
            args.CanExecute = UnpackedLayout == null && (Workspace.Proxy != null && !Workspace.Proxy.IsLoggedOn || Workspace.Privileges.HasPrivilege(Privilege.ChangeTilePattern));
            args.Handled = true;
        }

        /// <summary>
        /// Parameter 0 steps to the next pattern in the list. A null parameter converts to 0 and
        /// also takes that path. Any other value is decoded below.
        /// </summary>
        void OnCyclePatternNextCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            IList<ITilePattern> patterns = TilePattern.Patterns;
            int current = patterns.IndexOf(Pattern);

            // This command supports two behaviors.  1- A simple increment behavior, 2- A 2X tile increase behavior
            if (Convert.ToInt32(args.Parameter) == 0)
            {
                // Simple increment behavior
                if (current < patterns.Count - 1)
                {
                    // Assigning Pattern runs OnPatternChanged, which adds missing states and marks
                    // the layout dirty. At the last pattern nothing happens, since there is no
                    // wrap.
                    Pattern = patterns[current + 1];
                }
            }
            else
            {
                // From here the parameter is unboxed, so it must be a boxed int; Convert.ToInt32
                // above would also accept other numeric types. The value encodes a range and a
                // mode. 0, 2, 4 and 6 select tile counts [1,4[, [4,9[, [9,16[ and [16,200[. Adding
                // 1000 switches to range cycling. 2000 and above only toggles fullscreen.
                int patternTileCount = (int)args.Parameter;
                int maxPatternTileCount = 0;
                // Only 1000 is removed. Example: 1002 becomes 2, which selects [4,9[. 2004 becomes
                // 1004, which matches no case below; that value goes to the fullscreen branch, so
                // no pattern is chosen anyway.
                if ((int)args.Parameter >= 1000)
                {
                    // This is 2X tile increase behavior, bypassing the 'quad or nothing' rule 
                    patternTileCount -= 1000;
                }
                // Any other value keeps its own number as the tile count and leaves the upper
                // bound at 0. The range search below then matches nothing.
                if (patternTileCount == 0) // Tile count range [1, 4[
                {
                    patternTileCount = 1;
                    maxPatternTileCount = 4;
                }
                else if (patternTileCount == 2) // Tile count range [4, 9[
                {
                    patternTileCount = 4;
                    maxPatternTileCount = 9;
                }
                else if (patternTileCount == 4) // Tile count range [9, 16[
                {
                    patternTileCount = 9;
                    maxPatternTileCount = 16;
                }
                else if (patternTileCount == 6) // Tile count range [16, 200[
                {
                    patternTileCount = 16;
                    maxPatternTileCount = 200;
                }
                // If the type of the parameter is int and it's greater than 2000, we toggle the presentation from full screen 
                if ((int)args.Parameter >= 2000)
                {
                    // first we need to toggle off the presentation mode
                    OnToggleFullscreenTileCommandExecuted(command, args);
                }
                else if ((int)args.Parameter < 1000)
                {
                    // Default behavior: Cycle through all NxN patterns, bypassing extended patterns (2x1, 1x2), starting over from the beginning (1x1)
                    //                   if pattern currently at the end of the cycle (currently: Canvas plus grid).
                    for (int i = 0; i < patterns.Count - 1; i++)
                    {
                        // Under 1000, the first square pattern with exactly that many tiles wins.
                        // Example: parameter 4 picks the first 9-tile pattern whose Rows equal
                        // Columns. The loop bound leaves out the last pattern in the list.
                        if (patterns[i].Count == patternTileCount && patterns[i].Rows == patterns[i].Columns)
                        {
                            Pattern = patterns[i];
                            break;
                        }
                    }
                }
                else
                {
                    // Range mode searches forward from the pattern after the current one, then
                    // wraps from the first pattern up to the one before it. The current pattern
                    // and the last pattern in the list are never picked. Example: on a 4-tile
                    // pattern, 1002 moves to the next pattern holding 4 to 8 tiles, or wraps to an
                    // earlier one.
                    bool foundSpecialPattern = false;
                    // Special behavior: Cycle through all patterns with tile count between [patternTileCount, maxPatternTileCount[, starting over from the beginning.
                    for (int i = current + 1; i < patterns.Count - 1; i++)
                    {
                        if (patterns[i].Count >= patternTileCount && patterns[i].Count < maxPatternTileCount)
                        {
                            Pattern = patterns[i];
                            foundSpecialPattern = true;
                            break;
                        }
                    }

                    if (!foundSpecialPattern)
                    {
                        for(int i = 0; i < current; ++i)
                        {
                            if (patterns[i].Count >= patternTileCount && patterns[i].Count < maxPatternTileCount)
                            {
                                Pattern = patterns[i];
                                break;
                            }
                        }
                    }
                }
            }    
            args.Handled = true;
        }

        void OnCyclePatternPreviousCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            IList<ITilePattern> patterns = TilePattern.Patterns;
            int current = patterns.IndexOf(Pattern);
            // We do not loop to the last pattern: once the first pattern is reached, cycling back stops.
            if (current > 0)
            {
                Pattern = patterns[current - 1];
            }
            args.Handled = true;
        }

        void OnCyclePatternPreviousEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            args.CanExecute = UnpackedLayout == null && (Workspace.Proxy != null && !Workspace.Proxy.IsLoggedOn || Workspace.Privileges.HasPrivilege(Privilege.ChangeTilePattern));
            args.Handled = true;
        }

        void OnSelectTilePatternEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            args.CanExecute = true;
            args.Handled = true;
        }

        void OnSelectTilePatternCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            IList<ITilePattern> patterns = TilePattern.Patterns;
            var patternTileCount = Convert.ToInt32(args.Parameter);
            // Non-extended patterns win, and an extended pattern with that count is the fallback.
            // An unknown count leaves the pattern unchanged.
            var pattern = patterns.FirstOrDefault(p => p.Count == patternTileCount && p.Extended == false);
            if (pattern == null)
                pattern = patterns.FirstOrDefault(p => p.Count == patternTileCount);

            if (pattern != null)
            {
                Pattern = pattern;
            }
            args.Handled = true;
        }

        private void OnDisplayContentCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            if (Workspace.IsConnected == false || Workspace.Privileges.HasPrivilege(Privilege.ChangeTileContext))
            {
                var tileContentGroup = args.Parameter as ITileContentGroup;
                if (tileContentGroup != null)
                {
                    // While a tile is expanded, content goes into that tile, which must be a
                    // TileState. Otherwise Show picks a free tile or the oldest tile.
                    if (ExpandedState == null)
                    {
                        Show(tileContentGroup);
                    }
                    else
                    {
                        Show(tileContentGroup, (TileState)ExpandedState, true);
                    }
                }
            }
            args.Handled = true;
        }

        void OnDisplayContentEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            var content = args.Parameter as ITileContentGroup;
            if (content != null)
            {
                // A parameter that is not a group leaves CanExecute as it came in.
                args.CanExecute = IsContentSupported(content) && Workspace.Privileges.HasPrivilege(Privilege.ChangeTileContext);
            }
            args.Handled = true;
        }

        /// <summary>
        /// Claims the command only while unpacked, to disable it. Otherwise it is left unhandled
        /// for other handlers.
        /// </summary>
        void OnGotoNextContentInCycleCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            if (IsUnpacked)
            {
                args.CanExecute = false;
                args.Handled = true;
            }
        }

        void OnGotoNextContentInCycleAllCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            // Enabled only when nothing is unpacked, both privileges are held, and at least one
            // tile is not cycling. Execute steps only those tiles.
            args.CanExecute = !IsUnpacked && Workspace.Privileges.HasPrivileges(new[] { Privilege.ChangeTileContext, Privilege.StartStopSequence })
                && m_states.Any(x => x != null && !x.IsContentCycling);
            args.Handled = true;
        }

        void OnGotoNextContentInCycleAllCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            foreach (ITileState state in m_states)
            {
                if (state != null && !state.IsContentCycling)
                    state.GotoNextContentInTileCycle();
            }
            args.Handled = true;
        }

        void OnGotoPrevContentInCycleCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            if (IsUnpacked)
            {
                args.CanExecute = false;
                args.Handled = true;
            }
        }

        void OnGotoPrevContentInCycleAllCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            args.CanExecute = !IsUnpacked && Workspace.Privileges.HasPrivileges(new[] { Privilege.ChangeTileContext, Privilege.StartStopSequence })
                && m_states.Any(x => x != null && !x.IsContentCycling);
            args.Handled = true;
        }

        void OnGotoPrevContentInCycleAllCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            foreach (ITileState state in m_states)
            {
                if (state != null && !state.IsContentCycling)
                    state.GotoPrevContentInTileCycle();
            }
            args.Handled = true;
        }

        void OnModifyPatternCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            if (ModifyPatternCanExecute != null)
                ModifyPatternCanExecute(args);
        }

        void OnModifyPatternCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            if (ModifyPatternExecute != null)
                ModifyPatternExecute(args);
        }

        private void OnNavigateBackTileCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            var state = GetCurrentTileState(args, true);
            if (state != null)
            {
                // Disabled for an armed tile holding alarm content and whenever unpacked. Web
                // content decides from its own navigation.
                if (Workspace.Privileges.HasPrivilege(Privilege.ChangeTileContext) == false
                    || state.Content is IAlarmContent && state.IsAlarmArmed
                    || IsUnpacked)
                {
                    args.CanExecute = false;
                }
                else if (state.Content != null && state.Content.Current != null && state.Content.Current is IWebContent && ((IWebContent)state.Content.Current).HasUrl)
                {
                    args.CanExecute = ((IWebContent)state.Content.Current).CanGoBackward;
                }
                else if (state.IsHistoryEnabled)
                {
                    ReadOnlyCollection<ITileContentGroup> history = state.History;
                    // && binds before ||. Back is possible when the current content is not in the
                    // history (back then goes to the last entry) or sits after the first entry.
                    // Example: history [A, B, C] showing B enables back to A, showing D enables
                    // back to C, and showing A disables it.
                    args.CanExecute = history.Count > 0 && history.IndexOf(state.Content) == -1 || history.IndexOf(state.Content) > 0;
                }
            }
            args.Handled = true;
        }

        private void OnNavigateBackTileCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            ITileState state = GetCurrentTileState(args, true);
            if (state != null)
            {
                if (state.Content != null
                    && state.Content.Current is IWebContent
                    && ((IWebContent)state.Content.Current).HasUrl)
                {
                    ((IWebContent)state.Content.Current).GoBackward();
                }
                else
                {
                    // An unpacked group is packed first, with the tile's current content as the
                    // one the group keeps showing.
                    if (UnpackedContentGroup != null && state.Content != null)
                    {
                        Workspace.CommandManager.ExecuteCommand(WorkspaceCommands.TogglePack, state.Content.Current);
                    }
                    ITileContentGroup content = null;

                    // Fallback order: the previous history entry first. Next comes the saved event
                    // content, then the saved previous content; each is used once and clears the
                    // tile state first. Last comes the newest history entry, which needs at least
                    // one entry in History.
                    if (state.History.IndexOf(state.Content) > 0)
                    {
                        content = state.History[state.History.IndexOf(state.Content) - 1];
                    }
                    else if (state.PreviousEventContent != null)
                    {
                        state.ClearTileState();         // Clear Bookmarks in History
                        content = state.PreviousEventContent;       // Back to the previous Event content
                        state.PreviousEventContent = null;
                    }
                    else if (state.PreviousContent != null)
                    {
                        state.ClearTileState();         // Clear Bookmarks in History
                        content = state.PreviousContent;       // Now we move to Previous content
                        state.PreviousContent = null;
                    }
                    else
                    {
                        content = state.History[state.History.Count - 1];
                    }

                    if (content != null)
                    {
                        // A history entry still flagged as unpacked is unpacked again before it is
                        // applied.
                        if (content.IsUnpacked)
                            Unpack(content);

                        ApplyContent(content, state);
                    }
                }
            }
            args.Handled = true;
        }

        private void OnNavigateForwardTileCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            ITileState state = GetCurrentTileState(args, true);

            // Forward is disabled on alarm pages as a whole. Back and home are disabled only for
            // an armed tile holding alarm content.
            if (Workspace.Privileges.HasPrivilege(Privilege.ChangeTileContext) == false || this is IAlarmPage || IsUnpacked)
            {
                args.CanExecute = false;
            }
            else if (state != null)
            {
                if (state.Content != null && state.Content.Current != null && state.Content.Current is IWebContent && ((IWebContent)state.Content.Current).HasUrl)
                {
                    args.CanExecute = ((IWebContent)state.Content.Current).CanGoForward;
                }
                else if (state.IsHistoryEnabled)
                {
                    // Forward needs the current content inside the history and not at its end, so
                    // the index must be in [0, Count - 2]. Example: [A, B, C] showing B enables
                    // forward to C. Showing C, or content not in the history, disables it.
                    args.CanExecute = state.History.IndexOf(state.Content) < state.History.Count - 1 && state.History.IndexOf(state.Content) > -1;
                }
            }
            args.Handled = true;
        }

        private void OnNavigateForwardTileCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            ITileState state = GetCurrentTileState(args, true);
            if (state != null)
            {
                if (state.Content != null && state.Content.Current != null && state.Content.Current is IWebContent && ((IWebContent)state.Content.Current).HasUrl)
                {
                    ((IWebContent)state.Content.Current).GoForward();
                }
                else
                {
                    if (UnpackedContentGroup != null && state.Content != null)
                    {
                        Workspace.CommandManager.ExecuteCommand(WorkspaceCommands.TogglePack, state.Content.Current);
                    }

                    // Relies on the evaluator having checked that the current content is in the
                    // history with an entry after it.
                    ApplyContent(state.History[state.History.IndexOf(state.Content) + 1], state);
                }
            }
            args.Handled = true;
        }

        private void OnNavigateHomeTileCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            ITileState state = GetCurrentTileState(args, true);
            if (state != null)
            {
                if (Workspace.Privileges.HasPrivilege(Privilege.ChangeTileContext) == false
                    || state.Content is IAlarmContent && state.IsAlarmArmed
                    || IsUnpacked)
                {
                    args.CanExecute = false;
                }
                else if (state.Content != null
                         && state.Content.Current != null
                         && state.Content.Current is IWebContent
                         && ((IWebContent)state.Content.Current).HasUrl)
                {
                    args.CanExecute = true;
                }
                else if (state.IsHistoryEnabled)
                {
                    args.CanExecute = state.History.Count > 0;
                }
            }
            args.Handled = true;
        }

        private void OnNavigateHomeTileCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            ITileState state = GetCurrentTileState(args, true);
            if (state != null)
            {
                if (state.Content != null
                    && state.Content.Current is IWebContent
                    && ((IWebContent)state.Content.Current).HasUrl)
                {
                    ((IWebContent)state.Content.Current).Home();
                }
                else
                {
                    bool isContentSame = false;
                    // Decides whether home is the content already shown. Events compare by Key,
                    // entity groups by EntityGuid, and single-content groups by the EntityGuid of
                    // their content. Any other mix counts as different.
                    if (state.Content != null && state.HomeContent != null)
                    {
                        if (state.Content is IEventContent && (state.HomeContent is IEventContent))
                        {
                            isContentSame = ((IEventContent)state.Content).Key == ((IEventContent)state.HomeContent).Key;
                        }
                        else if (state.Content is IEntityContentGroup && (state.HomeContent is IEntityContentGroup))
                        {
                            isContentSame = ((IEntityContentGroup)state.Content).EntityGuid == ((IEntityContentGroup)state.HomeContent).EntityGuid;
                        }
                        else if (state.Content.Current != null && state.HomeContent.Current != null
                                && state.Content.Current is IEntityContent && state.Content.Contents.Count == 1
                                && state.HomeContent.Current is IEntityContent && state.HomeContent.Contents.Count == 1)
                        {
                            isContentSame = ((IEntityContent)state.Content.Current).EntityGuid == ((IEntityContent)state.HomeContent.Current).EntityGuid;
                        }
                    }

                    // A fresh group is built from the home content. If there is no builder
                    // service, or the home content is of none of the built types, nothing happens.
                    ITileContentGroup content = BuildContent(state.HomeContent);
                    if (content != null)
                    {
                        if (UnpackedContentGroup != null && state.Content != null)
                        {
                            Workspace.CommandManager.ExecuteCommand(WorkspaceCommands.TogglePack, state.Content.Current);
                        }
                        // The same content is reloaded in place rather than applied as new
                        // content.
                        if (isContentSame)
                        {
                            state.ReloadContent(content);
                        }
                        else
                        {
                            ApplyContent(content, state);
                        }
                    }
                }
            }
            args.Handled = true;
        }

        private void OnRecordIncidentCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            ITileState state = GetCurrentTileState(args, false);
            // Requires a connected workspace, the CreateIncidents privilege and the feature
            // identified by this GUID. Otherwise the command is disabled.
            if (state != null && Workspace != null && Workspace.IsConnected
                && Workspace.Privileges.HasPrivilege(Privilege.CreateIncidents)
                && Lantedor.Synergis.Windows.Data.FeatureManager.FeatureAvailabilityManager.Instance.IsAvailable(new[] { "B4011CF8-00BA-4B93-90F6-C6EE4026EB03" }))
            {
                bool available = true;
                // While recording, the command stays enabled so the recording can be stopped.
                // Before starting, a video tile needs a recording status other than NoRecording.
                // Tiles without video content are allowed.
                if (!state.IsRecordingIncident)
                {
                    IVideoContent videoContent = state.Content?.Current as IVideoContent;
                    if (videoContent != null)
                        available = (videoContent.Recording != RecordingState.NotRecording);
                }

                args.CanExecute = available;

                if (state.IsRecordingIncident)
                {
                    args.OverridenIcon = ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.Image8);
                    args.OverridenName = TLanguage.GetString(10105);
                }
                else
                {
                    args.OverridenIcon = ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.Image7);
                    args.OverridenName = TLanguage.GetString(10104);
                }
            }
            else
            {
                args.CanExecute = false;
            }
            args.Handled = true;
        }

        private void OnRecordIncidentCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            ITileState state = GetCurrentTileState(args, false);
            if (state != null)
            {
                state.IsRecordingIncident = !state.IsRecordingIncident;
                if (state.IsRecordingIncident == false)
                {
                    // Completion is queued on the dispatcher, so it runs after this command
                    // returns.
                    Dispatcher.BeginInvoke(new Action(state.CompleteIncidentRecording));
                }
            }
            args.Handled = true;
        }

        private void OnReloadTileCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            ITileState state = GetCurrentTileState(args, true);
            if (state != null)
            {
                // Alarm tiles never reload. Non-web tiles without history leave CanExecute as it
                // came in.
                if (state.Content is IAlarmContent || IsUnpacked)
                {
                    args.CanExecute = false;
                }
                else if (state.Content != null
                    && state.Content.Current is IWebContent
                    && ((IWebContent)state.Content.Current).HasUrl)
                {
                    args.CanExecute = true;
                }
                else if (state.IsHistoryEnabled)
                {
                    args.CanExecute = state.Content != null;
                }
            }
            args.Handled = true;
        }

        private void OnReloadTileCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            ITileState state = GetCurrentTileState(args, true);
            if (state != null)
            {
                if (state.Content != null
                    && state.Content.Current is IWebContent
                    && ((IWebContent)state.Content.Current).HasUrl)
                {
                    ((IWebContent)state.Content.Current).Refresh();
                }
                else
                {
                    // The tile's content is rebuilt and reloaded in place. Content that cannot be
                    // rebuilt is left as it is.
                    ITileContentGroup content = BuildContent(state.Content);
                    if (content != null)
                    {
                        if (UnpackedContentGroup != null && state.Content != null)
                        {
                            Workspace.CommandManager.ExecuteCommand(WorkspaceCommands.TogglePack, state.Content.Current);
                        }
                        state.ReloadContent(content);
                    }
                }
            }
            args.Handled = true;
        }

        private void OnSelectNextTileCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            // Two or more states are needed. The count includes states beyond the current pattern.
            args.CanExecute = m_states.Count > 1;
            args.Handled = true;
        }

        private void OnSelectNextTileCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            // With nothing selected, both next and previous pick tile 0.
            if (SelectedState == null)
            {
                SelectedState = m_states[0];
                SelectedState.IsSelected = true;
            }
            else
            {
                int i = m_states.IndexOf(SelectedState) + 1;
                // Wraps at Pattern.Count, not m_states.Count, because states beyond the pattern
                // can remain after it shrinks. Selection goes through IsSelected, so
                // OnStateIsSelectedChanged updates SelectedState and may refuse the change while
                // another tile is expanded. Example: pattern of 4 with tile 3 selected moves to
                // tile 0.
                if (i >= Pattern.Count)
                    i = 0;
                m_states[i].IsSelected = true;
            }
            args.Handled = true;
        }

        private void OnSelectPreviousTileCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            args.CanExecute = m_states.Count > 1;
            args.Handled = true;
        }

        private void OnSelectPreviousTileCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            if (SelectedState == null)
            {
                SelectedState = m_states[0];
                SelectedState.IsSelected = true;
            }
            else
            {
                // Example: pattern of 4 with tile 0 selected wraps to tile 3.
                int i = m_states.IndexOf(SelectedState) - 1;
                if (i < 0)
                    i = Pattern.Count - 1;
                m_states[i].IsSelected = true;
            }
            args.Handled = true;
        }

        private void OnSelectTileCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            if (args.Parameter is int tile)
            {
                // Negative numbers pass this test, but SelectTile ignores them. A parameter that
                // is not an int leaves the command unhandled.
                args.CanExecute = tile < m_states.Count;
                args.Handled = true;
            }
        }

        private void OnSelectTileCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            if (args.Parameter is int tile)
            {
                SelectTile(tile);
                args.Handled = true;
            }
        }


        void OnShowCanvasAndReportPaneCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            if (ShowReportAndCanvasPaneCanExecute != null)
                ShowReportAndCanvasPaneCanExecute(args);
        }

        void OnShowCanvasAndReportPaneCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            if (ShowReportAndCanvasPaneExecute != null)
                ShowReportAndCanvasPaneExecute(args);
        }

        void OnShowOnlyCanvasPaneCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            if (ShowOnlyCanvasPaneCanExecute != null)
                ShowOnlyCanvasPaneCanExecute(args);
        }

        void OnShowOnlyCanvasPaneCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            if (ShowOnlyCanvasPaneExecute != null)
                ShowOnlyCanvasPaneExecute(args);
        }

        void OnShowOnlyReportPaneCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            if (ShowOnlyReportPaneCanExecute != null)
                ShowOnlyReportPaneCanExecute(args);
        }

        void OnShowOnlyReportPaneCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            if (ShowOnlyReportPaneExecute != null)
                ShowOnlyReportPaneExecute(args);
        }

        private void OnShowOriginalStreamsCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            if (ShowOriginalStreams)
            {
                args.OverridenIcon = ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.Image50);
                args.OverridenName = TLanguage.GetString(268437933);
            }
            else
            {
                args.OverridenIcon = ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.Image51);
                args.OverridenName = TLanguage.GetString(268437932);
            }
            args.CanExecute = Workspace.Privileges.HasPrivilege(Privilege.RemovePrivacyProtection)
                              && !Lantedor.Synergis.Windows.Data.FeatureManager.FeatureAvailabilityManager.IsSecurityCenterCompact        // We want to disable the "view high quality" feature in compact SC
                              && !(Workspace.ActiveMonitor.ActivePage is IAlarmPage)                        // Don't allow view high quality concurrency between the real time monitor and the activity/alarm monitor
                              && (!(Workspace.ActiveMonitor.ActivePage is IMappingPage mappingPage) || mappingPage.CanvasMode == default(Common.Enumerations.CanvasMode));  // Only allow the feature in the default canvas mode
            args.Handled = true;
        }

        private void OnShowOriginalStreamsCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            ShowOriginalStreams = !ShowOriginalStreams;
            args.Handled = true;
        }

        private void OnStopCyclingCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            args.CanExecute = Workspace.Privileges.HasPrivilege(Privilege.StartStopSequence);
            args.Handled = true;
        }

        private void OnStopCyclingCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            // The target is the tile holding the group, else the tile holding this single content.
            // The selected tile is used only when the parameter is neither type. A parameter found
            // in no tile leaves nothing to stop.
            ITileState tile = null;
            ITileContentGroup group = args.Parameter as ITileContentGroup;
            ITileContent content = args.Parameter as ITileContent;

            if (group != null)
            {
                int index = FindState(group);
                if (index > -1)
                {
                    tile = m_states[index];
                }
            }
            else if (content != null)
            {
                int index = FindState(content);
                if (index > -1)
                {
                    tile = m_states[index];
                }
            }
            else
            {
                // For backwards compatibility in case no parameter is given
                tile = SelectedState;
            }

            if (tile != null)
            {
                // Pause is logged, and the layout marked dirty, only when the tile was cycling.
                // StopTileCycling runs either way.
                if (tile.IsContentCycling)
                {
                    if (tile.Content is ISequenceContent)
                    {
                        ((ISequenceContent)tile.Content).LogActivity(KnownActivityTypes.SequencePaused);
                    }
                    IsDirty = true;
                }
                tile.StopTileCycling();
            }
            args.Handled = true;
        }

        private void OnStopCyclingAllCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            args.CanExecute = Workspace.Privileges.HasPrivilege(Privilege.StartStopSequence);
            args.Handled = true;
        }

        private void OnStopCyclingAllCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            foreach (ITileState state in m_states)
            {
                if (state != null)
                {
                    if (state.IsContentCycling)
                    {
                        if (state.Content is ISequenceContent)
                        {
                            ((ISequenceContent)state.Content).LogActivity(KnownActivityTypes.SequencePaused);
                        }
                        IsDirty = true;
                    }
                    state.StopTileCycling();
                }
            }
            args.Handled = true;
        }

        private void OnSynchronizeVideoCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            if (SynchronizeVideo)
            {
                args.OverridenIcon = ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.Image58);
                args.OverridenName = TLanguage.GetString(6770);
            }
            else
            {
                args.OverridenIcon = ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.Image57);
                args.OverridenName = TLanguage.GetString(5211);
            }

            // Same offline rule as pattern cycling: a proxy that is not logged on bypasses the
            // privilege.
            args.CanExecute = (Workspace.Proxy != null && !Workspace.Proxy.IsLoggedOn || Workspace.Privileges.HasPrivilege(Privilege.AllowPlaybackVideo));
            args.Handled = true;
        }

        private void OnSynchronizeVideoCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            SynchronizeVideo = !SynchronizeVideo;
            args.Handled = true;
        }

        void OnToggleExpandTileCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            ITileState state = GetCurrentTileState(args, false);
            if (state != null && Workspace != null
                && (Workspace.IsConnected == false || Workspace.Privileges.HasPrivilege(Privilege.ChangeWorkspace)))
            {
                bool hasContent = state.Content != null;
                // Disabled in fullscreen video and for empty tiles. When connected,
                // ChangeWorkspace is required.
                args.CanExecute = !IsFullscreenVideo
                                  && hasContent;
                if (state.IsExpanded)
                {
                    args.OverridenIcon = ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.Image300);
                    args.OverridenName = TLanguage.GetString(1408);
                }
                else
                {
                    args.OverridenIcon = ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.Image301);
                    args.OverridenName = TLanguage.GetString(1246);
                }
            }
            else
            {
                args.CanExecute = false;
            }
            args.Handled = true;
        }

        void OnToggleExpandTileCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            try
            {
                // Set while the tile's IsExpanded changes here, and reset in finally.
                IsUpdatingStateIsExpanded = true;

                ITileState state = GetCurrentTileState(args, true);
                if (state != null)
                {
                    state.IsExpanded = !state.IsExpanded;
                }
                args.Handled = true;
            }
            finally
            {
                IsUpdatingStateIsExpanded = false;
            }
        }

        private void OnToggleFullscreenTileCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            ITileState state = GetCurrentTileState(args, false);
            if (state != null)
            {
                bool hasContent = state.Content != null;
                args.CanExecute = Workspace != null
                                  && (Workspace.IsConnected == false || Workspace.Privileges.HasPrivilege(Privilege.ChangeWorkspace))
                                  && hasContent;

                if (IsFullscreenVideo)
                {
                    args.OverridenIcon = ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.Image211);
                    args.OverridenName = TLanguage.GetString(4105);
                }
                else
                {
                    args.OverridenIcon = ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.Image210);
                    args.OverridenName = TLanguage.GetString(3860);
                }
            }
            else
            {
                args.CanExecute = false;
            }
            args.Handled = true;
        }

        private void OnToggleFullscreenTileCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            try
            {
                // Set while IsExpanded changes as a side effect of fullscreen. finally resets it
                // even if a handler throws.
                IsUpdatingStateIsExpanded = true;

                IsFullscreenVideo = !IsFullscreenVideo;

                // An unpacked child layout toggles together with this one.
                if (UnpackedLayout is TileLayout)
                {
                    TileLayout layout = (TileLayout)UnpackedLayout;
                    layout.IsFullscreenVideo = !layout.IsFullscreenVideo;
                }

                args.Handled = true;
            }
            finally
            {
                IsUpdatingStateIsExpanded = false;
            }
        }

        private void OnTogglePackCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            // Needs StartStopSequence. When a group is already unpacked, the command packs it and
            // is enabled unless in fullscreen. Otherwise it unpacks, and needs a tile whose group
            // holds more than one content and is not IRemoteSequenceableContent. Standalone tiles
            // and a missing tile always disable it.
            bool canExecute = false;

            var state = GetCurrentTileState(args, false);
            if (Workspace.Privileges.HasPrivilege(Privilege.StartStopSequence))
            {
                if (IsUnpacked)
                {
                    args.OverridenIcon = ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.Image121);
                    args.OverridenName = TLanguage.GetString(3902);
                }
                else
                {
                    args.OverridenIcon = ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.Image26);
                    args.OverridenName = TLanguage.GetString(3903);
                }

                if (UnpackedContentGroup != null)
                {
                    // We are currently unpacked and we cannot pack this monitor.
                    // The presentation mode must first be closed before the command is enabled
                    //
                    // This is used to prevent the pack from being automatically set to "canexecute" when
                    // an alarm gets automatically unpacked. Because the pack command does not perform the check to
                    // select the correct unpacked content, it usually resizes another mixed element erroneously.
                    canExecute = !IsFullscreenVideo;
                }
                else if (state?.Content != null && !(state.Content is IRemoteSequenceableContent))
                {
                    // Example: a group of 3 cameras can be unpacked; a group of 1 cannot.
                    canExecute = state.Content.Contents.Count > 1;
                }

                canExecute = canExecute && state != null && !state.IsStandalone;
            }

            args.CanExecute = canExecute;
            args.Handled = true;
        }

        private void OnTogglePackCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            // The parameter type depends on the direction. Packing takes an ITileContent to keep
            // as current; unpacking takes an ITileContentGroup. A null parameter falls back to the
            // selected tile in both Pack and Unpack.
            if (UnpackedContentGroup != null)
            {
                ITileContent content = args.Parameter as ITileContent;
                Pack(content);
            }
            else
            {
                var content = args.Parameter as ITileContentGroup;
                Unpack(content);
            }
            args.Handled = true;
        }

        private void OnTogglePropertiesPaneCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            // Acts on the active page, which may be a different layout than this one.
            TileLayout tileLayout = Workspace.ActiveMonitor.ActivePage as TileLayout;
            if (tileLayout != null)
            {
                tileLayout.IsPropertiesPaneVisible = !tileLayout.IsPropertiesPaneVisible;
            }
            args.Handled = true;
        }

        private void OnTogglePropertiesPaneEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            TileLayout tileLayout = Workspace.ActiveMonitor.ActivePage as TileLayout;
            ISharedComponent propertiesPane = Workspace.ActiveMonitor.SharedComponents[Epsilon.Common.Interfaces.SharedComponents.SharedComponents.PropertiesPane].FirstOrDefault();
            // Without an active tile layout or a properties pane, CanExecute is left as it came
            // in, yet the command is still marked handled.
            if (tileLayout != null && propertiesPane != null)
            {
                args.CanExecute = !tileLayout.ShowTilesOnly
                                  && propertiesPane.IsAvailable;
            }
            args.Handled = true;
        }

        private void OnToggleShowTilesOnlyCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            args.CanExecute = !IsFullscreenVideo
                             && SupportsTiles
                             && Workspace.Privileges.HasPrivilege(Privilege.ChangeTilePattern);
            args.Handled = true;
        }

        private void OnToggleShowTilesOnlyCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            ShowTilesOnly = !ShowTilesOnly;
            args.Handled = true;
        }

        private void OnToggleStartStopCyclingCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            if (IsUnpacked)
            {
                args.CanExecute = false;
                args.Handled = true;
            }
        }

        private void OnToggleStartStopCyclingAllCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            args.CanExecute = !IsUnpacked && Workspace.Privileges.HasPrivilege(Privilege.StartStopSequence);
            args.Handled = true;
        }

        private void OnToggleStartStopCyclingAllCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            // When the selected tile has content, every tile is set to the opposite of that tile's
            // cycling state, so all tiles end up alike. Without it, each tile flips on its own.
            // Example: the selected tile is cycling and the others are mixed; all of them stop.
            bool? isCycling = null;
            if (SelectedState != null && SelectedState.Content != null)
            {
                isCycling = !SelectedState.IsContentCycling;
            }

            foreach (ITileState state in m_states)
            {
                state.IsContentCycling = isCycling ?? !state.IsContentCycling;

                (state.Content as ISequenceContent)?.LogActivity(state.IsContentCycling
                                                            ? KnownActivityTypes.SequenceResumed
                                                            : KnownActivityTypes.SequencePaused);
            }
            IsDirty = true;
            args.Handled = true;
        }

        private void OnSynchronizedCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            // Starts disabled. The first tile content that can execute the command enables it, and
            // later tiles are not asked.
            args.CanExecute = false;

            // When the layout is unpacked, we do not want to process the commands for the
            // tiles that are left in the pattern.
            IEnumerable<ITileState> states = UnpackedLayout != null ? UnpackedLayout.States : States;

            // While unpacked, only the unpacked layout's tiles are asked, not those left in the
            // pattern.
            foreach (var state in states)
            {
                if (state.Content == null)
                    continue;
                var content = state.Content.Current;

                if (content != null)
                {
                    content.EvaluateCommand(command, args);
                    if (args.CanExecute)
                        break;
                }
            }

            args.Handled = true;
        }

        private void OnSynchronizedCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            ExecuteCommandEventArgs executeArgs;
            // With no parameter, each tile receives a clone of the selected tile's current
            // content. That content must be non-null and implement ICloneable, or the cast throws.
            // The clone goes into a new args object, so results set on it do not reach args.
            if (args.Parameter == null && SelectedContent != null)
            {
                executeArgs = new ExecuteCommandEventArgs(((ICloneable)SelectedContent.Current).Clone());
            }
            else
            {
                executeArgs = args;
            }

            // When the layout is unpacked, we do not want to process the commands for the
            // tiles that are left in the pattern.
            IEnumerable<ITileState> states = UnpackedLayout != null ? UnpackedLayout.States : States;
            foreach (var state in states)
            {
                if (state.Content == null)
                    continue;
                var content = state.Content.Current;

                if (content != null)
                {
                    // One args object is shared by every tile, so Handled is reset before each
                    // one. Every tile receives the command regardless of what earlier tiles did.
                    executeArgs.Handled = false;

                    content.ExecuteCommand(command, executeArgs);
                }
            }
            // Note: Dont pass the dependant property values of 'this' and the 'child' state, as it 
            // may or may not work on remote applications or different monitors. Client/Application
            // must handle this.
            args.Handled = true;
        }

        /// <summary>
        /// Gets the current tile state.
        /// </summary>
        /// <param name="args">The command args.</param>
        /// <returns></returns>
        private ITileState GetCurrentTileState(EvaluateCommandEventArgs args, bool checkUnpackedLayout)
        {
            return GetCurrentTileState(args.Parameter as ITileState, checkUnpackedLayout);
        }

        /// <summary>
        /// Gets the current tile state.
        /// </summary>
        /// <param name="args">The command args.</param>
        /// <returns></returns>
        private ITileState GetCurrentTileState(ExecuteCommandEventArgs args, bool checkUnpackedLayout)
        {
            return GetCurrentTileState(args.Parameter as ITileState, checkUnpackedLayout);
        }

        /// <summary>
        /// Gets the current tile state.
        /// </summary>
        /// <returns></returns>
        private ITileState GetCurrentTileState(ITileState currentTileState, bool checkUnpackedLayout)
        {
            // An explicit state in the command parameter wins over the selection. When
            // checkUnpackedLayout is true and a layout is unpacked, the unpacked layout's selected
            // tile replaces both, even an explicit parameter. The result can be null.
            if (currentTileState == null)
            {
                currentTileState = SelectedState;
            }

            if (checkUnpackedLayout)
            {
                if (UnpackedLayout != null)
                {
                    currentTileState = UnpackedLayout.SelectedState;
                }
            }
            return currentTileState;
        }

        bool GetAndAssignPasswordSuccessful(Lantedor.Platform.Interfaces.Video.IVideoFile videoFile)
        {
            bool result = true;
            if (videoFile.IsPasswordProtected)
            {
                var workspaceServices = Workspace.Services.Get<IVideoService>();
                var password = workspaceServices?.GetPassword(new List<string> { videoFile.FilePath });
                // A missing video service, a null password and an empty password all count as
                // refused.
                if (password == null || password.Length == 0)
                {
                    result = false;
                }
                else
                {
                    try
                    {
                        // Construction can throw. Either way the file is refused and an error is
                        // shown, with a distinct message for PasswordEncryptionVersionInvalid.
                        videoFile.Password = new PasswordCipherFactory(password, videoFile.EncryptionArtifacts);
                    }
                    catch (Exception ex)
                    {
                        result = false;
                        Logger.Warning?.Trace(ex, "Password protected file cannot be decrypted");
                        EmoMessageBox.Show(TLanguage.GetString(10231), ex is PasswordEncryptionVersionInvalid ? TLanguage.GetString(18843) : TLanguage.GetString(18844), // Error was encountered when tried to open clip. Please check if the video file is supported, or try to update to latest version.
                                                                                                                                                                                  TLanguage.GetString(19),
                                                                                                                                                                                  EmoMessageBoxImage.Error);
                    }
                }
            }

            return result;
        }
        #endregion Command Handlers

        #region Serializability
        /// <summary>
        /// Represents a collection of TileState objects.
        /// </summary>
        [CollectionDataContract(ItemName = "State")]
        protected class TileStateCollection : List<ITileState>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="TileLayout.TileStateCollection"/> class.
            /// </summary>
            public TileStateCollection()
            { }

            /// <summary>
            /// Initializes a new instance of the <see cref="TileLayout.TileStateCollection"/> class.
            /// </summary>
            public TileStateCollection(IEnumerable<ITileState> states)
                : base(states)
            { }
        }

        /// <summary>
        /// Represents the data necessary to serialize a tile layout.
        /// </summary>
        [DataContract(Name = "TileLayoutSerializationData")]
        protected class TileLayoutSerializationData : FieldLayoutSerializationData
        {
            /// <summary>
            /// Gets or sets the pattern to use.
            /// </summary>
            [DataMember(Name = "Pattern")]
            public TilePattern Pattern { get; set; }

            /// <summary>
            /// Gets or sets the list of content to display.
            /// </summary>
            [DataMember(Name = "States")]
            public TileStateCollection States { get; set; }

            /// <summary>
            /// Gets or sets the active canvas height
            /// </summary>
            [DataMember(Name = "CanvasHeight")]
            public double CanvasHeight
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the active report height
            /// </summary>
            [DataMember(Name = "ReportHeight")]
            public double ReportHeight
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the layout pane view
            /// </summary>
            [DataMember(Name = "TileLayoutPaneView")]
            public TileLayoutPaneViews TileLayoutPaneView
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets whether video playback should be synchronized or not.
            /// </summary>
            [DataMember(Name = "SynchronizeVideo")]
            public bool SynchronizeVideo { get; set; }

            /// <summary>
            /// Gets or sets whether the properties pane is visible or not.
            /// </summary>
            [DataMember(Name = "IsPropertiesPaneVisible")]
            public bool IsPropertiesPaneVisible { get; set; }

            /// <summary>
            /// Gets or sets the width of the properties pane.
            /// </summary>
            [DataMember(Name = "PropertiesPaneWidth")]
            public double PropertiesPaneWidth { get; set; }

            /// <summary>
            /// Gets or sets whether only the tiles are shown on the view.
            /// </summary>
            [DataMember(Name = "ShowTilesOnly")]
            public bool ShowTilesOnly { get; set; }

            /// <summary>
            /// DataContractSerializer runs no constructors or initializers, so these defaults are
            /// set before members are read. A payload lacking a member keeps them: pane visible,
            /// both heights -1.
            /// </summary>
            [OnDeserializing]
            private void OnDeserializing(StreamingContext context)
            {
                AssignDefaultValues();
            }

            private void AssignDefaultValues()
            {
                IsPropertiesPaneVisible = true;
                CanvasHeight = -1;
                ReportHeight = -1;
            }
        }
        #endregion Serializability

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TileLayout"/> class.
        /// </summary>
        public TileLayout()
        {
            // Initialize the DisplayedLayout to itself. This way, commands and actions from the Tile Layout are handled even when
            // there is no content in the tiles. This fixes the exporting actions.
            DisplayedLayout = this;

            // Creates states for the default pattern and reads the seek-time setting.
            Init();
        }

        void InitializeKeepVideoSeekTimeForLayout()
        {
            bool keepVideoForLayout = false;
            TileLayoutConfiguration config = Lantedor.Configuration.GlobalConfigurationManager.Instance.GetExeConfigurationSection<TileLayoutConfiguration>();
            // A missing configuration section means false.
            if (config != null)
            {
                keepVideoForLayout = config.KeepLastVideoSeekTime;
            }
            m_keepVideoSeekTimeForLayout = keepVideoForLayout;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// The properties pane width when expanded.
        /// </summary>
        public static double PropertiesPaneWidthDefault
        {
            // Example: 304 with ExpandDashboard, else 204. Also used when a saved width is out of
            // range.
            get { return ExpandDashboard ? PropertiesPaneWidthExpanded : PropertiesPaneWidthMin; }
        }

        /// <summary>
        /// Gets or sets whether the layout is paused or not
        /// </summary>
        public bool IsLayoutPaused
        {
            get { return (bool)GetValue(IsLayoutPausedProperty); }
            set { SetValue(IsLayoutPausedProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the alarm armed is enabled or not.
        /// </summary>
        public bool IsAlarmArmed
        {
            get { return (bool)GetValue(IsAlarmArmedProperty); }
            set { SetValue(IsAlarmArmedProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the alarm tracking is enabled or not.
        /// </summary>
        public bool IsAlarmTrackingEnabled
        {
            get { return (bool)GetValue(IsAlarmTrackingEnabledProperty); }
            set { SetValue(IsAlarmTrackingEnabledProperty, value); }
        }

        /// <summary>
        /// The display name of an entity. Returns null when it the entity has never been
        /// loaded.
        /// </summary>
        [RemoteProperty("{7822FEA5-2CD4-451A-B00A-76097309F7F0}")]
        public new string Name
        {
            // Redeclared only to carry the RemoteProperty attribute; the value stays in base.Name.
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <summary>
        /// Gets whether the user is allowed to enter carousel mode.
        /// </summary>
        public virtual bool CanUseCarousel
        {
            get { return false; }
        }

        /// <summary>
        /// Gets whether the tile widget should show on the layout.
        /// </summary>
        public virtual bool ShowTileWidget
        {
            get { return true; }
        }

        /// <summary>
        /// Gets whether the Dashboard width needs to be fixed or not when in tile layout
        /// </summary>
        public virtual bool FixedWidthDashboard
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the alarm monitored mode for the page.
        /// </summary>
        public virtual AlarmMonitoredMode AlarmMonitoredMode
        {
            get { return AlarmMonitoredMode.FreeTileOnly; }
            set { }
        }

        /// <summary>
        /// Gets or sets the canvas height
        /// </summary>
        public double CanvasHeight
        {
            get { return (double)GetValue(CanvasHeightProperty); }
            set { SetValue(CanvasHeightProperty, value); }
        }

        /// <summary>
        /// Gets the list of entities in the active content.
        /// </summary>
        public IList<Guid> DisplayedEntities
        {
            get { return (IList<Guid>)GetValue(DisplayedEntitiesProperty); }
            private set { SetValue(DisplayedEntitiesPropertyKey, value); }
        }

        /// <summary>
        /// Gets or sets the displayed layout.
        /// </summary>
        public ITileLayout DisplayedLayout
        {
            get { return (ITileLayout)GetValue(DisplayedLayoutProperty); }
            protected set { SetValue(DisplayedLayoutProperty, value); }
        }

        /// <summary>
        /// Gets the state that is currently expanded
        /// </summary>
        public ITileState ExpandedState
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the Guid of the page.
        /// </summary>
        public Guid Guid { get; protected set; }

        /// <summary>
        /// Gets whether at least one tile has no content.
        /// </summary>
        public bool HasFreeTile
        {
            get
            {
                // Validate that the pattern is not null.
                if (Pattern == null)
                {
                    return false;
                }

                // Bounded by both counts. Only tiles inside the pattern count as free.
                for (int i = 0; i < Pattern.Count && i < m_states.Count; i++)
                {
                    if (m_states[i].Content == null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Gets whether this is a video or mapping layout.
        /// </summary>
        public virtual bool IsCanvasMode
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets whether this layout is in Mode when all states are disarmed
        /// </summary>
        public bool IsDisarmingAllStates { get; set; }

        /// <summary>
        /// Gets or sets whether this layout is unpacked or not.
        /// </summary>
        public bool IsUnpacked
        {
            get
            {
                // Derived from the tiles' group flags, not from UnpackedContentGroup. Unpack and
                // Pack set those flags.
                foreach (var state in States)
                {
                    if (state.Content != null && state.Content.IsUnpacked)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets or sets whether the layout is updating the state of the dependency property IsExpanded in order to toggle the state of video tiles in fullscreen.
        /// </summary>
        public bool IsUpdatingStateIsExpanded { get; set; }

        /// <summary>
        /// Gets or sets whether the output is limited to the displayed content or not.
        /// </summary>
        [RemoteProperty("{F6964A1D-3377-4A0D-8880-C6A9984A3ED4}")]
        public bool IsFullscreenVideo
        {
            get { return (bool)GetValue(IsFullscreenVideoProperty); }
            set { SetValue(IsFullscreenVideoProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the properties pane is visible or not.
        /// </summary>
        [RemoteProperty("{7051EB6B-B7C3-43AF-AF31-C26272F808C0}")]
        public bool IsPropertiesPaneVisible
        {
            get { return (bool)GetValue(IsPropertiesPaneVisibleProperty); }
            set { SetValue(IsPropertiesPaneVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the tile layout should be in read-only mode.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets whether the tile tracking is enabled or not.
        /// </summary>
        [RemoteProperty("{56CD17AB-6250-423D-B627-343050278A41}")]
        public bool IsTileTrackingEnabled
        {
            get { return (bool)GetValue(IsTileTrackingEnabledProperty); }
            set { SetValue(IsTileTrackingEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the overriden active content.
        /// </summary>
        public ITileContentGroup OverridenActiveContent { get; set; }

        /// <summary>
        /// Gets or sets the current pattern to use.
        /// </summary>
        [RemoteProperty("{1A47422C-14C2-4B33-9B94-A2E8577D4C66}")]
        public ITilePattern Pattern
        {
            get { return (ITilePattern)GetValue(PatternProperty); }
            set { SetValue(PatternProperty, value); }
        }
        /// <summary>
        /// A value that is not a TilePattern becomes null, which OnPatternChanged ignores.
        /// </summary>
        ITilePattern ITileLayout.Pattern { get { return Pattern; } set { Pattern = value as TilePattern; } }

        /// <summary>
        /// Gets or sets the width of the properties pane.
        /// </summary>
        public double PropertiesPaneWidth
        {
            get { return (double)GetValue(PropertiesPaneWidthProperty); }
            set { SetValue(PropertiesPaneWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the report height.
        /// </summary>
        public double ReportHeight
        {
            get { return (double)GetValue(ReportHeightProperty); }
            set { SetValue(ReportHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content that currently has the focus.
        /// </summary>
        public ITileContentGroup SelectedContent
        {
            get { return (ITileContentGroup)GetValue(SelectedContentProperty); }
            protected set { SetValue(SelectedContentPropertyKey, value); }
        }

        /// <summary>
        /// Gets or sets the currently selected tile.
        /// </summary>
        public ITileState SelectedState
        {
            get { return (ITileState)GetValue(SelectedStateProperty); }
            protected set { SetValue(SelectedStatePropertyKey, value); }
        }

        /// <summary>
        /// Gets or sets the show original stream
        /// </summary>
        public bool ShowOriginalStreams
        {
            get { return (bool)GetValue(ShowOriginalStreamsProperty); }
            set { SetValue(ShowOriginalStreamsProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether only the tiles are shown on the view.
        /// </summary>
        public bool ShowTilesOnly
        {
            get { return (bool)GetValue(ShowTilesOnlyProperty); }
            set { SetValue(ShowTilesOnlyProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether this view supports tiles.
        /// </summary>
        public bool SupportsTiles
        {
            get { return (bool)GetValue(SupportsTilesProperty); }
            set { SetValue(SupportsTilesProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether video playback should be synchronized or not.
        /// </summary>
        [RemoteProperty("{41732C0E-1C74-449B-9F68-C9B2A63269AA}")]
        public bool SynchronizeVideo
        {
            get { return (bool)GetValue(SynchronizeVideoProperty); }
            set { SetValue(SynchronizeVideoProperty, value); }
        }

        /// <summary>
        /// Gets the content of this Tile Layout.
        /// </summary>
        public ITileLayoutContent TileLayoutContent
        {
            get
            {
                if (m_tileLayoutContent == null)
                {
                    m_tileLayoutContent = new TileLayoutContent();
                }
                // Refilled from the tiles on every read. Readers share one instance, which changes
                // under them on the next read.
                FillTileLayoutContent();
                return m_tileLayoutContent;
            }
            set { m_tileLayoutContent = value; }
        }

        /// <summary>
        /// Gets or sets the list of tile states.
        /// </summary>
        public IList<ITileState> States
        {
            // A live read-only view over m_states, not a copy. Loops that may change states
            // iterate a new List built from it.
            get { return new ReadOnlyCollection<ITileState>(m_states); }
            protected internal set
            {
                // Replaces the list without subscribing to the new states. AddState and
                // CreateState are the paths that subscribe.
                m_states.Clear();
                if (value != null)
                {
                    foreach (ITileState tileState in value)
                    {
                        m_states.Add(tileState);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Tile Layout Pane View
        /// </summary>
        public TileLayoutPaneViews TileLayoutPaneView
        {
            get { return (TileLayoutPaneViews)GetValue(TileLayoutPaneViewProperty); }
            set { SetValue(TileLayoutPaneViewProperty, value); }
        }

        /// <summary>
        /// Gets the unpacked content group.
        /// </summary>
        public ITileContentGroup UnpackedContentGroup
        {
            get { return (ITileContentGroup)GetValue(UnpackedContentGroupPropertyKey.DependencyProperty); }
            set { SetValue(UnpackedContentGroupPropertyKey, value); }
        }

        /// <summary>
        /// Gets or sets the unpacked layout.
        /// </summary>
        public ITileLayout UnpackedLayout
        {
            get { return (ITileLayout)GetValue(UnpackedLayoutPropertyKey.DependencyProperty); }
            private set { SetValue(UnpackedLayoutPropertyKey, value); }
        }
        #endregion Properties

        #region Static Methods
        /// <summary>
        /// Gets the current tile layout associated to the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <returns></returns>
        public static ITileLayout GetCurrent(IWorkspace workspace)
        {
            var currentPage = workspace?.ActiveMonitor?.ActivePage;

            // A host page yields its displayed layout. Anything else, or a missing monitor or
            // page, yields null.
            if (currentPage is ITileLayout)
            {
                return (ITileLayout)currentPage;
            }
            if (currentPage is ITileLayoutHost)
            {
                return ((ITileLayoutHost)currentPage).DisplayedLayout;
            }
            return null;
        }

        /// <summary>
        /// Sets the current page as dirty.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public static void SetCurrentDirty(IWorkspace workspace)
        {
            ITileLayout layout = GetCurrent(workspace);
            if (layout != null)
            {
                layout.IsDirty = true;
            }
        }
        #endregion Static Methods

        #region Methods

        /// <summary>
        /// Initializes the object.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            foreach (ITileState tileState in m_states)
            {
                ((IWorkspaceExtension)tileState).Initialize(Workspace);
                ITileContentGroup content = tileState.Content;
                if (content != null)
                {
                    content.Initialize(Workspace);
                    // Tiles whose content reports invalid after initialization are emptied.
                    if (content.IsValid == false)
                    {
                        SetStateContent(tileState, null);
                    }
                }
            }

            if (Workspace != null)
            {
                // Dispose removes this handler.
                Workspace.IsMultipleMonitorPropertyChanged += OnWorkspaceIsMultipleMonitorPropertyChanged;
            }
            IOptionsExtension videoOptions = Workspace?.Options["Video"];
            if (videoOptions != null)
            {
                // Overwrites SynchronizeVideo on every Initialize, including a value set earlier.
                // The option must hold a bool or the cast throws.
                this.SynchronizeVideo = (bool)((IDependencyPropertyContainer)videoOptions)["SyncVideoForNewTasks"];
            }
            this.EvaluateArmedStatus();
        }

        /// <summary>
        /// Activates the page in the best monitor.
        /// </summary>
        /// <returns>True if the page was activated, otherwise false.</returns>
        public bool Activate()
        {
            if (Workspace != null)
            {
                foreach (var monitor in Workspace.Monitors)
                {
                    // The first monitor listing this page becomes the active one.
                    if (monitor.Pages.Contains(this))
                    {
                        Workspace.ActiveMonitor = monitor;
                        monitor.ActivePage = this;
                        return true;
                    }
                }
            }
            return false;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Clones the object.
        /// </summary>
        /// <returns></returns>
        public ITileLayout Clone()
        {
            var clone = CreateInstanceCore() as TileLayout;
            if (clone != null)
            {
                CloneCore(clone);
            }
            return clone;
        }

        /// <summary>
        /// Clones the tile layout core.
        /// </summary>
        /// <param name="clone">The cloned copy.</param>
        protected virtual void CloneCore(ITileLayout clone)
        {
            TileLayout copy = clone as TileLayout;
            if (copy != null)
            {
                var clonedStates = new List<ITileState>();
                foreach (var state in m_states)
                {
                    // States are cloned one by one, while the pattern object is shared.
                    clonedStates.Add(state.Clone());
                }

                copy.States = clonedStates;
                copy.Pattern = Pattern;
                copy.IsSelectorPaneVisible = IsSelectorPaneVisible;
                copy.SelectorPaneWidth = SelectorPaneWidth;
                copy.IsPropertiesPaneVisible = IsPropertiesPaneVisible;

                // Initialize runs last, after states, pattern and pane settings are copied.
                copy.Initialize(Workspace);
            }
        }

        /// <summary>
        /// Creates an instance for the Clone function.
        /// </summary>
        /// <returns>The new instance.</returns>
        protected virtual ITileLayout CreateInstanceCore()
        {
            Type type = GetType();
            ITileLayout createdInstance = null;
            try
            {
                // nonPublic true allows a non-public parameterless constructor. Any failure gives
                // null, and Clone then returns null.
                createdInstance = Activator.CreateInstance(type, true) as ITileLayout;
            }
            catch { }

            return createdInstance;
        }

        /// <summary>
        /// Evaluates the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="args">The instance containing the event data.</param>
        public override void EvaluateCommand(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            // If the layout is read-only, we forbid all commands.
            if (IsReadOnly)
            {
                // Read-only refuses every command, including those the displayed layout or the
                // base class would handle.
                args.CanExecute = false;
                args.Handled = true;
                return;
            }

            // Give the commands to the displayed layout. This can be the current layout or unpacked.
            var displayedLayout = DisplayedLayout;
            // The != this test matters. DisplayedLayout starts as this page, and delegating to
            // itself would recurse. Whatever the displayed layout leaves unhandled falls back to
            // this page's own handlers.
            if (displayedLayout != null && displayedLayout != this)
            {
                displayedLayout.EvaluateCommand(command, args);
            }
            // Fallback on the current page
            if (args.Handled == false)
            {
                base.EvaluateCommand(command, args);
            }
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="args">The arguments.</param>
        public override void ExecuteCommand(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            // If the layout is read-only, we forbid all commands.
            if (IsReadOnly)
            {
                args.Result = null;
                args.Handled = true;
                return;
            }

            // Give the commands to the displayed layout. This can be the current layout or unpacked.
            var displayedLayout = DisplayedLayout;
            // Same delegation and recursion rule as EvaluateCommand.
            if (displayedLayout != null && displayedLayout != this)
            {
                displayedLayout.ExecuteCommand(command, args);
            }
            // Fallback on the current page
            if (args.Handled == false)
            {
                base.ExecuteCommand(command, args);
            }
        }

        /// <summary>
        /// Warms up the query caches for a faster rendering.
        /// </summary>
        /// <returns></returns>
        public override ICollection<PrefetchQueryData> Prefetch()
        {
            var queryIndependents = new List<PrefetchQueryData>(m_states.Count);
            foreach (ITileState state in m_states)
            {
                ITileContentGroup content = state.Content;
                if (content != null)
                {
                    // A null query list from a tile is skipped.
                    var queries = content.Prefetch();
                    if (queries != null)
                    {
                        queryIndependents.AddRange(queries);
                    }
                }
            }
            return queryIndependents;
        }

        /// <summary>
        /// Clear the all the tiles.
        /// </summary>
        public void Clear()
        {
            foreach (TileState tile in m_states)
            {
                if (tile.Content != null && CanClearTile(tile))
                {
                    IsDirty |= SetStateContent(tile, null);
                }
            }
        }

        /// <summary>
        /// Applies the content to the specified tile.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="tile">The tile.</param>
        public void ApplyContent(ITileContentGroup content, int tile)
        {
            ApplyContent(content, tile, true);
        }

        /// <summary>
        /// Applies the content to the specified tile.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="tile">The tile.</param>
        ///<param name="copySelectedTileInfo">If true, when loading a state, copies the SelectedTileInfo and doest not reselect the tile.</param>
        public void ApplyContent(ITileContentGroup content, int tile, bool copySelectedTileInfo)
        {
            // Negative indexes are rejected by the list indexer instead.
            if (tile >= m_states.Count)
                throw new ArgumentOutOfRangeException();

            var state = m_states[tile];
            ApplyContent(content, state, copySelectedTileInfo);
        }

        /// <summary>
        /// Applies the content to the specified tile.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="state">The tile state.</param>
        public void ApplyContent(ITileContentGroup content, ITileState state)
        {
            ApplyContent(content, state, true);
        }

        ///Property copySelectedTileInfo determines wheter to copy a selected tile when loading a state.
        ///if false, the tile will be selected by default.
        ///Dont use this for the DoubleClick command since it has state copy detection (CASE 376.27)
        public virtual void ApplyContent(ITileContentGroup content, ITileState state, bool copySelectedTileInfo)
        {
            if (state == null)
                throw new ArgumentNullException();

            // In the CanvasOnly view, ShowCanvasAndReportPane is executed for this page before the
            // content is applied.
            if (TileLayoutPaneView == TileLayoutPaneViews.CanvasOnly)
            {
                var context = new CommandContext(null)
                {
                    TargetPage = this
                };
                Workspace.CommandManager.ExecuteCommand(WorkspaceCommands.ShowCanvasAndReportPane, context);
            }

            // A refused or failed password leaves the tile untouched.
            if (!AssignSingleTileContentPassword(content))
                return;

            // IsDirty is set when this call changes the content.
            IsDirty |= SetStateContent(state, content);
        }

        /// <summary>
        /// Applies carousel content to the specified tile.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="tile">The tile.</param>
        public void ApplyCarouselContent(ITileContentGroup content, int tile)
        {
            // If the tile index is out of range, throw an exception.
            if (tile >= m_states.Count)
                throw new ArgumentOutOfRangeException();

            var state = m_states[tile];
            // Carousel content skips the pane switch, the password prompt and the dirty flag.
            SetStateContent(state, content);
        }

        /// <summary>
        /// Moves the content to the specified tile.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="tile">The tile.</param>
        public void MoveContent(ITileContentGroup content, int tile)
        {
            // If the tile index is out of range, throw an exception.
            if (tile >= m_states.Count)
                throw new ArgumentOutOfRangeException();

            // Locate in which state the content resides and if found, swap the tiles.
            var contentIndex = FindState(content);
            if (contentIndex < 0)
                return;

            MoveContent(contentIndex, tile);
        }

        /// <summary>
        /// Restore the previous arming states that were saved away.
        /// </summary>
        /// <param name="savedStates">The arming states saved.</param>
        public void LoadArmingStates(List<ITileState> savedStates)
        {
            // A null pattern (ie when layout is unpacked) means that there at this point in time no tiles at all
            // and no armed states at all.  restoring the previously saved ones would break stuff.
            // we don't need that extra processing.
            if (Pattern == null)
                return;

            // Flags are restored by position over the pattern's tiles only, and positions past the
            // saved list are disarmed and untracked. Example: a 9-tile pattern with 4 saved states
            // restores tiles 0-3 and clears 4-8. States must hold at least Pattern.Count entries.
            if (Pattern.Count > savedStates.Count)
            {
                int iTile = 0;
                for (; iTile < savedStates.Count; iTile++)
                {
                    this.States[iTile].IsAlarmArmed = savedStates[iTile].IsAlarmArmed;
                    this.States[iTile].IsTracking = savedStates[iTile].IsTracking;
                }

                for (; iTile < Pattern.Count; iTile++)
                {
                    this.States[iTile].IsAlarmArmed = false;
                    this.States[iTile].IsTracking = false;
                }
            }
            else
            {
                for (int iTile = 0; iTile < Pattern.Count; ++iTile)
                {
                    this.States[iTile].IsAlarmArmed = savedStates[iTile].IsAlarmArmed;
                    this.States[iTile].IsTracking = savedStates[iTile].IsTracking;
                }
            }

            // Pairs with SaveArmingStates, which sets this flag to true.
            IsLayoutPaused = false;
        }

        /// <summary>
        /// Save current states, then clear the states
        /// to return a stopped-player state.
        /// </summary>
        public List<ITileState> SaveArmingStates()
        {
            List<ITileState> savingStates = new List<ITileState>();
            // we clone the state shallowly, module state.Content which we throw away so we don't care about that.
            // we only want the IsAlarmArmed and IsTracking state, which must be preserved.
            // The Dashboard stores this away when flipping mode.
            foreach (ITileState state in new List<ITileState>(States))
            {
                // Every state is cloned, including those beyond the pattern. LoadArmingStates
                // reads back only the armed and tracking flags.
                ITileState clonedState = state.Clone();
                savingStates.Add(clonedState);
            }
            IsLayoutPaused = true;
            return savingStates;
        }

        /// <summary>
        /// Moves the content to the specified tile. Swap tiles if the destination is a non-free tile.
        /// </summary>
        /// <param name="tileSourceId">The source tile id.</param>
        /// <param name="tileDestinationId">The destination tile id.</param>
        public void MoveContent(int tileSourceId, int tileDestinationId)
        {
            // If the tile indexes are out of range, throw an exception.
            if (tileSourceId >= m_states.Count || tileDestinationId >= m_states.Count)
                throw new ArgumentOutOfRangeException();

            if (tileSourceId != tileDestinationId)
            {
                // After the swap, the source position holds what was at the destination. With
                // ClearSwappedTile on (the default unless configuration turns it off), that
                // content is dropped and the history restarts empty. Example: moving A from tile 0
                // onto B at tile 2 leaves tile 0 empty and tile 2 showing A. With it off, A and B
                // trade places.
                OnSwapTile(tileSourceId, tileDestinationId);

                if (ClearSwappedTile)
                {
                    m_states[tileSourceId].Content = null;
                    m_states[tileSourceId].ResetHistory(null);
                }
            }
        }

        /// <summary>
        /// Packs all unpacked tiles.
        /// </summary>
        public void Pack(ITileContent content)
        {
            if (content == null && SelectedState != null && SelectedState.Content != null)
            {
                content = SelectedState.Content.Current;
            }

            if (UnpackedContentGroup != null)
            {
                // We will restore the parent group to all its contents.
                foreach (ITileContent tileContent in UnpackedContentGroup.Contents)
                {
                    // Each content gets its parent group set back to the unpacked group.
                    tileContent.UpdateParentGroup(UnpackedContentGroup);
                }

                if (content != null)
                {
                    // The given content, or else the selected tile's current one, becomes the
                    // group's current content after packing.
                    UnpackedContentGroup.Current = content;
                }
                // Cleared before UnpackedContentGroup is set to null. That change runs the handler
                // which disposes the unpacked layout.
                UnpackedContentGroup.IsUnpacked = false;

                UnpackedContentGroup = null;
            }

            UpdateVideoSynchronization();

            // Runs whether or not anything was unpacked.
            OnPacked();
        }

        /// <summary>
        /// Gets the content of the active tile.
        /// </summary>
        /// <returns></returns>
        public virtual ITileContentGroup RetrieveActiveContent()
        {
            // OverridenActiveContent, when set, wins over the selection.
            if (OverridenActiveContent != null)
            {
                return OverridenActiveContent;
            }
            return SelectedContent;
        }

        /// <summary>
        /// Select a tile.
        /// </summary>
        /// <param name="tileNumber">The tile number.</param>
        public virtual void SelectTile(int tileNumber)
        {
            // If the number is out of range, do nothing.
            if (tileNumber < 0 || tileNumber >= m_states.Count)
                return;

            // Select the specified tile.
            ((TileState)m_states[tileNumber]).IsSelected = true;
        }

        /// <summary>
        /// Store the current selected state for calling the SelectedState event
        /// </summary>
        public void SaveSelectedState()
        {
            m_lastSelectedState = SelectedState;
        }

        /// <summary>
        /// Determines if the specified content will be accepted by the tile content.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns></returns>
        public virtual bool IsContentSupported(ITileContentGroup content)
        {
            // With no tiles, no content is supported.
            if (m_states.Count <= 0)
                return false;

            // Build the tile plugin context so we can find out if one of the registered tile plugin supports this content.
            var executionTileContext = new TilePluginContext(this, SelectedState, content, null);

            foreach (IComponent component in Workspace.Components[Components.TileViewBuilder])
            {
                // Every TileViewBuilder component must be an ITileViewer or this cast throws.
                // SelectedState in the context may be null.
                ITileViewer previewer = (ITileViewer)component;

                if (previewer.IsSupported(executionTileContext))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Update the state of this layout (useful when the content of a tile changes to refresh the video output
        /// and resize it to fit properly in the tile).
        /// </summary>
        public void PerformLayout()
        {
            OnUpdateLayout();
        }

        /// <summary>
        /// Reset the history
        /// </summary>
        /// <param name="state">Current Tile State</param>
        public void ResetTileHistory(ITileState state)
        {

            if (state == null)
                return;

            // We need to re-init the history list to be able to jump to a particular content
            state.ResetHistory(state.Content);
            // Back and forward depend on the history, so both commands are re-evaluated.
            Workspace?.CommandManager?.InvalidateCommands(new[] { WorkspaceCommands.NavigateBackTile, WorkspaceCommands.NavigateForwardTile }, state.Content);
        }

        /// <summary>
        /// Shows the specified content in the specified tile.
        /// </summary>
        /// <param name="content">The content to show to the user.</param>
        /// <param name="tile">The tile where the content should be displayed.</param>
        public void Show(ITileContentGroup content, int tile)
        {
            Show(content, tile, true);
        }

        /// <summary>
        /// Shows the specified content in the specified tile.
        /// </summary>
        /// <param name="content">The content to show to the user.</param>
        /// <param name="tile">The tile where the content should be displayed.</param>
        ///<param name="copySelectedTileInfo">If true, when loading a state, copies the SelectedTileInfo and does not reselect the tile.</param>
        public void Show(ITileContentGroup content, int tile, bool copySelectedTileInfo)
        {
            ApplyContent(content, tile, copySelectedTileInfo);
        }

        /// <summary>
        /// Shows the specified content in this layout.
        /// </summary>
        /// <param name="content">The content to show to the user.</param>
        /// <param name="selectTile">Indicates whether to highlight the target tile.</param>
        /// <param name="showInFreeTileOnly">Indicates whether to only use free tiles.</param>
        /// <returns>True if the content was shown.</returns>
        public virtual bool Show(ITileContentGroup content, bool selectTile, bool showInFreeTileOnly)
        {
            // Takes the first free tile. If there is none and free tiles are not required, it
            // takes the oldest occupied unlocked tile, tracking or not. Multi-tile content skips
            // the search, because it is spread over tiles itself, and goes on with a null state.
            TileState state = FindEmptyTile() as TileState;
            if (state == null && content is IMultiTileContent == false)
            {
                if (showInFreeTileOnly)
                {
                    return false;
                }

                state = FindOldestTile(true) as TileState;

                if (state == null)
                {
                    return false;
                }
            }

            return Show(content, state, selectTile);
        }

        /// <summary>
        /// Shows the specified content in this layout.
        /// </summary>
        /// <param name="content">The content to show to the user.</param>
        /// <param name="selectTile">Indicates whether to highlight the target tile.</param>
        /// <param name="showInFreeTileOnly">Indicates whether to only use free tiles.</param>
        /// <param name="unpack">Indicates whether to unpack the tile.</param>
        /// <returns>True if the content was shown.</returns>
        public virtual bool Show(ITileContentGroup content, bool selectTile, bool showInFreeTileOnly, bool unpack)
        {
            // It is critical not to share tiles with alarms otherwise LPR, Motion and other triggers would cause a sequence content to be loaded in the tile state.
            TileState state = content is IAlarmContent ? FindEmptyTile(false) as TileState : FindEmptyTile() as TileState; 
            if (state == null && content is IMultiTileContent == false)
            {
                if (showInFreeTileOnly)
                {
                    return false;
                }

                state = FindOldestTile(true) as TileState;

                if (state == null)
                {
                    return false;
                }
            }

            return Show(content, state, selectTile, unpack);
        }

        /// <summary>
        /// Shows the specified event in the specified tile.
        /// </summary>
        /// <param name="content">The event content to show to the user.</param>
        /// <param name="state">The tile state where the content should be displayed.</param>
        /// <param name="selectTile">Indicates whether to highlight the target tile.</param>
        /// <param name="unpack">Indicates whether to unpack the tile.</param>
        /// <param name="password">Optional password for the video file</param>
        public bool Show(ITileContentGroup content, TileState state, bool selectTile, bool unpack, string password = null)
        {
            if (state == null && content is IMultiTileContent == false)
            {
                throw new ArgumentNullException("state");
            }

            var result = false;

            // Reset the tile layout content
            TileLayoutContent = null;

            // We need to verify if we are trying to show a multi-tile content or a tile layout.
            var tileLayoutContent = content as IMultiTileContent;
            // Content is split across tiles for layout content always, and for plain multi-tile
            // content only with two or more contents. A single content goes to the given state.
            if (tileLayoutContent != null && (tileLayoutContent.Contents.Count > 1 || tileLayoutContent is ITileLayoutContent))
            {
                var layoutContent = tileLayoutContent as ITileLayoutContent;
                if (layoutContent != null)
                {
                    ShowTileLayout(layoutContent);
                }
                else
                {
                    // One password prompt covers the whole set. A refusal shows nothing.
                    if (!AssignMultiTileContentPassword(tileLayoutContent))
                        return false;

                    // Create a new content group for each saved content and add it to the layout.
                    int nbContent = tileLayoutContent.Contents.Count;
                    var showContents = new List<ITileContentGroup>(nbContent);
                    foreach (ITileContent tileContent in tileLayoutContent.Contents)
                    {
                        var newGroup = tileLayoutContent.Clone(false);
                        newGroup.Merge(tileContent);
                        showContents.Add(newGroup);
                    }

                    // A pattern that is too small becomes the default pattern for the content
                    // count. Example: 6 contents on a 4-tile pattern switch to
                    // GetDefaultPattern(6).
                    if (Pattern != null && Pattern.Count < nbContent)
                    {
                        Pattern = TilePattern.GetDefaultPattern(nbContent);
                    }
                    Show(showContents);
                }
                result = true;
            }
            else
            {
                if (state.IsContentSupported(content))
                {
                    // The previous selection is remembered before the target tile is selected.
                    SaveSelectedState();
                    // Selection is skipped while unpacked.
                    if (selectTile && !IsUnpacked)
                    {
                        state.IsSelected = true;
                    }

                    // Since we are applying content to a tile, we need to clear the
                    // layout content.
                    ApplyContent(content, state);
                    if (unpack)
                    {
                        Unpack(content);
                    }

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Shows the specified event in the specified tile.
        /// </summary>
        /// <param name="content">The event content to show to the user.</param>
        /// <param name="state">The tile state where the content should be displayed.</param>
        /// <param name="selectTile">Indicates whether to highlight the target tile.</param>
        /// <param name="password">Optional password for the video file</param>
        public bool Show(ITileContentGroup content, TileState state, bool selectTile, string password = null)
        {
            return Show(content, state, selectTile, false, password);
        }

        /// <summary>
        /// Shows the specified content in this layout.
        /// </summary>
        /// <param name="content">The content to show to the user.</param>
        /// <param name="selectTile">Indicates whether to highlight the target tile.</param>
        /// <returns>True if the content was shown.</returns>
        public virtual bool Show(ITileContentGroup content, bool selectTile)
        {
            return Show(content, selectTile, false);
        }

        /// <summary>
        /// Shows the specified content in this layout.
        /// </summary>
        /// <param name="content">The content to show to the user.</param>
        /// <returns>True if the content was shown.</returns>
        public virtual bool Show(ITileContentGroup content)
        {
            return Show(content, true);
        }

        /// <summary>
        /// Shows the specified contents in this layout.
        /// </summary>
        /// <param name="contents">The contents to show to the user.</param>
        public virtual void Show(IEnumerable<ITileContentGroup> contents)
        {
            if (Pattern == null)
                return;

            if (contents == null)
                throw new ArgumentNullException();

            // Find the number of available tile that has a empty content
            int freeTileCount = 0;
            // Counts free tiles among the pattern's tiles only. This needs m_states to cover the
            // pattern, which CreateStates keeps true.
            for (var i = 0; i < this.Pattern.Count; i++)
            {
                if (m_states[i].Content == null)
                    freeTileCount++;
            }

            var index = 0;
            foreach (var content in contents)
            {
                // Example: a 4-tile pattern with one tile in use and 5 contents shows three of
                // them. A warning is queued and the last two are dropped.
                if (index >= freeTileCount)
                {
                    DisplayError(TLanguage.GetString(3595), EmoMessageBoxImage.Warning); // No more empty content tile available in the current layout.
                    break;
                }

                // Only the first content selects its tile.
                Show(content, index == 0);

                ++index;
            }
        }

        /// <summary>
        /// Shows the specified content in the active tile.
        /// </summary>
        /// <param name="content">The content to show to the user.</param>
        /// <returns>True if the content can be shown in the active tile.</returns>
        public virtual bool ShowInActiveTile(ITileContentGroup content)
        {
            // Layout content replaces the whole layout, whatever is selected.
            if (content is ITileLayoutContent)
            {
                ShowTileLayout((ITileLayoutContent)content);
                return true;
            }
            TileState tileTarget = SelectedState as TileState;

            // If the active tile is null, do nothing.
            if (tileTarget == null)
                return false;

            if (tileTarget.IsContentSupported(content))
            {
                SaveSelectedState();
                ApplyContent(content, tileTarget);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unpacks the specified content group in the layout.
        /// </summary>
        /// <param name="contentGroup">The content group to unpack.</param>
        public void Unpack(ITileContentGroup contentGroup)
        {
            // Null falls back to the selected tile's group. If that is null too,
            // UnpackedContentGroup is cleared, which packs.
            if (contentGroup == null && SelectedState != null)
                contentGroup = SelectedState.Content;

            // Set before UpdateVideoSynchronization below, which reads IsUnpacked from the tiles'
            // group flags.
            if (contentGroup != null)
                contentGroup.IsUnpacked = true;

            SelectedContent = contentGroup;
            // Assigning this runs OnUnpackedContentGroupChanged. That handler disposes any earlier
            // unpacked layout and builds a new one from the group.
            UnpackedContentGroup = contentGroup;

            UpdateVideoSynchronization();

            // Unpacked is raised with the selected tile, else the tile holding the group, else
            // null.
            ITileState state = SelectedState;
            if (state == null)
            {
                int contentGroupIndex = FindState(contentGroup);
                if (contentGroupIndex > -1)
                    state = m_states[contentGroupIndex];
            }

            OnUnpacked(state);
        }

        /// <summary>
        /// Update the state of the Dependency Property HighlightedItems.
        /// This Dependency Property contains the list of entities to add an halo around to join their relative in the monitored resources window.
        /// </summary>
        public void UpdateHighlightedItems()
        {
            if (Pattern == null)
                return;

            var entities = new HashSet<Guid>();

            foreach (var state in m_states)
            {
                var index = m_states.IndexOf(state);
                // Only taking into account the tiles of the pattern
                if (index <= Pattern.Count - 1)
                {
                    var content = state.Content;
                    if (content != null)
                    {
                        if (content is EntityContentGroup)
                        {
                            var guid = ((EntityContentGroup)content).EntityGuid;
                            entities.Add(guid);
                        }
                        else if (content.Current is EntityContent)
                        {
                            var guid = ((EntityContent)content.Current).EntityGuid;
                            entities.Add(guid);
                        }
                    }
                }
            }
            // A new list on every call, so the property always changes.
            DisplayedEntities = new List<Guid>(entities);
        }

        /// <summary>
        /// Updates the current tile context.
        /// </summary>
        public virtual UpdateCurrentTileContextAction GetCurrentTileContext()
        {
            return ActionBuilder.Build(ActionType.UpdateCurrentTileContext) as UpdateCurrentTileContextAction;
        }

        /// <summary>
        /// Determines whether the tile state can be cleared. Content cannot be cleared if the 
        /// content is an alarm state, and the tile state is to be armed.
        /// tiles in a non unpacked tile layout cannot be cleared.
        /// In the case that the content state being evaluated is an AlarmContent, an active
        /// Alarm must not be cleared.
        /// </summary>
        /// <param name="tileState">
        /// state of the tile, contents of the tile
        /// is being evaluated
        /// </param>
        /// <returns>true if the tile is clearable</returns>
        public bool CanClearTile(ITileState tileState)
        {
            if (tileState == null || tileState.Content == null)
                return false;

            // Example: an armed tile showing an active alarm cannot be cleared, but the same alarm
            // in a disarmed tile can. Nothing is clearable while any tile is unpacked.
            bool clearable = !(tileState.IsAlarmArmed &&
                               tileState.Content is IAlarmContent &&
                               ((IAlarmContent)tileState.Content).State.IsActive())
                           && !IsUnpacked;

            return clearable;
        }
        #endregion Methods

        #region Private Methods

        private void SubscribeState(ITileState state)
        {
            if (state != null)
            {
                state.CoerceContent += OnStateCoerceContent;
                state.ContentChanged += OnStateContentChanged;
                state.IsExpandedChanged += OnStateIsExpandedChanged;
                state.IsSelectedChanged += OnStateIsSelectedChanged;
                state.IsTailingChanged += OnStateIsTailingChanged;
                state.IsTrackingChanged += OnStateIsTrackingChanged;
                state.IsAlarmArmedChanged += OnStateIsAlarmArmedChanged;
                state.CommandExecuted += OnStateCommandExecuted;
                state.Modified += OnStateModified;
            }
        }

        private void UnsubscribeState(ITileState state)
        {
            if (state != null)
            {
                // Must mirror SubscribeState handler for handler.
                state.CoerceContent -= OnStateCoerceContent;
                state.ContentChanged -= OnStateContentChanged;
                state.IsExpandedChanged -= OnStateIsExpandedChanged;
                state.IsSelectedChanged -= OnStateIsSelectedChanged;
                state.IsTailingChanged -= OnStateIsTailingChanged;
                state.IsTrackingChanged -= OnStateIsTrackingChanged;
                state.IsAlarmArmedChanged -= OnStateIsAlarmArmedChanged;
                state.CommandExecuted -= OnStateCommandExecuted;
                state.Modified -= OnStateModified;
            }
        }

        /// <summary>
        /// Initializes the layout.
        /// </summary>
        void Init()
        {
            // Create the states based on the pattern.
            CreateStates();

            IsPropertiesPaneVisible = !Lantedor.Synergis.Windows.Data.FeatureManager.FeatureAvailabilityManager.IsSecurityCenterCompact;
            InitializeKeepVideoSeekTimeForLayout();
        }

        /// <summary>
        /// Adds the command handlers.
        /// </summary>
        protected override void AddCommandHandlers()
        {
            base.AddCommandHandlers();

            AddCommandHandler(WorkspaceCommands.ClearAllTiles, OnClearAllTilesCommandEvaluated, OnClearAllTilesCommandExecuted);
            AddCommandHandler(WorkspaceCommands.ClearTile, OnClearTileCommandEvaluated, OnClearTileCommandExecuted);
            AddCommandHandler(WorkspaceCommands.DisplayContent, OnDisplayContentEvaluated, OnDisplayContentCommandExecuted);
            AddCommandHandler(WorkspaceCommands.CyclePatternNext, OnCyclePatternNextCommandEvaluated, OnCyclePatternNextCommandExecuted);
            AddCommandHandler(WorkspaceCommands.CyclePatternPrevious, OnCyclePatternPreviousEvaluated, OnCyclePatternPreviousCommandExecuted);
            AddCommandHandler(WorkspaceCommands.SelectTilePattern, OnSelectTilePatternEvaluated, OnSelectTilePatternCommandExecuted);
            // Every playback command for all tiles shares the synchronized handlers, which forward
            // to each tile's current content.
            AddCommandHandler(WorkspaceCommands.ForwardAll, OnSynchronizedCommandEvaluated, OnSynchronizedCommandExecuted);
            // A null execute handler means this page only disables the command while unpacked.
            // Running it is left to other handlers.
            AddCommandHandler(WorkspaceCommands.GotoNextContentInCycle, OnGotoNextContentInCycleCommandEvaluated, null);
            AddCommandHandler(WorkspaceCommands.GotoNextContentInCycleAll, OnGotoNextContentInCycleAllCommandEvaluated, OnGotoNextContentInCycleAllCommandExecuted);
            AddCommandHandler(WorkspaceCommands.GotoPrevContentInCycle, OnGotoPrevContentInCycleCommandEvaluated, null);
            AddCommandHandler(WorkspaceCommands.GotoPrevContentInCycleAll, OnGotoPrevContentInCycleAllCommandEvaluated, OnGotoPrevContentInCycleAllCommandExecuted);
            AddCommandHandler(WorkspaceCommands.JumpBackwardAll, OnSynchronizedCommandEvaluated, OnSynchronizedCommandExecuted);
            AddCommandHandler(WorkspaceCommands.JumpForwardAll, OnSynchronizedCommandEvaluated, OnSynchronizedCommandExecuted);
            AddCommandHandler(WorkspaceCommands.ModifyPattern, OnModifyPatternCommandEvaluated, OnModifyPatternCommandExecuted);
            AddCommandHandler(WorkspaceCommands.NavigateBackTile, OnNavigateBackTileCommandEvaluated, OnNavigateBackTileCommandExecuted);
            AddCommandHandler(WorkspaceCommands.NavigateForwardTile, OnNavigateForwardTileCommandEvaluated, OnNavigateForwardTileCommandExecuted);
            AddCommandHandler(WorkspaceCommands.NavigateHomeTile, OnNavigateHomeTileCommandEvaluated, OnNavigateHomeTileCommandExecuted);
            AddCommandHandler(WorkspaceCommands.NextFrameAll, OnSynchronizedCommandEvaluated, OnSynchronizedCommandExecuted);
            AddCommandHandler(WorkspaceCommands.PlayPauseAll, OnSynchronizedCommandEvaluated, OnSynchronizedCommandExecuted);
            AddCommandHandler(WorkspaceCommands.PreviousFrameAll, OnSynchronizedCommandEvaluated, OnSynchronizedCommandExecuted);
            AddCommandHandler(WorkspaceCommands.ReloadTile, OnReloadTileCommandEvaluated, OnReloadTileCommandExecuted);
            AddCommandHandler(WorkspaceCommands.PuzzleMoi, OnPuzzleMoiCommandEvaluated, OnPuzzleMoiCommandExecuted);
            AddCommandHandler(WorkspaceCommands.RecordIncident, OnRecordIncidentCommandEvaluated, OnRecordIncidentCommandExecuted);
            AddCommandHandler(WorkspaceCommands.RewindAll, OnSynchronizedCommandEvaluated, OnSynchronizedCommandExecuted);
            AddCommandHandler(WorkspaceCommands.SaveSnapshotAll, OnSynchronizedCommandEvaluated, OnSynchronizedCommandExecuted);
            AddCommandHandler(WorkspaceCommands.SelectNextTile, OnSelectNextTileCommandEvaluated, OnSelectNextTileCommandExecuted);
            AddCommandHandler(WorkspaceCommands.SelectPreviousTile, OnSelectPreviousTileCommandEvaluated, OnSelectPreviousTileCommandExecuted);
            AddCommandHandler(WorkspaceCommands.SelectTile, OnSelectTileCommandEvaluated, OnSelectTileCommandExecuted);
            AddCommandHandler(WorkspaceCommands.SetPlaybackSpeedAll, OnSynchronizedCommandEvaluated, OnSynchronizedCommandExecuted);
            AddCommandHandler(WorkspaceCommands.ShowCanvasAndReportPane, OnShowCanvasAndReportPaneCommandEvaluated, OnShowCanvasAndReportPaneCommandExecuted);
            AddCommandHandler(WorkspaceCommands.ShowOnlyCanvasPane, OnShowOnlyCanvasPaneCommandEvaluated, OnShowOnlyCanvasPaneCommandExecuted);
            AddCommandHandler(WorkspaceCommands.ShowOnlyReportPane, OnShowOnlyReportPaneCommandEvaluated, OnShowOnlyReportPaneCommandExecuted);
            AddCommandHandler(WorkspaceCommands.ShowOriginalStreams, OnShowOriginalStreamsCommandEvaluated, OnShowOriginalStreamsCommandExecuted);
            AddCommandHandler(WorkspaceCommands.StartTalkAll, OnSynchronizedCommandEvaluated, OnSynchronizedCommandExecuted);
            AddCommandHandler(WorkspaceCommands.StopCycling, OnStopCyclingCommandEvaluated, OnStopCyclingCommandExecuted);
            AddCommandHandler(WorkspaceCommands.StopCyclingAll, OnStopCyclingAllCommandEvaluated, OnStopCyclingAllCommandExecuted);
            AddCommandHandler(WorkspaceCommands.StopTalkAll, OnSynchronizedCommandEvaluated, OnSynchronizedCommandExecuted);
            AddCommandHandler(WorkspaceCommands.SwitchLiveVideoAll, OnSynchronizedCommandEvaluated, OnSynchronizedCommandExecuted);
            AddCommandHandler(WorkspaceCommands.SynchronizeVideo, OnSynchronizeVideoCommandEvaluated, OnSynchronizeVideoCommandExecuted);
            AddCommandHandler(WorkspaceCommands.ToggleExpandTile, OnToggleExpandTileCommandEvaluated, OnToggleExpandTileCommandExecuted);
            AddCommandHandler(WorkspaceCommands.ToggleFullscreenTile, OnToggleFullscreenTileCommandEvaluated, OnToggleFullscreenTileCommandExecuted);
            AddCommandHandler(WorkspaceCommands.ToggleListenAll, OnSynchronizedCommandEvaluated, OnSynchronizedCommandExecuted);
            AddCommandHandler(WorkspaceCommands.TogglePropertiesPane, OnTogglePropertiesPaneEvaluated, OnTogglePropertiesPaneCommandExecuted);
            AddCommandHandler(WorkspaceCommands.TogglePack, OnTogglePackCommandEvaluated, OnTogglePackCommandExecuted);
            AddCommandHandler(WorkspaceCommands.ToggleRecordingAll, OnSynchronizedCommandEvaluated, OnSynchronizedCommandExecuted);
            AddCommandHandler(WorkspaceCommands.ToggleShowTilesOnly, OnToggleShowTilesOnlyCommandEvaluated, OnToggleShowTilesOnlyCommandExecuted);
            AddCommandHandler(WorkspaceCommands.ToggleSlowMotionAll, OnSynchronizedCommandEvaluated, OnSynchronizedCommandExecuted);
            AddCommandHandler(WorkspaceCommands.ToggleStartStopCycling, OnToggleStartStopCyclingCommandEvaluated, null);
            AddCommandHandler(WorkspaceCommands.ToggleStartStopCyclingAll, OnToggleStartStopCyclingAllCommandEvaluated, OnToggleStartStopCyclingAllCommandExecuted);
            AddCommandHandler(WorkspaceCommands.ToggleTalkAll, OnSynchronizedCommandEvaluated, OnSynchronizedCommandExecuted);
        }

        /// <summary>
        /// Applies the content to the selection.
        /// </summary>
        /// <param name="contentSource">Can't be null</param>
        /// <param name="contentDest">Can't be null</param>
        protected void ApplySelectionContent(IVideoContent contentSource, IVideoContent contentDest)
        {
            contentDest.BeginTime = contentSource.BeginTime;
            contentDest.EndTime = contentSource.EndTime;
            contentDest.VideoTime = contentSource.VideoTime;
            contentDest.VideoMode = contentSource.VideoMode;
        }

        /// <summary>
        /// Applies the serialization data.
        /// </summary>
        /// <param name="data">The data.</param>
        protected override void ApplySerializationData(PageLayoutBaseSerializationData data)
        {
            base.ApplySerializationData(data);

            TileLayoutSerializationData buffer = data as TileLayoutSerializationData;
            if (buffer != null)
            {
                // No saved pattern means a single tile in the split view.
                if (buffer.Pattern == null)
                {
                    Pattern = TilePattern.SinglePattern;
                    TileLayoutPaneView = TileLayoutPaneViews.Split;
                }
                else
                {
                    // Assigning Pattern runs OnPatternChanged, which works on the current state
                    // list before it is replaced below.
                    Pattern = buffer.Pattern;
                    TileLayoutPaneView = buffer.TileLayoutPaneView;
                }

                CanvasHeight = buffer.CanvasHeight;
                ReportHeight = buffer.ReportHeight;
                SynchronizeVideo = buffer.SynchronizeVideo;

                bool isAlarmPage = this is IAlarmPage;

                // At this point, the states list is still the one that is currently in use. If we set
                // the states here, we lose information for all the layouts that share the same state.
                // To fix this, we need to unsubscribe from all the states and create new ones instead
                // of using the serialized ones.
                m_states.ForEach(state => UnsubscribeState(state));
                m_states.Clear();

                // Take only the states corresponding to the saved pattern.
                if (buffer.States != null)
                {
                    foreach (TileState state in buffer.States)
                    {
                        // A null entry becomes a fresh state in the same position, so tile indexes
                        // still follow the saved order.
                        if (state != null)
                        {
                            // Re-initialize the tile history after serialization/de-serialization only
                            // if the page is not an alarm page.
                            if (!isAlarmPage)
                            {
                                // History restarts at the loaded content, except on alarm pages.
                                state.IsHistoryEnabled = true;
                                ResetTileHistory(state);
                            }

                            SubscribeState(state);
                            m_states.Add(state);
                        }
                        else
                        {
                            m_states.Add(CreateState());
                        }
                    }
                }

                // Pads up to the pattern's tile count, and keeps saved states beyond it. Example:
                // a 9-tile pattern with 4 saved states gets 5 new ones.
                int nbStates = Pattern.Count;
                // Create states which are necessary to fill in the pattern top layout.
                if (m_states.Count < nbStates)
                {
                    long nbUnknownStates = nbStates - m_states.Count;
                    for (int i = 0; i < nbUnknownStates; i++)
                    {
                        m_states.Add(CreateState());
                    }
                }

                IsPropertiesPaneVisible = buffer.IsPropertiesPaneVisible;
                PropertiesPaneWidth = buffer.PropertiesPaneWidth;
                ShowTilesOnly = buffer.ShowTilesOnly;
            }
            UpdateHighlightedItems();
        }

        /// <summary>
        /// Fills the serialization data.
        /// </summary>
        /// <param name="data">The data.</param>
        protected override void FillSerializationData(PageLayoutBaseSerializationData data)
        {
            base.FillSerializationData(data);

            TileLayoutSerializationData buffer = data as TileLayoutSerializationData;
            if (buffer != null)
            {
                buffer.Pattern = Pattern as TilePattern;
                buffer.CanvasHeight = CanvasHeight;
                buffer.ReportHeight = ReportHeight;
                buffer.TileLayoutPaneView = TileLayoutPaneView;
                buffer.SynchronizeVideo = SynchronizeVideo;

                var serializableStates = new List<ITileState>();
                foreach (ITileState state in m_states)
                {
                    // Only serializable states are written, with no placeholder for skipped ones.
                    // On load the list is padded back up to the pattern count.
                    if (state.IsSerializable)
                        serializableStates.Add(state);
                }
                buffer.States = new TileStateCollection(serializableStates);
                buffer.IsPropertiesPaneVisible = IsPropertiesPaneVisible;
                var paneWidth = PropertiesPaneWidth;
                // Widths outside [204, 704] are saved as the default. Example: 150 or 800 becomes
                // 204, or 304 with ExpandDashboard; 400 is kept.
                var isSizeValid = paneWidth >= PropertiesPaneWidthMin && paneWidth <= PropertiesPaneWidthMax;
                buffer.PropertiesPaneWidth = isSizeValid ? paneWidth : PropertiesPaneWidthDefault;

                buffer.ShowTilesOnly = ShowTilesOnly;
            }
        }

        private void FillTileLayoutContent()
        {
            // If there is no states created for the tile layout, we return.
            if (Pattern == null || States == null)
                return;

            // Get the GUID list from each tile content.
            var entities = new List<Guid>();

            // Since we need to keep the content of the layout, we need to set the original pattern.
            m_tileLayoutContent.Pattern = Pattern.Serialize();

            // One GUID per pattern tile, in tile order, only when there are at least as many
            // states as tiles; otherwise Entities ends up empty. Empty tiles, alarm and event
            // groups, and other contents give Guid.Empty.
            if (Pattern.Count <= States.Count)
            {
                for (int i = 0; i < Pattern.Count; i++)
                {
                    ITileState state = States[i];
                    Guid entityGuid = Guid.Empty;

                    // Each content group can have multiple content, but we are only serializing the GUID of the first
                    if (state.Content != null)
                    {
                        var content = state.Content as IEntityContentGroup;
                        if (content != null)
                        {
                            // We do not support the serialisation of Alarm and Events tile layouts as of today.
                            if (!(content is IAlarmContent) && !(content is IEventContent))
                            {
                                entityGuid = content.EntityGuid;
                            }
                        }
                        else if (state.Content.Current is IEntityContent)
                        {
                            entityGuid = ((IEntityContent)state.Content.Current).EntityGuid;
                        }
                        else if (state.Content.Current is WebContent)
                        {
                            // Web content stores its Map value in place of an entity GUID.
                            entityGuid = ((WebContent)state.Content.Current).Map;
                        }
                    }
                    entities.Add(entityGuid);
                }
            }
            m_tileLayoutContent.Entities = entities;
        }

        bool AssignMultiTileContentPassword(IMultiTileContent multiTileContent)
        {
            var result = true;

            if (multiTileContent?.Contents != null)
            {
                var files = new List<Lantedor.Platform.Interfaces.Video.IVideoFile>(multiTileContent.Contents.Select(c => GetVideoFile(c)));
                // Applies only when every content has a protected video file. A content without a
                // file gives null, which the property pattern rejects. There is one prompt for the
                // first file, and its password object is then shared by all. Example: three
                // protected clips need one prompt. Mixed contents get no prompt here.
                if (files.Any() && files.All(f => f is { IsPasswordProtected: true }))
                {
                    var tileContent = multiTileContent.Contents.FirstOrDefault();
                    result = AssignVideoFilePassword(tileContent);
                    if (result)
                    {
                        var password = files[0].Password;
                        foreach (var file in files)
                        {
                            file.Password = password;
                        }
                    }
                }
            }

            return result;
        }

        bool AssignSingleTileContentPassword(ITileContentGroup content)
        {
            var result = true;

            // Multi-tile content is skipped here, since Show prompts once for the whole set.
            if (content?.Contents != null && !(content is IMultiTileContent))
            {
                // All stops at the first refusal, so later files in the group are not prompted.
                result = content.Contents.All(c => AssignVideoFilePassword(c));
            }

            return result;
        }

        bool AssignVideoFilePassword(ITileContent tileContent)
        {
            var result = true;

            Lantedor.Platform.Interfaces.Video.IVideoFile videoFile = GetVideoFile(tileContent);
            if (videoFile != null && videoFile.IsPasswordProtected)
            {
                result = GetAndAssignPasswordSuccessful(videoFile);
            }
            return result;
        }

        /// <summary>
        /// Returns whether the tile layout can safely be closed by
        /// asking the end user if it is ok to continue when a
        /// clip is being recorded.
        /// </summary>
        protected bool CanClose()
        {
            bool recordingIncidentPresent = false;
            foreach (ITileState state in m_states)
            {
                if (state.IsRecordingIncident == true)
                {
                    recordingIncidentPresent = true;
                    break;
                }
            }

            // Without a recording in progress, closing goes ahead. Otherwise only the Yes input
            // allows it.
            return !recordingIncidentPresent || (EmoMessageBox.Show(TLanguage.GetString(10156), string.Empty, // Discard currently recording incident?
                                                                                           TLanguage.GetString(305),
                                                                                           TLanguage.GetString(1967),
                                                                                           string.Empty, EmoMessageBoxImage.Question, EmoMessageBoxInput.YesNo).Input == EmoMessageBoxInput.Yes) ? true : false;
        }

        /// <summary>
        /// Builds the specified content.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns></returns>
        private ITileContentGroup BuildContent(ITileContentGroup content)
        {
            if (content == null)
            {
                return null;
            }
            var service = Workspace.Services.Get<ITileContentBuilderService>();
            if (service == null)
            {
                return null;
            }
            ITileContentGroup result = null;
            // Events are rebuilt from their fields. Entity groups and single-content entity groups
            // are rebuilt from their entity GUID. Anything else, including groups with several
            // contents, returns null.
            if (content is IEventContent)
            {
                result = service.Build(((IEventContent)content).Fields, ContentTypes.Data);
            }
            else if (content is IEntityContentGroup) // Ignore VideoFileContent here since they are not IEntityContentGroup
            {
                var guid
                    = ((IEntityContentGroup)content).EntityGuid;
                result = service.Build(guid);
            }
            else if (content.Current is IEntityContent
                     && content.Contents.Count == 1)
            {
                var guid
                    = ((IEntityContent)content.Current).EntityGuid;
                result = service.Build(guid);
            }
            return result;

        }

        /// <summary>
        /// Adds the state.
        /// </summary>
        /// <param name="state">The state to add.</param>
        protected void AddState(ITileState state)
        {
            SubscribeState(state);
            m_states.Add(state);
        }

        /// <summary>
        /// Creates the state.
        /// </summary>
        /// <returns></returns>
        ITileState CreateState()
        {
            TileState state = new TileState();
            state.Initialize(Workspace);
            SubscribeState(state);

            // Turn on the tile history if the page is not an alarmPage
            if (!(this is IAlarmPage))
            {
                // History stays off on alarm pages.
                state.IsHistoryEnabled = true;
            }
            return state;
        }

        /// <summary>
        /// Creates the states.
        /// </summary>
        private void CreateStates()
        {
            // Some callers access the tile layout with a null pattern.
            if (Pattern == null)
                return;

            List<ITileState> statesToAdd = new List<ITileState>();

            // We must always have the same amount of states as we have tiles in the
            // pattern.
            long nbUnknownStates = Pattern.Count - m_states.Count;
            // Adds only the missing states. When the pattern shrinks, the difference is negative
            // and nothing is removed. Example: 4 states and a 9-tile pattern add 5.
            for (int i = 0; i < nbUnknownStates; i++)
            {
                statesToAdd.Add(CreateState());
            }

            foreach (var addState in statesToAdd)
            {
                // The tile tracking value is based on the default value indicated by the layout
                addState.IsTracking = IsTileTrackingEnabled;

                // The alarm tracked value is based on the default value passed as argument to the layout.
                try
                {
                    // A new tile is armed only if alarm tracking is on or the mode is not
                    // FreeTileOnly, and every existing state is armed. States still lists only the
                    // old states here, because the new ones are added after the loop; with no
                    // states, All is true. If evaluating this throws, IsAlarmTrackingEnabled alone
                    // decides.
                    addState.IsAlarmArmed = (IsAlarmTrackingEnabled || AlarmMonitoredMode != AlarmMonitoredMode.FreeTileOnly) && States.All(s => s.IsAlarmArmed);
                }
                catch (Exception)
                {
                    addState.IsAlarmArmed = IsAlarmTrackingEnabled;
                }
            }

            m_states.AddRange(statesToAdd);
        }

        private void DisplayError(string error, EmoMessageBoxImage image)
        {
            Action displayErrorAction = () =>
                {
                    if (Workspace != null)
                    {
                        Workspace.ActiveMonitor.Window.Focus();
                    }
                    EmoMessageBox.Show(error, string.Empty, TLanguage.GetString(19), image);
                };
            // Queued on the dispatcher, so the caller goes on before the box appears. The active
            // monitor window gets focus first.
            Dispatcher.BeginInvoke(displayErrorAction);
        }

        /// <summary>
        /// Finds an empty tile.
        /// </summary>
        /// <param name="ignoreAlarmArmed">Should the method ignore armed state?</param>
        /// <returns></returns>
        protected ITileState FindEmptyTile(bool ignoreAlarmArmed = true)
        {
            if (HasFreeTile)
            {
                if (ignoreAlarmArmed)
                {
                    return m_states.Find(state => !state.IsLocked && state.Content == null && m_states.IndexOf(state) < Pattern.Count);
                }
                else
                {
                    // With ignoreAlarmArmed false, armed tiles are skipped as well.
                    return m_states.Find(state => !state.IsLocked && state.Content == null && !state.IsAlarmArmed && m_states.IndexOf(state) < Pattern.Count);
                }
            }
            return null;
        }

        /// <summary>
        /// Finds an empty tile.
        /// </summary>
        /// <returns></returns>
        protected internal ITileState FindFreeTile()
        {
            if (HasFreeTile)
            {
                // Only empty tracking tiles inside the pattern qualify.
                return m_states.Find(state => state.Content == null && state.IsTracking && m_states.IndexOf(state) < Pattern.Count);
            }
            return null;
        }

        /// <summary>
        /// Finds an empty tile.
        /// </summary>
        /// <returns></returns>
        protected internal ITileState FindFreeTile(IList<int> excludedTiles)
        {
            if (HasFreeTile)
            {
                // excludedTiles holds 1-based tile numbers: pass 1 to exclude the first tile.
                return m_states.Find(state => state.Content == null && state.IsTracking && m_states.IndexOf(state) < Pattern.Count && !excludedTiles.Contains(m_states.IndexOf(state) + 1));
            }
            return null;
        }

        /// <summary>
        /// Gets the first tracking tile.
        /// </summary>
        protected internal ITileState FindTrackingTile()
        {
            if (Pattern == null)
            {
                return null;
            }
            return m_states.Find(state => state.IsTracking && m_states.IndexOf(state) < Pattern.Count);
        }

        /// <summary>
        /// Finds the oldest tile.
        /// </summary>
        protected internal ITileState FindOldestTile(bool ignoreTracking)
        {
            if (Pattern == null)
            {
                return null;
            }

            ITileState oldestState = null;
            var timestamp = DateTime.MaxValue;
            for (int i = 0; i < Pattern.Count; i++)
            {
                if (i >= m_states.Count)
                    break;
                var state = m_states[i];
                // Skips locked tiles, empty tiles, and armed tiles holding an alarm. Without
                // ignoreTracking, only tracking tiles count.
                if (!state.IsLocked && (ignoreTracking || state.IsTracking))
                {
                    if (state.Content != null && (!(state.Content is IAlarmContent) || !state.IsAlarmArmed))
                    {
                        // Timestamp is nullable, and a lifted comparison with null is false. Tiles
                        // without a timestamp are never picked.
                        if (state.Timestamp < timestamp)
                        {
                            oldestState = state;
                            timestamp = (DateTime)state.Timestamp;
                        }
                    }
                }
            }
            return oldestState;
        }

        /// <summary>
        /// Finds the oldest tile.
        /// </summary>
        protected internal ITileState FindOldestTile()
        {
            return FindOldestTile(false);
        }

        /// <summary>
        /// Finds the oldest tile.
        /// </summary>
        protected internal ITileState FindOldestTile(IList<int> excludedTiles)
        {
            if (Pattern == null)
            {
                return null;
            }

            ITileState oldestState = null;
            var timestamp = DateTime.MaxValue;
            for (int i = 0; i < Pattern.Count; i++)
            {
                var state = m_states[i];
                // excludedTiles holds 1-based tile numbers, hence IndexOf + 1. This overload skips
                // every alarm tile, armed or not.
                if (state.IsTracking
                    && state.Content != null
                    && !(state.Content is IAlarmContent)
                    && state.Timestamp < timestamp
                    && !excludedTiles.Contains(m_states.IndexOf(state) + 1))
                {
                    oldestState = state;
                    timestamp = (DateTime)state.Timestamp;
                }
            }
            return oldestState;
        }

        /// <summary>
        /// Tries to look for which state shows a given content.
        /// </summary>
        /// <param name="contentToFind">The content to look for.</param>
        protected virtual int FindState(ITileContent contentToFind)
        {
            // First, we try to find the content in the whole set of states.
            for (int i = 0; i < m_states.Count; i++)
            {
                var tileState = (TileState)m_states[i];
                if (tileState?.Content?.Contents != null)
                {
                    foreach (ITileContent state in tileState.Content.Contents)
                    {
                        // Matched by reference; the first tile holding that exact object wins.
                        if (state == contentToFind)
                            return i;
                    }
                }
            }

            // Couldn't find the content anywhere...

            return -1;
        }

        /// <summary>
        /// Finds the state.
        /// </summary>
        /// <param name="contentToFind">The content.</param>
        /// <returns></returns>
        protected virtual int FindState(ITileContentGroup contentToFind)
        {
            for (int i = 0; i < m_states.Count; i++)
            {
                if (((TileState)m_states[i]).Content == contentToFind)
                    return i;
            }

            return -1;
        }
        /// <summary>
        /// Gets the selected <see cref="IVideoContent"/> from the selected <see cref="ITileContentGroup"/>
        /// If the selected <see cref="ITileContentGroup"/> does not exists, it gets the first <see cref="IVideoContent"/> of a playback state in the layout
        /// </summary>
        /// <returns></returns>
        IVideoContent GetSelectedVideoContentOrFirstPlaybackVideoContent()
        {
            // If the selected content is video but not playback, null is returned without looking
            // at other tiles. Other tiles are scanned only when the selection is not video. The
            // result is a clone that the caller disposes.
            if (SelectedContent?.Current is IVideoContent selectedVideoContent)
            {
                switch (selectedVideoContent.VideoMode)
                {
                    case VideoMode.Playback:
                        return ((ICloneable)selectedVideoContent).Clone() as IVideoContent;
                    default:
                        break;
                }
            }
            // Here, the selected Content is not a playback video.
            // So we need to check through all the states in the layout to see if there is a 
            // playback video and select the first one in the layout 
            else
            {
                foreach (var state in States)
                {
                    if (state?.Content?.Current is IVideoContent videoContent && videoContent.VideoMode == VideoMode.Playback)
                    {
                        return ((ICloneable)videoContent).Clone() as IVideoContent;
                    }
                }
            }
            return null;
        }

        private Lantedor.Platform.Interfaces.Video.IVideoFile GetVideoFile(ITileContent tileContent)
        {
            Lantedor.Platform.Interfaces.Video.IVideoFile result = null;
            // If a content implements both interfaces, the sequential playback file wins.
            if (tileContent is ISequentialPlaybackFileContent multiVideoFileContent)
            {
                result = multiVideoFileContent.VideoFile;
            }
            else if (tileContent is IVideoFileContent videoFileContent)
            {
                result = videoFileContent.VideoFile;
            }
            return result;
        }
        #endregion Private Methods

        #region Event Handlers
        /// <summary>
        /// Called when IsActive changes
        /// </summary>
        protected override void OnIsActiveChanged()
        {
            base.OnIsActiveChanged();

            if (IsActive)
            {
                // Make sure we send the mediarouter information for the random command right away
                TryUpdateCurrentTileContext(SelectedState);
            }
        }

        /// <summary>
        /// Called when the Dependency Property Pattern state changes.
        /// </summary>
        protected void OnPatternChanged()
        {
            // A null pattern leaves states and selection as they are.
            if (Pattern == null)
            {
                return;
            }
            CreateStates();
            IsDirty = true;

            // A selected tile that falls outside a smaller pattern is deselected. Its state and
            // content stay in m_states.
            if (SelectedState != null && m_states.IndexOf(SelectedState) >= Pattern.Count)
            {
                SelectedState.IsSelected = false;
            }

            UpdateHighlightedItems();

            // Make sure we send the mediarouter information for the random command right away
            TryUpdateCurrentTileContext(SelectedState);

            if (PatternChanged != null)
                PatternChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called when IsFullscreenVideo changes.
        /// </summary>
        protected void OnIsFullscreenVideoChanged()
        {
            if (SelectedState == null)
            {
                return;
            }

            // Entering saves ShowTilesOnly and the selected tile's expansion, then expands that
            // tile and shows tiles only. Leaving restores both. The callback fires only on real
            // changes, so entering and leaving alternate. Without a selected tile, neither step
            // runs and the monitor window is not updated.
            if (IsFullscreenVideo)
            {
                m_formerShowTilesOnly = ShowTilesOnly;
                m_formerSelectedTileExpanded = SelectedState.IsExpanded;
                SelectedState.IsExpanded = true;
                ShowTilesOnly = true;
            }
            else
            {
                ShowTilesOnly = m_formerShowTilesOnly;
                SelectedState.IsExpanded = m_formerSelectedTileExpanded;
                SelectedState.ShouldExpand = false;
            }

            var monitorWindow = Workspace.ActiveMonitor.Window as IMonitorWindow;
            // On multiple monitors the window's own fullscreen flag is left alone.
            if (monitorWindow != null && !Workspace.IsMultipleMonitor)
            {
                monitorWindow.IsFullscreenVideo = IsFullscreenVideo;
            }
            Workspace.CommandManager.InvalidateCommand(WorkspaceCommands.ToggleFullscreenTile, SelectedContent);
        }

        /// <summary>
        /// Called when the SelectedState changed
        /// </summary>
        protected void OnSelectedStateChanged()
        {
            ITileContentGroup selectedContent = null;
            if (SelectedState != null)
            {
                selectedContent = SelectedState.Content;
            }
            SelectedContent = selectedContent;

            if (SelectedStateChanged != null)
            {
                SelectedStateChanged(this, null);
            }
        }

        /// <summary>
        /// Called when SynchronizeVideo changes.
        /// </summary>
        void OnSynchronizeVideoChanged()
        {
            if (Workspace != null)
            {
                Workspace.CommandManager.InvalidateCommand(WorkspaceCommands.SynchronizeVideo, this);
            }

            UpdateVideoSynchronization();

            IsDirty = true;
        }

        /// <summary>
        /// Called when ShowOriginalStreams changes.
        /// </summary>
        void OnShowOriginalStreamsChanged()
        {
            Workspace?.CommandManager.InvalidateCommand(WorkspaceCommands.ShowOriginalStreams);
            States.ForEach(state => state.ShowOriginalStream = ShowOriginalStreams);
            IsDirty = true;
        }

        /// <summary>
        /// Sets the state content.
        /// </summary>
        /// <param name="state">The state where we must assign the new content.</param>
        /// <param name="content">The content that needs to be shown in the state.</param>
        /// <returns>true, if the part of the content was changed, false otherwise.</returns>
        private bool SetStateContent(ITileState state, ITileContentGroup content)
        {
            bool unpacked = state.Content?.IsUnpacked ?? false;

            // Reference comparison: assigning the same object again reports no change.
            bool isUpdateNeeded = !ReferenceEquals(state.Content, content);
            state.Content = content;

            // If the replaced content was unpacked, the new one is unpacked too, which keeps the
            // layout unpacked. With null content, Unpack falls back to the selected tile's group.
            if (isUpdateNeeded && unpacked)
            {
                Unpack(content);
            }
            return isUpdateNeeded;
        }

        /// <summary>
        /// Shows the specific tile layout.
        /// </summary>
        /// <param name="tileLayoutContent">The tile layout content.</param>
        private void ShowTileLayout(ITileLayoutContent tileLayoutContent)
        {
            // If the pattern or the tile is null, we can't show any tile layout.
            if (tileLayoutContent?.TilePattern == null || tileLayoutContent.TilePattern.Count < tileLayoutContent.Entities.Count)
                return;

            // Nothing happens when the layout has more entities than its pattern has tiles. The
            // playback video is cloned before Clear, which empties the tiles it is read from. It
            // serves only as a source of times and mode, and is disposed after the loop.
            var selectedContent = m_keepVideoSeekTimeForLayout ? GetSelectedVideoContentOrFirstPlaybackVideoContent() : null;
            Clear();
            // Setting the pattern creates any missing states, so States[i] exists for each entity
            // below.
            Pattern = tileLayoutContent.TilePattern;

            // Set the content for each tile existing for a given pattern.
            for (int i = 0; i < tileLayoutContent.Entities.Count; i++)
            {
                // Locate the target tile on the layout.
                var tileOnLayout = States[i];
                // A tile keeps its content when it is armed and holds an active alarm. Every other
                // tile is overwritten.
                if (tileOnLayout != null
                    && (tileOnLayout.IsAlarmArmed == false || (tileOnLayout.Content is IAlarmContent == false || ((IAlarmContent)tileOnLayout.Content).State.IsActive() == false)))
                {
                    // A raw content is wrapped in a clone of the layout content. Group entries are
                    // used as they are.
                    var tileToShow = tileLayoutContent.Clone(false);
                    // Retrieve the inner tile stored in the layout.
                    var tileStateContent = ((IMultiTileContent)tileLayoutContent)[i];

                    if (tileStateContent != null)
                    {
                        // If it is a TileContentGroup, we find which is the content, otherwise, we use the raw content.
                        if (tileStateContent is ITileContentGroup tileContentGroup)
                        {
                            if (m_keepVideoSeekTimeForLayout)
                                SynchronizeGroupWithVideoContent(tileContentGroup, selectedContent);
                            SetStateContent(tileOnLayout, tileContentGroup);
                        }
                        else
                        {
                            tileToShow.Merge(((IMultiTileContent)tileLayoutContent)[i]);
                            if (m_keepVideoSeekTimeForLayout)
                                SynchronizeGroupWithVideoContent(tileToShow, selectedContent);
                            SetStateContent(tileOnLayout, tileToShow);
                        }
                    }
                }
            }

            (selectedContent as IDisposable)?.Dispose();
            // Stored last. The getter rebuilds Entities from the tiles on every read.
            TileLayoutContent = tileLayoutContent;
        }

        private void SynchronizeGroupWithVideoContent(ITileContentGroup contentGroup, IVideoContent videoContent)
        {
            if (contentGroup?.Contents == null || videoContent == null)
            {
                return;
            }

            // Video file contents are left out. Every other video content in the group gets the
            // source's begin time, end time, video time and mode.
            var videoFilesVideoContents = contentGroup.Contents.OfType<IVideoContent>().Where(content => !(content is IVideoFileContent));

            foreach (var videoFilesVideoContent in videoFilesVideoContents)
            {
                ApplySelectionContent(videoContent, videoFilesVideoContent);
            }
        }

        /// <summary>
        /// Updates whether video playback synchronization for all states
        /// </summary>
        private void UpdateVideoSynchronization()
        {
            IVideoContent selectedVideoContent = null;
            if (SelectedState != null && SelectedState.Content != null)
            {
                selectedVideoContent = SelectedState.Content.Current as IVideoContent;
            }

            // The state corresponding to the SelectedContent must never play synchronously with the global synchronization setting.
            // It should play separately only because it has been chosen by user to be on a different pace and not because there is only one video content.
            if (IsUnpacked && UnpackedContentGroup != null)
            {
                // Unpacked: every video content in the unpacked group follows SynchronizeVideo
                // directly, with no exclusions.
                if (selectedVideoContent != null)
                {
                    selectedVideoContent.SynchronizeVideo = SynchronizeVideo;
                }
                foreach (var tileVideoContent in UnpackedContentGroup.Contents)
                {
                    var videoContent = tileVideoContent as IVideoContent;
                    if (videoContent != null)
                    {
                        videoContent.SynchronizeVideo = SynchronizeVideo;
                    }
                }
            }
            else
            {
                if (selectedVideoContent != null)
                {
                    // Packed: alarm and event tiles, live sequence members and sequential playback
                    // never sync, whatever SynchronizeVideo says.
                    selectedVideoContent.SynchronizeVideo = SynchronizeVideo && !(SelectedState.Content is IAlarmContent) && !(SelectedState.Content is IEventContent) && !selectedVideoContent.IsPartOfALiveSequence && !selectedVideoContent.IsPartOfASequentialPlayback;
                }

                foreach (TileState tileState in m_states)
                {
                    if (tileState.Content != null)
                    {
                        var videoContent = tileState.Content.Current as IVideoContent;
                        if (videoContent != null)
                        {
                            videoContent.SynchronizeVideo = SynchronizeVideo && !(tileState.Content is IAlarmContent) && !(tileState.Content is IEventContent) && !videoContent.IsPartOfALiveSequence && !videoContent.IsPartOfASequentialPlayback;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when Dependency Property IsTileTrackingEnabled changes
        /// </summary>
        private void OnIsTileTrackingEnabledChanged()
        {
            // Ignored while pages load or before initialization, so tiles keep their own tracking
            // flags then. Otherwise every tile, including those beyond the pattern, takes the
            // layout value.
            if (Workspace != null && Workspace.ActiveMonitor.IsLoadingPages == false && IsInitialized)
            {
                foreach (ITileState tileState in new List<ITileState>(States))
                {
                    tileState.IsTracking = IsTileTrackingEnabled;
                }
                if (IsTileTrackingEnabledChanged != null)
                    IsTileTrackingEnabledChanged(this, EventArgs.Empty);

                EvaluateArmedStatus();
            }
        }

        /// <summary>
        /// Called when Dependency Property IsAlarmTrackingEnabled changes
        /// </summary>
        void OnIsAlarmTrackingEnabledChanged()
        {
            // Same loading rule as tile tracking. Every tile takes the layout's alarm tracking
            // value.
            if (Workspace != null && Workspace.ActiveMonitor.IsLoadingPages == false && IsInitialized)
            {
                foreach (ITileState tileState in new List<ITileState>(States))
                {
                    tileState.IsAlarmArmed = IsAlarmTrackingEnabled;
                }
                EvaluateArmedStatus();
            }
        }

        /// <summary>
        /// Called when Dependency Property EntitiesMonitored changes
        /// </summary>
        void OnEntitiesMonitoredChanged()
        {
            if (Workspace != null)
            {
                Workspace.CommandManager.InvalidateCommand(WorkspaceCommands.ToggleTracking, SelectedState);
            }
        }

        /// <summary>
        /// Evaluate if all the states have their IsAlarmArmed flag to false.
        /// </summary>
        private void EvaluateArmedStatus()
        {
            // The layout counts as armed when any tile is armed, including tiles beyond the
            // pattern.
            foreach (ITileState tileState in new List<ITileState>(States))
            {
                if (tileState.IsAlarmArmed)
                {
                    IsAlarmArmed = true;
                    return;
                }
            }
            IsAlarmArmed = false;
        }

        /// <summary>
        /// Invalidate the commands linked to the pack and unpack of a tile.
        /// </summary>
        void InvalidatePackCommands()
        {
            Workspace.CommandManager.InvalidateCommands(new[] { WorkspaceCommands.SynchronizeVideo,
                WorkspaceCommands.ClearAllTiles,
                WorkspaceCommands.ModifyPattern }, this);

            // This one needs to be slightly specialized, yet refreshed as the CycleAll is now using it
            Workspace.CommandManager.InvalidateCommand(WorkspaceCommands.TogglePack, null);
        }

        /// <summary>
        /// Called when the IsExpanded property has changed on a state.
        /// </summary>
        /// <param name="state">state that has changed for the isExpanded property</param>
        protected virtual void OnStateIsExpandedChanged(ITileState state)
        {
        }

        /// <summary>
        /// Called when the IsTracking property has changed.
        /// </summary>
        protected virtual void OnStateIsTrackingChanged(ITileState state)
        {
        }

        /// <summary>
        /// Called when the IsAlarmArmed property has changed.
        /// </summary>
        protected virtual void OnStateIsAlarmArmedChanged(ITileState sender)
        {
            EvaluateArmedStatus();
        }

        /// <summary>
        /// Called when a serialized dependency property has changed.
        /// </summary>
        private void OnSerializedPropertyChanged()
        {
            IsDirty = true;
        }

        /// <summary>
        /// Triggers the swap tile event.
        /// </summary>
        /// <param name="source">The source tile index.</param>
        /// <param name="destination">The destination tile index.</param>
        [RemoteCommand("{70ADCD1C-BDE3-4BEA-9F34-E96BD22B5480}")]
        protected void OnSwapTile(int source, int destination)
        {
            // The state objects move with their content. The armed and tracking flags are then
            // swapped back, so those flags stay with the tile position. Example: tile 0 armed,
            // tile 1 not. After the swap, the state now at 0 (formerly at 1) is armed and the one
            // now at 1 is not.
            ITileState sourceState = m_states[source];
            ITileState destinationState = m_states[destination];

            m_states[source] = destinationState;
            m_states[destination] = sourceState;

            var sourceTracking = sourceState.IsTracking;
            var destinationTracking = destinationState.IsTracking;
            var sourceArmed = sourceState.IsAlarmArmed;
            var destinationArmed = destinationState.IsAlarmArmed;

            destinationState.IsAlarmArmed = sourceArmed;
            destinationState.IsTracking = sourceTracking;

            sourceState.IsAlarmArmed = destinationArmed;
            sourceState.IsTracking = destinationTracking;

            IsDirty = true;

            if (SwapTile != null)
                SwapTile(this, new SwapTileEventArgs(source, destination));

            // This GUID must match the RemoteCommand attribute on this method. The source and
            // destination indexes travel as the command arguments.
            this.OnCommandExecuted(this, new CommandExecutedEventArgs(this, new Guid("{70ADCD1C-BDE3-4BEA-9F34-E96BD22B5480}"), new object[] { source, destination }, Lantedor.Synergis.Common.Interfaces.Remoting.RemotingScope.Page));
        }

        /// <summary>
        /// Called when the Packed event is triggered.
        /// </summary>
        protected void OnPacked()
        {
            InvalidatePackCommands();

            if (Packed != null)
            {
                Packed(this, new PackedEventArgs());
            }
        }

        /// <summary>
        /// Called when the UnpackedContentGroup dependency property is changed.
        /// </summary>
        protected void OnUnpackedContentGroupChanged()
        {
            // Make sure to dispose of the existing layout if any.
            (UnpackedLayout as IDisposable)?.Dispose();

            // Each tile of the new layout stops cycling and raises Unpacked. Unpack raises
            // Unpacked once more for the host tile.
            if (UnpackedContentGroup != null)
            {
                UnpackedLayout = UnpackGroup(UnpackedContentGroup);
                if (UnpackedLayout != null && UnpackedLayout.States != null)
                {
                    foreach (ITileState state in UnpackedLayout.States)
                    {
                        state.IsContentCycling = false;
                        OnUnpacked(state);
                    }
                }
            }
            // Packing
            else if (UnpackedLayout != null)
            {
                // Packed is raised here only when an unpacked layout existed.
                UnpackedLayout = null;
                OnPacked();
            }
        }

        /// <summary>
        /// Called when the UnpackedLayout dependency property is changed.
        /// </summary>
        protected void OnUnpackedLayoutChanged()
        {
            PerformLayout();
        }

        /// <summary>
        /// Called when the Unpacked event is triggered.
        /// </summary>
        protected void OnUnpacked(ITileState state)
        {
            InvalidatePackCommands();

            if (Unpacked != null)
            {
                Unpacked(this, new UnpackedEventArgs(state));
            }
        }

        /// <summary>
        /// Called when the update layout event is triggered.
        /// </summary>
        protected void OnUpdateLayout()
        {
            if (UpdateLayout != null)
            {
                UpdateLayout(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// If the current state is available, the update method is invoked
        /// </summary>
        void TryUpdateContext()
        {
            if (Workspace != null && Workspace.ActiveMonitor.ActivePage == this)
            {
                Workspace.CommandManager.Context.UpdateContext();
            }
        }

        /// <summary>
        /// Unpacks the specified group.
        /// </summary>
        /// <param name="group">The group to unpack.</param>
        TileLayout UnpackGroup(ITileContentGroup group)
        {
            var layout = new TileLayout();
            layout.Initialize(Workspace);
            layout.MonitorId = MonitorId;
            // The pattern is sized for the group's content count. Contents beyond its tiles are
            // dropped with a warning.
            layout.Pattern = TilePattern.GetDefaultPattern(group.Contents.Count);
            layout.SelectedContent = group;

            // An empty group still gets one tile, holding a clone without content.
            if (group.Contents.Count == 0)
            {
                ITileContentGroup newGroup = group.Clone(false);
                if (newGroup != null)
                {
                    newGroup.Initialize(Workspace);
                    newGroup.IsMemberOfUnpackedGroup = true;
                    layout.ApplyContent(newGroup, 0);
                }
            }
            else
            {
                var index = 0;
                foreach (ITileContent content in group.Contents)
                {
                    if (index >= layout.Pattern.Count)
                    {
                        DisplayError(TLanguage.GetString(3595), EmoMessageBoxImage.Warning); // No more empty content tile available in the current layout.
                        break;
                    }

                    // Each tile gets its own clone of the group, carrying one content plus that
                    // content's title, path, image and logical id. The clone is flagged as a
                    // member of an unpacked group.
                    ITileContentGroup newContent = group.Clone(false);
                    if (newContent != null)
                    {
                        newContent.Title = content.Title;
                        newContent.FullPathTitle = content.FullPathTitle;
                        newContent.ImageSource = content.ImageSource;
                        newContent.LogicalId = content.LogicalId;
                        newContent.Initialize(Workspace);

                        newContent.IsMemberOfUnpackedGroup = true;
                        newContent.Merge(content);

                        layout.ApplyContent(newContent, index++);
                    }
                }
            }

            return layout;
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        protected override bool OnClosing()
        {
            // When CanClose is false, true is returned without calling base.OnClosing.
            return !CanClose() || base.OnClosing();
        }

        /// <summary>
        /// Gets a string summarizing what is currently loaded in this layout.
        /// </summary>
        public override string GetDebugSummary()
        {
            if (m_states?.Any() != true)
            {
                return base.GetDebugSummary();
            }
            StringBuilder summary = new StringBuilder();
            summary.AppendLine($"[{GetType().AssemblyQualifiedName}: {Name}]");
            for (int i = 0; i < m_states.Count; i++)
            {
                ITileState tileState = m_states[i];
                if (tileState?.Content != null)
                {
                    summary.AppendLine($"Tile #{i}: {tileState.Content.GetDebugSummary()}");
                }
            }
            // Empty tiles are left out, and the trailing line break is trimmed.
            return summary.ToString().Trim('\r', '\n');
        }
        #endregion Event Handlers

        #region Callbacks
        private static void OnPropertyPatternChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TileLayout layout = d as TileLayout;
            if (layout != null)
            {
                layout.OnPatternChanged();
            }
        }

        private static void OnPropertyIsFullscreenVideoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TileLayout layout = d as TileLayout;
            if (layout != null)
            {
                layout.OnIsFullscreenVideoChanged();
            }
        }

        private static void OnPropertySelectedStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TileLayout layout = d as TileLayout;
            if (layout != null)
            {
                layout.OnSelectedStateChanged();
            }
        }

        /// <summary>
        /// Called when SynchronizeVideo changes.
        /// </summary>
        private static void OnPropertySynchronizeVideoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TileLayout layout = d as TileLayout;
            if (layout != null)
            {
                layout.OnSynchronizeVideoChanged();
            }
        }

        // Called when Dependency Property IsTileTrackingEnabled changes
        private static void OnPropertyIsTileTrackingEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TileLayout layout = d as TileLayout;
            if (layout != null)
            {
                layout.OnIsTileTrackingEnabledChanged();
            }
        }

        // Called when Dependency Property IsAlarmTrackingEnabled changes
        private static void OnPropertyIsAlarmTrackingEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TileLayout layout = d as TileLayout;
            if (layout != null)
            {
                layout.OnIsAlarmTrackingEnabledChanged();
            }
        }

        // Called when Dependency Property EntitiesMonitored changes
        private static void OnPropertyEntitiesMonitoredChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TileLayout layout = d as TileLayout;
            if (layout != null)
            {
                layout.OnEntitiesMonitoredChanged();
            }
        }

        /// <summary>
        /// Called when the UnpackedContentGroup dependency property changes.
        /// </summary>
        private static void OnPropertyUnpackedContentGroupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TileLayout layout = d as TileLayout;
            if (layout != null)
            {
                layout.OnUnpackedContentGroupChanged();
            }
        }

        /// <summary>
        /// Called when the UnpackedLayout dependency property changes.
        /// </summary>
        private static void OnPropertyUnpackedLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TileLayout layout = d as TileLayout;
            if (layout != null)
            {
                layout.OnUnpackedLayoutChanged();
            }
        }

        private static void OnSerializedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TileLayout layout = d as TileLayout;
            if (layout != null)
            {
                layout.OnSerializedPropertyChanged();
            }
        }

        /// <summary>
        /// Called when a tile content is about to be added into the pattern.
        /// </summary>
        protected virtual void OnStateCoerceContent(object sender, CoerceContentEventArgs e)
        {
            if (CoerceContent != null)
                CoerceContent(this, e);
        }

        /// <summary>
        /// Called when the content of a tile state changes.
        /// </summary>
        private void OnStateContentChanged(object sender, EventArgs e)
        {
            ITileState state = sender as ITileState;
            if (state != null)
            {
                // Only a change on the selected tile updates SelectedContent and the command
                // context.
                if (state == SelectedState)
                {
                    TryUpdateCurrentTileContext(state);
                    SelectedContent = state.Content;
                    TryUpdateContext();
                }
                OnStateContentChanged(state);
            }
        }

        /// <summary>
        /// Handles the CommandExecuted event of the OnStateCommand control and configures the command to pass through
        /// </summary>
        private void OnStateCommandExecuted(object sender, CommandExecutedEventArgs e)
        {
            if (sender is ITileState)
            {
                var index = m_states.IndexOf((ITileState)sender);
                // The tile position is OR-ed bitwise into the index already on the args. Example:
                // index 0 from tile 2 gives 2. A state no longer in the list gives IndexOf -1,
                // which makes the result -1.
                e.Index |= index;
            }

            this.OnCommandExecuted(this, e);
        }

        /// <summary>
        /// Handles the Modified event of the OnStateModified control and configures the command to pass through
        /// </summary>
        private void OnStateModified(object sender, ModifiedEventArgs e)
        {
            if (sender is ITileState)
            {
                var index = m_states.IndexOf((ITileState)sender);
                // Same index rule as for CommandExecuted.
                e.Index |= index;
            }

            this.OnModified(this, e);
        }

        /// <summary>
        /// Called when the IsExpanded property has changed.
        /// </summary>
        private void OnStateIsExpandedChanged(object sender, EventArgs e)
        {
            var state = sender as ITileState;

            if (state == null)
                return;

            // Only one tile is expanded at a time. Collapsing the previous tile raises this
            // handler again, which clears ExpandedState; the outer call then sets it to the new
            // tile.
            if (state.IsExpanded)
            {
                if (state != ExpandedState)
                {
                    if (ExpandedState != null)
                    {
                        ExpandedState.IsExpanded = false;
                    }
                }
                ExpandedState = state;
            }
            else if (state == ExpandedState)
            {
                ExpandedState = null;
            }

            ITileContentGroup content = null;

            if (SelectedState != null)
            {
                content = SelectedState.Content;
            }

            Workspace.CommandManager.InvalidateCommand(WorkspaceCommands.ToggleExpandTile, content);

            OnStateIsExpandedChanged(state);
        }

        /// <summary>
        /// Called when the IsSelected property has changed.
        /// </summary>
        private void OnStateIsSelectedChanged(object sender, EventArgs e)
        {
            var state = sender as ITileState;

            // If the state is null, we do nothing
            if (state == null || m_isSelectingState)
                return;

            // An expanded tile cannot be deselected: it is forced back to selected.
            // m_isSelectingState makes the nested IsSelectedChanged raised by that assignment
            // return at once.
            if (state.IsExpanded)
            {
                m_isSelectingState = true;
                state.IsSelected = true;
                m_isSelectingState = false;
            }
            if (state.IsSelected)
            {
                // Is expanded and this state is not expanded, then select the expanded tile 
                if (ExpandedState != null && !state.IsExpanded)
                {
                    // While another tile is expanded, selecting this one is undone. The expanded
                    // tile keeps the selection.
                    state.IsSelected = false;
                }
                else
                {                //Deselect the previous tile
                    if (state != SelectedState && SelectedState != null)
                    {
                        // The previous tile is deselected under the guard, so its nested event
                        // cannot set SelectedState to null before the new tile is assigned below.
                        m_isSelectingState = true;
                        SelectedState.IsSelected = false;
                        m_isSelectingState = false;
                    }
                    //Assigned the newly selected tile to SelectedState
                    SelectedState = state;
                    TryUpdateCurrentTileContext(state);
                }
            }
            else
            {
                if (state == SelectedState)
                {
                    SelectedState = null;
                }
            }


            TryUpdateContext();

        }

        /// <summary>
        /// Updates RecordingTile property to reflect the current layout context
        /// </summary>
        /// <param name="state">Currently selected tile state</param>
        protected virtual void UpdateCurrentTileContext(ITileState state)
        {
        }

        /// <summary>
        /// Updates to MediaRouter the current tile context.
        /// </summary>
        /// <param name="state">Currently selected tile state</param>
        protected void TryUpdateCurrentTileContext(ITileState state)
        {
            if (Workspace != null)
            {
                var activePage = Workspace?.ActiveMonitor?.ActivePage;
                var isActivePage = activePage == this;
                // For a remoting page, the test is whether this layout is its displayed layout.
                if (activePage is IRemotingPage remotingPage)
                {
                    isActivePage = remotingPage.DisplayedLayout == this;
                }
                // With Mapping, the ActivePage property can either be IMappingPage or the DisplayedLayout (commonly TileLayout).
                // The DisplayedLayout property of IMappingPage points to the listview in the report pane.
                // Because of this, there is a special case to check whether or not the current tile context should
                // be updated.
                if (isActivePage)
                {
                    UpdateCurrentTileContext(state);
                }
            }
        }

        /// <summary>
        /// Called when the IsTailing property has changed.
        /// </summary>
        private void OnStateIsTailingChanged(object sender, EventArgs e)
        {
            Workspace.CommandManager.InvalidateCommand(WorkspaceCommands.ToggleTailing, SelectedState);
        }

        /// <summary>
        /// Called when the content of a state changes.
        /// </summary>
        protected virtual void OnStateContentChanged(ITileState state)
        {
            UpdateHighlightedItems();
        }

        /// <summary>
        /// Called when the IsTracking property has changed.
        /// </summary>
        protected void OnStateIsTrackingChanged(object sender, EventArgs e)
        {
            if (sender is ITileState)
            {
                OnStateIsTrackingChanged((ITileState)sender);
            }
        }

        /// <summary>
        /// Called when the IsAlarmArmed property has changed.
        /// </summary>
        private void OnStateIsAlarmArmedChanged(object sender, EventArgs e)
        {
            if (sender is ITileState)
            {
                OnStateIsAlarmArmedChanged((ITileState)sender);
            }
        }

        void OnWorkspaceIsMultipleMonitorPropertyChanged(object sender, EventArgs e)
        {
            var activeMonitor = Workspace.ActiveMonitor.Window as IMonitorWindow;
            // Leaving multiple-monitor mode turns fullscreen video off on both the window and this
            // layout.
            if (activeMonitor != null && !Workspace.IsMultipleMonitor)
            {
                activeMonitor.IsFullscreenVideo = false;
                IsFullscreenVideo = false;
            }
        }

        // Called when Dependency Property ShowOriginalStreamsProperty changes
        static void OnShowOriginalStreamsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TileLayout)?.OnShowOriginalStreamsChanged();
        }
        #endregion Event Handlers

        #region IDisposable
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Remove the listened events
                if (Workspace != null)
                {
                    Workspace.IsMultipleMonitorPropertyChanged -= OnWorkspaceIsMultipleMonitorPropertyChanged;
                }

                // Dispose of the nested layouts
                if (UnpackedLayout != null)
                {
                    ((IDisposable)UnpackedLayout).Dispose();
                    // Cleared before UnpackedContentGroup, so that property's change handler finds
                    // no layout to dispose again or pack.
                    UnpackedLayout = null;
                }

                // The unpacked content group can be both a layout or a content so we need to find out
                // which interface is supports to explicitly dispose of it.
                var unpackedToDispose = UnpackedContentGroup as IDisposable;
                if (unpackedToDispose != null)
                {
                    unpackedToDispose.Dispose();
                }
                UnpackedContentGroup = null;

                // Dispose all states
                foreach (ITileState state in m_states)
                {
                    // Unsubscribed before disposal, so state events raised while disposing are not
                    // handled here.
                    UnsubscribeState(state);
                    ((IDisposable)state).Dispose();
                }
                m_states.Clear();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region ITileLayout Interface
        bool ITileLayout.IsSelectorPaneVisible { get { return IsSelectorPaneVisible; } set { IsSelectorPaneVisible = value; } }
        #endregion
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="DisplayedEntities"/> dependency property.
        /// </summary>
        static readonly DependencyPropertyKey DisplayedEntitiesPropertyKey =
            DependencyProperty.RegisterReadOnly("DisplayedEntities", typeof(IList<Guid>), typeof(TileLayout), new PropertyMetadata(null));
        public static readonly DependencyProperty DisplayedEntitiesProperty = DisplayedEntitiesPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="DisplayedLayout"/> dependency property.
        /// </summary>
        protected static readonly DependencyProperty DisplayedLayoutProperty =
            DependencyProperty.Register("DisplayedLayout", typeof(ITileLayout), typeof(TileLayout), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="IsFullscreenVideo"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFullscreenVideoProperty =
            DependencyProperty.Register("IsFullscreenVideo", typeof(bool), typeof(TileLayout), new PropertyMetadata(false, OnPropertyIsFullscreenVideoChanged));

        /// <summary>
        /// Identifies the <see cref="IsPropertiesPaneVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsPropertiesPaneVisibleProperty =
            DependencyProperty.Register("IsPropertiesPaneVisible", typeof(bool), typeof(TileLayout), new PropertyMetadata(true, OnSerializedPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Pattern"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PatternProperty =
            DependencyProperty.Register("Pattern", typeof(ITilePattern), typeof(TileLayout), new PropertyMetadata(TilePattern.GetDefaultPattern(4), OnPropertyPatternChanged));

        /// <summary>
        /// Identifies the <see cref="PropertiesPaneWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PropertiesPaneWidthProperty =
            DependencyProperty.Register("PropertiesPaneWidth", typeof(double), typeof(TileLayout));

        /// <summary>
        /// Identifies the <see cref="SelectedContent"/> dependency property.
        /// </summary>
        static readonly DependencyPropertyKey SelectedContentPropertyKey =
            DependencyProperty.RegisterReadOnly("SelectedContent", typeof(ITileContentGroup), typeof(TileLayout), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedContentProperty = SelectedContentPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="SelectedState"/> dependency property.
        /// </summary>
        static readonly DependencyPropertyKey SelectedStatePropertyKey
            = DependencyProperty.RegisterReadOnly("SelectedState", typeof(ITileState), typeof(TileLayout), new PropertyMetadata(null, OnPropertySelectedStateChanged));

        public static readonly DependencyProperty SelectedStateProperty = SelectedStatePropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="ShowOriginalStreams"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowOriginalStreamsProperty =
            DependencyProperty.Register("ShowOriginalStreams", typeof(bool), typeof(TileLayout), new PropertyMetadata(false, OnShowOriginalStreamsPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ShowTilesOnly"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowTilesOnlyProperty =
            DependencyProperty.Register("ShowTilesOnly", typeof(bool), typeof(TileLayout), new PropertyMetadata(false, OnSerializedPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="SupportsTiles"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SupportsTilesProperty =
            DependencyProperty.Register("SupportsTiles", typeof(bool), typeof(TileLayout), new UIPropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="SynchronizeVideo"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SynchronizeVideoProperty =
            DependencyProperty.Register("SynchronizeVideo", typeof(bool), typeof(TileLayout), new PropertyMetadata(false, OnPropertySynchronizeVideoChanged));

        /// <summary>
        /// Identifies the AlarmTrackingEntities dependency property.
        /// </summary>
        public static readonly DependencyProperty AlarmTrackingEntitiesProperty =
            DependencyProperty.Register("AlarmTrackingEntities", typeof(IList<Guid>), typeof(TileLayout), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the TrackingEntities dependency property.
        /// </summary>
        public static readonly DependencyProperty TrackingEntitiesProperty =
            DependencyProperty.Register("TrackingEntities", typeof(IList<Guid>), typeof(TileLayout), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the ConditionalTrackingEntity dependency property.
        /// </summary>
        public static readonly DependencyProperty ConditionalTrackingEntityProperty =
            DependencyProperty.Register("ConditionalTrackingEntity", typeof(Guid), typeof(TileLayout), new PropertyMetadata(Guid.Empty));

        /// <summary>
        /// Identifies the <see cref="TileLayoutPaneView"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TileLayoutPaneViewProperty = DependencyProperty.Register("TileLayoutPaneView", typeof(TileLayoutPaneViews), typeof(TileLayout), new PropertyMetadata(TileLayoutPaneViews.Split, OnSerializedPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="CanvasHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CanvasHeightProperty =
            DependencyProperty.Register("CanvasHeight", typeof(double), typeof(TileLayout), new PropertyMetadata(-1.0, OnSerializedPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ReportHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ReportHeightProperty =
            DependencyProperty.Register("ReportHeight", typeof(double), typeof(TileLayout), new PropertyMetadata(-1.0, OnSerializedPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="IsTileTrackingEnabled"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsTileTrackingEnabledProperty =
            DependencyProperty.Register("IsTileTrackingEnabled", typeof(bool), typeof(TileLayout), new PropertyMetadata(false, OnPropertyIsTileTrackingEnabledChanged));
        #region Read-only Dependency Properties

        /// <summary>
        /// Identifies the <see cref="UnpackedContentGroup"/> read-only dependency property.
        /// </summary>
        static readonly DependencyPropertyKey UnpackedContentGroupPropertyKey =
            DependencyProperty.RegisterReadOnly("UnpackedContentGroup", typeof(ITileContentGroup), typeof(TileLayout), new PropertyMetadata(null, OnPropertyUnpackedContentGroupChanged));

        public static readonly DependencyProperty UnpackedContentGroupProperty = UnpackedContentGroupPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="UnpackedLayout"/> read-only dependency property.
        /// </summary>
        static readonly DependencyPropertyKey UnpackedLayoutPropertyKey =
            DependencyProperty.RegisterReadOnly("UnpackedLayout", typeof(ITileLayout), typeof(TileLayout), new PropertyMetadata(null, OnPropertyUnpackedLayoutChanged));

        /// <summary>
        /// Identifies the dependency property <see cref="IsAlarmTrackingEnabled"/> property.
        /// </summary>
        public static readonly DependencyProperty IsAlarmTrackingEnabledProperty =
            DependencyProperty.Register("IsAlarmTrackingEnabled", typeof(bool), typeof(TileLayout), new PropertyMetadata(false, OnPropertyIsAlarmTrackingEnabledChanged));

        /// <summary>
        /// Identifies the dependency property <see cref="IsAlarmArmed"/> property.
        /// </summary>
        public static readonly DependencyProperty IsAlarmArmedProperty =
            DependencyProperty.Register("IsAlarmArmed", typeof(bool), typeof(TileLayout), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the dependency property <see cref="IsLayoutPaused"/> property.
        /// </summary>
        public static readonly DependencyProperty IsLayoutPausedProperty =
            DependencyProperty.Register("IsLayoutPaused", typeof(bool), typeof(TileLayout), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the EntitiesMonitored dependency property.
        /// </summary>
        public static readonly DependencyProperty EntitiesMonitoredProperty =
            DependencyProperty.Register("EntitiesMonitored", typeof(bool), typeof(TileLayout), new PropertyMetadata(false, OnPropertyEntitiesMonitoredChanged));
        #endregion Read-only Dependency Properties
        static TileLayout()
        {
            // Static field initializers run before this body. ClearSwappedTile is already true
            // here, and the dependency properties above already exist. Configuration then
            // overrides the two flags. After that, the default pane width is fixed as 304 with
            // ExpandDashboard and 204 without it.
            var uiApplicationConfiguration = ApplicationConfigurationBase.GetCurrentConfiguration() as UiApplicationConfigurationBase;
            if (uiApplicationConfiguration != null)
            {
                ClearSwappedTile = uiApplicationConfiguration.Tiles.ClearSwappedTile;
                ExpandDashboard = uiApplicationConfiguration.Presentation.ExpandDashboard;
            }

            // The default properties pane width depends on the application configuration.
            PropertiesPaneWidthProperty.OverrideMetadata(typeof(TileLayout), new PropertyMetadata(PropertiesPaneWidthDefault, OnSerializedPropertyChanged));
        }

        #endregion Dependency Properties
    }
}
