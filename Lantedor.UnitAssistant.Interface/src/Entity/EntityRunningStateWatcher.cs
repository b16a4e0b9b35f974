/*
 * Tracks whether one entity is running by reading its running state through the proxy's entity
 * manager, and raises RunningStateChanged when that value flips. The constructor subscribes to
 * EntityInvalidated and loads the entity. After that, each invalidation that is neither local nor
 * a rollback, and that flags this entity's running state, triggers a fresh read. Changing
 * EntityGuid also rereads right away.
 */
using System;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.UnitAssistant.Interface.Entity
{
    public sealed class EntityRunningStateWatcher : IEntityRunningStateWatcher, IDisposable
    {
        private readonly IDatastoreProxy m_proxy;
        private Guid m_entityGuid;
        private bool m_isRunning;

        public EntityRunningStateWatcher(IDatastoreProxy proxy, Guid entityGuid)
        {
            Guard.ArgumentNotNull(proxy, nameof(proxy));

            m_proxy = proxy;

            // Assigned through the property, which reads the running state immediately unless the
            // value equals the field's default.
            EntityGuid = entityGuid;

            SubscribeProxy();
            // Runs after subscribing, so invalidations raised while the entity loads reach the
            // handler.
            PrefetchEntity();
        }

        public Guid EntityGuid
        {
            get => m_entityGuid;
            set
            {
                if (m_entityGuid == value)
                {
                    return;
                }

                m_entityGuid = value;

                RefreshRunningState();
            }
        }

        public bool IsRunning
        {
            get => m_isRunning;
            private set
            {
                // The event fires only on an actual change, so repeated refreshes with the same
                // value stay silent.
                if (value == m_isRunning)
                {
                    return;
                }

                m_isRunning = value;

                RunningStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler RunningStateChanged;

        public void Dispose()
        {
            UnsubscribeProxy();
        }

        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            if (EntityRunningStatusChanged(e))
            {
                RefreshRunningState();
            }
        }

        private bool EntityRunningStatusChanged(EntityInvalidatedEventArgs e)
        {
            if (!e.IsLocalUpdate &&
                !e.IsRollbackUpdate)
            {
                foreach (var eventUpdateData in e.Updates)
                {
                    if (EntityGuid == eventUpdateData.EntityGuid &&
                        ((ValidFlags)eventUpdateData.ValidFlag).HasFlag(ValidFlags.RunningState))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void RefreshRunningState()
        {
            var entity = m_proxy.EntityManager.GetEntity<IBOEntity>(EntityGuid, ValidFlags.RunningState);
            // An entity the manager does not return counts as not running.
            IsRunning = entity?.Running ?? false;
        }

        private void PrefetchEntity()
        {
            m_proxy.EntityManager.GetEntity<IBOEntity>(EntityGuid, ValidFlags.RunningState);
        }

        private void SubscribeProxy()
        {
            m_proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
        }

        private void UnsubscribeProxy()
        {
            m_proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
        }
    }
}
