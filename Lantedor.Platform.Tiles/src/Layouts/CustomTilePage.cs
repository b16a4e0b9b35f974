/*
 * Hosts a custom page adapter (ICustomPageAdapter) inside a tile layout page and persists it.
 * Saving writes the adapter's task type GUID and its serialized bytes into
 * CustomTilePageSerializationData. Loading stores that data as pending. Initialize later creates
 * the task type through TaskProvider and Activator, pulls its adapter from a property named
 * "Adapter", attaches it to the workspace, adopts its view and feeds it the bytes. If creation
 * throws, the pending data is kept so the next save writes it back unchanged. Activation,
 * deactivation and disposal are forwarded to the adapter.
 */
using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.Pages;
using Lantedor.Sentinel.Common.Interfaces.Tasks;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Synergis.Windows.Data.Layouts;
using Lantedor.Synergis.Windows.Data.Tasks;
using Lantedor.Workspace.Monitors;
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Workspace.Pages;
using Lantedor.Workspace.Commands;
using Lantedor.Workspace;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;

namespace Lantedor.Synergis.Tiles.Layouts
{
    /// <summary>
    /// The task configuration marks the page invisible for the listed application types, and the
    /// surrogate attribute routes serialization through the nested data class.
    /// </summary>
    [TaskConfiguration(new[] { ApplicationType.MobileDashboardView, ApplicationType.MonitoringWorkspace, ApplicationType.ConfigTool, ApplicationType.Mobile }, IsVisible = false)]
    [SerializationServiceSurrogate(typeof(CustomTilePageSerializationData))]
    [Task(ID, 229, "", Images.SmallImage.CustomTask, Images.LargeImage.CustomTask, 0, false)]
    public sealed class CustomTilePage : TileLayout, ICustomPage, IUserTaskPage, ICustomAdapterOwningPage
    {
        // Persisted form of the page: Type is the task type GUID resolved by TaskProvider, and
        // Data is the opaque byte payload produced by the adapter's Serialize.
        [DataContract(Name = "CustomTilePage", Namespace = "Lantedor.Synergis.Tiles.Layouts")]
        [SerializationServiceSurrogate(typeof(CustomTilePage))]
        private class CustomTilePageSerializationData : TileLayoutSerializationData
        {
            [DataMember(Name = "Data")]
            public byte[] Data { get; set; }

            [DataMember(Name = "Type")]
            public Guid Type { get; set; }
        }

        #region ID

        // Hides the base class ID so the Task attribute and callers refer to this page's own
        // identifier.
        public new const string ID = "{032C2192-7EEB-428A-A1B8-4EA4591E3614}";

        #endregion

        #region Fields

        private ICustomPageAdapter m_instance;

        // Holds loaded data until Initialize consumes it. It stays set after a failed creation so
        // FillSerializationData can re-save it.
        private CustomTilePageSerializationData m_serializedData;

        // Resolved lazily from the adapter's Type and then cached.
        private Type m_taskType;
        #endregion

