// Part of the VertX unit stand-in: a V1000's own inputs' A/D limits and debounce, by local A/D address (commands 54/55
// limits read/set, 83/84 debounce read/set). The host sets them in decimal; the unit answers limits in hex and the
// debounce's iterations in decimal. An address never set answers as erased (FF). Each unit keeps its own.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace VertXUnit
{
    internal sealed class LocalInputs
    {
        private readonly Dictionary<string, byte[]> m_settings = new Dictionary<string, byte[]>();

        public string Answer(int code, string[] fields)
        {
            var key = (code == 54 || code == 55 ? "limits/" : "debounce/") + fields[0];
            lock (m_settings)
            {
                if (code == 55 || code == 84)
                {
                    m_settings[key] = fields.Skip(1).Take(code == 55 ? 4 : 1).Select(f => byte.Parse(f, CultureInfo.InvariantCulture)).ToArray();
                    return "0;";
                }
                var values = m_settings.TryGetValue(key, out var set) ? set : Enumerable.Repeat((byte)0xFF, code == 54 ? 4 : 1).ToArray();
                return "0;" + string.Join(";", values.Select(v => code == 54 ? v.ToString("X2") : v.ToString(CultureInfo.InvariantCulture))) + ";";
            }
        }
    }
}
