// Stand-in for the host platform's request to load parts of an entity before a content is shown.
namespace Lantedor.Synergis.Common.Interfaces.Contents
{
    public class PrefetchQueryData
    {
        public PrefetchQueryData(System.Guid entity, Lantedor.Synergis.Common.Enumerations.ValidFlags flags)
        {
            Entity = entity;
            Flags = flags;
        }

        public System.Guid Entity { get; }

        public Lantedor.Synergis.Common.Enumerations.ValidFlags Flags { get; }
    }
}
