// Stand-in for the host workspace's TileContentBuilderService: it keeps what the modules register.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.Contents;

namespace Lantedor.Workspace.Services
{
    public class TileContentBuilderService : Lantedor.Synergis.Common.Interfaces.Services.ITileContentBuilderService
    {
        private readonly List<IContentBuilderExtension> m_builders = new List<IContentBuilderExtension>();

        /// <summary>What the modules registered and did not unregister yet.</summary>
        public IList<IContentBuilderExtension> Builders => m_builders.AsReadOnly();

        public void Register(IContentBuilderExtension item)
        {
            if (!m_builders.Contains(item))
            {
                m_builders.Add(item);
            }
        }

        public void Unregister(IContentBuilderExtension item)
        {
            m_builders.Remove(item);
        }

        /// <summary>The registered builders here offer no way to build: nothing is built (null).</summary>
        public Lantedor.Synergis.Common.Interfaces.Tiles.ITileContentGroup Build(object input)
        {
            return null;
        }
    }
}
