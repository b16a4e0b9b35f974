using System;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.Platform.Windows.Controls.RemoteBrowser.IO
{
    /// <summary>
    /// Encapsulates the validation behavior when the noted path has an invalid extension.
    /// </summary>
    public class PathExtensionValidator
    {
        /// <summary>
        /// Gets the logger object.
        /// </summary>
        protected ILogger Logger => GlobalLogManager.GetClassLogger(GetType());

        /// <summary>
        /// Gets a <see cref="Regex"/> object that represents the filter.
        /// </summary>
        /// <param name="filter">The filter, separated via a sequence of pipe.</param>
        /// <returns>The regex value.</returns>
        public Regex GetRegexFromFilter(string filter)
        {
            // A filter alternates description and pattern, so an odd number of parts is rejected.
            // For example, "Text(*.txt)|*.txt" splits into 2 parts.
            var filterSplit = filter.Split('|');
            if (filterSplit.Length % 2 != 0)
                throw new FormatException("The snapshot filter is not in a valid format. For example : Text Documents(*.txt)|*.txt|Comma-separated values files(*.csv)|*.csv");

            var builder = new StringBuilder();
            for (int i = 1; i < filterSplit.Length; i += 2)
            {
                builder.Append(filterSplit[i]);
                if (i != (filterSplit.Length - 1))
                    builder.Append("|");
            }

            // Whitespace is removed first. Then "." and "*" are converted and ";" becomes "|", so "*.txt|*.csv"
            // becomes "^(.*\.txt|.*\.csv)$". Other regex characters pass through as they are.
            builder = new StringBuilder(Regex.Replace(builder.ToString(), @"\s+", ""));
            builder.Insert(0, "^(");
            builder.Append(")$");
            builder = builder.Replace(".", @"\.").Replace("*", ".*").Replace(";", "|");

            return new Regex(builder.ToString(), RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Validates the path in the snapshot is archive or folder based on the filter.
        /// </summary>
        /// <param name="contextSnapshot">The context snapshot.</param>
        /// <returns>True, if path is valid. Otherwise false.</returns>
        internal bool ValidateFileExtension(ContextSnapshot contextSnapshot)
        {
            // An empty path or an empty filter is treated as valid.
            if (String.IsNullOrEmpty(contextSnapshot.Path))
            {
                return true;
            }

            if (String.IsNullOrEmpty(contextSnapshot.Filter))
            {
                return true;
            }

            try
            {
                // The whole path is matched, so the pattern must cover directory parts too.
                // Leading "*" patterns allow this.
                var regex = GetRegexFromFilter(contextSnapshot.Filter);
                if (regex.Match(contextSnapshot.Path).Success == false)
                {
                    contextSnapshot.MarkInvalidFileExtension();
                    return false;
                }
            }
#pragma warning disable S2486 // Generic exceptions should not be ignored
            catch (FormatException ex)
            {
                Logger.Warning?.Trace(ex.Message);
                return true;
            }
#pragma warning restore S2486

            return true;
        }
    }

}
