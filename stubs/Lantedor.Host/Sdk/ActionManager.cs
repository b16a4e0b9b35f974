// Stand-in for the SDK's ActionManager: the actions sent to the Directory that change what an analog
// monitor (decoder) shows. It changes the monitor's connected entity in the directory it holds.
using System;
using Lantedor.Sdk.Entities;

namespace Lantedor.Sdk
{
    public class ActionManager
    {
        private readonly Engine m_engine;

        internal ActionManager(Engine engine) => m_engine = engine;

        public void DisplayOnAnalogMonitor(Guid analogMonitor, Guid entity)
        {
            var monitor = FindMonitor(analogMonitor);
            if (m_engine.GetEntity(entity) == null)
                throw new SdkException($"Entity {entity} not found.");
            monitor.ConnectedEntity = entity;
            m_engine.Directory.Save();
            m_engine.OnEntityInvalidated(monitor);
        }

        public void RemoveFromAnalogMonitor(Guid analogMonitor)
        {
            var monitor = FindMonitor(analogMonitor);
            monitor.ConnectedEntity = Guid.Empty;
            m_engine.Directory.Save();
            m_engine.OnEntityInvalidated(monitor);
        }

        private AnalogMonitor FindMonitor(Guid guid)
        {
            if (m_engine.Directory == null)
                throw new SdkException("Not logged on.");
            return m_engine.GetEntity(guid) as AnalogMonitor ?? throw new SdkException($"Analog monitor {guid} not found.");
        }
    }
}
