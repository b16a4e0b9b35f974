// Stand-in for the SDK's ConfigurationData: the directory's configuration as the session sees it.
using System;
using System.Linq;
using Lantedor.Sdk.Entities;

namespace Lantedor.Sdk
{
    public class ConfigurationData
    {
        private readonly Engine m_engine;

        internal ConfigurationData(Engine engine) => m_engine = engine;

        /// <summary>The GUIDs of the directory's cameras (none while logged off).</summary>
        public Guid[] Cameras => m_engine.Directory?.Entities.OfType<Camera>().Select(c => c.Guid).ToArray() ?? new Guid[0];
    }
}
