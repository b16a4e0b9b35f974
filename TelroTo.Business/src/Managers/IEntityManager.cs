/*
 * Declares a generic disposable store of reference-type entities keyed by a contravariant TId.
 * Entities are loaded, read by id or by selector, added, updated through an Action delegate,
 * removed, replaced wholesale and saved. EntityChanged carries EntityChangedEventArgs typed to the
 * entity.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Events;

namespace TelroTo.Business.Managers
{
    public interface IEntityManager<in TId, TEntity> : IDisposable where TEntity : class
    {
        event EventHandler<EntityChangedEventArgs<TEntity>> EntityChanged;

        void Load();
        TEntity GetSingle(TId id);
        IEnumerable<TEntity> GetMultiple(Func<TEntity, bool> selector = null);
        /// <summary>
        /// AddOrGetExisting returns an entity, while AddOrReplaceExisting returns nothing.
        /// </summary>
        TEntity AddOrGetExisting(TEntity entity);
        void AddOrReplaceExisting(TEntity entity);
        TEntity Update(TId id, Action<TEntity> updateDelegate);
        TEntity Update(Func<TEntity, bool> selector, Action<TEntity> updateDelegate);
        IEnumerable<TEntity> UpdateMultiple(Func<TEntity, bool> selector, Action<TEntity> updateDelegate);
        bool Remove(TId id);
        void ReplaceAll(IEnumerable<TEntity> entities);
        void Save();
    }
}
