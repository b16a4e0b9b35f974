// Stand-in for the host toolkit's builder of binding paths through dependency properties.
using System.Linq;
using System.Windows;

namespace Lantedor.Windows.Data
{
    public static class PropertyPathBuilder
    {
        /// <summary>The path that goes through each property in turn: (0).(1)…, with the properties as its parameters.</summary>
        public static PropertyPath Build(params DependencyProperty[] properties)
        {
            string path = string.Join(".", properties.Select((property, index) => "(" + index + ")"));
            return new PropertyPath(path, properties.Cast<object>().ToArray());
        }
    }
}
