namespace Lantedor.Platform.Windows.Controls.CustomFields.Editor
{
    using System;

    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

    /// <summary>
    /// This class represents a presenter for the editor of custom fields
    /// </summary>
    public class CustomFieldsPresenter : IDisposable
    {
        /// <summary>
        /// Valid flag bit of the custom field values of an entity
        /// </summary>
        private const long CustomFieldValueListFlag = 0x8000;

        /// <summary>
        /// Valid flag bit of the custom field list
        /// </summary>
        private const long CustomFieldListFlag = 0x1000;

        /// <summary>
        /// Gets the custom field model
        /// </summary>
        private CustomFieldsModel Model { get; set; }

        /// <summary>
        /// Gets the datastore proxy
        /// </summary>
        private IDatastoreProxy Proxy { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [update on rollback].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [update on rollback]; otherwise, <c>false</c>.
        /// </value>
        private bool UpdateOnRollback { get; set; }

        /// <summary>
        /// Occurs when the Proxy invalidate the custom fields
        /// </summary>
        public EventHandler<EventArgs> ProxyInvalidateCustomFields;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomFieldsPresenter"/> class.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        public CustomFieldsPresenter(IDatastoreProxy proxy)
        {
            // Defaults to true so a rollback also causes a reload; the second constructor
            // overrides it after subscribing.
            UpdateOnRollback = true;
            Proxy = proxy;
            SubscribeProxy();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomFieldsPresenter"/> class.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <param name="updateOnRollback">if set to <c>true</c> [update on rollback].</param>
        public CustomFieldsPresenter(IDatastoreProxy proxy, bool updateOnRollback)
            : this(proxy)
        {
            UpdateOnRollback = updateOnRollback;
        }

        /// <summary>
        /// Perform cleanup when the object is no longer in use.
        /// </summary>
        public void Dispose()
        {
            // Unsubscribes before clearing Proxy, because UnsubscribeProxy needs Proxy to reach
            // the event.
            UnsubscribeProxy();
            Proxy = null;
            Model = null;
        }

        /// <summary>
        /// Occurs when the EntityManager is notified about invalidated entities
        /// </summary>
        void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            // Local updates and the time before SetModel are ignored, so the editor's own saves do
            // not reload it.
            if (Model != null && !e.IsLocalUpdate)
            {
                bool shouldUpdate = false;
                foreach (var updatedEntity in e.Updates)
                {
                    // Both conditions must hold; for example a ValidFlag of 0x9000 matches either
                    // bit, while 0x0800 matches neither.
                    if (updatedEntity.EntityGuid == Model.EntityGuid && ((long)updatedEntity.ValidFlag & CustomFieldValueListFlag) == CustomFieldValueListFlag)
                    {
                        // A rollback update to this entity reloads only when UpdateOnRollback is
                        // true.
                        if (!e.IsRollbackUpdate || UpdateOnRollback)
                        {
                            shouldUpdate = true;
                            break;
                        }
                    }

                    // This check does not look at the entity guid; any event type update with this
                    // bit reloads.
                    if (updatedEntity.EntityType == Synergis.Common.Enumerations.EntityType.EventType 
                        && ((long)updatedEntity.ValidFlag & CustomFieldListFlag) == CustomFieldListFlag)
                    {
                        shouldUpdate = true;
                        break;
                    }
                }

                // The event is raised at most once per notification, however many updates match.
                if (shouldUpdate && ProxyInvalidateCustomFields != null)
                {
                    ProxyInvalidateCustomFields(this, new System.EventArgs());
                }
            }
        }

        /// <summary>
        /// Sets the model.
        /// </summary>
        /// <param name="model">The model.</param>
        public void SetModel(CustomFieldsModel model)
        {
            Model = model;
        }

        #region Private methods

        /// <summary>
        /// Subscribes to Proxy events.
        /// </summary>
        private void SubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
            }
        }

        /// <summary>
        /// Unsubscribes from Proxy events.
        /// </summary>
        private void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
            }
        }

        #endregion
    }
}
