// Stand-in for the host toolkit's contract of an object offering tokens.
using System.Collections.Generic;

namespace Lantedor.Windows.Controls
{
    public interface ISupportTokens
    {
        IEnumerable<ITokenItem> Tokens { get; set; }
    }
}
