using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.Criterias;
namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// The entity sharing criteria class
    /// </summary>
    [XmlRoot]
    public class EntitySharingCriteria : Criteria
    {
        /// <summary>
        /// If we want to search shared or not shared
        /// </summary>
        [XmlAttribute]
        public bool Shared
        {
            // When true, the search is for shared entities, and when false, for entities that are
            // not shared.
            get; set;
        }

        /// <summary>
        /// If the SharedOverrideSearch flag has been set
        /// </summary>
        [XmlAttribute]
        public bool SharedOverride
        {
            get; set;
        }

        /// <summary>
        /// If we want to search for entities we are currently overriding
        /// </summary>
        [XmlAttribute]
        public bool SharedOverrideSearch
        {
            get; set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntitySharingCriteria"/> class.
        /// </summary>
        public EntitySharingCriteria()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntitySharingCriteria" /> class.
        /// </summary>
        /// <param name="shared">If the entity is shared or not</param>
        /// <param name="sharedOverrideSearch">If we are searching for overrinding entities.</param>
        /// <param name="sharedOverride">If the SharedOverrideSearch flag has been set.</param>
        public EntitySharingCriteria(bool shared, bool sharedOverrideSearch, bool sharedOverride)
        {
            // The parameter order is shared, sharedOverrideSearch, sharedOverride, which differs
            // from the property declaration order. Callers must follow the signature.
            Shared = shared;
            SharedOverrideSearch = sharedOverrideSearch;
            SharedOverride = sharedOverride;
        }
    }

    /// <summary>
    /// The entity sharing filter
    /// </summary>
    /// <seealso cref="Lantedor.Platform.Windows.Controls.Filters.FilterBase"/>
    public partial class EntitySharingFilter : FilterBase
    {
        #region Public Members

        /// <summary>
        /// Depency property of the SharedOverride option.
        /// </summary>
        public static readonly DependencyProperty SharedOverrideProperty = DependencyProperty.Register("SharedOverride",
            typeof(bool), typeof(EntitySharingFilter), new PropertyMetadata(true, OnPropertyChanged));

        /// <summary>
        /// Dependency property for the SharedOverrideSearch property.
        /// </summary>
        public static readonly DependencyProperty SharedOverrideSearchProperty = DependencyProperty.Register("SharedOverrideSearch",
            typeof(bool), typeof(EntitySharingFilter), new PropertyMetadata(false, OnPropertyChanged));

        /// <summary>
        /// Dependency property for the Shared property.
        /// </summary>
        public static readonly DependencyProperty SharedProperty = DependencyProperty.Register("Shared",
                    typeof(bool), typeof(EntitySharingFilter), new PropertyMetadata(false, OnPropertyChanged));

        /// <summary>
        /// Gets or sets a value indicating whether [shared].
        /// </summary>
        /// <value><c>true</c> if [shared]; otherwise, <c>false</c>.</value>
        public bool Shared
        {
            get
            {
                return (bool)GetValue(SharedProperty);
            }
            set
            {
                SetValue(SharedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [shared override].
        /// </summary>
        /// <value><c>true</c> if [shared override]; otherwise, <c>false</c>.</value>
        public bool SharedOverride
        {
            get
            {
                return (bool)GetValue(SharedOverrideProperty);
            }
            set
            {
                SetValue(SharedOverrideProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the shared override search value.
        /// </summary>
        /// <value>The shared override search.</value>
        public bool SharedOverrideSearch
        {
            get
            {
                return (bool)GetValue(SharedOverrideSearchProperty);
            }
            set
            {
                SetValue(SharedOverrideSearchProperty, value);
            }
        }
        #endregion

        #region Construction

        /// <summary>
        /// This is used when the user wants to specify if the searching must be done with the shared entities.
        /// </summary>
        public EntitySharingFilter()
        {
            InitializeComponent();
            InitializeResources();
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var filter = sender as EntitySharingFilter;
            if (filter != null)
            {
                // This edits the existing criteria object in place rather than assigning a new
                // Value, so the base class never sees a Value assignment from these property
                // changes.
                filter.PropertyChanged();
            }
        }

        /// <summary>
        /// Reset the filter to its initial value.
        /// </summary>
        public override void Reset()
        {
            Shared = false;
            SharedOverrideSearch = false;
            SharedOverride = true;
            // Value is assigned after the three properties, because each setter fires
            // PropertyChanged and patches whatever criteria is current. The fresh object then
            // replaces it with the reset values.
            Value = new EntitySharingCriteria(Shared, SharedOverrideSearch, SharedOverride);
        }

        /// <summary>
        /// Initialize the value.
        /// </summary>
        protected override void InitializeValue()
        {
            // A value of another type, or null, leaves the current property values unchanged.
            if (Value != null)
            {
                if (Value is EntitySharingCriteria)
                {
                    EntitySharingCriteria Criteria = (EntitySharingCriteria)Value;

                    Shared = Criteria.Shared;
                    SharedOverrideSearch = Criteria.SharedOverrideSearch;
                    SharedOverride = Criteria.SharedOverride;
                }
            }
        }

        /// <summary>
        /// Refreshes the value.
        /// </summary>
        protected override void RefreshValue()
        {
            base.RefreshValue();

            // A new object is assigned here, unlike PropertyChanged, so the base class sees a real
            // Value change.
            EntitySharingCriteria criteria = new EntitySharingCriteria();
            criteria.Shared = Shared;
            criteria.SharedOverride = SharedOverride;
            criteria.SharedOverrideSearch = SharedOverrideSearch;

            Value = criteria;
        }
        #endregion

        #region Call backs

        /// <summary>
        /// Initializes the resources.
        /// </summary>
        private void InitializeResources()
        {
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Called when [shared changed].
        /// </summary>
        private void PropertyChanged()
        {
            EntitySharingCriteria criteria = Value as EntitySharingCriteria;
            if (criteria != null)
            {
                criteria.Shared = Shared;
                criteria.SharedOverrideSearch = SharedOverrideSearch;
                criteria.SharedOverride = SharedOverride;
            }
        }
        #endregion

        /// <summary>
        /// Verifies the license.
        /// </summary>
        /// <returns><c>true</c> if a sharing manager role exists; otherwise, <c>false</c>.</returns>
        public override bool VerifyLicense()
        {
            // The role list is fetched before taking SyncRoot. Entities are then read under the
            // lock, so roles removed in between may come back as null from GetEntity.
            List<System.Guid> listRoles = Proxy.EntityManager.GetEntityList(Lantedor.Synergis.Common.Enumerations.EntityType.Role);
            lock (Proxy.EntityManager.SyncRoot)
            {
                foreach (var roleGuid in listRoles)
                {
                    var role = Proxy.EntityManager.GetEntity<IBORole>(roleGuid);
                    // The filter is offered as soon as any role of the sharing-manager type
                    // exists. With no roles at all, it returns false.
                    if (role.RoleType == RoleGuids.SharingManager)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