        #region Constructors
        public CustomTilePage()
        {
            // Placeholder view shown until an adapter supplies its own.
            View = new TextBlock
            {
                Text = "No view associated to the page",
                FontSize = 32,
                Foreground = Brushes.LightGray,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
        }

        public CustomTilePage(ICustomPageAdapter instance)
            : this()
        {
            // Stores the adapter without attaching it or taking its view; SetView can supply a
            // view separately.
            m_instance = instance;
        }

        #endregion

        #region Properties

        public override bool IsSerializable
        {
            get { return true; }
        }

        public Type TaskType
        {
            get
            {
                // Stays null and is retried on each read while there is no adapter. Once resolved
                // it is kept even if the adapter is later detached.
                if (m_taskType == null && m_instance != null)
                {
                    m_taskType = TaskProvider.GetTaskType(m_instance.Type);
                }

                return m_taskType;
            }
        }

        public Guid UserTask { get; set; }

        public bool CanExecuteSaveAsTask => m_instance != null && m_instance.CanSave();

        // Returns the boxed value false, not null, when there is no adapter.
        public object RealInstance => m_instance != null ? m_instance.Instance : false;
        #endregion

        #region Methods

        public void DetachAdapter()
        {
            // Drops the reference without disposing it, so Dispose will no longer dispose this
            // adapter.
            m_instance = null;
        }

        public override void Initialize()
        {
            base.Initialize();

            // Nothing happens unless DeserializeSurrogate delivered pending data. An unknown task
            // type or a type without an adapter clears that data. An exception keeps it and leaves
            // no adapter.
            if (m_serializedData != null)
            {
                var taskType = TaskProvider.GetTaskType(m_serializedData.Type);
                if (taskType != null)
                {
                    try
                    {
                        var instance = Activator.CreateInstance(taskType);
                        m_instance = RetrieveAdapter(instance);
                        if (m_instance != null)
                        {
                            // Attach comes before Deserialize, so the adapter has its workspace
                            // and page when it reads its data.
                            m_instance.Attach(Workspace, this);
                            if (m_instance.View != null)
                            {
                                View = m_instance.View;
                            }

                            m_instance.Deserialize(m_serializedData.Data);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                        m_instance = null;
                        return;
                    }
                }

                m_serializedData = null;
            }
        }

        public override void OnActivated(IMonitor monitor)
        {
            m_instance?.OnActivated(monitor);
        }

        public override void OnDeactivated(IMonitor monitor)
        {
            m_instance?.OnDeactivated(monitor);
        }

        public void SetView(UIElement view)
        {
            View = view;
        }

        /// <summary>
        /// Serializes the surrogate.
        /// </summary>
        /// <returns>An instance of an object that can be put in the data model.</returns>
        public override object SerializeSurrogate()
        {
            // FillSerializationData decides whether Type and Data come from the live adapter or
            // from pending data.
            var data = new CustomTilePageSerializationData();
            FillSerializationData(data);
            return data;
        }

        /// <summary>
        /// Retrieve the surrogate
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="obj">The object to update.</param>
        /// <returns>The updated object.</returns>
        public override object DeserializeSurrogate(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, object obj)
        {
            // Any PageLayoutBaseSerializationData is accepted. Only the custom subclass is kept as
            // pending, and the page itself is returned as the result.
            var data = obj as PageLayoutBaseSerializationData;

            if (data != null)
            {
                ApplySerializationData(data);
            }

            return this;
        }

        protected override void ApplySerializationData(PageLayoutBaseSerializationData data)
        {
            base.ApplySerializationData(data);

            var serializationData = data as CustomTilePageSerializationData;
            if (serializationData != null)
            {
                m_serializedData = serializationData;
            }
        }

        protected override void FillSerializationData(PageLayoutBaseSerializationData data)
        {
            base.FillSerializationData(data);

            // Without an adapter, Type and Data are kept from stored data that failed to load, if any.
            if (data is CustomTilePageSerializationData serializationData && m_instance != null)
            {
                // A live adapter takes priority, so its current state replaces any stored bytes.
                serializationData.Type = m_instance.Type;

                var contractData = m_instance.Serialize();
                serializationData.Data = contractData;
            }
            else if (data is CustomTilePageSerializationData pendingData && m_serializedData != null)
            {
                pendingData.Type = m_serializedData.Type;
                pendingData.Data = m_serializedData.Data;
            }
        }

        private static ICustomPageAdapter RetrieveAdapter(object instance)
        {
            // Searches only instance properties, public or not. Returns null when the property is
            // missing or its value is not an ICustomPageAdapter.
            var property = instance.GetType().GetProperty("Adapter", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty);

            if (property != null)
            {
                return property.GetValue(instance, null) as ICustomPageAdapter;
            }

            return null;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The adapter is disposed only on explicit disposal, not from a finalizer path, and is
            // released so it cannot be disposed twice.
            if (m_instance != null && disposing == true)
            {
                m_instance.Dispose();
                m_instance = null;
            }
        }
        #endregion
    }
}
