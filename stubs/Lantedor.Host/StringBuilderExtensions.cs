// Stand-in for the host platform's StringBuilder helpers (extension methods in namespace Lantedor).
using System.Globalization;
using System.Text;

namespace Lantedor
{
    public static class StringBuilderExtensions
    {
        /// <summary>Appends the formatted text, then a line break.</summary>
        public static StringBuilder AppendLine(this StringBuilder builder, string format, params object[] args)
            => builder.AppendFormat(CultureInfo.CurrentCulture, format, args).AppendLine();
    }
}
