// Stand-in for the host platform's filter of monitored events by entity (Lantedor.Platform.Monitoring.Filter.EntityMonitorFilter): an event is kept when one of its fields names a watched entity.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Synergis.Common.Interfaces.Fields;

namespace Lantedor.Platform.Monitoring.Filter
{
    public class EntityMonitorFilter : IDisposable
    {
        private readonly HashSet<Guid> m_entities = new HashSet<Guid>();

        /// <summary>Whether the filter follows changes of the watched entities.</summary>
        public bool EnableUpdates { get; set; }

        public Lantedor.Workspace.IWorkspace Workspace { get; private set; }

        public void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            Workspace = workspace;
        }

        public Task AddRangeAsync(IEnumerable<Guid> entities)
        {
            lock (m_entities)
            {
                foreach (var entity in entities)
                {
                    m_entities.Add(entity);
                }
            }
            return Task.CompletedTask;
        }

        /// <summary>Whether a field of the event holds the id of a watched entity.</summary>
        public bool IsValid(FieldsCollection fields)
        {
            if (fields?.Row == null)
            {
                return false;
            }
            lock (m_entities)
            {
                foreach (var value in fields.Row.ItemArray)
                {
                    if (value is Guid id && m_entities.Contains(id))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void Dispose()
        {
            lock (m_entities)
            {
                m_entities.Clear();
            }
        }

        /// <summary>Whether the entity is watched.</summary>
        public bool Contains(Guid entity)
        {
            lock (m_entities)
            {
                return m_entities.Contains(entity);
            }
        }

        /// <summary>Stops watching every entity.</summary>
        public void Clear()
        {
            lock (m_entities)
            {
                m_entities.Clear();
            }
        }
    }
}
