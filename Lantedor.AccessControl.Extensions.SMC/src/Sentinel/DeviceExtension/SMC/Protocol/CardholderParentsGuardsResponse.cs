using System.Linq;
using System.Xml.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// The unit's answer about its cardholder parent-link store: its page guards, or that the store has another
    /// capacity than the host expects.
    /// </summary>
    public abstract class CardholderParentsGuardsResponse
    {
        private CardholderParentsGuardsResponse()
        {
        }

        public sealed class CardholderParentsGuards : CardholderParentsGuardsResponse
        {
            public CardholderParentsGuards(int[] guards) { Guards = guards; }
            public int[] Guards { get; }
        }

        public sealed class WrongCapacity : CardholderParentsGuardsResponse
        {
            public WrongCapacity(int capacity) { Capacity = capacity; }
            public int Capacity { get; }
        }

        /// <summary>&lt;WrongCapacity Capacity="n"/&gt; or &lt;Guards&gt;&lt;Guard&gt;n&lt;/Guard&gt;…&lt;/Guards&gt;.</summary>
        public static CardholderParentsGuardsResponse FromXml(XElement root)
            => root.Name.LocalName == "WrongCapacity"
                ? (CardholderParentsGuardsResponse)new WrongCapacity((int?)root.Attribute("Capacity") ?? 0)
                : new CardholderParentsGuards(root.Elements("Guard").Select(g => (int)g).ToArray());
    }
}
