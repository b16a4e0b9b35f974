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

        /// <summary>Removes the text from the end of the builder as many times as it ends with it.</summary>
        public static StringBuilder TrimRight(this StringBuilder builder, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return builder;
            }
            while (builder.Length >= text.Length && builder.ToString(builder.Length - text.Length, text.Length) == text)
            {
                builder.Length -= text.Length;
            }
            return builder;
        }

        /// <summary>The texts joined with the separator.</summary>
        public static string StringJoin(this System.Collections.Generic.IEnumerable<string> values, string separator) => string.Join(separator, values);
    }
}
