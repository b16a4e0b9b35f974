// Stand-in for the host toolkit's token (a field a rule or text can insert, shown with a name and an icon).
using System.Windows.Media;

namespace Lantedor.Windows.Controls
{
    public interface ITokenItem
    {
        string Name { get; }
        string FieldName { get; }
        ImageSource Icon { get; }

        /// <summary>The group the token is listed under, or null.</summary>
        TokenGroupItem Group { get; set; }

        /// <summary>The text the token is shown with.</summary>
        string DisplayName { get; }
    }
}
