/*
 * Keeps the undo and redo history of a tile pattern editor as two stacks of grid snapshots, each
 * holding a list of tile presenters with its row and column counts. CanUndo and CanRedo are
 * dependency properties, so bindings can enable commands from them. Stack<T> raises no change
 * notifications, so after pushing or popping, callers call EvaluateUndoRedoAvailability to refresh
 * both flags.
 */
using System.Windows;

using System.Collections.Generic;

using System.ComponentModel;
using System.Windows.Controls;
using Lantedor.Sentinel.Resources;



namespace Lantedor.Synergis.Tiles.Designer
{
    public sealed class TilePatternEditorUndoRedoManager : DependencyObject
    {


        public static readonly DependencyProperty CanRedoProperty = DependencyProperty.Register(nameof(CanRedo), typeof(bool),
                                                                                                typeof(TilePatternEditorUndoRedoManager),
                                                                                                new PropertyMetadata(false));

        public static readonly DependencyProperty CanUndoProperty = DependencyProperty.Register(nameof(CanUndo), typeof(bool),
                                                                                                typeof(TilePatternEditorUndoRedoManager),
                                                                                                new PropertyMetadata(false));


        public bool CanRedo
        {
            get => (bool)GetValue(CanRedoProperty);
            set => SetValue(CanRedoProperty, value);
        }

        public bool CanUndo
        {
            get => (bool)GetValue(CanUndoProperty);
            set => SetValue(CanUndoProperty, value);
        }

        /// <summary>
        /// These getters return the live stacks, not copies, so callers push and pop on them
        /// directly.
        /// </summary>
        public Stack<TilePatternStackInfo> RedoStack => m_redoStack;
        public Stack<TilePatternStackInfo> UndoStack => m_undoStack;


        private readonly Stack<TilePatternStackInfo> m_redoStack = new Stack<TilePatternStackInfo>();

        private readonly Stack<TilePatternStackInfo> m_undoStack = new Stack<TilePatternStackInfo>();

        /// <summary>
        /// Both flags come only from the stack counts: one undo entry with an empty redo stack
        /// gives CanUndo true and CanRedo false.
        /// </summary>
        public void EvaluateUndoRedoAvailability()
        {
            // Evaluate if the undo/redo are available
            this.CanUndo = UndoStack.Count > 0;
            this.CanRedo = RedoStack.Count > 0;
        }
    }

    public class TilePatternStackInfo
    {
        public int ColumnCount { get; }
        public List<PatternDesignerTilePresenter> PatternDesignerTilePresenters { get; }
        public int RowCount { get; }

        /// <summary>
        /// The list reference is stored as given, and the row and column counts are not checked
        /// against its length.
        /// </summary>
        public TilePatternStackInfo(List<PatternDesignerTilePresenter> patternDesignerTilePresenters, int rowCount, int columnCount)
        {
            this.PatternDesignerTilePresenters = patternDesignerTilePresenters;
            this.RowCount = rowCount;
            this.ColumnCount = columnCount;
        }
    }
}
