// Stand-in for the host platform's definition of a role type.

namespace Lantedor.Synergis.Common
{
    public class ExternalSystemDefinition
    {
        public ExternalSystemDefinition(int nameResourceId, bool trademarkResource)
        {
            NameResourceID = nameResourceId;
            TrademarkResource = trademarkResource;
        }

        public int NameResourceID { get; }

        /// <summary>Whether the name is a trademark (TTrademark) rather than a text (TLanguage).</summary>
        public bool TrademarkResource { get; }
    }
}
