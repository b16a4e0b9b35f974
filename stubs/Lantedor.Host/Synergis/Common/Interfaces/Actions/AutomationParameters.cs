// Stand-in for the host platform's automation parameters carried with a configured action.
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.Actions
{
    public class AutomationParameters
    {
        private readonly Dictionary<string, string> m_values = new Dictionary<string, string>();

        /// <summary>Removes every parameter.</summary>
        public void Clear() => m_values.Clear();
    }
}
