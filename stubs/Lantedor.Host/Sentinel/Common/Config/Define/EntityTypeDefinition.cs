// Stand-in for the host platform's definition of an entity type (the text id of its name).

namespace Lantedor.Sentinel.Common.Config.Define
{
    public class EntityTypeDefinition
    {
        public int NameResourceID { get; set; }

        public bool IsDisplayed { get; set; }
    }
}
