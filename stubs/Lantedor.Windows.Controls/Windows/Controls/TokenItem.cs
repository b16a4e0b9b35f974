// Stand-in for the host toolkit's token item.
using System.Windows.Media;

namespace Lantedor.Windows.Controls
{
    public class TokenItem : ITokenItem
    {
        public TokenItem(string name, string fieldName, ImageSource icon)
        {
            Name = name;
            FieldName = fieldName;
            Icon = icon;
        }

        public string Name { get; }
        public string FieldName { get; }
        public ImageSource Icon { get; }

        public override string ToString() => Name;

        public TokenGroupItem Group { get; set; }

        /// <summary>A token is shown by its name.</summary>
        public string DisplayName => Name;
    }
}
