using System;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Windows.Data.FeatureManager
{
    /// <summary>
    /// Defines a searchable feature.
    /// </summary>
    [Serializable]
    public sealed class FeatureItem : DependencyObject, INotifyPropertyChanged, IAuditableListItem, IAuditable
    {
        #region ENTITIES PROPERTIES

        /// <summary>
        /// The unique identifier for the feature.
        /// </summary>
        [XmlElement("Id")]
        public Guid Id { get; set; }

        /// <summary>
        /// Indicates if the feature is available or not.
        /// </summary>
        public const string IsAvailableProperty = "IsAvailable";

        private bool m_isAvailable;
        /// <summary>
        /// Indicates if the feature is available or not.
        /// </summary>
        [XmlElement("IsAvailable")]
        public bool IsAvailable
        {
            get
            {
                return m_isAvailable;
            }
            set
            {
                m_isAvailable = value;
                // Raised on every assignment, including when the value is unchanged. During
                // construction no handler is attached yet, so nothing is notified.
                OnPropertyChanged(IsAvailableProperty);
            }
        }

        #endregion

        #region IDENTIFIABLE ENTITIES PROPERTIES

        /// <summary>
        /// A unique string that can be used to identify the item.
        /// </summary>
        [XmlIgnore]
        public string Key
        {
            get
            {
                // Key is rebuilt from Id on every read, so it follows Id after deserialization.
                return Id.ToString();
            }
        }

        #endregion

        #region NOTIFY PROPERTY CHANGES IMPLEMENTATION

        /// <summary>
        /// Raised when a property has been changed on an object
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Initializes a new instance of the FeatureItem
        /// </summary>
        public FeatureItem()
        {
            // XmlSerializer needs this parameterless constructor. A new item starts available
            // until deserialization assigns the stored values through the setters.
            Id = Guid.Empty;
            IsAvailable = true;
        }

        /// <summary>
        /// Initializes a new instance of the FeatureItem
        /// </summary>
        public FeatureItem(Guid id, bool isAvailable)
        {
            Id = id;
            IsAvailable = isAvailable;
        }

        #endregion

        #region PRIVATE METHODS

        private void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
