using Lantedor.Synergis.Common.Interfaces.Export;
using Lantedor.Platform.Common.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Commands;
using Lantedor.Synergis.Common.Interfaces.Contents;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Remoting;
using Lantedor.Synergis.Common.Interfaces.Serialization.DragDrop;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.Commands;
using Lantedor.Synergis.Windows.Data.Remoting;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Windows.Data;
using Lantedor.Workspace;
using Lantedor.Workspace.Commands;
using Lantedor.Workspace.Options;
using Lantedor.Diagnostics;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Synergis.Tiles.Contents
{
    using PrefetchQueryData = Lantedor.Synergis.Common.Interfaces.Contents.PrefetchQueryData;
    /// <summary>
    /// Represent the TileContent that contains other TileContents.
    /// </summary>
    [KnownType(typeof(TileContentGroupSerializationData))]
    [SerializationServiceSurrogate(typeof(TileContentGroupSerializationData))]
    public class TileContentGroup : Content, ITileContentGroup, ICommandThunk
    {


        #region Fields
        //The command handler collection
        private readonly CommandHandlerCollection m_commandHandlerCollection = new CommandHandlerCollection();

        /// <summary>
        /// The Background property
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty =
                DependencyProperty.Register(
                    "Background",
                    typeof(Brush),
                    typeof(TileContentGroup),
                    new PropertyMetadata(
                                        Brushes.Transparent,
                                        OnPropertyBackgroundChanged,
                                        OnPropertyBackgroundCoerceValue
                                        )
                );

        private static void OnPropertyBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Values that are not brushes are returned unchanged.
        /// </summary>
        private static object OnPropertyBackgroundCoerceValue(DependencyObject d, object baseValue)
        {
            TileContentGroup tileContentGroup = d as TileContentGroup;
            if (tileContentGroup != null && baseValue is Brush)
            {
                return tileContentGroup.OnBackgroundCoerceValue((Brush)baseValue);
            }

            return baseValue;
        }


        /// <summary>
        /// The <see cref="CurrentIndex"/> property.
        /// </summary>
        public static readonly DependencyProperty CurrentIndexProperty =
                DependencyProperty.Register(
                    "CurrentIndex",
                    typeof(int),
                    typeof(TileContentGroup),
                    new PropertyMetadata(
                                        -1,
                                        OnPropertyCurrentIndexChanged
                                        )
                );

        /// <summary>
        /// The Foreground property
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register(
                "Foreground",
                typeof(Brush),
                typeof(TileContentGroup),
                new UIPropertyMetadata(Brushes.Black)
            );




        /// <summary>
        /// Is This TileContentGroup member of a unpacket TileContentGroup.
        /// <remarks>This should not be a <see cref="DependencyProperty"/> but because this property is intensively 
        /// used in templates and triggers and datatriggers ( were performance is not an imperative),
        /// it has been decided to make it a <see cref="DependencyProperty"/> instead of a simple <see cref="Boolean"/>.</remarks>
        /// </summary>
        public static readonly DependencyProperty IsMemberOfUnpackedGroupProperty =
                DependencyProperty.Register(
                    "IsMemberOfUnpackedGroup",
                    typeof(bool),
                    typeof(TileContentGroup),
                    new PropertyMetadata(false)
                        );

        /// <summary>
        /// The IsMultipleContent property
        /// </summary>
        public static readonly DependencyProperty IsMultipleContentProperty =
            DependencyProperty.Register(
                "IsMultipleContent",
                typeof(bool),
                typeof(TileContentGroup),
                new PropertyMetadata(false));

        /// <summary>
        /// The IsUnpacked property.
        /// </summary>
        public static readonly DependencyProperty IsUnpackedProperty =
                DependencyProperty.Register(
                    "IsUnpacked",
                    typeof(bool),
                    typeof(TileContentGroup),
                    new PropertyMetadata(
                                        false
                                        )
                );

        private readonly ObservableCollection<ITileContent> m_contents = new ObservableCollection<ITileContent>();
        protected bool m_cloneContents = true;
        private ITileContent m_currentOverride;

        //A copy of the prepared tilecontent
        private readonly List<ITileContent> m_preparedContents = new List<ITileContent>();
        private ReadOnlyObservableCollection<ITileContent> m_readOnlyContents;
        private static readonly DependencyPropertyKey CurrentPropertyKey = DependencyProperty.RegisterReadOnly(
            "Current",
            typeof(ITileContent),
            typeof(TileContentGroup),
            new PropertyMetadata(null, OnPropertyCurrentChanged));

        /// <summary>
        /// The Current property
        /// </summary>
        public static readonly DependencyProperty CurrentProperty = CurrentPropertyKey.DependencyProperty;

        /// <summary>
        /// Raised when SetPreparedContents is called.
        /// </summary>
        public event EventHandler<PrepareContentEventArgs> CanPrepareContents;

        /// <summary>
        /// Raised when the Current content changes.
        /// </summary>
        public event EventHandler CurrentChanged;

        /// <summary>
        /// Raised when the CurrentOverride property changes.
        /// </summary>
        public event EventHandler CurrentOverrideChanged;

        /// <summary>
        /// Raised when SetPreparedContents is called.
        /// </summary>
        public event EventHandler<PrepareContentEventArgs> PrepareContents;

        /// <summary>
        /// Raised when all the preparations are done.
        /// </summary>
        public event EventHandler PrepareContentsDone;
        #endregion

        #region Constructors
        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        public TileContentGroup()
        {
            // The constructors subscribe to the collection before any child is added, so every
            // added child gets its handlers.
            MemoryProfiler.AddInstance(this);
            SubscribeContentCollection();
        }

        protected TileContentGroup(FieldsCollection data)
            : base(data)
        {
            MemoryProfiler.AddInstance(this);
            SubscribeContentCollection();
        }

        ~TileContentGroup()
        {
            // Pairs with AddInstance in both constructors.
            MemoryProfiler.RemoveInstance(this);
        }

        #endregion

        #region fields


        #region IsUnpacked propoerty

        /// <summary>
        /// Get the IsUnpacked property.
        /// </summary>
        public bool IsUnpacked
        {
            get { return (bool)GetValue(IsUnpackedProperty); }
            set { SetValue(IsUnpackedProperty, value); }
        }


        #endregion

        #region Current Override

        /// <summary>
        /// Set or return the current override content used for evaluating the command.
        /// </summary>
        public ITileContent CurrentOverride
        {
            get
            {
                return m_currentOverride;
            }

            set
            {
                m_currentOverride = value;
                // The event is raised on every assignment, even when the value is unchanged.
                if (CurrentOverrideChanged != null)
                {
                    CurrentOverrideChanged(this, EventArgs.Empty);
                }
            }
        }

        #endregion 

        #region Preview position

        /// <summary>
        /// Set or return the position of the preview item
        /// </summary>
        public PreviewDefaultPosition CurrentPeviewPosition { get; set; }

        #endregion

        #region PreviewResizeFactor

        /// <summary>
        /// Get or set the preview resize factor.
        /// </summary>
        public double PreviewResizeFactor { get; set; }

        #endregion

        #region PreviewTranslation

        /// <summary>
        /// Get or set the preview translation.
        /// </summary>
        public Vector PreviewTranslation { get; set; }

        #endregion

        #endregion

        #region Methods

        #region Property Changed methods

        private static void OnPropertyCurrentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TileContentGroup tileContentGroup = d as TileContentGroup;
            if (tileContentGroup != null)
            {
                tileContentGroup.OnCurrentChanged();
            }
        }

        private static void OnPropertyCurrentIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TileContentGroup tileContentGroup = d as TileContentGroup;
            if (tileContentGroup != null)
            {
                tileContentGroup.OnCurrentIndexChanged();
            }
        }

        /// <summary>
        /// Called after changing the <see cref="Current"/> property.
        /// </summary>
        protected virtual void OnCurrentChanged()
        {

            if (Current != null)
            {
                // Current must be an item of m_contents. Setting CurrentIndex here runs
                // OnCurrentIndexChanged, which sets Current back to m_contents[CurrentIndex]. For
                // a member that is the same value, so nothing changes again. For a non-member
                // IndexOf gives -1, and the round trip turns Current into null.
                CurrentIndex = m_contents.IndexOf(Current);
            }
            else
            {
                CurrentIndex = -1;
            }

            // Any override applied to the previous Current is dropped, and CurrentOverrideChanged
            // is raised.
            CurrentOverride = null;

            if (CurrentChanged != null)
            {
                CurrentChanged(this, EventArgs.Empty);
            }
        }


        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {


            base.OnPropertyChanged(e);
            // Every dependency property change, CurrentIndex included, is reported as a local
            // Modified on this group.
            OnModified(this, new ModifiedEventArgs(this, e, RemotingScope.Local));
        }

        #endregion


        /// <summary>
        /// Called after changing collection of <see cref="ITileContent"/>.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event args.
        /// </param>
        protected virtual void OnContentCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // IsMultipleContent is updated before subscriptions change, for adds, removes and
            // replaces alike.
            EvaluateIsMultipleContent();

            if (e.OldItems != null)
            {
                foreach (object oldItem in e.OldItems)
                {
                    UnsubscribeContent(oldItem as ITileContent);
                }
            }
            if (e.NewItems != null)
            {
                foreach (object newItem in e.NewItems)
                {
                    SubscribeContent(newItem as ITileContent);
                }
            }
        }


        private void OnContentCommandExecuted(object sender, CommandExecutedEventArgs e)
        {
            int index = m_contents.IndexOf((ITileContent)sender);
            // The child's position is packed above the low 8 bits and ORed into whatever index the
            // child already set. For example, the child at position 2 that reported 1 now reports
            // 1 | (2 << 8) = 513.
            e.Index |= index << 8;
            OnCommandExecuted(this, e);
        }

        private void OnContentModified(object sender, ModifiedEventArgs e)
        {
            int index = m_contents.IndexOf((ITileContent)sender);
            // Same packing as for commands: the child position goes above the low 8 bits of
            // e.Index before the change is raised as this group's own Modified.
            e.Index |= index << 8;
            OnModified(this, e);
        }


        /// <summary>
        /// Called after changing the <see cref="CurrentIndex"/> property.
        /// </summary>
        private void OnCurrentIndexChanged()
        {
            int index = CurrentIndex;
            if (index >= 0 && index < m_contents.Count)
            {
                Current = m_contents[CurrentIndex];
            }
            else
            {
                Current = null;
            }
        }


        public static ITileContentGroup Build(IWorkspace workspace, ITileContent content)
        {
            return
                Build(
                    workspace,
                    new List<ITileContent> { content });
        }


        public static ITileContentGroup Build(IWorkspace workspace, IList<ITileContent> contents)
        {
            if (contents == null)
            {
                throw new ArgumentNullException("contents");
            }

            TileContentGroup intermediateSourceContentGroup = new TileContentGroup();
            // The cast requires the workspace to be a Lantedor.Workspace.IWorkspace. Any other
            // implementation throws InvalidCastException.
            intermediateSourceContentGroup.Initialize((Lantedor.Workspace.IWorkspace)workspace);

            // An empty list yields an empty group, whose IsValid is false.
            if (contents.Count > 0)
            {
                foreach (var tileContent in contents)
                {
                    intermediateSourceContentGroup.Merge(tileContent);
                }
            }

            return intermediateSourceContentGroup;
        }

        #region ITileContentGroup

        /// <summary>
        /// Evaluate if this object can be prepared with the given list of <see cref="ITileContent"/>.
        /// </summary>
        /// <param name="tileContents">
        /// The tile contents.
        /// </param>
        /// <returns>
        /// A value indicating whether this object can be prepared.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// The <paramref name="tileContents"/> parameter cannot be null.
        /// </exception>
        public bool CanPrepare(IList<ITileContent> tileContents)
        {
            var result = false;

            if (tileContents == null)
            {
                throw new ArgumentNullException();
            }

            // With no subscriber the answer is false. All subscribers share one args object, so
            // each one sees the value left by the previous one.
            if (CanPrepareContents != null)
            {
                var args = new PrepareContentEventArgs(tileContents);
                CanPrepareContents(this, args);

                result = args.CanPrepare;
            }

            return result;
        }

        /// <summary>
        /// Performs a deep copy of the object.
        /// </summary>
        /// <returns>A new object, that is a copy of this object.</returns>
        /// <param name="cloneContents">Wether or not to clone the contents (if true, may return a TileContentGroup with an empty occupancy).</param>
        public ITileContentGroup Clone(bool cloneContents)
        {
            try
            {
                //Let's set the clone contents flag to be used by the 
                //TileContentGroup.CloneCore override.
                m_cloneContents = cloneContents;

                return Clone() as ITileContentGroup;
            }
            finally
            {
                // Restored in finally, so a clone that throws cannot leave later clones without
                // their contents.
                m_cloneContents = true;
            }
        }

        /// <summary>
        /// Look in the first, and then in each child content if the given parameter field name is available.
        /// </summary>
        /// <param name="fieldName">the name of the field</param>
        /// <param name="includeChildContents">Specify if you want to include the child of the tilecontent group</param>
        /// <returns>true if the content (or any of its children contents) has the required field name</returns>
        public bool Contains(string fieldName, bool includeChildContents)
        {
            var result = false;

            // The group's own fields are checked first, and children only when
            // includeChildContents is true.
            if (Contains(fieldName))
            {
                result = true;
            }
            else if (includeChildContents)
            {
                foreach (var tileContent in Contents)
                {
                    if (tileContent.Contains(fieldName))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        #endregion

        #region ISerializationServiceSurrogate, ISerializationDragDropServiceSurrogate

        public override object DeserializeDragDropSurrogate(IWorkspace workspace, object obj)
        {
            var data = obj as TileContentGroupSerializationDragDropData;
            if (data != null)
            {
                this.ApplyDragDropSerializationData(workspace, data);
            }

            return this;
        }

        public override object DeserializeSurrogate(IWorkspace workspace, object obj)
        {
            var data = obj as TileContentGroupSerializationData;

            if (data != null)
            {
                this.ApplySerializationData(data);
            }

            return this;
        }

        public override object SerializeDragDropSurrogate()
        {
            var data = new TileContentGroupSerializationDragDropData();
            this.FillDragDropSerializationData(data);
            return data;
        }

        public override object SerializeSurrogate()
        {
            var data = new TileContentGroupSerializationData();
            this.FillSerializationData(data);
            return data;
        }

        #endregion

        #region ToString
        public override string ToString()
        {
            string type = GetType().Name;

            if (m_contents.Count == 1 && m_contents[0] != null)
            {
                return String.Format("{0} ({1})", type, m_contents[0]);
            }
            else if (m_contents.Count == 0)
            {
                return String.Format("{0} (empty)", type);
            }

            return String.Format("{0} ({1} contents)", type, m_contents.Count);
        }

        #endregion

        #region ICommandThunk Members

        /// <summary>
        /// Evaluates the command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="args">Parameters to the command.</param>
        public virtual void EvaluateCommand(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            m_commandHandlerCollection.EvaluateCommand(command, args);
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="args">Parameters to the command.</param>
        public virtual void ExecuteCommand(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            m_commandHandlerCollection.ExecuteCommand(command, args);
        }

        #endregion

        public override List<DrillDownDescriptor> ExtractDrillDowns()
        {
            // Only the current child contributes. The result is an empty list, never null, when
            // there is no Current or the child returns none.
            var tileContents = this.Current;

            List<DrillDownDescriptor> finalList = new List<DrillDownDescriptor>();
            if (tileContents != null)
            {
                List<DrillDownDescriptor> descriptors = tileContents.ExtractDrillDowns();

                if (descriptors != null)
                {
                    finalList.AddRange(descriptors);
                }
            }

            return finalList;
        }

        /// <summary>
        /// Search the value of a given field ni the indexer and its children contents.
        /// </summary>
        /// <param name="fieldName">The name of the field to search.</param>
        /// <returns></returns>
        public IList<object> GetValues(string fieldName)
        {
            IList<Object> values = new List<Object>();

            // The group's own value is added only when it is non-null. Child values are added for
            // every child containing the field, nulls included.
            if (base[fieldName] != null)
            {
                values.Add(base[fieldName]);
            }

            foreach (var tileContent in m_contents)
            {
                if (tileContent.Contains(fieldName))
                {
                    values.Add(tileContent[fieldName]);
                }
            }

            return values;
        }

        #region IRemotable
        /// <summary>
        /// Get all entities needed to monitor for a TileContentGroup, in case of a given group, the entities will be extract like this:
        /// 1) Union of entities from all "non-entity" children
        /// 2) For children entity content: get all entity present in the child (once just in case) and apply it all to the parent
        /// </summary>
        /// <returns></returns>
        public override IList<Guid> GetMonitorableEntities()
        {
            // A null result from the base is replaced with an empty list, so the children's ids
            // always have somewhere to go.
            IList<Guid> ids = base.GetMonitorableEntities() ?? new List<Guid>();
            foreach (var child in Contents)
            {
                IEntityContent entityChild = child as IEntityContent;
                // Non-entity children always add their ids. Entity children whose own entity is
                // already in the list are skipped whole, so their ids are not added twice. Ids
                // from other children can still repeat.
                if (entityChild == null || ids.Contains(entityChild.EntityGuid) == false)
                {
                    IList<Guid> childIds = child.GetMonitorableEntities();
                    if (childIds != null && childIds.Count > 0)
                    {
                        foreach (var id in childIds)
                        {
                            ids.Add(id);
                        }
                    }
                }
            }
            return ids;
        }
        #endregion

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="workspace">Current workspace</param>
        /// <param name="contents">The source contents.</param>
        public void Initialize(IWorkspace workspace, IEnumerable<IContent> contents)
        {
            // The group receives the workspace before Merge, whose AddContent passes Workspace on
            // to each child. Initialize() then runs over all children again and drops invalid
            // ones.
            base.Initialize((Lantedor.Workspace.IWorkspace)workspace);
            Merge(contents);

            Initialize();
        }

        public void ClearContents()
        {
            foreach (var content in m_contents)
            {
                UnsubscribeContent(content);
            }
            m_contents.Clear();
            m_preparedContents.Clear();
        }

        /// <summary>
        /// Merges the given content in this one.
        /// Adds it if it a TileContent, otherwise expands it.
        /// </summary>
        /// <param name="content">The content to merge.</param>
        public void Merge(IContent content)
        {
            if (content == null)
            {
                throw new ArgumentNullException();
            }

            // ITileContent is tested first. A type that is both a tile content and a group is
            // added as one item, not expanded. Content that is neither is ignored without error.
            if (content is ITileContent)
            {
                AddContent((ITileContent)content);
            }
            else if (content is ITileContentGroup)
            {
                foreach (var tileContent in ((ITileContentGroup)content).Contents)
                {
                    AddContent(tileContent);
                }
            }
        }

        /// <summary>
        /// Merges the given contents into this one.
        /// </summary>
        /// <param name="contents">The contents to merge.</param>
        public void Merge(IEnumerable<IContent> contents)
        {
            if (contents == null)
            {
                throw new ArgumentNullException();
            }

            // A null element throws part way through, and the elements merged before it stay in
            // the group.
            foreach (var content in contents)
            {
                Merge(content);
            }
        }

        /// <summary>
        /// Changes the current content to its successor or its predecessor 
        /// depending upon the value of the <paramref name="forward"/> parameter.
        /// </summary>
        /// <param name="forward">
        /// A value indicating whether or not the content must resolve forward (or its successor).
        /// </param>
        public void Navigate(bool forward)
        {
            // A Current that is not in the list, or none at all, gives -1 and selects the first
            // item.
            int index = m_contents.IndexOf(Current);

            if (index >= 0 && m_contents.Count > 0)
            {
                if (!forward)
                {
                    // Navigation wraps at both ends. With three items, going back from index 0
                    // gives 2, and going forward from 2 gives 0.
                    Current = m_contents[index == 0 ? m_contents.Count - 1 : index - 1];
                }
                else if (index + 1 >= m_contents.Count)
                {
                    Current = m_contents[0];
                }
                else
                {
                    Current = m_contents[index + 1];
                }
            }
            else if (m_contents.Count > 0)
            {
                Current = m_contents[0];
            }
            else
            {
                Current = null;
            }

        }

        #region Prefetch

        /// <summary>
        /// Prefetches the query datas.
        /// </summary>
        /// <returns></returns>
        public override ICollection<PrefetchQueryData> Prefetch()
        {
            // The capacity is the child count. Each child may add any number of entries, and a
            // null result adds none.
            List<PrefetchQueryData> queryDatas = new List<PrefetchQueryData>(m_contents.Count);
            foreach (ITileContent content in m_contents)
            {
                ICollection<PrefetchQueryData> childs = content.Prefetch();
                if (childs != null)
                {
                    queryDatas.AddRange(childs);
                }
            }

            return queryDatas;
        }
        #endregion

        /// <summary>
        /// Prepares the given list of <see cref="ITileContent"/>.
        /// </summary>
        /// <param name="tileContents">
        /// The tile contents.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The <paramref name="tileContents"/> parameter cannot be null.
        /// </exception>
        public void Prepare(IList<ITileContent> tileContents)
        {
            if (tileContents == null)
            {
                throw new ArgumentNullException();
            }

            if (PrepareContents != null)
            {
                PrepareContents(this, new PrepareContentEventArgs(tileContents));
            }
        }

        /// <summary>
        /// Raises the PrepareContentsDone event.
        /// </summary>
        public void PrepareDone()
        {
            if (PrepareContentsDone != null)
            {
                PrepareContentsDone(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Replaces a contentTile 
        /// </summary>
        /// <param name="oldContent">The content to replace. </param>
        /// <param name="newContent">The new contentTile.</param>
        /// <returns>True if the content has been replaced.</returns>
        public bool ReplaceContent(ITileContent oldContent, ITileContent newContent)
        {
            var index = m_contents.IndexOf(oldContent);

            if (index >= 0)
            {
                // The collection slot is replaced before Current moves to newContent, so
                // newContent is already a member when Current changes. The Replace notification
                // unsubscribes oldContent and subscribes newContent.
                m_contents[index] = newContent;

                //We replaced the current content, change current
                if (Current == oldContent)
                {
                    Current = newContent;
                }
                return true;
            }

            return false;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Adds a command handler.
        /// </summary>
        /// <param name="commandId">The command identifier.</param>
        /// <param name="evaluateCommand">The evaluate command.</param>
        /// <param name="executeCommand">The execute commmand.</param>
        protected void AddCommandHandler(Guid commandId, Action<IWorkspaceCommand, EvaluateCommandEventArgs> evaluateCommand, Action<IWorkspaceCommand, ExecuteCommandEventArgs> executeCommand)
        {
            // Handlers take part in EvaluateCommand and ExecuteCommand, which hand every command
            // to this collection.
            m_commandHandlerCollection.Add(new CommandHandler(commandId, evaluateCommand, executeCommand));
        }


        protected virtual void AddCommandHandlers()
        {
        }

        /// <summary>
        /// Adds a content to this merged content and manages its lifetime.
        /// </summary>
        protected internal virtual void AddContent(ITileContent content)
        {
            if (content == null)
            {
                throw new ArgumentNullException();
            }

            content.Initialize((Lantedor.Workspace.IWorkspace)Workspace);
            // The item must be in the collection before it becomes Current. If Current were set
            // first, OnCurrentChanged would find no index and reset Current to null. Only the
            // first item added to an empty group, or to one with no Current, becomes Current.
            m_contents.Add(content);

            if (Current == null)
            {
                Current = content;
            }
        }

        /// <summary>
        /// Removes a content from this merged content, moving the current content to a neighbour when needed.
        /// </summary>
        protected internal virtual void RemoveContent(ITileContent content)
        {
            if (content == null)
            {
                throw new ArgumentNullException();
            }

            int index = m_contents.IndexOf(content);

            if (index >= 0)
            {
                // Current moves before the item is removed, so the neighbour index refers to the
                // list as it still is. Removing the first item selects the next one; removing any
                // other selects the previous one. For example, removing Current at index 2 of
                // [A,B,C,D] selects B.
                if (Current == content)
                {
                    if (index == 0)
                    {
                        index++;
                    }
                    else
                    {
                        index--;
                    }

                    // A single remaining item has no neighbour, so the group ends with no Current.
                    if (m_contents.Count == 1)
                    {
                        Current = null;
                    }
                    else if (index < m_contents.Count)
                    {
                        Current = m_contents[index];
                    }
                }

                // Removing an item that is not Current leaves Current alone. CurrentIndex is not
                // recomputed here, so it only follows the next Current change.
                m_contents.Remove(content);
            }
        }

        protected override void ApplyDragDropSerializationData(IWorkspace workspace, ContentSerializationDragDropData data)
        {
            base.ApplyDragDropSerializationData(workspace, data);

            TileContentGroupSerializationDragDropData dragDropData = data as TileContentGroupSerializationDragDropData;
            if (dragDropData != null)
            {
                ObservableCollection<ITileContent> contents = new ObservableCollection<ITileContent>();

                foreach (ContentSerializationDragDropData contentData in dragDropData.Contents)
                {
                    // The concrete content type is found from the surrogate attribute on the data
                    // class. Data with no such attribute, or whose type is not an ITileContent, is
                    // dropped. Positions after it then shift down by one.
                    foreach (object attribute in contentData.GetType().GetCustomAttributes(typeof(SerializationDragDropServiceSurrogateAttribute), true))
                    {
                        SerializationDragDropServiceSurrogateAttribute surrogateAttribute = attribute as SerializationDragDropServiceSurrogateAttribute;
                        if (surrogateAttribute != null)
                        {
                            // Passing true lets Activator use a non-public parameterless
                            // constructor.
                            ISerializationDragDropServiceSurrogate surrogate = Activator.CreateInstance(surrogateAttribute.Type, true) as ISerializationDragDropServiceSurrogate;
                            ITileContent tileContent = surrogate as ITileContent;
                            if (surrogate != null && tileContent != null)
                            {
                                surrogate.DeserializeDragDropSurrogate(workspace, contentData);
                                contents.Add(tileContent);
                                // Only the first matching attribute creates an item, so each data
                                // entry yields at most one content.
                                break;
                            }
                        }
                    }
                }

                // Replacing Contents clears the prepared list as well. The new items are added as
                // they are, without AddContent's Initialize call.
                this.Contents = contents;

                // An out-of-range stored index falls back to the first item. An empty list leaves
                // Current unchanged.
                if (0 <= dragDropData.Current && dragDropData.Current < this.Contents.Count)
                {
                    Current = this.Contents[dragDropData.Current];
                }
                else if (this.Contents.Count > 0)
                {
                    Current = this.Contents[0];
                }
            }
        }

        protected override void ApplySerializationData(ContentSerializationData data)
        {
            base.ApplySerializationData(data);

            TileContentGroupSerializationData tileContentGroupData = data as TileContentGroupSerializationData;
            if (tileContentGroupData != null)
            {
                this.Contents = tileContentGroupData.Contents;

                // Unlike the drag-drop path, an out-of-range index here leaves Current unchanged,
                // with no fallback to the first item.
                if (tileContentGroupData.Current >= 0 && tileContentGroupData.Current < this.Contents.Count)
                {
                    Current = this.Contents[tileContentGroupData.Current];
                }
            }
        }

        protected List<ITileContent> CloneContents()
        {
            var clonedContents = new List<ITileContent>();

            foreach (ITileContent item in m_contents)
            {
                clonedContents.Add((ITileContent)item.Clone());
            }

            return clonedContents;
        }

        /// <summary>
        /// Core cloning.
        /// </summary>
        /// <param name="clone">The clone.</param>
        protected override void CloneCore(IContent clone)
        {
            base.CloneCore(clone);


            var cloneGroup = clone as TileContentGroup;

            if (cloneGroup != null)
            {
                cloneGroup.Background = Background;
                cloneGroup.Foreground = Foreground;
                
                if (m_cloneContents)
                {
                    // The position is taken from the source before cloning. The clone gets copies,
                    // so object identity cannot be used to find its Current.
                    int currentIndex = -1;

                    if (Current != null)
                    {
                        currentIndex = m_contents.IndexOf(Current);
                    }

                    var clonedContents = this.CloneContents();

                    if (clonedContents != null)
                    {
                        // Merge goes through AddContent, which makes the first copy Current. The
                        // block below then moves Current to the matching position.
                        cloneGroup.Merge(clonedContents);
                    }

                    // If the source had no Current or contents were not cloned, the clone keeps
                    // whatever Current Merge gave it.
                    if (currentIndex >= 0 && currentIndex < cloneGroup.Contents.Count)
                    {
                        // Set the last current content. (Required, when unpacking grouped content using the controller command
                        // PackUnpackContentCommand, although might be useful in other cases
                        cloneGroup.Current = cloneGroup.Contents[currentIndex];
                    }
                }
            }
        }

        protected override void DetermineImage()
        {
            // Only a group with exactly one child takes that child's image. Otherwise ImageSource
            // keeps its previous value.
            if (m_contents.Count == 1 && m_contents[0] != null)
            {
                ITileContent tileContent = m_contents[0];

                tileContent.UpdateImage();

                ImageSource = tileContent.ImageSource;
            }
        }

        protected override void DetermineTitle()
        {
            // The current child refreshes its own title first. The bindings below then copy it
            // through.
            if (Current != null)
            {
                Current.UpdateTitle();
            }

            // Build a binding from this content to the current's Title
            Binding titleBinding = new Binding();
            titleBinding.Source = this;
            titleBinding.Path = PropertyPathBuilder.Build(CurrentProperty, TitleProperty);
            titleBinding.Mode = BindingMode.OneWay;
            BindingOperations.SetBinding(this, TitleProperty, titleBinding);

            // Build a binding from this content to the current FullPathTitleProperty
            Binding fullPathTitleBinding = new Binding();
            fullPathTitleBinding.Source = this;
            fullPathTitleBinding.Path = PropertyPathBuilder.Build(CurrentProperty, FullPathTitleProperty);
            fullPathTitleBinding.Mode = BindingMode.OneWay;
            BindingOperations.SetBinding(this, FullPathTitleProperty, fullPathTitleBinding);

            // Build a binding from this content to the current LogicalIdProperty
            Binding logicalIdBinding = new Binding();
            logicalIdBinding.Source = this;
            logicalIdBinding.Path = PropertyPathBuilder.Build(CurrentProperty, LogicalIdProperty);
            logicalIdBinding.Mode = BindingMode.OneWay;
            BindingOperations.SetBinding(this, LogicalIdProperty, logicalIdBinding);

            // Build a binding from this content to the current AllPathsProperty
            Binding allPathsBinding = new Binding();
            allPathsBinding.Source = this;
            allPathsBinding.Path = PropertyPathBuilder.Build(CurrentProperty, AllPathsProperty);
            allPathsBinding.Mode = BindingMode.OneWay;
            BindingOperations.SetBinding(this, AllPathsProperty, allPathsBinding);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_commandHandlerCollection.Clear();

                // The collection handler is removed before the children are unsubscribed and
                // disposed, so nothing is resubscribed during teardown.
                UnsubscribeContentCollection();

                // Unsubscribe contents
                foreach (var tileContent in Contents)
                {
                    UnsubscribeContent(tileContent);
                }

                // We only dispose contents if they are not parent of unpacked content group.

                if (!this.IsMemberOfUnpackedGroup)
                {
                    foreach (ITileContent tileContent in this.Contents)
                    {
                        IDisposable disposable = tileContent as IDisposable;
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Get the entity from guid, Determine the <see cref="ContentPart.Title"/> and <see cref="ContentPart.FullPathTitleProperty"/> and set the LogicalId property
        /// if applicable.
        /// </summary>
        /// <param name="entity"></param>
        protected void ExtractGenericTitle(Guid entity)
        {
            // Title and FullPathTitle are cleared first. An empty guid, a missing Proxy or a
            // failed lookup then leaves no stale text.
            Title = string.Empty;
            FullPathTitle = string.Empty;

            if (entity != Guid.Empty && Proxy != null)
            {
                var ent = Proxy.EntityManager.GetEntity<IBOEntity>(entity);

                if (ent != null)
                {
                    string name = EntityHelper.GetFullEntityName(Proxy, ent);

                    Title = name;
                    FullPathTitle = name;

                    LogicalId = ent.LogicalID;

                    // The full path is fetched only for hierarchical entity types, and only when
                    // the workspace Visuals option asks for full entity names.
                    if (GlobalTypes.HierarchichalEntityTypes.Contains(ent.Type))
                    {
                        bool displayFullEntityName = false;
                        //Retrieve the current workspace viusal settings.
                        IOptionsExtension visualSettings = ((Lantedor.Workspace.IWorkspace)this.Workspace).Options[BuiltInOptionsExtensions.Visuals];

                        if (visualSettings != null)
                        {
                            displayFullEntityName = (bool)((IDependencyPropertyContainer)visualSettings).GetValue(EntityHelper.DisplayFullEntityNameKey);
                        }

                        if (displayFullEntityName)
                        {
                            // Not awaited. FullPathTitle and AllPaths are updated later, when the
                            // lookup completes.
                            this.ExtractFullPathAsync(entity);
                        }
                    }
                }
                else
                {
                    //The entity doesn't exist anymore
                    Title = FullPathTitle = TLanguage.GetString(1745);
                }
            }
        }


        protected override void FillDragDropSerializationData(ContentSerializationDragDropData data)
        {
            base.FillDragDropSerializationData(data);

            TileContentGroupSerializationDragDropData dragDropData = data as TileContentGroupSerializationDragDropData;
            if (dragDropData != null)
            {
                dragDropData.Contents = new List<ContentSerializationDragDropData>();
                foreach (var content in this.Contents)
                {
                    ISerializationDragDropServiceSurrogate dragDropSurrogate = content as ISerializationDragDropServiceSurrogate;
                    if (dragDropSurrogate != null)
                    {
                        ContentSerializationDragDropData serializationData = dragDropSurrogate.SerializeDragDropSurrogate() as ContentSerializationDragDropData;

                        if (serializationData != null)
                        {
                            // The index is taken before Add, so Count equals the position the
                            // current item is about to get.
                            if (content == this.Current)
                            {
                                // This is a position in the serialized list, not in m_contents:
                                // children that give no drag-drop data are skipped. If Current
                                // gives no data, the value stays at its default of 0.
                                dragDropData.Current = dragDropData.Contents.Count;
                            }

                            dragDropData.Contents.Add(serializationData);
                        }
                    }
                }
            }

        }

        protected override void FillSerializationData(ContentSerializationData data)
        {
            base.FillSerializationData(data);

            TileContentGroupSerializationData tileContentGroupData = data as TileContentGroupSerializationData;
            if (tileContentGroupData != null)
            {
                List<ITileContent> serializableContents = new List<ITileContent>();

                // Only serializable children are written to storage.
                foreach (ITileContent tileContent in m_contents)
                {
                    if (tileContent.IsSerializable)
                    {
                        serializableContents.Add(tileContent);
                    }
                }

                tileContentGroupData.Contents = new TileContentCollection(serializableContents);
                tileContentGroupData.Current = m_contents.IndexOf(Current);
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Initialize()
        {
            List<ITileContent> invalidContents = new List<ITileContent>();

            // Invalid items are collected first and removed after the loop, because removing from
            // m_contents while enumerating it would throw.
            foreach (var content in Contents)
            {
                content.Initialize((Lantedor.Workspace.IWorkspace)Workspace);

                if (!content.IsValid)
                {
                    invalidContents.Add(content);
                }
            }

            foreach (var content in invalidContents)
            {
                m_contents.Remove(content);

                if (m_preparedContents.Contains(content))
                {
                    m_preparedContents.Remove(content);
                }
            }

            // A Current that is still valid is kept. If every item was removed, Current is left as
            // it is.
            if (Current != null && !Current.IsValid && m_contents.Count > 0)
            {
                Current = m_contents[0];
            }

            // Handlers are registered before base.Initialize, so they exist by the time the base
            // initialization runs.
            AddCommandHandlers();

            base.Initialize();
        }


        #endregion

        #region Private Methods

        private async Task ExtractFullPathAsync(Guid id)
        {
            //if content is now cloned clone source, we need to exit
            if (IsCloning)
            {
                return;
            }

            FullPathResult fullPath = await EntityHelper.DetermineFullPathTitleAsync(Proxy, id, false);

            if (fullPath != null)
            {
                // The full path goes before the title already set. For example, path "Site A" and
                // title "Cam 1" give "Site A/Cam 1".
                FullPathTitle = fullPath.FullPath + "/" + Title;
                AllPaths = fullPath.AllPaths;
            }
        }

        private void EvaluateIsMultipleContent()
        {
            IsMultipleContent = m_contents.Count > 1;
        }

        private Brush OnBackgroundCoerceValue(Brush baseValue)
        {
            if (baseValue == null)
            {
                return Brushes.Transparent;
            }

            return baseValue;
        }

        private void SubscribeContent(ITileContent content)
        {
            if (content != null)
            {
                content.CommandExecuted += OnContentCommandExecuted;
                content.Modified += OnContentModified;
            }
        }
        private void SubscribeContentCollection()
        {
            m_contents.CollectionChanged += OnContentCollectionChanged;
        }

        private void UnsubscribeContent(ITileContent content)
        {
            if (content != null)
            {
                content.CommandExecuted -= OnContentCommandExecuted;
                content.Modified -= OnContentModified;
            }
        }

        private void UnsubscribeContentCollection()
        {
            m_contents.CollectionChanged -= OnContentCollectionChanged;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets the allow tile history.
        /// </summary>
        /// <value></value>
        public virtual Boolean AllowTileHistory
        {
            get { return true; }
        }

        /// <summary>
        /// Get or set the Background property.
        /// </summary>
        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the list of TileContents that this element merges.
        /// </summary>
        public IList<ITileContent> Contents
        {
            // The read-only wrapper is created once, over the same collection, so it always shows
            // the live contents. Only the protected setter or the Add/Remove methods can change
            // them.
            get
            {
                if (m_readOnlyContents == null)
                {
                    m_readOnlyContents = new ReadOnlyObservableCollection<ITileContent>(m_contents);
                }
                return m_readOnlyContents;
            }
            protected set
            {
                // ClearContents raises a Reset notification before the new items are added one by one.
                ClearContents();

                if (value != null)
                {
                    foreach (var content in value)
                    {
                        m_contents.Add(content);
                    }
                }
            }
        }
        /// <summary>
        /// Gets the current tile content.
        /// </summary>
        /// <value>The current tile content.</value>
        public ITileContent Current
        {
            get
            {
                return (ITileContent)GetValue(CurrentProperty);
            }
            set
            {
                SetValue(CurrentPropertyKey, value);
            }
        }

        /// <summary>
        /// Get the Current index property
        /// </summary>
        [RemoteProperty("{E9810A18-D674-4799-A50C-9EA93484F5C5}")]
        public int CurrentIndex
        {
            // -1, the default, means no current content. Values outside the contents range set
            // Current to null.
            get { return (int)GetValue(CurrentIndexProperty); }
            set { SetValue(CurrentIndexProperty, value); }
        }
        /// <summary>
        /// Get the Foreground property.
        /// </summary>
        public Brush Foreground
        {
            get { return (Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the IsMemberOfUnpackedGroup property.
        /// </summary>
        public bool IsMemberOfUnpackedGroup
        {
            get { return (bool)GetValue(IsMemberOfUnpackedGroupProperty); }
            set { SetValue(IsMemberOfUnpackedGroupProperty, value); }
        }

        /// <summary>
        /// Gets the value indicating whether there is more than content in this group.
        /// </summary>
        public bool IsMultipleContent
        {
            get { return (bool)GetValue(IsMultipleContentProperty); }
            private set { SetValue(IsMultipleContentProperty, value); }
        }
        /// <summary>
        /// Return this content value that represents a string.(used for drag drop)
        /// </summary>
        public override Boolean IsSerializable
        {
            get
            {
                // True as soon as one child is serializable. An empty group is not serializable.
                foreach (var content in m_contents)
                {
                    if (content.IsSerializable)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        /// <summary>
        /// Gets the IsValid.
        /// </summary>
        /// <remarks>To be overriden by child classes that doesn't need to check for Proxy != null.</remarks>
        public override Boolean IsValid
        {
            get
            {
                // A group is valid only while it holds at least one child. Initialize removes
                // children that are not valid.
                return m_contents.Count > 0;
            }
        }

        /// <summary>
        /// Gets the copy of prepared tilecontent.
        /// </summary>
        public IList<ITileContent> PreparedContents
        {
            // This returns the internal list itself, not a copy, so changes made through it affect
            // the group.
            get { return m_preparedContents; }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <returns></returns>
        public override object this[string fieldName]
        {
            get
            {
                // The group's own non-null value wins. Otherwise the first child that contains the
                // field answers, even when its value is null.
                if (base[fieldName] != null)
                {
                    return base[fieldName];
                }

                foreach (var tileContent in m_contents)
                {
                    if (tileContent.Contains(fieldName))
                    {
                        return tileContent[fieldName];
                    }
                }

                return null;
            }
        }
        #endregion


        #region Serialization data classes

        /// <summary>
        /// Each data entry in Contents is turned back into a TileContentGroup through this
        /// attribute.
        /// </summary>
        [SerializationDragDropServiceSurrogate(typeof(TileContentGroup))]
        [XmlType("TileContentGroup")]
        public class TileContentGroupSerializationDragDropData : ContentSerializationDragDropData
        {
            /// <summary>
            /// The list of content for this group content
            /// </summary>
            [XmlArray("Contents")]
            public List<ContentSerializationDragDropData> Contents { get; set; }

            /// <summary>
            /// The current item (zero based index)
            /// </summary>
            [XmlAttribute("Current")]
            [global::System.ComponentModel.DefaultValue(0)]
            public int Current { get; set; }
        }


        /// <summary>
        /// ItemName fixes the XML element name for each child. DataContractSerializer needs the
        /// parameterless constructor to rebuild the collection.
        /// </summary>
        [CollectionDataContract(ItemName = "Content")]
        protected class TileContentCollection : List<ITileContent>
        {
            public TileContentCollection(IEnumerable<ITileContent> contents)
                : base(contents)
            {
            }

            public TileContentCollection()
            {
            }
        }

        /// <summary>
        /// Name and Namespace are the stored contract. Changing them stops existing saved data from
        /// being read.
        /// </summary>
        [DataContract(Name = "TileContentGroup", Namespace = "Lantedor.Synergis.Tiles.Contents")]
        [SerializationServiceSurrogate(typeof(TileContentGroup))]
        protected class TileContentGroupSerializationData : ContentSerializationData
        {
            [DataMember(Name = "Contents")]
            public TileContentCollection Contents { get; set; }

            [DataMember(Name = "Current")]
            public int Current { get; set; }
        }

        #endregion
    }
}
