// Stand-in for the host platform's definition of a role or application type (the text id of its name, and whether that is a trademark).

namespace Lantedor.Sentinel.Common.Config.Define
{
    public class ExternalSystemDefinition
    {
        public int NameResourceID { get; set; }

        /// <summary>Whether the name is a trademark (read from the trademark table).</summary>
        public bool TrademarkResource { get; set; }
    }
}
