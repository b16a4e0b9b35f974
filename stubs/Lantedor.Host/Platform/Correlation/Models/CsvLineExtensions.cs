// Stand-in for the host's CSV line helper: splits one line at commas outside double quotes; quotes are removed,
// a doubled quote inside quotes is one quote, items are trimmed. A null line gives null.
using System.Collections.Generic;
using System.Text;

namespace Lantedor.Platform.Correlation.Models
{
    public static class CsvLineExtensions
    {
        public static string[] ParseCsvLine(this string line)
        {
            if (line == null)
            {
                return null;
            }

            var items = new List<string>();
            var current = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (c == '"')
                {
                    if (quoted && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        current.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = !quoted;
                    }
                }
                else if (c == ',' && !quoted)
                {
                    items.Add(current.ToString().Trim());
                    current.Clear();
                }
                else
                {
                    current.Append(c);
                }
            }
            items.Add(current.ToString().Trim());
            return items.ToArray();
        }
    }
}
