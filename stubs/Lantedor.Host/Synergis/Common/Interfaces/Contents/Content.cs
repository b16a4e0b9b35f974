// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Contents.Content (the base of what a tile shows: fields, title, image, saved data).
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Remoting;
using Lantedor.Synergis.Common.Interfaces.Serialization.DragDrop;

namespace Lantedor.Synergis.Common.Interfaces.Contents
{
    public abstract class Content : DependencyObject, IContent, ISerializationDragDropServiceSurrogate, IRemotable
    {
        private readonly FieldsCollection m_fields;

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(Content), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty FullPathTitleProperty = DependencyProperty.Register("FullPathTitle", typeof(string), typeof(Content), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(Content));

        protected Content()
            : this(new FieldsCollection())
        {
        }

        protected Content(FieldsCollection data)
        {
            m_fields = data ?? new FieldsCollection();
        }

        public event EventHandler<ModifiedEventArgs> Modified;

        /// <summary>The fields the content was built from.</summary>
        public FieldsCollection Fields => m_fields;

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string FullPathTitle
        {
            get => (string)GetValue(FullPathTitleProperty);
            set => SetValue(FullPathTitleProperty, value);
        }

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public static readonly DependencyProperty LogicalIdProperty = DependencyProperty.Register("LogicalId", typeof(int?), typeof(Content));

        public static readonly DependencyProperty AllPathsProperty = DependencyProperty.Register("AllPaths", typeof(IList<string>), typeof(Content));

        public int? LogicalId
        {
            get => (int?)GetValue(LogicalIdProperty);
            set => SetValue(LogicalIdProperty, value);
        }

        /// <summary>Every path the content's entity is found at.</summary>
        public IList<string> AllPaths
        {
            get => (IList<string>)GetValue(AllPathsProperty);
            set => SetValue(AllPathsProperty, value);
        }

        public IWorkspace Workspace { get; private set; }

        public IDatastoreProxy Proxy => Workspace?.Proxy;

        public bool IsInitialized { get; private set; }

        /// <summary>Set while the content is being copied by <see cref="Clone"/>.</summary>
        public bool IsCloning { get; private set; }

        public bool IsDisposed { get; private set; }

        public virtual bool IsSerializable => false;

        /// <summary>Valid once attached to a workspace with a directory proxy.</summary>
        public virtual bool IsValid => Proxy != null;

        public virtual bool IsOnlineContent => false;

        public virtual object this[string fieldName] => m_fields.Contains(fieldName) ? m_fields[fieldName] : null;

        public bool Contains(string fieldName) => m_fields.Contains(fieldName);

        /// <summary>The field's value as <typeparamref name="T"/>, or the type's default when absent or of another type.</summary>
        public T GetValueOrDefault<T>(string fieldName) => this[fieldName] is T value ? value : default(T);

        public void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            Workspace = workspace as IWorkspace;
            Initialize();
            IsInitialized = true;
        }

        protected virtual void Initialize()
        {
            DetermineTitle();
            DetermineImage();
        }

        protected virtual void DetermineTitle()
        {
        }

        protected virtual void DetermineImage()
        {
        }

        public virtual ICollection<PrefetchQueryData> Prefetch() => new List<PrefetchQueryData>();

        public virtual IList<Guid> GetMonitorableEntities() => new List<Guid>();

        public virtual List<DrillDownDescriptor> ExtractDrillDowns() => new List<DrillDownDescriptor>();

        public virtual string GetDebugSummary() => GetType().Name + ": " + Title;

        public object Clone()
        {
            var clone = (Content)MemberwiseCloneContent();
            return clone;
        }

        private Content MemberwiseCloneContent()
        {
            IsCloning = true;
            try
            {
                var clone = (Content)Activator.CreateInstance(GetType(), true);
                foreach (var key in m_fields.Keys)
                {
                    clone.m_fields.Add(key, m_fields[key]);
                }
                CloneCore(clone);
                return clone;
            }
            finally
            {
                IsCloning = false;
            }
        }

