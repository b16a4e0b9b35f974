// Stand-in for the host workspace's TileContentBuilderService: it keeps what the modules register.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.Contents;
using Lantedor.Synergis.Common.Interfaces.Services;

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
    
        /// <summary>As <see cref="Build(object)"/>: nothing is built (null).</summary>
        public Lantedor.Synergis.Common.Interfaces.Tiles.ITileContentGroup Build(object input, ContentTypes contentTypes)
        {
            return null;
        }

        public IList<Lantedor.Synergis.Common.Interfaces.Tiles.ITileContent> BuildSubContents(System.Guid source, Lantedor.Synergis.Common.Interfaces.Fields.FieldsCollection fields)
        {
            return BuildSubContents(source, null, fields, out _);
        }

        /// <summary>Every registered builder is asked in turn; the first content one calls current is current.</summary>
        public IList<Lantedor.Synergis.Common.Interfaces.Tiles.ITileContent> BuildSubContents(System.Guid source, Lantedor.Synergis.Common.Interfaces.Tiles.ITileContentGroup parent, Lantedor.Synergis.Common.Interfaces.Fields.FieldsCollection fields, out Lantedor.Synergis.Common.Interfaces.Tiles.ITileContent current)
        {
            current = null;
            var contents = new List<Lantedor.Synergis.Common.Interfaces.Tiles.ITileContent>();
            foreach (IContentBuilderExtension builder in m_builders)
            {
                IList<Lantedor.Synergis.Common.Interfaces.Tiles.ITileContent> built = builder.BuildSubContents(source, parent, fields, out Lantedor.Synergis.Common.Interfaces.Tiles.ITileContent builtCurrent);
                if (built != null && built.Count > 0)
                {
                    contents.AddRange(built);
                    if (current == null)
                    {
                        current = builtCurrent;
                    }
                }
            }
            return contents;
        }

        /// <summary>There is no datastore to load from here: nothing is loaded.</summary>
        public void Prefetch(IEnumerable<System.Guid> entities, ContentTypes contentTypes = ContentTypes.None)
        {
        }

        /// <summary>The content built from the input as drag data (with the input itself when it is an id); null when nothing is built.</summary>
        public System.Windows.DataObject BuildDraggableObject(object input, System.Windows.DependencyObject dragSource, ContentTypes contentTypes)
        {
            var content = Build(input, contentTypes);
            if (content == null)
            {
                return null;
            }
            var dataObject = new System.Windows.DataObject(typeof(Lantedor.Synergis.Common.Interfaces.Tiles.ITileContentGroup), content);
            if (input is System.Guid)
            {
                dataObject.SetData(typeof(System.Guid), input);
            }
            return dataObject;
        }
    }
}
