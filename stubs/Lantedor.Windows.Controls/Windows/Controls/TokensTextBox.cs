// Stand-in for the toolkit's TokensTextBox (Lantedor.Windows.Controls): a text box that inserts tokens; here only its
// helper that lists tokens in a context menu.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    public class TokensTextBox : TextBox
    {
        /// <summary>Adds one item per token to the menu (header: the token's name, tag: the token), each calling
        /// <paramref name="onClick"/>.</summary>
        public static void InsertTokensInContextMenu(IEnumerable<ITokenItem> tokens, ContextMenu menu, RoutedEventHandler onClick)
        {
            foreach (var token in tokens)
            {
                var item = new MenuItem { Header = token.Name, Tag = token };
                item.Click += onClick;
                menu.Items.Add(item);
            }
        }
    }
}
