/*
 * Event data pairing an entity of any reference type with the operation applied to it; both are
 * set at construction and read-only.
 */
using System;
using TelroTo.Business.Model;

namespace TelroTo.Business.Events
{
    public class EntityChangedEventArgs<TEntity> : EventArgs where TEntity : class
    {
        public TEntity Entity { get; }
        public EntityOperationType OperationType { get; }

        public EntityChangedEventArgs(TEntity entity, EntityOperationType operationType)
        {
            Entity = entity;
            OperationType = operationType;
        }
    }
}
