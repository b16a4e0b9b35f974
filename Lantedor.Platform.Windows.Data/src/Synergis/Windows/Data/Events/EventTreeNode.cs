namespace Lantedor.Synergis.Windows.Data.Events
{
    using System;

    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Routables.Events;

    /// <summary>
    /// This class represents a event tree node.
    /// </summary>
    public sealed class EventTreeNode : ItemTreeNode, IComparable<EventTreeNode>
    {
        #region Fields

        /// <summary>
        /// Exactly one of these two fields is set, depending on the constructor used.
        /// </summary>
        private readonly ICustomEvent m_customEvent;
        private readonly EventTypeData m_eventTypeData;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EventTreeNode"/> class.
        /// </summary>
        /// <param name="customEvent">Custom event.</param>
        /// <param name="parent">The parent.</param>
        public EventTreeNode(ICustomEvent customEvent, ItemTreeNode parent)
            : this(parent)
        {
            m_customEvent = customEvent;
            // Custom events use their own name, with no translation and no icon lookup.
            Text = m_customEvent.EventName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventTreeNode"/> class.
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="parent">The parent.</param>
        public EventTreeNode(EventType eventType, ItemTreeNode parent)
            : this(new EventTypeData(eventType), parent)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventTreeNode"/> class.
        /// </summary>
        /// <param name="eventTypeData">Type of the event.</param>
        /// <param name="parent">The parent.</param>
        public EventTreeNode(EventTypeData eventTypeData, ItemTreeNode parent)
            : this(parent)
        {
            m_eventTypeData = eventTypeData;
            // Built-in events take a localized name and an icon from their event type data.
            Text = TLanguage.GetString(EventBuilder.GetSubtypeName(m_eventTypeData));
            Icon = ImageProvider.GetImageSource(EventBuilder.GetIcon(m_eventTypeData));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventTreeNode"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        private EventTreeNode(ItemTreeNode parent)
            : base(parent)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the custom event.
        /// </summary>
        public ICustomEvent CustomEvent
        {
            get { return m_customEvent; }
        }

        /// <summary>
        /// Gets the event data.
        /// </summary>
        public EventTypeData EventTypeData
        {
            get
            {
                // Custom events return a new instance on every read, so comparing nodes by this
                // property depends on EventTypeData equality, not on reference.
                if (m_customEvent != null)
                {
                    return new EventTypeData(m_customEvent.EventID);
                }
                return m_eventTypeData;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Compares the text of this node with the text of another node.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that indicates the
        /// relative order of the objects being compared.
        /// </returns>
        public int CompareTo(EventTreeNode other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }
            // Text defaults to an empty string, so it is never null unless it is explicitly set to
            // null.
            return Text.CompareTo(other.Text);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handles the event raised when IsSelected property has
        /// changed.
        /// </summary>
        protected override void OnIsSelectedChanged()
        {
            // The base call pushes the new state to any children first, then the parent recounts
            // its children to update its own checked and partial state.
            base.OnIsSelectedChanged();
            if (Parent != null)
            {
                Parent.UpdateCheckState();
            }
        }

        #endregion
    }
}
