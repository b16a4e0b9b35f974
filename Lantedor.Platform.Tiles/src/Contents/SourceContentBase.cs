using System;
using System.Runtime.Serialization;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Synergis.Common.Interfaces.Contents;
using static Lantedor.Synergis.Common.Interfaces.Contents.Content;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Workspace.Commands;

namespace Lantedor.Synergis.Tiles.Contents
{
    /// <summary>
    /// Represents a group of tile content that uses a source content within the group.
    /// </summary>
    [SerializationServiceSurrogate(typeof(SourceContentBase.SourceContentBaseSerializationData))]
    public abstract class SourceContentBase : TileContentGroup, ISourceContent
    {
        #region Fields

        /// <summary>
        /// Backing store for SourceContent.
        /// </summary>
        private static readonly DependencyPropertyKey SourceContentPropertyKey = DependencyProperty.RegisterReadOnly(
                    "SourceContent",
                    typeof(IEntityContentGroup),
                    typeof(SourceContentBase), new PropertyMetadata(null, OnPropertySourceContentChanged));

        /// <summary>
        /// Dependency property for the SourceContent.
        /// </summary>
        public static readonly DependencyProperty SourceContentProperty = SourceContentPropertyKey.DependencyProperty;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor for the SourceContentBase class.
        /// </summary>
        protected SourceContentBase()
        {
        }

        /// <summary>
        /// Constructor for the SourceContentBase class.
        /// </summary>
        protected SourceContentBase(IEntityContentGroup sourceContent)
        {
            SourceContent = sourceContent;
        }

        /// <summary>
        /// Constructor for the SourceContentBase class.
        /// </summary>
        protected SourceContentBase(Common.Interfaces.Fields.FieldsCollection fields, IEntityContentGroup sourceContent) : base(fields)
        {
            // Source is read from the "SourceEntityGuid" field. The other constructors leave it
            // for serialization or cloning to set.
            Source = fields.GetValueOrDefault<Guid>("SourceEntityGuid");
            SourceContent = sourceContent;
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Event raised when the source content changes.
        /// </summary>
        public event EventHandler SourceContentChanged;

        #endregion Events

        #region Public Properties

        /// <summary>
        /// Dependency property for the current source content.
        /// </summary>
        public IEntityContentGroup SourceContent
        {
            get { return (IEntityContentGroup)GetValue(SourceContentProperty); }
            // The property is read-only, so it is set through the key. WPF calls
            // OnPropertySourceContentChanged, and so raises SourceContentChanged, only when the
            // value actually changes.
            set { SetValue(SourceContentPropertyKey, value); }
        }

        /// <summary>
        /// Guid of the source content.
        /// </summary>
        public Guid Source { get; protected set; }

        #endregion Public Properties

        #region Public Methods

        public override void EvaluateCommand(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            // The source content gets the command first and the group handles it only if the
            // source did not. SourceContent must implement ICommandThunk, or the cast throws.
            if (SourceContent != null)
            {
                ((ICommandThunk)SourceContent).EvaluateCommand(command, args);
            }

            if (!args.Handled)
            {
                base.EvaluateCommand(command, args);
            }
        }

        /// <summary>
        /// Executes a given command.
        /// </summary>
        /// <param name="command">The command to execute.</param>
        /// <param name="args">The command execution arguments.</param>
        public override void ExecuteCommand(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            // Same order as EvaluateCommand: the source content executes first and the base runs
            // only when the command is still unhandled.
            if (SourceContent != null)
            {
                ((ICommandThunk)SourceContent).ExecuteCommand(command, args);
            }

            if (!args.Handled)
            {
                base.ExecuteCommand(command, args);
            }
        }

        public override object SerializeSurrogate()
        {
            var data = new SourceContentBaseSerializationData();
            FillSerializationData(data);
            return data;
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Allows the descendant classes to read their serialization data.
        /// </summary>
        protected override void ApplySerializationData(ContentSerializationData data)
        {
            base.ApplySerializationData(data);

            if (data is SourceContentBaseSerializationData sourceContentBaseSerializationData)
            {
                // Only the Source Guid is restored. SourceContent is not serialized and must be
                // supplied again after loading.
                Source = sourceContentBaseSerializationData.Source;
            }
        }

        /// <summary>
        /// Allows descendant classes to fill their serialization data.
        /// </summary>
        /// <param name="data">The data container for serialization.</param>
        protected override void FillSerializationData(ContentSerializationData data)
        {
            base.FillSerializationData(data);

            if (data is SourceContentBaseSerializationData sourceContentBaseSerializationData)
            {
                sourceContentBaseSerializationData.Source = Source;
            }
        }

        private void OnSourceContentChanged()
        {
            if (SourceContentChanged != null)
            {
                SourceContentChanged(this, EventArgs.Empty);
            }
        }

        #endregion Protected Methods

        #region Private Methods

        protected override void CloneCore(IContent clone)
        {
            base.CloneCore(clone);
            if (clone is SourceContentBase content)
            {
                content.Source = Source;
                // The clone shares the same SourceContent instance instead of a copy.
                content.SourceContent = SourceContent;
            }
        }

        protected override void DetermineImage()
        {
            // Without a proxy no image is shown.
            ImageSource = Proxy != null ? Lantedor.Platform.Common.Core.EntityImage.GetSmallImage(Proxy, Source) : null;
        }

        public override bool IsValid
        {
            get
            {
                // The group is valid only while the entity with Guid Source can be resolved.
                return Proxy != null && Proxy.EntityManager.GetEntity<IBOEntity>(Source) != null;
            }
        }

        /// <summary>
        /// PropertyChangedEvent for the SourceContent dependency property that is raised when we need to change the source content.
        /// </summary>
        /// <param name="d">The dependency object whose property is being changed.</param>
        /// <param name="e">The event parameters.</param>
        private static void OnPropertySourceContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static WPF callback forwards to the instance that raises the event.
            if (d is SourceContentBase content)
            {
                content.OnSourceContentChanged();
            }
        }

        #endregion Private Methods

        #region Data Structures

        /// <summary>
        /// The contract name and namespace identify saved group data. Changing them stops earlier
        /// data from being read.
        /// </summary>
        [DataContract(Name = "SourceContentBase", Namespace = "Lantedor.Synergis.Tiles.Contents")]
        [SerializationServiceSurrogate(typeof(SourceContentBase))]
        protected class SourceContentBaseSerializationData : TileContentGroupSerializationData
        {
            [DataMember(Name = "Source")]
            public Guid Source { get; set; }
        }

        #endregion Data Structures
    }
}
