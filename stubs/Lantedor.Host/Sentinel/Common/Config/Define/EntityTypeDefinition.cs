// Stand-in for the host platform's definition of an entity type (the text id of its name).

namespace Lantedor.Sentinel.Common.Config.Define
{
    public class EntityTypeDefinition
    {
        public int NameResourceID { get; set; }

        public bool IsDisplayed { get; set; }

        public int PluralNameUpperCaseResourceID { get; set; }

        public int PluralNameLowerCaseResourceID { get; set; }

        public bool IsSecurable { get; set; }

        public bool IsNameEditable { get; set; }

        public bool IsQueryable { get; set; }

        /// <summary>Whether the user can navigate to an entity of that type (open it in its page).</summary>
        public bool CanNavigateTo { get; set; }
    }
}
