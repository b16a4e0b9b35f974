/*
 * Holds one selectable event type for display: a custom event, a built-in type described by
 * EventTypeData, or a placeholder of type Unknown, each with a name, icon and Guid key. Every
 * constructor except the custom-event one chains into the three-argument constructor, which
 * derives UniqueId from EventTypeData.ToGuid(). Build maps a Guid back to an item. It first looks
 * for a correlation registration with that data type and otherwise decodes the Guid into
 * EventTypeData. Children starts empty and is never filled here, so callers can add items to build
 * a tree.
 */
namespace Lantedor.Synergis.Windows.Data.Events
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Media;
    using Lantedor.Platform.Interfaces.Correlation;
    using Lantedor.Sentinel.Common.Enumerations.Images;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Routables.Events;

    /// <summary>
    /// Class used to store either a synergis event type or a custom event 
    /// (combo box content from EditorEventList.xaml and EventTypeSelection.xaml)
    /// </summary>
    public class EventTypeItem
    {
        private readonly EventTypeData m_eventTypeData;
        private readonly ObservableCollection<EventTypeItem> m_children = new ObservableCollection<EventTypeItem>();

        public ObservableCollection<EventTypeItem> Children => m_children;

        public ICustomEvent CustomEvent { get; private set; }

        public virtual Guid UniqueId { get; }

        /// <summary>
        /// Custom events report their own EventID. Otherwise the type number held in EventTypeData
        /// is used; for custom events that is built from the same EventID.
        /// </summary>
        public int EventId
        {
            get
            {
                if (CustomEvent != null)
                {
                    return CustomEvent.EventID;
                }

                return EventTypeData.Type;
            }
        }

        public EventTypeData EventTypeData => m_eventTypeData;

        public ImageSource Icon { get; protected set; }

        public string Name { get; protected set; }


        #region Constructors
        /// <summary>
        /// Custom events get a fixed custom-event icon. tCustomEvent must not be null, since its
        /// EventID is read first.
        /// </summary>
        public EventTypeItem(ICustomEvent tCustomEvent)
        {
            m_eventTypeData = new EventTypeData(tCustomEvent.EventID);
            UniqueId = m_eventTypeData.ToGuid();
            CustomEvent = tCustomEvent;
            Name = CustomEvent.EventName;
            Icon = ImageProvider.GetImageSource(SmallImage.EventCustom);
        }

        /// <summary>
        /// Looks up the display name and icon from the event data, so the caller passes only the
        /// type.
        /// </summary>
        public EventTypeItem(EventTypeData eventTypeData)
            : this(eventTypeData, TLanguage.GetString(EventBuilder.GetSubtypeName(eventTypeData)), EventBuilder.GetIcon(eventTypeData))
        {
        }

        /// <summary>
        /// The literal 0 converts implicitly to SmallImage, so the icon is whichever image has
        /// value zero.
        /// </summary>
        public EventTypeItem(string name)
            : this(new EventTypeData(Common.Enumerations.EventType.Unknown), name, 0)
        {
        }

        public EventTypeItem(string name, SmallImage image)
            : this(new EventTypeData(Common.Enumerations.EventType.Unknown), name, image)
        {
        }

        public EventTypeItem(EventTypeData eventTypeData, string name, SmallImage image)
        {
            m_eventTypeData = eventTypeData;
            UniqueId = m_eventTypeData.ToGuid();
            Name = name;
            Icon = ImageProvider.GetImageSource(image);
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Never returns null; a Guid with no matching registration still yields a plain item
        /// decoded from it.
        /// </summary>
        public static EventTypeItem Build(IDatastoreProxy proxy, Guid eventId)
        {
            EventTypeItem result = null;

            // If Registrations is null, ?. makes the lookup null and the Guid is treated as an
            // ordinary event type. If several registrations share the data type, the first one
            // wins.
            var correlationRegistration = proxy.CorrelationManager.Registrations?.FirstOrDefault(x => x.DataType == eventId);
            if (correlationRegistration != null)
            {
                result = new CorrelationEventTypeItem(correlationRegistration);
            }
            else
            {
                var eventTypeData = EventTypeData.FromGuid(eventId);
                result = new EventTypeItem(eventTypeData);
            }

            return result;
        }

        /// <summary>
        /// Returns a string displaying the contents of the object.
        /// </summary>
        /// <returns>A string displaying the contents of the object.</returns>
        public override string ToString()
        {
            return GetType().Name + " : " + Name;
        }

        #endregion
    }
}
