/*
 * Entities are cached in memory by id, and callers only ever receive deep copies, never the stored
 * instances. Subclasses supply LoadEntities and SaveEntities. Load fills the cache, and each add,
 * replace, update or remove raises EntityChanged on a thread-pool task and schedules a save. Save
 * does not write directly; it triggers a Throttler that invokes SaveEntities. Stored instances are
 * locked while being cloned or mutated, so an update delegate and a copy never interleave on one
 * object. Dispose and the finalizer save synchronously.
 */
using Force.DeepCloner;
using TelroTo.Business.Events;
using TelroTo.Business.Model;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TelroTo.Business.Managers
{
    public abstract class EntityManager<TId, TEntity> : IEntityManager<TId, TEntity>
        where TEntity : class, IIdentifiable<TId, TEntity>
    {
        private const int SaveThrottlerTimeoutMilliseconds = 10000;
        private const int SaveThrottlerDelayTimeoutMilliseconds = 5000;
        /// <summary>
        /// Holds the original instances. Every public read goes through Copy, so outside code
        /// cannot change cached state without Update.
        /// </summary>
        private readonly ConcurrentDictionary<TId, TEntity> _entities;
        private readonly Throttler _saveThrottler;

        protected ILoggerHelper Logger { get; }
        protected IMappingHelper Mapper { get; }
        /// <summary>
        /// Goes through GetMultiple, so subclasses such as SaveEntities iterate a list of copies
        /// taken at that moment.
        /// </summary>
        protected IEnumerable<TEntity> Entities => GetMultiple();

        protected abstract IEnumerable<TEntity> LoadEntities();
        protected abstract void SaveEntities();

        protected EntityManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper)
        {
            Logger = logHelperFactory.CreateLoggerHelper("EntityManager");
            Mapper = mappingHelper;
            _entities = new ConcurrentDictionary<TId, TEntity>();
            // SaveEntities is handed to the Throttler as its action, which is how Save reaches the
            // subclass.
            _saveThrottler = new Throttler(false, SaveEntities, SaveThrottlerTimeoutMilliseconds, SaveThrottlerDelayTimeoutMilliseconds);
        }

        /// <summary>
        /// Lets a subclass choose key equality; the pinned-certificate managers pass a
        /// case-insensitive string comparer here.
        /// </summary>
        protected EntityManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IEqualityComparer<TId> comparer)
        {
            Logger = logHelperFactory.CreateLoggerHelper("EntityManager");
            Mapper = mappingHelper;
            _entities = new ConcurrentDictionary<TId, TEntity>(comparer);
            _saveThrottler = new Throttler(false, SaveEntities, SaveThrottlerTimeoutMilliseconds, SaveThrottlerDelayTimeoutMilliseconds);
        }

        /// <summary>
        /// Raised from Task.Run, so handlers run off the caller's thread, and events may arrive out
        /// of order.
        /// </summary>
        public event EventHandler<EntityChangedEventArgs<TEntity>> EntityChanged;

        public void Load()
        {
            try
            {
                // ToList runs LoadEntities fully before anything is added, so if it throws,
                // nothing is cached. TryAdd keeps the first entity for a duplicate id and silently
                // drops later ones, including ids already present.
                LoadEntities().ToList().ForEach(x => _entities.TryAdd(x.GetId(), x));
            }
            catch (Exception exception)
            {
                Logger.TraceError(exception, "An error occurred while loading entities");
            }
        }

        public void Save()
        {
            try
            {
                // Only signals the throttler. Exceptions from Trigger are logged and not rethrown.
                _saveThrottler.Trigger();
            }
            catch (Exception exception)
            {
                Logger.TraceError(exception, "An error occurred while saving entities");
            }
        }

        public virtual TEntity GetSingle(TId id)
        {
            // Returns null for an unknown id.
            return _entities.TryGetValue(id, out var entity) ? Copy(entity) : default;
        }

        public virtual IEnumerable<TEntity> GetMultiple(Func<TEntity, bool> selector = null)
        {
            // A null selector matches everything.
            if (selector == null)
                selector = entity => true;

            var copyList = new List<TEntity>();
            // The selector sees the stored instances without locking them. Only the results are
            // copied, into a new list.
            var matchedEntities = _entities.Where(x => selector(x.Value));
            copyList.AddRange(matchedEntities.Select(x => Copy(x.Value)).ToList());
            return copyList.ToList();
        }

        public virtual TEntity AddOrGetExisting(TEntity entity)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            var entityCopy = Copy(entity);
            // GetOrAdd returns the stored value. If another entity already has this id, that value
            // is not our copy, which is what the reference check detects.
            var existing = _entities.GetOrAdd(entityCopy.GetId(), entityCopy);

            // For an existing id the caller gets a copy of the existing entity. A successful
            // insert returns null. For example, adding id "a" twice returns null first, then a
            // copy of the first "a".
            if (!ReferenceEquals(entityCopy, existing))
                return Copy(existing);

            OnEntityChanged(Copy(entity), EntityOperationType.Added);
            // Fire-and-forget; the discard only keeps the task from being awaited.
            var _ = SaveAsync();
            return default;
        }

        public virtual void AddOrReplaceExisting(TEntity entity)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            var newValue = Copy(entity);
            var operationType = EntityOperationType.Added;

            // The update factory runs only when the id already exists, so operationType switches
            // to Updated. Either way the stored and returned value is newValue.
            var result = _entities.AddOrUpdate(newValue.GetId(), newValue, (id, existing) =>
            {
                operationType = EntityOperationType.Updated;
                return newValue;
            });

            OnEntityChanged(Copy(result), operationType);
            var _ = SaveAsync();
        }

        public virtual TEntity Update(TId id, Action<TEntity> updateDelegate)
        {
            // For value-type ids this check is never true.
            if (id == null)
                throw new ArgumentNullException(nameof(id));

            // Reuses the selector overload with IdEquals, which scans all entries instead of a
            // direct keyed lookup.
            return Update(x => x.IdEquals(id), updateDelegate);
        }

        public virtual TEntity Update(Func<TEntity, bool> selector, Action<TEntity> updateDelegate)
        {
            if (selector == null)
                throw new ArgumentNullException(nameof(selector));

            if (updateDelegate == null)
                throw new ArgumentNullException(nameof(updateDelegate));

            // Throws if more than one entity matches. The delegate then changes the stored
            // instance directly, while holding that instance's lock.
            var existing = _entities.SingleOrDefault(x => selector(x.Value));

            // With no match, SingleOrDefault returns a default pair whose Value is null. Nothing
            // is raised or saved in that case.
            if (existing.Value == null)
                return default;

            TEntity changed;
            // Locks the same object that Copy locks, so concurrent copies see the entity either
            // before or after the delegate.
            lock (existing.Value)
            {
                updateDelegate(existing.Value);
                changed = Copy(existing.Value);
            }
            OnEntityChanged(changed, EntityOperationType.Updated);
            var _ = SaveAsync();
            // Copied again, so the event argument and the return value are separate objects.
            return Copy(changed);
        }

        public virtual IEnumerable<TEntity> UpdateMultiple(Func<TEntity, bool> selector, Action<TEntity> updateDelegate)
        {
            if (selector == null)
                throw new ArgumentNullException(nameof(selector));

            if (updateDelegate == null)
                throw new ArgumentNullException(nameof(updateDelegate));

            // Snapshots the matching pairs before the parallel loop starts.
            var existingEntities = _entities.Where(x => selector(x.Value)).ToList();

            if (!existingEntities.Any())
                return Enumerable.Empty<TEntity>();

            var copyList = new List<TEntity>();

            // The delegate runs in parallel on different entities. The order of copyList does not
            // follow the dictionary. Each entity raises its own Updated event, and one save is
            // scheduled at the end.
            Parallel.ForEach(existingEntities, (existing) =>
            {
                lock (existing.Value)
                    updateDelegate(existing.Value);
                OnEntityChanged(Copy(existing.Value), EntityOperationType.Updated);
                var copy = Copy(existing.Value);
                lock (copyList)
                    copyList.Add(copy);
            });

            var _ = SaveAsync();
            return copyList;
        }

        public virtual bool Remove(TId id)
        {
            // A null id returns false here, while Update throws for it.
            if (id == null)
                return false;

            if (!_entities.TryRemove(id, out var removed))
                return false;

            OnEntityChanged(Copy(removed), EntityOperationType.Removed);
            var _ = SaveAsync();
            return true;
        }

        public void ReplaceAll(IEnumerable<TEntity> entities)
        {
            if (entities == null)
                throw new ArgumentNullException(nameof(entities));

            // Keeps every existing entry whose key has no entity with an equal id in the new set.
            // For example, with {a,b} stored and {b,c} given, a is removed, b reported Updated and
            // c Added. The entities sequence is enumerated once per stored entry and again below.
            var removedEntities = _entities.Where(old => !entities.Any(newEntity => newEntity.IdEquals(old.Key))).ToList();

            foreach (var removedEntity in removedEntities)
                if (_entities.TryRemove(removedEntity.Key, out var _))
                    OnEntityChanged(Copy(removedEntity.Value), EntityOperationType.Removed);

            foreach (var entity in entities)
                AddOrReplaceExisting(entity);

            var _ = SaveAsync();
        }

        #region Disposable

        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from saving a second time after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag does not change behaviour. Both paths call SaveEntities directly, bypassing the
        /// throttler, and only log a failure.
        /// </summary>
        protected virtual void Dispose(bool dispose)
        {
            try
            {
                Logger.TraceInformation($"Saving {typeof(TEntity)} values before disposal.");
                SaveEntities();
            }
            catch (Exception exception)
            {
                Logger.TraceError(exception, $"Saving {typeof(TEntity)} failed.");
            }
        }

        ~EntityManager()
        {
            Dispose(false);
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Save already catches and logs its exceptions, so the returned task does not fault for
        /// those.
        /// </summary>
        protected virtual Task SaveAsync()
        {
            return Task.Run(() =>
            {
                Save();
            });
        }

        protected virtual void OnEntityChanged(TEntity entity, EntityOperationType operationType)
        {
            // Handler exceptions stay inside this unobserved task and never reach the caller.
            Task.Run(() =>
            {
                EntityChanged?.Invoke(this, new EntityChangedEventArgs<TEntity>(entity, operationType));
            });
        }

        private TEntity Copy(TEntity entity)
        {
            if (entity == null)
                return default;

            // Holding the instance lock keeps an Update delegate from changing it mid-clone.
            // DeepClone copies the whole object graph. A null input gives null.
            lock (entity)
                return entity.DeepClone();
        }

        #endregion
    }
}