        /// <summary>Copies this content's state to the clone.</summary>
        protected virtual void CloneCore(IContent clone)
        {
            if (clone is Content content)
            {
                content.Title = Title;
                content.FullPathTitle = FullPathTitle;
                content.ImageSource = ImageSource;
                content.LogicalId = LogicalId;
                content.AllPaths = AllPaths;
                content.Workspace = Workspace;
            }
        }

        protected virtual void OnModified(object sender, ModifiedEventArgs e) => Modified?.Invoke(sender, e);

        public virtual object SerializeSurrogate()
        {
            var data = new ContentSerializationData();
            FillSerializationData(data);
            return data;
        }

        public virtual object DeserializeSurrogate(IWorkspace workspace, object obj)
        {
            ApplySerializationData(obj as ContentSerializationData);
            return this;
        }

        public virtual object SerializeDragDropSurrogate()
        {
            var data = new ContentSerializationDragDropData();
            FillDragDropSerializationData(data);
            return data;
        }

        public virtual object DeserializeDragDropSurrogate(IWorkspace workspace, object obj)
        {
            ApplyDragDropSerializationData(workspace, obj as ContentSerializationDragDropData);
            return this;
        }

        protected virtual void FillSerializationData(ContentSerializationData data)
        {
            if (data != null)
            {
                data.Title = Title;
            }
        }

        protected virtual void ApplySerializationData(ContentSerializationData data)
        {
            if (data != null && data.Title != null)
            {
                Title = data.Title;
            }
        }

        protected virtual void FillDragDropSerializationData(ContentSerializationDragDropData data)
        {
            if (data != null)
            {
                data.Title = Title;
            }
        }

        protected virtual void ApplyDragDropSerializationData(IWorkspace workspace, ContentSerializationDragDropData data)
        {
            if (workspace != null)
            {
                Workspace = workspace;
            }
            if (data != null && data.Title != null)
            {
                Title = data.Title;
            }
        }

        public void Dispose()
        {
            if (IsDisposed) return;
            Dispose(true);
            IsDisposed = true;
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>The data a content is saved as.</summary>
        [DataContract(Name = "Content", Namespace = "Lantedor.Synergis.Common.Interfaces.Contents")]
        public class ContentSerializationData
        {
            [DataMember(Name = "Title", EmitDefaultValue = false)]
            public string Title { get; set; }
        }

        /// <summary>The data a content is dragged as.</summary>
        [XmlType("Content")]
        public class ContentSerializationDragDropData
        {
            [XmlAttribute("Title")]
            public string Title { get; set; }
        }

        private readonly Guid m_uniqueId = Guid.NewGuid();

        /// <summary>A command executed on the content (for its remote copies).</summary>
        public event EventHandler<CommandExecutedEventArgs> CommandExecuted;

        /// <summary>The content's own id (each instance has its own).</summary>
        public Guid UniqueId => m_uniqueId;

        /// <summary>Works the content's image out again.</summary>
        public void UpdateImage() => DetermineImage();

        /// <summary>Works the content's title out again.</summary>
        public void UpdateTitle() => DetermineTitle();

        protected virtual void OnCommandExecuted(object sender, CommandExecutedEventArgs e) => CommandExecuted?.Invoke(sender, e);
    
        /// <summary>The fields the content was built from (the same collection as <see cref="Fields"/>).</summary>
        protected FieldsCollection Data => m_fields;

        /// <summary>Sets the field of that name to that value (added when missing, replaced otherwise).</summary>
        protected void EnsureFieldValue(string fieldName, object value)
        {
            m_fields.Add(fieldName, value);
        }
    
        /// <summary>A content can be sent to a remote copy when it can be saved.</summary>
        public virtual bool IsRemotable => IsSerializable;
    }
}
